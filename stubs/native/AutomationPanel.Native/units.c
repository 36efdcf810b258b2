/* Stand-in for the unit conversion part of AutomationPanel.Native.dll: unit families, their SI, metric and
 * US/UK units, and the linear factors between units (value_to = m * value_from + b). */
#include <stdio.h>
#include <string.h>
#include <strings.h>

#define API __attribute__((visibility("default")))

/* unit, family, and the unit in base terms: base = value * f + o */
typedef struct { const char *unit, *family; double f, o; } unit_t;
static const unit_t UNITS[] = {
    {"degC", "Temperature", 1, 0}, {"degF", "Temperature", 1 / 1.8, -32 / 1.8}, {"K", "Temperature", 1, -273.15},
    {"kPa", "Pressure", 1, 0}, {"Pa", "Pressure", 0.001, 0}, {"bar", "Pressure", 100, 0}, {"mbar", "Pressure", 0.1, 0},
    {"psi", "Pressure", 6.894757293168, 0}, {"inHg", "Pressure", 3.386388666667, 0}, {"mmHg", "Pressure", 0.133322387415, 0},
    {"inH2O", "Pressure", 0.24908891, 0}, {"atm", "Pressure", 101.325, 0}, {"MPa", "Pressure", 1000, 0},
    {"m", "Length", 1, 0}, {"mm", "Length", 0.001, 0}, {"cm", "Length", 0.01, 0}, {"km", "Length", 1000, 0},
    {"in", "Length", 0.0254, 0}, {"ft", "Length", 0.3048, 0}, {"mi", "Length", 1609.344, 0},
    {"kg", "Mass", 1, 0}, {"g", "Mass", 0.001, 0}, {"lb", "Mass", 0.45359237, 0}, {"oz", "Mass", 0.028349523125, 0},
    {"N", "Force", 1, 0}, {"kN", "Force", 1000, 0}, {"kgf", "Force", 9.80665, 0}, {"lbf", "Force", 4.4482216152605, 0},
    {"N-m", "Torque", 1, 0}, {"kgf-m", "Torque", 9.80665, 0}, {"lbf-ft", "Torque", 1.3558179483314, 0}, {"lbf-in", "Torque", 0.1129848290276, 0},
    {"kW", "Power", 1, 0}, {"W", "Power", 0.001, 0}, {"PS", "Power", 0.73549875, 0}, {"hp", "Power", 0.745699872, 0},
    {"km/h", "Speed", 1, 0}, {"m/s", "Speed", 3.6, 0}, {"mph", "Speed", 1.609344, 0},
    {"rpm", "Rotational Speed", 1, 0}, {"rad/s", "Rotational Speed", 9.549296585514, 0}, {"rps", "Rotational Speed", 60, 0},
    {"L", "Volume", 1, 0}, {"mL", "Volume", 0.001, 0}, {"m3", "Volume", 1000, 0}, {"gal", "Volume", 3.785411784, 0},
    {"L/min", "Volume Flow", 1, 0}, {"m3/h", "Volume Flow", 1000 / 60.0, 0}, {"gal/min", "Volume Flow", 3.785411784, 0},
    {"kg/h", "Mass Flow", 1, 0}, {"g/s", "Mass Flow", 3.6, 0}, {"lb/h", "Mass Flow", 0.45359237, 0},
    {"kJ", "Energy", 1, 0}, {"J", "Energy", 0.001, 0}, {"kWh", "Energy", 3600, 0}, {"BTU", "Energy", 1.05505585262, 0},
    {"V", "Voltage", 1, 0}, {"mV", "Voltage", 0.001, 0}, {"A", "Current", 1, 0}, {"mA", "Current", 0.001, 0},
    {"s", "Time", 1, 0}, {"ms", "Time", 0.001, 0}, {"min", "Time", 60, 0}, {"h", "Time", 3600, 0},
    {"Hz", "Frequency", 1, 0}, {"kHz", "Frequency", 1000, 0}, {"%", "Percent", 1, 0},
};
#define NUNITS ((int)(sizeof UNITS / sizeof UNITS[0]))
/* family: SI, metric, US/UK unit */
static const char *SYSTEMS[][4] = {
    {"Temperature", "degC", "degC", "degF"}, {"Pressure", "kPa", "bar", "psi"}, {"Length", "m", "mm", "in"},
    {"Mass", "kg", "kg", "lb"}, {"Force", "N", "kgf", "lbf"}, {"Torque", "N-m", "N-m", "lbf-ft"}, {"Power", "kW", "PS", "hp"},
    {"Speed", "m/s", "km/h", "mph"}, {"Rotational Speed", "rpm", "rpm", "rpm"}, {"Volume", "m3", "L", "gal"},
    {"Volume Flow", "m3/h", "L/min", "gal/min"}, {"Mass Flow", "kg/h", "kg/h", "lb/h"}, {"Energy", "kJ", "kWh", "BTU"},
    {"Voltage", "V", "V", "V"}, {"Current", "A", "A", "A"}, {"Time", "s", "s", "s"}, {"Frequency", "Hz", "Hz", "Hz"},
    {"Percent", "%", "%", "%"},
};
#define NSYS ((int)(sizeof SYSTEMS / sizeof SYSTEMS[0]))

