/*
 * Turns numeric failure codes into message strings and wraps a code with its message in a
 * MiddlewareException. Callers pass a code, usually one of the public static fields below, to
 * GetMiddlewareException or GetErrorMessage. GetErrorMessage first rewrites four positive values
 * into wrong-PIN codes, then looks the result up in a dictionary. That dictionary is built once,
 * on the first read of Messages, from the values the fields hold at that moment, and is then
 * shared by every caller. All field values shown are negative and distinct. Distinct values are
 * required for the table to build, and any code without an entry comes back as "UNKNOWN
 * EXCEPTION".
 */
using System;
using System.Collections.Generic;

namespace RalreLia.AE.Exceptions
{
    /// <summary>
    /// The class is neither static nor sealed, so it can be instantiated and subclassed. Every
    /// member is static, though, so instances and subclasses all share one table and one set of
    /// code values, and a subclass can reach the protected Messages table directly.
    /// </summary>
    public class ErrorCodes
    {
        /// <summary>
        /// Stays null until the first read of Messages. After that it holds the same dictionary for
        /// the rest of the process, because nothing in this class sets it back to null.
        /// </summary>
        static private Dictionary<int, string> messages = null;
        /// <summary>
        /// The keys are read from the public static int fields when this getter first runs, not
        /// when GetErrorMessage is later called. If one of those fields is reassigned after the
        /// first access, the table keeps the old value as the key, and the new value resolves to
        /// "UNKNOWN EXCEPTION".
        /// </summary>
        static protected Dictionary<int, string> Messages
        {
            get
            {
                // This null test is the only thing that decides whether the table is built. Once
                // messages is non-null, the whole block is skipped on every later read.
                if (messages == null)
                {
                    // The new dictionary goes into the field before any entry is added. If one of
                    // the Add calls below throws, the field already holds a partly filled table.
                    // Later reads then skip this block and return that partial table, so codes
                    // that had not yet been added report "UNKNOWN EXCEPTION".
                    messages = new Dictionary<int, string>();
                    // Dictionary.Add throws ArgumentException when the key is already present, so
                    // each code added here must differ from all the others. A new field given a
                    // value already in use, for example -100, which belongs to E_NULL_ARGUMENT,
                    // makes the first read of Messages throw instead of returning a table.
                    messages.Add(E_NULL_ARGUMENT, "E_NULL_ARGUMENT");
                    messages.Add(E_INVALID_ARGUMENT_VALUE, "E_INVALID_ARGUMENT_VALUE");
                    messages.Add(E_NOT_SUPPORTED_IMPLEMENTATION, "E_NOT_SUPPORTED_IMPLEMENTATION");
                    // Most entries use the constant's own name as their text. This entry carries a
                    // readable sentence instead. So GetErrorMessage(-103) returns "Toolkit not
                    // found, or not properly installed", while GetErrorMessage(-100) returns
                    // "E_NULL_ARGUMENT".
                    messages.Add(E_TOOLKIT_NOT_FOUND, "Toolkit not found, or not properly installed");
                    messages.Add(E_COMMUNICATING_WITH_CARD, "E_COMMUNICATING_WITH_CARD");
                    messages.Add(E_SELECT_ID_APPLICATION, "E_SELECT_ID_APPLICATION");
                    messages.Add(E_SELECT_CM_APPLICATION, "E_SELECT_CM_APPLICATION");
                    messages.Add(E_SELECT_MOC_APPLICATION, "E_SELECT_MOC_APPLICATION");
                    messages.Add(E_GET_CARD_SERIAL_NUMBER, "E_GET_CARD_SERIAL_NUMBER");
                    messages.Add(E_GET_CHIP_SERIAL_NUMBER, "E_GET_CHIP_SERIAL_NUMBER");
                    messages.Add(E_GET_ISSUER_SERIAL_NUMBER, "E_GET_ISSUER_SERIAL_NUMBER");
                    messages.Add(E_GET_ISSUER_REFERENCE_NUMBER, "E_GET_ISSUER_REFERENCE_NUMBER");
                    messages.Add(E_GET_CPLC0101, "E_GET_CPLC0101");
                    messages.Add(E_GET_CPLC9F7F, "E_GET_CPLC9F7F");
                    messages.Add(E_MOC_GET_MAX_FAILED_MATCH, "E_MOC_GET_MAX_FAILED_MATCH");
                    messages.Add(E_MOC_GET_SERIAL_NUMBER, "E_MOC_GET_SERIAL_NUMBER");
                    messages.Add(E_MOC_GET_APPLET_STATE, "E_MOC_GET_APPLET_STATE");
                    messages.Add(E_MOC_GET_ALGORITHM_VER, "E_MOC_GET_ALGORITHM_VER");
                    messages.Add(E_SM_GET_CHALLENGE, "E_SM_GET_CHALLENGE");
                    messages.Add(E_SM_GET_CIPHERED_PIN, "E_SM_GET_CIPHERED_PIN");
                    messages.Add(E_SELECT_FILEKEY, "E_SELECT_FILEKEY");
                    messages.Add(E_SET_USER_AUTH_SE, "E_SET_USER_AUTH_SE");
                    messages.Add(E_SM_CARD_NOT_GENUINE, "E_SM_CARD_NOT_GENUINE");
                    messages.Add(E_PUBLIC_DATA_PUBLIC_KEY, "E_PUBLIC_DATA_PUBLIC_KEY");
                    messages.Add(E_PUBLIC_DATA_VERIFY_PHOTO, "E_PUBLIC_DATA_VERIFY_PHOTO");
                    messages.Add(E_PUBLIC_DATA_VERIFY_SF3, "E_PUBLIC_DATA_VERIFY_SF3");
                    messages.Add(E_PUBLIC_DATA_VERIFY_SF5, "E_PUBLIC_DATA_VERIFY_SF5");
                    // Insertion order follows neither numeric order nor the declaration order of
                    // the fields; here -21 is added right after -25. The lookup is by key only, so
                    // new entries can go anywhere in this block as long as their keys are
                    // distinct.
                    messages.Add(E_PUBLIC_DATA_VERIFY_SF7, "E_PUBLIC_DATA_VERIFY_SF7");
                    messages.Add(E_MOC_GET_CHALLENGE, "E_MOC_GET_CHALLENGE");
                    messages.Add(E_SM_MOC_MUTUAL_AUTHENTICATION, "E_SM_MOC_MUTUAL_AUTHENTICATION");
                    messages.Add(E_MOC_MUTUAL_AUTHENTICATION, "E_MOC_MUTUAL_AUTHENTICATION");
                    messages.Add(E_MOC_APPLICATION_BLOCKED, "E_MOC_APPLICATION_BLOCKED");
                    messages.Add(E_MOC_MUTUAL_AUTHENTICATION_UNKNOWN, "E_MOC_MUTUAL_AUTHENTICATION_UNKNOWN");
                    messages.Add(E_MOC_SESSION_KEYS, "E_MOC_SESSION_KEYS");
                    messages.Add(E_MOC_MATCH_UNKNOWN, "E_MOC_MATCH_UNKNOWN");
                    messages.Add(E_MOC_MATCH_GENERAL, "E_MOC_MATCH_GENERAL");
                    messages.Add(E_MOC_MATCH_GENERAL_UNKNOWN, "E_MOC_MATCH_GENERAL_UNKNOWN");
                    messages.Add(E_MOC_GET_BIT_GROUP, "E_MOC_GET_BIT_GROUP");
                    messages.Add(E_MOC_MATCH_BAD_TEMPLATE, "E_MOC_MATCH_BAD_TEMPLATE");
                    messages.Add(E_MOC_MATCH_SEC_STATUS_NOT_SATISFIED, "E_MOC_MATCH_SEC_STATUS_NOT_SATISFIED");
                    messages.Add(E_ID_APPLICATION_VERIFY_CIPHERED_PIN, "E_ID_APPLICATION_VERIFY_CIPHERED_PIN");
                    messages.Add(E_ID_APPLICATION_BLOCKED, "E_ID_APPLICATION_BLOCKED");
                    messages.Add(E_ID_APPLICATION_VERIFY_CIPHERED_PIN_UNKNOWN, "E_ID_APPLICATION_VERIFY_CIPHERED_PIN_UNKNOWN");
                    messages.Add(E_ID_GET_FINGERPRINTS, "E_ID_GET_FINGERPRINTS");
                    messages.Add(E_PKI_SIGN_GENERAL, "E_PKI_SIGN_GENERAL");
                    messages.Add(E_PKI_SIGN_PIN_INCORRECT, "E_PKI_SIGN_PIN_INCORRECT");
                    messages.Add(E_PKI_SIGN_PIN_BLOCKED, "E_PKI_SIGN_PIN_BLOCKED");
                    messages.Add(E_PKI_SIGN_SIGNATURE_SIZE_ZERO, "E_PKI_SIGN_SIGNATURE_SIZE_ZERO");
                    messages.Add(E_PKI_EXPORT_CERTIFICATE, "E_PKI_EXPORT_CERTIFICATE");
                    messages.Add(E_PKI_CERTIFICATE_SIZE_ZERO, "E_PKI_CERTIFICATE_SIZE_ZERO");
                    messages.Add(E_PKI_CSP_SIGNING_INIT, "E_PKI_CSP_SIGNING_INIT");
                    messages.Add(E_PKI_CSP_SIGNING, "E_PKI_CSP_SIGNING");
                    messages.Add(E_PKI_PIN_LENGTH_INCORRECT, "E_PKI_PIN_LENGTH_INCORRECT");
                    messages.Add(E_ID_READ_IDN_CN, "E_ID_READ_IDN_CN");
                    messages.Add(E_ID_READ_PHOTOGRAPHY, "E_ID_READ_PHOTOGRAPHY");
                    messages.Add(E_ID_READ_EF_CardHolderData_SF3, "E_ID_READ_EF_CardHolderData_SF3");
                    messages.Add(E_ID_READ_EF_CardHolderData_SF5, "E_ID_READ_EF_CardHolderData_SF5");
                    messages.Add(E_ID_READ_EF_RootCertificate, "E_ID_READ_EF_RootCertificate");
                    messages.Add(E_PKI_SESSION_KEYS, "E_PKI_SESSION_KEYS");
                    messages.Add(E_PKI_ENCODE_PIN, "E_PKI_ENCODE_PIN");
                    messages.Add(E_PKI_PIN_VERIFY_GENERAL, "E_PKI_PIN_VERIFY_GENERAL");
                    messages.Add(E_BIOMETRICS_CONVERSION, "E_BIOMETRICS_CONVERSION");
                    messages.Add(E_BIOMETRICS_OFFCARD_MATCHING, "E_BIOMETRICS_OFFCARD_MATCHING");
                    messages.Add(E_BIOMETRICS_NO_DEVICE, "E_BIOMETRICS_NO_DEVICE");
                    messages.Add(E_BIOMETRICS_CAPTURE_CONVERT, "E_BIOMETRICS_CAPTURE_CONVERT");
                    messages.Add(E_BIOMETRICS_NO_TEMPLATES, "E_BIOMETRICS_NO_TEMPLATES");
                    messages.Add(E_BIOMETRICS_CAPTURE, "E_BIOMETRICS_CAPTURE");
                    messages.Add(E_BIOMETRICS_SDK_BAD_LICENSE, "E_BIOMETRICS_SDK_BAD_LICENSE");
                    messages.Add(E_BIOMETRICS_SDK_INIT, "E_BIOMETRICS_SDK_INIT");
                    messages.Add(E_BIOMETRICS_CC_TEMPLATE_TO_ISO, "E_BIOMETRICS_CC_TEMPLATE_TO_ISO" );
                    messages.Add(E_BIOMETRICS_WRONG_FINGER_INDEX, "E_BIOMETRICS_WRONG_FINGER_INDEX");
                    messages.Add(E_PKI_INVALID_PIN, "E_PKI_INVALID_PIN");
                    messages.Add(E_PKI_INVALID_CARD_VERSION, "E_PKI_INVALID_CARD_VERSION");
                    messages.Add(E_PKI_CONSTRUCT_PKI_APDU, "E_PKI_CONSTRUCT_PKI_APDU");
                    messages.Add(E_PKI_SET_SIGN_KEY_INDEX, "E_PKI_SET_SIGN_KEY_INDEX");
                    messages.Add(E_PKI_ERROR_READ_SIGNATURE, "E_PKI_ERROR_READ_SIGNATURE");
                    messages.Add(E_CHECK_CRYCKS_FAILED, "E_CHECK_CRYCKS_FAILED");
                    messages.Add(E_GET_CRYCKS_FAILED, "E_GET_CRYCKS_FAILED");
                    messages.Add(E_DECRYPT_PROTECTED_DATA, "E_DECRYPT_PROTECTED_DATA");
                    messages.Add(E_ID_GET_CHALLENGE, "E_ID_GET_CHALLENGE");
                    messages.Add(E_ID_READ_HOLDER_SIGNATURE_IMAGE, "E_ID_READ_HOLDER_SIGNATURE_IMAGE");
                    messages.Add(E_PKI_PIN_VERIFY_SEC_STATUS_NOT_SATISFIED, "E_PKI_PIN_VERIFY_SEC_STATUS_NOT_SATISFIED");
                    messages.Add(E_PKI_PIN_BLOCKED, "E_PKI_PIN_BLOCKED");
                    // E_PKI_ADMIN_PIN_BLOCKED (-83) is added before E_PKI_PIN_BAD_REFERENCE (-82).
                    // The swap has no effect on lookups.
                    messages.Add(E_PKI_ADMIN_PIN_BLOCKED, "E_PKI_ADMIN_PIN_BLOCKED");
                    messages.Add(E_PKI_PIN_BAD_REFERENCE, "E_PKI_PIN_BAD_REFERENCE");
                    messages.Add(E_PKI_ADMIN_PIN, "E_PKI_ADMIN_PIN");
                    messages.Add(E_SELECT_PKI_APPLICATION, "E_SELECT_PKI_APPLICATION");
                    messages.Add(E_PKI_GET_SERIAL_NUMBER, "E_PKI_GET_SERIAL_NUMBER");
                    messages.Add(E_PKI_GET_CHALLENGE, "E_PKI_GET_CHALLENGE");
                    messages.Add(E_SM_PKI_MUTUAL_AUTHENTICATION, "E_SM_PKI_MUTUAL_AUTHENTICATION");
                    messages.Add(E_PKI_MUTUAL_AUTHENTICATION, "E_PKI_MUTUAL_AUTHENTICATION");
                    messages.Add(E_PKI_APPLICATION_BLOCKED, "E_PKI_APPLICATION_BLOCKED");
                    messages.Add(E_PKI_MUTUAL_AUTHENTICATION_UNKNOWN, "E_PKI_MUTUAL_AUTHENTICATION_UNKNOWN");
                    messages.Add(E_PKI_PIN_UNBLOCK_GENERAL, "E_PKI_PIN_UNBLOCK_GENERAL");
                    messages.Add(E_PKI_PIN_CHANGE_GENERAL, "E_PKI_PIN_CHANGE_GENERAL");
                    messages.Add(E_PKI_CRL_INVALID_ISSUER, "E_PKI_CRL_INVALID_ISSUER");
                    messages.Add(E_PKI_CRL_EXPIRED, "E_PKI_CRL_EXPIRED");
                    messages.Add(E_PKI_CRL_NOT_YET_VALID, "E_PKI_CRL_NOT_YET_VALID");
                    messages.Add(E_PKI_CDP_NOT_FOUND, "E_PKI_CDP_NOT_FOUND");
                    messages.Add(E_SM_NOT_INITIALIZED, "E_SM_NOT_INITIALIZED");
                    messages.Add(E_SAM_NO_PCSC_READERS, "E_SAM_NO_PCSC_READERS");
                    messages.Add(E_SAM_INVALID_CONNECTION, "E_SAM_INVALID_CONNECTION");
                    messages.Add(E_SAM_SELECT_APPLICATION, "E_SAM_SELECT_APPLICATION");
                    messages.Add(E_SAM_VERIFY_PIN, "E_SAM_VERIFY_PIN");
                    messages.Add(E_SAM_READ_REF_IDS, "E_SAM_READ_REF_IDS");
                    messages.Add(E_SAM_READ_REF_ID_INFO, "E_SAM_READ_REF_ID_INFO");
                    messages.Add(E_SAM_GET_ATR, "E_SAM_GET_ATR");
                    messages.Add(E_SAM_PIN_NULL_OR_INCORRECT, "E_SAM_PIN_NULL_OR_INCORRECT");
                    messages.Add(E_SAM_ATRS_NULL, "E_SAM_ATRS_NULL");
                    messages.Add(E_CLASS_NOT_FOUND, "E_CLASS_NOT_FOUND");
                    messages.Add(E_FIELD_NOT_FOUND, "E_FIELD_NOT_FOUND");
                    messages.Add(E_NO_CONFIGURATION_FILE, "E_NO_CONFIGURATION_FILE");
                    messages.Add(E_UNKNOWN_CARD, "E_UNKNOWN_CARD");
                    messages.Add(E_WRONG_MAC, "E_WRONG_MAC");
                    messages.Add(E_SELECT_FAMILY_BOOK_APPLICATION, "E_SELECT_FAMILY_BOOK_APPLICATION");
                    messages.Add(E_ID_READ_WIFE_DATA , "E_ID_READ_WIFE_DATA");
                    messages.Add(E_ID_READ_FAMILYHEAD_DATA , "E_ID_READ_FAMILYHEAD_DATA");
                    messages.Add(E_ID_READ_CHILD_DATA , "E_ID_READ_CHILD_DATA");
                    messages.Add(E_ID_READ_WORK_ADDRESS_DATA,  "E_ID_READ_WORK_ADDRESS_DATA");
                    messages.Add(E_ID_READ_HOME_ADDRESS_DATA , "E_ID_READ_HOME_ADDRESS_DATA");
                    messages.Add(E_FAMILY_BOOK_APPLICATION_VERIFY_CIPHERED_PIN, "E_FAMILY_BOOK_APPLICATION_VERIFY_CIPHERED_PIN");
                    messages.Add(E_FAMILY_BOOK_APPLICATION_BLOCKED, "E_FAMILY_BOOK_APPLICATION_BLOCKED");
                    messages.Add(E_FAMILY_BOOK_APPLICATION_VERIFY_CIPHERED_PIN_UNKNOWN, "E_FAMILY_BOOK_APPLICATION_VERIFY_CIPHERED_PIN_UNKNOWN");
                    // These five entries cover -352 through -356. GetErrorMessage reaches -353 to
                    // -356 by remapping the positive inputs 193 to 196. -352 is found only when a
                    // caller passes that negative value directly.
                    messages.Add(E_WRONG_PIN_0, "E_WRONG_PIN_0");
                    messages.Add(E_WRONG_PIN_1, "E_WRONG_PIN_1");
                    messages.Add(E_WRONG_PIN_2, "E_WRONG_PIN_2");
                    messages.Add(E_WRONG_PIN_3, "E_WRONG_PIN_3");
                    messages.Add(E_WRONG_PIN_4, "E_WRONG_PIN_4");
                    messages.Add(E_MPCOS_AUTH_KEY_NOT_FOUND_ON_SAM, "E_MPCOS_AUTH_KEY_NOT_FOUND_ON_SAM");
                    messages.Add(E_GENERATE_DIVERSIFIED_ADMIN_PIN_PKI, "E_GENERATE_DIVERSIFIED_ADMIN_PIN_PKI");
                    messages.Add(E_MAXIMUM_NUMBER_OF_OPEN_CONTEXTS_REACHED, "E_MAXIMUM_NUMBER_OF_OPEN_CONTEXTS_REACHED");
                    messages.Add(E_V2Data_NOT_AVAILABLE_IN_V1, "E_V2Data_NOT_AVAILABLE_IN_V1");
                    messages.Add(E_HSM_UNABLE_TO_LOAD_CRYPTOKI, "E_HSM_UNABLE_TO_LOAD_CRYPTOKI");
                    messages.Add(E_HSM_UNABLE_TO_INITIALIZE_CRYPTOKI, "E_HSM_UNABLE_TO_INITIALIZE_CRYPTOKI");
                    messages.Add(E_HSM_GET_SLOT_FAILED, "E_HSM_GET_SLOT_FAILED");
                    messages.Add(E_HSM_OPEN_SESSION_FAILED, "E_HSM_OPEN_SESSION_FAILED");
                    messages.Add(E_HSM_LOGIN_FAILED, "E_HSM_LOGIN_FAILED");
                    messages.Add(E_HSM_KEY_NOT_FOUND, "E_HSM_KEY_NOT_FOUND");
                    messages.Add(E_HSM_INCRYPT_INIT_FAILED, "E_HSM_INCRYPT_INIT_FAILED");
                    messages.Add(E_HSM_INCRYPT_FAILED, "E_HSM_INCRYPT_FAILED");
                    messages.Add(E_HSM_LOGOUT_FAILED, "E_HSM_LOGOUT_FAILED");
                    messages.Add(E_ESTABLISH_CONTEXT, "E_ESTABLISH_CONTEXT");
                    messages.Add(E_NO_PCSC_READERS, "E_NO_PCSC_READERS");
                    // E_UNKNOWN_ERROR (-1002) has its own text, "E_UNKNOWN_ERROR". That is not the
                    // same string as the "UNKNOWN EXCEPTION" fallback that GetErrorMessage returns
                    // for codes with no entry, so the two can be told apart in output.
                    messages.Add(E_UNKNOWN_ERROR, "E_UNKNOWN_ERROR");
                    messages.Add(E_REMOTE_SM_ADDRESS_EMPTY, "E_REMOTE_SM_ADDRESS_EMPTY");
                    messages.Add(E_BIOMETRICS_OFFCARD_MATCHING_FAILED_LOW_SCORE, "E_BIOMETRICS_OFFCARD_MATCHING_FAILED_LOW_SCORE");
                    messages.Add(E_NO_CARDS_PRESENT, "E_NO_CARDS_PRESENT");
                    messages.Add(E_WEB_COMPONENT_NOT_INITIALIZED, "E_WEB_COMPONENT_NOT_INITIALIZED");
                    messages.Add(E_ERROR_RETRIEVING_PUBLIC_DATA, "E_ERROR_RETRIEVING_PUBLIC_DATA");
                    messages.Add(E_SERVER_ERROR, "E_SERVER_ERROR");
                    messages.Add(E_CARD_EXCEPTION, "E_CARD_EXCEPTION");
                    // Three Add calls share this one line. Each still needs its own distinct key:
                    // -1012, -1013 and -1014.
                    messages.Add(E_GET_CARD_CRYPTOGRAM, "E_GET_CARD_CRYPTOGRAM"); messages.Add(E_GET_FINGERPRINT_BINARY_DATA, "E_GET_FINGERPRINT_BINARY_DATA"); messages.Add(E_ENCODE_PIN, "E_ENCODE_PIN");
                    messages.Add(E_CRYCKS_EXCEPTION, "E_CRYCKS_EXCEPTION");
                    messages.Add(E_GET_ATR, "E_GET_ATR");
                    messages.Add(E_SM_GET_RESET_COMMAND, "E_SM_GET_RESET_COMMAND");
                    messages.Add(E_MOC_CONSTRUCT_MOC_APDU, "E_MOC_CONSTRUCT_MOC_APDU");
                    messages.Add(E_REMOTE_SM_INTERNAL_SERVER_ERROR, "E_REMOTE_SM_INTERNAL_SERVER_ERROR");
                    messages.Add(E_REMOTE_SM_TRANSACTION_NOT_FOUND, "E_REMOTE_SM_TRANSACTION_NOT_FOUND");
                    messages.Add(E_REMOTE_SM_FINGERPRINTS_NULL, "E_REMOTE_SM_FINGERPRINTS_NULL");
                    messages.Add(E_REMOTE_SM_IMAGE_PARAMS_INCORRECT, "E_REMOTE_SM_IMAGE_PARAMS_INCORRECT");
                    messages.Add(E_REMOTE_SM_IMAGE_HEIGHT_INCORRECT, "E_REMOTE_SM_IMAGE_HEIGHT_INCORRECT");
                    messages.Add(E_REMOTE_SM_IMAGE_WIDTH_INCORRECT, "E_REMOTE_SM_IMAGE_WIDTH_INCORRECT");
                    messages.Add(E_REMOTE_SM_MATCH_FAILED, "E_REMOTE_SM_MATCH_FAILED");
                    messages.Add(E_REMOTE_SM_CARD_CSN_NOT_FOUND, "E_REMOTE_SM_CARD_CSN_NOT_FOUND");                    
                    messages.Add(E_REMOTE_SM_LOW_MATCH_SCORE, "E_REMOTE_SM_LOW_MATCH_SCORE");
                    messages.Add(E_REMOTE_SM_MODULE_NOT_AVAILABLE, "E_REMOTE_SM_MODULE_NOT_AVAILABLE");
                    messages.Add(E_REMOTE_SM_CHALLENGE_NULL, "E_REMOTE_SM_CHALLENGE_NULL");
                    messages.Add(E_REMOTE_SM_PARAMS_NULL, "E_REMOTE_SM_PARAMS_NULL");                    
                    messages.Add(E_REMOTE_SM_GENERATE_CIPHERED_PIN_FAILED, "E_REMOTE_SM_GENERATE_CIPHERED_PIN_FAILED");
                    messages.Add(E_REMOTE_SM_CARD_STATUS_FAILED, "E_REMOTE_SM_CARD_STATUS_FAILED");
                    messages.Add(E_REMOTE_SM_CARD_NOT_GENUINE, "E_REMOTE_SM_CARD_NOT_GENUINE");
                    messages.Add(E_REMOTE_SM_CERTIFICATE_INVALID, "E_REMOTE_SM_CERTIFICATE_INVALID");
                    messages.Add(E_REMOTE_SM_CERTIFICATE_EXPIRED, "E_REMOTE_SM_CERTIFICATE_EXPIRED");
                    messages.Add(E_REMOTE_SM_SIGNATURE_INVALID, "E_REMOTE_SM_SIGNATURE_INVALID");
                    messages.Add(E_REMOTE_SM_MOC_GENERATE_SESSION_KEYS_FAILED, "E_REMOTE_SM_MOC_GENERATE_SESSION_KEYS_FAILED");
                    messages.Add(E_REMOTE_SM_MOC_MUTUAL_AUTH_FAILED, "E_REMOTE_SM_MOC_MUTUAL_AUTH_FAILED");
                    messages.Add(E_REMOTE_SM_MOC_BUILD_SMCOMMAND_FAILED, "E_REMOTE_SM_MOC_BUILD_SMCOMMAND_FAILED");
                    messages.Add(E_REMOTE_SM_PKI_GENERATE_SESSION_KEYS_FAILED, "E_REMOTE_SM_PKI_GENERATE_SESSION_KEYS_FAILED");
                    messages.Add(E_REMOTE_SM_PKI_MUTUAL_AUTH_FAILED, "E_REMOTE_SM_PKI_MUTUAL_AUTH_FAILED");
                    messages.Add(E_REMOTE_SM_PKI_BUILD_SM_COMMAND_FAILED, "E_REMOTE_SM_PKI_BUILD_SM_COMMAND_FAILED");
                    messages.Add(E_REMOTE_SM_PKI_BUILD_RESET_COMMAND_FAILED, "E_REMOTE_SM_PKI_BUILD_RESET_COMMAND_FAILED");
                    messages.Add(E_REMOTE_SM_NO_ACTION, "E_REMOTE_SM_NO_ACTION");
                    messages.Add(E_SM_PASSWORD_IS_EMPTY, "E_SM_PASSWORD_IS_EMPTY");
                    messages.Add(E_SM_OPENCONTEXT, "E_SM_OPENCONTEXT");
                    messages.Add(E_SM_CLOSECONTEXT, "E_SM_CLOSECONTEXT");
                    messages.Add(E_SM_GETREFIDINFO, "E_SM_GETREFIDINFO");
                    messages.Add(E_SM_GETREFIDS, "E_SM_GETREFIDS");
                    messages.Add(E_SM_VERIFYPIN, "E_SM_VERIFYPIN");
                    messages.Add(E_SM_SELECTAPP, "E_SM_SELECTAPP");
                    messages.Add(E_INVALID_MRZData, "E_INVALID_MRZData");
                    messages.Add(E_BAC, "E_BAC");
                    messages.Add(E_MF1_READ_BINARY, "E_MF1_READ_BINARY");
                    messages.Add(E_MF1_LOAD_KEY, "E_MF1_LOAD_KEY");
                    messages.Add(E_MF1_AUTHENTICATE, "E_MF1_AUTHENTICATE");
                    messages.Add(E_MF1_UPDATE_BINARY, "E_MF1_UPDATE_BINARY");
                    messages.Add(E_SWITCH_TO_MIFARE, "E_SWITCH_TO_MIFARE");
                    messages.Add(E_ISCONTACTLESSREADER, "E_ISCONTACTLESSREADER");
                    messages.Add(E_SELECT_DF, "E_SELECT_DF");
                    messages.Add(E_CREATE_PIN_FILE, "E_CREATE_PIN_FILE");
                    messages.Add(E_CREATE_KEY_FILE, "E_CREATE_KEY_FILE");
                    messages.Add(E_CREATE_PIN, "E_CREATE_PIN");
                    messages.Add(E_CREATE_KEY, "E_CREATE_KEY");
                    messages.Add(E_CREATE_EF, "E_CREATE_EF");
                    messages.Add(E_FREEZE_ACCESS_CONDITION, "E_FREEZE_ACCESS_CONDITION");
                    messages.Add(E_RESERVED_VALUE, "E_RESERVED_VALUE");
                    messages.Add(E_NOT_ENOUGH_MEMORY_SPACE, "E_NOT_ENOUGH_MEMORY_SPACE");
                    messages.Add(E_EF_ALREADY_EXISTS, "E_EF_ALREADY_EXISTS");
                    messages.Add(E_EF_NOT_FOUND, "E_EF_NOT_FOUND");
                    messages.Add(E_KEY_ALREADY_EXISTS, "E_KEY_ALREADY_EXISTS");
                    messages.Add(E_PIN_ALREADY_EXISTS, "E_PIN_ALREADY_EXISTS");
                    messages.Add(E_CONTAINER_READ, "E_CONTAINER_READ");
                    messages.Add(E_CONTAINER_SELECT, "E_CONTAINER_SELECT");
                    messages.Add(E_CONTAINER_SESSION_KEYS, "E_CONTAINER_SESSION_KEYS");
                    messages.Add(E_CONTAINER_INVALID_PIN_NUMBER, "E_CONTAINER_INVALID_PIN_NUMBER");
                    messages.Add(E_CONTAINER_INVALID_KEY_NUMBER, "E_CONTAINER_INVALID_KEY_NUMBER");
                    messages.Add(E_CONTAINER_INVALID_KEY_FILE_IDENTIFIER, "E_CONTAINER_INVALID_KEY_FILE_IDENTIFIER");
                    messages.Add(E_CONTAINER_DATA_FILE_SIZE, "E_CONTAINER_DATA_FILE_SIZE");
                    messages.Add(E_WRONG_KEY_FILE_ID, "E_WRONG_KEY_FILE_ID");
                    messages.Add(E_WRONG_KEY_SIZE, "E_WRONG_KEY_SIZE");
                    messages.Add(E_WRONG_PIN_SIZE, "E_WRONG_PIN_SIZE");
                    messages.Add(E_ID_SESSION_KEYS, "E_ID_SESSION_KEYS");
                    messages.Add(E_ID_SELECT_FILE_KEY, "E_ID_SELECT_FILE_KEY");
                    messages.Add(E_GENERATE_DIVERSIFIED_IDKey, "E_GENERATE_DIVERSIFIED_IDKey");
                    messages.Add(E_INVALID_DATA_SIGNATURE, "E_INVALID_DATA_SIGNATURE");
                    messages.Add(E_INVALID_TLV, "E_INVALID_TLV");
                    messages.Add(E_UPDATE_LOCKED, "E_UPDATE_LOCKED");
                    messages.Add(E_READ_LOCKED, "E_READ_LOCKED");
                    messages.Add(E_ID_PIN_NOT_CREATED, "E_ID_PIN_NOT_CREATED");
                    messages.Add(E_KEY_NOT_FOUND, "E_KEY_NOT_FOUND");
                    messages.Add(E_PKI_SET_RFU_PIN_GENERAL, "E_PKI_SET_RFU_PIN_GENERAL");
                    messages.Add(E_LOAD_RFU_CERTIFICATE, "E_LOAD_RFU_CERTIFICATE");
                    messages.Add(E_LOAD_RFU_PRIVATE_KEY, "E_LOAD_RFU_PRIVATE_KEY");
                    messages.Add(E_LOAD_RFU_PUBLIC_KEY, "E_LOAD_RFU_PUBLIC_KEY");
                    // This is the last entry. A newly declared constant also needs an Add in this
                    // block; otherwise its code resolves to "UNKNOWN EXCEPTION" even though the
                    // field exists.
                    messages.Add(E_P12_PARSING, "E_P12_PARSING");
                    
                }
                // Returns the shared dictionary object itself. A subclass that adds, removes or
                // changes entries through Messages therefore changes the text every later
                // GetErrorMessage call sees.
                return messages;
            }
        }

