/*
 * Builds sample print requests as JSON for each test button and hands them, as strings, to
 * printDoc on a new JsObj. The label buttons (price tag, barcode and the PriceTagAiBao tag) send
 * one request per product, each with a printType and an items array holding just that product. The
 * stock-out and stock-in buttons send a single request listing many randomly priced rows, plus a
 * total and fixed header fields.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;

namespace zenvetix
{
    /// <summary>
    /// TestPrintWin.xaml 的交互逻辑
    /// </summary>
    public partial class TestPrintWin : Window
    {
        public TestPrintWin()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 价格标签
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPriceTag_Click(object sender, RoutedEventArgs e)
        {
            JArray ja = new JArray();
            JObject item = new JObject();
            item["name"] = "香飘飘";
            item["price"] = 3.5;
            item["code"] = "6923450656181";
            ja.Add(item);

            item = new JObject();
            item["name"] = "欧倍椰香巧克力什锦谷物棒";
            item["price"] = 12.5;
            item["code"] = "5010029219012";
            ja.Add(item);

            JsObj jo = new JsObj();
            // Each product becomes its own request, so the two products here mean two printDoc
            // calls.
            foreach (JObject pInfo in ja)
            {
                JObject obj = new JObject();
                obj["printType"] = "PriceTag";
                // The items array always holds exactly one product, even though the receiver is
                // given an array.
                obj["items"] = new JArray(pInfo);
                jo.printDoc(obj.ToString());
            }
        }
        private void btnBarCode_Click(object sender, RoutedEventArgs e)
        {
            JArray ja = new JArray();
            JObject item = new JObject();
            item["name"] = "香飘飘";
            item["price"] = 3.5;
            item["code"] = "6923450656181";
            ja.Add(item);

            item = new JObject();
            item["name"] = "欧倍椰香巧克力什锦谷物棒";
            item["price"] = 12.5;
            item["code"] = "5010029219012";
            ja.Add(item);

            JsObj jo = new JsObj();
            // This is the same per-product loop as the price tags; only printType differs, so each
            // product produces its own BarCode request.
            foreach (JObject pInfo in ja)
            {
                JObject obj = new JObject();
                obj["printType"] = "BarCode";
                obj["items"] = new JArray(pInfo);
                jo.printDoc(obj.ToString());
            }
        }

        private void btnPriceTag_90_40_Click(object sender, RoutedEventArgs e)
        {
            JArray ja = new JArray();
            JObject item = new JObject();
            item["name"] = "香飘飘原味奶茶";
            item["price"] = 3.5;
            item["code"] = "6923450656181";
            // Unlike the other label buttons, this item also carries a unit field.
            item["unit"] = "个";
            ja.Add(item);

            JsObj jo = new JsObj();
            foreach (JObject pInfo in ja)
            {
                JObject obj = new JObject();
                obj["printType"] = "PriceTagAiBao";
                obj["items"] = new JArray(pInfo);
                jo.printDoc(obj.ToString());
            }
        }

        private void btnStockOut_Click(object sender, RoutedEventArgs e)
        {
            JsObj jo = new JsObj();
            JArray ja = new JArray();
            // A new Random on each click gives different rows every time. NextDouble times 10
            // gives a price in [0, 10), and Next(100) gives a count from 0 to 99, so some rows
            // total 0.
            Random r = new Random();
            double total = 0;
            for (int i = 1; i <= 100; i++)
            {
                JObject item = new JObject();
                item["name"] = "香飘飘" + i;
                item["price"] = r.NextDouble() * 10;
                item["count"] = r.Next(100);
                item["code"] = "6923450656181";
                // The row amount reads the values back from the JObject. For price 2.5 and count 4
                // it is 10, and total is the unrounded sum of all 100 rows.
                item["itemPrice"] = (double)item["price"] * (int)item["count"];
                total += (double)item["itemPrice"];
                ja.Add(item);
            }
            JObject obj = new JObject();
            obj["printType"] = "StockOut";
            obj["items"] = ja;
            // The creation time and header values are fixed sample strings, not taken from the
            // clock.
            obj["createTime"] = "2017-12-10 11:11:11";
            obj["totalPrice"] = total;
            obj["sellerName"] = "示例商家";
            obj["storeName"] = "示例门店";
            obj["stockName"] = "398仓库";
            obj["stockOutNo"] = "201701020001";
            obj["stockOutType"] = "正常出库";
            jo.printDoc(obj.ToString());
        }

        private void btnStockIn_Click(object sender, RoutedEventArgs e)
        {
            JsObj jo = new JsObj();
            JArray ja = new JArray();
            Random r = new Random();
            double total = 0;
            // Rows are generated the same way as for stock-out, but there are 50 of them.
            for (int i = 1; i <= 50; i++)
            {
                JObject item = new JObject();
                item["name"] = "香飘飘" + i;
                item["price"] = r.NextDouble() * 10;
                item["count"] = r.Next(100);
                item["code"] = "6923450656181";
                item["itemPrice"] = (double)item["price"] * (int)item["count"];
                total += (double)item["itemPrice"];
                ja.Add(item);
            }
            JObject obj = new JObject();
            // The header differs from stock-out: stockInNo replaces stockOutNo, there is no
            // stockOutType, and provider name, phone and address are added.
            obj["printType"] = "StockIn";
            obj["items"] = ja;
            obj["createTime"] = "2017-12-10 11:11:11";
            obj["totalPrice"] = total;
            obj["sellerName"] = "示例商家";
            obj["storeName"] = "示例门店";
            obj["stockName"] = "398仓库";
            obj["stockInNo"] = "201701020001";
            obj["providerName"] = "示例批发部";
            obj["providerPhone"] = "0000000000";
            obj["providerAddr"] = "示例路1号示例路1号示例路1号示例路1号";
            jo.printDoc(obj.ToString());
        }
    }
}
