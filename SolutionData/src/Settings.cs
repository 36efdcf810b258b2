/*
 * Stores per-user settings as string values under one registry key in HKEY_CURRENT_USER; the int
 * and bool overloads convert to and from those strings. Registry errors are swallowed: reads fall
 * back to the default and saves do nothing. The window helpers save and restore a form's position,
 * size and maximized state under the names "X", "Y", "Width", "Height" and "Maximized".
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolutionData
{
    public static class Settings
    {
        public static string Read(string Name, string Default)
        {
            string value = Default;
            try
            {
                // CreateSubKey opens the key or creates it, so even the first read makes the key
                // exist.
                using (RegistryKey key = GetSettingsKey())
                {
                    // A missing value, or one stored as a non-string type such as a DWORD, comes
                    // back null and falls back to Default.
                    value = key.GetValue(Name) as string;
                    if (value == null)
                    {
                        value = Default;
                    }
                }
            }
            catch (Exception) { }

            return value;
        }

        public static int Read(string Name, int Default)
        {
            string value = Read(Name, Default.ToString());
            int iValue = Default;
            // A stored value that does not parse, such as "abc", gives Default.
            if (!int.TryParse(value, out iValue))
            {
                iValue = Default;
            }
            return iValue;
        }

        public static bool Read(string Name, bool Default)
        {
            string value = Read(Name, Default ? "true" : "false");
            // Only "true" in any case counts as true; anything else, e.g. "yes", is false.
            return String.Compare(value, "true", true) == 0;
        }

        public static void Save(string Name, string Value)
        {
            try
            {
                using (RegistryKey key = GetSettingsKey())
                {
                    key.SetValue(Name, Value);
                }
            }
            catch (Exception) { }
        }

        public static void Save(string Name, bool Value)
        {
            Save(Name, Value ? "true" : "false");
        }

        public static void Save(string Name, int Value)
        {
            Save(Name, Value.ToString());
        }

        static RegistryKey GetSettingsKey()
        {
            return Registry.CurrentUser.CreateSubKey("Software\\BRARANIX\\SolutionBuilder\\Settings");
        }

        public static string GetCollectionWidthName(Object Collection)
        {
            return GetCollectionSettingName(Collection, "ListWidth");
        }

        public static string GetCollectionSettingName(Object Collection, string Name)
        {
            // Prefixes the setting with the collection's runtime type name, e.g.
            // SetValueTablesCollection with "ListWidth" gives "SetValueTablesCollectionListWidth".
            return Collection.GetType().Name + Name;
        }

        public static void RestoreWindowBounds(System.Windows.Forms.Form f)
        {
            bool isMax = Read("Maximized", false);
            int x = Read("X", -1);
            int y = Read("Y", -1);
            int width = Read("Width", 0);
            int height = Read("Height", 0);
            // Restores only when both sizes are over 20 and both coordinates are positive, so the
            // defaults (-1, -1, 0, 0) or a window saved at x = 0 leave the form where Windows
            // places it.
            if ((width > 20) && (height > 20) && (x > 0) && (y > 0))
            {
                f.StartPosition = FormStartPosition.Manual;
                if (isMax)
                {
                    f.WindowState = FormWindowState.Maximized;
                    f.DesktopBounds = new Rectangle(x, y, width, height);
                }
                else
                {
                    f.Location = new Point(x, y);
                    f.Width = width;
                    f.Height = height;
                }
            }
        }

        public static void SaveWindowBounds(System.Windows.Forms.Form f)
        {
            bool isMax = (FormWindowState.Maximized == f.WindowState);
            Save("Maximized", isMax);
            Rectangle rect;
            // A maximized form's RestoreBounds is saved, so the stored size is its normal one
            // rather than the screen-filling one.
            if (isMax)
            {
                rect = f.RestoreBounds;
            }
            else
            {
                rect = f.Bounds;
            }
            Save("X", rect.X);
            Save("Y", rect.Y);
            Save("Width", rect.Width);
            Save("Height", rect.Height);
        }
    }
}
