/* Stand-in for the driver-configuration readers of ImportA2L.dll (DrvRead, DrvReadLong, DrvReadBool, DrvClose).
 * A .drv file holds one setting a line: "<driver>,<KEYWORD>,<value>"; driver and keyword are matched ignoring
 * case, the value is the rest of the line. Paths may use '\'. DrvRead returns 0 when found, -1 otherwise
 * (the default is then copied). */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define API __attribute__((visibility("default")))

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    size_t n = strlen(s);
    while (n && isspace((unsigned char)s[n - 1])) s[--n] = 0;
    return s;
}

/* Copies the value of driver/keyword into out (n bytes); 1 when found. */
static int lookup(const char *driver, const char *keyword, const char *path, char *out, size_t n)
{
    char p[2048], line[4096];
    if (!driver || !keyword || !path) return 0;
    snprintf(p, sizeof p, "%s", path);
    for (char *c = p; *c; c++) if (*c == '\\') *c = '/';
    FILE *fp = fopen(p, "r");
    if (!fp) return 0;
    int found = 0;
    while (!found && fgets(line, sizeof line, fp)) {
        char *c1 = strchr(line, ','), *c2 = c1 ? strchr(c1 + 1, ',') : NULL;
        if (!c2) continue;
        *c1 = *c2 = 0;
        if (strcasecmp(trim(line), driver) || strcasecmp(trim(c1 + 1), keyword)) continue;
        snprintf(out, n, "%s", trim(c2 + 1));
        found = 1;
    }
    fclose(fp);
    return found;
}

API int DrvRead(const char *driver, const char *keyword, const char *def, char *value, int len, const char *path)
{
    char buf[4096];
    int found = lookup(driver, keyword, path, buf, sizeof buf);
    if (value && len > 0) snprintf(value, (size_t)len, "%s", found ? buf : (def ? def : ""));
    return found ? 0 : -1;
}

API int DrvReadLong(const char *driver, const char *keyword, int def, const char *path)
{
    char buf[256];
    return lookup(driver, keyword, path, buf, sizeof buf) && *buf ? (int)strtol(buf, NULL, 0) : def;
}

API int DrvReadBool(const char *driver, const char *keyword, int def, const char *path)
{
    char buf[256];
    if (!lookup(driver, keyword, path, buf, sizeof buf) || !*buf) return def;
    return !strcasecmp(buf, "TRUE") || !strcasecmp(buf, "YES") || !strcasecmp(buf, "ENABLED") || atoi(buf) != 0;
}

API void DrvClose(void) {}
