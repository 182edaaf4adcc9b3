// Stand-in for the Android parts of the plug-ins that 011 starts: Plugin.CurrentActivity
// (CrossCurrentActivity keeps the activity the host hands over), Plugin.Permissions' Android
// PermissionsImplementation (the device grants every permission at once, so no request is ever
// pending when a result arrives), and the Droid renderers of Syncfusion, Xam.Plugin.WebView and
// ImageCircle, which the headless platform does not need: creating or initialising them does nothing.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }

            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>The last result the activity passed on (request code and grants).</summary>
        public int LastRequestCode { get; private set; } = -1;

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) =>
            LastRequestCode = requestCode;
    }
}

namespace Syncfusion.SfGauge.XForms.Droid
{
    public class SfGaugeRenderer
    {
    }
}

namespace Syncfusion.SfChart.XForms.Droid
{
    public class SfChartRenderer
    {
    }
}

namespace Syncfusion.SfAutoComplete.XForms.Droid
{
    public class SfAutoCompleteRenderer
    {
    }
}

namespace Syncfusion.SfPicker.XForms.Droid
{
    public class SfPickerRenderer
    {
    }
}

namespace Xam.Plugin.WebView.Droid
{
    public class FormsWebViewRenderer
    {
        public static void Initialize()
        {
        }
    }
}

namespace ImageCircle.Forms.Plugin.Droid
{
    public class ImageCircleRenderer
    {
        public static void Init()
        {
        }
    }
}
