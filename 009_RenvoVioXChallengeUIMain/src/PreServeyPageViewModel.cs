/*
 * Builds and loads a pre-challenge questionnaire for a Xamarin.Forms page. SetQuestionView
 * assembles five question groups into PreQuestionListView and records one answer string per
 * question number in DicSurveyValue, filling them from any survey history already loaded. When the
 * page is not a first write, the constructor sends a GetGuideSurvey request. Its result stores the
 * history and goal data, rebuilds the questions and, if goal data came back, chains into
 * CallGetGoalSurvey and GetGoalSurvey. SetGuideSurvey posts the caller's answers and reports the
 * outcome through evtComplete or evtCancel. UI updates go out through OnPropertyChanged(""),
 * because the busy and completion flags raise no notifications of their own.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Syncfusion.SfAutoComplete.XForms;
using RenvoVio;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using System.Linq;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// View model bound to the questionnaire page. Its shared state is the survey history, the goal
    /// model and the four m_str/m_f fields that CallGetGoalSurvey fills and GetGoalSurvey reads
    /// back. Because these are instance fields, two goal lookups in flight at once both read
    /// whichever values were stored last.
    /// </summary>
    public class PreServeyPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 가이드권장식단데이터 조회 URL
        /// </summary>
        private const string URL_GET_GUIDE_PATH = "DietGuide";
        /// <summary>
        /// Endpoint names passed as the first argument of Network.HttpRequestAPI.
        /// URL_GET_GUIDE_PATH goes as the third argument of all three requests, so the survey read,
        /// the survey write and the goal lookup share one path.
        /// </summary>
        private const string URL_GET_GUIDE_SURVEY = "GetGuideSurvey";
        private const string URL_SET_GUIDE_SURVEY = "SetGuideSurvey";
        private const string URL_GET_GUIDE_GOAL = "GetGuideGoal";

        /// <summary>
        /// Set once by the constructor. True skips the server lookup and lets SetQuestionView raise
        /// its own change notifications. False leaves notifying to GetGuideSurvey after the history
        /// arrives.
        /// </summary>
        private bool m_bIsFirstWrite;
        /// <summary>
        /// Host page, used only to call DisplayAlert in the failure branches of the three requests,
        /// so it has to be non-null whenever a request can fail.
        /// </summary>
        Page page = null;
        /// <summary>
        /// default reousrce
        /// </summary>
        DefaultStyle DefaultResource;
        /// <summary>
        /// Earlier answers from the server. It stays null until GetGuideSurvey succeeds with a
        /// SurveyHistory. SetQuestionView treats null and an empty list alike and falls back to
        /// empty answers.
        /// </summary>
        List<GuideSurveyDataModel> m_GuideSurveyDataModel = null;
        /// <summary>
        /// Goal data shared by three paths. GetGuideSurvey sets it from GoalData, GetGoalSurvey
        /// replaces it with the goal lookup result, and SetQuestionView copies Datetimes, Gender
        /// and Week from it into question 5-1.
        /// </summary>
        QuestionGoalModel m_QuestionGoalModel;
        /// <summary>
        /// Request parameters stored by CallGetGoalSurvey so that GetGoalSurvey can stamp them onto
        /// the response. They stay null until a CallGetGoalSurvey call passes its week and
        /// goal-code check.
        /// </summary>
        string m_strWeek = null;
        string m_strGoalCode = null;
        string m_strLogCode = null;
        float? m_fGoalValue = null;
        #region " [ INotifyPropertyChanged ] "
        /// <summary>
        /// The attribute targets the compiler-generated delegate field, so subscribers are left out
        /// if the object is binary serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Several callers pass an empty string, which Xamarin.Forms bindings take as a change to
        /// every property. That broadcast is the only way xmalIsBusy and CompletionEnabled reach
        /// the view.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Raised by SetGuideSurvey after a successful save, with null EventArgs. It is invoked
        /// directly without a null check, so a subscriber has to be attached before SetGuideSurvey
        /// can succeed.
        /// </summary>
        public event EventHandler evtComplete;

        /// <summary>
        /// Raised when a save fails in SetGuideSurvey, or when CallGetGoalSurvey rejects an empty
        /// week or goal code. Like evtComplete it is invoked directly, so a subscriber should be
        /// attached before a save or a goal lookup can start.
        /// </summary>
        public event EventHandler evtCancel;

        /// <summary>
        /// Top-level groups in display order 4, 5, 1, 2, 3, following the order in which
        /// SetQuestionView appends them. Each group carries its questions in SubQuestions, and each
        /// question carries its selectable items.
        /// </summary>
        public ObservableCollection<PreQuestionnaireModel> PreQuestionListView
        {
            get;
            set;
        }

        /// <summary>
        /// After SetQuestionView it holds one entry per question number: 4, 5, 5-1, 1-1, 1-2, 1-3,
        /// 2 and 3. The value is the stored answer, or an empty string when there is none; question
        /// 3 holds a comma-separated list. Any empty value keeps CompletionEnabled false.
        /// </summary>
        public Dictionary<string, string> DicSurveyValue
        {
            get;
            set;
        }

        /// <summary>
        /// Busy flag for the view. It raises no notification of its own, so a change shows only
        /// when a later OnPropertyChanged("") call runs.
        /// </summary>
        public bool xmalIsBusy
        {
            get;
            private set;
        }

        /// <summary>
        /// Computed only at the end of SetQuestionView. It is true when no DicSurveyValue entry is
        /// null or empty.
        /// </summary>
        public bool CompletionEnabled
        {
            get;
            private set;
        }

        /// <summary>
        /// Exposes the goal model that GetGuideSurvey or GetGoalSurvey filled.
        /// </summary>
        public QuestionGoalModel QuestionGoal
        {
            get
            {
                return m_QuestionGoalModel;
            }
            set
            {
                if (value != m_QuestionGoalModel)
                {
                    m_QuestionGoalModel = value;
                }

                // Raised even when the same instance is assigned again, so every set refreshes all
                // bindings.
                OnPropertyChanged("");
                return;
            }
        }

        public bool IsBusy
        {
            get;
            private set;
        }

        /// <summary>
        /// Builds the question list at once from empty history so the page has something to bind.
        /// It then either finishes as a first write or fetches earlier answers from the server.
        /// Both branches continue in a callback posted to the main thread, so the constructor
        /// returns before either the notifications or the request have run.
        /// </summary>
        public PreServeyPageViewModel(Page page, bool bIsFirstWrite, DefaultStyle defaultResource)
        {
            this.page = page;
            DefaultResource = defaultResource;
            m_bIsFirstWrite = bIsFirstWrite;

            // A new instance starts with null auto-properties, so both collections are created
            // here. SetQuestionView repeats the same checks for later calls.
            if (PreQuestionListView == null)
            {
                PreQuestionListView = new ObservableCollection<PreQuestionnaireModel>();
            }

            if (DicSurveyValue == null)
            {
                DicSurveyValue = new Dictionary<string, string>();
            }

            // Marked busy before the first build. The first-write branch clears the flag in its
            // posted callback; otherwise GetGuideSurvey clears it once the response is handled.
            xmalIsBusy = true;
            // m_GuideSurveyDataModel is still null here, so every answer starts empty except
            // question 3, which gets the default selection 1,3,5.
            SetQuestionView(false);

            if (bIsFirstWrite == true)
            {

                // Posted to the main thread so the bindings refresh on the UI thread after
                // construction has returned.
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnPropertyChanged("");

                    OnPropertyChanged("QuestionList");
                    xmalIsBusy = false;
                });
                return;
            }
            else
            {
                // Requests the user's earlier answers and goal data. Awaiting inside the posted
                // lambda keeps the request off the constructor's own path.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The body is URL-encoded key/value pairs. The UID is sent twice, as UID and
                    // as LogCode, together with language, country, app and device details from the
                    // settings.
                    HttpContent httpContext = new FormUrlEncodedContent(new[]
                    {
                    new KeyValuePair<string, string>("UID", ClsInterfaceSettings.getInstance().UID),
                    new KeyValuePair<string, string>("LogCode", ClsInterfaceSettings.getInstance().UID),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
                    });

                    // 조회
                    await GetGuideSurvey(httpContext);
                });

                return;
            }
        }

        /// <summary>
        /// Fetches the stored survey and goal data, then rebuilds the questions from them. The
        /// parsing runs in a callback posted to the main thread and the method returns 0, so
        /// awaiting it waits only for the HTTP response, not for the rebuild or the chained goal
        /// lookup.
        /// </summary>
        public async Task<int> GetGuideSurvey(HttpContent httpContent)
        {
            // Set before the request so the view shows busy while waiting, once a broadcast
            // carries it.
            xmalIsBusy = true;

            // 1) API 호출
            Network network = new Network();

            string countryUrl = Settings.GeneralSettingsCountryAPI;

            string apiUrl = URL_GET_GUIDE_SURVEY;

            // Uses the same path constant and the same last argument as the other two requests.
            // xmalIsBusy stays true during the await.
            ResponseCode responseCode = await network.HttpRequestAPI(apiUrl, httpContent, URL_GET_GUIDE_PATH, 10000);

            if (responseCode.IsSuccess)
            {
                // 2) 결과 값 파싱
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Data is serialized back to JSON and deserialized into the container type,
                    // turning the object graph the network layer returned into
                    // GuideSurveyContainerModel. A JSON null gives null, which skips the whole
                    // rebuild but still clears the busy flag below.
                    GuideSurveyContainerModel guideSurvey = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(responseCode.Data), typeof(GuideSurveyContainerModel)) as GuideSurveyContainerModel;
                    if (guideSurvey != null)
                    {
                        // 구루 설문 결과 입력 데이터
                        if (guideSurvey.SurveyHistory != null)
                        {
                            // Assigned only when present, so a response without SurveyHistory
                            // leaves any earlier history in place for the rebuild.
                            m_GuideSurveyDataModel = guideSurvey.SurveyHistory;
                        }

                        // 설문 다시 작성 하기 위해 설문조사 전 정보 추정 데이터 저장
                        if (guideSurvey.GoalData != null)
                        {
                            // Likewise, an earlier goal model is kept when GoalData is absent.
                            m_QuestionGoalModel = guideSurvey.GoalData;
                        }
						
                        // Rebuilds all groups from the new history. DicSurveyValue is cleared
                        // first, so any entries placed there before are replaced by the server's
                        // values or by empty strings.
                        SetQuestionView(true);
                        // Chains straight into the goal lookup with the stored goal's own
                        // parameters. If its Week or GoalCode is empty, CallGetGoalSurvey raises
                        // evtCancel instead of sending a request.
                        if (m_QuestionGoalModel != null)
                        {
                            CallGetGoalSurvey(m_QuestionGoalModel.Week, m_QuestionGoalModel.GoalCode, m_QuestionGoalModel.GoalValue, m_QuestionGoalModel.LogCode);
                        }
                    }
                    
                    // Runs whether or not parsing produced a container, so a successful response
                    // clears the busy flag in either case.
                    xmalIsBusy = false;

                    OnPropertyChanged("");

                    OnPropertyChanged("QuestionList");

                });
            }
            else
            {
                // The failure path does not post to the main thread. The alert shows the server's
                // error message with AppResources.common_string_1 as the single button, and the
                // await holds the method until the user dismisses it.
                xmalIsBusy = false;
                OnPropertyChanged("");
                await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }


        /// <summary>
        /// Sends the caller-built answer content to the save endpoint. The result is reported
        /// through evtComplete or evtCancel rather than the return value, which is 0 in both cases.
        /// </summary>
        public async Task<int> SetGuideSurvey(HttpContent httpContent)
        {
            // Busy while the save is in flight; like the other flags, it reaches the view only
            // through a later broadcast.
            xmalIsBusy = true;

            // 1) API 호출
            Network network = new Network();

            string countryUrl = Settings.GeneralSettingsCountryAPI;

            string apiUrl = URL_SET_GUIDE_SURVEY;

            // Same path constant and last argument as the lookup, with the SetGuideSurvey endpoint
            // name.
            ResponseCode responseCode = await network.HttpRequestAPI(apiUrl, httpContent, URL_GET_GUIDE_PATH, 10000);

            if (responseCode.IsSuccess)
            {
                // 2) 결과 값 파싱
                Device.BeginInvokeOnMainThread(() =>
                {
                    string result = JsonConvert.SerializeObject(responseCode.Data);
                    xmalIsBusy = false;
                    // On success, control passes to the evtComplete subscriber on the main thread
                    // after the busy flag is cleared; this branch raises no property change
                    // itself.
                    evtComplete(this, null);
                });
            }
            else
            {
                xmalIsBusy = false;
                // On failure evtCancel is raised before the alert, so the subscriber reacts before
                // the user has dismissed the message.
                evtCancel(this, null);
                OnPropertyChanged("");
                await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }

        #region 목표설정 

        /// <summary>
        /// 목표 설문조사 조건에 맞추어 호출한다.
        /// </summary>
        public void CallGetGoalSurvey(string strWeek, string strGoalCode, float? fGoalValue, string strLogCode)
        {
            // Week and goal code are both required. If either is missing, no request is made, the
            // busy flag is cleared, evtCancel is raised, and the stored m_str/m_f fields keep
            // their previous values.
            if (string.IsNullOrEmpty(strWeek) == true || string.IsNullOrEmpty(strGoalCode) == true)
            {
                xmalIsBusy = false;
                evtCancel(this, null);

                return;
            }

            if(string.IsNullOrEmpty(strLogCode) == true)
            {
                // An empty log code falls back to the user's UID, the same value the survey lookup
                // sends as LogCode.
                strLogCode = ClsInterfaceSettings.getInstance().UID;
            }

            if (fGoalValue == null)
            {
                // A missing goal value becomes 0, so GoalValue is sent as a number; 0 is formatted
                // as 0.0 below.
                fGoalValue = 0;
            }

            // 체지방 선택할 경우 - 음수 값으로 설정
            if (strGoalCode != null && strGoalCode.Equals("BFM") == true && Math.Abs((float)fGoalValue) > 0)
            {
                // For BFM the magnitude is forced negative whatever sign was passed in: 3.5
                // becomes -3.5, -2 stays -2, and 0 is left alone because of the Abs > 0 check. SMM
                // and any other code keep their sign.
                fGoalValue = Math.Abs((float)fGoalValue) * -1;
            }

            // Stored before sending so GetGoalSurvey can overwrite the matching fields of the
            // server's response with exactly these values, including the negated BFM value.
            m_strWeek = strWeek;
            m_strGoalCode = strGoalCode;
            m_strLogCode = strLogCode;
            m_fGoalValue = fGoalValue;

            // GoalValue is formatted with #0.0, which rounds to one decimal and keeps a leading
            // zero: -3.5 gives -3.5, 0 gives 0.0 and 12.34 gives 12.3. The decimal separator
            // follows the current culture. The lookup below is started without await, so this
            // method returns before it completes.
            HttpContent httpContext = new FormUrlEncodedContent(new[]
            {
             new KeyValuePair<string, string>("UID", ClsInterfaceSettings.getInstance().UID),
             new KeyValuePair<string, string>("Week", strWeek),
             new KeyValuePair<string, string>("GoalCode", strGoalCode),
             new KeyValuePair<string, string>("GoalValue", m_fGoalValue == null ? null : ((float)m_fGoalValue).ToString("#0.0")),
             new KeyValuePair<string, string>("LogCode", strLogCode),
             new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
             new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
             new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
             new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
             new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
             new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });

            // 조회
            GetGoalSurvey(httpContext);
        }

        /// <summary>
        /// 목표 설문 데이터 조회
        /// </summary>
        public async Task<int> GetGoalSurvey(HttpContent httpContent)
        {
            // Cleared again only when the posted success callback or the failure branch runs.
            xmalIsBusy = true;

            // 1) API 호출
            Network network = new Network();

            string countryUrl = Settings.GeneralSettingsCountryAPI;

            string apiUrl = URL_GET_GUIDE_GOAL;

            // Posts the parameters built by CallGetGoalSurvey to the GetGuideGoal endpoint under
            // the shared path.
            ResponseCode responseCode = await network.HttpRequestAPI(apiUrl, httpContent, URL_GET_GUIDE_PATH, 10000);

            if (responseCode.IsSuccess == true)
            {
                // 2) 결과 값 파싱
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Same JSON round trip as in GetGuideSurvey, here into QuestionGoalModel. A
                    // null result leaves the previous goal model untouched, while the busy flag is
                    // still cleared below.
                    QuestionGoalModel goalData = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(responseCode.Data), typeof(QuestionGoalModel)) as QuestionGoalModel;
                    if (goalData != null)
                    {
                        m_QuestionGoalModel = goalData;
                        // The server's Week, GoalCode, GoalValue and LogCode are replaced by the
                        // values CallGetGoalSurvey stored, so the model reflects the request as
                        // sent. If GetGoalSurvey is called directly without CallGetGoalSurvey,
                        // these fields take whatever was stored last, or null.
                        m_QuestionGoalModel.Week = m_strWeek;
                        m_QuestionGoalModel.GoalCode = m_strGoalCode;
                        m_QuestionGoalModel.GoalValue = m_fGoalValue;
                        m_QuestionGoalModel.LogCode = m_strLogCode;

                        // m_QuestionGoalModel was just set, so SetGoalView passes its null check
                        // and clears the busy flag with a broadcast. The lines below repeat that
                        // and add a QuestionGoal notification.
                        SetGoalView();
                    }

                    xmalIsBusy = false;
                    OnPropertyChanged("");

                    OnPropertyChanged("QuestionGoal");
                });
            }
            else
            {
                xmalIsBusy = false;
                OnPropertyChanged("");
                // Same failure handling as the survey lookup: the busy flag is cleared, a
                // broadcast is raised and the server's message is shown.
                await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }

        #endregion // 목표설정

        /// <summary>
        /// Rebuilds every group from m_GuideSurveyDataModel and m_QuestionGoalModel, refills
        /// DicSurveyValue and recomputes CompletionEnabled. DicSurveyValue is cleared first, and
        /// each block adds exactly one distinct question number, so Dictionary.Add cannot hit a
        /// duplicate key within one call.
        /// </summary>
        public void SetQuestionView(bool bIsSearched)
        {
            if (PreQuestionListView == null)
            {
                PreQuestionListView = new ObservableCollection<PreQuestionnaireModel>();
            }

            if (DicSurveyValue == null)
            {
                DicSurveyValue = new Dictionary<string, string>();
            }


			// 1. Clear
            PreQuestionListView.Clear();
            // Both collections are emptied before rebuilding. Clear on the ObservableCollection
            // raises a reset to its subscribers.
            DicSurveyValue.Clear();

            // 4-1) 목표 값 추가 - main
            {
                // Group 4 comes first in the list despite its number, because list order follows
                // the Add calls rather than the group numbers.
                ObservableCollection<QuestionModel> subQuestion = new ObservableCollection<QuestionModel>();
                PreQuestionnaireModel prequestion = new PreQuestionnaireModel()
                {
                    PreQuestionnaireLargeNumber = "4",
                    PreQuestionnaireType = "GOAL",
                    PreQuestionnaireTitle = Survey.survey_q_4,
                    PreQuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],
                    PreQuestionnaireComment = "",
                    IsVisiblePreQuestionnaireComment = false,
                };

                // 정보 1
                QuestionModel questionModel = new QuestionModel();
                questionModel.QuestionType = "SINGLE";
                questionModel.QuestionNumber = "4";
                questionModel.QuestionTitleColor = Color.Black;
                questionModel.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                questionModel.IsVisibleQuestionComment = true;
                questionModel.IsQuestionEnabled = true;
                
				// 이전 데이터가 있을 경우
                
                string strValue = string.Empty;
                // History lookup repeated for every question below. The first history entry whose
                // QuestionNumber matches supplies both the dictionary value and strValue, and the
                // break ignores any later matches. With no match, or with no history at all, the
                // dictionary gets an empty string, so the question counts as unanswered.
                if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                {
                    // Where is lazy and captures questionModel, so Count and the foreach each run
                    // the filter over the list again.
                    IEnumerable<GuideSurveyDataModel> guideSurveyList = m_GuideSurveyDataModel.Where(c => c.QuestionNumber == questionModel.QuestionNumber);
                    if (guideSurveyList != null && guideSurveyList.Count() > 0)
                    {
                        foreach (GuideSurveyDataModel guideSurveyData in guideSurveyList)
                        {
                            // A null Answer is stored as null in the dictionary but gives an empty
                            // strValue, so no item is selected and CompletionEnabled stays false.
                            DicSurveyValue.Add(guideSurveyData.QuestionNumber, guideSurveyData.Answer);
                            strValue = guideSurveyData.Answer ?? string.Empty;
                            break;
                        }
                    }
                    else
                    {
                        DicSurveyValue.Add(questionModel.QuestionNumber, "");
                    }
                }
                else
                {
                    DicSurveyValue.Add(questionModel.QuestionNumber, "");
                }
                


                questionModel.QuestionItems = new ObservableCollection<QuestionItemModel>()
                {
                    new QuestionItemModel()
                    {
                        // Nine choices with values 4 through 12. IsSelected is an exact string
                        // match, so a stored answer of 7 selects only the fourth item, and an
                        // answer outside 4 to 12 selects none.
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "4",
                        IsSelected = strValue.Equals("4"),
                        ItemTitle = Survey.survey_q_4_a_1,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                    new QuestionItemModel()
                    {
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "5",
                        IsSelected = strValue.Equals("5"),
                        ItemTitle = Survey.survey_q_4_a_2,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                    new QuestionItemModel()
                    {
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "6",
                        IsSelected = strValue.Equals("6"),
                        ItemTitle = Survey.survey_q_4_a_3,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                    new QuestionItemModel()
                    {
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "7",
                        IsSelected = strValue.Equals("7"),
                        ItemTitle = Survey.survey_q_4_a_4,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                    new QuestionItemModel()
                    {
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "8",
                        IsSelected = strValue.Equals("8"),
                        ItemTitle = Survey.survey_q_4_a_5,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                    new QuestionItemModel()
                    {
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "9",
                        IsSelected = strValue.Equals("9"),
                        ItemTitle = Survey.survey_q_4_a_6,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                    new QuestionItemModel()
                    {
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "10",
                        IsSelected = strValue.Equals("10"),
                        ItemTitle = Survey.survey_q_4_a_7,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                    new QuestionItemModel()
                    {
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "11",
                        IsSelected = strValue.Equals("11"),
                        ItemTitle = Survey.survey_q_4_a_8,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                    new QuestionItemModel()
                    {
                        GroupNumber = "4",
                        QuestionNumber = "4",
                        ItemValue = "12",
                        IsSelected = strValue.Equals("12"),
                        ItemTitle = Survey.survey_q_4_a_9,
                        ItemTitleColor = Color.Black,
                        ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                    },
                };

                // add data
                subQuestion.Add(questionModel);
                prequestion.SubQuestions = subQuestion;
                PreQuestionListView.Add(prequestion);
            }

            // 5) 체지방율, 골격근량
            // 5) 목표 값 추가 - main
            {
                // Group 5 holds two PICKER questions. Question 5 chooses between BFM and SMM;
                // question 5-1 starts disabled and takes goal details from m_QuestionGoalModel.
                ObservableCollection<QuestionModel> subQuestion = new ObservableCollection<QuestionModel>();
                PreQuestionnaireModel prequestion = new PreQuestionnaireModel()
                {
                    PreQuestionnaireLargeNumber = "5",
                    PreQuestionnaireTitle = Survey.survey_q_5,
                    PreQuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],
                    PreQuestionnaireComment = "",
                    IsVisiblePreQuestionnaireComment = false,
                };

                // 정보 1
                {
                    QuestionModel questionModel = new QuestionModel();
                    questionModel.QuestionType = "PICKER";
                    questionModel.QuestionNumber = "5";
                    questionModel.QuestionTitleColor = Color.Black;
                    questionModel.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    questionModel.IsVisibleQuestionComment = true;
                    questionModel.IsQuestionEnabled = true;
                    // Question 5 gets an empty goal model, unlike 5-1 below, which copies fields
                    // from the stored goal.
                    questionModel.QuestionGoal = new QuestionGoalModel();

                    // 이전 데이터가 있을 경우
                    string strValue = string.Empty;
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        IEnumerable<GuideSurveyDataModel> guideSurveyList = m_GuideSurveyDataModel.Where(c => c.QuestionNumber == questionModel.QuestionNumber);
                        if (guideSurveyList != null && guideSurveyList.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel guideSurveyData in guideSurveyList)
                            {
                                DicSurveyValue.Add(guideSurveyData.QuestionNumber, guideSurveyData.Answer);
                                strValue = guideSurveyData.Answer ?? string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            DicSurveyValue.Add(questionModel.QuestionNumber, "");
                        }
                    }
                    else
                    {
                        DicSurveyValue.Add(questionModel.QuestionNumber, "");
                    }

                    questionModel.QuestionItems = new ObservableCollection<QuestionItemModel>()
                    {
                        new QuestionItemModel()
                        {
                            // Two goal types matching the codes CallGetGoalSurvey checks: BFM,
                            // whose goal value is sent negative, and SMM. Both start with an
                            // extended value of 0 and a maximum of 5, and a stored answer of BFM
                            // or SMM selects the matching item.
                            GroupNumber = "5",
                            QuestionNumber = "5",
                            ItemValue = "BFM",
                            ItemStepperType = StepperType.BFM,
                            ItemExtValue = 0,
                            ItemExtMaxValue = 5,
                            IsSelected = strValue.Equals("BFM"),
                            ItemTitle = Survey.survey_q_5_a_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "5",
                            QuestionNumber = "5",
                            ItemValue = "SMM",
                            ItemStepperType = StepperType.SMM,
                            ItemExtValue = 0,
                            ItemExtMaxValue = 5,
                            IsSelected = strValue.Equals("SMM"),
                            ItemTitle = Survey.survey_q_5_a_2,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        }
                    };

                    // add data
                    subQuestion.Add(questionModel);
                }
                {
                    QuestionModel questionModel = new QuestionModel();
                    questionModel.QuestionType = "PICKER";
                    // Question 5-1 is stored under its own key. Without its own history entry it
                    // stays empty and keeps CompletionEnabled false.
                    questionModel.QuestionNumber = "5-1";
                    questionModel.QuestionTitleColor = Color.Black;
                    questionModel.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    questionModel.IsVisibleQuestionComment = false;
                    // Built disabled and with its comment hidden; nothing in this method enables
                    // it.
                    questionModel.IsQuestionEnabled = false;
                    // Only Datetimes, Gender and Week are copied into a new goal object, so the
                    // stored GoalCode, GoalValue and LogCode do not reach this question. When no
                    // goal is loaded yet, as on the first build in the constructor, an empty model
                    // is used.
                    if (m_QuestionGoalModel != null)
                    {
                        questionModel.QuestionGoal = new QuestionGoalModel()
                                {
                                     Datetimes = m_QuestionGoalModel.Datetimes,
                                      Gender = m_QuestionGoalModel.Gender,
                                      Week = m_QuestionGoalModel.Week,
                                };
                    }
                    else
                    {
                        questionModel.QuestionGoal = new QuestionGoalModel();
                    }

                    // 이전 데이터가 있을 경우
                    string strValue = string.Empty;
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        IEnumerable<GuideSurveyDataModel> guideSurveyList = m_GuideSurveyDataModel.Where(c => c.QuestionNumber == questionModel.QuestionNumber);
                        if (guideSurveyList != null && guideSurveyList.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel guideSurveyData in guideSurveyList)
                            {
                                DicSurveyValue.Add(guideSurveyData.QuestionNumber, guideSurveyData.Answer);
                                strValue = guideSurveyData.Answer ?? string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            DicSurveyValue.Add(questionModel.QuestionNumber, "");
                        }
                    }
                    else
                    {
                        DicSurveyValue.Add(questionModel.QuestionNumber, "");
                    }

                    questionModel.QuestionItems = new ObservableCollection<QuestionItemModel>()
                    {
                        // 선택 항목
                        new QuestionItemModel()
                        {
                            // A single item with value 1 that reuses the BFM stepper type and the
                            // first answer title of question 5; a stored answer of 1 selects it.
                            GroupNumber = "5",
                            QuestionNumber = "5-1",
                            ItemValue = "1",
                            ItemStepperType = StepperType.BFM,
                            ItemExtValue = 0,
                            ItemExtMaxValue = 5,
                            IsSelected = strValue.Equals("1"),
                            ItemTitle = Survey.survey_q_5_a_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                    };

                    // add data
                    subQuestion.Add(questionModel);
                }

                prequestion.SubQuestions = subQuestion;
                PreQuestionListView.Add(prequestion);
            }

            // 2) 설문 시작 (신체 구분 ~ 행동)
            {
                // Group 1 holds three single-choice questions. Question 1-1 is always enabled; 1-2
                // and 1-3 start disabled and grey and are enabled only when the history already
                // holds a non-empty answer for them.
                ObservableCollection<QuestionModel> subQuestion = new ObservableCollection<QuestionModel>();
                PreQuestionnaireModel prequestion = new PreQuestionnaireModel()
                {
                    PreQuestionnaireLargeNumber = "1",
                    PreQuestionnaireTitle = Survey.survey_q_1,
                    PreQuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],
                    PreQuestionnaireComment = Survey.survey_q_1_c_1,
                    IsVisiblePreQuestionnaireComment = true,
                };

                // Q1-1
                {
                    QuestionModel questionModel = new QuestionModel();
                    questionModel.QuestionType = "SINGLE";
                    questionModel.QuestionNumber = "1-1";
                    questionModel.QuestionTitle = Survey.survey_q_1_1;
                    questionModel.QuestionTitleColor = Color.Black;
                    questionModel.QuestionComment = Survey.survey_q_1_1_c_1;
                    questionModel.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    questionModel.IsVisibleQuestionComment = true;
                    questionModel.IsQuestionEnabled = true;

                    // 이전 데이터가 있을 경우
                    string strValue = string.Empty;
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        IEnumerable<GuideSurveyDataModel> guideSurveyList = m_GuideSurveyDataModel.Where(c => c.QuestionNumber == questionModel.QuestionNumber);
                        if (guideSurveyList != null && guideSurveyList.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel guideSurveyData in guideSurveyList)
                            {
                                DicSurveyValue.Add(guideSurveyData.QuestionNumber, guideSurveyData.Answer);
                                strValue = guideSurveyData.Answer ?? string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            DicSurveyValue.Add(questionModel.QuestionNumber, "");
                        }
                    }
                    else
                    {
                        DicSurveyValue.Add(questionModel.QuestionNumber, "");
                    }

                    questionModel.QuestionItems = new ObservableCollection<QuestionItemModel>()
                    {
                        // 선택 항목
                        new QuestionItemModel()
                        {
                            // Eight choices, values 1 through 8, selected by exact match on the
                            // stored answer.
                            GroupNumber = "1",
                            QuestionNumber = "1-1",
                            ItemValue = "1",
                            IsSelected = strValue.Equals("1"),
                            ItemTitle = Survey.survey_q_1_1_a_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-1",
                            ItemValue = "2",
                            IsSelected = strValue.Equals("2"),
                            ItemTitle = Survey.survey_q_1_1_a_2,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-1",
                            ItemValue = "3",
                            IsSelected = strValue.Equals("3"),
                            ItemTitle = Survey.survey_q_1_1_a_3,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-1",
                            ItemValue = "4",
                            IsSelected = strValue.Equals("4"),
                            ItemTitle = Survey.survey_q_1_1_a_4,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-1",
                            ItemValue = "5",
                            IsSelected = strValue.Equals("5"),
                            ItemTitle = Survey.survey_q_1_1_a_5,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-1",
                            ItemValue = "6",
                            IsSelected = strValue.Equals("6"),
                            ItemTitle = Survey.survey_q_1_1_a_6,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-1",
                            ItemValue = "7",
                            IsSelected = strValue.Equals("7"),
                            ItemTitle = Survey.survey_q_1_1_a_7,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-1",
                            ItemValue = "8",
                            IsSelected = strValue.Equals("8"),
                            ItemTitle = Survey.survey_q_1_1_a_8,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        }
                    };

                    subQuestion.Add(questionModel);
                }

                // Q1-2
                {
                    QuestionModel questionModel = new QuestionModel();
                    questionModel.QuestionType = "SINGLE";
                    questionModel.QuestionNumber = "1-2";
                    questionModel.QuestionTitle = Survey.survey_q_1_2;
                    questionModel.QuestionTitleColor = Color.Black;
                    questionModel.QuestionComment = Survey.survey_q_1_2_c_1;
                    questionModel.QuestionCommentColor = Color.White;
                    questionModel.IsVisibleQuestionComment = true;
                    // Starts disabled; the history loop below is the only place that turns it on.
                    questionModel.IsQuestionEnabled = false;

                    // color setting
                    questionModel.QuestionCommentColor = Color.White;
                    // Grey defaults for the title and both item colours. The two locals feed every
                    // item below, so switching them in the loop restyles all four items at once.
                    questionModel.QuestionTitleColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    Color itemTitleColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    Color itemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];

                    // 이전 데이터가 있을 경우
                    string strValue = string.Empty;
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        IEnumerable<GuideSurveyDataModel> guideSurveyList = m_GuideSurveyDataModel.Where(c => c.QuestionNumber == questionModel.QuestionNumber);
                        if (guideSurveyList != null && guideSurveyList.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel guideSurveyData in guideSurveyList)
                            {
                                DicSurveyValue.Add(guideSurveyData.QuestionNumber, guideSurveyData.Answer);
                                strValue = guideSurveyData.Answer ?? string.Empty;

                                // An entry with a null or empty answer is still recorded, but it
                                // leaves the question disabled and grey. A non-empty answer
                                // enables it; for example an answer of 3 turns the colours black
                                // and GRAY6 and selects the third item.
                                if (string.IsNullOrEmpty(guideSurveyData.Answer) == true)
                                {
                                    break;
                                }
     
                                questionModel.IsQuestionEnabled = true;
                                questionModel.QuestionCommentColor = Color.White;
                                questionModel.QuestionTitleColor = Color.Black;
                                itemTitleColor = Color.Black;
                                itemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"];

                                break;
                            }
                        }
                        else
                        {
                            DicSurveyValue.Add(questionModel.QuestionNumber, "");
                        }
                    }
                    else
                    {
                        DicSurveyValue.Add(questionModel.QuestionNumber, "");
                    }

                    questionModel.QuestionItems = new ObservableCollection<QuestionItemModel>()
                    {
                        // 선택 항목
                        new QuestionItemModel()
                        {
                            // Four choices, values 1 to 4, all using the colour locals chosen
                            // above.
                            GroupNumber = "1",
                            QuestionNumber = "1-2",
                            ItemValue = "1",
                            IsSelected = strValue.Equals("1"),
                            ItemTitle = Survey.survey_q_1_2_a_1,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor,
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-2",
                            ItemValue = "2",
                            IsSelected = strValue.Equals("2"),
                            ItemTitle = Survey.survey_q_1_2_a_2,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-2",
                            ItemValue = "3",
                            IsSelected = strValue.Equals("3"),
                            ItemTitle = Survey.survey_q_1_2_a_3,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-2",
                            ItemValue = "4",
                            IsSelected = strValue.Equals("4"),
                            ItemTitle = Survey.survey_q_1_2_a_4,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor
                        }
                    };

                    // add question
                    subQuestion.Add(questionModel);
                }

                // Q1-3
                {
                    QuestionModel questionModel = new QuestionModel();
                    questionModel.QuestionType = "SINGLE";
                    questionModel.QuestionNumber = "1-3";
                    questionModel.QuestionTitle = Survey.survey_q_1_3;
                    questionModel.QuestionTitleColor = Color.Black;
                    questionModel.QuestionComment = Survey.survey_q_1_3_c_1;
                    questionModel.QuestionCommentColor = Color.White;
                    questionModel.IsVisibleQuestionComment = true;
                    // Same enabling rule as 1-2: the question stays disabled and grey unless the
                    // history holds a non-empty answer for 1-3.
                    questionModel.IsQuestionEnabled = false;

                    // color setting
                    questionModel.QuestionCommentColor = Color.White;
                    questionModel.QuestionTitleColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    Color itemTitleColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    Color itemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];

                    // 이전 데이터가 있을 경우
                    string strValue = string.Empty;
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        IEnumerable<GuideSurveyDataModel> guideSurveyList = m_GuideSurveyDataModel.Where(c => c.QuestionNumber == questionModel.QuestionNumber);
                        if (guideSurveyList != null && guideSurveyList.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel guideSurveyData in guideSurveyList)
                            {
                                DicSurveyValue.Add(guideSurveyData.QuestionNumber, guideSurveyData.Answer);
                                strValue = guideSurveyData.Answer ?? string.Empty;

                                // As in 1-2, an empty answer is recorded but ends the loop before
                                // the question is enabled or recoloured.
                                if (string.IsNullOrEmpty(guideSurveyData.Answer) == true)
                                {
                                    break;
                                }

                                questionModel.IsQuestionEnabled = true;
                                questionModel.QuestionCommentColor = Color.White;
                                questionModel.QuestionTitleColor = Color.Black;
                                itemTitleColor = Color.Black;
                                itemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"];

                                break;
                            }
                        }
                        else
                        {
                            DicSurveyValue.Add(questionModel.QuestionNumber, "");
                        }
                    }
                    else
                    {
                        DicSurveyValue.Add(questionModel.QuestionNumber, "");
                    }

                    questionModel.QuestionItems = new ObservableCollection<QuestionItemModel>()
                    {
                        // 선택 항목
                        new QuestionItemModel()
                        {
                            // Five choices, values 1 to 5, each with an explanation line; the
                            // colours come from the locals above.
                            GroupNumber = "1",
                            QuestionNumber = "1-3",
                            ItemValue = "1",
                            IsSelected = strValue.Equals("1"),
                            ItemTitle = Survey.survey_q_1_3_a_1,
                            ItemExplain = Survey.survey_q_1_3_a_1_c_1,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-3",
                            ItemValue = "2",
                            IsSelected = strValue.Equals("2"),
                            ItemTitle = Survey.survey_q_1_3_a_2,
                            ItemExplain = Survey.survey_q_1_3_a_2_c_1,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-3",
                            ItemValue = "3",
                            IsSelected = strValue.Equals("3"),
                            ItemTitle = Survey.survey_q_1_3_a_3,
                            ItemExplain = Survey.survey_q_1_3_a_3_c_1,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-3",
                            ItemValue = "4",
                            IsSelected = strValue.Equals("4"),
                            ItemTitle = Survey.survey_q_1_3_a_4,
                            ItemExplain = Survey.survey_q_1_3_a_4_c_1,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "1",
                            QuestionNumber = "1-3",
                            ItemValue = "5",
                            IsSelected = strValue.Equals("5"),
                            ItemTitle = Survey.survey_q_1_3_a_5,
                            ItemExplain = Survey.survey_q_1_3_a_5_c_1,
                            ItemTitleColor = itemTitleColor,
                            ItemExplainColor = itemExplainColor
                        }
                    };

                    // add question
                    subQuestion.Add(questionModel);
                }

                // add data
                prequestion.SubQuestions = subQuestion;
                PreQuestionListView.Add(prequestion);
            }

            // 3) tag (운동을 시작한 이유)
            {
                // Group 2 has one single-choice question whose dictionary key is the group number
                // 2.
                ObservableCollection<QuestionModel> subQuestion = new ObservableCollection<QuestionModel>();
                PreQuestionnaireModel prequestion = new PreQuestionnaireModel()
                {
                    PreQuestionnaireLargeNumber = "2",
                    PreQuestionnaireTitle = Survey.survey_q_2,
                    PreQuestionnaireComment = Survey.survey_q_2_c_2,
                    PreQuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],
                    IsVisiblePreQuestionnaireComment = true,
                };

                // 정보 8
                {
                    QuestionModel questionModel = new QuestionModel();
                    questionModel.QuestionType = "SINGLE";
                    questionModel.QuestionNumber = "2";
                    questionModel.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    questionModel.IsVisibleQuestionComment = true;
                    questionModel.IsQuestionEnabled = true;

                    // 이전 데이터가 있을 경우
                    string strValue = string.Empty;
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        // The lookup matches the group number rather than
                        // questionModel.QuestionNumber; both are 2 here, so the key comes out the
                        // same.
                        IEnumerable<GuideSurveyDataModel> guideSurveyList = m_GuideSurveyDataModel.Where(c => c.QuestionNumber == prequestion.PreQuestionnaireLargeNumber);
                        if (guideSurveyList != null && guideSurveyList.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel guideSurveyData in guideSurveyList)
                            {
                                DicSurveyValue.Add(guideSurveyData.QuestionNumber, guideSurveyData.Answer);
                                strValue = guideSurveyData.Answer ?? string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            DicSurveyValue.Add(prequestion.PreQuestionnaireLargeNumber, "");
                        }
                    }
                    else
                    {
                        DicSurveyValue.Add(prequestion.PreQuestionnaireLargeNumber, "");
                    }

                    questionModel.QuestionItems = new ObservableCollection<QuestionItemModel>()
                    {
                        // 선택 항목
                        new QuestionItemModel()
                        {
                            // Four choices, values 1 to 4, each with an explanation, selected by
                            // exact match.
                            GroupNumber = "2",
                            QuestionNumber = "2",
                            ItemValue = "1",
                            IsSelected = strValue.Equals("1"),
                            ItemTitle = Survey.survey_q_2_a_1,
                            ItemExplain = Survey.survey_q_2_a_1_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "2",
                            QuestionNumber = "2",
                            ItemValue = "2",
                            IsSelected = strValue.Equals("2"),
                            ItemTitle = Survey.survey_q_2_a_2,
                            ItemExplain = Survey.survey_q_2_a_2_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "2",
                            QuestionNumber = "2",
                            ItemValue = "3",
                            IsSelected = strValue.Equals("3"),
                            ItemTitle = Survey.survey_q_2_a_3,
                            ItemExplain = Survey.survey_q_2_a_3_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "2",
                            QuestionNumber = "2",
                            ItemValue = "4",
                            IsSelected = strValue.Equals("4"),
                            ItemTitle = Survey.survey_q_2_a_4,
                            ItemExplain = Survey.survey_q_2_a_4_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                    };

                    // add question
                    subQuestion.Add(questionModel);
                }

                // add data
                prequestion.SubQuestions = subQuestion;
                PreQuestionListView.Add(prequestion);
            }

            // 4) tag (운동목표)
            {
                ObservableCollection<QuestionModel> subQuestion = new ObservableCollection<QuestionModel>();
                // The group comment depends on the challenge type: any value other than the enum's
                // default picks survey_q_3_c_2, and the default picks survey_q_3_c_1.
                PreQuestionnaireModel prequestion = new PreQuestionnaireModel()
                {
                    PreQuestionnaireLargeNumber = "3",
                    PreQuestionnaireTitle = Survey.survey_q_3,
                    PreQuestionnaireComment = (ClsInterfaceSettings.getInstance().ChallengeTypeCode != default(CHALLENGE_TYPE)) ? Survey.survey_q_3_c_2 : Survey.survey_q_3_c_1,
                    PreQuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],
                    IsVisiblePreQuestionnaireComment = true,
                };

                // 정보 8
                {
                    QuestionModel questionModel = new QuestionModel();
                    // The only MULTIPLE question; its answer is a comma-separated list of item
                    // values rather than a single value.
                    questionModel.QuestionType = "MULTIPLE";
                    questionModel.QuestionNumber = "3";
                    questionModel.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    questionModel.IsVisibleQuestionComment = true;
                    questionModel.IsQuestionEnabled = true;

                    // 이전 데이터가 있을 경우
                    string strValue = string.Empty;
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        IEnumerable<GuideSurveyDataModel> guideSurveyList = m_GuideSurveyDataModel.Where(c => c.QuestionNumber == prequestion.PreQuestionnaireLargeNumber);
                        if (guideSurveyList != null && guideSurveyList.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel guideSurveyData in guideSurveyList)
                            {
                                DicSurveyValue.Add(guideSurveyData.QuestionNumber, guideSurveyData.Answer);
                                strValue = guideSurveyData.Answer ?? string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            // Without history for question 3, the default answer is 1,3,5 and is
                            // stored in the dictionary too, so this question counts as answered on
                            // a fresh form. A history entry with a null answer instead gives an
                            // empty list and no selection.
                            strValue = "1,3,5";
                            DicSurveyValue.Add(prequestion.PreQuestionnaireLargeNumber, strValue);
                        }
                    }
                    else
                    {
                        strValue = "1,3,5";
                        DicSurveyValue.Add(prequestion.PreQuestionnaireLargeNumber, strValue);
                    }

                    questionModel.QuestionItems = new ObservableCollection<QuestionItemModel>()
                    {
                        // 선택 항목
                        new QuestionItemModel()
                        {
                            // Each item is selected when its value appears in the split list.
                            // 1,3,5 splits into 1, 3 and 5, selecting the first, third and fifth
                            // items. Split does not trim, so an answer written as 1, 3 would not
                            // match 3.
                            GroupNumber = "3",
                            QuestionNumber = "3",
                            ItemValue = "1",
                            IsSelected = strValue.Split(',').Contains("1"),
                            ItemTitle = Survey.survey_q_3_a_1,
                            ItemExplain = Survey.survey_q_3_a_1_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "3",
                            QuestionNumber = "3",
                            ItemValue = "2",
                            IsSelected = strValue.Split(',').Contains("2"),
                            ItemTitle = Survey.survey_q_3_a_2,
                            ItemExplain = Survey.survey_q_3_a_2_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "3",
                            QuestionNumber = "3",
                            ItemValue = "3",
                            IsSelected = strValue.Split(',').Contains("3"),
                            ItemTitle = Survey.survey_q_3_a_3,
                            ItemExplain = Survey.survey_q_3_a_3_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "3",
                            QuestionNumber = "3",
                            ItemValue = "4",
                            IsSelected = strValue.Split(',').Contains("4"),
                            ItemTitle = Survey.survey_q_3_a_4,
                            ItemExplain = Survey.survey_q_3_a_4_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "3",
                            QuestionNumber = "3",
                            ItemValue = "5",
                            IsSelected = strValue.Split(',').Contains("5"),
                            ItemTitle = Survey.survey_q_3_a_5,
                            ItemExplain = Survey.survey_q_3_a_5_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                        new QuestionItemModel()
                        {
                            GroupNumber = "3",
                            QuestionNumber = "3",
                            ItemValue = "6",
                            IsSelected = strValue.Split(',').Contains("6"),
                            ItemTitle = Survey.survey_q_3_a_6,
                            ItemExplain = Survey.survey_q_3_a_6_c_1,
                            ItemTitleColor = Color.Black,
                            ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"],
                        },
                    };

                    // add question
                    subQuestion.Add(questionModel);
                }

                // add data
                prequestion.SubQuestions = subQuestion;
                PreQuestionListView.Add(prequestion);
            }

            // Changes to the top-level list, such as Add or Clear, rebroadcast all properties
            // through the handler below.
            PreQuestionListView.CollectionChanged += PreQuestionListView_CollectionChanged;

            // 버튼 클릭 가능
            bool bIsDisabled = false;
            // CompletionEnabled ends up true only when no dictionary value is null or empty. With
            // no history, question 4 holds an empty string, so it is false. It becomes true only
            // if all eight keys hold non-empty answers.
            foreach (string strValue in DicSurveyValue.Values)
            {
                if (string.IsNullOrEmpty(strValue) == true && "-1".Equals(strValue) == false)
                {
                    bIsDisabled = true;
                }
            }

            if (bIsDisabled == true)
            {
                CompletionEnabled = false;
            }
            else
            {
                CompletionEnabled = true;
            }

            // When this is not a first write, notification is left to the caller. GetGuideSurvey
            // broadcasts after its rebuild, and in the constructor's non-first branch the view is
            // not notified until that request returns.
            if (m_bIsFirstWrite == false)
            {
                return;
            }

            // A first-write build refreshes the view itself here, and the constructor's posted
            // callback does so again.
            xmalIsBusy = false;
            OnPropertyChanged("");

            OnPropertyChanged("QuestionList");
        }
        
        /// <summary>
        /// Any change to the top-level list re-raises the empty-name broadcast and the QuestionList
        /// notification.
        /// </summary>
        private void PreQuestionListView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("");
            OnPropertyChanged("QuestionList");
        }
        
        /// <summary>
        /// Refreshes the view after goal data arrives and does nothing while no goal model is
        /// loaded. Exceptions raised by the notification handlers are logged rather than rethrown.
        /// </summary>
        public void SetGoalView()
        {
            try
            {
                if (m_QuestionGoalModel == null)
                {
                    return;
                }

                xmalIsBusy = false;
                OnPropertyChanged("");

                OnPropertyChanged("QuestionList");
            }
            catch (Exception ex)
            {
                // The full exception text goes to the server log under the appdebug category, and
                // the method then returns normally.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
