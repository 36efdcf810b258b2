// Stand-in for DevExpress WinForms (XtraGrid namespaces that the suite names in using directives only), written from the suite's callers.
namespace DevExpress.XtraGrid.Design { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Drawing { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Layout { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Popup { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Registrator { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Repository { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Scrolling { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Views.Base.ViewInfo { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Views.Layout.ViewInfo
{
    /// <summary>Hit information of a layout view (its records are grid rows here).</summary>
    public class LayoutViewHitInfo : DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo { }
}
namespace DevExpress.XtraGrid.Views.Grid.Drawing
{
    /// <summary>The images a grid draws in its row indicator.</summary>
    public static class GridPainter
    {
        public static DevExpress.Utils.ImageCollection Indicator { get; } = Arrow();
        // 0 is the focused row's arrow
        static DevExpress.Utils.ImageCollection Arrow()
        {
            var b = new System.Drawing.Bitmap(16, 16);
            using (var g = System.Drawing.Graphics.FromImage(b)) g.FillPolygon(System.Drawing.Brushes.Black, new[] { new System.Drawing.Point(5, 4), new System.Drawing.Point(11, 8), new System.Drawing.Point(5, 12) });
            var c = new DevExpress.Utils.ImageCollection { ImageSize = b.Size };
            c.AddImage(b);
            return c;
        }
    }
}
