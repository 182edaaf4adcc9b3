/*
 * Builds one checklist row for a mission certificate in code, with every value bound by path to
 * the row's BindingContext, which the handlers cast to ChallengeMissionCertificateCheckbox. The
 * text shows either as a plain label or as a hyperlink, depending on IsViewHyperlink. A check icon
 * and a transparent button share the right-hand column. A tap on the button flips IsCheck on the
 * bound item and raises EvtCheckButton_Clicked. A tap on the link raises EvtContentLink_Clicked
 * with the same item.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Style;
using Xamarin.Forms.Shapes;
using Syncfusion.SfAutoComplete.XForms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using PanCardView;
using PanCardView.EventArgs;
using System.Runtime.CompilerServices;

namespace RenvoVio.X.Challenge.UI.Main
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("MissionDetailListPage/CertificateCheckboxListViewCell.xaml")]
    public class CertificateCheckboxListViewCell : global::Xamarin.Forms.Grid
    {
	
	
        /// <summary>
        /// Filled from the loaded XAML by InitializeComponent.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ResourceDictionary resourceDictionary;
        /// <summary>
        /// SetView reads the underline colour from this dictionary, so InitializeComponent must run
        /// before SetView.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::RenvoVio.X.Base.Resource.Style.DefaultStyle DefaultResource;
        /// <summary>
        /// Raised when the hyperlink is tapped. It carries the row's bound item.
        /// </summary>
        public event EventHandler<ChallengeMissionCertificateCheckbox> EvtContentLink_Clicked;

        /// <summary>
        /// Raised after IsCheck has been flipped, so handlers see the new value.
        /// </summary>
        public event EventHandler<ChallengeMissionCertificateCheckbox> EvtCheckButton_Clicked;

        public CertificateCheckboxListViewCell ()
        {
            // Must come first, because DefaultResource is null until the XAML is loaded.
            InitializeComponent();


            SetView();

            }

        /// <summary>
        /// Clears the children first, so a repeated call rebuilds the row instead of stacking
        /// duplicate controls.
        /// </summary>
        public void SetView()
        {
            this.Children.Clear();

            var width = ClsInterfaceSettings.getInstance().DisplayWidth;
            // Only used as the tap button's height. A display width of 375 gives 0.128 × 375 = 48.
            double height = 0.128f * width;

            // Child control들 Style 설정
            // Base Grid
            this.BackgroundColor = Color.Transparent;
            this.Margin = new Thickness(0, 0, 0, 0);
            // The row height is fixed at 52 whatever the display width, so the button's
            // width-derived height can be shorter or taller than the row.
            this.HeightRequest = 52;

            //중간내용
            Grid gridCheck = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 48 }
                },
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Label lblItem = new Label() {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(16, 0, 16, 0)
            };
            lblItem.SetBinding(Label.TextProperty, "ChallengeMissionCertificateCheckboxText");
            // Both labels sit in column 0 with the same text. This one binds IsViewHyperlink
            // through CommonReverseBoolConverter, while the hyperlink binds the flag directly, and
            // that is how one of the two is chosen.
            lblItem.SetBinding(Label.IsVisibleProperty, new Binding("IsViewHyperlink", BindingMode.OneWay, new CommonReverseBoolConverter()));
            Grid.SetColumn(lblItem, 0);

            //Hyperlink
            HyperlinkLabel lblCertificateRule = new HyperlinkLabel()
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(16, 0, 16, 0)
            };
            lblCertificateRule.SetBinding(Label.TextProperty, "ChallengeMissionCertificateCheckboxText");
            lblCertificateRule.SetBinding(Label.IsVisibleProperty, "IsViewHyperlink");
            // The link's string argument is dropped. The handler forwards the bound item instead.
            lblCertificateRule.EvtLink_Clicked += LinklblCertificateCheck_EvtLink_Clicked;
            Grid.SetColumn(lblCertificateRule, 0);

            //체크버튼 화살표
            var imgCheckArrow = new Image()
            {
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(-24, 0, 0, 0),
                Aspect = Aspect.AspectFill
            };
            // Its margin of -24 pulls the arrow 24 units left of column 1's start, into the text
            // column.
            Grid.SetColumn(imgCheckArrow, 1);

            // The image source is set in a posted main-thread callback, so it arrives after the
            // rest of the layout is built.
            Device.BeginInvokeOnMainThread(() =>
            {
                imgCheckArrow.Source = ImageResources.ImageResourceSource("imgCameraViewCheckListArrow.png");
            });


            // Check Icon
            var imgCheck = new Image()
            {
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 16, 0),
                Aspect = Aspect.AspectFill
            };
            Grid.SetColumn(imgCheck, 1);
            
            // The binding is also attached later on the main thread, so the icon stays empty until
            // that callback runs.
            Device.BeginInvokeOnMainThread(() =>
            {
                imgCheck.SetBinding(Image.SourceProperty, "CheckIconImage");
            });
            



            // Check Btn Clicked
            Button btnCheck = new Button()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent,
                WidthRequest = 48,
                HeightRequest = height,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // The button is 48 wide, matching column 1, and transparent, so it overlays the icon
            // and receives its taps.
            Grid.SetColumn(btnCheck, 1);

            btnCheck.Clicked += CheckButton_Clicked;
            

            // Underline
            Label lblUnderline = new Label()
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = (Color)DefaultResource["COLOR_UNDERLINE"],
                HeightRequest = 0.5f,
                Margin = new Thickness(16, 0, 16, 0)
            };
            Grid.SetColumn(lblUnderline, 0);
            // Spans both columns and is pinned to the bottom as a 0.5-high divider.
            Grid.SetColumnSpan(lblUnderline, 2);

            // The order of adding sets the stacking order. The button is added after both images,
            // so it lies above them and gets the touches.
            gridCheck.Children.Add(lblItem);
            gridCheck.Children.Add(lblCertificateRule);
            gridCheck.Children.Add(imgCheckArrow);
            gridCheck.Children.Add(imgCheck);
            gridCheck.Children.Add(btnCheck);
            gridCheck.Children.Add(lblUnderline);

            this.Children.Add(gridCheck);
            
        }

        private void LinklblCertificateCheck_EvtLink_Clicked(object sender, string e)
        {
            try
            {
                // A BindingContext of another type makes the cast throw. The error is logged and
                // the event is not raised.
                EvtContentLink_Clicked?.Invoke(sender, (ChallengeMissionCertificateCheckbox)this.BindingContext);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        

        private void CheckButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                ChallengeMissionCertificateCheckbox challenge = (ChallengeMissionCertificateCheckbox)this.BindingContext;
                // The flag is changed on the shared bound item itself, not on a copy. A null
                // BindingContext throws here and is logged, and no event fires.
                challenge.IsCheck = !challenge.IsCheck;

                EvtCheckButton_Clicked?.Invoke(sender, challenge);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
           
        }

        /// <summary>
        /// Loads the XAML and looks up the named resource entries by name.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CertificateCheckboxListViewCell));
            resourceDictionary = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ResourceDictionary>(this, "resourceDictionary");
            DefaultResource = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RenvoVio.X.Base.Resource.Style.DefaultStyle>(this, "DefaultResource");
        }
    }
}
