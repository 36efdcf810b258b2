/* Stand-in for remotedb.dll / remotedba.dll, the RDB real-time channel database client, and its global
 * circular buffers (GBM). The real server can't be had; this keeps the channel table of the machine in one
 * file, $RDB_DIR/rdb.db (default <temp>/rdb), mapped shared by every process that connects, so a value one
 * process writes is the value every other process reads. Channels come from a plain text definition file
 * (RDB_CHANNELS, else rdb_channels.txt beside this library) loaded at connect; see channels.txt here.
 * Return codes as the callers test them: 0 done, -1 not found / failed. */
#define _GNU_SOURCE
#include <ctype.h>
#include <stddef.h>
#include <dirent.h>
#include <dlfcn.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

#ifndef DACSYSTEM
#define DACSYSTEM 0
#endif
#define API __attribute__((visibility("default")))
#define MAXCH 8192
#define MAXFILES 32
#define NAMELEN 64
#define STRLEN 256
#define VSLEN 4096
#define NNUM 40
#define NSTR 8
#define MAXGBM 10
#define GBM_MAXBYTES (64 << 20)

enum { NO_TYPE, INT16_TYPE, INT_TYPE, STRING_TYPE, FLOAT_TYPE, DOUBLE_TYPE };
enum { K_NAME, K_TYPE, K_VAL, K_NUM, K_STR, K_SVAL };

typedef struct {
    char name[NAMELEN];
    short type, used, file, listed; /* listed: 0 for the hidden elements X[1].. of an array */
    int nelem, lsmax;
    double val, num[NNUM];
    char str[NSTR][STRLEN];
    char sval[VSLEN];
} chan_t;

typedef struct {
    char magic[8];
    int layout, nch, nconn, nfiles;
    char files[MAXFILES][STRLEN];
    chan_t ch[MAXCH];
} db_t;

typedef struct { const char *name; short type, kind, idx; } field_t;

/* The fields of every channel; "String Value" only on string types, the value fields only on the others. */
static const field_t FIELDS[] = {
    {"Channel Name", STRING_TYPE, K_NAME, 0}, {"Channel Type", INT16_TYPE, K_TYPE, 0},
    {"Alias", STRING_TYPE, K_STR, 0}, {"Customer Name", STRING_TYPE, K_STR, 1},
    {"Module Name", STRING_TYPE, K_STR, 2}, {"Description", STRING_TYPE, K_STR, 3},
    {"Units Label", STRING_TYPE, K_STR, 4}, {"Device Options", STRING_TYPE, K_STR, 5},
    {"Nominal Value", STRING_TYPE, K_STR, 6}, {"Nominal Channel", STRING_TYPE, K_STR, 7},
    {"String Value", STRING_TYPE, K_SVAL, 0},
    {"dEU", DOUBLE_TYPE, K_VAL, 0}, {"EU", FLOAT_TYPE, K_VAL, 0}, {"Pending dEU", DOUBLE_TYPE, K_VAL, 1},
    {"Pending EU", FLOAT_TYPE, K_VAL, 1}, {"Kernel to Exec", FLOAT_TYPE, K_VAL, 0},
    {"Decimal Point", FLOAT_TYPE, K_NUM, 0}, {"Read Only", FLOAT_TYPE, K_NUM, 1},
    {"Flags", INT16_TYPE, K_NUM, 2}, {"Low EU", FLOAT_TYPE, K_NUM, 3}, {"High EU", FLOAT_TYPE, K_NUM, 4},
    {"Has Limits", FLOAT_TYPE, K_NUM, 5}, {"Limits Active", FLOAT_TYPE, K_NUM, 6},
    {"Low Limit", FLOAT_TYPE, K_NUM, 7}, {"High Limit", FLOAT_TYPE, K_NUM, 8},
    {"Low Warning", FLOAT_TYPE, K_NUM, 9}, {"High Warning", FLOAT_TYPE, K_NUM, 10},
    {"Low Rail", FLOAT_TYPE, K_NUM, 11}, {"High Rail", FLOAT_TYPE, K_NUM, 12},
    {"Low Limit Ignore Time", FLOAT_TYPE, K_NUM, 13}, {"High Limit Ignore Time", FLOAT_TYPE, K_NUM, 14},
    {"Data Quality Active", FLOAT_TYPE, K_NUM, 15}, {"Data Quality Status", INT16_TYPE, K_NUM, 16},
    {"Data Quality Type", INT16_TYPE, K_NUM, 17}, {"User Defined1", FLOAT_TYPE, K_NUM, 18},
    {"User Defined2", FLOAT_TYPE, K_NUM, 19}, {"Channel Inactive", FLOAT_TYPE, K_NUM, 20},
    {"Hardware Configuration", FLOAT_TYPE, K_NUM, 21}, {"Maximum Elements", INT16_TYPE, K_NUM, 22},
    {"Channel DB File Index", INT16_TYPE, K_NUM, 23}, {"Scan Rate", FLOAT_TYPE, K_NUM, 24},
    {"Physical Channel", FLOAT_TYPE, K_NUM, 25},
};
#define NFIELDS ((int)(sizeof FIELDS / sizeof FIELDS[0]))
#define F_MAXELEM 38

