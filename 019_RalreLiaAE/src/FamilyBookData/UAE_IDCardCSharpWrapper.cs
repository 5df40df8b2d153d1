/*
 * Holds identity-card and family-book data as raw bytes: a public mutable class for a family
 * head's record, plus internal structs for card-holder, address, family-book, fingerprint and
 * access-condition data. The public class and WrappedFamilyHeadData list the same 24 items in the
 * same order, so code that copies one into the other can pair fields by position. The structs have
 * only fields and no methods. The address structs sit by value inside WrappedCardHolderPublicData,
 * while the family-book members are reached through IntPtr slots. Nothing here decodes bytes, so
 * text encoding and date formats are left to the code that fills or reads these fields.
 */
using System;

namespace RalreLia.AE.FamilyBookData
{
    /// <summary>
    /// Public counterpart of WrappedFamilyHeadData with one property per field, each a byte array;
    /// it does no checking, so any field may be null or empty unless whoever fills it sets a value.
    /// </summary>
    public class FamilyHeadData
    {
        /// <summary>
        /// Each backing field keeps whatever array reference the setter received; no copy is made,
        /// so a caller that changes the array afterwards changes the stored record too.
        /// </summary>
        private byte[] familyHeadIDN;
        private byte[] familyID;
        private byte[] emirateNameArabic;
        private byte[] emirateNameEnglish;
        private byte[] firstNameArabic;
        private byte[] firstNameEnglish;
        private byte[] fatherNameArabic;
        private byte[] fatherNameEnglish;
        private byte[] grandFatherNameArabic;
        private byte[] grandFatherNameEnglish;
        private byte[] tribeArabic;
        private byte[] tribeEnglish;
        private byte[] clanArabic;
        private byte[] clanEnglish;
        private byte[] nationalityCode;
        private byte[] nationalityArabic;
        private byte[] nationalityEnglish;
        private byte[] sex;
        private byte[] dateOfBirth;
        private byte[] placeOfBirthArabic;
        private byte[] placeOfBirthEnglish;
        private byte[] motherFullNameArabic;
        private byte[] motherFullNameEnglish;
        /// <summary>
        /// Stored as bytes like the other fields; no code in this class checks it against the other
        /// values.
        /// </summary>
        private byte[] dataSignature;

        /// <summary>
        /// All properties follow this pattern: the getter returns the stored array itself, so
        /// callers share it, and the setter accepts null.
        /// </summary>
        public byte[] FamilyHeadIDN
        {
            get { return familyHeadIDN; }
            set { familyHeadIDN = value; }
        }

        public byte[] FamilyID
        {
            get { return familyID; }
            set { familyID = value; }
        }

        public byte[] EmirateNameArabic
        {
            get { return emirateNameArabic; }
            set { emirateNameArabic = value; }
        }

        public byte[] EmirateNameEnglish
        {
            get { return emirateNameEnglish; }
            set { emirateNameEnglish = value; }
        }


        public byte[] FirstNameArabic
        {
            get { return firstNameArabic; }
            set { firstNameArabic = value; }
        }

        public byte[] FirstNameEnglish
        {
            get { return firstNameEnglish; }
            set { firstNameEnglish = value; }
        }

        public byte[] FatherNameArabic
        {
            get { return fatherNameArabic; }
            set { fatherNameArabic = value; }
        }

        public byte[] FatherNameEnglish
        {
            get { return fatherNameEnglish; }
            set { fatherNameEnglish = value; }
        }

        public byte[] GrandFatherNameArabic
        {
            get { return grandFatherNameArabic; }
            set { grandFatherNameArabic = value; }
        }

        public byte[] GrandFatherNameEnglish
        {
            get { return grandFatherNameEnglish; }
            set { grandFatherNameEnglish = value; }
        }

        public byte[] TribeArabic
        {
            get { return tribeArabic; }
            set { tribeArabic = value; }
        }

