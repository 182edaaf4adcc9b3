/*
 * Grid used as one row of a feed list. Either constructor builds the XAML, and the second also
 * binds the given item so the XAML bindings read from it. Dispose removes gridMainView's subviews,
 * on the first call only.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Network;

using RenvoVio.X.Base.UI;
namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class MissionWelveTraDetailListFeedItemView : Grid, IDisposable
    {
        #region - Variable       

        #endregion

        public MissionWelveTraDetailListFeedItemView()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        public MissionWelveTraDetailListFeedItemView(object item)
        {
            try
            {
                InitializeComponent();

                // The item is bound after InitializeComponent, so the XAML bindings resolve
                // against it. If InitializeComponent throws, the item is never bound.
                this.BindingContext = item;
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString());
            }
        }

        #region IDisposable Support
        //-///////////////////////////////////////////////
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.    
        //-///////////////////////////////////////////////
        bool disposedValue = false; // To detect redundant calls

        //-///////////////////////////////////////////////
        // Dispose()
        //-///////////////////////////////////////////////
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops, so the subviews are removed once.
            if (!disposedValue)
            {
                disposedValue = true;

                //Dispose All Views
                CommonUtils.RemoveSubview(gridMainView);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