/* Channel types, numbered from 0 as the suite's enums number them (043 ChannelTypeEnum, 062 RDBChannelType);
 * the string types carry "String Value", the array types elements. */
static const char *TYPES[] = {"Temperature", "Analog Input", "Analog Output", "Frequency", "Period",
    "Digital Input", "Digital Output", "Virtual Input", "Virtual Output", "Virtual Timer", "Tachometer",
    "Virtual String", "Totalize", "Array", "Virtual Output Array", "Virtual String Array", "Calculated", "System"};
#define NTYPES ((int)(sizeof TYPES / sizeof TYPES[0]))
static int is_string_type(int t) { return t == 11 || t == 15; }

static db_t *db;
static int dbfd = -1;
static char dbdir[1024]; /* the RDB_DIR the process is attached to */

static const char *rdb_dir(char *buf, size_t n)
{
    const char *d = getenv("RDB_DIR");
    if (d && *d) snprintf(buf, n, "%s", d);
    else snprintf(buf, n, "%s/rdb", getenv("TMPDIR") && *getenv("TMPDIR") ? getenv("TMPDIR") : "/tmp");
    return buf;
}

static void lock(void) { flock(dbfd, LOCK_EX); }
static void unlock(void) { flock(dbfd, LOCK_UN); }

static int attach(void)
{
    char dir[1024], path[1100];
    if (db) return 0;
    rdb_dir(dir, sizeof dir);
    snprintf(dbdir, sizeof dbdir, "%s", dir);
    mkdir(dir, 0777);
    snprintf(path, sizeof path, "%s/rdb.db", dir);
    int fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0) return -1;
    flock(fd, LOCK_EX);
    struct stat st;
    fstat(fd, &st);
    if (st.st_size < (off_t)sizeof(db_t) && ftruncate(fd, sizeof(db_t)) != 0) { close(fd); return -1; }
    void *p = mmap(NULL, sizeof(db_t), PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
    if (p == MAP_FAILED) { close(fd); return -1; }
    db = p;
    dbfd = fd;
    if (memcmp(db->magic, "RDBSTND2", 8) != 0 || db->layout != (int)sizeof(db_t)) { /* new, or made by another build */
        memset(db, 0, offsetof(db_t, ch)); memcpy(db->magic, "RDBSTND2", 8); db->layout = (int)sizeof(db_t);
    }
    flock(fd, LOCK_UN);
    return 0;
}
#define ATTACH(fail) do { if (attach()) return fail; } while (0)

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static int find_chan(const char *name)
{
    if (!name || !*name) return -1;
    for (int i = 0; i < db->nch; i++) if (db->ch[i].used && !strcasecmp(db->ch[i].name, name)) return i;
    size_t n = strlen(name); /* X[0] is the array channel X itself */
    if (n > 3 && !strcmp(name + n - 3, "[0]")) {
        char b[NAMELEN]; snprintf(b, sizeof b, "%.*s", (int)(n - 3), name);
        return find_chan(b);
    }
    for (int k = 0; k < 2; k++) /* then by alias, then by customer name */
        for (int i = 0; i < db->nch; i++) if (db->ch[i].used && db->ch[i].str[k][0] && !strcasecmp(db->ch[i].str[k], name)) return i;
    return -1;
}

static int find_field(const char *name)
{
    if (!name) return -1;
    for (int i = 0; i < NFIELDS; i++) if (!strcasecmp(FIELDS[i].name, name)) return i;
    return -1;
}

