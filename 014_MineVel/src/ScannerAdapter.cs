using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MineVel
{
    /// <summary>
    /// The document scanner side, beside SmartCardAdapter: scan runs IDProcessing.Read (scan, OCR
    /// of the ID card layouts and of the passport MRZ through PassportProcessing) and the getters
    /// return what it read. The deviceType arguments are not used.
    /// </summary>
    public class ScannerAdapter
    {
        IDProcessing idProcessing = new IDProcessing();
        bool log_flag;

        public ScannerAdapter(int deviceType, bool log, string log_path)
        {
            log_flag = log;
            Log.log_path = log_path;
        }

        /// <summary>True when the OCR engine loads and the configured scan source exists.</summary>
        public bool isDeviceReady(int deviceType)
        {
            try
            {
                idProcessing.loadEngine();
                return IDProcessing.engineLoader.Engine.CreateScanManager().ScanSources.Count > Config.getScannervalue();
            }
            catch (Exception e)
            {
                Log.SaveErrorFile("Scanner not ready", e, log_flag);
                return false;
            }
        }

        /// <summary>Scans and reads one document; true when a passport or an ID card was read.</summary>
        public bool scan(int deviceType)
        {
            idProcessing.loadEngine();
            idProcessing.Read(log_flag);
            Log.SaveLogFile("Scanned document type " + IDProcessing.DocType, log_flag);
            return IDProcessing.DocType == "P" || IDProcessing.DocType == "NID";
        }

        public void closeDevice(int deviceType)
        {
            idProcessing.unloadEngine();
        }

        public byte[] getFullImage() { return toJpeg(IDProcessing.FullImage); }

        public byte[] getFaceImage() { return toJpeg(IDProcessing.FaceImage); }

        static byte[] toJpeg(Image image)
        {
            if (image == null)
                return null;
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        /// <summary>The same numbers as SmartCardAdapter.getIDType.</summary>
        public int getIDType()
        {
            switch (IDProcessing.DocType)
            {
                case "P": return 1;
                case "DL": return 2;
                case "NID": return 3;
                case "V": return 4;
                case "RES": return 6;
                default: return 5;
            }
        }

        static string value(string text)
        {
            return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
        }

        public string getFirstName() { return value(IDProcessing.GivenName); }
        public string getMiddleName() { return value(IDProcessing.MiddleName); }
        public string getLastName() { return value(IDProcessing.FamilyName); }
        public string getGender() { return value(IDProcessing.gender); }
        public string getDateOfBirth() { return value(IDProcessing.DOB); }
        public string getExpiryDate() { return value(IDProcessing.ExpDate); }
        public string getIssueDate() { return null; }
        public string getDocumentNumber() { return value(IDProcessing.DocNum); }
        public string getPersonalNumber() { return null; }
        public string getAddress() { return null; }
        public string getAddress2() { return null; }
        public string getCity() { return null; }
        public string getState() { return null; }

        /// <summary>The nationality is read as a three-letter code (MRZ) or as a country name (ID
        /// card); both are looked up in the country table.</summary>
        public string getNationalityFullName() { return country(IDProcessing.Nationality, "Full_Name"); }
        public string getNationalityCode3() { return country(IDProcessing.Nationality, "ISO_3_Code"); }

        /// <summary>The issuing country, known for the ID card layouts.</summary>
        public string getCountryFullName() { return country(IDProcessing.placeOfIssue, "Full_Name"); }
        public string getCountryCharCode3() { return country(IDProcessing.placeOfIssue, "ISO_3_Code"); }
        public string getCountryCharCode2() { return country(IDProcessing.placeOfIssue, "ISO_2_Code"); }

        static string country(string codeOrName, string field)
        {
            codeOrName = value(codeOrName);
            if (codeOrName == null)
                return null;
            if (codeOrName == "KSA") codeOrName = "SAU";
            if (codeOrName == "UAE") codeOrName = "ARE";
            XElement record = XDocument.Parse(Properties.Resources.CountryCodes).Descendants("record")
                .FirstOrDefault(r => string.Equals(r.Element("ISO_3_Code").Value, codeOrName, StringComparison.OrdinalIgnoreCase)
                                  || string.Equals(r.Element("Full_Name").Value, codeOrName, StringComparison.OrdinalIgnoreCase));
            return record?.Element(field).Value;
        }
    }
}
