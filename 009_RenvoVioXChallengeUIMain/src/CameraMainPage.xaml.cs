/*
 * Runs the photo step of a mission: the constructor parses the mission card's landing JSON, may
 * first push a certificate-rule page for certain mission categories, and otherwise opens the
 * custom camera page at once on iOS. A photo reaches CameraViewPage from the custom CameraPage,
 * from the media plugin in GoMissionNormalCameraPage, or, on Android, from an EvtTakePhoto request
 * followed by a call to SetCapturedImage with a file path. Child pages are pushed and popped
 * modally on this page's Navigation, and the outward events are raised on a half-second one-shot
 * timer after the pop. The ClsInterfaceSettings singleton receives the mission title, link title
 * and timestamp before each view model is copied from it. SkiaSharp helpers turn non-portrait
 * images upright and encode bitmaps as JPEG.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Base.UI.Permission;
using RenvoVio.X.Base.UI.Resizer;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using Newtonsoft.Json;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class CameraMainPage : ContentPage
    {
        /// <summary>
        /// The current custom camera page. It is replaced on each GoMissionCameraPage call and
        /// disposed when it delivers a photo.
        /// </summary>
        private CameraPage m_CameraPage = null;
        private RenvoVio.X.Challenge.UI.Main.CameraViewPage m_CameraViewPage = null;
        private MissionCertificateRulePage m_MissionCertificateRulePage = null;
        /// <summary>
        /// Mission card passed to the constructor. When it is null, neither capture path pushes
        /// CameraViewPage, and no landing data is parsed.
        /// </summary>
        private ChargedMissionCard m_SelectedChargedMissionCardContextData = null;
        /// <summary>
        /// Parsed from the card's RendingData JSON. It stays null when the card or that string is
        /// null, and then no rule page is shown on construction.
        /// </summary>
        private MissionDetailLandingData m_MissionDetailLandingData = null;
        /// <summary>
        /// True once a camera or view page asked for the rule page. While it is false, closing the
        /// rule page on iOS opens the camera, which is how the camera follows a rule page opened by
        /// the constructor.
        /// </summary>
        private bool m_IsGoCertificateRulePage = false;

        private int m_nSelectedChallengeID = 0;

        public event EventHandler EventClose;
        public event EventHandler<CameraViewModel> EventCompletePhoto;
        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;
        public event EventHandler<string[]> EvtTakePhoto;
        public event EventHandler<string[]> EvtBroadCastLanding;
        /// <summary>
        /// These two constants form the two-element payload of EvtTakePhoto, with the landing code
        /// first and the take-photo code second.
        /// </summary>
        private const string LANDING_CODE_CAMERA_TAKEPHOTO = "CHALL_TAKEPHOTO";
        private const string TAKEPHOTO_CODE_MISSOIN = "TAKEPHOTO_MISSOIN";


        /// <summary>
        /// The rule page is pushed for a category only while that category's own "not view" flag in
        /// ClsInterfaceSettings is false. The first matching branch wins, and rule pages opened
        /// here use type 0.
        /// </summary>
        public CameraMainPage(ChargedMissionCard chargedMissionCardContextData, int nChallengeID)
        {
            m_nSelectedChallengeID = nChallengeID;
            m_IsGoCertificateRulePage = false;
            m_SelectedChargedMissionCardContextData = chargedMissionCardContextData;
            if (m_SelectedChargedMissionCardContextData != null)
            {
                if (m_SelectedChargedMissionCardContextData.RendingData != null)
                {
                    m_MissionDetailLandingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(m_SelectedChargedMissionCardContextData.RendingData, typeof(MissionDetailLandingData));
                }
            }

            this.InitializeComponent();

            bool IsGoCertificateRulePage = false;
            if (m_MissionDetailLandingData != null)
            {
                if (m_MissionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.Meal && !ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Meal)
                {
                    IsGoCertificateRulePage = true;
                    GoMissionCertificateRulePage(0);
                }
                else if (m_MissionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.Exercise && !ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_Exercise)
                {
                    IsGoCertificateRulePage = true;
                    GoMissionCertificateRulePage(0);
                }
                else if (m_MissionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.WelveTra && !ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_WelveTra)
                {
                    IsGoCertificateRulePage = true;
                    GoMissionCertificateRulePage(0);
                }
                else if (m_MissionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.EyeBody && !ClsInterfaceSettings.getInstance().IsNotViewMissionCertificateRule_EyeBody)
                {
                    IsGoCertificateRulePage = true;
                    GoMissionCertificateRulePage(0);
                }
            }

            // When a rule page was pushed, the camera opens later from
            // M_MissionCertificateRulePage_EvtClose instead. On platforms other than iOS, the
            // constructor opens no camera page.
            if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS && IsGoCertificateRulePage == false)
            {
                GoMissionCameraPage();
            }

        }


        /// <summary>
        /// async void, so failures cannot reach the caller. Any exception in the flow is sent to
        /// ServerLog instead.
        /// </summary>
        private async void GoMissionNormalCameraPage()
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }

                // Both album and camera permission are required. If either is missing, the
                // settings prompt is shown and no capture starts.
                bool IsONAlbum = DependencyService.Get<IMobilePermission>().CheckPermissionAlbum();
                bool IsONCamera = DependencyService.Get<IMobilePermission>().CheckPermissionCamera();

                if (!IsONAlbum || !IsONCamera)
                {
                    await ShowPermissionPopup(IsONAlbum, IsONCamera);
                    return;
                }


                // On Android, capture is handed to outside code through EvtTakePhoto and this
                // method stops. SetCapturedImage is the public entry that continues the flow from
                // a file path.
                if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
                {
                    Console.WriteLine("WELVETRA Xamarin -> EvtTakePhoto LANDINGCODE :CHALL_TAKEPHOTO, LANDINGDATA : TAKEPHOTO_MISSOIN");
                    EvtTakePhoto?.Invoke(this, new string[2] { LANDING_CODE_CAMERA_TAKEPHOTO, TAKEPHOTO_CODE_MISSOIN });
                    return;
                }

                MediaFile file = null;

                try
                {
                    // Plugin exceptions are swallowed, so a failed capture and a cancelled capture
                    // both leave file null and take the close branch below.
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        Directory = "WelveTra",
                        SaveToAlbum = false,
                        CompressionQuality = 70,
                        PhotoSize = PhotoSize.Medium,
                        DefaultCamera = CameraDevice.Rear,
                        SaveMetaData = true
                    });
                }
                catch (System.Exception) { }

                if (file == null)
                {
                    // The one-shot timer returns false so it fires once, raising EventClose half a
                    // second later with null args.
                    Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                    {
                        EventClose?.Invoke(this, null);
                        return false;
                    });
                    return;
                }

                // The whole photo file is read into memory as bytes, and the MediaFile is disposed
                // inside BindImageAsync.
                byte[] newImage = await BindImageAsync(file, false);

                if (m_SelectedChargedMissionCardContextData != null)
                {
                    DateTime nowDate = DateTime.Now;
                    // The en-US culture keeps the abbreviated weekday in English whatever the
                    // device locale, and ToUpper turns it into a form like "(TUE)". The time goes
                    // on a second line after the "\n".
                    string text = nowDate.ToString("yyyy.MM.dd (ddd)\nHH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")).ToUpper();

                    // The singleton is written first and the model is then copied from it.
                    // CameraMissionWidth is not set here, so it carries whatever value the
                    // singleton already holds.
                    ClsInterfaceSettings.getInstance().CameraMissionTitle = m_SelectedChargedMissionCardContextData.MissionTitle;
                    ClsInterfaceSettings.getInstance().CameraMissionLinkTitle = AppResources.challenge_mission_detaillist_25;
                    ClsInterfaceSettings.getInstance().CameraMissionTime = text;
                    ClsInterfaceSettings.getInstance().CameraMissionCurTime = nowDate;

                    CameraViewModel nCameraMission = new CameraViewModel();
                    nCameraMission.CameraMissionTitle = ClsInterfaceSettings.getInstance().CameraMissionTitle;
                    nCameraMission.CameraMissionLinkTitle = ClsInterfaceSettings.getInstance().CameraMissionLinkTitle;
                    nCameraMission.CameraMissionTime = ClsInterfaceSettings.getInstance().CameraMissionTime;
                    nCameraMission.CameraMissionCurTime = ClsInterfaceSettings.getInstance().CameraMissionCurTime;
                    nCameraMission.CameraMissionWidth = ClsInterfaceSettings.getInstance().CameraMissionWidth;
                    nCameraMission.IsUseComment = m_SelectedChargedMissionCardContextData.IsUseComment;
                    nCameraMission.IsUseQuestionToExpert = m_SelectedChargedMissionCardContextData.IsUseQuestionToExpert;
                    nCameraMission.PhotoImageData = newImage;


                    // Pushing the view page is queued on the main thread, because this async
                    // method may resume off it after the awaits.
                    Device.BeginInvokeOnMainThread(() =>
                   {

                       GoMissionCameraViewPage(nCameraMission);
                   });
                }

            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Each call builds a fresh CameraPage bound to the selected card and hooks its close,
        /// capture and rule-page events. The modal push is not awaited and has no animation.
        /// </summary>
        private void GoMissionCameraPage()
        {
            if (m_CameraPage != null)
            {
                m_CameraPage = null;
            }

            m_CameraPage = new CameraPage(m_SelectedChargedMissionCardContextData);
            m_CameraPage.EventClose += View_EvtClose;
            m_CameraPage.EventCapturePhoto += M_CameraPage_EventCapturePhoto;
            m_CameraPage.EventGoCertificateRulePage += M_CameraPage_EventGoCertificateRulePage;
            Navigation.PushModalAsync(m_CameraPage, false);
        }

        /// <summary>
        /// Allocates a buffer of stream.Length bytes and fills it with a single ReadAsync call,
        /// then disposes the media file before returning the buffer.
        /// </summary>
        private async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            System.IO.Stream stream = file.GetStream();
            byte[] byteImage = new byte[stream.Length];
            await stream.ReadAsync(byteImage, 0, (int)stream.Length);
            file.Dispose();
            return byteImage;

        }

        /// <summary>
        /// Scales the image to the display width and keeps its aspect ratio. For example, a
        /// 1000×1500 image on a 1080-px display gives a ratio of 1.08 and a height of 1620.
        /// checkimage only sets the IsVert flag passed to the platform resizer.
        /// </summary>
        private byte[] ResizeImage(string strpath, byte[] imageData, bool checkimage)
        {
            float[] nSize = DependencyService.Get<IImageResize>().GetImageSize(strpath);

            float nInitialOfWidth = ClsInterfaceSettings.getInstance().DisplayWidthPX;


            // nSize[0] is treated as the width and nSize[1] as the height, as returned by the
            // platform GetImageSize.
            float nRatio = nInitialOfWidth / nSize[0];
            float calHeight;
            bool IsVert = false;

            if (checkimage)
            {
                IsVert = true;
            }

            calHeight = nSize[1] * nRatio;


            return DependencyService.Get<IImageResize>().ResizeImage(imageData, nInitialOfWidth, calHeight, IsVert);

        }

        /// <summary>
        /// Builds the permission name from the missing permissions: album only uses
        /// common_string_16, camera only uses common_string_17, and both use common_string_18. That
        /// name replaces the #PERMISSION_NAME# placeholder in both the title and the message.
        /// </summary>
        public async Task ShowPermissionPopup(bool bIsONAlbum, bool bIsONCamera)
        {
            if (!bIsONAlbum || !bIsONCamera)
            {
                string strPermissionName = "";

                if (!bIsONAlbum)
                {
                    strPermissionName = AppResources.common_string_16;
                }

                if (!bIsONCamera)
                {
                    if (!bIsONAlbum)
                    {
                        strPermissionName = AppResources.common_string_18;
                    }
                    else
                    {
                        strPermissionName = AppResources.common_string_17;
                    }
                }

                string data1 = AppResources.common_string_14.Replace("#PERMISSION_NAME#", strPermissionName);
                string data2 = AppResources.common_string_15.Replace("#PERMISSION_NAME#", strPermissionName);

                // common_string_13 is the accept button and common_string_1 the cancel button.
                // Only accepting opens the app's system settings.
                bool confirm = await DisplayAlert(data1, data2, AppResources.common_string_13, AppResources.common_string_1);

                if (confirm)
                {
                    DependencyService.Get<IMobilePermission>().OpenAppSettings();
                }
            }
        }

        /// <summary>
        /// Shared by CameraPage and CameraViewPage. Setting the flag first stops the rule page's
        /// close handler from reopening the camera over the page that is still open. Rule pages
        /// opened here use type 1.
        /// </summary>
        private void M_CameraPage_EventGoCertificateRulePage(object sender, EventArgs e)
        {
            m_IsGoCertificateRulePage = true;

            GoMissionCertificateRulePage(1);
        }

        /// <summary>
        /// The camera page is disposed, and then its pop and the view-page push are queued on the
        /// main thread in that order, so the camera modal is removed before the view page appears.
        /// </summary>
        private void M_CameraPage_EventCapturePhoto(object sender, CameraViewModel e)
        {
            if (m_CameraPage != null)
            {
                m_CameraPage.Dispose();
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.PopModalAsync(false);
            });

            if (m_SelectedChargedMissionCardContextData != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {

                    GoMissionCameraViewPage(e);
                });
            }
        }

        /// <summary>
        /// A new view page is built for every photo with the card, the photo model and the
        /// challenge ID. Its rule-page event reuses the camera page's handler, so the same flag
        /// logic applies.
        /// </summary>
        private void GoMissionCameraViewPage(CameraViewModel MissionData)
        {

            if (m_CameraViewPage != null)
            {
                m_CameraViewPage = null;
            }

            m_CameraViewPage = new RenvoVio.X.Challenge.UI.Main.CameraViewPage(m_SelectedChargedMissionCardContextData, MissionData, m_nSelectedChallengeID);
            m_CameraViewPage.EventClose += m_CameraViewPage_EvtClose;
            m_CameraViewPage.EventFail += M_CameraViewPage_EventFail;
            m_CameraViewPage.EventCompletePhoto += M_CameraViewPage_EventCompletePhoto;
            m_CameraViewPage.EventGoCertificateRulePage += M_CameraPage_EventGoCertificateRulePage;
            m_CameraViewPage.EvtBroadCastLanding += M_CameraViewPage_EvtBroadCastLanding;
            Navigation.PushModalAsync(m_CameraViewPage, false);
        }

        /// <summary>
        /// Forwards the view page's broadcast-landing payload unchanged, keeping the original
        /// sender. Exceptions thrown by subscribers are logged, not rethrown.
        /// </summary>
        private void M_CameraViewPage_EvtBroadCastLanding(object sender, string[] e)
        {
            try
            {
                EvtBroadCastLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Pops the view page first. On Android it then deletes the cached capture file at
        /// CachePath and ignores any deletion error. Half a second later it raises
        /// EventCompletePhoto with the same model, so on Android CachePath then names a file that
        /// has been removed.
        /// </summary>
        private void M_CameraViewPage_EventCompletePhoto(object sender, CameraViewModel e)
        {
            try
            {
                this.Navigation.PopModalAsync(false);

                if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
                {
                    if (!string.IsNullOrEmpty(e.CachePath))
                    {
                        try
                        {
                            if (File.Exists(e.CachePath))
                            {
                                File.Delete(e.CachePath);
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                {
                    EventCompletePhoto?.Invoke(sender, e);
                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes the flag to the view page currently held. It has no effect before any view page
        /// has been created.
        /// </summary>
        public void SetIsRequestMissionExecution(bool bVal)
        {
            try
            {
                if (m_CameraViewPage != null)
                {
                    m_CameraViewPage.IsRequestMissionExecution = bVal;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// A failed view page is popped and this page reports EventClose after the delay, so no
        /// retake is offered.
        /// </summary>
        private void M_CameraViewPage_EventFail(object sender, EventArgs e)
        {
            try
            {

                this.Navigation.PopModalAsync(false);
                Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                {
                    EventClose?.Invoke(sender, e);
                    return false;
                });

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Closing the view page means a retake. After the pop, the timer reopens the custom camera
        /// on iOS or the plugin or Android capture flow elsewhere.
        /// </summary>
        private void m_CameraViewPage_EvtClose(object sender, EventArgs e)
        {

            this.Navigation.PopModalAsync(false);

            Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
                {
                    GoMissionCameraPage();
                }
                else
                {
                    GoMissionNormalCameraPage();
                }

                return false;
            });

        }

        /// <summary>
        /// Closing the custom camera ends the whole flow: the camera modal is popped and EventClose
        /// is raised after the delay.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync(false);

            Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
            {
                EventClose?.Invoke(sender, e);
                return false;
            });
        }

        /// <summary>
        /// Raises EventClose after the same half-second delay but pops no modal page itself.
        /// </summary>
        private void OnCloseAsync(object sender, EventArgs e)
        {
            try
            {
                Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                {
                    EventClose?.Invoke(sender, e);
                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The constructor opens this page with nType 0 and the camera pages open it with 1. The
        /// type and the parsed landing data go to the rule page, whose "not view" choice is
        /// forwarded outward.
        /// </summary>
        private void GoMissionCertificateRulePage(int nType = 1)
        {
            if (m_MissionCertificateRulePage != null)
            {
                m_MissionCertificateRulePage = null;
            }

            m_MissionCertificateRulePage = new MissionCertificateRulePage(nType, m_MissionDetailLandingData);
            m_MissionCertificateRulePage.EvtChangeIsNotViewMissionCertificateRule += M_MissionCertificateRulePage_EvtChangeIsNotViewMissionCertificateRule;
            m_MissionCertificateRulePage.evtClose += M_MissionCertificateRulePage_EvtClose; ;
            Navigation.PushModalAsync(m_MissionCertificateRulePage, false);
        }

        /// <summary>
        /// Pops and disposes the rule page. Only when the constructor opened it, and only on iOS,
        /// does the camera page follow after half a second. On other platforms nothing opens here.
        /// </summary>
        private void M_MissionCertificateRulePage_EvtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);

            if (m_MissionCertificateRulePage != null)
            {
                m_MissionCertificateRulePage.Dispose();
                m_MissionCertificateRulePage = null;
            }

            if (m_IsGoCertificateRulePage == false)
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
                {
                    Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                    {
                        GoMissionCameraPage();
                        return false;
                    });
                }
            }

        }

        /// <summary>
        /// Forwards the rule page's string payload unchanged so the owner can store the "not view"
        /// choice.
        /// </summary>
        private void M_MissionCertificateRulePage_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            EvtChangeIsNotViewMissionCertificateRule?.Invoke(sender, e);
        }

        /// <summary>
        /// An empty or null path is treated as a cancelled capture and closes the flow after the
        /// delay. Otherwise the model carries the file path in CachePath rather than image bytes,
        /// and the view page is pushed directly on the calling thread.
        /// </summary>
        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                if (string.IsNullOrEmpty(strPath))
                {
                    Console.WriteLine("WELVETRA Xamarin SetCapturedImage is null");
                    Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                    {
                        EventClose?.Invoke(this, null);
                        return false;
                    });
                    return;
                }

               
                Console.WriteLine("WELVETRA Xamarin SetCapturedImage strPath : " + strPath);

                if (m_SelectedChargedMissionCardContextData != null)
                {
                    DateTime nowDate = DateTime.Now;
                    string text = nowDate.ToString("yyyy.MM.dd (ddd)\nHH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")).ToUpper();

                    ClsInterfaceSettings.getInstance().CameraMissionTitle = m_SelectedChargedMissionCardContextData.MissionTitle;
                    ClsInterfaceSettings.getInstance().CameraMissionLinkTitle = AppResources.challenge_mission_detaillist_25;
                    ClsInterfaceSettings.getInstance().CameraMissionTime = text;
                    ClsInterfaceSettings.getInstance().CameraMissionCurTime = nowDate;

                    var nCameraMission = new CameraViewModel();
                    nCameraMission.CameraMissionTitle = ClsInterfaceSettings.getInstance().CameraMissionTitle;
                    nCameraMission.CameraMissionLinkTitle = ClsInterfaceSettings.getInstance().CameraMissionLinkTitle;
                    nCameraMission.CameraMissionTime = ClsInterfaceSettings.getInstance().CameraMissionTime;
                    nCameraMission.CameraMissionCurTime = ClsInterfaceSettings.getInstance().CameraMissionCurTime;
                    nCameraMission.CameraMissionWidth = ClsInterfaceSettings.getInstance().CameraMissionWidth;
                    nCameraMission.CachePath = strPath;

                    GoMissionCameraViewPage(nCameraMission);

                }
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Returns raw pixel bytes (SKBitmap.Bytes), not an encoded image, and hands back the
        /// bitmap those bytes came from through sKBitmap. The caller owns that bitmap. A failed
        /// decode yields an empty array and a null bitmap.
        /// </summary>
        public byte[] RotateToByteArray(string strFilePath, out SKBitmap sKBitmap)
        {
            var bitmap = SKBitmap.Decode(strFilePath);
            sKBitmap = bitmap;
            if (bitmap == null)
            {
                return new byte[0];
            }


            // Only strictly portrait images are returned as decoded. Square and landscape images
            // are rotated.
            if (bitmap.Height > bitmap.Width)
            {
                return bitmap.Bytes;
            }

            // Width and height are swapped. For example, a 4000×3000 source gives a 3000×4000
            // target.
            var rotated = new SKBitmap(bitmap.Height, bitmap.Width);

            if (rotated == null)
            {
                bitmap.Dispose();
                sKBitmap = null;
                return new byte[0];
            }


            using (var surface = new SKCanvas(rotated))
            {
                // The translate and the 90° rotation map a source pixel (x, y) to (newWidth − y,
                // x), which turns the image clockwise. With a 3000-px-wide target, the source
                // origin lands at (3000, 0).
                surface.Translate(rotated.Width, 0);
                surface.RotateDegrees(90);
                surface.DrawBitmap(bitmap, 0, 0);
            }
            bitmap.Dispose();
            sKBitmap = rotated;
            return rotated.Bytes;
        }
        /// <summary>
        /// Same rotation rule as RotateToByteArray, but it returns the bitmap itself. If decoding
        /// fails, the result is null.
        /// </summary>
        public SKBitmap Rotate(string strFilePath)
        {
            // A failed decode returns null. A portrait bitmap is returned undisposed, and
            // otherwise the source is disposed after drawing. In both cases the caller owns and
            // must dispose the returned bitmap.
            var bitmap = SKBitmap.Decode(strFilePath);
            if (bitmap == null)
            {
                return null;
            }
            if (bitmap.Height > bitmap.Width)
            {
                return bitmap;
            }


            var rotated = new SKBitmap(bitmap.Height, bitmap.Width);
            using (var surface = new SKCanvas(rotated))
            {
                surface.Translate(rotated.Width, 0);
                surface.RotateDegrees(90);
                surface.DrawBitmap(bitmap, 0, 0);
            }
            bitmap.Dispose();
            return rotated;
        }

        /// <summary>
        /// Encodes the bitmap as JPEG at quality 100 into memory and returns the bytes, or null
        /// when the input is null. The input bitmap is disposed here, so the caller must not use it
        /// afterward.
        /// </summary>
        public byte[] CreateBitmap(SKBitmap ShareBitmap)
        {
            Byte[] bitmapData = null;

            if (ShareBitmap != null)
            {
                var format = SKEncodedImageFormat.Jpeg;
                int quality = 100;

                // The SKManagedWStream wraps the MemoryStream so that Skia writes straight into
                // managed memory.
                using (var stream = new MemoryStream())
                using (var managedStream = new SKManagedWStream(stream))
                {
                    ShareBitmap.Encode(managedStream, format, quality);
                    bitmapData = stream.ToArray();
                }

                ShareBitmap.Dispose();
                // Clearing the parameter only affects this method's copy of the reference. The
                // caller's variable still points to the disposed bitmap.
                ShareBitmap = null;

            }

            return bitmapData;
        }



    }
}