static int has_field(const chan_t *c, int f)
{
    if (FIELDS[f].kind == K_SVAL) return is_string_type(c->type);
    if (FIELDS[f].kind == K_VAL) return !is_string_type(c->type);
    return 1;
}

static int field_size(const chan_t *c, int f)
{
    switch (FIELDS[f].type) {
    case INT16_TYPE: return 2; case INT_TYPE: case FLOAT_TYPE: return 4; case DOUBLE_TYPE: return 8;
    }
    if (FIELDS[f].kind == K_NAME) return NAMELEN;
    if (FIELDS[f].kind == K_SVAL) return c->lsmax > 0 ? c->lsmax : STRLEN;
    return STRLEN;
}

/* handle = (channel + 1) * 128 + field: always positive */
static chan_t *from_handle(int h, int *f)
{
    ATTACH(NULL);
    int ci = h / 128 - 1; *f = h % 128;
    if (h < 128 || ci >= db->nch || *f >= NFIELDS || !db->ch[ci].used) return NULL;
    return &db->ch[ci];
}

static char *str_of(chan_t *c, int f)
{
    switch (FIELDS[f].kind) {
    case K_NAME: return c->name; case K_STR: return c->str[FIELDS[f].idx]; case K_SVAL: return c->sval;
    }
    return NULL;
}

static double num_get(chan_t *c, int f)
{
    switch (FIELDS[f].kind) {
    case K_TYPE: return c->type; case K_NUM: return c->num[FIELDS[f].idx];
    case K_VAL: return FIELDS[f].idx ? 1e30 : c->val; /* a pending write is taken in at once: none is left (RMISS) */
    }
    char *s = str_of(c, f);
    return s ? atof(s) : 0;
}

static int num_set(chan_t *c, int f, double v)
{
    switch (FIELDS[f].kind) {
    case K_VAL: c->val = v; return 0;
    case K_NUM: c->num[FIELDS[f].idx] = v; return 0;
    case K_STR: case K_SVAL: snprintf(str_of(c, f), FIELDS[f].kind == K_SVAL ? VSLEN : STRLEN, "%.15g", v); return 0;
    }
    return -1; /* name and type are set through add/rename */
}

static int set_str(chan_t *c, int f, const char *s, int len)
{
    char *d = str_of(c, f);
    if (!d || FIELDS[f].kind == K_NAME) return d ? -1 : num_set(c, f, atof(s));
    int cap = (FIELDS[f].kind == K_SVAL ? VSLEN : STRLEN) - 1, n = (int)strnlen(s, len > 0 ? len : cap);
    if (n > cap) n = cap;
    lock(); memcpy(d, s, n); d[n] = 0; unlock();
    return 0;
}

/* Raw value of a numeric field as the caller's width: same width as the field copies the field's own
 * type, otherwise 2 bytes are a short, 4 a float, 8 a double. */
static void put_num(void *out, int len, double v, int ftype)
{
    if (len >= 8) { *(double *)out = v; return; }
    if (len >= 4) { if (ftype == INT_TYPE) *(int32_t *)out = (int32_t)v; else *(float *)out = (float)v; return; }
    if (len >= 2) *(int16_t *)out = (int16_t)v;
}
static double get_num(const void *in, int len, int ftype)
{
    if (len >= 8) return *(const double *)in;
    if (len >= 4) return ftype == INT_TYPE ? *(const int32_t *)in : *(const float *)in;
    if (len >= 2) return *(const int16_t *)in;
    return 0;
}

static int add_channel(const char *name, int type, int file)
{
    if (!name || !*name || strlen(name) >= NAMELEN || type < 0 || type >= NTYPES) return -1;
    if (find_chan(name) >= 0) return -1;
    int i = 0;
    while (i < db->nch && db->ch[i].used) i++;
    if (i >= MAXCH) return -1;
    if (i == db->nch) db->nch++;
    chan_t *c = &db->ch[i];
    memset(c, 0, sizeof *c);
    snprintf(c->name, NAMELEN, "%s", name);
    c->type = type; c->used = 1; c->listed = 1; c->file = file;
    c->num[FIELDS[F_MAXELEM].idx] = 0;
    c->num[FIELDS[F_MAXELEM + 1].idx] = file;
    return i;
}

