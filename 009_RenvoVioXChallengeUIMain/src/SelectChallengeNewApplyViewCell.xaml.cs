/*
 * Builds a tappable card for an applicable challenge in code: a rounded white frame, a full-width
 * banner image over a row with a logo, a title, a period label and an optional arrow, and a
 * transparent button laid on top. SetView creates the views, and Text, visibility and frame height
 * bind to properties of the cell's BindingContext. A tap raises
 * EvtSelectChallengeNewApplyView_Clicked with that BindingContext cast to
 * ApplicableChallengeModel. The two image Sources are not bound here: GetUrlImage returns
 * descriptors pairing each image with its Source property and binding path.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using static Xamarin.Forms.Device;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class SelectChallengeNewApplyViewCell : Grid
    {
        /// <summary>
        /// These are kept as fields because GetUrlImage hands them out. Each SetView run replaces
        /// them with new instances.
        /// </summary>
        Image imgContentImage, imgLogo;
        /// <summary>
        /// The sender passed is the overlay button, not the cell.
        /// </summary>
        public event EventHandler<ApplicableChallengeModel> EvtSelectChallengeNewApplyView_Clicked;

        #region - 생성자 
        public SelectChallengeNewApplyViewCell()
        {
            InitializeComponent();

            // SetView clears Children first, so any children InitializeComponent created are
            // replaced by the code-built layout.
            this.SetView();
        }
        #endregion

        #region - SetView()
        public void SetView()
        {
            // Clearing lets SetView run again without stacking a second copy. Each run builds new
            // views and new buttons with their own Clicked handler.
            this.Children.Clear();

            float fDisplayWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;


            this.BackgroundColor = Color.Transparent;
            this.Margin = new Thickness(16, 6, 16, 6);

            // The banner spans the width left inside the 16-unit side margins at a 1:3 ratio. For
            // example, a DisplayWidth of 360 gives 360 - 16 - 16 = 328 wide and about 109.3 high.
            double dImgWidth = fDisplayWidth - this.Margin.Left - this.Margin.Right;
            double dImgHeight = 0.3333333f /*3분의1 비율*/ * dImgWidth;



            // No row or column is set, so this button shares the single cell with stkLayout and
            // btnContent. It is added first and so drawn beneath them. Being disabled, it acts
            // only as a rounded white bordered frame whose height follows ContentLayerHeight
            // rather than the content.
            Button btnBackgroundBorder = new Button()
            {
                BackgroundColor = Color.White,
                CornerRadius = 8,
            };
            btnBackgroundBorder.SetBinding(Button.HeightRequestProperty, "ContentLayerHeight");
            btnBackgroundBorder.BorderWidth = 1;
            btnBackgroundBorder.BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"];
            btnBackgroundBorder.IsEnabled = false;




            StackLayout stkLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0
            };

            imgContentImage = new Image()
            {
                ClassId = "imgContentImage", 
                WidthRequest = dImgWidth, 
                HeightRequest = dImgHeight, 
                HorizontalOptions = LayoutOptions.Center, 
                VerticalOptions = LayoutOptions.Center, 
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent, 
                Margin = new Thickness(0, 0, 0, 0), 
                IsVisible = true
            };

            // The fixed 56-unit column holds the centred 24-unit logo, and the star column takes
            // the rest of the width for the text and arrow.
            Grid grdContentText = new Grid()
            {
                ColumnDefinitions = {
                    new ColumnDefinition(){Width=new GridLength(56,GridUnitType.Absolute)},
                    new ColumnDefinition(){Width = new GridLength(1,GridUnitType.Star)},
                },
                ColumnSpacing = 0,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
            };

            imgLogo = new Image()
            {
                ClassId = "imgLogo", 
                WidthRequest = 24, 
                HeightRequest = 24, 
                HorizontalOptions = LayoutOptions.Center, 
                VerticalOptions = LayoutOptions.Center, 
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent, 
                Margin = new Thickness(0, 0, 0, 0),
            };
            Grid.SetColumn(imgLogo, 0);

            StackLayout stkLayoutText = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 4,
                VerticalOptions = LayoutOptions.Center,
            };
            Grid.SetColumn(stkLayoutText, 1);

            // These bindings resolve against the cell's BindingContext, which the child views
            // inherit.
            Label lbl_Title = new Label()
            {
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK6"],  /*COLOR_TEXT_BLACK6*/
                LineBreakMode = LineBreakMode.CharacterWrap,
                FontAttributes = FontAttributes.None,
                FontSize = 16,
                Margin = new Thickness(0, 16, 30, 0),
            };
            lbl_Title.SetBinding(Label.TextProperty, "ChallengeName");

            Label lbl_Period = new Label()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"], /*COLOR_TEXT_GRAY6*/
                FontAttributes = FontAttributes.None,
                FontSize = 12,
                Margin = new Thickness(0, 0, 30, 16),
            };
            lbl_Period.SetBinding(Label.TextProperty, "ChallengePeorid");

            // The arrow sits in column 1 with stkLayoutText and is aligned End, so it overlays the
            // right edge of the text area. The labels' 30-unit right margin keeps text off most of
            // it. It shows only while IsDetailView is true.
            Image imgNext = new Image()
            {
                WidthRequest = 24, 
                HeightRequest = 24, 
                HorizontalOptions = LayoutOptions.End, 
                VerticalOptions = LayoutOptions.Center, 
                Source = ImageResources.ImageResourceSource("btnPaginationNextGray.png"),
                Margin = new Thickness(0,0,10,0)
            };
            imgNext.SetBinding(Image.IsVisibleProperty, "IsDetailView");
            Grid.SetColumn(imgNext, 1);
            



            // Added last, this transparent button fills the cell above everything else, so a tap
            // anywhere on the card lands here.
            Button btnContent = new Button()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                IsEnabled = true,

            };
            btnContent.Clicked += BtnContent_Clicked;


            grdContentText.Children.Add(imgLogo);

            stkLayoutText.Children.Add(lbl_Title);
            stkLayoutText.Children.Add(lbl_Period);
            grdContentText.Children.Add(stkLayoutText);
            grdContentText.Children.Add(imgNext);

            stkLayout.Children.Add(imgContentImage);
            stkLayout.Children.Add(grdContentText);

            // The order of adding is the drawing order: frame, then content, then the tap layer.
            this.Children.Add(btnBackgroundBorder);
            this.Children.Add(stkLayout);
            this.Children.Add(btnContent);
        }
        #endregion

        #region - BtnContent_Clicked(object sender, EventArgs e);
        private void BtnContent_Clicked (object sender, EventArgs e)
        {
            try
            {
                // If BindingContext is null, null is passed to handlers. If it is another type,
                // the cast throws, no event is raised, and the catch below only logs.
                EvtSelectChallengeNewApplyView_Clicked?.Invoke(sender, (ApplicableChallengeModel) BindingContext);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region - GetUrlImage() 
        /// <summary>
        /// Both descriptors point at the current imgContentImage and imgLogo, so they hold only for
        /// the views built by the latest SetView. The method returns null only if building the list
        /// throws.
        /// </summary>
        public List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                List<StackLayoutList_CellBindingModel> liImageUrlCollection = new List<StackLayoutList_CellBindingModel>
                {
                    new StackLayoutList_CellBindingModel()
                    {
                        vThisView = imgContentImage,
                        type = typeof(Image),
                        targetProperty = Image.SourceProperty,
                        bindingPath = "ChallengeBannerURL",
                    },
                    new StackLayoutList_CellBindingModel()
                    {
                        vThisView = imgLogo,
                        type = typeof(Image),
                        targetProperty = Image.SourceProperty,
                        bindingPath = "ChallengeIconImage",
                    },
                };


                return liImageUrlCollection;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
            return null;
        }
        #endregion
    }
}
