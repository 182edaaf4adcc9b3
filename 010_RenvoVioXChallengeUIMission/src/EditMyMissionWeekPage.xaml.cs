/*
 * Lets the user choose the weekdays for a mission with seven checkboxes, one per day. Call
 * InitData before the page is used: SetCheckBox reads items 0 to 6 of the list. When InitData gets
 * null, it builds a default week from Sunday to Saturday with only today ticked. Unchecking the
 * last ticked box ticks it again and shows an alert, so at least one day stays selected. The back
 * button copies the box states into the same list and raises evtSave with it, and a helper panel
 * stays visible until it is dismissed once.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;

using System;
using System.Collections.Generic;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Mission
{ 
	[XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class EditMyMissionWeekPage : ContentPage, IDisposable
	{
		/// <summary>
		/// List stored by InitData, either the caller's or the default one; item i pairs with
		/// chkWeeki, so it needs at least seven entries.
		/// </summary>
		List<ClsEditWeek> m_EditWeeItems;
		public event EventHandler<List<ClsEditWeek>> evtSave;
		public int m_nInitialize;
		public bool IsVisibleHelperView { get; set; }

		private bool disposedValue;

		public EditMyMissionWeekPage()
		{
			InitializeComponent();

			// The helper is hidden only when the stored setting is exactly "1", which
			// BaseHelper_evtClose writes; any other value shows it.
			IsVisibleHelperView = Settings.GeneralSettingsHiddenHelperEditMyMissionWeek.Equals("1") ? false : true;
			pnlBaseHelperView.IsVisible = IsVisibleHelperView;
			
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			// The callback returns false, so the timer fires only once: a full collection runs one
			// second after the page disappears.
			Device.StartTimer(TimeSpan.FromSeconds(1), () =>
			{
				GC.Collect(GC.MaxGeneration);
				return false;
			});
		}

		public void InitData(List<ClsEditWeek> editWeeItems)
		{

			pnlBaseHelperView.HelperTitle = AppResources.challenge_mission_missionlibrary_2;
			pnlBaseHelperView.HelperMent = AppResources.challenge_mission_mymission_58;

			// With no list given, index 0 is Sunday, matching the numbering of DayOfWeek; run on a
			// Wednesday, only item 3 (chkWeek3) starts ticked.
			if (editWeeItems == null)
			{
				editWeeItems = new List<ClsEditWeek>()
				{
					new ClsEditWeek()
                    {
						WeekIndex = 0,
						WeekTitle = AppResources.challenge_mission_mymission_33,
                        WeekShortTitle = AppResources.challenge_mission_mymission_47,
                        IsWeekChecked = DateTime.Now.DayOfWeek == DayOfWeek.Sunday ? true : false,
						
					},
					new ClsEditWeek()
                    {
						WeekIndex = 1,
						WeekTitle = AppResources.challenge_mission_mymission_34,
						WeekShortTitle = AppResources.challenge_mission_mymission_48,
                        IsWeekChecked = DateTime.Now.DayOfWeek == DayOfWeek.Monday ? true : false,
					
					},
					new ClsEditWeek()
                    {
						WeekIndex = 2,
						WeekTitle = AppResources.challenge_mission_mymission_35,
						WeekShortTitle = AppResources.challenge_mission_mymission_49,
						IsWeekChecked = DateTime.Now.DayOfWeek == DayOfWeek.Tuesday ? true : false,
						
					},
					new ClsEditWeek()
                    {
						WeekIndex = 3,
						WeekTitle = AppResources.challenge_mission_mymission_36,
						WeekShortTitle = AppResources.challenge_mission_mymission_50,
						IsWeekChecked = DateTime.Now.DayOfWeek == DayOfWeek.Wednesday ? true : false,
						
					},
					new ClsEditWeek()
                    {
						WeekIndex = 4,
						WeekTitle = AppResources.challenge_mission_mymission_37,
						WeekShortTitle = AppResources.challenge_mission_mymission_51,
						IsWeekChecked = DateTime.Now.DayOfWeek == DayOfWeek.Thursday ? true : false,
					
					},
					new ClsEditWeek()
                    {
						WeekIndex = 5,
						WeekTitle = AppResources.challenge_mission_mymission_38,
						WeekShortTitle = AppResources.challenge_mission_mymission_52,
                        IsWeekChecked = DateTime.Now.DayOfWeek == DayOfWeek.Friday ? true : false,
						
					},
					new ClsEditWeek()
                    {
						WeekIndex = 6,
						WeekTitle = AppResources.challenge_mission_mymission_39,
						WeekShortTitle = AppResources.challenge_mission_mymission_53,
                        IsWeekChecked = DateTime.Now.DayOfWeek == DayOfWeek.Saturday ? true : false,
						
					}
				};
			}

			// The reference is kept, not copied, so BackButton_Clicked later writes into the
			// caller's own objects.
			m_EditWeeItems = editWeeItems;

			SetCheckBox();
		}
		
		private void SetCheckBox()
		{
			chkWeek0.IsChecked = m_EditWeeItems[0].IsWeekChecked;
			chkWeek1.IsChecked = m_EditWeeItems[1].IsWeekChecked;
			chkWeek2.IsChecked = m_EditWeeItems[2].IsWeekChecked;
			chkWeek3.IsChecked = m_EditWeeItems[3].IsWeekChecked;
			chkWeek4.IsChecked = m_EditWeeItems[4].IsWeekChecked;
			chkWeek5.IsChecked = m_EditWeeItems[5].IsWeekChecked;
			chkWeek6.IsChecked = m_EditWeeItems[6].IsWeekChecked;
		}
		

		void BackButton_Clicked(object sender, EventArgs e)
		{
			// Box states go back into the items only here, on leaving the page, so edits made
			// before then are not in the list.
			m_EditWeeItems[0].IsWeekChecked = chkWeek0.IsChecked;
			m_EditWeeItems[1].IsWeekChecked = chkWeek1.IsChecked;
			m_EditWeeItems[2].IsWeekChecked = chkWeek2.IsChecked;
			m_EditWeeItems[3].IsWeekChecked = chkWeek3.IsChecked;
			m_EditWeeItems[4].IsWeekChecked = chkWeek4.IsChecked;
			m_EditWeeItems[5].IsWeekChecked = chkWeek5.IsChecked;
			m_EditWeeItems[6].IsWeekChecked = chkWeek6.IsChecked;

			// Hands back the same list instance that InitData stored, now updated with the ticked
			// days.
			evtSave(sender, m_EditWeeItems);
		}

		void SaveWeek()
		{
			
		}

		void BaseHelper_evtClose(object sender, EventArgs e)
		{
			// Persisting "1" makes later instances of this page start with the helper hidden.
			Settings.GeneralSettingsHiddenHelperEditMyMissionWeek = "1";
			IsVisibleHelperView = false;
		}

		void chkWeek_CheckedChanged(object sender, bool IsChecked)
		{
			// Runs after any box changes; if a box was cleared and none is left ticked, it is
			// ticked again. For example, clearing Monday while only Monday is ticked puts its tick
			// back and shows the alert.
			if(!IsChecked && IsAllUnchecked())
			{
				((ListCheckBox2)sender).IsChecked = true;
				DisplayAlert(AppResources.challenge_mission_mymission_20, AppResources.challenge_mission_mymission_21, AppResources.challenge_main_mainview_4);
			}
		}

		bool IsAllUnchecked()
		{
			return !chkWeek0.IsChecked && !chkWeek1.IsChecked && !chkWeek2.IsChecked && !chkWeek3.IsChecked && !chkWeek4.IsChecked && !chkWeek5.IsChecked && !chkWeek6.IsChecked;
		}

		/// <summary>
		/// disposedValue makes repeat calls do nothing; the disposing argument does not change what
		/// is released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposedValue == false)
			{
				disposedValue = true;

				if (resourceDictionary != null) resourceDictionary.Clear();
				resourceDictionary = null;

				CommonUtils.RemoveSubview(gridMainView);

				// The list passed to InitData is the caller's own (evtSave hands it back), so it is
				// let go, not cleared.
				m_EditWeeItems = null;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose (bool disposing)' method
			Dispose(true);
		}
	}
}
