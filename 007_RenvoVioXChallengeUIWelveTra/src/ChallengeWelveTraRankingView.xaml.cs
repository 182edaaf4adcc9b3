/*
 * Shows a challenge's goal-achievement ranking: a 16-bucket graph, the user's own rate and rank,
 * and a participant list revealed 20 rows at a time. The constructor draws an empty graph, works
 * out the age filter and filter label, then starts GetAchieveRateRanking. That request sends a
 * code built from the challenge ID, gender and age filter. On success it stores the graph data and
 * first-day flag, redraws the graph unless it is the first day, and fills the summary labels and
 * list. The filter page and profile page are modal pages pushed from here. Their events trigger
 * reloads or are re-raised to the host, and EvtIsLoading tells the host when loading starts and
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Base.Resource;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Info;
using Plugin.Screenshot;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class ChallengeWelveTraRankingView : ContentView, IDisposable
    {
        /// <summary>
        /// Endpoint names given to Network.HttpRequestAPI, each sent with the same "challenge_v3"
        /// and 10000 arguments.
        /// </summary>
        private const string URL_GET_RANKING_STANDARD_DATA = "GetRankingStandardData";
        private const string URL_GET_ACHIEVE_RATE_RANKING = "GetAchieveRateRanking";

        private Page page = null;
        /// <summary>
        /// Set by GetRankingStandardData and by GetAchieveRateRanking (from GraphData);
        /// SetRankingGraph dereferences it, so it must be set before that method runs.
        /// </summary>
        private ClsRankingStandardDataModel clsRankingStandardDataModel = null;
        /// <summary>
        /// Taken from RankingData.IsFirstDay; when true the graph is left as it was, and
        /// ShareSNS_Clicked shares an all-zero graph with no marked index.
        /// </summary>
        private bool m_bIsFirstDay = false;
        /// <summary>
        /// The graph currently placed in gridRankingGraph; Dispose disposes whichever instance is
        /// held here last.
        /// </summary>
        private ClsRankingGraph1 m_rankingGraph = null;
        /// <summary>
        /// Zero-based index of the next list page to copy into m_ViewListitems; SetRankingList
        /// resets it to 0 and each AddRankingListPage call increments it.
        /// </summary>
        private int m_nRankingPage = 0;
        /// <summary>
        /// Rows per list page; for example page 1 copies m_items[20] through m_items[39].
        /// </summary>
        private const int RANKING_PAGE_COUNT = 20;
        /// <summary>
        /// Every row built from the last ranking response, in response order.
        /// </summary>
        private ObservableCollection<ClsChallengeProfile> m_items = null;
        /// <summary>
        /// The rows shown so far; it grows by one page per AddRankingListPage call and is the
        /// list's ItemsSource.
        /// </summary>
        private ObservableCollection<ClsChallengeProfile> m_ViewListitems = null;
        /// <summary>
        /// Set only for a row whose IsMyRanking is true; if a later response has no such row it
        /// keeps the earlier value. The header row binds to it and opens it on tap.
        /// </summary>
        private ClsChallengeProfile m_MyProfile = null;
        private WelveTraRankingFilterPage m_WelveTraRankingFilterPage = null;
        /// <summary>
        /// Copied from the last SetRankingGraph call so that sharing can redraw the same graph.
        /// </summary>
        private int m_nMyRankIndex = 0;
        private float[] m_fArrRankingData = null;
        /// <summary>
        /// The open profile modal; SetCapturedImage forwards to it, and View_EvtClose disposes it
        /// and clears the reference.
        /// </summary>
        private ChallengerProfilePage_New m_ChallengerProfilePage = null;

        /// <summary>
        /// The gender filter starts from the user's own setting. InitData sets the age filter and
        /// the own-age range from the user's age.
        /// </summary>
        private string m_strGenderType = ClsInterfaceSettings.getInstance().Gender;
        /// <summary>
        /// Age filter code sent in the request and read by SetRankingFilter: "T", an own-age range
        /// such as "25_35", "50", or a code containing "G".
        /// </summary>
        private string m_strAgeType = "";
        /// <summary>
        /// Computed once by InitMyAgeRange and passed to the filter page so it can offer the user's
        /// own range.
        /// </summary>
        private string m_strMyAgeRange = "";
        /// <summary>
        /// Age text then gender text, joined with a space by SetRankingFilter.
        /// </summary>
        private string m_strAgeMent = "";
        /// <summary>
        /// The raw strings below come from the last ranking response and are used only for the
        /// share image; "-999" in the achieve rate is shown as "-".
        /// </summary>
        private string m_strAchieveRate = "";
        private string m_strAchieveRateAVG = "";
        private string m_strRanking = "";
        private string m_strChallengeUserCount = "";

        /// <summary>
        /// Raised with true when a user-started reload or page expansion begins, and with false
        /// after a one-second timer on success or at once on a failed request.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Re-raised from the open profile page, keeping that page as the sender.
        /// </summary>
        public event EventHandler<string[]> EvtTakePhoto;
        public event EventHandler<bool> EvtChangedProfile;

        /// <summary>
        /// InitializeComponent must run before InitData, which writes to gridRankingGraph and
        /// lblFilter. InitData also sets m_strAgeType before the request code is built. The request
        /// is started without awaiting, so the constructor returns before any data arrives.
        /// </summary>
        public ChallengeWelveTraRankingView(Page page)
        {
            this.page = page;
            InitializeComponent();
            InitData();

            GetAchieveRateRanking();
        }

        private void InitData()
        {
            // The empty graph acts as a placeholder until a response arrives; SetRankingGraph
            // clears the grid before adding its replacement.
            SetEmptyRankingGraph();
            InitMyAgeRange();
            SetRankingFilter();
        }

        /// <summary>
        /// Builds a separate share graph (its bool argument is true and it carries nickname and
        /// summary text), renders it to bytes and passes them to IShare. On iOS it shares at once.
        /// On other platforms it checks the storage permission first, asks for it if needed, and
        /// shares only when it is granted.
        /// </summary>
        private async void ShareSNS_Clicked(object sender, EventArgs e)
        {
            try
            {
                IShare share = DependencyService.Get<IShare>();
                float[] arrRankingData = m_fArrRankingData;
                int nMyRankIndex = m_nMyRankIndex;
                // With no stored graph data or on the first day, the share image uses 16 zeros and
                // index -1, matching the empty placeholder graph.
                if (m_fArrRankingData == null || m_bIsFirstDay == true)
                {
                    arrRankingData = new float[16];
                    nMyRankIndex = -1;
                }

                // "-999" marks a missing rate and is shown as "-"; any other value is passed as
                // received.
                string strChallengeWelvetraLevelPer = (m_strAchieveRate == "-999") ? "-" :  m_strAchieveRate;

                ClsRankingGraph1 m_rankingGraph = new ClsRankingGraph1(
                    nMyRankIndex,
                    arrRankingData,
                    AppResources.challenge_main_challengeinbodyrankinggraph_1,
                    AppResources.challenge_main_challengeinbodyrankinggraph_2,
                    true,
                    720,
                    m_MyProfile?.NickName + AppResources.challenge_main_challengeinbodyranking_26,
                    "",
                    strChallengeWelvetraLevelPer,
                    m_strAchieveRateAVG,
                    m_strRanking,
                    m_strChallengeUserCount
                    );


                // The share graph is only rendered to a bitmap here; it is never added to the
                // view.
                byte[] byteArrData = m_rankingGraph.CreateBitmap();
                if (Device.RuntimePlatform == Device.iOS)
                {
                    share.Show("", "", byteArrData);
                }
                else
                {
                    try
                    {
                        // Checks the current status first, so a user who has already granted
                        // storage access is not asked again.
                        var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                        if (status != PermissionStatus.Granted)
                        {
                            if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                            {
                                await page.DisplayAlert("Need location", "Gunna need that location", "OK");
                            }

                            // The result dictionary may lack the storage key; in that case the
                            // earlier status is kept.
                            var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                            if (results.ContainsKey(Permission.Storage))
                            {
                                status = results[Permission.Storage];
                            }
                        }
                        // Granted shares and returns. Any other status except Unknown shows an
                        // alert, and Unknown ends with no message.
                        if (status == PermissionStatus.Granted)
                        {
                            share.Show("", "", byteArrData);
                            return;
                        }
                        else if (status != PermissionStatus.Unknown)
                        {
                            await page.DisplayAlert("Location Denied", "Can not continue, try again.", "OK");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Permission failures are printed and shown to the user as the full
                        // exception text, with common_string_1 as the button.
                        System.Console.WriteLine(ex.ToString());
                        await page.DisplayAlert("", ex.ToString(), AppResources.common_string_1);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any other failure, including a failure while building or rendering the graph, is
                // reported the same way.
                System.Console.WriteLine(ex.ToString());
                await page.DisplayAlert("", ex.ToString(), AppResources.common_string_1);
            }
        }

        /// <summary>
        /// The header row shows the user's own entry; tapping it does nothing until a response has
        /// set m_MyProfile.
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
            ClsChallengeProfile clsChallengeProfile = e.Item as ClsChallengeProfile;
            if (clsChallengeProfile == null)
                return;

            GoChallengerProfilePage(clsChallengeProfile);
        }

        /// <summary>
        /// A new filter page is built on every tap from the current gender, age filter and own
        /// range; the previous one is disposed in the save handler.
        /// </summary>
        private void SelectDateTime_Clicked(object sender, EventArgs e)
        {
            if (m_WelveTraRankingFilterPage != null)
                m_WelveTraRankingFilterPage = null;

            m_WelveTraRankingFilterPage = new WelveTraRankingFilterPage(m_strGenderType, m_strAgeType, m_strMyAgeRange);
            m_WelveTraRankingFilterPage.evtSave += M_WelveTraRankingFilterPage_EvtSave;
            this.Navigation.PushModalAsync(m_WelveTraRankingFilterPage, false);
        }

        /// <summary>
        /// e[0] is the gender code and e[1] the age code, so at least two elements are expected.
        /// The view reloads only if one of them changed; saving the same values just closes the
        /// page. This reload does not raise EvtIsLoading(true) before the request.
        /// </summary>
        private void M_WelveTraRankingFilterPage_EvtSave(object sender, string[] e)
        {
            if (m_strGenderType != e[0] || m_strAgeType != e[1])
            {
                m_strGenderType = e[0];
                m_strAgeType = e[1];
                SetRankingFilter();
                GetAchieveRateRanking();
            }

            if (m_WelveTraRankingFilterPage != null)
                m_WelveTraRankingFilterPage.Dispose();

            Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Used after the profile page closes with true: it signals loading, then reloads the
        /// ranking with the current filter.
        /// </summary>
        private void WelveTraRankingRefreshWebService()
        {
            EvtIsLoading.Invoke(null, true);
            GetAchieveRateRanking();
        }

        /// <summary>
        /// A null profile returns before any page is built. Otherwise the three handlers are
        /// attached to a fresh page, which is shown as a modal.
        /// </summary>
        private void GoChallengerProfilePage(ClsChallengeProfile clsRankingData)
        {
            if (m_ChallengerProfilePage != null)
                m_ChallengerProfilePage = null;

            if (clsRankingData == null)
                return;

            m_ChallengerProfilePage = new ChallengerProfilePage_New(clsRankingData); 
            m_ChallengerProfilePage.evtClose += View_EvtClose;
            m_ChallengerProfilePage.EvtTakePhoto += M_ChallengerProfilePage_EvtTakePhoto;
            m_ChallengerProfilePage.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;
            this.Navigation.PushModalAsync(m_ChallengerProfilePage, false);
        }

        /// <summary>
        /// Exceptions thrown by the host's handlers are logged to ServerLog instead of passing back
        /// into the profile page.
        /// </summary>
        private void M_ChallengerProfilePage_EvtChangedProfile(object sender, bool e)
        {
            try
            {
                EvtChangedProfile?.Invoke(sender, e);
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(),"","","appdebug");
            }
        }

        /// <summary>
        /// Same forwarding and logging as the profile-change event.
        /// </summary>
        private void M_ChallengerProfilePage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                EvtTakePhoto?.Invoke(sender, e);
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Disposes and pops the profile page. When e is true it then reloads the ranking, and it
        /// finally clears the reference so SetCapturedImage stops forwarding.
        /// </summary>
        private void View_EvtClose(object sender, bool e)
        {
            if (m_ChallengerProfilePage != null)
            {
                m_ChallengerProfilePage.Dispose();
            }

            Navigation.PopModalAsync(false);

            if (e == true)
            {
                WelveTraRankingRefreshWebService();
            }

            m_ChallengerProfilePage = null;
        }

        #region 기준값 수치그래프
        /// <summary>
        /// The code has the form ChallengeID + "_Goal_" + gender + "_" + age, so gender "F" with
        /// age "25_35" ends in "_Goal_F_25_35". The request is started without being awaited.
        /// </summary>
        public void GetRankingStandardData()
        {
            string strCode = ClsInterfaceSettings.getInstance().ChallengeID + "_Goal" + "_" + m_strGenderType + "_" + m_strAgeType;

            HttpContent content = new FormUrlEncodedContent(new[] {
                        new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                        new KeyValuePair<string, string>("Code", strCode),
                        new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                        new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                        new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            GetRankingStandardData(content);
        }

        /// <summary>
        /// The response Data is serialized back to JSON and deserialized into the model, which
        /// turns whatever object Data holds into the typed model. Success replaces the graph;
        /// failure hides loading and shows the server's message. It always returns 0.
        /// </summary>
        public async Task<int> GetRankingStandardData(HttpContent httpContent)
        {
            Network network = new Network();

            ResponseCode responseCode = await network.HttpRequestAPI(URL_GET_RANKING_STANDARD_DATA, httpContent, "challenge_v3", 10000);
            if (responseCode.IsSuccess)
            {
                var resultData = JsonConvert.SerializeObject(responseCode.Data);

                clsRankingStandardDataModel = (ClsRankingStandardDataModel)JsonConvert.DeserializeObject(resultData, typeof(ClsRankingStandardDataModel));

                SetRankingGraph();
            }
            else
            {
                EvtIsLoading.Invoke(null, false);
                await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }
        #endregion

        #region 랭킹(목표달성률)
        /// <summary>
        /// Builds the same fields as GetRankingStandardData plus ChallengeID, then starts the
        /// request without awaiting it.
        /// </summary>
        public void GetAchieveRateRanking()
        {
            // The code carries the current filter, as in GetRankingStandardData, so a reload after
            // the filter page saves asks for the chosen gender and age.
            string strCode = ClsInterfaceSettings.getInstance().ChallengeID + "_Goal" + "_" + m_strGenderType + "_" + m_strAgeType;

            HttpContent content = new FormUrlEncodedContent(new[] {
                        new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                        new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                        new KeyValuePair<string, string>("Code", strCode),
                        new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                        new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                        new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            GetAchieveRateRanking(content);
        }


        /// <summary>
        /// One call feeds both the graph and the list: GraphData replaces the stored graph model,
        /// and RankingData drives the labels and rows.
        /// </summary>
        public async Task<int> GetAchieveRateRanking(HttpContent httpContent)
        {
            Network network = new Network();

            ResponseCode responseCode = await network.HttpRequestAPI(URL_GET_ACHIEVE_RATE_RANKING, httpContent, "challenge_v3", 10000);
            if (responseCode.IsSuccess)
            {
                var resultData = JsonConvert.SerializeObject(responseCode.Data);

                ClsChallengeWelveTraRankingResponseModel clsChallengeWelveTraRankingResponseModel = (ClsChallengeWelveTraRankingResponseModel)JsonConvert.DeserializeObject(resultData, typeof(ClsChallengeWelveTraRankingResponseModel));

                clsRankingStandardDataModel = clsChallengeWelveTraRankingResponseModel.GraphData;
                m_bIsFirstDay = clsChallengeWelveTraRankingResponseModel.RankingData.IsFirstDay;


                // On the first day the no-data label is shown, and whatever graph is already in
                // the grid stays (the empty placeholder after the first load).
                if (m_bIsFirstDay == true)
                {
                    lbNoData.Text = AppResources.challenge_main_challengeinbodyranking_29;
                    lbNoData.IsVisible = true;
                }
                else
                {
                    lbNoData.IsVisible = false;

                    SetRankingGraph();
                }

                // The list and summary are filled on every successful response, whether or not it
                // is the first day.
                SetRankingList(clsChallengeWelveTraRankingResponseModel.RankingData);

                // Returning false makes the timer fire once, so loading is hidden one second
                // later; AddRankingListPage starts a timer of its own as well.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    EvtIsLoading.Invoke(null, false);
                    return false;
                });
            }
            else
            {
                EvtIsLoading.Invoke(null, false);
                await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }
        #endregion

        #region 필터
        /// <summary>
        /// Maps the user's age to a ten-year range in five-year steps. For example, age 30 falls in
        /// 28–33 and gives "25_35", and age 60 gives "50". Ages under 18 give "T". The result also
        /// becomes the starting age filter.
        /// </summary>
        private void InitMyAgeRange()
        {
            float fAge = ClsInterfaceSettings.getInstance().Age;
            if (18 <= fAge && fAge < 23)
                m_strMyAgeRange = "15_25";
            else if (23 <= fAge && fAge < 28)
                m_strMyAgeRange = "20_30";
            else if (28 <= fAge && fAge < 33)
                m_strMyAgeRange = "25_35";
            else if (33 <= fAge && fAge < 38)
                m_strMyAgeRange = "30_40";
            else if (38 <= fAge && fAge < 43)
                m_strMyAgeRange = "35_45";
            else if (43 <= fAge && fAge < 48)
                m_strMyAgeRange = "40_50";
            else if (48 <= fAge && fAge < 53)
                m_strMyAgeRange = "45_55";
            else if (53 <= fAge)
                m_strMyAgeRange = "50";
            else
                m_strMyAgeRange = "T";


            m_strAgeType = m_strMyAgeRange;
        }

        /// <summary>
        /// Sets the same value the m_strGenderType initializer reads from settings.
        /// </summary>
        private void InitGenderType()
        {
            m_strGenderType = ClsInterfaceSettings.getInstance().Gender;
        }

        /// <summary>
        /// Gender "M" and "F" get their own labels; any other code uses the "all" label (resource
        /// 10).
        /// </summary>
        private void SetRankingFilter()
        {
            string gender = "";
            if ("M" == m_strGenderType)
                gender = AppResources.challenge_main_challengeinbodyranking_11; //남성
            else if ("F" == m_strGenderType)
                gender = AppResources.challenge_main_challengeinbodyranking_12; //여성
            else
                gender = AppResources.challenge_main_challengeinbodyranking_10; //남녀 전체

            string age = "";
            // "T" uses the "all" label. Codes containing "G" use a fixed label chosen by the first
            // of "10" to "60" found in them, and a "G" code containing none of these leaves the
            // age text empty.
            if ("T" == m_strAgeType || m_strAgeType.Contains("G"))
            {
                if ("T" == m_strAgeType)
                    age = AppResources.challenge_main_challengeinbodyranking_10;
                else if (m_strAgeType.Contains("10"))
                    age = AppResources.challenge_main_challengeinbodyranking_14;
                else if (m_strAgeType.Contains("20"))
                    age = AppResources.challenge_main_challengeinbodyranking_15;
                else if (m_strAgeType.Contains("30"))
                    age = AppResources.challenge_main_challengeinbodyranking_16;
                else if (m_strAgeType.Contains("40"))
                    age = AppResources.challenge_main_challengeinbodyranking_17;
                else if (m_strAgeType.Contains("50"))
                    age = AppResources.challenge_main_challengeinbodyranking_18;
                else if (m_strAgeType.Contains("60"))
                    age = AppResources.challenge_main_challengeinbodyranking_19;
            }
            else
            {
                // Other codes are shown as a range: "25_35" becomes resource 20 + "(25~35" +
                // resource 21 + ")", and "50" becomes "(50" + resource 21 + ")".
                age = AppResources.challenge_main_challengeinbodyranking_20 + "(" + m_strAgeType.Replace("_", "~") + AppResources.challenge_main_challengeinbodyranking_21 + ")"; //동일연령(00~00세)
            }

            // The two outputs use opposite orders: age then gender for m_strAgeMent, gender then
            // age for the label.
            m_strAgeMent = age + " " + gender;
            lblFilter.Text = gender + " / " + age;
        }
        #endregion

        #region 비어 있는 목표지표 그래프 만들기
        /// <summary>
        /// Index -1 means no marked bucket; the 16 zero values give a flat graph until data
        /// arrives.
        /// </summary>
        private void SetEmptyRankingGraph()
        {
            m_rankingGraph = new ClsRankingGraph1(
                    -1,
                    new float[16],
                    AppResources.challenge_main_challengeinbodyrankinggraph_1,
                    AppResources.challenge_main_challengeinbodyrankinggraph_2,
                    false,
                    720,
                    "", 
                    "",
                    "",
                    "",
                    "",
                    ""
                    );

            gridRankingGraph.Children.Add(m_rankingGraph);
        }
        #endregion

        #region 목표지표 그래프 만들기
        /// <summary>
        /// Values are copied only when IntervalValue has exactly 16 entries; a null list or any
        /// other count draws all zeros. A null MyRankingIndex gives -1, and a non-numeric one makes
        /// int.Parse throw. Index and values are kept for sharing.
        /// </summary>
        private void SetRankingGraph()
        {
            gridRankingGraph.Children.Clear();

            float[] fArrRankingData = new float[16];
            for (int i = 0; i < 16; i++)
            {
                if (clsRankingStandardDataModel.IntervalValue != null && clsRankingStandardDataModel.IntervalValue.Count == 16)
                    fArrRankingData[i] = (float)clsRankingStandardDataModel.IntervalValue[i];
                else
                    fArrRankingData[i] = 0;
            }

            int nMyRankIndex = -1;
            if (clsRankingStandardDataModel.MyRankingIndex != null)
                nMyRankIndex = int.Parse(clsRankingStandardDataModel.MyRankingIndex);

            m_nMyRankIndex = nMyRankIndex;
            m_fArrRankingData = fArrRankingData;

            m_rankingGraph = new ClsRankingGraph1(
                nMyRankIndex,
                fArrRankingData,
                AppResources.challenge_main_challengeinbodyrankinggraph_1,
                AppResources.challenge_main_challengeinbodyrankinggraph_2,
                false,
                720,
                "",
                "",
                "",
                "",
                "",
                ""
                );

            gridRankingGraph.Children.Add(m_rankingGraph);
        }
        #endregion

        #region 랭킹 리스트 보여주기
        /// <summary>
        /// Fills the summary labels from the response, then rebuilds both row collections and shows
        /// the first page. The templates have #PERCENT#, #COUNT# and #TOTAL# placeholders; an
        /// unparseable rank or count shows as 0.
        /// </summary>
        private void SetRankingList(ClsAchieveRateRankingModel clsAchieveRateRankingModel)
        {
            //목표달성률
            string strAchieveRatePer = (clsAchieveRateRankingModel.AchieveRate == "-999") ? "-" : clsAchieveRateRankingModel.AchieveRate + AppResources.common_string_5;

            string strAchieveRateSubPer = AppResources.challenge_main_challengeinbodyranking_3;

            string strRankingPer = AppResources.challenge_main_challengeinbodyranking_4;

            //전체인원
            string strRankingSubPer = AppResources.challenge_main_challengeinbodyranking_5;


            int nRanking = 0;
            int nChallengeUserCount = 0;
            int.TryParse(clsAchieveRateRankingModel.Ranking, out nRanking);
            int.TryParse(clsAchieveRateRankingModel.ChallengeUserCount, out nChallengeUserCount);

            // An empty average becomes " -" and every "%" is stripped from the template. The " -"
            // is written back into the model, so m_strAchieveRateAVG also holds " -".
            if (String.IsNullOrEmpty(clsAchieveRateRankingModel.AchieveRateAVG))
            {
                clsAchieveRateRankingModel.AchieveRateAVG = " -";
                strAchieveRateSubPer = strAchieveRateSubPer.Replace("#PERCENT#", clsAchieveRateRankingModel.AchieveRateAVG).Replace("%", "");
            }
            else
            {
                strAchieveRateSubPer = strAchieveRateSubPer.Replace("#PERCENT#", clsAchieveRateRankingModel.AchieveRateAVG);
            }

            strRankingPer = strRankingPer.Replace("#COUNT#", (nRanking).ToString());
            strRankingSubPer = strRankingSubPer.Replace("#TOTAL#", (nChallengeUserCount).ToString());



            lblAchievementPER.Text = strAchieveRatePer;
            lblAchievementSubPER.Text = strAchieveRateSubPer;
            lblRankingPER.Text = strRankingPer;
            lblRankingSubPER.Text = strRankingSubPer;

            
            m_strAchieveRate = clsAchieveRateRankingModel.AchieveRate;
            m_strAchieveRateAVG = clsAchieveRateRankingModel.AchieveRateAVG;
            m_strRanking = clsAchieveRateRankingModel.Ranking;
            m_strChallengeUserCount = clsAchieveRateRankingModel.ChallengeUserCount;

            // Fresh collections on every response; AddRankingListPage sees the new instance and
            // rebinds the list.
            m_items = new ObservableCollection<ClsChallengeProfile>();
            m_ViewListitems = new ObservableCollection<ClsChallengeProfile>();

            List<String> badgelist = new List<String>();
            UriImageSource uriImageSource = new UriImageSource();

            object objProfileImage;
            Color color;
            string strRanking;
            // IsShowDefaultImage stays true for rows with a profile image URL and is false for
            // rows given the 24x24 default image. The constructor receives both the flag and its
            // negation.
            bool IsShowDefaultImage = true;
            for (int i = 0; i < clsAchieveRateRankingModel.RankingList.Count; i++)
            {
                IsShowDefaultImage = true;

                if (String.IsNullOrEmpty(clsAchieveRateRankingModel.RankingList[i].ProfileImage))
                {
                    objProfileImage = ImageResize.ResizeImageOfStreamImageSource((StreamImageSource)ImageResources.ImageResourceSource("imgProfileDefaultImage.png"), 24, 24); ;
                    IsShowDefaultImage = false;
                }
                else
                {
                    objProfileImage = new CommonUtils().GetImageByURLResize(clsAchieveRateRankingModel.RankingList[i].ProfileImage, 24, 24);
                }

                // Later checks win: rows start with the unselected tab color, ranks "1" to "3" get
                // the top-three color, and the user's own row gets its own color even when it is
                // in the top three.
                color = (Color)DefaultResource["COLOR_TABBAR_TEXT_UNSELECTED"];
                strRanking = clsAchieveRateRankingModel.RankingList[i].Ranking;
                if ("1" == strRanking || "2" == strRanking || "3" == strRanking)
                    color = (Color)DefaultResource["COLOR_RANKING_123"];
                if (clsAchieveRateRankingModel.RankingList[i].IsMyRanking == true)
                    color = (Color)DefaultResource["COLOR_RANKING_ME"];


                // The list is cleared per row and then filled in order: ranking badge, SMM badge,
                // BFM badge, skipping empty ones.
                badgelist.Clear(); //초기화
                if (!String.IsNullOrEmpty(clsAchieveRateRankingModel.RankingList[i].RankingBadge))
                    badgelist.Add(clsAchieveRateRankingModel.RankingList[i].RankingBadge);

                if (!String.IsNullOrEmpty(clsAchieveRateRankingModel.RankingList[i].SMM_Badge))
                    badgelist.Add(clsAchieveRateRankingModel.RankingList[i].SMM_Badge);

                if (!String.IsNullOrEmpty(clsAchieveRateRankingModel.RankingList[i].BFM_Badge))
                    badgelist.Add(clsAchieveRateRankingModel.RankingList[i].BFM_Badge);


                // Every branch below sets the day text. "-" stays "-"; a positive day count fills
                // #DDAY# in resource 22 (for example 3 gives that template with "3"). Zero gives
                // the achievement_6 text, and so does any non-numeric value other than "-", since
                // TryParse leaves 0. A negative count gives "".
                int nAchieveRateDay = 0;
                int.TryParse(clsAchieveRateRankingModel.RankingList[i].AchieveRateDay, out nAchieveRateDay);
                string strAchieveRateOne = (clsAchieveRateRankingModel.RankingList[i].AchieveRate == "-") ? "-" : clsAchieveRateRankingModel.RankingList[i].AchieveRate + AppResources.common_string_5;
                string strAchieveRateDay = (clsAchieveRateRankingModel.RankingList[i].AchieveRateDay == "-") ? "-" : clsAchieveRateRankingModel.RankingList[i].AchieveRateDay + AppResources.challenge_main_challengeinbodyranking_22;
                if (clsAchieveRateRankingModel.RankingList[i].AchieveRateDay == "-")
                {
                    strAchieveRateDay = "-";
                }
                else if (nAchieveRateDay > 0)
                {
                    strAchieveRateDay = AppResources.challenge_main_challengeinbodyranking_22;
                    strAchieveRateDay = strAchieveRateDay.Replace("#DDAY#", Math.Abs(nAchieveRateDay).ToString());
                }
                else if (nAchieveRateDay == 0)
                {
                    strAchieveRateDay = AppResources.challenge_main_challengeachievement_6;
                }
                else
                {
                    strAchieveRateDay = "";
                }

                m_items.Add(
                    new ClsChallengeProfile(strRanking, color, objProfileImage, clsAchieveRateRankingModel.RankingList[i].NickName, "M", badgelist, strAchieveRateOne, strAchieveRateDay, false, IsShowDefaultImage, !IsShowDefaultImage )
                );

                // One item is added per iteration, so m_items[i] is the row just built from
                // RankingList[i].
                m_items[i].CUID = clsAchieveRateRankingModel.RankingList[i].CUID;

                // m_MyProfile is the same object as this list row, so the image flags set here
                // also change how that row shows in the list.
                if (clsAchieveRateRankingModel.RankingList[i].IsMyRanking == true)
                {
                    m_MyProfile = m_items[i];

                    m_MyProfile.ProfileImage = objProfileImage;
                    m_MyProfile.IsShowImage = false;
                    m_MyProfile.IsShowDefaultImage = true;
                }
            }

            // A new response always starts again from page 0.
            m_nRankingPage = 0;
            AddRankingListPage();

            // If no row was flagged as the user's, the header keeps the profile from an earlier
            // load, or null.
            listRankingHeader.BindingContext = m_MyProfile;

            // The response's row list is cleared and detached after its data has been copied into
            // ClsChallengeProfile items.
            if (clsAchieveRateRankingModel != null)
            {
                if (clsAchieveRateRankingModel.RankingList != null)
                {
                    clsAchieveRateRankingModel.RankingList.Clear();
                    clsAchieveRateRankingModel.RankingList = null;
                }
            }
            clsAchieveRateRankingModel = null;
            if (badgelist != null)
                badgelist.Clear();
            badgelist = null;
            objProfileImage = null;
        }

        /// <summary>
        /// Runs on the main thread and copies one page of m_items into m_ViewListitems. With 45
        /// rows, pages copy 0–19, 20–39, then 40–44; at index 45 the loop marks the last page and
        /// hides the "more" panel. With exactly 40 rows, the second page ends without that check,
        /// so the panel stays until a third tap copies nothing and hides it.
        /// </summary>
        private void AddRankingListPage()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                bool bIsLastPage = false;
                for (int i = m_nRankingPage * RANKING_PAGE_COUNT; i < (m_nRankingPage * RANKING_PAGE_COUNT) + RANKING_PAGE_COUNT; i++)
                {
                    if (i > m_items.Count - 1)
                    {
                        bIsLastPage = true;
                        break;
                    }

                    m_ViewListitems.Add(m_items[i]);
                }

                m_nRankingPage++;

                // ItemsSource is set whenever a new collection is built. Later pages are added to
                // the same observable collection.
                if (listRanking.ItemsSource != m_ViewListitems)
                {
                    listRanking.ItemsSource = m_ViewListitems;
                }

                // Each row is given 48 units of height; with no rows the height request is left
                // unchanged.
                if (m_ViewListitems.Count > 0)
                {
                    listRanking.HeightRequest = m_ViewListitems.Count * 48;
                }

                if (bIsLastPage == true)
                {
                    pnlAddViewRanking.IsVisible = false;
                }

                // Hides loading one second after the page is added; this is what ends the loading
                // started by AddViewRanking_Clicked.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    EvtIsLoading.Invoke(null, false);
                    return false;
                });
            });
        }
        #endregion

        #region View 각종 Click
        /// <summary>
        /// The sender must be a Button whose BindingContext is a ClsChallengeProfile or null; any
        /// other context makes the cast throw.
        /// </summary>
        private void BtnClick_Clicked(object sender, EventArgs e)
        {
            var btn = (sender as Button);
            ClsChallengeProfile clsChallengeProfile = (ClsChallengeProfile)btn.BindingContext;

            if (clsChallengeProfile == null)
                return;

            GoChallengerProfilePage(clsChallengeProfile);
        }

        /// <summary>
        /// The loading flag raised here is cleared by the one-second timer in AddRankingListPage.
        /// </summary>
        private void AddViewRanking_Clicked(object sender, EventArgs e)
        {
            EvtIsLoading.Invoke(null, true);
            AddRankingListPage();
        }
        #endregion

        /// <summary>
        /// Does nothing when no profile page is open; exceptions from the page are logged to
        /// ServerLog.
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

        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면
        /// <summary>
        /// disposedValue is set first, so repeated calls do nothing, and a finalizer call
        /// (disposing false) only marks the view as disposed. A real Dispose disposes the graph,
        /// clears the resource dictionary and the row collections, removes ScrollMainView's
        /// subviews, and drops the model, own-profile and filter-page references.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
                if (!disposing)
                    return;

                if (m_rankingGraph != null)
                {
                    m_rankingGraph.Dispose();
                }
                m_rankingGraph = null;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(ScrollMainView, null);

                clsRankingStandardDataModel = null;
                if (m_items != null)
                    m_items.Clear();
                m_items = null;

                if (m_ViewListitems != null)
                    m_ViewListitems.Clear();
                m_ViewListitems = null;
                m_MyProfile = null;

                m_WelveTraRankingFilterPage = null;
            }
        }

        // 위의 Dispose(bool disposing)에 관리되지 않는 리소스를 해제하기 위한 코드가 포함되어 있는 경우에만 finalizer를 재정의합니다.
        ~ChallengeWelveTraRankingView()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하십시오.
            Dispose(false);
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하십시오.
            Dispose(true);
        }
        #endregion
    }
}
