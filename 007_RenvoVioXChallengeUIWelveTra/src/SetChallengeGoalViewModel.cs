/*
 * A Xamarin.Forms view model for choosing a challenge goal: it fetches a recommended goal from the
 * server, draws five bar graphs, formats the difference labels, tracks which of three goal options
 * is picked, and posts the goal back. The constructor starts a fetch with code 0. The int overload
 * of GetChallengeRecomendGoal builds a JSON request and hands it to the async overload, which
 * replaces challengeGoalModel and then runs SetGraph, EvtUpdateChallengeGoal and ReloadViews on
 * the main thread. The radio commands pass an index of 0 to 2 to OnRadioButtonChanged, which sets
 * the selection flags and GoalCode and fetches again with index + 1. SaveChallengeGoal serializes
 * the current challengeGoalModel and raises EvtSaveComplete when the save succeeds.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Windows.Input;

using Xamarin.Forms;

using Newtonsoft.Json;
using RenvoVio.X.Base.UI;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    /// <summary>
    /// Bindable state is held in properties with private setters, and the view refreshes only when
    /// OnPropertyChanged("") is raised, which the code does after each batch of changes.
    /// </summary>
    public class SetChallengeGoalViewModel : INotifyPropertyChanged
    {
        #region API Name
        #region [ 목표 가져오기 - GetChallengeRecomendGoal ]
        /// <summary>
        /// API. 목표 데이터 가져오기
        /// </summary>
        private const string URL_GET_CHALLENGE_RECOMEND_GOAL = "GetChallengeRecomendGoal";
        #endregion

        #region [ 목표 저장하기 - SetChallengeRecomendGoal ]
        /// <summary>
        /// API. 목표 데이터 저장하기
        /// </summary>
        private const string URL_SET_CHALLENGE_RECOMEND_GOAL = "SetChallengeRecomendGoal";
        /// <summary>
        /// Both the fetch and the save pass this value as the third argument to HttpRequestAPI, so
        /// the two requests share it.
        /// </summary>
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        #endregion

        #endregion API Name
        
        #region [# Page Control]
        /// <summary>
        /// Raised on the main thread with a null sender and the newly deserialized model, after
        /// SetGraph has rebuilt the graphs and before ReloadViews fills the labels.
        /// </summary>
        public event EventHandler<WelveTraRecommandGoalDataModel> EvtUpdateChallengeGoal;
        /// <summary>
        /// Supplied by the caller through the constructor. It is raised with true when a radio
        /// change or a save starts, and with false when a fetch or save ends or an exception is
        /// caught.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Raised with this and true only when the save response reports success; a failed save
        /// never raises it.
        /// </summary>
        public event EventHandler<bool> EvtSaveComplete;

        /// <summary>
        /// Used only to show alerts for failed or faulted requests.
        /// </summary>
        Page page;
        #endregion

        #region Data 
        /// <summary>
        /// Read only in the constructor, where it is passed on to SetChallengeGoalModel.
        /// </summary>
        ChallengeInfoModel challengeInfoModel;
        /// <summary>
        /// Replaced wholesale by each successful fetch. OnRadioButtonChanged writes GoalCode into
        /// it, and SaveChallengeGoal serializes whatever it holds at that moment.
        /// </summary>
        WelveTraRecommandGoalDataModel challengeGoalModel;
        /// <summary>
        /// Holds the selection flags and description-visibility flags that ReloadRadioButton copies
        /// into the bindable Rdo* properties.
        /// </summary>
        public SetChallengeGoalModel m_SetChallengeGoalModel;
        #endregion

        /// <summary>
        /// Init
        /// </summary>
        public SetChallengeGoalViewModel(Page page, 
            ChallengeInfoModel challengeInfoModel, 
            WelveTraRecommandGoalDataModel challengeGoalModel,
            EventHandler<bool> EvtIsLoading)
        {
            try
            {
                this.page = page;
                this.challengeInfoModel = challengeInfoModel;
                this.challengeGoalModel = challengeGoalModel;
                this.EvtIsLoading = EvtIsLoading;

                // Without this empty model, a null argument would make OnRadioButtonChanged throw
                // when it sets GoalCode, and SaveChallengeGoal would return early.
                if (this.challengeGoalModel == null)
                {
                    this.challengeGoalModel = new WelveTraRecommandGoalDataModel();
                }

                // Command
                CommandSelectBFMGoal = new Command(ActionClickGoalBFM);
                // Each command fixes a radio index: BFM is 0, SMM is 1 and BFM+SMM is 2.
                // OnRadioButtonChanged maps the index to a GoalCode and a server code of 1 to 3.
                CommandSelectSMMGoal = new Command(ActionClickGoalSMM);
                CommandSelectBFMSMMGoal = new Command(ActionClickGoalBFMSMM);

                // Each collection holds at most one graph view at a time. They must exist before
                // the fetch below, because SetGraph reads their Count.
                this.layoutBarGraphWT = new ObservableCollection<View>();
                this.layoutBarGraphSMM = new ObservableCollection<View>();
                this.layoutBarGraphBFM = new ObservableCollection<View>();
                this.layoutBarGraphBMI = new ObservableCollection<View>();
                this.layoutBarGraphPBF = new ObservableCollection<View>();

                // All flags start false. While all three Pnl* flags are false, ReloadViews applies
                // the server's GoalCode as the initial selection.
                this.RdoGoalBFM_isSelected = false;
                this.RdoGoalSMM_isSelected = false;
                this.RdoGoalBFMSMM_isSelected = false;
                this.RdoGoalBFMDesc_isVisible = false;
                this.RdoGoalSMMDesc_isVisible = false;
                this.RdoGoalBFMSMMDesc_isVisible = false;

                this.UseGoal_BFM = false;
                this.UseGoal_SMM = false;
                this.UseGoal_SMM_BFM = false;

                // This receives the constructor argument rather than the field, so it gets the
                // model as passed in, which may be null. The fetch that follows uses code 0 and is
                // async, so the constructor returns before any data arrives.
                m_SetChallengeGoalModel = new SetChallengeGoalModel(
                                                challengeInfoModel,
                                                challengeGoalModel,
                                                false,
                                                false,
                                                false,
                                                false,
                                                false,
                                                false);

                // API
                GetChallengeRecomendGoal(0);

            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                // The catch covers only exceptions thrown before the fetch's first await; later
                // failures are handled inside the async overload.
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }

        #region [# INotifyPropertyChanged ]
        /// <summary>
        /// The attribute applies to the event's compiler-generated backing field, so handlers are
        /// not serialized with the instance.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Every caller passes "", which by the INotifyPropertyChanged convention tells bindings
        /// that all properties changed.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps a handler that is removed between the null
            // check and the call from causing a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        #region [# Command : RadioButton 선택 시 액션]
        /// <summary>
        /// Bound to the BFM radio button; its action forwards index 0.
        /// </summary>
        public ICommand CommandSelectBFMGoal { get; private set; }
        /// <summary>
        /// The catch logs the error and clears the loading state.
        /// </summary>
        void ActionClickGoalBFM()
        {
            try
            {
                OnRadioButtonChanged(0);
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }
        /// <summary>
        /// Bound to the SMM radio button; its action forwards index 1.
        /// </summary>
        public ICommand CommandSelectSMMGoal { get; private set; }
        void ActionClickGoalSMM()
        {
            try
            {
                OnRadioButtonChanged(1);
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }
        /// <summary>
        /// Bound to the combined BFM+SMM radio button; its action forwards index 2.
        /// </summary>
        public ICommand CommandSelectBFMSMMGoal { get; private set; }
        void ActionClickGoalBFMSMM()
        {
            try
            {
                OnRadioButtonChanged(2);
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }

        /// <param name="idxSelectedRadio"></param>
        public void OnRadioButtonChanged(int idxSelectedRadio)
        {
            // Index 2, for example, sets only RdoGoalBFMSMM_isSelected, sets GoalCode to "SMM_BFM"
            // and sends GoalCode "3". An index outside 0 to 2 changes no flags but still sends
            // index + 1.
            try
            {
                // Loading is switched on here and is switched off only when the fetch started
                // below finishes or fails.
                EvtIsLoading(null, true);
                switch (idxSelectedRadio)
                {
                    case 0:
                        this.m_SetChallengeGoalModel.RdoGoalBFM_isSelected = true;
                        this.m_SetChallengeGoalModel.RdoGoalSMM_isSelected = false;
                        this.m_SetChallengeGoalModel.RdoGoalBFMSMM_isSelected = false;
                        this.challengeGoalModel.GoalCode = "BFM";
                        break;
                    case 1:
                        this.m_SetChallengeGoalModel.RdoGoalBFM_isSelected = false;
                        this.m_SetChallengeGoalModel.RdoGoalSMM_isSelected = true;
                        this.m_SetChallengeGoalModel.RdoGoalBFMSMM_isSelected = false;
                        this.challengeGoalModel.GoalCode = "SMM";
                        break;
                    case 2:
                        this.m_SetChallengeGoalModel.RdoGoalBFM_isSelected = false;
                        this.m_SetChallengeGoalModel.RdoGoalSMM_isSelected = false;
                        this.m_SetChallengeGoalModel.RdoGoalBFMSMM_isSelected = true;
                        this.challengeGoalModel.GoalCode = "SMM_BFM";
                        break;
                }

                // 선택 목표 코드…
                int nGoalCode = (idxSelectedRadio + 1);              // 서버 제공서 1, 2, 3으로 정의되어 있음. 
                // The fetch is not awaited, so ReloadRadioButton runs at once with the local
                // choice. When the response arrives it replaces challengeGoalModel, including its
                // GoalCode.
                GetChallengeRecomendGoal(nGoalCode);
                // The description-visibility flags in m_SetChallengeGoalModel are not changed
                // above, so descriptions stay as ReloadViews last set them.
                ReloadRadioButton();
                OnPropertyChanged("");
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 라디오 버튼 Layout 업데이트
        /// </summary>
        void ReloadRadioButton()
        {
            // Copies the flags into the bindable properties. A description shows only if
            // m_SetChallengeGoalModel marks it visible and the goal's matching UseGoal flag is
            // true. For example, RdoGoalSMMDesc_isVisible true with UseGoal_SMM false leaves the
            // SMM description hidden. This method raises no PropertyChanged itself; its callers
            // do.
            try
            {
                this.RdoGoalBFM_isSelected = m_SetChallengeGoalModel.RdoGoalBFM_isSelected;
                this.RdoGoalSMM_isSelected = m_SetChallengeGoalModel.RdoGoalSMM_isSelected;
                this.RdoGoalBFMSMM_isSelected = m_SetChallengeGoalModel.RdoGoalBFMSMM_isSelected;
                this.RdoGoalBFMDesc_isVisible = m_SetChallengeGoalModel.RdoGoalBFMDesc_isVisible;
                this.RdoGoalSMMDesc_isVisible = m_SetChallengeGoalModel.RdoGoalSMMDesc_isVisible;
                this.RdoGoalBFMSMMDesc_isVisible = m_SetChallengeGoalModel.RdoGoalBFMSMMDesc_isVisible;

                this.UseGoal_BFM = challengeGoalModel.UseGoal_BFM;
                this.UseGoal_SMM = challengeGoalModel.UseGoal_SMM;
                this.UseGoal_SMM_BFM = challengeGoalModel.UseGoal_SMM_BFM;

                // The flags were copied from m_SetChallengeGoalModel above, so these checks can
                // only turn visibility off, never on.
                if (challengeGoalModel.UseGoal_BFM == false)
                {
                    this.RdoGoalBFMDesc_isVisible = false;
                }

                if (challengeGoalModel.UseGoal_SMM == false)
                {
                    this.RdoGoalSMMDesc_isVisible = false;
                }

                if (challengeGoalModel.UseGoal_SMM_BFM == false)
                {
                    this.RdoGoalBFMSMMDesc_isVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }
        #endregion [# Command : RadioButton ]



        #region [# Data ] 
        /// <summary>
        /// Filled by ReloadViews from the fetched model.
        /// </summary>
        public string DateTimeString { get; private set; }

        public string LblPeriod { get; private set; }

        public string LblSelectGoalDesc { get; private set; }

        /// <summary>
        /// Mirrors of m_SetChallengeGoalModel, kept in step by ReloadRadioButton.
        /// </summary>
        public bool RdoGoalBFM_isSelected { get; private set; }
        public bool RdoGoalSMM_isSelected { get; private set; }
        public bool RdoGoalBFMSMM_isSelected { get; private set; }

        public bool RdoGoalBFMDesc_isVisible { get; private set; }
        public bool RdoGoalSMMDesc_isVisible { get; private set; }
        public bool RdoGoalBFMSMMDesc_isVisible { get; private set; }

        /// <summary>
        /// Copied from the current challengeGoalModel by ReloadRadioButton, and used there to hide
        /// descriptions of goals that are not in use.
        /// </summary>
        public bool UseGoal_BFM { get; private set; }
        public bool UseGoal_SMM { get; private set; }
        public bool UseGoal_SMM_BFM { get; private set; }

        /// <summary>
        /// These are assigned only in the ReloadViews switch, and each case sets exactly one of
        /// them true. Once a known GoalCode has been applied, later fetches no longer override the
        /// user's radio choice.
        /// </summary>
        public bool PnlRecommendGoalBFM { get; private set; }
        public bool PnlRecommendGoalSMM { get; private set; }
        public bool PnlRecommendGoalBFMSMM { get; private set; }


        /// <summary>
        /// Signed difference labels built by ReloadViews from the Diff* strings.
        /// </summary>
        public string LblGoalWT { get; private set; }
        public string LblGoalSMM { get; private set; }
        public string LblGoalBFM { get; private set; }
        public string LblGoalPBF { get; private set; }
        public string LblGoalDesc { get; private set; }
        #endregion

        #region [# Property Bar Graph]
        /// <summary>
        /// Bound to the graph layouts; SetGraph swaps the single graph in each one.
        /// </summary>
        public ObservableCollection<View> layoutBarGraphWT { get; private set; }
        public ObservableCollection<View> layoutBarGraphSMM { get; private set; }
        public ObservableCollection<View> layoutBarGraphBFM { get; private set; }
        public ObservableCollection<View> layoutBarGraphBMI { get; private set; }
        public ObservableCollection<View> layoutBarGraphPBF { get; private set; }

        /// <summary>
        /// References to the graphs now in the collections, kept so SetGraph can remove exactly
        /// those views before adding new ones.
        /// </summary>
        BarGraphProjection barGraphWT;
        BarGraphProjection barGraphSMM;
        BarGraphProjection barGraphBFM;
        BarGraphProjection barGraphBMI;
        BarGraphProjection barGraphPBF;
        #endregion

        /// <summary>
        /// Set true when a fetch starts and false when it ends. No change notification is raised
        /// here; the OnPropertyChanged("") at the end of a fetch publishes it.
        /// </summary>
        public bool IsBusy { get; private set; }

        #region [API. 목표 데이터 가져오기 (병원,기관)]
        /// <summary>
        /// Builds the request from the ClsInterfaceSettings singleton's CUID and ChallengeID, plus
        /// GoalCode as text: "0" for the first load, "1" to "3" after a radio choice.
        /// </summary>
        void GetChallengeRecomendGoal(int nGoalCode)
        {
            try
            {
                // Set Page
                IsBusy = true;

                ChallengeRequestGoalModel challengeRequestModel = new ChallengeRequestGoalModel();
                challengeRequestModel.CUID = ClsInterfaceSettings.getInstance().CUID;
                challengeRequestModel.ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID;
                challengeRequestModel.GoalCode = nGoalCode.ToString();

                HttpContent httpContent = new StringContent(
                    Newtonsoft.Json.JsonConvert.SerializeObject(challengeRequestModel),
                    System.Text.Encoding.UTF8, "Application/json");

                // The async overload is started without an await, so exceptions after its first
                // await surface in that method's own catch, not here.
                GetChallengeRecomendGoal(httpContent);
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }

        /// <summary>
        /// API. 목표 데이터 가져오기
        /// </summary>
        public async void GetChallengeRecomendGoal(HttpContent httpContent)
        {
            // The timeout value is passed to HttpRequestAPI unchanged, and the same value is used
            // for the save.
            try
            {
                Network network = new Network();
                string pathName = URL_GET_CHALLENGE_RECOMEND_GOAL;
                double timeBySec = 10000;

                ResponseCode res = await network.HttpRequestAPI(pathName, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, timeBySec);
                if (res.IsSuccess)
                {
                    // res.Data is serialized and deserialized again so that whatever object the
                    // network layer returns is turned into the typed model.
                    var strJson = JsonConvert.SerializeObject(res.Data);
                    challengeGoalModel = (WelveTraRecommandGoalDataModel)JsonConvert.DeserializeObject(strJson, typeof(WelveTraRecommandGoalDataModel));

                    // All view work runs on the main thread, because the bound collections and
                    // properties change there and the continuation after await may run elsewhere.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // Set Data
                            SetGraph(challengeGoalModel);

                            this.EvtUpdateChallengeGoal(null, challengeGoalModel);
                            ReloadViews();
                        }
                        catch (Exception ex2)
                        {
                            // Errors during the graph or label update only raise an alert titled
                            // with the API name; the loading-end steps below still run.
                            page.DisplayAlert(URL_GET_CHALLENGE_RECOMEND_GOAL, ex2.Message, AppResources.common_string_1);
                        }

                        // Loading End
                        IsBusy = false;
                        // Placed after the inner try/catch, so a successful response always ends
                        // the loading state, even if drawing failed.
                        EvtIsLoading(null, false);
                        OnPropertyChanged("");
                    });
                }
                else
                {
                    // Loading End
                    IsBusy = false;
                    EvtIsLoading(null, false);
                    // On failure, loading is cleared before the alert is awaited, so the indicator
                    // does not stay up behind the dialog.
                    await page.DisplayAlert("목표데이터 불러오기 실패", "실패", AppResources.common_string_1);
                }
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }
        #endregion


        #region [# 목표 저장하기 ] 
        /// <summary>
        /// Serializes the current challengeGoalModel as it stands, GoalCode included, and sends it
        /// to the save API. A null model returns before the loading state is touched.
        /// </summary>
        public void SaveChallengeGoal()
        {
            try
            {
                if (challengeGoalModel == null)
                {
                    return;
                }

                // Set Page
                IsBusy = true;
                EvtIsLoading(null, true);

                HttpContent httpContent = new StringContent(
                    Newtonsoft.Json.JsonConvert.SerializeObject(challengeGoalModel),
                    System.Text.Encoding.UTF8, "Application/json");

                // Started without an await; success or failure is reported through EvtSaveComplete
                // or an alert.
                SaveChallengeGoal(httpContent);
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }
        public async void SaveChallengeGoal(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string pathName = URL_SET_CHALLENGE_RECOMEND_GOAL;
                double timeBySec = 10000;

                ResponseCode res = await network.HttpRequestAPI(pathName, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, timeBySec);
                // Loading ends as soon as any response arrives, before the outcome is checked.
                EvtIsLoading(null, false);

                if (res.IsSuccess)
                {
                    if (EvtSaveComplete != null)
                    {
                        EvtSaveComplete(this, true);
                    }
                }
                else
                {
                    // A failed save with an empty ErrorMsg shows nothing and does not raise
                    // EvtSaveComplete.
                    if (!string.IsNullOrEmpty(res.ErrorMsg))
                    {
                        await page.DisplayAlert("", res.ErrorMsg, AppResources.common_string_1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }

        #endregion [# 목표 저장 ]

        #region 화면 업데이트 

        void ReloadViews()
        {
            try
            {
                // Fills the header texts and the period texts. Day is formatted with "#0", so it
                // has no decimals; for example, 28 becomes "28" in both #PERIOD# replacements.
                this.LblSelectGoalDesc = challengeGoalModel.RecommendComment;       // 상단 추천 목표 설명..
                this.DateTimeString = challengeGoalModel.DateTimeString;

                string selectGoalDesc = AppResources.challenge_welvetra_challengegoalview_4;
                this.LblGoalDesc = selectGoalDesc.Replace("#PERIOD#", challengeGoalModel.Day.ToString("#0"));

                string period = AppResources.challenge_welvetra_challengegoalview_3;
                period = period.Replace("#PERIOD#", challengeGoalModel.Day.ToString("#0"));
                period = period.Replace("#DAY#", challengeGoalModel.EndDateString);
                this.LblPeriod = period;

                // 목표설정 라디오버튼
                if (PnlRecommendGoalBFM == false && PnlRecommendGoalSMM == false && PnlRecommendGoalBFMSMM == false)
                {
                    // A GoalCode other than the three listed leaves every flag unchanged and all
                    // Pnl* flags false, so the next fetch tries again to apply the server's
                    // choice.
                    switch (challengeGoalModel.GoalCode)
                    {
                        case "BFM":
                            m_SetChallengeGoalModel.RdoGoalBFM_isSelected = true;
                            m_SetChallengeGoalModel.RdoGoalSMM_isSelected = false;
                            m_SetChallengeGoalModel.RdoGoalBFMSMM_isSelected = false;
                            m_SetChallengeGoalModel.RdoGoalBFMDesc_isVisible = true;
                            m_SetChallengeGoalModel.RdoGoalSMMDesc_isVisible = false;
                            m_SetChallengeGoalModel.RdoGoalBFMSMMDesc_isVisible = false;
                            PnlRecommendGoalBFM = true;
                            PnlRecommendGoalSMM = false;
                            PnlRecommendGoalBFMSMM = false;

                            break;
                        case "SMM":
                            m_SetChallengeGoalModel.RdoGoalBFM_isSelected = false;
                            m_SetChallengeGoalModel.RdoGoalSMM_isSelected = true;
                            m_SetChallengeGoalModel.RdoGoalBFMSMM_isSelected = false;
                            m_SetChallengeGoalModel.RdoGoalBFMDesc_isVisible = false;
                            m_SetChallengeGoalModel.RdoGoalSMMDesc_isVisible = true;
                            m_SetChallengeGoalModel.RdoGoalBFMSMMDesc_isVisible = false;
                            PnlRecommendGoalBFM = false;
                            PnlRecommendGoalSMM = true;
                            PnlRecommendGoalBFMSMM = false;
                            break;
                        case "SMM_BFM":
                            m_SetChallengeGoalModel.RdoGoalBFM_isSelected = false;
                            m_SetChallengeGoalModel.RdoGoalSMM_isSelected = false;
                            m_SetChallengeGoalModel.RdoGoalBFMSMM_isSelected = true;
                            m_SetChallengeGoalModel.RdoGoalBFMDesc_isVisible = false;
                            m_SetChallengeGoalModel.RdoGoalSMMDesc_isVisible = false;
                            m_SetChallengeGoalModel.RdoGoalBFMSMMDesc_isVisible = true;
                            PnlRecommendGoalBFM = false;
                            PnlRecommendGoalSMM = false;
                            PnlRecommendGoalBFMSMM = true;
                            break;
                    }

                     // Publishes the new selection to the bindable properties; it runs only on the
                     // pass that sets the initial selection.
                     ReloadRadioButton();
                }

                // The values are parsed with the invariant culture, so "1.5" is read the same on
                // any device locale. A null or non-numeric value throws, and the catch skips the
                // remaining labels and the final notification.
                float diffWt = float.Parse(challengeGoalModel.DiffWT, CultureInfo.InvariantCulture);
                float diffSMM = float.Parse(challengeGoalModel.DiffSMM, CultureInfo.InvariantCulture);
                float diffBFM = float.Parse(challengeGoalModel.DiffBFM, CultureInfo.InvariantCulture);
                float diffPBF = float.Parse(challengeGoalModel.DiffPBF, CultureInfo.InvariantCulture);

                string sWt = string.Format("{0:0.0}", diffWt);
                string sSMM = string.Format("{0:0.0}", diffSMM);
                string sBFM = string.Format("{0:0.0}", diffBFM);
                string sPBF = string.Format("{0:0.0}", diffPBF);

                // Zero prints "-0.0" for weight and BFM but "+0.0" for SMM. A positive value gets
                // a "+" prefix; a negative value is shown as ConvertKgToFloat returns it. For
                // example, diffWt 2.5 gives "+" plus the converted value plus UnitKg.
                this.LblGoalWT = (diffWt == 0) ? "-0.0" +  ClsInterfaceSettings.getInstance().UnitKg : (diffWt > 0) ? "+" + new CommonUtils().ConvertKgToFloat(diffWt, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffWt, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                this.LblGoalSMM = (diffSMM == 0) ? "+0.0" + ClsInterfaceSettings.getInstance().UnitKg : (diffSMM > 0) ? "+" + new CommonUtils().ConvertKgToFloat(diffSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffSMM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                this.LblGoalBFM = (diffBFM == 0) ? "-0.0" + ClsInterfaceSettings.getInstance().UnitKg : (diffBFM > 0) ? "+" + new CommonUtils().ConvertKgToFloat(diffBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg : new CommonUtils().ConvertKgToFloat(diffBFM, "0.0") + ClsInterfaceSettings.getInstance().UnitKg;
                // The percentage is formatted directly, without unit conversion. For example, 3.0
                // gives "+3.0%", -1.24 gives "-1.2%" and 0 gives "-0.0%".
                this.LblGoalPBF = (diffPBF == 0) ? "-0.0%" : (diffPBF > 0) ? "+" + sPBF + "%" : sPBF + "%";

                // A single blank notification publishes all the labels and flags set above.
                OnPropertyChanged("");
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }
        }


        /// <summary>
        /// 그래프 Draw
        /// </summary>
        void SetGraph(WelveTraRecommandGoalDataModel challengeGoalModel)
        {
            // The parameter shadows the field of the same name; the only caller passes the field.
            // The old graphs are removed first, so a parse failure below leaves the layouts empty
            // rather than stale.
            try
            {
                
                // 그래프 업데이트 시 , view gone
                if (layoutBarGraphWT.Count > 0)
                {
                    // This removes the graph stored by the previous call. If nothing matches,
                    // Remove returns false and no error is raised.
                    layoutBarGraphWT.Remove(this.barGraphWT);
                }
                if (layoutBarGraphSMM.Count > 0)
                {
                    layoutBarGraphSMM.Remove(this.barGraphSMM);
                }
                if (layoutBarGraphBFM.Count > 0)
                {
                    layoutBarGraphBFM.Remove(this.barGraphBFM);
                }
                if (layoutBarGraphBMI.Count > 0)
                {
                    layoutBarGraphBMI.Remove(this.barGraphBMI);
                }
                if (layoutBarGraphPBF.Count > 0)
                {
                    layoutBarGraphPBF.Remove(this.barGraphPBF);
                }

                // 위에서 넘어 온 키 값은 결과 기준
                float WT = float.Parse(challengeGoalModel.WT, CultureInfo.InvariantCulture);
                // Each current value is paired with its goal value, and the P-prefixed pair is
                // passed as the second pair of each graph.
                float gWT = float.Parse(challengeGoalModel.WT_Goal, CultureInfo.InvariantCulture);

                float PWT = float.Parse(challengeGoalModel.PWT, CultureInfo.InvariantCulture);
                float PgWT = float.Parse(challengeGoalModel.PWT_Goal, CultureInfo.InvariantCulture);

                float SMM = float.Parse(challengeGoalModel.SMM, CultureInfo.InvariantCulture);
                float gSMM = float.Parse(challengeGoalModel.SMM_Goal, CultureInfo.InvariantCulture);

                float PSMM = float.Parse(challengeGoalModel.PSMM, CultureInfo.InvariantCulture);
                float PgSMM = float.Parse(challengeGoalModel.PSMM_Goal, CultureInfo.InvariantCulture);

                float BFM = float.Parse(challengeGoalModel.BFM, CultureInfo.InvariantCulture);
                float gBFM = float.Parse(challengeGoalModel.BFM_Goal, CultureInfo.InvariantCulture);

                float PFat = float.Parse(challengeGoalModel.PFATNEW, CultureInfo.InvariantCulture);            // 체지방량 백분율
                float PgFat = float.Parse(challengeGoalModel.PFATNEW_Goal, CultureInfo.InvariantCulture);

                float BMI = float.Parse(challengeGoalModel.BMI, CultureInfo.InvariantCulture);
                float gBMI = float.Parse(challengeGoalModel.BMI_Goal, CultureInfo.InvariantCulture);

                float PBF = float.Parse(challengeGoalModel.PBF, CultureInfo.InvariantCulture);                 // 체지방률
                float PgBF = float.Parse(challengeGoalModel.PBF_Goal, CultureInfo.InvariantCulture);


                bool isShowWeightKT = true;
                // Every graph receives the same flag; it is false only when the country code
                // setting equals "1".
                if (Settings.GeneralSettingsCountryCode.Equals("1"))
                {
                    isShowWeightKT = false;
                }

                // BMI and PBF pass the same value pair twice. Only the PBF graph takes the model's
                // Gender; the others pass "M".
                this.barGraphWT = new BarGraphProjection(WT, gWT, PWT, PgWT, BarGraphProjection.WelveTraItem.WT, isShowWeightKT, "M");
                this.barGraphSMM = new BarGraphProjection(SMM, gSMM, PSMM, PgSMM, BarGraphProjection.WelveTraItem.SMM, isShowWeightKT, "M");
                this.barGraphBFM = new BarGraphProjection(BFM, gBFM, PFat, PgFat, BarGraphProjection.WelveTraItem.BFM, isShowWeightKT, "M");
                this.barGraphBMI = new BarGraphProjection(BMI, gBMI, BMI, gBMI, BarGraphProjection.WelveTraItem.BMI, isShowWeightKT, "M");
                this.barGraphPBF = new BarGraphProjection(PBF, PgBF, PBF, PgBF, BarGraphProjection.WelveTraItem.PBF, isShowWeightKT, challengeGoalModel.Gender);

                // Adding to the ObservableCollections raises collection-change notifications,
                // which make the bound layouts show the new graphs.
                this.layoutBarGraphWT.Add(this.barGraphWT);
                this.layoutBarGraphSMM.Add(this.barGraphSMM);
                this.layoutBarGraphBFM.Add(this.barGraphBFM);
                this.layoutBarGraphBMI.Add(this.barGraphBMI);
                this.layoutBarGraphPBF.Add(this.barGraphPBF);
            }
            catch (Exception ex)
            {
                // Server Error Log
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                if (EvtIsLoading != null)
                {
                    EvtIsLoading(null, false);
                }
            }


        }
        #endregion
    }
}
