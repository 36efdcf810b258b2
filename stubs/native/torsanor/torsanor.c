/* Stand-in for torsanor.dll, the suite's utility library: macro substitution ($SUPPORTDIR ... from the INI
 * settings, {Channel} from the RDB), the SysLog event file reader, solution/support-folder helpers and
 * channel maximums. ProductLicensedEx is the licence check: it always answers "not licensed". Dialogs
 * (about box, help, support-folder picker) and the lab-server calls give plain answers. */
#include "../ini/ini.c"
#include <stdint.h>
#include <time.h>

/* ---- licence ---- */
API int ProductLicensedEx(const char *product, int number, int feature, int errmsg)
{
    (void)product; (void)number; (void)feature; (void)errmsg;
    return 0; /* no licence key exists here */
}

/* ---- macro substitution ---- */
/* $NAME from the given INI file (any section) first, then as INIRead expands it. 0 done, -1 too long. */
API short MacroSubstituteFile(const char *in, char *ret, int maxlen, const char *filepath)
{
    char first[8192], out[8192], path[2048];
    if (!ret || maxlen <= 0) return -1;
    snprintf(first, sizeof first, "%s", in ? in : "");
    if (filepath && *filepath) { /* $KEY with a value in that file */
        size_t o = 0; const char *s = first;
        ini_path(filepath, path, sizeof path);
        while (*s && o + 1 < sizeof out) {
            char name[128], val[2048]; int k = 0; const char *p = s + 1;
            if (*s == '$') while ((isalnum((unsigned char)*p) || *p == '_') && k < 127) name[k++] = *p++;
            name[k] = 0;
            if (k && read_key(path, NULL, name, val, sizeof val) == 0) { o += snprintf(out + o, sizeof out - o, "%s", val); s = p; continue; }
            out[o++] = *s++;
        }
        out[o < sizeof out ? o : sizeof out - 1] = 0;
        snprintf(first, sizeof first, "%s", out);
    }
    expand(first, out, sizeof out);
    snprintf(ret, maxlen, "%s", out);
    return (int)strlen(out) < maxlen ? 0 : -1;
}

/* {Channel} replaced by the channel's text, or its value with its decimal places. 0 done, -1 too long. */
API short MacroSubstituteRDB(const char *in, char *ret, int maxlen)
{
    short (*gh)(const char *, const char *, short *, int *) = rdb_sym("RDBGetHandle");
    short (*rd)(int, void *, short *, short) = rdb_sym("RDBRead");
    short (*rdd)(int, double *) = rdb_sym("RDBReadDouble");
    char out[8192];
    size_t o = 0;
    if (!ret || maxlen <= 0) return -1;
    for (const char *s = in ? in : ""; *s && o + 1 < sizeof out;) {
        const char *e = *s == '{' ? strchr(s, '}') : NULL;
        char name[256], val[4096] = ""; short t, l; int h; double d, dp = 0;
        if (e && gh && (size_t)(e - s) < sizeof name) {
            snprintf(name, sizeof name, "%.*s", (int)(e - s - 1), s + 1);
            if (gh(name, "String Value", &t, &h) == 0) rd(h, val, &l, sizeof val);
            else if (gh(name, "dEU", &t, &h) == 0 && rdd(h, &d) == 0) {
                if (gh(name, "Decimal Point", &t, &h) == 0) rdd(h, &dp);
                snprintf(val, sizeof val, "%.*f", (int)dp, d);
            } else e = NULL;
            if (e) { o += snprintf(out + o, sizeof out - o, "%s", val); s = e + 1; continue; }
        }
        out[o++] = *s++;
    }
    out[o < sizeof out ? o : sizeof out - 1] = 0;
    snprintf(ret, maxlen, "%s", out);
    return (int)strlen(out) < maxlen ? 0 : -1;
}

/* ---- SysLog event files ----
 * SL_INFO (44 bytes, packed) at the start; dwNumSections sections of dwSectionLen WORDs from
 * dwSectionOffset, each a run of events {u16 size, i16 type, u32 secs, u32 usecs, text + 0} ended by a
 * size 0; at dwTypeTableOffset u16 count, then per type {i16 type, u32 color, u8 len, text}. */
#pragma pack(push, 1)
typedef struct { uint16_t cbSize, wVersion; uint32_t events, logs, comments, limits, sections, seclen, csecs, cusecs, secoff, typeoff; } sl_info_t;
#pragma pack(pop)
typedef struct { unsigned char *data; long size; sl_info_t info; } syslog_t;

