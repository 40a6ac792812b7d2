/*
 * Turns a JSON object into a printable FlowDocument. CreateDocument reads "printType" to choose a
 * XAML template and, if one exists, a renderer class. LoadDocumentAndRender loads the template,
 * binds the data to it and then hands it to that renderer for the work bindings cannot do. The
 * image and text helpers build single paragraphs from a base64 image or a string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Newtonsoft.Json.Linq;
using System.Windows.Media.Imaging;

namespace zenvetix
{
    public interface IDocumentRenderer
    {
        void Render(FlowDocument doc, JObject data);
    }
    /// <summary>
    /// PrintPreviewWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PrintPreviewWindow : Window
    {
        /// <summary>
        /// The URI must point to a FlowDocument compiled into the application resources, or the
        /// cast fails. DataContext is set before the renderer runs, so template bindings and the
        /// renderer work from the same data.
        /// </summary>
        public static FlowDocument LoadDocumentAndRender(string strTmplName, JObject data, IDocumentRenderer renderer = null)
        {
            FlowDocument doc = (FlowDocument)Application.LoadComponent(new Uri(strTmplName, UriKind.RelativeOrAbsolute));
            doc.DataContext = data;
            if(renderer != null)
            {
                renderer.Render(doc, data);
            }
            return doc;
        }

        public static FlowDocument CreateDocument(JObject data)
        {
            string type = (string)data["printType"];
            // For printType "StockOut" this gives template "/Print/StockOutDocument.xaml" and
            // renderer class "zenvetix.StockOutDocumentRenderer".
            string tmplName = type + "Document";
            // Type.GetType with a name that has no assembly part searches only the calling
            // assembly and the core library. When nothing is found, the template is shown with its
            // bindings alone.
            Type rendererType = Type.GetType("zenvetix." + tmplName + "Renderer");
            IDocumentRenderer renderer = null;
            if (rendererType != null)
            {
                // The type must implement IDocumentRenderer and have a parameterless constructor,
                // or this line throws.
                renderer = (IDocumentRenderer)Activator.CreateInstance(rendererType);
            }
            return LoadDocumentAndRender("/Print/" + tmplName + ".xaml", data, renderer);
        }

        public static Paragraph createImage(string base64Str, string align, int? width, int? height)
        {
            if (!string.IsNullOrEmpty(base64Str))
            {
                Paragraph para = new Paragraph();
                Image img = new Image();
                img.Source = base64StringToImage(base64Str);
                // Any align value other than "center" or "right", null included, leaves the image
                // left-aligned.
                img.HorizontalAlignment = HorizontalAlignment.Left;
                if (align == "center")
                {
                    img.HorizontalAlignment = HorizontalAlignment.Center;
                }
                else if (align == "right")
                {
                    img.HorizontalAlignment = HorizontalAlignment.Right;
                }
                if (width != null)
                {
                    img.Width = (double)width;
                }
                if (height != null)
                {
                    img.Height = (double)height;
                }
                para.Inlines.Add(img);
                return para;
            } else
            {
                // createText returns null for empty text, so an empty base64 string gives the
                // caller null, not an empty paragraph.
                return createText("", 14);
            }
        }

        public static BitmapImage base64StringToImage(string base64Str)
        {
            // Only the JPEG data-URL prefix is removed. Any other prefix is passed unchanged to
            // FromBase64String.
            byte[] imgBytesIn = Convert.FromBase64String(base64Str.Replace("data:image/jpeg;base64,", ""));
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(imgBytesIn))
            {
                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.StreamSource = ms;
                // OnLoad decodes the whole image during EndInit, so the bitmap still works after
                // the using block disposes the stream.
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.EndInit();
                return bmp;
            }
        }

        public static Paragraph createText(string text, int fontSize = 14)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            } else
            {
                Paragraph para = new Paragraph();
                para.Inlines.Add(text);
                // FirstInline is the Run created from the text just added, so only that text gets
                // this size and font.
                para.Inlines.FirstInline.FontSize = fontSize;
                // The comma-separated list is a fallback: WPF uses the first family it can find.
                para.Inlines.FirstInline.FontFamily = new System.Windows.Media.FontFamily("微软雅黑,宋体");
                return para;
            }
        }
    }
}
