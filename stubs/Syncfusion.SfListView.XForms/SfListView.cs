// Stand-in for the Syncfusion SfListView package (assembly Syncfusion.SfListView.XForms, namespace
// Syncfusion.ListView.XForms), which no registry here serves. Only the members that the project
// calls: a list view that builds one item view from ItemTemplate (a DataTemplate or a
// DataTemplateSelector) for each item of ItemsSource, with the item as its BindingContext, follows
// collection changes, lays the item views out as its own children (one per row, or SpanCount per
// row with a GridLayout, each ItemSize high), and on a tap of an item view raises ItemTapped and,
// when the selection changes, SelectionChanged.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : Layout<View>
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).BuildItems());

        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 40d,
            propertyChanged: (b, o, n) => ((SfListView)b).InvalidateLayout());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty LayoutManagerProperty = BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).OnLayoutManagerChanged((LayoutBase)o, (LayoutBase)n));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>The height of one row of items.</summary>
        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>How the items are placed: null gives one item per row, a GridLayout SpanCount per row.</summary>
        public LayoutBase LayoutManager
        {
            get => (LayoutBase)GetValue(LayoutManagerProperty);
            set => SetValue(LayoutManagerProperty, value);
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotifier)
                oldNotifier.CollectionChanged -= OnCollectionChanged;
            if (newSource is INotifyCollectionChanged newNotifier)
                newNotifier.CollectionChanged += OnCollectionChanged;
            BuildItems();
        }

        void OnLayoutManagerChanged(LayoutBase oldManager, LayoutBase newManager)
        {
            if (oldManager != null)
                oldManager.ListView = null;
            if (newManager != null)
                newManager.ListView = this;
            InvalidateLayout();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added and removed items change only their own views; anything else rebuilds the list.
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0 && e.NewStartingIndex <= Children.Count)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                    Children.Insert(e.NewStartingIndex + i, CreateItemView(e.NewItems[i]));
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0 && e.OldStartingIndex + e.OldItems.Count <= Children.Count)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                    Children.RemoveAt(e.OldStartingIndex);
            }
            else
            {
                BuildItems();
            }
        }

        /// <summary>
        /// Builds a view for every item at once and keeps them all, unlike Syncfusion's list view,
        /// which creates and reuses views only for the rows in sight.
        /// </summary>
        void BuildItems()
        {
            Children.Clear();
            if (ItemsSource == null)
                return;
            foreach (object item in ItemsSource)
                Children.Add(CreateItemView(item));
        }

        View CreateItemView(object item)
        {
            DataTemplate template = ItemTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);

            object content = template?.CreateContent();
            View view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => OnItemViewTapped(view);
            view.GestureRecognizers.Add(tap);
            return view;
        }

        void OnItemViewTapped(View view)
        {
            object item = view.BindingContext;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));

            if (!Equals(SelectedItem, item))
            {
                SelectedItem = item;
                SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs());
            }
        }

        int SpanCount => Math.Max(1, (LayoutManager as GridLayout)?.SpanCount ?? 1);

        /// <summary>
        /// Requests the height of all rows (for example, 5 items with a span of 2 make 3 rows, each
        /// ItemSize high), so this stub never scrolls by itself, unlike Syncfusion's list view,
        /// which scrolls its own items.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            int span = SpanCount;
            int rows = (Children.Count + span - 1) / span;
            double width = double.IsInfinity(widthConstraint) ? span * ItemSize : widthConstraint;
            return new SizeRequest(new Size(width, rows * ItemSize));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            int span = SpanCount;
            double columnWidth = width / span;
            for (int i = 0; i < Children.Count; i++)
            {
                var bounds = new Rectangle(x + (i % span) * columnWidth, y + (i / span) * ItemSize, columnWidth, ItemSize);
                LayoutChildIntoBoundingRegion(Children[i], bounds);
            }
        }

        internal void OnLayoutManagerPropertyChanged() => InvalidateLayout();
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        /// <summary>The item of ItemsSource whose view was tapped.</summary>
        public object ItemData { get; }
    }

    /// <summary>
    /// Carries nothing in this stub, whereas Syncfusion's arguments list the added and removed
    /// items.
    /// </summary>
    public class ItemSelectionChangedEventArgs : EventArgs
    {
    }

    /// <summary>The way SfListView places its item views.</summary>
    public abstract class LayoutBase : BindableObject
    {
        internal SfListView ListView { get; set; }
    }

    /// <summary>SpanCount items per row.</summary>
    public class GridLayout : LayoutBase
    {
        public static readonly BindableProperty SpanCountProperty = BindableProperty.Create(nameof(SpanCount), typeof(int), typeof(GridLayout), 2,
            propertyChanged: (b, o, n) => ((GridLayout)b).ListView?.OnLayoutManagerPropertyChanged());

        public int SpanCount
        {
            get => (int)GetValue(SpanCountProperty);
            set => SetValue(SpanCountProperty, value);
        }
    }
}
