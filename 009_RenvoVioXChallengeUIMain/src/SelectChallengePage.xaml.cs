/*
 * A page that hosts two child list views in one grid and uses two tabs to show one of them at a
 * time: the list built with the selection callback, and the apply list. Both children raise
 * loading and loaded events, which drive the overlay and re-enable the header back button. A pick
 * in the first list is cached in fields. When the back button is pressed, that pick is written to
 * the shared ClsInterfaceSettings instance and the static Settings, serialized to JSON, raised
 * through evtChangeChallengeID and then followed by evtClose. Start and timeline-landing events
 * from the apply list are passed on to this page's own subscribers. The landing constructor also
 * keeps landing identifiers, which are used for marketing landing when the apply list reports
 * activity.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// 챌린지 선택(메인-다른 챌린지 선택, 우리동네MyIRO-도전하기)
    /// </summary>
    public partial class SelectChallengePage : ContentPage, System.IDisposable
    {
        bool m_IsCharged = false;
        /// <summary>
        /// 선택된 챌린지 타입
        /// </summary>
        CHALLENGE_TYPE m_ChallengeTypeCode;

        #region Public event Region
        /// <summary>
        /// 닫기 이벤트
        /// </summary>
        public event EventHandler evtClose;

        /// <summary>
        /// 챌린지 선택 이벤트
        /// </summary>
        public event EventHandler<String> evtChangeChallengeID;

        /// <summary>
        /// 챌린지 시작 이벤트
        /// </summary>
        public event EventHandler<ChallengeInfoModel> evtChallengeStart;
        /// <summary>
        /// 타임라인 랜딩 이벤트 
        /// </summary>
        public event EventHandler<string[]> EvtTimeLineLanding;
        #endregion

        #region Common Alert Message box
        //공통 공지 (confirm) 함수
        private void EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {

            // A null button array shows nothing. With two or more names, the first is the accept
            // button and the second is the cancel button, and any further names are ignored. With
            // exactly one name, a single-button alert is shown. An empty array shows nothing.
            if (strButtonName == null) return;
            if (strButtonName.Length >= 2)
            {
                DisplayAlert(strTitle, strMent, strButtonName[0], strButtonName[1]);
            }
            else if (strButtonName.Length == 1)
            {
                DisplayAlert(strTitle, strMent, strButtonName[0]);
            }
        }
        #endregion

        

        #region Properties
        /// <summary>
        /// Set only by a pick in the first list. Whether it is empty decides which branch the back
        /// button takes, and OnAppearing never resets it.
        /// </summary>
        private string m_strClickChallengeID = "";
        /// <summary>
        /// Holds the current selection, loaded from the shared settings in OnAppearing and
        /// overwritten by a pick in the first list.
        /// </summary>
        private string m_strSelectedChallengeID = "";
        private string m_strSelectedChallengeTitle = "";
        private string m_strPayResult = "";
        /// <summary>
        /// Replaced only when a picked challenge has a non-empty icon, so it can still hold the
        /// icon of an earlier pick.
        /// </summary>
        private string m_strSelectedChallengeIconImage = "";
        //영역별 리스트 화면
        private ChallengeListMyView challengeListMyView;
        private ChallengeListApplyView challengeListApplyView;
        #endregion

        #region Constructor

        /// <summary>
        /// 생성자
        /// (그 외)
        /// </summary>
        public SelectChallengePage()
        {
            try
            {
                InitializeComponent();

                // The child views are built inside this queued delegate, after
                // InitializeComponent. The catch below covers only InitializeComponent and the
                // queuing call, not the delegate body.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Console.WriteLine("WELVETRA Xamarin - SelectChallengePage() ");

                    //생성자로 child page 선언
                    challengeListMyView = new ChallengeListMyView(this, new EventHandler<ChallengeInfoModel>(EvtSelectChallengeID));
                    challengeListMyView.evtLoaded += ChallengeListMyView_EvtLoaded;
                    challengeListMyView.evtLoading += ChallengeListMyView_EvtLoading;

                    // Unlike the landing constructor, this passes false, an empty ID and no
                    // landing model, and it does not subscribe evtIsActivity.
                    challengeListApplyView = new ChallengeListApplyView(this, false, "", null);
                    challengeListApplyView.evtChallengeStart += ChallengeListApplyView_evtChallengeStart;
                    challengeListApplyView.EvtTimeLineLanding += ChallengeListApplyView_EvtTimeLineLanding;
                    // Both children share the same loading and loaded handlers, so a loaded signal
                    // from either one hides the overlay and re-enables the back button.
                    challengeListApplyView.evtLoaded += ChallengeListMyView_EvtLoaded;
                    challengeListApplyView.evtLoading += ChallengeListMyView_EvtLoading;


                    //컨텐츠뷰가 모두 선언됨 
                    gridContent.Children.Add(challengeListMyView);
                    gridContent.Children.Add(challengeListApplyView);
                    // The apply list is added but hidden here. SelectTab, called next, decides
                    // which child is visible.
                    challengeListApplyView.IsVisible = false;

                    // Tab 1 is chosen only for a challenge user who is not being forced to join.
                    // Every other case opens tab 2. This constructor leaves IsForceJoin unchanged.
                    if (ClsInterfaceSettings.getInstance().IsChallengeUser && ClsInterfaceSettings.getInstance().IsForceJoin == false)
                        SelectTab(1);
                    else
                        SelectTab(2);
                });
            }

            catch (Exception e)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }

        }

        private void ChallengeListApplyView_EvtTimeLineLanding(object sender, string[] e)
        {
            try
            {
                // Subscribers are notified first. Then, if the first landing code equals
                // LANDING_CODE_CHALLENGE_MAIN, the page also raises evtClose. A null or empty
                // array only forwards the event.
                EvtTimeLineLanding?.Invoke(sender, e);
                if(e != null && e.Length != 0 && e[0].Equals(LANDING_CODE_CHALLENGE_MAIN))
                {
                    evtClose.Invoke(this, null);
                }
            }
            catch (Exception Exception)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 로딩 여부
        /// </summary>
        /// <param name="bStatus"></param>
        public void SetIsLoading(Boolean bStatus)
        {
            try
            {
                // The overlay is touched only when it exists, so calls that come before or after
                // it is available do nothing.
                if (overlay != null)
                {
                    overlay.IsVisible = bStatus;
                }

            }
            catch (Exception Exception)
            {
                if (overlay != null)
                    overlay.IsVisible = false;
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }
        }
        private void ChallengeListMyView_EvtLoading(object sender, bool e)
        {
            // A value of true shows the overlay and returns without touching the back button. A
            // value of false has the same effect as a loaded event: the button is re-enabled and
            // the overlay is hidden.
            if (e)
            {
                SetIsLoading(true);
                return;
            }
            btnHeaderLeft.IsEnabled = true;
            SetIsLoading(false);
        }

        private void ChallengeListMyView_EvtLoaded(object sender, EventArgs e)
        {
            btnHeaderLeft.IsEnabled = true;
            SetIsLoading(false);
        }

        public SelectChallengePage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                InitializeComponent();

                // The landing fields are set before the child views are built, because the apply
                // list's constructor receives m_strLandingChallengeID.
                m_strLandingCUID = challengeLandingModel.strCUID;
                m_strLandingChallengeID = challengeLandingModel.strChallengeID;
                m_strLandingCode = challengeLandingModel.strLandingCode;

                //생성자로 child page 선언
                challengeListMyView = new ChallengeListMyView(this, new EventHandler<ChallengeInfoModel>(EvtSelectChallengeID));
                challengeListMyView.evtLoaded += ChallengeListMyView_EvtLoaded;
                challengeListMyView.evtLoading += ChallengeListMyView_EvtLoading;

                challengeListApplyView = new ChallengeListApplyView(this, true, m_strLandingChallengeID, challengeLandingModel);
                challengeListApplyView.evtLoaded += ChallengeListMyView_EvtLoaded;
                challengeListApplyView.evtLoading += ChallengeListMyView_EvtLoading;
                challengeListApplyView.evtChallengeStart += ChallengeListApplyView_evtChallengeStart;
                challengeListApplyView.EvtTimeLineLanding += ChallengeListApplyView_EvtTimeLineLanding;
                // Only this constructor subscribes to the activity event, so marketing landing
                // runs only for pages opened from a landing model.
                challengeListApplyView.evtIsActivity += ChallengeListApplyView_evtIsActivity;
                //컨텐츠뷰가 모두 선언됨 
                gridContent.Children.Add(challengeListMyView);
                gridContent.Children.Add(challengeListApplyView);
                challengeListApplyView.IsVisible = false;

                // IsChargedIntro forces tab 2 whatever the user's state. Otherwise the same rule
                // as the default constructor applies, except that the path to tab 2 here also sets
                // IsForceJoin back to false in the shared settings.
                if (ClsInterfaceSettings.getInstance().IsChargedIntro)
                {
                    SelectTab(2);
                }
                else
                {
                    if (ClsInterfaceSettings.getInstance().IsChallengeUser && ClsInterfaceSettings.getInstance().IsForceJoin == false)
                        SelectTab(1);
                    else
                    {
                        ClsInterfaceSettings.getInstance().IsForceJoin = false;
                        SelectTab(2);
                    }

                }
            }

            catch (Exception e)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }

        }

        /// <summary>
        /// The boolean payload is ignored. Every activity signal from the apply list triggers
        /// ChallengeMarketingLanding with the CUID and challenge ID stored by the landing
        /// constructor.
        /// </summary>
        private void ChallengeListApplyView_evtIsActivity(object sender, bool e)
        {

            try
            {
                if (challengeListApplyView != null)
                {
                    challengeListApplyView.ChallengeMarketingLanding(m_strLandingCUID, m_strLandingChallengeID);
                }


            }
            catch (Exception Exception)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }
        }

        private void ChallengeListApplyView_evtChallengeStart(object sender, ChallengeInfoModel e)
        {
            try
            {
                ChallengeInfoModel challengeInfoModel = e;
                // The model is passed on unchanged, with a null sender in place of the apply list.
                evtChallengeStart(null, challengeInfoModel);
            }
            catch (Exception Exception)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }
        }
        #endregion


        #region Event Region

        /// <summary>
        /// OnAppearing
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Null or empty values become "", so the cached ID and title never hold null. The
                // selection is reloaded from the shared settings each time the page appears, while
                // m_strClickChallengeID keeps any earlier pick.
                String challengeIDbuf = ClsInterfaceSettings.getInstance().ChallengeID;
                if (string.IsNullOrEmpty(challengeIDbuf))
                    challengeIDbuf = "";

                String challengeTitlebuf = ClsInterfaceSettings.getInstance().ChallengeTitle;
                if (string.IsNullOrEmpty(challengeTitlebuf))
                    challengeTitlebuf = "";

                m_strSelectedChallengeID = challengeIDbuf;
                m_strSelectedChallengeTitle = challengeTitlebuf;
                m_ChallengeTypeCode = ClsInterfaceSettings.getInstance().ChallengeTypeCode;
            }

            catch (Exception e)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }
        #region property
        /// <summary>
        /// These three fields are assigned only by the landing constructor and stay null on the
        /// default path.
        /// </summary>
        private string m_strLandingCUID;
        private string m_strLandingChallengeID;
        private string m_strLandingCode;
        /// <summary>
        /// This is compared with the first element of a timeline landing array to decide whether
        /// the page closes.
        /// </summary>
        private const string LANDING_CODE_CHALLENGE_MAIN = "CHALL_MAIN";
        #endregion
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        #endregion


        #region CallBack Event Region
        /// <summary>
        /// 뒤로가기 버튼 클릭 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The overlay is shown before the selection is published and closing is raised.
                // The success path does not hide it again.
                SetIsLoading(true);
                // Branch example: if the user picked challenge "A" in the first list, "A" with its
                // cached title, type code and icon becomes the shared selection. With no pick,
                // only the ID is cleared to "", and the title, type code and icon stored in the
                // shared settings stay as they were.
                if (!string.IsNullOrEmpty(m_strClickChallengeID))
                {
                    m_strSelectedChallengeID = m_strClickChallengeID;               // 전역 변수
                    ClsInterfaceSettings.getInstance().ChallengeID = m_strSelectedChallengeID;
                    // The ID is written both to the settings singleton and to the static Settings
                    // property, so both hold the same value.
                    RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID = m_strSelectedChallengeID;

                    ClsInterfaceSettings.getInstance().ChallengeTitle = m_strSelectedChallengeTitle;
                    ClsInterfaceSettings.getInstance().ChallengeTypeCode = m_ChallengeTypeCode;
                    ClsInterfaceSettings.getInstance().ChallengeIconImage = m_strSelectedChallengeIconImage;
                }
                else
                {
                    m_strSelectedChallengeID = "";               // 전역 변수
                    ClsInterfaceSettings.getInstance().ChallengeID = m_strSelectedChallengeID;
                    RenvoVio.X.Base.Interface.Settings.GeneralSettingsChallengeID = m_strSelectedChallengeID;
                }

                // The title and type code are read back from the shared settings, so in the
                // no-pick branch the JSON carries the earlier stored values next to an empty
                // challengeID. The icon comes from the cached field, and the pay result key is
                // always an empty string.
                String selectedChallengeID = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    challengeID = m_strSelectedChallengeID,
                    challengeTitle = ClsInterfaceSettings.getInstance().ChallengeTitle,
                    challengeImageIcon = m_strSelectedChallengeIconImage,
                    m_strPayResult = "",
                    ChallengeTypeCode = ClsInterfaceSettings.getInstance().ChallengeTypeCode

                });
                // The change event is raised before evtClose, so subscribers receive the new
                // selection before the close handler runs. Both events tolerate having no
                // subscribers.
                evtChangeChallengeID?.Invoke(null, selectedChallengeID);

                this.evtClose?.Invoke(sender, e);
            }

            catch (Exception Exception)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 참여중인 챌린지 선택
        /// [우리동네 MyIro --> 참여중인 챌린지[Tab1], 도전중인 챌린지[Tab2]]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tab1_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Tab1 선택.
                SelectTab(1);
            }

            catch (Exception Exception)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }

        }

        /// <summary>
        /// 다른 챌린지 선택
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tab2_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Tab2 선택.
                SelectTab(2);
            }

            catch (Exception Exception)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }

        }

        /// <summary>
        /// 선택된 탭에 따른 역할.
        /// </summary>
        /// <param name="tabNumber">선택된 탭.</param>
        private void SelectTab(int tabNumber)
        {
            // Both tabs are first reset to grey with no underline, and both children are hidden.
            // Then only the chosen tab is highlighted. A number other than 1 or 2 leaves both
            // lists hidden.
            try
            {
                //initialize
                lblTab1.TextColor = Color.FromHex("9e9e9e");
                lblTab2.TextColor = Color.FromHex("9e9e9e");
                lineTab1.IsVisible = false;
                lineTab2.IsVisible = false;

                challengeListMyView.IsVisible = false;
                challengeListApplyView.IsVisible = false;

                // 선택된 탭 역할 수행.
                switch (tabNumber)
                {
                    case 1:
                        // label 수정
                        lblTab1.TextColor = Color.Black;
                        lineTab1.IsVisible = true;
                        challengeListMyView.IsVisible = true;
                        break;
                    case 2:
                        lblTab2.TextColor = Color.Black;
                        lineTab2.IsVisible = true;
                        challengeListApplyView.IsVisible = true;
                        break;
                }
            }
            catch (Exception Exception)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }

        }
        #endregion


        #region EvenFunc
        /// <summary>
        /// 챌린지 선택
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EvtSelectChallengeID(object sender, ChallengeInfoModel e)
        {
            try
            {
                // Both the click ID and the selected ID take the picked ID. This means a later
                // back press takes the publishing branch, even if the ID is empty, in which case
                // the else branch runs instead. A null model throws here and is logged by the
                // catch.
                m_strClickChallengeID = e.ChallengeID;
                m_strSelectedChallengeID = e.ChallengeID;
                m_strSelectedChallengeTitle = e.ChallengeName;
                m_ChallengeTypeCode = e.ChallengeTypeCode;

                // The icon is replaced only when the pick has one. For example, picking a
                // challenge with icon "x" and then one with no icon leaves "x" cached.
                if (!string.IsNullOrEmpty(e.ChallengeIconImage))
                {
                    m_strSelectedChallengeIconImage = e.ChallengeIconImage;
                }
            }
            catch (Exception Exception)
            {
                SetIsLoading(false);
                ServerLog.ServerWriteLog("Exception", "", Exception.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before any work, so a second call, or a call after an exception
            // partway through, does nothing.
            if (!disposedValue)
            {
                disposedValue = true;
                try
                {

                    if (challengeListApplyView != null)
                    {
                        challengeListApplyView.Dispose();
                    }


                    // The resource dictionary is cleared and then set to null, so later code sees
                    // null rather than an emptied dictionary.
                    if (resourceDictionary != null)
                    {
                        resourceDictionary.Clear();
                    }

                    resourceDictionary = null;
                }
                catch (Exception e)
                {
                    ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
                }
            }
        }

        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// The public entry point passes true, and the guarded Dispose(bool) does the single pass
        /// of cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
