/*
 * Reports network state from the system ConnectivityManager, fetched once in the constructor and
 * shared through the static Instance. IsConnected is false when there is no active network. Type
 * maps the active network to mobile, wifi or other, and returns null when nothing is connected.
 */
using Android.Net;
using RenvoVio.X.Base.UI.Shared;

namespace RenvoVio.X.Main.Droid.Shared
{
    public class ConnectionService : IConnectionService
    {
        readonly ConnectivityManager m_Manager;
        public ConnectionService()
        {
            m_Manager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Android.App.Application.ConnectivityService);
        }

        public bool IsConnected => m_Manager.ActiveNetworkInfo?.IsConnected ?? false;

        public ConnectionType? Type
        {
            get
            {
                NetworkInfo n = m_Manager.ActiveNetworkInfo;
                // A null NetworkInfo makes IsConnected null, which falls through to the null return.
                if (n?.IsConnected != null && (bool)n?.IsConnected)
                {
                    // Every connectivity type other than mobile and wifi is reported as Other.
                    switch (n.Type)
                    {
                        case ConnectivityType.Mobile:
                            return ConnectionType.Mobile;
                        case ConnectivityType.Wifi:
                            return ConnectionType.Wifi;
                        default:
                            return ConnectionType.Other;
                    }
                }
                return null;
            }
        }

        public static IConnectionService Instance { get; } = new ConnectionService();
    }
}
