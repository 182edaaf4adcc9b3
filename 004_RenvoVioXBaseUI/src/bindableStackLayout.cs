/*
 * A stack layout whose children mirror an observable collection of views set through Items.
 * Setting a new collection clears the children, adds each view in order, and then follows the
 * collection's Add and Remove events. Dispose empties the collection once and sets Items to null.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    class BindableStackLayout : StackLayout, IDisposable
    {
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(System.Collections.ObjectModel.ObservableCollection<Xamarin.Forms.View>), typeof(BindableStackLayout), propertyChanged: (b, o, n) => {
            // A null collection returns at once, so setting Items to null leaves the current
            // children on screen.
            var items = n as System.Collections.ObjectModel.ObservableCollection<Xamarin.Forms.View>;
            if (items == null)
            {
                return;
            }
            ((BindableStackLayout)b).Children.Clear();
            foreach (var existing in items)
                ((BindableStackLayout)b).Children.Add(existing);
            // The handler is attached to each collection assigned to Items and captures the
            // layout, so edits to that collection reach this layout through it.
            items.CollectionChanged +=
                (object coll, System.Collections.Specialized.NotifyCollectionChangedEventArgs arg) => {
                    switch (arg.Action)
                    {
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                            // New views are appended at the end of Children, not at their index in
                            // the collection.
                            foreach (var element in arg.NewItems)
                                ((BindableStackLayout)b).Children.Add(element as Xamarin.Forms.View);
                            break;
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                            foreach (var element in arg.OldItems)
                                ((BindableStackLayout)b).Children.Remove(element as Xamarin.Forms.View);
                            break;
                        // Replace and Move, and any other action such as the Reset that
                        // ObservableCollection.Clear raises, leave Children unchanged.
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                            break;
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                            break;
                    }
                };
        });

        public System.Collections.ObjectModel.ObservableCollection<Xamarin.Forms.View> Items { get => (System.Collections.ObjectModel.ObservableCollection<Xamarin.Forms.View>)GetValue(ItemsProperty); set => SetValue(ItemsProperty, value); }

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (Items != null)
                {
                    Items.Clear();
                }

                Items = null;
            }
        }

        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 'Dispose(bool disposing)' 메서드에 정리 코드를 입력합니다.
            Dispose(true);
        }
    }
}
