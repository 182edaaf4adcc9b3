/*
 * Shows or hides a strike-through line on an element's native Android text view, driven by the
 * Cancelline attached property of the shared LineThroughEffect. The line is set once when the
 * effect attaches and again each time that property changes. Detaching leaves the last state in
 * place.
 */
using RenvoVio.X.Base.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidW = Android.Widget;
using AndroidG = Android.Graphics;

[assembly: ExportEffect(typeof(RenvoVio.X.Main.Droid.Effects.PlatformLineThroughEffect), "PlatformLineThroughEffect")]

namespace RenvoVio.X.Main.Droid.Effects
{
    public class PlatformLineThroughEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            UpdateCancelline();
        }

        protected override void OnDetached()
        {
            
        }

        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            // Changes to any other property are ignored, so only Cancelline updates touch the
            // paint flags.
            if (args.PropertyName == LineThroughEffect.CancellineProperty.PropertyName)
            {
                UpdateCancelline();
            }
        }

        void UpdateCancelline()
        {
            try
            {
                // A control that is not a TextView makes this cast throw, and the empty catch
                // below leaves the element unchanged. A null control passes the cast and is
                // skipped by the check.
                AndroidW.TextView textView = (AndroidW.TextView)Control;

                if(textView != null)
                {
                    bool isCancelline = LineThroughEffect.GetCancelline(Element);

                    if(isCancelline)
                    {
                        // Or-ing adds StrikeThruText while keeping every paint flag already set on
                        // the view.
                        textView.PaintFlags = textView.PaintFlags | AndroidG.PaintFlags.StrikeThruText;
                    }
                    else
                    {
                        // Clearing removes only StrikeThruText and keeps the other paint flags.
                        textView.PaintFlags = textView.PaintFlags & ~AndroidG.PaintFlags.StrikeThruText;
                    }
                }
            }
            catch
            {
                
            }
        }
    }
}
