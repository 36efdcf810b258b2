/*
 * Stand-in for Windows wininet.dll (the FTP part) on Linux, built as libwininet.so; also the kernel32
 * calls SetLastError, GetLastError and GetTickCount (out/libkernel32.so links to it).
 * The functions sysenv_xfer (046 mdlFTP) and quatetra (056 FTP) call: a plain FTP client over TCP
 * (passive mode) with WinINet's calling forms. Handles are small integers (the callers keep them in
 * an int). Strings are the callers' ANSI strings.
 */
#include <arpa/inet.h>
#include <ctype.h>
#include <netdb.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

#define MAX_HANDLES 64
#define KIND_SESSION 1
#define KIND_CONNECT 2
#define KIND_FIND 3

typedef struct {
    int kind;
    int sock;           /* control connection (KIND_CONNECT) */
    char host[256];
    char **names;       /* KIND_FIND: listed names */
    int count, next;
} handle_t;

static handle_t g_h[MAX_HANDLES];
static char g_last[1024];
static __thread unsigned g_error;

#define ERROR_NO_MORE_FILES 18
#define ERROR_INTERNET_EXTENDED_ERROR 12003
#define ERROR_INTERNET_CANNOT_CONNECT 12029

/* a failed call leaves its reason as the last error */
static int failed(unsigned code) { g_error = code; return 0; }

/* ANSI WIN32_FIND_DATA as the callers lay it out */
typedef struct {
    int dwFileAttributes;
    int ft[6];
    int nFileSizeHigh, nFileSizeLow, dwReserved0, dwReserved1;
    char cFileName[260];
    char cAlternate[14];
} find_data_t;

static int new_handle(int kind)
{
    for (int i = 1; i < MAX_HANDLES; i++)
        if (g_h[i].kind == 0) {
            memset(&g_h[i], 0, sizeof g_h[i]);
            g_h[i].kind = kind;
            g_h[i].sock = -1;
            return i;
        }
    return 0;
}

static handle_t *get(int h, int kind)
{
    if (h <= 0 || h >= MAX_HANDLES || g_h[h].kind != kind)
        return NULL;
    return &g_h[h];
}

static int tcp_connect(const char *host, int port)
{
    struct addrinfo hints, *res, *p;
    char ports[16];
    int s = -1;
    memset(&hints, 0, sizeof hints);
    hints.ai_socktype = SOCK_STREAM;
    snprintf(ports, sizeof ports, "%d", port);
    if (getaddrinfo(host, ports, &hints, &res) != 0)
        return -1;
    for (p = res; p; p = p->ai_next) {
        s = socket(p->ai_family, p->ai_socktype, p->ai_protocol);
        if (s < 0) continue;
        if (connect(s, p->ai_addr, p->ai_addrlen) == 0) break;
        close(s);
        s = -1;
    }
    freeaddrinfo(res);
    return s;
}

/* reads one (possibly multi-line) reply; returns its code */
static int reply(int s)
{
    char line[1024];
    int code = 0, n = 0, first = 1;
    for (;;) {
        char c;
        n = 0;
        while (n < (int)sizeof line - 1) {
            if (recv(s, &c, 1, 0) != 1) return -1;
            if (c == '\n') break;
            if (c != '\r') line[n++] = c;
        }
        line[n] = 0;
        if (first) {
            code = atoi(line);
            snprintf(g_last, sizeof g_last, "%s", line);
            first = 0;
            if (!(n > 3 && line[3] == '-')) return code;
        } else if (n > 3 && atoi(line) == code && line[3] == ' ')
            return code;
    }
}

static int cmd(int s, const char *verb, const char *arg)
{
    char buf[1200];
    if (arg) snprintf(buf, sizeof buf, "%s %s\r\n", verb, arg);
    else snprintf(buf, sizeof buf, "%s\r\n", verb);
    if (send(s, buf, strlen(buf), 0) < 0) return -1;
    return reply(s);
}

/* opens the passive data connection */
static int pasv(handle_t *c)
{
    int a, b, cc, d, p1, p2;
    char *q;
    if (cmd(c->sock, "PASV", NULL) != 227) return -1;
    q = strchr(g_last, '(');
    if (!q || sscanf(q + 1, "%d,%d,%d,%d,%d,%d", &a, &b, &cc, &d, &p1, &p2) != 6) return -1;
    return tcp_connect(c->host, p1 * 256 + p2);
}

static int set_type(handle_t *c, int flags)
{
    return cmd(c->sock, "TYPE", (flags & 3) == 1 ? "A" : "I") == 200;
}

EXPORT long InternetOpenA(const char *agent, int access, const char *proxy, const char *bypass, int flags)
{
    return new_handle(KIND_SESSION);
}

