/*
 * Posts caller-supplied HTTP content to the challenge API whenever HttpPostContent receives a
 * non-null value, and reports the outcome through property-change notifications. IsBusy has a
 * private setter that raises nothing, so the explicit OnPropertyChanged calls are what refresh
 * bindings after the busy state is cleared. On success the refresh happens on the main thread. On
 * a failed response the server's error message is shown in an alert on the page given to the
 * constructor. Exceptions are written to ServerLog and the busy state is still cleared on the main
 * thread.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Xamarin.Forms;
using Network = RenvoVio.X.Base.Network;

namespace RenvoVio.X.Challenge.UI.Main
{

    public class MissionDetailListPageViewModel : INotifyPropertyChanged
    {
        private const string URL_GET_INBODYCHALLENGE_PATH = "challenge_v3";
        private const string URL_GET_INBODYCHALLENGELIBRARY = "";
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// With no subscribers the null-conditional invoke does nothing, so calling this before any
        /// binding is attached is harmless.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
        /// <summary>
        /// Set to true when a request starts and back to false on every exit path of
        /// GetMissionLibrary, but changes are only announced by the OnPropertyChanged calls placed
        /// beside those assignments.
        /// </summary>
        public bool IsBusy { get; private set; }

        private HttpContent _httpPostContent;
        public HttpContent HttpPostContent {
	        get { 
		        return _httpPostContent; 
	        }
	        set { 
		        // A null assignment leaves the previous content in place and starts no request.
		        if (value == null) return;
		        _httpPostContent = value;
		        // The returned task is not awaited, so the setter returns at once; errors are
		        // handled inside GetMissionLibrary itself.
		        GetMissionLibrary(HttpPostContent);
	        }
        }

        private Page page;

        public MissionDetailListPageViewModel(Page page)
        {
            try
            {
                this.page = page;
                OnPropertyChanged("");
            }
            catch (Exception e)
            {
                ServerLog.ServerWriteLog("Exception", "", e.ToString(), "", "", "appdebug");
            }
        }
        
        /// <summary>
        /// Returns 0 on every path, so the task signals only completion and carries no status.
        /// </summary>
        public async System.Threading.Tasks.Task<int> GetMissionLibrary(HttpContent httpContent)
        {
            try
            {
                IsBusy = true;
                Network.Network m_obNetwork = new Network.Network(); 
                var url = URL_GET_INBODYCHALLENGELIBRARY;
                // A fresh Network instance is created per call; the path constant is passed as the
                // third argument, separate from the URL.
                var responseObj = await m_obNetwork.HttpRequestAPI(url, httpContent, URL_GET_INBODYCHALLENGE_PATH);
                if (responseObj.IsSuccess)
                {
                    var objStr1 = JsonConvert.SerializeObject(responseObj.Data);
                    // The success path notifies on the main thread so that bound views update on
                    // the UI thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (responseObj.IsSuccess)
                        {
                            IsBusy = false;
                            OnPropertyChanged("MissionUserDetailListView");                     
                        }
                    });
                }
                else
                {
                    IsBusy = false;
                    OnPropertyChanged("");
                    OnPropertyChanged("MissionUserDetailListView");
                    // The busy flag and notifications are raised before awaiting the alert, so the
                    // view stops showing the busy state while the alert is open.
                    await page.DisplayAlert("", responseObj.ErrorMsg, AppResources.common_string_1);
                }

            }
            catch (Exception err)
            {
                ServerLog.ServerWriteLog("Exception", "", err.ToString(), "", "", "appdebug");
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    OnPropertyChanged("");
                    OnPropertyChanged("MissionUserDetailListView");
                });
            }
            return 0;
        }


	}
}