        /// <summary>
        /// The message is passed first and the code second, and the code is exactly the value the
        /// caller supplied. GetErrorMessage rewrites only its own copy of the int parameter. So
        /// GetMiddlewareException(195) builds an exception whose text is "E_WRONG_PIN_3" but whose
        /// code argument is still 195, not -355.
        /// </summary>
        public static MiddlewareException GetMiddlewareException(int Code)
        {
            return new MiddlewareException(GetErrorMessage(Code), Code);
        }
        /// <summary>
        /// Resolves a code in two steps: an optional remap of four positive values, then a table
        /// lookup. Every path returns either a string literal from the table or the fallback
        /// literal. Examples: -47 gives "E_PKI_EXPORT_CERTIFICATE", and -16, which no field uses,
        /// gives "UNKNOWN EXCEPTION".
        /// </summary>
        public static String GetErrorMessage(int Code)
        {

            // Only positive inputs are considered for remapping; zero and negative codes go
            // straight to the lookup. Every key in the table is negative, so zero and any positive
            // value not rewritten below, such as 192 or 197, always yield "UNKNOWN EXCEPTION".
            if (Code > 0)
            {
                // The values are tested from 196 down to 193, and each input matches at most one
                // branch. Trace: 196 becomes E_WRONG_PIN_4 (-356), and the lookup then returns
                // "E_WRONG_PIN_4".
                if (Code == 196)
                {
                    Code = E_WRONG_PIN_4;
                }
                else if (Code == 195)
                {
                    // 195 becomes -355, which resolves to "E_WRONG_PIN_3".
                    Code = E_WRONG_PIN_3;
                }
                else if (Code == 194)
                {
                    // 194 becomes -354, which resolves to "E_WRONG_PIN_2".
                    Code = E_WRONG_PIN_2;
                }
                else if (Code == 193)
                {
                    // 193 is the lowest value handled. No positive input maps to E_WRONG_PIN_0
                    // (-352).
                    Code = E_WRONG_PIN_1;
                }
            }


            // TryGetValue always assigns retVal, so its starting value is never what the method
            // returns. On a miss, control falls through to the fallback literal below.
            String retVal = "";
            // Reading Messages here triggers the one-time build if no earlier call has done it. So
            // the first call to this method also fills the table, and a duplicate-key
            // ArgumentException from that build would surface here.
            if (Messages.TryGetValue(Code, out retVal))
            {
                return retVal;
            }
          // Fallback for any code with no entry. This includes values left unassigned inside the
          // ranges, such as -16, -20, -31 and -99.
          return "UNKNOWN EXCEPTION";

        }
        /// <summary>
        /// The general codes run -100 to -104. These fields are public static and neither const nor
        /// readonly. As a result, other code can assign them, and they cannot serve as case labels
        /// in a switch statement. The table keys come from whatever they hold at the first read of
        /// Messages.
        /// </summary>
        public static int E_NULL_ARGUMENT = -100
;
        public static int E_INVALID_ARGUMENT_VALUE = -101
;
        public static int E_NOT_SUPPORTED_IMPLEMENTATION = -102
;
        public static int E_TOOLKIT_NOT_FOUND = -103
;
        public static int E_COMMUNICATING_WITH_CARD = -104
;
        /// <summary>
        /// This run starts at -1 and continues, with gaps, down to -98; the last few values are
        /// declared near the end of the class. -16, -20, -31 and -99 are not used by any field.
        /// </summary>
        public static int E_SELECT_ID_APPLICATION = -1
;
        public static int E_SELECT_CM_APPLICATION = -2
;
        public static int E_SELECT_MOC_APPLICATION = -3
;
        public static int E_GET_CARD_SERIAL_NUMBER = -4
;
        public static int E_GET_CHIP_SERIAL_NUMBER = -5
;
        public static int E_GET_ISSUER_SERIAL_NUMBER = -6
;
        public static int E_GET_ISSUER_REFERENCE_NUMBER = -7
;
        public static int E_GET_CPLC0101 = -8
;
        public static int E_GET_CPLC9F7F = -9
;
        public static int E_MOC_GET_MAX_FAILED_MATCH = -10
;
        public static int E_MOC_GET_SERIAL_NUMBER = -11
;
        public static int E_MOC_GET_APPLET_STATE = -12
;
        public static int E_MOC_GET_ALGORITHM_VER = -13
;
        public static int E_SM_GET_CHALLENGE = -14
;
        public static int E_SM_GET_CIPHERED_PIN = -15
;
        /// <summary>
        /// -16 is skipped, so the sequence jumps from -15 to -17.
        /// </summary>
        public static int E_SELECT_FILEKEY = -17
;
        public static int E_SET_USER_AUTH_SE = -18
;
        public static int E_SM_CARD_NOT_GENUINE = -19
;
        /// <summary>
        /// -22 to -25 are declared before E_PUBLIC_DATA_VERIFY_SF7, which takes -21 just below. -20
        /// stays unassigned.
        /// </summary>
        public static int E_PUBLIC_DATA_PUBLIC_KEY = -22
;
        public static int E_PUBLIC_DATA_VERIFY_PHOTO = -23
;
        public static int E_PUBLIC_DATA_VERIFY_SF3 = -24
;
        public static int E_PUBLIC_DATA_VERIFY_SF5 = -25
;
        public static int E_PUBLIC_DATA_VERIFY_SF7 = -21
;
        /// <summary>
        /// Values continue from -26 to -30.
        /// </summary>
        public static int E_MOC_GET_CHALLENGE = -26
;
        public static int E_SM_MOC_MUTUAL_AUTHENTICATION = -27
;
        public static int E_MOC_MUTUAL_AUTHENTICATION = -28
;
        public static int E_MOC_APPLICATION_BLOCKED= -29
;
        public static int E_MOC_MUTUAL_AUTHENTICATION_UNKNOWN = -30
;
        /// <summary>
        /// -31 is skipped here.
        /// </summary>
        public static int E_MOC_SESSION_KEYS = -32
;
        public static int E_MOC_MATCH_UNKNOWN = -33
;
        public static int E_MOC_MATCH_GENERAL = -34
;
        public static int E_MOC_MATCH_GENERAL_UNKNOWN = -35
;
        public static int E_MOC_GET_BIT_GROUP = -36
;
        public static int E_MOC_MATCH_BAD_TEMPLATE = -37
;
        public static int E_MOC_MATCH_SEC_STATUS_NOT_SATISFIED = -38
;
        public static int E_ID_APPLICATION_VERIFY_CIPHERED_PIN = -39
;
        public static int E_ID_APPLICATION_BLOCKED= -40
;
        public static int E_ID_APPLICATION_VERIFY_CIPHERED_PIN_UNKNOWN = -41
;
        public static int E_ID_GET_FINGERPRINTS = -42
;
        /// <summary>
        /// -43 to -51 are the sign, certificate-export and signing-related codes.
        /// </summary>
        public static int E_PKI_SIGN_GENERAL = -43
;
        public static int E_PKI_SIGN_PIN_INCORRECT = -44
;
        public static int E_PKI_SIGN_PIN_BLOCKED = -45
;
        public static int E_PKI_SIGN_SIGNATURE_SIZE_ZERO = -46
;
        public static int E_PKI_EXPORT_CERTIFICATE = -47
;
        public static int E_PKI_CERTIFICATE_SIZE_ZERO = -48
;
        public static int E_PKI_CSP_SIGNING_INIT = -49
;
        public static int E_PKI_CSP_SIGNING = -50
;
        public static int E_PKI_PIN_LENGTH_INCORRECT = -51
;
        public static int E_ID_READ_IDN_CN = -52
;
        public static int E_ID_READ_PHOTOGRAPHY = -53
;
        public static int E_ID_READ_EF_CardHolderData_SF3 = -54
;
        public static int E_ID_READ_EF_CardHolderData_SF5 = -55
;
        public static int E_ID_READ_EF_RootCertificate = -56
;
        public static int E_PKI_SESSION_KEYS = -57
;
        public static int E_PKI_ENCODE_PIN = -58
;
        public static int E_PKI_PIN_VERIFY_GENERAL = -59
;
        /// <summary>
        /// -60 to -69 form the biometrics block.
        /// </summary>
        public static int E_BIOMETRICS_CONVERSION = -60
;
        public static int E_BIOMETRICS_OFFCARD_MATCHING = -61
;
        public static int E_BIOMETRICS_NO_DEVICE = -62
;
        public static int E_BIOMETRICS_CAPTURE_CONVERT = -63
;
        public static int E_BIOMETRICS_NO_TEMPLATES = -64
;
        public static int E_BIOMETRICS_CAPTURE = -65
;
        public static int E_BIOMETRICS_SDK_BAD_LICENSE = -66
;
        public static int E_BIOMETRICS_SDK_INIT = -67
;
        public static int E_BIOMETRICS_CC_TEMPLATE_TO_ISO = -68
;
        public static int E_BIOMETRICS_WRONG_FINGER_INDEX = -69
;
        public static int E_PKI_INVALID_PIN = -70
;
        public static int E_PKI_INVALID_CARD_VERSION = -71
;
        public static int E_PKI_CONSTRUCT_PKI_APDU = -72
;
        public static int E_PKI_SET_SIGN_KEY_INDEX = -73
;
        public static int E_PKI_ERROR_READ_SIGNATURE = -74
;
        /// <summary>
        /// -75 and -76 are the two CRYCKS codes; E_CRYCKS_EXCEPTION further down uses -1015.
        /// </summary>
        public static int E_CHECK_CRYCKS_FAILED = -75
;
        public static int E_GET_CRYCKS_FAILED = -76
;
        public static int E_DECRYPT_PROTECTED_DATA = -77
;
        public static int E_ID_GET_CHALLENGE = -78
;
        public static int E_ID_READ_HOLDER_SIGNATURE_IMAGE = -79
;
        public static int E_PKI_PIN_VERIFY_SEC_STATUS_NOT_SATISFIED = -80
;
        public static int E_PKI_PIN_BLOCKED = -81
;
        /// <summary>
        /// Declared before E_PKI_PIN_BAD_REFERENCE, yet takes -83 while that field takes -82.
        /// </summary>
        public static int E_PKI_ADMIN_PIN_BLOCKED= -83
;
        public static int E_PKI_PIN_BAD_REFERENCE = -82
;
        public static int E_PKI_ADMIN_PIN = -84
;
        public static int E_SELECT_PKI_APPLICATION = -85
;
        public static int E_PKI_GET_SERIAL_NUMBER = -86
;
        public static int E_PKI_GET_CHALLENGE = -87
;
        public static int E_SM_PKI_MUTUAL_AUTHENTICATION = -88
;
        public static int E_PKI_MUTUAL_AUTHENTICATION = -89
;
        public static int E_PKI_APPLICATION_BLOCKED= -90
;
        public static int E_PKI_MUTUAL_AUTHENTICATION_UNKNOWN = -91
;
        public static int E_PKI_PIN_UNBLOCK_GENERAL = -92
;
        public static int E_PKI_PIN_CHANGE_GENERAL = -93
;
        /// <summary>
        /// -300 stands alone. The SAM codes that follow start at -311, leaving -301 to -310
        /// unassigned.
        /// </summary>
        public static int E_SM_NOT_INITIALIZED = -300
;
        public static int E_SAM_NO_PCSC_READERS = -311
;
        public static int E_SAM_INVALID_CONNECTION = -312
;
        public static int E_SAM_SELECT_APPLICATION = -313
;
        public static int E_SAM_VERIFY_PIN = -314
;
        public static int E_SAM_READ_REF_IDS = -315
;
        public static int E_SAM_READ_REF_ID_INFO = -316
;
        public static int E_SAM_GET_ATR = -317
;
        public static int E_SAM_PIN_NULL_OR_INCORRECT = -318
;
        public static int E_SAM_ATRS_NULL = -319
;
        /// <summary>
        /// -201 to -203, declared between the -300 and -256 groups.
        /// </summary>
        public static int E_CLASS_NOT_FOUND = -201
;
        public static int E_FIELD_NOT_FOUND = -202
;
        public static int E_NO_CONFIGURATION_FILE = -203
;
        /// <summary>
        /// The run -256 to -266 continues with -267 and -268, which are declared much further down
        /// as E_INVALID_MRZData and E_BAC.
        /// </summary>
        public static int E_UNKNOWN_CARD = -256
;
        public static int E_WRONG_MAC = -257
;
        public static int E_SELECT_FAMILY_BOOK_APPLICATION = -258
;
        public static int E_ID_READ_WIFE_DATA = -259
;
        public static int E_ID_READ_FAMILYHEAD_DATA = -260
;
        public static int E_ID_READ_CHILD_DATA = -261
;
        public static int E_ID_READ_WORK_ADDRESS_DATA = -262
;
        public static int E_ID_READ_HOME_ADDRESS_DATA = -263
;
        public static int E_FAMILY_BOOK_APPLICATION_VERIFY_CIPHERED_PIN = -264
;
        public static int E_FAMILY_BOOK_APPLICATION_BLOCKED = -265
;
        public static int E_FAMILY_BOOK_APPLICATION_VERIFY_CIPHERED_PIN_UNKNOWN = -266
;
 
