/*
 * Displays a mission's status: a progress gauge and an optional feed of mission items, filled in
 * from data that a MissionDetailListStatusViewModel fetches. The constructor draws a placeholder
 * gauge and builds a JSON body from the challenge ID, the CUID and the landing data's category
 * code. It then creates the view model with that body, which starts the request, subscribes to the
 * view model's events and binds the view to it. When the view model raises EvtSetMissionFeed, the
 * gauge is redrawn from the dashboard's SuccessRatio and the feed section is shown or hidden. The
 * scroll area is then rebound to the loaded model and loading is switched off. Loading and
 * WelveTra-data events from the view model are forwarded to this view's own subscribers.
 */
using System;
using Xamarin.Forms;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using Newtonsoft.Json;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.WelveTra;
using Xamarin.Forms.Xaml;
using Network = RenvoVio.X.Base.Network;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class MissionDetailListStatusView : ContentView, IDisposable
    {
        /// <summary>
        /// Host page, handed on to the view model for alerts and for the titles of the detail pages
        /// it opens.
        /// </summary>
        Page page;


        public event EventHandler<bool> EvtIsLoading;
        public event EventHandler evtClose;
        public event EvtMessageBox evtMessageBox;

        ChallengeLandingModel m_ChallengeLandingModel;
        MissionDetailListStatusViewModel m_MissionDetailListStatusViewModel = null;
        public event EventHandler<CertificateMissionWelveTra> EvtGoWelveTraData;


        MissionDetailLandingData m_missionDetailLandingData = null;

        MissionCertificateRulePage m_MissionCertificateRulePage;

        public MissionDetailListStatusView(Page page, ChallengeLandingModel challengeLandingModel, MissionDetailLandingData missionDetailLandingData)
        {
            try
            {
                this.page = page;
                m_ChallengeLandingModel = challengeLandingModel;
                m_missionDetailLandingData = missionDetailLandingData;
                InitializeComponent();                
                // The 32 subtracted here matches the 16 * 2 side margins the view model uses when
                // sizing feed items, so the gauge and the feed share one content width.
                this.gridMyMissionGraph.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 32 ;

                //그래프 매주실패~매주성공현황
                var lineGaugeTotal = new ClsLineGauge(100,
                                                          0,
                                                          Color.Black,
                                                          (int)this.gridMyMissionGraph.WidthRequest,                                                          
                                                         (int)this.gridMyMissionGraph.HeightRequest);
                // The placeholder gauge is built with 0 where the loaded SuccessRatio goes later,
                // and it stays if the response has no dashboard.
                this.gridMyMissionGraph.Children.Clear();
                this.gridMyMissionGraph.Children.Add(lineGaugeTotal);                
                RequestGetMissionMyFeed(); //미션 피드 요청


            }
            catch (Exception e)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }
        /// <summary>
        /// Raised by the view model when the request fails or a WelveTra feed is missing, and hides
        /// the loading indicator.
        /// </summary>
        private void MissionDetailListMyFeedViewModel_EvtCloseLoading(object sender , System.EventArgs e)
        {
            try {
                this.EvtIsLoading(null, false);
            }
            catch (Exception err)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }

        void Hyperlink_EvtLink_Clicked(object sender, string e)
        {
            try
            {
                if (m_MissionCertificateRulePage != null)
                {
                    m_MissionCertificateRulePage = null;
                }

                // A new rule page is built on every tap, with 1 as its first argument and the
                // landing data as its second; the old reference is simply replaced.
                m_MissionCertificateRulePage = new MissionCertificateRulePage(1, m_missionDetailLandingData); //미션 규칙 페이지
                // Pushed modally without animation, and not awaited.
                Navigation.PushModalAsync(m_MissionCertificateRulePage, false);
            }
            catch (Exception err)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }

        }

        private void RequestGetMissionMyFeed()
        {
            try
            {
                // The body is serialized with Newtonsoft's default member names, so the server
                // receives exactly these property names: challengeId, cuid, missionCategoryCode
                // and fromAfterChallengeEnded. The category code is sent as a string.
                var body = new
                {
                    challengeId = ClsInterfaceSettings.getInstance().ChallengeID,
                    cuid = ClsInterfaceSettings.getInstance().CUID,
                    missionCategoryCode = m_missionDetailLandingData.MissionCategoryCode.GetHashCode().ToString(),
                    fromAfterChallengeEnded = false,
                };

                string content = JsonConvert.SerializeObject(body);
                HttpContent m_httpContent;
                m_httpContent = new StringContent(content, Encoding.UTF8, "Application/json");

                // The view model's constructor starts the fetch, and the handlers below are
                // attached after it has been created.
                m_MissionDetailListStatusViewModel = new MissionDetailListStatusViewModel(page, m_missionDetailLandingData, m_httpContent);
                m_MissionDetailListStatusViewModel.EvtIsLoading += M_MissionDetailListMyFeedViewModel_EvtIsLoading;
                m_MissionDetailListStatusViewModel.EvtCloseLoading += MissionDetailListMyFeedViewModel_EvtCloseLoading;
                m_MissionDetailListStatusViewModel.EvtSetMissionFeed += M_MissionDetailListMyFeedViewModel_EvtSetMissionFeed;
                m_MissionDetailListStatusViewModel.EvtGoWelveTraData += M_MissionDetailListMyFeedViewModel_EvtGoWelveTraData;
                // The whole view binds to the view model, while ScrollMainView is later rebound to
                // the loaded data model in the feed handler.
                this.BindingContext = m_MissionDetailListStatusViewModel;
            }
            catch (Exception e)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes the original sender through so subscribers see the page that raised the event.
        /// </summary>
        private void M_MissionDetailListMyFeedViewModel_EvtGoWelveTraData(object sender, CertificateMissionWelveTra e)
        {
            EvtGoWelveTraData?.Invoke(sender, e);
        }

        private void M_MissionDetailListMyFeedViewModel_EvtIsLoading(object sender, bool e)
        {
            try
            {
                EvtIsLoading?.Invoke(sender, e);
            }
            catch (Exception err)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// The feed argument is null when there is nothing to list; in that case the feed heading,
        /// underline and panel are hidden, but the gauge and the data binding are still updated.
        /// </summary>
        private void M_MissionDetailListMyFeedViewModel_EvtSetMissionFeed(object sender, GridClickableView e)
        {
            try
            {
                //그래프 주별 성공현황
                if (this.m_MissionDetailListStatusViewModel.ContextChargedMissionInfoAPIModel != null
                    && this.m_MissionDetailListStatusViewModel.ContextChargedMissionInfoAPIModel.CertificateDashBoard != null)
                {
                    // The gauge is redrawn only when both the model and its CertificateDashBoard
                    // exist; otherwise the placeholder from the constructor remains.
                    var lineGaugeTotal = new ClsLineGauge(100,
                                                          this.m_MissionDetailListStatusViewModel.ContextChargedMissionInfoAPIModel.CertificateDashBoard.SuccessRatio,
                                                          Color.Black,
                                                          (int)this.gridMyMissionGraph.WidthRequest,
                                                          (int)this.gridMyMissionGraph.HeightRequest);
                    this.gridMyMissionGraph.Children.Clear();
                    this.gridMyMissionGraph.Children.Add(lineGaugeTotal);
                }

                //미션피드
                if (e != null)
                {
                    this.lblunderline.IsVisible = true;
                    this.lblMyMissionFeed.IsVisible = true;
                    this.pnllistMyMissionFeed.IsVisible = true;

                    // The panel is cleared first so that repeated loads leave exactly one feed
                    // grid in it.
                    this.pnllistMyMissionFeed.Children.Clear();
                    this.pnllistMyMissionFeed.Children.Add(e);
                }
                else
                {
                    this.lblunderline.IsVisible = false;
                    this.lblMyMissionFeed.IsVisible = false;
                    this.pnllistMyMissionFeed.IsVisible = false;
                }

                //set데이터
                this.ScrollMainView.BindingContext = this.m_MissionDetailListStatusViewModel.ContextChargedMissionInfoAPIModel;
                // Runs after the rebinding, whether or not a feed was shown, so loading always
                // ends once data has been set.
                this.EvtIsLoading?.Invoke(null, false);
            }
            catch (Exception err)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }


        void ClickedGridItem(object item)
        {

        }



        #region IDisposable Support
        /// <summary>
        /// Guards against repeated Dispose calls; only the first call does any work.
        /// </summary>
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// The disposing flag is not consulted; both paths drop the view model reference and clean
        /// up ScrollMainView once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
                if (this.m_MissionDetailListStatusViewModel != null)
                {
                    m_MissionDetailListStatusViewModel = null;
                }
                CommonUtils.RemoveSubview(this.ScrollMainView, null); 
            }
        }

        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion
    }
}
