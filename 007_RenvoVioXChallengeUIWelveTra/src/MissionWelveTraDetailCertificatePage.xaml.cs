/*
 * Shows a certificate for a WelveTra mission: the model is bound to the scroll view and five bar
 * graphs (WT, SMM, BFM, BMI, PBF) are drawn from its values. The constructor stores the model,
 * builds the XAML, hides the loading overlay, binds the model and calls InitData, which puts
 * zero-valued graphs into the five layouts. It then queues SetWelveTraBarGraph on the main thread,
 * which clears those layouts and adds graphs built from the model. The back button closes the
 * modal page, and the data button raises EvtGoWelveTraData with the same model. Each step catches
 * its own exceptions and logs them through ServerLog.ServerWriteLog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class MissionWelveTraDetailCertificatePage : ContentPage, IDisposable
    {
        #region - Constants Define

        #endregion

        #region - Variable

        /// <summary>
        /// The model given to the constructor, bound to ScrollMainView, read for every graph value
        /// in SetWelveTraBarGraph and passed on by EvtGoWelveTraData.
        /// </summary>
        CertificateMissionWelveTra m_CertificateMissionWelveTraModel = null;
        MissionDetailCertificatePageViewModel m_MissionDetailCertificatePageViewModel = null;

        /// <summary>
        /// One graph per measurement; each is replaced by a new instance, not updated, first with
        /// zero values and then with model values.
        /// </summary>
        BarGraphProjection m_barGraphWT;
        BarGraphProjection m_barGraphSMM;
        BarGraphProjection m_barGraphBFM;
        BarGraphProjection m_barGraphBMI;
        BarGraphProjection m_barGraphPBF;
        #endregion

        #region - Property

        private string headerTitle;
        /// <summary>
        /// Writing the title also pushes it to lblHeaderTitle, and setting the current value
        /// returns early without touching the label.
        /// </summary>
        public string HeaderTitle
        {
            get { return headerTitle; }
            set
            {
                if (headerTitle == value)
                {
                    return;
                }
                headerTitle = value;
                lblHeaderTitle.Text = headerTitle;
            }
        }
        #endregion
        public MissionWelveTraDetailCertificatePage(CertificateMissionWelveTra certificateMissionWelveTraModel)
        {
            try
            {
                // The model is assigned first because the binding, InitData and the queued graph
                // build all read it.
                m_CertificateMissionWelveTraModel = certificateMissionWelveTraModel;

                InitializeComponent();

                SetIsLoading(false);

                ScrollMainView.BindingContext = m_CertificateMissionWelveTraModel;

                // InitData gives the layouts zero-valued placeholder graphs, so they have content
                // before the queued build runs.
                InitData();

                // The graph build is queued rather than run inline, so it runs after the
                // constructor returns. If the model is null, the layouts are cleared before the
                // exception is logged and stay empty.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetWelveTraBarGraph();
                });

            }
            catch (Exception ex)
            {
                // Any failure above is logged and swallowed, so the page may be returned only
                // partly set up.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        #region - Init

        #endregion
        void InitData()
        {
            try
            {
                SetEmptyWelveTraBarGraph();
            }

            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        #region - Events

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so this catch only sees exceptions thrown
                // before the task is returned.
                Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }

        }

        #endregion

        #region - Methods

        private void btnGoWelveTraData_Clicked(object sender, EventArgs e)
        {
            try
            {
                // With no subscriber nothing happens. Subscribers get the stored model, whatever
                // control sent the click.
                EvtGoWelveTraData?.Invoke(sender, m_CertificateMissionWelveTraModel);
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        #endregion

        #region - Public Methods

        public event EventHandler<CertificateMissionWelveTra> EvtGoWelveTraData;

        /// <summary>
        /// Public so that callers can show or hide the overlay; the constructor starts it hidden.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            try
            {
                overlay.IsVisible = bStatus;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        #endregion

        #region - Private Methods

        void SetEmptyWelveTraBarGraph()
        {
            try
            {
                // Units are kg unless the country code is exactly "1". If the setting is null,
                // Equals throws, the error is logged and no placeholder graph is added.
                bool isKg = true;
                if (Settings.GeneralSettingsCountryCode.Equals("1"))
                { isKg = false; }
                // Four graphs get the fixed "M" argument, and only the PBF graph takes the gender
                // from ClsInterfaceSettings.
                m_barGraphWT = new BarGraphProjection(0F, 0F, BarGraphProjection.WelveTraItem.WT, isKg, "M");
                m_barGraphSMM = new BarGraphProjection(0F, 0F, BarGraphProjection.WelveTraItem.SMM, isKg, "M");
                m_barGraphBFM = new BarGraphProjection(0F, 0F, BarGraphProjection.WelveTraItem.BFM, isKg, "M");
                m_barGraphBMI = new BarGraphProjection(0F, 0F, BarGraphProjection.WelveTraItem.BMI, isKg, "M");
                m_barGraphPBF = new BarGraphProjection(0F, 0F, BarGraphProjection.WelveTraItem.PBF, isKg, ClsInterfaceSettings.getInstance().Gender);

                layoutBarGraphWT.Children.Add(m_barGraphWT);
                layoutBarGraphSMM.Children.Add(m_barGraphSMM);
                layoutBarGraphBFM.Children.Add(m_barGraphBFM);
                layoutBarGraphBMI.Children.Add(m_barGraphBMI);
                layoutBarGraphPBF.Children.Add(m_barGraphPBF);

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        /// <summary>
        /// Public so that it can be run again. It clears first, so repeated calls do not stack
        /// graphs.
        /// </summary>
        public void SetWelveTraBarGraph()
        {
            try
            {
                layoutBarGraphWT.Children.Clear();
                layoutBarGraphSMM.Children.Clear();
                layoutBarGraphBFM.Children.Clear();
                layoutBarGraphBMI.Children.Clear();
                layoutBarGraphPBF.Children.Clear();
                bool isKg = true;
                if (Settings.GeneralSettingsCountryCode.Equals("1"))
                { isKg = false; }

                // Each graph takes a measured value and a second value from the model; for BFM the
                // second one is PFATNEW.
                float fWt = m_CertificateMissionWelveTraModel.WT;
                float fPWt = m_CertificateMissionWelveTraModel.PWT;

                m_barGraphWT = new BarGraphProjection(fWt, fPWt, BarGraphProjection.WelveTraItem.WT, isKg, "M");

                float fSMM = m_CertificateMissionWelveTraModel.SMM;
                float fPSMM = m_CertificateMissionWelveTraModel.PSMM;

                m_barGraphSMM = new BarGraphProjection(fSMM, fPSMM, BarGraphProjection.WelveTraItem.SMM, isKg, "M");

                float fBFM = m_CertificateMissionWelveTraModel.BFM;
                float fPBFM = m_CertificateMissionWelveTraModel.PFATNEW;

                m_barGraphBFM = new BarGraphProjection(fBFM, fPBFM, BarGraphProjection.WelveTraItem.BFM, isKg, "M");

                float fBMI = m_CertificateMissionWelveTraModel.BMI;
                float fPBMI = m_CertificateMissionWelveTraModel.BMI;

                m_barGraphBMI = new BarGraphProjection(fBMI, fPBMI, BarGraphProjection.WelveTraItem.BMI, isKg, "M");

                float fPBF = m_CertificateMissionWelveTraModel.PBF;
                float fPPBF = m_CertificateMissionWelveTraModel.PBF;

                m_barGraphPBF = new BarGraphProjection(fPBF, fPPBF, BarGraphProjection.WelveTraItem.PBF, isKg, ClsInterfaceSettings.getInstance().Gender);

                layoutBarGraphWT.Children.Add(m_barGraphWT);
                layoutBarGraphSMM.Children.Add(m_barGraphSMM);
                layoutBarGraphBFM.Children.Add(m_barGraphBFM);
                layoutBarGraphBMI.Children.Add(m_barGraphBMI);
                layoutBarGraphPBF.Children.Add(m_barGraphPBF);

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }
        #endregion
        #region IDisposable Support
        //-///////////////////////////////////////////////
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.    
        //-///////////////////////////////////////////////
        bool disposedValue = false; // To detect redundant calls

        //-///////////////////////////////////////////////
        // Dispose()
        //-///////////////////////////////////////////////
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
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
