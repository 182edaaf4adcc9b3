/*
 * Arranges a sequence of items as a grid of equally wide tiles, MaxColumns per row and TileHeight
 * tall. Assigning ItemsSource calls BuildTiles, which clears the grid, adds enough rows and builds
 * each tile by constructing the ItemTemplate type with the item as its only constructor argument.
 * Each tile carries a tap recognizer whose parameter is its own item, so a tap runs the grid's
 * Command with that item. Column definitions are added only in the constructor.
 */
using System;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Base.UI
{
	public partial class GridClickableView : Grid
	{
		#region BindableProperty
		public static readonly BindableProperty CommandParameterProperty =
			BindableProperty.Create<GridClickableView, object>(p => p.CommandParameter, default(object));

		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create<GridClickableView, ICommand>(p => p.Command, default(ICommand));

		/// <summary>
		/// Every new value, including the first, triggers a full rebuild through BuildTiles, so
		/// ItemTemplate and MaxColumns must be set before ItemsSource.
		/// </summary>
		public static readonly BindableProperty ItemsSourceProperty =
		BindableProperty.Create<GridClickableView, System.Collections.Generic.IEnumerable<Object>>(p => p.ItemsSource, default(System.Collections.Generic.IEnumerable<Object>),
		propertyChanged: (bindable, oldValue, newValue) => {
			((GridClickableView)bindable).BuildTiles(newValue);
		});
		#endregion

		/// <summary>
		/// A view type rather than a DataTemplate: it must derive from Layout and have a public
		/// constructor taking one item, because BuildTile creates it through Activator.
		/// </summary>
		public Type ItemTemplate { get; set; }

		private int _maxColumns = 2;
		private float _tileHeight = 60.0f;

		public GridClickableView(Type itemTemplate, int maxColumns, float tileHeight)
		{
			InitializeComponent();
			this.TileHeight = tileHeight;
			this._maxColumns = maxColumns;
			this.ItemTemplate = itemTemplate;

			for (int i = 0; i < MaxColumns; i++)
			{
				this.ColumnDefinitions.Add(new ColumnDefinition());
			}
		}

		#region Property
		public int MaxColumns
		{
			get { return _maxColumns; }
			set { _maxColumns = value; }
		}
		public float TileHeight
		{
			get { return _tileHeight; }
			set { _tileHeight = value; }
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public System.Collections.Generic.IEnumerable<Object> ItemsSource
		{
			get { return (System.Collections.Generic.IEnumerable<Object>)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}
		#endregion

		public void BuildTiles(System.Collections.Generic.IEnumerable<Object> tiles)
		{
			try
			{
				// Children are always cleared, so a rebuild replaces any tiles already present.
				this.Children?.Clear();

				this.RowDefinitions?.Clear();

				// A list is indexed as it is; any other sequence is copied once so that Count and
				// indexing work.
				if (!(tiles is System.Collections.IList items))
					items = tiles.ToList();

				// Rows round up so a partial last row still gets one: 5 items with 2 columns give
				// ceil(2.5) = 3 rows.
				var rows = Math.Ceiling((float)items.Count / (float)MaxColumns);
				for (int i = 0; i < rows; i++)
				{
					this.RowDefinitions?.Add(new RowDefinition { Height = TileHeight });
				}

				for (var i = 0; i < items.Count; i++)
				{
					// Items fill each row left to right: with 2 columns, item 4 goes to column 0,
					// row 2.
					int columnIndex = i % MaxColumns;
					int rowIndex = (int)Math.Floor((float)i / MaxColumns);
					var tile = BuildTile(items[i]);
					this.Children?.Add(tile, columnIndex, rowIndex);
					Grid.SetColumn(tile, columnIndex);
					Grid.SetRow(tile, rowIndex);
				}
			}
			catch (Exception)
			{
			}
		}

		private Layout BuildTile(Object item)
		{
			var resultTile = (Layout)Activator.CreateInstance(ItemTemplate, item);
			resultTile.InputTransparent = false;

			var tapGesture = new TapGestureRecognizer
			{
				Command = new Command(ItemTapAction),
				CommandParameter = item,
				NumberOfTapsRequired = 1
			};

			resultTile?.GestureRecognizers.Add(tapGesture);

			return resultTile;
		}
		private void ItemTapAction(Object parameter)
		{
			// Command is read at tap time, so it can be bound or replaced after the tiles exist;
			// with no Command a tap does nothing.
			Command?.Execute(parameter);
		}
	}
}
