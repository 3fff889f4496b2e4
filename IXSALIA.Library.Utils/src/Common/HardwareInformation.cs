using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
namespace IXSALIA.Library.Utils.Common {
	public static class HardwareInformation {
		/// <summary>
		/// The MAC addresses (upper case hex digits without separators) of the network interfaces
		/// other than loopback and tunnel, in the order the system lists them.
		/// </summary>
		public static IEnumerable<string> GetMACAddresses() {
			return NetworkInterface.GetAllNetworkInterfaces()
				.Where(networkInterface => networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
					&& networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
				.Select(networkInterface => networkInterface.GetPhysicalAddress().ToString())
				.Where(macAddress => macAddress.Length > 0)
				.ToList();
		}
	}
}
