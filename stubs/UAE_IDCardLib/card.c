/*
 * Stand-in for the toolkit's native UAE_IDCardLib.dll: the PC/SC readers and the UAE ID card(s)
 * are simulated from a plain-text card file whose path the environment variable UAE_IDCARD_FILE
 * gives. This file holds the card file model, readers, connection, card identity, public data,
 * family book and their updates. pki.c, bio.c, mifare.c, containers.c and sm.c hold the rest.
 *
 * Card file format (the stand-in's own):
 *   # comment
 *   [reader]                one section per reader
 *   name = Simulated Reader 0
 *   contactless = 0         1 for a contactless reader
 *   [card]                  a card in the reader named just before; a reader without one is empty
 *   Key = value             value is UTF-8 text, hex:0A1B.. for bytes, or file:relative/path for
 *                           the bytes of a file beside the card file
 * Card keys: ATR, CardSerialNumber, ChipSerialNumber, IssuerSerialNumber, IssuerReferenceNumber,
 * CPLC0101, CPLC9F7F, CardVersion; the public data fields under the names of
 * WrappedCardHolderPublicData (IdNumber, CardNumber, FullName, DateOfBirth, ...), Home.<field>
 * and Work.<field> for the addresses, FamilyHead.<field>, Wife1..4.<field>, Child1..20.<field>
 * for the family book; DataSigningCertificate (checks the data signatures); PKI.* keys (pki.c),
 * Finger*, MOC.* (bio.c), Mifare.* (mifare.c), the containers' keys (containers.c), SM.* (sm.c).
 * Updates are written back to the card file.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "uae_idcard.h"

#define MAX_LINES 4096
#define MAX_READERS 8
#define KEEP 8192

typedef struct { char *text; int reader; int card; char *key; unsigned char *val; int len; } line;

struct card { int reader; };

static line lines[MAX_LINES];
static int nlines;
static char *readers[MAX_READERS];
static int contactless[MAX_READERS];
static card cards[MAX_READERS];
static int has_card[MAX_READERS];
static int nreaders;
static char card_file[1024];
static int pin_cached[MAX_READERS];

static void *kept[KEEP];
static int kept_next;

void *keep(void *p)
{
    free(kept[kept_next]);
    kept[kept_next] = p;
    kept_next = (kept_next + 1) % KEEP;
    return p;
}

void out_bytes(WrappedByteArray *w, const unsigned char *p, int len)
{
    if (p == NULL || len <= 0) { w->Value = NULL; w->Length = 0; return; }
    w->Value = keep(malloc(len));
    memcpy(w->Value, p, len);
    w->Length = len;
}

/* Path of a file named relative to the card file. */
static const char *card_path(const char *relative)
{
    static char path[2048];
    const char *slash = strrchr(card_file, '/');
    if (relative[0] == '/' || slash == NULL) snprintf(path, sizeof path, "%s", relative);
    else snprintf(path, sizeof path, "%.*s/%s", (int)(slash - card_file), card_file, relative);
    return path;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    char *e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

static int hexval(int c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    return -1;
}

static void parse_value(line *l, const char *v)
{
    free(l->val);
    l->val = NULL; l->len = 0;
    if (strncmp(v, "hex:", 4) == 0)
    {
        const char *h = v + 4;
        l->val = malloc(strlen(h) / 2 + 1);
        for (int hi = -1; *h; h++)
        {
            int d = hexval(*h);
            if (d < 0) continue;
            if (hi < 0) hi = d; else { l->val[l->len++] = (unsigned char)(hi * 16 + d); hi = -1; }
        }
    }
    else if (strncmp(v, "file:", 5) == 0)
    {
        FILE *f = fopen(card_path(v + 5), "rb");
        if (f == NULL) return;
        fseek(f, 0, SEEK_END);
        long n = ftell(f);
        fseek(f, 0, SEEK_SET);
        l->val = malloc(n + 1);
        l->len = (int)fread(l->val, 1, n, f);
        fclose(f);
    }
    else
    {
        l->len = (int)strlen(v);
        l->val = malloc(l->len + 1);
        memcpy(l->val, v, l->len);
    }
}

static void unload(void)
{
    for (int i = 0; i < nlines; i++) { free(lines[i].text); free(lines[i].key); free(lines[i].val); }
    memset(lines, 0, sizeof lines);
    for (int i = 0; i < nreaders; i++) free(readers[i]);
    nlines = nreaders = 0;
    memset(has_card, 0, sizeof has_card);
    memset(pin_cached, 0, sizeof pin_cached);
}

static void load(void)
{
    unload();
    const char *path = getenv("UAE_IDCARD_FILE");
    if (path == NULL) return;
    snprintf(card_file, sizeof card_file, "%s", path);
    FILE *f = fopen(card_file, "r");
    if (f == NULL) return;
    char buf[65536];
    int reader = -1, incard = 0;
    while (nlines < MAX_LINES && fgets(buf, sizeof buf, f))
    {
        line *l = &lines[nlines++];
        l->text = strdup(buf);
        char *s = trim(buf);
        if (strcmp(s, "[reader]") == 0 && nreaders < MAX_READERS)
        {
            reader = nreaders++;
            readers[reader] = strdup("");
            incard = 0;
        }
        else if (strcmp(s, "[card]") == 0 && reader >= 0)
        {
            incard = 1;
            has_card[reader] = 1;
            cards[reader].reader = reader;
        }
        l->reader = reader;
        l->card = incard;
        char *eq = strchr(s, '=');
        if (*s == '#' || *s == '[' || eq == NULL || reader < 0) continue;
        *eq = 0;
        char *k = trim(s), *v = trim(eq + 1);
        if (!incard && strcmp(k, "name") == 0) { free(readers[reader]); readers[reader] = strdup(v); }
        else if (!incard && strcmp(k, "contactless") == 0) contactless[reader] = atoi(v);
        if (!incard) continue;
        l->key = strdup(k);
        parse_value(l, v);
    }
    fclose(f);
}

static void save(void)
{
    FILE *f = fopen(card_file, "w");
    if (f == NULL) return;
    for (int i = 0; i < nlines; i++) fputs(lines[i].text, f);
    fclose(f);
}

static line *find(card *c, const char *key)
{
    for (int i = 0; i < nlines; i++)
        if (lines[i].card && lines[i].reader == c->reader && lines[i].key && strcmp(lines[i].key, key) == 0)
            return &lines[i];
    return NULL;
}

const unsigned char *card_get(card *c, const char *key, int *len)
{
    line *l = find(c, key);
    if (l == NULL || l->val == NULL) { if (len) *len = 0; return NULL; }
    if (len) *len = l->len;
    return l->val;
}

int card_get_int(card *c, const char *key, int dflt)
{
    int len;
    const unsigned char *v = card_get(c, key, &len);
    if (v == NULL) return dflt;
    char buf[32];
    snprintf(buf, sizeof buf, "%.*s", len, (const char *)v);
    return atoi(buf);
}

void card_set(card *c, const char *key, const unsigned char *val, int len)
{
    line *l = find(c, key);
    if (l == NULL)
    {
        int last = -1;
        for (int i = 0; i < nlines; i++) if (lines[i].card && lines[i].reader == c->reader) last = i;
        if (last < 0 || nlines >= MAX_LINES) return;
        memmove(&lines[last + 2], &lines[last + 1], (nlines - last - 1) * sizeof(line));
        nlines++;
        l = &lines[last + 1];
        memset(l, 0, sizeof *l);
        l->reader = c->reader;
        l->card = 1;
        l->key = strdup(key);
    }
    int text = len > 0 && val[0] != ' ' && val[len - 1] != ' ' && strncmp((const char *)val, "hex:", len < 4 ? len : 4) != 0
               && strncmp((const char *)val, "file:", len < 5 ? len : 5) != 0;
    for (int i = 0; i < len && text; i++) if (val[i] < 0x20 || val[i] == 0x7F) text = 0;
    size_t size = strlen(key) + 2 * (size_t)len + 16;
    char *t = malloc(size), *p = t + sprintf(t, "%s = %s", key, text ? "" : "hex:");
    if (text) { memcpy(p, val, len); p += len; }
    else for (int i = 0; i < len; i++) p += sprintf(p, "%02X", val[i]);
    strcpy(p, "\n");
    free(l->text);
    l->text = t;
    free(l->val);
    l->val = malloc(len + 1);
    memcpy(l->val, val, len);
    l->len = len;
    save();
}

void card_set_int(card *c, const char *key, int v)
{
    char buf[16];
    int n = snprintf(buf, sizeof buf, "%d", v);
    card_set(c, key, (unsigned char *)buf, n);
}

void out_key(WrappedByteArray *w, card *c, const char *key)
{
    int len;
    const unsigned char *v = card_get(c, key, &len);
    out_bytes(w, v, len);
}

int bytes_eq(const WrappedByteArray *w, const unsigned char *p, int len)
{
    return w != NULL && p != NULL && w->Value != NULL && w->Length == len && memcmp(w->Value, p, len) == 0;
}

/* Handles: reader index + 1; Mifare emulation sets bit 0x1000. */
card *card_of(uint32_t handle)
{
    int r = (int)(handle & 0xFFF) - 1;
    if (r < 0 || r >= nreaders || !has_card[r]) return NULL;
    return &cards[r];
}

int *handle_pin_cached(uint32_t handle) { return &pin_cached[(handle & 0xFFF) % MAX_READERS]; }
int handle_is_mifare(uint32_t handle) { return (handle & 0x1000) != 0; }
uint32_t handle_to_mifare(uint32_t handle) { return handle | 0x1000; }

/* ---- General functions ---- */

uint32_t MW_Init(void) { return 1; }

uint32_t MW_EstablishContext(void)
{
    load();
    return 1;
}

char **MW_ListReaders(uint32_t context, int *count)
{
    static char *names[MAX_READERS];
    *count = nreaders;
    for (int i = 0; i < nreaders; i++) names[i] = readers[i];
    return names;
}

static int same_name(const uint16_t *w, const char *s)
{
    for (; *w && *s; w++, s++) if (*w != (unsigned char)*s) return 0;
    return *w == 0 && *s == 0;
}

uint32_t MW_Connect(uint32_t context, const uint16_t *name)
{
    for (int i = 0; i < nreaders; i++)
        if (name && same_name(name, readers[i])) { pin_cached[i] = 0; return has_card[i] ? (uint32_t)(i + 1) : 0; }
    return 0;
}

int MW_Disconnect(uint32_t handle)
{
    if (card_of(handle)) *handle_pin_cached(handle) = 0;
    return 0;
}

int MW_CloseContext(uint32_t context) { return 0; }

int MW_GetATR(uint32_t handle, WrappedByteArray *atr)
{
    card *c = card_of(handle);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    out_key(atr, c, "ATR");
    return 0;
}

/* The ATRs this library knows: the UAE ID card, the UAE test card and the SAM. */
static const unsigned char ATR_UAE[] = { 0x3B, 0x79, 0x18, 0x00, 0x00, 0x80, 0x55, 0x41, 0x45, 0x49, 0x44, 0x43, 0x41, 0x52, 0x44 };
static const unsigned char ATR_TEST[] = { 0x3B, 0x79, 0x18, 0x00, 0x00, 0x80, 0x55, 0x41, 0x45, 0x54, 0x45, 0x53, 0x54, 0x43, 0x44 };
static const unsigned char ATR_SAM[] = { 0x3B, 0x77, 0x18, 0x00, 0x00, 0x80, 0x55, 0x41, 0x45, 0x53, 0x41, 0x4D, 0x31 };

int MW_IsUAECard(WrappedByteArray *atr) { return bytes_eq(atr, ATR_UAE, sizeof ATR_UAE) ? 0 : E_UNKNOWN_CARD; }
int MW_IsUAETestCard(WrappedByteArray *atr) { return bytes_eq(atr, ATR_TEST, sizeof ATR_TEST) ? 0 : E_UNKNOWN_CARD; }
int MW_IsUAESAM(WrappedByteArray *atr) { return bytes_eq(atr, ATR_SAM, sizeof ATR_SAM) ? 0 : E_UNKNOWN_CARD; }

int MW_IsContactlessReader(uint32_t handle)
{
    int r = (int)(handle & 0xFFF) - 1;
    return r >= 0 && r < nreaders && contactless[r] ? 1 : 0;
}

static int get_field(uint32_t handle, const char *key, WrappedByteArray *out, int err)
{
    card *c = card_of(handle);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (card_get(c, key, NULL) == NULL) return err;
    out_key(out, c, key);
    return 0;
}

int MW_GetCardSerialNumber(uint32_t h, WrappedByteArray *o) { return get_field(h, "CardSerialNumber", o, -4); }
int MW_GetChipSerialNumber(uint32_t h, WrappedByteArray *o) { return get_field(h, "ChipSerialNumber", o, -5); }
int MW_GetIssuerSerialNumber(uint32_t h, WrappedByteArray *o) { return get_field(h, "IssuerSerialNumber", o, -6); }
int MW_GetIssuerReferenceNumber(uint32_t h, WrappedByteArray *o) { return get_field(h, "IssuerReferenceNumber", o, -7); }
int MW_GetCPLC0101(uint32_t h, WrappedByteArray *o) { return get_field(h, "CPLC0101", o, -8); }
int MW_GetCPLC9F7F(uint32_t h, WrappedByteArray *o) { return get_field(h, "CPLC9F7F", o, -9); }

int MW_GetCardVersion(uint32_t handle, int *version)
{
    card *c = card_of(handle);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    *version = card_get_int(c, "CardVersion", 1);
    return 0;
}

/* ---- Public data ---- */

/* Field names in the order of WrappedCardHolderPublicData, then its work and home addresses. */
static const char *const PD[] = {
    "Photography_DataSigned", "CardHolderData_SF3_DataSigned", "CardHolderData_SF5_DataSigned",
    "Photography_Signature", "CardHolderData_SF3_Signature", "CardHolderData_SF5_Signature",
    "IdNumber", "CardNumber", "Photography", "IdType", "IssueDate", "ExpiryDate", "ArabicTitle",
    "ArabicFullName", "Title", "FullName", "Sex", "ArabicNationality", "Nationality", "DateOfBirth",
    "ArabicMotherFirstName", "MotherFirstName", "Occupation", "MaritalStatus", "FamilyID", "HusbandIDN",
    "SponsorType", "SponsorNumber", "SponsorName", "ResidencyType", "ResidencyNumber",
    "ResidencyExpiryDate", "MOIRootCertificate", "OccupationArabic", "OccupationEnglish",
    "OccupationTypeArabic", "OccupationTypeEnglish", "OccupationField", "CompanyNameArabic",
    "CompanyNameEnglish", "SponsorUnifiedNumber", "PassportNumber", "PassportType", "PassportCountry",
    "PassportCountryDescriptionArabic", "PassportCountryDescriptionEnglish", "PassportIssueDate",
    "PassportExpiryDate", "QualificationLevel", "QualificationLevelDescriptionArabic",
    "QualificationLevelDescriptionEnglish", "DegreeDescriptionArabic", "DegreeDescriptionEnglish",
    "FieldofStudy", "FieldofStudyArabic", "FieldofStudyEnglish", "PlaceofStudyArabic",
    "PlaceofStudyEnglish", "DateofGraduation", "MotherFullNameArabic", "MotherFullNameEnglish",
    "PlaceOfBirthArabic", "PlaceOfBirthEnglish", "HolderSignatureImage", "CardHolderData_SF7_Signature",
    "Work.AddressTypeCode", "Work.LocationCode", "Work.CompanyNameArabic", "Work.CompanyNameEnglish",
    "Work.EmirateCode", "Work.EmirateDescriptionArabic", "Work.EmirateDescriptionEnglish", "Work.CityCode",
    "Work.CityDescriptionArabic", "Work.CityDescriptionEnglish", "Work.StreetArabic", "Work.StreetEnglish",
    "Work.POBox", "Work.AreaCode", "Work.AreaDescriptionArabic", "Work.AreaDescriptionEnglish",
    "Work.BuildingNameArabic", "Work.BuildingNameEnglish", "Work.LandPhoneNo", "Work.MobilePhoneNumber",
    "Work.Email", "Work.DataSignature",
    "Home.AddressTypeCode", "Home.LocationCode", "Home.EmirateCode", "Home.EmirateDescriptionArabic",
    "Home.EmirateDescriptionEnglish", "Home.CityCode", "Home.CityDescriptionArabic",
    "Home.CityDescriptionEnglish", "Home.StreetArabic", "Home.StreetEnglish", "Home.POBox", "Home.AreaCode",
    "Home.AreaDescriptionArabic", "Home.AreaDescriptionEnglish", "Home.BuildingNameArabic",
    "Home.BuildingNameEnglish", "Home.FlatNo", "Home.ResidentPhoneNumber", "Home.MobilePhoneNumber",
    "Home.Email", "Home.DataSignature",
};
#define PD_COUNT ((int)(sizeof PD / sizeof PD[0]))
/* Index ranges of the groups each read flag selects. */
enum { PD_PHOTO_SIG = 0, PD_SF3_DS = 1, PD_SF5_DS = 2, PD_PHOTO_S = 3, PD_SF3_S = 4, PD_SF5_S = 5,
       PD_IDN = 6, PD_CN = 7, PD_PHOTO = 8, PD_SF3_FIRST = 9, PD_SF3_LAST = 21, PD_SF5_FIRST = 22,
       PD_SF5_LAST = 31, PD_ROOT = 32, PD_V2_FIRST = 33, PD_V2_LAST = 62, PD_SIGIMG = 63, PD_SF7 = 64,
       PD_ADDR_FIRST = 65 };

/* The signed bytes of a group of fields: for each field, its index in PD and its length (two
 * bytes each, big-endian), then its value. */
static unsigned char *group_bytes(card *c, int first, int last, int *len)
{
    unsigned char *b = keep(malloc(65536));
    *len = 0;
    for (int i = first; i <= last; i++)
    {
        int n;
        const unsigned char *v = card_get(c, PD[i], &n);
        if (v == NULL || *len + n + 4 > 65536) continue;
        unsigned char head[4] = { (unsigned char)(i >> 8), (unsigned char)i, (unsigned char)(n >> 8), (unsigned char)n };
        memcpy(b + *len, head, 4);
        memcpy(b + *len + 4, v, n);
        *len += n + 4;
    }
    return b;
}

static const int GROUPS[3][3] = { { PD_PHOTO, PD_PHOTO, PD_PHOTO_S }, { PD_SF3_FIRST, PD_SF3_LAST, PD_SF3_S },
                                  { PD_SF5_FIRST, PD_SF5_LAST, PD_SF5_S } };

/* Whether a group's signature verifies with the data-signing certificate the card carries. */
static int verify_group(card *c, int group)
{
    int certlen, dlen, slen;
    const unsigned char *cert = card_get(c, "DataSigningCertificate", &certlen);
    const unsigned char *d = group_bytes(c, GROUPS[group][0], GROUPS[group][1], &dlen);
    const unsigned char *s = card_get(c, PD[GROUPS[group][2]], &slen);
    return cert && s && rsa_verify_cert(cert, certlen, d, dlen, s, slen);
}

static int read_public_data(uint32_t handle, WrappedByteArray *pd, int photo, int sf3, int sf5, int validate,
                            int v2, int sigimg, int address)
{
    card *c = card_of(handle);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    for (int i = 0; i < PD_COUNT; i++)
    {
        int want = i == PD_IDN || i == PD_CN || i == PD_ROOT
            || (photo && (i == PD_PHOTO || i == PD_PHOTO_SIG || i == PD_PHOTO_S))
            || (sf3 && ((i >= PD_SF3_FIRST && i <= PD_SF3_LAST) || i == PD_SF3_DS || i == PD_SF3_S))
            || (sf5 && ((i >= PD_SF5_FIRST && i <= PD_SF5_LAST) || i == PD_SF5_DS || i == PD_SF5_S))
            || (v2 && i >= PD_V2_FIRST && i <= PD_V2_LAST)
            || (sigimg && (i == PD_SIGIMG || i == PD_SF7))
            || (address && i >= PD_ADDR_FIRST);
        if (want) out_key(&pd[i], c, PD[i]);
        else out_bytes(&pd[i], NULL, 0);
    }
    for (int g = 0; g < 3; g++)
    {
        int len;
        const unsigned char *d = group_bytes(c, GROUPS[g][0], GROUPS[g][1], &len);
        if (pd[g + PD_PHOTO_SIG].Length == 0 && ((g == 0 && photo) || (g == 1 && sf3) || (g == 2 && sf5)))
            out_bytes(&pd[g + PD_PHOTO_SIG], d, len);
    }
    if (validate)
    {
        if (photo && !verify_group(c, 0)) return E_PUBLIC_DATA_VERIFY_PHOTO;
        if (sf3 && !verify_group(c, 1)) return E_PUBLIC_DATA_VERIFY_SF3;
        if (sf5 && !verify_group(c, 2)) return E_PUBLIC_DATA_VERIFY_SF5;
    }
    return 0;
}

int MW_ReadPublicData(uint32_t h, WrappedByteArray *pd, int photo, int sf3, int sf5, int validate)
{
    return read_public_data(h, pd, photo, sf3, sf5, validate, 0, 0, 0);
}

int MW_ReadPublicDataEx(uint32_t h, WrappedByteArray *pd, int photo, int sf3, int sf5, int validate, int v2,
                        int sigimg, int address)
{
    return read_public_data(h, pd, photo, sf3, sf5, validate, v2, sigimg, address);
}

/* The date of a card field (4 BCD bytes, century first) as MRZ text YYMMDD. */
static void mrz_date(card *c, const char *key, char out[7])
{
    int len;
    const unsigned char *d = card_get(c, key, &len);
    if (d == NULL || len != 4) { out[0] = 0; return; }
    snprintf(out, 7, "%02X%02X%02X", d[1], d[2], d[3]);
}

/* Contactless access: the card number, date of birth and expiry date must be the card's own. */
int card_contactless_ok(card *c, WrappedByteArray *cn, WrappedByteArray *dob, WrappedByteArray *exp)
{
    char d[7], e[7];
    int len;
    const unsigned char *own = card_get(c, "CardNumber", &len);
    mrz_date(c, "DateOfBirth", d);
    mrz_date(c, "ExpiryDate", e);
    return own && bytes_eq(cn, own, len) && bytes_eq(dob, (unsigned char *)d, 6) && bytes_eq(exp, (unsigned char *)e, 6);
}

/* Contactless access with the MRZ: it must hold the card number, date of birth and expiry date. */
int card_mrz_ok(card *c, WrappedByteArray *mrz)
{
    if (mrz == NULL || mrz->Value == NULL || mrz->Length == 0) return E_INVALID_MRZData;
    char *text = keep(calloc(mrz->Length + 1, 1)), d[7], e[7];
    memcpy(text, mrz->Value, mrz->Length);
    int len;
    const unsigned char *cn = card_get(c, "CardNumber", &len);
    char num[64];
    snprintf(num, sizeof num, "%.*s", len, cn ? (const char *)cn : "");
    mrz_date(c, "DateOfBirth", d);
    mrz_date(c, "ExpiryDate", e);
    return cn && d[0] && e[0] && strstr(text, num) && strstr(text, d) && strstr(text, e) ? 0 : E_BAC;
}

int MW_ReadPublicDataContactless(uint32_t h, WrappedByteArray *cn, WrappedByteArray *dob, WrappedByteArray *exp,
                                 WrappedByteArray *pd, int photo, int sf3, int sf5, int validate, int v2,
                                 int sigimg, int address)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (!card_contactless_ok(c, cn, dob, exp)) return E_BAC;
    return read_public_data(h, pd, photo, sf3, sf5, validate, v2, sigimg, address);
}

