/*
 * Stand-in for the toolkit's native UAE_IDCardLib.dll, containers part: the six card containers
 * (Labour, HealthInsurance, Defense, SocialServices, Qualification, DrivingLicense) with their key
 * files, PINs and data files. One implementation serves all six; each container's keys in the card
 * file start with its name, <C> below. File and key file IDs are written as two hex digits.
 *
 * Card keys:
 *   <C>.KeyFile<kf>.Key<n>          key n (0..9) of key file kf (01..FF): 8 or 16 bytes
 *   <C>.PIN<n>                      PIN n (1..15), with <C>.PIN<n>.Tries / .MaxTries as for PKI.PIN
 *   <C>.File<id>.Size               data file id (01..FF): its size in bytes
 *   <C>.File<id>.ReadAC, .UpdateAC  its access conditions: protection level, key file, PIN number
 *                                   (3 bytes, as WrappedFAC); level 10 public, 21 PIN, 31 private
 *                                   (the key file's key, and the PIN too when one is named)
 *   <C>.File<id>.Data               its contents
 *   <C>.File<id>.ReadLocked, .UpdateLocked   1 once FreezeAccessConditions has locked that access
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "uae_idcard.h"

#define E_EF_ALREADY_EXISTS (-429)
#define E_EF_NOT_FOUND (-430)
#define E_CONTAINER_SESSION_KEYS (-435)
#define E_CONTAINER_INVALID_PIN_NUMBER (-436)
#define E_CONTAINER_INVALID_KEY_NUMBER (-437)
#define E_CONTAINER_INVALID_KEY_FILE_IDENTIFIER (-438)
#define E_CONTAINER_DATA_FILE_SIZE (-439)
#define E_WRONG_KEY_FILE_ID (-440)
#define E_WRONG_KEY_SIZE (-441)
#define E_WRONG_PIN_SIZE (-442)
#define E_UPDATE_LOCKED (-448)
#define E_READ_LOCKED (-449)
#define E_ID_PIN_NOT_CREATED (-450)
#define E_KEY_NOT_FOUND (-451)
#define PUBLIC 0x10
#define PIN 0x21
#define PRIVATE 0x31

static const char *file_key(const char *ct, int id, const char *field)
{
    static char k[4][96];
    static int next;
    next = (next + 1) % 4;
    snprintf(k[next], sizeof k[next], "%s.File%02X.%s", ct, id, field);
    return k[next];
}

static int key_file_exists(card *c, const char *ct, int kf)
{
    char k[96];
    for (int n = 0; n <= 9; n++)
    {
        snprintf(k, sizeof k, "%s.KeyFile%02X.Key%d", ct, kf, n);
        if (card_get(c, k, NULL)) return 1;
    }
    return 0;
}

static int create_key(const char *ct, uint32_t h, unsigned char kf, unsigned char n, WrappedByteArray *v)
{
    card *c = card_of(h);
    char k[96];
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (kf == 0) return E_CONTAINER_INVALID_KEY_FILE_IDENTIFIER;
    if (n > 9) return E_CONTAINER_INVALID_KEY_NUMBER;
    if (v == NULL || v->Value == NULL || (v->Length != 8 && v->Length != 16)) return E_WRONG_KEY_SIZE;
    snprintf(k, sizeof k, "%s.KeyFile%02X.Key%d", ct, kf, n);
    card_set(c, k, v->Value, v->Length);
    return 0;
}

static int create_pin(const char *ct, uint32_t h, unsigned char n, WrappedByteArray *v)
{
    card *c = card_of(h);
    char k[96];
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (n < 1 || n > 15) return E_CONTAINER_INVALID_PIN_NUMBER;
    if (v == NULL || v->Value == NULL || v->Length < 4 || v->Length > 16) return E_WRONG_PIN_SIZE;
    snprintf(k, sizeof k, "%s.PIN%d", ct, n);
    card_set(c, k, v->Value, v->Length);
    snprintf(k, sizeof k, "%s.PIN%d.Tries", ct, n);
    card_set_int(c, k, 3);
    snprintf(k, sizeof k, "%s.PIN%d.MaxTries", ct, n);
    card_set_int(c, k, 3);
    return 0;
}

static int valid_ac(card *c, const char *ct, const WrappedFAC *ac)
{
    if (ac->ProtectionLevel == PIN && (ac->PinNumber < 1 || ac->PinNumber > 15)) return E_CONTAINER_INVALID_PIN_NUMBER;
    if (ac->ProtectionLevel == PRIVATE && !key_file_exists(c, ct, ac->KeyFile)) return E_CONTAINER_INVALID_KEY_FILE_IDENTIFIER;
    return ac->ProtectionLevel == PUBLIC || ac->ProtectionLevel == PIN || ac->ProtectionLevel == PRIVATE ? 0
        : E_INVALID_ARGUMENT_VALUE;
}

static int create_file(const char *ct, uint32_t h, unsigned char id, WrappedFAC *rd, WrappedFAC *up, int size)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (id == 0) return E_INVALID_ARGUMENT_VALUE;
    if (card_get(c, file_key(ct, id, "Size"), NULL)) return E_EF_ALREADY_EXISTS;
    if (size <= 0 || size > 0x7FFF) return E_CONTAINER_DATA_FILE_SIZE;
    int ret = valid_ac(c, ct, rd);
    if (ret == 0) ret = valid_ac(c, ct, up);
    if (ret) return ret;
    unsigned char *zeros = keep(calloc(size, 1));
    card_set(c, file_key(ct, id, "ReadAC"), (unsigned char *)rd, 3);
    card_set(c, file_key(ct, id, "UpdateAC"), (unsigned char *)up, 3);
    card_set(c, file_key(ct, id, "Data"), zeros, size);
    card_set_int(c, file_key(ct, id, "Size"), size);
    return 0;
}

/* Whether the given PIN and key satisfy a file's read or update access condition. */
static int allowed(card *c, const char *ct, int id, const char *what, unsigned char pn, WrappedByteArray *pin,
                  unsigned char kf, unsigned char kn, WrappedByteArray *key)
{
    char k[96];
    int len;
    if (!card_get(c, file_key(ct, id, "Size"), NULL)) return E_EF_NOT_FOUND;
    snprintf(k, sizeof k, "%sLocked", what);
    if (card_get_int(c, file_key(ct, id, k), 0)) return what[0] == 'R' ? E_READ_LOCKED : E_UPDATE_LOCKED;
    snprintf(k, sizeof k, "%sAC", what);
    const unsigned char *ac = card_get(c, file_key(ct, id, k), &len);
    if (ac == NULL || len != 3) return E_EF_NOT_FOUND;
    if (ac[0] == PIN || (ac[0] == PRIVATE && ac[2] != 0))
    {
        if (pn != ac[2]) return E_CONTAINER_INVALID_PIN_NUMBER;
        snprintf(k, sizeof k, "%s.PIN%d", ct, pn);
        if (!card_get(c, k, NULL)) return E_ID_PIN_NOT_CREATED;
        int ret = check_pin(c, k, pin, E_WRONG_PIN_0);
        if (ret) return pin_error(ret);
    }
    if (ac[0] == PRIVATE)
    {
        if (kf != ac[1]) return E_WRONG_KEY_FILE_ID;
        snprintf(k, sizeof k, "%s.KeyFile%02X.Key%d", ct, kf, kn);
        const unsigned char *v = card_get(c, k, &len);
        if (v == NULL) return E_KEY_NOT_FOUND;
        if (!bytes_eq(key, v, len)) return E_CONTAINER_SESSION_KEYS;
    }
    return 0;
}

