using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Web;
using System.Linq;
#if __ANDROID__
using Android.Net;
#endif
using Xamarin;
using Newtonsoft.Json;
using SkiaSharp;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.Security.Policy;
using System.Net.Security;
using System.Net.Http.Headers;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xam.Plugin.WebView.Abstractions;
using ImageCircle.Forms.Plugin.Abstractions;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.ListView.XForms;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Info;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Connectivity;
#if __ANDROID__
using Android.Content;
#endif

namespace RenvoVio.X.Challenge.UI.Main
{

    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class MainView : ContentView, IDisposable
    {
        #region CONST
        private const string LANDING_CODE_CHALLENGE_PROFILE_BADGE = "CHALL_PRF_BADGE";
        private const string LANDING_CODE_CHALLENGE_SELECT_COMPLETE = "CHALL_SELECT_COMPLETE";
        private const string LANDING_CODE_CHALLENGE_SET_ISNOTVIEW_RULE = "CHALL_SET_ISNOTVIEW_RULE";
        private const string LANDING_CODE_CHALLENGE_PROFILE_CHANGE = "CHALL_PRF_CHANGE";
        private const string LANDING_CODE_CHALLENGE_LOADINGMAINVIEW = "CHALL_LOADINGMAINVIEW";
        private const string LANDING_CODE_CHALLENGE_LOADEDMAINVIEW = "CHALL_LOADEDMAINVIEW";

        /* ONINBODYCHALL Challenge Close */
        private const string LANDING_CODE_ONINCHALL_CLOSE = "ONINCHALL_CLOSE";
        #endregion

        #region EVENT
        public event EventHandler<ContentPage> evtShowPage;
        public event EventHandler<ContentPage> evtClose;
        public event EventHandler<string[]> evtInturruptMessage;
        public event EvtMessageBox evtMessageBox;

        public event EvtMessageBox evtCheckMissionContinue;
        public event EvtMessageBox2 evtMessageBox2;
        public event EventHandler<string[]> evtTimeLineLanding;
        public event EventHandler<string[]> evtCameraActionSheet;

        public event EventHandler<string[]> EvtDeletePhotoActionSheet;
        public event EventHandler<string> EvtChangeIsNotViewMissionCertificateRule;
        #endregion

        #region VARIABLE AND OBJECT

        #region Challenge View And Challenge Pages
        PreServeyPage m_PreQuestionnairePage;
        NutritionExerciseGuidePage m_NutritionExerciseGuidePage = null;
        NutritionExerciseGuideIntroPage m_NutritionExerciseGuideIntroPage = null;
        SelectChallengePage m_SelectChallengePage = null;
        ViewReportPage m_ViewReportPage = null;
        ChallengeWelveTraPage m_ChallengeWelveTraPage = null;
        MyMissionPage m_m_MyMissionPage = null;
        ChallengerProfilePage_New m_ChallengerProfilePage = null;
        BadgeDetailPage m_BadgeDetailPage = null;
        ChallengeInfoPage m_ChallengeInfoPage = null;

        // 인트로 챌린지 화면.
        IntroChallengeView m_IntroChallengeView = null;

        // 인챌 화면(일반)
        InChallengeView_New m_InChallengeView = null;

        // 인챌 화면(프리미엄)
        InChallengeView_Premium m_InChallengeView_Premium = null;

        // 인챌 화면(오버시즈)
        InChallengeView_Overseas m_InChallengeView_Overseas = null;

        // 인챌 화면(온라인 인바디 챌린지)
        InChallengeView_OnlineWelveTraChallenge m_InChallengeView_OnlineWelveTraChallenge = null;
        OnlineWelveTraChallengeApply m_OnlineWelveTraChallengeApplyPage = null;
        #endregion

        #region Other Variable
        bool disposedValue = false;
        #endregion
        #endregion

        public MainView()
        {
            try
            {
                Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

                InitializeComponent();

                InitData();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region Initialize
        public void InitData()
        {
            try
            {
                /* Challenge Completion Close Challenge Popup */
                var bIsClosedChallenge = false;
                if (bIsClosedChallenge)
                {
                    SetIntroChallengeView();
                }
                else
                {
                    switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                    {
                        case CHALLENGE_TYPE.Overseas:
                            if (m_InChallengeView_Overseas == null)
                            {
                                SetInChallengeOverseasView();
                            }
                            else
                            {
                                m_InChallengeView_Overseas.GetDashboardData(false);
                            }
                            break;
                        case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                            if (m_InChallengeView_OnlineWelveTraChallenge == null)
                            {
                                SetInChallengeOnlineWelveTraChallengeView();
                            }
                            else
                            {
                                m_InChallengeView_OnlineWelveTraChallenge.GetOnlineWelveTraChallengeInfo();
                            }
                            break;
                        case CHALLENGE_TYPE.Premium:
                            if (m_InChallengeView_Premium == null)
                            {
                                SetInChallengePremiumView();
                            }
                            else
                            {
                                m_InChallengeView_Premium.GetDashboardData(false);
                            }
                            break;
                        case CHALLENGE_TYPE.Normal:
                        default:
                            if (m_InChallengeView == null)
                            {
                                SetInChallengeView();
                            }
                            else
                            {
                                m_InChallengeView.GetDashboardData(false);
                            }
                            SetInChallengeView();
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void SetInChallengeOnlineWelveTraChallengeView()
        {
            try
            {
                if (m_IntroChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_IntroChallengeView);
                }

                if (m_InChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView);
                    m_InChallengeView = null;
                }

                if (m_InChallengeView_Overseas != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Overseas);
                    m_InChallengeView_Overseas = null;
                }

                if (m_InChallengeView_Premium != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Premium);
                    m_InChallengeView_Premium = null;
                }

                m_InChallengeView_OnlineWelveTraChallenge = new InChallengeView_OnlineWelveTraChallenge();
                m_InChallengeView_OnlineWelveTraChallenge.evtShowPage += View_EvtShowPage;
                m_InChallengeView_OnlineWelveTraChallenge.evtClose += View_EvtClose;
                m_InChallengeView_OnlineWelveTraChallenge.evtIsLoading += evtIsLoading;
                m_InChallengeView_OnlineWelveTraChallenge.evtChallengeInfoUpdate += InChallengePremeunView_EvtChallengeInfoUpdate;
                m_InChallengeView_OnlineWelveTraChallenge.evtMessageBox += View_EvtMessageBox;
                m_InChallengeView_OnlineWelveTraChallenge.evtMessageBox2 += View_EvtMessageBox2;
                m_InChallengeView_OnlineWelveTraChallenge.evtCheckMissionContinue += View_evtCheckMissionContinue;
                m_InChallengeView_OnlineWelveTraChallenge.evtViewReport_Clicked += ViewReport_Clicked;
                m_InChallengeView_OnlineWelveTraChallenge.evtAddViewWelveTra_Clicked += AddViewWelveTra_Clicked;
                m_InChallengeView_OnlineWelveTraChallenge.evtAddViewMission_Clicked += AddViewMission_Clicked;
                m_InChallengeView_OnlineWelveTraChallenge.evtGoOpenChatting_Clicked += M_InChallengeView_evtGoOpenChatting_Clicked;
                m_InChallengeView_OnlineWelveTraChallenge.evtGoQnA_Clicked += M_InChallengeView_Premium_EvtGoQnA_Clicked;
                m_InChallengeView_OnlineWelveTraChallenge.evtTimeLineLanding += M_InChallengeView_EvtTimeLineLanding;
                m_InChallengeView_OnlineWelveTraChallenge.EvtDeletePhotoActionSheet += M_InChallengeView_Premium_EvtDeletePhotoActionSheet;
                m_InChallengeView_OnlineWelveTraChallenge.EvtShowChallengeInfoPage += M_InChallengeView_Premium_EvtShowChallengeInfoPage;
                m_InChallengeView_OnlineWelveTraChallenge.EvtChangeIsNotViewMissionCertificateRule += M_InChallengeView_Premium_EvtChangeIsNotViewMissionCertificateRule;
                m_InChallengeView_OnlineWelveTraChallenge.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;
                m_InChallengeView_OnlineWelveTraChallenge.EvtNativeLoadingMainView += M_InChallengeView_Premium_EvtNativeLoadingMainView;
                /* OFFLINE */
                m_InChallengeView_OnlineWelveTraChallenge.EvtSetOfflineMode += EvtSetOfflineMode;
                m_InChallengeView_OnlineWelveTraChallenge.EvtShowOfflineMessage += EvtShowOfflineMessage;

                this.gridChallengeView.Children.Add(m_InChallengeView_OnlineWelveTraChallenge);

                Device.BeginInvokeOnMainThread(m_InChallengeView_OnlineWelveTraChallenge.InitData);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void SetIntroChallengeView()
        {
            try
            {
                if (m_InChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView);
                    m_InChallengeView = null;
                }

                if (m_IntroChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_IntroChallengeView);
                }

                if (m_InChallengeView_Premium != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Premium);
                    m_InChallengeView_Premium = null;
                }

                if (m_InChallengeView_Overseas != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Overseas);
                    m_InChallengeView_Overseas = null;
                }

                m_IntroChallengeView = new IntroChallengeView();
                m_IntroChallengeView.evtShowPage += View_EvtShowPage;
                m_IntroChallengeView.evtClose += View_EvtClose;
                m_IntroChallengeView.evtMessageBox += View_EvtMessageBox;
                m_IntroChallengeView.evtOtherChallengeView_Clicked += OtherChallengeView_Clicked;
                m_IntroChallengeView.evtCompleteEntryChallenge += M_IntroChallengeView_EvtCompleteEntryChallenge;
                this.gridChallengeView.Children.Add(m_IntroChallengeView);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void SetInChallengeView()
        {
            try
            {
                if (m_IntroChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_IntroChallengeView);
                }

                if (m_InChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView);
                    m_InChallengeView = null;
                }

                /* Premium Challenge */
                if (m_InChallengeView_Premium != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Premium);
                    m_InChallengeView_Premium = null;
                }

                if (m_InChallengeView_Overseas != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Overseas);
                    m_InChallengeView_Overseas = null;
                }

                m_InChallengeView = new InChallengeView_New();
                m_InChallengeView.evtShowPage += View_EvtShowPage;
                m_InChallengeView.evtClose += View_EvtClose;
                m_InChallengeView.evtIsLoading += evtIsLoading;
                m_InChallengeView.evtChallengeInfoUpdate += InChallengeView_EvtChallengeInfoUpdate;
                m_InChallengeView.evtMessageBox += View_EvtMessageBox;
                m_InChallengeView.evtMessageBox2 += View_EvtMessageBox2;
                m_InChallengeView.evtCheckMissionContinue += View_evtCheckMissionContinue;
                m_InChallengeView.evtViewReport_Clicked += ViewReport_Clicked;
                m_InChallengeView.evtAddViewWelveTra_Clicked += AddViewWelveTra_Clicked;
                m_InChallengeView.evtAddViewMission_Clicked += AddViewMission_Clicked;
                m_InChallengeView.evtGoOpenChatting_Clicked += M_InChallengeView_evtGoOpenChatting_Clicked;
                m_InChallengeView.evtTimeLineLanding += M_InChallengeView_EvtTimeLineLanding;
                m_InChallengeView.evtCameraActionSheet += M_InChallengeView_EvtCameraActionSheet;
                this.gridChallengeView.Children.Add(m_InChallengeView);

                Device.BeginInvokeOnMainThread(m_InChallengeView.InitData);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void SetInChallengePremiumView()
        {
            try
            {
                if (m_IntroChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_IntroChallengeView);
                }

                if (m_InChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView);
                    m_InChallengeView = null;
                }

                if (m_InChallengeView_Overseas != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Overseas);
                    m_InChallengeView_Overseas = null;
                }

