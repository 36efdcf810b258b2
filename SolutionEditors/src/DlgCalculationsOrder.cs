/*
 * Lets the user reorder the file list of a calculation order file by dragging entries in a list
 * box. DlgCalculationsOrder copies the order file's Files into a ReorderListBoxControl when it is
 * built, and writes the list back in its new order only when the dialog closes with OK. Any other
 * close leaves the order file untouched. ReorderListBoxControl passes drag state between its
 * handlers: MouseDown records the press point, MouseMove starts a drag once the pointer leaves the
 * system drag rectangle, and DragDrop moves the pressed item to the item under the drop point.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SolutionData;
using Console;
using SolutionEditors;

namespace SolutionEditors
{
    public class DlgCalculationsOrder : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The order file given by the caller; its Files seed the list, and it receives the
        /// reordered names on an OK close.
        /// </summary>
        private BaseCalculationCollection.OrderFile _OrderFile;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private ReorderListBoxControl listBoxControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;

        public DlgCalculationsOrder(SolutionData.BaseCalculationCollection.OrderFile OrderFile, string Name)
        {
            InitializeComponent();

            // The caption and label text come from resources and are used as format strings, with
            // Name filling their placeholder.
            this.Text = String.Format(this.Text, Name);
            this.labelControl1.Text = String.Format(this.labelControl1.Text, Name);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgCalculationsOrder_FormClosing);

            _OrderFile = OrderFile;
            foreach (string fileName in _OrderFile.Files)
            {
                listBoxControl1.Items.Add(fileName);
            }

        }

        private void DlgCalculationsOrder_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, the close box or any other non-OK close writes nothing back.
            if (this.DialogResult != DialogResult.OK) return;
            // The names go back in the order now shown, so each drag done in the dialog becomes
            // the new file order.
            _OrderFile.Replace(listBoxControl1.Items.Cast<String>());
            _OrderFile.IsDirty = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCalculationsOrder));
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.listBoxControl1 = new ReorderListBoxControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // listBoxControl1
            // 
            this.listBoxControl1.AllowDrop = true;
            resources.ApplyResources(this.listBoxControl1, "listBoxControl1");
            this.listBoxControl1.Name = "listBoxControl1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl1.Name = "labelControl1";
            // 
            // DlgCalculationsOrder
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.listBoxControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCalculationsOrder";
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).EndInit();
            this.ResumeLayout(false);
        }
    }


    public class ReorderListBoxControl : DevExpress.XtraEditors.ListBoxControl
    {
        /// <summary>
        /// Client point of the last press over an item, or Point.Empty when the press missed every
        /// item; Point.Empty also serves as the "no drag" marker.
        /// </summary>
        private System.Drawing.Point _ptDrag;

        public ReorderListBoxControl()
            : base()
        {
            this.AllowDrop = true;
            this.MouseDown += new MouseEventHandler(this.ListBoxControl1_MouseDown);
            this.MouseMove += new MouseEventHandler(this.ListBoxControl1_MouseMove);
            this.DragOver += new DragEventHandler(this.ListBoxControl1_DragOver);
            this.DragDrop += new DragEventHandler(this.ListBoxControl1_DragDrop);

        }

        private void ListBoxControl1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            DevExpress.XtraEditors.ListBoxControl lb = sender as DevExpress.XtraEditors.ListBoxControl;
            if (sender != this) return;

            System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
            pt = lb.PointToClient(pt);

            // The source index comes from the recorded press point, not from the current
            // selection.
            int fromIndex = lb.IndexFromPoint(_ptDrag);
            int toIndex = lb.IndexFromPoint(pt);

            // Dropping on the same item, or below the list when the dragged item is already last,
            // would leave the order unchanged.
            if (toIndex == fromIndex) return;
            else if (-1 == toIndex && fromIndex == lb.Items.Count - 1) return;


            object item = lb.Items[fromIndex];

            if (-1 == toIndex)
            {
                lb.Items.Add(item);
                lb.SelectedIndex = lb.Items.Count - 1;
            }
            else
            {
                lb.Items.Insert(toIndex, item);
                lb.SelectedIndex = toIndex;
                // Inserting before the original shifts it down by one. Example: with A,B,C,D,
                // dragging D (3) onto B (1) gives A,D,B,C,D, and the old D is now at 4, leaving
                // A,D,B,C.
                if (fromIndex > toIndex) fromIndex++;
            }
            lb.Items.RemoveAt(fromIndex);

        }

        private void ListBoxControl1_DragOver(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void ListBoxControl1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DevExpress.XtraEditors.ListBoxControl lb = sender as DevExpress.XtraEditors.ListBoxControl;

            if (e.Button == MouseButtons.Left && _ptDrag != System.Drawing.Point.Empty)
            {
                // A drag starts only after the pointer moves farther than the system drag size, so
                // plain clicks still select.
                if (Math.Abs(e.X - (_ptDrag.X)) > SystemInformation.DragSize.Width || Math.Abs(e.Y - (_ptDrag.Y)) > SystemInformation.DragSize.Height)
                    lb.DoDragDrop(sender, DragDropEffects.Move);
            }

        }

        private void ListBoxControl1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DevExpress.XtraEditors.ListBoxControl lb = sender as DevExpress.XtraEditors.ListBoxControl;
            _ptDrag = new System.Drawing.Point(e.X, e.Y);
            if (-1 == lb.IndexFromPoint(_ptDrag)) _ptDrag = System.Drawing.Point.Empty;
        }

    }
}
