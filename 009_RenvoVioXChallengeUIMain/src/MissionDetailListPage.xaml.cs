/*
 * Shows a mission detail page for one mission card, with up to three content tabs picked by a
 * segmented control at the top. The constructor parses the landing model's strData JSON into
 * landing data. It then sets the header title and sizes the segment images by mission category:
 * film missions hide the control, photo missions shrink it to two segments, and other categories
 * keep three. InitData creates the view model and selects the first segment. Each selection
 * creates its tab's child view on first use, on the main thread, and wires that view's loading,
 * close and feed callbacks back to this page before switching which of gridContentTab1,
 * gridContentTab2 and gridContentTab3 is visible. Feed callbacks carry an index that opens a
 * certificate detail page modally, and close or Dispose tears the child views down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
	// 미션 상세 화면 1.0.0.2 미션상세(리스트보기-나의 피드)
	public partial class MissionDetailListPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Created in InitData, not in the constructor, so it stays null until the owner calls
        /// InitData; its PropertyChanged handler is empty.
        /// </summary>
        private MissionDetailListPageViewModel m_MissionDetailListPageViewModel;     // 본 클래스에 대한 ViewModel

        /// <summary>
        /// Handed unchanged to every child view and to the certificate page; its strData is the
        /// JSON that the constructor parses into m_missionDetailLandingData.
        /// </summary>
        private RenvoVio.X.Challenge.UI.Base.ChallengeLandingModel m_challengeLandingModel = null;
        /// <summary>
        /// Null if the parse result is not a MissionDetailLandingData; then the constructor skips
        /// the whole category layout block. Its MissionCategoryCode decides both the tab layout and
        /// which view each segment shows.
        /// </summary>
        private RenvoVio.X.Challenge.UI.Base.MissionDetailLandingData m_missionDetailLandingData = null;
        /// <summary>
        /// Read only in the constructor, to choose the header title.
        /// </summary>
        private RenvoVio.X.Challenge.UI.Base.ChargedMissionCard m_ContextDataChargedMissionCard;
        /// <summary>
        /// Each child view field is built lazily on the first selection of its segment and reused
        /// afterwards; null means it has not been built yet or was released on close.
        /// </summary>
        private MissionDetailListStatusView m_MissionDetailListStatusView;              // 현황 보기
        private MissionDetailListMyFeedView m_MissionDetailListMyFeedView;              // 나의 피드 보기
        /// <summary>
        /// Hosted in gridContentTab3 for photo missions and in gridContentTab2 for other non-film
        /// missions, matching where SetSegmentedControl routes it.
        /// </summary>
        private MissionDetailListMyFeedWebView m_MissionDetailListMyFeedWebView = null; // 나의 피드 보기 (웹)
        /// <summary>
        /// Built only when segment 2 is chosen on a mission that is not a photo mission; photo
        /// missions show the my-feed web view there instead.
        /// </summary>
        private MissionDetailListTotalFeedWebView m_MissionDetailListTotalFeedWebView = null; // 전체 피드 보기 (웹)

        // 인증한 내역 상세 화면으로 이동 Detail
        private RenvoVio.X.Challenge.UI.Mission.MissionDetailCertificatePage m_MissionDetailCertificatePage = null;

        // 인증한 내역(인바디) 상세 화면으로 이동 Detail
        private RenvoVio.X.Challenge.UI.WelveTra.MissionWelveTraDetailCertificatePage m_MissionWelveTraDetailCertificatePage = null;

        /// <summary>
        /// Raised from the back button; this page does not pop itself on that path, so the
        /// subscriber must close it.
        /// </summary>
        public event EventHandler EvtClose;
        /// <summary>
        /// Relays EvtGoWelveTraData from the status view and the native my-feed view unchanged,
        /// with the child view as sender.
        /// </summary>
        public event EventHandler<RenvoVio.X.Challenge.UI.Base.CertificateMissionWelveTra> EvtGoWelveTraData;

        /// <summary>
        /// Parses the landing data first, then builds the XAML tree, then adjusts the header and
        /// the segment sizes; it does not select a tab, which is left to InitData.
        /// </summary>
        public MissionDetailListPage(RenvoVio.X.Challenge.UI.Base.ChargedMissionCard contextDataChargedMissionCard, RenvoVio.X.Challenge.UI.Base.ChallengeLandingModel challengeLandingModel)
		{
			try
			{
                m_ContextDataChargedMissionCard = contextDataChargedMissionCard;
                m_challengeLandingModel = challengeLandingModel;

                string strData = challengeLandingModel.strData;
                // Parsing happens before InitializeComponent, so a parse exception jumps straight
                // to the catch with the XAML controls not yet created.
                m_missionDetailLandingData = Newtonsoft.Json.JsonConvert.DeserializeObject(strData, typeof(RenvoVio.X.Challenge.UI.Base.MissionDetailLandingData)) as RenvoVio.X.Challenge.UI.Base.MissionDetailLandingData;

                // The named controls used below exist only after this call, so every title and
                // segment change must come after it.
                InitializeComponent();

                // Screen width from the shared settings singleton; the segment widths below are
                // derived from it after subtracting a fixed 64.
                float fDisplayWidth = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().DisplayWidth;

                // If either the card or the parsed data is null, the title and segment layout stay
                // as the XAML defines them, and the page Title copies that default header text.
                if (contextDataChargedMissionCard != null && m_missionDetailLandingData != null)
                {
                    // Title priority is the card's full category name, then the converter's text
                    // for the category code, then the card's MissionName.
                    if (!string.IsNullOrEmpty(contextDataChargedMissionCard.MissionCategoryFullName))
                    {
                        this.lblHeaderTitle.Text = contextDataChargedMissionCard.MissionCategoryFullName;
                    }
                    else
                    {
                        // The converter turns the category code into display text; a null or empty
                        // result falls through to the card's MissionName.
                        string strMissionName = new Mission.MissionCardTypeTextConverter().Convert(m_missionDetailLandingData.MissionCategoryCode, typeof(string), null, CultureInfo.CurrentCulture) as string;

                        if (string.IsNullOrEmpty(strMissionName))
                        {
                            strMissionName = contextDataChargedMissionCard.MissionName;
                        }

                        this.lblHeaderTitle.Text = strMissionName;
                    }

                    // Number of visible segments; the category branches below override it, and it
                    // divides the usable width.
                    int nMenuCount = 3;

                    // Film missions show no segments: the control is hidden and given zero height,
                    // and tabs 1 and 2 move up to row 1 and span two rows to take the freed space.
                    // Tab 3 is not moved.
                    if (m_missionDetailLandingData.MissionCategoryCode == RenvoVio.X.Challenge.UI.Base.ChargedMissionCategoryCode.FILMMISSION)                     // 동영상 미션
                    {
                        // IsVisible alone may still reserve row space in some layouts, so the
                        // height request is also forced to zero.
                        GridSegmentedControl.IsVisible = false;
                        GridSegmentedControl.HeightRequest = 0;

                        gridContentTab1.SetValue(Grid.RowProperty, 1);
                        gridContentTab2.SetValue(Grid.RowProperty, 1);
                        gridContentTab1.SetValue(Grid.RowSpanProperty, 2);
                        gridContentTab2.SetValue(Grid.RowSpanProperty, 2);

                        nMenuCount = 1;
                    }
                    else if (m_missionDetailLandingData.MissionCategoryCode == RenvoVio.X.Challenge.UI.Base.ChargedMissionCategoryCode.PHOTOMISSION)          // 사진 미션
                    {
                        // Photo missions drop the middle segment: its images and grid are hidden
                        // with zero width, and segment 3 moves into column 1 next to segment 1.
                        gridSegmentedControl2_UnSelectedImage.IsVisible = false;
                        gridSegmentedControl2_SelectedImage.IsVisible = false;
                        gridSegmentedControl2.IsVisible = false;
                        gridSegmentedControl2_UnSelectedImage.WidthRequest = 0;
                        gridSegmentedControl2_SelectedImage.WidthRequest = 0;
                        gridSegmentedControl2.IsVisible = false;
                        gridSegmentedControl2.WidthRequest = 0;
                        gridSegmentedControl3_UnSelectedImage.SetValue(Grid.ColumnProperty, 1);
                        gridSegmentedControl3_SelectedImage.SetValue(Grid.ColumnProperty, 1);
                        gridSegmentedControl3.SetValue(Grid.ColumnProperty, 1);

                        // 나의 갤러리
                        lblSegmentedControl3.Text = RenvoVio.X.Base.Resource.Resx.AppResources.challenge_mission_detaillist_33;

                        // Two-segment layout uses separate left and right images for the off and
                        // on states in place of the three-segment artwork.
                        btnSegmentedControl1_UnSelectedImage.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("imgSegmentControlLLOff.png");
                        btnSegmentedControl3_UnSelectedImage.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("imgSegmentControlRROff.png");

                        btnSegmentedControl1_SelectedImage.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("imgSegmentControlLLOn.png");
                        btnSegmentedControl3_SelectedImage.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("imgSegmentControlRROn.png");

                        nMenuCount = 2;

                        // Each segment gets half the usable width, and the height follows a 420:90
                        // width-to-height ratio. Example: a width of 414 gives (414-64)/2 = 175
                        // wide and 90*175/420 = 37.5 high.
                        double halfWidth = (fDisplayWidth - 64) / nMenuCount;
                        double halfHeight = (90 * halfWidth) / 420;

                        // Replaces the control's columns with exactly two absolute-width columns,
                        // so a third column from the XAML no longer exists for this layout.
                        GridSegmentedControl.ColumnDefinitions = new ColumnDefinitionCollection()
                        {
                            new ColumnDefinition{ Width = new GridLength(halfWidth, GridUnitType.Absolute) },
                            new ColumnDefinition{ Width = new GridLength(halfWidth, GridUnitType.Absolute) }
                        };

                        // Every grid and image of segments 1 and 3 gets the same width and height
                        // so the on and off images overlap exactly within each cell.
                        gridSegmentedControl1_UnSelectedImage.WidthRequest = halfWidth;
                        gridSegmentedControl3_UnSelectedImage.WidthRequest = halfWidth;

                        btnSegmentedControl1_UnSelectedImage.WidthRequest = halfWidth;
                        btnSegmentedControl3_UnSelectedImage.WidthRequest = halfWidth;

                        btnSegmentedControl1_SelectedImage.WidthRequest = halfWidth;
                        btnSegmentedControl3_SelectedImage.WidthRequest = halfWidth;

                        gridSegmentedControl1.WidthRequest = halfWidth;
                        gridSegmentedControl3.WidthRequest = halfWidth;

                        gridSegmentedControl1_SelectedImage.WidthRequest = halfWidth;
                        gridSegmentedControl3_SelectedImage.WidthRequest = halfWidth;

                        gridSegmentedControl1_UnSelectedImage.HeightRequest = halfHeight;
                        gridSegmentedControl3_UnSelectedImage.HeightRequest = halfHeight;

                        btnSegmentedControl1_UnSelectedImage.HeightRequest = halfHeight;
                        btnSegmentedControl3_UnSelectedImage.HeightRequest = halfHeight;

                        btnSegmentedControl1_SelectedImage.HeightRequest = halfHeight;
                        btnSegmentedControl3_SelectedImage.HeightRequest = halfHeight;

                        gridSegmentedControl1.HeightRequest = halfHeight;
                        gridSegmentedControl3.HeightRequest = halfHeight;

                        gridSegmentedControl1_SelectedImage.HeightRequest = halfHeight;
                        gridSegmentedControl3_SelectedImage.HeightRequest = halfHeight;
                    }
                    else
                    {
                        // Three-segment layout for all other categories, using a 312:90 ratio.
                        // Example: a width of 414 gives (414-64)/3 ≈ 116.67 wide and 90*116.67/312
                        // ≈ 33.65 high.
                        nMenuCount = 3;

                        double halfWidth = (fDisplayWidth - 64) / nMenuCount;
                        double halfHeight = (90 * halfWidth) / 312;

                        // Only the button images are resized here; the column definitions from the
                        // XAML are left unchanged.
                        btnSegmentedControl1_UnSelectedImage.WidthRequest = halfWidth;
                        btnSegmentedControl2_UnSelectedImage.WidthRequest = halfWidth;
                        btnSegmentedControl3_UnSelectedImage.WidthRequest = halfWidth;

                        btnSegmentedControl1_SelectedImage.WidthRequest = halfWidth;
                        btnSegmentedControl2_SelectedImage.WidthRequest = halfWidth;
                        btnSegmentedControl3_SelectedImage.WidthRequest = halfWidth;

                        btnSegmentedControl1_UnSelectedImage.HeightRequest = halfHeight;
                        btnSegmentedControl2_UnSelectedImage.HeightRequest = halfHeight;
                        btnSegmentedControl3_UnSelectedImage.HeightRequest = halfHeight;

                        btnSegmentedControl1_SelectedImage.HeightRequest = halfHeight;
                        btnSegmentedControl2_SelectedImage.HeightRequest = halfHeight;
                        btnSegmentedControl3_SelectedImage.HeightRequest = halfHeight;
                    }
                }

                // The page Title mirrors the header; GoMissionDetailListPage later passes it on as
                // the certificate page's HeaderTitle.
                this.Title = lblHeaderTitle.Text;
            }
            catch (Exception e)
            {
                // A constructor failure is logged and the loading overlay is hidden; the page is
                // still returned, possibly only partly set up.
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");

                // SetIsLoading checks overlay for null, so this is harmless when the exception
                // came before InitializeComponent.
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Wraps the base call so any exception from it is logged to the server and the overlay is
        /// hidden, not propagated.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Same logging wrapper as OnAppearing, around the base disappearing call.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Must be called by the owner after construction; it creates the view model and opens
        /// segment 0, which builds the status view.
        /// </summary>
        public void InitData()
        {
            try
            {
                List<string> listName = new List<string>();
                listName.Add(RenvoVio.X.Base.Resource.Resx.AppResources.challenge_mission_detaillist_2);
                listName.Add(RenvoVio.X.Base.Resource.Resx.AppResources.challenge_mission_detaillist_3);

                // The view model receives this page; its property changes go to an empty handler.
                m_MissionDetailListPageViewModel = new MissionDetailListPageViewModel(this);
                m_MissionDetailListPageViewModel.PropertyChanged += MissionDetailListPageViewModel_PropertyChanged;

                // Selecting segment 0 here is what causes the first content view to be created and
                // shown.
                this.SetSegmentedControl(0);
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        // X버튼을 누르면
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The overlay is shown before raising EvtClose and is not hidden again on this
                // path, so it stays up while the subscriber closes the page.
                SetIsLoading(true);

                this.EvtClose?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        // 프로그래스 로딩 상태 처리 함수
        private void EvtIsLoading(object sender, bool e)
        {
            // Shared handler for EvtIsLoading from every child view; it forwards the flag to the
            // page overlay.
            try
            {
                SetIsLoading(e);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        // 상단 버튼 컨트럴
        private void SetSegmentedControl(int nIndex)
        {
            // Maps an index to a segment: 2 is the third, 1 is the middle, and any other value
            // acts as 0. The chosen segment shows its selected image with white text, and the
            // others use #EF6B61 text. Creating the content is queued to the main thread, so it
            // runs after the current handler returns.
            try
            {
                if (nIndex == 2) // 전체 갤러리
                {
                    btnSegmentedControl1_SelectedImage.IsVisible = false;
                    btnSegmentedControl2_SelectedImage.IsVisible = false;
                    btnSegmentedControl3_SelectedImage.IsVisible = true;

                    lblSegmentedControl1.TextColor = Color.FromHex("#EF6B61");
                    lblSegmentedControl2.TextColor = Color.FromHex("#EF6B61");
                    lblSegmentedControl3.TextColor = Color.White;

                    // For photo missions the third segment shows the my-feed web view in tab 3;
                    // for other missions it shows the total-feed web view.
                    if (m_missionDetailLandingData.MissionCategoryCode == RenvoVio.X.Challenge.UI.Base.ChargedMissionCategoryCode.PHOTOMISSION)          // 사진 미션
                    {
                        Device.BeginInvokeOnMainThread(SetMissionDetailListMyFeedWebView);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(SetMissionDetailListTotalFeedWebView);
                    }
                }
                else if (nIndex == 1) // 나의 갤러리
                {
                    btnSegmentedControl1_SelectedImage.IsVisible = false;
                    btnSegmentedControl2_SelectedImage.IsVisible = true;
                    btnSegmentedControl3_SelectedImage.IsVisible = false;

                    lblSegmentedControl1.TextColor = Color.FromHex("#EF6B61");
                    lblSegmentedControl2.TextColor = Color.White;
                    lblSegmentedControl3.TextColor = Color.FromHex("#EF6B61");

                    // For film missions the middle segment uses the native my-feed view; for other
                    // missions it uses the my-feed web view.
                    if (m_missionDetailLandingData.MissionCategoryCode == RenvoVio.X.Challenge.UI.Base.ChargedMissionCategoryCode.FILMMISSION)          // 동영상 미션
                    {
                        Device.BeginInvokeOnMainThread(SetMissionDetailListMyFeedView);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(SetMissionDetailListMyFeedWebView);
                    }
                }
                else
                {
                    btnSegmentedControl1_SelectedImage.IsVisible = true;
                    btnSegmentedControl2_SelectedImage.IsVisible = false;
                    btnSegmentedControl3_SelectedImage.IsVisible = false;

                    lblSegmentedControl1.TextColor = Color.White;
                    lblSegmentedControl2.TextColor = Color.FromHex("#EF6B61");
                    lblSegmentedControl3.TextColor = Color.FromHex("#EF6B61");

                    Device.BeginInvokeOnMainThread(SetMissionDetailListStatusView);
                }
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
               
                SetIsLoading(false);
            }
        }

        private void SegmentedControl_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Sender must be an Image; any other type throws the cast exception, which is
                // logged.
                Image btnSegmented = (Image)sender;

                // Each segment has three tappable images (unselected, selected and blank), and all
                // three map to the same index; any unmatched image falls back to segment 0.
                if (btnSegmented.Equals(btnSegmentedControl3_UnSelectedImage) || btnSegmented.Equals(btnSegmentedControl3_SelectedImage) || btnSegmented.Equals(btnSegmentedControl3_Blank))
                {
                    this.SetSegmentedControl(2);
                }
                else if (btnSegmented.Equals(btnSegmentedControl2_UnSelectedImage) || btnSegmented.Equals(btnSegmentedControl2_SelectedImage) || btnSegmented.Equals(btnSegmentedControl2_Blank))
                {
                    this.SetSegmentedControl(1);
                }
                else
                {
                    this.SetSegmentedControl(0);
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Attached in InitData; it ignores every property change.
        /// </summary>
        private void MissionDetailListPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        // 웹뷰 오버레이 아이디 대응
        private void WebViewAlertCallback(string strJson)
        {
            try
            {
                // A string that does not parse leaves the index at 0. Example: "12" opens feed 12,
                // while "abc" or null opens feed 0. The result is passed with false.
                int nFeedIndex = 0;
                int.TryParse(strJson, out nFeedIndex);

                Device.BeginInvokeOnMainThread(() =>
                {
                    GoMissionDetailListPage(nFeedIndex, false);       // 현재 선택한 인증한 내역 상세 화면
                });
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        // 웹뷰 나의 피드 대응
        private void EvtWebViewMyFeedCallback(object sender, string e)
        {
            try
            {
                // Same parsing as above for the my-feed web view; this path passes false to
                // GoMissionDetailListPage.
                int nFeedIndex = 0;
                int.TryParse(e, out nFeedIndex);

                Device.BeginInvokeOnMainThread(() =>
                {
                    GoMissionDetailListPage(nFeedIndex, false);       // 현재 선택한 인증한 내역 상세 화면
                });
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        // 웹뷰 전체 피드 대응
        private void EvtWebViewAllFeedCallback(object sender, string e)
        {
            try
            {
                // Same parsing for the total-feed web view; only this path passes true to
                // GoMissionDetailListPage.
                int nFeedIndex = 0;
                int.TryParse(e, out nFeedIndex);

                Device.BeginInvokeOnMainThread(() =>
                {
                    GoMissionDetailListPage(nFeedIndex, true);       // 현재 선택한 인증한 내역 상세 화면
                });
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        // 프로그래스 로딩 상태 처리 함수
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // overlay is a XAML element, so it is null if this runs before
                // InitializeComponent, for example from the constructor's catch.
                if (overlay != null)
                {
                    overlay.IsVisible = bStatus;
                }
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        // 현재 선택한 인증한 내역 리스트 상세 화면
        private async void GoMissionDetailListPage(int nFeedIndex, bool bMyFeed)
        {
            try
            {
                // Only the most recent certificate page is kept, so Dispose can release only that
                // one.
                m_MissionDetailCertificatePage = null;
                // The certificate page is built with the landing model, an empty string, the
                // parsed feed index and the flag chosen by the calling callback.
                m_MissionDetailCertificatePage = new RenvoVio.X.Challenge.UI.Mission.MissionDetailCertificatePage(this.m_challengeLandingModel, "", nFeedIndex, bMyFeed);
                m_MissionDetailCertificatePage.HeaderTitle = this.Title;
                // Pushed modally without animation, and the overlay is hidden only after the push
                // completes; if the push throws, the error is logged and the overlay is left as it
                // was.
                await Navigation.PushModalAsync(m_MissionDetailCertificatePage, false);
                SetIsLoading(false);
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }
        // =========================================================================================================
        // 현황 보기
        // =========================================================================================================
        private void SetMissionDetailListStatusView()
        {
            try
            {
                // First use: the overlay is shown and construction is queued for another
                // main-thread turn, so the field stays null until that work runs. Nothing here
                // hides the overlay on success; that depends on EvtIsLoading events from the child
                // view or on a catch.
                if (m_MissionDetailListStatusView == null)
                {
                    SetIsLoading(true);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The status view gets this page, the landing model and the parsed landing
                        // data, and its close, message, loading and data events are routed to this
                        // page's handlers.
                        m_MissionDetailListStatusView = new MissionDetailListStatusView(this, m_challengeLandingModel, m_missionDetailLandingData);
                        m_MissionDetailListStatusView.evtClose += View_EvtClose;
                        m_MissionDetailListStatusView.evtMessageBox += M_MissionDetailListMyFeedView_EvtMessageBox;
                        m_MissionDetailListStatusView.EvtIsLoading += EvtIsLoading;
                        m_MissionDetailListStatusView.EvtGoWelveTraData += M_MissionDetailListMyFeedView_EvtGoWelveTraData;
                        gridContentTab1.Children.Add(m_MissionDetailListStatusView);
                    });
                }

                // Visibility switches at once, even when the view has not yet been added to
                // gridContentTab1.
                gridContentTab1.IsVisible = true;
                gridContentTab2.IsVisible = false;
                gridContentTab3.IsVisible = false;
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                
                SetIsLoading(false);
            }
        }

        // =========================================================================================================
        // 나의 피드 보기
        // =========================================================================================================
        private void SetMissionDetailListMyFeedView()
        {
            try
            {
                // Same lazy pattern as the status view, hosted in gridContentTab2; only film
                // missions reach this view.
                if (m_MissionDetailListMyFeedView == null)
                {
                    SetIsLoading(true);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        m_MissionDetailListMyFeedView = new MissionDetailListMyFeedView(this, m_challengeLandingModel, m_missionDetailLandingData);
                        m_MissionDetailListMyFeedView.evtClose += View_EvtClose;
                        m_MissionDetailListMyFeedView.evtMessageBox += M_MissionDetailListMyFeedView_EvtMessageBox;
                        m_MissionDetailListMyFeedView.EvtIsLoading += EvtIsLoading;
                        m_MissionDetailListMyFeedView.EvtGoWelveTraData += M_MissionDetailListMyFeedView_EvtGoWelveTraData;
                        gridContentTab2.Children.Add(m_MissionDetailListMyFeedView);
                    });
                }

                gridContentTab1.IsVisible = false;
                gridContentTab2.IsVisible = true;
                gridContentTab3.IsVisible = false;
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        // 인증한 내역(인바디) 상세 화면으로 이동
        private void M_MissionDetailListMyFeedView_EvtGoWelveTraData(object sender, Base.CertificateMissionWelveTra e)
        {
            // Re-raises the child's event on this page so the owner can open the detail screen.
            this.EvtGoWelveTraData?.Invoke(sender, e);
        }

        // MessageBox 전처리
        private void M_MissionDetailListMyFeedView_EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
        }

        // =========================================================================================================
        // 나의 피드 보기 (웹)
        // =========================================================================================================
        private void SetMissionDetailListMyFeedWebView()
        {
            try
            {
                // Same lazy pattern; the web view has no close or message events, only loading and
                // feed-index callbacks.
                if (m_MissionDetailListMyFeedWebView == null)
                {
                    SetIsLoading(true);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        m_MissionDetailListMyFeedWebView = new MissionDetailListMyFeedWebView(this, m_challengeLandingModel, m_missionDetailLandingData);
                        m_MissionDetailListMyFeedWebView.EvtIsLoading += EvtIsLoading;
                        m_MissionDetailListMyFeedWebView.EvtWebViewMyFeedCallback += EvtWebViewMyFeedCallback;

                        // The host grid depends on the category and must match the visibility
                        // switch below, or the view would sit in a hidden tab.
                        if (m_missionDetailLandingData.MissionCategoryCode == RenvoVio.X.Challenge.UI.Base.ChargedMissionCategoryCode.PHOTOMISSION)          // 사진 미션
                        {
                            gridContentTab3.Children.Add(m_MissionDetailListMyFeedWebView);
                        }
                        else
                        {
                            gridContentTab2.Children.Add(m_MissionDetailListMyFeedWebView);
                        }

                        // InitData is called only after the view is added to its host grid.
                        m_MissionDetailListMyFeedWebView.InitData();
                    });
                }

                // Photo missions show this view in tab 3 and the others in tab 2, consistent with
                // where it was added.
                if (m_missionDetailLandingData.MissionCategoryCode == RenvoVio.X.Challenge.UI.Base.ChargedMissionCategoryCode.PHOTOMISSION)          // 사진 미션
                {
                    this.gridContentTab1.IsVisible = false;
                    this.gridContentTab2.IsVisible = false;
                    this.gridContentTab3.IsVisible = true;
                }
                else
                {
                    this.gridContentTab1.IsVisible = false;
                    this.gridContentTab2.IsVisible = true;
                    this.gridContentTab3.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }


        // =========================================================================================================
        // 전체 갤러리 (웹)
        // =========================================================================================================
        private void SetMissionDetailListTotalFeedWebView()
        {
            try
            {
                // Same lazy pattern, always hosted in gridContentTab3, with InitData called after
                // adding it.
                if (m_MissionDetailListTotalFeedWebView == null)
                {
                    SetIsLoading(true);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        m_MissionDetailListTotalFeedWebView = new MissionDetailListTotalFeedWebView(this, m_challengeLandingModel, m_missionDetailLandingData);
                        m_MissionDetailListTotalFeedWebView.EvtIsLoading += EvtIsLoading;
                        m_MissionDetailListTotalFeedWebView.EvtWebViewAllFeedCallback += EvtWebViewAllFeedCallback;
                        gridContentTab3.Children.Add(m_MissionDetailListTotalFeedWebView);

                        m_MissionDetailListTotalFeedWebView.InitData();
                    });
                }

                this.gridContentTab1.IsVisible = false;
                this.gridContentTab2.IsVisible = false;
                this.gridContentTab3.IsVisible = true;
            }
            catch (Exception e)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        // MessageBox 전처리
        private void M_MissionDetailListTotalFeedView_EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
        }

        /// <summary>
        /// Subscribed only by the status view and the native my-feed view. It disposes the built
        /// status, my-feed and total-feed views, starts a modal pop without awaiting it, clears
        /// those fields and forces a full garbage collection.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_MissionDetailListStatusView != null)
                {
                    m_MissionDetailListStatusView.Dispose();
                }

                if (m_MissionDetailListMyFeedView != null)
                {
                    m_MissionDetailListMyFeedView.Dispose();
                }

                if (m_MissionDetailListTotalFeedWebView != null)
                {
                    m_MissionDetailListTotalFeedWebView.Dispose();
                }

                // Not awaited, so the fields are cleared and collection runs while the pop may
                // still be in progress; a failed pop is not caught by this try block.
                Navigation.PopModalAsync(false);

                m_MissionDetailListStatusView = null;
                m_MissionDetailListMyFeedView = null;
                m_MissionDetailListTotalFeedWebView = null;
                // GC.MaxGeneration asks for collection of all generations, not only the young
                // ones.
                GC.Collect(GC.MaxGeneration);
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                SetIsLoading(false);
            }
        }

        #region Dispose
        //---------------------------------------------------------------------------------------------
        // Dispose
        //---------------------------------------------------------------------------------------------
        private bool disposedValue;

        /// <summary>
        /// All cleanup is queued to the main thread, but disposedValue is set at once, so a second
        /// Dispose call queues nothing even if the first cleanup has not run yet.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (m_MissionDetailListStatusView != null)
                    {
                        m_MissionDetailListStatusView.Dispose();
                        m_MissionDetailListStatusView = null;
                    }

                    if (m_MissionDetailListMyFeedView != null)
                    {
                        m_MissionDetailListMyFeedView.Dispose();
                        m_MissionDetailListMyFeedView = null;
                    }

                    // The web views are disposed here, but their fields are not reset to null.
                    if (m_MissionDetailListMyFeedWebView != null)
                    {
                        m_MissionDetailListMyFeedWebView.Dispose();
                    }

                    if (m_MissionDetailListTotalFeedWebView != null)
                    {
                        m_MissionDetailListTotalFeedWebView.Dispose();
                    }

                    // Releases the last certificate page opened by GoMissionDetailListPage, if
                    // any.
                    if (m_MissionDetailCertificatePage != null)
                    {
                        m_MissionDetailCertificatePage.Dispose();
                        m_MissionDetailCertificatePage = null;
                    }

                    // Empties and drops the page's XAML resource dictionary.
                    if (resourceDictionary != null)
                    {
                        resourceDictionary.Clear();
                    }
                    resourceDictionary = null;

                    // Both the main grid and the overlay are passed to the shared
                    // CommonUtils.RemoveSubview helper.
                    RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(gridMainView, null);
                    RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(overlay, null);

                    GC.Collect();

                    // This static call on FormsWebView affects every FormsWebView in the app, not
                    // only the ones this page created.
                    Xam.Plugin.WebView.Abstractions.FormsWebView.RemoveAllGlobalCallbacks();
                });

                disposedValue = true;
            }
        }

        /// <summary>
        /// Public entry point. It runs the guarded cleanup once; calls after the first do nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
