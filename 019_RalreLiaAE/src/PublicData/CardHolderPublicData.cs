using System;

namespace RalreLia.AE.PublicData
{
    public class CardHolderPublicData
    {
        /// <summary>
        /// Photography data part of the data signed field
        /// </summary>
        byte[] photography_DataSigned;
        /// <summary>
        /// Section 3 data excluding arabic name, arabic nationality and arabic mother first name part of the data signed field
        /// </summary>
        byte[] cardHolderData_SF3_DataSigned;
        /// <summary>
        /// Section 5 data part of the data signed field
        /// </summary>
        byte[] cardHolderData_SF5_DataSigned;
        /// <summary>
        /// Photography data part of the signature field
        /// </summary>
        byte[] photography_Signature;
        /// <summary>
        /// Section 3 data excluding arabic name, arabic nationality and arabic mother first name part of the signature field
        /// </summary>
        byte[] cardHolderData_SF3_Signature;
        /// <summary>
        /// Section 5 data part of the signature field
        /// </summary>
        byte[] cardHolderData_SF5_Signature;
        /// <summary>
        /// ID Number
        /// </summary>
        byte[] idNumber;
        /// <summary>
        /// Card Number
        /// </summary>
        byte[] cardNumber;
        /// <summary>
        /// Photography data
        /// </summary>
        byte[] photography;
        /// <summary>
        /// Id Type
        /// </summary>
        byte[] idType;
        /// <summary>
        /// Issue Date
        /// </summary>
        byte[] issueDate;
        /// <summary>
        /// Expiry Date
        /// </summary>
        byte[] expiryDate;
        /// <summary>
        /// Arabic Title
        /// </summary>
        byte[] arabicTitle;
        /// <summary>
        /// Arabic Full Name
        /// </summary>
        byte[] arabicFullName;
        /// <summary>
        /// Title
        /// </summary>
        byte[] title;
        /// <summary>
        /// Full Name
        /// </summary>
        byte[] fullName;
        /// <summary>
        /// Sex
        /// </summary>
        byte[] sex;
        /// <summary>
        /// Arabic Nationality
        /// </summary>
        byte[] arabicNationality;
        /// <summary>
        /// Nationality
        /// </summary>
        byte[] nationality;
        /// <summary>
        /// Date Of Birth
        /// </summary>
        byte[] dateOfBirth;
        /// <summary>
        /// Arabic Mother's First Name
        /// </summary>
        byte[] arabicMotherFirstName;
        /// <summary>
        /// Mother's First Name
        /// </summary>
        byte[] motherFirstName;
        /// <summary>
        /// Occupation
        /// </summary>
        byte[] occupation;
        /// <summary>
        /// Marital Status
        /// </summary>
        byte[] maritalStatus;
        /// <summary>
        /// Family ID
        /// </summary>
        byte[] familyID;
        /// <summary>
        /// Husband IDN
        /// </summary>
        byte[] husbandIDN;
        /// <summary>
        /// Sponsor Type
        /// </summary>
        byte[] sponsorType;
        /// <summary>
        /// Sponsor Number
        /// </summary>
        byte[] sponsorNumber;
        /// <summary>
        /// Sponsor Name
        /// </summary>
        byte[] sponsorName;
        /// <summary>
        /// Residency Type
        /// </summary>
        byte[] residencyType;
        /// <summary>
        /// Residency Number
        /// </summary>
        byte[] residencyNumber;
        /// <summary>
        /// Residency Expiry Date
        /// </summary>
        byte[] residencyExpiryDate;
        /// <summary>
        /// Moi Root Certificate
        /// </summary>
        byte[] moiRootCertificate;

        #region Getters and Setters

