using System;
using System.Diagnostics;
using System.IO;

namespace Common
{
    public static class AutoUpdateStart
    {
        /// <summary>
        /// Starts the update program AutoUpdate.exe beside zenvetix.exe, handing on the
        /// arguments. True means it started and this copy should end; false, that there is no
        /// update program and the start goes on.
        /// </summary>
        public static bool doUpdate(string[] args)
        {
            string updater = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoUpdate.exe");
            if (!File.Exists(updater))
            {
                return false;
            }
            Process.Start(updater, string.Join(" ", args));
            return true;
        }
    }
}
