/*
 * Shows one badge's image, name, gain method and gain summary in either a browsable list mode or a
 * single-badge mode, chosen by the constructor. The list constructor stores a list and a start
 * index, and OnAppearing renders it through SetListData; the left and right buttons move the
 * index, and SetPrevNextButton disables each button at its end. The single-badge constructors set
 * m_bSingleBadge and render through SetSingleData, starting either from a given list at its last
 * item or from one badge fetched by GetBadgeList. Both render methods copy the shown badge into
 * the m_str fields, which ShareSNS_Clicked reads to build the shared image.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.UI;

using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Challenge.UI.Badge
{
    public partial class BadgeDetailPage : ContentPage , IDisposable
    {
        #region - Member Variables

        /// <summary>
        /// Badges that can be shown, indexed by m_nBadgePosition. In list mode the button handlers
        /// clamp the index to 0..Count-1, while in single mode the back button walks it down to 0.
        /// </summary>
        private List<BadgeListModel> m_listBadge;
        private int m_nBadgePosition;
        /// <summary>
        /// Chooses between SetSingleData and SetListData for rendering, and between raising
        /// evtClose and popping the modal on back.
        /// </summary>
        private bool m_bSingleBadge = false;
        /// <summary>
        /// True when the profile's CUID differs from the current user's; SetListData then keeps the
        /// share button hidden even for gained badges.
        /// </summary>
        private bool m_bOtherChallenger = false;

        /// <summary>
        /// Snapshot of the last rendered badge, read by ShareSNS_Clicked to build the share bitmap.
        /// </summary>
        private string m_strBadgeName;
        private string m_strGainDate;
        private string m_strGainCount;
        private string m_strGainMethod;

        public string PageGUBUN { get; set; }
        /// <summary>
        /// Image URL used for sharing: the gained (_L) image, or the _GL image when SetListData
        /// renders a badge that has not been gained.
        /// </summary>
        private string m_strBadgeImageNamge_L = "";

        #endregion

        #region - Constructor, Destructor

        public BadgeDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// List-mode constructor; the badge at badgePosition is rendered in OnAppearing, not here.
        /// Setting imgDefault's BindingContext to imgBadge makes bindings on imgDefault resolve
        /// against the badge image view.
        /// </summary>
        public BadgeDetailPage(List<BadgeListModel> listBadge, int badgePosition, ClsChallengeProfile clsChallengeProfile)
        {
            InitializeComponent();
            Initialize();

            if (ClsInterfaceSettings.getInstance().CUID != clsChallengeProfile.CUID)
            {
                // 타인 챌린저인 경우
                m_bOtherChallenger = true;
                btnShareSNS.IsVisible = false;
            }
            else
            {
                // 본 챌린저인 경우
                m_bOtherChallenger = false;
            }

            m_listBadge = listBadge;
            m_nBadgePosition = badgePosition;
            imgDefault.BindingContext = imgBadge;
        }

        /// <summary>
        /// Single-badge constructor for a ready list: it starts at the last item, and the back
        /// button then steps through earlier items until index 0 raises evtClose.
        /// </summary>
        public BadgeDetailPage(List<BadgeListModel> listBadge, bool bShare)
        {
            InitializeComponent();
            Initialize();

            m_bSingleBadge = true;
            btnShareSNS.IsVisible = bShare;
            gridChangeBadge.IsVisible = false;

            m_listBadge = listBadge;
            m_nBadgePosition = m_listBadge.Count - 1;
            imgDefault.IsVisible = false;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The disposedValue guard makes repeated calls do nothing; the disposing flag is not
        /// consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(this.gridMainView);

                if (m_listBadge != null)
                {
                    m_listBadge.Clear();
                }
                m_listBadge = null;
            }

        }

        private bool disposedValue = false;
        #endregion


        /// <summary>
        /// GetBadgeList is started without await, so the page can appear while m_listBadge is still
        /// null; OnAppearing skips rendering in that case, and GetBadgeList renders once the
        /// response arrives.
        /// </summary>
        public BadgeDetailPage(ChallengeLandingModel challengeLandingModel)
        {
            InitializeComponent();
            Initialize();

            m_bSingleBadge = true;
            btnShareSNS.IsVisible = false;
            gridChangeBadge.IsVisible = false;
            imgDefault.IsVisible = false;

            // The landing names one badge; it is loaded here and shown once it arrives.
            GetBadgeList(new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string,string>("CUID", challengeLandingModel.strCUID),
                new KeyValuePair<string,string>("BadgeID", challengeLandingModel.strBadgeID),
                new KeyValuePair<string,string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string,string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string,string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string,string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string,string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string,string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            }));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Forces a full collection of every generation each time the page leaves the screen.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Posts the form to "GetNewBadge" under "challenge_v3". On success it replaces m_listBadge
        /// with a one-item list at index 0 and renders it; on failure nothing changes.
        /// </summary>
        public async Task GetBadgeList(HttpContent httpContent)
        {
            ResponseCode responseCode = await new RenvoVio.X.Base.Network.Network().HttpRequestAPI("GetNewBadge", httpContent, "challenge_v3", 10000d);
            if (responseCode.IsSuccess)
            {
                // Serializing Data and then deserializing it converts whatever object Data holds
                // into a BadgeListModel by matching JSON property names.
                BadgeListModel badgeListModel = (BadgeListModel)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(responseCode.Data), typeof(BadgeListModel));

                m_listBadge = new List<BadgeListModel>();
                m_listBadge.Add(badgeListModel);
                m_nBadgePosition = m_listBadge.Count - 1;

                SetSingleData(m_listBadge[m_nBadgePosition]);
            }
        }

        private void Initialize()
        {
            // Only on iOS does the badge-count layout get a corner radius of 16.
            if (Device.RuntimePlatform == Device.iOS)
            {
                layoutBadgeCount.CornerRadius = (float)16.0;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // List mode re-renders the current index and refreshes the buttons every time the page
            // appears; single mode renders only when the list exists.
            if (!m_bSingleBadge)
            {
                SetListData(m_listBadge[m_nBadgePosition]);
                SetPrevNextButton();
            }
            else
            {
                if (m_listBadge != null)
                {
                    SetSingleData(m_listBadge[m_nBadgePosition]);
                }
            }
        }

        /// <summary>
        /// For example, with 3 badges, index 0 disables left and index 2 disables right; a one-item
        /// list disables both.
        /// </summary>
        private void SetPrevNextButton()
        {
            if (m_nBadgePosition == 0)
            {
                btnLeft.IsEnabled = false;
                imgPrev.Source = ImageResources.ImageResourceSource("btnBadgePrev_Disable.png");
            }
            else
            {
                btnLeft.IsEnabled = true;
                imgPrev.Source = ImageResources.ImageResourceSource("btnBadgePrev.png");
            }

            if (m_nBadgePosition == m_listBadge.Count - 1)
            {
                btnRight.IsEnabled = false;
                imgNext.Source = ImageResources.ImageResourceSource("btnBadgeNext_Disable.png");
            }
            else
            {
                btnRight.IsEnabled = true;
                imgNext.Source = ImageResources.ImageResourceSource("btnBadgeNext.png");
            }
        }

        private void SetSingleData(BadgeListModel data)
        {
            // Always shows the gained image and the fixed challenge_badge_detail_1 text, whatever
            // GainCount holds. TimeSpan(10,0,0,0) caches the image for 10 days, and System.Uri
            // throws if the URL is not absolute.
            imgBadge.Source = new UriImageSource {Uri = new System.Uri(data.BadgeImageNamge_L), CachingEnabled = true, CacheValidity = new System.TimeSpan (10, 0, 0,0)} ;
            lblBadge.Text = AppResources.challenge_badge_detail_1;

            lblTitle.Text = data.BadgeNameKor;
            lblSubTitle.Text = data.GainMethod;

            m_strBadgeImageNamge_L = data.BadgeImageNamge_L;
            m_strBadgeName = data.BadgeNameKor;
            m_strGainCount = data.GainCount;
            m_strGainDate = data.GainDate;
            m_strGainMethod = data.GainMethod;
        }

        private void SetListData(BadgeListModel data)
        {
            // 기본값은 획득 못했을 때
            string strDetailTitle = AppResources.challenge_badge_detail_3;
            layoutBadgeCount.IsVisible = false;

            // GainCount is compared as a string: "0" means not gained, "1" means a single gain,
            // and any other value adds the xN count.
            if (data.GainCount != "0")
            {
                if (!m_bOtherChallenger)
                {
                    btnShareSNS.IsVisible = true;
                }

                imgBadge.Source = new UriImageSource { Uri = new System.Uri(data.BadgeImageNamge_L) , CachingEnabled = true, CacheValidity = new System.TimeSpan (10, 0, 0,0)};
                // DateTime.Parse uses the current culture and throws if GainDate cannot be parsed;
                // the output is a two-digit year, month and day joined by dots.
                var gainDate = DateTime.Parse(data.GainDate).ToString("yy.MM.dd");

                if (data.GainCount != "1")
                {
                    layoutBadgeCount.IsVisible = true;
                    lblBadgeCount.Text = "x" + data.GainCount;
                    // For example, GainCount "3" shows "x3" and sets #COUNT# to 2. A non-numeric
                    // value leaves TryParse at 0, which gives -1.
                    int gainCount = 0;
                    int.TryParse(data.GainCount, out gainCount);
                    gainCount--;
                    strDetailTitle = AppResources.challenge_badge_detail_4.Replace("#DATE#", gainDate).Replace("#COUNT#", gainCount.ToString());
                }
                else
                {
                    strDetailTitle = AppResources.challenge_badge_detail_5.Replace("#DATE#", gainDate);
                }
            }
            else
            {
                btnShareSNS.IsVisible = false;
                // For a badge that has not been gained, the _GL image is shown and the default
                // challenge_badge_detail_3 text stays.
                imgBadge.Source = new UriImageSource { Uri = new System.Uri(data.BadgeImageNamge_GL) , CachingEnabled = true, CacheValidity = new System.TimeSpan (10, 0, 0,0)};
            }

            lblBadge.Text = strDetailTitle;
            lblTitle.Text = data.BadgeNameKor;
            lblSubTitle.Text = data.GainMethod;

            // The share image follows the same gained or not-gained choice as the displayed image.
            if (data.GainCount != "0")
            {
                m_strBadgeImageNamge_L = data.BadgeImageNamge_L;
            }
            else
            {
                m_strBadgeImageNamge_L = data.BadgeImageNamge_GL;
            }
            m_strBadgeName = data.BadgeNameKor;
            m_strGainCount = data.GainCount;
            m_strGainDate = data.GainDate;
            m_strGainMethod = data.GainMethod;
        }

        /// <summary>
        /// In list mode this closes the modal without animation. In single mode it steps to the
        /// previous badge, and at index 0 it raises evtClose, leaving the close to the subscriber.
        /// Before GetBadgeList completes the index is still 0, so back closes at that point too.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (!m_bSingleBadge)
            {
                Navigation.PopModalAsync(false);
            }
            else
            {
                if (m_nBadgePosition == 0)
                {
                    this.evtClose?.Invoke(sender, e);
                    return;
                }

                SetSingleData(m_listBadge[--m_nBadgePosition]);
            }
        }

        /// <summary>
        /// Decrements with a clamp at 0, then refreshes the buttons and renders.
        /// </summary>
        private void btnLeft_Clicked(object sender, EventArgs e)
        {
            m_nBadgePosition--;
            if (m_nBadgePosition < 0)
            {
                m_nBadgePosition = 0;
            }

            SetPrevNextButton();
            SetListData(m_listBadge[m_nBadgePosition]);
        }

        /// <summary>
        /// Increments with a clamp at Count - 1, then refreshes the buttons and renders.
        /// </summary>
        private void btnRight_Clicked(object sender, EventArgs e)
        {
            m_nBadgePosition++;
            if (m_nBadgePosition > m_listBadge.Count - 1)
            {
                m_nBadgePosition = m_listBadge.Count - 1;
            }

            SetPrevNextButton();
            SetListData(m_listBadge[m_nBadgePosition]);
        }

        private void GoBadgeList_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets the platform IShare from DependencyService, renders the snapshot fields into a
        /// bitmap through ClsBadge, and passes the bytes with empty strings. Any exception,
        /// including one from a null share service, is shown as an alert containing the full
        /// exception text.
        /// </summary>
        private void ShareSNS_Clicked(object sender, EventArgs e)
        {
            try
            {
                RenvoVio.X.Base.UI.Shared.IShare share = DependencyService.Get<RenvoVio.X.Base.UI.Shared.IShare>();
                byte[] bitByte = (new ClsBadge(m_strBadgeImageNamge_L, m_strGainDate, m_strBadgeName, m_strGainMethod, m_strGainCount, true, 720)).CreateBitmap();
                share.Show("", "", bitByte);
            }
            catch (Exception ex)
            {
                DisplayAlert("", ex.ToString(), AppResources.common_string_1);
            }
        }

        /// <summary>
        /// Raised only by BackButton_Clicked, in single-badge mode at index 0.
        /// </summary>
        public event EventHandler evtClose;
    }
}
