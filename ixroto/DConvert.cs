/*
 * Converts angles in degrees to and from a single byte on a 0–255 scale, and turns non-ASCII
 * characters into HTML numeric references.
 */
using System.Linq;
using System.Text;

namespace ixroto
{
    public static class DConvert
    {
        public static byte Angle(int angle)
        {
            // The cast truncates: 90 degrees gives 63.75, stored as 63.
            double temp = 1.0 * angle / 360 * 255;
            return (byte)temp;
        }

        public static int Angle(byte ba)
        {
            // Round trips lose precision: 63 maps back to 88.94, returned as 88.
            double temp = 1.0 * ba / 255 * 360;
            return (int)temp;
        }

        public static string HTMLEncodeSpecialChars(string text)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char c in text)
            {
                // Each char above 127 becomes its decimal code point, such as "&#233;".
                if (c > 127)
                    sb.Append(string.Format("&#{0};", (int)c));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

    }
}
