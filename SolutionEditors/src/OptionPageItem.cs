/*
 * Builds one row of an option page: a label plus a single editor control chosen by the Option's
 * OptionType, wired to that Option through data bindings and event handlers. Init must run after
 * Tag holds the Option. It works out the read-only state, creates the matching editor, applies
 * font, colour and the help icon, and adds the editor to the row's flow panel. User edits reach
 * the Option through bindings or through handlers such as Option_Validating and the button-click
 * handlers, which add undo entries to the page's UndoManager before changing the Option. A static
 * list shared by every instance holds IP-address MRU entries; it is loaded from a picklist file on
 * first entry and written back whenever an entry is added or removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Console;
using Console.Shared;
using SolutionData;
using DevExpress.XtraEditors.Controls;
using System.Diagnostics;
using DevExpress.Utils;
using static SolutionEditors.OptionPageEditor;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using System.Text;

namespace SolutionEditors
{
	/// <summary>
	/// A self-sizing row whose outer panel flowLayoutPanel1 holds the label panel flowLayoutPanel2
	/// first and then the editor, stacked top-down unless Init switches the direction to
	/// left-to-right.
	/// </summary>
	public class OptionPageItem : DevExpress.XtraEditors.XtraUserControl
	{
        /// <summary>
        /// Init creates only the editor that matches the option type, so the other editor fields
        /// stay null; Option_Validating relies on this when it checks sliderWrapper for null.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraEditors.ButtonEdit buttonEdit1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
        private DevExpress.XtraEditors.CheckEdit checkEdit1;
        private LinkLabel linkLabel1;
        private DevExpress.XtraEditors.SpinEdit spinEdit1;
        private DevExpress.XtraEditors.RadioGroup radioGroup1;
        private DevExpress.XtraEditors.TrackBarControl trackBar1;
        private SliderWrapper sliderWrapper;
        private DevExpress.XtraEditors.ToggleSwitch toggleSwitch1;
        private PictureBox pictureBox1;
        private FlowLayoutPanel flowRadioButtons;
        private SimpleButton button1;
        /// <summary>
        /// DBFile that CreateUpdateDBFile created for this item; null until a DBFILE or ChannelDB
        /// value first needs one, and reset to null when the new name matches another existing
        /// DBFile.
        /// </summary>
        private SolutionData.DBFile _dbFile;
        /// <summary>
        /// Last process started by Button1_Clicked, kept so that further clicks are ignored while
        /// it is still running.
        /// </summary>
        private Process _Process = null;
        /// <summary>
        /// Created by Init only when the option has help text, so it stays null for rows without
        /// help.
        /// </summary>
        public PictureBox pictureBoxHelp;
        /// <summary>
        /// Shared by all instances: null until the first IP-address editor is entered, then the
        /// sorted address list that mirrors the file at PropertyPageIpAddressFilePath.
        /// </summary>
        private static List<string> mruIpAddress;

        /// <summary>
        /// Native entry point with cdecl calling and ANSI strings; Button1_DLL_Function1_Clicked
        /// passes the add-in DLL name, the driver name, the config.drv path, the function name and
        /// two integer arguments, and ignores the int it returns.
        /// </summary>
        [DllImport("schedulesupp.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int CallTDAddinFunc(string DLL, bool bSilent = false,
                              string drivername = "",
                              string configdrvfile = "",
                              string function = "",
                              int arg0 = 0,
                              int arg1 = 0);
       
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private FlowLayoutPanel flowLayoutPanel1;
    private FlowLayoutPanel flowLayoutPanel2;
    /// <summary>
    /// The Option taken from Tag in Init; every handler reads it, so no handler may run before
    /// Init.
    /// </summary>
    private Option _Option;
		/// <summary>
		/// Owning editor; supplies ReadOnly, Loading, FontDefault, Device, SaveModified and Reload
		/// to this row.
		/// </summary>
		private OptionPageEditor Editor;

        public OptionPageItem()
		{
			// This call is required by the Windows.Forms Designer.
			this.InitializeComponent();

            // The Disposed handler removes the PropertyChanged subscription that
            // CreateRadioButtons may have added, so the Option no longer references this control
            // through that event.
            Disposed += OptionPageItem_Disposed;
        }

        private void OptionPageItem_Disposed(object sender, EventArgs e)
        {
            _Option.PropertyChanged -= Option_PropertyChanged;
            _Option = null;
        }

        /// <summary>
		/// Gets the nominal width of the label.
		/// </summary>
		public int LabelWidth
		{
			get
			{
				// Returns -1 when the label is hidden, as it is for link labels, pictures and
				// buttons. Otherwise it returns the label panel width, plus 20 when a help icon
				// sits beside the label; for example, a 120-pixel panel with help gives 140.
				int retval = -1;

				if (labelControl1.Visible)
				{
					retval = flowLayoutPanel2.Width;

					if (HasHelp)
					{
						retval += 20;
					}
				}

				return retval;
			}
            set
            {
                // AutoSize must be off for the assigned width to hold; otherwise the panel would
                // resize to fit its content again.
                flowLayoutPanel2.AutoSize = false;
                flowLayoutPanel2.Width = value;
            }
        }

		/// <summary>
		/// Inidcates whether this control has the question mark button.
		/// </summary>
		public bool HasHelp
		{
			get
			{
				// Any non-empty Help text counts, including whitespace-only text.
				bool retval = false;

				if (!string.IsNullOrEmpty(_Option.Help))
				{
					retval = true;
				}

				return retval;
			}
		}

		public void Init(OptionPageEditor Editor)
		{
			this.Editor = Editor;
            // Init requires Tag to be an Option; every later step reads _Option.
            _Option = Tag as Option;
			bool IsCheck = OptionType.CheckBox == _Option.OptionType;
			bool IsSeparator = OptionType.Separator == _Option.OptionType;
			labelControl1.Text = _Option.Label;
			// Non-check options switch to label-beside-editor only when LabelOrientation is "left"
			// (any case); otherwise the designer's top-down flow keeps the label above the editor.
			// Check boxes are forced to left-to-right further down.
			if (!IsCheck)
			{
				if (_Option.LabelOrientation.Equals("left", StringComparison.InvariantCultureIgnoreCase))
				{
					this.flowLayoutPanel1.FlowDirection = FlowDirection.LeftToRight;
				}
			}

            // An item becomes read-only in any of three cases: the whole editor is read-only, the
            // option itself is read-only, or development features are off and the label is not one
            // of the five listed names.
            bool ReadOnly = false;
            if (null != Editor && Editor.ReadOnly)
                ReadOnly = true;
            else if (null != _Option && _Option.ReadOnly)
                ReadOnly = true;
            // Development version - force lock on some items of TD2TMC property page
            else if (
                    !Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures 
                   && !_Option.Label.Equals("Map Channels", StringComparison.InvariantCultureIgnoreCase)
                   && !_Option.Label.Equals("Channel Mapping", StringComparison.InvariantCultureIgnoreCase)
                   && !_Option.Label.Equals("Signals", StringComparison.InvariantCultureIgnoreCase)
                   && !_Option.Label.Equals("Messages", StringComparison.InvariantCultureIgnoreCase)
                   && !_Option.Label.Equals("Create Tool", StringComparison.InvariantCultureIgnoreCase)
                    )
                ReadOnly = true;

			// Holds the single editor to add to the row. It stays null for separators, for radio
			// options drawn as buttons (CreateRadioButtons adds its own panel) and for pictures
			// with no file.
			Control control = null;
			if ((OptionType.FileName == _Option.OptionType)
				|| (OptionType.Folder == _Option.OptionType)
				|| (OptionType.Channel == _Option.OptionType))
			{
				// File, folder and channel options share a ButtonEdit whose button opens the
				// matching chooser. For files and folders the text part cannot be typed into, so
				// the value changes only through the dialog.
				buttonEdit1 = new DevExpress.XtraEditors.ButtonEdit();
				buttonEdit1.ReadOnly = true;
				buttonEdit1.Width = 200;
				buttonEdit1.ReadOnly = ReadOnly;
				buttonEdit1.Enabled = !ReadOnly;

				if (OptionType.Channel != _Option.OptionType)
					buttonEdit1.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

                // The binding only displays Value; values from the choosers are stored through
                // SetOptionValue, which also records undo.
                buttonEdit1.DataBindings.Add("Text", _Option, "Value");
				if (OptionType.Channel == _Option.OptionType)
				{
					buttonEdit1.ButtonClick += ButtonEdit1_ChannelButtonClick;
				}
				else if (OptionType.Folder == _Option.OptionType)
				{
					buttonEdit1.ButtonClick += ButtonEdit1_FolderButtonClick;
				}
				else
				{
					buttonEdit1.ButtonClick += ButtonEdit1_FileButtonClick;
				}
			    
                // Keeps the tooltip equal to the full text, which can be wider than the 200-pixel
                // box.
                buttonEdit1.EditValueChanged += ButtonEdit1_EditValueChanged;
                buttonEdit1.ShowToolTips = true;
				buttonEdit1.EnterMoveNextControl = true;
                // Escape handling is shared with the plain text editor; see
                // TextEditPreviewKeyDown.
                buttonEdit1.PreviewKeyDown += TextEditPreviewKeyDown;

                control = buttonEdit1;
            }
			else if ((OptionType.Picklist == _Option.OptionType)
				|| (OptionType.ComboBox == _Option.OptionType))
			{
				comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
				comboBoxEdit1.Width = 200;
				comboBoxEdit1.ReadOnly = ReadOnly;
				comboBoxEdit1.Enabled = !ReadOnly;
				comboBoxEdit1.Properties.NullText = SolutionEditors.Properties.Resources.OPTIONPAGE_NULLTEXT;
				// Picklist allows free typing as well as choosing; ComboBox limits the user to the
				// listed rows.
				comboBoxEdit1.Properties.TextEditStyle = (OptionType.Picklist == _Option.OptionType)
					? DevExpress.XtraEditors.Controls.TextEditStyles.Standard : DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

				Picklist Picklist = GetPicklist();
				if (null != Picklist)
				{
					foreach (PicklistRow Row in Picklist.Rows)
					{
						ComboBoxPicklistRow Item = new ComboBoxPicklistRow(Row);
						comboBoxEdit1.Properties.Items.Add(Item);
					}

					// When the current Value matches no row, a row is built from the text Value +
					// "," + Value (for example "X,X") and selected, so the stored value still
					// shows. Nothing is added when the picklist has no rows or Value is null.
					ComboBoxPicklistRow item = FindRow(_Option.Value, comboBoxEdit1);
					if (null != item)
					{
						comboBoxEdit1.EditValue = item;
					}
					else if ((Picklist.Rows.Count > 0) && (null != _Option.Value))
					{
						ComboBoxPicklistRow Item = new ComboBoxPicklistRow(Picklist, _Option.Value + "," + _Option.Value);
						comboBoxEdit1.Properties.Items.Add(Item);
						comboBoxEdit1.EditValue = Item;
					}

					// The Closed handler is attached only when a picklist was found, so a combo
					// without a picklist records no undo on close.
					comboBoxEdit1.Closed += ComboBoxEdit1_Closed;
				}

				control = comboBoxEdit1;
			}
			else if (OptionType.LinkLabel == _Option.OptionType)
			{
				// The link shows the option's label text itself, so the separate label is hidden
				// to avoid showing the text twice.
				labelControl1.Visible = false;
				linkLabel1 = new System.Windows.Forms.LinkLabel();
				linkLabel1.Text = _Option.Label;
				linkLabel1.LinkClicked += LinkLabel1_LinkClicked;
				control = linkLabel1;
			}
			else if (OptionType.SpinEdit == _Option.OptionType)
			{
				spinEdit1 = new DevExpress.XtraEditors.SpinEdit();
				spinEdit1.Width = 200;
				spinEdit1.ReadOnly = ReadOnly;
				spinEdit1.Enabled = !ReadOnly;
				// Min and Max are applied only when set; otherwise the SpinEdit keeps its own
				// limits.
				if (_Option.Min.HasValue)
				{
					spinEdit1.Properties.MinValue = (decimal)_Option.Min.Value;
				}
				if (_Option.Max.HasValue)
				{
					spinEdit1.Properties.MaxValue = (decimal)_Option.Max.Value;
				}
                spinEdit1.DataBindings.Add("Text", _Option, "Value");

				control = spinEdit1;
			}
			else if (OptionType.RadioButton == _Option.OptionType)
			{
				// With Button set, the choices become a row of buttons that CreateRadioButtons
				// adds directly, so control stays null and no Validating handler is attached.
				if (true == _Option.Button)
				{
					CreateRadioButtons();
				}
				else
				{
					radioGroup1 = new DevExpress.XtraEditors.RadioGroup();
					radioGroup1.Width = 200;
					radioGroup1.ReadOnly = ReadOnly;
					Picklist Picklist = GetPicklist();
					if (null != Picklist)
					{
						foreach (PicklistRow Row in Picklist.Rows)
						{
							// Each item carries the row's Value, so the EditValue binding below
							// writes the chosen row's Value straight into the Option.
							DevExpress.XtraEditors.Controls.RadioGroupItem item = new DevExpress.XtraEditors.Controls.RadioGroupItem(Row.Value, Row.Label, true);
							radioGroup1.Properties.Items.Add(item);
						}
					}

                    radioGroup1.DataBindings.Add("EditValue", _Option, "Value");

					control = radioGroup1;
				}
			}
			else if (IsCheck)
			{
				// The panel flow is forced to left-to-right; the SetChildIndex call near the end
				// then moves the box in front of the label panel.
				flowLayoutPanel1.FlowDirection = FlowDirection.LeftToRight;
				checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
				checkEdit1.Text = "";
				checkEdit1.Width = 18;
				checkEdit1.ReadOnly = ReadOnly;
				// Checked is set before the binding and before CheckedChanged is attached, so the
				// initial state adds no undo entry.
				checkEdit1.Checked = _Option.Checked;
                checkEdit1.DataBindings.Add("Checked", _Option, "Checked");
                checkEdit1.CheckedChanged += CheckEdit1_CheckedChanged;

				control = checkEdit1;
			}
            else if (OptionType.SliderControl == _Option.OptionType)
            {
                // The track bar runs from 0 to 100 with a tick every 10. SliderWrapper sits
                // between the bar and the Option, and the tooltip shows the value passed through
                // sliderWrapper.GetOptionValue instead of the raw bar position.
                trackBar1 = new DevExpress.XtraEditors.TrackBarControl();
                trackBar1.Properties.Minimum = 0;
                trackBar1.Properties.Maximum = 100;
                trackBar1.Properties.TickFrequency = 10;
                trackBar1.Properties.ShowValueToolTip = true;
                trackBar1.Width = 200;
                trackBar1.ReadOnly = ReadOnly;
                trackBar1.BeforeShowValueToolTip += TrackBar1_BeforeShowValueToolTip;
                sliderWrapper = new SliderWrapper(trackBar1, _Option);
                trackBar1.DataBindings.Add("Value", sliderWrapper, "Value");
                control = trackBar1;
            }
            else if (OptionType.ToggleSwitch == _Option.OptionType)
            {
                // Bound to Checked; ToggleSwitch1_Toggled adds the undo entry and skips changes
                // made while the editor is loading.
                toggleSwitch1 = new ToggleSwitch();
                toggleSwitch1.Width = 75;
                toggleSwitch1.Properties.ShowText = false;
                toggleSwitch1.ReadOnly = ReadOnly;
                toggleSwitch1.DataBindings.Add("IsOn", _Option, "Checked");
                toggleSwitch1.Toggled += ToggleSwitch1_Toggled;
                control = toggleSwitch1;
            }
            else if (OptionType.Picture == _Option.OptionType)
            {
                pictureBox1 = new PictureBox();
                // TargetUrl takes precedence over TargetFile. A value starting with '$' is
                // resolved through INI.Read, like the other macro paths in this file. A value that
                // is not http:, file:, a UNC path or a drive path is taken relative to the
                // solution directory; for example "img\a.png" becomes Solution.Dir\img\a.png.
                string file = _Option.TargetUrl;
                if (string.IsNullOrEmpty(file))
                {
                    file = _Option.TargetFile;
                }
                if (!string.IsNullOrEmpty(file))
                {
                    if (file[0] == '$')
                    {
                        file = Console.Shared.INI.Read(null, file);
                    }
                    else if (!file.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase)
                        && !file.StartsWith("file:", StringComparison.InvariantCultureIgnoreCase)
                        && !file.StartsWith(@"\\")
                        && (file[1] != ':')
                        )
                    {
                        file = Path.Combine(SolutionData.Solution.Dir, file);
                    }
                    pictureBox1.ImageLocation = file;

                    // The image is stretched only when both Width and Height are set; if either is
                    // missing, the box takes the image's own size.
                    if (_Option.Width.HasValue && _Option.Height.HasValue)
                    {
                        pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
                        pictureBox1.Width = _Option.Width.Value;
                        pictureBox1.Height = _Option.Height.Value;
                    }
                    else
                    {
                        pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
                    }
                    labelControl1.Visible = false;
                    control = pictureBox1;
                }
            }
            else if (OptionType.Button == _Option.OptionType)
            {
                // The button replaces the label and shows the label text itself; its width is the
                // option's Width or else the preferred width for its text.
                labelControl1.Visible = false;
                button1 = new SimpleButton();
                button1.Text = _Option.Label;
                button1.Enabled = !ReadOnly;
                if (_Option.Width.HasValue)
                {
                    button1.Width = _Option.Width.Value;
                }
                else
                {
                    var preferredsize = button1.GetPreferredSize(new Size(0, 0));
                    button1.Width = preferredsize.Width;
                }
                button1.Click += Button1_Clicked;
                control = button1;
            }
            else if (OptionType.Button_DLL_Function1 == _Option.OptionType)
            {
                // Same layout as the plain button, but a click calls a function in a native add-in
                // DLL instead of starting a process.
                labelControl1.Visible = false;
                button1 = new SimpleButton();
                button1.Text = _Option.Label;
                button1.Enabled = !ReadOnly;
                if (_Option.Width.HasValue)
                {
                    button1.Width = _Option.Width.Value;
                }
                else
                {
                    var preferredsize = button1.GetPreferredSize(new Size(0, 0));
                    button1.Width = preferredsize.Width;
                }
                button1.Click += Button1_DLL_Function1_Clicked;
                control = button1;
            }
            else if (OptionType.Separator != _Option.OptionType)
            {
                // Every remaining type except Separator gets a text editor. MetaData gets an MRU
                // editor whose regular-expression mask accepts only four dot-separated numbers
                // from 0 to 255 each.
                bool IsMetaData = OptionType.MetaData == _Option.OptionType;
				textEdit1 = IsMetaData ? new DevExpress.XtraEditors.MRUEdit() : new DevExpress.XtraEditors.TextEdit();
				textEdit1.Visible = true;
                textEdit1.Width = 200;
				textEdit1.ReadOnly = ReadOnly;
				textEdit1.Enabled = !ReadOnly;
				if (IsMetaData)
				{
					DevExpress.XtraEditors.MRUEdit IpAddress = textEdit1 as DevExpress.XtraEditors.MRUEdit;
					// The MRU handlers keep the editor's item list in step with the shared
					// mruIpAddress list and its file.
					IpAddress.Enter += IpAddress_Enter;
					IpAddress.AddingMRUItem += IpAddress_AddingMRUItem;
					IpAddress.RemovingMRUItem += IpAddress_RemovingMRUItem;
					textEdit1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
					textEdit1.Properties.Mask.UseMaskAsDisplayFormat = true;
					textEdit1.Properties.Mask.EditMask = @"(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)";
				}
				textEdit1.DataBindings.Add("Text", _Option, "Value");
                // In case user uses escape then we need to know the originating value.
                textEdit1.EditValue = _Option.Value;

				textEdit1.EnterMoveNextControl = true;
                textEdit1.PreviewKeyDown += TextEditPreviewKeyDown;
                control = textEdit1;
            }

            // Indent moves the whole row right by that many pixels through the left padding and
            // keeps the other padding sides unchanged.
            if (0 < _Option.Indent)
            {
                base.Padding = new Padding(_Option.Indent, base.Padding.Top, base.Padding.Right, base.Padding.Bottom);
            }

			SetFontAndColor(Editor, labelControl1);

			if (HasHelp)
			{
				// The help icon is a 12x12 picture placed after the label inside the label panel;
				// LabelWidth adds 20 pixels for it.
				pictureBoxHelp = new PictureBox();
                pictureBoxHelp.Image = SolutionEditors.Properties.Resources.QuestionMark_Blue3.ToBitmap();

				pictureBoxHelp.SizeMode = PictureBoxSizeMode.StretchImage;
				pictureBoxHelp.Size = new Size(12, 12);

				flowLayoutPanel2.Controls.Add(pictureBoxHelp);
			}

			if (control != null)
			{
				// Check boxes skip validation because their value flows through the Checked
				// binding and CheckedChanged; all other editors are validated and stored through
				// Option_Validating.
				if ((!IsCheck) && (false == IsSeparator))
				{
					control.Validating += Option_Validating;
				}

				SetFontAndColor(Editor, control);

                // Only text and combo editors get the page-wide read-only colours, and only for
                // the colours that are configured.
                if (control == textEdit1 || control == comboBoxEdit1)
                {
                    DevExpress.XtraEditors.BaseEdit baseEdit = control as DevExpress.XtraEditors.BaseEdit;
                    if (baseEdit != null && baseEdit.ReadOnly)
                    {
                        if (OptionPage.ReadOnlyBackColor != null)
                        {
                            baseEdit.BackColor = (Color)OptionPage.ReadOnlyBackColor;
                        }
                        if (OptionPage.ReadOnlyForeColor != null)
                        {
                            baseEdit.ForeColor = (Color)OptionPage.ReadOnlyForeColor;
                        }
                    }
                }

				flowLayoutPanel1.Controls.Add(control);
				// Index 0 places the check box before the label panel, so the row reads box then
				// label.
				if (IsCheck)
				{
					flowLayoutPanel1.Controls.SetChildIndex(control, 0);
				}
			}
		}

        /// <summary>
        /// Compares value case-insensitively with each row's Value and returns the first match, or
        /// null. A null value matches only a row whose Value is also null.
        /// </summary>
        private ComboBoxPicklistRow FindRow(string value, DevExpress.XtraEditors.ComboBoxEdit comboBox)
        {
            ComboBoxPicklistRow item = null;
            foreach (ComboBoxPicklistRow r in comboBox.Properties.Items)
            {
                if (string.Equals(value, r.Value, StringComparison.InvariantCultureIgnoreCase))
                {
                    item = r;
                    break;
                }
            }
            return item;
        }

        /// <summary>
        /// Escape restores OldEditValue, the value the editor held before the current edit, and
        /// then calls Reset. Nothing happens when there is no old value or the sender is not a
        /// BaseEdit.
        /// </summary>
        private void TextEditPreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            BaseEdit b = sender as BaseEdit;

            if (null == b) return;
            if ((e.KeyCode == Keys.Escape) && (null != b.OldEditValue))
            {
                b.EditValue = b.OldEditValue;
                b.Reset();
            }
        }

        /// <summary>
        /// Returns early if no IP editor has been entered yet. Remove drops only the first match
        /// per call, so the loop runs until every copy of the address is gone, and then the file is
        /// rewritten.
        /// </summary>
        private void IpAddress_RemovingMRUItem(object sender, DevExpress.XtraEditors.Controls.RemovingMRUItemEventArgs e)
        {
            if (mruIpAddress == null)
            {
                return;
            }

            string value = e.Item.ToString();
            while (mruIpAddress.Remove(e.Item.ToString()));
            File.WriteAllLines(PropertyPageIpAddressFilePath, mruIpAddress.ToArray());
        }

        /// <summary>
        /// The $SUPPORTDIR macro path is resolved through INI.Read on every access.
        /// </summary>
        private string PropertyPageIpAddressFilePath
        {
            get
            {
                return Console.Shared.INI.Read(null, @"$SUPPORTDIR\Picklist\PropertyPageIpAddress_h.pkl");
            }
        }

        /// <summary>
        /// Empty addresses and addresses already in the list are ignored. A new address is added to
        /// the shared list, sorted and saved, and the editor's items are rebuilt in that sorted
        /// order. Cancelling the event stops the editor from inserting the item at its own position
        /// as well.
        /// </summary>
        private void IpAddress_AddingMRUItem(object sender, DevExpress.XtraEditors.Controls.AddingMRUItemEventArgs e)
        {
            string value = e.Item.ToString();
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            if (!mruIpAddress.Contains(value))
            {
                mruIpAddress.Add(value);
                mruIpAddress.Sort();
                File.WriteAllLines(PropertyPageIpAddressFilePath, mruIpAddress.ToArray());
                // Mark Event Cancelled.
                DevExpress.XtraEditors.MRUEdit IpAddress = sender as DevExpress.XtraEditors.MRUEdit;
                IpAddress.Properties.Items.Clear();
                foreach (string i in mruIpAddress)
                {
                    IpAddress.Properties.Items.Insert(IpAddress.Properties.Items.Count, i);
                }
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The file is read at most once per process, on the first entry into any IP editor; a
        /// missing or unreadable file leaves an empty list. Each later entry rebuilds this editor's
        /// items from the shared list, so addresses added in another row show up here. An empty
        /// list leaves the items unchanged.
        /// </summary>
        private void IpAddress_Enter(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.MRUEdit IpAddress = sender as DevExpress.XtraEditors.MRUEdit;

            // First time the editor is entered, create your own MRU for IpAddress
            if (mruIpAddress == null)
            {
                try
                {
                    string fileName = PropertyPageIpAddressFilePath;
                    if (File.Exists(fileName))
                    {
                        mruIpAddress = File.ReadAllLines(fileName).ToList();
                        mruIpAddress.Sort();
                    }
                }
                catch (System.Exception)
                {
                }

                if (mruIpAddress == null)
                {
                    mruIpAddress = new List<string>();
                }
            }

            if (mruIpAddress.Count > 0)
            {
                IpAddress.Properties.Items.Clear();
                foreach (string i in mruIpAddress)
                {
                    IpAddress.Properties.Items.Insert(IpAddress.Properties.Items.Count, i);
                }
            }
        }

        /// <summary>
        /// When CheckDirty is set and the page has unsaved changes, a message asks the user to save
        /// and nothing is run.
        /// </summary>
        private void Button1_Clicked(object sender, EventArgs e)
        {
            if (_Option.CheckDirty && _Option.Page.IsDirty)
            {
                SolutionData.Solution.MsgBox(SolutionEditors.Properties.Resources.OPTIONPAGE_SAVEDIRTY, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return;
            }
            // Only one process per item runs at a time; a click while it is still running does
            // nothing.
            if (_Process != null && !_Process.HasExited)
            {
                return;
            }

            string Cmd = Solution.ReplacePathMacros(_Option.Cmd);
            // Path macros are replaced first. ReplaceChannelValuesEx is then given "[" and "]" and
            // a callback that, for each Name it passes, supplies the Value of the page row with
            // that name, compared case-insensitively; a name with no row leaves Value untouched.
            string str = Console.Shared.RDB.ReplaceChannelValuesEx(Cmd, "[", "]", (string Name, ref string Value, object data) =>
                {
                    OptionPage page = data as OptionPage;
                    SolutionData.Option item = page.Rows.FirstOrDefault(x => string.Compare(x.Name, Name, true) == 0);
                    if (null != item)
                    {
                        Value = item.Value;
                    }
                }, _Option.Page);

            string cmdFile = "";
            string cmdArguments = "";
            // The command line is split into the executable and its arguments because
            // Process.Start takes them separately.
            ProcessHelper.SplitCmdLine(str, ref cmdFile, ref cmdArguments);

            _Process = System.Diagnostics.Process.Start(cmdFile, cmdArguments);
        }

        private void Button1_DLL_Function1_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Pending changes are saved first; if SaveModified returns false, the native
                // function is not called.
                if (!Editor.SaveModified())
                {
                    return;
                }
                // The driver name is the page's first driver instance name plus DriverSuffix. With
                // no instances, FirstOrDefault gives null, which concatenation treats as empty, so
                // the name is just the suffix.
                string driverName = _Option.Page.DrvInstanceNames.FirstOrDefault() + _Option.DriverSuffix;
                string configDrvFile = Console.Shared.INI.Read(null, @"$SUPPORTDIR\config.drv");
                int[] values = new int[2];
                // An argument that fails to parse stays 0; for example "abc" is passed as 0.
                // TDAddin_arg needs at least two entries, otherwise the general catch below
                // reports the error.
                int.TryParse(_Option.TDAddin_arg[0], out values[0]);
                int.TryParse(_Option.TDAddin_arg[1], out values[1]);
                CallTDAddinFunc(_Option.DLL, false, 
                                driverName,
                                configDrvFile,
                                _Option.TDAddin_Func,
                                values[0],
                                values[1]
                                );
                
                // After the native call returns, the editor is reloaded so it shows the stored
                // data again.
                Editor.Reload();
            }
            catch (DllNotFoundException ex)
            {
                // Each interop failure type gets its own message naming the DLL; any other
                // exception falls through to the last catch.
                Solution.MsgBox("Error: " + _Option.DLL + " was not found. Ensure it's in the correct location." +
                    "Detailed error: " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.None, null);
            }
            catch (EntryPointNotFoundException ex)
            {
                Solution.MsgBox("Error: The MapChannels function was not found in " + _Option.DLL +
                    ". Ensure the function signature is correct. Detailed error: " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.None, null);
            }
            catch (BadImageFormatException ex)
            {
                Solution.MsgBox("Error: There's a format mismatch (like a 32-bit/64-bit mismatch) with " + _Option.DLL +
                    " or a dependent DLL. Detailed error: " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.None, null);
            }
            catch (SEHException ex)
            {
                Solution.MsgBox("Error: An unhandled exception occurred in the unmanaged code of " + _Option.DLL +
                    ". Detailed error: " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.None, null);
            }
            catch (Exception ex)
            {
                Solution.MsgBox("An unexpected error occurred:. " + 
                    "Detailed error: " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.None, null);
            }
        }
        /// <summary>
        /// Adds an undo entry and sets Value only when the dropdown closes on a different row from
        /// the one matching the current Value. If the current Value matches no row, nothing happens
        /// here and Option_Validating stores the change instead. Because Value is already updated
        /// here, the later Validating call sees no change and adds no second undo entry.
        /// </summary>
        private void ComboBoxEdit1_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            DevExpress.XtraEditors.ComboBoxEdit cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
            if (null == cb.EditValue)
            {
                return;
            }
            ComboBoxPicklistRow old = FindRow(_Option.Value, cb);
            if (null == old)
            {
                return;
            }
            ComboBoxPicklistRow newValue = cb.EditValue as ComboBoxPicklistRow;
            if (null == newValue)
            {
                return;
            }
            if (newValue != old)
            {
                UndoComboBoxPropertyChange undoItem = new UndoComboBoxPropertyChange(cb, "EditValue", _Option, "Value", old, newValue);

                _Option.Page.UndoManager.Add(undoItem);
                _Option.Value = newValue.Value;
            }
        }

        private void TrackBar1_BeforeShowValueToolTip(object sender, DevExpress.XtraEditors.TrackBarValueToolTipEventArgs e)
        {
            // The tooltip shows the bar position passed through sliderWrapper.GetOptionValue, the
            // same mapping that Option_Validating stores.
            string value = sliderWrapper.GetOptionValue(trackBar1.Value.ToString());
            e.ShowArgs.ToolTip = value;
        }

        private void LinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Path macros in TargetUrl are replaced, and the result is handed to Process.Start.
			Process.Start(Solution.ReplacePathMacros(_Option.TargetUrl));
		}

        /// <summary>
        /// FontSize maps Small to 6, Larger to 16 and Largest to 24 points; any other size leaves
        /// size at 0 and the font is not touched. A new font is made only when a size is chosen and
        /// either a custom family or a non-regular style is set; for example Larger with Regular
        /// style and no FontType changes nothing.
        /// </summary>
        private void SetFontAndColor(OptionPageEditor Editor, Control ctl)
        {
            float size = 0;
            if (FontSize.Small == _Option.FontSize)
            {
                size = 6;
            }
            else if (FontSize.Larger == _Option.FontSize)
            {
                size = 16;
            }
            else if (FontSize.Largest == _Option.FontSize)
            {
                size = 24;
            }

            bool IsCustomFont = !string.IsNullOrEmpty(_Option.FontType);
            FontFamily fontFamily;
            if (IsCustomFont)
            {
                fontFamily = new FontFamily(_Option.FontType);
            }
            else
            {
                fontFamily = Editor.FontDefault;
            }

            if (0 != size)
            {
                if (IsCustomFont || _Option.FontStyle != System.Drawing.FontStyle.Regular)
                {
                    ctl.Font = new Font(fontFamily, size, _Option.FontStyle);
                }
            }

            // TextColor is optional, and the fore colour is replaced only when one is set.
            if (_Option.TextColor != null)
            {
                ctl.ForeColor = (Color)_Option.TextColor;
            }

            // Every BaseEdit except those derived from BaseCheckEdit, such as CheckEdit, gets the
            // focus background through Enter and Leave.
            BaseEdit edit = ctl as BaseEdit;
            if (null != edit && !(ctl is DevExpress.XtraEditors.BaseCheckEdit))
            {
                edit.Enter += BaseEdit_Enter;
                edit.Leave += BaseEdit_Leave;
            }
        }

        /// <summary>
        /// new Color() equals Color.Empty, which clears the focus background that BaseEdit_Enter
        /// set.
        /// </summary>
        private void BaseEdit_Leave(object sender, EventArgs e)
        {
            (sender as Control).BackColor = new Color();
        }

        /// <summary>
        /// Set when the editor gains focus; BaseEdit_Leave clears it again.
        /// </summary>
        private void BaseEdit_Enter(object sender, EventArgs e)
        {
            (sender as Control).BackColor = Color.FromArgb(0xff, 0xff, 0xe0);
        }

        /// <summary>
        /// Skipped while the editor is loading, so states pushed in by a reload add no undo
        /// entries. Also skipped when the Option already matches the switch.
        /// </summary>
        private void ToggleSwitch1_Toggled(object sender, EventArgs e)
        {
            OptionPageEditor opEditor = Editor;
            if (null == opEditor || opEditor.Loading)
                return;

            DevExpress.XtraEditors.ToggleSwitch toggleSwitch = sender as DevExpress.XtraEditors.ToggleSwitch;
            if (_Option.Checked == toggleSwitch.IsOn)
            {
                return;
            }
            _Option.Page.UndoManager.Add(new UndoPropertyChange(_Option, "Checked", _Option.Checked, toggleSwitch.IsOn));
            _Option.Checked = toggleSwitch.IsOn;
        }

        /// <summary>
        /// Adds the undo entry with _Option.Checked as the old state and the box's state as the new
        /// one; the Checked binding, not this handler, writes the Option.
        /// </summary>
        private void CheckEdit1_CheckedChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.CheckEdit checkEdit = sender as DevExpress.XtraEditors.CheckEdit;
            _Option.Page.UndoManager.Add(new UndoPropertyChange(_Option, "Checked", _Option.Checked, checkEdit.Checked));
        }

        /// <summary>
        /// A null EditValue skips validation. Otherwise the text is replaced by the picked row's
        /// Value for combo boxes and mapped through sliderWrapper for sliders, then validated and
        /// stored. On failure the message comes from the resource ERR_OPTION_&lt;code&gt; formatted
        /// with err.Args, or the bare code name when no such resource exists. e.Cancel keeps focus
        /// in the editor.
        /// </summary>
        private void Option_Validating(object sender, CancelEventArgs e)
        {
            DevExpress.XtraEditors.BaseEdit baseEdit = sender as DevExpress.XtraEditors.BaseEdit;
            string ss = baseEdit?.EditValue?.ToString();
            if (null == ss)
            {
                return;
            }
            ComboBoxPicklistRow cb = baseEdit.EditValue as ComboBoxPicklistRow;
            if (null != cb)
            {
                ss = cb.Value;
            }
            if (sliderWrapper != null)
            {
                ss = sliderWrapper.GetOptionValue(ss);
            }
            Option.ValidateError err = _Option.Validate(ss);
            if (null != err)
            {
                string errorMessage = err.Error.ToString();
                string ret = SolutionData.Resources.ResourceManager.GetString("ERR_OPTION_" + errorMessage);
                if (null == ret)
                {
                    baseEdit.ErrorText = errorMessage;
                }
                else
                {
                    // The cast to object makes string.Format take Args as one argument instead of
                    // expanding it as the params array.
                    baseEdit.ErrorText = string.Format(ret, (object)err.Args);
                }
                e.Cancel = true;
                return;
            }
            SetOptionValue(ss);
        }

        /// <summary>
        /// Does nothing when the value is unchanged. The value change and, for options named DBFILE
        /// or ChannelDB, any DBFile add or remove from CreateUpdateDBFile are added between
        /// BatchBegin and BatchEnd.
        /// </summary>
        private void SetOptionValue(string NewValue)
        {
            if (NewValue != _Option.Value)
            {
                _Option.Page.UndoManager.BatchBegin(false);
                _Option.Page.UndoManager.Add(new UndoPropertyChange(_Option, "Value", _Option.Value, NewValue));
                _Option.Value = NewValue;

                if (_Option.Name.Equals("DBFILE", StringComparison.OrdinalIgnoreCase)
                    || _Option.Name.Equals("ChannelDB", StringComparison.OrdinalIgnoreCase))
                {
                    CreateUpdateDBFile(NewValue);
                }
                _Option.Page.UndoManager.BatchEnd();
            }
        }

        /// <summary>
        /// Keeps this item's DBFile in step with the chosen file: the name is the file name without
        /// extension and the path is "DB\" plus the value; for example "Engine.db" gives name
        /// "Engine" and path "DB\Engine.db". If another DBFile already has that name, this item's
        /// own DBFile, if any, is removed with an undo entry and forgotten. If there is no own
        /// DBFile yet, one is created, marked for preload and its addition recorded. Otherwise the
        /// existing own DBFile is updated.
        /// </summary>
        private void CreateUpdateDBFile(string NewValue)
        {
            string file = NewValue;
            string name = Path.GetFileNameWithoutExtension(NewValue);

            //
            // Find the associated Module for the DBFile.
            //
            Module Module = Solution.Modules.FindByID(Editor.Device.ModuleID);
            // The module's files are loaded on demand before any UpdateFiles call below.
            if ((null != Module) && (false == Module.IsFilesLoaded))
            {
                Module.LoadFiles();
            }

            //
            // If a DBFile with the new name already exists, remove the one created here.
            //
            DBFile dbFile = Solution.DBFiles.FindItem(name, FindItemReason.FileName) as DBFile;
            if ((null != dbFile) && (dbFile != this._dbFile))
            {
                //
                // New DBFile is an existing object so remove the old one
                //
                if (null == this._dbFile)
                {
                    // The name matches an existing DBFile and this item created none, so there is
                    // nothing to remove or rename.
                    return;
                }

                Solution.DBFiles.Remove(this._dbFile);
                if (null != Module)
                {
                    Module.UpdateFiles(false, this._dbFile);
                }

                IUndoItem Undo = new UndoAddRemove(Solution.DBFiles, false, this._dbFile, Module);

                Undo.UndoRedo(false);
                _Option.Page.UndoManager.Add(Undo);
                this._dbFile = null;
                return;
            }
            else if (null == this._dbFile)
            {
                //
                // Old DBFile DNE, so create a new DBFile
                //
                var dbfileFactory = new AddRemoveItemModule();
                dbfileFactory.Module = Module;

                this._dbFile = Solution.DBFiles.AddNew("", dbfileFactory) as DBFile;
                this._dbFile.IsDBPreload = true;

                _Option.Page.UndoManager.Add(new UndoAddRemove(Solution.DBFiles, true, this._dbFile, Module));
            }

            // UpdateFiles is called with false before the name and path change and with true after
            // them.
            if (null != Module)
            {
                Module.UpdateFiles(false, this._dbFile);
            }

            //
            // Set the required DBFile properties and add it to the module.
            //
            this._dbFile.Name = name;
            this._dbFile.RelativeFilePath = "DB\\" + file;
            this._dbFile.IsDirty = true;

            if (null != Module)
            {
                Module.UpdateFiles(true, this._dbFile);
            }
        }

        private void ButtonEdit1_EditValueChanged(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.ButtonEdit buttonEdit = sender as DevExpress.XtraEditors.ButtonEdit;
			if (null != buttonEdit)
			{
				// The tooltip mirrors the full value, or is empty when there is no value.
				buttonEdit.ToolTip = (null == buttonEdit.EditValue) ? "" : buttonEdit.EditValue.ToString();
			}
		}

		private void ButtonEdit1_ChannelButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
            DevExpress.XtraEditors.ButtonEdit buttonEdit = sender as DevExpress.XtraEditors.ButtonEdit;
			// Requires a non-null EditValue; the text is passed to the chooser as the starting
			// selection.
			string oldValue = buttonEdit.EditValue.ToString();
            System.Text.StringBuilder buf = new System.Text.StringBuilder(256);

            // The chooser fills a 256-character buffer and is told one less than its capacity as
            // the maximum length; only a return of 1 stores the result through SetOptionValue.
            int retval = Console.Shared.Displays.SelectChannelNameEx(oldValue, buf, buf.Capacity - 1, 4, Solution.IsBRIRIBEX, "");

            if (1 == retval)
            {
                SetOptionValue(buf.ToString());
            }
        }

		/// <summary>
		/// The initial folder is InitialDir resolved through INI.Read when set. Otherwise, unless
		/// NameOnly is set, it is the folder of the current Value after macro resolution, and any
		/// failure leaves the dialog's default. The result is the bare file name when NameOnly is
		/// set, the path with macros put back when UseMacro is set, or else the full path; for
		/// example NameOnly turns C:\data\a.txt into a.txt.
		/// </summary>
		private void ButtonEdit1_FileButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			if (!string.IsNullOrEmpty(_Option.Filter))
			{
				dlg.Filter = _Option.Filter;
			}
			else
			{
               dlg.Filter = SolutionEditors.Properties.Resources.FILTER_ALL_FILES;
            }

			if (!string.IsNullOrEmpty(_Option.InitialDir))
			{
				dlg.InitialDirectory = Console.Shared.INI.Read(null, _Option.InitialDir);
			}
			else if (false == _Option.NameOnly)
			{
				try
				{
					string oldValue = "";
					if (!string.IsNullOrEmpty(_Option.Value))
					{
						oldValue = Console.Shared.INI.Read(null, _Option.Value);
					}
					string dir = System.IO.Path.GetDirectoryName(oldValue);
					if (!string.IsNullOrEmpty(dir))
					{
						dlg.InitialDirectory = dir;
					}
				}
				catch (Exception)
				{
				}
			}
			dlg.CheckFileExists = _Option.CheckFileExist;
			if (DialogResult.OK == dlg.ShowDialog())
			{
				string newValue;
				if (_Option.NameOnly)
				{
					newValue = System.IO.Path.GetFileName(dlg.FileName);
				}
				else if (_Option.UseMacro)
				{
					newValue = Console.Shared.INI.ReplacePathWithMacros(dlg.FileName);
				}
				else
				{
					newValue = dlg.FileName;
				}
				SetOptionValue(newValue);
			}
		}

		/// <summary>
		/// Same result rules as the file chooser, applied to the chosen folder. The dialog is
		/// rooted at the desktop, and InitialDir is resolved through INI.Read.
		/// </summary>
		private void ButtonEdit1_FolderButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			if (!string.IsNullOrEmpty(_Option.InitialDir))
			{
				dlg.SelectedPath = Console.Shared.INI.Read(null, _Option.InitialDir);
			}
			dlg.ShowNewFolderButton = _Option.ShowNewFolder;
            dlg.RootFolder = Environment.SpecialFolder.Desktop;
			if (DialogResult.OK == dlg.ShowDialog())
			{
				string newValue;
				if (_Option.NameOnly)
				{
					newValue = System.IO.Path.GetFileName(dlg.SelectedPath);
				}
				else if (_Option.UseMacro)
				{
					newValue = Console.Shared.INI.ReplacePathWithMacros(dlg.SelectedPath);
				}
				else
				{
					newValue = dlg.SelectedPath;
				}
				SetOptionValue(newValue);
			}
		}

		/// <summary>
		/// Builds one flat button per picklist row, tagged with the row's Value, inside a
		/// gray-backed panel. The panel's 1-pixel padding and the 1-pixel left margin on every
		/// button after the first show as lines between buttons. Nothing is built without a
		/// picklist.
		/// </summary>
		private void CreateRadioButtons()
		{
			Picklist Picklist = GetPicklist();
			if (null == Picklist)
			{
				return;
			}
			// Subscribing here lets any change the Option reports recolour the buttons; the
			// Disposed handler removes this subscription.
			_Option.PropertyChanged += Option_PropertyChanged;

			flowRadioButtons = new FlowLayoutPanel();
			flowRadioButtons.FlowDirection = FlowDirection.LeftToRight;
			flowRadioButtons.AutoSize = true;
			flowRadioButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			flowLayoutPanel1.Controls.Add(flowRadioButtons);

			Padding padding0 = new Padding(0);
			Padding padding1 = new Padding(1, 0, 0, 0);

			foreach (PicklistRow Row in Picklist.Rows)
			{
				var btn = new DevExpress.XtraEditors.SimpleButton();
				btn.Text = Row.Label;
				btn.Tag = Row.Value;
				btn.ShowFocusRectangle = DefaultBoolean.True;
				btn.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;

				if (0 < flowRadioButtons.Controls.Count)
				{
					btn.Margin = padding1;
				}
				else
				{
					btn.Margin = padding0;
				}
				btn.Padding = new Padding(0);

                btn.Appearance.Options.UseBackColor = true;
                btn.Appearance.Options.UseForeColor = true;

                var preferredsize = btn.GetPreferredSize(new Size(0, 0));
				btn.Width = preferredsize.Width;

				btn.Click += RadioButton_Click;
				flowRadioButtons.Controls.Add(btn);
			}

			UpdateRadioButtonColors(_Option.Value);

			flowRadioButtons.BackColor = Color.Gray;
			flowRadioButtons.Padding = new Padding(1, 1, 1, 1);
		}

		private void Option_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateRadioButtonColors(_Option.Value);
		}

		private void SetRadioButtonColor(DevExpress.XtraEditors.SimpleButton btn, bool Selected)
		{
			// The selected button gets this colour as its background with white text; unselected
			// buttons are white with this colour as text.
			Color selected = Color.FromArgb(0x00, 0x73, 0xc4);

            btn.Appearance.BackColor = Selected ? selected : Color.White;
            btn.Appearance.ForeColor  = Selected ? Color.White : selected;
        }

		private void RadioButton_Click(object sender, EventArgs e)
		{
			// Only adds an undo entry and sets Value; the colours change through
			// Option_PropertyChanged, not here.
			string newValue = (sender as DevExpress.XtraEditors.SimpleButton).Tag as string;
			_Option.Page.UndoManager.Add(new UndoPropertyChange(_Option, "Value", _Option.Value, newValue));
			_Option.Value = newValue;
		}

		/// <summary>
		/// Compares NewValue exactly and case-sensitively with each button's Tag; a value that
		/// matches no button leaves every button unselected.
		/// </summary>
		private void UpdateRadioButtonColors(string NewValue)
		{
			foreach (Control ctl in flowRadioButtons.Controls)
			{
				var btn = ctl as DevExpress.XtraEditors.SimpleButton;
				string btnValue = btn.Tag as string;
				SetRadioButtonColor(btn, NewValue == btnValue);
			}
		}
		/// <summary>
		/// Inline PicklistItems take precedence. Otherwise the Picklist setting is cut down to a
		/// bare name, so "Modes.pkl" and "dir\Modes.pkl" both look up "Modes" among the solution's
		/// picklists. Returns null when none is found.
		/// </summary>
		private Picklist GetPicklist()
		{
			Picklist Picklist;
			if (null != _Option.PicklistItems)
			{
				Picklist = _Option.PicklistItems;
			}
			else
			{
				string PicklistName = Path.GetFileNameWithoutExtension(_Option.Picklist);
				Picklist = Solution.Picklists.FindItem(PicklistName, FindItemReason.Name) as Picklist;
			}
			return Picklist;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the container's components are disposed here; the Option subscription is
			// released by the Disposed handler.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(3, 3);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(63, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "labelControl1";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(69, 19);
			this.flowLayoutPanel1.TabIndex = 2;
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.AutoSize = true;
			this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel2.Controls.Add(this.labelControl1);
			this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
			this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new System.Drawing.Size(69, 19);
			this.flowLayoutPanel2.TabIndex = 3;
			// 
			// OptionPageItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "OptionPageItem";
			this.Size = new System.Drawing.Size(69, 19);
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
