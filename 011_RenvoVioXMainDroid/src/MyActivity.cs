/*
 * Hosts a Xamarin.Forms ContentPage as a support fragment inside a native portrait activity. A
 * caller puts the page in the static mContentPage before starting the activity; OnCreate wraps it
 * in a fragment once and reuses that fragment until the static Close finishes the activity and
 * disposes it. The lifecycle callbacks read the current challenge page name from the
 * ClsInterfaceSettings singleton and post it as an OnResume/OnPause state broadcast. Two local
 * broadcast receivers deliver a page name and a request to open the system image picker. The back
 * button is handled according to the challenge type and raises EvtClosePage or EvtCloseView for
 * listeners.
 */
using System;

using Android;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Content.PM;
using RenvoVio.X.Base.Network;

using Plugin.Permissions;
using Android.Util;

using RenvoVio.X.Base.Interface;
using System.Diagnostics;
using Plugin.CurrentActivity;
using Android.Views;
using Android.Media;
using Java.IO;
using Android.Provider;
using RenvoVio.X.Challenge.UI.Main;

namespace RenvoVio.X.Main.Droid
{
    /// <summary>
    /// Orientation and screen size changes are handled by the activity itself, so rotation does not
    /// recreate it and rebuild the fragment.
    /// </summary>
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, Theme = "@android:style/Theme.DeviceDefault.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, Label = "MyActivity")]
    public class MyActivity : FragmentActivity
    {

        /// <summary>
        /// Must match the action in the IntentFilter attribute on MyBroadcastReceiver.
        /// </summary>
        const string BROADCAST_INBODYXAMARIN_MYACTIVITY = "BROADCAST_INBODYXAMARIN_MYACTIVITY";
        /// <summary>
        /// Outgoing only: OnResume and OnPause send it with "State" and "PageName" extras.
        /// </summary>
        const string BROADCAST_INBODYXAMARIN_ONSTATE = "BROADCAST_INBODYXAMARIN_ONSTATE";

        const string BROADCAST_INBODYXAMARIN_FORRESULTACTIVITY = "BROADCAST_INBODYXAMARIN_FORRESULTACTIVITY";

        MyBroadcastReceiver m_MyBroadcastReceiver;
        IntentFilter m_IntentFilter;
        StartActivityForResultBroadcastReceiver m_StartActivityForResultBroadcastReceiver;
        IntentFilter m_IntentFilterStartActivityForResult;
        /// <summary>
        /// Set in OnCreate and OnStart, cleared in OnStop, so OnStart re-registers only after a
        /// stop.
        /// </summary>
        bool m_bReceiversRegistered = false;


        /// <summary>
        /// Challenge page name last read from settings or received by broadcast.
        /// </summary>
        string m_strPageName = "";

        public MyActivity()
        {
        }

        /// <summary>
        /// Static so that the static Close can finish the running instance.
        /// </summary>
        public static FragmentActivity mFragmentActivity = null;
        public static ContentPage mContentPage = null;
        /// <summary>
        /// Static and shared across instances: a later OnCreate reattaches the same fragment until
        /// Close disposes it and sets it to null.
        /// </summary>
        static Android.Support.V4.App.Fragment fragment = null;

        #region Xamarin MainActivity 추가
        public static readonly string[] CameraPermissions =
        {
            Manifest.Permission.Camera
        };

        public const int CameraPermissionsCode = 1;

        public static event EventHandler CameraPermissionGranted;

        /// <summary>
        /// EvtClosePage fires on back press outside a contest; EvtCloseView fires after a contest
        /// page has been closed.
        /// </summary>
        public static event EventHandler EvtClosePage;
        public static event EventHandler EvtCloseView;

        #endregion


        protected override void OnCreate(Bundle savedInstanceState)
        {
            System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnCreate()");

            // The window flags are set before base.OnCreate: a white status bar with the
            // light-status-bar flag, so its icons are drawn dark.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.LightStatusBar;

                Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                Window.SetStatusBarColor(Android.Graphics.Color.White);
            }



            base.OnCreate(savedInstanceState);