        public byte[] TribeEnglish
        {
            get { return tribeEnglish; }
            set { tribeEnglish = value; }
        }

        public byte[] ClanArabic
        {
            get { return clanArabic; }
            set { clanArabic = value; }
        }

        public byte[] ClanEnglish
        {
            get { return clanEnglish; }
            set { clanEnglish = value; }
        }

        public byte[] NationalityCode
        {
            get { return nationalityCode; }
            set { nationalityCode = value; }
        }

        public byte[] NationalityArabic
        {
            get { return nationalityArabic; }
            set { nationalityArabic = value; }
        }

        public byte[] NationalityEnglish
        {
            get { return nationalityEnglish; }
            set { nationalityEnglish = value; }
        }

        public byte[] Sex
        {
            get { return sex; }
            set { sex = value; }
        }

        public byte[] DateOfBirth
        {
            get { return dateOfBirth; }
            set { dateOfBirth = value; }
        }

        public byte[] PlaceOfBirthArabic
        {
            get { return placeOfBirthArabic; }
            set { placeOfBirthArabic = value; }
        }

        public byte[] PlaceOfBirthEnglish
        {
            get { return placeOfBirthEnglish; }
            set { placeOfBirthEnglish = value; }
        }

        public byte[] MotherFullNameArabic
        {
            get { return motherFullNameArabic; }
            set { motherFullNameArabic = value; }
        }

        public byte[] MotherFullNameEnglish
        {
            get { return motherFullNameEnglish; }
            set { motherFullNameEnglish = value; }
        }

        /// <summary>
        /// Last property, matching the last field of WrappedFamilyHeadData so both types end on the
        /// same item.
        /// </summary>
        public byte[] DataSignature
        {
            get { return dataSignature; }
            set { dataSignature = value; }
        }
    }
}

namespace RalreLia.AE
{
    /// <summary>
    /// Two 32-bit integers with no nested data; a C# struct lays its fields out in declaration
    /// order by default, so swapping these two would change the order seen by any code that reads
    /// the struct's raw layout.
    /// </summary>
    internal struct WrappedBIT
    {
        internal Int32 FingerIndex;
        internal Int32 ReferenceDataQualifier;
    };

    /// <summary>
    /// Home-address fields in a fixed order; this is close to WrappedCardHolderWorkAddress but not
    /// the same, since home has FlatNo and ResidentPhoneNumber where work has company names and
    /// LandPhoneNo, so the two cannot be treated as one layout.
    /// </summary>
    internal struct WrappedCardHolderHomeAddress
    {
        internal WrappedByteArray AddressTypeCode;
        internal WrappedByteArray LocationCode;
        internal WrappedByteArray EmirateCode;
        internal WrappedByteArray EmirateDescriptionArabic;
        internal WrappedByteArray EmirateDescriptionEnglish;
        internal WrappedByteArray CityCode;
        internal WrappedByteArray CityDescriptionArabic;
        internal WrappedByteArray CityDescriptionEnglish;
        internal WrappedByteArray StreetArabic;
        internal WrappedByteArray StreetEnglish;
        internal WrappedByteArray POBox;
        internal WrappedByteArray AreaCode;
        internal WrappedByteArray AreaDescriptionArabic;
        internal WrappedByteArray AreaDescriptionEnglish;
        internal WrappedByteArray BuildingNameArabic;
        internal WrappedByteArray BuildingNameEnglish;
        internal WrappedByteArray FlatNo;
        internal WrappedByteArray ResidentPhoneNumber;
        internal WrappedByteArray MobilePhoneNumber;
        internal WrappedByteArray Email;
        /// <summary>
        /// Kept as the final field, as in every other struct here that carries a DataSignature.
        /// </summary>
        internal WrappedByteArray DataSignature;
    };

