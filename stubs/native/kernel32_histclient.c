/* Stand-in for the Windows kernel32 DLL, the call the trend chart (006) makes beyond kernel32.c's:
 * GetProfileInt, which reads the user's win.ini (its [HistClient] tuning keys). win.ini is looked
 * for in the folder named by WINDIR, else in the home folder. */
#include <stdio.h>
#include <stdlib.h>

unsigned int GetPrivateProfileStringA(const char *section, const char *key, const char *default_value,
                                      char *buffer, unsigned int size, const char *file_name);

/* The value's leading decimal number; the default when the key or the file is missing. */
unsigned int GetProfileIntA(const char *section, const char *key, int default_value)
{
    const char *folder = getenv("WINDIR") != NULL ? getenv("WINDIR") : getenv("HOME");
    char path[4096], buffer[64];

    snprintf(path, sizeof path, "%s/win.ini", folder != NULL ? folder : ".");
    if (GetPrivateProfileStringA(section, key, "", buffer, sizeof buffer, path) == 0)
        return (unsigned int)default_value;
    return (unsigned int)strtol(buffer, NULL, 10);
}
