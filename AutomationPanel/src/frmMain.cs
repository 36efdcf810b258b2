/*
 * Runs the Console's main window. The constructor builds the menu and status bar; Load reads the
 * toolbar, docking and status-bar settings from the settings XML, opens the startup layouts, and
 * then starts a 250 ms update timer and a background thread that reads the Softpanel mailslot.
 * Each timer tick refreshes the shared realtime readers, then every open layout, registered
 * console panel and status indicator. Mailslot commands reach OnMessage through BeginInvoke, so
 * layouts and panels are only touched on the UI thread. Layouts, _ToolbarPanels and StatusItems
 * are the shared state, and FormClosing stops the timer and the reader thread before it writes the
 * settings back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using PropertyManager = Console.Shared.PropertyManager;
using Console.Shared.TopBar;

namespace Console
{
    /// <summary>
    /// The Console's main window: the layouts (MDI children, or floating), the toolbars docked
    /// around them (MyDockManager, kept in $SUPPORTDIR\AutomationPanel.xml with the status bar
    /// items), the property manager and the Softpanel mailslot.
    /// </summary>
    public class frmMain : XtraForm, IConsoleApp, IPropertiesRoot, IMessageBox
    {
        /// <summary>A request that reports its progress in a status channel.</summary>
        public class StatusChanArgs
        {
            /// <summary>
            /// Never null: the constructor turns a null argument into an empty string, so
            /// ReloadLayout can test it with IsNullOrEmpty alone.
            /// </summary>
            public string sChan = "";
            public StatusChanArgs(string sChan) { this.sChan = sChan ?? ""; }
        }

        /// <summary>The settings of the toolbars as a whole.</summary>
        public class ToolbarSettings
        {
            public bool ShowBorders { get; set; }
        }

        /// <summary>
        /// When Load cannot open this mailslot, it reports the already-running error and starts no
        /// reader thread, so the window then gets no Softpanel commands.
        /// </summary>
        public const string MailslotName = @"\\.\mailslot\Softpanel";

        /// <summary>
        /// Holds each layout hosted by this window, in the order ShowLayout first added it;
        /// LayoutClosed removes entries. Loops that can close or open layouts while they run walk a
        /// ToList copy.
        /// </summary>
        public readonly List<LayoutForm> Layouts = new List<LayoutForm>();
        /// <summary>
        /// Appears as its own expandable node in the property tree, and FormClosing unloads it
        /// after the settings are written.
        /// </summary>
        public readonly UnopenedLayouts UnopenedLayouts = new UnopenedLayouts();
        public readonly ToolbarSettings _cpsToolbars = new ToolbarSettings();
        public LayoutForm DefaultLayout { get; set; }
        /// <summary>
        /// Stored in the Console element of the settings file by ReadWriteSettings, with false as
        /// the default when reading.
        /// </summary>
        [DisplayNameLocalized(typeof(Resources), "LockToolbars"), DescriptionLocalized(typeof(Resources), "LockToolbars_Desc"), ConsoleBrowsable(true, false)]
        public bool LockToolbars { get; set; }
        [DisplayNameLocalized(typeof(Resources), "ShowToolbarBorders"), DescriptionLocalized(typeof(Resources), "ShowToolbarBorders_Desc"), ConsoleBrowsable(true, false)]
        public bool ShowToolbarBorders { get; set; }
        /// <summary>
        /// Copied into a tool panel only when GetTool creates it; tools that already exist keep the
        /// value they were given.
        /// </summary>
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Set by the constructor from the command line; when true, Load skips the support
        /// selection.
        /// </summary>
        public bool SkipSelectSupport { get; private set; }

        public BarManager barManager1;
        public MyDockManager _DockManager;
        public Bar StatusBar;
        /// <summary>
        /// Holds MailMsg, Ticker and Indicator objects in display order. UpdateStatusBar adds bar
        /// items for the MailMsg and Indicator entries, and ReadWriteSettings writes each entry as
        /// an element named after its type.
        /// </summary>
        public readonly List<object> StatusItems = new List<object>();
        /// <summary>
        /// Panels registered through AddConsolePanel, with no duplicates; they get the same updates
        /// and broadcast messages as the layouts.
        /// </summary>
        private readonly List<IConsolePanel> _ToolbarPanels = new List<IConsolePanel>();
        private readonly UndoManager _UndoManager = new UndoManager();
        /// <summary>
        /// Created in Load, so it is null until then; FormClosing stops it through a
        /// null-conditional call.
        /// </summary>
        private System.Windows.Forms.Timer _UpdateTimer;
        /// <summary>
        /// Created once by PanelProperties and hidden, not closed, when the user closes it; several
        /// callers refresh the tree only while it is visible.
        /// </summary>
        private XtraForm _PropertyForm;
        private ConsolePropertyManager _PropertyManager;

        private Thread _MailslotThread;
        /// <summary>
        /// FormClosing sets this so the loop in ProcessMail ends; the thread is then joined before
        /// the mailslot is closed.
        /// </summary>
        private readonly ManualResetEvent _eventStop = new ManualResetEvent(false);
        private MailslotHelper _Mailslot;
        /// <summary>
        /// Set by a $FINISHEXIT command; afterwards FormClosing asks nothing about unsaved layouts.
        /// </summary>
        private bool _FinishExit = false;
        /// <summary>
        /// Created again when it is null or disposed, so a prompt window closed by the operator
        /// does not stop later prompts.
        /// </summary>
        private PrompterDlg _Prompter;

        public frmMain(string[] Args)
        {
            // A null Args counts as no arguments. Because every leading slash and dash is trimmed
            // and case is ignored, "/skipselectsupport", "-SkipSelectSupport" and
            // "--SKIPSELECTSUPPORT" all match.
            foreach (string a in Args ?? new string[0])
                if (a.TrimStart('/', '-').Equals("skipselectsupport", StringComparison.OrdinalIgnoreCase))
                    SkipSelectSupport = true;

            Text = AppInfo.Name;
            IsMdiContainer = true;
            Size = new Size(1024, 768);
            StartPosition = FormStartPosition.WindowsDefaultLocation;

            barManager1 = new BarManager();
            // The main menu and status bar are attached to the manager between BeginInit and
            // EndInit, and the form is assigned before EndInit.
            barManager1.BeginInit();
            Bar menu = new Bar(barManager1, "Main Menu");
            barManager1.MainMenu = menu;
            BarSubItem file = new BarSubItem(barManager1, "File");
            // Names the layout with the first free LayoutN, then shows and activates it.
            AddMenu(file, "New Layout", (s, e) => { LayoutForm lf = NewLayout(); lf.DisplayName = NewLayoutName(); ShowLayout(lf, true); });
            AddMenu(file, "Open Layout...", (s, e) => OpenLayoutDlg());
            // Clears IsDirty only when Save reports success, so a layout whose save failed is
            // still offered for saving when the window closes.
            AddMenu(file, "Save Layout", (s, e) => { LayoutForm lf = ActiveMdiChild as LayoutForm; if (lf != null && lf.Save()) lf.IsDirty = false; });
            AddMenu(file, "Close Layout", (s, e) => ActiveMdiChild?.Close());
            AddMenu(file, "Exit", (s, e) => Close());
            BarSubItem view = new BarSubItem(barManager1, "View");
            // A null object shows the whole tree, with nothing selected.
            AddMenu(view, Resources.PropertiesTitle, (s, e) => PanelProperties(null));
            AddMenu(view, "Status Bar...", (s, e) => EditStatusBar());
            AddMenu(view, "Build Errors...", (s, e) => new BuildErrDlg().ShowDialog(this));
            menu.AddItems(new BarItem[] { file, view });
            StatusBar = new Bar(barManager1, "Status Bar");
            StatusBar.DockStyle = BarDockStyle.Bottom;
            barManager1.StatusBar = StatusBar;
            barManager1.Form = this;
            barManager1.EndInit();

            _DockManager = new MyDockManager();
            _DockManager.Form = this;

            Load += frmMain_Load;
            FormClosing += frmMain_FormClosing;
        }

        private void AddMenu(BarSubItem sub, string Caption, ItemClickEventHandler Click)
        {
            BarButtonItem b = new BarButtonItem(barManager1, Caption);
            b.ItemClick += Click;
            sub.AddItem(b);
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Runs before any settings or layout file is read.
            if (!SkipSelectSupport)
                TORSANORUtil.SelectSupport();
            WaitForm1.Message = Resources.WaitingForMainWindow;
            // The splash form covers the settings read and the opening of the layouts; the finally
            // block closes it even if either step throws.
            DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(this, typeof(WaitForm1), false, false, false);
            try
            {
                ReadWriteSettings(true);
                OpenStartupLayouts();
            }
            finally
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm(false);
            }

            // Starts only after the startup layouts are open and fires four times a second;
            // OnUpdate keeps overlapping ticks from doing any work.
            _UpdateTimer = new System.Windows.Forms.Timer { Interval = 250 };
            _UpdateTimer.Tick += (s, a) => OnUpdate();
            _UpdateTimer.Start();

            _Mailslot = new MailslotHelper(MailslotName);
            if (!_Mailslot.Open())
                _MsgNotify(Resources.ERROR_ALREADY_RUNNING_CONSOLE);
            else
            {
                // A background thread, so it cannot keep the process alive. The stop event is
                // passed in as its argument, and FormClosing joins the thread.
                _MailslotThread = new Thread(ProcessMail) { IsBackground = true };
                _MailslotThread.Start(_eventStop);
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // the layouts themselves close without asking when the main window closes
            foreach (LayoutForm lf in Layouts.ToList())
            {
                // Clean layouts are skipped, and after $FINISHEXIT all of them are. Otherwise each
                // dirty layout in turn is brought to the front and asked about.
                if (_FinishExit || !lf.IsDirty)
                    continue;
                lf.Activate();
                DialogResult r = XtraMessageBox.Show(string.Format(Resources.PROMPT_SAVE_LAYOUT, lf.DisplayName), MessageBoxTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Cancel stops the whole close: later layouts are not asked, and the timer, the
                // thread and the settings are left untouched. Choosing No goes on without saving
                // that layout.
                if (r == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                // Choosing Yes when the save then fails also cancels the close, so the unsaved
                // work stays open.
                if (r == DialogResult.Yes && !lf.Save())
                {
                    e.Cancel = true;
                    return;
                }
            }
            // The order matters. The timer stops, the stop event is set and the reader thread is
            // joined before the mailslot closes, so the thread never checks a closed mailslot. If
            // an $EXIT command already ended the thread, Join returns at once.
            _UpdateTimer?.Stop();
            _eventStop.Set();
            _MailslotThread?.Join();
            _Mailslot?.Close();
            // Writes the toolbars and docking while the dock manager's panels still exist.
            ReadWriteSettings(false);
            UnopenedLayouts.Unload();
        }

        #region Layouts
        public LayoutForm NewLayout()
        {
            return new LayoutForm(this);
        }

        /// <summary>The name of a new layout, which its first Save takes for the file: Layout1, Layout2, ... (the first no file or open layout has).</summary>
        private string NewLayoutName()
        {
            // The loop has no upper bound. Example: with a file for Layout1 and an open layout
            // named "layout2" (case is ignored), n=1 and n=2 are taken and "Layout3" is returned.
            for (int n = 1; ; n++)
            {
                string Name = "Layout" + n;
                if (!File.Exists(LayoutForm.NameToFilePath(true, Name)) && !Layouts.Any(l => Name.Equals(l.DisplayName, StringComparison.OrdinalIgnoreCase)))
                    return Name;
            }
        }

        /// <summary>Hosts a layout in the main window (or floating when it is not dockable).</summary>
        public void ShowLayout(LayoutForm lf, bool Activate)
        {
            // A layout joins the list only once, so showing an open layout again adds no
            // duplicate. The property tree is refreshed only while its window is visible.
            if (!Layouts.Contains(lf))
            {
                Layouts.Add(lf);
                if (_PropertyForm != null && _PropertyForm.Visible)
                    _PropertyManager.RefreshTree();
            }
            // Dockable layouts become MDI children; other layouts become top-level forms owned by
            // the main window.
            if (lf.Dockable)
                lf.MdiParent = this;
            else
                lf.Owner = this;
            lf.FixupPanelBorders();
            lf.Show();
            if (Activate)
                lf.Activate();
        }

        /// <summary>Opens the layout file (a name in $SUPPORTDIR\Layouts or a path); an open one is activated.</summary>
        public LayoutForm OpenLayout(string NameOrPath, bool Activate = true)
        {
            // An existing path is used as it is; any other text is taken as a layout name. Because
            // Name is the file name without its extension, "C:\x\Pumps.layout" and "Pumps" both
            // find an open layout whose FileName is "Pumps".
            string FilePath = File.Exists(NameOrPath) ? NameOrPath : LayoutForm.NameToFilePath(true, NameOrPath);
            string Name = Path.GetFileNameWithoutExtension(FilePath);
            LayoutForm lf = FindLayoutByFileName(Name);
            // A layout that is already open is not read again; it is only shown, and activated if
            // asked (see the end of the method).
            if (lf == null)
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(FilePath);
                }
                catch (Exception ex)
                {
                    // An unreadable or malformed file is reported as "path: reason" and null is
                    // returned, so no layout is made.
                    _MsgNotify(string.Format("{0}: {1}", FilePath, ex.Message));
                    return null;
                }
                XmlNode Layout = doc.SelectSingleNode("Layout");
                // When CanOpen refuses the layout, null is returned and nothing is shown; this
                // method reports nothing itself.
                if (!LayoutForm.CanOpen(this, Name, Layout))
                    return null;
                lf = NewLayout();
                lf.FileName = Name;
                lf.OriginalFileName = Name;
                lf.External = LayoutForm.IsExternalFilePath(FilePath);
                lf.LoadFromXml(Layout);
                // A file without a display name shows its file name instead.
                if (lf.DisplayName.Length == 0)
                    lf.DisplayName = Name;
                // placing the panels on the shown form counts as part of the load
                ShowLayout(lf, Activate);
                lf.IsDirty = false;
                return lf;
            }
            ShowLayout(lf, Activate);
            return lf;
        }

        private void OpenStartupLayouts()
        {
            string SupportDir = INI.Read(null, "$SUPPORTDIR", "");
            // Only the file name of the default layout is used, in the comparison further down.
            string Default = LayoutForm.ReadWriteDefaultLayout(true, SupportDir);
            string Dir = INI.Read(null, "$SUPPORTDIR\\Layouts", "");
            // Without a layouts directory, nothing opens and DefaultLayout stays as it was.
            if (!Directory.Exists(Dir))
                return;
            var names = Directory.EnumerateFiles(Dir, "*.layout").ToList();
            // Sorted by ordinal comparison with case ignored, so the opening order is the same
            // each time: "a.layout" comes before "B.layout".
            names.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string f in names)
            {
                bool open = LayoutForm.DefaultLoadOnStartup;
                try
                {
                    XmlDocument d = new XmlDocument();
                    d.Load(f);
                    open = Xml.ReadChildElement(d.SelectSingleNode("Layout"), "LoadOnStartup", open);
                }
                catch (Exception) { continue; }
                bool IsDefault = string.Equals(Path.GetFileName(f), Path.GetFileName(Default), StringComparison.OrdinalIgnoreCase);
                if (open || IsDefault)
                {
                    LayoutForm lf = OpenLayout(f, false);
                    // The configured default wins when it opens; otherwise the first layout opened
                    // in sorted order is used. Example: A (LoadOnStartup) then B (the default)
                    // sets A first, and B replaces it.
                    if (lf != null && (DefaultLayout == null || IsDefault))
                        DefaultLayout = lf;
                }
            }
            // Each layout was opened without activation, so only the default comes to the front.
            DefaultLayout?.Activate();
        }

        public LayoutForm FindLayoutByFileName(string Name)
        {
            // Compares file names with case ignored and returns the first match, or null.
            return Layouts.FirstOrDefault(l => string.Equals(l.FileName, Name, StringComparison.OrdinalIgnoreCase));
        }

        private void OpenLayoutDlg()
        {
            using (LayoutOpenDlg dlg = new LayoutOpenDlg(true))
            {
                // Nothing opens when the dialog is cancelled or no file was chosen.
                if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(dlg.SelectedLayoutFile))
                    OpenLayout(dlg.SelectedLayoutFile);
            }
        }

        /// <summary>Closes the layout (without asking) and opens it again from its file; a standalone one is started as DspDrv_AP.</summary>
        internal void ReloadLayout(OpenLayoutArgs args)
        {
            // A standalone request starts DspDrv_AP.exe from this program's directory and returns;
            // the open layouts and the status channel are left untouched.
            if (args.Standalone)
            {
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DspDrv_AP.exe"), args.GetStandaloneCmdLine());
                return;
            }
            LayoutForm old = FindLayoutByFileName(args.FileName);
            // Read before the old layout closes, because closing can change the active MDI child,
            // and LayoutClosed clears DefaultLayout for a closed layout.
            bool Active = old != null && old == ActiveMdiChild;
            bool WasDefault = old != null && old == DefaultLayout;
            if (old != null)
            {
                // Clearing IsDirty and setting SkipCloseMessage lets the old copy close without
                // asking.
                old.IsDirty = false;
                old.SkipCloseMessage = true;
                old.Close();
            }
            // The layout is activated when it was not open before, or when the copy it replaces
            // was the active one; a layout reloaded in the background stays in the background.
            LayoutForm lf = OpenLayout(args.FileName, old == null || Active);
            if (lf != null)
            {
                // True only for a layout that this request opened, not one that it reloaded.
                lf.OpenedByMessage = old == null;
                lf.IsModal = args.IsModal;
                args.Apply(lf);
                if (WasDefault)
                    DefaultLayout = lf;
            }
            // The status channel gets 0 when the layout opened and -1 when it did not, for example
            // when the file failed to parse.
            if (!string.IsNullOrEmpty(args.sChan))
                RDB.RDBGetHandleWriteDouble(args.sChan, lf != null ? 0 : -1);
        }

        /// <summary>
        /// Splits "name[,status channel[,modal]]" (the name field of a layout request).
        /// </summary>
        public static void GetLayoutNameStatusChanNameIsModal(string s, ref string FileName, ref string StatusChan, ref bool IsModal)
        {
            // Example: "Pumps, ST1, 1" gives "Pumps", "ST1" and true. A bare "Pumps" leaves
            // StatusChan and IsModal as passed in. A third field other than 1 or true sets IsModal
            // to false, and fields after the third are ignored. A null s gives an empty FileName.
            string[] f = (s ?? "").Split(',');
            FileName = f[0].Trim();
            if (f.Length > 1)
                StatusChan = f[1].Trim();
            if (f.Length > 2)
                IsModal = f[2].Trim() == "1" || f[2].Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The toolbar (dock panel) hosting a control, or null.</summary>
        public static DockPanel GetControlPanel(Control fo)
        {
            // Walks from the control itself up through its parents and returns the first
            // ToolbarPanel it finds.
            for (Control c = fo; c != null; c = c.Parent)
                if (c is ToolbarPanel tp)
                    return tp;
            return null;
        }

        public void UpdateLayoutScrollbars()
        {
            foreach (LayoutForm lf in Layouts)
                lf.PerformLayout();
        }
        #endregion

        #region Settings (AutomationPanel.xml)
        /// <summary>
        /// Resolved through INI on every use, so it follows the current $SUPPORTDIR.
        /// </summary>
        public static string SettingsPath => INI.Read(null, @"$SUPPORTDIR\AutomationPanel.xml", "");

        /// <summary>Reads or writes the toolbars, their docking and the status bar items.</summary>
        public void ReadWriteSettings(bool Read)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(SettingsPath);
            }
            catch (Exception)
            {
                // When reading, a missing or unparsable file leaves every setting as it is. When
                // writing, an unreadable file is replaced by a new document, while a readable one
                // keeps the elements this method does not rewrite.
                if (Read) return;
            }
            XmlNode Console = Xml.CreateSelectNode(Read, doc, "Console");
            // A null Console node ends the call with nothing read or written.
            if (Console == null) return;
            Xml.ReadWritePropertyElement(Read, Console, this, "LockToolbars", false);
            Xml.ReadWritePropertyElement(Read, Console, this, "ShowToolbarBorders", false);
            if (Read)
            {
                // The toolbars are created before the saved docking layout is restored onto the
                // dock manager's panels.
                foreach (XmlNode n in Console.SelectNodes("Toolbars/Toolbar"))
                    LoadToolbar(n);
                XmlNode dock = Console.SelectSingleNode("DockManager/XtraSerializer");
                if (dock != null)
                {
                    // The serializer element's XML is passed to the dock manager as UTF-8 bytes.
                    using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(dock.OuterXml)))
                        _DockManager.RestoreLayoutFromStream(ms);
                }
                // Status items are read in document order; AddStatusItem skips element names it
                // does not know.
                foreach (XmlNode n in Console.SelectNodes("BarItems/*"))
                    AddStatusItem(n);
                UpdateStatusBar();
            }
            else
            {
                XmlNode Toolbars = Xml.CreateSelectNode(false, Console, "Toolbars");
                // Each section is emptied and written again, so toolbars and items that were
                // removed do not linger in the file.
                Toolbars.RemoveAll();
                foreach (DockPanel dp in _DockManager.Panels)
                {
                    // Only toolbar panels that host a panel are written.
                    if (dp is ToolbarPanel tp && tp.Panel != null)
                    {
                        XmlElement t = doc.CreateElement("Toolbar");
                        tp.WriteToXml(t);
                        Toolbars.AppendChild(t);
                    }
                }
                XmlNode dm = Xml.CreateSelectNode(false, Console, "DockManager");
                dm.RemoveAll();
                using (var ms = new MemoryStream())
                {
                    // The docking layout is saved to memory, parsed, and imported under
                    // DockManager, where the read branch looks for an XtraSerializer element.
                    _DockManager.SaveLayoutToStream(ms);
                    XmlDocument d = new XmlDocument();
                    ms.Position = 0;
                    d.Load(ms);
                    dm.AppendChild(doc.ImportNode(d.DocumentElement, true));
                }
                XmlNode sb = Xml.CreateSelectNode(false, Console, "BarItems");
                sb.RemoveAll();
                foreach (object o in StatusItems)
                {
                    // The element is named after the item's runtime type, which is what
                    // AddStatusItem switches on when reading.
                    XmlElement n = doc.CreateElement(o.GetType().Name);
                    if (o is MailMsg m) m.ReadWrite(false, n);
                    else if (o is Ticker t) t.ReadWrite(false, n);
                    else (o as Indicator)?.ReadWrite(false, n);
                    sb.AppendChild(n);
                }
                try
                {
                    // A failed save is reported as a message and not thrown, so a close still
                    // finishes.
                    doc.Save(SettingsPath);
                }
                catch (Exception ex)
                {
                    _MsgNotify(ex.Message);
                }
            }
        }

        /// <summary>A toolbar: a panel of the given Type, or a layout when it names none.</summary>
        private void LoadToolbar(XmlNode n)
        {
            Control c;
            string Type = Xml.ReadChildElement(n, "Type", "");
            // With no Type, the toolbar hosts a layout, turned into a borderless control that is
            // not top level so it can sit inside a dock panel.
            if (string.IsNullOrEmpty(Type))
            {
                LayoutForm lf = NewLayout();
                lf.IsToolbar = true;
                lf.TopLevel = false;
                lf.FormBorderStyle = FormBorderStyle.None;
                c = lf;
            }
            else
            {
                Type t = PanelItem.GetPanelType(Type);
                // An unknown panel type drops this toolbar entirely; no dock panel is added.
                if (t == null) return;
                c = Activator.CreateInstance(t) as Control;
            }
            XmlNode Properties = n.SelectSingleNode("Properties");
            // A layout reads its properties with LoadFromXml; any other control reads them only if
            // it implements IXmlNodeSerialize.
            if (c is LayoutForm l && Properties != null)
                l.LoadFromXml(Properties);
            else if (Properties != null)
                (c as IXmlNodeSerialize)?.ReadWrite(true, Properties);

            // Every toolbar is first docked at the top; ReadWriteSettings then restores the saved
            // docking.
            ToolbarPanel tp = _DockManager.AddPanel(DockingStyle.Top) as ToolbarPanel;
            tp.Module = Xml.ReadAttribute(n, "module", "");
            tp.OriginalID = Xml.ReadChildElement(n, "ID", "");
            Guid id;
            // ID changes only when the stored text parses as a Guid; OriginalID keeps the text
            // either way.
            if (Guid.TryParse(tp.OriginalID, out id)) tp.ID = id;
            tp.DisplayName = Xml.ReadChildElement(n, "DisplayName", "");
            tp.UpdatePanel(c, n);
            if (c is LayoutForm) c.Show();
            // Tabs stay shown unless the element says false and the panel's tab layout is a
            // ToolbarLayout.
            if (Xml.ReadChildElement(n, "ShowTabs", true) == false && tp.GetTabLayout() is ToolbarLayout tl)
                tl.ShowTabs = false;
        }

        private void AddStatusItem(XmlNode n)
        {
            object item;
            // The element name picks the type; any other name adds nothing.
            switch (n.Name)
            {
                case nameof(MailMsg): item = new MailMsg(); break;
                case nameof(Ticker): item = new Ticker(); break;
                case nameof(Indicator): item = new Indicator(); break;
                default: return;
            }
            // each hides the base ReadWrite: called through its own type
            if (item is MailMsg m) m.ReadWrite(true, n);
            else if (item is Ticker t) t.ReadWrite(true, n);
            else ((Indicator)item).ReadWrite(true, n);
            StatusItems.Add(item);
        }

        /// <summary>Builds the status bar from StatusItems.</summary>
        public void UpdateStatusBar()
        {
            // Removes all the links and builds them again. A Ticker entry gets no bar item here.
            StatusBar.ClearLinks();
            foreach (object item in StatusItems)
            {
                if (item is MailMsg m)
                {
                    BarButtonItem b = new BarButtonItem(barManager1, m.Text);
                    b.Hint = m.ToolTip;
                    // The handler captures its own MailMsg, so a click sends that item's Message
                    // as it is at click time.
                    b.ItemClick += (s, e) => MessageHelper.Send(m.Message);
                    StatusBar.AddItem(b);
                }
                else if (item is Indicator i)
                {
                    // Each rebuild creates the indicator's static item and realtime value again
                    // and registers the item with the bar manager.
                    i.CreateStaticItem(barManager1);
                    i.CreateRealtimeValue();
                    barManager1.Items.Add(i.bsi);
                    StatusBar.AddItem(i.bsi);
                }
            }
        }

        /// <summary>Edits the status bar items in the list dialog.</summary>
        public void EditStatusBar()
        {
            using (ListPropertiesForm dlg = new ListPropertiesForm())
            {
                // The dialog edits a copy, so Cancel leaves StatusItems untouched, while OK
                // replaces the whole list and rebuilds the bar.
                dlg.Objects = new List<object>(StatusItems);
                dlg.AddTypes = new List<Type> { typeof(Indicator), typeof(Ticker), typeof(MailMsg) };
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                StatusItems.Clear();
                StatusItems.AddRange(dlg.Objects);
                UpdateStatusBar();
            }
        }
        #endregion

        #region Updates and messages
        /// <summary>
        /// Set while OnUpdate runs; a tick that arrives through a message loop started during an
        /// update returns at once.
        /// </summary>
        private bool _Updating = false;

        private void OnUpdate()
        {
            if (_Updating) return;
            _Updating = true;
            try
            {
                // The shared realtime values are read in one batch before any layout, panel or
                // indicator uses them.
                RealtimeValue.SharedDoubleReader.ReadMany();
                RealtimeValue.SharedStringReader.ReadMany();
                AutomatedProperties.Update();
                // Layouts come first, then the registered panels, then the status indicators; each
                // indicator's caption is set from its value after it ticks.
                foreach (LayoutForm lf in Layouts.ToList())
                {
                    lf.OnUpdateData();
                    lf.OnUpdateUI();
                }
                foreach (IConsolePanel p in _ToolbarPanels.ToList())
                {
                    p.OnUpdateData();
                    p.OnUpdateUI();
                }
                foreach (Indicator i in StatusItems.OfType<Indicator>())
                {
                    i.OnUpdateData();
                    i.Tick();
                    i.bsi.Caption = i.GetValue();
                }
            }
            catch (Exception ex)
            {
                // An exception ends the rest of this tick's updates and is only traced; the flag
                // is cleared below, so the next tick runs in full.
                Trace.WriteLine(ex.Message);
            }
            _Updating = false;
        }

        /// <summary>Reads the Softpanel mailslot until the stop event; the commands run on the UI thread.</summary>
        private void ProcessMail(object o)
        {
            ManualResetEvent stop = o as ManualResetEvent;
            // Polls about every millisecond until the stop event is set.
            while (!stop.WaitOne(1))
            {
                string sender = "", msg = "";
                if (!_Mailslot.Check(ref sender, ref msg))
                    continue;
                // A handshake is answered on this thread and never reaches the UI.
                if (msg.Equals("$HANDSHAKE?", StringComparison.OrdinalIgnoreCase))
                {
                    _Mailslot.Send(sender, "$HANDSHAKE!");
                    continue;
                }
                string s = sender, m = msg;
                // BeginInvoke does not wait for the UI thread, so the Join in FormClosing cannot
                // block on a command that is still waiting to run there.
                BeginInvoke(new Action(() => OnMessage(s, m)));
                // After $EXIT the thread ends, and the queued OnMessage closes the window.
                if (msg.Equals("$EXIT", StringComparison.OrdinalIgnoreCase))
                    return;
            }
        }

        public void OnMessage(string Sender, string Message)
        {
            string[] parts = Message.Split(';');
            // Only the first field is upper-cased: "$ReloadLayout;..." matches "$RELOADLAYOUT".
            // PROMPT is matched without a dollar sign.
            string cmd = parts[0].ToUpperInvariant();
            switch (cmd)
            {
                case "$EXIT":
                    Close();
                    break;
                case "$FINISHEXIT":
                    _FinishExit = true;
                    break;
                case "$RELOADLAYOUT":
                    OpenLayoutArgs args = new OpenLayoutArgs();
                    args.Init(parts);
                    ReloadLayout(args);
                    break;
                case "$SETITEMPROPERTY":
                case "$GETITEMPROPERTY":
                    // Each field after the command must be name=value with exactly one '='; others
                    // are skipped. "$SetItemProperty;P1.Speed=50" calls GetSet("P1.Speed", "50",
                    // true).
                    for (int n = 1; n < parts.Length; n++)
                    {
                        string[] pw = parts[n].Split('=');
                        if (pw.Length == 2)
                            AutomatedProperties.GetSet(pw[0], pw[1], cmd == "$SETITEMPROPERTY");
                    }
                    break;
                case "$SHOWGROUP":
                case "$HIDEGROUP":
                    // The whole message, command included, goes to every layout.
                    foreach (LayoutForm lf in Layouts.ToList())
                        lf.OnShowHideGroup(Message);
                    break;
                case "$NOTIFY":
                    Dictionary<string, string> f = null;
                    Mailbox.ParseMessageFields(Message, ref f);
                    string text, level;
                    f.TryGetValue("TEXT", out text);
                    // A missing or non-numeric LEVEL counts as 3. Levels of 3 or more are errors,
                    // 2 is a warning, and anything else is informational; LEVEL=1 is informational
                    // and LEVEL=7 is an error.
                    int lv = f.TryGetValue("LEVEL", out level) && int.TryParse(level, out lv) ? lv : 3;
                    MsgLog.eMsgType t = lv >= 3 ? MsgLog.eMsgType.MSGLOG_TYPE_ERROR : lv == 2 ? MsgLog.eMsgType.MSGLOG_TYPE_WARNING : MsgLog.eMsgType.MSGLOG_TYPE_INFORMATIONAL;
                    _MsgNotify(text ?? "", t);
                    break;
                case "$SHOWTOOL":
                case "$SENDTOOL":
                    // $ShowTool;<panel class> or $SendTool;<panel class>;<message for it>
                    if (parts.Length > 1)
                    {
                        // The tool's dialog is made on its first mention.
                        IConsoleToolPanel tool = GetTool(parts[1]);
                        // Everything after the class name is joined again with ';', so the tool's
                        // message may itself contain semicolons.
                        if (tool != null && parts.Length > 2)
                            tool.OnMessage(string.Join(";", parts.Skip(2)));
                        // $ShowTool always shows the tool's form if CanShow allows it; $SendTool
                        // shows it only when it carried a message. "$SendTool;Trend" alone sends
                        // nothing and shows nothing.
                        if (tool != null && (cmd == "$SHOWTOOL" || parts.Length > 2) && tool.CanShow)
                            (tool as Control).FindForm()?.Show();
                    }
                    break;
                case "PROMPT":
                    // an operator prompt: text [$BUTTON|$STRING|$CHANNEL|$DBSTRING|$INPUT ...], answered to the sender
                    if (_Prompter == null || _Prompter.IsDisposed)
                    {
                        // Create may return null; the prompt is then dropped.
                        _Prompter = PrompterDlg.Create();
                        if (_Prompter != null)
                            _Prompter.Owner = this;
                    }
                    // The prompt window becomes visible only when SetPromptText accepts the
                    // fields.
                    if (_Prompter != null && _Prompter.SetPromptText(parts.Skip(1).ToList(), Sender))
                        _Prompter.Visible = true;
                    break;
                default:
                    // Any other command is broadcast to every layout, then to every registered
                    // panel.
                    foreach (LayoutForm lf in Layouts.ToList())
                        lf.OnMessage(Message);
                    foreach (IConsolePanel p in _ToolbarPanels.ToList())
                        p.OnMessage(Message);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Keyed by class name with case ignored, so "trend" and "Trend" give the same tool.
        /// </summary>
        private readonly Dictionary<string, IConsoleToolPanel> _Tools = new Dictionary<string, IConsoleToolPanel>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The tool panel (IConsoleToolPanel among the panels of the panel libraries) of that class
        /// name, made once in its own dialog: sizable unless it says [ResizableDialog(false)].
        /// </summary>
        public IConsoleToolPanel GetTool(string Name)
        {
            IConsoleToolPanel tool;
            // A cached tool is reused unless its control was disposed; in that case a new one is
            // made and replaces it.
            if (_Tools.TryGetValue(Name, out tool) && !(tool as Control).IsDisposed)
                return tool;
            // Takes the first panel type whose class name matches and that implements
            // IConsoleToolPanel; null when there is none.
            PanelItem item = PanelSelect.GetPanels().FirstOrDefault(p => p.TypePanel != null && p.TypePanel.Name.Equals(Name, StringComparison.OrdinalIgnoreCase)
                && typeof(IConsoleToolPanel).IsAssignableFrom(p.TypePanel));
            if (item == null)
                return null;
            tool = Activator.CreateInstance(item.TypePanel) as IConsoleToolPanel;
            Control c = (Control)tool;
            var r = Attribute.GetCustomAttribute(item.TypePanel, typeof(ResizableDialogAttribute)) as ResizableDialogAttribute;
            // The dialog's client area takes the control's initial size.
            XtraForm dlg = new XtraForm { Text = item.DisplayName, Owner = this, ClientSize = c.Size, ShowInTaskbar = false, MaximizeBox = false, MinimizeBox = false };
            dlg.FormBorderStyle = r != null && !r.ResizableDialog ? FormBorderStyle.FixedDialog : FormBorderStyle.Sizable;
            c.Dock = DockStyle.Fill;
            dlg.Controls.Add(c);
            // A close by the user only hides the dialog, so the same tool instance and its state
            // are kept; closes for other reasons go ahead.
            dlg.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; dlg.Hide(); } };
            tool.ReadOnly = ReadOnly;
            // Registered so the tool gets the timer updates and the broadcast messages.
            AddConsolePanel(tool);
            _Tools[Name] = tool;
            return tool;
        }

        #region IConsoleApp
        public string MessageBoxTitle => Text;
        public UndoManager UndoManager => _UndoManager;

        public void MessageBox(string Message)
        {
            XtraMessageBox.Show(Message, MessageBoxTitle);
        }

        public void _MsgNotify(string sMessage, MsgLog.eMsgType eType = MsgLog.eMsgType.MSGLOG_TYPE_ERROR)
        {
            SoftpanelMsg.MSG_TYPE t = eType == MsgLog.eMsgType.MSGLOG_TYPE_ERROR ? SoftpanelMsg.MSG_TYPE.MSG_TYPE_ERROR
                : eType == MsgLog.eMsgType.MSGLOG_TYPE_WARNING ? SoftpanelMsg.MSG_TYPE.MSG_TYPE_WARNING : SoftpanelMsg.MSG_TYPE.MSG_TYPE_OTHER;
            // The message goes into the Softpanel queue with the next ID after its last one.
            // Errors map to error, warnings to warning, and everything else to other.
            MessageQueues.Softpanel.Add(new SoftpanelMsg(t, AppInfo.Name, sMessage) { _id = MessageQueues.Softpanel.LastID + 1 });
        }

        public void AddConsolePanel(IConsolePanel cp)
        {
            // Null panels and panels already in the list are ignored.
            if (cp != null && !_ToolbarPanels.Contains(cp)) _ToolbarPanels.Add(cp);
        }

        public void RemoveConsolePanel(IConsolePanel cp)
        {
            _ToolbarPanels.Remove(cp);
        }

        public void SubObjectsSelected(IEnumerable<object> SubObjects)
        {
            // The selection is passed on only while the property window is visible.
            if (_PropertyManager != null && _PropertyForm != null && _PropertyForm.Visible)
                _PropertyManager.SelectSubItems(SubObjects);
        }

        public void PanelActivated(object uc, object subobject)
        {
            if (_PropertyManager != null && _PropertyForm != null && _PropertyForm.Visible && uc != null)
                _PropertyManager.ShowProperties(uc, null, subobject);
        }

        public bool HandleHotKey(ref Message msg, Keys keyData) => false;

        public void DuplicatePanel(LayoutForm lf, object p, Rectangle Bounds, string DisplayName)
        {
            // The panel is duplicated within lf through its copy and paste.
            lf.CopyPanels(new List<object> { p });
            lf.PastePanels();
        }

        public void LayoutClosed(LayoutForm lf, bool Dirty = true)
        {
            Layouts.Remove(lf);
            // Each panel of the closed layout goes through OnPanelRemoved, so its automation entry
            // is dropped too.
            foreach (ChildForm cf in lf.Panels)
                OnPanelRemoved(cf.Panel);
            if (DefaultLayout == lf)
                DefaultLayout = null;
            if (_PropertyForm != null && _PropertyForm.Visible)
                _PropertyManager.RefreshTree();   // the tree lists the open layouts, as View > Properties builds it
        }

        public bool CanAddPanel(string strPanelType, bool Precheck) => LayoutForm.CanAddPanel(strPanelType, Precheck, this);

        public void UpdatePanelBackground(object o) { }

        public bool CanClosePanel() => true;

        /// <summary>Shows the property manager (one window, made once), with uc selected (null: the whole tree).</summary>
        public void PanelProperties(object uc, string DisplayName = null)
        {
            // Read before the window might be created or shown, so the refresh below happens only
            // when it was hidden.
            bool Shown = _PropertyForm != null && _PropertyForm.Visible;
            if (_PropertyForm == null || _PropertyForm.IsDisposed)
            {
                _PropertyForm = new XtraForm();
                _PropertyForm.Text = Resources.PropertiesTitle;
                _PropertyForm.Owner = this;
                _PropertyForm.StartPosition = FormStartPosition.Manual;
                // Placed 50 pixels right of and below the main window, at 720 by 480.
                _PropertyForm.Bounds = new Rectangle(DesktopLocation + new Size(50, 50), new Size(720, 480));
                _PropertyManager = new ConsolePropertyManager(this);
                _PropertyManager._ap = this;
                _PropertyManager.Dock = DockStyle.Fill;
                _PropertyForm.Controls.Add(_PropertyManager);
                _PropertyForm.FormClosing += (s, e) =>
                {
                    // A close by the user hides the window, so one property manager stays in use.
                    if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; _PropertyForm.Hide(); }
                };
            }
            _PropertyForm.Show();
            if (!Shown && uc != null)
                _PropertyManager.RefreshTree();   // the layouts opened and closed while the window was hidden
            _PropertyManager.ShowProperties(uc, DisplayName);
        }

        public void ShowAllProperties(PropertyManager pm)
        {
            // The tree order is: global settings, open layouts, toolbars, then unopened layouts.
            pm.AddObject(this, null, Resources.PM_Global, false, IconType.Other);
            // an open layout's panels are listed when it is expanded (ConsolePropertyManager.LoadNode)
            foreach (LayoutForm lf in Layouts)
                pm.AddObject(lf, null, lf.DisplayName, false, IconType.Other).HasChildren = lf.Panels.Count > 0;
            // Only toolbar panels that host a panel are listed, under their display names.
            foreach (DockPanel dp in _DockManager.Panels)
                if (dp is ToolbarPanel tp && tp.Panel != null)
                    pm.AddObject(tp.Panel, null, tp.DisplayName, false, IconType.Other);
            var n = pm.AddObject(UnopenedLayouts, null, Resources.PM_UnopenedLayouts, false, IconType.Other);
            // Always marked expandable, whatever it contains.
            n.HasChildren = true;
        }

        /// <summary>Lists the open layouts in the panel menu's Duplicate, in place of the designer's links (Space Evenly's Across and Down) and the last popup's items; Handler reads the layout from the item's Tag.</summary>
        public void FillDuplicateMenu(BarSubItem menuDuplicate, ItemClickEventHandler Handler, LayoutForm Layout)
        {
            // Items tagged with a layout by an earlier fill are removed from the manager so they
            // do not build up; then every link, including the designer's, is cleared.
            foreach (BarItemLink l in menuDuplicate.ItemLinks.Cast<BarItemLink>().ToList())
                if (l.Item.Tag is LayoutForm) menuDuplicate.Manager.Items.Remove(l.Item);
            menuDuplicate.ClearLinks();
            // One item for each open layout, in Layouts order, including the layout passed in.
            foreach (LayoutForm lf in Layouts)
            {
                BarButtonItem b = new BarButtonItem(menuDuplicate.Manager, lf.DisplayName) { Tag = lf };
                b.ItemClick += Handler;
                menuDuplicate.AddItem(b);
            }
        }

        /// <summary>
        /// Floating means neither a toolbar nor an MDI child, such as a non-dockable layout owned
        /// by the main window.
        /// </summary>
        public bool IsLayoutFloating(LayoutForm lf) => lf != null && !lf.IsToolbar && !lf.IsMdiChild;

        public DialogResult Toolbar_ExportBeforeImport() => DialogResult.No;

        public void OnPanelAdded(object ucPanelAdded)
        {
            // Panels that support automation become reachable by $SetItemProperty and
            // $GetItemProperty.
            if (ucPanelAdded is IAutomationSupport a) AutomatedProperties.Add(a);
            if (_PropertyForm != null && _PropertyForm.Visible)
                _PropertyManager.RefreshTree();
        }

        public void OnPanelRemoved(object ucPanelRemoved)
        {
            // The reverse of OnPanelAdded, though the tree is not refreshed here.
            if (ucPanelRemoved is IAutomationSupport a) AutomatedProperties.Remove(a);
            if (ucPanelRemoved is Control c) LayoutForm.HandlePanelRemoved(c);   // a single-instance panel may be added again
        }

        public bool IsPanelToHide(string strPanelType) => false;

        public bool IsPropertyToHide(string strType, string strPropName, object[] objects) => false;
        #endregion
    }
}
