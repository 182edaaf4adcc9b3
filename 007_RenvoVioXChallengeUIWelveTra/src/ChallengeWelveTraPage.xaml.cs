/*
 * Hosts a three-tab challenge screen plus a separate no-goal area, each backed by a grid that
 * shows one child view at a time. A child view is built the first time its tab or state is needed;
 * after that, switching only changes which of the four grids is visible. Construction stores the
 * page index and an optional DashBoard, then calls inItData. inItData either shows the no-goal
 * view, when the dashboard reports no goal, or selects a tab from Page. Every child view drives
 * one shared loading overlay through EvtIsLoading. Goal-completion and empty-goal events from
 * child views re-route the page between its no-goal and tab states, and the ranking view's photo
 * and profile events are re-raised to the page's own subscribers. Each time the page appears, it
 * checks for new badges and can push a modal badge page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Badge;


namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class ChallengeWelveTraPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Each view field stays null until its Set method builds it, and that null test is how
        /// those methods decide whether to create and attach the view or just show it again;
        /// inItData also uses the no-goal field to decide whether to raise the overlay.
        /// </summary>
        ChallengeWelveTraNotGoalView m_ChallengeWelveTraNotGoalView = null;
        ChallengeWelveTraSummaryViewV2 m_ChallengeWelveTraSummaryView = null;
        ChallengeWelveTraGoalAchievementView m_ChallengeWelveTraGoalAchievementView = null;
        ChallengeWelveTraMapView m_ChallengeWelveTraMapView = null;
        ChallengeWelveTraRankingView m_ChallengeWelveTraRankingView = null;

        /// <summary>
        /// Set only by the two-argument constructor or replaced by the empty-goal handler; while it
        /// is null, inItData skips the no-goal branch and goes straight to tab selection.
        /// </summary>
        DashBoard m_DashBoard = null;

        /// <summary>
        /// Read by inItData to pick the starting tab: 0 opens Tab1, 1 opens Tab2, 2 opens Tab3; any
        /// other value selects no tab and leaves the grids as they are.
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// With two or more button names, the first two become the accept and cancel buttons and
        /// any extra names are ignored; with one name a single-button alert is shown; with none
        /// nothing is displayed. The alert task is not awaited.
        /// </summary>
        private void EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            if (strButtonName.Length >= 2)
                DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
            else if (strButtonName.Length == 1)
                DisplayAlert(strTitle, strMent, strButtonName[0]);
        }

        /// <summary>
        /// 닫기버튼 이벤트
        /// </summary>
        public event EventHandler evtClose;
        /// <summary>
        /// Raised from the no-goal view's completion handler, with that view as sender, before the
        /// page rebuilds itself onto the first tab.
        /// </summary>
        public event EventHandler EvtCompleteGoal;
        /// <summary>
        /// EvtTakePhoto and EvtChangedProfile pass the ranking view's events through unchanged,
        /// keeping the ranking view as sender.
        /// </summary>
        public event EventHandler<string[]> EvtTakePhoto;
        public event EventHandler<bool> EvtChangedProfile;

        /// <summary>
        /// 생성자
        /// </summary>
        public ChallengeWelveTraPage(int page)
        {
            try
            {
                // InitializeComponent must run before inItData, because inItData reads the
                // XAML-named labels, grids and overlay; if anything throws, the exception is
                // logged and the overlay is hidden.
                InitializeComponent();

                Page = page;

                // 바인딩(특성) 처리
                inItData();
            }
            catch (Exception e)
            {
                // Every catch block in the page follows this pattern: it writes the full exception
                // text to the server log under the "appdebug" tag and, in most handlers, hides the
                // overlay so a failure does not leave the loading cover on screen.
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public ChallengeWelveTraPage(int page, DashBoard dashBoard)
        {
            try
            {
                // The dashboard is stored before inItData runs so that its no-goal check can see
                // it.
                m_DashBoard = dashBoard;

                InitializeComponent();

                Page = page;

                // 바인딩(특성) 처리
                inItData();
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // New body composition badges pop up over the page.
                RequestCheckNewBadge();
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Forces a collection of every generation each time the page disappears.
                GC.Collect(GC.MaxGeneration);
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void RequestCheckNewBadge()
        {
            try
            {
                // 신규 뱃지 획득 확인
                CheckNewBadgeViewModel m_CheckNewBadgeViewModel = new CheckNewBadgeViewModel(CheckNewBadgeViewModel.BODY_COMPOSITION);
                // The view model is built for the BODY_COMPOSITION category and is held only in
                // this local; its result arrives through the subscribed handler as a list of
                // badges.
                m_CheckNewBadgeViewModel.EvtCheckNewBadge += CheckNewBadgeViewModel_EvtCheckNewBadge;
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void CheckNewBadgeViewModel_EvtCheckNewBadge(object sender, List<BadgeListModel> listBadgeInfo)
        {
            try
            {
                // An empty list shows nothing; a non-empty list opens one BadgeDetailPage holding
                // every badge, pushed modally without animation and without awaiting.
                if (listBadgeInfo.Count > 0)
                {
                    BadgeDetailPage badgeDetailPage = new BadgeDetailPage(listBadgeInfo, true);
                    badgeDetailPage.evtClose += BadgeDetailPage_evtClose;
                    Navigation.PushModalAsync(badgeDetailPage, false);
                }
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void BadgeDetailPage_evtClose(object sender, EventArgs e)
        {
            try
            {
                // Closing the badge page pops whichever modal page is on top, without animation.
                Navigation.PopModalAsync(false);
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void inItData()
        {
            try
            {
                // On the first run the overlay goes up before any view is built. Each child view reports through
                // EvtIsLoading, which is expected to turn it off once loading has finished.
                if (m_ChallengeWelveTraNotGoalView == null)
                    SetIsLoading(true);

                // Header
                if (ClsInterfaceSettings.getInstance().ChallengeTypeCode != CHALLENGE_TYPE.SLEEP)
                {
                    // For any challenge type other than SLEEP, the header and first tab label are
                    // replaced from resources; for SLEEP the XAML text stays.
                    lblHeaderTitle.Text = AppResources.challenge_main_inchallenge_premium_1;
                    lblTab1.Text = AppResources.challenge_main_inchallenge_premium_8;
                }

                // When a dashboard is present and reports no goal, the no-goal view replaces the
                // tabs and the method returns before Page is read. Example: Page = 2 with
                // HasWelvetraGoal false shows the blank grid, and the ranking view is never built.
                if (m_DashBoard != null && !m_DashBoard.HasWelvetraGoal)
                {
                    if (ClsInterfaceSettings.getInstance().ExtPageTypeCode == EXTPAGE_TYPE.CIRCLE)
                    {
                        // For the CIRCLE page type, showing the no-goal view is delayed by 0.5
                        // seconds on a timer that runs once, because the callback returns false;
                        // for other types it is shown at once.
                        Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                        {
                            SetChallengeWelveTraNotGoalView();
                            return false;
                        });
                    }
                    else
                    {
                        SetChallengeWelveTraNotGoalView();
                    }
                    return;
                }
                Console.WriteLine("WELVETRA Xamarin - inItData->Page : " + Page);
                // The tab handlers are called with null sender and args, which is valid because
                // none of them read either argument.
                if (Page == 0)
                {
                    Tab1_Clicked(null, null);
                }
                else if (Page == 1)
                {
                    Tab2_Clicked(null, null);
                }
                else if (Page == 2)
                {
                    Tab3_Clicked(null, null);
                }
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void initControl()
        {

        }

        public void SetIsLoading(bool bStatus)
        {
            try
            {
                // The null check covers the constructor's catch path: if InitializeComponent
                // throws, overlay has not been assigned when SetIsLoading(false) runs.
                if (overlay != null)
                {
                    overlay.IsVisible = bStatus;
                }
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void EvtIsLoading(object sender, bool e)
        {
            try
            {
                // All child views report through this one handler, so the overlay reflects
                // whichever view reported last; a false from any view hides it even while another
                // view is still reporting true.
                SetIsLoading(e);
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void SetChallengeWelveTraNotGoalView()
        {
            try
            {
                if (m_ChallengeWelveTraNotGoalView == null)
                {
                    // Runs only on the first build: the overlay goes up, the view is created with
                    // this page and the current dashboard, its events are wired and it is added to
                    // the blank grid. Later calls skip straight to the visibility switch.
                    SetIsLoading(true);

                    m_ChallengeWelveTraNotGoalView = new ChallengeWelveTraNotGoalView(this, m_DashBoard);
                    m_ChallengeWelveTraNotGoalView.EvtIsLoading += EvtIsLoading;
                    m_ChallengeWelveTraNotGoalView.EvtCompleteGoal += M_ChallengeWelveTraNotGoalView_EvtCompleteGoal;
                    this.gridContentBLank.Children.Add(m_ChallengeWelveTraNotGoalView);
                }
                // Exactly one of the four content grids is left visible; the other tab views stay
                // attached but hidden.
                gridContentTab1.IsVisible = false;
                gridContentTab2.IsVisible = false;
                gridContentTab3.IsVisible = false;
                gridContentBLank.IsVisible = true;
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void M_ChallengeWelveTraNotGoalView_EvtCompleteGoal(object sender, EventArgs e)
        {
            try
            {
                // The flag must be set before inItData reruns; otherwise the no-goal branch would
                // match again and show the same view. Setting Page to 0 makes the rerun land on
                // the first tab. Example: Page = 2 and goal completed → flag true, Page 0,
                // subscribers notified, then Tab1 styling plus the summary or goal-achievement
                // view.
                m_DashBoard.HasWelvetraGoal = true;

                Page = 0;
                if (EvtCompleteGoal != null)
                    EvtCompleteGoal(sender, e);
                inItData();
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void SetChallengeWelveTraSummaryView()
        {
            try
            {
                if (m_ChallengeWelveTraSummaryView == null)
                {
                    SetIsLoading(true);

                    // The summary view is created with this page only and raises EvtEmptyGoal,
                    // which sends the page back to the no-goal view.
                    m_ChallengeWelveTraSummaryView = new ChallengeWelveTraSummaryViewV2(this);
                    m_ChallengeWelveTraSummaryView.EvtIsLoading += EvtIsLoading;
                    m_ChallengeWelveTraSummaryView.EvtEmptyGoal += M_ChallengeWelveTraSummaryView_EvtEmptyGoal;
                    this.gridContentTab1.Children.Add(m_ChallengeWelveTraSummaryView);
                }

                gridContentTab1.IsVisible = true;
                gridContentTab2.IsVisible = false;
                gridContentTab3.IsVisible = false;
                gridContentBLank.IsVisible = false;
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void M_ChallengeWelveTraSummaryView_EvtEmptyGoal(object sender, string e)
        {
            try
            {
                // The event string is JSON for a DashBoard. A null result leaves everything
                // unchanged, and malformed JSON throws into the catch. Because
                // SetChallengeWelveTraNotGoalView only constructs while its field is null, an
                // already-built no-goal view is shown again as it was built, and the new dashboard
                // reaches only a view created after this point.
                DashBoard m_dashboard = (DashBoard)JsonConvert.DeserializeObject(e, typeof(DashBoard));
                if (m_dashboard != null)
                {
                    m_DashBoard = m_dashboard;
                    if (ClsInterfaceSettings.getInstance().ExtPageTypeCode == EXTPAGE_TYPE.CIRCLE)
                    {
                        Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                        {
                            SetChallengeWelveTraNotGoalView();
                            return false;
                        });
                    }
                    else
                    {
                        SetChallengeWelveTraNotGoalView();
                    }
                }
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void setChallengeWelveTraGoalAchievementView()
        {
            try
            {
                if (m_ChallengeWelveTraGoalAchievementView == null)
                {
                    SetIsLoading(true);

                    // Shares gridContentTab1 with the summary view; Tab1_Clicked builds this one
                    // only when the challenge type is SLEEP, so normally only one of the two is
                    // ever added to that grid.
                    m_ChallengeWelveTraGoalAchievementView = new ChallengeWelveTraGoalAchievementView(this);
                    m_ChallengeWelveTraGoalAchievementView.EvtIsLoading += EvtIsLoading;
                    this.gridContentTab1.Children.Add(m_ChallengeWelveTraGoalAchievementView);
                }

                gridContentTab1.IsVisible = true;
                gridContentTab2.IsVisible = false;
                gridContentTab3.IsVisible = false;
                gridContentBLank.IsVisible = false;
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void setChallengeWelveTraMapView()
        {
            try
            {
                if (m_ChallengeWelveTraMapView == null)
                {
                    SetIsLoading(true);

                    // The map view is the only child of gridContentTab2 and is the view Tab2
                    // shows.
                    m_ChallengeWelveTraMapView = new ChallengeWelveTraMapView(this);
                    m_ChallengeWelveTraMapView.EvtIsLoading += EvtIsLoading;
                    this.gridContentTab2.Children.Add(m_ChallengeWelveTraMapView);
                }

                gridContentTab1.IsVisible = false;
                gridContentTab2.IsVisible = true;
                gridContentTab3.IsVisible = false;
                gridContentBLank.IsVisible = false;
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void setChallengeWelveTraRankingView()
        {
            try
            {
                if (m_ChallengeWelveTraRankingView == null)
                {
                    SetIsLoading(true);

                    // Besides the loading event, the ranking view's photo and profile events are
                    // wired to handlers that re-raise them on this page.
                    m_ChallengeWelveTraRankingView = new ChallengeWelveTraRankingView(this);
                    m_ChallengeWelveTraRankingView.EvtIsLoading += EvtIsLoading;
                    m_ChallengeWelveTraRankingView.EvtTakePhoto += M_ChallengeWelveTraRankingView_EvtTakePhoto;
                    m_ChallengeWelveTraRankingView.EvtChangedProfile += M_ChallengeWelveTraRankingView_EvtChangedProfile;
                    this.gridContentTab3.Children.Add(m_ChallengeWelveTraRankingView);
                }

                gridContentTab1.IsVisible = false;
                gridContentTab2.IsVisible = false;
                gridContentTab3.IsVisible = true;
                gridContentBLank.IsVisible = false;
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void M_ChallengeWelveTraRankingView_EvtChangedProfile(object sender, bool e)
        {
            try
            {
                // Raised only when something has subscribed; unlike most handlers here, this catch
                // logs without touching the overlay.
                if (EvtChangedProfile != null)
                    EvtChangedProfile(sender, e);
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengeWelveTraRankingView_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                if (EvtTakePhoto != null)
                    EvtTakePhoto(sender, e);
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
            }
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Raises evtClose with the button as sender; the page does not navigate away by
                // itself here, so closing is left to the subscriber.
                evtClose(sender, e);
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void Tab1_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each tab handler applies the same styling: the selected label turns black, the
                // other two take COLOR_TABBAR_TEXT_UNSELECTED from DefaultResource, and only the
                // selected underline is shown. It then builds or shows that tab's view.
                lblTab1.TextColor = Color.Black;
                lblTab2.TextColor = (Color)DefaultResource["COLOR_TABBAR_TEXT_UNSELECTED"];
                lblTab3.TextColor = (Color)DefaultResource["COLOR_TABBAR_TEXT_UNSELECTED"];

                lineTab1.IsVisible = true;
                lineTab2.IsVisible = false;
                lineTab3.IsVisible = false;

                //UI Setting by ChallengeType
                if (ClsInterfaceSettings.getInstance().ChallengeTypeCode != CHALLENGE_TYPE.SLEEP)
                {
                    // Tab1's content depends on the challenge type read at click time: non-SLEEP
                    // shows the summary view, SLEEP shows the goal-achievement view.
                    SetChallengeWelveTraSummaryView();
                }
                else
                {
                    setChallengeWelveTraGoalAchievementView();
                }
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void Tab2_Clicked(object sender, EventArgs e)
        {
            try
            {
                lblTab1.TextColor = (Color)DefaultResource["COLOR_TABBAR_TEXT_UNSELECTED"];
                lblTab2.TextColor = Color.Black;
                lblTab3.TextColor = (Color)DefaultResource["COLOR_TABBAR_TEXT_UNSELECTED"];

                lineTab1.IsVisible = false;
                lineTab2.IsVisible = true;
                lineTab3.IsVisible = false;

                // Builds the map view on first use; later clicks only switch grid visibility.
                setChallengeWelveTraMapView();
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void Tab3_Clicked(object sender, EventArgs e)
        {
            try
            {
                lblTab1.TextColor = (Color)DefaultResource["COLOR_TABBAR_TEXT_UNSELECTED"];
                lblTab2.TextColor = (Color)DefaultResource["COLOR_TABBAR_TEXT_UNSELECTED"];
                lblTab3.TextColor = Color.Black;

                lineTab1.IsVisible = false;
                lineTab2.IsVisible = false;
                lineTab3.IsVisible = true;

                // Builds the ranking view on first use; later clicks only switch grid visibility.
                setChallengeWelveTraRankingView();
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
                SetIsLoading(false);
            }
        }

        private void View_EvtShowPage(object sender, ContentPage e)
        {

        }

        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                // The captured image is forwarded only if the ranking view exists, meaning Tab3
                // has been opened at least once; otherwise the call does nothing.
                if (m_ChallengeWelveTraRankingView != null)
                {
                    m_ChallengeWelveTraRankingView.SetCapturedImage(strLandingData, strPath);
                }
            }
            catch (Exception e1)
            {
                ServerLog.ServerWriteLog("Exception", "", e1.ToString(), "", "", "appdebug");
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Makes Dispose run its body once; later calls find the flag set and return at once.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Resources
                if (resourceDictionary != null)
                {
                    // The dictionary is cleared before the field is nulled, so anything else still
                    // holding the same instance sees it empty.
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                // Content
                CommonUtils.RemoveSubview(gridMainView, null);
                CommonUtils.RemoveSubview(overlay, null);

                // Each view that is disposed also has its field set to null, so SetCapturedImage
                // becomes a no-op afterwards, and a later Set call would build a fresh view.
                if (m_ChallengeWelveTraNotGoalView != null)
                {
                    m_ChallengeWelveTraNotGoalView.Dispose();
                    m_ChallengeWelveTraNotGoalView = null;
                }
                if (m_ChallengeWelveTraGoalAchievementView != null)
                {
                    m_ChallengeWelveTraGoalAchievementView.Dispose();
                    m_ChallengeWelveTraGoalAchievementView = null;
                }
                if (m_ChallengeWelveTraMapView != null)
                {
                    m_ChallengeWelveTraMapView.Dispose();
                    m_ChallengeWelveTraMapView = null;
                }
                if (m_ChallengeWelveTraRankingView != null)
                {
                    m_ChallengeWelveTraRankingView.Dispose();
                    m_ChallengeWelveTraRankingView = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Always passes true, so the same body runs however the page is disposed.
            Dispose(true);
        }
        #endregion
    }

}
