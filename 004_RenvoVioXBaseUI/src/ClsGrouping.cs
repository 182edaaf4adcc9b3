/*
 * Holds one keyed group of items as an observable collection, with a visibility flag that starts
 * true.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RenvoVio.X.Base.UI
{
    public class ClsGrouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }
        public bool IsVisible { get; set; } = true;

        public ClsGrouping(K key, System.Collections.Generic.IEnumerable<T> items)
        {
            Key = key;
            // Adding through Items skips per-item change notifications during the initial fill.
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
