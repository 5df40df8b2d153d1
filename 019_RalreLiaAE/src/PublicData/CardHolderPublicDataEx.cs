/*
 * Extends CardHolderPublicData with further card holder details held as raw byte arrays. These
 * cover occupation and employer, sponsor number, passport data, education, mother's names, place
 * of birth, a signature image, iris data references, two signature blocks, and nested work and
 * home address objects. Every member is a plain field wrapper with no parsing or validation, so
 * values stay null until set, and arrays and address objects are kept by reference.
 */
using RalreLia.AE.Biometrics;
using RalreLia.AE.Utils;
using RalreLia.AE.PublicData;

namespace RalreLia.AE.PublicData
{
    public class CardHolderPublicDataEx : CardHolderPublicData
    {
        /// <summary>
        /// Occupation text comes in Arabic and English forms, plus OccupationField, which has a
        /// single form.
        /// </summary>
        private byte[] occupationArabic;

        public byte[] OccupationArabic
        {
            get { return occupationArabic; }
            set { occupationArabic = value; }
        }
        private byte[] occupationEnglish;

        public byte[] OccupationEnglish
        {
            get { return occupationEnglish; }
            set { occupationEnglish = value; }
        }
        private byte[] occupationTypeArabic;

        public byte[] OccupationTypeArabic
        {
            get { return occupationTypeArabic; }
            set { occupationTypeArabic = value; }
        }
        private byte[] occupationTypeEnglish;

        public byte[] OccupationTypeEnglish
        {
            get { return occupationTypeEnglish; }
            set { occupationTypeEnglish = value; }
        }
        private byte[] occupationField;

        public byte[] OccupationField
        {
            get { return occupationField; }
            set { occupationField = value; }
        }
        /// <summary>
        /// These company names are separate from CardHolderWorkAddress.CompanyNameArabic and
        /// CompanyNameEnglish; setting one pair does not update the other.
        /// </summary>
        private byte[] companyNameArabic;

        public byte[] CompanyNameArabic
        {
            get { return companyNameArabic; }
            set { companyNameArabic = value; }
        }
        private byte[] companyNameEnglish;

        public byte[] CompanyNameEnglish
        {
            get { return companyNameEnglish; }
            set { companyNameEnglish = value; }
        }
        /// <summary>
        /// SponsorUnifiedNumber is kept as bytes like every other field, so no numeric range
        /// applies here.
        /// </summary>
        private byte[] sponsorUnifiedNumber;

        public byte[] SponsorUnifiedNumber
        {
            get { return sponsorUnifiedNumber; }
            set { sponsorUnifiedNumber = value; }
        }
        /// <summary>
        /// The passport group holds number, type, country code with Arabic and English
        /// descriptions, and issue and expiry dates. None is checked against another, so an expiry
        /// before the issue date is stored as given.
        /// </summary>
        private byte[] passportNumber;

        public byte[] PassportNumber
        {
            get { return passportNumber; }
            set { passportNumber = value; }
        }
        private byte[] passportType;

        public byte[] PassportType
        {
            get { return passportType; }
            set { passportType = value; }
        }
        private byte[] passportCountry;

        public byte[] PassportCountry
        {
            get { return passportCountry; }
            set { passportCountry = value; }
        }
        private byte[] passportCountryDescriptionArabic;

        public byte[] PassportCountryDescriptionArabic
        {
            get { return passportCountryDescriptionArabic; }
            set { passportCountryDescriptionArabic = value; }
        }
        private byte[] passportCountryDescriptionEnglish;

        public byte[] PassportCountryDescriptionEnglish
        {
            get { return passportCountryDescriptionEnglish; }
            set { passportCountryDescriptionEnglish = value; }
        }
        /// <summary>
        /// Dates are undecoded bytes; Utils.ByteArrayToStringDate accepts exactly four bytes and
        /// returns an empty string for null or any other length.
        /// </summary>
        private byte[] passportIssueDate;

        public byte[] PassportIssueDate
        {
            get { return passportIssueDate; }
            set { passportIssueDate = value; }
        }
        private byte[] passportExpiryDate;

        public byte[] PassportExpiryDate
        {
            get { return passportExpiryDate; }
            set { passportExpiryDate = value; }
        }
        /// <summary>
        /// QualificationLevel is a code stored beside its two descriptions; the three are set
        /// separately and may disagree.
        /// </summary>
        private byte[] qualificationLevel;

        public byte[] QualificationLevel
        {
            get { return qualificationLevel; }
            set { qualificationLevel = value; }
        }
        private byte[] qualificationLevelDescriptionArabic;

        public byte[] QualificationLevelDescriptionArabic
        {
            get { return qualificationLevelDescriptionArabic; }
            set { qualificationLevelDescriptionArabic = value; }
        }
        private byte[] qualificationLevelDescriptionEnglish;

