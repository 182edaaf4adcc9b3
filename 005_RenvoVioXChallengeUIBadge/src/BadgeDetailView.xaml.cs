/*
 * Hosts badge detail content whose close grid is hidden on construction, and forwards its close
 * button tap as evtViewClose with the original sender and arguments. Dispose runs only once,
 * guarded by disposedValue; it clears and drops the resource dictionary and removes the views
 * under gridMainView.
 */
using System;
using RenvoVio.X.Base.Resource.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.UI;

using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Badge
{
    public partial class BadgeDetailView : ContentView , IDisposable
    {
        #region - Constructor, Destructor

        public BadgeDetailView()
        {
            InitializeComponent();
            InitData();
        }

        public void InitData()
        {
            gridColse.IsVisible = false;
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            evtViewClose.Invoke(sender, e);
        }

        public void Dispose()
        {
            Dispose(true);
        }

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

            }

        }

        private bool disposedValue = false;
        #endregion

        #region - Event Distribution

        /// <summary>
        /// Raised by CloseButton_Clicked.
        /// </summary>
        public event EventHandler evtViewClose;

        #endregion
    }
}
