/*
 * Stores one wife's record as raw byte arrays: WifeIDN, full names, nationality code and
 * descriptions, and a data signature.
 */
namespace RalreLia.AE.FamilyBookData
{
    public class WifeData
    {
        /// <summary>
        /// Backs WifeIDN, whose property sits at the end of the class; like every other field, it
        /// starts null.
        /// </summary>
        private byte[] wifeIDN;
        private byte[] fullNameArabic;

        public byte[] FullNameArabic
        {
            get { return fullNameArabic; }
            set { fullNameArabic = value; }
        }
        private byte[] fullNameEnglish;

        public byte[] FullNameEnglish
        {
            get { return fullNameEnglish; }
            set { fullNameEnglish = value; }
        }
        /// <summary>
        /// The code and its Arabic and English descriptions are set independently, so nothing keeps
        /// them consistent with each other.
        /// </summary>
        private byte[] nationalityCode;

        public byte[] NationalityCode
        {
            get { return nationalityCode; }
            set { nationalityCode = value; }
        }
        private byte[] nationalityArabic;

        public byte[] NationalityArabic
        {
            get { return nationalityArabic; }
            set { nationalityArabic = value; }
        }
        private byte[] nationalityEnglish;

        public byte[] NationalityEnglish
        {
            get { return nationalityEnglish; }
            set { nationalityEnglish = value; }
        }
        private byte[] dataSignature;

        public byte[] DataSignature
        {
            get { return dataSignature; }
            set { dataSignature = value; }
        }

        public byte[] WifeIDN
        {
            get { return wifeIDN; }
            set { wifeIDN = value; }
        }
	}
}
