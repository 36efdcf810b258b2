/* Stand-in for ini.dll (INIRead/INIWrite/INIRemove with the $SUPPORTDIR, $SYSTEMDIR, $DATADIR, $EXECUTEDIR
 * ... macros expanded) and for the kernel32 profile calls (GetPrivateProfileString/Int, WritePrivateProfile-
 * String), which the assemblies' *.config dllmaps send here because Mono maps kernel32.dll into itself.
 * A macro $NAME takes the environment variable NAME, else the key NAME of the root config file
 * ($ZENRELIA_INI, else Config.ini beside this library; also the file "\zenrelia.app\config.ini" the code names);
 * $EXECUTEDIR defaults to this library's folder, $SYSTEMDIR to the folder above it (as SolutionData's SystemDir).
 * Paths may use '\'; a file name is matched ignoring case. INI codes: 0 done, 2 buffer overflow, 7 no file. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))

static void libdir(char *out, size_t n)
{
    Dl_info info;
    out[0] = 0;
    if (dladdr((void *)libdir, &info) && info.dli_fname) {
        const char *sl = strrchr(info.dli_fname, '/');
        snprintf(out, n, "%.*s", sl ? (int)(sl - info.dli_fname) : 1, sl ? info.dli_fname : ".");
    }
}

/* The RDB stand-in beside this library, for channel values (libraries that include this file). */
static __attribute__((unused)) void *rdb_sym(const char *name)
{
    static void *lib;
    if (!lib) {
        char dir[1024], p[1100];
        libdir(dir, sizeof dir);
        snprintf(p, sizeof p, "%s/libremotedb.so", dir);
        lib = dlopen(p, RTLD_NOW);
    }
    return lib ? dlsym(lib, name) : NULL;
}

