/* Stand-in for the Windows networking DLL (Mpr.dll): connecting to and disconnecting from a share.
 * A share here is a folder of the local file system. Mono binds the Ansi exports (names ending
 * in A) for the CharSet.Auto imports. */
#include <strings.h>
#include <sys/stat.h>
#include "winpath.h"

#define NO_ERROR 0
#define ERROR_BAD_NET_NAME 67
#define ERROR_NOT_CONNECTED 2250

typedef struct
{
    int dwScope, dwType, dwDisplayType, dwUsage;
    char *lpLocalName, *lpRemoteName, *lpComment, *lpProvider;
} NETRESOURCEA;

static char **connections;
static int connection_count;

static int find_connection(const char *name)
{
    int i;
    for (i = 0; i < connection_count; i++)
        if (strcasecmp(connections[i], name) == 0)
            return i;
    return -1;
}

/* Connects when the remote name is an existing folder; otherwise the share is not found. */
int WNetAddConnection2A(NETRESOURCEA *resource, const char *password, const char *user, int flags)
{
    struct stat st;
    char *path;
    int found;

    if (resource == NULL || resource->lpRemoteName == NULL)
        return ERROR_BAD_NET_NAME;
    path = unix_path(resource->lpRemoteName);
    found = stat(path, &st) == 0 && S_ISDIR(st.st_mode);
    free(path);
    if (!found)
        return ERROR_BAD_NET_NAME;
    if (find_connection(resource->lpRemoteName) < 0)
    {
        connections = realloc(connections, (connection_count + 1) * sizeof(char *));
        connections[connection_count++] = strdup(resource->lpRemoteName);
    }
    return NO_ERROR;
}

int WNetCancelConnection2A(const char *name, int flags, int force)
{
    int i = name == NULL ? -1 : find_connection(name);
    if (i < 0)
        return ERROR_NOT_CONNECTED;
    free(connections[i]);
    connections[i] = connections[--connection_count];
    return NO_ERROR;
}
