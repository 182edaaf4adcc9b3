/*
 * Builds a mission list cell entirely in code: a white rounded card holding a two-column top row
 * and, below it, an optional panel that shows the failure reason. The left column shows a category
 * symbol, point text and the mission title, and the right column shows a thumbnail and its action
 * button. Nearly every value comes from bindings to properties of the BindingContext. The sources
 * of the two thumbnail images are not bound here; GetUrlImage hands out binding descriptors for
 * the caller to apply. Taps are forwarded through two public events, and a change of
 * BindingContext to a ChargedMissionCard sets the title's strike-through.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using Syncfusion.SfAutoComplete.XForms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengePremiumListViewCell : Grid
    {
        /// <summary>
        /// Kept as fields, unlike the other views, so GetUrlImage can return them and
        /// OnPropertyChanged can reach the title after SetView has finished.
        /// </summary>
        private Image imgAction;
        private CircleImage imgActionPic;
        private Label lblContentTitle;

        /// <summary>
        /// Raised with the tapped button as sender, not this cell, so handlers must read the item
        /// from the button's BindingContext.
        /// </summary>
        public event System.EventHandler evtContentButton_Clicked;
        public event System.EventHandler evtRightButton_Clicked;

        /// <summary>
        /// SetView runs right after InitializeComponent, so the fields are assigned before any
        /// caller can use GetUrlImage.
        /// </summary>
        public InChallengePremiumListViewCell()
        {
            InitializeComponent();
            SetView();
        }

        //화면을 세팅합니다.
        public void SetView()
        {
            //기존 자식들을 전부 삭제 합니다.
            this.Children.Clear();

            var DeviceWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;

            //기본 층 배경은 투명하게 설정합니다.
            this.BackgroundColor = Color.Transparent;
            // Insets the card by 16 on each side and 4 above and below, so neighbouring cells are
            // 8 apart vertically.
            this.Margin = new Thickness(16, 4, 16, 4);

            // CellLayer 흰 층
            Button CellLayer = new Button();
            CellLayer.BackgroundColor = Color.White;
            // The white layer sits in the same grid cell as the content stack and is not sized by
            // it, so the card's visible height follows ContentLayerHeight from the item rather
            // than the measured content.
            CellLayer.SetBinding(Button.HeightRequestProperty, "ContentLayerHeight");
            CellLayer.CornerRadius = 8;
            CellLayer.BorderWidth = 1;
            CellLayer.BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"];
            // Disabled so this plain background layer never reacts to taps.
            CellLayer.IsEnabled = false;

            StackLayout stackLayout_topBottom = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,

            };

            Grid CellTopLayer = new Grid();
            CellTopLayer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // A fixed 80-wide right column for the thumbnail; a 52-wide image centred in it leaves
            // 14 on each side, and the left column takes the remaining width.
            CellTopLayer.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
            CellTopLayer.BackgroundColor = Color.Transparent;
            CellTopLayer.Margin = new Thickness(0, 0, 0, 0);

            StackLayout TopLeftLayer = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            Grid.SetColumn(TopLeftLayer, 0);

            StackLayout LeftLayer = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(16, 8, 16, 0),
                Spacing = 4,
                HeightRequest = 24
            };

            Grid.SetColumn(LeftLayer, 0);

            //구간 삭제인 경우, 미션명 정렬을 맞춰주기 위해 Grid 레이아웃으로 구성

            Grid LeftLayer_Grid = new Grid()
            {
                HeightRequest = 24
            };

            ColumnDefinition LeftLayer_Grid_Column0 = new ColumnDefinition();
            // The symbol, text and point labels all share this single 200 by 24 cell and overlap,
            // so their horizontal margins alone keep them apart.
            LeftLayer_Grid_Column0.Width = 200;

            RowDefinition LeftLayer_Grid_Row0 = new RowDefinition();
            LeftLayer_Grid_Row0.Height = 24;

            LeftLayer_Grid.ColumnDefinitions.Add(LeftLayer_Grid_Column0);

            LeftLayer_Grid.RowDefinitions.Add(LeftLayer_Grid_Row0);

            LeftLayer_Grid.BackgroundColor = Color.Transparent;
            LeftLayer_Grid.Margin = new Thickness(0, 0, 0, 0);

            //Grid 컨테이너에 담기
            Image MissionName_Symbol = new Image()
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(-1, 0, 0, 0),
            };

            // The category code picks the symbol image through the converter; no fixed source is
            // set on it.
            MissionName_Symbol.SetBinding(Image.SourceProperty, new Binding("CertificateMissionCode", mode: BindingMode.OneWay, converter: new CertificateMissionCategoryImageConverter()));

            // The grid's WidthRequest was never set, so it still holds the default of -1 and this
            // label gets no explicit width; the height becomes 24.
            Label MissionName_ForCertificate = new Label
            {
                HeightRequest = LeftLayer_Grid.HeightRequest,
                WidthRequest = LeftLayer_Grid.WidthRequest,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(28, 0, 0, 0)
            };
            MissionName_ForCertificate.SetBinding(Label.TextProperty, "CertificateMissionText");
            MissionName_ForCertificate.SetBinding(Label.TextColorProperty, new Binding("CertificateMissionCode", mode: BindingMode.OneWay, converter: new CertificateMissionCategoryColorConverter()));

            Label MissionName_ForCertificate_Point = new Label
            {
                HeightRequest = LeftLayer_Grid.HeightRequest,
                WidthRequest = LeftLayer_Grid.WidthRequest,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.None,
                FontSize = 14,
                Margin = new Thickness(30, 0, 0, 0)
            };
            MissionName_ForCertificate_Point.SetBinding(Label.TextProperty, "CertificateMissionPointText");
            MissionName_ForCertificate_Point.SetBinding(Label.TextColorProperty, new Binding("CertificateMissionCode", mode: BindingMode.OneWay, converter: new CertificateMissionCategoryColorConverter()));
            // This binding overrides the 30 margin from the initializer once a BindingContext is
            // set, so each item positions its point text.
            MissionName_ForCertificate_Point.SetBinding(Label.MarginProperty, "CertificateMissionPointMargin");

            LeftLayer_Grid.Children.Add(MissionName_Symbol);
            LeftLayer_Grid.Children.Add(MissionName_ForCertificate);
            LeftLayer_Grid.Children.Add(MissionName_ForCertificate_Point);

            LeftLayer.Children.Add(LeftLayer_Grid);

            var tmpWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;

            StackLayout BottomLeftLayer = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(16, 4, 24, 8),
            };

            //미션명
            lblContentTitle = new Label()
            {
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.CharacterWrap,
                FontAttributes = FontAttributes.None,
                FontSize = 16,

            };
            lblContentTitle.SetBinding(Label.TextProperty, "MissionName");
            // The title colour is chosen by ContentColorGubun through the converter, separately
            // from the category colour used above.
            lblContentTitle.SetBinding(Label.TextColorProperty, new Binding("ContentColorGubun", mode: BindingMode.OneWay, converter: new CertificateMissionContentTitleColorTypeConverter()));

            //미션명 밑에 원나선
            var MissionName_UnderLine = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY8"],
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 12, 0, 0),
            };
            MissionName_UnderLine.SetBinding(Label.IsVisibleProperty, "IsChecked");

            MissionName_UnderLine.SetBinding(Label.WidthRequestProperty, new Binding("MissionName", mode: BindingMode.OneWay, converter: new MissionNameWidthConverter()));

            BottomLeftLayer.Children.Add(lblContentTitle);

            TopLeftLayer.Children.Add(LeftLayer);
            TopLeftLayer.Children.Add(BottomLeftLayer);

            //>> 리스트셀 빼기
            Image ContentImageNextActionButton = new Image()
            {
                WidthRequest = 24,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
            };
            // The chevron sits in column 0 with End alignment, so it appears at the right edge of
            // the left column and is shown together with ContentActionButton.
            ContentImageNextActionButton.SetBinding(Image.IsVisibleProperty, "IsDetailView");
            ContentImageNextActionButton.Source = ImageResources.ImageResourceSource("btnPaginationNextGray.png");

            //눌렀을때 버튼
            Button ContentActionButton = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                IsEnabled = true,
            };
            // Added after the left content and the chevron, so this transparent button lies over
            // the whole left column and receives taps there when IsDetailView is true.
            ContentActionButton.SetBinding(Button.IsVisibleProperty, "IsDetailView");
            ContentActionButton.Clicked += ContentButton_Clicked;

            //| 우측 이미지와 우측 액션버튼 나누는 라인
            var VerticalLine = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                WidthRequest = 1,
                Margin = new Thickness(0, 10, 0, 10),
            };
            // A 1-wide line at the start of column 1, inset 10 top and bottom, separates the
            // thumbnail area from the left content.
            Grid.SetColumn(VerticalLine, 1);

            #region >>이미지 표시
            var ActionImage = new Image
            {
                WidthRequest = 52,
                HeightRequest = 52,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0)
            };

            // Uses the same converter and path as imgActionPic, so this loading image is visible
            // exactly when the picture is, and lies underneath it because it is added earlier.
            ActionImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("MissionImageThumbNailUrl", mode: BindingMode.OneWay, converter: new ThumbnailIsVisibleConverter()));
            ActionImage.Source = ImageResources.ImageResourceSource("imgdashboardloading.png");
            Grid.SetColumn(ActionImage, 1);

            imgAction = new Image
            {
                ClassId = "imgAction",
                WidthRequest = 52,
                HeightRequest = 52,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // Visibility here uses a different converter than the picture; its Source is applied
            // by the caller through GetUrlImage with MissionIconImageURL.
            imgAction.SetBinding(Image.IsVisibleProperty, new Binding("MissionImageThumbNailUrl", mode: BindingMode.OneWay, converter: new ThumbnailDefaultIsVisibleConverter()));
            Grid.SetColumn(imgAction, 1);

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
                Margin = new Thickness(0, 0, 0, 0)
            };
            // Its Source is likewise not set here; GetUrlImage binds it to
            // MissionImageThumbNailUrl.
            imgActionPic.SetBinding(Image.IsVisibleProperty, new Binding("MissionImageThumbNailUrl", mode: BindingMode.OneWay, converter: new ThumbnailIsVisibleConverter()));
            Grid.SetColumn(imgActionPic, 1);

            //[미션 상세 정보 보기]
            var RightActionButton = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                CornerRadius = 8,
                Margin = new Thickness(0, 1, 0, 1),
            };

            // IsMissionImage is passed through MissionReverseBoolConverter to decide whether the
            // right-hand tap area reacts.
            RightActionButton.SetBinding(Button.IsEnabledProperty, new Binding("IsMissionImage", mode: BindingMode.OneWay, converter: new MissionReverseBoolConverter()));

            // Added after the images, so this transparent button covers column 1; the 1 margin at
            // top and bottom keeps the card border visible.
            RightActionButton.Clicked += RightButton_Clicked;
            Grid.SetColumn(RightActionButton, 1);
            #endregion

            //채운 백그라운드 표시
            var DisableView = new Button
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("20000000"),
                CornerRadius = 8,
                Margin = new Thickness(0, 0, 0, 0),
            };
            DisableView.SetBinding(Button.IsVisibleProperty, "IsDisbled");
            Grid.SetColumn(DisableView, 0);
            // Spanning both columns and added last, this overlay is drawn above every other view
            // in the top row whenever IsDisbled is true.
            Grid.SetColumnSpan(DisableView, 2);

            CellTopLayer.Children.Add(TopLeftLayer);
            CellTopLayer.Children.Add(ContentImageNextActionButton);
            CellTopLayer.Children.Add(ContentActionButton);
            CellTopLayer.Children.Add(VerticalLine);

            CellTopLayer.Children.Add(ActionImage);

            CellTopLayer.Children.Add(imgAction);
            CellTopLayer.Children.Add(imgActionPic);

            CellTopLayer.Children.Add(RightActionButton);
            CellTopLayer.Children.Add(DisableView);

            //미션 실패 및 자료제출전 화면 구성
            Grid stackLayout_ForCertificateComment_Layout = new Grid
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
            };
            // IsVisibleProperty is inherited from VisualElement, so binding it through Label works
            // on this Grid; the converter decides from the failure reason whether the panel shows.
            stackLayout_ForCertificateComment_Layout.SetBinding(Label.IsVisibleProperty, new Binding("CertificateMissionFailReason", mode: BindingMode.OneWay, converter: new CertificateMissionCommentVisibleConverter()));

            // A disabled button used only to draw the rounded, coloured background behind the
            // comment text, which is added after it so it is drawn on top.
            Button stackLayout_ForCertificateComment_smallButton_Render = new Button
            {
                BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE3"],
                CornerRadius = 8,
                BorderWidth = 0,
                BorderColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                IsEnabled = false,
            };
            // Set after the initializer, this replaces its zero margin, insetting the panel 8 from
            // the sides and bottom of the card.
            stackLayout_ForCertificateComment_Layout.Margin = new Thickness(8, 0, 8, 8);

            StackLayout stackLayout_ForCertificateComment_Layout_ForContents = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(12, 8, 12, 0),
                Spacing = 4,
                BackgroundColor = Color.Transparent
            };

            Label TitleLabel_ForCertificate = new Label
            {
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"],
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                Text = AppResources.challenge_mission_detaillist_30
            };

            Label ContentLabel_ForCertificate = new Label
            {
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                FontAttributes = FontAttributes.None,
                FontSize = 14,
            };
            // The comment height comes from CommentHeight on the item instead of text measurement,
            // so it must be kept in step with the text.
            ContentLabel_ForCertificate.SetBinding(Label.HeightRequestProperty, "CommentHeight");
            ContentLabel_ForCertificate.SetBinding(Label.TextProperty, "CertificateMissionFailReason");

            stackLayout_ForCertificateComment_Layout_ForContents.Children.Add(TitleLabel_ForCertificate);
            stackLayout_ForCertificateComment_Layout_ForContents.Children.Add(ContentLabel_ForCertificate);

            stackLayout_ForCertificateComment_Layout.Children.Add(stackLayout_ForCertificateComment_smallButton_Render);
            stackLayout_ForCertificateComment_Layout.Children.Add(stackLayout_ForCertificateComment_Layout_ForContents);

            // Both children of this grid use the default row and column, so they overlap; the
            // white layer is added first and therefore drawn below the content stack.
            this.Children.Add(CellLayer);

            stackLayout_topBottom.Children.Add(CellTopLayer);
            stackLayout_topBottom.Children.Add(stackLayout_ForCertificateComment_Layout);

            this.Children.Add(stackLayout_topBottom);
        }

        /// <summary>
        /// Each descriptor pairs a view with the property and path to bind, leaving the binding of
        /// the image sources to the caller. The views are the ones created by the last SetView
        /// call; calling SetView again replaces them, so descriptors taken earlier point at views
        /// no longer in the cell.
        /// </summary>
        public List<StackLayoutList_CellBindingModel> GetUrlImage()
        {
            try
            {
                // Building this list only reads fields and static properties; null is returned
                // only if an exception is thrown and logged.
                return new List<StackLayoutList_CellBindingModel>
                {
                    new StackLayoutList_CellBindingModel()
                    {
                        vThisView = imgAction,
                        type = typeof(Image),
                        targetProperty = Image.SourceProperty,
                        bindingPath = "MissionIconImageURL"
                    },
                    new StackLayoutList_CellBindingModel()
                    {
                        vThisView = imgActionPic,
                        type = typeof(CircleImage),
                        targetProperty = Image.SourceProperty,
                        bindingPath = "MissionImageThumbNailUrl"
                    }
                };
            }
            catch (System.Exception e)
            {
                // The full exception text is sent to the server log under the "appdebug" category
                // and the caller receives null instead of a list.
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }

            return null;
        }

        //Cell을 눌렀을 때 이벤트
        void ContentButton_Clicked(object sender, System.EventArgs e)
        {
            // Invokes the event directly, so a handler must be attached before the button can be
            // tapped; with none, the delegate is null and the call throws NullReferenceException.
            evtContentButton_Clicked(sender, e);
        }

        void RightButton_Clicked(object sender, System.EventArgs e)
        {
            // Same rule as for the content button: evtRightButton_Clicked needs a subscriber
            // before a tap, or the null invocation throws.
            evtRightButton_Clicked(sender, e);
        }


        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The type is matched by its runtime Name string, so only an object whose class name
            // is exactly ChargedMissionCard qualifies; a subclass with another name would skip the
            // strike-through.
            if (propertyName.Equals("BindingContext") && BindingContext != null && BindingContext.GetType().Name.Equals("ChargedMissionCard"))
            {
                var cr = (ChargedMissionCard)BindingContext;
                // IsChecked is read once per BindingContext change, so a later change to IsChecked
                // on the same item does not update the line through the title here.
                LineThroughEffect.SetCancelline(lblContentTitle, cr.IsChecked);
            }
            // Called after the effect is applied so the base class still raises its own
            // notification for every property.
            base.OnPropertyChanged(propertyName);
        }
    }
}
