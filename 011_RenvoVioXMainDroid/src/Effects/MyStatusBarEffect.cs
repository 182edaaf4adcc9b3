/*
 * Applies a status bar style to the current activity's window when the effect attaches. The
 * background color and text style come from the shared StatusBarEffect settings. The change
 * affects the whole window and is not undone when the effect detaches.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.Interface;
using Plugin.CurrentActivity;

[assembly: ResolutionGroupName("RenvoVio.Challenge")]
[assembly: ExportEffect(typeof(RenvoVio.X.Main.Droid.Effects.MyStatusBarEffect), "MyStatusBarEffect")]
namespace RenvoVio.X.Main.Droid.Effects
{
    public class MyStatusBarEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            var color = StatusBarEffect.GetBackgroundColor().ToAndroid();
            // The window belongs to the activity tracked by the current-activity plugin, not to
            // the effect's own control.
            var window = CrossCurrentActivity.Current.Activity.Window;
            var effect = StatusBarEffect.GetTextEffectType();

            // Only the two listed styles change anything. Any other value leaves the window as it
            // was, and REVERSE keeps the current bar color.
            switch(effect)
            {
                case StatusBarEffect.StatusBarTextEffectType.REVERSE:
                    {
                        // Assigning 0 clears every system UI flag, including LightStatusBar, so
                        // the status bar shows light icons over its existing color.
                        window.DecorView.SystemUiVisibility = 0;
                    }
                    break;

                case StatusBarEffect.StatusBarTextEffectType.DEFAULT:
                    {
                        // LightStatusBar asks for dark icons. TranslucentStatus must be cleared
                        // and DrawsSystemBarBackgrounds set for the color passed to
                        // SetStatusBarColor to be drawn.
                        window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)SystemUiFlags.LightStatusBar;
                        window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                        window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                        window.SetStatusBarColor(color);
                    }
                    break;
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
