/*
 * Represents one "+delay SET channel value" line as whitespace-split fields: 0 is the delay, 1 the
 * SET keyword, 2 the channel and 3 the set value. The constructor strips plus signs from the
 * delay, and ToString puts one back and always writes the keyword as "SET". The channel's Alias
 * and Customer Name are read from RDB when the row is built and whenever ChannelName changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Console.Shared;

namespace SolutionData
{
    public class SetValueTablesRow : DelimitedFieldRow
    {
        public const string DefaultDelay = "0.00";
        public const string DefaultSetValue = "0.0";
        
        /// <summary>
        /// An empty Line gives an empty field list, which is how rows added from the grid start.
        /// </summary>
        public SetValueTablesRow(SetValueTables Parent, string Line)
        {
            this.Parent = Parent;
            //Split line with blank chars for whole string (not only first char).
            _Fields = new List<string>(Line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            if (_Fields.Count > 0)
            {
				//Remove "+" sign from delay time
                _Fields[0] = _Fields[0].Replace("+", "");
            }
			
			UpdateNames();
        }

        public SetValueTables Parent { get; set; }

        string _Alias = "";
        string _CustomerName = "";

        public string Delay
        {
            get
            {
                return GetField(0);
            }
            set
            {
                SetField(0, value);
                NotifyPropertyChanged();
            }
        }

        public string ChannelName
        {
            get
            {
                return GetField(2);
            }
            set
            {
                SetField(2, value);
                UpdateNames();
                NotifyPropertyChanged();
            }
        }

        //Allow set/modify sequencer values by using the Alias or Customer Name
        public string Alias
        {
            get
            {
                return _Alias;
            }
        }

        //Allow set/modify sequencer values by using the Alias or Customer Name
        public string CustomerName
        {
            get
            {
                return _CustomerName;
            }
        }

        /// <summary>
        /// Reads the channel's "Alias" and "Customer Name" from RDB; a value equal to the channel
        /// name is treated as none. The read results are not checked.
        /// </summary>
        public void UpdateNames()
        {
            //Allow set/modify sequencer values by using the Alias or Customer Name
            // Read alias
            System.Text.StringBuilder sb = new System.Text.StringBuilder(Console.Shared.calneNixLimits.MAXPARAMIDLEN+1);  
            Console.Shared.RDB.RDBGetHandleRead(ChannelName, "Alias", sb);           
            _Alias = sb.ToString();
            if (ChannelName == _Alias) { _Alias = ""; }

            // Read customer name
            sb.Clear();
            Console.Shared.RDB.RDBGetHandleRead(ChannelName, "Customer Name", sb);
            _CustomerName = sb.ToString();
            if (ChannelName == _CustomerName) { _CustomerName = ""; }
        }

        public string SetValue
        {
            get
            {
                return GetField(3);
            }
            set
            {
                SetField(3, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Needs at least three whitespace tokens with the second equal to SET in any case, e.g.
        /// "+0.5 set OUT1 1" passes and "$PROCEDURE T level=0" does not.
        /// </summary>
        internal static bool IsSetValueRowLine(String line)
        {
            var fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return (fields.Length > 2) && String.Compare(fields[1], "SET", StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Rebuilds the line with single spaces: an empty delay becomes "0.00", a delay gets a
        /// leading "+", and field 1 is always "SET". Any empty later field makes the whole line "",
        /// which Save drops. For example ["1.5","set","OUT1","2"] gives "+1.5 SET OUT1 2".
        /// </summary>
        public override string ToString()
        {
            var line = new StringBuilder();
            for (int i = 0; i < _Fields.Count; ++i)
            {
                if (i > 0)
                {
                    line.Append(" ");
                }

                string temp = "";
                switch (i)
                {
                    case 0:
                        temp = _Fields[i];
                        if (temp.Length <= 0)
                        {
                            temp = DefaultDelay;
                        }
                        else if (!temp.StartsWith("+", StringComparison.InvariantCulture))
                        {
                            temp = "+" + temp;
                        }
                        break;
                    case 1:
                        temp = "SET";
                        break;
                    default:
                        temp = _Fields[i];
                        if (temp.Length <= 0)
                        {
                            return "";
                        }
                        break;
                }
                
                line.Append(temp);
            }              

            return line.ToString();
        }

        /// <summary>
        /// Searches the delay, channel and value through the parent's FindHelper, labelled with the
        /// SET_VALUE_TABLE resource.
        /// </summary>
        public void Find(FindParams Params, List<FindItem> Found)
        {
            Parent.FindHelper(Resources.SET_VALUE_TABLE, this, Params, Found, "Delay", Delay);
            Parent.FindHelper(Resources.SET_VALUE_TABLE, this, Params, Found, "ChannelName", ChannelName);
            Parent.FindHelper(Resources.SET_VALUE_TABLE, this, Params, Found, "SetValue", SetValue);
        }

    }
}
