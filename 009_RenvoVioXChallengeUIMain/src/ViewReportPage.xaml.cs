/*
 * Shows one week of a challenge report in a web view, with an icon and title above it, and lets
 * the user pick another week from a modal list. Each time the page appears it shows the loading
 * overlay and builds a new view model from form-encoded device and settings fields; the view model
 * starts the week request. It then asks for new report badges. When the view model raises a change
 * named after its own class, SetReportData copies the current week's icon, name and web URL into
 * the page and decides whether the week picker is enabled. OnNavigated hides the overlay.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource; 
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Badge; 
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json;
using RenvoVio.X.Base.Network.Models;


namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class ViewReportPage : ContentPage, IDisposable
    {
        public event EventHandler evtClose;
        private ViewReportPageViewModel m_ViewReportPageViewModel;
        private String m_strLandingCUID = ""; 
        private string m_strLandingChallengeID = ""; 
        public String ChallengeName { get; set; }

        private ChallengeReportListPage m_ChallengeReportListPage = null;
        private int m_nWelveTraDatetimesIdx = -1;
        private bool disposedValue = false;

        /// <summary>
        /// Week key to preselect. It comes from the landing model or from the last pick in the week
        /// list, and InitData copies it into each new view model.
        /// </summary>
        private string m_SelectedReportWeek = "";

        public ViewReportPage()
        {
            InitializeComponent();

            m_SelectedReportWeek = "";
        }

        public ViewReportPage(ChallengeLandingModel challengeLandingModel)
        {
            InitializeComponent();
            m_strLandingCUID = challengeLandingModel.strCUID;
            m_strLandingChallengeID = challengeLandingModel.strChallengeID;
            m_SelectedReportWeek = challengeLandingModel.strReportWeek;
        }

        private void RequestCheckNewBadge()
        {
            // The badge list arrives later through EvtCheckNewBadge and is passed on to
            // ShowBadgeDetail.
            CheckNewBadgeViewModel BadgeViewModel = new CheckNewBadgeViewModel(CheckNewBadgeViewModel.REPORT);
            BadgeViewModel.EvtCheckNewBadge += CheckNewBadgeViewModel_EvtCheckNewBadge;
        }

        private void CheckNewBadgeViewModel_EvtCheckNewBadge(object sender, List<BadgeListModel> e)
        {
            ShowBadgeDetail(e);
        }


        void ShowBadgeDetail(List<BadgeListModel> m_listBadgeInfo)
        {
            // An empty badge list opens nothing; a non-empty one opens the detail page as a modal
            // without animation.
            if (m_listBadgeInfo.Count > 0)
            {
                BadgeDetailPage badgePage = new BadgeDetailPage(m_listBadgeInfo, true);
                badgePage.evtClose += BadgeDetailPage_evtClose;
                Navigation.PushModalAsync(badgePage, false);
            }
        }

        void BadgeDetailPage_evtClose(object sender, EventArgs e)
        {
            // Closes the badge modal without animation, then forces a full collection across all
            // generations.
            Navigation.PopModalAsync(false);
            GC.Collect(GC.MaxGeneration);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            this.overlay.IsVisible = true;

            this.InitData();
            // New report badges pop up over the page.
            RequestCheckNewBadge();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Defers a full collection by one second after the page disappears; returning false
            // makes the timer fire only once.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);
                return false;
            });
        }

        /// <summary>
        /// Runs on every OnAppearing, so each appearance builds a new view model and repeats the
        /// week request.
        /// </summary>
        public void InitData()
        {
            HttpContent httpContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel),
            });

            // The view model constructor starts the request itself; false is passed as its landing
            // flag.
            m_ViewReportPageViewModel = new ViewReportPageViewModel(httpContent, this, false);
            // The constructor has already started the request, but the week match reads this
            // property only inside the callback that runs after the response arrives.
            m_ViewReportPageViewModel.SelectedReportWeek = m_SelectedReportWeek;
            // Subscribed after the constructor has run, so the notification the constructor raised
            // is not seen here.
            m_ViewReportPageViewModel.PropertyChanged += ViewReportPageViewModel_PropertyChanged;
            BindingContext = m_ViewReportPageViewModel;

            // An empty property name tells bindings that every property changed; it does not reach
            // SetReportData, which reacts only to the class-name notification.
            m_ViewReportPageViewModel.OnPropertyChanged("");
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            evtClose?.Invoke(sender, e);
        }

        void SelectChallengeList_Clicked(object sender, EventArgs e)
        {
            // Hands the list page the loaded weeks, the current selection and the save callback;
            // that callback also closes this modal.
            m_ChallengeReportListPage = new ChallengeReportListPage(m_ViewReportPageViewModel.ChallengeListView, m_SelectedReportWeek, M_SelectWelveTraResultPage_EvtSave);
            Navigation.PushModalAsync(m_ChallengeReportListPage, false);
        }

        private void M_SelectWelveTraResultPage_EvtSave(object sender, string e)
        {
            // Kept even if no loaded week matches, so the next InitData still preselects it.
            m_SelectedReportWeek = e;
            if (m_ViewReportPageViewModel != null && m_ViewReportPageViewModel.ChallengeListView != null)
            {
                for (int i = 0; i < m_ViewReportPageViewModel.ChallengeListView.Count; i++)
                {
                    // The first week with an equal key becomes current, and the loop stops there.
                    if (m_ViewReportPageViewModel.ChallengeListView[i].ReportWeek.Equals(m_SelectedReportWeek))
                    {
                        m_ViewReportPageViewModel.SelectedReportWeek = m_SelectedReportWeek;
                        m_ViewReportPageViewModel.CurChallengeReportWeekModel = m_ViewReportPageViewModel.ChallengeListView[i];

                        m_ViewReportPageViewModel.OnPropertyChanged("");
                        break;
                    }
                }
            }

            // The list page is disposed, popped and released before the full collection below, so
            // no reference to it remains.
            if (m_ChallengeReportListPage != null)
            {
                m_ChallengeReportListPage.Dispose();
            }

            Navigation.PopModalAsync(false);
            m_ChallengeReportListPage = null;

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Hides the overlay whenever web view navigation ends; the navigation result is not
        /// checked.
        /// </summary>
        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            this.overlay.IsVisible = false;
        }


        private void ViewReportPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the notification named after the view model class, raised when loading ends,
            // refreshes the page; all other names are ignored.
            if (e.PropertyName == nameof(ViewReportPageViewModel))
            {
                SetReportData();
            }
        }

        private void SetReportData()
        {
            // The overlay follows the busy flag. While the request is running the page stays
            // covered.
            this.overlay.IsVisible = m_ViewReportPageViewModel.xmalIsBusy;

            // Without a current week the picker is disabled and the icon, title and web view keep
            // their old values.
            if (m_ViewReportPageViewModel.CurChallengeReportWeekModel == null)
            {
                btnSelectChallengeList.IsEnabled = false;
                return;
            }
             
            btnSelectChallengeList.IsEnabled = true;

            if (!string.IsNullOrEmpty(m_ViewReportPageViewModel.CurChallengeReportWeekModel.ReportWeekIconUrl))
            {
                try
                {
                    Uri strImageURI = null;
                    // RelativeOrAbsolute also accepts relative strings. A string that cannot be
                    // parsed leaves the previous icon in place.
                    if (Uri.TryCreate(m_ViewReportPageViewModel.CurChallengeReportWeekModel.ReportWeekIconUrl, UriKind.RelativeOrAbsolute, out strImageURI))
                    {
                        imgChallengIcon.Source = strImageURI;
                    }
                }
                catch { }
            }  

            lbltopTitle.Text = m_ViewReportPageViewModel.CurChallengeReportWeekModel.ReportWeekName;
           
            // A week without a web URL keeps the previous web view source and ends with the picker
            // disabled, even though it was enabled above.
            if (!string.IsNullOrEmpty(m_ViewReportPageViewModel.CurChallengeReportWeekModel.ReportWebViewUrl))
            {
                try
                {
                    Uri strWebViewURI = null;
                    if (Uri.TryCreate(m_ViewReportPageViewModel.CurChallengeReportWeekModel.ReportWebViewUrl, UriKind.RelativeOrAbsolute, out strWebViewURI))
                    {
                        webview.Source = strWebViewURI ;
                    }
                }
                catch { }
            }
            else
            {
                btnSelectChallengeList.IsEnabled = false;
            }
        }



        /// <summary>
        /// disposedValue is set first, so repeated calls do nothing; the disposing flag is not
        /// consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (m_ChallengeReportListPage != null)
                {
                    m_ChallengeReportListPage.Dispose();
                }

                resourceDictionary?.Clear();
                resourceDictionary = null;

                CommonUtils.RemoveSubview(this.gridMainView, null);

                CommonUtils.RemoveSubview(this.overlay, null);

                m_ViewReportPageViewModel = null;

                m_ChallengeReportListPage = null;
            }
        }

        #region IDisposable Support 

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
