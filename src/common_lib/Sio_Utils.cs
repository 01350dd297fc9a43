/*
 * Converts between SIO raw data and .NET numbers. One group handles ASCII hex-digit bytes to and
 * from binary values. The other handles lists of 16-bit words to and from Int32, UInt16, float and
 * zero-terminated text. Int32 and float values span two consecutive words: the word at index holds
 * the low 16 bits of an Int32, or bytes 0 and 1 of a float. The float and string helpers rely on
 * Converter for byte packing and zero-terminated decoding.
 */
using System;
using System.Collections.Generic;

namespace common_lib
{
    public static class Sio_Utils
    {
        // SIO RAM Rohdaten umrechnen: 
        // hexStr2Bin: iParvar.iDataArray()
        static private byte Hex2Bin(byte b)
        {
            // Expects uppercase: 'A' (0x41) becomes 10 and 'F' becomes 15, while '0'..'9' have '0'
            // subtracted.
            if (b > '9') // > 9 ?
                b = (byte)(10 + b - 0x41);
            else
                b = (byte)(b - '0');

            return b;
        }

        /// <summary>
        /// Shifts in four ASCII hex digits, most significant first: "12AB" gives 0x12AB = 4779, and
        /// "FFFF" wraps to -1 in Int16.
        /// </summary>
        public static Int16 HexStr2ShortBin(byte b1_HH, byte b2_HL, byte b3_LH, byte b4_LL)
        {
            Int16 val = (Int16)(Hex2Bin(b1_HH) << 4);
            val = (Int16)(val + Hex2Bin(b2_HL));
            val = (Int16)(val << 4);
            val = (Int16)(val + Hex2Bin(b3_LH));
            val = (Int16)(val << 4);
            val = (Int16)(val + Hex2Bin(b4_LL));
            return val;
        }

        /// <summary>
        /// Two hex digits make one byte, high nibble first, e.g. '3','C' gives 0x3C = 60.
        /// </summary>
        public static byte HexStr2ByteBin(byte b1, byte b2)
        {
            byte val = 0;
            byte val2 = Hex2Bin(b1);

            val2 = (byte)(val2 << 4);
            byte val3 = Hex2Bin(b2);

            val = (byte)(val2 + val3);

            return val;
        }

        /// <summary>
        /// Maps a nibble 0..15 to its uppercase ASCII digit, e.g. 12 gives 'C'.
        /// </summary>
        public static byte Bin2Hex(byte b)
        {
            byte b_value = 0;
            if (b > 9)
            {
                b_value = (byte)(b - 10 + 0x41);
            }
            else
            {
                b_value = (byte)(b + '0');
            }

            return b_value;
        }
        /// <summary>
        /// Writes two characters, high nibble first, into hex[0] and hex[1], so hex needs at least
        /// two elements; 0x3C gives '3','C'.
        /// </summary>
        public static void Bin2Hex8Bit(byte bin, ref Byte[] hex)
        {
            byte value;
            UInt32 val;

            val = (byte)(bin / 16);
            val &= 0xF;
            value = Bin2Hex((byte)val);
            hex[0] = value;

            val = (byte)(bin & 0xF);
            value = Bin2Hex((byte)val);
            hex[1] = value;
        }
        /// <summary>
        /// Formats the high byte, then the low byte, into hex[0..3], e.g. 0x12AB gives "12AB" and
        /// -1 gives "FFFF"; hex needs at least four elements.
        /// </summary>
        public static void Bin2Hex16Bit(Int16 bin, ref Byte[] hex)
        {
            Byte[] valbSH = new Byte[5];
            Byte[] valbSL = new Byte[5];

            UInt32 val;

            val = (UInt16)bin;
            val = (UInt32)(((val / 256)) & 0xFF);
            Bin2Hex8Bit((byte)val, ref valbSH);

            val = (UInt16)bin;
            val = (UInt32)((val & 0xFF));
            Bin2Hex8Bit((byte)val, ref valbSL);

            hex[0] = (valbSH[0]);
            hex[1] = (valbSH[1]);
            hex[2] = (valbSL[0]);
            hex[3] = (valbSL[1]);
        }
        /// <summary>
        /// For example, 0x1234 gives 0x34 here and 0x12 from HighByte.
        /// </summary>
        public static byte LowByte(UInt32 w)
        {
            return (byte)(w & 0xFFu);
        }
        public static byte HighByte(UInt32 w)
        {
            return (byte)((w / 256u) & 0xFFu);
        }
        /// <summary>
        /// Reads eight hex characters: the first four are the high 16 bits and the next four the
        /// low 16 bits of an Int32. That Int32 is converted to float by value, not reinterpreted as
        /// float bits, so "00010000" gives 65536.
        /// </summary>
        public static float HexStr2Single(ref List<byte> hex_bytes, int start_index)
        {
            Int16 bin;
            Int32 LValInt;
            Single LRtnVal;

            bin = HexStr2ShortBin(hex_bytes[start_index],
            hex_bytes[start_index + 1],
            hex_bytes[start_index + 2],
            hex_bytes[start_index + 3]);

            start_index += 4;
            LValInt = bin;
            LValInt = LValInt << 16;
            LValInt &= unchecked((Int32)0xFFFF0000);

            bin = HexStr2ShortBin(hex_bytes[start_index],
            hex_bytes[start_index + 1],
            hex_bytes[start_index + 2],
            hex_bytes[start_index + 3]);

            // The mask widens the low word as unsigned, so "0000FFFF" gives 65535 rather than -1.
            LRtnVal = LValInt + (Int32)(bin & 0xFFFF);
            return LRtnVal;
        }

