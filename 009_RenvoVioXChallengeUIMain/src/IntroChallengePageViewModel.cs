/*
 * Runs the apply flow for a challenge intro page: it decides whether the apply button starts
 * enabled, builds the web address of the apply view, and chains server checks when the button is
 * tapped. If a B2B code is present, the chain first calls GetExtChallengeInputCode, then
 * CheckApplyChallenge, then GetChallengeFirstData, and each step goes on only when the call before
 * it succeeds. After the final success, the user confirms a dialog that shows the start time, and
 * an EntryChallengePage is pushed as a modal; its start event is passed outward through
 * evtChallengeStart. The async steps share m_bButtonStatus and evtIsLoading, and both are reset on
 * each failure result and on the final success. A callback from the web page switches
 * IsButtonEnabled on or off.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using  RenvoVio.X.Base.Network.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class IntroChallengePageViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Only the first name is appended to URL_DOMAIN to form a web address; the other three are
        /// passed as endpoint names to HttpRequestAPI along with the "challenge_v3" segment.
        /// </summary>
        private const string URL_CHALLENGE_APPLY_VIEW   = "ChallengeApplyView";
        private const string URL_CHECK_APPLY_CHALLENGE  = "CheckApplyChallenge";
        private const string URL_GET_CHALLENGE_FIRST_DATA = "GetChallengeFirstData";
        private const string URL_CHECK_VALID_INPUT_CHALLENGE_CODE = "GetExtChallengeInputCode";


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// WebViewAlertCallback passes an empty name, which tells bindings that any property may
        /// have changed, so IsButtonEnabled is read again.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// This is evaluated once, when the instance's fields are initialized, so a later change to
        /// Settings.GeneralSettingsCountryAPI does not reach a view model that already exists.
        /// </summary>
        private string URL_DOMAIN = Settings.GeneralSettingsCountryAPI + "/challenge_v3/";

        /// <summary>
        /// Guards against re-entry: ChallengeApply clears it when a chain starts, and only the
        /// failure branches and the final success set it again, so a second tap during a request
        /// does nothing.
        /// </summary>
        private bool m_bButtonStatus = true;

        private readonly Page page;
        private readonly ChallengeInfoModel challengeInfoModel;
        private EntryChallengePage entryChallengePage;
        public string ChallengeApplyPageURL { get; private set; }
        /// <summary>
        /// Set only inside this class; the constructor raises no change notification, while the web
        /// callback does.
        /// </summary>
        public bool IsButtonEnabled { get; private set; }

        public event EventHandler<ChallengeInfoModel> evtChallengeStart;
        /// <summary>
        /// Raised with a null sender and without a null check, so a handler must be attached before
        /// ChallengeApply runs; the same holds for evtChallengeStart.
        /// </summary>
        public event EventHandler<bool> evtIsLoading;
        public event EventHandler EvtClose;

        public bool xamlIsBusy
        {
            get; private set;
        }


        private bool IsAvailableApply { get; set; }

        /// <summary>
        /// The button starts enabled only when B2BCode is empty and bIsAvailableApply is true; for
        /// example, a non-empty B2BCode with true still starts it disabled until the web page
        /// reports SUCCESS.
        /// </summary>
        public IntroChallengePageViewModel(Page page, ChallengeInfoModel challengeInfoModel, bool bIsAvailableApply)
        {
            this.page          = page;
            this.challengeInfoModel = challengeInfoModel;

            IsAvailableApply = bIsAvailableApply;


            // B2B 토큰 값이 들어 있을 경우, 도전시작하기 버튼을 비활성화
            // B2B 토큰 값이 들어있으면 아래의 조건으로 버튼을 활성화 하면 안됨
            if (!string.IsNullOrEmpty(challengeInfoModel.B2BCode))
            {
                IsButtonEnabled = false;
            }
            else
            {
                // IsAvailableApply 값이 FALSE 이면 도전하기 버튼 비활성화
                if (!bIsAvailableApply)
                {
                    IsButtonEnabled = false;
                }
                else
                {
                    IsButtonEnabled = true;
                }
            }


            var ChallengeID = challengeInfoModel.ChallengeID;

            // The parameter values are concatenated as they are; when there is no B2B code the
            // address ends in "&B2BCode=" followed by the empty or null value.
            var ChallengeApplyPageURL = URL_DOMAIN + URL_CHALLENGE_APPLY_VIEW +
                   "?ChallengeID="      + ChallengeID +
                   "&CountryCode="      + Settings.GeneralSettingsCountryCode +
                   "&LanguageCode="     + Settings.GeneralServerLanguage +
                   "&UID="              + ClsInterfaceSettings.getInstance().UID +
                   "&B2BCode="          + challengeInfoModel.B2BCode;

            // The local variable of the same name hides the property, so this explicit assignment
            // is what makes the address visible to the page.
            this.ChallengeApplyPageURL = ChallengeApplyPageURL;

            // Registers this instance's handler under the name WebViewAlertCallback with the web
            // view plugin's global callbacks, so script in the apply page can send a result string
            // back.
            Xam.Plugin.WebView.Abstractions.FormsWebView.AddGlobalCallback("WebViewAlertCallback", this.WebViewAlertCallback);

        }

        /// <summary>
        /// Shows loading before any request is made; without a B2B code the code-validation step is
        /// skipped and the chain starts at the apply check using CUID.
        /// </summary>
        public void ChallengeApply()
        {
            if (m_bButtonStatus == true)
            {
                m_bButtonStatus = false;

                evtIsLoading(null, true);

                // B2B 토큰을 받아온 데이터가 아니라면
                if (string.IsNullOrEmpty(challengeInfoModel.B2BCode))
                {
                    CheckChallengeApplyPossible(ClsInterfaceSettings.getInstance().CUID, challengeInfoModel.ChallengeID);
                }
                else
                {
                    CheckValidInputChallengeCode();
                }
            }
        }


    
        /// <summary>
        /// Passes 0 to the EntryChallengePage constructor, while the payment completion page passes
        /// 1; the reference is kept so that Dispose can drop it, and the push is not awaited.
        /// </summary>
        private void GoEntryChallengePage(ChallengeGoalModel challengeGoalModel)
        {
            
            entryChallengePage = new EntryChallengePage(0);
            entryChallengePage.evtChallengeStart += EntryChallengePage_evtChallengeStart;
            entryChallengePage.challengeInfoModel   = challengeInfoModel;
            entryChallengePage.challengeGoalModel = challengeGoalModel;
            page.Navigation.PushModalAsync(entryChallengePage, false);
        }
    
        /// <summary>
        /// Pops the entry modal first, then raises the start event on a thread-pool thread without
        /// awaiting it, so handlers of evtChallengeStart run off the UI thread and must marshal any
        /// UI work themselves.
        /// </summary>
        private async void EntryChallengePage_evtChallengeStart(object sender, ChallengeInfoModel e)
        {
            await page.Navigation.PopModalAsync(false);

            _ = Task.Run(async () =>
              {
                  ChallengeStart(e);
              });


        }


        public void ChallengeStart(ChallengeInfoModel e)
        {
            evtChallengeStart(this, e);
        }

        /// <summary>
        /// The checks run in order and use Contains, so a string holding both SUCCESS and BLANK
        /// counts as success, and any unrecognised text disables the button; the alerts are not
        /// awaited, so the button state changes at once.
        /// </summary>
        void WebViewAlertCallback(string obj)
        {
       
            if (obj.Contains("SUCCESS"))
            {
                page.DisplayAlert(AppResources.challenge_main_entrychallengepage_44, AppResources.challenge_main_entrychallengepage_47, AppResources.common_string_1);
                IsButtonEnabled = true;
                OnPropertyChanged("");
            }
            else if (obj.Contains("BLANK"))
            {
                page.DisplayAlert(AppResources.challenge_main_entrychallengepage_45, AppResources.challenge_main_entrychallengepage_46, AppResources.common_string_1);
                IsButtonEnabled = false;
                OnPropertyChanged("");
            }
            else
            {
                page.DisplayAlert(AppResources.challenge_main_entrychallengepage_45, AppResources.challenge_main_entrychallengepage_48, AppResources.common_string_1);
                IsButtonEnabled = false;
                OnPropertyChanged("");
            }
        }

        /// <summary>
        /// Sends UID rather than CUID together with the B2B code and device details; the overload
        /// below performs the request.
        /// </summary>
        public void CheckValidInputChallengeCode()
        {

            var httpContentKeyArray = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("UID", ClsInterfaceSettings.getInstance().UID),
                new KeyValuePair<string, string>("B2BCode", challengeInfoModel.B2BCode),
                new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            };

            var httpContent = new FormUrlEncodedContent(httpContentKeyArray);

            CheckValidInputChallengeCode(httpContent);
            
        }


        /// <summary>
        /// On success it moves on to the apply check with CUID; on failure it releases the guard
        /// and the loading state, then picks a message: an empty error uses the same title and text
        /// as the BLANK web result, "Timeout" gets the timeout pair, and anything else is shown as
        /// raw server text.
        /// </summary>
        public async void CheckValidInputChallengeCode(HttpContent httpContent)
        {

            RenvoVio.X.Base.Network.Network networks = new RenvoVio.X.Base.Network.Network();

            var strURL = URL_CHECK_VALID_INPUT_CHALLENGE_CODE;

            var result = await networks.HttpRequestAPI(strURL, httpContent, "challenge_v3", 10000);

            if (result.IsSuccess)
            {
                CheckChallengeApplyPossible(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID, this.challengeInfoModel.ChallengeID);

            }
            else
            {
                m_bButtonStatus = true;
                evtIsLoading(null, false);

                if ("".Equals(result.ErrorMsg))
                    await page.DisplayAlert(AppResources.challenge_main_entrychallengepage_45, AppResources.challenge_main_entrychallengepage_46, AppResources.common_string_1);
                else if ("Timeout".Equals(result.ErrorMsg))
                    await page.DisplayAlert(AppResources.challenge_main_mainview_7, AppResources.challenge_main_mainview_9, AppResources.common_string_1);
                else
                    await page.DisplayAlert("", result.ErrorMsg, AppResources.common_string_1);
            }
        }
        /// <summary>
        /// This is the only request in the chain that identifies the user by CUID; the others send
        /// UID.
        /// </summary>
        public void CheckChallengeApplyPossible(string CUID, string challengeID)
        {

            FormUrlEncodedContent httpContent;

            var httpContentKeyArray = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("CUID",            CUID),
                new KeyValuePair<string, string>("ChallengeID",     challengeID),
                new KeyValuePair<string, string>("LanguageCode",    Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode",     Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType",         ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion",      ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion",       ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel",      ClsInterfaceSettings.getInstance().PhoneModel)
            };

            httpContent = new FormUrlEncodedContent(httpContentKeyArray);

            CheckApplyChallenge(httpContent);
        }


        /// <summary>
        /// A successful apply check leads straight to fetching the first data with UID; a failure
        /// ends the chain and shows either the timeout message or the server's text.
        /// </summary>
        public async void CheckApplyChallenge(HttpContent httpContent)
        {

            RenvoVio.X.Base.Network.Network networks = new RenvoVio.X.Base.Network.Network();
            
            var strURL = URL_CHECK_APPLY_CHALLENGE;

            var result = await networks.HttpRequestAPI(strURL, httpContent, "challenge_v3", 10000);

            if (result.IsSuccess)
            {
                CheckChallengeFirstData(ClsInterfaceSettings.getInstance().UID);
            }
            else
            {

                m_bButtonStatus = true;
                evtIsLoading(null, false);

                if ("Timeout".Equals(result.ErrorMsg))
                    await page.DisplayAlert(AppResources.challenge_main_mainview_7, AppResources.challenge_main_mainview_9, AppResources.common_string_1);
                else
                    await page.DisplayAlert("", result.ErrorMsg, AppResources.common_string_1);

            }


        }
        public void CheckChallengeFirstData(string UID)
        {
            FormUrlEncodedContent httpContent;

            var httpContentKeyArray = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("UID",             UID),
                new KeyValuePair<string, string>("ApplyStartDate",  challengeInfoModel.ApplyStartDate),
                new KeyValuePair<string, string>("ApplyEndDate",    challengeInfoModel.ApplyEndDate),
                new KeyValuePair<string, string>("LanguageCode",    Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode",     Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType",         ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion",      ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion",       ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel",      ClsInterfaceSettings.getInstance().PhoneModel)
            };

            httpContent = new FormUrlEncodedContent(httpContentKeyArray);

            GetChallengeFirstData(httpContent);
        }

        /// <summary>
        /// Serializing result.Data and deserializing it again turns whatever object shape the
        /// network layer returned into a ChallengeGoalModel.
        /// </summary>
        public async void GetChallengeFirstData(HttpContent httpContent)
        {

            RenvoVio.X.Base.Network.Network networks = new RenvoVio.X.Base.Network.Network();

            var strURL = URL_GET_CHALLENGE_FIRST_DATA;

            var result = await networks.HttpRequestAPI(strURL, httpContent, "challenge_v3", 10000);

            if (result.IsSuccess)
            {
                var DataJsonString = JsonConvert.SerializeObject(result.Data);

                var ChallengeGoalModel = (ChallengeGoalModel)JsonConvert.DeserializeObject(DataJsonString, typeof(ChallengeGoalModel));
                // ChallengeWeek comes from the info model and replaces any value the payload
                // carried.
                ChallengeGoalModel.ChallengeWeek = challengeInfoModel.ChallengeWeek;

                //2021-05-28 17:00 시간 연-월-일:시간:분
                string DateString = ChallengeGoalModel.Datetimes; //"20210528170000";
                // ParseExact accepts only the fourteen-digit yyyyMMddHHmmss form, and any other
                // form throws; the output drops the year to two digits and adds dots and a colon,
                // for the #DATETIMES# token.
                DateTime DATE = DateTime.ParseExact(DateString, "yyyyMMddHHmmss", null);
                string ConvertedDate = DATE.ToString("yy.MM.dd HH:mm");

                // The guard and loading state are released before the dialog, so the button works
                // again even if the user declines.
                m_bButtonStatus = true;
                evtIsLoading(null, false);

                string resultString = AppResources.challenge_main_mainview_13.Replace("#DATETIMES#", ConvertedDate);

                // The two-button DisplayAlert returns true only for the accept button
                // (common_string_1), and only then is the entry page opened.
                if (await page.DisplayAlert(AppResources.challenge_main_mainview_12, resultString, AppResources.common_string_1, AppResources.common_string_2))
                {
                    GoEntryChallengePage(ChallengeGoalModel);
                }
            }
            else
            {
                m_bButtonStatus = true;
                evtIsLoading(null, false);

                // "EmptyData" gets its own message, and other errors show the server text with an
                // empty title.
                if ("EmptyData".Equals(result.ErrorMsg))
                    await page.DisplayAlert(AppResources.challenge_main_mainview_7, AppResources.challenge_main_mainview_8, AppResources.common_string_1);
                else
                    await page.DisplayAlert("", result.ErrorMsg, AppResources.common_string_1);

            }


        }



        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Only drops the entry page reference; disposedValue makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (entryChallengePage != null)
                {
                    entryChallengePage = null;
                }
            }
        }

        // 이 코드는 삭제 가능한 패턴을 올바르게 구현하기 위해 추가되었습니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion
    }
}