EXPORT long InternetConnectA(int hSession, const char *server, int port, const char *user, const char *password,
                      int service, int flags, int context)
{
    int h, code;
    if (!get(hSession, KIND_SESSION) || !server) return 0;
    h = new_handle(KIND_CONNECT);
    if (!h) return 0;
    snprintf(g_h[h].host, sizeof g_h[h].host, "%s", server);
    g_h[h].sock = tcp_connect(server, (port & 0xffff) ? (port & 0xffff) : 21);
    if (g_h[h].sock < 0 || reply(g_h[h].sock) != 220) goto fail;
    code = cmd(g_h[h].sock, "USER", user && *user ? user : "anonymous");
    if (code == 331) code = cmd(g_h[h].sock, "PASS", password ? password : "");
    if (code != 230) goto fail;
    return h;
fail:
    if (g_h[h].sock >= 0) close(g_h[h].sock);
    g_h[h].kind = 0;
    return failed(ERROR_INTERNET_CANNOT_CONNECT);
}

EXPORT int InternetCloseHandle(int h)
{
    handle_t *p;
    if (h <= 0 || h >= MAX_HANDLES || g_h[h].kind == 0) return 0;
    p = &g_h[h];
    if (p->kind == KIND_CONNECT && p->sock >= 0) {
        cmd(p->sock, "QUIT", NULL);
        close(p->sock);
    }
    for (int i = 0; i < p->count; i++) free(p->names[i]);
    free(p->names);
    p->kind = 0;
    return 1;
}

EXPORT int FtpCreateDirectoryA(int h, const char *dir)
{
    handle_t *c = get(h, KIND_CONNECT);
    return (c && cmd(c->sock, "MKD", dir) == 257) || failed(ERROR_INTERNET_EXTENDED_ERROR);
}

EXPORT int FtpSetCurrentDirectoryA(int h, const char *dir)
{
    handle_t *c = get(h, KIND_CONNECT);
    return (c && cmd(c->sock, "CWD", dir) == 250) || failed(ERROR_INTERNET_EXTENDED_ERROR);
}

EXPORT int FtpDeleteFileA(int h, const char *name)
{
    handle_t *c = get(h, KIND_CONNECT);
    return (c && cmd(c->sock, "DELE", name) == 250) || failed(ERROR_INTERNET_EXTENDED_ERROR);
}

EXPORT int FtpGetCurrentDirectoryA(int h, char *dir, int *len)
{
    handle_t *c = get(h, KIND_CONNECT);
    char *a, *b;
    if (!c || cmd(c->sock, "PWD", NULL) != 257) return 0;
    a = strchr(g_last, '"');
    b = a ? strchr(a + 1, '"') : NULL;
    if (!b || (len && b - a - 1 >= *len)) return 0;
    memcpy(dir, a + 1, b - a - 1);
    dir[b - a - 1] = 0;
    if (len) *len = (int)(b - a - 1);
    return 1;
}

EXPORT int FtpPutFileA(int h, const char *local, const char *remote, int flags, int context)
{
    handle_t *c = get(h, KIND_CONNECT);
    FILE *f;
    char buf[8192];
    size_t n;
    int d, code;
    if (!c || !(f = fopen(local, "rb"))) return failed(2);
    if (!set_type(c, flags) || (d = pasv(c)) < 0) { fclose(f); return failed(ERROR_INTERNET_EXTENDED_ERROR); }
    code = cmd(c->sock, "STOR", remote);
    if (code != 150 && code != 125) { close(d); fclose(f); return failed(ERROR_INTERNET_EXTENDED_ERROR); }
    while ((n = fread(buf, 1, sizeof buf, f)) > 0)
        if (send(d, buf, n, 0) < 0) break;
    fclose(f);
    close(d);
    return reply(c->sock) == 226 || failed(ERROR_INTERNET_EXTENDED_ERROR);
}

EXPORT int FtpGetFileA(int h, const char *remote, const char *local, int failIfExists, int attrs, int flags, int context)
{
    handle_t *c = get(h, KIND_CONNECT);
    FILE *f;
    char buf[8192];
    ssize_t n;
    int d, code;
    if (!c) return 0;
    if (failIfExists && access(local, F_OK) == 0) return failed(80);
    if (!set_type(c, flags) || (d = pasv(c)) < 0) return failed(ERROR_INTERNET_EXTENDED_ERROR);
    code = cmd(c->sock, "RETR", remote);
    if (code != 150 && code != 125) { close(d); return failed(ERROR_INTERNET_EXTENDED_ERROR); }
    if (!(f = fopen(local, "wb"))) { close(d); reply(c->sock); return failed(3); }
    while ((n = recv(d, buf, sizeof buf, 0)) > 0) fwrite(buf, 1, n, f);
    fclose(f);
    close(d);
    return reply(c->sock) == 226 || failed(ERROR_INTERNET_EXTENDED_ERROR);
}