int MW_ReadPublicDataContactlessWithMRZData(uint32_t h, WrappedByteArray *mrz, WrappedByteArray *pd, int photo,
                                            int sf3, int sf5, int validate, int v2, int sigimg, int address)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int ret = card_mrz_ok(c, mrz);
    return ret ? ret : read_public_data(h, pd, photo, sf3, sf5, validate, v2, sigimg, address);
}

/* Local genuineness check: the card's data signatures verify with its data-signing certificate. */
int MW_IsCardGenuine(uint32_t handle)
{
    card *c = card_of(handle);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    return verify_group(c, 0) && verify_group(c, 1) ? 0 : E_SM_CARD_NOT_GENUINE;
}

int MW_IsCardGenuineEx(uint32_t handle) { return MW_IsCardGenuine(handle); }

/* ---- Family book ---- */

static const char *const HEAD[] = { "FamilyHeadIDN", "FamilyID", "EmirateNameArabic", "EmirateNameEnglish",
    "FirstNameArabic", "FirstNameEnglish", "FatherNameArabic", "FatherNameEnglish", "GrandFatherNameArabic",
    "GrandFatherNameEnglish", "TribeArabic", "TribeEnglish", "ClanArabic", "ClanEnglish", "NationalityCode",
    "NationalityArabic", "NationalityEnglish", "Sex", "DateOfBirth", "PlaceOfBirthArabic",
    "PlaceOfBirthEnglish", "MotherFullNameArabic", "MotherFullNameEnglish", "DataSignature" };
