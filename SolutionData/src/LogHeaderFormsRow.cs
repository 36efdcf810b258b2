/*
 * Wraps one tab-separated log header form line and exposes its eight positions as named string
 * properties. Each setter writes its field and raises a change notification. Len and Dec are not
 * separate fields: both read and rewrite the "length.decimals" text at position 3. ToString joins
 * the fields back with tabs so the owning file can save them, and Find hands the channel name to
 * the owner's search helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Console.Shared;

namespace SolutionData
{
    /// <summary>
    /// Unlike LimitRow, setters here do not track a dirty flag; the owning file sets its own
    /// IsDirty on add or remove.
    /// </summary>
    public class LogHeaderFormsRow : DelimitedFieldRow
    {
        public LogHeaderForms Parent { get; set; }

        public const char FieldSeparator = '\t';
        
        /// <summary>
        /// An empty line gives one empty field, so ChannelName reads as "".
        /// </summary>
        public LogHeaderFormsRow(LogHeaderForms Parent, string Line)
        {
            this.Parent = Parent;

            _Fields = new List<string>(Line.Split(FieldSeparator));
        }
        
        public string ChannelName
        {
            get
            {
                return GetField(0);
            }
            set
            {
                SetField(0, value);
                NotifyPropertyChanged("ChannelName");
            }
        }

        public string Type
        {
            get
            {
                return GetField(1);
            }
            set
            {
                SetField(1, value);
                NotifyPropertyChanged("Type");
            }
        }

        public string Format
        {
            get
            {
                return GetField(2);
            }
            set
            {
                SetField(2, value);
                NotifyPropertyChanged("Format");
            }
        }

        /// <summary>
        /// Holds length and decimals together as "length.decimals", e.g. "8.2".
        /// </summary>
        public string LenDec
        {
            get
            {
                return GetField(3);
            }
            set
            {
                SetField(3, value);
                NotifyPropertyChanged("LenDec");
            }
        }

        /// <summary>
        /// Text before the first '.', e.g. "8.2" gives "8" and "8" gives "8".
        /// </summary>
        public string Len
        {
            get
            {
                string val = LenDec;
                string[] Flds = LenDec.Split(new char[] { '.' });
                if (Flds.Length >= 1)
                {
                    val = Flds[0];
                }
                return val;
            }
            // Rebuilds the text with the current decimals, e.g. Len = "10" with Dec "2" gives
            // "10.2"; with no decimals it gives "10.".
            set
            {
                LenDec = value + "." + Dec;
                NotifyPropertyChanged("Len");
            }
        }

        /// <summary>
        /// Text after the first '.', or empty when there is no '.', e.g. "8" gives "".
        /// </summary>
        public string Dec
        {
            get
            {
                string val = "";
                string[] Flds = LenDec.Split(new char[] { '.' });
                if (Flds.Length >= 2)
                {
                    val = Flds[1];
                }
                return val;
            }
            // Rebuilds the text with the current length, e.g. Dec = "2" on "8" gives "8.2".
            set
            {

                LenDec = Len + "." + value;
                NotifyPropertyChanged("Dec");
            }
        }

        public string Picklist
        {
            get
            {
                return GetField(4);
            }
            set
            {
                SetField(4, value);
                NotifyPropertyChanged("Picklist");
            }
        }

        public string ColumnNumber
        {
            get
            {
                return GetField(5);
            }
            set
            {
                SetField(5, value);
                NotifyPropertyChanged("ColumnNumber");
            }
        }

        public string FormRecord
        {
            get
            {
                return GetField(6);
            }
            set
            {
                SetField(6, value);
                NotifyPropertyChanged("FormRecord");
            }
        }

        public string Prompt
        {
            get
            {
                return GetField(7);
            }
            set
            {
                SetField(7, value);
                NotifyPropertyChanged("Prompt");
            }
        }

        /// <summary>
        /// Only the channel name is offered to the search, labelled with the log header form
        /// resource text.
        /// </summary>
        public void Find(FindParams Params, List<FindItem> Found)
        {
            Parent.FindHelper(Resources.LOG_HEADER_FORM, this, Params, Found, "ChannelName", ChannelName);
        }

        /// <summary>
        /// Joins every field with tabs, so the saved line keeps the field count it was loaded with.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < _Fields.Count; i++)
            {
                if (i > 0)
                    sb.Append(FieldSeparator);

                sb.Append(_Fields[i]);
            }

            return sb.ToString();
        }
        
    }
}
