using System;

namespace Console.Shared
{
    public static class SysLimits
    {
        /// <summary>
        /// Limits read from INI are cached on first access. The -1 sentinel means not yet read, so
        /// a stored negative value is read again on every access.
        /// </summary>
        public const int MAX_TICK_MARKS = 100;

        public static int MAX_LAYOUTS
        {
            get
            {
                if (_MAX_LAYOUTS < 0)
                    _MAX_LAYOUTS = INI.ReadLong("AutomationPanelMaxLayouts", 10, "");
                return _MAX_LAYOUTS;
            }
        }

        public static int MAX_PANELS_PER_LAYOUT
        {
            get
            {
                if (_MAX_PANELS_PER_LAYOUT < 0)
                    _MAX_PANELS_PER_LAYOUT = INI.ReadLong("MaxPanelsPerLayout", 200, "");
                return _MAX_PANELS_PER_LAYOUT;
            }
        }
        /// <summary>
        /// Returns a value within the range specified
        /// </summary>
        /// <param name="val">The specified value</param>
        /// <param name="low">The low limit of the value</param>
        /// <param name="high">The high limit of the value</param>
        /// <returns></returns>
        public static int Enforce(int val, int low, int high)
        {
            // If low > high the result is high, because Min is applied last. Example: Enforce(5,
            // 10, 3) returns 3.
            return Math.Min(high, Math.Max(low, val));
        }
        /// <summary>
        /// Returns a value within the range specified
        /// </summary>
        /// <param name="val">The specified value</param>
        /// <param name="low">The low limit of the value</param>
        /// <param name="high">The high limit of the value</param>
        /// <returns></returns>
        public static float Enforce(float val, float low, float high)
        {
            // With a NaN bound or value, the result follows Math.Min/Max NaN propagation rather
            // than being clamped.
            return Math.Min(high, Math.Max(low, val));
        }
        /// <summary>
        /// Returns a value within the range specified
        /// </summary>
        /// <param name="val">The specified value</param>
        /// <param name="low">The low limit of the value</param>
        /// <param name="high">The high limit of the value</param>
        /// <returns></returns>
        public static double Enforce(double val, double low, double high)
        {
            return Math.Min(high, Math.Max(low, val));
        }

        static int _MAX_LAYOUTS = -1;
        static int _MAX_PANELS_PER_LAYOUT = -1;
    }
}