static const char *const WIFE[] = { "WifeIDN", "FullNameArabic", "FullNameEnglish", "NationalityCode",
    "NationalityArabic", "NationalityEnglish", "DataSignature" };
static const char *const CHILD[] = { "ChildIDN", "FirstNameArabic", "FirstNameEnglish", "Sex", "DateOfBirth",
    "PlaceOfBirthArabic", "PlaceOfBirthEnglish", "MotherIDN", "MotherFullNameArabic", "MotherFullNameEnglish",
    "DataSignature" };

static WrappedByteArray *member(card *c, const char *prefix, const char *const *names, int n)
{
    WrappedByteArray *m = keep(calloc(n, sizeof(WrappedByteArray)));
    char key[128];
    for (int i = 0; i < n; i++)
    {
        snprintf(key, sizeof key, "%s.%s", prefix, names[i]);
        out_key(&m[i], c, key);
    }
    return m;
}

int MW_ReadFamilyBookData(uint32_t handle, void **book)
{
    card *c = card_of(handle);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (card_get(c, "FamilyHead.FamilyHeadIDN", NULL) == NULL) return E_ID_READ_FAMILYHEAD_DATA;
    char prefix[16];
    book[0] = member(c, "FamilyHead", HEAD, 24);
    for (int i = 1; i <= 4; i++) { sprintf(prefix, "Wife%d", i); book[i] = member(c, prefix, WIFE, 7); }
    for (int i = 1; i <= 20; i++) { sprintf(prefix, "Child%d", i); book[4 + i] = member(c, prefix, CHILD, 11); }
    return 0;
}

