/*
 * Builds and styles the cell voltage bar charts, one chart per circuit in equal-width columns of
 * tableLayoutChart, each bound to its own DataTable of cell rows that start at zero. SetupCharts
 * removes the previous charts and replaces the charts and chartData arrays. It then calls
 * RefreshChartProperties so the panel's colour and font fields apply to the new controls.
 * RefreshChartProperties can also run on its own to restyle charts that already exist.
 */
using System.Data;
using System.Windows.Forms;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    // The cell voltage bar charts: one per circuit pack, one bar per cell (vCellPack<n>CAN[cell]).
    public partial class CellVoltagePanel
    {
        /// <summary>(Re)builds one chart per circuit with numCellsInPack bars, side by side in tableLayoutChart.</summary>
        private void SetupCharts()
        {
            CleanupCharts();
            this.tableLayoutChart.Controls.Clear();
            this.tableLayoutChart.ColumnStyles.Clear();
            // Keeps at least one column when numCharts is 0; the loop then adds no charts and both
            // arrays are empty.
            this.tableLayoutChart.ColumnCount = System.Math.Max(1, this.numCharts);
            this.charts = new DevExpress.XtraCharts.ChartControl[this.numCharts];
            this.chartData = new DataTable[this.numCharts];
            string[] names = BcTS.GetCircuitNames();
            for (int i = 0; i < this.numCharts; i++)
            {
                // Each column gets an equal share of the width, for example 25 percent each with 4
                // charts.
                this.tableLayoutChart.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / this.numCharts));
                // An existing RealtimeValue is kept across rebuilds; only a missing one is
                // created, for cell 1 of pack i + 1, e.g. vCellPack3CAN[1] for i = 2. rtvCells and
                // numCellsInPack must have at least numCharts entries.
                if (null == this.rtvCells[i])
                    this.rtvCells[i] = RealtimeValue.Create("vCellPack" + (i + 1).ToString() + "CAN[1]", -1);

                DataTable table = new DataTable();
                table.Columns.Add("Cell", typeof(string));
                table.Columns.Add("Value", typeof(double));
                // One row per cell, labelled from 1, so a pack of 12 cells gives rows "1" to "12",
                // all at 0 until the table is updated.
                for (int cell = 0; cell < this.numCellsInPack[i]; cell++)
                    table.Rows.Add((cell + 1).ToString(), 0d);
                this.chartData[i] = table;

                DevExpress.XtraCharts.ChartControl chart = new DevExpress.XtraCharts.ChartControl { Dock = DockStyle.Fill };
                DevExpress.XtraCharts.Series series = new DevExpress.XtraCharts.Series(Resource1.CELL_VOLTAGE, DevExpress.XtraCharts.ViewType.Bar);
                series.DataSource = table;
                series.ArgumentDataMember = "Cell";
                series.ValueDataMembers.AddRange(new string[] { "Value" });
                chart.Series.Add(series);
                // Falls back to the 1-based circuit number when GetCircuitNames returns fewer
                // names than there are charts.
                chart.Titles.Add(new DevExpress.XtraCharts.ChartTitle { Text = i < names.Length ? names[i] : (i + 1).ToString() });
                ((DevExpress.XtraCharts.XYDiagram)chart.Diagram).AxisY.Title.Text = Resource1.CELL_CHART_YTITLE;
                ((DevExpress.XtraCharts.XYDiagram)chart.Diagram).AxisY.Title.Visible = true;
                chart.CustomDrawAxisLabel += OnChart_CustomDrawAxisLabel;
                this.charts[i] = chart;
                this.tableLayoutChart.Controls.Add(chart, i, 0);
                SetChartYAxisRange(i);
            }
            RefreshChartProperties();
        }

        /// <summary>Applies the panel's colour and font properties to every chart.</summary>
        private void RefreshChartProperties()
        {
            // Returns when SetupCharts has not built the array yet and skips empty slots, so it is
            // harmless to call at any time.
            if (null == this.charts) return;
            foreach (DevExpress.XtraCharts.ChartControl chart in this.charts)
            {
                if (null == chart) continue;
                chart.BackColor = this._ChartBackColor;
                foreach (DevExpress.XtraCharts.ChartTitle title in chart.Titles)
                {
                    title.TextColor = this._ChartTitleColor;
                    title.Font = this._ChartTitleFont;
                }
                DevExpress.XtraCharts.XYDiagram diagram = (DevExpress.XtraCharts.XYDiagram)chart.Diagram;
                diagram.AxisY.Title.TextColor = this._ChartYTitleColor;
                diagram.AxisY.Title.Font = this._ChartYTitleFont;
                diagram.AxisX.Label.Font = diagram.AxisY.Label.Font = this._ChartAxisLabelFont;
                foreach (DevExpress.XtraCharts.Series series in chart.Series)
                    series.View.Color = this._ChartBarColor;
                chart.Invalidate();
            }
        }
    }
}
