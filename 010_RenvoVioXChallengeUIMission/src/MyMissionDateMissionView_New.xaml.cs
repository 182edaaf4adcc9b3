/*
 * Shows the signed-in user's missions for one date as a list of cards built in code, and opens
 * detail, diary and library pages as modal pages over the host. InitData stores the date and
 * queues RequestGetMissionUserList on the main thread; the first call creates
 * MyMissionTodayMissionViewModel with form content of challenge, user, date and device fields, and
 * later calls pass fresh content to its UpdateDate. The view model hands the list back through
 * EvtGetMissionDiaryData, and SetMissionUserList puts it into pnllistMission with one shared card
 * template. A tick on a card flips IsCompleted at once and sends the new state through
 * ClsMissionComplete, whose callback undoes the flip on a null result or raises EvtUpdate. The
 * host must subscribe to EvtIsLoading and EvtUpdate, and should call Dispose when it drops the
 * view, which disposes any open child page.
 */
#pragma warning disable CS1591

#region Using Directives

using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Mission.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace RenvoVio.X.Challenge.UI.Mission
{
    public partial class MyMissionDateMissionView_New : ContentView, IDisposable
    {
        #region Event
        /// <summary>
        /// Close notification for the host, raised through OnEvtClose with this view as the sender.
        /// </summary>
        public event EventHandler evtClose;
        protected virtual void OnEvtClose(EventArgs e)
        {
            evtClose?.Invoke(this, e);
        }
        /// <summary>
        /// Tells the host to show (true) or hide (false) its loading indicator, always raised with
        /// a null sender. It is invoked directly without a null check, so a handler has to be
        /// attached before InitData or any button press.
        /// </summary>
        public event EventHandler<bool> EvtIsLoading;
        /// <summary>
        /// Tells the host that mission data for this date changed. The sender is this view; the
        /// value is true everywhere except the diary update, which forwards the diary page's own
        /// flag.
        /// </summary>
        public event EventHandler<bool> EvtUpdate;
        #endregion
        /// <summary>
        /// The date whose missions are listed. Every request and child page gets it as yyyy-MM-dd
        /// or as the DateTime itself; it is only the current time until InitData sets it.
        /// </summary>
        private DateTime m_dtMissionDate = DateTime.Now;
        /// <summary>
        /// Host page, used for DisplayAlert and passed to the view model.
        /// </summary>
        private Page page;
        /// <summary>
        /// Open detail page, kept so View_EvtClose and Dispose can dispose it; each open builds a
        /// new page.
        /// </summary>
        private MissionDetailPage_New m_MissionDetailPage;
        /// <summary>
        /// Open diary page, held for the same reason as the detail page.
        /// </summary>
        private MissionDiaryPage m_MissionDiaryPage;
        /// <summary>
        /// Row whose tick was pressed last. It outlives the click handler so the completion
        /// callback can undo the optimistic IsCompleted flip on that same row.
        /// </summary>
        private MissionInfoModel m_CheckMissionData;

        /// <summary>
        /// Created on the first RequestGetMissionUserList and kept for later refreshes; null means
        /// nothing has been loaded yet, or the view was disposed.
        /// </summary>
        private MyMissionTodayMissionViewModel myMissionTodayMissionViewModel;

        public MyMissionDateMissionView_New(Page page)
        {
            this.page = page;
            InitializeComponent();
        }

        /// <summary>
        /// Sets the date first, then queues the load, so the request always reads the new date.
        /// BeginInvokeOnMainThread runs it after the current call returns. Calling again with
        /// another date reuses the view model through UpdateDate.
        /// </summary>
        public void InitData(DateTime missionDate)
        {
            m_dtMissionDate = missionDate;
            Device.BeginInvokeOnMainThread(RequestGetMissionUserList);
        }

        /// <summary>
        /// Opens the diary page for the tapped card's mission. The card's BindingContext is its
        /// MissionInfoModel. The direct cast throws for a sender that is not a Button, so the null
        /// check only catches a null sender.
        /// </summary>
        private void btnRecordMyMission_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            if (btn == null) { return; }
            var missionInfo = (MissionInfoModel)btn.BindingContext;
            if (missionInfo == null) { return; }
            goMissionDiaryPage(missionInfo.MissionLibraryID);
        }

        /// <summary>
        /// Shared close handler for both the detail and diary pages. It disposes whichever page
        /// exists, pops the top modal page without animation, hides the loading indicator and drops
        /// both references, so the next open starts from a new page.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage.Dispose();
            }
            if (m_MissionDiaryPage != null)
            {
                m_MissionDiaryPage.Dispose();
            }

            Navigation.PopModalAsync(false);
            EvtIsLoading(null, false);
            m_MissionDetailPage = null;
            m_MissionDiaryPage = null;
            // Asks for a collection of every generation right after the closed pages lose their
            // last references here.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Tick handler, with guards in a fixed order: an ended challenge shows an alert and stops;
        /// a past mission that is not checkable shows another alert and stops; otherwise the
        /// loading indicator is shown, IsCompleted is flipped and the flipped value is sent as the
        /// new state.
        /// </summary>
        private void BtnCheck_Clicked(object sender, EventArgs e)
        {
            var btnCheck = (Button)sender;
            if (btnCheck == null) { return; }
            m_CheckMissionData = (MissionInfoModel)btnCheck.BindingContext;
            if (m_CheckMissionData == null) { return; }
            if (ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
            {
                page.DisplayAlert(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_60, AppResources.common_string_1);
                return;
            }

            // Both conditions must hold to block: a past mission that is still checkable goes
            // through, and DateKind is compared to "PAST" exactly, case included.
            if (!m_CheckMissionData.IsCheckable && m_CheckMissionData.DateKind == "PAST")
            {
                page.DisplayAlert(AppResources.challenge_mission_mymission_6, AppResources.challenge_mission_mymission_7, AppResources.common_string_1);
                return;
            }

            // The loading indicator shown here is hidden in the finally block of the completion
            // callback.
            EvtIsLoading(null, true);
            // Flipped before the request, so the value sent is the desired new state; the callback
            // flips it back if the result comes back null.
            m_CheckMissionData.IsCompleted = !m_CheckMissionData.IsCompleted;
            RequestSetMissionComplete(m_CheckMissionData.IsCompleted, m_CheckMissionData.MissionLibraryID);
        }

        /// <summary>
        /// Completion callback from ClsMissionComplete. A null model undoes the earlier flip and
        /// returns without EvtUpdate. An added mission that is now complete with a streak of 10 or
        /// more asks whether to open the mission library; for example "12" parses to 12, 12 &gt;=
        /// 10, so the prompt shows, while "9" or unparsable text does not. As async void, its
        /// exceptions are caught and written to the console, and the finally block always hides the
        /// loading indicator.
        /// </summary>
        private async void SetMissionCompleteViewModel_EvtCheckRadioButtonAsync(object sender, MissionDetailModel missionDetailModel)
        {
            try
            {
                if (missionDetailModel == null)
                {
                    m_CheckMissionData.IsCompleted = !m_CheckMissionData.IsCompleted;
                    return;
                }

                if (missionDetailModel.IsAddMission && missionDetailModel.IsCompleted == true)
                {
                    // On a failed parse iContentCount stays 0, so the prompt is skipped.
                    int.TryParse(missionDetailModel.MissionContinueCount, out var iContentCount);
                    if (iContentCount >= 10)
                    {
                        // The two-button DisplayAlert returns true only when the accept button is
                        // pressed; #MISSION_NAME# in the message is replaced by the mission's
                        // name.
                        if (await page.DisplayAlert(AppResources.challenge_mission_missionlibrary_10, AppResources.challenge_mission_missionlibrary_11.Replace("#MISSION_NAME#", missionDetailModel.MissionName), AppResources.challenge_mission_missionlibrary_12, AppResources.common_string_10))
                        {
                            goMissionLibrary();
                        }
                    }
                }

                EvtUpdate(this, true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                EvtIsLoading(null, false);
            }
        }

        /// <summary>
        /// Pushes a new library page modally without awaiting. Its close and add events each pop it
        /// again.
        /// </summary>
        private void goMissionLibrary()
        {
            MissionLibraryPage_New missionLibraryPage = new MissionLibraryPage_New();
            missionLibraryPage.evtClose += M_MissionLibraryPage_evtClose;
            missionLibraryPage.evtAdd += M_MissionLibraryPage_evtAdd;
            _ = Navigation.PushModalAsync(missionLibraryPage, false);
        }

        /// <summary>
        /// After a mission is added from the library: reload the list, pop the library page, then
        /// tell the host that data changed.
        /// </summary>
        private void M_MissionLibraryPage_evtAdd(object sender, string e)
        {
            Device.BeginInvokeOnMainThread(RequestGetMissionUserList);
            _ = Navigation.PopModalAsync(false);
            EvtUpdate(this, true);
        }

        private void M_MissionLibraryPage_evtClose(object sender, EventArgs e)
        {
            _ = Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Opens a detail page for the tapped card. The page gets the date, the row's IsNew and
        /// MissionLibraryID, plus close and change handlers, and InitData runs before the push.
        /// TapGestureRecognizerContent_Tapped builds the page the same way.
        /// </summary>
        private void MissionDetailView_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            if (btn == null) { return; }
            var data = (MissionInfoModel)btn.BindingContext;

            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage = null;
            }
            m_MissionDetailPage = new MissionDetailPage_New();
            m_MissionDetailPage.MissionDate = m_dtMissionDate;
            m_MissionDetailPage.IsNewLoad = data.IsNew;
            m_MissionDetailPage.MissionLibraryID = data.MissionLibraryID;
            m_MissionDetailPage.EvtClose += View_EvtClose;
            m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
            m_MissionDetailPage.InitData();
            _ = Navigation.PushModalAsync(m_MissionDetailPage, false);
        }

        /// <summary>
        /// Detail page reported a change: tell the host, then reload the list for the same date
        /// through the existing view model.
        /// </summary>
        private void M_MissionDetailPage_EvtChanged(object sender, EventArgs e)
        {
            EvtUpdate(this, true);

            // The same ten fields as the first load; PageNo is always "1", so only the first page
            // is asked for.
            var missionChange = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("MissionDate", m_dtMissionDate.ToString("yyyy-MM-dd")),
                new KeyValuePair<string, string>("PageNo", "1"),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            myMissionTodayMissionViewModel.UpdateDate(missionChange);

        }

        /// <summary>
        /// Opens the diary page for the row, like btnRecordMyMission_Clicked, and also expects its
        /// sender to be a Button.
        /// </summary>
        private void TapGestureRecognizerMissionDiary_Tapped(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            if (btn == null) { return; }
            var missionInfo = (MissionInfoModel)btn.BindingContext;

            if (missionInfo == null) { return; }

            goMissionDiaryPage(missionInfo.MissionLibraryID);
        }

        #region RequestGetMissionUserList


        /// <summary>
        /// Loads or reloads the list for m_dtMissionDate. The first call builds the view model,
        /// hooks its list and close-loading events and makes it the BindingContext. Later calls
        /// only hand new form content to UpdateDate, so the handlers are attached once.
        /// </summary>
        private void RequestGetMissionUserList()
        {
            var _interfaceSetting = ClsInterfaceSettings.getInstance();

            if (myMissionTodayMissionViewModel == null)
            {
                // Ten form fields: challenge and user IDs from ClsInterfaceSettings, the date as
                // yyyy-MM-dd, page 1, language and country from Settings, and app and device
                // details.
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                    new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                    new KeyValuePair<string, string>("MissionDate", m_dtMissionDate.ToString("yyyy-MM-dd")),
                    new KeyValuePair<string, string>("PageNo", "1"),
                    new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                    new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                    new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                    new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                    new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                    new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });
                myMissionTodayMissionViewModel = new MyMissionTodayMissionViewModel(page, content);

                myMissionTodayMissionViewModel.EvtGetMissionDiaryData += MyMissionTodayMissionViewModel_EvtGetMissionDiaryData;
                myMissionTodayMissionViewModel.EvtCloseLoading += MyMissionTodayMissionViewModel_EvtCloseLoading;

                // From here on, bindings in this view resolve against the view model.
                BindingContext = myMissionTodayMissionViewModel;
            }
            else
            {
                var missionUserList = new FormUrlEncodedContent(new[]
                {
                        new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                        new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                        new KeyValuePair<string, string>("MissionDate", m_dtMissionDate.ToString("yyyy-MM-dd")),
                        new KeyValuePair<string, string>("PageNo", "1"),
                        new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                        new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                        new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                        new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                        new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                        new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
                });

                myMissionTodayMissionViewModel.UpdateDate(missionUserList);
            }
        }

        /// <summary>
        /// The view model asks for the loading indicator to be hidden.
        /// </summary>
        private void MyMissionTodayMissionViewModel_EvtCloseLoading(object sender, EventArgs e)
        {
            EvtIsLoading(null, false);
        }

        /// <summary>
        /// Receives the mission list. A null list leaves the shown items as they were. In every
        /// case the loading indicator is hidden one second later; the timer callback returns false,
        /// so it runs once.
        /// </summary>
        private void MyMissionTodayMissionViewModel_EvtGetMissionDiaryData(object sender, List<MissionInfoModel> e)
        {
            try
            {
                if (e != null)
                {
                    SetMissionUserList(e);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                 {
                     EvtIsLoading(null, false);
                     return false;
                 });
            }
        }
        /// <summary>
        /// Card factory, built on the first SetMissionUserList and reused, so the template is
        /// created only once per view.
        /// </summary>
        Func<object> dataTemplateMission;
        /// <summary>
        /// Sets up the item template on the first call, then shows the given list; later calls only
        /// swap ItemsSource.
        /// </summary>
        private void SetMissionUserList(List<MissionInfoModel> missionInfos)
        {
            if (dataTemplateMission == null)
            {
                // Each call builds one card. Bindings inside it resolve against that card's
                // MissionInfoModel, and its controls keep their order in Children as drawing
                // order, with later children on top.
                dataTemplateMission = () =>
                {
                    Grid mainLayout = new Grid();
                    mainLayout.BackgroundColor = Color.Transparent;
                    mainLayout.Margin = new Thickness(16, 4, 16, 4);
                    // Disabled white rounded Button used as the card background; its height is set
                    // to 80 at the end of the factory.
                    var mainCardView = new Button()
                    {
                        BackgroundColor = Color.White,
                        HeightRequest = 100,
                        CornerRadius = 8,
                        IsEnabled = false
                    };
                    double mainViewHeight = 0;
                    // Two columns: a star column for the text and detail tap area, and an 80-unit
                    // column for the tick area.
                    var rowLayout = new Grid
                    {
                        ColumnDefinitions =
                             {
                                 new ColumnDefinition { Width = GridLength.Star },
                                 new ColumnDefinition { Width = 80 }
                             },
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0)
                    };

                    StackLayout innerLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 0,
                        Padding = new Thickness(0, 0, 0, 0)
                    };
                    // Column 0 is also the default, so this only makes the placement explicit.
                    Grid.SetColumn(innerLayout, 0);

                    StackLayout headerLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 4,
                        Padding = new Thickness(16, 12, 16, 0),
                        HeightRequest = 16,
                    };
                    Grid.SetColumn(headerLayout, 0);


                    var missionCategoryColumn = new ColumnDefinition();
                    // The category column's width comes from MissionCategory through
                    // MissionCategoryWidthConverter, the same converter that sizes the pills
                    // below.
                    missionCategoryColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding(nameof(MissionInfoModel.MissionCategory),
                                BindingMode.OneWay,
                                new MissionCategoryWidthConverter()));

                    Grid missionCateogryGrid = new Grid
                    {
                        ColumnDefinitions =
                        {
                            missionCategoryColumn
                        },
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0)
                    };

                    // Category-colored pill, visible while the mission is not completed. The grey
                    // pill below is visible while it is completed, so one of the two shows at a
                    // time at the same width.
                    var missionLastPartView = new Button
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = 16,
                        CornerRadius = 8,
                        IsEnabled = false
                    };
                    missionLastPartView.SetBinding(Button.BackgroundColorProperty, new Binding(nameof(MissionInfoModel.MissionCategory),
                                BindingMode.OneWay,
                                new MissionCategoryColorTypeConverter()));
                    missionLastPartView.SetBinding(Button.WidthRequestProperty, new Binding(nameof(MissionInfoModel.MissionCategory),
                                BindingMode.OneWay,
                                new MissionCategoryWidthConverter()));
                    missionLastPartView.SetBinding(Button.IsVisibleProperty, new Binding(nameof(MissionInfoModel.IsCompleted), BindingMode.OneWay, new MissionReverseBoolConverter()));

                    var missionCompletePartView = new Button
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                        HeightRequest = 16,
                        CornerRadius = 8,
                        IsEnabled = false
                    };
                    missionCompletePartView.SetBinding(Button.WidthRequestProperty, new Binding(nameof(MissionInfoModel.MissionCategory),
                                BindingMode.OneWay,
                                new MissionCategoryWidthConverter()));
                    missionCompletePartView.SetBinding(Button.IsVisibleProperty, nameof(MissionInfoModel.IsCompleted));


                    // Height and width are copied once from the colored pill at build time, so
                    // later width changes from its binding are not passed on to this label.
                    var missionCategoryLabel = new Label
                    {
                        HeightRequest = missionLastPartView.HeightRequest,
                        WidthRequest = missionLastPartView.WidthRequest,
                        VerticalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        TextColor = Color.White,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 10,
                        Margin = new Thickness(0, 0, 0, 0)
                    };
                    missionCategoryLabel.SetBinding(Label.TextProperty, new Binding(nameof(MissionInfoModel.MissionCategory),
                                BindingMode.OneWay,
                                new MissionCategoryNameConverter()));


                    // The label is added last so its text draws over whichever pill is visible.
                    missionCateogryGrid.Children.Add(missionLastPartView);
                    missionCateogryGrid.Children.Add(missionCompletePartView);
                    missionCateogryGrid.Children.Add(missionCategoryLabel);

                    string equalCount = "";
                    double equalCountTextWidth = 0;
                    if (!string.IsNullOrEmpty(equalCount))
                    {
                        equalCount = $"{AppResources.challenge_main_mainview_New_9.Replace("#COUNT#", equalCount)}";

                        // The badge width is the measured text width plus 16 for the rounded ends.
                        equalCountTextWidth = TextUtils.GetTextSize(equalCount, 40000, 10, null) + 16;
                    }

                    Grid equalMissionCategoryGrid = new Grid
                    {
                        ColumnDefinitions =
                        {
                            new ColumnDefinition
                            {
                                Width = equalCountTextWidth
                            }
                        },
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0),
                        IsVisible = (!string.IsNullOrEmpty(equalCount) ? true : false)
                    };

                    var equalCountView = new Button
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = Color.Transparent,
                        HeightRequest = 16,
                        BorderWidth = 1,
                        WidthRequest = equalCountTextWidth,
                        CornerRadius = 8,
                        IsEnabled = false
                    };
                    equalCountView.SetBinding(Button.BorderColorProperty, new Binding(nameof(MissionInfoModel.IsCompleted),
                                BindingMode.OneWay,
                                new MissionContentTitleColorTypeConverter()));

                    var CountLabel = new Label
                    {
                        HeightRequest = missionLastPartView.HeightRequest,
                        WidthRequest = missionLastPartView.WidthRequest,
                        VerticalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 10,
                        Margin = new Thickness(0, 0, 0, 0),
                        Text = equalCount
                    };
                    CountLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(MissionInfoModel.IsCompleted),
                                BindingMode.OneWay,
                                new MissionContentTitleColorTypeConverter()));

                    equalMissionCategoryGrid.Children.Add(equalCountView);
                    equalMissionCategoryGrid.Children.Add(CountLabel);

                    // The header row holds the category badge and, beside it, the count badge.
                    headerLayout.Children.Add(missionCateogryGrid);
                    headerLayout.Children.Add(equalMissionCategoryGrid);
                    var displayWidth = ClsInterfaceSettings.getInstance().DisplayWidth;

                    // Title area under the header, 30 high, with a 24-unit right margin that keeps
                    // the title off the chevron.
                    var missionContentPartLayout = new Grid
                    {
                        HeightRequest = 30,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(16, 12, 24, 0)
                    };

                    // Bold title cut off with an ellipsis at the end when too long; its color
                    // follows IsCompleted.
                    Label missionTitleLabel = new Label
                    {
                        HeightRequest = 22,
                        VerticalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Start,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 16
                    };
                    missionTitleLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(MissionInfoModel.IsCompleted),
                                BindingMode.OneWay,
                                new MissionContentTitleColorTypeConverter()));
                    missionTitleLabel.SetBinding(Label.TextProperty, nameof(MissionInfoModel.MissionName));

                    // One-unit grey line, 12 units down, drawn across the title as a
                    // strike-through when the mission is completed. Its width comes from
                    // MissionNameWidthConverter, so it follows the title text.
                    Label missionCompletedLine = new Label
                    {
                        HorizontalTextAlignment = TextAlignment.Start,
                        BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                        HeightRequest = 1,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0, 12, 0, 0)
                    };
                    missionCompletedLine.SetBinding(Label.IsVisibleProperty, nameof(MissionInfoModel.IsCompleted));
                    missionCompletedLine.SetBinding(Label.WidthRequestProperty, new Binding(nameof(MissionInfoModel.MissionName), BindingMode.OneWay, new MissionNameWidthConverter()));

                    missionContentPartLayout.Children.Add(missionTitleLabel);
                    missionContentPartLayout.Children.Add(missionCompletedLine);

                    innerLayout.Children.Add(headerLayout);
                    innerLayout.Children.Add(missionContentPartLayout);


                    // Chevron at the right end of column 0.
                    Image imgRightButton = new Image
                    {
                        WidthRequest = 24,
                        HeightRequest = 24,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 0, 0)
                    };

                    // Image sources are queued on the main thread, so they load after the factory
                    // returns.
                    Device.BeginInvokeOnMainThread(() => { imgRightButton.Source = ImageResources.ImageResourceSource("btnPaginationNextGray.png"); });

                    // Transparent button over all of column 0. It is added after the text and
                    // chevron, so a tap anywhere there opens the detail page.
                    var missionButtonDetailView = new Button
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.Transparent,
                        IsEnabled = true
                    };
                    missionButtonDetailView.Clicked += MissionDetailView_Clicked;

                    // One-unit divider at the left edge of the tick column, inset 10 units top and
                    // bottom.
                    Label buttonDivider = new Label
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY5"],
                        WidthRequest = 1,
                        Margin = new Thickness(0, 10, 0, 10)
                    };
                    Grid.SetColumn(buttonDivider, 1);

                    // Empty check image, shown while the mission is not completed.
                    Image imgAction = new Image
                    {
                        WidthRequest = 52,
                        HeightRequest = 52,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill,
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0)
                    };
                    Device.BeginInvokeOnMainThread(() => { imgAction.Source = ImageResources.ImageResourceSource("imgdashboardcheckoff.png"); });
                    imgAction.SetBinding(Image.IsVisibleProperty, new Binding(nameof(MissionInfoModel.IsCompleted), BindingMode.OneWay, new MissionReverseBoolConverter()));
                    Grid.SetColumn(imgAction, 1);

                    // Filled check image, shown while the mission is completed, in the same cell
                    // as the empty one.
                    Image imgActionCheckd = new Image
                    {
                        WidthRequest = 52,
                        HeightRequest = 52,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill,
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 0, 0)
                    };
                    Device.BeginInvokeOnMainThread(() => { imgActionCheckd.Source = ImageResources.ImageResourceSource("imgdashboardcheckon.png"); });
                    imgActionCheckd.SetBinding(Image.IsVisibleProperty, nameof(MissionInfoModel.IsCompleted));
                    Grid.SetColumn(imgActionCheckd, 1);


                    // Auto image, shown when IsCheckableWelveTra is true. It is added after the
                    // check images and has a white background, so it covers them in the cell.
                    Image imgActionAuto = new Image
                    {
                        WidthRequest = 52,
                        HeightRequest = 52,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFill,
                        BackgroundColor = Color.White,
                        Margin = new Thickness(0, 0, 0, 0)
                    };
                    Device.BeginInvokeOnMainThread(() => { imgActionAuto.Source = ImageResources.ImageResourceSource("imgdashboardauto.png"); });
                    imgActionAuto.SetBinding(Image.IsVisibleProperty, nameof(MissionInfoModel.IsCheckableWelveTra));
                    Grid.SetColumn(imgActionAuto, 1);

                    var missionButtonActionView = new Button
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.Transparent,
                        CornerRadius = 8,
                        Margin = new Thickness(0, 1, 0, 1)
                    };
                    // The tick button is enabled only while IsCheckableWelveTra is false. When it
                    // is true, the auto image is shown in the same cell and taps on it do nothing.
                    missionButtonActionView.SetBinding(Button.IsEnabledProperty, new Binding(nameof(MissionInfoModel.IsCheckableWelveTra),
                                BindingMode.OneWay,
                                new MissionReverseBoolConverter()));
                    // The tick button is added last, so it sits above all three images and gets
                    // the taps in column 1.
                    missionButtonActionView.Clicked += BtnCheck_Clicked;
                    Grid.SetColumn(missionButtonActionView, 1);

                    rowLayout.Children.Add(innerLayout);
                    rowLayout.Children.Add(imgRightButton);
                    rowLayout.Children.Add(missionButtonDetailView);
                    rowLayout.Children.Add(buttonDivider);
                    rowLayout.Children.Add(imgAction);
                    rowLayout.Children.Add(imgActionCheckd);
                    rowLayout.Children.Add(imgActionAuto);
                    rowLayout.Children.Add(missionButtonActionView);

                    // Fixed card height of 80, which is also the height of the white background
                    // button.
                    mainViewHeight = 80;
                    mainCardView.HeightRequest = mainViewHeight;
                    mainLayout.Children.Add(mainCardView);
                    if (rowLayout.Children.Count > 0)
                    {
                        mainLayout.Children.Add(rowLayout);
                    }
                    return mainLayout;
                };
                // Every row built from this template calls the same factory.
                pnllistMission.ItemTemplate = new DataTemplate(dataTemplateMission);
            }
            pnllistMission.IsAllData = true;
            pnllistMission.ItemsSource = missionInfos;
        }

        /// <summary>
        /// Opens the detail page for a StackLayout, Grid or Button sender. The exact type match
        /// means a subclass of these yields no data and the tap is ignored.
        /// </summary>
        private void TapGestureRecognizerContent_Tapped(object sender, EventArgs e)
        {
            MissionInfoModel data = null;
            if (sender.GetType() == typeof(StackLayout))
            {
                data = (MissionInfoModel)((StackLayout)sender).BindingContext;
            }
            else if (sender.GetType() == typeof(Grid))
            {
                data = (MissionInfoModel)((Grid)sender).BindingContext;
            }
            else if (sender.GetType() == typeof(Button))
            {
                data = (MissionInfoModel)((Button)sender).BindingContext;
            }
            if (data == null) { return; }

            if (m_MissionDetailPage != null)
            {
                m_MissionDetailPage = null;
            }

            m_MissionDetailPage = new MissionDetailPage_New();
            m_MissionDetailPage.MissionDate = m_dtMissionDate;
            m_MissionDetailPage.IsNewLoad = data.IsNew;
            m_MissionDetailPage.MissionLibraryID = data.MissionLibraryID;
            m_MissionDetailPage.EvtClose += View_EvtClose;
            m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
            m_MissionDetailPage.InitData();
            _ = Navigation.PushModalAsync(m_MissionDetailPage, false);
        }

        /// <summary>
        /// Opens the diary for one mission on this date, passing the date as yyyy-MM-dd. Closing it
        /// goes through View_EvtClose, and its updates trigger a reload.
        /// </summary>
        private void goMissionDiaryPage(string strMissionLibraryID)
        {
            if (m_MissionDiaryPage != null)
            {
                m_MissionDiaryPage = null;
            }
            m_MissionDiaryPage = new MissionDiaryPage(m_dtMissionDate.ToString("yyyy-MM-dd"), strMissionLibraryID);
            m_MissionDiaryPage.evtClose += View_EvtClose;
            m_MissionDiaryPage.EvtUpdate += M_MissionDiaryPage_EvtUpdate;
            _ = Navigation.PushModalAsync(m_MissionDiaryPage, false);
        }

        /// <summary>
        /// Diary data changed: show loading, forward the diary's flag to the host, then reload the
        /// list. The list handler hides the loading indicator again one second after the list
        /// arrives.
        /// </summary>
        private void M_MissionDiaryPage_EvtUpdate(object sender, bool e)
        {
            EvtIsLoading(null, true);
            EvtUpdate(this, e);

            var missionUserList = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("MissionDate", m_dtMissionDate.ToString("yyyy-MM-dd")),
                new KeyValuePair<string, string>("PageNo", "1"),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            });

            myMissionTodayMissionViewModel.UpdateDate(missionUserList);

        }

        #endregion
        #region Complete Mission API Call
        /// <summary>
        /// Each tick uses a new ClsMissionComplete with its callback attached before the request
        /// starts, so the result reaches SetMissionCompleteViewModel_EvtCheckRadioButtonAsync.
        /// </summary>
        private void RequestSetMissionComplete(bool bIsCompleted, string strMissionLibraryID)
        {
            var _interfaceSettings = ClsInterfaceSettings.getInstance();

            var clsMissionComplete = new ClsMissionComplete();
            clsMissionComplete.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButtonAsync;
            clsMissionComplete.RequestSetMissionComplete(_interfaceSettings.ChallengeID,
                                                         _interfaceSettings.CUID,
                                                         m_dtMissionDate.ToString("yyyy-MM-dd"),
                                                         bIsCompleted,
                                                         strMissionLibraryID);
        }
        #endregion

        #region Dispose Pattern 
        /// <summary>
        /// Set on the first Dispose, so any later call does nothing.
        /// </summary>
        bool disposedValue = false;

        /// <summary>
        /// The disposing argument is not checked; both values take the same path. It disposes and
        /// drops the open child pages, clears and drops resourceDictionary, passes ScrollMainView
        /// to CommonUtils.RemoveSubview, and drops the row and view model references.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (m_MissionDetailPage != null)
                {
                    m_MissionDetailPage.Dispose();
                }
                m_MissionDetailPage = null;
                if (m_MissionDiaryPage != null)
                {
                    m_MissionDiaryPage.Dispose();
                }
                m_MissionDiaryPage = null;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                CommonUtils.RemoveSubview(ScrollMainView);

                m_CheckMissionData = null;

                myMissionTodayMissionViewModel = null;
            }
        }

        /// <summary>
        /// Public entry point that runs Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
#pragma warning restore CS1591
