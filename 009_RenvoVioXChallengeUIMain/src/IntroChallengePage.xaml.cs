/*
 * A modal page that introduces a challenge and lets the user apply, backed by an
 * IntroChallengePageViewModel that it binds to and listens to. The view model's start event is
 * forwarded through evtChallengeStart, its loading event toggles the overlay, and its close event
 * runs the back-button path. Closing disposes the page, which queues teardown of the binding
 * context, web view, resources and subviews on the main thread, and then pops the modal.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using System;
using Xamarin.Forms;
using System.Net.Http;
using Xam.Plugin.WebView.Abstractions;
using RenvoVio.X.Base.Network;
using System.Web;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class IntroChallengePage : ContentPage, IDisposable
    {
        private IntroChallengePageViewModel introChallengePageViewModel;
        private const string URL_CHALLENGE_APPLY_VIEW = "ChallengeApplyView";
        public event EventHandler<ChallengeInfoModel> evtChallengeStart;
        public event EventHandler EvtClose;
        private Boolean IsAvailableApply { get; set; }
        /// <summary>
        /// Built once per instance from the country API setting when the page is constructed.
        /// </summary>
        private string URL_DOMAIN = $"{Settings.GeneralSettingsCountryAPI}/challenge_v3/";
        public IntroChallengePage(ChallengeInfoModel challengeInfoModel, Boolean bIsAvailableApply)
        {
            this.IsAvailableApply = bIsAvailableApply;
            InitializeComponent();
            // The overlay starts visible and is hidden by a false loading event or when web
            // navigation completes.
            overlay.IsVisible = true;
            InitView();

            introChallengePageViewModel = new IntroChallengePageViewModel(this, challengeInfoModel, bIsAvailableApply);
            introChallengePageViewModel.evtChallengeStart += IntroChallengePageViewModel_EvtClose;
            introChallengePageViewModel.evtIsLoading += IntroChallengePageViewModel_EvtIsLoading;
            introChallengePageViewModel.EvtClose += BackButton_Clicked;

            this.BindingContext = introChallengePageViewModel;
        }

        protected override void OnDisappearing()
        { 
            base.OnDisappearing();
        }

        private void IntroChallengePageViewModel_EvtIsLoading(object sender, bool e)
        {
            if(overlay != null)
            {
                overlay.IsVisible = e;
            }
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
        }

        private void InitView()
        {
            float fStatusBarHeight = 0;

            if (Device.RuntimePlatform == "iOS")
            {
                fStatusBarHeight = ClsInterfaceSettings.getInstance().StatusBarHeight;


                // Grows the header row by the status bar height and pushes the header grid down by
                // the same amount. With a 50-unit row and a 20-unit status bar, the row becomes 70
                // and the grid starts 20 units lower.
                rowdefineHeader.Height = rowdefineHeader.Height.Value + fStatusBarHeight;

                gridHeader.Margin = new Thickness(0, fStatusBarHeight, 0, 0);
            }
        }

        public void initData(ChallengeInfoModel challengeInfoModel)
        {
            // Replaces the view model with one whose apply flag is always true. Unlike the
            // constructor, it does not subscribe evtIsLoading.
            introChallengePageViewModel = new IntroChallengePageViewModel(this, challengeInfoModel, true);
            introChallengePageViewModel.evtChallengeStart += IntroChallengePageViewModel_EvtClose;
            introChallengePageViewModel.EvtClose += BackButton_Clicked;

            this.BindingContext = introChallengePageViewModel;
        }

        private void IntroChallengePageViewModel_EvtClose(object sender, ChallengeInfoModel e)
        {
            var _ChallengeInfoModel = e;
            // Re-raises the view model's start event with this page as the sender.
            evtChallengeStart(this, _ChallengeInfoModel);
        }

        private void ChallengeApply_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (introChallengePageViewModel != null)
                {
                    introChallengePageViewModel.ChallengeApply();
                }
            }
            catch (Exception exception)
            {
                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }

        private async void BackButton_Clicked(object sender, System.EventArgs e)
        {
            // Nothing happens if WebContent is already null. Otherwise disposal is queued before
            // the page is popped, so the teardown may run after the pop begins.
            if (WebContent != null)
            {
                Dispose();

                await Navigation.PopModalAsync(true);
            }
        }

        private void Handle_OnNavigationCompleted(object sender, string e)
        {
            if (overlay != null)
            {
                overlay.IsVisible = false;
            }
            System.GC.Collect();
        }

        bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The teardown is posted to the main thread, so this method returns before it
                // runs.
                Device.BeginInvokeOnMainThread(() =>
                {
                (this.BindingContext as IDisposable)?.Dispose();
                this.BindingContext = null;

                if (WebContent != null)
                    WebContent.Dispose();

                if (introChallengePageViewModel != null)
                    introChallengePageViewModel.Dispose();

                if (resourceDictionary != null)
                    resourceDictionary.Clear();

                resourceDictionary = null;

                CommonUtils.RemoveSubview(this.gridMainView, null);
                GC.Collect();
                System.Threading.Thread.Sleep(1);

                FormsWebView.RemoveAllGlobalCallbacks();
            });

                // Set as soon as the teardown is queued, so later calls queue nothing more.
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
