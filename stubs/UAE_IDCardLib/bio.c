/*
 * Stand-in for the toolkit's native UAE_IDCardLib.dll, biometrics part: the card's two enrolled
 * fingers with their BITs and templates, match-on-card with its try counter, the fingerprint
 * files, off-card matching, and the fingerprint sensor (a device: it "captures" image files).
 *
 * Card keys:
 *   Finger1.Index, Finger2.Index                    finger index of each enrolled finger (9 = right index, ...)
 *   Finger1.ReferenceDataQualifier, Finger2.*       the BIT's reference data qualifier
 *   Finger1.Template, Finger2.Template              the enrolled template (format below, card format 1)
 *   MOC.SerialNumber, MOC.AlgorithmVersion          bytes the MOC applet reports
 *   MOC.Tries, MOC.MaxTries                         match-on-card tries left and allowed (3 if absent)
 *   Sensor.Finger<index>.Image                      8-bit or 24-bit BMP the sensor gives for that finger
 *
 * Template format (the stand-in's own, in the minutiae triplet layout the managed code handles):
 * the image is cut into an 8 x 8 grid of cells; each cell whose ridges have a clear direction gives
 * one triplet: x (0..255), y (0..255, from the top in format 0, from the bottom in format 1) of the
 * cell centre, and the ridge direction in 64 steps over 180 degrees. Two templates score
 * 20000 * 2 * paired triplets / all triplets, pairs lying in the same place with directions less
 * than 4 steps apart; the managed code takes 13000 as a match, and so does match-on-card here.
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "uae_idcard.h"

#define E_MOC_APPLICATION_BLOCKED (-29)
#define E_MOC_GET_BIT_GROUP (-36)
#define E_MOC_MATCH_BAD_TEMPLATE (-37)
#define E_ID_GET_FINGERPRINTS (-42)
#define E_BIOMETRICS_CONVERSION (-60)
#define E_BIOMETRICS_NO_DEVICE (-62)
#define E_BIOMETRICS_CAPTURE_CONVERT (-63)
#define E_BIOMETRICS_NO_TEMPLATES (-64)
#define E_BIOMETRICS_CAPTURE (-65)
#define E_GET_FINGERPRINT_BINARY_DATA (-1013)
#define MATCH_THRESHOLD 13000
#define CARD_FORMAT 1


/* ---- Templates ---- */

static int convert(const unsigned char *px, int w, int h, int format, WrappedByteArray *out)
{
    if (px == NULL || w < 16 || h < 16) return E_BIOMETRICS_CONVERSION;
    unsigned char t[64 * 3];
    int n = 0;
    for (int cy = 0; cy < 8; cy++)
        for (int cx = 0; cx < 8; cx++)
        {
            double vx = 0, vy = 0, e = 0;
            int count = 0;
            for (int y = cy * h / 8; y < (cy + 1) * h / 8; y++)
                for (int x = cx * w / 8; x < (cx + 1) * w / 8; x++)
                {
                    if (x < 1 || y < 1 || x >= w - 1 || y >= h - 1) continue;
                    double gx = px[y * w + x + 1] - px[y * w + x - 1], gy = px[(y + 1) * w + x] - px[(y - 1) * w + x];
                    vx += 2 * gx * gy;
                    vy += gx * gx - gy * gy;
                    e += gx * gx + gy * gy;
                    count++;
                }
            if (count == 0 || e / count < 200 || sqrt(vx * vx + vy * vy) < 0.4 * e) continue;
            double ridge = 0.5 * atan2(vx, vy) + M_PI / 2;   /* ridges run across the gradient */
            int y = (2 * cy + 1) * 255 / 16;
            t[n * 3] = (unsigned char)((2 * cx + 1) * 255 / 16);
            t[n * 3 + 1] = (unsigned char)(format == 1 ? 255 - y : y);
            t[n * 3 + 2] = (unsigned char)((int)floor(ridge / M_PI * 64 + 0.5) & 63);
            n++;
        }
    if (n < 8) return E_BIOMETRICS_CONVERSION;
    out_bytes(out, t, n * 3);
    return 0;
}

