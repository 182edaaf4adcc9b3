/*
 * Builds a banner row in code whose height is 12.8% of the display width. It shows the image from
 * the bound BannerImageURL, with a transparent tap area over it and a close button in a 48-unit
 * right column. Taps raise evtBannerButton_Clicked or evtCloseBannerViewButton_Clicked, and each
 * passes the BindingContext cast to Banner. The row's visibility and the inner grid's height both
 * follow IsVisibleContent. GetUrlImage returns a descriptor for the banner image's Source binding.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Base.Resource;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeBannerListViewCell : Grid
	{
        /// <summary>
        /// Replaced on each SetView call; GetUrlImage returns whichever instance is current.
        /// </summary>
        private Image imgBanner;

        public event EventHandler<Banner> evtBannerButton_Clicked;
        public event EventHandler<Banner> evtCloseBannerViewButton_Clicked;

        public InChallengeBannerListViewCell ()
		{
			InitializeComponent ();

            SetView();
		}

        public void SetView()
        {
            Children.Clear();

            float iDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
            // Height scales with display width. For example, a 375-unit-wide display gives 0.128 ×
            // 375 = 48 units, which both the banner and the close button use.
            double cellHeight = 0.128f * iDisplayWidth;

            this.BackgroundColor = Color.Transparent;
            this.Margin = new Thickness(0, 0, 0, 0);

            Grid mainGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=GridLength.Star },
                    new ColumnDefinition { Width=new GridLength(48) },
                },

                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // Hides the whole row when IsVisibleContent is false. mainGrid's height is tied to the
            // same property further down.
            this.SetBinding(IsVisibleProperty, "IsVisibleContent");

            imgBanner = new Image
            {
                ClassId = "imgBanner",
                WidthRequest = iDisplayWidth,
                HeightRequest = cellHeight,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 0, 0, 0),
                Aspect = Aspect.AspectFill,
            };
            Grid.SetColumn(imgBanner, 0);
            // Spans both columns so the image fills the full row width, including the area under
            // the close button.
            Grid.SetColumnSpan(imgBanner, 2);
            Button btnClick = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                IsEnabled = true
            };
            Grid.SetColumn(btnClick, 0);
            // Also spans both columns. Because btnCancel is added after it, taps in the right
            // 48-unit column go to btnCancel while that button is visible.
            Grid.SetColumnSpan(btnClick, 2);
            btnClick.Clicked += GoBannerButton_Clicked;
            // OneWay binding: the image follows BannerImageURL through UrlImageConverter and never
            // writes back to it.
            imgBanner.SetBinding(Image.SourceProperty, new Binding ("BannerImageURL", BindingMode.OneWay, new UrlImageConverter(), null));

            Button btnCancel = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent,
                WidthRequest = 48,
                HeightRequest = cellHeight,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // The close button shows only when IsViewClose is true.
            btnCancel.SetBinding(IsVisibleProperty, "IsViewClose");
            Grid.SetColumn(btnCancel, 1);

            btnCancel.Clicked += CloseBannerViewButton_Clicked;

            mainGrid.Children.Add(imgBanner);
            mainGrid.Children.Add(btnClick);
            mainGrid.Children.Add(btnCancel);
            // The height request comes from IsVisibleContent through
            // BannerIsvisibleHeightConverter, so it changes with the visibility flag and not with
            // cellHeight.
            mainGrid.SetBinding(HeightRequestProperty, new Binding("IsVisibleContent", BindingMode.OneWay, new BannerIsvisibleHeightConverter(), null));

            Children.Add(mainGrid);
        }

        private void GoBannerButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A BindingContext that is not a Banner throws InvalidCastException, which is
                // logged and not rethrown.
                this.evtBannerButton_Clicked?.Invoke(sender, (Banner)this.BindingContext);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void CloseBannerViewButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Works the same way as the banner tap, but is raised only from the close button.
                this.evtCloseBannerViewButton_Clicked?.Invoke(sender, (Banner)this.BindingContext);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                // Uses the BannerImageURL path that SetView has already bound. Null is returned
                // only if building the list throws.
                return new List<StackLayoutList_CellBindingModel>
                {
                    new StackLayoutList_CellBindingModel { vThisView = imgBanner, type = typeof(Image), targetProperty = Image.SourceProperty, bindingPath = "BannerImageURL"}
                };
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }

            return null;
        }
    }
}
