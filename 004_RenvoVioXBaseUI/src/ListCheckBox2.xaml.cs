/*
 * A text row with a check image where IsChecked is the state that a tap toggles. A tap inverts
 * IsChecked, and its change callback shows or hides the image and raises CheckedChanged at once on
 * the setter's thread, without posting to the main thread. IsSelected also drives the image but is
 * not linked to IsChecked, and nothing shown here raises SelectedChanged. Dispose passes
 * StackLayoutMainView to CommonUtils.RemoveSubview, at most once.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Base.UI
{
	public partial class ListCheckBox2 : ContentView, IDisposable
	{
		private bool disposedValue = false;

		public event EventHandler<bool> SelectedChanged;
		public event EventHandler<bool> CheckedChanged;

		public ListCheckBox2()
		{
			InitializeComponent();
		}

		public static readonly BindableProperty TextProperty =
			BindableProperty.Create("Text", typeof(string), typeof(ListCheckBox2), default(string),
				propertyChanged: (bindable, oldvalue, newvalue) =>
				{
					((ListCheckBox2)bindable).textLabel.Text = (string)newvalue;
				});

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create("TextColor", typeof(Color), typeof(ListCheckBox2), Color.Default);

		public Color TextColor
		{
			get { return (Color)GetValue(TextColorProperty); }
			set { SetValue(TextColorProperty, value); }
		}

		public static readonly BindableProperty FontSizeProperty =
			BindableProperty.Create("FontSize", typeof(double), typeof(ListCheckBox2), Device.GetNamedSize(NamedSize.Default, typeof(Label)),
				propertyChanged: (bindable, oldvalue, newvalue) =>
				{
					((ListCheckBox2)bindable).textLabel.FontSize = (double)newvalue;
				});

		[TypeConverter(typeof(FontSizeConverter))]
		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		public static readonly BindableProperty FontAttributesProperty =
			BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(ListCheckBox2), FontAttributes.None);

		public FontAttributes FontAttributes
		{
			get { return (FontAttributes)GetValue(FontAttributesProperty); }
			set { SetValue(FontAttributesProperty, value); }
		}

		/// <summary>
		/// Only shows or hides the check image; since IsChecked does the same, whichever of the two
		/// changed last decides what is shown.
		/// </summary>
		public static readonly BindableProperty IsSelectedProperty =
			BindableProperty.Create("IsSelected", typeof(bool), typeof(ListCheckBox2), false,
					propertyChanged: (bindable, oldvalue, newvalue) =>
					{
						ListCheckBox2 customCheckbox = (ListCheckBox2)bindable;

						if ((bool)newvalue == true)
						{
							customCheckbox.imgCheckBox.IsVisible = true;
						}
						else
						{
							customCheckbox.imgCheckBox.IsVisible = false;
						}
					});

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}


		public static readonly BindableProperty IsCheckedProperty =
			BindableProperty.Create("IsChecked", typeof(bool), typeof(ListCheckBox2), false,
						  propertyChanged: (bindable, oldvalue, newvalue) =>
						  {
							  ListCheckBox2 customCheckbox = (ListCheckBox2)bindable;

							  if ((bool)newvalue == true)
							  {
								  customCheckbox.imgCheckBox.IsVisible = true;

							  }
							  else
							  {
								  customCheckbox.imgCheckBox.IsVisible = false;

							  }

							  // Raised synchronously, before the IsChecked setter returns, and
							  // only when the value really changed, because a bindable property
							  // skips this callback for an equal value.
							  customCheckbox.CheckedChanged?.Invoke(customCheckbox, (bool)newvalue);
						  });

		public bool IsChecked
		{
			get { return (bool)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}


		private void OnCheckBoxTapped(object sender, EventArgs args)
		{
			// Each tap inverts IsChecked; the image and the event follow from its change callback.
			this.IsChecked = !this.IsChecked;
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
