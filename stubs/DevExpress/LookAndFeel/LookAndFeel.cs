// Stand-in for DevExpress WinForms (DevExpress.LookAndFeel, DevExpress.Skins): skin names are kept, controls paint in the plain WinForms style.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }
    public enum SkinStyle { DevExpress, Office2019Colorful, Basic, Bezier, WXI, VisualStudio2013Dark, Office2016Colorful }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UserLookAndFeel : IDisposable
    {
        static UserLookAndFeel def;
        public static UserLookAndFeel Default { get { return def ?? (def = new UserLookAndFeel(null) { UseDefaultLookAndFeel = false }); } }
        readonly object owner;
        string skinName;
        LookAndFeelStyle style = LookAndFeelStyle.Skin;
        public UserLookAndFeel(object owner) { this.owner = owner; }
        public event EventHandler StyleChanged;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
        public string SkinName { get { return UseDefaultLookAndFeel && this != Default ? Default.SkinName : skinName ?? "DevExpress Style"; } set { skinName = value; OnChanged(); } }
        public LookAndFeelStyle Style { get { return UseDefaultLookAndFeel && this != Default ? Default.Style : style; } set { style = value; OnChanged(); } }
        public object Owner { get { return owner; } }
        public void SetSkinStyle(string skinName) { style = LookAndFeelStyle.Skin; SkinName = skinName; UseDefaultLookAndFeel = this == Default ? false : UseDefaultLookAndFeel; }
        public void SetSkinStyle(SkinStyle skin) { SetSkinStyle(skin.ToString()); }
        /// <summary>
        /// The palette argument is ignored here, unlike DevExpress, which applies the named palette
        /// of the skin.
        /// </summary>
        public void SetSkinStyle(string skinName, string palette) { SetSkinStyle(skinName); }
        public void SetDefaultStyle() { style = LookAndFeelStyle.Skin; skinName = null; OnChanged(); }
        public void SetStyle(LookAndFeelStyle s, bool useWindowsXPTheme, bool useDefault) { style = s; UseWindowsXPTheme = useWindowsXPTheme; UseDefaultLookAndFeel = useDefault; OnChanged(); }
        public void Assign(UserLookAndFeel o) { if (o == null) return; skinName = o.skinName; style = o.style; UseDefaultLookAndFeel = o.UseDefaultLookAndFeel; OnChanged(); }
        public void Reset() { skinName = null; style = LookAndFeelStyle.Skin; UseDefaultLookAndFeel = true; }
        void OnChanged() { StyleChanged?.Invoke(this, EventArgs.Empty); if (this == Default) DefaultChanged?.Invoke(this, EventArgs.Empty); }
        internal static event EventHandler DefaultChanged;
        public void Dispose() { }
    }

    /// <summary>Component that sets the application's default look and feel.</summary>
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }

    public static class LookAndFeelHelper
    {
    }
}

namespace DevExpress.Skins
{
    /// <summary>Registry of skin names (plain list: the stand-in draws every skin alike).</summary>
    public class SkinManager
    {
        static readonly SkinManager def = new SkinManager();
        public static SkinManager Default { get { return def; } }
        public List<SkinContainer> Skins { get; } = new List<SkinContainer> { new SkinContainer("DevExpress Style"), new SkinContainer("Office 2019 Colorful"), new SkinContainer("Basic") };
        /// <summary>
        /// Does nothing here, unlike DevExpress, which lets forms draw skinned title bars.
        /// </summary>
        public static void EnableFormSkins() { }
        public void RegisterSkin(string name) { if (!Skins.Exists(s => s.SkinName == name)) Skins.Add(new SkinContainer(name)); }
    }

    public class SkinContainer
    {
        public SkinContainer(string name) { SkinName = name; }
        public string SkinName { get; }
    }

}
