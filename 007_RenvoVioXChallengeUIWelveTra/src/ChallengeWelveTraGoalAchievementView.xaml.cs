/*
 * Shows a challenge's goal-achievement summary: a ratio chart, period and explanation labels, and
 * two pace graphs for SMM and BFM. The constructor first fills placeholders, then starts two web
 * requests that run concurrently without being awaited. Each request that gets a response,
 * successful or not, decrements m_nWebServiceCount, and the one that brings it to zero raises
 * EvtIsLoading with false. The ratio response feeds SetAchieveGraph and SetExplains, and the
 * goal-data response feeds SetPaceGraph. Sharing renders a wider copy of the ratio chart to a
 * bitmap, composes it with text, and passes it to the platform share service.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class ChallengeWelveTraGoalAchievementView : ContentView, IDisposable
    {
        #region definition class

        /// <summary>
        /// 완료시까지 웹 서비스 카운드
        /// </summary>
        public int m_nWebServiceCount = 2;

        #endregion

        #region definition

        /// <summary>
        /// URL_GET_WELVETRA_GOAL_RATIO
        /// </summary>
        const string URL_GET_WELVETRA_GOAL_RATIO = "GetWelveTraGoalRatio";

        /// <summary>
        /// URL_GOAL_DATA
        /// </summary>
        const string URL_GOAL_DATA = "GetGoalData";

        /// <summary>
        /// 페이지입니다.
        /// </summary>
        Page page;

        /// <summary>
        /// ClsChallengeChangeGraphDataModel SMM 변화값과 목표 예측값( 그래프에 표시할 값 )입니다.
        /// </summary>
        ClsChallengeChangeGraphDataModel clsChallengeChangeGraphDataModel;

        /// <summary>
        /// ClsWelveTraGoalRatioModel 기본정보, 목표달성율, 근육/지방 변화율, 변경그래프심사표시여부, 설명 정보 입니다.
        /// </summary>
        ClsWelveTraGoalRatioModel clsWelveTraGoalRatioModel;

        /// <summary>
        /// m_SMMPaceGraph 그래프 입니다.
        /// </summary>
        PaceGraph m_SMMPaceGraph;

        /// <summary>
        /// m_BFMPaceGraph 그래프 입니다.
        /// </summary>
        PaceGraph m_BFMPaceGraph;

        /// <summary>
        /// m_strAchieveMent 달성도에 대한 설명 입니다.
        /// </summary>
        string m_strAchieveMent;

        /// <summary>
        /// 차트에 대한 내용.
        /// </summary>
        ChallengeWelveTraGoalAchieveGraphView m_challengeWelveTraGoalAchieveGraphView;

        #endregion

        #region event

        /// <summary>
        /// EvtIsLoading
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;

        #endregion

        #region constructor

        /// <summary>
        /// ChallengeWelveTraGoalAchievementView
        /// </summary>
        /// <param name="page"></param>
        public ChallengeWelveTraGoalAchievementView(Page page)
        {
            // The order matters: page is stored first because the request failure branches call
            // page.DisplayAlert on it, and InitializeComponent must run before InitData because
            // the placeholder setters write to named XAML elements such as lblPeriod and
            // gridAchieveGraph.
            try
            {
                this.page = page;
                //XAML
                InitializeComponent();

                // Placeholders go in before the requests so the view shows "-" values until data
                // arrives. Both request methods return right after starting their async void
                // overloads, so the constructor does not wait for any network result. The counter
                // starts at 2, one for each of these two calls.
                InitData();
                //Ratio
                GetWelveTraGoalRatio();

                //SMM, BFM Graph
                GetGoalData();
            }
            catch (Exception e)
            {
                // Any setup exception is only logged, and the view is still constructed, possibly
                // showing only placeholders.
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// InitData
        /// </summary>
        void InitData()
        {
            try
            {
                // Clears the labels and m_strAchieveMent, so a share made before ratio data
                // arrives composes an image without explanation text.
                SetEmptyExplains();
                // Creates the placeholder chart and stores it in
                // m_challengeWelveTraGoalAchieveGraphView; SetAchieveGraph later removes it from
                // the grid through that field.
                SetEmptyAchieveGraph();
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        #endregion

        #region UI event
        /// <summary>
        /// 공유하기.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ShareSNS_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The share implementation is resolved at click time through Xamarin.Forms
                // DependencyService.
                var instance = DependencyService.Get<IShare>();
                ChallengeWelveTraGoalAchieveGraphView challengeWelveTraGoalAchieveGraphView = null;

                // The share chart is 95% of the view's current width, with a fixed 2.4:1 aspect
                // ratio. For example, a view width of 400 gives a width of 380 and a height of
                // about 158.3.
                float width = float.Parse(base.Width.ToString()) * 0.95f;
                float height = (width / 2.4f);

                // With ratio data, the three colour strings go through int.Parse. A non-numeric
                // colour therefore throws, which lands in the catch below. SetAchieveGraph uses
                // TryParse instead and falls back to 0.
                if (clsWelveTraGoalRatioModel != null)
                {
                    challengeWelveTraGoalAchieveGraphView = new ChallengeWelveTraGoalAchieveGraphView(width, height, clsWelveTraGoalRatioModel.TotalGrade, clsWelveTraGoalRatioModel.TotalChangeRatio, clsWelveTraGoalRatioModel.SMM_ChangeRatio, clsWelveTraGoalRatioModel.BFM_ChangeRatio, int.Parse(clsWelveTraGoalRatioModel.TotalColor), int.Parse(clsWelveTraGoalRatioModel.SMM_Color), int.Parse(clsWelveTraGoalRatioModel.BFM_Color), true);
                }
                else
                {
                    // Without ratio data, the chart shows "-" values and colour 1.
                    // m_strAchieveMent is cleared so the bitmap carries no explanation.
                    challengeWelveTraGoalAchieveGraphView = new ChallengeWelveTraGoalAchieveGraphView(width, height, "", "-", "-", "-", 1, 1, 1, true);
                    m_strAchieveMent = "";
                }

                // The on-screen chart is swapped for the share copy so that the copy sits in the
                // visual tree while it is captured. The original is put back once the capture is
                // done.
                gridAchieveGraph.Children.Remove(m_challengeWelveTraGoalAchieveGraphView);
                gridAchieveGraph.Children.Add(challengeWelveTraGoalAchieveGraphView);

                // The capture area spans the full display width in pixels. Its height is the
                // grid's HeightRequest converted from layout units to pixels by the ratio
                // DisplayHeightPX / DisplayHeight. For example, 2400 px over 800 units gives a
                // factor of 3, so a HeightRequest of 200 becomes 600 px.
                float resImageWidth = ClsInterfaceSettings.getInstance().DisplayWidthPX;
                float resImageHeight = ClsInterfaceSettings.getInstance().DisplayHeightPX / ClsInterfaceSettings.getInstance().DisplayHeight * float.Parse(gridAchieveGraph.HeightRequest.ToString());

                Rectangle resAreaScreen = new Rectangle(0, 0, resImageWidth, resImageHeight);

                // Renders the temporarily inserted share chart, within the rectangle above, into
                // image bytes that later become the top part of the composed bitmap.
                byte[] resByte = Plugin.Screenshot.CrossScreenshot.Current.getConvertView(challengeWelveTraGoalAchieveGraphView, resAreaScreen);

                // The localized headline carries a #NAME# token that is replaced with the user's
                // nickname.
                string nickName = AppResources.challenge_main_challengeachievement_5;
                nickName = nickName.Replace("#NAME#", ClsInterfaceSettings.getInstance().NickName);
                // When there is no model, each value becomes "-". Every later check treats "-" as
                // missing and hides the matching piece of text.
                string targetSMMChange = clsWelveTraGoalRatioModel?.SMM_ChangeRatio ?? "-";
                string targetTotalChange = clsWelveTraGoalRatioModel?.TotalChangeRatio ?? "-";
                string targetFATChange = clsWelveTraGoalRatioModel?.BFM_ChangeRatio ?? "-";
                if ("-" != targetSMMChange)
                {
                    float smm = float.Parse(targetSMMChange, CultureInfo.InvariantCulture);
                }
                if ("-" != targetTotalChange)
                {
                    float total = float.Parse(targetTotalChange, CultureInfo.InvariantCulture);
                }
                if ("-" != targetFATChange)
                {
                    float fat = float.Parse(targetFATChange, CultureInfo.InvariantCulture);
                }
                // These flags drive the parallel visibility arrays below. For example, an SMM
                // value of "-" makes isSMMHide true.
                bool isSMMHide = ("-" == targetSMMChange);
                bool isTotalHide = ("-" == targetTotalChange);
                bool isFATHide = ("-" == targetFATChange);

                // The total-change template's #PERCENT# token receives either the total change
                // ratio or "-".
                string targetPercents = AppResources.challenge_main_challengeachievement_4;
                if (isTotalHide)    //퍼센트가 표시되지 않으면 (없으면 - 로 표기함)
                {
                    targetPercents = targetPercents.Replace("#PERCENT#", "-");
                }
                else
                {
                    targetPercents = targetPercents.Replace("#PERCENT#", targetTotalChange);
                }
                // The arrays passed to ClsGoalAchieve are parallel by index: index 0 is SMM, 1 is
                // total and 2 is BFM, which matches the order of colors. For example, a missing
                // SMM value makes showTargets {false, true, false}, and a present total makes
                // showtotals {false, false, true}.
                string[] textTargets = new string[] { AppResources.challenge_main_challengeachievement_3, AppResources.challenge_main_challengeachievement_1, AppResources.challenge_main_challengeachievement_2 };
                bool[] showTargets = new bool[] { (!isSMMHide), (isSMMHide), false };
                bool[] showtotals = new bool[] { false, isTotalHide, !isTotalHide };
                bool[] showTargetValues = new bool[] { (!isFATHide), (isFATHide), false };
                // Only the middle (total) slot carries a grade; the SMM and BFM slots get empty
                // strings.
                string[] scores = new string[] { "", clsWelveTraGoalRatioModel?.TotalGrade ?? "", "" };
                // The colours are ordered SMM, total, BFM, matching the other arrays. Without a
                // model every slot defaults to 1, the same value used by the placeholder chart.
                int[] colors = clsWelveTraGoalRatioModel != null
                    ? new int[] { int.Parse(clsWelveTraGoalRatioModel.SMM_Color), int.Parse(clsWelveTraGoalRatioModel.TotalColor), int.Parse(clsWelveTraGoalRatioModel.BFM_Color) }
                    : new int[] { 1, 1, 1 };

                // Restores the on-screen chart now that the capture bytes are in hand, so the grid
                // looks as it did before the click.
                gridAchieveGraph.Children.Remove(challengeWelveTraGoalAchieveGraphView);
                gridAchieveGraph.Children.Add(m_challengeWelveTraGoalAchieveGraphView);

                // The composed bitmap combines the captured chart, the headline, the explanation
                // text kept by SetExplains, and the per-slot text, flags, scores and colours.
                byte[] byteBitmap = new ClsGoalAchieve(resByte, nickName, m_strAchieveMent, true, 720, textTargets, showTargets, showtotals, showTargetValues, scores, colors).CreateBitmap();

                // The bitmap is handed to the platform share sheet with empty title and text.
                instance.Show("", "", byteBitmap);
            }
            catch (Exception exception)
            {
                // Any failure along the sharing path is shown to the user as an alert with the
                // exception text, and it is also logged.
                page.DisplayAlert("", exception.ToString(), AppResources.common_string_1);

                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region ws
        /// <summary>
        /// GetWelveTraGoalRatio
        /// </summary>
        public void GetWelveTraGoalRatio()
        {
            try
            {
                // The form-encoded body identifies the user and challenge and carries the client's
                // country, language, app and device details from the settings singletons.
                // GetGoalData sends an identical body.
                HttpContent httpContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                        new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                        new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                        new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                        new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });

                // Calls the async void overload, which starts the request and returns. Exceptions
                // raised after its first await are caught inside that overload, not by the catch
                // here.
                GetWelveTraGoalRatio(httpContent);
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// GetWelveTraGoalRatio
        /// </summary>
        /// <param name="httpContent"></param>
        public async void GetWelveTraGoalRatio(HttpContent httpContent)
        {
            try
            {
                var network = new Network();
                var url = URL_GET_WELVETRA_GOAL_RATIO;

                var responseCode = await network.HttpRequestAPI(url, httpContent, "challenge_v3", 10 * 1000);

                if (responseCode.IsSuccess)
                {
                    // responseCode.Data is re-serialized to JSON and then deserialized into the
                    // typed model. This converts whatever object the network layer produced into
                    // ClsWelveTraGoalRatioModel.
                    string response = JsonConvert.SerializeObject(responseCode.Data);
                    clsWelveTraGoalRatioModel = (ClsWelveTraGoalRatioModel)JsonConvert.DeserializeObject(response, typeof(ClsWelveTraGoalRatioModel));
                    // The label and chart updates are posted to the main thread because they touch
                    // UI elements after an await.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetAchieveGraph();
                        SetExplains();

                        // Whichever of the two requests finishes second brings the counter to 0
                        // and signals that loading has ended, so their completion order does not
                        // matter.
                        m_nWebServiceCount--;
                        if (m_nWebServiceCount == 0)
                            EvtIsLoading.Invoke(null, false);
                    });
                }
                else
                {
                    // A failed response still counts down, so the end of loading is signalled even
                    // if this request fails. The server's error message is then shown in an alert.
                    m_nWebServiceCount--;
                    if (m_nWebServiceCount == 0)
                        EvtIsLoading.Invoke(null, false);
                    await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                }
            }
            catch (Exception exception)
            {
                // On an exception the counter is not decremented on this path, so EvtIsLoading is
                // raised only if the other request reaches zero after its own decrement.
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// GetGoalData
        /// </summary>
        public void GetGoalData()
        {
            try
            {
                // The body matches the one built for the ratio request, field for field.
                HttpContent httpContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                        new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                        new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                        new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                        new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });

                // Starts the goal-data request without waiting for it. It runs concurrently with
                // the ratio request started just before it.
                GetGoalData(httpContent);
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// GetGoalData
        /// </summary>
        /// <param name="httpContent"></param>
        public async void GetGoalData(HttpContent httpContent)
        {
            try
            {
                var network = new Network();
                var url = URL_GOAL_DATA;

                var responseCode = await network.HttpRequestAPI(url, httpContent, "challenge_v3", 10 * 1000);

                if (responseCode.IsSuccess)
                {
                    // The same JSON round trip turns the untyped Data into
                    // ClsChallengeChangeGraphDataModel, which holds the GoalData, PredictionData
                    // and HistoryData series.
                    string response = JsonConvert.SerializeObject(responseCode.Data);
                    clsChallengeChangeGraphDataModel = (ClsChallengeChangeGraphDataModel)JsonConvert.DeserializeObject(response, typeof(ClsChallengeChangeGraphDataModel));

                    // SetPaceGraph builds UI elements and adds them to layouts, so it runs on the
                    // main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetPaceGraph();

                        // This shares m_nWebServiceCount with the ratio request, and the two
                        // together count down from 2.
                        m_nWebServiceCount--;
                        if (m_nWebServiceCount == 0)
                            EvtIsLoading.Invoke(null, false);
                    });
                }
                else
                {
                    // Failure counts down the same way as in the ratio request, then shows the
                    // server's error message.
                    m_nWebServiceCount--;
                    if (m_nWebServiceCount == 0)
                        EvtIsLoading.Invoke(null, false);
                    await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                }
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// SetEmptyAchieveGraph
        /// </summary>
        private void SetEmptyAchieveGraph()
        {
            try
            {
                // The placeholder uses a fixed 360x150 size, "-" for every value and colour 1.
                // SetAchieveGraph uses the same size for the real chart.
                float width = 360;
                float height = 150;
                m_challengeWelveTraGoalAchieveGraphView = new ChallengeWelveTraGoalAchieveGraphView(width, height, "", "-", "-", "-", 1, 1, 1);

                // The field keeps this exact instance, so that later Remove calls can find it in
                // the grid.
                gridAchieveGraph.Children.Add(m_challengeWelveTraGoalAchieveGraphView);
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// SetAchieveGraph
        /// </summary>
        private void SetAchieveGraph()
        {
            try
            {
                // The seven values are read into locals. Null or empty values are normalized to
                // empty strings before use.
                string strBFM_ChangeRatio = clsWelveTraGoalRatioModel.BFM_ChangeRatio;
                string strBFM_Color = clsWelveTraGoalRatioModel.BFM_Color;
                string strSMM_ChangeRatio = clsWelveTraGoalRatioModel.SMM_ChangeRatio;
                string strSMM_Color = clsWelveTraGoalRatioModel.SMM_Color;
                string strTotalChangeRatio = clsWelveTraGoalRatioModel.TotalChangeRatio;
                string strTotalColor = clsWelveTraGoalRatioModel.TotalColor;
                string strTotalGrade = clsWelveTraGoalRatioModel.TotalGrade;

                float width = 360;
                float height = 150;

                // Normalizing null to empty means the chart constructor never receives null text.
                // An empty colour string then fails TryParse and yields 0.
                if (string.IsNullOrEmpty(strBFM_ChangeRatio))
                {
                    strBFM_ChangeRatio = string.Empty;
                }
                if (string.IsNullOrEmpty(strBFM_Color))
                {
                    strBFM_Color = string.Empty;
                }
                if (string.IsNullOrEmpty(strSMM_ChangeRatio))
                {
                    strSMM_ChangeRatio = string.Empty;
                }
                if (string.IsNullOrEmpty(strSMM_Color))
                {
                    strSMM_Color = string.Empty;
                }
                if (string.IsNullOrEmpty(strTotalChangeRatio))
                {
                    strTotalChangeRatio = string.Empty;
                }
                if (string.IsNullOrEmpty(strTotalColor))
                {
                    strTotalColor = string.Empty;
                }
                if (string.IsNullOrEmpty(strTotalGrade))
                {
                    strTotalGrade = string.Empty;
                }

                // Each colour falls back to 0 when its string is empty or non-numeric. For
                // example, "abc" gives 0, while "3" gives 3.
                int nTotalColor = 0;
                int nSMMColor = 0;
                int nBFMColor = 0;

                int.TryParse(strTotalColor, out nTotalColor);
                int.TryParse(strSMM_Color, out nSMMColor);
                int.TryParse(strBFM_Color, out nBFMColor);

                // The placeholder from SetEmptyAchieveGraph is removed before the new chart is added.
                // The field then refers only to the new one, which is the only chart in the grid.
                gridAchieveGraph.Children.Remove(m_challengeWelveTraGoalAchieveGraphView);
                m_challengeWelveTraGoalAchieveGraphView = new ChallengeWelveTraGoalAchieveGraphView(width, height, strTotalGrade, strTotalChangeRatio, strSMM_ChangeRatio, strBFM_ChangeRatio, nTotalColor, nSMMColor, nBFMColor);

                gridAchieveGraph.Children.Add(m_challengeWelveTraGoalAchieveGraphView);
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// percents, changeSMM 빈값
        /// </summary>
        private void SetEmptyExplains()
        {
            try
            {
                // These placeholders stay in place until SetExplains overwrites them. If the ratio
                // request fails, they remain.
                lblPeriod.Text = "-";
                lblachievementExplain.Text = " ";
                lblGraphSMMExplain.Text = " ";
                lblGraphBFMExplain.Text = " ";
                // Keeps the share bitmap free of explanation text until ratio data arrives.
                m_strAchieveMent = "";
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// SetExplains
        /// </summary>
        private void SetExplains()
        {
            try
            {
                // The period line is set only when a start date exists. Otherwise lblPeriod keeps
                // its "-" placeholder.
                if (!string.IsNullOrEmpty(clsWelveTraGoalRatioModel.ChallengeStartDate))
                {
                    //시작과 종료일을 입력, Dday를 ( )괄호 안에 출력
                    DateTime datetime = DateTime.ParseExact(clsWelveTraGoalRatioModel.ChallengeStartDate, "yyyyMMddHHmmss", null);
                    // The start date must match the format yyyyMMddHHmmss exactly, or ParseExact
                    // throws and the catch below logs it. It is then shown as yy.MM.dd.
                    string strStartDate = datetime.ToString("yy.MM.dd");

                    // The end of the displayed period is the device's current date, not a value
                    // from the server.
                    string strEndDate = DateTime.Now.ToString("yy.MM.dd");

                    int nDday = 0;
                    // Template choice: a positive D_Day uses challengeinbody_7; zero uses
                    // challengeinbody_15 followed by challengeachievement_6 in parentheses; a
                    // negative or non-numeric value uses challengeinbody_15. A non-numeric D_Day
                    // leaves nDday at 0, so #DDAY# becomes "0".
                    bool isNumberDday = int.TryParse(clsWelveTraGoalRatioModel.D_Day, out nDday);
                    string dDayString = "";
                    if (isNumberDday)
                    {
                        if (nDday > 0)
                        {
                            dDayString = AppResources.challenge_main_challengeinbody_7;
                        }
                        else if (nDday == 0)
                        {
                            dDayString = AppResources.challenge_main_challengeinbody_15 + "(" + AppResources.challenge_main_challengeachievement_6 + ")";
                        }
                        else
                        {
                            dDayString = AppResources.challenge_main_challengeinbody_15;
                        }
                    }
                    else
                    {
                        dDayString = AppResources.challenge_main_challengeinbody_15;
                    }
                    // All three tokens are replaced in whichever template was chosen. Replace
                    // leaves a template unchanged when a token is absent.
                    dDayString = dDayString.Replace("#START_DATE#", strStartDate);
                    dDayString = dDayString.Replace("#END_DATE#", strEndDate);
                    // The day count is shown unsigned. For example, D_Day "-3" fills #DDAY# with
                    // "3", and the negative case is carried only by the template choice.
                    dDayString = dDayString.Replace("#DDAY#", Math.Abs(nDday).ToString());
                    lblPeriod.Text = dDayString;
                }

                // 통합설명, 목표달성율
                lblachievementExplain.Text = clsWelveTraGoalRatioModel.ExplainTotal;

                /* 항목별 설명 */
                if (clsWelveTraGoalRatioModel != null)
                {
                    /* SMM */
                    gridGraphSMMExplain.IsVisible = (!string.IsNullOrEmpty(clsWelveTraGoalRatioModel.ExplainSMM.Trim()));
                    // Each item explanation grid is visible only when its trimmed text is
                    // non-empty, so whitespace-only text also hides the grid.
                    lblGraphSMMExplain.Text = clsWelveTraGoalRatioModel.ExplainSMM;

                    /* BFM */
                    gridGraphBFMExplain.IsVisible = (!string.IsNullOrEmpty(clsWelveTraGoalRatioModel.ExplainBFM.Trim()));
                    lblGraphBFMExplain.Text = clsWelveTraGoalRatioModel.ExplainBFM;
                }

                // Keeps the total explanation for the share bitmap composed in ShareSNS_Clicked.
                m_strAchieveMent = clsWelveTraGoalRatioModel.ExplainTotal;
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// SetPaceGraph
        /// </summary>
        private void SetPaceGraph()
        {
            try
            {
                // Both series, SMM and BFM, come from the same response. Goal, prediction and
                // history points are gathered separately and passed to PaceGraph as three lists.
                ClsChallengeChangeGraphDataModel goalPaceData = clsChallengeChangeGraphDataModel;

                // The min seeds start at float.MaxValue and the max seeds at float.MinValue, so
                // the first counted value replaces both. If no non-zero value is found, these
                // extreme seeds are what PaceGraph receives.
                float nSMMLimit = 0.0f;
                float nSMMMaxValue = float.MinValue;
                float nSMMMinValue = float.MaxValue;
                float nFATMaxValue = float.MinValue;
                float nFATMinValue = float.MaxValue;
                List<PaceData> aSMMHistoryData = new List<PaceData>();
                List<PaceData> aSMMGoalData = new List<PaceData>();
                List<PaceData> aSMMPredictionData = new List<PaceData>();
                List<PaceData> aFATHistoryData = new List<PaceData>();
                List<PaceData> aFATGoalData = new List<PaceData>();
                List<PaceData> aFATPredictionData = new List<PaceData>();

                // Any exception while collecting or parsing is swallowed here. The graphs are then
                // still built from whatever points and ranges were gathered before it.
                try
                {
                    List<string> values = new List<string>();

                    // Points whose value is the string "-999" are left out of both the plotted
                    // series and the range calculation.
                    if (goalPaceData != null && goalPaceData.GoalData != null)
                    {
                        for (int i = 0; i < goalPaceData.GoalData.Count; i++)
                        {
                            if (goalPaceData.GoalData[i].SMM != "-999")
                            {
                                values.Add(goalPaceData.GoalData[i].SMM);
                                aSMMGoalData.Add(new PaceData(goalPaceData.GoalData[i].Date, goalPaceData.GoalData[i].SMM));
                            }
                        }
                    }

                    if (goalPaceData != null && goalPaceData.PredictionData != null)
                    {
                        for (int i = 0; i < goalPaceData.PredictionData.Count; i++)
                        {
                            if (goalPaceData.PredictionData[i].SMM != "-999")
                            {
                                values.Add(goalPaceData.PredictionData[i].SMM);
                                aSMMPredictionData.Add(new PaceData(goalPaceData.PredictionData[i].Date, goalPaceData.PredictionData[i].SMM));
                            }
                        }
                    }

                    if (goalPaceData != null && goalPaceData.HistoryData != null)
                    {
                        for (int i = 0; i < goalPaceData.HistoryData.Count; i++)
                        {

                            if (goalPaceData.HistoryData[i].SMM != "-999")
                            {
                                values.Add(goalPaceData.HistoryData[i].SMM);
                                aSMMHistoryData.Add(new PaceData(goalPaceData.HistoryData[i].Date, goalPaceData.HistoryData[i].SMM));
                            }

                        }
                    }

                    // Zero values are still plotted but excluded from the range. For example, SMM
                    // values "30.5", "0" and "32.1" give a min of 30.5 and a max of 32.1. Parsing
                    // uses the invariant culture, so a decimal point is expected.
                    for (int i = 0; i < values.Count; i++)
                    {
                        float nData = float.Parse(values[i], CultureInfo.InvariantCulture);
                        if (nData != 0)
                        {
                            if (nSMMMaxValue < nData) nSMMMaxValue = nData;
                            if (nSMMMinValue > nData) nSMMMinValue = nData;
                        }
                    }
                    // The same list is reused to collect the BFM values, so it must be cleared
                    // before that.
                    values.Clear();

                    if (goalPaceData != null && goalPaceData.GoalData != null)
                    {
                        for (int i = 0; i < goalPaceData.GoalData.Count; i++)
                        {

                            if (goalPaceData.GoalData[i].BFM != "-999")
                            {
                                values.Add(goalPaceData.GoalData[i].BFM);
                                aFATGoalData.Add(new PaceData(goalPaceData.GoalData[i].Date, goalPaceData.GoalData[i].BFM));
                            }

                        }
                    }

                    if (goalPaceData != null && goalPaceData.PredictionData != null)
                    {
                        for (int i = 0; i < goalPaceData.PredictionData.Count; i++)
                        {

                            if (goalPaceData.PredictionData[i].BFM != "-999")
                            {
                                values.Add(goalPaceData.PredictionData[i].BFM);
                                aFATPredictionData.Add(new PaceData(goalPaceData.PredictionData[i].Date, goalPaceData.PredictionData[i].BFM));
                            }

                        }
                    }

                    if (goalPaceData != null && goalPaceData.HistoryData != null)
                    {
                        for (int i = 0; i < goalPaceData.HistoryData.Count; i++)
                        {

                            if (goalPaceData.HistoryData[i].BFM != "-999")
                            {
                                values.Add(goalPaceData.HistoryData[i].BFM);
                                aFATHistoryData.Add(new PaceData(goalPaceData.HistoryData[i].Date, goalPaceData.HistoryData[i].BFM));
                            }

                        }
                    }

                    for (int i = 0; i < values.Count; i++)
                    {
                        float nData = float.Parse(values[i], CultureInfo.InvariantCulture);
                        if (nData != 0)
                        {
                            if (nFATMaxValue < nData) nFATMaxValue = nData;
                            if (nFATMinValue > nData) nFATMinValue = nData;
                        }
                    }

                    // The limit is the wider of the two spans, and it is passed to both graphs.
                    // For example, an SMM range of 30–32 (span 2) and a BFM range of 20–25 (span
                    // 5) give 5 for both.
                    if ((nFATMaxValue - nFATMinValue) < (nSMMMaxValue - nSMMMinValue))
                        nSMMLimit = (nSMMMaxValue - nSMMMinValue);
                    else
                        nSMMLimit = (nFATMaxValue - nFATMinValue);
                }
                catch (Exception)
                {

                }

                // Both graphs take nSMMLimit, the shared span, together with their own min and
                // max, the unit from settings and the display dpi.
                m_SMMPaceGraph = new PaceGraph(AppResources.challenge_main_entrychallengepage_23, ClsInterfaceSettings.getInstance().UnitKg, nSMMLimit, nSMMMaxValue, nSMMMinValue, aSMMHistoryData, aSMMGoalData, aSMMPredictionData, ClsInterfaceSettings.getInstance().DisplayXdpi, false);
                m_BFMPaceGraph = new PaceGraph(AppResources.challenge_main_entrychallengepage_24, ClsInterfaceSettings.getInstance().UnitKg, nSMMLimit, nFATMaxValue, nFATMinValue, aFATHistoryData, aFATGoalData, aFATPredictionData, ClsInterfaceSettings.getInstance().DisplayXdpi, true);

                // Each graph is added to its own layout. Dispose later clears these layouts.
                layoutGraphSMM.Children.Add(m_SMMPaceGraph);
                layoutGraphBFM.Children.Add(m_BFMPaceGraph);

            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// disposedValue
        /// </summary>
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes any later call a no-op. It is set before the cleanup runs.
            if (!disposedValue)
            {
                disposedValue = true;
                m_challengeWelveTraGoalAchieveGraphView = null;

                // A pace graph is null if goal data never arrived, so each one is disposed only
                // when present and then the field is cleared.
                if (m_SMMPaceGraph != null)
                    m_SMMPaceGraph.Dispose();
                m_SMMPaceGraph = null;

                if (m_BFMPaceGraph != null)
                    m_BFMPaceGraph.Dispose();
                m_BFMPaceGraph = null;

                // Clears every container that the view filled at run time: the ratio chart grid,
                // both graph layouts and both explanation grids.
                gridAchieveGraph.Children.Clear();

                layoutGraphSMM.Children.Clear();
                gridGraphSMMExplain.Children.Clear();

                layoutGraphBFM.Children.Clear();
                gridGraphBFMExplain.Children.Clear();

                // The XAML resource dictionary is emptied and then released.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;

                CommonUtils.RemoveSubview(stacklayoutMainView, null);

                ScrollMainView = null;

                // Dropping both models means a share after disposal takes the paths for missing
                // data.
                clsChallengeChangeGraphDataModel = null;

                clsWelveTraGoalRatioModel = null;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Public entry point that runs the shared cleanup in Dispose(bool).
            Dispose(true);
        }
        #endregion
    }
}
