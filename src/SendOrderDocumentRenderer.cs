/*
 * Fills a send order receipt FlowDocument from order JSON. It writes header runs for seller, store
 * and member details, then two table rows per order item. A summary section follows, with the paid
 * and unpaid amounts, the order time and a closing line.
 */
using Common;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Documents;

namespace zenvetix
{
    public class SendOrderDocumentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, JObject data)
        {
            Run txtSellerName = (Run)doc.FindName("txtSellerName");
            // seller and storeInfo are nested objects, and name is read from each.
            txtSellerName.Text = (string)data["seller"]["name"];

            Run txtStoreName = (Run)doc.FindName("txtStoreName");
            txtStoreName.Text = (string)data["storeInfo"]["name"];

            Run txtMemberName = (Run)doc.FindName("txtMemberName");
            Run txtMemberPhone = (Run)doc.FindName("txtMemberPhone");
            Run txtSendAddress = (Run)doc.FindName("txtSendAddress");
            txtMemberName.Text = (string)data["memberName"];
            txtMemberPhone.Text = (string)data["memberPhone"];
            txtSendAddress.Text = (string)data["sendAddress"];

            Style borderedCellStyle = doc.Resources["BorderedCell"] as Style;

            decimal totalSellPrice = 0;
            decimal totalPrice = 0;
            JArray orderItems = (JArray)data["orderItems"];
            // productInfoDetails is the row group that receives the item rows.
            TableRowGroup productInfoRecords = doc.FindName("productInfoDetails") as TableRowGroup;
            // Each item adds a name row, then a right-aligned row of price and count at font size
            // 12; for example, price 3.5 and count 2 give 3.5元 x 2.
            foreach (JObject item in orderItems)
            {
                string name = item["name"].ToString();

                string count = item["count"].ToString();
                string price = item["price"].ToString();
                string sellPrice = item["sellPrice"].ToString();

                totalSellPrice = totalSellPrice + (decimal.Parse(sellPrice) * decimal.Parse(count));

                totalPrice = totalPrice + (decimal.Parse(price) * decimal.Parse(count));
                var tableRow = new TableRow();
                var cell = new TableCell(new Paragraph(new Run(name)));
                cell.Style = borderedCellStyle;
                tableRow.Cells.Add(cell);
                productInfoRecords.Rows.Add(tableRow);

                tableRow = new TableRow();
                Run run = new Run(price + "元 x " + count);
                run.FontSize = 12;
                Paragraph paragraph = new Paragraph(run);
                paragraph.TextAlignment = TextAlignment.Right;
                cell = new TableCell(paragraph);
                cell.Style = borderedCellStyle;
                tableRow.Cells.Add(cell);
                productInfoRecords.Rows.Add(tableRow);
            }

            var payInfo = doc.FindName("summaryInfo") as Section;

            decimal payMoney = decimal.Parse(data["payMoney"].ToString());
            decimal allPrice = decimal.Parse(data["allPrice"].ToString());

            // The paid line is skipped when nothing was paid.
            if (payMoney != 0)
            {
                payInfo.Blocks.Add(new Paragraph(
                new Run("已支付：" + payMoney + "元")));
            }

            if (allPrice > payMoney)
            {
                // The unpaid remainder is rounded to one decimal, with halves away from zero:
                // allPrice 10.25 with payMoney 0 prints 10.3元. Nothing is printed when allPrice
                // does not exceed payMoney.
                decimal unpaid = decimal.Round(allPrice - payMoney, 1, MidpointRounding.AwayFromZero);
                payInfo.Blocks.Add(
                    PrintPreviewWindow.createText("未支付：" + unpaid + "元", 18)
                );
            }

            // createTime is read as a long and converted by DateUtils, then formatted as
            // year-month-day and 24-hour time.
            DateTime dt = DateUtils.ConvertLongDateTime((long)data["createTime"]);
            payInfo.Blocks.Add(new Paragraph(
                new Run("时间：" + dt.ToString("yyyy-MM-dd HH:mm:ss"))));

            payInfo.Blocks.Add(new Paragraph(
                new Run("收银小票是购物凭证，请妥善保管")));
        }
    }
}
