using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using HeadlessAndroid;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    // The jobs share the settings, the screen and the host: they run one at a time, after the others.
    [CollectionDefinition(nameof(JobHost), DisableParallelization = true)]
    public class JobCollection
    {
    }

    /// <summary>
    /// A job as the host runs it: a ChallengeServer on a free loopback port (its seeded state), a new
    /// MyClass made by HostApp, HostApp's command lines (host calls and user input), the screen read back.
    /// </summary>
    public sealed class JobHost : IDisposable
    {
        readonly Process server;
        public readonly string Api;

        public JobHost(string language = "en", string kg = "1", string cm = "1")
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "RenvoVio.X.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            var configuration = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)));
            server = Process.Start(new ProcessStartInfo("dotnet", $"stubs/ChallengeServer/bin/{configuration}/net10.0/ChallengeServer.dll 0")
            {
                WorkingDirectory = root,
                RedirectStandardOutput = true,
            });
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("ChallengeServer listening on "))
            {
            }
            Api = line?.Substring("ChallengeServer listening on ".Length) ?? throw new InvalidOperationException("ChallengeServer did not start");
            new Thread(() =>
            {
                while ((line = server.StandardOutput.ReadLine()) != null)
                    lock (ServerLog) ServerLog.AppendLine(line);
            }) { IsBackground = true }.Start();

            // each job starts on a phone with no cached answers (the offline caches of the jobs before it)
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "renvovio-job-" + Guid.NewGuid().ToString("N"))).FullName);
            Host.ClearBroadcasts();
            UiThread.ClearErrors();
            // The part tests may have put an English ILocalize in; getView registers the Droid one by type only,
            // which doesn't replace it: put the Droid one back as the host's process has it.
            Xamarin.Forms.DependencyService.Register<RenvoVio.X.Base.Resource.ILocalize, RenvoVio.X.Main.Droid.Localize>();
            HostApp.Program.Start();
            Run($"setInterfaceSettings {kg} {cm} {language} US {Api} 0 1.0.0 {Api}");
            Run("getView 0 0 1080 1920");
        }

        /// <summary>What the server printed (unknown methods among it).</summary>
        public readonly System.Text.StringBuilder ServerLog = new System.Text.StringBuilder();

        /// <summary>Runs HostApp command lines, as typed into HostApp.</summary>
        public void Run(params string[] lines)
        {
            foreach (var line in lines)
                HostApp.Program.Execute(line);
        }

        /// <summary>The screen as HostApp's `screen` prints it, once it shows the text given (or
        /// after the time given).</summary>
        public string Screen(string waitFor = null, int timeoutMs = 10000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            string dump;
            while (!(dump = HeadlessAndroid.Screen.Dump()).Contains(waitFor ?? "") && DateTime.UtcNow < until)
                Thread.Sleep(100);
            return dump;
        }

        /// <summary>The RendingCode/Data of the broadcasts the host got.</summary>
        public string[] Broadcasts()
        {
            UiThread.WaitIdle();
            return Host.Broadcasts.Select(i => i.GetStringExtra("RendingCode") + ":" + i.GetStringExtra("Data")).ToArray();
        }

        /// <summary>Posts to the server as the app does, to read its state back.</summary>
        public string Post(string pathAndMethod, params (string, string)[] fields)
        {
            using var client = new HttpClient();
            return client.PostAsync(Api + "/" + pathAndMethod, new FormUrlEncodedContent(fields.Select(f => new System.Collections.Generic.KeyValuePair<string, string>(f.Item1, f.Item2))))
                .Result.Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            try { Run("closeMyActivity"); } catch (Exception) { }
            UiThread.WaitIdle();
            Thread.Sleep(500);   // the requests still in flight are answered before the server goes (no error dialog in the next job)
            UiThread.WaitIdle();
            server.Kill(true);
            server.Dispose();
        }
    }
}
