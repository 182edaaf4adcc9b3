/*
 * Shows one certificate-mission record in ScrollMainView, with the overlay acting as a loading
 * indicator. The first constructor binds a model it is given and hides the overlay at once. The
 * other two show the overlay and build a MissionDetailCertificatePageViewModel, which starts a
 * server request inside its own constructor. The page then binds the CertificateMission delivered
 * by EvtGetMissionImage, or only hides the overlay when EvtCloseLoading fires. The back button
 * pops this modal page.
 */
using System;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

using RenvoVio.X.Challenge;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;

namespace RenvoVio.X.Challenge.UI.Mission
{
	/// <summary>
	/// Challenge Mission Detail Certificate Page
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MissionDetailCertificatePage : ContentPage, IDisposable
	{
		private CertificateMission			m_CertificateMissionModel;

		private MissionDetailCertificatePageViewModel m_MissionDetailCertificatePageViewModel = null;
		private ChallengeLandingModel m_ChallengeLandingModel = null;
		private MissionDetailLandingData m_MissionDetailLandingData = null;

		/// <summary>
		/// 헤더제목
		/// </summary>
		private string headerTitle;
		/// <summary>
		/// The setter writes through to lblHeaderTitle only when the value actually changes, so
		/// assigning the same string again leaves the label untouched.
		/// </summary>
		public string HeaderTitle
		{
			get { return headerTitle; }
			set
			{
				if (headerTitle != value)
				{
					headerTitle = value;
					lblHeaderTitle.Text = headerTitle;
				}
			}
		}


		/// <summary>
		/// .MissionDetailCertificatePage
		/// </summary>
		public MissionDetailCertificatePage(CertificateMission certificateMissionModel)
		{
			m_CertificateMissionModel = certificateMissionModel;

			InitializeComponent();

			SetIsLoading(false);
			// No view model exists on this path, so the supplied model is the final binding
			// context and loading is switched off before binding.
			ScrollMainView.BindingContext = m_CertificateMissionModel;
		}


		/// <summary>
		/// .MissionDetailCertificatePage
		/// </summary>
		public MissionDetailCertificatePage(ChallengeLandingModel challengeLandingModel, MissionDetailLandingData missionDetailLandingData, int nFeedIndex, bool bIsAllFeed)
		{
			m_ChallengeLandingModel = challengeLandingModel;
			m_MissionDetailLandingData = missionDetailLandingData;

			InitializeComponent();

			SetIsLoading(true);

			// Passing null as the mission type makes the view model request the "WelveTraDiary"
			// type.
			m_MissionDetailCertificatePageViewModel = new MissionDetailCertificatePageViewModel(this, m_ChallengeLandingModel, null, nFeedIndex, bIsAllFeed);
			m_MissionDetailCertificatePageViewModel.EvtCloseLoading += M_MissionDetailCertificatePageViewModel_EvtCloseLoading;
			m_MissionDetailCertificatePageViewModel.EvtGetMissionImage += M_MissionDetailCertificatePageViewModel_EvtGetMissionImage;
		}


		/// <summary>
		/// .MissionDetailCertificatePage
		/// </summary>
		public MissionDetailCertificatePage(ChallengeLandingModel challengeLandingModel, string strMissionType, int nFeedIndex, bool bIsAllFeed)
		{
			m_ChallengeLandingModel = challengeLandingModel;

			InitializeComponent();
			
			SetIsLoading(true);

			m_MissionDetailCertificatePageViewModel = new MissionDetailCertificatePageViewModel(this, m_ChallengeLandingModel, strMissionType, nFeedIndex, bIsAllFeed);
			m_MissionDetailCertificatePageViewModel.EvtCloseLoading += M_MissionDetailCertificatePageViewModel_EvtCloseLoading;
			m_MissionDetailCertificatePageViewModel.EvtGetMissionImage += M_MissionDetailCertificatePageViewModel_EvtGetMissionImage;
		}


		/// <summary>
		/// M_MissionDetailCertificatePageViewModel_EvtGetMissionImage
		/// </summary>
		private void M_MissionDetailCertificatePageViewModel_EvtGetMissionImage(object sender, CertificateMission e)
		{
			// Success handler: the received model replaces the field and becomes ScrollMainView's
			// binding context, then the overlay is hidden; the view model raises it on the main
			// thread.
			m_CertificateMissionModel = e;

			ScrollMainView.BindingContext = m_CertificateMissionModel;
			SetIsLoading(false);
		}


		/// <summary>
		/// M_MissionDetailCertificatePageViewModel_EvtCloseLoading
		/// </summary>
		private void M_MissionDetailCertificatePageViewModel_EvtCloseLoading(object sender, EventArgs e)
		{
			// Raised on failure or an empty result; only the overlay is hidden, and whatever
			// binding context was set before stays in place.
			SetIsLoading(false);
		}


		/// <summary>
		/// 이전페이지로 이동 시 수행
		/// </summary>
		private void BackButton_Clicked(object sender, EventArgs e)
		{
			Navigation.PopModalAsync(false);
		}

		/// <summary>
		/// set view loading status true/ false
		/// </summary>
		public void SetIsLoading(bool bStatus)
		{
			// The page's only loading state is this overlay's visibility.
			overlay.IsVisible = bStatus;
		}

		bool disposedValue = false;

		/// <summary>
		/// Disposing
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Disposal only sets the flag; no handlers or bindings are released here.
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}
	}
}
