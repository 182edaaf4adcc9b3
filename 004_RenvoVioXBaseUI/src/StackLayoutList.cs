/*
 * Renders a list inside a StackLayout by creating one view per loaded item from ItemTemplate. An
 * optional header comes first, an optional group-header view goes before each item, and an
 * optional footer comes last. ItemsSource holds all the data and m_LoadItemsSource the loaded
 * part: with IsAllData every item is loaded on assignment, otherwise assignment only refreshes the
 * loaded slots and AddView pages in more. SetListView adds or trims views at the end to match the
 * loaded list, then ChangeBindingContext rebinds the item and group-header children by position.
 * Most setters and AddView queue their work with Device.BeginInvokeOnMainThread, and evtComplete
 * signals the end of a pass.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class StackLayoutList : StackLayout, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised with this as sender and null args at the end of SetListView (except when started
        /// from the parameterless UpdateView), on its early exit, and after a single-item
        /// UpdateView.
        /// </summary>
        public EventHandler evtComplete = null;

        /// <summary>
        /// Holds the item objects that already have a view, not the views themselves; only its
        /// count decides how many views to add or remove.
        /// </summary>
        private List<object> m_ItemViews;

        private int m_nListCount = 0;

        private bool m_bIsFirstLoad = false;

        /// <summary>
        /// Set by the parameterless UpdateView so that SetListView skips the height and evtComplete
        /// step; SetListView resets it at the end of each full pass.
        /// </summary>
        private bool m_bIsUpdate = false;

        /// <summary>
        /// The sequence that SetListView and ChangeBindingContext actually walk. Every internal
        /// assignment points it at m_LoadItemsSource, but the public setter can point it at any
        /// sequence.
        /// </summary>
        private IEnumerable<object> m_LoadItemsSourceObserver = null;

        private List<object> m_LoadItemsSource = null;
        public IEnumerable<object> LoadItemsSourceObserver
        {
            get
            {
                return m_LoadItemsSourceObserver;
            }
            // The new value is stored only when the queued action runs, so the getter may still
            // return the old one right after assignment; the same holds for the other queued
            // setters.
            set
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    m_LoadItemsSourceObserver = value;
                });
            }
        }

        public List<object> LoadItemsSource
        {
            get
            {
                return m_LoadItemsSource;
            }
            set
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Replaces the loaded list without rebuilding views; the next SetListView
                    // reconciles the children with it.
                    m_LoadItemsSource = value;
                    m_LoadItemsSourceObserver = m_LoadItemsSource;
                });
            }
        }

        private IEnumerable<object> m_ItemsSource = null;
        public IEnumerable<object> ItemsSource
        {
            get
            {
                return m_ItemsSource;
            }
            set
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    m_ItemsSource = value;

                    if (m_LoadItemsSource == null)
                    {
                        m_LoadItemsSource = new List<object>();
                    }

                    if (m_ItemsSource != null)
                    {
                        // Loads the whole source, e.g. 30 items give 30 loaded entries, and
                        // SetListView then adds views for all of them.
                        if (m_IsAllData)
                        {
                            m_LoadItemsSource.Clear();
                            for (int nCnt = 0; nCnt < m_ItemsSource.Count(); nCnt++)
                            {
                                m_LoadItemsSource.Add(m_ItemsSource.ToArray()[nCnt]);
                            }
                            m_LoadItemsSourceObserver = m_LoadItemsSource;
                            SetListView();
                        }
                        else
                        {
                            // Paged mode never grows the loaded count. With 10 loaded and a new
                            // 25-item source, slots 0 to 9 take the new items 0 to 9. With a
                            // 6-item source, slots 0 to 5 are replaced and 6 to 9 are removed.
                            for (int nCnt = 0; nCnt < m_LoadItemsSource.Count(); nCnt++)
                            {
                                // If the new source is shorter, the extra loaded slots are
                                // dropped below.
                                if (nCnt < m_ItemsSource.Count())
                                    m_LoadItemsSource[nCnt] = m_ItemsSource.ToArray()[nCnt];
                            }
                            if (m_LoadItemsSource.Count > m_ItemsSource.Count())
                            {
                                m_LoadItemsSource.RemoveRange(m_ItemsSource.Count(), m_LoadItemsSource.Count - m_ItemsSource.Count());
                            }
                            m_LoadItemsSourceObserver = m_LoadItemsSource;
                            SetListView();
                        }
                    }
                });
            }
        }

        private ObservableCollection<bool> m_IsGroupTitleInfos = null;
        /// <summary>
        /// One flag per ItemsSource item saying whether that item's group header is shown. It is
        /// used only when its count equals the ItemsSource count; otherwise every group header is
        /// hidden.
        /// </summary>
        public ObservableCollection<bool> IsGroupTitleInfos
        {
            get
            {
                return m_IsGroupTitleInfos;
            }
            set
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    m_IsGroupTitleInfos = value;
                });
            }
        }

        private DataTemplate m_HeaderTemplate = null;
        /// <summary>
        /// The header and footer views are created only on the first SetListView, so both templates
        /// must be set before it. ChangeBindingContext and the index math still assume a header or
        /// footer child whenever the template is non-null.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get
            {
                return m_HeaderTemplate;
            }
            set
            {
                if (value != m_HeaderTemplate)
                {
                    m_HeaderTemplate = value;
                }
            }
        }


        private DataTemplate m_FooterTemplate = null;
        public DataTemplate FooterTemplate
        {
            get
            {
                return m_FooterTemplate;
            }
            set
            {
                if (value != m_FooterTemplate)
                {
                    m_FooterTemplate = value;
                }
            }
        }


        private DataTemplate m_GroupHeaderTemplate = null;
        /// <summary>
        /// Group headers appear only when this template is set and IsGroupingEnabled is true.
        /// Toggling either after views exist changes the assumed child layout without rebuilding
        /// it.
        /// </summary>
        public DataTemplate GroupHeaderTemplate
        {
            get
            {
                return m_GroupHeaderTemplate;
            }
            set
            {
                if (value != m_GroupHeaderTemplate)
                {
                    m_GroupHeaderTemplate = value;
                }
            }
        }


        private DataTemplate m_ItemTemplate = null;
        public DataTemplate ItemTemplate
        {
            get
            {
                return m_ItemTemplate;
            }
            set
            {
                if (value != m_ItemTemplate)
                {
                    m_ItemTemplate = value;
                }
            }
        }

        /// <summary>
        /// 그룹핑 표시 유무 true 표시, false 미표시
        /// </summary>
        private bool m_IsGroupingEnabled = false;
        /// <summary>
        /// 그룹핑 표시 유무 true 표시, false 미표시
        /// </summary>
        public bool IsGroupingEnabled
        {
            get
            {
                return m_IsGroupingEnabled;
            }
            set
            {
                if (value != m_IsGroupingEnabled)
                {
                    m_IsGroupingEnabled = value;
                }
            }
        }

        private bool m_IsAllData = false;
        /// <summary>
        /// Chooses between loading the whole ItemsSource on assignment and keeping the loaded count
        /// so that AddView pages in more.
        /// </summary>
        public bool IsAllData
        {
            get
            {
                return m_IsAllData;
            }
            set
            {
                if (value != m_IsAllData)
                {
                    m_IsAllData = value;
                }
            }
        }

        private int m_nFirstDataCount = 0;
        public int FirstDataCount
        {
            get
            {
                return m_nFirstDataCount;
            }
            set
            {
                if (value != m_nFirstDataCount)
                {
                    m_nFirstDataCount = value;
                }
            }
        }

        private double m_dTotalHeight = 0;
        /// <summary>
        /// Taken from the last child's Y plus Height at the end of a SetListView pass; the setter
        /// overwrites it directly.
        /// </summary>
        public double TotalHeight
        {
            get
            {
                return m_dTotalHeight;
            }
            set
            {
                m_dTotalHeight = value;
            }
        }

        /// <summary>
        /// The first-load flag lets the first SetListView add the header and footer views.
        /// </summary>
        public StackLayoutList()
        {
            Children.Clear();
            m_bIsFirstLoad = true;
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

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Rebuilds the loaded slots from ItemsSource after the source changed in place, keeping
        /// the loaded count unless the source got shorter. Both lists must already exist. The flag
        /// suppresses evtComplete and the height update for this pass.
        /// </summary>
        public void UpdateView()
        {
            m_bIsUpdate = true;

            // Loaded items beyond the end of the source are dropped first.
            if (m_LoadItemsSource.Count > m_ItemsSource.Count())
            {
                m_LoadItemsSource.RemoveRange(m_ItemsSource.Count(), m_LoadItemsSource.Count - m_ItemsSource.Count());
            }
            // After trimming, every loaded index lies within the source, e.g. 8 loaded and 5 in
            // the source leaves 5 slots, each taken from the same index.
            for (int nCnt = 0; nCnt < m_LoadItemsSource.Count(); nCnt++)
            {
                m_LoadItemsSource[nCnt] = m_ItemsSource.ToArray()[nCnt];
            }
            m_LoadItemsSourceObserver = m_LoadItemsSource;
            SetListView();
        }

        public void UpdateView(int nIndex, object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (nIndex >= m_LoadItemsSource.Count())
            {
                return;
            }
            m_bIsUpdate = false;

            // The item is written into the source list itself, so a later refresh keeps it.
            if (m_ItemsSource is System.Collections.IList itemsSource) itemsSource[nIndex] = obj;
            m_LoadItemsSource[nIndex] = obj;

            // A new view replaces the child in place; m_ItemViews is left alone because the number
            // of items does not change.
            object itemContent = m_ItemTemplate.CreateContent();
            View itemView = itemContent is View ? itemContent as View : ((ViewCell)itemContent).View;
            itemView.BindingContext = obj;
            int nUpdateIndex = nIndex;
            // Without group headers, item n is child n, or n+1 with a header; e.g. item 2 is child
            // 3.
            if (IsGroupingEnabled && m_GroupHeaderTemplate != null)
            {
                // With group headers each item sits behind its header, so item n is at child 2n+1,
                // e.g. item 2 is at child 5; a header template shifts this by one.
                nUpdateIndex = nIndex * 2 + 1;
            }
            if (m_HeaderTemplate != null)
            {
                nUpdateIndex++;
            }
            this.Children[nUpdateIndex] = itemView;

            this.evtComplete?.Invoke(this, null);
        }

        public void SetListView()
        {
            // Nothing can be built until the source, the loaded list and ItemTemplate are all set;
            // evtComplete still fires in this case.
            if (m_ItemsSource == null || m_LoadItemsSource == null || m_ItemTemplate == null)
            {
                this.evtComplete?.Invoke(this, null);
                return;
            }

            if (m_ItemViews == null)
            {
                m_ItemViews = new List<object>();
            }

            if (m_bIsFirstLoad && m_HeaderTemplate != null)
            {
                object headerContent = m_HeaderTemplate.CreateContent();
                View headerView = headerContent is View ? headerContent as View : ((ViewCell)headerContent).View;
                this.Children.Add(headerView);
            }

            // New views are only appended: each item from m_ItemViews.Count up to the loaded count
            // gets a view, preceded by its group header when grouping is on.
            if (m_LoadItemsSourceObserver.Count() > m_ItemViews.Count)
            {
                for (int nCnt = (m_ItemViews.Count > 0 ? m_ItemViews.Count : 0); nCnt < m_LoadItemsSourceObserver.Count(); nCnt++)
                {
                    object itemSource = m_LoadItemsSourceObserver.ToArray()[nCnt];

                    object itemContent = m_ItemTemplate.CreateContent();
                    View itemView = itemContent is View ? itemContent as View : ((ViewCell)itemContent).View;
                    itemView.BindingContext = itemSource;
                    m_ItemViews.Add(itemSource);

                    if (!this.Children.Contains(itemView))
                    {
                        if (IsGroupingEnabled && m_GroupHeaderTemplate != null)
                        {
                            object groupSeparatorContent = m_GroupHeaderTemplate.CreateContent();
                            View groupSeparatorView = groupSeparatorContent is View ? groupSeparatorContent as View : ((ViewCell)groupSeparatorContent).View;

                            // A header's visibility and binding come from IsGroupTitleInfos only
                            // when that list matches the full source length. A hidden header gets
                            // no item binding.
                            if (m_IsGroupTitleInfos != null && m_IsGroupTitleInfos.Count == m_ItemsSource.Count())
                            {
                                if (nCnt < m_IsGroupTitleInfos.Count)
                                {
                                    groupSeparatorView.IsVisible = m_IsGroupTitleInfos[nCnt];
                                    if (m_IsGroupTitleInfos[nCnt])
                                    {
                                        groupSeparatorView.BindingContext = (itemSource);
                                    }
                                }
                                else
                                {
                                    groupSeparatorView.IsVisible = false;
                                }
                            }
                            else
                            {
                                groupSeparatorView.IsVisible = false;
                            }

                            this.Children.Add(groupSeparatorView);
                        }
                        this.Children.Add(itemView);
                    }
                }
            }
            // 로딩한 데이터와 아이템의 데이터가 다른 경우.
            else if (m_LoadItemsSourceObserver.Count() < m_ItemViews.Count)
            {
                List<int> nIndexs = new List<int>();
                // Indexes are listed from the end downward, e.g. 5 item views and 3 loaded items
                // give 4 then 3, so each RemoveAt leaves the earlier indexes valid.
                for (int nCnt = (m_LoadItemsSourceObserver.Count() > 0 ? m_LoadItemsSourceObserver.Count() : 0); nCnt < m_ItemViews.Count; nCnt++)
                {
                    nIndexs.Add(m_ItemViews.Count - 1 - (nCnt - (m_LoadItemsSourceObserver.Count() > 0 ? m_LoadItemsSourceObserver.Count() : 0)));
                }

                // Children are removed just before the footer: offset 1 takes the last child, and
                // offset 2 the child before the footer. With grouping, each round removes the item
                // view and then its group header.
                int nFooterCount = 1;
                if (m_FooterTemplate != null)
                {
                    nFooterCount = 2;
                }

                foreach (int nIndex in nIndexs)
                {
                    m_ItemViews.RemoveAt(nIndex);
                    if (this.Children.Count - nFooterCount >= 0)
                    {
                        this.Children.RemoveAt(this.Children.Count - nFooterCount);
                    }
                    if (IsGroupingEnabled && m_GroupHeaderTemplate != null && this.Children.Count - nFooterCount >= 0)
                    {
                        this.Children.RemoveAt(this.Children.Count - nFooterCount);
                    }
                }
                nIndexs.Clear();
                nIndexs = null;
            }

            if (m_bIsFirstLoad && m_FooterTemplate != null)
            {
                object footerContent = m_FooterTemplate.CreateContent();
                View footerView = footerContent is View ? footerContent as View : ((ViewCell)footerContent).View;
                this.Children.Add(footerView);
            }

            // Rebinding runs after every pass, so the views at each position show the current
            // loaded items.
            ChangeBindingContext();
            m_nListCount = m_LoadItemsSourceObserver.Count();
            m_bIsFirstLoad = false;

            if (!m_bIsUpdate)
            {
                if (this.Children.Count > 0)
                {
                    m_dTotalHeight = this.Children[this.Children.Count - 1].Y + this.Children[this.Children.Count - 1].Height;
                }
                this.evtComplete?.Invoke(this, null);
            }
            m_bIsUpdate = false;
        }

        /// <summary>
        /// Walks the children between the header and the footer in order and binds each one to its
        /// loaded item by position. With grouping, each pair of children maps to one item, the
        /// group header first. For example, with a header, children 1 and 2 belong to item 0 and
        /// children 3 and 4 to item 1. If there are more children than loaded items, the indexing
        /// into the loaded list throws.
        /// </summary>
        public void ChangeBindingContext()
        {
            int nCnt = 0;
            if (m_HeaderTemplate != null)
            {
                nCnt++;
            }
            int nListCount = this.Children.Count;
            if (m_FooterTemplate != null)
            {
                nListCount = this.Children.Count - 1;
            }

            int nIndex = 0;
            for (int nChildrenCnt = nCnt, nItemCount = 0; nChildrenCnt < nListCount; nChildrenCnt++, nItemCount++)
            {
                if (IsGroupingEnabled && m_GroupHeaderTemplate != null)
                {
                    nIndex = nItemCount / 2;
                }
                else
                {
                    nIndex = nItemCount;
                }
                object itemSource = m_LoadItemsSourceObserver.ToArray()[nIndex];
                // Even positions are group headers, and their visibility is refreshed here. Only
                // visible children are rebound, so hidden headers keep their previous context.
                if (IsGroupingEnabled && m_GroupHeaderTemplate != null && nItemCount % 2 == 0)
                {
                    if (m_IsGroupTitleInfos != null && m_IsGroupTitleInfos.Count == m_ItemsSource.Count())
                    {
                        if (nIndex < m_IsGroupTitleInfos.Count)
                        {
                            this.Children[nChildrenCnt].IsVisible = m_IsGroupTitleInfos[nIndex];
                        }
                    }
                    else
                    {
                        this.Children[nChildrenCnt].IsVisible = false;
                    }
                }

                if (this.Children[nChildrenCnt].IsVisible)
                {
                    this.Children[nChildrenCnt].BindingContext = itemSource;
                }
            }
        }

        /// <summary>
        /// Y is the sum of the HeightRequest values of the children before nIndex, not their
        /// laid-out heights, and X is that child's own X. nIndex counts children, including the
        /// header and group headers. An index past the last child gives (0, 0).
        /// </summary>
        public Point GetPosition(int nIndex, string strGroup = "")
        {
            if (nIndex > this.Children.Count - 1)
            {
                return new Point(0, 0);
            }

            double headerHeight = 0;
            for (int nCnt = 0; nCnt < nIndex; nCnt++)
            {
                // This adds the heights of the children before the one at nIndex.
                headerHeight += this.Children[nCnt].HeightRequest;
            }

            return new Point(this.Children[nIndex].X, headerHeight);
        }

        public void AddItem(object context)
        {
            // AddItem works on a fresh view; RemoveItem looks up the shown child bound to the
            // context.
            object itemContent = m_ItemTemplate.CreateContent();
            View itemView = itemContent is View ? itemContent as View : ((ViewCell)itemContent).View;
            itemView.BindingContext = context;

            if (!this.Children.Contains(itemView))
            {
                // The view is appended after every existing child, footer included, and neither
                // m_ItemViews nor the loaded list records it.
                this.Children.Add(itemView);
            }
        }

        public void RemoveItem(object context)
        {
            // Only the view is removed; the lists and any group header in front of it stay.
            View itemView = this.Children.LastOrDefault(child => object.Equals(child.BindingContext, context));

            if (itemView != null && this.Children.Contains(itemView))
            {
                this.Children.Remove(itemView);
            }
        }

        /// <summary>
        /// Appends up to nLoadcount further items from ItemsSource to the loaded list, stopping at
        /// the end of the source, then runs SetListView. For example, 10 loaded, 25 in the source
        /// and a count of 10 load items 10 to 19, and the next call loads 20 to 24. The returned
        /// task does not wait for the queued work.
        /// </summary>
        public async Task<string> AddView(int nLoadcount)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                int nListCount = 0;

                if (m_LoadItemsSource == null)
                {
                    m_LoadItemsSource = new List<object>();
                }

                nListCount = m_LoadItemsSource.Count();

                for (int nCnt = 0; nCnt < nLoadcount; nCnt++)
                {
                    if (nListCount + nCnt < m_ItemsSource.Count())
                    {
                        m_LoadItemsSource.Add(m_ItemsSource.ToArray()[nListCount + nCnt]);
                    }
                }
                SetListView();
            });
            return "";
        }

        /// <summary>
        /// Empties the loaded list and makes ItemsSource that same list, so later additions to one
        /// show in the other. No views are removed until the next SetListView.
        /// </summary>
        public void ClearAll()
        {
            if (m_LoadItemsSource != null)
            {
                m_LoadItemsSource.Clear();
                m_ItemsSource = m_LoadItemsSource;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Only records the first call; no views or lists are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

    }

    /// <summary>
    /// Plain settable holder for a view, a type, a bindable property and a binding path.
    /// </summary>
    public class StackLayoutList_CellBindingModel
    {
        public View vThisView { get; set; }
        public Type type { get; set; }
        public BindableProperty targetProperty { get; set; }
        public string bindingPath { get; set; }
    }
}
