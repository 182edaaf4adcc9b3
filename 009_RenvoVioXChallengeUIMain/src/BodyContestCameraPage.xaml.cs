/*
 * Runs a full-screen camera page for a body contest photo. The constructor creates a default view
 * model, subscribes to its photo event and stamps a capture time into both the shared settings
 * singleton and a page-owned CameraViewModel. Size changes from the camera control and from page
 * layout both write the grid row heights, so whichever runs last decides the layout. Photo bytes
 * from the view model are wrapped with the last reported camera size and re-raised as
 * EventCapturePhoto. The close paths, OnDisappearing and Dispose all stop the camera through
 * StopCamera, and most handlers log exceptions through ServerLog instead of rethrowing.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class BodyContestCameraPage : ContentPage, IDisposable
    {
        const float CAMERA_TOP_MIN_HEIGHT = 132f;
        const float CAMERA_BOTTOM_MIN_HEIGHT = 132f;

        private BodyContestCameraPageModel vm;
        /// <summary>
        /// The setter also sets BindingContext, so XAML bindings follow the assigned model. The
        /// event subscriptions made in the constructor stay on the model that existed then.
        /// </summary>
        public BodyContestCameraPageModel ViewModel
        {
            get { return vm; }
            set
            {
                vm = value;
                BindingContext = vm;
            }
        }

        /// <summary>
        /// Holds the last size seen by OnSizeAllocated. It starts at 0, so the first real
        /// allocation passes the change check.
        /// </summary>
        private double width = 0, height = 0;

        public event EventHandler<CameraViewModel> EventCapturePhoto;
        public event EventHandler EventGoCertificateRulePage;
        public event EventHandler EventClose;

        private bool m_bIsFirstLoad = true;

        public BodyContestCameraPage()
        {
            try
            {
                InitializeComponent();

                Camera.EvntOnChangedSize += Camera_EvntOnChangedSize;

                m_bIsFirstLoad = true;

                // Creates a default model when none is set, so the two subscriptions below have an
                // object to attach to.
                if (vm == null)
                {
                    ViewModel = new BodyContestCameraPageModel(null);
                }

                vm.EventCapturePhoto += CallBackCapturePhoto;
                vm.PropertyChanged += Vm_PropertyChanged;
                DateTime captureTime = DateTime.Now;
                // The time is taken when the page is built, not when a photo is taken. Using en-US
                // makes the day name an English abbreviation, which is then upper-cased, and the
                // newline puts the clock time on a second line.
                string timestr = captureTime.ToString("yyyy.MM.dd (ddd)\nHH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")).ToUpper();

                // The same DateTime and string go to the settings singleton and to
                // m_CameraViewModel, so both report one shared mission time.
                ClsInterfaceSettings.getInstance().CameraMissionTime = timestr;
                ClsInterfaceSettings.getInstance().CameraMissionCurTime = captureTime;

                m_CameraViewModel = new CameraViewModel();
                m_CameraViewModel.CameraMissionTime = timestr;
                m_CameraViewModel.CameraMissionCurTime = captureTime;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Fits the camera preview to the display width. For example, a 1080x1920 camera on a
        /// 360x740 display gives camerarenderHeight = 360*1920/1080 = 640, camerarenderWidth =
        /// 360*740/640 = 416.25 (used as the height request), camera row 2 = 640 and row 3 =
        /// 740-640 = 100.
        /// </summary>
        private void Camera_EvntOnChangedSize(object sender, Size e)
        {
            double cameraWidth = e.Width;
            double cameraHeight = e.Height;

            double screenWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

            double camerarenderHeight = (screenWidth * cameraHeight) / cameraWidth;

            double screenheight = ClsInterfaceSettings.getInstance().DisplayHeight;

            // Despite its name, this value becomes the HeightRequest below.
            double camerarenderWidth = (screenWidth * screenheight) / camerarenderHeight;

            Camera.WidthRequest = screenWidth;
            Camera.HeightRequest = camerarenderWidth;

            double cameraremainheight = screenheight;


            // p : camera height = ? : cameraWidth
            RowCameraDefinition2.Height = camerarenderHeight;

            cameraremainheight = cameraremainheight - camerarenderHeight;
            RowCameraDefinition1.Height = 0;

            // A preview taller than the display leaves a negative remainder, which is clamped to 0
            // so the row height is never negative.
            if (cameraremainheight > 0)
            {
                RowCameraDefinition3.Height = cameraremainheight;
            }
            else
            {
                RowCameraDefinition3.Height = 0;
            }

            // Only the margin reset depends on LensFacingState being 0. mOriginSize is assigned
            // again below for either lens, and that size is attached to each captured photo.
            if (Camera.LensFacingState == 0)
            {
                mOriginSize = e;
                Camera.Margin = new Thickness(0);
            }

            mOriginSize = e;
        }
        private void Vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);

                // Skips repeated layout passes that report an unchanged size.
                if (this.width != width || this.height != height)
                {
                    this.width = width;
                    this.height = height;

                    double screenHeight = ClsInterfaceSettings.getInstance().DisplayHeight;

                    // Splits the height left after a width-sized square into equal bands above and
                    // below it. For example, a 740 display height and a 360 width give 190 for
                    // each band. The camera rows then become 0, 100 and 740-0-100 = 640.
                    double remainInCamera = (screenHeight - width) / 2.0;
                    if (remainInCamera > 0)
                    {
                        RowDefinition1.Height = remainInCamera;
                        RowDefinition3.Height = remainInCamera;

                        RowDefinition3Sub.Height = remainInCamera;

                        RowCameraDefinition1.Height = 0;
                        RowCameraDefinition3.Height = 100;
                        RowCameraDefinition2.Height = (screenHeight - (float)RowCameraDefinition1.Height.Value - (float)RowCameraDefinition3.Height.Value);
                    }

                    // Reapplies the Portrait visual state on every real size change.
                    VisualStateManager.GoToState(Camera, "Portrait");
                }

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        public void ReverseCamera()
        {
            try
            {
                // ReverseCamera is a member of the camera control that is invoked only when it is
                // set. StopRecording below is handled the same way.
                if (Camera.ReverseCamera != null)
                    Camera.ReverseCamera();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void StopCamera()
        {
            try
            {
                // Camera can be null if InitializeComponent threw, because the constructor catches
                // that exception.
                if (Camera != null)
                {
                    if (Camera.StopRecording != null)
                        Camera.StopRecording();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Stops the camera before the base handler runs, so the camera is halted whenever
                // the page leaves view.
                StopCamera();

                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                m_bIsFirstLoad = false;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void OnCaptureTapped(object sender, EventArgs args)
        {
            try
            {
                // Starts the camera capture. Photo bytes reach this page through the view model's
                // EventCapturePhoto subscription to CallBackCapturePhoto.
                Camera.StartRecording();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 카메라화면 닫기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseAsync(object sender, EventArgs e)
        {
            try
            {
                StopCamera();
                // EventClose is called without a null check. With no subscriber the call throws
                // and the catch logs it, after the camera has already been stopped.
                EventClose(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 카메라 방향 전환
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleCameraButtonClick(object sender, EventArgs e)
        {
            try
            {
                ReverseCamera();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        private async void NavToDetailAsync(object sender, EventArgs e)
        {
            try
            {
                StopCamera();
                // The try also covers exceptions raised after the await, which matters because an
                // exception escaping an async void method cannot be caught by its caller.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        Size mOriginSize;

        private CameraViewModel m_CameraViewModel;

        /// <summary>
        /// Reuses one CameraViewModel for every capture and overwrites its image and size each
        /// time. Any subscriber that keeps the earlier reference will see the new data.
        /// </summary>
        public void CallBackCapturePhoto(object sender, byte[] e)
        {
            try
            {
                // A model recreated here lacks the mission time fields that were set in the
                // constructor.
                if (m_CameraViewModel == null)
                {
                    m_CameraViewModel = new CameraViewModel();
                }

                m_CameraViewModel.PhotoImageData = e;
                m_CameraViewModel.CameraViewSize = mOriginSize;

                EventCapturePhoto?.Invoke(sender, m_CameraViewModel);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        public static void OnPhotoCaptured(ImageSource src)
        {

        }
        public void CallBackClose()
        {
            try
            {
                StopCamera();
                // Passes null EventArgs, so handlers of EventClose must not dereference them.
                EventClose(this, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        public void CallBackLinkClicked()
        {

        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The disposing flag is not consulted. The camera is stopped once, and later calls do
        /// nothing because disposedValue is already true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                StopCamera();

                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
