// Stand-in for Xam.Plugin.Connectivity, which no registry here serves: IsConnected is true while
// one of this machine's network interfaces, other than loopback, is up.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Abstractions.IConnectivity Current { get; } = new MachineConnectivity();

        private class MachineConnectivity : Abstractions.IConnectivity
        {
            public bool IsConnected =>
                NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }
    }
}
