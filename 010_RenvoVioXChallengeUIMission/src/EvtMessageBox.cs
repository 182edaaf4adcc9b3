using System.Threading.Tasks;

namespace RenvoVio.X.Challenge.UI.Mission
{
    /// <summary> 메세지 박스 알림 델리게이트 </summary>
    public delegate Task EvtMessageBox(string strTitle, string strMent, params string[] strButtonName);
}
