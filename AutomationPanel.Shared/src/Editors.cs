namespace Console.Shared
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;

#if STANDARDCHANNELEDITOR_024 // a second copy of 028's StandardChannelEditor (Shared/ChannelEditor.cs), which is built
    public class StandardChannelEditor : System.Drawing.Design.UITypeEditor
    {
        public StandardChannelEditor() { }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal means the grid shows a "..." button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            System.Text.StringBuilder sbValue = new System.Text.StringBuilder(256);
            string strOldName = value as string;
            // Stays empty when there is no context or the instance lacks IAutomationSupport, so
            // the selector runs with no APID.
            string strSelectAPID = "";
            if (context != null)
                if (context.Instance is Console.Shared.IAutomationSupport)
                {
                    Console.Shared.IAutomationSupport PlayerObj = context.Instance as Console.Shared.IAutomationSupport;
                    strSelectAPID = PlayerObj.APID;
                }


            // Returns the chosen name only when the selector returns 1; any other result leaves
            // the property at its old value. The builder's capacity is passed as the buffer size.
            if (1 == Displays.SelectChannelNameEx(strOldName, sbValue, sbValue.Capacity, 4u, INI.IsSolutionBcTS(), strSelectAPID))
            {
                return sbValue.ToString();
            }
            return strOldName;
        }
    }
#endif


    public class CollectionEditorNoCancel : CollectionEditor
    {
        public CollectionEditorNoCancel(Type type) : base(type) { }

        protected CollectionForm CollectionFormInstance { set; get; }

        protected override CollectionForm CreateCollectionForm()
        {
            this.CollectionFormInstance = base.CreateCollectionForm();
            // Hides and disables the dialog's CancelButton, so it can be closed but not cancelled
            // through that button.
            var btnCancel = (this.CollectionFormInstance.CancelButton as System.Windows.Forms.Button);
            btnCancel.Visible = false;
            btnCancel.Enabled = false;
            return this.CollectionFormInstance;
        }
    }
}
