/*
 * Sends app log entries to a log server as JSON. Init registers a new instance with the static
 * ServerLog; after that, each ServerWriteLog call queues its work on the UI thread and returns at
 * once. The string overload fills empty fields from the ClsInterfaceSettings singleton and builds
 * a ServerWriteLogModel, while the model overload only fills an empty Url. Each then awaits
 * CallServerWriteLog, which posts the serialized model with a table name, and prints the outcome.
 * The string overload also clears the shared IsMainLoading flag.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network.Models;
using Plugin.Connectivity;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenvoVio.X.Base.Network
{
    public class ServerLoger : IServerLog
    {
        public ServerLoger()
        {
        }

        /// <summary>
        /// Must run before any ServerLog.ServerWriteLog call, including the ones Network makes from
        /// its error path.
        /// </summary>
        public static void Init()
        {
            ServerLog.Init(new ServerLoger());
        }

        /// <summary>
        /// 서버로 로그 쌓기
        /// </summary>
        /// <param name="strState"></param>
        /// <param name="strData"></param>
        /// <param name="strErrorMsg"></param>
        /// <param name="strNowView"></param>
        /// <param name="strUrl"></param>
        /// <param name="strStorageName"></param>
        public void ServerWriteLog(string strState, string strData, string strErrorMsg, string strNowView, string strUrl, string strStorageName)
        {
            // This try covers only the scheduling; exceptions thrown later inside the queued
            // lambda are not caught here.
            try
            {
                new Network();

                // The lambda is async and queued for the UI thread, so this method returns before
                // the log is built or sent, and callers cannot learn the result.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // An empty view name falls back to the current page recorded in
                    // ClsInterfaceSettings, and to empty text when that is also empty.
                    if (string.IsNullOrEmpty(strNowView))
                    {
                        string strTemp = ClsInterfaceSettings.getInstance().CurrentPage;
                        if (string.IsNullOrEmpty(strTemp))
                        {
                            strNowView = "";
                        }
                        else
                        {
                            strNowView = strTemp;
                        }
                    }

                    string strOSType = "";
                    // Any platform other than Android is reported as "IOS".
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        strOSType = "Android";
                    }
                    else
                    {
                        strOSType = "IOS";
                    }

                    // Empty data and url arguments are filled with the phone model and the Xamarin
                    // version string, so a bare ServerWriteLog("State", "", msg) still carries
                    // device details.
                    if (string.IsNullOrEmpty(strData))
                    {
                        strData = ClsInterfaceSettings.getInstance().PhoneModel;
                    }

                    if (string.IsNullOrEmpty(strUrl))
                    {
                        strUrl = ClsInterfaceSettings.getInstance().XamarinVersion;
                    }

                    // AppName is fixed; the other fields are read from the settings singleton when
                    // the lambda runs, not when ServerWriteLog was called.
                    ServerWriteLogModel serverWriteLogModel = new ServerWriteLogModel()
                    {
                        UID = ClsInterfaceSettings.getInstance().UID,
                        AppName = "WelveTra_X",
                        AppVersion = ClsInterfaceSettings.getInstance().AppVersion,
                        OSType = strOSType,
                        OSVersion = ClsInterfaceSettings.getInstance().OSVersion,
                        OSDatetimes = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        NowView = strNowView,
                        State = strState,
                        Url = strUrl,
                        Data = strData,
                        ErrorMsg = strErrorMsg,
                        AppType = ClsInterfaceSettings.getInstance().AppType,
                        PhoneModel = ClsInterfaceSettings.getInstance().PhoneModel
                    };

                    if (serverWriteLogModel != null)
                    {
                        // CallServerWriteLog turns its own request errors into a failed
                        // ResponseCode, so here the outcome is only printed to the console.
                        var responseCode = await this.CallServerWriteLog(serverWriteLogModel, strStorageName);
                        if (responseCode.IsSuccess == true)
                        {
                            Console.WriteLine("WELVETRA Xamarin Call ServerWriteLog : Success, " + serverWriteLogModel.ErrorMsg);
                        }
                        else
                        {
                            Console.WriteLine("WELVETRA Xamarin Call ServerWriteLog : Fail, " + serverWriteLogModel.ErrorMsg);
                        }
                    }
                    else
                    {
                        Console.WriteLine("WELVETRA Xamarin Call ServerWriteLog : Fail");
                    }

                    // The shared IsMainLoading flag is cleared only after the send finishes,
                    // whatever its result.
                    ClsInterfaceSettings.getInstance().IsMainLoading = false;
                });
            }
            catch
            {
                // If scheduling itself throws, the flag is still cleared so it is not left set.
                ClsInterfaceSettings.getInstance().IsMainLoading = false;
            }
            Console.WriteLine("WELVETRA Xamarin (" + strState + ") -> strData : " + strData + ", strErrorMsg : " + strErrorMsg);
        }

        /// <summary>
        /// 서버로 로그 쌓기
        /// </summary>
        /// <param name="serverWriteLogModel"></param>
        /// <param name="strStorageName"></param>
        public void ServerWriteLog(ServerWriteLogModel serverWriteLogModel, string strStorageName)
        {
            // Same scheduling pattern as the string overload, but this path never touches
            // IsMainLoading.
            try
            {
                new Network();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (serverWriteLogModel != null)
                    {
                        // Changes the caller's own model object in place, so once the lambda has
                        // run, an empty Url stays replaced by the Xamarin version.
                        if (string.IsNullOrEmpty(serverWriteLogModel.Url))
                        {
                            serverWriteLogModel.Url = ClsInterfaceSettings.getInstance().XamarinVersion;
                        }

                        var responseCode = await this.CallServerWriteLog(serverWriteLogModel, strStorageName);
                        if (responseCode.IsSuccess == true)
                        {
                            Console.WriteLine("WELVETRA Xamarin Call ServerWriteLog : Success, " + serverWriteLogModel.ErrorMsg);
                        }
                        else
                        {
                            Console.WriteLine("WELVETRA Xamarin Call ServerWriteLog : Fail, " + serverWriteLogModel.ErrorMsg);
                        }
                    }
                    else
                    {
                        Console.WriteLine("WELVETRA Xamarin Call ServerWriteLog : Fail");
                    }
                });
            }
            catch
            {
            }

            if (serverWriteLogModel != null)
            {
                Console.WriteLine("WELVETRA Xamarin (" + serverWriteLogModel.State + ") -> strData : " + serverWriteLogModel.Data + ", strErrorMsg : " + serverWriteLogModel.ErrorMsg);
            }
            else
            {
                Console.WriteLine("WELVETRA Xamarin () -> strData : , strErrorMsg : ");
            }
        }

        /// <summary>
        /// 서버로 로그 쌓기
        /// </summary>
        /// <param name="serverWriteLogModel"></param>
        /// <param name="strStorageName"></param>
        /// <returns></returns>
        public async Task<ResponseCode> CallServerWriteLog(ServerWriteLogModel serverWriteLogModel, string strStorageName)
        {
            // Stays null unless a reply body is deserialized, so ErrorMsg in the final return is
            // null.
            ResponseCode result = null;

            double dTimeoutFromMilliseconds = 10000d;

            // When offline, nothing is sent and the result is a failure with the localized
            // resource text.
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    var client = new HttpClient();
                    client.Timeout = TimeSpan.FromMilliseconds(dTimeoutFromMilliseconds);

                    if (serverWriteLogModel != null)
                    {
                        var _strUrl = "";
                        // An empty log server setting falls back to a fixed address; otherwise the
                        // endpoint is the setting plus "/LogServer/DebugWriteLogString".
                        if (string.IsNullOrEmpty(Settings.GeneralSettingsLogServerAPI))
                        {
                            _strUrl = "http://logserver.example/main/DebugWriteLogString";
                        }
                        else
                        {
                            _strUrl = Settings.GeneralSettingsLogServerAPI + "/LogServer/DebugWriteLogString";
                        }

                        // The model is serialized first and that JSON text becomes the log
                        // property, so the body holds it as an escaped string inside the outer
                        // object.
                        var strLog = Newtonsoft.Json.JsonConvert.SerializeObject(serverWriteLogModel);
                        // A null or empty storage name is replaced by "appdebug", the same default
                        // ServerLog uses.
                        if (string.IsNullOrEmpty(strStorageName)) strStorageName = "appdebug";

                        var logParameter = new { log = strLog, to_table = strStorageName };
                        // The body is UTF-8 JSON, and the using block disposes the content after
                        // the post and the reading of the reply.
                        using (var httpContent = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(logParameter), Encoding.UTF8, "Application/json"))
                        {
                            var response = await client.PostAsync(_strUrl, httpContent);
                            // A non-success status throws HttpRequestException, which lands in the
                            // general catch with its message.
                            response.EnsureSuccessStatusCode();
                            if (response.IsSuccessStatusCode)
                            {
                                var data = await response.Content.ReadAsStringAsync();
                                result = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseCode>(data);
                                return result;
                            }
                        }
                    }
                }
                catch (System.Threading.Tasks.TaskCanceledException msg)
                {
                    // A timeout surfaces as TaskCanceledException and becomes a failed result,
                    // with URL left unset.
                    return new ResponseCode()
                    {
                        IsSuccess = false,
                        Data = null,
                        ErrorMsg = msg.Message
                    };
                }
                catch (Exception msg)
                {
                    return new ResponseCode()
                    {
                        IsSuccess = false,
                        Data = null,
                        ErrorMsg = msg.Message
                    };
                }
            }
            else
            {
                return new ResponseCode()
                {
                    IsSuccess = false,
                    Data = null,
                    ErrorMsg = Resource.Resx.AppResources.common_string_12
                };
            }

            // Reached when the model is null, since the request path otherwise returns or throws.
            return new ResponseCode()
            {
                IsSuccess = false,
                Data = null,
                ErrorMsg = result?.ErrorMsg
            };
        }
    }
}