API void *SysLogOpenExisting(const char *file)
{
    char path[2048];
    fixpath(file, path, sizeof path);
    FILE *fp = fopen(path, "rb");
    if (!fp) return NULL;
    syslog_t *l = calloc(1, sizeof *l);
    fseek(fp, 0, SEEK_END); l->size = ftell(fp); rewind(fp);
    l->data = malloc(l->size + 1);
    if (l->size < (long)sizeof(sl_info_t) || fread(l->data, 1, l->size, fp) != (size_t)l->size) { fclose(fp); free(l->data); free(l); return NULL; }
    fclose(fp);
    memcpy(&l->info, l->data, sizeof l->info);
    return l;
}
API int SysLogClose(void *h, int newlog) { (void)newlog; syslog_t *l = h; if (!l) return 0; free(l->data); free(l); return 1; }
API int SysLogGetInfo(void *h, sl_info_t *info)
{
    syslog_t *l = h;
    if (!l || !info) return 0;
    uint16_t cb = info->cbSize ? info->cbSize : sizeof *info;
    memcpy(info, &l->info, cb < sizeof *info ? cb : sizeof *info);
    info->cbSize = cb;
    return 1;
}
/* An event handle is the offset of the event in the file (0: none). */
API intptr_t SysLogGetFirstEventHandle(void *h, int section)
{
    syslog_t *l = h;
    if (!l || section < 0 || (uint32_t)section >= l->info.sections) return 0;
    long off = l->info.secoff + (long)section * l->info.seclen * 2;
    return off + 2 <= l->size && *(uint16_t *)(l->data + off) ? off : 0;
}
API int SysLogGetNextEvent(void *h, intptr_t *ev, unsigned char *buf)
{
    syslog_t *l = h;
    if (!l || !ev || !*ev || *ev + 12 > l->size) return 0;
    uint16_t size = *(uint16_t *)(l->data + *ev);
    if (size < 13 || *ev + size > l->size) return 0;
    memcpy(buf, l->data + *ev, size > 32768 ? 32768 : size);
    long next = *ev + size;
    *ev = next + 2 <= l->size && *(uint16_t *)(l->data + next) ? next : 0;
    return 1;
}
API intptr_t SysLogGetFirstTypeHandle(void *h)
{
    syslog_t *l = h;
    if (!l || !l->info.typeoff || l->info.typeoff + 2 > (uint32_t)l->size) return 0;
    return *(uint16_t *)(l->data + l->info.typeoff) ? (intptr_t)l->info.typeoff + 2 : 0;
}
API int SysLogGetNextType(void *h, intptr_t *th, short *type, char *text)
{
    syslog_t *l = h;
    if (!l || !th || !*th || *th + 7 > l->size) return 0;
    unsigned char *p = l->data + *th;
    int len = p[6];
    *type = *(int16_t *)p;
    if (text) { snprintf(text, 256, "%.*s", len, (char *)p + 7); }
    uint16_t count = *(uint16_t *)(l->data + l->info.typeoff);
    long next = *th + 7 + len, index = 0;
    for (long o = l->info.typeoff + 2; o < next && o + 7 <= l->size; o += 7 + l->data[o + 6]) index++;
    *th = index < count && next + 7 <= l->size ? next : 0;
    return 1;
}
/* The events between two times ("" for open ends, "YYYY/MM/DD HH:MM:SS") as CSV: time,type,text. */
API int SysLogExport(const char *file, const char *start, const char *end, const char *outfile, const char *statuschan, char *err)
{
    (void)statuschan;
    char path[2048];
    syslog_t *l = SysLogOpenExisting(file);
    if (!l) { if (err) strcpy(err, "The system log file can't be opened"); return 0; }
    fixpath(outfile, path, sizeof path);
    FILE *fp = fopen(path, "w");
    if (!fp) { SysLogClose(l, 0); if (err) strcpy(err, "The output file can't be written"); return 0; }
    unsigned char buf[32768];
    for (uint32_t s = 0; s < l->info.sections; s++)
        for (intptr_t ev = SysLogGetFirstEventHandle(l, s); ev && SysLogGetNextEvent(l, &ev, buf);) {
            time_t t = *(uint32_t *)(buf + 4);
            char ts[32];
            strftime(ts, sizeof ts, "%Y/%m/%d %H:%M:%S", localtime(&t));
            if ((start && *start && strcmp(ts, start) < 0) || (end && *end && strcmp(ts, end) > 0)) continue;
            fprintf(fp, "%s,%d,\"%s\"\n", ts, *(int16_t *)(buf + 2), (char *)buf + 12);
        }
    fclose(fp);
    SysLogClose(l, 0);
    if (err) err[0] = 0;
    return 1;
}

