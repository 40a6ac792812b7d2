/*
 * Hosts the store web page in an embedded Chromium browser and exposes a JsObj to its script for
 * printing and scale work. On load it records itself as App.mainWin, builds the browser, and
 * starts a three-second timer. On each tick it checks internet access and switches between a
 * no-network image and the browser. Menu items open print settings, reload the page, open a test
 * print window in debug mode, or shut the application down.
 */
using Common;
using CefSharp;
using CefSharp.Wpf;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.IO;

namespace zenvetix
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// A Windows Forms timer, so ticks run on the UI thread and can change element visibility
        /// directly.
        /// </summary>
        private Timer timer = new Timer();
        private Image image = null;
        private ChromiumWebBrowser webView = null;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the exact value true shows the test print menu item.
            string debug = AppSettingsUtils.Get("debug");
            if (debug == "true")
            {
                miTestPrint.Visibility = Visibility.Visible;
            }
            // Set before any message box can appear, because MsgBox.Show uses it as the default
            // owner.
            App.mainWin = this;
            initView();
            showView();
            timer.Tick += Timer_Tick;
            // 3000 ms between connectivity checks.
            timer.Interval = 3000;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            showView();
        }

        /// <summary>
        /// 需要技巧，插入新视图时先插一个判断是否有网的背景图片
        /// </summary>
        private void initView()
        {
            // The image is added before the browser, and both start hidden until showView decides
            // which one to show.
            image = new Image
            {
                Source = new BitmapImage(new Uri("/Resources/network.png", UriKind.RelativeOrAbsolute))
            };
            webContent.Children.Add(image);
            image.Visibility = Visibility.Hidden;

            try
            {
                // cef初始化时，指定子进程的路径
                CefSettings settings = new CefSettings();
                settings.BrowserSubprocessPath = @"x86\CefSharp.BrowserSubprocess.exe";
                // 设置缓存目录为软件所在目录下的cache文件夹
                settings.CachePath = AppDomain.CurrentDomain.BaseDirectory + "cache";
                // 设置cache目录， 如果目录不存在，那么执行失败，所以需要先创建目录
                if (!Directory.Exists(settings.CachePath))
                {
                    Directory.CreateDirectory(settings.CachePath);
                }
                // Runs once, since initView is called only from Window_Loaded. A failure before
                // the browser is created leaves webView null, and showView and miRefresh_Click
                // allow for that.
                Cef.Initialize(settings);

                webView = new ChromiumWebBrowser();
                webContent.Children.Add(webView);
                // Page script reaches downloadPLU, getIpStatus and printDoc through the winFormObj
                // name.
                webView.RegisterJsObject("winFormObj", new JsObj());
                string indexUrl = AppSettingsUtils.Get("index_url");
                if (string.IsNullOrEmpty(indexUrl))
                {
                    // Built-in default page used when index_url is not configured.
                    indexUrl = "http://store.example/store/order/index";
                }
                webView.Address= indexUrl;
                webView.Visibility = Visibility.Hidden;
                webView.LoadError += WebView_LoadError;
            }
            catch(Exception e)
            {
                MsgBox.Show(e.Message, "错误", MessageIconType.FAIL, MessageButtonType.DONE);
            }
        }

        private void WebView_LoadError(object sender, LoadErrorEventArgs e)
        {
            // The load error event can be raised off the UI thread, so the message box is queued
            // on the dispatcher instead of being shown directly.
            Dispatcher.BeginInvoke(new Action(() => MsgBox.Show(e.FailedUrl+"   ===== "+e.ErrorText, "错误", MessageIconType.FAIL, MessageButtonType.DONE)));
        }

        private void showView()
        {
            bool isConnection = RestClient.IsConnectInternet();
            if (!isConnection)
            {
                image.Visibility = Visibility.Visible;
                if (webView != null)
                {
                    webView.Visibility = Visibility.Hidden;
                }
                return;
            }
            image.Visibility = Visibility.Hidden;
            // The browser is null when its setup failed; that error has been shown.
            if (webView == null)
            {
                return;
            }
            webView.Visibility = Visibility.Visible;
            webView.Address = webView.Address;
        }

        private void miExit_Click(object sender, RoutedEventArgs e)
        {
            // Both exit paths stop and dispose the timer before shutting the application down.
            timer.Stop();
            timer.Dispose();
            System.Windows.Application.Current.Shutdown();
        }

        private void miPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintSettingsPage printSettingsPage = new PrintSettingsPage();
            printSettingsPage.Owner = this;
            printSettingsPage.ShowDialog();
        }

        private void miRefresh_Click(object sender, RoutedEventArgs e)
        {
            webView?.GetBrowser().Reload();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            timer.Stop();
            timer.Dispose();
            System.Windows.Application.Current.Shutdown();
        }

        private void miTestPrint_Click(object sender, RoutedEventArgs e)
        {
            TestPrintWin win = new TestPrintWin();
            win.ShowDialog();
        }
    }
}
