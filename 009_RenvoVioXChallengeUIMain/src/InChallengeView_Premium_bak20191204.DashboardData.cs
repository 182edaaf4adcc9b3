/*
 * Prepares the dashboard model held in m_clsChargedMainAPIModel and then draws the dashboard from
 * it. SetMainDashboardAPIData first adjusts the model in place: it sets visibility flags, fills
 * display text and margins on the mission cards, and fills in default or derived strings. It then
 * totals the expected item count into the shared ClsInterfaceSettings singleton and makes the
 * model the BindingContext. The view setters, including SetDashboardData, then run on the main
 * thread, and a worker thread runs SetBindingAsync and debug timing logs. The model field must
 * therefore be assigned before the call, and the in-place edits must finish before binding so that
 * bound views see the final values.
 */
using Xamarin.Forms;
using RenvoVio.X.Base.UI.Shared;
using System;
using Xamarin.Forms.Xaml;
using Syncfusion.SfAutoComplete.XForms;
using RenvoVio.X.Base.Network;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Threading;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Mission;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using PanCardView.Enums;
using PanCardView.EventArgs;
using static RenvoVio.X.Base.UI.Shared.ChallengeMenuBarView;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Badge;
using System.Net.Http;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Base.UI.Shared.Base;
using Newtonsoft.Json;
using Plugin.Connectivity;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium_bak20191204 : ContentView
    {
        /// <summary>
        /// Pass hasEndLoading as false to keep the loading indicator up after drawing; the default
        /// true calls SetIsLoading(false) once the view setters have been queued.
        /// </summary>
        public void SetMainDashboardAPIData(bool hasEndLoading = true)
        {
            try
            {
                // A null model skips all preparation but is still bound below, and in that case
                // IsMainLoading is cleared at once.
                if(m_clsChargedMainAPIModel != null)
                {
                    // The certificate result date row is shown only when the server sent a
                    // non-empty date string.
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.CertificateResultDateString))
                    {
                        GridNewCertificateResultDate.IsVisible = true;
                    }
                    else
                    {
                        GridNewCertificateResultDate.IsVisible = false;
                    }

                    // When an app update is required, the update grid is shown and may carry a
                    // server-supplied image. Nothing here hides the grid when the flag is false.
                    if (m_clsChargedMainAPIModel.IsRequireAppUpdate)
                    {
                        gridNotAppUpdate.IsVisible = true;
                        if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.MainDashBoardImage))
                        {
                            // The image is sized to the display width minus 32, and its height
                            // follows from a fixed factor. For example, a 360-wide display gives a
                            // width of 328 and a height of about 196.97.
                            var width = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                            var height = 0.6005830764770508f * (width);
                            imgvNotAppUpdateView.WidthRequest = width;
                            imgvNotAppUpdateView.HeightRequest = height;
                            // An image string that isn't a valid URI leaves the Source unchanged,
                            // but the image view is still made visible.
                            try
                            {
                                Uri uResult;
                                bool result = Uri.TryCreate(m_clsChargedMainAPIModel.MainDashBoardImage, UriKind.RelativeOrAbsolute, out uResult);

                                if (result)
                                    imgvNotAppUpdateView.Source = uResult;
                            }
                            catch { }
                            imgvNotAppUpdateView.IsVisible = true;
                        }
                        else
                        {
                            imgvNotAppUpdateView.IsVisible = false;
                        }
                    }

                    // Every non-null banner is marked to show its content before the banner view
                    // is built from the model.
                    if (m_clsChargedMainAPIModel.Banner != null)
                    {
                        foreach (Banner banner in m_clsChargedMainAPIModel.Banner)
                        {
                            if (banner != null)
                                banner.IsVisibleContent = true;
                        }
                    }

                    if (m_clsChargedMainAPIModel.Contents != null)
                    {
                        m_nSelectedWeekNum = m_clsChargedMainAPIModel.Contents.WeekNum;

                        // The server's "today" is parsed at midnight and compared with dtToDay.
                        // When the server date is earlier, bIsPast is true, and that one flag is
                        // applied to every daily and weekly card.
                        DateTime startDate = DateTime.Now;
                        DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out startDate);
                        bool bIsPast = false;
                        if(startDate.Date.CompareTo(dtToDay.Date) < 0)
                        {
                            bIsPast = true;
                        }
                        if (m_clsChargedMainAPIModel.Contents.DailyMissionList != null)
                        {
                            foreach (ChargedMissionCard chargedMissionCard in m_clsChargedMainAPIModel.Contents.DailyMissionList)
                            {
                                if (chargedMissionCard != null)
                                {
                                    MissionDetailLandingData detail = (MissionDetailLandingData)JsonConvert.DeserializeObject(chargedMissionCard.RendingData, typeof(MissionDetailLandingData));

                                    chargedMissionCard.IsPast = bIsPast;

                                    // A mission point with a fractional part gets a suffix text,
                                    // and an integer point gets an empty one. For example, 2.5
                                    // gives " (2.5" + common_string_23 + ")", while 3.0 gives "".
                                    // The "0.#" format keeps at most one decimal place.
                                    if ((chargedMissionCard.CertificateMissionPoint % 1) != 0)
                                    {
                                        chargedMissionCard.CertificateMissionPointText = " (" + chargedMissionCard.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_23 + ")";
                                        // Mission code 3 is remapped to 33 only when its point is
                                        // fractional; whole-point cards keep code 3.
                                        if(chargedMissionCard.CertificateMissionCode == 3)
                                        {
                                            chargedMissionCard.CertificateMissionCode = 33;
                                        }
                                    }
                                    else
                                    {
                                        chargedMissionCard.CertificateMissionPointText = "";
                                    }
                                    // The point label is offset to the right of the mission text:
                                    // the measured text width plus 32 becomes the left margin. For
                                    // example, text measuring 120 gives a left margin of 152.
                                    double missionTextWidth = RenvoVio.X.Base.UI.Shared.TextUtils.GetTextSize(chargedMissionCard.CertificateMissionText, 1000, 14);
                                    missionTextWidth += 32;
                                    chargedMissionCard.CertificateMissionPointMargin = new Thickness(missionTextWidth, 0, 0, 0);
                                }
                            }
                        }

                        if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null)
                        {

                            // Weekly cards get the same past flag, point text, code remapping and
                            // margin rules as the daily cards above.
                            foreach (ChargedMissionCard chargedMissionCard in m_clsChargedMainAPIModel.Contents.WeeklyMissionList)
                            {
                                if (chargedMissionCard != null)
                                {
                                    MissionDetailLandingData detail = (MissionDetailLandingData)JsonConvert.DeserializeObject(chargedMissionCard.RendingData, typeof(MissionDetailLandingData));

                                    chargedMissionCard.IsPast = bIsPast;

                                    if ((chargedMissionCard.CertificateMissionPoint % 1) != 0)
                                    {
                                        chargedMissionCard.CertificateMissionPointText = " (" + chargedMissionCard.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_23 + ")";
                                        if (chargedMissionCard.CertificateMissionCode == 3)
                                        {
                                            chargedMissionCard.CertificateMissionCode = 33;
                                        }
                                    }
                                    else
                                    {
                                        chargedMissionCard.CertificateMissionPointText = "";
                                    }
                                    double missionTextWidth = RenvoVio.X.Base.UI.Shared.TextUtils.GetTextSize(chargedMissionCard.CertificateMissionText, 1000, 14);
                                    missionTextWidth += 32;
                                    chargedMissionCard.CertificateMissionPointMargin = new Thickness(missionTextWidth, 0, 0, 0);

                                }
                            }
                        }
                        if (m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null)
                        {
                            foreach (ChallengeAdditionInfo info in m_clsChargedMainAPIModel.ChallengeAdditionInfoList)
                            {
                            }
                        }
                        
                    }

                    // An empty Q&A URL is replaced by a fixed default, so views bound to QnAUrl
                    // always have a value.
                    if (string.IsNullOrEmpty(m_clsChargedMainAPIModel.QnAUrl))
                    {
                        m_clsChargedMainAPIModel.QnAUrl = "https://support.example/qna";
                    }

                    // The start date is reformatted into ChallengeStartDateString2 as "yyyy.MM.dd"
                    // for display; the original string is kept.
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeStartDateString))
                    {
                        DateTime startDate = DateTime.Now;
                        DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out startDate);
                        m_clsChargedMainAPIModel.ChallengeStartDateString2 = startDate.ToString("yyyy.MM.dd");
                    }

                    // The count is reset before summing so that repeated calls don't add up across
                    // loads. It serves as the shared total of dashboard items expected to finish
                    // drawing.
                    ClsInterfaceSettings.getInstance().MainMissionListCount = 0;
                    if (m_clsChargedMainAPIModel.Contents != null)
                    {
                        if(m_clsChargedMainAPIModel.Contents.DailyMissionList != null)
                        {
                            // Each mission, addition-info and content entry counts twice, while
                            // each banner counts once. For example, 3 daily, 1 weekly and 2
                            // banners give 6 + 2 + 2 = 10.
                            ClsInterfaceSettings.getInstance().MainMissionListCount += m_clsChargedMainAPIModel.Contents.DailyMissionList.Count * 2;
                        }
                        if (m_clsChargedMainAPIModel.Contents.WeeklyMissionList != null)
                        {
                            ClsInterfaceSettings.getInstance().MainMissionListCount += m_clsChargedMainAPIModel.Contents.WeeklyMissionList.Count * 2;
                        }
                    }
                    // Addition info is counted even when Contents is null, because this check sits
                    // outside the Contents block.
                    if(m_clsChargedMainAPIModel.ChallengeAdditionInfoList != null)
                    {
                        ClsInterfaceSettings.getInstance().MainMissionListCount += m_clsChargedMainAPIModel.ChallengeAdditionInfoList.Count * 2;
                    }
                    if (m_clsChargedMainAPIModel.Banner != null)
                    {
                        ClsInterfaceSettings.getInstance().MainMissionListCount += m_clsChargedMainAPIModel.Banner.Count;
                    }
                    if (m_clsChargedMainAPIModel.ChallengeContentList != null)
                    {
                        ClsInterfaceSettings.getInstance().MainMissionListCount += m_clsChargedMainAPIModel.ChallengeContentList.Count * 2;
                    }

                    // With nothing to draw, the count stays at 0 and IsMainLoading is cleared
                    // here, since no item would otherwise end the loading state.
                    if (ClsInterfaceSettings.getInstance().MainMissionListCount < 1)
                    {
                        ClsInterfaceSettings.getInstance().IsMainLoading = false;
                    }
                }
                else
                {
                    ClsInterfaceSettings.getInstance().IsMainLoading = false;
                }

                // Binding happens on the calling thread, before the view setters below are queued
                // to the main thread.
                BindingContext = m_clsChargedMainAPIModel;

                // The setters run in this fixed order on the main thread; SetSettings comes first,
                // ahead of the views that use the bound model. Exceptions thrown inside this
                // queued block or the worker thread aren't caught by the catch below, which only
                // covers the preparation above.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetSettings();

                    SetDashboardData();
                    SetCalendarData();
                    SetBannerView();
                    SetDailyMissionView();
                    SetWeeklyMissionView();
                    SetStateBoardView();
                    SetCouponInfoView();
                    SetMarketingView();
                    SetAdditionInfoView();
                    SetChallengeStartEndView();

                    // The worker thread starts only after every view setter above has been called,
                    // so SetBindingAsync runs after the main views exist.
                    var AsyncImageThread = new Thread(new ThreadStart(() =>
                    {
                        System.Console.WriteLine("WELVETRA Xamarin - AsyncImageThreadStart()");

                        SetBindingAsync();

                        // When user debug logging is on, CheckLastLocalTime returns a timing text
                        // for the given label. A non-empty result is printed and sent to the
                        // server log, and any failure while logging is ignored.
                        if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                        {
                            string strDebugInfo = ClsInterfaceSettings.getInstance().CheckLastLocalTime("Drawed MissionView", false);
                            if (!string.IsNullOrEmpty(strDebugInfo))
                            {
                                try
                                {
                                    Console.WriteLine(strDebugInfo);
                                    ServerLog.ServerWriteLog("AccessTimeLog", "", strDebugInfo, "", "", "appdebug");
                                }
                                catch
                                {

                                }
                            }
                        }

                        if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                        {
                            string strDebugInfo = ClsInterfaceSettings.getInstance().CheckLastLocalTime("End", false);
                            if (!string.IsNullOrEmpty(strDebugInfo))
                            {
                                try
                                {
                                    Console.WriteLine(strDebugInfo);
                                    ServerLog.ServerWriteLog("AccessTimeLog", "", strDebugInfo, "", "", "appdebug");
                                }
                                catch
                                {

                                }
                            }
                        }

                        System.Console.WriteLine("WELVETRA Xamarin - AsyncImageThreadStart() 22222");

                        // The blank-tab event is raised from the worker thread, after binding and
                        // logging finish.
                        EvtSetVisibleTabBlank?.Invoke(this, false);
                    }));
                    AsyncImageThread.Start();

                    // Loading may end here, before the worker thread has finished binding.
                    if (hasEndLoading)
                    {
                        SetIsLoading(false);
                    }

                    // The stopwatch is read and stopped only if one was started elsewhere; if it
                    // is null, the timing line is skipped.
                    if (m_swSetMainUI != null)
                    {
                        System.Console.WriteLine("WELVETRA Xamarin(Speed test-> UI)  : " + m_swSetMainUI.ElapsedMilliseconds + "ms");
                        m_swSetMainUI.Stop();
                    }

                    // The network error grid is hidden only when a model exists, so a null model
                    // leaves any error state on screen.
                    if(m_clsChargedMainAPIModel != null)
                    {
                        gridNetworkError.IsVisible = false;
                    }
                    // The native loading view is told to hide right after the view setters have
                    // been called.
                    EvtNativeLoadingMainView?.Invoke(this, false);

                    // This is the last timing checkpoint on the main thread. It uses the same
                    // print-and-send pattern as the worker's checkpoints, with failures ignored.
                    if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                    {
                        string strDebugInfo = ClsInterfaceSettings.getInstance().CheckLastLocalTime("SetMainDashboardAPIData Draw", false);
                        if (!string.IsNullOrEmpty(strDebugInfo))
                        {
                            try
                            {
                                Console.WriteLine(strDebugInfo);
                                ServerLog.ServerWriteLog("AccessTimeLog", "", strDebugInfo, "", "", "appdebug");
                            }
                            catch
                            {

                            }
                        }
                    }
                });
            }catch(Exception ex)
            {
                // On a preparation failure, both events are still raised with false so that the
                // tab blank and the native loading view are cleared, and the exception text is
                // then logged to the server.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                EvtNativeLoadingMainView?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Enables or disables the summary buttons and the state board cover, depending on whether
        /// the challenge has started as of the server's "today".
        /// </summary>
        private void SetDashboardData()
        {
            try
            {
                // The inner null check that follows repeats this early return, so it always
                // passes.
                if (m_clsChargedMainAPIModel == null)
                {
                    return;
                }

                if(m_clsChargedMainAPIModel != null)
                {
                    // An empty start date leaves the buttons and cover in whatever state they
                    // already have.
                    if (!string.IsNullOrEmpty(m_clsChargedMainAPIModel.ChallengeStartDateString))
                    {
                        DateTime startDate = DateTime.Now;
                        DateTime nowDate = DateTime.Now;
                        DateTime.TryParse(m_clsChargedMainAPIModel.ChallengeStartDateString + " 00:00:00", out startDate);
                        // Both dates are compared at midnight, taking "today" from the server
                        // string rather than the device clock.
                        DateTime.TryParse(m_clsChargedMainAPIModel.ToDayString + " 00:00:00", out nowDate);

                        // A start date later than today disables the three buttons and shows the
                        // cover over the state board. For example, a start of 2 days ahead
                        // disables them, while a start of today enables them.
                        if (startDate.Date > nowDate.Date)
                        {
                            btnTotalWelveTraChange.IsEnabled = false;
                            btnTotalMissionChange.IsEnabled = false;
                            btnTotalCoupon.IsEnabled = false;
                            btnRounderStateBoardCover.IsVisible = true;
                        }
                        else
                        {
                            btnTotalWelveTraChange.IsEnabled = true;
                            btnTotalMissionChange.IsEnabled = true;
                            btnTotalCoupon.IsEnabled = true;
                            btnRounderStateBoardCover.IsVisible = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here clears the tab blank and is logged, but it doesn't end the
                // main-view loading; SetMainDashboardAPIData does that separately.
                EvtSetVisibleTabBlank?.Invoke(this, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
