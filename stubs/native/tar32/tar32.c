/* Stand-in for tar32.dll / tar64.dll (the archiver DLL): Tar() runs a command line such as
 * "--display-dialog=0 -xvf <archive> -o <folder> *.*" with the system tar, which reads .tar, .tar.gz and
 * .tgz alike. Returns 0 when done, a negative number on error; the listing goes to szOutput. */
#define _GNU_SOURCE
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))
extern char **environ;

/* Splits a command line into words, honouring "quotes"; '\' becomes '/'. */
static int words(const char *cmd, char **w, int max)
{
    int n = 0;
    for (const char *s = cmd; *s && n < max;) {
        while (*s == ' ' || *s == '\t') s++;
        if (!*s) break;
        char buf[4096]; int k = 0, q = 0;
        for (; *s && (q || (*s != ' ' && *s != '\t')); s++) {
            if (*s == '"') { q = !q; continue; }
            if (k < (int)sizeof buf - 1) buf[k++] = *s == '\\' ? '/' : *s;
        }
        buf[k] = 0;
        w[n++] = strdup(buf);
    }
    return n;
}

static void mkdirs(char *p) { for (char *s = p + 1; *s; s++) if (*s == '/') { *s = 0; mkdir(p, 0777); *s = '/'; } mkdir(p, 0777); }

API int Tar(void *hwnd, const char *cmdline, char *output, unsigned size)
{
    (void)hwnd;
    char *w[64], *archive = NULL, *dir = NULL, *argv[80];
    int n = words(cmdline ? cmdline : "", w, 64), extract = 0, list = 0, argc = 0, rc = -1;
    for (int i = 0; i < n; i++) {
        if (!strncmp(w[i], "--", 2)) continue;
        if (w[i][0] == '-' && !strcmp(w[i], "-o") && i + 1 < n) { dir = w[++i]; continue; }
        if (w[i][0] == '-') { extract |= strchr(w[i], 'x') != NULL; list |= strchr(w[i], 't') != NULL; if (strchr(w[i], 'f') && i + 1 < n) archive = w[++i]; continue; }
        if (!archive) archive = w[i];
    }
    if (archive && (extract || list)) {
        char out[4096] = "";
        if (dir) { snprintf(out, sizeof out, "%s", dir); mkdirs(out); }
        argv[argc++] = "tar"; argv[argc++] = extract ? "-xf" : "-tf"; argv[argc++] = archive;
        if (dir && extract) { argv[argc++] = "-C"; argv[argc++] = dir; }
        argv[argc] = NULL;
        int fds[2]; pid_t pid; posix_spawn_file_actions_t fa;
        if (pipe(fds) == 0) {
            posix_spawn_file_actions_init(&fa);
            posix_spawn_file_actions_adddup2(&fa, fds[1], 1);
            posix_spawn_file_actions_adddup2(&fa, fds[1], 2);
            posix_spawn_file_actions_addclose(&fa, fds[0]);
            if (posix_spawnp(&pid, "tar", &fa, NULL, argv, environ) == 0) {
                close(fds[1]);
                size_t got = 0; char buf[4096]; ssize_t r;
                while ((r = read(fds[0], buf, sizeof buf)) > 0)
                    if (output && size > 1 && got < size - 1) { size_t c = (size_t)r < size - 1 - got ? (size_t)r : size - 1 - got; memcpy(output + got, buf, c); got += c; }
                if (output && size > 0) output[got] = 0;
                int st = 0;
                waitpid(pid, &st, 0);
                rc = WIFEXITED(st) && WEXITSTATUS(st) == 0 ? 0 : -2;
            } else close(fds[1]);
            close(fds[0]);
            posix_spawn_file_actions_destroy(&fa);
        }
    }
    for (int i = 0; i < n; i++) free(w[i]);
    return rc;
}
