/* Stand-in for AutomationPanel.Native.dll, the Console's native helper library (units are in units.c).
 * Computed here: data-log file reading (DataLog_*), time stamps, string translation (no table: the text
 * itself), support-file search and art paths ($SUPPORTDIR ...), module folders, the test list of a
 * solution (TestInfo_*), a script reader for the debugger (DebugTestParser_*), channel DB files
 * (DataDef_/DataBase_/DBFileSupp_*), PID X-mode settings, MDF-less channel reads. Login and permissions
 * are a plain stand-in that lets the code run (one operator, every right); devices, the lab server,
 * dialogs and the Windows shell answer plainly (no devices, not connected, cancelled). */
#include "../ini/ini.c"
#include <fnmatch.h>
#include <spawn.h>
#include <stdint.h>
#include <sys/wait.h>
#include <sys/time.h>
#include <time.h>

int put(char *buf, int len, const char *text);

/* ---- devices: the names under the key "Devices" of the root config (comma-separated); drivers, hardware: none ---- */
static int device_name(int i, char *out, size_t n)
{
    char list[4096], *save = NULL; int k = 0;
    INIRead(NULL, "Devices", "", list, sizeof list, "");
    for (char *d = strtok_r(list, ",", &save); d; d = strtok_r(NULL, ",", &save)) {
        while (*d == ' ') d++;
        if (!*d) continue;
        if (k++ == i) { if (out) snprintf(out, n, "%s", d); return 1; }
    }
    return i < 0 ? k : 0;
}
API int GetNumDevices(void) { return device_name(-1, NULL, 0); }
API int GetDeviceInfo(int i, int *id, char *sb, int n) { if (sb && n > 0) sb[0] = 0; if (id) *id = i; return i >= 0 && sb && n > 0 && device_name(i, sb, n); }
API int GetDeviceStartupInfo(const char *dev, int *en, char *a, int an, char *b, int bn) { (void)dev; if (en) *en = 0; if (a && an > 0) a[0] = 0; if (b && bn > 0) b[0] = 0; return 0; }
API void ClearDevices(void) {}
API void *DriverDB_Create(void) { return calloc(1, 16); }
API void DriverDB_Delete(void *h) { free(h); }
API void DriverDB_Load(void *h) { (void)h; }
API int DriverDB_GetDriverDeviceIDs(void *h, char *sb, int n) { (void)h; return put(sb, n, ""); }
API int DriverDB_ReadDeviceLines(char *sb, int n) { return put(sb, n, ""); }
API int DriverDB_ShowAdvanced(void *h, const char *n) { (void)h; (void)n; return 0; }
API int DriverDB_UpdateDBFile(void *h, const char *n) { (void)h; (void)n; return 0; }
API int DriverDB_DeleteHardware(void *h, const char *s, const char *d, void *w, const char *t) { (void)h; (void)s; (void)d; (void)w; (void)t; return 0; }
API void DriverDB_AddUpdateDevice(void *h, const char *s, const char *d, const char *m, int n) { (void)h; (void)s; (void)d; (void)m; (void)n; }
API int GeteBloxxTypeFromDevice(const char *d) { (void)d; return -1; }
API int RegisterOCXs(void) { return 1; }
API int MiniDumper2_Init(const char *app, int restart, int type) { (void)app; (void)restart; (void)type; return 1; }

/* ---- security and login: one operator who may do everything ---- */
static char user[128] = "operator";
static int logged_in = 1;
API int CheckMenuSecurity(const char *item) { (void)item; return 1; }
API int CheckApplicationSecurity(const char *file) { (void)file; return 1; }
API int LogIn(const char *name, const char *pw, int check) { (void)pw; (void)check; snprintf(user, sizeof user, "%s", name && *name ? name : "operator"); logged_in = 1; return 0; }
API int GetLogInStatus(char *name) { if (name) strcpy(name, logged_in ? user : ""); return logged_in; }
API int Logout(void) { logged_in = 0; return 0; }
API int ciVerifyUser(void) { return 1; }
API int ciGetUserGroupName(const char *name, char *group, int n) { (void)name; return group && n > 0 ? (snprintf(group, n, "Operators"), 1) : 0; }
API int GetUsers(char *sb, int n) { return put(sb, n, user); }
API int CanChangeLogIn(void) { return 1; }
API int VerifyUserPassword(const char *name, const char *pw) { (void)name; (void)pw; return 1; }
API int ChangePassword(const char *name, const char *o, const char *n) { (void)name; (void)o; (void)n; return 1; }
API int IsValidPassword(const char *pw, char *msg, int n) { if (msg && n > 0) msg[0] = 0; return pw != NULL; }
API int GetUserNamePassword(char *name, int nl, char *pw, int pl) { if (name && nl > 0) snprintf(name, nl, "%s", user); if (pw && pl > 0) pw[0] = 0; return 1; }

