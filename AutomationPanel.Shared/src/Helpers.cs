using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

namespace Console.Shared
{
    /// <summary>Reading and writing values as child elements of an XML node (layouts, panels, settings).</summary>
    public static class Xml
    {
        private static string ToText<T>(T value)
        {
            object o = value;
            if (o == null) return "";
            if (o is string) return (string)o;
            if (o is bool) return ((bool)o) ? "True" : "False";
            if (o is Enum) return EnumName(o);
            var tc = TypeDescriptor.GetConverter(o.GetType());
            return tc.ConvertToInvariantString(o);
        }

        /// <summary>The first declared name of an enum value (later names are aliases), or the flags/number text.</summary>
        public static string EnumName(object value)
        {
            foreach (FieldInfo fi in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).OrderBy(f => f.MetadataToken))
                if (fi.GetValue(null).Equals(value)) return fi.Name;
            return value.ToString();
        }

        private static bool FromText<T>(string text, out T value)
        {
            value = default(T);
            if (text == null) return false;
            Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (t == typeof(string)) { value = (T)(object)text; return true; }
                if (t.IsEnum) { value = (T)Enum.Parse(t, text.Trim(), true); return true; }
                var tc = TypeDescriptor.GetConverter(t);
                value = (T)tc.ConvertFromInvariantString(text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The value of the child element Name, or Default when it is missing or unreadable.</summary>
        public static T ReadChildElement<T>(this XmlNode node, string Name, T Default = default(T))
        {
            XmlNode n = node?.SelectSingleNode(Name);
            T value;
            return n != null && FromText(n.InnerText, out value) ? value : Default;
        }

        /// <summary>Sets (or with Add appends) the child element Name to the value.</summary>
        public static XmlNode WriteChildElement<T>(this XmlNode node, string Name, T Value, bool Add = false)
        {
            XmlDocument doc = node as XmlDocument ?? node.OwnerDocument;
            XmlNode n = Add ? null : node.SelectSingleNode(Name);
            if (n == null)
            {
                n = doc.CreateElement(Name);
                node.AppendChild(n);
            }
            n.InnerText = ToText(Value);
            return n;
        }

        /// <summary>Reads the child element Name into the property Name of obj, or writes the property to it.</summary>
        public static void ReadWritePropertyElement<T>(bool Read, XmlNode node, object obj, string Name, T Default)
        {
            PropertyInfo pi = obj.GetType().GetProperty(Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            if (pi == null) throw new ArgumentException(obj.GetType().Name + " has no property " + Name);
            if (Read)
            {
                if (pi.CanWrite)
                    pi.SetValue(obj, ReadChildElement(node, Name, Default), null);
            }
            else
            {
                WriteChildElement(node, Name, pi.GetValue(obj, null) ?? Default);
            }
        }

        /// <summary>Removes the child elements named Name.</summary>
        public static void RemoveChildElement(this XmlNode node, string Name)
        {
            foreach (XmlNode n in node.SelectNodes(Name)) node.RemoveChild(n);
        }

        public static string ReadAttribute(this XmlNode node, string Name, string Default)
        {
            XmlAttribute a = node?.Attributes?[Name];
            return a != null ? a.Value : Default;
        }

        public static void WriteAttribute(this XmlNode node, string Name, string Value)
        {
            XmlDocument doc = node.OwnerDocument;
            XmlAttribute a = node.Attributes[Name];
            if (a == null)
            {
                a = doc.CreateAttribute(Name);
                node.Attributes.Append(a);
            }
            a.Value = Value ?? "";
        }

        /// <summary>Selects the node at Path; unless SelectOnly, the missing elements of the path are made.</summary>
        public static XmlNode CreateSelectNode(bool SelectOnly, XmlNode root, string Path)
        {
            XmlNode n = root.SelectSingleNode(Path);
            if (n != null || SelectOnly) return n;
            XmlDocument doc = root as XmlDocument ?? root.OwnerDocument;
            XmlNode cur = root;
            foreach (string part in Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                XmlNode next = cur.SelectSingleNode(part);
                if (next == null)
                {
                    if (cur is XmlDocument && ((XmlDocument)cur).DocumentElement != null) return null; // a second root can't be made
                    next = doc.CreateElement(part);
                    cur.AppendChild(next);
                }
                cur = next;
            }
            return cur;
        }

        /// <summary>A "Position" element holding the bounds of the control.</summary>
        public static XmlNode SaveFormBounds(Control c, XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("Position");
            Rectangle r = c.Bounds;
            var parent = c.Parent as ScrollableControl;
            if (parent != null && !(c is Form && ((Form)c).TopLevel)) r.Offset(-parent.DisplayRectangle.X, -parent.DisplayRectangle.Y);
            WriteChildElement(e, "X", r.X);
            WriteChildElement(e, "Y", r.Y);
            WriteChildElement(e, "Width", r.Width);
            WriteChildElement(e, "Height", r.Height);
            Form f = c as Form;
            if (f != null && f.WindowState != FormWindowState.Normal)
                WriteChildElement(e, "WindowState", f.WindowState);
            return e;
        }

        /// <summary>The bounds of a "Position" element ((-1,-1,-1,-1) when missing); ShadowAvailable tells whether a window state was kept.</summary>
        public static void RestoreFormBounds(XmlNode node, out Rectangle rect, out bool ShadowAvailable)
        {
            rect = new Rectangle(-1, -1, -1, -1);
            ShadowAvailable = false;
            if (node == null) return;
            rect = new Rectangle(ReadChildElement(node, "X", -1), ReadChildElement(node, "Y", -1), ReadChildElement(node, "Width", -1), ReadChildElement(node, "Height", -1));
            ShadowAvailable = node.SelectSingleNode("WindowState") != null;
        }

        public static void RestoreFormBounds(Control c, XmlNode node)
        {
            Rectangle r;
            bool state;
            RestoreFormBounds(node, out r, out state);
            if (r.Width < 0 || r.Height < 0) return;
            var parent = c.Parent as ScrollableControl;
            if (parent != null && !(c is Form && ((Form)c).TopLevel)) r.Offset(parent.DisplayRectangle.X, parent.DisplayRectangle.Y);
            c.Bounds = r;
            Form f = c as Form;
            if (f != null && state) f.WindowState = ReadChildElement(node, "WindowState", FormWindowState.Normal);
        }
    }

    /// <summary>Shows enum values by their Description(Localized) text and reads them back.</summary>
    public class EnumDescriptionConverter : EnumConverter
    {
        private readonly Type _Type;

        public EnumDescriptionConverter(Type type) : base(type)
        {
            _Type = type;
        }

        /// <summary>The field of an enum value: of several names for it, the one with a description, else the first declared.</summary>
        public static FieldInfo DeclaredField(object value)
        {
            FieldInfo first = null;
            foreach (FieldInfo fi in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).OrderBy(f => f.MetadataToken))
            {
                if (!fi.GetValue(null).Equals(value)) continue;
                if (Attribute.IsDefined(fi, typeof(DescriptionAttribute))) return fi;
                if (first == null) first = fi;
            }
            return first ?? value.GetType().GetField(value.ToString());
        }

        public static string GetDescription(object value)
        {
            if (value == null) return "";
            // a value may have several names; the one with a description is shown
            foreach (FieldInfo fi in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).OrderBy(f => f.MetadataToken))
            {
                if (!fi.GetValue(null).Equals(value)) continue;
                var da = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
                if (da != null) return da.Description;
            }
            return Xml.EnumName(value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == _Type)
                return GetDescription(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
                foreach (FieldInfo fi in _Type.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    object v = fi.GetValue(null);
                    if (string.Equals(GetDescription(v), s, StringComparison.OrdinalIgnoreCase)) return v;
                }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>Event types of the system log (SysLogEvent.Type).</summary>
    public static class SYSLOG_MSG_TYPE
    {
        public const short LOG = 0;
        public const short ERROR = 1;
        public const short LIMITS_CHANGE = 2;
        public const short COMMENT = 3;
        public const short SECURITY = 4;
        public const short MAIL = 5;
        public const short USER_ATTENTION_REQUIRED = 6;
    }

    public static class PanelHelper
    {
        /// <summary>The panel a frame hosts (the frame itself when it is not a ChildForm).</summary>
        public static Control GetPanelUserControl(this Control frame)
        {
            ChildForm cf = frame as ChildForm;
            if (cf != null) return cf.Panel;
            // a dock panel (toolbar) or a window hosting one panel: the panel it holds
            if (frame is DevExpress.XtraBars.Docking.DockPanel dp)
            {
                Control host = dp.ControlContainer != null && dp.ControlContainer.Controls.Count > 0 ? dp.ControlContainer : dp;
                foreach (Control c in host.Controls)
                    if (c is UserControl || c is Form) return c;
                return null;
            }
            if (frame is Form)
                foreach (Control c in frame.Controls)
                    if (c is UserControl) return c;
            return frame;
        }

        /// <summary>The folder of the panel plug-ins and system panel templates: "Panels" beside the program.</summary>
        public static string GetPanelsPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Panels");
        }
    }

    public static class TypeHelper
    {
        /// <summary>The DisplayName (or DisplayNameLocalized) of a type, else its name.</summary>
        public static string GetDisplayName(Type t)
        {
            var dn = (DisplayNameAttribute)Attribute.GetCustomAttribute(t, typeof(DisplayNameAttribute));
            return dn != null && !string.IsNullOrEmpty(dn.DisplayName) ? dn.DisplayName : t.Name;
        }
    }

    public static class ImageHelper
    {
        /// <summary>Loads an image without keeping the file open; null (and the reason in Error) when it can't be read.</summary>
        public static Image FromFile(string FilePath, out string Error)
        {
            Error = null;
            try
            {
                string path = INI.MapFile(FilePath);
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var img = Image.FromStream(fs))
                    return new Bitmap(img);
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                return null;
            }
        }
    }

    public static class CursorHelper
    {
        /// <summary>A cursor drawn from a bitmap with its hot spot at (xHot, yHot).</summary>
        public static Cursor CreateCursor(Bitmap bmp, int xHot, int yHot)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    // a .cur file: ICONDIR + ICONDIRENTRY + PNG image
                    byte[] png;
                    using (var p = new MemoryStream()) { bmp.Save(p, System.Drawing.Imaging.ImageFormat.Png); png = p.ToArray(); }
                    var w = new BinaryWriter(ms);
                    w.Write((short)0); w.Write((short)2); w.Write((short)1);
                    w.Write((byte)(bmp.Width >= 256 ? 0 : bmp.Width)); w.Write((byte)(bmp.Height >= 256 ? 0 : bmp.Height));
                    w.Write((byte)0); w.Write((byte)0);
                    w.Write((short)xHot); w.Write((short)yHot);
                    w.Write(png.Length); w.Write(22);
                    w.Write(png);
                    ms.Position = 0;
                    return new Cursor(ms);
                }
            }
            catch (Exception)
            {
                return Cursors.Cross;
            }
        }
    }

    /// <summary>Stops and restarts the painting of a control while many children change.</summary>
    public static class DrawingControl
    {
        private const int WM_SETREDRAW = 0x000B;

        public static void SuspendDrawing(Control c)
        {
            if (c == null) return;
            c.SuspendLayout();
            SetRedraw.Suspend(c);
        }

        public static void ResumeDrawing(Control c, bool Refresh = true)
        {
            if (c == null) return;
            SetRedraw.Resume(c);
            c.ResumeLayout();
            if (Refresh) c.Refresh();
        }
    }

    /// <summary>WM_SETREDRAW on a window (ignored where the platform has no such message).</summary>
    public static class SetRedraw
    {
        public static void Suspend(Control c)
        {
            if (c != null && c.IsHandleCreated && Environment.OSVersion.Platform == PlatformID.Win32NT)
                NativeMethods.SendMessage(c.Handle, 0x000B, IntPtr.Zero, IntPtr.Zero);
        }

        public static void Resume(Control c)
        {
            if (c != null && c.IsHandleCreated && Environment.OSVersion.Platform == PlatformID.Win32NT)
                NativeMethods.SendMessage(c.Handle, 0x000B, new IntPtr(1), IntPtr.Zero);
            c?.Invalidate(true);
        }
    }

    public static class DrawingHelper
    {
        /// <summary>The dashed frame drawn round a selected item.</summary>
        public static void DrawSelection(Graphics g, Rectangle rc)
        {
            rc.Width -= 1;
            rc.Height -= 1;
            using (var pen = new Pen(SystemColors.Highlight, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                g.DrawRectangle(pen, rc);
        }

        /// <summary>Moves a (screen) rectangle so that it lies on a screen.</summary>
        public static void EnsureVisible(ref Rectangle rc)
        {
            Rectangle wa = Screen.GetWorkingArea(rc);
            if (rc.Right > wa.Right) rc.X = wa.Right - rc.Width;
            if (rc.Bottom > wa.Bottom) rc.Y = wa.Bottom - rc.Height;
            if (rc.X < wa.X) rc.X = wa.X;
            if (rc.Y < wa.Y) rc.Y = wa.Y;
        }
    }

    public static class PopupHelper
    {
        /// <summary>
        /// Shows a panel's context menu at the mouse; with ShowActions (the menu is for this one
        /// panel) the panel's own Actions join it while it is open.
        /// </summary>
        public static void ShowPanelPopupMenu(object panel, DevExpress.XtraBars.PopupMenu menu, bool ShowActions = true)
        {
            if (menu == null) return;
            var added = new List<DevExpress.XtraBars.BarItemLink>();
            var actions = ShowActions ? (panel as IConsolePanel)?.Actions : null;
            if (actions != null)
                foreach (var l in actions.ItemLinks.ToList())
                    added.Add(menu.ItemLinks.Add(l.Item, added.Count == 0));
            EventHandler closeUp = null;
            closeUp = (s, e) => { menu.CloseUp -= closeUp; added.ForEach(menu.ItemLinks.Remove); };
            menu.CloseUp += closeUp;
            menu.ShowPopup(Control.MousePosition);
        }

        /// <summary>Gives the control the focus before its popup menu opens, so the menu acts on it.</summary>
        public static void FixFocusBehavior(Control c, object sender = null, EventArgs e = null)
        {
            if (c != null && !c.ContainsFocus && c.CanFocus) c.Focus();
        }
    }

    /// <summary>Copies of lists and objects (for undo).</summary>
    public static class Clonable
    {
        /// <summary>A copy of one object (Default when it is null).</summary>
        public static T Clone<T>(T Value, T Default)
        {
            if (Value == null) return Default;
            return Utility.Clone(Value);
        }

        /// <summary>A copy of one object (as Utility.Clone makes it).</summary>
        public static T Clone<T>(T Value)
        {
            return Value == null ? Value : Utility.Clone(Value);
        }

        /// <summary>A new list of the items (each cloned when it can be).</summary>
        public static List<T> Clone<T>(List<T> Items)
        {
            return Clone((IEnumerable<T>)Items);
        }

        public static List<T> Clone<T>(IEnumerable<T> Items)
        {
            if (Items == null) return null;
            return Items.Select(x => x is ICloneable ? (T)((ICloneable)x).Clone() : x).ToList();
        }
    }

    /// <summary>Texts shown to the user, translated by the native translation table.</summary>
    public static class Translate
    {
        public static string TranslateString(this string Text)
        {
            if (string.IsNullOrEmpty(Text)) return Text;
            try
            {
                var sb = new StringBuilder(Math.Max(256, Text.Length * 2 + 1));
                if (ConsoleNativeUtil.TranslateString(Text, sb, sb.Capacity) > 0) return sb.ToString();
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
            return Text;
        }
    }

    /// <summary>User permissions (menu security of the logged-in user).</summary>
    public static class SecurityHelper
    {
        /// <summary>True when the user may use the item Name; with ShowAlert a refusal is shown (Message, or a default text).</summary>
        public static bool CheckMenu(string Name, bool ShowAlert = false, string Message = null, bool Quiet = false)
        {
            bool ok = ConsoleNativeUtil.CheckMenuSecurity(Name);
            if (!ok && ShowAlert && !Quiet)
                MessageBox.Show(string.IsNullOrEmpty(Message) ? "You do not have permission for \"" + Name + "\"." : Message,
                    AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return ok;
        }
    }

    public static class ControlHelper
    {
        /// <summary>Asks the first IPermissionProvider among the parents (the layout); true when there is none.</summary>
        public static bool HasPermission(Control c, string Name)
        {
            for (Control p = c; p != null; p = p.Parent)
            {
                var pp = p as IPermissionProvider;
                if (pp != null) return pp.HasPermission(Name);
            }
            return SecurityHelper.CheckMenu(Name, false);
        }
    }

    /// <summary>Licence of the suite (dongle / licence server through torsanor.dll). There is no way round it.</summary>
    public static class SecurityKey
    {
        public const string TORSANOR_DLL = "torsanor.dll";

        public enum Product
        {
            PRODUCT_NONE = 0,
            PRODUCT_calneNix = 3999,
            PRODUCT_AV_EDIT_1000HZ = 4100,
        }

        [DllImport(TORSANOR_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool ProductLicensedEx([MarshalAs(UnmanagedType.LPStr)] string productName, int productNumber, int featureNumber, bool bErrorMsg);

        private static bool Licensed(string product, int number, int feature, bool msg)
        {
            try { return ProductLicensedEx(product, number, feature, msg); }
            catch (DllNotFoundException) { return false; }
            catch (EntryPointNotFoundException) { return false; }
        }

        /// <summary>True when the suite is licensed; ProductID/FeatureID give what was found (0 when not).</summary>
        public static bool calneNixLicensed(bool ShowError, ref int ProductID, ref int FeatureID)
        {
            bool ok = Licensed("calneNix", (int)Product.PRODUCT_calneNix, 0, false);
            if (ok)
            {
                ProductID = Licensed("calneNix", (int)Product.PRODUCT_AV_EDIT_1000HZ, 0, false) ? (int)Product.PRODUCT_AV_EDIT_1000HZ : (int)Product.PRODUCT_calneNix;
                FeatureID = 0;
            }
            else
            {
                ProductID = 0;
                FeatureID = 0;
                if (ShowError) ShowUnlicensedError(FeatureID);
            }
            return ok;
        }

        public static bool calneNixLicensedNonModal(ref int ProductID, ref int FeatureID, bool AllowDevelopmentFeatures)
        {
            return calneNixLicensed(false, ref ProductID, ref FeatureID);
        }

        public static bool CheckDongleLocalMaster()
        {
            return Licensed("calneNix.LocalMaster", (int)Product.PRODUCT_calneNix, 1, false);
        }

        public static void ShowUnlicensedError(int FeatureID)
        {
            MessageBox.Show("No valid licence was found" + (FeatureID != 0 ? " (feature " + FeatureID + ")" : "") + ".", AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void LicenseErrorDlgPumpMessages()
        {
            Application.DoEvents();
        }
    }

    /// <summary>Checks that the running program carries a valid code signature.</summary>
    public static class ValidateSign
    {
        public static bool VerifySign(bool ShowError)
        {
            bool ok = false;
            try
            {
                string path = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;
                var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(
                    System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(path));
                ok = cert.Verify();
            }
            catch (Exception)
            {
                ok = false;
            }
            if (!ok && ShowError)
                MessageBox.Show("The program's signature is missing or not valid.", AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return ok;
        }
    }

    /// <summary>A panel type of which one instance may run on this machine (a lock file per type).</summary>
    public static class SingleInstance
    {
        private static readonly Dictionary<long, FileStream> _Open = new Dictionary<long, FileStream>();
        private static long _Next = 0;

        /// <summary>Takes the type; IntPtr.Zero when another instance holds it.</summary>
        public static IntPtr Open(string Name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "AutomationPanel.SingleInstance");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, string.Concat(Name.Split(Path.GetInvalidFileNameChars())) + ".lock");
            try
            {
                var fs = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                lock (_Open)
                {
                    if (_Open.Values.Any(x => string.Equals(x.Name, fs.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        fs.Dispose();
                        return IntPtr.Zero;
                    }
                    _Open[++_Next] = fs;
                    return new IntPtr(_Next);
                }
            }
            catch (IOException)
            {
                return IntPtr.Zero;
            }
        }

        public static void Close(IntPtr h)
        {
            lock (_Open)
            {
                FileStream fs;
                if (_Open.TryGetValue(h.ToInt64(), out fs))
                {
                    fs.Dispose();
                    _Open.Remove(h.ToInt64());
                }
            }
        }
    }

    public static class NativeMethods
    {
        public const int SW_RESTORE = 9;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct STARTUPINFO
        {
            public int cb;
            public string lpReserved, lpDesktop, lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool IsIconic(IntPtr hWnd);
    }

    public static class Utility
    {
        public static T Clone<T>(T o)
        {
            if (o == null) return o;
            var c = o as ICloneable;
            if (c != null) return (T)c.Clone();
            // what cannot be serialized: a panel item (a chart series, a field list) through its properties XML, as a
            // new item of its own; other objects (a schedule page or column) field by field
            if (!o.GetType().IsSerializable)
                return o is IXmlNodeSerialize ? (T)CloneExtensions.Clone<object>(o) : (T)CopyFields(o);
            using (var ms = new MemoryStream())
            {
                var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, o);
                ms.Position = 0;
                return (T)bf.Deserialize(ms);
            }
        }

        /// <summary>
        /// A copy with the same field values, but with copies of the lists (their items copied) and tables it holds, so a
        /// later change of the original does not change the copy; the other objects it refers to (an editor) are shared.
        /// </summary>
        static object CopyFields(object o)
        {
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o);
                    if (v is System.Data.DataTable)
                        f.SetValue(copy, ((System.Data.DataTable)v).Copy());
                    else if (v is IList && !(v is Array))
                    {
                        var l = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object x in (IList)v) l.Add(Clone(x));
                        f.SetValue(copy, l);
                    }
                }
            return copy;
        }
    }

    /// <summary>Splits a command line into the program and its arguments.</summary>
    public static class ProcessHelper
    {
        public static void SplitCmdLine(string CmdLine, ref string Exe, ref string Args)
        {
            string s = (CmdLine ?? "").Trim();
            if (s.StartsWith("\""))
            {
                int end = s.IndexOf('"', 1);
                if (end < 0) end = s.Length;
                Exe = s.Substring(1, end - 1);
                Args = end + 1 < s.Length ? s.Substring(end + 1).Trim() : "";
            }
            else
            {
                int sp = s.IndexOf(' ');
                Exe = sp < 0 ? s : s.Substring(0, sp);
                Args = sp < 0 ? "" : s.Substring(sp + 1).Trim();
            }
        }
    }

    /// <summary>Channel pickers of the Console (the native displays.dll dialogs, here over the RDB channel list).</summary>
    public static class Displays
    {
        /// <summary>Lets the user pick a channel; 1 = picked (the name in Result), 0 = cancelled.</summary>
        public static int SelectChannelNameEx(string OldName, StringBuilder Result, int ResultLen, uint SkipMask, bool BcTS, string APID)
        {
            return SelectChannelNameEx2(OldName, Result, ResultLen, SkipMask, BcTS, APID, null);
        }

        public static int SelectChannelNameEx2(string OldName, StringBuilder Result, int ResultLen, uint SkipMask, bool BcTS, string APID, object Context)
        {
            var names = new List<string>();
            try
            {
                int n = RDB.RDBGetNumChannels();
                for (int i = 0; i < n; i++)
                {
                    string name = RDB.RDBGetChanField2(i, "Channel Name");
                    if (!string.IsNullOrEmpty(name)) names.Add(name);
                }
                names.Sort(StringComparer.OrdinalIgnoreCase);
            }
            catch (DllNotFoundException) { }
            string picked = ListPick(Resources.SELECT_CHANNEL, names, OldName);
            if (picked == null) return 0;
            Result.Length = 0;
            Result.Append(picked.Length >= ResultLen && ResultLen > 0 ? picked.Substring(0, ResultLen - 1) : picked);
            return 1;
        }

        /// <summary>Lets the user pick a procedure (the *.prc files of $SUPPORTDIR\Procedures).</summary>
        public static bool SelectProcedure(ref string Procedure)
        {
            string dir = INI.MapFile("$SUPPORTDIR\\Procedures");
            var names = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.prc").Select(Path.GetFileNameWithoutExtension).OrderBy(x => x).ToList() : new List<string>();
            string picked = ListPick(Resources.SELECT_PROCEDURE, names, Procedure);
            if (picked == null) return false;
            Procedure = picked;
            return true;
        }

        /// <summary>Refreshes an open channel picker after channels changed (the picker here reads the list when it opens,
        /// so there is none to refresh: -1, as for no open picker).</summary>
        public static int RefreshSelectChannelDlg() { return -1; }

        /// <summary>The variable (channel) names a formula uses: each name once, in order; numbers and quoted text are skipped.</summary>
        public static string[] GetFormulaVariables(string Formula)
        {
            if (string.IsNullOrEmpty(Formula)) return new string[0];
            string text = System.Text.RegularExpressions.Regex.Replace(Formula, "\"[^\"]*\"|'[^']*'", " ");
            var names = new List<string>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(text, @"(?<![\w.])(?>[A-Za-z_@][\w.@]*)(?!\s*\()"))
                if (!names.Contains(m.Value)) names.Add(m.Value);
            return names.ToArray();
        }

        public static string GetHexDisplayFormatString(double Value)
        {
            return "0x" + ((long)Value).ToString("X");
        }

        private static string ListPick(string Title, List<string> Items, string Current)
        {
            using (var f = new Form())
            {
                f.Text = Title;
                f.StartPosition = FormStartPosition.CenterParent;
                f.Size = new Size(360, 480);
                f.MinimizeBox = f.MaximizeBox = false;
                var filter = new TextBox { Dock = DockStyle.Top };
                var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                Action fill = () =>
                {
                    list.BeginUpdate();
                    list.Items.Clear();
                    foreach (var s in Items)
                        if (s.IndexOf(filter.Text, StringComparison.OrdinalIgnoreCase) >= 0) list.Items.Add(s);
                    list.EndUpdate();
                };
                filter.TextChanged += (s, e) => fill();
                list.DoubleClick += (s, e) => { if (list.SelectedItem != null) { f.DialogResult = DialogResult.OK; } };
                f.Controls.Add(list);
                f.Controls.Add(filter);
                f.Controls.Add(buttons);
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                fill();
                if (!string.IsNullOrEmpty(Current)) list.SelectedItem = Items.FirstOrDefault(x => string.Equals(x, Current, StringComparison.OrdinalIgnoreCase));
                if (f.ShowDialog() != DialogResult.OK || list.SelectedItem == null) return null;
                return (string)list.SelectedItem;
            }
        }
    }

    /// <summary>Editor of a file path property: an open-file dialog.</summary>
    public class FilePathEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dlg = new OpenFileDialog())
            {
                string cur = value as string;
                if (!string.IsNullOrEmpty(cur)) dlg.FileName = INI.MapFile(cur);
                dlg.CheckFileExists = false;
                if (dlg.ShowDialog() == DialogResult.OK) return INI.ReplacePathWithMacros(dlg.FileName);
            }
            return value;
        }
    }

    /// <summary>Editor of a folder path property: a folder dialog.</summary>
    public class FolderPathEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                string cur = value as string;
                if (!string.IsNullOrEmpty(cur)) dlg.SelectedPath = INI.MapFile(cur);
                if (dlg.ShowDialog() == DialogResult.OK) return INI.ReplacePathWithMacros(dlg.SelectedPath);
            }
            return value;
        }
    }

    /// <summary>
    /// Renames an object through a small text dialog: Text is the name shown and set, Validate
    /// may refuse a new name, Renamed tells that the name changed.
    /// </summary>
    public abstract class RenameHelper<T> where T : class
    {
        public T Object { get; private set; }
        public event EventHandler Renamed;

        protected abstract string Text { get; set; }

        protected virtual bool Validate(string NewName)
        {
            return !string.IsNullOrWhiteSpace(NewName);
        }

        public void BeginRename(T obj)
        {
            if (obj == null) return;
            Object = obj;
            string old = Text;
            using (var dlg = new DlgText("Rename", "Name:", old))
            {
                if (dlg.ShowDialog() != DialogResult.OK) return;
                string name = dlg.Value;
                if (name == old || !Validate(name)) return;
                Text = name;
            }
            Renamed?.Invoke(Object, EventArgs.Empty);
        }
    }

    /// <summary>Renames a form (its caption).</summary>
    public class XtraFormRename : RenameHelper<Form>
    {
        protected override string Text
        {
            get { return Object.Text; }
            set { Object.Text = value; }
        }
    }
}

