/*
 * Loads a charged mission's details from the ChargedChallenge API path and prepares them for
 * display by the owning view. The constructor starts GetMissionFeed right away as an async void
 * call, so results arrive only through events. On success, the response data is converted into
 * ContextChargedMissionInfoAPIModel. SetData then fills in localized texts and sizes each WelveTra
 * feed item. For the WelveTra category with a feed present, it hands a GridClickableView to
 * EvtSetMissionFeed; every other case raises that event with null. Tapping a feed item raises
 * EvtIsLoading(true) and, on the main thread, pushes a modal detail page, which raises
 * EvtIsLoading(false) once the push starts. EvtGoWelveTraData from the WelveTra detail page is
 * forwarded outward. A failed response raises EvtCloseLoading and shows the server's error
 * message.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

using Newtonsoft.Json;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource.Resx;
using System.Net.Http;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Challenge.UI.WelveTra;
using System.ComponentModel;
using Network = RenvoVio.X.Base.Network;


namespace RenvoVio.X.Challenge.UI.Main
{
    public class MissionDetailListStatusViewModel : INotifyPropertyChanged
    {
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        private const string URL_GET_CHARGED_MISSIONINFO = "GetChargedMissionInfo";
        /// <summary>
        /// Divisor for the small feed item width: the display width minus 16 on each side, split
        /// three ways. For example, 360 gives (360 - 32) / 3 ≈ 109.33.
        /// </summary>
        private const int FEED_COUNT = 3;
        /// <summary>
        /// Fixed height used both for each WelveTra item and for the grid row passed to
        /// GridClickableView.
        /// </summary>
        private const float FEED_WELVETRA_HEIGHT = 94;

        
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy { get; private set; }

        /// <summary>
        /// Raised on a failed response or when a WelveTra response has no feed, so the view can
        /// hide its loading indicator.
        /// </summary>
        public event EventHandler EvtCloseLoading;
        /// <summary>
        /// Carries the built feed grid, or null when no feed should be shown.
        /// </summary>
        public event EventHandler<GridClickableView> EvtSetMissionFeed;
        public event EventHandler<bool> EvtIsLoading;
        public event EventHandler<CertificateMissionWelveTra> EvtGoWelveTraData;

        void OpenBrowser(string url)
        {
            try
            {
                // An invalid or relative URL makes the Uri constructor throw; the exception is
                // swallowed, so the tap does nothing.
                Device.OpenUri(new Uri(url));
            }
            catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// Expression-bodied, so every read returns a new Command; the string command parameter is
        /// used as the URL to open.
        /// </summary>
        public ICommand TapCommand => new Command<string>(OpenBrowser);

        Page m_page;
        /// <summary>
        /// Public field read directly by the owning view after EvtSetMissionFeed. It stays null
        /// until a successful response has been deserialized.
        /// </summary>
        public ChargedMissionInfoAPIModel ContextChargedMissionInfoAPIModel = null;
        MissionDetailLandingData m_missionDetailLandingData = null;

        MissionDetailCertificatePage m_MissionDetailCertificatePage;
        MissionWelveTraDetailCertificatePage m_MissionWelveTraDetailCertificatePage;
        

        public MissionDetailListStatusViewModel(Page page, MissionDetailLandingData missionDetailLandingData, HttpContent httpContent)
        {
            try
            {
                m_page = page;
                m_missionDetailLandingData = missionDetailLandingData;
                // Not awaited; the constructor returns before the response arrives.
                GetMissionFeed(httpContent);
            }
            catch (Exception e)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        void ClickedGridItem(object item)
        {
            try
            {
                // A null item passes the cast and is ignored. An item of another type throws
                // InvalidCastException, which is caught and logged.
                CertificateMission itemData = (CertificateMission)item;
                if (itemData != null)
                {
                    EvtIsLoading?.Invoke(this, true);

                    // Navigation is deferred to the main thread; GoMissionDetailListPage turns the
                    // loading indicator off after it starts the push.
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        GoMissionDetailListPage(itemData);

                    });
                }
            }
            catch (Exception err)
            {
                ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }

        void ClickedGridWelveTraItem(object item)
        {
            try
            {
                CertificateMissionWelveTra itemData = (CertificateMissionWelveTra)item;
                if (itemData != null)
                {
                    EvtIsLoading?.Invoke(this, true);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Items with an image open the general certificate page, while items
                        // without one open the WelveTra-specific page.
                        if (itemData.HasImage)
                        {
                            // The JSON round-trip copies every same-named property of the WelveTra
                            // item into a new CertificateMission. Members with no counterpart are
                            // left at their defaults.
                            var CertificateMissionData = (CertificateMission)JsonConvert.DeserializeObject(
                                                            JsonConvert.SerializeObject(item), typeof(CertificateMission)
                                                        );


                            GoMissionDetailListPage(CertificateMissionData);
                        }
                        else
                        {
                            GoMissionWelveTraDetailListPage(itemData);
                        }

                       

                    });
                }
            }
            catch (Exception err)
            {
                ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Being async void, the method cannot be awaited by callers, so its try/catch is the only
        /// thing that handles failures after the await.
        /// </summary>
        public async void GetMissionFeed(HttpContent httpContent)
        {
            try
            {
                IsBusy = true;
                Network.Network m_obNetwork = new Network.Network();

                var responseObj = await m_obNetwork.HttpRequestAPI(URL_GET_CHARGED_MISSIONINFO, httpContent, URL_GET_CHARGEDCHALLEGE_PATH);
                if (responseObj.IsSuccess)
                {
                    // Response data of unknown runtime shape is serialized and deserialized again
                    // to obtain the typed model.
                    string list1 = JsonConvert.SerializeObject(responseObj.Data);
                    ContextChargedMissionInfoAPIModel = (ChargedMissionInfoAPIModel)JsonConvert.DeserializeObject(list1,
                                                        typeof(ChargedMissionInfoAPIModel));
                    SetData();
                }
                else
                {
                    this.EvtCloseLoading?.Invoke(null, null);
                    // The alert is not awaited; the method ends while the alert is still open.
                    m_page.DisplayAlert("", responseObj.ErrorMsg, AppResources.common_string_1);
                }

            }
            catch (Exception err)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }

        #region Event Methods
        public void SetData()
        {
            try
            {
                if (ContextChargedMissionInfoAPIModel != null)
                {
                    
                    if (!string.IsNullOrEmpty(ContextChargedMissionInfoAPIModel.MissionCategoryText))
                    {
                        // #TITLE# in the localized template is replaced by the category text; the
                        // title is left unchanged when the text is null or empty.
                        ContextChargedMissionInfoAPIModel.MissionCategoryTextTitle = AppResources.challenge_mission_detaillist_4.Replace("#TITLE#", ContextChargedMissionInfoAPIModel.MissionCategoryText);
                    }

                    //그래프
                    string missionSuccessCountText = "";
                    string missionSuccessRatioText = "";
                    if (ContextChargedMissionInfoAPIModel.CertificateDashBoard != null)
                    {
                        // The count text is built only when TotalCount > 0; otherwise it stays
                        // empty, and SuccessCountText is cleared. The "0.#" format prints at most
                        // one decimal, so 3 → "3" and 7.5 → "7.5".
                        if (ContextChargedMissionInfoAPIModel.CertificateDashBoard.TotalCount > 0)
                        {
                            missionSuccessCountText = AppResources.challenge_mission_detaillist_10.Replace("#COUNT#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.SuccessCount.ToString("0.#"))
                                                                                                    .Replace("#TOTAL#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.TotalCount.ToString("0.#"));
                        }
                        // The average text is always rebuilt whenever a dashboard exists, even
                        // when TotalCount is 0.
                        missionSuccessRatioText = AppResources.challenge_mission_detaillist_11.Replace("#COUNT#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.AverageCount.ToString("0.#"));

                        ContextChargedMissionInfoAPIModel.CertificateDashBoard.SuccessCountText = missionSuccessCountText;
                        ContextChargedMissionInfoAPIModel.CertificateDashBoard.AverageText = missionSuccessRatioText;
                    }

                    if (ContextChargedMissionInfoAPIModel.CertificateInfo != null)
                    {
                        if (ContextChargedMissionInfoAPIModel.CertificateInfo.Method != null)
                        {
                            // The method carries the category code from the landing data, not from
                            // the response.
                            ContextChargedMissionInfoAPIModel.CertificateInfo.Method.MissionCategoryCode = m_missionDetailLandingData.MissionCategoryCode;
                        }


                        // LinkUrl is overwritten on every load, whatever the server sent.
                        ContextChargedMissionInfoAPIModel.CertificateInfo.LinkUrl = "";
                    }



                    //컨텐츠 피드 
                    float valForWidth = (ClsInterfaceSettings.getInstance().DisplayWidth - (16 * 2)) / FEED_COUNT;
                    // The full content width is also used as the large height, so large items come
                    // out square.
                    float valForWidthLarge = ClsInterfaceSettings.getInstance().DisplayWidth - (16 * 2);


                    if (this.m_missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.WelveTra)
                    {
                        if(ContextChargedMissionInfoAPIModel.MissionFeedWelveTra != null)
                        {

                            // Each item is sized and labeled in place, so the list handed to the
                            // grid already holds the display values.
                            foreach (var itme in ContextChargedMissionInfoAPIModel.MissionFeedWelveTra)
                            {
                                itme.FeedWidth = valForWidth;
                                itme.FeedHeight = FEED_WELVETRA_HEIGHT;
                                itme.FeedWidthLarge = valForWidthLarge;
                                itme.FeedHeightLarge = valForWidthLarge;


                                // For example, a point of 2.5 yields " (2.5" followed by the
                                // localized unit string and ")".
                                itme.CertificateMissionPointText = " (" + itme.CertificateMissionPoint.ToString("0.#") + AppResources.common_string_23 + ")";

                                // Only code 3 with a fractional point below 1 is remapped to 33. A
                                // point of 0.5 becomes 33, while 0 and 1.5 keep code 3.
                                if (itme.CertificateMissionPoint % 1 != 0 && itme.CertificateMissionPoint < 1 && itme.CertificateMissionCode == 3)
                                {
                                    itme.CertificateMissionCode = 33;
                                }

                                // Image items always get a fail-reason text. Codes 3 and 33 use
                                // one fixed resource, and every other code is mapped by the
                                // category name converter.
                                if (itme.HasImage)
                                {
                                    itme.ResultText = "";

                                    if (itme.CertificateMissionCode == 3 || itme.CertificateMissionCode == 33)
                                    {
                                        itme.CertificateMissionFailReason = AppResources.challenge_mission_detaillist_38;
                                    }
                                    else
                                    {
                                        CertificateMissionCategoryNameConverter converter = new CertificateMissionCategoryNameConverter();
                                        itme.CertificateMissionFailReason = (string)converter.Convert(itme.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                                    }
                                    
                                    
                                }
                                else if (itme.CertificateMissionCode == 4)
                                {
                                    itme.ResultText = "";

                                    if (string.IsNullOrEmpty(itme.CertificateMissionFailReason))
                                    {
                                        CertificateMissionCategoryNameConverter converter = new CertificateMissionCategoryNameConverter();
                                        itme.CertificateMissionFailReason = (string)converter.Convert(itme.CertificateMissionCode, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                                    }
                                    
                                }
                                else
                                {
                                    itme.CertificateMissionFailReason = ""; //실패이유빠짐
                                }


                            }

                            // Taps on any grid item go to ClickedGridWelveTraItem, with the tapped
                            // item as the parameter.
                            var gridClickableView = new GridClickableView(
                                                        typeof(MissionWelveTraDetailListFeedItemView),
                                                        1,
                                                        FEED_WELVETRA_HEIGHT)
                            {
                                ItemsSource = ContextChargedMissionInfoAPIModel.MissionFeedWelveTra,
                                Command = new Command(ClickedGridWelveTraItem),
                                Margin = new Thickness(4, 4, 4, 4)
                            };

                            this.EvtSetMissionFeed?.Invoke(this, gridClickableView);
                            // Returning here skips the null EvtSetMissionFeed below, so the view
                            // gets exactly one feed event.
                            return;
                        }
                        else
                        {
                            // After closing the loading indicator, execution falls through and
                            // also raises EvtSetMissionFeed with null.
                            this.EvtCloseLoading?.Invoke(this, null);
                        }
                    }
                    
                }

                // Reached for non-WelveTra categories, a null model, or a WelveTra response
                // without a feed; the view then hides its feed section.
                this.EvtSetMissionFeed?.Invoke(this, null);

            }
            catch (Exception err)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }

       

        private void GoMissionDetailListPage(CertificateMission certificateMissionModel)
        {
            try
            {
                if (this.m_MissionDetailCertificatePage != null)
                {
                    this.m_MissionDetailCertificatePage = null;
                }

                // A new page is created for each tap, and the previous reference is just replaced.
                this.m_MissionDetailCertificatePage = new MissionDetailCertificatePage(certificateMissionModel);
                // The detail page shows the host page's title as its header.
                this.m_MissionDetailCertificatePage.HeaderTitle = this.m_page.Title;
                this.m_page.Navigation.PushModalAsync(this.m_MissionDetailCertificatePage, false);

                // The push is not awaited, so loading is turned off as soon as the push starts.
                this.EvtIsLoading?.Invoke(this, false);

            }
            catch (Exception err)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }

        private void GoMissionWelveTraDetailListPage(CertificateMissionWelveTra certificateMissionWelveTraModel)
        {
            try
            {
                if (this.m_MissionWelveTraDetailCertificatePage != null)
                {
                    this.m_MissionWelveTraDetailCertificatePage = null;
                }

                this.m_MissionWelveTraDetailCertificatePage = new MissionWelveTraDetailCertificatePage(certificateMissionWelveTraModel);
                // Each opened page gets its own subscription, which forwards its WelveTra data
                // through this view model's EvtGoWelveTraData.
                this.m_MissionWelveTraDetailCertificatePage.EvtGoWelveTraData += M_MissionWelveTraDetailCertificatePage_EvtGoWelveTraData;
                this.m_MissionWelveTraDetailCertificatePage.HeaderTitle = this.m_page.Title;
                this.m_page.Navigation.PushModalAsync(this.m_MissionWelveTraDetailCertificatePage, false);
                this.EvtIsLoading?.Invoke(this, false);

            }
            catch (Exception err)
            {
                Network.ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes the detail page through as the sender.
        /// </summary>
        private void M_MissionWelveTraDetailCertificatePage_EvtGoWelveTraData(object sender, CertificateMissionWelveTra e)
        {
            EvtGoWelveTraData?.Invoke(sender, e);
        }
        #endregion
    }
}