/* ---- message log: lines appended to <temp>/<title>.log ---- */
typedef struct { FILE *fp; int mode; } log_t;
API void *LogCreate(const char *title)
{
    char p[1024]; const char *t = getenv("TMPDIR");
    snprintf(p, sizeof p, "%s/%s.log", t && *t ? t : "/tmp", title && *title ? title : "AutomationPanel");
    log_t *l = calloc(1, sizeof *l);
    l->fp = fopen(p, "a");
    return l;
}
API void LogDestroy(void *h) { log_t *l = h; if (!l) return; if (l->fp) fclose(l->fp); free(l); }
API void LogSetMode(void *h, int mode) { log_t *l = h; if (l) l->mode = mode; }
API void LogWrite(void *h, const char *msg, int mode, int type)
{
    log_t *l = h; (void)mode;
    if (!l || !l->fp || !msg) return;
    time_t t = time(NULL); char ts[32];
    strftime(ts, sizeof ts, "%Y/%m/%d %H:%M:%S", localtime(&t));
    fprintf(l->fp, "%s\t%d\t%s\n", ts, type, msg);
    fflush(l->fp);
}

/* ---- text ---- */
/* No translation table: the text is its own translation (UTF-16 in and out); the length copied. */
API int TranslateString(const uint16_t *text, uint16_t *out, int max)
{
    int n = 0;
    if (!text || !out || max <= 0) return 0;
    while (text[n] && n < max - 1) { out[n] = text[n]; n++; }
    out[n] = 0;
    return n;
}
API int GetCirTemplateChannelAlias(const char *chan, char *alias) { if (alias) alias[0] = 0; (void)chan; return 0; }
API int FixEOSName(const char *file, const char *name, char *out, int n) { (void)file; return out && n > 0 && name ? (snprintf(out, n, "%s", name), 1) : 0; }
/* Tuning parameters are kept as they are shown. */
API void PIDget(const char *name, const char *in, char *out, int n) { (void)name; if (out && n > 0) snprintf(out, n, "%f", in ? atof(in) : 0.0); }
API void PIDset(const char *name, const char *in, char *out, int n) { (void)name; if (out && n > 0) snprintf(out, n, "%f", in ? atof(in) : 0.0); }

/* ---- time stamps ---- */
static void fmt_time(unsigned secs, unsigned usecs, char *buf, int n, int utc)
{
    time_t t = secs; struct tm tm; char b[64];
    if (utc) gmtime_r(&t, &tm); else localtime_r(&t, &tm);
    strftime(b, sizeof b, "%Y/%m/%d %H:%M:%S", &tm);
    if (buf && n > 0) snprintf(buf, n, "%s.%06u", b, usecs % 1000000);
}
API void TimeStamp_FormatTime(unsigned flags, unsigned secs, unsigned usecs, char *buf, int n) { fmt_time(secs, usecs, buf, n, flags & 1); }
API void TimeStamp_SecsUSecsToSystemTime(unsigned secs, unsigned usecs, char *buf, int n) { fmt_time(secs, usecs, buf, n, 0); }
/* "[YYYY/MM/DD|YYYY-MM-DD|MM/DD/YYYY ]HH:MM:SS[.ffffff]" to local seconds since 1970 (seconds of the day
 * when there is no date) and microseconds. */
API int DataLog_TimeStampFromString(const char *s, unsigned *secs, unsigned *usecs)
{
    int y = 0, mo = 0, d = 0, h = 0, mi = 0, n = 0; double sec = 0;
    if (!s) return 0;
    while (isspace((unsigned char)*s)) s++;
    if (sscanf(s, "%d%*[/-]%d%*[/-]%d %n", &y, &mo, &d, &n) == 3 && n) { if (y < 100 && d > 1900) { int t = y; y = d; d = mo; mo = t; } s += n; }
    else y = 0;
    if (sscanf(s, "%d:%d:%lf", &h, &mi, &sec) < 2) return 0;
    unsigned whole = (unsigned)sec;
    if (usecs) *usecs = (unsigned)((sec - whole) * 1e6 + 0.5);
    if (y) {
        struct tm tm = {0};
        tm.tm_year = y - 1900; tm.tm_mon = mo - 1; tm.tm_mday = d; tm.tm_hour = h; tm.tm_min = mi; tm.tm_sec = whole; tm.tm_isdst = -1;
        if (secs) *secs = (unsigned)mktime(&tm);
    } else if (secs) *secs = h * 3600 + mi * 60 + whole;
    return 1;
}

