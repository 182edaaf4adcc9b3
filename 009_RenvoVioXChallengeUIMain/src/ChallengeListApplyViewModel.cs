/*
 * Loads the challenges a user can apply for, asks the server whether a chosen one can be applied
 * to, and sends the user to an outside link, a modal web view, a timeline landing or an intro page
 * depending on the answer. GetApplyChallenge fills ChallengeListView, and a tap or a marketing
 * landing goes through CheckChallengeApplyPossible, which builds the form and calls
 * CheckApplyChallenge. The opened pages are kept in fields so that close and callback handlers,
 * and finally Dispose, can release them. Progress is reported through xmalIsBusy, evtLoading and
 * PropertyChanged, and a started challenge is handed to subscribers through evtChallengeStart.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class ChallengeListApplyViewModel : INotifyPropertyChanged, IDisposable
    {
        #region 현재 페이지
        /// <summary>
        /// Kept so that its close handler and Dispose can dispose it; GoIntroChallenge overwrites
        /// it with each new page.
        /// </summary>
        private IntroChallengePage m_IntroChallengePage;
        /// <summary>
        /// Any previous page is disposed and replaced each time GoIntroChallengePaymentCompletePage
        /// runs.
        /// </summary>
        private IntroChallengePaymentCompletePage m_IntroChallengePaymentCompletePage;
        #endregion

        #region 멤버변수 선언
        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raised without a null check in ChallengeStart, so the owning view must subscribe before
        /// any challenge can be started.
        /// </summary>
        public event EventHandler<ChallengeInfoModel> evtChallengeStart;
        /// <summary>
        /// Raised without a null check when the server returns a RendingCode; the array holds the
        /// code and then its data.
        /// </summary>
        public event EventHandler<string[]> EvtTimeLineLanding;
        public event EventHandler<bool> evtIsActivity;
        public event EventHandler evtLoaded;
        /// <summary>
        /// Raised with true when a request starts and with false on every end, failure or close
        /// path; the sender is always null.
        /// </summary>
        public event EventHandler<bool> evtLoading;

        private ChallengeListApplyModel _selectedItem;
        public ObservableCollection<ChallengeListApplyModel> ChallengeListView { get; private set; }
        /// <summary>
        /// The setter raises nothing itself; bindings learn of changes only through the
        /// OnPropertyChanged calls made after each update.
        /// </summary>
        public bool xmalIsBusy { get; private set; }
        public bool IsNoData { get; private set; }
        /// <summary>
        /// A null assignment is ignored, so deselecting in the list keeps the last chosen item.
        /// </summary>
        public ChallengeListApplyModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (value == null)
                    return;

                _selectedItem = value;
            }
        }
        /// <summary>
        /// Evaluated from Settings once, when the instance is created, so a later country change is
        /// not reflected here.
        /// </summary>
        private string URL_DOMAIN = Settings.GeneralSettingsCountryAPI + @"/chargedchallenge/";
        private const string URL_GET_APPLY_CHALLENGE = "GetApplyChallenge";
        private const string URL_CHECK_APPLY_CHALLENGE = "CheckApplyChallenge";
        private const string URL_CHECK_AVAILABLE_CHALLENGE = "GetIsAvailableChallenge";
        private const string URL_CHARGED_CHALLENGE_APPLY_VIEW = "GetChargedChallengeApplyView";

        /// <summary>
        /// A landing carrying this code only shows the list; GetApplyChallenge then skips the
        /// automatic availability check.
        /// </summary>
        private const string LANDING_CODE_CHALLENGE_SELECT = "CHALL_SELECT";

        /// <summary>
        /// Path key used only for the marketing log call; the challenge requests pass
        /// "challenge_v3" instead.
        /// </summary>
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        private const string URL_SET_MARKETING_LOG = "SetMarketingLog";

        private readonly Page page;
        /// <summary>
        /// The main web view opened for view code 2, and the sub web view its callback can open on
        /// top of it.
        /// </summary>
        private CommonWebVewPageNew m_CommonWebVewPage = null;
        private CommonWebVewPageNew m_CommonWebVewSubPage = null;

        /// <summary>
        /// The landing fields are set once by the constructor and read after the list has loaded.
        /// </summary>
        private bool m_bLanding;
        private string m_strLandingCUID;
        private string m_strLandingChallengeID;
        /// <summary>
        /// Set by CheckChallengeApplyPossible to the challenge being checked.
        /// </summary>
        string m_strSelectedgChallengeID = null;
        ChallengeLandingModel m_challengeLandingModel = null;

        /// <summary>
        /// True only while a user tap is being checked; it decides whether a click marketing log is
        /// sent and is reset to false once the check ends.
        /// </summary>
        private bool m_bIsclick = false;
        /// <summary>
        /// Reset to false by the check paths and by both intro navigations.
        /// </summary>
        public bool m_bCheckChallengeApplyPossible = false;

        /// <summary>
        /// With a null httpContent nothing is requested, and the list stays empty until
        /// GetApplyChallenge is called.
        /// </summary>
        public ChallengeListApplyViewModel(HttpContent httpContent, Page page, bool bLanding, string strLandingCUID, string strLandingChallengeID, ChallengeLandingModel challengeLandingModel)
        {
            System.Console.WriteLine("WELVETRA Xamarin - ChallengeListApplyViewModel() ");
            this.page = page;
            m_bLanding = bLanding;
            m_challengeLandingModel = challengeLandingModel;
            m_strLandingCUID = strLandingCUID;
            m_strLandingChallengeID = strLandingChallengeID;

            ChallengeListView = new ObservableCollection<ChallengeListApplyModel>();

            m_bIsclick = false;
            try
            {
                // Only fills an unset resource culture. Both platform branches ask ILocalize for
                // the culture name. On any other platform the culture is set to null, and any
                // exception is swallowed, leaving the culture unset.
                if (AppResources.Culture == null)
                {
                    CultureInfo tmp_CultureInfo = null;

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        tmp_CultureInfo = CultureInfo.GetCultureInfo(DependencyService.Get<ILocalize>().GetCurrentCultureInfo());
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        tmp_CultureInfo = CultureInfo.GetCultureInfo(DependencyService.Get<ILocalize>().GetCurrentCultureInfo());
                    }

                    AppResources.Culture = tmp_CultureInfo;
                }
            }
            catch{ }

            if (httpContent != null)
            {
                // Not awaited, so the constructor returns with an empty list and the items appear
                // later through PropertyChanged.
                GetApplyChallenge(httpContent);
            }
        }
        #endregion

        #region Challenge List Get
        /// <summary>
        /// Challenge 리스트 가져오기
        /// </summary>
        public async Task<int> GetApplyChallenge(HttpContent httpContent)
        {
            // Requests the apply list, turns each entry into a ChallengeListApplyModel and appends
            // it, then updates the busy and no-data state. When a landing is pending it starts the
            // availability check for the landed challenge. Every path returns 0, including
            // failures, which end in an alert or the catch block.
            try
            {
                m_bIsclick = false;
                System.Console.WriteLine("WELVETRA Xamarin - GetApplyChallenge()");
                this.xmalIsBusy = true;
                evtLoading?.Invoke(null, true);

                RenvoVio.X.Base.Network.Network network = new RenvoVio.X.Base.Network.Network();
                string strURL = URL_GET_APPLY_CHALLENGE;
                // Awaits the server; the view stays busy, and evtLoading stays true, until one of
                // the branches below resets them.
                ResponseCode res = await network.HttpRequestAPI(strURL, httpContent, "challenge_v3");

                if (res.IsSuccess)
                {
                    System.Console.WriteLine("WELVETRA Xamarin - GetApplyChallenge() : IsSuccess");
                    // The loosely typed response data is serialized back to JSON so it can be read
                    // as a typed list.
                    var result = JsonConvert.SerializeObject(res.Data);

                    if (!string.IsNullOrEmpty(result))
                    {
                        var mapchallengeApplyModel = (List<ChallengeInfoModel>)JsonConvert.DeserializeObject(result, typeof(List<ChallengeInfoModel>));

                        if (res.IsSuccess && mapchallengeApplyModel != null && mapchallengeApplyModel.Count > 0)
                        {
                            for (int i = 0; i < mapchallengeApplyModel.Count; i++)
                            {
                                // Each '-' in both dates becomes '.', and the two dates are joined
                                // with " - ". A null icon falls back to a fixed image. A null date
                                // throws here, and the catch block keeps the items added so far.
                                ChallengeListApplyModel challengeListApplyModel = new ChallengeListApplyModel(mapchallengeApplyModel[i].ChallengeID,
                                    mapchallengeApplyModel[i].ChallengeName,
                                    mapchallengeApplyModel[i].ApplyStartDate.Replace("-", ".") + " - " + mapchallengeApplyModel[i].ApplyEndDate.Replace("-", "."),
                                    mapchallengeApplyModel[i].ChallengeWeek,
                                    (mapchallengeApplyModel[i].ChallengeIconImage == null) ? "http://www.dtoday.co.kr/news/photo/201711/258258_174319_0238.jpg" : mapchallengeApplyModel[i].ChallengeIconImage,
                                    mapchallengeApplyModel[i].D_Day,
                                    mapchallengeApplyModel[i]);

                                if (challengeListApplyModel != null)
                                {
                                    // The State text fills the template's #DDAY# and #WEEK#
                                    // markers. For example, D_DAY "3" and ChallengeWeek "4"
                                    // replace them with 3 and 4. If either value is empty, State
                                    // stays blank.
                                    if (string.IsNullOrEmpty(challengeListApplyModel.D_DAY) || string.IsNullOrEmpty(challengeListApplyModel.ChallengeWeek))
                                    {
                                        challengeListApplyModel.State = "";
                                    }
                                    else
                                    {
                                        challengeListApplyModel.State = AppResources.challenge_main_mainview_11.Replace("#DDAY#", challengeListApplyModel.D_DAY).Replace("#WEEK#", challengeListApplyModel.ChallengeWeek);
                                    }

                                    // Items are appended to what is already there, because this
                                    // method does not clear the collection first. The null check
                                    // lets a load that finishes after Dispose add nothing.
                                    if (this.ChallengeListView != null)
                                        this.ChallengeListView.Add(challengeListApplyModel);
                                }
                            }
                        }
                    }

                    this.xmalIsBusy = false;

                    if (this.ChallengeListView != null && this.ChallengeListView.Count > 0)
                    {
                        this.IsNoData = false;
                    }
                    else
                    {
                        this.IsNoData = true;
                    }
                    // xmalIsBusy and IsNoData were changed without notifying, so this one call is
                    // what tells the bindings about them.
                    OnPropertyChanged("");

                    // The automatic check runs only when this page was opened by a landing, the
                    // landing code is neither empty nor the list-only code, and a challenge id was
                    // given.
                    if(m_bLanding && m_challengeLandingModel != null && !string.IsNullOrEmpty(m_challengeLandingModel.strLandingCode) && !m_challengeLandingModel.strLandingCode.Equals(LANDING_CODE_CHALLENGE_SELECT) && !string.IsNullOrEmpty(m_strLandingChallengeID))
                    {
                        ChallengeMarketingLanding(m_strLandingCUID, m_strLandingChallengeID);
                    }
                    evtLoading?.Invoke(null, false);
                    System.Console.WriteLine("WELVETRA Xamarin - GetApplyChallenge() : IsSuccess 2");
                }
                else
                {
                    System.Console.WriteLine("WELVETRA Xamarin - GetApplyChallenge() : fail");

                    this.xmalIsBusy = false;
                    this.IsNoData = true;
                    OnPropertyChanged("");
                    evtLoading?.Invoke(null, false);

                    // The alert has an empty title, and a null error message is shown as empty
                    // text.
                    if (page != null)
                    {
                        if (string.IsNullOrEmpty(res.ErrorMsg))
                        {
                            res.ErrorMsg = "";
                        }
                        await page.DisplayAlert("", res.ErrorMsg, AppResources.common_string_1);
                    }
                }
            }
            catch (Exception err)
            {
                ServerLog.ServerWriteLog("Exception", "", err.ToString());
                this.xmalIsBusy = false;
                // After an exception, IsNoData reflects whatever items were added before the
                // failure.
                this.IsNoData = this.ChallengeListView == null || this.ChallengeListView.Count == 0;
                OnPropertyChanged("");
                evtLoading?.Invoke(null, false);
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Builds the form with the user id, challenge id, language, country and device details,
        /// then starts CheckApplyChallenge without waiting for it. The catch here covers only
        /// building the form, because request errors are handled inside CheckApplyChallenge. Pass
        /// true for bIsclick on a user tap so a click log can be sent.
        /// </summary>
        public void CheckChallengeApplyPossible( string CUID, string challengeID, ChallengeListApplyModel item, bool bIsclick)
        {
            try
            {
                m_bIsclick = bIsclick;
                this.xmalIsBusy = true;
                evtLoading?.Invoke(null, true);

                List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
                parameters.Add(new KeyValuePair<string, string>("UID", ClsInterfaceSettings.getInstance().UID));
                parameters.Add(new KeyValuePair<string, string>("ChallengeID", challengeID));
                parameters.Add(new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage));
                parameters.Add(new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode));
                parameters.Add(new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType));
                parameters.Add(new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion));
                parameters.Add(new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion));
                parameters.Add(new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel));
                m_strSelectedgChallengeID = challengeID;

                HttpContent httpContent = new FormUrlEncodedContent(parameters);
                CheckApplyChallenge(httpContent, item);
            }
            catch(Exception)
            {
                m_bIsclick = false;
            }
        }

        /// <summary>
        /// Asks the availability endpoint what to do with the chosen challenge. Its ViewCode
        /// selects an outside link (3), a modal web view (2), or a landing or intro page (1 and any
        /// other value). This is async void, so callers cannot await it, and all errors are logged
        /// here.
        /// </summary>
        public async void CheckApplyChallenge(HttpContent httpContent, ChallengeListApplyModel item)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - CheckApplyChallenge()");
                RenvoVio.X.Base.Network.Network network = new RenvoVio.X.Base.Network.Network();
                // The request goes to the GetIsAvailableChallenge endpoint, not to
                // CheckApplyChallenge.
                string strURL = URL_CHECK_AVAILABLE_CHALLENGE;
                ResponseCode res = await network.HttpRequestAPI(strURL, httpContent, "challenge_v3");

                if (res.IsSuccess)
                {
                    System.Console.WriteLine("WELVETRA Xamarin - CheckApplyChallenge() : IsSuccess");
                    var result = JsonConvert.SerializeObject(res.Data);
                    AvailableChallenge availableChallenge = (AvailableChallenge)JsonConvert.DeserializeObject(result, typeof(AvailableChallenge));

                    if (availableChallenge != null)
                    {
                        this.xmalIsBusy = false;
                        evtLoading?.Invoke(null, false);

                        m_bCheckChallengeApplyPossible = false;
                        // Set when the user was sent to a link, a web view or a landing; the plain
                        // intro page path leaves it false.
                        bool bIsLog = false;

                        switch (availableChallenge.ViewCode)
                        {
                            case 3:
                                // Only a URL beginning with "http" is opened, which includes
                                // https. A failed open is swallowed and sends no log.
                                if(!string.IsNullOrEmpty(availableChallenge.OutLinkURL) && availableChallenge.OutLinkURL.IndexOf("http") == 0)
                                {
                                    try
                                    {
                                        Device.OpenUri(new Uri(availableChallenge.OutLinkURL));
                                        bIsLog = true;
                                    }
                                    catch { }
                                }
                                break;

                            // WebView
                            case 2:
                                // The web view reports back through its callback, which may open a
                                // sub page or start a challenge. The page is pushed modally
                                // without animation.
                                CommonWebVewModel commonWebVewModel = new CommonWebVewModel();
                                commonWebVewModel.UseCommonWebViewCallBack = true;
                                commonWebVewModel.HeaderTitle = "";
                                commonWebVewModel.WebViewCallBackName = "";
                                commonWebVewModel.PageURL = availableChallenge.WebViewUrl;

                                m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                                m_CommonWebVewPage.EvtClose += M_CommonWebVewPage_EvtClose;
                                m_CommonWebVewPage.EvtCallback += M_CommonWebVewPage_EvtCallback;
                                bIsLog = true;
                                await page.Navigation.PushModalAsync(m_CommonWebVewPage, false);

                                break;

                            case 1:
                            default:
                                // View code 1 and any unknown code fall here; a RendingCode
                                // from the server is landed on, else the challenge's intro page
                                // opens (apply enabled when the server answers APPLY).
                                if (!string.IsNullOrEmpty(availableChallenge.RendingCode))
                                {
                                    EvtTimeLineLanding(this, new string[] { availableChallenge.RendingCode, availableChallenge.RendingData });
                                    bIsLog = true;
                                }
                                else
                                    GoIntroChallenge(item.ChallengeInfo, availableChallenge.ResultType == PayResultType.APPLY);
                                break;
                        }
                        
                        // Non-short-circuit &, but with two bools the result matches &&. A log is
                        // sent only for a user tap that actually navigated.
                        if(m_bIsclick & bIsLog)
                        {
                            // The dimensions are serialized into a JSON string that is nested
                            // inside the outer JSON body.
                            var DimensionParams = new
                            {
                                screenName = "",
                                UID = ClsInterfaceSettings.getInstance().UID,
                                Company = "",
                                Email = "",
                                CUID = ClsInterfaceSettings.getInstance().CUID,
                                ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID
                            };

                            var param = new
                            {
                                LanguageCode = Settings.GeneralServerLanguage,
                                EventCode = "ApplyChallengeClickV2",
                                UID = ClsInterfaceSettings.getInstance().UID,
                                Dimensions = JsonConvert.SerializeObject(DimensionParams)
                            };

                            HttpContent httpCont = new StringContent(JsonConvert.SerializeObject(param), System.Text.Encoding.UTF8, "Application/json");
                            // Sent without waiting for it, since SetMarketingLog is async void.
                            SetMarketingLog(httpCont);
                        }

                        OnPropertyChanged("");
                    }
                    else
                    {
                        this.xmalIsBusy = false;
                        evtLoading?.Invoke(null, false);
                    }
                }
                else
                {
                    // Unlike the list load, a failed check shows no alert and only clears the busy
                    // state.
                    m_bCheckChallengeApplyPossible = false;

                    this.xmalIsBusy = false;
                    evtLoading?.Invoke(null, false);
                }
                // Reset after every completed check, so the next landing or tap starts from false.
                m_bIsclick = false;
            }
            catch (Exception err)
            {
                m_bIsclick = false;
                ServerLog.ServerWriteLog("Exception", "", err.ToString());
                evtLoading?.Invoke(null, false);
            }
        }

        /// <summary>
        /// Sends a marketing log under the ChargedChallenge path. A null response is ignored, a
        /// failure is only written to the console, and an exception goes to the server log.
        /// </summary>
        public async void SetMarketingLog(HttpContent httpContent)
        {
            try
            {
                RenvoVio.X.Base.Network.Network network = new RenvoVio.X.Base.Network.Network();
                string strURL = URL_SET_MARKETING_LOG;
                ResponseCode res = await network.HttpRequestAPI(strURL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);
                if (res == null)
                    return;
                if (!res.IsSuccess)
                {
                    System.Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetMarketingLog : " + strURL + ", Error : " + res.ErrorMsg);
                }
            }
            catch (Exception err)
            {
                ServerLog.ServerWriteLog("Exception", "", err.ToString());
            }
        }

        /// <summary>
        /// Handles the JSON message posted by the main web view. A WebViewUrl opens a sub web view,
        /// a ChallengeID starts that challenge and closes the web views, and anything else just
        /// closes them. Messages that arrive after the main page is cleared, or that are empty, are
        /// ignored.
        /// </summary>
        private async void M_CommonWebVewPage_EvtCallback(object sender, string e)
        {
            try
            {
                if (m_CommonWebVewPage == null)
                    return;

                if (string.IsNullOrEmpty(e))
                    return;

                var datamodel = (ApplyWelveTraChallengeModel)JsonConvert.DeserializeObject(e, typeof(ApplyWelveTraChallengeModel));
                if(!string.IsNullOrEmpty(datamodel.WebViewUrl))
                {
                    // Pushed on the main thread. The previous sub page reference is dropped
                    // without being disposed, and only the new page is kept.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (m_CommonWebVewSubPage != null)
                            m_CommonWebVewSubPage = null;

                        CommonWebVewModel commonWebVewModel = new CommonWebVewModel();
                        commonWebVewModel.UseCommonWebViewCallBack = true;
                        commonWebVewModel.HeaderTitle = datamodel.Title;
                        commonWebVewModel.WebViewCallBackName = "";
                        commonWebVewModel.PageURL = datamodel.WebViewUrl;

                        m_CommonWebVewSubPage = new CommonWebVewPageNew(commonWebVewModel);
                        m_CommonWebVewSubPage.EvtClose += M_CommonWebVewSubPage_EvtClose;
                        m_CommonWebVewSubPage.EvtCallback += M_CommonWebVewSubPage_EvtCallback;

                        await page.Navigation.PushModalAsync(m_CommonWebVewSubPage, false);
                    });
                }
                else if(!string.IsNullOrEmpty(datamodel.ChallengeID))
                {
                    // The same JSON is read again as a full ChallengeInfoModel so subscribers get
                    // the challenge fields and not only the id.
                    var map = (ChallengeInfoModel)JsonConvert.DeserializeObject(e, typeof(ChallengeInfoModel));
                    ChallengeStart(map);
                    if (m_CommonWebVewSubPage != null)
                    {
                        m_CommonWebVewSubPage.Dispose();
                        m_CommonWebVewSubPage = null;
                    }

                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage.Dispose();
                        m_CommonWebVewPage = null;
                    }
                    // A single modal pop runs after both pages have been disposed and cleared.
                    await page.Navigation.PopModalAsync(false);
                }
                else
                {
                    if (m_CommonWebVewSubPage != null)
                    {
                        m_CommonWebVewSubPage.Dispose();
                        m_CommonWebVewSubPage = null;
                    }

                    if (m_CommonWebVewPage != null)
                    {
                        m_CommonWebVewPage.Dispose();
                        m_CommonWebVewPage = null;
                    }
                    await page.Navigation.PopModalAsync(false);
                }                
            }
            catch (Exception err)
            {
                ServerLog.ServerWriteLog("Exception", "", err.ToString());
                evtLoading?.Invoke(null, false);
            }
        }  

        /// <summary>
        /// Messages from the sub web view are ignored.
        /// </summary>
        private void M_CommonWebVewSubPage_EvtCallback(object sender, string e)
        {
        }

        /// <summary>
        /// Disposes and pops only when a sub page is open, then clears the field so the main page's
        /// callback sees no sub page.
        /// </summary>
        private async void M_CommonWebVewSubPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_CommonWebVewSubPage != null)
                {
                    m_CommonWebVewSubPage.Dispose();
                    await page.Navigation.PopModalAsync(false);
                    m_CommonWebVewSubPage = null;
                }
                evtLoading?.Invoke(null, false);
            }
            catch(Exception err)
            {
                ServerLog.ServerWriteLog("Exception", "", err.ToString());
                evtLoading?.Invoke(null, false);
            }
        }
        /// <summary>
        /// Disposes both web views and pops the top modal on the main thread. The fields keep their
        /// references.
        /// </summary>
        private void M_CommonWebVewPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (m_CommonWebVewSubPage != null)
                        m_CommonWebVewSubPage.Dispose();
                    
                    if (m_CommonWebVewPage != null)
                        m_CommonWebVewPage.Dispose();

                    await page.Navigation.PopModalAsync(false);
                });
            }
            catch(Exception err)
            {
                ServerLog.ServerWriteLog("Exception", "", err.ToString());
                evtLoading?.Invoke(null, false);
            }
        }

        /// <summary>
        /// Replaces any earlier payment complete page, wires its start event to the same handler as
        /// the intro page, and pushes it without awaiting. Its EvtNext handler does nothing.
        /// </summary>
        public void GoIntroChallengePaymentCompletePage(ChallengeInfoModel challengeInfoModel, AvailableChallenge availableChallenge)
        {
            m_bCheckChallengeApplyPossible = false;
            xmalIsBusy = false;
            evtLoading?.Invoke(null, false);

            if (m_IntroChallengePaymentCompletePage != null)
            {
                m_IntroChallengePaymentCompletePage.Dispose();
                m_IntroChallengePaymentCompletePage = null;
            }

            m_IntroChallengePaymentCompletePage = new IntroChallengePaymentCompletePage(challengeInfoModel, availableChallenge);
            m_IntroChallengePaymentCompletePage.EvtNext += M_IntroChallengePaymentCompletePage_EvtNext; ;
            m_IntroChallengePaymentCompletePage.evtChallengeStart += IntroChallengePage_evtChallengeStart;
            page.Navigation.PushModalAsync(m_IntroChallengePaymentCompletePage, false);
        }

        private void M_IntroChallengePaymentCompletePage_EvtNext(object sender, bool e)
        {
        }

        /// <summary>
        /// Challenge 참여 가능 보여지는 페이지로 이동
        /// </summary>
        public void GoIntroChallenge(ChallengeInfoModel challengeInfoModel, bool bIsAvailableApply)
        {
            // Clears the busy state before navigating, because this path ends the availability
            // check. The page is built and pushed on the main thread.
            m_bCheckChallengeApplyPossible = false;
            xmalIsBusy = false;
            evtLoading?.Invoke(null, false);

            Device.BeginInvokeOnMainThread(() =>
            {
                m_IntroChallengePage = new IntroChallengePage(challengeInfoModel, bIsAvailableApply);
                m_IntroChallengePage.evtChallengeStart += IntroChallengePage_evtChallengeStart;
                m_IntroChallengePage.EvtClose += M_IntroChallengePage_EvtClose;
                page.Navigation.PushModalAsync(m_IntroChallengePage, false);
            });
            
        }

        /// <summary>
        /// Disposes the intro page and pops it on the main thread. If no intro page is held,
        /// nothing is popped.
        /// </summary>
        private void M_IntroChallengePage_EvtClose(object sender, EventArgs e)
        {
            if(m_IntroChallengePage != null)
            {
                m_IntroChallengePage.Dispose();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PopModalAsync(false);
                });
            }
        }

        /// <summary>
        /// Hands the challenge to subscribers first, then pops the modal page that raised the
        /// event.
        /// </summary>
        private async void IntroChallengePage_evtChallengeStart(object sender, ChallengeInfoModel e)
        {
            ChallengeStart(e);
            await page.Navigation.PopModalAsync(false);
        }
        #region 챌린지 대회 리스트 선택시 처리
        /// <summary>
        /// 챌린지 대회 참여 페이지
        /// </summary>
        /// <param name="e">선택한 챌린지 대회 아이템</param>
        public void ChallengeStart(ChallengeInfoModel e)
        {
            // Throws when nobody has subscribed, because the event is invoked directly.
            evtChallengeStart(this, e);
        }
        #endregion


        /// <summary>
        /// Finds the first list item whose ChallengeID matches and runs the availability check for
        /// it with bIsclick false, so no click log is sent. With no match or an empty list, nothing
        /// happens.
        /// </summary>
        public void ChallengeMarketingLanding(string strCUID, string strChallengeID)
        {
            try
            {
                if (ChallengeListView != null && ChallengeListView.Count > 0)
                {
                    int nCount = ChallengeListView.Count;
                    for (int i = 0; i < nCount; i++)
                    {
                        if(ChallengeListView[i].ChallengeID == strChallengeID)
                        {
                            CheckChallengeApplyPossible(strCUID, strChallengeID, ChallengeListView[i], false);
                            break;
                        }
                    }
                }
            }
            catch(Exception err) {
                ServerLog.ServerWriteLog("Exception", "", err.ToString());
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// disposedValue turns repeat calls into no-ops, and the disposing flag is not consulted.
        /// Every held page is disposed, and the list is cleared and set to null. After that, a late
        /// GetApplyChallenge adds nothing, because it checks the list for null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (m_IntroChallengePage != null)
                {
                    m_IntroChallengePage.Dispose();
                    m_IntroChallengePage = null;
                }
                if (m_IntroChallengePaymentCompletePage != null)
                {
                    m_IntroChallengePaymentCompletePage.Dispose();
                    m_IntroChallengePaymentCompletePage = null;
                }

                if (ChallengeListView != null)
                {
                    ChallengeListView.Clear();
                    ChallengeListView = null;
                }

                if (m_CommonWebVewSubPage != null)
                {
                    m_CommonWebVewSubPage.Dispose();
                    m_CommonWebVewSubPage = null;
                }

                if (m_CommonWebVewPage != null)
                {
                    m_CommonWebVewPage.Dispose();
                    m_CommonWebVewPage = null;
                }

                if(m_challengeLandingModel != null)
                {
                    m_challengeLandingModel = null;
                }
            }
    }

        /// <summary>
        /// Releases everything through Dispose(true); after the first call, later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            // 위의 Dispose(bool disposing)을 실행하는 코드를 변경하지 마세요.
            Dispose(true);
        }
        #endregion

    }
}