static void fill(find_data_t *fd, const char *name)
{
    memset(fd, 0, sizeof *fd);
    snprintf(fd->cFileName, sizeof fd->cFileName, "%s", name);
}

/* lists the names matching the search path (NLST); 0 when nothing matches */
EXPORT long FtpFindFirstFileA(int h, const char *search, find_data_t *fd, int flags, int context)
{
    handle_t *c = get(h, KIND_CONNECT);
    char line[1024];
    int d, code, hf, n = 0;
    char ch;
    const char *arg = search;
    if (!c) return 0;
    if (!arg || !*arg || !strcmp(arg, "./") || !strcmp(arg, ".") || !strcmp(arg, "*") || !strcmp(arg, "*.*"))
        arg = NULL;
    if (!set_type(c, 1) || (d = pasv(c)) < 0) return 0;
    code = cmd(c->sock, "NLST", arg);
    if (code != 150 && code != 125) { close(d); return 0; }
    hf = new_handle(KIND_FIND);
    if (!hf) { close(d); reply(c->sock); return 0; }
    while (recv(d, &ch, 1, 0) == 1) {
        if (ch == '\n' || n == (int)sizeof line - 1) {
            line[n] = 0;
            if (n > 0) {
                const char *base = strrchr(line, '/') ? strrchr(line, '/') + 1 : line;
                if (*base && strcmp(base, ".") && strcmp(base, "..")) {
                    g_h[hf].names = realloc(g_h[hf].names, sizeof(char *) * (g_h[hf].count + 1));
                    g_h[hf].names[g_h[hf].count++] = strdup(base);
                }
            }
            n = 0;
        } else if (ch != '\r')
            line[n++] = ch;
    }
    close(d);
    reply(c->sock);
    if (g_h[hf].count == 0) { InternetCloseHandle(hf); return failed(ERROR_NO_MORE_FILES); }
    fill(fd, g_h[hf].names[0]);
    g_h[hf].next = 1;
    return hf;
}

EXPORT int InternetFindNextFileA(int hFind, find_data_t *fd)
{
    handle_t *f = get(hFind, KIND_FIND);
    if (!f || f->next >= f->count) return failed(ERROR_NO_MORE_FILES);
    fill(fd, f->names[f->next++]);
    return 1;
}

EXPORT int InternetGetLastResponseInfoA(unsigned *err, char *buf, unsigned *len)
{
    size_t n = strlen(g_last);
    if (err) *err = 0;
    if (!buf || !len || n >= *len) { if (len) *len = (unsigned)n + 1; return 0; }
    memcpy(buf, g_last, n + 1);
    *len = (unsigned)n;
    return 1;
}

EXPORT int InternetGetConnectedState(unsigned *flags, unsigned reserved)
{
    if (flags) *flags = 0x02; /* LAN */
    return 1;
}

/* kernel32's last error, which the callers read after each call (libkernel32.so is this library) */
EXPORT void SetLastError(unsigned code) { g_error = code; }
EXPORT unsigned GetLastError(void) { return g_error; }
/* kernel32's millisecond count since the system started, wrapping as its 32 bits do */
EXPORT unsigned GetTickCount(void) { struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t); return (unsigned)(t.tv_sec * 1000ULL + t.tv_nsec / 1000000); }

/* the names without the ANSI suffix, as quatetra's FTP binds them */
EXPORT long InternetOpen(const char *a, int b, const char *c, const char *d, int e) __attribute__((alias("InternetOpenA")));
EXPORT long InternetConnect(int a, const char *b, int c, const char *d, const char *e, int f, int g, int h) __attribute__((alias("InternetConnectA")));
EXPORT int FtpSetCurrentDirectory(int h, const char *d) __attribute__((alias("FtpSetCurrentDirectoryA")));
EXPORT int FtpGetCurrentDirectory(int h, char *d, int *l) __attribute__((alias("FtpGetCurrentDirectoryA")));
EXPORT int FtpDeleteFile(int h, const char *n) __attribute__((alias("FtpDeleteFileA")));
EXPORT int FtpPutFile(int h, const char *l, const char *r, int f, int c) __attribute__((alias("FtpPutFileA")));
EXPORT int FtpGetFile(int h, const char *r, const char *l, int f, int a, int g, int c) __attribute__((alias("FtpGetFileA")));
EXPORT long FtpFindFirstFile(int h, const char *s, find_data_t *fd, int f, int c) __attribute__((alias("FtpFindFirstFileA")));
EXPORT int InternetFindNextFile(int h, find_data_t *fd) __attribute__((alias("InternetFindNextFileA")));
EXPORT int InternetGetLastResponseInfo(unsigned *e, char *b, unsigned *l) __attribute__((alias("InternetGetLastResponseInfoA")));
