using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Selectable time item. IsTimeChecked raises a change event so a bound view sees updates;
    /// the other properties are plain auto-properties.
    /// </summary>
    public class ClsEditTime : INotifyPropertyChanged
    {
        public int TimeIndex { get; set; }          //번호
        public string TimeCode { get; set; }           //TIME CODE
        public string TimeName { get; set; }

        private bool isTimeChecked;
        public bool IsTimeChecked                             //선택유무
        {
            get { return isTimeChecked; }
            set
            {
                if (isTimeChecked == value) return;
                isTimeChecked = value;
                NotifyPropertyChanged();
            }
        }

        public ClsEditTime()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
