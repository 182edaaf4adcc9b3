/*
 * Loads and shows one challenger's badges. The constructor packs the challenger's CUID, the server
 * language, the country code and the app and device details into form-encoded content and hands it
 * to ChallengerBadgePageViewModel. The view model answers through EvtRefreshBadgeList, whose
 * handler rebuilds the grid or shows the empty panel. A badge tap pushes a BadgeDetailPage modally
 * over the same list, and that page's close event disposes and pops it. Dispose unhooks the view
 * model and marks the page, so any later answer is ignored.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;

using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Badge
{
    /// <summary>
    /// Every badge of one challenger, four to a row. The list comes from GetBadgeTotalList for the
    /// challenger's CUID; a tap opens BadgeDetailPage on that badge. Back raises evtClose.
    /// </summary>
    public partial class ChallengerBadgePage : ContentPage, IDisposable
    {
        private ClsChallengeProfile m_ChallengeProfile;
        private ChallengerBadgePageViewModel m_ViewModel;
        private List<BadgeListModel> m_listBadge = new List<BadgeListModel>();
        private BadgeDetailPage m_BadgeDetailPage;
        private bool disposedValue = false;

        public event EventHandler evtClose;

        public ChallengerBadgePage(ClsChallengeProfile clsChallengeProfile)
        {
            InitializeComponent();

            m_ChallengeProfile = clsChallengeProfile;

            ClsVariableSettings settings = ClsInterfaceSettings.getInstance();
            HttpContent httpContent = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string,string>("CUID", clsChallengeProfile.CUID),
                new KeyValuePair<string,string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string,string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string,string>("AppType", settings.AppType),
                new KeyValuePair<string,string>("AppVersion", settings.AppVersion),
                new KeyValuePair<string,string>("OSVersion", settings.OSVersion),
                new KeyValuePair<string,string>("PhoneModel", settings.PhoneModel)
            });

            m_ViewModel = new ChallengerBadgePageViewModel(httpContent);
            m_ViewModel.EvtRefreshBadgeList += ViewModel_EvtRefreshBadgeList;
        }

        private void ViewModel_EvtRefreshBadgeList(object sender, List<BadgeListModel> listBadge)
        {
            // The loading overlay is hidden before the disposed check, so it goes away even for an
            // answer that arrives after Dispose.
            overlay.IsVisible = false;
            if (disposedValue)
            {
                return;
            }

            // A null list is treated as empty, so the no-badge panel shows and Count is never read
            // on null.
            m_listBadge = listBadge ?? new List<BadgeListModel>();
            // Clearing first makes each refresh replace the previous grid instead of adding a
            // second one.
            gridBadgeView.Children.Clear();

            if (m_listBadge.Count > 0)
            {
                // Each badge becomes a BadgeListItemView in a four-column clickable grid, and a
                // tap passes that badge to ClickedGridItem.
                GridClickableView gridClickableView = new GridClickableView(typeof(BadgeListItemView), 4, 90)
                {
                    ItemsSource = m_listBadge,
                    Command = new Command(ClickedGridItem)
                };
                gridClickableView.Margin = new Thickness(16, 20, 16, 4);
                gridBadgeView.Children.Add(gridClickableView);

                gridBadgeView.IsVisible = true;
                pnlNoBadge.IsVisible = false;
            }
            else
            {
                gridBadgeView.IsVisible = false;
                pnlNoBadge.IsVisible = true;
            }
        }

        private void ClickedGridItem(object item)
        {
            // The tapped item is looked up in the list from the last refresh. Anything that is not
            // one of its BadgeListModel entries gives -1 and is ignored.
            int selectedIndex = m_listBadge.IndexOf(item as BadgeListModel);
            if (selectedIndex < 0)
            {
                return;
            }

            // The detail page gets the whole list and the start index. It is kept in a field so
            // its close handler can dispose it.
            m_BadgeDetailPage = new BadgeDetailPage(m_listBadge, selectedIndex, m_ChallengeProfile);
            m_BadgeDetailPage.evtClose += BadgeDetailPage_EvtClose;
            Navigation.PushModalAsync(m_BadgeDetailPage, false);
        }

        private void BadgeDetailPage_EvtClose(object sender, EventArgs e)
        {
            // The page is disposed before the pop, and the field is cleared so a second close
            // cannot reach the old page.
            m_BadgeDetailPage?.Dispose();
            m_BadgeDetailPage = null;
            Navigation.PopModalAsync(false);
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // A host that subscribes to evtClose does the closing. Without a subscriber, the page
            // pops itself from the modal stack.
            if (evtClose != null)
            {
                evtClose.Invoke(sender, e);
            }
            else
            {
                Navigation.PopModalAsync(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // This is set first, so a repeated Dispose does nothing and
                // ViewModel_EvtRefreshBadgeList stops at its check.
                disposedValue = true;

                if (m_ViewModel != null)
                {
                    m_ViewModel.EvtRefreshBadgeList -= ViewModel_EvtRefreshBadgeList;
                }
                m_ViewModel = null;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(this.gridMainView);
            }
        }
    }
}
