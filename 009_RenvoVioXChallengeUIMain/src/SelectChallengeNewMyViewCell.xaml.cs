/*
 * Builds a tappable card in code for one of the user's challenges, without a banner. It consists
 * of a rounded white frame, a row with a logo, a title, a period label and an optional arrow, and
 * a transparent button laid on top. Text, visibility and frame height bind to the cell's
 * BindingContext. A tap raises EvtSelectChallengeNewMyView_Clicked with that context cast to
 * MyChallengeInfo. GetUrlImage returns a single descriptor binding the logo's Source to
 * ChallengeIconImage.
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
    public partial class SelectChallengeNewMyViewCell : Grid
    {
        /// <summary>
        /// The logo image is kept as a field for GetUrlImage. It is replaced on every SetView run.
        /// </summary>
        Image imgLogo;
        /// <summary>
        /// The sender passed to handlers is the overlay button, not the cell.
        /// </summary>
        public event EventHandler<MyChallengeInfo> EvtSelectChallengeNewMyView_Clicked;

        #region - 생성자 
        public SelectChallengeNewMyViewCell()
        {
            InitializeComponent();

            // SetView clears Children, so the code-built layout replaces any children created by
            // InitializeComponent.
            this.SetView();
        }
        #endregion

        #region - SetView()
        public void SetView()
        {
            // This makes a repeated SetView call rebuild the card instead of appending a
            // duplicate.
            this.Children.Clear();

            float fDisplayWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;


            this.BackgroundColor = Color.Transparent;
            this.Margin = new Thickness(16, 6, 16, 6);


            
            // This button shares the grid's single cell with grdContentText and btnContent and is
            // drawn beneath them. Being disabled, it only draws the bordered frame, sized by the
            // bound ContentLayerHeight.
            Button btnBackgroundBorder = new Button()
            {
                BackgroundColor = Color.White,
                CornerRadius = 8,
            };
            btnBackgroundBorder.SetBinding(Button.HeightRequestProperty, "ContentLayerHeight");
            btnBackgroundBorder.BorderWidth = 1;
            btnBackgroundBorder.BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"];
            btnBackgroundBorder.IsEnabled = false;




            // A fixed 56-unit column centres the 24-unit logo. The star column holds the text and
            // the arrow.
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

            Label lbl_Title = new Label()
            {
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK6"],/*COLOR_TEXT_BLACK6*/
                LineBreakMode = LineBreakMode.CharacterWrap,
                FontAttributes = FontAttributes.None,
                FontSize = 16,
                Margin = new Thickness(0, 16, 30, 0),
            };
            // ChallengeName, ChallengePeorid and IsDetailView are read from the BindingContext
            // inherited from the cell.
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

            // Placed End in the same column as the text, the arrow overlays its right side, where
            // the labels' 30-unit right margin keeps text mostly clear. It is visible only while
            // IsDetailView is true.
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




            // Added last, this button covers the whole cell, so taps anywhere on the card reach
            // BtnContent_Clicked.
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

            this.Children.Add(btnBackgroundBorder);
            // Without a banner, the text row is added directly, with no vertical stack around it.
            this.Children.Add(grdContentText);
            this.Children.Add(btnContent);
        }
        #endregion

        #region - BtnContent_Clicked(object sender, EventArgs e);
        private void BtnContent_Clicked (object sender, EventArgs e)
        {
            try
            {
                // A null BindingContext is passed on as null. A context of any other type makes
                // the cast throw, so no event fires and the exception is only logged.
                EvtSelectChallengeNewMyView_Clicked?.Invoke(sender, (MyChallengeInfo)BindingContext);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region - GetUrlImage() 
        /// <summary>
        /// The descriptor references the imgLogo built by the latest SetView. The method returns
        /// null only when building the list throws.
        /// </summary>
        public List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                List<StackLayoutList_CellBindingModel> liImageUrlCollection = new List<StackLayoutList_CellBindingModel>
                {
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