static void set_elements(int ci, int n)
{
    chan_t *c = &db->ch[ci];
    char nm[NAMELEN + 16];
    c->nelem = n;
    c->num[FIELDS[F_MAXELEM].idx] = n;
    for (int k = 1; k < n; k++) {
        snprintf(nm, sizeof nm, "%s[%d]", c->name, k);
        int e = add_channel(nm, db->ch[ci].type, db->ch[ci].file);
        if (e < 0) continue;
        chan_t *el = &db->ch[e]; /* the array's fields but Alias, Customer Name, Maximum Elements */
        c = &db->ch[ci]; el->listed = 0; el->lsmax = c->lsmax;
        memcpy(el->num, c->num, sizeof c->num); el->num[FIELDS[F_MAXELEM].idx] = 0;
        memcpy(el->str[2], c->str[2], sizeof c->str - 2 * STRLEN);
    }
}

static int type_num(const char *t)
{
    for (int i = 0; i < NTYPES; i++) if (t && !strcasecmp(TYPES[i], t)) return i;
    return -1;
}

/* One channel a line: Name, Type[, Field=Value]...; '#' starts a comment. "Maximum Elements=N" makes an
 * array of N elements (each with the array's fields but Alias and Customer Name), "Long String=N" a long
 * string channel of N characters. */
static void load_file(const char *path)
{
    FILE *fp = fopen(path, "r");
    if (!fp) return;
    int fi = 0;
    while (fi < db->nfiles && strcmp(db->files[fi], path)) fi++;
    if (fi == db->nfiles && fi < MAXFILES) snprintf(db->files[db->nfiles++], STRLEN, "%s", path);
    char line[4096];
    while (fgets(line, sizeof line, fp)) {
        char *s = trim(line), *save = NULL;
        if (!*s || *s == '#' || *s == ';') continue;
        char *name = strtok_r(s, ",", &save), *type = strtok_r(NULL, ",", &save);
        if (!name || !type) continue;
        name = trim(name);
        int ci = add_channel(name, type_num(trim(type)), fi);
        if (ci < 0) continue; /* already there: keeps its live values */
        int nelem = 0; /* the elements are made after the array's other fields */
        for (char *kv; (kv = strtok_r(NULL, ",", &save));) {
            char *eq = strchr(kv, '=');
            if (!eq) continue;
            *eq = 0;
            char *k = trim(kv), *v = trim(eq + 1);
            int f = find_field(k);
            if (!strcasecmp(k, "Long String")) { db->ch[ci].lsmax = atoi(v) < VSLEN ? atoi(v) : VSLEN - 1; continue; }
            if (f == F_MAXELEM) { nelem = atoi(v); continue; }
            if (f < 0) continue;
            if (FIELDS[f].kind == K_STR || FIELDS[f].kind == K_SVAL) snprintf(str_of(&db->ch[ci], f), FIELDS[f].kind == K_SVAL ? VSLEN : STRLEN, "%s", v);
            else num_set(&db->ch[ci], f, atof(v));
        }
        if (nelem) set_elements(ci, nelem);
    }
    fclose(fp);
}

static void load_definitions(void)
{
    const char *env = getenv("RDB_CHANNELS");
    lock();
    if (env && *env) {
        char *list = strdup(env), *save = NULL;
        for (char *p = strtok_r(list, ":", &save); p; p = strtok_r(NULL, ":", &save)) load_file(p);
        free(list);
    } else {
        Dl_info info;
        if (dladdr((void *)load_definitions, &info) && info.dli_fname) {
            char path[1100]; const char *sl = strrchr(info.dli_fname, '/');
            snprintf(path, sizeof path, "%.*srdb_channels.txt", sl ? (int)(sl - info.dli_fname + 1) : 0, info.dli_fname);
            load_file(path);
        }
    }
    unlock();
}

/* ---- connection ---- */
API short RDBConnect(const char *machine)
{
    char dir[1024];
    (void)machine;
    /* a connect after RDB_DIR changed joins the database named now */
    if (db && strcmp(rdb_dir(dir, sizeof dir), dbdir)) { munmap(db, sizeof(db_t)); close(dbfd); db = NULL; }
    ATTACH(-1); load_definitions(); lock(); db->nconn++; unlock(); return 0; }
