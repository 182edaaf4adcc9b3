/*
 * Builds a full-width advert card: an image sized to the display width at a 375:160 ratio, covered
 * by a transparent button of the same size. A tap on the card raises EvtAdInfoButton_Clicked with
 * the cell's BindingContext cast to Advertising. The image source is not bound here. GetUrlImage
 * returns a description that binds the image's Source to an "ImageURL" path, and a caller applies
 * it. Exceptions in the tap handler and in GetUrlImage are written to the server log and not
 * rethrown.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main.OnlineWelveTraChallenge
{
    public partial class OnlineWelveTraChallenge_AdListViewCell : Grid
    {
        private Image imgMarketingImage;

        /// <summary>
        /// Reference card size; the height is this ratio times the display width, so a width of 750
        /// gives 160 / 375 × 750 = 320.
        /// </summary>
        private const double CARDVIEW_RATE_WIDTH = 375.0;
        private const double CARDVIEW_RATE_HEIGHT = 160.0;
    
        public event EventHandler<Advertising> EvtAdInfoButton_Clicked;

        public OnlineWelveTraChallenge_AdListViewCell()
        {
            InitializeComponent();
            this.SetView();
        }

        public void SetView()
        {
            // Clears the cell first, so a second call replaces the card rather than stacking
            // another one below it.
            Children.Clear();

            float fDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
            double fHeightSize = CARDVIEW_RATE_HEIGHT / CARDVIEW_RATE_WIDTH * fDisplayWidth;

            BackgroundColor = Color.Transparent;
            Margin = new Thickness(0, 0, 0, 0);

            Grid outGrid = new Grid() { HeightRequest = fHeightSize }; 
            outGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = fDisplayWidth });
            outGrid.BackgroundColor = Color.Transparent;
            outGrid.Margin = new Thickness(0, 0, 0, 0);

            // Each call creates a new image, so a binding description obtained from GetUrlImage
            // before a later SetView still points at the old image.
            imgMarketingImage = new Image()
            {
                ClassId = "imgCardImage",
                WidthRequest = fDisplayWidth,
                HeightRequest = fHeightSize,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
                Aspect = Aspect.AspectFill,
            };
            Grid.SetColumn(imgMarketingImage, 0);

            // Added to the same grid cell after the image, so it is drawn on top and catches taps
            // anywhere on the card.
            Button overlayButton = new Button() { 
                HorizontalOptions = LayoutOptions.Fill, 
                VerticalOptions = LayoutOptions.Fill, 
                BackgroundColor = Color.Transparent, 

                IsEnabled = true
            };
            overlayButton.Clicked += AdButton_Clicked; 

            outGrid.Children.Add(imgMarketingImage); 
            outGrid.Children.Add(overlayButton);

            this.Children.Add(outGrid); 
        }  

        void AdButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If BindingContext holds another type, the cast throws and the catch below logs
                // it; subscribers are then not called.
                EvtAdInfoButton_Clicked?.Invoke(sender, (Advertising)BindingContext);
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Returns a single-entry list that a caller uses to bind the image's Source to the item's
        /// "ImageURL". The result is null only if building the list throws.
        /// </summary>
        public List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                List<StackLayoutList_CellBindingModel> listData = new List<StackLayoutList_CellBindingModel>()
                { 
                    new StackLayoutList_CellBindingModel()
                    {
                        vThisView = imgMarketingImage,
                        type = typeof(Image),
                        targetProperty = Image.SourceProperty,
                        bindingPath = "ImageURL"
                    }
                };

                return listData;
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }

            return null;
        }
    }
}
