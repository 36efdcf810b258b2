/*
 * Stand-in for the kernel32 DLL search-path calls SetDefaultDllDirectories, AddDllDirectory and
 * SetDllDirectory (used by the XIL server, 027 Helper/NativeMethod.AddDllDir and MAPort). Linux has no per-process DLL
 * directory list: the native stand-ins are found beside the assemblies, so the calls succeed
 * without changing anything. The server's NordaTec.ASAM.XIL.Server.dll.config maps them here.
 */
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))

EXPORT int SetDefaultDllDirectories(uint32_t directoryFlags)
{
    (void)directoryFlags;
    return 1;
}

/* Returns a non-zero cookie, as the Windows call does on success. */
EXPORT intptr_t AddDllDirectory(const uint16_t *newDirectory)
{
    (void)newDirectory;
    return 1;
}

EXPORT int SetDllDirectory(const void *pathName)
{
    (void)pathName;
    return 1;
}
