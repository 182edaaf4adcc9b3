/*
 * Shows the mission library as a growing list of cards, loaded page by page, and lets the user add
 * a library mission to their own missions through a modal AddMyMissionPage. InitData builds a
 * form-encoded request for page 1 and assigns it to the view model's HttpPostContent, which starts
 * the fetch. When the view model raises PropertyChanged for MissionLibraryListView, the page
 * builds cards for the newly loaded items. The "more" button raises m_nPageNo and sends the next
 * request the same way. m_nPageNo is shared with SetMissionCardList, which assumes each page added
 * five items when it computes where new cards begin. Closing is left to the owner through evtClose
 * or evtAdd.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MissionLibraryPage : ContentPage, IDisposable
    {
        private MissionLibraryPageViewModel missionLibraryPageViewModel;
        /// <summary>
        /// The last page number requested. Together with the five-items-per-page assumption in
        /// SetMissionCardList, it decides which items are new.
        /// </summary>
        private int m_nPageNo;
        /// <summary>
        /// The modal currently shown, if any. Its close and completion handlers read it, and
        /// View_EvtClose and Dispose clear it.
        /// </summary>
        private AddMyMissionPage m_AddMyMissionPage;
        public ClsChallengeProfile Profile { get; set; }
        /// <summary>
        /// Set after a mission has been added. It makes the back button raise evtAdd instead of
        /// evtClose.
        /// </summary>
        private bool m_bIsAdded;

        /// <summary>
        /// Both events are raised only by the back button, and the owner decides how to close the
        /// page.
        /// </summary>
        public event EventHandler evtClose;
        public event EventHandler evtAdd;
        /**
   * 생성자
   * @return void
   */
        public MissionLibraryPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to pnlBaseHelperView, which comes
            // from the XAML.
            InitData();
        }

        /// <summary>
        ///  OnAppearing
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // One second after the page leaves the screen, a full garbage collection is forced.
            // Returning false stops the timer after that single run.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);
                return false;
            });

        }

        // 데이터 초기화
        private void InitData()
        {
            m_nPageNo = 1;
            // Request body for page 1. It takes the identity and device fields from the settings
            // singleton.
            FormUrlEncodedContent content = new FormUrlEncodedContent(new[]
            {
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("PageNo", m_nPageNo.ToString()),
                    new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });
            missionLibraryPageViewModel = new MissionLibraryPageViewModel(this);
            // Subscribed before HttpPostContent is assigned, because that setter starts the fetch
            // whose completion is reported through this event.
            missionLibraryPageViewModel.PropertyChanged += MissionLibraryPageViewModel_PropertyChanged;
            missionLibraryPageViewModel.HttpPostContent = content;

            // Gives the XAML bindings the view model, including IsVisibleHelperView for the guide
            // view.
            BindingContext = missionLibraryPageViewModel;

            pnlBaseHelperView.HelperTitle = AppResources.challenge_mission_missionlibrary_2;
            pnlBaseHelperView.HelperMent = AppResources.challenge_mission_missionlibrary_3;

        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Once a mission has been added, the owner is told through evtAdd so it can react to
            // the change, and evtClose is not raised.
            if (m_bIsAdded)
            {
                evtAdd.Invoke(sender, e);
                return;
            }
            evtClose.Invoke(sender, e);
        }

        // 가이드 뷰 Close
        private void BaseHelper_evtClose(object sender, EventArgs e)
        {
            // Storing "1" keeps the guide hidden on later visits, because the view model's
            // constructor reads this setting.
            RenvoVio.X.Base.Interface.Settings.GeneralSettingsHiddenHelperMissionLibrary = "1";
            missionLibraryPageViewModel.IsVisibleHelperView = false;
        }


        private void AddMyMission_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is the model given to it in SetMissionCard.
            MissionLibraryModel missionLibraryModel = (MissionLibraryModel)((BindableObject)sender).BindingContext;
            // A mission that is already the user's own does nothing. Its button shows the
            // already-added text.
            if (missionLibraryModel.IsMyMission == true)
            {
                return;
            }
            goAddMyMissionPage(missionLibraryModel);
        }

        private void M_AddMyMissionPage_EvtComplete(object sender, EventArgs e)
        {
            // Acts only if the modal marked its mission as the user's own. It finds the first list
            // item with the same MissionLibraryID and marks it. Then it rebuilds every card so
            // that button changes style, sets m_bIsAdded, and closes the modal.
            if (m_AddMyMissionPage.MissionData.IsMyMission)
            {
                foreach (var item in missionLibraryPageViewModel.MissionLibraryListView)
                {
                    if (item.MissionLibraryID == m_AddMyMissionPage.MissionData.MissionLibraryID)
                    {
                        item.IsMyMission = true;
                        SetMissionCardList(missionLibraryPageViewModel.MissionLibraryListView, true);
                        m_bIsAdded = true;
                        Navigation.PopModalAsync(false);
                        break;
                    }
                }
            }
        }

        private void View_EvtClose(object sender, EventArgs e)
        {
            // The modal is disposed before it is popped, and the reference is cleared afterwards,
            // so goAddMyMissionPage and Dispose see no stale page.
            if (m_AddMyMissionPage != null)
            {
                m_AddMyMissionPage.Dispose();
            }
            Navigation.PopModalAsync(false);
            m_AddMyMissionPage = null;
        }

        private void MissionLibraryPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to the named list notification. The empty-name notifications that the
            // view model raises are ignored here.
            if (e.PropertyName == "MissionLibraryListView")
            {
                SetMissionCardList(missionLibraryPageViewModel.MissionLibraryListView);

                // The loading overlay shown by the "more" button is hidden one second later, as a
                // one-shot timer.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    overlay.IsVisible = false;
                    return false;
                });
            }
        }
        /// <summary>
        /// 전체 View
        /// </summary>
        /// <param name="missionLibraryListView"></param>
        private void SetMissionCardList(ObservableCollection<MissionLibraryModel> missionLibraryListView, bool bIsAll = false)
        {
            // The "more" button is hidden when the last loaded item reports that no next page
            // exists. An empty or null list leaves its visibility as it is.
            if (missionLibraryListView != null && missionLibraryListView.Count > 0 && !missionLibraryListView[missionLibraryListView.Count - 1].IsExistNext)
                pnlAddViewMission.IsVisible = false;
            // With bIsAll, every card is removed and rebuilt. Otherwise cards are appended from
            // index (m_nPageNo - 1) * 5. For example, page 3 starts at index 10, which is right
            // only if pages 1 and 2 added five items each.
            if (bIsAll)
            {
                pnlMissionCardList.Children.Clear();
                for (int i = 0; i < missionLibraryListView.Count; i++)
                {

                    SetMissionCard(missionLibraryListView[i]);
                }
            }
            else
            {
                for (int i = (m_nPageNo - 1) * 5; i < missionLibraryListView.Count; i++)
                {

                    SetMissionCard(missionLibraryListView[i]);
                }
            }
        }


        /// <summary>
        /// 미션 추가
        /// </summary>
        /// <param name="clsMissionData"></param>
        private void goAddMyMissionPage(MissionLibraryModel clsMissionData)
        {
            // Any previous modal reference is dropped before a new page is created for the tapped
            // mission.
            if (m_AddMyMissionPage != null)
            {
                m_AddMyMissionPage = null;
            }
            m_AddMyMissionPage = new AddMyMissionPage();
            // MissionData must be set before InitData, and the handlers attached before the push,
            // so the modal can raise its events.
            m_AddMyMissionPage.MissionData = clsMissionData;
            m_AddMyMissionPage.evtClose += View_EvtClose;
            m_AddMyMissionPage.evtComplete += M_AddMyMissionPage_EvtComplete;
            m_AddMyMissionPage.InitData();
            // Shown as a modal without animation. View_EvtClose or M_AddMyMissionPage_EvtComplete
            // pops it.
            Navigation.PushModalAsync(m_AddMyMissionPage, false);
        }

        // 미션 보관소 더보기
        private void AddViewMissionLibrary_Clicked(object sender, EventArgs e)
        {
            // Stays visible until MissionLibraryPageViewModel_PropertyChanged hides it after the
            // next list update.
            overlay.IsVisible = true;
            if (missionLibraryPageViewModel != null)
            {
                // With no cards on screen, loading restarts at page 1. Otherwise the next page is
                // requested. For example, after page 2 has loaded, the next tap asks for page 3.
                if (pnlMissionCardList.Children.Count < 1)
                {
                    m_nPageNo = 1;
                }
                else
                {
                    m_nPageNo += 1;
                }

                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("PageNo", m_nPageNo.ToString()),
                    new KeyValuePair<string, string>("LanguageCode", RenvoVio.X.Base.Interface.Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", RenvoVio.X.Base.Interface.Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });
                // Assigning a non-null content makes the view model fetch right away. The returned
                // items are appended to the same collection.
                missionLibraryPageViewModel.HttpPostContent = content;
            }
        }

        private void SetMissionCard(MissionLibraryModel missionLibraryModel)
        {

            // Each card is a vertical stack: the mission card view on top and the add button's
            // grid below it.
            StackLayout advStackLayout = new StackLayout();
            advStackLayout.Orientation = StackOrientation.Vertical;
            advStackLayout.Spacing = 0;
            advStackLayout.MinimumHeightRequest = 500;
            MissionCardView missionCardView = new MissionCardView();
            missionCardView.BindingContext = missionLibraryModel;

            Grid pnlAddMyMissionGrid = new Grid();
            // Colors are looked up by key in DefaultResource and cast to Color, so each key must
            // hold a Color value.
            pnlAddMyMissionGrid.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"];

            Button btnAddMyMission = new Button();
            btnAddMyMission.Margin = new Thickness(68, 16, 68, 24);
            btnAddMyMission.BindingContext = missionLibraryModel;
            btnAddMyMission.HeightRequest = 40;
            btnAddMyMission.CornerRadius = 4;
            btnAddMyMission.Text = AppResources.challenge_mission_missionlibrary_8;
            btnAddMyMission.BackgroundColor = (Color)DefaultResource["COLOR_ACTIVEBUTTON"];
            btnAddMyMission.TextColor = (Color)DefaultResource["COLOR_ACTIVEBUTTON_TEXT"];
            btnAddMyMission.FontSize = 14;
            btnAddMyMission.FontAttributes = FontAttributes.Bold;
            btnAddMyMission.VerticalOptions = LayoutOptions.End;
            btnAddMyMission.Clicked += AddMyMission_Clicked;
            pnlAddMyMissionGrid.Children.Add(btnAddMyMission);
            pnlAddMyMissionGrid.IsVisible = true;

            // The button's text and colors depend on IsMyMission. The else branch repeats the
            // values set above.
            if (missionLibraryModel.IsMyMission == true)
            {
                btnAddMyMission.Text = AppResources.challenge_mission_mymission_54;
                btnAddMyMission.BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"];
                btnAddMyMission.TextColor = (Color)DefaultResource["COLOR_BUTTON_TEXT"];
            }
            else
            {
                btnAddMyMission.Text = AppResources.challenge_mission_missionlibrary_8;
                btnAddMyMission.BackgroundColor = (Color)DefaultResource["COLOR_ACTIVEBUTTON"];
                btnAddMyMission.TextColor = (Color)DefaultResource["COLOR_ACTIVEBUTTON_TEXT"];
            }
            advStackLayout.Children.Add(missionCardView);
            advStackLayout.Children.Add(pnlAddMyMissionGrid);
            pnlMissionCardList.Children.Add(advStackLayout);
        }

        #region 객체 제거

        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool disposedValue = false;

        // To detect redundant calls

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Teardown disposes and clears the modal, empties and drops the resource dictionary,
            // removes the main grid's and overlay's subviews, and drops the view model and
            // profile.
            if (disposedValue == false)
            {
                disposedValue = true;

                if (m_AddMyMissionPage != null)
                {
                    m_AddMyMissionPage.Dispose();
                }
                m_AddMyMissionPage = null;
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;
                CommonUtils.RemoveSubview(gridMainView, null);
                CommonUtils.RemoveSubview(overlay, null);
                missionLibraryPageViewModel = null;
                Profile = null;
            }
        }

        #endregion
    }
}
