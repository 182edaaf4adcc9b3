/*
 * Shows ClsListBadage items in a Syncfusion list and reports taps through evtGoBadgeDetailPage.
 * Callers set BadageList and then call InitData; setting the property alone does not fill the
 * list.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.ListView.XForms;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Badge
{
    public partial class BadgeListView : ContentView, IDisposable
    {
        #region - Member Variables

        public List<ClsListBadage> BadageList { get; set; }

        #endregion

        #region - Constructor, Destructor

        public BadgeListView()
        {
            InitializeComponent();
        }

        public void InitData()
        {
            if (BadageList != null)
            {
                listView.ItemsSource = BadageList;
                // The height allows for four items per row at 92 each, plus 16; for example, 5
                // badges give (5/4+1)*92+16 = 200.
                this.listView.HeightRequest = ((BadageList.Count / 4) + 1) * 92 + 16;
            }
        }

        /// <summary>
        /// Tapped items that are not ClsListBadage are ignored.
        /// </summary>
        private void Handle_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            ClsListBadage badge = e.ItemData as ClsListBadage;
            if (badge == null)
                return;
            evtGoBadgeDetailPage.Invoke(sender, badge);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Runs only once. Besides clearing the views, it empties BadageList itself, so a list the
        /// caller passed in is emptied for the caller too.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (listView != null)
                {
                    listView.Children.Clear();
                }

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }
                resourceDictionary = null;

                RenvoVio.X.Base.UI.CommonUtils.RemoveSubview(this.StackLayoutMainView);

                if (BadageList != null)
                {
                    BadageList.Clear();
                }
                BadageList = null;
            }

        }

        private bool disposedValue = false;
        #endregion

        #region - Event Distribution

        public event EventHandler<ClsListBadage> evtGoBadgeDetailPage;

        #endregion
    }
}
