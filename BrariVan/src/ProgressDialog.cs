/*
 * Modal marquee dialog that runs a cancellable string-producing function on a long-running task.
 * When the form is first shown, the work starts. A continuation on the UI thread records the
 * result or the unwrapped error and then closes the form. Callers read Result, Error and
 * IsCanceled after the dialog closes.
 */
using BrariVan.Properties;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BrariVan
{
  public class ProgressDialog : System.Windows.Forms.Form
  {
    private readonly System.Func<System.Threading.CancellationToken, string> _work;
    private readonly System.Threading.CancellationTokenSource _cts;
    private System.Threading.Tasks.Task<string> _task;
    private string _result = null;
    private System.Exception _error = null;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblMessage;
    private System.Windows.Forms.ProgressBar progressBar;
    private System.Windows.Forms.Button btnCancel;

    public ProgressDialog(Func<CancellationToken, string> work)
    {
      InitializeComponent();
      _work = work ?? throw new ArgumentNullException(nameof(work));
      _cts = new CancellationTokenSource();
    }

    public CancellationToken Token => _cts.Token;
    public bool IsCanceled => _cts.IsCancellationRequested;
    public string Result => _result;
    public Exception Error => _error;

    private void StartWork()
    {
      // The token is also passed to StartNew, so a cancel before the task starts makes the task
      // Canceled without running the work.
      _task = Task.Factory.StartNew(
          () => _work(_cts.Token),
          _cts.Token,
          TaskCreationOptions.LongRunning,
          TaskScheduler.Default);

      // FromCurrentSynchronizationContext captures the UI context, because StartWork runs from the
      // Shown handler. That lets Close run safely on the form's thread.
      _task.ContinueWith(t =>
      {
        if (t.IsCanceled) _result = null;
        else if (t.IsFaulted) { _error = t.Exception != null ? t.Exception.GetBaseException() : new Exception("Unknown error."); _result = null; }
        else _result = t.Result;
        Close();
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }


    private void MarqueeProgressDialog_Shown(object sender, EventArgs e)
    {
      lblMessage.Text = Resources.Msg_WhileSaveTargetInfo;

      StartWork();
    }

    private void BtnCancel_Click(object sender, EventArgs e)
    {
      // Cancel only signals the token, and the dialog stays open until the work returns or throws.
      // ControlBox is off, so this is the user's only way to ask it to stop.
      btnCancel.Enabled = false;
      _cts.Cancel();
    }

    private void MarqueeProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      try { _cts.Dispose(); } catch { /* no-op */ }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
        typeof(ProgressDialog));
      this.lblMessage = new System.Windows.Forms.Label();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.btnCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lblMessage
      // 
      resources.ApplyResources(this.lblMessage, "lblMessage");
      this.lblMessage.Name = "lblMessage";
      // 
      // progressBar
      // 
      resources.ApplyResources(this.progressBar, "progressBar");
      this.progressBar.MarqueeAnimationSpeed = 30;
      this.progressBar.Name = "progressBar";
      this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
      // 
      // ProgressDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ControlBox = false;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.lblMessage);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProgressDialog";
      this.TopMost = true;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MarqueeProgressDialog_FormClosing);
      this.Shown += new System.EventHandler(this.MarqueeProgressDialog_Shown);
      this.ResumeLayout(false);
    }
  }
}
