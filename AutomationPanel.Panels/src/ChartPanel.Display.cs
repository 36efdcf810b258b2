/*
 * Exposes the chart panel's appearance and behaviour settings, connects the panel to a global
 * buffer, prints the chart and drives the X cursors with their value readout. Most property
 * setters write straight into the chart's first legend box or axis layout and then set IsDirty.
 * ConnectGlobalBuffer keeps _iGlobalBufferInstance in step with the buffer manager, retrying at
 * most every five seconds and handing a new instance to every series channel and the X axis. The
 * cursor menu handlers add or remove LineSeriesCursor objects and then rely on UpdateCursorResult
 * to fill the annotation with per-series values, or with deltas when the reference cursor is
 * present.
 */
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.Annotations;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Views;
using Arction.WinForms.Charting.Views.ViewXY;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Threading;
using Console.Shared;

namespace Console
{
	public partial class ChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport, IPropertyManagerSupport
	{
		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_LAYOUT_AXES_Y")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_LAYOUT_AXES_Y_DESC")]
		[ConsoleBrowsable(true, false)]
		public YAxesLayout PanelAxesYLayout
		{
			get
			{
				// The panel's YAxesLayout and the chart library's enum are converted by a plain
				// cast, so both enums must keep matching numeric values.
				return (YAxesLayout)_chart.ViewXY.AxisLayout.YAxesLayout;
			}
			set
			{
				// Only the setter locks on the view; the getter reads the layout without taking
				// the lock.
				lock (_chart.ViewXY)
				{
					_chart.ViewXY.AxisLayout.YAxesLayout = (Arction.WinForms.Charting.Views.ViewXY.YAxesLayout)value;
				}
				IsDirty = true;
			}
		}

		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_LEGEND_VISIBLE")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_LEGEND_VISIBLE_DESC")]
		[ConsoleBrowsable(true, false)]
		[AutomationEnabled]
		public bool LegendVisible
		{
			get
			{
				// First() throws if the view has no legend boxes, so every legend property here
				// needs at least one legend box to exist.
				return _chart.ViewXY.LegendBoxes.First().Visible;
			}
			set
			{
				_chart.ViewXY.LegendBoxes.First().Visible = value;
				IsDirty = true;
			}
		}

		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_LIMIT_LINES_VISIBLE")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_LIMIT_LINES_VISIBLE_DESC")]
		[ConsoleBrowsable(true, false)]
		[AutomationEnabled]
		public bool LimitLinesVisible
		{
			get
			{
				return _LimitLinesVisible;
			}
			set
			{
				// Only the flag is stored here; nothing in this setter changes the chart.
				_LimitLinesVisible = value;
				IsDirty = true;
			}
		}

		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_CATEGORIZATION")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_CATEGORIZATION_DESC")]
		[ConsoleBrowsable(true, false)]
		[AutomationEnabled]
		public bool LegendCategorization
		{
			get
			{
				return _LegendCategorization;
			}
			set
			{
				_LegendCategorization = value;
				// true selects the library's Default categorization and false turns categorization
				// off.
				_chart.ViewXY.LegendBoxes.First().Categorization = ((!_LegendCategorization) ? LegendBoxCategorization.None : LegendBoxCategorization.Default);
				UpdateLegend();
				IsDirty = true;
			}
		}

		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_CATEGORY_COLOR")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_CATEGORY_COLOR_DESC")]
		[ConsoleBrowsable(true, false)]
		public Color LegendCategoryColor
		{
			get
			{
				return _chart.ViewXY.LegendBoxes.First().CategoryColor;
			}
			set
			{
				_chart.ViewXY.LegendBoxes.First().CategoryColor = value;
				IsDirty = true;
			}
		}

		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_CATEGORY_FONT")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_CATEGORY_FONT_DESC")]
		[ConsoleBrowsable(true, false)]
		public Font LegendCategoryFont
		{
			get
			{
				return _LegendCategoryFont;
			}
			set
			{
				_LegendCategoryFont = value;
				// The field keeps the caller's Font while the legend gets a clone, so the chart
				// and the property never share one Font instance.
				_chart.ViewXY.LegendBoxes.First().CategoryFont = value.Clone() as Font;
				UpdateLegend();
				IsDirty = true;
			}
		}

		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_FONT_SIZE")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_FONT_SIZE_DESC")]
		[ConsoleBrowsable(true, false)]
		public float LegendFontSize
		{
			get
			{
				return _LegendFontSize;
			}
			set
			{
				_LegendFontSize = value;
				// The size is stored first because UpdateLegendFont reads it back through the
				// LegendFontSize getter.
				UpdateLegendFont();
				UpdateLegend();
				IsDirty = true;
			}
		}

		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_FLOAT")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_LEGEND_FLOAT_DESC")]
		[ConsoleBrowsable(true, false)]
		[AutomationEnabled]
		public bool LegendFloat
		{
			get
			{
				return _LegendFloat;
			}
			set
			{
				_LegendFloat = value;
				_chart.ViewXY.LegendBoxes.First().MoveByMouse = _LegendFloat;
				UpdateLegend();
				IsDirty = true;
			}
		}

		[CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_YAXES_PLACEMENT")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_YAXES_PLACEMENT_DESC")]
		[ConsoleBrowsable(true, false)]
		public PlacementAxesY YAxesPlacement
		{
			get
			{
				return _YAxesPlacement;
			}
			set
			{
				// Converted by a cast like the Y axes layout, so PlacementAxesY must match
				// YAxisAutoPlacement value for value.
				_chart.ViewXY.AxisLayout.YAxisAutoPlacement = (YAxisAutoPlacement)value;
				_YAxesPlacement = value;
				UpdateLegend();
				IsDirty = true;
			}
		}

		[ConsoleBrowsable(true, false)]
		[CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_WHEEL_ZOOMXY_ALT_REQUIRED")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_WHEEL_ZOOMXY_ALT_REQUIRED_DESC")]
		public bool WheelZoomXYAltRequired
		{
			get
			{
				return _WheelZoomXYAltRequired;
			}
			set
			{
				_WheelZoomXYAltRequired = value;
				IsDirty = true;
			}
		}

		private int GlobalBufferInstance => _iGlobalBufferInstance;

		[CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
		[Editor(typeof(GlobalBufferEditor), typeof(UITypeEditor))]
		[DisplayNameLocalized(typeof(PanelsResources), "CHART_PANEL_GLOBAL_BUFFER")]
		[DescriptionLocalized(typeof(PanelsResources), "CHART_PANEL_GLOBAL_BUFFER_DESC")]
		[ConsoleBrowsable(true, false)]
		public string GlobalBuffer
		{
			get
			{
				return _GlobalBuffer;
			}
			set
			{
				// Null or empty names are ignored and the previous buffer stays in use.
				if (!string.IsNullOrEmpty(value))
				{
					_GlobalBuffer = value;
					// Resetting the instance to -1 makes the next ConnectGlobalBuffer call connect
					// by the new name, subject to its five-second retry wait.
					_iGlobalBufferInstance = -1;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Only ever sets bResetChart to true, and only when the instance number changes, so the
		/// caller must clear it before calling.
		/// </summary>
		private void ConnectGlobalBuffer(ref bool bResetChart)
		{
			// When already connected, the method only checks that the instance is still valid. A
			// stale instance drops to -1 here and is reconnected on a later call, not in this one.
			if (0 <= _iGlobalBufferInstance)
			{
				if (!RDB.GBMIsValid(_iGlobalBufferInstance))
				{
					_iGlobalBufferInstance = -1;
				}
				return;
			}
			// Connection attempts are throttled. A failed try at 10:00:00 blocks further tries
			// until 10:00:05.
			if ((DateTime.Now - _tLastConnectTry).TotalSeconds < 5.0)
			{
				return;
			}
			_tLastConnectTry = DateTime.Now;
			int num = RDB.GBMConnect(_GlobalBuffer);
			// Every failure code is folded into -1 so it compares equal to the disconnected state.
			if (num < 0)
			{
				num = -1;
			}
			// A repeated failure (-1 == -1) returns here, so the series are not touched and no
			// chart reset is requested.
			if (_iGlobalBufferInstance == num)
			{
				return;
			}
			_iGlobalBufferInstance = num;
			// Example: if GBMConnect returns 3, every series whose Tag is a PanelSeries with a
			// channel, plus the X axis channel and stopwatch, is switched to instance 3, and then
			// the chart reset is requested.
			foreach (SeriesBaseXY All2DSeries in _chart.ViewXY.GetAll2DSeries())
			{
				if (All2DSeries.Tag is PanelSeries panelSeries && panelSeries._rvChannel != null)
				{
					panelSeries._rvChannel.GlobalBufferInstance = _iGlobalBufferInstance;
				}
			}
			if (_AxisX._rvChannel != null)
			{
				_AxisX._rvChannel.GlobalBufferInstance = _iGlobalBufferInstance;
			}
			if (_AxisX._rvStopWatch != null)
			{
				_AxisX._rvStopWatch.GlobalBufferInstance = _iGlobalBufferInstance;
			}
			bResetChart = true;
		}

		private void UpdateLegendFont()
		{
			// Zero or negative sizes fall back to the default size.
			float num = LegendFontSize;
			if (num <= 0f)
			{
				num = _DEFAULT_LEGEND_FONT_SIZE;
			}
			// Each call builds a new Font, so the legend takes on the current size even when other
			// font settings are unchanged.
			Font seriesTitleFont = new Font("Lucida Console", num);
			_chart.ViewXY.LegendBoxes.First().SeriesTitleFont = seriesTitleFont;
		}

		private void checkStopStart_CheckedChanged(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.CheckButton checkButton = (DevExpress.XtraEditors.CheckButton)sender;
			// The button's checked state maps directly to Paused, so checked means paused.
			Paused = checkButton.Checked;
		}

		private void btnAutoFit_Click(object sender, EventArgs e)
		{
			RefreshChart(false);
		}

		private void Print(bool bQuick)
		{
			// The previous pause state is saved so that printing does not resume a panel that the
			// user had already paused.
			bool paused = Paused;
			if (!paused)
			{
				Paused = true;
			}
			// Holding lockChart keeps other chart updates out while line colours are temporarily
			// changed.
			Monitor.Enter(lockChart);
			IList<PointLineSeriesBase> allLineSeries = _chart.ViewXY.GetAllLineSeries();
			List<PointLineSeriesBase> list = new List<PointLineSeriesBase>();
			_chart.BeginUpdate();
			foreach (PointLineSeriesBase item in allLineSeries)
			{
				// White lines would not show on paper, so they print as black. Only lines that
				// compare equal to Color.White are changed and recorded, so lines that were black
				// to begin with stay black afterwards.
				if (item.LineStyle.Color == Color.White)
				{
					item.LineStyle.Color = Color.Black;
					list.Add(item);
				}
			}
			_chart.EndUpdate();
			if (bQuick)
			{
				_chart.Print();
			}
			else
			{
				_chart.PrintWithPrinterSelection();
			}
			// Only the recorded lines are restored, back to white.
			_chart.BeginUpdate();
			foreach (PointLineSeriesBase item2 in list)
			{
				item2.LineStyle.Color = Color.White;
			}
			_chart.EndUpdate();
			Monitor.Exit(lockChart);
			Paused = paused;
		}

		private void menuPause_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Paused = true;
		}

		private void menuItemResume_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Paused = false;
		}

		private void menuItemClear_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ClearChart();
		}

		private void menuItemRestore_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			RefreshChart(false);
		}

		private void menuItemPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Print(bQuick: false);
		}

		private void menuItemQuickPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Print(bQuick: true);
		}

		private void menuItemShowCursorX_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (((DevExpress.XtraBars.BarCheckItem)e.Item).Checked)
			{
				// The annotation's arrow target is placed later by UpdateCursorResult. The offset
				// only positions the text box relative to that target.
				cursorValueDisplay = new AnnotationXY(_chart.ViewXY, _chart.ViewXY.XAxes[0], _chart.ViewXY.YAxes[0]);
				cursorValueDisplay.Style = AnnotationStyle.RectangleArrow;
				cursorValueDisplay.LocationCoordinateSystem = CoordinateSystem.RelativeCoordinatesToTarget;
				cursorValueDisplay.LocationRelativeOffset.X = 130f;
				cursorValueDisplay.LocationRelativeOffset.Y = -200f;
				cursorValueDisplay.Sizing = AnnotationXYSizing.Automatic;
				cursorValueDisplay.TextStyle.Font = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Regular);
				cursorValueDisplay.TextStyle.Color = Color.Black;
				cursorValueDisplay.Text = "";
				cursorValueDisplay.Fill.Color = Color.White;
				cursorValueDisplay.Fill.GradientColor = Color.FromArgb(120, Color.Cyan);
				cursorValueDisplay.BorderVisible = false;
				cursorValueDisplay.TargetMoveByMouse = false;
				cursorValueDisplay.Visible = true;
				_chart.ViewXY.Annotations.Add(cursorValueDisplay);
				cursor = new LineSeriesCursor(_chart.ViewXY, _chart.ViewXY.XAxes[0]);
				_chart.ViewXY.LineSeriesCursors.Add(cursor);
				cursor.PositionChanged += _LineSeriesCursor_PositionChangedHandler;
				// The cursor starts at the X value under the point where the popup menu opened. If
				// that pixel does not map to an axis value, it starts at the middle of the axis
				// range, for example 5.0 for the range 0 to 10.
				if (!AxisX.axisChartX.CoordToValue(_ptPopup.X, out var axisValue, true, true))
				{
					axisValue = (AxisX.axisChartX.Maximum + AxisX.axisChartX.Minimum) / 2.0;
				}
				cursor.ValueAtXAxis = axisValue;
				cursor.LineStyle.Color = Color.FromArgb(150, Color.Red);
				cursor.SnapToPoints = true;
				cursor.TrackPoint.Color1 = Color.FromArgb(150, Color.White);
			}
			else
			{
				// Unchecking removes both the cursor and its annotation. The cursorValueDisplay
				// field keeps the removed annotation, so UpdateCursorResult does not return early
				// afterwards.
				cursor.PositionChanged -= _LineSeriesCursor_PositionChangedHandler;
				_chart.ViewXY.LineSeriesCursors.Remove(cursor);
				_chart.ViewXY.Annotations.Remove(cursorValueDisplay);
			}
		}

		private void menuItemRefCursorX_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (((DevExpress.XtraBars.BarCheckItem)e.Item).Checked)
			{
				cursorRef = new LineSeriesCursor(_chart.ViewXY, _chart.ViewXY.XAxes[0]);
				_chart.ViewXY.LineSeriesCursors.Add(cursorRef);
				cursorRef.PositionChanged += _LineSeriesCursor_PositionChangedHandler;
				// Initial placement follows the same rule as the main cursor, including the
				// fallback to the middle of the axis range.
				if (!AxisX.axisChartX.CoordToValue(_ptPopup.X, out var axisValue, true, true))
				{
					axisValue = (AxisX.axisChartX.Maximum + AxisX.axisChartX.Minimum) / 2.0;
				}
				cursorRef.ValueAtXAxis = axisValue;
				cursorRef.LineStyle.Color = Color.FromArgb(150, Color.Gray);
				cursorRef.SnapToPoints = true;
				cursorRef.TrackPoint.Color1 = Color.White;
			}
			else
			{
				cursorRef.PositionChanged -= _LineSeriesCursor_PositionChangedHandler;
				_chart.ViewXY.LineSeriesCursors.Remove(cursorRef);
			}
			// Refreshing here switches the readout between absolute values and Δ values as soon as
			// the reference cursor is added or removed.
			UpdateCursorResult();
		}

		private void UpdateCursorResult()
		{
			bool flag = true;
			// There is nothing to update until the main cursor has been shown once and created the
			// annotation.
			if (cursorValueDisplay == null)
			{
				return;
			}
			_chart.BeginUpdate();
			// The arrow targets the cursor's X value at the Y value found at the bottom edge of
			// the margins rectangle, so it points at the bottom of the plotting area.
			float bottom = _chart.ViewXY.GetMarginsRect().Bottom;
			_chart.ViewXY.YAxes[0].CoordToValue(bottom, out var axisValue, true);
			cursorValueDisplay.TargetAxisValues.X = cursor.ValueAtXAxis;
			cursorValueDisplay.TargetAxisValues.Y = axisValue;
			double yValue = 0.0;
			StringBuilder stringBuilder = new StringBuilder();
			string format = "{0}: {1,12:#####.###} {2}";
			bool flag2 = false;
			bool flag3 = true;
			string str = "";
			bool flag4 = _chart.ViewXY.LineSeriesCursors.Contains(cursorRef);
			double yValue2 = 0.0;
			List<PointLineSeriesBase> list = new List<PointLineSeriesBase>();
			// PointLineSeries take precedence, and SampleDataSeries are listed only when the view
			// has no PointLineSeries.
			if (_chart.ViewXY.PointLineSeries.Count > 0)
			{
				list.AddRange(_chart.ViewXY.PointLineSeries);
			}
			else if (_chart.ViewXY.SampleDataSeries.Count > 0)
			{
				list.AddRange(_chart.ViewXY.SampleDataSeries);
			}
			foreach (PointLineSeriesBase item in list)
			{
				if (item.PointCount == 0)
				{
					continue;
				}
				// flag is always true in this method, so series titles are hidden while the cursor
				// readout is built.
				item.Title.Visible = !flag;
				bool flag5 = false;
				str = "";
				// flag3 is always true, so the accurate solver is the one used.
				flag5 = ((!flag3) ? SolveValueCoarse(item, cursor.ValueAtXAxis, out yValue) : SolveValueAccurate(item, cursor.ValueAtXAxis, out yValue));
				if (flag4)
				{
					// With the reference cursor shown, the success flag is replaced by the
					// reference solve, so a line shows a number only when solving at the reference
					// position succeeds.
					flag5 = ((!flag3) ? SolveValueCoarse(item, cursorRef.ValueAtXAxis, out yValue2) : SolveValueAccurate(item, cursorRef.ValueAtXAxis, out yValue2));
				}
				// Every listed series' Tag must be a PanelSeries, or this cast throws.
				PanelSeries panelSeries = (PanelSeries)item.Tag;
				string text = "";
				string text2 = "";
				string nameFormat = "F2";
				if (panelSeries._rvChannel != null)
				{
					text = panelSeries._rvChannel.Label;
					text2 = panelSeries._rvChannel.Units;
					nameFormat = panelSeries._rvChannel.NumericFormat;
				}
				// The channel's numeric format is placed into the format string. Without a
				// channel, label and units stay empty and the value uses F2.
				format = "{0}: {1:" + nameFormat + "} {2}";
				if (flag5)
				{
					flag2 = true;
					// Without a reference cursor yValue2 stays 0.0, so the plain value is shown.
					// With it, cursor 12.5 and reference 10.0 show 2.50 with the F2 format.
					str = string.Format(format, text, yValue - yValue2, text2);
				}
				else
				{
					str = string.Format(format, text, "---", text2);
				}
				if (flag4)
				{
					stringBuilder.Append('Δ');
				}
				stringBuilder.AppendLine(str);
			}
			stringBuilder.AppendLine("");
			yValue2 = 0.0;
			if (flag4)
			{
				stringBuilder.Append('Δ');
				yValue2 = cursorRef.ValueAtXAxis;
			}
			// The time line shows the cursor position alone, or relative to the reference cursor
			// when that cursor is shown.
			string text3 = ((!flag4) ? AxisX.FormatValueLabel(cursor.ValueAtXAxis) : AxisX.FormatRelativeValue(cursor.ValueAtXAxis, yValue2));
			stringBuilder.Append("Time: " + text3);
			cursorValueDisplay.Text = stringBuilder.ToString();
			// The annotation appears only if at least one series produced a value.
			cursorValueDisplay.Visible = flag2 & flag;
			_chart.EndUpdate();
		}

		private bool SolveValueAccurate(PointLineSeriesBase series, double xValue, out double yValue)
		{
			yValue = 0.0;
			LineSeriesValueSolveResult lineSeriesValueSolveResult = ((PanelSeries.GetSeriesType(series) == PanelSeries.SeriesTypeEnum.PointLineSeries) ? ((PointLineSeries)series).SolveYValueAtXValue(xValue) : ((SampleDataSeries)series).SolveYValueAtXValue(xValue));
			// For a non-time X axis, when xValue falls exactly on a sample series' last sample
			// (first timestamp plus DataInterval times PointCount minus 1), the last sample's
			// value replaces YMin and YMax. The solve status is left unchanged.
			if (!AxisX.IsTime && PanelSeries.GetSeriesType(series) == PanelSeries.SeriesTypeEnum.SampleDataSeries)
			{
				SampleDataSeries sampleDataSeries = series as SampleDataSeries;
				if (sampleDataSeries.FirstSampleTimeStamp + AxisX.DataInterval * (sampleDataSeries.PointCount - 1) == xValue)
				{
					double num = sampleDataSeries.SamplesDouble[sampleDataSeries.PointCount - 1];
					lineSeriesValueSolveResult.YMin = num;
					lineSeriesValueSolveResult.YMax = num;
				}
			}
			if (lineSeriesValueSolveResult.SolveStatus == LineSeriesSolveStatus.OK)
			{
				// Returns the midpoint of the solved Y range. For example, YMin 1.0 and YMax 3.0
				// give 2.0.
				yValue = (lineSeriesValueSolveResult.YMax + lineSeriesValueSolveResult.YMin) / 2.0;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Solves in pixel space. The X value becomes a screen coordinate rounded to a whole pixel,
		/// and the middle of the series' vertical extent at that pixel is converted back through
		/// the series' own Y axis, so the result is only as precise as one pixel.
		/// </summary>
		private bool SolveValueCoarse(PointLineSeriesBase series, double xValue, out double yValue)
		{
			AxisY axisY = _chart.ViewXY.YAxes[series.AssignYAxisIndex];
			float xCoord = _chart.ViewXY.XAxes[0].ValueToCoord(xValue, true);
			yValue = 0.0;
			LineSeriesCoordinateSolveResult lineSeriesCoordinateSolveResult = series.SolveYCoordAtXCoord((float)(int)Math.Round(xCoord), false);
			if (lineSeriesCoordinateSolveResult.SolveStatus == LineSeriesSolveStatus.OK)
			{
				float coord = (lineSeriesCoordinateSolveResult.CoordBottom + lineSeriesCoordinateSolveResult.CoordTop) / 2f;
				if (!axisY.CoordToValue((float)(int)Math.Round(coord), out yValue, true))
				{
					return false;
				}
				return true;
			}
			return false;
		}

		private void cursor_PositionChanged(object sender, PositionChangedEventArgs args)
		{
			// CancelRendering is set before the update, and UpdateCursorResult batches its changes
			// between BeginUpdate and EndUpdate.
			args.CancelRendering = true;
			UpdateCursorResult();
		}
	}
}