static const unit_t *find_unit(const char *u)
{
    for (int i = 0; u && i < NUNITS; i++) if (!strcasecmp(UNITS[i].unit, u)) return &UNITS[i];
    if (u && (!strcasecmp(u, "C") || !strcasecmp(u, "deg C"))) return &UNITS[0];
    if (u && (!strcasecmp(u, "F") || !strcasecmp(u, "deg F"))) return &UNITS[1];
    return NULL;
}
/* 0 when text fits in buf of len, else the length needed (with the terminator); in native.c */
int put(char *buf, int len, const char *text);

API int GetConversionFactor(const char *src, const char *dst, double *m, double *b)
{
    const unit_t *s = find_unit(src), *d = find_unit(dst);
    if (!m || !b) return 0;
    if (src && dst && !strcasecmp(src, dst)) { *m = 1; *b = 0; return 1; }
    if (!s || !d || strcmp(s->family, d->family)) { *m = 1; *b = 0; return 0; }
    *m = s->f / d->f;
    *b = (s->o - d->o) / d->f;
    return 1;
}

/* The unit of a unit system (0 SI, 1 metric, 2 US/UK; others keep the unit) and the factors to it. */
API int GetUnitConvertInfo(const char *from, int system, char *label, int size, double *m, double *b)
{
    const unit_t *s = find_unit(from);
    const char *to = from ? from : "";
    for (int i = 0; s && system >= 0 && system <= 2 && i < NSYS; i++) if (!strcmp(SYSTEMS[i][0], s->family)) to = SYSTEMS[i][1 + system];
    if (label && size > 0) snprintf(label, size, "%s", to);
    return GetConversionFactor(from, to, m, b);
}

API int GetUnitType(const char *unit, char *buf, int len) { const unit_t *u = find_unit(unit); return put(buf, len, u ? u->family : ""); }

API int GetDefaultUnit(const char *family, char *buf, int len)
{
    for (int i = 0; family && i < NSYS; i++) if (!strcasecmp(SYSTEMS[i][0], family)) return put(buf, len, SYSTEMS[i][1]);
    return -1;
}

/* Every unit of the family of sUnits, one a line. */
API int FillUnitString(const char *unit, char *buf, int len)
{
    const unit_t *u = find_unit(unit);
    char list[2048] = "";
    for (int i = 0; u && i < NUNITS; i++)
        if (!strcmp(UNITS[i].family, u->family)) { if (*list) strcat(list, "\n"); strcat(list, UNITS[i].unit); }
    return put(buf, len, list);
}

API int GetAllUnitTypes(char *buf, int len)
{
    char list[2048] = "";
    for (int i = 0; i < NSYS; i++) { if (*list) strcat(list, "\n"); strcat(list, SYSTEMS[i][0]); }
    return put(buf, len, list);
}

/* No units are defined by the user here. */
API int GetDelimitedUserUnits(char *buf, int len, const char *delim) { (void)delim; return put(buf, len, ""); }
