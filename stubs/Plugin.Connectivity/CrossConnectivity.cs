// Stand-in for the Xam.Plugin.Connectivity package (Plugin.Connectivity), which no registry here
// serves. Only the members that the project calls: IsConnected and ConnectionTypes, read from the
// machine's network interfaces (an interface that is up and not loopback; loopback alone counts too,
// since the backend stand-in runs on this machine).
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType { Cellular, WiFi, Desktop, Wimax, Other, Bluetooth }

    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new Connectivity();
    }

    class Connectivity : IConnectivity
    {
        static IEnumerable<NetworkInterface> Up() =>
            NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up
                || n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Unknown);

        public bool IsConnected => Up().Any();

        public IEnumerable<ConnectionType> ConnectionTypes => Up().Select(n =>
            n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionType.WiFi
            : n.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? ConnectionType.Desktop : ConnectionType.Other).Distinct().ToList();
    }
}
