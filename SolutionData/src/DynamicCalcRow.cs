/*
 * One row of a dynamic calculation: a customer name and a formula, with channel name, alias and
 * units looked up through the RDB once, in the constructor. Setters raise property-changed
 * notifications. Find passes the customer name, formula and alias to the parent's FindHelper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace SolutionData
{
    public class DynamicCalcRow : Console.Shared.INotifyPropertyChangedImpl
    {
        //Convenient constructor
        public DynamicCalcRow(DynamicCalc parent, string strCustName, string strFormula)
        {
            this.Parent = parent;
            this._CustName = strCustName;
            this._Formula = strFormula;

            //Get Channel Name
            StringBuilder buf = new StringBuilder(256);
            // On an RDB error the channel name stays empty, and GetChannelAlias then returns ""
            // immediately.
            if (Console.Shared.RDB.RDBGetHandleRead(strCustName, "Channel Name", buf) == (int)(Console.Shared.RDB_ERROR.RDB_NOERR))
                this._ChanName = buf.ToString();

            // Must follow the channel name lookup, because alias and units are read by channel
            // name, not by customer name.
            this._Alias = GetChannelAlias(this._ChanName);
            this._Units = GetChannelUnits(this._ChanName);
        }

        public DynamicCalc Parent { get; set; }

        /// <summary>
        /// Returns the RDB "Units Label" value, or "" when the read fails.
        /// </summary>
        public string GetChannelUnits(string ChanName) {
            StringBuilder buf = new StringBuilder(256);
            if (Console.Shared.RDB.RDBGetHandleRead(ChanName, "Units Label", buf) == (int)(Console.Shared.RDB_ERROR.RDB_NOERR))
                return buf.ToString();

            return "";
        }

        /// <summary>
        /// Uses the RDB alias when it differs from the channel name; otherwise it reads the Alias
        /// field from the channel's DB file. Returns "" on any failed step.
        /// </summary>
        public string GetChannelAlias(string ChanName) {
            if (ChanName.Length == 0)
            {
                return "";
            }

            StringBuilder buf = new StringBuilder(256);
            if (Console.Shared.RDB.RDBGetHandleRead(ChanName, "Alias", buf) != (int)(Console.Shared.RDB_ERROR.RDB_NOERR))
            {
                return "";
            }
            string chanAlias = buf.ToString();
            // An alias equal to the channel name is treated as unset, which triggers the DB file
            // lookup below.
            if (chanAlias != ChanName)
            {
                return chanAlias;
            }

            var DBFilePath = "";
            if (Console.Shared.RDB.RDBGetDBFile(ChanName, out DBFilePath) != (int)(Console.Shared.RDB_ERROR.RDB_NOERR))
            {
                return "";
            }

            var hDBFileSupp = Console.Shared.DBFileSupp.New();
            if (!Console.Shared.DBFileSupp.Load(hDBFileSupp, DBFilePath))
            {
                return "";
            }

            // Reuses the 256-character buffer, passing its capacity as the size limit.
            if (Console.Shared.DBFileSupp.GetChannelFieldValue(hDBFileSupp, ChanName, "Alias", buf, buf.Capacity))
            {
                return buf.ToString();
            }

            return "";
        }

        private string _CustName = "";
        public string CustomerName {
            get {
                return _CustName;
            }
            set
            {
                this._CustName = value;
                this.NotifyPropertyChanged(nameof(CustomerName));
            }
        }

        private string _Formula = "";
        public string Formula {
            get {
                return _Formula;
            }
            set
            {
                this._Formula = value;
                this.NotifyPropertyChanged(nameof(Formula));
            }
        }

        private string _Alias = "";
        public string Alias {
            get {
                return _Alias;
            }
            set
            {
                this._Alias = value;
                this.NotifyPropertyChanged(nameof(Alias));
            }
        }

        private string _Units = "";
        public string Units {
            get {
                return _Units;
            }
            set
            {
                this._Units = value;
                this.NotifyPropertyChanged(nameof(Units));
            }
        }

        /// <summary>
        /// Set only in the constructor and not exposed; it is used just to look up alias and units.
        /// </summary>
        private string _ChanName = "";
        public void Find(FindParams Params, List<FindItem> Found)
        {
            // Label passed to FindHelper for every match in this row; units are not searched.
            var setdate = "Dynamic Calculation";
            this.Parent.FindHelper(setdate, this, Params, Found, nameof(CustomerName), CustomerName);
            this.Parent.FindHelper(setdate, this, Params, Found, nameof(Formula), Formula);
            this.Parent.FindHelper(setdate, this, Params, Found, nameof(Alias), Alias);

        }

    }
}
