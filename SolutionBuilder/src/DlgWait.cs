using System;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SolutionBuilder
{
	/// <summary>
	/// Modal wait box for a worker thread. Start runs the thread and blocks until it ends or the
	/// user presses Cancel; IsCanceled tells which. A cancelled thread is left to finish on its
	/// own.
	/// </summary>
	public class DlgWait : XtraForm
	{
		private Thread _Thread;
		private System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();
		private LabelControl _Label;
		private SimpleButton _Cancel;
		private bool _IsCanceled = false;

		public DlgWait(string Title, string Text, Thread WorkerThread)
		{
			_Thread = WorkerThread;
			this.Text = Title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(360, 90);

			_Label = new LabelControl();
			_Label.Text = Text;
			_Label.Location = new System.Drawing.Point(12, 14);
			_Label.AutoSizeMode = LabelAutoSizeMode.None;
			_Label.Size = new System.Drawing.Size(336, 34);
			_Cancel = new SimpleButton();
			_Cancel.Text = "Cancel";
			_Cancel.Location = new System.Drawing.Point(273, 56);
			_Cancel.Click += (s, e) => { _IsCanceled = true; Close(); };
			Controls.Add(_Label);
			Controls.Add(_Cancel);

			// The box closes itself once the thread has ended.
			_Timer.Interval = 100;
			_Timer.Tick += (s, e) => { if (!_Thread.IsAlive) { _Timer.Stop(); Close(); } };
		}

		public bool IsCanceled
		{
			get { return _IsCanceled; }
		}

		public void Start()
		{
			_Thread.Start();
			_Timer.Start();
			if (_Thread.IsAlive)
				ShowDialog(MainForm.CurrentForm);
			_Timer.Stop();
		}
	}
}
