/* Stand-in for the Windows kernel32 DLL, the calls the alarm grid makes beyond kernel32.c's:
 * GetPrivateProfileInt, the wide-character (W) profile reads (both read with GetPrivateProfileStringA
 * of kernel32.c), and the terminal-session calls. This machine has one interactive session, numbered 1 (Windows numbers the services'
 * session 0), which is also the console session. */
#include <errno.h>
#include <signal.h>
#include <stdlib.h>
#include <sys/types.h>
#include "wide.h"

unsigned int GetPrivateProfileStringA(const char *section, const char *key, const char *default_value,
                                      char *buffer, unsigned int size, const char *file_name);

/* The value's leading decimal number; the default when the key is missing; 0 for a negative value. */
unsigned int GetPrivateProfileIntA(const char *section, const char *key, int default_value, const char *file_name)
{
    char buffer[64];
    long value;

    if (GetPrivateProfileStringA(section, key, "", buffer, sizeof buffer, file_name) == 0)
        return (unsigned int)default_value;
    value = strtol(buffer, NULL, 10);
    return value < 0 ? 0 : (unsigned int)value;
}

unsigned int GetPrivateProfileIntW(const wchar16 *section, const wchar16 *key, int default_value, const wchar16 *file_name)
{
    char *s = utf16_to_utf8(section), *k = utf16_to_utf8(key), *f = utf16_to_utf8(file_name);
    unsigned int value = GetPrivateProfileIntA(s, k, default_value, f);

    free(s);
    free(k);
    free(f);
    return value;
}

/* Size and result count characters. */
unsigned int GetPrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *default_value,
                                      wchar16 *buffer, unsigned int size, const wchar16 *file_name)
{
    char *s = utf16_to_utf8(section), *k = utf16_to_utf8(key), *d = utf16_to_utf8(default_value);
    char *f = utf16_to_utf8(file_name), *value = malloc((size_t)size * 4 + 1);
    unsigned int n = 0;

    if (buffer != NULL && size > 0)
    {
        GetPrivateProfileStringA(s, k, d, value, size * 4 + 1, f);
        n = utf8_to_utf16(value, buffer, size);
    }
    free(s);
    free(k);
    free(d);
    free(f);
    free(value);
    return n;
}

/* Nonzero when the process exists. */
int ProcessIdToSessionId(int process_id, int *session_id)
{
    if (kill((pid_t)process_id, 0) != 0 && errno != EPERM)
        return 0;
    *session_id = 1;
    return 1;
}

int WTSGetActiveConsoleSessionId(void)
{
    return 1;
}
