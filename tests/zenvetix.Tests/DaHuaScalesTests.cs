/*
 * Checks the two files DaHuaScales writes, dhip.ini and tma07.txt. Each test runs in its own
 * temporary directory holding a Scales folder, and the files are read back from there.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace zenvetix.Tests
{
    // DaHuaScales writes to .\Scales under the working directory, as downloadPLU calls it.
    public class DaHuaScalesTests : IDisposable
    {
        private readonly string previousDirectory = Environment.CurrentDirectory;
        private readonly string workDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DaHuaScalesTests()
        {
            Directory.CreateDirectory(Path.Combine(workDirectory, "Scales"));
            // The current directory is process-wide, so Dispose puts it back before deleting the
            // folder.
            Environment.CurrentDirectory = workDirectory;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(workDirectory, true);
        }

        [Theory]
        [InlineData("大华 TMBZ_5", "1")]
        [InlineData("大华 TMBZ_6", "2")]
        [InlineData("大华 TMA_07", "3")]
        [InlineData("TM-30", "TM-30")]
        public void IpSettingsHoldTheAddressAndTheModelNumber(string model, string written)
        {
            // Each 大华 model name is expected as its number 1 to 3; any other name, such as TM-30,
            // is written as it stands.
            DaHuaScales.SaveIpSettings("192.0.2.7", model);
            Assert.Equal("192.0.2.7 " + written + Environment.NewLine,
                File.ReadAllText(Path.Combine(workDirectory, "Scales", "dhip.ini")));
        }

        [Fact]
        public void PluLineIsFixedWidthWithTheNameInGb2312()
        {
            JArray items = JArray.Parse("[{\"name\":\"香飘飘\",\"price\":\"12.345\",\"plu\":7,\"number\":123}]");
            DaHuaScales.SavePluFile(int.Parse("5"), items);
            // The fields are fixed-width: 0007 for the PLU, 00123 for the number and 001234 for
            // the price in cents, so 12.345 loses its half cent. The name follows ## and is read
            // back in GB2312.
            string expected = "1P0007A22001230012340000000008"
                + "05000000000000000000000020000000000000000000000000##香飘飘" + Environment.NewLine;
            Assert.Equal(expected, File.ReadAllText(Path.Combine(workDirectory, "Scales", "tma07.txt"),
                Encoding.GetEncoding("GB2312")));
        }
    }
}
