/*
 * Builds, in code, one card of a challenge curriculum list: a header with a category title, a
 * streak text and an open/close toggle, a large success image, a reward bar, and a nested list of
 * mission rows. SetView creates the whole visual tree, and the constructor calls it once. When the
 * BindingContext becomes a CurriculumMissionCategoryCard, OnPropertyChanged feeds its mission list
 * to the nested list and starts a thread that runs SetBindingAsync to bind images row by row.
 * Clicks from the rows are raised again as this card's own events, with the row as the sender.
 */
using Syncfusion.SfAutoComplete.XForms;
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Interface;
using System.Threading.Tasks;
using RenvoVio.X.Challenge.UI.Mission;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeCurriculumCategoryListViewCell : Grid
    {
        /// <summary>
        /// Close-state icon in the header; BtnListopen_Clicked reads its visibility to decide which
        /// way to flip.
        /// </summary>
        private Image    m_imgListopen;
        /// <summary>
        /// Large image under the header; GetUrlImage points at it for the image URL binding.
        /// </summary>
        private Image    m_imgSuccessImage;
        /// <summary>
        /// Nested list of mission rows; replaced on every SetView call, and read by the row
        /// factory, SetSubListView and SetBindingAsync.
        /// </summary>
        private StackLayoutList_New m_StackLayoutListView;

        /// <summary>
        /// Row factory kept across SetView calls, so the row event handlers are wired by one lambda
        /// only.
        /// </summary>
        private Func<object> m_DataTemplateListView = null;

        /// <summary>
        /// Raised when a row's content button fires, with that row as the sender.
        /// </summary>
        public event System.EventHandler evtContentButton_Clicked;

        /// <summary>
        /// Raised when a row's right button fires, with that row as the sender.
        /// </summary>
        public event System.EventHandler evtRightButton_Clicked;

        //생성자를 이용하여 화면에 표시되는 항목을 선언합니다.
        public InChallengeCurriculumCategoryListViewCell()
        {
            // The XAML part must load before SetView, because SetView clears and refills Children.
            InitializeComponent();

            SetView();
        }

        /// <summary>
        /// Rebuilds the whole card. Each call replaces the success image and the nested list fields
        /// with new objects.
        /// </summary>
        public void SetView()
        {
            // Clearing first lets SetView run again without stacking a second copy of the layout.
            Children.Clear();
            
            double dbScreenWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
            // The 32 matches the 16-unit left and right margins set below, so the image fills the
            // card's inner width.
            double dbViewWidth = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
            // Fixed aspect ratio for the success image: on a 360-wide display the view is 328 wide
            // and about 182.6 high.
            double dbViewHeight = 0.556851327419281 * dbViewWidth;

            BackgroundColor = Color.Transparent;
            Margin = new Thickness(16,4,16,4);

            StackLayout stackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            // Header row. Its two children share one cell, so the title sits at the start and the
            // right-hand stack at the end.
            Grid gdTopArea = new Grid()
            {
                BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_DEFAULT2"],
                HeightRequest = 51
            };

            Label lblMissionCategoryText = new Label()
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK6"]
            };
            lblMissionCategoryText.SetBinding(Label.TextProperty, "CurriculumMissionCategoryText");

            StackLayout stackLayoutSub = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };

            Label lblEventCountText = new Label
            {
                Margin = new Thickness(16, 0, -8, 0),
                FontAttributes = FontAttributes.None,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"]
            };

            lblEventCountText.SetBinding(Label.TextProperty, "CurriculumMissionConsecutiveSuccessDaysText");

            // Fixed 32-wide cell where the two icons and the toggle button overlap.
            Grid grdlistopen = new Grid()
            {
                BackgroundColor = Color.Transparent,
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 0),
                WidthRequest = 32,
            };

            Image imgSuper = new Image()
            {
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
                Style = (Style)DefaultResource["STYLE_BUTTONIMAGE"],
                BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_DEFAULT2"],
                Source = ImageResources.ImageResourceSource("imglistopen.png")
            };
            // The open icon shows only when the card has a streak image. It sits under
            // m_imgListopen, so it is seen once that icon is hidden.
            imgSuper.SetBinding(IsVisibleProperty, "HasCurriculumMissionConsecutiveSuccessImage");

            m_imgListopen = new Image()
            {
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
                Style = (Style)DefaultResource["STYLE_BUTTONIMAGE"],
                BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_DEFAULT2"],
                Source = ImageResources.ImageResourceSource("imglistclose.png")
            };
            
            // The close icon and m_imgSuccessImage share one bound flag, so the image and the
            // close icon start out in the same state.
            m_imgListopen.SetBinding(IsVisibleProperty, "IsShowCurriculumMissionConsecutiveSuccessImage");

            Button btnImageToggle = new Button()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.Transparent,
                WidthRequest = 90,
                HeightRequest = 49,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // The transparent button is added after the icons, so it lies on top and takes the
            // taps for the icon cell.
            btnImageToggle.Clicked += BtnListopen_Clicked;

            btnImageToggle.SetBinding(IsVisibleProperty, "HasCurriculumMissionConsecutiveSuccessImage");


            grdlistopen.Children.Add(imgSuper);
            grdlistopen.Children.Add(m_imgListopen);
            grdlistopen.Children.Add(btnImageToggle);

            stackLayoutSub.Children.Add(lblEventCountText);
            stackLayoutSub.Children.Add(grdlistopen);

            gdTopArea.Children.Add(lblMissionCategoryText);
            gdTopArea.Children.Add(stackLayoutSub);

            m_imgSuccessImage = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0,0),
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                ClassId = "imgSuccessImage"
            };
            m_imgSuccessImage.SetBinding(IsVisibleProperty, "IsShowCurriculumMissionConsecutiveSuccessImage");

            // Same value as the first calculation, since dbViewWidth has not changed.
            dbViewHeight = 0.556851327419281 * dbViewWidth;

            m_imgSuccessImage.WidthRequest = dbViewWidth;
            m_imgSuccessImage.HeightRequest = dbViewHeight;


            // Reward bar with a stretching left column for the category and a fixed 120-unit
            // column for the count.
            var grdChallengeRewardArea = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = 120}
                },
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 8, 0, 0),
                HeightRequest = 40
            };

            // Disabled, so it works only as the rounded, bordered background behind both columns.
            Button btnChallengeBackground = new Button()
            {
                BackgroundColor = Color.White,
                HeightRequest = 40,
                CornerRadius = 8,
                BorderWidth = 1,
                BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                IsEnabled = false
            };

            // Spans both columns so the border wraps the whole bar.
            Grid.SetColumnSpan(btnChallengeBackground, 2);

            StackLayout stackLayoutCmeC = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            Grid.SetColumn(stackLayoutCmeC, 0);

            StackLayout stackLayoutCmeCC = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16, 8, 16, 0),
                Spacing = 4,
                HeightRequest = 24
            };
            Grid.SetColumn(stackLayoutCmeCC, 0);

            Grid grdCertificateMissionCategoryContainer = new Grid
            {
                HeightRequest = 24,

            };
            // A single 200×24 cell, in which the icon and the two labels overlap and are kept
            // apart only by their left margins.
            grdCertificateMissionCategoryContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = 200 });
            grdCertificateMissionCategoryContainer.RowDefinitions.Add(new RowDefinition { Height = 24 });

            grdCertificateMissionCategoryContainer.BackgroundColor = Color.Transparent;
            grdCertificateMissionCategoryContainer.Margin = new Thickness(0, 0, 0, 0);

            Image cmb = new Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(-1,0,0,0),
            };
            // The certificate code picks the icon through a converter. The same code picks the
            // text colour of both labels below.
            cmb.SetBinding(Image.SourceProperty, new Binding("IntegratedCertificateCode", BindingMode.OneWay,
                new CertificateMissionCategoryImageConverter())); 

            Label cmc = new Label
            {
                HeightRequest = grdCertificateMissionCategoryContainer.HeightRequest,
                WidthRequest = grdCertificateMissionCategoryContainer.WidthRequest,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                
            };
            cmc.SetBinding(Label.TextColorProperty, new Binding("IntegratedCertificateCode", BindingMode.OneWay,
                new CertificateMissionCategoryColorConverter())); ;
            cmc.FontAttributes = FontAttributes.None;
            cmc.FontSize = 14;
            cmc.Margin = new Thickness(28, 0, 0, 0);

            cmc.SetBinding(Label.TextProperty, "IntegratedCertificateText");


            Label cmd = new Label
            {
                HeightRequest = grdCertificateMissionCategoryContainer.HeightRequest,
                WidthRequest = grdCertificateMissionCategoryContainer.WidthRequest,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                
            };
            cmd.SetBinding(Label.TextColorProperty, new Binding("IntegratedCertificateCode", BindingMode.OneWay,
                new CertificateMissionCategoryColorConverter()));
            cmd.FontAttributes = FontAttributes.None;
            cmd.FontSize = 14;
            cmd.Margin = new Thickness(30, 0, 0, 0);
            cmd.SetBinding(Label.TextProperty, "IntegratedCertificatePointText");
            // A bound margin, when the binding gives a value, replaces the fixed 30-unit margin
            // set two lines above.
            cmd.SetBinding(Label.MarginProperty, "IntegratedCertificatePointMargin");

            grdCertificateMissionCategoryContainer.Children.Add(cmb);
            grdCertificateMissionCategoryContainer.Children.Add(cmc);
            grdCertificateMissionCategoryContainer.Children.Add(cmd);

            stackLayoutCmeCC.Children.Add(grdCertificateMissionCategoryContainer);

            stackLayoutCmeC.Children.Add(stackLayoutCmeCC);

            Label lblIntegratedExecuteCountText = new Label
            {
                HeightRequest= grdCertificateMissionCategoryContainer.HeightRequest,
                WidthRequest = 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"],
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(0, 4, 16, 0)
            };
            lblIntegratedExecuteCountText.SetBinding(Label.TextProperty, "IntegratedExecuteCountText");
            // The execute count goes in the fixed right column, next to the category block in
            // column 0.
            Grid.SetColumn(lblIntegratedExecuteCountText, 1);

            grdChallengeRewardArea.Children.Add(btnChallengeBackground);
            grdChallengeRewardArea.Children.Add(stackLayoutCmeC);
            grdChallengeRewardArea.Children.Add(lblIntegratedExecuteCountText);

            m_StackLayoutListView = new StackLayoutList_New()
            {
                Margin = new Thickness(-16,4,-16,0),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
            };

            // The row factory is built only while none exists yet. Later calls to SetView keep the
            // first factory and its handlers, and the new list layout gets a template made from it.
            if (m_DataTemplateListView == null)
            {
                // Runs once for each row the template makes. It reads the m_StackLayoutListView
                // field, not a local, so it works on whichever list the latest SetView made.
                m_DataTemplateListView = () =>
                {
                    InChallengeCurriculumListViewCell contentView = new InChallengeCurriculumListViewCell();

                    contentView.evtContentButton_Clicked += InChallengeCurriculumListViewCell_EvtContentButton_Clicked;
                    contentView.evtRightButton_Clicked += InChallengeCurriculumListViewCell_EvtRightButton_Clicked;

                    // Each new row overwrites the list's binding models with that row's own
                    // GetUrlImage result. SetBindingAsync later reads these.
                    m_StackLayoutListView.CellBindingModels = contentView.GetUrlImage();

                    return contentView;
                };
            }
            // A new DataTemplate is made for each new list, but it always wraps the one kept
            // factory.
            m_StackLayoutListView.ItemTemplate = new DataTemplate(m_DataTemplateListView);

            stackLayout.Children.Add(gdTopArea);
            stackLayout.Children.Add(m_imgSuccessImage);
            stackLayout.Children.Add(grdChallengeRewardArea);
            stackLayout.Children.Add(m_StackLayoutListView);

            Children.Add(stackLayout);
        }

        /// <summary>
        /// Shows or hides the success image. The image takes the inverse of the close icon's old
        /// visibility before that icon flips, so both end up in the same state. If the icon was
        /// visible, both become hidden. If it was hidden, both become visible and cover the open
        /// icon again.
        /// </summary>
        private void BtnListopen_Clicked(object sender, EventArgs e)
        {
            try
            {
                m_imgSuccessImage.IsVisible = !m_imgListopen.IsVisible;
                m_imgListopen.IsVisible = !m_imgListopen.IsVisible;
            }
            catch (Exception ex) { ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); }
        }



        public void SetSubListViewModel()
        {
        }

        public void SetSubListView(List<object> obj)
        {
            // Has no effect before SetView has made the list.
            if (m_StackLayoutListView != null) m_StackLayoutListView.ItemsSource = obj;
        }

        /// <summary>
        /// Tells the caller that m_imgSuccessImage.Source should come from
        /// CurriculumMissionConsecutiveSuccessImageURL. It returns null only if building the list
        /// throws.
        /// </summary>
        public List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                return new List<StackLayoutList_CellBindingModel>
                {
                    new StackLayoutList_CellBindingModel
                    {
                        vThisView = m_imgSuccessImage,
                        type = typeof(Image),
                        targetProperty = Image.SourceProperty,
                        bindingPath = "CurriculumMissionConsecutiveSuccessImageURL"
                    },
                };
            }
            catch (System.Exception ex) { ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); }
            
            return null;
        }

        /// <summary>
        /// Forwards the row's click with the original sender. An exception from a subscriber is
        /// logged and not passed on.
        /// </summary>
        private void InChallengeCurriculumListViewCell_EvtContentButton_Clicked(object sender, EventArgs e)
        {
            try { evtContentButton_Clicked?.Invoke(sender, e); }
            catch (Exception ex) { ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); }
        }

        /// <summary>
        /// Same forwarding as the content button, for the right button.
        /// </summary>
        private void InChallengeCurriculumListViewCell_EvtRightButton_Clicked(object sender, EventArgs e)
        {
            try { evtRightButton_Clicked?.Invoke(sender, e); }
            catch (Exception ex) { ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); }
        }

        /// <summary>
        /// Despite its name, it runs the work one step at a time: each task is waited on before the
        /// next starts. So the loop index i is read inside the task before it changes. With 3 rows
        /// and 1 binding model, this makes 3 calls in sequence. An exception inside a task arrives
        /// through Wait, is logged, and stops the rest of the loop.
        /// </summary>
        public void SetBindingAsync()
        {
            try
            {
                if (m_StackLayoutListView != null && m_StackLayoutListView.CellBindingModels != null)
                {
                    for (int i = 0; i < m_StackLayoutListView.Children.Count; i++)
                    {
                        foreach (var cellBindingModel in m_StackLayoutListView.CellBindingModels)
                        
                        {
                                Task.Factory.StartNew(() =>
                                {
                                    // Passes the row, the target view from the binding model, the
                                    // row's own BindingContext and the property path to
                                    // CommonUtils, which does the image binding.
                                    var result = new CommonUtils().SetFindBindingImage(
                                        m_StackLayoutListView.Children[i],
                                        cellBindingModel.vThisView,
                                        m_StackLayoutListView.Children[i].BindingContext,
                                        cellBindingModel.bindingPath);

                                    return result;
                                }).Wait();
                        }
                    }
                }
            }
            catch (Exception ex) { ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug"); }
        }

        /// <summary>
        /// Acts only on BindingContext changes. The type test compares the type name, so only an
        /// object whose runtime type is named exactly CurriculumMissionCategoryCard matches.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (propertyName.Equals("BindingContext"))
                if (BindingContext != null && BindingContext.GetType().Name.Equals(nameof(CurriculumMissionCategoryCard)))
                {
                    var inCurriculumMissionItemVw = (CurriculumMissionCategoryCard)BindingContext;

                    // The mission cards must be in place before the image thread starts, because
                    // SetBindingAsync walks the rows they produce.
                    m_StackLayoutListView.ItemsSource = inCurriculumMissionItemVw.CurriculumMissionCardList;

                    // A new thread per BindingContext change keeps the sequential image binding
                    // off the caller's thread.
                    var thread = new Thread(() =>
                    {
                        Console.WriteLine("WELVETRA Xamarin - AsyncImageThreadStart()");
                        SetBindingAsync();
                    });

                    thread.Start();
                }

            // The base call runs for every property, matched or not, so the usual binding
            // notifications still fire.
            base.OnPropertyChanged(propertyName);
        }
    }
}
