/*
 * Enumerates argument types as Unspecified, Bool, Int, Float and Str, numbered from zero.
 */
using System;

namespace Console
{
    public enum PythonArgType
    {
        Unspecified,
        Bool,
        Int,
        Float,
        Str
    }
}