                m_InChallengeView_Premium = new InChallengeView_Premium(null);
                m_InChallengeView_Premium.evtShowPage += View_EvtShowPage;
                m_InChallengeView_Premium.evtClose += View_EvtClose;
                m_InChallengeView_Premium.evtIsLoading += evtIsLoading;
                m_InChallengeView_Premium.evtChallengeInfoUpdate += InChallengePremeunView_EvtChallengeInfoUpdate;
                m_InChallengeView_Premium.evtMessageBox += View_EvtMessageBox;
                m_InChallengeView_Premium.evtMessageBox2 += View_EvtMessageBox2;
                m_InChallengeView_Premium.evtCheckMissionContinue += View_evtCheckMissionContinue;
                m_InChallengeView_Premium.evtViewReport_Clicked += ViewReport_Clicked;
                m_InChallengeView_Premium.evtAddViewWelveTra_Clicked += AddViewWelveTra_Clicked;
                m_InChallengeView_Premium.evtAddViewMission_Clicked += AddViewMission_Clicked;
                m_InChallengeView_Premium.evtGoOpenChatting_Clicked += M_InChallengeView_evtGoOpenChatting_Clicked;
                m_InChallengeView_Premium.evtGoQnA_Clicked += M_InChallengeView_Premium_EvtGoQnA_Clicked;
                m_InChallengeView_Premium.evtTimeLineLanding += M_InChallengeView_EvtTimeLineLanding;
                m_InChallengeView_Premium.EvtDeletePhotoActionSheet += M_InChallengeView_Premium_EvtDeletePhotoActionSheet;
                m_InChallengeView_Premium.EvtShowChallengeInfoPage += M_InChallengeView_Premium_EvtShowChallengeInfoPage;
                m_InChallengeView_Premium.EvtChangeIsNotViewMissionCertificateRule += M_InChallengeView_Premium_EvtChangeIsNotViewMissionCertificateRule;
                m_InChallengeView_Premium.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;
                m_InChallengeView_Premium.EvtNativeLoadingMainView += M_InChallengeView_Premium_EvtNativeLoadingMainView;

