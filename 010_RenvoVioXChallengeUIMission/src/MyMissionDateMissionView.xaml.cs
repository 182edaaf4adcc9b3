/*
 * Shows the signed-in user's missions for one date and lets them tick missions off, open a
 * mission's detail, write or view its diary, and pick new missions. InitData stores the date and
 * queues a fetch on the main thread. The first fetch creates the list view model and binds it, and
 * later fetches pass fresh form fields to its UpdateDate. The view model hands back a mission list
 * through EvtGetMissionDiaryData, and SetMissionUserList rebuilds one row per mission. Detail,
 * diary and library pages are pushed as modals, and their events trigger another fetch and raise
 * EvtUpdate. EvtIsLoading tells the host when work starts and ends.
 */
using RenvoVio.X.Base.UI;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Mission.Model;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource;

namespace RenvoVio.X.Challenge.UI.Mission
{
	public partial class MyMissionDateMissionView : ContentView, IDisposable
	{
		/// <summary>
		/// Raised by OnEvtClose with this view as sender.
		/// </summary>
		public event EventHandler evtClose;

		/// <summary>
		/// Host page used to show alerts; it is also handed to the list view model.
		/// </summary>
		private Page page;
		/// <summary>
		/// Detail page currently pushed, if any; it is released by View_EvtClose or Dispose.
		/// </summary>
		private MissionDetailPage m_MissionDetailPage;
        /// <summary>
        /// Diary page currently pushed, if any; it is released by View_EvtClose or Dispose.
        /// </summary>
        private MissionDiaryPage m_MissionDiaryPage;
        /// <summary>
        /// Date whose missions are shown. It stays at construction time until InitData replaces it,
        /// and each request sends it as a four-digit year, then two-digit month and day, joined by
        /// dashes.
        /// </summary>
        private DateTime m_dtMissionDate = DateTime.Now;
		/// <summary>
		/// Row whose completion is being toggled, kept so the completion callback can revert it
		/// when the server returns no result.
		/// </summary>
		private MissionInfoModel m_CheckMissionData;

		/// <summary>
		/// Created on the first fetch and reused after that; it is also the view's BindingContext.
		/// </summary>
		private MyMissionTodayMissionViewModel myMissionTodayMissionViewModel;
		/// <summary>
		/// Set on the first Dispose call so that later calls do nothing.
		/// </summary>
		private bool disposedValue;

		/// <summary>
		/// Invokes evtClose only when it has subscribers.
		/// </summary>
		protected virtual void OnEvtClose(EventArgs e)
		{
			if (evtClose != null)
				evtClose(this, e);
		}

		/// <summary>
		/// True when a request or navigation starts and false when it ends; this view always raises
		/// it with a null sender.
		/// </summary>
		public event EventHandler<bool> EvtIsLoading;
		/// <summary>
		/// Tells the host that mission data changed so it can refresh its own views.
		/// </summary>
		public event EventHandler<bool> EvtUpdate;

		/// <summary>
		/// The page is stored before InitializeComponent so it is available to every handler the
		/// XAML wires up.
		/// </summary>
		public MyMissionDateMissionView(Page page)
		{
			this.page = page; 
			InitializeComponent();
		}

		/// <summary>
		/// Call this before the list is needed. It sets the date first, so the queued fetch reads
		/// the new value.
		/// </summary>
		public void InitData(DateTime missionDate)
		{
            m_dtMissionDate = missionDate;
			// Queued on the main thread because the fetch may create the view model and set
			// BindingContext.
			Device.BeginInvokeOnMainThread(() => { RequestGetMissionUserList(); });
        }

		/// <summary>
		/// Handler for the blue write-diary button in each row. That button's BindingContext is the
		/// row's MissionInfoModel.
		/// </summary>
		private void btnRecordMyMission_Clicked(object sender, EventArgs e)
		{
			// A direct cast throws on a non-Button sender, so the null test only covers a null
			// sender.
			var btn = (Button)sender;
			if (btn == null)
				return;

			var data = (MissionInfoModel)btn.BindingContext;
			if (data == null)
				return;
            // 8.	미션 다이어리 쓰기 오픈
            goMissionDiaryPage(data.MissionLibraryID);
        }

        /// <summary>
        /// Shared close handler for both the detail page and the diary page, so it disposes
        /// whichever of the two is set.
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
            // Pops the top modal without animation, which is the page that raised the close.
            Navigation.PopModalAsync(false);
	        EvtIsLoading.Invoke(null, false);

			// Both references are cleared so a later Dispose does not dispose the pages again.
			m_MissionDetailPage = null;
			m_MissionDiaryPage = null;
			// Forces a full collection of every generation after the modal pages are released.
			GC.Collect(GC.MaxGeneration);
        }

