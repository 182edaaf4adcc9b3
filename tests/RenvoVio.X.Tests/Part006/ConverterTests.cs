/*
 * Checks the challenge colour converters, which turn a state into a colour string, and
 * UrlImageConverter, which shows a badge image from a photo cache when its file is there and
 * otherwise returns the URL while saving the download in the background. The photo cache is
 * swapped for MemoryPhotoLibrary through DependencyService, and LoopbackServer records every
 * download.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;
using Xunit;

namespace RenvoVio.X.Tests.Part006
{
    public class ConverterTests
    {
        /// <summary>
        /// Calls each converter as a binding would for a Color target, with no parameter and the
        /// invariant culture.
        /// </summary>
        static object Convert(IValueConverter converter, object value) => converter.Convert(value, typeof(Color), null, CultureInfo.InvariantCulture);

        [Theory]
        [InlineData(true, "#2abe93")]
        [InlineData(false, "#f95c5c")]
        public void ChallengeStateColorConverter_gives_green_for_true_and_red_for_false(bool state, string color)
            => Assert.Equal(color, Convert(new ChallengeStateColorConverter(), state));

        // Day states: 0 padding, 1 other day, 2 selected, 3 today.
        [Theory]
        [InlineData(0, "#00000000", "#00000000")]
        [InlineData(1, "#BDBDBD", "#00000000")]
        [InlineData(2, "#000000", "#000000")]
        [InlineData(3, "#000000", "#f95c5c")]
        public void Calendar_day_text_and_border_follow_the_day_state(int dayColorType, string text, string border)
        {
            Assert.Equal(text, Convert(new CalenderDayConverter(), dayColorType));
            Assert.Equal(border, Convert(new CalenderDayBorderColorConverter(), dayColorType));
        }

        /// <summary>
        /// Keeps photos in memory under folder/filename; a missing file reads as null, and a
        /// concurrent map is used because the converter saves from a background download while the
        /// test reads it.
        /// </summary>
        class MemoryPhotoLibrary : IPhotoLibrary
        {
            public readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();
            public Task<bool> SavePhotoAsync(byte[] data, string folder, string filename) => SavePhotoLocalPathAsync(data, folder, filename);
            public Task<bool> SavePhotoLocalPathAsync(byte[] data, string folder, string filename) { Files[folder + "/" + filename] = data; return Task.FromResult(true); }
            public string GetPhotoLocalPath(string folder) => folder;
            public byte[] ReadPhotoLocalPath(string folder, string filename) => Files.TryGetValue(folder + "/" + filename, out var d) ? d : null;
        }

        [Fact]
        public async Task UrlImageConverter_serves_the_cache_first_and_caches_downloads()
        {
            Xamarin.Forms.Forms.Init(null, null);
            var photos = new MemoryPhotoLibrary();
            DependencyService.RegisterSingleton<IPhotoLibrary>(photos);
            using var server = new LoopbackServer { Answer = _ => Encoding.UTF8.GetBytes("PNG") };
            var converter = new UrlImageConverter();

            // A null value and an ftp URL both give an empty string.
            Assert.Equal(string.Empty, Convert(converter, null));
            Assert.Equal(string.Empty, Convert(converter, "ftp://x/a.png"));

            // Not cached: the image is downloaded, kept under its last path segment, and shown from its URL.
            var first = Assert.IsType<UriImageSource>(Convert(converter, server.Url + "/badges/b1.png"));
            Assert.Equal(server.Url + "/badges/b1.png", first.Uri.ToString());
            // Polls up to 50 times 100 ms, five seconds in all, for the background save to land.
            for (int i = 0; i < 50 && !photos.Files.ContainsKey("WelveTraEtcCache/b1.png"); i++)
                await Task.Delay(100);
            Assert.Equal("PNG", Encoding.UTF8.GetString(photos.Files["WelveTraEtcCache/b1.png"]));

            // Cached: the stored bytes are used without asking the server again.
            var cached = Assert.IsType<StreamImageSource>(Convert(converter, server.Url + "/other/b1.png"));
            var stream = await cached.Stream(CancellationToken.None);
            Assert.Equal(3, stream.Length);
            // Only the first URL reached the server.
            Assert.Single(server.Requests, r => r.Path.EndsWith("b1.png"));
        }
    }
}