API short RDBConnectEx(const char *machine) { return RDBConnect(machine); }
API short RDBDisconnect(void) { if (!db) return -1; lock(); if (db->nconn > 0) db->nconn--; unlock(); return 0; }
API short RDBWaitForSharedMemory(int timeout) { (void)timeout; return attach() ? -1 : 0; }
API short RDBKill(int mode) { (void)mode; return 0; }
API short RDBSetRemote(int on) { (void)on; return 0; }
API short RDBGetNumConnections(void) { ATTACH(0); return (short)db->nconn; }
API short GetDACSystem(void) { return DACSYSTEM; }
API void CreatePilotFiles(void) {}
API void RDBResetCreateDBErrorNotified(void) {}
/* The data engine's alias and customer-name tables: the files the root config names (ActiveAliasFiles, ActiveCustomerFiles:
 * names without extension, in $SUPPORTDIR\DB\Alias as .als and $SUPPORTDIR\DB\Customer as .aka; a line "channel<TAB>module
 * <TAB>name[<TAB>description]") give their names to the channels' Alias and Customer Name fields. The root config and the
 * macros are read through the INI stand-in beside this library. */
API void RDBUpdateAliasFields(void)
{
    static const char *entry[2] = {"ActiveAliasFiles", "ActiveCustomerFiles"}, *dir[2] = {"$SUPPORTDIR\\DB\\Alias\\", "$SUPPORTDIR\\DB\\Customer\\"}, *ext[2] = {".als", ".aka"};
    int (*ini)(const char *, const char *, const char *, char *, int, const char *) = NULL;
    Dl_info info;
    char lib[1100], list[4096], name[1100], path[2048], line[1024];
    if (attach() || !dladdr((void *)RDBUpdateAliasFields, &info) || !info.dli_fname) return;
    const char *sl = strrchr(info.dli_fname, '/');
    snprintf(lib, sizeof lib, "%.*slibini.so", sl ? (int)(sl - info.dli_fname + 1) : 0, info.dli_fname);
    static void *h;
    if (!h) h = dlopen(lib, RTLD_NOW);
    if (!h || !(ini = (int (*)(const char *, const char *, const char *, char *, int, const char *))dlsym(h, "INIRead"))) return;
    for (int k = 0; k < 2; k++) {
        ini("", entry[k], "", list, sizeof list, NULL);
        char *save = NULL;
        for (char *n = strtok_r(list, ",", &save); n; n = strtok_r(NULL, ",", &save)) {
            snprintf(name, sizeof name, "%s%s%s", dir[k], trim(n), ext[k]);
            ini(NULL, "", name, path, sizeof path, NULL);
            for (char *p = path; *p; p++) if (*p == '\\') *p = '/';
            FILE *fp = fopen(path, "r");
            while (fp && fgets(line, sizeof line, fp)) {
                char *rest = line, *ch = strsep(&rest, "\t"), *nm = (strsep(&rest, "\t"), strsep(&rest, "\t\r\n"));
                int ci = find_chan(ch);
                if (ci >= 0 && nm) set_str(&db->ch[ci], find_field(k ? "Customer Name" : "Alias"), nm, 0);
            }
            if (fp) fclose(fp);
        }
    }
}
API void RDBCloseRdbServerLog(void) {}
API int RDBGetMaxStrLength(void) { return STRLEN; }
/* Procedures run in the test interpreter, which this stand-in doesn't have: none is running. */
API int IsProcedureRunning(const char *name) { (void)name; return 0; }
API int GetProcedureStatus(const char *name) { (void)name; return 0; }
API int IsLinkChannel(const char *name) { (void)name; return 0; }

