/*
 * Keeps a Y axis's series collection, the chart view's series and the panel's remove-channel menu
 * in step. Adding, duplicating or clearing PanelSeries only changes _seriesCollection. Its
 * CollectionChanged handler, hooked up in the constructor, does the chart and menu work under the
 * panel's lockChart: it creates chart series for new items and removes the chart series of removed
 * ones. Property changes from any series are passed on to the panel's first X axis.
 */
#pragma warning disable 0067

using Console.Shared;
using Arction.WinForms.Charting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Reflection;
using Arction.WinForms.Charting.SeriesXY;
using Arction.WinForms.Charting.Axes;
using Arction.WinForms.Charting.Views.ViewXY;
using Arction.WinForms.Charting.LineStyles;
using Arction.WinForms.Charting.FillStyles;
using Arction.WinForms.Charting.MarkerStyles;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.DXErrorProvider;


namespace Console
{
    public partial class ChartPanel : ConsolePanelBase
    {
        public partial class PanelAxisY : PanelAxis, IAutomationSupport, IPropertyManagerSupport, UnitsEditor.IUnitsProvider
        {
            /// <summary>
            /// Set by Init from the owning panel; null when that panel does not implement
            /// IAutomationSupport.
            /// </summary>
            public IAutomationSupport AutomationParent { get; set; }
            internal NotifyCollectionChangedEventHandler _handlerSeriesCollectionChanged;

            /// <summary>
            /// Field initializers have already created _seriesCollection when the handler is
            /// attached here.
            /// </summary>
            public PanelAxisY()
            {
                AddSeriesChangedHandler();
            }

            /// <summary>
            /// AutomationParent is assigned before base.Init runs.
            /// </summary>
            internal void Init(IConsolePanel cp, AxisY axisY)
            {
                AutomationParent = cp as IAutomationSupport;
                base.Init(cp, axisY);
            }

            #region Series Collection Changed Handling

            private void AddSeriesChangedHandler()
            {
                _handlerSeriesCollectionChanged =
                    new NotifyCollectionChangedEventHandler(_seriesCollection_CollectionChanged);
                _seriesCollection.CollectionChanged += _handlerSeriesCollectionChanged;
            }

            /// <summary>
            /// Constant lines on this axis are skipped when a Reset removes series.
            /// </summary>
            bool IsConstantLine(SeriesBaseXY s)
            {
                return typeof(ConstantLine).IsInstanceOfType(s);
            }

            internal List<ItemClickEventHandler> ClickHandlers = new List<ItemClickEventHandler>();
            internal List<EventHandler> PopupHandlers = new List<EventHandler>();

            /// <summary>
            /// Finds the remove-channel submenu entry tagged with this axis. It returns null if
            /// there is none, and callers then skip the menu updates.
            /// </summary>
            BarSubItem GetRemoveChannelMenu()
            {
                foreach (BarItemLink il in OwnerPanel.menuRemoveChannel.ItemLinks)
                {
                    var ay = il.Item.Tag as PanelAxisY;
                    if (ay == this)
                    {
                        return il.Item as BarSubItem;
                    }
                }
                return null;
            }
            /// <summary>
            /// Adds a button labeled with the series' 1-based position; for example, the third
            /// entry in Series is numbered 3. The button is tagged with the series, and the handler
            /// is stored on the series for RemoveSeriesFromMenu.
            /// </summary>
            void AddSeriesToMenu(BarSubItem menu, PanelSeries ps, ItemClickEventHandler handler)
            {
                var menuText = string.Format("{0} {1}", PanelsResources.CHART_PANEL_SERIES, Series.IndexOf(ps) + 1);
                var barMenu = new BarButtonItem(OwnerPanel.barManager1, menuText);
                barMenu.Tag = ps;
                menu.AddItem(barMenu);
                barMenu.ItemClick += handler;

                ps.RemoveMenuHandler = handler;
            }

