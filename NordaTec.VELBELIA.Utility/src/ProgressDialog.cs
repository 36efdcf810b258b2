using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NordaTec.VELBELIA.Utility
{
    /// <summary>
    /// Modal progress window of a target operation: starts BackgroundWorker with
    /// RunWorkerAsyncArgument once shown, and shows two message lines and the percentage the
    /// worker reports. The owner closes it when the worker has completed.
    /// </summary>
    public partial class ProgressDialog : Form
    {
        public ProgressDialog()
        {
            InitializeComponent();
        }

        public BackgroundWorker BackgroundWorker { get; set; }

        public object RunWorkerAsyncArgument { get; set; }

        public string Message1
        {
            get { return lblMessage1.Text; }
            set { lblMessage1.Text = value; }
        }

        public string Message2
        {
            get { return lblMessage2.Text; }
            set { lblMessage2.Text = value; }
        }

        public int ProgressValue
        {
            get { return progressBar.Value; }
            set { progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value)); }
        }

        private void ProgressDialog_Shown(object sender, EventArgs e)
        {
            if (BackgroundWorker != null && !BackgroundWorker.IsBusy)
                BackgroundWorker.RunWorkerAsync(RunWorkerAsyncArgument);
        }
    }
}
