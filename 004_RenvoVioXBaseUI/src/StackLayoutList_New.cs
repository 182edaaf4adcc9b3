/*
 * A StackLayout that shows one child view per item, each built from ItemTemplate. Assigning
 * ItemsSource, or calling SetItemsSource after it changes, copies the items into the
 * LoadItemsSource list and points LoadItemsSourceObserver at it. SetListView then appends cells
 * for new trailing items or trims surplus ones from the end, and ChangeBindingContext rebinds each
 * visible child to the item at its index. Cells at existing positions are never rebuilt, so
 * updates rely on rebinding. ItemTemplate must be set before items are assigned, because
 * SetListView adds nothing without it.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class StackLayoutList_New : StackLayout, INotifyPropertyChanged, System.IDisposable
    {
        /// <summary>
        /// Raised with null event args at the end of every SetListView pass, including the early
        /// return when the sources or the template are missing.
        /// </summary>
        public System.EventHandler evtComplete;

        /// <summary>
        /// Holds the data items that already have a cell, not the views. Its Count is compared with
        /// the source count to decide how many cells to add or remove.
        /// </summary>
        private List<object> m_ItemViews;
        private bool m_bIsFirstLoad;
        /// <summary>
        /// The sequence that SetListView and ChangeBindingContext actually read. The
        /// LoadItemsSource and ItemsSource setters point it at m_LoadItemsSource.
        /// </summary>
        private IEnumerable<object> m_LoadItemsSourceObserver;
        private List<object> m_LoadItemsSource;
        private IEnumerable<object> m_ItemsSource;
        private DataTemplate m_ItemTemplate;
        private List<StackLayoutList_CellBindingModel> m_CellBindingModels;

        /// <summary>
        /// Setting this alone neither rebuilds nor rebinds anything. The new sequence is used on
        /// the next SetListView or ChangeBindingContext call.
        /// </summary>
        public IEnumerable<object> LoadItemsSourceObserver
        {
            get
            {
                return this.m_LoadItemsSourceObserver;
            }
            set
            {
                this.m_LoadItemsSourceObserver = value;
            }
        }

        public List<object> LoadItemsSource
        {
            get
            {
                return this.m_LoadItemsSource;
            }
            set
            {
                this.m_LoadItemsSource = value;
                // Assigning a list here also makes it the sequence the cells are built and bound
                // from.
                this.m_LoadItemsSourceObserver = this.m_LoadItemsSource;
            }
        }

        public IEnumerable<object> ItemsSource
        {
            get
            {
                return this.m_ItemsSource;
            }
            // The same list instance is cleared and refilled, so a reference taken from
            // LoadItemsSource sees the new contents. Because the items are copied, later changes
            // to the assigned collection show up only after another assignment or a SetItemsSource
            // call.
            set
            {
                this.m_ItemsSource = value;
                if (this.m_LoadItemsSource == null)
                {
                    this.m_LoadItemsSource = new List<object>();
                }
                if (this.m_ItemsSource != null)
                {
                    this.m_LoadItemsSource.Clear();
                    for (int i = 0; i < this.m_ItemsSource.Count(); i++)
                    {
                        this.m_LoadItemsSource.Add(this.m_ItemsSource.ToArray()[i]);
                    }
                    this.m_LoadItemsSourceObserver = this.m_LoadItemsSource;
                    this.SetListView();
                }
                // Rebinding after SetListView updates reused cells. For example, items A, B, C
                // replaced by D, E: SetListView removes the third child, then child 0 is bound to
                // D and child 1 to E.
                this.ChangeBindingContext();
            }
        }

        public DataTemplate ItemTemplate
        {
            get
            {
                return this.m_ItemTemplate;
            }
            // Only stores the template. Children that already exist keep the content made by the
            // previous template.
            set
            {
                if (value != this.m_ItemTemplate)
                {
                    this.m_ItemTemplate = value;
                }
            }
        }

        public List<StackLayoutList_CellBindingModel> CellBindingModels
        {
            get
            {
                return this.m_CellBindingModels;
            }
            // In every case, including null, the field ends up holding the assigned value; the
            // list created first is replaced right away.
            set
            {
                if (this.m_CellBindingModels == null)
                {
                    this.m_CellBindingModels = new List<StackLayoutList_CellBindingModel>();
                }
                if (value != this.m_CellBindingModels)
                {
                    this.m_CellBindingModels = value;
                }
            }
        }

        public StackLayoutList_New()
        {
			this.Children.Clear();
		}

        protected override void OnAdded(View view)
        {
            base.OnAdded(view);
        }

        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
        }

        protected override void OnChildRemoved(Element child)
        {
            base.OnChildRemoved(child);
        }

        protected override void OnChildMeasureInvalidated()
        {
            base.OnChildMeasureInvalidated();
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Both actions are queued on the main thread. The rebind is queued after the copy, so it
        /// sees the new items, as in the ItemsSource setter. The try block covers only the queuing,
        /// not exceptions thrown inside the queued actions.
        /// </summary>
        public void SetItemsSource()
        {
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (this.m_LoadItemsSource == null)
                    {
                        this.m_LoadItemsSource = new List<object>();
                    }
                    if (this.m_ItemsSource != null)
                    {
                        this.m_LoadItemsSource.Clear();
                        for (int i = 0; i < this.m_ItemsSource.Count(); i++)
                        {
                            this.m_LoadItemsSource.Add(this.m_ItemsSource.ToArray()[i]);
                        }
                        this.m_LoadItemsSourceObserver = this.m_LoadItemsSource;
                        this.SetListView();
                    }
                });
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    this.ChangeBindingContext();
                });
            }
            catch (System.Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Brings the number of cells in line with the observed sequence. It only appends new cells
        /// at the end or removes cells from the end, and it leaves existing cells' bindings to
        /// ChangeBindingContext.
        /// </summary>
        public void SetListView()
        {
            if (this.m_ItemsSource == null || this.m_LoadItemsSource == null || this.m_ItemTemplate == null)
            {
                this.evtComplete?.Invoke(this, null);
                return;
            }

            if (this.m_ItemViews == null)
            {
                this.m_ItemViews = new List<object>();
            }

            // Add branch. For example, with 5 source items and 3 known items, indexes 0 to 2 are
            // skipped and cells are created and bound for items 3 and 4.
            if (this.m_LoadItemsSourceObserver.Count() > this.m_ItemViews.Count)
            {
                for (int i = 0; i < this.m_LoadItemsSourceObserver.Count(); i++)
                {
                    if (i <= (this.m_ItemViews.Count - 1)) continue;

                    var view = this.m_LoadItemsSourceObserver.ToArray()[i];
                    var content = this.m_ItemTemplate.CreateContent();

                    // The template may produce either a plain View or a ViewCell, whose View is
                    // then used as the child.
                    View cell = content is View ? content as View : (content as ViewCell).View;
                    cell.BindingContext = view;
                    this.m_ItemViews.Add(view);

                    if (this.Children.Contains(cell)) continue;
                        this.Children.Add(cell);
                }                                      
            }

            //remove
            else if (this.m_LoadItemsSourceObserver.Count() < this.m_ItemViews.Count)
            {
                // Remove branch. For example, with 5 known items and 2 source items, the indexes
                // collected are 4, 3, 2 in that order.
                List<int> listDeleteIndex = new List<int>();
               
                for (int i = this.m_ItemViews.Count - 1; i >= (this.m_LoadItemsSourceObserver.Count() > 0 ? this.m_LoadItemsSourceObserver.Count() : 0); i--)
                {                        
                    listDeleteIndex.Add(i);
                }
                int deleteIdx = 1;
                foreach (var delinidx in listDeleteIndex)
                {
                    // Removing indexes in descending order keeps the ones still to be removed
                    // valid. For each index the current last child is removed, and the check skips
                    // this when no children are left.
                    this.m_ItemViews.RemoveAt(delinidx);
                    if(this.Children.Count - deleteIdx >= 0)
                        this.Children.RemoveAt(this.Children.Count - deleteIdx); // child 로 피드들이 쌓여있기에 마지막부터 지워야 버그가없음.
                }
                if (listDeleteIndex != null)
                {
                    listDeleteIndex.Clear();
                    listDeleteIndex = null;
                }
                
            }
            this.evtComplete?.Invoke(this, null);
        }

        /// <summary>
        /// Binds visible child i to source item i. Hidden children keep whatever context they had.
        /// The two counters always advance together, so the child index and the item index are the
        /// same.
        /// </summary>
        public void ChangeBindingContext()
        {      
            var allInView = this.Children.Count;
            var viewListCount = 0;
            for (int i = 0, m = 0; i < allInView; i++, m++)
            {
                viewListCount = m;
                var itemViewObject = this.m_LoadItemsSourceObserver.ToArray()[viewListCount];
                if (this.Children[i].IsVisible)
                    this.Children[i].BindingContext = itemViewObject;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]  string propertyName = "")
        {

            if (propertyName.Equals("ItemsSource")) { }
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
