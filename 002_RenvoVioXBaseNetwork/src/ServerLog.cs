/*
 * Static entry point for server logging. Init stores one IServerLog, and both ServerWriteLog
 * overloads forward to it, so calls made before Init throw NullReferenceException.
 */
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network.Models;
using Plugin.Connectivity;
using System.Net.Http;

namespace RenvoVio.X.Base.Network
{
    public class ServerLog
    {
        static IServerLog implementation;

        public ServerLog()
        {
        }

        public static void Init(IServerLog platformImplementation)
        {
            implementation = platformImplementation;
        }

        /// <summary>
        /// Empty strings and storage "appdebug" are the defaults when callers pass only state, data
        /// and error.
        /// </summary>
        public static void ServerWriteLog(string strState, string strData, string strErrorMsg, string strNowView = "", string strUrl = "", string strStorageName = "appdebug")
        {
            implementation.ServerWriteLog(strState, strData, strErrorMsg, strNowView, strUrl, strStorageName);
        }

        public static void ServerWriteLog(ServerWriteLogModel serverWriteLogModel, string strStorageName = "appdebug")
        {
            implementation.ServerWriteLog(serverWriteLogModel, strStorageName);
        }
    }
}
