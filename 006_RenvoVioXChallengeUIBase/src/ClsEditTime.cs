using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Selectable time item. Its properties are plain auto-properties and raise no change events,
    /// so a view bound to IsTimeChecked won't see updates.
    /// </summary>
    public class ClsEditTime : INotifyPropertyChanged
    {
        public int TimeIndex { get; set; }          //번호
        public string TimeCode { get; set; }           //TIME CODE
        public string TimeName { get; set; }

        public bool IsTimeChecked { get; set; }               //선택유무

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
