/*
 * Shows one challenger's profile page. A view model loads the profile, the challenge list and the
 * badge list and raises events that this page turns into views, while the page itself fetches
 * body-composition records from the server to draw a map and fill the goal and difference labels.
 * Whether the page shows the signed-in user or someone else is decided by comparing the profile's
 * CUID with the signed-in CUID, which switches the header buttons, the map type and the difference
 * labels. Edit, badge and badge detail pages are pushed as modals and popped through their close
 * events. The fetched records are kept so the zoom buttons can redraw the map without a new
 * request, and Dispose releases child pages and cached data once.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Interface;
using Xamarin.Forms.PlatformConfiguration;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using System.Threading.Tasks;
using System.Net.Http;
using RenvoVio.X.Base.UI;
using System.ComponentModel;
using System.Globalization;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;

namespace RenvoVio.X.Challenge.UI.Info
{
    public partial class ChallengerProfilePage : ContentPage, IDisposable
    {
        /// <summary>
        /// Endpoint name given to HttpRequestAPI as its target when the map records are requested.
        /// </summary>
        const string URL_GET_WELVETRA_MAP_DATA = "GetWelveTraMapData";

        /// <summary>
        /// Profile this page was opened for. Its CUID is compared with the signed-in user's CUID to
        /// choose between own-profile and other-profile behaviour, and it is passed on to the badge
        /// pages. Dispose sets it to null.
        /// </summary>
        public ClsChallengeProfile clsGridProfileUserInfo { get; private set; }

        /// <summary>
        /// Badges last delivered by the view model's refresh event. The badge grid uses them as its
        /// items source, and the detail page locates the tapped badge in this list by BadgeID.
        /// </summary>
        List<BadgeListModel> m_listBadge;

        /// <summary>
        /// Raised by the back button. The bool tells the listener whether the profile was saved
        /// from the edit page since the last back press.
        /// </summary>
        public event EventHandler<bool> evtClose;
        public event EventHandler<bool> evtIsActivity;
        /// <summary>
        /// Edit page that is open or was last opened. SetCapturedImage forwards photos to it and
        /// Dispose disposes it.
        /// </summary>
        private EditProfilePage m_EditProfilePage = null;
        public event EventHandler<string[]> EvtTakePhoto;

        /// <summary>
        /// Badge list page currently shown as a modal. It is disposed and cleared when it closes.
        /// </summary>
        ChallengerBadgePage m_ChallengerBadgePage = null;

        //그래프
        WelveTraMapData clsWelveTraMapData;
        /// <summary>
        /// Zoom buttons are recreated on every map redraw. These fields hold the current pair so
        /// their enabled state can be set after layout.
        /// </summary>
        Xamarin.Forms.Image btnZoomIn = null;
        Xamarin.Forms.Image btnZoomOut = null;
        /// <summary>
        /// Zoom state passed to the map control. True disables the zoom-in button and enables
        /// zoom-out.
        /// </summary>
        private bool m_bIsZoomIn = false;

        /// <summary>
        /// Last record list returned by the server, kept so a zoom tap can redraw the map without
        /// another request.
        /// </summary>
        List<ClsChallengeWelveTraDataModel> m_clsSelectedChallengeWelveTraDatas;
        ChallengerProfilePageViewModel challengerProfilePageViewModel;

        /// <summary>
        /// Set when the edit page closes after a save. It is reported through evtClose and reset on
        /// back.
        /// </summary>
        private bool m_bEditProfile = false;

        /// <summary>
        /// Guards Dispose so its cleanup runs only once.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Shows an alert without awaiting it. Two or more names give a two-button alert from the
        /// first two names, and any later names are ignored. One name gives a single-button alert,
        /// and an empty array shows nothing.
        /// </summary>
        private void EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            if (strButtonName.Length >= 2)
            {
                DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
            }
            else if (strButtonName.Length == 1)
            {
                DisplayAlert(strTitle, strMent, strButtonName[0]);
            }
        }

        /// <summary>
        /// Parameterless constructor. No view model is created and no data is loaded, so the goal
        /// labels show '-' and the difference labels '(-)' as placeholders.
        /// </summary>
        public ChallengerProfilePage()
        {
            InitializeComponent();
            lblGoalWT.Text = "-";
            lblGoalSMM.Text = "-";
            lblGoalBFM.Text = "-";
            lblGoalPBF.Text = "-";

            lblDiffWT.Text = "(-)";
            lblDiffSMM.Text = "(-)";
            lblDiffBFM.Text = "(-)";
            lblDiffPBF.Text = "(-)";
        }

        /// <summary>
        /// Builds the page for the given profile. The view model's events are attached before its
        /// web request starts, so events it raises reach this page. The constructor then sizes the
        /// map grid and starts the map data request.
        /// </summary>
        public ChallengerProfilePage(ClsChallengeProfile clsChallengeProfile)
        {
            InitializeComponent();

            this.clsGridProfileUserInfo = clsChallengeProfile;

            //이 페이지가 열린게 챌린지에 가입한 유저인지 아닌지 구분 => true : 가입하고 있는 유저 / false : 가입 미정 유저
            bool isMemberOfChallenge = false;

            // The flag is true when the profile belongs to someone other than the signed-in user.
            // That case hides the header's right-hand buttons and picks a different message for a
            // map that is not shared.
            if (ClsInterfaceSettings.getInstance().CUID != this.clsGridProfileUserInfo.CUID)
            {
                isMemberOfChallenge = true;

                pnlHeaderRight.IsVisible = false;

                lblGridClosedWelveTraMap.Text = AppResources.challenge_main_challengerprofile_8;
            }
            else
            {
                pnlHeaderRight.IsVisible = true;

                lblGridClosedWelveTraMap.Text = AppResources.challenge_main_challengerprofile_11;
            }

            challengerProfilePageViewModel = new ChallengerProfilePageViewModel(this);
            challengerProfilePageViewModel.EvtRefreshBadgeList += ChallengerProfilePageViewModel_EvtRefreshBadgeList;
            challengerProfilePageViewModel.PropertyChanged += ChallengerProfilePageViewModel_PropertyChanged;
            challengerProfilePageViewModel.evtIsActivity += ChallengerProfilePageViewModel_EvtIsActivity;
            // Starts the view model's load for this profile. Results come back through the
            // PropertyChanged and EvtRefreshBadgeList handlers below.
            challengerProfilePageViewModel.ChallengerProfilePageWebService(this.clsGridProfileUserInfo.CUID, isMemberOfChallenge);

            // Binding to the view model lets the XAML bindings read its properties. The profile
            // grid later gets its own context when the profile arrives.
            this.BindingContext = challengerProfilePageViewModel;

            // The map grid is sized first, so the async map data has a square area to draw into.
            // GetWelveTraMapData is not awaited, so the constructor returns before the data
            // arrives.
            SetWelveTraMap();

            GetWelveTraMapData();
        }

        /// <summary>
        /// Forces a full garbage collection every time the page leaves the screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Re-raises the view model's activity event to this page's listeners with the same sender
        /// and value.
        /// </summary>
        private void ChallengerProfilePageViewModel_EvtIsActivity(object sender, bool e)
        {
            if (evtIsActivity != null)
                evtIsActivity(sender, e);
        }

        /// <summary>
        /// BODY_COMPARISION(신체 비교) 뱃지 획득했는지 체크
        /// </summary>
        void RequestCheckNewBadge()
        {
            var BADGE_CODE = CheckNewBadgeViewModel.BODY_COMPOSITION;

            // The result is delivered through CheckNewBadgeViewModel_EvtCheckNewBadge, which opens
            // a detail sheet only for a non-empty list.
            CheckNewBadgeViewModel model = new CheckNewBadgeViewModel(BADGE_CODE);
            model.EvtCheckNewBadge += CheckNewBadgeViewModel_EvtCheckNewBadge;
        }

        /// <summary>
        /// BODY_COMPARISION(신체 비교) 뱃지 획득했는지 체크
        /// </summary>
        private void CheckNewBadgeViewModel_EvtCheckNewBadge(object sender, List<BadgeListModel> listBadgeInfo)
        {
            // An empty list means no new badge, so nothing is opened. Otherwise the detail page
            // gets the whole list with the flag set to true, and BadgeDetailPage_evtClose pops it
            // again.
            if (listBadgeInfo.Count > 0)
            {
                BadgeDetailPage pageCheckNewBadgeSheet = new BadgeDetailPage(listBadgeInfo, true);
                pageCheckNewBadgeSheet.evtClose += BadgeDetailPage_evtClose;

                Navigation.PushModalAsync(pageCheckNewBadgeSheet, false);
            }
        }

        /// <summary>
        /// Closes the new-badge sheet pushed above, without animation.
        /// </summary>
        private void BadgeDetailPage_evtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Rebuilds views when the view model reports one of two property names. Other property
        /// names are ignored.
        /// </summary>
        private void ChallengerProfilePageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName== "xamlChallengeListView")
            {
                // The list is rebuilt from scratch each time, so old rows are removed before the
                // new ones are added.
                pnllistView.Children.Clear();

                foreach (ChallengeListModel clsChallengeListModel in this.challengerProfilePageViewModel.xamlChallengeListView)
                {
                    
                    // Each row is a 70-high grid whose three children share one cell. Their top
                    // margins of 8, 32 and 49 stack the status label, the challenge name and the
                    // state text vertically.
                    Grid pnlList = new Grid();
                    pnlList.RowSpacing = 0;
                    pnlList.ColumnSpacing = 0;
                    pnlList.VerticalOptions = LayoutOptions.Start;
                    pnlList.Margin = new Thickness(16, 0, 0, 0);
                    pnlList.HeightRequest = 70;

                    StackLayout panelRunningList = new StackLayout();
                    panelRunningList.Margin = new Thickness(0, 8, 0, 0);
                    panelRunningList.Orientation = StackOrientation.Vertical;
                    panelRunningList.Spacing = 0;
                    panelRunningList.HorizontalOptions = LayoutOptions.FillAndExpand;
                    panelRunningList.VerticalOptions = LayoutOptions.Start;

                    BaseBorderLabel lblRunningList = new BaseBorderLabel();
                    lblRunningList.Text = clsChallengeListModel.RunningText;
                    lblRunningList.HeightRequest = 22;
                    // Running challenges get a green status label and all others a red one. Text
                    // and border use the same colour.
                    if (clsChallengeListModel.IsRunning)
                    {
                        lblRunningList.TextColorHex = "2abe93";
                        lblRunningList.BorderColorHex = "2abe93";
                    }
                    else
                    {
                        lblRunningList.TextColorHex = "f95c5c";
                        lblRunningList.BorderColorHex = "f95c5c";
                    }
                    lblRunningList.FontSize = 10;
                    
                    panelRunningList.Children.Add(lblRunningList);

                    Label lblTitle = new Label();
                    lblTitle.Margin =new Thickness(0, 32, 0, 0);
                    lblTitle.FontSize = 14;
                    lblTitle.TextColor = Color.Black;
                    lblTitle.VerticalOptions = LayoutOptions.Start;
                    lblTitle.Text = clsChallengeListModel.ChallengeName;

                    Label lblStateTitle = new Label();
                    lblStateTitle.Margin = new Thickness(0, 49, 0, 0);
                    lblStateTitle.Text = clsChallengeListModel.State;
                    lblStateTitle.TextColor = Color.Gray;
                    lblStateTitle.FontSize = 10;
                    lblStateTitle.VerticalOptions = LayoutOptions.Start;
                    lblStateTitle.HorizontalTextAlignment = TextAlignment.Start;
                    lblStateTitle.VerticalTextAlignment = TextAlignment.Start;
                    
                    pnlList.Children.Add(panelRunningList);
                    pnlList.Children.Add(lblTitle);
                    pnlList.Children.Add(lblStateTitle);

                    pnllistView.Children.Add(pnlList);
                }
            }
            else if(e.PropertyName == "xamlGridProfileUserInfo")
            {
                // Profile updates are applied on the main thread because they set image sources
                // and label texts of on-screen views.
                Device.BeginInvokeOnMainThread(() => {
                    GridProfileUserInfo.BindingContext = this.challengerProfilePageViewModel.xamlGridProfileUserInfo;
                    imgProfileImage.Source = (ImageSource)this.challengerProfilePageViewModel.xamlGridProfileUserInfo.ProfileImage;
                    lblNickName.Text = this.challengerProfilePageViewModel.xamlGridProfileUserInfo.NickName;

                    // Each ranking image is only set when its code is non-empty, so an empty code
                    // leaves whatever the image showed before.
                    if (!string.IsNullOrEmpty(this.challengerProfilePageViewModel.xamlGridProfileUserInfo.RankingCode1))
                    {
                        imgRankingCode1.Source = new CommonUtils().GetImageByURLResize(this.challengerProfilePageViewModel.xamlGridProfileUserInfo.RankingCode1, 24, 24);
                    }

                    if (!string.IsNullOrEmpty(this.challengerProfilePageViewModel.xamlGridProfileUserInfo.RankingCode2))
                    {
                        imgRankingCode2.Source = new CommonUtils().GetImageByURLResize(this.challengerProfilePageViewModel.xamlGridProfileUserInfo.RankingCode2, 24, 24);
                    }

                    if (!string.IsNullOrEmpty(this.challengerProfilePageViewModel.xamlGridProfileUserInfo.RankingCode3))
                    {
                        imgRankingCode3.Source = new CommonUtils().GetImageByURLResize(this.challengerProfilePageViewModel.xamlGridProfileUserInfo.RankingCode3, 24, 24);
                    }

                    lblGender.Text = this.challengerProfilePageViewModel.xamlGridProfileUserInfo.Gender;

                    // The sharing flag comes from the view model's profile. When the map is
                    // shared, both map grids and the goal grid are shown; otherwise only the
                    // closed-map panel is shown.
                    if (challengerProfilePageViewModel.m_ChallengeUserProfile.IsShareWelveTraMap)
                    {
                        GridOpenedWelveTraMap2.IsVisible = true;
                        GridOpenedWelveTraMap.IsVisible = true;
                        GridWelveTraGoal.IsVisible = true;
                        GridClosedWelveTraMap.IsVisible = false;
                    }
                    else
                    {
                        GridOpenedWelveTraMap2.IsVisible = false;
                        GridOpenedWelveTraMap.IsVisible = false;
                        GridWelveTraGoal.IsVisible = false;
                        GridClosedWelveTraMap.IsVisible = true;
                    }
                });
            }
        }

        /// <summary>
        /// Stores the new badge list and builds the badge grid. SetBadgeView does nothing once the
        /// grid has content, so later lists only update m_listBadge, which the detail page reads.
        /// </summary>
        private void ChallengerProfilePageViewModel_EvtRefreshBadgeList(object sender, List<BadgeListModel> listBadge)
        {
            m_listBadge = listBadge;
            SetBadgeView();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        void InitData()
        {

        }

        /// <summary>
        /// Raises evtClose with the edit flag, then clears it, so the next close reports false
        /// unless another save happens.
        /// </summary>
        void BackButton_Clicked(object sender, EventArgs e)
        {
            this.evtClose(sender, m_bEditProfile);
            m_bEditProfile = false;
        }

        /// <summary>
        /// A new edit page is created each time. If the view model or its loaded profile is null,
        /// the button does nothing.
        /// </summary>
        void EditButton_Clicked(object sender, EventArgs e)
        {
            if (m_EditProfilePage!=null)
            {
                m_EditProfilePage = null;
            }

            if(this.challengerProfilePageViewModel == null || this.challengerProfilePageViewModel.m_ChallengeUserProfile == null)
            {
                return;
            }

            m_EditProfilePage = new EditProfilePage(this.challengerProfilePageViewModel.m_ChallengeUserProfile);
            m_EditProfilePage.evtClose += EditProfilePage_EvtClose;
            m_EditProfilePage.EvtTakePhoto += M_EditProfilePage_EvtTakePhoto;
            Navigation.PushModalAsync(m_EditProfilePage, false);
        }

        /// <summary>
        /// Forwards the photo request from the edit page to this page's listeners. An exception
        /// thrown by a listener is logged to the server instead of propagating.
        /// </summary>
        private void M_EditProfilePage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                if (EvtTakePhoto != null)
                {
                    EvtTakePhoto(sender, e);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Called when the edit page closes. True means a save happened, so the flag is set and the
        /// view model reloads using the signed-in user's CUID. The edit page is disposed before the
        /// modal is popped.
        /// </summary>
        void EditProfilePage_EvtClose(object sender, bool e)
        {

            if (e)
            {
                this.m_bEditProfile = e;
                this.challengerProfilePageViewModel.ChallengerProfilePageWebService(ClsInterfaceSettings.getInstance().CUID, false);
            }

            if (m_EditProfilePage != null)
            {
                m_EditProfilePage.Dispose();
            }

            Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);
        }
        /// <summary>
        /// Opens a fresh badge list page for this profile; View_EvtClose handles its close.
        /// </summary>
        void AddViewBadge_Clicked(object sender, EventArgs e)
        {
            if (m_ChallengerBadgePage != null)
            {
                m_ChallengerBadgePage = null;
            }

            m_ChallengerBadgePage = new ChallengerBadgePage(clsGridProfileUserInfo);
            m_ChallengerBadgePage.evtClose += View_EvtClose;

            Navigation.PushModalAsync(m_ChallengerBadgePage, false);
        }

        /// <summary>
        /// Opens the badge list from code, with null sender and arguments, since the click handler
        /// uses neither.
        /// </summary>
        public void AddViewBadgeLanding()
        {
            AddViewBadge_Clicked(null, null);
        }

        void AddViewMissonStory_Clicked(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Shared close handler for the badge list page and the badge detail page. It disposes the
        /// badge list page if one is held, clears the field and pops the top modal.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_ChallengerBadgePage != null)
            {
                m_ChallengerBadgePage.Dispose();
            }

            m_ChallengerBadgePage = null;
            Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Finds the tapped badge's position in m_listBadge by BadgeID, taking the first match. If
        /// none matches, the index stays 0 and the detail page opens at the first badge. For
        /// example, with badge IDs A, B, C and a tap on C, the page opens at index 2.
        /// </summary>
        private void PnlBadgeListView_EvtGoBadgeDetailPage(object sender, BadgeListModel badgeData)
        {
            int selectedIndex = 0;
            for (int i = 0; i < m_listBadge.Count; i++)
            {
                if (badgeData.BadgeID == m_listBadge[i].BadgeID)
                {
                    selectedIndex = i;
                    break;
                }
            }

            BadgeDetailPage badgeDetailPage = new BadgeDetailPage(m_listBadge, selectedIndex, clsGridProfileUserInfo);
            badgeDetailPage.PageGUBUN = "1";

            badgeDetailPage.evtClose += View_EvtClose;
            Navigation.PushModalAsync(badgeDetailPage, false);
        }

        /// <summary>
        /// Builds the badge grid only when gridBadgeView is still empty, so it is created once per
        /// page. A non-empty list shows the grid and hides the no-badge panel; an empty list does
        /// the reverse.
        /// </summary>
        void SetBadgeView()
        {
            if (gridBadgeView.Children.Count == 0)
            {
                if (m_listBadge.Count > 0)
                {
                    // Taps on an item run ClickedGridItem with the item's model.
                    GridClickableView gridClickableView = new GridClickableView(typeof(BadgeListItemView), 4, 90)
                    {
                        ItemsSource = m_listBadge,
                        Command = new Command(ClickedGridItem)
                    };
                    gridClickableView.Margin = new Thickness(16, 20, 16, 4);

                    gridBadgeView.Children.Add(gridClickableView);

                    gridBadgeView.IsVisible = true;
                    pnlNoBadge.IsVisible = false;

                }
                else
                {
                    gridBadgeView.IsVisible = false;
                    pnlNoBadge.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// The command parameter is expected to be a BadgeListModel; the cast throws for anything
        /// else.
        /// </summary>
        private void ClickedGridItem(object item)
        {
            var model = (BadgeListModel)item;
            PnlBadgeListView_EvtGoBadgeDetailPage(item, model);
        }

        /// <summary>
        /// Makes the map grid a square of one row and one column, each as long as the display
        /// width, so the map draws into a width-by-width area.
        /// </summary>
        void SetWelveTraMap()
        {
            float Xdpi = ClsInterfaceSettings.getInstance().DisplayXdpi;
            float nPanelWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

			GridOpenedWelveTraMap.RowDefinitions = new RowDefinitionCollection()
			{
				new RowDefinition { Height = new GridLength(nPanelWidth, GridUnitType.Absolute)}
			};
			GridOpenedWelveTraMap.ColumnDefinitions = new ColumnDefinitionCollection()
			{
				new ColumnDefinition { Width = new GridLength(nPanelWidth, GridUnitType.Absolute) }
			};
        }

        /// <summary>
        /// Builds the form fields for the map request. These are the profile's CUID, which need not
        /// be the signed-in user's, the current challenge, the language and country settings, and
        /// app and device details.
        /// </summary>
        void GetWelveTraMapData()
        {
            HttpContent content = new FormUrlEncodedContent(new[]
           {
                new KeyValuePair<string, string>("CUID", this.clsGridProfileUserInfo.CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("LanguageCode",  RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            // The returned task is not awaited, so this method returns before the response
            // arrives, and any exception stays inside the task.
            GetWelveTraMapData(content);
        }

        /// <summary>
        /// Posts the form to the map endpoint. On success it turns the response into records, keeps
        /// them for zoom redraws, draws the map and fills the goal labels. A failed response
        /// changes nothing, and the result is always 0.
        /// </summary>
        async Task<int> GetWelveTraMapData(HttpContent httpContent)
        {
            RenvoVio.X.Base.Network.Network _Network = new RenvoVio.X.Base.Network.Network();
            string target = URL_GET_WELVETRA_MAP_DATA;
            ResponseCode result = await _Network.HttpRequestAPI(target, httpContent, "challenge_v3", 10000);

            if (result.IsSuccess)
            {
                // Serializing result.Data and deserializing it again converts whatever object the
                // response holds into a typed list of records.
                List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas = (JsonConvert.DeserializeObject(JsonConvert.SerializeObject(result.Data), typeof(List<ClsChallengeWelveTraDataModel>))) as List<ClsChallengeWelveTraDataModel>;
                m_clsSelectedChallengeWelveTraDatas = clsChallengeWelveTraDatas;
                SetWelveTraMap(clsChallengeWelveTraDatas);
                SetChallengeGoalDiff(clsChallengeWelveTraDatas);
            }
            return 0;
        }

        /// <summary>
        /// Redraws the map from the given records. The map data object is only built on the first
        /// call, so zoom redraws reuse it and only the zoom state changes.
        /// </summary>
        void SetWelveTraMap(List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas)
        {
            MakeWelveTraMapData(clsChallengeWelveTraDatas);

            GridOpenedWelveTraMap.Children.Clear();
            StackLayoutOpenedWelveTraMap.Children.Clear();
            GridOpenedWelveTraMap2.Children.Clear();

            float Xdpi = ClsInterfaceSettings.getInstance().DisplayXdpi;

            ClsWelveTraMap vClsWelveTraMap;
            // Another user's profile uses the OTHPERSON map type and the signed-in user's own
            // profile uses MAIN. Every other argument is the same in both cases.
            if (ClsInterfaceSettings.getInstance().CUID != this.clsGridProfileUserInfo.CUID)
            {
                vClsWelveTraMap = new ClsWelveTraMap(ClsWelveTraMap.MapType.OTHPERSON, clsWelveTraMapData, Xdpi, m_bIsZoomIn, false, 720, "", true);
            }
            else
            {
                vClsWelveTraMap = new ClsWelveTraMap(ClsWelveTraMap.MapType.MAIN, clsWelveTraMapData, Xdpi, m_bIsZoomIn, false, 720, "", true);
            }
            GridOpenedWelveTraMap.Children.Add(vClsWelveTraMap);

            // The zoom buttons sit in a horizontal stack aligned right and bottom. The stack is
            // added to the same grid cell as the map, so the buttons overlay the map's lower right
            // corner.
            StackLayout stackLayoutZoomInOut = new StackLayout();
            stackLayoutZoomInOut.Orientation = StackOrientation.Horizontal;
            stackLayoutZoomInOut.VerticalOptions = LayoutOptions.End;
            stackLayoutZoomInOut.HorizontalOptions = LayoutOptions.End;
            stackLayoutZoomInOut.Spacing = 4;
            stackLayoutZoomInOut.BackgroundColor = Color.Transparent;
            stackLayoutZoomInOut.HeightRequest = 36;
            stackLayoutZoomInOut.Margin = new Thickness(16, 0, 28, 0);

            if (btnZoomIn != null)
            {
                btnZoomIn = null;
            }

            // Both buttons are created anew on each redraw, each with a new tap recognizer, since
            // the containers holding the old ones were cleared above.
            btnZoomIn = new Image();
            btnZoomIn.Margin = new Thickness(0, 4, 0, 0);
            btnZoomIn.WidthRequest = 36;
            btnZoomIn.HeightRequest = 36;
            btnZoomIn.Source = ImageResources.ImageResourceSource("btnZoomIn.png");
            btnZoomIn.Style = (Style)DefaultResource["STYLE_BUTTONIMAGE"];

            var zoomInTapGestureRecognizer = new TapGestureRecognizer();
            zoomInTapGestureRecognizer.Tapped += TapGestureRecognizerZoomIn_Tapped;
            btnZoomIn.GestureRecognizers.Add(zoomInTapGestureRecognizer);

            if (btnZoomOut != null)
            {
                btnZoomOut = null;
            }

            btnZoomOut = new Image();
            btnZoomOut.Margin = new Thickness(0, 4, 0, 0);
            btnZoomOut.WidthRequest = 36;
            btnZoomOut.HeightRequest = 36;
            btnZoomOut.Source = ImageResources.ImageResourceSource("btnZoomOut.png");
            btnZoomOut.Style = (Style)DefaultResource["STYLE_BUTTONIMAGE"];

            var zoomOutTapGestureRecognizer = new TapGestureRecognizer();
            zoomOutTapGestureRecognizer.Tapped += TapGestureRecognizerZoomOut_Tapped;
            btnZoomOut.GestureRecognizers.Add(zoomOutTapGestureRecognizer);

            stackLayoutZoomInOut.Children.Add(btnZoomIn);
            stackLayoutZoomInOut.Children.Add(btnZoomOut);

            //밑에 버튼이랑 WelveTraMap 사이 Margin 둠
            Grid a_cen = new Grid();
            a_cen.HeightRequest = 12;

            // GridOpenedWelveTraMap is added into StackLayoutOpenedWelveTraMap here, which makes
            // it a child of that stack. This is why all three containers are cleared above.
            StackLayoutOpenedWelveTraMap.Children.Add(GridOpenedWelveTraMap);
            StackLayoutOpenedWelveTraMap.Children.Add(a_cen);
            // The outer grid holds the map stack first and the zoom buttons second, so the buttons
            // are drawn on top.
            GridOpenedWelveTraMap2.Children.Add(StackLayoutOpenedWelveTraMap);

            GridOpenedWelveTraMap2.Children.Add(stackLayoutZoomInOut);

            // Only the button that changes the state is enabled: zoom in when not zoomed, zoom out
            // when zoomed.
            btnZoomIn.IsEnabled = !m_bIsZoomIn;
            btnZoomOut.IsEnabled = m_bIsZoomIn;
        }

        /// <summary>
        /// Sets the zoom state and redraws from the stored records without a new request.
        /// </summary>
        private void TapGestureRecognizerZoomIn_Tapped(object sender, EventArgs e)
        {
            m_bIsZoomIn = true;
            SetWelveTraMap(m_clsSelectedChallengeWelveTraDatas);
        }

        private void TapGestureRecognizerZoomOut_Tapped(object sender, EventArgs e)
        {
            m_bIsZoomIn = false;
            SetWelveTraMap(m_clsSelectedChallengeWelveTraDatas);
        }

        /// <summary>
        /// Converts the record list into the map's three parts: records before the challenge, the
        /// challenge run and the goal. The scan finds the first 'bCHALLENGE' row and the row just
        /// before the last 'cGOAL' row. For example, with types [other, bCHALLENGE, bCHALLENGE,
        /// bCHALLENGE, cGOAL], nStartIndex1 is 1 and nStartIndex2 is 3. That gives one before
        /// record (row 0), three challenge records (rows 1 to 3, with row 3 marked) and the goal
        /// from row 4.
        /// </summary>
        void MakeWelveTraMapData(List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas)
        {
            //그래프 데이터 Set
            int nStartIndex1 = -1;
            // -1 means not found. Each 'cGOAL' row overwrites nStartIndex2, so the last goal row
            // wins.
            int nStartIndex2 = -1;
            int nIndex = 0;

            foreach (ClsChallengeWelveTraDataModel item in clsChallengeWelveTraDatas)
            {
                if (item.DataType == "bCHALLENGE" && nStartIndex1 == -1)
                {
                    nStartIndex1 = nIndex;
                }
                else if (item.DataType == "cGOAL")
                {
                    nStartIndex2 = nIndex - 1;
                }
                nIndex++;
            }
            //===================================================================//
            if (clsWelveTraMapData == null)
            {
                // Built only once per page; later calls, such as zoom redraws, keep the existing
                // data.
                clsWelveTraMapData = new WelveTraMapData();

                //BeforeChallengeData
                // With no challenge row the start index stays -1, so no record counts as before.
                int nBeforeChallengeDataCnt = Math.Max(nStartIndex1, 0);
                // Before records are rows 0 up to, but not including, the first challenge row,
                // read by the same index.
                clsWelveTraMapData.BCD = new BeforeChallengeData[nBeforeChallengeDataCnt];

                for (int i = 0; i < clsWelveTraMapData.BCD.Length; i++)
                {
                    clsWelveTraMapData.BCD[i] = new BeforeChallengeData();
                    // float.Parse reads the server values with the invariant culture. A null or
                    // malformed value throws here.
                    clsWelveTraMapData.BCD[i].PSMM = float.Parse(clsChallengeWelveTraDatas[i].PSMM, CultureInfo.InvariantCulture);
                    // The map's PBFM value comes from the record's PFATNEW field. WT, SMM, BFM and
                    // PBF are only used by SetChallengeGoalDiff.
                    clsWelveTraMapData.BCD[i].PBFM = float.Parse(clsChallengeWelveTraDatas[i].PFATNEW, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.BCD[i].Datetimes = clsChallengeWelveTraDatas[i].Datetimes;
                }

                //ChallengeData
                // Without a challenge row or a goal row there is no challenge run to draw.
                int nChallengeDataCnt = (nStartIndex1 == -1 || nStartIndex2 == -1) ? 0 : nStartIndex2 + 1 - nStartIndex1;
                // Challenge records run from the first challenge row through the row before the
                // goal, inclusive, hence the +1.
                clsWelveTraMapData.CD = new ChallengeData[nChallengeDataCnt];

                for (int i = 0; i < clsWelveTraMapData.CD.Length; i++)
                {
                    clsWelveTraMapData.CD[i] = new ChallengeData();
                    clsWelveTraMapData.CD[i].PSMM = float.Parse(clsChallengeWelveTraDatas[nStartIndex1 + i].PSMM, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.CD[i].PBFM = float.Parse(clsChallengeWelveTraDatas[nStartIndex1 + i].PFATNEW, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.CD[i].Datetimes = clsChallengeWelveTraDatas[nStartIndex1 + i].Datetimes;
                    clsWelveTraMapData.CD[i].MARK = false;
                    // Only the last challenge record, the one right before the goal row, is
                    // marked.
                    if (nStartIndex1 + i == nStartIndex2)
                        clsWelveTraMapData.CD[i].MARK = true;
                }

                //GoalData
                clsWelveTraMapData.GD = new GoalData();
                // Index nStartIndex2 + 1 is the "cGOAL" row. If no goal row exists, the goal stays
                // empty and the map draws no goal point.
                if (nStartIndex2 != -1)
                {
                    clsWelveTraMapData.GD.PSMM = float.Parse(clsChallengeWelveTraDatas[nStartIndex2 + 1].PSMM, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.GD.PBFM = float.Parse(clsChallengeWelveTraDatas[nStartIndex2 + 1].PFATNEW, CultureInfo.InvariantCulture);
                }
                //===================================================================//
            }
        }

        /// <summary>
        /// Fills the goal and difference labels from the same record list, using the same index
        /// scan as MakeWelveTraMapData. All three rows it reads are indexed directly. So it needs
        /// at least one 'bCHALLENGE' row and one 'cGOAL' row, followed by a further row.
        /// </summary>
        void SetChallengeGoalDiff(List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas)
        {
            int nStartIndex1 = -1;
            int nStartIndex2 = -1;
            int nIndex = 0;

            foreach (ClsChallengeWelveTraDataModel item in clsChallengeWelveTraDatas)
            {
                if (item.DataType == "bCHALLENGE" && nStartIndex1 == -1)
                {
                    nStartIndex1 = nIndex;
                }
                else if (item.DataType == "cGOAL")
                {
                    nStartIndex2 = nIndex - 1;
                }
                nIndex++;
            }
            //===================================================================//
            var clsPSaveData = clsChallengeWelveTraDatas[nStartIndex1];
            // clsGSaveData is the last challenge record. The goal labels show how far it has moved
            // from the first one.
            var clsGSaveData = clsChallengeWelveTraDatas[nStartIndex2];
            // nStartIndex2 + 1 is the goal row itself, so this reads the row after it. Its values
            // are shown in the difference labels.
            var clsGoalData = clsChallengeWelveTraDatas[nStartIndex2 + 2];

            // Example: a first WT of 72.0 and a last WT of 70.5 give -1.5, a loss since the start
            // of the challenge.
            float WTResuit = (float.Parse(clsGSaveData.WT, CultureInfo.InvariantCulture) - float.Parse(clsPSaveData.WT, CultureInfo.InvariantCulture));
            float SMMResuit = (float.Parse(clsGSaveData.SMM, CultureInfo.InvariantCulture) - float.Parse(clsPSaveData.SMM, CultureInfo.InvariantCulture));
            float BFMResuit = (float.Parse(clsGSaveData.BFM, CultureInfo.InvariantCulture) - float.Parse(clsPSaveData.BFM, CultureInfo.InvariantCulture));
            float PBFResuit = (float.Parse(clsGSaveData.PBF, CultureInfo.InvariantCulture) - float.Parse(clsPSaveData.PBF, CultureInfo.InvariantCulture));

            var WT = WTResuit.ToString("0.0");
            var SMM = SMMResuit.ToString("0.0");
            var BFM = BFMResuit.ToString("0.0");
            var PBF = PBFResuit.ToString("0.0");

            // Equal indices mean the first challenge record is also the last one, so there is no
            // change to show and every label gets '-'.
            if (nStartIndex1 == nStartIndex2)
            {
                WT = "-";
                SMM = "-";
                BFM = "-";
                PBF = "-";
            }
            else
            {
                // Zero shows a fixed text with the kg unit: '-0.0' for WT and BFM, '+0.0' for SMM.
                // A positive value gets a '+' prefix, and a negative value relies on the sign of
                // the converted number. The kg values go through ConvertKgToFloat before the unit
                // is appended.
                WT = WTResuit == 0 ? "-0.0" + ClsInterfaceSettings.getInstance().UnitKg : WTResuit > 0 ? "+" + new CommonUtils().ConvertKgToFloat(WTResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(WTResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                SMM = SMMResuit == 0 ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : SMMResuit > 0 ? "+" + new CommonUtils().ConvertKgToFloat(SMMResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(SMMResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                BFM = BFMResuit == 0 ? "-0.0" + ClsInterfaceSettings.getInstance().UnitKg : BFMResuit > 0 ? "+" + new CommonUtils().ConvertKgToFloat(BFMResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(BFMResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                // PBF is a percentage, so it uses the plain one-decimal string instead of the kg
                // converter. For example, 2.34 is formatted as '2.3' and shown as '+2.3%'.
                PBF = PBFResuit == 0 ? "-0.0%" : PBFResuit > 0 ? "+" + PBF + "%" : PBF + "%";
            }

            lblGoalWT.Text = WT;
            lblGoalSMM.Text = SMM;
            lblGoalBFM.Text = BFM;
            lblGoalPBF.Text = PBF;

            // Goal row values are shown as they are, not as a difference, with the same zero, sign
            // and unit rules as above.
            var sGoalWTResuit = (float.Parse(clsGoalData.WT, CultureInfo.InvariantCulture));
            var sGoalSMMResuit = (float.Parse(clsGoalData.SMM, CultureInfo.InvariantCulture));
            var sGoalBFMResuit = (float.Parse(clsGoalData.BFM, CultureInfo.InvariantCulture));
            var sGoalPBFResuit = (float.Parse(clsGoalData.PBF, CultureInfo.InvariantCulture));

            var sGoalWT = sGoalWTResuit.ToString("0.0");
            var sGoalSMM = sGoalSMMResuit.ToString("0.0");
            var sGoalBFM = sGoalBFMResuit.ToString("0.0");
            var sGoalPBF = sGoalPBFResuit.ToString("0.0");

            sGoalWT = sGoalWTResuit == 0 ? "-0.0" + ClsInterfaceSettings.getInstance().UnitKg : sGoalWTResuit > 0 ? "+" + new CommonUtils().ConvertKgToFloat(sGoalWTResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(sGoalWTResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            sGoalSMM = sGoalSMMResuit == 0 ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : sGoalSMMResuit > 0 ? "+" + new CommonUtils().ConvertKgToFloat(sGoalSMMResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(sGoalSMMResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            sGoalBFM = sGoalBFMResuit == 0 ? "-0.0" + ClsInterfaceSettings.getInstance().UnitKg : sGoalBFMResuit > 0 ? "+" + new CommonUtils().ConvertKgToFloat(sGoalBFMResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(sGoalBFMResuit, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            sGoalPBF = sGoalPBFResuit == 0 ? "-0.0%" : sGoalPBFResuit > 0 ? "+" + sGoalPBF + "%" : sGoalPBF + "%";

            // The difference labels wrap the goal values in brackets, replacing the '(-)'
            // placeholders.
            lblDiffWT.Text = "(" + sGoalWT + ")";
            lblDiffSMM.Text = "(" + sGoalSMM + ")";
            lblDiffBFM.Text = "(" + sGoalBFM + ")";
            lblDiffPBF.Text = "(" + sGoalPBF + ")";

            // The bracketed values are shown only on another user's profile and hidden on the
            // signed-in user's own.
            if (ClsInterfaceSettings.getInstance().CUID != clsGridProfileUserInfo.CUID)
            {
                lblDiffWT.IsVisible = true;
                lblDiffSMM.IsVisible = true;
                lblDiffBFM.IsVisible = true;
                lblDiffPBF.IsVisible = true;
            }
            else
            {
                lblDiffWT.IsVisible = false;
                lblDiffSMM.IsVisible = false;
                lblDiffBFM.IsVisible = false;
                lblDiffPBF.IsVisible = false;
            }
		}

        #region OCR 스캔
        /// <summary>
        /// Passes a captured image to the edit page if one is held. With no edit page it does
        /// nothing, and exceptions are logged to the server.
        /// </summary>
        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                if (m_EditProfilePage != null)
                {
                    m_EditProfilePage.SetCapturedImage(strLandingData, strPath);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region "Dispose"
        /// <summary>
        /// Releases child pages, resources and cached data once. Later calls return at once because
        /// disposedValue is set first. The disposing argument is not read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (this.m_EditProfilePage != null)
                {
                    m_EditProfilePage.Dispose();
                }
                m_EditProfilePage = null;

                if (m_ChallengerBadgePage != null)
                {
                    m_ChallengerBadgePage.Dispose();
                }

                m_ChallengerBadgePage = null;

                // The resource dictionary is cleared and dropped, then the subviews of the main
                // view and the overlay are removed.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(gridMainView);
                CommonUtils.RemoveSubview(overlay);

                clsGridProfileUserInfo = null;

                if (m_listBadge != null)
                {
                    m_listBadge.Clear();
                }
                m_listBadge = null;

                if (m_clsSelectedChallengeWelveTraDatas != null)
                {
                    m_clsSelectedChallengeWelveTraDatas.Clear();
                }
                m_clsSelectedChallengeWelveTraDatas = null;

                clsWelveTraMapData = null;

                btnZoomIn = null;
                btnZoomOut = null;

                challengerProfilePageViewModel = null;
            }
        }

        /// <summary>
        /// Public entry point; runs the shared cleanup above.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

    }
}
