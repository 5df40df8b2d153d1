/*
 * Stand-in for the toolkit's native UAE_IDCardLib.dll, PKI part: the card's authentication and
 * signing keys with their certificates, the PKI PIN with its try counter, and the RFU keys.
 * Card keys: PKI.PIN, PKI.PIN.Tries (tries left), PKI.PIN.MaxTries (3 if absent), PKI.AuthKey,
 * PKI.AuthCertificate, PKI.SignKey, PKI.SignCertificate (PEM or DER, usually file:...), PKI.RFU.PIN,
 * PKI.RFU<n>.Key and PKI.RFU<n>.Certificate. A wrong PIN answers 0xC0 + tries left, as the card's
 * status word does; the last wrong try blocks it.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <openssl/evp.h>
#include <openssl/pem.h>
#include <openssl/x509.h>
#include <openssl/pkcs12.h>
#include "uae_idcard.h"

static EVP_PKEY *load_key(const unsigned char *p, int len)
{
    if (p == NULL) return NULL;
    BIO *bio = BIO_new_mem_buf(p, len);
    EVP_PKEY *k = len > 5 && memcmp(p, "-----", 5) == 0 ? PEM_read_bio_PrivateKey(bio, NULL, NULL, NULL)
                                                       : d2i_PrivateKey_bio(bio, NULL);
    BIO_free(bio);
    return k;
}

static X509 *load_cert(const unsigned char *p, int len)
{
    if (p == NULL) return NULL;
    BIO *bio = BIO_new_mem_buf(p, len);
    X509 *x = len > 5 && memcmp(p, "-----", 5) == 0 ? PEM_read_bio_X509(bio, NULL, NULL, NULL) : d2i_X509_bio(bio, NULL);
    BIO_free(bio);
    return x;
}

int rsa_sign_with(card *c, const char *key, const unsigned char *data, int len, WrappedByteArray *sig)
{
    int klen;
    const unsigned char *kp = card_get(c, key, &klen);
    EVP_PKEY *k = load_key(kp, klen);
    if (k == NULL) return E_PKI_SIGN_GENERAL;
    EVP_MD_CTX *md = EVP_MD_CTX_new();
    size_t n = 0;
    unsigned char *out = NULL;
    int ok = EVP_DigestSignInit(md, NULL, EVP_sha1(), NULL, k) == 1 && EVP_DigestSign(md, NULL, &n, data, len) == 1
             && (out = malloc(n)) != NULL && EVP_DigestSign(md, out, &n, data, len) == 1;
    EVP_MD_CTX_free(md);
    EVP_PKEY_free(k);
    if (ok) out_bytes(sig, out, (int)n);
    free(out);
    return ok ? 0 : E_PKI_SIGN_GENERAL;
}

int rsa_verify_cert(const unsigned char *cert, int certlen, const unsigned char *data, int len,
                    const unsigned char *sig, int siglen)
{
    X509 *x = load_cert(cert, certlen);
    if (x == NULL) return 0;
    EVP_PKEY *k = X509_get_pubkey(x);
    int ok = 0;
    const EVP_MD *mds[] = { EVP_sha1(), EVP_sha256() };
    for (int i = 0; i < 2 && !ok && k; i++)
    {
        EVP_MD_CTX *md = EVP_MD_CTX_new();
        ok = EVP_DigestVerifyInit(md, NULL, mds[i], NULL, k) == 1 && EVP_DigestVerify(md, sig, siglen, data, len) == 1;
        EVP_MD_CTX_free(md);
    }
    EVP_PKEY_free(k);
    X509_free(x);
    return ok;
}

static int same_text(card *c, const char *key, const WrappedByteArray *pin)
{
    int len;
    const unsigned char *v = card_get(c, key, &len);
    return v != NULL && bytes_eq(pin, v, len);
}

static int max_tries(card *c, const char *key)
{
    char k[64];
    snprintf(k, sizeof k, "%s.MaxTries", key);
    return card_get_int(c, k, 3);
}

int tries_left(card *c, const char *key)
{
    char k[64];
    snprintf(k, sizeof k, "%s.Tries", key);
    return card_get_int(c, k, max_tries(c, key));
}

int count_try(card *c, const char *key, int right)
{
    char k[64];
    int tries = tries_left(c, key), left = right ? max_tries(c, key) : tries - 1;
    snprintf(k, sizeof k, "%s.Tries", key);
    if (left != tries) card_set_int(c, k, left);
    return left;
}

/* Checks a PIN against the card's counter: 0 when right, else 0xC0 + tries left, or blocked. */
int check_pin(card *c, const char *key, const WrappedByteArray *pin, int blocked)
{
    if (tries_left(c, key) <= 0) return blocked;
    if (pin == NULL || pin->Value == NULL || pin->Length == 0) return E_PKI_PIN_LENGTH_INCORRECT;
    int right = same_text(c, key, pin), left = count_try(c, key, right);
    return right ? 0 : left > 0 ? 0xC0 + left : blocked;
}

/* Turns check_pin's 0xC0 + tries left into the toolkit's E_WRONG_PIN_<tries left>; other codes stay. */
int pin_error(int ret) { return ret > 0 ? E_WRONG_PIN_0 - (ret - 0xC0) : ret; }

int pki_set_pin(card *c, const WrappedByteArray *pin)
{
    if (pin == NULL || pin->Length < 4 || pin->Length > 16) return E_PKI_PIN_LENGTH_INCORRECT;
    card_set(c, "PKI.PIN", pin->Value, pin->Length);
    count_try(c, "PKI.PIN", 1);
    return 0;
}

int pki_check_pin(card *c, const WrappedByteArray *pin) { return check_pin(c, "PKI.PIN", pin, E_PKI_PIN_BLOCKED); }

