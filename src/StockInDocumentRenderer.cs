/*
 * Builds a printed stock-in document from JSON. Each entry in "items" becomes a table row of five
 * cells, with numeric values rounded to two decimals and right-aligned. Then it fills the total,
 * creation time, seller, store, stock name and stock-in number into named runs. Provider details
 * are filled when "providerName" exists; otherwise the provider paragraph is removed. The document
 * must contain the "BorderedCell" style and every named element used here.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace zenvetix
{
    class StockInDocumentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, JObject data)
        {
            // "items" must be present and be an array; a missing key gives null and throws at
            // Count.
            JArray items = (JArray)data["items"];

            if (items.Count > 0)
            {
                // The fixed column order of each row. Every item needs all five keys, because
                // ToString on a missing key throws.
                string[] columns = new string[] { "name", "code", "count", "price", "itemPrice" };
                Style style = doc.Resources["BorderedCell"] as Style;
                TableRowGroup group = doc.FindName("items") as TableRowGroup;
                foreach (JObject item in items)
                {
                    TableRow row = new TableRow();
                    foreach (string column in columns)
                    {
                        string text = item[column].ToString();
                        // Takes the CLR type of the JSON value, so a quoted "12.5" stays a string
                        // and is left-aligned as text.
                        Type type = (column != null && item[column] != null) ? ((JValue)item[column]).Value?.GetType() : null;
                        // Json.NET reads JSON integers as Int64 and decimals as double, so all
                        // plain JSON numbers count as numeric here.
                        bool isNum = type == typeof(double) || type == typeof(int) || type == typeof(Int64);
                        if (isNum)
                        {
                            // Rounds half away from zero: 3.14159 gives "3.14", 2.005 gives
                            // "2.01", and 7 stays "7".
                            text = Decimal.Round(Decimal.Parse(text), 2, MidpointRounding.AwayFromZero).ToString();
                        }
                        TableCell cell = new TableCell(new Paragraph(new Run(text)));
                        cell.Style = style;
                        cell.TextAlignment = isNum ? TextAlignment.Right : TextAlignment.Left;
                        row.Cells.Add(cell);
                    }
                    
                    // Rows are appended after any rows the template group already holds.
                    group.Rows.Add(row);
                }
            }
            Run runTotalOrderPrice = doc.FindName("totalPrice") as Run;
            Run runCreateTime = doc.FindName("createTime") as Run;

            // Rounded the same way as the cells: "123.456" becomes "123.46".
            runTotalOrderPrice.Text = Decimal.Round(Decimal.Parse(data["totalPrice"].ToString()), 2, MidpointRounding.AwayFromZero).ToString();
            runCreateTime.Text = data["createTime"].ToString();

            Run seller = doc.FindName("txtSeller") as Run;
            Run store = doc.FindName("txtStore") as Run;
            Run stockName = doc.FindName("txtStockName") as Run;
            stockName.Text = data["stockName"].ToString();
            seller.Text = data["sellerName"].ToString();
            store.Text = data["storeName"].ToString();

            Run stockInNo = doc.FindName("txtStockInNo") as Run;
            stockInNo.Text = data["stockInNo"].ToString();

            Paragraph paraProvider = doc.FindName("paraProvider") as Paragraph;
            // Checks only that the key exists. A null providerName still takes this branch, and
            // providerPhone and providerAddr must then be present too.
            if (data.Property("providerName") != null)
            {
                Run provider = doc.FindName("txtProviderName") as Run;
                Run providerPhone = doc.FindName("txtProviderPhone") as Run;
                Run providerAddr = doc.FindName("txtProviderAddr") as Run;
                provider.Text = data["providerName"].ToString();
                providerPhone.Text = data["providerPhone"].ToString();
                providerAddr.Text = data["providerAddr"].ToString();
            }
            else
            {
                //如果没有供应商信息就remove
                ((TableCell)paraProvider.Parent).Blocks.Remove(paraProvider);
                
            }
        }
    }
}
