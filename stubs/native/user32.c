/* Stand-in for the Windows user32 DLL. RegisterWindowMessage (A and W) gives each message name (without
 * regard to case) its own number from 0xC000 on, the same number on every call. The windows of a
 * Mono WinForms program are not native windows and no other program's windows exist here, so
 * SendMessage answers 0 and PostMessage fails (returns 0), as for a window that does not exist. */
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "wide.h"

static char *names[0x4000];
static unsigned int count;

unsigned int RegisterWindowMessageA(const char *name)
{
    unsigned int i;

    if (name == NULL || *name == 0)
        return 0;
    for (i = 0; i < count; i++)
        if (strcasecmp(names[i], name) == 0)
            return 0xC000 + i;
    if (count == sizeof names / sizeof names[0])
        return 0;
    names[count] = strdup(name);
    return 0xC000 + count++;
}

unsigned int RegisterWindowMessageW(const wchar16 *name)
{
    char *text = utf16_to_utf8(name);
    unsigned int id = RegisterWindowMessageA(text);

    free(text);
    return id;
}

long SendMessage(void *window, unsigned int message, long w_param, long l_param)
{
    return 0;
}

int PostMessage(void *window, unsigned int message, long w_param, long l_param)
{
    return 0;
}
