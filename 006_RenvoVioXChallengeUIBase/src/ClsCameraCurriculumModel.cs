/*
 * Holds a mission's type and code, ChallengeID, CUID and date as plain auto-properties, so setting
 * them raises no PropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsCameraCurriculumModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = null;

        public string MissionType { get; set; }
        public string MissionCode { get; set; }

        public int ChallengeID { get; set; }
        public int CUID { get; set; }

        public string MissionDate { get; set; }
    }
}
