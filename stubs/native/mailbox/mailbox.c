/* Stand-in for mailbox.dll / mailboxx64.dll, the suite's Windows mailslot helper. A slot is a folder
 * under $MAILSLOT_DIR (default <temp>/mailslots) named like the slot without its \\.\mailslot\ prefix,
 * lower-cased, '\' and '/' made '_'; a message is one file, written as <name>.tmp and renamed to
 * <UTC ticks, 19 digits>-<pid>-<seq>.msg (the sender's name, if any, in <same>.from, written first); the
 * reader takes them in name order and deletes each. The managed Console.Shared Mailbox uses the same
 * folders, so either side reaches the other.
 * Codes: 0 ok, 1 bad handle, 2 bad mailslot name, 3 no mailboxes, 4 duplicate name, 6 send error. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))
#define MAXSLOTS 64

static struct { char dir[1024]; int lockfd, timeout; } slots[MAXSLOTS];
static unsigned seq;

/* Folder of a slot name; 0 when the name is empty. */
static int slot_dir(const char *name, char *out, size_t n)
{
    if (!name) return 0;
    const char *p = name;
    if ((p[0] == '\\' || p[0] == '/') && (p[1] == '\\' || p[1] == '/')) {
        const char *q = p + 2;
        while (*q && *q != '\\' && *q != '/') q++; /* "." or "*" or a machine name */
        if (*q && !strncasecmp(q + 1, "mailslot", 8) && (q[9] == '\\' || q[9] == '/')) p = q + 10;
    }
    if (!*p) return 0;
    const char *base = getenv("MAILSLOT_DIR"), *tmp = getenv("TMPDIR");
    int len = base && *base ? snprintf(out, n, "%s/", base) : snprintf(out, n, "%s/mailslots/", tmp && *tmp ? tmp : "/tmp");
    for (; *p && len < (int)n - 1; p++) out[len++] = *p == '\\' || *p == '/' ? '_' : (char)tolower((unsigned char)*p);
    out[len] = 0;
    return 1;
}

static void mkdirs(const char *dir)
{
    char b[1024];
    snprintf(b, sizeof b, "%s", dir);
    for (char *s = b + 1; *s; s++) if (*s == '/') { *s = 0; mkdir(b, 0777); *s = '/'; }
    mkdir(b, 0777);
}

static int slot_of(const void *handle)
{
    int i = handle ? (int)*(const uint32_t *)handle - 1 : -1; /* handles are small numbers: fit a uint or an IntPtr */
    return i >= 0 && i < MAXSLOTS && slots[i].dir[0] ? i : -1;
}

/* Creates the slot; a slot another process holds open is a duplicate. */
API int OpenMailslot(const char *name, void *handle)
{
    char dir[1024], path[1100];
    if (!handle) return 1;
    if (!slot_dir(name, dir, sizeof dir)) return 2;
    int i = 0;
    while (i < MAXSLOTS && slots[i].dir[0]) i++;
    if (i == MAXSLOTS) return 3;
    mkdirs(dir);
    snprintf(path, sizeof path, "%s/.owner", dir);
    int fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0) return 2;
    if (flock(fd, LOCK_EX | LOCK_NB) != 0) { close(fd); return 4; }
    DIR *d = opendir(dir); /* a new slot starts empty, as a Windows mailslot does */
    for (struct dirent *e; d && (e = readdir(d));) {
        size_t l = strlen(e->d_name);
        if (l > 5 && (!strcmp(e->d_name + l - 4, ".msg") || !strcmp(e->d_name + l - 5, ".from"))) { snprintf(path, sizeof path, "%s/%s", dir, e->d_name); unlink(path); }
    }
    if (d) closedir(d);
    snprintf(slots[i].dir, sizeof slots[i].dir, "%s", dir);
    slots[i].lockfd = fd; slots[i].timeout = 0;
    *(uint32_t *)handle = (uint32_t)(i + 1);
    return 0;
}

API int CloseMailslot(void *handle)
{
    int i = slot_of(handle);
    if (i < 0) return 1;
    close(slots[i].lockfd);
    slots[i].dir[0] = 0;
    *(uint32_t *)handle = 0;
    return 0;
}

