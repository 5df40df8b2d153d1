/*
 * Stand-in for the toolkit's native UAE_IDCardLib.dll, card side of secure messaging with the
 * validation server (stubs/SMServer holds the server side of the same plain scheme).
 * Card keys: SM.CardKey (the card's 16-byte secret, which the server knows by the card serial
 * number), PKI.SerialNumber (its first 8 bytes name the card to the server on v2 cards),
 * ID.Tries / ID.MaxTries (ciphered PIN tries of the ID application).
 *
 * The scheme: H(label, parts) = HMAC-SHA256 keyed with SM.CardKey over the label and the parts.
 *  genuineness:    cryptogram = H("CRYPTO", challenge)[0..12]; ciphered PIN = H("PIN", cryptogram)[0..10]
 *                  crycks = H("IA", challenge)[0..4]
 *  mutual auth:    server sends RNDIFD(8) | H("<A>-IFD", RNDICC, RNDIFD)[0..16]; the card answers
 *                  H("<A>-ICC", RNDIFD, RNDICC)[0..16]; session key = H("<A>-KS", RNDICC, RNDIFD)
 *                  (A is MOC or PKI)
 *  SM command:     command | data | HMAC-SHA256(session key, command | data)[0..8]
 */
#include <stdlib.h>
#include <string.h>
#include <openssl/hmac.h>
#include <openssl/rand.h>
#include <openssl/crypto.h>
#include "uae_idcard.h"

#define E_ID_APPLICATION_VERIFY_CIPHERED_PIN (-39)
#define E_ID_APPLICATION_BLOCKED (-40)
#define E_WRONG_MAC (-257)
#define E_MOC_MUTUAL_AUTHENTICATION (-28)
#define E_PKI_MUTUAL_AUTHENTICATION (-89)
#define E_MOC_GET_CHALLENGE (-26)

typedef struct { unsigned char cryptogram[12]; int has_cryptogram; unsigned char rnd[2][8]; unsigned char ks[2][32]; int has_ks[2]; } session;
static session sessions[8];
static session *sess(uint32_t h) { return &sessions[(h & 0xFFF) % 8]; }

static int hmac(card *c, const char *label, const unsigned char *a, int alen, const unsigned char *b, int blen,
                unsigned char out[32])
{
    int klen, llen = (int)strlen(label);
    const unsigned char *k = card_get(c, "SM.CardKey", &klen);
    if (k == NULL) return 0;
    unsigned char *msg = keep(malloc(llen + alen + blen + 1));
    unsigned int n = 32;
    memcpy(msg, label, llen);
    if (a) memcpy(msg + llen, a, alen);
    if (b) memcpy(msg + llen + alen, b, blen);
    HMAC(EVP_sha256(), k, klen, msg, llen + (a ? alen : 0) + (b ? blen : 0), out, &n);
    return 1;
}

int MW_GenerateCardCryptogram(uint32_t h, WrappedByteArray *challenge, WrappedByteArray *cryptogram)
{
    card *c = card_of(h);
    unsigned char m[32];
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (challenge == NULL || challenge->Length != 8) return E_INVALID_ARGUMENT_VALUE;
    if (!hmac(c, "CRYPTO", challenge->Value, 8, NULL, 0, m)) return E_SM_CARD_NOT_GENUINE;
    memcpy(sess(h)->cryptogram, m, 12);
    sess(h)->has_cryptogram = 1;
    out_bytes(cryptogram, m, 12);
    return 0;
}

int MW_VerifyCipheredPIN(uint32_t h, WrappedByteArray *pin)
{
    card *c = card_of(h);
    unsigned char m[32];
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (tries_left(c, "ID") <= 0) return E_ID_APPLICATION_BLOCKED;
    session *s = sess(h);
    int ok = s->has_cryptogram && hmac(c, "PIN", s->cryptogram, 12, NULL, 0, m) && pin && pin->Length == 10
             && CRYPTO_memcmp(pin->Value, m, 10) == 0;
    s->has_cryptogram = 0;
    int left = count_try(c, "ID", ok);
    return ok ? 0 : left > 0 ? E_ID_APPLICATION_VERIFY_CIPHERED_PIN : E_ID_APPLICATION_BLOCKED;
}

int MW_InternalAuthenticate(uint32_t h, WrappedByteArray *challenge, WrappedByteArray *crycks)
{
    card *c = card_of(h);
    unsigned char m[32];
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (challenge == NULL || challenge->Value == NULL) return E_NULL_ARGUMENT;
    if (!hmac(c, "IA", challenge->Value, challenge->Length, NULL, 0, m)) return E_SM_CARD_NOT_GENUINE;
    out_bytes(crycks, m, 4);
    return 0;
}

