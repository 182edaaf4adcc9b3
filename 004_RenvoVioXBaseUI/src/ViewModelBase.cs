/*
 * Base for view models that raise PropertyChanged. SetProperty compares values with the static
 * Equals, so null old or new values need no special handling. It stores and notifies only when the
 * value differs and returns whether it changed. CallerMemberName fills in the calling property's
 * name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Base.UI
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(
            ref T storage,
            T value,
            [CallerMemberName] string propertyName = null)
        {
            // For example, storage 3 and value 3 returns false with no event, while value 4 stores
            // 4, raises the event for that property and returns true.
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
