/*
 * Holds the window positions, sizes and display flags for three mapping dialog variants (implicit,
 * explicit and modeless) as static properties. It copies them between those properties and the
 * applicationSettings section of the DLL's own config file. Load and Save open "<assembly
 * name>.dll.config" next to the executing assembly and take the first section of the group. They
 * hand each key name to ReadValue or SetValue, which find the property with the same name by
 * reflection and convert the value by its type. Call Load before using the properties and Save at
 * shutdown; any failure is swallowed silently.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using System.Xml;

namespace Model
{
    public static class AppConfig
    {
        /// <summary>
        /// Appended to the assembly name to form the path passed to OpenExeConfiguration, which
        /// adds ".config" itself.
        /// </summary>
        private const string k_DLLNAME = ".dll";
        /// <summary>
        /// Name of the section group that holds the settings; only its first section is read and
        /// written.
        /// </summary>
        private const string K_APPLICATIONSETTINGSGROUP = "applicationSettings";

        /// <summary>
        /// 設定値をLoadするには、プロパティにアクセスする前に、アプリ起動時にLoad メソッドをよぶこと
        /// </summary>
        public static void Load()
        {
            // Reading stops at the first key that is missing or fails to parse. The exception ends
            // the try block, so that key and every later one keep their previous values, normally
            // the defaults declared below.
            try
            {
                // プロパティにアクセスすると、初回はファイルがロックされない。2回目以降は、
                // ApplicationSettingsBase 内で保持しているSettingsContext に保存された値が返されるため
                // xmlのjoin読み込み前に、プロパティにアクセスすることで、初回プロパティアクセスしなくてなる
                string dllName = AssemblyHelper.DllAssemblyName + k_DLLNAME;
                // The path is built from the directory of the executing assembly, so the config
                // file must sit beside the DLL.
                ClientSettingsSection s = (ClientSettingsSection)ConfigurationManager.OpenExeConfiguration(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), dllName))
                    .SectionGroups[K_APPLICATIONSETTINGSGROUP].Sections[0];    // 今のところ1つしかない

                // implicitのキーの値を読み込み
                ReadValue(s, "ImplicitMappingLocation");
                ReadValue(s, "ImplicitMappingClientSize");
                ReadValue(s, "ImplicitMappingPane1Size");
                ReadValue(s, "ImplicitMappingPane2Size");
                ReadValue(s, "ImplicitMappingPane3Size");
                ReadValue(s, "ImplicitMappingPane4Size");
                ReadValue(s, "ImplicitMappingPane5Size");
                ReadValue(s, "ImplicitShowBlock");
                ReadValue(s, "ImplicitShowPropInfo");
                ReadValue(s, "ImplicitShowAllPane");
                ReadValue(s, "ImplicitDisplayMapEditWhenMapping");

                // explicitのキーの値を読み込み
                ReadValue(s, "ExplicitMappingLocation");
                ReadValue(s, "ExplicitMappingClientSize");
                ReadValue(s, "ExplicitMappingPane1Size");
                ReadValue(s, "ExplicitMappingPane2Size");
                ReadValue(s, "ExplicitMappingPane3Size");
                ReadValue(s, "ExplicitMappingPane4Size");
                ReadValue(s, "ExplicitMappingPane5Size");
                ReadValue(s, "ExplicitShowBlock");
                ReadValue(s, "ExplicitShowPropInfo");
                ReadValue(s, "ExplicitShowAllPane");
                ReadValue(s, "ExplicitDisplayMapEditWhenMapping");

                // modelessのキーの値を読み込み
                ReadValue(s, "ModelessMappingLocation");
                ReadValue(s, "ModelessMappingClientSize");
                ReadValue(s, "ModelessMappingPane1Size");
                ReadValue(s, "ModelessMappingPane2Size");
                ReadValue(s, "ModelessMappingPane3Size");
                ReadValue(s, "ModelessMappingPane4Size");
                ReadValue(s, "ModelessMappingPane5Size");
                ReadValue(s, "ModelessShowBlock");
                ReadValue(s, "ModelessShowPropInfo");
                ReadValue(s, "ModelessShowAllPane");
                ReadValue(s, "ModelessDisplayMapEditWhenMapping");
            }
            catch (Exception)
            {
                // 表示できる場所がないので、一旦スルー
            }
        }

        /// <summary>
        /// 設定値を保存するには、アプリ終了時に Save メソッドをよぶこと
        /// </summary>
        public static void Save()
        {
            try
            {
                // Save opens the file again and keeps the Configuration object, because that
                // object is needed to write the file back.
                string dllName = AssemblyHelper.DllAssemblyName + k_DLLNAME;
                Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), dllName));
                // Each SetValue call edits the raw XML of its setting only in memory, and nothing
                // reaches disk until config.Save. A throw from any key abandons the whole save,
                // and the file stays unchanged.
                ClientSettingsSection s = (ClientSettingsSection)config
                    .SectionGroups[K_APPLICATIONSETTINGSGROUP].Sections[0];   // 今のところ1つしかない

                // implicitのキーの値を書き込み
                SetValue(s, "ImplicitMappingLocation");
                SetValue(s, "ImplicitMappingClientSize");
                SetValue(s, "ImplicitMappingPane1Size");
                SetValue(s, "ImplicitMappingPane2Size");
                SetValue(s, "ImplicitMappingPane3Size");
                SetValue(s, "ImplicitMappingPane4Size");
                SetValue(s, "ImplicitMappingPane5Size");
                SetValue(s, "ImplicitShowBlock");
                SetValue(s, "ImplicitShowPropInfo");
                SetValue(s, "ImplicitShowAllPane");
                SetValue(s, "ImplicitDisplayMapEditWhenMapping");

                // explicitのキーの値を書き込み
                SetValue(s, "ExplicitMappingLocation");
                SetValue(s, "ExplicitMappingClientSize");
                SetValue(s, "ExplicitMappingPane1Size");
                SetValue(s, "ExplicitMappingPane2Size");
                SetValue(s, "ExplicitMappingPane3Size");
                SetValue(s, "ExplicitMappingPane4Size");
                SetValue(s, "ExplicitMappingPane5Size");
                SetValue(s, "ExplicitShowBlock");
                SetValue(s, "ExplicitShowPropInfo");
                SetValue(s, "ExplicitShowAllPane");
                SetValue(s, "ExplicitDisplayMapEditWhenMapping");

                // modelessのキーの値を書き込み
                SetValue(s, "ModelessMappingLocation");
                SetValue(s, "ModelessMappingClientSize");
                SetValue(s, "ModelessMappingPane1Size");
                SetValue(s, "ModelessMappingPane2Size");
                SetValue(s, "ModelessMappingPane3Size");
                SetValue(s, "ModelessMappingPane4Size");
                SetValue(s, "ModelessMappingPane5Size");
                SetValue(s, "ModelessShowBlock");
                SetValue(s, "ModelessShowPropInfo");
                SetValue(s, "ModelessShowAllPane");
                SetValue(s, "ModelessDisplayMapEditWhenMapping");

                // Minimal mode writes only changed properties. forceSaveAll set to true writes the
                // section even if the configuration system records no change, since the settings
                // were edited through their raw XML.
                config.Save(ConfigurationSaveMode.Minimal, true);
            }
            catch (Exception)
            {
                // 表示できる場所がないので、一旦スルー
            }
        }

        /// <summary>
        /// Finds the setting element with the property's name and parses its inner text by the
        /// property's type. A setting missing from the file raises InvalidOperationException and an
        /// unhandled type raises InvalidCastException; Load's catch absorbs both.
        /// </summary>
        private static void ReadValue(ClientSettingsSection section, string propertyName)
        {
            // GetProperty is case-sensitive and finds only public members, so each key string in
            // Load and Save must match a public static property name exactly.
            PropertyInfo p = typeof(AppConfig).GetProperty(propertyName);
            SettingElement element = section.Settings.Get(p.Name);
            if (element == null)
            {
                throw new InvalidOperationException(
                    string.Format("Failed to reload config. Cannot find this property: {0}"
                    , p.Name));
            }

            if (p.PropertyType == typeof(string))
            {
                // The text is used as-is; a self-closing element gives an empty string.
                p.SetValue(null, element?.Value.ValueXml.InnerText);
            }
            else if (p.PropertyType == typeof(int))
            {
                p.SetValue(null, int.Parse(element?.Value.ValueXml.InnerText));
            }
            else if (p.PropertyType == typeof(Point))
            {
                // Point and Size are stored as "a, b". The text is split on the comma, and
                // int.Parse tolerates the leading space, so "292, 327" gives 292 and 327. Any
                // parts after the second are ignored.
                Point value = new Point(int.Parse(element?.Value.ValueXml.InnerText.Split(',')[0]), int.Parse(element?.Value.ValueXml.InnerText.Split(',')[1]));
                p.SetValue(null, value);
            }
            else if (p.PropertyType == typeof(Size))
            {
                Size value = new Size(int.Parse(element?.Value.ValueXml.InnerText.Split(',')[0]), int.Parse(element?.Value.ValueXml.InnerText.Split(',')[1]));
                p.SetValue(null, value);
            }
            else if (p.PropertyType == typeof(bool))
            {
                // bool.Parse accepts "True" or "False" in any letter case, which matches what
                // SetValue writes.
                p.SetValue(null, bool.Parse(element?.Value.ValueXml.InnerText));
            }
            else if (p.PropertyType == typeof(List<string>))
            {
                List<String> listValue = new List<string>();
                // A list is stored as a nested element: the first child element of the value is
                // the container, and each of its element children contributes its text as one
                // entry, in document order.
                var v = element?.Value.ValueXml.ChildNodes.OfType<XmlElement>().FirstOrDefault().ChildNodes.OfType<XmlElement>();
                foreach (var item in v)
                {
                    string value = item.InnerText;
                    listValue.Add(value);
                }
                p.SetValue(null, listValue);
            }
            else
            {
                throw new InvalidCastException(
                    string.Format("Failed to reload config. Cannot cast this type: {0}"
                    , p.PropertyType));
            }
        }

        /// <summary>
        /// Mirror of ReadValue. It requires the setting with the same name to exist, then writes
        /// the property's current value into that setting's XML text in the format ReadValue
        /// parses.
        /// </summary>
        private static void SetValue(ClientSettingsSection section, string propertyName)
        {
            PropertyInfo p = typeof(AppConfig).GetProperty(propertyName);

            if (section.Settings.Get(p.Name) == null)
            {
                throw new InvalidOperationException(
                    string.Format("Failed to reload config. Cannot find this property: {0}"
                    , p.Name));
            }

            if (p.PropertyType == typeof(string))
            {
                XmlElement xmlElement = (XmlElement)section.Settings.Get(p.Name).Value.ValueXml;
                string value = p.GetValue(null).ToString();
                if (string.IsNullOrEmpty(value))
                {
                    // カスタム設定では、emptyはnullが返却されたプロパティは""を返却するので
                    // xmlに、<string />を登録する
                    xmlElement.IsEmpty = true;
                }
                else
                {
                    xmlElement.InnerText = value;
                }
            }
            else if (p.PropertyType == typeof(int))
            {
                section.Settings.Get(p.Name).Value.ValueXml.InnerText = p.GetValue(null).ToString();
            }
            else if (p.PropertyType == typeof(Point))
            {
                Point value = (Point)p.GetValue(null);
                // Written as "X, Y" with a space, which ReadValue splits back on the comma; for
                // example, Point(0, 0) is stored as "0, 0".
                section.Settings.Get(p.Name).Value.ValueXml.InnerText = string.Format("{0}, {1}", value.X, value.Y);
            }
            else if (p.PropertyType == typeof(Size))
            {
                Size value = (Size)p.GetValue(null);
                section.Settings.Get(p.Name).Value.ValueXml.InnerText = string.Format("{0}, {1}", value.Width, value.Height);
            }
            else if (p.PropertyType == typeof(bool))
            {
                // bool.ToString gives "True" or "False", which bool.Parse reads back.
                section.Settings.Get(p.Name).Value.ValueXml.InnerText = p.GetValue(null).ToString();
            }
            else
            {
                throw new InvalidCastException(
                    string.Format("Failed to reload config. Cannot cast this type: {0}"
                    , p.PropertyType));
            }
        }

        /// <summary>
        /// These defaults apply when Load is not called or stops before it reaches a key. The
        /// implicit, explicit and modeless sets have identical defaults.
        /// </summary>
        public static System.Drawing.Point ImplicitMappingLocation { get; set; } = new System.Drawing.Point(0, 0);
        public static System.Drawing.Size ImplicitMappingClientSize { get; set; } = new System.Drawing.Size(1030, 813);
        public static System.Drawing.Size ImplicitMappingPane1Size { get; set; } = new System.Drawing.Size(292, 327);
        public static System.Drawing.Size ImplicitMappingPane2Size { get; set; } = new System.Drawing.Size(292, 216);
        public static System.Drawing.Size ImplicitMappingPane3Size { get; set; } = new System.Drawing.Size(418, 548);
        public static System.Drawing.Size ImplicitMappingPane4Size { get; set; } = new System.Drawing.Size(274, 548);
        public static System.Drawing.Size ImplicitMappingPane5Size { get; set; } = new System.Drawing.Size(994, 156);
        /// <summary>
        /// In each variant, three flags default to true and DisplayMapEditWhenMapping defaults to
        /// false.
        /// </summary>
        public static bool ImplicitShowBlock { get; set; } = true;
        public static bool ImplicitShowPropInfo { get; set; } = true;
        public static bool ImplicitShowAllPane { get; set; } = true;
        public static bool ImplicitDisplayMapEditWhenMapping { get; set; } = false;

        /// <summary>
        /// The explicit set mirrors the implicit set key for key. Adding a setting means adding the
        /// property, its entry in the config file, and a call in both Load and Save.
        /// </summary>
        public static System.Drawing.Point ExplicitMappingLocation { get; set; } = new System.Drawing.Point(0, 0);
        public static System.Drawing.Size ExplicitMappingClientSize { get; set; } = new System.Drawing.Size(1030, 813);
        public static System.Drawing.Size ExplicitMappingPane1Size { get; set; } = new System.Drawing.Size(292, 327);
        public static System.Drawing.Size ExplicitMappingPane2Size { get; set; } = new System.Drawing.Size(292, 216);
        public static System.Drawing.Size ExplicitMappingPane3Size { get; set; } = new System.Drawing.Size(418, 548);
        public static System.Drawing.Size ExplicitMappingPane4Size { get; set; } = new System.Drawing.Size(274, 548);
        public static System.Drawing.Size ExplicitMappingPane5Size { get; set; } = new System.Drawing.Size(994, 156);
        public static bool ExplicitShowBlock { get; set; } = true;
        public static bool ExplicitShowPropInfo { get; set; } = true;
        public static bool ExplicitShowAllPane { get; set; } = true;
        public static bool ExplicitDisplayMapEditWhenMapping { get; set; } = false;

        /// <summary>
        /// The same eleven properties again, for the modeless variant.
        /// </summary>
        public static System.Drawing.Point ModelessMappingLocation { get; set; } = new System.Drawing.Point(0, 0);
        public static System.Drawing.Size ModelessMappingClientSize { get; set; } = new System.Drawing.Size(1030, 813);
        public static System.Drawing.Size ModelessMappingPane1Size { get; set; } = new System.Drawing.Size(292, 327);
        public static System.Drawing.Size ModelessMappingPane2Size { get; set; } = new System.Drawing.Size(292, 216);
        public static System.Drawing.Size ModelessMappingPane3Size { get; set; } = new System.Drawing.Size(418, 548);
        public static System.Drawing.Size ModelessMappingPane4Size { get; set; } = new System.Drawing.Size(274, 548);
        public static System.Drawing.Size ModelessMappingPane5Size { get; set; } = new System.Drawing.Size(994, 156);
        public static bool ModelessShowBlock { get; set; } = true;
        public static bool ModelessShowPropInfo { get; set; } = true;
        public static bool ModelessShowAllPane { get; set; } = true;
        public static bool ModelessDisplayMapEditWhenMapping { get; set; } = false;
    }
}
