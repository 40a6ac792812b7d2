using System;
using System.Drawing;
using System.Text;

namespace Common
{
    /// <summary>
    /// Draws an EAN-13 barcode: start, centre and end guards, the left six digits in L or G
    /// codes as the first digit selects, the right six in R codes, the digits under the bars.
    /// </summary>
    public class EAN13
    {
        // L codes of the digits 0-9; an R code is the L code inverted, a G code the R code reversed.
        private static readonly string[] LCodes =
        {
            "0001101", "0011001", "0010011", "0111101", "0100011",
            "0110001", "0101111", "0111011", "0110111", "0001011"
        };

        // The L/G pattern of the left six digits, chosen by the first digit.
        private static readonly string[] Parities =
        {
            "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG",
            "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL"
        };

        /// <summary>Width of one module in pixels.</summary>
        public int Magnify { get; set; } = 1;

        /// <summary>Height of the bars in pixels.</summary>
        public int Height { get; set; } = 40;

        /// <summary>Size in pixels of the digits under the bars.</summary>
        public int FontSize { get; set; } = 12;

        /// <summary>
        /// The barcode of the 13 digits given, black bars on white.
        /// </summary>
        public Bitmap GetCodeImage(string code)
        {
            string modules = Encode(code);
            string text = code.Substring(0, 1) + " " + code.Substring(1, 6) + " " + code.Substring(7, 6);
            using (Font font = new Font(FontFamily.GenericSansSerif, FontSize, GraphicsUnit.Pixel))
            {
                Size textSize;
                using (Bitmap probe = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(probe))
                {
                    textSize = Size.Ceiling(g.MeasureString(text, font));
                }
                int barsWidth = modules.Length * Magnify;
                // Quiet zones of nine modules either side; wider where the digits need it.
                int width = Math.Max(barsWidth + 18 * Magnify, textSize.Width);
                int left = (width - barsWidth) / 2;

                Bitmap bitmap = new Bitmap(width, Height + textSize.Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    for (int i = 0; i < modules.Length; i++)
                    {
                        if (modules[i] == '1')
                        {
                            g.FillRectangle(Brushes.Black, left + i * Magnify, 0, Magnify, Height);
                        }
                    }
                    g.DrawString(text, font, Brushes.Black, (width - textSize.Width) / 2f, Height);
                }
                return bitmap;
            }
        }

        /// <summary>
        /// The 95 modules of the code, "1" for a bar and "0" for a space.
        /// </summary>
        private static string Encode(string code)
        {
            string parity = Parities[code[0] - '0'];
            StringBuilder modules = new StringBuilder("101");
            for (int i = 1; i <= 6; i++)
            {
                string l = LCodes[code[i] - '0'];
                modules.Append(parity[i - 1] == 'L' ? l : Reverse(Invert(l)));
            }
            modules.Append("01010");
            for (int i = 7; i <= 12; i++)
            {
                modules.Append(Invert(LCodes[code[i] - '0']));
            }
            modules.Append("101");
            return modules.ToString();
        }

        private static string Invert(string bits)
        {
            return bits.Replace('0', 'x').Replace('1', '0').Replace('x', '1');
        }

        private static string Reverse(string bits)
        {
            char[] chars = bits.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
    }
}
