/*
 * Feeds a live chart from a buffered data store or by polling, and keeps its axes, menus and
 * series in step with the panel's Y-axis collection. A timer path (TimerHandler, then
 * UpdateValues) reads new samples into the shared queue _xVals and hands them to each Y axis. A UI
 * path (OnUpdateUI, then OnTick, then RefreshChart) drains that queue into the chart series,
 * recomputes the axis ranges and resets the chart when the new data would run backwards. Both
 * paths share lockChart, and the refresh counter _iRefresh links the timer to the UI. Text
 * commands arriving on a mailslot are marshalled to the UI thread and change the pause state, the
 * series or the chart contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;

using Console.Panels;
using Console.Shared;
using static Console.Shared.RDB;

using DevExpress.XtraBars;
using Arction.WinForms.Charting;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.Views;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Markers;
using Arction.WinForms.Charting.Views.ViewXY;
using Keys = System.Windows.Forms.Keys;
using DevExpress.XtraBars.Ribbon;
using DevExpress.Utils.Menu;

namespace Console
{
    public partial class ChartPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport, IPropertyManagerSupport
    {

        

        /// <summary>
        /// Attaches a menu item for a Y axis and records the handlers on the axis so that
        /// RemoveAxisMenu can later find the item by its Tag. The popup handler is wired only when
        /// the item is a BarSubItem.
        /// </summary>
        private void AddAxisMenu(
            BarSubItem menu, 
            BarItem bi, 
            PanelAxisY pa, 
            ItemClickEventHandler handlerClick,
            EventHandler handlerPopup)
        {
            // The Tag is the only link RemoveAxisMenu uses to find this item again.
            bi.Tag = pa;
            menu.AddItem(bi);
            bi.ItemClick += handlerClick;
            pa.ClickHandlers.Add(handlerClick);

            BarSubItem subitem = bi as BarSubItem;
            if (subitem != null)
            {
                subitem.Popup += handlerPopup;
                pa.PopupHandlers.Add(handlerPopup);
            }
        }

        /// <summary>
        /// Searches the menu for the link whose item is tagged with this axis, detaches the first
        /// recorded handlers, then removes both the item from the bar manager and the link from the
        /// menu. Nothing happens if no tagged item is found.
        /// </summary>
        private void RemoveAxisMenu(BarSubItem menu, PanelAxisY pa)
        {
            // remove the menu item with this Tag property
            BarItem bi = null;
            BarItemLink bil = null;
            foreach (BarItemLink link in menu.ItemLinks)
            {
                PanelAxisY pal = link.Item.Tag as PanelAxisY;
                // The comparison is by reference, so only the exact axis object that was
                // registered matches.
                if (pal != null && pal == pa)
                {
                    bi = link.Item;
                    bil = link;
                    break;
                }
            }
            if (bi != null)
            {
                if (pa.ClickHandlers.Count > 0)
                {
                    bi.ItemClick -= pa.ClickHandlers[0];
                    pa.ClickHandlers.RemoveAt(0);
                }
                if (pa.PopupHandlers.Count > 0)
                {
                    BarSubItem subitem = bi as BarSubItem;
                    if (subitem != null)
                    {
                        pa.PopupHandlers.RemoveAt(0);
                    }
                }
                barManager1.Items.Remove(bi);
                menu.RemoveLink(bil);
            }
        }

        /// <summary>
        /// Keeps the chart's Y axes and the add/remove channel menus in step with _AxesY. It runs
        /// under lockChart and inside BeginUpdate/EndUpdate so the timer thread never sees a
        /// half-built axis list. Afterwards it marks the panel dirty.
        /// </summary>
        private void _AxesY_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Monitor.Enter(lockChart);
            _chart.BeginUpdate();

            // A Reset action carries no OldItems, so the chart axes and both channel menus are
            // cleared wholesale here.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                _chart.ViewXY.YAxes.Clear();
                menuAddChannel.ClearLinks();
                menuRemoveChannel.ClearLinks();
            }

            if (e.NewItems != null)
            {
                foreach (PanelAxisY item in e.NewItems)
                {
                    // New axes take on the panel's circuit index and point limit before Init so
                    // they start with the panel settings.
                    item.CircuitIndex = _CircuitIndex;
                    item.MaxPoints = MaxPoints;

                    AxisY newAxis = item.axisChartY;
                    // An axis with no chart axis yet gets a fresh AxisY with the panel fonts. An
                    // existing chart axis is added to the view explicitly.
                    if (item.axisChartY == null)
                    {
                        newAxis = new AxisY(_chart.ViewXY, true);

                        newAxis.LabelsFont = AxisLabelFont;
                        newAxis.Title.Font = AxisTitleFont;
                    }
                    else
                    {
                        _chart.ViewXY.YAxes.Add(newAxis);
                    }

                    // The menu label numbers axes from one by their position in the view. For
                    // example, the third axis gives the axis resource text followed by 3.
                    string menutext = string.Format("{0} {1}", PanelsResources.CHART_PANEL_AXIS, _chart.ViewXY.YAxes.IndexOf(newAxis) + 1);
                    // Two separate items are needed: a button in the add menu that handles clicks,
                    // and a sub-menu in the remove menu that fills itself on popup.
                    BarItem newItem = new BarButtonItem(barManager1, menutext);
                    BarItem newItem2 = new BarSubItem(barManager1, menutext);
                    AddAxisMenu(menuAddChannel, newItem, item, axisAddChan_ItemClick, null);
                    AddAxisMenu(menuRemoveChannel, newItem2, item, null, axisRemoveChan_Popup);

                    // Init runs last, after the chart axis and menus exist.
                    item.Init(this, newAxis);
                }
            }

            if (e.OldItems != null)
            {
                foreach (PanelAxisY item in e.OldItems)
                {
                    // Series must be removed BEFORE the YAxis
                    List<PanelSeries> refList = new List<PanelSeries>(item.Series);
                    foreach (PanelSeries ser in refList)
                    {
                        item.Series.Remove(ser);
                    }

                    _chart.ViewXY.YAxes.Remove(item.axisChartY);

                    RemoveAxisMenu(menuRemoveChannel, item);
                    RemoveAxisMenu(menuAddChannel, item);

                    // The axis is also dropped from automation and unsubscribed from its own
                    // series collection so a removed axis no longer reacts to changes.
                    Shared.AutomatedProperties.Remove(item);
                    item.Series.CollectionChanged -= item._handlerSeriesCollectionChanged;
                }
            }

            _chart.EndUpdate();
            Monitor.Exit(lockChart);

            _Dirty = true;
        }

        /// <summary>
        /// Handles the add-channel menu: it adds an empty series to the clicked axis, opens the
        /// channel editor for it and either keeps the chosen channel or undoes the addition.
        /// </summary>
        private void axisAddChan_ItemClick(object sender, ItemClickEventArgs e)
        {
            PanelAxisY pa = e.Item.Tag as PanelAxisY;
            if (pa == null)
            {
                return;
            }

            // Stops early when the panel's channel limit would be exceeded by one more series.
            if (!CanAddChannels(1))
            {
                return;
            }

            // An axis without its own APID falls back to the panel's APID for the editor.
            string apid = String.IsNullOrEmpty(pa.APID) ? this.APID : pa.APID;
            // The series is created before the editor opens so the editor has a live series object
            // to work on.
            PanelSeries ser = pa.AddChannel(String.Empty, true);

            string channel = new ChannelEditor().EditValue(apid, string.Empty, ser) as string;

            if (channel == string.Empty)  // user cancelled
            {
                // In design mode the addition is rolled back through the undo manager. At run time
                // the series is simply removed again.
                if (AppInfo.DesignMode)
                {
                    UndoManager.UndoRedo(true);
                }
                else
                {
                    pa.Series.Remove(ser);
                }
                return;
            }
            ser.Channel = channel;

            // Selects the axis so the property view shows the axis that just got the new channel.
            this.SelectSubObject(pa);
        }

        /// <summary>
        /// Indicate if the chart contains at least one series using the RDB data source
        /// </summary>
        private bool RDBSeriesExist
        {
            get
            {
                // Scans every series on every Y axis and stops at the first RDB-sourced one. It is
                // false when there are no axes.
                bool bFound = false;
                if (this._AxesY != null && this._AxesY.Count > 0)
                {
                    foreach (PanelAxisY axis in this._AxesY)
                    {
                        foreach (PanelSeries series in axis._seriesCollection)
                        {
                            if (series.DataSource == PanelSeries.CHART_DATA_SOURCE.RDB)
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (bFound)
                        {
                            break;
                        }
                    }
                }
                return bFound;
            }
        }

        /// <summary>
        /// Clears all series and also rewinds the buffered read position.
        /// </summary>
        public void ResetChart()
        {
            ResetChartEx(true, true);
        }

        /// <summary>
        /// Clears the series but keeps the buffered read position, so only data arriving after the
        /// clear is shown again.
        /// </summary>
        public void ClearChart()
        {
            ResetChartEx(true, false);
        }

        /// <summary>
        /// Reset chart to default state.
        /// </summary>
        /// <param name="bClear"></param>
        /// <param name="bReadBuffered"></param>
        private void ResetChartEx(bool bClear, bool bReadBuffered)
        {
            // The design surface shows no live data, so there is nothing to reset.
            if (AppInfo.DesignMode)
            {
                return;
            }

            Monitor.Enter(lockChart);
            _chart.BeginUpdate();

            if (bReadBuffered)
            {
                // Zeroing the end marker makes the next buffered read in UpdateValues ask for data
                // after time zero instead of after the last element already read.
                _CircBufferEnd.ulTimeSecs = 0;
                _CircBufferEnd.ulTimeNSecs = 0;
            }

            // Both X cursors are switched off because their positions refer to data that is about
            // to be cleared.
            menuItemShowCursorX.Checked = false;
            menuItemShowCursorRefX.Checked = false;

            foreach (PanelAxisY panelAxis in _AxesY)
            {
                // Fixed Y axes go back to their configured minimum and maximum, undoing any zoom
                // or pan.
                if (panelAxis.RangeOptions == PanelAxis.AXIS_RANGE_OPTIONS.FIXED)
                {
                    ((AxisBase)panelAxis._axisBase).SetRange(panelAxis.MinimumValue, panelAxis.MaximumValue);
                }
            }

            // Stopwatch when an X channel is set, or when polling at an interval without RDB series; otherwise Numerical
            AxisValueType desiredType = AxisValueType.Numerical;
            if (!string.IsNullOrEmpty(_AxisX.Channel))
            {
                desiredType = AxisValueType.Stopwatch;
            }
            else if (_AxisX.DataInterval > 0.0f)
            {
                if (!RDBSeriesExist)
                {
                    desiredType = AxisValueType.Stopwatch;
                }
            }

            if (bClear)
            {
                // The value type is assigned only when it differs, which avoids an axis change on
                // every reset.
                if (_chart.ViewXY.XAxes[0].ValueType != desiredType)
                {
                    _chart.ViewXY.XAxes[0].ValueType = desiredType;
                }

                // Clearing goes through the PanelSeries attached to each chart series, so the
                // panel's own copies are emptied together with the chart points.
                foreach (SeriesBaseXY series in _chart.ViewXY.GetAll2DSeries())
                {
                    // can be null when this is ChartTPPanel
                    if (series.Tag != null)
                    {
                       ((PanelSeries)series.Tag).Clear();
                    }
                }

                // Samples still queued are discarded so they are not drawn after the reset.
                _xVals.Clear();
            }
            // Reapplies the stationary X axis state whether or not the series were cleared.
            _AxisX.ApplyStationary();

            _chart.EndUpdate();
            Monitor.Exit(lockChart);
        }

        /// <summary>
        /// Check if chart can be refreshed (visible etc.)
        /// </summary>
        private bool CanRefresh
        {
            get
            {
                return _chart.Visible && _bActive;
            }
        }

        /// <summary>
        /// Moves queued samples into the chart when updatedata is true, then recomputes tick
        /// spacing and axis ranges. With updatedata false only the layout and ranges are refreshed.
        /// New samples that are not strictly later than what is already plotted trigger a full
        /// ResetChart instead of an append.
        /// </summary>
        public void RefreshChart(bool updatedata)
        {

            if (updatedata)
            {
                // With no queue or no Y axes there is nothing to plot, so a data refresh does
                // nothing.
                if (_xVals == null || AxesY == null ||this._AxesY.Count == 0)
                {
                    return;
                }
            }

            if (updatedata)
            {
                // A timer-driven refresh gives up when UpdateValues holds the lock and retries on
                // a later tick. A restore request blocks until the lock is free.
                if (!Monitor.TryEnter(lockChart))
                {
                    return;
                }
            }
            else
            {
                Monitor.Enter(lockChart);
            }

            try
            {
                // The legend's rendered rectangle is captured before the update so that a size
                // change can be detected afterwards.
                RectangleXY legendBounds = _chart.ViewXY.LegendBoxes.First().GetRenderedRect();

                _chart.BeginUpdate(); 
                bool needreset = false;

                if (updatedata && _xVals.Count > 0)
                {
                    AxisX.HandleStopWatchReset();
                    // Points before StopwatchSkipCount are left out of the backwards-time check
                    // but are still handed to UpdateChart further down.
                    IEnumerable<PanelSamplePoint> newdata = _xVals.Skip(AxisX.StopwatchSkipCount);

                    // For time axes, the earliest new X value is compared with the data already in
                    // the chart. If it is not later, time has run backwards (a new stopwatch run
                    // or a restarted source) and the chart must be reset rather than appended to.
                    if (AxisX.IsTime && newdata.Count() > 0 &&
                        _chart.ViewXY.PointLineSeries.Count > 0 && _chart.ViewXY.PointLineSeries[0].PointCount > 0)
                    {
                        // has a point line series, so check the first point in the series

                        double lastpointinseries = _chart.ViewXY.PointLineSeries[0].Points[0].X;
                        double smallestXinnewdata = newdata.First().dVal; // the new dataset is time ordered
                        foreach (PanelSamplePoint point in newdata)
                        {
                            if (point.dVal < smallestXinnewdata)
                            {
                                smallestXinnewdata = point.dVal;
                            }
                        }

                        // Equal values also count, so a re-delivered sample at exactly the first
                        // plotted time forces a reset.
                        if (smallestXinnewdata <= lastpointinseries)
                        {
                            needreset = true;
                        }
                    }
                    else if (AxisX.IsTime && newdata.Count() > 0 &&
                        _chart.ViewXY.SampleDataSeries.Count > 0 && _chart.ViewXY.SampleDataSeries[0].PointCount > 0)
                    {
                        // has a sample data series, so check the bounds of the series

                        double minX, maxX;
                        _chart.ViewXY.SampleDataSeries[0].GetXMinMax(out minX, out maxX);

                        double smallestXinnewdata = newdata.First().dVal;
                        foreach (PanelSamplePoint point in newdata)
                        {
                            if (point.dVal < smallestXinnewdata)
                            {
                                smallestXinnewdata = point.dVal;
                            }
                        }

                        // for sampledata, the minX is just the timeorigin, not the first point...
                        if (smallestXinnewdata <= maxX)
                        {
                            needreset = true;
                        }
                    }

                    if (!needreset)
                    {
                        PanelSamplePoint[] newdataarr = _xVals.ToArray();

                        // When the sample series is still empty, the first queued sample sets the
                        // axis start time.
                        if (_chart.ViewXY.SampleDataSeries.Count > 0 && _chart.ViewXY.SampleDataSeries[0].PointCount == 0)
                        {
                            // current datetime for converting 
                            PanelSamplePoint p = newdataarr[0];
                            // Converts the sample's seconds and nanoseconds into 100 ns ticks. For
                            // example, 2 s and 500 ns gives 2 × 10,000,000 + 500 / 100 =
                            // 20,000,005 ticks, which is then offset from the axis epoch as a UTC
                            // time.
                            ulong total_usecs = ((ulong)p.raw.ulTimeSecs) * 10000000 + ((ulong)p.raw.ulTimeNSecs) / 100;
                            AxisX.FirstSampleTime = new DateTime((long)total_usecs + AxisX.EpochTime.Ticks, DateTimeKind.Utc);
                        }

                        // Trick to include skipped points also in UpdateChart
                        foreach (PanelAxisY axis in _AxesY)
                        {
                            // The whole array is passed together with the skip count, so each axis
                            // sees the skipped points and decides itself how to use them.
                            axis.UpdateChart(newdataarr, AxisX.StopwatchSkipCount);
                        }
                    }
                    // The queue is emptied on both branches, so data that triggered a reset is
                    // dropped rather than replayed.
                    _xVals.Clear();
                }

                if (!needreset)
                {
                    if (AxisX.RangeOptionsChanged)
                    {
                        AxisX.ApplyStationary();
                    }

                    IList<PointLineSeriesBase> lineseries = _chart.ViewXY.GetAllLineSeries();

                    if (AxisX.MajorTickType == PanelAxis.AXIS_MAJOR_TICK_TYPE.SPACING)
                    {
                        // With spacing-based ticks on a time axis, the divisor is raised to a
                        // hundredth of the visible range when the configured spacing is finer. For
                        // example, a range of 0 to 5000 with spacing 10 gives 50, which keeps the
                        // chart to about 100 divisions. The chart and stationary axes are written
                        // together so they stay aligned.
                        double val = (AxisX.axisChartX.Maximum - AxisX.axisChartX.Minimum) / 100f;
                        if (AxisX.IsTime && val > AxisX.MajorTickSpacing)
                        {
                            if (AxisX.axisChartX.MajorDiv != val)
                            {
                                AxisX.axisChartX.MajorDiv = AxisX._axisStationary.MajorDiv = val;
                            }
                        }
                        else
                        {
                            if (AxisX.axisChartX.MajorDiv != AxisX.MajorTickSpacing)
                            {
                                AxisX.axisChartX.MajorDiv = AxisX._axisStationary.MajorDiv = AxisX.MajorTickSpacing;
                            }
                        }
                    }
                    else
                    {
                        if (AxisX.MajorTickSpacing > 100)
                        {
                            //max divs is 100, set this to max, otherwise exception..
                            AxisX.axisChartX.MajorDivCount = AxisX._axisStationary.MajorDivCount = 100;
                        }
                        else
                        {
                            // Only a changed count is written, which avoids needless axis updates
                            // on every tick.
                            if (AxisX.axisChartX.MajorDivCount != AxisX.MajorTickSpacing)
                            {
                                AxisX.axisChartX.MajorDivCount = AxisX._axisStationary.MajorDivCount = (int)AxisX.MajorTickSpacing;
                            }
                        }
                    }

                    if (lineseries.Count > 0)
                    {
                        // The smallest and largest X across all line series are gathered here.
                        // Each series' own X bounds feed this total.
                        double minX = Double.MaxValue;
                        double maxX = Double.MinValue;

                        foreach (PointLineSeriesBase series in lineseries)
                        {
                            double mnX, mxX;
                            series.GetXMinMax(out mnX, out mxX);

                            if (mnX < minX) minX = mnX;
                            if (mxX > maxX) maxX = mxX;
                        }

                        if (AxisX.RangeOptions == PanelAxis.AXIS_RANGE_OPTIONS.FIT)
                        {
                            _AxisX.axisChartX.SetRange(minX, maxX);
                        }
                        else if (AxisX.RangeOptions == PanelAxis.AXIS_RANGE_OPTIONS.FIXED && AxisX.IsTime)
                        {
                            // Fixed time ranges keep the configured width and scroll. With a width
                            // of 60, an origin of 0 and data from 10 to 100, the span of 90 is at
                            // least 60, so the range becomes 40 to 100. With data from 10 to 30 it
                            // becomes 10 to 70.
                            double mnX = minX;
                            double mxX = maxX;

                            double timespan = _AxisX.MaximumValue - _AxisX.MinimumValue;

                            // move the graph to the next screen when the end is reached
                            mnX = Math.Max(AxisX.TimeOrigin, mnX);

                            if ((mxX - mnX) >= timespan)
                            {
                                mnX = mxX - timespan;
                            }
                            else
                            {
                                mxX = mnX + timespan;
                            }
                            _AxisX.axisChartX.SetRange(mnX, mxX);

                            // Set also the stationary range because of timings
                            if (_AxisX._axisStationary != null)
                            {
                                _AxisX._axisStationary.SetRange(_AxisX.MinimumValue, _AxisX.MaximumValue);
                            }
                        }
                        else if (AxisX.RangeOptions == PanelAxis.AXIS_RANGE_OPTIONS.CHANNEL)
                        {
                            AxisX.ApplyRange(false);
                        }
                        else if (!updatedata || AxisX.RangeOptionsChanged)
                        {
                            AxisX.ApplyRange(false);
                        }

                        foreach (PanelAxisY panelAxis in _AxesY)
                        {
                            if (panelAxis.RangeOptions == PanelAxis.AXIS_RANGE_OPTIONS.FIT)
                            {
                                panelAxis.ApplyRange(false);
                            }
                            else if (panelAxis.RangeOptions == PanelAxis.AXIS_RANGE_OPTIONS.CHANNEL)
                            {
                                panelAxis.ApplyRange(false);
                            }
                            else if (!updatedata || panelAxis.RangeOptionsChanged)
                            {
                                panelAxis.RangeOptionsChanged = false;
                                panelAxis.ApplyRange(false);
                            }
                        }
                    }

                    AxisX.RangeOptionsChanged = false;
                }

                _chart.EndUpdate();

                // A docked legend is re-laid out only when its rendered size actually changed.
                if (LegendVisible && !LegendFloat)
                {
                    if (!_chart.ViewXY.LegendBoxes.First().GetRenderedRect().Equals(legendBounds))
                    {
                        UpdateLegend();
                    }
                }

                if (needreset)
                {
                    // ResetChart takes lockChart again on the same thread. Monitor is re-entrant,
                    // so this does not block, and the finally block still releases the outer hold.
                    ResetChart();
                    return;
                }
            }
            catch (Exception)
            {
                // Any failure while drawing hides the chart instead of letting the exception reach
                // the UI loop.
                _chart.Visible = false;
            }
            finally
            {
                Monitor.Exit(lockChart);
            }

        }

        /// <summary>
        /// Reads new data from RDB point line series etc).
        /// </summary>
        private unsafe bool UpdateValues()
        {
            // Copies newly available samples into _xVals and forwards them to every Y axis. It
            // returns true when the queue received data. It bails out while loading, before the
            // axis, queue or handle exist, or when another thread holds lockChart.
            bool haveNewData = false;

            if (_loading)
            {
                return false;
            }

            if (AxisX == null)
            {
                return false;
            }
            if (_xVals == null)
            {
                return false;
            }
            if (!_chart.IsHandleCreated)
            {
                return false;
            }

            if (!Monitor.TryEnter(lockChart))
            {
                return false;
            }

            try
            {
            // ConnectGlobalBuffer may ask for a reset. The reset is posted to the UI thread
            // through BeginInvoke instead of being run inline from the timer, and the lock is
            // released on return.
            bool _needReset = false;
            this.ConnectGlobalBuffer(ref _needReset);
            if (_needReset)
            {
                BeginInvoke(new Action(this.ResetChart));
                return false;
            }

            // If RDB chart but RDB not connected, wait until connection comes back
            if (this.Frequency == CHART_UPDATE_RATE.Hz100 && this._iGlobalBufferInstance < 0)
            {
                return false;
            }

            RealtimeValue updateSource = null;

            // RDB chart
            bool haveStopWatch = false;
            // Chooses what drives a buffered read: the X channel if it is buffered, else the
            // stopwatch, else the first buffered sample or scatter series. If nothing qualifies
            // the poll branch below is used, which is also the case for every other update rate.
            if (Frequency == CHART_UPDATE_RATE.Hz100)
            {
                haveStopWatch = (AxisX._rvStopWatch != null) && AxisX._rvStopWatch.IsBuffered;
                if (AxisX._rvChannel != null && AxisX._rvChannel.IsBuffered)
                {
                    updateSource = AxisX._rvChannel;
                }
                else if (haveStopWatch)
                {
                    updateSource = AxisX._rvStopWatch;
                }
                else if (AxisX.IsSampleData)
                {
                    // For SampleDataSeries update source, find the first buffered series
                    foreach (SampleDataSeries ser in _chart.ViewXY.SampleDataSeries)
                    {
                        PanelSeries pser = (PanelSeries)ser.Tag;
                        if (pser.IsBuffered)
                        {
                            updateSource = pser._rvChannel;
                            break;
                        }
                    }
                }
                else
                {
                    // For conventional scatter series, find the first buffered series
                    foreach (PointLineSeries ser in _chart.ViewXY.PointLineSeries)
                    {
                        PanelSeries pser = (PanelSeries)ser.Tag;
                        if (pser.IsBuffered)
                        {
                            updateSource = pser._rvChannel;
                            break;
                        }
                    }
                }
            }

            PanelSamplePoint ScanStopWatchStart = AxisX.StopwatchStartTime;

            // This keeps the last X value computed, which is passed to every Y axis after each
            // chunk.
            double axisvalue = 0;
            if (updateSource != null)
            {
                // RDB Buffered chart

                int count = 0;
                // Reads the buffer in chunks of at most MaxPoints, each starting after
                // _CircBufferEnd. The loop repeats while a chunk comes back full. For example,
                // 2500 pending samples with MaxPoints 1000 are read as 1000, 1000 and 500.
                do
                {
                    uint seconds = _CircBufferEnd.ulTimeSecs;
                    uint nanoseconds = _CircBufferEnd.ulTimeNSecs;

                    count = (int)updateSource.OnUpdateDataBuffered(seconds, nanoseconds, MaxPoints, _CircBufferPtrX);

                    for (int i = 0; i < count; i++)
                    {
                        GBMBufferElement* elB = (GBMBufferElement*)(void*)_CircBufferPtrX + i;
                        double rawvalue = elB->dVal;
                        uint time_secs = elB->ulTimeSecs;
                        uint time_nsecs = elB->ulTimeNSecs;

                        axisvalue = 0;
                        // A non-time X axis driven by a channel uses that channel's value in
                        // display units as X.
                        if (!AxisX.IsTime && AxisX._rvChannel != null) // eg channel enumerated chart
                            axisvalue = AxisX._rvChannel.UnitsConvert(rawvalue);
                        else if (haveStopWatch)
                        {
                            if (AxisX.StopwatchClear)
                            {
                                // With the stopwatch cleared, the raw stopwatch value is itself
                                // the X position.
                                axisvalue = rawvalue;
                            }
                            else
                            {
                                axisvalue = AxisX.GetAxisValue(time_secs, time_nsecs);
                            }
                        }
                        else
                        {
                            axisvalue = AxisX.GetAxisValue(time_secs, time_nsecs);
                            // T3571: Avoid overwriting the original time when StopWatch chart range=full screen
                            if (!AxisX.StopwatchClear && !haveStopWatch)
                            {
                                // The computed axis value is written back into the shared X buffer
                                // so the Y axes reading _CircBufferPtrX receive X values that are
                                // already converted.
                                elB->dVal = axisvalue;
                            }
                        }

                        PanelSamplePoint pa = new PanelSamplePoint(axisvalue, *elB);

                        // The queue is capped at MaxPoints by dropping the oldest sample, so it
                        // never grows past the chart's point limit.
                        if (_xVals.Count >= MaxPoints)
                        {
                            _xVals.Dequeue();
                        }

                        _xVals.Enqueue(pa);
                    }
                    if (0 < count)
                    {
                        GBMBufferElement* elsB = (GBMBufferElement*)(void*)_CircBufferPtrX;
                        AxisX.UpdateResetTime(_xVals);
                        foreach (PanelAxisY series in _AxesY)
                        {
                            // Each Y axis reads its values for the same time window, using the
                            // chunk's start time and count and the shared X and Y buffers.
                            series.OnUpdateData(axisvalue, seconds, nanoseconds, count, _CircBufferPtrX, _CircBufferPtrY);
                        }

                        // The last element read becomes the new end marker, so the next chunk or
                        // the next call resumes after its timestamp.
                        _CircBufferEnd = elsB[count - 1];
                    }
                } while (count == MaxPoints);

                if (_xVals.Count > 0)
                {
                    haveNewData = true;
                }
            }
            else
            {
                // Simple (poll) chart
                DateTime now = DateTime.Now.ToUniversalTime();

                // A single sample is built from the current UTC time, expressed relative to the
                // axis epoch.
                GBMBufferElement elB = new GBMBufferElement();
                elB.ulTimeSecs = (uint)((now.Ticks - AxisX.EpochTime.Ticks) / TimeSpan.TicksPerSecond);
                // Nanoseconds are kept only to millisecond resolution. For example, 1.2345 s after
                // the epoch gives 1 second and 234 × 1,000,000 = 234,000,000 ns.
                elB.ulTimeNSecs = (uint)(((now.Ticks - AxisX.EpochTime.Ticks) / TimeSpan.TicksPerMillisecond) % 1000 * 1000000);

                if (AxisX._rvChannel != null)
                {
                    AxisX._rvChannel.OnUpdateData();
                    AxisX._rvChannel.GetRawValue(ref elB.dVal);
                    AxisX._rvChannel.GetDisplayValue(ref axisvalue);
                }
                else if (AxisX._rvStopWatch != null)
                {
                    AxisX._rvStopWatch.OnUpdateData();
                    AxisX._rvStopWatch.GetRawValue(ref elB.dVal);
                    if (AxisX.StopwatchClear)
                    {
                        axisvalue = elB.dVal;
                    }
                    else
                    {
                        axisvalue = AxisX.GetAxisValue(elB.ulTimeSecs, elB.ulTimeNSecs);
                    }
                }
                else
                {
                    // Without an X channel or stopwatch, the current local time mapped onto the X
                    // axis is used as X.
                    axisvalue = AxisX.axisChartX.DateTimeToAxisValue(now.ToLocalTime());
                }

                PanelSamplePoint pa = new PanelSamplePoint(axisvalue, elB);

                if (_xVals.Count >= MaxPoints)
                {
                    _xVals.Dequeue();
                }

                _xVals.Enqueue(pa);
                AxisX.UpdateResetTime(_xVals);

                foreach (PanelAxisY series in _AxesY)
                {
                    // Polled samples go to the Y axes one point at a time, unlike the buffered
                    // chunks above.
                    series.OnUpdateData(pa);
                }

                haveNewData = true;
            }

            return haveNewData;
            }
            finally
            {
                // The lock is released on every path, including when an exception is thrown.
                Monitor.Exit(lockChart);
            }
        }

        private void OnTick()
        {
            RefreshChart(true);
        }

        private void OnRestore()
        {
            RefreshChart(false);
        }

        /// <summary>
        /// Handles one text command from the mailslot. Names are matched case-insensitively, and
        /// commands ending in a semicolon carry their parameters in the rest of the message.
        /// </summary>
        private void OnMailslotMessage(string sender, string message)
        {
            if (message.Equals("pause", StringComparison.OrdinalIgnoreCase))
            {
                Paused = true;
            }
            else if (message.Equals("resume", StringComparison.OrdinalIgnoreCase))
            {
                Paused = false;
            }
            else if (message.Equals("clear", StringComparison.OrdinalIgnoreCase) || message.Equals("reset", StringComparison.OrdinalIgnoreCase))
            {
                ClearChart();
            }
            else if (message.StartsWith("loadfile;", StringComparison.OrdinalIgnoreCase))
            {
                OnLoadFile(message);
            }
            else if (message.StartsWith("getcurrentxmax;", StringComparison.OrdinalIgnoreCase))
            {
                OnGetCurrentXMax(message);
            }
            else if (message.Equals("print", StringComparison.OrdinalIgnoreCase))
            {
                Print(false);
            }
            else if (message.Equals("quickprint", StringComparison.OrdinalIgnoreCase))
            {
                Print(true);
            }
            else if (message.Equals("restore", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // Restore is run through Invoke on the UI thread, where the full layout
                    // refresh happens.
                    this.Invoke(new Action(this.OnRestore));
                }
                catch (Exception)
                {
                    // if chart is closed while we invoke,
                    // an exception is thrown here this is expected.
                }
            }
            else if (message.StartsWith("addseries;", StringComparison.OrdinalIgnoreCase))
            {
                OnAddSeries(message);
            }
            else if (message.Equals("clearseries", StringComparison.OrdinalIgnoreCase))
            {
                OnClearSeries(message);
            }
            else if (message.Equals("forceerror", StringComparison.OrdinalIgnoreCase))
            {
                // This is a hidden API to test the error handler...
                ChartMessageInfo msg = new ChartMessageInfo();
                msg.MessageSeverity = MessageSeverity.Error;
                msg.Description = "User-forced error for testing purposes";
                onChartMessage(msg);
            }
        }

        /// <summary>
        /// Drains every pending mailslot message and runs each one synchronously on the UI thread
        /// through Invoke. Sender and message are reset before each Check call.
        /// </summary>
        private void CheckMailslot()
        {
            if (_Mailslot != null)
            {
                string sender = "", message = "";

                while (_Mailslot.Check(ref sender, ref message))
                {
                    this.Invoke(new MailslotMessageHandler(OnMailslotMessage), new object[] { sender, message });
                    sender = "";
                    message = "";
                }
            }
        }

        /// <summary>
        /// Timer callback that throttles updates, reads new data and marks the chart for a UI
        /// refresh. The actual drawing happens later in OnUpdateUI.
        /// </summary>
        private void TimerHandler(object o)
        {
            if (_Updating)
            {
                return; // already processing timer
            }
            if ((!IsHandleCreated) && (!this.IsDisposed))
            {
                return; // have blank handle
            }

            if (this.LayoutForm != null && this.LayoutForm.SuspendUpdate)
            {
                return; // Suspend update is set
            }

            // Each earlier failure to get the update lock costs one skipped tick. For example, two
            // failed attempts make the next two ticks return here.
            if (_iScanSkip > 0)
            {
                _iScanSkip--;
                return;
            }

            long ticksnow = DateTime.Now.Ticks;
            // The integer value of the update-rate setting is used as a minimum interval in
            // milliseconds between updates.
            if ((ticksnow - _ticksLast) < ((int)_Frequency * TimeSpan.TicksPerMillisecond))
            {
                return; // not yet time to yet for next refresh
            }

            _ticksLast = ticksnow;

            try
            {
                // The update lock is released on every path, including when UpdateValues or
                // CheckMailslot throws.
                if (Monitor.TryEnter(_lockUpdate))
                {
                    try
                    {
                    _Updating = true;

                    // Get updates
                    if (UpdateValues())
                    {
                        // This is only counted here. OnUpdateUI consumes the counter on the UI
                        // side and draws.
                        _iRefresh++; // Signal refresh
                    }

                    // Other events to handle for this chart?
                    CheckMailslot();

                    _Updating = false;
                    }
                    finally
                    {
                        Monitor.Exit(_lockUpdate);
                    }
                }
                else
                {
                    _iScanSkip++;
                }
            }
            catch (ArgumentNullException)
            {
            }
            catch (System.Threading.SynchronizationLockException)
            {
            }
            finally
            {
                _Updating = false;   // exception may have happened so set false anyway
            }
        }

        /// <summary>
        /// The pause flag is read without the lock but written under lockChart so it never changes
        /// in the middle of an update. The setter also refreshes the popup menu so its state
        /// matches.
        /// </summary>
        private bool Paused
        {
            get
            {
                return _stopped;
            }
            set
            {
                Monitor.Enter(lockChart);
                _stopped = value;
                Monitor.Exit(lockChart);

                updatePopupMenu1();
            }
        }

        /// <summary>
        /// Writes the chart's current X-axis maximum to the RDB handle named after the first
        /// semicolon, for example in a message of the form getcurrentxmax followed by a semicolon
        /// and the handle.
        /// </summary>
        public void OnGetCurrentXMax(string message)
        {
            string[] split = message.Split(';');

            if (split.Length != 0)
            {
                string rdbHandle = split[1].Trim();
                if (!string.IsNullOrEmpty(rdbHandle))
                {
                    // get the current xmax
                    double xMax = _chart.ViewXY.XAxes[0].Maximum;

                    // write to RDB
                    RDB.RDBGetHandleWriteDouble(rdbHandle, xMax);
                }
            }
        }

        /// <summary>
        /// Load data from a previously save TLX into a data series, uses provided paramters
        /// </summary>
        /// <param name="message"></param>
        public void OnLoadFile(string message)
        {
            // Parses the semicolon-separated key=value pairs that follow the command word into a
            // collection with lower-cased keys. Pairs without '=' are skipped, later duplicates
            // overwrite earlier ones, and only the text between the first and second '=' is kept.
            NameValueCollection coll = new NameValueCollection();

            string[] pairs = message.Split(';');
            for (int i = 1; i < pairs.Length; i++)
            {
                string[] p = pairs[i].Split('=');
                if (p.Length < 2)
                {
                    continue;
                }
                coll[p[0].ToLower()] = p[1];
            }

            string filename = coll["file"];
            string series = coll["series"];

            if (string.IsNullOrEmpty(series))
            {
                // Required...
                return;
            }

            // The series name is translated before matching, so the command can name a series by
            // its translated display label.
            series = Translate.TranslateString(series);

            foreach (PanelAxisY axis in _AxesY)
            {
                foreach (PanelSeries srs in axis.Series)
                {
                    if (series.Equals(srs.DisplayLabel, StringComparison.OrdinalIgnoreCase))
                    {
                        srs.OnLoadFile(filename);
                        // This break leaves only the inner loop, so at most one series per axis
                        // loads the file. A matching series on another axis loads it as well.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Add Series to the default Axes
        /// </summary>
        /// <param name="message"></param>
        private void OnAddSeries(string message)
        {
            // Parses the same key=value format as OnLoadFile. The channel is required and the APID
            // is optional.
            NameValueCollection coll = new NameValueCollection();

            string[] pairs = message.Split(';');
            for (int i = 1; i < pairs.Length; i++)
            {
                string[] p = pairs[i].Split('=');
                if (p.Length < 2)
                {
                    continue;
                }
                coll[p[0].ToLower()] = p[1];
            }

            string channel = coll["channel"];
            if (string.IsNullOrEmpty(channel))
            {
                // channel name is a must...
                return;
            }

            string apid = coll["apid"];

            // New series always go to the first Y axis. Nothing is added when the chart has no Y
            // axis or the channel limit is reached.
            PanelAxisY axis = AxesY.FirstOrDefault();
            if (axis == null)
            {
                return;
            }

            if (!CanAddChannels(1))
            {
                return;
            }

            PanelSeries ser = axis.AddChannel(channel, false);
            if (!string.IsNullOrEmpty(apid))
            {
                ser.APID = apid;
            }
        }

        /// <summary>
        /// Clear the series of the default Axes
        /// </summary>
        /// <param name="message"></param>
        private void OnClearSeries(string message)
        {
            // Empties only the first Y axis, under lockChart and a chart update batch so the timer
            // never sees a half-cleared axis. The message text is not used.
            PanelAxisY axis = AxesY.FirstOrDefault();
            if (axis == null)
            {
                return;
            }

            lock (lockChart)
            {
                _chart.BeginUpdate();

                axis.ClearSeries();

                _chart.EndUpdate();
            }
        }

        #region IConsolePanel Members

        /// <summary>
        /// Refreshes labels when the channel names are unchanged. Otherwise each channel is
        /// reassigned to itself so its setter binds it again, and IsDirty is restored so the rebind
        /// does not change the panel's saved state.
        /// </summary>
        public void UpdateHandles()
        {
            // Nothing is bound until _bHWOK is set.
            if (!_bHWOK)
            {
                return;
            }

            if (!this.HaveCustomerNamesChanged())
            {
                UpdateDisplayLabels();
                UpdateUnitsLabels();
                UpdateDecimalPoints();

                return;
            }

            Monitor.Enter(lockChart);
            bool bWasDirty = this.IsDirty;

            _AxisX.Channel = _AxisX.Channel; // ReBind

            foreach (PanelAxisY panelaxis in this._AxesY)
            {
                foreach (PanelSeries panelseries in panelaxis.Series)
                {
                    panelseries.Channel = panelseries.Channel; // ReBind
                }
            }
            this.IsDirty = bWasDirty;

            Monitor.Exit(lockChart);
        }

        public void OnUpdateData()
        {
            TimerHandler(null);
        }

        /// <summary>
        /// Draws once for any number of timer updates since the last UI pass, and skips drawing
        /// while paused or when the chart is hidden or inactive.
        /// </summary>
        public void OnUpdateUI()
        {
            if (_iRefresh == 0 || _stopped)
            {
                return;
            }
            _iRefresh = 0;

            if (CanRefresh)
            {
                try
                {
                    OnTick();                    
                }
                catch (ObjectDisposedException)
                {
                    // If we are updating the chart OnTick () and the parent pane is closed
                    // or the console closed, you end up with this object disposed exception.

                    // In this case, we set the variable to pause the chart from updating
                    // so that we don't call OnTick a second time - it will very quickly error
                    // because the parent or console object has been disposed...
                    _stopped = true;
                }
            }
        }

        /// <summary>
        /// Copies the panel's label field to the X axis and to every series on every Y axis.
        /// </summary>
        private void UpdateDisplayLabels()
        {
            AxisX.LabelField = LabelField;

            foreach (PanelAxisY axis in AxesY)
            {
                foreach (PanelSeries series in axis._seriesCollection)
                {
                    series.LabelField = LabelField;
                }
            }
        }

        #endregion
    }
}