        public byte[] QualificationLevelDescriptionEnglish
        {
            get { return qualificationLevelDescriptionEnglish; }
            set { qualificationLevelDescriptionEnglish = value; }
        }
        private byte[] degreeDescriptionArabic;

        public byte[] DegreeDescriptionArabic
        {
            get { return degreeDescriptionArabic; }
            set { degreeDescriptionArabic = value; }
        }
        private byte[] degreeDescriptionEnglish;

        public byte[] DegreeDescriptionEnglish
        {
            get { return degreeDescriptionEnglish; }
            set { degreeDescriptionEnglish = value; }
        }        

        /// <summary>
        /// FieldofStudy exists beside FieldofStudyArabic and FieldofStudyEnglish as a separate
        /// third value; none of the three is derived from another.
        /// </summary>
        private byte[] fieldofStudy;

        public byte[] FieldofStudy
        {
            get { return fieldofStudy; }
            set { fieldofStudy = value; }
        }
        private byte[] fieldofStudyArabic;

        public byte[] FieldofStudyArabic
        {
            get { return fieldofStudyArabic; }
            set { fieldofStudyArabic = value; }
        }
        private byte[] fieldofStudyEnglish;

        public byte[] FieldofStudyEnglish
        {
            get { return fieldofStudyEnglish; }
            set { fieldofStudyEnglish = value; }
        }
        private byte[] placeofStudyArabic;

        public byte[] PlaceofStudyArabic
        {
            get { return placeofStudyArabic; }
            set { placeofStudyArabic = value; }
        }
        private byte[] placeofStudyEnglish;

        public byte[] PlaceofStudyEnglish
        {
            get { return placeofStudyEnglish; }
            set { placeofStudyEnglish = value; }
        }        
        /// <summary>
        /// DateofGraduation is also raw bytes, so the date helper's four-byte rule applies to it
        /// too.
        /// </summary>
        private byte[] dateofGraduation;

        public byte[] DateofGraduation
        {
            get { return dateofGraduation; }
            set { dateofGraduation = value; }
        }

        /// <summary>
        /// These mother names are this holder's own fields; ChildData keeps its own
        /// MotherFullNameArabic and MotherFullNameEnglish with no link between them.
        /// </summary>
        private byte[] motherFullNameArabic;

        public byte[] MotherFullNameArabic
        {
            get { return motherFullNameArabic; }
            set { motherFullNameArabic = value; }
        }
        private byte[] motherFullNameEnglish;

        public byte[] MotherFullNameEnglish
        {
            get { return motherFullNameEnglish; }
            set { motherFullNameEnglish = value; }
        }
               
        /// <summary>
        /// HolderSignatureImage holds image bytes with no format or size check.
        /// </summary>
        private byte[] holderSignatureImage;

        public byte[] HolderSignatureImage
        {
            get { return holderSignatureImage; }
            set { holderSignatureImage = value; }
        }
        /// <summary>
        /// CardHolderData_SF7_Signature and CardHolderData_SF8_Signature are two independent
        /// signature arrays; nothing here ties either one to particular fields or verifies it.
        /// </summary>
        private byte[] cardHolderData_SF7_Signature;

        public byte[] CardHolderData_SF7_Signature
        {
            get { return cardHolderData_SF7_Signature; }
            set { cardHolderData_SF7_Signature = value; }
        }
        /// <summary>
        /// Iris_Data_References is stored as one undivided byte array.
        /// </summary>
        private byte[] iris_Data_References;

        public byte[] Iris_Data_References
        {
            get { return iris_Data_References; }
            set { iris_Data_References = value; }
        }
        private byte[] cardHolderData_SF8_Signature;

        public byte[] CardHolderData_SF8_Signature
        {
            get { return cardHolderData_SF8_Signature; }
            set { cardHolderData_SF8_Signature = value; }
        }
        /// <summary>
        /// WorkAddress and HomeAddress are whole objects carrying their own DataSignature. They are
        /// null until assigned, so readers must check them before reading their fields.
        /// </summary>
        private CardHolderWorkAddress workAddress;

        public CardHolderWorkAddress WorkAddress
        {
            get { return workAddress; }
            set { workAddress = value; }
        }
        private CardHolderHomeAddress homeAddress;

        public CardHolderHomeAddress HomeAddress
        {
            get { return homeAddress; }
            set { homeAddress = value; }
        }
        /// <summary>
        /// PlaceOfBirthArabic and PlaceOfBirthEnglish are set separately, so one may be filled
        /// while the other stays null.
        /// </summary>
        private byte[] placeOfBirthArabic;

        public byte[] PlaceOfBirthArabic
        {
            get { return placeOfBirthArabic; }
            set { placeOfBirthArabic = value; }
        }
        private byte[] placeOfBirthEnglish;

        public byte[] PlaceOfBirthEnglish
        {
            get { return placeOfBirthEnglish; }
            set { placeOfBirthEnglish = value; }
        }
	}
}
