/*
 * Stand-in for the toolkit's native UAE_IDCardLib.dll, Mifare part: the card's Mifare Classic
 * emulation (16 sectors of 4 blocks, block 3 of each sector being its trailer), reached through a
 * contactless reader, with the reader's two key slots.
 *
 * Card keys:
 *   Mifare.Sector<s>.KeyA, Mifare.Sector<s>.KeyB    the sector's 6-byte keys (a sector without them
 *                                                    is not in use and no key opens it)
 *   Mifare.Sector<s>.Access                          its 4 access bytes, kept with the keys
 *   Mifare.Block<n>                                  16 bytes of data block n (zeros if absent)
 * Either key of a sector opens it for reading and writing. UpdateKey writes the sector trailer:
 * KeyA (6 bytes), access bytes (4), KeyB (6).
 */
#include <stdio.h>
#include <string.h>
#include "uae_idcard.h"

#define E_MF1_READ_BINARY (-410)
#define E_MF1_LOAD_KEY (-411)
#define E_MF1_AUTHENTICATE (-412)
#define E_MF1_UPDATE_BINARY (-413)
#define KEY_A 0x60
#define KEY_B 0x61

int MW_IsContactlessReader(uint32_t handle);

/* The reader's key slots, per reader. */
static unsigned char slots[8][2][6];
static int loaded[8][2];

int MW_MF1_IsMifareEmulationActive(uint32_t h)
{
    return card_of(h) == NULL ? E_NO_CARDS_PRESENT : handle_is_mifare(h) ? 1 : 0;
}

/* Switches a card with Mifare sectors in a contactless reader to Mifare emulation: answers the
 * emulation handle, or 0 when it cannot. */
uint32_t MW_MF1_SwitchToMifareEmulation(int reader, uint32_t context, uint32_t h, const uint16_t *name)
{
    card *c = card_of(h);
    char k[48];
    for (int s = 0; c != NULL && MW_IsContactlessReader(h) == 1 && s < 16; s++)
    {
        snprintf(k, sizeof k, "Mifare.Sector%d.KeyA", s);
        if (card_get(c, k, NULL)) return handle_to_mifare(h);
    }
    return 0;
}

int MW_MF1_LoadKey(uint32_t h, unsigned char nr, WrappedByteArray *key)
{
    if (card_of(h) == NULL) return E_NO_CARDS_PRESENT;
    if (!handle_is_mifare(h) || nr > 1 || key == NULL || key->Value == NULL || key->Length != 6) return E_MF1_LOAD_KEY;
    memcpy(slots[(h & 0xFFF) % 8][nr], key->Value, 6);
    loaded[(h & 0xFFF) % 8][nr] = 1;
    return 0;
}

/* Authenticates a sector with the key in a reader slot. */
static int authenticate(uint32_t h, card *c, int sector, unsigned char nr, unsigned char type)
{
    char k[48];
    int len, r = (h & 0xFFF) % 8;
    snprintf(k, sizeof k, "Mifare.Sector%d.Key%c", sector, type == KEY_B ? 'B' : 'A');
    const unsigned char *key = card_get(c, k, &len);
    if (!handle_is_mifare(h) || nr > 1 || !loaded[r][nr] || (type != KEY_A && type != KEY_B) || key == NULL
        || len != 6 || memcmp(key, slots[r][nr], 6) != 0)
        return E_MF1_AUTHENTICATE;
    return 0;
}

static int data_block(uint32_t h, card *c, unsigned char block, unsigned char nr, unsigned char type, int err)
{
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (block >= 64 || block % 4 == 3) return err;
    return authenticate(h, c, block / 4, nr, type);
}

int MW_MF1_ReadBinary(uint32_t h, unsigned char block, unsigned char nr, unsigned char type, WrappedByteArray *data)
{
    card *c = card_of(h);
    int ret = data_block(h, c, block, nr, type, E_MF1_READ_BINARY), len;
    if (ret) return ret;
    char k[32];
    snprintf(k, sizeof k, "Mifare.Block%d", block);
    unsigned char b[16] = { 0 };
    const unsigned char *v = card_get(c, k, &len);
    if (v) memcpy(b, v, len < 16 ? len : 16);
    out_bytes(data, b, 16);
    return 0;
}

int MW_MF1_UpdateBinary(uint32_t h, unsigned char block, unsigned char nr, unsigned char type, WrappedByteArray *data)
{
    card *c = card_of(h);
    int ret = data_block(h, c, block, nr, type, E_MF1_UPDATE_BINARY);
    if (ret) return ret;
    if (data == NULL || data->Value == NULL || data->Length != 16) return E_MF1_UPDATE_BINARY;
    char k[32];
    snprintf(k, sizeof k, "Mifare.Block%d", block);
    card_set(c, k, data->Value, 16);
    return 0;
}

/* Loads the authentication key into the slot, opens the sector with it and writes the trailer. */
int MW_MF1_UpdateKey(uint32_t h, unsigned char sector, unsigned char nr, unsigned char type, WrappedByteArray *auth,
                     WrappedByteArray *key)
{
    card *c = card_of(h);
    if (c == NULL) return E_NO_CARDS_PRESENT;
    if (sector >= 16 || key == NULL || key->Value == NULL || key->Length != 16) return E_INVALID_ARGUMENT_VALUE;
    int ret = MW_MF1_LoadKey(h, nr, auth);
    if (ret == 0) ret = authenticate(h, c, sector, nr, type);
    if (ret) return ret;
    char k[48];
    const char *part[3] = { "KeyA", "Access", "KeyB" };
    const int at[3] = { 0, 6, 10 }, size[3] = { 6, 4, 6 };
    for (int i = 0; i < 3; i++)
    {
        snprintf(k, sizeof k, "Mifare.Sector%d.%s", sector, part[i]);
        card_set(c, k, key->Value + at[i], size[i]);
    }
    return 0;
}
