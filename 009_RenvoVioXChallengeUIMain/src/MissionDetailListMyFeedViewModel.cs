/*
 * A view model for the user's own mission feed. On construction it sends the caller's HttpContent
 * to the charged-challenge mission-info API, turns the reply into
 * ContextChargedMissionInfoAPIModel, fills in dashboard text and sizes each feed item. Results
 * reach the owning view only through events: EvtSetMissionFeed carries the built grid, and
 * EvtCloseLoading and EvtIsLoading drive the loading indicator. Tapping a feed item pushes a modal
 * certificate detail page onto the Page given at construction. For WelveTra items, that page's
 * EvtGoWelveTraData is relayed upward. Because the request is awaited inside an async void call,
 * events raised after it returns reach only handlers attached by then.
 */
using System;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Network;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Mission;
using System.ComponentModel;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Exposes PropertyChanged for binding and uses the Page passed in for its title, alerts and
    /// modal navigation, so that page must be set before any feed item is tapped.
    /// </summary>
    public class MissionDetailListMyFeedViewModel : INotifyPropertyChanged
    {
        #region Property
        /// <summary>
        /// Path segment passed as the last string argument of HttpRequestAPI in GetMissionFeed.
        /// </summary>
        private const string URL_GET_CHARGEDCHALLEGE_PATH = "ChargedChallenge";
        /// <summary>
        /// API name passed as the first argument of HttpRequestAPI in GetMissionFeed.
        /// </summary>
        private const string URL_GET_CHARGED_MISSIONINFO = "GetChargedMissionInfo";

        /// <summary>
        /// Supplies the detail pages' HeaderTitle, the error alert in GetMissionFeed and the
        /// Navigation used to push modal pages.
        /// </summary>
        private Page m_page;

        /// <summary>
        /// 미션 캘린더 디테일 data
        /// </summary>
        public ChargedMissionInfoAPIModel ContextChargedMissionInfoAPIModel;

        /// <summary>
        /// 미션 랜딩 lack data
        /// </summary>
        private MissionDetailLandingData m_missionDetailLandingData;

        //---------------------------
        private MissionDetailCertificatePage m_MissionDetailCertificatePage;

        /// <summary>
        /// Replaced by a new page on every WelveTra tap; the field holds only the most recent one.
        /// </summary>
        private MissionWelveTraDetailCertificatePage m_MissionWelveTraDetailCertificatePage;

        /// <summary>
        /// Feed 한줄 가로 갯수
        /// </summary>
        private const int FEED_COUNT = 3;

        /// <summary>
        /// 미션 성공/실패 Feed TO-BE 정체상 높이
        /// </summary>
        private const float FEED_WELVETRA_HEIGHT = 94;

        /// <summary>
        /// Value changed
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Value changed
        /// </summary>
        /// <param name="propertyName"></param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first keeps a handler removed between the null check
            // and the call from causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised with a null sender from the main-thread error paths in GetMissionFeed, and with
        /// this as sender from SetData.
        /// </summary>
        public event EventHandler EvtCloseLoading;

        /// <summary>
        /// Set Mission Record - Feed
        /// </summary>
        public event EventHandler<GridClickableView> EvtSetMissionFeed;

        /// <summary>
        /// 로딩 보임/숨김
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;

        /// <summary>
        /// 인바디 퀵뷰어 처리를 위한 이벤트
        /// 전문가브라우저에서는 해당 이벤트를 처리하지 못해서 퀵뷰어가 동작하지 않기 때문에
        /// 해당 이벤트를 상위 클래스로 전달해준다.
        /// </summary>
        public event EventHandler<CertificateMissionWelveTra> EvtGoWelveTraData;
        #endregion
        //---------------------------
        #region Construct
        /// <summary>
        /// View Model 초기화
        /// </summary>
        /// <param name="page">페이지, 네비게이션을 위한 용도</param>
        /// <param name="missionDetailLandingData">미션 랜딩 데이터</param>
        /// <param name="httpContent">미션 정보 요청 데이터</param>
        public MissionDetailListMyFeedViewModel(Page page, MissionDetailLandingData missionDetailLandingData, HttpContent httpContent)
        {
            // Anything thrown while starting the request is logged rather than rethrown. Failures
            // after the await are handled inside GetMissionFeed itself, because an async void call
            // cannot pass them back here.
            try
            {
                m_page = page;
                m_missionDetailLandingData = missionDetailLandingData;

                GetMissionFeed(httpContent);
            }
            catch (Exception e)
            {
                // Failures are reported to ServerLog only, so a broken construction still yields
                // an instance, with no model and no feed.
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }
        #endregion
        //---------------------------
        #region Method
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Each read of this property creates a new Command bound to OpenBrowser.
        /// </summary>
        public ICommand TapCommand
        {
            get { return new Command<string>(OpenBrowser); }
        }

        /// <summary>
        /// A null or malformed url makes the Uri constructor throw; the empty catch swallows it, so
        /// nothing opens and nothing is logged.
        /// </summary>
        private void OpenBrowser(string url)
        {
            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch { }
        }

        /// <summary>
        /// 피드 아이템 클릭 시 처리
        /// </summary>
        private void ClickedGridItem(object item)
        {
            try
            {
                // A null item passes the cast and is skipped by the check below. An object of
                // another type throws InvalidCastException, which the catch logs.
                CertificateMission itemData = (CertificateMission)item;
                if (itemData != null)
                {
                    // Loading is shown before the page is built; GoMissionDetailListPage hides it
                    // again after it starts the modal push.
                    EvtIsLoading?.Invoke(this, true);
                    // Page creation and navigation are queued to the UI thread, because this
                    // handler can run before the loading indicator is drawn.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        GoMissionDetailListPage(itemData);
                    });
                }
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 피드 아이템 클릭 시 처리
        /// </summary>
        private void ClickedGridWelveTraItem(object item)
        {
            try
            {
                // Same cast rules as ClickedGridItem, but for the WelveTra item type, whose detail
                // page differs.
                CertificateMissionWelveTra itemData = (CertificateMissionWelveTra)item;
                if (itemData != null)
                {
                    EvtIsLoading?.Invoke(this, true);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        GoMissionWelveTraDetailListPage(itemData);
                    });
                }
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see its exceptions; every failure is
        /// caught here and turned into closing the loading indicator.
        /// </summary>
        public async void GetMissionFeed(HttpContent httpContent)
        {
            try
            {
                IsBusy = true;

                // Sends httpContent to GetChargedMissionInfo under the ChargedChallenge path, with
                // 10000 as the last argument.
                ResponseCode responseCode = await new Network().HttpRequestAPI(URL_GET_CHARGED_MISSIONINFO, httpContent, URL_GET_CHARGEDCHALLEGE_PATH, 10000d);

                if (responseCode.IsSuccess)
                {
                    // Data is serialized back to JSON and then deserialized as
                    // ChargedMissionInfoAPIModel. This round trip converts whatever object the
                    // generic response holds into the typed model.
                    String strJson = JsonConvert.SerializeObject(responseCode.Data);
                    ContextChargedMissionInfoAPIModel = (ChargedMissionInfoAPIModel)JsonConvert.DeserializeObject(strJson, typeof(ChargedMissionInfoAPIModel));

                    // 데이터 바인딩
                    SetData();
                }
                else
                {
                    //오류
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // On a failed response the loader is closed and the server's ErrorMsg is
                        // shown, with a button labelled from a resource string. SetData is not
                        // called, so no feed is built.
                        EvtCloseLoading?.Invoke(null, null);
                        m_page.DisplayAlert("", responseCode.ErrorMsg, AppResources.common_string_1);
                    });
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from deserialization or SetData, closes the loader
                // on the UI thread before it is logged.
                Device.BeginInvokeOnMainThread(() =>
                {
                    EvtCloseLoading?.Invoke(null, null);
                });
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// 데이터 바인딩
        /// </summary>
        public void SetData()
        {
            // Public, so it can be called again to rebuild the text and grid from the current
            // model. Each call raises EvtSetMissionFeed again.
            try
            {
                // With no model, every step is skipped except the final EvtSetMissionFeed call
                // with null.
                if (ContextChargedMissionInfoAPIModel != null)
                {
                    //리소스 문자가 없는 값을 텍스트로 변경
                    if (ContextChargedMissionInfoAPIModel.CertificateDashBoard != null)
                    {
                        // These stay empty when TotalCount is 0, so the success text shows nothing
                        // for a mission with no attempts.
                        string successCountText = "";
                        string averageText = "";

                        // Only WelveTra and Selfie missions show the success ratio as a percent
                        // ahead of the count. Other categories show just the count text and use a
                        // different average resource.
                        if (m_missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.WelveTra
                            || m_missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.Selfie)
                        {
                            if (ContextChargedMissionInfoAPIModel.CertificateDashBoard.TotalCount > 0)
                            {
                                // Example: SuccessRatio 66.666, SuccessCount 2 and TotalCount 3
                                // give "66.7%" followed by the resource text with #COUNT#=2 and
                                // #TOTAL#=3 in parentheses. The "0.#" format rounds to one decimal
                                // and drops a trailing ".0", so 50 prints as "50".
                                successCountText = ContextChargedMissionInfoAPIModel.CertificateDashBoard.SuccessRatio.ToString("0.#") + "%" + " (" + AppResources.challenge_mission_detaillist_10.Replace("#COUNT#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.SuccessCount.ToString("0.#")).Replace("#TOTAL#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.TotalCount.ToString("0.#")) + ")";
                            }

                            String ratio = ContextChargedMissionInfoAPIModel.CertificateDashBoard.AverageRatio.ToString("0.#") + "%";
                            // WelveTra and Selfie use resource 29 for the average line, with
                            // #COUNT# replaced by AverageCount.
                            averageText = AppResources.challenge_mission_detaillist_29.Replace("#COUNT#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.AverageCount.ToString("0.#"));
                        }
                        else
                        {
                            if (ContextChargedMissionInfoAPIModel.CertificateDashBoard.TotalCount > 0)
                            {
                                successCountText = AppResources.challenge_mission_detaillist_10.Replace("#COUNT#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.SuccessCount.ToString("0.#")).Replace("#TOTAL#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.TotalCount.ToString("0.#"));
                            }

                            // All other categories use resource 11 for the average line, again
                            // substituting AverageCount.
                            averageText = AppResources.challenge_mission_detaillist_11.Replace("#COUNT#", ContextChargedMissionInfoAPIModel.CertificateDashBoard.AverageCount.ToString("0.#"));
                        }

                        // The texts are written back onto the dashboard object so the view can
                        // bind to them directly.
                        ContextChargedMissionInfoAPIModel.CertificateDashBoard.SuccessCountText = successCountText;
                        ContextChargedMissionInfoAPIModel.CertificateDashBoard.AverageText = averageText;
                    }

                    //미션 방법 바인딩 임시조치
                    if (ContextChargedMissionInfoAPIModel.CertificateInfo != null)
                    {
                        string url = ContextChargedMissionInfoAPIModel.CertificateInfo.LinkUrl;
                        // The link is always cleared, whatever the server sent. The link read
                        // above is not used.
                        ContextChargedMissionInfoAPIModel.CertificateInfo.LinkUrl = "";
                    }

                    //Feed 바인딩
                    float feedWidth = (ClsInterfaceSettings.getInstance().DisplayWidth - 32) / FEED_COUNT;
                    // 32 is subtracted from the display width before sizing. For a DisplayWidth of
                    // 392, feedWidthLarge is 360 and feedWidth, computed above, is 120.
                    float feedWidthLarge = ClsInterfaceSettings.getInstance().DisplayWidth - 32;
                    // WelveTra feeds lay out one item per row at a fixed height of 94. Other feeds
                    // lay out FEED_COUNT square cells per row.
                    if (m_missionDetailLandingData.MissionCategoryCode == ChargedMissionCategoryCode.WelveTra)
                    {
                        //인바디 미션   
                        if (ContextChargedMissionInfoAPIModel.MissionFeedWelveTra != null)
                        {
                            //Feed Size 조정(FEED_COUNT 작은거에 맞춤)
                            foreach (var cmi in ContextChargedMissionInfoAPIModel.MissionFeedWelveTra)
                            {
                                // Width is a third of the row while height is the fixed 94; the
                                // large size is a square as wide as the row.
                                cmi.FeedWidth = feedWidth;
                                cmi.FeedHeight = FEED_WELVETRA_HEIGHT;
                                cmi.FeedWidthLarge = feedWidthLarge;
                                cmi.FeedHeightLarge = feedWidthLarge;
                            }

                            // Built with one column and the fixed WelveTra row height. Taps go to
                            // ClickedGridWelveTraItem with the tapped item.
                            GridClickableView missionFeed = new GridClickableView(typeof(MissionWelveTraDetailListFeedItemView), 1, FEED_WELVETRA_HEIGHT)
                            {
                                ItemsSource = ContextChargedMissionInfoAPIModel.MissionFeedWelveTra,
                                Command = new Command(ClickedGridWelveTraItem),
                                Margin = new Thickness(4, 4, 4, 4)
                            };

                            // Hands the finished grid to the view, which is expected to place it
                            // and close the loader.
                            EvtSetMissionFeed?.Invoke(this, missionFeed);
                        }
                        else
                        {
                            // With no WelveTra feed list, no grid is sent and the loader is closed
                            // instead.
                            EvtCloseLoading?.Invoke(this, null);
                        }
                    }
                    else
                    {
                        //인바디 미션 이외   
                        if (ContextChargedMissionInfoAPIModel.MissionFeed != null)
                        {
                            //Feed Size 조정(FEED_COUNT에 맞춤)
                            foreach (var cmm in ContextChargedMissionInfoAPIModel.MissionFeed)
                            {
                                // Square cells: height equals width. For the 392 example above,
                                // each cell is 120 by 120.
                                cmm.FeedWidth = feedWidth;
                                cmm.FeedHeight = feedWidth;
                                cmm.FeedWidthLarge = feedWidthLarge;
                                cmm.FeedHeightLarge = feedWidthLarge;
                            }

                            // Three columns per row, with the row height equal to the cell width
                            // so rows stay square.
                            GridClickableView missionFeed = new GridClickableView(typeof(MissionDetailListFeedItemView), FEED_COUNT, feedWidth)
                            {
                                ItemsSource = ContextChargedMissionInfoAPIModel.MissionFeed,
                                Command = new Command(ClickedGridItem),
                                Margin = new Thickness(4, 4, 4, 4)
                            };

                            EvtSetMissionFeed?.Invoke(this, missionFeed);
                        }
                        else
                        {
                            EvtCloseLoading?.Invoke(this, null);
                        }
                    }
                }

                // Reached on every path that does not throw, including after a grid has been sent,
                // so subscribers receive a second call with null and must accept a null grid.
                EvtSetMissionFeed?.Invoke(this, null);
            }
            catch (Exception e)
            {
                // Closes the loader with this as sender; no EvtSetMissionFeed call follows on this
                // path.
                EvtCloseLoading?.Invoke(this, null);
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Certificate 미션 상세 퀵뷰어 페이지로 이동
        /// </summary>
        /// <param name="certificateMissionModel">certificateMissionModel</param>
        private void GoMissionDetailListPage(CertificateMission certificateMissionModel)
        {
            try
            {
                // The previous page reference is simply dropped; every tap creates a fresh detail
                // page for the tapped item.
                if (m_MissionDetailCertificatePage != null) m_MissionDetailCertificatePage = null;
                m_MissionDetailCertificatePage = new MissionDetailCertificatePage(certificateMissionModel);

                m_MissionDetailCertificatePage.HeaderTitle = m_page.Title;
                // The modal push runs without animation and is not awaited, so loading is hidden
                // as soon as the push has started.
                m_page.Navigation.PushModalAsync(m_MissionDetailCertificatePage, false);

                EvtIsLoading?.Invoke(this, false);
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// WelveTra Certificate 미션 상세 퀵뷰어 페이지로 이동
        /// </summary>
        /// <param name="certificateMissionWelveTraModel">certificateMissionWelveTraModel</param>
        private void GoMissionWelveTraDetailListPage(CertificateMissionWelveTra certificateMissionWelveTraModel)
        {
            try
            {
                if (m_MissionWelveTraDetailCertificatePage != null) m_MissionWelveTraDetailCertificatePage = null;

                m_MissionWelveTraDetailCertificatePage = new MissionWelveTraDetailCertificatePage(certificateMissionWelveTraModel);
                // The handler passes the detail page's WelveTra event up to this class's
                // subscribers, per the comment on EvtGoWelveTraData. A new page and subscription
                // are made on each tap.
                m_MissionWelveTraDetailCertificatePage.EvtGoWelveTraData += M_MissionWelveTraDetailCertificatePage_EvtGoWelveTraData;

                // The detail page shows the same title as the page that owns this view model.
                m_MissionWelveTraDetailCertificatePage.HeaderTitle = m_page.Title;
                m_page.Navigation.PushModalAsync(m_MissionWelveTraDetailCertificatePage, false);
                EvtIsLoading?.Invoke(this, false);
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }

        /// <summary>
        /// Passes on the detail page as sender, not this view model, together with the tapped
        /// WelveTra record.
        /// </summary>
        private void M_MissionWelveTraDetailCertificatePage_EvtGoWelveTraData(object sender, CertificateMissionWelveTra e)
        {
            EvtGoWelveTraData?.Invoke(sender, e);
        }

        #endregion
    }
}
