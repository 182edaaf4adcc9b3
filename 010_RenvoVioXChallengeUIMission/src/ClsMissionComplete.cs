/*
 * Sends a change in mission completion to the server and relays the result.
 * RequestSetMissionComplete packs the challenge, user, date, library id and completed flag, with
 * locale and device details, into form content and hands it to a new SetMissionCompleteViewModel.
 * It then subscribes to that view model's EvtCheckRadioButton, whose handler re-raises the
 * MissionDetailModel through this class's own event.
 */
using System;
using System.Collections.Generic;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Challenge.UI.Mission.Model;

namespace RenvoVio.X.Challenge.UI.Mission
{
    public class ClsMissionComplete
    {
        public event EventHandler<MissionDetailModel> EvtCheckRadioButton;

        public ClsMissionComplete()
        {
        }

        public void RequestSetMissionComplete(String strChallengeID, String strCUID , String strMissionDate , bool bIsCompleted , String strMissionLibraryID)
        {
            ClsVariableSettings clsInterfaceSettings = ClsInterfaceSettings.getInstance();
            SetMissionCompleteViewModel viewModel = new SetMissionCompleteViewModel(new System.Net.Http.FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("ChallengeID", strChallengeID),
                new KeyValuePair<string, string>("CUID", strCUID),
                new KeyValuePair<string, string>("MissionDate", strMissionDate),
                new KeyValuePair<string, string>("MissionLibraryID", strMissionLibraryID),
                new KeyValuePair<string, string>("IsCompleted", bIsCompleted.ToString()),
                new KeyValuePair<string, string>("LanguageCode", Settings.GeneralServerLanguage),
                new KeyValuePair<string, string>("CountryCode", Settings.GeneralSettingsCountryCode),
                new KeyValuePair<string, string>("AppType", ClsInterfaceSettings.getInstance().AppType),
                new KeyValuePair<string, string>("AppVersion", ClsInterfaceSettings.getInstance().AppVersion),
                new KeyValuePair<string, string>("OSVersion", ClsInterfaceSettings.getInstance().OSVersion),
                new KeyValuePair<string, string>("PhoneModel", ClsInterfaceSettings.getInstance().PhoneModel)
            }));

            // The view model is held in no field; this subscription is the only link back to it.
            viewModel.EvtCheckRadioButton += SetMissionCompleteViewModel_EvtCheckRadioButton;
        }

        private void SetMissionCompleteViewModel_EvtCheckRadioButton(object sender, MissionDetailModel bChecked)
        {
            // The event is raised without a null check, so a subscriber must be attached before
            // the result arrives; with none attached, this line throws NullReferenceException.
            EvtCheckRadioButton(sender, bChecked);
        }
    }
}