/* ---- solution and support folder ---- */
static int copy_out(char *dst, int len, const char *src) { if (!dst || len <= 0) return -1; snprintf(dst, len, "%s", src); return (int)strlen(src) < len ? 0 : -1; }
/* The support folder in use ($SUPPORTDIR): no picker dialog here. */
API int SelectSupportEx2(char *ret, int maxlen, int updateconfig, int patchonly)
{
    (void)updateconfig; (void)patchonly;
    char v[1024];
    macro_value("SUPPORTDIR", v, sizeof v);
    return *v ? copy_out(ret, maxlen, v) : -1;
}
API int SelectSupportEx(char *ret, int maxlen, int updateconfig) { return SelectSupportEx2(ret, maxlen, updateconfig, 0); }
API int SelectSupport(void) { char v[1024]; macro_value("SUPPORTDIR", v, sizeof v); return *v ? 0 : -1; }
/* A solution folder is valid when it exists; a bare name is a folder under $SYSTEMDIR, as SolutionBuilder opens it. */
API int ValidateSolutionArg(const char *dir, const char *title)
{
    (void)title;
    char p[2048], sys[1024], name[2048]; struct stat st;
    macro_value("SYSTEMDIR", sys, sizeof sys);
    if (dir && *sys && !strchr(dir, '/')) { snprintf(name, sizeof name, "%s/%s", sys, dir); dir = name; }
    fixpath(dir, p, sizeof p);
    return *p && stat(p, &st) == 0 && S_ISDIR(st.st_mode);
}
/* User variables "Name=Value" separated by ';' or new lines, written one a line. */
API int WriteUserVariables(const char *file, const char *uvl)
{
    char p[2048];
    ini_path(file, p, sizeof p);
    FILE *fp = fopen(p, "w");
    if (!fp) return -1;
    for (const char *s = uvl ? uvl : ""; *s;) {
        size_t n = strcspn(s, ";\r\n");
        if (n) fprintf(fp, "%.*s\r\n", (int)n, s);
        s += n;
        while (*s == ';' || *s == '\r' || *s == '\n') s++;
    }
    return fclose(fp) ? -1 : 0;
}
/* 1 when the text is an error or warning message ("Error..."/"Warning..."), else 0. */
API int IsStringErrorWarningMessage(const char *msg)
{
    const char *s = msg ? msg : "";
    while (isspace((unsigned char)*s)) s++;
    return !strncasecmp(s, "error", 5) || !strncasecmp(s, "warning", 7);
}
/* The data engine's channel counts: nothing over any maximum without one. */
API int CheckChannelMaximums(int a, int b, int c, int d, int e, int f, int g, int h) { (void)a; (void)b; (void)c; (void)d; (void)e; (void)f; (void)g; (void)h; return 1; }
API int GetMaxBlackBoxChannels(void) { return 1000; }
API int GetNumberOfPIDs(int freq, const char *exclude) { (void)freq; (void)exclude; return 0; }
API int GetNumOfArrayChansInActiveDBFiles(const char *exclude, int *numvsa) { (void)exclude; if (numvsa) *numvsa = 0; return 0; }
API int DynamicCalcRebuild(void) { return 0; }
API void SavePersistentChannels(void) {}
API void RefreshIntelliSenseChannelList(void) {}
API void LogSecurityMessage(int notify, const char *msg) { (void)notify; (void)msg; }
API int ShouldEncryptTestFiles(void) { return 0; }
API int AddToCommonTestGroup(const char *name, const char *supportdir) { (void)name; (void)supportdir; return 1; }
API int RemoveFromCommonTestGroup(const char *subdir) { (void)subdir; return 1; }
/* The file lives on this machine: there is no remote support folder to fetch it from. */
API int CopyRemoteSupportFile(const char *path) { char p[2048]; fixpath(path, p, sizeof p); return access(p, F_OK) == 0; }
/* Windows help and the about box have no window here. */
API int HtmlHelpW(void *hwnd, const uint16_t *file, unsigned cmd, void *data) { (void)hwnd; (void)file; (void)cmd; (void)data; return 0; }
API void ShowAboutDialog(const char *exe, const char *name) { (void)exe; (void)name; }


