/*
 * Holds one circuit's editable fields as strings and raises change notifications for most of them,
 * so a bound grid can follow edits; Test, BatteryID and CirIDOld are plain auto-properties that
 * raise none. The constructor records the starting circuit ID in CirIDOld, which the owning
 * collection compares against CirID when it saves. A row keeps no dirty state of its own and reads
 * it from the collection's undo manager. Find sends the searchable fields through FindHelper,
 * which either lists matches as CircuitsFindItem entries or replaces the text and writes it back
 * through the named property by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Console.Shared;

namespace SolutionData
{
    public class CircuitRow : SolutionItem, INotifyPropertyChanged
    {
        private string _Cycler;
        private string _CirAddress;
        private string _CirID;
        private string _CirMode;
        /// <summary>
        /// Starts as an empty string rather than null, though the constructor always overwrites it
        /// with the value it is given.
        /// </summary>
        private string _ChanAssign = "";
        private string _CanBus1;
        private string _CanBus2;
        private string _CanBus3;


        /// <summary>
        /// Arguments go through the property setters, so the bindable ones raise PropertyChanged.
        /// CirIDOld is set last to the same ID, so a freshly loaded row reads as not renamed.
        /// AddNew passes "" for every argument, which is how a new row gets an empty CirIDOld.
        /// </summary>
        public CircuitRow(CircuitsCollection parent, string Cycler, string CirAddr, string CirID, string CirMode, string ChanAssign, string Test, string BattID, string CanBus1, string CanBus2 , string CanBus3)
        {
            Collection = parent;
            this.Cycler = Cycler;
            this.CirAddress = CirAddr;
            this.CirID = CirID;
            this.CirMode = CirMode;
            this.ChanAssign = ChanAssign;
            this.Test = Test;
            this.BatteryID = BattID;
            this.CanBus1 = CanBus1;
            this.CanBus2 = CanBus2;
            this.CanBus3 = CanBus3;
            this.CirIDOld = CirID;
        }
        /// <summary>
        /// Always reports Unsupported, so a single row cannot be reloaded.
        /// </summary>
        public override ReloadResult Reload()
        {
            return ReloadResult.Unsupported;
        }

        public string Cycler
        {
            get
            {
                return _Cycler;
            }
            set
            {
                _Cycler = value;
                NotifyPropertyChanged("Cycler");
            }
        }

        public string CirAddress
        {
            get
            {
                return _CirAddress;
            }
            set
            {
                _CirAddress = value;
                NotifyPropertyChanged("CirAddress");
            }
        }

        public string CirID
        {
            get
            {
                return _CirID;
            }
            set
            {
                _CirID = value;
                NotifyPropertyChanged("CirID");
            }
        }

        public string CirMode
        {
            get
            {
                return _CirMode;
            }
            set
            {
                _CirMode = value;
                NotifyPropertyChanged("CirMode");
            }
        }

        public string ChanAssign
        {
            get
            {
                return _ChanAssign;
            }
            set
            {
                _ChanAssign = value;
                NotifyPropertyChanged("ChanAssign");
            }
        }

        public string CanBus1
        {
            get
            {
                return _CanBus1;
            }
            set
            {
                _CanBus1 = value;
                NotifyPropertyChanged("CanBus1");
            }
        }

        public string CanBus2
        {
            get { return _CanBus2; }
            set { _CanBus2 = value; NotifyPropertyChanged("CanBus2"); }
        }

        public string CanBus3
        {
            get { return _CanBus3; }
            set { _CanBus3 = value; NotifyPropertyChanged("CanBus3"); }
        }

        public string Test
        {
            get;
            set;
        }

        public string BatteryID
        {
            get;
            set;
        }

        public string CirIDOld { get; set; }

        /// <summary>
        /// Returns null because rows have no undo manager of their own; IsDirty uses the
        /// collection's instead.
        /// </summary>
        public override UndoManager UndoManager
        {
            get { return null; }
        }

        /// <summary>
        /// The getter and setter use different state: the getter asks the owning collection's undo
        /// manager, while the setter only updates the base flag, so setting false here does not
        /// change what the getter returns.
        /// </summary>
        public override bool IsDirty
        {
            get {
                return Collection.UndoManager.IsDirty;
            }
            set {
                base.IsDirty = value;
            }
        }

        /// <summary>
        /// Cycler, CirID, CirAddress, CirMode and ChanAssign are always searched, and the three CAN
        /// bus fields only when INI.IsSolutionPackOrModule() is true. Test and BatteryID are never
        /// searched.
        /// </summary>
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            this.FindHelper(Params, Found, "Cycler", Cycler);
            this.FindHelper(Params, Found, "CirID", CirID);
            this.FindHelper(Params, Found, "CirAddress", CirAddress);
            this.FindHelper(Params, Found, "CirMode", CirMode);
            this.FindHelper(Params, Found, "ChanAssign", ChanAssign);
            if (INI.IsSolutionPackOrModule())
            {
                this.FindHelper(Params, Found, "CanBus1", CanBus1);
                this.FindHelper(Params, Found, "CanBus2", CanBus2);
                this.FindHelper(Params, Found, "CanBus3", CanBus3);
            }
        }

        
        /// <summary>
        /// Runs once per search string. FieldName must exactly match a public property name,
        /// because on replace it is used to find the setter by reflection. Value is updated after
        /// each replacement, so the next search string is matched against the replaced text: with
        /// two search strings, a hit on the first is replaced before the second is tried.
        /// </summary>
        public void FindHelper(FindParams Params, List<FindItem> Found, String FieldName, String Value)
        {
            foreach (String SearchText in Params.SearchText)
            {
                List<Int32> ChannelFound = Console.Shared.FindHelper.FindChanInLine(Value, SearchText, Params.FindType, 0, -1);
                if (ChannelFound != null && ChannelFound.Count > 0)
                {
                    if (Params.IsReplacing)
                    {
                        int nFoundCount = 0;
                        string strNew = Value;
                        Console.Shared.FindHelper.ReplaceChanInLine(ref strNew, SearchText, Params.ReplaceText, ChannelFound, ref nFoundCount);
                        // Setting through the property raises PropertyChanged for that field, so
                        // bound views refresh.
                        GetType().GetProperty(FieldName).SetValue(this, strNew, null);
                        Value = strNew;

                        // Adds the number of matches found by FindChanInLine, not nFoundCount from
                        // the replace call.
                        Params.ReplaceCount += ChannelFound.Count;                       
                    }
                    else
                        Found.Add(new CircuitsFindItem(this, FieldName, Value));
                }
            }

        }


        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName would fill in the name when it is omitted, but every setter here passes
        /// it explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion


        private delegate void FindDelegate(FindParams Params, List<FindItem> Found);
   
    }

    public class CircuitsFindItem : FindItem
    {
        public CircuitRow CircuitRow { get { return Item as CircuitRow; } }

        public CircuitsFindItem(CircuitRow Item, String FieldName, String Text)
        {
            this.Item = Item;
            this.Text = Text;
            // The description names the row by its current CirID and the field that matched, using
            // the CIRCUITS_FIND resource as the format.
            this.Description = String.Format(Resources.CIRCUITS_FIND, Item.CirID, FieldName);
        }
    }


}
