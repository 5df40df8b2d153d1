/*
 * Stores a home address as raw byte arrays. The fields run from type and location codes, through
 * emirate, city and area codes with Arabic and English descriptions, to street, building, flat,
 * phone numbers, email and a data signature. Each property wraps one field with no parsing, length
 * check or copying, so values are null until set and callers share the arrays they pass in.
 */
using RalreLia.AE.Utils;

namespace RalreLia.AE.PublicData
{
    public class CardHolderHomeAddress
    {
        /// <summary>
        /// AddressTypeCode and LocationCode are also present in CardHolderWorkAddress, but the two
        /// classes share no base type, so changes must be made in both.
        /// </summary>
        private byte[] addressTypeCode;

        public byte[] AddressTypeCode
        {
            get { return addressTypeCode; }
            set { addressTypeCode = value; }
        }
        private byte[] locationCode;

        public byte[] LocationCode
        {
            get { return locationCode; }
            set { locationCode = value; }
        }
        /// <summary>
        /// Each code is stored beside its two descriptions, and none is derived from another, so
        /// setting EmirateCode alone leaves both descriptions unchanged.
        /// </summary>
        private byte[] emirateCode;

        public byte[] EmirateCode
        {
            get { return emirateCode; }
            set { emirateCode = value; }
        }
        private byte[] emirateDescriptionArabic;

        public byte[] EmirateDescriptionArabic
        {
            get { return emirateDescriptionArabic; }
            set { emirateDescriptionArabic = value; }
        }
        private byte[] emirateDescriptionEnglish;

        public byte[] EmirateDescriptionEnglish
        {
            get { return emirateDescriptionEnglish; }
            set { emirateDescriptionEnglish = value; }
        }
        private byte[] cityCode;

        public byte[] CityCode
        {
            get { return cityCode; }
            set { cityCode = value; }
        }
        private byte[] cityDescriptionArabic;

        public byte[] CityDescriptionArabic
        {
            get { return cityDescriptionArabic; }
            set { cityDescriptionArabic = value; }
        }
        private byte[] cityDescriptionEnglish;

        public byte[] CityDescriptionEnglish
        {
            get { return cityDescriptionEnglish; }
            set { cityDescriptionEnglish = value; }
        }
        /// <summary>
        /// Street and building names come in Arabic and English pairs, while PO box, flat number,
        /// phone numbers and email have one form only.
        /// </summary>
        private byte[] streetArabic;

        public byte[] StreetArabic
        {
            get { return streetArabic; }
            set { streetArabic = value; }
        }
        private byte[] streetEnglish;

        public byte[] StreetEnglish
        {
            get { return streetEnglish; }
            set { streetEnglish = value; }
        }
        private byte[] poBox;

        public byte[] POBox
        {
            get { return poBox; }
            set { poBox = value; }
        }
        private byte[] areaCode;

        public byte[] AreaCode
        {
            get { return areaCode; }
            set { areaCode = value; }
        }
        private byte[] areaDescriptionArabic;

        public byte[] AreaDescriptionArabic
        {
            get { return areaDescriptionArabic; }
            set { areaDescriptionArabic = value; }
        }
        private byte[] areaDescriptionEnglish;

        public byte[] AreaDescriptionEnglish
        {
            get { return areaDescriptionEnglish; }
            set { areaDescriptionEnglish = value; }
        }
        private byte[] buildingNameArabic;

        public byte[] BuildingNameArabic
        {
            get { return buildingNameArabic; }
            set { buildingNameArabic = value; }
        }
        private byte[] buildingNameEnglish;

        public byte[] BuildingNameEnglish
        {
            get { return buildingNameEnglish; }
            set { buildingNameEnglish = value; }
        }
        private byte[] flatNo;

        public byte[] FlatNo
        {
            get { return flatNo; }
            set { flatNo = value; }
        }

        /// <summary>
        /// Phone numbers and email are kept as bytes rather than strings;
        /// Utils.ByteArrayToUTF8String returns null for a null array because it catches the
        /// exception from decoding.
        /// </summary>
        private byte[] residentPhoneNumber;

        public byte[] ResidentPhoneNumber
        {
            get { return residentPhoneNumber; }
            set { residentPhoneNumber = value; }
        }
        private byte[] mobilePhoneNumber;

        public byte[] MobilePhoneNumber
        {
            get { return mobilePhoneNumber; }
            set { mobilePhoneNumber = value; }
        }
        private byte[] email;

        public byte[] Email
        {
            get { return email; }
            set { email = value; }
        }
        /// <summary>
        /// DataSignature is only stored; no method here checks it against the other fields or
        /// recomputes it after a field changes.
        /// </summary>
        private byte[] dataSignature;

        public byte[] DataSignature
        {
            get { return dataSignature; }
            set { dataSignature = value; }
        }        
    }
}
