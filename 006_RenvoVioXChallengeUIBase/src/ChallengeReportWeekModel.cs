using System;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// 챌린지 리포트 주차정보 Model 입니다.
    /// </summary>
    public class ChallengeReportWeekModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 인덱스
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 리포트 주차
        /// </summary>
        public string ReportWeek { get; set; }
        /// <summary>
        /// 리포트 주차명
        /// </summary>
        public string ReportWeekName { get; set; }
        /// <summary>
        /// 리포트 주차 아이콘 url
        /// </summary>
        public string ReportWeekIconUrl { get; set; }
        /// <summary>
        /// 리포트 주차 WebViewUrl
        /// </summary>
        public string ReportWebViewUrl { get; set; }
        /// <summary>
        /// 주요 항목 변화율
        /// </summary>
        public string ChangeRatio { get; set; }
        /// <summary>
        /// 주요 항목 변화율 멘트
        /// </summary>
        public string ChangeRatioMent { get; set; }


        /// <summary>
        /// 선택 상태
        /// </summary>
        bool isSelected { get; set; }
        /// <summary>
        /// 선택 상태
        /// </summary>
        public bool IsSelected
        {
            // Only IsSelected notifies; the other report fields are fixed once bound.
            get { return isSelected; }
            set
            {
                // An equal value raises no event, so reselecting the current week does nothing.
                if (value != isSelected)
                {
                    isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
