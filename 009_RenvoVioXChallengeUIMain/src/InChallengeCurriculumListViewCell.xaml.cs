/*
 * Builds in code a rounded card row for a mission list, with per-item values bound to the
 * BindingContext. The upper grid has a star-width text column: category icon, category and point
 * labels, and a wrapping mission title. Its fixed 80-unit image column holds a placeholder, a
 * default image or a round thumbnail. A panel below shows a failure reason. GetUrlImage hands two
 * image views to the caller so it can bind their sources itself, and taps on two transparent
 * buttons are relayed through public events. When the context is a CurriculumMissionCard, the
 * title is struck through according to IsChecked.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
	public partial class InChallengeCurriculumListViewCell : Grid
	{
		/// <summary>
		/// Kept as fields because GetUrlImage returns this view and imgActionPic, and
		/// OnPropertyChanged needs lblContentTitle; all three are assigned in SetView.
		/// </summary>
		Image imgAction;
		CircleImage imgActionPic;
		Label lblContentTitle;

		/// <summary>
		/// Relayed from btnContent, which is visible only while IsDetailView is true.
		/// </summary>
		public event EventHandler evtContentButton_Clicked;

		/// <summary>
		/// Relayed from btnRight, whose IsEnabled comes from IsMissionImage through
		/// MissionReverseBoolConverter.
		/// </summary>
		public event EventHandler evtRightButton_Clicked;

		public InChallengeCurriculumListViewCell ()
		{
			InitializeComponent ();
			// SetView runs after InitializeComponent and clears Children first, so the whole
			// visible tree is the one built in code.
			SetView ();
		}

		public void SetView()
		{
			// Clearing first lets SetView rebuild the cell without stacking a second copy of the
			// layout; the fields then point at the new views.
			this.Children.Clear ();

			BackgroundColor = Color.Transparent;
			Margin = new Thickness (16, 4, 16, 4);

			// A disabled white button serves only as the rounded, bordered background; its height
			// follows ContentLayerHeight, and it is added to this grid before MissionLayout so it
			// is drawn behind it.
			Button btnMissionOutline = new Button ();
			btnMissionOutline.BackgroundColor = Color.White;
			btnMissionOutline.SetBinding (VisualElement.HeightRequestProperty, "ContentLayerHeight");
			btnMissionOutline.CornerRadius = 8;
			btnMissionOutline.BorderWidth = 1;
			btnMissionOutline.BorderColor = (Color)DefaultResource ["COLOR_TEXT_GRAY5"];
			btnMissionOutline.IsEnabled = false;

			Grid grdMissionButton = new Grid ();
			grdMissionButton.ColumnDefinitions.Add (new ColumnDefinition () { Width = GridLength.Star });
			// Column 0 takes the remaining width for text; column 1 is a fixed 80 units for the
			// image area.
			grdMissionButton.ColumnDefinitions.Add (new ColumnDefinition () { Width = new GridLength (80d) });
			grdMissionButton.BackgroundColor = Color.Transparent;
			grdMissionButton.Margin = new Thickness (0,0,0,0);

			//icon Title
			var stkIconTitle = new StackLayout {Orientation = StackOrientation.Vertical, Padding = new Thickness (0,0,0,0), Spacing =0};
			Grid.SetColumn (stkIconTitle, 0);

			var stkCommentTitle = new StackLayout {Orientation = StackOrientation.Horizontal, Padding = new Thickness (16,8,16,0), Spacing = 4, HeightRequest = 24};
			Grid.SetColumn (stkCommentTitle, 0);

			// A single 200-wide cell in which the icon and both labels overlap; only their left
			// margins separate them.
			Grid gridAction = new Grid () {HeightRequest = 24};
			gridAction.ColumnDefinitions.Add (new ColumnDefinition () { Width = 200d });
			gridAction.RowDefinitions.Add (new RowDefinition () { Height = 24 });
			gridAction.BackgroundColor = Color.Transparent;
			gridAction.Margin = new Thickness (0,0,0,0);

			Image imgAchievStatus = new Image {WidthRequest = 20, HeightRequest = 20, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(-1,0,0,0)};
			imgAchievStatus.SetBinding (Image.SourceProperty, "CertificateMissionCode",BindingMode.OneWay, new CertificateMissionCategoryImageConverter ());

			// Height copies gridAction's 24 so the text centres in the row; the left margin of 28
			// clears the 20-wide icon.
			Label lblCertificateMissionCategory = new Label {HeightRequest = gridAction.HeightRequest, WidthRequest = gridAction.WidthRequest, VerticalOptions = LayoutOptions.Start,VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start,FontAttributes = FontAttributes.None, FontSize = 14, Margin = new Thickness(28,0,0,0)};
			lblCertificateMissionCategory.SetBinding (Label.TextColorProperty, "CertificateMissionCode",BindingMode.OneWay, new CertificateMissionCategoryColorConverter ());
			lblCertificateMissionCategory.SetBinding (Label.TextProperty, "CertificateMissionText");

			Label lblCertificateMissionPoint = new Label {HeightRequest = gridAction.HeightRequest, WidthRequest = gridAction.WidthRequest, VerticalOptions = LayoutOptions.Start,VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start,FontAttributes = FontAttributes.None, FontSize = 14, Margin = new Thickness(30,0,0,0)};
			lblCertificateMissionPoint.SetBinding (Label.TextColorProperty, "CertificateMissionCode",BindingMode.OneWay, new CertificateMissionCategoryColorConverter ());
			lblCertificateMissionPoint.SetBinding (Label.TextProperty, "CertificateMissionPointText");
			// The bound margin replaces the fixed 30, so the model decides where the point text
			// starts after the category text.
			lblCertificateMissionPoint.SetBinding (Label.MarginProperty, "CertificateMissionPointMargin");

			gridAction.Children.Add (imgAchievStatus);
			gridAction.Children.Add (lblCertificateMissionCategory);
			gridAction.Children.Add (lblCertificateMissionPoint);

			stkCommentTitle.Children.Add (gridAction);

			//Contents Title
			StackLayout stkContents = new StackLayout { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(16,4,24,8)};

			lblContentTitle = new Label 
			{ VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start, 
				FontAttributes = FontAttributes.None, FontSize = 16, LineBreakMode = LineBreakMode.CharacterWrap
			};
			// Title colour is derived from ContentColorGubun by the converter, while the text is
			// MissionName with character wrapping.
			lblContentTitle.SetBinding (Label.TextColorProperty, "ContentColorGubun", BindingMode.OneWay, new CertificateMissionContentTitleColorTypeConverter ());
			lblContentTitle.SetBinding (Label.TextProperty, "MissionName");

			Label lblLine = new Label { HorizontalTextAlignment =  TextAlignment.Start, BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY8"], HeightRequest = 1, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0,12,0,0) };
			lblLine.SetBinding (VisualElement.IsVisibleProperty, "IsChecked");
			lblLine.SetBinding (VisualElement.WidthRequestProperty, "MissionName",BindingMode.OneWay, new MissionNameWidthConverter());

			stkContents.Children.Add (lblContentTitle);

			stkIconTitle.Children.Add (stkCommentTitle);
			stkIconTitle.Children.Add (stkContents);

			// Right-aligned arrow in column 0, shown under the same IsDetailView condition as
			// btnContent.
			var imgRightButton = new Image
			{
				WidthRequest = 24,
				HeightRequest = 24,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness (0),
				Source = ImageResources.ImageResourceSource("btnPaginationNextGray.png")
			};

			imgRightButton.SetBinding (VisualElement.IsVisibleProperty, "IsDetailView");

			// Fills column 0 and is added after stkIconTitle, so it lies on top of the text and
			// receives taps there.
			Button btnContent = new Button { HorizontalOptions = LayoutOptions.Fill,VerticalOptions = LayoutOptions.Fill,BackgroundColor = Color.Transparent,IsEnabled = true};
			btnContent.SetBinding (VisualElement.IsVisibleProperty, "IsDetailView");
			btnContent.Clicked += ContentButton_Clicked;


			// A 1-wide label used as a vertical divider at the left edge of column 1.
			Label lblImageLine = new Label { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Fill, BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"], WidthRequest = 1, Margin = new Thickness(0,10,0,10)};
			Grid.SetColumn (lblImageLine, 1);

			Image imgMissionPicIcon = new Image 
			{ WidthRequest = 52, HeightRequest = 52, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,Aspect = Aspect.AspectFill, BackgroundColor = Color.Transparent, Margin = new Thickness(0,0,0,0)};
			imgMissionPicIcon.SetBinding (VisualElement.IsVisibleProperty, "MissionImageThumbNailUrl",BindingMode.OneWay, new ThumbnailIsVisibleConverter ());
			// A loading placeholder shown under the same converter condition as imgActionPic,
			// which is added later and so draws over it.
			imgMissionPicIcon.Source =  ImageResources.ImageResourceSource("imgdashboardloading.png");
			Grid.SetColumn (imgMissionPicIcon, 1);

			// No Source is set in SetView; GetUrlImage gives the caller this view with the path
			// MissionIconImageURL, and it shows when ThumbnailDefaultIsVisibleConverter accepts
			// MissionImageThumbNailUrl.
			imgAction = new Image 
			{ ClassId = "imgAction", WidthRequest = 52, HeightRequest = 52, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,Aspect = Aspect.AspectFill, BackgroundColor = Color.Transparent, Margin = new Thickness(0,0,0,0)};
			imgAction.SetBinding (VisualElement.IsVisibleProperty, "MissionImageThumbNailUrl",BindingMode.OneWay, new ThumbnailDefaultIsVisibleConverter ());
			Grid.SetColumn (imgAction, 1);

			imgActionPic = new CircleImage 
			{ ClassId = "imgActionPic", WidthRequest = 52, HeightRequest = 52, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,Aspect = Aspect.AspectFill, BorderColor = Color.Transparent, BorderThickness = 0, Margin = new Thickness(0,0,0,0)};
			imgActionPic.SetBinding (VisualElement.IsVisibleProperty, "MissionImageThumbNailUrl",BindingMode.OneWay, new ThumbnailIsVisibleConverter ());
			Grid.SetColumn (imgActionPic, 1);

			// Transparent tap target over column 1, added after the images so it sits above them.
			Button btnRight = new Button { HorizontalOptions = LayoutOptions.Fill,VerticalOptions = LayoutOptions.Fill,BackgroundColor = Color.Transparent, CornerRadius = 8, Margin = new Thickness(0,1,0,1)};
			btnRight.SetBinding (VisualElement.IsEnabledProperty, "IsMissionImage",BindingMode.OneWay, new MissionReverseBoolConverter ());
			btnRight.Clicked += RightButton_Clicked;
			Grid.SetColumn (btnRight, 1);


			// Spans both columns and is added last, so when IsDisbled makes it visible it covers
			// the whole row, including both tap buttons, in the colour chosen from IsPastDisable.
			Button btnMissionCheckOutline = new Button{HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill};
			btnMissionCheckOutline.SetBinding (VisualElement.BackgroundColorProperty, "IsPastDisable", BindingMode.OneWay,new MissionInactivityColorTypeConverter());
			btnMissionCheckOutline.CornerRadius = 8;
			btnMissionCheckOutline.Margin = new Thickness(0,0,0,0);
			btnMissionCheckOutline.SetBinding (VisualElement.IsVisibleProperty, "IsDisbled");
			Grid.SetColumn (btnMissionCheckOutline, 0);
			Grid.SetColumnSpan (btnMissionCheckOutline, 2);


			grdMissionButton.Children.Add(stkIconTitle);
			grdMissionButton.Children.Add (imgRightButton);
			grdMissionButton.Children.Add (btnContent);
			grdMissionButton.Children.Add (lblImageLine);
			grdMissionButton.Children.Add (imgMissionPicIcon);
			grdMissionButton.Children.Add (imgAction);
			grdMissionButton.Children.Add (imgActionPic);
			grdMissionButton.Children.Add (btnRight);
			grdMissionButton.Children.Add (btnMissionCheckOutline);

			Grid stkMissionLayout = new Grid ();
			stkMissionLayout.BackgroundColor = Color.Transparent;
			stkMissionLayout.Margin = new Thickness(0,0,0,0);
			// The failure panel is shown or hidden by a converter applied to
			// CertificateMissionFailReason.
			stkMissionLayout.SetBinding (VisualElement.IsVisibleProperty, "CertificateMissionFailReason",BindingMode.OneWay, new CertificateMissionCommentVisibleConverter ());

			// Disabled button used as a filled rounded background; as the first child it sits
			// behind the comment text.
			Button btnMissionCommentOutline = new Button 
			{			
				BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE3"],
				CornerRadius = 8, BorderWidth = 0, BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
				IsEnabled = false
			};
			// This later assignment replaces the zero margin above, insetting the panel 8 from the
			// sides and bottom.
			stkMissionLayout.Margin = new Thickness(8,0,8,8);

			StackLayout stkCommentLayout = new StackLayout { Orientation = StackOrientation.Vertical, Padding = new Thickness(12,8,12,0), Spacing = 4, BackgroundColor = Color.Transparent };

			// Fixed resource text, one line high and cut at the tail.
			Label lblFailMissionAlert = new Label { HeightRequest = 15,VerticalOptions = LayoutOptions.Start,VerticalTextAlignment = TextAlignment.Start,TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"], LineBreakMode = LineBreakMode.TailTruncation, FontAttributes = FontAttributes.Bold, FontSize = 12, Text = AppResources.challenge_mission_detaillist_30};

			Label lblFailMissionComment = new Label {VerticalTextAlignment = TextAlignment.Start,HorizontalTextAlignment = TextAlignment.Start, TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"], FontAttributes = FontAttributes.None, FontSize = 14};
			// Height is taken from CommentHeight instead of being measured from the text.
			lblFailMissionComment.SetBinding (VisualElement.HeightRequestProperty, "CommentHeight");
			lblFailMissionComment.SetBinding (Label.TextProperty, "CertificateMissionFailReason");

			stkCommentLayout.Children.Add (lblFailMissionAlert);
			stkCommentLayout.Children.Add (lblFailMissionComment);

			stkMissionLayout.Children.Add (btnMissionCommentOutline);
			stkMissionLayout.Children.Add (stkCommentLayout);

			// Added before MissionLayout so the outline lies underneath the content.
			this.Children.Add (btnMissionOutline);

			// Stacks the mission row above the failure panel with no spacing between them.
			StackLayout MissionLayout = new StackLayout { Orientation = StackOrientation.Vertical, Padding = new Thickness(0,0,0,0), Spacing = 0 };
			MissionLayout.Children.Add (grdMissionButton);
			MissionLayout.Children.Add (stkMissionLayout);

			this.Children.Add (MissionLayout);
		}

		/// <summary>
		/// Returns descriptors pairing each image view with Image.SourceProperty and a path:
		/// imgAction gets MissionIconImageURL and imgActionPic gets MissionImageThumbNailUrl.
		/// CircleImage derives from Image, so the same property applies to both; the caller applies
		/// the bindings.
		/// </summary>
		public List<StackLayoutList_CellBindingModel> GetUrlImage()
		{
			try
			{
				return new List<StackLayoutList_CellBindingModel> 
				{
					new StackLayoutList_CellBindingModel () { vThisView = imgAction, type = typeof(Image), targetProperty = Image.SourceProperty, bindingPath = "MissionIconImageURL" },
					new StackLayoutList_CellBindingModel () { vThisView = imgActionPic, type = typeof(CircleImage), targetProperty = Image.SourceProperty, bindingPath = "MissionImageThumbNailUrl" }
				};
			}
			catch(Exception e)
			{
				// An exception while building the list is logged, and the method then falls
				// through to return null.
				ServerLog.ServerWriteLog ("Exception", "", e.ToString (), "", "", "appdebug");
			}

			return null;
		}

		void ContentButton_Clicked(object sender, EventArgs e)
		{
			// The original sender, the clicked button, and its args are passed on unchanged.
			evtContentButton_Clicked (sender, e);
		}

		void RightButton_Clicked(object sender, EventArgs e)
		{
			evtRightButton_Clicked (sender, e);
		}

		protected override void OnPropertyChanged ([CallerMemberName] string propertyName = null)
		{
			// Matches on the runtime type's simple name, so the cast below runs only for an object
			// whose class is named exactly CurriculumMissionCard.
			if (propertyName.Equals ("BindingContext") && BindingContext != null && BindingContext.GetType ().Name.Equals ("CurriculumMissionCard")) {

				var model = (CurriculumMissionCard)BindingContext;
				// The strike-through is applied from IsChecked each time the BindingContext is
				// replaced.
				LineThroughEffect.SetCancelline (lblContentTitle, model.IsChecked);
			}

			// Base handling runs after the line-through is set.
			base.OnPropertyChanged (propertyName);
		}
	
	}
}
