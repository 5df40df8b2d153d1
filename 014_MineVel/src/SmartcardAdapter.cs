/*
 * Wraps a SmartChip object that lists readers, checks for an inserted card and reads one. It
 * exposes what a read leaves in the static StaticDataFeilds holder through one getter per field.
 * processChip first resets every holder field and only then calls readChip, so getters used after
 * a read return either that card's values or null. Because the holder is static, every adapter
 * instance in the process sees and resets the same values. Most string getters pass through
 * validateOutPutForNull, which turns a few blank forms into null. The error and image getters
 * return stored values as they are, and getIDType maps the stored type string to a number.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Drawing.Imaging;

namespace MineVel
{
    public class SmartCardAdapter
    {
        /// <summary>
        /// The single SmartChip built by the constructor; listing, insertion checks and reads all
        /// go through it, and no method here checks it for null.
        /// </summary>
        SmartChip SmartChip;

        /// <summary>
        /// The log flag and path go straight to SmartChip and are not kept by the adapter; if the
        /// SmartChip constructor throws, the exception is rethrown, so no adapter is returned
        /// without a chip object.
        /// </summary>
        public SmartCardAdapter(bool log,string log_path)
        {
            try
            {
                SmartChip = new SmartChip(log, log_path);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns SmartChip's device list unchanged, with no filtering, sorting or null check done
        /// here.
        /// </summary>
        public List<string> getDevicelist()
        {
            return SmartChip.deviceList();
        }
        /// <summary>
        /// Returns readChip's result unchanged; the holder is cleared first whether or not the read
        /// later succeeds.
        /// </summary>
        public bool processChip(string readerName)
        {
            // The reset has to come before readChip and not after it, or the values just read from
            // the card would be wiped; clearing first means any field readChip does not write
            // reads back as null instead of keeping the previous card's value.
            clearValues();
            return SmartChip.readChip(readerName);
        }

        /// <summary>
        /// Only delegates and does not touch the holder, so it can be polled between reads without
        /// losing the last card's values.
        /// </summary>
        public bool isSmartCardInserted(string readerName)
        {
            return SmartChip.isSmartCardInserted(readerName);
        }

        /// <summary>
        /// Resets every holder field the getters read, so one card's data cannot leak into the next
        /// read; it is called only from processChip. The empty catch swallows any exception, and
        /// the assignments after the failing one are then skipped.
        /// </summary>
        private void clearValues()
        {
            try
            {


                // A holder field that is not reset in this list keeps its value from the previous
                // card across processChip calls, even when the new card does not carry it.
                StaticDataFeilds.firstName = null;
                StaticDataFeilds.middleName = null;
                StaticDataFeilds.lastName = null;
                StaticDataFeilds.gender = null;
                StaticDataFeilds.dateOfBirth = null;
                StaticDataFeilds.address1 = null;
                StaticDataFeilds.address2 = null;
                StaticDataFeilds.city = null;
                StaticDataFeilds.state = null;
                StaticDataFeilds.zip = null;
                StaticDataFeilds.issueCountry = null;
                StaticDataFeilds.nationality = null;
                StaticDataFeilds.documentNumber = null;
                StaticDataFeilds.personalNumber = null;
                StaticDataFeilds.issueDate = null;
                StaticDataFeilds.expiryDate = null;
                StaticDataFeilds.optionalData1 = null;
                StaticDataFeilds.optionalData2 = null;
                StaticDataFeilds.personalEyeColor = null;
                StaticDataFeilds.personalHeight = null;
                StaticDataFeilds.issuingPlace = null;
                StaticDataFeilds.placeOfBirth = null;
                StaticDataFeilds.countryOfBirth = null;
                // idType is the one field reset to a value instead of null; "OC" matches none of
                // the strings getIDType tests, so it reports 5 until readChip stores a recognized
                // type.
                StaticDataFeilds.idType = "OC";
                StaticDataFeilds.errorMessage = null;
                // Nulling the image arrays drops the previous card's pictures; after a read that
                // stores no face image, getFaceImage passes null to Compressor.compressFaceImage.
                StaticDataFeilds.fullImage = null;
                StaticDataFeilds.faceImage = null;
                StaticDataFeilds.errorCode = null;
                StaticDataFeilds.nationality_code2 = null;
                StaticDataFeilds.nationality_fullname = null;
                StaticDataFeilds.issueCountry_code2 = null;
                StaticDataFeilds.issueCountry_fullname = null;
                StaticDataFeilds.visaNumber = null;
                StaticDataFeilds.arabicName = null;
                StaticDataFeilds.mobileNumber = null;
                StaticDataFeilds.fathersName = null;
                StaticDataFeilds.mothersName = null;
                StaticDataFeilds.registeredCity = null;
                StaticDataFeilds.registeredTown = null;
		        StaticDataFeilds.arabicDocumentNumber=null;
                StaticDataFeilds.arabicNationality=null;
                StaticDataFeilds.idCardType=null;
                StaticDataFeilds.martialStatus=null;
                StaticDataFeilds.occupation=null;
                StaticDataFeilds.CompanyNameArabic=null;
                StaticDataFeilds.FieldofStudyArabic=null;
                StaticDataFeilds.FieldofStudyEnglish=null;
                StaticDataFeilds.PassportIssueCountryDescriptionArabic=null;
                StaticDataFeilds.QualificationLevelDescriptionArabic=null;
                StaticDataFeilds.CompanyNameEnglish=null;
                StaticDataFeilds.OccupationField=null;
                StaticDataFeilds.PassportIssueCountry=null;
                StaticDataFeilds.PassportIssueCountryDescriptionEnglish=null;
                StaticDataFeilds.PassportExpiryDate=null;
                StaticDataFeilds.PassportIssueDate=null;
                StaticDataFeilds.PassportNumber=null;
                StaticDataFeilds.PassportType=null;
                StaticDataFeilds.QualificationLevel=null;
                StaticDataFeilds.QualificationLevelDescriptionEnglish=null;
                StaticDataFeilds.ResidencyExpiryDate=null;
                StaticDataFeilds.ResidencyNumber=null;
                StaticDataFeilds.ResidencyType=null;
                StaticDataFeilds.SponsorNumber=null;
                StaticDataFeilds.SponsorType=null;
                StaticDataFeilds.HomeAreaCode=null;
                StaticDataFeilds.HomeAddressTypeCode=null;
                StaticDataFeilds.HomeAreaDescriptionArabic=null;
                StaticDataFeilds.HomeAreaDescriptionEnglish=null;
                StaticDataFeilds.HomeCityCode=null;
                StaticDataFeilds.HomeCityDescriptionArabic=null;
                StaticDataFeilds.HomeCityDescriptionEnglish=null;
                StaticDataFeilds.EmirateCode=null;
                StaticDataFeilds.EmirateDescriptionArabic = null;
                StaticDataFeilds.POBox = null;
                StaticDataFeilds.HomeStreetArabic=null;
                StaticDataFeilds.HomeStreetEnglish=null;
                StaticDataFeilds.EmirateDescriptionEnglish=null;
                StaticDataFeilds.spouseName = null;
                StaticDataFeilds.cardNumber = null;
                StaticDataFeilds.fullName = null;
                

            }
            catch (Exception)
            {

            }
        }
     

        /// <summary>
        /// Returns null for exactly four inputs: null, the empty string, one space and two spaces;
        /// no trimming is done, so any other value comes back unchanged. The comparisons use string
        /// equality, which compares contents and accepts null without throwing.
        /// </summary>
        private String validateOutPutForNull(String input)
        {
            try
            {

                if (input == null)
                    return null;
                if (input == "")
                    return null;
                if (input == " ")
                    return null;
                if (input == "  ")
                    return null;
                // For example " " becomes null, but three spaces, a tab, or " A" with its leading
                // space are returned exactly as stored.
                return input;


            }
            catch (Exception)
            {
                return input;
            }
        }

        /// <summary>
        /// The error message and code bypass validateOutPutForNull, so an empty or blank value
        /// comes back as stored rather than as null, unlike the field getters below.
        /// </summary>
        public String getErrorMessage()
        {
            return StaticDataFeilds.errorMessage;
        }

        public string getErrorCode()
        {
            return StaticDataFeilds.errorCode;
        }

        public String getArabicNationality()
        {
            // Each field getter from here on reads one holder field through validateOutPutForNull
            // and keeps no state of its own, so its value is whatever the last processChip left,
            // by any adapter instance.
            return validateOutPutForNull(StaticDataFeilds.arabicNationality);
        }

        /// <summary>
        /// Named without the get prefix the other getters use; callers must use this name as
        /// written.
        /// </summary>
        public String EmirateDescriptionEnglish()
        {
            return validateOutPutForNull(StaticDataFeilds.EmirateDescriptionEnglish);
        }

        public String getHomeStreetEnglish()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeStreetEnglish);
        }

        public String getHomeStreetArabic()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeStreetArabic);
        }

        public String getPOBox()
        {
            return validateOutPutForNull(StaticDataFeilds.POBox);
        }

        public String getEmirateDescriptionArabic()
        {
            return validateOutPutForNull(StaticDataFeilds.EmirateDescriptionArabic);
        }

        public String getEmirateCode()
        {
            return validateOutPutForNull(StaticDataFeilds.EmirateCode);
        }

        public String getHomeCityDescriptionEnglish()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeCityDescriptionEnglish);
        }

        public String getHomeCityDescriptionArabic()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeCityDescriptionArabic);
        }

        public String getHomeCityCode()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeCityCode);
        }

        public String getHomeAreaDescriptionEnglish()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeAreaDescriptionEnglish);
        }

        public String getHomeAreaDescriptionArabic()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeAreaDescriptionArabic);
        }

        public String getHomeAddressTypeCode()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeAddressTypeCode);
        }

        public String getHomeAreaCode()
        {
            return validateOutPutForNull(StaticDataFeilds.HomeAreaCode);
        }

        public String getSponsorType()
        {
            return validateOutPutForNull(StaticDataFeilds.SponsorType);
        }

        public String getSponsorNumber()
        {
            return validateOutPutForNull(StaticDataFeilds.SponsorNumber);
        }

        public String getResidencyType()
        {
            return validateOutPutForNull(StaticDataFeilds.ResidencyType);
        }

        public String getResidencyNumber()
        {
            return validateOutPutForNull(StaticDataFeilds.ResidencyNumber);
        }

        public String getResidencyExpiryDate()
        {
            return validateOutPutForNull(StaticDataFeilds.ResidencyExpiryDate);
        }

        public String getQualificationLevelDescriptionEnglish()
        {
            return validateOutPutForNull(StaticDataFeilds.QualificationLevelDescriptionEnglish);
        }

        public String getQualificationLevel()
        {
            return validateOutPutForNull(StaticDataFeilds.QualificationLevel);
        }

        public String getPassportType()
        {
            return validateOutPutForNull(StaticDataFeilds.PassportType);
        }

        public String getPassportNumber()
        {
            return validateOutPutForNull(StaticDataFeilds.PassportNumber);
        }

        public String getPassportIssueDate()
        {
            return validateOutPutForNull(StaticDataFeilds.PassportIssueDate);
        }

        public String getPassportExpiryDate()
        {
            return validateOutPutForNull(StaticDataFeilds.PassportExpiryDate);
        }

        public String getPassportIssueCountryDescriptionEnglish()
        {
            return validateOutPutForNull(StaticDataFeilds.PassportIssueCountryDescriptionEnglish);
        }

        public String getPassportIssueCountry()
        {
            return validateOutPutForNull(StaticDataFeilds.PassportIssueCountry);
        }

        public String getOccupationField()
        {
            return validateOutPutForNull(StaticDataFeilds.OccupationField);
        }

        public String getCompanyNameEnglish()
        {
            return validateOutPutForNull(StaticDataFeilds.CompanyNameEnglish);
        }

        public String getQualificationLevelDescriptionArabic()
        {
            return validateOutPutForNull(StaticDataFeilds.QualificationLevelDescriptionArabic);
        }

        public String getPassportIssueCountryDescriptionArabic()
        {
            return validateOutPutForNull(StaticDataFeilds.PassportIssueCountryDescriptionArabic);
        }

        public String getCardNumber()
        {
            return validateOutPutForNull(StaticDataFeilds.cardNumber);
        }

        public String getFieldofStudyEnglish()
        {
            return validateOutPutForNull(StaticDataFeilds.FieldofStudyEnglish);
        }

        public String getFieldofStudyArabic()
        {
            return validateOutPutForNull(StaticDataFeilds.FieldofStudyArabic);
        }

        public String getCompanyNameArabic()
        {
            return validateOutPutForNull(StaticDataFeilds.CompanyNameArabic);
        }

        public String getIDCardType()
        {
            return validateOutPutForNull(StaticDataFeilds.idCardType);
        }

        public String getMartialStatus()
        {
            return validateOutPutForNull(StaticDataFeilds.martialStatus);
        }

        public String getOccupation()
        {
            return validateOutPutForNull(StaticDataFeilds.occupation);
        }

        /// <summary>
        /// Compresses the stored face image through Compressor on every call, so the work is
        /// repeated each time; getUnCompressedFaceImage reads the same field without that step.
        /// </summary>
        public byte[] getFaceImage()
        {
           return Compressor.compressFaceImage(StaticDataFeilds.faceImage);
        }

        /// <summary>
        /// Returns the stored array reference itself, so a caller that changes its bytes changes
        /// what both image getters return until the next clearValues.
        /// </summary>
        public byte[] getUnCompressedFaceImage()
        {
            return StaticDataFeilds.faceImage;
        }

        public String getFirstName()
        {
            return validateOutPutForNull(StaticDataFeilds.firstName);
        }

        public String getFullName()
        {
            return validateOutPutForNull(StaticDataFeilds.fullName);
        }



        public String getArabicName()
        {
            return validateOutPutForNull(StaticDataFeilds.arabicName);
        }

        public String getMiddleName()
        {
            return validateOutPutForNull(StaticDataFeilds.middleName);
        }

        public String getLastName()
        {
            return validateOutPutForNull(StaticDataFeilds.lastName);
        }

        public String getAddress()
        {
            return validateOutPutForNull(StaticDataFeilds.address1);
        }

        public String getAddress2()
        {
            return validateOutPutForNull(StaticDataFeilds.address2);
        }

        public String getCity()
        {
            return validateOutPutForNull(StaticDataFeilds.city);
        }

        public String getZip()
        {
            return validateOutPutForNull(StaticDataFeilds.zip);
        }

        public String getState()
        {
            return validateOutPutForNull(StaticDataFeilds.state);
        }

      
        /// <summary>
        /// Country code, full name and two-character code come from three separate holder fields,
        /// issueCountry, issueCountry_fullname and issueCountry_code2; nothing here checks that
        /// they agree.
        /// </summary>
        public String getCountryCharCode3()
        {
            return validateOutPutForNull(StaticDataFeilds.issueCountry);
        }

        public String getCountryFullName()
        {
            return validateOutPutForNull(StaticDataFeilds.issueCountry_fullname);
        }

        public String getCountryCharCode2()
        {
            return validateOutPutForNull(StaticDataFeilds.issueCountry_code2);
        }

        public String getGender()
        {
            return validateOutPutForNull(StaticDataFeilds.gender);
        }

        public String getDateOfBirth()
        {
            return validateOutPutForNull(StaticDataFeilds.dateOfBirth);
        }

        public String getMobileNumber()
        {
            return validateOutPutForNull(StaticDataFeilds.mobileNumber);
        }

        public String getNationalityCode2()
        {
            return validateOutPutForNull(StaticDataFeilds.nationality_code2);
        }

        /// <summary>
        /// Reads the plain nationality field, while the code-two and full-name getters read the
        /// fields with the _code2 and _fullname suffixes.
        /// </summary>
        public String getNationalityCode3()
        {
           
            return validateOutPutForNull(StaticDataFeilds.nationality);
            
        }

        public String getNationalityFullName()
        {
            return validateOutPutForNull(StaticDataFeilds.nationality_fullname);
        }

        public String getArabicDocumentNumber()
        {
            return validateOutPutForNull(StaticDataFeilds.arabicDocumentNumber);
        }

        /// <summary>
        /// Keeps only ASCII letters A to Z, a to z and the space, dropping digits, punctuation and
        /// every non-ASCII letter such as Arabic or accented characters. For example "O'NEIL-SMITH
        /// 2" gives "ONEILSMITH " with the trailing space kept. Null input returns null, but input
        /// with no kept characters returns an empty string, not null.
        /// </summary>
        private String allowAlphabetsOnly(String str)
        {
            try
            {
                if (str != null)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (char c in str)
                    {
                        // Spaces are kept and never collapsed, so runs of spaces and leading or
                        // trailing spaces survive the filter.
                        if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == ' ')
                        {
                            sb.Append(c);
                        }
                    }
                    return sb.ToString();
                }
                else { return null; }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public String getDocumentNumber()
        {
            return validateOutPutForNull(StaticDataFeilds.documentNumber);
        }

        public String getPersonalNumber()
        {
            return validateOutPutForNull(StaticDataFeilds.personalNumber);
        }

        public String getIssueDate()
        {
            return validateOutPutForNull(StaticDataFeilds.issueDate);
        }

        public String getExpiryDate()
        {
            return validateOutPutForNull(StaticDataFeilds.expiryDate);
        }

        public String getOptionalData1()
        {
            return validateOutPutForNull(StaticDataFeilds.optionalData1);
        }

        public String getOptionalData2()
        {
            return validateOutPutForNull(StaticDataFeilds.optionalData2);
        }

        public String getPersonalEyeColor()
        {
            return validateOutPutForNull(StaticDataFeilds.personalEyeColor);
        }

        public String getPersonalHeight()
        {
            return validateOutPutForNull(StaticDataFeilds.personalHeight);
        }

        public String getIssuingPlace()
        {
            return validateOutPutForNull(StaticDataFeilds.issuingPlace);
        }

        public String getPlaceOfBirth()
        {
            return validateOutPutForNull(StaticDataFeilds.placeOfBirth);
        }

        public String getCountryOfBirth()
        {
            return validateOutPutForNull(StaticDataFeilds.countryOfBirth);
        }
       

        public String getSpouseName()
        {
            return validateOutPutForNull(StaticDataFeilds.spouseName);
        }

        /// <summary>
        /// Maps the stored type string to a number: "P" gives 1, "DL" 2, "NID" 3, "V" 4 and "RES"
        /// 6. Matching is exact and case-sensitive, so "p", "P " or null fall through. Because the
        /// five strings are distinct, the order of the checks does not change the result.
        /// </summary>
        public int getIDType()
        {
            try
            {

                if (StaticDataFeilds.idType == "P") return 1;
                if (StaticDataFeilds.idType == "NID") return 3;
                if (StaticDataFeilds.idType == "DL") return 2;
                if (StaticDataFeilds.idType == "V") return 4;
                if (StaticDataFeilds.idType == "RES") return 6;
               
                // 5 is the fallback for every unmatched value, including the "OC" set by
                // clearValues, so a card whose type was never set reports 5.
                return 5;
            }
            catch (Exception)
            {
                // The catch gives the same fallback, so this method returns one of 1, 2, 3, 4, 5
                // or 6 and never throws from inside the try.
                return 5;

            }
        
        }


    }
}
