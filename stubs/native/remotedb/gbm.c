/* Stand-in for the RDB global circular buffers (GBM*) and the older RDB*CircBuffer* calls, part of
 * remotedb.dll. Each buffer is a file $RDB_DIR/gbm<instance>.buf mapped shared, so a driver that writes
 * samples and a chart in another process that reads them see one ring. Included by remotedb.c. */
#define GBM_NAMES 8192

typedef struct {
    char magic[8], name[NAMELEN];
    int nch, nelem, nsamples, head, count, pad;
    double dt;
    char chans[GBM_NAMES];
} gbm_t;
typedef struct { uint32_t secs, nsecs; double val; } __attribute__((packed)) gbm_elem_t;

static struct { gbm_t *p; size_t size; ino_t ino; } gmap[MAXGBM];
static int gbm_current = -1;

static void gbm_path(int i, char *path, size_t n) { char dir[1024]; snprintf(path, n, "%s/gbm%d.buf", rdb_dir(dir, sizeof dir), i); }
static size_t gbm_row(const gbm_t *g) { return 8 + 8 * (size_t)g->nch * g->nelem; }
static char *gbm_sample(gbm_t *g, int k) { return (char *)(g + 1) + gbm_row(g) * (size_t)k; }

/* The mapping of an instance in this process, remapped when the buffer was made again elsewhere. */
static gbm_t *gbm_get(int i)
{
    char path[1100]; struct stat st;
    if (i < 0 || i >= MAXGBM) return NULL;
    gbm_path(i, path, sizeof path);
    if (stat(path, &st) != 0 || st.st_size < (off_t)sizeof(gbm_t)) {
        if (gmap[i].p) { munmap(gmap[i].p, gmap[i].size); gmap[i].p = NULL; }
        return NULL;
    }
    if (gmap[i].p && gmap[i].ino == st.st_ino && gmap[i].size == (size_t)st.st_size) return gmap[i].p;
    if (gmap[i].p) munmap(gmap[i].p, gmap[i].size);
    gmap[i].p = NULL;
    int fd = open(path, O_RDWR);
    if (fd < 0) return NULL;
    void *p = mmap(NULL, st.st_size, PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
    close(fd);
    if (p == MAP_FAILED) return NULL;
    gmap[i].p = p; gmap[i].size = st.st_size; gmap[i].ino = st.st_ino;
    return memcmp(gmap[i].p->magic, "GBMSTND1", 8) ? NULL : gmap[i].p;
}

API int GBMConnect(const char *name)
{
    for (int i = 0; name && i < MAXGBM; i++) { gbm_t *g = gbm_get(i); if (g && !strcasecmp(g->name, name)) return i; }
    return -1;
}

/* >= 0 the instance; -1 no name, -2 no channels, -5 too big, -6 the name exists, -7 all 10 in use, -10 no memory */
API int GBMCreateBuffer(const char *name, const char *chans, int nelem, double dt, int nsamples)
{
    if (!name || !*name) return -1;
    if (!chans || !*chans) return -2;
    if (attach()) return -10;
    int nch = 1;
    for (const char *c = chans; *c; c++) nch += *c == ',';
    if (nelem < 1) nelem = 1;
    if (nsamples < 1 || strlen(chans) >= GBM_NAMES || (8 + 8.0 * nch * nelem) * nsamples > GBM_MAXBYTES) return -5;
    lock();
    int inst = -1, rc;
    for (int i = 0; i < MAXGBM; i++) {
        gbm_t *g = gbm_get(i);
        if (g && !strcasecmp(g->name, name)) { unlock(); return -6; }
        if (!g && inst < 0) inst = i;
    }
    if (inst < 0) { unlock(); return -7; }
    char path[1100];
    gbm_path(inst, path, sizeof path);
    size_t size = sizeof(gbm_t) + (8 + 8 * (size_t)nch * nelem) * nsamples;
    unlink(path);
    int fd = open(path, O_RDWR | O_CREAT, 0666);
    rc = fd < 0 || ftruncate(fd, size) != 0 ? -10 : inst;
    if (rc >= 0) {
        gbm_t *g = mmap(NULL, sizeof(gbm_t), PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
        if (g == MAP_FAILED) rc = -10;
        else {
            snprintf(g->name, NAMELEN, "%s", name);
            snprintf(g->chans, GBM_NAMES, "%s", chans);
            g->nch = nch; g->nelem = nelem; g->nsamples = nsamples; g->dt = dt;
            memcpy(g->magic, "GBMSTND1", 8);
            munmap(g, sizeof(gbm_t));
        }
    }
    if (fd >= 0) close(fd);
    if (rc < 0) unlink(path);
    unlock();
    return rc;
}

API int GBMReleaseBuffer(int inst)
{
    char path[1100];
    if (!gbm_get(inst)) return 0;
    gbm_path(inst, path, sizeof path);
    unlink(path);
    gbm_get(inst);
    return 1;
}
API int GBMResetBuffer(int inst) { gbm_t *g = gbm_get(inst); if (!g) return 0; g->head = g->count = 0; return 1; }
API int GBMIsValid(int inst) { return gbm_get(inst) != NULL; }

API int GBMReadBufferInfo(int inst, char *name, int *nch, int *nelem, double *dt, int *samplesize, int *nsamples)
{
    gbm_t *g = gbm_get(inst);
    if (!g) return -1;
    if (name) strcpy(name, g->name);
    if (nch) *nch = g->nch;
    if (nelem) *nelem = g->nelem;
    if (dt) *dt = g->dt;
    if (samplesize) *samplesize = (int)gbm_row(g);
    if (nsamples) *nsamples = g->nsamples;
    return 0;
}

static int gbm_put(int inst, uint32_t secs, uint32_t nsecs, const double *vals, const int *only)
{
    gbm_t *g = gbm_get(inst);
    if (!g || !vals) return 0;
    int cols = g->nch * g->nelem;
    char *row = gbm_sample(g, g->head);
    if (only) { /* copy the newest row, then set the listed columns (list ends with -1) */
        if (g->count) memcpy(row + 8, gbm_sample(g, (g->head + g->nsamples - 1) % g->nsamples) + 8, 8 * cols);
        for (int k = 0; only[k] >= 0 && k < cols; k++) if (only[k] < cols) ((double *)(row + 8))[only[k]] = vals[k];
    } else memcpy(row + 8, vals, 8 * (size_t)cols);
    ((uint32_t *)row)[0] = secs; ((uint32_t *)row)[1] = nsecs;
    g->head = (g->head + 1) % g->nsamples;
    if (g->count < g->nsamples) g->count++;
    return 1;
}
API int GBMWriteSample(int inst, uint32_t secs, uint32_t nsecs, const double *vals) { return gbm_put(inst, secs, nsecs, vals, NULL); }
API int GBMWriteSamples(int inst, uint16_t n, const uint32_t *secs, const uint32_t *nsecs, const double *vals)
{
    gbm_t *g = gbm_get(inst);
    if (!g || !secs || !nsecs || !vals) return 0;
    for (int k = 0; k < n; k++) gbm_put(inst, secs[k], nsecs[k], vals + (size_t)k * g->nch * g->nelem, NULL);
    return 1;
}

/* handle = instance * 65536 + column; a name "X[k]" picks element k of channel X */
API int GBMReadChannelHandle(int inst, const char *chan)
{
    gbm_t *g = gbm_get(inst);
    if (!g || !chan) return -1;
    char base[NAMELEN]; int elem = 0;
    snprintf(base, sizeof base, "%s", chan);
    char *br = strchr(base, '[');
    if (br) { elem = atoi(br + 1); *br = 0; }
    if (elem < 0 || elem >= g->nelem) return -1;
    int col = 0;
    for (const char *p = g->chans; *p; col++) {
        const char *e = strchr(p, ',');
        size_t n = e ? (size_t)(e - p) : strlen(p);
        while (n && p[n - 1] == ' ') n--;
        while (n && *p == ' ') { p++; n--; }
        if (n == strlen(base) && !strncasecmp(p, base, n)) return inst * 65536 + col * g->nelem + elem;
        if (!e) break;
        p = e + 1;
    }
    return -1;
}

/* Samples of one column, oldest first: from the first one after (secs, nsecs), or the newest max. */
static int gbm_read(int h, int since, uint32_t secs, uint32_t nsecs, int max, int *found, gbm_elem_t *dst)
{
    gbm_t *g = h < 0 ? NULL : gbm_get(h / 65536);
    int col = h % 65536, n = 0;
    if (found) *found = 0;
    if (!g || col >= g->nch * g->nelem || !dst || max <= 0) return 0;
    int first = (g->head - g->count + g->nsamples) % g->nsamples, start = g->count > max ? g->count - max : 0;
    if (since) {
        start = 0;
        while (start < g->count) {
            uint32_t *t = (uint32_t *)gbm_sample(g, (first + start) % g->nsamples);
            if (t[0] > secs || (t[0] == secs && t[1] > nsecs)) break;
            start++;
        }
    }
    for (int k = start; k < g->count && n < max; k++, n++) {
        char *row = gbm_sample(g, (first + k) % g->nsamples);
        dst[n].secs = ((uint32_t *)row)[0]; dst[n].nsecs = ((uint32_t *)row)[1];
        dst[n].val = ((double *)(row + 8))[col];
    }
    if (found) *found = n;
    return 1;
}
API int GBMReadChannelSince(int h, uint32_t secs, uint32_t nsecs, int max, int *found, void *dst) { return gbm_read(h, 1, secs, nsecs, max, found, dst); }
API int GBMReadChannelAll(int h, int max, int *found, void *dst) { return gbm_read(h, 0, 0, 0, max, found, dst); }

/* The older circular buffer calls, on the same buffers (milliseconds instead of nanoseconds). */
API int RDBDefineCircBuffer(const char *name, const char *chans, int seconds, int rate)
{
    if (rate <= 0) rate = 1;
    int i = GBMCreateBuffer(name, chans, 1, 1.0 / rate, seconds * rate);
    if (i >= 0) gbm_current = i;
    return i;
}
API int RDBCircBufferConnect(const char *name) { int i = GBMConnect(name); if (i >= 0) gbm_current = i; return i; }
API int RDBGetCircBufferHandle(int inst, const char *chan) { return GBMReadChannelHandle(inst, chan); }
API int RDBReleaseCircBuffer(int inst) { return GBMReleaseBuffer(inst); }
API int RDBReleaseCircBufferEx(void) { return GBMReleaseBuffer(gbm_current); }
API int RDBWriteFullCircBuffer(int inst, int secs, short ms, const double *v) { return gbm_put(inst, secs, ms * 1000000u, v, NULL); }
API int RDBWriteFullCircBufferEx(int secs, short ms, const double *v) { return gbm_put(gbm_current, secs, ms * 1000000u, v, NULL); }
API int RDBWriteIncrementalCircBuffer(int inst, int secs, short ms, const int *chans, const double *v) { return chans ? gbm_put(inst, secs, ms * 1000000u, v, chans) : 0; }
API int RDBWriteIncrementalCircBufferEx(int secs, short ms, const int *chans, const double *v) { return chans ? gbm_put(gbm_current, secs, ms * 1000000u, v, chans) : 0; }
API int RDBGetCircBufferSince(int h, int secs, short ms, int max, int *found, void *dst) { return gbm_read(h, 1, secs, ms * 1000000u, max, found, dst); }
API int RDBGetCircBufferAll(int h, int max, int *found, void *dst) { return gbm_read(h, 0, 0, 0, max, found, dst); }
/* Several channels: one block of max samples per channel; found is the fewest any channel had. */
static int gbm_many(int count, const int *hs, int since, int secs, short ms, int max, int *found, gbm_elem_t *dst)
{
    int least = -1, f = 0;
    for (int k = 0; hs && dst && k < count; k++) {
        if (!gbm_read(hs[k], since, secs, ms * 1000000u, max, &f, dst + (size_t)k * max)) return 0;
        if (least < 0 || f < least) least = f;
    }
    if (found) *found = least < 0 ? 0 : least;
    return least >= 0;
}
API int RDBGetManyCircBufferSince(int count, const int *hs, int secs, short ms, int max, int *found, void *dst) { return gbm_many(count, hs, 1, secs, ms, max, found, dst); }
API int RDBGetManyCircBufferAll(int count, const int *hs, int max, int *found, void *dst) { return gbm_many(count, hs, 0, 0, 0, max, found, dst); }
