using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SolutionBuilder
{
    public partial class HomePage : DevExpress.XtraEditors.XtraUserControl, SolutionEditors.IFileView
    {

        /// <summary>
        /// Folder URL that the home page name is resolved against; it is rebuilt on every LoadPage
        /// call.
        /// </summary>
        Uri _BaseUri = null;
        /// <summary>
        /// Polling timer for launched actions; it is null whenever no polling runs, and
        /// StopCheckingActions relies on that.
        /// </summary>
        System.Windows.Forms.Timer _ActionTimer = null;
        public HomePage()
        {
            InitializeComponent();
            // This just stops the timer for checking the last actions from the home page when this control is No longer visible
            this.ParentChanged += StopCheckingActions;
            this.HandleDestroyed += StopCheckingActions;
            // The page loads straight from the constructor, so SystemDir and the INI setting are
            // read when the control is created.
            LoadPage();
        }
        private SolutionBuilder.MainForm MainForm
        {
            get
            {
                // The `as` cast yields null when the first open form is not a MainForm.
                return Application.OpenForms[0] as SolutionBuilder.MainForm;
            }
        }

        /// <summary>
        /// These IFileView members return fixed values: the home page has no file path, is never
        /// read-only and has no file ID, and the setters discard what they are given.
        /// </summary>
        public string FilePath { get { return ""; } set { } }
        public bool ReadOnly { get { return false; } }
        public KeyValuePair<object, string>? FileID { get { return null; } set { } }
        /// <summary>
        /// Handlers added here are dropped, so subscribers never receive FileChanged from this
        /// view.
        /// </summary>
        public event SolutionEditors.FileChangedHandler FileChanged { add { } remove { } } 
        private void LoadPage()
        {
            // The trailing slash matters: new Uri(base, name) replaces everything after the last
            // slash, so "home.html" resolves inside the Home folder instead of replacing it.
            _BaseUri = new Uri("file://" + SolutionData.Solution.SystemDir + "/Execute/WWW/Home/");
            string homePage = Console.Shared.INI.Read("HomePage", "");
            homePage = homePage.Trim();
            // A missing or blank setting falls back to home.html; any other value is taken as a
            // page relative to the Home folder.
            if (string.IsNullOrEmpty(homePage))
            {
                homePage = "home.html";
            }

            webBrowser1.Url = new Uri(_BaseUri, homePage);
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Are we navigating with a /* ? 
            int markerPos = e.Url.AbsolutePath.IndexOf("/*");
            if (markerPos >= 0)
            {
                e.Cancel = true;
                string urlAction = e.Url.AbsolutePath.Substring(markerPos + 2);

                // The page is reloaded only when the main form returns true for the action.
                if (MainForm.ProcessHomePageUrl(urlAction))
                {
                    LoadPage();
                }
            }
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // After a page is completed, mimic the search event to load the recent solution into the dropdown
            string ibts = "false";
            // The checks run in order, so a solution that passes both reports "true" rather than
            // "cas".
            if (Console.Shared.INI.IsSolutionBcTS()) { ibts = "true"; }
            else if (Console.Shared.INI.IsSolutionCAS()) { ibts = "cas"; }
            string briribex = ibts.ToLower();
            string canupgrade = "false";
            if (SolutionData.Solution.CanUpgrade()) { canupgrade = "true"; }
            // These script calls are not awaited; the page functions receive plain string
            // arguments.
            webBrowser1.InvokeScriptAsync("setVis", briribex, canupgrade);
            webBrowser1.InvokeScriptAsync("addSolutions", MainForm.Recent.ToString());
            // This will only be done once per page load
            webBrowser1.InvokeScriptAsync("actionGet").ContinueWith(t =>
            {
                // The continuation may run off the UI thread, which is why actionGetComplete
                // re-posts itself when needed.
                actionGetComplete(t.Result);
            });

        }

        // This is called as a call back from the javascript when the homepage is asking for previously executeed actions
        // The javasvript is invoked just once per home page load 
        private void actionGetComplete(object Ret)
        {
            if (this.InvokeRequired)
            {
                // The call is re-posted to the UI thread because it creates a Forms timer and
                // changes shared solution state.
                this.BeginInvoke(new Action<object>(actionGetComplete), Ret);
                return;
            }

            string actions = "";
            if (Ret != null)
            {
                actions = Ret.ToString().Trim();
            }

            // A null or whitespace-only reply means the page asked for nothing, so no process
            // starts and no timer is created.
            if (string.IsNullOrEmpty(actions))
            {
                return;
            }

            // This should only be done once per solutionbuilder instance
            if (SolutionData.Solution.HomePageActions == null)
            {

                // The collection is created before parsing, so even if the XML is malformed or
                // every start fails, later page loads skip launching and only poll whatever was
                // added.
                SolutionData.Solution.HomePageActions = new SolutionData.HomePageActions();

                //<action>
                //<cmd>the command line</cmd>
                //<result>file to be check for completeion</result>
                //</action>
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // The page returns a run of sibling action elements; wrapping them in one xml
                    // root makes a well-formed document, so two actions become one root holding
                    // both.
                    doc.LoadXml("<xml>" + actions + "</xml>");

                    foreach (System.Xml.XmlNode n in doc.SelectNodes("//action"))
                    {
                        string cmd = Console.Shared.Xml.ReadChildElement<string>(n, "cmd");
                        string result = Console.Shared.Xml.ReadChildElement<string>(n, "result");
                        // Path macros are expanded in both the command line and the result-file
                        // path before the command is split into executable and arguments.
                        cmd = SolutionData.Solution.ReplacePathMacros(cmd);
                        result = SolutionData.Solution.ReplacePathMacros(result);

                        string exe = "";
                        string args = "";

                        Console.Shared.ProcessHelper.SplitCmdLine(cmd, ref exe, ref args);

                        try
                        {
                            ProcessStartInfo targetProcess = new ProcessStartInfo();
                            targetProcess.FileName = exe;
                            targetProcess.Arguments = args;
                            // The match is on the whole file name, ignoring case, so only a bare
                            // cmd.exe gets the hidden window style.
                            if (string.Compare(targetProcess.FileName, "cmd.exe", true) == 0)
                            {
                                // If cmd.exe is called then do not show the console window
                                targetProcess.WindowStyle = ProcessWindowStyle.Hidden;
                            }

                            Process proc = Process.Start(targetProcess);
                            var action = new SolutionData.HomePageActions.Action
                            {
                                Cmd = cmd,
                                ResultFile = result,
                                Process = proc
                            };

                            // Only actions whose process started are added; a failed start is
                            // skipped and the loop moves on to the next action.
                            SolutionData.Solution.HomePageActions.Add(action);
                            // Track the outcome of the command execution
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            // This runs on every page load that returns actions, so already finished actions are
            // polled again, but being Done they are not reported a second time.
            if (SolutionData.Solution.HomePageActions != null && SolutionData.Solution.HomePageActions.Count > 0)
            {
                _ActionTimer = new System.Windows.Forms.Timer();
                // The timer ticks every 500 ms on the UI thread, so CheckActions can call into the
                // browser directly.
                _ActionTimer.Interval = 500;
                _ActionTimer.Tick += CheckActions;
                _ActionTimer.Start();
            }
        }

        /// <summary>
        /// A second call does nothing, because the field is already null after the first.
        /// </summary>
        private void StopCheckingActions(object sender, EventArgs e)
        {
            if (_ActionTimer != null)
            {
                _ActionTimer.Enabled = false;
                _ActionTimer.Stop();
                _ActionTimer = null;
            }
        }

        // This is called from a timer to check whether the started actions have completed
        private void CheckActions(object sender, EventArgs e)
        {
            bool allDone = true;
            foreach (var a in SolutionData.Solution.HomePageActions)
            {
                // Just get a result if not available already 
                if (!a.Done)
                {

                    // A running process keeps the timer alive; the loop continues so other exited
                    // actions are still reported on this tick.
                    if (!a.Process.HasExited)
                    {
                        allDone = false;
                        continue;
                    }

                    // Done is set before the result is read, so each action is reported at most
                    // once even if reading fails.
                    a.Done = true;
                    string Result = "";
                    try
                    {
                        // Is there a result file to check
                        if (File.Exists(a.ResultFile))
                        {
                            // The whole file is read with Encoding.Default; a missing or
                            // unreadable file leaves Result empty, and the exit code is still
                            // reported.
                            Result = File.ReadAllText(a.ResultFile, System.Text.Encoding.Default);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // Call back with the exit code and the optional result code
                    webBrowser1.InvokeScriptAsync("actionDone", a.Cmd, a.Process.ExitCode, Result);
                }
            }

            // allDone stays true only when every action was already Done or exited on this tick.
            if (allDone)
            {
                StopCheckingActions(this, null);
            }
            // When all actions are completed then stop the timer
        }
    }
}
