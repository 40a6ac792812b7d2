/*
 * Handles application startup. If another process with the same name is already running, it
 * restores that copy's window, brings it to the front and exits. Otherwise it may run an auto
 * update first, and exits if the update call returns true. It then opens either the main window or
 * the install-check window, depending on a stored setting. getVersion builds a version label from
 * the executing assembly.
 */
using System;
using System.Linq;
using System.Windows;
using Common;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace zenvetix
{
    public partial class App : Application
    {

        /// <summary>
        /// The value ShowWindowAsync receives, asking that the other copy's window be shown in its
        /// normal state.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;

        [DllImport("User32.dll ")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        [DllImport("User32.dll ")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static Window mainWin { get; internal set; }
        public static String getVersion()
        {
            return " v-" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        /// <summary>
        /// 检查是否重复打开
        /// </summary>
        /// <returns></returns>
        private bool CheckRepeatedOpen()
        {
            Process[] processes = Process.GetProcessesByName("zenvetix");
            // This process is itself in the list, so more than one entry means another copy is
            // running.
            if (processes.Length > 1)
            {
                // The list's order is arbitrary; the other copy is the one that is not this process.
                int currentId = Process.GetCurrentProcess().Id;
                Process other = processes.First(p => p.Id != currentId);
                ShowWindowAsync(other.MainWindowHandle, SW_SHOWNORMAL); //显示
                SetForegroundWindow(other.MainWindowHandle);//当到最前端    
                Application.Current.Shutdown();
                // Environment.Exit ends the process immediately with code 0, so OnStartup never
                // goes on to open a window.
                Environment.Exit(0);
                return true;
            }
            return false;
        }
        protected override void OnStartup(StartupEventArgs e)
        {
           
            //判断程序是否已经启动
            if (CheckRepeatedOpen())
            {
                return;

            }
            string autoUpdate = AppSettingsUtils.Get("autoUpdate");
            // The update runs only on a plain launch: any command-line argument skips it.
            if (autoUpdate == "true" && e.Args.Length==0)
            {
                var ret = AutoUpdateStart.doUpdate(e.Args);
                if (ret)
                {
                    Application.Current.Shutdown();
                    Environment.Exit(0);
                    return;
                }
            }
            
            // Only whether the result is null matters: any stored value, even "false", opens
            // MainWindow.
            string isInstalled=AppSettingsUtils.Get("isInstallCpp");
            if(isInstalled!=null){
                MainWindow win = new MainWindow();
                win.Show();
            }
            else
            {
                CheckInstallCpp installCppWin=new CheckInstallCpp();
                installCppWin.Show();
            }
            // Called after the window is shown, so base startup handling runs once the first
            // window already exists.
            base.OnStartup(e);
           
        }
    }
}
