/*
 * Supplies fixed defaults for the parameter, signal and 2D-signal enable flags; all three return
 * false.
 */
namespace NordaTec.Components.ModelDef
{
    internal class DefaultSetting
    {
        public DefaultSetting()
        {
        }

        public static bool ParameterEnabled
        {
            get
            {
                return false;
            }
        }

        public static bool SignalEnabled
        {
            get
            {
                return false;
            }
        }

        public static bool SignalEnabled2D
        {
            get
            {
                return false;
            }
        }
    }
}
