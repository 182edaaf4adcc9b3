/*
 * Holds one participant row for a ranking list: display fields fixed at construction plus a few
 * mutable flags. The full constructor maps the gender code to a localized label and copies up to
 * three ranking codes. VisitCount, CUID and IsSelected raise PropertyChanged through
 * NotifyPropertyChanged so that bound views refresh. The other settable properties change without
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsChallengeProfile : INotifyPropertyChanged
    {
        /// <summary>
        /// Get-only properties are assigned only in the constructors, so they stay fixed for the
        /// object's lifetime.
        /// </summary>
        public string Index { get; }
        /// <summary>
        /// Typed as object; the parameterless constructor stores an empty string here.
        /// </summary>
        public object ProfileImage { get; set; }
        public string NickName { get; }
        /// <summary>
        /// Also extended by the VisitCount setter.
        /// </summary>
        public string Gender { get; set; }
        public string RankingCode1 { get; }
        public string RankingCode2 { get; }
        public string RankingCode3 { get; }
        public string AchievementPer { get; }
        public string ReportDate { get; }
        public Color RankingColor { get; }

        public bool IsShowImage { get; set; }
        public bool IsShowDefaultImage { get; set; }

        /// <summary>
        /// These private auto-properties act as backing stores for the notifying properties.
        /// </summary>
        private string _visitCount { get; set; }
        public string VisitCount
        {
            get => _visitCount;
            set
            {
                // An equal value returns early, so no event fires and Gender is not extended
                // again.
                if (value != _visitCount)
                {
                    _visitCount = value;
                    // Appends to the current label on every change, so two different counts append
                    // twice. For example, label L and value 5 give "L, 5" followed by the suffix
                    // text.
                    Gender = Gender + ", " + value + AppResources.challenge_main_challengeinbodyranking_13;
                    // Only VisitCount is announced, even though Gender changed too.
                    NotifyPropertyChanged();
                }
            }
        }
        private string _cuid { get; set; }
        public string CUID
        {
            get => _cuid;
            set
            {
                if (value != _cuid)
                {
                    _cuid = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isSelected { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    // Passes the name explicitly; CallerMemberName would supply the same string.
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Every string starts empty and RankingColor starts black.
        /// </summary>
        public ClsChallengeProfile()
        {
            this.Index = "";
            RankingColor = Color.Black;
            ProfileImage = "";
            NickName = "";
            IsShowImage = false;
            IsShowDefaultImage = false;
            Gender = "";
            RankingCode1 = "";
            RankingCode2 = "";
            RankingCode3 = "";
            AchievementPer = "";
            ReportDate = "";
            IsSelected = false;
        }

        /// <summary>
        /// ClsChallengeProfile constructor
        /// </summary>
        /// <param name="strIndex">number.</param>
        /// <param name="rankingColor">ranking color.</param>
        /// <param name="profileImage">profile image.</param>
        /// <param name="strNickName">nickname</param>
        /// <param name="strGender">Gender.</param>
        /// <param name="listRankingCodes">Achieve ranking/grade list.</param>
        /// <param name="strAchievementPer">Achieve percentage.</param>
        /// <param name="strReportDate">Report date.</param>
        /// <param name="isSelected">selected</param>
        public ClsChallengeProfile(
            string strIndex,
            Color rankingColor, 
            object profileImage, 
            string strNickName,
            string strGender,
            List<string> listRankingCodes,
            string strAchievementPer,
            string strReportDate, 
            bool isSelected = false, bool isShowImage = false, bool isShowDefaultImage = true)
        {
            this.Index = strIndex;
            this.RankingColor = rankingColor;
            this.ProfileImage = profileImage;
            this.NickName = strNickName;
            this.IsShowImage = isShowImage;
            this.IsShowDefaultImage = isShowDefaultImage;
            // An exact, case-sensitive match on "F". Null, "f" or any other value gets the other
            // label.
            if (strGender != null && strGender.Equals("F"))
            {
                this.Gender = AppResources.challenge_main_challengeinbodyranking_12;
            } 
            else 
            {
                this.Gender = AppResources.challenge_main_challengeinbodyranking_11;
            }
            // Codes beyond the third are ignored. Missing ones stay null, unlike the empty strings
            // set by the parameterless constructor.
            if (listRankingCodes != null)
            {
                if (listRankingCodes.Count > 0)
                {
                    this.RankingCode1 = listRankingCodes[0];
                }
                if (listRankingCodes.Count > 1)
                {
                    this.RankingCode2 = listRankingCodes[1];
                }
                if (listRankingCodes.Count > 2)
                {
                    this.RankingCode3 = listRankingCodes[2];
                }
            }
            this.AchievementPer = strAchievementPer;
            this.ReportDate = strReportDate;
            // Goes through the setter: true raises PropertyChanged, but no handler can be attached
            // yet inside the constructor.
            this.IsSelected = isSelected;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name. Nothing is raised when no handler
        /// is attached.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