                this.gridChallengeView.Children.Add(m_InChallengeView_Premium);

                Device.BeginInvokeOnMainThread(m_InChallengeView_Premium.InitData);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_InChallengeView_Premium_EvtDeletePhotoActionSheet(object sender, string[] e)
        {
            try
            {
                EvtDeletePhotoActionSheet(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_InChallengeView_Premium_EvtNativeLoadingMainView(object sender, bool e)
        {
            try
            {

                if (e)
                    evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_LOADINGMAINVIEW });
                else
                    evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_LOADEDMAINVIEW });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /* INBODYCHALL 허리단면적 측정가이드보기(뷰용) 변경시 Native에 호출 */
        private void M_InChallengeView_Premium_EvtChangeIsNotViewMissionCertificateRule(object sender, string e)
        {
            try
            {
                evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_SET_ISNOTVIEW_RULE, e});
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /* INBODYCHALL Native에서 진입 */
        private void M_InChallengeView_Premium_EvtShowChallengeInfoPage(object sender, EventArgs e)
        {
            try
            {
                ShowChallengeInfoPage(null);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void SetInChallengeOverseasView()
        {
            try
            {
                if (m_IntroChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_IntroChallengeView);
                }

                if (m_InChallengeView != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView);
                    m_InChallengeView = null;
                }

                /* Premium Challenge */
                if (m_InChallengeView_Premium != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Premium);
                    m_InChallengeView_Premium = null;
                }

                if (m_InChallengeView_Overseas != null)
                {
                    this.gridChallengeView.Children.Remove(m_InChallengeView_Overseas);
                    m_InChallengeView_Overseas = null;
                }

                m_InChallengeView_Overseas = new InChallengeView_Overseas();
                m_InChallengeView_Overseas.evtShowPage += View_EvtShowPage;
                m_InChallengeView_Overseas.evtClose += View_EvtClose;
                m_InChallengeView_Overseas.evtIsLoading += evtIsLoading;
                m_InChallengeView_Overseas.evtChallengeInfoUpdate += InChallengePremeunView_EvtChallengeInfoUpdate;
                m_InChallengeView_Overseas.evtMessageBox += View_EvtMessageBox;
                m_InChallengeView_Overseas.evtMessageBox2 += View_EvtMessageBox2;
                m_InChallengeView_Overseas.evtCheckMissionContinue += View_evtCheckMissionContinue;
                m_InChallengeView_Overseas.evtViewReport_Clicked += ViewReport_Clicked;
                m_InChallengeView_Overseas.evtAddViewWelveTra_Clicked += AddViewWelveTra_Clicked;
                m_InChallengeView_Overseas.evtAddViewMission_Clicked += AddViewMission_Clicked;
                m_InChallengeView_Overseas.evtGoOpenChatting_Clicked += M_InChallengeView_evtGoOpenChatting_Clicked;
                m_InChallengeView_Overseas.evtGoQnA_Clicked += M_InChallengeView_Premium_EvtGoQnA_Clicked;
                m_InChallengeView_Overseas.evtTimeLineLanding += M_InChallengeView_EvtTimeLineLanding;
                m_InChallengeView_Overseas.EvtDeletePhotoActionSheet += M_InChallengeView_Premium_EvtDeletePhotoActionSheet;
                m_InChallengeView_Overseas.EvtShowChallengeInfoPage += M_InChallengeView_Premium_EvtShowChallengeInfoPage;
                m_InChallengeView_Overseas.EvtChangeIsNotViewMissionCertificateRule += M_InChallengeView_Premium_EvtChangeIsNotViewMissionCertificateRule;
                m_InChallengeView_Overseas.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;
                m_InChallengeView_Overseas.EvtNativeLoadingMainView += M_InChallengeView_Premium_EvtNativeLoadingMainView;

                this.gridChallengeView.Children.Add(m_InChallengeView_Overseas);

                Device.BeginInvokeOnMainThread(m_InChallengeView_Overseas.InitData);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region Event
        private void M_InChallengeView_EvtCameraActionSheet(object sender, string[] e)
        {
            try
            {
                evtCameraActionSheet(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_InChallengeView_EvtTimeLineLanding(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void View_evtCheckMissionContinue(string strTitle, string strMent, params string[] strButtonName)
        {
            try
            {
                if (evtCheckMissionContinue != null)
                    evtCheckMissionContinue(strTitle, strMent, strButtonName);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /* CHALLENGE CALLENGE OPENCHATTING GOTO URL */
        private void M_InChallengeView_evtGoOpenChatting_Clicked(object sender, string url)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        Device.OpenUri(new Uri(url));
                    }
                    catch { }
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /* INBODYCHALL Q&A */
        private void M_InChallengeView_Premium_EvtGoQnA_Clicked(object sender, string url)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        Device.OpenUri(new Uri(url));
                    }
                    catch { }
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /* INBODYCHALL 챌린지 설정 타입 및 ID 변경시 */
        private void InChallengePremeunView_EvtChallengeInfoUpdate(object sender, ChallengeDashboardV2Model e)
        {
            try
            {
                ClsInterfaceSettings.getInstance().ChallengeTitle = e.ChallengeName;
                ClsInterfaceSettings.getInstance().ChallengeIconImage = e.ChallengeIconImage;
                var strData = JsonConvert.SerializeObject(
                    new
                    {
                        challengeid = ClsInterfaceSettings.getInstance().ChallengeID,
                        challengename = ClsInterfaceSettings.getInstance().ChallengeTitle,
                        challengeiconimage = ClsInterfaceSettings.getInstance().ChallengeIconImage,
                        challengestartday = "",
                        challengetype = ClsInterfaceSettings.getInstance().ChallengeTypeCode
                    });

                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        if (m_InChallengeView_Overseas == null)
                            SetInChallengeOverseasView();
                        else
                            m_InChallengeView_Overseas.GetDashboardData(false);
                        break;
                    case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                        if (m_InChallengeView_OnlineWelveTraChallenge == null)
                            SetInChallengeOnlineWelveTraChallengeView();
                        else
                            m_InChallengeView_OnlineWelveTraChallenge.GetOnlineWelveTraChallengeInfo();
                        break;
                    case CHALLENGE_TYPE.Premium:
                        if (m_InChallengeView_Premium == null)
                            SetInChallengePremiumView();
                        else
                            m_InChallengeView_Premium.GetDashboardData(false);
                        break;
                    case CHALLENGE_TYPE.Normal:
                    default:
                        if (m_InChallengeView == null)
                            SetInChallengeView();
                        else
                            m_InChallengeView.GetDashboardData(false);
                        SetInChallengeView();
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void InChallengeView_EvtChallengeInfoUpdate(object sender, ChallengeDashboardV2Model e)
        {
            try
            {
                ClsInterfaceSettings.getInstance().ChallengeID = e.ChallengeID;

                ClsInterfaceSettings.getInstance().ChallengeTitle = e.ChallengeName;
                ClsInterfaceSettings.getInstance().ChallengeIconImage = e.ChallengeIconImage;
                var strData = JsonConvert.SerializeObject(
                    new
                    {
                        challengeid = ClsInterfaceSettings.getInstance().ChallengeID,
                        challengename = ClsInterfaceSettings.getInstance().ChallengeTitle,
                        challengeiconimage = ClsInterfaceSettings.getInstance().ChallengeIconImage,
                        challengestartday = "",
                        challengetype = ClsInterfaceSettings.getInstance().ChallengeTypeCode
                    });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void ChangeChallengeView_Clicked(object sender, EventArgs e)
        {
            try
            {
                Console.WriteLine("WELVETRA Xamarin - ChangeChallengeView_Clicked(MainView) ");
                
                if (m_SelectChallengePage != null)
                    m_SelectChallengePage.Dispose();

                m_SelectChallengePage = new SelectChallengePage();
                m_SelectChallengePage.evtChangeChallengeID += selectChallengePage_evtChangeChallengeID;
                m_SelectChallengePage.evtClose += MainView_EvtClose;
                m_SelectChallengePage.evtChallengeStart += SelectChallengePage_EvtChallengeStart;
                m_SelectChallengePage.EvtTimeLineLanding += M_SelectChallengePage_EvtTimeLineLanding;

                evtShowPage(sender, m_SelectChallengePage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_SelectChallengePage_EvtTimeLineLanding(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void Network_Clicked(object sender, EventArgs e)
        {

        }

        public void ChangeChallengeViewLanding(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    m_SelectChallengePage = new SelectChallengePage(challengeLandingModel);
                    m_SelectChallengePage.evtChangeChallengeID += selectChallengePage_evtChangeChallengeID;
                    m_SelectChallengePage.evtClose += MainView_EvtClose;
                    m_SelectChallengePage.evtChallengeStart += SelectChallengePage_EvtChallengeStart;
                    m_SelectChallengePage.EvtTimeLineLanding += M_SelectChallengePage_EvtTimeLineLanding;

                    evtShowPage(this, m_SelectChallengePage);
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /* INCHALL WelveTra 변화 보기 */
        public void WelveTraChangeViewLanding(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.ShowTotalWelveTraChangePage(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /* INBODYCHALL 측정가이드 진입 */
        public void GoMissionCertificateRulePage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.GoMissionCertificateRulePage(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        /* INBODYCHALL 측정가이드 체크박스 웹뷰 */
        public void MissionCertificateCheckboxWebview(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.MissionCertificateCheckboxWebview(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void SetCapturedImage(string strLandingData, string strPath)
        {
            try
            {
                if (m_InChallengeView_Premium != null)
                    m_InChallengeView_Premium.SetCapturedImage(strLandingData, strPath);

                if (m_ChallengerProfilePage != null)
                    m_ChallengerProfilePage.SetCapturedImage(strLandingData, strPath);

                if(m_ChallengeWelveTraPage != null)
                    m_ChallengeWelveTraPage.SetCapturedImage(strLandingData, strPath);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void ChangeGuideViewLanding(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                var bIsFirst = false;
                ChallengeGuideLandingData cgld = null;
                if (challengeLandingModel != null && !string.IsNullOrEmpty(challengeLandingModel.strData))
                {
                    cgld = (ChallengeGuideLandingData)JsonConvert.DeserializeObject(challengeLandingModel.strData, typeof(ChallengeGuideLandingData));

                    if (cgld != null)
                    {
                        bIsFirst = cgld.IsFirst;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().GuideNoMessage))
                    {
                        evtMessageBox("", ClsInterfaceSettings.getInstance().GuideNoMessage,
                            new string[] { AppResources.common_string_1 });
                        return;
                    }
                }

                if (bIsFirst)
                {
                    if (m_NutritionExerciseGuideIntroPage != null)
                    {
                        m_NutritionExerciseGuideIntroPage = null;
                    }

                    m_NutritionExerciseGuideIntroPage = new NutritionExerciseGuideIntroPage(cgld);
                    m_NutritionExerciseGuideIntroPage.EvtClose += MainView_EvtClose;
                    m_NutritionExerciseGuideIntroPage.EvtChangeGuide += M_NutritionExerciseGuideIntroPage_EvtChangeGuide;
                    evtShowPage(this, m_NutritionExerciseGuideIntroPage);
                }
                else
                {
                    m_NutritionExerciseGuidePage = new NutritionExerciseGuidePage();
                    m_NutritionExerciseGuidePage.evtClose += MainView_EvtClose;
                    evtShowPage(this, m_NutritionExerciseGuidePage);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void GoApplyPage(string landingData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Console.WriteLine("WELVETRA Xamarin - GoApplyPage() ");
                    m_OnlineWelveTraChallengeApplyPage = new OnlineWelveTraChallengeApply(landingData);
                    m_OnlineWelveTraChallengeApplyPage.evtClose += M_OnlineWelveTraChallengeApplyPage_EvtClose;
                    evtShowPage(this, m_OnlineWelveTraChallengeApplyPage);
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_OnlineWelveTraChallengeApplyPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_OnlineWelveTraChallengeApplyPage != null)
                {
                    m_OnlineWelveTraChallengeApplyPage.Dispose();
                    evtClose(sender, m_OnlineWelveTraChallengeApplyPage);
                    m_OnlineWelveTraChallengeApplyPage = null;

                    evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_ONINCHALL_CLOSE });
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_NutritionExerciseGuideIntroPage_EvtChangeGuide(object sender, EventArgs e)
        {
            if (m_NutritionExerciseGuideIntroPage != null)
            {
                evtClose(sender, m_NutritionExerciseGuideIntroPage);
                m_NutritionExerciseGuideIntroPage = null;
            }

            switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
            {
                case CHALLENGE_TYPE.Overseas:
                    if (m_InChallengeView_Overseas == null)
                    {
                        SetInChallengeOverseasView();
                    }
                    else
                    {
                        m_InChallengeView_Overseas.GetDashboardData(false);
                    }

                    break;
                case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                    if (m_InChallengeView_OnlineWelveTraChallenge == null)
                    {
                        SetInChallengeOnlineWelveTraChallengeView();
                    }
                    else
                    {
                        m_InChallengeView_OnlineWelveTraChallenge.GetOnlineWelveTraChallengeInfo();
                    }

                    break;
                case CHALLENGE_TYPE.Premium:
                    if (m_InChallengeView_Premium == null)
                    {
                        SetInChallengePremiumView();
                    }
                    else
                    {
                        m_InChallengeView_Premium.GetDashboardData(false);
                    }

                    break;
                case CHALLENGE_TYPE.Normal:
                default:
                    if (m_InChallengeView == null)
                    {
                        SetInChallengeView();
                    }
                    else
                    {
                        m_InChallengeView.GetDashboardData(false);
                    }

                    SetInChallengeView();
                    break;
            }

            Device.StartTimer(TimeSpan.FromSeconds(.5), () =>
            {
                m_NutritionExerciseGuidePage = new NutritionExerciseGuidePage();
                m_NutritionExerciseGuidePage.evtClose += MainView_EvtClose;
                evtShowPage(this, m_NutritionExerciseGuidePage);

                return false;
            });
        }

        public void goMissionLibrary()
        {
            try
            {
                m_InChallengeView.goMissionLibrary();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void reloadChallengeMainDash()
        {
            try
            {
                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        if (m_InChallengeView_Overseas == null)
                        {
                            SetInChallengeOverseasView();
                        }
                        else
                        {
                            m_InChallengeView_Overseas.GetDashboardData(true);
                        }
                        break;
                    case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                        if (m_InChallengeView_OnlineWelveTraChallenge == null)
                        {
                            SetInChallengeOnlineWelveTraChallengeView();
                        }
                        else
                        {
                            m_InChallengeView_OnlineWelveTraChallenge.GetOnlineWelveTraChallengeInfo();
                        }
                        break;
                    case CHALLENGE_TYPE.Premium:
                        if (m_InChallengeView_Premium == null)
                        {
                            SetInChallengePremiumView();
                        }
                        else
                        {
                            m_InChallengeView_Premium.GetDashboardData(true);
                        }
                        break;
                    case CHALLENGE_TYPE.Normal:
                    default:
                        if (m_InChallengeView == null)
                        {
                            SetInChallengeView();
                        }
                        else
                        {
                            m_InChallengeView.GetDashboardData(false);
                        }
                        SetInChallengeView();
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void RefreshChallenge()
        {
            try
            {
                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        if (m_InChallengeView_Overseas == null)
                        {
                            SetInChallengeOverseasView();
                        }
                        else
                        {
                            m_InChallengeView_Overseas.RefreshChallenge();
                        }
                        break;
                    case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                        if (m_InChallengeView_OnlineWelveTraChallenge == null)
                        {
                            SetInChallengeOnlineWelveTraChallengeView();
                        }
                        else
                        {
                            m_InChallengeView_OnlineWelveTraChallenge.RefreshChallenge();
                        }
                        break;
                    case CHALLENGE_TYPE.Premium:
                        if (m_InChallengeView_Premium == null)
                        {
                            SetInChallengePremiumView();
                        }
                        else
                        {
                            m_InChallengeView_Premium.RefreshChallenge();
                        }
                        break;
                    case CHALLENGE_TYPE.Normal:
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region

        private void SelectChallengePage_EvtChallengeStart(object sender, ChallengeInfoModel e)
        {
            try
            {
                Device.StartTimer(TimeSpan.FromSeconds(.1), () =>
                {
                    if (m_SelectChallengePage != null)
                    {
                        m_SelectChallengePage.Dispose();

                        evtClose(sender, m_SelectChallengePage);
                    }

                    Device.StartTimer(TimeSpan.FromSeconds(.1), () =>
                    {
                        ChallengeStart(e);
                        return false;
                    });

                    return false;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void ChallengeStart(ChallengeInfoModel e)
        {
            try
            {
                ClsInterfaceSettings.getInstance().ChallengeID = e.ChallengeID;
                Settings.GeneralSettingsChallengeID = e.ChallengeID;
                ClsInterfaceSettings.getInstance().ChallengeTitle = e.ChallengeName;
                ClsInterfaceSettings.getInstance().ChallengeTypeCode = e.ChallengeTypeCode;
                ClsInterfaceSettings.getInstance().ChallengeIconImage = e.ChallengeIconImage;
                if (!string.IsNullOrEmpty(e.ChallengeStartDate))
                    ClsInterfaceSettings.getInstance().ChallengeStartDate = e.ChallengeStartDate;
                if (!string.IsNullOrEmpty(e.ChallengeEndDate))
                    ClsInterfaceSettings.getInstance().ChallengeEndDate = e.ChallengeEndDate;
                var strData = JsonConvert.SerializeObject(e);

                evtInturruptMessage?.Invoke(this, new string[] { LANDING_CODE_CHALLENGE_SELECT_COMPLETE, strData });

                /* Memory Release */
                System.GC.Collect(0);

                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        if (m_InChallengeView_Overseas == null)
                        {
                            SetInChallengeOverseasView();
                        }
                        else
                        {
                            m_InChallengeView_Overseas.GetDashboardData(false);
                        }
                        break;
                    case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                        if (m_InChallengeView_OnlineWelveTraChallenge == null)
                        {
                            SetInChallengeOnlineWelveTraChallengeView();
                        }
                        else
                        {
                            m_InChallengeView_OnlineWelveTraChallenge.GetOnlineWelveTraChallengeInfo();
                        }
                        break;
                    case CHALLENGE_TYPE.Premium:
                        if (m_InChallengeView_Premium == null)
                        {
                            SetInChallengePremiumView();
                        }
                        else
                        {
                            m_InChallengeView_Premium.GetDashboardData(false);
                        }
                        break;
                    case CHALLENGE_TYPE.Normal:
                    default:
                        if (m_InChallengeView == null)
                        {
                            SetInChallengeView();
                        }
                        else
                        {
                            m_InChallengeView.GetDashboardData(false);
                        }
                        SetInChallengeView();
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }


        public void ShowChallengeProfilePage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                ClsChallengeProfile cp = new ClsChallengeProfile();
                cp.CUID = ClsInterfaceSettings.getInstance().CUID;

                if (m_ChallengerProfilePage != null)
                {
                    m_ChallengerProfilePage = null;
                }

                if (cp == null)
                    return;

                if (m_ChallengerProfilePage == null)
                {
                    m_ChallengerProfilePage = new ChallengerProfilePage_New(cp);
                    m_ChallengerProfilePage.evtClose += MainView_EvtChallengeProfileClose;
                    /* INCHALL 챌린저 액션시트 호출 */
                    m_ChallengerProfilePage.EvtTakePhoto += M_ChallengerProfilePage_EvtTakePhoto;
                    m_ChallengerProfilePage.EvtChangedProfile += M_ChallengerProfilePage_EvtChangedProfile;
                    if (challengeLandingModel.strLandingCode == LANDING_CODE_CHALLENGE_PROFILE_BADGE)
                    {
                        m_ChallengerProfilePage.evtIsActivity += M_ChallengerProfilePage_EvtIsActivity;
                    }
                }

                evtShowPage("", m_ChallengerProfilePage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengerProfilePage_EvtChangedProfile(object sender, bool e)
        {
            try
            {
                /* INCHALL 프로필 수정시, landing 호출 */
                evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_PROFILE_CHANGE });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengerProfilePage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengerProfilePage_EvtIsActivity(object sender, bool e)
        {
            try
            {
                if (e)
                {
                    m_ChallengerProfilePage.AddViewBadgeLanding();
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void ShowChallengeInfoPage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_ChallengeInfoPage != null)
                {
                    m_ChallengeInfoPage = null;
                }

                m_ChallengeInfoPage = new ChallengeInfoPage();
                m_ChallengeInfoPage.evtClose += M_ChallengeInfoPage_EvtClose;

                evtShowPage(this, m_ChallengeInfoPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengeInfoPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_ChallengeInfoPage != null)
                {
                    m_ChallengeInfoPage.Dispose();
                    evtClose(sender, m_ChallengeInfoPage);
                    m_ChallengeInfoPage = null;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void ShowBadgeDetail(ChallengeLandingModel challengeLandingModel)
        {

            try
            {
                m_BadgeDetailPage = new BadgeDetailPage(challengeLandingModel);
                m_BadgeDetailPage.evtClose += M_BadgeDetailPage_EvtClose;
                evtShowPage(this, m_BadgeDetailPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_BadgeDetailPage_EvtClose(object sender, EventArgs e)
        {
            try
            {
                m_BadgeDetailPage.Dispose();
                evtClose(sender, m_BadgeDetailPage);
                m_BadgeDetailPage = null;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void MainView_EvtChallengeProfileClose(object sender, bool e)
        {
            try
            {
                if (m_ChallengerProfilePage != null)
                {
                    m_ChallengerProfilePage.Dispose();
                    evtClose(sender, m_ChallengerProfilePage);
                    m_ChallengerProfilePage = null;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion




        #region ShowSelectChallengePage IntroChallengeView에서 선택화면을 보여주기위해서 호출함.
        public void ShowSelectChallengePage()
        {

        }
        #endregion
        #region SetChangeChallengeID IntroChallengeView에서 참가버튼을 클릭이후 챌린지를 변경.
        public void SetChangeChallengeID(ChallengeLandingModel challengeLandingModel)
        {

        }
        #endregion

        #region selectChallengePage_evtChangeChallengeID
        private void selectChallengePage_evtChangeChallengeID(object sender, string strData)
        {
            try
            {
                evtInturruptMessage?.Invoke(sender, new string[] { LANDING_CODE_CHALLENGE_SELECT_COMPLETE, strData });

                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        if (m_InChallengeView_Overseas == null)
                            SetInChallengeOverseasView();
                        else
                            m_InChallengeView_Overseas.GetDashboardData(false);
                        break;
                    case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                        if (m_InChallengeView_OnlineWelveTraChallenge == null)
                            SetInChallengeOnlineWelveTraChallengeView();
                        else
                            m_InChallengeView_OnlineWelveTraChallenge.GetOnlineWelveTraChallengeInfo();
                        break;
                    case CHALLENGE_TYPE.Premium:
                        if (m_InChallengeView_Premium == null)
                            SetInChallengePremiumView();
                        else
                        {
                            m_InChallengeView_Premium.SetClearAll();
                            m_InChallengeView_Premium.InitDate();
                            /* Memory Release */
                            System.GC.Collect(0);
                            m_InChallengeView_Premium.GetDashboardData(false);
                        }
                        break;
                    case CHALLENGE_TYPE.Normal:
                    default:
                        if (m_InChallengeView == null)
                            SetInChallengeView();
                        else
                            m_InChallengeView.GetDashboardData(false);
                        SetInChallengeView();
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #endregion

        #region OtherChallengeView_Clicked
        private void OtherChallengeView_Clicked(object sender, EventArgs e)
        {
            try
            {
                evtMessageBox("", "OtherChallengeView_Clicked", new string[] { "YES" });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_IntroChallengeView_EvtCompleteEntryChallenge(object sender, EventArgs e)
        {
            try
            {
                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        if (m_InChallengeView_Overseas == null)
                            SetInChallengeOverseasView();
                        else
                            m_InChallengeView_Overseas.GetDashboardData(false);
                        break;
                    case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                        if (m_InChallengeView_OnlineWelveTraChallenge == null)
                            SetInChallengeOnlineWelveTraChallengeView();
                        else
                            m_InChallengeView_OnlineWelveTraChallenge.GetOnlineWelveTraChallengeInfo();
                        break;
                    case CHALLENGE_TYPE.Premium:
                        if (m_InChallengeView_Premium == null)
                            SetInChallengePremiumView();
                        else
                            m_InChallengeView_Premium.GetDashboardData(false);
                        break;
                    case CHALLENGE_TYPE.Normal:
                    default:
                        if (m_InChallengeView == null)
                            SetInChallengeView();
                        else
                            m_InChallengeView.GetDashboardData(false);
                        SetInChallengeView();
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region ViewReport_Clicked
        private void ViewReport_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (m_ViewReportPage != null)
                {
                    m_ViewReportPage = null;
                }

                if (m_ViewReportPage == null)
                {
                    m_ViewReportPage = new ViewReportPage();
                    m_ViewReportPage.evtClose += MainView_EvtClose;
                    m_ViewReportPage.ChallengeName = ClsInterfaceSettings.getInstance().ChallengeTitle;
                }

                evtShowPage(sender, m_ViewReportPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void ViewReport(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_ViewReportPage != null)
                {
                    m_ViewReportPage = null;
                }

                if (m_ViewReportPage == null)
                {
                    m_ViewReportPage = new ViewReportPage(challengeLandingModel);
                    m_ViewReportPage.evtClose += MainView_EvtClose;
                    m_ViewReportPage.ChallengeName = ClsInterfaceSettings.getInstance().ChallengeTitle;
                }

                evtShowPage(this, m_ViewReportPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region AddViewWelveTra_Clicked
        public void AddViewWelveTra_Clicked(object sender, int page)
        {
            try
            {
                if (m_ChallengeWelveTraPage != null)
                {
                    m_ChallengeWelveTraPage = null;
                }

                if (m_ChallengeWelveTraPage == null)
                {
                    m_ChallengeWelveTraPage = new ChallengeWelveTraPage(page);
                    m_ChallengeWelveTraPage.evtClose += MainView_EvtClose;
                    /* INCHALL WelveTra 탭 액션 */
                    m_ChallengeWelveTraPage.EvtTakePhoto += M_ChallengeWelveTraPage_EvtTakePhoto;
                }

                m_ChallengeWelveTraPage.Page = page;
                evtShowPage(sender, m_ChallengeWelveTraPage);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_ChallengeWelveTraPage_EvtTakePhoto(object sender, string[] e)
        {
            try
            {
                evtTimeLineLanding?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region AddViewMission_Clicked
        private void AddViewMissionPage_Clicked(object sender, EventArgs e)
        {
            try
            {
                evtMessageBox("", "AddViewMission_Clicked", new string[] { "YES" });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void AddViewMission_Clicked(object sender, EventArgs e)
        {
            try
            {
                evtMessageBox("", "AddViewMission_Clicked", new string[] { "YES" });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region AddViewMission_Clicked 미션설정에서 + 버튼 클릭시 호출된다.
        public void AddViewMission(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                m_InChallengeView.MainView_AddMission_Clicked(challengeLandingModel);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region DetailMissionPage
        public void DetailMissionPage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                if (m_InChallengeView != null)
                {
                    m_InChallengeView.MainView_DetailMissionPage_Clicked(challengeLandingModel);
                }
                else if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.MainView_DetailMissionListPage_Clicked(challengeLandingModel);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #endregion

        #region MissionDiaryPage
        public void MissionDiaryPage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                m_InChallengeView.MainView_MissionDiaryPage_Clicked(challengeLandingModel);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region MissionLibraryDetailPage
        public void MissionLibraryDetailPage(ChallengeLandingModel challengeLandingModel)
        {
            try
            {
                m_InChallengeView.MainView_MissionLibraryDetailPage_Clicked(challengeLandingModel);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion
        #region ActionSheet_Clicked
        public void ActionSheet_Clicked(int nIndex)
        {

            try
            {
                m_InChallengeView.ActionSheet_Clicked(nIndex);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        public void DeletePhotoActionSheet_Clicked(int nIndex)
        {
            try
            {
                if (m_InChallengeView_Premium != null)
                {
                    m_InChallengeView_Premium.DeletePhotoActionSheet_Clicked(nIndex);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion
        #region MessageBox_Clicked
        public void MessageBox_Clicked(object sender, int nButtonIndex)
        {
            try
            {
                if (m_InChallengeView != null)
                    m_InChallengeView.MessageBox_Clicked(sender, nButtonIndex);
                else if (m_InChallengeView_Premium != null)
                    m_InChallengeView_Premium.MessageBox_Clicked(sender, nButtonIndex);
                else if (m_InChallengeView_OnlineWelveTraChallenge != null)
                    m_InChallengeView_OnlineWelveTraChallenge.MessageBox_Clicked(sender, nButtonIndex);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region MainView_EvtClose
        private void MainView_EvtClose(object sender, EventArgs e)
        {
            try
            {
                if (m_NutritionExerciseGuidePage != null)
                {
                    evtClose(sender, m_NutritionExerciseGuidePage);
                    m_NutritionExerciseGuidePage = null;
                }
                else if (m_NutritionExerciseGuideIntroPage != null)
                {
                    evtClose(sender, m_NutritionExerciseGuideIntroPage);
                    m_NutritionExerciseGuideIntroPage = null;
                }
                else if (m_PreQuestionnairePage != null)
                {
                    evtClose(sender, m_PreQuestionnairePage);
                    m_PreQuestionnairePage = null;
                }
                else if (m_SelectChallengePage != null)
                {
                    m_SelectChallengePage.Dispose();

                    evtClose(sender, m_SelectChallengePage);
                }
                else if (m_ViewReportPage != null)
                {
                    evtClose(sender, m_ViewReportPage);
                    m_ViewReportPage.Dispose();
                    m_ViewReportPage = null;
                }
                else if (m_ChallengeWelveTraPage != null)
                {
                    evtClose(sender, m_ChallengeWelveTraPage);
                    m_ChallengeWelveTraPage.Dispose();
                    m_ChallengeWelveTraPage = null;
                }
                else if(m_OnlineWelveTraChallengeApplyPage != null)
                {
                    m_OnlineWelveTraChallengeApplyPage.Dispose();
                    evtClose(sender, m_OnlineWelveTraChallengeApplyPage);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region View_EvtShowPage
        private void View_EvtShowPage(object sender, ContentPage e)
        {
            try
            {
                evtShowPage(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region View_EvtClose
        private void View_EvtClose(object sender, ContentPage e)
        {
            try
            {
                evtClose(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region View_EvtMessageBox
        private void View_EvtMessageBox(string strTitle, string strMent, params string[] strButtonName)
        {
            try
            {
                evtMessageBox(strTitle, strMent, strButtonName);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region View_EvtMessageBox2 (+sender)
        private void View_EvtMessageBox2(object sender, string strTitle, string strMent, params string[] strButtonName)
        {
            try
            {
                evtMessageBox2(sender, strTitle, strMent, strButtonName);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion
        #region evtIsLoading
        private void evtIsLoading(object sender, bool e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    overlay.IsVisible = e;
                });
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region InChalllengePrem OFFLINE

        private void EvtSetOfflineMode(object sender, bool e)
        {
            try
            {
                if(gridOfflineMode != null)
                {
                    gridOfflineMode.IsVisible = e;
                    /* Is Offline */
                    if (m_InChallengeView_Overseas != null)
                    {
                        m_InChallengeView_Overseas.IsOfflineMode = e;
                    }

                    if (m_InChallengeView_Premium != null)
                    {
                        m_InChallengeView_Premium.IsOfflineMode = e;
                    }

                    if (m_InChallengeView_OnlineWelveTraChallenge != null)
                    {
                        m_InChallengeView_OnlineWelveTraChallenge.IsOfflineMode = e;
                    }


                    /* Offline Mode Refresh Button 활성 */
                    if (e)
                    {
                        offlineviewHeight.Height = 32;
                    }
                    else
                    {
                        offlineviewHeight.Height = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private bool GetCheckOfflineView()
        {
            try
            {
                var bIsConnected = CrossConnectivity.Current.IsConnected;

                if(bIsConnected is false)
                {
                    EvtSetOfflineMode(null, true);

                    return true;
                }
                else
                {
                    if(gridOfflineMode != null)
                    {
                        return gridOfflineMode.IsVisible;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                return false;
            }
        }

        private void EvtShowOfflineMessage(object sender, EventArgs e)
        {
            try
            {
                evtMessageBox(AppResources.common_string_49, AppResources.common_string_50, new string[] {AppResources.common_string_1});
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void OfflineModeRefresh_Clicked(object sender, EventArgs e)
        {
            try
            {
                var getDevice = Device.RuntimePlatform;

                switch (ClsInterfaceSettings.getInstance().ChallengeTypeCode)
                {
                    case CHALLENGE_TYPE.Overseas:
                        if (m_InChallengeView_Overseas == null)
                        {
                            SetInChallengeOverseasView();
                        }
                        else
                        {
                            m_InChallengeView_Overseas.GetDashboardData(false);
                        }
                        break;
                    case CHALLENGE_TYPE.OnlineWelveTraChallenge:
                        if (m_InChallengeView_OnlineWelveTraChallenge == null)
                        {
                            SetInChallengeOnlineWelveTraChallengeView();
                        }
                        else
                        {
                            m_InChallengeView_OnlineWelveTraChallenge.GetOnlineWelveTraChallengeInfo();
                        }
                        break;
                    case CHALLENGE_TYPE.Premium:
                        if (m_InChallengeView_Premium == null)
                        {
                            SetInChallengePremiumView();
                        }
                        else
                        {
                            m_InChallengeView_Premium.GetDashboardData(false);
                        }
                        break;
                    case CHALLENGE_TYPE.Normal:
                        break;
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        #endregion

        #region Dispose
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                try
                {
                    if (m_SelectChallengePage != null)
                        m_SelectChallengePage.Dispose();

                    if (m_ViewReportPage != null)
                        m_ViewReportPage.Dispose();

                    if (m_ChallengeWelveTraPage != null)
                    {
                        m_ChallengeWelveTraPage.Dispose();
                        m_ChallengeWelveTraPage = null;
                    }

                    if (m_ChallengerProfilePage != null)
                    {
                        m_ChallengerProfilePage.Dispose();
                        m_ChallengerProfilePage = null;
                    }


                    if (m_BadgeDetailPage != null)
                    {
                        m_BadgeDetailPage.Dispose();
                        m_BadgeDetailPage = null;
                    }
                    if (m_NutritionExerciseGuidePage != null)
                    {
                        m_NutritionExerciseGuidePage = null;
                    }

                    if (m_NutritionExerciseGuideIntroPage != null)
                    {
                        m_NutritionExerciseGuideIntroPage.Dispose();
                        m_NutritionExerciseGuideIntroPage = null;
                    }

                    if (resourceDictionary != null)
                    {
                        resourceDictionary.Clear();
                    }
                    resourceDictionary = null;

                    CommonUtils.RemoveSubview(gridMainView);

                    if (m_IntroChallengeView != null)
                    {
                        m_IntroChallengeView.Dispose();

                    }
                    if (m_InChallengeView != null)
                    {
                        m_InChallengeView.Dispose();
                    }
                    m_InChallengeView = null;

                    if (m_InChallengeView_Premium != null)
                    {
                        m_InChallengeView_Premium.Dispose();
                    }
                    m_InChallengeView_Premium = null;
                }
                catch (Exception ex)
                {
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
        }
        #endregion
    }
}