        /// <summary>
        /// Photography data part of the data signed field
        /// </summary>
        public byte[] Photography_DataSigned { get { return photography_DataSigned; } set { photography_DataSigned = value; } }
        /// <summary>
        /// Section 3 data excluding arabic name, arabic nationality and arabic mother first name part of the data signed field
        /// </summary>
        public byte[] CardHolderData_SF3_DataSigned { get { return cardHolderData_SF3_DataSigned; } set { cardHolderData_SF3_DataSigned = value; } }
        /// <summary>
        /// Section 5 data part of the data signed field
        /// </summary>
        public byte[] CardHolderData_SF5_DataSigned { get { return cardHolderData_SF5_DataSigned; } set { cardHolderData_SF5_DataSigned = value; } }
        /// <summary>
        /// Photography data part of the signature field
        /// </summary>
        public byte[] Photography_Signature { get { return photography_Signature; } set { photography_Signature = value; } }
        /// <summary>
        /// Section 3 data excluding arabic name, arabic nationality and arabic mother first name part of the signature field
        /// </summary>
        public byte[] CardHolderData_SF3_Signature { get { return cardHolderData_SF3_Signature; } set { cardHolderData_SF3_Signature = value; } }
        /// <summary>
        /// Section 5 data part of the signature field
        /// </summary>
        public byte[] CardHolderData_SF5_Signature { get { return cardHolderData_SF5_Signature; } set { cardHolderData_SF5_Signature = value; } }
        /// <summary>
        /// ID Number
        /// </summary>
        public byte[] IdNumber { get { return idNumber; } set { idNumber = value; } }
        /// <summary>
        /// Card Number
        /// </summary>
        public byte[] CardNumber { get { return cardNumber; } set { cardNumber = value; } }
        /// <summary>
        /// Photography data
        /// </summary>
        public byte[] Photography { get { return photography; } set { photography = value; } }
        /// <summary>
        /// Id Type
        /// </summary>
        public byte[] IdType { get { return idType; } set { idType = value; } }
        /// <summary>
        /// Issue Date
        /// </summary>
        public byte[] IssueDate { get { return issueDate; } set { issueDate = value; } }
        /// <summary>
        /// Expiry Date
        /// </summary>
        public byte[] ExpiryDate { get { return expiryDate; } set { expiryDate = value; } }
        /// <summary>
        /// Arabic Title
        /// </summary>
        public byte[] ArabicTitle { get { return arabicTitle; } set { arabicTitle = value; } }
        /// <summary>
        /// Arabic Full Name
        /// </summary>
        public byte[] ArabicFullName { get { return arabicFullName; } set { arabicFullName = value; } }
        /// <summary>
        /// Title
        /// </summary>
        public byte[] Title { get { return title; } set { title = value; } }
        /// <summary>
        /// Full Name
        /// </summary>
        public byte[] FullName { get { return fullName; } set { fullName = value; } }
        /// <summary>
        /// Sex
        /// </summary>
        public byte[] Sex { get { return sex; } set { sex = value; } }
        /// <summary>
        /// Arabic Nationality
        /// </summary>
        public byte[] ArabicNationality { get { return arabicNationality; } set { arabicNationality = value; } }
        /// <summary>
        /// Nationality
        /// </summary>
        public byte[] Nationality { get { return nationality; } set { nationality = value; } }
        /// <summary>
        /// Date Of Birth
        /// </summary>
        public byte[] DateOfBirth { get { return dateOfBirth; } set { dateOfBirth = value; } }
        /// <summary>
        /// Arabic Mother's First Name
        /// </summary>
        public byte[] ArabicMotherFirstName { get { return arabicMotherFirstName; } set { arabicMotherFirstName = value; } }
        /// <summary>
        /// Mother's First Name
        /// </summary>
        public byte[] MotherFirstName { get { return motherFirstName; } set { motherFirstName = value; } }
        /// <summary>
        /// Occupation
        /// </summary>
        public byte[] Occupation { get { return occupation; } set { occupation = value; } }
        /// <summary>
        /// Marital Status
        /// </summary>
        public byte[] MaritalStatus { get { return maritalStatus; } set { maritalStatus = value; } }
        /// <summary>
        /// Family ID
        /// </summary>
        public byte[] FamilyID { get { return familyID; } set { familyID = value; } }
        /// <summary>
        /// Husband IDN
        /// </summary>
        public byte[] HusbandIDN { get { return husbandIDN; } set { husbandIDN = value; } }
        /// <summary>
        /// Sponsor Type
        /// </summary>
        public byte[] SponsorType { get { return sponsorType; } set { sponsorType = value; } }
        /// <summary>
        /// Sponsor Number
        /// </summary>
        public byte[] SponsorNumber { get { return sponsorNumber; } set { sponsorNumber = value; } }
        /// <summary>
        /// Sponsor Name
        /// </summary>
        public byte[] SponsorName { get { return sponsorName; } set { sponsorName = value; } }
        /// <summary>
        /// Residency Type
        /// </summary>
        public byte[] ResidencyType { get { return residencyType; } set { residencyType = value; } }
        /// <summary>
        /// Residency Number
        /// </summary>
        public byte[] ResidencyNumber { get { return residencyNumber; } set { residencyNumber = value; } }
        /// <summary>
        /// Residency Expiry Date
        /// </summary>
        public byte[] ResidencyExpiryDate { get { return residencyExpiryDate; } set { residencyExpiryDate = value; } }
        /// <summary>
        /// Moi Root Certificate
        /// </summary>
        public byte[] MOIRootCertificate { get { return moiRootCertificate; } set { moiRootCertificate = value; } }
        
        #endregion
    }
}
