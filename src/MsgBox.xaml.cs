/*
 * A modal message window with an optional title, an icon chosen by MessageIconType and a button
 * layout chosen by MessageButtonType. Callers normally use the static Show helpers, which default
 * the owner to App.mainWin and block in ShowDialog until the window closes. The constructors only
 * store values in public fields; Window_Loaded applies them to the controls. The done button runs
 * the optional doneEvent callback before closing, while cancel and Escape close without it.
 */
using Common;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace zenvetix
{
    /// <summary>
    /// MsgBox.xaml 的交互逻辑
    /// </summary>
    public partial class MsgBox : Window
    {
        /// <summary>
        /// Invoked only by the done button, before the window closes.
        /// </summary>
        public ClickDoneEvent doneEvent;

        public string _msg;
        public MessageIconType _icon;
        public MessageButtonType _type;
        public string _title;

        public MsgBox(string msg, MessageIconType icon, MessageButtonType type)
        {
            InitializeComponent();
            _msg = msg;
            _icon = icon;
            _type = type;
        }

        /// <summary>
        /// Also stores the title; the three-argument overload leaves _title null, which
        /// setContentInfo shows as empty text.
        /// </summary>
        public MsgBox(string msg,string title, MessageIconType icon, MessageButtonType type)
        {
            InitializeComponent();
            _msg = msg;
            _icon = icon;
            _type = type;
            _title = title;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons are disabled first, so a second click cannot act while the window is
            // closing.
            btnDone.IsEnabled = false;
            btnCancel.IsEnabled = false;
            // Tag holds this window, set at the end of setContentInfo.
            Window win = (Window)btnCancel.Tag;
            win.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Appends the application version to the title set in XAML.
            Title +=  App.getVersion();
            setContentInfo();
        }
        private void setContentInfo()
        {
            txtMsg.Text = _msg;

            if (string.IsNullOrEmpty(_title))
            {
                // A null or empty title gets a 10-unit margin on the title block.
                txtTitle.Margin = new Thickness(10);
            }

            txtTitle.Text = _title == null ? string.Empty : _title;

            if (_icon == MessageIconType.SUCCESS)
            {
                imgIcon.Source = new BitmapImage(new Uri("/Resources/success.png", UriKind.Relative));
            }
            else if (_icon == MessageIconType.FAIL)
            {
                imgIcon.Source = new BitmapImage(new Uri("/Resources/fail.png", UriKind.Relative));
            }
            else if (_icon == MessageIconType.QUESTION)
            {
                imgIcon.Source = new BitmapImage(new Uri("/Resources/question.png", UriKind.Relative));
            }
            else if (_icon == MessageIconType.WARING)
            {
                imgIcon.Source = new BitmapImage(new Uri("/Resources/waring.png", UriKind.Relative));
            }
            else if (_icon == MessageIconType.SCAN_CODE)
            {
                imgIcon.Source = new BitmapImage(new Uri("/Resources/read_card.png", UriKind.Relative));
            }
            else if (_icon == MessageIconType.NONE)
            {
                // NONE hides the icon; an icon value with no branch here leaves imgIcon as the
                // XAML defines it.
                imgIcon.Visibility = Visibility.Hidden;
            }

            if (_type == MessageButtonType.DONE)
            {
                // DONE shows only the confirm button and gives it keyboard focus.
                btnCancel.Visibility = Visibility.Hidden;
                btnDone.Content = "确 定";
                btnDone.Focus();
            }
            else if (_type == MessageButtonType.OK_CANCEL)
            {
                btnDone.Content = "确 定";
                btnCancel.Content = "取 消";
                //当左右两个按钮都要展示时，都默认聚焦到确定按钮上
                btnDone.Focus();
            }
            else if( _type == MessageButtonType.CANCEL)
            {
                btnDone.Visibility = Visibility.Hidden;
                btnCancel.Content = "取 消";
                // With only cancel visible, its margin is cleared.
                btnCancel.Margin = new Thickness(0);
                btnCancel.Focus();
            }

            btnDone.Tag = this;
            btnCancel.Tag = this;
        }

        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            btnDone.IsEnabled = false;
            btnCancel.IsEnabled = false;
            // The callback runs while the dialog is still open; the window closes after the
            // callback returns.
            if (doneEvent != null)
            {
                //执行回调
                doneEvent();
            }
            
            Window win = (Window)btnDone.Tag;
            win.Close();
        }

        /// <summary>
        /// These four wrappers differ only in their icon, and each uses the single DONE button.
        /// </summary>
        public static void ShowWaring(string msg, string title, ClickDoneEvent doneEvent = null,Window owner=null)
        {
            Show(msg, title, MessageIconType.WARING, MessageButtonType.DONE, doneEvent, owner);
        }
        public static void ShowSuccess(string msg, string title, ClickDoneEvent doneEvent = null, Window owner = null)
        {
            Show(msg, title, MessageIconType.SUCCESS, MessageButtonType.DONE, doneEvent,owner);
        }

        public static void ShowError(string msg, string title, ClickDoneEvent doneEvent = null, Window owner = null)
        {
            Show(msg, title, MessageIconType.FAIL, MessageButtonType.DONE, doneEvent, owner);
        }

        public static void ShowNone(string msg, string title, ClickDoneEvent doneEvent = null, Window owner = null)
        {
            Show(msg, title, MessageIconType.NONE, MessageButtonType.DONE, doneEvent, owner);
        }

        public static void Show(string msg,string title, MessageIconType icon, MessageButtonType type, ClickDoneEvent doneEvent = null, Window owner = null)
        {
            // Any exception while building or showing the window is caught and discarded, so
            // callers never receive an error.
            try
            {
                // Without an owner, the main window is used; if App.mainWin is still null, the
                // window has no owner.
                if (owner == null)
                {
                    owner = App.mainWin;
                }
                MsgBox win = new MsgBox(msg,title, icon, type);
                // Adding a null doneEvent leaves the delegate null, so no callback runs.
                win.doneEvent += doneEvent;
                win.Owner = owner;
                // Blocks the caller until the window closes.
                win.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Escape closes without running doneEvent, the same as the cancel button.
            if(e.Key == Key.Escape)
            {
                this.Close();
            }
        }
    }
}