/* ---- data-log files: tab separated; field 4 of a line tells its kind: "Channel Name" (the column
 * names), "DATA" (a row), "Module Name"/"Customer Name"/"PARAMS" (other heading rows); lines before the
 * first heading row are "name<TAB>value" header items. Column i is field i of the line. ---- */
typedef struct { char ***rows; int *ncol; int nrows, cap; char **cols; int ncols; char **hname, **hval; int nhdr;
    char path[2048]; long size; int invalid, col, cur; char filter[256]; } dlog_t;

static char **split_tabs(const char *line, int *n)
{
    char **v = NULL; *n = 0;
    for (const char *s = line;; ) {
        size_t l = strcspn(s, "\t");
        v = realloc(v, sizeof(char *) * (*n + 1));
        v[(*n)++] = strndup(s, l);
        if (!s[l]) break;
        s += l + 1;
    }
    return v;
}
static void free_strs(char **v, int n) { for (int i = 0; i < n; i++) free(v[i]); free(v); }

static int dlog_read(dlog_t *l, int skipdata)
{
    FILE *fp = fopen(l->path, "r");
    if (!fp) return -1;
    char buf[65536];
    int added = 0;
    fseek(fp, l->size, SEEK_SET);
    while (fgets(buf, sizeof buf, fp)) {
        size_t len = strlen(buf);
        if (buf[len - 1] != '\n' && !feof(fp)) continue;
        buf[strcspn(buf, "\r\n")] = 0;
        int n; char **f = split_tabs(buf, &n);
        const char *kind = n > 4 ? f[4] : "";
        if (!strcmp(kind, "Channel Name")) { free_strs(l->cols, l->ncols); l->cols = f; l->ncols = n; continue; }
        if (!strcmp(kind, "DATA") && !skipdata) {
            if (l->nrows == l->cap) { l->cap = l->cap ? l->cap * 2 : 256; l->rows = realloc(l->rows, sizeof(char **) * l->cap); l->ncol = realloc(l->ncol, sizeof(int) * l->cap); }
            l->rows[l->nrows] = f; l->ncol[l->nrows++] = n; added++;
            continue;
        }
        if (!l->cols && n >= 2 && strcmp(kind, "DATA") && strcmp(kind, "PARAMS") && strcmp(kind, "Module Name") && strcmp(kind, "Customer Name")) {
            l->hname = realloc(l->hname, sizeof(char *) * (l->nhdr + 1)); l->hval = realloc(l->hval, sizeof(char *) * (l->nhdr + 1));
            l->hname[l->nhdr] = strdup(f[0]); l->hval[l->nhdr++] = strdup(f[1]);
        }
        free_strs(f, n);
    }
    l->size = ftell(fp);
    fclose(fp);
    return added;
}
API void *DataLog_Load(const char *file, int skipdata, const char *headerfields, const char *invalidcol)
{
    (void)headerfields;
    dlog_t *l = calloc(1, sizeof *l);
    fixpath(file, l->path, sizeof l->path);
    l->invalid = -1; l->cur = -1;
    if (dlog_read(l, skipdata) < 0) { free(l); return NULL; }
    for (int i = 0; invalidcol && *invalidcol && i < l->ncols; i++) if (!strcasecmp(l->cols[i], invalidcol)) l->invalid = i;
    return l;
}
API void DataLog_Unload(void *h)
{
    dlog_t *l = h;
    if (!l) return;
    for (int i = 0; i < l->nrows; i++) free_strs(l->rows[i], l->ncol[i]);
    free(l->rows); free(l->ncol); free_strs(l->cols, l->ncols);
    free_strs(l->hname, l->nhdr); free_strs(l->hval, l->nhdr); free(l);
}
/* New rows appended since the last read; -6 when the file was cut short or replaced. */
API int DataLog_ReadNewRows(void *h)
{
    dlog_t *l = h; struct stat st;
    if (!l) return -1;
    if (stat(l->path, &st) != 0 || st.st_size < l->size) return -6;
    return dlog_read(l, 0);
}
API int DataLog_GetInfo(void *h, int *rows, int *cols) { dlog_t *l = h; if (!l) return -1; if (rows) *rows = l->nrows; if (cols) *cols = l->ncols; return 0; }
static const char *cell(dlog_t *l, int r, int c) { return r >= 0 && r < l->nrows && c >= 0 && c < l->ncol[r] ? l->rows[r][c] : NULL; }
API int DataLog_GetColumn(void *h, int c, char *sb, int n) { dlog_t *l = h; return !l || c < 0 || c >= l->ncols ? -1 : put(sb, n, l->cols[c]); }
API int DataLog_GetValue(void *h, int r, int c, char *sb, int n) { dlog_t *l = h; const char *v = l ? cell(l, r, c) : NULL; return v ? put(sb, n, v) : -1; }
API int DataLog_GetHeader(void *h, int i, char *name, int nl, char *val, int vl)
{
    dlog_t *l = h;
    if (!l || i < 0 || i >= l->nhdr) return -1;
    return put(name, nl, l->hname[i]) | put(val, vl, l->hval[i]);
}
API int DataLog_IsRowInvalid(void *h, int r) { dlog_t *l = h; const char *v = l && l->invalid >= 0 ? cell(l, r, l->invalid) : NULL; return v && atof(v) != 0; }
API int DataLog_GetDataSetRow(void *h, int r) { dlog_t *l = h; return l && r >= 0 && r < l->nrows ? r : -1; }
API int DataLog_SetFilter(void *h, const char *f) { dlog_t *l = h; if (!l) return -1; snprintf(l->filter, sizeof l->filter, "%s", f ? f : ""); return 0; }
API int DataLog_ColumnOpen(void *h, int c) { dlog_t *l = h; if (!l || c < 0 || c >= l->ncols) return -1; l->col = c; l->cur = -1; return 0; }
API int DataLog_ColumnReadNextValue(void *h, char *sb, int n, int skip)
{
    dlog_t *l = h;
    if (!l) return -1;
    l->cur += 1 + (skip > 0 ? skip : 0);
    const char *v = cell(l, l->cur, l->col);
    return v ? put(sb, n, v) : -1;
}
API int DataLog_ColumnRowGetValue(void *h, int c, char *sb, int n) { dlog_t *l = h; const char *v = l ? cell(l, l->cur, c) : NULL; return v ? put(sb, n, v) : -1; }
API int DataLog_ColumnClose(void *h) { dlog_t *l = h; if (!l) return -1; l->cur = -1; return 0; }
API void DataLog_Cancel(void *h) { (void)h; }

