/*
 * Shows a camera preview for a charged mission, sizes the page's grid rows to the screen and the
 * preview, and passes captured photos to subscribers together with the mission details. The
 * constructor creates the page model, which also becomes the BindingContext. When the context is a
 * ChargedMissionCard, it fills the shared ClsInterfaceSettings singleton with the title, link
 * title, comment and timestamp, then copies them into a CameraViewModel. Photo bytes arrive
 * through the page model's EventCapturePhoto and leave through this page's EventCapturePhoto, with
 * the last preview size attached. Closing, disappearing and navigating back stop the camera first,
 * and most methods catch exceptions and log them through ServerLog.
 */
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource.Style;
using Plugin.Media.Abstractions;
using System;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Mission;
using Plugin.Media;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using RenvoVio.X.Base.UI.Models;
using RenvoVio.X.Challenge.UI.WelveTra;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class CameraPage : ContentPage, IDisposable
    {

        #region UI component

        const float CAMERA_TOP_MIN_HEIGHT = 2*66;
        const float CAMERA_BOTTOM_MIN_HEIGHT = 2*66;
        /// <summary>
        /// Backing field of ViewModel; it is null until the constructor assigns it through the
        /// property.
        /// </summary>
        CameraPageModel vm;

        // 현재 할당된 크기.
        double width;
        /// <summary>
        /// Both fields start at 0, so the first non-zero allocation always passes the change check
        /// in OnSizeAllocated.
        /// </summary>
        double height;

        /// <summary>
        /// Assigned only when the context is a ChargedMissionCard. The same instance is reused for
        /// every capture, so each raised event carries this one object with its image bytes
        /// overwritten.
        /// </summary>
        CameraViewModel m_CameraViewModel;
        /// <summary>
        /// Last preview size reported by EvntOnChangedSize; it stays a default Size (0 x 0) until
        /// that event fires.
        /// </summary>
        private Size mOriginSize;

        /// <summary>
        /// Raised when a photo has been captured, carrying the photo and the mission details.
        /// </summary>
        public event EventHandler<CameraViewModel> EventCapturePhoto;

        /// <summary>
        /// Raised when the mission link is clicked, to navigate to the certificate rule page.
        /// </summary>
        public event EventHandler EventGoCertificateRulePage;

        /// <summary>
        /// Raised by OnCloseAsync and CallBackClose without a null check.
        /// </summary>
        public event EventHandler EventClose;

        #endregion

        public CameraPage(object context)
        {
            try
            {
                this.InitializeComponent();


                // Preview size changes recompute the camera rows in Camera_EvntOnChangedSize.
                Camera.EvntOnChangedSize += Camera_EvntOnChangedSize;
                
                this.m_bIsFirstLoad = true;
                // 데이터 바인딩.
                if (vm == null)
                {
                    // The setter also sets BindingContext, so bindings resolve against this model.
                    ViewModel = new CameraPageModel(context);
                }

                // Captured image bytes reach the page only through this subscription.
                vm.EventCapturePhoto += CallBackCapturePhoto;
                vm.PropertyChanged += Vm_PropertyChanged;

                // This is an exact type comparison, so subclasses do not match, and any other
                // context leaves m_CameraViewModel null. A null context makes GetType throw, and
                // the outer catch logs it.
                if (context.GetType() == typeof(ChargedMissionCard))
                {
                    ChargedMissionCard card = (ChargedMissionCard)context;
                    
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        lblMissionTitle.Text = card.MissionTitle;
                    }

                    MissionDetailLandingData rendingData = null;
                    //RendingData가 json Type을 갖고있지 않다면 error
                    try
                    {
                        // If RendingData is not valid JSON, the exception is swallowed and
                        // rendingData stays null, which later selects an empty mission comment.
                        rendingData = (MissionDetailLandingData)JsonConvert.DeserializeObject(card.RendingData, typeof(MissionDetailLandingData));
                    }
                    catch (Exception ex)
                    {
                    }

                    DateTime toDay = DateTime.Now;
                    // The en-US culture keeps the day abbreviation in English whatever the device
                    // culture is. ToUpper capitalises it, and the embedded newline puts the time
                    // on its own line.
                    string msg = toDay.ToString("yyyy.MM.dd (ddd)\nHH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")).ToUpper();
                    ClsInterfaceSettings.getInstance().CameraMissionTitle = card.MissionTitle;
                    // A null or empty type, or "inbodydiary" in any case, falls to the else branch
                    // and gets the link title; any other type gets an empty one.
                    if (!string.IsNullOrEmpty(card.MissionType) && card.MissionType.ToUpper().Equals("INBODYDIARY")==false)
                    { 
                        ClsInterfaceSettings.getInstance().CameraMissionLinkTitle = "";
                    }
                    else
                    { 
                        ClsInterfaceSettings.getInstance().CameraMissionLinkTitle = AppResources.challenge_mission_detaillist_25;
                    }
                    ClsInterfaceSettings.getInstance().CameraMissionTime = msg;
                    ClsInterfaceSettings.getInstance().CameraMissionCurTime = toDay;

                    if (rendingData != null && rendingData.MissionCategoryCode == ChargedMissionCategoryCode.Photo)
                    {
                        ClsInterfaceSettings.getInstance().CameraMissionComment = AppResources.challenge_mission_detaillist_39;
                    }
                    else
                        ClsInterfaceSettings.getInstance().CameraMissionComment = "";


                    // CameraMissionQuestionToExpert and CameraMissionWidth are not written in this
                    // constructor, so whatever the singleton held earlier is copied. The width for
                    // this page is written later, in OnSizeAllocated.
                    m_CameraViewModel = new CameraViewModel();
                    m_CameraViewModel.CameraMissionTitle = ClsInterfaceSettings.getInstance().CameraMissionTitle;
                    m_CameraViewModel.CameraMissionLinkTitle = ClsInterfaceSettings.getInstance().CameraMissionLinkTitle;
                    m_CameraViewModel.CameraMissionComment = ClsInterfaceSettings.getInstance().CameraMissionComment;
                    m_CameraViewModel.CameraMissionQuestionToExpert = ClsInterfaceSettings.getInstance().CameraMissionQuestionToExpert;
                    m_CameraViewModel.CameraMissionTime = ClsInterfaceSettings.getInstance().CameraMissionTime;
                    m_CameraViewModel.CameraMissionCurTime = ClsInterfaceSettings.getInstance().CameraMissionCurTime;
                    m_CameraViewModel.CameraMissionWidth = ClsInterfaceSettings.getInstance().CameraMissionWidth;
                    m_CameraViewModel.IsUseComment = card.IsUseComment;
                    m_CameraViewModel.IsUseQuestionToExpert = card.IsUseQuestionToExpert;
                    m_CameraViewModel.ChallengeID = card.ChallengeID;
                    m_CameraViewModel.CUID = card.CUID;
                    m_CameraViewModel.MissionType = card.MissionType;
                    m_CameraViewModel.MissionCode = card.MissionCode;
                }
            }
            catch (Exception ex)
            {
                // The page is still constructed after a failure here, possibly with only part of
                // its setup done.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Example: a 1080 x 1920 preview on a 360 x 740 display gives changedHeight 360*1920/1080
        /// = 640, changedWidth 360*740/640 = 416.25, and a gap of 740 - 640 = 100 for the bottom
        /// camera row.
        /// </summary>
        private void Camera_EvntOnChangedSize(object sender, Size e)
        {
            double dWidth = e.Width;
            double dHeight = e.Height;
            double displayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;
            double changedHeight = (displayWidth * dHeight) / dWidth;

            double displayHeight = ClsInterfaceSettings.getInstance().DisplayHeight;
            double changedWidth = (displayWidth * displayHeight) / changedHeight;
            Camera.WidthRequest = displayWidth;
            // The value named changedWidth is assigned to the height request here.
            Camera.HeightRequest = changedWidth;
            double dHeightGap = displayHeight;

            RowCameraDefinition2.Height = changedHeight;
            dHeightGap -= changedHeight;
            RowCameraDefinition1.Height = 0;
            // When the scaled preview is taller than the display, the gap is negative and the
            // bottom row is clamped to 0.
            if (dHeightGap > 0)
            {
                RowCameraDefinition3.Height = dHeightGap;
            }
            else
            {
                RowCameraDefinition3.Height = 0;
            }

            // The margin is reset only for lens state 0, but mOriginSize is recorded for every
            // lens state by the assignment below.
            if (Camera.LensFacingState == 0)
            {
                mOriginSize = e;
                Camera.Margin = new Thickness(0, 0, 0, 0);
            }
            mOriginSize = e;
        }
        async void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// Layout can call this method repeatedly, so the rows are recomputed only when the size
        /// actually changes. Whichever of this method and Camera_EvntOnChangedSize runs last
        /// decides the camera row heights.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);
                if (this.width != width || this.height != height)
                {
                    // 조정.
                    this.width = width;
                    this.height = height;
                    // the photo is square: its side is the page width
                    ClsInterfaceSettings.getInstance().CameraMissionWidth = width;

                    double displayHeight = ClsInterfaceSettings.getInstance().DisplayHeight;
                    // Example: display height 740 and width 360 give margins of (740 - 360) / 2 =
                    // 190 for the top and bottom rows.
                    double topBottomMargin = (displayHeight - width) / 2;
                    // When the width reaches or exceeds the display height, the margin is not
                    // positive and no rows are changed.
                    if (topBottomMargin > 0)
                    {
                        RowDefinition1.Height = topBottomMargin;
                        RowDefinition3.Height = topBottomMargin;
                        RowDefinition3Sub.Height = topBottomMargin;
                        RowCameraDefinition1.Height = 0;
                        RowCameraDefinition3.Height = 100;
                        // With the rows above at 0 and 100, a 740 display leaves 640 for the
                        // preview row.
                        RowCameraDefinition2.Height = displayHeight - (float)RowCameraDefinition1.Height.Value - (float)RowCameraDefinition3.Height.Value;
                    }

                    // Runs on every size change, whether or not the rows were adjusted.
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
                // ReverseCamera is a delegate that may be unset, so it is invoked only when
                // assigned.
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
                if (Camera != null)
                {
                    // The null-conditional call skips an unassigned StopRecording delegate.
                    Camera.StopRecording?.Invoke();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        #region Private Property
        private bool m_bIsFirstLoad = true;
        /// <summary>
        /// Gets or sets the page model, which is also used as the BindingContext.
        /// </summary>
        /// <value>The View model.</value>
        public CameraPageModel ViewModel
        {
            get { return vm; }
            set
            {
                vm = value;
                BindingContext = vm;
            }
        }

        #endregion

        protected override void OnDisappearing()
        {
            try
            {
                // Stops the preview before the base class handles the disappearance.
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
        #region Event handler

        void OnCaptureTapped(object sender, EventArgs args)
        {
            try
            {
                // There is no null check here; an unassigned delegate throws, and the exception is
                // only logged.
                Camera.StartRecording();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        private void OnCloseAsync(object sender, EventArgs e)
        {
            try
            {
                StopCamera();
                // With no subscriber, invoking the null event throws, so the close notification is
                // only logged.
                EventClose(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void ToggleCameraButtonClick(object sender, EventArgs e)
        {
            try
            {
                this.ReverseCamera();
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
                // Pops the top modal page with animation after the camera has stopped.
                await Navigation.PopModalAsync(true);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion


        /// <summary>Handles a captured photo and passes it on with the mission details.</summary>
        public void CallBackCapturePhoto(object sender, byte[] e)
        {
            try
            {
                // Overwrites the shared instance. If the constructor did not create it, this
                // throws, the error is logged and no event is raised.
                m_CameraViewModel.PhotoImageData = e;
                m_CameraViewModel.CameraViewSize = mOriginSize;
                // The sender from the page model is forwarded, not this page.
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
                // Passes null event args. As in OnCloseAsync, a missing subscriber results only in
                // a logged exception.
                EventClose(this, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Link button click vector callback method
        /// </summary>
        public void CallBackLinkClicked()
        {
            try
            {
                // Reuses the hyperlink handler, so both entry points raise the same event with
                // this page as sender.
                Hyperlink_EvtLink_Clicked(this, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        ///  Navigate to certificate rule page
        ///  for Android Hyper link Event hanlder 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_EvtLink_Clicked(object sender, string e)
        {
            try
            {
                // Raised with null args; nothing happens when there is no subscriber.
                if (EventGoCertificateRulePage != null)
                    EventGoCertificateRulePage(sender, null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; 

        /// <summary>
        /// The disposing flag does not change behaviour: only the first call stops the camera, and
        /// later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                this.StopCamera();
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
