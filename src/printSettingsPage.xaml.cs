/*
 * Lets the user pick which installed printer handles ticket, tag, stylus and bar-code printing,
 * choose a tag size and set a print count, all kept through Common.AppSettingsUtils under fixed
 * string keys. On load the window fills its combo boxes and restores saved choices. Save checks
 * the count, then writes every key. Close shuts the window without writing anything. Keys read in
 * Window_Loaded must match those written in btnSave_Click.
 */
using System;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;

namespace zenvetix
{
    /// <summary>
    /// Interaction logic for PrintSettingsPage.xaml
    /// </summary>
    public partial class PrintSettingsPage : Window
    {
       
        public PrintSettingsPage()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // These two sizes are the only tag styles offered, and the first is the default when
            // no tagStyle has been saved.
            cbTagStyle.Items.Add("60mm*40mm");
            cbTagStyle.Items.Add("90mm*40mm");
            cbTagStyle.SelectedIndex = 0;

            String printCount = Common.AppSettingsUtils.Get("printCount");
            // A missing printCount key falls back to one copy.
            if(printCount == null)
            {
                printCount = "1";
            }
            txtPrintCount.Text = printCount;

            string selectedTicketPrinter = Common.AppSettingsUtils.Get("ticketPrint");
            string selectedTagPrinter = Common.AppSettingsUtils.Get("tagPrint");
            string selectedStylusPrinter = Common.AppSettingsUtils.Get("stylusPrint");
            string selectedBarCodePrinter = Common.AppSettingsUtils.Get("barPrint");

            string tagStyle = Common.AppSettingsUtils.Get("tagStyle");

            // Every role gets the same list, so any installed printer can serve any role.
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                cbTicketPrint.Items.Add(printer);
                cbTagPrint.Items.Add(printer);
                cbStylusPrint.Items.Add(printer);
                cbBarPrint.Items.Add(printer);
            }

            if(!String.IsNullOrEmpty(selectedTicketPrinter))
            {
                cbTicketPrint.SelectedItem = selectedTicketPrinter;
            } else
            {
                // With no saved name, the first installed printer is chosen.
                cbTicketPrint.SelectedIndex = 0;
            }


            if (!String.IsNullOrEmpty(selectedTagPrinter))
            {
                cbTagPrint.SelectedItem = selectedTagPrinter;
            }
            else
            {
                cbTagPrint.SelectedIndex = 0;
            }

            if (!String.IsNullOrEmpty(selectedStylusPrinter))
            {
                cbStylusPrint.SelectedItem = selectedStylusPrinter;
            }
            else
            {
                cbStylusPrint.SelectedIndex = 0;
            }

            if (!String.IsNullOrEmpty(selectedBarCodePrinter))
            {
                cbBarPrint.SelectedItem = selectedBarCodePrinter;
            }
            else
            {
                cbBarPrint.SelectedIndex = 0;
            }

            if(!String.IsNullOrEmpty(tagStyle))
            {
                // SelectedValue matches against the plain string items, so a saved "90mm*40mm"
                // selects the second entry.
                cbTagStyle.SelectedValue = tagStyle;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string printCount = txtPrintCount.Text;
            if(String.IsNullOrEmpty(printCount))
            {
                MsgBox.Show("打印次数不能为空!", "提示", MessageIconType.WARING, MessageButtonType.DONE, null, null);
                return;
            }
            int printCountInt = 1;
            // TryParse takes surrounding spaces and rejects letters or values beyond the int
            // range, and the > 0 test turns away "0" and "-3"; " 2 " passes and is stored as "2".
            if (Int32.TryParse(printCount, out printCountInt) && printCountInt > 0)
            {
            } else
            {
                MsgBox.Show("打印次数必须为大于0的整数!", "提示", MessageIconType.WARING, MessageButtonType.DONE, null, null);
                return;
            }
            Common.AppSettingsUtils.Set("printCount", printCountInt.ToString());

            // Convert.ToString turns a null selection into an empty string, which the next load
            // treats as unset and replaces with index 0.
            string ticketPrint = Convert.ToString(cbTicketPrint.SelectedItem);
            string tagPrint = Convert.ToString(cbTagPrint.SelectedItem);
            string stylusPrint = Convert.ToString(cbStylusPrint.SelectedItem);
            string barPrint = Convert.ToString(cbBarPrint.SelectedItem);


            string tagStyle = (string)cbTagStyle.SelectedItem;

            Common.AppSettingsUtils.Set("ticketPrint", ticketPrint);
            Common.AppSettingsUtils.Set("tagPrint", tagPrint);
            Common.AppSettingsUtils.Set("tagStyle", tagStyle);
            Common.AppSettingsUtils.Set("stylusPrint", stylusPrint);
            Common.AppSettingsUtils.Set("barPrint", barPrint);

            // Shown only after all six keys have been written.
            MsgBox.Show("设置保存成功!", "提示", MessageIconType.SUCCESS, MessageButtonType.DONE, null, null);
        }
    }
}
