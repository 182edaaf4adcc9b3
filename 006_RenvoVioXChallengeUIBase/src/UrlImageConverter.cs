/*
 * Binds a URL string to an image, preferring a copy stored in the WelveTraEtcCache folder on the
 * device. A cache hit returns a stream source over the stored bytes. A miss starts a background
 * download that saves the bytes for later calls, and meanwhile returns a non-caching
 * UriImageSource for the URL. Values that are empty, that do not start with "http" in any case, or
 * that are not a valid Uri come back as an empty string.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;
using System.Net;
using RenvoVio.X.Base.UI.Shared;

namespace RenvoVio.X.Challenge.UI.Base
{
    public class UrlImageConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value throws on the cast; null passes through and yields an empty
            // string.
            string url = (string)value;
            return ConverturiImageSource(url);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        private const int _downloadImageTimeoutInSeconds = 15;
        /// <summary>
        /// One client per converter instance, reused for every download it starts.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds) };
        private object ConverturiImageSource(string strVar)
        {
            if (string.IsNullOrEmpty(strVar) || !strVar.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }

            string strFileName = "";
            string[] tempURL = strVar.Split('/');
            if (tempURL != null && tempURL.Length > 0)
            {
                // The cache key is everything after the last '/', query string included: a URL
                // ending in /img/a.png?v=2 gives the key a.png?v=2.
                strFileName = tempURL[tempURL.Length - 1];
                byte[] imageByte = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraEtcCache", strFileName);
                if (imageByte != null)
                {
                    // The lambda opens a new MemoryStream each time the source asks for one, so
                    // reloading the image never reads an already-consumed stream.
                    return new StreamImageSource
                    {
                        Stream = token => Task.FromResult(new System.IO.MemoryStream(imageByte) as System.IO.Stream)
                    };
                }
                else
                {
                    // The download runs in the background, up to the 15-second client timeout. The bytes
                    // are only stored for next time; this call still returns a UriImageSource.
                    Task.Run(async () =>
                    {
                        byte[] downloadedBytes = await DownloadImageAsync(strVar);
                        if (downloadedBytes != null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(downloadedBytes, "WelveTraEtcCache", strFileName);
                            });
                        }
                    });
                }
            }

            UriImageSource uriImageSource = new UriImageSource();
            try
            {
                // With caching off, each load of this source goes to the network until a later
                // Convert finds the saved copy.
                uriImageSource.CachingEnabled = false;
                uriImageSource.Uri = new Uri(strVar);
            }
            catch
            {
                return string.Empty;
            }

            return uriImageSource;
        }

        private async Task<byte[]> DownloadImageAsync(string imageUrl)
        {
            try
            {
                using (HttpResponseMessage httpResponse = await _httpClient.GetAsync(imageUrl))
                {
                    // Only status 200 counts. Any other status, and any exception including the
                    // timeout, gives null, so nothing is saved.
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                        return await httpResponse.Content.ReadAsByteArrayAsync();
                    else
                        return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }


    }
}
