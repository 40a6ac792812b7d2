/*
 * Fills a price tag FlowDocument from one JSON item: store name, product name, price with a
 * currency suffix, and an EAN-13 bar code image when the code has 13 characters.
 */
using Common;
using Newtonsoft.Json.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System;
using System.Windows.Threading;
using System.Windows;

namespace zenvetix
{
    public class PriceTagDocumentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, JObject data)
        {
            TextBlock txtStoreName = (TextBlock)doc.FindName("txtStoreName");
            txtStoreName.Text = (string)data["storeName"];
            System.Windows.Controls.Image barCodeImg = (System.Windows.Controls.Image)doc.FindName("imgBarCode");
            TextBlock txtName = (TextBlock)doc.FindName("txtName");
            txtName.Text = (string)data["name"];
            //文字版式barCode,使用ean13编码创建条形码
            string barCode = (string)data["code"];
            //纯数字，无特色文字插入的字符串为ean13字符串
            barCode = barCode.Replace("\r", "");
            // Codes of any other length leave the bar code image as the template defines it.
            if (barCode.Length == 13)
            {
                EAN13 eanCode = new EAN13();
                eanCode.Magnify = 1;
                eanCode.Height = 40;
                eanCode.FontSize = 16;
                Bitmap bitmap = eanCode.GetCodeImage(barCode);
                // GetHbitmap allocates a GDI bitmap handle. WPF copies the pixels into a
                // BitmapSource, after which DeleteObject frees the handle and the GDI+ bitmap is
                // disposed.
                IntPtr hbitmap = bitmap.GetHbitmap();
                BitmapSource bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hbitmap);
                bitmap.Dispose();
                barCodeImg.Source = bitmapSource;
            }
            TextBlock txtPrice = (TextBlock)doc.FindName("txtPrice");
            // Concatenation uses the token's text form, so a price of 12.5 shows as 12.5元.
            txtPrice.Text = data["price"] + "元";
        }

        [DllImport("gdi32", EntryPoint = "DeleteObject")]
        private static extern int DeleteObject(IntPtr o);
    }
}
