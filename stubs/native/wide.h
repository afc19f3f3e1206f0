/* Shared by the native stand-ins' wide-character (W) entry points: Mono passes UTF-16 text for
 * CharSet.Unicode; these convert it to and from the UTF-8 the Ansi (A) entry points use. */
#include <stdlib.h>

typedef unsigned short wchar16;

/* A UTF-8 copy of UTF-16 text (NULL for NULL); the caller frees it. */
static inline char *utf16_to_utf8(const wchar16 *text)
{
    size_t n = 0, i = 0;
    char *out;
    unsigned long c;

    if (text == NULL)
        return NULL;
    while (text[n])
        n++;
    out = malloc(n * 3 + 1);
    for (; *text; text++)
    {
        c = *text;
        if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
        if (c < 0x80)
            out[i++] = (char)c;
        else if (c < 0x800)
        {
            out[i++] = (char)(0xC0 | c >> 6);
            out[i++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            out[i++] = (char)(0xE0 | c >> 12);
            out[i++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[i++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            out[i++] = (char)(0xF0 | c >> 18);
            out[i++] = (char)(0x80 | (c >> 12 & 0x3F));
            out[i++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[i++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[i] = 0;
    return out;
}

/* Writes UTF-8 text as UTF-16 into out (size characters, ending NUL included); returns the
 * characters written without the NUL. */
static inline unsigned int utf8_to_utf16(const char *text, wchar16 *out, unsigned int size)
{
    const unsigned char *s = (const unsigned char *)text;
    unsigned int n = 0;
    unsigned long c;

    while (*s && n + 1 < size)
    {
        if (*s < 0x80)
            c = *s++;
        else if (*s < 0xE0 && s[1])
            c = (*s & 0x1F) << 6 | (s[1] & 0x3F), s += 2;
        else if (*s < 0xF0 && s[1] && s[2])
            c = (*s & 0x0F) << 12 | (s[1] & 0x3F) << 6 | (s[2] & 0x3F), s += 3;
        else if (s[1] && s[2] && s[3])
            c = (*s & 0x07) << 18 | (s[1] & 0x3F) << 12 | (s[2] & 0x3F) << 6 | (s[3] & 0x3F), s += 4;
        else
            break;
        if (c >= 0x10000)
        {
            if (n + 2 >= size)
                break;
            c -= 0x10000;
            out[n++] = (wchar16)(0xD800 + (c >> 10));
            c = 0xDC00 + (c & 0x3FF);
        }
        out[n++] = (wchar16)c;
    }
    out[n] = 0;
    return n;
}
