/*
 * Stores one child's record as raw byte arrays: ChildIDN, names, sex, birth data, MotherIDN with
 * the mother's names, and a data signature. Every property is a plain field wrapper, so values
 * stay null until set and are kept by reference, with no length or encoding check.
 */
namespace RalreLia.AE.FamilyBookData
{
    public class ChildData
    {
        private byte[] childIDN;

        public byte[] ChildIDN
        {
            get { return childIDN; }
            set { childIDN = value; }
        }
        private byte[] firstNameArabic;

        public byte[] FirstNameArabic
        {
            get { return firstNameArabic; }
            set { firstNameArabic = value; }
        }
        private byte[] firstNameEnglish;

        public byte[] FirstNameEnglish
        {
            get { return firstNameEnglish; }
            set { firstNameEnglish = value; }
        }
        private byte[] sex;

        public byte[] Sex
        {
            get { return sex; }
            set { sex = value; }
        }
        /// <summary>
        /// DateOfBirth is kept undecoded; Utils.ByteArrayToStringDate formats only a 4-byte array
        /// and returns an empty string for any other length.
        /// </summary>
        private byte[] dateOfBirth;

        public byte[] DateOfBirth
        {
            get { return dateOfBirth; }
            set { dateOfBirth = value; }
        }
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
        /// <summary>
        /// MotherIDN is independent of any WifeData in the same FamilyBookData; no link between
        /// them is kept here.
        /// </summary>
        private byte[] motherIDN;

        public byte[] MotherIDN
        {
            get { return motherIDN; }
            set { motherIDN = value; }
        }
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
        /// Nothing in this class compares DataSignature with the other fields.
        /// </summary>
        private byte[] dataSignature;

        public byte[] DataSignature
        {
            get { return dataSignature; }
            set { dataSignature = value; }
        }	
	}
}
