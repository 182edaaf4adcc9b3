/*
 * Shows a challenge summary. The view builds a view model from form-encoded challenge, user,
 * language, country and device fields, and the view model posts them to a server endpoint and
 * deserializes the reply. Results come back through events. EvtSetContextData hands the typed
 * model to the view, which draws a line gauge, binds the scroll view to the model and builds two
 * pace graphs on a shared vertical scale. EvtCloseLoading and EvtIsLoading are passed on through
 * the view's own EvtIsLoading. A second view model class sends the same kind of request to another
 * endpoint, adds an empty-goal event and flags abnormal data; exceptions are logged to ServerLog
 * and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network.Models;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class ChallengeWelveTraSummaryView : ContentView, IDisposable
    {
        #region URL for XAML
        private const string URL_GET_WELVETRA_GOAL_RATIO = "GetWelveTraGoalRatio";
        private const string URL_GOAL_DATA = "GetGoalData";
        #endregion

        /// <summary>
        /// Passed to the view model so it can show an alert dialog when the request fails.
        /// </summary>
        private Page m_Page;
        /// <summary>
        /// Runs the request and becomes this view's BindingContext once it is created.
        /// </summary>
        private ChallengeWelveTraSummaryViewModel m_ChallengeWelveTraSummaryViewModel;
        /// <summary>
        /// Latest model received from EvtSetContextData; SetPaceGraph reads its WelveTraChangeData,
        /// so this field must be assigned before that call.
        /// </summary>
        private ChargedWelveTraChangedAPIModel m_ChargedWelveTraChangedAPIModel;

        /// <summary>
        /// Raised with true or false to show or hide a loading state. It carries the view model's
        /// EvtIsLoading and is also raised with false when the view model raises EvtCloseLoading.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Graphs are kept as fields so Dispose can release them.
        /// </summary>
        PaceGraph m_SMMPaceGraph;
        PaceGraph m_BFMPaceGraph;

        /// <summary>
        /// Order matters: InitializeComponent creates the named XAML elements that the context-data
        /// handler writes to, and the request is started last. Any exception is logged and
        /// swallowed, so the view can be constructed with no binding context.
        /// </summary>
        public ChallengeWelveTraSummaryView(Page page)
        {
            try
            {
                this.m_Page = page;

                InitializeComponent();

                this.InitData();

                this.RequestGetChargedWelveTraChange();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>     
        /// View 데이터 Bind     
        /// </summary> 
        private void InitData()
        {
        }

        /// <summary>     
        /// 공유하기 버튼 Clicked    
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShareSNS_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the form body from the settings singleton and the language and country settings,
        /// then creates the view model, whose constructor starts the request at once.
        /// </summary>
        private void RequestGetChargedWelveTraChange()
        {
            try
            {
                ClsVariableSettings cis = ClsInterfaceSettings.getInstance();
                m_ChallengeWelveTraSummaryViewModel = new ChallengeWelveTraSummaryViewModel(
                    m_Page,
                    new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("ChallengeID", cis.ChallengeID),
                        new KeyValuePair<string, string>("CUID", cis.CUID),
                        new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("AppType", cis.AppType),
                        new KeyValuePair<string, string>("AppVersion", cis.AppVersion),
                        new KeyValuePair<string, string>("OSVersion", cis.OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", cis.PhoneModel),
                    }));

                // The handlers are attached after the view model's constructor has already started
                // the request, so an event raised before this point would reach no handler.
                m_ChallengeWelveTraSummaryViewModel.EvtIsLoading += M_ChallengeWelveTraSummaryViewModel_EvtIsLoading;
                m_ChallengeWelveTraSummaryViewModel.EvtCloseLoading += M_ChallengeWelveTraSummaryViewModel_EvtCloseLoading;
                m_ChallengeWelveTraSummaryViewModel.EvtSetContextData += M_ChallengeWelveTraSummaryViewModel_EvtSetContextData;
                // The view as a whole binds to the view model, while ScrollMainView later gets the
                // API model as its own context.
                BindingContext = m_ChallengeWelveTraSummaryViewModel;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Receives the deserialized model; a null model leaves the gauge, bindings and graphs as
        /// they were.
        /// </summary>
        private void M_ChallengeWelveTraSummaryViewModel_EvtSetContextData(object sender, ChargedWelveTraChangedAPIModel e)
        {
            try
            {
                m_ChargedWelveTraChangedAPIModel = e;

                if (m_ChargedWelveTraChangedAPIModel != null)
                {
                    // The gauge is drawn only when the dashboard part is present; the scroll
                    // binding and the graphs below are still set up without it.
                    if (m_ChargedWelveTraChangedAPIModel.TotalWelveTraChangeDashBoard != null)
                    {
                        // Width is the display width minus 32, so a display width of 360 gives
                        // 328. The gauge is sized from this width and the grid's current height
                        // request.
                        gridMyMissionGraph.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 32;

                        ClsLineGauge ClsLineGauge = new ClsLineGauge(100, m_ChargedWelveTraChangedAPIModel.TotalWelveTraChangeDashBoard.TotalChangeRatio, Color.FromHex("#FF51B146"), (int)(gridMyMissionGraph.WidthRequest), (int)(gridMyMissionGraph.HeightRequest));
                        // Clearing first means a repeated context event replaces the gauge instead
                        // of adding a second one.
                        gridMyMissionGraph.Children.Clear();
                        gridMyMissionGraph.Children.Add(ClsLineGauge);
                    }

                    // Bindings inside the scroll view resolve against the API model's properties,
                    // not the view model's.
                    ScrollMainView.BindingContext = m_ChargedWelveTraChangedAPIModel;

                    // Runs after m_ChargedWelveTraChangedAPIModel is assigned, since SetPaceGraph
                    // reads its data from that field.
                    this.SetPaceGraph();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Forwards the view model's loading flag to this view's subscribers and keeps the original
        /// sender.
        /// </summary>
        private void M_ChallengeWelveTraSummaryViewModel_EvtIsLoading(object sender, bool e)
        {
            try
            {
                this.EvtIsLoading?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Maps the view model's completion event to EvtIsLoading with false and a null sender.
        /// </summary>
        private void M_ChallengeWelveTraSummaryViewModel_EvtCloseLoading(object sender, EventArgs e)
        {
            try
            {
                this.EvtIsLoading(null, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// SMM, BFM Set PaceGraph
        /// </summary>
        private void SetPaceGraph()
        {
            // Collects SMM and BFM points from goal, prediction and history data into three lists
            // each and finds the smallest and largest nonzero value for each measure. Both graphs
            // then get the larger of the two ranges as UnitCount, so they share one vertical
            // scale.
            try
            {
                // cid may be null; each loop below checks it, so a missing WelveTraChangeData
                // leaves all six lists empty.
                WelveTraChangeData cid = this.m_ChargedWelveTraChangedAPIModel.WelveTraChangeData;

                // Stays 0 if the inner try fails before the range step at its end.
                float UnitCount = 0.0f;
                // Max starts at float.MinValue and min at float.MaxValue, so the first nonzero
                // value replaces both. When a measure has no nonzero value, its bounds keep these
                // extremes and are passed to PaceGraph unchanged.
                float SmmMaxData = float.MinValue; //최대 ChangeRatio%
                float SmmMinData = float.MaxValue; //최소 ChangeRatio%
                float BfmMaxData = float.MinValue; //최대 ChangeRatio%
                float BfmMinData = float.MaxValue; //최소 ChangeRatio%
                //그래프 데이터리스트  
                List<PaceData> SmmGraphGoalList = new List<PaceData>(); //목표 데이터
                List<PaceData> SmmGraphPredictionList = new List<PaceData>(); // 예측 데이터
                List<PaceData> SmmGraphHistoryList = new List<PaceData>(); // 히스터리 데이터
                List<PaceData> BfmGraphGoalList = new List<PaceData>(); //목표 데이터
                List<PaceData> BfmGraphPredictionList = new List<PaceData>(); // 예측 데이터
                List<PaceData> BfmGraphHistoryList = new List<PaceData>(); // 히스터리 데이터

                try
                {
                    // Holds the raw strings of one measure across all three sources for the range
                    // scan; it is reused for BFM after Clear.
                    List<string> GraphDataList = new List<string>();

                    #region SMM

                    if (cid != null && cid.GoalData != null)
                    {
                        for (int i = 0; i < cid.GoalData.Count; i++)
                        {
                            // Filtering is ordinal string equality, so only the exact text -999 is
                            // skipped. A null value passes the filter and later makes float.Parse
                            // throw into the inner catch.
                            if (cid.GoalData[i].SMM != "-999")
                            {
                                GraphDataList.Add(cid.GoalData[i].SMM);
                                SmmGraphGoalList.Add(new PaceData(cid.GoalData[i].Date, cid.GoalData[i].SMM));
                            }
                        }
                    }

                    if (cid != null && cid.PredictionData != null)
                    {
                        for (int i = 0; i < cid.PredictionData.Count; i++)
                        {
                            if (cid.PredictionData[i].SMM != "-999")
                            {
                                GraphDataList.Add(cid.PredictionData[i].SMM);
                                SmmGraphPredictionList.Add(new PaceData(cid.PredictionData[i].Date, cid.PredictionData[i].SMM));
                            }
                        }
                    }

                    if (cid != null && cid.HistoryData != null)
                    {
                        for (int i = 0; i < cid.HistoryData.Count; i++)
                        {
                            if (cid.HistoryData[i].SMM != "-999")
                            {
                                GraphDataList.Add(cid.HistoryData[i].SMM);
                                SmmGraphHistoryList.Add(new PaceData(cid.HistoryData[i].Date, cid.HistoryData[i].SMM));
                            }
                        }
                    }

                    for (int i = 0; i < GraphDataList.Count; i++)
                    {
                        // float.Parse uses the invariant culture. A value it cannot parse throws
                        // into the inner catch, which skips the remaining range work and leaves
                        // UnitCount at 0.
                        float DiffFloat = float.Parse(GraphDataList[i], CultureInfo.InvariantCulture);
                        // Zero is left out of the range, but its point stays in the graph list.
                        // For example, 35.4, 0 and 34.0 give a max of 35.4 and a min of 34.0.
                        if (DiffFloat != 0.0f)
                        {
                            if (SmmMaxData < DiffFloat)
                            {
                                SmmMaxData = DiffFloat;
                            }

                            if (SmmMinData > DiffFloat)
                            {
                                SmmMinData = DiffFloat;
                            }
                        }
                    }

                    #endregion

                    #region  BFM

                    // The SMM strings are dropped so the BFM scan sees only BFM values. If parsing
                    // failed during the SMM scan, this region never runs, and the BFM lists stay
                    // empty with the BFM bounds at their starting extremes.
                    GraphDataList.Clear();

                    if (cid != null && cid.GoalData != null)
                    {
                        for (int i = 0; i < cid.GoalData.Count; i++)
                        {
                            if (cid.GoalData[i].BFM != "-999")
                            {
                                GraphDataList.Add(cid.GoalData[i].BFM);
                                BfmGraphGoalList.Add(new PaceData(cid.GoalData[i].Date, cid.GoalData[i].BFM));
                            }
                        }
                    }

                    if (cid != null && cid.PredictionData != null)
                    {
                        for (int i = 0; i < cid.PredictionData.Count; i++)
                        {
                            if (cid.PredictionData[i].BFM != "-999")
                            {
                                GraphDataList.Add(cid.PredictionData[i].BFM);
                                BfmGraphPredictionList.Add(new PaceData(cid.PredictionData[i].Date, cid.PredictionData[i].BFM));
                            }
                        }
                    }

                    if (cid != null && cid.HistoryData != null)
                    {
                        for (int i = 0; i < cid.HistoryData.Count; i++)
                        {
                            if (cid.HistoryData[i].BFM != "-999")
                            {
                                GraphDataList.Add(cid.HistoryData[i].BFM);
                                BfmGraphHistoryList.Add(new PaceData(cid.HistoryData[i].Date, cid.HistoryData[i].BFM));
                            }
                        }
                    }

                    for (int i = 0; i < GraphDataList.Count; i++)
                    {
                        float DiffFloat = float.Parse(GraphDataList[i], CultureInfo.InvariantCulture);
                        if (DiffFloat != 0.0f)
                        {
                            if (BfmMaxData < DiffFloat)
                            {
                                BfmMaxData = DiffFloat;
                            }

                            if (BfmMinData > DiffFloat)
                            {
                                BfmMinData = DiffFloat;
                            }
                        }
                    }

                    #endregion


                    #region SMM, BFM MinData MaxData 같은 비율로


                    // The wider range wins so both graphs use one scale. For example, SMM 34.0 to
                    // 35.4 gives 1.4 and BFM 18.1 to 20.0 gives 1.9, so UnitCount is 1.9; equal
                    // ranges take the BFM one. A measure with no nonzero values gives
                    // float.MinValue minus float.MaxValue, which overflows to negative infinity.
                    if ((BfmMaxData - BfmMinData) < (SmmMaxData - SmmMinData))
                    {
                        UnitCount = SmmMaxData - SmmMinData;
                    }
                    else
                    {
                        UnitCount = BfmMaxData - BfmMinData;
                    }

                    #endregion
                }
                catch (Exception)
                {

                }

                // The graphs are built even after a failed inner try, from whatever lists and
                // bounds were filled by then. Both take the same UnitCount but keep their own max
                // and min.
                m_SMMPaceGraph = new PaceGraph(AppResources.challenge_main_entrychallengepage_23,
                                               ClsInterfaceSettings.getInstance().UnitKg,
                                               UnitCount, //  그래프 단위
                                               SmmMaxData, //               그래프최대(포인트다른 항목 비교시 필수) 
                                               SmmMinData, //               그래프최소(포인트다른 항목 비교시 필수)
                                               SmmGraphGoalList,
                                               SmmGraphPredictionList,
                                               SmmGraphHistoryList,
                                               ClsInterfaceSettings.getInstance().DisplayXdpi,
                                               false);

                m_BFMPaceGraph = new PaceGraph(AppResources.challenge_main_entrychallengepage_24,
                                               ClsInterfaceSettings.getInstance().UnitKg,
                                               UnitCount, //  그래프 단위
                                               BfmMaxData, //               그래프최대(포인트다른 항목 비교시 필수) 
                                               BfmMinData, //               그래프최소(포인트다른 항목 비교시 필수)
                                               BfmGraphGoalList,
                                               BfmGraphPredictionList,
                                               BfmGraphHistoryList,
                                               ClsInterfaceSettings.getInstance().DisplayXdpi,
                                               true);


                // Each graph is added to its layout container from the XAML, and Dispose later
                // releases it.
                layoutGraphSMM.Children.Add(m_SMMPaceGraph);
                layoutGraphBFM.Children.Add(m_BFMPaceGraph);

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region 소멸자

        // 중복 호출을 검색하려면

        private bool disposedValue = false;

        /// <summary>
        /// disposedValue is set first, so any repeated call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                // Each graph is disposed only if SetPaceGraph created it, and its field is then
                // set to null.
                if (m_SMMPaceGraph != null)
                {
                    m_SMMPaceGraph.Dispose();
                }
                m_SMMPaceGraph = null;

                if (m_BFMPaceGraph != null)
                {
                    m_BFMPaceGraph.Dispose();
                }
                m_BFMPaceGraph = null;

                // Clears and drops the resource dictionary, passes the main stack layout to
                // CommonUtils.RemoveSubview and sets the scroll view reference to null.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(stacklayoutMainView, null);
                ScrollMainView = null;
            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// Sends the summary request as soon as it is constructed and reports through events: first
    /// EvtSetContextData with the model, then EvtCloseLoading. On a failed response it raises
    /// EvtCloseLoading and shows the server's error message in an alert on the main thread.
    /// </summary>
    public class ChallengeWelveTraSummaryViewModel : INotifyPropertyChanged
    {
        #region URL for ViewModel

        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";          //-- ChargedChallenge HTTP PATH

        private const string URL_GET_CHARGED_WELVETRA_CHANGE = "GetChargedWelveTraChange";    //-- ChargedChallenge HTTP PATH

        #endregion

        /// <summary>
        /// Used only to show the error alert.
        /// </summary>
        private Page m_page;

        /// <summary>
        /// Deserialized reply; SetData fills it with a fixed model when it is null.
        /// </summary>
        private ChargedWelveTraChangedAPIModel ContextChargedWelveTraChangedAPIModel;

        #region  NotifyPropertyChanged

        /// <summary>
        /// Applies NonSerialized to the backing field the compiler generates for the event, so
        /// subscribed handlers are left out of binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(String propertyName)
        {
            // Copying the handler to a local means that a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// 작업 완료 및 타이머 완료 이벤트
        /// </summary>
        public event EventHandler EvtCloseLoading;

        public event EventHandler<ChargedWelveTraChangedAPIModel> EvtSetContextData;

        public event EventHandler<bool> EvtIsLoading;

        public bool IsBusy { get; private set; }

        /// <summary>
        /// Returns as soon as the async request method reaches its first incomplete await; results
        /// arrive later through the events.
        /// </summary>
        public ChallengeWelveTraSummaryViewModel(Page page, HttpContent httpContent)
        {
            this.m_page = page;

            this.GetChargedWelveTraChange(httpContent);
        }

        /// <summary>    
        /// 챌린지 계기판 정보 조회    
        /// </summary> 
        private async void GetChargedWelveTraChange(HttpContent httpContent)
        {
            try
            {
                this.IsBusy = true;

                Network network = new Network();
                ResponseCode responseCode = await network.HttpRequestAPI(URL_GET_CHARGED_WELVETRA_CHANGE, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                if (responseCode.IsSuccess)
                {
                    // Data is written back to JSON and read as the typed model, which converts
                    // whatever object the response holds. A null Data becomes the text null and
                    // deserializes to null, which SetData then replaces.
                    string sJson = JsonConvert.SerializeObject(responseCode.Data);

                    this.ContextChargedWelveTraChangedAPIModel = (ChargedWelveTraChangedAPIModel)JsonConvert.DeserializeObject(sJson, typeof(ChargedWelveTraChangedAPIModel));

                    // SetData runs on the thread that resumed after the await; only the failure
                    // branch is posted to the main thread.
                    this.SetData();

                    #region 작업이 아닌 App 흐름을 강제로 변경

                    Device.BeginInvokeOnMainThread(() =>
                    {
                    });

                    #endregion
                }
                else
                {
                    #region 작업이 아닌 App 흐름을 강제로 변경

                    // Hides the loading state before showing the server's error message; the alert
                    // is not awaited.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        EvtCloseLoading?.Invoke(null, null);

                        this.m_page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                    });

                    #endregion
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the network call or deserialization are logged here because an
                // async void method has no caller to receive them.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// View Model Data
        /// </summary>
        public void SetData()
        {
            // Returns five identical goal-type rows, and calling it once per list gives each list
            // its own instance. With these rows the view finds an SMM max and min of 35.4 and a
            // BFM max and min of 18.1, so both ranges and UnitCount are 0.
            List<ClsChallengeChangeGraphDataDetailModel> CreateSampleGraphData()
            {
                List<ClsChallengeChangeGraphDataDetailModel> sampleList = new List<ClsChallengeChangeGraphDataDetailModel>();
                for (int i = 0; i < 5; i++)
                {
                    sampleList.Add(new ClsChallengeChangeGraphDataDetailModel()
                    {
                        Date = "20190312",
                        BFM = "18.1",
                        SMM = "35.4",
                        Type = "Goal"
                    });
                }
                return sampleList;
            }

            try
            {
                // 응답 데이터가 없을 때 표시할 기본 데이터
                if (this.ContextChargedWelveTraChangedAPIModel == null)
                {
                    // Used when the reply deserialized to null, so the view always receives a
                    // model from this method.
                    this.ContextChargedWelveTraChangedAPIModel = new ChargedWelveTraChangedAPIModel()
                    {
                        TotalWelveTraChangeDashBoard = new WelveTraChangeDashBoard()
                        {
                            TotalChangeRatio = 22f,
                            DiffBFM = -3.5f,
                            DiffBFM_Recent = -2.5f,
                            BFM_ChangeRatio = 20f,
                            DiffSMM = 0f,
                            DiffSMM_Recent = 0.3f,
                            SMM_ChangeRatio = 2f
                        },
                        WelveTraChangeData = new WelveTraChangeData()
                        {
                            HistoryData = CreateSampleGraphData(),
                            GoalData = CreateSampleGraphData(),
                            PredictionData = CreateSampleGraphData()
                        }
                    };
                }

                if (this.ContextChargedWelveTraChangedAPIModel != null)
                {
                    this.EvtSetContextData?.Invoke(this, this.ContextChargedWelveTraChangedAPIModel);
                }

                // Raised after EvtSetContextData. When handlers run synchronously, the loading
                // state is cleared only after the view has built its gauge and graphs.
                this.EvtCloseLoading?.Invoke(this, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region IDisposable Support

        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Only sets the flag; this class holds nothing to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// Follows the same request flow as the first view model but uses the V2 endpoint and model
    /// type. It also reports a goal-less challenge through EvtEmptyGoal and sets IsAbnormalData
    /// before handing the model on.
    /// </summary>
    public class ChallengeWelveTraSummaryViewModelV2 : INotifyPropertyChanged
    {
        #region URL for ViewModel

        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";             //-- ChargedChallenge HTTP PATH

        private const string URL_GET_CHARGED_WELVETRA_CHANGE = "GetChargedWelveTraChangeV2";    //-- ChargedChallenge HTTP PATH

        #endregion

        private Page m_page;

        /// <summary>
        /// Unlike in the first view model, no fixed model replaces a null reply here.
        /// </summary>
        private ChargedWelveTraChangedAPIModelV2 ContextChargedWelveTraChangedAPIModel;

        #region  NotifyPropertyChanged

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// 목표설정 안함
        /// </summary>
        public event EventHandler<string> EvtEmptyGoal;

        /// <summary>
        /// 작업 완료 및 타이머 완료 이벤트
        /// </summary>
        public event EventHandler EvtCloseLoading;

        public event EventHandler<ChargedWelveTraChangedAPIModelV2> EvtSetContextData;

        public event EventHandler<bool> EvtIsLoading;

        public bool IsBusy { get; private set; }

        /// <summary>
        /// This try catches only exceptions thrown before the request method's first incomplete
        /// await; later ones are handled inside that method.
        /// </summary>
        public ChallengeWelveTraSummaryViewModelV2(Page page, HttpContent httpContent)
        {
            try
            {
                this.m_page = page;

                this.GetChargedWelveTraChange(httpContent);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>    
        /// 챌린지 계기판 정보 조회    
        /// </summary> 
        private async void GetChargedWelveTraChange(HttpContent httpContent)
        {
            try
            {
                this.IsBusy = true;

                Network network = new Network();
                ResponseCode responseCode = await network.HttpRequestAPI(URL_GET_CHARGED_WELVETRA_CHANGE, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                if (responseCode.IsSuccess)
                {
                    string sJson = JsonConvert.SerializeObject(responseCode.Data);

                    // Uses the same JSON round trip as the first view model. A null Data
                    // deserializes to null, and SetData then raises only EvtCloseLoading.
                    this.ContextChargedWelveTraChangedAPIModel = (ChargedWelveTraChangedAPIModelV2)JsonConvert.DeserializeObject(sJson, typeof(ChargedWelveTraChangedAPIModelV2));

                    this.SetData();

                    #region 작업이 아닌 App 흐름을 강제로 변경

                    Device.BeginInvokeOnMainThread(() =>
                    {
                    });

                    #endregion
                }
                else
                {
                    // The empty check runs first so Equals is never called on null; only the
                    // exact, case-sensitive text Empty:Goal selects this branch.
                    if (!string.IsNullOrEmpty(responseCode.ErrorMsg) && responseCode.ErrorMsg.Equals("Empty:Goal"))
                    {
                        #region 작업이 아닌 App 흐름을 강제로 변경

                        // This branch raises its events directly, without BeginInvokeOnMainThread
                        // and without an alert.
                        EvtCloseLoading?.Invoke(null, null);

                        if (responseCode.Data != null)
                        {
                            // The response data reaches subscribers as a JSON string; when the
                            // data is null, only the loading event is raised.
                            EvtEmptyGoal?.Invoke(null, JsonConvert.SerializeObject(responseCode.Data));
                        }

                        #endregion
                    }
                    else
                    {
                        #region 작업이 아닌 App 흐름을 강제로 변경

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            EvtCloseLoading?.Invoke(null, null);

                            this.m_page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                        });

                        #endregion
                    }

                }

            }
            catch (Exception ex)
            {
                // Logs failures from the request or deserialization; nothing is rethrown to the
                // constructor.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// View Model Data
        /// </summary>
        public void SetData()
        {
            try
            {
                if (this.ContextChargedWelveTraChangedAPIModel != null)
                {
                    // The flag is recomputed on every call, overwriting any value read from JSON.
                    // For example, an empty title with explain text gives true, while both null or
                    // empty give false.
                    if (!string.IsNullOrEmpty(ContextChargedWelveTraChangedAPIModel.AbnormalDataTitle) ||
                       !string.IsNullOrEmpty(ContextChargedWelveTraChangedAPIModel.AbnormalDataExplain))
                    {
                        ContextChargedWelveTraChangedAPIModel.IsAbnormalData = true;
                    }
                    else
                    {
                        ContextChargedWelveTraChangedAPIModel.IsAbnormalData = false;
                    }

                    // Raised only for a non-null model, while EvtCloseLoading below is raised
                    // either way.
                    this.EvtSetContextData?.Invoke(this, this.ContextChargedWelveTraChangedAPIModel);
                }

                this.EvtCloseLoading?.Invoke(this, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region IDisposable Support

        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Only sets the flag, so repeated calls have no further effect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하세요.
            Dispose(true);
        }


        #endregion
    }
}
