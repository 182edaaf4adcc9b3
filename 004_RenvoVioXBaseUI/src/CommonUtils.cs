/*
 * Helpers for loading images, tearing down view trees, showing weights and logging loading
 * progress. An image URL is loaded in one of three ways: downloaded directly, taken from the
 * "WelveTraProfileCache" folder after a resize, or passed through ConverturiImageSource.
 * ConverturiImageSource checks "WelveTraCache", calls DownloadImageAsync (blob download for known
 * container paths, otherwise plain HTTP with a timeout) and then rereads the cached file.
 * SetFindBindingImage walks a view tree, finds views whose ClassId matches a target, and fills
 * their Label and Image children from a reflected property, using ConverturiImageSource for URLs.
 * Progress goes through CheckLog_MainMissionList, which counts down the shared
 * MainMissionListCount on ClsInterfaceSettings and clears IsMainLoading at zero.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using System.IO;
using System.Threading.Tasks;
using System.Net;
using RenvoVio.X.Base.UI.Resizer;
using System.Net.Http;
using RenvoVio.X.Base.UI.Shared;
using Console = System.Console;
using RenvoVio.X.Base.Resource;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Interface;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// Common utils.
    /// </summary>
    public class CommonUtils
    {
        /// <summary>
        /// The download image timeout in seconds.
        /// </summary>
        const int _downloadImageTimeoutInSeconds = 15;

        /// <summary>
        /// Blob container name. DownloadImageAsync looks for it as the path segment
        /// "/user-challenge-mission-photo/" to decide whether to try the blob download before a
        /// plain HTTP request.
        /// </summary>
        const string CONTAINER_NAME = "user-challenge-mission-photo";

        /// <summary>
        /// Second container name, checked the same way as the path segment "/RenvoVio/". Contains
        /// compares case-sensitively.
        /// </summary>
        const string CONTAINER_NAME_ICON = "RenvoVio";

        /// <summary>
        /// Gets the image by URL.
        /// </summary>
        /// <returns>The image by U.</returns>
        /// <param name="imageUrl">Image URL.</param>
        public ImageSource GetImageByURL(string imageUrl)
        {
            // Every failure, including network errors and malformed URLs, is caught and turned
            // into a null return, so callers can't tell a missing image from a failed download.
            try
            {
                if (string.IsNullOrEmpty(imageUrl))
                {
                    return null;
                }

                byte[] imageBytes = null;
                var imageString = imageUrl;

                using (var wc = new WebClient())
                {
                    // DownloadData blocks the calling thread until the whole body has arrived or
                    // the request fails.
                    imageBytes = wc.DownloadData(imageString);
                }
                // The factory builds a new MemoryStream over the same byte array on each read, so
                // the returned source can be loaded more than once.
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the image by URL resize.
        /// </summary>
        /// <returns>The image by URL resize.</returns>
        /// <param name="imageUrl">Image URL.</param>
        /// <param name="fWidth">F width.</param>
        /// <param name="fHeight">F height.</param>
        public ImageSource GetImageByURLResize(string imageUrl, float fWidth, float fHeight)
        {
            byte[] imageBytes = null;

            // Cache-first: looks up the last URL segment in "WelveTraProfileCache" and downloads
            // only on a miss. Returns null for empty or non-http(s) URLs and for any failure.
            try
            {
                if (string.IsNullOrEmpty(imageUrl) || !imageUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                var imageString = imageUrl;
                var strFileName = "";
                var strArrSplit = imageString.Split('/');
                if (null != strArrSplit && strArrSplit.Length > 0)
                {
                    strFileName = strArrSplit[strArrSplit.Length - 1];

                    // On a hit the stored bytes are returned without another resize, since the
                    // bytes this method saves are already resized.
                    imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraProfileCache", strFileName);
                    if (imageBytes != null)
                    {
                        return new StreamImageSource
                        {
                            Stream = token => Task.FromResult<Stream>(new MemoryStream(imageBytes))
                        };
                    }

                    using (var wc = new WebClient())
                    {
                        imageBytes = wc.DownloadData(imageString);
                    }
                    // Only the resized bytes are kept from here on; both the cache write and the
                    // returned source use them.
                    imageBytes = ImageResize.ResizeImage(imageBytes, fWidth, fHeight, true);
                    // The cache write is posted to the main thread and not awaited, so this method
                    // returns before the file exists, and an immediate second call can still miss
                    // the cache and download again.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(imageBytes, "WelveTraProfileCache", strFileName);
                    });

                    // The returned source reads the in-memory bytes, so it does not depend on the
                    // cache write having finished.
                    return ImageSource.FromStream(() => new MemoryStream(imageBytes));
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Removes the subview.
        /// </summary>
        /// <param name="vThisView">V this view.</param>
        public static void RemoveSubview(View vThisView, View vSkipview = null)
        {
            if (null == vThisView)
            {
                return;
            }

            // Reaching the skip view stops the descent, so its own children stay attached; its
            // parent still clears its Children afterwards, which detaches the skip view itself.
            if (null != vThisView && null != vSkipview && vSkipview == vThisView)
            {
                return;
            }

            // Types are compared exactly with GetType, so subclasses such as GradientColorStack do
            // not match StackLayout here and fall through to the reflection branch at the end.
            if (vThisView.GetType() == typeof(Grid))
            {
                // Children are handled first and the container's collection is cleared afterwards;
                // the recursive calls only change the children's own collections, so this
                // enumeration is not disturbed.
                foreach (var kid in ((Grid)vThisView).Children)
                {
                    RemoveSubview(kid, vSkipview);
                }

                ((Grid)vThisView).Children.Clear();
                vThisView = null;
            }
            else if (vThisView.GetType() == typeof(StackLayout))
            {
                foreach (var kid in ((StackLayout)vThisView).Children)
                {
                    RemoveSubview(kid, vSkipview);
                }
                ((StackLayout)vThisView).Children.Clear();
                vThisView = null;
            }
            else if (vThisView.GetType() == typeof(AbsoluteLayout))
            {
                foreach (var kid in ((AbsoluteLayout)vThisView).Children)
                {
                    RemoveSubview(kid, vSkipview);
                }
                ((AbsoluteLayout)vThisView).Children.Clear();
                vThisView = null;
            }
            else if (vThisView.GetType() == typeof(RelativeLayout))
            {
                foreach (var kid in ((RelativeLayout)vThisView).Children)
                {
                    RemoveSubview(kid, vSkipview);
                }
                ((RelativeLayout)vThisView).Children.Clear();
                vThisView = null;
            }
            else if (vThisView.GetType() == typeof(ScrollView))
            {
                // ScrollView, Frame and ContentView are walked but not cleared; their children are
                // enumerated as Element and cast to View, which throws if a child is not a View.
                foreach (Element kid in ((ScrollView)vThisView).Children)
                {
                    RemoveSubview((View)kid, vSkipview);
                }
                vThisView = null;
            }
            else if (vThisView.GetType() == typeof(Frame))
            {
                foreach (Element kid in ((Frame)vThisView).Children)
                {
                    RemoveSubview((View)kid, vSkipview);
                }
                vThisView = null;
            }
            else if (vThisView.GetType() == typeof(ContentView))
            {
                foreach (Element kid in ((ContentView)vThisView).Children)
                {
                    RemoveSubview((View)kid, vSkipview);
                }
                vThisView = null;
            }
            else
            {
                // Leaf controls and unmatched containers get public methods named Dispose and then
                // Clear invoked with no arguments, when the type has them. GetMethod matches by
                // name only, so several overloads of that name throw AmbiguousMatchException, and
                // a match that needs parameters throws on Invoke.
                var mytype = vThisView.GetType();
                if (null != mytype)
                {
                    var dispose = mytype.GetMethod("Dispose");
                    if (null != dispose)
                    {
                        dispose?.Invoke(vThisView, null);
                    }

                    dispose = mytype.GetMethod("Clear");
                    if (null != dispose)
                    {
                        dispose?.Invoke(vThisView, null);
                    }
                    mytype = null;
                    dispose = null;
                }
                vThisView = null;
            }
        }

        /// <summary>
        /// Converts to float.
        /// </summary>
        /// <returns>The to float.</returns>
        /// <param name="strKgData">string KG data.</param>
        public string ConvertKgToString(string strKgData, string strFormat = "0.0")
        {
            var fKgData = 0.0f;
            // TryParse uses the current culture; null or unparseable text leaves 0, which formats
            // as "0.0" in either unit.
            Single.TryParse(strKgData, out fKgData);

            return ConvertKgToFloat(fKgData, strFormat);
        }

        /// <summary>
        /// Converts to float.
        /// </summary>
        /// <returns>The to float.</returns>
        /// <param name="fKgData">F kg data.</param>
        public string ConvertKgToFloat(float fKgData, string strFormat = "0.0")
        {
            string strConvertData = "";

            // A GeneralSettingsIsKgUnit of "0" selects pounds: 70 kg becomes 70 × 2.204667 =
            // 154.32669, formatted as "154.3" with the default "0.0". Any other setting gives
            // "70.0".
            if (Settings.GeneralSettingsIsKgUnit.Equals("0"))
            {
                strConvertData = (fKgData * 2.204667F).ToString(strFormat);
            }
            else
            {
                strConvertData = fKgData.ToString(strFormat);
            }

            return strConvertData;
        }
        /// <summary>
        /// Converts to float.
        /// </summary>
        /// <returns>The to float.</returns>
        /// <param name="fKgData">F kg data.</param>
        public string ConvertKgToFloat(Nullable<float> fKgData, string strFormat = "0.0")
        {
            // Value throws InvalidOperationException when the argument has no value, so callers
            // must pass a weight.
            return ConvertKgToFloat(fKgData.Value, strFormat);
        }

        /// <summary>
        /// Searches vThisView's tree depth-first for views whose ClassId equals vTargetView.ClassId
        /// and fills each match from the property named bindingPath on bindingContext. The result
        /// is false on every path; the real work is the UI update it schedules.
        /// </summary>
        public async Task<bool> SetFindBindingImage(View vThisView, View vTargetView, object bindingContext, string bindingPath)
        {
            try
            {
                if (null == vThisView || null == vTargetView)
                {
                    return false;
                }

                // A view with no ClassId, or a different one, is not a match and is only descended
                // into; a matching view is filled but not searched further.
                if (String.IsNullOrEmpty(vThisView.ClassId) ||
                    String.IsNullOrEmpty(vTargetView.ClassId) ||
                    !vThisView.ClassId.Equals(vTargetView.ClassId))
                {
                    // An exception while descending stops the rest of this subtree without
                    // logging; updates that were already scheduled still run.
                    try
                    {
                        if (vThisView.GetType() == typeof(Grid))
                        {
                            // Children are awaited one at a time, so matches are visited in tree
                            // order, and each match schedules its own main-thread update.
                            foreach (var kid in ((Grid)vThisView).Children)
                            {
                                await SetFindBindingImage(kid, vTargetView, bindingContext, bindingPath);
                            }
                        }
                        else if (vThisView.GetType() == typeof(StackLayout))
                        {
                            foreach (var kid in ((StackLayout)vThisView).Children)
                            {
                                await SetFindBindingImage(kid, vTargetView, bindingContext, bindingPath);
                            }
                        }
                        else if (vThisView.GetType() == typeof(AbsoluteLayout))
                        {
                            foreach (var kid in ((AbsoluteLayout)vThisView).Children)
                            {
                                await SetFindBindingImage(kid, vTargetView, bindingContext, bindingPath);
                            }
                        }
                        else if (vThisView.GetType() == typeof(RelativeLayout))
                        {
                            foreach (var kid in ((RelativeLayout)vThisView).Children)
                            {
                                await SetFindBindingImage(kid, vTargetView, bindingContext, bindingPath);
                            }
                        }
                        else if (vThisView.GetType() == typeof(ScrollView))
                        {
                            foreach (View kid in ((ScrollView)vThisView).Children)
                            {
                                await SetFindBindingImage(kid, vTargetView, bindingContext, bindingPath);
                            }
                        }
                        else if (vThisView.GetType() == typeof(Frame))
                        {
                            foreach (View kid in ((Frame)vThisView).Children)
                            {
                                await SetFindBindingImage(kid, vTargetView, bindingContext, bindingPath);
                            }
                        }
                        else if (vThisView.GetType() == typeof(ContentView))
                        {
                            foreach (View kid in ((ContentView)vThisView).Children)
                            {
                                await SetFindBindingImage(kid, vTargetView, bindingContext, bindingPath);
                            }
                        }
                        else if (vThisView is Layout)
                        {
                            // Unlike in RemoveSubview, this fallback uses an is-test, so Layout
                            // subclasses such as GradientColorStack are still searched; children
                            // that are not Views are skipped.
                            foreach (var kid in ((Layout)vThisView).Children)
                            {
                                if (kid is View)
                                {
                                    await SetFindBindingImage((View)kid, vTargetView, bindingContext, bindingPath);
                                }
                            }
                        }

                    }
                    catch
                    {
                    }
                }
                else if (!String.IsNullOrEmpty(vThisView.ClassId) &&
                    !String.IsNullOrEmpty(vTargetView.ClassId) &&
                    vThisView.ClassId.Equals(vTargetView.ClassId) &&
                    !string.IsNullOrEmpty(bindingPath) &&
                    null != bindingContext)
                {
                    // The property is looked up by exact public name through reflection. A missing
                    // name leaves the match untouched, and a getter that throws or returns null
                    // leaves the text empty.
                    var pDestName = bindingContext.GetType().GetProperty(bindingPath);
                    if (null != pDestName)
                    {
                        var strVal = "";

                        try
                        {
                            var objVal = pDestName.GetValue(bindingContext);
                            if (null != objVal)
                            {
                                strVal = objVal.ToString();
                            }
                        }
                        catch
                        {
                        }

                        // The update is posted to the main thread. Only a match that is exactly a
                        // StackLayout is filled: each direct Label child gets the text and each
                        // direct Image child gets an image.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (vThisView.GetType() == typeof(StackLayout))
                            {
                                foreach (View kid in ((StackLayout)vThisView).Children)
                                {
                                    if (kid.GetType() == typeof(Label))
                                    {
                                        ((Label)kid).Text = strVal;
                                    }
                                    else if (kid.GetType() == typeof(Image))
                                    {
                                        try
                                        {
                                            string strVarName = strVal;

                                            // A blank value means there is no URL, so the image
                                            // comes from the object held by AppInfoFactory, chosen
                                            // by its folder-structure name. The default-image name
                                            // casts it to byte[], the original-image name to
                                            // ImageSource and the line name to StreamImageSource,
                                            // each resized to 40 by 40; an empty or unknown name
                                            // gives Avatar.png. A failed cast lands in the catch
                                            // below, which also sets Avatar.png.
                                            if (String.IsNullOrWhiteSpace(strVarName))
                                            {
                                                string strFolderVar = AppInfoFactory.getInstance().GetFolderStructureName();
                                                if (string.IsNullOrEmpty(strFolderVar))
                                                {
                                                    CheckLog_MainMissionList("AppUtils GetFolderStructureName Null", true);
                                                    ((Image)kid).Source = (FileImageSource)ImageSource.FromFile("Avatar.png");
                                                }
                                                else if (strFolderVar.Equals(Common.GetText_DefaultImageFile()))
                                                {
                                                    CheckLog_MainMissionList("AppUtils DefaultImageFile(" + strFolderVar + ")", true);
                                                    ((Image)kid).Source = ((Byte[])(AppInfoFactory.getInstance().GetFolderStructure())).newImageResize(40, 40);
                                                }
                                                else if (strFolderVar.Equals(Common.GetText_OriginalImageFile()))
                                                {
                                                    CheckLog_MainMissionList("AppUtils OriginalImageFile(" + strFolderVar + ")", true);
                                                    ((Image)kid).Source = ((ImageSource)AppInfoFactory.getInstance().GetFolderStructure()).newImageResize(40, 40);
                                                }
                                                else if (strFolderVar.Equals(Common.GetText_DefaultImageFileLine()))
                                                {
                                                    CheckLog_MainMissionList("AppUtils StreamImageSourceFile(" + strFolderVar + ")", true);
                                                    ((Image)kid).Source = ((StreamImageSource)AppInfoFactory.getInstance().GetFolderStructure()).newImageResize(40, 40);
                                                }
                                                else
                                                {
                                                    CheckLog_MainMissionList("AppUtils Avatar.png(" + strFolderVar + ")", true);
                                                    ((Image)kid).Source = (FileImageSource)ImageSource.FromFile("Avatar.png");
                                                }
                                            }
                                            else
                                            {
                                                // With a URL, the folder-structure name is only
                                                // logged, except that a non-empty unrecognised name
                                                // forces Avatar.png and skips the download.
                                                // Otherwise the URL is loaded through
                                                // ConverturiImageSource, and a null result from it
                                                // clears the image.
                                                string strFolderVar = AppInfoFactory.getInstance().GetFolderStructureName();
                                                if (string.IsNullOrEmpty(strFolderVar))
                                                {
                                                    // Each log call here passes true and so counts one
                                                    // step off MainMissionListCount;
                                                    // ConverturiImageSource then logs again with true,
                                                    // so one image can count the shared total down more
                                                    // than once.
                                                    CheckLog_MainMissionList("AppUtils GetFolderStructureName Null", true);
                                                }
                                                else if (strFolderVar.Equals(Common.GetText_DefaultImageFile()))
                                                {
                                                    CheckLog_MainMissionList("AppUtils DefaultImageFile(" + strFolderVar + ")", true);
                                                }
                                                else if (strFolderVar.Equals(Common.GetText_OriginalImageFile()))
                                                {
                                                    CheckLog_MainMissionList("AppUtils OriginalImageFile(" + strFolderVar + ")", true);
                                                }
                                                else if (strFolderVar.Equals(Common.GetText_DefaultImageFileLine()))
                                                {
                                                    CheckLog_MainMissionList("AppUtils StreamImageSourceFile(" + strFolderVar + ")", true);
                                                }
                                                else
                                                {
                                                    CheckLog_MainMissionList("AppUtils OtherObject(" + strFolderVar + ")", true);
                                                    ((Image)kid).Source = (FileImageSource)ImageSource.FromFile("Avatar.png");
                                                    return;
                                                }

                                                ((Image)kid).Source = (ImageSource)await ConverturiImageSource(strVarName);
                                            }
                                        }
                                        catch
                                        {
                                            ((Image)kid).Source = (FileImageSource)ImageSource.FromFile("Avatar.png");
                                        }
                                    }
                                }
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the inner handlers go to the server log under "appdebug"
                // instead of being rethrown.
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }

            return false;
        }

        public async Task<Object> ConverturiImageSource(string strVar)
        {
            // Returns an image from "WelveTraCache", which is separate from the profile cache used
            // by GetImageByURLResize. Returns null for empty, non-http or failed input.
            if (String.IsNullOrEmpty(strVar))
            {
                CheckLog_MainMissionList("ConverturiImageSource Blank(" + strVar + ")", true);
                return null;
            }
            else if (!strVar.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                CheckLog_MainMissionList("ConverturiImageSource Blank(" + strVar + ")", true);
                return null;
            }

            // The start is recorded with CheckLastLocalTime but does not change
            // MainMissionListCount; only CheckLog_MainMissionList changes the count.
            ClsInterfaceSettings.getInstance().CheckLastLocalTime("ConverturiImageSource Start(" + strVar + ")");
            Console.WriteLine("ConverturiImageSource Start(" + strVar + ")");
            string strFileName = "";
            string[] strArrSplit = strVar.Split('/');
            if (null != strArrSplit && strArrSplit.Length > 0)
            {
                strFileName = strArrSplit[strArrSplit.Length - 1];

                byte[] imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                if (imageBytes != null)
                {
                    // A cache hit logs with true, so it counts one loading step off the shared
                    // total.
                    CheckLog_MainMissionList("UriImage Local(" + strVar + ")", true);
                    return new StreamImageSource
                    {
                        Stream = token => Task.FromResult<Stream>(new MemoryStream(imageBytes))
                    };
                }
                else
                {
                    // After a successful download the bytes are read back from the cache instead
                    // of being returned directly, so a save that failed without throwing still
                    // ends in null.
                    if (await DownloadImageAsync(strVar, strFileName))
                    {
                        imageBytes = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);
                        if (imageBytes != null)
                        {
                            CheckLog_MainMissionList("UriImage Local(DownloadImage, " + strVar + ")", true);
                            return new StreamImageSource
                            {
                                Stream = token => Task.FromResult<Stream>(new MemoryStream(imageBytes))
                            };
                        }
                    }
                }
            }

            // Reached when the download fails or the cached file can't be read back.
            CheckLog_MainMissionList("ConverturiImageSource Fail(" + strVar + ")", true);
            return null;
        }

        /// <summary>
        /// Downloads the image async.
        /// </summary>
        /// <returns>The image async.</returns>
        /// <param name="imageUrl">Image URL.</param>
        private async Task<bool> DownloadImageAsync(string imageUrl, string strFileName)
        {
            // Returns true only after non-empty bytes have been saved into "WelveTraCache" under
            // strFileName; any exception, including a timeout, gives false.
            try
            {
                if (string.IsNullOrEmpty(imageUrl))
                {
                    CheckLog_MainMissionList("DownloadImageAsync Fail(" + imageUrl + ")", true);
                    return false;
                }

                bool bGetDownload = false;

                // A URL with either container name as a path segment first tries
                // DownloadedImageModel.GetBlobOperation; null or empty bytes fall through to the
                // plain HTTP request below.
                if (imageUrl.Contains("/" + CONTAINER_NAME + "/") || imageUrl.Contains("/" + CONTAINER_NAME_ICON + "/"))
                {
                    // Progress and success messages in this method pass false and leave
                    // MainMissionListCount alone; only failures pass true. The count-down for a
                    // successful image comes from ConverturiImageSource's own log.
                    CheckLog_MainMissionList("UriImage Download(Blob ready)(" + imageUrl + ")", false);
                    var imageBytes = await DownloadedImageModel.GetBlobOperation(imageUrl, strFileName);

                    if (null != imageBytes && imageBytes.Length > 0)
                    {
                        Console.WriteLine("WELVETRA Xamarin - DownloadImageAsync(Blob), imageBytes.Length: " + imageBytes.Length);
                        await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(imageBytes, "WelveTraCache", strFileName);
                        CheckLog_MainMissionList("UriImage Download(Blob)(" + imageUrl + ")", false);
                        bGetDownload = true;
                        return true;
                    }
                    else
                    {
                        CheckLog_MainMissionList("UriImage Download(Blob) Fail(" + imageUrl + ")", true);
                        bGetDownload = false;
                    }
                }


                if (!bGetDownload)
                {
                    Uri fullUriWithSasToken = new Uri(string.Format(imageUrl, string.Empty));
                    CheckLog_MainMissionList("UriImage Download(uri ready)(" + imageUrl + ")", false);

                    HttpClient httpClient = new HttpClient();
                    // The 15-second limit covers the whole request; when it is exceeded, GetAsync
                    // throws TaskCanceledException, which the catch below handles.
                    httpClient.Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds);


                    // The client and the response are both disposed when this block ends,
                    // whichever return is taken.
                    using (httpClient)
                    using (HttpResponseMessage httpResponse = await httpClient.GetAsync(fullUriWithSasToken))
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var imageBytes = await httpResponse.Content.ReadAsByteArrayAsync();

                        // A success status with an empty body still counts as a failure and saves
                        // nothing.
                        if (null != imageBytes && imageBytes.Length > 0)
                        {
                            Console.WriteLine("WELVETRA Xamarin - DownloadImageAsync(uri), imageBytes.Length: " + imageBytes.Length);
                            await DependencyService.Get<IPhotoLibrary>().SavePhotoLocalPathAsync(imageBytes, "WelveTraCache", strFileName);
                            CheckLog_MainMissionList("UriImage Download(uri)(" + imageUrl + ")", false);
                            return true;
                        }
                        else
                        {
                            CheckLog_MainMissionList("UriImage Download(uri) Fail(" + imageUrl + ")", true);
                            return false;
                        }
                    }
                    else
                    {
                        CheckLog_MainMissionList("UriImage Download(uri) Fail(" + imageUrl + ")", true);
                        return false;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("WELVETRA Xamarin - Download Exception(" + imageUrl + "), Exception : " + ex.ToString());
                CheckLog_MainMissionList("UriImage Download Exception(" + imageUrl + ")", true);

                return false;
            }
        }

        // 로딩 상태 체크
        private void CheckLog_MainMissionList(string strName, bool bIsCountDecrease = true)
        {
            // 로딩면에서 이미지가 로딩 상태일 때 로깅 걸렸던 부분 체크
            // 로딩면의 MissionList 표시 체크하는 부분
            // bIsCountDecrease면 카운트 하나 줄임
            if (ClsInterfaceSettings.getInstance().MainMissionListCount > 0)
            {
                // Example: with MainMissionListCount at 3, three calls passing true leave 2, 1 and
                // 0. The third call writes the access-time log when IsUserDebugLog is set and
                // clears IsMainLoading. While the count is above 0, calls passing false leave both
                // the count and the loading flag as they are.
                if (bIsCountDecrease)
                {
                    ClsInterfaceSettings.getInstance().MainMissionListCount--;
                }
                if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                {
                    // The final step passes IsEndForceLog to CheckLastLocalTime; earlier steps use
                    // its default.
                    if (ClsInterfaceSettings.getInstance().MainMissionListCount < 1)
                    {
                        ClsInterfaceSettings.getInstance().CheckLastLocalTime(strName, ClsInterfaceSettings.getInstance().IsEndForceLog);
                    }
                    else
                    {
                        ClsInterfaceSettings.getInstance().CheckLastLocalTime(strName);
                    }
                }

                if (ClsInterfaceSettings.getInstance().MainMissionListCount < 1)
                {
                    if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                    {
                        // On the final step CheckLastLocalTime is called again with the same
                        // arguments, and any text it returns goes to the console and to the server
                        // log as "AccessTimeLog"; logging errors are ignored.
                        var strStart = ClsInterfaceSettings.getInstance().CheckLastLocalTime(strName, ClsInterfaceSettings.getInstance().IsEndForceLog);

                        if (!String.IsNullOrEmpty(strStart))
                        {
                            try
                            {
                                Console.WriteLine(strStart);
                                ServerLog.ServerWriteLog("AccessTimeLog", "", strStart, "", "", "appdebug");
                            }
                            catch
                            {
                            }
                        }
                    }
                    // IsMainLoading is cleared only once the count has fallen below 1.
                    ClsInterfaceSettings.getInstance().IsMainLoading = false;
                    return;
                }
            }
            else
            {
                // When the count is already 0 or below, every call, whatever bIsCountDecrease
                // says, logs as a final step and clears IsMainLoading again.
                if (ClsInterfaceSettings.getInstance().IsUserDebugLog)
                {
                    var strStart = ClsInterfaceSettings.getInstance().CheckLastLocalTime(strName, ClsInterfaceSettings.getInstance().IsEndForceLog);

                    if (!String.IsNullOrEmpty(strStart))
                    {
                        try
                        {
                            Console.WriteLine(strStart);
                            ServerLog.ServerWriteLog("AccessTimeLog", "", strStart, "", "", "appdebug");
                        }
                        catch
                        {
                        }
                    }
                }

                ClsInterfaceSettings.getInstance().IsMainLoading = false;
            }
        }
    }
}
