// Stand-in for Android.Content of Mono.Android: Context, ContextWrapper, Intent, IntentFilter,
// BroadcastReceiver (+ attribute), ActivityFlags, DialogClickEventArgs. StartActivity hands the intent
// to the headless host (HeadlessAndroid.Host), which creates an activity or reports the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using HeadlessAndroid;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";

        public virtual string PackageName => Host.PackageName;

        public virtual Res.Resources Resources => Res.Resources.System;

        public virtual Res.AssetManager Assets => Res.AssetManager.Instance;

        public virtual void StartActivity(Intent intent) => Host.StartActivity(this, intent);

        /// <summary>
        /// Only "connectivity" yields a service; every other name gives null, including names for
        /// which Android returns a manager.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) =>
            name == ConnectivityService ? new Net.ConnectivityManager() : null;

        /// <summary>The app's own folder on the external storage, created on first use.</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = new Java.IO.File(OS.Environment.ExternalStorageDirectory, "Android/data/" + PackageName + "/files" + (string.IsNullOrEmpty(type) ? "" : "/" + type));
            dir.Mkdirs();
            return dir;
        }
    }

    /// <summary>
    /// BaseContext is only stored: unlike Android's ContextWrapper, no call is passed on to it, so
    /// PackageName, Resources and the rest come from Context's own defaults.
    /// </summary>
    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// packageContext is ignored and the class alone becomes Component, whereas Android builds
        /// a component name from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, System.Type type)
        {
            Component = type;
        }

        internal Intent(Intent other)
        {
            Action = other.Action;
            Type = other.Type;
            Data = other.Data;
            Flags = other.Flags;
            Component = other.Component;
            categories.AddRange(other.categories);
            foreach (var pair in other.extras)
                extras[pair.Key] = pair.Value;
        }

        public string Action { get; private set; }

        public string Type { get; private set; }

        public Net.Uri Data { get; private set; }

        public ActivityFlags Flags { get; private set; }

        /// <summary>The activity class of an explicit intent.</summary>
        public System.Type Component { get; }

        public IList<string> Categories => categories;

        /// <summary>The extras as name and value (string, int or parcelable).</summary>
        public IReadOnlyDictionary<string, object> Extras => extras;

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }

        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }

        public Intent PutExtra(string name, OS.IParcelable value) { extras[name] = value; return this; }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;

        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var value) && value is int i ? i : defaultValue;

        public Intent SetType(string type) { Type = type; return this; }

        public Intent SetAction(string action) { Action = action; return this; }

        public Intent AddCategory(string category) { categories.Add(category); return this; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent SetData(Net.Uri data) { Data = data; return this; }

        /// <summary>
        /// Only the target and the title go in as extras; Android's createChooser also hands the
        /// target's URI grant flags on to the chooser.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.extras[ExtraIntent] = target;
            chooser.extras[ExtraTitle] = title;
            return chooser;
        }

        /// <summary>
        /// Each extra is printed as key=value, with nested intents printed in full, whereas
        /// Android's toString shows only "(has extras)".
        /// </summary>
        public override string ToString()
        {
            var text = new StringBuilder("Intent {");
            if (Action != null) text.Append(" act=").Append(Action);
            if (categories.Count > 0) text.Append(" cat=[").Append(string.Join(",", categories)).Append(']');
            if (Data != null) text.Append(" dat=").Append(Data);
            if (Type != null) text.Append(" typ=").Append(Type);
            if (Flags != 0) text.Append(" flg=0x").Append(((int)Flags).ToString("x"));
            if (Component != null) text.Append(" cmp=").Append(Component.Name);
            foreach (var pair in extras)
                text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value is Intent inner ? inner.ToString() : Quote(pair.Value));
            return text.Append(" }").ToString();
        }

        static string Quote(object value) => value is string s ? "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"" : Convert.ToString(value);
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }

        public bool Exported { get; set; }

        public string Name { get; set; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}