        /// <summary>
        /// The word at index is the low half and index + 1 the high half, so {0x5678, 0x1234} gives
        /// 0x12345678. The mask stops a negative low word from spreading sign bits into the high
        /// half.
        /// </summary>
        public static Int32 Rohdaten2Int32(ref List<Int16> data, int index)
        {
            Int32 val;

            val = data[index] & 0xFFFF;
            val |= (Int32)((data[index + 1] << 16) & 0xFFFF0000);

            return val;
        }

        /// <summary>
        /// Reverses Rohdaten2Int32: the low word comes first, then the high word.
        /// </summary>
        public static List<Int16> Int32_2_Rohdaten(Int32 i_value)
        {
            List<Int16> values = new List<Int16>();
            Int16 iv_16;

            iv_16 = (Int16)(i_value & 0xffffL);
            values.Add(iv_16);
            iv_16 = (Int16)(((i_value & 0xffff0000L) >> 16) & 0xffffL);
            values.Add(iv_16);

            return values;
        }

        public static Int16 Rohdaten2Int16(ref List<Int16> data, int index)
        {
            return data[index];
        }
        public static Int16 Int16_2_Rohdaten(Int16 i_value)
        {
            return i_value;
        }

        /// <summary>
        /// Reinterprets the word, so -1 gives 65535; UInt16_2_Rohdaten does the reverse.
        /// </summary>
        public static UInt16 Rohdaten2UInt16(ref List<Int16> data, int index)
        {
            return (UInt16)(data[index]);
        }
        public static Int16 UInt16_2_Rohdaten(UInt16 i_value)
        {
            return (Int16)(i_value);
        }

        /// <summary>
        /// Builds the float's four bytes from two words. Bytes 0 and 1 come from the word at index
        /// and bytes 2 and 3 from index + 1, each taken from the low two bytes of that word's Int32
        /// image. This matches the order Float_2_Rohdaten produces.
        /// </summary>
        public static float Rohdaten2Float(ref List<Int16> data, int index)
        {
            byte[] lsbS = new byte[10];
            byte[] hsbS = new byte[10];
            byte[] FloatByteArray = new byte[10];

            lsbS = Converter.Int32ToByteArray(data[index + 1]);
            hsbS = Converter.Int32ToByteArray(data[index]);
            FloatByteArray[0] = (hsbS[0]);
            FloatByteArray[1] = (hsbS[1]);
            FloatByteArray[2] = (lsbS[0]);
            FloatByteArray[3] = (lsbS[1]);

            return BitConverter.ToSingle(FloatByteArray, 0);
        }

        /// <summary>
        /// Splits the float's bytes into words in the order Rohdaten2Float reads them: bytes 0 and
        /// 1 form the first entry and bytes 2 and 3 the second, with the lower-indexed byte as the
        /// low byte.
        /// </summary>
        public static List<Int16> Float_2_Rohdaten(float f_value)
        {
            List<Int16> fval = new List<Int16>();
            byte[] lsbS = new byte[10];
            byte[] hsbS = new byte[10];

            byte[] bytes = BitConverter.GetBytes(f_value);
            lsbS[0] = bytes[2];
            lsbS[1] = bytes[3];
            hsbS[0] = bytes[0];
            hsbS[1] = bytes[1];

            Int16 hsb = (Int16)Converter.ByteToInt16Bit(hsbS[0], hsbS[1]);
            Int16 lsb = (Int16)Converter.ByteToInt16Bit(lsbS[0], lsbS[1]);

            fval.Add(hsb);
            fval.Add(lsb);

            return fval;
        }

        /// <summary>
        /// Unpacks four bytes per pair of words: first the word at index + 1, high byte then low
        /// byte, then the word at index. {0x4344, 0x4142} yields "ABCD". The buffer is 100 bytes,
        /// so length must not exceed 100, and the text ends at the first zero byte.
        /// </summary>
        public static string Rohdaten2String_HSB_FIRST(ref List<Int16> data, int index, int length)
        {
            Byte[] dataRx = new Byte[100];
            for (int i = 0; i < length; i += 4)
            {
                int i_index = index + i / 2;

                dataRx[i] = (Byte)((data[i_index + 1] >> 8) & 0xff);
                dataRx[i + 1] = (Byte)((data[i_index + 1]) & 0xff);
                dataRx[i + 2] = (Byte)((data[i_index + 0] >> 8) & 0xff);
                dataRx[i + 3] = (Byte)((data[i_index + 0]) & 0xff);
            }
            return Converter.ByteArrayToString(ref dataRx, 0, length);
        }

        /// <summary>
        /// Uses the same layout, but takes the word at index first and each word's low byte first:
        /// {0x4241, 0x4443} yields "ABCD".
        /// </summary>
        public static string Rohdaten2String_LSB_FIRST(ref List<Int16> data, int index, int length)
        {
            Byte[] dataRx = new Byte[100];
            for (int i = 0; i < length; i += 4)
            {
                int i_index = index + i / 2;

                dataRx[i] = (Byte)((data[i_index + 0]) & 0xff);
                dataRx[i + 1] = (Byte)((data[i_index + 0] >> 8) & 0xff);
                dataRx[i + 2] = (Byte)((data[i_index + 1]) & 0xff);
                dataRx[i + 3] = (Byte)((data[i_index + 1] >> 8) & 0xff);
            }
            return Converter.ByteArrayToString(ref dataRx, 0, length);
        }
    }
}