int MW_ExportCertificates(uint32_t h, int version, WrappedByteArray *auth, WrappedByteArray *sign)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (!card_get(c, "PKI.AuthCertificate", NULL) || !card_get(c, "PKI.SignCertificate", NULL)) return E_PKI_EXPORT_CERTIFICATE;
    out_key(auth, c, "PKI.AuthCertificate");
    out_key(sign, c, "PKI.SignCertificate");
    return 0;
}

int MW_ExportRFUCertificate(uint32_t h, int rfu, WrappedByteArray *cert)
{
    card *c = card_of(h);
    char key[64];
    if (c == NULL) return E_NO_CARDS_PRESENT;
    snprintf(key, sizeof key, "PKI.RFU%d.Certificate", rfu);
    if (!card_get(c, key, NULL)) return E_PKI_EXPORT_CERTIFICATE;
    out_key(cert, c, key);
    return 0;
}

static int sign_with_pin(uint32_t h, const char *pinkey, WrappedByteArray *pin, const char *key,
                         WrappedByteArray *data, WrappedByteArray *sig, int blocked)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int ret = check_pin(c, pinkey, pin, blocked);
    if (ret != 0) return ret;
    if (strcmp(pinkey, "PKI.PIN") == 0) *handle_pin_cached(h) = 1;
    return rsa_sign_with(c, key, data->Value, data->Length, sig);
}

int MW_SignData(uint32_t h, WrappedByteArray *pin, WrappedByteArray *data, WrappedByteArray *sig)
{
    return sign_with_pin(h, "PKI.PIN", pin, "PKI.SignKey", data, sig, E_PKI_SIGN_PIN_BLOCKED);
}

int MW_Authenticate(uint32_t h, WrappedByteArray *pin, WrappedByteArray *data, WrappedByteArray *sig)
{
    return sign_with_pin(h, "PKI.PIN", pin, "PKI.AuthKey", data, sig, E_PKI_SIGN_PIN_BLOCKED);
}

/* Authentication with the PIN verified earlier on this connection. */
int MW_Authenticate_PinCached(uint32_t h, WrappedByteArray *data, WrappedByteArray *sig)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (!*handle_pin_cached(h)) return E_PKI_PIN_VERIFY_SEC_STATUS_NOT_SATISFIED;
    return rsa_sign_with(c, "PKI.AuthKey", data->Value, data->Length, sig);
}

int MW_SignWithRFU(uint32_t h, WrappedByteArray *pin, int rfu, WrappedByteArray *data, WrappedByteArray *sig)
{
    char key[64];
    snprintf(key, sizeof key, "PKI.RFU%d.Key", rfu);
    return sign_with_pin(h, "PKI.RFU.PIN", pin, key, data, sig, E_PKI_SIGN_PIN_BLOCKED);
}

int MW_VerifyPIN(uint32_t h, WrappedByteArray *pin)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int ret = pki_check_pin(c, pin);
    if (ret == 0) *handle_pin_cached(h) = 1;
    return ret;
}

int MW_ChangePIN(uint32_t h, WrappedByteArray *oldpin, WrappedByteArray *newpin)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (newpin == NULL || newpin->Length < 4 || newpin->Length > 16) return E_PKI_PIN_LENGTH_INCORRECT;
    int ret = pki_check_pin(c, oldpin);
    if (ret != 0) return ret;
    card_set(c, "PKI.PIN", newpin->Value, newpin->Length);
    return 0;
}

/* Unblocks the PKI PIN: the card takes the given PIN and its tries start again. */
int MW_UnBlockPIN(uint32_t h, WrappedByteArray *pin)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    return pki_set_pin(c, pin);
}

/* Sets the RFU PIN; once set, only a card holding no RFU PIN yet takes a new one. */
int MW_SetRFUPIN(uint32_t h, WrappedByteArray *pin)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (pin == NULL || pin->Length < 4 || pin->Length > 16) return E_PKI_PIN_LENGTH_INCORRECT;
    if (card_get(c, "PKI.RFU.PIN", NULL)) return E_PKI_PIN_CHANGE_GENERAL;
    card_set(c, "PKI.RFU.PIN", pin->Value, pin->Length);
    return 0;
}

/* Loads an RFU key and certificate from a PKCS#12 file, under the RFU PIN. */
int MW_LoadRFUCertificate(uint32_t h, int rfu, WrappedByteArray *pin, WrappedByteArray *pub, WrappedByteArray *certp,
                          const char *p12path, const char *p12password)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int ret = check_pin(c, "PKI.RFU.PIN", pin, E_PKI_PIN_BLOCKED);
    if (ret != 0) return pin_error(ret);
    FILE *f = p12path ? fopen(p12path, "rb") : NULL;
    if (f == NULL) return E_INVALID_ARGUMENT_VALUE;
    PKCS12 *p12 = d2i_PKCS12_fp(f, NULL);
    fclose(f);
    EVP_PKEY *k = NULL;
    X509 *x = NULL;
    if (p12 == NULL || !PKCS12_parse(p12, p12password ? p12password : "", &k, &x, NULL) || !k || !x)
    {
        PKCS12_free(p12);
        return E_INVALID_ARGUMENT_VALUE;
    }
    unsigned char *kd = NULL, *xd = NULL;
    int kl = i2d_PrivateKey(k, &kd), xl = i2d_X509(x, &xd);
    char key[64];
    snprintf(key, sizeof key, "PKI.RFU%d.Key", rfu);
    card_set(c, key, kd, kl);
    snprintf(key, sizeof key, "PKI.RFU%d.Certificate", rfu);
    card_set(c, key, xd, xl);
    OPENSSL_free(kd); OPENSSL_free(xd);
    EVP_PKEY_free(k); X509_free(x); PKCS12_free(p12);
    return 0;
}
