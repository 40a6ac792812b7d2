using System.Net.NetworkInformation;

namespace Common
{
    public static class RestClient
    {
        /// <summary>
        /// Whether this machine has a working network connection.
        /// </summary>
        public static bool IsConnectInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
