/*
 * A routing effect that resolves to the platform effect registered under its id. OnTouchAction
 * raises TouchAction with the element as sender and does nothing when no handler is attached.
 * Capture is only stored.
 */
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI.Touch
{
    public class TouchEffect : RoutingEffect
    {
		public event TouchActionEventHandler TouchAction;
        public TouchEffect() : base("RenvoVio.Challenge.TouchEffect")
        {
        }

        public bool Capture { set; get; }

		public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
			TouchAction?.Invoke(element, args);
        }
    }
}