		/// <summary>
		/// Toggles a row's completion. It shows an alert and stops when the challenge has ended for
		/// the user, or when the mission is a past one that can no longer be checked. Otherwise it
		/// flips IsCompleted and sends the new value to the server.
		/// </summary>
		private void BtnCheck_Clicked(object sender, EventArgs e)
		{
			var btn = (Button)sender;
			if (btn == null)
				return;

			m_CheckMissionData = (MissionInfoModel)btn.BindingContext;
			if (m_CheckMissionData == null)
				return;

			if (ClsInterfaceSettings.getInstance().IsChallengeUserEnd)
			{
				//종료되어서 체크할 수 없다는 얼럿
				page.DisplayAlert(
					AppResources.challenge_mission_mymission_6,
					AppResources.challenge_mission_mymission_60,
					AppResources.common_string_1);

				return;
			}

			// Both conditions must hold. A past mission that is still checkable, or an uncheckable
			// one whose DateKind is not "PAST", passes this check.
			if (!m_CheckMissionData.IsCheckable && m_CheckMissionData.DateKind == "PAST")
			{
				page.DisplayAlert(
					AppResources.challenge_mission_mymission_6,
                    AppResources.challenge_mission_mymission_7,
                    AppResources.common_string_1);

				return;
			}

			// Loading is cleared in the finally block of the completion callback.
			EvtIsLoading.Invoke(null, true);
			// The flip happens before the request because the request sends the new value. For
			// example, an unchecked row sends true.
			m_CheckMissionData.IsCompleted = !m_CheckMissionData.IsCompleted;

			RequestSetMissionComplete(m_CheckMissionData.IsCompleted, m_CheckMissionData.MissionLibraryID);
		}

