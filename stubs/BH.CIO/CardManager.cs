/*
 * Stand-in for the BH.CIO.Smartcard GCC ID card library (a card reader device): only the members
 * that MineVel calls. The card in the reader is a card file, whose path the environment variable
 * BH_CIO_CARD_FILE gives: one "Name=value" line per SmartcardData field, Photo in base64.
 * No file there: no card.
 */
using System;
using System.IO;
using System.Reflection;
using BH.CIO.Smartcard.Data;

namespace BH.CIO.Smartcard.Data
{
    public class SmartcardData
    {
        public string EnglishFirstName { get; set; }
        public string EnglishLastName { get; set; }
        public string EnglishFullName { get; set; }
        public string ArabicFullName { get; set; }
        public string BirthDate { get; set; }
        public string CardCountry { get; set; }
        public string CardexpiryDate { get; set; }
        public string CardIssueDate { get; set; }
        public string Gender { get; set; }
        public string IdNumber { get; set; }
        public string NationalityCode { get; set; }
        public byte[] Photo { get; set; }
    }
}

namespace BH.CIO.Smartcard.IDCardManager
{
    public class CardManager
    {
        string cardFile;

        public bool ToIncludePersonalInfo { get; set; }
        public bool ToIncludePassportInfo { get; set; }
        public bool ToIncludeEmploymentInfo { get; set; }
        public bool ToIncludeAddressInfo { get; set; }
        public bool ToIncludePhoto { get; set; }
        public bool ToIncludeSignature { get; set; }
        public bool ToIncludeBiometricSupportInfo { get; set; }

        public SmartcardData SmartcardData { get; private set; }

        public void InitializesSCReaderLibrary()
        {
            cardFile = Environment.GetEnvironmentVariable("BH_CIO_CARD_FILE");
        }

        /// <summary>Reads the card file into SmartcardData; false when no card is present.</summary>
        public bool ReadCard()
        {
            if (string.IsNullOrEmpty(cardFile) || !File.Exists(cardFile))
                return false;
            var data = new SmartcardData();
            foreach (string line in File.ReadAllLines(cardFile))
            {
                int eq = line.IndexOf('=');
                PropertyInfo field = eq > 0 ? typeof(SmartcardData).GetProperty(line.Substring(0, eq).Trim()) : null;
                if (field == null)
                    continue;
                string value = line.Substring(eq + 1).Trim();
                if (field.Name == "Photo" && !ToIncludePhoto)
                    continue;
                field.SetValue(data, field.PropertyType == typeof(byte[]) ? (object)Convert.FromBase64String(value) : value);
            }
            SmartcardData = data;
            return true;
        }
    }
}
