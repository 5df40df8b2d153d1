/*
 * Holds two integers for one fingerprint reference, a finger index and a reference data qualifier,
 * behind plain get/set properties with no range checks.
 */
namespace RalreLia.AE.Biometrics
{
    public class BIT
    {
        private int fingerIndex;

        public int FingerIndex
        {
            get { return fingerIndex; }
            set { fingerIndex = value; }
        }
        private int referenceDataQualifier;

        public int ReferenceDataQualifier
        {
            get { return referenceDataQualifier; }
            set { referenceDataQualifier = value; }
        }
	}
}
