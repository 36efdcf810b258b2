/*
 * Persists this chart panel's settings to and from an XML node, and exposes the settings that the
 * property grid and automation edit. Most property setters push the new value into the chart
 * control or into the X and Y axis wrappers, then set the dirty flag. Reading wraps the work in
 * `_loading` and a chart update batch. It attaches the X axis before loading it, then rebuilds the
 * Y axes from scratch before applying settings that fan out to every axis. When the hardware flag
 * is off, the incoming node is cloned on read and replayed on write so the stored configuration
 * survives. MaxPoints and the activation messages take `lockChart` while they change shared
 * buffers and state.
 */
using System;
namespace Console
{
    using Arction.WinForms.Charting;
    using Arction.WinForms.Charting.Annotations;
    using Arction.WinForms.Charting.Axes;
    using Arction.WinForms.Charting.Grid;
    using Arction.WinForms.Charting.MarkerTools;
    using Arction.WinForms.Charting.Maps;
    using Arction.WinForms.Charting.Titles;
    using Arction.WinForms.Charting.ToolTips;
    using Arction.WinForms.Charting.Views.View2D;
    using Arction.WinForms.Charting.Views.View3D;
    using Arction.WinForms.Charting.Views.ViewXY;
    using Console.Shared;
    using static Console.Shared.RDB;
    using static Console.Shared.RealtimeValue;
    using DevExpress.XtraBars;
    using global::System.Drawing;
    using global::System.Runtime.InteropServices;
    using global::System.Threading;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Resources;
    using System.Security.Principal;
    using System.Windows.Forms;
    using System.Xml;
    
    
    public partial class ChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize
    {
        /// <summary>
        /// Write-only property. It stores the index and copies it to the X axis and to each Y axis.
        /// The null checks let it be set before either axis object exists.
        /// </summary>
        public int CircuitIndex
        {
            set
            {
                _CircuitIndex = value;
                if (_AxisX != null)
                {
                    _AxisX.CircuitIndex = _CircuitIndex;
                }
                if (_AxesY != null)
                {
                    foreach (PanelAxisY ay in _AxesY)
                    {
                        ay.CircuitIndex = value;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps `_Dirty`, which nearly every setter in this class raises after a change so the
        /// owning layout knows there are unsaved edits.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _Dirty;
            }
            set
            {
                _Dirty = value;
            }
        }

        /// <summary>
        /// Returns null while the hardware flag is off, so callers get no action menu for a panel
        /// that could not start.
        /// </summary>
        public PopupMenu Actions
        {
            get
            {
                if(!_bHWOK)
                {
                    return null;
                }

                return popupMenu1;
            }
        }


        /// <summary>
        /// Changing the read-only state rebuilds the popup menu so the items it offers match the
        /// new state.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }
            set
            {
                _ReadOnly = value;
                updatePopupMenu1();
            }
        }
        /// <summary>
        /// Computed once and cached in a nullable field. If LayoutForm is null on the first read,
        /// false is cached and the form is not asked again later.
        /// </summary>
        private bool CanModifyTemplate
        {
            get
            {
                if( _CanModifyTemplate.HasValue == false )
                { 
                    _CanModifyTemplate = LayoutForm?.CanModifyTemplate ?? false;
                }
                return _CanModifyTemplate.Value;
            }
        }

        /// <summary>
        /// Does nothing while the hardware flag is off or the chart has no XY view. "activated" and
        /// "deactivated" are matched without regard to case, but the two display messages need an
        /// exact match.
        /// </summary>
        public void OnMessage(string Message)
        {
            if (!_bHWOK)
            {
                return;
            }

            if (_chart.ViewXY == null)
            {
                return;
            }

            if (Message.Equals("deactivated", StringComparison.OrdinalIgnoreCase))
            {
                // `_bActive` is changed only while `lockChart` is held, the same lock MaxPoints
                // takes while it swaps its buffers.
                Monitor.Enter(lockChart);
                _bActive = false;
                Monitor.Exit(lockChart);
            }
            else if (Message.Equals("activated", StringComparison.OrdinalIgnoreCase))
            {
                Monitor.Enter(lockChart);
                _bActive = true;
                // On reactivation the chart is reset only when the X axis has a stopwatch, and the
                // reset runs while the lock is still held.
                if (AxisX._rvStopWatch != null)
                {
                    ResetChartEx(false, false);
                }
                Monitor.Exit(lockChart);
            }
            else if (Message == "DisplayLabelTypeChanged")
            {
                UpdateDisplayLabels();
            }
            else if (Message == "DisplayUnitsTypeChanged")
            {
                // Reassigns the panel's current unit system to the X axis and directly to every
                // series on every Y axis, so the series pick up the new display units.
                this.AxisX.UnitSystem = this.UnitSystem;
                foreach (PanelAxisY b in AxesY)
                {
                    foreach (PanelSeries c in b._seriesCollection)
                    {
                        c.UnitSystem = this.UnitSystem;
                    }
                }
            }
        }

        #region IXmlNodeSerialize Members

        /// <summary>
        /// Empties the series of each chart Y axis whose Tag holds a panel axis wrapper, then drops
        /// every wrapper from `_AxesY`. The chart's own YAxes collection is left as it is.
        /// </summary>
        void ClearAxes()
        {
            foreach (AxisY axy in _chart.ViewXY.YAxes)
            {
                PanelAxisY axpy = axy.Tag as PanelAxisY;
                if (axpy != null)
                {
                    axpy.Series.Clear();
                }
            }
            _AxesY.Clear();
        }
        /// <summary>
        /// A single entry point for both directions: Read true loads properties from the node's
        /// child elements, and Read false appends child elements describing the current state.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node) // IXmlNodeSerialize Member
        {
            if (_bHWOK == false)
            {
                // The stored clone is what the write branch below copies back, child by child,
                // into the new node.
                if (Read)
                {
                    // Keep XML node to attempt restoring if HW becomes functional later on
                    _nodeRestore = node.Clone();
                }
                else
                {
                    // Write it back to XML core if HW is not functional to prevent deleting configuration
                    foreach (XmlNode child in _nodeRestore.ChildNodes)
                    {
                        // ImportNode is needed because the clone belongs to the document it was
                        // read from, and a node from another document cannot be appended directly.
                        XmlNode restoreRootNode = node.OwnerDocument.ImportNode(child, deep: true);
                        node.AppendChild(restoreRootNode);
                    }
                }
                return;
            }

            // The invariant-string conversions make font, colour and point text independent of the
            // machine's culture, so a saved file reads back the same anywhere.
            ColorConverter cc = new ColorConverter();
            FontConverter  fc = new FontConverter();
            PointConverter pc = new PointConverter();

            // The default passed for LegendCategoryFont near the end of this method.
            Font _defFont = new Font("Microsoft Sans Serif",13F,FontStyle.Bold);
            
            // These helper calls run in both directions, before the hand-written elements. The
            // last argument of each is the default value given to the helper.
            Xml.ReadWritePropertyElement(Read,node,this,"APID","");
            Xml.ReadWritePropertyElement(Read,node,this,"LimitLinesVisible",false);
            Xml.ReadWritePropertyElement(Read, node, this, "GlobalBuffer", "Global_Memory_Buffer");

            if (Read)
            {
                XmlNode node1;
                // `_loading` stops the Frequency setter from resetting the chart during the load.
                // BeginUpdate holds back chart redraws until the EndUpdate call further down.
                _loading = true;
                _chart.BeginUpdate();

                node1 = node.SelectSingleNode("Frequency");
                if( null != node1 )
                {
                    // The text must be an exact member name of the enum, which is what `ToString`
                    // writes in the save branch.
                    Frequency = (CHART_UPDATE_RATE)Enum.Parse(typeof(CHART_UPDATE_RATE), node1.InnerText);
                }

                node1 = node.SelectSingleNode("MaxPoints");
                if (null != node1)
                {
                    // Goes through the MaxPoints setter, so outside design mode loading also
                    // reallocates the pinned buffers and resets the chart.
                    MaxPoints = int.Parse(node1.InnerText);
                }

                node1 = node.SelectSingleNode("TitleText");
                if (null != node1)
                {
                    TitleText = node1.InnerText;
                }

                node1 = node.SelectSingleNode("TitleFont");
                if( null != node1 )
                {
                    TitleFont = fc.ConvertFromInvariantString(node1.InnerText) as Font;
                }

                node1 = node.SelectSingleNode("MailslotName");
                if (null != node1)
                {
                    MailslotName = node1.InnerText;
                }

                node1 = node.SelectSingleNode("TitleColor");
                if (null != node1)
                {
                    TitleColor = (Color)cc.ConvertFromInvariantString(node1.InnerText);
                }

                node1 = node.SelectSingleNode("OuterColor");
                if( null != node1 )
                {
                    OuterColor = (Color)cc.ConvertFromInvariantString(node1.InnerText);
                }

                node1 = node.SelectSingleNode("OuterGradientColor");
                if( null != node1 )
                {
                    OuterGradientColor = (Color)cc.ConvertFromInvariantString(node1.InnerText);
                }

                node1 = node.SelectSingleNode("InnerColor");
                if( null != node1 )
                {
                    InnerColor = (Color)cc.ConvertFromInvariantString(node1.InnerText);
                }

                node1 = node.SelectSingleNode("InnerGradientColor");
                if( null != node1 )
                {
                    InnerGradientColor = (Color)cc.ConvertFromInvariantString(node1.InnerText);
                }

                node1 = node.SelectSingleNode("LegendBoxPosition");
                if( null != node1 )
                {
                    // The enum name written by `ToString` on save is parsed back here. The setter
                    // resets the legend offset to 0,0 as part of the assignment.
                    LegendBoxPosition = ((LegendBoxPositionXY)Enum.Parse(typeof(LegendBoxPositionXY), node1.InnerText));
                }

                XmlNode subnode = node.SelectSingleNode("AxisX");
                // The attach happens whether or not an AxisX element exists, so after every read
                // the wrapper is bound to the chart's first X axis.
                AxisX.Attach(_chart.ViewXY.XAxes[0]);                                                               //Moved to here before X axis are loaded so that can be used when ReadWrite is called.
                if (null != subnode)
                {
                    AxisX.ReadWrite(Read, subnode);
                }

                // Clearing first makes a reload replace the Y axes instead of adding to the ones
                // already present.
                ClearAxes();

                // Each AxisY element becomes a new chart Y axis on the XY view plus a wrapper
                // around it, in document order, so the saved order of axes is kept.
                XmlNodeList subnodes = node.SelectNodes("AxesY/AxisY");
                for( int i = 0; i < subnodes.Count; i++ )
                {
                    XmlNode xnAxisY = subnodes.Item(i);
                    AxisY ay = new AxisY(_chart.ViewXY);                                                                //Moved to here before Y axes are load so that can be used when ReadWrite is called.
                    PanelAxisY axy = new PanelAxisY();
                    axy.Init(this,ay);

                    // The wrapper is in the collection before its own ReadWrite runs, so anything
                    // it does during loading can already find it among the panel's axes.
                    _AxesY.Add(axy);                                                                                    //Moved to here so Y Axes can be loaded

                    axy.ReadWrite(Read,xnAxisY);
                }

                // The axis fonts, label field and layout are read only after the Y axes exist,
                // because their setters copy the value to each axis in `_AxesY`. Reading them
                // earlier would miss every loaded Y axis.
                node1 = node.SelectSingleNode("AxisTitleFont");
                if (null != node1)
                {
                    AxisTitleFont = (Font)fc.ConvertFromInvariantString(node1.InnerText);
                }

                node1 = node.SelectSingleNode("AxisLabelFont");
                if (null != node1)
                {
                    AxisLabelFont = (Font)fc.ConvertFromInvariantString(node1.InnerText);
                }

                node1 = node.SelectSingleNode("LabelField");
                if (null != node1)
                {
                    LabelField = (LABEL_FIELD_TYPE)Enum.Parse(typeof(LABEL_FIELD_TYPE), node1.InnerText);
                }

                node1 = node.SelectSingleNode("YAxesLayout");
                if (null != node1)
                {
                    PanelAxesYLayout = (YAxesLayout)Enum.Parse(typeof(YAxesLayout), node1.InnerText);
                }

                // Ends the redraw batch and re-enables the chart reset that the Frequency setter
                // performs.
                _chart.EndUpdate();
                _loading = false;
            }
            else
            {
                // The write order differs from the read order, which does no harm because reading
                // looks each element up by name.
                XmlNode node1;

                node1 = node.OwnerDocument.CreateElement("Frequency");
                node1.InnerText = Frequency.ToString();
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("MaxPoints");
                node1.InnerText = MaxPoints.ToString();
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("TitleText");
                node1.InnerText = TitleText;
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("TitleFont");
                // Font elements are written with the same invariant converter that reads them
                // back.
                node1.InnerText = fc.ConvertToInvariantString(TitleFont);
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("AxisTitleFont");
                node1.InnerText = fc.ConvertToInvariantString(AxisTitleFont);
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("AxisLabelFont");
                node1.InnerText = fc.ConvertToInvariantString(AxisLabelFont);
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("MailslotName");
                node1.InnerText = MailslotName;
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("TitleColor");
                node1.InnerText = cc.ConvertToInvariantString(TitleColor);
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("OuterColor");
                node1.InnerText = cc.ConvertToInvariantString(OuterColor);
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("OuterGradientColor");
                node1.InnerText = cc.ConvertToInvariantString(OuterGradientColor);
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("InnerColor");
                node1.InnerText = cc.ConvertToInvariantString(InnerColor);
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("InnerGradientColor");
                node1.InnerText = cc.ConvertToInvariantString(InnerGradientColor);
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("LegendBoxPosition");
                node1.InnerText = LegendBoxPosition.ToString();
                node.AppendChild(node1);



                // The AxisX element is filled by the axis wrapper itself and then attached under
                // the panel node.
                XmlNode subnode = node.OwnerDocument.CreateElement("AxisX");
                AxisX.ReadWrite(Read, subnode);
                node.AppendChild(subnode);

                // The AxesY container gets one AxisY child per wrapper, in collection order. It is
                // appended after LabelField and YAxesLayout, at the end of this branch.
                XmlNode subnodes = node.OwnerDocument.CreateElement("AxesY");
                foreach (PanelAxisY axy in _AxesY)
                {
                    XmlNode subnodesy = node.OwnerDocument.CreateElement("AxisY");
                    axy.ReadWrite(Read, subnodesy);
                    subnodes.AppendChild(subnodesy);
                }

                node1 = node.OwnerDocument.CreateElement("LabelField");
                node1.InnerText = LabelField.ToString();
                node.AppendChild(node1);

                node1 = node.OwnerDocument.CreateElement("YAxesLayout");
                node1.InnerText = PanelAxesYLayout.ToString();
                node.AppendChild(node1);

                node.AppendChild(subnodes);
            }

            // Shared by both directions, like the calls at the top. On read these run after the
            // main block, so LegendBoxPosition has already been applied using whatever LegendFloat
            // held before its own value is read here.
            Xml.ReadWritePropertyElement(Read, node, this, "YAxesPlacement", PlacementAxesY.AllLeft);
            Xml.ReadWritePropertyElement(Read, node, this, "LegendVisible", true);
            Xml.ReadWritePropertyElement(Read, node, this, "LegendFontSize", 10F);
            Xml.ReadWritePropertyElement(Read, node, this, "LegendCategorization", false);
            Xml.ReadWritePropertyElement(Read, node, this, "LegendCategoryColor", Color.White);
            Xml.ReadWritePropertyElement(Read, node, this, "LegendCategoryFont", _defFont);
            Xml.ReadWritePropertyElement(Read, node, this, "LegendFloat", true);
            Xml.ReadWritePropertyElement(Read, node, this, "LegendShowCheckboxes", true);
            Xml.ReadWritePropertyElement(Read, node, this, "WheelZoomXYAltRequired", false);

        }

        #endregion         

        


        /// <summary>
        /// Identifier used for automation.
        /// </summary>
        [ConsoleBrowsable(true), DisplayNameLocalized(typeof(Console.Shared.Resources), "APID"), DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
        public string APID
        {
            get { return this._ID; }
            // The panel is removed from AutomatedProperties before the identifier changes and
            // added back afterwards, so its registration is redone with the new identifier in
            // place.
            set { AutomatedProperties.Remove(this); this._ID = value; AutomatedProperties.Add(this); this.IsDirty = true; }
        }


        /// <summary>
        /// Number of samples the chart keeps per trace. It sizes both pinned exchange buffers and
        /// the queue of X values.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_MAX_POINTS"), DescriptionLocalized(typeof(PanelsResources), "CHART_MAX_POINTS_DESC")]
        [ConsoleBrowsable(true), AutomationEnabled]
        public int MaxPoints
        {
            get { return _MaxPoints; }
            set
            {
                // The count, the buffers and the queue are all replaced while `lockChart` is held,
                // so other code that takes the lock never sees them half replaced.
                Monitor.Enter(lockChart);

                // The value is passed through SysLimits.Enforce with the bounds 1 and 360000
                // before being stored and copied to each Y axis.
                _MaxPoints = Shared.SysLimits.Enforce(value, 1, 360000);

                foreach (PanelAxisY ay in AxesY)
                {
                    ay.MaxPoints = _MaxPoints;
                }

                // In design mode only the count and the axes are updated. No buffers are pinned
                // and the chart is not reset.
                if (AppInfo.DesignMode == false)
                {
                    // The old handle is freed before the new array is pinned, otherwise the
                    // previous array would stay pinned and could never be collected.
                    if (_hCircBufferX.IsAllocated == true)
                        _hCircBufferX.Free();

                    //This array is going to be sent over to the driver dll, we need to promise that we won't allow the Garbage Collector to move this array around in memory, we want to pin it
                    _CircBufferX = new GBMBufferElement[_MaxPoints];
                    _hCircBufferX = GCHandle.Alloc(_CircBufferX, GCHandleType.Pinned);                      // Alloc can throw OutOfMemoryException
                    _CircBufferPtrX = _hCircBufferX.AddrOfPinnedObject();           //Gets a pointer to the pinned array which we can then use without upseting the Garbage Collector, since its going to stay in place now

                    if (_hCircBufferY.IsAllocated == true)
                        _hCircBufferY.Free();

                    _CircBufferY = new GBMBufferElement[_MaxPoints];                                            // Create the circular buffer
                    _hCircBufferY = GCHandle.Alloc(_CircBufferY, GCHandleType.Pinned);                           // Promise that we won't allow the Garbage Collector to move this array around in memory, we want to pin it
                    _CircBufferPtrY = _hCircBufferY.AddrOfPinnedObject();                                        // Gets a pointer to the pinned array which we can then use without upseting the Garbage Collector, since its going to stay in place now

                    // The queue of X samples is recreated with MaxPoints as its initial capacity,
                    // and ResetChart then restarts the display with the new sizes.
                    _xVals = new Queue<PanelSamplePoint>(_MaxPoints);
                    ResetChart();
                }
                
                Monitor.Exit(lockChart);
                // The dirty flag is set after the lock is released and is set even in design mode.
                _Dirty = true;
            }
        }

        /// <summary>
        /// Chart refresh rate setting.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE"), DescriptionLocalized(typeof(PanelsResources), "CHART_UPDATE_RATE_DESC")]
        [ConsoleBrowsable(true)]
        public CHART_UPDATE_RATE Frequency
        {
            get { return _Frequency; }
            set
            {
                _Frequency = value;
                // During an XML read the reset is skipped and the flag is not raised, so loading a
                // file does not count as a user edit.
                if (_loading == false)
                {
                    ResetChart();
                    _Dirty = true;
                }
            }
        }


        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_TITLE_TEXT"), DescriptionLocalized(typeof(PanelsResources), "CHART_TITLE_TEXT_DESC")]
        [ConsoleBrowsable(true), AutomationEnabled]
        public string TitleText
        {
            get { return _TitleText; }
            set
            {
                _TitleText = value;
                // The untranslated text stays in `_TitleText` and is what gets saved, while the
                // chart shows the result of `Translate.TranslateString`.
                _chart.Title.Text = Translate.TranslateString(value);
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_TITLE_FONT"), DescriptionLocalized(typeof(PanelsResources), "CHART_TITLE_FONT_DESC")]
        [ConsoleBrowsable(true)]
        public Font TitleFont
        {
            get { return _TitleFont; }
            // The chart receives its own Font clone, so the chart's font and `_TitleFont` are
            // separate objects.
            set { _TitleFont = value; _chart.Title.Font = value.Clone() as Font; _Dirty = true; }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_LABEL_FIELD"), DescriptionLocalized(typeof(PanelsResources), "CHART_LABEL_FIELD_DESC")]
        [ConsoleBrowsable(true)]
        public LABEL_FIELD_TYPE LabelField
        {
            get { return _LabelField; }
            set
            {
                // The value is copied to the X axis and to each Y axis, so all axes use the same
                // label field.
                _LabelField = value;
                this.AxisX.LabelField = LabelField;
                foreach (PanelAxisY ay in _AxesY)
                {
                    ay.LabelField = LabelField;
                }
                IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_UNITS"), DescriptionLocalized(typeof(PanelsResources), "CHART_UNITS_DESC")]
        [ConsoleBrowsable(true), AutomationEnabled]
        public UNIT_SYSTEM_TYPE UnitSystem
        {
            get { return _UnitSystem; }
            set
            {
                // Copied to the X axis and each Y axis. The series pick up the change only through
                // the DisplayUnitsTypeChanged message in OnMessage.
                _UnitSystem = value;
                this.AxisX.UnitSystem = UnitSystem;
                foreach (PanelAxisY ay in _AxesY)
                {
                    ay.UnitSystem = UnitSystem;
                }
                IsDirty = true;
            }
        }

        /// <summary>
        /// The colour properties have no backing field; they read and write the chart control
        /// directly, so saving records whatever the chart currently holds.
        /// </summary>
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_TITLE_COLOR"), DescriptionLocalized(typeof(PanelsResources), "CHART_TITLE_COLOR_DESC")]
        [ConsoleBrowsable(true)]
        public Color TitleColor
        { get { return _chart.Title.Color; } set { _chart.Title.Color = value; IsDirty = true; } }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_OUTER_COLOR"), DescriptionLocalized(typeof(PanelsResources), "CHART_OUTER_COLOR_DESC")]
        [ConsoleBrowsable(true)]
        public Color OuterColor
        { get { return _chart.Background.Color; } set { _chart.Background.Color = value; IsDirty = true; } }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_OUTER_GRADIENT_COLOR"), DescriptionLocalized(typeof(PanelsResources), "CHART_OUTER_GRADIENT_COLOR_DESC")]
        [ConsoleBrowsable(true)]
        public Color OuterGradientColor
        { get { return _chart.Background.GradientColor; } set { _chart.Background.GradientColor = value; IsDirty = true; } }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_INNER_COLOR"), DescriptionLocalized(typeof(PanelsResources), "CHART_INNER_COLOR_DESC")]
        [ConsoleBrowsable(true)]
        public Color InnerColor
        { get { return _chart.ViewXY.GraphBackground.Color; } set { _chart.ViewXY.GraphBackground.Color = value; IsDirty = true; } }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_INNER_GRADIENT_COLOR"), DescriptionLocalized(typeof(PanelsResources), "CHART_INNER_GRADIENT_COLOR_DESC")]
        [ConsoleBrowsable(true)]
        public Color InnerGradientColor
        { get { return _chart.ViewXY.GraphBackground.GradientColor; } set { _chart.ViewXY.GraphBackground.GradientColor = value; IsDirty = true; } }
        
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_MAILSLOT_NAME"), DescriptionLocalized(typeof(PanelsResources), "CHART_MAILSLOT_NAME_DESC")]
        [ConsoleBrowsable(true)]
        public string MailslotName
        {
            get { return _MailslotName; }
            set
            {
                // Adds the local mailslot prefix when it is missing. For example "Data" becomes
                // `\\.\mailslot\Data`, a value that already carries the prefix in any case is kept
                // as given, and null or empty input gives an empty string.
                string tempValue = "";

                if (String.IsNullOrEmpty(value) == false &&
                    value.StartsWith(@"\\.\mailslot\", StringComparison.OrdinalIgnoreCase) == false)
                {
                    tempValue = @"\\.\mailslot\";
                }

                tempValue += value;

                // A name equal to the current one, ignoring case, returns early without closing
                // and reopening the mailslot or raising the dirty flag.
                if (_MailslotName.Equals(tempValue, StringComparison.OrdinalIgnoreCase))
                    return;

                // The old mailslot is closed before the name changes, so the close acts on the
                // previous name and the open acts on the new one.
                CloseMailslot();
                _MailslotName = tempValue;
                OpenMailslot();

                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_TITLE_FONT"), DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_TITLE_FONT_DESC")]
        [ConsoleBrowsable(true)]
        public Font AxisTitleFont
        {
            get { return _AxisTitleFont; }
            set
            {
                // Each axis gets its own clone of the font rather than a shared instance.
                _AxisTitleFont = value;
                _AxisX.axisChartX.Title.Font = value.Clone() as Font;
                foreach (PanelAxisY pay in _AxesY)
                {
                    pay.axisChartY.Title.Font = value.Clone() as Font;
                }
                _Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_LABEL_FONT"), DescriptionLocalized(typeof(PanelsResources), "CHART_AXIS_LABEL_FONT_DESC")]
        [ConsoleBrowsable(true)]
        public Font AxisLabelFont
        {
            get { return _AxisLabelFont; }
            set
            {
                // Like AxisTitleFont, this gives the X axis and each Y axis a separate clone for
                // their tick labels.
                _AxisLabelFont = value;
                _AxisX.axisChartX.LabelsFont = value.Clone() as Font;
                foreach (PanelAxisY pay in _AxesY)
                {
                    pay.axisChartY.LabelsFont = value.Clone() as Font;
                }
                _Dirty = true;
            }
        }

        #region Chart Settings

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_POSITION"), DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_POSITION")]
        [ConsoleBrowsable( true)]
        public LegendBoxPositionXY LegendBoxPosition
        {
            // Works on the first legend box of the XY view only; `First()` throws if the view has
            // no legend boxes.
            get
            {
                return _chart.ViewXY.LegendBoxes.First().Position;
            }
            set
            {
                // The offset is zeroed before the position is set, so a legend that was moved
                // snaps to the chosen position. The legend layout is refreshed only when the
                // legend is not floating.
                _chart.ViewXY.LegendBoxes.First().Offset = new PointIntXY(0, 0);
                _chart.ViewXY.LegendBoxes.First().Position = value;
                if (this.LegendFloat == false)
                {
                    UpdateLegend();    
                }
                IsDirty = false;
            }
        }

        [ConsoleBrowsable(true)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_SHOW_CHECKBOX"), DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_SHOW_CHECKBOX_DESC")]
        public bool LegendShowCheckboxes
        {
            get
            {
                // Reads and writes the first legend box directly, with no backing field.
                return _chart.ViewXY.LegendBoxes.First().ShowCheckboxes;
            }
            set
            {
                _chart.ViewXY.LegendBoxes.First().ShowCheckboxes = value;
                IsDirty = true;
            }
        }

        #endregion

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_DATA")]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXIS_X")]
        [ConsoleBrowsable(true, false), ConsoleBrowsableObjects]
        [AutomationEnabled]
        public PanelAxisX AxisX
        {
            // The wrapper for the chart's X axis; its change notifications are handled by
            // `_AxisX_PropertyChanged` below.
            get
            {
                return _AxisX;
            }
            set
            {
                _AxisX = value;
                _Dirty = true;
            }
        }

        /// <summary>
        /// Decides whether a change to the X axis needs the chart restarted. A Channel change
        /// always does. DataInterval does only when the axis has no channel, and DataSource does
        /// only when the axis has no channel and uses sample data. For example, DataInterval
        /// changing while Channel is set only raises the dirty flag.
        /// </summary>
        private void _AxisX_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            bool bResetChart = false;

            if (e.PropertyName.Equals("Channel"))
            {
                bResetChart = true;
            }
            else if (String.IsNullOrEmpty(_AxisX.Channel))
            {
                if (e.PropertyName.Equals("DataInterval"))
                {
                    bResetChart = true;
                }
                else if (e.PropertyName.Equals("DataSource") && (_AxisX.IsSampleData == true))
                {
                    bResetChart = true;
                }
            }

            if (bResetChart == true)
            {
                // The menu is refreshed and each Y axis is told about the X-axis change before the
                // chart is reset, so the reset sees the Y axes in their updated state.
                updatePopupMenu1();

                foreach (PanelAxisY ay in _AxesY)
                {
                    ay.OnChannelChangedX();     //When AxisX DataSource changes then it might send an opposite change command on options that are restricted to SampleData only. This happens when trying to change SampleData related options when not using SampleData.
                }

                ResetChart();
            }

            _Dirty = true;
        }

        /// <summary>
        /// Has each series that has a channel object refresh its default units. Series without one,
        /// and the X axis, are left as they are.
        /// </summary>
        void UpdateUnitsLabels()
        {
            foreach (PanelAxisY y_axis in this.AxesY)
            {
                foreach (PanelSeries series in y_axis._seriesCollection)
                {
                    if (series._rvChannel != null)
                        series._rvChannel.UpdateDefaultUnits();
                }
            }
        }

        /// <summary>
        /// Refreshes decimal places on the X axis channel and on every series channel that exists.
        /// </summary>
        void UpdateDecimalPoints()
        {
            if (this._AxisX._rvChannel != null)
            {
                this._AxisX._rvChannel.UpdateDecimalPoints();

                // Assigning Precision to itself exists only to run the setter's side effects.
                _AxisX.Precision = _AxisX.Precision;                         // This will update the "Precision" properties description
            }

            foreach (PanelAxisY y_axis in this.AxesY)
            {
                foreach (PanelSeries series in y_axis._seriesCollection)
                {
                    if (series._rvChannel != null)
                        series._rvChannel.UpdateDecimalPoints();
                }

                // Runs for every Y axis, including axes whose series have no channel objects.
                y_axis.Precision = y_axis.Precision;
            }

        }

        /// <summary>
        /// Returns the live collection, not a copy, so adding or removing wrappers through it
        /// changes the panel's axes directly.
        /// </summary>
        [ConsoleBrowsableObjects]
        [DisplayNameLocalized(typeof(PanelsResources), "CHART_AXES_Y")]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_DATA")]
        public ObservableCollection<PanelAxisY> AxesY
        {
            get
            {
                return _AxesY;
            }
        }
    }
}
