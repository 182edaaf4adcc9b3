// Stand-in for Android.Net and Android.Media of Mono.Android: Uri, ConnectivityManager/NetworkInfo
// (from this machine's network interfaces), MediaScannerConnection (scanning is a no-op here; the
// listener is told the file is done).
using System.Linq;
using System.Net.NetworkInformation;
using Android.Content;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, OS.IParcelable
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        /// <summary>
        /// The parts are joined as given, without the percent-encoding that Android's fromParts
        /// applies.
        /// </summary>
        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new StringUri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));

        sealed class StringUri : Uri
        {
            readonly string value;

            public StringUri(string value)
            {
                this.value = value;
            }

            public override string ToString() => value;
        }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Ethernet = 9,
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type)
        {
            Type = type;
        }

        /// <summary>
        /// This is always true here; Android reports the network's actual state.
        /// </summary>
        public bool IsConnected => true;

        public ConnectivityType Type { get; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>The first interface that is up and not loopback, or null when offline.</summary>
        public NetworkInfo ActiveNetworkInfo
        {
            get
            {
                var nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
                if (nic == null)
                    return null;
                switch (nic.NetworkInterfaceType)
                {
                    case NetworkInterfaceType.Wireless80211: return new NetworkInfo(ConnectivityType.Wifi);
                    case NetworkInterfaceType.Ppp:
                    case NetworkInterfaceType.Wwanpp:
                    case NetworkInterfaceType.Wwanpp2: return new NetworkInfo(ConnectivityType.Mobile);
                    default: return new NetworkInfo(ConnectivityType.Ethernet);
                }
            }
        }
    }
}

namespace Android.Media
{
    public class MediaScannerConnection : Java.Lang.Object
    {
        public interface IOnScanCompletedListener
        {
            void OnScanCompleted(string path, Net.Uri uri);
        }

        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            foreach (var path in paths)
                callback?.OnScanCompleted(path, Net.Uri.Parse("file://" + path));
        }
    }
}
