/* Stand-in for DataLoaderLibrary.dll (dlapi_*), which streams pattern files to a real-time target over
 * its own ports. No such target answers here: user ids are handed out and the set-up calls succeed, but
 * connecting to a target fails (-1). MAT pattern files are read for their variables through libmatio
 * when the system has it; MDF files are not read (-1). */
#include <dlfcn.h>
#include <stdio.h>
#include <stdint.h>
#include <string.h>

#define API __attribute__((visibility("default")))
#define OK 0

static int users[64];
API int32_t dlapi_get_user_id(void) { for (int i = 0; i < 64; i++) if (!users[i]) { users[i] = 1; return i; } return -1; }
API int32_t dlapi_release_user_id(int32_t id) { if (id < 0 || id >= 64 || !users[id]) return -1; users[id] = 0; return OK; }
static int user_ok(int64_t id) { return id >= 0 && id < 64 && users[id]; }
API int32_t dlapi_connect_to_target(int32_t id, const char *ip, uint16_t cmd, uint16_t data, uint32_t timeout, int32_t idx, int32_t ver)
{ (void)id; (void)ip; (void)cmd; (void)data; (void)timeout; (void)idx; (void)ver; return -1; }
API int32_t dlapi_disconnect_from_target(int32_t id) { return user_ok(id) ? OK : -1; }
API int32_t dlapi_alloc_data_file_id(int32_t id, int32_t n) { (void)n; return user_ok(id) ? OK : -1; }
API int32_t dlapi_add_data_file(int32_t id) { return user_ok(id) ? OK : -1; } /* the struct argument is not looked at */
API int32_t dlapi_unregister_data_files(int32_t id) { return user_ok(id) ? OK : -1; }
API int32_t dlapi_allocate_shared_buffer(int32_t id, uint32_t size) { (void)size; return user_ok(id) ? OK : -1; }
API int32_t dlapi_free_shared_buffer(int32_t id) { return user_ok(id) ? OK : -1; }
API int32_t dlapi_map_data_to_signal(int32_t id, const char *file, void *p) { (void)file; (void)p; return user_ok(id) ? OK : -1; }
API int32_t dlapi_set_gain_offset(int32_t id, int32_t ch, int32_t n, void *g, void *o) { (void)ch; (void)n; (void)g; (void)o; return user_ok(id) ? OK : -1; }
API int32_t dlapi_set_gain_offset_formula(int32_t id, int32_t ch, const char *g, const char *o) { (void)ch; (void)g; (void)o; return user_ok(id) ? OK : -1; }
/* Streaming, triggers and status need the target: not connected. */
API int32_t dlapi_start_data_streaming(int32_t id, uint32_t ms, int32_t first) { (void)id; (void)ms; (void)first; return -1; }
API int32_t dlapi_stop_data_streaming(int32_t id) { (void)id; return -1; }
API int32_t dlapi_set_streaming_run(uint32_t id, int32_t run) { (void)id; (void)run; return -1; }
API int32_t dlapi_set_target_model_checksum(uint32_t id, int32_t *c) { (void)id; (void)c; return -1; }
API int32_t dlapi_get_target_streaming_information(int32_t id, void *p) { (void)id; (void)p; return -1; }
API int32_t dlapi_get_data_mapping_information(int32_t id, void *p) { (void)id; (void)p; return -1; }
API int32_t dlapi_get_rtmodule_information(int32_t id, void *p) { (void)id; (void)p; return -1; }
API int32_t dlapi_get_local_streaming_information(uint32_t id, void *p) { (void)id; (void)p; return -1; }
API int32_t dlapi_reset_streaming(uint32_t id) { (void)id; return -1; }
API int32_t dlapi_setup_acq_trigger(uint32_t id, void *p, int32_t *err) { (void)id; (void)p; if (err) *err = -1; return -1; }
API int32_t dlapi_get_acq_trigger_parameter(uint32_t id, void *p) { (void)id; (void)p; return -1; }
API int32_t dlapi_clear_acq_trigger(uint32_t id) { (void)id; return -1; }
API int32_t dlapi_get_acq_trigger_status(uint32_t id, void *p) { (void)id; (void)p; return -1; }
API int32_t dlapi_set_client_priority(uint32_t id, uint16_t p) { (void)id; (void)p; return -1; }
API int32_t dlapi_clear_client_priority(uint32_t id, uint16_t c) { (void)id; (void)c; return -1; }
API int32_t dlapi_read_client_priority_information(uint32_t id, int16_t *ids) { (void)id; (void)ids; return -1; }
API int32_t dlapi_read_my_client_id(uint32_t id, int16_t *c) { (void)id; if (c) *c = -1; return -1; }
API int32_t dlapi_suppress_preproc(uint32_t id, int32_t s) { (void)id; (void)s; return -1; }
API int32_t dlapi_set_next_pattern(uint32_t id, int32_t n) { (void)id; (void)n; return -1; }
API int32_t dlapi_set_run_multiple(uint32_t id, int32_t *idx) { (void)id; (void)idx; return -1; }

/* MDF files are not read here. */
API int32_t dlapi_open_mdf_for_get_info(const char *path, int32_t *ngroups) { (void)path; if (ngroups) *ngroups = 0; return -1; }
API int32_t dlapi_get_mdf_group_info(int32_t g, char *name, int32_t n, int32_t *nch) { (void)g; if (name && n > 0) name[0] = 0; if (nch) *nch = 0; return -1; }
API int32_t dlapi_get_mdf_ch_info(int32_t c, char *name, int32_t n) { (void)c; if (name && n > 0) name[0] = 0; return -1; }
API int32_t dlapi_close_mdf_for_get_info(void) { return OK; }

/* MAT files through libmatio: the variables' names and sizes. */
typedef struct { size_t nbytes; int rank, data_type, data_size, class_type, complex, global, logical; size_t *dims; char *name; } matvar_head_t; /* leading fields of matio's matvar_t */
static void *matio, *matfp;
static void *mat_fn(const char *n) { if (!matio) matio = dlopen("libmatio.so", RTLD_NOW); if (!matio) matio = dlopen("libmatio.so.11", RTLD_NOW); return matio ? dlsym(matio, n) : NULL; }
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
