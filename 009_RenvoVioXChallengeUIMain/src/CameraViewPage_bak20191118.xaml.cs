/*
 * Shows a captured mission photo with a certification checklist and an optional comment, then
 * submits the mission to the server. The constructor picks an icon by mission category and binds
 * the checklist. When the view model holds raw photo data but no displayable image, it also
 * renders a full image and a thumbnail. On the complete button both images are saved locally, then
 * uploaded as blobs by two main-thread continuations that share flags and attempt counters. The
 * later one to see both uploads succeed calls the blob-reference API; if either upload errors or
 * runs out of retries, one inline base64 request is sent instead. IsRequestMissionExecution blocks
 * repeat submits until a failure clears it, and three stopwatches time each stage for the failure
 * logs.
 */
#define ANDROID_S

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Plugin.Media;
using Plugin.Media.Abstractions;
using RenvoVio.X.Challenge.UI.MainTemplate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Resources;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.IO;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using System.Xml.Serialization;
using Syncfusion.DataSource.Interfaces;
using RenvoVio.X.Base.Interface;
using Scale = RenvoVio.X.Base.Resource.Scale;
using SkiaSharp;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class CameraViewPage_bak20191118 : ContentPage
    {
        /// <summary>
        /// 미션카드 수행 요청
        /// </summary>
        const string URL_GET_CHARGEDCHALLEGE_PATH = @"ChargedChallenge";
        /// <summary>
        /// Action name for the inline-image request in SetChargedMissionExecutionAPI, where the
        /// full photo travels as base64 in the body. It is sent under the ChargedChallenge path.
        /// </summary>
        const string URL_GET_CHARGED_MISSION_EXCUTION = @"SetChargedMissionExecution";
        /// <summary>
        /// Action name for the request in SetChargedMissionExecutionAPI_BLOB, which sends only the
        /// uploaded blob file name in Reg_Content.
        /// </summary>
        const string URL_GET_CHARGED_MISSION_EXCUTION_V2 = @"SetChargedMissionExecutionV2";

        /// <summary> 미션 데이터 레이아웃 사이즈 조정 </summary>
        const float CONTENT_TOPVIEW_HEIGHT = 196.0F;
        const float CONTENT_BOTTOMVIEW_HEIGHT = 128.0F;
        /// <summary>
        /// Retry bound for SendImageToBLOB. A failed attempt recurses while the attempt count is at
        /// most 3, so up to four attempts are made in total. An exhausted upload leaves its counter
        /// at 4, which is greater than this value and triggers the inline-image path in
        /// btnComplete_Clicked.
        /// </summary>
        private const int BLOBIMAGE_SAVE_MAXCOUNT = 3;

        double width;
        double height;

        double fCameraViewWidth = 0.0;
        double fCameraViewHeight = 0.0;
        /// <summary>
        /// Pixel size of the decoded photo, filled in by the constructor only when it builds the
        /// image from PhotoImageData.
        /// </summary>
        double fImageViewWidth = 0.0;
        double fImageViewHeight = 0.0;

        /// <summary>
        /// The mission card passed as the constructor context. It stays null when the context is
        /// any other type, and SetCheckboxListView then does nothing.
        /// </summary>
        ChargedMissionCard m_ChargedMissionCard = null;
        /// <summary>
        /// Human-readable size of the full photo, set by FormatByteSize at submit time. It is only
        /// used in failure log text.
        /// </summary>
        string m_strMissionImageSize = "";

        /// <summary>
        /// Shared view model that holds the photo bytes, thumbnail bytes, sizes, comment and blob
        /// file name. The constructor, the upload code and both submit methods all read and write
        /// it.
        /// </summary>
        CameraViewModel m_CameraViewModel = null;

        /// <summary> 인바디 포인트 웹뷰 페이지</summary>
        private CommonWebVewPageNew m_CommonWebVewPage = null;

        /// <summary> 이미지저장을 위한 변수 </summary>
        private SKBitmap ShareBitmap;
        /// <summary> Mission BLOB Image Save Flag </summary>
        private bool m_bIsSavedBlobImage = false;
        /// <summary> Mission BLOB Thumbnail Image Save Flag </summary>
        private bool m_bIsSavedBlobThumbnailImage = false;

        /// <summary>
        /// Raised with the view model once either submit request reports success.
        /// IsRequestMissionExecution is left true in that case, so the page stays locked against a
        /// second submit.
        /// </summary>
        public event EventHandler<CameraViewModel> EventCompletePhoto;
        public event EventHandler EventGoCertificateRulePage;
        public event EventHandler EventClose;
        /// <summary>
        /// Raised with null sender and args after the user dismisses the server error alert.
        /// </summary>
        public event EventHandler EventFail;
        /// <summary>
        /// Carries a two-element array, RendingCode then RendingData, from a checklist item whose
        /// view code is Landing.
        /// </summary>
        public event EventHandler<string[]> EvtBroadCastLanding;

        /// <summary>
        /// Re-entrancy guard for btnComplete_Clicked. It is set at the start of a submit and
        /// cleared only on null data, exceptions or a failed server response.
        /// </summary>
        public bool IsRequestMissionExecution { get; set; } = false;
        /// <summary>
        /// Attempts made by the last full-image upload. It is -1 before any submit and after an
        /// exception or null data, 0 once a submit starts, and 1 to 4 after SendImageToBLOB runs.
        /// Values outside 0 to 3 select the inline-image path.
        /// </summary>
        private int m_nIsSavedBlobImageCount = -1;
        /// <summary>
        /// Same attempt counter as the full-image one, kept for the thumbnail upload.
        /// </summary>
        private int m_nIsSavedBlobThumbnailImageCount = -1;
        /// <summary> Inline-image API already requested for this submit </summary>
        private bool m_bIsFallbackRequested = false;

        /// <summary>
        /// 미션 수행 시간 측정 Timer 객체
        /// </summary>
        System.Diagnostics.Stopwatch m_swProcessing;
        /// <summary>
        /// 미션 이미지 업로드 시간 측정 Timer 객체
        /// </summary>
        System.Diagnostics.Stopwatch m_swUpload;
        /// <summary>
        /// 미션 최종 Request 요청 시간 측정 Timer 객체
        /// </summary>
        System.Diagnostics.Stopwatch m_swRequestAPI;
        /// <summary>
        /// 미션 수행 시간 측정값
        /// </summary>
        double m_dTimerProcessing = 0;
        /// <summary>
        /// 미션 이미지 업로드 시간 측정값
        /// </summary>
        double m_dTimerUpload = 0;
        /// <summary>
        /// 미션 최종 Request 요청 시간 측정값
        /// </summary>
        double m_dTimerRequestAPI = 0;
        /// <summary>
        /// 미션 수행 시간 총 측정값
        /// </summary>
        double m_dTimerTotal = 0;

        /// <summary>
        /// 인증 체크 리스트 DataTemplate Context(DataTemplate.CreateContent()를 이용해 더보기 버튼에서 사용할 DataTemplate을 재정의)
        ///  - Xamarin.Forms DataTemplate.CreateContent() 사용시 Context를 전달받을수 없어 재정의
        /// </summary>
        private Func<object> m_DataTemplateCheckboxList = null;

        /// <summary>
        /// context is matched by exact runtime type, so a subclass of ChargedMissionCard would not
        /// be picked up. A null context throws at GetType, which is caught and logged, and the page
        /// is left without InitializeComponent having run.
        /// </summary>
        public CameraViewPage_bak20191118(object context, CameraViewModel cameraViewModel)
        {
            try
            {
                IsRequestMissionExecution = false;

                m_swProcessing = new System.Diagnostics.Stopwatch();
                m_swUpload = new System.Diagnostics.Stopwatch();
                m_swRequestAPI = new System.Diagnostics.Stopwatch();

                if(context.GetType() == typeof(RenvoVio.X.Challenge.UI.Base.ChargedMissionCard))
                {
                    m_ChargedMissionCard = (ChargedMissionCard)context;

                    // RendingData is a JSON string holding the mission details. Its category code
                    // picks the comment icon: meal log, workout, and the third listed category
                    // each get their own image, and every other category falls back to a fourth.
                    MissionDetailLandingData missionCardData = JsonConvert.DeserializeObject<MissionDetailLandingData>(m_ChargedMissionCard.RendingData);
                    
                    if( missionCardData.MissionCategoryCode == ChargedMissionCategoryCode.MEALLOG)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewMeal.png");
                    }
                    else if (missionCardData.MissionCategoryCode == ChargedMissionCategoryCode.WORKINGOUT)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewExercise.png");
                    }
                    else if (missionCardData.MissionCategoryCode == ChargedMissionCategoryCode.WELVETRA_MIN)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewEyeBody.png");
                    }
                    else
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewB2B.png");
                    }


                    // The checklist area is shown only when the card carries at least one
                    // certification checkbox. Null and empty lists both hide it.
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null && m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                    {
                        cameraViewModel.IsViewCheckList = true;
                    }
                    else
                    {
                        cameraViewModel.IsViewCheckList = false;
                    }


                    //워터마크 등록
                    if (m_ChargedMissionCard.WaterMarkList != null && m_ChargedMissionCard.WaterMarkList.Count > 0)
                    {
                        cameraViewModel.WaterMarkList = m_ChargedMissionCard.WaterMarkList;
                    }
                }

                m_CameraViewModel = cameraViewModel;

                // This branch runs only when raw bytes exist but no ImageSource has been built
                // yet. That means a view model that already carries a PhotoImage skips
                // re-rendering and also leaves fImageViewWidth and fImageViewHeight at zero.
                if (m_CameraViewModel.PhotoImageData != null 
                    && m_CameraViewModel.PhotoImage == null)
                {

                    ClsMissionCapture missionCaptrue = new ClsMissionCapture(m_CameraViewModel);
                    // When rendering fails and returns null, PhotoImageData keeps the original
                    // bytes, and the decode below measures those instead.
                    byte[] bitmapToSave = missionCaptrue.CreateBitmapNew();
                    m_CameraViewModel.ImageSize = missionCaptrue.ImageSize;

                    if (bitmapToSave != null)
                    {
                        m_CameraViewModel.PhotoImageData = bitmapToSave;

                        // The factory opens a fresh MemoryStream over the stored bytes each time
                        // the image source is read. PhotoImageData must therefore stay set for as
                        // long as the image is displayed.
                        m_CameraViewModel.PhotoImage = ImageSource.FromStream(() => new MemoryStream(m_CameraViewModel.PhotoImageData));
                        Xamarin.Forms.Image m_PhotoImage = new Xamarin.Forms.Image();
                        m_PhotoImage.Source = m_CameraViewModel.PhotoImage;

                        // The thumbnail is rendered only after the full image succeeds. If it
                        // returns null, PhotoImageThumbData keeps whatever value it had, and the
                        // upload step skips the thumbnail when that value is null.
                        byte[] thumbbitmapToSave = missionCaptrue.CreateBitmapToThumb();
                        m_CameraViewModel.ThumbImageSize = missionCaptrue.ThumbImageSize;
                        if(thumbbitmapToSave != null)
                        {
                            m_CameraViewModel.PhotoImageThumbData = thumbbitmapToSave;
                        }
                    }

                    using (Stream stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
                    {
                        // Decoding is done only to read the pixel dimensions. If the bytes cannot
                        // be decoded, bitmap is null and the exception goes to the outer catch.
                        SKBitmap bitmap = SKBitmap.Decode(stream);
                        fImageViewWidth = bitmap.Width;
                        fImageViewHeight = bitmap.Height;
                    }
                }

                // The named controls used below (ImgCamera, Container, the checklist and the
                // overlay) exist only after this call, so every control access must come after it.
                InitializeComponent();

                // 이미지를 화면 사이즈에 맞춰서 넓히기.
                float f_DisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
                // Makes the photo square, 32 units narrower than the display. For example, a
                // display width of 375 gives a 343 by 343 image.
                ImgCamera.WidthRequest = ImgCamera.HeightRequest = f_DisplayWidth - 32.0F;
                VisualStateManager.GoToState(ImgCamera, "Portrait");

                if(m_ChargedMissionCard != null && m_CameraViewModel != null)
                    m_CameraViewModel.ChallengeMissionCertificateTitle = m_ChargedMissionCard.ChallengeMissionCertificateTitle;

                // The title is copied onto the view model before it becomes the binding context,
                // so the first binding pass already sees it.
                Container.BindingContext = m_CameraViewModel;

                if (m_ChargedMissionCard != null)
                {
                    JsonConvert.DeserializeObject<MissionDetailLandingData>(m_ChargedMissionCard.RendingData);
                }

                // Runs after InitializeComponent because it sets properties on
                // StackLayoutCertificateCheckboxList.
                SetCheckboxListView();

                var networkStatus = Plugin.Connectivity.CrossConnectivity.Current.ConnectionTypes;

                // Hides the loading overlay, which the catch block also does, so the page never
                // opens blocked.
                SetIsLoading(false);
            }
            catch(System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
                SetIsLoading(false);
            }
        }                

        /// <summary>
        /// Only forwards to the base layout. Any exception is logged and the overlay hidden instead
        /// of being allowed to crash the page.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Raises EventClose with the original sender and args. Any exception from the raise or its
        /// handlers is logged, and the overlay is hidden.
        /// </summary>
        async void OnCloseAsync(object sender, EventArgs e)
        {
            try
            {
                EventClose(sender, e);
            }
            catch(System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Stops all three stopwatches before raising EventGoCertificateRulePage with null args, so
        /// time spent away from the page is not counted.
        /// </summary>
        void Hyperlink_EvtLink_Clicked(object sender, string e)
        {
            try
            {
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();
                if (m_ChargedMissionCard != null)
                {
                    MissionDetailLandingData missionCardData = JsonConvert.DeserializeObject<MissionDetailLandingData>(m_ChargedMissionCard.RendingData);
                }
                EventGoCertificateRulePage?.Invoke(sender, null);
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
                SetIsLoading(false);
            }
        }

        void editlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void txtlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Swaps the placeholder label for the editor. It then queues a focus, an unfocus, and a 10
        /// ms one-shot timer that shows the editor and focuses it again. The timer callback returns
        /// false, so it fires only once.
        /// </summary>
        void txtlResolution_Clicked(object sender, EventArgs e)
        {
            try
            {
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();
                txtlResolution.IsVisible = false;
                editlResolution.IsVisible = true;

                Device.BeginInvokeOnMainThread(() => {
                    editlResolution.Focus();

                    Device.BeginInvokeOnMainThread(() => {
                        editlResolution.Unfocus();

                        Device.StartTimer(TimeSpan.FromMilliseconds(10.0), () => {
                            txtlResolution.IsVisible = false;
                            editlResolution.IsVisible = true;
                            editlResolution.Focus();
                            return false;
                        });
                    });
                });
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
            }
        }

        void editlResolution_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // A non-empty comment keeps the editor visible; an empty one restores the
                // placeholder label. A null Text throws here, and that exception is logged.
                if (editlResolution.Text.Length > 0)
                {
                    txtlResolution.IsVisible = false;
                    editlResolution.IsVisible = true;
                }
                else
                {
                    txtlResolution.IsVisible = true;
                    editlResolution.IsVisible = false;
                }                

                if (Device.RuntimePlatform == "Android")
                {
                    
                }
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
            }
        }

        void editlResolution_focused(object sender, FocusEventArgs e)
        {
            try
            {
                // On Android only, focus is requested again from inside the Focused event.
                if (Device.RuntimePlatform == "Android")
                {
                    editlResolution.Focus();
                }
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
            }
        }

        /// <summary>
        /// Drives the whole submit. It locks the page, saves both images locally, then queues two
        /// main-thread continuations that upload the full image and the thumbnail. Each
        /// continuation decides whether to call the blob-based or the inline-image submit.
        /// </summary>
        async void btnComplete_Clicked(object sender, EventArgs e)
        {
            try
            {
                // BLOB 으로 이미지를 보내기 때문에 여러번 중복 요청 처리를 막아야 함.
                if (IsRequestMissionExecution)
                    return;
                IsRequestMissionExecution = true;

                SetIsLoading(true);

                // Whatever is typed in the editor is sent as Reg_Comment. A null or empty value
                // becomes an empty string.
                string CertificateCheckboxIDXs = editlResolution.Text;

                if (string.IsNullOrEmpty(CertificateCheckboxIDXs))
                {
                    CertificateCheckboxIDXs = "";
                }
                m_CameraViewModel.Comment = CertificateCheckboxIDXs;

                // For example, 2,500,000 bytes is formatted as "2.38 MB". A null PhotoImageData
                // throws here, before any upload starts, and the catch releases the guard.
                m_strMissionImageSize = FormatByteSize(m_CameraViewModel.PhotoImageData.Length);

                m_swProcessing.Reset();
                m_swUpload.Reset();
                m_swRequestAPI.Reset();
                if (m_swProcessing != null)
                {
                    m_swProcessing.Reset();
                    m_swProcessing.Start();
                }

                m_dTimerProcessing = 0;
                m_dTimerUpload = 0;
                m_dTimerRequestAPI = 0;
                m_dTimerTotal = 0;

                // The name has the form WelveTraDiary_CUID_ChallengeID_yyyyMMdd_yyyyMMddHHmmss,
                // built from the capture time. The same base is reused for the local files and
                // both blob names, with "_thumb.jpg" or ".jpg" appended.
                var _strFileName = "WelveTraDiary_" + ClsInterfaceSettings.getInstance().CUID + "_" + ClsInterfaceSettings.getInstance().ChallengeID + "_" + m_CameraViewModel.CameraMissionCurTime.ToString("yyyyMMdd") + "_" + m_CameraViewModel.CameraMissionCurTime.ToString("yyyyMMddHHmmss");
                
                // 이미지를 내부 폴더에 다운로드 한다.
                await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(m_CameraViewModel.PhotoImageThumbData, "WelveTraCache", _strFileName + "_thumb.jpg");
                // The thumbnail goes to a local cache folder and the full image to the WelveTra
                // album. Only the second save's result is checked.
                var _bResult = await DependencyService.Get<IPhotoLibrary>().SavePhotoAsync(m_CameraViewModel.PhotoImageData, "WelveTra", _strFileName);


                // Processing time covers everything from the button tap through both local saves.
                m_dTimerProcessing = m_swProcessing.Elapsed.TotalSeconds;
                m_swProcessing.Stop();
                if (_bResult)
                {
                    System.Console.WriteLine("WELVETRA Xamarin SavePhotoAsync Success!! , strFileName : " + _strFileName);
                }
                else
                {
                    System.Console.WriteLine("WELVETRA Xamarin SavePhotoAsync Fail!!");
                    // A failed local save does not stop the submit. Only when there is no photo
                    // data at all is the guard released, and the upload continuations then skip
                    // the full image.
                    if (m_CameraViewModel.PhotoImageData == null)
                    {
                        IsRequestMissionExecution = false;
                        SetIsLoading(false);
                    }
                } 
                

                // Upload state is reset before the continuations are queued. The counters start at
                // 0 rather than -1, so a continuation that finishes first does not wrongly see the
                // other upload as failed.
                m_bIsSavedBlobImage = false;
                m_bIsSavedBlobThumbnailImage = false;
                m_nIsSavedBlobImageCount = 0;
                m_nIsSavedBlobThumbnailImageCount = 0;
                m_bIsFallbackRequested = false;

                // Full-image upload. It runs as a separate main-thread callback, so this method
                // returns before the upload finishes and the thumbnail callback can run alongside
                // it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (m_CameraViewModel.PhotoImageData != null)
                    {
                        m_CameraViewModel.PhotoImageURL = "";

                        string strErrorMsg = "";

                        try
                        {
                            if (m_swUpload != null)
                            {
                                m_swUpload.Reset();
                                m_swUpload.Start();
                            }
                            // On success SendImageToBLOB also stores the blob file name in
                            // PhotoImageURL, which becomes Reg_Content in the blob-based request.
                            var check = await SendImageToBLOB(_strFileName + ".jpg", m_CameraViewModel.PhotoImageData, false);

                            if (check)
                            {
                                m_bIsSavedBlobImage = true;
                            }
                            else
                            {
                                m_bIsSavedBlobImage = false;
                            }

                            m_dTimerUpload = m_swUpload.Elapsed.TotalSeconds;
                            m_swUpload.Stop();
                        }
                        catch(Exception ex)
                        {
                            strErrorMsg = ex.Message;
                            m_bIsSavedBlobImage = false;
                            SetIsLoading(false);
                        }

                        System.Console.WriteLine("WELVETRA Xamarin - Mission Image : " + m_CameraViewModel.ImageSize);

                        // Each continuation sets its own flag and then checks both with no await
                        // in between. Only the one that finishes second sees both flags true and
                        // sends the request.
                        if (m_bIsSavedBlobImage && m_bIsSavedBlobThumbnailImage)
                        {
                            string strComment = ClsInterfaceSettings.getInstance().PhoneModel + " / " + _strFileName + " / " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize;
                            ServerLog.ServerWriteLog("request", strComment, strErrorMsg, @"ChallengeMissionUpload", @"AzureStorage", "appdebug");
                            SetChargedMissionExecutionAPI_BLOB();
                        }
                        else if(!m_bIsFallbackRequested && (m_CameraViewModel.PhotoImageThumbData == null || m_nIsSavedBlobImageCount < 0 || m_nIsSavedBlobImageCount > BLOBIMAGE_SAVE_MAXCOUNT || m_nIsSavedBlobThumbnailImageCount < 0 || m_nIsSavedBlobThumbnailImageCount > BLOBIMAGE_SAVE_MAXCOUNT))
                        {
                            m_bIsFallbackRequested = true;
                            ServerLog.ServerWriteLog("request", "Send old API! Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strErrorMsg, @"ChallengeMissionUpload", @"requestSetChargedMissionExecution", "appdebug");
                            SetChargedMissionExecutionAPI();
                        }
                    }
                });

                // Thumbnail upload, queued right after the full-image one. It is skipped entirely
                // when no thumbnail bytes exist, and the full-image continuation's null-thumbnail
                // check covers that case.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (m_CameraViewModel.PhotoImageThumbData != null)
                    {
                        string strErrorMsg = "";

                        try
                        {
                            var check = await SendImageToBLOB(_strFileName + "_thumb.jpg", m_CameraViewModel.PhotoImageThumbData, true);

                            if (check)
                            {
                                m_bIsSavedBlobThumbnailImage = true;
                            }
                            else
                            {
                                m_bIsSavedBlobThumbnailImage = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            strErrorMsg = ex.Message;
                            m_bIsSavedBlobThumbnailImage = false;
                        }

                        System.Console.WriteLine("WELVETRA Xamarin - Mission Thumbnail Image : " + m_CameraViewModel.ThumbImageSize);

                        if (m_bIsSavedBlobImage && m_bIsSavedBlobThumbnailImage)
                        {
                            string strComment = ClsInterfaceSettings.getInstance().PhoneModel + " / " + _strFileName + " / " + m_CameraViewModel.ThumbImageSize + "x" + m_CameraViewModel.ThumbImageSize;
                            ServerLog.ServerWriteLog("request", strComment, strErrorMsg, @"ChallengeMissionUpload", @"AzureStorage", "appdebug");
                            SetChargedMissionExecutionAPI_BLOB();
                        }
                        else if (!m_bIsFallbackRequested && (m_nIsSavedBlobImageCount < 0 || m_nIsSavedBlobImageCount > BLOBIMAGE_SAVE_MAXCOUNT || m_nIsSavedBlobThumbnailImageCount < 0 || m_nIsSavedBlobThumbnailImageCount > BLOBIMAGE_SAVE_MAXCOUNT))
                        {
                            m_bIsFallbackRequested = true;
                            ServerLog.ServerWriteLog("request", "Send old API! Image : " + m_CameraViewModel.ThumbImageSize + "x" + m_CameraViewModel.ThumbImageSize, strErrorMsg, @"ChallengeMissionUpload", @"AzureStorage", "appdebug");
                            SetChargedMissionExecutionAPI();
                        }
                    }
                });
            }
            catch (System.Exception ex)
            {
                // Releasing the guard here lets the user retry after a failure that happened
                // before the uploads were queued.
                IsRequestMissionExecution = false;
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
                SetIsLoading(false);
            }
        }


        /// <summary>
        /// Shows or hides the full-page overlay. Errors, such as overlay not yet existing, are
        /// logged instead of being thrown.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                overlay.IsVisible = bStatus;
            }
            catch(System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
            }
        }


        /// <summary>
        /// 이미지를 blob에 append 해주는 함수
        /// </summary>
        /// <param name="photoImageData">사진 이미지</param>
        /// <param name="nIsCalledCount">함수 대출 횟수</param>
        /// <returns>성공 여부</returns>
        public async Task<bool> SendImageToBLOB(string strFileName, byte[] photoImageData, bool bIsTumbnail, int nIsCalledCount = 0)
        {
            try
            {
                // Null data releases the submit guard and marks both counters as errored (-1).
                // That forces whichever continuation checks next onto the inline-image path.
                if (photoImageData == null)
                {
                    IsRequestMissionExecution = false;
                    SetIsLoading(false);
                    m_nIsSavedBlobImageCount = -1;
                    m_nIsSavedBlobThumbnailImageCount = -1;
                    return false;
                }

                // nIsCalledCount is incremented after each attempt and written to the matching
                // counter, whether or not the attempt succeeded.
                var saveMissionImageresult = await DownloadedImageModel.PerformBlobOperation(strFileName, photoImageData);
                nIsCalledCount++;
                if (bIsTumbnail)
                {
                    m_nIsSavedBlobThumbnailImageCount = nIsCalledCount;
                }
                else
                {
                    m_nIsSavedBlobImageCount = nIsCalledCount;
                    // The file name is recorded even when the attempt fails, so PhotoImageURL
                    // always holds the name of the last full-image attempt.
                    m_CameraViewModel.PhotoImageURL = strFileName;
                }

                if (saveMissionImageresult)
                {
                    return saveMissionImageresult;
                }

                if (!saveMissionImageresult && nIsCalledCount <= BLOBIMAGE_SAVE_MAXCOUNT)
                {
                    return await SendImageToBLOB(strFileName, photoImageData, bIsTumbnail, nIsCalledCount);
                }
            }
            catch (System.Exception ex)
            {
                // An exception ends all retries for this image and sets both counters to -1, so
                // the fallback test in either continuation will match.
                IsRequestMissionExecution = false;
                ServerLog.ServerWriteLog("Fail", "SendImageToBLOB Exception : ", ex.ToString(), @"ChallengeMissionUpload", @"AzureStorage", "appdebug");
                SetIsLoading(false);
                m_nIsSavedBlobImageCount = -1;
                m_nIsSavedBlobThumbnailImageCount = -1;
            }

            return false;
        }

        /// <summary>
        /// 전처리가 완료된 데이터 셋을 서버에 요청하여 등록 합니다.
        /// </summary>
        public async void SetChargedMissionExecutionAPI_BLOB()
        {
            try
            {

                m_CameraViewModel.IsBusyImage = true;

                if (m_CameraViewModel.PhotoImageData == null || m_CameraViewModel.PhotoImageThumbData == null)
                {
                    IsRequestMissionExecution = false;
                    SetIsLoading(false);
                    return;
                }

                if (m_ChargedMissionCard.RendingData == null)
                {
                    IsRequestMissionExecution = false;
                    SetIsLoading(false);
                    return;
                }
                
                string strCertificateCheckboxIDX = "";

                // Joins the IDX of every checked item into a comma list. For example, if items
                // with IDX 3 and 7 are checked, the builder holds "3,7," and the trailing comma is
                // removed to give "3,7". With nothing checked the value stays empty.
                if(m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null && m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    StringBuilder strSBuilder = new StringBuilder();
                    for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                    {
                        if(m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].IsCheck)
                        {
                            strSBuilder.Append(m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX.ToString());
                            strSBuilder.Append(",");
                        }
                    }
                    strCertificateCheckboxIDX = strSBuilder.ToString();

                    if (strCertificateCheckboxIDX.Length > 0 && strCertificateCheckboxIDX.LastIndexOf(',') == strCertificateCheckboxIDX.Length - 1)
                    {
                        strCertificateCheckboxIDX = strCertificateCheckboxIDX.Remove(strCertificateCheckboxIDX.Length - 1);
                    }
                }

                #region 미션 수행 요청
                MissionDetailLandingData missionCardData = JsonConvert.DeserializeObject<MissionDetailLandingData>(m_ChargedMissionCard.RendingData);
                // Reg_Content carries the blob file name set by SendImageToBLOB, not the image
                // bytes. Reg_Date uses the short date format of the current culture.
                HttpContent contentPost = new StringContent(JsonConvert.SerializeObject(new
                {
                    ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                    CUID = ClsInterfaceSettings.getInstance().CUID,
                    Mission_IDX = missionCardData.MissionCode.ToString(),
                    Reg_Date = m_CameraViewModel.CameraMissionCurTime.ToShortDateString(),
                    Reg_Content = m_CameraViewModel.PhotoImageURL,
                    Reg_Comment = m_CameraViewModel.Comment,
                    Challenge_Mission_Certificate_CheckboxIDXs = strCertificateCheckboxIDX
                }), Encoding.UTF8, "Application/json");

                Network network = new Network();

                if (m_swRequestAPI != null)
                {
                    m_swRequestAPI.Reset();
                    m_swRequestAPI.Start();
                }

                // Sends the JSON body to the V2 action under the ChargedChallenge path, passing
                // 10000 as the last argument.
                var result = await network.HttpRequestAPI(URL_GET_CHARGED_MISSION_EXCUTION_V2, contentPost, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                m_dTimerRequestAPI = m_swRequestAPI.Elapsed.TotalSeconds;
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                // For example, 1.2 s of processing, 3.4 s of upload and 0.8 s of request give a
                // total of 5.4 s in the failure log text.
                m_dTimerTotal = m_dTimerProcessing + m_dTimerUpload + m_dTimerRequestAPI;

                if (result.IsSuccess)
                {
                    m_CameraViewModel.IsBusyImage = false;

                    // EvtCompetePhoto로 보냄
                    EventCompletePhoto?.Invoke(this, m_CameraViewModel);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        string strPostTimeLog = @"60sec timeout : Image Size : " + m_strMissionImageSize + @" / Processing : " + m_dTimerProcessing.ToString("0.0#") + @"s / Upload : " + m_dTimerUpload.ToString("0.0#") + @"s / RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") + @"s / Total Time : " + m_dTimerTotal.ToString("0.0#") + @"s";

                        if (!string.IsNullOrEmpty(result.ErrorMsg))
                        {
                            // Three specific server messages also get a separate Fail entry in the
                            // upload log. Every failure is written to the network error log either
                            // way.
                            if (result.ErrorMsg.Equals(@"수행된 미션정보가 없습니다.") || result.ErrorMsg.Equals(@"첨부된 파일이 없습니다.") || result.ErrorMsg.Equals(@"원본파일이 없습니다."))
                            {
                                ServerLog.ServerWriteLog("Fail", "Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strPostTimeLog + result.ErrorMsg, @"ChallengeMissionUpload", URL_GET_CHARGED_MISSION_EXCUTION_V2, "appdebug");
                            }
                        }

                        ServerLog.ServerWriteLog("ServerError", "", strPostTimeLog + result.ErrorMsg, @"", result.URL, "AppNetworkErrorLog");
                        // The alert and EventFail run in a queued main-thread callback, while the
                        // guard is released right away below. The user can tap complete again
                        // while the alert is still open.
                        await DisplayAlert("", result.ErrorMsg, AppResources.common_string_1);
                        m_CameraViewModel.IsBusyImage = false;
                        EventFail?.Invoke(null, null);
                    });

                    IsRequestMissionExecution = false;
                }

                #endregion

                // Runs for both success and failure, so the overlay is hidden before any queued
                // failure alert appears.
                m_CameraViewModel.IsBusyImage = false;
                SetIsLoading(false);
            }
            catch (System.Exception ex)
            {
                // An exception stops every timer and releases the guard. The log text uses
                // whatever timings were recorded before the failure.
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();
                m_CameraViewModel.IsBusyImage = false;
                IsRequestMissionExecution = false;
                string strPostTimeLog = @"60sec timeout : Image Size : " + m_strMissionImageSize + @" / Processing : " + m_dTimerProcessing.ToString("0.0#") + @"s / Upload : " + m_dTimerUpload.ToString("0.0#") + @"s / RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") + @"s / Total Time : " + m_dTimerTotal.ToString("0.0#") + @"s";
                ServerLog.ServerWriteLog("Fail", "Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strPostTimeLog + ex.ToString(), @"ChallengeMissionUpload", @"SetChargedMissionExecutionV2 try catch", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Convert Image Size KB or MB or GB
        /// </summary>
        /// <param name="bytes">바이트 크기</param>
        /// <returns>단위가 붙은 크기 문자열</returns>
        string FormatByteSize(double bytes)
        {
            string[] unit = { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
            int s = 0;
            do
            {
                bytes = bytes / 1024;
                s++;
            } while (bytes >= 1024);
            return string.Format("{0:0.00} {1}", bytes, unit[s]);
        }

        /// <summary>
        /// 전처리가 완료된 데이터 셋을 서버에 요청하여 등록 합니다.
        /// </summary>
        public async void SetChargedMissionExecutionAPI()
        {
            try
            {
                m_CameraViewModel.IsBusyImage = true;

                if (m_CameraViewModel.PhotoImageData == null)
                {
                    IsRequestMissionExecution = false;
                    SetIsLoading(false);
                    return;
                }

                var bytes = m_CameraViewModel.PhotoImageData;
                // The whole image is encoded before the RendingData check, so a missing
                // RendingData still costs the base64 conversion.
                var base64str = Convert.ToBase64String(bytes);

                if (m_ChargedMissionCard.RendingData == null)
                {
                    IsRequestMissionExecution = false;
                    SetIsLoading(false);
                    return;
                }

                string strCertificateCheckboxIDX = "";

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null && m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    StringBuilder strSBuilder = new StringBuilder();
                    for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                    {
                        if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].IsCheck)
                        {
                            strSBuilder.Append(m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX.ToString());
                            strSBuilder.Append(",");
                        }
                    }
                    strCertificateCheckboxIDX = strSBuilder.ToString();

                    if (strCertificateCheckboxIDX.Length > 0 && strCertificateCheckboxIDX.LastIndexOf(',') == strCertificateCheckboxIDX.Length - 1)
                    {
                        strCertificateCheckboxIDX = strCertificateCheckboxIDX.Remove(strCertificateCheckboxIDX.Length - 1);
                    }
                }

                #region 미션 수행 요청
                MissionDetailLandingData missionCardData = JsonConvert.DeserializeObject<MissionDetailLandingData>(m_ChargedMissionCard.RendingData);
                HttpContent contentPost = new StringContent(JsonConvert.SerializeObject(new
                {
                    ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                    CUID = ClsInterfaceSettings.getInstance().CUID,
                    Mission_IDX = missionCardData.MissionCode.ToString(),
                    Reg_Date = m_CameraViewModel.CameraMissionCurTime.ToShortDateString(),
                    Reg_Comment = m_CameraViewModel.Comment,
                    Challenge_Mission_Certificate_CheckboxIDXs = strCertificateCheckboxIDX,
                    Upload_File = base64str,
                    Is_Converted_To_Jpeg = false
                }), Encoding.UTF8, "Application/json");

                Network network = new Network();

                if (m_swRequestAPI != null)
                {
                    m_swRequestAPI.Reset();
                    m_swRequestAPI.Start();
                }

                var result = await network.HttpRequestAPI(URL_GET_CHARGED_MISSION_EXCUTION, contentPost, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                m_dTimerRequestAPI = m_swRequestAPI.Elapsed.TotalSeconds;
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                m_dTimerTotal = m_dTimerProcessing + m_dTimerUpload + m_dTimerRequestAPI;

                if (result.IsSuccess)
                {
                    m_CameraViewModel.IsBusyImage = false;

                    // EvtCompetePhoto로 보냄
                    EventCompletePhoto?.Invoke(this, m_CameraViewModel);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        string strPostTimeLog = @"60sec timeout : Image Size : " + m_strMissionImageSize + @" / Processing : " + m_dTimerProcessing.ToString("0.0#") + @"s / Upload : " + m_dTimerUpload.ToString("0.0#") + @"s / RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") + @"s / Total Time : " + m_dTimerTotal.ToString("0.0#") + @"s";

                        // Every failure here is logged under the inline-image action name before
                        // the alert is shown.
                        ServerLog.ServerWriteLog("Fail", "Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strPostTimeLog + result.ErrorMsg, @"ChallengeMissionUpload", URL_GET_CHARGED_MISSION_EXCUTION, "appdebug");
                        await DisplayAlert("", result.ErrorMsg, AppResources.common_string_1);
                        m_CameraViewModel.IsBusyImage = false;
                        EventFail?.Invoke(null, null);
                    });

                    IsRequestMissionExecution = false;
                }

                #endregion

                m_CameraViewModel.IsBusyImage = false;
                SetIsLoading(false);
            }
            catch (System.Exception ex)
            {
                // Same cleanup as the blob variant, except the stopwatches are not stopped here.
                m_CameraViewModel.IsBusyImage = false;
                IsRequestMissionExecution = false;
                string strPostTimeLog = @"60sec timeout : Image Size : " + m_strMissionImageSize + @" / Processing : " + m_dTimerProcessing.ToString("0.0#") + @"s / Upload : " + m_dTimerUpload.ToString("0.0#") + @"s / RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") + @"s / Total Time : " + m_dTimerTotal.ToString("0.0#") + @"s";
                ServerLog.ServerWriteLog("Fail", "Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strPostTimeLog + ex.ToString(), @"ChallengeMissionUpload", @"SetChargedMissionExecution try catch", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Copies the media file's stream into a byte array sized to the stream length with one
        /// read, then disposes the file.
        /// </summary>
        private async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            var bindstream = file.GetStream();
            byte[] bindimage_StreamBytes = new byte[bindstream.Length];
            await bindstream.ReadAsync(bindimage_StreamBytes, 0, (int)bindstream.Length);

            file.Dispose();

            return bindimage_StreamBytes;
        }

        /// <summary>
        /// 인증 체크 리스트 데이터 바인딩
        /// </summary>
        private void SetCheckboxListView()
        {
            try
            {
                if (m_ChargedMissionCard == null)
                {
                    return;
                }

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList == null)
                {
                    StackLayoutCertificateCheckboxList.IsVisible = false;
                    return;
                }

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    StackLayoutCertificateCheckboxList.IsVisible = true;

                    foreach (var item in m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList)
                    {
                        try
                        {
                            // Every item starts unchecked on each bind, so each gets the off icon.
                            // A previous selection is not kept when the page is rebuilt.
                            item.IsCheck = false;

                            if (item.IsCheck)
                            {
                                item.CheckIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOn.png");
                            }
                            else
                            {
                                item.CheckIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOff.png");
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // The cell factory is built only once and reused. Each cell created from it
                // subscribes this page to its text and checkbox events, and the factory is needed
                // because DataTemplate.CreateContent gives the cell no access to the page.
                if (m_DataTemplateCheckboxList == null)
                {
                    m_DataTemplateCheckboxList = new Func<object>(() =>
                    {
                        CertificateCheckboxListViewCell cell = new CertificateCheckboxListViewCell();

                        cell.EvtContentLink_Clicked += CertificateCheckboxListViewCell_EvtContentLink_Clicked;
                        cell.EvtCheckButton_Clicked += CertificateCheckboxListViewCell_EvtCheckButton_Clicked;

                        return cell;
                    });
                    StackLayoutCertificateCheckboxList.ItemTemplate = new DataTemplate(m_DataTemplateCheckboxList);
                }                

                // The full list is shown, and the control is bound to the card's own list.
                // Replacing entries in that list in the click handlers updates what the submit
                // methods read.
                StackLayoutCertificateCheckboxList.IsAllData = true;
                StackLayoutCertificateCheckboxList.ItemsSource = m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList;
            }
            catch(Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// 체크박스 리스트 - 텍스트 클릭 시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CertificateCheckboxListViewCell_EvtContentLink_Clicked(object sender, ChallengeMissionCertificateCheckbox e)
        {
            try
            {
                if(e == null)
                {
                    SetIsLoading(false);
                    return;
                }

                switch (e.ViewCode)
                {
                    case (int)CertificateCheckboxViewCode.Landing:
                        {
                            /// 랜딩 페이지 여는 이벤트 발생
                            if (string.IsNullOrEmpty(e.RendingCode) == false)
                            {
                                // Landing is raised only when RendingCode is non-empty.
                                // RendingData is passed along as it is, possibly null.
                                EvtBroadCastLanding?.Invoke(this, new string[] { e.RendingCode, e.RendingData });
                            }
                            break;
                        }
                    case (int)CertificateCheckboxViewCode.Popup:
                        {
                            SetIsLoading(false);
                            /// 팝업 페이지 생성
                            if (m_CommonWebVewPage != null) m_CommonWebVewPage = null;

                            CommonWebVewModel commonWebVewModel = new CommonWebVewModel()
                            {
                                HeaderTitle = e.ChallengeMissionCertificateCheckboxText,
                                WebViewCallBackName = "MissionCertificateCheckListCallBack",
                                PageURL = e.WebViewUrl + "?ChallengeID=" + ClsInterfaceSettings.getInstance().ChallengeID
                                    + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode
                            };

                            m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                            m_CommonWebVewPage.InitData();

                            //// push 스타일로 페이지 표출
                            Navigation.PushModalAsync(m_CommonWebVewPage, false);

                            break;
                        }
                    case (int)CertificateCheckboxViewCode.OutLink:
                        {
                            // Opens the link only when it begins with "http", which also matches
                            // "https". An invalid URI is ignored.
                            if (string.IsNullOrEmpty(e.OutLinkURL) == false && e.OutLinkURL.IndexOf("http") == 0)
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(e.OutLinkURL));
                                }
                                catch
                                {

                                }
                            }
                            break;
                        }
                }

                // Replaces the first entry with the same IDX by the event's item. Items with no
                // match are not added.
                for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX == e.ChallengeMissionCertificateCheckboxIDX)
                    {
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i] = e;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
            }

        }

        /// <summary>
        /// 체크박스 버튼 클릭 시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CertificateCheckboxListViewCell_EvtCheckButton_Clicked(object sender, ChallengeMissionCertificateCheckbox e)
        {
            try
            {
                if (e == null)
                {
                    SetIsLoading(false);
                    return;
                }

                for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX == e.ChallengeMissionCertificateCheckboxIDX)
                    {
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i] = e;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), @"", @"", "appdebug");
            }
        }
    }
}
