/*
 * Maps one solution folder of files with one extension onto a lazily loaded bindable list of
 * items, one per file, and writes that list back to disk. Load scans the folder, creates an item
 * per file, records each relative path as an original path, then hooks list changes so that edits
 * mark the collection dirty. CreateNew and AddNew make items with unique names found through
 * GetNewRelativeFilePath and FindItem, and Remove drops them. Save deletes files no item matches
 * any more, saves dirty items, then creates or cleans subfolders. Per-module subfolder sets exist
 * only when empty subfolders are saved or adding subfolders is allowed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;    // For Single extension
using System.IO; // For DirectoryInfo
using System.Windows.Forms;

using Console.Shared;
using SolutionData;

namespace SolutionData
{
	/// <summary>
	/// Boiler plate code to get to a list of a given types of files from the Modules
	/// File Collection is filled on first access.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class SolutionFileCollection<T> : ISolutionCollection, ISolutionCollection2, ISolutionCollection3 where T : new()
	{
		protected string _dirName;
		private string _extFilter;   // search filter as var
		private string _extension;   // actual extension added to new file names
		protected string _BaseName;
		private bool _Recurse;
		private bool _ReuseNameInSubDirs;
		private HashSet<string> _OriginalPaths; // list of file uniquely identified to see if new ones have to be addded to the savelist
		private HashSet<string> _ExternalOriginalPaths; // subset of _OriginalPaths that are relative to the external folder
		protected BindingListEx<T> _Items;
		private bool _SaveEmptySubDirs;
		private HashSet<string> _IgnoredNames;
		private bool _CheckIgnoredNames;
		private bool _CheckExternal;
		private int _MaxItems;
		private int _MaxNameLen;
		private bool _AllowAddSubDir;
		protected bool _ForceSaveItems;
		public bool AllowAddSubDir { get { return _AllowAddSubDir; } }
		public bool SaveEmptySubDirs { get { return _SaveEmptySubDirs; } }


		/// <summary>
		/// Stands in for a null module, so subfolders without a module still have a key in
		/// _SubDirs.
		/// </summary>
		private static readonly Module _SysModule = new Module();
		/// <summary>
		/// Created only by EnableSubDirs. While it is null, subfolder tracking is off and the
		/// subfolder methods do nothing.
		/// </summary>
		protected Dictionary<Module,HashSet<string>> _SubDirs;
		/// <summary>
		/// Subfolders present at load or last save. Save compares the current set against it to
		/// find new and removed folders.
		/// </summary>
		protected HashSet<string> _OriginalSubDirs;

		/// <summary>
		/// Both sets use PathComparer, so folder names match regardless of case and trailing
		/// separators. Calling this again discards all previous entries.
		/// </summary>
		private void EnableSubDirs()
		{
			_SubDirs = new Dictionary<Module, HashSet<string>>();
			_OriginalSubDirs = new HashSet<string>( PathComparer.Default );
		}
		public SolutionFileCollection( string dirName, string extFilter, string BaseName, bool Recurse = false, bool ReuseNameInSubDirs = true, bool SaveEmptySubDirs = false, bool CheckIgnoredNames = false,
									   bool CheckExternal = false, int MaxItems=-1, bool AllowAddSubDir = false, int MaxNameLen = int.MaxValue )
		{
			int I;

			// With a '?', the part before it and the part after it are passed to INI.Read with an
			// empty default. The result is fixed up and made relative to the solution.
			if ( (I=dirName.IndexOf('?')) >= 0 )
                _dirName = Solution.GetRelativePath(INI.FixPath(INI.Read( dirName.Substring( 0, I ), dirName.Substring( I + 1 ), "" ))); // support reading folder from ini file an optional redirection (the folder as spelt on disk)
			else
				_dirName = dirName;

			if ( _dirName.EndsWith( @"\" ) )
				_dirName = _dirName.TrimEnd( new char[] { '\\' } ); // GetFiles fails to find a match for a dir with a trailing backslash

			_extFilter = extFilter;
			// extFilter must contain a dot, since the extension is taken from the first dot: *.xml
			// gives .xml.
			I = _extFilter.IndexOf( '.' );
			_extension = _extFilter.Substring( I );   // It must be so.
			_BaseName = BaseName;
			_Recurse = Recurse;
			_ReuseNameInSubDirs = ReuseNameInSubDirs;
			// Saving empty subfolders only applies when the scan recurses.
			_SaveEmptySubDirs = Recurse & SaveEmptySubDirs;
			_CheckIgnoredNames = CheckIgnoredNames;
			_MaxItems = MaxItems;
			_AllowAddSubDir = AllowAddSubDir;
			_CheckExternal = CheckExternal;
			_MaxNameLen = MaxNameLen;
		}

		/// <summary>
		/// Returns null both when tracking is off and when the module has no set yet. A null module
		/// means the shared system entry.
		/// </summary>
		public HashSet<string> GetSubDirs( Module m )
		{
			if ( _SubDirs == null )
				return null;

			if ( m == null )
				m = _SysModule;

			HashSet<string> SubDirs = null;
			if ( !_SubDirs.TryGetValue( m, out SubDirs ) )
				SubDirs = null;
			return SubDirs;
		}

		/// <summary>
		/// Creates the module's set on first use. Because the set uses PathComparer, a case variant
		/// of an existing folder is not added again.
		/// </summary>
		public void AddSubDir( Module m, string SubDir )
		{
			if ( _SubDirs == null )
				return;
			if ( m == null )
				m = _SysModule;

			HashSet<string> SubDirs = null;
			if ( !_SubDirs.TryGetValue( m, out SubDirs ) )
			{
				SubDirs = new HashSet<string>( PathComparer.Default );
				_SubDirs.Add( m, SubDirs );
			}

			if ( !SubDirs.Contains( SubDir ) )
				SubDirs.Add( SubDir );
		}
		/// <summary>
		/// Does nothing when tracking is off, when the module has no set, or when the folder is not
		/// in it.
		/// </summary>
		public void RemoveSubDir( Module m, string SubDir )
		{
			if ( _SubDirs == null )
				return;
			if ( m == null )
				m = _SysModule;

			HashSet<string> SubDirs = null;
			if ( !_SubDirs.TryGetValue( m, out SubDirs ) )
				return;

			if ( SubDirs.Contains( SubDir ) )
				SubDirs.Remove( SubDir );
		}

		private HashSet<string> _FilesAdded;
		public HashSet<string> FilesAdded { set { _FilesAdded = value; } }  // optional place to record new files we created
		private HashSet<string> _FilesDeleted;
		public HashSet<string> FilesDeleted  // optional place to record deleted files
		{
			get { return _FilesDeleted; }
			set { _FilesDeleted = value; }
		}

		/// <summary>
		/// Overridden to leave scanned subfolders out of the subfolder list during Load.
		/// </summary>
		public virtual bool IgnoreSubDir( string SubDir ) { return false; }

		#region ISolutionItemCollection Members

		public string BaseName
		{
			get { return _BaseName; }
		}

		public int MaxNameLen
		{
			get { return _MaxNameLen; }
		}

		public string Extension
		{
			get { return _extension; }
		}

		public BindingList<T> List
		{
			get { return (BindingList<T>)Items; }
		}

		public object Items
		{
			get
			{
				Load();      // lazy load
				return _Items;
			}
		}

		UndoManager _UndoManager;
		public UndoManager UndoManager
		{
			get
			{
				// Created on first read, so this property never returns null.
				if ( _UndoManager == null )
					_UndoManager = new UndoManager();
				return _UndoManager;
			}
		}

		public virtual bool IsDirty
		{
			get
			{
				if ( !IsLoaded )
					return false;   // well... it has not been edited if not even loaded

				return SolutionCollectionHelper.GetDirty( this );
			}
			set
			{
				// Only the undo manager's flag changes. Item flags are left as they are.
				SolutionCollectionHelper.SetDirty( this, value );
			}
		}

		public string CopyPasteFormat
		{
			// The clipboard format name is built from the extension, e.g. CF.xml for .xml files.
			// CreateNew reads drag-and-drop data under this name.
			get { return "CF" + _extension; }
		}

		public sealed class ItemBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType( string assemblyName, string typeName )
			{
				// Only types assignable to T are accepted. Any other type makes deserialization
				// throw SerializationException, which CreateNew turns into a null result.
				Type t = Type.GetType( typeName + ", " + assemblyName );
				if ( t != null && typeof( T ).IsAssignableFrom( t ) )
					return t;
				throw new System.Runtime.Serialization.SerializationException();
			}
		}

		/// <summary>
		/// Creates a new item (with unique name within the target SubDir for the collection)
		/// If there is no Clone object, the T is created using the T(); constructor.
		/// If the Clone object is a serializable object, it is deserialized to create the new copy.
		/// </summary>
		/// <param name="SubDir">Path to the subfolder where the new items should be found.</param>
		/// <param name="Clone">Optional clone. If the item has a Name property, it is used as the basis for the new name.</param>
		/// <returns>T - new T item object on success. null on failure.</returns>
		public virtual object CreateNew( string SubDir, object Clone )
		{
			T NewItem;
			bool CloneSearchedForUniqueName = false;
			AddRemoveItemModule RemoveItemModule = null;
			try
			{
				// if we got a drag and drop data object, then see what file formats we support to see if we can create a new clone
				if ( Clone is AddRemoveItemModule )
				{
					// The wrapper carries the item to copy and the module used for prefixing and
					// updates. The wrapped item becomes the clone source.
					RemoveItemModule = Clone as AddRemoveItemModule;
					Clone = RemoveItemModule.Item;
				}
				if ( Clone == null )
				{
					NewItem = new T();
				}
				else
				{
					System.Runtime.Serialization.Formatters.Binary.BinaryFormatter Bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					Bf.Binder = new ItemBinder();
					MemoryStream MS;
					// A data object supplies serialized bytes under CopyPasteFormat. Any other
					// object is copied by serializing it and reading it back, and a
					// non-serializable object makes the method return null.
					if ( Clone is System.Windows.Forms.IDataObject )
					{
						MS = ( (System.Windows.Forms.IDataObject)Clone ).GetData( CopyPasteFormat ) as MemoryStream;
					}
					else
					{
						MS = new MemoryStream();
						Bf.Serialize( MS, Clone );
						MS.Seek( 0, SeekOrigin.Begin );  // reset the marker
					}
					NewItem = (T)Bf.Deserialize( MS );
					// A copied item first tries its bare name (index 0). A brand-new item starts
					// at index 1.
					CloneSearchedForUniqueName = true;
				}
			}
			catch ( Exception )
			{
				// Any failure here, including a data object without this format, gives null.
				return null;
			}

			// look for default BaseName
			string TryBaseName = NewItem.GetType().GetProperty( "Name" )?.GetValue( NewItem ) as string;
			// The preferred base is the item's own Name, read by reflection when T has a string
			// Name property. Otherwise the collection's base name is used.
			if ( string.IsNullOrEmpty( TryBaseName ) )
				TryBaseName = _BaseName;

			// prefix non-base modules
			if ( RemoveItemModule != null && RemoveItemModule.Module != null && RemoveItemModule.AutoPrefixMIDforNewItem && !TryBaseName.StartsWith( RemoveItemModule.Module.prefix, StringComparison.OrdinalIgnoreCase ) )
				TryBaseName = RemoveItemModule.Module.prefix + TryBaseName;

			// make up a unique file path for the new file, including directory name.
			string RelativeFilePath = GetNewRelativeFilePath( SubDir, TryBaseName, CloneSearchedForUniqueName );
			// T must derive from SolutionFile. The returned item already points at this collection
			// and has its path, but it is not yet in the list.
			SolutionFile SolutionItem = NewItem as SolutionFile;
			SolutionItem.RelativeFilePath = RelativeFilePath;
			if ( SolutionItem is Script )
				SolutionItem.Name = SolutionItem.Name; // rename actual Script object file name to match display name if script object

			// Use the file collection
			SolutionItem.Collection = this;

			return NewItem;
		}

		/// <summary>
		/// Deprecated version of CreateNew now handels editing the collection and also sets the dirty bit.
		/// </summary>
		/// <param name="SubDir"></param>
		/// <param name="Clone"></param>
		/// <returns></returns>
		public virtual object AddNew( string SubDir, object Clone )
		{
			// don't add new if they are already at the end
			if ( _MaxItems > 0 && _Items.Count >= _MaxItems )
			{
				// A non-positive _MaxItems, such as the default -1, means no limit. At the limit
				// the user is told, and null is returned.
				Solution.MsgBox( string.Format( Resources.ERR_TOO_MANY_ITEMS, _MaxItems ), MessageBoxButtons.OK, MessageBoxIcon.None, null );
				return null;
			}

			// create the new object of the generic type
			T item = default( T );
			// If CreateNew fails, item stays at its default, so nothing is added.
			try
			{
				item = (T)CreateNew( SubDir, Clone );
			}
			catch ( Exception )
			{
			}
			if ( item != null )
			{
				// handle module updates
				AddRemoveItemModule Param = Clone as AddRemoveItemModule;
				// The module's UpdateFiles is called with true before the item joins the list.
				// Remove calls it with false.
				if ( Param != null && Param.Module != null )
					Param.Module.UpdateFiles( true, item as SolutionItem );

				// finish the job
				_Items.Add( item );
				SolutionFile SolutionItem = item as SolutionFile;
				// Adding to the list already marks the collection dirty through ListChanged. The
				// item is marked too, so that Save writes it.
				SolutionItem.IsDirty = true;

				// force the collection to be dirty
				IsDirty = true;

				// Gives the new item empty content. Errors are ignored, so the item stays in the
				// list.
				try { SolutionItem.LoadFromBytes( new byte[0] ); }
				catch ( Exception ) { }

			}
			return item;
		}


		/// <summary>
		/// Find a unique file name without actually creating it. This also handles length issues.
		/// </summary>
		/// <param name="SubDir"></param>
		/// <returns></returns>
		public virtual string GetNewRelativeFilePath( string SubDir, string BaseName, bool TryBaseName = false )
		{
			// find a unique filename by adding the minimal integer
			int TryIndex = (TryBaseName ? 0 : 1);

			if ( string.IsNullOrEmpty( BaseName ) )
				BaseName = _BaseName;
			string NewFileBaseName;

			Load();    // first time we need to load the collection...

			for ( ; ; )
			{
				// Index 0 tries the bare name cut to MaxNameLen. Later indexes append the number
				// and shorten the base so that name and digits fit.
				if ( TryIndex == 0 )
				{
					// try the base name alone
					NewFileBaseName = BaseName;
					if ( NewFileBaseName.Length > MaxNameLen )
						NewFileBaseName = NewFileBaseName.Substring( 0, MaxNameLen );
				}
				else
				{
					// Room is reserved for TryIndex/10 + 1 digits. With MaxNameLen 8, base
					// Variable and index 3: MaxLen is 7, the base is cut to Variabl and the name
					// becomes Variabl3. The cut base is kept for later tries.
					int MaxLen = MaxNameLen - ( ( TryIndex / 10 ) + 1 );
					if ( BaseName.Length > MaxLen )
						BaseName = BaseName.Substring( 0, MaxLen );
					NewFileBaseName = BaseName + TryIndex.ToString();
				}

				// FindItem with NameInUse decides. When names may not repeat across subfolders, a
				// name used in any subfolder is skipped, and ignored file names also count as
				// taken.
				if ( FindItem( Path.Combine( SubDir, NewFileBaseName ), FindItemReason.NameInUse ) == null ) // unused name for either name with zero-offset or plus number
					break;
				TryIndex++;
			}

			// Joins collection folder, subfolder, name and extension, e.g.
			// Scripts\Sub\Script2.xml.
			return Path.Combine( _dirName, SubDir, NewFileBaseName + _extension );
		}

		public void Remove( object Item )
		{
			// Accepts a T or an AddRemoveItemModule wrapping one. Anything else is ignored.
			T item = Item is T ? (T)Item : default( T );
			AddRemoveItemModule p = null;
			if ( item == null )
			{
				p = Item as AddRemoveItemModule;
				if ( p != null )
					item = (T)p.Item;
			}

			if ( item != null )
			{
				// This fires ListChanged as well. The file itself is deleted only at the next
				// Save, once its original path matches no item.
				_Items.Remove( item );
				IsDirty = true;
				if ( p != null && p.Module != null )
					p.Module.UpdateFiles( false, item as SolutionItem );
			}
		}

		public virtual object FindItem( string SubDirAndName, FindItemReason Reason = FindItemReason.Find )
		{
			string SubDir;
			string Name;

			// load if not loaded
			Load();    // first time we need to load the collection...

			// split subdir and filename
			SolutionFile.SplitPathReverse( SubDirAndName, out SubDir, out Name );

			// For a name-in-use check, an ignored file's name is reported as taken by returning an
			// Exception object instead of an item.
			if ( _CheckIgnoredNames && FindItemReason.NameInUse == Reason && _IgnoredNames != null && _IgnoredNames.Contains( Name ) )  // random file found in tsm so no ini entry
				return new Exception( string.Format( Resources.ERR_RENAME_NAME_IN_USE_IGNORED, Name ) );

			// find the item
			foreach ( T _Item in _Items )
			{
				SolutionFile Item = _Item as SolutionFile;  // all of these will derive from solution file

				// Names match ignoring case. With NameInUse and no reuse across subfolders, any
				// folder counts; otherwise the subfolder must match as well.
				if ( Item.Name.Equals( Name, StringComparison.InvariantCultureIgnoreCase ) )
				{
					// we found the name, is it a reuse allowed case?
					if ( FindItemReason.NameInUse == Reason && !_ReuseNameInSubDirs )
						return _Item;

					if ( Item.SubDir.Equals( SubDir, StringComparison.InvariantCultureIgnoreCase ) )
						return _Item;
				}
			}

			return null;
		}

		/// <summary>
		/// Nothing in this class sets the list back to null once Load has created it.
		/// </summary>
		public bool IsLoaded { get { return _Items != null;	} }

		public virtual bool IgnoreFile( string FilePath ) { return false; }

		/// <summary>
		/// Create new item, set the collection pointer
		/// </summary>
		/// <returns></returns>
		protected T CreateItem()
		{
			// T must derive from SolutionFile; otherwise the as-cast gives null and the assignment
			// throws.
			T _Item = new T();
			( _Item as SolutionFile ).Collection = this;
			return _Item;
		}

		protected virtual string[] GetFiles( string SubDir, string Pattern, bool Recurse, bool CheckExternal )
		{
			return Solution.GetFiles( SubDir, Pattern, Recurse, CheckExternal );
		}

		/// <summary>
		/// Lazy Load - references to T must first activate this function.
		/// </summary>
		protected virtual void Load()
		{
			if ( IsLoaded )
				return;

			if ( _Items != null )
				_Items.ListChanged -= Items_ListChanged;

			_Items = new BindingListEx<T>();
			_OriginalPaths = new HashSet<string>( new PathComparer() ); // list of file uniquely identified to see if new ones have to be addded to the savelist
			_ExternalOriginalPaths = new HashSet<string>( new PathComparer() );

			if ( _SaveEmptySubDirs )
				EnableSubDirs();

			// Each file becomes an item unless IgnoreFile rejects it. Rejected names are collected
			// case-insensitively for FindItem.
			foreach ( string FilePath in GetFiles( _dirName, _extFilter, _Recurse, _CheckExternal ) )
			{
				if ( IgnoreFile( FilePath ) )
				{
					if ( _CheckIgnoredNames )
					{
						if ( _IgnoredNames == null )
							_IgnoredNames = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
						string Name = Path.GetFileNameWithoutExtension( FilePath );
						_IgnoredNames.Add( Name );
					}
				}
				else
				{
					// create the item to cache
					T _Item = CreateItem();
					SolutionFile SolutionItem = _Item as SolutionFile;
					string RelativeFilePath = FilePath;
					// The extra 1 skips the separator. With solution folder C:\Sol, the file
					// C:\Sol\Scripts\A.xml gives Scripts\A.xml. A file outside both folders keeps
					// its full path and is flagged IsRelativeFullPath.
					int DirOffset = Solution.Dir.Length;
					// The external folder is tested first, so an external folder inside the
					// solution folder still counts as external.
					if ( _CheckExternal && !string.IsNullOrEmpty( Solution.ExternalFolder ) && FilePath.StartsWith( Solution.ExternalFolder, StringComparison.CurrentCultureIgnoreCase ) )
					{
						SolutionItem.IsExternal = true;
						DirOffset = Solution.ExternalFolder.Length;
						RelativeFilePath = DirOffset + 1 < FilePath.Length ? FilePath.Substring( DirOffset + 1 ) : string.Empty;
						_ExternalOriginalPaths.Add( RelativeFilePath );
					}
					else if ( FilePath.StartsWith( Solution.Dir, StringComparison.CurrentCultureIgnoreCase ) )  // if the relative path and the absolute path are the same then we have an outside file or a directory path metric problem.
					{
						RelativeFilePath = DirOffset + 1 < FilePath.Length ? FilePath.Substring( DirOffset + 1 ) : string.Empty;
					}
					else
					{
						SolutionItem.IsRelativeFullPath = true;
					}
					SolutionItem.RelativeFilePath = RelativeFilePath;
					if ( Solution.IsFileReadOnly( SolutionItem ) )
						SolutionItem.ReadOnly = true;

					// get unique FilePath (without drive designation or project directory) for this file
					_OriginalPaths.Add( RelativeFilePath );
					// Items are added before ListChanged is hooked, so loading them does not mark
					// the collection dirty.
					_Items.Add( _Item );
					SolutionItem.IsDirty = false; // load didn't make it dirty

					// force a thumbnail load on demand
					Layout l = _Item as Layout;
					if ( l != null )
						l.LoadThumbnail();
				}
			}

			// From here on, any add, remove or item change the list reports sets IsDirty.
			_Items.ListChanged += Items_ListChanged;

			// populate the subdir list
			if ( _SaveEmptySubDirs )
			{
				// The set is rebuilt from the folders on disk, cutting the solution folder, the
				// collection folder and two separators. C:\Sol, Scripts and C:\Sol\Scripts\Sub
				// give Sub.
				if ( Directory.Exists( Path.Combine( Solution.Dir, _dirName ) ) )
				{
					EnableSubDirs();

					foreach ( string s in Solution.GetDirectories( _dirName, true ) )
					{
						if ( IgnoreSubDir( s ) )
							continue;
						string SubDir = s.Substring( Solution.Dir.Length + 1 + _dirName.Length + 1 );
						AddSubDir( null, SubDir );
						_OriginalSubDirs.Add( SubDir );
					}
				}
			}
			else if ( _AllowAddSubDir )
			{
				// Tracking starts empty and holds only folders added later.
				EnableSubDirs();
			}

			// no changes to the solution due existing files
			IsDirty = false;
		}

		#endregion

		/// <summary>
		/// The contents of the collection changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Items_ListChanged( object sender, ListChangedEventArgs e )
		{
			IsDirty = true;
		}

		/// <summary>
		/// Get a unique file path that is similar to the base file name of this file type
		/// </summary>
		/// <returns></returns>
		public string GetUniqueName( string SubDir = "" )
		{
			// Returns only the file name without extension, e.g. Script1, for the collection base
			// name in that subfolder.
			return Path.GetFileNameWithoutExtension( GetNewRelativeFilePath( SubDir, null ) );
		}

		public virtual bool Save()
		{
			// An unloaded collection was never changed, so there is nothing to write.
			if ( !IsLoaded )
				return true;

			bool ret = true;

			HashSet<string> FoldersChanged = null;

			// look for file deletions first, so we don't delete new items we added with the same file name (only can happen on a rename).
			List<string> ItemsRemoved = new List<string>();

			// Iterates over a copy, because matched paths are removed from the set inside the
			// loop.
			foreach ( string OriginalPath in new List<string>(_OriginalPaths) )
			{
				// find item in _Items that matches this file-system full path
				string FilePath = Path.Combine( _ExternalOriginalPaths.Contains( OriginalPath ) ? Solution.ExternalFolder : Solution.Dir, OriginalPath );
				// SingleOrDefault throws when two items share one full path. No match means the
				// item was removed or renamed away.
				T _Item = _Items.SingleOrDefault(
					delegate ( T _CurrentItem )
					{
						SolutionFile Item = _CurrentItem as SolutionFile;
						if ( Item == null )
							return false;
						return PathComparer.Default.Equals( FilePath, Item.FilePath );
					} );

				if ( _Item == null )
				{
					// since item is not in collection, we should delete it from our disk
					try
					{
						// The file is deleted only if it is still on disk. In every case its
						// folder is queued for cleanup and the path is forgotten. If an exception
						// occurs, the path stays for the next Save and the result becomes false.
						if ( File.Exists( FilePath ) )
						{
							File.Delete( FilePath ); // file rename from a name that only differs by case ?i
							FileDeleted( FilePath );
							if ( _FilesDeleted != null )
								_FilesDeleted.Add( OriginalPath );
						}

						// clean up and unused folders
						if ( FoldersChanged == null )
							FoldersChanged = new HashSet<string>( PathComparer.Default );
						string DirPath = Path.GetDirectoryName( FilePath );
						FoldersChanged.Add( DirPath );
						_OriginalPaths.Remove( OriginalPath );
						_ExternalOriginalPaths.Remove( OriginalPath );
					}
					catch ( Exception )
					{
						ret = false;
					}
				}
			}

			// collect items to save - to avoid losing info due to filter date check on dirty flags at the wrong level.
			List<SolutionFile> SaveList = new List<SolutionFile>();

			// walk the collection looking for dirty items
			foreach ( T _Item in _Items )
			{
				SolutionFile Item = _Item as SolutionFile;

				// _ForceSaveItems makes every item save, whatever its flag.
				if ( Item.IsDirty || _ForceSaveItems )
				{
					SaveList.Add( Item );
				}
				else if ( UndoManager != null )
				{
					// Recover IsDirty state ( after loss due to ReLoad() operation )
					// but only for any RenameRecord in the collection
					IUndoItem UndoItem = UndoManager.GetUndoFor( Item, true );
					if ( UndoItem != null )
					{
						UndoItemBatch b = UndoItem as UndoItemBatch;
						if ( b != null && b.Items.Count > 0 )
						{
							// Only a batch whose last entry is a rename group puts a clean item
							// back on the save list.
							UndoRenameGroup r = b.Items.Last() as UndoRenameGroup;
							if ( r != null )
								SaveList.Add( Item );
						}
					}
				}
			}

			foreach ( SolutionFile Item in SaveList )
			{
				string FilePath = Item.FilePath;

				// create directory if needed - sometimes you create a new variable set and save it without creating a new file in it
				string DirPath = Path.GetDirectoryName( FilePath );
				if ( !Directory.Exists( DirPath ) )
				{
					Directory.CreateDirectory( DirPath );
					DirectoryCreated( DirPath );
				}

				// A failed save leaves the item dirty and makes the result false, but its path is
				// still recorded as original below.
				if ( !Item.Save( FilePath ) )
					ret = false;
				else
					Item.IsDirty = false; // now we refreshed, adding, renaming or whatever, no switch flag
				// A path not seen at load or at an earlier save is reported once through
				// FilesAdded.
				if ( _FilesAdded != null && !_OriginalPaths.Contains( Item.RelativeFilePath ) )
					_FilesAdded.Add( Item.RelativeFilePath );  // record in optional list for checkout to source control - new file
				_OriginalPaths.Add( Item.RelativeFilePath );  // no longer pending save
				if ( Item.IsExternal )
					_ExternalOriginalPaths.Add( Item.RelativeFilePath );
			}

			// look at optional folders
			if ( _SubDirs != null && _OriginalSubDirs != null )
			{
				// add new subdirs we did not see before.
				HashSet<string> SubDirs = GetSubDirs( null );
				// Only the null-module entry is compared. New folders are created on disk when
				// empty folders are kept, and folders missing from the set are queued for cleanup.
				if ( SubDirs != null )
				{
					foreach ( string SubDir in SubDirs )
					{
						if ( !_OriginalSubDirs.Contains( SubDir ) )
						{
							if ( _SaveEmptySubDirs )
								CreateNewSubDir( SubDir );
							_OriginalSubDirs.Add( SubDir );
						}
					}

					// Iterates over a copy, because entries are removed inside the loop.
					foreach ( string SubDir in _OriginalSubDirs.ToList() )
					{
						if ( !SubDirs.Contains( SubDir ) )
						{
							string FolderPath = Path.Combine( Solution.Dir, _dirName, SubDir );
							if ( FoldersChanged == null )
								FoldersChanged = new HashSet<string>( PathComparer.Default );
							if ( !FoldersChanged.Contains( FolderPath ) )
								FoldersChanged.Add( FolderPath );
							_OriginalSubDirs.Remove( SubDir );
						}
					}
				}
			}

			// clean up old folders
			if ( FoldersChanged != null )
			{
				foreach ( string FolderPath in FoldersChanged )
				{
					try
					{
						// Queued folders are deleted only when empty folders are not kept.
						// Deleting a non-empty folder throws, and that is ignored.
						if ( !_SaveEmptySubDirs )
							DeleteUnusedSubDir( FolderPath );  // empty folder
					}
					catch ( Exception ) { }
				}
			}

			// once everything is saved, clear the dirty flag from the collection (but not from the items in it)
			if ( ret )
				IsDirty = false;

			// True only when every delete and save succeeded. On false, the collection stays
			// dirty.
			return ret;
		}

		/// <summary>
		/// Merge the module and solution copies of a file, in module process order and without duplicate lines,
		/// into the target file.
		/// </summary>
		/// <param name="MergeFilePath"></param>
		/// <param name="BaseFilePath"></param>
		/// <returns></returns>
		public static bool MergeFiles( string MergeFilePath, string BaseFilePath )
		{
			// if we don't support modularity, don't even bother
			if ( !Solution.Modularity )
				return true;

			// Get a list of existing script files in order in the original module order
			List<int> ProcessOrder = new List<int>();
			List<string> ModuleFilePaths = new List<string>();
			List<string> OrderedFilePaths = new List<string>();
			List<string> Lines = new List<string>();
			string FilePath;
			int POrder;

			// load each module file (if it exists)
			foreach ( Module Module in Solution.Modules.List )
			{
				// Each module contributes the file found at BaseFilePath under its own folder. A
				// non-numeric processorder counts as 1.
				FilePath = Path.Combine( Path.GetDirectoryName( Module.FilePath ), BaseFilePath );
				if ( File.Exists( FilePath ) )
				{
					if ( !int.TryParse( Module.processorder, out POrder ) )
						POrder = 1;
					ProcessOrder.Add( POrder );
					ModuleFilePaths.Add( FilePath );
				}
			}

			// load solution file if it exists
			FilePath = Path.Combine( Solution.Dir, "Solution", BaseFilePath );
			if ( File.Exists( FilePath ) )
			{
				ProcessOrder.Add( 1 );  // right after contribution by the base module.
				ModuleFilePaths.Add( FilePath );
			}

			// sort the files by process order
			if ( ProcessOrder.Count > 0 )
			{
				// Orders the files by ascending process order, keeping list order among equal
				// values. Orders 3, 1, 1 give the second file, then the third, then the first,
				// which puts the solution file after other order-1 modules.
				int i;
				int Min = int.MaxValue;
				int Max = int.MinValue;
				for ( i = 0; i < ProcessOrder.Count; i++ )
				{
					POrder = ProcessOrder[i];
					if ( POrder < Min )
						Min = POrder;
					if ( POrder > Max )
						Max = POrder;
				}

				for ( POrder = Min; POrder <= Max; POrder++ )
					for ( i = 0; i < ProcessOrder.Count; i++ )
					{
						if ( ProcessOrder[i] == POrder )
						{
							OrderedFilePaths.Add( ModuleFilePaths[i] );
						}
					}
			}

			// load the file contents into memory - do not add dups
			bool ret = true;
			try
			{
				// overwirte Merge file - we can't edit it anyway since we overwrite it.
				for ( int i = 0; i < OrderedFilePaths.Count; i++ )
				{
					string[] FileLines = File.ReadAllLines( OrderedFilePaths[i], System.Text.Encoding.Default );
					for ( int j = 0; j < FileLines.Length; j++ )
					{
						string Line = FileLines[j];
						// A line is kept only the first time it appears across all files, compared
						// case-sensitively, so repeated lines, blank ones included, collapse to
						// one.
						if ( -1 == Lines.FindIndex( x => string.Compare( x, Line ) == 0 ) )
							Lines.Add( Line );
					}
				}

				// save the result - make sure empty files are retained with a proper file.
				if ( Lines.Count == 0 )
					File.Create( MergeFilePath ).Close();
				else
					File.WriteAllLines( MergeFilePath, Lines, System.Text.Encoding.Default );
			}
			catch ( Exception )
			{
				// Any read or write error makes the result false.
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Creates the folder under the solution and collection folders when it is missing. Save
		/// calls this for new subfolders only when empty folders are kept.
		/// </summary>
		public virtual void CreateNewSubDir( string SubDir )
		{
			string NewSubDirPath = Path.Combine( Solution.Dir, _dirName, SubDir );
			if ( !Directory.Exists( NewSubDirPath ) )
				Directory.CreateDirectory( NewSubDirPath );
		}

		/// <summary>
		/// Directory.Delete without recursion removes only an empty folder. Save catches the
		/// exception a non-empty one causes.
		/// </summary>
		public virtual void DeleteUnusedSubDir( string Dir )
		{
			if ( Directory.Exists( Dir ) )
			{
				Directory.Delete( Dir );
				DirectoryDeleted( Dir );
			}
		}
		/// <summary>
		/// Hooks for derived collections, called after Save creates or deletes a folder.
		/// </summary>
		protected virtual void DirectoryCreated( string Dir ) { }
		protected virtual void DirectoryDeleted( string Dir ) { }

		protected virtual void FileDeleted( string FilePath )
		{
		}
	}   // eof public abstract class SolutionFileCollection<T> : ISolutionCollection, ISolutionCollection2
}
