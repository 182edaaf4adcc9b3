/*
 * A text row with a check image that toggles on tap and keeps two flags, IsSelected and IsChecked,
 * in step. A tap flips IsSelected, raises SelectedChanged, then copies the value into IsChecked,
 * whose callback shows or hides the image, writes IsSelected back and raises CheckedChanged. Both
 * flag callbacks and the tap handler post their work with Device.BeginInvokeOnMainThread, so the
 * image and the events change after the setter has returned. Dispose passes StackLayoutMainView to
 * CommonUtils.RemoveSubview, at most once.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Base.UI
{
	public partial class ListCheckBox : ContentView, IDisposable
	{
		private bool disposedValue = false;

		public event EventHandler<bool> SelectedChanged;
		public event EventHandler<bool> CheckedChanged;

		public ListCheckBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Copies each new value straight into textLabel.
		/// </summary>
		public static readonly BindableProperty TextProperty =
			BindableProperty.Create("Text", typeof(string), typeof(ListCheckBox), default(string),
				propertyChanged: (bindable, oldvalue, newvalue) =>
				{
					((ListCheckBox)bindable).textLabel.Text = (string)newvalue;
				});

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create("TextColor", typeof(Color), typeof(ListCheckBox), Color.Default);

		public Color TextColor
		{
			get { return (Color)GetValue(TextColorProperty); }
			set { SetValue(TextColorProperty, value); }
		}

		public static readonly BindableProperty FontSizeProperty =
			BindableProperty.Create("FontSize", typeof(double), typeof(ListCheckBox), Device.GetNamedSize(NamedSize.Default, typeof(Label)),
				propertyChanged: (bindable, oldvalue, newvalue) =>
				{
					((ListCheckBox)bindable).textLabel.FontSize = (double)newvalue;
				});

		/// <summary>
		/// FontSizeConverter lets XAML give a named size such as Large as well as a number.
		/// </summary>
		[TypeConverter(typeof(FontSizeConverter))]
		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		public static readonly BindableProperty FontAttributesProperty =
			BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(ListCheckBox), FontAttributes.None);

		public FontAttributes FontAttributes
		{
			get { return (FontAttributes)GetValue(FontAttributesProperty); }
			set { SetValue(FontAttributesProperty, value); }
		}

		public static readonly BindableProperty IsSelectedProperty =
			BindableProperty.Create("IsSelected", typeof(bool), typeof(ListCheckBox), false,
					propertyChanged: (bindable, oldvalue, newvalue) =>
					{
						// The visibility change is posted, so right after setting IsSelected the
						// image still shows the old state.
						Device.BeginInvokeOnMainThread(() =>
						{
							ListCheckBox customCheckbox = (ListCheckBox)bindable;

							if ((bool)newvalue == true)
							{
								customCheckbox.imgCheckBox.IsVisible = true;
							}
							else
							{
								customCheckbox.imgCheckBox.IsVisible = false;
							}
						});
					});

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}


		public static readonly BindableProperty IsCheckedProperty =
			BindableProperty.Create("IsChecked", typeof(bool), typeof(ListCheckBox), false,
						  propertyChanged: (bindable, oldvalue, newvalue) =>
						  {
							  Device.BeginInvokeOnMainThread(() =>
							  {
								  ListCheckBox customCheckbox = (ListCheckBox)bindable;

								  if ((bool)newvalue == true)
								  {
									  customCheckbox.imgCheckBox.IsVisible = true;

								  }
								  else
								  {
									  customCheckbox.imgCheckBox.IsVisible = false;

								  }

								  // Writing IsSelected back keeps both flags equal; on the tap
								  // path they already match, so this set changes nothing and fires
								  // no callback.
								  customCheckbox.IsSelected = (bool)newvalue;
								  // Raised on the main thread and only when IsChecked really
								  // changed, because a bindable property skips its callback when
								  // the new value equals the old one.
								  customCheckbox.CheckedChanged?.Invoke(customCheckbox, (bool)newvalue);
							  });
						  });

		public bool IsChecked
		{
			get { return (bool)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}


		/// <summary>
		/// False hides the check box images and leaves the text; IsChecked keeps its value.
		/// </summary>
		public static readonly BindableProperty ShowCheckBoxProperty =
			BindableProperty.Create("ShowCheckBox", typeof(bool), typeof(ListCheckBox), true,
				propertyChanged: (bindable, oldvalue, newvalue) =>
				{
					((View)((ListCheckBox)bindable).imgCheckBox.Parent).IsVisible = (bool)newvalue;
				});

		public bool ShowCheckBox
		{
			get { return (bool)GetValue(ShowCheckBoxProperty); }
			set { SetValue(ShowCheckBoxProperty, value); }
		}

		/// <summary>
		/// The width of the text label.
		/// </summary>
		public double LabelWidth
		{
			// Not bindable: reads and writes the label's WidthRequest directly.
			get { return textLabel.WidthRequest; }
			set { textLabel.WidthRequest = value; }
		}

		private void OnCheckBoxTapped(object sender, EventArgs args)
		{
			// Order: IsSelected flips, SelectedChanged reports the new value, then IsChecked
			// follows it. If IsChecked already held that value, CheckedChanged does not fire;
			// setting IsChecked from code raises CheckedChanged but never SelectedChanged.
			Device.BeginInvokeOnMainThread(() =>
			{
				this.IsSelected = !this.IsSelected;
				this.SelectedChanged?.Invoke(this, this.IsSelected);
				this.IsChecked = this.IsSelected;
			});
		}

		protected virtual void Dispose(bool disposing)
		{
			// The flag makes every Dispose call after the first do nothing.
			if (!this.disposedValue)
			{
				this.disposedValue = true;
				CommonUtils.RemoveSubview(this.StackLayoutMainView, null);
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
	}
}
