using System;
using System.Net.NetworkInformation;

namespace Common
{
    public static class NetUtils
    {
        private const int PingTimeout = 1000;

        /// <summary>
        /// True when the address answers an ICMP echo within the timeout; false when it does not,
        /// or when the address is not valid.
        /// </summary>
        public static bool Ping(string ip)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(ip, PingTimeout).Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
