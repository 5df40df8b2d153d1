/*
 * Extracts two fingerprint templates, a signature, the signed data, the card number and the
 * national ID from one fingerprint file read off the card. The layout is walked by fixed offsets
 * that assume one-byte lengths; each length field found in its two-byte (0x82) form pushes every
 * later offset one byte further. Parsing runs strictly in order: first template, second template,
 * signature and signed data, card number, national ID. Any bounds failure returns early, leaving
 * the values not yet reached unset. Results are read back through the get methods after parse.
 */
using System;
using System.Text;

namespace RalreLia.AE.Biometrics
{
    /// <summary>
    /// Parse Biometrics from card data
    /// </summary>
    public class FingerprintsParser
    {
        private FTP_Template firstTemplate;
        private FTP_Template secondTemplate;
        private byte[] signature;
        private byte[] signedData;
        private string nationalId;
        private string cardNumber;

        /// <summary>
        /// True when the range from start up to start + length lies inside data. It is written as
        /// length &lt;= data.Length - start so that a huge length cannot overflow start + length.
        /// Example: with 100 bytes, start 90 and length 10 pass, while length 11 fails.
        /// </summary>
        private static bool IsWithin(byte[] data, int start, int length)
        {
            return start >= 0 && length >= 0 && start <= data.Length && length <= data.Length - start;
        }

