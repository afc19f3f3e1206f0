/* Shared by the native stand-ins for Windows DLLs: Windows paths use backslashes, this file
 * system uses slashes. */
#include <dirent.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

/* A copy of a Windows path with its backslashes turned into slashes, its file name spelt as in its folder when only
 * the case differs (Windows names match without regard to case); the caller frees it. */
static char *unix_path(const char *path)
{
    char *copy = strdup(path), *p, *name;
    DIR *dir;
    struct dirent *entry;

    for (p = copy; *p; p++)
        if (*p == '\\')
            *p = '/';
    name = strrchr(copy, '/');
    if (name == NULL || access(copy, F_OK) == 0)
        return copy;
    *name = 0;
    dir = opendir(name == copy ? "/" : copy);
    *name++ = '/';
    while (dir != NULL && (entry = readdir(dir)) != NULL)
        if (strcasecmp(entry->d_name, name) == 0)
        {
            strcpy(name, entry->d_name);
            break;
        }
    if (dir != NULL)
        closedir(dir);
    return copy;
}
