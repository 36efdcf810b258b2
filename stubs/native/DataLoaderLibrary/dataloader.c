/* Stand-in for DataLoaderLibrary.dll (dlapi_*), the pattern-streaming client of the real-time target, as 021
 * (NordaTec.DataLoader.Components.DataLoaderComponent) calls it. A user id connects to the target's command and
 * data ports (the target stand-in stubs/hosts/target, DataLoader.cs, with its text protocol); connecting fails
 * (-1) when nothing answers. The registered pattern file (CSV with a header, or a MAT matrix written through
 * libmatio: columns along its first dimension) is read for its time column and its value column, scaled by the
 * channel's gain and offset and streamed over the data port; the target hands the values to the parameter the
 * channel map names, while it runs. Status calls ask the target (target streaming, rtmodule, priorities) or
 * report this side (local streaming). MDF files are not read (-1). */
#include <arpa/inet.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))
#define OK 0
#define MAXUSER 1024

/* the structures as 021's DLLib declares them */
typedef struct { int32_t logic, src_type; uint32_t src_index; int32_t condition; double threshold; } trig_param_t;
typedef struct { trig_param_t start[10], stop[10]; int32_t stop_loop_count; int64_t start_time, stop_time; } acq_trig_param_t;
typedef struct { int32_t enable, error, hit; } trig_status_t;
typedef struct { int32_t start_arm, stop_arm, start_time_hit, stop_time_hit; trig_status_t start[10], stop[10]; } acq_trig_status_t;
typedef struct { const char *path; int32_t last_file, data_index, num_skip_lines, num_jobs, num_jobs_in_col[1024], jobs[1024]; } data_file_t;
typedef struct { uint32_t index, data_type, ipol_type; } map_ch_t;
typedef struct { double sample_time; uint32_t channel_number; map_ch_t ch[1000]; } map_t;
typedef struct { int32_t read_enable, play_end; uint64_t full, empty, read_count; uint32_t free_space, buffer_size; } target_info_t;
typedef struct { uint32_t channel_count; int32_t error[1000]; } mapping_info_t;
typedef struct { int32_t checksum[4]; int32_t status, error; double base_rate; } rtmodule_info_t;
typedef struct { int32_t status; uint64_t full, empty; uint32_t free_space, free_space_max; uint64_t total_tx; uint32_t file_number; uint64_t read_count; int32_t error, tx_end; } local_info_t;

typedef struct {
    int used, inited, cmd, data, version, index;
    int16_t client_id;
    pthread_mutex_t lock;
    char path[4096];
    int data_index, skip, xcol, ycol, channels;
    uint32_t buffer_size;
    double gain, offset;
    int32_t checksum[4];
    acq_trig_param_t trigger;
    pthread_t thread;
    int streaming;
    volatile int stop, tx_end, error;
    volatile uint64_t sent;
} user_t;

static user_t users[MAXUSER];
static pthread_mutex_t users_lock = PTHREAD_MUTEX_INITIALIZER;
static user_t *user(int64_t id) { return id >= 0 && id < MAXUSER && users[id].used ? &users[id] : NULL; }
static user_t *connected(int64_t id) { user_t *u = user(id); return u && u->cmd >= 0 ? u : NULL; }

API int32_t dlapi_get_user_id(void)
{
    pthread_mutex_lock(&users_lock);
    for (int i = 0; i < MAXUSER; i++)
        if (!users[i].used) {
            pthread_mutex_t lock = users[i].lock; /* kept from user to user: a late status call may still hold it */
            if (!users[i].inited) pthread_mutex_init(&lock, NULL);
            memset(&users[i], 0, sizeof users[i]);
            users[i].lock = lock; users[i].inited = 1;
            users[i].used = 1; users[i].cmd = users[i].data = -1; users[i].gain = 1;
            pthread_mutex_unlock(&users_lock);
            return i;
        }
    pthread_mutex_unlock(&users_lock);
    return -1;
}

