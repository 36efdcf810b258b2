/*
 * Supplies WinForms property-grid helpers: editors that let a user pick or compose a string value,
 * a converter that shows stored values under display names, an observable list that batches change
 * notices, and button-image helpers. DropDownEditor shows a ListBox in the editor service's
 * drop-down and returns the clicked text, so subclasses only supply the list. UnitsEditor captures
 * the edited object in EditValue before the base class calls GetList. The modal editors open a
 * dialog and return its text only on OK; otherwise the old value is kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Console.Shared
{
    /// <summary>A property editor offering a drop-down list of texts (the list from GetList).</summary>
    public abstract class DropDownEditor : UITypeEditor
    {
        /// <summary>
        /// Called on every EditValue, so the list is rebuilt each time the drop-down opens.
        /// </summary>
        public abstract IEnumerable<string> GetList();

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.DropDown; }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // With no provider or service, svc is null, no drop-down is shown and the original
            // value comes back unchanged.
            var svc = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            var list = new ListBox { BorderStyle = BorderStyle.None, IntegralHeight = false, Height = 150 };
            foreach (var s in GetList()) list.Items.Add(s);
            // Preselects the current value; a non-string value or one missing from the list leaves
            // nothing selected.
            list.SelectedItem = value as string;
            // Starts as the old value, so closing the drop-down without a click leaves the
            // property unchanged.
            object result = value;
            // The handler writes the captured result, and CloseDropDown ends the blocking
            // DropDownControl call so the return below sees the clicked text.
            list.Click += (s, e) => { if (list.SelectedItem != null) { result = list.SelectedItem; svc?.CloseDropDown(); } };
            if (svc != null) svc.DropDownControl(list);
            return result;
        }
    }

    /// <summary>Editor of a units text: the units the object offers (IUnitsProvider).</summary>
    public class UnitsEditor : DropDownEditor
    {
        public interface IUnitsProvider
        {
            List<string> GetUnitsEditorList();
        }

        /// <summary>
        /// Reassigned on each edit from the grid's instance, so it is null when that object does
        /// not implement IUnitsProvider.
        /// </summary>
        private IUnitsProvider _Provider;

        public override IEnumerable<string> GetList()
        {
            return _Provider != null ? _Provider.GetUnitsEditorList() : new List<string>();
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Must be set before base.EditValue, because the base calls GetList while building the
            // list.
            _Provider = context?.Instance as IUnitsProvider;
            return base.EditValue(context, provider, value);
        }
    }

    /// <summary>Editor of a global (GBM) buffer name: the buffers the channel database has.</summary>
    public class GlobalBufferEditor : DropDownEditor
    {
        public override IEnumerable<string> GetList()
        {
            // An empty entry is always offered first, so choosing it sets the name to empty text.
            var names = new List<string> { "" };
            // If the native library behind RDB cannot be loaded, the exception is swallowed and
            // only the empty entry is offered.
            try { names.AddRange(RDB.GBMListBufferInfo().Select(x => x.Name)); }
            catch (DllNotFoundException) { }
            return names;
        }
    }

    /// <summary>Editor of a mailslot message property ("destination;message"): the message dialog.</summary>
    public class MessageEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var f = new MessageForm())
            {
                // A null or non-string value opens the dialog with empty text.
                f.DestinationAndMessage = value as string ?? "";
                // Any result other than OK falls through and returns the original value.
                if (f.ShowDialog() == DialogResult.OK) return f.DestinationAndMessage;
            }
            return value;
        }
    }

    /// <summary>Editor of a Python call property: the Python script dialog builds the mailslot message.</summary>
    public class PythonScriptEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var f = new Console.PythonForm())
            {
                f.EnumerateScripts();
                f.ParseMessage(value as string ?? "");
                if (f.ShowDialog() == DialogResult.OK) return f.DestinationAndMessage;
            }
            return value;
        }
    }

    /// <summary>
    /// A string property offering a fixed list of values, each shown by its name (or itself);
    /// Exclusive: only the listed values may be chosen.
    /// </summary>
    public class BaseStringConverter : StringConverter
    {
        /// <summary>
        /// Values and Names are parallel lists: Names[i] is the display text of Values[i], and
        /// AddValue keeps them aligned.
        /// </summary>
        protected List<string> Values = new List<string>();
        protected List<string> Names = new List<string>();

        public bool Exclusive { get; set; }

        public BaseStringConverter(bool Exclusive)
        {
            this.Exclusive = Exclusive;
        }

        public void AddValue(string Value, string Name)
        {
            Values.Add(Value);
            // A null name falls back to the value, e.g. AddValue("5", null) is shown as "5".
            Names.Add(Name ?? Value);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
        /// <summary>
        /// When false, the grid also accepts typed text that is not in the list.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return Exclusive; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The standard values are the stored values, and the grid shows each one through
            // ConvertTo.
            return new StandardValuesCollection(Values.ToArray());
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // With Values ["1","2"] and Names ["One","Two"], ConvertTo("2", string) gives "Two";
            // unknown values go to the base converter, and for duplicates IndexOf picks the first.
            int i = value is string ? Values.IndexOf((string)value) : -1;
            if (destinationType == typeof(string) && i >= 0) return Names[i];
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Reverse mapping: "Two" becomes "2", while text matching no name is handed to the
            // base StringConverter unchanged.
            int i = value is string ? Names.IndexOf((string)value) : -1;
            if (i >= 0) return Values[i];
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>An observable list that can be refilled or extended with one change notice.</summary>
    public class SmartCollection<T> : ObservableCollection<T>
    {
        public SmartCollection() { }
        public SmartCollection(IEnumerable<T> items) : base(items) { }

        public void AddRange(IEnumerable<T> items)
        {
            // Adding through the protected Items list raises no per-item events; the single Reset
            // notice below replaces them, and it is raised even for empty input.
            foreach (var i in items) Items.Add(i);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Reset(IEnumerable<T> items)
        {
            // Clearing Items raises no event, so the one Reset from AddRange covers both the clear
            // and the refill.
            Items.Clear();
            AddRange(items);
        }
    }

    /// <summary>Placement of a button image (ImageLocationEx) on a DevExpress button.</summary>
    public static class ImagePlacement
    {
        public static DevExpress.XtraEditors.ImageLocation ToImageLocation(ImageLocationEx placement)
        {
            switch (placement)
            {
                case ImageLocationEx.MiddleLeft: return DevExpress.XtraEditors.ImageLocation.MiddleLeft;
                case ImageLocationEx.MiddleCenter: return DevExpress.XtraEditors.ImageLocation.MiddleCenter;
                case ImageLocationEx.MiddleRight: return DevExpress.XtraEditors.ImageLocation.MiddleRight;
                case ImageLocationEx.TopCenter: return DevExpress.XtraEditors.ImageLocation.TopCenter;
                case ImageLocationEx.TopLeft: return DevExpress.XtraEditors.ImageLocation.TopLeft;
                case ImageLocationEx.TopRight: return DevExpress.XtraEditors.ImageLocation.TopRight;
                case ImageLocationEx.BottomCenter: return DevExpress.XtraEditors.ImageLocation.BottomCenter;
                case ImageLocationEx.BottomLeft: return DevExpress.XtraEditors.ImageLocation.BottomLeft;
                case ImageLocationEx.BottomRight: return DevExpress.XtraEditors.ImageLocation.BottomRight;
                case ImageLocationEx.Default: return DevExpress.XtraEditors.ImageLocation.Default;
                // Any value not listed above falls back to MiddleCenter.
                default: return DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            }
        }

        /// <summary>The image drawn at w x h (keeping its aspect ratio when asked, centred).</summary>
        public static Image resizeImage(int w, int h, Image source, bool KeepAspectRatio)
        {
            // Returns the source itself, not a copy, when there is no image or the size is not
            // positive.
            if (source == null || w <= 0 || h <= 0) return source;
            // The new bitmap belongs to the caller, who must dispose it.
            var bmp = new Bitmap(w, h);
            using (var g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                Rectangle r = new Rectangle(0, 0, w, h);
                if (KeepAspectRatio)
                {
                    // The smaller ratio makes the image fit both ways: 200x100 into 50x50 gives s
                    // = 0.25, an image of 50x25 drawn at (0, 12). Without KeepAspectRatio the
                    // image is stretched to fill w x h.
                    double s = Math.Min(w / (double)source.Width, h / (double)source.Height);
                    int iw = (int)(source.Width * s), ih = (int)(source.Height * s);
                    r = new Rectangle((w - iw) / 2, (h - ih) / 2, iw, ih);
                }
                g.DrawImage(source, r);
            }
            return bmp;
        }
    }
}