/* ---- support files ---- */
static void support_sub(const char *sub, char *out, size_t n)
{
    char dir[1024], p[2048];
    macro_value("SUPPORTDIR", dir, sizeof dir);
    snprintf(p, sizeof p, "%s/%s", dir, sub ? sub : "");
    fixpath(p, out, n);
}
typedef struct { char **path; int n; } flist_t;
/* The files of $SUPPORTDIR\SubDir matching Pattern (ignoring case), full paths in name order. */
API void *FindSupportFiles_Open(const char *sub, const char *pattern, unsigned flags)
{
    (void)flags;
    char dir[2048];
    flist_t *f = calloc(1, sizeof *f);
    support_sub(sub, dir, sizeof dir);
    struct dirent **ents; int n = scandir(dir, &ents, NULL, alphasort);
    for (int i = 0; i < n; i++) {
        if (ents[i]->d_name[0] != '.' && !fnmatch(pattern && *pattern ? pattern : "*", ents[i]->d_name, FNM_CASEFOLD)) {
            f->path = realloc(f->path, sizeof(char *) * (f->n + 1));
            if (asprintf(&f->path[f->n], "%s/%s", dir, ents[i]->d_name) > 0) f->n++;
        }
        free(ents[i]);
    }
    if (n > 0) free(ents);
    return f;
}
API int FindSupportFiles_GetCount(void *h) { flist_t *f = h; return f ? f->n : 0; }
API const char *FindSupportFiles_GetAt(void *h, int i) { flist_t *f = h; return f && i >= 0 && i < f->n ? f->path[i] : NULL; }
API int FindSupportFiles_Close(void *h) { flist_t *f = h; if (!f) return 0; free_strs(f->path, f->n); free(f); return 1; }
/* Path of $SUPPORTDIR\SubDir\FileName ("" when missing): 0, or the length needed. */
API int _FindSupportFile(const char *sub, const char *file, char *sb, int n)
{
    char dir[2048], p[4096], out[4096];
    support_sub(sub, dir, sizeof dir);
    snprintf(p, sizeof p, "%s/%s", dir, file ? file : "");
    fixpath(p, out, sizeof out);
    int need = access(out, F_OK) == 0 ? (int)strlen(out) : 0;
    if (sb && n > need) { strcpy(sb, need ? out : ""); return 0; }
    return need;
}
/* The macros of an art path expanded. */
API int ResolveArtPath(const char *path, char *sb, int n)
{
    char e[4096];
    expand(path ? path : "", e, sizeof e);
    return put(sb, n, e);
}
API int GetEdgeUserDataFolder(uint16_t *sb, int n)
{
    char p[1024]; const char *t = getenv("TMPDIR");
    snprintf(p, sizeof p, "%s/AutomationPanel.WebView2", t && *t ? t : "/tmp");
    if (!sb || n <= (int)strlen(p)) return (int)strlen(p) + 1;
    for (int i = 0;; i++) { sb[i] = (unsigned char)p[i]; if (!p[i]) break; }
    return 0;
}
API int CopyFolder(const char *src, const char *dst)
{
    char s[2048], d[2048];
    fixpath(src, s, sizeof s); fixpath(dst, d, sizeof d);
    if (!*s || !*d) return 0;
    mkdir(d, 0777);
    DIR *dir = opendir(s);
    if (!dir) return 0;
    int ok = 1;
    for (struct dirent *e; (e = readdir(dir));) {
        if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, "..")) continue;
        char a[4096], b[4096]; struct stat st;
        snprintf(a, sizeof a, "%s/%s", s, e->d_name); snprintf(b, sizeof b, "%s/%s", d, e->d_name);
        if (stat(a, &st) != 0) continue;
        if (S_ISDIR(st.st_mode)) { ok &= CopyFolder(a, b); continue; }
        FILE *in = fopen(a, "rb"), *out = in ? fopen(b, "wb") : NULL;
        char buf[65536]; size_t r;
        while (in && out && (r = fread(buf, 1, sizeof buf, in)) > 0) ok &= fwrite(buf, 1, r, out) == r;
        if (!in || !out) ok = 0;
        if (in) fclose(in);
        if (out) fclose(out);
    }
    closedir(dir);
    return ok;
}