    /// <summary>
    /// The largest struct: a flat run of WrappedByteArray fields followed by the two address
    /// structs embedded by value, so its size grows with every field added to either address
    /// struct.
    /// </summary>
    internal struct WrappedCardHolderPublicData
    {
        /// <summary>
        /// Each of the photography, SF3 and SF5 items appears twice, once as the signed data and
        /// once as its signature, with all three data items listed before the three signatures.
        /// </summary>
        internal WrappedByteArray Photography_DataSigned;
        internal WrappedByteArray CardHolderData_SF3_DataSigned;
        internal WrappedByteArray CardHolderData_SF5_DataSigned;
        internal WrappedByteArray Photography_Signature;
        internal WrappedByteArray CardHolderData_SF3_Signature;
        internal WrappedByteArray CardHolderData_SF5_Signature;
        internal WrappedByteArray IdNumber;
        internal WrappedByteArray CardNumber;
        /// <summary>
        /// Image bytes are held in the same field type as the text fields; nothing here records an
        /// image format.
        /// </summary>
        internal WrappedByteArray Photography;
        internal WrappedByteArray IdType;
        internal WrappedByteArray IssueDate;
        internal WrappedByteArray ExpiryDate;
        internal WrappedByteArray ArabicTitle;
        internal WrappedByteArray ArabicFullName;
        internal WrappedByteArray Title;
        internal WrappedByteArray FullName;
        internal WrappedByteArray Sex;
        internal WrappedByteArray ArabicNationality;
        internal WrappedByteArray Nationality;
        internal WrappedByteArray DateOfBirth;
        internal WrappedByteArray ArabicMotherFirstName;
        internal WrappedByteArray MotherFirstName;
        internal WrappedByteArray Occupation;
        internal WrappedByteArray MaritalStatus;
        internal WrappedByteArray FamilyID;
        internal WrappedByteArray HusbandIDN;
        internal WrappedByteArray SponsorType;
        internal WrappedByteArray SponsorNumber;
        internal WrappedByteArray SponsorName;
        internal WrappedByteArray ResidencyType;
        internal WrappedByteArray ResidencyNumber;
        internal WrappedByteArray ResidencyExpiryDate;
        /// <summary>
        /// A certificate sits among the personal fields; by default, position in this list fixes
        /// its place in the struct's layout, so moving it shifts every later field.
        /// </summary>
        internal WrappedByteArray MOIRootCertificate;
        internal WrappedByteArray OccupationArabic;
        internal WrappedByteArray OccupationEnglish;
        internal WrappedByteArray OccupationTypeArabic;
        internal WrappedByteArray OccupationTypeEnglish;
        internal WrappedByteArray OccupationField;
        internal WrappedByteArray CompanyNameArabic;
        internal WrappedByteArray CompanyNameEnglish;
        internal WrappedByteArray SponsorUnifiedNumber;
        internal WrappedByteArray PassportNumber;
        internal WrappedByteArray PassportType;
        internal WrappedByteArray PassportCountry;
        internal WrappedByteArray PassportCountryDescriptionArabic;
        internal WrappedByteArray PassportCountryDescriptionEnglish;
        internal WrappedByteArray PassportIssueDate;
        internal WrappedByteArray PassportExpiryDate;
        internal WrappedByteArray QualificationLevel;
        internal WrappedByteArray QualificationLevelDescriptionArabic;
        internal WrappedByteArray QualificationLevelDescriptionEnglish;
        internal WrappedByteArray DegreeDescriptionArabic;
        internal WrappedByteArray DegreeDescriptionEnglish;
        internal WrappedByteArray FieldofStudy;
        internal WrappedByteArray FieldofStudyArabic;
        internal WrappedByteArray FieldofStudyEnglish;
        internal WrappedByteArray PlaceofStudyArabic;
        internal WrappedByteArray PlaceofStudyEnglish;
        internal WrappedByteArray DateofGraduation;
        internal WrappedByteArray MotherFullNameArabic;
        internal WrappedByteArray MotherFullNameEnglish;
        internal WrappedByteArray PlaceOfBirthArabic;
        internal WrappedByteArray PlaceOfBirthEnglish;
        internal WrappedByteArray HolderSignatureImage;
        /// <summary>
        /// An SF7 signature with no matching SF7 data field in this struct.
        /// </summary>
        internal WrappedByteArray CardHolderData_SF7_Signature;

