/*
 * Shows a small progress dialog that runs DoWork on a BackgroundWorker once the form is shown,
 * then closes itself when the work ends. Subclasses override DoWork and update the panel through
 * Caption and Description, whose setters move the change to the UI thread. If an exception escapes
 * DoWork, the result becomes Abort. ThreadWorkerDlg runs a given thread and polls every 100 ms
 * until that thread ends.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace SolutionBuilder
{
	public class WorkerDlg : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;

		private BackgroundWorker	_Worker = new BackgroundWorker();
		/// <summary>
		/// Stays OK unless the worker fails; FormClosing copies it into DialogResult.
		/// </summary>
		public DialogResult	_DialogResult = DialogResult.OK;

		public WorkerDlg()
		{
			InitializeComponent();

			_Worker.DoWork += new DoWorkEventHandler(_Worker_DoWork);
			_Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_Worker_RunWorkerCompleted);
			
			Shown += new EventHandler(WorkerDlg_Shown);
			
			FormClosing += new FormClosingEventHandler(WorkerDlg_FormClosing);
		}
		
		void WorkerDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Assigning here makes ShowDialog return _DialogResult, however the form gets closed.
			DialogResult = _DialogResult;
		}
		
		void WorkerDlg_Shown(object sender, EventArgs e)
		{
			// Starting in Shown rather than in the constructor means the window handle exists
			// before DoWork can call Invoke.
			_Worker.RunWorkerAsync();
		}
		
		private void _Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
				_DialogResult = DialogResult.Abort;
			Close();
		}

		void _Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			DoWork();
		}
		
		public string Caption
		{
			set { SetCaption(value); }
		}
		
		public string Description
		{
			set { SetDescription(value); }
		}
		
		public virtual void DoWork()
		{
		}
		
		private void SetCaption(string value)
		{
			if (InvokeRequired) 
			{
				// Invoke blocks the worker until the UI thread has applied the text.
				Invoke(new Action<string>(SetCaption), new object[] { value });
				return;
			}
			
			progressPanel1.Caption = value;
		}
		
		private void SetDescription(string value)
		{
			if (InvokeRequired) 
			{
				Invoke(new Action<string>(SetDescription), new object[] { value });
				return;
			}
			
			progressPanel1.Description = value;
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
			this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
			this.SuspendLayout();
			// 
			// progressPanel1
			// 
			this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.progressPanel1.Appearance.Options.UseBackColor = true;
			this.progressPanel1.AutoWidth = true;
			this.progressPanel1.Caption = "";
			this.progressPanel1.Description = "";
			this.progressPanel1.Location = new System.Drawing.Point(-5, 1);
			this.progressPanel1.Name = "progressPanel1";
			this.progressPanel1.Padding = new Padding(10, 0, 10, 0);
			this.progressPanel1.Size = new System.Drawing.Size(129, 76);
			this.progressPanel1.TabIndex = 0;
			this.progressPanel1.Text = "progressPanel1";
			// 
			// WorkerDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(120, 76);
			this.ControlBox = false;
			this.Controls.Add(this.progressPanel1);
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WorkerDlg";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
	
	class ThreadWorkerDlg : WorkerDlg
	{
		private System.Threading.Thread _Thread;

		public ThreadWorkerDlg( System.Threading.Thread t )
		{
			_Thread = t;
		}

		public override void DoWork()
		{
			// A Thread can be started only once, so each ThreadWorkerDlg instance serves a single
			// run; exceptions on that thread do not reach e.Error.
			_Thread.Start();
			
			do
			{
				System.Threading.Thread.Sleep(100);
			} while( _Thread.IsAlive );
		}
	}
}
