
namespace pr
{
	public enum PR_APP_TYPE
	{
		/// <summary>
		/// e.g. DL  (PR_GetDocType()==&quot;DE&quot; || &quot;SE&quot;)
		/// </summary>
		PR_APP_ISODL = 4,
		PR_APP_ESIGN = 3,
		/// <summary>
		/// e.g.eID  (PR_GetDocType()==&quot;ID&quot;)
		/// </summary>
		PR_APP_EID = 2,
		/// <summary>
		/// e.g.epassport  (PR_GetDocType()==&quot;P&lt;&quot;)
		/// </summary>
		PR_APP_EPASSPORT = 1,
		PR_APP_NONE = 0
	}

	public enum PR_AUTH_PROC
	{
		PR_BAP = 8,
		/// <summary>
		/// pace/bac via application id selection
		/// </summary>
		PR_SELECT_APPLICATION = 7,
		PR_ACTIVE_AUTH = 6,
		PR_CHIP_AUTH = 5,
		PR_BAC = 4,
		PR_PACE = 3,
		PR_TERMINAL_AUTH = 2,
		/// <summary>
		/// PA (SOD)
		/// </summary>
		PR_PASSIVE_AUTH = 1,
		PR_NO_AUTH_PROCESS = 0
	}

	public enum PR_BCTYPE
	{
		/// <summary>
		/// aztec code (2D) The capability of an Azte symbol to encode 3832 digits, 3067 letters or 1914 bytes of data.
		/// </summary>
		PR_BCTYPE_AZTEC = 9,
		/// <summary>
		/// QR code (2D) This high-capacity encoding of data can hold any type of file, including binary and kanji, and can store the equivalent of more than 7,000 characters.
		/// </summary>
		PR_BCTYPE_QR = 8,
		/// <summary>
		/// 2D matrix
		/// </summary>
		PR_BCTYPE_DATAMATRIX = 7,
		/// <summary>
		/// 1D
		/// </summary>
		PR_BCTYPE_INTER25 = 6,
		/// <summary>
		/// 2D stacked
		/// </summary>
		PR_BCTYPE_PDF417 = 5,
		/// <summary>
		/// uppercase, lowercase, numeric
		/// </summary>
		PR_BCTYPE_CODE128 = 4,
		/// <summary>
		/// uppercase, numeric plus 7 special chars (default)
		/// </summary>
		PR_BCTYPE_CODE39 = 3,
		/// <summary>
		/// numeric 13 digits
		/// </summary>
		PR_BCTYPE_EAN13 = 2,
		/// <summary>
		/// numeric 8 digits
		/// </summary>
		PR_BCTYPE_EAN8 = 1
	}

	public enum PR_BUZZER
	{
		/// <summary>
		/// do a single beep when READY to SCAN (since 5.9)
		/// </summary>
		PR_SLC_BUZZER = 192
	}

	public enum PR_CERTIFICATE_SELECTION
	{
		/// <summary>
		/// documents with REVOKED keys
		/// </summary>
		PR_SEL_CERT_REVOKED = 0x200,
		/// <summary>
		/// documents with EXPIRED keys
		/// </summary>
		PR_SEL_CERT_EXPIRED = 0x100
	}

	public enum PR_CHKERR
	{
		PR_CHKERR_CHECKSUM = 203,
		PR_CHKERR_ILLEGAL_CHECKSUM = 202,
		/// <summary>
		/// illegal data (currently only used for ISO check character based on passport carrier technical specification)
		/// </summary>
		PR_CHKERR_ILLEGAL_CHAR = 201,
		/// <summary>
		/// error in data ( PR_FIELDS::status[]::status_bitfield , obsolete!)
		/// </summary>
		PR_CHKERR_ERROR = 200,
		/// <summary>
		/// there was a warning from OCR field
		/// </summary>
		PR_CHKERR_OCR_WARNING = 102,
		/// <summary>
		/// result of cross-check between information in data groups
		/// </summary>
		PR_CHKERR_DATA_INTEGRITY = 101,
		/// <summary>
		/// warning in data ( PR_FIELDS::status[]::status_bitfield , obsolete!)
		/// </summary>
		PR_CHKERR_WARNING = 100,
		/// <summary>
		/// status field without checksum
		/// </summary>
		PR_CHKERR_NO_CHECKSUM = 1,
		/// <summary>
		/// no errors
		/// </summary>
		PR_CHKERR_OK = 0
	}

