/*
 * Undo contracts for steps tied to one object or to a group of sub-items that can be queried and
 * pruned, plus flag-driven XML read/write.
 */
using System;


namespace Console.Shared
{
    public interface IUndoItemObject : IUndoItem
    {
        object Object { get; }
    }

    public interface IUndoItemsObject : IUndoItem
    {
        bool ContainsObject(object Object);
        bool RemoveObject(  object o, bool bUndo );

        IUndoItem[] SubItems { get; }
    }

    public interface IXmlNodeSerialize
    {
        void ReadWrite(bool Read, System.Xml.XmlNode node);
    }
}