/* ---- channels and types ---- */
API int RDBGetNumChannels(void)
{
    ATTACH(0);
    int n = 0;
    for (int i = 0; i < db->nch; i++) n += db->ch[i].used && db->ch[i].listed;
    return n;
}
API int RDBGetNumArrayFields(const char *name) { ATTACH(0); int i = find_chan(name); return i < 0 ? 0 : db->ch[i].nelem; }
API short RDBGetChanTypeNum(const char *t) { return (short)type_num(t); }
/* Returned text is malloc'ed: a caller declaring a string return frees it. */
API char *RDBGetChanType(int t) { return strdup(t >= 0 && t < NTYPES ? TYPES[t] : ""); }
API short RDBAddChannelByType(const char *name, const char *type)
{
    ATTACH(-1);
    int t = type_num(type);
    lock(); int ci = add_channel(name, t, -1); unlock();
    return ci < 0 ? -1 : 0;
}
API short RDBAddChannel(const char *name) { return RDBAddChannelByType(name, "Virtual Output"); }
API short RDBRemoveChannel(const char *name)
{
    ATTACH(-1);
    lock();
    int ci = find_chan(name), n = ci < 0 ? 0 : db->ch[ci].nelem;
    char nm[NAMELEN + 16];
    for (int k = 1; k < n; k++) { snprintf(nm, sizeof nm, "%s[%d]", db->ch[ci].name, k); int e = find_chan(nm); if (e >= 0) db->ch[e].used = 0; }
    if (ci >= 0) db->ch[ci].used = 0;
    unlock();
    return ci < 0 ? -1 : 0;
}
API short RDBRenameChannel(const char *oldname, const char *newname)
{
    ATTACH(-1);
    if (!newname || !*newname || strlen(newname) >= NAMELEN || find_chan(newname) >= 0) return -1;
    lock(); int ci = find_chan(oldname);
    if (ci >= 0) snprintf(db->ch[ci].name, NAMELEN, "%s", newname);
    unlock();
    return ci < 0 ? -1 : 0;
}
API short RDBUpdateChannelTypeCount(int type, int offset) { (void)type; (void)offset; return 0; }
API short RDBGetFieldType(const char *field, short *type)
{
    int f = find_field(field);
    if (f < 0) return -1;
    *type = FIELDS[f].type;
    return 0;
}

static short list_fields(int type, char *out, int *len, int *count, int max, char delim)
{
    if (type < 0 || type >= NTYPES || !out) return -1;
    chan_t probe; probe.type = type; probe.lsmax = 0;
    int pos = 0, n = 0;
    out[0] = 0;
    for (int f = 0; f < NFIELDS; f++) {
        if (!has_field(&probe, f)) continue;
        int l = (int)strlen(FIELDS[f].name);
        if (pos + l + 2 > max) return -1;
        if (n++) out[pos++] = delim;
        memcpy(out + pos, FIELDS[f].name, l + 1); pos += l;
    }
    *len = pos; *count = n;
    return 0;
}
API short RDBListFields(int type, char *out, short *len, short *count, short max, char delim)
{
    int l = 0, c = 0; short rc = list_fields(type, out, &l, &c, (unsigned short)max, delim);
    if (len) *len = (short)l;
    if (count) *count = (short)c;
    return rc;
}

/* The value of one field for every listed channel, joined by delim. */
static short list_strings(const char *field, char *out, int *len, int *count, int max, char delim)
{
    ATTACH(-1);
    int f = find_field(field), pos = 0, n = 0;
    if (f < 0 || !out || max <= 0) return -1;
    out[0] = 0;
    char num[64];
    for (int i = 0; i < db->nch; i++) {
        chan_t *c = &db->ch[i];
        if (!c->used || !c->listed) continue;
        const char *s = str_of(c, f);
        if (!s) { snprintf(num, sizeof num, "%g", num_get(c, f)); s = num; }
        int l = (int)strlen(s);
        if (pos + l + 2 > max) return -1;
        if (n++) out[pos++] = delim;
        memcpy(out + pos, s, l + 1); pos += l;
    }
    if (len) *len = pos;
    if (count) *count = n;
    return 0;
}
API short RDBListStrings(const char *field, char *out, short *len, short *count, int max, char delim)
{
    int l = 0, c = 0; short rc = list_strings(field, out, &l, &c, (unsigned short)max, delim);
    if (len) *len = (short)l;
    if (count) *count = (short)c;
    return rc;
}
API short RDBListStrings32(const char *field, char *out, int *len, int *count, int max, char delim) { return list_strings(field, out, len, count, max, delim); }

API short RDBGetModuleName(const char *chan, char *out, int len)
{
    ATTACH(-1);
    int ci = find_chan(chan);
    if (ci < 0 || !out || len <= 0) return -1;
    snprintf(out, len, "%s", db->ch[ci].str[2]);
    return 0;
}
/* The definition file a channel came from ("" for one added at run time). */
API short RDBGetDBFile(const char *chan, char *out, short *lenread, short len)
{
    ATTACH(-1);
    int ci = find_chan(chan);
    if (ci < 0 || !out) return -1;
    int fi = db->ch[ci].file;
    snprintf(out, (unsigned short)len, "%s", fi >= 0 && fi < db->nfiles ? db->files[fi] : "");
    if (lenread) *lenread = (short)strlen(out);
    return 0;
}
API short RDBGetDBFileByIndex(int index, char *out, short *lenread, short len)
{
    ATTACH(-1);
    if (index < 0 || index >= db->nfiles || !out) return -1;
    snprintf(out, (unsigned short)len, "%s", db->files[index]);
    if (lenread) *lenread = (short)strlen(out);
    return 0;
}

