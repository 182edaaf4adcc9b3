/*
 * Turns a remote photo URL into an image source through a local file cache. ConverturiImageSource
 * uses the URL's last path segment as the file name and reads that file from the WelveTraCache
 * folder through IPhotoLibrary. On a miss, DownloadImageAsync fetches the bytes with
 * DownloadedImageModel.GetBlobOperation and saves them to the cache, and the file is then read
 * back. Each return from ConverturiImageSource calls CheckLog_MainMissionList. That method counts
 * down the shared MainMissionListCount in ClsInterfaceSettings and clears IsMainLoading once the
 * count reaches zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Resource;
using Plugin.Media;
using RenvoVio.X.Base.UI.Shared;
using RenvoVio.X.Base.Network;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Badge;

namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary>
    /// Resolves a photo URL to an image source. It reads from the local "WelveTraCache" first and
    /// downloads on a miss. Each attempt also counts down the main-list loading counter.
    /// </summary>
    public class MissionIconImageConverter : IValueConverter
    {
        private const int _downloadImageTimeoutInSeconds = 15;

        // MissionPhotoUrl
        private const string CONTAINER_NAME = "user-challenge-mission-photo";
        
        // BadgePhotoUrl
        private const string CONTAINER_NAME_ICON = "RenvoVio";
        
        /// <summary>
        /// The returned object is the Task&lt;object&gt; from ConverturiImageSource, not the image
        /// source that the task later produces.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value throws on this cast; null gets through and is rejected by
            // ConverturiImageSource.
            string strVar = (string)value;
            return ConverturiImageSource(strVar);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Counts MainMissionListCount down once per finished image. When debug logging is on, it
        /// also records a timestamp through CheckLastLocalTime under strName. Example: with a count
        /// of 3, the first two calls leave 2 and 1, and the third leaves 0 and sets IsMainLoading
        /// to false. Any later call finds 0, takes the else branch and clears IsMainLoading again.
        /// </summary>
        private void CheckLog_MainMissionList(string strName)
        {
            if(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().MainMissionListCount > 0)
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().MainMissionListCount--;
                if(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsUserDebugLog)
                {
                    string strLog = "";
                    // On the decrement that reaches zero, CheckLastLocalTime gets IsEndForceLog
                    // here and is called once more in the block below.
                    if(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().MainMissionListCount < 1)
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime(strName, RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsEndForceLog);
                    else
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime(strName, false);

                    if(!String.IsNullOrEmpty(strLog))
                    {
                        try
                        {
                            Console.WriteLine(strLog);
                            ServerLog.ServerWriteLog("AccessTimeLog", "", strLog, "", "", "appdebug");
                        } catch{}
                    }

                }

                if(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().MainMissionListCount < 1)
                {
                    if(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsUserDebugLog)
                    {
                        string strLog = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime(strName, RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsEndForceLog);
                        if(!String.IsNullOrEmpty(strLog))
                        {
                            // Failures in the console or server log are swallowed, so
                            // IsMainLoading is still cleared after them.
                            try
                            {
                                Console.WriteLine(strLog);
                                ServerLog.ServerWriteLog("AccessTimeLog", "", strLog, "", "", "appdebug");
                            } catch{}
                        }
                    }
                    RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsMainLoading = false;
                }
            }
            else
            {
                if(RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsUserDebugLog)
                {
                    string strLog = RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime(strName, RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsEndForceLog);
                    if(!String.IsNullOrEmpty(strLog))
                    {
                        try
                        {
                            Console.WriteLine(strLog);
                            ServerLog.ServerWriteLog("AccessTimeLog", "", strLog, "", "", "appdebug");
                        } catch{}
                    }
                }
                // A count that is already zero or below still clears the loading flag, so extra
                // calls leave it false.
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().IsMainLoading = false;
            }
        }
        
        /// <summary>
        /// Returns a StreamImageSource on success and null otherwise. The URL must be non-empty and
        /// start with http in any letter case.
        /// </summary>
        public async Task<object> ConverturiImageSource(string strVar)
        {
            if(String.IsNullOrEmpty(strVar) || !strVar.StartsWith("http", System.StringComparison.OrdinalIgnoreCase))
            {
                CheckLog_MainMissionList("ConverturiImageSource Fail(" + strVar + ")");
                return null;
            }

            RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime("ConverturiImageSource Start(" + strVar + ")", false);
            string strFileName = "";
            // The file name is everything after the last '/'. A path ending in /RenvoVio/a.png
            // caches as a.png, and a query string stays part of the name.
            string[] arrVar = strVar.Split('/');
            if (arrVar != null && arrVar.Length > 0)
            {
                strFileName = arrVar[arrVar.Length - 1];
                byte[] imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                if (imageBytes != null)
                {
                    StreamImageSource objSource = new StreamImageSource();
                    // Each request for the stream wraps the same byte array in a new MemoryStream,
                    // so the source can be read more than once.
                    objSource.Stream = token => Task.FromResult((System.IO.Stream)new System.IO.MemoryStream(imageBytes));
                    CheckLog_MainMissionList("UriImage Local(" + strVar + ")");
                    return objSource;
                }
                else
                {
                    // On a cache miss the image is downloaded into the cache and then read back
                    // from disk, so both branches build the source from cached bytes.
                    if(await DownloadImageAsync(strVar, strFileName))
                    {
                        imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                        if (imageBytes != null)
                        {
                            StreamImageSource objSource = new StreamImageSource();
                            objSource.Stream = token => Task.FromResult((System.IO.Stream)new System.IO.MemoryStream(imageBytes));
                            CheckLog_MainMissionList("UriImage Local(DownloadImage, " + strVar + ")");
                            return objSource;
                        }
                    }
                }
            }

            // Reached when the download fails or the saved file cannot be read back; the counter
            // is still counted down.
            CheckLog_MainMissionList("ConverturiImageSource Fail(" + strVar + ")");
            return null;
        }
        
        /// <summary>
        /// Returns true only after a non-empty download has been saved to WelveTraCache. Exceptions
        /// are caught, logged through CheckLastLocalTime and turned into false.
        /// </summary>
        private async Task<bool> DownloadImageAsync(string imageUrl, string strFileName)
        {
            try
            {
                // ConverturiImageSource rejects empty URLs before calling here, so this branch,
                // the only place in this method that touches the loading counter, is not reached
                // from it.
                if (string.IsNullOrEmpty(imageUrl))
                {
                    CheckLog_MainMissionList("DownloadImageAsync Fail(" + imageUrl + ")");
                    return false;
                }

                bool IsSuccess = false;
                // The container names are matched as whole path segments, for example
                // "/RenvoVio/".
                if (imageUrl.Contains("/" + CONTAINER_NAME + "/") || imageUrl.Contains("/" + CONTAINER_NAME_ICON + "/"))
                {
                    var result = await DownloadedImageModel.GetBlobOperation(imageUrl, strFileName);
                    // A null or zero-length result counts as a failure, and nothing is written to
                    // the cache.
                    if(result != null && (result.Length > 0))
                    {
                        await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(result, "WelveTraCache", strFileName);
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime("UriImage Download(Blob)(" + imageUrl + ")", false);
                        IsSuccess = true;
                        return IsSuccess;
                    }
                    else
                    {
                        RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime("UriImage Download(Blob) Fail(" + imageUrl + ")", false);
                        IsSuccess = false;
                    }
                }
                // URLs outside both containers return false here without any request, and so do
                // failed blob reads.
                return IsSuccess;
            }
            catch (Exception)
            {
                RenvoVio.X.Base.Interface.ClsInterfaceSettings.getInstance().CheckLastLocalTime("UriImage Download Exception(" + imageUrl + ")", false);
                return false;
            }
        }

    }
}