/* ---- modules: a folder holding module.xml ---- */
static void module_xml(const char *path, char *out, size_t n)
{
    char p[2048], q[2100]; struct stat st;
    fixpath(path, p, sizeof p);
    if (stat(p, &st) == 0 && S_ISDIR(st.st_mode)) { snprintf(q, sizeof q, "%s/module.xml", p); fixpath(q, out, n); }
    else snprintf(out, n, "%s", p);
}
API int IsModulePath(const char *dir) { char p[2048]; module_xml(dir, p, sizeof p); return access(p, R_OK) == 0 && strcasestr(p, "module.xml") != NULL; }
/* Source, Revision and Locked of a module.xml (elements or attributes), one "Name=Value" a line. */
API int ModuleMgr_ReadModuleInfo(const char *path, char *sb, int n)
{
    char p[2048], text[65536], out[4096] = "";
    module_xml(path, p, sizeof p);
    FILE *fp = fopen(p, "r");
    if (!fp) return -1;
    size_t len = fread(text, 1, sizeof text - 1, fp); text[len] = 0;
    fclose(fp);
    const char *names[] = {"Source", "Revision", "Locked"};
    for (int i = 0; i < 3; i++) {
        char tag[64]; const char *v = NULL, *e = NULL;
        snprintf(tag, sizeof tag, "<%s>", names[i]);
        if ((v = strcasestr(text, tag))) { v += strlen(tag); e = strchr(v, '<'); }
        else { snprintf(tag, sizeof tag, "%s=\"", names[i]); if ((v = strcasestr(text, tag))) { v += strlen(tag); e = strchr(v, '"'); } }
        if (v && e) snprintf(out + strlen(out), sizeof out - strlen(out), "%s%s=%.*s", *out ? "\n" : "", names[i], (int)(e - v), v);
    }
    if (!*out) return -1;
    return put(sb, n, out);
}
/* Module sources live on the lab server, which isn't here. */
typedef void (*fileinfo_cb)(void *lparam, const char *id);
API void *ModuleMgr_Create(fileinfo_cb cb) { (void)cb; return calloc(1, 16); }
API void ModuleMgr_Delete(void *h) { free(h); }
API void ModuleMgr_AddRequest(void *h, void *lparam, const char *id) { (void)h; (void)lparam; (void)id; }
API int ModuleMgr_GetInfo(void *h, const char *id, char *sb, int n) { (void)h; (void)id; if (sb && n > 0) sb[0] = 0; return -1; }
API int ModuleMgr_CheckSource(void *h, const char *src) { (void)h; (void)src; return 1; /* NoServer */ }
API int SelectNewModule(const char *sup, const char *title, char *name, int nl, char *type, int tl, char *path, int pl)
{ (void)sup; (void)title; if (name && nl > 0) name[0] = 0; if (type && tl > 0) type[0] = 0; if (path && pl > 0) path[0] = 0; return -1; }
API int ChanAssign_GetSystemChannel(void *h, const char *mod, char *chan, int n) { (void)h; (void)mod; if (chan && n > 0) chan[0] = 0; return -1; }
API void *ChanAssign_Load(void) { return calloc(1, 16); }
API int ChanAssign_Unload(void *h) { free(h); return 1; }