        private void parseFingerprints(byte[] results)
        {
            // Base offsets for the layout where every length is short; the blocks below adjust
            // them.
            int indexToFinger1Length = 95;
            int finger1StartIndex = 96;
            int finger1Length = 0;
            int finger2StartIndex = 4;
            int indexToTotalLen = 7;
            int indexToCardExpDate = 52;
            int indexToCardSerialNumber = 55;
            int indexToPersonalNumberLen = 91;
            int indexToFinger1LenLen = 98;
            int nextTagStartIndex = 2;
            int finger1IndexId = 0;
            int finger2IndexId = 0;
            int finger2Length = 0;
            int finger2DataStartIndex = 0;
            int finger2DataLength = 0;
            int signatureLen = 0;
            int currentTagStartIndex = 0;
            // The guard requires at least 97 bytes, enough for every header byte read before the
            // next bounds check; the highest of these is indexToPersonalNumberLen, at most 95.
            if (results == null || results.Length <= indexToPersonalNumberLen + 5)
                return;
            // Each 0x82 at a length position means a two-byte length, so every offset after that
            // position moves by one. The checks cascade, because each one reads at an index
            // already shifted by the earlier ones. Example: 0x82 at index 1 and again at the
            // shifted total-length index 8 puts finger1StartIndex at 98.
            if (results[1] == 0x82)
            {
                finger1StartIndex++;
                indexToFinger1Length++;
                indexToTotalLen++;
                indexToCardExpDate++;
                indexToCardSerialNumber++;
                indexToPersonalNumberLen++;
                indexToFinger1LenLen++;
            }
            if (results[indexToTotalLen] == 0x82)
            {
                finger1StartIndex++;
                indexToFinger1Length++;
                indexToCardExpDate++;
                indexToCardSerialNumber++;
                indexToPersonalNumberLen++;
                indexToFinger1LenLen++;
            }

            if (results[indexToCardExpDate] == 0x82)
            {
                finger1StartIndex++;
                indexToFinger1Length++;
                indexToCardSerialNumber++;
                indexToPersonalNumberLen++;
                indexToFinger1LenLen++;
            }

            if (results[indexToCardSerialNumber] == 0x82)
            {
                finger1StartIndex++;
                indexToFinger1Length++;
                indexToPersonalNumberLen++;
                indexToFinger1LenLen++;
            }

            if (results[indexToPersonalNumberLen] == 0x82)
            {
                finger1StartIndex++;
                indexToFinger1Length++;
                indexToFinger1LenLen++;
            }
            if (finger1StartIndex + 28 >= results.Length) //length required to parse
                return;

            // This byte acts as a template count: above 0 the first template is parsed, and above
            // 1 the second as well.
            if (results[indexToFinger1Length] > 0)
            {
                // Length of the first block. 0x82 gives a big-endian two-byte length (82 01 2C
                // gives 300) and moves the start 5 bytes on; 0x81 gives a one-byte length and
                // moves it 4 bytes on. Any other byte leaves the length 0 and the start unchanged.
                if (results[indexToFinger1LenLen] == 0x82)
                {
                    finger1Length = results[indexToFinger1LenLen + 1] * 0x100 + results[indexToFinger1LenLen + 2];
                    finger1StartIndex = finger1StartIndex + 5;
                }
                else if (results[indexToFinger1LenLen] == 0x81)
                {
                    finger1Length = results[indexToFinger1LenLen + 1];
                    finger1StartIndex = finger1StartIndex + 4;
                }

                if (finger1StartIndex + 28 >= results.Length)
                    return;

                // fill finger1IndexId
                finger1IndexId = results[finger1StartIndex + 15];

                // extract finger1
                int startIndex = finger1StartIndex + 28;
                // The finger index was taken 15 bytes into the block. The template's own length
                // sits just before startIndex (block start + 28). If the byte two before
                // startIndex is 0x82, the length is two bytes at startIndex - 1 and startIndex,
                // and the data starts one byte later. If it is 0x81, the length is one byte at
                // startIndex - 1. Otherwise the length stays 0 and an empty template is stored.
                int fileLen = 0;
                //EF is 6E 81 00
                if (results[startIndex - 2] == 0x82)//82
                {
                    fileLen = results[startIndex - 1] * 0x100 + results[startIndex];
                    startIndex++;
                }
                else if (results[startIndex - 2] == 0x81)// 81
                {
                    fileLen = results[startIndex - 1];
                }
                // Stops without a first template when the stated length runs past the buffer.
                if (!IsWithin(results, startIndex, fileLen))
                    return;
                byte[] finger1 = new byte[fileLen];
                Array.Copy(results, startIndex, finger1, 0, fileLen);
                firstTemplate = new FTP_Template();
                firstTemplate.FingerIndex = finger1IndexId;
                firstTemplate.Format = 1; //ISO
                firstTemplate.Fingerprint = finger1;
                finger2DataStartIndex = startIndex;
                finger2DataLength = fileLen;
            }

            // finger2StartIndex still holds its initial 4 here, so parsing continues only while
            // the buffer is longer than finger1Length + 32.
            if (finger2StartIndex + finger1Length + 28 >= results.Length)
                return;
            if (results[indexToFinger1Length] > 1)
            {
                // The second block begins right after the first block's content. nextTagStartIndex
                // points two bytes in, at its length form byte, and finger2StartIndex is set back
                // to the block start before the same 5-or-4 adjustment used for the first block.
                nextTagStartIndex = finger1StartIndex + finger1Length + 2;
                if (nextTagStartIndex + 2 >= results.Length)
                    return;
                finger2StartIndex = nextTagStartIndex - 2;
                if (results[nextTagStartIndex] == 0x82)
                {
                    finger2Length = results[nextTagStartIndex + 1] * 0x100 + results[nextTagStartIndex + 2];
                    finger2StartIndex = finger2StartIndex + 5;
                }
                else if (results[nextTagStartIndex] == 0x81)
                {
                    finger2Length = results[nextTagStartIndex + 1];
                    finger2StartIndex = finger2StartIndex + 4;
                }

                if (finger2StartIndex + 28 >= results.Length)
                    return;

                // fill finger2IndexId
                finger2IndexId = results[finger2StartIndex + 15];

                // extract finger2
                finger2DataStartIndex = finger2StartIndex + 28;
                // From here the second template is located and bounds-checked exactly like the
                // first.
                finger2DataLength = 0;
                //EF is 6E 81 00
                if (results[finger2DataStartIndex - 2] == 0x82)
                {
                    finger2DataLength = results[finger2DataStartIndex - 1] * 0x100 + results[finger2DataStartIndex];
                    finger2DataStartIndex++;
                }
                else if (results[finger2DataStartIndex - 2] == 0x81)
                {
                    finger2DataLength = results[finger2DataStartIndex - 1];
                }
                if (!IsWithin(results, finger2DataStartIndex, finger2DataLength))
                    return;
                byte[] finger2 = new byte[finger2DataLength];
                Array.Copy(results, finger2DataStartIndex, finger2, 0, finger2DataLength);
                secondTemplate = new FTP_Template();
                secondTemplate.FingerIndex = finger2IndexId;
                secondTemplate.Format = 1; //ISO
                secondTemplate.Fingerprint = finger2;
            }

            // fill SignedData
            currentTagStartIndex = finger2DataStartIndex + finger2DataLength;

            // The signature tag is expected right after the last template's data. With tag 0x9E,
            // the length form follows: 0x82 gives a two-byte length with the data one byte later,
            // and 0x81 gives a one-byte length. Without 0x9E the signature is empty.
            nextTagStartIndex = currentTagStartIndex + 2;
            signatureLen = 0;
            if (currentTagStartIndex >= results.Length)
                return;
            if (results[nextTagStartIndex - 2] == 0x9E)
            {
                nextTagStartIndex++;
                if (nextTagStartIndex >= results.Length)
                    return;
                if (results[nextTagStartIndex - 2] == 0x82)
                {
                    signatureLen = results[nextTagStartIndex - 1] * 0x100 + results[nextTagStartIndex];
                    nextTagStartIndex++;
                }
                else if (results[nextTagStartIndex - 2] == 0x81)
                {
                    signatureLen = results[nextTagStartIndex - 1];
                }
            }
            if (!IsWithin(results, nextTagStartIndex, signatureLen))
                return;
            signature = new byte[signatureLen];
            Array.Copy(results, nextTagStartIndex, signature, 0, signatureLen);
            // Signed data runs from one byte before indexToCardSerialNumber up to the signature
            // tag, not including it. Example: indexToCardSerialNumber 55 and the tag at 600 give
            // 546 bytes starting at index 54; a negative span is clamped to 0.
            int signedLen = currentTagStartIndex - (indexToCardSerialNumber - 1);
            if (signedLen < 0) signedLen = 0;
            signedData = new byte[signedLen];
            Array.Copy(results, indexToCardSerialNumber - 1, signedData, 0, signedLen);
            // end of fill SignedData

            int ber_tag_start = indexToCardSerialNumber + 2;
            // The card number block is looked for two bytes after indexToCardSerialNumber, one
            // more when that length is in 0x82 form. Its first byte must be 0x66 and the byte two
            // further on 0x53, with a one-byte length right after; the data is read as ASCII.
            int ber_len_index = 0;
            int ber_tag_return_len = 0;
            if (results[indexToCardSerialNumber] == 0x82)
            {
                ber_tag_start = ber_tag_start + 1;
            }

            if ((results[ber_tag_start] == 0x66) && (results[ber_tag_start + 2] == 0x53))
            {
                ber_len_index = ber_tag_start + 3;
                ber_tag_return_len = results[ber_len_index];
                if (!IsWithin(results, ber_len_index + 1, ber_tag_return_len))
                    return;
                byte[] ber = new byte[ber_tag_return_len];
                Array.Copy(results, ber_len_index + 1, ber, 0, ber_tag_return_len);
                cardNumber = System.Text.ASCIIEncoding.ASCII.GetString(ber);
            }

            // The national ID block follows the card number data directly, with tag 0x65, 0x53 two
            // bytes on, and a one-byte length; it is read as ASCII. A failed bounds check here
            // leaves only the national ID unset.
            int start_ber_nid = ber_len_index + ber_tag_return_len + 1;
            int ber_nid_tag_return_len = 0;
            if (start_ber_nid + 3 < results.Length && (results[start_ber_nid] == 0x65) && (results[start_ber_nid + 2] == 0x53))
            {
                ber_nid_tag_return_len = results[start_ber_nid + 3];
                if (!IsWithin(results, start_ber_nid + 4, ber_nid_tag_return_len))
                    return;
                byte[] ber = new byte[ber_nid_tag_return_len];
                Array.Copy(results, start_ber_nid + 4, ber, 0, ber_nid_tag_return_len);
                nationalId = System.Text.ASCIIEncoding.ASCII.GetString(ber);
            }
        }

