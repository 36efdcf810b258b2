/*
 * Sets up a chart panel's menus, bar manager and chart control, and defines a nested series object
 * that ties one channel's realtime value to one chart series. InitializeComponent builds the
 * controls, wires menu clicks to handlers and loads chart settings from the resource file. The
 * static fields read the rendering choice once per process. PanelSeries keeps its own copy of
 * every series setting so that Attach can push those settings onto whatever chart series it is
 * handed. Setting Channel rebuilds the realtime value and copies the formatting settings onto it.
 */
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.SeriesXY;
using Console.Shared;
using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Console
{
	public partial class ChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport, IPropertyManagerSupport
	{
		private static bool _bSoftwareRendering = Shared.INI.ReadBOOL("ChartPanelSoftwareRendering", false, @"\powertek.app\config.ini");
		/// <summary>
		/// If software rendering is forced, this is true without probing the hardware. Otherwise
		/// graphics must not be restricted, and only then is IsHardwareRenderingSupported called,
		/// because &amp;&amp; stops early.
		/// </summary>
		private static bool _bHWOK = _bSoftwareRendering ? true : (!Shared.AppInfo.RestrictGraphics && Arction.WinForms.Charting.LightningChartUltimate.IsHardwareRenderingSupported());
		private static System.Drawing.Color[] _DefaultSeriesColors = new System.Drawing.Color[] { System.Drawing.Color.White, System.Drawing.Color.Red, System.Drawing.Color.Blue, System.Drawing.Color.Green, System.Drawing.Color.Gray, System.Drawing.Color.Yellow, System.Drawing.Color.Orange, System.Drawing.Color.Cyan, System.Drawing.Color.Magenta };
		private static float _DEFAULT_LEGEND_FONT_SIZE = 10;
		/// <summary>
		/// Every control is created first and configured between BeginInit/EndInit and
		/// SuspendLayout/ResumeLayout, so the bar manager and popup menus take their settings as
		/// one batch. The chart's Options, views and title come from resources, so changing them
		/// means editing the resource file, not this method.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartPanel));
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
			this.menuPause = new DevExpress.XtraBars.BarButtonItem();
			this.menuItemResume = new DevExpress.XtraBars.BarButtonItem();
			this.menuItemClear = new DevExpress.XtraBars.BarButtonItem();
			this.menuItemRestore = new DevExpress.XtraBars.BarButtonItem();
			this.menuItemPrint = new DevExpress.XtraBars.BarButtonItem();
			this.menuItemQuickPrint = new DevExpress.XtraBars.BarButtonItem();
			this.menuItemShowCursorX = new DevExpress.XtraBars.BarCheckItem();
			this.menuItemShowCursorRefX = new DevExpress.XtraBars.BarCheckItem();
			this.menuItemExport = new DevExpress.XtraBars.BarButtonItem();
			this.menuAddChannel = new DevExpress.XtraBars.BarSubItem();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barCheckItem2 = new DevExpress.XtraBars.BarCheckItem();
			this.menuAddYAxis = new DevExpress.XtraBars.BarButtonItem();
			this.menuAddSeries = new DevExpress.XtraBars.BarButtonItem();
			this.menuRemoveYAxis = new DevExpress.XtraBars.BarButtonItem();
			this.menuRemoveSeries = new DevExpress.XtraBars.BarButtonItem();
			this.menuDuplicateSeries = new DevExpress.XtraBars.BarButtonItem();
			this._chart = new Arction.WinForms.Charting.LightningChartUltimate();
			this.popupMenuPM_Panel = new DevExpress.XtraBars.PopupMenu(this.components);
			this.popupMenuPM_YAxis = new DevExpress.XtraBars.PopupMenu(this.components);
			this.popupMenuPM_Series = new DevExpress.XtraBars.PopupMenu(this.components);
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.menuRemoveChannel = new DevExpress.XtraBars.BarSubItem();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuPM_Panel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuPM_YAxis)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuPM_Series)).BeginInit();
			this.SuspendLayout();
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuPause),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemResume),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemClear),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemRestore),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemQuickPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemShowCursorX),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemShowCursorRefX),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAddChannel),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemoveChannel)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// menuPause
			// 
			resources.ApplyResources(this.menuPause, "menuPause");
			this.menuPause.Id = 0;
			this.menuPause.Name = "menuPause";
			this.menuPause.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPause_ItemClick);
			// 
			// menuItemResume
			// 
			resources.ApplyResources(this.menuItemResume, "menuItemResume");
			this.menuItemResume.Id = 1;
			this.menuItemResume.Name = "menuItemResume";
			this.menuItemResume.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemResume_ItemClick);
			// 
			// menuItemClear
			// 
			resources.ApplyResources(this.menuItemClear, "menuItemClear");
			this.menuItemClear.Id = 2;
			this.menuItemClear.Name = "menuItemClear";
			this.menuItemClear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemClear_ItemClick);
			// 
			// menuItemRestore
			// 
			resources.ApplyResources(this.menuItemRestore, "menuItemRestore");
			this.menuItemRestore.Id = 3;
			this.menuItemRestore.Name = "menuItemRestore";
			this.menuItemRestore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemRestore_ItemClick);
			// 
			// menuItemPrint
			// 
			resources.ApplyResources(this.menuItemPrint, "menuItemPrint");
			this.menuItemPrint.Id = 4;
			this.menuItemPrint.Name = "menuItemPrint";
			this.menuItemPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemPrint_ItemClick);
			// 
			// menuItemQuickPrint
			// 
			resources.ApplyResources(this.menuItemQuickPrint, "menuItemQuickPrint");
			this.menuItemQuickPrint.Id = 5;
			this.menuItemQuickPrint.Name = "menuItemQuickPrint";
			this.menuItemQuickPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemQuickPrint_ItemClick);
			// 
			// menuItemShowCursorX
			// 
			resources.ApplyResources(this.menuItemShowCursorX, "menuItemShowCursorX");
			this.menuItemShowCursorX.Id = 6;
			this.menuItemShowCursorX.Name = "menuItemShowCursorX";
			this.menuItemShowCursorX.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemShowCursorX_CheckedChanged);
			// 
			// menuItemShowCursorRefX
			// 
			resources.ApplyResources(this.menuItemShowCursorRefX, "menuItemShowCursorRefX");
			this.menuItemShowCursorRefX.Id = 7;
			this.menuItemShowCursorRefX.Name = "menuItemShowCursorRefX";
			this.menuItemShowCursorRefX.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemRefCursorX_CheckedChanged);
			// 
			// menuItemExport
			// 
			resources.ApplyResources(this.menuItemExport, "menuItemExport");
			this.menuItemExport.Id = 9;
			this.menuItemExport.Name = "menuItemExport";
			this.menuItemExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExport_ItemClick);
			// 
			// menuAddChannel
			// 
			resources.ApplyResources(this.menuAddChannel, "menuAddChannel");
			this.menuAddChannel.Id = 10;
			this.menuAddChannel.Name = "menuAddChannel";
			// 
			// barManager1
			// 
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuPause,
            this.menuItemResume,
            this.menuItemClear,
            this.menuItemRestore,
            this.menuItemPrint,
            this.menuItemQuickPrint,
            this.barButtonItem1,
            this.menuItemShowCursorX,
            this.menuItemShowCursorRefX,
            this.barCheckItem2,
            this.menuItemExport,
            this.menuAddChannel,
            this.menuAddYAxis,
            this.menuAddSeries,
            this.menuRemoveYAxis,
            this.menuRemoveSeries,
            this.menuDuplicateSeries,
            this.barButtonItem2,
            this.menuRemoveChannel});
			this.barManager1.MaxItemId = 18;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = this.barManager1;
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Manager = this.barManager1;
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Manager = this.barManager1;
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Manager = this.barManager1;
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.Name = "barButtonItem1";
			// 
			// barCheckItem2
			// 
			resources.ApplyResources(this.barCheckItem2, "barCheckItem2");
			this.barCheckItem2.Id = 8;
			this.barCheckItem2.Name = "barCheckItem2";
			// 
			// menuAddYAxis
			// 
			resources.ApplyResources(this.menuAddYAxis, "menuAddYAxis");
			this.menuAddYAxis.Id = 11;
			this.menuAddYAxis.Name = "menuAddYAxis";
			this.menuAddYAxis.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddYAxis_ItemClick);
			// 
			// menuAddSeries
			// 
			resources.ApplyResources(this.menuAddSeries, "menuAddSeries");
			this.menuAddSeries.Id = 12;
			this.menuAddSeries.Name = "menuAddSeries";
			this.menuAddSeries.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddSeries_ItemClick);
			// 
			// menuRemoveYAxis
			// 
			resources.ApplyResources(this.menuRemoveYAxis, "menuRemoveYAxis");
			this.menuRemoveYAxis.Id = 13;
			this.menuRemoveYAxis.Name = "menuRemoveYAxis";
			this.menuRemoveYAxis.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRemoveYAxis_ItemClick);
			// 
			// menuRemoveSeries
			// 
			resources.ApplyResources(this.menuRemoveSeries, "menuRemoveSeries");
			this.menuRemoveSeries.Id = 14;
			this.menuRemoveSeries.Name = "menuRemoveSeries";
			this.menuRemoveSeries.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRemoveSeries_ItemClick);
			// 
			// menuDuplicateSeries
			// 
			resources.ApplyResources(this.menuDuplicateSeries, "menuDuplicateSeries");
			this.menuDuplicateSeries.Id = 15;
			this.menuDuplicateSeries.Name = "menuDuplicateSeries";
			this.menuDuplicateSeries.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDuplicateSeries_ItemClick);
			// 
			// _chart
			// 
			this._chart.BackColor = System.Drawing.Color.Gray;
			this._chart.Background = ((Arction.WinForms.Charting.Fill)(resources.GetObject("_chart.Background")));
			this._chart.ChartManager = null;
			resources.ApplyResources(this._chart, "_chart");
			this._chart.Name = "_chart";
			this._chart.Options = ((Arction.WinForms.Charting.ChartOptions)(resources.GetObject("_chart.Options")));
			this._chart.OutputStream = null;
			this._chart.RenderOptions = ((Arction.WinForms.Charting.Views.RenderOptionsCommon)(resources.GetObject("_chart.RenderOptions")));
			this._chart.Title = ((Arction.WinForms.Charting.Titles.ChartTitle)(resources.GetObject("_chart.Title")));
			this._chart.View3D = ((Arction.WinForms.Charting.Views.View3D.View3D)(resources.GetObject("_chart.View3D")));
			this._chart.ViewPie3D = ((Arction.WinForms.Charting.Views.ViewPie3D.ViewPie3D)(resources.GetObject("_chart.ViewPie3D")));
			this._chart.ViewPolar = ((Arction.WinForms.Charting.Views.ViewPolar.ViewPolar)(resources.GetObject("_chart.ViewPolar")));
			this._chart.ViewSmith = ((Arction.WinForms.Charting.Views.ViewSmith.ViewSmith)(resources.GetObject("_chart.ViewSmith")));
			this._chart.ViewXY = ((Arction.WinForms.Charting.Views.ViewXY.ViewXY)(resources.GetObject("_chart.ViewXY")));
			// 
			// popupMenuPM_Panel
			// 
			this.popupMenuPM_Panel.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAddYAxis)});
			this.popupMenuPM_Panel.Manager = this.barManager1;
			this.popupMenuPM_Panel.Name = "popupMenuPM_Panel";
			// 
			// popupMenuPM_YAxis
			// 
			this.popupMenuPM_YAxis.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAddSeries),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemoveYAxis)});
			this.popupMenuPM_YAxis.Manager = this.barManager1;
			this.popupMenuPM_YAxis.Name = "popupMenuPM_YAxis";
			// 
			// popupMenuPM_Series
			// 
			this.popupMenuPM_Series.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemoveSeries),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDuplicateSeries)});
			this.popupMenuPM_Series.Manager = this.barManager1;
			this.popupMenuPM_Series.Name = "popupMenuPM_Series";
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 16;
			this.barButtonItem2.Name = "barButtonItem2";
			// 
			// menuRemoveChannel
			// 
			resources.ApplyResources(this.menuRemoveChannel, "menuRemoveChannel");
			this.menuRemoveChannel.Id = 17;
			this.menuRemoveChannel.Name = "menuRemoveChannel";
			// 
			// ChartPanel
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this._chart);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "ChartPanel";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuPM_Panel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuPM_YAxis)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuPM_Series)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// Holds a message string and a sender string, copied as given by the constructor.
		/// </summary>
		private class MailslotEventArgs : EventArgs
		{
			public string message;
			public string sender;
			public MailslotEventArgs(string messageIn, string senderIn)
			{
				message = messageIn;
				sender = senderIn;
			}
		}
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public partial class PanelSeries : Shared.IXmlNodeSerialize, Shared.IAutomationSupport, Shared.IPropertyManagerSupport, Shared.ISelectChannelContext
		{
			/// <summary>
			/// Stays -1 until some caller assigns a position.
			/// </summary>
			internal int Index = -1;
			/// <summary>
			/// Attach overwrites this, setting it to whether the owning view's first X axis is a
			/// time axis.
			/// </summary>
			private bool _IsStripChart = true;
			private bool _bFileUpdateData = false;
			private bool _bFileUpdateChart = false;
			private Queue<PanelSamplePoint> _xFileVals; // X value/timestamp holder
			private Queue<PanelSamplePoint> _yVals; // Y value holder
			internal Shared.IConsolePanel _cp;
			internal Shared.IConsolePanel ConsolePanel { get { return _cp; } set { _cp = value; } }			private string _ID = "";
			/// <summary>
			/// These start as -1 cast to the enum. The Channel setter passes them unchanged to a
			/// new realtime value.
			/// </summary>
			private Shared.RealtimeValue.PRECISION_TYPE _Precision = (Shared.RealtimeValue.PRECISION_TYPE)(-1);
			private Shared.RealtimeValue.LABEL_FIELD_TYPE _LabelField = (Shared.RealtimeValue.LABEL_FIELD_TYPE)(-1);
			private Shared.RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = (Shared.RealtimeValue.UNIT_SYSTEM_TYPE)(-1);
			private string _Channel = "";
			private string _FileConfig = "";
			private PointLineSeriesBase _seriesChart;
			internal Shared.RealtimeValue _rvChannel;
			public event PropertyChangedEventHandler SeriesPropChangedEvent;
			private ConstantLine _lineLL; // low-low
			private ConstantLine _lineLW; // low-warn
			private ConstantLine _lineHW; // high-warn
			private ConstantLine _lineHL; // high-high
			private bool _ForamtScientific = false;
			public Shared.IAutomationSupport AutomationParent { get; set; }
			public DevExpress.XtraBars.ItemClickEventHandler RemoveMenuHandler;
			internal PointLineSeriesBase Series
			{
				get { return _seriesChart; }
			}
			/// <summary>
			/// Empties both the chart series and the Y queue, then sets the file update flag.
			/// Attach must run first, because _seriesChart is used here without a null check.
			/// </summary>
			public void Clear()
			{
				_seriesChart.Clear();
				_yVals.Clear();
				_bFileUpdateData = true;
			}
			/// <summary>
			/// Only records the file name and sets the update flag. No file is read here.
			/// </summary>
			public void OnLoadFile(string sFileName)
			{
				_FileMailslot = sFileName;
				_bFileUpdateData = true;
			}
			/// <summary>
			/// For example, a TitleText of "Pressure" gives the resource string followed by " -
			/// Pressure". An empty title gives the resource string alone.
			/// </summary>
			public override string ToString()
			{
				string s = PanelsResources.CHART_PANEL_SERIES;
				if (!string.IsNullOrEmpty(TitleText))
				{
					s += " - " + TitleText;
				}
				return s;
			}
			/// <summary>
			/// Compares exact runtime types. A series whose type is neither PointLineSeries nor
			/// SampleDataSeries is reported as FreeFormPointSeries, including subclasses of those
			/// two types.
			/// </summary>
			public static SeriesTypeEnum GetSeriesType(SeriesBaseXY seriese)
			{
				Type type = seriese.GetType();
				if (type == typeof(PointLineSeries)) return SeriesTypeEnum.PointLineSeries;
				else if (type == typeof(SampleDataSeries)) return SeriesTypeEnum.SampleDataSeries;
				else return SeriesTypeEnum.FreeFormPointSeries;
			}
			public void Attach(PointLineSeriesBase series)
			{
				// The old series is removed from its view only when a different series replaces
				// it. Re-attaching the same series leaves it in place.
				if (_seriesChart != null && series != _seriesChart)
				{
					SeriesTypeEnum t = GetSeriesType(_seriesChart);
					switch (t)
					{
						case SeriesTypeEnum.PointLineSeries:
							_seriesChart.OwnerView.PointLineSeries.Remove((PointLineSeries)_seriesChart);
							break;
						case SeriesTypeEnum.SampleDataSeries:
							_seriesChart.OwnerView.SampleDataSeries.Remove((SampleDataSeries)_seriesChart);
							break;
						default:
							_seriesChart.OwnerView.FreeformPointLineSeries.Remove((FreeformPointLineSeries)_seriesChart);
							break;
					}
				}
				_seriesChart = series;
				// Needs the new series' view to have at least one X axis.
				_IsStripChart = series.OwnerView.XAxes[0].ValueType == Arction.WinForms.Charting.AxisValueType.Time;
				_seriesChart.Tag = this;
				// Each self-assignment runs its setter again, which pushes the stored value onto
				// the newly attached series.
				TitleText = TitleText;
				// set each property for series to make sure they match sereies
				LineColor = LineColor;
				LineThickness = LineThickness;
				LinePattern = LinePattern;
				LineVisible = LineVisible;
				PointSize = PointSize;
				PointsVisible = PointsVisible;
				PointColor1 = PointColor1;
				PointBorderColor = PointBorderColor;
				MaxPoints = MaxPoints;
				LabelField = LabelField;
				UnitSystem = UnitSystem;
				UserUnits = UserUnits;
				_seriesChart.LimitYToStackSegment = true;
			}
			/// <summary>
			/// Has a setter only, and forwards to the owning panel; nothing happens when no panel
			/// is set.
			/// </summary>
			internal bool IsDirty { set { if (_cp != null) _cp.IsDirty = value; } }
			internal double RangeMin
			{
				get
				{
					// Returns 0 when no channel has been resolved.
					return _rvChannel != null ? _rvChannel.GetDisplayValue(Shared.RealtimeValue.RTField.RANGE_MIN) : 0;
				}
			}
			internal double RangeMax
			{
				get
				{
					return _rvChannel != null ? _rvChannel.GetDisplayValue(Shared.RealtimeValue.RTField.RANGE_MAX) : 0;
				}
			}



			[DisplayNameLocalized(typeof(Console.Shared.Resources), "APID")]
			[DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
			[Shared.ConsoleBrowsable]
			public string APID
			{
				get { return _ID; }
				set
				{
					// The object is removed before the ID changes and added back afterwards, so
					// the AutomatedProperties registration follows the new ID.
					Shared.AutomatedProperties.Remove(this);
					_ID = value;
					Shared.AutomatedProperties.Add(this);
					IsDirty = true;
				}
			}
			internal Shared.RealtimeValue.PRECISION_TYPE Precision
			{
				get { return _Precision; }
				set
				{
					_Precision = value;
					if (_rvChannel != null)
					{
						_rvChannel.Precision = value;
					}
				}
			}
			internal Shared.RealtimeValue.LABEL_FIELD_TYPE LabelField
			{
				get { return _LabelField; }
				set
				{
					_LabelField = value;
					// The channel label is pushed to the series title only when the user has not
					// set a title. _seriesChart must be attached by then.
					if (_rvChannel != null && string.IsNullOrEmpty(_TitleText))
					{
						_rvChannel.LabelField = LabelField;
						_DisplayLabel = _rvChannel.Label;
						_seriesChart.Title.Text = _rvChannel.Label;
					}
				}
			}
			internal Shared.RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
			{
				get { return _UnitSystem; }
				set
				{
					_UnitSystem = value;
					if (_rvChannel != null)
					{
						_rvChannel.UnitSystem = value;
					}
				}
			}
			public bool FormatScientific
			{
				get { return _ForamtScientific; }
				set
				{
					_ForamtScientific = value;
					if (_rvChannel != null)
					{
						_rvChannel.FormatScientific = value;
					}
				}
			}
			[DisplayNameLocalized(typeof(PanelsResources), "CHART_SERIES_CHANNEL")]
			[DescriptionLocalized(typeof(PanelsResources), "CHART_SERIES_CHANNEL_DESC")]
			[Shared.ConsoleBrowsable]
			[System.ComponentModel.Editor(typeof(Shared.ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
			[Shared.AutomationEnabled]
			public string Channel
			{
				get { return _Channel; }
				set
				{
					_Channel = value;
					// The circuit index goes into the channel name. The global buffer instance is
					// -1 when the owning panel is not a ChartPanel.
					string bcTSChannel = Shared.BcTS.GetBcTSChannelName(value, _CircuitIndex);
					ChartPanel chartPanel = _cp as ChartPanel;
					int nGdbInst = (chartPanel != null) ? chartPanel.GlobalBufferInstance : -1;
					_rvChannel = Shared.RealtimeValue.Create(bcTSChannel, nGdbInst);
					if (_rvChannel != null)
					{
						_rvChannel.Precision = _Precision;
						_rvChannel.UnitSystem = UnitSystem;
						_rvChannel.UserUnits = UserUnits;
						_rvChannel.LabelField = LabelField;
						_rvChannel.FormatScientific = FormatScientific;
						// In design mode the value is updated right away, so the designer shows
						// data.
						if (Shared.AppInfo.DesignMode)
						{
							_rvChannel.OnUpdateData();
						}
					}
					if (_seriesChart != null)
					{
						// Points plotted for the previous channel are discarded.
						_seriesChart.Clear();
					}
					// Update text anyway
					// user could set series title and still need channel name
					TitleText = TitleText;
					chartPanel?.UpdateChannelNames();
					IsDirty = true;
				}
			}
			private string _DisplayLabel = "";
			private string _TitleText = "";
			private Color _LineColor = Color.FromName("white");
			private LinePattern _LinePattern = (LinePattern)(-1);
			private int _LineThickness = 1;
			private bool _LineVisible = true;
			private bool _PointsVisible = false;
			private int _PointSize = 8;
			private Color _PointColor1 = Color.Yellow;
			private Color _PointBorderColor = Color.Black;
			private int _MaxPoints = 100;
			private CHART_DATA_SOURCE _DataSource;
			private LIMIT_LINE_PATTERN _LimitLinesPattern;
			private LIMIT_LINE_PATTERN _WarningLinesPattern;
			private int _CircuitIndex = -1;

			private string _UserUnits = "";
			private int _nFileRetryCountdown = 0;
			private string _FileMailslot;
		}
	}
}
