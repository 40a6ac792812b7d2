/*
 * Fills a print document from JSON: the "name" value goes into a named text block, and a
 * 13-character "code" becomes an EAN-13 barcode image. The GDI+ bitmap from EAN13 is turned into a
 * WPF BitmapSource through an HBITMAP handle, which is then released with DeleteObject.
 */
using Common;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace zenvetix
{
    public class BarCodeDocumentRenderer : IDocumentRenderer
    {
        public BarCodeDocumentRenderer()
        {

        }

        /// <summary>
        /// Frees the GDI handle that GetHbitmap creates. Without this call, every render would leak
        /// one GDI object.
        /// </summary>
        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        public void Render(FlowDocument doc, JObject data)
        {
            var image = (System.Windows.Controls.Image)doc.FindName("imgBarCode");
            TextBlock txtName = (TextBlock)doc.FindName("txtName");
            txtName.Text = (string)data["name"];
            // A missing "code" gives null and throws at Replace.
            string code = (string)data["code"];
            // Removes carriage returns, so "6901234567892\r" still counts as 13 characters.
            code = code.Replace("\r", "");
            // For any other length the image element is left as it was.
            if (code.Length == 13)
            {
                EAN13 oEAN13 = new EAN13();
                oEAN13.Magnify = 1;
                oEAN13.Height = 40;
                oEAN13.FontSize = 16;
                Bitmap oBitmap = oEAN13.GetCodeImage(code);
                IntPtr hBitmap = oBitmap.GetHbitmap();
                BitmapSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // The BitmapSource already holds the converted pixels, so the handle can be
                // deleted before the source is assigned.
                DeleteObject(hBitmap);
                oBitmap.Dispose();
                image.Source = wpfBitmap;
            }
        }
    }
}
