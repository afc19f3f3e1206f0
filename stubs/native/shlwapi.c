/* Stand-in for the Windows shlwapi DLL: PathIsNetworkPath is true for a UNC path (\\server\share
 * or //server/share) and for a path on a network file system (NFS, SMB/CIFS, FUSE mounts such as
 * sshfs). */
#include <sys/vfs.h>
#include "winpath.h"

int PathIsNetworkPathA(const char *path)
{
    struct statfs fs;
    char *local;
    int network = 0;

    if (path == NULL || *path == 0)
        return 0;
    if ((path[0] == '\\' || path[0] == '/') && path[1] == path[0])
        return 1;
    local = unix_path(path);
    if (statfs(local, &fs) == 0)
        switch ((unsigned long)fs.f_type)
        {
        case 0x6969:     /* NFS */
        case 0x517B:     /* SMB */
        case 0xFF534D42: /* CIFS */
        case 0xFE534D42: /* SMB2 */
        case 0x65735546: /* FUSE */
            network = 1;
        }
    free(local);
    return network;
}
