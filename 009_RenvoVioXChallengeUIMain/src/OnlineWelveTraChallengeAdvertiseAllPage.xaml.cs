/*
 * Shows a page with one tappable card for each advertising item passed to the constructor, and
 * reports views and taps to the server as advertising counts. The constructor builds every card in
 * list order, then sends one page-wide "AD_ALL" count. Each card loads its image in the
 * background: DownloadImageAsync saves the blob-storage bytes under "WelveTraCache", and
 * SetUrlImage reads them back and sets them on the main thread. Tapping a card sends an "AD" count
 * with that item's AdvertisingID and opens its WebURL in the device browser, or shows an alert
 * when the item has no URL. Dispose clears the resource dictionary and removes the main grid once,
 * guarded by a flag.
 */
using System;
using System.Collections.Generic;

using System.Net.Http;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static RenvoVio.X.Base.UI.CommonUtils;

namespace RenvoVio.X.Challenge.UI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlineWelveTraChallengeAdvertiseAllPage : ContentPage
    {
        private OnlineWelveTraChallengeAdvertisePage m_AdvertisePage = null;
        /// <summary>
        /// Passed on to DownloadImageAsync, where the image URL must contain this name as a whole
        /// path segment ("/name/") or nothing is downloaded and the card keeps its spinner.
        /// </summary>
        private const string CONTAINER_NAME_AD = "inbodychallenge-advertising";
        /// <summary>
        /// Raised from BackButton_Clicked, passing that handler's sender and arguments through
        /// unchanged.
        /// </summary>
        public event EventHandler evtClose;

        /// <summary>
        /// Each position in this list matches a card's index, which is stored in that card's
        /// detail-button ClassId and parsed back on click.
        /// </summary>
        private List<Base.Advertising> m_AdvertisingList { get; set; }
        public OnlineWelveTraChallengeAdvertiseAllPage(List<Base.Advertising> list)
        {
            // Must run before SetAdvertisingList, which adds cards to layoutAD, an element
            // declared in the XAML.
            InitializeComponent();
            m_AdvertisingList = list;
            SetAdvertisingList();
            // An empty AdvertisingID with type "AD_ALL" records one view of the whole page, as
            // opposed to the per-item "AD" count sent on a tap.
            RequestSetAdvertisingCount("", "AD_ALL");

        }

        /// <summary>
        /// Builds one 168-high card per item and appends it to layoutAD in list order. Any
        /// exception is swallowed, so cards built before the failure stay on screen. A null list
        /// throws on Count, is caught, and leaves the page empty.
        /// </summary>
        private void SetAdvertisingList()
        {
            try
            {
                if (m_AdvertisingList.Count > 0)
                {
                    Grid[] layoutDay = new Grid[m_AdvertisingList.Count];
                    Image[] imgAdvertise = new Image[m_AdvertisingList.Count];
                    Grid[] layoutBadge = new Grid[m_AdvertisingList.Count];
                    Button[] btnBadge = new Button[m_AdvertisingList.Count];
                    Label[] lblDDayAd = new Label[m_AdvertisingList.Count];
                    Button[] btnAdDetail = new Button[m_AdvertisingList.Count];
                    ActivityIndicator[] loadingIndicator = new ActivityIndicator[m_AdvertisingList.Count];


                    for (int i = 0; i < m_AdvertisingList.Count; i++)
                    {
                        layoutDay[i] = new Grid
                        {
                            HeightRequest = 168,
                            BackgroundColor = Color.White
                        };

                        imgAdvertise[i] = new Image()
                        {
                            Aspect = Aspect.Fill
                        };



                        layoutBadge[i] = new Grid()
                        {
                            Margin = new Thickness(16, 16, 0, 0),
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Start
                        };

                        // The badge appears only when WebURL is non-empty, the same test the click
                        // handler uses to choose between the alert and the browser.
                        if (string.IsNullOrEmpty(m_AdvertisingList[i].WebURL))
                        {
                            layoutBadge[i].IsVisible = false;
                        }
                        else
                        {
                            layoutBadge[i].IsVisible = true;
                        }

                        btnBadge[i] = new Button()
                        {

                            WidthRequest = 40,
                            HeightRequest = 20,
                            VerticalOptions = LayoutOptions.Start,
                            BackgroundColor = Color.FromHex("#03a9f4"),
                            CornerRadius = 5,
                            Margin = new Thickness(0, 0, 0, 0)
                        };

                        lblDDayAd[i] = new Label()
                        {
                            Text = "D-" + m_AdvertisingList[i].DDay,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Margin = new Thickness(0, 0, 0, 0),
                            FontSize = 12,
                            TextColor = Color.White
                        };

                        // SetUrlImage is async void and is not awaited, so the loop goes on and
                        // each image fills in whenever its download finishes. Setting Source later
                        // still works because the Image instance is added to the card below.
                        SetUrlImage(imgAdvertise[i], m_AdvertisingList[i].ImageURL,
                                    CONTAINER_NAME_AD);

                        btnAdDetail[i] = new Button()
                        {
                            ClassId = i.ToString(),
                            BackgroundColor = Color.Transparent
                        };
                        // The index is stored as text; for the third card ClassId is "2", which
                        // Convert.ToInt32 turns back into index 2 on click.
                        btnAdDetail[i].ClassId = i.ToString();
                        btnAdDetail[i].Clicked += OnlineWelveTraChallengeAdvertiseAllPage_Clicked;

                        // Both controls share the badge grid's single cell, so the label sits on
                        // top of the coloured button and together they form the badge.
                        layoutBadge[i].Children.Add(btnBadge[i]);
                        layoutBadge[i].Children.Add(lblDDayAd[i]);

                        loadingIndicator[i] = new ActivityIndicator
                        {

                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            IsRunning = true
                        };

                        // The order of adds sets the stacking: spinner at the bottom, the image
                        // over it (hiding the still-running spinner once loaded), then the badge,
                        // then the transparent button on top so it catches taps anywhere on the
                        // card.
                        layoutDay[i].Children.Add(loadingIndicator[i]);
                        layoutDay[i].Children.Add(imgAdvertise[i]);

                        layoutDay[i].Children.Add(layoutBadge[i]);
                        layoutDay[i].Children.Add(btnAdDetail[i]);



                        layoutAD.Children.Add(layoutDay[i]);


                    }


                }
            }
            catch (Exception ex)
            {
            }
        }

        #region [RequestSetAdvertisingCount]
        /// <summary>
        /// Builds a form-encoded body from the CUID, ChallengeID and UID in the settings singleton
        /// plus the given ID and type, then fires the request without awaiting it.
        /// </summary>
        private void RequestSetAdvertisingCount(string advertisingID, string type)
        {
            var queryString = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("CUID", ClsInterfaceSettings.getInstance().CUID),
                new KeyValuePair<string, string>("ChallengeID", ClsInterfaceSettings.getInstance().ChallengeID),
                new KeyValuePair<string, string>("AdvertisingID", advertisingID),
                new KeyValuePair<string, string>("UID", ClsInterfaceSettings.getInstance().UID),
                new KeyValuePair<string, string>("Type", type)
            };
            HttpContent httpContent = new FormUrlEncodedContent(queryString);
            RequestSetAdvertisingCountAsync(httpContent);

        }

        /// <summary>
        /// async void, so callers continue at once and never see the outcome; failures are only
        /// written to the server log. The call uses a 10000 timeout value.
        /// </summary>
        private async void RequestSetAdvertisingCountAsync(HttpContent httpContent)

        {
            try
            {
                Network network = new Network();
                string sServerAPIMethod = "SetAdvertisingCount";

                ResponseCode result = await network.HttpRequestAPI(
                            sServerAPIMethod, httpContent, "OnlineWelveTraChallenge", 10000);

                if (result.IsSuccess)
                {
                    string returnText = JsonConvert.SerializeObject(result.Data);
                }

            }
            catch (Exception ex)
            {
                ServerLog.ServerWriteLog("Exception", "", ex.ToString(), "", "", "appdebug");
            }


        }
        #endregion

        #region OnlineWelveTraChallengeAdvertiseAllPage_Clicked
        /// <summary>
        /// Sends the "AD" count before the WebURL check, so taps on cards without a URL are counted
        /// too.
        /// </summary>
        private void OnlineWelveTraChallengeAdvertiseAllPage_Clicked(object sender, EventArgs e)
        {
            Button m_Button = (Button)sender;
            int index = Convert.ToInt32(m_Button.ClassId);
            RequestSetAdvertisingCount(m_AdvertisingList[index].AdvertisingID, "AD");
            Base.Advertising item = m_AdvertisingList[index];
            try
            {
                if (string.IsNullOrEmpty(item.WebURL))
                {
                    // DisplayAlert is not awaited; the handler returns while the alert is still
                    // showing.
                    DisplayAlert("", "지금 진행되지 않는 이벤트입니다."
                              ,AppResources.common_string_1);
                    return;
                }

                // The URI is opened on the main thread, and a malformed WebURL that makes the Uri
                // constructor throw is silently ignored.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        Device.OpenUri(new Uri(item.WebURL));
                    }
                    catch
                    {

                    }
                });
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// The cache file name is the last segment of the URL after '/'. Two URLs that end in the
        /// same name share one file in "WelveTraCache", and whichever download finishes last wins.
        /// When the URL is null or empty, or the download fails, the spinner is left showing.
        /// </summary>
        private async void SetUrlImage(Image imgNoonBodyWeek, string imageURL, string containerName)
        {
            if (imgNoonBodyWeek == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(imageURL))
            {
                return;
            }


            string strImageURL = imageURL;
            string strFileName = string.Empty;

            // Split never returns null or an empty array, so the check below always passes. For
            // example, "x/inbodychallenge-advertising/ad1.png" gives "ad1.png", while a URL ending
            // in '/' gives an empty name.
            string[] strURLSplit = strImageURL.Split('/');

            if (strURLSplit != null && strURLSplit.Length > 0)
            {
                strFileName = strURLSplit[strURLSplit.Length - 1];

                if (await DownloadImageAsync(strImageURL, strFileName, containerName))
                {
                    // The image is read back from the local cache rather than taken from the
                    // downloaded bytes, so it depends on SavePhotoLocalPathAsync having written
                    // the file.
                    var bytesImage = DependencyService.Get<IPhotoLibrary>().ReadPhotoLocalPath("WelveTraCache", strFileName);

                    if (bytesImage != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ImageSource imageSourcebTask
                                = ImageSource.FromStream((token) =>
                                {
                                    return Task.FromResult((System.IO.Stream)new System.IO.MemoryStream(bytesImage));
                                });

                            imgNoonBodyWeek.Source = imageSourcebTask;

                        });
                    }
                }
            }
        }


        /// <summary>
        /// Returns true only when the URL contains "/container/", the blob fetch returns non-empty
        /// bytes, and saving them to "WelveTraCache" does not throw. Every other path, including
        /// any exception, returns false.
        /// </summary>
        private async Task<bool> DownloadImageAsync(string imageUrl, string strFileName, string strContainerName)
        {
            try
            {
                if (string.IsNullOrEmpty(imageUrl))
                {
                    return false;
                }

                bool bFileExist = false;

                // For example, with container "inbodychallenge-advertising",
                // "x/inbodychallenge-advertising/ad1.png" is downloaded and "x/other/ad1.png" is
                // skipped.
                if (imageUrl.Contains("/" + strContainerName + "/"))
                {
                    var byteimage = await DownloadedImageModel.GetBlobOperation_Container(imageUrl, strFileName);

                    if (byteimage != null)
                    {
                        if (byteimage.Length > 0)
                        {
                            var service = DependencyService.Get<RenvoVio.X.Base.UI.Shared.IPhotoLibrary>();
                            await service.SavePhotoLocalPathAsync(byteimage, "WelveTraCache", strFileName);
                            bFileExist = true;
                            return bFileExist;
                        }
                    }

                    bFileExist = false;
                }


                return bFileExist;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            evtClose(sender, e);
        } // BackButton_Clicked

        void OnNavigated(object sender, WebNavigatedEventArgs e)
        {

        } // OnNavigated

        #region [IDisposable Support]
        /// <summary>
        /// Makes a second Dispose call a no-op.
        /// </summary>
        bool disposedValue = false; // 중복 호출을 검색하려면

        /// <summary>
        /// Runs the same clean-up whatever the disposing argument. The flag is set first, so a
        /// clean-up step that throws is not retried. RemoveSubview comes from the statically
        /// imported CommonUtils.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                if (resourceDictionary != null)
                {
                    resourceDictionary.Clear();
                }

                resourceDictionary = null;

                RemoveSubview(gridMainView);


            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하세요.
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Same open-or-alert logic as the card click, but the item comes from the tap event and no
        /// count is sent. A null or non-Advertising item throws on WebURL, and that exception is
        /// swallowed.
        /// </summary>
        private void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Base.Advertising item = e.Item as Base.Advertising;
            try
            {
                if (String.IsNullOrEmpty(item.WebURL))
                {
                    DisplayAlert("", "지금 진행되지 않는 이벤트입니다."
                         , AppResources.common_string_1);
                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        Device.OpenUri(new Uri(item.WebURL));
                    }
                    catch
                    {

                    }
                });
            }
            catch { }
        }

        private void M_AdvertisePage_evtClose(object sender, EventArgs e)
        {
            try
            {
                // Closes the modal without animation. The returned task is not awaited, so only
                // exceptions thrown synchronously reach the catch.
                Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {

            }

        }
    }
}
