// Stand-in for DaHua's PLU upload tool (the scale is a device and is not reached here). Started
// in the Scales folder, it reads dhip.ini ("ip model") and tma07.txt (GB2312 PLU lines written by
// DaHuaScales.SavePluFile) and writes what it would send to DhPluDownload.log there; it sends
// nothing.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace DhPluDownload
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string[] scale = File.ReadAllText("dhip.ini").Trim().Split(' ');
            using (StreamWriter log = new StreamWriter("DhPluDownload.log", false, Encoding.UTF8))
            {
                log.WriteLine("{0:yyyy-MM-dd HH:mm:ss} address {1}, model {2}", DateTime.Now, scale[0], scale[1]);
                foreach (string line in File.ReadAllLines("tma07.txt", Encoding.GetEncoding("GB2312")))
                {
                    // "1P" PLU(4) "A22" number(5) price in cents(6) ... "##" name
                    string plu = line.Substring(2, 4);
                    string number = line.Substring(9, 5);
                    decimal price = decimal.Parse(line.Substring(14, 6), CultureInfo.InvariantCulture) / 100;
                    string name = line.Substring(line.IndexOf("##", StringComparison.Ordinal) + 2);
                    log.WriteLine("PLU {0} number {1} price {2:0.00} name {3}", plu, number, price, name);
                }
            }
        }
    }
}