static int get_challenge(uint32_t h, int app, WrappedByteArray *challenge)
{
    if (card_of(h) == NULL) return E_NO_CARDS_PRESENT;
    session *s = sess(h);
    RAND_bytes(s->rnd[app], 8);
    s->has_ks[app] = 0;
    out_bytes(challenge, s->rnd[app], 8);
    return 0;
}

static int mutual_auth(uint32_t h, int app, WrappedByteArray *server, WrappedByteArray *answer, int err)
{
    static const char *const LABELS[2][3] = { { "MOC-IFD", "MOC-ICC", "MOC-KS" }, { "PKI-IFD", "PKI-ICC", "PKI-KS" } };
    card *c = card_of(h);
    unsigned char m[32];
    if (c == NULL) return E_NO_CARDS_PRESENT;
    session *s = sess(h);
    if (server == NULL || server->Length != 24 || !hmac(c, LABELS[app][0], s->rnd[app], 8, server->Value, 8, m)
        || CRYPTO_memcmp(m, server->Value + 8, 16) != 0)
        return err;
    hmac(c, LABELS[app][1], server->Value, 8, s->rnd[app], 8, m);
    out_bytes(answer, m, 16);
    hmac(c, LABELS[app][2], s->rnd[app], 8, server->Value, 8, s->ks[app]);
    s->has_ks[app] = 1;
    return 0;
}

/* Checks the MAC of an SM command; returns the length of the command and data before it, or -1. */
static int check_mac(uint32_t h, int app, WrappedByteArray *cmd)
{
    session *s = sess(h);
    unsigned char m[32];
    unsigned int n = 32;
    if (!s->has_ks[app] || cmd == NULL || cmd->Value == NULL || cmd->Length < 12) return -1;
    int len = cmd->Length - 8;
    HMAC(EVP_sha256(), s->ks[app], 32, cmd->Value, len, m, &n);
    return CRYPTO_memcmp(m, cmd->Value + len, 8) == 0 ? len : -1;
}

int MW_MOC_GetChallenge(uint32_t h, WrappedByteArray *challenge) { return get_challenge(h, 0, challenge); }
int MW_PKI_GetChallenge(uint32_t h, WrappedByteArray *challenge) { return get_challenge(h, 1, challenge); }

int MW_MOC_MutualAuthentication(uint32_t h, WrappedByteArray *server, WrappedByteArray *answer)
{
    return mutual_auth(h, 0, server, answer, E_MOC_MUTUAL_AUTHENTICATION);
}

int MW_PKI_MutualAuthentication(uint32_t h, WrappedByteArray *server, WrappedByteArray *answer)
{
    return mutual_auth(h, 1, server, answer, E_PKI_MUTUAL_AUTHENTICATION);
}

/* The match on card behind a secure channel: command 0C 20 00 <reference data qualifier>, then
 * the template data as PrepareDataForOncardMatching builds it. */
int MW_MOC_Verify(uint32_t h, WrappedByteArray *cmd)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int len = check_mac(h, 0, cmd);
    if (len < 4) return E_WRONG_MAC;
    return moc_match(c, cmd->Value[3], cmd->Value + 4, len - 4);
}

int MW_PKI_GetSerialNumber(uint32_t h, WrappedByteArray *serial)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (card_get(c, "PKI.SerialNumber", NULL) == NULL) return -86;
    out_key(serial, c, "PKI.SerialNumber");
    return 0;
}

/* The PIN as the PKI applet takes it: its ASCII digits padded with FF to 8 bytes. */
int MW_PKI_EncodePIN(WrappedByteArray *pin, WrappedByteArray *encoded)
{
    unsigned char e[8];
    if (pin == NULL || pin->Value == NULL || pin->Length < 4 || pin->Length > 8) return -58;
    memset(e, 0xFF, 8);
    memcpy(e, pin->Value, pin->Length);
    out_bytes(encoded, e, 8);
    return 0;
}

static WrappedByteArray decode_pin(const unsigned char *e, int len)
{
    WrappedByteArray w = { keep(malloc(len + 1)), 0 };
    while (w.Length < len && e[w.Length] != 0xFF) { w.Value[w.Length] = e[w.Length]; w.Length++; }
    return w;
}

/* VERIFY (INS 20: header, Lc, encoded PIN) or RESET RETRY COUNTER (INS 2C: header, encoded new
 * PIN), under the PKI secure channel. */
int MW_PKI_SendSMCommand(uint32_t h, WrappedByteArray *cmd)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int len = check_mac(h, 1, cmd);
    if (len < 4) return E_WRONG_MAC;
    const unsigned char *p = cmd->Value;
    if (p[1] == 0x20 && len == 13)
    {
        WrappedByteArray pin = decode_pin(p + 5, 8);
        return pki_check_pin(c, &pin);
    }
    if (p[1] == 0x2C && len == 12)
    {
        WrappedByteArray pin = decode_pin(p + 4, 8);
        return pki_set_pin(c, &pin);
    }
    return E_INVALID_ARGUMENT_VALUE;
}
