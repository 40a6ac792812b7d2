/*
 * Checks that the compiled XAML for each print document is present in the application's resources.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xunit;

namespace zenvetix.Tests
{
    public class TemplateTests
    {
        // PrintPreviewWindow.CreateDocument loads "/Print/<printType>Document.xaml" for each
        // printType that printDoc hands on.
        [Fact]
        public void EveryPrintTypeHasItsCompiledTemplate()
        {
            Assembly app = typeof(DaHuaScales).Assembly;
            // WPF keeps compiled pages in zenvetix.g.resources under lower-case .baml keys, hence
            // the lower-cased names in the check.
            using (ResourceReader reader = new ResourceReader(app.GetManifestResourceStream("zenvetix.g.resources")))
            {
                string[] names = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToArray();
                // One entry for each print type whose document the preview loads.
                foreach (string type in new[] { "SendOrder", "StockOut", "StockIn", "BarCode", "PriceTag", "PriceTagAiBao" })
                {
                    Assert.Contains("print/" + type.ToLowerInvariant() + "document.baml", names);
                }
            }
        }
    }
}
