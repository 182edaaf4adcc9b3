/*
 * Runs a two-step modal flow for a contest photo: a camera page captures a picture, then a view
 * page gets the captured model and the week number and reports close, failure, completion or a
 * landing broadcast. Each step swaps the top modal with PopModalAsync and PushModalAsync, and
 * neither call is awaited. Results reach the owner through EventClose and EventCompletePhoto,
 * raised half a second after the pop is requested, while landing broadcasts are passed on
 * unchanged. On iOS the constructor opens the camera at once.
 */
using System;
using System.IO;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI.Models;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI.Shared;
using Newtonsoft.Json;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class BodyContestCameraMainPage : ContentPage
    {

        #region Member
        private const string LANDING_CODE_CAMERA_TAKEPHOTO = "CHALL_TAKEPHOTO";
        private const string TAKEPHOTO_CODE_MISSOIN = "TAKEPHOTO_MISSOIN";
        private BodyContestCameraPage m_BodyContestCameraPage;
        private BodyContestCameraViewPage m_CameraViewPage;
        private MissionDetailLandingData m_MissionDetailLandingData;
        #endregion
        #region Event
        public event EventHandler EventClose;

        public event EventHandler<CameraViewModel> EventCompletePhoto;

        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;
        public event EventHandler<string[]> EvtTakePhoto;
        public event EventHandler<string[]> EvtBroadCastLanding;
        #endregion
        /// <summary>
        /// Week number handed to every view page; starts at 1 but the constructor always overwrites
        /// it.
        /// </summary>
        int m_nWeek = 1;
        public BodyContestCameraMainPage(int week)
        {
            m_nWeek = week;
            InitializeComponent();
            // Only iOS pushes the camera modal here; on other platforms the constructor pushes
            // nothing.
            if (Device.RuntimePlatform == Device.iOS)
            {
                GoMissionCameraPage();
            }
        }


        /// <summary>
        /// Makes a fresh camera page on each call, subscribes to its close and capture events and
        /// pushes it without animation; any earlier instance is only dereferenced.
        /// </summary>
        private void GoMissionCameraPage()
        {

            if (m_BodyContestCameraPage != null)
            {
                m_BodyContestCameraPage = null;
            }
            m_BodyContestCameraPage = new BodyContestCameraPage();
            m_BodyContestCameraPage.EventClose += View_EvtClose;
            m_BodyContestCameraPage.EventCapturePhoto += M_CameraPage_EventCapturePhoto;
            Navigation.PushModalAsync(m_BodyContestCameraPage, false);
        }

        /// <summary>
        /// Both steps are queued on the main thread in order, so the camera page's pop is requested
        /// before the view page is pushed.
        /// </summary>
        private void M_CameraPage_EventCapturePhoto(object sender, CameraViewModel e)
        {
            if (m_BodyContestCameraPage != null)
            {
                m_BodyContestCameraPage.Dispose();
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                Navigation.PopModalAsync(false);
            });

            Device.BeginInvokeOnMainThread(() =>
            {
                GoMissionCameraViewPage(e);
            });
        }

        /// <summary>
        /// 미션 welvetraCloud 사진 업로드 화면으로 이동
        /// </summary>
        /// <param name="e"><CameraViewModel</param>
        private void GoMissionCameraViewPage(CameraViewModel e)
        {
            if (m_CameraViewPage != null)
            {
                m_CameraViewPage = null;
            }
            
            m_CameraViewPage = new BodyContestCameraViewPage(e, m_nWeek);
            m_CameraViewPage.EventClose += m_CameraViewPage_EvtClose;
            m_CameraViewPage.EventFail += M_CameraViewPage_EventFail;
            m_CameraViewPage.EventCompletePhoto += M_CameraViewPage_EventCompletePhoto;
            m_CameraViewPage.EvtBroadCastLanding += M_CameraViewPage_EvtBroadCastLanding;
            Navigation.PushModalAsync(m_CameraViewPage, false);
        }

        /// <summary>
        /// Forwards the landing arguments with the original sender; a throwing subscriber is logged
        /// instead of propagating.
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
        /// On Android the cached file named by CachePath is deleted before subscribers are told, so
        /// they get the model but its cache file may already be gone.
        /// </summary>
        private void M_CameraViewPage_EventCompletePhoto(object sender, CameraViewModel e)
        {
            try
            {
                Navigation.PopModalAsync(false);


                if (Device.RuntimePlatform == Device.Android)
                {
                    if (!string.IsNullOrEmpty(e.CachePath))
                    {
                        // A failed delete is ignored, so the completion event is still raised.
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


                // Returning false makes StartTimer run this once; the half-second wait puts the
                // event after the unawaited pop request.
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
        /// A failure ends the flow like closing the camera: pop, then EventClose after half a
        /// second, with the view page as sender.
        /// </summary>
        private void M_CameraViewPage_EventFail(object sender, EventArgs e)
        {
            try
            {
                Navigation.PopModalAsync(false);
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
        /// m_CameraViewPage 화면 닫기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_CameraViewPage_EvtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);

            // On iOS closing the view page reopens a new camera page for another shot; elsewhere
            // the flow ends at the pop and no event reaches the owner.
            Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    GoMissionCameraPage();
                }
                return false;
            });

        }

        /// <summary>
        /// 페이지 종료 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void View_EvtClose(object sender, EventArgs e)
        {
            // Closing the camera page ends the whole flow, and EventClose subscribers get the
            // camera page as sender.
            Navigation.PopModalAsync(false);
            Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
            {
                EventClose?.Invoke(sender, e);
                return false;
            });
        }
    }
}