/* ---- Updates. Each file is the stand-in's own plain form: lines "Field=value" (UTF-8) naming
 * fields of the record the file ID selects; other fields are refused. ---- */

static int known(const char *const *names, int from, int to, const char *name)
{
    for (int i = from; i < to; i++) if (strcmp(names[i], name) == 0) return 1;
    return 0;
}

static int update_fields(uint32_t handle, const char *prefix, const char *const *names, int from, int to,
                         WrappedByteArray *file)
{
    card *c = card_of(handle);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (file == NULL || file->Value == NULL || file->Length == 0) return E_NULL_ARGUMENT;
    char *text = keep(calloc(file->Length + 1, 1)), key[256];
    memcpy(text, file->Value, file->Length);
    for (char *ln = text; ln && *ln; )
    {
        char *next = strchr(ln, '\n');
        if (next) *next++ = 0;
        char *eq = strchr(ln, '=');
        if (eq == NULL) return E_INVALID_ARGUMENT_VALUE;
        *eq = 0;
        char *field = trim(ln);
        snprintf(key, sizeof key, "%s%s", prefix, field);
        if (!known(names, from, to, names == PD ? key : field)) return E_INVALID_ARGUMENT_VALUE;
        char *v = trim(eq + 1);
        card_set(c, key, (unsigned char *)v, (int)strlen(v));
        ln = next;
    }
    return 0;
}