		/// <summary>
		/// Callback from ClsMissionComplete once the completion request returns; it is async void,
		/// so every exception is caught and printed here.
		/// </summary>
		private async void SetMissionCompleteViewModel_EvtCheckRadioButtonAsync(object sender, MissionDetailModel missionDetailModel)
		{
			try
			{
				if (missionDetailModel == null)
				{
					// A null result means the request did not give data back, so the optimistic
					// toggle is undone. Loading is still cleared by finally, but EvtUpdate is not
					// raised.
					m_CheckMissionData.IsCompleted = !m_CheckMissionData.IsCompleted;
					return;
				}
				// 5-2. 미션 추가 & 10회 달성시 >> 새미션 설정할래 라는 얼럿
				if (missionDetailModel.IsAddMission && missionDetailModel.IsCompleted)
				{
					// A count that fails to parse stays 0, so no alert is shown. For example, "10"
					// or "12" shows the alert, while "9" or an empty string does not.
					int nContinueCount = 0;
					int.TryParse(missionDetailModel.MissionContinueCount, out nContinueCount);
					if (nContinueCount >= 10)
					{
						// DisplayAlert with accept and cancel text returns true when the accept
						// button is tapped. The mission name is put in place of the #MISSION_NAME#
						// marker in the message.
						var bResult = await page.DisplayAlert(
							AppResources.challenge_mission_missionlibrary_10,
							AppResources.challenge_mission_missionlibrary_11.Replace("#MISSION_NAME#", missionDetailModel.MissionName),
							AppResources.challenge_mission_missionlibrary_12,
							AppResources.common_string_10);

						if (bResult)
							goMissionLibrary();
					} 
				}

				// Reached on every non-null result, including after the alert or the library page
				// has been opened.
				EvtUpdate.Invoke(this, true);
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex.ToString());
			}
			finally
			{
				// Runs on every path, including the early null return.
				EvtIsLoading.Invoke(null, false);
			}
		}

		/// <summary>
		/// Opens the mission library as a modal. The page is held only in a local variable, and its
		/// two events decide how it is popped.
		/// </summary>
		private void goMissionLibrary()
        {
            MissionLibraryPage_New m_MissionLibraryPage = new MissionLibraryPage_New();
            m_MissionLibraryPage.evtClose += M_MissionLibraryPage_evtClose;
            m_MissionLibraryPage.evtAdd += M_MissionLibraryPage_evtAdd;
            Navigation.PushModalAsync(m_MissionLibraryPage, false);
        }

        /// <summary>
        /// A mission was added in the library. The list refetch is queued, the library is popped,
        /// and the host is told right away, so EvtUpdate fires before the new list arrives.
        /// </summary>
        private void M_MissionLibraryPage_evtAdd(object sender, string e)
        {
			Device.BeginInvokeOnMainThread(() => { RequestGetMissionUserList(); });
			Navigation.PopModalAsync(false);
			EvtUpdate.Invoke(this, true);
		}

        /// <summary>
        /// Closing the library without adding only pops it.
        /// </summary>
        private void M_MissionLibraryPage_evtClose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Opens the detail page for the tapped row. It follows the same steps as
        /// TapGestureRecognizerContent_Tapped: set the date, new flag and mission ID, wire the
        /// events, then InitData before the push.
        /// </summary>
        private void MissionDetailView_Clicked(object sender, EventArgs e)
		{
			var btn = (Button)sender;
			if (btn == null)
				return;

			var data = (MissionInfoModel)btn.BindingContext;
			// 6-1 미션 적용 화면 오픈 - 미션 상세
			if (m_MissionDetailPage != null)
			{
				// The old reference is simply replaced here; it is not disposed.
				m_MissionDetailPage = null;
			}
			m_MissionDetailPage = new MissionDetailPage();
			m_MissionDetailPage.MissionDate = m_dtMissionDate;
			m_MissionDetailPage.IsNewLoad = data.IsNew;
			m_MissionDetailPage.MissionLibraryID = data.MissionLibraryID;
			m_MissionDetailPage.EvtClose += View_EvtClose;
			m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
			// InitData runs before the push, with the properties already set.
			m_MissionDetailPage.InitData();

			Navigation.PushModalAsync(m_MissionDetailPage, false);
		}

		/// <summary>
		/// The detail page reported a change. The host is told and the list is refetched with the
		/// same fields RequestGetMissionUserList sends. The view model already exists here, because
		/// detail pages open only from rows and rows are built only after it is created.
		/// </summary>
		private void M_MissionDetailPage_EvtChanged(object sender, EventArgs e)
        {
			EvtUpdate.Invoke(this, true);

			myMissionTodayMissionViewModel.UpdateDate(new FormUrlEncodedContent(
                new[]
                {
                            new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID ),
                            new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID ),
                            new KeyValuePair<string, string>("MissionDate",         m_dtMissionDate.ToString("yyyy-MM-dd") ),
                            new KeyValuePair<string, string>("PageNo",         "1" ),
                            new KeyValuePair<string, string>("LanguageCode",            Settings.GeneralServerLanguage ),
                            new KeyValuePair<string, string>("CountryCode",             Settings.GeneralSettingsCountryCode ),
                            new KeyValuePair<string, string>("AppType",                 ClsInterfaceSettings.getInstance().AppType ),
                            new KeyValuePair<string, string>("AppVersion",              ClsInterfaceSettings.getInstance().AppVersion ),
                            new KeyValuePair<string, string>("OSVersion",               ClsInterfaceSettings.getInstance().OSVersion ),
                            new KeyValuePair<string, string>("PhoneModel",              ClsInterfaceSettings.getInstance().PhoneModel )
                }));
        }

		/// <summary>
		/// Despite its name, this handler is wired to the transparent button over a row's diary
		/// preview, so the sender is a Button.
		/// </summary>
		private void TapGestureRecognizerMissionDiary_Tapped(object sender, EventArgs e)
		{
			var btn = (Button)sender;
			if (btn == null)
				return;

			var data = (MissionInfoModel)btn.BindingContext;
			if (data == null)
				return;

			goMissionDiaryPage(data.MissionLibraryID);
		}

		/// <summary>
		/// The first call builds the view model with the form fields, subscribes to its list and
		/// loading events, binds it and returns. Each later call only passes new fields to
		/// UpdateDate. PageNo is always "1".
		/// </summary>
		private void RequestGetMissionUserList()
		{
            var m = ClsInterfaceSettings.getInstance();
            if (myMissionTodayMissionViewModel == null)
			{
				myMissionTodayMissionViewModel = new MyMissionTodayMissionViewModel(page,
                    new FormUrlEncodedContent(
                        new[]
                        {
                            new KeyValuePair<string, string>("ChallengeID", m.ChallengeID ),
                            new KeyValuePair<string, string>("CUID", m.CUID ),
                            new KeyValuePair<string, string>("MissionDate",         m_dtMissionDate.ToString("yyyy-MM-dd") ),
                            new KeyValuePair<string, string>("PageNo",         "1" ),
                            new KeyValuePair<string, string>("LanguageCode",            Settings.GeneralServerLanguage ),
                            new KeyValuePair<string, string>("CountryCode",             Settings.GeneralSettingsCountryCode ),
                            new KeyValuePair<string, string>("AppType",                 m.AppType ),
                            new KeyValuePair<string, string>("AppVersion",              m.AppVersion ),
                            new KeyValuePair<string, string>("OSVersion",               m.OSVersion ),
                            new KeyValuePair<string, string>("PhoneModel",              m.PhoneModel )
                        }));

				myMissionTodayMissionViewModel.EvtGetMissionDiaryData += MyMissionTodayMissionViewModel_EvtGetMissionDiaryData;
				myMissionTodayMissionViewModel.EvtCloseLoading += MyMissionTodayMissionViewModel_EvtCloseLoading;
				BindingContext = myMissionTodayMissionViewModel;
				return;
			}

            myMissionTodayMissionViewModel.UpdateDate(new FormUrlEncodedContent(
                new[]
                {
                    new KeyValuePair<string, string>("ChallengeID", m.ChallengeID ),
                    new KeyValuePair<string, string>("CUID", m.CUID ),
                    new KeyValuePair<string, string>("MissionDate",         m_dtMissionDate.ToString("yyyy-MM-dd") ),
                    new KeyValuePair<string, string>("PageNo",         "1" ),
                    new KeyValuePair<string, string>("LanguageCode",            Settings.GeneralServerLanguage ),
                    new KeyValuePair<string, string>("CountryCode",             Settings.GeneralSettingsCountryCode ),
                    new KeyValuePair<string, string>("AppType",                 m.AppType ),
                    new KeyValuePair<string, string>("AppVersion",              m.AppVersion ),
                    new KeyValuePair<string, string>("OSVersion",               m.OSVersion ),
                    new KeyValuePair<string, string>("PhoneModel",              m.PhoneModel )
                }));
        }

		/// <summary>
		/// The view model reports that its request finished, so the host's loading state is
		/// cleared.
		/// </summary>
		private void MyMissionTodayMissionViewModel_EvtCloseLoading(object sender, EventArgs e)
		{
			EvtIsLoading.Invoke(null, false);
		}

		/// <summary>
		/// Receives the fetched missions. A null list leaves the current rows as they are. Errors
		/// while building rows are printed rather than thrown.
		/// </summary>
		private void MyMissionTodayMissionViewModel_EvtGetMissionDiaryData(object sender, List<MissionInfoModel> missionInfos)
		{
			try
			{
				if (missionInfos != null)
					SetMissionUserList(missionInfos);
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex.ToString());
			}
			finally
			{
				// Loading is cleared one second later. The timer runs once because the callback
				// returns false.
				Device.StartTimer(TimeSpan.FromSeconds(1), (Func<bool>)(() =>
				{
					EvtIsLoading.Invoke(null, false);
					return false; //True = Repeat again, False = Stop the timer
				}));
			}
		}

		/// <summary>
		/// Rebuilds the whole list. The panel is cleared first, so an empty list leaves it empty.
		/// Each mission gets a vertical block: the mission row, then a diary preview shown when
		/// IsExistDiary is set, then a write-diary prompt shown when IsCompleted is set. The
		/// block's BindingContext is the mission, so every child binding below resolves against it
		/// by inheritance.
		/// </summary>
		private void SetMissionUserList(List<MissionInfoModel> missionInfos)
		{
			pnllistMission.Children.Clear();

			foreach (var missionInfo in missionInfos)
			{
				StackLayout mainView = new StackLayout()
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0,
					BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],

					BindingContext = missionInfo,
				};

				#region MissionView
				// Horizontal row of 60 units: the check box, then name and details, then the new
				// badge, then the next arrow.
				StackLayout view = new StackLayout()
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],
					HeightRequest = 60,
					Margin = new Thickness(16, 8, 16, 8),
				};

				#region CheckButton
				// The off image, the on image and a transparent button share one grid cell. The
				// button is added last, so it lies on top and takes the taps.
				var gridchkbtn = new Grid()
				{
					MinimumWidthRequest = 24,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE"],
					Margin = new Thickness(0, 0, 8, 0),
				};

				var imgCheckBoxOff = new Image
				{
					WidthRequest = 24,
					HeightRequest = 24,
				};

				// Every image source in this method is assigned through a main-thread callback, so
				// the images fill in after the row is built.
				Device.BeginInvokeOnMainThread(() =>
				{
					imgCheckBoxOff.Source = ImageResources.ImageResourceSource("iccheckboxOff.png");
				});

				imgCheckBoxOff.Style = STYLE_CHECKOFF_BUTTONIMAGE;
				imgCheckBoxOff.SetBinding(Image.IsEnabledProperty, "IsCheckable");

				var imgCheckBoxOn = new Image
				{
					WidthRequest = 24,
					HeightRequest = 24,
				};

				Device.BeginInvokeOnMainThread(() =>
				{
					imgCheckBoxOn.Source = ImageResources.ImageResourceSource("iccheckboxOn.png");
				});

				imgCheckBoxOn.Style = STYLE_CHECKON_BUTTONIMAGE;
				// The checked image shows only while IsCompleted is true, covering the unchecked
				// image under it.
				imgCheckBoxOn.SetBinding(Image.IsVisibleProperty, "IsCompleted");
				imgCheckBoxOn.SetBinding(Image.IsEnabledProperty, "IsCheckable");

				// The button also gets its own BindingContext, because BtnCheck_Clicked reads the
				// mission from it.
				var check_btn = new Button()
				{
					BackgroundColor = Color.Transparent,
					WidthRequest = 24,
					HeightRequest = 24,
					BindingContext = missionInfo,
				};
				check_btn.Clicked += BtnCheck_Clicked;

				gridchkbtn.Children.Add(imgCheckBoxOff);
				gridchkbtn.Children.Add(imgCheckBoxOn);
				gridchkbtn.Children.Add(check_btn);
				#endregion CheckButton

				#region MissionNameDDayContainer
				// One recognizer is attached to three views: the text stack, the new-badge grid
				// and the arrow grid. The handler reads the mission from whichever view raised the
				// tap.
				var gestureRecognizerContent = new TapGestureRecognizer()
				{
					BindingContext = missionInfo,
				};
				gestureRecognizerContent.Tapped += TapGestureRecognizerContent_Tapped;

				var missioninfoStack = new StackLayout()
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center,
				};
				missioninfoStack.GestureRecognizers.Add(gestureRecognizerContent);


				#region MissionCategoryView
				// The category's text and colors all come from converters on MissionCategory.
				var katView = new BaseBorderLabel
				{
					TextColor = Color.White,
					TextColorHex = "FFFFFF",
					FontSize = 10,
				};
				katView.SetBinding(BaseBorderLabel.TextProperty, new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryNameConverter()));
				katView.SetBinding(BaseBorderLabel.BorderColorHexProperty, new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryColorConverter()));
				katView.SetBinding(BaseBorderLabel.BorderFillColorHexProperty, new Binding("MissionCategory", BindingMode.OneWay, new MissionCategoryColorConverter()));
				#endregion MissionCategoryView

				#region MissionName
				Grid grid_container = new Grid()
				{
					Margin = new Thickness(0, 1, 0, 1),
					RowDefinitions = {
						new RowDefinition { Height = GridLength.Auto },
					},
					ColumnDefinitions = {
						new ColumnDefinition { Width = GridLength.Star },
					}
				};

				//View
                Grid grid_host = new Grid()
                {
                    RowDefinitions = {
						//Row1
						new RowDefinition { Height = GridLength.Auto },
					},
					ColumnDefinitions = {
						//Col1 : NAME
						new ColumnDefinition { Width = GridLength.Auto },
                    }
                };

				//Name
				MultiLineLabel infoLabel = new MultiLineLabel()
                {
                    Lines = 1,
					LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14,
                };
				infoLabel.SetBinding(Label.TextProperty, "MissionName");
				infoLabel.SetBinding(Label.TextColorProperty, new Binding("IsCompleted", BindingMode.OneWay, new MissionNameColorConverter()));

                // A one-unit gray label in the same cell as the name, shown when IsCompleted is
                // true, so it is drawn across the name of a completed mission.
                Label empLabel = new Label() 
                {
                    HorizontalTextAlignment = TextAlignment.Start,
					BackgroundColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],
					HeightRequest = 1,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 5, 0, 0),
                };
                empLabel.SetBinding(Label.IsVisibleProperty, "IsCompleted");

                //Column
                grid_host.Children.Add(infoLabel);
                grid_host.Children.Add(empLabel);
				grid_container.Children.Add(grid_host);
				#endregion MissionName

				#region MissionTimeView Alrt
				var timeView = new StackLayout()
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
				};

				// Three alert icons share this 12 by 12 cell. Their visibility bindings decide
				// which one shows: a converter on IsCompleted, IsCompleted directly, and a
				// converter on MissionTime.
				var gridTime = new Grid()
				{
					WidthRequest = 12,
					HeightRequest = 12,
					ColumnSpacing = 0,
					RowSpacing = 0,
				};

				var alertView = new Image
				{ WidthRequest = 12, HeightRequest = 12, };
				Device.BeginInvokeOnMainThread(() =>
				{
					alertView.Source = ImageResources.ImageResourceSource("btnNotiOnGray.png");
				});
				alertView.SetBinding(Image.IsVisibleProperty, new Binding("IsCompleted", BindingMode.OneWay, new MissionAlertCompletedConverter()));

				var alertViewComplete = new Image
				{ WidthRequest = 12, HeightRequest = 12, };
				Device.BeginInvokeOnMainThread(() =>
				{
					alertViewComplete.Source = ImageResources.ImageResourceSource("btnNotiOffGray.png");
					
				});
				alertViewComplete.SetBinding(Image.IsVisibleProperty, new Binding("IsCompleted", BindingMode.OneWay));

				var alertViewNonTime = new Image
				{ WidthRequest = 12, HeightRequest = 12, };
				Device.BeginInvokeOnMainThread(() =>
				{
					alertViewNonTime.Source = ImageResources.ImageResourceSource("btnNotiOffGray.png");
					
				});
				alertViewNonTime.SetBinding(Image.IsVisibleProperty, new Binding("MissionTime", BindingMode.OneWay, new MissionAlertNoneTimeConverter()));

				gridTime.Children.Add(alertView);
				gridTime.Children.Add(alertViewComplete);
				gridTime.Children.Add(alertViewNonTime);

				var lblTime = new MultiLineLabel()
				{
					Lines = 1,
					LineBreakMode = LineBreakMode.TailTruncation,
					Margin = new Thickness(0, 0, 0, 0),
					HorizontalTextAlignment = TextAlignment.Start,
					FontSize = 10,
					FontAttributes = FontAttributes.None,
					TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY2"],
				};
				lblTime.SetBinding(Label.TextProperty, new Binding("MissionTime", BindingMode.TwoWay, new MissionTimeConverter()));

				timeView.Children.Add(gridTime);
				timeView.Children.Add(lblTime);
				#endregion MissionTimeView Alrt

				missioninfoStack.Children.Add(katView);
				missioninfoStack.Children.Add(grid_container);
				missioninfoStack.Children.Add(timeView);
				#endregion MissionNameDDayContainer

				var missionView_gridNew = new Grid
				{
					MinimumWidthRequest = 24,
					VerticalOptions = LayoutOptions.Fill,
				};
				missionView_gridNew.GestureRecognizers.Add(gestureRecognizerContent);
				var image_new = new Image
				{
					WidthRequest = 24,
					HeightRequest = 24,
				};
				Device.BeginInvokeOnMainThread(() =>
				{
					image_new.Source = ImageResources.ImageResourceSource("imgnewstory.png");
				});
				// The new badge shows only when IsNew is true.
				image_new.SetBinding(Image.IsVisibleProperty, "IsNew");
				missionView_gridNew.Children.Add(image_new);

				Grid missionView_grid_next = new Grid
				{
					MinimumWidthRequest = 24,
					HorizontalOptions = LayoutOptions.End,
				};
				missionView_grid_next.GestureRecognizers.Add(gestureRecognizerContent);
				var image_next = new Image
				{
					WidthRequest = 24,
					HeightRequest = 24,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.End,
				};
				Device.BeginInvokeOnMainThread(() =>
				{
					image_next.Source = ImageResources.ImageResourceSource("btnPaginationNext.png");
				});
				missionView_grid_next.Children.Add(image_next);

				view.Children.Add(gridchkbtn);
				view.Children.Add(missioninfoStack);
				view.Children.Add(missionView_gridNew);
				view.Children.Add(missionView_grid_next);
				mainView.Children.Add(view);
				#endregion MissionView

				#region DiaryView
				var diaryView = new Grid
				{
				};
				// The diary preview is shown only when the mission has a diary.
				diaryView.SetBinding(Grid.IsVisibleProperty, "IsExistDiary");

				#region DiaryContentsView
				var diaryContentsView =
				new StackLayout()
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					HeightRequest = 64,
					Padding = new Thickness(24, 0, 16, 0),
				};

				#region ArrowIconView
				var imgSubdirectoryArrowRight = new Image()
				{
					WidthRequest = 16,
					HeightRequest = 16,
					Margin = new Thickness(0, 0, 8, 0),
					VerticalOptions = LayoutOptions.Start,
				};
				Device.BeginInvokeOnMainThread(() =>
				{
					imgSubdirectoryArrowRight.Source = ImageResources.ImageResourceSource("icSubdirectoryArrowRight.png");
				});
				#endregion ArrowIconView

				//Grid Thumb1, Default
				var diaryThumb = new Grid
				{
					//header thumbnail
					RowDefinitions = {
						new RowDefinition { Height = new GridLength(64) },
					},
					ColumnDefinitions = {
						new ColumnDefinition { Width = new GridLength(64) },
					},
					Margin = new Thickness(0, 0, 8, 0),
					VerticalOptions = LayoutOptions.Start,
				};

				#region ImageThumbnail1
				// The real thumbnail and the placeholder share one 64 by 64 cell. Converters on
				// DiaryImage1_Thumbnail choose which of the two is visible.
				var image_thumb_1 = new Image
				{
					WidthRequest = 64,
					HeightRequest = 64,
					Aspect = Aspect.AspectFill,
					BackgroundColor = Color.FromHex("F4F4F4"),
				};
				image_thumb_1.SetBinding(Image.SourceProperty, "DiaryImage1_Thumbnail");
				image_thumb_1.SetBinding(Image.IsVisibleProperty, new Binding("DiaryImage1_Thumbnail", BindingMode.TwoWay, new ThumbnailIsVisibleConverter()));

				var image_thumb1_default = new Image
				{
					WidthRequest = 64,
					HeightRequest = 64,
					Aspect = Aspect.AspectFill,
					BackgroundColor = Color.FromHex("F4F4F4"),
				};
				Device.BeginInvokeOnMainThread(() =>
				{
					image_thumb1_default.Source = ImageResources.ImageResourceSource("imageOffTextOn.png");
				});
				image_thumb1_default.SetBinding(Image.IsVisibleProperty, new Binding("DiaryImage1_Thumbnail", BindingMode.OneWay, new ThumbnailDefaultIsVisibleConverter()));
				#endregion ImageThumbnail1

				#region DiaryContentsLabel
				var contentsLabel = new MultiLineLabel()
				{
					FontSize = 12,
					Margin = new Thickness(0, 8, 0, 8),
					TextColor = (Color)DefaultResource["COLOR_TEXT_GRAY"],
					Lines = 3,
					LineBreakMode = LineBreakMode.TailTruncation,
				};
				contentsLabel.SetBinding(Label.TextProperty, "DiaryContents");
				#endregion DiaryContentsLabel

				//button
				var missionDiaryHeaderBtn = new Button
				{
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.Fill,
					BindingContext = missionInfo,
				};
				missionDiaryHeaderBtn.Clicked += TapGestureRecognizerMissionDiary_Tapped;

				//header thumbnail
				//Thumb1
				diaryThumb.Children.Add(image_thumb_1);
				diaryThumb.Children.Add(image_thumb1_default);

				#region Contents DiaryAdded
				diaryContentsView.Children.Add(imgSubdirectoryArrowRight);
				diaryContentsView.Children.Add(diaryThumb);
				diaryContentsView.Children.Add(contentsLabel);
				#endregion Contents DiaryAdded
				#endregion DiaryContentsView

				diaryView.Children.Add(diaryContentsView);
				diaryView.Children.Add(missionDiaryHeaderBtn);
				#endregion DiaryView

				Grid check_diaryView = new Grid()
				{
					RowSpacing = 0,
					Margin = 0,
					Padding = 0,
				};
				// The write prompt area exists only for completed missions. Inside it, visibility
				// is further gated by a converter on IsExistDiary.
				check_diaryView.SetBinding(Grid.IsVisibleProperty, "IsCompleted");

				#region CRUDView
				var diarycrudView =
				new StackLayout()
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0,
				};
				diarycrudView.SetBinding(Grid.IsVisibleProperty, new Binding("IsExistDiary", BindingMode.TwoWay, new IsExistDiaryConverter()));

				#region WriteDiarydIconView
				var imgWriteDiaryTop = new Image()
				{
					WidthRequest = 8,
					HeightRequest = 4,
					VerticalOptions = LayoutOptions.Center,
				};
				Device.BeginInvokeOnMainThread(() =>
				{
					imgWriteDiaryTop.Source = ImageResources.ImageResourceSource("imgWriteDiaryTop.png");
				});
				#endregion WriteDiarydIconView

				Grid goDiaryImage = new Grid
				{
					RowSpacing = 0,
					Margin = new Thickness(0, 0, 0, 12),
				};

				// Opens the diary page through btnRecordMyMission_Clicked, which needs the
				// BindingContext set here.
				Button buttonGoDiaryWrite = new Button
				{
					WidthRequest = 240,
					HeightRequest = 36,
					CornerRadius = 4,
					BackgroundColor = Color.FromHex("2196F3"),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					BindingContext = missionInfo,
					TextColor = Color.White,
					FontSize = 12,
					FontAttributes = FontAttributes.Bold,
					Text = AppResources.challenge_mission_mymission_today_6
				};
				buttonGoDiaryWrite.Clicked += btnRecordMyMission_Clicked;

				goDiaryImage.Children.Add(buttonGoDiaryWrite);

				diarycrudView.Children.Add(imgWriteDiaryTop);
				diarycrudView.Children.Add(goDiaryImage);

				check_diaryView.Children.Add(diarycrudView);
				#endregion CRUDView

				mainView.Children.Add(diaryView);
				mainView.Children.Add(check_diaryView);
				pnllistMission.Children.Add(mainView);
			}
		}

		/// <summary>
		/// Exact type comparisons are used, so a sender that derives from StackLayout, Grid or
		/// Button leaves data null and the tap is ignored.
		/// </summary>
		private void TapGestureRecognizerContent_Tapped(object sender, EventArgs e)
		{
			MissionInfoModel data = null;

			if (sender.GetType() == typeof(StackLayout))
			{
				var s = (StackLayout)sender;
				data = (MissionInfoModel)s.BindingContext;
			}
			else if (sender.GetType() == typeof(Grid))
			{
				var s = (Grid)sender;
				data = (MissionInfoModel)s.BindingContext;
			}
			else if (sender.GetType() == typeof(Button))
			{
				var s = (Button)sender;
				data = (MissionInfoModel)s.BindingContext;
			}

			if (data == null)
				return;

			// 6-1 미션 적용 화면 오픈 - 미션 상세
			if (m_MissionDetailPage != null)
			{
				m_MissionDetailPage = null;
			}
			// Same steps as MissionDetailView_Clicked: set the date, new flag and mission ID, wire
			// close and change, InitData, then push without animation.
			m_MissionDetailPage = new MissionDetailPage();
			m_MissionDetailPage.MissionDate = m_dtMissionDate;
			m_MissionDetailPage.IsNewLoad = data.IsNew;
			m_MissionDetailPage.MissionLibraryID = data.MissionLibraryID;
			m_MissionDetailPage.EvtClose += View_EvtClose;
			m_MissionDetailPage.EvtChanged += M_MissionDetailPage_EvtChanged;
			m_MissionDetailPage.InitData();

			Navigation.PushModalAsync(m_MissionDetailPage, false);
		}

		/// <summary>
		/// Opens the diary page for one mission on the current date. Its close goes through the
		/// shared View_EvtClose.
		/// </summary>
		private void goMissionDiaryPage(string strMissionLibraryID)
        {
            if (m_MissionDiaryPage != null)
            {
                m_MissionDiaryPage = null;
            }
            // The date is passed as text, in the same format the server requests use.
            m_MissionDiaryPage = new MissionDiaryPage(m_dtMissionDate.ToString("yyyy-MM-dd"), strMissionLibraryID);
            m_MissionDiaryPage.evtClose += View_EvtClose;
            m_MissionDiaryPage.EvtUpdate += M_MissionDiaryPage_EvtUpdate;
            Navigation.PushModalAsync(m_MissionDiaryPage, false);
        }

        /// <summary>
        /// The diary changed. Loading is turned on, the flag is forwarded to the host, and the list
        /// is refetched. Loading is turned off again by the view model's events.
        /// </summary>
        private void M_MissionDiaryPage_EvtUpdate(object sender, bool e)
        {
            EvtIsLoading.Invoke(null, true);
            EvtUpdate.Invoke(this, e);

			var m = ClsInterfaceSettings.getInstance();
			myMissionTodayMissionViewModel.UpdateDate(new FormUrlEncodedContent(
				new[]
				{
					new KeyValuePair<string, string>("ChallengeID", m.ChallengeID ),
					new KeyValuePair<string, string>("CUID", m.CUID ),
					new KeyValuePair<string, string>("MissionDate",         m_dtMissionDate.ToString("yyyy-MM-dd") ),
					new KeyValuePair<string, string>("PageNo",         "1" ),
					new KeyValuePair<string, string>("LanguageCode",            Settings.GeneralServerLanguage ),
					new KeyValuePair<string, string>("CountryCode",             Settings.GeneralSettingsCountryCode ),
					new KeyValuePair<string, string>("AppType",                 m.AppType ),
					new KeyValuePair<string, string>("AppVersion",              m.AppVersion ),
					new KeyValuePair<string, string>("OSVersion",               m.OSVersion ),
					new KeyValuePair<string, string>("PhoneModel",              m.PhoneModel )
				}));
		}
		#region Server Ipml
		/// <summary>
		/// A new ClsMissionComplete is made on each click. The callback is subscribed before the
		/// request is sent, so the result always reaches
		/// SetMissionCompleteViewModel_EvtCheckRadioButtonAsync.
		/// </summary>
		private void RequestSetMissionComplete(bool bIsCompleted, string strMissionLibraryID)
		{
			var m = ClsInterfaceSettings.getInstance();

			var setMissionCompleteViewModel = new ClsMissionComplete();
			setMissionCompleteViewModel.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButtonAsync;
			setMissionCompleteViewModel.RequestSetMissionComplete(m.ChallengeID, m.CUID,
                                                                        m_dtMissionDate.ToString("yyyy-MM-dd"),
                                                                        bIsCompleted,
                                                                        strMissionLibraryID);
        }
        #endregion

        /// <summary>
        /// The disposing argument is not read; the same cleanup runs either way. The flag is set
        /// first, so a second call, even one made during cleanup, returns at once.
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

				// The resource dictionary field is emptied and dropped along with the pages.
				if (resourceDictionary != null)
				{
					resourceDictionary.Clear();
				}
				resourceDictionary = null;

				// Passes ScrollMainView to CommonUtils.RemoveSubview as the last view-tree cleanup
				// step.
				CommonUtils.RemoveSubview(ScrollMainView);

				m_CheckMissionData = null;
				myMissionTodayMissionViewModel = null;
			}
		}
		/// <summary>
		/// Public entry point; it always runs the full cleanup through Dispose(true).
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}
    }
}
