/* Stand-in for the HMI's ItAppPath DLL: wwGetProfileString and wwGetProfileInt read the HMI's
 * profile, an INI file named by the environment variable ITAPPPATH_PROFILE, through the profile
 * calls of the kernel32 stand-in (libkernel32.so beside this library). Without the setting or the
 * file every value is the default. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

typedef unsigned int (*profile_string)(const char *, const char *, const char *, char *, unsigned int, const char *);
typedef unsigned int (*profile_int)(const char *, const char *, int, const char *);

/* A function of libkernel32.so from this library's folder. */
static void *kernel32(const char *name)
{
    static void *library;
    Dl_info info;
    char path[4096];
    char *slash;

    if (library == NULL && dladdr((void *)kernel32, &info) && strlen(info.dli_fname) < sizeof path - 16)
    {
        strcpy(path, info.dli_fname);
        slash = strrchr(path, '/');
        strcpy(slash != NULL ? slash + 1 : path, "libkernel32.so");
        library = dlopen(path, RTLD_NOW);
    }
    return library != NULL ? dlsym(library, name) : NULL;
}

int wwGetProfileString(const char *section, const char *key, const char *default_value, char *buffer, int size)
{
    const char *profile = getenv("ITAPPPATH_PROFILE");
    profile_string read = (profile_string)kernel32("GetPrivateProfileStringA");

    if (buffer == NULL || size <= 0)
        return 0;
    if (profile != NULL && read != NULL)
        return (int)read(section, key, default_value, buffer, (unsigned int)size, profile);
    strncpy(buffer, default_value != NULL ? default_value : "", (size_t)size - 1);
    buffer[size - 1] = 0;
    return (int)strlen(buffer);
}

int wwGetProfileInt(const char *section, const char *key, int default_value)
{
    const char *profile = getenv("ITAPPPATH_PROFILE");
    profile_int read = (profile_int)kernel32("GetPrivateProfileIntA");

    return profile != NULL && read != NULL ? (int)read(section, key, default_value, profile) : default_value;
}