/* One request line to the target's command port; the answer line (without "OK") into ans. */
static int request(user_t *u, char *ans, size_t n, const char *fmt, ...) __attribute__((format(printf, 4, 5)));
static int request(user_t *u, char *ans, size_t n, const char *fmt, ...)
{
    char line[1024], buf[1024];
    va_list ap;
    va_start(ap, fmt);
    int len = vsnprintf(line, sizeof line - 1, fmt, ap);
    va_end(ap);
    line[len++] = '\n';
    int ret = -1;
    pthread_mutex_lock(&u->lock);
    if (u->cmd >= 0 && send(u->cmd, line, len, MSG_NOSIGNAL) == len) {
        size_t got = 0;
        while (got < sizeof buf - 1 && recv(u->cmd, buf + got, 1, 0) == 1 && buf[got] != '\n') got++;
        buf[got] = 0;
        if (strncmp(buf, "OK", 2) == 0) {
            ret = OK;
            if (ans) snprintf(ans, n, "%s", buf[2] ? buf + 3 : "");
        }
    }
    pthread_mutex_unlock(&u->lock);
    return ret;
}

static int open_port(const char *ip, uint16_t port, uint32_t timeout)
{
    struct sockaddr_in a = { .sin_family = AF_INET, .sin_port = htons(port) };
    if (!ip || inet_pton(AF_INET, ip, &a.sin_addr) != 1) return -1;
    int s = socket(AF_INET, SOCK_STREAM, 0);
    struct timeval tv = { .tv_sec = timeout ? timeout : 5 };
    setsockopt(s, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof tv);
    setsockopt(s, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    if (s >= 0 && connect(s, (struct sockaddr *)&a, sizeof a) == 0) return s;
    if (s >= 0) close(s);
    return -1;
}

static int stop_streaming(user_t *u)
{
    if (u->streaming) { u->stop = 1; pthread_join(u->thread, NULL); u->streaming = 0; }
    return OK;
}

static void close_ports(user_t *u)
{
    stop_streaming(u);
    pthread_mutex_lock(&u->lock);
    if (u->cmd >= 0) close(u->cmd);
    if (u->data >= 0) close(u->data);
    u->cmd = u->data = -1;
    pthread_mutex_unlock(&u->lock);
}

/* Answers the target's version; -1 when no target answers at ip:cmd_port and ip:data_port. */
API int32_t dlapi_connect_to_target(int32_t id, const char *ip, uint16_t cmd_port, uint16_t data_port, uint32_t timeout, int32_t idx, int32_t ver)
{
    user_t *u = user(id);
    char ans[64];
    int version, client;
    if (!u) return -1;
    close_ports(u);
    u->cmd = open_port(ip, cmd_port, timeout);
    if (u->cmd < 0 || request(u, ans, sizeof ans, "CONNECT %d %d", idx, ver) < 0 || sscanf(ans, "%d %d", &version, &client) != 2
        || (u->data = open_port(ip, data_port, timeout)) < 0) { close_ports(u); return -1; }
    char head[32];
    int len = snprintf(head, sizeof head, "DATA %d\n", idx);
    if (send(u->data, head, len, MSG_NOSIGNAL) != len) { close_ports(u); return -1; }
    u->version = version; u->client_id = (int16_t)client; u->index = idx;
    return version;
}
API int32_t dlapi_disconnect_from_target(int32_t id) { user_t *u = user(id); if (!u) return -1; close_ports(u); return OK; }
API int32_t dlapi_release_user_id(int32_t id)
{
    user_t *u = user(id);
    if (!u) return -1;
    close_ports(u);
    u->used = 0;
    return OK;
}

/* Pattern files: one a user (the segment's). */
API int32_t dlapi_alloc_data_file_id(int32_t id, int32_t n) { return user(id) && n >= 1 ? OK : -1; }
API int32_t dlapi_unregister_data_files(int32_t id) { user_t *u = user(id); if (!u) return -1; u->path[0] = 0; return OK; }
API int32_t dlapi_add_data_file(int32_t id, data_file_t f)
{
    user_t *u = user(id);
    if (!u || !f.path || access(f.path, R_OK) != 0) return -1;
    u->xcol = u->ycol = -1;
    for (int col = 0, k = 0; col < 1024 && k < f.num_jobs; col++)
        for (int j = 0; j < f.num_jobs_in_col[col] && k < 1024; j++, k++) {
            if (f.jobs[k] == -1) u->xcol = col;
            else if (f.jobs[k] == 0) u->ycol = col;
        }
    if (u->xcol < 0 || u->ycol < 0) return -1;
    snprintf(u->path, sizeof u->path, "%s", f.path);
    u->data_index = f.data_index; u->skip = f.num_skip_lines;
    return OK;
}
API int32_t dlapi_allocate_shared_buffer(int32_t id, uint32_t size)
{
    user_t *u = connected(id);
    if (!u || request(u, NULL, 0, "BUFFER %u", size) < 0) return -1;
    u->buffer_size = size;
    return OK;
}
API int32_t dlapi_free_shared_buffer(int32_t id) { user_t *u = user(id); if (!u) return -1; u->buffer_size = 0; return OK; }

/* The channel map file: a line a channel, "file,parameter index,data type,column,...,interpolation". */
API int32_t dlapi_map_data_to_signal(int32_t id, const char *file, map_t *map)
{
    user_t *u = connected(id);
    FILE *fp = file ? fopen(file, "r") : NULL;
    unsigned f, index, type, col, x, ipol;
    int n = 0;
    if (!u || !fp) { if (fp) fclose(fp); return -1; }
    memset(map, 0, sizeof *map);
    while (n < 1000 && fscanf(fp, " %u,%u,%u,%u,%u,%u", &f, &index, &type, &col, &x, &ipol) == 6) {
        map->ch[n].index = index; map->ch[n].data_type = type; map->ch[n].ipol_type = ipol;
        n++;
    }
    fclose(fp);
    map->channel_number = n;
    u->channels = n;
    return n == 1 && request(u, NULL, 0, "MAP %u", map->ch[0].index) == OK ? OK : -1;
}
API int32_t dlapi_get_data_mapping_information(int32_t id, mapping_info_t *p)
{
    user_t *u = user(id);
    if (!u) return -1;
    memset(p, 0, sizeof *p);
    p->channel_count = u->channels;
    return OK;
}
API int32_t dlapi_set_gain_offset(int32_t id, int32_t ch, int32_t n, double *g, double *o)
{
    user_t *u = user(id);
    if (!u || ch != 0 || n < 1 || !g || !o) return -1;
    u->gain = g[0]; u->offset = o[0];
    return OK;
}
API int32_t dlapi_set_gain_offset_formula(int32_t id, int32_t ch, const char *g, const char *o)
{
    user_t *u = user(id);
    char *end1, *end2;
    if (!u || ch != 0 || !g || !o) return -1;
    double gain = strtod(g, &end1), offset = strtod(o, &end2);
    if (end1 == g || end2 == o) return -1; /* only numbers are taken as formulas here */
    u->gain = gain; u->offset = offset;
    return OK;
}

/* The samples {time, value} of the registered pattern file. */
typedef struct { size_t nbytes; int rank, data_type, data_size, class_type, complex, global, logical; size_t *dims; char *name; void *data; } matvar_head_t; /* leading fields of matio's matvar_t */
static void *matio;
static void *mat_fn(const char *n) { if (!matio) matio = dlopen("libmatio.so", RTLD_NOW); if (!matio) matio = dlopen("libmatio.so.11", RTLD_NOW); return matio ? dlsym(matio, n) : NULL; }
static int load_samples(user_t *u, double **out)
{
    int n = 0, cap = 1024;
    double *s = malloc(cap * 2 * sizeof *s);
    const char *ext = strrchr(u->path, '.');
    if (ext && strcasecmp(ext, ".csv") == 0) {
        FILE *fp = fopen(u->path, "r");
        char line[4096];
        for (int skip = u->skip; fp && skip > 0 && fgets(line, sizeof line, fp); skip--) ;
        while (fp && fgets(line, sizeof line, fp)) {
            double x = 0, y = 0;
            int have = 0;
            char *p = line;
            for (int col = 0; p; col++) {
                if (col == u->xcol) { x = strtod(p, NULL); have |= 1; }
                if (col == u->ycol) { y = strtod(p, NULL); have |= 2; }
                p = strchr(p, ',');
                if (p) p++;
            }
            if (have != 3) continue;
            if (n == cap) s = realloc(s, (cap *= 2) * 2 * sizeof *s);
            s[2 * n] = x; s[2 * n + 1] = y; n++;
        }
        if (fp) fclose(fp); else n = -1;
    } else if (ext && strcasecmp(ext, ".mat") == 0) {
        void *(*open)(const char *, int) = mat_fn("Mat_Open");
        void *(*next)(void *) = mat_fn("Mat_VarReadNextInfo");
        void *(*read)(void *, const char *) = mat_fn("Mat_VarRead");
        void (*vfree)(void *) = mat_fn("Mat_VarFree");
        int (*close)(void *) = mat_fn("Mat_Close");
        void *mat = open && next && read ? open(u->path, 0) : NULL;
        matvar_head_t *info = NULL, *v = NULL;
        for (int i = 0; mat && (info = next(mat)) && i < u->data_index; i++) { vfree(info); info = NULL; }
        if (info) { v = read(mat, info->name); vfree(info); }
        /* a double matrix, columns along its first dimension */
        if (v && v->class_type == 6 && v->rank == 2 && v->data && (int)v->dims[0] > u->xcol && (int)v->dims[0] > u->ycol) {
            size_t cols = v->dims[0], rows = v->dims[1];
            double *d = v->data;
            s = realloc(s, (rows ? rows : 1) * 2 * sizeof *s);
            for (size_t r = 0; r < rows; r++) { s[2 * n] = d[u->xcol + r * cols]; s[2 * n + 1] = d[u->ycol + r * cols]; n++; }
        } else n = -1;
        if (v) vfree(v);
        if (mat) close(mat);
    } else n = -1;
    if (n < 0) { free(s); return -1; }
    *out = s;
    return n;
}

static void *stream(void *arg)
{
    user_t *u = arg;
    double *s;
    int n = load_samples(u, &s);
    if (n < 0) { u->error = -1; return NULL; }
    char line[96];
    for (int i = 0; i < n && !u->stop && !u->error; i++) {
        int len = snprintf(line, sizeof line, "%.17g %.17g\n", s[2 * i], s[2 * i + 1] * u->gain + u->offset);
        if (send(u->data, line, len, MSG_NOSIGNAL) != len) u->error = -1;
        else u->sent++;
    }
    free(s);
    if (!u->stop && !u->error) u->tx_end = send(u->data, "END\n", 4, MSG_NOSIGNAL) == 4 ? 1 : (u->error = -1, 0);
    return NULL;
}
API int32_t dlapi_start_data_streaming(int32_t id, uint32_t ms, int32_t first)
{
    (void)ms; (void)first;
    user_t *u = connected(id);
    if (!u || !u->path[0] || u->streaming || u->data < 0) return -1;
    u->stop = 0; u->error = 0; u->tx_end = 0; u->sent = 0;
    if (pthread_create(&u->thread, NULL, stream, u) != 0) return -1;
    u->streaming = 1;
    return OK;
}
API int32_t dlapi_stop_data_streaming(int32_t id)
{
    user_t *u = connected(id);
    if (!u) return -1;
    stop_streaming(u);
    return request(u, NULL, 0, "STOP");
}
API int32_t dlapi_reset_streaming(uint32_t id) { user_t *u = user(id); if (!u || u->streaming) return -1; u->sent = 0; u->tx_end = 0; u->error = 0; return OK; }
API int32_t dlapi_set_streaming_run(uint32_t id, int32_t run) { user_t *u = connected(id); return u ? request(u, NULL, 0, "RUN %d", run ? 1 : 0) : -1; }
API int32_t dlapi_set_next_pattern(uint32_t id, int32_t next) { user_t *u = connected(id); return u ? request(u, NULL, 0, "NEXT %d", next) : -1; }
API int32_t dlapi_set_run_multiple(uint32_t id, int32_t *idx)
{
    user_t *u = connected(id);
    char list[1024] = "";
    if (!u || !idx) return -1;
    for (int i = 0, len = 0; i < 100 && idx[i] >= 0 && len < (int)sizeof list - 16; i++) len += sprintf(list + len, " %d", idx[i]);
    return request(u, NULL, 0, "RUNMULTI%s", list);
}
API int32_t dlapi_suppress_preproc(uint32_t id, int32_t s) { (void)s; return connected(id) ? OK : -1; }
API int32_t dlapi_set_target_model_checksum(uint32_t id, int32_t *c)
{
    user_t *u = connected(id);
    if (!u || !c) return -1;
    memcpy(u->checksum, c, sizeof u->checksum);
    return OK;
}

/* Streaming status: the target's (what it has read and played) and this side's (what was sent). */
API int32_t dlapi_get_target_streaming_information(int32_t id, target_info_t *p)
{
    user_t *u = connected(id);
    char ans[256];
    unsigned long long full, empty, count, space, size;
    if (!u || request(u, ans, sizeof ans, "INFO") < 0
        || sscanf(ans, "%d %d %llu %llu %llu %llu %llu", &p->read_enable, &p->play_end, &full, &empty, &count, &space, &size) != 7) return -1;
    p->full = full; p->empty = empty; p->read_count = count; p->free_space = (uint32_t)space; p->buffer_size = (uint32_t)size;
    return OK;
}
API int32_t dlapi_get_local_streaming_information(uint32_t id, local_info_t *p)
{
    user_t *u = user(id);
    if (!u) return -1;
    memset(p, 0, sizeof *p);
    uint64_t bytes = u->sent * 16;
    p->status = u->streaming && !u->tx_end && !u->error ? 1 : 0;
    p->free_space_max = u->buffer_size;
    p->free_space = bytes >= u->buffer_size ? 0 : u->buffer_size - (uint32_t)bytes;
    p->total_tx = bytes;
    p->read_count = u->sent;
    p->error = u->error;
    p->tx_end = u->tx_end;
    return OK;
}
API int32_t dlapi_get_rtmodule_information(int32_t id, rtmodule_info_t *p)
{
    user_t *u = connected(id);
    char ans[32];
    if (!u || request(u, ans, sizeof ans, "RTMODULE") < 0) return -1;
    memset(p, 0, sizeof *p);
    memcpy(p->checksum, u->checksum, sizeof p->checksum);
    p->status = atoi(ans);
    return OK;
}

/* Triggers: kept as set; none is armed here, so the pattern plays from its start to its end. */
API int32_t dlapi_setup_acq_trigger(uint32_t id, acq_trig_param_t p, int32_t *err)
{
    user_t *u = user(id);
    if (err) *err = u ? 0 : -1;
    if (!u) return -1;
    u->trigger = p;
    return OK;
}
API int32_t dlapi_get_acq_trigger_parameter(uint32_t id, acq_trig_param_t *p) { user_t *u = user(id); if (!u || !p) return -1; *p = u->trigger; return OK; }
API int32_t dlapi_clear_acq_trigger(uint32_t id) { user_t *u = user(id); if (!u) return -1; memset(&u->trigger, 0, sizeof u->trigger); return OK; }
API int32_t dlapi_get_acq_trigger_status(uint32_t id, acq_trig_status_t *p) { if (!user(id) || !p) return -1; memset(p, 0, sizeof *p); return OK; }

/* Client ids and priorities are the target's. */
API int32_t dlapi_read_my_client_id(uint32_t id, int16_t *c) { user_t *u = connected(id); if (!u || !c) return -1; *c = u->client_id; return OK; }
API int32_t dlapi_set_client_priority(uint32_t id, uint16_t p) { user_t *u = connected(id); return u ? request(u, NULL, 0, "PRIORITY %u", p) : -1; }
API int32_t dlapi_clear_client_priority(uint32_t id, uint16_t c) { user_t *u = connected(id); return u ? request(u, NULL, 0, "CLEARPRIORITY %d", (int16_t)c) : -1; }
API int32_t dlapi_read_client_priority_information(uint32_t id, int16_t *ids)
{
    user_t *u = connected(id);
    char ans[1024], *p = ans, *end;
    if (!u || !ids || request(u, ans, sizeof ans, "PRIORITIES") < 0) return -1;
    for (int i = 0; i < 100; i++, p = end) { ids[i] = (int16_t)strtol(p, &end, 10); if (end == p) return -1; }
    return OK;
}

/* MDF files are not read here. */
API int32_t dlapi_open_mdf_for_get_info(const char *path, int32_t *ngroups) { (void)path; if (ngroups) *ngroups = 0; return -1; }
API int32_t dlapi_get_mdf_group_info(int32_t g, char *name, int32_t n, int32_t *nch) { (void)g; if (name && n > 0) name[0] = 0; if (nch) *nch = 0; return -1; }
API int32_t dlapi_get_mdf_ch_info(int32_t c, char *name, int32_t n) { (void)c; if (name && n > 0) name[0] = 0; return -1; }
API int32_t dlapi_close_mdf_for_get_info(void) { return OK; }

/* MAT files through libmatio: the variables' names and sizes. */
static void *matfp;
API int32_t dlapi_open_mat_for_get_info(const char *path, int32_t *nvar)
{
    void *(*open)(const char *, int) = mat_fn("Mat_Open");
    void *(*next)(void *) = mat_fn("Mat_VarReadNextInfo");
    void (*vfree)(void *) = mat_fn("Mat_VarFree");
    int (*rewind)(void *) = mat_fn("Mat_Rewind");
    if (nvar) *nvar = 0;
    if (!open || !next || !path) return -1;
    if (matfp) { int (*close)(void *) = mat_fn("Mat_Close"); close(matfp); }
    matfp = open(path, 0 /* read only */);
    if (!matfp) return -1;
    for (void *v; (v = next(matfp)); vfree(v)) if (nvar) (*nvar)++;
    rewind(matfp);
    return OK;
}
API int32_t dlapi_get_mat_var_info(int32_t index, char *name, int32_t n, int32_t *rows, int32_t *cols)
{
    void *(*next)(void *) = mat_fn("Mat_VarReadNextInfo");
    void (*vfree)(void *) = mat_fn("Mat_VarFree");
    int (*rewind)(void *) = mat_fn("Mat_Rewind");
    if (!matfp || !next || index < 0) return -1;
    rewind(matfp);
    void *v = NULL;
    for (int i = 0; (v = next(matfp)) && i < index; i++) { vfree(v); v = NULL; }
    if (!v) return -1;
    matvar_head_t *h = v;
    if (name && n > 0) snprintf(name, n, "%s", h->name ? h->name : "");
    if (rows) *rows = h->rank > 0 ? (int32_t)h->dims[0] : 0;
    if (cols) *cols = h->rank > 1 ? (int32_t)h->dims[1] : 0;
    vfree(v);
    return OK;
}