static int score(const unsigned char *a, int alen, int afmt, const unsigned char *b, int blen, int bfmt)
{
    int na = alen / 3, nb = blen / 3, pairs = 0;
    if (na == 0 || nb == 0) return 0;
    char *used = calloc(nb, 1);
    for (int i = 0; i < na; i++)
        for (int j = 0; j < nb; j++)
        {
            int by = afmt == bfmt ? b[j * 3 + 1] : 255 - b[j * 3 + 1];
            int da = abs((a[i * 3 + 2] & 63) - (b[j * 3 + 2] & 63));
            if (used[j] || abs(a[i * 3] - b[j * 3]) > 8 || abs(a[i * 3 + 1] - by) > 8 || (da < 60 && da > 4)) continue;
            used[j] = 1;
            pairs++;
            break;
        }
    free(used);
    return 20000 * 2 * pairs / (na + nb);
}

/* ---- The card's fingers ---- */

static const unsigned char *finger(card *c, int n, const char *field, int *len)
{
    char key[64];
    snprintf(key, sizeof key, "Finger%d.%s", n, field);
    return card_get(c, key, len);
}

static int finger_int(card *c, int n, const char *field)
{
    char key[64];
    snprintf(key, sizeof key, "Finger%d.%s", n, field);
    return card_get_int(c, key, 0);
}

int MW_GetMOCBiometricInformationTemplate(uint32_t h, WrappedBIT *bit1, WrappedBIT *bit2)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (!finger(c, 1, "Index", NULL) || !finger(c, 2, "Index", NULL)) return E_MOC_GET_BIT_GROUP;
    WrappedBIT *bits[2] = { bit1, bit2 };
    for (int n = 1; n <= 2; n++)
    {
        bits[n - 1]->FingerIndex = finger_int(c, n, "Index");
        bits[n - 1]->ReferenceDataQualifier = finger_int(c, n, "ReferenceDataQualifier");
    }
    return 0;
}

static int moc_field(uint32_t h, const char *key, WrappedByteArray *out, int err)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (!card_get(c, key, NULL)) return err;
    out_key(out, c, key);
    return 0;
}

int MW_GetMOCSerialNumber(uint32_t h, WrappedByteArray *o) { return moc_field(h, "MOC.SerialNumber", o, -11); }
int MW_GetMOCAlgorithmVersion(uint32_t h, WrappedByteArray *o) { return moc_field(h, "MOC.AlgorithmVersion", o, -13); }

int MW_GetMaxFailedMatch(uint32_t h, WrappedByteArray *o)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    unsigned char max = (unsigned char)card_get_int(c, "MOC.MaxTries", 3);
    out_bytes(o, &max, 1);
    return 0;
}

/* 0 not personalised (no enrolled finger), 1 blocked after too many failed matches, 3 active. */
int MW_GetMOCAppletState(uint32_t h, WrappedByteArray *o)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    unsigned char state = !finger(c, 1, "Template", NULL) ? 0
        : tries_left(c, "MOC") <= 0 ? 1 : 3;
    out_bytes(o, &state, 1);
    return 0;
}

/* Matches a template with enrolled finger n: 0 on a match, else the tries left, and once none
 * are left the applet is blocked. */
static int match_enrolled(card *c, int n, const unsigned char *tpl, int tlen, int format)
{
    if (tries_left(c, "MOC") <= 0) return E_MOC_APPLICATION_BLOCKED;
    int len;
    const unsigned char *enrolled = n <= 2 ? finger(c, n, "Template", &len) : NULL;
    if (enrolled == NULL) return E_INVALID_ARGUMENT_VALUE;
    if (tpl == NULL || tlen < 3) return E_MOC_MATCH_BAD_TEMPLATE;
    int right = score(tpl, tlen, format, enrolled, len, CARD_FORMAT) >= MATCH_THRESHOLD, left = count_try(c, "MOC", right);
    return right ? 0 : left > 0 ? left : E_MOC_APPLICATION_BLOCKED;
}

/* Matches the template with the enrolled finger the BIT names. */
int MW_MatchOnCard(uint32_t h, WrappedBIT *bit, WrappedFTP_Template *tpl)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int n = 1;
    while (n <= 2 && (finger_int(c, n, "Index") != bit->FingerIndex
                      || finger_int(c, n, "ReferenceDataQualifier") != bit->ReferenceDataQualifier)) n++;
    return match_enrolled(c, n, tpl->Fingerprint.Value, tpl->Fingerprint.Length, tpl->Format);
}

