/*
 * Manages calculation scripts stored in per-rate subfolders of a calculations directory, together
 * with text order files listing the scripts to run for each module and rate. GetFiles gathers
 * scripts from every folder named in RateInfo.Rates. GetOrderFile creates and caches one OrderFile
 * per module and rate, and CreateNew appends each new script to the matching one. IsDirty and Save
 * cover both the scripts and the cached order files, and Save brings each dirty order file in line
 * with the module file lists before writing it. The two concrete collections differ only in file
 * pattern, base-name suffix and order file prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Console.Shared;

namespace SolutionData
{
    public class BaseCalculationCollection : SolutionFileCollection<Script>
    {
        public class RateInfo
        {
            public string Folder;
            public int Order;

            /// <summary>
            /// Built on first read and reused until Reset; keys compare case-insensitively, so
            /// "10hz" finds the 10Hz entry.
            /// </summary>
            private static Dictionary<string, RateInfo> _Rates;

            /// <summary>
            /// Clearing the cache makes the next read of Rates rebuild it, which runs the 1 kHz
            /// checks again.
            /// </summary>
            public static void Reset()
            {
                _Rates = null;
            }

            public static Dictionary<string, RateInfo> Rates
            {
                get
                {
                    if( _Rates == null )
                    {
                        _Rates = new Dictionary<string, RateInfo>( StringComparer.OrdinalIgnoreCase );
                        _Rates["1Hz"] = new RateInfo() { Folder = "1Hz", Order = 1 };
                        _Rates["10Hz"] = new RateInfo() { Folder = "10Hz", Order = 10 };
                        _Rates["100Hz"] = new RateInfo() { Folder = "100Hz", Order = 100 };
                        // Order is the rate in Hz, with SystemRate placed after all of them at
                        // 9999.
                        _Rates["SystemRate"] = new RateInfo() { Folder = "SystemRate", Order = 9999 };
                        
                        // The 1000Hz folder is added only when the solution supports 1 kHz and
                        // either the INI setting enables it, or SecurityKey.calneNixLicensed
                        // returns true and reports the PRODUCT_AV_EDIT_1000HZ product id.
                        if ( Solution.Support1KHz )
                        {
                            bool enable1KHz = false;

                            // Check INI file Setting to ENABLE_1KHZ while in Dev
                            if (INI.IsEnable1KHz())
                            {
                                enable1KHz = true;
                            }
                            else
                            {
                                // Check Security Key for 1 KHz enabling
                                int iInitialCount = -1;
                                int iProductId = -1;
                                if (SecurityKey.calneNixLicensed(false, ref iInitialCount, ref iProductId))
                                {
                                    if (iProductId == (int)SecurityKey.Product.PRODUCT_AV_EDIT_1000HZ)
                                    {
                                        enable1KHz = true;
                                    }
                                }
                            }
                            
                            if (enable1KHz)
                            {
                                _Rates["1000Hz"] = new RateInfo() { Folder = "1000Hz", Order = 1000 };
                            }
                        }
                    }

                    return _Rates;
                }
            }
        }

        string _OrderPrefix;
        string _BaseSuffix;

        Dictionary<OrderKey, OrderFile> _OrderFiles = new Dictionary<OrderKey, OrderFile>();

        public BaseCalculationCollection( string dirName, string extFilter, string BaseSuffix, string OrderPrefix )
            : base( dirName, extFilter, "New" + BaseSuffix, true, true, false/*CheckExternal*/, false/*External*/ )
        {
            _OrderPrefix = OrderPrefix;
            _BaseSuffix = BaseSuffix;
        }


        protected override string[] GetFiles( string SubDir, string Pattern, bool Recurse, bool CheckExternal )
        {
            List<string> Files = new List<string>();

            // Returns no files at all when Solution.IsBRIRIBEX is true.
            if( !Solution.IsBRIRIBEX ) // BRIRIBEX has no calculations
            {
                // Only the rate folders directly under SubDir are searched, each without recursion
                // whatever Recurse and CheckExternal say, so files elsewhere are not listed.
                foreach( KeyValuePair<string, RateInfo> kvp in RateInfo.Rates )
                {
                    string[] SubFiles = base.GetFiles( Path.Combine( SubDir, kvp.Value.Folder ), Pattern, false, false );
                    Files.AddRange( SubFiles );
                }
            }

            return Files.ToArray();
        }

        public override string GetNewRelativeFilePath( string SubDir, string BaseName, bool TryBaseName = false )
        {
            string NewBaseName;

            // The collection's base name is replaced with one naming the rate. With suffix "Calc",
            // "NewCalc" becomes "New10HzCalc" for SubDir "10Hz", and "NewSysRateCalc" for
            // "SystemRate", which is matched ignoring case. The Replace itself is case-sensitive.
            if( string.Compare( "SystemRate", SubDir, ignoreCase: true ) == 0 )
            {
                NewBaseName = BaseName.Replace( this.BaseName, "NewSysRate" + _BaseSuffix );
            }
            else
            {
                NewBaseName = BaseName.Replace( this.BaseName, "New" + SubDir + _BaseSuffix );
            }

            return base.GetNewRelativeFilePath( SubDir, NewBaseName, TryBaseName );
        }

        public override object CreateNew( string SubDir, object Clone )
        {
            Script NewItem = base.CreateNew( SubDir, Clone ) as Script;
            if( NewItem != null )
            {
                Module module = null;

                // Only an AddRemoveItemModule clone carries a module; any other clone, or none,
                // files the script under the system order file. SubDir is used as the rate key.
                var addRemove = Clone as AddRemoveItemModule;
                if( addRemove != null )
                {
                    module = addRemove.Module;
                }

                GetOrderFile( module, SubDir ).Add( NewItem.RelativeFilePath );
            }
            return NewItem;
        }

        public override bool IsDirty
        {
            get
            {
                // The collection counts as dirty when its scripts are, or when any cached order
                // file has unsaved changes.
                if( base.IsDirty )
                {
                    return true;
                }

                foreach( var of in _OrderFiles.Values )
                {
                    if( of.IsDirty )
                    {
                        return true;
                    }
                }

                return false;
            }
            set
            {
                base.IsDirty = value;
            }
        }

        protected override void Load()
        {
            if( IsLoaded )
            {
                return;
            }

            base.Load();
        }

        public override bool Save()
        {
            // Scripts are saved first; if that fails, no order file is touched.
            if( !base.Save() )
            {
                return false;
            }

            bool Saved = false;
            foreach( var of in _OrderFiles.Values )
            {
                if( of.IsDirty )
                {
                    // Syncing before writing drops the names of scripts that no longer exist for
                    // that module and rate, and appends new ones.
                    of.SyncFiles();
                    if( !of.Save( null ) )
                    {
                        // A failed write returns at once, leaving this order file and any later
                        // ones dirty, so a later Save tries them again.
                        return false;
                    }
                    of.IsDirty = false;
                    Saved = true;
                }
            }

            if( Saved && UndoManager != null )
            {
                // Once order files were written, the undo manager's flag is brought in line with
                // the recomputed IsDirty.
                UndoManager.IsDirty = IsDirty;
            }

            return true;
        }

        /// <summary>
        /// Used as a dictionary key with the default value equality of a struct, comparing Module
        /// and the Rate string; a null Module selects the "Sys" order file.
        /// </summary>
        public struct OrderKey
        {
            public Module Module;
            public string Rate;
        }

        public OrderFile GetOrderFile( Module Module, string Rate )
        {
            var key = new OrderKey()
            {
                Module = Module,
                Rate = Rate,
            };

            OrderFile of = null;
            if( !_OrderFiles.TryGetValue( key, out of ) )
            {
                // The file name puts the collection's order prefix first. For OrderPrefix "Order",
                // rate "10Hz" and no module, this gives Calculations\10Hz\Order.Sys.txt; a module
                // uses its own prefix in place of Sys.
                string prefix = Module == null ? "Sys" : Module.prefix;
                of = new OrderFile( this, Module, Rate );
                of.RelativeFilePath = Path.Combine( _dirName, Rate, string.Format( "{1}.{0}.txt", prefix, _OrderPrefix ) );
                _OrderFiles.Add( key, of );
            }
            return of;
        }

        public class OrderFile : SolutionFile
        {
            BaseCalculationCollection _CalculationCollection;
            Module Module;
            string Rate;

            List<string> _Files;
            int _Order = 1;

            public OrderFile( BaseCalculationCollection collCalculation, Module Module, string Rate )
            {
                _CalculationCollection = collCalculation;
                this.Module = Module;
                this.Rate = Rate;
                // The order defaults to 1, or to the module's processorder when that parses as an
                // integer; a Process Order line in the file overrides it when the file is loaded.
                int Order;
                if( !string.IsNullOrEmpty( Module?.processorder ) && int.TryParse( Module.processorder, out Order ) )
                {
                    _Order = Order;
                }
            }

            public override bool IsLoaded
            {
                // Clearing _Files and _FileSet through IsLoaded makes the next access reload from
                // file.
                get { return _Files != null; }
                // The assigned value is not looked at: setting true clears the list just as false
                // does.
                set
                {
                    _Files = null;
                    _FileSet.Clear();
                }
            }

            HashSet<string> _FileSet = new HashSet<string>( StringComparer.OrdinalIgnoreCase );

            const string PROCESS_ORDER = "Process Order:";
            public override bool Load( string FilePath )
            {
                if( IsLoaded )
                {
                    return true;
                }

                if( FilePath == null )
                {
                    FilePath = this.FilePath;
                }

                // _Files is assigned before reading so that IsLoaded is already true. The Order
                // setter and Add called below each call Load again, and this makes those calls
                // return at once instead of recursing.
                _Files = new List<string>();

                bool Loaded = false;
                try
                {
                    // The file holds one name per line, plus an optional line starting with
                    // "Process Order:" followed by an integer, for example "Process Order:10".
                    foreach( string line in File.ReadLines( FilePath ) )
                    {
                        if( line.StartsWith( PROCESS_ORDER, StringComparison.OrdinalIgnoreCase ) )
                        {
                            int Order = 0;
                            if( int.TryParse( line.Substring( PROCESS_ORDER.Length ), out Order ) )
                            {
                                this.Order = Order;
                            }
                        }
                        else
                        {
                            Add( line.Trim(), false );
                        }
                    }
                    IsDirty = false;
                    Loaded = true;
                }
                catch( Exception )
                {
                }

                // If the file is missing or unreadable, the exception is swallowed and false is
                // returned. The empty list remains, though, so the file counts as loaded with no
                // entries and is not read again until IsLoaded is reset.
                return Loaded;
            }

            public override bool Save( string FilePath )
            {
                if( FilePath == null )
                {
                    FilePath = this.FilePath;
                }

                string Directory = Path.GetDirectoryName( FilePath );
                if( !System.IO.Directory.Exists( Directory ) )
                {
                    System.IO.Directory.CreateDirectory( Directory );
                }

                bool Saved = false;

                // FileMode.Create overwrites any existing file. The first line holds the order and
                // each following line one name, the same layout Load reads.
                using( StreamWriter fs = new StreamWriter( File.Open( FilePath, FileMode.Create ), Encoding.Default ) )
                {
                    try
                    {
                        fs.WriteLine( string.Format( "{0}{1}", PROCESS_ORDER, Order ) );

                        foreach( var line in Files )
                        {
                            fs.WriteLine( line );
                        }

                        Saved = true;
                    }
                    catch( Exception )
                    {
                    }
                }

                return Saved;
            }

            public void Add( string FilePath, bool RemoveExtension = true )
            {
                // Loading first guarantees that _Files exists and holds the saved entries before
                // the new name is appended.
                this.Load( null );
                // With RemoveExtension the name is stored without directory or extension, so
                // "10Hz\Speed.dat" becomes "Speed"; otherwise only the directory is dropped. A
                // name already present, compared ignoring case, is skipped, so each name appears
                // once.
                string File = RemoveExtension ? Path.GetFileNameWithoutExtension( FilePath ) : Path.GetFileName( FilePath );
                if( !_FileSet.Contains( File ) )
                {
                    _Files.Add( File );
                    _FileSet.Add( File );
                    IsDirty = true;
                }
            }

            public void Remove( string FilePath, bool RemoveExtension = true )
            {
                // The name is derived the same way as in Add. Only a name found in the set is
                // removed, together with its first occurrence in the list.
                string File = RemoveExtension ? Path.GetFileNameWithoutExtension( FilePath ) : Path.GetFileName( FilePath );
                if( _FileSet.Contains( File ) )
                {
                    _FileSet.Remove( File );
                    _Files.Remove( File );
                    IsDirty = true;
                }
            }

            public void Replace( IEnumerable<string> Files )
            {
                _Files.Clear();
                _Files.AddRange( Files );
                IsDirty = true;
            }

            public void SyncFiles()
            {
                string CalcExtension = _CalculationCollection.Extension;

                this.Load( null );

                // OrigSet starts with every current name. Names confirmed below are taken out, and
                // whatever is left at the end is removed from the order.
                HashSet<string> OrigSet = new HashSet<string>( _Files, StringComparer.OrdinalIgnoreCase );

                HashSet<string> AllFiles;

                // A path belongs to this rate when it contains the rate folder followed by a
                // backslash anywhere, ignoring case, such as "10Hz\".
                string subDir = Rate + "\\";

                List<string> Files;
                if( this.Module != null )
                {
                    Files = this.Module.Files;
                }
                else
                {
                    // The system order file lists calculations that no module references for this
                    // rate. Every module's calculation paths under the rate are gathered first,
                    // and each collection item whose relative path is not among them becomes a
                    // candidate.
                    Files = new List<string>();
                    AllFiles = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
                    foreach( Module module in Solution.Modules.List )
                    {
                        foreach( var line in module.Files )
                        {
                            if( line.IndexOf( subDir, StringComparison.OrdinalIgnoreCase ) >= 0 )
                            {
                                string Extension = Path.GetExtension( line );
                                if( string.Compare( Extension, CalcExtension, ignoreCase: true ) == 0 )
                                {
                                    if( !AllFiles.Contains( line ) )
                                    {
                                        AllFiles.Add( line );
                                    }
                                }
                            }
                        }
                    }

                    foreach( var calculation in _CalculationCollection.List )
                    {
                        string relPath = calculation.RelativeFilePath;
                        if( !AllFiles.Contains( relPath ) )
                        {
                            Files.Add( relPath );
                        }
                    }
                }

                // Existing entries keep their place and new ones go to the end. For example, in a
                // .dat collection an order of A, B with candidates 10Hz\B.dat and 10Hz\C.dat
                // becomes B, C: B stays, C is appended and A is removed.
                foreach( var line in Files )
                {
                    if( line.IndexOf( subDir, StringComparison.OrdinalIgnoreCase ) >= 0 )
                    {
                        string Extension = Path.GetExtension( line );
                        if( string.Compare( Extension, CalcExtension, ignoreCase: true ) == 0 )
                        {
                            string filePath = Path.GetFileNameWithoutExtension( line );
                            // The name is already stripped of its extension, so Add is told not to
                            // strip it again.
                            Add( filePath, false );
                            OrigSet.Remove( filePath );
                        }
                    }
                }

                foreach( string file in OrigSet )
                {
                    Remove( file, true );
                }
            }

            public override Console.Shared.UndoManager UndoManager
            {
                // Order files return no undo manager, so their edits are not undoable; their
                // changes are tracked only by IsDirty.
                get { return null; }
            }

            /// <summary>
            /// Both accessors load the file first. The getter therefore returns the file's value,
            /// and a value set here is not replaced by a later load.
            /// </summary>
            public int Order
            {
                get
                {
                    this.Load( null );
                    return _Order;
                }
                set
                {
                    this.Load( null );
                    _Order = value;
                }
            }

            public IEnumerable<string> Files
            {
                get
                {
                    this.Load( null );
                    return _Files;
                }
            }
        }
    }

    /// <summary>
    /// Handles scripts matching *.dat, with new files based on "NewCalc" and order files named
    /// Order.&lt;prefix&gt;.txt.
    /// </summary>
    public class CalculationCollection : BaseCalculationCollection
    {
        public CalculationCollection()
            : base( "Calculations", "*.dat", "Calc", "Order" )
        {
        }
    }

    public class PythonCalcsCollection : BaseCalculationCollection
    {
        /// <summary>
        /// Python scripts share the Calculations rate folders with the .dat calculations and are
        /// kept apart by the *.py pattern and the Order_py order files.
        /// </summary>
        public PythonCalcsCollection()
            : base( "Calculations", "*.py", "PythonCalc", "Order_py" )
        {
        }
    }
}
