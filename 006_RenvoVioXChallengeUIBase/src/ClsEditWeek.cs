using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Selectable weekday item. Like the time item, it raises no events when IsWeekChecked or the
    /// titles change.
    /// </summary>
    public class ClsEditWeek : INotifyPropertyChanged
    {
        public int WeekIndex { get; set; }          //번호
        public string WeekTitle { get; set; }
        public string WeekShortTitle { get; set; }
        public string WeekCode { get; set; }           //WEEK CODE

        public bool IsWeekChecked { get; set; }               //선택유무

        public ClsEditWeek()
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