        /// <summary>
        /// WorkAddress comes before HomeAddress even though the home struct is declared first in
        /// the file; the order of these two fields, not of the declarations, sets the layout.
        /// </summary>
        internal WrappedCardHolderWorkAddress WorkAddress;
        internal WrappedCardHolderHomeAddress HomeAddress;
    };

    /// <summary>
    /// Unlike the home address, this carries CompanyNameArabic and CompanyNameEnglish right after
    /// LocationCode and has no flat number.
    /// </summary>
    internal struct WrappedCardHolderWorkAddress
    {
        internal WrappedByteArray AddressTypeCode;
        internal WrappedByteArray LocationCode;
        internal WrappedByteArray CompanyNameArabic;
        internal WrappedByteArray CompanyNameEnglish;
        internal WrappedByteArray EmirateCode;
        internal WrappedByteArray EmirateDescriptionArabic;
        internal WrappedByteArray EmirateDescriptionEnglish;
        internal WrappedByteArray CityCode;
        internal WrappedByteArray CityDescriptionArabic;
        internal WrappedByteArray CityDescriptionEnglish;
        internal WrappedByteArray StreetArabic;
        internal WrappedByteArray StreetEnglish;
        internal WrappedByteArray POBox;
        internal WrappedByteArray AreaCode;
        internal WrappedByteArray AreaDescriptionArabic;
        internal WrappedByteArray AreaDescriptionEnglish;
        internal WrappedByteArray BuildingNameArabic;
        internal WrappedByteArray BuildingNameEnglish;
        /// <summary>
        /// Holds the value that the home struct keeps in ResidentPhoneNumber, but under a different
        /// name and at a different position.
        /// </summary>
        internal WrappedByteArray LandPhoneNo;
        internal WrappedByteArray MobilePhoneNumber;
        internal WrappedByteArray Email;
        internal WrappedByteArray DataSignature;
    };

    /// <summary>
    /// A child's record: it refers to the mother by MotherIDN and repeats her full name, but holds
    /// nothing that points to the family head.
    /// </summary>
    internal struct WrappedChildData
    {
        internal WrappedByteArray ChildIDN;
        internal WrappedByteArray FirstNameArabic;
        internal WrappedByteArray FirstNameEnglish;
        internal WrappedByteArray Sex;
        internal WrappedByteArray DateOfBirth;
        internal WrappedByteArray PlaceOfBirthArabic;
        internal WrappedByteArray PlaceOfBirthEnglish;
        internal WrappedByteArray MotherIDN;
        internal WrappedByteArray MotherFullNameArabic;
        internal WrappedByteArray MotherFullNameEnglish;
        internal WrappedByteArray DataSignature;
    };

    /// <summary>
    /// Three single bytes with no padding between them; each value is limited to 0 to 255.
    /// </summary>
    internal struct WrappedFAC
    {
        internal byte ProtectionLevel;
        internal byte KeyFile;
        internal byte PinNumber;
    }

    /// <summary>
    /// Describes a fingerprint image whose pixel data lives outside the struct; only the pointer,
    /// the dimensions and two integer tags are stored here.
    /// </summary>
    internal struct WrappedFTP_Image
    {
        /// <summary>
        /// A bare address: the struct neither owns nor frees the buffer, so whoever fills it must
        /// keep the memory valid for as long as the struct is used. The buffer's size follows from
        /// Width and Height only together with a pixel size, which is not recorded here.
        /// </summary>
        internal IntPtr Pixels;
        internal Int32 Width;
        internal Int32 Height;
        internal Int32 FingerIndex;
        internal Int32 Quality;
    };

