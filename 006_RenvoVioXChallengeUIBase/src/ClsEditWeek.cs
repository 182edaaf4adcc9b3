/*
 * Holds one weekday choice for a selectable list: index, code, full and short titles and a checked
 * flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Selectable weekday item. It raises change events when IsWeekChecked or the
    /// titles change.
    /// </summary>
    public class ClsEditWeek : INotifyPropertyChanged
    {
        /// <summary>
        /// WeekIndex and WeekCode change without notification.
        /// </summary>
        public int WeekIndex { get; set; }          //번호
        private string _weekTitle;
        /// <summary>
        /// Every assignment raises PropertyChanged, including one that repeats the current value.
        /// </summary>
        public string WeekTitle { get { return _weekTitle; } set { _weekTitle = value; NotifyPropertyChanged(); } }
        private string _weekShortTitle;
        public string WeekShortTitle { get { return _weekShortTitle; } set { _weekShortTitle = value; NotifyPropertyChanged(); } }
        public string WeekCode { get; set; }           //WEEK CODE

        private bool _isWeekChecked;
        /// <summary>
        /// Like the titles, it has no equality check, so each set notifies.
        /// </summary>
        public bool IsWeekChecked { get { return _isWeekChecked; } set { _isWeekChecked = value; NotifyPropertyChanged(); } }               //선택유무

        public ClsEditWeek()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the property name, and the event is skipped when no handler is
        /// attached.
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
