/*
 * Posts HTTP content to the app's API server and turns the outcome into a ResponseCode.
 * HttpRequestAPI joins the configured country API base, a path segment and an endpoint name into a
 * URL. It hands that URL to HttpRequestAPIFullURL, which checks connectivity, posts a copy of the
 * content with a per-call timeout and deserializes the JSON reply. Failures inside the request
 * come back as a ResponseCode with IsSuccess false and the exception message. An exception that
 * escapes HttpRequestAPIFullURL or the URL building is sent to the server log, and the caller gets
 * null.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network.Models;
using Plugin.Connectivity;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenvoVio.X.Base.Network
{
    public class Network
    {
        /// <summary>
        /// The default timeout of 10000 ms is ten seconds; the result is null only when an
        /// exception escapes.
        /// </summary>
        public async Task<ResponseCode> HttpRequestAPI(string strURL, HttpContent httpContent, string strPath = "challenge_v3", double dTimeoutFromMilliseconds = 10000d)
        {
            ResponseCode responseCode = null;

            try
            {
                // With strPath "challenge_v3" and strURL "GetMyChallenge" the target is
                // "{base}/challenge_v3/GetMyChallenge", where base is
                // Settings.GeneralSettingsCountryAPI.
                string strCompletURL = Settings.GeneralSettingsCountryAPI + "/" + strPath + "/" + strURL;
                responseCode = await this.HttpRequestAPIFullURL(strCompletURL, httpContent, dTimeoutFromMilliseconds);
            }
            catch (Exception e)
            {
                // Goes through the static ServerLog, so ServerLog.Init must have run beforehand or
                // this call itself throws.
                ServerLog.ServerWriteLog("Exception", "", e.ToString());
            }

            return responseCode;
        }

        public async Task<ResponseCode> HttpRequestAPIFullURL(string strURL, HttpContent httpContent, double dTimeoutFromMilliseconds = 10000d)
        {
            ResponseCode responseCode = null;

            Console.WriteLine("WELVETRA Xamarin - HttpRequestAPIFullURL strURL : " + strURL);

            // Without a connection no request is attempted, and the reply carries the localized
            // resource text as ErrorMsg.
            if (CrossConnectivity.Current.IsConnected)
            {
                bool bIsURL = false;
                try
                {
                    // RelativeOrAbsolute accepts relative strings as well; when it returns false
                    // the request is skipped and the method ends at the final return with an empty
                    // ErrorMsg.
                    bIsURL = Uri.TryCreate(strURL, UriKind.RelativeOrAbsolute, out _);
                }
                catch
                {
                }

                try
                {
                    if (bIsURL)
                    {
                        // Callers dispose the content once this call first yields (they don't await it),
                        // so its bytes and headers are copied before anything is awaited.
                        var sentContent = new ByteArrayContent(await httpContent.ReadAsByteArrayAsync());
                        // Headers such as the form content type are copied onto the new content
                        // without validation, so the server sees the Content-Type the caller set.
                        foreach (var header in httpContent.Headers)
                            sentContent.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        var client = new HttpClient()
                        {
                            Timeout = TimeSpan.FromMilliseconds(dTimeoutFromMilliseconds),
                        };
                        var response = await client.PostAsync(strURL, sentContent);
                        // Throws HttpRequestException for a non-success status, which the general
                        // catch below turns into a failed ResponseCode with that message.
                        response.EnsureSuccessStatusCode();
                        if (response.IsSuccessStatusCode)
                        {
                            var data = await response.Content.ReadAsStringAsync();
                            responseCode = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseCode>(data);

                            // A reply body of "null" or empty text deserializes to null, which is
                            // returned as is; otherwise the request URL is stamped on the reply.
                            if (responseCode != null)
                            {
                                responseCode.URL = strURL;
                            }

                            return responseCode;
                        }
                    }
                }
                catch (System.Threading.Tasks.TaskCanceledException msg)
                {
                    return new ResponseCode()
                    {
                        IsSuccess = false,
                        Data = null,
                        ErrorMsg = msg.Message,
                        URL = strURL
                    };
                }
                catch (Exception msg)
                {
                    return new ResponseCode()
                    {
                        IsSuccess = false,
                        Data = null,
                        ErrorMsg = msg.Message,
                        URL = strURL
                    };
                }
            }
            else
            {
                return new ResponseCode()
                {
                    IsSuccess = false,
                    Data = null,
                    ErrorMsg = Resource.Resx.AppResources.common_string_12,
                    URL = strURL
                };
            }

            // Reached when the URL check failed, since the request path otherwise returns or
            // throws.
            return new ResponseCode()
            {
                IsSuccess = false,
                Data = null,
                ErrorMsg = "",
                URL = strURL
            };
        }
    }
}
