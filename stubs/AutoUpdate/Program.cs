// Stand-in for the update program that zenvetix starts as AutoUpdate.exe when autoUpdate is
// "true" (there is no update server here): it updates nothing, waits for the running zenvetix to
// end, then starts zenvetix.exe beside it again with one argument, so that copy skips the check.
using System;
using System.Diagnostics;
using System.IO;

namespace AutoUpdate
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            foreach (Process running in Process.GetProcessesByName("zenvetix"))
            {
                running.WaitForExit();
            }
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Process.Start(new ProcessStartInfo(Path.Combine(dir, "zenvetix.exe"), "updated")
            {
                WorkingDirectory = dir
            });
        }
    }
}
