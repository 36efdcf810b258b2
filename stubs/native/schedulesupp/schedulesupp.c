/* Stand-in for schedulesupp.dll, the schedule support library: indexed-channel checks against the RDB
 * stand-in, module ID and prefix checks, solution zip extraction (unzip), and plain answers for the
 * BMS mapping hardware files, the add-in calls and the schedule editor's component dialog. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))
extern char **environ;

static void *rdb(const char *name)
{
    static void *lib;
    if (!lib) {
        Dl_info info; char p[2048];
        if (dladdr((void *)rdb, &info) && info.dli_fname) {
            const char *sl = strrchr(info.dli_fname, '/');
            snprintf(p, sizeof p, "%.*slibremotedb.so", sl ? (int)(sl - info.dli_fname + 1) : 0, info.dli_fname);
            lib = dlopen(p, RTLD_NOW);
        }
    }
    return lib ? dlsym(lib, name) : NULL;
}

/* "Name[i]" is indexed; it is invalid unless Name is an array channel with more than i elements. */
API int CEOSDlg_IsIndexedChan(const char *name, int *invalid)
{
    const char *br = name ? strchr(name, '[') : NULL;
    if (invalid) *invalid = 0;
    if (!br) return 0;
    char base[256]; char *end;
    long idx = strtol(br + 1, &end, 10);
    snprintf(base, sizeof base, "%.*s", (int)(br - name), name);
    int (*num)(const char *) = rdb("RDBGetNumArrayFields");
    if (invalid) *invalid = end == br + 1 || *end != ']' || idx < 0 || !num || idx >= num(base);
    return 1;
}
/* A module ID: letters, digits, '_' or '-', 1 to 32 of them. */
API int IsMIDValid(const char *mid)
{
    size_t n = mid ? strlen(mid) : 0;
    if (n == 0 || n > 32) return 0;
    for (size_t i = 0; i < n; i++) if (!isalnum((unsigned char)mid[i]) && mid[i] != '_' && mid[i] != '-') return 0;
    return 1;
}
API int PrefixSubStringOfDeviceID(const char *prefix) { (void)prefix; return 0; }
/* True when a channel prefix is refused (Module.ValidatePrefix's sense): not valid as a name start, or the excluded one. */
API int CheckPrefix(const char *prefix, const char *exclude)
{
    if (!prefix || !*prefix || !(isalpha((unsigned char)prefix[0]) || prefix[0] == '_')) return 1;
    for (const char *s = prefix; *s; s++) if (!isalnum((unsigned char)*s) && *s != '_') return 1;
    return exclude && strcasecmp(prefix, exclude) == 0;
}
API int DetermineClassicMode(const char *supportdir) { (void)supportdir; return 0; }
API int IsItemUsedByLockedFile(const char *item) { (void)item; return 0; }
API void CheckTablesCfgForModularSolution(void) {}
/* Unzips a solution archive into a new folder beside it; that folder's path comes back. */
API int ExtractSolution(const char *zip, char *sb, int len, unsigned flags)
{
    (void)flags;
    char path[2048], dir[2100];
    snprintf(path, sizeof path, "%s", zip ? zip : "");
    for (char *s = path; *s; s++) if (*s == '\\') *s = '/';
    if (access(path, R_OK) != 0) return 0;
    snprintf(dir, sizeof dir, "%s", path);
    char *dot = strrchr(dir, '.'); if (dot && !strchr(dot, '/')) *dot = 0; else strcat(dir, ".d");
    char *argv[] = {"unzip", "-o", "-q", path, "-d", dir, NULL};
    pid_t pid; int st = 0;
    if (posix_spawnp(&pid, "unzip", NULL, NULL, argv, environ) != 0 || waitpid(pid, &st, 0) < 0 || !WIFEXITED(st) || WEXITSTATUS(st)) return 0;
    if (sb && len > 0) snprintf(sb, len, "%s", dir);
    return 1;
}
/* No template archive for new solutions ships here. */
API int GetNewSolutionZip(char *sb, int len) { if (sb && len > 0) sb[0] = 0; return 0; }
/* BMS mapping files belong to the battery management hardware, which isn't here. */
API int BMSMappingExport(int circuit, const char *file) { (void)circuit; (void)file; return -1; }
API int BMSMappingImport(int circuit, const char *file, const char *supportdir) { (void)circuit; (void)file; (void)supportdir; return -1; }
API int CallTDAddinFunc(const char *dll, int silent, const char *drv, const char *cfg, const char *fn, int a0, int a1)
{ (void)dll; (void)silent; (void)drv; (void)cfg; (void)fn; (void)a0; (void)a1; return -1; }
/* The component dialog adds no columns (a BSTR out: a null string). */
API void AddScheduleComponent(const char *cols, void *view, void **added) { (void)cols; (void)view; if (added) *added = NULL; }
