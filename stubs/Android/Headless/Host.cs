// Stand-in for the Android system around the module: the activity manager (starts activities and
// drives their lifecycle on the UI thread), the local broadcast bus, and the native host app, which
// receives every local broadcast and every intent that no activity of the module handles.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace HeadlessAndroid
{
    public static class Host
    {
        public const string PackageName = "renvovio.x.host";

        static readonly List<Activity> activities = new List<Activity>();
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        static readonly List<Intent> broadcasts = new List<Intent>();
        static readonly List<Intent> requests = new List<Intent>();

        /// <summary>Raised on the UI thread for every local broadcast (the host app receives them all).</summary>
        public static event Action<Intent> BroadcastReceived;

        /// <summary>Raised for an intent that the host or the system would handle (share, chooser, settings).</summary>
        public static event Action<Intent, int> ActivityRequested;

        /// <summary>Local broadcasts delivered so far, oldest first.</summary>
        public static IReadOnlyList<Intent> Broadcasts { get { lock (broadcasts) return broadcasts.ToArray(); } }

        /// <summary>Intents handed to the host/system so far, oldest first.</summary>
        public static IReadOnlyList<Intent> RequestedActivities { get { lock (requests) return requests.ToArray(); } }

        public static void ClearBroadcasts() { lock (broadcasts) broadcasts.Clear(); }

        /// <summary>The module's activities from bottom to top (not yet destroyed).</summary>
        public static IReadOnlyList<Activity> Activities => UiThread.Run(() => activities.ToArray());

        /// <summary>The activity on top that is not finishing, or null when the host's own screen shows.</summary>
        public static Activity TopActivity => UiThread.Run(() => Top);

        static Activity Top => activities.LastOrDefault(a => !a.IsFinishing);

        internal static void StartActivity(Context from, Intent intent, int requestCode = -1)
        {
            var copy = new Intent(intent);
            if (copy.Component != null && typeof(Activity).IsAssignableFrom(copy.Component))
            {
                UiThread.Post(() => Launch(copy));
                return;
            }
            lock (requests) requests.Add(copy);
            ActivityRequested?.Invoke(copy, requestCode);
        }

        static void Launch(Intent intent)
        {
            var previous = Top;
            if (previous != null)
                Pause(previous);
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activities.Add(activity);
            activity.PerformCreate(null);
            activity.State = ActivityState.Created;
            if (!activity.IsFinishing)
                StartAndResume(activity);
            if (previous != null && !previous.IsFinishing)
                Stop(previous);
        }

        static void StartAndResume(Activity activity)
        {
            if (activity.State == ActivityState.Created || activity.State == ActivityState.Stopped)
            {
                activity.PerformStart();
                activity.State = ActivityState.Started;
                (activity as Android.Support.V4.App.FragmentActivity)?.AfterStart();
            }
            if (activity.IsFinishing)
                return;
            activity.PerformResume();
            activity.State = ActivityState.Resumed;
            (activity as Android.Support.V4.App.FragmentActivity)?.AfterResume();
        }

        static void Pause(Activity activity)
        {
            if (activity.State != ActivityState.Resumed)
                return;
            (activity as Android.Support.V4.App.FragmentActivity)?.BeforePause();
            activity.PerformPause();
            activity.State = ActivityState.Paused;
        }

        static void Stop(Activity activity)
        {
            if (activity.State != ActivityState.Paused && activity.State != ActivityState.Started)
                return;
            activity.PerformStop();
            activity.State = ActivityState.Stopped;
        }

        internal static void FinishActivity(Activity activity) => UiThread.Post(() =>
        {
            if (!activities.Contains(activity))
                return;
            bool wasTop = activity == activities.LastOrDefault(a => a == activity || !a.IsFinishing);
            Pause(activity);
            if (wasTop)
            {
                var next = Top;
                if (next != null)
                    StartAndResume(next);
            }
            Stop(activity);
            activity.PerformDestroy();
            activity.State = ActivityState.Destroyed;
            activities.Remove(activity);
        });

        internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add((receiver, filter));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers) receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>Delivers on the UI thread, as the local broadcast manager does: to each
        /// registered receiver whose filter has the action, then to the host.</summary>
        internal static bool SendBroadcast(Intent intent)
        {
            var copy = new Intent(intent);
            List<BroadcastReceiver> targets;
            lock (receivers) targets = receivers.Where(r => r.Filter.HasAction(copy.Action)).Select(r => r.Receiver).ToList();
            UiThread.Post(() =>
            {
                foreach (var receiver in targets)
                    receiver.OnReceive(Application.Context, copy);
                lock (broadcasts) broadcasts.Add(copy);
                BroadcastReceived?.Invoke(copy);
            });
            return targets.Count > 0;
        }
    }
}
