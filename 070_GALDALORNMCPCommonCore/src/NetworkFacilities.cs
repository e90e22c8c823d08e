/*
 * Builds an ordered list of identifiers for the machine's network adapters. GetNetworkInfos
 * gathers every interface except loopback and unknown types. NetworkInterfaceComparer sorts them
 * so that operational adapters come first, then names containing "wireless", then "ethernet", then
 * the rest alphabetically. GetMaskedNetworkInfo strips braces and hyphens from each interface Id
 * and puts the machine name at the front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Management;

namespace GALDALOR.NMCP.Common.Core
{
    internal class NetworkInterfaceComparer : IComparer<NetworkInterface>
    {
        public int Compare(NetworkInterface x, NetworkInterface y)
        {
            var strX = x.Name.ToLower();
            var strY = y.Name.ToLower();

            OperationalStatus operationalX = x.OperationalStatus;
            OperationalStatus operationalY = y.OperationalStatus;
            // Status outranks name: an interface that is Up sorts before one that is not, whatever
            // their names.
            if (operationalX == OperationalStatus.Up && operationalY != OperationalStatus.Up)
                return -1;
            if (operationalY == OperationalStatus.Up && operationalX != OperationalStatus.Up)
                return 1;

            // Both names were lower-cased above, so these keyword checks ignore case.
            if (strX.Contains(Constants.WIRELESS))
                return -1;
            if (strY.Contains(Constants.WIRELESS))
                return 1;
            if (strX.Contains(Constants.ETHERNET))
                return -1;
            if (strY.Contains(Constants.ETHERNET))
                return 1;

            return strX.CompareTo(strY);
        }
    }

    internal static class Constants
    {
        internal static string WIRELESS = "wireless";
        internal static string ETHERNET = "ethernet";
    }

    public class NetworkFacilities
    {
        public IList<string> GetMaskedNetworkInfo()
        {
            var networkInterfaceList = GetNetworkInfos();
            networkInterfaceList.Sort(new NetworkInterfaceComparer());
            // An Id such as {ab-cd} becomes abcd.
            var rawData = networkInterfaceList.Select(n => n.Id.Trim('{', '}').Replace("-","")).ToList();

            // Prepend the machine name to the network interface ids
            string computerName = Environment.MachineName;
            if (string.IsNullOrEmpty(computerName) || computerName.Length < 8)
            {
                computerName = computerName.PadLeft(8, '#');
            }
            // Index 0 holds the machine name, and the adapter ids follow in sorted order.
            rawData.Insert(0, System.Environment.MachineName);
            return rawData;
        }

        internal List<NetworkInterface> GetNetworkInfos()
        {
            List<NetworkInterface> nics = new List<NetworkInterface>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Unknown)
                    continue;
                nics.Add(nic);
            }
            return nics;
        }

    }
}
