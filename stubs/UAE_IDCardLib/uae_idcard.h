/*
 * Stand-in for the toolkit's native UAE_IDCardLib.dll and the devices behind it (PC/SC readers,
 * the ID card, the fingerprint sensor). Shared declarations of the stand-in's own modules.
 * The readers and cards come from a plain-text card file, see card.c.
 */
#ifndef UAE_IDCARD_H
#define UAE_IDCARD_H

#include <stdint.h>

typedef struct { unsigned char *Value; int Length; } WrappedByteArray;
typedef struct { int32_t FingerIndex; int32_t ReferenceDataQualifier; } WrappedBIT;
typedef struct { unsigned char *Pixels; int32_t Width, Height, FingerIndex, Quality; } WrappedFTP_Image;
typedef struct { int32_t FingerIndex; int32_t Format; WrappedByteArray Fingerprint; } WrappedFTP_Template;
typedef struct { unsigned char ProtectionLevel, KeyFile, PinNumber; } WrappedFAC;

/* Error codes, as ErrorCodes.cs names them. */
#define E_INVALID_ARGUMENT_VALUE (-101)
#define E_NULL_ARGUMENT (-100)
#define E_GET_CARD_SERIAL_NUMBER (-4)
#define E_SM_CARD_NOT_GENUINE (-19)
#define E_PUBLIC_DATA_VERIFY_PHOTO (-23)
#define E_PUBLIC_DATA_VERIFY_SF3 (-24)
#define E_PUBLIC_DATA_VERIFY_SF5 (-25)
#define E_PUBLIC_DATA_VERIFY_SF7 (-21)
#define E_PKI_SIGN_GENERAL (-43)
#define E_PKI_SIGN_PIN_INCORRECT (-44)
#define E_PKI_SIGN_PIN_BLOCKED (-45)
#define E_PKI_EXPORT_CERTIFICATE (-47)
#define E_PKI_PIN_LENGTH_INCORRECT (-51)
#define E_PKI_PIN_VERIFY_GENERAL (-59)
#define E_PKI_PIN_VERIFY_SEC_STATUS_NOT_SATISFIED (-80)
#define E_PKI_PIN_BLOCKED (-81)
#define E_WRONG_PIN_0 (-352)
#define E_PKI_PIN_UNBLOCK_GENERAL (-92)
#define E_PKI_PIN_CHANGE_GENERAL (-93)
#define E_ID_READ_FAMILYHEAD_DATA (-260)
#define E_INVALID_MRZData (-267)
#define E_BAC (-268)
#define E_UNKNOWN_CARD (-256)
#define E_ESTABLISH_CONTEXT (-1000)
#define E_NO_PCSC_READERS (-1001)
#define E_NO_CARDS_PRESENT (-1005)

typedef struct card card;

/* The card in the reader that a card handle names, or NULL (no card, bad handle). */
card *card_of(uint32_t handle);
/* Per-connection state: whether the PKI PIN was verified on this handle (PIN cache). */
int *handle_pin_cached(uint32_t handle);
int handle_is_mifare(uint32_t handle);
uint32_t handle_to_mifare(uint32_t handle);

/* A card file value by key; NULL when the card has none. The bytes stay valid until the next set. */
const unsigned char *card_get(card *c, const char *key, int *len);
int card_get_int(card *c, const char *key, int dflt);
/* Stores a value and writes the card file back. */
void card_set(card *c, const char *key, const unsigned char *val, int len);
void card_set_int(card *c, const char *key, int v);

/* Copies bytes into memory the library keeps until well after the caller has copied them. */
void out_bytes(WrappedByteArray *w, const unsigned char *p, int len);
void out_key(WrappedByteArray *w, card *c, const char *key);
void *keep(void *p);

/* RSA signature (PKCS#1 v1.5 over SHA-1 of data) with the PEM private key stored under key. */
int rsa_sign_with(card *c, const char *key, const unsigned char *data, int len, WrappedByteArray *sig);
/* Verifies a PKCS#1 v1.5 signature over data with the key of a DER or PEM certificate; 1 if valid. */
int rsa_verify_cert(const unsigned char *cert, int certlen, const unsigned char *data, int len,
                    const unsigned char *sig, int siglen);
int bytes_eq(const WrappedByteArray *w, const unsigned char *p, int len);
/* The try counter of a PIN or applet: <key>.Tries left of <key>.MaxTries (3 if absent). */
int tries_left(card *c, const char *key);
/* Counts one try: a right one gives all tries back, a wrong one takes one off; answers the tries left. */
int count_try(card *c, const char *key, int right);
/* Checks a PIN stored under key against its counter: 0 when right, else 0xC0 + tries left; the
 * last wrong try, and any try after it, answer blocked. */
int check_pin(card *c, const char *key, const WrappedByteArray *pin, int blocked);
/* Turns check_pin's 0xC0 + tries left into the toolkit's negative wrong-PIN code (pki.c). */
int pin_error(int ret);
/* Gives the PKI applet a new PIN (4 to 16 bytes) with all its tries. */
int pki_set_pin(card *c, const WrappedByteArray *pin);

/* PKI PIN check with the card's try counter (pki.c): 0, 0xC0 + tries left, or blocked. */
int pki_check_pin(card *c, const WrappedByteArray *pin);
/* Contactless access checks (card.c). */
int card_contactless_ok(card *c, WrappedByteArray *cn, WrappedByteArray *dob, WrappedByteArray *exp);
int card_mrz_ok(card *c, WrappedByteArray *mrz);
/* Match on card of template data (as PrepareDataForOncardMatching builds it) against the finger
 * the reference data qualifier names (bio.c): 0, tries left, or E_MOC_APPLICATION_BLOCKED. */
int moc_match(card *c, int reference_data_qualifier, const unsigned char *data, int len);

#endif
