/*
 * Prepares files for a scale download tool and starts it, all under .\Scales relative to the
 * current working directory. SaveIpSettings writes dhip.ini as one line holding the ip value and a
 * model code. SavePluFile writes tma07.txt in GB2312, one fixed-width line per item. Both files
 * are overwritten on every call. StartDownload launches DhPluDownload.exe from that folder.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace zenvetix
{
    public static class DaHuaScales
    {
        public static void SaveIpSettings(string ip, string model)
        {
            using (StreamWriter fs = new StreamWriter(@".\Scales\dhip.ini", false))
            {
                // The three listed model names become "1", "2" and "3". Any other value is written
                // unchanged.
                if (model == "大华 TMBZ_5")
                {
                    model = "1";
                }
                else if (model == "大华 TMBZ_6")
                {
                    model = "2";
                }
                else if (model == "大华 TMA_07")
                {
                    model = "3";
                }
                fs.Write(ip + " " + model + fs.NewLine);
            }
        }

        public static void SavePluFile(int code, JArray items)
        {
            // Placeholders: {0} is the PLU padded to 4 digits, {1} the number to 5, {2} the price
            // in cents to 6, {3} the code to 2, and {4} the name after "##".
            var format = "1P{0}A22{1}{2}0000000008{3}000000000000000000000020000000000000000000000000##{4}";
            using (StreamWriter fs = new StreamWriter(@".\Scales\tma07.txt", false, Encoding.GetEncoding("GB2312")))
            {
                //写入PLU商品数据
                foreach (JObject item in items)
                {
                    var name = (string)item["name"];
                    // The price is converted to cents and any fraction is truncated: "12.5" gives
                    // 1250 ("001250"), and 12.345 gives 1234.
                    var price = (int)(decimal.Parse(item["price"].ToString()) * 100);
                    var plu = int.Parse(item["plu"].ToString());
                    var number = int.Parse(item["number"].ToString());
                    // The "D" formats pad with zeros but never shorten, so a PLU of 12345 stays 5
                    // digits and shifts every later field.
                    var pluLine = String.Format(format, plu.ToString("D4"), number.ToString("D5"), price.ToString("D6"), code.ToString("D2"), name);
                    fs.WriteLine(pluLine);
                }
            }
        }

        public static void StartDownload()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "DhPluDownload.exe";
            startInfo.WorkingDirectory = @".\Scales";
            // Returns without waiting for the tool to finish.
            Process.Start(startInfo);
        }
    }

    
}
