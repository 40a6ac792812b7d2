using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Common
{
    public static class PrinterUtils
    {
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDefaultPrinter(string name);

        /// <summary>
        /// Makes the named printer Windows' default printer; throws when that fails.
        /// </summary>
        public static void ChangeDefaultPrinter(string name)
        {
            if (!SetDefaultPrinter(name))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
