/*
 * Builds a list cell for a marketing item as a fixed-size grid that stacks three things: an
 * aspect-filled image, a 24x24 badge shown when the bound item's IsNewContent is true, and a
 * transparent button that raises EvtMarketingInfoButton_Clicked with the BindingContext as a
 * ChallengeContent. The large image's Source is not bound here. Instead, GetUrlImage returns a
 * descriptor linking that image, Image.SourceProperty and the "ContentsMainAppImageURL" path, so a
 * caller can apply the binding. Exceptions are logged through ServerLog.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Network;
using System.Collections.Generic;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeMarketingListViewCell : Grid
    {
        private const double MARKETINGVIEW_IMAGE_WIDTH = 275;
        private const double MARKETINGVIEW_IMAGE_HEIGHT = 120;

        /// <summary>
        /// SetView creates a new instance on each call, so GetUrlImage returns a descriptor for
        /// whichever image was created last.
        /// </summary>
        Image imgMarketingImage;

        public InChallengeMarketingListViewCell()
        {
            InitializeComponent();

            SetView();
        }

        public void SetView()
        {
            // Clearing first means a repeated SetView call replaces the content grid instead of
            // stacking another one.
            Children.Clear();

            // Width is four fifths of the display width minus 32, and height scales with it. For
            // example, a DisplayWidth of 392 gives (392-32)*4/5 = 288 wide and about 125.67 high.
            float dContentWidth = (ClsInterfaceSettings.getInstance().DisplayWidth - ((float)(32))) * 4 / 5;
            double dContentHeigth = 0.43636363636363634 * dContentWidth;

            this.BackgroundColor = Color.Transparent;
            this.Margin = new Thickness(0, 0, 0, 0);

            Grid vgContentGrid = new Grid();
            vgContentGrid.HeightRequest = dContentHeigth;
            // The grid has one fixed-width column, and all three children are placed in column 0,
            // so they overlap in the order they are added.
            vgContentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = dContentWidth });
            vgContentGrid.BackgroundColor = Color.Transparent;
            vgContentGrid.Margin = new Thickness(0, 0, 0, 0);

            imgMarketingImage = new Image
            {
                ClassId = "imgMarketingImage",
                WidthRequest = dContentWidth,
                HeightRequest = dContentHeigth,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(imgMarketingImage, 0);

            Image imgNew = new Image
            {
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0),
                Aspect = Aspect.AspectFill
                
            };
            Grid.SetColumn(imgNew, 0);
            // The path is resolved against the BindingContext inherited from this cell.
            imgNew.SetBinding(IsVisibleProperty, "IsNewContent");

            // The badge source is posted to the main thread, so it may be assigned after SetView
            // has returned.
            Device.BeginInvokeOnMainThread(() =>
            {
                imgNew.Source = ImageResources.ImageResourceSource("iconnew.png");
            });

            Button btnMarketingInfoButton = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                IsEnabled = true
            };
            btnMarketingInfoButton.Clicked += MarketingInfoButton_Clicked;

            vgContentGrid.Children.Add(imgMarketingImage);
            vgContentGrid.Children.Add(imgNew);
            // The button is added last so it sits above both images and receives the taps.
            vgContentGrid.Children.Add(btnMarketingInfoButton);

            Children.Add(vgContentGrid);
        }

        private void MarketingInfoButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // With no subscriber, the click does nothing and BindingContext is never cast.
                if (EvtMarketingInfoButton_Clicked != null)
                {
                    // If BindingContext is some other type, the cast throws, and the catch below
                    // logs it. A null BindingContext is passed on as null.
                    RenvoVio.X.Challenge.UI.Base.ChallengeContent contentModel = (RenvoVio.X.Challenge.UI.Base.ChallengeContent)BindingContext;
                    EvtMarketingInfoButton_Clicked(sender, contentModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public event EventHandler<ChallengeContent> EvtMarketingInfoButton_Clicked;

        public List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                List<StackLayoutList_CellBindingModel> lstResult = new List<StackLayoutList_CellBindingModel>
                {
                        new  StackLayoutList_CellBindingModel
                        {
                            vThisView = this.imgMarketingImage,
                            type = typeof(Image),
                            targetProperty = Image.SourceProperty,
                            bindingPath = "ContentsMainAppImageURL"
                        }
                };   

                return lstResult;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
            // This point is reached only after an exception has been logged, so callers can
            // receive null.
            return null;

        }
    }
}