/* ---- handles ---- */
API short RDBGetHandleEx(const char *chan, const char *field, short *type, short *flen, int *handle)
{
    ATTACH(-1);
    int ci = find_chan(chan), f = find_field(field);
    if (ci < 0 || f < 0 || !has_field(&db->ch[ci], f)) return -1;
    if (type) *type = FIELDS[f].type;
    if (flen) *flen = (short)field_size(&db->ch[ci], f);
    if (handle) *handle = (ci + 1) * 128 + f;
    return 0;
}
API short RDBGetHandle(const char *chan, const char *field, short *type, int *handle) { return RDBGetHandleEx(chan, field, type, NULL, handle); }

/* Pointer to a field of the channel at a listing index; numbers are given in a per-thread scratch value. */
API void *RDBGetChanField(int index, const char *field, int *ftype, int *fsize)
{
    static __thread double scratch;
    ATTACH(NULL);
    int f = find_field(field), n = -1;
    for (int i = 0; i < db->nch && f >= 0; i++) {
        chan_t *c = &db->ch[i];
        if (!c->used || !c->listed || ++n != index) continue;
        if (!has_field(c, f)) break;
        if (ftype) *ftype = FIELDS[f].type;
        if (fsize) *fsize = field_size(c, f);
        char *s = str_of(c, f);
        if (s) return s;
        put_num(&scratch, field_size(c, f), num_get(c, f), FIELDS[f].type);
        return &scratch;
    }
    return NULL;
}

/* ---- read / write ---- */
API short RDBRead(int h, void *buf, short *retlen, short len)
{
    int f; chan_t *c = from_handle(h, &f);
    if (!c || !buf) return -1;
    char *s = str_of(c, f);
    if (s) {
        int cap = (unsigned short)len;
        if (cap <= 0) return -1;
        int n = (int)strnlen(s, cap - 1);
        memcpy(buf, s, n); ((char *)buf)[n] = 0;
        if (retlen) *retlen = (short)n;
        return 0;
    }
    int sz = field_size(c, f), want = len == sz ? sz : len;
    put_num(buf, want, num_get(c, f), FIELDS[f].type);
    if (retlen) *retlen = (short)(want >= 8 ? 8 : want >= 4 ? 4 : 2);
    return 0;
}
API short RDBWrite(int h, const void *val, short len)
{
    int f; chan_t *c = from_handle(h, &f);
    if (!c || !val) return -1;
    if (str_of(c, f)) return set_str(c, f, val, (unsigned short)len);
    int sz = field_size(c, f);
    lock(); int rc = num_set(c, f, get_num(val, len == sz ? sz : len, FIELDS[f].type)); unlock();
    return (short)rc;
}
API short RDBWriteString(int h, const char *s) { return RDBWrite(h, s, 0); }
API short RDBReadDouble(int h, double *v)
{
    int f; chan_t *c = from_handle(h, &f);
    if (!c || !v) return -1;
    *v = num_get(c, f);
    return 0;
}
API short RDBWriteDouble(int h, const double *v)
{
    int f; chan_t *c = from_handle(h, &f);
    if (!c || !v) return -1;
    lock(); int rc = num_set(c, f, *v); unlock();
    return (short)rc;
}
API short RDBReadDoubleMany(const int *h, int n, double *out, int *nret)
{
    int k = 0, rc = 0;
    for (; h && out && k < n; k++) if (RDBReadDouble(h[k], &out[k])) { out[k] = 1e30; rc = -1; }
    if (nret) *nret = k;
    return (short)rc;
}
API short RDBWriteDoubleMany(const int *h, const double *v, int n, int *nwritten)
{
    int w = 0;
    for (int k = 0; h && v && k < n; k++) w += RDBWriteDouble(h[k], &v[k]) == 0;
    if (nwritten) *nwritten = w;
    return w == n ? 0 : -1;
}
/* Values of several handles into a 4-byte array: ints for INT fields, floats for the others. */
API short RDBReadMany(const int *h, int n, void *out, short *lenret, short outlen)
{
    int k = 0, max = (unsigned short)outlen; /* the callers pass 256 for up to that many values */
    for (; h && out && k < n && (max == 0 || k < max); k++) {
        int f; chan_t *c = from_handle(h[k], &f);
        double v = c ? num_get(c, f) : 1e30;
        put_num((char *)out + 4 * k, 4, v, c ? FIELDS[f].type : FLOAT_TYPE);
    }
    if (lenret) *lenret = (short)k;
    return k == n ? 0 : -1;
}
API short RDBReadMany64(const uint64_t *h, long n, double *out, long *lenret, long outlen)
{
    long k = 0;
    for (; h && out && k < n && k < outlen; k++) if (RDBReadDouble((int)(h[k] & 0xffffffff), &out[k])) out[k] = 1e30;
    if (lenret) *lenret = k;
    return k == n ? 0 : -1;
}
API int RDBGetLongStringMaxLen(const char *chan) { ATTACH(0); int ci = find_chan(chan); return ci < 0 ? 0 : db->ch[ci].lsmax; }
API int RDBReadLongString(int h, char *out, int len, int maxlen, int elemlen)
{
    (void)maxlen; (void)elemlen;
    short r; return RDBRead(h, out, &r, (short)(len > 32767 ? 32767 : len));
}
API short RDBWriteLongString(int h, const char *s, int maxlen, int elemlen) { (void)elemlen; return RDBWrite(h, s, (short)(maxlen > 0 && maxlen < 32767 ? maxlen : 0)); }
/* A structure the test interpreter publishes, kept as the file $RDB_DIR/<id>.struct; zeros when absent. */
API short RDBReadStruct(const char *id, int len, void *buf)
{
    char dir[1024], path[1300];
    if (!buf || len <= 0) return -1;
    memset(buf, 0, len);
    snprintf(path, sizeof path, "%s/%s.struct", rdb_dir(dir, sizeof dir), id ? id : "");
    FILE *fp = fopen(path, "rb");
    if (!fp) return -1;
    size_t n = fread(buf, 1, len, fp);
    fclose(fp);
    return n > 0 ? 0 : -1;
}

