/*
 * Shows weekly challenge reports, lets the user tap one to select it, and returns the chosen week
 * to the caller through the EvtSave callback when the back button is pressed. The caller's
 * collection is changed in place: InitData runs on every appearance, flags the first selection and
 * fills each item's ChangeRatioMent before binding a copy list. Taps move the selection within
 * that list, and Dispose releases the view tree and empties both collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenvoVio.X.Base.UI;
using Newtonsoft.Json;
using SkiaSharp;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.PlatformConfiguration;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Base.Resource.Resx;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class ChallengeReportListPage : ContentPage, IDisposable
    {
        /// <summary>
        /// Same instance the caller passed in, so IsSelected and ChangeRatioMent changes, and the
        /// Clear in Dispose, are visible to the caller.
        /// </summary>
        private ObservableCollection<ChallengeReportWeekModel> clsChallengeReportWeekModel;
        private List<ChallengeReportWeekModel> m_items;
        private bool disposedValue;

        public event EventHandler<string> EvtSave;

        private string m_strSelectedReportWeek = "";
        private int m_nWelveTraDatetimesIdx = -1;

        public ChallengeReportListPage(ObservableCollection<ChallengeReportWeekModel> clsChallengeReportWeekModel, string strSelectedReportWeek, EventHandler<string> evtSave)
        {
            m_strSelectedReportWeek = strSelectedReportWeek;
            this.clsChallengeReportWeekModel = clsChallengeReportWeekModel;
            this.EvtSave = evtSave;

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            InitData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Returning false makes the timer fire only once, forcing a full garbage collection a
            // second after the page leaves the screen.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                GC.Collect(GC.MaxGeneration);
                return false;
            });
        }

        public void InitData()
        {
            m_items = new List<ChallengeReportWeekModel>();
            // Every item whose ReportWeek equals the requested week is flagged and its Index kept;
            // other items' flags are left untouched. With no requested week, the first item is
            // flagged.
            if (!string.IsNullOrEmpty(m_strSelectedReportWeek))
            {
                for (var i = 0; i < clsChallengeReportWeekModel.Count; i++)
                {
                    if (clsChallengeReportWeekModel[i].ReportWeek.Equals(m_strSelectedReportWeek))
                    {
                        m_nWelveTraDatetimesIdx = clsChallengeReportWeekModel[i].Index;
                        clsChallengeReportWeekModel[i].IsSelected = true;
                    }
                }
            }
            else
            {
                if (clsChallengeReportWeekModel != null && clsChallengeReportWeekModel.Count > 0)
                {
                    clsChallengeReportWeekModel[0].IsSelected = true;
                }
           
            }

            for (var i = 0; i < clsChallengeReportWeekModel.Count; i++)
            {
                // The #PERCENT# placeholder takes ChangeRatio, so "12" is inserted as given; an
                // empty ratio puts "-" there and strips every "%" from the text.
                string strAnalysisTmp = AppResources.challenge_main_challengeachievement_4;
                
                if (string.IsNullOrEmpty(clsChallengeReportWeekModel[i].ChangeRatio))
                {
                    strAnalysisTmp = strAnalysisTmp.Replace("#PERCENT#", "-").Replace("%", "");
                }
                else
                {
                    strAnalysisTmp = strAnalysisTmp.Replace("#PERCENT#", clsChallengeReportWeekModel[i].ChangeRatio);
                }
                clsChallengeReportWeekModel[i].ChangeRatioMent = strAnalysisTmp;

                m_items.Add(clsChallengeReportWeekModel[i]);
            }
            // m_items is rebuilt on each appearance, so the list gets a new collection holding the
            // same item objects.
            listSelectWelveTraResult.ItemsSource = m_items;
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            // Passes the tapped week, or the week given at construction if nothing was tapped; the
            // callback is invoked directly and has to be set.
            EvtSave(sender, m_strSelectedReportWeek);
        }

        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as ChallengeReportWeekModel;

            if (item == null)
                return;
            // All items are unflagged first so only the tapped one stays selected.
            for( int i = 0; i < m_items.Count; i++)
            {
                m_items[i].IsSelected = false;
            }
            item.IsSelected = true;
            m_strSelectedReportWeek = item.ReportWeek;
            m_nWelveTraDatetimesIdx = item.Index;
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue turns repeated Dispose calls into no-ops; the disposing flag is not
            // consulted.
            if (!disposedValue)
            {
                disposedValue = true;

                if (this.resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }


                resourceDictionary = null;
                CommonUtils.RemoveSubview(gridMainView);

                if (clsChallengeReportWeekModel != null)
                {
                    clsChallengeReportWeekModel.Clear();
                }
                clsChallengeReportWeekModel = null;

                if (m_items != null)
                {
                    m_items.Clear();
                }
                m_items = null;
            }
        }


        /// <summary>
        /// Disposes object resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable Support
    }
}
