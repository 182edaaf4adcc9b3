/*
 * Provides one cell of the badge list. The item constructor makes the given item the
 * BindingContext, so the cell's bindings read from it. Dispose runs only once, through
 * disposedValue, and removes the views under gridMainView.
 */
using System;
using RenvoVio.X.Base.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Badge
{
    public partial class BadgeListItemView : Grid, IDisposable
    {
        #region Constructor and Destructor

        public BadgeListItemView()
        {
            InitializeComponent();
        }

        public BadgeListItemView(object item)
        {
            InitializeComponent();

            this.BindingContext = item;
        }

        #endregion

        #region Dispose Event

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // 중복 호출을 검색하려면

            if (!disposedValue)
            {
                disposedValue = true;
                CommonUtils.RemoveSubview(this.gridMainView);
            }

        }

        private bool disposedValue = false;

        #endregion
    }
}
