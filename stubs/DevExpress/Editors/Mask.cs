// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Mask: input masks of text editors), written from the suite's callers.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom, TimeSpan, DateOnly, TimeOnly }
    public enum AutoCompleteType { Default, None, Strong, Optimistic }

    /// <summary>Mask of a text editor: the editor accepts a text only when it fits.</summary>
    public class MaskProperties
    {
        MaskType maskType; string editMask = "";
        public event EventHandler Changed;
        public MaskType MaskType { get { return maskType; } set { maskType = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public string EditMask { get { return editMask; } set { editMask = value ?? ""; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool UseMaskAsDisplayFormat { get; set; }
        public AutoCompleteType AutoComplete { get; set; }
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;
        public MaskSettings Settings { get { return new MaskSettings(this); } }

        /// <summary>True if the text (possibly still being typed) is allowed by the mask.</summary>
        public bool IsPartialMatch(string text)
        {
            if (string.IsNullOrEmpty(text)) return true;
            switch (maskType)
            {
                case MaskType.Numeric:
                    {
                        var nf = Culture.NumberFormat;
                        bool allowDec = editMask.IndexOf('.') >= 0 || editMask == "" || editMask.StartsWith("n", StringComparison.OrdinalIgnoreCase) && editMask != "n0" && editMask != "N0"
                            || editMask.StartsWith("f", StringComparison.OrdinalIgnoreCase) && editMask.Length > 1 && editMask[1] != '0' || editMask.StartsWith("c", StringComparison.OrdinalIgnoreCase);
                        string pat = "^-?[0-9" + Regex.Escape(nf.NumberGroupSeparator) + "]*" + (allowDec ? "(" + Regex.Escape(nf.NumberDecimalSeparator) + "[0-9]*)?" : "") + "%?$";
                        return Regex.IsMatch(text, pat);
                    }
                case MaskType.RegEx:
                    return true; // a partial text of a regular expression can't be judged here; the full text is checked on leave
                default:
                    return true;
            }
        }
        /// <summary>True if the full text fits the mask.</summary>
        public bool IsMatch(string text)
        {
            if (string.IsNullOrEmpty(text)) return true;
            switch (maskType)
            {
                case MaskType.Numeric: { decimal d; return decimal.TryParse(text, NumberStyles.Any, Culture, out d); }
                case MaskType.RegEx: try { return Regex.IsMatch(text, "^(" + editMask + ")$"); } catch (ArgumentException) { return true; }
                default: return true;
            }
        }
    }

    public class MaskSettings
    {
        readonly MaskProperties owner;
        public MaskSettings(MaskProperties owner) { this.owner = owner; }
        public void Configure<T>() { }
        public T Configure<T>(Action<T> setup) where T : new() { var t = new T(); setup?.Invoke(t); return t; }
    }
}