namespace System.Windows.Forms
{
    /// <summary>user32 calls the Console makes on its windows (by handle).</summary>
    public static class Extensions
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        private static extern IntPtr _GetSystemMenu(IntPtr hWnd, bool bRevert);

        /// <summary>The window's system menu (bRevert: reset it to the default).</summary>
        public static IntPtr GetSystemMenu(this IntPtr hWnd, bool bRevert)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return IntPtr.Zero;
            return _GetSystemMenu(hWnd, bRevert);
        }

        /// <summary>Restores the window if minimized and brings it to the front.</summary>
        public static void ShowWindowTop(this IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero) return;
            Control c = Control.FromHandle(hWnd);
            if (c != null)
            {
                Form f = c.FindForm();
                if (f != null && f.WindowState == FormWindowState.Minimized) f.WindowState = FormWindowState.Normal;
                c.BringToFront();
                f?.Activate();
                return;
            }
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            if (global::Console.Shared.NativeMethods.IsIconic(hWnd)) global::Console.Shared.NativeMethods.ShowWindowAsync(hWnd, global::Console.Shared.NativeMethods.SW_RESTORE);
            global::Console.Shared.NativeMethods.SetForegroundWindow(hWnd);
        }

        /// <summary>The window that has the keyboard focus (of this program); IntPtr.Zero when none.</summary>
        public static IntPtr GetFocus()
        {
            Form f = Form.ActiveForm;
            Control c = f;
            // the innermost focused control, through the containers' active controls
            while (c is ContainerControl cc && cc.ActiveControl != null) c = cc.ActiveControl;
            return c != null && c.IsHandleCreated ? c.Handle : IntPtr.Zero;
        }

        /// <summary>
        /// Sends a message to a window of this program: WM_CUT, WM_COPY, WM_PASTE, WM_CLEAR and WM_UNDO act
        /// on a text box; other messages are handed to the window procedure.
        /// </summary>
        public static IntPtr SendMessage(this IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam)
        {
            Control c = Control.FromChildHandle(hWnd);
            if (c == null) return IntPtr.Zero;
            TextBoxBase t = c as TextBoxBase;
            if (t != null)
            {
                switch (Msg)
                {
                    case 0x0300: t.Cut(); return IntPtr.Zero;
                    case 0x0301: t.Copy(); return IntPtr.Zero;
                    case 0x0302: t.Paste(); return IntPtr.Zero;
                    case 0x0303: t.SelectedText = ""; return IntPtr.Zero;
                    case 0x0304: t.Undo(); return IntPtr.Zero;
                }
            }
            object[] args = { Message.Create(hWnd, Msg, wParam, lParam) };
            typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, args);
            return ((Message)args[0]).Result;
        }
    }
}

namespace Console.Shared
{
    /// <summary>Small extension methods of the suite.</summary>
    public static class EnumExtensions
    {
        /// <summary>A label's channel references ("%&lt;Name&gt;%") replaced by their values.</summary>
        public static string ReplaceChannelValues(this string Src)
        {
            return RDB.ReplaceChannelValues(Src);
        }

        /// <summary>The text up to its first white space ("12.5 V" gives "12.5").</summary>
        public static string BeforeFirstWhitespace(this string s)
        {
            if (s == null) return null;
            int i = 0;
            while (i < s.Length && !char.IsWhiteSpace(s[i])) i++;
            return s.Substring(0, i);
        }

        /// <summary>True when the value has at least one of the flags.</summary>
        public static bool HasAnyFlag(this Enum value, params Enum[] flags)
        {
            foreach (var f in flags)
                if (value.HasFlag(f)) return true;
            return false;
        }
    }
}
