/*
 * Shows a captured mission photo with its certificate checklist, comment box and question box, and
 * submits it as a challenge mission entry. The constructor takes a view model and, when the
 * context is a ChargedMissionCard, uses the card to set the icon, checklist and watermark list. It
 * then reprocesses the photo bytes through ClsMissionCapture and binds everything to the page. On
 * completion the photo and thumbnail are saved on the device, then uploaded to Azure Storage BLOB
 * by two main-thread callbacks that share saved flags and attempt counters. Once both uploads
 * succeed, the V2 endpoint is called with the blob file name; if an attempt counter goes out of
 * range, the older endpoint is called once with the image as Base64. Three stopwatches time local
 * saving, the main upload and the API request for failure logs, and IsRequestMissionExecution
 * blocks repeated submission until a failure path clears it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using Plugin.Connectivity;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Models;
using Newtonsoft.Json;
using System.Threading.Tasks;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Base.Interface;
using SkiaSharp;
using ImageCircle.Forms.Plugin.Abstractions;
using Syncfusion.ListView.XForms;
using System.Windows.Input;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class CameraViewPage : ContentPage
    {
        #region - Constants -

        /// <summary>
        /// Path segment passed with both mission execution endpoints to HttpRequestAPI. The V2
        /// endpoint receives the uploaded blob file name, while the older one receives the image
        /// itself as a Base64 string.
        /// </summary>
        const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        const string URL_GET_CHARGED_MISSION_EXCUTION = "SetChargedMissionExecution"; //- 챌린지 이행 미션 업로드
        const string URL_GET_CHARGED_MISSION_EXCUTION_V2 = "SetChargedMissionExecutionV2"; //- 챌린지 이행 미션 업로드

        const float CONTENT_TOPVIEW_HEIGHT = 196f; //- CameraViewPage 에서 Top에 해당하는 뷰의 높이값
        const float CONTENT_BOTTOMVIEW_HEIGHT = 128f; //- CameraViewPage 에서 Bottom에 해당하는 뷰의 높이값

        /// <summary>
        /// SendImageToBLOB retries while its attempt count is at most this value, so one image gets
        /// up to four upload attempts (counts 1 to 4). A final count of 4 exceeds this limit, and
        /// that is what switches btnComplete_Clicked to the older endpoint.
        /// </summary>
        const int BLOBIMAGE_SAVE_MAXCOUNT = 3; //- BLOB 이미지 저장 최대 시도 횟수
        #endregion

        #region - Variables -
        double width, height;

        double fCameraViewWidth;
        double fCameraViewHeight;
        double fImageViewWidth;
        double fImageViewHeight;

        ChargedMissionCard m_ChargedMissionCard;
        CameraViewModel m_CameraViewModel;

        CommonWebVewPageNew m_CommonWebVewPage = null;

        SKBitmap ShareBitmap;

        /// <summary>
        /// Attempt counter shared by SendImageToBLOB and the upload callbacks. It is -1 when not
        /// started or aborted (null data or exception), set to 0 just before uploading, and 1 to 4
        /// for attempts made; any value below 0 or above BLOBIMAGE_SAVE_MAXCOUNT sends the older
        /// endpoint.
        /// </summary>
        private int m_nIsSavedBlobImageCount = -1; //- CheckIsSavedBlob - 이미지 페이지 URL 파라미터 페이지 변수 (일반 이미지)
        private int m_nIsSavedBlobThumbnailImageCount = -1; //- CheckIsSavedBlob - 이미지 페이지 URL 파라미터 페이지 변수 (썸네일 이미지)
        /// <summary>
        /// Set from the awaited SendImageToBLOB result. The callback that finds both this flag and
        /// the thumbnail flag true is the one that calls the V2 endpoint.
        /// </summary>
        private bool m_bIsSavedBlobImage = false; //- 일반 이미지가 Blob에 제대로 저장되었는지 판단 여부 (브라우저에서 배포된 이미지 파일 URL에 접근 하여 지정된 시도 횟수 만큼 200 ok 결과를 받으면 true 아니면 false)
        private bool m_bIsSavedBlobThumbnailImage = false; //- 썸네일 이미지  Blob에 제대로 저장되었는지 판단 여부 (브라우저에서 배포된 이미지 파일 URL에 접근 하여 지정된 시도 횟수 만큼 200 ok 결과를 받으면 true 아니면 false)
        /// <summary>
        /// Set once the older endpoint has been called, so the full image and thumbnail callbacks
        /// cannot both fall back. It is reset at each submission.
        /// </summary>
        private bool m_bIsSentOldAPI = false;
        /// <summary>
        /// Filled by FormatByteSize from the full image length and used only inside the failure log
        /// text.
        /// </summary>
        private string m_strMissionImageSize = ""; //- 미션 이미지 사이즈 로깅 (이미지 서버 로깅용)

        //- 이미지 서버 로깅용 시간, 초 계산 로직
        private Stopwatch m_swProcessing;
        /// <summary>
        /// m_swProcessing times the local photo saves, this one times the full image upload only,
        /// and m_swRequestAPI times the HTTP call. The thumbnail upload is not timed.
        /// </summary>
        private Stopwatch m_swUpload;
        private Stopwatch m_swRequestAPI;
        /// <summary>
        /// Elapsed seconds read from the stopwatches. m_dTimerTotal is their sum, computed after
        /// the API call returns, and all four are zeroed at each submission.
        /// </summary>
        private double m_dTimerProcessing;
        private double m_dTimerUpload;
        private double m_dTimerRequestAPI;
        private double m_dTimerTotal;

        /// <summary>
        /// Challenge ID used in the blob file name, both request bodies and the checklist web page
        /// URL. The constructor falls back to the saved setting when the argument is below 1.
        /// </summary>
        int m_nSelectedChallengeID;

        #endregion

        #region - Events -

        /// <summary>
        /// Raised with the view model after a successful submission, once its confirmation alert is
        /// closed.
        /// </summary>
        public event EventHandler<CameraViewModel> EventCompletePhoto;

        public event EventHandler EventGoCertificateRulePage;
        public event EventHandler EventClose;
        /// <summary>
        /// Raised with a null sender and null arguments after the failure alert closes, from the
        /// failure branch of either endpoint.
        /// </summary>
        public event EventHandler EventFail;
        /// <summary>
        /// Raised by the checklist link handler with a two-element array: the item's RendingCode,
        /// then its RendingData.
        /// </summary>
        public event EventHandler<string[]> EvtBroadCastLanding;

        /// <summary>
        /// Guard against a second submission. It is set at the start of btnComplete_Clicked and
        /// cleared only on failure paths, so after a successful submission it stays true and
        /// further taps return early.
        /// </summary>
        public bool IsRequestMissionExecution { get; set; } = false;
        #endregion

        /// <summary>
        /// Builds the page from a view model and an optional mission card context. Any exception
        /// during setup is logged and the loading overlay is hidden, so the page can appear only
        /// partly initialized.
        /// </summary>
        public CameraViewPage(object context, CameraViewModel cameraViewModel, int nChallengeID)
        {
            try
            {
                //- Data Set
                m_nSelectedChallengeID = nChallengeID;
                IsRequestMissionExecution = false;
                // A non-positive ID is replaced with the stored ChallengeID setting when that
                // parses as an int. If parsing fails the original value stays, for example 0.
                if (m_nSelectedChallengeID < 1)
                {
                    int nSelectedChallengeID = 0;
                    if (int.TryParse(ClsInterfaceSettings.getInstance().ChallengeID, out nSelectedChallengeID))
                    {
                        m_nSelectedChallengeID = nSelectedChallengeID;
                    }
                    //- 챌린지 ID가 0 일경우, 저장된 챌린지 ID 값을 넣어준다.
                }
                // Created here because the text box handlers and the submission code call Stop and
                // Reset on these stopwatches without checking for null.
                m_swProcessing = new Stopwatch();
                m_swUpload = new Stopwatch();
                m_swRequestAPI = new Stopwatch();
                //- initialize components
                if (context.GetType() == typeof(ChargedMissionCard))
                {
                    m_ChargedMissionCard = (ChargedMissionCard)context;
                    //- Mission Image Mark 설정
                    if (!string.IsNullOrEmpty(m_ChargedMissionCard.RendingData))
                    {
                        // RendingData is JSON for MissionDetailLandingData, and its category code
                        // picks the icon. Meal, exercise and eye body each have their own image;
                        // every other category gets the fourth image. A parse error here goes to
                        // the constructor's catch.
                        MissionDetailLandingData missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                        if (missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.Meal)
                        {
                            cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewMeal.png");
                        }
                        else if (missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.Exercise)
                        {
                            cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewExercise.png");
                        }
                        else if (missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.EyeBody)
                        {
                            cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewEyeBody.png");
                        }
                        else
                        {
                            cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewB2B.png");
                        }
                    }
                    // The checklist panel shows only when the card has at least one certificate
                    // item; a null or empty list hides it.
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null && m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                    {
                        cameraViewModel.IsViewCheckList = true;
                    }
                    else
                    {
                        cameraViewModel.IsViewCheckList = false;
                    }
                    // The watermark list is copied only when it is non-empty; otherwise any list
                    // already on the view model is kept.
                    if (m_ChargedMissionCard.WaterMarkList != null && m_ChargedMissionCard.WaterMarkList.Count > 0)
                    {
                        cameraViewModel.WaterMarkList = m_ChargedMissionCard.WaterMarkList;
                    }
                }
                m_CameraViewModel = cameraViewModel;
                // The checklist starts open, and btnOpenCheckList_Clicked flips this flag
                // afterwards.
                m_CameraViewModel.IsOpenCheckList = true;

                //- Bitmap에 DateTime을 그리는 함수
                #region - Set Watermark -
                if (m_CameraViewModel.PhotoImageData != null && m_CameraViewModel.PhotoImage == null)
                {
                    var cls = new ClsMissionCapture(m_CameraViewModel);
                    // CreateBitmapNew returns the processed image bytes and reports ImageSize. On
                    // a null result the original bytes are kept and no thumbnail is made.
                    var _array = cls.CreateBitmapNew();
                    m_CameraViewModel.ImageSize = cls.ImageSize;
                    if (_array != null)
                    {
                        m_CameraViewModel.PhotoImageData = _array;
                        // The stream factory reads the field each time it runs, so it decodes
                        // whatever array PhotoImageData holds at that moment.
                        m_CameraViewModel.PhotoImage = ImageSource.FromStream(() => { return new MemoryStream(m_CameraViewModel.PhotoImageData); });
                        Image testImageView = new Image();
                        testImageView.Source = m_CameraViewModel.PhotoImage;
                        // The thumbnail comes from the same ClsMissionCapture instance. A null
                        // result leaves any earlier PhotoImageThumbData in place, and
                        // SetChargedMissionExecutionAPI_BLOB later refuses to send without a
                        // thumbnail.
                        var thumb = cls.CreateBitmapToThumb();
                        m_CameraViewModel.ThumbImageSize = cls.ThumbImageSize;
                        if (thumb != null)
                        {
                            m_CameraViewModel.PhotoImageThumbData = thumb;
                        }
                    }
                    // Decodes the final bytes only to read their pixel width and height into the
                    // image view size fields.
                    using (Stream stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
                    {
                        var SKimage = SKBitmap.Decode(stream);
                        fImageViewWidth = SKimage.Width;
                        fImageViewHeight = SKimage.Height;
                    }
                }
                #endregion

                // The XAML controls exist only after this call, so the sizing, binding and
                // checklist setup below must stay after it.
                InitializeComponent();


                var dw = ClsInterfaceSettings.getInstance().DisplayWidth;
                // Square preview sized to the display width minus 16 on each side; for example, a
                // display width of 375 gives 343 by 343.
                ImgCamera.WidthRequest = ImgCamera.HeightRequest = dw - 32.0f;

                VisualStateManager.GoToState(ImgCamera, "Portrait");
                //- CameraModel Set
                if (m_ChargedMissionCard != null && m_CameraViewModel != null)
                {
                    // The certificate title is copied only when a card was given.
                    m_CameraViewModel.ChallengeMissionCertificateTitle = m_ChargedMissionCard.ChallengeMissionCertificateTitle;
                }
                Container.BindingContext = m_CameraViewModel;
                // Fills the checklist list view from the card and sizes its cells and height; see
                // SetCheckboxListView.
                SetCheckboxListView();
                _ = CrossConnectivity.Current.ConnectionTypes;
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                // Setup failures go to the server log on the appdebug channel, the same pattern
                // the handlers below use.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Only forwards to the base class; an exception during layout is logged instead of
        /// propagating.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);   
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Forwards the close button to EventClose with the original sender and arguments. The page
        /// does not navigate away by itself here.
        /// </summary>
        async void OnCloseAsync(object sender, EventArgs e)
        {
            //- OnClose Event -> BroadCast CameraView Close!

            try
            {
                EventClose.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }

        }

        // Comment text changed event
        void editlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        // Question text changed event
        void txtlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        // Right after the comment
        void txtlResolution_Clicked(object sender, EventArgs e)
        {
            try
            {
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                // The label acts as a placeholder: hiding it and showing the editor switches the
                // comment area into edit mode.
                txtlResolution.IsVisible = false;
                editlResolution.IsVisible = true;

                // Focus is set, dropped and set again across two main-thread posts and one 10 ms
                // timer tick. Returning false stops the timer after that single tick, and the
                // visibility swap is repeated just before the final focus.
                Device.BeginInvokeOnMainThread(() =>
                {
                    editlResolution.Focus();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        editlResolution.Unfocus();

                        Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                        {
                            txtlResolution.IsVisible = false;
                            editlResolution.IsVisible = true;

                            editlResolution.Focus();

                            return false;

                        });

                    });

                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        // When the focus on the comment is lost
        void editlResolution_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The editor stays visible only when it holds text. Null or empty text restores
                // the placeholder label.
                if (editlResolution != null &&
                    editlResolution.Text != null &&
                    editlResolution.Text.Length > 0)
                {
                    if (txtlResolution != null)
                    {
                        txtlResolution.IsVisible = false;
                    }

                    if (editlResolution != null)
                    {
                        editlResolution.IsVisible = true;
                    }

                }
                else
                {
                    if (txtlResolution != null)
                    {
                        txtlResolution.IsVisible = true;
                    }

                    if (editlResolution != null)
                    {
                        editlResolution.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        // Content Touch Event for ios crash Resolution
        void editlResolution_focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Focus is requested again from inside the focused handler only on Android; on
                // other platforms this handler does nothing.
                if (Device.RuntimePlatform == Device.Android && editlResolution != null)
                {
                    editlResolution.Focus();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //Right after the question
        void txtQuestion_Clicked(object sender, EventArgs e)
        {
            try
            {
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                // Same placeholder-to-editor swap as the comment box, applied to the question box.
                txtQuestion.IsVisible = false;
                editQuestion.IsVisible = true;

                // Same focus, unfocus and delayed refocus sequence as txtlResolution_Clicked, on
                // the question editor.
                Device.BeginInvokeOnMainThread(() =>
                {
                    editQuestion.Focus();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        editQuestion.Unfocus();

                        Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                        {
                            txtQuestion.IsVisible = false;
                            editQuestion.IsVisible = true;

                            editQuestion.Focus();

                            return false;

                        });

                    });

                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        // When the focus on the question is lost
        void editQuestion_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Non-empty question text keeps the editor visible; empty text brings the question
                // label back.
                if (editQuestion != null &&
                    editQuestion.Text != null &&
                    editQuestion.Text.Length > 0)
                {
                    if (txtlResolution != null)
                    {
                        txtQuestion.IsVisible = false;
                    }

                    if (editQuestion != null)
                    {
                        editQuestion.IsVisible = true;
                    }

                }
                else
                {
                    if (txtlResolution != null)
                    {
                        txtQuestion.IsVisible = true;
                    }

                    if (editQuestion != null)
                    {
                        editQuestion.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        // Content Touch Event for ios crash Resolution
        void editQuestion_focused(object sender, FocusEventArgs e)
        {
            try
            {
                // As with the comment editor, focus is requested again only on Android.
                if (Device.RuntimePlatform == Device.Android && editQuestion != null)
                {
                    editQuestion.Focus();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //- 인증 확인사항 텍스트 클릭 시, 완료 상태 변경
        void Handle_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // Tapping an item's text flips its IsCheck; tapped data of any other type is ignored.
            ChallengeMissionCertificateCheckbox certificateCheckbox = e.ItemData as ChallengeMissionCertificateCheckbox;
            if (certificateCheckbox == null) return;
            certificateCheckbox.IsCheck = !certificateCheckbox.IsCheck;
        }

        //- 완료할 인증항목 CheckButton Click
        void btnCheckListCell_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button's BindingContext is the certificate item of its cell, so this gives
                // the same toggle as tapping the row.
                Button btnTemp = sender as Button;
                if (btnTemp == null || btnTemp.BindingContext == null) return;

                ChallengeMissionCertificateCheckbox certificateCheckbox = btnTemp.BindingContext as ChallengeMissionCertificateCheckbox;
                if (certificateCheckbox == null) { return; }
                certificateCheckbox.IsCheck = !certificateCheckbox.IsCheck;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //- 인증 확인 사항 List Box Open function
        void btnOpenCheckList_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (m_CameraViewModel == null)
                {
                    return;
                }
                // Flips the view model flag and the list visibility. The close icon is shown while
                // the list is visible and the open icon while it is hidden.
                m_CameraViewModel.IsOpenCheckList = !m_CameraViewModel.IsOpenCheckList;
                listViewCertificateCheck.IsVisible = !listViewCertificateCheck.IsVisible;
                if (listViewCertificateCheck.IsVisible)
                {
                    imgOpenCheckList.Source = ImageResources.ImageResourceSource("imglistclose.png");
                }
                else
                {
                    imgOpenCheckList.Source = ImageResources.ImageResourceSource("imglistopen.png");
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //- Complete Function Click
        async void btnComplete_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Re-entry guard: a second tap while a submission is pending, or after a
                // successful one, does nothing.
                if (IsRequestMissionExecution)
                {
                    return;
                }
                IsRequestMissionExecution = true;
                SetIsLoading(true);

                Console.WriteLine("WELVETRA Xamarin - CameraViewPage : btnComplete_Clicked()");
                // Null or empty text from either editor is stored on the view model as an empty
                // string.
                string strComment = editlResolution.Text;
                string strQuestion = editQuestion.Text;

                if (string.IsNullOrEmpty(strComment))
                {
                    strComment = "";
                }
                if (string.IsNullOrEmpty(strQuestion))
                {
                    strQuestion = "";
                }
                m_CameraViewModel.Comment = strComment;
                m_CameraViewModel.QuestionToExpert = strQuestion;

                #region - Azure Storage BLOB Insert -
                // Computed first so failure logs can report the upload size; for example,
                // 1,572,864 bytes becomes "1.50 MB".
                m_strMissionImageSize = FormatByteSize(m_CameraViewModel.PhotoImageData.Length);

                //- Upload 시간 체크용 스탑워치 Processing / Upload / RequestAPI
                m_swProcessing.Reset();
                m_swUpload.Reset();
                m_swRequestAPI.Reset();

                // Processing time covers the two local saves below and ends before the uploads
                // start.
                if (m_swProcessing != null)
                {
                    m_swProcessing.Reset();
                    m_swProcessing.Start();
                }

                //- Upload 시간 체크용 Double
                m_dTimerProcessing = 0;
                m_dTimerUpload = 0;
                m_dTimerRequestAPI = 0;
                m_dTimerTotal = 0;

                // Mission type defaults to MissionDiary and is written back to the view model, so
                // the V2 request body carries the same value used in the file name.
                string strMissionType = "MissionDiary";
                if (!string.IsNullOrEmpty(m_CameraViewModel.MissionType))
                {
                    strMissionType = m_CameraViewModel.MissionType;
                }

                m_CameraViewModel.MissionType = strMissionType;
                // File name pattern: the type, the literal _IOS_, the CUID, the challenge ID, the
                // capture day as yyyyMMdd and the full capture time as yyyyMMddHHmmss, joined by
                // underscores. The same stem is used for the local saves and for both blob names.
                string strFileName = strMissionType + "_IOS_" + ClsInterfaceSettings.getInstance().CUID + "_" + m_nSelectedChallengeID.ToString() + "_" + m_CameraViewModel.CameraMissionCurTime.ToString("yyyyMMdd") +
                                "_" + m_CameraViewModel.CameraMissionCurTime.ToString("yyyyMMddHHmmss");
                // The thumbnail goes to the WelveTraCache location with a _thumb.jpg suffix, and
                // its result is not checked; only the full image save result is used below.
                await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(m_CameraViewModel.PhotoImageThumbData, "WelveTraCache", strFileName + "_thumb.jpg");
                bool bIsSavePhotoAsync = await DependencyService.Get<IPhotoLibrary>().SavePhotoAsync(m_CameraViewModel.PhotoImageData, "WelveTra", strFileName);

                //- Upload 시간 체크용 스탑워치 Processing Set
                m_dTimerProcessing = m_swProcessing.Elapsed.TotalSeconds;
                m_swProcessing.Stop();
                // A failed local save does not stop the uploads. Only when the image bytes are
                // null are the guard and overlay reset here.
                if (bIsSavePhotoAsync)
                {
                    Console.WriteLine("WELVETRA Xamarin SavePhotoAsync Success!! , strFileName : " + strFileName);
                }
                else
                {
                    Console.WriteLine("WELVETRA Xamarin SavePhotoAsync Fail!!");
                    if (m_CameraViewModel.PhotoImageData == null)
                    {
                        IsRequestMissionExecution = false;
                        SetIsLoading(false);
                    }
                }

                // Shared upload state is reset before the two callbacks are posted. Each callback
                // reads the other's flag and counter, so this reset must come first.
                m_bIsSavedBlobImage = false;
                m_bIsSavedBlobThumbnailImage = false;
                m_nIsSavedBlobImageCount = 0;
                m_nIsSavedBlobThumbnailImageCount = 0;
                m_bIsSentOldAPI = false;

                //- 일반 이미지 업로드
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (m_CameraViewModel.PhotoImageData != null)
                    {
                        // Cleared so a blob name from an earlier submission is not sent;
                        // SendImageToBLOB sets it again.
                        m_CameraViewModel.PhotoImageURL = "";
                        string strErrorMsg = "";
                        try
                        {
                            //- Upload 시간 체크용 스탑워치 Upload Set
                            if (m_swUpload != null)
                            {
                                m_swUpload.Reset();
                                m_swUpload.Start();
                            }

                            // Retries happen inside SendImageToBLOB. The awaited result is false
                            // after four failed attempts, on null data or on an exception.
                            bool bResultSendImageToBLOB = await SendImageToBLOB(strFileName + ".jpg", m_CameraViewModel.PhotoImageData, false);
                            m_bIsSavedBlobImage = bResultSendImageToBLOB;

                            //- Upload 시간 체크용 스탑워치 Upload Set
                            m_dTimerUpload = m_swUpload.Elapsed.TotalSeconds;
                            m_swUpload.Stop();
                        }
                        catch (Exception ex)
                        {
                            strErrorMsg = ex.Message;
                            m_bIsSavedBlobImage = false;
                            SetIsLoading(false);
                        }
                        Console.WriteLine("WELVETRA Xamarin - Mission Image : " + m_CameraViewModel.ImageSize);
                        // Both uploads confirmed: log the upload and call the V2 endpoint, which
                        // sends the blob name instead of the image bytes.
                        if (m_bIsSavedBlobImage && m_bIsSavedBlobThumbnailImage)
                        {
                            string strContent = ClsInterfaceSettings.getInstance().PhoneModel + " / " + strFileName + " / " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize;
                            ServerLog.ServerWriteLog("request", strContent, strErrorMsg, "ChallengeMissionUpload", "AzureStorage", "appdebug");//- Azure Storage 이미지 서버 로깅
                            SetChargedMissionExecutionAPI_BLOB();
                        }
                        else
                        {
                            // Fallback check. A counter of -1 (null data, exception or missing
                            // thumbnail) or 4 (retries used up) sends the image through the older
                            // endpoint, at most once per submission because of m_bIsSentOldAPI.
                            // For example, if the full image fails four times, the count 4 > 3
                            // triggers the old API even when the thumbnail succeeded.
                            if (!m_bIsSentOldAPI && (m_nIsSavedBlobImageCount < 0 || m_nIsSavedBlobImageCount > BLOBIMAGE_SAVE_MAXCOUNT || //- BLOB 이미지 업로드 체크 전에 실패할 경우 혹은 시도 횟수가 BLOBIMAGE_SAVE_MAXCOUNT 벗어날 경우
                                m_nIsSavedBlobThumbnailImageCount < 0 || m_nIsSavedBlobThumbnailImageCount > BLOBIMAGE_SAVE_MAXCOUNT))
                            {
                                m_bIsSentOldAPI = true;
                                ServerLog.ServerWriteLog("request", "Send old API! Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strErrorMsg, "ChallengeMissionUpload", "requestSetChargedMissionExecution", "appdebug");//- Old API로 전송 했을 경우
                                SetChargedMissionExecutionAPI();
                            }
                        }
                    }
                });

                //- 썸네일 이미지 업로드
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The thumbnail upload is not timed, but it shares the success and fallback
                    // checks with the full image callback.
                    if (m_CameraViewModel.PhotoImageThumbData != null)
                    {
                        string strErrorMsg = "";
                        try
                        {
                            bool bResultSendImageToBLOB = await SendImageToBLOB(strFileName + "_thumb.jpg", m_CameraViewModel.PhotoImageThumbData, true);
                            m_bIsSavedBlobThumbnailImage = bResultSendImageToBLOB;
                        }
                        catch (Exception ex)
                        {
                            strErrorMsg = ex.Message;
                            m_bIsSavedBlobThumbnailImage = false;
                        }
                        Console.WriteLine("WELVETRA Xamarin - Mission Thumbnail Image : " + m_CameraViewModel.ThumbImageSize);
                        // Same completion check as the full image callback, so the V2 endpoint is
                        // reached from whichever upload ends last.
                        if (m_bIsSavedBlobImage && m_bIsSavedBlobThumbnailImage)
                        {
                            string strContent = ClsInterfaceSettings.getInstance().PhoneModel + " / " + strFileName + " / " + m_CameraViewModel.ThumbImageSize + "x" + m_CameraViewModel.ThumbImageSize;
                            ServerLog.ServerWriteLog("request", strContent, strErrorMsg, "ChallengeMissionUpload", "AzureStorage", "appdebug");//- Azure Storage 이미지 서버 로깅
                            SetChargedMissionExecutionAPI_BLOB();
                        }
                        else
                        {
                            if (!m_bIsSentOldAPI && (m_nIsSavedBlobImageCount < 0 || m_nIsSavedBlobImageCount > BLOBIMAGE_SAVE_MAXCOUNT || //- BLOB 이미지 업로드 체크 전에 실패할 경우 혹은 시도 횟수가 BLOBIMAGE_SAVE_MAXCOUNT 벗어날 경우
                                m_nIsSavedBlobThumbnailImageCount < 0 || m_nIsSavedBlobThumbnailImageCount > BLOBIMAGE_SAVE_MAXCOUNT))
                            {
                                m_bIsSentOldAPI = true;
                                ServerLog.ServerWriteLog("request", "Send old API! Image : " + m_CameraViewModel.ThumbImageSize + "x" + m_CameraViewModel.ThumbImageSize, strErrorMsg, "ChallengeMissionUpload", "AzureStorage", "appdebug");//- Old API로 전송 했을 경우
                                SetChargedMissionExecutionAPI();
                            }
                        }
                    }
                    else
                    {
                        // A missing thumbnail sets its counter to -1. If the full image callback
                        // ends after this, its fallback check sends the older endpoint, which
                        // needs only the full image.
                        m_nIsSavedBlobThumbnailImageCount = -1;
                    }
                });
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception in the steps above clears the guard, so the user can tap again.
                IsRequestMissionExecution = false;

                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        //- Loading bar visible function
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // overlay is the loading layer; true shows it over the page.
                overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //- Image upload to Azure Storage BLOB
        public async Task<bool> SendImageToBLOB(string strFileName, byte[] photoImageData, bool bIsTumbnail, int nIsCalledCount = 0)
        {
            try
            {
                // Null data sets both counters to -1, so the calling callback's fallback check
                // fires.
                if (photoImageData == null)
                {
                    IsRequestMissionExecution = false;
                    SetIsLoading(false);

                    m_nIsSavedBlobImageCount = -1;
                    m_nIsSavedBlobThumbnailImageCount = -1;
                    return false;
                }
                // The bool result of PerformBlobOperation decides success; false leads to another
                // attempt below.
                bool bResult = await DownloadedImageModel.PerformBlobOperation(strFileName, photoImageData);
                nIsCalledCount += 1;
                if (bIsTumbnail)
                {
                    m_nIsSavedBlobThumbnailImageCount = nIsCalledCount;
                }
                else
                {
                    m_nIsSavedBlobImageCount = nIsCalledCount;
                    // The full image's blob name is stored on every attempt, failed or not, and
                    // the V2 request sends it as the image reference.
                    m_CameraViewModel.PhotoImageURL = strFileName;//- Azure Storage로 올린 이미지 파일 서버단 참조를 위해 전역변수로 할당함.
                }
                if (bResult)
                {
                    return bResult;
                }
                else
                {
                    if (!bResult)
                    {
                        // Trace: failures at counts 1, 2 and 3 retry; count 4 is not <= 3, so the
                        // fourth failure returns false and leaves the counter at 4.
                        if (nIsCalledCount <= BLOBIMAGE_SAVE_MAXCOUNT)//- 3번 재시도
                        {
                            Boolean bResultRetry = await SendImageToBLOB(strFileName, photoImageData, bIsTumbnail, nIsCalledCount);
                            return bResultRetry;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception ends the retries, clears the guard and overlay, and sets both
                // counters to -1.
                IsRequestMissionExecution = false;
                ServerLog.ServerWriteLog("Fail", "SendImageToBLOB Exception : ", ex.ToString(), "ChallengeMissionUpload", "AzureStorage", "appdebug");//- Azure Storage 이미지 서버 로깅
                SetIsLoading(false);

                m_nIsSavedBlobImageCount = -1;
                m_nIsSavedBlobThumbnailImageCount = -1;
                return false;
            }
        }

        //- Image upload to Azure Storage BLOB V2
        public async void SetChargedMissionExecutionAPI_BLOB()
        {
            try
            {
                m_CameraViewModel.IsBusyImage = true;

                // Both the full image bytes and the thumbnail bytes are required. Without either
                // one, the guard and overlay are cleared and nothing is sent.
                if (m_CameraViewModel.PhotoImageData == null || m_CameraViewModel.PhotoImageThumbData == null)
                {
                    IsRequestMissionExecution = false;
                    SetIsLoading(false);
                    return;
                }

                string strCertificateCheckBoxID = "";
                // Joins the IDX values of checked items with commas and drops the trailing comma;
                // for example, items 3 and 7 checked give "3,7", and none checked gives an empty
                // string.
                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null && m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    StringBuilder certificateCheckboxStringBuilder = new StringBuilder();
                    for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                    {
                        if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].IsCheck)
                        {
                            certificateCheckboxStringBuilder.Append(m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX.ToString());
                            certificateCheckboxStringBuilder.Append(",");
                        }
                    }
                    strCertificateCheckBoxID = certificateCheckboxStringBuilder.ToString();
                    if (strCertificateCheckBoxID.Length > 0 && strCertificateCheckBoxID.LastIndexOf(',') == strCertificateCheckBoxID.Length - 1)
                    {
                        strCertificateCheckBoxID = strCertificateCheckBoxID.Remove(strCertificateCheckBoxID.Length - 1);
                    }
                }

                MissionDetailLandingData missionDetailLandingData = null;
                // The mission code comes from the card's RendingData JSON when it parses. A parse
                // error is ignored and the view model's MissionCode is used instead, or an empty
                // string if that is empty too.
                if (!string.IsNullOrEmpty(m_ChargedMissionCard.RendingData))
                {
                    try
                    {
                        missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                    }
                    catch { }
                }
                string strMissionCode = "";
                if (missionDetailLandingData != null)
                {
                    strMissionCode = missionDetailLandingData.MissionCode.ToString();
                }
                else if (!string.IsNullOrEmpty(m_CameraViewModel.MissionCode))
                {
                    strMissionCode = m_CameraViewModel.MissionCode;
                }

                // Same MissionDiary default as btnComplete_Clicked, for calls that arrive here
                // with no type.
                if (string.IsNullOrEmpty(m_CameraViewModel.MissionType))
                {
                    m_CameraViewModel.MissionType = "MissionDiary";
                }
                //- Mission Upload API 호출
                HttpContent content = new StringContent(JsonConvert.SerializeObject(new MissionExecutionRequestParameter(m_nSelectedChallengeID.ToString(), ClsInterfaceSettings.getInstance().CUID, strMissionCode
                                                                , m_CameraViewModel.CameraMissionCurTime.ToShortDateString(), m_CameraViewModel.PhotoImageURL//- Azure Storage에 저장된 이미지 파일 URL을 전달한다.
                                                                , m_CameraViewModel.Comment, m_CameraViewModel.QuestionToExpert, strCertificateCheckBoxID, m_CameraViewModel.MissionType)), Encoding.UTF8, "Application/json");
                // The request body carries the capture date in the current culture's short date
                // format. PhotoImageURL is the blob file name set in SendImageToBLOB, not a full
                // address.
                Network network = new Network();

                //- Upload 시간 체크용 스탑워치 RequestAPI Set
                if (m_swRequestAPI != null)
                {
                    m_swRequestAPI.Reset();
                    m_swRequestAPI.Start();
                }
                // Posts to the V2 endpoint under the charged challenge path; 10000 is passed
                // straight through to HttpRequestAPI.
                RenvoVio.X.Base.Network.Models.ResponseCode responseCode = await network.HttpRequestAPI(URL_GET_CHARGED_MISSION_EXCUTION_V2, content, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                //- Upload 시간 체크용 스탑워치 RequestAPI Set
                m_dTimerRequestAPI = m_swRequestAPI.Elapsed.TotalSeconds;
                // All three stopwatches stop here. The total is the sum of the recorded
                // processing, upload and request seconds; for example, 0.4 + 2.1 + 1.3 = 3.8.
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                string strToatalTime = "";
                m_dTimerTotal = m_dTimerProcessing + m_dTimerUpload + m_dTimerRequestAPI;

                // On success the alert is awaited before EventCompletePhoto is raised, and the
                // guard stays set.
                if (responseCode.IsSuccess)
                {
                    await DisplayAlert(AppResources.challenge_mission_detaillist_43, AppResources.challenge_mission_detaillist_44, AppResources.common_string_1);
                    m_CameraViewModel.IsBusyImage = false;
                    EventCompletePhoto?.Invoke(this, m_CameraViewModel);
                }
                else
                {
                    // The failure alert and EventFail are posted to the main thread, so the guard,
                    // busy flag and overlay below are cleared before the user closes the alert.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The timing summary always starts with the fixed "60sec timeout" prefix.
                        // Seconds are formatted with one or two decimals; for example, 3.8 shows
                        // as "3.8" and 0.456 as "0.46".
                        strToatalTime = "60sec timeout : Image Size : " + m_strMissionImageSize + " / Processing : " + m_dTimerProcessing.ToString("0.0#") +
                            "s / Upload : " + m_dTimerUpload.ToString("0.0#") + "s / RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") +
                            "s / Total Time : " + m_dTimerTotal.ToString("0.0#") + "s";
                        if (!string.IsNullOrEmpty(responseCode.ErrorMsg))
                        {
                            // Three specific server messages get an extra entry in the upload log.
                            // Every failure is also logged on the network error channel below.
                            if (responseCode.ErrorMsg.Equals("수행된 미션정보가 없습니다.") || responseCode.ErrorMsg.Equals("첨부된 파일이 없습니다.") || responseCode.ErrorMsg.Equals("원본파일이 없습니다."))
                            {
                                ServerLog.ServerWriteLog("Fail", "Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strToatalTime + responseCode.ErrorMsg, "ChallengeMissionUpload", URL_GET_CHARGED_MISSION_EXCUTION_V2, "appdebug");//- Upload 이미지 서버 로깅
                            }
                        }
                        ServerLog.ServerWriteLog("ServerError", "", strToatalTime + responseCode.ErrorMsg, "", responseCode.URL, "AppNetworkErrorLog"); //- Network error 서버 로깅_채널명_280

                        await DisplayAlert(AppResources.challenge_mission_detaillist_45, AppResources.challenge_mission_detaillist_46, AppResources.common_string_1);

                        m_CameraViewModel.IsBusyImage = false;
                        EventFail?.Invoke(null, null);
                    });
                    IsRequestMissionExecution = false;
                }

                // Runs on both paths, so the overlay hides right after the request, whether it
                // succeeded or not.
                m_CameraViewModel.IsBusyImage = false;
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                //- Upload 시간 체크용 스탑워치 Processing / Upload / RequestAPI
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                m_CameraViewModel.IsBusyImage = false;
                IsRequestMissionExecution = false;
                string strToatalTime = "60sec timeout : Image Size : " + m_strMissionImageSize + " / Processing : " + m_dTimerProcessing.ToString("0.0#") +
                                "s / Upload : " + m_dTimerUpload.ToString("0.0#") + "s / RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") + "s / Total Time : " + m_dTimerTotal.ToString("0.0#") + "s";
                ServerLog.ServerWriteLog("Fail", "Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strToatalTime + ex.ToString(), "ChallengeMissionUpload", "SetChargedMissionExecutionV2 try catch", "appdebug");//- Upload 이미지 서버 로깅
                await DisplayAlert(AppResources.challenge_mission_detaillist_45, AppResources.challenge_mission_detaillist_46, AppResources.common_string_1);
                SetIsLoading(false);
            }
        }

        //- Byte size to readable string
        private string FormatByteSize(double bytes)
        {
            // Divides by 1024 at least once before checking, so the smallest unit produced is KB.
            // For example, 512 bytes gives "0.50 KB", 2048 gives "2.00 KB" and 5,242,880 gives
            // "5.00 MB".
            string[] suffix = { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
            int i = 0;
            do
            {
                bytes = bytes / 1024;
                i++;
            } while (bytes >= 1024);
            return String.Format("{0:0.00} {1}", bytes, suffix[i]);
        }

        //- 일반 이미지 업로드 함수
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
                // The whole image is Base64 encoded into the JSON body, which grows it by about a
                // third; for example, 3,000,000 bytes become a 4,000,000 character string.
                string png64String = System.Convert.ToBase64String(m_CameraViewModel.PhotoImageData);
                string strCertificateCheckBoxID = "";
                // Same comma-joined list of checked certificate IDs as in the V2 path.
                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null && m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    StringBuilder certificateCheckboxStringBuilder = new StringBuilder();
                    for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                    {
                        if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].IsCheck)
                        {
                            certificateCheckboxStringBuilder.Append(m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX.ToString());
                            certificateCheckboxStringBuilder.Append(",");
                        }
                    }
                    strCertificateCheckBoxID = certificateCheckboxStringBuilder.ToString();
                    if (strCertificateCheckBoxID.Length > 0 && strCertificateCheckBoxID.LastIndexOf(',') == strCertificateCheckBoxID.Length - 1)
                    {
                        strCertificateCheckBoxID = strCertificateCheckBoxID.Remove(strCertificateCheckBoxID.Length - 1);
                    }
                }

                //- Mission Upload API 호출
                MissionDetailLandingData missionDetailLandingData = null;
                // Same mission code choice as in the V2 path: RendingData first, then the view
                // model's MissionCode.
                if (!string.IsNullOrEmpty(m_ChargedMissionCard.RendingData))
                {
                    try
                    {
                        missionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));
                    }
                    catch { }
                }
                string strMissionCode = "";
                if (missionDetailLandingData != null)
                {
                    strMissionCode = missionDetailLandingData.MissionCode.ToString();
                }
                else if (!string.IsNullOrEmpty(m_CameraViewModel.MissionCode))
                {
                    strMissionCode = m_CameraViewModel.MissionCode;
                }
                // This body takes the Base64 string and a final false. Unlike the V2 body, it
                // carries no mission type and no blob name.
                HttpContent content = new StringContent(JsonConvert.SerializeObject(new MissionExecutionRequestParameterBefore(m_nSelectedChallengeID.ToString(), ClsInterfaceSettings.getInstance().CUID, strMissionCode
                                                                , m_CameraViewModel.CameraMissionCurTime.ToShortDateString(), m_CameraViewModel.Comment, m_CameraViewModel.QuestionToExpert, strCertificateCheckBoxID, png64String, false)), Encoding.UTF8, "Application/json");
                Network network = new Network();

                //- Upload 시간 체크용 스탑워치 RequestAPI Set
                if (m_swRequestAPI != null)
                {
                    m_swRequestAPI.Reset();
                    m_swRequestAPI.Start();
                }

                // Posts to the older endpoint under the same path, with the same 10000 argument.
                RenvoVio.X.Base.Network.Models.ResponseCode responseCode = await network.HttpRequestAPI(URL_GET_CHARGED_MISSION_EXCUTION, content, URL_GET_CHARGEDCHALLEGE_PATH, 10000);

                //- Upload 시간 체크용 스탑워치 RequestAPI Set
                m_dTimerRequestAPI = m_swRequestAPI.Elapsed.TotalSeconds;
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                string strToatalTime = "";
                m_dTimerTotal = m_dTimerProcessing + m_dTimerUpload + m_dTimerRequestAPI;

                // Success and failure handling match the V2 path, except that the failure log
                // always goes to the upload channel and no network error entry is written.
                if (responseCode.IsSuccess)
                {
                    await DisplayAlert(AppResources.challenge_mission_detaillist_43, AppResources.challenge_mission_detaillist_44, AppResources.common_string_1);
                    m_CameraViewModel.IsBusyImage = false;
                    EventCompletePhoto?.Invoke(this, m_CameraViewModel);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        strToatalTime = "60sec timeout : Image Size : " + m_strMissionImageSize + " / Processing : " + m_dTimerProcessing.ToString("0.0#") +
                            "s / Upload : " + m_dTimerUpload.ToString("0.0#") + "s / RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") +
                            "s / Total Time : " + m_dTimerTotal.ToString("0.0#") + "s";
                        ServerLog.ServerWriteLog("Fail", "Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strToatalTime + responseCode.ErrorMsg, "ChallengeMissionUpload", URL_GET_CHARGED_MISSION_EXCUTION, "appdebug");//- Upload 이미지 서버 로깅

                        await DisplayAlert(AppResources.challenge_mission_detaillist_45, AppResources.challenge_mission_detaillist_46, AppResources.common_string_1);

                        m_CameraViewModel.IsBusyImage = false;
                        EventFail?.Invoke(null, null);
                    });
                    IsRequestMissionExecution = false;
                }

                m_CameraViewModel.IsBusyImage = false;
                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                // Same exception handling as the V2 path: clear the busy flag and guard, log the
                // timings with the exception, and show the failure alert.
                m_CameraViewModel.IsBusyImage = false;
                IsRequestMissionExecution = false;
                string strToatalTime = "60sec timeout : Image Size : " + m_strMissionImageSize + " / Processing : " + m_dTimerProcessing.ToString("0.0#") +
                                "s / Upload : " + m_dTimerUpload.ToString("0.0#") + "s / RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") + "s / Total Time : " + m_dTimerTotal.ToString("0.0#") + "s";
                ServerLog.ServerWriteLog("Fail", "Image : " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize, strToatalTime + ex.ToString(), "ChallengeMissionUpload", "SetChargedMissionExecution try catch", "appdebug");//- Upload 이미지 서버 로깅
                await DisplayAlert(AppResources.challenge_mission_detaillist_45, AppResources.challenge_mission_detaillist_46, AppResources.common_string_1);
                SetIsLoading(false);
            }
        }

        //- Camera Plugin's file converting to byte[]
        async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            // Get stream from media file
            var stream = file.GetStream();

            // Reads the whole media stream into one array sized from the stream length, then
            // disposes the media file.
            byte[] byteImage = new byte[stream.Length];
            await stream.ReadAsync(byteImage, 0, (int)stream.Length);
            file.Dispose();
            return byteImage;
        }


        //- Certificate checkbox list setting
        void SetCheckboxListView()
        {
            try
            {
                // Without a card nothing is set up; a card with a null list only hides the list
                // view.
                if (m_ChargedMissionCard == null)
                {
                    return;
                }
                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList == null)
                {
                    listViewCertificateCheck.IsVisible = false;
                    return;
                }
                // Tracks the tallest measured item text, so every cell gets the same height.
                double maxHeight = 0.0f;
                float dw = ClsInterfaceSettings.getInstance().DisplayWidth;

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    listViewCertificateCheck.IsVisible = true;

                    double width = 0.0;
                    // Cell text width with two columns is (display width - 32 for margins - 8 for
                    // the gap) / 2 - 52 for the check button; a display width of 375 gives 115.5.
                    // With one column it is 375 - 32 - 52 = 291.
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 1)
                    {
                        width = ((dw - 32.0f - 8.0f) / 2.0f) - 52.0f; //- 양쪽 margin 16, 중간 간격 8, 오른쪽 check button+margin 52 = 2개 일 경우 (Width / 2) - Add
                    }
                    else
                    {
                        width = (dw - 32.0f - 52.0f);
                    }
                    foreach (ChallengeMissionCertificateCheckbox certificateCheckbox in m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(certificateCheckbox.ChallengeMissionCertificateCheckboxText))
                            {
                                // Measures the text at font size 14, wrapped to that width.
                                var heightCheckBoxText = TextUtils.GetTextSizeHeight(certificateCheckbox.ChallengeMissionCertificateCheckboxText, width, 14, null);
                                if (heightCheckBoxText > maxHeight)
                                {
                                    maxHeight = heightCheckBoxText;
                                }
                            }

                            // Every item is reset to unchecked when the list is built. As a
                            // result, the check-off icon is the one assigned here, and earlier
                            // selections on the card are cleared.
                            certificateCheckbox.IsCheck = false;
                            if (certificateCheckbox.IsCheck)
                            {
                                certificateCheckbox.CheckIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOn.png");
                            }
                            else
                            {
                                certificateCheckbox.CheckIconImage = ImageResources.ImageResourceSource("imgCameraViewCheckOff.png");
                            }
                        }
                        catch { }
                    }
                }
                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 1)
                    {
                        // More than one item gives two columns.
                        listViewCertificateCheckGridLayout.SpanCount = 2;
                    }
                    else
                    {
                        listViewCertificateCheckGridLayout.SpanCount = 1;
                    }

                    // Cell height is the tallest text plus 24 of padding; with no measurable text
                    // it is 44.
                    if (maxHeight > 0)
                    {
                        listViewCertificateCheck.ItemSize = maxHeight + 24;
                    }
                    else
                    {
                        maxHeight = 44;
                        listViewCertificateCheck.ItemSize = maxHeight;
                    }

                    // Row count is the item count divided by 2 and rounded down, with a minimum of
                    // 1, so 3 items also give 1 row. Trace: 4 items with text 20 high give 2 rows
                    // and 2 * 44 + 4 + 16 = 108. One item without text gives ItemSize 44 and a
                    // height of 1 * 68 + 0 + 16 = 84, because maxHeight was set to 44 before the +
                    // 24.
                    int nListRow = m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count / 2;
                    if (nListRow < 1)
                    {
                        nListRow = 1;
                    }

                    listViewCertificateCheck.HeightRequest = nListRow * (maxHeight + 24) + (nListRow - 1) * 4 + 16;

                    // ItemsSource is set last, after the span, item size and height are fixed.
                    listViewCertificateCheck.ItemsSource = m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //- Check Certificate in listview cells
        private void CertificateCheckboxListViewCell_EvtContentLink_Clicked(object sender, ChallengeMissionCertificateCheckbox e)
        {
            try
            {
                // A null item only hides the overlay.
                if (e == null)
                {
                    SetIsLoading(false);
                    return;
                }
                // ViewCode selects the link action: 1 broadcasts the landing code and data, 2
                // opens an in-app web page, and 3 opens an external address. Any other value only
                // updates the list below.
                switch (e.ViewCode)
                {
                    case 1:
                        if (!string.IsNullOrEmpty(e.RendingCode))
                        {
                            EvtBroadCastLanding?.Invoke(this, new string[] { e.RendingCode, e.RendingData });
                        }
                        break;
                    case 2:
                        SetIsLoading(false);

                        // Any earlier web view page reference is dropped, and a new page is
                        // created for each tap.
                        if (m_CommonWebVewPage != null)
                        {
                            m_CommonWebVewPage = null;
                        }
                        // The page URL appends the challenge ID, display width, server language
                        // and country code to the item's WebViewUrl as query parameters.
                        CommonWebVewModel commonWebVewModel = new CommonWebVewModel()
                        {
                            HeaderTitle = e.ChallengeMissionCertificateCheckboxText,
                            WebViewCallBackName = "MissionCertificateCheckListCallBack",
                            PageURL = e.WebViewUrl + "?ChallengeID=" + m_nSelectedChallengeID.ToString() + "&width=" + ClsInterfaceSettings.getInstance().DisplayWidth + "&LanguageCode=" + Settings.GeneralServerLanguage + "&CountryCode=" + Settings.GeneralSettingsCountryCode

                        };
                        m_CommonWebVewPage = new CommonWebVewPageNew(commonWebVewModel);
                        m_CommonWebVewPage.InitData();

                        // Pushed modally without animation, and not awaited.
                        Navigation.PushModalAsync(m_CommonWebVewPage, false);
                        break;
                    case 3:
                        // Only addresses that begin with "http" are opened, and an invalid address
                        // is ignored without notice.
                        if (!string.IsNullOrEmpty(e.OutLinkURL) &&
                            e.OutLinkURL.IndexOf("http") == 0)
                        {
                            try
                            {
                                Device.OpenUri(new Uri(e.OutLinkURL));
                            }
                            catch { }
                        }
                        break;
                    default:
                        break;
                }


                // The card list item with the same IDX is replaced by the event's item, so the
                // list that the submission reads holds the cell's latest state.
                for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX == e.ChallengeMissionCertificateCheckboxIDX)
                    {
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i] = e;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        //- Check Certificate in listview cells
        private void CertificateCheckboxListViewCell_EvtCheckButton_Clicked(object sender, ChallengeMissionCertificateCheckbox e)
        {
            try
            {
                if (e == null)
                {
                    SetIsLoading(false);
                    return;
                }
                // Same replacement as in the link handler, used when a cell's check button reports
                // a change.
                for (int i = 0; i < m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count; i++)
                {
                    if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i].ChallengeMissionCertificateCheckboxIDX == e.ChallengeMissionCertificateCheckboxIDX)
                    {
                        m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList[i] = e;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