/* How long CheckMailslot waits for a message: 0 not at all, -1 for ever. */
API int SetMailslotTimeout(void *handle, int ms)
{
    int i = slot_of(handle);
    if (i < 0) return 1;
    slots[i].timeout = ms;
    return 0;
}

static int oldest(const char *dir, char *name, size_t n, int *count)
{
    DIR *d = opendir(dir);
    *count = 0; name[0] = 0;
    for (struct dirent *e; d && (e = readdir(d));) {
        size_t l = strlen(e->d_name);
        if (l < 5 || strcmp(e->d_name + l - 4, ".msg")) continue;
        ++*count;
        if (!name[0] || strcmp(e->d_name, name) < 0) snprintf(name, n, "%s", e->d_name);
    }
    if (d) closedir(d);
    return name[0] != 0;
}

/* Takes the oldest message: msgLen in the buffer size, out the bytes read (0: none waiting); senderLen in
 * the sender buffer size, out its length; remaining counts the messages still waiting. */
API int CheckMailslot(void *handle, char *sender, int *senderLen, char *msg, int *msgLen, int *remaining)
{
    int i = slot_of(handle), count = 0, cap = msgLen ? *msgLen : 0, scap = senderLen ? *senderLen : 0;
    char name[256], path[1400];
    if (msgLen) *msgLen = 0;
    if (remaining) *remaining = 0;
    if (senderLen) { if (sender && *senderLen > 0) sender[0] = 0; *senderLen = 0; }
    if (i < 0) return 1;
    for (int waited = 0; !oldest(slots[i].dir, name, sizeof name, &count); waited += 10) {
        if (slots[i].timeout >= 0 && waited >= slots[i].timeout) return 0;
        usleep(10000);
    }
    snprintf(path, sizeof path, "%s/%s", slots[i].dir, name);
    FILE *fp = fopen(path, "rb");
    if (!fp) return 0;
    size_t n = 0;
    if (msg && cap > 0) { n = fread(msg, 1, cap - 1, fp); msg[n] = 0; }
    fclose(fp);
    unlink(path);
    if (msgLen) *msgLen = (int)n;
    if (remaining) *remaining = count - 1;
    strcpy(path + strlen(path) - 4, ".from");
    if ((fp = fopen(path, "rb"))) {
        size_t k = sender && scap > 0 ? fread(sender, 1, scap - 1, fp) : 0;
        if (sender && scap > 0) sender[k] = 0;
        if (senderLen) *senderLen = (int)k;
        fclose(fp);
        unlink(path);
    }
    return 0;
}

/* Sends to a slot that a reader has open; Length counts bytes, and no more than the text holds. */
API int SendToMailslot(const char *from, const char *to, const char *text, int length, int priority)
{
    (void)priority;
    char dir[1024], tmp[1400], path[1400];
    struct stat st;
    struct timespec ts;
    if (!slot_dir(to, dir, sizeof dir)) return 2;
    if (!text) return 7;
    if (stat(dir, &st) != 0 || !S_ISDIR(st.st_mode)) return 6;
    size_t n = strlen(text);
    if (length > 0 && (size_t)length < n) n = length;
    clock_gettime(CLOCK_REALTIME, &ts);
    unsigned long long ticks = 621355968000000000ULL + (unsigned long long)ts.tv_sec * 10000000ULL + ts.tv_nsec / 100;
    snprintf(path, sizeof path, "%s/%019llu-%d-%u.msg", dir, ticks, (int)getpid(), __sync_fetch_and_add(&seq, 1));
    snprintf(tmp, sizeof tmp, "%.*s.from", (int)(strlen(path) - 4), path);
    FILE *fp = from && *from ? fopen(tmp, "wb") : NULL;
    if (fp) { fputs(from, fp); fclose(fp); }
    snprintf(tmp, sizeof tmp, "%.*s.tmp", (int)(strlen(path) - 4), path);
    fp = fopen(tmp, "wb");
    if (!fp) return 6;
    int ok = fwrite(text, 1, n, fp) == n;
    ok &= fclose(fp) == 0;
    if (!ok || rename(tmp, path) != 0) { unlink(tmp); return 6; }
    return 0;
}
