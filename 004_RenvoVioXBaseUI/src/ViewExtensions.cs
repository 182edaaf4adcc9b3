using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public static class ViewExtensions
    {
        /// <summary>
        /// The form callers write as view.RemoveSubview(): the same walk as CommonUtils.RemoveSubview.
        /// </summary>
        public static void RemoveSubview(this View vThisView, View vSkipview = null)
        {
            CommonUtils.RemoveSubview(vThisView, vSkipview);
        }
    }
}
