/*
 * Groups the curriculum mission cards of one category with that category's streak, point and count
 * display values. Only the check state and the two streak-image flags notify bindings; the other
 * values are plain auto-properties set by the caller.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Shared;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class CurriculumMissionCategoryCard : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = null;

        public int CurriculumMissionCategoryCode { get; set; }
        public string CurriculumMissionCategoryText { get; set; }

        public int CurriculumMissionConsecutiveSuccessDays { get; set; }
        public string CurriculumMissionConsecutiveSuccessDaysText { get; set; }
        public string CurriculumMissionConsecutiveSuccessImageURL { get; set; }

        public int IntegratedCertificateCode { get; set; }
        public string IntegratedCertificateText { get; set; }

        public float IntegratedCertificatePoint { get; set; }
        public string IntegratedCertificatePointText { get; set; }
        public Thickness IntegratedCertificatePointMargin { get; set; }

        /// <summary>
        /// The caller sets these counts together with their ready-made text and margin; this class
        /// derives neither from the other.
        /// </summary>
        public int IntegratedMissionCount { get; set; }
        public int IntegratedExecuteCount { get; set; }
        public string IntegratedExecuteCountText { get; set; }
        public Thickness IntegratedExecuteCountMargin { get; set; }

        /// <summary>
        /// The cards are held as given; replacing or editing the list raises no PropertyChanged.
        /// </summary>
        public List<CurriculumMissionCard> CurriculumMissionCardList { get; set; }

        bool isChecked = false;
        /// <summary>
        /// This raises IsChecked on every set, even when the value does not change.
        /// </summary>
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        bool isShowCurriculumMissionConsecutiveSuccessImage = false;
        /// <summary>
        /// This notifies on each assignment without comparing to the old value.
        /// </summary>
        public bool IsShowCurriculumMissionConsecutiveSuccessImage
        {
            get => isShowCurriculumMissionConsecutiveSuccessImage;
            set
            {
                isShowCurriculumMissionConsecutiveSuccessImage = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsShowCurriculumMissionConsecutiveSuccessImage"));
                }
            }
        }

        bool hasShowCurriculumMissionConsecutiveSuccessImage = false;
        /// <summary>
        /// The event names the property, HasCurriculumMissionConsecutiveSuccessImage, not its
        /// backing field, so bindings to the property refresh on every set.
        /// </summary>
        public bool HasCurriculumMissionConsecutiveSuccessImage
        {
            get => hasShowCurriculumMissionConsecutiveSuccessImage;
            set
            {
                hasShowCurriculumMissionConsecutiveSuccessImage = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("HasCurriculumMissionConsecutiveSuccessImage"));
                }
            }
        }

        public bool IsPast { get; set; }
        public int ContentColorGubun { get; set; }
    }
}
