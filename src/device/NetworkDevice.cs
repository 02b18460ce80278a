/*
 * Static helpers that report host identity and network state: the host name, the MAC address of a
 * named adapter, the IPv4 addresses of all interfaces, and a coarse same-network test. Mobile and
 * Wi-Fi statistics are handed off to MobileStats and WifiStats. Most methods catch every exception
 * and return an empty string, false or null instead, so callers must check for those values.
 * Nothing is cached, so each call queries the system again.
 */
namespace com.torrino.device
{
    using global::System.Collections.Generic;
    using global::System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;

    public static class NetworkDevice
    {
        /// <summary>
        /// GetInterface compares these names against the lower-cased adapter name, so they must be
        /// written in lower case to match.
        /// </summary>
        public const string InterfaceEthernet = "eth0";
        public const string InterfaceWifi = "wlan0";
        public const string LoopBack = "127.0.0.1";

        public static string HostName
        {
            get { return Dns.GetHostName(); }
        }

        /// <summary>
        /// Gives null when the log file is absent; otherwise the result may be only partly filled.
        /// </summary>
        public static MobileData GetMobileStats(string fileName)
        {
            MobileStats mobiledata = new MobileStats();
            return mobiledata.Parse(fileName);
        }

        public static MobileData GetWifiStats()
        {
            // WifiStats.Parse runs an external script before reading its log. It returns null if
            // the script or its log file is missing.
            WifiStats wifiStats = new WifiStats();
            return wifiStats.Parse();
        }

        public static string GetWifiNetworkMacAddressMessage()
        {
            try
            {
                // The text after the label may be empty, or may be the MAC of a different adapter,
                // since GetInterface falls back to any adapter that has an address.
                return "Wifi MAC Address: " + GetInterface(InterfaceWifi);
            }
            catch
            {
                return "Wifi MAC Address: Unable to determine mac address for interface: wlan0";
            }
        }

        /// <summary>
        /// Returns the MAC of the adapter whose lower-cased name equals adapterName, as upper-case
        /// hex bytes joined by hyphens. For example, bytes 0x00 0x1A 0x2B become "00-1A-2B". If no
        /// adapter with that name has a non-empty address, the second loop returns the first
        /// adapter of any name that has one. Gives "" when there are no adapters, none has an
        /// address, or an exception occurs.
        /// </summary>
        public static string GetInterface(string adapterName)
        {
            try
            {
                NetworkInterface[] networkInterface = NetworkInterface.GetAllNetworkInterfaces();
                if (networkInterface.Length < 1)
                {
                    return "";
                }

                foreach (NetworkInterface adapter in networkInterface)
                {
                    PhysicalAddress physicalAddress = adapter.GetPhysicalAddress();

                    string mac_address = "";
                    if (adapter.Name.ToLower() == adapterName)
                    {
                        byte[] bytes = physicalAddress.GetAddressBytes();
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            mac_address += bytes[i].ToString("X2");
                            if (i != bytes.Length - 1)
                            {
                                mac_address += "-";
                            }
                        }

                        // An adapter with a zero-length physical address builds an empty string
                        // here, so the search moves on to the next adapter.
                        if (mac_address != "")
                        {
                            return mac_address;
                        }
                    }
                }

                // Fallback pass: takes the first adapter in system order that has a non-empty
                // address, whatever its name.
                foreach (NetworkInterface adapter in networkInterface)
                {
                    PhysicalAddress physicalAddress = adapter.GetPhysicalAddress();
                    string mac_address = "";
                    byte[] bytes = physicalAddress.GetAddressBytes();
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        mac_address += bytes[i].ToString("X2");
                        if (i != bytes.Length - 1)
                        {
                            mac_address += "-";
                        }
                    }

                    if (mac_address != "")
                    {
                        return mac_address;
                    }
                }

                return "";
            }
            catch 
            {
                return "";
            }
        }

        public static bool CheckSameNetwork(string network1, string network2, string netmask)
        {
            try
            {
                string[] nwIp1 = network1.Split('.');
                string[] nwIp2 = network2.Split('.');
                string network1String = nwIp1[0] + "." + nwIp1[1] + "." + nwIp1[2];
                string network2String = nwIp2[0] + "." + nwIp2[1] + "." + nwIp2[2];

                if (network1String == network2String)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public static List<UnicastIPAddressInformation> GetIpUnicastAddress(bool include127001)
        {
            List<UnicastIPAddressInformation> unicastIpAddress = new List<UnicastIPAddressInformation>();

            try
            {
                foreach (NetworkInterface networkInterAce in NetworkInterface.GetAllNetworkInterfaces())
                {
                    foreach (UnicastIPAddressInformation ip in networkInterAce.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            if (include127001)
                            {
                                unicastIpAddress.Add(ip);
                            }
                            else if (ip.Address.ToString() != LoopBack)
                            {
                                unicastIpAddress.Add(ip);
                            }
                        }
                    }
                }
                return unicastIpAddress;
            }
            catch
            {
                return null;
            }
        }

        public static List<string> GetIpAddress(bool include127001)
        {
            List<string> ipAddress = new List<string>();

            try
            {
                foreach (NetworkInterface networkInterAce in NetworkInterface.GetAllNetworkInterfaces())
                {
                    foreach (UnicastIPAddressInformation ip in networkInterAce.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            if (include127001)
                            {
                                ipAddress.Add(ip.Address.ToString());
                            }
                            else if (ip.Address.ToString() != LoopBack)
                            {
                                ipAddress.Add(ip.Address.ToString());
                            }
                        }
                    }
                }

                return ipAddress;
            }
            catch
            {
                return null;
            }
        }
    }
}