            // The layout must be in place before the fragment transaction below, which targets
            // frameLayout1 in it.
            SetContentView(Resource.Layout.Main);

            InitSettings();

            

            // Forms must be initialised before CreateSupportFragment can turn the ContentPage into
            // a native fragment.
            if (!Forms.IsInitialized)
            {
                Forms.Init(this, null);
            }



            string strTag = Intent.GetStringExtra("Tag");

            try
            {
                //-- Xamarin 전환 페이지 구성하기
                if (mContentPage != null)
                {
                    

                    if (fragment == null)
                    {
                        System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnCreate() -> fragment new");
                        fragment = mContentPage.CreateSupportFragment(this);
                    }
                    else
                    {
                        System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnCreate() -> fragment old");
                    }

                    if (fragment != null)
                    {
                        // Replace rather than Add, so a reused fragment takes the container's
                        // place and is not stacked twice.
                        SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frameLayout1, fragment).Commit();
                    }
                    System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnCreate() -> mFragmentActivity = this");
                    mFragmentActivity = this;
                }

                // Zero animation ids turn off the open transition, so the Forms page appears
                // without a slide.
                OverridePendingTransition(0, 0);
            }
            catch (Exception ex)
            {
                Log.Error("test", ex.ToString());
            }

            // Receivers are local to the app process and are created once per instance. OnStop
            // unregisters them, and OnStart registers them again after a stop.
            if (m_MyBroadcastReceiver == null)
            {

                m_MyBroadcastReceiver = new MyBroadcastReceiver();
                m_MyBroadcastReceiver.Received += M_MyBroadcastReceiver_Received;
                m_IntentFilter = new IntentFilter(BROADCAST_INBODYXAMARIN_MYACTIVITY);
                LocalBroadcastManager.GetInstance(this).RegisterReceiver(m_MyBroadcastReceiver, m_IntentFilter);

            }


