/*
 * A single awaited call posts ChallengeID, CUID and MissionLibraryID as form fields to
 * GetMissionAction under "challenge_v3" and returns the response's IsSuccess. IsBusy is true for
 * the duration of the call.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Network.Models;

namespace RenvoVio.X.Challenge.UI.Main
{
    /// <summary>
    /// Reports to challenge_v3/GetMissionAction that the mission of a library entry was acted on
    /// (after its diary photo is uploaded).
    /// </summary>
    public class MissionGetMissionActionViewModel
    {
        const string URL_GET_MISSION_ACTION = "GetMissionAction";

        public bool IsBusy { get; private set; }

        public async Task<bool> GetMissionActionAsync(string strChallengeID, string strCUID, string strMissionLibraryID)
        {
            IsBusy = true;
            List<KeyValuePair<string, string>> listParam = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("ChallengeID", strChallengeID),
                new KeyValuePair<string, string>("CUID", strCUID),
                new KeyValuePair<string, string>("MissionLibraryID", strMissionLibraryID),
            };
            ResponseCode responseCode = await new Network().HttpRequestAPI(URL_GET_MISSION_ACTION, new FormUrlEncodedContent(listParam), "challenge_v3", 10000);
            // If the request throws, this line is skipped and IsBusy stays true; callers that gate
            // on IsBusy will see it as still running.
            IsBusy = false;
            return responseCode.IsSuccess;
        }
    }
}
