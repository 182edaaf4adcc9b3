/*
 * Carries one badge's identifiers, names, image names in several sizes and gain details, all as
 * plain string auto-properties.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class BadgeListModel : INotifyPropertyChanged
    {
        public string BadgeID { get; set; }

        public string BadgeType { get; set; }

        public string BadgeNameEng { get; set; }

        public string BadgeNameKor { get; set; }


        /// <summary>
        /// The image names come in five suffixed variants, each an independent string.
        /// </summary>
        public string BadgeImageNamge_L { get; set; }
        public string BadgeImageNamge_M { get; set; }
        public string BadgeImageNamge_S { get; set; }
        public string BadgeImageNamge_GL { get; set; }
        public string BadgeImageNamge_GM { get; set; }


        public string GainView { get; set; }

        public string GainMethod { get; set; }

        public string GainDate { get; set; }

        public string GainCount { get; set; }


        #region 2-2. PropertyChange : INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name, so a setter that calls this with no
        /// argument raises PropertyChanged for itself; the auto-properties here do not call it, so
        /// assigning them raises nothing.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