        /// <summary>
        /// -352 to -356 are the wrong-PIN codes. GetErrorMessage rewrites positive inputs 193 to
        /// 196 into -353 to -356.
        /// </summary>
        public static int E_WRONG_PIN_0 = -352
;
        public static int E_WRONG_PIN_1 = -353
;
        public static int E_WRONG_PIN_2 = -354
;
        public static int E_WRONG_PIN_3 = -355
;
        public static int E_WRONG_PIN_4 = -356
;
        /// <summary>
        /// -357 to -360 continue the same run.
        /// </summary>
        public static int E_MPCOS_AUTH_KEY_NOT_FOUND_ON_SAM = -357
;
        public static int E_GENERATE_DIVERSIFIED_ADMIN_PIN_PKI = -358
;
        public static int E_MAXIMUM_NUMBER_OF_OPEN_CONTEXTS_REACHED = -359
;
        public static int E_V2Data_NOT_AVAILABLE_IN_V1 = -360
;
        /// <summary>
        /// -361 to -364 finish the run that started at -352.
        /// </summary>
        public static int E_PKI_CRL_INVALID_ISSUER = -361
;
        public static int E_PKI_CRL_EXPIRED = -362
;
        public static int E_PKI_CRL_NOT_YET_VALID = -363
;
        public static int E_PKI_CDP_NOT_FOUND = -364
;
        /// <summary>
        /// -400 and -401 are followed by -403; -402 is unassigned.
        /// </summary>
        public static int E_HSM_UNABLE_TO_LOAD_CRYPTOKI = -400
;
        public static int E_HSM_UNABLE_TO_INITIALIZE_CRYPTOKI = -401
;
        public static int E_HSM_GET_SLOT_FAILED = -403
;
        public static int E_HSM_OPEN_SESSION_FAILED = -404
;
        public static int E_HSM_LOGIN_FAILED = -405
;
        public static int E_HSM_KEY_NOT_FOUND = -406
;
        public static int E_HSM_INCRYPT_INIT_FAILED = -407
;
        public static int E_HSM_INCRYPT_FAILED = -408
;
        public static int E_HSM_LOGOUT_FAILED = -409
;
        /// <summary>
        /// -1000 to -1007, then -1010 to -1018; -1008 and -1009 are unassigned.
        /// </summary>
        public static int E_ESTABLISH_CONTEXT = -1000
;
        public static int E_NO_PCSC_READERS = -1001
;
        public static int E_UNKNOWN_ERROR = -1002
;
        public static int E_REMOTE_SM_ADDRESS_EMPTY = -1003
;
        public static int E_BIOMETRICS_OFFCARD_MATCHING_FAILED_LOW_SCORE = -1004
;
        public static int E_NO_CARDS_PRESENT = -1005
;
        public static int E_WEB_COMPONENT_NOT_INITIALIZED = -1006
;
        public static int E_ERROR_RETRIEVING_PUBLIC_DATA = -1007
;
        public static int E_SERVER_ERROR = -1010
;
        public static int E_CARD_EXCEPTION = -1011
;
        /// <summary>
        /// Three declarations share these lines: -1012, -1013 and -1014, in that order.
        /// </summary>
        public static int E_GET_CARD_CRYPTOGRAM = -1012
; public static int E_GET_FINGERPRINT_BINARY_DATA = -1013
; public static int E_ENCODE_PIN = -1014
;
        /// <summary>
        /// -1015 to -1018 close the -1000 block.
        /// </summary>
        public static int E_CRYCKS_EXCEPTION = -1015
;
        public static int E_GET_ATR = -1016
;
        public static int E_SM_GET_RESET_COMMAND = -1017
;
        public static int E_MOC_CONSTRUCT_MOC_APDU = -1018
;
        /// <summary>
        /// The remote SM codes span -500 to -547, and several values in between, such as -502, -508
        /// and -520, are unassigned. A new remote SM code has to avoid every value already listed,
        /// not just the neighbouring ones.
        /// </summary>
        public static int E_REMOTE_SM_INTERNAL_SERVER_ERROR = -500
;
        public static int E_REMOTE_SM_TRANSACTION_NOT_FOUND = -501
;
        public static int E_REMOTE_SM_FINGERPRINTS_NULL = -503
;
        public static int E_REMOTE_SM_IMAGE_PARAMS_INCORRECT = -504
;
        public static int E_REMOTE_SM_IMAGE_HEIGHT_INCORRECT = -505
;
        public static int E_REMOTE_SM_IMAGE_WIDTH_INCORRECT = -506
;
        public static int E_REMOTE_SM_MATCH_FAILED = -507
;
        public static int E_REMOTE_SM_CARD_CSN_NOT_FOUND = -509
;
        public static int E_REMOTE_SM_LOW_MATCH_SCORE = -511
;
        public static int E_REMOTE_SM_MODULE_NOT_AVAILABLE = -513
;
        public static int E_REMOTE_SM_CHALLENGE_NULL = -514
;
        public static int E_REMOTE_SM_PARAMS_NULL = -515
; 
        public static int E_REMOTE_SM_GENERATE_CIPHERED_PIN_FAILED = -516
;
        public static int E_REMOTE_SM_CARD_STATUS_FAILED = -517
;
        public static int E_REMOTE_SM_CARD_NOT_GENUINE = -518
;
        public static int E_REMOTE_SM_CERTIFICATE_INVALID = -519
;
        /// <summary>
        /// -520 is skipped here, and -522 and -523 after this field.
        /// </summary>
        public static int E_REMOTE_SM_CERTIFICATE_EXPIRED = -521
;
        public static int E_REMOTE_SM_SIGNATURE_INVALID = -524
;
        public static int E_REMOTE_SM_MOC_GENERATE_SESSION_KEYS_FAILED = -525
;
        public static int E_REMOTE_SM_MOC_MUTUAL_AUTH_FAILED = -526
;
        public static int E_REMOTE_SM_MOC_BUILD_SMCOMMAND_FAILED = -527
;
        public static int E_REMOTE_SM_PKI_GENERATE_SESSION_KEYS_FAILED = -529
;
        public static int E_REMOTE_SM_PKI_MUTUAL_AUTH_FAILED = -530
;
        public static int E_REMOTE_SM_PKI_BUILD_SM_COMMAND_FAILED = -533
;
        public static int E_REMOTE_SM_PKI_BUILD_RESET_COMMAND_FAILED = -535
;
        /// <summary>
        /// From -540 onward the values are consecutive down to -547.
        /// </summary>
        public static int E_REMOTE_SM_NO_ACTION = -540
;
        public static int E_SM_PASSWORD_IS_EMPTY = -541
;
        public static int E_SM_OPENCONTEXT = -542
;
        public static int E_SM_CLOSECONTEXT = -543
;
        public static int E_SM_GETREFIDINFO = -544
;
        public static int E_SM_GETREFIDS = -545
;
        public static int E_SM_VERIFYPIN = -546
;
        public static int E_SM_SELECTAPP = -547
;
        /// <summary>
        /// -267 and -268 extend the -256 run even though they are declared here.
        /// </summary>
        public static int E_INVALID_MRZData = -267
;
        public static int E_BAC = -268
;
        /// <summary>
        /// -410 to -415, then -420 to -451 below; -416 to -419 are unassigned.
        /// </summary>
        public static int E_MF1_READ_BINARY = -410
;
        public static int E_MF1_LOAD_KEY = -411
;
        public static int E_MF1_AUTHENTICATE = -412
;
        public static int E_MF1_UPDATE_BINARY = -413
;
        public static int E_SWITCH_TO_MIFARE = -414
;
        public static int E_ISCONTACTLESSREADER = -415
;
        /// <summary>
        /// The -420 run is consecutive all the way to -451.
        /// </summary>
        public static int E_SELECT_DF = -420
;
        public static int E_CREATE_PIN_FILE = -421
;
        public static int E_CREATE_KEY_FILE = -422
;
        public static int E_CREATE_PIN = -423
;
        public static int E_CREATE_KEY = -424
;
        public static int E_CREATE_EF = -425
;
        public static int E_FREEZE_ACCESS_CONDITION = -426
;
        public static int E_RESERVED_VALUE = -427
;
        public static int E_NOT_ENOUGH_MEMORY_SPACE = -428
;
        public static int E_EF_ALREADY_EXISTS = -429
;
        public static int E_EF_NOT_FOUND = -430
;
        public static int E_KEY_ALREADY_EXISTS = -431
;
        public static int E_PIN_ALREADY_EXISTS = -432
;
        public static int E_CONTAINER_READ = -433
;
        public static int E_CONTAINER_SELECT = -434
;
        public static int E_CONTAINER_SESSION_KEYS = -435
;
        public static int E_CONTAINER_INVALID_PIN_NUMBER = -436
;
        public static int E_CONTAINER_INVALID_KEY_NUMBER = -437
;
        public static int E_CONTAINER_INVALID_KEY_FILE_IDENTIFIER = -438
;
        public static int E_CONTAINER_DATA_FILE_SIZE = -439
;
        public static int E_WRONG_KEY_FILE_ID = -440
;
        public static int E_WRONG_KEY_SIZE = -441
;
        public static int E_WRONG_PIN_SIZE = -442
;
        public static int E_ID_SESSION_KEYS = -443
;
        public static int E_ID_SELECT_FILE_KEY = -444
;
        public static int E_GENERATE_DIVERSIFIED_IDKey = -445
;
        public static int E_INVALID_DATA_SIGNATURE = -446
;
        public static int E_INVALID_TLV = -447
;
        public static int E_UPDATE_LOCKED = -448
;
        public static int E_READ_LOCKED = -449
;
        public static int E_ID_PIN_NOT_CREATED = -450
;
        public static int E_KEY_NOT_FOUND = -451
;
        /// <summary>
        /// -94 to -98 extend the run that ended at -93, although they are declared last. -99 is the
        /// only value left free before -100, which E_NULL_ARGUMENT already uses.
        /// </summary>
        public static int E_PKI_SET_RFU_PIN_GENERAL = -94
;
        public static int E_LOAD_RFU_CERTIFICATE = -95
;
        public static int E_LOAD_RFU_PRIVATE_KEY = -96
;
        public static int E_LOAD_RFU_PUBLIC_KEY = -97
;
        /// <summary>
        /// This is the last field, and its table entry is the final Add in Messages. A field added
        /// after it also needs an Add there to get anything other than the fallback text.
        /// </summary>
        public static int E_P12_PARSING = -98
;

    }
}
