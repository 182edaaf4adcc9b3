/*
 * Holds the data for choosing a challenge goal: the challenge info, the recommended goal and three
 * pairs of flags (selected, description visible) for the BFM, SMM and combined BFM and SMM
 * options. The constructor only copies its arguments into auto-properties. Because no setter calls
 * NotifyPropertyChanged, changing a property after construction raises no PropertyChanged event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public class SetChallengeGoalModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is passed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region - Property  
        public ChallengeInfoModel ChallengeInfo { get; set; }
        public WelveTraRecommandGoalDataModel ChallengeGoal { get; set; }
        public bool RdoGoalBFM_isSelected { get; set; }
        public bool RdoGoalBFMDesc_isVisible { get; set; }

        public bool RdoGoalSMM_isSelected { get; set; }
        public bool RdoGoalSMMDesc_isVisible { get; set; }

        public bool RdoGoalBFMSMM_isSelected { get; set; }
        public bool RdoGoalBFMSMMDesc_isVisible { get; set; }

        #endregion

        /// <summary>
        /// The six flags are assigned exactly as given; nothing here keeps only one option
        /// selected.
        /// </summary>
        public SetChallengeGoalModel(ChallengeInfoModel challengeInfoModel, WelveTraRecommandGoalDataModel challengeGoalModel, bool RdoGoalBFM_isSelected,
            bool RdoGoalBFMDesc_isVisible, bool RdoGoalSMM_isSelected, bool RdoGoalSMMDesc_isVisible, bool RdoGoalBFMSMM_isSelected, bool RdoGoalBFMSMMDesc_isVisible)
        {
            // Plain property assignments; any failure is logged and swallowed.
            try
            {
                this.ChallengeInfo = challengeInfoModel;
                this.ChallengeGoal = challengeGoalModel;
                this.RdoGoalBFM_isSelected = RdoGoalBFM_isSelected;
                this.RdoGoalBFMDesc_isVisible = RdoGoalBFMDesc_isVisible;

                this.RdoGoalSMM_isSelected = RdoGoalSMM_isSelected;
                this.RdoGoalSMMDesc_isVisible = RdoGoalSMMDesc_isVisible;

                this.RdoGoalBFMSMM_isSelected = RdoGoalBFMSMM_isSelected;
                this.RdoGoalBFMSMMDesc_isVisible = RdoGoalBFMSMMDesc_isVisible;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
    }
}
