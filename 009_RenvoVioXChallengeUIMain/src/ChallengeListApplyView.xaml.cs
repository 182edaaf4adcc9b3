/*
 * A Xamarin.Forms view that shows a challenge list. It builds a form-encoded request from the
 * current interface settings and hands it to a view model, which becomes the binding context.
 * Tapping an item asks the view model whether that challenge can be applied to. Events raised by
 * the view model are passed on to this view's own subscribers. Disposing the view releases the
 * view model, the resource dictionary and the main layout's subviews, and does so only once.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChallengeListApplyView : ContentView ,IDisposable
	{
		/// <summary>
		/// Stays null when the constructor returns early, so every use below must cope with that.
		/// </summary>
		ChallengeListApplyViewModel challengeListApplyViewModel;
        bool disposedValue = false;
		void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
		{
            // The flag is set before the check starts, so further taps do nothing while it is
            // true. This view never sets it back to false.
            if (challengeListApplyViewModel.m_bCheckChallengeApplyPossible == false)
			{
                challengeListApplyViewModel.m_bCheckChallengeApplyPossible = true;

				ChallengeListApplyModel challengeListApplyModel = e.Item as ChallengeListApplyModel;
				challengeListApplyViewModel.CheckChallengeApplyPossible(ClsInterfaceSettings.getInstance().CUID, challengeListApplyModel.ChallengeID, challengeListApplyModel, true);
			}
		}
		public event EventHandler evtLoaded = null;
		public event EventHandler<bool> evtLoading;
		public event EventHandler<ChallengeInfoModel> evtChallengeStart;
		public event EventHandler<string[]> EvtTimeLineLanding;
		public event EventHandler<bool> evtIsActivity;

        public ChallengeListApplyView(Page page, bool bLanding, string strLandingChallengeID, ChallengeLandingModel challengeLandingModel)
		{
			InitializeComponent();

			Console.WriteLine("WELVETRA Xamarin - ChallengeListApplyView() ");

			// With an empty UID, no request is built, no view model is created and no binding
			// context is set.
			if (String.IsNullOrEmpty(ClsInterfaceSettings.getInstance().UID) == true)
			{
				return;
			}

			Console.WriteLine("WELVETRA Xamarin - ChallengeListApplyView() : UID = " + ClsInterfaceSettings.getInstance().UID);

			//Request
			HttpContent content = new FormUrlEncodedContent(new[]
			{
				new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
				new KeyValuePair<string, string>("UID", ClsInterfaceSettings.getInstance().UID),
				new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
				new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
				new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
				new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
				new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
				new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
			});

			// Without a page, no view model is created, so the view stays unbound and
			// ChallengeMarketingLanding does nothing.
			if (content != null && page != null)
			{
                challengeListApplyViewModel = new ChallengeListApplyViewModel(content, page, bLanding, ClsInterfaceSettings.getInstance().CUID, strLandingChallengeID, challengeLandingModel);
                challengeListApplyViewModel.evtChallengeStart += ChallengeListApplyViewModel_evtChallengeStart;
                challengeListApplyViewModel.EvtTimeLineLanding += ChallengeListApplyViewModel_EvtTimeLineLanding;
                challengeListApplyViewModel.evtIsActivity += ChallengeListApplyViewModel_evtIsActivity;
                // Each view model event is routed to a handler below that re-raises it on this
                // view.
                challengeListApplyViewModel.evtLoaded += ChallengeListApplyViewModel_EvtLoaded;
                challengeListApplyViewModel.evtLoading += ChallengeListApplyViewModel_EvtLoading;
                //Set View Binding Context
                this.BindingContext = challengeListApplyViewModel;
			}
		}

		/// <summary>
		/// Exceptions thrown by subscribers are logged to the server instead of reaching the view
		/// model.
		/// </summary>
		private void ChallengeListApplyViewModel_EvtTimeLineLanding(object sender, string[] e)
		{
			try
			{
				EvtTimeLineLanding?.Invoke(sender, e);
			}
			catch (Exception exception)
			{
				ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
			}
		}

		private void ChallengeListApplyViewModel_EvtLoading(object sender, bool e)
		{
			// The event is re-raised with a null sender, so subscribers cannot tell which view
			// raised it.
			evtLoading?.Invoke(null, e);
		}

		private void ChallengeListApplyViewModel_EvtLoaded(object sender, System.EventArgs e)
		{
			evtLoaded?.Invoke(null, null);
		}

		private void ChallengeListApplyViewModel_evtIsActivity(object sender, bool e)
		{
			evtIsActivity(sender, e);
		}

		void ChallengeListApplyViewModel_evtChallengeStart(object sender, ChallengeInfoModel e)
		{
			ChallengeInfoModel challengeInfoModel = e;
			// This view, not the view model, is passed as the sender.
			evtChallengeStart(this, challengeInfoModel);
		}
        /// <summary>
        /// Forwards a marketing landing to the view model. It is skipped when there is no view
        /// model, and any exception is logged.
        /// </summary>
        public void ChallengeMarketingLanding(string strCUID, string strChallengeID)
        {
            try
            {
                if (challengeListApplyViewModel != null)
                {
                    challengeListApplyViewModel.ChallengeMarketingLanding(strCUID, strChallengeID);
                }
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// disposedValue is set first, so a second call does nothing. The disposing argument is not
        /// checked, so the same cleanup runs either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
                if(challengeListApplyViewModel != null)
                {
                    challengeListApplyViewModel.Dispose();
                    // Clearing the reference lets later calls such as ChallengeMarketingLanding
                    // see that no view model is left.
                    challengeListApplyViewModel = null;
                }
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                // Passes the main layout, with null as the second argument, to
                // CommonUtils.RemoveSubview after the view model and resources are released.
                CommonUtils.RemoveSubview(AbsoluteLayoutMainView, null);
            }
        }
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 'Dispose(bool disposing)' 메서드에 정리 코드를 입력합니다.
            Dispose(true);
        }
    }
}
