/*
 * Static helpers for hex text, UTF-8 conversion, 4-byte date formatting and reading whole files.
 * Hex output uses the shared uppercase digit table. Most helpers return null, or an empty string
 * for dates, on null input instead of throwing, while ReadAllChars passes file errors to the
 * caller.
 */
using System;
using System.Text;
using System.IO;
namespace RalreLia.AE.Utils
{
    public class Utils
    {
        static char[] hexval = new char[]
	{
	    '0','1','2','3','4','5','6','7',
	    '8','9','A','B','C','D','E','F'
	};

        public static string CharArrayToHex(char[] buf, string delimiter)
        {
            if (buf == null)
                return null;
            StringBuilder hexbuf = new StringBuilder();
            // Only bits 0 to 7 of each char are printed, so 'A' (0x41) gives 41 and a char of
            // 0x141 also gives 41. The delimiter goes between pairs, never after the last one.
            for (int i = 0; i < buf.Length; i++)
            {
                hexbuf.Append(hexval[(buf[i] >> 4) & 0x0F]);
                hexbuf.Append(hexval[buf[i] & 0x0F]);
                if (delimiter != null && i < (buf.Length - 1))
                    hexbuf.Append(delimiter);
            }
            return hexbuf.ToString();
        }
        public static string CharArrayToHex(byte[] buf, string delimiter)
        {
            if (buf == null)
                return null;
            StringBuilder hexbuf = new StringBuilder();
            for (int i = 0; i < buf.Length; i++)
            {
                hexbuf.Append(hexval[(buf[i] >> 4) & 0x0F]);
                hexbuf.Append(hexval[buf[i] & 0x0F]);
                if (delimiter != null && i < (buf.Length - 1))
                    hexbuf.Append(delimiter);
            }
            return hexbuf.ToString();
        }
        /// <summary>
        /// Defaults to a single space, so {0x0A, 0xFF} becomes 0A FF; a null delimiter in the
        /// two-argument form joins pairs with nothing between them.
        /// </summary>
        public static string ByteArrayToHex(byte[] buf)
        {
            return ByteArrayToHex(buf, " ");
        }

        public static string ByteArrayToHex(byte[] buf, string delimiter)
        {
            if (buf == null)
                return null;
            StringBuilder hexbuf = new StringBuilder();
            for (int i = 0; i < buf.Length; i++)
            {
                hexbuf.Append(hexval[(buf[i] >> 4) & 0x0F]);
                hexbuf.Append(hexval[buf[i] & 0x0F]);
                if (delimiter != null && i < (buf.Length - 1))
                    hexbuf.Append(delimiter);
            }
            return hexbuf.ToString();
        }

        public static string ByteArrayToUTF8String(byte[] buf)
        {
            try
            {
                string result = System.Text.Encoding.UTF8.GetString(buf);
                return result;
            }
            catch (Exception) { }
            return null;
        }
        public static byte[] StringToByteArray(string str)
        {
            try
            {
                byte[] result = System.Text.Encoding.UTF8.GetBytes(str);
                return result;
            }
            catch (Exception) { }
            return null;
        }

        public static string ByteArrayToStringDate(byte[] buf)
        {
            // Accepts exactly four bytes and prints each as two hex digits: byte 3, then byte 2,
            // then bytes 0 and 1 joined. So {0x12, 0x34, 0x56, 0x78} gives 78/56/1234.
            if (buf == null || buf.Length != 4)
                return "";
            string result = ByteToHex(buf[3]) + "/" + ByteToHex(buf[2]) + "/" + ByteToHex(buf[0]) + ByteToHex(buf[1]);
            return result;
        }

        public static string ByteToHex(byte val)
        {
            string result = "";
            result += hexval[(val >> 4) & 0x0F];
            result += hexval[val & 0x0F];
            return result;
        }

        public static byte[] HexToByteArray(string text)
        {
            if (text == null)
                return null;
            // Only spaces are stripped, so 0A FF parses to {0x0A, 0xFF}. An odd digit count
            // returns null, and an empty string gives an empty array.
            text = text.Replace(" ", "");
            char[] pairString = text.ToCharArray();
            if (pairString.Length % 2 == 1)
                return null;
            byte[] result = new byte[pairString.Length / 2];
            try
            {
                for (int i = 0, j = 0; i < pairString.Length; )
                {
                    result[j] = Convert.ToByte("" + pairString[i] + pairString[i + 1], 16);
                    i += 2;
                    j++;
                }
            }
            catch (FormatException)
            {
                return null;
            }
            return result;
        }
        //Reads all content of file into an array
        public static byte[] ReadAllChars(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
	        return bytes;
        }
    }
}
