using System;
using System.Net.Http;

namespace RenvoVio.X.Base.Network
{
    /// <summary>
    /// Callback shape for reporting a response by sender name, as NetworkAPI's methods do.
    /// </summary>
    public delegate void DelegateNetworkAPI(string strSenderName, Models.ResponseCode responseCode);

    public class NetworkAPI
    {
        public event DelegateNetworkAPI EvtNetworkAPI;

        public NetworkAPI()
        {
        }

        /// <summary>
        /// async void: the caller cannot await this, and exceptions escaping it go to the
        /// synchronization context. The response comes back through EvtNetworkAPI with the sender
        /// name.
        /// </summary>
        public async void NetworkAPI_GetChallengeUser(string strSenderName, HttpContent httpContent)
        {
            var _strURL = "GetChallengeUser";
            var network = new Network();
            EvtNetworkAPI?.Invoke(strSenderName, await network.HttpRequestAPI(_strURL, httpContent, "challenge_v3"));
        }

        public async void NetworkAPI_GetMyChallenge(string strSenderName, HttpContent httpContent)
        {
            var _strURL = "GetMyChallenge";
            var network = new Network();
            EvtNetworkAPI?.Invoke(strSenderName, await network.HttpRequestAPI(_strURL, httpContent, "challenge_v3"));
        }

        public async void NetworkAPI_GetApplyChallenge(string strSenderName, HttpContent httpContent)
        {
            var _strURL = "GetApplyChallenge";
            var network = new Network();
            EvtNetworkAPI?.Invoke(strSenderName, await network.HttpRequestAPI(_strURL, httpContent, "challenge_v3"));
        }
    }
}
