/*
 * Page that shows the missions of one date. InitData stores the date and creates a
 * MyMissionDateMissionView_New on first use, wiring its events and adding it to
 * gridCalendarMissionView. It then writes the date and weekday into the header and passes the date
 * to that view. The child's close event disposes the child and raises evtClose, its loading event
 * shows or hides the overlay, and its update event is forwarded as EvtUpdate. Leaving the page
 * schedules a full garbage collection one second later.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Resource;


namespace RenvoVio.X.Challenge.UI.Mission
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyMissionCalendarDetailPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Created lazily by setMyMissionTodayMissionView and set back to null after it is
        /// disposed, so the next InitData builds a new one.
        /// </summary>
        MyMissionDateMissionView_New m_MyMissionDateMissionView = null;
        /// <summary>
        /// Holds the date shown in the header and handed to the child view. Each InitData call
        /// replaces it.
        /// </summary>
        DateTime m_dtMissionDate = DateTime.Now;
        public event EventHandler<bool> evtClose;
        public event EventHandler<bool> EvtUpdate;

        public MyMissionCalendarDetailPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // 화면이 사라질 때 GC 처리를 요청합니다.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Runs once, a second after the page disappears, because the callback returns
                // false. Passing MaxGeneration collects every generation.
                System.GC.Collect(System.GC.MaxGeneration);
                return false;
            });
        }
        public void InitData(DateTime missionDate)
        {
            m_dtMissionDate = missionDate;

            setMyMissionTodayMissionView();
        }

        /// <summary>
        /// Disposes the child view before raising evtClose with true, then drops the reference so a
        /// later InitData creates a fresh child.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if( m_MyMissionDateMissionView != null)
            {
                m_MyMissionDateMissionView.Dispose();
            }
            evtClose(sender, true);
            m_MyMissionDateMissionView = null;
        }

        private void EvtIsLoading(object sender, bool e)
        {
            SetIsLoading(e);
        }

        private void setMyMissionTodayMissionView()
        {
            if (m_MyMissionDateMissionView == null)
            {
                // Only the first call creates the view and subscribes to its events, so repeated
                // InitData calls reuse it without adding handlers twice.
                m_MyMissionDateMissionView = new MyMissionDateMissionView_New(this);
                m_MyMissionDateMissionView.evtClose += View_EvtClose;
                m_MyMissionDateMissionView.EvtIsLoading += EvtIsLoading;
                m_MyMissionDateMissionView.EvtUpdate += M_MyMissionDateMissionView_EvtUpdate; ;
                gridCalendarMissionView.Children.Add(m_MyMissionDateMissionView);
            }


            DateTime date = m_dtMissionDate;
            string strDate = String.Empty;
            // The weekday text is appended after formatting, so its resource text is shown as it
            // is.
            strDate += date.ToString("yy.MM.dd") + " (" + GetDayOfWeek(m_dtMissionDate) + ")";
            // The header shows a two-digit year, month and day joined by dots, followed by the
            // weekday name in parentheses.
            lblHeaderTitle.Text = strDate;

            // The child view loads data for the same date that the header shows.
            m_MyMissionDateMissionView.InitData(m_dtMissionDate);


        }

        private void M_MyMissionDateMissionView_EvtUpdate(object sender, bool e)
        {
            EvtUpdate(sender, e);
        }

        /// <summary>
        /// Maps the weekday to its resource string. Sunday uses challenge_mission_mymission_47, and
        /// Monday through Saturday use _48 through _53. Any unmatched value yields an empty string.
        /// </summary>
        private string GetDayOfWeek(DateTime dateTime)
        {
            DayOfWeek dow = dateTime.DayOfWeek;
            string ret = string.Empty;

            switch (dow)
            {
                case DayOfWeek.Monday:
                    ret = AppResources.challenge_mission_mymission_48;
                    break;
                case DayOfWeek.Tuesday:
                    ret = AppResources.challenge_mission_mymission_49;
                    break;
                case DayOfWeek.Wednesday:
                    ret = AppResources.challenge_mission_mymission_50;
                    break;
                case DayOfWeek.Thursday:
                    ret = AppResources.challenge_mission_mymission_51;
                    break;
                case DayOfWeek.Friday:
                    ret = AppResources.challenge_mission_mymission_52;
                    break;
                case DayOfWeek.Saturday:
                    ret = AppResources.challenge_mission_mymission_53;
                    break;
                case DayOfWeek.Sunday:
                    ret = AppResources.challenge_mission_mymission_47;
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Does the same teardown as the back button, but is raised by the child view.
        /// </summary>
        private void View_EvtClose(object sender, EventArgs e)
        {
            if (m_MyMissionDateMissionView != null)
            {
                m_MyMissionDateMissionView.Dispose();
            }
            evtClose(sender, true);
            m_MyMissionDateMissionView = null;

        }

        /// <summary>
        /// Shows the overlay while the child view reports that it is loading, and hides it when
        /// loading ends.
        /// </summary>
        public void SetIsLoading(bool bStatus)
        {
            overlay.IsVisible = bStatus;
        }

        #region 자원 반환 처리
        private bool disposedValue;

        /// <summary>
        /// 자원 반환 처리.
        /// </summary>
        /// <param name="disposing">Releases Managed Resources When Dispose Method.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set first, so repeated Dispose calls do nothing. The child view is
            // disposed before this page's layouts are cleared.
            if (disposedValue == false)
            {
                disposedValue = true;

                if (m_MyMissionDateMissionView != null)
                {
                    m_MyMissionDateMissionView.Dispose();
                }
                m_MyMissionDateMissionView = null;

                // Resource Dictionary Clear.
                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;

                // Layout에 자식 View가 남아 있을 수 있으므로 모두 제거하여 줍니다.
                gridMainView.RemoveSubview();

                // Overlay를 제거합니다.
                overlay.RemoveSubview();
            }
        }

        /// <summary>
        /// Disposes The Form And All Of Its Sub View.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
