/*
 * Shows the detected Windows version and processor address width when the window loads, and lets
 * the user launch the bundled vcredist_x86.exe installer. A second button appears only after a
 * successful launch; it records the setting isInstallCpp as true and replaces this window with
 * MainWindow. The version comes from Environment.OSVersion packed into a number and matched
 * against OsVer, and the width comes from a WMI query of Win32_Processor.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace zenvetix
{
    /// <summary>
    /// CheckInstallCpp.xaml 的交互逻辑
    /// </summary>
    public partial class CheckInstallCpp : Window
    {
        public CheckInstallCpp()
        {
            InitializeComponent();
        }

        private void loadInfo()
        {
            // Produces text such as "Windows7 64位". If the packed version has no OsVer member,
            // ToString yields the bare number instead.
            tbInfo.Text = GetOsVersion().ToString() + " " + GetOSBit() + "位";

        }
        /// <summary>
        /// Each value is the digits of the platform number, the major version and the minor version
        /// written one after another, as GetOsVersion builds them. For example, Win32NT (2) with
        /// version 6.1 gives 261.
        /// </summary>
        public enum OsVer
        {
            Windows95 = 140,
            Windows98 = 1410,
            WindowsMe = 1490,
            WindowsNT35 = 230,
            WindowsNT40 = 240,
            Windows2000 = 250,
            WindowsXP = 251,
            Windows2003 = 252,
            WindowsVista = 260,
            Windows7 = 261,
            Windows8 = 262
        }
        public static int GetOSBit()
        {
            try
            {
                string addressWidth = string.Empty;
                ConnectionOptions mConnOption = new ConnectionOptions();
                ManagementScope mMs = new ManagementScope("\\\\localhost", mConnOption);
                ObjectQuery mQuery = new ObjectQuery("select AddressWidth from Win32_Processor");
                ManagementObjectSearcher mSearcher = new ManagementObjectSearcher(mMs, mQuery);
                ManagementObjectCollection mObjectCollection = mSearcher.Get();
                // When several processors are returned, the width of the last one is kept.
                foreach (ManagementObject mObject in mObjectCollection)
                {
                    addressWidth = mObject["AddressWidth"].ToString();
                }
                // An empty result leaves the string empty, so int.Parse throws and the catch
                // returns 32.
                return int.Parse(addressWidth);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return 32;
            }
        }
        public static OsVer GetOsVersion()
        {
            var os = Environment.OSVersion;
            var platform = os.Platform;
            var major = os.Version.Major;
            var minor = os.Version.Minor;
            // The digits are joined as strings, not added. A two-digit major such as 10 with minor
            // 0 gives 2100, which matches no member.
            string osFlag = platform.GetHashCode().ToString() + major.ToString() + minor.ToString();
            return (OsVer)int.Parse(osFlag);
        }

        private void btnInstall_Click(object sender, RoutedEventArgs e)
        {
            // btnStart stays hidden unless the installer process could be started.
            if (Start("vcredist_x86.exe"))
            {
                btnStart.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 安装框架
        /// </summary>
        /// <param name="appName"></param>
        public static bool Start(string appName)
        {
            // Shows the warning and returns false when the launch fails; true once the installer
            // has started, without waiting for it to finish.
            try
            {
                Process.Start(appName, "ok");
            }
            catch (Exception)
            {
                MessageBox.Show("必须要安装此插件才能运行本程序！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            Common.AppSettingsUtils.Set("isInstallCpp", "true");
            showMain();
        }
        private void showMain()
        {
            // The main window is shown before this one closes, so under WPF's default shutdown on
            // last window close the application keeps running.
            MainWindow main = new MainWindow();
            main.Show();
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            loadInfo();
        }
    }
}