        /// <summary>
        /// parse signature and signed data with fingerprint templates
        /// </summary>
        /// <param name="fingerprintsBinaryData">full output from CardFacade.ReadBinary FingerPrint</param>
        public void parse( byte[] fingerprintsBinaryData)
        {
            // Fills the fields from one buffer; a null or too short buffer returns quietly and
            // leaves every field unchanged.
            parseFingerprints(fingerprintsBinaryData);
        }
        /// <summary>
        /// from card signature
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] getSignature()
        {
            // Returns the array held by the parser; it is null until a parse gets through the
            // signature bounds check.
            return signature;
        }
        /// <summary>
        /// from card signed data
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] getSignedData()
        {
            return signedData;
        }
        /// <summary>
        /// from card first fp template
        /// </summary>
        /// <returns>FTP_Template</returns>
        public FTP_Template getFirstTemplate()
        {
            // Null when the count byte is 0 or the first template's bounds check fails.
            return firstTemplate;
        }
        /// <summary>
        /// from card second fp template
        /// </summary>
        /// <returns>FTP_Template</returns>
        public FTP_Template getSecondTemplate()
        {
            return secondTemplate;
        }
        /// <summary>
        /// from card national ID.
        /// </summary>
        /// <returns></returns>
        public string getNationalId()
        {
            return nationalId;
        }

        /// <summary>
        /// from card card number.
        /// </summary>
        /// <returns></returns>
        public string getCardNumber()
        {
            return cardNumber;
        }
    }
}
