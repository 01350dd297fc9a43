/*
 * Converts between text, numbers and raw byte buffers: it parses strings (decimal or 0x-prefixed
 * hex) into numbers, formats numbers as strings, packs values into byte arrays with BitConverter,
 * and reads typed values or zero-terminated text from received buffers. Most parse helpers go
 * through StringToDouble, so its hex branch, comma substitution and rounding also apply to
 * StringToInt32's decimal path, StringToUInt32, StringToFloat and StringToInt32List. Doubles are
 * rounded to MAX_NACHKOMMASTELLEN places in the parse path and in the buffer readers. Every member
 * is static, and the class keeps no state beyond one constant.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace common_lib
{
    public static class Converter
    {
          /// <summary>
          /// Default number of decimal places for StringToDouble when no count is given, and the
          /// rounding used by the double and single buffer readers.
          /// </summary>
          public const int MAX_NACHKOMMASTELLEN = 6;

        /// <summary>
        /// Splits length bytes from start_index into strings at each zero byte, one char per byte.
        /// Bytes after the last zero are not added, so {0x41,0x00,0x42} gives just "A", and two
        /// adjacent zeros give an empty entry.
        /// </summary>
        public static List<String> ByteArrayToStringList(byte[] b_array, int length, int start_index)
        {
            List<String> s_list = new List<String>();
            String str = "";
            for (int i = start_index; i < length + start_index; i++)
            {
                if (b_array[i] == 0)
                {
                    s_list.Add(str);
                    str = "";
                }
                else
                {
                    str += Convert.ToChar(b_array[i]).ToString();
                }
            }
            return s_list;
        }

        /// <summary>
        /// Maps one hex digit of either case to 0..15; any other character counts as 0, so it adds
        /// nothing to the value.
        /// </summary>
        private static int Hex2Dez(char hex)
        {
            int val = 0;
            if ((hex >= '0' && hex <= '9')) val = hex - '0';
            if ((hex >= 'A' && hex <= 'F')) val = hex - 'A' + 10;
            if ((hex >= 'a' && hex <= 'f')) val = hex - 'a' + 10;

            return val;
        }

        public static double StringToDouble(string str, int nachkomma = -1)
        {
            double res = 0;
            // The hex digits after the prefix are accumulated by hand, e.g. "0x1F" gives 1, then
            // 1*16+15 = 31.
            if (str.ToUpper().StartsWith("0X"))
            {
                int val = 0;
                for (int i = 2; i < str.Length; i++)
                {
                    val *= 16;
                    val += Hex2Dez(str[i]);
                }
                res = val;
            }
            else
            {
                try
                {
                    if (str != null)
                        if (str != "")
                            res = Convert.ToDouble(str.Replace('.', ','));
                }
                catch (Exception e)
                {
                    Trace.WriteLine("StringToDouble " + e.Message);
                }
            }
            // Nachkommastellen
            nachkomma = (nachkomma != -1) ? nachkomma : Converter.MAX_NACHKOMMASTELLEN;
            // Both branches are rounded, e.g. "3,14159265" gives 3.141593 with the default and
            // 3.14 with nachkomma 2.
            res = Math.Round(res, nachkomma);

            return res;
        }

        public static int StringToInt32(string str)
        {
            int res = 0;

            // Hex text goes to Convert.ToInt32 with base 16, which accepts the 0x prefix, so
            // "0xFFFFFFFF" gives -1. Other text goes through StringToDouble, and the cast
            // truncates toward zero, so "12,7" gives 12.
            if (str.ToLower().StartsWith("0x"))
            {
                res = Convert.ToInt32(str, 16);
            }
            else
            {
                res = (int)StringToDouble(str, -1);
            }

            return res;
        }


        /// <summary>
        /// Parses through StringToDouble, so hex and rounding apply, then the cast drops the
        /// fractional part.
        /// </summary>
        public static UInt32 StringToUInt32(string str)
        {
            return (UInt32)StringToDouble(str);
        }

        /// <summary>
        /// Uses the same comma substitution as StringToDouble but has no hex branch and no
        /// rounding; null, empty or unparsable text gives 0.
        /// </summary>
        public static Decimal StringToDecimal(string str)
        {
            Decimal res = 0;
            try
            {
                if (str != null)
                    if (str != "")
                        res = Convert.ToDecimal(str.Replace('.', ','));
            }
            catch (Exception)
            {
                Trace.WriteLine("StringToDecimal: Invalid Value! String : " + str);
            }

            return res;
        }

        public static string DoubleToString(double dvalue)
        {
            return dvalue.ToString();
        }

        public static string DoubleToString(double dvalue, int decimalPlaces)
        {
            // Builds a fixed-point format: decimalPlaces 2 yields "{0:F2}", and 3.14159 becomes
            // "3.14".
            string format_str = string.Format("F{0}", decimalPlaces);
            return string.Format("{0:" + format_str + "}", dvalue);
        }

        public static byte[] DoubleToByteArray(double dvalue)
        {
            return BitConverter.GetBytes(dvalue);
        }
        public static byte[] UInt8ToByteArray(UInt32 value)
        {
            // The value is cut to its low byte and widened to Int16, so the array has two bytes:
            // 0x1234 gives 0x34 plus a zero byte, in the machine's byte order.
            return BitConverter.GetBytes((Int16)((byte)value));
        }

        public static byte[] UInt16ToByteArray(UInt32 value)
        {
            return BitConverter.GetBytes((UInt16)value);
        }
        public static byte[] UInt32ToByteArray(UInt32 value)
        {
            return BitConverter.GetBytes(value);
        }

        public static byte[] Int32ToByteArray(Int32 value)
        {
            return BitConverter.GetBytes(value);
        }

        public static byte[] FloatToByteArray(float value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Wandlung von String nach Byte[] in ISO-8859-1
        /// </summary>
        /// <param name="s">String</param>
        /// <returns>Byte[]</returns>
        public static byte[] StringToByteArray(String s)
        {
            return System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(s);
        }

        public static int ByteToInt16Bit(byte b_lsb, byte b_hsb = 0)
        {
            // Joins two bytes into 0..65535, e.g. lsb 0x34 and hsb 0x12 give 0x1234 = 4660; with
            // hsb omitted the byte is returned unchanged.
            return b_hsb * 256 + b_lsb;
        }

        /// <summary>
        /// Reverses ByteToInt16Bit: 0x1234 yields lsb 0x34 and hsb 0x12.
        /// </summary>
        public static void UInt16ToByte(UInt16 value, out byte lsb, out byte hsb)
        {
            lsb = (byte)(value & 0xFF);
            hsb = (byte)((value / 256) & 0xFF);
        }
        //************** Bytearray 2 String ******
        public static string ByteArrayToString(ref byte[] rx_bytes, int start_index, int data_count)
        {
            String str = "";
            // Stops at the first zero byte, at start_index + data_count, or at the array end,
            // whichever comes first; a count reaching past the end just ends the text there.
            for (int i = start_index; i < (start_index + data_count) && i < rx_bytes.Length; i++)
            {
                if (rx_bytes[i] == 0)
                {
                    break;
                }
                str += Convert.ToChar(rx_bytes[i]).ToString();
            }
            return str;
        }

        /// <summary>
        /// The ByteArrayto...String readers decode a value at start_index with BitConverter, in the
        /// machine's byte order, and return its text.
        /// </summary>
        public static string ByteArraytoInt32String(ref byte[] rx_bytes, int start_index)
        {
            return BitConverter.ToInt32(rx_bytes, start_index).ToString();
        }

        public static string ByteArraytoUInt32String(ref byte[] rx_bytes, int start_index)
        {
            return BitConverter.ToUInt32(rx_bytes, start_index).ToString();
        }
        public static string ByteArraytoInt16String(ref byte[] rx_bytes, int start_index)
        {
            return BitConverter.ToInt16(rx_bytes, start_index).ToString();
        }

        public static string ByteArraytoUInt16String(ref byte[] rx_bytes, int start_index)
        {
            return BitConverter.ToUInt16(rx_bytes, start_index).ToString();
        }

        public static string ByteArraytoUInt8String(ref byte[] rx_bytes, int start_index)
        {
            // Reads two bytes and keeps the low eight bits of that 16-bit value, so start_index +
            // 1 must still be inside the array.
            return (BitConverter.ToUInt16(rx_bytes, start_index) & 0xFF).ToString();
        }

        public static string ByteArraytoUInt16FlagsString(ref byte[] rx_bytes, int start_index)
        {
            String str = "";
            int val = BitConverter.ToUInt16(rx_bytes, start_index);
            // Emits bit 15 first, giving 16 characters, e.g. 5 becomes "0000000000000101".
            for (int i = 15; i >= 0; i--)
            {
                char c = ((1 << i) & val) > 0 ? '1' : '0';
                str += c.ToString();
            }
            return str;
        }

        public static string ByteArraytoInt8String(ref byte[] rx_bytes, int start_index)
        {
            // Reinterprets one byte as signed, so 0xFF gives "-1".
            return ((sbyte)rx_bytes[start_index]).ToString();
        }

        public static string ByteArraytoDoubleString(ref byte[] rx_bytes, int start_index)
        {
            double d = BitConverter.ToDouble(rx_bytes, start_index);
            d = Math.Round(d, MAX_NACHKOMMASTELLEN);
            return d.ToString();
        }

        public static string ByteArraytoSingleString(ref byte[] rx_bytes, int start_index)
        {
            // The single is widened to double and rounded, which hides widening digits, so 0.1f
            // prints as 0.1 instead of 0.100000001490116.
            double d = BitConverter.ToSingle(rx_bytes, start_index);
            d = Math.Round(d, MAX_NACHKOMMASTELLEN);
            return d.ToString();
        }

        public static string ByteArraytoDoubleArrayString(ref byte[] rx_bytes, int start_index, int data_count)
        {
            string content = "";
            // Walks the range in 16-byte steps, reading a value double and then a max double, and
            // appends "value;max;" for each pair. Every step reads a full 16 bytes, so data_count
            // is expected to be a multiple of 16.
            for (int i = start_index; i < (start_index + data_count); i += 16)
            {
                double d_value = BitConverter.ToDouble(rx_bytes, i);
                double d_max = BitConverter.ToDouble(rx_bytes, i + 8);

                d_value = Math.Round(d_value, MAX_NACHKOMMASTELLEN);
                d_max = Math.Round(d_max, MAX_NACHKOMMASTELLEN);

                content = content + Convert.ToString(d_value) + ";" + Convert.ToString(d_max) + ";";
            }
            return content;
        }

        //********************************
        public static string FirstWordOfString(string str)
        {
            // Returns the text before the first space, e.g. "COM3 ready" gives "COM3". Null, a
            // string without spaces, or one starting with a space is returned unchanged.
            string s = str;

            if (str != null)
            {
                int len = str.IndexOf(' ');
                if ((len > 0) && (str.Length > 0))
                {
                    s = str.Substring(0, len);
                }
            }
            return s;
        }
        /// <summary>
        /// Keeps only printable ASCII (space to '~') and chars 160..255, dropping control
        /// characters and 127..159.
        /// </summary>
        public static string ChrSetDevice2PC(string device_string)
        {
            String gui_string = "";
            string ss = device_string;
            for (int i = 0; i < ss.Length; i++)
            {
                char c = ss[i];
                if ((c >= ' ') && (c <= '~'))
                    gui_string += c.ToString();
                if ((c >= (char)160) && (c <= (char)255)) // MASTER50 ASCII (latin-1) basic
                    gui_string += c.ToString();
            }
            return gui_string;
        }

        /// <summary>
        /// Applies the same filter as ChrSetDevice2PC, so both directions give the same result.
        /// </summary>
        public static string ChrSetPC2Device(string pc_string)
        {
            String device_string = "";
            string ss = pc_string;
            for (int i = 0; i < ss.Length; i++)
            {
                char c = ss[i];
                if ((c >= ' ') && (c <= '~'))
                    device_string += c.ToString();
                if ((c >= (char)160) && (c <= (char)255))
                    device_string += c.ToString();
            }

            return device_string;
        }

        public static Double PointsToPixels(Double points)
        {  // Font size
            double pixels_per_inch = 96; // 96 pixels/inch.
            double points_per_inch = 72; // 72 points/inch.

            // 96/72 = 4/3 pixels per point, so 12 points give 16 pixels.
            Double dbl_pixel = points * (pixels_per_inch / points_per_inch);

            return dbl_pixel;
        }
        public static String DateToSQLDate(DateTime date)
        {
            // Eight digits with no separators: the year padded to four digits, month and day to
            // two.
            String sql_date = string.Format("{0:D4}{1:D2}{2:D2}", date.Year, date.Month, date.Day);
            return sql_date;
        }


        public static List<int> StringToInt32List(string src, char separator)
        {
            List<int> dest = new List<int>();
            // Each piece goes through StringToInt32, so "0x10;5;" split on ';' gives 16, 5 and 0,
            // because an empty piece parses to 0.
            string[] ss = src.Split(separator);
            foreach (string s in ss)
            {
                dest.Add(StringToInt32(s));
            }

            return dest;
        }
        public static List<string> StringToStringList(string src, char separator)
        {
            List<string> dest = new List<string>();
            // Empty pieces are kept, so "a,,b" gives three entries.
            string[] ss = src.Split(separator);
            foreach (string s in ss)
            {
                dest.Add(s);
            }

            return dest;
        }

        public static float StringToFloat(string src)
        {
            Double dval = StringToDouble(src);
            // Clamps to the float range before the cast, so a huge double gives float.MaxValue or
            // float.MinValue instead of infinity.
            dval = (dval < float.MinValue) ? float.MinValue : dval;
            dval = (dval > float.MaxValue) ? float.MaxValue : dval;

            return (float)dval;
        }

        public static String FloatToString(float fval, int nachkomma = -1)
        {
            Double dval = fval;
            // A negative nachkomma skips rounding; Math.Round only accepts 0..15 digits.
            if (nachkomma >= 0)
            {
                dval = Math.Round(fval, nachkomma);
            }
            return dval.ToString();
        }

        // Split String immer in dest1 und dest2
        public static void SplitString(string src, char separator, out string dest1, out string dest2)
        {
            dest1 = "";
            dest2 = "";
            // An empty src leaves both outputs empty.
            if (src.Length > 0)
            {
                string[] ss = src.Split(separator);
                try { dest1 = ss[0]; }
                catch (Exception) { }
                // Only the first two pieces are used, so "a;b;c" gives "a" and "b"; with no
                // separator in src, the second part defaults to "01".
                if (ss.Length > 1)
                    dest2 = ss[1];
                else
                    dest2 = "01";
            }
        }
        /// <summary>
        /// Int 2 Double und mit gewünschter Anzahl an Nachkommastellen './'
        /// </summary>
        /// <param name="ival"></param>
        /// <param name="nk"></param>
        /// <returns></returns>
        public static string Int2DoubleString_Formatiert(int ival, int nk)
        {
            string str = "0";
            Double dval = ival;
            Double pot = 1;
            // Treats ival as fixed-point with nk decimals: 12345 with nk 2 gives pot 100, then
            // 123.45 and "123.45" with the culture's separator. A negative nk prints ival
            // unscaled.
            if (nk >= 0)
            {
                for (int i = 0; i < nk; i++)
                    pot = pot * 10;
                dval = ival / pot;
                dval = Math.Round(dval, nk);
                str = string.Format(string.Format("{{0:F{0}}}", nk), dval);
            }
            else
            {
                str = Converter.DoubleToString(dval);
            }
            return str;
        }
        public static void SplitInt32_2_Int16(int src, out UInt16 dest_l, out UInt16 dest_h)
        {
            dest_l = 0;
            dest_h = 0;
            // Takes the low and high 16 bits, e.g. 0x12345678 gives 0x5678 and 0x1234, and -1
            // gives 0xFFFF in both.
            dest_l = (UInt16)(src & 0xffff);
            dest_h = (UInt16)((src >> 16) & 0xffff);
        }

    }

}
