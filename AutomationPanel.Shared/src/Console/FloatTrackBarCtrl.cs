/*
 * A user control that shows one floating-point value as a caption, an editable text box, min and
 * max labels, decrease and increase buttons and a slider, and can tie that value to realtime
 * channels. The slider always works in integer steps 0..65535, and SetTrackBarValue and
 * GetTrackBarValue map linearly between those steps and MinValue..MaxValue. Values arrive from
 * UpdateValues polling the channels, or from the user through text entry, dragging or the buttons.
 * User changes are written to the value channel and set Modified. The flags bSliderMoving and
 * bValueEditMode stop incoming values from overwriting the slider or text box while the user is
 * working them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Console
{
	public partial class FloatTrackBarCtrl : UserControl
	{
		/// <summary>
		/// Set when the value tooltip is about to show during a drag, cleared on mouse up or leave;
		/// while set, Value does not move the slider.
		/// </summary>
		private bool bSliderMoving = false;
		/// <summary>
		/// Set by a left click in the text box, cleared when it loses focus; while set, Value does
		/// not overwrite the text and Enter commits it.
		/// </summary>
		private bool bValueEditMode = false;
		/// <summary>
		/// Text restored when Enter is pressed on input that does not parse.
		/// </summary>
		private string strLastValue = "";
		private bool bModified = false;

		/// <summary>
		/// These stay null until the matching channel setter runs, and every use checks for that.
		/// </summary>
		Shared.RealtimeValue rtvChannel;
		Shared.RealtimeValue rtvMinChan;
		Shared.RealtimeValue rtvMaxChan;

		string _Channel = "";
		string _MinChannel = "";
		string _MaxChannel = "";
		double _MinValue = 0;
		double _MaxValue = 100;
		/// <summary>
		/// Bounds typed input only; the buttons and slider are bounded by _MaxValue instead.
		/// </summary>
		double _MaxTextInputValue = 100;
		double _Value = 0;
		/// <summary>
		/// Composite format; with the default, 1.5 shows as "1.5000".
		/// </summary>
		string _ValueFormat = "{0:0.0000}";
		/// <summary>
		/// Formatting with an empty format gives "", so the MinValue and MaxValue setters fall back
		/// to ToString().
		/// </summary>
		string _MinValueFormat = "";
		string _MaxValueFormat = "";

		public FloatTrackBarCtrl()
		{
			InitializeComponent();

			this.btnIncrease.Image = Shared.Resources.button_increase;
			this.btnDecrease.Image = Shared.Resources.button_decrease;

			// Moves the children into table cells, columns 0 to 6 from left to right.
			layoutCtrl.Controls.Add(this.labelCtrl, 0, 0);
			layoutCtrl.Controls.Add(this.textEditValue, 1, 0);
			layoutCtrl.Controls.Add(this.labelMin, 2, 0);
			layoutCtrl.Controls.Add(this.btnDecrease, 3, 0);
			layoutCtrl.Controls.Add(this.trackBarCtrl, 4, 0);
			layoutCtrl.Controls.Add(this.btnIncrease, 5, 0);
			layoutCtrl.Controls.Add(this.labelMax, 6, 0);

			layoutCtrl.Dock = DockStyle.Fill;

			// These percentages replace the widths set in InitializeComponent and add up to 100.
			layoutCtrl.ColumnStyles[0].Width = 25.0f;
			layoutCtrl.ColumnStyles[1].Width = 20.0f;
			layoutCtrl.ColumnStyles[2].Width = 12.0f;
			layoutCtrl.ColumnStyles[3].Width = 5.0f;
			layoutCtrl.ColumnStyles[4].Width = 21.0f;
			layoutCtrl.ColumnStyles[5].Width = 5.0f;
			layoutCtrl.ColumnStyles[6].Width = 12.0f;

			// The slider resolution stays fixed whatever MinValue..MaxValue is.
			trackBarCtrl.Properties.Maximum = 65535;
			trackBarCtrl.Properties.Minimum = 0;
			trackBarCtrl.Properties.LargeChange = 3000;
			trackBarCtrl.Properties.SmallChange = 655;
			trackBarCtrl.Properties.TickFrequency = 6000;
		}

		public bool Modified
		{
			get { return bModified; }
			set { bModified = value; }
		}

		public string Channel
		{
			set 
			{ 
				_Channel = value;
				rtvChannel = Console.Shared.RealtimeValue.Create(value, -1);
			}
		}

		public string MinChannel
		{
			set 
			{ 
				_MinChannel = value;
				rtvMinChan = Console.Shared.RealtimeValue.Create(value, -1);
			}
		}

		public string MaxChannel
		{
			set 
			{ 
				_MaxChannel = value;
				rtvMaxChan = Console.Shared.RealtimeValue.Create(value, -1);
			}
		}

		public string Label
		{
			set { labelCtrl.Text = value; }
		}

		public double MinValue
		{
			get { return _MinValue; }
			set 
			{
				// The format is read here, so MinValueFormat must be set before MinValue to take
				// effect; the same holds for MaxValue.
				labelMin.Text = String.Format(_MinValueFormat, value);
				if (labelMin.Text == "")
				{
					labelMin.Text = value.ToString();
				}
				_MinValue = value;
			}
		}

		public double MaxValue
		{
			get { return _MaxValue; }
			set 
			{ 
				labelMax.Text = String.Format(_MaxValueFormat, value);
				if (labelMax.Text == "")
				{
					labelMax.Text = value.ToString();
				}
				_MaxValue = value;
			}
		}

		public double MaxTextInputValue
		{
			get { return _MaxTextInputValue; }
			set
			{
				_MaxTextInputValue = value;
			}
		}

		public double Value
		{
			get { return _Value; }
			set 
			{
				_Value = value;
				string str = FormatValueString(value);
				// The text and slider are touched only when the formatted text differs from what
				// the box shows, so a value that formats the same leaves the slider where it is.
				if (str != textEditValue.Text)
				{
					if (!bValueEditMode)
					{
						textEditValue.Text = str;
					}

					if ((!bSliderMoving))
					{
						SetTrackBarValue(value);
					}
				}
			}
		}

		public string ValueFormat
		{
			set { _ValueFormat = value; }
		}

		public string FormatValueString(double value)
		{
			if (value == Shared.RDB.RMISS)
			{
				return Shared.RDB.RMISS_TEXT;
			}
			return String.Format(_ValueFormat, value);
		}

		public string MinValueFormat
		{
			set { _MinValueFormat = value; }
		}

		public string MaxValueFormat
		{
			set { _MaxValueFormat = value; }
		}

		public float FontSize
		{
			set
			{
				foreach(var ctrl in layoutCtrl.Controls)
				{
					if (ctrl is TextEdit)
					{
						((TextEdit)ctrl).Font = new Font(((TextEdit)ctrl).Font.FontFamily, value);
					}
					else if (ctrl is LabelControl)
					{
						((LabelControl)ctrl).Font = new Font(((LabelControl)ctrl).Font.FontFamily, value);
					}
				}
			}
		}

		/// <summary>
		/// Polls min, then max, then the value, so the value is mapped onto the new range. If the
		/// range changed, b forces a slider update that Value would skip when the text is
		/// unchanged.
		/// </summary>
		public void UpdateValues()
		{
			double dValue = 0;
			bool b = false;

			if (rtvMinChan != null)
			{
				rtvMinChan.OnUpdateData();
				rtvMinChan.GetDisplayValue(ref dValue);
				// A missing min or max is ignored, while a missing value still reaches Value and
				// shows RMISS_TEXT with the slider left alone.
				if (dValue != Shared.RDB.RMISS && dValue != _MinValue)
				{
					MinValue = dValue;
					b = true;
				}
			}

			if (rtvMaxChan != null)
			{
				rtvMaxChan.OnUpdateData();
				rtvMaxChan.GetDisplayValue(ref dValue);
				if (dValue != Shared.RDB.RMISS && dValue != _MaxValue)
				{
					MaxValue = dValue;
					b = true;
				}
			}

			if (rtvChannel != null)
			{
				rtvChannel.OnUpdateData();
				rtvChannel.GetDisplayValue(ref dValue);
				Value = dValue;

				if (b)
				{
					SetTrackBarValue(dValue);
				}
			}
		}

		/// <summary>
		/// With range 0..10, value 2.5 gives 0 + ToInt32(0.25 * 65535) = 16384. A range of zero or
		/// less leaves the slider unchanged.
		/// </summary>
		private void SetTrackBarValue(double value)
		{
			if ((!bSliderMoving) && value != Shared.RDB.RMISS)
			{
				double range = _MaxValue - _MinValue;
				double tbRange = Convert.ToDouble(trackBarCtrl.Properties.Maximum - trackBarCtrl.Properties.Minimum);
				if (range > 0)
				{
					trackBarCtrl.Value = trackBarCtrl.Properties.Minimum + Convert.ToInt32(((value - _MinValue) / range) * tbRange);
				}
			}
		}

		/// <summary>
		/// Inverse of SetTrackBarValue: step 16384 with range 0..10 gives about 2.50004. Returns 0
		/// when the range is not positive.
		/// </summary>
		private double GetTrackBarValue()
		{
			double dRes = 0;
			double dRange = _MaxValue - _MinValue; ;
			double tbRange = Convert.ToDouble(trackBarCtrl.Properties.Maximum - trackBarCtrl.Properties.Minimum);

			if (dRange > 0)
			{
				dRes = _MinValue + (((trackBarCtrl.Value - trackBarCtrl.Properties.Minimum)) / tbRange) * dRange;
			}
			return dRes;
		}

		private void textEditValue_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && bValueEditMode)
			{
				if (! EditValueSet())
				{
					textEditValue.Text = strLastValue;
				}
			}
		}

		/// <summary>
		/// Parses with the current culture and clamps to [_MinValue, _MaxTextInputValue]; with 0
		/// and 100, typing 150 gives 100 and the text "100". The text is rewritten here because
		/// Value skips the text box in edit mode. Returns false outside edit mode or when parsing
		/// fails.
		/// </summary>
		private bool EditValueSet()
		{
			bool bRes = false;
			if (bValueEditMode)
			{
				double dVal = 0;
				if (double.TryParse(textEditValue.Text, out dVal))
				{
					if (dVal < _MinValue)
					{
						dVal = _MinValue;
						textEditValue.Text = dVal.ToString();
					}

					if (dVal > _MaxTextInputValue)
					{
						dVal = _MaxTextInputValue;
						textEditValue.Text = dVal.ToString();
					}

					Value = dVal;
					strLastValue = textEditValue.Text;

					if (rtvChannel != null)
					{
						rtvChannel.Write(dVal, true);
					}

					bModified = true;

					if ((!bSliderMoving))
					{
						SetTrackBarValue(dVal);
					}
					bRes = true;
				}
			}
			return bRes;
		}

		private void textEditValue_Leave(object sender, EventArgs e)
		{
			// Commit before clearing the flag, because EditValueSet does nothing outside edit
			// mode.
			EditValueSet();
			bValueEditMode = false;
		}

		private void textEditValue_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				bValueEditMode = true;
				strLastValue = textEditValue.Text;
			}
		}

		private void trackBarCtrl_BeforeShowValueToolTip(object sender, DevExpress.XtraEditors.TrackBarValueToolTipEventArgs e)
		{
			// The tooltip event serves as the start-of-drag signal. With a channel the value is
			// only written, otherwise Value is set directly.
			bSliderMoving = true;
			double dValue = GetTrackBarValue();

			e.ShowArgs.ToolTip = FormatValueString(dValue);
			if (rtvChannel != null)
			{
				rtvChannel.Write(dValue, true);
			}
			else
			{
				Value = dValue;
			}
		}

		private void trackBarCtrl_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			// Only drags echo to the channel; slider moves made by SetTrackBarValue run with the
			// flag clear and are not written back.
			if (bSliderMoving)
            {
				double value = GetTrackBarValue();
				Value = value;
				if (rtvChannel != null)
				{
					rtvChannel.Write(value, true);
				}
				bModified = true;
			}
		}

		private void trackBarCtrl_MouseUp(object sender, MouseEventArgs e)
		{
			bSliderMoving = false;
		}

		private void trackBarCtrl_Leave(object sender, EventArgs e)
		{
			bSliderMoving = false;
		}

		private void btnDecrease_Click(object sender, EventArgs e)
		{
			// Each click moves by 1% of the range, so 0..50 steps by 0.5, clamped to [MinValue,
			// MaxValue].
			ChangeSliderValue(-0.01);
			bModified = true;
		}

		private void btnIncrease_Click(object sender, EventArgs e)
		{
			ChangeSliderValue(0.01);
			bModified = true;
		}

		private void ChangeSliderValue(double pct)
		{
			double dValue = this._Value + ((this._MaxValue - this._MinValue) * pct);

			if (dValue < this._MinValue)
			{
				dValue = this._MinValue;
			}

			if (dValue > this._MaxValue)
			{
				dValue = this._MaxValue;
			}

			Value = dValue;
			if (rtvChannel != null)
			{
				rtvChannel.Write(dValue, true);
			}
		}

		public void EnableSlider(bool bEnable)
		{
			trackBarCtrl.Enabled = bEnable;
		}

		private void trackBarCtrl_Click(object sender, EventArgs e)
		{
			// When not dragging, sets the slider back to the number in the text box; text that
			// does not parse leaves it unchanged.
			if (!this.bSliderMoving)
			{
				double editValue = 0.0D;
				if (double.TryParse(this.textEditValue.Text, out editValue))
				{
					this.SetTrackBarValue(editValue);
				}
			}
		}

		private void trackBarCtrl_DoubleClick(object sender, EventArgs e)
		{
			if (!this.bSliderMoving)
			{
				double editValue = 0.0D;
				if (double.TryParse(this.textEditValue.Text, out editValue))
				{
					this.SetTrackBarValue(editValue);
				}
			}
		}
	}
}
