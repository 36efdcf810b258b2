/*
 * Checks undo and redo, dotted property paths, text search, and connector drawing. In each undo
 * test the property value is set first and the change is recorded afterwards; undo and redo then
 * restore the recorded values through the same property path. The connector test saves drawn items
 * and window-handle links as separate XML nodes. It reloads them in order, items before links, and
 * then hit-tests the reloaded shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Console;
using Console.Shared;
using Xunit;

namespace Shared.Tests
{
    /// <summary>
    /// Size is a struct, which gives a two-level path ("Size.Width") for the compound property
    /// helpers.
    /// </summary>
    public class Item
    {
        public string Name { get; set; } = "a";
        public System.Drawing.Size Size { get; set; } = new System.Drawing.Size(1, 2);
    }

    /// <summary>Undo/redo, property search, connectors.</summary>
    public class UndoPropertyLicenceTests
    {
        [Fact]
        public void UndoRedoReplaysChangesAndBatchesAsOneStep()
        {
            var parent = new UndoManager();
            // Giving the manager a Parent makes any change recorded here mark the parent dirty as
            // well.
            var um = new UndoManager { Parent = parent };
            var calls = new List<bool>();
            // The handler receives true for an undo and false for a redo, and it is called once
            // for each item replayed.
            um.UndoCalled += (undo, item) => calls.Add(undo);
            var o = new Item();

            o.Name = "b";
            um.Add(new UndoPropertyChange(o, "Name", "a", "b"));
            Assert.True(parent.IsDirty);
            um.BatchBegin();
            o.Name = "c";
            um.Add(new UndoPropertyChange(o, "Name", "b", "c"));
            Assert.True(PropertyManager.SetCompoundProperty(o, "Size.Width", 5));
            um.Add(new UndoPropertyChange(o, "Size.Width", 1, 5));
            um.BatchEnd();
            // The batched Name and Width changes count as one step, so three Adds leave two undo
            // items.
            Assert.Equal(2, um._UndoItems.Count);

            // Undoing the batch reverts both of its changes: Name goes from c to b, and Size.Width
            // goes from 5 to 1.
            Assert.True(um.UndoRedo(true));               // the batch as one step
            Assert.Equal("b", o.Name);
            Assert.Equal(1, o.Size.Width);
            Assert.True(um.UndoRedo(true));
            Assert.Equal("a", o.Name);
            Assert.False(um.CanUndoRedo(true));
            Assert.True(um.UndoRedo(false));
            Assert.Equal("b", o.Name);
            // The batch undo fired twice, once per change, then the single undo fired once and the
            // redo once, giving true, true, true, false.
            Assert.Equal(new[] { true, true, true, false }, calls.ToArray());
            Assert.NotNull(um.GetUndoFor(o));
            um.Add(new UndoPropertyChange(o, "Name", "b", "z"));
            // Recording a new change after a redo clears the redo stack.
            Assert.False(um.CanUndoRedo(false));            // a new step clears the redo stack
        }

        [Fact]
        public void AGroupOfChangesToOnePropertyIsUndoneToItsFirstValue()
        {
            var um = new UndoManager();
            var o = new Item();
            // One undo item holding several changes. Undo goes back to the first old value and
            // redo forward to the last new value, whatever lies between.
            var group = new UndoPropertyChangeMany(null);
            o.Name = "b";
            group.Add(o, "Name", "a", "b");
            o.Name = "c";
            group.Add(o, "Name", "b", "c");
            um.Add(group);

            Assert.True(um.UndoRedo(true));
            Assert.Equal("a", o.Name);
            Assert.True(um.UndoRedo(false));
            Assert.Equal("c", o.Name);
        }

        [Fact]
        public void PropertySearchMatchesByKind()
        {
            var pi = typeof(Item).GetProperty("Name");
            var text = new List<string> { "mot" };
            // Text search matches a case-insensitive substring: "mot" is found in "Motor".
            Assert.True(PropertyManager.IsMatch(PropertyManager.FindTypeEnum.Text, text, pi, "Engine Motor Speed"));
            Assert.False(PropertyManager.IsMatch(PropertyManager.FindTypeEnum.Text, text, pi, "Engine Speed"));
            // All matches any value, whatever the search text.
            Assert.True(PropertyManager.IsMatch(PropertyManager.FindTypeEnum.All, text, pi, "x"));
            // Returns the start index of each match, ignoring case: "abc" is found at 0 and at 8
            // in "abcXYZ; abc".
            Assert.Equal(new List<int> { 0, 8 }, FindHelper.FindChanInLine("abcXYZ; abc", "ABC", PropertyManager.FindTypeEnum.Text));
            object v = null;
            // Follows the dotted path to Size.Height and returns it boxed, here 2.
            Assert.True(PropertyManager.GetCompoundProperty(new Item(), "Size.Height", ref v));
            Assert.Equal(2, v);
            // A path that does not exist gives false; it does not throw.
            Assert.False(PropertyManager.SetCompoundProperty(new Item(), "NoSuch", 1));
        }

        [Fact]
        public void ConnectorsSurviveXmlAndJoinPanelHandles()
        {
            var cd = new ConnectorDraw();
            // ArrowSize is kept as a string and comes back unchanged after the round trip.
            var line = new ConnectorDraw.CDLine { X1 = 10, Y1 = 10, X2 = 110, Y2 = 10, ArrowSize = "4,6" };
            var curve = new ConnectorDraw.CDVSCurve { Radius = 5, Middle = 60 };
            curve.p1.X = 0; curve.p2.X = 100; curve.p2.Y = 80;
            // Init is called after the end points and Middle are set.
            curve.Init();
            cd.AddItem(line);
            cd.AddItem(curve);
            var handles = new ConnectorDraw.CDWindowHandles();
            var points = new List<ConnectorDraw.CDPoint>(handles);
            ((ConnectorDraw.CDMasterPoint)points[0]).AddConnection(cd, curve.p1, true);
            // Connecting to the master handle gives the curve's start point a nonzero ID. That ID
            // is how the link is found again after reloading.
            Assert.NotEqual(0, curve.p1.ID);

            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("Layout"));
            var conns = root.AppendChild(doc.CreateElement("Connectors"));
            // Drawn items and handle links go into separate nodes, and both are needed to rebuild
            // the connections.
            cd.ReadWrite(false, conns);
            var hnode = root.AppendChild(doc.CreateElement("Connections"));
            handles.ReadWrite(false, hnode);

            var cd2 = new ConnectorDraw();
            cd2.ReadWrite(true, conns);
            Assert.Equal(2, cd2.ItemCount);
            var line2 = (ConnectorDraw.CDLine)cd2.Items[0];
            Assert.Equal(110, line2.X2);
            Assert.Equal("4,6", line2.ArrowSize);
            Assert.Equal(60, ((ConnectorDraw.CDVSCurve)cd2.Items[1]).Middle);
            var handles2 = new ConnectorDraw.CDWindowHandles();
            handles2.ReadWrite(true, hnode);
            // Links are made only after cd2 has loaded its items, because CreateConnections looks
            // up the points inside cd2.
            handles2.CreateConnections(cd2, null);
            Assert.Same(((ConnectorDraw.CDVSCurve)cd2.Items[1]).p1, ((ConnectorDraw.CDMasterPoint)new List<ConnectorDraw.CDPoint>(handles2)[0]).Connections.First());

            // hit test: on the line body, beside it, and a band round the curve
            var hits = new List<object>();
            // At X=50 the line runs along Y=10, so Y=11 falls within the hit margin and Y=40 is
            // outside it.
            Assert.True(cd2.HitTest(new ConnectorDraw.HitTestArgs { X = 50, Y = 11 }, hits));
            Assert.Same(line2, hits[0]);
            Assert.False(cd2.HitTest(new ConnectorDraw.HitTestArgs { X = 50, Y = 40 }, null));
            hits.Clear();
            // The rectangle spans (-1,-1) to (101,81). It contains the whole curve, (0,0) to
            // (100,80), but the line reaches X=110, so only the curve is hit.
            Assert.True(cd2.HitTest(new ConnectorDraw.HitTestArgs { TestRect = true, X = -1, Y = -1, X2 = 101, Y2 = 81 }, hits));
            Assert.Single(hits);
            // A target position past the end moves the line to the last place, behind the curve.
            Assert.Equal(0, cd2.MoveItem(line2, int.MaxValue));
            Assert.Same(line2, cd2.Items[1]);
        }
    }
}
