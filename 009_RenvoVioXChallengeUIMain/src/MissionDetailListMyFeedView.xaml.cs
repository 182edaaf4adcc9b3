using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Style;

using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Mission;

namespace RenvoVio.X.Challenge.UI.Main
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("MissionDetailListPage/MissionDetailListMyFeedView.xaml")]
    public class MissionDetailListMyFeedView : global::Xamarin.Forms.ContentView, IDisposable
    {
        Page page;
        ChallengeLandingModel m_ChallengeLandingModel;
        MissionDetailListMyFeedViewModel m_MissionDetailListMyFeedViewModel;
        MissionDetailLandingData m_missionDetailLandingData;
        MissionCertificateRulePage m_MissionCertificateRulePage;

        public event EventHandler<bool> EvtIsLoading;
        public event EventHandler evtClose;
        public event EvtMessageBox evtMessageBox;
        public event EventHandler<CertificateMissionWelveTra> EvtGoWelveTraData;

        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ResourceDictionary resourceDictionary;
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::RenvoVio.X.Base.Resource.Style.DefaultStyle DefaultResource;
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ScrollView ScrollMainView;
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblStatusTitle;
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblWelveTraScoreSub;
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Grid gridMyMissionGraph;
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblCertificateTitle;
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Grid pnllistMyMissionFeed;

        public MissionDetailListMyFeedView(Page page , ChallengeLandingModel challengeLandingModel , MissionDetailLandingData missionDetailLandingData)
        {
            try
            {
                this.page = page;
                m_ChallengeLandingModel = challengeLandingModel;
                m_missionDetailLandingData = missionDetailLandingData;

                InitializeComponent();
                this.gridMyMissionGraph.WidthRequest = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
            
                this.lblStatusTitle.Text = AppResources.challenge_mission_detaillist_4.Replace("#TITLE#", page.Title);

                ClsLineGauge lg = new ClsLineGauge(100, 0, Color.Black, (int)this.gridMyMissionGraph.WidthRequest, (int)this.gridMyMissionGraph.HeightRequest);
                gridMyMissionGraph.Children.Clear();
                gridMyMissionGraph.Children.Add(lg);

                RequestGetMissionMyFeed();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }

        }

        private void MissionDetailListMyFeedViewModel_EvtCloseLoading(object sender, EventArgs e)
        {
            try
            {
                this.EvtIsLoading?.Invoke(null,false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void Hyperlink_EvtLink_Clicked(object sender, string e)
        {
            try
            {
                if (this.m_MissionCertificateRulePage != null)
                {
                    this.m_MissionCertificateRulePage = null;
                }

                this.m_MissionCertificateRulePage = new MissionCertificateRulePage(1, this.m_missionDetailLandingData);
                this.Navigation.PushModalAsync(this.m_MissionCertificateRulePage, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        void RequestGetMissionMyFeed()
        {
            try
            {
                ClsInterfaceSettings.getInstance();

                var param = new
                {
                    ChallengeID = ClsInterfaceSettings.getInstance().ChallengeID,
                    CUID = ClsInterfaceSettings.getInstance().CUID,
                    MissionCategoryCode = m_missionDetailLandingData.MissionCategoryCode.GetHashCode().ToString(),
                    IsNextFeed = false
                };

                HttpContent content = new StringContent(JsonConvert.SerializeObject(param), Encoding.UTF8, "Application/json");

                this.m_MissionDetailListMyFeedViewModel = new MissionDetailListMyFeedViewModel(this.page, this.m_missionDetailLandingData, content);
                this.m_MissionDetailListMyFeedViewModel.EvtIsLoading += M_MissionDetailListMyFeedViewModel_EvtIsLoading;
                this.m_MissionDetailListMyFeedViewModel.EvtCloseLoading += MissionDetailListMyFeedViewModel_EvtCloseLoading;
                this.m_MissionDetailListMyFeedViewModel.EvtSetMissionFeed += M_MissionDetailListMyFeedViewModel_EvtSetMissionFeed;
                this.m_MissionDetailListMyFeedViewModel.EvtGoWelveTraData += M_MissionDetailListMyFeedViewModel_EvtGoWelveTraData;
                this.BindingContext = this.m_MissionDetailListMyFeedViewModel;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MissionDetailListMyFeedViewModel_EvtGoWelveTraData(object sender, CertificateMissionWelveTra e)
        {
            this.EvtGoWelveTraData?.Invoke(sender, e);
        }

        private void M_MissionDetailListMyFeedViewModel_EvtIsLoading(object sender, bool e)
        {
            try
            {
                this.EvtIsLoading?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        private void M_MissionDetailListMyFeedViewModel_EvtSetMissionFeed(object sender, GridClickableView e)
        {
            try
            {
                if (m_MissionDetailListMyFeedViewModel.ContextChargedMissionInfoAPIModel != null)
                {
                    if (m_MissionDetailListMyFeedViewModel.ContextChargedMissionInfoAPIModel.CertificateDashBoard != null)
                    {
                        ClsLineGauge lg = new ClsLineGauge(100, (int)m_MissionDetailListMyFeedViewModel.ContextChargedMissionInfoAPIModel.CertificateDashBoard.SuccessRatio, Color.Black, (int)this.gridMyMissionGraph.WidthRequest, (int)this.gridMyMissionGraph.HeightRequest);
                        gridMyMissionGraph.Children.Clear();
                        gridMyMissionGraph.Children.Add(lg);
                    }
                }

                if (e != null)
                {
                    this.pnllistMyMissionFeed.Children.Clear();
                    this.pnllistMyMissionFeed.Children.Add(e);
                }

                this.ScrollMainView.BindingContext = m_MissionDetailListMyFeedViewModel.ContextChargedMissionInfoAPIModel;

                this.EvtIsLoading?.Invoke(null, false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (m_MissionDetailListMyFeedViewModel != null)
                {
                    m_MissionDetailListMyFeedViewModel = null;

                }

                CommonUtils.RemoveSubview(this.ScrollMainView);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(MissionDetailListMyFeedView));
            resourceDictionary = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ResourceDictionary>(this, "resourceDictionary");
            DefaultResource = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RenvoVio.X.Base.Resource.Style.DefaultStyle>(this, "DefaultResource");
            ScrollMainView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "ScrollMainView");
            lblStatusTitle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblStatusTitle");
            lblWelveTraScoreSub = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblWelveTraScoreSub");
            gridMyMissionGraph = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "gridMyMissionGraph");
            lblCertificateTitle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblCertificateTitle");
            pnllistMyMissionFeed = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "pnllistMyMissionFeed");
        }
    }
}
