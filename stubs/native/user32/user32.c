/* Stand-in for user32.dll, for the calls Mono's own window system does not answer.
 * RegisterWindowMessage (the indicator tile asks for its mouse-enter message): one id from
 * 0xC000 up for each distinct name, the same id when the same name is asked again.
 * GetGuiResources (the resource monitor's GDI and USER object counts): Mono's window system
 * makes no Windows GDI or USER objects, so a process holds none. */
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#define API __attribute__((visibility("default")))

static char *names[0x4000];
static unsigned count;
static pthread_mutex_t mx = PTHREAD_MUTEX_INITIALIZER;

static unsigned reg(const char *name)
{
    unsigned id = 0;
    if (!name || !*name) return 0;
    pthread_mutex_lock(&mx);
    for (unsigned i = 0; i < count && !id; i++)
        if (!strcmp(names[i], name)) id = 0xC000 + i;
    if (!id && count < 0x4000) { names[count] = strdup(name); id = 0xC000 + count++; }
    pthread_mutex_unlock(&mx);
    return id;
}

API unsigned RegisterWindowMessage(const char *name) { return reg(name); }

API int GetGuiResources(void *process, int flags) { (void)process; (void)flags; return 0; }
