/*
 * Builds, entirely in code, one rounded header row for a premium challenge list. A disabled white
 * bordered button serves as the card, and a grid over it holds an icon and two labels on the left,
 * a label on the right, a transparent tap button and a translucent overlay. Every piece of content
 * and visibility comes from bindings to the cell's binding context, so SetView only assembles the
 * views and the data arrives later. Taps on the transparent button are relayed to subscribers
 * through evtContentButton_Clicked.
 */
using System;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Mission;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{    
	public partial class InChallengePremiumListViewHeaderCell : Grid
	{
		/// <summary>
		/// Raised with the content button as sender and its original event args, so it can only
		/// fire while that button is visible (IsDetailView).
		/// </summary>
		public event EventHandler evtContentButton_Clicked;
        
        public InChallengePremiumListViewHeaderCell()
		{
			InitializeComponent ();
            SetView();
		}

		public void SetView()
		{
			// Clearing first makes SetView repeatable; a second call rebuilds the row instead of
			// stacking another copy on top of the first.
			this.Children.Clear();
						
			int nWidth = (int)RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;

            BackgroundColor = Color.Transparent;
           
            Margin = new Thickness(16, 4, 16, 4);

            // The card background is a Button with IsEnabled false, so it draws corners and a
            // border but takes no taps. It has no row or column, so it sits at cell (0,0) under
            // stackLayoutBase, which is added after it at the same spot.
            Button containerLayer = new Button()
            {
                BackgroundColor = Color.White,

                CornerRadius = 8
                ,
                BorderWidth = 1d
                ,
                BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"]
            };
            // The card's height follows ContentLayerHeight from the binding context rather than
            // the grid content.
            containerLayer.SetBinding(
                HeightRequestProperty, "ContentLayerHeight"
                );
            containerLayer.IsEnabled = false;
            
            StackLayout stackLayoutBase = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0d, 0d, 0d, 0d),
                Spacing = 0
            };
           
            // The star column takes the remaining width for the left content, and the fixed 120
            // column holds the right-hand label.
            Grid tableHeaderContainer = new Grid
            {
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 120 }
                    },
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
                HeightRequest = 40,
            };

            StackLayout stackLayoutLeftContainer = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0d, 0d, 0d, 0d),
                Spacing = 0
            };
            Grid.SetColumn(stackLayoutLeftContainer, 0);

            StackLayout stackLayoutLeft = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16d, 8d, 16d, 0d),
                Spacing = 4,
                HeightRequest = 24
            };
            Grid.SetColumn(stackLayoutLeft, 0);

            // A single 200 by 24 cell that the icon and both labels share; they are told apart
            // only by their left margins: icon at -1, text at 28 and point text at 30.
            Grid tableHeader = new Grid
            {
                HeightRequest = 24,
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 200 }
                    },
                RowDefinitions =
                    {
                        new RowDefinition { Height = 24 }
                    },
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
            };

            Image imgCertificateMission = new Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(-1, 0, 0, 0)
            };
            // The same CertificateMissionCode drives both the icon, through this converter, and
            // the text colour of both left labels, through the colour converter.
            imgCertificateMission.SetBinding(Image.SourceProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, new CertificateMissionCategoryImageConverter() { }));

            Label labelCertificateMission = new Label
            {
                HeightRequest = tableHeader.HeightRequest,
                WidthRequest = tableHeader.WidthRequest,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(28, 0, 0, 0),
            };
            labelCertificateMission.SetBinding(Label.TextColorProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, new CertificateMissionCategoryColorConverter() { }));
            labelCertificateMission.SetBinding(Label.TextProperty, "CertificateMissionText", BindingMode.OneWay);

            Label labelCertificateMissionPoint = new Label
            {
                HeightRequest = tableHeader.HeightRequest,
                WidthRequest = tableHeader.WidthRequest,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,

                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(30, 0, 0, 0),

            };
            labelCertificateMissionPoint.SetBinding(Label.TextColorProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, new CertificateMissionCategoryColorConverter() { }));
            labelCertificateMissionPoint.SetBinding(Label.TextProperty, "CertificateMissionPointText", BindingMode.OneWay);
            // Once CertificateMissionPointMargin supplies a value, it replaces the 30-unit left
            // margin set in the initializer.
            labelCertificateMissionPoint.SetBinding(Label.MarginProperty, "CertificateMissionPointMargin", BindingMode.OneWay);

           
            
            tableHeader.Children.Add(imgCertificateMission);
            tableHeader.Children.Add(labelCertificateMission);
            tableHeader.Children.Add(labelCertificateMissionPoint);

            stackLayoutLeft.Children.Add(tableHeader);
            stackLayoutLeftContainer.Children.Add(stackLayoutLeft);

            // The right column repeats CertificateMissionText in fixed black, right-aligned with a
            // 16-unit gap from the card edge.
            Label labelCertificateMissionBack = new Label
            {
                HeightRequest = tableHeader.HeightRequest,
                WidthRequest = 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,

                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"],
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(0, 4, 16, 0),

            };
            labelCertificateMissionBack.SetBinding(Label.TextProperty, "CertificateMissionText", BindingMode.OneWay);
            Grid.SetColumn(labelCertificateMissionBack, 1);

          
            // No column is set, so this button fills column 0 only. Because it is added after the
            // left content, it sits on top and catches taps there while IsDetailView is true.
            Button contentButton = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,                
                IsEnabled = true
            };
            contentButton.Clicked += ContentButton_Clicked;
            contentButton.SetBinding(IsVisibleProperty, "IsDetailView");
         
            // The 8-digit hex is ARGB, giving a mostly transparent black tint. It spans both
            // columns and is added last, so while IsDisbled is true it covers contentButton and
            // absorbs taps with no handler attached.
            Button overlayButton = new Button()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("20000000"),
                CornerRadius = 8
                    ,
                Margin = new Thickness(0, 0, 0, 0)
            };
          
            overlayButton.SetBinding(IsVisibleProperty, "IsDisbled");
           
            Grid.SetColumn(overlayButton, 0);
            Grid.SetColumnSpan(overlayButton, 2);


            // Order matters: later children draw above earlier ones, which is what lets
            // contentButton and overlayButton sit over the labels.
            tableHeaderContainer.Children.Add(stackLayoutLeftContainer);
            tableHeaderContainer.Children.Add(labelCertificateMissionBack);
            tableHeaderContainer.Children.Add(contentButton);
            tableHeaderContainer.Children.Add(overlayButton);

            Children.Add(containerLayer);
            stackLayoutBase.Children.Add(tableHeaderContainer);
            Children.Add(stackLayoutBase);
        }


        /// <summary>
        /// Returns a new empty list. If an exception is caught, it is logged to the server with the
        /// "appdebug" tag and null is returned instead, so callers must handle both cases.
        /// </summary>
        public System.Collections.Generic.List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                return new System.Collections.Generic.List<StackLayoutList_CellBindingModel>();
			}
			catch (Exception ex)
			{
				 ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
			}



			return null;
		}

        /// <summary>
        /// The null-conditional call means a tap with no subscribers does nothing. Subscribers
        /// receive the button as sender, not this cell.
        /// </summary>
        void ContentButton_Clicked(object sender, EventArgs e)
        {
            evtContentButton_Clicked?.Invoke(sender, e);
        }
        void RightButton_Clicked(object sender, System.EventArgs e)
        {
        }
    }
}
