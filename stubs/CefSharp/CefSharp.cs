// Stand-in for the CefSharp browser, which no package registry here serves: only the members
// that MainWindow calls. It renders no page: the control shows the address that it was given
// and keeps the objects registered with it.
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CefSharp
{
    public class CefSettings
    {
        public string BrowserSubprocessPath { get; set; }
        public string CachePath { get; set; }
    }

    public static class Cef
    {
        public static bool Initialize(CefSettings settings)
        {
            return true;
        }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(string failedUrl, string errorText)
        {
            FailedUrl = failedUrl;
            ErrorText = errorText;
        }

        public string FailedUrl { get; private set; }
        public string ErrorText { get; private set; }
    }

    public interface IBrowser
    {
        void Reload(bool ignoreCache = false);
    }
}

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IBrowser
    {
        private string address;

        private readonly Dictionary<string, object> jsObjects = new Dictionary<string, object>();

        // Raised by the real browser when a page fails to load; a stand-in that loads nothing never
        // raises it.
#pragma warning disable 67
        public event EventHandler<LoadErrorEventArgs> LoadError;
#pragma warning restore 67

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                Content = value;
            }
        }

        public void RegisterJsObject(string name, object objectToBind)
        {
            jsObjects[name] = objectToBind;
        }

        public IBrowser GetBrowser()
        {
            return this;
        }

        public void Reload(bool ignoreCache = false)
        {
            Address = address;
        }
    }
}
