/*
 * Shows a mission ranking screen: a 16-interval ranking graph, the user's own achievement and
 * rank, and a list of ranked challengers shown 20 rows at a time. Initialize puts a placeholder
 * graph in place and then requests ranking data. A successful response rebuilds the graph, unless
 * it is the challenge's first day, and then rebuilds the list. Tapping a row or the header opens a
 * modal profile page whose photo and profile events are passed on to this view's subscribers.
 * Closing that page can trigger a reload. EvtIsLoading is raised true when a load starts and false
 * after it finishes or fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Info;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MyMissionRankingView : ContentView, IDisposable
    {
        #region Constants



        /// <summary>
        /// Endpoint name passed to Network.HttpRequestAPI together with the "challenge_v3"
        /// argument.
        /// </summary>
        private const string URL_GET_MISSION_RANKING = "GetMissionRanking";


        /// <summary>
        /// Rows added per call to AddRankingListPage; page n covers item indices n*20 through
        /// n*20+19.
        /// </summary>
        private const int RANKING_PAGE_COUNT = 20;
        #endregion

        #region Variables
        /// <summary>
        /// The bool is the loading state. This is invoked without a null check in several places,
        /// so a subscriber must be attached before Initialize, UpdateData or the "more" button
        /// runs, or those calls throw NullReferenceException.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Passes on the profile page's EvtTakePhoto with the page as sender and its string array
        /// unchanged.
        /// </summary>
        public event EventHandler<string[]> EvtTakePhoto;
        /// <summary>
        /// Passes on the profile page's EvtChangedProfile with the page as sender and its bool
        /// unchanged.
        /// </summary>
        public event EventHandler<bool> EvtChangedProfile;
        public event EventHandler evtClose;
        protected virtual void OnEvtClose(EventArgs e)
        {
            evtClose?.Invoke(this, e);
        }
        /// <summary>
        /// Raised through OnEvtMessageBox with a title, a message and any number of button names.
        /// </summary>
        public event EvtMessageBox evtMessageBox;
        protected virtual void OnEvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            evtMessageBox?.Invoke(strTitle, strMent, strButtonName);
        }


        /// <summary>
        /// Graph data from the last successful response; SetRankingGraph reads it.
        /// </summary>
        private ClsRankingStandardDataModel clsRankingStandardDataModel;
        /// <summary>
        /// The graph control currently in gridRankingGraph. It is replaced on each graph build and
        /// disposed in Dispose.
        /// </summary>
        private ClsRankingGraph1 m_rankingGraph;

        /// <summary>
        /// Index of the next page AddRankingListPage will append. SetRankingList resets it to 0 on
        /// every load.
        /// </summary>
        private int m_nRankingPage;

        /// <summary>
        /// The row flagged IsMyRanking in the last list that had one. It is bound to the header and
        /// opened by a header tap, and stays null until such a row arrives.
        /// </summary>
        private ClsChallengeProfile m_MyProfile;
        /// <summary>
        /// Holds every row from the response, while m_ViewListitems holds only the pages appended
        /// so far and is the list's ItemsSource.
        /// </summary>
        private ObservableCollection<ClsChallengeProfile> m_items;
        private ObservableCollection<ClsChallengeProfile> m_ViewListitems;

        /// <summary>
        /// The modal profile page currently open, or null when none is shown.
        /// </summary>
        private ChallengerProfilePage_New m_ChallengerProfilePage;


        #endregion

        public MyMissionRankingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows a graph with no position and all-zero intervals until the first response replaces
        /// it.
        /// </summary>
        private void InitData()
        {



            SetEmptyRankingGraph();

        }
        /// <summary>
        /// Adds the placeholder graph before requesting data. UpdateData skips that step, so
        /// calling Initialize again adds a second graph beside the first until a response clears
        /// the grid.
        /// </summary>
        public void Initialize()
        {
            InitData();

            GetMissionRanking();
        }

        public void UpdateData()
        {
            GetMissionRanking();
        }






        /// <summary>
        /// Does nothing until a load has found the user's own row.
        /// </summary>
        private void listRankingHeader_Clicked(object sender, EventArgs e)
        {
            if (m_MyProfile == null)
                return;

            GoChallengerProfilePage(m_MyProfile);

        }

        /// <summary>
        /// Items that are not ClsChallengeProfile are ignored.
        /// </summary>
        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as ClsChallengeProfile;
            if (item == null)
                return;

            GoChallengerProfilePage(item);
        }

        /// <summary>
        /// Drops the reference to any earlier page; only View_EvtClose and Dispose dispose a page.
        /// The new page is pushed modally without animation, and the push is not awaited.
        /// </summary>
        private void GoChallengerProfilePage(ClsChallengeProfile clsRankingData)
        {

            if (m_ChallengerProfilePage != null)
            {
                m_ChallengerProfilePage = null;
            }

            if (clsRankingData == null)
                return;


            m_ChallengerProfilePage = new ChallengerProfilePage_New(clsRankingData);

            m_ChallengerProfilePage.evtClose += View_EvtClose;
            m_ChallengerProfilePage.EvtTakePhoto += M_ChallengerProfilePage_EvtTakePhoto;
            m_ChallengerProfilePage.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;

            Navigation.PushModalAsync(m_ChallengerProfilePage, false);


        }

        /// <summary>
        /// Exceptions thrown by outside handlers are logged here, so they never reach the profile
        /// page that raised the event.
        /// </summary>
        private void M_ChallengerProfilePage_EvtChangedProfile(object sender, bool e)
        {
            try
            {
                EvtChangedProfile?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengerProfilePage_EvtTakePhoto(object sender, string[] e)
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

        /// <summary>
        /// The bool from the profile page decides whether to reload. True refetches the ranking
        /// after the modal is popped. False only closes the page, and a full collection then
        /// follows.
        /// </summary>
        private void View_EvtClose(object sender, bool e)
        {
            if (m_ChallengerProfilePage != null)
            {
                m_ChallengerProfilePage.Dispose();
            }

            Navigation.PopModalAsync(false);

            if (e)
            {
                GetMissionRanking();
            }

            m_ChallengerProfilePage = null;
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Starts the request and returns at once. The form's Code is ChallengeID plus "_MISSION",
        /// so a challenge ID "C1" sends "C1_MISSION". On success, the async method clears the
        /// loading state itself.
        /// </summary>
        public void GetMissionRanking()
        {
            EvtIsLoading.Invoke(null, true);

            string strCode = ClsInterfaceSettings.getInstance().ChallengeID + "_MISSION";
            HttpContent httpContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID), new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("Code", strCode),new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),new KeyValuePair<string, string>("CountryCode",Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType",ClsInterfaceSettings.getInstance().AppType),new KeyValuePair<string, string>("AppVersion",ClsInterfaceSettings.getInstance().AppVersion),new KeyValuePair<string, string>("OSVersion",ClsInterfaceSettings.getInstance().OSVersion), new KeyValuePair<string, string>("PhoneModel",ClsInterfaceSettings.getInstance().PhoneModel)
            });

            // This continuation runs only when the task faults, so t.Exception is non-null. It
            // logs the error and clears the loading state on the main thread.
            GetMissionRanking(httpContent).ContinueWith(t =>
            {
                ServerLog.ServerWriteLog("Exception", "", t.Exception.ToString(), "", "", "appdebug");
                Device.BeginInvokeOnMainThread(() => EvtIsLoading?.Invoke(null, false));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// The result is always 0. The last HttpRequestAPI argument is 10000. On failure only the
        /// loading flag is cleared, and the graph and list keep what they showed before.
        /// </summary>
        public async Task<int> GetMissionRanking(HttpContent httpContent)
        {
            Network network = new Network();

            string strURL = URL_GET_MISSION_RANKING;

            ResponseCode result = await network.HttpRequestAPI(strURL, httpContent, "challenge_v3", 10000);

            if (result.IsSuccess)
            {
                // Serializes result.Data back to JSON and then deserializes it, which converts
                // whatever object shape Data has into the typed response model.
                ClsMissionRankingResponseModel clsMissionRankingResponseModel = (ClsMissionRankingResponseModel)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(result.Data), typeof(ClsMissionRankingResponseModel));



                clsRankingStandardDataModel = clsMissionRankingResponseModel.GraphData;


                // On the first day the no-data message is shown and SetRankingGraph is skipped, so
                // the grid keeps whatever graph it already held (placeholder or previous). The
                // list is still built below.
                if (clsMissionRankingResponseModel.RankingData.IsFirstDay)
                {
                    lbNoData.Text = AppResources.challenge_main_challengeinbodyranking_29;
                    lbNoData.IsVisible = true;
                }
                else
                {
                    lbNoData.IsVisible = false;
                    SetRankingGraph();
                }

                SetRankingList(clsMissionRankingResponseModel.RankingData);

                // The timer returns false, so it fires once and clears the loading state one
                // second after the list is built.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                  {
                      EvtIsLoading.Invoke(null, false);
                      return false;
                  });
            }
            else
                EvtIsLoading.Invoke(null, false);

            return 0;
        }

        /// <summary>
        /// Adds to the grid without clearing it. Only SetRankingGraph clears earlier graphs.
        /// </summary>
        private void SetEmptyRankingGraph()
        {
            m_rankingGraph = new ClsRankingGraph1(-1, new float[16], AppResources.challenge_main_challengeinbodyrankinggraph_1, AppResources.challenge_main_challengeinbodyrankinggraph_2);

            gridRankingGraph.Children.Add(m_rankingGraph);
        }

        /// <summary>
        /// Removes the old graph from the grid, then builds a new one. Interval values are copied
        /// only when exactly 16 are present; any other count, such as 15, gives 16 zeros.
        /// </summary>
        private void SetRankingGraph()
        {
            gridRankingGraph.Children.Clear();

            float[] nGraphValue = new float[16];
            for (int i = 0; i < 16; i++)
            {
                if (clsRankingStandardDataModel.IntervalValue != null && clsRankingStandardDataModel.IntervalValue.Count == 16)
                    nGraphValue[i] = (float)clsRankingStandardDataModel.IntervalValue[i];
                else
                    nGraphValue[i] = 0.0f;
            }

            // Position -1 means no own position. A MyRankingIndex that is not an integer makes
            // int.Parse throw, which faults the request task, and its continuation logs the error.
            int m_nMyPosition = -1;
            if (clsRankingStandardDataModel.MyRankingIndex != null)
                m_nMyPosition = int.Parse(clsRankingStandardDataModel.MyRankingIndex);

            m_rankingGraph = new ClsRankingGraph1(m_nMyPosition, nGraphValue, AppResources.challenge_main_challengeinbodyrankinggraph_1, AppResources.challenge_main_challengeinbodyrankinggraph_2);

            gridRankingGraph.Children.Add(m_rankingGraph);
        }


        /// <summary>
        /// Fills the summary labels and rebuilds both row collections from the response. Completion
        /// values use format "0.#", so "12.34" shows as 12.3 and "12" as 12, followed by the unit
        /// text. An unparsable value shows as 0.
        /// </summary>
        private void SetRankingList(ClsMissionRankingModel clsMissionRankingModel)
        {
            string myMission = clsMissionRankingModel.MissionComplete;

            string myMissionAVG = AppResources.challenge_mission_myranking_2;


            string myTotalRank = AppResources.challenge_main_challengeinbodyranking_4;

            string myTotalJoin = AppResources.challenge_mission_myranking_3;

            // An empty MissionComplete shows "-" and blanks the average line.
            if (!string.IsNullOrEmpty(clsMissionRankingModel.MissionComplete))
            {
                float myMissionValue = 0;
                float myMissionAvgValue = 0;

                float.TryParse(clsMissionRankingModel.MissionComplete, out myMissionValue);
                float.TryParse(clsMissionRankingModel.MissionCompleteAVG, out myMissionAvgValue);

                myMission = myMissionValue.ToString("0.#") + AppResources.challenge_mission_myranking_4;

                myMissionAVG = myMissionAVG + ": " + myMissionAvgValue.ToString("0.#") + AppResources.challenge_mission_myranking_4;
            }
            else
            {
                myMission = "-";
                myMissionAVG = "";
            }

            int nTotalRank = 0;
            int nTotalJoin = 0;

            // A failed parse leaves 0, so the templates then read rank 0 or total 0 after
            // "#COUNT#" and "#TOTAL#" are replaced.
            int.TryParse(clsMissionRankingModel.Ranking, out nTotalRank);
            int.TryParse(clsMissionRankingModel.ChallengeUserCount, out nTotalJoin);

            myTotalRank = myTotalRank.Replace("#COUNT#", nTotalRank.ToString());
            myTotalJoin = myTotalJoin.Replace("#TOTAL#", nTotalJoin.ToString());

            lblAchievementPER.Text = myMission;
            lblAchievementSubPER.Text = myMissionAVG;

            lblRankingPER.Text = myTotalRank;
            lblRankingSubPER.Text = myTotalJoin;



            // Fresh collections on each load. This is why AddRankingListPage compares and
            // reassigns ItemsSource.
            m_items = new ObservableCollection<ClsChallengeProfile>();
            m_ViewListitems = new ObservableCollection<ClsChallengeProfile>();

            // One list is reused for every row. It is cleared before each row and filled in the
            // order rank badge, SMM badge, BFM badge, skipping empty entries.
            List<string> lstBadge = new List<string>();
            for (int i = 0; i < clsMissionRankingModel.RankingList.Count; i++)
            {

                float fTotalMissionComplete = 0;
                float.TryParse(clsMissionRankingModel.RankingList[i].TotalMissionComplete, out fTotalMissionComplete);

                string missionValue, missionTransPercent;
                if (!string.IsNullOrEmpty(clsMissionRankingModel.RankingList[i].TotalMissionComplete))
                {
                    missionValue = fTotalMissionComplete.ToString("0.#") + AppResources.challenge_mission_myranking_4;
                    missionTransPercent = clsMissionRankingModel.RankingList[i].TotalMissionRate;
                }
                else
                {
                    missionValue = "-";
                    missionTransPercent = "";
                }


                bool isExitProfilePic = true;
                object cImage;

                // With no image URL, the bundled default picture is resized to 24x24 and flagged
                // as not a real photo. The last two constructor arguments are that flag and its
                // opposite.
                if (string.IsNullOrEmpty(clsMissionRankingModel.RankingList[i].ProfileImage))
                {

                    cImage = ImageResize.ResizeImageOfStreamImageSource((StreamImageSource)ImageResources.ImageResourceSource("imgProfileDefaultImage.png"), 24, 24);

                    isExitProfilePic = false;
                }
                else

                    cImage = new CommonUtils().GetImageByURLResize(clsMissionRankingModel.RankingList[i].ProfileImage, 24, 24);

                // Ranks "1" to "3" are matched as strings. The own-row check comes second, so the
                // user's row takes the "me" color even when it is in the top three.
                var color = (Color)DefaultResource["COLOR_TABBAR_TEXT_UNSELECTED"];

                string num = clsMissionRankingModel.RankingList[i].Ranking;

                if ("1" == num || "2" == num || "3" == num)
                {

                    color = (Color)DefaultResource["COLOR_RANKING_123"];

                }

                if (clsMissionRankingModel.RankingList[i].IsMyRanking == "1")
                {
                    color = (Color)DefaultResource["COLOR_RANKING_ME"];

                }

                lstBadge.Clear();

                if (!string.IsNullOrEmpty(clsMissionRankingModel.RankingList[i].RankingBadge))
                    lstBadge.Add(clsMissionRankingModel.RankingList[i].RankingBadge);

                if (!string.IsNullOrEmpty(clsMissionRankingModel.RankingList[i].SMM_Badge))
                    lstBadge.Add(clsMissionRankingModel.RankingList[i].SMM_Badge);

                if (!string.IsNullOrEmpty(clsMissionRankingModel.RankingList[i].BFM_Badge))
                    lstBadge.Add(clsMissionRankingModel.RankingList[i].BFM_Badge);

                m_items.Add(new ClsChallengeProfile
                    (num, color, cImage, clsMissionRankingModel.RankingList[i].NickName, "M", lstBadge, missionValue, missionTransPercent, false, isExitProfilePic, !isExitProfilePic));

                // m_items[i] is the row just added, because exactly one item is added per
                // iteration.
                m_items[i].CUID = clsMissionRankingModel.RankingList[i].CUID;

                // The own row is forced to the default-image display flags, whether or not it had
                // a photo URL.
                if (clsMissionRankingModel.RankingList[i].IsMyRanking == "1")
                {
                    m_MyProfile = m_items[i];

                    m_MyProfile.ProfileImage = cImage;
                    m_MyProfile.IsShowImage = false;
                    m_MyProfile.IsShowDefaultImage = true;

                }

            }

            // Each load starts the visible list over from the first 20 rows.
            m_nRankingPage = 0;

            AddRankingListPage();

            listRankingHeader.BindingContext = m_MyProfile;

            // Empties the response's row list once every row has been turned into a profile.
            if (clsMissionRankingModel != null && clsMissionRankingModel.RankingList != null)
            {
                clsMissionRankingModel.RankingList.Clear();
                clsMissionRankingModel.RankingList = null;
            }
            clsMissionRankingModel = null;

            if (lstBadge != null)
                lstBadge.Clear();

            lstBadge = null;
        }
        /// <summary>
        /// Runs on the main thread and appends the next page. With 45 rows, page 0 adds 0–19, page
        /// 1 adds 20–39, and page 2 adds 40–44, reaches index 45 and hides the "more" panel. With
        /// exactly 40 rows, page 1 ends without reaching the break, so the panel stays until one
        /// more tap adds nothing.
        /// </summary>
        private void AddRankingListPage()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                bool bRankingListFul = false;
                for (int i = m_nRankingPage * RANKING_PAGE_COUNT; i < (m_nRankingPage * RANKING_PAGE_COUNT) + RANKING_PAGE_COUNT; i++)
                {
                    if (i > m_items.Count - 1)
                    {
                        bRankingListFul = true;
                        break;
                    }
                    m_ViewListitems.Add(m_items[i]);
                }
                m_nRankingPage++;

                // The ItemsSource is assigned again whenever SetRankingList has replaced
                // m_ViewListitems, so the list always shows the current collection.
                if (listRanking.ItemsSource != m_ViewListitems)
                    listRanking.ItemsSource = m_ViewListitems;

                // Each row is given 48 units, so 20 rows request 960. An empty list leaves the
                // earlier height.
                if (m_ViewListitems.Count > 0)
                    listRanking.HeightRequest = m_ViewListitems.Count * 48;

                pnlAddViewRanking.IsVisible = !bRankingListFul;

                // Clears the loading state one second after the page is added, including the one
                // set by AddViewRanking_Clicked.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    EvtIsLoading.Invoke(null, false);
                    return false;
                });
            });
        }

        /// <summary>
        /// Builds a 48-high row grid with columns 52, star and 110. From left to right it holds
        /// rank index, avatar, nickname, three badge images and right-aligned rate and date text,
        /// all bound to the given profile.
        /// </summary>
        private void SelRankingListView(ClsChallengeProfile clsChallengeProfile)
        {
            Grid grdRankingList = new Grid();
            grdRankingList.ColumnDefinitions.Add(new ColumnDefinition { Width = 52 });
            grdRankingList.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdRankingList.ColumnDefinitions.Add(new ColumnDefinition { Width = 110 });
            grdRankingList.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"]; ;
            grdRankingList.HeightRequest = 48;

            grdRankingList.RowSpacing = 0;

            grdRankingList.BindingContext = clsChallengeProfile;


            Label lblIndex = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14,
                FontAttributes = FontAttributes.None
            };
            lblIndex.SetBinding(Label.TextColorProperty, new Binding("RankingColor", BindingMode.OneWay));
            lblIndex.SetBinding(Label.TextProperty, new Binding("Index", BindingMode.OneWay));
            Grid.SetColumn(lblIndex, 0);


            StackLayout stlRankingNameBadge = new StackLayout();
            stlRankingNameBadge.Orientation = StackOrientation.Horizontal;
            CircleImage CImageProfile = new CircleImage();

            // Rows flagged for the default image take ProfileImage as an ImageSource. Otherwise a
            // string ProfileImage gets a UriImageSource bound to the ProfileImage property, so the
            // picture follows later changes to it.
            if (clsChallengeProfile.IsShowDefaultImage)
            {
                CImageProfile.WidthRequest = 24;
                CImageProfile.HeightRequest = 24;
                CImageProfile.HorizontalOptions = LayoutOptions.Start;
                CImageProfile.VerticalOptions = LayoutOptions.Center;

                CImageProfile.Aspect = Xamarin.Forms.Aspect.AspectFit;


                CImageProfile.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowDefaultImage", BindingMode.OneWay));

                CImageProfile.Source = (ImageSource)clsChallengeProfile.ProfileImage;
            }
            else
            {

                CImageProfile.WidthRequest = 24;
                CImageProfile.HeightRequest = 24;
                CImageProfile.HorizontalOptions = LayoutOptions.Start;
                CImageProfile.VerticalOptions = LayoutOptions.Center;

                CImageProfile.Aspect = Xamarin.Forms.Aspect.AspectFit;


                CImageProfile.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowImage", BindingMode.OneWay));

                if (clsChallengeProfile.ProfileImage.GetType() == typeof(ImageSource))
                    CImageProfile.Source = (ImageSource)clsChallengeProfile.ProfileImage;
                else if (clsChallengeProfile.ProfileImage is string)
                {

                    UriImageSource imageSource = new UriImageSource();
                    imageSource.SetBinding(UriImageSource.UriProperty, new Binding("ProfileImage", BindingMode.OneWay));

                    CImageProfile.Source = imageSource;
                }
            }


            MultiLineLabel lblName = new MultiLineLabel
            {
                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"],
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14,
                FontAttributes = FontAttributes.None,
                Lines = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            lblName.SetBinding(Label.TextProperty, new Binding("NickName", BindingMode.Default));

            Image ImgBadge1 = new Image
            {
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            ImgBadge1.SetBinding(Image.SourceProperty, new Binding("RankingCode1", BindingMode.Default));


            Image ImgBadge2 = new Image
            {
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            ImgBadge2.SetBinding(Image.SourceProperty, new Binding("RankingCode2", BindingMode.Default));

            Image ImgBadge3 = new Image
            {
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            ImgBadge3.SetBinding(Image.SourceProperty, new Binding("RankingCode3", BindingMode.Default));



            stlRankingNameBadge.Children.Add(CImageProfile);
            stlRankingNameBadge.Children.Add(lblName);

            stlRankingNameBadge.Children.Add(ImgBadge1);
            stlRankingNameBadge.Children.Add(ImgBadge2);
            stlRankingNameBadge.Children.Add(ImgBadge3);


            Grid.SetColumn(stlRankingNameBadge, 1);

            Label lblRankingRate = new Label
            {
                Margin = new Thickness(0, 10, 16, 0),
                Padding = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 14,
                FontAttributes = FontAttributes.None,
                TextColor = (Color)DefaultResource["COLOR_TEXT_BLACK"]
            };
            lblRankingRate.SetBinding(Label.TextProperty, new Binding("AchievementPer", BindingMode.OneWay));

            Label lblReportDate = new Label
            {
                Margin = new Thickness(0, 27, 16, 0),
                Padding = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 10,
                FontAttributes = FontAttributes.None,
                TextColor = (Color)resourceDictionary["COLOR_RANKINGLIST_REPORTDATE"]
            };
            lblReportDate.SetBinding(Label.TextProperty, new Binding("ReportDate", BindingMode.OneWay));


            // Both labels span columns 1 and 2 and are right-aligned. Their top margins of 10 and
            // 27 stack the rate above the smaller date inside the 48-high row.
            Grid.SetColumn(lblRankingRate, 1);
            Grid.SetColumnSpan(lblRankingRate, 2);
            Grid.SetColumn(lblReportDate, 1);
            Grid.SetColumnSpan(lblReportDate, 2);

            // The transparent button spans all three columns and is added last, so it lies on top
            // and takes taps for the whole row.
            Button btnRankingList = new Button
            {
                BackgroundColor = Color.Transparent,

                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
            };

            btnRankingList.BindingContext = clsChallengeProfile;
            btnRankingList.Clicked += BtnClick_Clicked;

            Grid.SetColumnSpan(btnRankingList, 3);

            grdRankingList.Children.Add(lblIndex);
            grdRankingList.Children.Add(stlRankingNameBadge);
            grdRankingList.Children.Add(lblRankingRate);
            grdRankingList.Children.Add(lblReportDate);
            grdRankingList.Children.Add(btnRankingList);


        }

        /// <summary>
        /// The profile comes from the button's BindingContext, which SelRankingListView set to the
        /// row's profile.
        /// </summary>
        private void BtnClick_Clicked(object sender, EventArgs e)
        {
            var clsChallengeProfile = (ClsChallengeProfile)((sender as Button).BindingContext);

            if (clsChallengeProfile == null)
                return;

            GoChallengerProfilePage(clsChallengeProfile);
        }

        /// <summary>
        /// Sets loading before appending the next page; AddRankingListPage clears it.
        /// </summary>
        private void AddViewRanking_Clicked(object sender, EventArgs e)
        {
            EvtIsLoading.Invoke(null, true);
            AddRankingListPage();
        }

        #region CapturedImage
        /// <summary>
        /// Passes the landing data and path to the open profile page and does nothing when none is
        /// open. Exceptions are logged instead of thrown.
        /// </summary>
        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                if (m_ChallengerProfilePage != null)
                {
                    m_ChallengerProfilePage.SetCapturedImage(strLandingData, strPath);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// Set at the start of Dispose, so later calls do nothing.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Disposes the graph and any open profile page, clears the resource dictionary, removes
        /// the scroll view's subviews and empties both collections. The disposing flag is not read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;


                if (m_rankingGraph != null)
                    m_rankingGraph.Dispose();

                m_rankingGraph = null;


                if (m_ChallengerProfilePage != null)
                {
                    m_ChallengerProfilePage.Dispose();
                }

                if (resourceDictionary != null)
                    resourceDictionary.Clear();
                resourceDictionary = null;

                CommonUtils.RemoveSubview(ScrollMainView);

                clsRankingStandardDataModel = null;

                if (m_items != null)
                    m_items.Clear();

                m_items = null;

                if (m_ViewListitems != null)
                    m_ViewListitems.Clear();

                m_ViewListitems = null;

                m_MyProfile = null;


                m_ChallengerProfilePage = null;
            }
        }

        /// <summary>
        /// Runs Dispose(true); only the first call has any effect.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
