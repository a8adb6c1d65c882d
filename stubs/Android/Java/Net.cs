// Stand-in for Java.Net.InetAddress: a host name resolved by DNS (an IP literal stays as it is).
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Java.Net
{
    public class InetAddress
    {
        private InetAddress(string hostAddress)
        {
            HostAddress = hostAddress;
        }

        public string HostAddress { get; }

        public static InetAddress GetByName(string host)
        {
            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
            {
                IPAddress[] found = Dns.GetHostAddresses(host);
                address = found.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? found[0];
            }
            return new InetAddress(address.ToString());
        }
    }
}
