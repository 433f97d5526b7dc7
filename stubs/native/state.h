/*
 * The state folder that the native stand-ins share with each other and with the managed ones:
 * $STUBS_STATE_DIR, else /tmp/stubs-state. Included by each stand-in library's source.
 */
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>

static void state_path(char *buf, size_t size, const char *name)
{
    const char *dir = getenv("STUBS_STATE_DIR");
    if (dir == NULL || *dir == 0)
    {
        dir = "/tmp/stubs-state";
    }
    mkdir(dir, 0777);
    snprintf(buf, size, "%s/%s", dir, name);
}
