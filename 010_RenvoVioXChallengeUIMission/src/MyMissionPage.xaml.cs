/*
 * Hosts up to three tabbed content views in three grids, creating each view the first time its tab
 * opens and refreshing it on later visits, with an overlay shown while a view reports it is
 * loading. Which view fills tab 1 depends on the settings singleton: a non-Standard challenge type
 * gets the summary view, Standard gets the today-mission view, and B2B additionally hides tab 2.
 * Child view events for close, update, activity, photo and profile are re-raised through the
 * page's own events to its host, and message box requests are answered with DisplayAlert. Dispose
 * tears the created views down once, guarded by a flag.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MyMissionPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Raised directly rather than through ?.Invoke in BackButton_Clicked and View_EvtClose, so
        /// the host is expected to subscribe before either can fire.
        /// </summary>
        public event EventHandler evtClose;
        /// <summary>
        /// Carries an empty string for back-button and bool-typed child updates, and otherwise the
        /// today-mission view's own string.
        /// </summary>
        public event EventHandler<string> EvtUpdate;
        public event EventHandler<bool> evtIsActivity;
        public event EventHandler<string[]> EvtTakePhoto;
        public event EventHandler<bool> EvtChangedProfile;
        /// <summary>
        /// Compared against challengeLandingModel.strLandingCode in MyMissionTodayMissionViewPlus
        /// to choose which action the plus button triggers.
        /// </summary>
        const string LANDING_CODE_CHALLENGE_MISSION_CARD = "CHALL_MS_CARD";             //쪽지 열기
        const string LANDING_CODE_CHALLENGE_MISSION_LIBRARY = "CHALL_MS_LIBRARY";       //도서관 >> 1일 미션 안되어 있을때 도서관 먼저 출력

        /// <summary>
        /// Each view field stays null until its tab is first shown, and is set back to null by
        /// Dispose.
        /// </summary>
        private MyMissionTodayMissionView_New m_MyMissionTodayMissionView = null;
        private ChallengeMissionSummaryView m_ChallengeMissionSummaryView = null;
        private MyMissionReportView m_MyMissionReportView = null;
        private MyMissionRankingView m_MyMissionRankingView = null;

        public int Page { get; set; }
        ChallengeLandingModel challengeLandingModel = null;
        /// <summary>
        /// Set only to false here, and handed to the today-mission view's constructor.
        /// </summary>
        bool m_bIsMissionLibraryPage = false;

        //Dispose
        private bool disposedValue = false;

        //Message Box
        private Task EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            // With two or more names the first two become accept and cancel, and extras are
            // ignored; one name gives a single button; none falls back to a resource label. For
            // example, ("T", "M", "Yes", "No", "X") shows Yes and No.
            if(strButtonName.Length >= 2) return DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
            else if(strButtonName.Length == 1) return DisplayAlert(strTitle, strMent, strButtonName[0]);
            else return DisplayAlert(strTitle, strMent, AppResources.challenge_main_mainview_4);
        }

        public MyMissionPage(ChallengeLandingModel challengeLandingModel, int page)
        {
            // Must run first so the named XAML elements that InitData touches exist.
            InitializeComponent();
            this.challengeLandingModel = challengeLandingModel;
            Page = page;
            m_bIsMissionLibraryPage = false;
            // InitData finishes by opening tab 1, so a content view is chosen during construction.
            InitData();
        }

        private void RequestCheckNewBadge()
        {
            // A fresh view model is built on every appearance, and the page keeps no reference to
            // it, so the result arrives only through the event.
            CheckNewBadgeViewModel checkNewBadgeViewModel = new CheckNewBadgeViewModel(CheckNewBadgeViewModel.MISSION);
            checkNewBadgeViewModel.EvtCheckNewBadge += CheckNewBadgeViewModel_EvtCheckNewBadge;
        }

        private void CheckNewBadgeViewModel_EvtCheckNewBadge(object sender, System.Collections.Generic.List<BadgeListModel> listBadgeInfo)
        {
            // An empty list shows nothing; otherwise all badges go to a single detail page pushed
            // modally without animation.
            if (listBadgeInfo.Count > 0)
            {
                BadgeDetailPage badgeDetailPage = new BadgeDetailPage(listBadgeInfo, true);
                badgeDetailPage.evtClose += BadgeDetailPage_evtClose;
                Navigation.PushModalAsync(badgeDetailPage, false);
            }
        }

        private void BadgeDetailPage_evtClose(object sender, EventArgs e)
        {
            // Popped without animation to match the push, then a collection is forced.
            Navigation.PopModalAsync(false);
            GC.Collect();
        }

        #region - [Init] 초기화 정의 -
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // New mission badges pop up over the page.
            RequestCheckNewBadge();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Returning false stops the timer after its first tick, so the collection runs once,
            // one second after the page disappears.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect();
                return false;
            });
        }

        private void InitData()
        {
            // Only non-Standard challenge types change the header; Standard keeps the XAML
            // defaults.
            if (ClsInterfaceSettings.getInstance().ChallengeTypeCode != CHALLENGE_TYPE.Standard)
            {
                lblHeaderTitle.Text = AppResources.challenge_main_inchallenge_premium_2;
                if (ClsInterfaceSettings.getInstance().IsB2B)       //B2B 출력
                {
                    lblTab1.Text = AppResources.challenge_main_inchallenge_premium_9;
                    btnTab2.IsVisible = false;
                    lineTab2.IsVisible = false;
                    // Splits the width between tabs 1 and 3 and gives tab 2 a zero-width column;
                    // with DisplayWidth 360, tabs 1 and 3 get 180 each.
                    double width = ClsInterfaceSettings.getInstance().DisplayWidth / 2.0;
                    dfTabBar1.Width = width;
                    dfTabBar2.Width = 0;
                    dfTabBar3.Width = width;

                    // The tab bar row is sized to 48 and shown only in this B2B branch.
                    rowDefinition2.Height = new GridLength(48.0);
                    pnlTabBar.IsVisible = true;

                    gridContentTab3.IsVisible = true;
                }
            }
            // Null sender and args are fine because the handler reads neither.
            Tab1_Clicked(null, null);           //오늘의 미션탭 출력
        }

        public void SetIsLoading(bool bStatus)
        {
            // The overlay doubles as the loading indicator; child views toggle it through
            // EvtIsLoading.
            overlay.IsVisible = bStatus;
        }

        private void EvtIsLoading(object sender, bool e)
        {
            SetIsLoading(e);
        }
        #endregion

        #region - [Event] 상단 버튼 이벤트 -
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // The empty update is sent before close, so the host sees the update first.
            EvtUpdate(sender, "");
            evtClose(sender, e);
        }
        #endregion

        #region - [Event] 탭 버튼 이벤트 -
        private void Tab1_Clicked(object sender, EventArgs e)
        {
            // Uses the same type check as InitData, so the tab 1 content matches the header chosen
            // there.
            if (ClsInterfaceSettings.getInstance().ChallengeTypeCode != CHALLENGE_TYPE.Standard)
            {
                if (ClsInterfaceSettings.getInstance().IsB2B)       //B2B 출력
                {
                    lblTab1.TextColor = Color.Black;
                    // The colour comes from the page's DefaultResource dictionary; the key must
                    // exist there or the lookup throws.
                    lblTab3.TextColor = (Color)((ResourceDictionary)DefaultResource)["COLOR_TABBAR_TEXT_UNSELECTED"];

                    lineTab1.IsVisible = true;
                    lineTab3.IsVisible = false;
                }
                setChallengeMissionSummaryView();
            }
            else
            {
                setMyMissionTodayMissionView();
            }
        }
        
        private void Tab2_Clicked(object sender, EventArgs e)
        {
            // Tab 2 gets no label or underline styling; in B2B its button is hidden.
            setMyMissionReportView();
        }

        private void Tab3_Clicked(object sender, EventArgs e)
        {
            if (ClsInterfaceSettings.getInstance().IsB2B)       //B2B 출력
            {
                lblTab1.TextColor = (Color)((ResourceDictionary)DefaultResource)["COLOR_TABBAR_TEXT_UNSELECTED"];
                lblTab3.TextColor = Color.Black;

                lineTab1.IsVisible = false;
                lineTab3.IsVisible = true;
            }
            setMyMissionRankingView();
        }
        #endregion


        #region - [Common] - 각 화면 출력
        private void setChallengeMissionSummaryView()           //Chal_Mission_Today 출력
        {
            // Loading is switched on before creation and turned off only when the view raises
            // EvtIsLoading(false). Unlike the other tabs, a revisit does not refresh this view.
            if (m_ChallengeMissionSummaryView == null)
            {
                SetIsLoading(true);
                m_ChallengeMissionSummaryView = new ChallengeMissionSummaryView(this);
                m_ChallengeMissionSummaryView.EvtIsLoading += EvtIsLoading;
                gridContentTab1.Children.Add(m_ChallengeMissionSummaryView);
                
            }
            gridContentTab1.IsVisible = true;
            gridContentTab2.IsVisible = false;
            gridContentTab3.IsVisible = false;
        }
        private void setMyMissionTodayMissionView()          //미션 출력
        {
            if (m_MyMissionTodayMissionView == null)
            {
                SetIsLoading(true);
                // Receives this page, the landing model and the library flag.
                m_MyMissionTodayMissionView = new MyMissionTodayMissionView_New(this, challengeLandingModel, m_bIsMissionLibraryPage);
                m_MyMissionTodayMissionView.evtClose += View_EvtClose;
                m_MyMissionTodayMissionView.evtMessageBox += EvtMessageBox;
                m_MyMissionTodayMissionView.EvtIsLoading += EvtIsLoading;
                m_MyMissionTodayMissionView.EvtUpdate += M_MyMissionTodayMissionView_EvtUpdate;
                m_MyMissionTodayMissionView.evtIsActivity += M_MyMissionTodayMissionView_EvtIsActivity;
                gridContentTab1.Children.Add(m_MyMissionTodayMissionView);
            }
            else
            {
                // On a revisit the existing view refreshes its list instead of being rebuilt.
                m_MyMissionTodayMissionView.UpdateMissionList();
            }
            gridContentTab1.IsVisible = true;
            gridContentTab2.IsVisible = false;
            gridContentTab3.IsVisible = false;
        }

        private void M_MyMissionTodayMissionView_EvtIsActivity(object sender, bool e)
        {
            // The sender is replaced with null when re-raised.
            evtIsActivity?.Invoke(null, e);
        }

        /// <summary>
        /// The subscription picks whichever overload matches the child event's delegate type; this
        /// bool form drops the value and forwards an empty string.
        /// </summary>
        private void M_MyMissionTodayMissionView_EvtUpdate(object sender, bool e)
        {
            EvtUpdate(sender, "");
        }

        private void M_MyMissionTodayMissionView_EvtUpdate(object sender, string e)
        {
            EvtUpdate(sender, e);
        }

        private void setMyMissionReportView()        //상세분석
        {
            // Unlike the other tabs, no loading overlay is raised here before creation; Initialize
            // runs only after events are wired and the view is in the grid.
            if (m_MyMissionReportView == null)
            {
                m_MyMissionReportView = new MyMissionReportView(this);
                m_MyMissionReportView.EvtIsLoading += EvtIsLoading;
                m_MyMissionReportView.evtClose += View_EvtClose;
                m_MyMissionReportView.evtMessageBox += EvtMessageBox;
                m_MyMissionReportView.evtStopMission += M_MyMissionReportView_EvtStopMission;
                m_MyMissionReportView.EvtUpdate += M_MyMissionReportView_EvtUpdate;            //미션중지시 업데이트 처리
                gridContentTab2.Children.Add(m_MyMissionReportView);
                m_MyMissionReportView.Initialize();
            } else {
                m_MyMissionReportView.UpdateData();
            }
            gridContentTab1.IsVisible = false;
            gridContentTab2.IsVisible = true;
            gridContentTab3.IsVisible = false;
        }

        private void M_MyMissionReportView_EvtUpdate(object sender, bool e)
        {
            EvtUpdate(sender, "");
        }

        private void setMyMissionRankingView()       //순위 페이지
        {
            if (m_MyMissionRankingView == null)
            {
                SetIsLoading(true);
                m_MyMissionRankingView = new MyMissionRankingView();
                m_MyMissionRankingView.evtClose += View_EvtClose;
                m_MyMissionRankingView.evtMessageBox += EvtMessageBox;
                m_MyMissionRankingView.EvtIsLoading += EvtIsLoading;
                m_MyMissionRankingView.EvtTakePhoto += M_MyMissionRankingView_EvtTakePhoto;
                m_MyMissionRankingView.EvtChangedProfile += M_MyMissionRankingView_EvtChangedProfile;
                gridContentTab3.Children.Add(m_MyMissionRankingView);
                // Called after handlers are attached and the view is added, so its loading and
                // close callbacks already reach the page.
                m_MyMissionRankingView.Initialize();
            }
            else
            {
                m_MyMissionRankingView.UpdateData();
            }
            gridContentTab1.IsVisible = false;
            gridContentTab2.IsVisible = false;
            gridContentTab3.IsVisible = true;
        }

        private void M_MyMissionRankingView_EvtChangedProfile(object sender, bool e)
        {
            // Exceptions thrown by the host's handlers are logged and not passed back into the
            // ranking view.
            try
            {
                EvtChangedProfile?.Invoke(sender, e);
            }
            catch(Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MyMissionRankingView_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                EvtTakePhoto?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void View_EvtClose(object sender, EventArgs e)
        {
            evtClose(sender, e);
        }

        private async void M_MyMissionReportView_EvtStopMission(object sender, EventArgs e)
        {
            // DisplayAlert returns true for the first button label and false for the second.
            bool bIsYesMission = await DisplayAlert(AppResources.challenge_mission_mymission_8, AppResources.challenge_mission_mymission_9, AppResources.challenge_mission_mymission_11, AppResources.challenge_main_entrychallengepage_30);
            if (bIsYesMission)
            {
                // The sender from the stop event is passed back so the report view can tell which
                // mission to stop.
                m_MyMissionReportView.SetMissionStop(sender);
            }
        }
        #endregion


        #region - [Common] - Page Management -
        //스크린 PLUS버튼
        public void MyMissionTodayMissionViewPlus()
        {
            // Acts only when the today-mission view exists, which happens only after tab 1 has
            // opened for a Standard challenge. After Dispose that view is null, so the check
            // short-circuits before the then-null landing model is read.
            if (m_MyMissionTodayMissionView != null && challengeLandingModel.strLandingCode == LANDING_CODE_CHALLENGE_MISSION_LIBRARY)
            {
                m_MyMissionTodayMissionView.AddViewMission_Clicked(null, null);
            }
            else if (m_MyMissionTodayMissionView != null && challengeLandingModel.strLandingCode == LANDING_CODE_CHALLENGE_MISSION_CARD)
            {
                m_MyMissionTodayMissionView.MissionDetailPageLanding();
            }
        }


        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                // Does nothing if the ranking tab was never opened; any exception from the view is
                // logged instead of propagated.
                if (m_MyMissionRankingView != null)
                {
                    m_MyMissionRankingView.SetCapturedImage(strLandingData, strPath);
                }

            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        //Screen Dispose 처리
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set first, so repeated calls do nothing. The disposing argument is not
            // read, so cleanup is the same either way.
            if (!disposedValue)
            {
                disposedValue = true;
                if (m_MyMissionTodayMissionView != null)
                    m_MyMissionTodayMissionView.Dispose();
                m_MyMissionTodayMissionView = null;

                if (m_ChallengeMissionSummaryView != null)
                    m_ChallengeMissionSummaryView.Dispose();
                m_ChallengeMissionSummaryView = null;

                if (m_MyMissionReportView != null)
                    m_MyMissionReportView.Dispose();
                m_MyMissionReportView = null;

                if (m_MyMissionRankingView != null)
                    m_MyMissionRankingView.Dispose();
                m_MyMissionRankingView = null;

                // Clears and drops the page's resource dictionary after the child views are
                // disposed.
                if (resourceDictionary != null) resourceDictionary.Clear();
                resourceDictionary = null;

                // Removes the main grid and overlay subviews through the shared helper, then
                // releases the landing model.
                CommonUtils.RemoveSubview(gridMainView, null);
                CommonUtils.RemoveSubview(overlay, null);
                challengeLandingModel = null;
            }
        }

        #region Dispose
        public void Dispose()
        {
            // The public entry point used by the host; it always passes true.
            Dispose(true);
        }
        #endregion

        #endregion
    }
}
