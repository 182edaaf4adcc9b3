/*
 * Hosts the challenge tab screen. It builds a bottom tab bar from the shared
 * ClsInterfaceSettings.TabInfo, draws a header with the challenge icon, title, week label and
 * profile image, and hosts at most one dashboard view: InChallengeView_Premium or
 * InChallengeView_Overseas, chosen by ChallengeTypeCode. Tab taps, refresh, challenge selection or
 * start and guide changes mostly end in one dispatch: build the view for the current type if its
 * field is null, otherwise ask it to reload its dashboard. Child views and modal pages call back
 * through events that this page either handles (pushing or popping modals, the loading overlay,
 * the offline banner, the Android tab blocker) or re-raises to the host, usually as
 * evtInturruptMessage arrays led by a landing code. The challenge ID, title, icon, dates and type
 * code live in the ClsInterfaceSettings singleton, so what this page shows is whatever the last
 * handler stored there.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// WelveTra Challenge 메인 화면
    /// </summary>
    public partial class MainPage : ContentPage, IDisposable
    {
        #region 랜딩코드
        /// <summary>
        /// Landing codes are the first element of the string arrays raised through
        /// evtInturruptMessage, sometimes followed by a payload such as JSON or a flag; the host
        /// decides what each code triggers. PROFILE_BADGE is the exception: it is compared with an
        /// incoming landing model's code in ShowChallengeProfilePage and is never sent.
        /// </summary>
        private const string LANDING_CODE_CHALLENGE_PROFILE_BADGE = "CHALL_PRF_BADGE";
        private const string LANDING_CODE_CHALLENGE_SELECT_COMPLETE = "CHALL_SELECT_COMPLETE";
        private const string LANDING_CODE_CHALLENGE_SET_ISNOTVIEW_RULE = "CHALL_SET_ISNOTVIEW_RULE";
        private const string LANDING_CODE_CHALLENGE_PROFILE_CHANGE = "CHALL_PRF_CHANGE";
        private const string LANDING_CODE_CHALLENGE_LOADINGMAINVIEW = "CHALL_LOADINGMAINVIEW";
        private const string LANDING_CODE_CHALLENGE_LOADEDMAINVIEW = "CHALL_LOADEDMAINVIEW";
        private const string LANDING_CODE_CHALLENGE_CLOSE = "CHALL_CLOSE";
        private const string LANDING_CODE_CHALLENGE_NOTI = "CHALL_NOTI";
        private const string LANDING_CODE_CHALLENGE_PAGE_OPEN = "CHALL_PAGE_OPEN";

        /// <summary>
        /// Name under which WebViewAlertCallback is registered on every HybridWebView built here
        /// while the common-callback flag is set, so the web page must post to this name to reach
        /// the native handler.
        /// </summary>
        private const string COMMON_CALLBACK_NAME = "CommonWebVewCallBack";
        #endregion 랜딩코드        

        /// <summary>
        /// Height of the offline banner row (offlineviewHeight) while offline mode is on; the row
        /// is set to 0 when offline mode ends and whenever web content is shown.
        /// </summary>
        private const float OFFLINEVIEW_HIGHT = 32f;

        /// <summary>
        /// 챌린지 탭 인포
        /// </summary>
        public int ChallTabInfo
        {
            // Index into TabInfo of the challenge tab. The constructor sets it to the position of
            // the last "CHALLENGE" entry and leaves it at 0 when there is none; TabButton_Clicked
            // compares tapped indexes against it to decide between refreshing and telling the
            // host.
            get { return m_nChallTabInfo; }
            set { m_nChallTabInfo = value; }
        }

        /// <summary>
        /// Modal pages opened from this page. Each field holds the page currently pushed so that a
        /// close handler can pop it, dispose it and clear the field. MainView_EvtClose checks
        /// several of these fields in a fixed order, so a field left non-null changes which modal a
        /// later close event removes.
        /// </summary>
        PreServeyPage m_PreQuestionnairePage;
        NutritionExerciseGuidePage m_NutritionExerciseGuidePage;
        NutritionExerciseGuideIntroPage m_NutritionExerciseGuideIntroPage;
        SelectChallengeNewPage m_SelectChallengePage;
        ViewReportPage m_ViewReportPage;
        ChallengeWelveTraPage m_ChallengeWelveTraPage;
        MyMissionPage m_m_MyMissionPage;
        ChallengerProfilePage_New m_ChallengerProfilePage;
        BadgeDetailPage m_BadgeDetailPage;
        ChallengeInfoPage m_ChallengeInfoPage;

        /// <summary>
        /// The two dashboard views hosted in gridChallengeView. At most one is non-null at a time:
        /// building the overseas view removes both, building the premium view removes the overseas
        /// one, and every caller builds the premium view only when its field is null.
        /// </summary>
        InChallengeView_Premium m_InChallengeView_Premium;
        InChallengeView_Overseas m_InChallengeView_Overseas;

        #region Tabbar
        /// <summary>
        /// 메인 탭 뷰모델
        /// </summary>
        MainPageViewModel m_MainPageViewModel;
        #endregion Tabbar

        #region 웹

        /// <summary>
        /// 공통 웹뷰
        /// </summary>
        HybridWebView m_webView;

        /// <summary>
        /// 공통User 웹뷰
        /// </summary>
        CommonWebVewModel m_CommonWebVewModel;

        /// <summary>
        /// (Sub) 공통 웹뷰
        /// </summary>
        CommonWebVewPageNew m_CommonWebVewSubPage;

        #endregion 웹

        /// <summary>
        /// 공통 로딩
        /// </summary>
        public bool IsPageLoading { get; set; }

        /// <summary>
        /// Set by a child view's EvtAppUpdate. While it is true, SetChallengeInfoWebview hides the
        /// web area and returns at once. InitData and every dashboard reload or view build in this
        /// class set it back to false first, so web content is suppressed only until the next
        /// reload.
        /// </summary>
        bool m_IsAppUpdated = false;
        /// <summary>
        /// Backing field of ChallTabInfo; stays 0 until the constructor finds a "CHALLENGE" code.
        /// </summary>
        int m_nChallTabInfo = 0;

        /// <summary>
        /// Lets OnAppearing send the page-open landing code on the first appearance only.
        /// </summary>
        bool m_bIsFirstApearing = true;

        /// <summary>
        /// Times the constructor phases. Elapsed seconds are printed to the console after
        /// InitializeComponent and after InitData, then the watch is stopped; it plays no part in
        /// layout or logic.
        /// </summary>
        Stopwatch m_swProcessing;

        /// <summary>
        /// 안드로이드 바텀 클릭 방지 버튼
        /// </summary>
        Button btnTabBlank;

        #region PublicDelegate

        /// <summary>
        /// Raised only when the embedded web page sends "EXIT" to WebViewAlertCallback; with no
        /// subscriber that method pops the top modal instead.
        /// </summary>
        public event EventHandler EvtClose;

        /// <summary>
        /// 랜딩 이벤트 전송
        /// </summary>
        public event EventHandler<string[]> evtInturruptMessage;

        /// <summary>
        /// 메시지 박스 이벤트
        /// </summary>
        public event EvtMessageBox evtMessageBox;

        /// <summary>
        /// 미션 이어하기
        /// </summary>
        public event EvtMessageBox evtCheckMissionContinue;
        public event EvtMessageBox2 evtMessageBox2;

        /// <summary>
        /// 탭버튼 클릭시
        /// </summary>
        public event EventHandler<int> EvtTabClick;

        /// <summary>
        /// change Tab, TimeLine 화면으로 이동(그램, TimeLine)
        /// </summary>
        public event EventHandler<string[]> evtTimeLineLanding;

        /// <summary>
        /// 카메라, 액션시트 이벤트
        /// </summary>
        public event EventHandler<string[]> evtCameraActionSheet;

        /// <summary>
        /// 사진 삭제 이벤트
        /// </summary>
        public event EventHandler<string[]> EvtDeletePhotoActionSheet;

        /// <summary>
        /// 미션 인증룰 보지않기 체크값 변경 이벤트
        /// </summary>
        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;
        #endregion PublicDelegate

        /// <summary>
        /// 메인 페이지
        /// </summary>
        public MainPage()
        {
            // Any exception during construction is logged to the server and hides the Android tab
            // blocker if it already exists, so a failed start does not leave the bottom tabs
            // covered. The page object itself is still created.
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - MainPage()");

                #region 탭바정보 -> 까만색

                // The view model holds state for tab slots 0 to 4 (IsUse, ImageTab, TextTab for
                // each) that the bottom bar binds to; it becomes the page's BindingContext once
                // every slot has been filled.
                m_MainPageViewModel = new MainPageViewModel();

                // A missing or empty TabInfo is replaced in the shared settings, so every later
                // reader in this class sees at least one entry. The default has three slots with
                // an empty last slot: the challenge tab is then index 1, and slot 2 is hidden
                // because its code is empty.
                if (ClsInterfaceSettings.getInstance().TabInfo == null || ClsInterfaceSettings.getInstance().TabInfo.Length < 1)
                {
                    ClsInterfaceSettings.getInstance().TabInfo = new string[] { "WELVETRA", "CHALLENGE", "" };
                }

                if (ClsInterfaceSettings.getInstance().TabInfo != null && ClsInterfaceSettings.getInstance().TabInfo.Length > 0)
                {
                    // TabTotalCount takes the array length, so empty codes count as tabs too; the
                    // default array gives 3.
                    m_MainPageViewModel.TabTotalCount = ClsInterfaceSettings.getInstance().TabInfo.Length;
                    for (int i = 0; i < ClsInterfaceSettings.getInstance().TabInfo.Length; i++)
                    {
                        string str = "";
                        string strText = "";
                        // Maps each tab code to its icon file. Unknown codes, including the empty
                        // string, leave str empty. "CHALLENGE" also records its position, so if
                        // the code appears twice the later index wins.
                        switch (ClsInterfaceSettings.getInstance().TabInfo[i])
                        {
                            case "WELVETRA":
                                str = "icnewservice_accessibility_gray.png";
                                strText = AppResources.common_string_36;
                                break;
                            case "DIET_TAB":
                                str = "icnewservice_diettab_gray.png";
                                strText = "";
                                break;
                            case "CHALLENGE":
                                str = "icnewservice_runbody_red.png";
                                strText = AppResources.common_string_37;
                                m_nChallTabInfo = i;
                                break;
                            case "SMS":
                                str = "icnewservice_sms_gray.png";
                                strText = AppResources.common_string_38;
                                break;
                            case "MENU":
                                str = "icnewservice_menu_gray.png";
                                strText = AppResources.common_string_39;
                                break;
                            default:
                                break;
                        }
                        strText = "";

                        // Only slots 0 to 4 exist in the view model, so entries at index 5 or
                        // above are read but not stored here. IsUse is false for an empty code,
                        // which hides that slot's button through the IsUse bindings.
                        switch (i)
                        {
                            case 0:
                                m_MainPageViewModel.IsUse0 = !string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().TabInfo[i]);
                                m_MainPageViewModel.ImageTab0 = ImageResources.ImageResourceSource(str);
                                m_MainPageViewModel.TextTab0 = strText;
                                break;
                            case 1:
                                m_MainPageViewModel.IsUse1 = !string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().TabInfo[i]);
                                m_MainPageViewModel.ImageTab1 = ImageResources.ImageResourceSource(str);
                                m_MainPageViewModel.TextTab1 = strText;
                                break;
                            case 2:
                                m_MainPageViewModel.IsUse2 = !string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().TabInfo[i]);
                                m_MainPageViewModel.ImageTab2 = ImageResources.ImageResourceSource(str);
                                m_MainPageViewModel.TextTab2 = strText;
                                break;
                            case 3:
                                m_MainPageViewModel.IsUse3 = !string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().TabInfo[i]);
                                m_MainPageViewModel.ImageTab3 = ImageResources.ImageResourceSource(str);
                                m_MainPageViewModel.TextTab3 = strText;
                                break;
                            case 4:
                                m_MainPageViewModel.IsUse4 = !string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().TabInfo[i]);
                                m_MainPageViewModel.ImageTab4 = ImageResources.ImageResourceSource(str);
                                m_MainPageViewModel.TextTab4 = strText;
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Assigned after every tab property is set and before InitializeComponent, so the
                // first binding pass already sees the final tab state.
                BindingContext = m_MainPageViewModel;
                #endregion 탭바정보 -> 까만색

                m_swProcessing = new Stopwatch();
                if (m_swProcessing != null)
                {
                    m_swProcessing.Reset();
                    m_swProcessing.Start();
                }

                // The first reading is taken right after Start, so it is close to zero and marks
                // the baseline for the two later readings.
                double dTimer = m_swProcessing.Elapsed.TotalSeconds;
                System.Console.WriteLine("WELVETRA Xamarin Timer : MainPage() = " + dTimer.ToString("0.0#") + "s");

                // Registers the Syncfusion license before InitializeComponent, so the registration
                // comes before any control declared in the XAML is created.
                Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
                // InitializeComponent creates the named elements used throughout the class
                // (RowBottomBar, GridBottomView, gridChallengeView, gridChallengeWebView,
                // WebContent, the header labels and images, overlay); every step below that
                // touches them depends on this order.
                InitializeComponent();

                dTimer = m_swProcessing.Elapsed.TotalSeconds;
                System.Console.WriteLine("WELVETRA Xamarin Timer : MainPage() -> InitializeComponent(); = " + dTimer.ToString("0.0#") + "s");

                #region iOS 아래 바 높이 조절
                // On iOS the bottom bar row height depends on the status bar height: above 20 the
                // row becomes 34, otherwise 48. Other platforms keep the height given in XAML.
                if ("iOS" == Device.RuntimePlatform)
                {
                    if (ClsInterfaceSettings.getInstance().StatusBarHeight > 20f)
                    {
                        RowBottomBar.Height = new GridLength(34);
                    }
                    else
                    {
                        RowBottomBar.Height = new GridLength(48);
                    }
                }
                #endregion iOS 아래 바 높이 조절

                #region 화면 초기화

                // InitData is also public, so the host can call it again later; the code-built
                // bottom bar is cleared and rebuilt on every call.
                InitData();

                dTimer = m_swProcessing.Elapsed.TotalSeconds;
                System.Console.WriteLine("WELVETRA Xamarin Timer : MainPage() -> InitData(); = " + dTimer.ToString("0.0#") + "s");

                #endregion 화면 초기화

                m_swProcessing.Stop();
            }
            catch (Exception ex)
            {
                if (btnTabBlank != null)
                {
                    btnTabBlank.IsVisible = false;
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The page-open landing code is sent only on the first appearance and only if a handler is
        /// attached at that moment. The flag is cleared either way, so a handler attached after the
        /// first appearance never receives the code.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (m_bIsFirstApearing && evtInturruptMessage != null)
            {
                evtInturruptMessage(this, new string[] { LANDING_CODE_CHALLENGE_PAGE_OPEN });
            }
            m_bIsFirstApearing = false;
        }

        #region 초기화

        /// <summary>
        /// 화면 초기화
        /// </summary>
        public void InitData()
        {
            // Marks the page as loading, raises the Android tab blocker, rebuilds the bottom tab
            // bar in code when TabInfo does not have five entries, and schedules a fade-in of the
            // bar. Exceptions are logged and hide the blocker so a failure does not leave the tabs
            // unclickable.
            try
            {
                // Clearing the app-update flag lets SetChallengeInfoWebview show web content again
                // after reinitialisation.
                m_IsAppUpdated = false;
                System.Console.WriteLine("WELVETRA Xamarin - MainPage - InitData()");
                IsPageLoading = true;

                // On the first call btnTabBlank is still null, so this request does nothing; the
                // blocker built further down starts visible anyway, because a new Button is
                // visible by default.
                if ("Android" == Device.RuntimePlatform)
                {
                    EvtSetVisibleTabBlank(this, true);
                }

                #region 폰트 크기 잇기 코드
                // When DisplayWidth is not yet positive on Android, TextUtils.GetTextSize is
                // called with empty text and its result is discarded, so it runs only for whatever
                // it does inside TextUtils. The bar below divides DisplayWidth, so a width still
                // at 0 gives zero-width columns.
                if ("Android" == Device.RuntimePlatform)
                {
                    if (ClsInterfaceSettings.getInstance().DisplayWidth <= 0f)
                    {
                        TextUtils.GetTextSize("", 0, 0);
                    }
                }
                #endregion 폰트 크기 잇기 코드

                #region 하단 이미지

                // A bar with exactly five entries keeps the layout from XAML; any other count,
                // including the three-entry default, clears GridBottomView and builds one column
                // per entry in code.
                if (ClsInterfaceSettings.getInstance().TabInfo != null
                    && ClsInterfaceSettings.getInstance().TabInfo.Length != 5)
                {
                    GridBottomView.Children.Clear();
                    GridBottomView.ColumnDefinitions.Clear();

                    int nMenuCount = ClsInterfaceSettings.getInstance().TabInfo.Length;
                    // Columns share the display width equally. With DisplayWidth 360 and the
                    // three-entry default each column is 120 wide; the division is done in float,
                    // so 360 over 7 tabs gives about 51.43 rather than a truncated 51.
                    float fMenuWidth = ClsInterfaceSettings.getInstance().DisplayWidth / nMenuCount;

                    for (int i = 0; i < nMenuCount; i++)
                    {
                        GridBottomView.ColumnDefinitions.Add(new ColumnDefinition() { Width = fMenuWidth });

                        // Each cell is a one-column grid holding the icon with a transparent
                        // full-size button over it; the button is added after the image, so it is
                        // drawn above it and takes the taps.
                        Grid gridChild = new Grid();
                        gridChild.BackgroundColor = Color.Transparent;
                        gridChild.ColumnSpacing = 0;
                        gridChild.RowSpacing = 0;
                        gridChild.ColumnDefinitions.Add(new ColumnDefinition() { Width = fMenuWidth });
                        gridChild.BackgroundColor = Color.Transparent;
                        gridChild.Margin = new Thickness(0, 0, 0, 0);
                        gridChild.HorizontalOptions = LayoutOptions.FillAndExpand;

                        Image img = new Image();
                        img.WidthRequest = 24;
                        img.HeightRequest = 24;
                        img.HorizontalOptions = LayoutOptions.Center;
                        // The 24x24 icon is pinned near the top on iOS with a 7-unit top and
                        // 2-unit left margin; on other platforms it is centred vertically with no
                        // margin.
                        if ("iOS" == Device.RuntimePlatform)
                        {
                            img.Margin = new Thickness(2, 7, 0, 0);
                            img.VerticalOptions = LayoutOptions.Start;
                        }
                        else
                        {
                            img.Margin = new Thickness(0, 0, 0, 0);
                            img.VerticalOptions = LayoutOptions.Center;
                        }

                        Button btnTabbutton = new Button();
                        btnTabbutton.HorizontalOptions = LayoutOptions.FillAndExpand;
                        btnTabbutton.VerticalOptions = LayoutOptions.FillAndExpand;
                        btnTabbutton.BackgroundColor = Color.Transparent;
                        // The slot index is stored as the button's ClassId and parsed back in
                        // TabButton_Clicked to know which tab was tapped.
                        btnTabbutton.ClassId = i.ToString();
                        btnTabbutton.Clicked += TabButton_Clicked;
                        btnTabbutton.BorderWidth = 0;

                        // The ImageTabN and IsUseN bindings connect each cell to the view model
                        // filled in the constructor. A cell beyond slot 4 gets a button with no
                        // bindings, so it stays visible and has no icon.
                        switch (i)
                        {
                            case 0:
                                img.SetBinding(Image.SourceProperty, "ImageTab0");
                                btnTabbutton.SetBinding(VisualElement.IsVisibleProperty, "IsUse0");
                                break;
                            case 1:
                                img.SetBinding(Image.SourceProperty, "ImageTab1");
                                btnTabbutton.SetBinding(VisualElement.IsVisibleProperty, "IsUse1");
                                break;
                            case 2:
                                img.SetBinding(Image.SourceProperty, "ImageTab2");
                                btnTabbutton.SetBinding(VisualElement.IsVisibleProperty, "IsUse2");
                                break;
                            case 3:
                                img.SetBinding(Image.SourceProperty, "ImageTab3");
                                btnTabbutton.SetBinding(VisualElement.IsVisibleProperty, "IsUse3");
                                break;
                            case 4:
                                img.SetBinding(Image.SourceProperty, "ImageTab4");
                                btnTabbutton.SetBinding(VisualElement.IsVisibleProperty, "IsUse4");
                                break;
                            default:
                                break;
                        }

                        gridChild.Children.Add(img);
                        gridChild.Children.Add(btnTabbutton);
                        Grid.SetColumn(gridChild, i);
                        // Grid.SetColumn puts cell i in column i, matching the ColumnDefinition
                        // added for it at the top of the loop.
                        GridBottomView.Children.Add(gridChild);
                    }

                    // A half-unit line across all columns is drawn at the top of the bar in the
                    // COLOR_BACKGROUND_DEFAULT resource colour at 80% opacity.
                    Label lblTopLine = new Label();
                    lblTopLine.HorizontalOptions = LayoutOptions.Fill;
                    lblTopLine.VerticalOptions = LayoutOptions.Start;
                    lblTopLine.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_DEFAULT"];
                    lblTopLine.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                    lblTopLine.HeightRequest = 0.5;
                    lblTopLine.Opacity = 0.80f;
                    Grid.SetColumnSpan(lblTopLine, nMenuCount);
                    GridBottomView.Children.Add(lblTopLine);

                    // On Android a transparent button spanning every column is added last, so it
                    // lies above all tab buttons and swallows taps while visible. It is created
                    // once and added again after each rebuild; hiding it is left to
                    // EvtSetVisibleTabBlank.
                    if ("Android" == Device.RuntimePlatform)
                    {
                        if (btnTabBlank == null)
                        {
                            btnTabBlank = new Button();
                            btnTabBlank.HorizontalOptions = LayoutOptions.Fill;
                            btnTabBlank.VerticalOptions = LayoutOptions.Fill;
                            btnTabBlank.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth;
                            btnTabBlank.BackgroundColor = Color.Transparent;
                        }
                        Grid.SetColumnSpan(btnTabBlank, nMenuCount);
                        GridBottomView.Children.Add(btnTabBlank);
                    }
                }
                #endregion 하단 이미지

                // The fade starts 500 ms after the main thread picks up this work and animates
                // GridBottomView's opacity to 1 over one second; returning false makes the timer
                // fire once.
                Device.BeginInvokeOnMainThread(() =>
                {
                    System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfo() - pre : InitData()");
                    Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                    {
                        if (GridBottomView != null)
                        {
                            GridBottomView.FadeTo(1, 1000);
                        }
                        return false;
                    });
                });
            }
            catch (Exception ex)
            {
                if (btnTabBlank != null)
                {
                    btnTabBlank.IsVisible = false;
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 바텀 버튼 선택시
        /// </summary>
        private void TabButton_Clicked(object sender, EventArgs e)
        {
            // A tap on the challenge tab's index refreshes the current challenge in place; any
            // other index goes to the host through EvtTabClick. With the default tabs, tapping
            // index 1 calls RefreshChallenge and tapping index 0 raises EvtTabClick with 0.
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : TabButton_Clicked()");
                int nIndex = 0;
                // ClassId is the loop index written by InitData, so the parse succeeds for these
                // buttons; a value that failed to parse would leave nIndex at 0.
                int.TryParse(((Button)sender).ClassId, out nIndex);
                if (nIndex == m_nChallTabInfo)
                {
                    RefreshChallenge();
                }
                else
                {
                    if (EvtTabClick != null)
                    {
                        EvtTabClick(sender, nIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                if (btnTabBlank != null)
                {
                    btnTabBlank.IsVisible = false;
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 웹뷰로 화면 보여주기
        /// </summary>
        private void SetChallengeInfoWebview(ApplicableChallengeModel applicableChallengeModel)
        {
            // Decides what to show for an applicable-challenge model by its ViewCode. The web area
            // is hidden first and made visible again only by the MOBILE_WEB and ParentWebView
            // branches when a URL is present; DEFAULT and unlisted codes leave it hidden.
            try
            {
                // While a child view has reported an app update, no web content is shown at all,
                // whatever the model says.
                if (m_IsAppUpdated)
                {
                    if (gridChallengeWebView.IsVisible)
                    {
                        gridChallengeWebView.IsVisible = false;
                    }
                    System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfoWebview() - gridChallengeWebView IsVisible false");
                    return;
                }

                // A null model only hides the web area; nothing else on the page changes.
                if (applicableChallengeModel == null)
                {
                    gridChallengeWebView.IsVisible = false;
                    return;
                }

                System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfoWebview() - ");
                gridChallengeWebView.IsVisible = false;

                switch (applicableChallengeModel.ViewCode)
                {
                    case ChallengeViewCode.DEFAULT:
                        break;
                    case ChallengeViewCode.OutLink:
                        // IndexOf("http") == 0 accepts http and https URLs and rejects anything
                        // with leading text, such as a space. The link opens outside the app; when
                        // no challenge ID or CUID is set (empty or "0"), a close landing code
                        // follows after 1 ms, with an empty second element on iOS and "0"
                        // elsewhere.
                        if (!string.IsNullOrEmpty(applicableChallengeModel.OutLinkURL) && applicableChallengeModel.OutLinkURL.IndexOf("http") == 0)
                        {
                            // A malformed URL throws in the Uri constructor and is swallowed here,
                            // so neither the link nor the close landing code happens.
                            try
                            {
                                gridChallengeWebView.IsVisible = false;
                                Device.OpenUri(new System.Uri(applicableChallengeModel.OutLinkURL));
                                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID) || ClsInterfaceSettings.getInstance().ChallengeID.Equals("0") ||
                                    string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) || ClsInterfaceSettings.getInstance().CUID.Equals("0"))
                                {
                                    Device.StartTimer(TimeSpan.FromMilliseconds(1), () =>
                                    {
                                        if ("iOS" == Device.RuntimePlatform)
                                        {
                                            if (evtInturruptMessage != null)
                                            {
                                                evtInturruptMessage(this, new string[] { LANDING_CODE_CHALLENGE_CLOSE, "" });
                                            }
                                        }
                                        else
                                        {
                                            if (evtInturruptMessage != null)
                                            {
                                                evtInturruptMessage(this, new string[] { LANDING_CODE_CHALLENGE_CLOSE, "0" });
                                            }
                                        }
                                        return false;
                                    });
                                }
                            }
                            catch
                            {
                            }
                        }
                        break;
                    // MOBILE_WEB shows the URL in a modal CommonWebVewPageNew rather than in the
                    // embedded area; the web grid is still made visible and the offline row
                    // collapsed to 0.
                    case ChallengeViewCode.MOBILE_WEB:
                        // 새로고침 불가능상태 경우 웹으로 보기만 하는 경우
                        if (!string.IsNullOrEmpty(applicableChallengeModel.WebViewUrl))
                        {
                            gridChallengeWebView.IsVisible = true;
                            offlineviewHeight.Height = 0;

                            // Building and pushing the modal is queued on the main thread. Each
                            // call replaces m_CommonWebVewModel and m_CommonWebVewSubPage with new
                            // objects, and the sub page's EvtComplete handler pops it again.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                m_CommonWebVewModel = new CommonWebVewModel()
                                {
                                    UseCommonWebViewCallBack = true,
                                    HeaderTitle = "",
                                    WebViewCallBackName = "",
                                    PageURL = applicableChallengeModel.WebViewUrl,
                                    WebViewData = applicableChallengeModel.WebViewData,
                                };
                                if (m_CommonWebVewSubPage != null)
                                {
                                    m_CommonWebVewSubPage = null;
                                }

                                CommonWebVewModel model = m_CommonWebVewModel;
                                model.WebViewData = applicableChallengeModel.WebViewData;
                                model.PageURL = applicableChallengeModel.WebViewUrl;

                                m_CommonWebVewSubPage = new CommonWebVewPageNew(model);
                                m_CommonWebVewSubPage.EvtCallback += M_CommonWebVewSubPage_EvtCallback;
                                m_CommonWebVewSubPage.EvtComplete += M_CommonWebVewSubPage_EvtComplete;
                                await Navigation.PushModalAsync(m_CommonWebVewSubPage, false);
                            });
                        }
                        break;
                    // ParentWebView embeds the page in WebContent. When WebViewData is present it
                    // is itself JSON for an ApplicableChallengeModel, whose ChallengeName and
                    // ChallengeIconImage are copied into the settings before SetChallengeInfo
                    // redraws the header.
                    case ChallengeViewCode.ParentWebView:
                        // 뷰코드 5 모바일웹 ( 상단 + 새로고침 영역 있는 경우 )
                        if (!string.IsNullOrEmpty(applicableChallengeModel.WebViewUrl))
                        {
                            gridChallengeWebView.IsVisible = true;
                            offlineviewHeight.Height = 0;

                            if (!string.IsNullOrEmpty(applicableChallengeModel.WebViewData))
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfoWebview() - ParentWebView, WebViewData : " + applicableChallengeModel.WebViewData);
                                    ApplicableChallengeModel apModel = (ApplicableChallengeModel)JsonConvert.DeserializeObject(applicableChallengeModel.WebViewData, typeof(ApplicableChallengeModel));
                                    if (apModel != null)
                                    {
                                        ClsInterfaceSettings.getInstance().ChallengeTitle = apModel.ChallengeName;
                                        ClsInterfaceSettings.getInstance().ChallengeIconImage = apModel.ChallengeIconImage;
                                        SetChallengeInfo();
                                    }
                                });
                            }

                            // On iOS the previous web view is detached at once, before the new one
                            // is built in the queued action; on other platforms the old view stays
                            // until WebContent.Content is replaced.
                            if (m_webView != null && "iOS" == Device.RuntimePlatform)
                            {
                                m_webView = null;
                                WebContent.Content = null;
                            }

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The model is created with UseCommonWebViewCallBack true, so the
                                // first registration branch below always runs here and the page
                                // reaches WebViewAlertCallback only through COMMON_CALLBACK_NAME.
                                // The same field is read later by RECHECK messages in
                                // WebViewAlertCallback.
                                m_CommonWebVewModel = new CommonWebVewModel()
                                {
                                    UseCommonWebViewCallBack = true,
                                    HeaderTitle = "",
                                    WebViewCallBackName = "",
                                    PageURL = applicableChallengeModel.WebViewUrl,
                                    WebViewData = applicableChallengeModel.WebViewData,
                                };

                                m_webView = new HybridWebView();
                                m_webView.VerticalOptions = LayoutOptions.FillAndExpand;
                                m_webView.HorizontalOptions = LayoutOptions.FillAndExpand;
                                m_webView.BackgroundColor = Color.White;
                                m_webView.Margin = new Thickness(0, 0);

                                m_webView.Uri = applicableChallengeModel.WebViewUrl;
                                if(m_CommonWebVewModel.UseCommonWebViewCallBack)
                                {
                                    m_webView.RegisterAction(COMMON_CALLBACK_NAME, WebViewAlertCallback);
                                }
                                else if(m_CommonWebVewModel != null && !string.IsNullOrEmpty(m_CommonWebVewModel.WebViewCallBackName))
                                {
                                    m_webView.RegisterAction(m_CommonWebVewModel.WebViewCallBackName, WebViewAlertCallback);
                                }

                                // Setting WebContent.Content is what places the new web view on
                                // screen, after its URL and callback are set.
                                WebContent.Content = m_webView;
                            });
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// JSON entry point. An empty string, or JSON that deserializes to null, hides the web
        /// area; otherwise the parsed model goes through the model overload. Invalid JSON throws
        /// inside the try and is logged, leaving the web area as it was.
        /// </summary>
        public void SetChallengeInfoWebview(string strData)
        {
            try
            {
                if (string.IsNullOrEmpty(strData))
                {
                    gridChallengeWebView.IsVisible = false;
                    return;
                }

                System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfoWebview() - strData : " + strData);
                ApplicableChallengeModel applicableChallengeModel = (ApplicableChallengeModel)JsonConvert.DeserializeObject(strData, typeof(ApplicableChallengeModel));
                if (applicableChallengeModel == null)
                {
                    gridChallengeWebView.IsVisible = false;
                    return;
                }

                SetChallengeInfoWebview(applicableChallengeModel);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 프리미엄
        /// </summary>
        private void SetInChallengePremiumView()
        {
            // Builds a fresh premium dashboard view, wires its events to this page's handlers and
            // adds it to gridChallengeView. Only the overseas view is removed first; an existing
            // premium view is not, which is why every caller checks that m_InChallengeView_Premium
            // is null before calling.
            try
            {
                if (m_InChallengeView_Overseas != null)
                {
                    gridChallengeView.Children.Remove(m_InChallengeView_Overseas);
                    m_InChallengeView_Overseas = null;
                }

                // The premium view receives this page in its constructor; the overseas view is
                // built without it.
                m_InChallengeView_Premium = new InChallengeView_Premium(this);
                m_InChallengeView_Premium.evtShowPage += View_EvtShowPage;
                m_InChallengeView_Premium.evtClose += View_EvtClose;
                // evtIsLoading and EvtSetVisibleTabBlank let the child drive the loading overlay
                // and the Android tab blocker; evtChallengeInfoUpdate stores the child's title and
                // icon in the settings and triggers a dashboard reload.
                m_InChallengeView_Premium.evtIsLoading += evtIsLoading;
                m_InChallengeView_Premium.EvtSetVisibleTabBlank += EvtSetVisibleTabBlank;
                m_InChallengeView_Premium.evtChallengeInfoUpdate += InChallengePremeunView_EvtChallengeInfoUpdate;
                m_InChallengeView_Premium.evtMessageBox += View_EvtMessageBox;
                m_InChallengeView_Premium.evtMessageBox2 += View_EvtMessageBox2;
                m_InChallengeView_Premium.evtCheckMissionContinue += View_evtCheckMissionContinue;

                m_InChallengeView_Premium.evtViewReport_Clicked += ViewReport_Clicked;
                m_InChallengeView_Premium.evtAddViewWelveTra_Clicked += AddViewWelveTra_Clicked;
                m_InChallengeView_Premium.evtAddViewMission_Clicked += AddViewMission_Clicked;
                m_InChallengeView_Premium.evtGoOpenChatting_Clicked += M_InChallengeView_evtGoOpenChatting_Clicked;
                m_InChallengeView_Premium.evtGoQnA_Clicked += M_InChallengeView_Premium_EvtGoQnA_Clicked;
                m_InChallengeView_Premium.evtTimeLineLanding += M_InChallengeView_EvtTimeLineLanding;
                m_InChallengeView_Premium.EvtDeletePhotoActionSheet += M_InChallengeView_Premium_EvtDeletePhotoActionSheet;
                m_InChallengeView_Premium.EvtShowChallengeInfoPage += M_InChallengeView_Premium_EvtShowChallengeInfoPage;
                m_InChallengeView_Premium.EvtChangeIsNotViewMissionCertificateRule += M_InChallengeView_Premium_EvtChangeIsNotViewMissionCertificateRule;

                // The profile-change, loading, offline, weeks and app-update events share the same
                // handlers as the overseas view, so either view drives the header, the banner and
                // the host landing codes in the same way.
                m_InChallengeView_Premium.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;
                m_InChallengeView_Premium.EvtNativeLoadingMainView += M_InChallengeView_Premium_EvtNativeLoadingMainView;
                m_InChallengeView_Premium.EvtSetOfflineMode += EvtSetOfflineMode;
                m_InChallengeView_Premium.EvtShowOfflineMessage += EvtShowOfflineMessage;
                m_InChallengeView_Premium.EvtWeeksToday += EvtWeeksToday;
                m_InChallengeView_Premium.EvtAppUpdate += EvtAppUpdate;

                // The view is added before m_IsAppUpdated is cleared and before InitData is
                // queued, so InitData runs with the view already in the tree.
                gridChallengeView.Children.Add(m_InChallengeView_Premium);
                m_IsAppUpdated = false;
                // InitData is queued on the main thread, so it runs after this method and its
                // caller have returned.
                Device.BeginInvokeOnMainThread(m_InChallengeView_Premium.InitData);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 프로필 버튼 클릭
        /// </summary>
        private void ProfileButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Offline, only the offline alert is shown; online the profile page opens without
                // a landing model, so its badge activity handler is not attached.
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }

                ShowChallengeProfilePage(null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Noti 버튼 클릭
        /// </summary>
        private void NotiOnButton_Clicked(object sender, EventArgs e)
        {
            // Same offline check as the profile button; online the host receives the noti landing
            // code with the tapped element as sender.
            try
            {
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }

                if (evtInturruptMessage != null)
                {
                    evtInturruptMessage(sender, new string[] { LANDING_CODE_CHALLENGE_NOTI });
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 뱃지 온오프
        /// </summary>
        /// <param name="bIsON"></param>
        public void SetBadgeImageON(bool bIsON)
        {
            // Switches the noti icon between the "on" and plain images, but only while GridNotiOn
            // is visible; when the noti area is hidden the icon is left as it is.
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : 2 SetBadgeImageON()" + bIsON.ToString());
                if (GridNotiOn.IsVisible)
                {
                    if (bIsON)
                    {
                        imgNotiOn.Source = ImageResources.ImageResourceSource("btnNotiOnBlack.png");
                    }
                    else
                    {
                        imgNotiOn.Source = ImageResources.ImageResourceSource("btnNotiBlack.png");
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 사진 삭제 액션시트
        /// </summary>
        private void M_InChallengeView_Premium_EvtDeletePhotoActionSheet(object sender, string[] e)
        {
            // Passes photo-delete requests from either dashboard view to the host unchanged.
            try
            {
                EvtDeletePhotoActionSheet.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// 로딩 시작, 종료
        /// </summary>
        private void M_InChallengeView_Premium_EvtNativeLoadingMainView(object sender, bool e)
        {
            // Maps the child's loading flag to landing codes: true sends the loading-main-view
            // code and false the loaded code, both with the child view as sender.
            try
            {
                if (e) // 로딩시작 : TRUE
                {
                    if (evtInturruptMessage != null)
                    {
                        evtInturruptMessage(sender, new string[] { LANDING_CODE_CHALLENGE_LOADINGMAINVIEW });
                    }
                }
                else // 로딩종료 : FALSE
                {
                    if (evtInturruptMessage != null)
                    {
                        evtInturruptMessage(sender, new string[] { LANDING_CODE_CHALLENGE_LOADEDMAINVIEW });
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 미션 인증룰 보지않기 체크값 변경 이벤트
        /// </summary>
        private void M_InChallengeView_Premium_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            // Sends the child's new checkbox value as the second array element after the
            // set-is-not-view-rule landing code.
            try
            {
                evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_SET_ISNOTVIEW_RULE, e });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 인포
        /// </summary>
        private void M_InChallengeView_Premium_EvtShowChallengeInfoPage(object sender, EventArgs e)
        {
            // Either dashboard view can open the challenge info page through this handler; no
            // landing model is passed.
            try
            {
                ShowChallengeInfoPage(null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #region 챌린지 종료일, 종료시 뷰
        /// <summary>
        /// 챌린지 종료 뷰로 변경
        /// </summary>
        private void SetInChallengeOverseasView()
        {
            // Replaces whatever dashboard view is present with a new overseas view. Both existing
            // views are removed from gridChallengeView and their fields cleared, so afterwards
            // only the overseas view is hosted. It gets the same handlers as the premium view and
            // its InitData is queued on the main thread.
            try
            {
                // The app-update flag is cleared before the old views are removed, so web content
                // can reappear once the new view reports again.
                m_IsAppUpdated = false;

                if (m_InChallengeView_Premium != null)
                {
                    gridChallengeView.Children.Remove(m_InChallengeView_Premium);
                    m_InChallengeView_Premium = null;
                }
                if (m_InChallengeView_Overseas != null)
                {
                    gridChallengeView.Children.Remove(m_InChallengeView_Overseas);
                    m_InChallengeView_Overseas = null;
                }

                m_InChallengeView_Overseas = new InChallengeView_Overseas();
                m_InChallengeView_Overseas.evtShowPage += View_EvtShowPage;
                m_InChallengeView_Overseas.evtClose += View_EvtClose;
                m_InChallengeView_Overseas.evtIsLoading += evtIsLoading;
                m_InChallengeView_Overseas.EvtSetVisibleTabBlank += EvtSetVisibleTabBlank;
                m_InChallengeView_Overseas.evtChallengeInfoUpdate += InChallengePremeunView_EvtChallengeInfoUpdate;
                m_InChallengeView_Overseas.evtMessageBox += View_EvtMessageBox;
                m_InChallengeView_Overseas.evtMessageBox2 += View_EvtMessageBox2;
                m_InChallengeView_Overseas.evtCheckMissionContinue += View_evtCheckMissionContinue;

                m_InChallengeView_Overseas.evtViewReport_Clicked += ViewReport_Clicked;
                m_InChallengeView_Overseas.evtAddViewWelveTra_Clicked += AddViewWelveTra_Clicked;
                m_InChallengeView_Overseas.evtAddViewMission_Clicked += AddViewMission_Clicked;
                m_InChallengeView_Overseas.evtGoOpenChatting_Clicked += M_InChallengeView_evtGoOpenChatting_Clicked;
                m_InChallengeView_Overseas.evtGoQnA_Clicked += M_InChallengeView_Premium_EvtGoQnA_Clicked;
                m_InChallengeView_Overseas.evtTimeLineLanding += M_InChallengeView_EvtTimeLineLanding;
                m_InChallengeView_Overseas.EvtDeletePhotoActionSheet += M_InChallengeView_Premium_EvtDeletePhotoActionSheet;
                m_InChallengeView_Overseas.EvtShowChallengeInfoPage += M_InChallengeView_Premium_EvtShowChallengeInfoPage;
                m_InChallengeView_Overseas.EvtChangeIsNotViewMissionCertificateRule += M_InChallengeView_Premium_EvtChangeIsNotViewMissionCertificateRule;

                m_InChallengeView_Overseas.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;
                m_InChallengeView_Overseas.EvtNativeLoadingMainView += M_InChallengeView_Premium_EvtNativeLoadingMainView;
                m_InChallengeView_Overseas.EvtSetOfflineMode += EvtSetOfflineMode;
                m_InChallengeView_Overseas.EvtShowOfflineMessage += EvtShowOfflineMessage;
                m_InChallengeView_Overseas.EvtWeeksToday += EvtWeeksToday;
                m_InChallengeView_Overseas.EvtAppUpdate += EvtAppUpdate;
                gridChallengeView.Children.Add(m_InChallengeView_Overseas);

                Device.BeginInvokeOnMainThread(m_InChallengeView_Overseas.InitData);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes camera action-sheet requests to the host unchanged.
        /// </summary>
        private void M_InChallengeView_EvtCameraActionSheet(object sender, string[] e)
        {
            try
            {
                evtCameraActionSheet.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes timeline landing requests from a dashboard view to the host; with no subscriber
        /// the request is dropped.
        /// </summary>
        private void M_InChallengeView_EvtTimeLineLanding(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes mission-continue prompts, with title, text and button names, to the host.
        /// </summary>
        private void View_evtCheckMissionContinue(string strTitle, string strMent, params string[] strButtonName)
        {
            try
            {
                evtCheckMissionContinue?.Invoke(strTitle, strMent, strButtonName);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The chat URL opens outside the app from the main thread. A malformed URL throws inside
        /// the queued action and is ignored there; the outer catch only covers queueing the action.
        /// </summary>
        private void M_InChallengeView_evtGoOpenChatting_Clicked(object sender, string url)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        Device.OpenUri(new System.Uri(url));
                    }
                    catch
                    { }
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Same handling as the chat link, used for the QnA URL from either view.
        /// </summary>
        private void M_InChallengeView_Premium_EvtGoQnA_Clicked(object sender, string url)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        Device.OpenUri(new System.Uri(url));
                    }
                    catch
                    { }
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Stores the title and icon from the dashboard model in the settings, then reloads the
        /// dashboard for the current type code: Standard and unknown codes use the premium view,
        /// Overseas the overseas view, each built first if its field is null. The header itself is
        /// redrawn only on the next SetChallengeInfo.
        /// </summary>
        private void InChallengePremeunView_EvtChallengeInfoUpdate(object sender, ChallengeDashboardV2Model e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : InChallengePremeunView_EvtChallengeInfoUpdate()");

                ClsInterfaceSettings.getInstance().ChallengeTitle = e.ChallengeName;
                ClsInterfaceSettings.getInstance().ChallengeIconImage = e.ChallengeIconImage;

                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Standard:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                // Passing false here matches the other reload paths; only
                                // reloadChallengeMainDash passes true.
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                    case CHALLENGE_TYPE.Overseas:
                        {
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Overseas.GetDashboardData(false);
                            }
                        }
                        break;
                    default:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Unlike the handler above, this variant also stores the challenge ID and triggers no
        /// reload or header redraw.
        /// </summary>
        private void InChallengeView_EvtChallengeInfoUpdate(object sender, ChallengeDashboardV2Model e)
        {
            try
            {
                ClsInterfaceSettings.getInstance().ChallengeID = e.ChallengeID;
                ClsInterfaceSettings.getInstance().ChallengeTitle = e.ChallengeName;
                ClsInterfaceSettings.getInstance().ChallengeIconImage = e.ChallengeIconImage;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion 챌린지 종료일, 종료시 뷰

        /// <summary>
        /// Opens the challenge selection page as a modal. The loading code is sent before the push
        /// and the loaded code 0.5 s after it, or at once in the catch block, so a loading code is
        /// followed by a loaded one on both the normal and the failure path.
        /// </summary>
        public void ChangeChallengeView_Clicked(object sender, EventArgs e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - ChangeChallengeView_Clicked(MainPage) UID = " + ClsInterfaceSettings.getInstance().UID);
                if (GetCheckOfflineView())
                {
                    EvtShowOfflineMessage(this, null);
                    return;
                }

                // Offline taps return before this point, so no loading code is sent for them.
                evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_LOADINGMAINVIEW });

                // Any previous selection page is disposed before the new one takes its field.
                if (m_SelectChallengePage != null)
                    m_SelectChallengePage.Dispose();
                m_SelectChallengePage = new SelectChallengeNewPage();
                m_SelectChallengePage.evtChangeChallengeID += selectChallengePage_evtChangeChallengeID;
                m_SelectChallengePage.evtClose += MainView_EvtClose;
                m_SelectChallengePage.evtChallengeStart += SelectChallengePage_EvtChallengeStart;
                m_SelectChallengePage.EvtTimeLineLanding += M_SelectChallengePage_EvtTimeLineLanding;
                m_SelectChallengePage.EvtChallengeTabWebView += M_SelectChallengePage_EvtChallengeTabWebView;

                // The push is not awaited; the 0.5 s timer, not the page appearing, ends the
                // loading state seen by the host.
                Navigation.PushModalAsync(m_SelectChallengePage, false);
                Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                {
                    evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_LOADEDMAINVIEW });
                    return false;
                });
            }
            catch (Exception ex)
            {
                evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_LOADEDMAINVIEW });

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Handles a challenge picked on the selection page that should show as a parent web view;
        /// other view codes are ignored. It stores name, icon and any non-empty dates, tells the
        /// host with the select-complete code and the model as JSON, redraws the header, shows the
        /// web content and finally disposes and pops the selection page.
        /// </summary>
        private void M_SelectChallengePage_EvtChallengeTabWebView(object sender, ApplicableChallengeModel e)
        {
            try
            {
                if(e.ViewCode != ChallengeViewCode.ParentWebView)
                {
                    return;
                }

                ClsInterfaceSettings.getInstance().ChallengeTitle = e.ChallengeName;
                ClsInterfaceSettings.getInstance().ChallengeIconImage = e.ChallengeIconImage;

                // Empty dates keep the values already in the settings instead of clearing them.
                if(!string.IsNullOrEmpty(e.ChallengeStartDate))
                {
                    ClsInterfaceSettings.getInstance().ChallengeStartDate = e.ChallengeStartDate;
                }
                if(!string.IsNullOrEmpty(e.ChallengeEndDate))
                {
                    ClsInterfaceSettings.getInstance().ChallengeEndDate = e.ChallengeEndDate;
                }

                // The whole model is serialized, so the host receives the same data the selection
                // page sent.
                string strResult = JsonConvert.SerializeObject(e);
                evtInturruptMessage?.Invoke(this, new string[] { LANDING_CODE_CHALLENGE_SELECT_COMPLETE, strResult });
                SetChallengeInfo();
                // SetChallengeInfoWebview runs before the selection page is popped, so the
                // embedded web view is built while the modal is still on top.
                SetChallengeInfoWebview(e);

                if (m_SelectChallengePage != null)
                {
                    m_SelectChallengePage.Dispose();
                    Navigation.PopModalAsync(false);
                    m_SelectChallengePage = null;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes timeline landing requests from the selection page to the host.
        /// </summary>
        private void M_SelectChallengePage_EvtTimeLineLanding(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void Network_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A null landing model is ignored; otherwise its strData goes to the JSON overload of
        /// SetChallengeInfoWebview.
        /// </summary>
        public void ChangeChallengeViewLanding(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : ChangeChallengeViewLanding() ");

                if (challengeLandingModel == null)
                {
                    return;
                }
                SetChallengeInfoWebview(challengeLandingModel.strData);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Only the premium view handles this landing; with the overseas view active or no view
        /// built, the call does nothing.
        /// </summary>
        public void WelveTraChangeViewLanding(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.ShowTotalWelveTraChangePage(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 미션 인증룰 비동의 경우 인증룰 페이지 보여주기
        /// </summary>
        public void GoMissionCertificateRulePage(ChallengeLandingModel challengeLandingModel)
        {
            // Premium-only forwarding, like the WelveTra landing above.
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.GoMissionCertificateRulePage(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void MissionCertificateCheckboxWebview(ChallengeLandingModel challengeLandingModel)
        {
            // Premium-only forwarding of the mission certificate checkbox landing.
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.MissionCertificateCheckboxWebview(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Delivers a captured image path to every receiver that currently exists: the premium
        /// view, the profile page and the WelveTra page, so more than one can receive the same
        /// image. The Android tab blocker goes up first; on failure it is scheduled to drop after
        /// 1.5 s.
        /// </summary>
        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                if ("Android" == Device.RuntimePlatform)
                {
                    EvtSetVisibleTabBlank(this, true);
                }

                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.SetCapturedImage(strLandingData, strPath);
                }
                if (m_ChallengerProfilePage != null)
                {
                    m_ChallengerProfilePage.SetCapturedImage(strLandingData, strPath);
                }
                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage.SetCapturedImage(strLandingData, strPath);
                }
            }
            catch (Exception ex)
            {
                EvtSetVisibleTabBlank(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Chooses between the guide intro page and the guide page. With landing data, the JSON's
        /// IsFirst selects the intro page, while data that parses to null or has IsFirst false
        /// opens the guide page. Without data, a non-empty GuideNoMessage is shown instead and
        /// nothing opens; an empty message also leads to the guide page.
        /// </summary>
        public void ChangeGuideViewLanding(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                #region 가이드뷰로 변경
                bool bIsFirst = false;
                ChallengeGuideLandingData tempLandingData = null;
                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    tempLandingData = (ChallengeGuideLandingData)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(ChallengeGuideLandingData));
                    if (tempLandingData != null)
                    {
                        bIsFirst = tempLandingData.IsFirst;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().GuideNoMessage))
                    {
                        // The message uses one button labelled with common_string_1 and returns
                        // before any page is built.
                        evtMessageBox.Invoke("", ClsInterfaceSettings.getInstance().GuideNoMessage, new string[] { AppResources.common_string_1 });
                        return;
                    }
                }

                if (bIsFirst)
                {
                    if (m_NutritionExerciseGuideIntroPage != null)
                    {
                        m_NutritionExerciseGuideIntroPage = null;
                    }

                    // The intro page receives the parsed landing data; its EvtChangeGuide handler
                    // later swaps it for the guide page.
                    m_NutritionExerciseGuideIntroPage = new NutritionExerciseGuideIntroPage(tempLandingData);
                    m_NutritionExerciseGuideIntroPage.EvtClose += MainView_EvtClose;
                    m_NutritionExerciseGuideIntroPage.EvtChangeGuide += M_NutritionExerciseGuideIntroPage_EvtChangeGuide;
                    Navigation.PushModalAsync(m_NutritionExerciseGuideIntroPage, false);
                }
                else
                {
                    // The guide page is built without landing data and closes through
                    // MainView_EvtClose, which checks it first.
                    m_NutritionExerciseGuidePage = new NutritionExerciseGuidePage();
                    m_NutritionExerciseGuidePage.evtClose += MainView_EvtClose;
                    Navigation.PushModalAsync(m_NutritionExerciseGuidePage, false);
                }
                #endregion 가이드뷰로 변경
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Runs when the intro page asks to switch to the guide: it pops the intro page, reloads
        /// the dashboard for the current type code and, 0.5 s later, pushes the guide page, so the
        /// guide appears after the pop and the reload request.
        /// </summary>
        private void M_NutritionExerciseGuideIntroPage_EvtChangeGuide(object sender, EventArgs e)
        {
            System.Console.WriteLine("WELVETRA Xamarin : M_NutritionExerciseGuideIntroPage_EvtChangeGuide()");
            if (m_NutritionExerciseGuideIntroPage != null)
            {
                Navigation.PopModalAsync(false);
                m_NutritionExerciseGuideIntroPage = null;
            }

            switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
            {
                case CHALLENGE_TYPE.Standard:
                    {
                        if (m_InChallengeView_Premium == null)
                        {
                            SetInChallengePremiumView();
                        }
                        else
                        {
                            m_IsAppUpdated = false;
                            m_InChallengeView_Premium.GetDashboardData(false);
                        }
                    }
                    break;
                case CHALLENGE_TYPE.Overseas:
                    {
                        if (m_InChallengeView_Overseas == null)
                        {
                            SetInChallengeOverseasView();
                        }
                        else
                        {
                            m_IsAppUpdated = false;
                            m_InChallengeView_Overseas.GetDashboardData(false);
                        }
                    }
                    break;
                default:
                    {
                        if (m_InChallengeView_Premium == null)
                        {
                            SetInChallengePremiumView();
                        }
                        else
                        {
                            m_IsAppUpdated = false;
                            m_InChallengeView_Premium.GetDashboardData(false);
                        }
                    }
                    break;
            }

            // Returning false makes the timer fire once, so one guide page is pushed per change
            // request.
            Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
            {
                m_NutritionExerciseGuidePage = new NutritionExerciseGuidePage();
                m_NutritionExerciseGuidePage.evtClose += MainView_EvtClose;
                Navigation.PushModalAsync(m_NutritionExerciseGuidePage, false);
                return false;
            });
        }

        public void goMissionLibrary()
        {
        }
        #region 미션 풀기
        /// <summary>
        /// 미션 풀기
        /// </summary>
        public void reloadChallengeMainDash()
        {
            // Redraws the header and then reloads the dashboard for the current type code; unlike
            // the other reload paths it passes true to GetDashboardData.
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfo() - pre : reloadChallengeMainDash()");
                SetChallengeInfo();

                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Standard:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(true);
                            }
                        }
                        break;
                    case CHALLENGE_TYPE.Overseas:
                        {
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Overseas.GetDashboardData(true);
                            }
                        }
                        break;
                    default:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(true);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 새로고침
        /// </summary>
        public void RefreshChallenge()
        {
            // Refresh from tapping the challenge tab. Android raises the tab blocker first. A
            // missing view is built; an existing view runs its own RefreshChallenge when online,
            // but while offline only reloads through GetDashboardData(false) and this method
            // returns early.
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : RefreshChallenge() - MainPage");
                if("Android" == Device.RuntimePlatform)
                {
                    EvtSetVisibleTabBlank(this, true);
                }
                IsPageLoading = true;
                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        {
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                // GetCheckOfflineView also turns the offline banner on when the
                                // device has no connection, so an offline tap shows the banner
                                // before the reload is requested.
                                if (GetCheckOfflineView())
                                {
                                    m_IsAppUpdated = false;
                                    m_InChallengeView_Overseas.GetDashboardData(false);
                                    return;
                                }
                                m_IsAppUpdated = false;
                                m_InChallengeView_Overseas.RefreshChallenge();
                            }
                        }
                        break;
                    case CHALLENGE_TYPE.Standard:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                if (GetCheckOfflineView())
                                {
                                    m_IsAppUpdated = false;
                                    m_InChallengeView_Premium.GetDashboardData(false);
                                    return;
                                }
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.RefreshChallenge();
                            }
                        }
                        break;
                    // Unknown type codes only lower the blocker on refresh, unlike the other
                    // handlers, which fall back to the standard view.
                    default:
                        {
                            EvtSetVisibleTabBlank(this, false);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                if (btnTabBlank != null)
                {
                    btnTabBlank.IsVisible = false;
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 신청
        /// </summary>
        private void SelectChallengePage_EvtChallengeStart(object sender, ChallengeInfoModel e)
        {
            // Two nested one-shot timers of 0.1 s: the first disposes and pops the selection page,
            // the second starts the chosen challenge, so ChallengeStart runs about 0.2 s after the
            // event and after the pop has been requested.
            try
            {
                Device.StartTimer(TimeSpan.FromSeconds(0.1), () =>
                {
                    if (m_SelectChallengePage != null)
                    {
                        m_SelectChallengePage.Dispose();
                        Navigation.PopModalAsync(false);
                        m_SelectChallengePage = null;
                    }
                    Device.StartTimer(TimeSpan.FromSeconds(0.1), () =>
                    {
                        ChallengeStart(e);
                        return false;
                    });
                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 시작(미션풀기, 챌린지 신청 공통)
        /// </summary>
        private void ChallengeStart(ChallengeInfoModel e)
        {
            // Makes the chosen challenge current. Its ID goes into both the shared settings and
            // Settings.GeneralSettingsChallengeID, its title, type code and icon into the
            // settings, and non-empty dates replace the stored ones. The host then gets the
            // select-complete code with the model as JSON, the header is redrawn, and the
            // dashboard is built or reloaded for the new type.
            try
            {
                IsPageLoading = true;

                #region 클래스에 챌린지 스타일정보 삽입
                ClsInterfaceSettings.getInstance().ChallengeID = e.ChallengeID;
                Settings.GeneralSettingsChallengeID = e.ChallengeID;
                ClsInterfaceSettings.getInstance().ChallengeTitle = e.ChallengeName;
                // The type code is written before the switch below, so the dispatch follows the
                // new challenge. Example: moving from a Standard challenge to an Overseas one
                // builds the overseas view, which also removes the premium view.
                ClsInterfaceSettings.getInstance().ChallengeTypeCode = e.ChallengeTypeCode;
                ClsInterfaceSettings.getInstance().ChallengeIconImage = e.ChallengeIconImage;

                if (!string.IsNullOrEmpty(e.ChallengeStartDate))
                {
                    ClsInterfaceSettings.getInstance().ChallengeStartDate = e.ChallengeStartDate;
                }
                if (!string.IsNullOrEmpty(e.ChallengeEndDate))
                {
                    ClsInterfaceSettings.getInstance().ChallengeEndDate = e.ChallengeEndDate;
                }

                // The whole model is serialized for the host, including values the settings did
                // not take, such as empty dates.
                string strResult = JsonConvert.SerializeObject(e);
                if (evtInturruptMessage != null)
                {
                    evtInturruptMessage(this, new string[] { LANDING_CODE_CHALLENGE_SELECT_COMPLETE, strResult });
                }
                #endregion 클래스에 챌린지 스타일정보 삽입

                System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfo() - pre : ChallengeStart()");
                SetChallengeInfo();

                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        {
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Overseas.GetDashboardData(false);
                            }
                        }
                        break;
                    case CHALLENGE_TYPE.Standard:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                    default:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region 프로필 화면
        /// <summary>
        /// 프로필 화면
        /// </summary>
        public void ShowChallengeProfilePage(ChallengeLandingModel challengeLandingModel)
        {
            // Builds a new profile page for the current CUID on every call and pushes it. The
            // badge activity handler is attached only when the landing code equals the
            // profile-badge code, so only that entry path reacts to evtIsActivity.
            try
            {
                ClsChallengeProfile model = new ClsChallengeProfile();
                model.CUID = ClsInterfaceSettings.getInstance().CUID;

                if (m_ChallengerProfilePage != null)
                {
                    m_ChallengerProfilePage = null;
                }

                if (model == null)
                {
                    return;
                }

                if (m_ChallengerProfilePage == null)
                {
                    m_ChallengerProfilePage = new ChallengerProfilePage_New(model);
                    m_ChallengerProfilePage.evtClose += MainView_EvtChallengeProfileClose;
                    m_ChallengerProfilePage.EvtTakePhoto += M_ChallengerProfilePage_EvtTakePhoto;
                    m_ChallengerProfilePage.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;
                    if (challengeLandingModel != null)
                    {
                        if (challengeLandingModel.strLandingCode == LANDING_CODE_CHALLENGE_PROFILE_BADGE)
                        {
                            m_ChallengerProfilePage.evtIsActivity += M_ChallengerProfilePage_EvtIsActivity;
                        }
                    }
                }

                // The push is not awaited; MainView_EvtChallengeProfileClose disposes and pops the
                // page later.
                Navigation.PushModalAsync(m_ChallengerProfilePage, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Profile changes from the profile page or either dashboard view are reported to the host
        /// with the profile-change code; this page redraws nothing itself.
        /// </summary>
        private void M_ChallengerProfilePage_EvtChangedProfile(object sender, bool e)
        {
            try
            {
                if (evtInturruptMessage != null)
                {
                    evtInturruptMessage(sender, new string[] { LANDING_CODE_CHALLENGE_PROFILE_CHANGE });
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion 프로필 화면

        /// <summary>
        /// 퍼스널 촬영이미지
        /// </summary>
        private void M_ChallengerProfilePage_EvtTakePhoto(object sender, string[] e)
        {
            // Photo requests from the profile page reach the host as timeline landings.
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 퍼스널 뱃지 차감
        /// </summary>
        private void M_ChallengerProfilePage_EvtIsActivity(object sender, bool e)
        {
            // When the profile page reports activity as true it is asked to show the badge
            // landing; false is ignored.
            try
            {
                if (e)
                {
                    m_ChallengerProfilePage.AddViewBadgeLanding();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region 챌린지 인포
        /// <summary>
        /// 챌린지 인포
        /// </summary>
        public void ShowChallengeInfoPage(ChallengeLandingModel challengeLandingModel)
        {
            // Pushes a new info page on every call; its close event disposes and pops it and
            // clears the field.
            try
            {
                if (m_ChallengeInfoPage != null)
                {
                    m_ChallengeInfoPage = null;
                }
                m_ChallengeInfoPage = new ChallengeInfoPage();
                m_ChallengeInfoPage.evtClose += M_ChallengeInfoPage_EvtClose;

                Navigation.PushModalAsync(m_ChallengeInfoPage, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Disposes before popping, then clears the field, so a second close event finds null and
        /// does nothing.
        /// </summary>
        private void M_ChallengeInfoPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_ChallengeInfoPage != null)
                {
                    m_ChallengeInfoPage.Dispose();
                    Navigation.PopModalAsync(false);
                    m_ChallengeInfoPage = null;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion 챌린지 인포

        #region 뱃지 상세
        /// <summary>
        /// 뱃지 상세
        /// </summary>
        public void ShowBadgeDetail(ChallengeLandingModel challengeLandingModel)
        {
            // Each call builds a badge page from the landing model and pushes it; its close
            // handler disposes it, pops the top modal and clears the field.
            try
            {
                m_BadgeDetailPage = new BadgeDetailPage(challengeLandingModel);
                m_BadgeDetailPage.evtClose += M_BadgeDetailPage_EvtClose;

                Navigation.PushModalAsync(m_BadgeDetailPage, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_BadgeDetailPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                m_BadgeDetailPage.Dispose();
                Navigation.PopModalAsync(false);
                m_BadgeDetailPage = null;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion 뱃지 상세

        /// <summary>
        /// 닫기 버튼
        /// </summary>
        private void MainView_EvtChallengeProfileClose(object sender, bool e)
        {
            // The profile page is disposed, popped and cleared only if still held, so a repeated
            // close does nothing.
            try
            {
                if (m_ChallengerProfilePage != null)
                {
                    m_ChallengerProfilePage.Dispose();
                    Navigation.PopModalAsync(false);
                    m_ChallengerProfilePage = null;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 선택
        /// </summary>
        public void ShowSelectChallengePage()
        {
        }

        /// <summary>
        /// 챌린지 선택 완료
        /// </summary>
        /// <param name="challengeLandingModel"></param>
        public void SetChangeChallengeID(ChallengeLandingModel challengeLandingModel)
        {
        }

        /// <summary>
        /// Handles a challenge ID chosen on the selection page. It first closes one modal through
        /// MainView_EvtClose, which is the selection page unless a guide or questionnaire page is
        /// still held. A model with a non-empty ChallengeID is reported with the raw JSON;
        /// otherwise the host gets the close code after 1 ms and nothing else happens.
        /// </summary>
        private void selectChallengePage_evtChangeChallengeID(object sender, string strData)
        {
            try
            {
                IsPageLoading = true;
                MainView_EvtClose(this, null);

                ChallengeInfoModel model = (ChallengeInfoModel)JsonConvert.DeserializeObject(strData, typeof(ChallengeInfoModel));
                if (model != null && !string.IsNullOrEmpty(model.ChallengeID))
                {
                    if (evtInturruptMessage != null)
                    {
                        evtInturruptMessage(sender, new string[] { LANDING_CODE_CHALLENGE_SELECT_COMPLETE, strData });
                    }
                }
                else
                {
                    // The close code carries an empty second element on iOS and "0" elsewhere, the
                    // same as the OutLink path in SetChallengeInfoWebview.
                    Device.StartTimer(TimeSpan.FromMilliseconds(1), () =>
                    {
                        if ("iOS" == Device.RuntimePlatform)
                        {
                            if (evtInturruptMessage != null)
                            {
                                evtInturruptMessage(sender, new string[] { LANDING_CODE_CHALLENGE_CLOSE, "" });
                            }
                        }
                        else
                        {
                            if (evtInturruptMessage != null)
                            {
                                evtInturruptMessage(sender, new string[] { LANDING_CODE_CHALLENGE_CLOSE, "0" });
                            }
                        }
                        return false;
                    });
                    return;
                }

                // The parsed model is not copied into ClsInterfaceSettings here, so the header and
                // the type-code switch use whatever the settings already hold.
                System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfo() - pre : selectChallengePage_evtChangeChallengeID()");
                SetChallengeInfo();
                // The web area is hidden because a native dashboard is shown for the chosen
                // challenge.
                gridChallengeWebView.IsVisible = false;

                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        {
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Overseas.GetDashboardData(false);
                            }
                        }
                        break;
                    case CHALLENGE_TYPE.Standard:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                // Only this path calls InitDate on an existing premium view before
                                // reloading its dashboard.
                                m_InChallengeView_Premium.InitDate();
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                    default:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.InitDate();
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Redraws the header from the shared settings: challenge icon, title with widths fitted to
        /// the screen, and profile image. Image loads are queued on the main thread and finish
        /// later, while the width math runs at once using the current text of lblWeeks.
        /// </summary>
        public void SetChallengeInfo()
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - SetChallengeInfo()");

                #region 챌린지 이미지
                // The remote icon loads asynchronously; a null result falls back to the bundled
                // red icon, and a thrown error leaves the previous icon in place.
                if (!string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeIconImage))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            ImageSource source = (ImageSource)await new CommonUtils().ConverturiImageSource(ClsInterfaceSettings.getInstance().ChallengeIconImage);
                            if (source != null)
                            {
                                imgChallengIcon.Source = source;
                            }
                            else
                            {
                                imgChallengIcon.Source = ImageResources.ImageResourceSource("icchallenge_red.png");
                            }
                        }
                        catch { }
                    });
                }
                else
                {
                    imgChallengIcon.Source = ImageResources.ImageResourceSource("icchallenge_red.png");
                }
                #endregion 챌린지 이미지

                lbltopTitle.Text = ClsInterfaceSettings.getInstance().ChallengeTitle;

                #region 챌린지 사이즈
                // Fixed widths in layout units: 48 for the icon column, 24 of extra space beside
                // the title, two 32-wide buttons (64 in all) and 16 more on the right.
                int bthChallengeChangeCount = 2;
                float fGridChallengeFirst = 24;
                int nGridChallengeWidthNotGridGirdIcon = 48;
                int nBthProfileWidth = 32;
                int nBthChallengeChange = 16;
                double fWeeksWidth = 0;

                // The weeks label takes space only when it has text; on iOS 32 is added to its
                // measured width. An empty label hides GridWeeks and contributes 0.
                if (lblWeeks != null && (!string.IsNullOrEmpty(lblWeeks.Text)))
                {
                    int plusWeeksWidth = 0;
                    if ("iOS" == Device.RuntimePlatform)
                    {
                        plusWeeksWidth = 32;
                    }
                    fWeeksWidth = TextUtils.GetTextSize(lblWeeks.Text, 10000, lblWeeks.FontSize) + plusWeeksWidth;
                    GridWeeks.IsVisible = true;
                }
                else
                {
                    GridWeeks.IsVisible = false;
                }

                // The title gets what is left: DisplayWidth - 48 - 24 - 64 - 16 - weeks. With
                // DisplayWidth 360 and no weeks text that is 208; with a weeks label measured at
                // 40 on iOS it is 360 - 152 - 72 = 136.
                double fTitleLabelWidth = ClsInterfaceSettings.getInstance().DisplayWidth - nGridChallengeWidthNotGridGirdIcon - fGridChallengeFirst - (bthChallengeChangeCount * nBthProfileWidth) - nBthChallengeChange - fWeeksWidth;
                // The label is sized to the smaller of the space left and the measured title width
                // plus 12, so with 208 available a title measured at 100 gets 112, while one
                // measured at 300 is held to 208.
                double fTitleMaxWidth = TextUtils.GetTextSize(lbltopTitle.Text, 10000, lbltopTitle.FontSize) + 12;
                if(fTitleLabelWidth > fTitleMaxWidth)
                {
                    lbltopTitle.WidthRequest = fTitleMaxWidth;
                }
                else
                {
                    lbltopTitle.WidthRequest = fTitleLabelWidth;
                }

                // The three column widths always add up to DisplayWidth: 48 + (title space + 24) +
                // (64 + 16 + weeks). In the 360 example with no weeks text that is 48 + 232 + 80.
                CallinfoColWidth0.Width = nGridChallengeWidthNotGridGirdIcon;
                CallinfoColWidth1.Width = fTitleLabelWidth + fGridChallengeFirst;
                CallinfoColWidth2.Width = (bthChallengeChangeCount * nBthProfileWidth) + nBthChallengeChange + fWeeksWidth; 
                #endregion 챌린지 사이즈

                #region 프로필 이미지
                // The profile picture falls back to the default image when the URL is empty or its
                // conversion yields null.
                if (!string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ProfileImageUrl))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        ImageSource source = (ImageSource)await new CommonUtils().ConverturiImageSource(ClsInterfaceSettings.getInstance().ProfileImageUrl);
                        if (source != null)
                        {
                            imgProfile.Source = source;
                        }
                        else
                        {
                            imgProfile.Source = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
                        }
                    });
                }
                else
                {
                    imgProfile.Source = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
                }
                #endregion 프로필 이미지
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void OtherChallengeView_Clicked(object sender, EventArgs e)
        {
            try
            {
                evtMessageBox.Invoke("", "OtherChallengeView_Clicked", new string[] { "YES" });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// After a challenge entry completes, the page is marked as loading and the dashboard is
        /// built or reloaded for the current type code, with Standard and unknown codes using the
        /// premium view.
        /// </summary>
        private void M_IntroChallengeView_EvtCompleteEntryChallenge(object sender, EventArgs e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : M_IntroChallengeView_EvtCompleteEntryChallenge()");
                IsPageLoading = true;
                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        {
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Overseas.GetDashboardData(false);
                            }
                        }
                        break;
                    case CHALLENGE_TYPE.Standard:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                    default:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion 챌린지 신청 페이지

        /// <summary>
        /// Pushes a new report page titled with the current challenge title on every call;
        /// MainView_EvtClose pops and disposes it.
        /// </summary>
        private void ViewReport_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (m_ViewReportPage != null)
                    m_ViewReportPage = null;

                if (m_ViewReportPage == null)
                {
                    m_ViewReportPage = new ViewReportPage();
                    m_ViewReportPage.evtClose += MainView_EvtClose;
                    m_ViewReportPage.ChallengeName = ClsInterfaceSettings.getInstance().ChallengeTitle;
                }
                Navigation.PushModalAsync(m_ViewReportPage, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Same as the click handler, except the page is built from a landing model.
        /// </summary>
        public void ViewReport(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_ViewReportPage != null)
                    m_ViewReportPage = null;

                if (m_ViewReportPage == null)
                {
                    m_ViewReportPage = new ViewReportPage(challengeLandingModel);
                    m_ViewReportPage.evtClose += MainView_EvtClose;
                    m_ViewReportPage.ChallengeName = ClsInterfaceSettings.getInstance().ChallengeTitle;
                }
                Navigation.PushModalAsync(m_ViewReportPage, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 인바디 추가
        /// </summary>
        public void AddViewWelveTra_Clicked(object sender, int page)
        {
            // Runs from either dashboard view's WelveTra click with the page index to open; the
            // page is marked as loading and the dashboard is built or reloaded for the current
            // type code before the delayed push below.
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : AddViewWelveTra_Clicked()");
                IsPageLoading = true;
                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        {
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Overseas.GetDashboardData(false);
                            }
                        }
                        break;
                    case CHALLENGE_TYPE.Standard:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                    default:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                }

                // The WelveTra page is pushed 500 ms after the dashboard reload starts, and a new
                // page is built on every call.
                Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                {
                    if (m_ChallengeWelveTraPage != null)
                        m_ChallengeWelveTraPage = null;

                    if (m_ChallengeWelveTraPage == null)
                    {
                        m_ChallengeWelveTraPage = new ChallengeWelveTraPage(page);
                        m_ChallengeWelveTraPage.evtClose += MainView_EvtClose;
                        m_ChallengeWelveTraPage.EvtTakePhoto += M_ChallengeWelveTraPage_EvtTakePhoto;
                    }

                    // The index is given both to the constructor and through the Page property, so
                    // the pushed page carries the index of this call.
                    m_ChallengeWelveTraPage.Page = page;
                    Navigation.PushModalAsync(m_ChallengeWelveTraPage, false);

                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Photo requests from the WelveTra page reach the host as timeline landings.
        /// </summary>
        private void M_ChallengeWelveTraPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region 미션추가
        /// <summary>
        /// 미션 추가
        /// </summary>
        private void AddViewMissionPage_Clicked(object sender, EventArgs e)
        {
            try
            {
                evtMessageBox.Invoke("", "AddViewMission_Clicked", new string[] { "YES" });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 미션 추가
        /// </summary>
        private void AddViewMission_Clicked(object sender, EventArgs e)
        {
            try
            {
                evtMessageBox.Invoke("", "AddViewMission_Clicked", new string[] { "YES" });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void AddViewMission(ChallengeLandingModel challengeLandingModel)
        {
        }
        #endregion 미션추가

        #region 미션 상세
        /// <summary>
        /// 미션 리스트 상세
        /// </summary>
        public void DetailMissionPage(ChallengeLandingModel challengeLandingModel)
        {
            // Premium-only forwarding of mission detail landings.
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.MainView_DetailMissionListPage_Clicked(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion 미션 상세

        /// <summary>
        /// 미션 다이어리
        /// </summary>
        public void MissionDiaryPage(ChallengeLandingModel challengeLandingModel)
        {
        }

        /// <summary>
        /// 미션 라이브러리
        /// </summary>
        public void MissionLibraryDetailPage(ChallengeLandingModel challengeLandingModel)
        {
        }

        public void ActionSheet_Clicked(int nIndex)
        {
        }
        #endregion 미션 풀기

        /// <summary>
        /// Message box button results go to the premium view only; with the overseas view active
        /// they are not delivered anywhere.
        /// </summary>
        public void MessageBox_Clicked(object sender, int nButtonIndex)
        {
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.MessageBox_Clicked(sender, nButtonIndex);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Only one modal is closed per call, in this order of priority, and its field is cleared.
        /// The selection page is disposed before its field is cleared.
        /// </summary>
        private void MainView_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_NutritionExerciseGuidePage != null)
                {
                    // The guide page is popped and cleared without being disposed, unlike the
                    // pages further down.
                    Navigation.PopModalAsync(false);
                    m_NutritionExerciseGuidePage = null;
                }
                else if (m_NutritionExerciseGuideIntroPage != null)
                {
                    Navigation.PopModalAsync(false);
                    m_NutritionExerciseGuideIntroPage = null;
                }
                else if (m_PreQuestionnairePage != null)
                {
                    Navigation.PopModalAsync(false);
                    m_PreQuestionnairePage = null;
                }
                else if (m_SelectChallengePage != null)
                {
                    m_SelectChallengePage.Dispose();
                    Navigation.PopModalAsync(false);
                    m_SelectChallengePage = null;
                }
                else if (m_ViewReportPage != null)
                {
                    // The report and WelveTra pages are popped first and disposed afterwards, the
                    // reverse of the selection page's order.
                    Navigation.PopModalAsync(false);
                    m_ViewReportPage.Dispose();
                    m_ViewReportPage = null;
                }
                else if (m_ChallengeWelveTraPage != null)
                {
                    Navigation.PopModalAsync(false);
                    m_ChallengeWelveTraPage.Dispose();
                    m_ChallengeWelveTraPage = null;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Pushes any page a dashboard view asks for. This page keeps no reference to it, so
        /// closing it goes through View_EvtClose, which pops whatever modal is on top.
        /// </summary>
        private void View_EvtShowPage(object sender, ContentPage e)
        {
            try
            {
                Navigation.PushModalAsync(e, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Pops only the topmost modal, and only when the modal stack is not empty; the page fields
        /// held by this class are not cleared.
        /// </summary>
        public void CloseAllPage()
        {
            try
            {
                if (Navigation != null && Navigation.ModalStack != null && Navigation.ModalStack.Count > 0)
                {
                    Navigation.PopModalAsync(false);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The page argument is ignored; the top modal is popped whatever it is.
        /// </summary>
        private void View_EvtClose(object sender, ContentPage e)
        {
            try
            {
                Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The alert is not awaited, so this returns before the user answers and the chosen button
        /// is not reported back. A null or empty button list shows nothing.
        /// </summary>
        private void View_EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            try
            {
                // One button name shows a one-button alert. Two or more names show only the
                // two-button form.
                if (strButtonName != null)
                {
                    if (strButtonName.Length == 1)
                    {
                        DisplayAlert(strTitle, strMent, strButtonName[0]);
                    }
                    if (strButtonName.Length > 1)
                    {
                        DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Awaiting variant: because the awaits are inside the try, errors raised by the alert are
        /// logged here. The chosen button is still not passed on.
        /// </summary>
        private async void View_EvtMessageBox2(object sender, string strTitle, string strMent, params string[] strButtonName)
        {
            try
            {
                if (strButtonName != null)
                {
                    if (strButtonName.Length == 1)
                    {
                        await DisplayAlert(strTitle, strMent, strButtonName[0]);
                    }
                    if (strButtonName.Length > 1)
                    {
                        await DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Sets the overlay on the calling thread, unlike evtIsLoading, which queues the change on
        /// the main thread.
        /// </summary>
        public void SetIsLoading(bool e)
        {
            try
            {
                if (overlay != null)
                {
                    overlay.IsVisible = e;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 안드로이드 로딩에 따른 바텀 클릭 방지(안드로이드전용)
        /// </summary>
        /// <param name="e"></param>
        private void EvtSetVisibleTabBlank(object sender, bool e)
        {
            // Showing the blocker is immediate and hiding it waits 1.5 s, so taps stay blocked
            // briefly after loading ends. Each hide request schedules its own timer, and a show
            // request made within that window is undone when the pending timer fires. Other
            // platforms ignore both requests.
            try
            {
                if ("Android" == Device.RuntimePlatform)
                {
                    if (btnTabBlank != null)
                    {
                        if (e)
                        {
                            btnTabBlank.IsVisible = true;
                        }
                        else
                        {
                            Device.StartTimer(TimeSpan.FromMilliseconds(1500), () =>
                            {
                                if (btnTabBlank != null)
                                {
                                    btnTabBlank.IsVisible = false;
                                }
                                return false;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (btnTabBlank != null)
                {
                    btnTabBlank.IsVisible = false;
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Child views raise this; the overlay change is queued on the main thread before it
        /// touches the overlay.
        /// </summary>
        private void evtIsLoading(object sender, bool e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (overlay != null)
                    {
                        overlay.IsVisible = e;
                    }
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 챌린지 STEP(몇일)
        /// </summary>
        private void EvtWeeksToday(object sender, string e)
        {
            // Stores the day or week text from the child view, with null becoming empty, then
            // redraws the header, because the weeks label width feeds the title width calculation
            // in SetChallengeInfo.
            try
            {
                if(lblWeeks != null)
                {
                    if(string.IsNullOrEmpty(e))
                    {
                        lblWeeks.Text = "";
                    }
                    else
                    {
                        lblWeeks.Text = e;
                    }

                    System.Console.WriteLine("WELVETRA Xamarin : SetChallengeInfo() - pre : EvtWeeksToday()");
                    SetChallengeInfo();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Once a child view reports an app update, web content is hidden and stays suppressed
        /// until a reload or view build clears m_IsAppUpdated.
        /// </summary>
        private void EvtAppUpdate(object sender, EventArgs e)
        {
            try
            {
                m_IsAppUpdated = true;
                if (gridChallengeWebView.IsVisible)
                {
                    gridChallengeWebView.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 오프라인 뷰 체크
        /// </summary>
        private void EvtSetOfflineMode(object sender, bool e)
        {
            // Keeps three things in step: the banner's visibility, each existing view's
            // IsOfflineMode, and the banner row height (32 or 0). A view built later is not given
            // the current state by this method.
            try
            {
                if (gridOfflineMode != null)
                {
                    gridOfflineMode.IsVisible = e;
                    if (m_InChallengeView_Overseas != null)
                    {
                        m_InChallengeView_Overseas.IsOfflineMode = e;
                    }
                    if (m_InChallengeView_Premium != null)
                    {
                        m_InChallengeView_Premium.IsOfflineMode = e;
                    }

                    if (e)
                    {
                        offlineviewHeight.Height = OFFLINEVIEW_HIGHT;
                    }
                    else
                    {
                        offlineviewHeight.Height = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 오프라인 체크
        /// </summary>
        /// <returns></returns>
        private bool GetCheckOfflineView()
        {
            // Offline means either no connection, in which case the banner is turned on as a side
            // effect, or a banner still visible from earlier. So a connected device with the
            // banner showing counts as offline until EvtSetOfflineMode(false) runs. Any error
            // counts as online.
            try
            {
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    EvtSetOfflineMode(null, true);
                    return true;
                }

                if (gridOfflineMode != null)
                {
                    return gridOfflineMode.IsVisible;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                return false;
            }
        }

        /// <summary>
        /// Shows the offline alert with title, text and one button from AppResources; used both as
        /// a child-view event handler and called directly with a null argument.
        /// </summary>
        private void EvtShowOfflineMessage(object sender, EventArgs e)
        {
            try
            {
                DisplayAlert(AppResources.common_string_49, AppResources.common_string_50, AppResources.common_string_1);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Reloads the current view's dashboard without checking connectivity first, raising the
        /// Android blocker beforehand; an unknown type code only lowers the blocker again.
        /// </summary>
        private void OfflineModeRefresh_Clicked(object sender, EventArgs e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : OfflineModeRefresh_Clicked()");
                if ("Android" == Device.RuntimePlatform)
                {
                    EvtSetVisibleTabBlank(this, true);
                }
                IsPageLoading = true;
                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        {
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Overseas.GetDashboardData(false);
                            }
                        }
                        break;
                    case CHALLENGE_TYPE.Standard:
                        {
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_IsAppUpdated = false;
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                        }
                        break;
                    default:
                        {
                            EvtSetVisibleTabBlank(this, false);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Handles messages posted by the embedded web page. A string starting with "http" opens
        /// externally; "EXIT" in any letter case closes through EvtClose or pops the top modal;
        /// "COMPLETE" pops the top modal without animation; anything else is read as
        /// ChallengeLandingDataModel JSON whose ViewCode picks the action. Empty strings and JSON
        /// that fails to parse are ignored.
        /// </summary>
        private void WebViewAlertCallback(string strJson)
        {
            try
            {
                if (!string.IsNullOrEmpty(strJson))
                {
                    if(strJson.IndexOf("http") == 0)
                    {
                        try
                        {
                            Device.OpenUri(new System.Uri(strJson));
                        }
                        catch
                        {

                        }
                    }
                    else if(strJson.ToUpper().Equals("EXIT"))
                    {
                        try
                        {
                            if (EvtClose != null)
                            {
                                EvtClose(null, null);
                            }
                            else
                            {
                                // Called without an argument, PopModalAsync animates, unlike most
                                // pops in this class.
                                Navigation.PopModalAsync();
                            }
                        }
                        catch
                        {

                        }
                    }
                    else if(strJson.ToUpper().Equals("COMPLETE"))
                    {
                        try
                        {
                            Navigation?.PopModalAsync(false);
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        ChallengeLandingDataModel landingModel = null;

                        try
                        {
                            landingModel = (ChallengeLandingDataModel)JsonConvert.DeserializeObject(strJson, typeof(ChallengeLandingDataModel));
                        }
                        catch 
                        { }

                        if(landingModel != null)
                        {
                            // ViewCode is cast to the enum, so codes without a case fall to
                            // default and do nothing.
                            switch ((ChallengeViewCode)landingModel.ViewCode)
                            {
                                case ChallengeViewCode.DEFAULT:
                                    break;
                                case ChallengeViewCode.OutLink:
                                    // Outside links need the same "http" prefix at position 0;
                                    // open failures are swallowed.
                                    if (!string.IsNullOrEmpty(landingModel.OutLinkURL) && landingModel.OutLinkURL.IndexOf("http") == 0)
                                    {
                                        try
                                        {
                                            Device.OpenUri(new System.Uri(landingModel.OutLinkURL));
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    break;
                                // For MOBILE_WEB messages the existing m_CommonWebVewModel object
                                // is reused and overwritten with the message's title, data and URL
                                // before the new sub page is built from it, so any later reader of
                                // that field sees these values.
                                case ChallengeViewCode.MOBILE_WEB:
                                    // 새로고침 불가능상태 경우 웹으로 보기만 하는 경우
                                    if (!string.IsNullOrEmpty(landingModel.WebViewUrl))
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            if (m_CommonWebVewSubPage != null)
                                            {
                                                m_CommonWebVewSubPage = null;
                                            }

                                            CommonWebVewModel model = m_CommonWebVewModel;
                                            model.HeaderTitle = landingModel.Title;
                                            model.WebViewData = landingModel.WebViewData;
                                            model.PageURL = landingModel.WebViewUrl;

                                            m_CommonWebVewSubPage = new CommonWebVewPageNew(model);
                                            m_CommonWebVewSubPage.EvtCallback += M_CommonWebVewSubPage_EvtCallback;
                                            m_CommonWebVewSubPage.EvtComplete += M_CommonWebVewSubPage_EvtComplete;
                                            await Navigation.PushModalAsync(m_CommonWebVewSubPage, false);
                                        });
                                    }
                                    break;
                                // RECHECK replaces the embedded web view with a new HybridWebView
                                // at the given URL. Its callback registration follows the flags of
                                // the current m_CommonWebVewModel, so the new page can post back
                                // to this same method.
                                case ChallengeViewCode.RECHECK:
                                    // 웹페이지를 현재 화면 웹뷰에 보여주기
                                    if (!string.IsNullOrEmpty(landingModel.WebViewUrl))
                                    {
                                        if ("iOS" == Device.RuntimePlatform)
                                        {
                                            m_webView = null;
                                            WebContent.Content = null;
                                        }

                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            m_webView = new HybridWebView();
                                            m_webView.VerticalOptions = LayoutOptions.FillAndExpand;
                                            m_webView.HorizontalOptions = LayoutOptions.FillAndExpand;
                                            m_webView.BackgroundColor = Color.White;
                                            m_webView.Margin = new Thickness(0, 0);

                                            m_webView.Uri = landingModel.WebViewUrl;
                                            if(m_CommonWebVewModel.UseCommonWebViewCallBack)
                                            {
                                                m_webView.RegisterAction(COMMON_CALLBACK_NAME, WebViewAlertCallback);
                                            }
                                            else if(m_CommonWebVewModel != null && !string.IsNullOrEmpty(m_CommonWebVewModel.WebViewCallBackName))
                                            {
                                                m_webView.RegisterAction(m_CommonWebVewModel.WebViewCallBackName, WebViewAlertCallback);
                                            }
                                            WebContent.Content = m_webView;
                                        });
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The sub page's completion pops the top modal with animation.
        /// </summary>
        private void M_CommonWebVewSubPage_EvtComplete(object sender, bool e)
        {
            try
            {
                Navigation?.PopModalAsync();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_CommonWebVewSubPage_EvtCallback(object sender, string e)
        {
        }

        #region Dispose
        /// <summary>
        /// 중복 호출 확인 변수
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// 실제 Dispose 코드
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue is set before any cleanup, so a second call, or a call after a cleanup
            // that threw, does nothing. Child pages still held are disposed and their fields
            // cleared, the resource dictionary and gridMainView's subviews are released, and the
            // premium view is disposed last.
            if (!disposedValue)
            {
                disposedValue = true;
                try
                {
                    System.Console.WriteLine("WELVETRA Xamarin : Dispose -> MainPage()");
                    if (m_SelectChallengePage != null)
                    {
                        m_SelectChallengePage.Dispose();
                    }
                    if (m_ViewReportPage != null)
                    {
                        m_ViewReportPage.Dispose();
                    }
                    if(m_ChallengeWelveTraPage != null)
                    {
                        m_ChallengeWelveTraPage.Dispose();
                        m_ChallengeWelveTraPage = null;
                    }
                    if(m_ChallengerProfilePage != null)
                    {
                        m_ChallengerProfilePage.Dispose();
                        m_ChallengerProfilePage = null;
                    }
                    if(m_BadgeDetailPage != null)
                    {
                        m_BadgeDetailPage.Dispose();
                        m_BadgeDetailPage = null;
                    }
                    // The guide page is only dropped, not disposed, matching how MainView_EvtClose
                    // treats it.
                    if(m_NutritionExerciseGuidePage != null)
                    {
                        m_NutritionExerciseGuidePage = null;
                    }
                    if(m_NutritionExerciseGuideIntroPage != null)
                    {
                        m_NutritionExerciseGuideIntroPage.Dispose();
                        m_NutritionExerciseGuideIntroPage = null;
                    }

                    #region 자원해제
                    // The dictionary is cleared before the field is set to null, so its entries
                    // are removed even if another reference to it remains.
                    if (resourceDictionary != null)
                    {
                        resourceDictionary.Clear();
                    }
                    resourceDictionary = null;
                    CommonUtils.RemoveSubview(gridMainView, null);
                    #endregion 자원해제

                    if (m_InChallengeView_Premium != null)
                        m_InChallengeView_Premium.Dispose();

                    m_InChallengeView_Premium = null;
                    System.Console.WriteLine("WELVETRA Xamarin : Dispose -> MainPage() end");
                }
                catch (Exception ex)
                {
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
            }    
        }
        /// <summary>
        /// Dispose 호출시 그 객체가 사용하던 리소스를 해지
        /// </summary>
        public void Dispose()
        {
            // Public entry point of the cleanup above; repeated calls are no-ops after the first.
            Dispose(true);
        }
        #endregion Dispose
    }
}
