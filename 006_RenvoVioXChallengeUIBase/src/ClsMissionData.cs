using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Class cls mission data.
    /// </summary>
    public class ClsMissionData : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the index of the mission.
        /// </summary>
        /// <value>The index of the mission.</value>
        public int MissionIndex { get; set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get;  }

        /// <summary>
        /// NewData is fixed at construction and raises no change notification.
        /// </summary>
        public bool NewData { get; }

        /// <summary>
        /// Gets or sets a value indicating if selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        private bool _isSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ClsMissionData"/> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // A notification is raised only when the value actually changes.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClsMissionData"/> class.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="value">Value.</param>
        /// <param name="isSelected">If set to <c>true</c> is selected.</param>
        public ClsMissionData(string title, string value, bool bNewData, bool isSelected = false)
        {
            Title = title;
            Value = value;

            NewData = bNewData;
            // During construction no handler can be attached yet, so this raises nothing.
            IsSelected = isSelected;
        }

        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