	public enum PR_DATA_TYPE
	{
		PR_DATA_TYPE_STRUCT = 112984320,
		PR_DATA_TYPE_TIME = 34,
		PR_DATA_TYPE_DATE = 33,
		PR_DATA_TYPE_DATETIME = 32,
		PR_DATA_TYPE_INT32 = 20,
		PR_DATA_TYPE_INT16 = 18,
		PR_DATA_TYPE_INT8 = 17,
		/// <summary>
		/// LDS: UTF-16 coding (ICAO PKI INTEROPERABILITY SPECIFICATIONS Version 1.1)
		/// </summary>
		PR_DATA_TYPE_UNICODE = 2,
		PR_DATA_TYPE_ASCII = 1,
		PR_DATA_TYPE_BINARY = 0,
		PR_DATA_TYPE_STRUCT_IMAGE_INFORMATION = 112984328,
		PR_DATA_TYPE_STRUCT_FEATURE_POINTS = 112984324,
		PR_DATA_TYPE_STRUCT_FACIAL_INFORMATION = 112984322,
		PR_DATA_TYPE_STRUCT_FACIAL_RECORD_HEADER = 112984321
	}

	public enum PR_DOCFIELD
	{
		/// <summary>
		/// can be checked to see if other security features are present optional
		/// </summary>
		PR_DF_AUTHENTICITY = 10500,
		PR_DF_EYECOLOR = 10492,
		PR_DF_WEIGHT = 10491,
		PR_DF_HEIGHT = 10490,
		/// <summary>
		/// image
		/// </summary>
		PR_DF_FACE = 10400,
		PR_DF_OUTPUT_CODE = 10306,
		PR_DF_SUPPLIER = 10305,
		PR_DF_TRANSACTION_CODE = 10304,
		PR_DF_POSTAL_REFERENCE = 10303,
		PR_DF_BANK_ACCOUNT = 10302,
		PR_DF_AMOUNT = 10301,
		/// <summary>
		/// : Concat all reference fields output_code 1 .. 2 .. 3 .. 4 .. 5
		/// </summary>
		PR_DF_REFERENCE = 10300,
		PR_DF_TEMPADDR_PROVINCE = 10230,
		PR_DF_TEMPADDR_DATEEND = 10227,
		PR_DF_TEMPADDR_DATE = 10226,
		PR_DF_TEMPADDR_FLAT = 10225,
		PR_DF_TEMPADDR_HOUSE = 10224,
		PR_DF_TEMPADDR_STREET = 10223,
		PR_DF_TEMPADDR_CITY = 10222,
		PR_DF_TEMPADDR_ZIP = 10221,
		PR_DF_ADDR_PROVINCE = 10210,
		PR_DF_ADDR_DATE = 10206,
		PR_DF_ADDR_FLAT = 10205,
		PR_DF_ADDR_HOUSE = 10204,
		PR_DF_ADDR_STREET = 10203,
		PR_DF_ADDR_CITY = 10202,
		PR_DF_ADDR_ZIP = 10201,
		PR_DF_PERSONAL_DATA2 = 10161,
		PR_DF_PERSONAL_DATA = 10160,
		PR_DF_HEALTH_INS_NUMBER = 10141,
		PR_DF_PERSONAL_NUMBER = 10140,
		PR_DF_ISSUE_ORG = 10137,
		PR_DF_EXPIRY_DATE = 10136,
		PR_DF_ISSUE_DATE = 10135,
		PR_DF_ISSUE_PLACE = 10133,
		PR_DF_ISSUE_COUNTRY = 10132,
		/// <summary>
		/// : document type
		/// </summary>
		PR_DF_TYPE = 10131,
		PR_DF_DOCUMENT_NUMBER = 10130,
		PR_DF_PARENTS_NAME = 10122,
		PR_DF_BIRTH_PROVINCE = 10121,
		PR_DF_SEX = 10120,
		PR_DF_NATIONALITY = 10119,
		PR_DF_MOTHER_SURNAME = 10118,
		PR_DF_MOTHER_GIVENNAME = 10117,
		PR_DF_MOTHER_NAME = 10116,
		PR_DF_BIRTH_COUNTRY = 10115,
		PR_DF_BIRTH_PLACE = 10114,
		PR_DF_BIRTH_DATE = 10113,
		PR_DF_MAIDEN_SURNAME = 10109,
		PR_DF_MAIDEN_GIVENNAME = 10108,
		PR_DF_MAIDEN_NAME = 10107,
		PR_DF_SURNAME2 = 10104,
		PR_DF_SURNAME = 10103,
		PR_DF_GIVENNAME = 10102,
		PR_DF_NAME = 10101,
		/// <summary>
		/// : a better formatted version from e.g. rfid
		/// </summary>
		PR_DF_FORMATTED = 10000,
		/// <summary>
		/// image
		/// </summary>
		PR_DF_RFID_SIGNATURE = 4521984,
		/// <summary>
		/// image
		/// </summary>
		PR_DF_RFID_IRIS = 4456448,
		/// <summary>
		/// image
		/// </summary>
		PR_DF_RFID_FINGERPRINT = 4390912,
		/// <summary>
		/// image
		/// </summary>
		PR_DF_RFID_FACE = 4325376,
		/// <summary>
		/// : MRZ as read from rfid chip (LDS data-group 1 tag 5F1F)
		/// </summary>
		PR_DF_RFID_MRZ = 4259840,
		/// <summary>
		/// : extension group for rfid
		/// </summary>
		PR_DF_RFID_FIELDS = 4194304,
		/// <summary>
		/// : extension group for MS table searches
		/// </summary>
		PR_DF_MS_FIELDS = 4000,
		PR_DF_BC1 = 3001,
		/// <summary>
		/// : extension group for barcode
		/// </summary>
		PR_DF_BC_FIELDS = 3000,
		PR_DF_VIZ_AUTH_DOCAREA = 2551,
		PR_DF_VIZ_AUTH_COMPOSITE = 2500,
		PR_DF_VIZ_AUTHENTICITY5 = 2505,
		PR_DF_VIZ_AUTHENTICITY4 = 2504,
		PR_DF_VIZ_AUTHENTICITY3 = 2503,
		PR_DF_VIZ_AUTHENTICITY2 = 2502,
		PR_DF_VIZ_AUTHENTICITY1 = 2501,
		/// <summary>
		/// : 1 .. 2 .. 3 .. 4 .. 5
		/// </summary>
		PR_DF_VIZ_AUTHENTICITY = 2500,
		/// <summary>
		/// image from template
		/// </summary>
		PR_DF_VIZ_IRIS = 2440,
		/// <summary>
		/// image
		/// </summary>
		PR_DF_VIZ_FINGERPRINT = 2430,
		/// <summary>
		/// image
		/// </summary>
		PR_DF_VIZ_SIGNATURE = 2420,
		/// <summary>
		/// image
		/// </summary>
		PR_DF_VIZ_FACE = 2400,
		PR_DF_VIZ_AMOUNT = 2301,
		/// <summary>
		/// : 1 .. 2 .. 3 .. 4 .. 5
		/// </summary>
		PR_DF_VIZ_REFERENCE = 2300,
		PR_DF_VIZ_TEMPADDR_DATEEND = 2227,
		PR_DF_VIZ_TEMPADDR_DATE = 2226,
		PR_DF_VIZ_TEMPADDR_FLAT = 2225,
		PR_DF_VIZ_TEMPADDR_HOUSE = 2224,
		PR_DF_VIZ_TEMPADDR_STREET = 2223,
		PR_DF_VIZ_TEMPADDR_CITY = 2222,
		PR_DF_VIZ_TEMPADDR_ZIP = 2221,
		/// <summary>
		/// : ZZ,...
		/// </summary>
		PR_DF_VIZ_TEMPADDRESS = 2220,
		PR_DF_VIZ_ADDR_PROVINCE = 2210,
		PR_DF_VIZ_ADDR_DATE = 2206,
		PR_DF_VIZ_ADDR_FLAT = 2205,
		PR_DF_VIZ_ADDR_HOUSE = 2204,
		PR_DF_VIZ_ADDR_STREET = 2203,
		PR_DF_VIZ_ADDR_CITY = 2202,
		PR_DF_VIZ_ADDR_ZIP = 2201,
		/// <summary>
		/// : YY,...
		/// </summary>
		PR_DF_VIZ_ADDRESS = 2200,
		PR_DF_VIZ_HEALTH_INS_NUMBER = 2141,
		PR_DF_VIZ_PERSONAL_NUMBER = 2140,
		PR_DF_VIZ_ISSUE_ORG = 2137,
		PR_DF_VIZ_EXPIRY_DATE = 2136,
		PR_DF_VIZ_ISSUE_DATE = 2135,
		PR_DF_VIZ_ISSUE_PLACE = 2133,
		PR_DF_VIZ_ISSUE_COUNTRY = 2132,
		/// <summary>
		/// : document type
		/// </summary>
		PR_DF_VIZ_TYPE = 2131,
		PR_DF_VIZ_DOCUMENT_NUMBER = 2130,
		PR_DF_VIZ_PARENTS_NAME = 2122,
		PR_DF_VIZ_BIRTH_PROVINCE = 2121,
		PR_DF_VIZ_SEX = 2120,
		PR_DF_VIZ_NATIONALITY = 2119,
		PR_DF_VIZ_MOTHER_NAME = 2116,
		PR_DF_VIZ_BIRTH_COUNTRY = 2115,
		PR_DF_VIZ_BIRTH_PLACE = 2114,
		PR_DF_VIZ_BIRTH_DATE = 2113,
		PR_DF_VIZ_MAIDEN_NAME = 2107,
		PR_DF_VIZ_SURNAME2 = 2104,
		PR_DF_VIZ_SURNAME = 2103,
		PR_DF_VIZ_GIVENNAME = 2102,
		PR_DF_VIZ_NAME = 2101,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DF_VIZ3 = 2003,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DF_VIZ2 = 2002,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DF_VIZ1 = 2001,
		/// <summary>
		/// : extension group for visible reading (PR_FT_MRGK)
		/// </summary>
		PR_DF_VIZ_FIELDS = 2000,
		PR_DF_MRZ_AUTH_B900 = 1551,
		PR_DF_MRZ_OUTPUT_CODE = 1306,
		PR_DF_MRZ_SUPPLIER = 1305,
		PR_DF_MRZ_TRANSACTION_CODE = 1304,
		PR_DF_MRZ_POSTAL_REFERENCE = 1303,
		PR_DF_MRZ_BANK_ACCOUNT = 1302,
		PR_DF_MRZ_AMOUNT = 1301,
		/// <summary>
		/// : Concat all reference fields output_code 1 .. 2 .. 3 .. 4 .. 5
		/// </summary>
		PR_DF_MRZ_REFERENCE = 1300,
		PR_DF_MRZ_PERSONAL_DATA2 = 1161,
		PR_DF_MRZ_PERSONAL_DATA = 1160,
		PR_DF_MRZ_EXPIRY_DATE = 1136,
		PR_DF_MRZ_ISSUE_COUNTRY = 1132,
		/// <summary>
		/// : document type
		/// </summary>
		PR_DF_MRZ_TYPE = 1131,
		PR_DF_MRZ_DOCUMENT_NUMBER = 1130,
		PR_DF_MRZ_SEX = 1120,
		PR_DF_MRZ_NATIONALITY = 1119,
		PR_DF_MRZ_BIRTH_DATE = 1113,
		PR_DF_MRZ_SURNAME = 1103,
		PR_DF_MRZ_GIVENNAME = 1102,
		PR_DF_MRZ_NAME = 1101,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DF_MRZ3 = 1003,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DF_MRZ2 = 1002,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DF_MRZ1 = 1001,
		/// <summary>
		/// : extension group for mrz reading (OCR)
		/// </summary>
		PR_DF_MRZ_FIELDS = 1000,
		PR_DFE_DOCUMENT_DESCRIPTOR = 999,
		PR_DFE_FORMAT_CHECK = 998,
		PR_DFE_REMARKS = 616,
		PR_DFE_ORGAN_DONOR = 615,
		PR_DFE_PERSONALIZATION_SYSTEM = 614,
		PR_DFE_PERSONALIZATION_DATE = 613,
		PR_DFE_REAR_IMAGE = 612,
		PR_DFE_FRONT_IMAGE = 611,
		PR_DFE_TAX = 610,
		PR_DFE_OBSERVATIONS = 609,
		PR_DFE_OTHER_PEOPLE = 608,
		PR_DFE_OTHER_NAME = 607,
		PR_DFE_CUSTODY_INFORMATION = 606,
		PR_DFE_OTHER_TD_NUMBERS = 605,
		PR_DFE_PROOF_OF_CITIZENSHIP = 604,
		PR_DFE_PERSONAL_SUMMARY = 603,
		PR_DFE_TITLE = 602,
		PR_DFE_PROFESSION = 601,
		PR_DFE_TELEPHONE = 600,
		PR_DFE_AUTHENTICITY5 = 505,
		PR_DFE_AUTHENTICITY4 = 504,
		PR_DFE_AUTHENTICITY3 = 503,
		PR_DFE_AUTHENTICITY2 = 502,
		PR_DFE_AUTHENTICITY1 = 501,
		PR_DFE_AUTHENTICITY = 500,
		PR_DFE_HAIRCOLOR = 493,
		PR_DFE_EYECOLOR = 492,
		PR_DFE_WEIGHT = 491,
		PR_DFE_HEIGHT = 490,
		PR_DFE_IRIS = 440,
		PR_DFE_FINGERPRINT = 430,
		PR_DFE_SIGNATURE = 420,
		/// <summary>
		/// image
		/// </summary>
		PR_DFE_FACE = 400,
		PR_DFE_SEATNO = 324,
		PR_DFE_COMPARTMENT = 323,
		PR_DFE_FLIGHTNO = 322,
		PR_DFE_DESTADDR = 321,
		PR_DFE_FROMADDR = 320,
		PR_DFE_OUTPUT_CODE = 306,
		PR_DFE_SUPPLIER = 305,
		PR_DFE_TRANSACTION_CODE = 304,
		PR_DFE_POSTAL_REFERENCE = 303,
		PR_DFE_BANK_ACCOUNT = 302,
		PR_DFE_AMOUNT = 301,
		/// <summary>
		/// : Concat all reference fields output_code 1 .. 2 .. 3 .. 4 .. 5
		/// </summary>
		PR_DFE_REFERENCE = 300,
		PR_DFE_DURATION_OF_STAY = 243,
		PR_DFE_NUMBER_OF_ENTRIES = 242,
		PR_DFE_START_OF_VALIDITY = 241,
		PR_DFE_VALID_AREA = 240,
		PR_DFE_TEMPADDR_PROVINCE = 230,
		PR_DFE_TEMPADDR_DATEEND = 227,
		PR_DFE_TEMPADDR_DATE = 226,
		PR_DFE_TEMPADDR_FLAT = 225,
		PR_DFE_TEMPADDR_HOUSE = 224,
		PR_DFE_TEMPADDR_STREET = 223,
		PR_DFE_TEMPADDR_CITY = 222,
		PR_DFE_TEMPADDR_ZIP = 221,
		/// <summary>
		/// : ZZ,...
		/// </summary>
		PR_DFE_TEMPADDRESS = 220,
		PR_DFE_ADDR_PROVINCE = 210,
		PR_DFE_ADDR_DATE = 206,
		PR_DFE_ADDR_FLAT = 205,
		PR_DFE_ADDR_HOUSE = 204,
		PR_DFE_ADDR_STREET = 203,
		PR_DFE_ADDR_CITY = 202,
		PR_DFE_ADDR_ZIP = 201,
		/// <summary>
		/// : YY,...
		/// </summary>
		PR_DFE_ADDRESS = 200,
		PR_DFE_PERSONAL_DATA2 = 161,
		PR_DFE_PERSONAL_DATA1 = 160,
		PR_DFE_HEALTH_INS_NUMBER = 141,
		PR_DFE_PERSONAL_NUMBER = 140,
		PR_DFE_PROVISIONAL_END_DATE = 138,
		PR_DFE_ISSUE_ORG = 137,
		PR_DFE_EXPIRY_DATE = 136,
		PR_DFE_ISSUE_DATE = 135,
		PR_DFE_ISSUE_PLACE = 133,
		PR_DFE_ISSUE_COUNTRY = 132,
		PR_DFE_TYPE = 131,
		PR_DFE_DOCUMENT_NUMBER = 130,
		PR_DFE_FATHER_SURNAME = 126,
		PR_DFE_FATHER_GIVENNAME = 125,
		PR_DFE_MARITAL_STATUS = 124,
		PR_DFE_FATHER_NAME = 123,
		PR_DFE_PARENTS_NAME = 122,
		PR_DFE_BIRTH_PROVINCE = 121,
		PR_DFE_SEX = 120,
		PR_DFE_NATIONALITY = 119,
		PR_DFE_MOTHER_SURNAME = 118,
		PR_DFE_MOTHER_GIVENNAME = 117,
		PR_DFE_MOTHER_NAME = 116,
		PR_DFE_BIRTH_COUNTRY = 115,
		PR_DFE_BIRTH_PLACE = 114,
		PR_DFE_BIRTH_DATE = 113,
		PR_DFE_MAIDEN_SURNAME = 109,
		PR_DFE_MAIDEN_GIVENNAME = 108,
		PR_DFE_MAIDEN_NAME = 107,
		PR_DFE_SURNAME2 = 104,
		PR_DFE_SURNAME = 103,
		PR_DFE_GIVENNAME = 102,
		PR_DFE_NAME = 101,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DFE_COMPOSITE5 = 5,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DFE_COMPOSITE4 = 4,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DFE_COMPOSITE3 = 3,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DFE_COMPOSITE2 = 2,
		/// <summary>
		/// : 1 .. 2 .. 3 ....
		/// </summary>
		PR_DFE_COMPOSITE1 = 1,
		/// <summary>
		/// : number of data fields extended
		/// </summary>
		PR_DF_PARTS = 100,
		PR_DF_BLOCK = 1000,
		PR_DF_UNKNOWN = 0
	}

	public enum PR_DOCFILEFORMATS
	{
		PR_DFF_ZIPPED = 2,
		PR_DFF_XML = 1
	}
}
