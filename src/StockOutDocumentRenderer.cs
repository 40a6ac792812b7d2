/*
 * Fills a stock-out print template. For each entry in "items", it adds a table row of five cells;
 * numeric values are rounded to two decimals and right-aligned. It then writes the header and
 * total fields into named Runs. It removes the customer paragraph when the data has no
 * "custmerName" property. The template must define the "items" row group, every named Run and
 * paragraph it uses, and the "BorderedCell" style.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace zenvetix
{
    class StockOutDocumentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, JObject data)
        {
            JArray items = (JArray)data["items"];
            if(items.Count > 0)
            {
                string[] itemNames = new string[] { "name", "code", "count", "price", "itemPrice" };
                Style cellStyle = doc.Resources["BorderedCell"] as Style;
                TableRowGroup trg = doc.FindName("items") as TableRowGroup;
                foreach(JObject item in items)
                {
                    TableRow tr = new TableRow();
                    foreach(string itemName in itemNames)
                    {
                        // A missing key gives an empty, left-aligned cell.
                        string itemFixValue = item[itemName] != null ? item[itemName].ToString() : "";
                        // Json.NET stores JSON integers as long and decimals as double. Strings,
                        // booleans and JSON null (whose Value is null) are therefore not treated
                        // as numbers.
                        Type itemType = (itemName != null && item[itemName] != null ? ((JValue)item[itemName]).Value?.GetType() : null);
                        bool isNumType = (itemType == typeof(double) || itemType == typeof(int) || itemType == typeof(long));
                        if (isNumType)
                        {
                            // For example, 12.345 becomes "12.35" with away-from-zero rounding,
                            // and the integer 5 stays "5", because rounding adds no decimal
                            // places.
                            itemFixValue = Decimal.Round(Decimal.Parse(itemFixValue), 2, MidpointRounding.AwayFromZero).ToString();
                        }
                        TableCell tblCell = new TableCell(new Paragraph(new Run(itemFixValue)));
                        tblCell.Style = cellStyle;
                        tblCell.TextAlignment = isNumType ? TextAlignment.Right : TextAlignment.Left;
                        tr.Cells.Add(tblCell);
                    }
                    trg.Rows.Add(tr);
                }
            }
            Run totalPrice = doc.FindName("totalPrice") as Run;
            Run createTime = doc.FindName("createTime") as Run;
            // The total is rounded the same way as the item cells, so 99.995 prints as "100.00".
            totalPrice.Text = Decimal.Round(Decimal.Parse(data["totalPrice"].ToString()), 2, MidpointRounding.AwayFromZero).ToString();
            createTime.Text = data["createTime"].ToString();
            Run txtSeller = doc.FindName("txtSeller") as Run;
            Run txtStore = doc.FindName("txtStore") as Run;
            Run txtStockName = doc.FindName("txtStockName") as Run;
            txtStockName.Text = data["stockName"].ToString();
            txtSeller.Text = data["sellerName"].ToString();
            txtStore.Text = data["storeName"].ToString();
            Run txtStockOutNo = doc.FindName("txtStockOutNo") as Run;
            txtStockOutNo.Text = data["stockOutNo"].ToString();

            Paragraph paraCustmer = doc.FindName("paraCustmer") as Paragraph;
            // Property returns null only when the key is absent. A key that is present with a null
            // value takes the else branch.
            if (data.Property("custmerName") == null)
            {
                // The cast assumes the template places this paragraph directly inside a table
                // cell. Removing it from that cell's Blocks drops the whole customer line from the
                // printout.
                TableCell parent = (TableCell)paraCustmer.Parent;
                parent.Blocks.Remove(paraCustmer);
            } else
            {
                Run txtCustmerName = doc.FindName("txtCustmerName") as Run;
                Run txtCustmerPhone = doc.FindName("txtCustmerPhone") as Run;
                txtCustmerName.Text = data["custmerName"].ToString();
                // Once a customer name is present, a "custmerPhone" value is read as well.
                txtCustmerPhone.Text = data["custmerPhone"].ToString();
            }
        }
    }
}
