/*
 * Holds a challenge's apply page URL and its ChallengeInfoModel, both filled by the constructor
 * through plain auto-properties, and exposes PropertyChanged for binding.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class IntroChallengePageModel : INotifyPropertyChanged
    {
        public string ChallengeApplyPageURL { set; get; }
        public ChallengeInfoModel ChallengeInfo { set; get; }

        public IntroChallengePageModel(string ChallengeApplyPageURL, ChallengeInfoModel ChallengeInfo)
        {
            this.ChallengeApplyPageURL = ChallengeApplyPageURL;
            this.ChallengeInfo = ChallengeInfo;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the calling member's name when no name is passed.
        /// </summary>
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
