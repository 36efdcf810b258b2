/*
 * Keeps the ordered connector items of a layout and draws, hit-tests, reorders and saves them,
 * repainting the owning Control unless SuspendLayout calls are outstanding. Connectors are made of
 * CDPoint objects. Their child points can be joined to the master points of a CDWindowHandles set,
 * which follows a panel's bounds and drags joined points along. Joins are saved as point IDs:
 * GetNewID hands them out, each handle set writes the IDs joined to it, and after loading,
 * CreateConnections finds them again with FindPoint. A DragHandler applies mouse deltas to the
 * items being moved or resized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Console
{
    using Console.Shared;

    /// <summary>
    /// The connectors of a layout: lines, corners, curves and images drawn between the panels, in
    /// layout coordinates. Points that carry an ID can be joined to the handles of a panel
    /// (CDWindowHandles); such a point then follows the panel when it moves. The items are drawn
    /// in list order, so the last item is on top.
    /// </summary>
    public class ConnectorDraw
    {
        /// <summary>
        /// Half the side of a handle square in pixels: handles are drawn 8 by 8 and hit within
        /// HandleSize+1.
        /// </summary>
        public const int HandleSize = 4;

        private readonly List<CDItem> _Items = new List<CDItem>();
        /// <summary>
        /// The next ID GetNewID hands out; it starts at 1 because 0 means no ID.
        /// </summary>
        private int _NextID = 1;
        /// <summary>
        /// Count of outstanding SuspendLayout calls; Invalidate does nothing while it is above 0.
        /// </summary>
        private int _Suspend = 0;

        /// <summary>The control the connectors are drawn on (the layout).</summary>
        public Control Control { get; set; }

        public List<CDItem> Items { get { return _Items; } }
        public int ItemCount { get { return _Items.Count; } }
        public int Count { get { return _Items.Count; } }

        public int GetNewID()
        {
            return _NextID++;
        }

        private void SeeID(int id)
        {
            // Keeps _NextID above every ID that is loaded, so GetNewID never repeats one; loading
            // IDs 3 and 7 leaves _NextID at 8.
            if (id >= _NextID) _NextID = id + 1;
        }

        public void AddItem(CDItem item)
        {
            // A null item or one already in the list is ignored, so an item is never drawn twice.
            if (item == null || _Items.Contains(item)) return;
            item.Owner = this;
            var points = item as IEnumerable<CDPoint>;
            if (points != null)
                foreach (var p in points)
                    if (p != null) SeeID(p.ID);
            _Items.Add(item);
            Invalidate();
        }

        public void RemoveItem(CDItem item)
        {
            if (_Items.Remove(item)) Invalidate();
        }

        public void Clear()
        {
            _Items.Clear();
            Invalidate();
        }

        /// <summary>Moves an item in the drawing order (int.MaxValue: to the top, int.MinValue: to the bottom); returns its former index.</summary>
        public int MoveItem(CDItem item, int Index)
        {
            int old = _Items.IndexOf(item);
            if (old < 0) return old;
            _Items.RemoveAt(old);
            // Index refers to the list after removal and is clamped to 0..Count. With 5 items,
            // moving one to 9 leaves 4 others and inserts it at 4, the top; int.MinValue puts it
            // at 0, the bottom.
            int at = Index == int.MaxValue ? _Items.Count : Index == int.MinValue ? 0 : Math.Max(0, Math.Min(Index, _Items.Count));
            _Items.Insert(at, item);
            Invalidate();
            return old;
        }

        public void SuspendLayout() { _Suspend++; }

        public void ResumeLayout()
        {
            // Extra ResumeLayout calls never take the count below 0, and the repaint only happens
            // once the count is back at 0.
            if (_Suspend > 0) _Suspend--;
            Invalidate();
        }

        public void Invalidate()
        {
            if (_Suspend == 0 && Control != null) Control.Invalidate();
        }

        /// <summary>
        /// With a point (TestRect false) finds the topmost item under it, sets HitHandle when a
        /// handle of a selected item was hit, adds the item to Hits and returns true. With a
        /// rectangle adds every visible item lying wholly inside it.
        /// </summary>
        public bool HitTest(HitTestArgs args, IList Hits)
        {
            bool hit = false;
            // Runs from last to first, so the item drawn on top is tested first and wins.
            for (int i = _Items.Count - 1; i >= 0; i--)
            {
                var item = _Items[i];
                if (!item.IsVisible) continue;
                if (args.TestRect)
                {
                    // Rectangle selection never picks panel handle sets.
                    if (item is CDWindowHandles) continue;
                    // Corners are normalized, so a rectangle dragged in any direction is the same;
                    // (50,40) to (10,10) gives left 10, top 10, right 50, bottom 40.
                    var rc = Rectangle.FromLTRB(Math.Min(args.X, args.X2), Math.Min(args.Y, args.Y2), Math.Max(args.X, args.X2), Math.Max(args.Y, args.Y2));
                    // The whole bounds must lie inside; a lone point with zero-size bounds counts
                    // when it is inside.
                    if (rc.Contains(item.Bounds))
                    {
                        Hits?.Add(item);
                        hit = true;
                    }
                }
                else if (item.HitTest(args))
                {
                    Hits?.Add(item);
                    // A point test stops at the first hit, so at most one item is added.
                    return true;
                }
            }
            return hit;
        }

        public void Draw(DrawArgs args)
        {
            // Draws from a copy, so an item that changes the list while drawing does not break the
            // loop.
            foreach (var item in _Items.ToArray())
                if (item.IsVisible)
                    item.Draw(args);
        }

        /// <summary>Reads or writes the "Connector" children of node.</summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            if (Read)
            {
                // Reading replaces every item; a null node leaves the list empty.
                _Items.Clear();
                if (node == null) return;
                foreach (XmlNode n in node.SelectNodes("Connector"))
                {
                    var item = CDItem.FromNode(n);
                    if (item != null) AddItem(item);
                }
            }
            else
            {
                foreach (var item in _Items)
                    if (!(item is CDWindowHandles))
                        WriteItemNode(node, item);
            }
        }

        public static void WriteItemNode(XmlNode parent, CDItem item)
        {
            // The parent can be the XmlDocument itself, whose OwnerDocument is null.
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement e = doc.CreateElement("Connector");
            // The class name is what FromNode looks up as a nested type of ConnectorDraw.
            e.SetAttribute("Type", item.GetType().Name);
            item.ReadWrite(false, e);
            parent.AppendChild(e);
        }

        /// <summary>Finds the connector point with this ID.</summary>
        public CDPoint FindPoint(int ID)
        {
            // IDs of 0 and below mean no ID and are never searched.
            if (ID <= 0) return null;
            foreach (var item in _Items)
            {
                // Handle sets are skipped, so an ID only ever resolves to a connector point.
                if (item is CDWindowHandles) continue;
                var points = item as IEnumerable<CDPoint>;
                if (points == null) continue;
                foreach (var p in points)
                    if (p != null && p.ID == ID) return p;
            }
            return null;
        }

        #region Arguments
        public class DrawArgs
        {
            public Graphics Graphics;
        }

        public class HitTestArgs
        {
            public int X, Y, X2, Y2;
            public bool TestRect;
            /// <summary>The handle (point) hit, when a handle was hit.</summary>
            public CDPoint HitHandle;
        }

        public enum DragKind { Move, Resize }

        /// <summary>One drag of connectors: Move moves whole items, Resize one point.</summary>
        public class DragHandler
        {
            public DragKind Kind { get; private set; }
            public List<CDItem> Items { get; private set; }
            public Point Start;
            public Point Prev;
            public bool Moved { get; private set; }
            /// <summary>The panel handle the dragged point was joined to at the end of the drag.</summary>
            public CDMasterPoint AddedConnection;
            /// <summary>Connections a resize took apart (master, child).</summary>
            public List<KeyValuePair<CDMasterPoint, CDChildPoint>> RemovedConnections;
            private readonly HashSet<CDMasterPoint> _Refs;

            public DragHandler(DragKind Kind, int X, int Y, IEnumerable<CDItem> Items, HashSet<CDMasterPoint> Refs = null)
            {
                this.Kind = Kind;
                this.Items = Items.ToList();
                Start = Prev = new Point(X, Y);
                _Refs = Refs;
            }

            public void OnMouseMove(int X, int Y)
            {
                // Deltas are taken from the previous mouse position, so each call moves the items
                // by one step, not by the total since Start.
                int dx = X - Prev.X, dy = Y - Prev.Y;
                if (dx == 0 && dy == 0) return;
                // On the first real movement of a resize, joined child points leave their handles
                // and each pair is kept in RemovedConnections.
                if (!Moved && Kind == DragKind.Resize)
                {
                    // a point pulled away from a panel handle leaves it
                    foreach (var child in Items.OfType<CDChildPoint>())
                        if (child.Master != null)
                        {
                            if (RemovedConnections == null) RemovedConnections = new List<KeyValuePair<CDMasterPoint, CDChildPoint>>();
                            RemovedConnections.Add(new KeyValuePair<CDMasterPoint, CDChildPoint>(child.Master, child));
                            child.Master.RemoveConnection(child);
                        }
                }
                // Set only after that check, so points are detached once per drag.
                Moved = true;
                foreach (var item in Items)
                    item.Move(this, dx, dy);
                Prev = new Point(X, Y);
                // One repaint through the owner of the first item covers all moved items.
                Items.FirstOrDefault()?.Owner?.Invalidate();
            }
        }
        #endregion

        #region Items
        /// <summary>Members an item offers beyond drawing: a group and visibility (used by $SHOWGROUP/$HIDEGROUP).</summary>
        public interface ICDItem2
        {
            string GroupID { get; set; }
            bool Visible { get; set; }
        }

        public abstract class CDItem : ICDItem2
        {
            [Browsable(false)]
            public ConnectorDraw Owner { get; internal set; }
            [Browsable(false)]
            public bool Selected { get; set; }
            [Category("Behavior")]
            public string GroupID { get; set; } = "";
            [Category("Behavior")]
            public bool Visible { get; set; } = true;
            [Category("Appearance")]
            public Color Color { get; set; } = Color.Black;
            [Category("Appearance")]
            public int LineWidth { get; set; } = 2;

            [Browsable(false)]
            public virtual bool IsVisible { get { return Visible || AppInfo.DesignMode; } }

            [Browsable(false)]
            public abstract Rectangle Bounds { get; }

            public virtual void Init() { }

            public abstract void Draw(DrawArgs args);

            /// <summary>True when (X,Y) lies on the item; a handle of a selected item sets HitHandle.</summary>
            public abstract bool HitTest(HitTestArgs args);

            /// <summary>Moves the item (or, in a resize, the dragged point) by dx, dy.</summary>
            public abstract void Move(DragHandler drag, int dx, int dy);

            public virtual void ReadWrite(bool Read, XmlNode node)
            {
                if (Read)
                {
                    GroupID = Xml.ReadChildElement(node, "GroupID", "");
                    Visible = Xml.ReadChildElement(node, "Visible", true);
                    Color = Xml.ReadChildElement(node, "Color", Color.Black);
                    LineWidth = Xml.ReadChildElement(node, "LineWidth", 2);
                }
                else
                {
                    Xml.WriteChildElement(node, "GroupID", GroupID);
                    Xml.WriteChildElement(node, "Visible", Visible);
                    Xml.WriteChildElement(node, "Color", Color);
                    Xml.WriteChildElement(node, "LineWidth", LineWidth);
                }
            }

            public static CDItem FromNode(XmlNode node)
            {
                string type = (node as XmlElement)?.GetAttribute("Type");
                // GetNestedType with only a name finds public nested types.
                Type t = string.IsNullOrEmpty(type) ? null : typeof(ConnectorDraw).GetNestedType(type);
                // Unknown names, non-items, abstract bases and handle sets give null, which
                // ReadWrite skips.
                if (t == null || !typeof(CDItem).IsAssignableFrom(t) || t.IsAbstract || t == typeof(CDWindowHandles)) return null;
                // The type needs a public parameterless constructor.
                var item = (CDItem)Activator.CreateInstance(t);
                item.ReadWrite(true, node);
                return item;
            }

            protected Pen MakePen()
            {
                // A hidden item (drawn only in the designer) is faded to alpha 96; the width is at
                // least 1.
                return new Pen(Visible ? Color : Color.FromArgb(96, Color), Math.Max(1, LineWidth));
            }

            protected static bool Near(HitTestArgs a, Point p, int tol = HandleSize + 1)
            {
                // The tolerance is a square, not a circle: with the default of 5, (10,10) is near
                // (15,5) but not near (16,10).
                return Math.Abs(a.X - p.X) <= tol && Math.Abs(a.Y - p.Y) <= tol;
            }

            /// <summary>Distance of (x,y) from the segment a-b.</summary>
            protected static double SegmentDistance(int x, int y, Point a, Point b)
            {
                double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
                // t projects (x,y) onto a-b and is clamped to 0..1 so the nearest point stays on
                // the segment; a zero-length segment measures from a. For a=(0,0) and b=(10,0),
                // point (5,3) gives t 0.5 and distance 3, and point (15,4) clamps to t 1 and gives
                // about 6.4.
                double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - a.X) * dx + (y - a.Y) * dy) / len));
                double px = a.X + t * dx - x, py = a.Y + t * dy - y;
                return Math.Sqrt(px * px + py * py);
            }

            protected void DrawHandles(Graphics g, IEnumerable<CDPoint> points)
            {
                if (!Selected) return;
                foreach (var p in points)
                {
                    var rc = new Rectangle(p.X - HandleSize, p.Y - HandleSize, HandleSize * 2, HandleSize * 2);
                    // A child point joined to a handle is filled green, every other point white.
                    g.FillRectangle(p is CDChildPoint c && c.Master != null ? Brushes.LimeGreen : Brushes.White, rc);
                    g.DrawRectangle(Pens.Black, rc);
                }
            }

            public override string ToString()
            {
                var dn = (DisplayNameAttribute)Attribute.GetCustomAttribute(GetType(), typeof(DisplayNameAttribute));
                return dn != null ? dn.DisplayName : GetType().Name;
            }
        }

        /// <summary>
        /// A point of a connector (or of a panel's handles). A point is an item of its own when
        /// it is dragged alone (resize).
        /// </summary>
        public class CDPoint : CDItem
        {
            public int X, Y;
            /// <summary>Non-zero for a point that can be joined to a panel handle.</summary>
            [Browsable(false)]
            public int ID { get; set; }
            /// <summary>The connector the point belongs to.</summary>
            [Browsable(false)]
            public CDItem Item { get; internal set; }

            [Browsable(false)]
            public Point Point { get { return new Point(X, Y); } }

            /// <summary>
            /// Zero-size bounds, so rectangle selection picks the point only when it lies inside.
            /// </summary>
            public override Rectangle Bounds { get { return new Rectangle(X, Y, 0, 0); } }

            public virtual void MoveBy(int dx, int dy)
            {
                X += dx;
                Y += dy;
            }

            public override void Draw(DrawArgs args) { }

            public override bool HitTest(HitTestArgs args)
            {
                // Any point within HandleSize+1 on both axes is hit and is reported as the handle.
                if (!Near(args, Point)) return false;
                args.HitHandle = this;
                return true;
            }

            public override void Move(DragHandler drag, int dx, int dy)
            {
                MoveBy(dx, dy);
                // The owning item recomputes its derived points, such as an S-curve's middle
                // handle.
                Item?.Init();
            }

            internal void ReadWrite(bool Read, XmlNode node, string name)
            {
                if (Read)
                {
                    XmlNode n = node.SelectSingleNode(name);
                    // A missing element leaves X, Y and ID unchanged.
                    if (n == null) return;
                    X = Xml.ReadChildElement(n, "X", X);
                    Y = Xml.ReadChildElement(n, "Y", Y);
                    // Without an ID element the point gets 0, and its joins are not saved.
                    ID = Xml.ReadChildElement(n, "ID", 0);
                }
                else
                {
                    XmlElement e = node.OwnerDocument.CreateElement(name);
                    Xml.WriteChildElement(e, "X", X);
                    Xml.WriteChildElement(e, "Y", Y);
                    // An ID is written only when it is not 0.
                    if (ID != 0) Xml.WriteChildElement(e, "ID", ID);
                    node.AppendChild(e);
                }
            }
        }

        /// <summary>A connector end point that can be joined to a panel handle.</summary>
        public class CDChildPoint : CDPoint
        {
            [Browsable(false)]
            public CDMasterPoint Master { get; internal set; }
        }

        /// <summary>A handle of a panel; joined points move with it.</summary>
        public class CDMasterPoint : CDPoint
        {
            private readonly List<CDChildPoint> _Connections = new List<CDChildPoint>();
            /// <summary>
            /// IDs read from the layout that wait for CreateConnections to turn them into joins.
            /// </summary>
            internal List<int> _ChildIDs = new List<int>();

            /// <summary>
            /// Returns a copy, so callers can join or remove points while iterating.
            /// </summary>
            public IEnumerable<CDChildPoint> Connections { get { return _Connections.ToArray(); } }

            /// <summary>Joins a point (or the first point of an item) to this handle; Snap moves it onto the handle.</summary>
            public void AddConnection(ConnectorDraw cd, object Child, bool Snap)
            {
                // Child can be a point or an item; for an item the first CDChildPoint is used,
                // e.g. p1 of a CDLine.
                var child = Child as CDChildPoint ?? (Child as IEnumerable<CDPoint>)?.OfType<CDChildPoint>().FirstOrDefault();
                if (child == null) return;
                // A point has at most one master, so it is first taken off any other handle.
                if (child.Master != null && child.Master != this) child.Master.RemoveConnection(child);
                if (!_Connections.Contains(child)) _Connections.Add(child);
                child.Master = this;
                // A joined point needs an ID to be saved, since CDWindowHandles.ReadWrite writes
                // only IDs that are not 0.
                if (child.ID == 0 && cd != null) child.ID = cd.GetNewID();
                if (Snap)
                {
                    child.X = X;
                    child.Y = Y;
                    child.Item?.Init();
                }
                cd?.Invalidate();
            }

            public void RemoveConnection(object Child)
            {
                // For an item, the first of its child points joined to this handle is removed.
                var child = Child as CDChildPoint ?? (Child as IEnumerable<CDPoint>)?.OfType<CDChildPoint>().FirstOrDefault(c => c.Master == this);
                if (child == null) return;
                _Connections.Remove(child);
                // Master is cleared only when it is this handle, so a point already joined
                // elsewhere keeps its new master.
                if (child.Master == this) child.Master = null;
            }

            /// <summary>Moves the handle to a new place; the joined points follow.</summary>
            public void MoveTo(int x, int y)
            {
                int dx = x - X, dy = y - Y;
                X = x;
                Y = y;
                // A handle that did not move leaves its joined points alone.
                if (dx == 0 && dy == 0) return;
                foreach (var c in _Connections)
                {
                    // Joined points are put on the handle, not shifted by the delta, so a point
                    // that sat off the handle moves onto it: a handle moving to (120,40) places
                    // every joined point at (120,40).
                    c.X = x;
                    c.Y = y;
                    c.Item?.Init();
                }
            }
        }

        /// <summary>A handle that is dragged only across (Horizontal) or only up and down.</summary>
        public class CDHVDragPoint : CDPoint
        {
            public bool Horizontal;

            /// <summary>
            /// An S-curve's middle handle goes through MoveMiddle, which uses one axis and puts the
            /// handle back on the middle line; any other point drops the delta of the locked axis.
            /// </summary>
            public override void Move(DragHandler drag, int dx, int dy)
            {
                var curve = Item as CDSCurve;
                if (curve != null) curve.MoveMiddle(dx, dy);
                else MoveBy(Horizontal ? dx : 0, Horizontal ? 0 : dy);
            }
        }

        /// <summary>Base of the connectors made of points.</summary>
        public abstract class CDPointsItem : CDItem, IEnumerable<CDPoint>
        {
            protected abstract IEnumerable<CDPoint> GetPoints();

            public IEnumerator<CDPoint> GetEnumerator() { return GetPoints().GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

            protected void Adopt()
            {
                // Each point learns its item, so Move and AddConnection can call the item's Init.
                foreach (var p in GetPoints()) p.Item = this;
            }

            public override Rectangle Bounds
            {
                get
                {
                    // The bounds span the points whatever their order: (40,10) and (5,30) give
                    // left 5, top 10, right 40, bottom 30.
                    var pts = GetPoints().ToArray();
                    int l = pts.Min(p => p.X), t = pts.Min(p => p.Y);
                    return Rectangle.FromLTRB(l, t, pts.Max(p => p.X), pts.Max(p => p.Y));
                }
            }

            public override bool HitTest(HitTestArgs args)
            {
                // A selected item's handles are tested before its line, so grabbing a handle
                // resizes instead of moving.
                if (Selected)
                    foreach (var p in GetPoints())
                        if (Near(args, p.Point))
                        {
                            args.HitHandle = p;
                            return true;
                        }
                var path = Outline();
                for (int i = 1; i < path.Length; i++)
                    if (SegmentDistance(args.X, args.Y, path[i - 1], path[i]) <= Math.Max(3, LineWidth))
                    {
                        // A hit on the line clears HitHandle, which marks a drag of the whole
                        // item.
                        args.HitHandle = null;
                        return true;
                    }
                return false;
            }

            /// <summary>The drawn line as a polyline (for the hit test).</summary>
            protected abstract Point[] Outline();

            /// <summary>
            /// Points joined to a panel handle stay put while the rest move, then Init recomputes
            /// derived points.
            /// </summary>
            public override void Move(DragHandler drag, int dx, int dy)
            {
                // a point joined to a panel handle stays with the panel
                foreach (var p in GetPoints())
                    if (!(p is CDChildPoint c && c.Master != null))
                        p.MoveBy(dx, dy);
                Init();
            }

            public override void Draw(DrawArgs args)
            {
                var pts = Outline();
                // DrawLines needs at least two points.
                if (pts.Length > 1)
                    using (var pen = MakePen())
                        args.Graphics.DrawLines(pen, pts);
                DrawHandles(args.Graphics, GetPoints());
            }
        }

        [DisplayName("Line")]
        public class CDLine : CDPointsItem
        {
            /// <summary>
            /// Both ends are child points, so either end can be joined to a panel handle.
            /// </summary>
            public CDChildPoint p1 = new CDChildPoint(), p2 = new CDChildPoint();

            public CDLine() { Adopt(); }

            [Category("Layout")] public int X1 { get { return p1.X; } set { p1.X = value; } }
            [Category("Layout")] public int Y1 { get { return p1.Y; } set { p1.Y = value; } }
            [Category("Layout")] public int X2 { get { return p2.X; } set { p2.X = value; } }
            [Category("Layout")] public int Y2 { get { return p2.Y; } set { p2.Y = value; } }

            /// <summary>"width,height" of the arrow head at the end ("0,0": none).</summary>
            [Category("Appearance"), Console.ArrowSizeValidation]
            public string ArrowSize { get; set; } = "0,0";

            protected override IEnumerable<CDPoint> GetPoints() { return new CDPoint[] { p1, p2 }; }
            protected override Point[] Outline() { return new[] { p1.Point, p2.Point }; }

            public override void Draw(DrawArgs args)
            {
                base.Draw(args);
                string[] parts = (ArrowSize ?? "").Split(',');
                int w, h;
                // ArrowSize must be two positive integers such as "6,4"; anything else draws a
                // plain line.
                if (parts.Length == 2 && int.TryParse(parts[0].Trim(), out w) && int.TryParse(parts[1].Trim(), out h) && w > 0 && h > 0)
                    using (var pen = MakePen())
                    {
                        // The line is drawn a second time with the arrow cap at the p2 end, over
                        // the line from base.Draw.
                        pen.CustomEndCap = new AdjustableArrowCap(w, h);
                        args.Graphics.DrawLine(pen, p1.Point, p2.Point);
                    }
            }

            public override void ReadWrite(bool Read, XmlNode node)
            {
                base.ReadWrite(Read, node);
                p1.ReadWrite(Read, node, "P1");
                p2.ReadWrite(Read, node, "P2");
                if (Read) ArrowSize = Xml.ReadChildElement(node, "ArrowSize", "0,0");
                else Xml.WriteChildElement(node, "ArrowSize", ArrowSize);
            }
        }

        /// <summary>Two lines at a right angle with a rounded corner (horizontal first, or vertical first).</summary>
        [DisplayName("Corner")]
        public class CDCorner : CDPointsItem
        {
            public CDChildPoint p1 = new CDChildPoint(), p2 = new CDChildPoint();

            public CDCorner() : this(true) { }
            public CDCorner(bool HorizontalFirst) { this.HorizontalFirst = HorizontalFirst; Adopt(); }

            [Category("Layout")] public bool HorizontalFirst { get; set; }
            [Category("Layout")] public int Radius { get; set; }
            [Category("Layout")] public int X1 { get { return p1.X; } set { p1.X = value; } }
            [Category("Layout")] public int Y1 { get { return p1.Y; } set { p1.Y = value; } }
            [Category("Layout")] public int X2 { get { return p2.X; } set { p2.X = value; } }
            [Category("Layout")] public int Y2 { get { return p2.Y; } set { p2.Y = value; } }

            protected override IEnumerable<CDPoint> GetPoints() { return new CDPoint[] { p1, p2 }; }

            protected override Point[] Outline()
            {
                // The corner takes p2.X and p1.Y when horizontal comes first: p1 (0,0) and p2
                // (40,30) give (40,0), otherwise (0,30).
                var corner = HorizontalFirst ? new Point(p2.X, p1.Y) : new Point(p1.X, p2.Y);
                return new[] { p1.Point, corner, p2.Point };
            }

            public override void Draw(DrawArgs args)
            {
                var o = Outline();
                // The radius is clamped to the shorter leg and to 0, so in that example Radius 50
                // draws with 30.
                int r = Math.Max(0, Math.Min(Radius, Math.Min(Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y))));
                using (var pen = MakePen())
                using (var path = new GraphicsPath())
                {
                    if (r > 0)
                    {
                        // The curve leaves each leg r before the corner; with r 30 that is
                        // a=(10,0) and b=(40,30), and a Bezier with both control points on the
                        // corner rounds it. The hit test still follows the sharp outline.
                        var a = Toward(o[1], o[0], r);
                        var b = Toward(o[1], o[2], r);
                        path.AddLine(o[0], a);
                        path.AddBezier(a, o[1], o[1], b);
                        path.AddLine(b, o[2]);
                    }
                    else
                        path.AddLines(o);
                    args.Graphics.DrawPath(pen, path);
                }
                DrawHandles(args.Graphics, GetPoints());
            }

            private static Point Toward(Point from, Point to, int d)
            {
                // Math.Sign steps along the axis toward `to`; a coordinate equal on both points
                // stays.
                return new Point(from.X + Math.Sign(to.X - from.X) * d, from.Y + Math.Sign(to.Y - from.Y) * d);
            }

            public override void ReadWrite(bool Read, XmlNode node)
            {
                base.ReadWrite(Read, node);
                p1.ReadWrite(Read, node, "P1");
                p2.ReadWrite(Read, node, "P2");
                if (Read)
                {
                    Radius = Xml.ReadChildElement(node, "Radius", 0);
                    HorizontalFirst = Xml.ReadChildElement(node, "HorizontalFirst", true);
                }
                else
                {
                    Xml.WriteChildElement(node, "Radius", Radius);
                    Xml.WriteChildElement(node, "HorizontalFirst", HorizontalFirst);
                }
            }
        }

        /// <summary>An S curve: from p1 to p2 through a middle line (vertical for CDVSCurve, horizontal for CDHSCurve).</summary>
        public abstract class CDSCurve : CDPointsItem
        {
            public CDChildPoint p1 = new CDChildPoint(), p2 = new CDChildPoint();
            /// <summary>
            /// The middle handle is never saved; Init rebuilds it from Middle and the end points.
            /// </summary>
            protected readonly CDHVDragPoint _Mid = new CDHVDragPoint();

            /// <summary>
            /// Adopt sets Item on p1, _Mid and p2 through GetPoints.
            /// </summary>
            protected CDSCurve(bool Horizontal) { _Mid.Horizontal = Horizontal; Adopt(); _Mid.Item = this; }

            [Category("Layout")] public int Radius { get; set; }
            /// <summary>X of the vertical middle line (VS) or Y of the horizontal one (HS).</summary>
            [Category("Layout")] public int Middle { get; set; }

            /// <summary>
            /// A vertical middle line (CDVSCurve) is dragged sideways, so Vertical reads
            /// _Mid.Horizontal.
            /// </summary>
            protected bool Vertical { get { return _Mid.Horizontal; } }

            public override void Init()
            {
                // The handle sits on the middle line halfway between the ends: p1 (0,0), p2
                // (100,60) and Middle 50 put it at (50,30).
                if (Vertical) { _Mid.X = Middle; _Mid.Y = (p1.Y + p2.Y) / 2; }
                else { _Mid.Y = Middle; _Mid.X = (p1.X + p2.X) / 2; }
            }

            protected override IEnumerable<CDPoint> GetPoints() { return new CDPoint[] { p1, _Mid, p2 }; }

            protected override Point[] Outline()
            {
                // In that example the vertical outline is (0,0), (50,0), (50,60), (100,60).
                return Vertical
                    ? new[] { p1.Point, new Point(Middle, p1.Y), new Point(Middle, p2.Y), p2.Point }
                    : new[] { p1.Point, new Point(p1.X, Middle), new Point(p2.X, Middle), p2.Point };
            }

            public override void Move(DragHandler drag, int dx, int dy)
            {
                // Moving the whole curve shifts Middle along its axis; base.Move then moves the
                // points and Init puts the handle back on the line.
                Middle += Vertical ? dx : dy;
                base.Move(drag, dx, dy);
            }

            internal void MoveMiddle(int dx, int dy)
            {
                Middle += Vertical ? dx : dy;
                Init();
            }

            public override void ReadWrite(bool Read, XmlNode node)
            {
                base.ReadWrite(Read, node);
                p1.ReadWrite(Read, node, "P1");
                p2.ReadWrite(Read, node, "P2");
                if (Read)
                {
                    Radius = Xml.ReadChildElement(node, "Radius", 0);
                    Middle = Xml.ReadChildElement(node, "Middle", 0);
                    // After reading, the middle handle is placed from the loaded values.
                    Init();
                }
                else
                {
                    Xml.WriteChildElement(node, "Radius", Radius);
                    Xml.WriteChildElement(node, "Middle", Middle);
                }
            }
        }

        [DisplayName("Vertical S-Curve")]
        public class CDVSCurve : CDSCurve
        {
            public CDVSCurve() : base(true) { }
        }

        [DisplayName("Horizontal S-Curve")]
        public class CDHSCurve : CDSCurve
        {
            public CDHSCurve() : base(false) { }
        }

        /// <summary>An image placed on the layout between two corner points.</summary>
        [DisplayName("Image")]
        public class CDImage : CDPointsItem
        {
            /// <summary>
            /// Plain CDPoints, so an image's corners can never be joined to a panel handle.
            /// </summary>
            public CDPoint p1 = new CDPoint(), p2 = new CDPoint();
            private string _ImagePath = "";
            private Image _Image;

            public CDImage() { Adopt(); }

            /// <summary>
            /// An overload, not the Init override: it only sets the two corners.
            /// </summary>
            public void Init(int x1, int y1, int x2, int y2)
            {
                p1.X = x1; p1.Y = y1; p2.X = x2; p2.Y = y2;
            }

            [Category("Appearance"), Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public string ImagePath
            {
                get { return _ImagePath; }
                set
                {
                    _ImagePath = value ?? "";
                    string err;
                    // The path is expanded with INI.ExpandMacros and the image loaded every time
                    // the path is set.
                    _Image = string.IsNullOrEmpty(_ImagePath) ? null : ImageHelper.FromFile(INI.ExpandMacros(_ImagePath), out err);
                    Owner?.Invalidate();
                }
            }

            protected override IEnumerable<CDPoint> GetPoints() { return new[] { p1, p2 }; }

            protected override Point[] Outline()
            {
                var r = Bounds;
                // A closed rectangle of five points, so all four sides can be hit.
                return new[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom), new Point(r.Left, r.Top) };
            }

            public override bool HitTest(HitTestArgs args)
            {
                if (base.HitTest(args)) return true;
                // A click anywhere inside the bounds counts, not just on the border.
                return Bounds.Contains(args.X, args.Y);
            }

            public override void Draw(DrawArgs args)
            {
                var r = Bounds;
                if (_Image != null)
                    args.Graphics.DrawImage(_Image, r);
                else if (Selected || AppInfo.DesignMode)
                    using (var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
                        args.Graphics.DrawRectangle(pen, r);
                DrawHandles(args.Graphics, GetPoints());
            }

            public override void ReadWrite(bool Read, XmlNode node)
            {
                base.ReadWrite(Read, node);
                p1.ReadWrite(Read, node, "P1");
                p2.ReadWrite(Read, node, "P2");
                if (Read) ImagePath = Xml.ReadChildElement(node, "ImagePath", "");
                else Xml.WriteChildElement(node, "ImagePath", ImagePath);
            }
        }

        /// <summary>
        /// The handles of a panel (the middles of its four sides and its center) to which
        /// connector points are joined. They follow the panel (Control) as it moves.
        /// </summary>
        public class CDWindowHandles : CDItem, IEnumerable<CDPoint>
        {
            private readonly CDMasterPoint[] _Points = { new CDMasterPoint(), new CDMasterPoint(), new CDMasterPoint(), new CDMasterPoint(), new CDMasterPoint() };
            /// <summary>
            /// XML element names of the handles, in the same order as _Points: left middle, top
            /// middle, right middle, bottom middle, center.
            /// </summary>
            private static readonly string[] _Names = { "Left", "Top", "Right", "Bottom", "Center" };
            private Control _Control;

            public CDWindowHandles()
            {
                foreach (var p in _Points) p.Item = this;
            }

            public Control Control
            {
                get { return _Control; }
                set
                {
                    // The old panel's events are unhooked before the new one's are hooked, so the
                    // handles stop following a former panel.
                    if (_Control != null) { _Control.LocationChanged -= OnBoundsChanged; _Control.SizeChanged -= OnBoundsChanged; }
                    _Control = value;
                    if (_Control != null) { _Control.LocationChanged += OnBoundsChanged; _Control.SizeChanged += OnBoundsChanged; }
                    Update();
                }
            }

            /// <summary>
            /// Pending IDs count too, so a set loaded but not yet joined still reports connections.
            /// </summary>
            public bool HasConnections { get { return _Points.Any(p => p.Connections.Any() || p._ChildIDs.Count > 0); } }

            /// <summary>
            /// Shown only in the designer, whatever Visible says.
            /// </summary>
            public override bool IsVisible { get { return AppInfo.DesignMode; } }

            private void OnBoundsChanged(object sender, EventArgs e)
            {
                Update();
                Owner?.Invalidate();
            }

            /// <summary>Puts the handles on the panel's bounds (layout coordinates).</summary>
            public void Update()
            {
                if (_Control == null) return;
                Rectangle r = _Control.Bounds;
                var parent = _Control.Parent as ScrollableControl;
                // Bounds are relative to the parent's client area; the DisplayRectangle origin is
                // negative when scrolled, so the offset turns them into layout coordinates. A
                // panel at Left 10 in a parent scrolled 100 to the right ends at 110.
                if (parent != null) r.Offset(-parent.DisplayRectangle.X, -parent.DisplayRectangle.Y);
                // Middles use integer division, so a width of 51 puts the top handle 25 pixels
                // from the left.
                _Points[0].MoveTo(r.Left, r.Top + r.Height / 2);
                _Points[1].MoveTo(r.Left + r.Width / 2, r.Top);
                _Points[2].MoveTo(r.Right, r.Top + r.Height / 2);
                _Points[3].MoveTo(r.Left + r.Width / 2, r.Bottom);
                _Points[4].MoveTo(r.Left + r.Width / 2, r.Top + r.Height / 2);
            }

            public IEnumerator<CDPoint> GetEnumerator() { return ((IEnumerable<CDPoint>)_Points).GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

            public override Rectangle Bounds { get { return _Control != null ? _Control.Bounds : Rectangle.Empty; } }

            public override bool HitTest(HitTestArgs args)
            {
                // Bounds are refreshed first, in case the panel moved without an event.
                Update();
                foreach (var p in _Points)
                    if (Near(args, p.Point, HandleSize * 2))
                    {
                        args.HitHandle = p;
                        return true;
                    }
                return false;
            }

            /// <summary>
            /// The deltas are ignored; the handles only follow the panel.
            /// </summary>
            public override void Move(DragHandler drag, int dx, int dy) { Update(); }

            public override void Draw(DrawArgs args)
            {
                Update();
                foreach (var p in _Points)
                {
                    var rc = new Rectangle(p.X - HandleSize, p.Y - HandleSize, HandleSize * 2, HandleSize * 2);
                    // A handle is filled green while points are joined to it, sky blue otherwise.
                    args.Graphics.FillEllipse(p.Connections.Any() ? Brushes.LimeGreen : Brushes.SkyBlue, rc);
                    args.Graphics.DrawEllipse(Pens.Black, rc);
                }
            }

            /// <summary>Reads or writes the connections: for each handle the IDs of the points joined to it.</summary>
            public override void ReadWrite(bool Read, XmlNode node)
            {
                // base.ReadWrite is not called, so only the joins are saved, not group, color or
                // width.
                for (int i = 0; i < _Points.Length; i++)
                {
                    if (Read)
                    {
                        _Points[i]._ChildIDs.Clear();
                        XmlNode n = node.SelectSingleNode(_Names[i]);
                        // A handle without an element gets no pending joins.
                        if (n == null) continue;
                        foreach (XmlNode id in n.SelectNodes("ID"))
                        {
                            int v;
                            // Texts that are not integers are skipped.
                            if (int.TryParse(id.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) _Points[i]._ChildIDs.Add(v);
                        }
                    }
                    else
                    {
                        var ids = _Points[i].Connections.Select(c => c.ID).Where(id => id != 0).ToList();
                        // Handles with no saved IDs get no element.
                        if (ids.Count == 0) continue;
                        XmlElement e = node.OwnerDocument.CreateElement(_Names[i]);
                        foreach (int id in ids) Xml.WriteChildElement(e, "ID", id, true);
                        node.AppendChild(e);
                    }
                }
            }

            /// <summary>Joins the points read by ReadWrite (IDs mapped by OldToNewID when given) to these handles.</summary>
            public void CreateConnections(ConnectorDraw cd, Dictionary<int, int> OldToNewID)
            {
                foreach (var p in _Points)
                {
                    foreach (int old in p._ChildIDs)
                    {
                        int id = old;
                        // With a map, only mapped IDs are used: {5→12} joins point 12 and drops a
                        // saved ID 6.
                        if (OldToNewID != null && !OldToNewID.TryGetValue(old, out id)) continue;
                        // FindPoint only finds points already in cd, so connectors must be loaded
                        // before this runs.
                        var child = cd.FindPoint(id) as CDChildPoint;
                        // No snap: joined points keep their saved positions until the handle next
                        // moves.
                        if (child != null) p.AddConnection(cd, child, false);
                    }
                    // The pending IDs are cleared either way, so a second call joins nothing.
                    p._ChildIDs.Clear();
                }
            }
        }
        #endregion
    }
}