/* ---- lab server (LabCentral / iCentral): not connected ---- */
API int GetLabCentralRemoteFolderName(const char *type, char *name) { (void)type; if (name) name[0] = 0; return 0; }
API int GetLabCentralFiles(const char *folder, char *xml, int n) { (void)folder; if (xml && n > 0) xml[0] = 0; return 0; }
API int DownlaodLabCentralFile(const char *r, const char *l, const char *v, const char *u, const char *p) { (void)r; (void)l; (void)v; (void)u; (void)p; return 0; }
API int GetReport(const char *url, char *sb, int n, const char *u, const char *p, int a, int b, int c) { (void)url; (void)u; (void)p; (void)a; (void)b; (void)c; if (sb && n > 0) sb[0] = 0; return -1; }
API int PutFile(const char *id, const char *local, uint64_t *flags, char *fileid, int n, const char *comment, int a, int b, int c)
{ (void)id; (void)local; (void)flags; (void)comment; (void)a; (void)b; (void)c; if (fileid && n > 0) fileid[0] = 0; return 0; }
API int iCentralFileLocked(const char *id, char *sb, int n) { (void)id; if (sb && n > 0) sb[0] = 0; return 0; }

/* ---- procedures and schedules ---- */
/* Lines that don't pause: every line that isn't empty or a comment. */
API int GetNonPauseLines(const char *lines)
{
    int n = 0;
    for (const char *s = lines ? lines : ""; *s;) {
        size_t l = strcspn(s, "\n");
        const char *p = s;
        while (p < s + l && isspace((unsigned char)*p)) p++;
        if (p < s + l && *p != '\'' && strncmp(p, "//", 2) && strncasecmp(p, "PAUSE", 5)) n++;
        s += l + (s[l] != 0);
    }
    return n;
}
API int ValidateBRIRIBEXCalcs(const char *tmp, const char *file, const char *err) { (void)tmp; (void)file; (void)err; return 0; }
typedef int (*lines_cb)(const char *text, char *sb, int max);
API int ValidateStartProcedure(lines_cb cb, const char *text, char *sb, int max) { (void)cb; (void)text; if (sb && max > 0) sb[0] = 0; return 0; }
API int BuildProcedureArgsProtoTypeHelper(const char *file, char *sb, int n) { (void)file; return put(sb, n, ""); }
/* A new solution $SYSTEMDIR\<name> made from the new-solution zip (NewSolutionZipPath of the root config, where
 * SolutionData finds it): the zip's folder "Solution.Battery" (BRIRIBEX) or its first "Solution.*" folder (ZIP),
 * unzipped beside the new folder and moved into place. 1 when made; -1 otherwise, and without a name (no template
 * program here). */
