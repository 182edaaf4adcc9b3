/*
 * A list cell for a challenge mission, built entirely in code as a Grid with two layers. The
 * bottom layer is a white rounded card, and the top layer is a two-column grid. The left column
 * holds a category badge or certificate status, the mission name and a chevron. The right, 80-unit
 * column holds the mission icon or thumbnail. Nearly every value is bound to properties of the
 * row's BindingContext, and taps on either column's overlay button are forwarded to the two public
 * events.
 */
using System;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Challenge.UI.Mission;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
	public partial class InChallengePremiumListViewCell_bak20190610 : Grid
	{
		/// <summary>
		/// Raised when the transparent button covering the left column is tapped. The sender passed
		/// on is that inner Button, not this cell, so a handler reaches the row data through the
		/// button's inherited BindingContext.
		/// </summary>
		public event EventHandler evtContentButton_Clicked; 
		/// <summary>
		/// Raised when the transparent button over the right image column is tapped. That button's
		/// enabled state is bound to IsMissionImage.
		/// </summary>
		public event EventHandler evtRightButton_Clicked;

		public InChallengePremiumListViewCell_bak20190610()
		{
			InitializeComponent();

			// The layout is built once here. No bindings resolve until the list assigns a
			// BindingContext.
			SetView();
		}

		/// <summary>
		/// Rebuilds the whole cell. It can be called again, because the first step removes the
		/// previous children before new ones are created and added.
		/// </summary>
		public void SetView()
		{
			Children.Clear();

			var Scale = ClsInterfaceSettings.getInstance().DisplayWidth / 360;

			// This local shadows the Grid's own HeightRequest property. The later assignment of 80
			// lands in this variable and only reaches the background button.
			double HeightRequest = 0;

			BackgroundColor = Color.Transparent;

			Margin = new Thickness(16, 4, 16, 4);

			#region "이미지"

			// A disabled Button is used only as a rounded, bordered white card. Being disabled, it
			// takes no taps.
			var imgWhiteBG = new Button {
				BackgroundColor = Color.White, 
				HeightRequest = 100, 
				CornerRadius = 8, 
				BorderWidth = 1, 
				BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"], 
				IsEnabled = false,
			};
			
			// Outer content grid: column 0 stretches and column 1 is fixed at 80 units for the
			// image area. Children without Grid.SetColumn land in column 0.
			var mgMission = new Grid
			{
				ColumnDefinitions = {
					new ColumnDefinition { Width=GridLength.Star},
					new ColumnDefinition { Width=80}
				},
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(0, 0, 0, 0),
			};

			var slMission = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(0, 0, 0, 0),
				Spacing = 0,
			};

			Grid.SetColumn(slMission, 0);

			var slCategory = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(16, 12, 16, 0),
				Spacing = 4,
				HeightRequest = 24,
			};
			Grid.SetColumn(slCategory, 0);

			var cdMissionTitle = new ColumnDefinition();
			// The title column's width comes from the mission text through a converter, so the
			// badge column resizes with its label.
			cdMissionTitle.SetBinding(ColumnDefinition.WidthProperty, new Binding("CertificateMissionText", BindingMode.OneWay, new CertificateMissionCategoryWidthConverter()));

			var grdMissionTitle = new Grid
			{
				ColumnDefinitions = { cdMissionTitle, },
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(0, 0, 0, 0),
			};

			// The badge grid and the certificate-state grid below both bind visibility to
			// CertificateMissionCode, each through a different converter.
			grdMissionTitle.SetBinding(IsVisibleProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, new CertificateMissionUseNoCheckConverter()));

			var boxMissionType = new Button
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
				HeightRequest = 16,
				CornerRadius = 8,
				IsEnabled = false,
			};
			// The badge pill's width is bound to the same converter that sizes the title column.
			boxMissionType.SetBinding(WidthRequestProperty, new Binding("CertificateMissionText", BindingMode.OneWay, new CertificateMissionCategoryWidthConverter()));

			var lblMissionType = new Label
			{
				HeightRequest = boxMissionType.HeightRequest,
				WidthRequest = boxMissionType.WidthRequest,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White,
				FontAttributes = FontAttributes.Bold,
				FontSize = 10,
				Margin = new Thickness(0,0,0,0),
			};
			lblMissionType.SetBinding(Label.TextProperty, "CertificateMissionText");
			grdMissionTitle.Children.Add(boxMissionType);
			grdMissionTitle.Children.Add(lblMissionType);

			var grdCertificateState = new Grid
			{
				HeightRequest = 24,
				ColumnDefinitions = { new ColumnDefinition { Width = 200 }, },
				RowDefinitions = { new RowDefinition { Height = 24 }, },
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(0, 0, 0, 0),
			};

			// Visibility of the status row is decided from CertificateMissionCode, independently
			// of the badge grid above.
			grdCertificateState.SetBinding(IsVisibleProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, new CertificateMissionUseCheckConverter()));

			var imgCertificateState = new Image { 
				WidthRequest = 24, 
				HeightRequest = 24, 
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center, 
				Margin = new Thickness(-1, 0, 0, 0),
			};

			// The image binding is queued onto the main thread, so it is applied after this method
			// returns rather than inline.
			Device.BeginInvokeOnMainThread(() => {
				imgCertificateState.SetBinding(Image.SourceProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, new CertificateMissionCategoryImageConverter()));
			});

			var lblCertificateState = new Label
			{
				HeightRequest = grdCertificateState.HeightRequest,
				WidthRequest = grdCertificateState.WidthRequest,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				FontAttributes = FontAttributes.Bold,
				FontSize = 14,
				Margin = new Thickness(32, 0, 0, 0),
			};
			// The status text colour is derived from the mission code, while the text itself is
			// the mission text.
			lblCertificateState.SetBinding(Label.TextColorProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, new CertificateMissionCategoryColorConverter()));
			lblCertificateState.SetBinding(Label.TextProperty, "CertificateMissionText");

			var lblCertificateStatePoint = new Label
			{
				HeightRequest = grdCertificateState.HeightRequest,
				WidthRequest = grdCertificateState.WidthRequest,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				FontAttributes = FontAttributes.Bold,
				FontSize = 14,
				Margin = new Thickness(34, 0, 0, 0),
			};
			lblCertificateStatePoint.SetBinding(Label.TextColorProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, new CertificateMissionCategoryColorConverter()));
			lblCertificateStatePoint.SetBinding(Label.TextProperty, "CertificateMissionPointText");
			// This binding replaces the fixed 34-unit left margin set above once a BindingContext
			// supplies CertificateMissionPointMargin.
			lblCertificateStatePoint.SetBinding(Label.MarginProperty, "CertificateMissionPointMargin");
			

			
			// All three children share the single 24x200 cell. The icon sits at the left, and the
			// text labels are pushed right by their margins to clear it.
			grdCertificateState.Children.Add(imgCertificateState);
			grdCertificateState.Children.Add(lblCertificateState);
			grdCertificateState.Children.Add(lblCertificateStatePoint);


			slCategory.Children.Add(grdMissionTitle);
			slCategory.Children.Add(grdCertificateState);


			var grdMissionContent = new Grid
			{
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(16, 4, 24, 0),
			};

			var lblMissionTitle = new Label
			{
				HeightRequest = 22,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				FontAttributes = FontAttributes.Bold,
				FontSize = 16,
			};
			// The title colour follows IsChecked through a converter.
			lblMissionTitle.SetBinding(Label.TextColorProperty, new Binding("IsChecked", BindingMode.OneWay, new CertificateMissionContentTitleColorTypeConverter()));
			lblMissionTitle.SetBinding(Label.TextProperty, "MissionName");

			// A 1-unit-high grey bar in the same grid cell as the title, 12 units down. It is
			// drawn across the title text.
			var lblMissionQuestTitleTwo = new Label
			{
				HorizontalTextAlignment = TextAlignment.Start,
				BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 12, 0, 0),
			};
			// The bar shows only while IsChecked is true. Its width is computed from MissionName
			// so it spans the name.
			lblMissionQuestTitleTwo.SetBinding(IsVisibleProperty, "IsChecked");
			lblMissionQuestTitleTwo.SetBinding(WidthRequestProperty, new Binding("MissionName", BindingMode.OneWay, new MissionNameWidthConverter()));

			grdMissionContent.Children.Add(lblMissionTitle);
			grdMissionContent.Children.Add(lblMissionQuestTitleTwo);
			
			#region 미션 종류 이미지

			var imgRightButton = new Image
			{
				WidthRequest = 24,
				HeightRequest = 24,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0,0,0,0),
			};

			Device.BeginInvokeOnMainThread(() => {
				// The chevron source is also set on the main-thread queue. It stays static rather
				// than bound.
				imgRightButton.Source = ImageResources.ImageResourceSource("btnPaginationNextGray.png");
			});

			Button btnContentButton;
			btnContentButton = new Button
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				BackgroundColor = Color.Transparent,
				IsEnabled = true,
			};
			// This button fills column 0 and is added after the labels and chevron. Because it
			// sits on top of them, it receives the taps over the whole left area.
			btnContentButton.Clicked += ContentButton_Clicked;

			// A 1-unit grey vertical line at the left edge of column 1, inset 10 units top and
			// bottom. It separates the two columns.
			var boxContent = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Fill,
				BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
				WidthRequest = 1,
				Margin = new Thickness(0, 10, 0, 10),
			};

			Grid.SetColumn(boxContent, 1);

			var imgActionMissionType = new Image
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFill,
				WidthRequest = 52,
				HeightRequest = 52,
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(0, 0, 0, 0),
			};

			Device.BeginInvokeOnMainThread(() => {
				imgActionMissionType.SetBinding(Image.SourceProperty, "MissionIconImage");
			});

			Grid.SetColumn(imgActionMissionType, 1);

			// A circular thumbnail bound to MissionImageThumbNail. It shares column 1 with the two
			// icon images, and later children are drawn over earlier ones.
			var imgActionMissionExceeding = new CircleImage
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFill,
				WidthRequest = 52,
				HeightRequest = 52,
				BorderColor = Color.Transparent,
				BorderThickness = 0,
				Margin = new Thickness(0, 0, 0, 0),
			};

			imgActionMissionExceeding.SetBinding(Image.SourceProperty, "MissionImageThumbNail");
			Grid.SetColumn(imgActionMissionExceeding, 1);

			var imgActionMissionWelveTra = new Image
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFill,
				WidthRequest = 52,
				HeightRequest = 52,
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(0, 0, 0, 0),
			};

			// The second icon's visibility comes from RendingData through its converter. Its
			// source is MissionIconImage, the same as the first icon's.
			imgActionMissionWelveTra.SetBinding(IsVisibleProperty, new Binding("RendingData", BindingMode.OneWay, new CertificateMissionCardTypeWelveTraUseCheckConverter()));

			Device.BeginInvokeOnMainThread(() => {
				imgActionMissionWelveTra.SetBinding(Image.SourceProperty, "MissionIconImage");
			});
			Grid.SetColumn(imgActionMissionWelveTra, 1);


			Button btnClickImagePage;
			btnClickImagePage = new Button
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				BackgroundColor = Color.Transparent,
				CornerRadius = 8,
			};
			// A 1-unit vertical margin keeps the overlay button inside the card's border.
			btnClickImagePage.Margin = new Thickness(0, 1, 0, 1);
			btnClickImagePage.SetBinding(IsEnabledProperty, new Binding("IsMissionImage", BindingMode.OneWay, new MissionReverseBoolConverter()));

			btnClickImagePage.Clicked += RightButton_Clicked;


			Grid.SetColumn(btnClickImagePage, 1);

			#endregion


			// The category row is added above the mission-name content in the vertical stack.
			slMission.Children.Add(slCategory);
			slMission.Children.Add(grdMissionContent);

			mgMission.Children.Add(slMission);
			mgMission.Children.Add(imgRightButton);
			// The order of these adds sets the drawing order. The content button must follow
			// slMission and the chevron, and btnClickImagePage must come last so it covers the
			// three images in column 1.
			mgMission.Children.Add(btnContentButton);
			mgMission.Children.Add(boxContent);
			mgMission.Children.Add(imgActionMissionType);
			mgMission.Children.Add(imgActionMissionWelveTra);
			mgMission.Children.Add(imgActionMissionExceeding);
			mgMission.Children.Add(btnClickImagePage);

			HeightRequest = 80;


			
			// The card takes the 80 stored in the local variable, which sets the visible height of
			// the cell's background.
			imgWhiteBG.HeightRequest = HeightRequest;

			Children.Add(imgWhiteBG);
			
			
			if (mgMission.Children.Count > 0)
			{
				Children.Add(mgMission);
			}

			#endregion
		}

		private void ContentButton_Clicked(object sender, EventArgs e)
		{
			// Forwards the left-column tap unchanged, with the inner button as sender.
			evtContentButton_Clicked.Invoke(sender, e);
		}
		private void RightButton_Clicked(object sender, EventArgs e)
		{
			// Forwards the right-column tap unchanged. It fires only while the bound IsEnabled
			// state allows the button to be clicked.
			evtRightButton_Clicked.Invoke(sender, e);
		}
	}
}
