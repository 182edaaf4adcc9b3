/*
 * Builds a square contest photo and its thumbnail from a CameraViewModel, shows them, and on
 * confirmation saves both to the device and uploads both to blob storage before registering them
 * for a week through an API call. The constructor renders the images once. btnComplete_Clicked
 * starts two main-thread callbacks that share success flags and attempt counters. The callback
 * that sees both flags set calls SetChargedMissionExecutionAPI_BLOB. IsRequestMissionExecution
 * blocks repeat submissions and is cleared on failure paths. Stopwatches time the local save,
 * upload and API stages, and Emoji turns Unicode code points into display text.
 */
using RenvoVio.X.Base.Network.Models;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI.Shared;
using Plugin.Connectivity;
using SkiaSharp;
using RenvoVio.X.Base.UI.Models;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// 온라인 챌린지 카메라 화면
    /// </summary>
    public partial class BodyContestCameraViewPage : ContentPage
    {
        public event EventHandler<CameraViewModel> EventCompletePhoto;
        public event EventHandler EventGoCertificateRulePage;
        public event EventHandler EventClose;
        public event EventHandler EventFail;

        public event EventHandler<string[]> EvtBroadCastLanding;

        private const float CONTENT_TOPVIEW_HEIGHT = 196;
        private const float CONTENT_BOTTOMVIEW_HEIGHT = 128;

        /// <summary>
        /// Attempt counters written by SendImageToBLOB: -1 after null data or an exception, 0 once
        /// a submit starts, otherwise the number of upload attempts made so far for the main image
        /// or the thumbnail.
        /// </summary>
        private int m_nIsSavedBlobImageCount = -1;
        private int m_nIsSavedBlobThumbnailImageCount = -1;

        /// <summary>
        /// Retry limit for one blob upload. SendImageToBLOB retries while the attempt count is at
        /// most 3, so up to four attempts run: counts 1, 2 and 3 retry, and count 4 stops.
        /// </summary>
        private const int BLOBIMAGE_SAVE_MAXCOUNT = 3;

        private string m_strMissionImageSize = "";

        double width, height;
        /// <summary>
        /// Guards against double submission. btnComplete_Clicked sets it, failure paths clear it,
        /// and a successful API call leaves it set.
        /// </summary>
        public bool IsRequestMissionExecution { get; set; }

        double fCameraViewWidth;
        double fCameraViewHeight;

        double fImageViewWidth;
        double fImageViewHeight;

        private ChargedMissionCard m_ChargedMissionCard;
        private CameraViewModel m_CameraViewModel;
        SKBitmap ShareBitmap;

        /// <summary>
        /// Shared by the two upload callbacks in btnComplete_Clicked. Each callback sets its own
        /// flag and reads the other's to decide whether the API call can go out.
        /// </summary>
        bool m_bIsSavedBlobImage;
        bool m_bIsSavedBlobThumbnailImage;

        /// <summary>
        /// Per-stage timers whose elapsed seconds go into the m_dTimer fields; m_dTimerTotal is
        /// their sum after the API call.
        /// </summary>
        private Stopwatch m_swProcessing;
        private Stopwatch m_swUpload;
        private Stopwatch m_swRequestAPI;

        private double m_dTimerProcessing;
        private double m_dTimerUpload;
        private double m_dTimerRequestAPI;
        private double m_dTimerTotal;

        /// <summary>
        /// Sent as the Week field of the registration request.
        /// </summary>
        private int m_nWeek = 0;

        /// <summary>
        /// Prepares the view model before InitializeComponent so the bindings see final values.
        /// When raw photo bytes exist but no ImageSource does, it renders the final image and the
        /// thumbnail through ClsBodyContestCapture.
        /// </summary>
        public BodyContestCameraViewPage(CameraViewModel cameraViewModel, int week)
        {
            m_nWeek = week;

            try
            {
                IsRequestMissionExecution = false;

                m_swProcessing = new Stopwatch();
                m_swUpload = new Stopwatch();
                m_swRequestAPI = new Stopwatch();

                // The checklist visibility and the watermark list are taken from this freshly
                // constructed card.
                m_ChargedMissionCard = new ChargedMissionCard();

                if (m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList != null && m_ChargedMissionCard.ChallengeMissionCertificateCheckboxList.Count > 0)
                {
                    cameraViewModel.IsViewCheckList = true;
                }
                else
                {
                    cameraViewModel.IsViewCheckList = false;
                }

                if (m_ChargedMissionCard.WaterMarkList != null && m_ChargedMissionCard.WaterMarkList.Count > 0)
                {
                    cameraViewModel.WaterMarkList = m_ChargedMissionCard.WaterMarkList;
                }

                m_CameraViewModel = cameraViewModel;

                // Rendering runs only for raw data with no image yet, so a model that already
                // carries a PhotoImage is shown as it is.
                if (m_CameraViewModel.PhotoImageData != null && m_CameraViewModel.PhotoImage == null)
                {
                    ClsBodyContestCapture bodyContestCapture = new ClsBodyContestCapture(m_CameraViewModel);

                    byte[] _photoImageData = bodyContestCapture.CreateBitmapNew();
                    m_CameraViewModel.ImageSize = bodyContestCapture.ImageSize;

                    if (_photoImageData != null)
                    {
                        m_CameraViewModel.PhotoImageData = _photoImageData;
                        m_CameraViewModel.PhotoImage = ImageSource.FromStream(() => new MemoryStream(m_CameraViewModel.PhotoImageData));

                        Image img = new Image();
                        img.Source = m_CameraViewModel.PhotoImage;

                        var thumbnailData = bodyContestCapture.CreateBitmapToThumb();
                        m_CameraViewModel.ThumbImageSize = bodyContestCapture.ThumbImageSize;

                        if (thumbnailData != null)
                        {
                            m_CameraViewModel.PhotoImageThumbData = thumbnailData;
                        }
                    }

                    // Decodes whichever bytes PhotoImageData now holds (rendered or original) to
                    // record pixel dimensions.
                    using (Stream _stream = new MemoryStream(m_CameraViewModel.PhotoImageData))
                    {
                        SKBitmap skBitmap = SKBitmap.Decode(_stream);
                        fImageViewWidth = skBitmap.Width;
                        fImageViewHeight = skBitmap.Height;
                    }
                }

                // Controls such as ImgCamera and Container exist only after this call, so all UI
                // access comes after it.
                InitializeComponent();

                float fDisplayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

                // Square preview sized from the display width; for example, a width of 360 gives
                // 328 for both sides.
                ImgCamera.WidthRequest = ImgCamera.HeightRequest = fDisplayWidth - 32;

                VisualStateManager.GoToState(ImgCamera, "Portrait");

                if (m_ChargedMissionCard != null)
                {
                    if (m_CameraViewModel != null)
                    {
                        m_CameraViewModel.ChallengeMissionCertificateTitle = m_ChargedMissionCard.ChallengeMissionCertificateTitle;
                    }
                }

                Container.BindingContext = m_CameraViewModel;

                var connections = CrossConnectivity.Current.ConnectionTypes;

                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                /*App Log Insert*/
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                SetIsLoading(false);
            }

            // A separate try, so a failure in the direction text is logged on its own and does not
            // affect the setup above.
            try
            {
                // Both emoji are built from Unicode code points by Emoji.ToString.
                string emojiXmark = new Emoji(9940).ToString();
                string emojiOCheck = new Emoji(9989).ToString();

                var strLabelPrevThought = $"{emojiXmark} {AppResources.online_welvetra_challenge_17}";
                var strLabelAfterThought = $"{emojiOCheck} {AppResources.online_welvetra_challenge_18}";

                lblDirection.Text = $"{strLabelPrevThought}\n\n{strLabelAfterThought}";
            }
            catch (Exception ex)
            {
                /*App Log Insert*/
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);
            }
            catch (Exception ex)
            {
                /*App Log Insert*/
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Forwards the close request to whoever subscribed to EventClose; any exception is logged
        /// and the overlay is hidden.
        /// </summary>
        private async void OnCloseAsync(object sender, EventArgs e)
        {
            try
            {
                EventClose(sender, e);
            }
            catch (Exception ex)
            {
                /*App Log Insert*/
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                SetIsLoading(false);
            }
        }

        private void editlResolution_TextChanged(object sender, TextChangedEventArgs e) //해상도값 변경 이벤트
        {

        }

        /// <summary>
        /// Flow: block re-entry, show the overlay, save the thumbnail and then the full image
        /// locally, then queue the two blob uploads on the main thread. Neither queued callback is
        /// awaited, so this method returns before the uploads finish.
        /// </summary>
        private async void btnComplete_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (IsRequestMissionExecution)
                    return;
                else
                    IsRequestMissionExecution = true;

                SetIsLoading(true);

                m_CameraViewModel.Comment = "";
                // Human-readable size kept for the timing summary built when the API call throws.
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

                //업로드 파일명
                string strFileName = "BodyContest" + "_" + ClsInterfaceSettings.getInstance().CUID + "_"
                                                    + ClsInterfaceSettings.getInstance().ChallengeID + "_" + m_CameraViewModel.CameraMissionCurTime.ToString("yyyyMMddHHmmss");

                //썸네일 이미지 앨범저장
                var isCompletedSaveThumbnailImage = await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(m_CameraViewModel.PhotoImageThumbData, "WelveTraCache", strFileName + "_thumb.jpg");

                //이미지 앨범저장
                var isSavePhotoCompleted = await DependencyService.Get<IPhotoLibrary>().SavePhotoAsync(m_CameraViewModel.PhotoImageData, "WelveTra", strFileName);

                // Processing time covers only the two local saves above.
                m_dTimerProcessing = m_swProcessing.Elapsed.TotalSeconds;
                m_swProcessing.Stop();

                // A failed local save does not stop the upload. The guard and overlay are reset
                // only if there are no bytes to upload.
                if (isSavePhotoCompleted)
                {
                    System.Console.WriteLine("WELVETRA Xamarin SavePhotoAsync Success!! , strFileName : " + strFileName);
                }
                else
                {
                    System.Console.WriteLine("WELVETRA Xamarin SavePhotoAsync Fail!!");
                    if (m_CameraViewModel.PhotoImageData == null)
                    {
                        IsRequestMissionExecution = false;
                        SetIsLoading(false);
                    }
                }

                // Both flags and counters are reset before the callbacks start, so values left
                // from an earlier submit cannot satisfy the both-succeeded check.
                m_bIsSavedBlobImage = false;
                m_bIsSavedBlobThumbnailImage = false;

                m_nIsSavedBlobImageCount = 0;
                m_nIsSavedBlobThumbnailImageCount = 0;

                //이미지 파일 Blob 저장
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (m_CameraViewModel.PhotoImageData == null)
                    {
                        return;
                    }

                    // Cleared so no earlier file name can reach the API. SendImageToBLOB stores
                    // the new name on its first attempt.
                    m_CameraViewModel.PhotoImageURL = "";

                    try
                    {
                        if (m_swUpload != null)
                        {
                            m_swUpload.Reset();
                            m_swUpload.Start();
                        }

                        var isSavedBlobImage = await SendImageToBLOB(strFileName + ".jpg", m_CameraViewModel.PhotoImageData, false);

                        m_bIsSavedBlobImage = isSavedBlobImage;
                        m_dTimerUpload = m_swUpload.Elapsed.TotalSeconds;
                        m_swUpload.Stop();
                    }
                    catch (Exception e)
                    {
                        var strResult = e.Message;

                        m_bIsSavedBlobImage = false;

                        SetIsLoading(false);
                    }

                    Console.WriteLine("WELVETRA Xamarin - Mission Image : " + m_CameraViewModel.ImageSize);

                    // Because each callback sets its flag and tests both flags with no await in
                    // between, only the later of two successful callbacks sees both set.
                    if (m_bIsSavedBlobImage == true && m_bIsSavedBlobThumbnailImage == true)
                    {
                        var strLog = ClsInterfaceSettings.getInstance().PhoneModel + " / " +
                                       strFileName + " / " + m_CameraViewModel.ImageSize + "x" + m_CameraViewModel.ImageSize;

                        SetChargedMissionExecutionAPI_BLOB();
                    }
                    else
                    {
                        await DisplayAlert("", AppResources.common_string_12, AppResources.common_string_1);
                    }
                });

                // Thumbnail upload, run in parallel with the main image callback and following the
                // same flag protocol.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    if (m_CameraViewModel.PhotoImageThumbData == null)
                    {
                        return;
                    }

                    try
                    {
                        var isSavedBlobThumbnailImage = await SendImageToBLOB(strFileName + "_thumb.jpg", m_CameraViewModel.PhotoImageThumbData, true);

                        m_bIsSavedBlobThumbnailImage = isSavedBlobThumbnailImage;
                    }
                    catch (Exception e)
                    {
                        var strResult = e.Message;
                        m_bIsSavedBlobThumbnailImage = false;
                    }

                    Console.WriteLine("WELVETRA Xamarin - Mission Thumbnail Image : " + m_CameraViewModel.ThumbImageSize);

                    if (m_bIsSavedBlobImage == true && m_bIsSavedBlobThumbnailImage == true)
                    {
                        var strLog = ClsInterfaceSettings.getInstance().PhoneModel + " / " +
                                       strFileName + " / " + m_CameraViewModel.ThumbImageSize + "x" + m_CameraViewModel.ThumbImageSize;

                        SetChargedMissionExecutionAPI_BLOB();
                    }
                    else if (m_nIsSavedBlobImageCount < 0 || m_nIsSavedBlobImageCount > BLOBIMAGE_SAVE_MAXCOUNT
                        || m_nIsSavedBlobThumbnailImageCount < 0 || m_nIsSavedBlobThumbnailImageCount > BLOBIMAGE_SAVE_MAXCOUNT)
                    {
                        // Reached only when a counter is out of the 0..3 range, meaning -1 after
                        // null data or an exception, or 4 after all retries failed.
                        await DisplayAlert("", AppResources.common_string_12, AppResources.common_string_1);
                    }
                });
            }
            catch (Exception ex)
            {
                // Clears the guard so the user can press complete again after an exception.
                IsRequestMissionExecution = false;

                /*App Log Insert*/
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                SetIsLoading(false);
            }
        }

        //프로그래스바 관련
        public void SetIsLoading(bool bStatus)
        {
            // Shows or hides the overlay that covers the page while work is in progress.
            try
            {
                overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                /*App Log Insert*/
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        //BLOB 이미지 업로드
        public async Task<bool> SendImageToBLOB(string strFileName, byte[] photoImageData, bool bIsTumbnail, int nIsCalledCount = 0)
        {
            // Uploads one image with recursive retry. nIsCalledCount is the number of attempts
            // already made and is stored in the matching counter on each attempt. Null data or an
            // exception sets both counters to -1 and returns false, and running out of attempts
            // also resets the guard and overlay.
            try
            {
                if (photoImageData == null)
                {

                    IsRequestMissionExecution = false;
                    SetIsLoading(false);

                    m_nIsSavedBlobImageCount = -1;
                    m_nIsSavedBlobThumbnailImageCount = -1;
                    return false;
                }

                // 이미지 파일 Blob 저장 (downloadedimagemodel - upload)
                var isSavedBlobImage = await DownloadedImageModel.PerformBlobOperation(strFileName, photoImageData, "inbodychallenge-bodycontest-photo");

                // Converts the count of earlier attempts into the number of this attempt, so the
                // first call stores 1.
                nIsCalledCount++;

                if (bIsTumbnail) { m_nIsSavedBlobThumbnailImageCount = nIsCalledCount; }
                else
                {
                    m_nIsSavedBlobImageCount = nIsCalledCount;
                    // Stores the bare file name, not a full URL. The API request later derives the
                    // thumbnail name from it.
                    m_CameraViewModel.PhotoImageURL = strFileName;
                }

                if (isSavedBlobImage == true)
                {
                    return isSavedBlobImage;
                }
                else
                {
                    if (!isSavedBlobImage && nIsCalledCount <= BLOBIMAGE_SAVE_MAXCOUNT)
                    {
                        // Recurses with the updated count; the result of the last attempt becomes
                        // the result of the whole chain.
                        return await SendImageToBLOB(strFileName, photoImageData, bIsTumbnail, nIsCalledCount);
                    }
                    else
                    {
                        IsRequestMissionExecution = false;
                        SetIsLoading(false);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                IsRequestMissionExecution = false;

                /*App Log Insert*/
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
                SetIsLoading(false);

                m_nIsSavedBlobImageCount = -1;
                m_nIsSavedBlobThumbnailImageCount = -1;
                return false;
            }
        }

        //챌린지 미션 이행
        public async void SetChargedMissionExecutionAPI_BLOB()
        {
            // Registers the uploaded photo for the week. Success raises EventCompletePhoto with
            // the view model, and failure shows the server message, raises EventFail and clears
            // the guard. It is async void, so callers cannot await it or catch its errors, which
            // is why everything is handled here.
            try
            {
                m_CameraViewModel.IsBusyImage = true;

                // Both byte arrays are required, because the request names both the image and its
                // thumbnail.
                if (m_CameraViewModel.PhotoImageData == null || m_CameraViewModel.PhotoImageThumbData == null)
                {
                    IsRequestMissionExecution = false;
                    SetIsLoading(false);
                    return;
                }

                // ThumbUrl replaces ".jpg" with "_thumb.jpg", so "X.jpg" becomes "X_thumb.jpg",
                // which matches the name the thumbnail callback uploads.
                var content = new StringContent(JsonConvert.SerializeObject(new
                {
                    CID = ClsInterfaceSettings.getInstance().ChallengeID,
                    UID = ClsInterfaceSettings.getInstance().CUID,
                    Week = m_nWeek.ToString(),
                    ImgUrl = m_CameraViewModel.PhotoImageURL,
                    ThumbUrl = m_CameraViewModel.PhotoImageURL.Replace(".jpg", "_thumb.jpg")
                }), Encoding.UTF8, "Application/json");

                Network network = new Network();
                //SetChargedMissionExecutionAPI_BLOB API 조회 시작
                if (m_swRequestAPI != null)
                {
                    m_swRequestAPI.Reset();
                    m_swRequestAPI.Start();
                }

                //SetChargedMissionExecutionAPI_BLOB API 조회
                ResponseCode responseCode = await network.HttpRequestAPI("SetBodyContestPhoto", content, "OnlineWelveTraChallenge", 10000);

                // All three stopwatches are stopped here even though the earlier stages have
                // already recorded their times.
                m_dTimerRequestAPI = m_swRequestAPI.Elapsed.TotalSeconds;
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                m_dTimerTotal = m_dTimerProcessing + m_dTimerUpload + m_dTimerRequestAPI;

                if (responseCode.IsSuccess)
                {
                    m_CameraViewModel.IsBusyImage = false;
                    EventCompletePhoto?.Invoke(this, m_CameraViewModel);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The NOREGIST code gets a fixed message; any other error shows the
                        // server's text as it is.
                        if (!string.IsNullOrEmpty(responseCode.ErrorMsg) && responseCode.ErrorMsg.Equals("NOREGIST"))
                        {
                            await DisplayAlert("", "등록 기간이 아닙니다.", AppResources.common_string_1);
                        }
                        else
                        {
                            await DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                        }
                        m_CameraViewModel.IsBusyImage = false;
                        EventFail?.Invoke(null, null);
                    });
                    // Only the failure branch clears the guard, so after success the page cannot
                    // submit again.
                    IsRequestMissionExecution = false;
                }
                m_CameraViewModel.IsBusyImage = false;
                SetIsLoading(false);
            }
            catch (Exception)
            {
                // Any exception stops the timers and resets the busy state, the guard and the
                // overlay so the page is usable again.
                m_swProcessing.Stop();
                m_swUpload.Stop();
                m_swRequestAPI.Stop();

                m_CameraViewModel.IsBusyImage = false;
                IsRequestMissionExecution = false;

                var strTimeLog = "60sec timeout : " +
                                "Image Size : " + m_strMissionImageSize + " / " +
                                "Processing : " + m_dTimerProcessing.ToString("0.0#") + "s / " +
                                "Upload : " + m_dTimerUpload.ToString("0.0#") + "s / " +
                                "RequestAPI : " + m_dTimerRequestAPI.ToString("0.0#") + "s / " +
                                "Total Time : " + m_dTimerTotal.ToString("0.0#") + "s";

                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Divides by 1024 at least once, so the smallest unit shown is KB. 1,572,864 bytes becomes
        /// 1536 and then 1.5, giving "1.50 MB", and 500 bytes gives "0.49 KB".
        /// </summary>
        private string FormatByteSize(double bytes)
        {
            String[] sizes = { "B", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

            int order = 0;
            do
            {
                bytes /= 1024;
                order++;
            } while (bytes >= 1024);
            return string.Format("{0:0.00} {1}", bytes, sizes[order]);
        }

        /// <summary>
        /// Reads the media file's stream into an array sized to the stream length and then disposes
        /// the file, so the MediaFile must not be used after this call.
        /// </summary>
        private async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            var streamData = file.GetStream();
            byte[] byteImage = new byte[streamData.Length];

            await streamData.ReadAsync(byteImage, 0, (int)streamData.Length);

            file.Dispose();

            return byteImage;
        }
    }
    /// <summary>
    /// Holds Unicode code points and turns them into a string. A null array gives an empty string.
    /// </summary>
    public class Emoji
    {
        private readonly int[] codes;

        public Emoji(int[] codes)
        {
            this.codes = codes;
        }

        public Emoji(int code)
        {
            codes = new int[1];
            codes[0] = code;
        }

        public override string ToString()
        {
            if (codes == null)
            {
                return string.Empty;
            }
            // The capacity is only a starting size. Code points above U+FFFF add two chars each,
            // and char.ConvertFromUtf32 throws for surrogate or out-of-range values.
            StringBuilder sb = new StringBuilder(codes.Length);
            foreach (var code in codes)
            {
                sb.Append(char.ConvertFromUtf32(code));
            }
            return sb.ToString();
        }
    }
}
