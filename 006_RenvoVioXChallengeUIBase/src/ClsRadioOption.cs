using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Challenge.UI.Base
{
    /// <summary>
    /// Class cls radio option.
    /// </summary>
    public class ClsRadioOption : INotifyPropertyChanged
    {

        /// <summary>
        /// Object holds an arbitrary payload for the option and is stored untyped. Callers must
        /// cast it themselves.
        /// </summary>
        public object Object { get; set; }	
		/// <summary>
		/// Gets the category.
		/// </summary>
		/// <value>The category.</value>
		public RadioCategory Category { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; }

        /// <summary>
        /// Gets or sets a value indicating if selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        private bool _isSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ClsRadioOption"/> is selected.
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
                // Selection changes notify listeners only when the state actually flips.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClsRadioOption"/> class.
        /// </summary>
        /// <param name="category">Category.</param>
        /// <param name="title">Title.</param>
        /// <param name="isSelected">If set to <c>true</c> is selected.</param>
        public ClsRadioOption(RadioCategory category, string title, object Object = null, bool isSelected = false)
        {
            Category = category;
            Title = title;
            // This is set before any handler exists, so construction never raises PropertyChanged.
            IsSelected = isSelected;

            this.Object = Object;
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
