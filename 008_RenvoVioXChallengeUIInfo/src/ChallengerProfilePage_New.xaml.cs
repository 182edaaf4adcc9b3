/*
 * Shows one challenge participant's profile and opens modal pages for profile editing and badges.
 * The constructor compares the profile's CUID with the signed-in CUID to choose between own and
 * other-user mode. It then creates a view model that loads the profile and sends a separate form
 * request for WelveTra map records. View-model PropertyChanged notifications rebuild the challenge
 * list and header. The map response is stored, drawn through MakeWelveTraMapData, and turned into
 * goal labels by SetChallengeGoalDiff. Zoom taps redraw from the stored records, and the close
 * handlers pop the modal pages they pushed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Xamarin.Forms;

using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace RenvoVio.X.Challenge.UI.Info
{
    public partial class ChallengerProfilePage_New : ContentPage, IDisposable
    {
        #region URL
        /// <summary>
        /// Endpoint name passed to HttpRequestAPI together with the "challenge_v3" argument when
        /// the map records are requested.
        /// </summary>
        private const string URL_GET_WELVETRA_MAP_DATA = "GetWelveTraMapData";
        #endregion

        /// <summary>
        /// Shows an alert only when at least one button name is given: two or more names use the
        /// first two as accept and cancel, one name gives a single-button alert, and an empty array
        /// does nothing. The returned task is not awaited, so the caller continues while the alert
        /// is open.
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
        /// Latest badge list pushed by the view model's EvtRefreshBadgeList.
        /// PnlBadgeListView_EvtGoBadgeDetailPage searches it by BadgeID and hands it to the detail
        /// page.
        /// </summary>
        private List<BadgeListModel> m_listBadge;
        /// <summary>
        /// Kept so SetCapturedImage can forward a captured photo to the open edit page, and so the
        /// close handler and Dispose can dispose it.
        /// </summary>
        private EditProfilePage m_EditProfilePage;
        private ChallengerBadgePage m_ChallengerBadgePage;

        /// <summary>
        /// evtClose carries whether a profile edit was saved since the last back press.
        /// evtIsActivity re-raises the view model's flag with the view model as sender.
        /// </summary>
        public event EventHandler<bool> evtClose, evtIsActivity;
        public event EventHandler<string[]> EvtTakePhoto;
        public event EventHandler<bool> EvtChangedProfile;

        /// <summary>
        /// Set to true when the edit page closes with a saved result. BackButton_Clicked reports it
        /// and then resets it to false.
        /// </summary>
        private bool m_bEditProfile;

        /// <summary>
        /// Set only by the parameterised constructor and left null by the parameterless one. Its
        /// CUID selects other-user mode here and in SetWelveTraMap and SetChallengeGoalDiff, and it
        /// is cleared in Dispose.
        /// </summary>
        public ClsChallengeProfile clsGridProfileUserInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// Built once by MakeWelveTraMapData and reused on every redraw, so zooming does not
        /// rebuild it from the records.
        /// </summary>
        private WelveTraMapData clsWelveTraMapData;
        private Image btnZoomIn;
        private Image btnZoomOut;
        /// <summary>
        /// Starts false, so the first draw is zoomed out. The zoom tap handlers flip it before
        /// redrawing.
        /// </summary>
        private bool m_bIsZoomIn;
        /// <summary>
        /// Records from the last successful response. The zoom handlers redraw from this list
        /// without a new request.
        /// </summary>
        private List<ClsChallengeWelveTraDataModel> m_clsSelectedChallengeWelveTraDatas;

        private ChallengerProfilePage_NewViewModel challengerProfilePageViewModel;

        private bool disposedValue;

        /// <summary>
        /// 챌린지 유저 정보 보여준다.
        /// </summary>
        public ChallengerProfilePage_New()
        {
            // The parameterless constructor only sets titles and placeholders. It creates no view
            // model, requests no map data and leaves clsGridProfileUserInfo null.
            InitializeComponent();

            // Country code "1" swaps the SMM and BFM titles for the _US resource strings. Any
            // other code keeps the titles from the XAML.
            if (Settings.GeneralSettingsCountryCode.Equals("1"))
            {   //유럽 설정
                lblTitleSMM.Text = AppResources.challenge_main_entrychallengepage_53_US;
                lblTitleBFM.Text = AppResources.challenge_main_entrychallengepage_54_US;
            }

            // Goal labels show "-" and difference labels show "(-)" until SetChallengeGoalDiff
            // fills them from a successful response.
            lblGoalWT.Text = "-";
            lblGoalSMM.Text = "-";
            lblGoalBFM.Text = "-";
            lblGoalPBF.Text = "-";
            lblDiffWT.Text = "(-)";
            lblDiffSMM.Text = "(-)";
            lblDiffBFM.Text = "(-)";
            lblDiffPBF.Text = "(-)";
        }

        public ChallengerProfilePage_New(ClsChallengeProfile clsChallengeProfile)
        {
            InitializeComponent();

            // All map grids stay hidden until the view model reports the profile. The
            // xamlGridProfileUserInfo branch then shows either the opened grids or the closed one,
            // depending on IsShareWelveTraMap.
            GridOpenedWelveTraMap2.IsVisible = false;
            GridOpenedWelveTraMap.IsVisible = false;
            GridWelveTraGoal.IsVisible = false;
            GridClosedWelveTraMap.IsVisible = false;

            if (Settings.GeneralSettingsCountryCode.Equals("1"))
            {   //유럽 설정
                lblTitleSMM.Text = AppResources.challenge_main_entrychallengepage_53_US;
                lblTitleBFM.Text = AppResources.challenge_main_entrychallengepage_54_US;
            }

            lblGoalWT.Text = "-";
            lblGoalSMM.Text = "-";
            lblGoalBFM.Text = "-";
            lblGoalPBF.Text = "-";
            lblDiffWT.Text = "(-)";
            lblDiffSMM.Text = "(-)";
            lblDiffBFM.Text = "(-)";
            lblDiffPBF.Text = "(-)";            

            clsGridProfileUserInfo = clsChallengeProfile;

            // isOtherInfo is true when the signed-in CUID differs from the profile's CUID. In that
            // mode the header's right panel is hidden and a different closed-map text is shown.
            var isOtherInfo = false;
            if (ClsInterfaceSettings.getInstance().CUID != clsGridProfileUserInfo.CUID)
            {   //다른사람 정보 일 경우.
                isOtherInfo = true;
                pnlHeaderRight.IsVisible = false;
                lblGridClosedWelveTraMap.Text = AppResources.challenge_main_challengerprofile_8;
            }
            else
            {
                //공유인바디(일반)에서 보여줄 경우 
                if (ClsInterfaceSettings.getInstance().ExtPageTypeCode == EXTPAGE_TYPE.Share)
                {
                    // For the user's own profile the right header panel is still hidden when the
                    // external page type is Share, and shown otherwise.
                    pnlHeaderRight.IsVisible = false;
                }
                else
                {
                    pnlHeaderRight.IsVisible = true;
                }
                lblGridClosedWelveTraMap.Text = AppResources.challenge_main_challengerprofile_11;
            }            

            // ViewModel 설정
            challengerProfilePageViewModel = new ChallengerProfilePage_NewViewModel(this);
            // Handlers are attached before the web service call, so notifications raised by that
            // call are not missed.
            challengerProfilePageViewModel.EvtRefreshBadgeList += ChallengerProfilePageViewModel_EvtRefreshBadgeList;
            challengerProfilePageViewModel.PropertyChanged += ChallengerProfilePageViewModel_PropertyChanged;
            challengerProfilePageViewModel.evtIsActivity += ChallengerProfilePageViewModel_EvtIsActivity;
            // Loads the profile for the given CUID. The same call is repeated with the signed-in
            // CUID and false after a saved edit.
            challengerProfilePageViewModel.ChallengerProfilePageWebService(clsGridProfileUserInfo.CUID, isOtherInfo);

            // XAML bindings resolve against the view model. The header grid is given its own
            // BindingContext later, when xamlGridProfileUserInfo changes.
            BindingContext = challengerProfilePageViewModel;

            // 공유인바디 설정
            SetWelveTraMap();
            // 공유인바디 데이터
            GetWelveTraMapData();
        }

        /// <summary>
        /// Forces a full collection each time the page leaves the screen, as the modal close
        /// handlers also do.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // GC.Collect
            GC.Collect(GC.MaxGeneration);
        }

        private void ChallengerProfilePageViewModel_EvtIsActivity(object sender, bool e)
        {
            evtIsActivity?.Invoke(sender, e);
        }

        /// <summary>
        /// Runs on every OnAppearing. A new CheckNewBadgeViewModel is created for the
        /// BODY_COMPOSITION type and is not stored in a field; only its EvtCheckNewBadge
        /// subscription ties it to this page.
        /// </summary>
        private void RequestCheckNewBadge()
        {
            CheckNewBadgeViewModel viewmodel = new CheckNewBadgeViewModel(CheckNewBadgeViewModel.BODY_COMPOSITION);
            viewmodel.EvtCheckNewBadge += CheckNewBadgeViewModel_EvtCheckNewBadge;
        }

        private void CheckNewBadgeViewModel_EvtCheckNewBadge(object sender, List<BadgeListModel> listBadgeInfo)
        {
            // A detail page is pushed only when the check returns at least one badge; an empty
            // list shows nothing.
            if (listBadgeInfo.Count > 0)
            {
                BadgeDetailPage badgeDetailPage = new BadgeDetailPage(listBadgeInfo, true);
                badgeDetailPage.evtClose += BadgeDetailPage_evtClose;
                Navigation.PushModalAsync(badgeDetailPage, false);
            }
        }

        /// <summary>
        /// Closes the new-badge detail page pushed by CheckNewBadgeViewModel_EvtCheckNewBadge. This
        /// handler pops it without disposing it.
        /// </summary>
        private void BadgeDetailPage_evtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
            // GC.Collect
            GC.Collect(GC.MaxGeneration);
        }
        
        private void ChallengerProfilePageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The whole list is cleared and rebuilt on each notification, so rows are never
            // duplicated across refreshes.
            if (e.PropertyName == "xamlChallengeListView")
            {    //챌린지 참여 리스트
                pnllistView.Children.Clear();

                foreach (ChallengeListModel clsChallengeListModel in challengerProfilePageViewModel.xamlChallengeListView)
                {
                    // Each row is one 70-high Grid cell whose three children overlap and are
                    // spaced only by top margins: the state badge at 8, the title at 32 and the
                    // state text at 49.
                    Grid viewChallengeList = new Grid();
                    viewChallengeList.RowSpacing = 0.0;
                    viewChallengeList.ColumnSpacing = 0.0;
                    viewChallengeList.VerticalOptions = LayoutOptions.Start;
                    viewChallengeList.Margin = new Thickness(16, 0.0, 0.0, 0.0);
                    viewChallengeList.HeightRequest = 70;

                    StackLayout layout = new StackLayout();
                    layout.Margin = new Thickness(0.0, 8.0, 0.0, 0.0);
                    layout.Orientation = StackOrientation.Vertical;
                    layout.Spacing = 0;
                    layout.HorizontalOptions = LayoutOptions.FillAndExpand;
                    layout.VerticalOptions = LayoutOptions.Start;

                    BaseBorderLabel stateLabel = new BaseBorderLabel();
                    stateLabel.Text = clsChallengeListModel.RunningText;
                    stateLabel.HeightRequest = 22.0;

                    // Running challenges get a 2abe93 text and border colour; all others get
                    // f95c5c.
                    if (clsChallengeListModel.IsRunning)
                    {
                        stateLabel.TextColorHex = "2abe93";
                        stateLabel.BorderColorHex = "2abe93";
                    }
                    else
                    {
                        stateLabel.TextColorHex = "f95c5c";
                        stateLabel.BorderColorHex = "f95c5c";
                    }
                    stateLabel.FontSize = 10;
                    layout.Children.Add(stateLabel);

                    Label titleLabel = new Label();
                    titleLabel.Margin = new Thickness(0.0, 32, 0.0, 0.0);
                    titleLabel.FontSize = 14;
                    titleLabel.TextColor = Color.Black;
                    titleLabel.VerticalOptions = LayoutOptions.Start;
                    titleLabel.Text = clsChallengeListModel.ChallengeName;

                    Label bttomLabel = new Label();
                    bttomLabel.Margin = new Thickness(0.0, 49.0, 0.0, 0.0);
                    bttomLabel.Text = clsChallengeListModel.State;
                    bttomLabel.TextColor = Color.Gray;
                    bttomLabel.FontSize = 10;
                    bttomLabel.VerticalOptions = LayoutOptions.Start;
                    bttomLabel.HorizontalTextAlignment = TextAlignment.Start;
                    bttomLabel.VerticalTextAlignment = TextAlignment.Start;

                    viewChallengeList.Children.Add(layout);
                    viewChallengeList.Children.Add(titleLabel);
                    viewChallengeList.Children.Add(bttomLabel);

                    pnllistView.Children.Add(viewChallengeList);
                }
            }
            else if(e.PropertyName == "xamlGridProfileUserInfo")
            {
                // Header updates are posted to the main thread before they touch any view.
                Device.BeginInvokeOnMainThread(() =>
                {
                    GridProfileUserInfo.BindingContext = challengerProfilePageViewModel.xamlGridProfileUserInfo;
                    imgProfileImage.Source = (ImageSource)challengerProfilePageViewModel.xamlGridProfileUserInfo.ProfileImage;
                    lblNickName.Text = challengerProfilePageViewModel.xamlGridProfileUserInfo.NickName;

                    // An empty or null resolution hides the promise frame. Otherwise its height is
                    // estimated from line and wrap counts.
                    if (string.IsNullOrEmpty(challengerProfilePageViewModel.MyResolution))
                    {
                        gridFramePromise.IsVisible = false;
                    }
                    else
                    {
                        // Every "\n\n" is removed outright and written back to the view model, so
                        // "a\n\nb" becomes "ab"; single newlines are kept for the split below.
                        challengerProfilePageViewModel.MyResolution = challengerProfilePageViewModel.MyResolution.Replace("\n\n", "");

                        // Display widths below 100 are treated as unusable, and the page's own
                        // Width is used instead. Text may use the width minus 64 (32 per side);
                        // for example, 360 gives 296.
                        float fRealWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                        if(fRealWidth < 100)
                        {
                            fRealWidth = (float)Width;
                        }
                        double DefaultTXTwidthRequest = fRealWidth - 32 - 32;

                        // count starts as the number of '\n'-separated lines, minus empty ones.
                        // Each non-empty line adds its extra wrapped lines.
                        int count = 1;
                        if (!string.IsNullOrEmpty(challengerProfilePageViewModel.MyResolution))
                        {
                            string[] arrstr = challengerProfilePageViewModel.MyResolution.Split('\n');
                            if (arrstr != null && arrstr.Length > 0)
                            {
                                count = arrstr.Length;
                                int cnt = 0;
                                foreach (string str in arrstr)
                                {
                                    if (string.IsNullOrEmpty(str))
                                    {
                                        count--;
                                    }
                                    else
                                    {
                                        // The value from TextUtils.GetTextSize is divided by the
                                        // usable width, then one is added. For example, 600 / 296
                                        // truncates to 2, so cnt is 3 and count grows by 2.
                                        cnt = (int)(TextUtils.GetTextSize(str, 40000, 14, null) / DefaultTXTwidthRequest) + 1;
                                        if (cnt < 1)
                                        {
                                            cnt = 1;
                                        }

                                        if (cnt > 1)
                                        {
                                            count += (cnt - 1);
                                        }
                                    }

                                }
                            }
                        }
                        // Height is 54 plus 17 per line, plus 16 more beyond two lines. For
                        // example, count 3 gives 54 + 51 + 16 = 121, and the button over the frame
                        // copies that height.
                        int addsize = 0;
                        if (count > 2)
                        {
                            addsize = 16;
                        }
                        gridFramePromise.HeightRequest = 54 + (17 * count) + addsize;
                        btnFramePromise.HeightRequest = gridFramePromise.HeightRequest;
                    }
                    lblGender.Text = challengerProfilePageViewModel.xamlGridProfileUserInfo.Gender;
                    // Exactly one of the two views is visible: the opened map grids with the goal
                    // grid, or the closed placeholder.
                    if (challengerProfilePageViewModel.m_ChallengeUserProfile.IsShareWelveTraMap)
                    {
                        //공유인바디 보이도록                    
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
        /// Only stores the list; nothing is redrawn here. The list is read later when a badge is
        /// tapped.
        /// </summary>
        private void ChallengerProfilePageViewModel_EvtRefreshBadgeList(object sender, List<BadgeListModel> listBadge)
        {
            m_listBadge = listBadge;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // New body composition badges pop up over the profile.
            RequestCheckNewBadge();
        }

        private void InitData()
        {
            
        }

        /// <summary>
        /// Reports whether an edit was saved since the last back press, then resets the flag so the
        /// next close reports false.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            evtClose(sender, m_bEditProfile);
            m_bEditProfile = false;
        }

        /// <summary>
        /// Any earlier edit page reference is dropped without being disposed. Nothing opens until
        /// the view model holds a loaded profile.
        /// </summary>
        private void EditButton_Clicked(object sender, EventArgs e)
        {
            if (m_EditProfilePage != null)
            {
                m_EditProfilePage = null;
            }

            if (challengerProfilePageViewModel == null
                || challengerProfilePageViewModel.m_ChallengeUserProfile == null)
            {
                return;
            }

            // The edit page receives the view model's profile object. Its close and photo events
            // are routed back through this page.
            m_EditProfilePage = new EditProfilePage(challengerProfilePageViewModel.m_ChallengeUserProfile);
            m_EditProfilePage.evtClose += EditProfilePage_EvtClose;
            m_EditProfilePage.EvtTakePhoto += M_EditProfilePage_EvtTakePhoto;

            Navigation.PushModalAsync(m_EditProfilePage, false);
        }

        /// <summary>
        /// Re-raises the edit page's photo request to outside listeners. Any exception they throw
        /// is logged to the server log and not rethrown.
        /// </summary>
        private void M_EditProfilePage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                EvtTakePhoto?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void EditProfilePage_EvtClose(object sender, bool e)
        {
            // Only a saved edit raises EvtChangedProfile, records the flag and reloads the profile
            // for the signed-in CUID. A cancelled edit just closes.
            if (e)
            {
                EvtChangedProfile?.Invoke(sender, e);

                m_bEditProfile = e;

                // 프로필 재설정.
                challengerProfilePageViewModel.ChallengerProfilePageWebService(ClsInterfaceSettings.getInstance().CUID, false);
            }

            // The edit page is disposed but the field is not cleared. Dispose and SetCapturedImage
            // may still reach the disposed instance.
            if (m_EditProfilePage != null)
            {
                m_EditProfilePage.Dispose();
            }
            Navigation.PopModalAsync(false);
            // GC.Collect
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// The previous badge page reference is dropped before a new one is created for the
        /// displayed profile.
        /// </summary>
        private void AddViewBadge_Clicked(object sender, EventArgs e)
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
        /// Lets outside code open the badge page directly. The click handler does not read its
        /// sender or arguments, so nulls are accepted.
        /// </summary>
        public void AddViewBadgeLanding()
        {
            this.AddViewBadge_Clicked(null, null);
        }

        private void AddViewMissonStory_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared close handler for the badge page and the badge detail page. It disposes only the
        /// badge page, clears that field and pops the top modal page.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_ChallengerBadgePage != null)
            {
                m_ChallengerBadgePage.Dispose();
            }

            m_ChallengerBadgePage = null;

            Navigation.PopModalAsync(false);
            // GC.Collect
            GC.Collect(GC.MaxGeneration);
        }

        private void PnlBadgeListView_EvtGoBadgeDetailPage(object sender, BadgeListModel badgeData)
        {
            int selectPosition = 0;
            // Linear search by BadgeID. If no badge matches, selectPosition stays 0 and the detail
            // page opens at the first badge.
            for (int i = 0; i < m_listBadge.Count; i++)
            {
                if (badgeData.BadgeID == m_listBadge[i].BadgeID)
                {
                    selectPosition = i;
                    break;
                }
            }

            // PageGUBUN "1" is set on detail pages opened from this list. They close through
            // View_EvtClose.
            BadgeDetailPage badgeDetailPage = new BadgeDetailPage(m_listBadge, selectPosition, clsGridProfileUserInfo);
            badgeDetailPage.PageGUBUN = "1";
            badgeDetailPage.evtClose += View_EvtClose;
            Navigation.PushModalAsync(badgeDetailPage, false);
        }

        private void SetBadgeView()
        {

        }

        /// <summary>
        /// The item must be a BadgeListModel. Any other type throws InvalidCastException at the
        /// cast.
        /// </summary>
        private void ClickedGridItem(object item)
        {
            BadgeListModel clsBadgeListModel = (BadgeListModel)item;
            PnlBadgeListView_EvtGoBadgeDetailPage(item, clsBadgeListModel);
        }
        
        /// <summary>
        /// Makes the map grid one square cell whose width and height both equal DisplayWidth. It
        /// runs once, from the constructor, before any data arrives.
        /// </summary>
        private void SetWelveTraMap()
        {
            float fRealWormHeight = ClsInterfaceSettings.getInstance().DisplayXdpi;
            float fRealWoromWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
            GridOpenedWelveTraMap.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(fRealWoromWidth, GridUnitType.Absolute)
                }
            };
            GridOpenedWelveTraMap.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(fRealWoromWidth, GridUnitType.Absolute)
                }
            };
        }

        /// <summary>
        /// Sends the profile's CUID, the current challenge ID, language, country and device details
        /// as form fields. The returned task is not awaited, so the constructor finishes before the
        /// response arrives.
        /// </summary>
        private void GetWelveTraMapData()
        {
            HttpContent httpContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("CUID", clsGridProfileUserInfo.CUID),
                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });

            GetWelveTraMapData(httpContent);
        }

        private async Task<int> GetWelveTraMapData(HttpContent httpContent)
        {
            RenvoVio.X.Base.Network.Network network = new RenvoVio.X.Base.Network.Network();

            string strWebURL = URL_GET_WELVETRA_MAP_DATA;

            // Request errors are not caught here. Only a successful response changes the page;
            // otherwise the placeholders stay.
            var response = await network.HttpRequestAPI(strWebURL, httpContent,
                "challenge_v3",
                10000);

            if (response.IsSuccess)
            {
                // The untyped Data object is serialised back to JSON and deserialised as a typed
                // list. This converts whatever shape Data has into ClsChallengeWelveTraDataModel
                // items.
                List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas =
                    (List<ClsChallengeWelveTraDataModel>)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(response.Data), typeof(System.Collections.Generic.List<ClsChallengeWelveTraDataModel>));

                // The list is stored before drawing so the zoom handlers can redraw it. The map is
                // drawn before the goal labels are filled.
                m_clsSelectedChallengeWelveTraDatas = clsChallengeWelveTraDatas;

                SetWelveTraMap(clsChallengeWelveTraDatas);

                SetChallengeGoalDiff(clsChallengeWelveTraDatas);
            }

            // Always returns 0; the caller ignores it.
            return 0;
        }

        /// <summary>
        /// Clears all three containers first. A null or empty list therefore leaves the map area
        /// empty, and repeated calls never stack old views.
        /// </summary>
        private void SetWelveTraMap(List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas)
        {
            //공유 데이터
            GridOpenedWelveTraMap.Children.Clear();
            //증감(줌) 버튼
            StackLayoutOpenedWelveTraMap.Children.Clear();

            //공유 증감 감싸주는 
            GridOpenedWelveTraMap2.Children.Clear();

            float fRealWormHeight = ClsInterfaceSettings.getInstance().DisplayXdpi;

            // 데이터가 있을 경우만 시행.
            if (clsChallengeWelveTraDatas != null && clsChallengeWelveTraDatas.Count > 0)
            {
                // Map data is built from the first list passed in and cached. Later calls with
                // other records still draw the cached data.
                MakeWelveTraMapData(clsChallengeWelveTraDatas);
                // A failure while building the map is logged and skipped. The zoom buttons are
                // still created below.
                try
                {
                    // The map type follows the same CUID comparison as the constructor. The
                    // current zoom flag is passed in, so each redraw reflects the last zoom tap.
                    ClsWelveTraMap clsWelveTraMap;
                    if (ClsInterfaceSettings.getInstance().CUID != clsGridProfileUserInfo.CUID)
                    {   //다른사람 정보 일 경우.
                        clsWelveTraMap = new ClsWelveTraMap(ClsWelveTraMap.MapType.Share_Other, clsWelveTraMapData, fRealWormHeight, m_bIsZoomIn);
                    }
                    else
                    {
                        clsWelveTraMap = new ClsWelveTraMap(ClsWelveTraMap.MapType.Share_Mine, clsWelveTraMapData, fRealWormHeight, m_bIsZoomIn);
                    }

                    //공유 스택
                    GridOpenedWelveTraMap.Children.Add(clsWelveTraMap);
                }
                catch (Exception ex)
                {
                    ServerLog.ServerWriteLog("Exception", "ClsWelveTraMap", ex.ToString(), "", "", "appdebug");
                }

                // Zoom buttons sit at the bottom right. They are added to GridOpenedWelveTraMap2
                // after the map stack, so they draw on top of it.
                StackLayout stackLayoutZoomBtn = new StackLayout();
                stackLayoutZoomBtn.Orientation = StackOrientation.Horizontal;
                stackLayoutZoomBtn.VerticalOptions = LayoutOptions.End;
                stackLayoutZoomBtn.HorizontalOptions = LayoutOptions.End;
                stackLayoutZoomBtn.Spacing = 4;
                stackLayoutZoomBtn.BackgroundColor = Color.Transparent;
                stackLayoutZoomBtn.HeightRequest = 36;
                stackLayoutZoomBtn.Margin = new Thickness(16, 14, 28, 0);

                if (btnZoomIn != null)
                {
                    btnZoomIn = null;
                }

                // Each redraw creates new zoom images and buttons. The old instances are dropped
                // along with the cleared containers.
                btnZoomIn = new Image();
                btnZoomIn.WidthRequest = 36;
                btnZoomIn.HeightRequest = 36;
                btnZoomIn.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("btnZoomIn.png");
                btnZoomIn.Style = (Style)DefaultResource["STYLE_BUTTONIMAGE"];

                Grid gridZoomInBtnParent = new Grid();
                gridZoomInBtnParent.Margin = new Thickness(0, 4, 0, 0);
                gridZoomInBtnParent.HeightRequest = 36;

                // A transparent Button sits over each image in the same grid cell and takes the
                // taps. The image only shows the icon.
                Button btnZoomInParent = new Button();
                btnZoomInParent.WidthRequest = 36;
                btnZoomInParent.HeightRequest = 36;
                btnZoomInParent.BackgroundColor = Color.Transparent;
                btnZoomInParent.IsEnabled = true;
                btnZoomInParent.Clicked += TapGestureRecognizerZoomIn_Tapped;

                if (btnZoomOut != null)
                {
                    btnZoomOut = null;
                }
                btnZoomOut = new Image();
                btnZoomOut.WidthRequest = 36;
                btnZoomOut.HeightRequest = 36;
                btnZoomOut.Source = RenvoVio.X.Base.Resource.ImageResources.ImageResourceSource("btnZoomOut.png");
                btnZoomOut.Style = (Style)DefaultResource["STYLE_BUTTONIMAGE"];

                Grid gridZoomOutBtnParent = new Grid();
                gridZoomOutBtnParent.Margin = new Thickness(0, 4, 0, 0);
                gridZoomOutBtnParent.HeightRequest = 36;

                Button btnZoomOutParent = new Button();
                btnZoomOutParent.WidthRequest = 36;
                btnZoomOutParent.HeightRequest = 36;
                btnZoomOutParent.BackgroundColor = Color.Transparent;
                btnZoomOutParent.IsEnabled = true;
                btnZoomOutParent.Clicked += TapGestureRecognizerZoomOut_Tapped;

                gridZoomInBtnParent.Children.Add(btnZoomIn);
                gridZoomInBtnParent.Children.Add(btnZoomInParent);
                gridZoomOutBtnParent.Children.Add(btnZoomOut);
                gridZoomOutBtnParent.Children.Add(btnZoomOutParent);

                stackLayoutZoomBtn.Children.Add(gridZoomInBtnParent);
                stackLayoutZoomBtn.Children.Add(gridZoomOutBtnParent);

                Grid gridSpace = new Grid();
                gridSpace.HeightRequest = 26;

                // The static StackLayoutOpenedWelveTraMap from the XAML is re-parented under
                // GridOpenedWelveTraMap2 on every redraw. It is cleared above first.
                StackLayoutOpenedWelveTraMap.Children.Add(GridOpenedWelveTraMap);
                StackLayoutOpenedWelveTraMap.Children.Add(gridSpace);

                GridOpenedWelveTraMap2.Children.Add(StackLayoutOpenedWelveTraMap);
                GridOpenedWelveTraMap2.Children.Add(stackLayoutZoomBtn);

                // Only one zoom direction is active: while zoomed in, zoom-in is disabled and
                // zoom-out is enabled, and the reverse when zoomed out. The tap buttons mirror the
                // images.
                btnZoomIn.IsEnabled = !m_bIsZoomIn;
                btnZoomOut.IsEnabled = m_bIsZoomIn;

                btnZoomInParent.IsEnabled = btnZoomIn.IsEnabled;
                btnZoomOutParent.IsEnabled = btnZoomOut.IsEnabled;
            }
        }

        /// <summary>
        /// Sets the zoom flag and redraws from the stored records. No new request is sent.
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
        /// WelveTraMap Image 설정
        /// </summary>
        private void MakeWelveTraMapData(List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas)
        {
            // 챌린지 참여 이전 ~ 챌린지 참여 인바디
            int nBefCount = -1;
            // nBefCount becomes the index of the first "bCHALLENGE" record. nChallengeEndCount
            // becomes the index just before the last "cGOAL" record. Both stay -1 when that type
            // is absent.
            int nChallengeEndCount = -1;
            int nIndexCount = 0;

            // Null entries are skipped and do not advance nIndexCount, so indices match the list
            // only when it holds no nulls.
            foreach (ClsChallengeWelveTraDataModel clsChallengeWelveTraData in clsChallengeWelveTraDatas)
            {
                if (clsChallengeWelveTraData != null)
                {
                    // Only the first "bCHALLENGE" is recorded, because of the nBefCount == -1
                    // check. Each later "cGOAL" overwrites nChallengeEndCount, so the last one
                    // wins.
                    if (clsChallengeWelveTraData.DataType == "bCHALLENGE"
                        && nBefCount == -1)
                    {
                        nBefCount = nIndexCount;
                    }
                    else if (clsChallengeWelveTraData.DataType == "cGOAL")
                    {
                        nChallengeEndCount = nIndexCount - 1;
                    }

                    nIndexCount++;
                }
            }

            // The map data is built only once per page. Zooming calls SetWelveTraMap again with
            // the same list and reuses the cached clsWelveTraMapData instead of rebuilding it.
            if (clsWelveTraMapData == null)
            {
                // Example: records 0–1 of another type, 2–4 "bCHALLENGE", 5 "cGOAL" give nBefCount
                // 2 and nChallengeEndCount 4. BCD then holds records 0–1, CD holds 2–4, and GD
                // comes from record 5.
                clsWelveTraMapData = new WelveTraMapData();

                // 챌린지 이전 참여인바디
                int nBefThreshold = nBefCount;
                // Records before the first challenge record become BCD entries. With no earlier
                // records, or no challenge record at all (-1), BCD is not created.
                if (nBefThreshold > 0)
                {
                    clsWelveTraMapData.BCD = new BeforeChallengeData[nBefThreshold];
                    for (int i = 0; i < clsWelveTraMapData.BCD.Length; i++)
                    {
                        clsWelveTraMapData.BCD[i] = new BeforeChallengeData();
                        if (clsChallengeWelveTraDatas != null &&
                            clsChallengeWelveTraDatas.Count > i &&
                            clsChallengeWelveTraDatas[i] != null)
                        {
                            // float.Parse uses the invariant culture, and it throws on null or
                            // non-numeric strings.
                            clsWelveTraMapData.BCD[i].PSMM = float.Parse(clsChallengeWelveTraDatas[i].PSMM, CultureInfo.InvariantCulture);
                            clsWelveTraMapData.BCD[i].PBFM = float.Parse(clsChallengeWelveTraDatas[i].PFATNEW, CultureInfo.InvariantCulture);
                            clsWelveTraMapData.BCD[i].Datetimes = clsChallengeWelveTraDatas[i].Datetimes;
                        }
                    }
                }

                // 챌린지 시작 ~ 측정 기간 인바디
                int nChallengeThreshold = nChallengeEndCount + 1 - nBefCount;
                // Covers indices nBefCount through nChallengeEndCount inclusive. In the example, 4
                // + 1 - 2 = 3 entries.
                if (nChallengeThreshold > 0)
                {
                    clsWelveTraMapData.CD = new ChallengeData[nChallengeThreshold];
                    for (int i = 0; i < clsWelveTraMapData.CD.Length; i++)
                    {
                        clsWelveTraMapData.CD[i] = new ChallengeData();
                        if (clsChallengeWelveTraDatas != null &&
                            clsChallengeWelveTraDatas.Count > nBefCount + i &&
                            clsChallengeWelveTraDatas[nBefCount + i] != null)
                        {
                            clsWelveTraMapData.CD[i].PSMM = float.Parse(clsChallengeWelveTraDatas[nBefCount + i].PSMM, CultureInfo.InvariantCulture);
                            clsWelveTraMapData.CD[i].PBFM = float.Parse(clsChallengeWelveTraDatas[nBefCount + i].PFATNEW, CultureInfo.InvariantCulture);
                            clsWelveTraMapData.CD[i].Datetimes = clsChallengeWelveTraDatas[nBefCount + i].Datetimes;
                        }
                        // Only the entry at nChallengeEndCount, the last challenge record, is
                        // marked. Every other CD entry stays false.
                        clsWelveTraMapData.CD[i].MARK = false;
                        if (nBefCount + i == nChallengeEndCount)
                        {
                            clsWelveTraMapData.CD[i].MARK = true;
                        }
                    }
                }

                // 챌린지 목표
                clsWelveTraMapData.GD = new GoalData();

                // The goal entry always exists. Its values are filled only when a non-null record
                // follows the last challenge record, and otherwise stay at their defaults.
                if (clsChallengeWelveTraDatas != null &&
                    clsChallengeWelveTraDatas.Count > nChallengeEndCount + 1 &&
                    clsChallengeWelveTraDatas[nChallengeEndCount + 1] != null)
                {
                    clsWelveTraMapData.GD.PSMM = float.Parse(clsChallengeWelveTraDatas[nChallengeEndCount + 1].PSMM, CultureInfo.InvariantCulture);
                    clsWelveTraMapData.GD.PBFM = float.Parse(clsChallengeWelveTraDatas[nChallengeEndCount + 1].PFATNEW, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Finds the same indices as MakeWelveTraMapData, but with no null checks. Then it fills
        /// the goal labels with last-minus-first challenge values and the difference labels with
        /// the goal record's own values.
        /// </summary>
        private void SetChallengeGoalDiff(List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas)
        {

            // 챌린지 참여 이전 ~ 챌린지 참여 인바디
            int nBefCount = -1;
            int nChallengeEndCount = -1;
            int nIndexCount = 0;
            // A null entry here throws on DataType. The indexing below also needs both record
            // types present and at least nChallengeEndCount + 3 items.
            foreach (ClsChallengeWelveTraDataModel clsChallengeWelveTraData in clsChallengeWelveTraDatas)
            {
                if (clsChallengeWelveTraData.DataType == "bCHALLENGE"
                    && nBefCount == -1)
                {
                    nBefCount = nIndexCount;
                }
                else if (clsChallengeWelveTraData.DataType == "cGOAL")
                {
                    nChallengeEndCount = nIndexCount - 1;
                }

                nIndexCount = nIndexCount + 1;
            }

            // 목표와 기존 데이터 차이.
            ClsChallengeWelveTraDataModel clsBeforeWelvetraData = clsChallengeWelveTraDatas[nBefCount];
            // The goal values are read from the record two positions past the last challenge
            // record. MakeWelveTraMapData reads the goal map entry from one position past.
            ClsChallengeWelveTraDataModel clsEndWelvetraData = clsChallengeWelveTraDatas[nChallengeEndCount];
            ClsChallengeWelveTraDataModel clsGoalWelvetraData = clsChallengeWelveTraDatas[nChallengeEndCount + 2];

            // Each change is the last challenge value minus the first. For example, WT "71.2" and
            // "68.5" give -2.7. Any non-numeric or null string throws FormatException or
            // ArgumentNullException.
            float nDiffWT = float.Parse(clsEndWelvetraData.WT, CultureInfo.InvariantCulture) - float.Parse(clsBeforeWelvetraData.WT, CultureInfo.InvariantCulture);
            float nDiffSMM = float.Parse(clsEndWelvetraData.SMM, CultureInfo.InvariantCulture) - float.Parse(clsBeforeWelvetraData.SMM, CultureInfo.InvariantCulture);
            float nDiffBFM = float.Parse(clsEndWelvetraData.BFM, CultureInfo.InvariantCulture) - float.Parse(clsBeforeWelvetraData.BFM, CultureInfo.InvariantCulture);
            float nDiffPBF = float.Parse(clsEndWelvetraData.PBF, CultureInfo.InvariantCulture) - float.Parse(clsBeforeWelvetraData.PBF, CultureInfo.InvariantCulture);

            string strDiffWT = nDiffWT.ToString("0.0");
            string strDiffSMM = nDiffSMM.ToString("0.0");
            string strDiffBFM = nDiffBFM.ToString("0.0");
            string strDiffPBF = nDiffPBF.ToString("0.0");

            // When the first and last challenge records are the same record, there is no change to
            // show, and "-" replaces all four values.
            if (nBefCount == nChallengeEndCount)
            {
                strDiffWT = "-";
                strDiffSMM = "-";
                strDiffBFM = "-";
                strDiffPBF = "-";
            }
            else
            {
                // A zero change shows "-0.0" for WT and BFM but "+0.0" for SMM. Positive changes
                // get a "+" prefix. Negative changes keep their sign from ConvertKgToFloat, and
                // all three get UnitKg.
                strDiffWT = (nDiffWT == 0) ? "-0.0"  + ClsInterfaceSettings.getInstance().UnitKg : (nDiffWT > 0) ? "+" + (new CommonUtils()).ConvertKgToFloat(nDiffWT, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : (new CommonUtils()).ConvertKgToFloat(nDiffWT, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                strDiffSMM = (nDiffSMM == 0) ? "+0.0"  + ClsInterfaceSettings.getInstance().UnitKg : (nDiffSMM > 0) ? "+" + (new CommonUtils()).ConvertKgToFloat(nDiffSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : (new CommonUtils()).ConvertKgToFloat(nDiffSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                strDiffBFM = (nDiffBFM == 0) ? "-0.0"  + ClsInterfaceSettings.getInstance().UnitKg : (nDiffBFM > 0) ? "+" + (new CommonUtils()).ConvertKgToFloat(nDiffBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : (new CommonUtils()).ConvertKgToFloat(nDiffBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                // PBF does not go through ConvertKgToFloat and has no unit: -2.2 gives "-2.2%",
                // 1.5 gives "+1.5%", and zero gives "-0.0%".
                strDiffPBF = (nDiffPBF == 0) ? "-0.0%" : (nDiffPBF > 0) ? "+" + strDiffPBF + "%" : strDiffPBF + "%";
            }

            lblGoalWT.Text = strDiffWT;
            lblGoalSMM.Text = strDiffSMM;
            lblGoalBFM.Text = strDiffBFM;
            lblGoalPBF.Text = strDiffPBF;

            // The goal record's values are shown as they are, not as differences. They use the
            // same sign, zero and unit rules as above and are wrapped in parentheses.
            float nGDiffWT = float.Parse(clsGoalWelvetraData.WT, CultureInfo.InvariantCulture);
            float nGDiffSMM = float.Parse(clsGoalWelvetraData.SMM, CultureInfo.InvariantCulture);
            float nGDiffBFM = float.Parse(clsGoalWelvetraData.BFM, CultureInfo.InvariantCulture);
            float nGDiffPBF = float.Parse(clsGoalWelvetraData.PBF, CultureInfo.InvariantCulture);

            string strGDiffWT = nGDiffWT.ToString("0.0");
            string strGDiffSMM = nGDiffSMM.ToString("0.0");
            string strGDiffBFM = nGDiffBFM.ToString("0.0");
            string strGDiffPBF = nGDiffPBF.ToString("0.0");

            strGDiffWT = (nGDiffWT == 0) ? "-0.0"  + ClsInterfaceSettings.getInstance().UnitKg : (nGDiffWT > 0) ? "+" + (new CommonUtils()).ConvertKgToFloat(nGDiffWT, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : (new CommonUtils()).ConvertKgToFloat(nGDiffWT, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            strGDiffSMM = (nGDiffSMM == 0) ? "+0.0"  + ClsInterfaceSettings.getInstance().UnitKg : (nGDiffSMM > 0) ? "+" + (new CommonUtils()).ConvertKgToFloat(nGDiffSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : (new CommonUtils()).ConvertKgToFloat(nGDiffSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            strGDiffBFM = (nGDiffBFM == 0) ? "-0.0"  + ClsInterfaceSettings.getInstance().UnitKg : (nGDiffBFM > 0) ? "+" + (new CommonUtils()).ConvertKgToFloat(nGDiffBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : (new CommonUtils()).ConvertKgToFloat(nGDiffBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
            strGDiffPBF = (nGDiffPBF == 0) ? "-0.0%" : (nGDiffPBF > 0) ? "+" + strGDiffPBF + "%" : strGDiffPBF + "%";

            lblDiffWT.Text = "(" + strGDiffWT + ")";
            lblDiffSMM.Text = "(" + strGDiffSMM + ")";
            lblDiffBFM.Text = "(" + strGDiffBFM + ")";
            lblDiffPBF.Text = "(" + strGDiffPBF + ")";

            // The parenthesised goal values are visible only when viewing another user's profile.
            // For the user's own profile they are filled but hidden.
            if (ClsInterfaceSettings.getInstance().CUID != clsGridProfileUserInfo.CUID)
            {   //다른 사람 정보 일 경우.
                //목표는 무조건 표시.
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
        /// <summary>
        /// Forwards a captured photo to the edit page when one exists. Otherwise it does nothing,
        /// and any exception is logged, not thrown.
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

        #region IDisposable Support
        /// <summary>
        /// disposedValue makes a second call a no-op. The disposing flag is not checked, so the
        /// same cleanup runs either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (m_EditProfilePage != null)
                {
                    m_EditProfilePage.Dispose();
                }
                m_EditProfilePage = null;

                if (m_ChallengerBadgePage != null)
                {
                    m_ChallengerBadgePage.Dispose();
                }
                m_ChallengerBadgePage = null;

                // After the child pages are disposed, the resource dictionary is cleared and the
                // main and overlay views are passed to CommonUtils.RemoveSubview. Cached lists are
                // then emptied and all references nulled.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                CommonUtils.RemoveSubview((View)gridMainView);
                CommonUtils.RemoveSubview(overlay);

                // After this, handlers that read clsGridProfileUserInfo or the view model would
                // hit null references, so the page must not be shown again.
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
        /// Public entry point that runs the full cleanup once. Repeated calls are ignored through
        /// disposedValue.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