/* '\' to '/', then each missing part of the path looked up ignoring case. */
static void fixpath(const char *in, char *out, size_t n)
{
    char b[2048], res[2048] = "";
    snprintf(b, sizeof b, "%s", in ? in : "");
    for (char *p = b; *p; p++) if (*p == '\\') *p = '/';
    if (access(b, F_OK) == 0 || !*b) { snprintf(out, n, "%s", b); return; }
    char *save = NULL;
    if (b[0] == '/') strcpy(res, "/");
    for (char *part = strtok_r(b, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
        char cand[2048];
        snprintf(cand, sizeof cand, "%s%s%s", res, *res && res[strlen(res) - 1] != '/' ? "/" : "", part);
        if (access(cand, F_OK) != 0) {
            DIR *d = opendir(*res ? res : ".");
            for (struct dirent *e; d && (e = readdir(d));)
                if (!strcasecmp(e->d_name, part)) { snprintf(cand, sizeof cand, "%s%s%s", res, *res && res[strlen(res) - 1] != '/' ? "/" : "", e->d_name); break; }
            if (d) closedir(d);
        }
        snprintf(res, sizeof res, "%s", cand);
    }
    snprintf(out, n, "%s", res);
}

typedef struct { char **line; int n; } ini_t;

static int load(const char *path, ini_t *f)
{
    f->line = NULL; f->n = 0;
    FILE *fp = fopen(path, "r");
    if (!fp) return -1;
    char buf[8192];
    while (fgets(buf, sizeof buf, fp)) {
        buf[strcspn(buf, "\r\n")] = 0;
        f->line = realloc(f->line, sizeof(char *) * (f->n + 1));
        f->line[f->n++] = strdup(buf);
    }
    fclose(fp);
    return 0;
}
static void unload(ini_t *f) { for (int i = 0; i < f->n; i++) free(f->line[i]); free(f->line); }
static int save(const char *path, ini_t *f)
{
    FILE *fp = fopen(path, "w");
    if (!fp) return -1;
    for (int i = 0; i < f->n; i++) fprintf(fp, "%s\r\n", f->line[i]);
    return fclose(fp);
}

static const char *skipws(const char *s) { while (isspace((unsigned char)*s)) s++; return s; }
/* The section a line opens (copied to sec), or 0. */
static int is_section(const char *l, char *sec, size_t n)
{
    l = skipws(l);
    const char *e = strchr(l, ']');
    if (*l != '[' || !e) return 0;
    snprintf(sec, n, "%.*s", (int)(e - l - 1), l + 1);
    return 1;
}
/* Whether the line sets key; the value (trimmed) into val. */
static int key_of(const char *l, const char *key, const char **val)
{
    l = skipws(l);
    const char *eq = strchr(l, '=');
    if (!eq || *l == ';' || *l == '#') return 0;
    const char *ke = eq;
    while (ke > l && isspace((unsigned char)ke[-1])) ke--;
    if (key && ((size_t)(ke - l) != strlen(key) || strncasecmp(l, key, ke - l))) return 0;
    *val = skipws(eq + 1);
    return 1;
}
static int any_section(const char *s) { return !s || !*s || !strcasecmp(s, "na"); }

/* Index of the line holding key in section (any section for "na"), or -1; *end: where the section ends. */
static int find(ini_t *f, const char *section, const char *key, const char **val, int *end)
{
    char sec[512];
    int any = any_section(section), in = any;
    if (end) *end = any ? f->n : -1;
    for (int i = 0; i < f->n; i++) {
        if (is_section(f->line[i], sec, sizeof sec)) {
            if (any) continue;
            if (in && end) *end = i;
            in = !strcasecmp(sec, section);
            if (in && end) *end = f->n;
            continue;
        }
        if (in && key_of(f->line[i], key, val)) return i;
    }
    return -1;
}

static int write_key(const char *path, const char *section, const char *key, const char *value)
{
    ini_t f; const char *v; int end;
    load(path, &f);
    int i = key ? find(&f, section, key, &v, &end) : -1;
    char *nl = NULL;
    if (key && value && asprintf(&nl, "%s=%s", key, value) < 0) nl = NULL;
    if (!key) { /* drop the whole section */
        char sec[512]; int out = 0, drop = 0;
        for (int k = 0; k < f.n; k++) {
            if (is_section(f.line[k], sec, sizeof sec)) drop = !strcasecmp(sec, section ? section : "");
            if (drop) free(f.line[k]); else f.line[out++] = f.line[k];
        }
        f.n = out;
    } else if (i >= 0) {
        free(f.line[i]);
        if (nl) f.line[i] = nl;
        else { memmove(f.line + i, f.line + i + 1, sizeof(char *) * (f.n - i - 1)); f.n--; }
    } else if (nl) {
        f.line = realloc(f.line, sizeof(char *) * (f.n + 2));
        if (end < 0) { /* a new section at the end */
            if (asprintf(&f.line[f.n], "[%s]", section) < 0) return -1;
            end = ++f.n;
        }
        memmove(f.line + end + 1, f.line + end, sizeof(char *) * (f.n - end));
        f.line[end] = nl; f.n++;
    }
    int rc = save(path, &f);
    unload(&f);
    return rc;
}

static int read_key(const char *path, const char *section, const char *key, char *out, size_t n)
{
    ini_t f; const char *v;
    if (load(path, &f)) return -1;
    int i = find(&f, section, key, &v, NULL);
    if (i >= 0) snprintf(out, n, "%s", v);
    unload(&f);
    return i >= 0 ? 0 : 1;
}

static void root_ini(char *out, size_t n)
{
    const char *e = getenv("ZENRELIA_INI");
    char dir[1024], p[1100];
    if (e && *e) { fixpath(e, out, n); return; }
    libdir(dir, sizeof dir);
    snprintf(p, sizeof p, "%s/Config.ini", dir);
    fixpath(p, out, n);
}

static void macro_value(const char *name, char *out, size_t n)
{
    char root[2048];
    const char *e = getenv(name);
    out[0] = 0;
    if (e && *e) { snprintf(out, n, "%s", e); return; }
    root_ini(root, sizeof root);
    if (read_key(root, NULL, name, out, n) == 0 && *out) return;
    if (!strcasecmp(name, "EXECUTEDIR") || !strcasecmp(name, "SYSTEMDIR")) libdir(out, n);
    if (!strcasecmp(name, "SYSTEMDIR") && strrchr(out, '/')) *strrchr(out, '/') = 0;
}

/* Every $NAME (letters, digits, '_') with a value is replaced; others stay as written. */
static void expand(const char *in, char *out, size_t n)
{
    size_t o = 0;
    while (*in && o + 1 < n) {
        if (*in == '$' && (isalpha((unsigned char)in[1]) || in[1] == '_')) {
            char name[128], val[1024]; int k = 0;
            const char *p = in + 1;
            while ((isalnum((unsigned char)*p) || *p == '_') && k < 127) name[k++] = *p++;
            name[k] = 0;
            macro_value(name, val, sizeof val);
            if (*val) {
                size_t l = strlen(val);
                while (l && (val[l - 1] == '\\' || val[l - 1] == '/') && (*p == '\\' || *p == '/')) val[--l] = 0;
                o += snprintf(out + o, n - o, "%s", val);
                if (o >= n) o = n - 1;
                in = p;
                continue;
            }
        }
        out[o++] = *in++;
    }
    out[o] = 0;
}

/* No file, or the "\<name>.app\config.ini" the code names, is the root config file. */
static void ini_path(const char *file, char *out, size_t n)
{
    char e[2048];
    const char *app = file ? strcasestr(file, ".app\\config.ini") : NULL;
    if (!file || !*file || (app && file[0] == '\\' && !app[15] && !memchr(file + 1, '\\', app - file - 1))) { root_ini(out, n); return; }
    expand(file, e, sizeof e);
    fixpath(e, out, n);
}

API int INIRead(const char *section, const char *entry, const char *def, char *ret, int size, const char *file)
{
    char path[2048], val[8192], exp[8192];
    int rc = 0;
    snprintf(val, sizeof val, "%s", def ? def : "");
    if (entry && *entry) {
        ini_path(file, path, sizeof path);
        if (access(path, R_OK) != 0) rc = 7;
        else read_key(path, section, entry, val, sizeof val);
    }
    expand(val, exp, sizeof exp);
    if (!ret || size <= 0) return 2;
    snprintf(ret, size, "%s", exp);
    return rc ? rc : (int)strlen(exp) >= size ? 2 : 0;
}

API int INIWrite(const char *section, const char *key, const char *value, const char *file)
{
    char path[2048];
    if (!key || !*key) return 6;
    ini_path(file, path, sizeof path);
    return write_key(path, section, key, value ? value : "") ? 8 : 0;
}

API int INIRemove(const char *section, const char *entry, const char *unused, const char *file)
{
    (void)unused;
    char path[2048];
    ini_path(file, path, sizeof path);
    if (access(path, F_OK) != 0) return 7;
    return write_key(path, section, entry && *entry ? entry : NULL, NULL) ? 8 : 0;
}

/* ---- kernel32 profile API (no macros) ---- */
API unsigned GetPrivateProfileStringA(const char *app, const char *key, const char *def, char *buf, unsigned size, const char *file)
{
    char path[2048], val[8192];
    ini_t f;
    if (!buf || size == 0) return 0;
    fixpath(file, path, sizeof path);
    if (!app || !key) { /* the names of the sections, or of the keys of one section, each ended by a 0 */
        unsigned o = 0; char sec[512] = ""; int in = 0;
        if (load(path, &f) == 0) {
            for (int i = 0; i < f.n; i++) {
                const char *name = NULL, *v; char kn[512];
                if (is_section(f.line[i], sec, sizeof sec)) { in = app && !strcasecmp(sec, app); if (!app) name = sec; }
                else if (app && in && key_of(f.line[i], NULL, &v)) {
                    const char *l = skipws(f.line[i]), *eq = strchr(l, '=');
                    while (eq > l && isspace((unsigned char)eq[-1])) eq--;
                    snprintf(kn, sizeof kn, "%.*s", (int)(eq - l), l); name = kn;
                }
                if (name && o + strlen(name) + 2 <= size) { strcpy(buf + o, name); o += strlen(name) + 1; }
            }
            unload(&f);
        }
        buf[o] = 0;
        if (size > 1 && o == 0) buf[1] = 0;
        return o;
    }
    if (read_key(path, app, key, val, sizeof val) != 0) snprintf(val, sizeof val, "%s", def ? def : "");
    size_t l = strlen(val);
    if (l >= 2 && (val[0] == '"' || val[0] == '\'') && val[l - 1] == val[0]) { memmove(val, val + 1, l - 2); val[l - 2] = 0; }
    snprintf(buf, size, "%s", val);
    return (unsigned)strlen(buf);
}

API unsigned GetPrivateProfileIntA(const char *app, const char *key, int def, const char *file)
{
    char val[64];
    if (!GetPrivateProfileStringA(app, key, "", val, sizeof val, file) || !*val) return (unsigned)def;
    return (unsigned)strtol(val, NULL, 0);
}

API int WritePrivateProfileStringA(const char *app, const char *key, const char *value, const char *file)
{
    char path[2048];
    if (!app || !file) return 0;
    fixpath(file, path, sizeof path);
    return write_key(path, app, key, value) == 0;
}

/* The UTF-16 form that a CharSet.Unicode declaration calls. */
static char *from16(const uint16_t *s)
{
    if (!s) return NULL;
    size_t n = 0; while (s[n]) n++;
    char *o = malloc(n * 3 + 1), *p = o;
    for (size_t i = 0; i < n; i++) {
        unsigned c = s[i];
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = (char)(0xC0 | c >> 6); *p++ = (char)(0x80 | (c & 63)); }
        else { *p++ = (char)(0xE0 | c >> 12); *p++ = (char)(0x80 | ((c >> 6) & 63)); *p++ = (char)(0x80 | (c & 63)); }
    }
    *p = 0;
    return o;
}
API unsigned GetPrivateProfileStringW(const uint16_t *app, const uint16_t *key, const uint16_t *def, uint16_t *buf, unsigned size, const uint16_t *file)
{
    char *a = from16(app), *k = from16(key), *d = from16(def), *f = from16(file), *out = malloc(size * 3 + 4);
    unsigned n = GetPrivateProfileStringA(a, k, d, out, size * 3 + 4, f), o = 0;
    for (unsigned i = 0; i < n && o + 1 < size;) { /* UTF-8 back to UTF-16 */
        unsigned char c = (unsigned char)out[i];
        unsigned v = c < 0x80 ? (i += 1, c) : c < 0xE0 ? (i += 2, (c & 31u) << 6 | (out[i - 1] & 63)) : (i += 3, (c & 15u) << 12 | (out[i - 2] & 63) << 6 | (out[i - 1] & 63));
        buf[o++] = (uint16_t)v;
    }
    if (buf && size > 0) buf[o] = 0;
    free(a); free(k); free(d); free(f); free(out);
    return o;
}
