/*
 * Shows a two-button alert for the selected charged mission card. Which index triggers it, and the
 * order of the buttons, depend on the platform. Any exception sets the blank tab invisible through
 * EvtSetVisibleTabBlank and is written to the server log.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.Resource.Util;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.WelveTra;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Challenge.UI.Mission;
using RenvoVio.X.Base.UI.Base;
using SkiaSharp;
using Plugin.Connectivity;
using Syncfusion.SfAutoComplete.XForms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeView_Premium_bak20191204 : ContentView
    {
        private async void AlermMessage(int nIndex)
        {
            try
            {
                // On iOS only index 1 shows the box, with common_string_2 listed before
                // common_string_4. Any other index does nothing.
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    if (nIndex == 1)
                    {
                        evtMessageBox2(m_SelectedChargedMissionCardContextData, AppResources.common_string_35, AppResources.challenge_main_inchallenge_premium_31, new string[]
                        {
                            AppResources.common_string_2, AppResources.common_string_4
                        });
                    }
                }
                else
                {
                    // Other platforms react only to index 0, and they list the same two buttons in
                    // the reverse order.
                    if (nIndex == 0)
                    {
                        evtMessageBox2(m_SelectedChargedMissionCardContextData, AppResources.common_string_35, AppResources.challenge_main_inchallenge_premium_31, new string[]
                        {
                            AppResources.common_string_4, AppResources.common_string_2
                        });
                    }
                }
            }
            catch (Exception exception)
            {
                // Passes false so that listeners set the blank tab invisible after a failure.
                EvtSetVisibleTabBlank?.Invoke(this, false);

                ServerLog.ServerWriteLog("Exception", "", exception.ToString(), "", "", "appdebug");
            }
        }
    }
}