            /// <summary>
            /// Removes the button tagged with ps from both the bar manager and the submenu links.
            /// It does nothing when either argument is null or no button matches.
            /// </summary>
            void RemoveSeriesFromMenu(BarSubItem menuRemove, PanelSeries ps)
            {
                if (menuRemove == null || ps == null)
                {
                    return;
                }
                menuRemove.ItemClick -= ps.RemoveMenuHandler;

                BarItem bi = null;
                BarItemLink bil = null;
                foreach (BarItemLink i in menuRemove.ItemLinks)
                {
                    PanelSeries p = i.Item.Tag as PanelSeries;
                    if (p != null && p == ps)
                    {
                        bi = i.Item;
                        bil = i;
                        break;
                    }
                }
                if (bi != null)
                {
                    OwnerPanel.barManager1.Items.Remove(bi);
                    menuRemove.RemoveLink(bil);
                }
            }

            /// <summary>
            /// Returns early until an AxisY is attached. Monitor is reentrant, so this handler
            /// still runs when AddChannel or DuplicateSeries, which already hold lockChart, add to
            /// the collection.
            /// </summary>
            private void _seriesCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (axisChartY == null)
                {
                    return;
                }
                System.Threading.Monitor.Enter(OwnerPanel.lockChart);
                try
                {
                BarSubItem menuRemove = GetRemoveChannelMenu();
                // ObservableCollection.Clear raises Reset without OldItems. Each non-constant-line
                // series attached to this axis is therefore removed from the view's list for its
                // type, together with its menu button.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    IList<SeriesBaseXY> seriesYAll = axisChartY.OwnerView.GetSeriesOfAxisY(axisChartY);
                    PanelAxisX ax = (PanelAxisX)axisChartY.OwnerView.XAxes[0].Tag;
                    foreach (SeriesBaseXY s in seriesYAll)
                    {
                        if (IsConstantLine(s))
                        {
                            continue;
                        }
                        switch (PanelSeries.GetSeriesType(s))
                        {
                            case PanelSeries.SeriesTypeEnum.SampleDataSeries:
                                axisChartY.OwnerView.SampleDataSeries.Remove((SampleDataSeries)s);
                                break;
                            case PanelSeries.SeriesTypeEnum.PointLineSeries:
                                axisChartY.OwnerView.PointLineSeries.Remove((PointLineSeries)s);
                                break;
                            default:
                                axisChartY.OwnerView.FreeformPointLineSeries.Remove((FreeformPointLineSeries)s);
                                break;
                        }
                        RemoveSeriesFromMenu(menuRemove, s.Tag as PanelSeries);
                    }
                }
                // Each new series gets the property forwarder and a chart series through
                // CreateSeries. When the submenu exists, it also gets a remove button.
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        var ps = (PanelSeries)item;
                        ps.SeriesPropChangedEvent += series_SeriesPropChangedEvent;
                        CreateSeries(ps);
                        if (menuRemove != null)
                        {
                            AddSeriesToMenu(menuRemove, ps, OwnerPanel.menuRemoveSeries_ItemClick);
                        }
                    }
                }
                // Each removed series loses its menu button, automation entry and forwarder before
                // its chart series leaves the view.
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        var ps = (PanelSeries)item;
                        RemoveSeriesFromMenu(menuRemove, ps);
                        Shared.AutomatedProperties.Remove(ps);
                        ps.SeriesPropChangedEvent -= series_SeriesPropChangedEvent;

