/*
 * Holds process-wide static state for reading an identity smart card. One class keeps the reader,
 * reader manager, card manager and the public-data and home-address objects. The other keeps every
 * read value as a static string or byte array. Neither class assigns these fields beyond their
 * initial values, so all code that fills or reads them shares one copy per process, with no
 * synchronization in these classes.
 */
using System;
using System.IO.IsolatedStorage;

using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BH.CIO.Smartcard;
using RalreLia.AE.Utils;
using RalreLia.AE.ReadersMgt;
using RalreLia.AE.Exceptions;

namespace MineVel
{
    #region Smart Card
    /// <summary>
    /// Each field here holds a single shared object for the whole process. The reader field starts
    /// null explicitly, and the others start at their type default, which is also null for these
    /// reference types.
    /// </summary>
    class SmartChipStaticVariables
    {
        public static RalreLia.AE.ReadersMgt.PCSCReader reader = null;
        public static RalreLia.AE.ReadersMgt.ReaderManagement readerMgr;
        public static RalreLia.AE.PublicData.CardHolderPublicDataEx publicDataEx;
        public static RalreLia.AE.PublicData.CardHolderHomeAddress homeAddress;
        public static BH.CIO.Smartcard.IDCardManager.CardManager cardManager;
    }
    #endregion

    class StaticDataFeilds
    {
        /// <summary>
        /// Returns the constant 1 on every call; it reads no card and touches none of the fields
        /// below.
        /// </summary>
        public static int read()
        {
            return 1;
        }

        /// <summary>
        /// Each of these fields starts null, so a reader of them cannot tell a value that was never
        /// set from one that was set to null.
        /// </summary>
        public static string firstName = null;
        public static string middleName = null;
        public static string lastName = null;
        public static string gender = null;
        public static string dateOfBirth = null;
        public static string address1 = null;
        public static string address2 = null;
        public static string city = null;
        public static string state = null;
        public static string zip = null;
        public static string issueCountry = null;
        public static string issueCountry_code2 = null;
        public static string issueCountry_fullname = null;
        public static string nationality = null;
        public static string nationality_code2 = null;
        public static string nationality_fullname = null;
        public static string documentNumber = null;
        public static string personalNumber = null;
        public static string issueDate = null;
        public static string expiryDate = null;
        public static string optionalData1 = null;
        public static string optionalData2 = null;
        public static string personalEyeColor = null;
        public static string personalHeight = null;
        public static string issuingPlace = null;
        public static string placeOfBirth = null;
        public static string countryOfBirth = null;
        /// <summary>
        /// idType and maritalStatus are the only fields with non-null defaults. They report "OC"
        /// and "Single" before any value is assigned.
        /// </summary>
        public static string idType = "OC";
        public static string errorMessage = null;
        /// <summary>
        /// The two image fields hold raw bytes rather than strings. Both start null, so reading
        /// their Length throws a NullReferenceException until they are assigned.
        /// </summary>
        public static byte[] fullImage = null;
        public static byte[] faceImage = null;
        public static string errorCode = null;

        //Added fields
        public static string cardNumber = null;
        /// <summary>
        /// Fields from here down share the same null default and process-wide lifetime as those
        /// above. Nothing here clears them, so a value stays until it is overwritten.
        /// </summary>
        public static string visaNumber = null;
        public static string arabicName = null;
        public static string mobileNumber = null;
        public static string fathersName = null;
        public static string mothersName = null;
        public static string registeredCity = null;
        public static string registeredTown = null;
        public static string fullName = null;
        public static string arabicDocumentNumber = null;
        public static string arabicNationality = null;
        public static string idCardType = null;

        /// <summary>
        /// martialStatus and maritalStatus are separate fields. A value written to one is not seen
        /// through the other, and only maritalStatus has a default.
        /// </summary>
        public static string martialStatus = null;
        public static string occupation = null;
        public static string CompanyNameArabic = null;
        public static string FieldofStudyArabic = null;
        public static string FieldofStudyEnglish = null;
        public static string PassportIssueCountryDescriptionArabic = null;
        public static string QualificationLevelDescriptionArabic = null;
        public static string CompanyNameEnglish = null;
        public static string OccupationField = null;
        public static string PassportIssueCountry = null;
        public static string PassportIssueCountryDescriptionEnglish = null;
        public static string PassportExpiryDate = null;
        public static string PassportIssueDate = null;
        public static string PassportNumber = null;
        public static string PassportType = null;
        public static string QualificationLevel = null;
        public static string QualificationLevelDescriptionEnglish = null;
        public static string ResidencyExpiryDate = null;
        public static string ResidencyNumber = null;
        public static string ResidencyType = null;
        public static string SponsorNumber = null;
        public static string SponsorType = null;
        public static string HomeAreaCode = null;
        public static string HomeAddressTypeCode = null;
        public static string HomeAreaDescriptionArabic = null;
        public static string HomeAreaDescriptionEnglish = null;
        public static string HomeCityCode = null;
        public static string HomeCityDescriptionArabic = null;
        public static string HomeCityDescriptionEnglish = null;
        public static string EmirateCode = null;
        public static string EmirateDescriptionArabic = null;
        public static string POBox = null;
        public static string HomeStreetArabic = null;
        public static string HomeStreetEnglish = null;
        public static string EmirateDescriptionEnglish = null;

        public static string spouseName = null;
        public static string maritalStatus = "Single";
    }
}