            if (m_StartActivityForResultBroadcastReceiver == null)
            {

                m_StartActivityForResultBroadcastReceiver = new StartActivityForResultBroadcastReceiver();
                m_StartActivityForResultBroadcastReceiver.Received += M_StartActivityForResultBroadcastReceiver_Received;
                m_IntentFilterStartActivityForResult = new IntentFilter(BROADCAST_INBODYXAMARIN_FORRESULTACTIVITY);
                LocalBroadcastManager.GetInstance(this).RegisterReceiver(m_StartActivityForResultBroadcastReceiver, m_IntentFilterStartActivityForResult);

            }
            // Set after both blocks, which also covers an instance that already had its receivers.
            m_bReceiversRegistered = true;




        }




        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {


            // Passes the result to Plugin.Permissions so any permission request it started can
            // complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }





        /// <summary>
        /// Clearing mContentPage first means a later OnCreate builds no fragment until a caller
        /// sets a new page.
        /// </summary>
        public static void Close()
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity : Close()");
                mContentPage = null;
                if (mFragmentActivity != null)
                {
                    mFragmentActivity.Finish();
                    mFragmentActivity = null;
                    System.Console.WriteLine("WELVETRA Xamarin - MyActivity : Close() -> mFragmentActivity Finish()");
                }

                if (fragment != null)
                {
                    // Dispose runs only on the shared fragment; the null assignment after it runs
                    // even when there was no fragment.
                    fragment.Dispose();
                }

                fragment = null;
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity : Close() -> fragment = null");
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity : Close() -> ex : " + ex.ToString());

                // Errors are logged to the server and swallowed, so Close never throws to the
                // caller.
                RenvoVio.X.Base.Network.ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }




        }


        /// <summary>
        /// Stores screen size in density-independent units and in pixels, e.g. 1080 px wide at
        /// density 3.0 gives 360 dp.
        /// </summary>
        private void InitSettings()
        {

            System.Console.WriteLine("WELVETRA Xamarin - MyActivity : InitSettings()");
            ClsInterfaceSettings.getInstance().DisplayXdpi = this.Resources.DisplayMetrics.Xdpi;
            float dpWidth = this.Resources.DisplayMetrics.WidthPixels / this.Resources.DisplayMetrics.Density;
            float dpHeight = this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density;
            ClsInterfaceSettings.getInstance().DisplayWidth = dpWidth;
            ClsInterfaceSettings.getInstance().DisplayHeight = dpHeight;

            float pxWidth = this.Resources.DisplayMetrics.WidthPixels;
            float pxHeight = this.Resources.DisplayMetrics.HeightPixels;
            ClsInterfaceSettings.getInstance().DisplayWidthPX = pxWidth;
            ClsInterfaceSettings.getInstance().DisplayHeightPX = pxHeight;
        }

        /// <summary>
        /// Three outcomes: on the contest vote page the press is ignored; on any other contest page
        /// the activity closes itself; outside a contest only EvtClosePage fires and the activity
        /// is neither finished nor passed to base.
        /// </summary>
        public override void OnBackPressed()
        {


            if (ClsInterfaceSettings.getInstance().ChallengeTypeCode == CHALLENGE_TYPE.CONTEST)
            {
                if (ClsInterfaceSettings.getInstance().ChallengePageName.Equals("BodyContestVotePage"))
                {
                    return;
                }
                else
                {
                    System.Console.WriteLine("WELVETRA Xamarin - OnBackPressed()");
                    // Clearing the name matters because OnResume finishes the activity whenever
                    // this setting is empty.
                    ClsInterfaceSettings.getInstance().ChallengePageName = "";
                    if (SupportFragmentManager.BackStackEntryCount > 0)
                    {
                        SupportFragmentManager.PopBackStack();
                    }

                    // Close finishes the static instance and base.OnBackPressed then handles the
                    // press as usual; listeners are told last, after the page is gone.
                    Close();
                    base.OnBackPressed();

                    System.Console.WriteLine("WELVETRA Xamarin - OnBackPressed() -> EvtCloseView");
                    EvtCloseView?.Invoke(this, null);
                }


            }
            else
            {
                System.Console.WriteLine("WELVETRA Xamarin - OnBackPressed() -> EvtClosePage");
                EvtClosePage?.Invoke(this, null);
            }

        }

        protected override void OnStart()
        {
            System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnStart()");
            base.OnStart();
            // Receivers are only re-registered when OnStop has cleared the flag and both were
            // created in OnCreate.
            if (!m_bReceiversRegistered && m_MyBroadcastReceiver != null && m_StartActivityForResultBroadcastReceiver != null)
            {
                LocalBroadcastManager.GetInstance(this).RegisterReceiver(m_MyBroadcastReceiver, m_IntentFilter);
                LocalBroadcastManager.GetInstance(this).RegisterReceiver(m_StartActivityForResultBroadcastReceiver, m_IntentFilterStartActivityForResult);
                m_bReceiversRegistered = true;
            }
        }

        protected override void OnStop()
        {
            System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnStop()");

            if (m_MyBroadcastReceiver != null)
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnStop() - UnregisterReceiver (m_MyBroadcastReceiver)");
                // Unregistering while stopped means page-name and picker broadcasts sent in the
                // background are not received.
                LocalBroadcastManager.GetInstance(this).UnregisterReceiver(m_MyBroadcastReceiver);
            }

            if (m_StartActivityForResultBroadcastReceiver != null)
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnStop() - UnregisterReceiver (m_StartActivityForResultBroadcastReceiver)");
                LocalBroadcastManager.GetInstance(this).UnregisterReceiver(m_StartActivityForResultBroadcastReceiver);
            }
            m_bReceiversRegistered = false;


            base.OnStop();
        }

        protected override void OnResume()
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnResume()");
                base.OnResume();

                // The page name that MyClass sets before it starts this activity is read fresh here,
                // and any value set by the MyActivity broadcast is overwritten.
                m_strPageName = ClsInterfaceSettings.getInstance().ChallengePageName;
                if (string.IsNullOrEmpty(m_strPageName)) m_strPageName = "";

                System.Console.WriteLine("WELVETRA Xamarin OnResume! : " + m_strPageName);


                // An empty page name means there is nothing to show, so the activity finishes
                // instead of showing an empty frame.
                if (string.IsNullOrEmpty(m_strPageName))
                {
                    System.Console.WriteLine("WELVETRA Xamarin OnResume! : Finish()");
                    this.Finish();
                    return;
                }





                // Listeners are told the activity has resumed, with the page name; the intent is
                // disposed once sent.
                using (var intent = new Intent(BROADCAST_INBODYXAMARIN_ONSTATE))
                {
                    intent.PutExtra("State", "OnResume");
                    intent.PutExtra("PageName", m_strPageName);
                    LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
                }
            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "OnResume", ex.ToString(), "", "", "appdebug");
            }


        }

        protected override void OnPause()
        {

            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity : OnPause()");
                base.OnPause();

                // Reads the setting again, so the OnPause broadcast carries the same source of
                // name as OnResume.
                m_strPageName = ClsInterfaceSettings.getInstance().ChallengePageName;
                if (string.IsNullOrEmpty(m_strPageName)) m_strPageName = "";

                System.Console.WriteLine("WELVETRA Xamarin OnPause! : " + m_strPageName);

                using (var intent = new Intent(BROADCAST_INBODYXAMARIN_ONSTATE))
                {
                    intent.PutExtra("State", "OnPause");
                    intent.PutExtra("PageName", m_strPageName);
                    LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged to the server and not rethrown, so a failed broadcast does not
                // end the pause.
                ServerLog.ServerWriteLog("Exception", "OnPause", ex.ToString(), "", "", "appdebug");
            }


        }









        private void M_MyBroadcastReceiver_Received(object sender, Intent e)
        {
            try
            {
                System.Console.WriteLine("WELVETRA Xamarin - MyActivity : M_MyBroadcastReceiver_Received()");

                // The page name is replaced only when an intent arrives; the next OnResume or
                // OnPause overwrites it from settings.
                if (e == null) return;

                m_strPageName = e.GetStringExtra("PageName");

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }


        }

        /// <summary>
        /// Turns a broadcast request into a system chooser for any image type that can be opened as
        /// content.
        /// </summary>
        private void M_StartActivityForResultBroadcastReceiver_Received(object sender, Intent e)
        {
            try
            {
                if (e == null) return;

                Intent intent = new Intent();
                intent.SetType("image/*");
                intent.SetAction(Intent.ActionGetContent);
                intent.AddCategory(Intent.CategoryOpenable);
                var strTitle = e.GetStringExtra("Title");
                // A request without the "RequestCode" extra uses 0, so the picked image comes back
                // to the activity result with code 0.
                int nRequestCode = e.GetIntExtra("RequestCode", 0);
                this.StartActivityForResult(Intent.CreateChooser(intent, strTitle), nRequestCode);

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }


        }
    }

    /// <summary>
    /// The action matches BROADCAST_INBODYXAMARIN_MYACTIVITY; instances are also registered through
    /// LocalBroadcastManager in MyActivity.
    /// </summary>
    [Android.Content.BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { "BROADCAST_INBODYXAMARIN_MYACTIVITY" })]
    public class MyBroadcastReceiver : Android.Content.BroadcastReceiver
    {
        public event EventHandler<Intent> Received;
        public override void OnReceive(Context context, Intent intent)
        {
            // Passes the intent to subscribers, with the context as sender; with no subscriber the
            // broadcast is dropped.
            Received?.Invoke(context, intent);
        }
    }

    /// <summary>
    /// Receives requests to open the image chooser; the action matches
    /// BROADCAST_INBODYXAMARIN_FORRESULTACTIVITY.
    /// </summary>
    [Android.Content.BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { "BROADCAST_INBODYXAMARIN_FORRESULTACTIVITY" })]
    public class StartActivityForResultBroadcastReceiver : Android.Content.BroadcastReceiver
    {
        public event EventHandler<Intent> Received;
        public override void OnReceive(Context context, Intent intent)
        {
            // MyActivity subscribes here and starts the chooser with the title and request code
            // taken from this intent.
            Received?.Invoke(context, intent);
        }
    }

}
