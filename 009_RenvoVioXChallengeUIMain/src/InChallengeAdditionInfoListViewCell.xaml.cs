/*
 * Builds a 44-unit-high row in code with an icon, an optional "new" badge and a bound title, and
 * lays a transparent button over the whole row. Tapping the button raises
 * EvtAdditionInfoButton_Clicked and passes the row's BindingContext as a ChallengeAdditionInfo.
 * The icon's Source is not bound here; GetUrlImage returns a descriptor so the caller can bind
 * imgIcon to IconImageUrl.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeAdditionInfoListViewCell : Grid
    {
        /// <summary>
        /// Kept as a field for GetUrlImage. Each SetView call replaces it, so a descriptor from an
        /// earlier GetUrlImage call points at a detached image.
        /// </summary>
        private Image imgIcon;

        /// <summary>
        /// Raised with the tapped button as sender.
        /// </summary>
        public event EventHandler<ChallengeAdditionInfo> EvtAdditionInfoButton_Clicked;


        public InChallengeAdditionInfoListViewCell()
        {
            InitializeComponent();

            SetView();
        }

        public void SetView()
        {
            // Removes the current children, so calling SetView again rebuilds the row instead of
            // adding a second copy.
            Children.Clear();

            float iDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
            double cellHeight = 44;

            this.BackgroundColor = Color.White;
            this.Margin = new Thickness(0, 0, 0, 0);

            // Column 0 has a fixed width of 48 for the icon and badge, and column 1 takes the rest
            // for the title.
            Grid mainGrid = new Grid
            {
                HeightRequest = cellHeight,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=new GridLength(48)},
                    new ColumnDefinition { Width=GridLength.Star}
                },
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0)
            };

            imgIcon = new Image
            {
                ClassId = "imgAdditionInfoIcon",
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(16, 0, 0, 0),
                Aspect = Aspect.AspectFill,
            };
            Grid.SetColumn(imgIcon, 0);

            Label lblTitle = new Label
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(0, 0, 0, 0),
            };
            lblTitle.SetBinding(Label.TextProperty, "Title");
            Grid.SetColumn(lblTitle, 1);

            Button btnClick = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                IsEnabled = true
            };

            btnClick.Clicked += AdditionInfoButton_Clicked;

            Image imgNew = new Image
            {
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(32, 0, 0, 0),
                Aspect = Aspect.AspectFill,
            };
            // The badge shows only when IsNew is true. It starts at x=32 in column 0, so it
            // overlaps the right edge of the icon, which spans x=16 to 40.
            imgNew.SetBinding(IsVisibleProperty, "IsNew");

            // The badge image source is assigned on the main thread.
            Device.BeginInvokeOnMainThread(() => {
                imgNew.Source = ImageResources.ImageResourceSource("iconnew.png");
            });

            mainGrid.Children.Add(imgIcon);
            // Child order sets drawing order, so imgNew is drawn above imgIcon.
            mainGrid.Children.Add(imgNew);
            mainGrid.Children.Add(lblTitle);

            Children.Add(mainGrid);
            // Added after mainGrid, so the transparent button sits over the whole row and receives
            // the taps.
            Children.Add(btnClick);
        }


        private void AdditionInfoButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A BindingContext of another type throws InvalidCastException, which is logged
                // and not rethrown. A null context is passed on as null.
                this.EvtAdditionInfoButton_Clicked?.Invoke(sender,(ChallengeAdditionInfo)this.BindingContext);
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
                // Describes binding imgIcon's Source to IconImageUrl for the caller to apply. Null
                // is returned only if building the list throws.
                return new List<StackLayoutList_CellBindingModel>
                {
                    new StackLayoutList_CellBindingModel { vThisView = imgIcon, type = typeof(Image), targetProperty = Image.SourceProperty, bindingPath = "IconImageUrl"}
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