                        switch (PanelSeries.GetSeriesType(ps.Series))
                        {
                            case PanelSeries.SeriesTypeEnum.SampleDataSeries:
                                axisChartY.OwnerView.SampleDataSeries.Remove((SampleDataSeries)ps.Series);
                                break;
                            case PanelSeries.SeriesTypeEnum.PointLineSeries:
                                axisChartY.OwnerView.PointLineSeries.Remove((PointLineSeries)ps.Series);
                                break;
                            default:
                                axisChartY.OwnerView.FreeformPointLineSeries.Remove((FreeformPointLineSeries)ps.Series);
                                break;
                        }
                    }
                }
                }
                finally
                {
                    System.Threading.Monitor.Exit(OwnerPanel.lockChart);
                }
            }

            /// <summary>
            /// Passes a series property change by name to the PanelAxisX tagged on the view's first
            /// X axis. It is ignored while no AxisY is attached.
            /// </summary>
            public void series_SeriesPropChangedEvent(object obj, System.ComponentModel.PropertyChangedEventArgs args)
            {
                if (axisChartY != null)
                {
                    PanelAxisX ax = (PanelAxisX)axisChartY.OwnerView.XAxes[0].Tag;
                    ax.RaisePropertyChanged(args.PropertyName);
                }
            }

            /// <summary>
            /// Creates a series for sChannel under lockChart and returns it. Add raises
            /// CollectionChanged at once, so the chart series and menu button exist before Channel,
            /// AutomationParent and LineColor are set. In design mode with CanUndo, an undo item
            /// records the series and its index.
            /// </summary>
            internal PanelSeries AddChannel(string sChannel, bool CanUndo)
            {
                System.Threading.Monitor.Enter(OwnerPanel.lockChart);
                PanelSeries ps = new PanelSeries();
                _seriesCollection.Add(ps);
                ps.Channel = sChannel;
                ps.AutomationParent = this;

                ps.LineColor = OwnerPanel.GetNextSeriesColor();

                ps.SeriesPropChangedEvent += series_SeriesPropChangedEvent;
                if (AppInfo.DesignMode)
                {
                    if (CanUndo)
                    {
                        IUndoItem undo = new UndoSeriesAddRemove(OwnerPanel, this, ps, _seriesCollection.IndexOf(ps), false);
                        OwnerPanel.MainFrame.UndoManager?.Add(undo);
                    }
                }
                System.Threading.Monitor.Exit(OwnerPanel.lockChart);

                return ps;
            }
            /// <summary>
            /// The list is copied first because the Reset raised by Clear carries no removed items.
            /// The automation entries are therefore removed here rather than in the handler.
            /// </summary>
            internal void ClearSeries()
            {
                var l = new List<PanelSeries>(_seriesCollection);
                _seriesCollection.Clear();
                foreach (var series in l)
                {
                    AutomatedProperties.Remove(series);
                }
            }

            /// <summary>
            /// Adds a clone of psOld to this axis under lockChart. The clone is bound to this
            /// panel, and its APID is cleared so it does not carry psOld's. Undo is recorded as in
            /// AddChannel.
            /// </summary>
            internal void DuplicateSeries(PanelSeries psOld, bool CanUndo)
            {
                System.Threading.Monitor.Enter(OwnerPanel.lockChart);
                PanelSeries ps = Clonable.Clone<PanelSeries>(psOld, null);
                ps.ConsolePanel = _cp;
                ps.APID = "";
                _seriesCollection.Add(ps);
                ps.AutomationParent = this;
                ps.SeriesPropChangedEvent += series_SeriesPropChangedEvent;
                if (Shared.AppInfo.DesignMode)
                {
                    if (CanUndo)
                    {
                        IUndoItem undo = new UndoSeriesAddRemove(OwnerPanel, this, ps, _seriesCollection.IndexOf(ps), false);
                        OwnerPanel.MainFrame.UndoManager?.Add(undo);
                    }
                }
                System.Threading.Monitor.Exit(OwnerPanel.lockChart);
            }
            #endregion

            #region Editor properties

            double _FitIncrement;
            double _FitPadding;
            ScaleTypeEx _ScaleType;

            #endregion

            #region Properties

            string _ID = "";
            RealtimeValue.LABEL_FIELD_TYPE _LabelField = RealtimeValue.LABEL_FIELD_TYPE.NONE;
            RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.UNIT_SYSTEM_NONE;
            int _MaxPoints = 100;
            internal ObservableCollection<PanelSeries> _seriesCollection = new ObservableCollection<PanelSeries>();
            /// <summary>
            /// The attached axis as an AxisY, or null when none is attached; setting it goes
            /// through Attach.
            /// </summary>
            internal AxisY axisChartY
            {
                get
                {
                    return _axisBase as AxisY;
                }
                set
                {
                    Attach(value);
                }
            }
            string _UserUnits = "";

            /// <summary>
            /// Null when the owning panel is not a ChartPanel.
            /// </summary>
            ChartPanel OwnerPanel
            {
                get
                {
                    return _cp as ChartPanel;
                }
            }
            #endregion
        }
    }
}
