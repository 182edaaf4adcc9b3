// Stand-in for Android.App of Mono.Android: Activity (its lifecycle is driven by HeadlessAndroid.Host),
// Application with the application context, the Activity/IntentFilter attributes, Dialog and
// AlertDialog with its Builder (Show puts the dialog on the headless screen).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using HeadlessAndroid;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        Android.Views.Window window;

        public Activity()
        {
        }

        public Android.Views.Window Window => window ??= new Android.Views.Window(this);

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        /// <summary>The layout resource id given to SetContentView.</summary>
        public int ContentViewId { get; private set; }

        internal ActivityState State { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy() { }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Runtime.GeneratedEnum] Permission[] grantResults) { }

        /// <summary>
        /// This stub only records the id, while Android inflates the layout into the window.
        /// </summary>
        public void SetContentView(int layoutResID) => ContentViewId = layoutResID;

        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Host.FinishActivity(this);
        }

        public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, requestCode);

        /// <summary>
        /// This body is empty, so no transition animation is applied, while Android applies the
        /// given enter and exit animations.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
    }

    internal enum ActivityState { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

    public class Application : ContextWrapper
    {
        static readonly Application context = new Application();

        /// <summary>The application context of the host process.</summary>
        public static Context Context => context;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }

        public string Theme { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public class Dialog : Java.Lang.Object
    {
        public bool IsShowing { get; private set; }

        public void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            Screen.ShowDialog(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Screen.RemoveDialog(this);
        }
    }

    public class AlertDialog : Dialog
    {
        public const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;

        internal string Title;
        internal string Message;
        internal bool Cancelable = true;
        internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> Buttons = new List<(string, int, EventHandler<DialogClickEventArgs>)>();

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            /// <summary>
            /// The context is ignored here, while Android uses it for the dialog's theme.
            /// </summary>
            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }

            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, ButtonPositive, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, ButtonNegative, handler);

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                for (int i = 0; i < items.Length; i++)
                    dialog.Buttons.Add((items[i], i, handler));
                return this;
            }

            Builder SetButton(string text, int which, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.RemoveAll(b => b.Which == which);
                dialog.Buttons.Add((text, which, handler));
                return this;
            }

            /// <summary>
            /// Every Create on one builder returns the same AlertDialog instance, while Android
            /// builds a new dialog on each call.
            /// </summary>
            public AlertDialog Create() => dialog;
        }
    }
}
