/*
 * Fills a price-tag print document from JSON: name, unit, price and, for a 13-character code, an
 * EAN-13 barcode image. The barcode bitmap is converted to a WPF BitmapSource through an HBITMAP
 * handle that DeleteObject frees right after conversion. Every named element looked up here must
 * exist in the document, or the text assignment throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Documents;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using Common;

namespace zenvetix
{
    public class PriceTagAiBaoDocumentRenderer : IDocumentRenderer
    {
        public PriceTagAiBaoDocumentRenderer()
        {

        }

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        public void Render(FlowDocument doc, JObject data)
        {
            var image = (System.Windows.Controls.Image)doc.FindName("imgBarCode");
            TextBlock txtName = (TextBlock)doc.FindName("txtName");
            txtName.Text = (string)data["name"];
            // A missing "code" gives null, which throws at Replace.
            string code = (string)data["code"];
            // "个" is used when the property is absent or null: the string cast of a JProperty reads
            // its value.
            string unit = (string)data.Property("unit") != null ? (string)data["unit"] : "个";
            TextBlock txtUnit = (TextBlock)doc.FindName("txtUnit");
            txtUnit.Text = unit;
            code = code.Replace("\r", "");
            // Only a 13-character code (after carriage returns are removed) gets an image;
            // otherwise the image is left untouched.
            if (code.Length == 13)
            {
                EAN13 oEAN13 = new EAN13();
                oEAN13.Magnify = 1;
                // A smaller barcode (height 30, font 14) to fit the tag.
                oEAN13.Height = 30;
                oEAN13.FontSize = 14;
                Bitmap oBitmap = oEAN13.GetCodeImage(code);
                IntPtr hBitmap = oBitmap.GetHbitmap();
                BitmapSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // Releases the GDI handle once its pixels are in the BitmapSource; skipping it
                // leaks one GDI object per tag.
                DeleteObject(hBitmap);
                oBitmap.Dispose();
                image.Source = wpfBitmap;
            }

             TextBlock txtPrice = (TextBlock)doc.FindName("txtPrice");
            // The price token is joined as text without formatting, so 12.5 shows as "¥ 12.5". A
            // missing price shows just "¥ ".
            txtPrice.Text = "¥ " + data["price"];
        }
    }
}
