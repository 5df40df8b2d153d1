using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace RalreLia.AE.PublicData
{
    /// <summary>
    /// Parses and extracts public data as specified in the RalreLia Public Data Specification V2.8.
    /// </summary>
    public class PublicDataParser
    {
        private PKCS1SignatureValidator validator;

        private byte[] signatureHeader;

        private byte[] idNumber;
        private byte[] cardNumber;
        private byte[] photo;
        private byte[] photo_sig;

        private byte[] idType;
        private byte[] issueDate;
        private byte[] expiryDate;
        private byte[] title_ar;
        private byte[] fullName_ar;

        private byte[] title;
        private byte[] fullName;
        private byte[] sex;
        private byte[] nationality_ar;
        private byte[] nationality;

        private byte[] dateOfBirth;
        private byte[] motherFirstName_ar;
        private byte[] motherFirstName;

        private byte[] cardHolderData_SF3_Signature;

        private byte[] occupation;
        private byte[] maritalStatus;
        private byte[] familyID;
        private byte[] husbandIDN;
        private byte[] sponsorType;
        private byte[] sponsorNumber;
        private byte[] sponsorName;
        private byte[] residencyType;
        private byte[] residencyNumber;
        private byte[] residencyExpiryDate;

        private byte[] cardHolderData_SF5_Signature;

        private X509Certificate2 rootCertificate;

        private byte[] holderSignatureImage;
        private byte[] holderSignatureImage_sig;

        private byte[] placeOfBirth_ar;
        private byte[] placeOfBirth;
        private byte[] occupationType_ar;
        private byte[] occupationType;
        private byte[] occupationField;
        private byte[] companyName_ar;
        private byte[] companyName;
        private byte[] passportNumber;
        private byte[] passportType;
        private byte[] passportCountry;
        private byte[] passportCountryDesc_ar;
        private byte[] passportCountryDesc;
        private byte[] passportIssueDate;
        private byte[] passportExpiryDate;
        private byte[] qualificationLevel;
        private byte[] qualificationLevelDesc_ar;
        private byte[] qualificationLevelDesc;
        private byte[] degreeDesc_ar;
        private byte[] degreeDesc;
        private byte[] fieldOfStudy;
        private byte[] fieldOfStudy_ar;
        private byte[] fieldOfStudyCode;
        private byte[] placeOfStudy_ar;
        private byte[] placeOfStudy;
        private byte[] dateOfGraduation;
        private byte[] motherFullName_ar;
        private byte[] motherFullName;

        private byte[] homeAddress_Signature;
        private byte[] homeAddressTypeCode;
        private byte[] homeAddressLocationCode;
        private byte[] homeAddressEmirateCode;
        private byte[] homeAddressEmirateDesc_ar;
        private byte[] homeAddressEmirateDesc;
        private byte[] homeAddressCityCode;
        private byte[] homeAddressCityDesc_ar;
        private byte[] homeAddressCityDesc;
        private byte[] homeAddressStreet_ar;
        private byte[] homeAddressStreet;
        private byte[] homeAddressPOBox;
        private byte[] homeAddressAreaCode;
        private byte[] homeAddressAreaDesc_ar;
        private byte[] homeAddressAreaDesc;
        private byte[] homeAddressBuildingName_ar;
        private byte[] homeAddressBuildingName;
        private byte[] homeAddressFlatNo;
        private byte[] homeAddressResidentPhoneNo;
        private byte[] homeAddressMobilePhoneNo;
        private byte[] homeAddressEmail;

        private byte[] workAddressTypeCode;
        private byte[] workAddressLocationCode;
        private byte[] workAddress_Signature;
        private byte[] workAddressCompanyName_ar;
        private byte[] workAddressCompanyName;
        private byte[] workAddressEmirateCode;
        private byte[] workAddressEmirateDesc_ar;
        private byte[] workAddressEmirateDesc;
        private byte[] workAddressCityCode;
        private byte[] workAddressCityDesc_ar;
        private byte[] workAddressCityDesc;
        private byte[] workAddressPOBox;
        private byte[] workAddressStreet_ar;
        private byte[] workAddressStreet;
        private byte[] workAddressAreaCode;
        private byte[] workAddressAreaDesc_ar;
        private byte[] workAddressAreaDesc;
        private byte[] workAddressBuildingName_ar;
        private byte[] workAddressBuildingName;
        private byte[] workAddressLandPhoneNo;
        private byte[] workAddressMobilePhoneNo;
        private byte[] workAddressEmail;

        /**
         * Returns the leading bytes of the data that are prepended to the signed content
         * of every elementary file for signature verification.
         */
        private byte[] getDataSignedHeader(byte[] data)
        {
            var contentLength = data[2] & 0xFF;
            var signatureLength = data[3] & 0xFF;
            return ParserUtils.copyFromArray(data, 0, contentLength * 0x10 * 0x10 + 4 + signatureLength);
        }

        /**
         * Builds the signed data from the header followed by the content bytes,
         * leaving out the trailing signature.
         */
        private byte[] getDataSigned(byte[] header, byte[] data, byte[] signature)
        {
            var contentLength = data[2] & 0xFF;
            var signatureLength = data[3] & 0xFF;
            var dataSigned = ParserUtils.copyFromArray(data, 0, contentLength * 0x10 * 0x10 + signatureLength - signature.Length);
            dataSigned = ParserUtils.mergeByteArrays(header, dataSigned);
            return dataSigned;
        }

        /// <summary>
        /// The CN is not signed and therefore is parsed upon instantiation.
        /// If CN is needed but missing, an exception is thrown.
        /// The directory must contain the pem files of the RalreLia Signing certificates.
        /// </summary>
        ///<param name="IDN_CN_base64">The base64 encoded raw data from the RalreLia 
        ///card's EF_IDN_CN elementary file (0x3202) </param>
        public PublicDataParser(string IDN_CN_base64) : this(IDN_CN_base64, Directory.GetCurrentDirectory())
        {
        }

        /// <summary>
        /// The CN is not signed and therefore is parsed upon instantiation.
        /// If CN is needed but missing, an exception is thrown.
        /// The directory must contain the pem files of the RalreLia Signing certificates.
        /// </summary>
        ///<param name="IDN_CN_base64">The base64 encoded raw data from the RalreLia 
        ///card's EF_IDN_CN elementary file (0x3202) </param>
        ///<param name="signingCertificatesPath">The path of the folder that contains the signing 
        /// certificates (pem encoded files).</param>
        public PublicDataParser(string IDN_CN_base64, string signingCertificatesPath)
        {
            var tsq_bytes = Convert.FromBase64String(IDN_CN_base64);

            // parse the content part
            var tsq_contents = ParserUtils.parseTLVArray(tsq_bytes, -1);

            // parse content fields
            var id_number = ParserUtils.parseTLVArray(tsq_contents[0], 0xE101);
            this.idNumber = id_number[0];
            var card_number = ParserUtils.parseTLVArray(tsq_contents[0], 0xE102);
            this.cardNumber = card_number[0];

            //Signature header
            this.signatureHeader = this.getDataSignedHeader(tsq_bytes);
            validator = new PKCS1SignatureValidator(signingCertificatesPath);
        }

        /// <summary>
        /// Informs the parser of the certificate of the issuing authority, which is used to verify the
        /// signing certificate of the RalreLia Signing certificates.
        /// </summary>
        /// <param name="rootCertificate">The base64 encoded raw data from the RalreLia 
        /// card's EEID elementary file (0x3900), which contains the root certificate MOIRootCA.</param>
        public void parseRootCertificate(String rootCertificate)
        {
            if (rootCertificate == null || "".Equals(rootCertificate))
            {
                return;
            }

            var rootCert_bytes = Convert.FromBase64String(rootCertificate);

            if (rootCert_bytes == null || rootCert_bytes.Length == 0)
            {
                return;
            }


            // There are extra 4 bytes at the beginning of the decoded data to identify the certificate.
            // Therefore, these 4 bytes are removed before parsing.
            var rootCert_contents = ParserUtils.parseTLVArray(rootCert_bytes, -1);

            byte[] rootCert = rootCert_contents[0];

            rootCert = ParserUtils.copyFromArray(rootCert, 4, rootCert.Length);

            this.rootCertificate = new X509Certificate2(rootCert);
            validator.rootCertificate = this.rootCertificate;

        }

        /// <summary>
        /// Parses and validates the Photography signature.
        /// </summary>
        /// <param name="photography_base64">The base64 encoded raw data from the RalreLia card's EF_Photo elementary file (0x3201) </param>
        public bool parsePhotography(String photography_base64)
        {

            if (photography_base64 == null || "".Equals(photography_base64))
            {
                return false;
            }


            var photography_bytes = Convert.FromBase64String(photography_base64);

            if (photography_bytes == null || photography_bytes.Length == 0)
            {
                return false;
            }

            var photography_content = ParserUtils.parseTLVArray(photography_bytes, -1);


            var photo_bytes = ParserUtils.parseTLVArray(photography_content[0], 0x6203);
            this.photo = photo_bytes[0];

            var photo_sig_bytes = ParserUtils.parseTLVArray(photography_content[0], 0x6204);
            this.photo_sig = photo_sig_bytes[0];

            byte[] dataSigned = getDataSigned(signatureHeader, photography_bytes, this.photo_sig);

            var result = validator.validateSignature(dataSigned, this.photo_sig);

            return result;

        }

        /// <summary>
        /// Parses and validates the Non-Modifiable data.
        /// </summary>
        /// <param name="nonModData_base64">The base64 encoded raw data from the RalreLia card's EF_IDN_CN elementary file (0x3202) </param>
        public bool parseNonModifiableData(String nonModData_base64)
        {
            if (nonModData_base64 == null || "".Equals(nonModData_base64))
            {
                return false;
            }

            var nonModData_bytes = Convert.FromBase64String(nonModData_base64);

            if (nonModData_bytes == null || nonModData_bytes.Length == 0)
            {
                return false;
            }

            // parse the content part
            var nonModData_contents = ParserUtils.parseTLVArray(nonModData_bytes, -1);

            if (nonModData_contents.Length != 0)
            {

                var id_type = ParserUtils.parseTLVArray(nonModData_contents[0], 0xE305);
                if (id_type != null && id_type.Length != 0)
                {
                    this.idType = id_type[0];
                }

                var issue_date = ParserUtils.parseTLVArray(nonModData_contents[0], 0x4306);
                if (issue_date != null && issue_date.Length != 0)
                {
                    this.issueDate = issue_date[0];
                }

                var expiryDate = ParserUtils.parseTLVArray(nonModData_contents[0], 0x4307);
                if (expiryDate != null && expiryDate.Length != 0)
                {
                    this.expiryDate = expiryDate[0];
                }

                var titleAr = ParserUtils.parseTLVArray(nonModData_contents[0], 0xA308);
                if (titleAr != null && titleAr.Length != 0)
                {
                    this.title_ar = titleAr[0];
                }

                var fullNameAr = ParserUtils.parseTLVArray(nonModData_contents[0], 0xA309);
                if (fullNameAr != null && fullNameAr.Length != 0)
                {
                    this.fullName_ar = fullNameAr[0];
                }

                var title = ParserUtils.parseTLVArray(nonModData_contents[0], 0xE30A);
                if (title != null && title.Length != 0)
                {
                    this.title = title[0];
                }

                var fullName = ParserUtils.parseTLVArray(nonModData_contents[0], 0xE30B);
                if (fullName != null && fullName.Length != 0)
                {
                    this.fullName = fullName[0];
                }

                var sex = ParserUtils.parseTLVArray(nonModData_contents[0], 0xE30C);
                if (sex != null && sex.Length != 0)
                {
                    this.sex = sex[0];
                }

                var nationalityAr = ParserUtils.parseTLVArray(nonModData_contents[0], 0xA30D);
                if (nationalityAr != null && nationalityAr.Length != 0)
                {
                    this.nationality_ar = nationalityAr[0];
                }

                var nationality = ParserUtils.parseTLVArray(nonModData_contents[0], 0xE30E);
                if (nationality != null && nationality.Length != 0)
                {
                    this.nationality = nationality[0];
                }

                var dateOfBirth = ParserUtils.parseTLVArray(nonModData_contents[0], 0x430F);
                if (dateOfBirth != null && dateOfBirth.Length != 0)
                {
                    this.dateOfBirth = dateOfBirth[0];
                }

                var motherFirstNameAr = ParserUtils.parseTLVArray(nonModData_contents[0], 0xA310);
                if (motherFirstNameAr != null && motherFirstNameAr.Length != 0)
                {
                    this.motherFirstName_ar = motherFirstNameAr[0];
                }

                var motherFirstName = ParserUtils.parseTLVArray(nonModData_contents[0], 0xE311);
                if (motherFirstName != null && motherFirstName.Length != 0)
                {
                    this.motherFirstName = motherFirstName[0];
                }

                var placeOfBirth_ar = ParserUtils.parseTLVArray(nonModData_contents[0], 0xA337);
                if (placeOfBirth_ar != null && placeOfBirth_ar.Length != 0)
                {
                    this.placeOfBirth_ar = placeOfBirth_ar[0];
                }

                var placeOfBirth = ParserUtils.parseTLVArray(nonModData_contents[0], 0xE338);
                if (placeOfBirth != null && placeOfBirth.Length != 0)
                {
                    this.placeOfBirth = placeOfBirth[0];
                }

                var cardHolderData_SF3_Signature = ParserUtils.parseTLVArray(nonModData_contents[0], 0x6312);
                if (cardHolderData_SF3_Signature != null && cardHolderData_SF3_Signature.Length != 0)
                {
                    this.cardHolderData_SF3_Signature = cardHolderData_SF3_Signature[0];
                }

                byte[] dataSigned = getDataSigned(signatureHeader, nonModData_bytes, this.cardHolderData_SF3_Signature);

                var result = validator.validateSignature(dataSigned, this.cardHolderData_SF3_Signature);

                return result;
            }
            return false;
        }

        /// <summary>
        /// Parses and validates the Modifiable Data.
        /// </summary>
        /// <param name="modData_base64">The base64 encoded raw data from the RalreLia card's EF_IDN_CN elementary file (0x3202) </param>
        public bool parseModifiableData(String modData_base64)
        {
            if (modData_base64 == null || "".Equals(modData_base64))
            {
                return false;
            }

            var modData_bytes = Convert.FromBase64String(modData_base64);

            if (modData_bytes == null || modData_bytes.Length == 0)
            {
                return false;
            }

            // parse the content part
            var modData_contents = ParserUtils.parseTLVArray(modData_bytes, -1);

            var occupationArray = ParserUtils.parseTLVArray(modData_contents[0], 0x2515);
            if (occupationArray != null && occupationArray.Length != 0)
            {
                this.occupation = occupationArray[0];
            }

            var maritalStatusArray = ParserUtils.parseTLVArray(modData_contents[0], 0x2516);
            if (maritalStatusArray != null && maritalStatusArray.Length != 0)
            {
                this.maritalStatus = maritalStatusArray[0];
            }

            var familyIdArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE520);
            if (familyIdArray != null && familyIdArray.Length != 0)
            {
                this.familyID = familyIdArray[0];
            }

            var husbandIDNArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE517);
            if (husbandIDNArray != null && husbandIDNArray.Length != 0)
            {
                this.husbandIDN = husbandIDNArray[0];
            }

            var sponsorTypeArray = ParserUtils.parseTLVArray(modData_contents[0], 0x2518);
            if (sponsorTypeArray != null && sponsorTypeArray.Length != 0)
            {
                this.sponsorType = sponsorTypeArray[0];
            }

            var sponsorNumberArray = ParserUtils.parseTLVArray(modData_contents[0], 0x2519);
            if (sponsorNumberArray != null && sponsorNumberArray.Length != 0)
            {
                this.sponsorNumber = sponsorNumberArray[0];
            }

            var sponsorNameArray = ParserUtils.parseTLVArray(modData_contents[0], 0xA51A);
            if (sponsorNameArray != null && sponsorNameArray.Length != 0)
            {
                this.sponsorName = sponsorNameArray[0];
            }

            var residencyTypeArray = ParserUtils.parseTLVArray(modData_contents[0], 0x251B);
            if (residencyTypeArray != null && residencyTypeArray.Length != 0)
            {
                this.residencyType = residencyTypeArray[0];
            }

            var residencyNumberArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE51C);
            if (residencyNumberArray != null && residencyNumberArray.Length != 0)
            {
                this.residencyNumber = residencyNumberArray[0];
            }

            var residencyExpiryDateArray = ParserUtils.parseTLVArray(modData_contents[0], 0x451D);
            if (residencyExpiryDateArray != null && residencyExpiryDateArray.Length != 0)
            {
                this.residencyExpiryDate = residencyExpiryDateArray[0];
            }

            var motherFirstNameArray_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA510);
            if (motherFirstNameArray_ar != null && motherFirstNameArray_ar.Length != 0)
            {
                this.motherFirstName_ar = motherFirstNameArray_ar[0];
            }

            var motherFirstNameArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE511);
            if (motherFirstNameArray != null && motherFirstNameArray.Length != 0)
            {
                this.motherFirstName = motherFirstNameArray[0];
            }

            var occupationTypeArray_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA521);
            if (occupationTypeArray_ar != null && occupationTypeArray_ar.Length != 0)
            {
                this.occupationType_ar = occupationTypeArray_ar[0];
            }

            var occupationTypeArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE522);
            if (occupationTypeArray != null && occupationTypeArray.Length != 0)
            {
                this.occupationType = occupationTypeArray[0];
            }

            var occupationFieldArray = ParserUtils.parseTLVArray(modData_contents[0], 0x2523);
            if (occupationFieldArray != null && occupationFieldArray.Length != 0)
            {
                this.occupationField = occupationFieldArray[0];
            }
            var companyNameArray_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA524);
            if (companyNameArray_ar != null && companyNameArray_ar.Length != 0)
            {
                this.companyName_ar = companyNameArray_ar[0];
            }

            var companyNameArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE525);
            if (companyNameArray != null && companyNameArray.Length != 0)
            {
                this.companyName = companyNameArray[0];
            }

            var passportNumberArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE526);
            if (passportNumberArray != null && passportNumberArray.Length != 0)
            {
                this.passportNumber = passportNumberArray[0];
            }

            var passportTypeArray = ParserUtils.parseTLVArray(modData_contents[0], 0x2527);
            if (passportTypeArray != null && passportTypeArray.Length != 0)
            {
                this.passportType = passportTypeArray[0];
            }

            var passportCountryArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE528);
            if (passportCountryArray != null && passportCountryArray.Length != 0)
            {
                this.passportCountry = passportCountryArray[0];
            }

            var passportCountryDesc_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA53B);
            if (passportCountryDesc_ar != null && passportCountryDesc_ar.Length != 0)
            {
                this.passportCountryDesc_ar = passportCountryDesc_ar[0];
            }

            var passportCountryDesc = ParserUtils.parseTLVArray(modData_contents[0], 0xE53C);
            if (passportCountryDesc != null && passportCountryDesc.Length != 0)
            {
                this.passportCountryDesc = passportCountryDesc[0];
            }

            var passportIssueDate = ParserUtils.parseTLVArray(modData_contents[0], 0x4529);
            if (passportIssueDate != null && passportIssueDate.Length != 0)
            {
                this.passportIssueDate = passportIssueDate[0];
            }

            var passportExpiryDate = ParserUtils.parseTLVArray(modData_contents[0], 0x452A);
            if (passportExpiryDate != null && passportExpiryDate.Length != 0)
            {
                this.passportExpiryDate = passportExpiryDate[0];
            }

            var qualificationLevel = ParserUtils.parseTLVArray(modData_contents[0], 0x252B);
            if (qualificationLevel != null && qualificationLevel.Length != 0)
            {
                this.qualificationLevel = qualificationLevel[0];
            }

            var qualificationLevelDesc_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA53D);
            if (qualificationLevelDesc_ar != null && qualificationLevelDesc_ar.Length != 0)
            {
                this.qualificationLevelDesc_ar = qualificationLevelDesc_ar[0];
            }

            var qualificationLevelDesc = ParserUtils.parseTLVArray(modData_contents[0], 0xE53E);
            if (qualificationLevelDesc != null && qualificationLevelDesc.Length != 0)
            {
                this.qualificationLevelDesc = qualificationLevelDesc[0];
            }

            var degreeDesc_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA52C);
            if (degreeDesc_ar != null && degreeDesc_ar.Length != 0)
            {
                this.degreeDesc_ar = degreeDesc_ar[0];
            }

            var degreeDecs = ParserUtils.parseTLVArray(modData_contents[0], 0xE52D);
            if (degreeDecs != null && degreeDecs.Length != 0)
            {
                this.degreeDesc = degreeDecs[0];
            }

            var fieldOfStudyCode = ParserUtils.parseTLVArray(modData_contents[0], 0x252C);
            if (fieldOfStudyCode != null && fieldOfStudyCode.Length != 0)
            {
                this.fieldOfStudyCode = fieldOfStudyCode[0];
            }

            var fieldOfStudy_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA53F);
            if (fieldOfStudy_ar != null && fieldOfStudy_ar.Length != 0)
            {
                this.fieldOfStudy_ar = fieldOfStudy_ar[0];
            }

            var fieldOfStudy = ParserUtils.parseTLVArray(modData_contents[0], 0xE540);
            if (fieldOfStudy != null && fieldOfStudy.Length != 0)
            {
                this.fieldOfStudy = fieldOfStudy[0];
            }

            var placeOfStudy_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA52F);
            if (placeOfStudy_ar != null && placeOfStudy_ar.Length != 0)
            {
                this.placeOfStudy_ar = placeOfStudy_ar[0];
            }

            var placeOfStudy = ParserUtils.parseTLVArray(modData_contents[0], 0xE530);
            if (placeOfStudy != null && placeOfStudy.Length != 0)
            {
                this.placeOfStudy = placeOfStudy[0];
            }

            var dateOfGraduation = ParserUtils.parseTLVArray(modData_contents[0], 0x4531);
            if (dateOfGraduation != null && dateOfGraduation.Length != 0)
            {
                this.dateOfGraduation = dateOfGraduation[0];
            }

            var motherFullNameArray_ar = ParserUtils.parseTLVArray(modData_contents[0], 0xA510);
            if (motherFullNameArray_ar != null && motherFullNameArray_ar.Length != 0)
            {
                this.motherFullName_ar = motherFullNameArray_ar[0];
            }

            var motherFullNameArray = ParserUtils.parseTLVArray(modData_contents[0], 0xE511);
            if (motherFullNameArray != null && motherFullNameArray.Length != 0)
            {
                this.motherFullName = motherFullNameArray[0];
            }

            var cardHolderData_SF5_Signature = ParserUtils.parseTLVArray(modData_contents[0], 0x651E);
            if (cardHolderData_SF5_Signature != null && cardHolderData_SF5_Signature.Length != 0)
            {
                this.cardHolderData_SF5_Signature = cardHolderData_SF5_Signature[0];
            }

            byte[] dataSigned = getDataSigned(signatureHeader, modData_bytes, this.cardHolderData_SF5_Signature);

            var result = validator.validateSignature(dataSigned, this.cardHolderData_SF5_Signature);

            return result;

        }

        /// <summary>
        /// Parses and validates the Home Address data.
        /// </summary>
        /// <param name="homeAddressData_base64">The base64 encoded raw data from the RalreLia card's EF_HomeAddress elementary file (0x3203) </param>
        public bool parseHomeAddressData(String homeAddressData_base64)
        {
            if (homeAddressData_base64 == null || "".Equals(homeAddressData_base64))
            {
                return false;
            }

            var homeAddressData_bytes = Convert.FromBase64String(homeAddressData_base64);

            if (homeAddressData_bytes == null || homeAddressData_bytes.Length == 0)
            {
                return false;
            }

            // parse the content part
            var homeAddressData_contents = ParserUtils.parseTLVArray(homeAddressData_bytes, -1);

            if (homeAddressData_contents.Length != 0)
            {
                var addressTypeCode = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0x2201);
                if (addressTypeCode != null && addressTypeCode.Length != 0)
                {
                    this.homeAddressTypeCode = addressTypeCode[0];
                }

                var addressLocationCode = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE202);
                if (addressLocationCode != null && addressLocationCode.Length != 0)
                {
                    this.homeAddressLocationCode = addressLocationCode[0];
                }

                var addressEmirateCode = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0x2203);
                if (addressEmirateCode != null && addressEmirateCode.Length != 0)
                {
                    this.homeAddressEmirateCode = addressEmirateCode[0];
                }

                var addressEmirateDesc_ar = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xA204);
                if (addressEmirateDesc_ar != null && addressEmirateDesc_ar.Length != 0)
                {
                    this.homeAddressEmirateDesc_ar = addressEmirateDesc_ar[0];
                }

                var addressEmirateDesc = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE205);
                if (addressEmirateDesc != null && addressEmirateDesc.Length != 0)
                {
                    this.homeAddressEmirateDesc = addressEmirateDesc[0];
                }

                var addressCityCode = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0x2206);
                if (addressCityCode != null && addressCityCode.Length != 0)
                {
                    this.homeAddressCityCode = addressCityCode[0];
                }

                var addressCityDesc_ar = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xA207);
                if (addressCityDesc_ar != null && addressCityDesc_ar.Length != 0)
                {
                    this.homeAddressCityDesc_ar = addressCityDesc_ar[0];
                }

                var addressCityDesc = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE208);
                if (addressCityDesc != null && addressCityDesc.Length != 0)
                {
                    this.homeAddressCityDesc = addressCityDesc[0];
                }

                var addressStreet_ar = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xA209);
                if (addressStreet_ar != null && addressStreet_ar.Length != 0)
                {
                    this.homeAddressStreet_ar = addressStreet_ar[0];
                }

                var addressStreet = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE20A);
                if (addressStreet != null && addressStreet.Length != 0)
                {
                    this.homeAddressStreet = addressStreet[0];
                }

                var addressPOBox = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE20B);
                if (addressPOBox != null && addressPOBox.Length != 0)
                {
                    this.homeAddressPOBox = addressPOBox[0];
                }

                var addressAreaCode = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0x220C);
                if (addressAreaCode != null && addressAreaCode.Length != 0)
                {
                    this.homeAddressAreaCode = addressAreaCode[0];
                }

                var addressAreaDesc_ar = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xA20D);
                if (addressAreaDesc_ar != null && addressAreaDesc_ar.Length != 0)
                {
                    this.homeAddressAreaDesc_ar = addressAreaDesc_ar[0];
                }

                var addressAreaDesc = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE20E);
                if (addressAreaDesc != null && addressAreaDesc.Length != 0)
                {
                    this.homeAddressAreaDesc = addressAreaDesc[0];
                }

                var addressOwnerName_ar = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xA20F);
                if (addressOwnerName_ar != null && addressOwnerName_ar.Length != 0)
                {
                    this.homeAddressBuildingName_ar = addressOwnerName_ar[0];
                }

                var addressOwnerName = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE210);
                if (addressOwnerName != null && addressOwnerName.Length != 0)
                {
                    this.homeAddressBuildingName = addressOwnerName[0];
                }

                var addressFalatNo = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE211);
                if (addressFalatNo != null && addressFalatNo.Length != 0)
                {
                    this.homeAddressFlatNo = addressFalatNo[0];
                }

                var addressResidentPhoneNo = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE212);
                if (addressResidentPhoneNo != null && addressResidentPhoneNo.Length != 0)
                {
                    this.homeAddressResidentPhoneNo = addressResidentPhoneNo[0];
                }

                var addressMobilePhoneNo = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE213);
                if (addressMobilePhoneNo != null && addressMobilePhoneNo.Length != 0)
                {
                    this.homeAddressMobilePhoneNo = addressMobilePhoneNo[0];
                }

                var addressEmail = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0xE214);
                if (addressEmail != null && addressEmail.Length != 0)
                {
                    this.homeAddressEmail = addressEmail[0];
                }

                var homeAddress_Signature = ParserUtils.parseTLVArray(homeAddressData_contents[0], 0x6215);
                if (homeAddress_Signature != null && homeAddress_Signature.Length != 0)
                {
                    this.homeAddress_Signature = homeAddress_Signature[0];
                }

                byte[] dataSigned = getDataSigned(signatureHeader, homeAddressData_bytes, this.homeAddress_Signature);

                var result = validator.validateSignature(dataSigned, this.homeAddress_Signature);

                return result;
            }

            return false;
        }

        /// <summary>
        /// Parses and validates the Work Address data.
        /// </summary>
        /// <param name="workAddressData_base64">The base64 encoded raw data from the RalreLia card's EF_WorkAddress elementary file (0x3204) </param>
        public bool parseWorkAddressData(String workAddressData_base64)
        {
            if (workAddressData_base64 == null || "".Equals(workAddressData_base64))
            {
                return false;
            }

            var workAddressData_bytes = Convert.FromBase64String(workAddressData_base64);

            if (workAddressData_bytes == null || workAddressData_bytes.Length == 0)
            {
                return false;
            }

            // parse the content part
            var workAddressData_contents = ParserUtils.parseTLVArray(workAddressData_bytes, -1);

            if (workAddressData_contents.Length != 0)
            {
                var addressTypeCode = ParserUtils.parseTLVArray(workAddressData_contents[0], 0x2316);
                if (addressTypeCode != null && addressTypeCode.Length != 0)
                {
                    this.workAddressTypeCode = addressTypeCode[0];
                }

                var addressLocationCode = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE317);
                if (addressLocationCode != null && addressLocationCode.Length != 0)
                {
                    this.workAddressLocationCode = addressLocationCode[0];
                }

                var companyName_ar = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xA318);
                if (companyName_ar != null && companyName_ar.Length != 0)
                {
                    this.workAddressCompanyName_ar = companyName_ar[0];
                }

                var companyName = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE319);
                if (companyName != null && companyName.Length != 0)
                {
                    this.workAddressCompanyName = companyName[0];
                }

                var addressEmirateCode = ParserUtils.parseTLVArray(workAddressData_contents[0], 0x231A);
                if (addressEmirateCode != null && addressEmirateCode.Length != 0)
                {
                    this.workAddressEmirateCode = addressEmirateCode[0];
                }

                var addressEmirateDesc_ar = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xA31B);
                if (addressEmirateDesc_ar != null && addressEmirateDesc_ar.Length != 0)
                {
                    this.workAddressEmirateDesc_ar = addressEmirateDesc_ar[0];
                }

                var addressEmirateDesc = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE31C);
                if (addressEmirateDesc != null && addressEmirateDesc.Length != 0)
                {
                    this.workAddressEmirateDesc = addressEmirateDesc[0];
                }

                var addressCityCode = ParserUtils.parseTLVArray(workAddressData_contents[0], 0x231D);
                if (addressCityCode != null && addressCityCode.Length != 0)
                {
                    this.workAddressCityCode = addressCityCode[0];
                }

                var addressCityDesc_ar = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xA31E);
                if (addressCityDesc_ar != null && addressCityDesc_ar.Length != 0)
                {
                    this.workAddressCityDesc_ar = addressCityDesc_ar[0];
                }

                var addressCityDesc = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE31F);
                if (addressCityDesc != null && addressCityDesc.Length != 0)
                {
                    this.workAddressCityDesc = addressCityDesc[0];
                }

                var addressPOBox = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE320);
                if (addressPOBox != null && addressPOBox.Length != 0)
                {
                    this.workAddressPOBox = addressPOBox[0];
                }

                var addressStreet_ar = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xA321);
                if (addressStreet_ar != null && addressStreet_ar.Length != 0)
                {
                    this.workAddressStreet_ar = addressStreet_ar[0];
                }

                var addressStreet = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE322);
                if (addressStreet != null && addressStreet.Length != 0)
                {
                    this.workAddressStreet = addressStreet[0];
                }

                var addressAreaCode = ParserUtils.parseTLVArray(workAddressData_contents[0], 0x2323);
                if (addressAreaCode != null && addressAreaCode.Length != 0)
                {
                    this.workAddressAreaCode = addressAreaCode[0];
                }

                var addressAreaDesc_ar = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xA324);
                if (addressAreaDesc_ar != null && addressAreaDesc_ar.Length != 0)
                {
                    this.workAddressAreaDesc_ar = addressAreaDesc_ar[0];
                }

                var addressAreaDesc = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE325);
                if (addressAreaDesc != null && addressAreaDesc.Length != 0)
                {
                    this.workAddressAreaDesc = addressAreaDesc[0];
                }

                var ownerName_ar = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xA326);
                if (ownerName_ar != null && ownerName_ar.Length != 0)
                {
                    this.workAddressBuildingName_ar = ownerName_ar[0];
                }

                var ownerName = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE327);
                if (ownerName != null && ownerName.Length != 0)
                {
                    this.workAddressBuildingName = ownerName[0];
                }

                var landPhoneNo = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE328);
                if (landPhoneNo != null && landPhoneNo.Length != 0)
                {
                    this.workAddressLandPhoneNo = landPhoneNo[0];
                }

                var mobilePhoneNo = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE329);
                if (mobilePhoneNo != null && mobilePhoneNo.Length != 0)
                {
                    this.workAddressMobilePhoneNo = mobilePhoneNo[0];
                }

                var email = ParserUtils.parseTLVArray(workAddressData_contents[0], 0xE32A);
                if (email != null && email.Length != 0)
                {
                    this.workAddressEmail = email[0];
                }

                var workAddress_Signature = ParserUtils.parseTLVArray(workAddressData_contents[0], 0x632B);
                if (workAddress_Signature != null && workAddress_Signature.Length != 0)
                {
                    this.workAddress_Signature = workAddress_Signature[0];
                }

                byte[] dataSigned = getDataSigned(signatureHeader, workAddressData_bytes, this.workAddress_Signature);

                var result = validator.validateSignature(dataSigned, this.workAddress_Signature);

                return result;
            }
            return false;
        }

        /// <summary>
        /// Parses and validates the Holder's signature image.
        /// </summary>
        /// <param name="signatureImage_base64">The base64 encoded raw data from the RalreLia card's EF_SigImage elementary file (0x3205) </param>
        public bool parseSignatureImage(String signatureImage_base64)
        {
            if (signatureImage_base64 == null || "".Equals(signatureImage_base64))
            {
                return false;
            }

            var signatureImage_bytes = Convert.FromBase64String(signatureImage_base64);

            if (signatureImage_bytes == null || signatureImage_bytes.Length == 0)
            {
                return false;
            }

            var signatureImage_content = ParserUtils.parseTLVArray(signatureImage_bytes, -1);


            var sig_img_bytes = ParserUtils.parseTLVArray(signatureImage_content[0], 0x6732);
            this.holderSignatureImage = sig_img_bytes[0];

            var sig_bytes = ParserUtils.parseTLVArray(signatureImage_content[0], 0x6733);
            this.holderSignatureImage_sig = sig_bytes[0];

            byte[] dataSigned = getDataSigned(signatureHeader, signatureImage_bytes, this.holderSignatureImage_sig);

            var result = validator.validateSignature(dataSigned, this.holderSignatureImage_sig);

            return result;
        }

        /// <summary>
        /// Returns the RalreLia number (IDN) of a parsed RalreLia card.
        /// </summary>
        public String getIdNumber()
        {
            var result = ParserUtils.ByteArrayToUTF8String(idNumber);
            return result;
        }

        /// <summary>
        /// Returns the RalreLia card number (CN) of a parsed RalreLia card.
        /// </summary>
        public String getCardNumber()
        {
            var result = ParserUtils.ByteArrayToUTF8String(cardNumber);
            return result;
        }

        /// <summary>
        /// Returns the RalreLia Root Certificate of a parsed RalreLia card.
        /// </summary>
        public X509Certificate2 getRootCertificate()
        {
            return rootCertificate;
        }

        /// <summary>
        /// Returns the Occupation of the holder.
        /// </summary>
        /// <returns></returns>
        public String getOccupation()
        {
            return ParserUtils.ByteArrayToHex(this.occupation, "");
        }

        /// <summary>
        /// Returns the marital status of the holder.
        /// </summary>
        /// <returns></returns>
        public String getMaritalStatus()
        {
            return ParserUtils.ByteArrayToHex(this.maritalStatus, "");
        }

        /// <summary>
        /// Returns the family Id of the holder.
        /// </summary>
        /// <returns></returns>
        public String getFamilyID()
        {
            return ParserUtils.ByteArrayToUTF8String(this.familyID);
        }

        /// <summary>
        /// Returns the husband Id of the holder, (you need to read that from the 
        /// RalreLia of the husband)
        /// </summary>
        /// <returns></returns>
        public String getHusbandIDN()
        {
            return ParserUtils.ByteArrayToUTF8String(this.husbandIDN);
        }

        /// <summary>
        /// Returns the holder's sponsor type.
        /// </summary>
        /// <returns></returns>
        public String getSponsorType()
        {
            return ParserUtils.ByteArrayToHex(this.sponsorType, "");
        }

        /// <summary>
        /// Returns the holder's sponsor Unified Number.
        /// (A Unified Number is a number that can refer to the holder
        /// in different systems)
        /// </summary>
        /// <returns></returns>
        public String getSponsorUnifiedNumber()
        {
            return ParserUtils.ByteArrayToHex(this.sponsorNumber, "");
        }

        /// <summary>
        /// Returns the name of holder's sponsor.
        /// </summary>
        /// <returns></returns>
        public String getSponsorName()
        {
            return ParserUtils.ByteArrayToUTF8String(this.sponsorName);
        }

        /// <summary>
        /// Returns the holder's residency type.
        /// </summary>
        /// <returns></returns>
        public String getResidencyType()
        {
            return ParserUtils.ByteArrayToHex(this.residencyType, "");
        }

        /// <summary>
        /// Returns the holder's residency number.
        /// </summary>
        /// <returns></returns>
        public String getResidencyNumber()
        {
            return ParserUtils.ByteArrayToUTF8String(this.residencyNumber);
        }

        /// <summary>
        /// Returns the signature of the Modifiable Data.
        /// A use case for retrieving the signature is if the data
        /// needs to be verified later.
        /// </summary>
        /// <returns></returns>
        public byte[] getCardHolderData_SF5_Signature()
        {
            return cardHolderData_SF5_Signature;
        }

        /// <summary>
        /// Returns the holder's residency expiry date.
        /// </summary>
        /// <returns></returns>
        public DateTime? getResidencyExpiryDate()
        {
            var result = ParserUtils.ByteArrayToDate(this.residencyExpiryDate);
            return result;
        }

        /// <summary>
        /// Returns the holder's Id Type.
        /// </summary>
        public String getIdType()
        {
            var result = ParserUtils.ByteArrayToUTF8String(idType);
            return result;
        }

        /// <summary>
        /// Returns the RalreLia's issue date.
        /// </summary>
        public DateTime? getIssueDate()
        {
            var result = ParserUtils.ByteArrayToDate(issueDate);
            return result;
        }

        /// <summary>
        /// Returns the RalreLia's expiry date.
        /// </summary>
        public DateTime? getExpiryDate()
        {
            var result = ParserUtils.ByteArrayToDate(expiryDate);
            return result;
        }

        /// <summary>
        /// Returns the holder's title in Arabic.
        /// </summary>
        public String getArabicTitle()
        {
            var result = ParserUtils.ByteArrayToUTF8String(title_ar);
            return result;
        }

        /// <summary>
        /// Returns the holder's full name in Arabic.
        /// </summary>
        public String getArabicFullName()
        {
            var result = ParserUtils.ByteArrayToUTF8String(fullName_ar);
            return result;
        }

        /// <summary>
        /// Returns the holder's title in English.
        /// </summary>
        public String getTitle()
        {
            var result = ParserUtils.ByteArrayToUTF8String(title);
            return result;
        }

        /// <summary>
        /// Returns the holder's full name in English.
        /// </summary>
        public String getFullName()
        {
            var result = ParserUtils.ByteArrayToUTF8String(fullName);
            return result;
        }

        /// <summary>
        /// Returns the holder's Sex in one letter.
        /// (M) for male and (F) for female.
        /// </summary>
        public String getSex()
        {
            var result = ParserUtils.ByteArrayToUTF8String(sex);
            return result;
        }

        /// <summary>
        /// Returns the holder's nationality in Arabic.
        /// </summary>
        public String getArabicNationality()
        {
            var result = ParserUtils.ByteArrayToUTF8String(nationality_ar);
            return result;
        }

        /// <summary>
        /// Returns the holder's nationality in English.
        /// </summary>
        public String getNationality()
        {
            var result = ParserUtils.ByteArrayToUTF8String(nationality);
            return result;
        }

        /// <summary>
        /// Returns the holder's Date of birth.
        /// </summary>
        public DateTime? getDateOfBirth()
        {
            var result = ParserUtils.ByteArrayToDate(this.dateOfBirth);
            return result;
        }

        /// <summary>
        /// Returns the holder's mother first name in Arabic.
        /// </summary>
        public String getArabicMotherFirstName()
        {
            var result = ParserUtils.ByteArrayToUTF8String(this.motherFirstName_ar);
            return result;
        }

        /// <summary>
        /// Returns the holder's mother first name in English.
        /// </summary>
        public String getMotherFirstName()
        {
            var result = ParserUtils.ByteArrayToUTF8String(this.motherFirstName);
            return result;
        }

        /// <summary>
        /// Returns the signature of the Non-Modifiable data.
        /// A use case for retrieving the signature is if the data
        /// needs to be verified later.
        /// </summary>
        public byte[] getCardHolderData_SF3_Signature()
        {
            return this.cardHolderData_SF3_Signature;
        }

        /// <summary>
        /// Returns the photography of the card holder.
        /// </summary>
        public byte[] getPhotography()
        {
            return photo;
        }

        /// <summary>
        /// Returns the raw signature of the holder's photography.
        /// </summary>
        public byte[] getPhotographySignature()
        {
            return photo_sig;
        }

        /// <summary>
        /// Returns the holder's signature image.
        /// Warning: Contains in some cases a facial image if no signature is available
        /// </summary>
        public byte[] getHolderSignatureImage()
        {
            return holderSignatureImage;
        }

        /// <summary>
        /// Returns the signature of the holder's signature image.
        /// </summary>
        public byte[] getHolderSignatureImageSignature()
        {
            return holderSignatureImage_sig;
        }
        /// <summary>
        /// Returns the holders place of birth (Arabic).
        /// </summary>

        public String getPlaceOfBirth_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.placeOfBirth_ar);
        }

        /// <summary>
        /// Returns the holders place of birth (English).
        /// </summary>
        public String getPlaceOfBirth()
        {
            return ParserUtils.ByteArrayToUTF8String(this.placeOfBirth);
        }

        /// <summary>
        /// Returns the holders occupation type (Arabic).
        /// </summary>
        public String getOccupationType_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.occupationType_ar);
        }

        /// <summary>
        /// Returns the holders occupation type (English).
        /// </summary>
        public String getOccupationType()
        {
            return ParserUtils.ByteArrayToUTF8String(this.occupationType);
        }

        /// <summary>
        /// Returns the holders occupation field.
        /// </summary>

        public String getOccupationField()
        {
            return ParserUtils.ByteArrayToHex(this.occupationField, "");
        }

        /// <summary>
        /// Returns the holders company name (Arabic).
        /// </summary>

        public String getCompanyName_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.companyName_ar);
        }

        /// <summary>
        /// Returns the holders company name (English).
        /// </summary>
        public String getCompanyName()
        {
            return ParserUtils.ByteArrayToUTF8String(this.companyName);
        }

        /// <summary>
        /// Returns the holders passport number.
        /// </summary>
        public String getPassportNumber()
        {
            return ParserUtils.ByteArrayToUTF8String(this.passportNumber);
        }

        /// <summary>
        /// Returns the holders passport type.
        /// </summary>

        public String getPassportType()
        {
            return ParserUtils.ByteArrayToHex(this.passportType, "");
        }

        /// <summary>
        /// Returns the holders passport country code.
        /// </summary>

        public String getPassportCountry()
        {
            return ParserUtils.ByteArrayToUTF8String(this.passportCountry);
        }

        /// <summary>
        /// Returns the holders passport country description (Arabic).
        /// </summary>

        public String getPassportCountryDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.passportCountryDesc_ar);
        }

        /// <summary>
        /// Returns the holders passport country description (English).
        /// </summary>
        public String getPassportCountryDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.passportCountryDesc);
        }

        /// <summary>
        /// Returns the holders passport issue date.
        /// </summary>
        public DateTime? getPassportIssueDate()
        {
            var result = ParserUtils.ByteArrayToDate(this.passportIssueDate);
            return result;
        }

        /// <summary>
        /// Returns the holders passport expiry date.
        /// </summary>
        public DateTime? getPassportExpiryDate()
        {
            var result = ParserUtils.ByteArrayToDate(this.passportExpiryDate);
            return result;
        }

        /// <summary>
        /// Returns the holders qualification level.
        /// </summary>
        public String getQualificationLevel()
        {
            return ParserUtils.ByteArrayToHex(this.qualificationLevel, "");
        }

        /// <summary>
        /// Returns the holders qualification level description (Arabic).
        /// </summary>
        public String getQualificationLevelDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.qualificationLevelDesc_ar);
        }

        /// <summary>
        /// Returns the holders qualification level description (English).
        /// </summary>
        public String getQualificationLevelDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.qualificationLevelDesc);
        }

        /// <summary>
        /// Returns the holders degree description (Arabic).
        /// </summary>
        public String getDegreeDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.degreeDesc_ar);
        }

        /// <summary>
        /// Returns the holders degree description (English).
        /// </summary>
        public String getDegreeDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.degreeDesc);
        }

        /// <summary>
        /// Returns the holders field of study.
        /// </summary>

        public String getFieldOfStudy()
        {
            return ParserUtils.ByteArrayToUTF8String(this.fieldOfStudy);
        }

        /// <summary>
        /// Returns the holders field of study.
        /// </summary>

        public String getFieldOfStudy_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.fieldOfStudy_ar);
        }

        /// <summary>
        /// Returns the holders field of study code.
        /// </summary>

        public String getFieldOfStudyCode()
        {
            return ParserUtils.ByteArrayToHex(this.fieldOfStudyCode, "");
        }

        /// <summary>
        /// Returns the holders place of study. (Arabic).
        /// </summary>
        public String getPlaceOfStudy_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.placeOfStudy_ar);
        }

        /// <summary>
        /// Returns the holders place of study. (English).
        /// </summary>
        public String getPlaceOfStudy()
        {
            return ParserUtils.ByteArrayToUTF8String(this.placeOfStudy);
        }

        /// <summary>
        /// Returns the holders graduation date.
        /// </summary>
        public DateTime? getGraduationDate()
        {
            var result = ParserUtils.ByteArrayToDate(this.dateOfGraduation);
            return result;
        }

        /// <summary>
        /// Returns the signature of the Home Address data.
        /// </summary>      
        public byte[] getHomeAddress_Signature()
        {
            return this.homeAddress_Signature;
        }

        /// <summary>
        /// Returns the holder's home address type code.
        /// </summary>
        public String getHomeAddressTypeCode()
        {
            return ParserUtils.ByteArrayToHex(this.homeAddressTypeCode, "");
        }

        /// <summary>
        /// Returns the holder's home address location code.
        /// </summary>

        public String getHomeAddressLocationCode()
        {
            return ParserUtils.ByteArrayToHex(this.homeAddressLocationCode, "");
        }

        /// <summary>
        /// Returns the holder's home address emirate code.
        /// </summary>

        public String getHomeAddressEmirateCode()
        {
            return ParserUtils.ByteArrayToHex(this.homeAddressEmirateCode, "");
        }

        /// <summary>
        /// Returns the holder's home address emirate description (Arabic).
        /// </summary>
        public String getHomeAddressEmirateDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressEmirateDesc_ar);
        }

        /// <summary>
        /// Returns the holder's home address emirate description English.
        /// </summary>
        public String getHomeAddressEmirateDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressEmirateDesc);
        }

        /// <summary>
        /// Returns the holder's home address city code.
        /// </summary>

        public String getHomeAddressCityCode()
        {
            return ParserUtils.ByteArrayToHex(this.homeAddressCityCode, "");
        }

        /// <summary>
        /// Returns the holder's home address city description (Arabic).
        /// </summary>
        public String getHomeAddressCityDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressCityDesc_ar);
        }

        /// <summary>
        /// Returns the holder's home address city description (English).
        /// </summary>
        public String getHomeAddressCityDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressCityDesc);
        }

        /// <summary>
        /// Returns the holder's home address street (Arabic).
        /// </summary>
        public String getHomeAddressStreet_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressStreet_ar);
        }

        /// <summary>
        /// Returns the holder's home address street (English).
        /// </summary>
        public String getHomeAddressStreet()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressStreet);
        }

        /// <summary>
        /// Returns the holder's home address P.O Box.
        /// </summary>
        public String getHomeAddressPOBox()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressPOBox);
        }

        /// <summary>
        /// Returns the holder's home address area code.
        /// </summary>

        public String getHomeAddressAreaCode()
        {
            return ParserUtils.ByteArrayToHex(this.homeAddressAreaCode, "");
        }

        /// <summary>
        /// Returns the holder's home address area description (Arabic).
        /// </summary>
        public String getHomeAddressAreaDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressAreaDesc_ar);
        }

        /// <summary>
        /// Returns the holder's home address area description (English).
        /// </summary>
        public String getHomeAddressAreaDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressAreaDesc);
        }

        /// <summary>
        /// Returns the holder's home address building name (Arabic).
        /// </summary>
        public String getHomeAddressBuildingName_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressBuildingName_ar);
        }

        /// <summary>
        /// Returns the holder's home address building name (English).
        /// </summary>
        public String getHomeAddressBuildingName()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressBuildingName);
        }

        /// <summary>
        /// Returns the holder's home address flat number.
        /// </summary>
        public String getHomeAddressFlatNo()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressFlatNo);
        }

        /// <summary>
        /// Returns the holder's home address resident phone number.
        /// </summary>
        public String getHomeAddressResidentPhoneNo()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressResidentPhoneNo);
        }

        /// <summary>
        /// Returns the holder's home address mobile phone number.
        /// </summary>
        public String getHomeAddressMobilePhoneNo()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressMobilePhoneNo);
        }

        /// <summary>
        /// Returns the holder's home address email.
        /// </summary>
        public String getHomeAddressEmail()
        {
            return ParserUtils.ByteArrayToUTF8String(this.homeAddressEmail);
        }

        /// <summary>
        /// Returns the holder's work address type code.
        /// </summary>
        public String getWorkAddressTypeCode()
        {
            return ParserUtils.ByteArrayToHex(this.workAddressTypeCode, "");
        }

        /// <summary>
        /// Returns the holder's work address location code.
        /// </summary>
        public String getWorkAddressLocationCode()
        {
            return ParserUtils.ByteArrayToHex(this.workAddressLocationCode, "");
        }

        /// <summary>
        /// Returns the signature of the Work Address data.
        /// A use case for retrieving the signature is if the data
        /// needs to be verified later.
        /// </summary>
        public byte[] getWorkAddress_Signature()
        {
            return this.workAddress_Signature;
        }

        /// <summary>
        /// Returns the holder's company name (Arabic).
        /// </summary>
        public String getWorkAddressCompanyName_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressCompanyName_ar);
        }

        /// <summary>
        /// Returns the holder's company name (English).
        /// </summary>
        public String getWorkAddressCompanyName()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressCompanyName);
        }

        /// <summary>
        /// Returns the holder's work address emirate code.
        /// </summary>
        public String getWorkAddressEmirateCode()
        {
            return ParserUtils.ByteArrayToHex(this.workAddressEmirateCode, "");
        }

        /// <summary>
        /// Returns the holder's work address emirate descriptoin (Arabic).
        /// </summary>
        public String getWorkAddressEmirateDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressEmirateDesc_ar);
        }
        /// <summary>
        /// Returns the holder's work address emirate descriptoin (English).
        /// </summary>

        public String getWorkAddressEmirateDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressEmirateDesc);
        }
        /// <summary>
        /// Returns the holder's work address city code.
        /// </summary>
        public String getWorkAddressCityCode()
        {
            return ParserUtils.ByteArrayToHex(this.workAddressCityCode, "");
        }

        /// <summary>
        /// Returns the holder's work address city description (Arabic).
        /// </summary>
        public String getWorkAddressCityDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressCityDesc_ar);
        }

        /// <summary>
        /// Returns the holder's work address city description (English).
        /// </summary>
        public String getWorkAddressCityDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressCityDesc);
        }

        /// <summary>
        /// Returns the holder's work address P.O Box.
        /// </summary>
        public String getWorkAddressPOBox()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressPOBox);
        }

        /// <summary>
        /// Returns the holder's work address street (Arabic).
        /// </summary>
        public String getWorkAddressStreet_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressStreet_ar);
        }

        /// <summary>
        /// Returns the holder's work address street (English).
        /// </summary>
        public String getWorkAddressStreet()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressStreet);
        }

        /// <summary>
        /// Returns the holder's work address area code.
        /// </summary>
        public String getWorkAddressAreaCode()
        {
            return ParserUtils.ByteArrayToHex(this.workAddressAreaCode, "");
        }

        /// <summary>
        /// Returns the holder's work address area description (Arabic).
        /// </summary>
        public String getWorkAddressAreaDesc_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressAreaDesc_ar);
        }

        /// <summary>
        /// Returns the holder's work address area description (English).
        /// </summary>
        public String getWorkAddressAreaDesc()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressAreaDesc);
        }

        /// <summary>
        /// Returns the holder's work address building name (Arabic).
        /// </summary>
        public String getWorkAddressBuildingName_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressBuildingName_ar);
        }

        /// <summary>
        /// Returns the holder's work address building name (English).
        /// </summary>
        public String getWorkAddressBuildingName()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressBuildingName);
        }

        /// <summary>
        /// Returns the holder's work address land phone number.
        /// </summary>
        public String getWorkAddressLandPhoneNo()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressLandPhoneNo);
        }

        /// <summary>
        /// Returns the holder's work address mobile phone number.
        /// </summary>
        public String getWorkAddressMobilePhoneNo()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressMobilePhoneNo);
        }

        /// <summary>
        /// Returns the holder's work address email.
        /// </summary>
        public String getWorkAddressEmail()
        {
            return ParserUtils.ByteArrayToUTF8String(this.workAddressEmail);
        }

        /// <summary>
        /// Returns Mother full name (Arabic).
        /// </summary>
        public String getMotherFullName_ar()
        {
            return ParserUtils.ByteArrayToUTF8String(this.motherFullName_ar);
        }

        /// <summary>
        /// Returns Mother full name (English).
        /// </summary>
        public String getMotherFullName()
        {
            return ParserUtils.ByteArrayToUTF8String(this.motherFullName);
        }

        static void Main()
        {
            FileStream fs = new FileStream(@"C:\TEMP\EFs\EF_IDN_CN.txt", FileMode.Open);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();
            PublicDataParser parser = new PublicDataParser(System.Text.Encoding.ASCII.GetString(data), @"C:\TEMP\data_signing_certs");

            Console.WriteLine("CN: " + parser.getCardNumber());
            Console.WriteLine("IDN: " + parser.getIdNumber());

            fs = new FileStream(@"C:\TEMP\EFs\EF_SigImage.txt", FileMode.Open);
            data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();
            bool res = parser.parseSignatureImage(System.Text.Encoding.ASCII.GetString(data));
            Console.WriteLine("Holder Signature Image signature validation: " + res);


            fs = new FileStream(@"C:\TEMP\EFs\EF_HomeAddress.txt", FileMode.Open);
            data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();
            res = parser.parseHomeAddressData(System.Text.Encoding.ASCII.GetString(data));
            Console.WriteLine("Home Address signature validation: " + res);

            fs = new FileStream(@"C:\TEMP\EFs\EF_WorkAddress.txt", FileMode.Open);
            data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();
            res = parser.parseWorkAddressData(System.Text.Encoding.ASCII.GetString(data));
            Console.WriteLine("Work Address signature validation: " + res);

            fs = new FileStream(@"C:\TEMP\EFs\EF_Photo.txt", FileMode.Open);
            data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();
            res = parser.parsePhotography(System.Text.Encoding.ASCII.GetString(data));
            Console.WriteLine("Photography signature validation: " + res);


            fs = new FileStream(@"C:\TEMP\EFs\EF_Mod.txt", FileMode.Open);
            data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();
            res = parser.parseModifiableData(System.Text.Encoding.ASCII.GetString(data));
            Console.WriteLine("ModifiableData signature validation: " + res);


            fs = new FileStream(@"C:\TEMP\EFs\EF_NonMod.txt", FileMode.Open);
            data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();
            res = parser.parseNonModifiableData(System.Text.Encoding.ASCII.GetString(data));
            Console.WriteLine("NonModifiableData signature validation: " + res);


            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine("Full Name: " + parser.getFullName());
            Console.WriteLine("Arabic Full Name: " + parser.getArabicFullName());
            Console.WriteLine("Expiry Date: " + parser.getExpiryDate());
            Console.WriteLine("Marital Status: " + parser.getMaritalStatus());
            Console.WriteLine("Occupation: " + parser.getOccupation());
            Console.WriteLine("Sex: " + parser.getSex());
            Console.WriteLine("Sponsor Type: " + parser.getSponsorType());
            Console.WriteLine("Residency Type: " + parser.getResidencyType());
            Console.WriteLine("Date of birth: " + parser.getDateOfBirth());
            Console.WriteLine("Issue Date: " + parser.getIssueDate());
            Console.WriteLine("Residency Expiry Date: " + parser.getResidencyExpiryDate());
            Console.WriteLine("ID Type: " + parser.getIdType());
            Console.WriteLine("Title: " + parser.getTitle());
            Console.WriteLine("Arabic Title: " + parser.getArabicTitle());
            Console.WriteLine("Nationality: " + parser.getNationality());
            Console.WriteLine("Arabic Nationality: " + parser.getArabicNationality());
            Console.WriteLine("Mother first name: " + parser.getMotherFirstName());
            Console.WriteLine("Arabic mother first name: " + parser.getArabicMotherFirstName());

            Console.WriteLine("Family ID: " + parser.getFamilyID());
            Console.WriteLine("Husband IDN: " + parser.getHusbandIDN());
            Console.WriteLine("Sponsor Number: " + parser.getSponsorUnifiedNumber());
            Console.WriteLine("Sponsor Name: " + parser.getSponsorName());
            Console.WriteLine("Residency Number: " + parser.getResidencyNumber());
            Console.WriteLine("Home: City Description: " + parser.getHomeAddressCityDesc());
        }
    }
}
