/*
 * Property-grid editors that open a modal channel-name dialog and return the chosen name as the
 * new value. ChannelEditor's designer entry point finds an APID on the edited object or its
 * nearest AutomationParent, then calls the string overload, which builds a flags word from
 * CASTrace and CASStatChan and reopens the dialog while NumericOnly rejects a virtual-string
 * channel. The derived editors only preset those properties in their constructors.
 * StandardChannelEditor stands apart: one dialog call, fixed flags, and only the edited object's
 * own APID.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;

namespace Console.Shared
{
    /// <summary>
    /// .NET designer hint for ChannelNameAttribute. Passes the NumericOnly boolean if using a numerical
    /// restricted ChannelNameAttribute.
    /// </summary>
    public class ChannelEditor : UITypeEditor
    {
        public bool NumericOnly { get; set; }
        public bool CASTrace { get; set; }
        public bool CASStatChan { get; set; }
        public ChannelEditor()
        {
            NumericOnly = false;
        }

        public ChannelEditor(bool _NumericOnly)
        {
            this.NumericOnly = _NumericOnly;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        bool _InEdit;

        /// <summary>
        /// Keeps the first non-empty APID found walking up AutomationParent. For example, an object
        /// with APID "" whose parent has "P1" uses "P1". If nothing in the chain has one, apid
        /// stays empty.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string apid = "";
            IAutomationSupport aci = context.Instance as IAutomationSupport;
            while (aci != null)
            {
                if (aci.APID != "")
                {
                    apid = aci.APID;
                    break;
                }
                aci = aci.AutomationParent;

            }
            object ret = value;
            // A call that arrives while this editor instance is already running the dialog returns
            // value unchanged instead of opening a second dialog.
            if (!_InEdit)
            {
                _InEdit = true;
                ret = EditValue(apid, value, context.Instance);
                _InEdit = false;
            }
            return ret;
        }

        public object EditValue(string apid, object value, object context=null)
        {
            StringBuilder dirtystring = new StringBuilder(256);
            string editstring = value as string;
            // Base flags are 4. CASTrace adds 16, and CASStatChan adds 32 and 64, so a
            // StatChannelEditor passes 100 and a TraceChannelEditor passes 20.
            uint flags = 4u;
            if(CASTrace)
            {
                flags |= 16u;
            }
            if(CASStatChan)
            {
                flags |= 32u;
                flags |= 64u;
            }
            while (true) 
            {
                // A result of 1 means a name was written into dirtystring, whose capacity of 256
                // is passed as the buffer limit. Any other result ends the loop.
                if (1 == Displays.SelectChannelNameEx2(editstring, dirtystring, dirtystring.Capacity, 
                    flags, 
                    INI.IsSolutionBcTS(), 
                    apid,
                    context))
                {
                    // A NumericOnly editor that receives a virtual-string channel shows the
                    // message and reopens the dialog. Every other accepted name returns at once.
                    if (NumericOnly && RDB.GetChanType(RDB.GetChannelType(dirtystring.ToString())).StartsWith("Virtual String"))
                        DevExpress.XtraEditors.XtraMessageBox.Show(Resources.VSNotAllowed, Form.ActiveForm.Text);
                    else
                        return dirtystring.ToString();
                }
                else
                    break;
            }
            // Cancelling returns the incoming value object untouched, even when it is not a
            // string.
            return value;
        }
    }

    /// <summary>
    /// Strongly typed editor for channel with all numeric data types allowed.
    /// </summary>
    public class NumericChannelEditor : ChannelEditor
    {
        public NumericChannelEditor()
        {
            NumericOnly = true;
        }
    }

    /// <summary>
    /// Strongly typed editor for channel with all numeric data types allowed.
    /// </summary>
    public class TraceChannelEditor : NumericChannelEditor
    {
        public TraceChannelEditor()
        {
            CASTrace = true;
        }
    }

    public class StatChannelEditor : ChannelEditor
    {
        public StatChannelEditor()
        {
            CASStatChan = true;
        }
    }

    /// <summary>
    /// .NET designer hint for ChannelNameAttribute. Passes the NumericOnly boolean if using a numerical
    /// restricted ChannelNameAttribute.
    /// </summary>
    public class StandardChannelEditor : UITypeEditor
    {
        public StandardChannelEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Unlike ChannelEditor, this accepts a null context, does not search parents for an APID,
        /// and has neither a NumericOnly check nor a re-entry guard.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            StringBuilder dirtystring = new StringBuilder(256);
            string editstring = value as string;
            string apid = "";
            if(context != null)
            {
                IAutomationSupport iAutomationSupport = context.Instance as IAutomationSupport;
                apid = iAutomationSupport != null ? iAutomationSupport.APID : "";
            }
            if (1 == Displays.SelectChannelNameEx(editstring, dirtystring, dirtystring.Capacity,
                4u, 
                INI.IsSolutionBcTS(),
                apid))
            {
                return dirtystring.ToString();
            }
            // On cancel this returns value as string, so a non-string value comes back as null.
            return editstring;
        }
    }
}