static int run(char *const argv[])
{
    pid_t pid; int st = 0;
    return posix_spawnp(&pid, argv[0], NULL, NULL, argv, environ) == 0 && waitpid(pid, &st, 0) > 0 && WIFEXITED(st) && !WEXITSTATUS(st);
}
API int NewSolutionExHelper(char *sb, int n, const char *src, const char *name)
{
    char zipw[2048], zip[2048], sys[2048], dst[4200], tmp[4300], found[4600] = "";
    if (sb && n > 0) sb[0] = 0;
    if (!src || !name || !*name) return -1;
    INIRead(NULL, "NewSolutionZipPath", "", zipw, sizeof zipw, "\\zenrelia.app\\config.ini");
    fixpath(zipw, zip, sizeof zip);
    expand("$SYSTEMDIR", sys, sizeof sys);
    snprintf(dst, sizeof dst, "%s/%s", sys, name);
    snprintf(tmp, sizeof tmp, "%s.unzip", dst);
    if (sys[0] == '$' || access(zip, R_OK) || !access(dst, F_OK) || mkdir(tmp, 0777)) return -1;
    char *unzip[] = {"unzip", "-q", zip, "-d", tmp, NULL}, *rm[] = {"rm", "-rf", tmp, NULL};
    DIR *d = run(unzip) ? opendir(tmp) : NULL;
    for (struct dirent *e; d && !*found && (e = readdir(d));)
        if (strcasecmp(src, "BRIRIBEX") ? !strncasecmp(e->d_name, "Solution.", 9) : !strcasecmp(e->d_name, "Solution.Battery"))
            snprintf(found, sizeof found, "%s/%s", tmp, e->d_name);
    if (d) closedir(d);
    int ok = *found && !rename(found, dst);
    run(rm);
    return ok ? 1 : -1;
}
API int GetNewScheduleNames(int type, const char *delim, char *sb, int n) { (void)type; (void)delim; return put(sb, n, ""); }
API int GetNewSchedule(const char *name, const char *file) { (void)name; (void)file; return 0; }
API int DataQuality_ParseFormulas(const char *s, int t, const char *h, const char *d1, const char *d2, const char *n1, const char *n2, char *msg, int n)
{ (void)s; (void)t; (void)h; (void)d1; (void)d2; (void)n1; (void)n2; if (msg && n > 0) msg[0] = 0; return 1; }
API int DataQuality_ParseHandler(const char *s, int t, const char *h, const char *d1, const char *d2, const char *n1, const char *n2, char *msg, int n)
{ (void)s; (void)t; (void)h; (void)d1; (void)d2; (void)n1; (void)n2; if (msg && n > 0) msg[0] = 0; return 1; }
/* MDF measurement files aren't read here: no values. */
API int MDF_ReadMDF(const char *file, const char *chan, int max, int skip, void **values, int *count) { (void)file; (void)chan; (void)max; (void)skip; if (values) *values = NULL; if (count) *count = 0; return 0; }
API int MDF_FreeChannelValues(void *v) { free(v); return 1; }

/* ---- the tests of a solution: $SUPPORTDIR\Test\*.tsc ---- */
typedef struct { char name[256]; char *code; int lines, hash; } test_t;
static test_t *tests; static int ntests;
API int TestInfo_hashid(const char *s)
{
    uint32_t h = 2166136261u;
    for (; s && *s; s++) { h ^= (unsigned char)tolower((unsigned char)*s); h *= 16777619u; }
    return (int)(h & 0x7fffffff);
}
/* The procedures of a folder and its subfolders (Test\System, Test\User, ...). */
static int tests_read(const char *dir)
{
    char p[2400];
    struct dirent **ents; int n = scandir(dir, &ents, NULL, alphasort);
    for (int i = 0; i < n; i++) {
        const char *d = ents[i]->d_name, *dot = strrchr(d, '.');
        struct stat st;
        snprintf(p, sizeof p, "%s/%s", dir, d);
        if (d[0] != '.' && stat(p, &st) == 0 && S_ISDIR(st.st_mode)) tests_read(p);
        else if (dot && !strcasecmp(dot, ".tsc")) {
            FILE *fp = fopen(p, "r");
            if (fp) {
                tests = realloc(tests, sizeof(test_t) * (ntests + 1));
                test_t *t = &tests[ntests++];
                snprintf(t->name, sizeof t->name, "%.*s", (int)(dot - d), d);
                fseek(fp, 0, SEEK_END); long sz = ftell(fp); rewind(fp);
                t->code = calloc(1, sz + 1);
                sz = (long)fread(t->code, 1, sz, fp); fclose(fp);
                t->lines = 0;
                for (long k = 0; k < sz; k++) t->lines += t->code[k] == '\n';
                if (sz && t->code[sz - 1] != '\n') t->lines++;
                t->hash = TestInfo_hashid(t->name);
            }
        }
        free(ents[i]);
    }
    if (n > 0) free(ents);
    return n >= 0;
}
API int TestInfo_Read(const char *supportdir)
{
    char dir[2048], p[2400];
    for (int i = 0; i < ntests; i++) free(tests[i].code);
    free(tests); tests = NULL; ntests = 0;
    snprintf(p, sizeof p, "%s/Test", supportdir ? supportdir : "");
    fixpath(p, dir, sizeof dir);
    return tests_read(dir);
}
API int TestInfo_GetHandle(int hash) { for (int i = 0; i < ntests; i++) if (tests[i].hash == hash) return i + 1; return -1; }
static test_t *test_of(int h) { return h > 0 && h <= ntests ? &tests[h - 1] : NULL; }
/* With no buffer: the length; with one: the text (0 when it fits). */
static int test_text(const char *s, char *sb, int n) { if (!s) return 0; if (!sb || n <= 0) return (int)strlen(s); return put(sb, n, s); }
API int TestInfo_GetName(int h, char *sb, int n) { test_t *t = test_of(h); return t ? test_text(t->name, sb, n) : 0; }
API int TestInfo_GetCode(int h, char *sb, int n) { test_t *t = test_of(h); return t ? test_text(t->code, sb, n) : 0; }
API int TestInfo_GetNumLines(int h) { test_t *t = test_of(h); return t ? t->lines : 0; }