/* Match on card behind the secure channel (sm.c): the data is 5F 2E 81 <length> and the
 * triplets in card format, as PrepareDataForOncardMatching builds them. */
int moc_match(card *c, int rdq, const unsigned char *data, int len)
{
    int n = 1;
    while (n <= 2 && finger_int(c, n, "ReferenceDataQualifier") != rdq) n++;
    if (len < 4 || data[0] != 0x5F || data[1] != 0x2E || data[3] != len - 4) return E_MOC_MATCH_BAD_TEMPLATE;
    return match_enrolled(c, n, data + 4, len - 4, CARD_FORMAT);
}

static int read_templates(card *c, WrappedFTP_Template *t1, WrappedFTP_Template *t2)
{
    if (!finger(c, 1, "Template", NULL) || !finger(c, 2, "Template", NULL)) return E_ID_GET_FINGERPRINTS;
    WrappedFTP_Template *t[2] = { t1, t2 };
    for (int n = 1; n <= 2; n++)
    {
        int len;
        const unsigned char *v = finger(c, n, "Template", &len);
        t[n - 1]->FingerIndex = finger_int(c, n, "Index");
        t[n - 1]->Format = CARD_FORMAT;
        out_bytes(&t[n - 1]->Fingerprint, v, len);
    }
    return 0;
}

int MW_ReadFingerprints(uint32_t h, WrappedFTP_Template *t1, WrappedFTP_Template *t2)
{
    card *c = card_of(h);
    return c == NULL ? E_NO_CARDS_PRESENT : read_templates(c, t1, t2);
}

int MW_ReadFingerprintsContactless(uint32_t h, WrappedByteArray *cn, WrappedByteArray *dob, WrappedByteArray *exp,
                                   WrappedFTP_Template *t1, WrappedFTP_Template *t2)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    return card_contactless_ok(c, cn, dob, exp) ? read_templates(c, t1, t2) : E_BAC;
}

int MW_ReadFingerprintsContactlessWithMRZData(uint32_t h, WrappedByteArray *mrz, WrappedFTP_Template *t1,
                                              WrappedFTP_Template *t2)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int ret = card_mrz_ok(c, mrz);
    return ret ? ret : read_templates(c, t1, t2);
}

/* The fingerprint file in the layout FingerprintsParser walks: a 95-byte header holding the card
 * number (tag 66, 53) and the ID number (tag 65, 53), the template count at offset 95, one
 * 7F60 block a finger (finger index 15 bytes in, template at 29 after its 0x82 length), then
 * the signature tag 9E (empty: the stand-in's card keeps no signature of this file). */
int MW_ReadFingerprintsBinaryData(uint32_t h, WrappedByteArray *out)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    int cnlen, idlen, len;
    const unsigned char *cn = card_get(c, "CardNumber", &cnlen), *id = card_get(c, "IdNumber", &idlen);
    if (!finger(c, 1, "Template", NULL) || !finger(c, 2, "Template", NULL) || cnlen > 14 || idlen > 15)
        return E_GET_FINGERPRINT_BINARY_DATA;
    unsigned char *b = keep(calloc(1, 4096)), *p = b + 57;
    *p++ = 0x66; p++; *p++ = 0x53; *p++ = (unsigned char)cnlen; memcpy(p, cn, cnlen); p += cnlen;
    *p++ = 0x65; p++; *p++ = 0x53; *p++ = (unsigned char)idlen; memcpy(p, id, idlen);
    b[95] = 2;
    p = b + 96;
    for (int n = 1; n <= 2; n++)
    {
        const unsigned char *t = finger(c, n, "Template", &len);
        if (len > 1000) return E_GET_FINGERPRINT_BINARY_DATA;
        int block = 28 + len + 1;   /* 28 header bytes, the template's two-byte length, the template */
        *p++ = 0x7F; *p++ = 0x60; *p++ = 0x82; *p++ = (unsigned char)(block >> 8); *p++ = (unsigned char)block;
        p[15] = (unsigned char)finger_int(c, n, "Index");
        p[26] = 0x82; p[27] = (unsigned char)(len >> 8); p[28] = (unsigned char)len;
        memcpy(p + 29, t, len);
        p += block;
    }
    *p++ = 0x9E; *p++ = 0x82; *p++ = 0; *p++ = 0;
    out_bytes(out, b, (int)(p - b));
    return 0;
}