    /// <summary>
    /// A fingerprint template: the finger index and format are plain integers, and the template
    /// bytes are nested by value in Fingerprint.
    /// </summary>
    internal struct WrappedFTP_Template
    {
        internal Int32 FingerIndex;
        internal Int32 Format;
        internal WrappedByteArray Fingerprint;
    };

    /// <summary>
    /// A fixed set of 25 pointer slots: one family head, four wives and twenty children, with no
    /// count field; code that walks it has to examine each slot, and more than four wives or twenty
    /// children do not fit.
    /// </summary>
    internal struct WrappedFamilyBookData
    {
        /// <summary>
        /// IntPtr carries no target type, so the names alone link FamilyHead to
        /// WrappedFamilyHeadData, the Wife slots to WrappedWifeData and the Child slots to
        /// WrappedChildData; nothing here enforces that.
        /// </summary>
        internal IntPtr FamilyHead;
        internal IntPtr Wife1;
        internal IntPtr Wife2;
        internal IntPtr Wife3;
        internal IntPtr Wife4;
        /// <summary>
        /// Child slots are numbered one to twenty in declaration order, and that order, not the
        /// number in the name, sets each slot's place in the layout.
        /// </summary>
        internal IntPtr Child1;
        internal IntPtr Child2;
        internal IntPtr Child3;
        internal IntPtr Child4;
        internal IntPtr Child5;
        internal IntPtr Child6;
        internal IntPtr Child7;
        internal IntPtr Child8;
        internal IntPtr Child9;
        internal IntPtr Child10;
        internal IntPtr Child11;
        internal IntPtr Child12;
        internal IntPtr Child13;
        internal IntPtr Child14;
        internal IntPtr Child15;
        internal IntPtr Child16;
        internal IntPtr Child17;
        internal IntPtr Child18;
        internal IntPtr Child19;
        internal IntPtr Child20;
    }

    /// <summary>
    /// Same 24 items, in the same order, as the public FamilyHeadData class, held here as
    /// WrappedByteArray instead of byte[].
    /// </summary>
    internal struct WrappedFamilyHeadData
    {
        internal WrappedByteArray FamilyHeadIDN;
        internal WrappedByteArray FamilyID;
        internal WrappedByteArray EmirateNameArabic;
        internal WrappedByteArray EmirateNameEnglish;
        internal WrappedByteArray FirstNameArabic;
        internal WrappedByteArray FirstNameEnglish;
        internal WrappedByteArray FatherNameArabic;
        internal WrappedByteArray FatherNameEnglish;
        internal WrappedByteArray GrandFatherNameArabic;
        internal WrappedByteArray GrandFatherNameEnglish;
        internal WrappedByteArray TribeArabic;
        internal WrappedByteArray TribeEnglish;
        internal WrappedByteArray ClanArabic;
        internal WrappedByteArray ClanEnglish;
        internal WrappedByteArray NationalityCode;
        internal WrappedByteArray NationalityArabic;
        internal WrappedByteArray NationalityEnglish;
        internal WrappedByteArray Sex;
        internal WrappedByteArray DateOfBirth;
        internal WrappedByteArray PlaceOfBirthArabic;
        internal WrappedByteArray PlaceOfBirthEnglish;
        internal WrappedByteArray MotherFullNameArabic;
        internal WrappedByteArray MotherFullNameEnglish;
        internal WrappedByteArray DataSignature;
    };

    /// <summary>
    /// A wife's record keeps only an IDN, her full name in two languages, nationality and a
    /// signature, without the birth or parent fields that the head and child records carry.
    /// </summary>
    internal struct WrappedWifeData
    {
        internal WrappedByteArray WifeIDN;
        internal WrappedByteArray FullNameArabic;
        internal WrappedByteArray FullNameEnglish;
        internal WrappedByteArray NationalityCode;
        internal WrappedByteArray NationalityArabic;
        internal WrappedByteArray NationalityEnglish;
        internal WrappedByteArray DataSignature;
    };
}
