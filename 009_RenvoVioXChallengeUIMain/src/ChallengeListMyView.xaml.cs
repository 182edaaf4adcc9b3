/*
 * Builds a challenge-list view that binds to a ChallengeListMyViewModel, but only when the shared
 * interface settings hold a non-empty CUID. In that case it packs the user, language, country, app
 * and device values into a form-encoded header and hands it, the page and the selection callback
 * to the model. The model's loading and loaded events are passed on through the view's own events
 * with a null sender. Disposal runs once, clearing the resource dictionary and the main layout's
 * subviews. Exceptions in construction or disposal go to the server log instead of propagating.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using System.Net.Http;
using RenvoVio.X.Base.Interface;
namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeListMyView : ContentView, IDisposable
    {
        public event EventHandler<bool> evtLoading = null;
        public event EventHandler evtLoaded = null;
        ChallengeListMyViewModel m_ChallengeListMyViewModel = null;
        public ChallengeListMyView(Page page, EventHandler<RenvoVio.X.Challenge.UI.Base.ChallengeInfoModel> EvtSelectChallengeID)
        {
            try
            {
                InitializeComponent();
                System.Console.WriteLine("WELVETRA Xamarin - ChallengeListMyView() ");
                // With no CUID the constructor stops after loading the XAML, so the view model
                // stays null, no binding context is set and no model events are relayed.
                if (string.IsNullOrEmpty(ClsInterfaceSettings.getInstance().CUID) == true)
                {
                    return;
                }
                System.Console.WriteLine("WELVETRA Xamarin - ChallengeListMyView() : CUID = " + ClsInterfaceSettings.getInstance().CUID);
                FormUrlEncodedContent header = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });
                // The view model receives the header, the hosting page and the selection callback
                // together.
                m_ChallengeListMyViewModel = new ChallengeListMyViewModel(page, header, EvtSelectChallengeID);
                m_ChallengeListMyViewModel.evtLoading += M_ChallengeListMyViewModel_EvtLoading;
                m_ChallengeListMyViewModel.evtLoaded += M_ChallengeListMyViewModel_EvtLoaded;
                this.BindingContext = m_ChallengeListMyViewModel;
            }
            catch (Exception ex)
            {
                evtLoading?.Invoke(null, false);
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }
        }
        private void M_ChallengeListMyViewModel_EvtLoading(object sender, bool e)
        {
            // Passes the model's busy flag on to this view's subscribers, replacing the sender
            // with null.
            evtLoading?.Invoke(null, e);
        }
        private void M_ChallengeListMyViewModel_EvtLoaded(object sender, EventArgs e)
        {
            // Passes completion on with both sender and arguments null, so handlers must not read
            // either.
            evtLoaded?.Invoke(null, null);
        }
        #region IDisposable Support
        private bool disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The flag is set before cleanup, so a second call does nothing even if the first
                // one threw partway.
                disposedValue = true;
                try
                {
                    if(resourceDictionary != null)
                    {
                        resourceDictionary.Clear();
                    }
                    resourceDictionary = null;
                    CommonUtils.RemoveSubview(AbsoluteLayoutMainView, null);
                }
                catch (Exception ex)
                {
                    ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
                }
            }
        }
        public void Dispose()
        {
            // Public entry point; after the first call, later calls return at once because of
            // disposedValue.
            Dispose(true);
        }
        #endregion
    }
}
