/*
 * Holds the data behind the goal choice: the challenge and goal models plus, for each of the three
 * goal options BFM, SMM and BFMSMM, whether it is selected and whether its description is visible.
 * All values are given to the constructor and stored in auto-properties.
 */
using Xamarin.Forms;
using RenvoVio.X.Base.UI;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Plugin.Connectivity;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Info;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// EntryChallengeView2 화면에 사용되는 Model
    /// </summary>
    public class EntryChallengeView2Model : INotifyPropertyChanged
    {
        /// <summary>
        /// Flags arrive in pairs per option, selected first and then description visible, in the
        /// order BFM, SMM, BFMSMM; because they are all bool, a swapped argument still compiles.
        /// </summary>
        public EntryChallengeView2Model(ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, bool RdoGoalBFM_isSelected, bool RdoGoalBFMDesc_isVisible, bool RdoGoalSMM_isSelected, bool RdoGoalSMMDesc_isVisible, bool RdoGoalBFMSMM_isSelected, bool RdoGoalBFMSMMDesc_isVisible)
        {
            ChallengeInfo = challengeInfoModel;

            ChallengeGoal = challengeGoalModel;

            this.RdoGoalBFM_isSelected = RdoGoalBFM_isSelected;
            this.RdoGoalBFMDesc_isVisible = RdoGoalBFMDesc_isVisible;

            this.RdoGoalSMM_isSelected = RdoGoalSMM_isSelected;
            this.RdoGoalSMMDesc_isVisible = RdoGoalSMMDesc_isVisible;

            this.RdoGoalBFMSMM_isSelected = RdoGoalBFMSMM_isSelected;
            this.RdoGoalBFMSMMDesc_isVisible = RdoGoalBFMSMMDesc_isVisible;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name, so a property setter
        /// can call this with no argument; nothing is raised when there are no subscribers.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ChallengeInfoModel ChallengeInfo { get; set; }

        public ChallengeGoalModel ChallengeGoal { get; set; }

        public bool RdoGoalBFM_isSelected { get; set; }

        public bool RdoGoalBFMDesc_isVisible { get; set; }

        public bool RdoGoalSMM_isSelected { get; set; }

        public bool RdoGoalSMMDesc_isVisible { get; set; }

        public bool RdoGoalBFMSMM_isSelected { get; set; }

        public bool RdoGoalBFMSMMDesc_isVisible { get; set; }
    }
}
