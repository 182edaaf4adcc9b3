/*
 * Lets a native Android host drive a Xamarin.Forms challenge UI through Java-exported methods. The
 * user data, settings and landing codes the host passes are kept in the shared Settings and
 * ClsInterfaceSettings stores. ONLINEINBODY_CHALLENGE uses mainView, a ContentView handed back as
 * a native View; every other type uses mainPage, shown in MyActivity.
 * SetChallengeLandingNoChangeID routes landing codes from the host and from the views' events,
 * either to the active view or page or back to the host as a local broadcast. GetView and
 * GetOnlineWelveTraChallengeView initialize Xamarin.Forms and register the dependency services;
 * until then SetInterfaceSettings stores values without applying the locale.
 */
using System;
using System.Linq;


using Android.App;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Plugin.CurrentActivity;
using Syncfusion.SfChart.XForms.Droid;
using Syncfusion.SfGauge.XForms.Droid;
using Xam.Plugin.WebView.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Main.Droid.Resize;
using RenvoVio.X.Main.Droid.Permission;
using RenvoVio.X.Main.Droid.Shared;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Main;

namespace RenvoVio.X.Main.Droid
{
    /// <summary>
    /// Registered under a Java class name so the native host can create and call it; each
    /// Java.Interop.Export below gives the Java name for one method. Instances built through the
    /// Context constructor have mContext set, while the handle constructor leaves it null.
    /// </summary>
    [Android.Runtime.Register("renvovio.x.main.MyClass"), Serializable]
    public class MyClass : Java.Lang.Object
    {
        /// <summary>
        /// Context from the host, used to build dialogs, to start MyActivity and to get the
        /// LocalBroadcastManager; the message-box handlers return early when it is null.
        /// </summary>
        public Context mContext;
        /// <summary>
        /// Set only by GetOnlineWelveTraChallengeView and used whenever ChallengeTypeCode is
        /// ONLINEINBODY_CHALLENGE; this class never resets it, so it keeps the last created view.
        /// </summary>
        MainView mainView;
        /// <summary>
        /// Created by ShowMainPage and used for every other challenge type; MainPage_EvtClose and
        /// CloseMyActivity dispose it and set it to null, so the next ShowMainPage builds a fresh
        /// page.
        /// </summary>
        MainPage mainPage;
        /// <summary>
        /// Sender of the latest MainView_EvtMessageBox2 call, handed back by MessageBox_Clicked; a
        /// second box opened before the first is answered overwrites it.
        /// </summary>
        object m_MessageBoxSender;
        /// <summary>
        /// True while the main view is loading: set by the LOADINGMAINVIEW landing and by each tab
        /// click that gets through, cleared only by the LOADEDMAINVIEW landing. While it is true,
        /// MainPage_EvtTabClick drops taps on tabs other than the CHALLENGE tab.
        /// </summary>
        bool m_bIsLoading;

        #region Landing Code
        /// <summary>
        /// Landing codes arrive from the host through SetChallengeLanding, or as the first array
        /// element of the views' timeline and interrupt events. They go back to the host in
        /// broadcasts under the RendingCode extra, and the switch matches them by exact,
        /// case-sensitive string comparison.
        /// </summary>
        const string LANDING_CODE_CHALLENGE_JOIN = "CHALL_JOIN";
        const string LANDING_CODE_CHALLENGE_PROFILE = "CHALL_PRF";
        const string LANDING_CODE_CHALLENGE_PROFILE_CHANGE = "CHALL_PRF_CHANGE";
        const string LANDING_CODE_CHALLENGE_GUIDE = "CHALL_GUIDE";
        const string LANDING_CODE_CHALLENGE_SELECT = "CHALL_SELECT";
        const string LANDING_CODE_CHALLENGE_SELECT_COMPLETE = "CHALL_SELECT_COMPLETE";
        const string LANDING_CODE_CHALLENGE_FORCE_JOIN = "CHALL_FORCE_JOIN";
        const string LANDING_CODE_CHALLENGE_INFO = "CHALL_INFO";
        const string LANDING_CODE_CHALLENGE_CHARGED = "CHALL_CHARGED";
        const string LANDING_CODE_CHALLENGE_WELVETRA_CHANGE = "CHALL_WELVETRA_CHANGE";
        const string LANDING_CODE_CHALLENGE_CLOSE = "CHALL_CLOSE";
        const string LANDING_CODE_CHALLENGE_NOTI = "CHALL_NOTI";
        const string LANDING_CODE_CHALLENGE_PAGE_OPEN = "CHALL_PAGE_OPEN";
        const string LANDING_CODE_ONINCHALL_APPLY = "ONINCHALL_APPLY";
        const string LANDING_CODE_ONINCHALL_CLOSE = "ONINCHALL_CLOSE";
        const string LANDING_CODE_CHALLENGE_MSCHECKBOX_LANDING = "CHALL_MSCHECKBOX_LANDING";
        const string LANDING_CODE_CHALLENGE_MSCHECKBOX_WEBVIEW = "CHALL_MSCHECKBOX_WEBVIEW";
        const string LANDING_CODE_CHALLENGE_MSCERTIFICATERULE = "CHALL_MS_CERTIFICATERULE";
        const string LANDING_CODE_CHALLENGE_MARKETING = "CHALL_MARKETING";
        const string LANDING_CODE_CHALLENGE_MAIN = "CHALL_MAIN";
        const string LANDING_CODE_HEALTHREPORT = "HEALTHREPORT";

        const string LANDING_CODE_CHALLENGE_BODY_COMPOSITION = "CHALL_BC";
        const string LANDING_CODE_CHALLENGE_MISSION_CARD = "CHALL_MS_CARD";
        const string LANDING_CODE_CHALLENGE_MISSION_TODAY = "CHALL_MS_TODAY";
        const string LANDING_CODE_CHALLENGE_MISSION_LIBRARY = "CHALL_MS_LIBRARY";
        const string LANDING_CODE_CHALLENGE_BADGE_GAIN = "CHALL_BADGE_POPUP";
        const string LANDING_CODE_NOTIFICATION = "NOTIF";
        const string LANDING_CODE_CHALLENGE_PROFILE_BADGE = "CHALL_PRF_BADGE";
        const string LANDING_CODE_CHALLENGE_REPORT = "CHALL_REPORT";
        const string LANDING_CODE_CHALLENGE_MISSION_CARD_BOTTOM = "CHALL_MS_CARD_BOTTOM";
        const string LANDING_CODE_CHALLENGE_MISSION_DIARY = "CHALL_MS_DIARY";
        const string LANDING_CODE_CHALLENGE_MISSION_LIBRARY_ADD = "CHALL_MS_LIBRARY_ADD";
        /// <summary>
        /// Action name of the local broadcast intent built in PostBroadCastData, not a landing
        /// code; the host's receiver has to listen for this exact string.
        /// </summary>
        const string BROADCAST_ONLINEINBODYCHALLENGE = "BROADCAST_ONLINEINBODYCHALLENGE";
        const string LANDING_CODE_CHALLENGE_SET_ISNOTVIEW_RULE = "CHALL_SET_ISNOTVIEW_RULE";
        /// <summary>
        /// LOADINGMAINVIEW sets m_bIsLoading and LOADEDMAINVIEW clears it, and each is then
        /// broadcast to the host.
        /// </summary>
        const string LANDING_CODE_CHALLENGE_LOADINGMAINVIEW = "CHALL_LOADINGMAINVIEW";
        const string LANDING_CODE_CHALLENGE_LOADEDMAINVIEW = "CHALL_LOADEDMAINVIEW";
        const string LANDING_CODE_CAMERA_TAKEPHOTO = "CHALL_TAKEPHOTO";
        const string LANDING_CODE_ONINCHALL_TAKEPHOTO = "ONINCHALL_TAKEPHOTO";
        const string LANDING_CODE_CURRICULUM_WEBVIEW = "CHALL_CURRICULUM_WEBVIEW";
        const string LANDING_CODE_DIETTAB = "LANDING_DIETTAB";
        const string LANDING_CODE_WRITE_REVIEW = "LANDING_WRITE_REVIEW";
        const string LANDING_CODE_SHARING_TEXT = "CHALL_SHARING_TEXT";
        #endregion Landing Code

        /// <summary>
        /// Only written by SetChallengeTitle and read by GetChallengeTitle; it starts as an empty
        /// string, not null.
        /// </summary>
        string m_InturruptedEventCode = "";

        /// <summary>
        /// Keeps the host's context and seeds ClsInterfaceSettings.getInstance(), which the other
        /// methods here read and write.
        /// </summary>
        public MyClass(Context context)
        {
            // Installs a VM policy built from a fresh Builder with no detections enabled,
            // replacing any process-wide VM policy set earlier.
            Android.OS.StrictMode.VmPolicy.Builder builder = new Android.OS.StrictMode.VmPolicy.Builder();
            Android.OS.StrictMode.SetVmPolicy(builder.Build());

            mContext = context;
            // Restores a challenge ID kept in Settings, for example by SetChallengeID, into the
            // instance settings; an empty stored ID leaves the current value as it is.
            if(!string.IsNullOrEmpty(RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID))
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID = RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID;
            }
            
            // 메인 N으로 화면 전환 시 표시하기 위한 임시 고정값
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsMainLoading = true;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsEndForceLog = true;
        }