int MW_UpdateModifiablePublicData(uint32_t h, WrappedByteArray *file)
{
    return update_fields(h, "", PD, PD_SF5_FIRST, PD_SF5_LAST + 1, file);
}

int MW_UpdateAdress(uint32_t h, unsigned char fileId, WrappedByteArray *file)
{
    if (fileId != 2 && fileId != 3) return E_INVALID_ARGUMENT_VALUE;
    return update_fields(h, fileId == 2 ? "Home." : "Work.", PD, PD_ADDR_FIRST, PD_COUNT, file);
}

/* Family book files: 0x02 the family head, 0x03..0x06 wives 1 to 4, 0x21..0x34 children 1 to 20. */
int MW_UpdateFamilyBook(uint32_t h, unsigned char fileId, WrappedByteArray *file)
{
    char prefix[16];
    if (fileId == 2) return update_fields(h, "FamilyHead.", HEAD, 0, 24, file);
    if (fileId >= 3 && fileId <= 6) { sprintf(prefix, "Wife%d.", fileId - 2); return update_fields(h, prefix, WIFE, 0, 7, file); }
    if (fileId >= 0x21 && fileId <= 0x34) { sprintf(prefix, "Child%d.", fileId - 0x20); return update_fields(h, prefix, CHILD, 0, 11, file); }
    return E_INVALID_ARGUMENT_VALUE;
}