/* ---- channel names ---- */
API int RDBIsCharValidForChanName(char c, int idx)
{
    return isalpha((unsigned char)c) || c == '_' || (idx > 0 && (isdigit((unsigned char)c) || c == '.'));
}
/* 0 valid, 1 empty, 4 too long, 5 bad first character, 6 illegal character (options 4: no duplicate check) */
API int RDBIsValidChanNameEx(const char *name, int options, char *msg, int msglen)
{
    int rc = 0;
    if (!name || !*name) rc = 1;
    else if (strlen(name) >= NAMELEN) rc = 4;
    else if (!RDBIsCharValidForChanName(name[0], 0)) rc = 5;
    else for (int i = 1; name[i]; i++) if (!RDBIsCharValidForChanName(name[i], i)) { rc = 6; break; }
    if (!rc && !(options & 4) && attach() == 0 && find_chan(name) >= 0) rc = 2;
    static const char *texts[] = {"", "Name is empty", "Name already exists", "", "Name is too long",
        "Name must start with a letter or '_'", "Name holds characters other than letters, digits, '_' or '.'"};
    if (msg && msglen > 0) snprintf(msg, msglen, "%s", texts[rc]);
    return rc;
}

/* ---- CAS signal helpers (rdb-casworx.dll) ---- */
/* Disables or enables a signal through its "Channel Inactive" field. */
API int RDBCASSignalEnable(const char *name, int enable)
{
    short t; int h;
    if (RDBGetHandle(name, "Channel Inactive", &t, &h)) return -1;
    double v = enable ? 0 : 1;
    return RDBWriteDouble(h, &v);
}
/* "Alias.Calc.Stat" into its three parts; false when the name has no '.'. */
API int RDBCASSplitNameToAlias(const char *p, char *alias, int alen, char *calc, int clen, char *stat, int slen)
{
    const char *d1 = p ? strchr(p, '.') : NULL;
    if (!d1) return 0;
    const char *d2 = strchr(d1 + 1, '.');
    snprintf(alias, alen, "%.*s", (int)(d1 - p), p);
    if (d2) { snprintf(calc, clen, "%.*s", (int)(d2 - d1 - 1), d1 + 1); snprintf(stat, slen, "%s", d2 + 1); }
    else { snprintf(calc, clen, "%s", d1 + 1); if (slen > 0) stat[0] = 0; }
    return 1;
}

#include "gbm.c"
