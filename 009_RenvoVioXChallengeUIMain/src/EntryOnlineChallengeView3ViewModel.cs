/*
 * View model for the challenge entry form. It loads the challenge profile of the user identified
 * by CUID and reports it through events rather than bound properties. The view passes its nickname
 * and resolution callbacks to the constructor and subscribes to the remaining events before
 * calling GetChallengeUserInfo. The parameterless overload builds the form request and hands it to
 * the async overload, which returns to its caller before the response arrives; only then is
 * challengeUserInfoModel filled and the events raised. Later edits come back through
 * UpdateChallengeUserInfo and through the view writing into challengeUserInfoModel directly.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;
using System.ComponentModel;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class EntryOnlineChallengeView3ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Applies NonSerialized to the event's backing field, so subscribers are left out if the
        /// object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The delegate is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave it null.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var changed = PropertyChanged;

            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool IsBusy { get; private set; }

        Page page;
        ChallengeInfoModel challengeInfoModel;
        ChallengeGoalModel challengeGoalModel;

        /// <summary>
        /// Shared with the view, which writes NickName into it directly. It is assigned only once
        /// the server response arrives or no CUID is found.
        /// </summary>
        public ChallengeUserInfoModel challengeUserInfoModel;

        #region Event
        public event EventHandler<ChallengeUserInfoModel> EvtUpdateChallengeUserInfo;
        public event EventHandler<string> EvtUpdateChallengeUserNickName;
        public event EventHandler<string> EvtUpdateChallengeUserPhoto;
        public event EventHandler<string> EvtUpdateChallengeUserResolution;
        #endregion

        #region URL

        private const string URL_GET_CHALLENGE_USER_INFO = "GetChallengeUserInfo";
        private const string URL_GET_CHALLENGE_JOB_LIST = "GetChallengeJobList";
        #endregion

        string m_strSelectedJobCode;

        public EntryOnlineChallengeView3ViewModel(Page page, ChallengeInfoModel challengeInfoModel, ChallengeGoalModel challengeGoalModel, EventHandler<string> EvtUpdateChallengeUserNickName, EventHandler<string> EvtUpdateChallengeUserResolution)
        {
            this.page = page;
            this.challengeInfoModel = challengeInfoModel;
            this.challengeGoalModel = challengeGoalModel;

            this.EvtUpdateChallengeUserNickName = EvtUpdateChallengeUserNickName;
            this.EvtUpdateChallengeUserResolution = EvtUpdateChallengeUserResolution;

            OnPropertyChanged(""); // 화면 갱신
        }

        /// <summary>
        /// Only strPromise is stored, and the job arguments are not used. The whole model is then
        /// raised through EvtUpdateChallengeUserInfo.
        /// </summary>
        public void UpdateChallengeUserInfo(string strJobCode, string strJobName, string strPromise)
        {
            challengeUserInfoModel.Promise = strPromise;
            EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);
        }

        #region 1. 유저 정보 가져오기

        /// <summary>
        /// With a CUID, this posts a form body describing the user, app and device. Without one
        /// there is nothing to load, so a blank model is created and the update event carries null
        /// instead of that model.
        /// </summary>
        public void GetChallengeUserInfo()
        {
            if (!string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID))
            {
                HttpContent httpContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("CUID",ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("IsView","false"),
                    new KeyValuePair<string, string>("LanguageCode",RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode",RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType",ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion",ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion",ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel",ClsInterfaceSettings.getInstance().PhoneModel),
                });

                GetChallengeUserInfo(httpContent);
            }
            else
            {
                challengeUserInfoModel = new ChallengeUserInfoModel();
                EvtUpdateChallengeUserInfo(null, null);
            }
        }

        /// <summary>
        /// On success, result.Data is serialized to JSON and deserialized again, which turns
        /// whatever object it holds into a ChallengeUserInfoModel. Each event fires only for a
        /// non-empty field, and the full-model update fires only together with the nickname, so a
        /// user without a nickname raises no EvtUpdateChallengeUserInfo here. On failure, the
        /// server's message is shown in an alert on the page.
        /// </summary>
        public async void GetChallengeUserInfo(HttpContent httpContent)
        {
            Network network = new Network();

            string url = URL_GET_CHALLENGE_USER_INFO;

            var result = await network.HttpRequestAPI(url,
                                                       httpContent,
                                                       "challenge_v3",
                                                       10 * 1000);
            if (result.IsSuccess)
            {
                string s = JsonConvert.SerializeObject(result.Data);
                challengeUserInfoModel = (ChallengeUserInfoModel)JsonConvert.DeserializeObject(s, typeof(ChallengeUserInfoModel));

                m_strSelectedJobCode = challengeUserInfoModel.JobCode;

                string strResolution = challengeUserInfoModel.Promise;
                if (!string.IsNullOrEmpty(strResolution)) EvtUpdateChallengeUserResolution(null, strResolution);

                string strNickName = challengeUserInfoModel.NickName;
                string strPhoto = challengeUserInfoModel.PhotoFilePath;
                if (!string.IsNullOrEmpty(strNickName))
                {
                    EvtUpdateChallengeUserNickName(null, strNickName); // 닉네임
                    EvtUpdateChallengeUserInfo(null, challengeUserInfoModel);
                }
                if (!string.IsNullOrEmpty(strPhoto)) EvtUpdateChallengeUserPhoto(null, strPhoto);
            }
            else
            {
                await page.DisplayAlert("", result.ErrorMsg, AppResources.common_string_1);
            }
        }
        #endregion
    }
}
