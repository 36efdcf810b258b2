/*
 * Stand-in for Windows shell32.dll on Linux (libshell32.so): SHGetFileInfo, as the calneNix RT
 * management tool's explorer calls it for small folder icons. Under Mono an icon handle is a GDI+
 * image of libgdiplus, so the icon handed back is a blank 16x16 image made there (Mono's
 * Icon.FromHandle accepts it).
 */
#include <dlfcn.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define SHGFI_ICON 0x100
#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A

typedef struct {
    void *hIcon;
    int iIcon;
    unsigned dwAttributes;
    char szDisplayName[260];
    char szTypeName[80];
} SHFILEINFO;

typedef int (*create_bitmap_t)(int, int, int, int, void *, void **);

static void *blank_icon(void)
{
    static create_bitmap_t create;
    void *bmp = NULL;
    if (!create) {
        void *lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_GLOBAL);
        if (!lib) lib = dlopen("libgdiplus.so", RTLD_NOW | RTLD_GLOBAL);
        if (lib) create = (create_bitmap_t)dlsym(lib, "GdipCreateBitmapFromScan0");
    }
    if (create && create(16, 16, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bmp) != 0)
        bmp = NULL;
    return bmp;
}

EXPORT void *SHGetFileInfo(const char *path, unsigned attributes, SHFILEINFO *psfi, unsigned cb, unsigned flags)
{
    const char *name;
    if (!psfi) return (void *)0;
    memset(psfi, 0, sizeof *psfi < cb ? sizeof *psfi : cb);
    name = path ? strrchr(path, '/') : NULL;
    name = name ? name + 1 : (path ? path : "");
    strncpy(psfi->szDisplayName, name, sizeof psfi->szDisplayName - 1);
    if (flags & SHGFI_ICON) {
        psfi->hIcon = blank_icon();
        if (!psfi->hIcon) return (void *)0;
    }
    return (void *)1;
}
