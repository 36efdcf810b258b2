/*
 * Defines a minimum and maximum timer period pair and a timer mode where OneShot is 0 and Periodic
 * is 1.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace Multimedia
{
    public struct TimerCaps
    {
        public int periodMin;
        public int periodMax;
    }

    public enum TimerMode
    {
        OneShot,
        Periodic
    }
}
