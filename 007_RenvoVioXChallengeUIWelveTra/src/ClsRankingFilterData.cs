using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    /// <summary>
    /// One radio row of the ranking filter: its group title (Category; CategoryCode "0" gender,
    /// "1" age), the filter value sent to the server (Type) and the text shown (Title). Only
    /// IsSelected changes, and it notifies so the radio rows follow the tap.
    /// </summary>
    public class ClsRankingFilterData : INotifyPropertyChanged
    {
        public string Category { get; }
        public string CategoryCode { get; }
        public string Type { get; }
        public string Title { get; }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public ClsRankingFilterData(string category, string categoryCode, string type, string title, bool isSelected)
        {
            this.Category = category;
            this.CategoryCode = categoryCode;
            this.Type = type;
            this.Title = title;
            this.IsSelected = isSelected;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
