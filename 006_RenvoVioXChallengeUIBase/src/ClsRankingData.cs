/*
 * Holds one ranking-list row for data binding. Every value is fixed by the constructor except
 * IsSelected, which raises PropertyChanged when it changes so that bound views can redraw the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsRankingData : INotifyPropertyChanged
    {
        public string Index { get; }

        public ImageSource ProfileImage { get; }

        public string NickName { get; }

        public ImageSource RankingCode1 { get; }

        public ImageSource RankingCode2 { get; }

        public ImageSource RankingCode3 { get; }

        public string AchievementPer { get; }

        public string ReportDate { get; }

        private bool _isSelected { get; set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Equal values are skipped, so selecting a row that is already selected raises no
                // event.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public ClsRankingData(String strIndex,
            ImageSource profileImage,
            String strNickName,
            List<ImageSource> listRankingCodes,
                              String strAchievementPer,
                              String strReportDate,
                              Boolean isSelected = false)
        {
            Index = strIndex;
            ProfileImage = profileImage;
            NickName = strNickName;

            // listRankingCodes must not be null. Only the first three entries are used, and the
            // codes without an entry stay null: for example, two images fill codes 1 and 2 and
            // leave code 3 null.
            if (listRankingCodes.Count > 0)
            {
                RankingCode1 = listRankingCodes[0];
            }

            if (listRankingCodes.Count > 1)
            {
                RankingCode2 = listRankingCodes[1];
            }

            if (listRankingCodes.Count > 2)
            {
                RankingCode3 = listRankingCodes[2];
            }

            AchievementPer = strAchievementPer;
            ReportDate = strReportDate;
            // This goes through the property, but no handler can be attached yet, so no event
            // fires here.
            IsSelected = isSelected;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, so IsSelected reports itself.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
