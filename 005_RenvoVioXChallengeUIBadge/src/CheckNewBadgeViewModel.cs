/*
 * Asks the server whether there are new badges for one code and reports them through
 * EvtCheckNewBadge. The constructor reads the current CUID from the shared settings instance. It
 * builds a form body with the code plus language, country, app and device details. It then starts
 * CheckNewBadge without awaiting it, so construction returns before any answer arrives. On success
 * the response data becomes BadgeListModel items and the event fires on the main thread. Success
 * and failure both clear IsBusy and raise PropertyChanged there.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Badge
{
    public class CheckNewBadgeViewModel : INotifyPropertyChanged
    {
        public event EventHandler<List<BadgeListModel>> EvtCheckNewBadge;
        public bool IsBusy { get; private set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            var handle = PropertyChanged;
            if (handle != null)
            {
                handle(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //Protocol Code 별 사용 정의
        public static string DASHBOARD         = "Dashboard";
        public static string BODY_COMPOSITION  = "BodyComposition";
        public static string MISSION           = "Mission";
        public static string MY_PROFILE        = "MyProfile";
        public static string REPORT            = "Report";




        /// <summary>
        /// strCode is sent unchanged as the Code field. With an empty or null CUID the constructor
        /// returns before any request is made, so IsBusy stays false and EvtCheckNewBadge never
        /// fires.
        /// </summary>
        public CheckNewBadgeViewModel(string strCode)
        {
            ClsVariableSettings IVariableSettings = ClsInterfaceSettings.getInstance();
            if (IVariableSettings.CUID == "" || IVariableSettings.CUID == null || IVariableSettings.CUID.Length == 0)
            {
                return;
            }
            HttpContent httpContent = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string,string>("CUID", IVariableSettings.CUID),
                new KeyValuePair<string,string>("Code", strCode),
                new KeyValuePair<string,string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                new KeyValuePair<string,string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string,string>("AppType", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string,string>("AppVersion", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string,string>("OSVersion", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string,string>("PhoneModel", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().PhoneModel)
            });
            CheckNewBadge(httpContent);
        }
        /// <summary>
        /// The returned value is always 0, so callers learn the outcome only through the event and
        /// IsBusy.
        /// </summary>
        private async Task<int> CheckNewBadge(HttpContent httpContent)
        {
            IsBusy = true;
            Network network = new Network();
            var result = await network.HttpRequestAPI("CheckNewBadge", httpContent, "challenge_v3", 10000d);

            if (result.IsSuccess == true)
            {
                var jsonData = JsonConvert.SerializeObject(result.Data);
                // Serializing result.Data back to JSON and reading it as List<BadgeListModel>
                // turns the untyped response into badge items.
                var listBadgeInfoModel = (List<BadgeListModel>)JsonConvert.DeserializeObject(jsonData, typeof(List<BadgeListModel>));
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (EvtCheckNewBadge != null)
                        EvtCheckNewBadge(null, listBadgeInfoModel);
                    IsBusy = false;
                    OnPropertyChanged("");
                });
            }
            else
            {
                // Unlike the success path, failure raises no event, but it still switches to the
                // main thread so that IsBusy changes there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    OnPropertyChanged("");
                });
            }

            return 0;
        }
    }
}
