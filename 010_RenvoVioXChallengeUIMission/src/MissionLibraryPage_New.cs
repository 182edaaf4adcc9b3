/*
 * Shows a pageable, filterable list of mission-library cards and lets the user add a mission to
 * their own list. The page builds a form-encoded request and assigns it to the view model's
 * HttpPostContent, which starts a library fetch. Fetched items are appended to an observable
 * collection, and a MissionLibraryListView notification then tells the page to render cards for
 * the newest page. Picking a category clears everything and starts again at page 1, while the
 * "more" panel asks for the next page. Adding a mission opens a modal page, and when that
 * completes the whole card list is rebuilt so the button states are current.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary>
    /// Fetches mission-library pages from the network and keeps the accumulated items in one
    /// collection that the page renders from.
    /// </summary>
    public class MissionLibraryPageViewModel_New : INotifyPropertyChanged
    {
        private const string URL_GET_MISSION_MISSIONLIBRARY = "GetMissionLibrary";

        private Page page;

        /// <summary>
        /// Backing field for the last request body; the property setter stores it here and
        /// immediately starts a fetch with it.
        /// </summary>
        private HttpContent _httpPostContent;

        #region Property Changed

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Grows across pages because each successful fetch appends and never clears; only the page
        /// clears it, when the category changes.
        /// </summary>
        public ObservableCollection<MissionLibraryModel> MissionLibraryListView { get; private set; }

        /// <summary>
        /// Has no notification of its own; its value reaches bindings through the empty-name
        /// notifications raised after each fetch.
        /// </summary>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Starts hidden once the stored helper setting equals "1", so a dismissed helper stays
        /// hidden on later visits.
        /// </summary>
        public bool IsVisibleHelperView { get; set; }

        public HttpContent HttpPostContent
        {
            get => _httpPostContent;
            set
            {
                // A null assignment is ignored, so it neither clears the stored content nor starts
                // a request.
                if (value == null)
                {
                    return;
                }

                _httpPostContent = value;
                // The returned task is not awaited, so the setter returns at once and results
                // arrive later through PropertyChanged.
                GetMissionLibrary(HttpPostContent);
            }
        }

        public MissionLibraryPageViewModel_New(Page page)
        {
            this.page = page;
            MissionLibraryListView = new ObservableCollection<MissionLibraryModel>();
            IsVisibleHelperView = Settings.GeneralSettingsHiddenHelperMissionLibrary.Equals("1") ? false : true;
            OnPropertyChanged(string.Empty);
        }

        public void SetSelectedCategory(HttpContent httpContent)
        {

        }

        /// <summary>
        /// Always returns 0, so callers learn the outcome only from the collection and the
        /// notifications, not from the result.
        /// </summary>
        public async Task<int> GetMissionLibrary(HttpContent httpContent)
        {
            IsBusy = true;
            var network = new Network();
            string apiPath = URL_GET_MISSION_MISSIONLIBRARY;

            // The response's Data is loosely typed, so it is serialized back to JSON and then
            // deserialized into typed MissionLibraryModel items.
            ResponseCode responseResult = await network.HttpRequestAPI(apiPath, httpContent, "challenge_v3", 10000);

            if (responseResult.IsSuccess)
            {
                var strData = JsonConvert.SerializeObject(responseResult.Data);

                var missionLibraryList = (List<MissionLibraryModel>)JsonConvert.DeserializeObject(strData, typeof(List<MissionLibraryModel>));

                // Collection changes and notifications are queued to the main thread because
                // MissionLibraryListView is bound to UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (responseResult.IsSuccess)
                    {
                        foreach (var missionLibraryModel in missionLibraryList)
                        {
                            // Kept as object because it can be replaced by an image source instead
                            // of a path string.
                            object imagePath = missionLibraryModel.PhotoFilePath;
                            bool isExistProfilePhoto = true;
                            List<string> badgeList = new List<string>();

                            // Profile Image 빈값 체크 후 값 할당
                            if (string.IsNullOrEmpty((string)imagePath))
                            {
                                // With no photo path, a default image is shown, and IsShowImage
                                // and IsShowDefaultImage are set as opposite flags for the view.
                                imagePath = ImageResources.ImageResourceSource("imgProfileDefaultImage.png");
                                isExistProfilePhoto = false;
                            }

                            // Empty badges are skipped, so BadgeList holds zero to three entries,
                            // in this order: ranking, SMM, then BFM.
                            if (!string.IsNullOrEmpty(missionLibraryModel.RankingBadge))
                            {
                                badgeList.Add(missionLibraryModel.RankingBadge);
                            }

                            if (!string.IsNullOrEmpty(missionLibraryModel.SMM_Badge))
                            {
                                badgeList.Add(missionLibraryModel.SMM_Badge);
                            }

                            if (!string.IsNullOrEmpty(missionLibraryModel.BFM_Badge))
                            {
                                badgeList.Add(missionLibraryModel.BFM_Badge);
                            }

                            // Builds a fresh model per item: server fields are copied, and the
                            // derived values are added (badge list, profile image, photo flags,
                            // and collapsed description and story).
                            MissionLibraryModel missionLibraryListModel = new MissionLibraryModel
                            {
                                ChallengeID = missionLibraryModel.ChallengeID,
                                MissionLibraryID = missionLibraryModel.MissionLibraryID,
                                MissionName = missionLibraryModel.MissionName,
                                RecommendationReason = missionLibraryModel.RecommendationReason,
                                MissionCategory = missionLibraryModel.MissionCategory,
                                MissionDescription = missionLibraryModel.MissionDescription,
                                IsRecommendation = missionLibraryModel.IsRecommendation,
                                PhotoFilePath = missionLibraryModel.PhotoFilePath,
                                StoryCUID = missionLibraryModel.StoryCUID,
                                NickName = missionLibraryModel.NickName,
                                MissionStoryContents = missionLibraryModel.MissionStoryContents,
                                IsMyMission = missionLibraryModel.IsMyMission,
                                IsExistNext = missionLibraryModel.IsExistNext,
                                BadgeList = badgeList,
                                IsFullMissionDescription = false,
                                IsFullMissionStoryContents = false,
                                LogCode = missionLibraryModel.LogCode,
                                ProfilePhotoFilePath = imagePath,
                                IsShowImage = isExistProfilePhoto,
                                IsShowDefaultImage = !isExistProfilePhoto,
                                DefaultMissionWeek = missionLibraryModel.DefaultMissionWeek,
                                DefaultMissionTime = missionLibraryModel.DefaultMissionTime,
                            };

                            // Appends rather than replaces, so page 2 items follow page 1 items
                            // and the page renders only from the new page's start index.
                            MissionLibraryListView.Add(missionLibraryListModel);
                        }
                    }

                    // The empty-name notification refreshes every binding, including IsBusy; the
                    // named one afterwards is what the page listens for to draw cards.
                    IsBusy = false;
                    OnPropertyChanged(string.Empty);
                    OnPropertyChanged(nameof(MissionLibraryListView));
                });
            }
            else
            {
                // On failure the MissionLibraryListView notification is still raised, so the page's
                // loading overlay is hidden by this path as well.
                IsBusy = false;
                OnPropertyChanged(string.Empty);
                OnPropertyChanged(nameof(MissionLibraryListView));
                // The alert text is the server's error message, and the awaited alert keeps this
                // method running until the user dismisses it.
                await page.DisplayAlert("", responseResult.ErrorMsg, AppResources.common_string_1);
            }
            return 0;
        }
    }

    public partial class MissionLibraryPage_New : ContentPage, IDisposable
    {
        /// <summary>
        /// Only assigned from outside and cleared on dispose; nothing here reads it.
        /// </summary>
        public ClsChallengeProfile Profile { get; set; }

        /// <summary>
        /// Raised by the back button when no mission was added in this session.
        /// </summary>
        public event EventHandler evtClose;
        /// <summary>
        /// Raised by the back button with the ID of the last mission added in this session.
        /// </summary>
        public event EventHandler<string> evtAdd;

        private MissionLibraryPageViewModel_New missionLibraryPageViewModel;

        /// <summary>
        /// The modal add page that is open at the moment, or null; its events are handled by the
        /// two handlers below.
        /// </summary>
        private AddMyMissionPage m_AddMyMissionPage;

        /// <summary>
        /// Set once a mission is added and never reset, which switches the back button from
        /// evtClose to evtAdd.
        /// </summary>
        private bool m_bIsAdded;
        /// <summary>
        /// 1-based page index; SetMissionCardList uses it to find where the newly appended items
        /// start.
        /// </summary>
        private int m_nPageNo;
        /// <summary>
        /// Current category filter, sent again with every "more" request so paging stays inside one
        /// category.
        /// </summary>
        private string m_strMissionCategory;
        private string m_strSelectedMissionLibraryID;

        #region IDispose

        /// <summary>
        /// Guards against a second teardown when Dispose is called more than once.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Disposes the open add page, clears resources and removes the main views, then drops the
        /// view model and profile references.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (m_AddMyMissionPage != null)
                {
                    m_AddMyMissionPage.Dispose();
                }
                m_AddMyMissionPage = null;
                
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;

                // CommonUtils.RemoveSubview is called on the main grid and the loading overlay.
                CommonUtils.RemoveSubview(gridMainView);
                CommonUtils.RemoveSubview(overlay);

                missionLibraryPageViewModel = null;

                Profile = null;

            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// The XAML controls must exist before InitData, because InitData wires events on them and
        /// starts the first fetch.
        /// </summary>
        public MissionLibraryPage_New()
        {
            InitializeComponent();
            InitData();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// One second after the page disappears, a one-shot timer (the callback returns false)
        /// forces a full-generation garbage collection.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);
                return false;
            });
        }
        
        /// <summary>
        /// Resets the state to page 1 with no category, creates the view model, starts the first
        /// fetch and wires the category filter and helper texts.
        /// </summary>
        private void InitData()
        {
            m_nPageNo = 1;
            m_strMissionCategory = "";

            // This field set is rebuilt in three places and only PageNo and MissionCategory change
            // between them; an empty category is sent here.
            var httpContent = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("PageNo", m_nPageNo.ToString()),
                new KeyValuePair<string, string>("MissionCategory", ""),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            missionLibraryPageViewModel = new MissionLibraryPageViewModel_New(this);
            // Assigning the content is what starts the first request; the success handler posts
            // its notification to the main thread, so it runs after the subscription below is
            // added.
            missionLibraryPageViewModel.HttpPostContent = httpContent;
            missionLibraryPageViewModel.PropertyChanged += MissionLibraryPageViewModel_PropertyChanged;

            BindingContext = missionLibraryPageViewModel;

            // The category filter's change event is routed to a handler that restarts paging from
            // page 1.
            pnlMissionCategoryFilterView.evtChancedCategory += PnlMissionCategoryFilterView_EvtChancedCategory;

            pnlBaseHelperView.HelperTitle = AppResources.challenge_mission_missionlibrary_2;
            pnlBaseHelperView.HelperMent = AppResources.challenge_mission_missionlibrary_3;
        }

        /// <summary>
        /// Returns through evtAdd if a mission was added during this visit, otherwise through
        /// evtClose; both handlers must be attached by the caller.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (m_bIsAdded)
            {
                evtAdd(sender, m_strSelectedMissionLibraryID);
            }
            else
            {
                evtClose(sender, e);
            }
        }

        /// <summary>
        /// Stores "1" so later view models start with the helper hidden, then hides it on this one.
        /// </summary>
        private void BaseHelper_evtClose(object sender, EventArgs e)
        {
            Settings.GeneralSettingsHiddenHelperMissionLibrary = "1";
            missionLibraryPageViewModel.IsVisibleHelperView = false;
        }

        /// <summary>
        /// Each add button's BindingContext is the model it was built for in SetMissionCard, so the
        /// cast gives back the clicked mission.
        /// </summary>
        private void AddMyMission_Clicked(object sender, EventArgs e)
        {
            MissionLibraryModel missionDataList = (MissionLibraryModel)((Button)sender).BindingContext;

            // Missions already in the user's list do nothing when tapped.
            if (missionDataList.IsMyMission)
            {
                return;
            }

            goAddMyMissionPage(missionDataList); 
        }

        /// <summary>
        /// The modal page may close without adding; only when its MissionData reports IsMyMission
        /// is the list updated.
        /// </summary>
        private void M_AddMyMissionPage_EvtComplete(object sender, EventArgs e)
        {
            if (m_AddMyMissionPage.MissionData.IsMyMission)
            {
                foreach (var model in missionLibraryPageViewModel.MissionLibraryListView)
                {
                    // Matches by MissionLibraryID and stops at the first match, so only one item
                    // is changed.
                    if (model.MissionLibraryID == m_AddMyMissionPage.MissionData.MissionLibraryID)
                    {
                        model.IsMyMission = true;

                        // Passes true to rebuild every card, because each add button's text and
                        // colours are set once, when its card is built.
                        SetMissionCardList(missionLibraryPageViewModel.MissionLibraryListView, true);

                        m_strSelectedMissionLibraryID = model.MissionLibraryID;

                        m_bIsAdded = true;
                        // The modal is closed after the state has been recorded, so the back
                        // button can then report this ID through evtAdd.
                        Navigation.PopModalAsync(false);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Disposes and releases the modal page when the user closes it without completing.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if(m_AddMyMissionPage != null)
            {
                m_AddMyMissionPage.Dispose();
            }

            Navigation.PopModalAsync(false);
            m_AddMyMissionPage = null;
        }

        /// <summary>
        /// Only the MissionLibraryListView notification triggers rendering; the empty-name
        /// notification raised just before it is ignored here.
        /// </summary>
        private void MissionLibraryPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MissionLibraryPageViewModel_New.MissionLibraryListView))
            {
                SetMissionCardList(missionLibraryPageViewModel.MissionLibraryListView);

                // The overlay is hidden after a one-shot one-second delay, after the new cards
                // have been added.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    overlay.IsVisible = false;

                    return false;
                });
            }
        }

        /// <summary>
        /// Restarts paging for the chosen category: the cards and the collection are cleared first,
        /// so page 1 renders from index 0.
        /// </summary>
        private void PnlMissionCategoryFilterView_EvtChancedCategory(object sender, string e)
        {
            overlay.IsVisible = true;

            m_strMissionCategory = e;
            m_nPageNo = 1;

            pnlMissionCardList.Children.Clear();
            missionLibraryPageViewModel.MissionLibraryListView.Clear();

            var httpContent = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("PageNo", m_nPageNo.ToString()),
                new KeyValuePair<string, string>("MissionCategory", m_strMissionCategory),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            missionLibraryPageViewModel.HttpPostContent = httpContent;
        }

        /// <summary>
        /// Shows the "more" panel from the last item's IsExistNext, then draws either all cards or
        /// only the current page's slice.
        /// </summary>
        private void SetMissionCardList(ObservableCollection<MissionLibraryModel> missionLibraryListView, bool bIsAll = false)
        {
            if (missionLibraryListView != null && missionLibraryListView.Count > 0)
            {
                // Only the last loaded item decides whether more pages exist; with an empty
                // collection, the panel keeps its current visibility.
                if (!missionLibraryListView[missionLibraryListView.Count - 1].IsExistNext) //? false
                {
                    pnlAddViewMission.IsVisible = false;
                }
                else //? true
                {
                    pnlAddViewMission.IsVisible = true;
                }
            }

            // The full rebuild clears the card panel first, so cards that already exist are not
            // duplicated.
            if (bIsAll)
            {
                pnlMissionCardList.Children.Clear();

                for (int i = 0; i < missionLibraryListView.Count; i++)
                {
                    SetMissionCard(missionLibraryListView[i]);
                }
            }
            else
            {
                // Assumes five items per page: for m_nPageNo = 3, rendering starts at index (3 −
                // 1) × 5 = 10 and goes to the end of the collection.
                for (int i = ((m_nPageNo - 1) * 5); i < missionLibraryListView.Count; i++)
                {
                    SetMissionCard(missionLibraryListView[i]);
                }
            }
        }

        /// <summary>
        /// Any earlier modal reference is only dropped, not disposed, before a new one is created.
        /// </summary>
        private void goAddMyMissionPage(MissionLibraryModel clsMissionData)
        {
            if (m_AddMyMissionPage != null)
            {
                m_AddMyMissionPage = null;
            }

            m_AddMyMissionPage = new AddMyMissionPage();
            m_AddMyMissionPage.MissionData = clsMissionData;
            m_AddMyMissionPage.evtClose += View_EvtClose;
            m_AddMyMissionPage.evtComplete += M_AddMyMissionPage_EvtComplete;
            // MissionData must be set before InitData runs.
            m_AddMyMissionPage.InitData();

            Navigation.PushModalAsync(m_AddMyMissionPage, false);
        }

        /// <summary>
        /// Requests the next page in the current category and shows the overlay until the resulting
        /// cards are drawn.
        /// </summary>
        private void AddViewMissionLibrary_Clicked(object sender, EventArgs e)
        {
            overlay.IsVisible = true;

            if (missionLibraryPageViewModel != null)
            {
                // With no cards on screen, the request is for page 1 again; otherwise the page
                // number goes up by one.
                if (pnlMissionCardList.Children.Count < 1)
                {
                    m_nPageNo = 1;
                }
                else
                {
                    m_nPageNo++;
                }

                var httpContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("PageNo", m_nPageNo.ToString()),
                    new KeyValuePair<string, string>("MissionCategory", m_strMissionCategory),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });

                // The new content starts the fetch, and its items are appended and rendered from
                // the new page's start index.
                missionLibraryPageViewModel.HttpPostContent = httpContent;
            }
        }

        /// <summary>
        /// Builds one card: a MissionCardView bound to the model, with an add button below it on an
        /// active background.
        /// </summary>
        private void SetMissionCard(MissionLibraryModel missionLibraryModel)
        {
            StackLayout stackLayout = new StackLayout();
            stackLayout.Orientation = StackOrientation.Vertical;
            stackLayout.Spacing = 0;
            stackLayout.MinimumHeightRequest = 500;

            var missionCardView = new MissionCardView();
            missionCardView.BindingContext = missionLibraryModel;

            Grid grid = new Grid();
            grid.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"];

            Button buttonAdd = new Button();
            buttonAdd.Margin = new Thickness(68, 16, 68, 24);
            buttonAdd.BindingContext = missionLibraryModel;
            buttonAdd.HeightRequest = 40;
            buttonAdd.CornerRadius = 4;
            buttonAdd.Text = AppResources.challenge_mission_missionlibrary_8;
            buttonAdd.BackgroundColor = (Color)DefaultResource["COLOR_ACTIVEBUTTON"];
            buttonAdd.TextColor = (Color)DefaultResource["COLOR_ACTIVEBUTTON_TEXT"];
            buttonAdd.FontSize = 14;
            buttonAdd.FontAttributes = FontAttributes.Bold;
            buttonAdd.VerticalOptions = LayoutOptions.End;

            // The button shares the model as its BindingContext, which is how AddMyMission_Clicked
            // finds the mission.
            buttonAdd.Clicked += AddMyMission_Clicked;

            grid.Children.Add(buttonAdd);

            grid.IsVisible = true;

            Binding myBinding = new Binding(nameof(MissionLibraryModel.IsMyMission));

            // The button's look is chosen once, from IsMyMission at build time, so a later change
            // to it needs the card to be rebuilt.
            if (missionLibraryModel.IsMyMission)
            {
                buttonAdd.Text = AppResources.challenge_mission_mymission_54;
                buttonAdd.BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                buttonAdd.TextColor = (Color)DefaultResource["COLOR_BUTTON_TEXT"];
            }
            else
            {
                buttonAdd.Text = AppResources.challenge_mission_missionlibrary_8;
                buttonAdd.BackgroundColor = (Color)DefaultResource["COLOR_ACTIVEBUTTON"];
                buttonAdd.TextColor = (Color)DefaultResource["COLOR_ACTIVEBUTTON_TEXT"];
            }

            stackLayout.Children.Add(missionCardView);
            stackLayout.Children.Add(grid);

            // Cards are appended in call order, so the panel follows the order of the collection.
            pnlMissionCardList.Children.Add(stackLayout);
        }
    }
}
