/*
 * Shows one curriculum mission's web page inside a modal page, with a loading overlay, a back
 * button and a bridge that lets the page's script call back into the app. The constructor takes
 * the mission card passed as context, builds the web view model from the card's URL, and registers
 * a named callback action on a HybridWebView. When the script calls it, the photo-certification
 * flow runs: it checks album and camera permissions, then either hands a landing payload to the
 * host through evtTimeLineLanding or shows a permission alert. Closing, camera results and other
 * outcomes leave the page only through its public events or by popping the modal.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Mission;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionCurriculumWebviewPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Name of the script action registered on the web view; the page's script must call this
        /// exact name to reach WebViewAlertCallback.
        /// </summary>
        const string COMMON_CALLBACK_NAME = "CommonWebVewCallBack";

        #region 카메라페이지전달관련
        /// <summary>
        /// Sent as the first field of the camera landing payload. The anonymous type takes its
        /// property name from this constant's name and its value from the string.
        /// </summary>
        const string TAKEPHOTO_CODE_MISSOIN = "TAKEPHOTO_MISSOIN";
        #endregion

        #region 랜딩코드
        /// <summary>
        /// Landing code sent with the camera payload on Android. The two curriculum codes below are
        /// declared but not read in the code shown.
        /// </summary>
        const string LANDING_CODE_CAMERA_TAKEPHOTO = "CHALL_TAKEPHOTO";
        const string LANDING_CODE_CURRICULUM_TAKEPHOTO = "CHALL_CURRICULUM_TAKEPHOTO";
        const string LANDING_CODE_CURRICULUM_SHARING = "CHALL_CURRICULUM_SHARING";
        #endregion

        CommonWebVewModel m_CommonWebVewModel;
        WebViewDataModel m_WebViewDataModel;
        JsonSerializer m_serializer;
        HybridWebView m_webView;
        CommonWebVewPageNew m_CommonWebVewSubPage = null;
        CameraMainPage m_CameraMainPage = null;
        CurriculumMissionCard m_ChargedMissionCard = null;
        /// <summary>
        /// Values below 1 mean no challenge ID is known yet. The constructor and
        /// GoMissionCameraMainPage both then try the shared settings instance.
        /// </summary>
        int m_nSelectedChallengeID = 0;


        //모달화면오픈후 파라메터로 받은 데이터 보여줌
        public MissionCurriculumWebviewPage(object context, CameraViewModel cameraViewModel, int nChallengeID)
        {
            try
            {
                // The fallback only replaces the value when the settings string parses as an int.
                // For example "1234" gives 1234. A string that does not parse leaves the
                // argument's value in place.
                m_nSelectedChallengeID = nChallengeID;
                //챌린지ID가 인자로 넘어오지 않았다면
                if(m_nSelectedChallengeID < 1)
                {
                    //미션목록화면을 타고 왔다면 다시 싱글톤에서 챌린지ID를 가져와본다.
                    int nChallengeID_Singleton = 0;
                    if(int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out nChallengeID_Singleton))
                    {
                        m_nSelectedChallengeID = nChallengeID_Singleton;
                    }                    
                }


                // The exact type is compared, so a subclass of CurriculumMissionCard is not
                // accepted. The card's URL is read just below, so callers must pass a
                // CurriculumMissionCard as context.
                if (context.GetType() == typeof(CurriculumMissionCard))
                {
                    m_ChargedMissionCard = (CurriculumMissionCard)context;
                }


                string sHeader_String = "";

                // The header title starts empty and the page URL comes from the card.
                // UseCommonWebViewCallBack is set to true here, which decides which callback name
                // is registered further down.
                m_CommonWebVewModel = new CommonWebVewModel()
                {
                    UseCommonWebViewCallBack = true,
                    HeaderTitle = sHeader_String,
                    WebViewCallBackName = "",
                    PageURL = m_ChargedMissionCard.ImageWebViewUrl
                };

                if (m_CommonWebVewModel != null)
                {                    
                    // Header settings exist only when the model carries WebViewData JSON. A parse
                    // failure is swallowed, so m_WebViewDataModel stays null and the header keeps
                    // its XAML defaults.
                    if (!string.IsNullOrEmpty(m_CommonWebVewModel.WebViewData))
                    {
                        try
                        {
                            WebViewDataModel oRes = (WebViewDataModel)JsonConvert.DeserializeObject(m_CommonWebVewModel.WebViewData, typeof(WebViewDataModel));

                            if (oRes != null)
                            {
                                m_WebViewDataModel = oRes;
                            }
                        }
                        catch
                        {

                        }
                    }
                }

                // Must run before the header image, title and overlay are touched, because those
                // named elements are created here.
                InitializeComponent();

                if (m_WebViewDataModel != null)
                {
                    if (m_WebViewDataModel.BackButton == HeaderButtonType.Close)
                    {
                        imgHeaderLeft.Source = ImageResources.ImageResourceSource("btnClose.png");
                    }
                    else
                    {
                        imgHeaderLeft.Source = ImageResources.ImageResourceSource("imgbtnBack.png");
                    }

                    if (!string.IsNullOrEmpty(m_WebViewDataModel.Title))
                    {
                        lblHeaderTitle.Text = m_WebViewDataModel.Title;
                    }
                }

                // The XAML bindings inside gridMainView read from this model.
                gridMainView.BindingContext = m_CommonWebVewModel;

                m_serializer = new JsonSerializer();
                m_webView = new HybridWebView();
                m_webView.VerticalOptions = LayoutOptions.FillAndExpand;
                m_webView.HorizontalOptions = LayoutOptions.FillAndExpand;
                m_webView.BackgroundColor = Color.White;
                m_webView.Margin = new Thickness(0, 0);
                // Navigating shows the overlay and Navigated hides it, so the spinner covers each
                // page load.
                m_webView.Navigated += WebView_Navigated;
                m_webView.Navigating += WebView_Navigating;

                try
                {
                    Uri uriResult;
                    // Gives the URL a basic format check before assigning it. Relative strings
                    // pass too, because of RelativeOrAbsolute. If the check fails, no URL is set
                    // and the view stays blank.
                    bool result = Uri.TryCreate((string)m_CommonWebVewModel.PageURL, UriKind.RelativeOrAbsolute, out uriResult); // 조건문
                    if(result == true)
                    {
                        m_webView.Uri = m_CommonWebVewModel.PageURL;
                    }
                }
                catch
                {

                }

                //부모로부터 전달받은 콜백함수 이름을 등록하고 있음.
                if (m_CommonWebVewModel.UseCommonWebViewCallBack)
                {
                    //공통콜백함수를 등록.
                    m_webView.RegisterAction(COMMON_CALLBACK_NAME, (DS_String) => WebViewAlertCallback(DS_String));
                }
                else
                {
                    // Only reached when the common callback is off. A script action is then
                    // registered only if the model names one.
                    if (m_CommonWebVewModel != null)
                    {
                        if (!string.IsNullOrEmpty(m_CommonWebVewModel.WebViewCallBackName))
                        {
                            //별도 콜백함수를 등록시킬거라면.
                            m_webView.RegisterAction(m_CommonWebVewModel.WebViewCallBackName, (DS_String) => WebViewAlertCallback(DS_String));
                        }
                    }
                }

                //웹뷰를 콘텐츠뷰에 출력. 
                WebContent.Content = m_webView;
            }
            catch (Exception ex)
            {
                // Any failure in construction is logged and swallowed. The page can then open with
                // no web content.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }

        
        
        /// <summary>
        /// 모달화면에서 필요한 데이터를 초기화 하는 부분
        /// </summary>
        public void InitData()
        {
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            
            base.OnDisappearing();
        }

        /// <summary>
        /// Fired when a load finishes. Hides the overlay that WebView_Navigating showed.
        /// </summary>
        void WebView_Navigated(object sender, EventArgs e)
        {
            try
            {
                SetIsLoading(false);
            }
            catch(Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }

        /// <summary>
        /// Fired when the web view starts a load. Shows the overlay until WebView_Navigated hides
        /// it.
        /// </summary>
        void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                SetIsLoading(true);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }

        /// <summary>
        /// 공용 웹뷰형 페이지를 종료시키고자 할때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Three paths close the page. In each one, a subscriber to EvtClose takes over the
                // close; otherwise the page pops itself from the modal stack.
                if (m_WebViewDataModel != null)
                {
                    // A confirmation alert is shown only if the header data sets an alert title or
                    // an alert message. Choosing the cancel button leaves the page open.
                    if (!string.IsNullOrEmpty(m_WebViewDataModel.BackButtonAlertTitle) || !string.IsNullOrEmpty(m_WebViewDataModel.BackButtonAlert))
                    {
                        bool bSubmit = await DisplayAlert(m_WebViewDataModel.BackButtonAlertTitle, m_WebViewDataModel.BackButtonAlert, AppResources.common_string_1, AppResources.common_string_2);

                        if (bSubmit)
                        {
                            if (EvtClose != null)
                            {
                                EvtClose(sender, e);
                            }
                            else
                            {
                                await Navigation.PopModalAsync();
                            }
                        }
                    }
                    else
                    {
                        if (EvtClose != null)
                        {
                            EvtClose(sender, e);
                        }
                        else
                        {
                            await Navigation.PopModalAsync();
                        }
                    }
                }
                else
                {
                    if (EvtClose != null)
                    {
                        EvtClose(sender, e);
                    }
                    else
                    {
                        await Navigation.PopModalAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }

        /// <summary>
        /// 웹뷰에서 핸드폰으로 알림오게 부르기 위한 콜백함수 .
        /// </summary>
        /// <param name="strJson"></param>
        private void WebViewAlertCallback(string strJson)
        {
            try
            {
                // Marshals the work onto the main thread, so changes to the overlay and navigation
                // run on the UI thread whatever thread the web view calls from.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        this.SetIsLoading(false);


                        // The branch is picked from the model's WebViewCallbackType, not from
                        // strJson. Only CAMERA1 and CAMERA2 act, and both open the camera flow.
                        switch (m_CommonWebVewModel.WebViewCallbackType)
                        {
                            case CallbackType.NORMAL:
                                break;

                            //공유하기용
                            case CallbackType.SHARE:
                                {
                                
                                }
                                break;


                            case CallbackType.LANDING:
                                {
                                
                                }
                                break;
                            

                            //카메라화면에서 들어온것.
                            //CAMERA1URL , CAMERA2URL
                            case CallbackType.CAMERA1:
                                {
                                    GoMissionCameraMainPage();
                                }
                                break;

                            case CallbackType.CAMERA2:
                                {
                                    GoMissionCameraMainPage();
                                }
                                break;

                            case CallbackType.BADGE:
                                {
                                
                                }
                                break;

                            case CallbackType.SHARING:
                                {
                              
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
                    }

                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }

        /// <summary>
        /// 타임라인화면에서 들어온 인증하기 페이지에서 콜백을 받은 후 처리해주는 부분
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_CommonWebVewSubPage_EvtCallback(object sender, string e)
        {
            // Passes a callback on to the host with this page as sender, whatever the original
            // sender was.
            try
            {
                if (EvtCallback != null)
                {
                    EvtCallback(this, e);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }

        /// <summary>
        /// 호출자가 로딩처리를 하고자 하는 경우
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EvtIsLoading(object sender, bool e)
        {
            try
            {
                this.SetIsLoading(e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }

        /// <summary>
        /// 로딩처리
        /// </summary>
        /// <param name="bStatus"></param>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // The overlay element is defined in XAML. Its visibility is the only loading state
                // this page keeps.
                overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }


        /// <summary>
        /// 챌린지미션페이지의 사진인증 영역을 누르면 동작.
        /// 카메라페이지로 가는 부분.
        /// </summary>
        async void GoMissionCameraMainPage()
        {
            try
            {
                SetIsLoading(false);

                //먼저 카메라 권한 유무를 확인한다.
                bool bCheckAlbum = DependencyService.Get<IMobilePermission>(DependencyFetchTarget.GlobalInstance).CheckPermissionAlbum();
                bool bCheckCamera = DependencyService.Get<IMobilePermission>(DependencyFetchTarget.GlobalInstance).CheckPermissionCamera();

                // Both permissions are needed. If either is missing, the user sees the settings
                // alert instead of the camera flow.
                if (bCheckAlbum && bCheckCamera)
                {
                    //챌린지 ID가 자원해지돼서 못들어온 경우 여기서 또 잡는다.
                    if (m_nSelectedChallengeID < 1)
                    {
                        int nChallengeID_Singleton = 0;
                        // Repeats the constructor's fallback, in case no valid challenge ID was
                        // known when the page was built.
                        if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out nChallengeID_Singleton))
                        {
                            m_nSelectedChallengeID = nChallengeID_Singleton;
                        }
                    }

                    // Only Android builds a payload. On other platforms this method only clears
                    // any held camera page reference.
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    {
                        //안드로이드는 미션인증을 호출한쪽으로 던짐.
                        DateTime dtNowDate = DateTime.Now;
                        if ((m_ChargedMissionCard != null) && (m_ChargedMissionCard.RendingData != null))
                        {
                            // RendingData is mission JSON that supplies the category code, mission
                            // code and certificate image URL. A parse error here is caught and
                            // logged below, and nothing is sent.
                            MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                            // The property names in the JSON come from the member names, for
                            // example MissionTitle, m_nSelectedChallengeID and CUID. NowDate uses
                            // the device culture's short date format.
                            var cameraLandingData = new
                            {
                                TAKEPHOTO_CODE_MISSOIN,
                                m_ChargedMissionCard.MissionTitle,
                                missionDetailLandingData.MissionCategoryCode,
                                missionDetailLandingData.MissionCode,
                                m_nSelectedChallengeID,
                                ClsInterfaceSettings.getInstance().CUID,
                                NowDate = dtNowDate.ToShortDateString(),
                                m_ChargedMissionCard.ChallengeMissionCertificateTitle,
                                m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList,
                                missionDetailLandingData.CertificateMissionImageURL,
                                m_ChargedMissionCard.WaterMarkList,
                                m_ChargedMissionCard.IsUseComment,
                                m_ChargedMissionCard.IsUseQuestionToExpert
                            };

                            // The host receives a two-element array: index 0 is the landing code
                            // and index 1 is the serialized payload.
                            this.evtTimeLineLanding?.Invoke(this, new string[] { MissionCurriculumWebviewPage.LANDING_CODE_CAMERA_TAKEPHOTO, Newtonsoft.Json.JsonConvert.SerializeObject(cameraLandingData) });
                        }
                    }
                    else
                    {
                        //iOS는 필요없음.
                        if (m_CameraMainPage != null)
                        {
                            m_CameraMainPage = null;
                        }
                    }
                }
                else
                {
                    // Passes the current permission state, so the alert names only what is
                    // missing.
                    await ShowPermissionPopup(bCheckAlbum, bCheckCamera);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "");
            }
        }

        /// <summary>
        /// S3 인증 성공시 타임라인화면에서 피드추가조회를 하기 위해 이벤트 전달.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M_CameraMainPage_EvtBroadCastLanding(object sender, string[] e)
        {
            //카메라메인페이지가 타임라인화면을 호출 및 이벤트 전달.
            EvtBroadCastLanding?.Invoke(sender, e);
        }

        private void M_CameraMainPage_EvtTakePhoto(object sender, string[] e)
        {
            //카메라메인페이지가 타임라인화면을 호출 및 이벤트 전달.
            EvtTakePhoto?.Invoke(sender, e);
        }

        private void M_CameraMainPage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            //myprofile의 상세페이지의 "내정보에노출" 체크값을 변경하기 위해 이벤트 전달.
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }


        /// <summary>
        /// 카메라 화면내에서 사진 찍고 촬영 이미지 출력화면에서 완료버튼을 누르는 순간..!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void M_CameraMainPage_EventCompletePhoto(object sender, CameraViewModel e)
        {
            // Closes the camera modal first, then raises EventCompletePhoto on the main thread
            // with the captured photo model.
            await Navigation.PopModalAsync(true);
            Device.BeginInvokeOnMainThread(() =>
            {
                this.EventCompletePhoto?.Invoke(sender, e);
            });
        }


        private async void M_CameraMainPage_EventClose(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(true);
        }


        /// <summary>
        /// 권한 관련 얼럿 액션
        /// </summary>
        /// <param name="bIsONAlbum"></param>
        /// <param name="bIsONCamera"></param>
        /// <returns></returns>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            // Chooses the text by which permissions are missing. Album only gives
            // common_string_16, camera only gives common_string_17, and both give
            // common_string_18.
            if (!(bIsONAlbum && bIsONCamera))
            {
                string title = "";
                string permissionDesc = "";

                if (!bIsONAlbum)
                {
                    permissionDesc = AppResources.common_string_16;
                }
                if (!bIsONCamera)
                {
                    if (!bIsONAlbum)
                    {
                        permissionDesc = AppResources.common_string_18;
                    }
                    else
                    {
                        permissionDesc = AppResources.common_string_17;
                    }
                }

                // The chosen permission text is put in place of the #PERMISSION_NAME# placeholder
                // in both the title and the message templates.
                title = AppResources.common_string_14.Replace("#PERMISSION_NAME#", permissionDesc);

                string msg = AppResources.common_string_15.Replace("#PERMISSION_NAME#", permissionDesc);

                // Returns true for the common_string_13 button, which then opens the app's system
                // settings page. The other button just closes the alert.
                bool bSelected = await DisplayAlert(title, msg, AppResources.common_string_13, AppResources.common_string_1);

                if (bSelected)
                {
                    DependencyService.Get<IMobilePermission>(DependencyFetchTarget.GlobalInstance).OpenAppSettings();
                }
            }
        }



        #region IDisposable Support

        bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // Only sets the disposed flag; this method releases no resources, and repeated calls
            // do nothing more.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
           

        #endregion



        #region Members...
        
        public event EventHandler EvtClose;
        public event EventHandler<string> EvtCallback;
        /// <summary>
        /// Raised with [landing code, JSON payload] when the Android camera flow starts.
        /// </summary>
        public event EventHandler<string[]> evtTimeLineLanding;
        /// <summary>
        /// Raised after the camera modal is popped, carrying the completed photo model.
        /// </summary>
        public event EventHandler<CameraViewModel> EventCompletePhoto;
        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;
        public event EventHandler<string[]> EvtTakePhoto;
        public event EventHandler<string[]> EvtBroadCastLanding;
        object challengeLandingDataModel;

        #endregion
    }
}
