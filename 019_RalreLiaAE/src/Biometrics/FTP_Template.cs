/*
 * Holds a fingerprint template as raw bytes, read as consecutive 3-byte records, and builds a
 * length-prefixed block for on-card matching from it. PrepareDataForOncardMatching masks each
 * record's third byte, runs InverseY when Format is 0, sorts with OrderMinutiae, then truncates
 * and adds a 4-byte header, all changing Fingerprint in place.
 */
using RalreLia.AE.Utils;
using System;

namespace RalreLia.AE.Biometrics
{
    public class FTP_Template
    {
        private int fingerIndex;

        public int FingerIndex
        {
            get { return fingerIndex; }
            set { fingerIndex = value; }
        }
        private int format;

        public int Format
        {
            get { return format; }
            set { format = value; }
        }
        private byte[] fingerprint;

        public byte[] Fingerprint
        {
            get { return fingerprint; }
            set { fingerprint = value; }
        }
        public static FTP_Template GetInstance(string path, int format, int fingerIndex)
        {
            FTP_Template ftp = new FTP_Template();
            ftp.FingerIndex = fingerIndex;
            ftp.Format = format;
            ftp.Fingerprint = Utils.Utils.ReadAllChars(path);
            return ftp;
        }

        /// <summary>
        /// Each record's second byte becomes 255 minus itself (10 becomes 245), and Format toggles
        /// between 0 and 1; a second call restores both.
        /// </summary>
        public void InverseY()
        {

            for (int j = 0; j < Fingerprint.Length; j = j + 3)
            {
                Fingerprint[j + 1] = (byte)(255 - Fingerprint[j + 1]);
            }
            Format = (1 - Format);
        }

        public byte[] PrepareDataForOncardMatching()
        {
            // Keeps the low six bits of each third byte, so 197 becomes 5, before the sort uses
            // these values.
            for (int j = 0; j < Fingerprint.Length; j = j + 3)
            {
                Fingerprint[j + 2] = (byte)(Fingerprint[j + 2] & (63));
            }
            // Format is 1 after the inversion, so a repeated call does not invert again.
            if (format == 0)
            {
                this.InverseY();
                this.OrderMinutiae();
            }
            else
            {
                this.OrderMinutiae();
            }
            byte[] localbytes = new byte[Fingerprint.Length];
            Array.Copy(Fingerprint, localbytes, Fingerprint.Length);
            // Sorting comes first, so truncation keeps the 56 records with the smallest third
            // bytes, and the length fits the one header byte.
            if (Fingerprint.Length > 168)
            {
                Array.Resize(ref localbytes, 168);
            }

            // A 60-byte template gives a 64-byte result with byte 3 set to 60; a 300-byte template
            // gives 172 bytes with byte 3 set to 168.
            byte[] fingerPrintHeader = new byte[] { 95, 0x2e, 0x81, 0x00 };
            fingerPrintHeader[3] = (byte)localbytes.Length;

            byte[] header = fingerPrintHeader;
            byte[] fingerPrintHeaderWithData = new byte[4 + localbytes.Length];
            for (int i = 0; i < 4; i++)
            {
                fingerPrintHeaderWithData[i] = header[i];
            }
            for (int k = 0; k < localbytes.Length; k++)
            {
                fingerPrintHeaderWithData[k + 4] = localbytes[k];
            }

            return fingerPrintHeaderWithData;
        }

        /// <summary>
        /// Selection sort of whole records by ascending third byte: keys 7, 2, 5 become 2, 7, 5
        /// after the first pass and 2, 5, 7 after the second. Bytes past the last full record stay
        /// where they are.
        /// </summary>
        public void OrderMinutiae()
        {
            int num = Fingerprint.Length / 3;
            int index = -1;
            for (int i = 0; i < (num - 1); i++)
            {
                index = i;
                for (int j = i + 1; j < num; j++)
                {
                    if (Fingerprint[(index * 3) + 2] > Fingerprint[(j * 3) + 2])
                    {
                        index = j;
                    }
                }
                if (index != i)
                {
                    byte local1 = Fingerprint[i * 3];
                    byte local2 = Fingerprint[(i * 3) + 1];
                    byte local3 = Fingerprint[(i * 3) + 2];
                    Fingerprint[i * 3] = Fingerprint[index * 3];
                    Fingerprint[(i * 3) + 1] = Fingerprint[(index * 3) + 1];
                    Fingerprint[(i * 3) + 2] = Fingerprint[(index * 3) + 2];
                    Fingerprint[index * 3] = local1;
                    Fingerprint[(index * 3) + 1] = local2;
                    Fingerprint[(index * 3) + 2] = local3;
                }
                index = -1;
            }
        }
	}
}
