/*
 * Shows the screen for a challenge user who has no goal yet. The view sizes a tall content image
 * to the screen width, then builds a form-encoded request from the app settings and hands it to
 * its view model. The view model sends that request to the dashboard's RequireGoalUrl and returns
 * a WelveTraRecomendGoalIntro, which the view keeps as its binding context before ending loading
 * through EvtIsLoading. That stored model gates both user actions: a link that opens an image page
 * modally, and a button that opens the goal-setting page or shows an alert.
 */
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class ChallengeWelveTraNotGoalView : ContentView, IDisposable
    {
        /// <summary>
        /// Raised with false when loading ends, either after data arrives or after a caught
        /// exception; values raised by the view model are passed on unchanged.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Raised after the goal-setting page reports completion and has been popped, carrying that
        /// page's sender and arguments.
        /// </summary>
        public event EventHandler EvtCompleteGoal;

        private Page m_Page = null;
        private DashBoard m_DashBoard = null;
        private ChallengeWelveTraNotGoalViewModel m_ChallengeWelveTraNotGoalViewModel = null;
        private CommonImageVewPage m_CommonImageVewPage = null;
        /// <summary>
        /// Set only when the view model delivers data; while it is null, both the link and the goal
        /// button return without doing anything.
        /// </summary>
        private WelveTraRecomendGoalIntro m_WelveTraRecomendGoalIntro = null;
        private SetChallengeGoalPage m_SetChallengeGoalPage = null;



        #region [생성자]
        /// <summary>
        /// Order matters here: InitializeComponent must create imgvContent before InitData sizes
        /// it, and the request is started last.
        /// </summary>
        public ChallengeWelveTraNotGoalView(Page page, DashBoard dashBoard)
        {
            try
            {
                m_Page = page;
                m_DashBoard = dashBoard;

                InitializeComponent();
                InitData();

                RequestGetChargedWelveTraChange();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }
        #endregion //[생성자]



        #region [Private Func]
        private void InitData()
        {
            try
            {
                // The content image keeps a 750:2540 aspect at full screen width; for a 375-wide
                // display the height is 2540 / 750 × 375 = 1270.
                double BASE_IMAGE_WIDTH  = 750;
                double BASE_IMAGE_HEIGHT = 2540;

                double device_width         = ClsInterfaceSettings.getInstance().DisplayWidth;
                double imageview_width      = device_width;
                double imageview_height     = BASE_IMAGE_HEIGHT / BASE_IMAGE_WIDTH * device_width;

                this.imgvContent.WidthRequest = imageview_width;
                this.imgvContent.HeightRequest = imageview_height;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }
        private void Hyperlink_EvtLink_Clicked(object sender, string e)
        {
            try
            {
                if (this.m_WelveTraRecomendGoalIntro == null)
                {
                    return;
                }

                // There is nothing to show when the server gave no abnormal-goal image URL.
                if (String.IsNullOrEmpty(this.m_WelveTraRecomendGoalIntro.RequireGoalAbnormalImageUrl))
                {
                    return;
                }

                // Drops the reference to any earlier image page before a new one replaces it.
                if (m_CommonImageVewPage != null)
                {
                    m_CommonImageVewPage = null;
                }

                // Page creation and the modal push are queued to the main thread because they
                // touch the UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The modal image keeps a 1125:2271 aspect at screen width; with a 375-wide
                    // display, 2271 / 1125 × 375 = 757.
                    double BASE_WIDTH   = 1125;
                    double BASE_HEIGHT  = 2271;

                    double deivce_width = ClsInterfaceSettings.getInstance().DisplayWidth;
                    double image_width  = deivce_width;
                    double image_height = BASE_HEIGHT / BASE_WIDTH * deivce_width;

                    CommonImageVewModel vm = new CommonImageVewModel()
                    {
                        HeaderTitle = AppResources.challenge_welvetra_notgoalview_5,
                        ImageWidth = image_width,
                        ImageHeight = image_height,
                        PageURL = this.m_WelveTraRecomendGoalIntro.RequireGoalAbnormalImageUrl
                    };

                    m_CommonImageVewPage = new CommonImageVewPage(vm);
                    // Subscribing before the push is what lets M_CommonWebVewPage_EvtClose pop
                    // this modal and clear the reference later.
                    m_CommonImageVewPage.EvtClose += M_CommonWebVewPage_EvtClose;
                    m_CommonImageVewPage.InitData();

                    Navigation.PushModalAsync(m_CommonImageVewPage, false);
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }
        private void M_CommonWebVewPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                // Pops the top modal, expected to be the image page pushed from the link, then
                // releases the reference so the next click builds a fresh page.
                Navigation.PopModalAsync();

                if (m_CommonImageVewPage != null)
                {
                    m_CommonImageVewPage = null;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }
        private async void btnGetGoal_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (this.m_WelveTraRecomendGoalIntro == null)
                {
                    return;
                }

                // IsPossibleGoal from the server decides whether the user may set a goal;
                // otherwise an alert is shown on the host page instead.
                if (this.m_WelveTraRecomendGoalIntro.IsPossibleGoal)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        m_SetChallengeGoalPage = new SetChallengeGoalPage();
                        m_SetChallengeGoalPage.EvtClose += M_SetChallengeGoalPage_EvtClose;
                        m_SetChallengeGoalPage.EvtCompleteGoal += M_SetChallengeGoalPage_EvtCompleteGoal;
                        Navigation.PushModalAsync(m_SetChallengeGoalPage, false);
                    });
                }
                else
                {
                    await m_Page.DisplayAlert(AppResources.challenge_main_inchallenge_premium_13, AppResources.challenge_welvetra_notgoalview_6, AppResources.common_string_1);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Handles a close without completion: the modal is popped without animation and the
        /// reference cleared, but EvtCompleteGoal is not raised.
        /// </summary>
        private void M_SetChallengeGoalPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                Navigation.PopModalAsync(false);

                if (m_SetChallengeGoalPage != null)
                {
                    m_SetChallengeGoalPage = null;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        private void M_SetChallengeGoalPage_EvtCompleteGoal(object sender, EventArgs e)
        {
            try
            {
                Navigation.PopModalAsync(false);

                if (m_SetChallengeGoalPage != null)
                {
                    m_SetChallengeGoalPage = null;
                }

                // Forwarded only after the modal is popped, so the listener acts with this view
                // back on top.
                this.EvtCompleteGoal?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        private void RequestGetChargedWelveTraChange()
        {
            try
            {
                // The form fields identify the challenge, user, locale and device, and each value
                // is read at call time from the shared settings.
                var _list = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                };

                var _formUrlEncodedContent = new FormUrlEncodedContent(_list);
                // Creating the view model starts the request from its constructor, so there is no
                // separate load call.
                m_ChallengeWelveTraNotGoalViewModel = new ChallengeWelveTraNotGoalViewModel(m_Page, m_DashBoard, _formUrlEncodedContent);
                // Handlers are attached after the constructor has started the request; the view
                // model raises EvtSetContextData only after awaiting the response.
                m_ChallengeWelveTraNotGoalViewModel.EvtIsLoading += M_ChallengeWelveTraNotGoalViewModel_EvtIsLoading;
                m_ChallengeWelveTraNotGoalViewModel.EvtSetContextData += M_ChallengeWelveTraNotGoalViewModel_EvtSetContextData; ;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }
        private void M_ChallengeWelveTraNotGoalViewModel_EvtSetContextData(object sender, WelveTraRecomendGoalIntro e)
        {
            try
            {
                // Keeps the model for the click handlers and makes it the binding context so XAML
                // bindings read its properties.
                m_WelveTraRecomendGoalIntro = e;

                this.BindingContext = e;

                this.EvtIsLoading?.Invoke(this, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }
        private void M_ChallengeWelveTraNotGoalViewModel_EvtIsLoading(object sender, bool e)
        {
            try
            {
                // Relays the view model's loading state, keeping the view model as the sender.
                this.EvtIsLoading?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }
        #endregion //[Private Func]

        #region [Dispose]
        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue is set first so a second Dispose call skips the cleanup; the disposing
            // flag is not consulted.
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                // Removes the child views of the main stack layout through CommonUtils and drops
                // the scroll view reference.
                CommonUtils.RemoveSubview(this.stacklayoutMainView, null);
                this.ScrollMainView = null;
            }
        }

        public void Dispose()
        {
            // 이 코드는 삭제 가능한 패턴을 올바르게 구현하기 위해 추가되었습니다.
            Dispose(true);
        }
        #endregion
        #endregion //[Dispose]
    }

    /// <summary>
    /// Fetches the goal-intro data for the view. Its constructor starts the request when the
    /// dashboard provides an http URL, and results come back only through EvtSetContextData and
    /// EvtIsLoading.
    /// </summary>
    public class ChallengeWelveTraNotGoalViewModel : INotifyPropertyChanged
    {
        #region [URL PATH]
        const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";

        const string URL_GET_CHARGED_WELVETRA_CHANGE = "GetChargedWelveTraChange";

        #endregion [URL PATH]

        
        #region [변수]
        private Page m_page;
        private DashBoard m_DashBoard = null;
        private WelveTraRecomendGoalIntro ContextWelveTraRecomendGoalIntroModel = null;
        #endregion //[변수]
        #region [INotifyPropertyChanged]
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion //[INotifyPropertyChanged]
        #region [Event]
        public event EventHandler<WelveTraRecomendGoalIntro> EvtSetContextData;
        public event EventHandler<bool> EvtIsLoading;
        #endregion //[Event]
        #region [Properties]
        public bool IsBusy { get; private set; }
        #endregion //[Properties]

        #region [생성자]
        public ChallengeWelveTraNotGoalViewModel(Page page, DashBoard dashBoard, HttpContent httpContent)
        {
            try
            {
                m_page = page;
                this.m_DashBoard = dashBoard;


                // IndexOf("http") == 0 requires the URL to begin with http, which also admits
                // https. A null dashboard or an empty or other URL skips the request and only ends
                // loading.
                if (this.m_DashBoard != null &&
                    !String.IsNullOrEmpty(this.m_DashBoard.RequireGoalUrl) &&
                    this.m_DashBoard.RequireGoalUrl.IndexOf("http") == 0)
                {
                    GetChallengeRecomendGoalIntro(httpContent, this.m_DashBoard.RequireGoalUrl);
                }
                else
                {
                    // The end of loading is queued to the main thread rather than raised inside
                    // the constructor.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.EvtIsLoading?.Invoke(this, false);
                    });
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }

        #endregion //[생성자]

        #region [Private Func]
        private async void GetChallengeRecomendGoalIntro(HttpContent httpContent, string strUrl)
        {
            try
            {
                IsBusy = true;

                // The full dashboard URL is used as is, not combined with the path constants
                // above.
                ResponseCode ContextChallengeRecomendGoalIntro = await new global::RenvoVio.X.Base.Network.Network().HttpRequestAPIFullURL(strUrl, httpContent, 10000);

                if (ContextChallengeRecomendGoalIntro.IsSuccess)
                {
                    // Data arrives untyped, so it is serialized back to JSON and deserialized into
                    // WelveTraRecomendGoalIntro to get a typed model.
                    var _jsonString = JsonConvert.SerializeObject(ContextChallengeRecomendGoalIntro.Data);
                    this.ContextWelveTraRecomendGoalIntroModel = (WelveTraRecomendGoalIntro)JsonConvert.DeserializeObject(_jsonString, typeof(WelveTraRecomendGoalIntro));

                    // Only an image URL beginning with http gets the challenge, display width,
                    // language and country appended as a query string; any other value is passed
                    // on unchanged.
                    if (!String.IsNullOrEmpty(this.ContextWelveTraRecomendGoalIntroModel.RequireGoalImageUrl) &&
                            this.ContextWelveTraRecomendGoalIntroModel.RequireGoalImageUrl.IndexOf("http") == 0)
                    {
                        this.ContextWelveTraRecomendGoalIntroModel.RequireGoalImageUrl = this.ContextWelveTraRecomendGoalIntroModel.RequireGoalImageUrl
                            + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID
                            + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth
                            + "&LanguageCode=" + Settings.GeneralServerLanguage
                            + "&CountryCode=" + Settings.GeneralSettingsCountryCode;
                    }

                    // Raised directly, not queued to the main thread; the view's handler sets
                    // BindingContext and ends loading.
                    this.EvtSetContextData?.Invoke(this, this.ContextWelveTraRecomendGoalIntroModel);
                }
                else
                {
                    // A failed response carries no data, so only the loading state is cleared.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.EvtIsLoading?.Invoke(this, false);
                    });
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                EvtIsLoading?.Invoke(this, false);
            }
        }
        #endregion //[Private Func]

        #region [Dispose]
        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Only marks the view model as disposed; it holds no resources to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // 이 코드는 삭제 가능한 패턴을 올바르게 구현하기 위해 추가되었습니다.
            Dispose(true);
        }
        #endregion
        #endregion //[Dispose]
    }
}