static int update_binary(const char *ct, uint32_t h, unsigned char id, unsigned char pn, WrappedByteArray *pin,
                         unsigned char kf, unsigned char kn, WrappedByteArray *key, int offset, WrappedByteArray *data)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int ret = allowed(c, ct, id, "Update", pn, pin, kf, kn, key), len;
    if (ret) return ret;
    const unsigned char *old = card_get(c, file_key(ct, id, "Data"), &len);
    if (data == NULL || data->Value == NULL || offset < 0 || data->Length <= 0 || offset + data->Length > len)
        return E_CONTAINER_DATA_FILE_SIZE;
    unsigned char *b = keep(malloc(len));
    memcpy(b, old, len);
    memcpy(b + offset, data->Value, data->Length);
    card_set(c, file_key(ct, id, "Data"), b, len);
    return 0;
}

static int read_binary(const char *ct, uint32_t h, unsigned char id, unsigned char pn, WrappedByteArray *pin,
                       unsigned char kf, unsigned char kn, WrappedByteArray *key, int offset, int size,
                       WrappedByteArray *out)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int ret = allowed(c, ct, id, "Read", pn, pin, kf, kn, key), len;
    if (ret) return ret;
    const unsigned char *d = card_get(c, file_key(ct, id, "Data"), &len);
    if (offset < 0 || size <= 0 || size > 255 || offset + size > len) return E_CONTAINER_DATA_FILE_SIZE;
    out_bytes(out, d + offset, size);
    return 0;
}

static int freeze(const char *ct, uint32_t h, unsigned char id, int lock_update, int lock_read)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (!card_get(c, file_key(ct, id, "Size"), NULL)) return E_EF_NOT_FOUND;
    if (lock_update) card_set_int(c, file_key(ct, id, "UpdateLocked"), 1);
    if (lock_read) card_set_int(c, file_key(ct, id, "ReadLocked"), 1);
    return 0;
}

/* The exported functions of one container (bool arguments arrive as 4-byte ints). */
#define CONTAINER(C) \
int MW_##C##CreateKey(uint32_t h, unsigned char kf, unsigned char n, WrappedByteArray *v) { return create_key(#C, h, kf, n, v); } \
int MW_##C##CreatePIN(uint32_t h, unsigned char n, WrappedByteArray *v) { return create_pin(#C, h, n, v); } \
int MW_##C##CreateDataFile(uint32_t h, unsigned char id, WrappedFAC *rd, WrappedFAC *up, int size) \
    { return create_file(#C, h, id, rd, up, size); } \
int MW_##C##UpdateBinary(uint32_t h, unsigned char id, unsigned char pn, WrappedByteArray *pin, unsigned char kf, \
                         unsigned char kn, WrappedByteArray *key, int offset, WrappedByteArray *data) \
    { return update_binary(#C, h, id, pn, pin, kf, kn, key, offset, data); } \
int MW_##C##ReadBinary(uint32_t h, unsigned char id, unsigned char pn, WrappedByteArray *pin, unsigned char kf, \
                       unsigned char kn, WrappedByteArray *key, int offset, int size, WrappedByteArray *out) \
    { return read_binary(#C, h, id, pn, pin, kf, kn, key, offset, size, out); } \
int MW_##C##FreezeAccessConditions(uint32_t h, unsigned char id, int lock_update, int lock_read) \
    { return freeze(#C, h, id, lock_update, lock_read); }

CONTAINER(Labour)
CONTAINER(HealthInsurance)
CONTAINER(Defense)
CONTAINER(SocialServices)
CONTAINER(Qualification)
CONTAINER(DrivingLicense)
