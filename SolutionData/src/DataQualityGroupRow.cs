/*
 * Represents one row of a data quality group, with five tab-separated fields in order: Channel,
 * Status, Low, High and SigmaValue. The setters raise change notifications but do not mark
 * anything dirty. Validate checks the fields in that order and returns the first error message, or
 * null if all pass. The checks use RDB handle lookups to tell numeric channels from string
 * channels. They also use the parent group to reject a channel that another row already uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolutionData
{
    public class DataQualityGroupRow : DelimitedFieldRow
    {
        public const string ACTIVE = "Active";
        public const string INACTIVE = "Inactive";

        /// <summary>
        /// With Fields null, _Fields is left as the base class provides it; otherwise the line is
        /// split on tabs.
        /// </summary>
        public DataQualityGroupRow(DataQualityGroup Parent, string Fields = null)
        {
            this.Parent = Parent;
            if(Fields!=null)
                this._Fields = Fields.Split('\t').ToList();
        }

        public DataQualityGroup Parent { get; set; }

        public string Channel
        {
            get { return GetField(0); }
            set
            {
                SetField(0, value);
                NotifyPropertyChanged("Channel");
            }
        }

        public string Status
        {
            get { return GetField(1); }
            set
            {
                SetField(1, value);
                NotifyPropertyChanged("Status");
            }
        }

        public string Low
        {
            get { return GetField(2); }
            set
            {
                SetField(2, value);
                NotifyPropertyChanged("Low");
            }
        }

        public string High
        {
            get { return GetField(3); }
            set
            {
                SetField(3, value);
                NotifyPropertyChanged("High");
            }
        }

        public string SigmaValue
        {
            get { return GetField(4); }
            set
            {
                SetField(4, value);
                NotifyPropertyChanged("SigmaValue");
            }
        }

        /// <summary>
        /// Always emits exactly five fields, so any extra parsed fields are dropped. For example,
        /// Channel "T1", Status "Active", Low "0", High "10" and SigmaValue "3" give
        /// "T1\tActive\t0\t10\t3".
        /// </summary>
        public override string ToString()
        {
            string sLine = "";
            for (int i = 0; i < 5; i++)
            {
                if (i > 0)
                    sLine += "\t";

                sLine += GetField(i);
            }
            return sLine;
        }

        private bool IsNumber(string Text, ref double Value)
        {
            if (Double.TryParse(Text, out Value))
            {
                return true;
            }
            // TryParse leaves 0 on failure; NaN is set instead so callers can tell that no number
            // was found.
            Value = Double.NaN;
            return false;
        }

        private bool IsNumericChannel(string ChannelName)
        {
            int lHandle = -1;
            short Type = -1;

            // A nonzero return means the name is not a known channel.
            short nRc = Console.Shared.RDB.RDBGetHandle(ChannelName, "Channel Name", ref Type, ref lHandle);
            if (nRc != 0)
            {
                return false;
            }

            // The channel counts as numeric when this "String Value" lookup fails (nonzero
            // return), and as a string channel when it succeeds.
            nRc = Console.Shared.RDB.RDBGetHandle(ChannelName, "String Value", ref Type, ref lHandle);

            if (nRc != 0)
            {
                // this is a valid numeric channel...
                return true;
            }
            else
            {
                // not numeric, so evidently this is a string channel...
                return false;
            }

        }

        /// <summary>
        /// Text is trimmed first. A channel name leaves Value untouched, so a caller that starts
        /// with NaN skips the Low/High comparison. For example, Low "5" with High "Chan1" passes
        /// without any comparison.
        /// </summary>
        private bool IsNumberOrChannel(string Text, ref double Value)
        {
            Text = Text.Trim();

            if (IsNumber(Text, ref Value))
                return true;

            return IsNumericChannel(Text);
        }

        /// <summary>
        /// Ignore is passed through to the duplicate-channel check so the row being edited can be
        /// excluded.
        /// </summary>
        public string Validate(DataQualityGroupRow Ignore=null)
        {
            string result;

            result = ValidateField("Channel", Channel, Ignore);
            if (!String.IsNullOrEmpty(result)) return result;
            result = ValidateField("Status", Status, Ignore);
            if (!String.IsNullOrEmpty(result)) return result;
            result = ValidateField("Low", Low, Ignore);
            if (!String.IsNullOrEmpty(result)) return result;
            result = ValidateField("High", High, Ignore);
            if (!String.IsNullOrEmpty(result)) return result;
            result = ValidateField("SigmaValue", SigmaValue, Ignore);
            if (!String.IsNullOrEmpty(result)) return result;

            return null;
        }
        /// <summary>
        /// Field names are matched case-sensitively. An unknown name returns null, which reads as
        /// valid.
        /// </summary>
        public string ValidateField(string Name, string Text, DataQualityGroupRow Ignore = null)
        {
            if (String.Compare(Name, "Channel") == 0)
            {
                if (!IsNumericChannel(Text))
                {
                    return String.Format(Resources.ERR_DQG_NOT_NUMERIC_CHANNEL, Name);
                }

                if (Parent != null)
                {
                    if (Parent.ChannelExists(Text, Ignore))
                    {
                        return String.Format(Resources.ERR_DQG_DUPLICATE_CHANNEL, Text);
                    }
                }
            }
            else if (String.Compare(Name, "Status") == 0)
            {

                // Only the exact, case-sensitive strings "Active" and "Inactive" are accepted.
                if (String.Compare(Text, ACTIVE) != 0 && String.Compare(Text, INACTIVE) != 0)
                {
                    return String.Format(Resources.ERR_DQG_INVALID_STATUS, Text);
                }
            }
            else if (String.Compare(Name, "Low") == 0)
            {
                double low = Double.NaN;

                if (!IsNumberOrChannel(Text, ref low))
                {
                    return String.Format(Resources.ERR_DQG_NOT_NUMBER_OR_CHANNEL, Name);
                }

                double high = Double.NaN;

                if (IsNumberOrChannel(High, ref high))
                {
                    if (!Double.IsNaN(low) && !Double.IsNaN(high))
                    {
                        // Equal values pass. For example, Low "20" with High "10" returns
                        // ERR_DQG_LOW_TOO_HIGH.
                        if (low > high)
                        {
                            return Resources.ERR_DQG_LOW_TOO_HIGH;
                        }
                    }
                }
            }
            else if (String.Compare(Name, "High") == 0)
            {
                double high = Double.NaN;

                if (!IsNumberOrChannel(Text, ref high))
                {
                    return String.Format(Resources.ERR_DQG_NOT_NUMBER_OR_CHANNEL, Name);
                }

                double low = Double.NaN;

                if (IsNumberOrChannel(Low, ref low))
                {
                    if (!Double.IsNaN(low) && !Double.IsNaN(high))
                    {
                        if (high < low)
                        {
                            return Resources.ERR_DQG_HIGH_TOO_LOW;
                        }
                    }
                }

            }
            else if (String.Compare(Name, "SigmaValue") == 0)
            {
                double d = 0.0;

                // Unlike Low and High, a channel name is not accepted here.
                if (!IsNumber(Text.Trim(), ref d))
                {
                    return String.Format(Resources.ERR_DQG_NOT_NUMBER, Name);
                }
            }

            return null;
        }

        /// <summary>
        /// Only Channel, Low and High are searched; Status and SigmaValue are not.
        /// </summary>
        public void Find(FindParams Params, List<FindItem> Found)
        {
            string type = Resources.DATA_QUALITY_GROUP;
            Parent.FindHelper(type, this, Params, Found, "Channel", Channel);
            Parent.FindHelper(type, this, Params, Found, "Low", Low);
            Parent.FindHelper(type, this, Params, Found, "High", High);
        }

    }
}
