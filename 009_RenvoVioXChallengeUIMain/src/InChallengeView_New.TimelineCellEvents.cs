/*
 * Handles user actions on the challenge timeline and on the pages it opens. Button clicks on
 * timeline cells are routed by the exact runtime type of the button's BindingContext. Link cards
 * open external http addresses on the main thread or pass other links to goTimeLineLanding. Check
 * cards flip their completion flag and send a mission-complete request, whose callback reloads the
 * dashboard through GetDashboardData. Handlers for child-page events dispose and close those pages
 * through View_EvtClose, and SetSettings keeps dtCurrentDay inside the challenge period. Most
 * handlers share one catch pattern: raise EvtSetVisibleTabBlank with false, then write the
 * exception to the server log.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Mission;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_New : ContentView,  IDisposable
    {
        /// <summary>
        /// Routes a cell's right-button click by comparing the BindingContext's runtime type with
        /// ==, so only exact types match and a subclass of a card model falls through every branch.
        /// Each recognised card first stores its Index in m_nTimeGroupIndex before acting, so later
        /// code sees which timeline group was touched.
        /// </summary>
        private void InChallengeTimeListViewCell_EvtRightButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a Button, or a null BindingContext, throws here and is
                // handled by the outer catch, which hides the tab blank and logs the error.
                var view = (Button)sender;
                var type = view.BindingContext.GetType();
                System.Console.WriteLine("EvtRightButton_Clicked : " + type.ToString());

                // LinkBox, LinkCheckAuto, LinkButton, LinkProfile and LinkText cards share one
                // pattern: an empty LinkUrl does nothing, a LinkUrl beginning with "http" opens
                // outside the app, and any other value goes to goTimeLineLanding together with
                // LinkData.
                if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkBox))
                {
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkBox)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;
                    if (!string.IsNullOrEmpty(evtModel.LinkUrl))
                    {
                        if (evtModel.LinkUrl.IndexOf("http") == 0)
                        {
                            // Opening is queued on the main thread, so this lambda runs after the
                            // handler has returned; the outer catch cannot see its errors, and the
                            // inner empty catch drops a malformed address (new Uri throws) without
                            // any message.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(evtModel.LinkUrl));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                             goTimeLineLanding(evtModel.LinkUrl, evtModel.LinkData);
                        }
                    }
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkCheckOn))
                {
                    // The loading indicator stays on while the mission-complete request is
                    // pending.
                    SetIsLoading(true);

                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkCheckOn)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;
                    // The completion flag is flipped on the model before the server is called, and
                    // the new value is the one sent; tapping twice sends true and then false.
                    evtModel.IsCompleted = !evtModel.IsCompleted;

                    view.BindingContext = evtModel;


                    // A check-on card is marked with the opposite message type, "LINK_CHECKOFF";
                    // the check-off branch below mirrors this with "LINK_CHECKON".
                    evtModel.TimelineCard.MsgType = "LINK_CHECKOFF";
                    // The request is for the day currently shown on the timeline, not for today's
                    // date.
                    DateTime dtTouchDay = dtCurrentDay;
                    var clsMissionComplete = new ClsMissionComplete();
                    // A fresh ClsMissionComplete is created on every tap. Its callback is attached
                    // before the request is sent, so the reply can trigger
                    // SetMissionCompleteViewModel_EvtCheckRadioButton and reload the dashboard.
                    clsMissionComplete.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButton;
                    clsMissionComplete.RequestSetMissionComplete(
                        ClsInterfaceSettings.getInstance().ChallengeID,
                        ClsInterfaceSettings.getInstance().CUID,
                        dtTouchDay.ToString("yyyy-MM-dd"),
                        evtModel.IsCompleted,
                        evtModel.LinkData);
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkCheckOff))
                {
                    // Mirror of the check-on branch: it shows loading, flips IsCompleted, swaps
                    // MsgType to "LINK_CHECKON" and sends the new state for the shown day.
                    SetIsLoading(true);

                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkCheckOff)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;
                    evtModel.IsCompleted = !evtModel.IsCompleted;

                    view.BindingContext = evtModel;

                    evtModel.TimelineCard.MsgType = "LINK_CHECKON";
                    DateTime dtTouchDay = dtCurrentDay;
                    var clsMissionComplete = new ClsMissionComplete();
                    clsMissionComplete.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButton;
                    clsMissionComplete.RequestSetMissionComplete(
                        ClsInterfaceSettings.getInstance().ChallengeID,
                        ClsInterfaceSettings.getInstance().CUID,
                        dtTouchDay.ToString("yyyy-MM-dd"),
                        evtModel.IsCompleted,
                        evtModel.LinkData);
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkCheckAuto))
                {
                    // Auto-check cards do not toggle anything here; they only follow LinkUrl, like
                    // the plain link cards.
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkCheckAuto)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;
                    if (!string.IsNullOrEmpty(evtModel.LinkUrl))
                    {
                        if (evtModel.LinkUrl.IndexOf("http") == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(evtModel.LinkUrl));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                            goTimeLineLanding(evtModel.LinkUrl, evtModel.LinkData);
                        }
                    }
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkButton))
                {
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkButton)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;
                    if (!string.IsNullOrEmpty(evtModel.LinkUrl))
                    {
                        if (evtModel.LinkUrl.IndexOf("http") == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(evtModel.LinkUrl));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                            goTimeLineLanding(evtModel.LinkUrl, evtModel.LinkData);
                        }
                    }
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkImage))
                {
                    // Image cards test LinkData rather than LinkUrl. They store the shown date,
                    // the LinkData id and the card time in fields that later handlers read:
                    // m_strCurTime in M_MissionDiaryPage_EvtUpdate, m_strMissionLibraryID in the
                    // upload-complete handler, and m_missionDiaryData in the photo handler. Then
                    // they open the camera action sheet.
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkImage)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;
                    if (!string.IsNullOrEmpty(evtModel.LinkData))
                    {
                        // The diary model is created once and then reused, so fields such as
                        // DiaryImage1 keep earlier values until a new photo overwrites them.
                        if (m_missionDiaryData == null) m_missionDiaryData = new MissionDiaryGetMissionUserDetailModel();

                        // InvariantCulture keeps the yyyy-MM-dd text in Gregorian digits whatever
                        // the device culture is.
                        var selectMissionTime = dtCurrentDay.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        m_strMissionDate = selectMissionTime;
                        m_strMissionLibraryID = evtModel.LinkData;
                        m_strCurTime = evtModel.Time;

                        m_missionDiaryData.MissionLibraryID = evtModel.LinkData;
                        m_missionDiaryData.DiaryContents = evtModel.Message;

                        SetActionSheetCamera();
                    }
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkProfile))
                {
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkProfile)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;
                    if (!string.IsNullOrEmpty(evtModel.LinkUrl))
                    {
                        if (evtModel.LinkUrl.IndexOf("http") == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(evtModel.LinkUrl));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                            goTimeLineLanding(evtModel.LinkUrl, evtModel.LinkData);
                        }
                    }
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_TextBox))
                {
                    // TextBox and TextButton cards only record their group index here.
                    // TextButton's own buttons are handled by the extern add and close handlers.
                    var evtModel = (ChallengeDashboardV2_TimelineCard_TextBox)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;

                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_TextButton))
                {
                    var evtModel = (ChallengeDashboardV2_TimelineCard_TextButton)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;


                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkText))
                {
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkText)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;
                    if (!string.IsNullOrEmpty(evtModel.LinkUrl))
                    {
                        if (evtModel.LinkUrl.IndexOf("http") == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(evtModel.LinkUrl));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                            goTimeLineLanding(evtModel.LinkUrl, evtModel.LinkData);
                        }
                    }
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkTextButton))
                {
                    // LinkTextButton follows ButtonLink and ButtonLinkData instead of LinkUrl and
                    // LinkData, with the same http-prefix rule.
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkTextButton)view.BindingContext;
                    m_nTimeGroupIndex = evtModel.Index;

                    if (!string.IsNullOrEmpty(evtModel.ButtonLink))
                    {
                        if (evtModel.ButtonLink.IndexOf("http") == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(evtModel.ButtonLink));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                            goTimeLineLanding(evtModel.ButtonLink, evtModel.ButtonLinkData);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Shared error path: listeners are told to hide the blank tab overlay, then the
                // full exception text is written to the server log under "appdebug".
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Handles a card's top (add) button for TextButton and LinkButton cards only. Unlike the
        /// right-button handler, it does not update m_nTimeGroupIndex.
        /// </summary>
        private void InChallengeTimeListViewCell_EvtExternAddButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var view = (Button)sender;
                var type = view.BindingContext.GetType();
                System.Console.WriteLine("EvtExternAddButton_Clicked : " + type.ToString());

                if (type == typeof(ChallengeDashboardV2_TimelineCard_TextButton))
                {
                    var evtModel = (ChallengeDashboardV2_TimelineCard_TextButton)view.BindingContext;

                    if (!string.IsNullOrEmpty(evtModel.ButtonTopLink))
                    {
                        if (evtModel.ButtonTopLink.IndexOf("http") == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Only the TextButton http path logs the tap through
                                    // ExternAddTimelineCell_Clicked before the link opens. That
                                    // call runs inside the main-thread lambda, so its loading
                                    // state is set on the UI thread.
                                    ExternAddTimelineCell_Clicked(evtModel.ButtonTopLinkData);

                                    Device.OpenUri(new Uri(evtModel.ButtonTopLink));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                            // A non-http top link goes straight to goTimeLineLanding without the
                            // marketing log.
                            goTimeLineLanding(evtModel.ButtonTopLink, evtModel.ButtonTopLinkData);
                        }
                    }
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkButton))
                {
                    // LinkButton's top link is opened or routed the same way, but it never calls
                    // ExternAddTimelineCell_Clicked.
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkButton)view.BindingContext;

                    if (!string.IsNullOrEmpty(evtModel.ButtonTopLink))
                    {
                        if (evtModel.ButtonTopLink.IndexOf("http") == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    Device.OpenUri(new Uri(evtModel.ButtonTopLink));
                                }
                                catch
                                {

                                }
                            });
                        }
                        else
                        {
                            goTimeLineLanding(evtModel.ButtonTopLink, evtModel.ButtonTopLinkData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Handles a card's bottom (close) button. A card with an empty ButtonBottomLink is left
        /// untouched; otherwise it is marked closed locally before the server is told.
        /// </summary>
        private void InChallengeTimeListViewCell_EvtExternCloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var view = (Button)sender;
                var type = view.BindingContext.GetType();
                System.Console.WriteLine("EvtExternCloseButton_Clicked : " + type.ToString());

                if (type == typeof(ChallengeDashboardV2_TimelineCard_TextButton))
                {
                    var evtModel = (ChallengeDashboardV2_TimelineCard_TextButton)view.BindingContext;

                    if (!string.IsNullOrEmpty(evtModel.ButtonBottomLink))
                    {
                        // IsClose is set on the model before any request, so the card looks closed
                        // even if the later request fails.
                        evtModel.IsClose = true;

                        view.BindingContext = evtModel;

                        // The list is redrawn at once, so the card reacts before the server round
                        // trip in CloseTimelineCell_Clicked.
                        pnllisTimeLine.UpdateView();

                        CloseTimelineCell_Clicked(evtModel.ButtonBottomLink, evtModel.ButtonBottomLinkData);
                    }
                }
                else if (type == typeof(ChallengeDashboardV2_TimelineCard_LinkButton))
                {
                    var evtModel = (ChallengeDashboardV2_TimelineCard_LinkButton)view.BindingContext;

                    if (!string.IsNullOrEmpty(evtModel.ButtonBottomLink))
                    {
                        evtModel.IsClose = true;

                        view.BindingContext = evtModel;

                        pnllisTimeLine.UpdateView();

                        CloseTimelineCell_Clicked(evtModel.ButtonBottomLink, evtModel.ButtonBottomLinkData);
                    }

                }
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Logs a top-button tap on a marketing-goods card. It needs both CUID and ChallengeID; if
        /// either is empty, it only clears loading and returns.
        /// </summary>
        private void ExternAddTimelineCell_Clicked(string strButtonTopLinkData)
        {
            try
            {
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID)
                    || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                // Empty link data sends nothing and leaves the loading state unchanged; otherwise
                // loading is shown while SetTimelineCellMarketingGoodsLog runs.
                if (!string.IsNullOrEmpty(strButtonTopLinkData))
                {
                    SetIsLoading(true);

                    SetTimelineCellMarketingGoodsLog(strButtonTopLinkData);
                }
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Sends a card-close request for the shown day, under the same CUID and ChallengeID guard
        /// as the add path.
        /// </summary>
        private void CloseTimelineCell_Clicked(string strButtonBottomLink, string strButtonBottomLinkData)
        {
            try
            {
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID)
                    || string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().ChallengeID))
                {
                    SetIsLoading(false);
                    return;
                }

                // Formatting a DateTime never yields an empty string, so in the check below only
                // the link and the link data can block the request.
                var strTouchDay = dtCurrentDay.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                if (!string.IsNullOrEmpty(strButtonBottomLink)
                && !string.IsNullOrEmpty(strTouchDay)
                && !string.IsNullOrEmpty(strButtonBottomLinkData))
                {
                    SetIsLoading(true);
                    SetTimelineCellClose(strButtonBottomLink, strButtonBottomLinkData, strTouchDay);
                }
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Callback from ClsMissionComplete after a check toggle. It reloads the dashboard for the
        /// mission's MissionTime, so the toggled card is redrawn from server data.
        /// </summary>
        private void SetMissionCompleteViewModel_EvtCheckRadioButton(object sender, Mission.Model.MissionDetailModel missionDetailModel)
        {
            try
            {
                GetDashboardData(false, missionDetailModel.MissionTime);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }




        /// <summary>
        /// Forwards the dashboard's open-chat address to listeners. It does nothing when the
        /// dashboard model is not loaded yet, the address is empty or no one has subscribed, and it
        /// has no catch of its own.
        /// </summary>
        private void GoOpenChatting_Clicked(object sender, EventArgs e)
        {
            if (clsChallengeDashboardModel != null)
            {
                if (!string.IsNullOrEmpty(clsChallengeDashboardModel.OpenChatUrl))
                {
                    if (evtGoOpenChatting_Clicked != null)
                    {
                        evtGoOpenChatting_Clicked(sender, clsChallengeDashboardModel.OpenChatUrl);
                    }
                }
            }
        }



        /// <summary>
        /// When the mission library page closes itself, all child pages are torn down through
        /// View_EvtClose, with a null sender.
        /// </summary>
        private void M_MissionLibraryPage_evtClose(object sender, EventArgs e)
        {
            try
            {
                View_EvtClose(null, null);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// After a mission is added from the library, the dashboard is reloaded with an empty time
        /// value and then every child page is closed.
        /// </summary>
        private void M_MissionLibraryPage_EvtAdd(object sender, string e)
        {
            try
            {
                GetDashboardData(false, "");

                View_EvtClose(null, null);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// A diary update reloads the dashboard at m_strCurTime, the card time stored when an image
        /// card was tapped; bComplete is not used.
        /// </summary>
        private void M_MissionDiaryPage_EvtUpdate(object sender, bool bComplete)
        {
            try
            {
                GetDashboardData(false, m_strCurTime);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Only a true flag adds to the today-mission view, and only while the my-mission page
        /// still exists.
        /// </summary>
        private void M_MyMissionPage_EvtIsActivity(object sender, bool e)
        {
            try
            {
                if (e)
                {
                    if (m_MyMissionPage != null)
                    {
                        m_MyMissionPage.MyMissionTodayMissionViewPlus();
                    }
                }
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }



        /// <summary>
        /// The landing model is stored in a field before DetailMissionPageCreate is started on the
        /// thread pool, so that method can read it. The task is not awaited, so this catch covers
        /// only the assignment and the scheduling.
        /// </summary>
        public void MainView_DetailMissionPage_Clicked(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                this.challengeLandingModel = challengeLandingModel;
                Task.Run(DetailMissionPageCreate);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }






        /// <summary>
        /// Any change reported by the mission detail page reloads the dashboard with an empty time
        /// value.
        /// </summary>
        private void M_MissionDetailPage_EvtChanged(object sender, EventArgs e)
        {
            try
            {
                GetDashboardData(false, "");
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes the chosen action-sheet index straight to SetSelectImage.
        /// </summary>
        public void ActionSheet_Clicked(int nIndex)
        {
            try
            {
                SetSelectImage(nIndex);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Copies the uploaded image address and its thumbnail into the shared diary model, then
        /// sends the diary. The model comes from the image-card branch; if it was never created,
        /// the null access is handled by the catch.
        /// </summary>
        private void SetMissionDiaryPhotoViewModel_EvtSetMissionDiaryPhoto(object sender, MissionDiarySetMissionDiaryPhotoModel diaryImage)
        {
            try
            {
                m_missionDiaryData.DiaryImage1 = diaryImage.DiaryImage;
                m_missionDiaryData.DiaryImage1_Thumbnail = diaryImage.DiaryImage_Thumbnail;

                RequestSetMissionDiary();
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// After the upload completes, mission actions are requested for the library id saved from
        /// the image card; with no saved id, the handler only hides the blank tab overlay. As an
        /// async void handler with no catch, an error from the awaited call is not logged here.
        /// </summary>
        private async void SetMissionDiaryViewModel_EvtUploadCompleteAsync(object sender, string complete)
        {
            if (!string.IsNullOrEmpty(m_strMissionLibraryID))
            {
                MissionGetMissionActionViewModel missionGetMissionActionViewModel = new MissionGetMissionActionViewModel();

                await missionGetMissionActionViewModel.GetMissionActionAsync(ClsInterfaceSettings.getInstance().ChallengeID, ClsInterfaceSettings.getInstance().CUID, m_strMissionLibraryID);
            }
            else
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
            }
        }

        /// <summary>
        /// A failed photo step only turns the loading indicator off.
        /// </summary>
        private void SetMissionDiaryPhotoViewModel_EvtFail(object sender, EventArgs e)
        {
            SetIsLoading(false);
        }

        /// <summary>
        /// Shows the detail page for the newly earned badges that the badge check returned.
        /// </summary>
        private void CheckNewBadgeViewModel_EvtCheckNewBadge(object sender, List<BadgeListModel> listBadgeInfo)
        {
            try
            {
                ShowBadgeDetail(listBadgeInfo);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Closing the badge detail closes every child page, passing this view as the sender.
        /// </summary>
        private void BadgeDetailPage_evtClose(object sender, EventArgs e)
        {
            try
            {
                View_EvtClose(this, null);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        /// <summary>
        /// Tears down child pages in a fixed order. Each page that exists is disposed, then
        /// announced through evtClose so the host can remove it, and its field is set to null
        /// whether or not it existed, so calling this twice is harmless. Loading is cleared last.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_ChallengeInfoPage != null)
                {
                    m_ChallengeInfoPage.Dispose();
                    evtClose(sender, m_ChallengeInfoPage);
                }

                m_ChallengeInfoPage = null;

                if (m_AddMyMissionPage != null)
                {
                    m_AddMyMissionPage.Dispose();
                    evtClose(sender, m_AddMyMissionPage);
                }
                m_AddMyMissionPage = null;

                if (m_MyMissionPage != null)
                {
                    m_MyMissionPage.Dispose();
                    evtClose(sender, m_MyMissionPage);
                }
                m_MyMissionPage = null;

                if (m_MissionDetailPage != null)
                {
                    m_MissionDetailPage.Dispose();
                    evtClose(sender, m_MissionDetailPage);
                }
                m_MissionDetailPage = null;

                if (m_MissionDiaryPage != null)
                {
                    m_MissionDiaryPage.Dispose();
                    evtClose(sender, m_MissionDiaryPage);
                }
                m_MissionDiaryPage = null;

                if (badgeDetailPage != null)
                {
                    badgeDetailPage.Dispose();
                    evtClose(sender, badgeDetailPage);
                }
                badgeDetailPage = null;

              

                // The mission library page is announced closed but is not disposed here, unlike
                // the other pages.
                if (m_MissionLibraryPage != null)
                {
                    evtClose(sender, m_MissionLibraryPage);
                }
                m_MissionLibraryPage = null;


                SetIsLoading(false);
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Copies the challenge dates and nickname from the loaded dashboard into the global
        /// settings. It then decides whether the "move to today" header is shown and keeps
        /// dtCurrentDay within the challenge period.
        /// </summary>
        private void SetSettings()
        {


            try
            {
                ClsVariableSettings cls = ClsInterfaceSettings.getInstance();
                cls.ChallengeStartDate = clsChallengeDashboardModel.ChallengeStartDate;
                cls.ChallengeEndDate = clsChallengeDashboardModel.ChallengeEndDate;
                cls.NickName = clsChallengeDashboardModel.NickName;

                // These defaults do not survive a failed parse: TryParse sets its out value to
                // DateTime.MinValue. An unreadable end date therefore makes dtEnd MinValue, the
                // header is hidden, and dtCurrentDay is clamped downward.
                DateTime dtStart = DateTime.Now, dtEnd = DateTime.Now;

                // Adding midnight and 23:59:59 makes the period cover all of the first and last
                // days, so "now" on the final evening still counts as inside it.
                DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeStartDate + " 00:00:00", out dtStart);
                DateTime.TryParse(ClsInterfaceSettings.getInstance().ChallengeEndDate + " 23:59:59", out dtEnd);


                // The today label, its copy and both underlines appear only while the present
                // moment is inside the challenge period.
                if (DateTime.Now < dtStart || DateTime.Now > dtEnd)
                {
                    lblTimeLineHeaderMoveToday.IsVisible = false;
                    lblTimeLineHeaderMoveTodayCopy.IsVisible = false;

                    unerlineTimeLineHeaderMoveToday.IsVisible = false;
                    unerlineTimeLineHeaderMoveTodayCopy.IsVisible = false;
                }
                else
                {
                    lblTimeLineHeaderMoveToday.IsVisible = true;
                    lblTimeLineHeaderMoveTodayCopy.IsVisible = true;

                    unerlineTimeLineHeaderMoveToday.IsVisible = true;
                    unerlineTimeLineHeaderMoveTodayCopy.IsVisible = true;
                }

                // The blank placeholders follow the labels' visibility, so both header variants
                // keep the same layout.
                lblTimeLineHeaderMoveTodayBlank.IsVisible = lblTimeLineHeaderMoveToday.IsVisible;
                lblTimeLineHeaderMoveTodayCopyBlank.IsVisible = lblTimeLineHeaderMoveTodayCopy.IsVisible;

                // dtCurrentDay is clamped to the end first and then to the start. If the end date
                // comes before the start date, the start wins. For example, a shown day after
                // dtEnd is moved to dtEnd, and if that is still before dtStart it then moves to
                // dtStart.
                bool isReTouchDate = false;
                if (dtCurrentDay > dtEnd)
                {
                    dtCurrentDay = dtEnd;
                    isReTouchDate = true;
                }

                if (dtCurrentDay < dtStart)
                {
                    dtCurrentDay = dtStart;
                    isReTouchDate = true;
                }

                // The dashboard is reloaded only when the shown day was actually moved, so a day
                // already inside the period causes no extra request.
                if (isReTouchDate)
                {
                    GetDashboardData(false, "");
                }
            }
            catch (Exception ex)
            {
                if (EvtSetVisibleTabBlank != null)
                {
                    EvtSetVisibleTabBlank(this, false);
                }
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
    }
}