/* ---- PID X-mode settings: $SUPPORTDIR\pid\xmode.ini ---- */
typedef struct { int reverse; float p, i, d, spmin, spmax; } xmode_t;
static xmode_t xparams = {0, 1, 0, 0, 0, 100};
static char xfeedback[256];
static void xmode_path(char *p, size_t n) { support_sub("pid/xmode.ini", p, n); }
API void PIDXModeConfig_GetXModeFilePath(char *sb, int n) { char p[2048]; xmode_path(p, sizeof p); if (sb && n > 0) snprintf(sb, n, "%s", p); }
API void PIDXModeConfig_GetXModeFileName(char *sb, int n) { if (sb && n > 0) snprintf(sb, n, "xmode.ini"); }
API int PIDXModeConfig_IsXModeEnabled(void) { char p[2048]; xmode_path(p, sizeof p); return access(p, R_OK) == 0; }
API int PIDXModeConfig_IsModeValid(const char *file) { char p[2048]; fixpath(file, p, sizeof p); return access(p, R_OK) == 0; }
API void PIDXModeConfig_Default(void) { xmode_t d = {0, 1, 0, 0, 0, 100}; xparams = d; xfeedback[0] = 0; }
API void PIDXModeConfig_SetFeedbackChannel(const char *s) { snprintf(xfeedback, sizeof xfeedback, "%s", s ? s : ""); }
API void PIDXModeConfig_GetFeedbackChannel(char *sb, int n) { if (sb && n > 0) snprintf(sb, n, "%s", xfeedback); }
API void PIDXModeConfig_GetParams(xmode_t *p) { if (p) *p = xparams; }
API void PIDXModeConfig_SetParams(const xmode_t *p) { if (p) xparams = *p; }
API int PIDXModeConfig_LoadParams(void)
{
    char p[2048], v[64];
    xmode_path(p, sizeof p);
    if (access(p, R_OK) != 0) return 0;
    float *f[] = {&xparams.p, &xparams.i, &xparams.d, &xparams.spmin, &xparams.spmax};
    const char *k[] = {"P", "I", "D", "SetpointMin", "SetpointMax"};
    for (int i = 0; i < 5; i++) if (read_key(p, "XMode", k[i], v, sizeof v) == 0) *f[i] = (float)atof(v);
    if (read_key(p, "XMode", "Reverse", v, sizeof v) == 0) xparams.reverse = atoi(v);
    return 1;
}
API int PIDXModeConfig_Load(void) { char p[2048]; xmode_path(p, sizeof p); if (read_key(p, "XMode", "Feedback", xfeedback, sizeof xfeedback) != 0) xfeedback[0] = 0; return PIDXModeConfig_LoadParams(); }
API int PIDXModeConfig_SaveParams(void)
{
    char p[2048], v[64];
    xmode_path(p, sizeof p);
    float f[] = {xparams.p, xparams.i, xparams.d, xparams.spmin, xparams.spmax};
    const char *k[] = {"P", "I", "D", "SetpointMin", "SetpointMax"};
    int ok = 1;
    for (int i = 0; i < 5; i++) { snprintf(v, sizeof v, "%g", f[i]); ok &= write_key(p, "XMode", k[i], v) == 0; }
    snprintf(v, sizeof v, "%d", xparams.reverse);
    return ok & (write_key(p, "XMode", "Reverse", v) == 0);
}
API int PIDXModeConfig_Save(void) { char p[2048]; xmode_path(p, sizeof p); return write_key(p, "XMode", "Feedback", xfeedback) == 0 && PIDXModeConfig_SaveParams(); }

int put(char *buf, int len, const char *text)
{
    int need = (int)strlen(text) + 1;
    if (!buf || len < need) { if (buf && len > 0) buf[0] = 0; return need; }
    memcpy(buf, text, need);
    return 0;
}

#include "parser.inc"
#include "database.inc"
