/*
 * Builds, in code, one list cell for a challenge mission card: a rounded white background sits
 * under a vertical stack of a two-column header and an optional fail-reason box. The header's left
 * column holds a category icon and point row above the mission title, and the right column holds a
 * thumbnail, an action image and a tap target. Nearly every view binds by property name to the
 * BindingContext, so nothing shows until a context with those names is set. Taps are passed on
 * through two public events, and GetUrlImage hands back the two image views with their source
 * paths. When the context changes, OnPropertyChanged sets a strike-through on the title.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using ImageCircle.Forms.Plugin.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Style;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeBehaviorListViewCell : Grid
    {

        #region Variable
        /// <summary>
        /// Kept as fields because GetUrlImage returns the two images and OnPropertyChanged applies
        /// the strike-through to the title, both after SetView has built them.
        /// </summary>
        Image imgAction;
        CircleImage imgActionPic;
        Label lblContentTitle;
        #endregion

        /// <summary>
        /// Raised with the clicked detail button as sender, from ContentButton_Clicked.
        /// </summary>
        public event EventHandler evtContentButton_Clicked;
        /// <summary>
        /// Raised with the clicked right-column button as sender, from RightButton_Clicked.
        /// </summary>
        public event EventHandler evtRightButton_Clicked;

        public InChallengeBehaviorListViewCell()
        {
            // SetView clears Children straight after this, so any children loaded from XAML are
            // replaced by the tree built in code.
            InitializeComponent();
            this.SetView();
        }

        #region Method
        /// <summary>
        /// Rebuilds the whole cell. Calling it again makes new image and title views and reassigns
        /// the fields, so descriptors from an earlier GetUrlImage call point at views that are no
        /// longer shown.
        /// </summary>
        public void SetView()
        {
            // Clearing first stops a repeated call from stacking a second tree on top of the
            // first.
            this.Children.Clear();

            var sWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
            this.BackgroundColor = Color.Transparent;
            this.Margin = new Thickness(16, 4, 16, 4);
            // A disabled button used only as the card's rounded, bordered background. Its height
            // comes from the model's ContentLayerHeight, not from measuring the content drawn over
            // it.
            Button backButton = new Button()
            {
                BackgroundColor = Color.White,
                CornerRadius = 8,
                BorderWidth = 1,
                BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                IsEnabled = false
            };
            backButton.SetBinding(Button.HeightRequestProperty, new Binding("ContentLayerHeight"));
            // Stacks the header above the comment box with no gap between them. It shares the
            // grid's only cell with the background button.
            StackLayout Outerstack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0
            };
            //Headerlayout
            var headerLayout = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 80 }
                },
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
            }; // Grid - contents

            // Left header column: the category/point row above the title block.
            var tilteMedian = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0
            };

            Grid.SetColumn(tilteMedian, 0);

            //Template1
            var certificateLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16, 8, 16, 0),
                Spacing = 4,
                HeightRequest = 24,
            };
            Grid.SetColumn(certificateLayout, 0);

            // A single 200-by-24 cell where the icon and both labels overlap and are placed only
            // by left margins. The 20-wide icon at -1 ends near x=19, so type text starting at 28
            // leaves about a 9-unit gap.
            var certificateFlexMissionTypeLayerActual = new Grid()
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


            var certificateMissionTypeImage = new Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(-1,0,0,0),
            };
            // The icon is chosen from CertificateMissionCode by the converter. The same code
            // colours both labels below, so icon and text follow one value.
            certificateMissionTypeImage.SetBinding(Image.SourceProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, converter: new CertificateMissionCategoryImageConverter()));

            // WidthRequest copies the grid's WidthRequest, which is never set and so stays at the
            // default -1 (no explicit request). Only the 24 height is actually shared.
            var certificateMissionTypeOfLabel = new Label
            {
                HeightRequest = certificateFlexMissionTypeLayerActual.HeightRequest,
                WidthRequest = certificateFlexMissionTypeLayerActual.WidthRequest,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(28, 0, 0, 0),
            };
            certificateMissionTypeOfLabel.SetBinding(Label.TextColorProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, converter: new CertificateMissionCategoryColorConverter()));
            certificateMissionTypeOfLabel.SetBinding(Label.TextProperty, "CertificateMissionText");

            var certificateMissionPointOfLabel = new Label
            {
                HeightRequest = certificateFlexMissionTypeLayerActual.HeightRequest,
                WidthRequest = certificateFlexMissionTypeLayerActual.WidthRequest,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(30, 0, 0, 0),
            };
            certificateMissionPointOfLabel.SetBinding(Label.TextColorProperty, new Binding("CertificateMissionCode", BindingMode.OneWay, converter: new CertificateMissionCategoryColorConverter()));
            certificateMissionPointOfLabel.SetBinding(Label.TextProperty, "CertificateMissionPointText");
            // The bound margin replaces the initial left margin of 30 once a context is set, so
            // the model decides where the points text starts after the type text.
            certificateMissionPointOfLabel.SetBinding(Label.MarginProperty, "CertificateMissionPointMargin");


            certificateFlexMissionTypeLayerActual.Children.Add(certificateMissionTypeImage);
            certificateFlexMissionTypeLayerActual.Children.Add(certificateMissionTypeOfLabel);
            certificateFlexMissionTypeLayerActual.Children.Add(certificateMissionPointOfLabel);

            certificateLayout.Children.Add(certificateFlexMissionTypeLayerActual);


            var sContentWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
            // The right margin of 24 keeps wrapped title text clear of the arrow image aligned to
            // the end of the same column.
            var titleMedianlabelLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(16, 4,24,8),
            };


            // Character wrap lets long mission names without spaces break anywhere rather than
            // overflow.
            lblContentTitle = new Label()
            {
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.CharacterWrap,
                FontAttributes = FontAttributes.None,
                FontSize = 16,
                
            };
            // Title colour comes from ContentColorGubun through the converter, separate from the
            // category colour used above.
            lblContentTitle.SetBinding(Label.TextColorProperty, new Binding("ContentColorGubun", BindingMode.OneWay, converter: new CertificateMissionContentTitleColorTypeConverter()));

            lblContentTitle.SetBinding(Label.TextProperty, "MissionName");

            Label lblContentDivLine = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY8"],
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 12, 0, 0),
            };
            lblContentDivLine.SetBinding(Label.IsVisibleProperty, "IsChecked");
            lblContentDivLine.SetBinding(Label.WidthRequestProperty, new Binding("MissionName", BindingMode.OneWay, converter: new MissionNameWidthConverter()));

            titleMedianlabelLayout.Children.Add(lblContentTitle);

            tilteMedian.Children.Add(certificateLayout);
            tilteMedian.Children.Add(titleMedianlabelLayout);

            // Placed in column 0 by default and aligned to its end, so the arrow overlaps the
            // right edge of the text column. It is shown only when IsDetailView is true.
            var rightImage = new Image
            {
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
            };
            // Label.IsVisibleProperty is the inherited VisualElement.IsVisibleProperty, so it
            // works on an Image or Button too.
            rightImage.SetBinding(Label.IsVisibleProperty, "IsDetailView");
            rightImage.Source = ImageResources.ImageResourceSource("btnPaginationNextGray.png");

            // A transparent button filling the whole left column. It is added after the text, so
            // it sits on top and any tap on the text area raises evtContentButton_Clicked while
            // IsDetailView is true.
            Button detailImageButton = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                IsEnabled = true,
            };

            detailImageButton.SetBinding(Button.IsVisibleProperty, "IsDetailView");
            detailImageButton.Clicked += ContentButton_Clicked;

            // A 1-unit-wide line down the left edge of column 1, inset 10 at top and bottom,
            // dividing text from the image area.
            Label lblSeparatorHorizontalLine = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                WidthRequest = 1,
                Margin = new Thickness(0, 10, 0, 10)
            };

            Grid.SetColumn(lblSeparatorHorizontalLine, 1);

            // A loading placeholder with the same visibility binding and converter as
            // imgActionPic. Being added earlier, it sits beneath the circle image in the same
            // centred 52-unit square.
            Image image = new Image
            {
                WidthRequest = 52,
                HeightRequest = 52,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
            };

            image.SetBinding(VisualElement.IsVisibleProperty, new Binding("MissionImageThumbNailUrl", BindingMode.OneWay, converter: new ThumbnailIsVisibleConverter()));
            image.Source = ImageResources.ImageResourceSource("imgdashboardloading.png");

            Grid.SetColumn(image, 1);

            // Its visibility uses the Default converter variant of the thumbnail URL. Its Source
            // is not bound here; GetUrlImage pairs it with MissionIconImageURL.
            imgAction = new Image
            {
                ClassId = "imgAction",
                WidthRequest = 52,
                HeightRequest = 52,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
            };

            imgAction.SetBinding(VisualElement.IsVisibleProperty, new Binding("MissionImageThumbNailUrl", BindingMode.OneWay, converter: new ThumbnailDefaultIsVisibleConverter()));

            Grid.SetColumn(imgAction, 1);

            // Circular thumbnail whose Source is bound through GetUrlImage to
            // MissionImageThumbNailUrl.
            imgActionPic = new CircleImage
            {
                ClassId = "imgActionPic",
                WidthRequest = 52,
                HeightRequest = 52,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                BorderColor = Color.Transparent,
                BorderThickness = 0,
                Margin = new Thickness(0, 0, 0, 0),
            };

            imgActionPic.SetBinding(VisualElement.IsVisibleProperty, new Binding("MissionImageThumbNailUrl", BindingMode.OneWay, converter: new ThumbnailIsVisibleConverter()));

            Grid.SetColumn(imgActionPic, 1);

            // A transparent tap target over all of column 1, added after the images so it receives
            // taps. Its enabled state is IsMissionImage passed through
            // MissionReverseBoolConverter.
            Button rightButton = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                CornerRadius = 8,
                Margin = new Thickness(0, 1, 0, 1),
            };
            rightButton.SetBinding(Button.IsEnabledProperty, new Binding("IsMissionImage", BindingMode.OneWay, converter: new MissionReverseBoolConverter()));
            rightButton.Clicked += RightButton_Clicked;
            Grid.SetColumn(rightButton, 1);

            // A cover spanning both header columns and added last, so while visible it draws over
            // and takes taps from every other header view, including both buttons.
            Button PastDisableCoverImage = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                CornerRadius = 8,
                Margin = new Thickness(0, 0, 0, 0),
            };
            // The cover's tint comes from IsPastDisable, while whether it shows comes from the
            // separate IsDisbled property.
            PastDisableCoverImage.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsPastDisable", BindingMode.OneWay, converter: new MissionInactivityColorTypeConverter()));

            PastDisableCoverImage.SetBinding(Label.IsVisibleProperty, "IsDisbled");
            Grid.SetColumn(PastDisableCoverImage, 0);
            Grid.SetColumnSpan(PastDisableCoverImage, 2);
            // Children in a grid cell draw in the order added, so this order sets which views
            // overlap and which button gets a tap.
            headerLayout.Children.Add(tilteMedian);
            headerLayout.Children.Add(rightImage);
            headerLayout.Children.Add(detailImageButton);

            headerLayout.Children.Add(lblSeparatorHorizontalLine);
            headerLayout.Children.Add(image);
            headerLayout.Children.Add(imgAction);
            headerLayout.Children.Add(imgActionPic);
            headerLayout.Children.Add(rightButton);
            headerLayout.Children.Add(PastDisableCoverImage);


            // The fail-reason box, shown or hidden from CertificateMissionFailReason through the
            // converter.
            var commentlayout = new Grid
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
            };
            commentlayout.SetBinding(Label.IsVisibleProperty, new Binding("CertificateMissionFailReason", BindingMode.OneWay, converter: new CertificateMissionCommentVisibleConverter()));

            // A disabled, tinted button serving as the comment box's rounded background, under
            // headerTitle in the same cell.
            Button headerTitleResultButton = new Button()
            {
                BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE3"],
                CornerRadius = 8,
                BorderWidth = 0,
                BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                IsEnabled = false
            };

            // Replaces the zero margin set in the initializer, insetting the box 8 from the card
            // sides and bottom.
            commentlayout.Margin = new Thickness(8, 0, 8, 8);


            StackLayout headerTitle = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(12, 8, 12, 0),
                BackgroundColor = Color.Transparent,
                Spacing = 4
            };

            // A fixed heading from the resource strings; height 15 and tail truncation keep it to
            // one line.
            Label textTitle = new Label()
            {
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"],
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                Text = AppResources.challenge_mission_detaillist_30,
            };
            
            Label textContent = new Label()
            {
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                FontAttributes = FontAttributes.None,
                FontSize = 14,
            };

            // Height comes from the model's CommentHeight, so the model must size the reason text
            // for it to show in full.
            textContent.SetBinding(Label.HeightRequestProperty, "CommentHeight");
            textContent.SetBinding(Label.TextProperty, "CertificateMissionFailReason");

            headerTitle.Children.Add(textTitle);
            headerTitle.Children.Add(textContent);

            commentlayout.Children.Add(headerTitleResultButton);
            commentlayout.Children.Add(headerTitle);

            // The background is added before Outerstack, and both sit in the grid's single cell,
            // so the card background draws beneath all content.
            this.Children.Add(backButton);
            Outerstack.Children.Add(headerLayout);
            Outerstack.Children.Add(commentlayout);
            this.Children.Add(Outerstack);
          
        }
        /// <summary>
        /// Returns the two image views, each paired with its type, target property and binding
        /// path, so a caller can bind their Source. If an exception is thrown, it is logged through
        /// ServerLog and null is returned, so callers must handle null.
        /// </summary>
        public List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                return new List<StackLayoutList_CellBindingModel>
                {
                    new StackLayoutList_CellBindingModel{ vThisView=imgAction, type=typeof(Image), targetProperty=Image.SourceProperty, bindingPath="MissionIconImageURL" },
                    new StackLayoutList_CellBindingModel{ vThisView=imgActionPic, type=typeof(CircleImage), targetProperty=Image.SourceProperty, bindingPath="MissionImageThumbNailUrl" },
                };
            }
            catch(Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
            return null;
        }

        #endregion

        #region event
        /// <summary>
        /// Passes the detail button's click on to subscribers of evtContentButton_Clicked.
        /// </summary>
        private void ContentButton_Clicked(object sender, EventArgs e)
        {
            evtContentButton_Clicked(sender, e);
        }
        /// <summary>
        /// Passes the right-column button's click on to subscribers of evtRightButton_Clicked.
        /// </summary>
        private void RightButton_Clicked(object sender, EventArgs e)
        {
            evtRightButton_Clicked(sender, e);
        }
        /// <summary>
        /// Runs for the cell's own property changes only. The strike-through is therefore set from
        /// IsChecked each time a new context is assigned, but a later change to IsChecked on the
        /// same model does not trigger it here.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName.Equals("BindingContext") && this.BindingContext != null)
            {
                var vType = this.BindingContext.GetType();
                // Matches on the simple type name. For any other context type, no strike-through
                // call is made.
                if (vType.Name.Equals("BehaviorMissionCard"))
                {
                    var Content = (BehaviorMissionCard)this.BindingContext;
                    LineThroughEffect.SetCancelline(lblContentTitle, Content.IsChecked);
                }
                else if (vType.Name.Equals("CurriculumMissionCard"))
                {
                    var Content = (CurriculumMissionCard)this.BindingContext;
                    LineThroughEffect.SetCancelline(lblContentTitle, Content.IsChecked);
                }
            }
            // The base call comes after the effect is set, so the rest of the property-changed
            // handling sees the updated title.
            base.OnPropertyChanged(propertyName);
        }
        #endregion
    }
}
