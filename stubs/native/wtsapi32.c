/* Stand-in for the Windows Wtsapi32 DLL: WTSQuerySessionInformation on this machine's one session
 * (number 1, see kernel32_alarmgrid.c): user name, domain (the host name, as Windows gives for a
 * local account), station "Console", and an empty client name as for a console session. Other
 * sessions and information classes fail. The text is allocated with malloc, which the caller's
 * marshaller frees. */
#include <pwd.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

enum { WTS_USER_NAME = 5, WTS_WIN_STATION_NAME = 6, WTS_DOMAIN_NAME = 7, WTS_CLIENT_NAME = 10 };

int WTSQuerySessionInformationA(void *server, int session_id, int info_class, char **buffer, int *bytes_returned)
{
    char host[256] = "";
    const char *text;
    struct passwd *user;

    if (session_id != 1)
        return 0;
    switch (info_class)
    {
    case WTS_USER_NAME:
        user = getpwuid(getuid());
        text = user != NULL ? user->pw_name : "";
        break;
    case WTS_WIN_STATION_NAME:
        text = "Console";
        break;
    case WTS_DOMAIN_NAME:
        gethostname(host, sizeof host - 1);
        text = host;
        break;
    case WTS_CLIENT_NAME:
        text = "";
        break;
    default:
        return 0;
    }
    *buffer = strdup(text);
    *bytes_returned = (int)strlen(text) + 1;
    return 1;
}