int MW_Match(WrappedFTP_Template *t1, WrappedFTP_Template *t2)
{
    if (!t1->Fingerprint.Value || !t2->Fingerprint.Value) return E_BIOMETRICS_NO_TEMPLATES;
    return score(t1->Fingerprint.Value, t1->Fingerprint.Length, t1->Format, t2->Fingerprint.Value,
                 t2->Fingerprint.Length, t2->Format);
}

/* ---- Images and the sensor ---- */

int MW_ConvertImage(WrappedFTP_Image *img, WrappedFTP_Template *tpl)
{
    tpl->FingerIndex = img->FingerIndex;
    return convert(img->Pixels, img->Width, img->Height, tpl->Format, &tpl->Fingerprint);
}

/* Grey pixels (top row first) of an uncompressed 8-bit paletted, 24-bit or 32-bit BMP. */
static unsigned char *bmp_pixels(const unsigned char *b, int len, int *w, int *h)
{
#define U32(o) ((int)(b[o] | b[(o) + 1] << 8 | b[(o) + 2] << 16 | (unsigned)b[(o) + 3] << 24))
    if (b == NULL || len < 54 || b[0] != 'B' || b[1] != 'M' || U32(30) != 0) return NULL;
    int off = U32(10), bpp = b[28], height = U32(22);
    *w = U32(18);
    *h = height < 0 ? -height : height;
    int stride = ((*w * bpp + 31) / 32) * 4;
    if ((bpp != 8 && bpp != 24 && bpp != 32) || *w <= 0 || *h <= 0 || off + stride * *h > len) return NULL;
    unsigned char *px = keep(malloc(*w * *h));
    for (int y = 0; y < *h; y++)
    {
        const unsigned char *row = b + off + stride * (height < 0 ? y : *h - 1 - y);
        for (int x = 0; x < *w; x++)
        {
            const unsigned char *q = bpp == 8 ? b + 14 + U32(14) + 4 * row[x] : row + x * bpp / 8;
            px[y * *w + x] = (unsigned char)((q[0] + q[1] + q[2]) / 3);
        }
    }
    return px;
#undef U32
}

int MW_ConvertBmpImage(WrappedByteArray *bmp, WrappedFTP_Template *tpl)
{
    int w, h;
    unsigned char *px = bmp_pixels(bmp->Value, bmp->Length, &w, &h);
    tpl->FingerIndex = 0;
    return px ? convert(px, w, h, tpl->Format, &tpl->Fingerprint) : E_BIOMETRICS_CONVERSION;
}

/* The sensor lays the finger the first card file names an image for. */
static int capture(int finger_index, WrappedFTP_Image *img, int err)
{
    char key[64];
    snprintf(key, sizeof key, "Sensor.Finger%d.Image", finger_index);
    int any = 0;
    for (uint32_t h = 1; h <= 8; h++)
    {
        card *c = card_of(h);
        int len;
        const unsigned char *b = c ? card_get(c, key, &len) : NULL;
        any |= c != NULL;
        if (b == NULL) continue;
        img->Pixels = bmp_pixels(b, len, &img->Width, &img->Height);
        if (img->Pixels == NULL) return err;
        img->FingerIndex = finger_index;
        long sum = 0, sq = 0, n = (long)img->Width * img->Height;
        for (long i = 0; i < n; i++) { sum += img->Pixels[i]; sq += img->Pixels[i] * img->Pixels[i]; }
        double sd = sqrt((double)sq / n - ((double)sum / n) * ((double)sum / n));
        img->Quality = sd > 64 ? 100 : (int)(sd * 100 / 64);   /* contrast as a 0..100 quality */
        return 0;
    }
    return any ? err : E_BIOMETRICS_NO_DEVICE;
}

int MW_CaptureImage(int sensor, int timeout, WrappedFTP_Image *img)
{
    return capture(img->FingerIndex, img, E_BIOMETRICS_CAPTURE);
}

int MW_CaptureAndConvert(int sensor, int timeout, WrappedFTP_Template *tpl)
{
    WrappedFTP_Image img = { 0 };
    int ret = capture(tpl->FingerIndex, &img, E_BIOMETRICS_CAPTURE_CONVERT);
    return ret ? ret : convert(img.Pixels, img.Width, img.Height, tpl->Format, &tpl->Fingerprint);
}
