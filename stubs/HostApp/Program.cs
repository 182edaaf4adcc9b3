// Stand-in for the native Android host app that embeds the module: it creates MyClass as the host
// does (new MyClass(context) with its own activity as the context) and calls its exported methods,
// one command a line from stdin, on the UI thread; other commands play the user on the headless
// screen and the open web page's script. It prints every local broadcast the host receives, every
// dialog that opens, and every intent or link handed to the host/system.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using HeadlessAndroid;
using RenvoVio.X.Main.Droid;

namespace HostApp
{
    /// <summary>The host's own activity: the context it hands to MyClass and to getView.</summary>
    class HostActivity : Android.App.Activity
    {
    }

    public static class Program
    {
        const string Help = @"commands (arguments split like a shell line; """" is an empty argument):
  <exported name> ARGS...   calls that method of MyClass (e.g. setInterfaceSettings, getView 0 0 1080 1920,
                            showMainPage, setChallengeLanding ...); the activity and bundle parameters are the host's
  screen                    prints what the screen shows
  tap TARGET [N]            taps the N-th (from 0) visible element named TARGET, else showing TARGET as text,
                            else of the type TARGET (e.g. tap Button 2)
  type TARGET TEXT          types TEXT into the entry/editor named TARGET (or showing TARGET as placeholder/text)
  pick TARGET COLUMN VALUE  picks VALUE in the wheel COLUMN (from 0) of the picker TARGET, as a swipe would (e.g. pick girdswitchTimer1 1 45)
  callback NAME [DATA]      runs the callback NAME that the open page's web view registered, with DATA, as the page's script would
  back                      the back key
  choose BUTTON             chooses a button (text or index) of the open dialog
  photo PATH                the image file that the camera/gallery returns next ("" = the user cancels)
  wait MS                   lets MS milliseconds pass
  methods                   lists the exported methods";

        static readonly HostActivity activity = new HostActivity();
        static MyClass myClass;
        static Dictionary<string, MethodInfo> exported;

        static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                try
                {
                    Execute(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                    UiThread.WaitIdle(10000);
                }
            }
            return 0;
        }

        /// <summary>Creates a new MyClass as the host does (the first call also hooks the host's
        /// printing of broadcasts, dialogs and intents).</summary>
        public static void Start()
        {
            if (exported == null)
            {
                exported = typeof(MyClass).GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Select(m => (Method: m, Export: m.GetCustomAttribute<Java.Interop.ExportAttribute>()))
                    .Where(p => p.Export != null)
                    .ToDictionary(p => p.Export.Name, p => p.Method);

                Host.BroadcastReceived += intent => Console.WriteLine("broadcast " + intent);
                Host.ActivityRequested += (intent, requestCode) => Console.WriteLine("host: start activity " + intent + (requestCode >= 0 ? " for result " + requestCode : ""));
                HeadlessPlatformServices.UriOpened += uri => Console.WriteLine("host: open " + uri);
                Screen.DialogShown += text => Console.WriteLine(text);
            }
            myClass = UiThread.Run(() => new MyClass(activity));
        }

        /// <summary>Runs one command line, then lets the UI thread finish what it queued; an
        /// error of the command is thrown.</summary>
        public static void Execute(string line)
        {
            try
            {
                Run(Split(line));
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            UiThread.WaitIdle(10000);
        }

        static void Run(List<string> words)
        {
            string command = words[0];
            var args = words.Skip(1).ToList();
            switch (command)
            {
                case "help":
                    Console.WriteLine(Help);
                    return;
                case "methods":
                    foreach (var pair in exported.OrderBy(p => p.Key))
                        Console.WriteLine("  " + pair.Key + " " + string.Join(" ", pair.Value.GetParameters().Where(p => !IsHostParameter(p)).Select(p => p.Name + ":" + p.ParameterType.Name)));
                    return;
                case "screen":
                    Console.Write(Screen.Dump());
                    return;
                case "tap":
                    Need(args, 1, "tap TARGET [N]");
                    Console.WriteLine(Screen.Tap(args[0], args.Count > 1 ? int.Parse(args[1]) : 0));
                    return;
                case "type":
                    Need(args, 2, "type TARGET TEXT");
                    Console.WriteLine(Screen.Type(args[0], args[1]));
                    return;
                case "pick":
                    Need(args, 3, "pick TARGET COLUMN VALUE");
                    Console.WriteLine(Screen.Pick(args[0], int.Parse(args[1]), args[2]));
                    return;
                case "callback":
                    Need(args, 1, "callback NAME [DATA]");
                    Console.WriteLine(Callback(args[0], args.Count > 1 ? args[1] : ""));
                    return;
                case "back":
                    Console.WriteLine(Screen.Back());
                    return;
                case "choose":
                    Need(args, 1, "choose BUTTON");
                    Console.WriteLine(Screen.Choose(args[0]));
                    return;
                case "photo":
                    Need(args, 1, "photo PATH");
                    Plugin.Media.CrossMedia.PhotoPath = args[0];
                    Console.WriteLine(args[0].Length == 0 ? "the next photo is cancelled" : "the next photo is " + args[0]);
                    return;
                case "wait":
                    Need(args, 1, "wait MS");
                    Thread.Sleep(int.Parse(args[0]));
                    return;
            }
            if (!exported.TryGetValue(command, out var method))
                throw new InvalidOperationException("unknown command " + command + " (help lists them)");
            Call(method, args);
        }

        /// <summary>The page's script calling back into the app: the first web view on the screen that
        /// has the callback (a FormsWebView's own, else its global one; a HybridWebView's registered action) runs it.</summary>
        static string Callback(string name, string data) => UiThread.Run(() =>
        {
            foreach (var element in Screen.Elements())
            {
                if (element is RenvoVio.X.Base.UI.HybridWebView hybrid && hybrid.CallbackName == name)
                {
                    hybrid.InvokeAction(data);
                    return "called back " + name + " of HybridWebView";
                }
                if (element is Xam.Plugin.WebView.Abstractions.FormsWebView forms && forms.InvokeCallback(name, data))
                    return "called back " + name + " of FormsWebView";
            }
            throw new InvalidOperationException("no web view on the screen has the callback " + name);
        });

        static void Need(List<string> args, int count, string usage)
        {
            if (args.Count < count)
                throw new ArgumentException("usage: " + usage);
        }

        static bool IsHostParameter(ParameterInfo p) =>
            typeof(Android.Content.Context).IsAssignableFrom(p.ParameterType) || p.ParameterType == typeof(Android.OS.Bundle);

        static void Call(MethodInfo method, List<string> args)
        {
            var parameters = method.GetParameters();
            var values = new object[parameters.Length];
            int next = 0;
            for (int i = 0; i < parameters.Length; i++)
            {
                var type = parameters[i].ParameterType;
                if (typeof(Android.Content.Context).IsAssignableFrom(type))
                    values[i] = activity;
                else if (type == typeof(Android.OS.Bundle))
                    values[i] = null;
                else if (next < args.Count)
                    values[i] = Convert(args[next++], type);
                else
                    throw new ArgumentException("usage: " + method.GetCustomAttribute<Java.Interop.ExportAttribute>().Name + " "
                        + string.Join(" ", parameters.Where(p => !IsHostParameter(p)).Select(p => p.Name)));
            }
            var result = UiThread.Run(() => method.Invoke(myClass, values));
            if (method.ReturnType != typeof(void))
                Console.WriteLine("= " + Show(result));
        }

        static object Convert(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return value == "1" || bool.Parse(value == "0" ? "false" : value);
            throw new ArgumentException("cannot pass a " + type.Name + " from the command line");
        }

        static string Show(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "\"" + s + "\"";
                case bool b: return b ? "true" : "false";
                case Android.Views.View view: return view.GetType().Name + " " + view.Width + "x" + view.Height;
                default: return value.GetType().Name;
            }
        }

        /// <summary>Splits like a shell: blanks separate; '...' and "..." quote ("" is an empty
        /// argument); a backslash escapes the next character outside single quotes.</summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool inWord = false;
            char quote = '\0';
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                    else if (c == '\\' && quote == '"' && i + 1 < line.Length) word.Append(line[++i]);
                    else word.Append(c);
                }
                else if (c == '"' || c == '\'') { quote = c; inWord = true; }
                else if (c == '\\' && i + 1 < line.Length) { word.Append(line[++i]); inWord = true; }
                else if (char.IsWhiteSpace(c))
                {
                    if (inWord) words.Add(word.ToString());
                    word.Clear();
                    inWord = false;
                }
                else { word.Append(c); inWord = true; }
            }
            if (quote != '\0')
                throw new ArgumentException("unclosed quote");
            if (inWord) words.Add(word.ToString());
            return words;
        }
    }
}
