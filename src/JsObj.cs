/*
 * Bridges a hosted web page to local hardware: page script calls its public methods with JSON
 * strings to push PLU data to a networked scale, check reachability of a list of IP addresses, or
 * print documents. printDoc moves onto the WPF UI thread and calls setPrinter to choose and switch
 * the printer from the printType field. It then hands one JSON object per printed document to
 * StartPrint, which builds a FlowDocument and sends it through a shared PrintDialog as many times
 * as the printCount setting says. downloadPLU and getIpStatus return their results as JSON
 * strings.
 */
using Common;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace zenvetix
{
    public class JsObj
    {
        /// <summary>
        /// Reused for every job from this instance; documents are sent through it directly and the
        /// dialog itself is never shown.
        /// </summary>
        private PrintDialog pdlg = new PrintDialog();

        /// <summary>
        /// Chooses a printer from the printType prefix: a configured setting first, then for some
        /// types a scan of installed printer names. Because matching is by prefix, variants such as
        /// PriceTagAiBao take the PriceTag branch. A type that matches no branch leaves
        /// configPrinter null, so the current printer is left untouched.
        /// </summary>
        public static void setPrinter(string type)
        {
            string configPrinter = null;
            if (type.StartsWith("SendOrder"))
            {
                configPrinter = AppSettingsUtils.Get("ticketPrint");
                if (string.IsNullOrEmpty(configPrinter))
                {
                    // Takes the first installed printer whose name matches; if none matches,
                    // configPrinter stays empty and nothing is changed.
                    foreach (string pname in PrinterSettings.InstalledPrinters)
                    {
                        if (pname.Contains("58"))
                        {
                            configPrinter = pname;
                            break;
                        }
                    }
                }
            }
            else if (type.StartsWith("PriceTag"))
            {
                configPrinter = AppSettingsUtils.Get("tagPrint");
                if (string.IsNullOrEmpty(configPrinter))
                {
                    foreach (string pname in PrinterSettings.InstalledPrinters)
                    {
                        if (pname.Contains("ZDesigner") || pname.StartsWith("TSC"))
                        {
                            configPrinter = pname;
                            break;
                        }
                    }
                }
            }
            else if (type.StartsWith("BarCode"))
            {
                configPrinter = AppSettingsUtils.Get("barPrint");
                if (string.IsNullOrEmpty(configPrinter))
                {
                    // Bar codes fall back to the ticket printer setting rather than to a name
                    // scan.
                    configPrinter = AppSettingsUtils.Get("ticketPrint");
                }
            }
            else if (type.StartsWith("StockOut") || type.StartsWith("StockIn"))
            {
                // Stock documents have no fallback; with no setting, the current printer is kept.
                configPrinter = AppSettingsUtils.Get("stylusPrint");
            }

            if (!string.IsNullOrEmpty(configPrinter))
            {
                try
                {
                    PrinterUtils.ChangeDefaultPrinter(configPrinter);
                }
                catch
                {
                    // The message box is modal, so printing waits until it is dismissed and then
                    // goes on with whatever printer is current.
                    MsgBox.Show("未找到设置的打印机" + configPrinter + ",请检查打印机是否工作正常！", "提示", MessageIconType.FAIL, MessageButtonType.DONE);

                }
            }

        }

        /// <summary>
        /// Expects ip, model, custom and items. The parse and the field reads sit outside the try,
        /// so malformed input throws to the caller instead of becoming errMsg.
        /// </summary>
        public string downloadPLU(string json)
        {
            var arg = JObject.Parse(json);
            string ip = (string)arg["ip"];
            string model = (string)arg["model"];

            JObject res = new JObject();
            bool connect = NetUtils.Ping(ip);
            // An unreachable scale is reported without touching the scale settings or files.
            if (!connect)
            {
                res["errMsg"] = "ip地址" + ip + "网络状态异常，请检查设置";
                return res.ToString();
            }

            try
            {
                // Settings, PLU file and download start run in this order. The first exception
                // stops the rest, and its message becomes errMsg. On success the empty object
                // serializes as {}.
                DaHuaScales.SaveIpSettings(ip, model);
                DaHuaScales.SavePluFile(int.Parse(arg["custom"].ToString()), (JArray)arg["items"]);
                DaHuaScales.StartDownload();
            }
            catch (Exception e)
            {
                res["errMsg"] = e.Message;
            }

            return res.ToString();
        }

        /// <summary>
        /// Maps each address in a JSON array to its NetUtils.Ping result, checking one address
        /// after another; a one-entry array gives an object with that address as its key and true
        /// or false as its value. A repeated address keeps only its last result.
        /// </summary>
        public string getIpStatus(string json)
        {
            var arr = JArray.Parse(json);
            JObject res = new JObject();
            foreach (JToken item in arr)
            {
                string ip = (string)item;
                res[ip] = NetUtils.Ping(ip);
            }
            return res.ToString();
        }

        public void printDoc(string json)
        {
            try
            {
                // Invoke runs synchronously on the UI thread, where the FlowDocument is built and
                // printed; exceptions thrown inside it reach the catch below.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    JObject obj = JObject.Parse(json);
                    if (obj.Property("printType") == null)
                    {
                        // A request with no printType property is handled as a send order.
                        obj["printType"] = "SendOrder";
                    }
                    string type = (string)obj["printType"];

                    setPrinter(type);

                    if (type == "SendOrder" || type == "StockOut" || type == "StockIn")
                    {
                        StartPrint(obj);
                    }
                    else if (type == "BarCode")
                    {
                        // Each bar code item is printed as its own document, and the outer
                        // printType is copied into the item object that StartPrint receives.
                        foreach (JObject itemObj in obj["items"])
                        {
                            itemObj["printType"] = obj["printType"];
                            StartPrint(itemObj);
                        }
                    }
                    else if (type.StartsWith("PriceTag"))
                    {
                        foreach (JObject itemObj in obj["items"])
                        {
                            itemObj["printType"] = obj["printType"];
                            // tagStyle is read for every item. A value starting with 90 switches
                            // that item's printType to PriceTagAiBao, but the printer has already
                            // been chosen from the outer type.
                            string tagStyle = AppSettingsUtils.Get("tagStyle");
                            if (!string.IsNullOrEmpty(tagStyle))
                            {
                                if (tagStyle.StartsWith("90"))
                                {
                                    itemObj["printType"] = "PriceTagAiBao";
                                }
                            }
                            // storeName lives on the outer object, so it is copied into each item,
                            // where the price tag renderer reads it.
                            itemObj["storeName"] = obj["storeName"];
                            StartPrint(itemObj);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                MessageBox.Show(e.StackTrace);
            }
        }

        /// <summary>
        /// Builds the document from the JSON object through PrintPreviewWindow.CreateDocument, then
        /// prints one or more copies.
        /// </summary>
        private void StartPrint(JObject obj)
        {
            FlowDocument doc = PrintPreviewWindow.CreateDocument(obj);
            bool? printHeaderAndFooter =
                doc.Resources["PrintHeaderAndFooter"] as bool?;

            DocumentPaginator paginatorToUse;
            // Only an explicit true in the PrintHeaderAndFooter resource wraps the paginator; a
            // missing or non-bool resource gives null and the plain paginator is used.
            if (printHeaderAndFooter == true)
            {
                // Wrap paginator in a PaginatorHeaderFooter
                paginatorToUse = new PaginatorHeaderFooter(
                    ((IDocumentPaginatorSource)doc).DocumentPaginator);
            }
            else
            {
                // Use the original document paginator
                paginatorToUse = ((IDocumentPaginatorSource)doc).DocumentPaginator;
            }

            string printCount = AppSettingsUtils.Get("printCount");
            // An empty setting means one copy. A non-numeric value throws, and zero or a negative
            // count prints nothing. Each copy is sent as a separate print job.
            int count = string.IsNullOrEmpty(printCount) ? 1 : int.Parse(printCount);
            for (int i = 0; i < count; i++)
            {
                pdlg.PrintDocument(paginatorToUse, "打印");
            }
        }
    }
}
