using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SolutionBuilder
{
    public partial class MsgBox : XtraForm
    {
		public static DialogResult Show(string Text, MessageBoxButtons btns = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, IWin32Window Parent = null)
		{
			// With no owner given, the first open form is used, but only when this runs on that
			// form's thread; otherwise the box opens unowned.
			if (Parent == null && Application.OpenForms.Count > 0)
			{
				Form mf = Application.OpenForms[0];
				if (!mf.InvokeRequired)
					Parent = mf;
			}
			DialogResult r = XtraMessageBox.Show(Parent, Text, Resources.SOLUTIONBUILDER, btns, icon);
			// the keyboard goes back to the owner's focused control, as on Windows (Mono leaves that to a window
			// manager; without one no control had it and every key was dropped)
			Control c = Parent as Control;
			while (c is ContainerControl cc && cc.ActiveControl != null) c = cc.ActiveControl;
			c?.Focus();
			return r;
		}

        public MsgBox()
        {
            InitializeComponent();
            Text = Resources.SOLUTIONBUILDER;
        }

        public string Message { set { this.labelControl1.Text = value; } }
        public bool HasDontShow { set { this.checkDontShow.Visible = value; } }
        public bool DontShow { get { return checkDontShow.Checked; } }
    }
}
