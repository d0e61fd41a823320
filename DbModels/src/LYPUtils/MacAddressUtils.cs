/*
 * Gets the MAC address of the first network adapter that is up and not a loopback adapter.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace LYPUtils
{
    /// <summary>
    /// 本机网卡地址
    /// </summary>
    public static class MacAddressUtils
    {
        /// <summary>
        /// 第一块已连接的非回环网卡的MAC地址，没有时为空字符串
        /// </summary>
        public static string GetMacAddress()
        {
            // Adapters are checked in the order the system lists them, so the first one that
            // matches wins.
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            // PhysicalAddress.ToString gives hexadecimal digits with no separators.
            return nic == null ? "" : nic.GetPhysicalAddress().ToString();
        }
    }
}
