/*
 * The touch phases given to handlers, and the delegate signature used by TouchEffect's TouchAction
 * event.
 */
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI.Touch
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }

    // This is delegate
    public delegate void TouchActionEventHandler(
        object sender,
        TouchActionEventArgs args);
}
