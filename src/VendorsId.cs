using System.Collections.Generic;

namespace UsbWatcher
{
    public static class VendorsId
    {
        /// <summary>
        /// USB vendor ids of PIN pad makers, as Windows writes them in a HardwareID
        /// (USB\VID_0B00&amp;PID_0060&amp;REV_0100), with the maker's name.
        /// </summary>
        public static Dictionary<string, string> GetVendors()
        {
            return new Dictionary<string, string>
            {
                { "VID_0B00", "Ingenico" },
                { "VID_079B", "Ingenico" },
                { "VID_11CA", "VeriFone" },
                { "VID_2FB8", "PAX" },
            };
        }
    }
}
