/*
 * Binding model for the image viewer page: a header title, the image URL and its display size.
 */
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class CommonImageVewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private string m_PageURL;

        public string HeaderTitle { get; set; }

        public string PageURL
        {
            get => m_PageURL;
            set
            {
                // Only PageURL notifies, and only when the value actually changes; the other
                // properties never raise PropertyChanged.
                if (m_PageURL != value)
                {
                    m_PageURL = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PageURL)));
                }

            }
        }

        public double ImageWidth { get; set; }
        
            
        public double ImageHeight { get; set; }
    }
}
