/*
 * Helpers for reading binary records: splitting a buffer of tag-length-value entries, copying and
 * joining byte arrays, and turning bytes into text, hex, small integers and dates. ByteArrayToDate
 * builds on ByteArrayToStringDate, which builds on ByteToHex.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

namespace RalreLia.AE.PublicData
{
	internal class ParserUtils
	{
        private static char[] hexval = {'0','1','2','3','4','5','6','7','8',
                   '9','A','B','C','D','E','F'};

		/// <summary>
		/// Each entry is a two-byte big-endian tag, a two-byte big-endian length and that many
		/// value bytes; values whose tag equals tag are returned, or all values when tag is -1. For
		/// example, 00 01 00 02 AA BB yields one entry AA BB under tag 1.
		/// </summary>
		public static byte[][] parseTLVArray(byte[] tlv, int tag)
		{
			if (tlv == null || tlv.Length < 1)
			{
				throw new Exception("Invalid TLV");
			}
			int currentTag = 0;
			int currentLength = 0;
			List<byte[]> tlvList = new List<byte[]>();
			MemoryStream stream = null;
			try
			{
				stream = new MemoryStream(tlv);
				while (true)
				{
					currentTag = stream.ReadByte();
					currentTag <<= 8;
					currentTag += stream.ReadByte();
					// At the end ReadByte returns -1, so the tag becomes (-1 << 8) + -1 = -257 and
					// the loop stops.
					if (currentTag <= -1)
						break;
					currentLength = stream.ReadByte();
					currentLength <<= 8;
					currentLength += stream.ReadByte();
					if (currentLength <= -1)
						break;
					byte[] tlvEntry = new byte[currentLength];
					// A length running past the buffer's end leaves the rest of the entry
					// zero-filled.
					stream.Read(tlvEntry, 0, currentLength);
					if (tag != -1)
					{
						if (tag != currentTag)
						{
							continue;
						}
					}
					tlvList.Add(tlvEntry);
				}
			}
			finally 
			{
				if (stream != null)
				{
					try
					{
						stream.Close();
					}
					catch (IOException)
					{
					}
				}
			}
			byte[][] result = tlvList.ToArray();
			return result;
		}

		/// <summary>
		/// The result always has length bytes; positions beyond the end of array stay zero.
		/// </summary>
		public static byte[] copyFromArray(byte[] array, int start, int length)
		{
			byte[] result = new byte[length];
			for (int i = start, j = 0 ; i < array.Length && j < length; i++, j++)
			{
				result[j] = array[i];
			}
			return result;
		}

		public static byte[] mergeByteArrays(byte[] array1, byte[] array2)
		{
			// A null argument returns the other array itself, not a copy.
			if (array1 == null)
				return array2;
			if (array2 == null)
				return array1;

			byte[] result = new byte[array1.Length + array2.Length];
			int count = 0;
			for (int i = 0; i < array1.Length; i++)
			{
				result[count++] = array1[i];
			}
			
			for (int i = 0; i < array2.Length; i++)
			{
				result[count++] = array2[i];
			}
			return result;
		}

		public static String ByteArrayToUTF8String(byte[] buf)
		{
			try
			{
                return (System.Text.Encoding.UTF8.GetString(buf));
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static String HexBytesToIntString(byte[] buf)
		{
            if (buf == null || buf.Length == 0)
            {
                return "";
            }
            if (buf.Length == 1)
            {
                return buf[0]+"";
            }
            else
            {
                // Only the first two bytes count, big-endian: 01 2C gives 300.
                int result = 0;
                for (int i = 0; i < 2; i++)
                {
                    result = result + (buf[i] << (8 * (2 - i -1)));
                }
                return (result+"");
            }
		}

		public static String ByteArrayToHex(byte[] buf)
		{
			return ByteArrayToHex(buf, " ");
		}

		public static String ByteArrayToHex(byte[] buf, string delimiter)
		{
			if (buf == null)
				return null;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < buf.Length; i++)
			{
				sb.Append(hexval[((buf[i] >> 4) & 0xF)]);
				sb.Append(hexval[(buf[i] & 0xF)]);
				// The delimiter goes only between bytes, so 0A FF gives "0A FF" with nothing
				// trailing.
				if (delimiter != null && (i < buf.Length -1))
				{
					sb.Append(delimiter);
				}
			}
			return sb.ToString();
		}

		public static String ByteToHex(byte c)
        {
            String result = "";
            result = result + hexval[((c >> 4) & 0xF)];
            result = result + hexval[(c & 0xF)];
            return result;
        }

		public static String ByteArrayToStringDate(byte[] buf)
        {
            if (buf == null || buf.Length != 4)
            {
                return "";
            }
            else
            {
                // Each byte's two hex digits are read as decimal digits: byte 3 is the day, byte 2
                // the month, and bytes 0 and 1 the year, joined as dd/MM/yyyy.
                return ByteToHex(buf[3])+"/"+ByteToHex(buf[2])+"/"+ByteToHex(buf[0])+
                        ByteToHex(buf[1]);
            }
        }

		public static System.DateTime? ByteArrayToDate(byte[] buf)
		{
			String dt = ByteArrayToStringDate(buf);
			// A wrong-length buffer, or digits that form no valid date, yield null.
			if ((dt == null) || ("".Equals(dt)))
			{
				return null;
			}
			try
			{
				return DateTime.ParseExact(dt, "dd/MM/yyyy", CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
