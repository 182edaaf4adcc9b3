/*
 * Declares two message-box callback delegates, one of which also carries a sender, an enum naming
 * four agreement modes, and a challenge-info mode enum with a single value.
 */
using RenvoVio.X.Base.Resource.Style;
using RenvoVio.X.Base.UI;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public delegate void EvtMessageBox(string strTitle, string strMent, params string[] strButtonName);
    public delegate void EvtMessageBox2(object sender, string strTitle, string strMent, params string[] strButtonName);

    public enum AgreeChallengeMode
    {
        AgreeTOS,
        AgreePrivacy,
        AgreeSensitivey,
        AgreeService
    }

    public enum ChallengeInfoMode
    {
        Normal
    }

}
