// Stand-in for the Android support library v4 (Xamarin.Android.Support.Fragment / .Core.Utils / .Compat):
// FragmentActivity with its fragment manager (a committed Replace shows the fragment in the container
// once the activity has started; fragments resume and pause with the activity), ContextCompat and
// LocalBroadcastManager (delivery through HeadlessAndroid.Host).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using HeadlessAndroid;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager manager;

        public FragmentActivity()
        {
        }

        public FragmentManager SupportFragmentManager => manager ??= new FragmentManager(this);

        internal bool Started => State == Android.App.ActivityState.Started || State == Android.App.ActivityState.Resumed;

        internal bool Resumed => State == Android.App.ActivityState.Resumed;

        internal void AfterStart() => SupportFragmentManager.ExecutePending();

        internal void AfterResume()
        {
            SupportFragmentManager.ExecutePending();
            foreach (var fragment in SupportFragmentManager.Shown)
                fragment.Resume();
        }

        internal void BeforePause()
        {
            foreach (var fragment in SupportFragmentManager.Shown)
                fragment.Pause();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SupportFragmentManager.Clear();
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public bool IsResumed { get; private set; }

        internal void Resume()
        {
            if (IsResumed)
                return;
            IsResumed = true;
            OnFragmentResumed();
        }

        internal void Pause()
        {
            if (!IsResumed)
                return;
            IsResumed = false;
            OnFragmentPaused();
        }

        internal virtual void OnFragmentResumed() { }

        internal virtual void OnFragmentPaused() { }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly Dictionary<int, Fragment> containers = new Dictionary<int, Fragment>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();

        internal FragmentManager(FragmentActivity activity)
        {
            this.activity = activity;
        }

        /// <summary>Back stack entries (nothing here adds to the back stack).</summary>
        public int BackStackEntryCount => 0;

        internal IEnumerable<Fragment> Shown => containers.Values.ToArray();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>
        /// Does nothing in this stub. The support library's PopBackStack queues a pop of the top
        /// back-stack entry, which runs when the manager next executes its pending work.
        /// </summary>
        public void PopBackStack() { }

        internal int Enqueue(FragmentTransaction transaction)
        {
            pending.Add(transaction);
            if (activity.Started)
                UiThread.Post(ExecutePending);
            return pending.Count;
        }

        internal void ExecutePending()
        {
            if (!activity.Started)
                return;
            var run = pending.ToArray();
            pending.Clear();
            foreach (var transaction in run)
                foreach (var (container, fragment) in transaction.Replacements)
                {
                    if (containers.TryGetValue(container, out var old) && old != fragment)
                        old.Pause();
                    containers[container] = fragment;
                    if (activity.Resumed)
                        fragment.Resume();
                }
        }

        internal void Clear()
        {
            foreach (var fragment in containers.Values)
                fragment.Pause();
            containers.Clear();
            pending.Clear();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        internal readonly List<(int, Fragment)> Replacements = new List<(int, Fragment)>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            Replacements.Add((containerViewId, fragment));
            return this;
        }

        /// <summary>
        /// Returns the number of transactions now waiting, which is at least 1. The support library
        /// instead returns the new back-stack entry's identifier when the transaction was added to
        /// the back stack, and a negative number otherwise.
        /// </summary>
        public int Commit() => manager.Enqueue(this);
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>The device has granted every permission the module asks for.</summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Granted;
    }

    public sealed class LocalBroadcastManager : Java.Lang.Object
    {
        static readonly LocalBroadcastManager instance = new LocalBroadcastManager();

        LocalBroadcastManager()
        {
        }

        public static LocalBroadcastManager GetInstance(Context context) => instance;

        public bool SendBroadcast(Intent intent) => Host.SendBroadcast(intent);

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Host.RegisterReceiver(receiver, filter);

        public void UnregisterReceiver(BroadcastReceiver receiver) => Host.UnregisterReceiver(receiver);
    }
}
