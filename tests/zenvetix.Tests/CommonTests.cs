/*
 * Checks the Common helpers against known results: settings saved and read back, the update start
 * without an updater, an EAN-13 bar pattern read back from pixels, the epoch-millisecond
 * conversion, and ping.
 */
using System;
using System.Drawing;
using System.Text;
using Common;
using Xunit;

namespace zenvetix.Tests
{
    public class CommonTests
    {
        [Fact]
        public void SetThenGetGivesTheNewValueAndAMissingKeyNull()
        {
            // A fresh key on each run, so a value saved by an earlier run cannot make the first
            // Get non-null.
            string key = "key" + Guid.NewGuid().ToString("N");
            Assert.Null(AppSettingsUtils.Get(key));
            // Two Sets cover both branches of Set: the first adds the key, the second changes it.
            AppSettingsUtils.Set(key, "2");
            Assert.Equal("2", AppSettingsUtils.Get(key));
            AppSettingsUtils.Set(key, "3");
            Assert.Equal("3", AppSettingsUtils.Get(key));
        }

        [Fact]
        public void DoUpdateIsFalseWithoutAnUpdateProgram()
        {
            // Relies on no AutoUpdate.exe lying beside the test's base directory.
            Assert.False(AutoUpdateStart.doUpdate(new string[0]));
        }

        [Fact]
        public void CodeImageHoldsTheStandardBarPattern()
        {
            // 6923450656181: start, 9 2 3 4 5 0 as L G G G L L (first digit 6), centre,
            // 6 5 6 1 8 1 in R codes, end.
            const string expected = "101"
                + "0001011" + "0011011" + "0100001" + "0011101" + "0110001" + "0001101"
                + "01010"
                + "1010000" + "1001110" + "1010000" + "1100110" + "1001000" + "1100110"
                + "101";
            // Magnify 2 makes each module two pixels wide, which is why the expected string is
            // doubled before comparing.
            EAN13 ean13 = new EAN13 { Magnify = 2, Height = 40, FontSize = 16 };
            using (Bitmap bitmap = ean13.GetCodeImage("6923450656181"))
            {
                // Row 20 lies inside the 40-pixel bars. The scan walks across the white quiet zone
                // to the first bar of the start guard.
                int y = 20;
                int left = 0;
                while (bitmap.GetPixel(left, y).R > 128)
                {
                    left++;
                }
                StringBuilder modules = new StringBuilder();
                for (int x = left; x < left + 95 * 2; x++)
                {
                    modules.Append(bitmap.GetPixel(x, y).R < 128 ? '1' : '0');
                }
                Assert.Equal(expected.Replace("0", "00").Replace("1", "11"), modules.ToString());
                // The image is taller than the bars because the digit row is drawn below them.
                Assert.True(bitmap.Height > 40);
            }
        }

        [Fact]
        public void LongDateTimeIsMillisecondsSince1970InLocalTime()
        {
            DateTime expected = new DateTime(2017, 12, 10, 3, 11, 11, 500, DateTimeKind.Utc).ToLocalTime();
            Assert.Equal(expected, DateUtils.ConvertLongDateTime(1512875471500L));
        }

        [Fact]
        public void PingAnswersForLoopbackAndNotForAnInvalidAddress()
        {
            Assert.True(NetUtils.Ping("127.0.0.1"));
            // Both an octet over 255 and null are expected to give false rather than an exception.
            Assert.False(NetUtils.Ping("999.1.1.1"));
            Assert.False(NetUtils.Ping(null));
        }
    }
}
