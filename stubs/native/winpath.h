/* Shared by the native stand-ins for Windows DLLs: Windows paths use backslashes, this file
 * system uses slashes. */
#include <stdlib.h>
#include <string.h>

/* A copy of a Windows path with its backslashes turned into slashes; the caller frees it. */
static char *unix_path(const char *path)
{
    char *copy = strdup(path), *p;
    for (p = copy; *p; p++)
        if (*p == '\\')
            *p = '/';
    return copy;
}
