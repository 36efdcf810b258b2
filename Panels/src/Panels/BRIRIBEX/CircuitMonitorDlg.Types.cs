/*
 * Declares two data holders nested in the circuit monitor form: a row record pairing a label and
 * channel name with a realtime value and display flags, and a set of current, voltage and power
 * setpoints kept as text.
 */
using System;
using System.Drawing.Imaging;
using System.Windows;

using Console;
using Console.Shared;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraCharts;
using DevExpress.Utils;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Desing;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Linear;

namespace Panels.BRIRIBEX
{
    public partial class CircuitMonitorDlg : DevExpress.XtraEditors.XtraForm
    {
        public class CIRMON_ROW_ITEM
        {
            public string   strLabel;
            public string   strChanName;
            public RealtimeValue rtv;
            public int      iFieldType;
            public bool     bLabelAsAlias;
            public bool     bPackItem;

            public CIRMON_ROW_ITEM()
            {
            }
        }

        private class SchSetPoints
        {
            public string strCirID;
            public string mode;
            public string current;
            public string voltage;
            public string power;

            /// <summary>
            /// Setpoints start as the literal "0", so an unset value differs in form from one
            /// stored through SetValue.
            /// </summary>
            public SchSetPoints()
            {
                current = "0";
                voltage = "0";
                power = "0";
            }
            /// <summary>
            /// Type matching is case-sensitive, and any type other than Current, Voltage or Power
            /// is ignored.
            /// </summary>
            public void SetValue(string type, string value)
            {
                if (type == "Current")
                {
                    // The "#.000" format drops the leading zero: 0.5 becomes ".500" and 12 becomes
                    // "12.000"; non-numeric text throws FormatException.
                    current = System.Convert.ToDouble(value).ToString("#.000");
                }
                else if (type == "Voltage")
                {
                    voltage = System.Convert.ToDouble(value).ToString("#.000");
                }
                else if (type == "Power")
                {
                    power = System.Convert.ToDouble(value).ToString("#.000");
                }
            }
        }
    }
}
