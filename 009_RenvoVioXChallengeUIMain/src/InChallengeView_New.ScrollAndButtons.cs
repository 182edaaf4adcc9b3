/*
 * Handles scrolling and button events for the challenge dashboard view. As the main scroll view
 * nears its bottom, it loads the timeline list three items at a time. It also snaps a two-page
 * horizontal scroller, opens mission and WelveTra pages, moves the timeline between days and
 * routes taps on timeline card buttons. ScrollMainView_Scrolled and PnllisTimeLine_EvtComplete
 * share m_bIsScrolling, m_dScRolledY and the two m_nTestScrolledEventCount counters: the first
 * sets them when a load starts and the second resets them when it ends. The click and callback
 * handlers catch every exception, invoke EvtSetVisibleTabBlank with false, and log the exception
 * to the debug output and to ServerLog.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.UI.Touch;
using RenvoVio.X.Challenge.UI.WelveTra;
using RenvoVio.X.Challenge.UI.Info;

using Xamarin.Forms;

using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.Media;
using SkiaSharp;
using Syncfusion.SfAutoComplete.XForms;

namespace RenvoVio.X.Challenge.UI.Main
{
	public partial class InChallengeView_New :ContentView, IDisposable
	{
		/// <summary>
		/// Drives incremental loading of pnllisTimeLine. While a load is running, it holds the
		/// scroll position where the load began. Otherwise it checks whether ScrollY has passed the
		/// bottom threshold and, if so, schedules a deferred check that loads three more items.
		/// </summary>
		private void ScrollMainView_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
		{
			{
				// While items are being added, each scroll event jumps back to the saved offset so
				// the view does not drift; ScrollToAsync is not awaited.
				if (m_bIsScrolling && m_dScRolledY > 0) {
					ScrollMainView.ScrollToAsync(0, m_dScRolledY, false);
				} else {
					if(pnllisTimeLine != null) {
						if(pnllisTimeLine.LoadItemsSource != null) {
							// Once the loaded count reaches the full ItemsSource count, there is
							// nothing left to load, so the event is ignored. Count() is the LINQ
							// extension and may enumerate the source.
							if(pnllisTimeLine.LoadItemsSource.Count >= pnllisTimeLine.ItemsSource.Count()) {
								return;
							}
						}
					}

					// Threshold example: content height 3000, view height 800, pnlBottom 100 and
					// pnlBlankView 100 give 3000 - 800 - 100 - 100 = 2000, so a ScrollY of 2050
					// passes it and 1900 does not.
					if (ScrollMainView.ScrollY > (ScrollMainView.ContentSize.Height - ScrollMainView.Height - pnlBottom.Height - pnlBlankView.Height)) {
						if(pnllisTimeLine != null && pnllisTimeLine.LoadItemsSource != null
							&& pnllisTimeLine.LoadItemsSource.Count < pnllisTimeLine.ItemsSource.Count()) {
							// Only the first crossing records the offset; later crossings reuse it
							// until a completed load or a later event below the threshold sets it
							// back to 0.
							if(m_dScRolledY <= 0) {
								m_dScRolledY = ScrollMainView.ScrollY;
							}

							ScrollMainView.ScrollToAsync(0, m_dScRolledY, false);
						}
						else {
							// Reached when the list or LoadItemsSource is null or every item is
							// already loaded; the flag marks the timeline as fully loaded.
							m_IsTimeLineAllData = true;
						}

						// Counter 1 counts crossings and counter 2 counts the deferred callbacks
						// as they run. If a burst of three events queues its callbacks before any
						// runs, counter 1 is 3 when they execute, so only the third callback
						// (counter 2 = 3) matches and starts a load.
						m_nTestScrolledEventCount1++;

						// The deferred callback tests the threshold again, because the content
						// size and position may have changed since the event was raised.
						Device.BeginInvokeOnMainThread(() => {
							var temp = ScrollMainView.ContentSize;

							if (ScrollMainView.ScrollY > (ScrollMainView.ContentSize.Height - ScrollMainView.Height - pnlBottom.Height - pnlBlankView.Height)) {
								// Without a list to load into, both counters are cleared so later
								// comparisons start from zero.
								if(pnllisTimeLine == null || pnllisTimeLine.LoadItemsSource == null) {
									m_nTestScrolledEventCount1 = 0;
									m_nTestScrolledEventCount2 = 0;  
									return;
								}
								m_nTestScrolledEventCount2++;

								if(pnllisTimeLine.LoadItemsSource.Count < pnllisTimeLine.ItemsSource.Count()) {
									if(m_nTestScrolledEventCount1 == m_nTestScrolledEventCount2) {
										m_bIsScrolling = true;
										
										// Records the expected count after this load, matching the
										// AddView(3) call below; for example, 12 loaded items give
										// 15.
										m_nScrollLoadItemsCount = pnllisTimeLine.LoadItemsSource.Count + 3;
										SetIsLoading(true);

										// A large temporary height gives the list room while items
										// are appended; PnllisTimeLine_EvtComplete later shrinks
										// it to fit the last child.
										pnllisTimeLine.HeightRequest = 15000;
										// AddView is queued back onto the main thread, so it runs
										// after the current callback returns rather than inside
										// it.
										Task.Run(() => {
											Device.BeginInvokeOnMainThread(async () => {
												await pnllisTimeLine.AddView(3);
											});
										});
									}
								} else {
									m_IsTimeLineAllData = true;
								}
							} else {
								// Below the threshold, a callback that matches the latest event
								// clears the saved offset, so the next crossing records a fresh
								// one.
								m_nTestScrolledEventCount2++;
								if(m_nTestScrolledEventCount1 == m_nTestScrolledEventCount2) {
									m_dScRolledY = 0;
								}
							}
						});
					}
				}
			}
		}
		/// <summary>
		/// Highlights the page button that matches the horizontal position. The content holds two
		/// pages of half its width each, so a quarter of the content width is the midpoint of the
		/// first page; with content width 800, ScrollX up to 200 highlights btnViewpage1.
		/// </summary>
		private void PageView_Scrolled(object sender, ScrolledEventArgs e)
		{
			ScrollView scrollView = sender as ScrollView;
			var contentSizewWidth = scrollView.ContentSize.Width;
			var scrollWidth = scrollView.Width;

			if (e.ScrollX <= (scrollView.ContentSize.Width / 2 / 2))
			{
				btnViewpage1.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE2"];
				btnViewpage2.BackgroundColor = Color.LightGray;

			}
			else
			{
				btnViewpage1.BackgroundColor = Color.LightGray;
				btnViewpage2.BackgroundColor = (Color)DefaultResource["COLOR_BACKGROUND_ACTIVE2"];
			}
		}

		/// <summary>
		/// Pressed and Moved are ignored. On Released or Cancelled, the scroller snaps to page 0 at
		/// x = 0 or to page 1 at x = half the content width, using the same quarter-width split as
		/// PageView_Scrolled.
		/// </summary>
		private void ScrollTouchEffectAction(object sender, TouchActionEventArgs args)
		{
			switch (args.Type)
			{
				case TouchActionType.Pressed:
				case TouchActionType.Moved:
					break;
				case TouchActionType.Released:
				case TouchActionType.Cancelled:
					if(scrollPageView.ScrollX <= (scrollPageView.ContentSize.Width / 2 / 2)) {
						//상대가 운동 미션 
						scrollPageView.ScrollToAsync(0, scrollPageView.Y, true);
					} else {
						//내가 운동미션
						scrollPageView.ScrollToAsync(scrollPageView.ContentSize.Width / 2, scrollPageView.Y, true);
					}
					break;
			}
		}

		/// <summary>
		/// Forwards the click to evtViewReport_Clicked; any exception from the handler is caught
		/// and logged here.
		/// </summary>
		private void ViewReport_Clicked(object sender, EventArgs e)
		{
			try
			{
				evtViewReport_Clicked(sender, e);
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Chooses a WelveTra page index from the button that was clicked and passes it on. Buttons
		/// 3 and 4 both map to page 1, and any other sender leaves the index at 0. A sender that is
		/// not a Button throws on the cast, and the catch handles it.
		/// </summary>
		private void AddViewWelveTra_Clicked(object sender, EventArgs e)
		{
			try
			{
				SetIsLoading(true);

				int nPage = 0;	//0:차트 1:숫자 2:WelveTraScore
				if (((Button)sender).Id == btnAddViewWelveTra1.Id)
				{
					nPage = 0;
				}
				else if (((Button)sender).Id == btnAddViewWelveTra2.Id)
				{
					nPage = 2;
				}
				else if (((Button)sender).Id == btnAddViewWelveTra3.Id)
				{
					nPage = 1;
				}
				else if (((Button)sender).Id == btnAddViewWelveTra4.Id)
				{
					nPage = 1;
				}

				// The loading indicator is cleared by a one-shot timer two seconds later, whether
				// or not the page is ready yet; returning false from the callback stops the timer
				// repeating.
				evtAddViewWelveTra_Clicked(sender, nPage);
				Device.StartTimer(TimeSpan.FromSeconds(2), () => {
					SetIsLoading(false);
					return false;
				});
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);

				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Opens a new MyMissionPage on a tab chosen by the clicked button: buttons 1 and 4 give 1,
		/// button 2 gives 2, button 3 gives 0, and btnAddViewMission gives 3. It wires close,
		/// update and photo callbacks before showing the page, and then clears the loading
		/// indicator two seconds later.
		/// </summary>
		private void AddViewMission_Clicked(object sender, EventArgs e)
		{
			try
			{
				SetIsLoading(true);

				int nPage = 0;  //0:종목 //1:입력 //2:기록
				if (((Button)sender).Id == btnAddViewMission1.Id || ((Button)sender).Id == btnAddViewMission4.Id)
				{
					nPage = 1;
				}
				else if (((Button)sender).Id == btnAddViewMission2.Id)
				{
					nPage = 2;
				}
				else if (((Button)sender).Id == btnAddViewMission3.Id)
				{
					nPage = 0;
				}
				else if (((Button)sender).Id == btnAddViewMission.Id)
				{
					nPage = 3;
				}

				if (m_MyMissionPage != null)
				{
					m_MyMissionPage = null;
				}

				// Each click builds a fresh page, so the handlers below are attached to the new
				// instance only.
				m_MyMissionPage = new MyMissionPage(null, nPage);
				m_MyMissionPage.evtClose += View_EvtClose;
				m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate; ;
				m_MyMissionPage.EvtTakePhoto += M_MyMissionPage_EvtTakePhoto;

				m_MyMissionPage.Page = nPage;
				evtShowPage(sender, m_MyMissionPage);

				Device.StartTimer(TimeSpan.FromSeconds(2), () => {
					SetIsLoading(false);
					return false;
				});
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Passes the photo arguments from the mission page to evtTimeLineLanding, if it has a
		/// subscriber.
		/// </summary>
		private void M_MyMissionPage_EvtTakePhoto(object sender, string[] e)
		{
			try
			{
				evtTimeLineLanding?.Invoke(sender, e);
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Called after a mission changes. It resets the all-data flag and empties the timeline
		/// before GetDashboardData, so the list is rebuilt from the first item instead of appending
		/// to stale rows.
		/// </summary>
		public void M_MyMissionPage_EvtUpdate(object sender, string e)
		{
			try
			{
				m_IsTimeLineAllData = false;
				pnllisTimeLine.ClearAll();
				GetDashboardData();
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);

				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Always opens the mission page on tab 0, closing through a lambda that forwards to
		/// View_EvtClose, and clears the loading indicator before the page is shown.
		/// </summary>
		private void AddMission_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (m_MyMissionPage != null)
				{
					m_MyMissionPage = null;
				}

				m_MyMissionPage = new MyMissionPage(null, 0);
				m_MyMissionPage.evtClose += (s, v) => {
					View_EvtClose(s, v);
				};
				m_MyMissionPage.EvtUpdate += M_MyMissionPage_EvtUpdate; ;
				m_MyMissionPage.EvtTakePhoto += M_MyMissionPage_EvtTakePhoto;

				SetIsLoading(false);
				evtShowPage(sender, m_MyMissionPage);
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Stores the model in the field before starting the task, because AddMissionPageCreate
		/// runs on a thread-pool thread and reads it from there. The task is not awaited, so
		/// exceptions inside it do not reach this catch.
		/// </summary>
		public void MainView_AddMission_Clicked(ChallengeLandingModel challengeLandingModel)
		{
			try
			{
				this.challengeLandingModel = challengeLandingModel;

				Task.Run(AddMissionPageCreate);
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Hides the error overlay first, so a reload that fails again can show it anew.
		/// </summary>
		private void NetworkErrorRefresh_Clicked(object sender, EventArgs e)
		{
			try
			{
				gridNetworkError.IsVisible = false;
				GetDashboardData();
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Opens the popup link only when the settings singleton holds both a CUID and a
		/// ChallengeID. Otherwise it just clears the loading indicator.
		/// </summary>
		private void goAdButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CUID)
					|| string.IsNullOrEmpty(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().ChallengeID))
				{
					SetIsLoading(false);
					return;
				}

				if(!string.IsNullOrEmpty(clsChallengeDashboardModel.MyPopupView.LinkUrl)) {
					// IndexOf("http") == 0 accepts any link starting with http, including https;
					// other values are ignored here. Errors from building or opening the Uri are
					// swallowed by the inner catch, so the tab is not blanked.
					if(clsChallengeDashboardModel.MyPopupView.LinkUrl.IndexOf("http") == 0) {
						try
						{
							Device.OpenUri(new Uri(clsChallengeDashboardModel.MyPopupView.LinkUrl));
						} catch {

						}
					}
				}
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		private void CloseAdViewButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				gridAdView.IsVisible = false;
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Runs when the timeline finishes adding items. On the main thread it fits the list height
		/// to the bottom of its last child; for example, a last child at Y 2400 with height 300
		/// gives 2700. It then re-enables the views and clears all scroll-loading state so the next
		/// bottom crossing can start a new load.
		/// </summary>
		private void PnllisTimeLine_EvtComplete(object sender, EventArgs e)
		{
			try
			{
				// Only the scheduling is inside the try; exceptions raised inside the lambda are
				// not caught by this handler.
				Device.BeginInvokeOnMainThread(() => {
					if (pnllisTimeLine.Children.Count > 0)
					{
						pnllisTimeLine.HeightRequest = pnllisTimeLine.Children[pnllisTimeLine.Children.Count - 1].Y + pnllisTimeLine.Children[pnllisTimeLine.Children.Count - 1].Height;
					}

					pnllisTimeLine.IsEnabled = true;
					ScrollMainView.IsEnabled = true;

					m_nTestScrolledEventCount1 = 0;
					m_nTestScrolledEventCount2 = 0;
					m_dScRolledY = 0;
					m_bIsScrolling = false;

					SetIsLoading(false);
				});
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Steps the timeline back one day. It returns early when the model or the start date is
		/// null, or when SetValidateCurrentDay for the start date is not positive. It then
		/// refreshes the date label, clears the list and reloads it.
		/// </summary>
		private void TimeLineDateTimeLeft_Clicked(object sender, EventArgs e)
		{
			//이전 날짜 누르는거
			try
			{
				if(clsChallengeDashboardModel == null)
				{
					return;
				}

				if (clsChallengeDashboardModel.ChallengeStartDate == null)
				{
					return;
				}
				if (SetValidateCurrentDay(clsChallengeDashboardModel.ChallengeStartDate) <= 0)
				{
					return;
				}


				var dt = dtCurrentDay;
				dtCurrentDay = dtCurrentDay.AddDays(-1);

				SetTimeLineDateTime();

				m_IsTimeLineAllData = false;
				pnllisTimeLine.ClearAll();

				GetDashboardData();

				pnllisTimeLine.HeightRequest = 15000;
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);

				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Steps the timeline forward one day unless SetValidateCurrentDay returns 0 or more for
		/// the challenge end date or for today formatted as yyyy-MM-dd. The model is not
		/// null-checked, so a null dashboard model throws and the catch handles it.
		/// </summary>
		private void TimeLineDateTimeRight_Clicked(object sender, EventArgs e)
		{
			//다음 날짜 누르는거
			try
			{
				if (SetValidateCurrentDay(clsChallengeDashboardModel.ChallengeEndDate) >= 0)
				{
					return;
				}

				var checkDay = DateTime.Today;
				checkDay = checkDay.Date;
				if (SetValidateCurrentDay(checkDay.ToString("yyyy-MM-dd")) >= 0)
				{
					return;
				}

				dtCurrentDay = dtCurrentDay.AddDays(1);

				SetTimeLineDateTime();

				m_IsTimeLineAllData = false;
				pnllisTimeLine.ClearAll();

				GetDashboardData();

				pnllisTimeLine.HeightRequest = 15000;
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);

				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// If the timeline already shows today, it scrolls to the current-time position or reloads
		/// once to reach it. Otherwise it switches to today, clears the list and reloads with
		/// m_bIdMoveToNow set, so the loaded data can move to the current time.
		/// </summary>
		private void TimeLineMoveToday_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (dtCurrentDay.Date.CompareTo(DateTime.Today.Date) == 0)
				{
					double dTotalHeight = 0;
					bool bIsLoadedNow = false;
					// GetHeightPanel reports, through bIsLoadedNow, whether the current-time entry
					// for m_strCurrentGroupCode is already in the list, and returns the height to
					// scroll past.
					dTotalHeight = GetHeightPanel(pnllisTimeLine, m_strCurrentGroupCode, ref dTotalHeight, ref bIsLoadedNow);
					// m_IsLoadedNow limits this reload to once; later taps fall through to the
					// scroll branch even if the entry is still missing.
					if(!bIsLoadedNow && !m_IsLoadedNow) {
						//1개 이상일 경우 첫화면에서는 현재시간이 로딩되지 않은경우
						m_bIdMoveToNow = true;
						m_IsTimeLineAllData = true;

						GetDashboardData();

						pnllisTimeLine.HeightRequest = 15000;
						m_IsLoadedNow = true;
					} else {
						// Target offset example: list Y 400 and dTotalHeight 1500 give 1810. With
						// content height 3000 and view height 800, the maximum offset is 2200, so
						// the view scrolls to 1810; a target of 2500 would be clamped to 2200.
						double dMoveHeight = pnllisTimeLine.Y + dTotalHeight - 90;
						if (dMoveHeight < (ScrollMainView.ContentSize.Height - ScrollMainView.Height)) {
							ScrollMainView.ScrollToAsync(0, dMoveHeight, true);
						} else {
							ScrollMainView.ScrollToAsync(0, (ScrollMainView.ContentSize.Height - ScrollMainView.Height), true);
						}
					}
				}
				else
				{
					dtCurrentDay = DateTime.Today;

					SetTimeLineDateTime();

					m_bIdMoveToNow = true;
					m_IsTimeLineAllData = true;
					pnllisTimeLine.ClearAll();

					GetDashboardData();

					pnllisTimeLine.HeightRequest = 15000;
				}

			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}

		/// <summary>
		/// Routes a timeline card button by the exact runtime type of its BindingContext;
		/// subclasses do not match the typeof checks. For link cards, an empty LinkUrl does
		/// nothing, a URL starting with http opens externally on the main thread with errors
		/// swallowed, and any other value goes to goTimeLineLanding with LinkUrl and LinkData. A
		/// null BindingContext throws on GetType, and the outer catch handles it.
		/// </summary>
		private void InChallengeTimeListViewCell_EvtContentButton_Clicked(object sender, EventArgs e)
		{
			//버튼이벤트 이동
			try
			{
				var button = (Button)sender;
				Type itemType = button.BindingContext.GetType();

				System.Console.WriteLine("EvtContentButton_Clicked : " + itemType.ToString());

				if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkBox))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkBox)button.BindingContext;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if(itemData.LinkUrl.IndexOf("http") == 0) {			
							Device.BeginInvokeOnMainThread(() => {
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {

								}
							});
						}
						else { 
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}
					}
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkCheckOn))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkCheckOn)button.BindingContext;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if (itemData.LinkUrl.IndexOf("http") == 0)
						{			
							Device.BeginInvokeOnMainThread(()=> { 
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {
									
								}
							});
						}
						else {
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}
					}
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkCheckOff))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkCheckOff)button.BindingContext;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if (itemData.LinkUrl.IndexOf("http") == 0)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {

								}
							});
						}
						else {
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}
					}
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkCheckAuto))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkCheckAuto)button.BindingContext;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if (itemData.LinkUrl.IndexOf("http") == 0)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {

								}
							});
						}
						else {
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}

					}
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkButton))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkButton)button.BindingContext;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if (itemData.LinkUrl.IndexOf("http") == 0)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {

								}
							});
						}
						else {
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}
					}
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkImage))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkImage)button.BindingContext;
					// The card's time is stored before the link checks, so it is recorded even
					// when LinkUrl is empty.
					m_strCurTime = itemData.Time;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if (itemData.LinkUrl.IndexOf("http") == 0)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {

								}
							});
						}
						else
						{	
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}
					}
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkProfile)) {
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkProfile)button.BindingContext;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if (itemData.LinkUrl.IndexOf("http") == 0)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {

								}
							});
						}
						else
						{
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}
					}
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_TextBox))
				{
					// Text cards are cast but trigger no action.
					var itemData = (ChallengeDashboardV2_TimelineCard_TextBox)button.BindingContext;
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_TextButton))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_TextButton)button.BindingContext;
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkText))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkText)button.BindingContext;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if (itemData.LinkUrl.IndexOf("http") == 0)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {

								}
							});
						}
						else {
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}
					}
				}
				else if (itemType == typeof(ChallengeDashboardV2_TimelineCard_LinkTextButton))
				{
					var itemData = (ChallengeDashboardV2_TimelineCard_LinkTextButton)button.BindingContext;
					// As with image cards, the time is saved before navigation, so later code can
					// read m_strCurTime.
					m_strCurTime = itemData.Time;
					if (!string.IsNullOrEmpty(itemData.LinkUrl))
					{
						if (itemData.LinkUrl.IndexOf("http") == 0)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								try
								{
									Device.OpenUri(new Uri(itemData.LinkUrl));
								} catch {

								}
							});
						}
						else {
							goTimeLineLanding(itemData.LinkUrl, itemData.LinkData);
						}
					}
				}
			}
			catch (Exception except)
			{
				EvtSetVisibleTabBlank?.Invoke(this, false);
				
				Debug.WriteLine(except.ToString());
				ServerLog.ServerWriteLog("Exception", string.Empty, except.ToString(), "", "", "appdebug");
			}
		}
	}
}
