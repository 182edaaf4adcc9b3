// Stand-in for the Syncfusion SfPicker package (assembly and namespace Syncfusion.SfPicker.XForms),
// which no registry here serves. Only the members that the project uses (010's TimePicker and
// DateTimePicker derive from SfPicker): a picker view with one wheel (a Xamarin.Forms Picker) per
// column of ItemsSource, a header and column headers. SelectedItem holds the selected value of each
// column (a list, one entry per column, when ItemsSource is a list of columns); choosing in a wheel
// or setting SelectedItem raises SelectionChanged with the old and the new selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SfPicker : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfPicker), null,
            propertyChanged: (b, o, n) => ((SfPicker)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfPicker)b).OnSelectedItemChanged(o, n));

        public static readonly BindableProperty ColumnHeaderTextProperty = BindableProperty.Create(nameof(ColumnHeaderText), typeof(object), typeof(SfPicker), null,
            propertyChanged: (b, o, n) => ((SfPicker)b).BuildColumns());

        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(SfPicker), null,
            propertyChanged: (b, o, n) => ((SfPicker)b).header.Text = (string)n);

        public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(SfPicker), true,
            propertyChanged: (b, o, n) => ((SfPicker)b).header.IsVisible = (bool)n);

        public static readonly BindableProperty ShowColumnHeaderProperty = BindableProperty.Create(nameof(ShowColumnHeader), typeof(bool), typeof(SfPicker), false,
            propertyChanged: (b, o, n) => ((SfPicker)b).BuildColumns());

        public static readonly BindableProperty ShowFooterProperty = BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfPicker), false);

        readonly Label header = new Label { IsVisible = true };
        readonly Grid columnsGrid = new Grid { ColumnSpacing = 0 };
        readonly List<Picker> wheels = new List<Picker>();
        bool multiColumn;
        bool showingSelection;

        public SfPicker()
        {
            Content = new StackLayout { Spacing = 0, Children = { header, columnsGrid } };
        }

        /// <summary>The items of a single wheel, or a list of columns (each a list of items), one wheel per column.</summary>
        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The selected item; with several columns a list holding the selected item of each column.</summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>The header text of each column, in column order.</summary>
        public object ColumnHeaderText
        {
            get => GetValue(ColumnHeaderTextProperty);
            set => SetValue(ColumnHeaderTextProperty, value);
        }

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public bool ShowHeader
        {
            get => (bool)GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, value);
        }

        public bool ShowColumnHeader
        {
            get => (bool)GetValue(ShowColumnHeaderProperty);
            set => SetValue(ShowColumnHeaderProperty, value);
        }

        public bool ShowFooter
        {
            get => (bool)GetValue(ShowFooterProperty);
            set => SetValue(ShowFooterProperty, value);
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void OnItemsSourceChanged(object oldSource, object newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotifier)
                oldNotifier.CollectionChanged -= OnColumnsChanged;
            if (newSource is INotifyCollectionChanged newNotifier)
                newNotifier.CollectionChanged += OnColumnsChanged;
            BuildColumns();
        }

        void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildColumns();

        /// <summary>The lists of items, one per wheel.</summary>
        List<IList> Columns()
        {
            var items = (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            multiColumn = items.Count > 0 && items.All(i => i is IEnumerable && !(i is string));
            if (!multiColumn)
                return new List<IList> { items };
            return items.Select(i => i as IList ?? ((IEnumerable)i).Cast<object>().ToList()).ToList();
        }

        void BuildColumns()
        {
            foreach (Picker wheel in wheels)
                wheel.SelectedIndexChanged -= OnWheelChanged;
            wheels.Clear();
            columnsGrid.Children.Clear();
            columnsGrid.ColumnDefinitions.Clear();

            List<IList> columns = Columns();
            List<string> headers = (ColumnHeaderText as IEnumerable)?.Cast<object>().Select(h => h?.ToString()).ToList() ?? new List<string>();
            for (int i = 0; i < columns.Count; i++)
            {
                var wheel = new Picker { ItemsSource = columns[i], SelectedIndex = columns[i].Count > 0 ? 0 : -1 };
                wheel.SelectedIndexChanged += OnWheelChanged;
                wheels.Add(wheel);

                var column = new StackLayout { Spacing = 0 };
                if (ShowColumnHeader)
                    column.Children.Add(new Label { Text = i < headers.Count ? headers[i] : null, HorizontalTextAlignment = TextAlignment.Center });
                column.Children.Add(wheel);
                columnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                columnsGrid.Children.Add(column, i, 0);
            }
            ShowSelection();
        }

        /// <summary>Turns each wheel to its item of SelectedItem (no item shown where the column lacks that value).</summary>
        void ShowSelection()
        {
            if (SelectedItem == null)
                return;
            showingSelection = true;
            try
            {
                IList values = multiColumn ? SelectedItem as IList : new object[] { SelectedItem };
                for (int i = 0; i < wheels.Count && values != null && i < values.Count; i++)
                    wheels[i].SelectedIndex = IndexOf(wheels[i].ItemsSource, values[i]);
            }
            finally
            {
                showingSelection = false;
            }
        }

        static int IndexOf(IList items, object value)
        {
            for (int i = 0; i < items.Count; i++)
                if (Equals(items[i], value))
                    return i;
            return -1;
        }

        void OnWheelChanged(object sender, EventArgs e)
        {
            if (showingSelection)
                return;
            var wheel = (Picker)sender;
            if (!multiColumn)
            {
                SelectedItem = wheel.SelectedItem;
                return;
            }

            // The other columns keep their selected values; only the turned wheel's column changes.
            var current = SelectedItem as IList;
            var selection = new ObservableCollection<object>();
            for (int i = 0; i < wheels.Count; i++)
                selection.Add(wheels[i] == wheel || current == null || i >= current.Count ? wheels[i].SelectedItem : current[i]);
            SelectedItem = selection;
        }

        void OnSelectedItemChanged(object oldValue, object newValue)
        {
            ShowSelection();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(oldValue, newValue));
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>The selection before the change (a list of one item per column with several columns).</summary>
        public object OldValue { get; }

        /// <summary>The selection after the change (a list of one item per column with several columns).</summary>
        public object NewValue { get; }
    }
}
