/*
 * Defines the base of every solution item. Dirty tracking combines an own flag, the item's undo
 * manager and undo records held by the owning collection. It also holds naming, editor and
 * read-only state and a find/replace helper for one property. FindInProperty runs each search
 * string over a value, writes replacements back through reflection and stops at the first recorded
 * match. UndoRenameGroup moves a subfolder entry in an ISolutionCollection2 one way on redo and
 * back on undo.
 */
using System;
using System.Collections.Generic;

using Console.Shared;

namespace SolutionData
{
    /// <summary>
    /// Base class for any item in a solution collection.
    /// Derived classes must implement the Reload method.
    /// </summary>
    public abstract class SolutionItem
    {
        /// <summary>
        /// Return result from Reload method.
        /// </summary>
        public enum ReloadResult
        {
            /// <summary>
            /// File reloaded OK.
            /// </summary>
            OK,

            /// <summary>
            /// File do not exist, so can not be loaded. 
            /// </summary>
            NoFile,

            /// <summary>
            /// Reload is not supported by this item.
            /// </summary>
            Unsupported,

            // names some items return
            Ok = OK,
            /// <summary>
            /// These aliases share the underlying values, so Success, Ok and OK compare equal.
            /// </summary>
            Success = OK,
            FileNotFound = NoFile,
        };

        /// <summary>
        /// Gets the undo manager of this item.
        /// </summary>
        public abstract UndoManager UndoManager
        {
            get;
        }

        /// <summary>
        /// This method is called when the parent solution (or solution element collection) is reloading the database.
        /// It is used to reload the contents of this item, after some other proccess has update the files from source revision control.
        /// The return value tells whether the item was reloaded, has no file, or does not support reloading.
        /// </summary>
        public abstract ReloadResult Reload();

        /// <summary>
        /// Gets or sets the value indicating the item has unsaved changes.
        /// </summary>
        private bool _IsDirty = true;
        public virtual bool IsDirty
        {
            get
            {
                // The item is dirty when its own undo manager is dirty, when the collection's undo
                // manager holds undo records for it, or when the private flag is set. The flag
                // starts true, so a new item counts as dirty until it is cleared.
                bool Dirty = false;
                if ( UndoManager != null )
                    Dirty = UndoManager.IsDirty;
                if ( !Dirty )
                    Dirty = Collection?.UndoManager?.HasUndoFor( this ) == true;  // if there are any undo items associtated with this item or anything below it, then updating the parent prevents it from being reloaded.
                return Dirty || _IsDirty;
            }
            set
            {
                // With an undo manager, setting true marks only the manager and leaves the private
                // flag alone. Setting false clears both, so no stale dirty state remains.
                if ( !value || UndoManager == null )  // clearing the dirty flag should force the underlying IsDirty vars to be cleared.
                    _IsDirty = value;
                if ( UndoManager != null )
                    UndoManager.IsDirty = value;
                if ( Collection != null && value ) // only set the dirty flag on the collection, do not clear this. The owning document should handle that.
                    Collection.IsDirty = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item was added by the user
        /// </summary>
        public bool IsUser
        {
            get;
            set;
        }

        /// <summary>
        /// True is the item is set to ReadOnly
        /// </summary>
        public virtual bool ReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// This field is used to store a reference to an editor form used to edit the contents of this item.
        /// </summary>
        public virtual object Editor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or set a reference to the SolutionItemCollection containing this item.
        /// </summary>
        public ISolutionCollection Collection
        {
            get;
            set;
        }

        /// <summary>
        /// Virtual method to test if this item containes the serach text.
        /// </summary>
        public virtual void Find( FindParams Params, List<FindItem> Found )
        {
            // no element name field to search
        }

        /// <summary>
        /// Gets or sets the file or display name for this item.
        /// Assigning the value of Name may rename the actual underlying file if the underlying solution file is set to auto rename.
        /// </summary>
        public virtual string Name
        {
            get;
            set;
        }
        public virtual string DisplayName
        {
            get { return Name; }
        }
        public string DisplayNameDecorated   // like name, but with associated item decoration like * == dirty
        {
            // A dirty item named Main shows as *Main.
            get { return ( IsDirty ? "*" : "" ) + DisplayName; }
        }
        /// <summary>
        /// Defaults to empty rather than null, so comparisons such as Equals on it do not throw.
        /// </summary>
        private string _SubDir = "";
        public virtual string SubDir
        {
            get { return _SubDir; }
            set { _SubDir = value; }
        }

        protected static void FindInProperty( FindParams Params, List<FindItem> Found, object Item, string FieldName, string Value, Func<object, string, string, FindItem> NewFindItem )
        {
            foreach ( string SearchString in Params.SearchText )
            {
                List<int> FindChars = FindHelper.FindChanInLine( Value, SearchString, Params.FindType );

                if ( FindChars != null && FindChars.Count > 0 )
                {
                    if ( Params.IsReplacing )
                    {
                        string NewValue = Value;
                        FindHelper.ReplaceChanInLine( ref NewValue, SearchString, Params.ReplaceText, FindChars );
                        // The property named by FieldName must exist and accept a string. The
                        // updated text feeds the next search string.
                        Item.GetType().GetProperty( FieldName ).SetValue( Item, NewValue );  //reset for next search
                        Value = NewValue;
                        Params.ReplaceCount += FindChars.Count;
                    }
                    else
                    {
                        // The factory may return null. That stops the search over the remaining
                        // strings without adding a result.
                        FindItem F = NewFindItem.Invoke( Item, FieldName, Value );
                        if ( F == null )
                            break;
                        Found.Add( F );
                        // A field is reported once, by whichever search string matched first.
                        return;
                    }
                }
            }
        }
    }

    public class UndoRenameGroup : IUndoItem
    {
        /// <summary>
        /// The collection whose subfolder set changes when the rename is undone or redone.
        /// </summary>
        public ISolutionCollection2 Sc2 { get; set; }
        public string OldName { get; set; }
        public string NewName { get; set; }

        public Module Module { get; set; }

        public UndoRenameGroup( ISolutionCollection2 sc2, string OldName, string NewName, Module Module = null )
        {
            Sc2 = sc2;
            this.OldName = OldName;
            this.NewName = NewName;
            this.Module = Module;
        }

        /// <summary>
        /// Redo moves the subfolder entry from OldName to NewName for Module, and undo moves it
        /// back. In SolutionFileCollection a null Module maps to its system entry. The call always
        /// reports success.
        /// </summary>
        public bool UndoRedo( bool Undo )
        {
            if ( !Undo )
            {
                Sc2.RemoveSubDir( this.Module, OldName );
                Sc2.AddSubDir( this.Module, NewName );
            }
            else
            {
                Sc2.RemoveSubDir( this.Module, NewName );
                Sc2.AddSubDir( this.Module, OldName );
            }

            return true;
        }
    }
}
