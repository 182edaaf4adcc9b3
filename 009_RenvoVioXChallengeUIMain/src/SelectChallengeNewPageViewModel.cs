/*
 * Backs a challenge selection page. On construction it posts user and device fields to the
 * challenge service, then fills two bindable lists: challenges the user can apply to and the
 * user's own challenges. Each item gets a display period built from its start and end dates, and
 * the tab labels are updated with the list counts. A tap on an applicable challenge is routed by
 * its view code to the device browser, a modal web view page, a challenge-tab event or a timeline
 * landing event. When a page was opened this way, a marketing click log is sent. evtLoading is
 * raised with false after each load attempt and at the start of each tap.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Raises PropertyChanged from every property setter so bound views follow each change; the
    /// page reference is kept for modal navigation.
    /// </summary>
    public class SelectChallengeNewPageViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// GetMyChallenge sets this to true when the applicable list is empty after a load, and to
        /// false when it has items.
        /// </summary>
        bool isNotApplyView;
        public bool IsNotApplyView
        {
            get => isNotApplyView;
            set
            {
                isNotApplyView = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsNotApplyView)));
            }
        }
        string notApplyViewText;
        public string NotApplyViewText
        {
            get => notApplyViewText;
            set
            {
                notApplyViewText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NotApplyViewText)));
            }
        }

        /// <summary>
        /// Holds the plain resource text after construction; each load replaces it with the
        /// resource text plus the count, for example " (3)".
        /// </summary>
        string applyViewText;
        public string ApplyViewText
        {
            get => applyViewText;
            set
            {
                applyViewText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ApplyViewText)));
            }
        }

        /// <summary>
        /// GetMyChallenge sets this to true when the user's own challenge list is empty after a
        /// load.
        /// </summary>
        bool isNotMyView;
        public bool IsNotMyView
        {
            get => isNotMyView;
            set
            {
                isNotMyView = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsNotMyView)));
            }
        }
        string notMyViewText;
        public string NotMyViewText
        {
            get => notMyViewText;
            set
            {
                notMyViewText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NotMyViewText)));
            }
        }
        string myViewText;
        public string MyViewText
        {
            get => myViewText;
            set
            {
                myViewText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MyViewText)));
            }
        }

        /// <summary>
        /// Replacing the collection raises PropertyChanged here; Clear and Add on the existing
        /// collection notify bound views through ObservableCollection itself.
        /// </summary>
        ObservableCollection<ApplicableChallengeModel> applicableChallengeList;
        public ObservableCollection<ApplicableChallengeModel> ApplicableChallengeList {
            get => applicableChallengeList;
            set {
                applicableChallengeList = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ApplicableChallengeList)));
            }
        }

        ObservableCollection<MyChallengeInfo> myChallengeInfoList;
        public ObservableCollection<MyChallengeInfo> MyChallengeInfoList
        {
            get => myChallengeInfoList;
            set
            {
                myChallengeInfoList = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MyChallengeInfoList)));
            }
        }

        /// <summary>
        /// These are passed to Network.HttpRequestAPI as the first and third arguments.
        /// GetMyChallenge pairs URL_GET_MY_CHALLENGE with URL_GET_CHALLEGE_PATH, and
        /// SetMarketingLog pairs URL_SET_MARKETING_LOG with URL_GET_CHARGEDCHALLEGE_PATH.
        /// </summary>
        const string URL_GET_CHALLEGE_PATH = "challenge_v4";
        const string URL_GET_MY_CHALLENGE = "GetMyChallengeV2";
        const string URL_CHECK_AVAILABLE_CHALLENGE = "GetIsAvailableChallenge";
        const string URL_SET_MARKETING_LOG = "SetMarketingLog";
        const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";


        /// <summary>
        /// Can be null; every navigation call on it goes through ?. so a missing page skips
        /// navigation instead of throwing.
        /// </summary>
        Xamarin.Forms.Page page;
        /// <summary>
        /// Holds the modal web view that is currently open so the close handler can dispose it and
        /// clear the reference; each OpenWebView tap creates a new one.
        /// </summary>
        RenvoVio.X.Challenge.UI.Base.CommonWebVewPageNew m_CommonWebVewPage;

        /// <summary>
        /// The field: target puts NonSerialized on the event's compiler-generated backing field
        /// rather than on the event.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the delegate to a local first, so an unsubscribe made between the null check and
        /// the call cannot leave a null to invoke.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Always raised with a null sender and false.
        /// </summary>
        public event EventHandler<bool> evtLoading;
        /// <summary>
        /// The array always has two entries: RendingCode, then RendingData.
        /// </summary>
        public event EventHandler<string[]> EvtTimeLineLanding;
        public event EventHandler<ApplicableChallengeModel> EvtChallengeTabWebView;


        public SelectChallengeNewPageViewModel(Xamarin.Forms.Page page)
        {
            this.page = page;


            // Form-encoded body of eight fields taken from the ClsInterfaceSettings singleton and
            // Settings.
            var httpContent = new FormUrlEncodedContent(
                        new List<KeyValuePair<string, string>>(){
                                new KeyValuePair<string, string>("UID", ClsInterfaceSettings.getInstance().UID),
                                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                                new KeyValuePair<string, string>("AppType",   ClsInterfaceSettings.getInstance().AppType),
                                new KeyValuePair<string, string>("AppVersion",  ClsInterfaceSettings.getInstance().AppVersion),
                                new KeyValuePair<string, string>("OSVersion",  ClsInterfaceSettings.getInstance().OSVersion),
                                new KeyValuePair<string, string>("PhoneModel",  ClsInterfaceSettings.getInstance().PhoneModel),
                });
            // Not awaited. Because GetMyChallenge is async void, control comes back here at its
            // first await that does not finish at once, and the label texts and empty collections
            // below are then set.
            GetMyChallenge(httpContent);

            // Labels without counts; GetMyChallenge replaces the first two with counted versions
            // once the request ends.
            ApplyViewText = AppResources.challenge_main_selectchallengenewpage_1;
            MyViewText = AppResources.challenge_main_selectchallengenewpage_2;
            NotApplyViewText = AppResources.challenge_main_selectchallengenewpage_3;
            NotMyViewText = AppResources.challenge_main_selectchallengenewpage_4;
            ApplicableChallengeList = new ObservableCollection<ApplicableChallengeModel>();
            MyChallengeInfoList = new ObservableCollection<MyChallengeInfo>();
        }


        /// <summary>
        /// Sends the request and, on success, converts the data, clears both lists and refills them
        /// with formatted items. It then updates the empty-state flags and counted labels whether
        /// or not the request succeeded, and raises evtLoading with false.
        /// </summary>
        public async void GetMyChallenge(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_GET_MY_CHALLENGE;

                var responseData = await network.HttpRequestAPI(strURL, httpContent, URL_GET_CHALLEGE_PATH);

                if (responseData.IsSuccess)
                {
                    Console.WriteLine("WELVETRA Xamarin - GetMyChallenge() IsSuccess");
                    // responseData.Data is serialized back to JSON and deserialized as
                    // MyChallengeAPIModel, which converts whatever object shape the network layer
                    // returned into the typed model.
                    MyChallengeAPIModel serverModel = (MyChallengeAPIModel)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(responseData.Data), typeof(MyChallengeAPIModel));
                    
                    // Clearing before refilling keeps repeated loads from duplicating items; the
                    // lists are cleared even when the model turns out null, which leaves both
                    // empty.
                    ApplicableChallengeList.Clear();
                    MyChallengeInfoList.Clear();
                    
                    if (serverModel != null)
                    {
                        // These variables are shared across all items of both loops. If an item's
                        // date does not parse, the item keeps the text formatted for the previous
                        // item, or today's date as yy.MM.dd when no earlier date parsed.
                        DateTime startDate = DateTime.Today;
                        DateTime endDate = DateTime.Today;

                        string strStartDate = startDate.ToString("yy.MM.dd");
                        string strEndDate = endDate.ToString("yy.MM.dd");

                        if (serverModel.ApplicableChallengeList != null)
                        {

                            foreach (var item in serverModel.ApplicableChallengeList)
                            {
                                if (DateTime.TryParse(item.ChallengeStartDate, out startDate))
                                {
                                    // yy.MM.dd(ddd) gives a two-digit year, month, day and the
                                    // abbreviated weekday name of the current culture, which
                                    // TryParse also uses to read the date.
                                    strStartDate = startDate.ToString("yy.MM.dd(ddd)");
                                }
                                if (DateTime.TryParse(item.ChallengeEndDate, out endDate))
                                {
                                    strEndDate = endDate.ToString("yy.MM.dd(ddd)");
                                }

                                // The period is always "start ~ end", so it is never empty.
                                item.ChallengePeorid = strStartDate + " ~ " + strEndDate;

                                // Empty or null names are replaced by a single space.
                                if (string.IsNullOrEmpty(item.ChallengeName))
                                {
                                    item.ChallengeName = " ";
                                }
                                if (string.IsNullOrEmpty(item.ChallengePeorid))
                                {
                                    item.ChallengePeorid = " ";
                                }

                                ApplicableChallengeList.Add(item);
                            }
                        }

                        // Same formatting as the applicable list, continuing from whatever date
                        // texts the last applicable item left.
                        if (serverModel.MyChallengeInfoList != null)
                        {

                            foreach (var item in serverModel.MyChallengeInfoList)
                            {
                                if (DateTime.TryParse(item.ChallengeStartDate, out startDate))
                                {
                                    strStartDate = startDate.ToString("yy.MM.dd(ddd)");
                                }
                                if (DateTime.TryParse(item.ChallengeEndDate, out endDate))
                                {
                                    strEndDate = endDate.ToString("yy.MM.dd(ddd)");
                                }

                                item.ChallengePeorid = strStartDate + " ~ " + strEndDate;

                                if (string.IsNullOrEmpty(item.ChallengeName))
                                {
                                    item.ChallengeName = " ";
                                }
                                if (string.IsNullOrEmpty(item.ChallengePeorid))
                                {
                                    item.ChallengePeorid = " ";
                                }

                                MyChallengeInfoList.Add(item);

                            }
                        }
                    }
                }

                // The defaults mean a failed or empty response ends with counts of 0, both IsNot
                // flags true, and labels ending in " (0)". These locals shadow the properties,
                // which is why the assignments below use this.
                int AplicableChallengeCount = 0;
                int MyChallengeCount = 0;
                bool IsNotApplyView = true;
                bool IsNotMyView = true;

                if (MyChallengeInfoList != null)
                {

                    // ApplicableChallengeList is read here without its own null check; only
                    // MyChallengeInfoList is tested.
                    AplicableChallengeCount = ApplicableChallengeList.Count;
                    MyChallengeCount = MyChallengeInfoList.Count;

                    if (ApplicableChallengeList.Count > 0)
                    {
                        IsNotApplyView = false;
                    }
                    if (MyChallengeInfoList.Count > 0)
                    {
                        IsNotMyView = false;
                    }
                }

                this.IsNotApplyView = IsNotApplyView;
                this.IsNotMyView = IsNotMyView;

                ApplyViewText = AppResources.challenge_main_selectchallengenewpage_1+ " (" + AplicableChallengeCount + ")";
                MyViewText = AppResources.challenge_main_selectchallengenewpage_2 + " (" + MyChallengeCount + ")";

                // Raised again after the refill so bindings that track the collection reference
                // also refresh.
                OnPropertyChanged(nameof(ApplicableChallengeList));
                OnPropertyChanged(nameof(MyChallengeInfoList));

                if(evtLoading is null)
                    return;
                evtLoading.Invoke(null, false);
            }
            catch (Exception ex)
            {
                // The exception is written to the server log and evtLoading is still raised with
                // false, so the loading state ends on failure too.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                if (evtLoading is null)
                    return;
                evtLoading.Invoke(null, false);
            }

        }



        /// <summary>
        /// Routes a tap on an applicable challenge by ViewCode and sends a marketing log only when
        /// a page or landing was actually opened. Any exception is swallowed, and a null model
        /// returns before anything is raised.
        /// </summary>
        public void SetNewApplyView_Clicked(ApplicableChallengeModel applicableChallengeModel)
        {
            try
            {
                if (applicableChallengeModel == null)
                {
                    return;
                }

                evtLoading?.Invoke(null, false);


                // Becomes true only when the browser opened, the web view was pushed, or the
                // landing event was raised. The challenge-tab case leaves it false, so that path
                // sends no log.
                bool LoadedPage = false;

                switch (applicableChallengeModel.ViewCode)
                {
                    case ChallengeViewCode.OpenOutLink:
                        if (!string.IsNullOrEmpty(applicableChallengeModel.OutLinkURL))
                        {
                            // A URL must begin with "http", which covers https as well; other
                            // schemes are ignored. If OpenUri throws, the error is swallowed and
                            // LoadedPage stays false.
                            if (applicableChallengeModel.OutLinkURL.IndexOf("http") == 0)
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(applicableChallengeModel.OutLinkURL));
                                    LoadedPage = true;
                                }
                                catch { }
                            }

                        }
                        break;

                    case ChallengeViewCode.OpenWebView:
                        if (!string.IsNullOrEmpty(applicableChallengeModel.WebViewUrl))
                        {
                            CommonWebVewModel M_CommondModel = new CommonWebVewModel();

                            // The view callback is turned on with an empty title and callback
                            // name; the page URL and data come from the tapped item.
                            M_CommondModel.UseCommonWebViewCallBack = true;
                            M_CommondModel.HeaderTitle = "";
                            M_CommondModel.WebViewCallBackName = "";
                            M_CommondModel.WebViewData = applicableChallengeModel.WebViewData;
                            M_CommondModel.PageURL = applicableChallengeModel.WebViewUrl;

                            m_CommonWebVewPage = new CommonWebVewPageNew(M_CommondModel);
                            // The close handler disposes this page and pops the modal, so both
                            // subscriptions must be in place before it is shown.
                            m_CommonWebVewPage.EvtClose += M_CommonWebVewPage_EvtClose;
                            m_CommonWebVewPage.EvtCallback += M_CommonWebVewPage_EvtCallback;

                            LoadedPage = true;

                            // Pushed without animation and not awaited.
                            page?.Navigation.PushModalAsync(m_CommonWebVewPage, false);

                        }
                        break;
                    case ChallengeViewCode.OpenNewChallengeTabWebView:
                        EvtChallengeTabWebView?.Invoke(this, applicableChallengeModel);
                        break;

                    default:
                        // The default case raises the landing event only when RendingCode is
                        // non-empty; RendingData is passed even if empty.
                        if (!string.IsNullOrEmpty(applicableChallengeModel.RendingCode))
                        {
                            EvtTimeLineLanding?.Invoke(this, new string[] { applicableChallengeModel.RendingCode, applicableChallengeModel.RendingData });
                            LoadedPage = true;
                        }
                        break;
                }

                if (LoadedPage == true)
                {

                    // The log data is serialized to a JSON string and embedded as one field of
                    // MarketingLogModel with the event name "ApplyChallengeClickV2". The outer
                    // object is serialized again and sent as a UTF-8 JSON body.
                    MarketingLogDataModel marketingLogData = new MarketingLogDataModel("", ClsInterfaceSettings.getInstance().UID, "", "", ClsInterfaceSettings.getInstance().CUID, ClsInterfaceSettings.getInstance().ChallengeID);

                    var httpContent = new StringContent(
                                            JsonConvert.SerializeObject(new MarketingLogModel(Settings.GeneralServerLanguage, "ApplyChallengeClickV2", ClsInterfaceSettings.getInstance().UID, JsonConvert.SerializeObject(marketingLogData))
                                            ), Encoding.UTF8, "Application/json");
                    // Fire-and-forget: SetMarketingLog is async void and handles its own failures.
                    SetMarketingLog(httpContent);
                }

                // An empty property name tells INotifyPropertyChanged listeners that every
                // property may have changed.
                OnPropertyChanged("");
            }
            catch (Exception)
            {

            }
        }

        public void SetNewMyView_Clicked(MyChallengeInfo myChallengeInfo)
        {


        }


        private void M_CommonWebVewPage_EvtCallback(object sender, string e)
        {
            try
            {
                // Returns early when no web view page is held.
                if (m_CommonWebVewPage == null)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                evtLoading?.Invoke(null, false);
            }
        }



        /// <summary>
        /// Disposes the held page and clears the field so the next OpenWebView tap starts fresh,
        /// then pops the modal without animation. Errors are logged and raise evtLoading with
        /// false.
        /// </summary>
        private void M_CommonWebVewPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_CommonWebVewPage != null)
                {
                    m_CommonWebVewPage.Dispose();
                    m_CommonWebVewPage = null;
                }

                page?.Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");

                evtLoading?.Invoke(null, false);
            }
        }


        

        /// <summary>
        /// Posts a marketing log. A null response returns silently, a failed one writes its
        /// ErrorMsg to the console, and exceptions go to the server log; nothing is reported back
        /// to the caller.
        /// </summary>
        public async void SetMarketingLog(HttpContent httpContent)
        {
            try
            {
                Network network = new Network();
                string strURL = URL_SET_MARKETING_LOG;

                ResponseCode responseData = await network.HttpRequestAPI(strURL, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);
                if (responseData == null)
                    return;

                if (!responseData.IsSuccess)
                {
                    Console.WriteLine("WELVETRA Xamarin : Request Fail! -> SetMarketingLog : " + strURL + ", Error : " + responseData.ErrorMsg);
                    return;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                return;
            }
        }

        bool disposedValue;

        /// <summary>
        /// Only records that disposal happened; later calls find the flag already set and do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Calls Dispose(bool) with true; no finalizer is declared, so nothing calls it with false.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
