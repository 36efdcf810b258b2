/*
 * Shows a battery gauge driven by realtime channels. A value channel is scaled between a minimum
 * and a maximum, each either a numeric constant or another channel, into a charge fraction. On/off
 * and mode channels pick the background image and a charge or discharge overlay. OnUpdateData
 * reads the channels under _lockUpdate and records what changed as CHANGE_TYPE bits, and
 * OnUpdateUI later applies those bits to the controls and clears them, so nothing on screen
 * changes until OnUpdateUI runs. Channel names become RealtimeValue objects through
 * GetChannelRTObj, which uses _CircuitIndex for array channels; UpdateHandles rebuilds all of them
 * when the circuit changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.LookAndFeel;
using System.ComponentModel;
using Console;
using Console.Shared;

namespace Panels.BRIRIBEX
{
  /// <summary>
  /// Console panel whose settings are edited as properties and persisted by ReadWrite; OnMessage
  /// and Actions do nothing here.
  /// </summary>
  [ConsolePanel()]
  [DisplayNameLocalized(typeof(Resource1), "BATTERY_PANEL")]
  public class BatteryPanel : ConsolePanelBase, IXmlNodeSerialize, IConsolePanel, IAutomationSupport, IUpdateHandles
  {
    /// <summary>
    /// Pending-change bits; setters and OnUpdateData OR them in, and OnUpdateUI acts on any of them
    /// and then resets to CF_NONE.
    /// </summary>
    [Flags]
    enum CHANGE_TYPE
    {
      CF_NONE = 0,
      CF_VALUE = 1,
      CF_BATTONFF = 2,
      CF_BATTMODE = 4,
      CF_ORIENTATION = 8
    }
    /// <summary>
    /// BATTERY_OFF and BATTERY_REST are both 0, so a freshly created panel counts as off and
    /// resting; a mode value other than 0, 1 or 2 hides the overlay.
    /// </summary>
    private static int BATTERY_ON = 1;
    private static int BATTERY_OFF = 0;
    private static int BATTERY_REST = 0;
    private static int BATTERY_CHARGING = 1;
    private static int BATTERY_DISCHARGING = 2;
    /// <summary>
    /// Fraction of the min..max range and not clamped; value 150 with range 0..100 gives 1.5, a
    /// full bar and the label "150%".
    /// </summary>
    double _ChargePct = 0;
    private CHANGE_TYPE _changes = CHANGE_TYPE.CF_NONE;
    VerticalProgressBar.VerticalProgressBarOrientation _Orientation = VerticalProgressBar.VerticalProgressBarOrientation.Vertical;
    /// <summary>
    /// True only while ReadWrite is reading, so the Orientation setter does not resize the parent
    /// during a load.
    /// </summary>
    bool _Loading = false;
    /// <summary>
    /// Replaced by ValuePrecision; with "F0" a fraction of 0.456 is shown as "46%".
    /// </summary>
    string _NumericFormat = "F0";
    int _BattOnOff = BATTERY_OFF;
    int _BattMode = BATTERY_REST;
    /// <summary>
    /// Stays -1 until CircuitIndex is set; passed to GetChannelRTObj to pick the circuit of an
    /// array channel.
    /// </summary>
    int _CircuitIndex = -1;
    /// <summary>
    /// Shared by UpdateHandles, OnUpdateData and OnUpdateUI so channel objects and change bits are
    /// not swapped mid-read; C# locks are re-entrant, so the nested OnUpdateData call from inside
    /// UpdateHandles does not block itself.
    /// </summary>
    private object _lockUpdate = new object();

    private RealtimeValue _rvChannel;
    /// <summary>
    /// Null when MaxChannel holds a numeric constant; OnUpdateData then parses the text instead.
    /// </summary>
    private RealtimeValue _rvMaxChan;
    private RealtimeValue _rvMinChan;
    private RealtimeValue _rvBattOnOffChan;
    private RealtimeValue _rvBattModeChan;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.PictureBox pictureBackground;
    private VerticalProgressBar.VerticalProgressBar verticalProgressBar1;
    private System.Windows.Forms.Label labelValue;
    private System.Windows.Forms.PictureBox pictureCharge;

    public BatteryPanel()
    {
      InitializeComponent();

      // Replaces the designer range of 0..100 with ten steps, so OnUpdateUI can assign its 0..10
      // step count directly.
      verticalProgressBar1.Maximum = 10;
      verticalProgressBar1.Minimum = 0;
      verticalProgressBar1.Step = 1;
      verticalProgressBar1.Value = 0;

      // Orientation is still vertical here, so the image is used unrotated.
      pictureBackground.BackgroundImage = RotateImage(Resource1.BatteryOff);
      pictureBackground.BackgroundImageLayout = ImageLayout.Stretch;
      labelValue.Visible = false;
      labelValue.BackColor = Color.Transparent;
    }

    public void ReadWrite(bool Read, XmlNode node)
    {
      // Orientation is written to the XML after the other settings, but a read sets it while
      // _Loading is true, so the stored layout is not rotated again.
      _Loading = Read;
      Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
      Xml.ReadWritePropertyElement<string>(Read, node, this, "Channel", _sChannelName);
      Xml.ReadWritePropertyElement<string>(Read, node, this, "MaxChannel", _sMaxChan);
      Xml.ReadWritePropertyElement<string>(Read, node, this, "MinChannel", _sMinChan);
      Xml.ReadWritePropertyElement<string>(Read, node, this, "BatteryOnOffChan", _sBattOnOffChan);
      Xml.ReadWritePropertyElement<string>(Read, node, this, "BatteryModeChan", _sBattModeChan);
      Xml.ReadWritePropertyElement<Font>(Read, node, this, "ValueFont", this.ValueFont);
      Xml.ReadWritePropertyElement<Color>(Read, node, this, "ValueColor", _ValueColor);
      Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowValue", _ShowValue);
      Xml.ReadWritePropertyElement<RealtimeValue.PRECISION_TYPE>(Read, node, this, "ValuePrecision", _ValuePrecision);
      Xml.ReadWritePropertyElement<Color>(Read, node, this, "BackgroundColor", _BackgroundColor);
      Xml.ReadWritePropertyElement<VerticalProgressBar.VerticalProgressBarOrientation>(Read, node, this, "Orientation", _Orientation);
      Xml.ReadWritePropertyElement<bool>(Read, node, this, "DisplayValueWhenOn", _DisplayValueWhenOn);
      _Loading = false;
    }

    #region IUpdateHandles

    /// <summary>
    /// Write-only; each assignment re-resolves every channel for the new circuit.
    /// </summary>
    public int CircuitIndex
    {
      set
      {
        _CircuitIndex = value;
        this.UpdateHandles();
      }
    }

    public void UpdateHandles()
    {
      lock (_lockUpdate)
      {
        // Self-assignment re-runs the Channel setter, which rebuilds _rvChannel for the current
        // circuit and reapplies the precision.
        Channel = Channel;

        //constant range values need no channel object
        double constVal = 0;
        // A numeric min or max leaves its field unchanged; the MinChannel and MaxChannel setters
        // have already set it to null.
        if (!Double.TryParse(_sMinChan, out constVal))
          _rvMinChan = GetChannelRTObj(_sMinChan, _CircuitIndex);
        if (!Double.TryParse(_sMaxChan, out constVal))
          _rvMaxChan = GetChannelRTObj(_sMaxChan, _CircuitIndex);

        _rvBattOnOffChan = GetChannelRTObj(_sBattOnOffChan, _CircuitIndex);
        _rvBattModeChan = GetChannelRTObj(_sBattModeChan, _CircuitIndex);
        // In design mode the values are refreshed at once so the panel reflects the new circuit
        // without live updates.
        if (AppInfo.DesignMode && this.IsHandleCreated)
          OnUpdateData();
      }
    }
    #endregion

    public void OnMessage(string Message)
    {
    }

    public bool IsDirty { get; set; }

    public DevExpress.XtraBars.PopupMenu Actions
    {
      get { return null; }
    }

    public bool ReadOnly { get; set; }

    
    #region RTObj update methods

    /// <summary>
    /// With no value channel nothing is read and no bits are set.
    /// </summary>
    public void OnUpdateData()
    {
      if (_rvChannel == null)
        return;

      lock (_lockUpdate)
      {
        //value of the channel
        double fValue = 0;
        _rvChannel.OnUpdateData();
        _rvChannel.GetDisplayValue(ref fValue);

        //minimum range value
        double fMin = 0;
        // A failed parse leaves the bound at 0.
        if (_rvMinChan == null)
        {
          Double.TryParse(_sMinChan, out fMin);
        }
        else
        {
          _rvMinChan.OnUpdateData();
          _rvMinChan.GetDisplayValue(ref fMin);
        }

        //max range value
        double fMax = 0;
        if (_rvMaxChan == null)
        {
          Double.TryParse(_sMaxChan, out fMax);
        }
        else
        {
          _rvMaxChan.OnUpdateData();
          _rvMaxChan.GetDisplayValue(ref fMax);
        }

        // Equal bounds keep the previous fraction and avoid a division by zero. Example: value 30,
        // min 0, max 120 gives 0.25.
        if (fMax != fMin)
        {
          double ChargePct = (fValue - fMin) / (fMax - fMin);
          if (ChargePct != _ChargePct)
          {
            _ChargePct = ChargePct;
            _changes |= CHANGE_TYPE.CF_VALUE;
          }
        }

        //display battery On/OFF state
        if (_rvBattOnOffChan != null)
        {
          _rvBattOnOffChan.OnUpdateData();
          // fValue is reused; the on/off reading goes through Convert.ToInt32, which rounds to the
          // nearest integer, so 0.6 counts as on (1).
          _rvBattOnOffChan.GetDisplayValue(ref fValue);
          if (_BattOnOff != Convert.ToInt32(fValue))
          {
            _BattOnOff = Convert.ToInt32(fValue);
            _changes |= CHANGE_TYPE.CF_BATTONFF;//Updates the chargepct label and progressbar state
          }
        }

        //display battery Mode state
        if (_rvBattModeChan != null)
        {
          _rvBattModeChan.OnUpdateData();
          // The mode is rounded the same way; only 1 (charging) and 2 (discharging) show an
          // overlay.
          _rvBattModeChan.GetDisplayValue(ref fValue);
          if (_BattMode != Convert.ToInt32(fValue))
          {
            _BattMode = Convert.ToInt32(fValue);
            _changes |= CHANGE_TYPE.CF_BATTMODE;//Updates the chargepct label and progressbar state
          }
        }

      }

    }

    public void OnUpdateUI()
    {
      // Without a window handle the bits stay set, so the change is applied by a later call once
      // the handle exists.
      if (!this.IsHandleCreated || _changes == CHANGE_TYPE.CF_NONE)
        return;

      lock (_lockUpdate)
      {
        // These four bits are all that CHANGE_TYPE defines, so any pending change takes this
        // branch.
        bool ValueChanged = _changes.HasFlag(CHANGE_TYPE.CF_VALUE) || _changes.HasFlag(CHANGE_TYPE.CF_BATTONFF) || _changes.HasFlag(CHANGE_TYPE.CF_ORIENTATION) || _changes.HasFlag(CHANGE_TYPE.CF_BATTMODE);
        if (ValueChanged)
        {
          string sValue;

          if (_BattOnOff == BATTERY_ON)//Battery on
          {
            //derive the progress bar's value in 10 steps
            int barVal = 0;
            // Each step begins at .01 above a tenth: 0.25 gives 3, 0.905 gives 9, and anything
            // below .01, including negative fractions, gives 0.
            if (_ChargePct >= .91)
              barVal = 10;
            else if (_ChargePct >= .81)
              barVal = 9;
            else if (_ChargePct >= .71)
              barVal = 8;
            else if (_ChargePct >= .61)
              barVal = 7;
            else if (_ChargePct >= .51)
              barVal = 6;
            else if (_ChargePct >= .41)
              barVal = 5;
            else if (_ChargePct >= .31)
              barVal = 4;
            else if (_ChargePct >= .21)
              barVal = 3;
            else if (_ChargePct >= .11)
              barVal = 2;
            else if (_ChargePct >= .01)
              barVal = 1;

            verticalProgressBar1.Value = barVal;
            // Steps 0 and 1 are red, 2 to 9 yellow, and only a full bar (10) gets the custom
            // green.
            if (barVal < 2)
              verticalProgressBar1.Color = Color.Red;
            else if (barVal < 10)
              verticalProgressBar1.Color = Color.Yellow;
            else
              verticalProgressBar1.Color = Color.FromArgb(9, 172, 134);

            // Reloaded on every change so an orientation change also rotates the background.
            pictureBackground.BackgroundImage = RotateImage(Resource1.BatteryOn);

          }
          else//Battery off
          {
            verticalProgressBar1.Value = 0;
            pictureBackground.BackgroundImage = RotateImage(Resource1.BatteryOff);
          }

          //set value
          sValue = (_ChargePct * 100).ToString(_NumericFormat) + "%";
          labelValue.Text = sValue;

          //display value
          if (_BattOnOff == BATTERY_ON)
            labelValue.Visible = _ShowValue;
          else
          {
            // When off, the value shows only if ShowValue is set and DisplayValueWhenOn is
            // cleared.
            if (_ShowValue)
              labelValue.Visible = !_DisplayValueWhenOn;
            else
              labelValue.Visible = false;
          }

          //display battery mode 
          if (_BattMode == BATTERY_REST || _BattOnOff == BATTERY_OFF)//hide if resting or off
          {
            pictureCharge.Visible = false;
          }
          else if (_BattMode == BATTERY_CHARGING)//charging
          {
            //display image
            if (_Orientation == VerticalProgressBar.VerticalProgressBarOrientation.Vertical)
              pictureCharge.BackgroundImage = Resource1.Charge;
            else
              pictureCharge.BackgroundImage = Resource1.Charge_Horz;
            pictureCharge.Visible = true;
          }
          else if (_BattMode == BATTERY_DISCHARGING)//discharging
          {
            //display image
            if (_Orientation == VerticalProgressBar.VerticalProgressBarOrientation.Vertical)
              pictureCharge.BackgroundImage = Resource1.Discharge;
            else
              pictureCharge.BackgroundImage = Resource1.Discharge_Horz;
            pictureCharge.Visible = true;
          }
          else//Unknown
          {
            pictureCharge.Visible = false;
          }

        }

        // Cleared even when nothing was drawn, so each change is applied once.
        _changes = CHANGE_TYPE.CF_NONE;
      }

    }

    /// <summary>
    /// Array channel names are turned into the name of the given circuit; other names ignore
    /// CirIdx.
    /// </summary>
    private RealtimeValue GetChannelRTObj(string strChanName, int CirIdx)
    {
      //if the name isn't that of channel array then return the non-multiplexed RealtimeValue object
      if (!BcTS.IsArrayChannel(strChanName))
        return RealtimeValue.Create(strChanName, -1);

      //multiplexed channel? return the circuit specific RealtimeValue object
      return RealtimeValue.Create(BcTS.GetBcTSChannelName(strChanName, CirIdx), -1);
    }
    #endregion

    #region Common Properties
    [ConsoleBrowsable(true)]
    [DisplayNameLocalized(typeof(Resources), "APID")]
    [DescriptionLocalized(typeof(Resources), "APID_DESC")]
    public string APID
    {
      get { return _ID; }
      set
      {
        // Removing before changing _ID and adding afterwards keeps the automation registry in step
        // with the new ID.
        AutomatedProperties.Remove(this);
        _ID = value;
        AutomatedProperties.Add(this);
        this.IsDirty = true;
      }
    }


    public IAutomationSupport AutomationParent
    {
      get;
      set;
    }
    string _ID = "";
    #endregion

    /////////////////////////////////////////////////////////////////////
    #region Configuration Properties
    /////////////////////

    string _sChannelName = string.Empty;
    /// <summary>
    /// The default bounds are constants, so the fraction starts out as value / 100.
    /// </summary>
    string _sMaxChan = "100";
    string _sMinChan = "0";
    string _sBattOnOffChan = "";
    bool _DisplayValueWhenOn = true;
    string _sBattModeChan = "";

    Color _ValueColor = Color.White;
    RealtimeValue.PRECISION_TYPE _ValuePrecision = RealtimeValue.PRECISION_TYPE.USE_DB_PRECISION;
    bool _ShowValue = true;
    Color _BackgroundColor = Color.Transparent;

    [ConsoleBrowsable(true), AutomationEnabled()]
    [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_CHANNEL")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_CHANNEL_DESC")]
    public string Channel
    {
      get
      {
        return _sChannelName;
      }
      // Changing the channel also recomputes the numeric format from the new object and marks
      // CF_VALUE through the ValuePrecision self-assignment.
      set
      {
        _sChannelName = value;
        _rvChannel = GetChannelRTObj(_sChannelName, _CircuitIndex);
        ValuePrecision = ValuePrecision;
        if (AppInfo.DesignMode && this.IsHandleCreated)
          OnUpdateData();
        IsDirty = true;
      }
    }

    [ConsoleBrowsable(true), AutomationEnabled()]
    [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_MAXCHANNEL")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_MAXCHANNEL_DESC")]
    public string MaxChannel
    {
      get
      {
        return _sMaxChan;
      }
      // Text that parses as a double is a constant bound, so "250" clears _rvMaxChan; any other
      // text is resolved as a channel.
      set
      {
        _sMaxChan = value;

        //if the max channel is set as a constant
        double constVal = 0;
        if (!Double.TryParse(_sMaxChan, out constVal))
          _rvMaxChan = GetChannelRTObj(_sMaxChan, _CircuitIndex);
        else
          _rvMaxChan = null;

        if (AppInfo.DesignMode && this.IsHandleCreated)
          OnUpdateData();
        IsDirty = true;
      }
    }

    [ConsoleBrowsable(true), AutomationEnabled()]
    [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_MINCHANNEL")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_MINCHANNEL_DESC")]
    public string MinChannel
    {
      get
      {
        return _sMinChan;
      }
      // Same rule as MaxChannel: numeric text is a constant bound, any other text is a channel
      // name.
      set
      {
        _sMinChan = value;

        //if the min channel is set as a constant
        double constVal = 0;
        if (!Double.TryParse(_sMinChan, out constVal))
          _rvMinChan = GetChannelRTObj(_sMinChan, _CircuitIndex);
        else
          _rvMinChan = null;

        if (AppInfo.DesignMode && this.IsHandleCreated)
          OnUpdateData();
        IsDirty = true;
      }
    }

    [ConsoleBrowsable(true), AutomationEnabled()]
    [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_BATTONOFF_CHANNEL")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_BATTONOFF_CHANNEL_DESC")]
    public string BatteryOnOffChan
    {
      get
      {
        return _sBattOnOffChan;
      }
      // Resolved whatever the text is, including an empty name, unlike the min and max bounds.
      set
      {
        _sBattOnOffChan = value;
        _rvBattOnOffChan = GetChannelRTObj(_sBattOnOffChan, _CircuitIndex);
        if (AppInfo.DesignMode && this.IsHandleCreated)
          OnUpdateData();
        IsDirty = true;
      }
    }

    [ConsoleBrowsable(true), AutomationEnabled()]
    [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_DISPLAYVALUE_ON")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_DISPLAYVALUE_ON_DESC")]
    public bool DisplayValueWhenOn
    {
      get
      {
        return _DisplayValueWhenOn;
      }
      // Sets label visibility at once without checking ShowValue; the full rule is applied again
      // at the next OnUpdateUI that has changes.
      set
      {
        _DisplayValueWhenOn = value;
        if (_DisplayValueWhenOn)
          labelValue.Visible = _BattOnOff == BATTERY_ON;
        else
          labelValue.Visible = true;

        IsDirty = true;
      }
    }

    [AutomationEnabled()]
    [Editor(typeof(ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_BATTMODE_CHANNEL")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_BATTMODE_CHANNEL_DESC")]
    public string BatteryModeChan
    {
      get
      {
        return _sBattModeChan;
      }
      // Resolved through the current circuit like the other channel names.
      set
      {
        _sBattModeChan = value;
        _rvBattModeChan = GetChannelRTObj(_sBattModeChan, _CircuitIndex);
        if (AppInfo.DesignMode && this.IsHandleCreated)
          OnUpdateData();
        IsDirty = true;
      }
    }


    [ConsoleBrowsable(true)]
    [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_VALUE_FONT")]
    [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_VALUE_FONT_DESCRIPTION")]
    public Font ValueFont
    {
      // No backing field: the font lives on the label, and ReadWrite passes this property's value.
      get
      {
        return this.labelValue.Font;
      }
      set
      {
        this.labelValue.Font = value;
        IsDirty = true;
      }
    }

    [ConsoleBrowsable(true), AutomationEnabled()]
    [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_METER_VALUE_COLOR")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_METER_VALUE_COLOR_DESC")]
    public Color ValueColor
    {
      get
      {
        return _ValueColor;
      }
      set
      {
        _ValueColor = value;
        this.labelValue.ForeColor = value;
        IsDirty = true;
      }
    }

    [ConsoleBrowsable(true), AutomationEnabled()]
    [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_METER_VALUE_PRECISION")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_METER_VALUE_PRECISION_DESC")]
    public RealtimeValue.PRECISION_TYPE ValuePrecision
    {
      get
      {
        return _ValuePrecision;
      }
      set
      {
        _ValuePrecision = value;
        // The format depends on the current channel object, so a precision set before Channel is
        // recomputed when the Channel setter reapplies it.
        _NumericFormat = RealtimeValue.GetNumericFormat(_rvChannel, _ValuePrecision);
        // Marks a change so the label is redrawn with the new format at the next OnUpdateUI.
        _changes |= CHANGE_TYPE.CF_VALUE;
        if (_rvChannel != null)
          _rvChannel.Precision = value;
        IsDirty = true;
      }
    }

    [ConsoleBrowsable(true), AutomationEnabled()]
    [CategoryLocalized(typeof(Resources), "CATEGORY_DATA")]
    [DisplayNameLocalized(typeof(Resource1), "BATTERY_SHOWVALUE")]
    [DescriptionLocalized(typeof(Resource1), "BATTERY_SHOWVALUE_DESC")]
    public bool ShowValue
    {
      get
      {
        return _ShowValue;
      }
      set
      {
        // Visibility is set immediately regardless of the on/off state; OnUpdateUI applies the
        // on/off rule on its next change.
        _ShowValue = value;
        labelValue.Visible = _ShowValue;
        IsDirty = true;
      }
    }

    [ConsoleBrowsable(true), AutomationEnabled()]
    [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_METER_BACKGROUND_COLOR")]
    [DescriptionLocalized(typeof(PanelsResources), "SIMPLE_METER_BACKGROUND_COLOR_DESC")]
    public Color BackgroundColor
    {
      get
      {
        return _BackgroundColor;
      }
      set
      {
        _BackgroundColor = value;
        // Sets the panel's own BackColor, which shows through the transparent bar, label and
        // overlay.
        this.BackColor = value;
        IsDirty = true;
      }
    }

    [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
    [DisplayNameLocalized(typeof(PanelsResources), "PANEL_ORIENTATION")]
    [DescriptionLocalized(typeof(PanelsResources), "BAR_PANEL_ORIENTATION_DESC")]
    public VerticalProgressBar.VerticalProgressBarOrientation Orientation
    {
      get { return _Orientation; }
      set
      {
        //rotate parent panel if one exists
        if (this.Parent != null && !_Loading)
        {
          // Swaps the parent's width and height about its centre. Example: 100x200 at (0,0) has
          // its centre at (50,100) and becomes 200x100 at (-50,50). The swap happens on every
          // assignment outside a layout load, even when the value is unchanged.
          int w = this.Parent.Width;
          int h = this.Parent.Height;
          int cx = this.Parent.Left + w / 2;
          int cy = this.Parent.Top + h / 2;
          this.Parent.Left = cx - h / 2;
          this.Parent.Width = h;
          this.Parent.Top = cy - w / 2;
          this.Parent.Height = w;
        }

        // CF_ORIENTATION makes the next OnUpdateUI reload the rotated background and choose the
        // matching overlay image; OnResize lets the layout react to the new shape.
        _Orientation = value;
        verticalProgressBar1.Orientation = value;

        IsDirty = true;
        _changes |= CHANGE_TYPE.CF_ORIENTATION;
        this.OnResize(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Rotates an image 90 degrees clockwise
    /// </summary>
    public Image RotateImage(Image img)
    {
      // Vertical returns the same image instance; horizontal returns a new bitmap on each call.
      if (_Orientation == VerticalProgressBar.VerticalProgressBarOrientation.Vertical)
        return img;

      Bitmap bmp = new Bitmap(img);
      using (Graphics g = Graphics.FromImage(bmp))
      {
        // The copy is cleared to white before the image is redrawn, so transparent areas of the
        // source come out white.
        g.Clear(Color.White);

        g.DrawImage(img, 0, 0, img.Width, img.Height);
      }

      bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
      return bmp;
    }



    #endregion

    /// <summary>
    /// The bar fills the middle 80% and the overlay the middle 40% of the background. Example: a
    /// 113x200 background puts the bar at top 20, height 160, left 11, width 90, and the overlay at
    /// top 60, height 80, left 34, width 45.
    /// </summary>
    private void pictureBackground_Resize(object sender, EventArgs e)
    {
      int h = pictureBackground.Height;
      int w = pictureBackground.Width;

      //resize battery display image
      verticalProgressBar1.Top = Convert.ToInt32(h * 0.1);
      verticalProgressBar1.Height = Convert.ToInt32(h * 0.8);
      verticalProgressBar1.Left = Convert.ToInt32(w * 0.1);
      verticalProgressBar1.Width = Convert.ToInt32(w * 0.8);

      //Resize battery state image
      pictureCharge.Top = Convert.ToInt32(h * 0.3);
      pictureCharge.Height = Convert.ToInt32(h * 0.4);
      pictureCharge.Left = Convert.ToInt32(w * 0.3);
      pictureCharge.Width = Convert.ToInt32(w * 0.4);


    }

    /// <summary>
    /// Requires a parent at load; a null Parent would throw here.
    /// </summary>
    private void BatteryPanel_Load(object sender, EventArgs e)
    {
      //adjust size to te parent's width
      this.Width = this.Parent.Width - 6;
    }

    /// <summary>
    /// Disposes designer components, then the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Designer defaults; the constructor then replaces the bar range and value. Controls added
    /// first sit in front, so pictureCharge is drawn over the label, the bar and pictureBackground,
    /// which is at the back.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureBackground = new System.Windows.Forms.PictureBox();
      this.verticalProgressBar1 = new VerticalProgressBar.VerticalProgressBar();
      this.labelValue = new System.Windows.Forms.Label();
      this.pictureCharge = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBackground)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureCharge)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBackground
      // 
      this.pictureBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pictureBackground.BackgroundImage = Resource1.BatteryOff;
      this.pictureBackground.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pictureBackground.Location = new System.Drawing.Point(0, 0);
      this.pictureBackground.Name = "pictureBackground";
      this.pictureBackground.Size = new System.Drawing.Size(113, 200);
      this.pictureBackground.TabIndex = 0;
      this.pictureBackground.TabStop = false;
      this.pictureBackground.Resize += new System.EventHandler(this.pictureBackground_Resize);
      // 
      // verticalProgressBar1
      // 
      this.verticalProgressBar1.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.verticalProgressBar1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.verticalProgressBar1.BackColor = System.Drawing.Color.Transparent;
      this.verticalProgressBar1.BorderStyle = VerticalProgressBar.VerticalProgressBarBorderStyles.None;
      this.verticalProgressBar1.Color = System.Drawing.Color.Blue;
      this.verticalProgressBar1.Location = new System.Drawing.Point(14, 26);
      this.verticalProgressBar1.Maximum = 100;
      this.verticalProgressBar1.Minimum = 0;
      this.verticalProgressBar1.Name = "verticalProgressBar1";
      this.verticalProgressBar1.Orientation = VerticalProgressBar.VerticalProgressBarOrientation.Vertical;
      this.verticalProgressBar1.Size = new System.Drawing.Size(84, 147);
      this.verticalProgressBar1.Step = 10;
      this.verticalProgressBar1.Style = VerticalProgressBar.VerticalProgressBarStyles.Solid;
      this.verticalProgressBar1.TabIndex = 1;
      this.verticalProgressBar1.Value = 50;
      // 
      // labelValue
      // 
      this.labelValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.labelValue.BackColor = System.Drawing.Color.Transparent;
      this.labelValue.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelValue.Location = new System.Drawing.Point(0, 208);
      this.labelValue.Name = "labelValue";
      this.labelValue.Size = new System.Drawing.Size(113, 27);
      this.labelValue.TabIndex = 3;
      this.labelValue.Text = "50%";
      this.labelValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // pictureCharge
      // 
      this.pictureCharge.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.pictureCharge.BackColor = System.Drawing.Color.Transparent;
      this.pictureCharge.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.pictureCharge.Location = new System.Drawing.Point(34, 57);
      this.pictureCharge.Name = "pictureCharge";
      this.pictureCharge.Size = new System.Drawing.Size(46, 82);
      this.pictureCharge.TabIndex = 4;
      this.pictureCharge.TabStop = false;
      // 
      // BatteryPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this.pictureCharge);
      this.Controls.Add(this.labelValue);
      this.Controls.Add(this.verticalProgressBar1);
      this.Controls.Add(this.pictureBackground);
      this.LookAndFeel.UseDefaultLookAndFeel = false;
      this.Name = "BatteryPanel";
      this.Size = new System.Drawing.Size(113, 244);
      this.Load += new System.EventHandler(this.BatteryPanel_Load);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBackground)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureCharge)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
