/*
 * A row of five fixed strings plus an IsSelected flag that raises PropertyChanged, so bound views
 * can follow selection changes. Only IsSelected can change after construction.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class ClsSelectWelveTraResultData : INotifyPropertyChanged
    {
        public string Index { get; }
        public string DateTimes { get; }
        public string Equip { get; }
        public string WT { get; }
        public string PBF { get; }

        private bool _isSelected { get; set; }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                // The event fires only on a real change; assigning the current value again raises
                // nothing.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public ClsSelectWelveTraResultData(string strIndex,
                                         string strDateTimes,
                                         string strEquip,
                                         string strWT,
                                         string strPBF,
                                         bool isSelected = false)
        {
            this.Index = strIndex;
            this.DateTimes = strDateTimes;
            this.Equip = strEquip;
            this.WT = strWT;
            this.PBF = strPBF;
            // Set through the property, but no handler can be attached yet, so no event is seen.
            this.IsSelected = isSelected;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, here "IsSelected".
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
