/*
 * Contract for sending a log entry, given as loose fields or a ready model, to a named storage.
 */
namespace RenvoVio.X.Base.Network.Models
{
    public interface IServerLog
    {
        void ServerWriteLog(string strState, string strData, string strErrorMsg, string strNowView, string strUrl, string strStorageName);

        void ServerWriteLog(ServerWriteLogModel serverWriteLogModel, string strStorageName);
    }
}
