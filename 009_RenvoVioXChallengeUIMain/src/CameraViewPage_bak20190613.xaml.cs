/*
 * Shows a captured mission photo, lets the user type a comment, saves the photo to the device
 * library and posts it with mission data to the server. The constructor reads the mission category
 * from the ChargedMissionCard's RendingData JSON to choose an icon. When the view model holds
 * photo bytes but no ImageSource, it replaces those bytes with the output of ClsMissionCapture and
 * records the decoded size. OnSizeAllocated sizes the grid rows around a camera area.
 * btnComplete_Clicked saves the photo, then SetChargedMissionExecution uploads it and raises
 * EventCompletePhoto on success, or shows an alert and raises EventFail on failure.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;
using System.Text;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using System.Net.Http;
using RenvoVio.X.Base.Interface;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.IO;
using SkiaSharp;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI.Models;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class CameraViewPage_bak20190613 : ContentPage
    {
        #region Field

        /// <summary>
        /// Service path passed with the action name below to Network.HttpRequestAPI in
        /// SetChargedMissionExecution.
        /// </summary>
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        private const string URL_GET_CHARGED_MISSION_EXCUTION = "SetChargedMissionExecution";

        /// <summary>
        /// Fixed top and bottom heights that OnSizeAllocated subtracts from the container height
        /// before sizing the camera row.
        /// </summary>
        private const float CONTENT_TOPVIEW_HEIGHT = 196;
        private const float CONTENT_BOTTOMVIEW_HEIGHT = 128;

        /// <summary>
        /// Last size seen by OnSizeAllocated; row heights are recomputed only when it changes.
        /// </summary>
        private double width = 0;
        private double height = 0;
        /// <summary>
        /// The camera width also sets the side of the square bitmap made by CreateBitmap.
        /// </summary>
        private double fCameraViewWidth = 0;
        private double fCameraViewHeight = 0;
        /// <summary>
        /// Pixel size of the decoded photo, set only in the constructor when the photo is composed.
        /// </summary>
        private double fImageViewWidth = 0;
        private double fImageViewHeight = 0;
        private ChargedMissionCard m_ChargedMissionCard;
        private CameraViewModel m_CameraViewModel;

        /// <summary>
        /// Exists only while CreateBitmap runs; it is disposed and cleared before that method
        /// returns.
        /// </summary>
        private SKBitmap ShareBitmap;

        #endregion Field

        /// <summary>
        /// Handlers receive the view model with Comment filled in, after the server accepted the
        /// upload.
        /// </summary>
        public event EventHandler<CameraViewModel> EventCompletePhoto;
        public event EventHandler EventGoCertificateRulePage;
        public event EventHandler EventClose;
        public event EventHandler EventFail;

        /// <summary>
        /// Page setup requires the view model; context drives the icon and link text only when it
        /// is a ChargedMissionCard.
        /// </summary>
        public CameraViewPage_bak20190613(object context, CameraViewModel cameraViewModel)
        {
            try
            {
                // Exact type comparison, so a subclass of ChargedMissionCard is not matched and
                // m_ChargedMissionCard stays null.
                if (context.GetType() == typeof(ChargedMissionCard))
                {
                    this.m_ChargedMissionCard = (ChargedMissionCard)context;

                    // Category codes other than the three below leave CommentIcon unchanged.
                    MissionDetailLandingData item = (MissionDetailLandingData)JsonConvert.DeserializeObject(this.m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData)); ;

                    if (item.MissionCategoryCode == ChargedMissionCategoryCode.M01_Diet)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewMeal.png");
                    }
                    else if (item.MissionCategoryCode == ChargedMissionCategoryCode.M02_Exercise)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewExercise.png");
                    }
                    else if (item.MissionCategoryCode == ChargedMissionCategoryCode.M04_Photo)
                    {
                        cameraViewModel.CommentIcon = ImageResources.ImageResourceSource("imgCameraViewEyeBody.png");
                    }
                }

                m_CameraViewModel = cameraViewModel;

                // Runs only for raw bytes without an ImageSource, so a view model that already has
                // an image is not composed again.
                if (this.m_CameraViewModel.PhotoImageData != null && this.m_CameraViewModel.PhotoImage == null)
                {
                    ClsMissionCapture missionCapture = new ClsMissionCapture(this.m_CameraViewModel);
                    byte[] CameraCaptureImage;

                    CameraCaptureImage = missionCapture.CreateBitmap();

                    if (CameraCaptureImage != null)
                    {
                        m_CameraViewModel.PhotoImageData = CameraCaptureImage;
                        // The lambda opens a new MemoryStream on each read, so the source can be
                        // loaded more than once.
                        m_CameraViewModel.PhotoImage = ImageSource.FromStream(() => new MemoryStream(m_CameraViewModel.PhotoImageData));

                        Image imgResize = new Image();
                        imgResize.Source = m_CameraViewModel.PhotoImage;
                    }

                    // Decodes whichever bytes are current: the composed ones when CreateBitmap
                    // returned data, otherwise the original bytes.
                    using (Stream stream = new MemoryStream((byte[])m_CameraViewModel.PhotoImageData))
                    {
                        SKBitmap sbmp = SKBitmap.Decode(stream);

                        fImageViewWidth = sbmp.Width;
                        fImageViewHeight = sbmp.Height;
                    }
                }

                // Named elements such as lblCameraMissionTime exist only after this call, so all
                // earlier steps use the view model alone.
                this.InitializeComponent();
                lblCameraMissionTime.IsVisible = false;
                imgCameraWelveTraLogo.IsVisible = false;

                VisualStateManager.GoToState(ImgCamera, "Portrait");
                this.Container.BindingContext = m_CameraViewModel;

                if (this.m_ChargedMissionCard != null)
                {
                    // Deserialized again here because the earlier item is scoped to the first
                    // block.
                    MissionDetailLandingData item = (MissionDetailLandingData)JsonConvert.DeserializeObject(this.m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData)); ;

                    if (item.MissionCategoryCode == ChargedMissionCategoryCode.M03_ImageBodyComposition)
                    {
                        lblMissionLink.Text = AppResources.challenge_mission_detaillist_39;
                    }
                }

                this.SetIsLoading(false);
            }
            catch (Exception ex)
            {
                // The page is still created after a failure; SetIsLoading has its own try, so a
                // missing overlay is logged there too.
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
                this.SetIsLoading(false);
            }
        }

        /// <summary>
        /// Example: width 360 and container height 640 give 640-196-128=316, which is less than
        /// 360, so the camera width is 316, the camera height is 316-48=268 and the middle row is
        /// 640-196-268=176. With container height 800 the width stays 360, the height is 312 and
        /// the middle is 292.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);

                if (this.width != width || this.height != height)
                {
                    this.width = width;
                    this.height = height;

                    // The camera area starts as a square of the page width, then shrinks if the
                    // container is too short.
                    this.fCameraViewWidth = this.width;
                    this.fCameraViewHeight = this.width;

                    double container_height;
                    double middle_height = 0;

                    container_height = Container.Height;
                    if (container_height - CONTENT_TOPVIEW_HEIGHT - CONTENT_BOTTOMVIEW_HEIGHT < this.fCameraViewHeight)
                    {
                        this.fCameraViewWidth = container_height - CONTENT_TOPVIEW_HEIGHT - CONTENT_BOTTOMVIEW_HEIGHT;
                    }

                    // Removes 24 from each side of the square.
                    this.fCameraViewHeight = this.fCameraViewWidth - 24 - 24;
                    // The middle row takes the remainder, so top, camera and middle rows add up to
                    // the container height.
                    middle_height = container_height - CONTENT_TOPVIEW_HEIGHT - this.fCameraViewHeight;

                    RowDefinition1.Height = CONTENT_TOPVIEW_HEIGHT;
                    RowDefinition3.Height = middle_height;
                    RowDefinition3Sub.Height = middle_height;
                    RowDefinition2.Height = this.fCameraViewHeight;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
                this.SetIsLoading(false);
            }
        }

        /// <summary>
        /// Only forwards the tap to EventClose; the hosting code decides how to close.
        /// </summary>
        private async void OnCloseAsync(object sender, EventArgs e)
        {
            try
            {
                this.EventClose?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
                this.SetIsLoading(false);
            }
        }

        /// <summary>
        /// The rule-page link does nothing for M03 body-composition missions, whose link text the
        /// constructor replaces.
        /// </summary>
        private void Hyperlink_EvtLink_Clicked(object sender, string e)
        {
            try
            {
                if (this.m_ChargedMissionCard != null)
                {
                    MissionDetailLandingData item = (MissionDetailLandingData)JsonConvert.DeserializeObject(this.m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData)); ;

                    if (item.MissionCategoryCode == ChargedMissionCategoryCode.M03_ImageBodyComposition)
                    {
                        return;
                    }
                }

                this.EventGoCertificateRulePage?.Invoke(sender, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
                this.SetIsLoading(false);
            }
        }

        #region editlResolution_TextChanged

        private void editlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        #endregion

        private void txtlResolution_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Swaps the display label for the editor, then on the main thread focuses, unfocuses, and
        /// refocuses once after 10 ms; the timer returns false, so it does not repeat. The unfocus
        /// fires editlResolution_Unfocused, which hides an empty editor again, and the timer's step
        /// restores the editor.
        /// </summary>
        private void txtlResolution_Clicked(object sender, EventArgs e)
        {
            try
            {
                txtlResolution.IsVisible = false;
                editlResolution.IsVisible = true;

                Device.BeginInvokeOnMainThread(() =>
                {
                    editlResolution.Focus();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        editlResolution.Unfocus();

                        Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                        {
                            this.txtlResolution.IsVisible = false;
                            this.editlResolution.IsVisible = true;
                            this.editlResolution.Focus();

                            return false;
                        });
                    });
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
            }
        }

        /// <summary>
        /// Keeps the editor shown while it holds text, and shows the label again when it is empty.
        /// </summary>
        private void editlResolution_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                string temp = this.editlResolution.Text;
                if (temp.Length > 0)
                {
                    this.txtlResolution.IsVisible = false;
                    this.editlResolution.IsVisible = true;
                }
                else
                {
                    this.txtlResolution.IsVisible = true;
                    this.editlResolution.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
            }
        }

        /// <summary>
        /// Focus is requested again only on Android.
        /// </summary>
        private void editlResolution_focused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    this.editlResolution.Focus();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
            }
        }

        #region btnComplete_Clicked

        /// <summary>
        /// A null editor text becomes an empty comment. Upload starts after a successful save, and
        /// also after a failed save when photo bytes exist. Only missing bytes end with the overlay
        /// hidden and no upload.
        /// </summary>
        private async void btnComplete_Clicked(object sender, EventArgs e)
        {
            try
            {
                string edit = this.editlResolution.Text;
                if (string.IsNullOrEmpty(edit))
                {
                    edit = "";
                }

                m_CameraViewModel.Comment = edit;
                // Date and time strings follow the current culture, so the saved name differs by
                // locale.
                var SavePhotoName = "WelveTraChallengeMission_" + this.m_CameraViewModel.CameraMissionCurTime.ToShortDateString() + this.m_CameraViewModel.CameraMissionCurTime.ToShortTimeString();

                if (await DependencyService.Get<IPhotoLibrary>().SavePhotoAsync(m_CameraViewModel.PhotoImageData, "WelveTra", SavePhotoName) == true)
                {
                    Console.WriteLine("WELVETRA Xamarin SavePhotoAsync Success!!");
                    this.SetChargedMissionExecution();
                    return;
                }
                else
                {
                    Console.WriteLine("WELVETRA Xamarin SavePhotoAsync Fail!!");
                }

                if (m_CameraViewModel.PhotoImageData != null)
                {
                    this.SetChargedMissionExecution();
                    return;
                }
                else
                {
                    this.SetIsLoading(false);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
                this.SetIsLoading(false);
            }
        }

        #endregion

        #region SetIsLoading

        /// <summary>
        /// Shows or hides the overlay layer; every error path here calls it with false.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                this.overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
            }
        }

        #endregion

        #region CreateBitmap

        /// <summary>
        /// Makes a square JPEG of side fCameraViewWidth, truncated to an integer (316.7 gives 316),
        /// filled with white and encoded at quality 100.
        /// </summary>
        public byte[] CreateBitmap()
        {
            byte[] imgeResult = null;
            this.ShareBitmap = new SKBitmap((Int32)fCameraViewWidth, (Int32)fCameraViewWidth, false);

            SKCanvas canvas = new SKCanvas(ShareBitmap);

            canvas.Clear();
            // The Src blend mode replaces every pixel with white rather than blending over the
            // cleared canvas.
            canvas.DrawColor(SKColors.White, SKBlendMode.Src);

            if(ShareBitmap != null)
            {
                SKEncodedImageFormat format = SKEncodedImageFormat.Jpeg;
                Int32 bitQulity = 100;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (SKManagedWStream wstream = new SKManagedWStream(ms))
                    {
                        this.ShareBitmap.Encode(wstream, format, bitQulity);
                        imgeResult = ms.ToArray();
                    }
                }

                this.ShareBitmap.Dispose();
                this.ShareBitmap = null;
            }
            return imgeResult;
        }

        #endregion

        #region SetChargedMissionExecution
        /// <summary>
        /// Stops early, hiding the overlay, when the photo bytes or RendingData are null. Otherwise
        /// it sends the photo as Base64 in a JSON body, with the mission code from RendingData and
        /// the date from CameraMissionCurTime.
        /// </summary>
        public async void SetChargedMissionExecution()
        {
            try
            {
                base.IsBusy = true;
                string Base64ImageData;
                MissionDetailLandingData item;

                if (m_CameraViewModel.PhotoImageData == null)
                {
                    this.SetIsLoading(false);
                    return;
                }
                Base64ImageData = Convert.ToBase64String(m_CameraViewModel.PhotoImageData);

                if (this.m_ChargedMissionCard.RendingData == null)
                {
                    this.SetIsLoading(false);
                    return;
                }
                item = (MissionDetailLandingData)JsonConvert.DeserializeObject(this.m_ChargedMissionCard.RendingData, typeof(MissionDetailLandingData));

                // IsPaid is always sent as false; MissionDate uses the culture's short date
                // format.
                var json = JsonConvert.SerializeObject(new
                {
                    ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                    CUID = ClsInterfaceSettings.getInstance().CUID,
                    MissionCode = (item.MissionCode).ToString(),
                    MissionDate = this.m_CameraViewModel.CameraMissionCurTime.ToShortDateString(),
                    Comment = this.m_CameraViewModel.Comment,
                    ImageData = Base64ImageData,
                    IsPaid = false
                });

                HttpContent sendData = new StringContent(json, Encoding.UTF8, "Application/json");
                // The last argument is 20 * 1000; the response's IsSuccess and ErrorMsg choose the
                // outcome below.
                var response = await new Network().HttpRequestAPI(URL_GET_CHARGED_MISSION_EXCUTION, sendData, URL_GET_CHARGEDCHALLEGE_PATH, 20 * 1000);

                if (response.IsSuccess == true)
                {
                    this.EventCompletePhoto?.Invoke(this, this.m_CameraViewModel);
                }
                else
                {
                    // The alert runs on the main thread, and EventFail fires only after the user
                    // dismisses it. The overlay is hidden right away without waiting for the
                    // alert.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", response.ErrorMsg, AppResources.common_string_1);
                        this.EventFail?.Invoke(null, null);
                    });
                }

                this.SetIsLoading(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", $"{ex.ToString()}", "", "", "appdebug");
                this.SetIsLoading(false);
            }
        }
        #endregion

        #region Get Picture MediaFile byte[] for show
        /// <summary>
        /// Reads the whole media stream into a buffer sized by its Length and disposes the
        /// MediaFile afterwards, so the caller keeps only the bytes.
        /// </summary>
        private async Task<byte[]> BindImageAsync(MediaFile file, bool checkimage)
        {
            Stream streamImage = file.GetStream();
            byte[] byteImage = new byte[streamImage.Length];
            await streamImage.ReadAsync(byteImage, 0, (int)streamImage.Length);
            file.Dispose();

            return byteImage;
        }
        #endregion
    }
}
