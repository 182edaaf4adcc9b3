/*
 * Runs two pieces of app code that need Xamarin.Forms initialised: the crash log, which is written
 * to crashlog.csv and then posted to the log server, and BaseBorderLabel, whose colours reach an
 * inner Frame and Label.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.UI;
using Xamarin.Forms;
using Xunit;

namespace RenvoVio.X.Tests.Part004
{
    public class FormsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Forms is initialised before every one.
        /// </summary>
        public FormsTests() => Forms.Init(null, null);

        [Fact]
        public async Task CrashLog_record_is_sent_to_the_log_server_and_the_file_cleared()
        {
            ServerLoger.Init();
            var dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Directory.CreateDirectory(dir);
            // Binding to port 0 lets the system pick a free port, which is released again for the
            // HttpListener to take.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Settings.GeneralSettingsLogServerAPI = $"http://127.0.0.1:{port}";

            ClsCSVLog.WriteCSVLog("Fail", "job data", "boom");
            ClsCSVLog.ReadCSVLogAndSendserver();
            // The file is already gone before the server below has answered, so clearing it does
            // not wait for the reply.
            Assert.False(File.Exists(Path.Combine(dir, "crashlog.csv")));

            // WaitAsync throws after ten seconds if no request arrives, failing the test instead
            // of hanging it.
            var ctx = await listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10));
            var body = JObject.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd());
            ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"IsSuccess\":true}"));
            ctx.Response.Close();
            Assert.Equal("/LogServer/DebugWriteLogString", ctx.Request.Url.AbsolutePath);
            Assert.Equal("appdebug", (string)body["to_table"]);
            // The log entry arrives as a JSON string inside the body and has to be parsed a second
            // time.
            var log = JObject.Parse((string)body["log"]);
            Assert.Equal(("Fail", "job data", "boom", "Android"), ((string)log["State"], (string)log["Data"], (string)log["ErrorMsg"], (string)log["OSType"]));
        }

        [Fact]
        public void BaseBorderLabel_applies_hex_text_colour_and_bound_colour_strings()
        {
            var badge = new BaseBorderLabel { TextColorHex = "f95c5c" };
            // The casts follow the label's layout: a StackLayout whose first child is a Frame
            // holding the Label.
            var frame = (Frame)((StackLayout)badge.Content).Children[0];
            var label = (Label)frame.Content;
            Assert.Equal("f95c5c", badge.TextColorHex);
            Assert.Equal(Color.FromHex("f95c5c"), label.TextColor);

            // 009 binds the "#rrggbb" strings of ChallengeStateColorConverter to TextColor and BorderColor.
            badge.SetBinding(BaseBorderLabel.TextColorProperty, ".");
            badge.SetBinding(BaseBorderLabel.BorderColorProperty, ".");
            badge.BindingContext = "#2abe93";
            Assert.Equal(Color.FromHex("#2abe93"), label.TextColor);
            Assert.Equal(Color.FromHex("#2abe93"), frame.BorderColor);
        }
    }
}
