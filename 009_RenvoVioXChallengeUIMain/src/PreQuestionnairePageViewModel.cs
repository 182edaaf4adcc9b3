/*
 * A Xamarin.Forms view model that builds a pre-questionnaire from localized resource strings and
 * fills in saved answers when the server has them. Group 1 holds three single-choice
 * sub-questions, group 2 one single-choice question and group 3 one multiple-choice question. The
 * constructor calls GetQuestionView(true), which rebuilds m_QuestionList and the m_DicSurvey
 * answer map on the main thread. Unless this is a first write, that build calls GetGuideSurvey,
 * whose success callback stores the downloaded answers in m_GuideSurveyDataModel and rebuilds with
 * GetQuestionView(false). SetGuideSurvey posts answers and reports the outcome through evtComplete
 * or evtCancel.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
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

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Bindings are refreshed mostly through OnPropertyChanged with an empty name, which tells
    /// listeners that every property may have changed, because the busy and completion properties
    /// raise nothing themselves.
    /// </summary>
    public class PreQuestionnairePageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// When true, GetQuestionView never asks the server for saved answers and clears the busy
        /// flag as soon as the blank form is built. When false, the first build starts
        /// GetGuideSurvey.
        /// </summary>
        private bool m_bIsFirstWrite = false;
        /// <summary>
        /// Endpoint names handed to Network.HttpRequestAPI; they are not full URLs.
        /// </summary>
        private const string URL_GET_GUIDE_SURVEY = "GetGuideSurvey";
        private const string URL_SET_GUIDE_SURVEY = "SetGuideSurvey";

        /// <summary>
        /// Request content kept for the GetGuideSurvey call that the first build starts; the public
        /// Get and Set methods take their own content parameter instead.
        /// </summary>
        private HttpContent httpContent;
        private Page page;
        /// <summary>
        /// Style dictionary looked up by key for text colours; every key read here is cast to
        /// Color, so each must hold a Color value.
        /// </summary>
        private DefaultStyle DefaultResource { get; set; }
        /// <summary>
        /// Saved answers from the server. This stays null until GetGuideSurvey succeeds, and
        /// GetQuestionView treats null or an empty list as "no saved answers".
        /// </summary>
        private List<GuideSurveyDataModel> m_GuideSurveyDataModel;
        /// <summary>
        /// The field-targeted attribute applies to the compiler-generated backing field of the
        /// event, not to the event itself.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first so that a subscriber removed between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised only by SetGuideSurvey: evtComplete on success and evtCancel on failure. Both are
        /// invoked directly, so callers must attach handlers before calling SetGuideSurvey.
        /// </summary>
        public event EventHandler evtComplete;
        public event EventHandler evtCancel;

        /// <summary>
        /// Top-level question groups. The same instance is cleared and refilled on every build, so
        /// a view bound to it sees the rebuild as collection changes rather than as a new object.
        /// </summary>
        private ObservableCollection<PreQuestionnaireModel> m_QuestionList;
        /// <summary>
        /// Answer per question number, with keys "1-1", "1-2", "1-3", "2" and "3". Single-choice
        /// entries hold one item value, question 3 holds comma-separated values, and "" or null
        /// means unanswered.
        /// </summary>
        private Dictionary<string, string> m_DicSurvey;

        public ObservableCollection<PreQuestionnaireModel> PreQuestionListView
        {
            get
            {
                return m_QuestionList;
            }
            set
            {
                m_QuestionList = value;
            }
        }

        public Dictionary<string, string> DicSurveyValue
        {
            get
            {
                return m_DicSurvey;
            }
            set
            {
                m_DicSurvey = value;
            }
        }

        /// <summary>
        /// xmalIsBusy and CompletionEnabled change without raising PropertyChanged. Views see new
        /// values only when this class raises a notification with an empty name.
        /// </summary>
        public bool xmalIsBusy { get; private set; }
        public bool CompletionEnabled { get; private set; }
        public bool IsBusy { get; private set; }


        /// <summary>
        /// GetQuestionView is called last, so the style, content and first-write flag are all set
        /// before the queued build reads them.
        /// </summary>
        public PreQuestionnairePageViewModel(HttpContent httpContent, Page page, bool bIsFirstWrite, DefaultStyle defaultResource)
        {
            this.page = page;
            this.DefaultResource = defaultResource;
            this.httpContent = httpContent;
            m_bIsFirstWrite = bIsFirstWrite;


            if (m_QuestionList == null)
            {
                m_QuestionList = new ObservableCollection<PreQuestionnaireModel>();
            }

            if (m_DicSurvey == null)
            {
                m_DicSurvey = new Dictionary<string, string>();
            }

            // Busy is set before the build so the view shows loading until either the first-write
            // path or the server fetch clears it.
            xmalIsBusy = true;
            // This call only queues work on the main thread, so both collections are still empty
            // when the constructor returns.
            GetQuestionView(true);
        }

        /// <summary>
        /// Sends the given content to the GetGuideSurvey endpoint. The result always comes back as
        /// 0, and the real outcome is delivered through side effects: the rebuilt list on success,
        /// or an alert on failure.
        /// </summary>
        public async Task<int> GetGuideSurvey(HttpContent httpContent)
        {
            xmalIsBusy = true;
            Network network = new Network();
            string strCountryAPI = RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryAPI;
            string strUrl = URL_GET_GUIDE_SURVEY;

            ResponseCode responseCode = await network.HttpRequestAPI(strUrl, httpContent, "challenge_v3", 10000);
            if (responseCode.IsSuccess)
            {
                // The rebuild touches bound collections, so it runs on the main thread even though
                // the request may finish on another thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Converts responseCode.Data, whatever object shape the network layer
                    // produced, into a typed list by serializing it back to JSON and deserializing
                    // it as List<GuideSurveyDataModel>.
                    var jsonString = JsonConvert.SerializeObject(responseCode.Data);
                    m_GuideSurveyDataModel = (List<GuideSurveyDataModel>)JsonConvert.DeserializeObject(jsonString, typeof(List<GuideSurveyDataModel>));
                    // Passing false stops the rebuild from calling GetGuideSurvey again, which
                    // would otherwise loop fetch and rebuild forever.
                    GetQuestionView(false);
                    xmalIsBusy = false;
                    OnPropertyChanged("");
                    OnPropertyChanged("QuestionList");
                });
            }
            else
            {
                // On failure no answers are stored and the blank form stays as built. Busy is
                // cleared before the alert is awaited so the view is usable behind it.
                xmalIsBusy = false;
                OnPropertyChanged("");
                await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }

        /// <summary>
        /// Posts the given content to the SetGuideSurvey endpoint. On success evtComplete is raised
        /// on the main thread; on failure evtCancel is raised and the server's error message is
        /// shown. The result is always 0.
        /// </summary>
        public async Task<int> SetGuideSurvey(HttpContent httpContent)
        {
            xmalIsBusy = true;
            Network network = new Network();
            string strCountryAPI = RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryAPI;
            string strUrl = URL_SET_GUIDE_SURVEY;
            ResponseCode responseCode = await network.HttpRequestAPI(strUrl, httpContent, "challenge_v3", 10000);
            if (responseCode.IsSuccess)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var jsonString = JsonConvert.SerializeObject(responseCode.Data);
                    xmalIsBusy = false;
                    OnPropertyChanged("");
                    OnPropertyChanged("QuestionList");
                    evtComplete(this, null);
                });
            }
            else
            {
                xmalIsBusy = false;
                // evtCancel fires before the alert is awaited, so its handlers run while the alert
                // is still open, not after the user dismisses it.
                evtCancel(this, null);
                OnPropertyChanged("");
                await page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
            }

            return 0;
        }

        /// <summary>
        /// Rebuilds every question from resources and, where m_GuideSurveyDataModel has a matching
        /// QuestionNumber, preselects the saved answer. The whole body runs as one main-thread
        /// callback. Each of the five keys is added to m_DicSurvey exactly once per build, so Add
        /// cannot hit a duplicate key after the Clear below.
        /// </summary>
        public void GetQuestionView(bool bIsFirstLoad)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (m_QuestionList == null)
                {
                    m_QuestionList = new ObservableCollection<PreQuestionnaireModel>();
                }

                if (m_DicSurvey == null)
                {
                    m_DicSurvey = new Dictionary<string, string>();
                }

                // Both collections are emptied before refilling. Without this, a second build
                // would append duplicate groups and m_DicSurvey.Add would throw on keys already
                // present.
                m_QuestionList.Clear();
                m_DicSurvey.Clear();

                //질문1
                ObservableCollection<QuestionModel> subQuestionList1 = new ObservableCollection<QuestionModel>();
                // Group 1 header. Its sub-questions are collected in subQuestionList1 and attached
                // at the end.
                PreQuestionnaireModel model1 = new PreQuestionnaireModel();
                model1.PreQuestionnaireLargeNumber = "1";
                model1.PreQuestionnaireTitle = Survey.survey_q_1;

                model1.PreQuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                model1.PreQuestionnaireComment = Survey.survey_q_1_c_1;
                model1.IsVisiblePreQuestionnaireComment = true;

                {
                    QuestionModel model = new QuestionModel();
                    model.QuestionType = "SINGLE";
                    model.QuestionNumber = "1-1";
                    model.QuestionTitle = Survey.survey_q_1_1;
                    model.QuestionTitleColor = Color.Black;

                    model.QuestionComment = Survey.survey_q_1_1_c_1;
                    model.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    model.IsVisibleQuestionComment = true;
                    model.IsQuestionEnabled = true;

                    string strItemValue = string.Empty;

                    // Matching rule shared by every question: use only the first server entry
                    // whose QuestionNumber equals this question's number, store its raw Answer
                    // (which may be null), and keep a null-safe copy for selection. With no data
                    // or no match, "" is stored. For example, a saved answer "3" for 1-1 stores
                    // m_DicSurvey["1-1"] = "3", and only the item whose ItemValue is "3" is
                    // selected.
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        var obj = (from c in m_GuideSurveyDataModel
                                   where c.QuestionNumber == model.QuestionNumber
                                   select c);

                        if (obj != null && obj.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel data in obj)
                            {
                                m_DicSurvey.Add(data.QuestionNumber, data.Answer);
                                strItemValue = data.Answer ?? string.Empty;
                                // The break keeps only the first matching entry, which also
                                // guarantees a single Add for this key.
                                break;
                            }
                        }
                        else
                        {
                            m_DicSurvey.Add(model.QuestionNumber, "");
                        }
                    }
                    else
                    {
                        m_DicSurvey.Add(model.QuestionNumber, "");
                    }
                    // Eight options valued "1" to "8". An option is selected when its ItemValue
                    // exactly equals the stored answer, so an answer of "" selects none.
                    ObservableCollection<QuestionItemModel> itemList = new ObservableCollection<QuestionItemModel>()
                    {
                        new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-1", ItemValue="1", IsSelected = strItemValue.Equals("1"), ItemTitle=Survey.survey_q_1_1_a_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-1", ItemValue="2", IsSelected = strItemValue.Equals("2"), ItemTitle=Survey.survey_q_1_1_a_2, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-1", ItemValue="3", IsSelected = strItemValue.Equals("3"), ItemTitle=Survey.survey_q_1_1_a_3, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-1", ItemValue="4", IsSelected = strItemValue.Equals("4"), ItemTitle=Survey.survey_q_1_1_a_4, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-1", ItemValue="5", IsSelected = strItemValue.Equals("5"), ItemTitle=Survey.survey_q_1_1_a_5, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-1", ItemValue="6", IsSelected = strItemValue.Equals("6"), ItemTitle=Survey.survey_q_1_1_a_6, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-1", ItemValue="7", IsSelected = strItemValue.Equals("7"), ItemTitle=Survey.survey_q_1_1_a_7, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-1", ItemValue="8", IsSelected = strItemValue.Equals("8"), ItemTitle=Survey.survey_q_1_1_a_8, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                    };
                    model.QuestionItems = itemList;

                    subQuestionList1.Add(model);
                }
                {
                    // Question 1-2 starts disabled, with grey title and item colours. It becomes
                    // enabled only when the server holds a non-empty answer for it, so on a fresh
                    // form both 1-2 and 1-3 are disabled.
                    QuestionModel model = new QuestionModel();
                    model.QuestionType = "SINGLE";
                    model.QuestionNumber = "1-2";
                    model.QuestionTitle = Survey.survey_q_1_2;
                    model.QuestionTitleColor = Color.Black;

                    model.QuestionComment = Survey.survey_q_1_2_c_1;
                    model.QuestionCommentColor = Color.White;
                    model.IsVisibleQuestionComment = true;
                    model.IsQuestionEnabled = false;
                    model.QuestionCommentColor = Color.White;
                    // Overrides the black title set above while the question is disabled.
                    model.QuestionTitleColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];

                    // color1 is the item title colour and color2 the item explanation colour. Both
                    // stay grey unless a saved answer switches them to black and GRAY6.
                    Color color1 = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    Color color2 = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    string strItemValue = string.Empty;
                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        var obj = (from c in m_GuideSurveyDataModel
                                   where c.QuestionNumber == model.QuestionNumber
                                   select c);

                        if (obj != null && obj.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel data in obj)
                            {
                                m_DicSurvey.Add(data.QuestionNumber, data.Answer);
                                strItemValue = data.Answer ?? string.Empty;
                                // A null or empty saved answer is still stored as is, leaving the
                                // question disabled. Because null counts as blank, it also keeps
                                // CompletionEnabled false.
                                if (string.IsNullOrEmpty(data.Answer))
                                {
                                    break;
                                }
                                else
                                {
                                    model.IsQuestionEnabled = true;
                                    model.QuestionCommentColor = Color.White;
                                    model.QuestionTitleColor = Color.Black;
                                    color1 = Color.Black;
                                    color2 = (Color)DefaultResource["COLOR_TEXT_GRAY6"];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            m_DicSurvey.Add(model.QuestionNumber, "");
                        }
                    }
                    else
                    {
                        m_DicSurvey.Add(model.QuestionNumber, "");
                    }


                    // Four options valued "1" to "4", sharing the enabled or disabled colours
                    // chosen above.
                    ObservableCollection<QuestionItemModel> itemList = new ObservableCollection<QuestionItemModel>()
                    {
                        new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-2", ItemValue="1", IsSelected = strItemValue.Equals("1"), ItemTitle=Survey.survey_q_1_2_a_1, ItemTitleColor = color1, ItemExplainColor = color2 }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-2", ItemValue="2", IsSelected = strItemValue.Equals("2"), ItemTitle=Survey.survey_q_1_2_a_2, ItemTitleColor = color1, ItemExplainColor = color2 }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-2", ItemValue="3", IsSelected = strItemValue.Equals("3"), ItemTitle=Survey.survey_q_1_2_a_3, ItemTitleColor = color1, ItemExplainColor = color2 }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-2", ItemValue="4", IsSelected = strItemValue.Equals("4"), ItemTitle=Survey.survey_q_1_2_a_4, ItemTitleColor = color1, ItemExplainColor = color2 }
                    };
                    model.QuestionItems = itemList;

                    subQuestionList1.Add(model);
                }

                {
                    // Question 1-3 follows the same enable rule as 1-2: disabled and grey unless
                    // its own saved answer is non-empty.
                    QuestionModel model = new QuestionModel();
                    model.QuestionType = "SINGLE";
                    model.QuestionNumber = "1-3";
                    model.QuestionTitle = Survey.survey_q_1_3;
                    model.QuestionTitleColor = Color.Black;

                    model.QuestionComment = Survey.survey_q_1_3_c_1;
                    model.QuestionCommentColor = Color.White;
                    model.IsVisibleQuestionComment = true;
                    model.IsQuestionEnabled = false;
                    model.QuestionCommentColor = Color.White;

                    model.QuestionTitleColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];

                    Color color1 = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    Color color2 = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    string strItemValue = string.Empty;

                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        var obj = (from c in m_GuideSurveyDataModel
                                   where c.QuestionNumber == model.QuestionNumber
                                   select c);

                        if (obj != null && obj.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel data in obj)
                            {
                                m_DicSurvey.Add(data.QuestionNumber, data.Answer);
                                strItemValue = data.Answer ?? string.Empty;
                                if (string.IsNullOrEmpty(data.Answer))
                                {
                                    break;
                                }
                                else
                                {
                                    model.IsQuestionEnabled = true;
                                    model.QuestionCommentColor = Color.White;
                                    model.QuestionTitleColor = Color.Black;
                                    color1 = Color.Black;
                                    color2 = (Color)DefaultResource["COLOR_TEXT_GRAY6"];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            m_DicSurvey.Add(model.QuestionNumber, "");
                        }
                    }
                    else
                    {
                        m_DicSurvey.Add(model.QuestionNumber, "");
                    }


                    // Five options, each with an explanation line as well as a title.
                    ObservableCollection<QuestionItemModel> itemList = new ObservableCollection<QuestionItemModel>()
                    {
                        new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-3", ItemValue="1", IsSelected = strItemValue.Equals("1"), ItemTitle=Survey.survey_q_1_3_a_1, ItemExplain = Survey.survey_q_1_3_a_1_c_1, ItemTitleColor = color1, ItemExplainColor = color2 }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-3", ItemValue="2", IsSelected = strItemValue.Equals("2"), ItemTitle=Survey.survey_q_1_3_a_2, ItemExplain = Survey.survey_q_1_3_a_2_c_1, ItemTitleColor = color1, ItemExplainColor = color2 }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-3", ItemValue="3", IsSelected = strItemValue.Equals("3"), ItemTitle=Survey.survey_q_1_3_a_3, ItemExplain = Survey.survey_q_1_3_a_3_c_1, ItemTitleColor = color1, ItemExplainColor = color2 }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-3", ItemValue="4", IsSelected = strItemValue.Equals("4"), ItemTitle=Survey.survey_q_1_3_a_4, ItemExplain = Survey.survey_q_1_3_a_4_c_1, ItemTitleColor = color1, ItemExplainColor = color2 }
                        ,new QuestionItemModel(){GroupNumber = "1", QuestionNumber="1-3", ItemValue="5", IsSelected = strItemValue.Equals("5"), ItemTitle=Survey.survey_q_1_3_a_5, ItemExplain = Survey.survey_q_1_3_a_5_c_1, ItemTitleColor = color1, ItemExplainColor = color2 }
                    };
                    model.QuestionItems = itemList;

                    subQuestionList1.Add(model);
                }

                // The sub-questions are attached before the group is added, so the group enters
                // the bound collection already complete.
                model1.SubQuestions = subQuestionList1;

                m_QuestionList.Add(model1);

                {
                    // Group 2 wraps a single question whose number "2" equals the group number.
                    // The lookup and the dictionary key therefore use PreQuestionnaireLargeNumber,
                    // which gives the same key.
                    ObservableCollection<QuestionModel> subQuestionList2 = new ObservableCollection<QuestionModel>();

                    PreQuestionnaireModel model2 = new PreQuestionnaireModel();
                    model2.PreQuestionnaireLargeNumber = "2";
                    model2.PreQuestionnaireTitle = Survey.survey_q_2;
                    model2.PreQuestionnaireComment = Survey.survey_q_2_c_2;
                    model2.PreQuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    model2.IsVisiblePreQuestionnaireComment = true;

                    // No question title or comment text is set here, only colours and flags; the
                    // text for group 2 lives on model2.
                    QuestionModel model = new QuestionModel();
                    model.QuestionType = "SINGLE";
                    model.QuestionNumber = "2";

                    model.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    model.IsVisibleQuestionComment = true;
                    model.IsQuestionEnabled = true;

                    string strItemValue = string.Empty;

                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        var obj = (from c in m_GuideSurveyDataModel
                                   where c.QuestionNumber == model2.PreQuestionnaireLargeNumber
                                   select c);

                        if (obj != null && obj.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel data in obj)
                            {
                                m_DicSurvey.Add(data.QuestionNumber, data.Answer);
                                strItemValue = data.Answer ?? string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            m_DicSurvey.Add(model2.PreQuestionnaireLargeNumber, "");
                        }
                    }
                    else
                    {
                        m_DicSurvey.Add(model2.PreQuestionnaireLargeNumber, "");
                    }

                    // Four options valued "1" to "4", each with an explanation line, matched
                    // against the single stored value.
                    ObservableCollection<QuestionItemModel> itemList = new ObservableCollection<QuestionItemModel>()
                    {
                        new QuestionItemModel(){GroupNumber = "2", QuestionNumber="2", ItemValue="1", IsSelected = strItemValue.Equals("1"), ItemTitle = Survey.survey_q_2_a_1, ItemExplain=Survey.survey_q_2_a_1_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "2", QuestionNumber="2", ItemValue="2", IsSelected = strItemValue.Equals("2"), ItemTitle = Survey.survey_q_2_a_2, ItemExplain=Survey.survey_q_2_a_2_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "2", QuestionNumber="2", ItemValue="3", IsSelected = strItemValue.Equals("3"), ItemTitle = Survey.survey_q_2_a_3, ItemExplain=Survey.survey_q_2_a_3_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "2", QuestionNumber="2", ItemValue="4", IsSelected = strItemValue.Equals("4"), ItemTitle = Survey.survey_q_2_a_4, ItemExplain=Survey.survey_q_2_a_4_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                    };
                    model.QuestionItems = itemList;

                    subQuestionList2.Add(model);
                    model2.SubQuestions = subQuestionList2;

                    m_QuestionList.Add(model2);
                }

                {
                    // Group 3 is a multiple-choice question whose stored answer is a
                    // comma-separated list of item values.
                    ObservableCollection<QuestionModel> subQuestionList3 = new ObservableCollection<QuestionModel>();

                    PreQuestionnaireModel model3 = new PreQuestionnaireModel();
                    model3.PreQuestionnaireLargeNumber = "3";
                    model3.PreQuestionnaireTitle = Survey.survey_q_3;
                    // The group comment depends on the challenge type from the shared interface
                    // settings: FAMILY uses survey_q_3_c_1, and every other type uses
                    // survey_q_3_c_2.
                    if (ClsInterfaceSettings.getInstance().ChallengeTypeCode != CHALLENGE_TYPE.FAMILY)
                    {
                        model3.PreQuestionnaireComment = Survey.survey_q_3_c_2;
                    }
                    else
                    {
                        model3.PreQuestionnaireComment = Survey.survey_q_3_c_1;
                    }
                    model3.PreQuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    model3.IsVisiblePreQuestionnaireComment = true;

                    QuestionModel model = new QuestionModel();
                    model.QuestionType = "MULTIPLE";
                    model.QuestionNumber = "3";
                    model.QuestionCommentColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                    model.IsVisibleQuestionComment = true;
                    model.IsQuestionEnabled = true;

                    string strItemValue = string.Empty;

                    if (m_GuideSurveyDataModel != null && m_GuideSurveyDataModel.Count > 0)
                    {
                        var obj = (from c in m_GuideSurveyDataModel
                                   where c.QuestionNumber == model3.PreQuestionnaireLargeNumber
                                   select c);

                        if (obj != null && obj.Count() > 0)
                        {
                            foreach (GuideSurveyDataModel data in obj)
                            {
                                m_DicSurvey.Add(data.QuestionNumber, data.Answer);
                                strItemValue = data.Answer ?? string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            // With no saved entry for question 3, options 1, 3 and 5 are
                            // preselected and written into m_DicSurvey. As a result, question 3
                            // never blocks completion unless the server sends an empty answer.
                            strItemValue = "1,3,5";
                            m_DicSurvey.Add(model3.PreQuestionnaireLargeNumber, strItemValue);
                        }
                    }
                    else
                    {
                        strItemValue = "1,3,5";
                        m_DicSurvey.Add(model3.PreQuestionnaireLargeNumber, strItemValue);
                    }

                    // A saved answer of "2,4" splits to ["2","4"] and selects options 2 and 4. The
                    // match is exact per piece, so "2, 4" would select only 2, and "" splits to
                    // [""] and selects nothing.
                    string[] items = strItemValue.Split(',');
                    model.QuestionItems = new ObservableCollection<QuestionItemModel>()
                    {
                        new QuestionItemModel(){GroupNumber = "3", QuestionNumber="3", ItemValue="1", IsSelected = items != null && items.Contains("1"), ItemTitle = Survey.survey_q_3_a_1, ItemExplain=Survey.survey_q_3_a_1_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "3", QuestionNumber="3", ItemValue="2", IsSelected = items != null && items.Contains("2"), ItemTitle = Survey.survey_q_3_a_2, ItemExplain=Survey.survey_q_3_a_2_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "3", QuestionNumber="3", ItemValue="3", IsSelected = items != null && items.Contains("3"), ItemTitle = Survey.survey_q_3_a_3, ItemExplain=Survey.survey_q_3_a_3_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "3", QuestionNumber="3", ItemValue="4", IsSelected = items != null && items.Contains("4"), ItemTitle = Survey.survey_q_3_a_4, ItemExplain=Survey.survey_q_3_a_4_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "3", QuestionNumber="3", ItemValue="5", IsSelected = items != null && items.Contains("5"), ItemTitle = Survey.survey_q_3_a_5, ItemExplain=Survey.survey_q_3_a_5_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                        ,new QuestionItemModel(){GroupNumber = "3", QuestionNumber="3", ItemValue="6", IsSelected = items != null && items.Contains("6"), ItemTitle = Survey.survey_q_3_a_6, ItemExplain=Survey.survey_q_3_a_6_c_1, ItemTitleColor = Color.Black, ItemExplainColor = (Color)DefaultResource["COLOR_TEXT_GRAY6"] }
                    };
                    subQuestionList3.Add(model);
                    model3.SubQuestions = subQuestionList3;

                    m_QuestionList.Add(model3);
                }
                // The handler forwards any later add, remove or clear on the list as the same
                // notifications used elsewhere. On the first build it is attached after the adds,
                // so that build's own changes do not trigger it.
                m_QuestionList.CollectionChanged += PreQuestionListView_CollectionChanged;

                // Completion is allowed only when no stored answer is null or empty. For example,
                // a fresh first-write form has "" for 1-1, 1-2, 1-3 and 2 (question 3 defaults to
                // "1,3,5"), so CompletionEnabled becomes false.
                bool bIsBlank = false;
                foreach (string key in m_DicSurvey.Values)
                {
                    if (string.IsNullOrEmpty(key) && !"-1".Equals(key))
                    {
                        bIsBlank = true;
                    }
                }

                // No notification is raised for CompletionEnabled itself; views see the new value
                // through a later notification with an empty name.
                if (bIsBlank)
                {
                    CompletionEnabled = false;
                }
                else
                {
                    CompletionEnabled = true;
                }

                // Three outcomes. A first write finishes here by clearing busy and notifying. A
                // first load of an existing survey starts the server fetch, and busy stays true
                // until that fetch returns. A rebuild (bIsFirstLoad false) does nothing more,
                // because GetGuideSurvey's callback handles busy and notifications.
                if (!m_bIsFirstWrite)
                {
                    if (bIsFirstLoad)
                    {
                        // The returned task is not awaited, so this callback ends at once while
                        // the request continues; errors reported by the response surface as an
                        // alert inside GetGuideSurvey.
                        GetGuideSurvey(httpContent);
                    }
                }
                else
                {
                    xmalIsBusy = false;
                    OnPropertyChanged("");
                    OnPropertyChanged("QuestionList");
                }
            });
        }

        /// <summary>
        /// Forwards list changes as a refresh of all properties plus the "QuestionList" name that
        /// the other notifications in this class also use.
        /// </summary>
        private void PreQuestionListView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("");
            OnPropertyChanged("QuestionList");
        }
    }
}
