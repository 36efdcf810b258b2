/*
 * Static facade over the X-mode configuration kept on the native side. String getters fill a
 * fixed-size StringBuilder and return its text, and the bool calls pass the native result straight
 * through. GetParams and SetParams move the XMODE_CONFIG_PARAMS struct by address.
 */
using System;
using System.Text;

namespace Console.Shared
{
    public class PIDXModeConfig
    {
        /// <summary>
        /// Gets the file path to the PIDMode xml file
        /// </summary>
        public static string GetXModeFilePath()
        {
            // The native call is told the buffer holds 260 characters. Its return value is
            // ignored, so the result is whatever text the buffer holds afterwards.
            StringBuilder sb = new StringBuilder(260);

            ConsoleNativeUtil.PIDXModeConfig_GetXModeFilePath(sb, sb.Capacity);

            return sb.ToString();
        }

        /// <summary>
        /// returns the PIDMode.xml file name
        /// </summary>
        public static string GetXModeFileName()
        {
            StringBuilder sb = new StringBuilder(260);
            ConsoleNativeUtil.PIDXModeConfig_GetXModeFileName(sb, sb.Capacity);
            return sb.ToString();
        }

        public static bool IsXModeEnabled()
        {
            return ConsoleNativeUtil.PIDXModeConfig_IsXModeEnabled();
        }

        public static bool IsModeValid(string sFilePath)
        {
            return ConsoleNativeUtil.PIDXModeConfig_IsModeValid(sFilePath);
        }

        public static bool Load()
        {
            return ConsoleNativeUtil.PIDXModeConfig_Load();
        }

        public static bool LoadParams()
        {
            return ConsoleNativeUtil.PIDXModeConfig_LoadParams();
        }

        public static bool Save()
        {
            return ConsoleNativeUtil.PIDXModeConfig_Save();
        }

        public static bool SaveParams()
        {
            return ConsoleNativeUtil.PIDXModeConfig_SaveParams();
        }

        public static void SetFeedbackChannel(string sFeedback)
        {
            ConsoleNativeUtil.PIDXModeConfig_SetFeedbackChannel(sFeedback);
        }

        public static string GetFeedbackChannel()
        {
            StringBuilder sb = new StringBuilder(RDB.MaxStrLength);
            ConsoleNativeUtil.PIDXModeConfig_GetFeedbackChannel(sb, sb.Capacity);
            return sb.ToString();
        }

        /// <summary>
        /// xmode is a stack local, so its address stays fixed during the call without pinning. The
        /// struct the native side fills is returned to the caller by value.
        /// </summary>
        public static unsafe ConsoleNativeUtil.XMODE_CONFIG_PARAMS GetParams()
        {
            ConsoleNativeUtil.XMODE_CONFIG_PARAMS xmode = new ConsoleNativeUtil.XMODE_CONFIG_PARAMS();

            ConsoleNativeUtil.PIDXModeConfig_GetParams(&xmode);

            return xmode;
        }

        /// <summary>
        /// p is a by-value parameter, so the native side receives the address of this method's own
        /// copy.
        /// </summary>
        public static unsafe void SetParams(ConsoleNativeUtil.XMODE_CONFIG_PARAMS p)
        {
            ConsoleNativeUtil.PIDXModeConfig_SetParams(&p);
        }

        /// <summary>
        /// loads xmode with defaults
        /// </summary>
        public static void Default()
        {
            ConsoleNativeUtil.PIDXModeConfig_Default();
        }
    }
}