        /// <summary>
        /// Used by the Java bridge when it wraps an existing Java object. It runs none of the setup
        /// above, so mContext stays null and the settings are not seeded.
        /// </summary>
        public MyClass(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// Stores the user's identity in the shared settings, picks the challenge ID, then opens or
        /// refreshes the UI. Every path ends in ShowMainPage, in a reload of an existing page or
        /// view, or in nothing when the needed object does not exist yet.
        /// </summary>
        [Java.Interop.Export("setInterfaceUserInfo")]
        public void SetInterfaceUserInfo(string strUID, string strCUID, string strChallengeID, string strB2BCode, string strGender, float strAge, string strMobileNumber, int nChallengeTypeCode)
        {
            System.Console.WriteLine("1. ChallengeID : " + strChallengeID);
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UID = strUID;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID = strCUID;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().Gender = strGender;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().Age = strAge;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().MobileNumber = strMobileNumber;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().B2BCode = strB2BCode;
            // The int is cast to CHALLENGE_TYPE as is, so a number with no named member is stored
            // unchanged and takes the branches meant for types other than ONLINEINBODY_CHALLENGE.
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode = (RenvoVio.X.Base.Interface.CHALLENGE_TYPE)nChallengeTypeCode;

            // 메인 N으로 화면 전환 시 표시하기 위한 임시 고정값
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsMainLoading = true;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsEndForceLog = true;

            string strGeneralSettingsChallengeID = RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID;

            // A non-empty strChallengeID always wins, and an empty one falls back to the ID stored
            // in Settings. For example, "" with stored "42" gives "42", "7" with stored "42" gives
            // "7", and "" with nothing stored gives "", which leads to the branch that shows
            // mainPage.
            if (string.IsNullOrEmpty(strGeneralSettingsChallengeID) || !string.IsNullOrEmpty(strChallengeID))
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID = strChallengeID;
            }
            else
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID = strGeneralSettingsChallengeID;
            }
            System.Console.WriteLine("2. ChallengeID : " + RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID);
            System.Console.WriteLine("3. ChallengeID : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID);
            // IsChallengeUser is set here only when an ID exists; with no ID, its earlier value is
            // kept.
            if (!string.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID))
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUser = true;
                // For ONLINEINBODY_CHALLENGE the view is only reloaded when it already exists. The
                // view itself is created by GetOnlineWelveTraChallengeView.
                if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                {
                    if (mainView != null)
                    {
                        System.Console.WriteLine("WELVETRA Xamarin - SetInterfaceUserInfo() : OnlineWelveTraChallenge");
                        mainView.reloadChallengeMainDash();
                    }
                }
                else
                {
                    // Any exception from building or reloading the page is caught and dropped, so
                    // the host's call returns normally either way.
                    try
                    {
                        // The first call after a close creates mainPage and starts MyActivity;
                        // later calls only refresh the existing page.
                        if (mainPage == null)
                        {
                            System.Console.WriteLine("WELVETRA Xamarin - SetInterfaceUserInfo() : mainPage new");
                            ShowMainPage();
                        }
                        else
                        {
                            System.Console.WriteLine("WELVETRA Xamarin - SetInterfaceUserInfo() : mainPage reload");
                            mainPage.reloadChallengeMainDash();
                        }
                    }
                    catch
                    {

                    }

                }


            } 
            else
            {
                // With no challenge ID, mainPage is shown whatever the challenge type,
                // ONLINEINBODY_CHALLENGE included.
                System.Console.WriteLine("WELVETRA Xamarin - SetInterfaceUserInfo() : mainPage new");
                ShowMainPage();
            }
            System.Console.WriteLine("WELVETRA Xamarin - SetInterfaceUserInfo()");
            System.Console.WriteLine("WELVETRA Xamarin - SetInterfaceUserInfo" + " => UID = " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UID + ", CUID = " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID + ", B2BCode = " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().B2BCode + ", ChallengeTypeCode = " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode);
            
        }

        /// <summary>
        /// Stores display data for the current challenge. The tab list is kept both as the raw
        /// string and split into TabInfo, which MainPage_EvtTabClick searches for the CHALLENGE
        /// tab.
        /// </summary>
        [Java.Interop.Export("setInterfaceChallengeInfo")]
        public void SetInterfaceChallengeInfo(string strChallengeIconImage, string strChallengeName, string strProfileImageUrl, string strChallengeStoreUrl, string strTabInfo)
        {
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeIconImage = strChallengeIconImage;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTitle = strChallengeName;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ProfileImageUrl = strProfileImageUrl;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeStoreUrl = strChallengeStoreUrl;

            if (!string.IsNullOrEmpty(strTabInfo))
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().strTabInfo = strTabInfo;
                
                // Split on ';' keeps empty entries, so "HOME;;CHALLENGE" gives three entries with
                // CHALLENGE at index 2; each entry's index must line up with the tab index the
                // page reports.
                string[] arrInfo = strTabInfo.Split(';');
                if (arrInfo != null && arrInfo.Length > 0)
                {
                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().TabInfo = arrInfo;
                }
            }
            else
            {
                // An empty or null tab string leaves the previous TabInfo in place and only sends
                // a debug log to the server; a failure to log is ignored.
                try
                {
                    RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", "TabInfo is null.", "", "", "appdebug");
                }
                catch
                {

                }
            }

            System.Console.WriteLine("WELVETRA Xamarin - SetInterfaceChallengeInfo()");
        }

        /// <summary>
        /// Applies host settings, derives units and blob storage credentials, and updates the
        /// locale. GetView and GetOnlineWelveTraChallengeView call it again with the stored values
        /// to reapply them. The unit strings must be non-null, because Equals is called on the
        /// stored values.
        /// </summary>
        [Java.Interop.Export("setInterfaceSettings")]
        public void SetInterfaceSettings(string strIsKgUnit, string strIsCmUnit, string strLanguage, string strConutryCode, string strCountryAPI, string strIsNotViewMissionCertificateRule, string strAppVersion, string strLogServerAPI)
        {
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsKgUnit = strIsKgUnit;
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsCmUnit = strIsCmUnit;
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsLanguage = strLanguage;
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode = strConutryCode;
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryAPI = strCountryAPI;
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsLogServerAPI = strLogServerAPI;

            // Environment details are saved next to the host's app version. They appear in the
            // console line below, and XamarinVersion is what GetXamarinXVersion returns.
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppVersion = strAppVersion;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().OSVersion = Android.OS.Build.VERSION.Release;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().XamarinVersion = this.GetType().Assembly.GetName().Version.ToString();
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppType = "Android";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().PhoneModel = Android.OS.Build.Model;
            // Set to true just before the check near the end of the method, so that access-time
            // log block runs on every call.
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsUserDebugLog = true;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ClearLocalTimeList();

            System.Console.WriteLine("WELVETRA Xamarin - AppVersion : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppVersion +
                                                    ", OSVersion : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().OSVersion +
                                                    ", XamarinVersion : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().XamarinVersion +
                                                    ", AppType : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppType +
                                                    ", PhoneModel : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().PhoneModel +
                                                    ", IsUserDebugLog : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsUserDebugLog.ToString() +
                                                    ", IsMainLoading : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsMainLoading.ToString() +
                                                    ", IsEndForceLog : " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsEndForceLog.ToString() + 
                                                    ", LogServerAPI : " + RenvoVio.X.Base.Interface.Settings.GeneralSettingsLogServerAPI);

            // Only the exact string "0" selects the imperial unit; "1", "" or any other text gives
            // kg, and the same holds for cm below. DeleteInterfaceInfo stores "", so the next
            // reapply from GetView yields kg and cm.
            if (RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsKgUnit.Equals("0"))
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg = "lbs";
            }
            else
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitKg = "kg";
            }

            if (RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsCmUnit.Equals("0"))
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitCm = "inch";
            }
            else
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UnitCm = "cm";
            }

            // The first match wins. Code "999", or a country API containing the substring checked
            // here, picks the first account even when the code would also match "86". Code "86"
            // alone picks the second, and anything else, an empty code included, picks the third.
            if ((!string.IsNullOrEmpty(strConutryCode) && strConutryCode.Equals("999")) ||
                (!string.IsNullOrEmpty(RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryAPI) && RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryAPI.Contains("apitest.example")))
            {
                RenvoVio.X.Base.Interface.Settings.GeneralSettingsBlobAccountName = "exampleblob1";
                RenvoVio.X.Base.Interface.Settings.GeneralSettingsBlobAccountKey = "<BLOB_ACCOUNT_KEY_1>";
            }
            else if (!string.IsNullOrEmpty(strConutryCode) && strConutryCode.Equals("86"))
            {
                RenvoVio.X.Base.Interface.Settings.GeneralSettingsBlobAccountName = "exampleblob2";
                RenvoVio.X.Base.Interface.Settings.GeneralSettingsBlobAccountKey = "<BLOB_ACCOUNT_KEY_2>";
            }
            else
            {
                RenvoVio.X.Base.Interface.Settings.GeneralSettingsBlobAccountName = "exampleblob3";
                RenvoVio.X.Base.Interface.Settings.GeneralSettingsBlobAccountKey = "<BLOB_ACCOUNT_KEY_3>";
            }

            if(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsUserDebugLog)
            {
                // CheckLastLocalTime is asked for an entry under this method's name. A non-empty
                // result is printed and sent as an AccessTimeLog record, and a send failure is
                // dropped.
                string strLocalTime = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime("SetInterfaceSettings", false);
                if (!string.IsNullOrEmpty(strLocalTime))
                {
                    try
                    {
                        System.Console.WriteLine(strLocalTime);
                        RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("AccessTimeLog", "", strLocalTime, "", "", "appdebug");
                    }
                    catch
                    {
                    }
                }
            }

            // Before Xamarin.Forms is initialized, the language is stored but not applied. GetView
            // and GetOnlineWelveTraChallengeView initialize Forms, register Localize and then call
            // this method again, which applies it.
            if (Forms.IsInitialized)
            {
                
                System.Console.WriteLine("WELVETRA Xamarin SetInterfaceSettings Language:" + strLanguage);

                // The server language is derived from the raw native language before the locale
                // itself is switched; both calls resolve ILocalize from DependencyService.
                RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage = DependencyService.Get<ILocalize>().GetNativeToServerLanguage(strLanguage);
                DependencyService.Get<ILocalize>().SetLocale(strLanguage);
            }

            // The flag string is read by position: index 0 is meal, 1 exercise, 2 WelveTra and 3
            // EyeBody. '1' means hide that rule page and any other character shows it. For
            // example, "1010" hides meal and WelveTra. Strings shorter than four characters change
            // nothing, and the getters pass "1111", which hides all four.
            if(!string.IsNullOrEmpty(strIsNotViewMissionCertificateRule))
            {
                if (strIsNotViewMissionCertificateRule.Length >= 4)
                {
                    if (strIsNotViewMissionCertificateRule[0] == '1')
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Meal = true;
                    }
                    else
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Meal = false;
                    }
                    if (strIsNotViewMissionCertificateRule[1] == '1')
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Exercise = true;
                    }
                    else
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Exercise = false;
                    }
                    if (strIsNotViewMissionCertificateRule[2] == '1')
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_WelveTra = true;
                    }
                    else
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_WelveTra = false;
                    }
                    if (strIsNotViewMissionCertificateRule[3] == '1')
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_EyeBody = true;
                    }
                    else
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_EyeBody = false;
                    }

                }
            }
        }

        /// <summary>
        /// Returns the instance-level ID. SetInterfaceUserInfo, the landing calls and
        /// SetChallengeID can change it, so it can differ from the ID kept in Settings.
        /// </summary>
        [Java.Interop.Export("getChallengeID")]
        public string GetChallengeID()
        {
            return RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID;
        }

        /// <summary>
        /// Writes both stores, so the running instance uses the ID now and the constructor of a
        /// later instance restores it from Settings.
        /// </summary>
        [Java.Interop.Export("setChallengeID")]
        public void SetChallengeID(string chalengeID)
        {
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID = chalengeID;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID = chalengeID;
        }

        /// <summary>
        /// In this class the value is only read and written through this getter and the setter
        /// below.
        /// </summary>
        [Java.Interop.Export("getOnlineWelveTraChallengeID")]
        public string GetOnlineWelveTraChallengeID()
        {
            return RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID;
        }

        /// <summary>
        /// Like SetChallengeID, it writes both the Settings value and the instance value.
        /// </summary>
        [Java.Interop.Export("setOnlineWelveTraChallengeID")]
        public void SetOnlineWelveTraChallengeID(string chalengeID)
        {
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsOnlineWelveTraChallengeID = chalengeID;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().OnlineWelveTraChallengeID = chalengeID;
        }

        /// <summary>
        /// Prepares the Xamarin.Forms runtime for the host and returns an empty, transparent native
        /// view of the given size. It builds neither mainView nor mainPage; those come from
        /// GetOnlineWelveTraChallengeView and ShowMainPage.
        /// </summary>
        [Java.Interop.Export("getView")]
        public Android.Views.View GetView(Android.App.Activity context, int left, int top, int width, int height, Android.OS.Bundle bundle)
        {
            // Forms.Init runs only on the first request; later calls skip it and use the runtime
            // as already initialized.
            if (!Xamarin.Forms.Forms.IsInitialized)
            {
                Xamarin.Forms.Forms.Init((Android.Content.Context)context, null);
            }

            // Unhandled Java exceptions are passed to AndroidEnvironment_UnhandledExceptionRaiser,
            // which writes them to the CSV log.
            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            // The renderer objects are created and then discarded; nothing here keeps a reference
            // to them.
            new SfGaugeRenderer();
            new SfChartRenderer();
            new Syncfusion.SfAutoComplete.XForms.Droid.SfAutoCompleteRenderer();
            new Syncfusion.SfPicker.XForms.Droid.SfPickerRenderer();
            FormsWebViewRenderer.Initialize();
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
            // Hands the host activity and its saved-state bundle to the CurrentActivity plugin, so
            // plugin code can reach the activity that asked for the view.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(context, bundle);

            // GetView also registers SharedFonts, which GetOnlineWelveTraChallengeView does not.
            DependencyService.Register<FileStore>();
            DependencyService.Register<Share>();
            DependencyService.Register<ImageResizer>();
            DependencyService.Register<MobilePermission>();
            DependencyService.Register<PhotoLibrary>();
            DependencyService.Register<ConnectionService>();
            DependencyService.Register<SharedFonts>();
            DependencyService.Register<Localize>();
            TextUtils.Init();
            ImageResizer.Init();
            MobilePermission.Init();
            RenvoVio.X.Base.Network.ServerLoger.Init();


            // IsForceJoin is cleared on every view request; the FORCE_JOIN and MARKETING landings
            // set it again.
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsForceJoin = false;
            // Reapplies the stored settings now that Forms is ready, so units, blob account and
            // locale are derived again. The rule flags are passed as "1111", which hides all four
            // certificate rule pages whatever the host sent earlier.
            SetInterfaceSettings(RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsKgUnit, 
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsCmUnit,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsLanguage,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryAPI,
                                                                "1111",
                                                                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppVersion,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsLogServerAPI);

            // The view is only a placeholder: an empty ContentView laid out at the host's
            // rectangle with a transparent background.
            ContentView view = new ContentView();
            view.Layout(new Rectangle(left, top, width, height));
            view.BackgroundColor = Color.Transparent;
            // The renderer is created with the host activity as context, and its native View is
            // what this method returns.
            var renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(view, context);

            // 로그파일 보내기
            ClsCSVLog.ReadCSVLogAndSendserver();

            return renderer.View;
        }

        /// <summary>
        /// Runs when MyActivity raises EvtCloseView. With a mainView present it sends a close
        /// broadcast without Data; without one it does nothing. Errors are sent to the server log.
        /// </summary>
        private void MyActivity_EvtCloseView(object sender, EventArgs e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity_EvtCloseView()  " );
                if(mainView != null)
                {
                    System.Console.WriteLine("WELVETRA Xamarin - MyActivity_EvtCloseView() mainView " );
                    ChallengeLandingModel challengeLandingModel = new ChallengeLandingModel();
                    challengeLandingModel.strLandingCode = LANDING_CODE_CHALLENGE_CLOSE;
                    PostBroadCastData(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The back key of MyActivity. With mainPage it runs mainPage's close; without it, a page opened
        /// from mainView closes as its close button does. Nothing runs when neither exists.
        /// </summary>
        private void MyActivity_EvtClosePage(object sender, EventArgs e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity_EvtClosePage -> FormsView_EvtClose " );
                if (mainPage != null)
                {
                    // Both calls pass a null ContentPage, which neither handler reads.
                    FormsView_EvtClose(sender, null);
                }
                else if (mainView != null)
                {
                    MainView_EvtClose_View(sender, null);
                }
            }
            catch (Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Prepares Xamarin.Forms as GetView does, then builds a new MainView, wires its events to
        /// this class and returns it as a native view. Each call replaces mainView, so routing by
        /// challenge type reaches only the newest view.
        /// </summary>
        [Java.Interop.Export("getOnlineWelveTraChallengeView")]
        public Android.Views.View GetOnlineWelveTraChallengeView(Android.App.Activity context, int left, int top, int width, int height, Android.OS.Bundle bundle)
        {
            if (!Xamarin.Forms.Forms.IsInitialized)
            {
                Xamarin.Forms.Forms.Init((Android.Content.Context)context, null);
            }

            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            new SfGaugeRenderer();
            new SfChartRenderer();
            new Syncfusion.SfAutoComplete.XForms.Droid.SfAutoCompleteRenderer();
            new Syncfusion.SfPicker.XForms.Droid.SfPickerRenderer();
            FormsWebViewRenderer.Initialize();
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(context, bundle);

            DependencyService.Register<FileStore>();
            DependencyService.Register<Share>();
            DependencyService.Register<ImageResizer>();
            DependencyService.Register<MobilePermission>();
            DependencyService.Register<PhotoLibrary>();
            DependencyService.Register<ConnectionService>();
            DependencyService.Register<Localize>();
            TextUtils.Init();
            ImageResizer.Init();
            MobilePermission.Init();
            RenvoVio.X.Base.Network.ServerLoger.Init();

            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsForceJoin = false;
            SetInterfaceSettings(RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsKgUnit,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsCmUnit,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsLanguage,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryAPI,
                                                                "1111",
                                                                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().AppVersion,
                                                                RenvoVio.X.Base.Interface.Settings.GeneralSettingsLogServerAPI);

            mainView = new MainView();
            // Pages the view opens go to MyActivity through FormsView_EvtShowPage, and its close
            // shuts MyActivity through MainView_EvtClose_View.
            mainView.evtShowPage += FormsView_EvtShowPage;
            mainView.evtClose += MainView_EvtClose_View;
            mainView.evtMessageBox += FormsView_EvtMessageBox;
            // The second message box reports the chosen button back to the view through
            // MessageBox_Clicked, while evtMessageBox shows buttons that only dismiss.
            mainView.evtMessageBox2 += (sender, strTitle, strMent, strButtonName) =>
            {
                MainView_EvtMessageBox2(sender, strTitle, strMent, strButtonName);
            };
            mainView.evtCheckMissionContinue += (strTitle, strMent, strButtonName) =>
            {
                MainView_evtCheckMissionContinue(strTitle, strMent, strButtonName);
            };
            // Interrupt and timeline events carry a string array whose first element is a landing
            // code. Both end in SetChallengeLanding with the current CUID, B2BCode and challenge
            // ID.
            mainView.evtInturruptMessage += MainView_EvtInturruptMessage;
            mainView.evtTimeLineLanding += MainView_EvtTimeLineLanding;
            mainView.evtCameraActionSheet += MainView_EvtCameraActionSheet;
            mainView.EvtDeletePhotoActionSheet += MainView_EvtDeletePhotoActionSheet;
            // Laid out at the host's rectangle before rendering, as in GetView.
            mainView.Layout(new Rectangle(left, top, width, height));
            System.Console.WriteLine("WELVETRA Xamarin - GetOnlineWelveTraChallengeView() : mainView");
            var renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(mainView, context);

            // 로그파일 보내기
            ClsCSVLog.ReadCSVLogAndSendserver();

            // Closing from MyActivity sends a close broadcast to the host through
            // MyActivity_EvtCloseView.
            MyActivity.EvtCloseView += MyActivity_EvtCloseView;
            // The back key on MainView's pages (a MainPage's close unhooks it): unhooked first, so a
            // second call does not add it twice.
            MyActivity.EvtClosePage -= MyActivity_EvtClosePage;
            MyActivity.EvtClosePage += MyActivity_EvtClosePage;

            return renderer.View;
        }

        private void MainView_EvtDeletePhotoActionSheet(object sender, string[] e)
        {
            

        }

        /// <summary>
        /// Closes the mainPage flow at once on the calling thread, unlike MainPage_EvtClose, which
        /// posts the work to the main thread. Clearing mContentPage and ChallengePageName lets the
        /// next ShowMainPage or FormsView_EvtShowPage start MyActivity again.
        /// </summary>
        [Java.Interop.Export("closeMyActivity")]
        public void CloseMyActivity()
        {
            System.Console.WriteLine("WELVETRA Xamarin - CloseMyActivity()");
            if (mainPage != null)
            {
                mainPage.Dispose();
                mainPage = null;
            }
            // After this, the back key no longer reaches this class until ShowMainPage or
            // GetOnlineWelveTraChallengeView hooks it again.
            MyActivity.EvtClosePage -= MyActivity_EvtClosePage;
            MyActivity.Close();
            MyActivity.mContentPage = null;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = "";
        }

        /// <summary>
        /// Creates mainPage once and wires its events. It starts MyActivity only when no content
        /// page is held and the current page name differs. Calling it again while the page is open
        /// does nothing. The lambda handler and the MyActivity.EvtClosePage subscription are added
        /// only on creation, so a reused page never gets them twice; the subscription is unhooked
        /// first, as getOnlineWelveTraChallengeView may have added it already.
        /// </summary>
        [Java.Interop.Export("showMainPage")]
        public void ShowMainPage()
        {
            

            if (mainPage == null)
            {
                mainPage = new MainPage();
                mainPage.EvtClose += MainPage_EvtClose;
                mainPage.evtMessageBox += FormsView_EvtMessageBox;
                mainPage.evtCheckMissionContinue += (strTitle, strMent, strButtonName) =>
                {
                    MainView_evtCheckMissionContinue(strTitle, strMent, strButtonName);
                };

                mainPage.evtInturruptMessage += MainView_EvtInturruptMessage;
                mainPage.evtTimeLineLanding += MainView_EvtTimeLineLanding;
                mainPage.evtCameraActionSheet += MainView_EvtCameraActionSheet;
                mainPage.EvtDeletePhotoActionSheet += MainView_EvtDeletePhotoActionSheet;
                mainPage.EvtTabClick += MainPage_EvtTabClick;
                MyActivity.EvtClosePage -= MyActivity_EvtClosePage;
                MyActivity.EvtClosePage += MyActivity_EvtClosePage;
                System.Console.WriteLine("WELVETRA Xamarin - ShowMainPage() : New");
            }

            // Both checks must pass: MyActivity holds no content page, and the current page name
            // differs. For example, after CloseMyActivity both are cleared and the activity
            // starts; a second call while it is open fails the first check and does nothing.
            if (GetCheckContentPage() == false && RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName != mainPage.GetType().Name)
            {
                // Recorded before the activity starts. FormsView_EvtShowPage compares against this
                // name, so a page of the same type is not opened on top.
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = mainPage.GetType().Name;
                MyActivity.mContentPage = mainPage;

                // Only the page's type name goes into the intent, as Tag; the page object itself
                // is placed in the static MyActivity.mContentPage.
                using (var intent = new Intent(mContext, typeof(MyActivity)))
                {
                    intent.PutExtra("Tag", mainPage.GetType().Name);
                    mContext.StartActivity(intent);
                }
                System.Console.WriteLine("WELVETRA Xamarin - ShowMainPage()");
            }            
        }

        /// <summary>
        /// Starts the pre-survey flow of PreServey from the guide landing's JSON
        /// (ChallengeGuideLandingData). Its pages open in MyActivity as MainView's pages do, and each
        /// close shuts MyActivity as MainView's close does.
        /// </summary>
        [Java.Interop.Export("showPreServey")]
        public void ShowPreServey(string strData)
        {
            // The pre-survey object is local and is not kept in a field of this class.
            PreServey preServey = new PreServey();
            preServey.EvtShowPage += FormsView_EvtShowPage;
            preServey.EvtClose += MainView_EvtClose_View;
            preServey.InitData(strData);
        }

        /// <summary>
        /// Reports whether MyActivity currently holds a content page. If reading it throws, the
        /// error is sent to the server log and false is returned.
        /// </summary>
        [Java.Interop.Export("getCheckContentPage")]
        public bool GetCheckContentPage()
        {
            bool bRet = false;
            try
            {
                if (MyActivity.mContentPage != null)
                {
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }
            catch(Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", "" + ex.ToString(), "", "", "appdebug");
            }
            System.Console.WriteLine("WELVETRA Xamarin - GetCheckContentPage() " + bRet);
            
            return bRet;
        }

        /// <summary>
        /// Handles a tab tap in mainPage. The page is closed and the host gets a close broadcast
        /// carrying the tapped tab index as Data, so the host can switch to that tab. During a
        /// load, only the tab whose TabInfo entry is "CHALLENGE" may get through. This blocks the
        /// page reload loop that the Continue button can cause.
        /// </summary>
        private void MainPage_EvtTabClick(object sender, int e)
        {
            // 로딩 중 화면 변경은 막음 (Continue 버튼 눌려 페이지 리로드 중 - 페이지 루프 버그)
            // 완벽하지는 않다 - 각 페이지나 뷰모델에서 한번 더 잡아줄 필요 있음
            
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - MainPage_EvtTabClick() Tab : " + e);

                // The tab index from the page is matched against the position of "CHALLENGE" in the
                // ';'-split TabInfo. For example, with TabInfo "HOME;CHALLENGE;MY", index 1 is the
                // default tab. The string must match exactly, including its spelling.
                bool isDefaultTab = false;
                if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().TabInfo != null && RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().TabInfo.Length > 0)
                {
                    for (int i = 0; i < RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().TabInfo.Length; i++)
                    {
                        if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().TabInfo[i].Equals("CHALLENGE") && e == i)
                        {
                            isDefaultTab = true;
                            break;
                        }
                    }
                }

                // Example with TabInfo "HOME;CHALLENGE;MY" while loading: tapping tab 0 or 2
                // returns here, and tapping tab 1 passes. With TabInfo unset, no tab counts as the
                // default, so every tap is blocked while loading.
                if (!isDefaultTab && m_bIsLoading == true)
                {
                    System.Console.WriteLine("WELVETRA Xamarin - MainPage_EvtTabClick() Isloading()");
                    return;
                }
                // Each tap that passes marks loading, and only the LOADEDMAINVIEW landing clears
                // it; until then, later taps on other tabs are dropped.
                m_bIsLoading = true;

                ChallengeLandingModel challengeLandingModel = new ChallengeLandingModel();
                challengeLandingModel.strLandingCode = LANDING_CODE_CHALLENGE_CLOSE;
                // The index is sent as text; for example, tab 2 becomes Data "2".
                challengeLandingModel.strData = e.ToString();

                // The page is closed first, with disposal posted to the main thread, and the
                // broadcast follows.
                if(mainPage != null)
                {
                    MainPage_EvtClose(null, null);
                }
                PostBroadCastData(challengeLandingModel);
            }
            catch(Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Lets the host close mainPage through the same deferred path as the page's own close
        /// event; it does nothing when no page exists.
        /// </summary>
        [Java.Interop.Export("closeMainPage")]
        public void CloseMainPage()
        {
            if (mainPage != null)
            {
                MainPage_EvtClose(null, null);
            }
        }

        /// <summary>
        /// Only mainPage shows the badge; with only mainView present, the call has no effect.
        /// Exceptions are sent to the server log.
        /// </summary>
        [Java.Interop.Export("setBadgeImageON")]
        public void SetBadgeImageON(Boolean bIsOn)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin : 1 SetBadgeImageON()" + bIsOn);
                if (mainPage != null)
                {
                    mainPage.SetBadgeImageON(bIsOn);
                }
            }
            catch(Exception ex)
            {
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Routes to the view for ONLINEINBODY_CHALLENGE and to the page for other types. When the
        /// matching object is null, the call is dropped even if the other one exists.
        /// </summary>
        [Java.Interop.Export("refreshChallenge")]
        public void RefreshChallenge()
        {
            System.Console.WriteLine("WELVETRA Xamarin : RefreshChallenge() - Android");
            if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
            {
                if (mainView != null)
                {
                    mainView.RefreshChallenge();
                }
            }
            else
            {
                if (mainPage != null)
                {
                    mainPage.RefreshChallenge();
                }
            }
        }

        /// <summary>
        /// Same routing as RefreshChallenge, calling reloadChallengeMainDash instead.
        /// </summary>
        [Java.Interop.Export("reloadChallengeMainDash")]
        public void ReloadChallengeMainDash()
        {
            if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
            {
                if (mainView != null)
                {
                    mainView.reloadChallengeMainDash();
                }
            }
            else
            {
                if (mainPage != null)
                {
                    mainPage.reloadChallengeMainDash();
                }
            }
            
        }

        /// <summary>
        /// The event's array is passed unchanged to ShowCameraActionSheet, which sets the layout of
        /// its elements.
        /// </summary>
        private void MainView_EvtCameraActionSheet(object sender, string[] e)
        {
            ShowCameraActionSheet(e);
        }

        /// <summary>
        /// Shows a two-button dialog that cannot be dismissed with back or an outside tap. At least
        /// two button names are required, since index 1 is read without a length check. The
        /// positive button calls goMissionLibrary through OKAction, and the negative one only
        /// closes the dialog.
        /// </summary>
        private void MainView_evtCheckMissionContinue(string strTitle, string strMent, params string[] strButtonName)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(mContext);
            builder.SetTitle(strTitle);
            builder.SetMessage(strMent);
            builder.SetPositiveButton(strButtonName[0], OKAction);
            builder.SetNegativeButton(strButtonName[1], CancelAction);
            builder.SetCancelable(false);

            Android.App.Dialog dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Routed by challenge type like the other callbacks; nothing happens when the matching
        /// view or page is gone.
        /// </summary>
        void OKAction(object sender, DialogClickEventArgs e)
        {
            if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
            {
                if (mainView != null)
                {
                    mainView.goMissionLibrary();
                }
            }
            else
            {                
                if (mainPage != null)
                {
                    mainPage.goMissionLibrary();
                }
            }
        }

        void CancelAction(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Turns a timeline event into landing arguments. The first element is the landing code;
        /// the second, when present, goes into one slot chosen by that code. For example,
        /// ["CHALL_REPORT", "3"] sets strReportWeek to "3", ["CHALL_MS_DIARY", "m1"] sets
        /// strMissionID, and ["CHALL_GUIDE", "x"] sets strLandingData. The array must not be null.
        /// </summary>
        private void MainView_EvtTimeLineLanding(object sender, string[] e)
        {
            string strLandingCode = "";
            string strMissionID = "";
            string strMissionDate = "";
            string strBadgeID = "";
            string strReportWeek = "";
            string strLandingData = "";

            // An empty array leaves the code as "". That matches no case but is not in the reload
            // exclusion list either, so SetChallengeLandingNoChangeID still reloads the dashboard
            // when a challenge ID is set.
            if ((e.Length > 0))
            {
                strLandingCode = e[0];

                if ((e.Length > 1))
                {
                    if (strLandingCode.Equals(LANDING_CODE_CHALLENGE_BADGE_GAIN))
                    {
                        strBadgeID = e[1];
                    }
                    else if (strLandingCode.Equals(LANDING_CODE_CHALLENGE_REPORT))
                    {
                        strReportWeek = e[1];
                    }
                    else if (strLandingCode.Equals(LANDING_CODE_HEALTHREPORT))
                    {
                        // The health report date travels in strMissionDate; the HEALTHREPORT case
                        // later copies it into Data for the broadcast.
                        strMissionDate = e[1];
                    }
                    else if(strLandingCode.Equals(LANDING_CODE_CHALLENGE_MISSION_CARD) || strLandingCode.Equals(LANDING_CODE_CHALLENGE_MISSION_TODAY) 
                        || strLandingCode.Equals(LANDING_CODE_CHALLENGE_MISSION_LIBRARY) || strLandingCode.Equals(LANDING_CODE_CHALLENGE_MISSION_CARD_BOTTOM)
                        || strLandingCode.Equals(LANDING_CODE_CHALLENGE_MISSION_DIARY) || strLandingCode.Equals(LANDING_CODE_CHALLENGE_MISSION_LIBRARY_ADD))
                    {
                        strMissionID = e[1];                                             
                    }
                    else
                    {
                        strLandingData = e[1];
                    }
                }
            }
            // Identity values are taken from the stored settings, so SetChallengeLanding writes
            // the same CUID and challenge ID back.
            SetChallengeLanding(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID, RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().B2BCode,
                                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID, strLandingCode,
                                strMissionID, strMissionDate, strBadgeID, strReportWeek, strLandingData);
        }

        /// <summary>
        /// Except for the MARKETING code, the passed CUID and challenge ID replace the stored ones
        /// before dispatch; MARKETING keeps the current identity. strLandingCode must not be null,
        /// since Equals is called on it.
        /// </summary>
        [Java.Interop.Export("setChallengeLanding")]
        public void SetChallengeLanding(
            string strCUID,
            string strB2BCode,
            string strChallengeID,
            string strLandingCode,
            string strMissionID,
            string strMissionDate,
            string strBadgeID,
            string strReportWeek,
            string strLandingData)
        {
            if (!strLandingCode.Equals(LANDING_CODE_CHALLENGE_MARKETING))
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID = strCUID;
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID = strChallengeID;
            }
            System.Console.WriteLine("WELVETRA Xamarin - SetChallengeLanding() : " + strLandingCode);
            SetChallengeLandingNoChangeID(strCUID, strB2BCode, strChallengeID, strLandingCode, strMissionID, strMissionDate, strBadgeID, strReportWeek, strLandingData);
        }

        /// <summary>
        /// Central dispatcher: it sets IsChallengeUser from the challenge ID, may reload the
        /// dashboard, then acts on the landing code by calling the active view or page or by
        /// broadcasting to the host. Unlike SetChallengeLanding, it leaves the stored CUID and
        /// challenge ID alone, although the MAIN case can still overwrite them from its JSON.
        /// </summary>
        [Java.Interop.Export("setChallengeLandingNoChangeID")]
        public void SetChallengeLandingNoChangeID(
            string strCUID,
            string strB2BCode,
            string strChallengeID,
            string strLandingCode,
            string strMissionID,
            string strMissionDate,
            string strBadgeID,
            string strReportWeek,
            string strLandingData)
        {
            // Starts false and becomes true only with a non-empty ID; the JOIN case later sets it
            // false again, and MAIN sets it true.
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUser = false;

            if (!string.IsNullOrEmpty(strChallengeID))
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUser = true;
                // Codes outside this list trigger a dashboard reload before their own case runs.
                // For example, CHALL_MS_CARD with ID "7" reloads and then opens the mission
                // detail, while CHALL_NOTI with the same ID skips the reload and is only
                // broadcast. Every listed code is either handled by broadcast or, for MAIN,
                // reloads in its own case.
                if(!strLandingCode.Equals(LANDING_CODE_CHALLENGE_SELECT_COMPLETE) && !strLandingCode.Equals(LANDING_CODE_CHALLENGE_SET_ISNOTVIEW_RULE)
                    && !strLandingCode.Equals(LANDING_CODE_CAMERA_TAKEPHOTO) && !strLandingCode.Equals(LANDING_CODE_ONINCHALL_TAKEPHOTO)
                    && !strLandingCode.Equals(LANDING_CODE_CHALLENGE_PROFILE_CHANGE) && !strLandingCode.Equals(LANDING_CODE_CHALLENGE_LOADINGMAINVIEW) 
                    && !strLandingCode.Equals(LANDING_CODE_CHALLENGE_LOADEDMAINVIEW)
                    && !strLandingCode.Equals(LANDING_CODE_CHALLENGE_NOTI) && !strLandingCode.Equals(LANDING_CODE_CHALLENGE_MAIN)
                    && !strLandingCode.Equals(LANDING_CODE_CURRICULUM_WEBVIEW) && !strLandingCode.Equals(LANDING_CODE_DIETTAB) && !strLandingCode.Equals(LANDING_CODE_WRITE_REVIEW)
                    && !strLandingCode.Equals(LANDING_CODE_SHARING_TEXT) && !strLandingCode.Equals(LANDING_CODE_ONINCHALL_CLOSE))
                {
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.reloadChallengeMainDash();

                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.reloadChallengeMainDash();
                        }
                    }
                }
            }
            System.Console.WriteLine("WELVETRA Xamarin - SetChallengeLandingNoChangeID" + " => LandingCode = " + strLandingCode + ", LandingData = " + strLandingData 
                                        + ", CUID = " + strCUID + ", ChallengeID = " + strChallengeID);
            // The model carries every argument, and its strData is the landing data; some cases
            // below overwrite strData or add the challenge name before broadcasting.
            ChallengeLandingModel challengeLandingModel = new ChallengeLandingModel();
            challengeLandingModel.strCUID = strCUID;
            challengeLandingModel.strB2BCode = strB2BCode;
            challengeLandingModel.strChallengeID = strChallengeID;
            challengeLandingModel.strLandingCode = strLandingCode;
            
            challengeLandingModel.strMissionID = strMissionID;
            challengeLandingModel.strMissionDate = strMissionDate;
            challengeLandingModel.strBadgeID = strBadgeID;
            challengeLandingModel.strReportWeek = strReportWeek;
            challengeLandingModel.strData = strLandingData;

            // Most cases follow one pattern: mainView for ONLINEINBODY_CHALLENGE, mainPage
            // otherwise, silently skipping a null target. Broadcast cases send the model to the
            // host instead.
            switch (strLandingCode)
            {
                // Joining clears IsChallengeUser again, overriding the value set from the
                // challenge ID above, before calling ChangeChallengeView_Clicked.
                case LANDING_CODE_CHALLENGE_JOIN:
     
                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUser = false;

                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        System.Console.WriteLine("WELVETRA Xamarin - SetChallengeLandingNoChangeID(mainView) ");
                        if (mainView != null)
                        {
                            mainView.ChangeChallengeView_Clicked(null, null);
                        }
                    }
                    else
                    {
                        System.Console.WriteLine("WELVETRA Xamarin - SetChallengeLandingNoChangeID(mainPage) ");
                        if (mainPage != null)
                        {
                            mainPage.ChangeChallengeView_Clicked(null, null);
                        }
                    }
                    break;

                // IsForceJoin stays true after this. It goes back to false only when GetView or
                // GetOnlineWelveTraChallengeView runs again.
                case LANDING_CODE_CHALLENGE_FORCE_JOIN:

                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsForceJoin = true;

                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ChangeChallengeView_Clicked(null, null);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ChangeChallengeView_Clicked(null, null);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_PROFILE:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ShowChallengeProfilePage(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ShowChallengeProfilePage(challengeLandingModel);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_GUIDE:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ChangeGuideViewLanding(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ChangeGuideViewLanding(challengeLandingModel);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_SELECT:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ChangeChallengeViewLanding(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ChangeChallengeViewLanding(challengeLandingModel);
                        }
                    }
                    break;

                // Marketing marks a forced join and closes the current page through
                // FormsView_EvtClose, then passes the model to ChangeChallengeViewLanding.
                // SetChallengeLanding left the stored identity unchanged for this code.
                case LANDING_CODE_CHALLENGE_MARKETING:
                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsForceJoin = true;

                    System.Console.WriteLine("WELVETRA Xamarin - LANDING_CODE_CHALLENGE_MARKETING -> FormsView_EvtClose ");
                    FormsView_EvtClose(null, null);
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ChangeChallengeViewLanding(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ChangeChallengeViewLanding(challengeLandingModel);
                        }
                    }
                    break;

                // A non-empty Data is parsed as JSON into ChallengeInfoModel, and its type, ID and
                // CUID replace the stored ones before the reload. Because the type is read
                // afterwards, a JSON type of ONLINEINBODY_CHALLENGE reloads mainView even if a
                // page was active. Malformed JSON throws out of this method.
                case LANDING_CODE_CHALLENGE_MAIN:

                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUser = true;
                    if (challengeLandingModel.strData != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                    {
                        string strjson = challengeLandingModel.strData;
                        ChallengeInfoModel model = (ChallengeInfoModel)Newtonsoft.Json.JsonConvert.DeserializeObject(strjson, typeof(ChallengeInfoModel));

                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode = model.ChallengeTypeCode;
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID = model.ChallengeID;
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID = model.CUID;
                    }

                    
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.reloadChallengeMainDash();

                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.reloadChallengeMainDash();
                        }
                    }

                    break;

                // The work is posted to the main thread, and the challenge type is read when the
                // lambda runs, not when this case is reached.
                case LANDING_CODE_CHALLENGE_BODY_COMPOSITION:

                    System.Console.WriteLine("WELVETRA Xamarin - LANDING_CODE_CHALLENGE_BODY_COMPOSITION -> FormsView_EvtClose ");
                    Device.BeginInvokeOnMainThread(() => 
                    {
                        if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                        {
                            if (mainView != null)
                            {
                                mainView.AddViewWelveTra_Clicked(null, 0);
                            }
                        }
                        else
                        {
                            if (mainPage != null)
                            {
                                mainPage.AddViewWelveTra_Clicked(null, 0);
                            }
                        }
                    });
                    
                    break;

                // The plain mission card calls DetailMissionPage without closing anything; the
                // BOTTOM variant below closes the current page first.
                case LANDING_CODE_CHALLENGE_MISSION_CARD:

                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.DetailMissionPage(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.DetailMissionPage(challengeLandingModel);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_MISSION_CARD_BOTTOM:

                    System.Console.WriteLine("WELVETRA Xamarin - LANDING_CODE_CHALLENGE_MISSION_CARD_BOTTOM -> FormsView_EvtClose ");
                    FormsView_EvtClose(null, null);
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.DetailMissionPage(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.DetailMissionPage(challengeLandingModel);
                        }
                    }
                    break;

                // TODAY and LIBRARY both close the current page and call AddViewMission; only the
                // landing code inside the model tells them apart.
                case LANDING_CODE_CHALLENGE_MISSION_TODAY:

                    System.Console.WriteLine("WELVETRA Xamarin - LANDING_CODE_CHALLENGE_MISSION_TODAY -> FormsView_EvtClose ");
                    FormsView_EvtClose(null, null);
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.AddViewMission(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.AddViewMission(challengeLandingModel);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_MISSION_LIBRARY:

                    System.Console.WriteLine("WELVETRA Xamarin - LANDING_CODE_CHALLENGE_MISSION_LIBRARY -> FormsView_EvtClose ");
                    FormsView_EvtClose(null, null);
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.AddViewMission(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.AddViewMission(challengeLandingModel);
                        }
                    }
                    break;

                // LIBRARY_ADD and DIARY also close first, then call MissionLibraryDetailPage or
                // MissionDiaryPage with the model.
                case LANDING_CODE_CHALLENGE_MISSION_LIBRARY_ADD:

                    System.Console.WriteLine("WELVETRA Xamarin - LANDING_CODE_CHALLENGE_MISSION_LIBRARY_ADD -> FormsView_EvtClose ");
                    FormsView_EvtClose(null, null);
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.MissionLibraryDetailPage(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.MissionLibraryDetailPage(challengeLandingModel);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_MISSION_DIARY:

                    System.Console.WriteLine("WELVETRA Xamarin - LANDING_CODE_CHALLENGE_MISSION_DIARY -> FormsView_EvtClose ");
                    FormsView_EvtClose(null, null);
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.MissionDiaryPage(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.MissionDiaryPage(challengeLandingModel);
                        }
                    }
                    break;

                // The badge ID comes from strBadgeID, which MainView_EvtTimeLineLanding fills from
                // the event's second element.
                case LANDING_CODE_CHALLENGE_BADGE_GAIN:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ShowBadgeDetail(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ShowBadgeDetail(challengeLandingModel);
                        }
                    }
                    break;

                // The profile badge landing calls the same ShowChallengeProfilePage as CHALL_PRF;
                // only the model's landing code differs.
                case LANDING_CODE_CHALLENGE_PROFILE_BADGE:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ShowChallengeProfilePage(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ShowChallengeProfilePage(challengeLandingModel);
                        }
                    }
                    break;

                // The week to show travels in the model's strReportWeek.
                case LANDING_CODE_CHALLENGE_REPORT:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ViewReport(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ViewReport(challengeLandingModel);
                        }
                    }
                    break;
                    
                // PostBroadCastData sends no date extra, so the date is moved into Data; a date
                // passed as strMissionDate reaches the host as the Data extra.
                case LANDING_CODE_HEALTHREPORT:

                    challengeLandingModel.strData = challengeLandingModel.strMissionDate;
                    PostBroadCastData(challengeLandingModel);  // landing에서 감지
                    break;

                // The challenge title stored by SetInterfaceChallengeInfo goes out as
                // ChallengeName, and strMissionID as Data. From MainView_EvtInturruptMessage the
                // event's second element fills strMissionID, so it reaches Data. From
                // MainView_EvtTimeLineLanding it fills only strLandingData, so Data is left out.
                case LANDING_CODE_CHALLENGE_SELECT_COMPLETE:

                    challengeLandingModel.strChallengeName = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTitle;
                    challengeLandingModel.strData = strMissionID;
                    PostBroadCastData(challengeLandingModel); // landing에서 감지
                    break;

                // Same as above without the name: strMissionID becomes the Data extra.
                case LANDING_CODE_CHALLENGE_SET_ISNOTVIEW_RULE:

                    challengeLandingModel.strData = strMissionID;
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_CHALLENGE_INFO:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ShowChallengeInfoPage(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ShowChallengeInfoPage(challengeLandingModel);
                        }
                    }
                    break;

                // IsChargedIntro is set here and is not cleared anywhere in this class.
                case LANDING_CODE_CHALLENGE_CHARGED:
                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChargedIntro = true;

                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.ChangeChallengeViewLanding(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.ChangeChallengeViewLanding(challengeLandingModel);
                        }
                    }
                    break;

                // WELVETRA_CHANGE and MSCHECKBOX_LANDING below call the same
                // WelveTraChangeViewLanding; only the model's landing code differs.
                case LANDING_CODE_CHALLENGE_WELVETRA_CHANGE:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.WelveTraChangeViewLanding(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.WelveTraChangeViewLanding(challengeLandingModel);
                        }
                    }
                    break;

                // Photo requests are only broadcast; no view or page is called here.
                case LANDING_CODE_CAMERA_TAKEPHOTO:
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_ONINCHALL_TAKEPHOTO:
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_CHALLENGE_MSCHECKBOX_LANDING:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.WelveTraChangeViewLanding(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.WelveTraChangeViewLanding(challengeLandingModel);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_MSCHECKBOX_WEBVIEW:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.MissionCertificateCheckboxWebview(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.MissionCertificateCheckboxWebview(challengeLandingModel);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_MSCERTIFICATERULE:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.GoMissionCertificateRulePage(challengeLandingModel);
                        }
                    }
                    else
                    {
                        if (mainPage != null)
                        {
                            mainPage.GoMissionCertificateRulePage(challengeLandingModel);
                        }
                    }
                    break;

                case LANDING_CODE_CHALLENGE_PROFILE_CHANGE:
                    PostBroadCastData(challengeLandingModel);
                    break;

                // Marks loading so that MainPage_EvtTabClick drops taps on tabs other than
                // CHALLENGE until LOADEDMAINVIEW clears the flag.
                case LANDING_CODE_CHALLENGE_LOADINGMAINVIEW:
                    m_bIsLoading = true;
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_CHALLENGE_LOADEDMAINVIEW:
                    m_bIsLoading = false;
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_CHALLENGE_NOTI:
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_CHALLENGE_CLOSE:
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_CHALLENGE_PAGE_OPEN:
                    PostBroadCastData(challengeLandingModel);
                    break;

                // Only the ONLINEINBODY_CHALLENGE view handles this code; for other types it is
                // ignored. The raw landing data is passed, not the model.
                case LANDING_CODE_ONINCHALL_APPLY:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        if (mainView != null)
                        {
                            mainView.GoApplyPage(strLandingData);
                        }
                    }
                    break;

                // Broadcast only for ONLINEINBODY_CHALLENGE; other types drop it. Since the code
                // is in the reload exclusion list, no reload happens either.
                case LANDING_CODE_ONINCHALL_CLOSE:
                    if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                    {
                        PostBroadCastData(challengeLandingModel);
                    }
                    break;

                case LANDING_CODE_CURRICULUM_WEBVIEW:
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_DIETTAB:
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_WRITE_REVIEW:
                    PostBroadCastData(challengeLandingModel);
                    break;

                case LANDING_CODE_SHARING_TEXT:
                    PostBroadCastData(challengeLandingModel);
                    break;

                // Unknown codes end here; a reload may already have happened above if a challenge
                // ID was set.
                default:
                    break;
            }
        }

        /// <summary>
        /// Forwards to mainPage only; with no page, or if the page throws, the call does nothing.
        /// </summary>
        [Java.Interop.Export("setChallengeInfoWebview")]
        public void SetChallengeInfoWebview(
            string strData)
        {
            try
            {
                if (mainPage != null)
                {
                    mainPage.SetChallengeInfoWebview(strData);
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Sends the model to the host as an in-process local broadcast. Extras are added only for
        /// non-empty fields, so a receiver sees a missing extra rather than an empty string.
        /// strMissionID, strMissionDate, strBadgeID, strReportWeek and strB2BCode are never sent,
        /// which is why some cases copy a value into strData first. The extra names, RendingCode
        /// included, must match the receiver exactly.
        /// </summary>
        private void PostBroadCastData(ChallengeLandingModel challengeLandingModel)
        {
            using (var intent = new Intent(BROADCAST_ONLINEINBODYCHALLENGE))
            {
                if (challengeLandingModel != null)
                {
                    if (!string.IsNullOrEmpty(challengeLandingModel.strCUID))
                    {
                        intent.PutExtra("CUID", challengeLandingModel.strCUID);
                    }

                    if (!string.IsNullOrEmpty(challengeLandingModel.strChallengeID))
                    {
                        intent.PutExtra("ChallengeID", challengeLandingModel.strChallengeID);
                    }

                    if (!string.IsNullOrEmpty(challengeLandingModel.strLandingCode))
                    {
                        intent.PutExtra("RendingCode", challengeLandingModel.strLandingCode);
                    }

                    if (!string.IsNullOrEmpty(challengeLandingModel.strChallengeName))
                    {
                        intent.PutExtra("ChallengeName", challengeLandingModel.strChallengeName);
                    }

                    if (!string.IsNullOrEmpty(challengeLandingModel.strData))
                    {
                        intent.PutExtra("Data", challengeLandingModel.strData);
                    }
                    
                }
                // Delivered through the LocalBroadcastManager of mContext, so only receivers
                // registered with that manager in this process get it.
                LocalBroadcastManager.GetInstance(mContext).SendBroadcast(intent);
                System.Console.WriteLine("WELVETRA Xamarin - PostBroadCastData() RendingCode : " + challengeLandingModel.strLandingCode);
            }
        }

        /// <summary>
        /// Shows a dialog whose buttons only dismiss it. The first name is the positive button and
        /// the second the negative one; further names are ignored, and an empty array gives a
        /// dialog with no buttons. Nothing is shown when mContext or the array is null, and any
        /// exception is only printed.
        /// </summary>
        void FormsView_EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            try
            {
                if (mContext == null || strButtonName == null)
                {
                    return;
                }

                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(mContext);
                if (alert != null)
                {
                    alert.SetTitle(strTitle);
                    alert.SetMessage(strMent);

                    if (strButtonName.Length >= 2)
                    {
                        alert.SetPositiveButton(strButtonName[0], (senderAlert, args) =>
                        {
                        });

                        alert.SetNegativeButton(strButtonName[1], (senderAlert, args) =>
                        {
                        });
                    }
                    else if (strButtonName.Length == 1)
                    {
                        alert.SetPositiveButton(strButtonName[0], (senderAlert, args) =>
                        {
                        });
                    }
                    Android.App.Dialog dialog = alert.Create();
                    dialog.Show();
                }
            }
            catch
            {
                System.Console.WriteLine("WELVETRA Xamarin - FormsView_EvtMessageBox catch ");
            }
        }

        /// <summary>
        /// Works like FormsView_EvtMessageBox, but the click goes back to the caller. The sender is
        /// kept in m_MessageBoxSender, and MessageBox_Clicked forwards it with the button's Which
        /// value: Android's BUTTON_POSITIVE is -1 and BUTTON_NEGATIVE is -2. A sender equal to
        /// mContext is ignored.
        /// </summary>
        void MainView_EvtMessageBox2(object sender, string strTitle, string strMent, params string[] strButtonName)
        {
            try
            {
                if (mContext == null || mContext == sender || strButtonName == null)
                {
                    return;
                }
                m_MessageBoxSender = sender;

                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(mContext);
                if (alert != null)
                {
                    alert.SetTitle(strTitle);
                    alert.SetMessage(strMent);

                    if (strButtonName.Length >= 2)
                    {
                        alert.SetPositiveButton(strButtonName[0], MessageBox_Clicked);
                        alert.SetNegativeButton(strButtonName[1], MessageBox_Clicked);
                    }
                    else if (strButtonName.Length == 1)
                    {
                        alert.SetPositiveButton(strButtonName[0], MessageBox_Clicked);
                    }
                    Android.App.Dialog dialog = alert.Create();
                    dialog.Show();
                }
            }
            catch
            {
                System.Console.WriteLine("WELVETRA Xamarin - MainView_EvtMessageBox2 catch ");
            }
        }

        /// <summary>
        /// Routes the stored sender and the button value to the view or the page, chosen by
        /// challenge type.
        /// </summary>
        void MessageBox_Clicked(object sender, DialogClickEventArgs e)
        {
            if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
            {
                if (mainView != null)
                {
                    mainView.MessageBox_Clicked(m_MessageBoxSender, e.Which);
                }
            }
            else
            {
                if (mainPage != null)
                {
                    mainPage.MessageBox_Clicked(m_MessageBoxSender, e.Which);
                }
            }
        }

        /// <summary>
        /// Closes mainPage in two steps. The page name is cleared at once, while disposal,
        /// unhooking the back key, closing MyActivity and a generation-0 collection are posted to
        /// the main thread. The null check inside the lambda covers two closes queued before either
        /// runs.
        /// </summary>
        private void MainPage_EvtClose(object sender, EventArgs e)
        {
            if(mainPage == null)
            {
                return;
            }
            System.Console.WriteLine("WELVETRA Xamarin - MainPage_EvtClose() ");
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = "";
            Device.BeginInvokeOnMainThread(() =>
            {
                if(mainPage != null)
                {
                    mainPage.Dispose();
                    mainPage = null;
                }
                MyActivity.EvtClosePage -= MyActivity_EvtClosePage;
                MyActivity.Close();
                MyActivity.mContentPage = null;
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = "";
                GC.Collect(0);
            });
        }

        /// <summary>
        /// Closes MyActivity for a page opened from mainView and clears the page name, so a later
        /// FormsView_EvtShowPage opens again; mainView itself stays alive. Errors are only printed.
        /// </summary>
        private void MainView_EvtClose_View(object sender, ContentPage e)
        {
            System.Console.WriteLine("WELVETRA Xamarin - MainView_EvtClose_View() ");
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = "";
            try
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = "";
                MyActivity.Close();
            }
            catch
            {
                System.Console.WriteLine("WELVETRA Xamarin - MainView_EvtClose_View catch ");
            }
        }

        /// <summary>
        /// Closes the current page. For ONLINEINBODY_CHALLENGE it closes MyActivity when a mainView
        /// exists. For other types it pops the top modal page of mainPage when there is one, and
        /// otherwise sends the host a close broadcast without Data. The page name is cleared in
        /// every case, and errors are only printed.
        /// </summary>
        private void FormsView_EvtClose(object sender, ContentPage e)
        {
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = "";
            try
            {
                if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                {
                    if(mainView != null)
                    {
                        System.Console.WriteLine("WELVETRA Xamarin - FormsView_EvtClose(OnlineWelveTraChallenge) ");
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = "";
                        MyActivity.Close();
                    }
                }
                else
                {

                    if (mainPage != null && mainPage.Navigation != null && mainPage.Navigation.ModalStack != null)
                    {
                        // With modal pages open, only the top one is popped, without animation.
                        // The close broadcast with Data "0" is sent only when the stack then reads
                        // empty and no challenge ID is set.
                        if (mainPage.Navigation.ModalStack.Count > 0)
                        {
                            System.Console.WriteLine("WELVETRA Xamarin - FormsView_EvtClose true : ModalStack.Count = " + mainPage.Navigation.ModalStack.Count);
                            mainPage.Navigation.PopModalAsync(false);
                            if (mainPage.Navigation.ModalStack.Count < 1)
                            {
                                if (string.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID))
                                {
                                    System.Console.WriteLine("WELVETRA Xamarin - FormsView_EvtClose false : ModalStack.Count = " + mainPage.Navigation.ModalStack.Count);
                                    ChallengeLandingModel challengeLandingModel = new ChallengeLandingModel();
                                    challengeLandingModel.strLandingCode = LANDING_CODE_CHALLENGE_CLOSE;
                                    challengeLandingModel.strData = "0";
                                    PostBroadCastData(challengeLandingModel);
                                }
                                
                            }


                        }
                        else
                        {
                            System.Console.WriteLine("WELVETRA Xamarin - FormsView_EvtClose false : ModalStack.Count = " + mainPage.Navigation.ModalStack.Count);
                            // Xamarin Landing
                            ChallengeLandingModel challengeLandingModel = new ChallengeLandingModel();
                            challengeLandingModel.strLandingCode = LANDING_CODE_CHALLENGE_CLOSE;
                            PostBroadCastData(challengeLandingModel);
                        }
                    }
                    else
                    {
                        // With no mainPage or navigation available, the host still gets a close
                        // broadcast without Data.
                        System.Console.WriteLine("WELVETRA Xamarin - FormsView_EvtClose false ");
                        // Xamarin Landing
                        ChallengeLandingModel challengeLandingModel = new ChallengeLandingModel();
                        challengeLandingModel.strLandingCode = LANDING_CODE_CHALLENGE_CLOSE;
                        PostBroadCastData(challengeLandingModel);
                    }

                    // A generation-0 collection is posted to the main thread after the close.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        GC.Collect(0);
                    });
                }
            }
            catch
            {
                System.Console.WriteLine("WELVETRA Xamarin - FormsView_EvtClose catch ");
            }
        }

        /// <summary>
        /// Opens a page raised by mainView or the pre-survey in MyActivity, unless a page of the
        /// same type name is already current. A second request for the same page type is ignored
        /// until a close clears ChallengePageName. A full collection follows each start, and errors
        /// go to the Android log.
        /// </summary>
        void FormsView_EvtShowPage(object sender, ContentPage e)
        {
            try
            {
                if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName != e.GetType().Name)
                {
                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengePageName = e.GetType().Name;
                    MyActivity.mContentPage = e;

                    using (var intent = new Intent(mContext, typeof(MyActivity)))
                    {
                        intent.PutExtra("Tag", e.GetType().Name);
                        mContext.StartActivity(intent);
                    }
                    System.GC.Collect(System.GC.MaxGeneration);
                }
            }
            catch(Exception ex)
            {
                Android.Util.Log.Error("test", ex.ToString());
            }
        }

        /// <summary>
        /// Renders a Forms view into a native view. The layout params take the size truncated to
        /// ints, the Forms view is laid out to the size, and the native view is laid out at 0,0
        /// with the Forms view's WidthRequest and HeightRequest.
        /// </summary>
        Android.Views.View ConvertFormsToNative(Xamarin.Forms.View view, Rectangle size, Context context)
        {
            var renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(view, context);
            var nativeView = renderer.View;
            renderer.Tracker.UpdateLayout();
            var layoutParams = new ViewGroup.LayoutParams((int)size.Width, (int)size.Height);
            nativeView.LayoutParameters = layoutParams;

            view.Layout(size);
            nativeView.Layout(0, 0, (int)view.WidthRequest, (int)view.HeightRequest);
            return nativeView;
        }

        /// <summary>
        /// Returns a MainPage as a support fragment. The page created here is not stored in
        /// mainPage and has no events wired, so the routing, close and tab handling in this class
        /// never reach it.
        /// </summary>
        [Java.Interop.Export("getMyPageFragment")]
        public Android.Support.V4.App.Fragment GetMyPageFragment(Android.Content.Context context)
        {
            
            if (!Xamarin.Forms.Forms.IsInitialized)
            {
                Xamarin.Forms.Forms.Init(context, null);
            }
            MainPage page = new MainPage();

            return page.CreateSupportFragment(context);
        }

        /// <summary>
        /// Turns an interrupt event into a landing. The first element is the code, and the second
        /// is passed both as strMissionID and as landing data. For example, ["CHALL_MS_CARD", "55"]
        /// gives mission ID "55" and Data "55"; a one-element array passes empty strings. The array
        /// must not be null.
        /// </summary>
        private void MainView_EvtInturruptMessage(object sender, string[] e)
        {
            string strLandingCode = "";
            string strLandingData = "";

            if (e.Length > 0)
            {
                strLandingCode = e[0];
            }

            if (e.Length > 1)
            {
                strLandingData = e[1];
            }
            System.Console.WriteLine("WELVETRA Xamarin - MainView_EvtInturruptMessage" + " => LandingCode = " + strLandingCode + ", LandingData = " + strLandingData
                                        + ", CUID = " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID  + ", ChallengeID = " +  RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID);
            SetChallengeLanding(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID, RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().B2BCode,
                                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID, strLandingCode,
                                strLandingData, "", "", "", strLandingData);
        }

        /// <summary>
        /// Stores the argument in m_InturruptedEventCode only; the challenge title in the shared
        /// settings is not changed, and GetChallengeTitle returns this stored value.
        /// </summary>
        [Java.Interop.Export("setChallengeTitle")]
        public void SetChallengeTitle(string strInturruptedEventCode)
        {
            m_InturruptedEventCode = strInturruptedEventCode;
        }

        [Java.Interop.Export("getChallengeTitle")]
        public string GetChallengeTitle()
        {
            return m_InturruptedEventCode;
        }

        /// <summary>
        /// Not exported to Java; it acts on mainPage only and does nothing without one.
        /// </summary>
        public void goSelectChallengePage()
        {
            if (mainPage != null)
            {
                mainPage.ChangeChallengeView_Clicked(null, null);
            }
        }

        #region 사진 촬영 위한 공식 카메라 앱의 Result 값 전달
        /// <summary>
        /// Passes a captured image path to the active view or page, turning a null path into ""
        /// before the call. For one fixed CUID, a debug record with the challenge ID is sent to the
        /// server first. Exceptions are logged to the server, and a failed log is dropped.
        /// </summary>
        [Java.Interop.Export("setCapturedImage")]
        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID) && RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID.Equals("1006869"))
                {
                    System.Console.WriteLine("WELVETRA Xamarin : Send Log : SetCapturedImage, ChallengeID: " + RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID);
                    RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Challenge Test", "SetCapturedImage", RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID, "", "", "appdebug");
                }

                if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
                {
                    if (mainView != null)
                    {
                        if (string.IsNullOrEmpty(strPath))
                        {
                            strPath = "";
                        }
                        mainView.SetCapturedImage(strLandingData, strPath);

                    }
                }
                else
                {
                    if (mainPage != null)
                    {
                        if (string.IsNullOrEmpty(strPath))
                        {
                            strPath = "";
                        }
                        mainPage.SetCapturedImage(strLandingData, strPath);
                    }
                }

            }
            catch (Exception ex)
            {
                try
                {
                    RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
                catch
                {
                }
            }
        }
        #endregion 사진 촬영 위한 공식 카메라 앱의 Result 값 전달

        /// <summary>
        /// Builds an action sheet from the array: element 0 is the title, element 1 the cancel
        /// button, and elements from 2 on the list items. For example, ["Photo", "Cancel",
        /// "Camera", "Album"] lists Camera and Album under a Cancel button. Nothing is shown for a
        /// null or empty array.
        /// </summary>
        public void ShowCameraActionSheet(string[] e)
        {
            if (e == null)
            {
                return;
            }
            if (e.Length > 0)
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(mContext);

                builder.SetTitle(e[0]);

                if (e.Length > 2)
                {
                    // Copies elements 2 onward, so a three-element array gives a one-item list.
                    string[] arrString = new string[e.Length - 2];

                    for (int i = 2, j = 0; i < e.Length; i++, j++)
                    {
                        arrString[j] = e[i];
                    }
                    builder.SetItems(arrString, ActionSheet_Clicked);
                }

                if (e.Length > 1)
                {
                    builder.SetNegativeButton(e[1], ActionSheet_Clicked);
                    builder.SetCancelable(true);
                }
                // The sheet stays cancelable whether or not a cancel button exists.
                builder.SetCancelable(true);

                Android.App.Dialog dialog = builder.Create();
                dialog.Show();
            }
        }

        /// <summary>
        /// Item indices start at 0 and are passed on plus one, so in the example above Camera gives
        /// 1 and Album 2. The cancel button's Which of -2 arrives as -1.
        /// </summary>
        private void ActionSheet_Clicked(object sender, DialogClickEventArgs e)
        {
            int nTag = e.Which;

            if (RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTypeCode == RenvoVio.X.Base.Interface.CHALLENGE_TYPE.ONLINEINBODY_CHALLENGE)
            {
                if (mainView != null)
                {
                    mainView.ActionSheet_Clicked(nTag + 1);
                }
            }
            else
            {
                if (mainPage != null)
                {
                    mainPage.ActionSheet_Clicked(nTag + 1);
                }
            }
        }

        /// <summary>
        /// Builds a confirmation sheet: element 0 is the title, element 1 the positive button and
        /// element 2 the negative one, and both buttons go to DeletePhotoActionSheet_Clicked.
        /// Nothing is shown for a null or empty array.
        /// </summary>
        public void ShowDeletePhotoActionSheet(string[] e)
        {
            if (e == null)
            {
                return;
            }
            if (e.Length > 0)
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(mContext);

                builder.SetTitle(e[0]);

                if (e.Length > 1)
                {
                    builder.SetPositiveButton(e[1], DeletePhotoActionSheet_Clicked);
                }

                if (e.Length > 2)
                {
                    builder.SetNegativeButton(e[2], DeletePhotoActionSheet_Clicked);
                }

                Android.App.Dialog dialog = builder.Create();
                dialog.Show();

            }
        }
        private void DeletePhotoActionSheet_Clicked(object sender, DialogClickEventArgs e)
        {
            int nTag = e.Which;
        }

        /// <summary>
        /// Returns "" rather than null when SetInterfaceSettings has not stored a version yet.
        /// </summary>
        [Java.Interop.Export("getXamarinXVersion")]
        public string GetXamarinXVersion()
        {
            string strReturn = "";

            if (!string.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().XamarinVersion))
            {
                strReturn = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().XamarinVersion;
            }

            return strReturn;
        }

        /// <summary>
        /// Clears the stored user, challenge and settings values, mostly to empty strings, but sets
        /// IsChallengeUser to true. UnitKg, UnitCm, the blob account values, tab data,
        /// OnlineWelveTraChallengeID and the open view or page are left as they are. The next
        /// reapply from GetView then gets empty strings, giving kg, cm and the third blob account.
        /// </summary>
        [Java.Interop.Export("deleteInterfaceInfo")]
        public void DeleteInterfaceInfo()
        {
            System.Console.WriteLine("DeleteInterfaceInfo 호출");
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsKgUnit = "";
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsIsCmUnit = "";
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsLanguage = "";
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode = "";
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryAPI = "";
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsLogServerAPI = "";
            // With the stored challenge ID cleared, a later constructor has nothing to restore.
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID = "";

            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().UID = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().Gender = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().Age = 0;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().MobileNumber = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().B2BCode = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeTitle = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeIconImage = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeStartDate = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeEndDate = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsChallengeUser = true;
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CountryCode = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().Language = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().Unit = "";

            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().NickName = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ProfileImageUrl = "";
            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeStoreUrl = "";

            System.Console.WriteLine("DeleteInterfaceInfo ChallengeID 확인 : " + RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID);

            System.Console.WriteLine("DeleteInterfaceInfo 완료");
        }

        /// <summary>
        /// Writes an unhandled Java exception to the CSV log as an Abnormal record. If that fails,
        /// the failure is sent to the server log, and a failure there is dropped. e.Handled is not
        /// set, so the runtime's normal handling still runs.
        /// </summary>
        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, Android.Runtime.RaiseThrowableEventArgs e)
        {
            try
            {
                RenvoVio.X.Base.UI.ClsCSVLog.WriteCSVLog("Abnormal", "", e.Exception.ToString());
            }
            catch (Exception ex)
            {
                try
                {
                    RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
                catch
                {
                }

            }
        }
    }
}
