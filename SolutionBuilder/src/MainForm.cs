/*
 * Provides the main window of the solution builder: the constructor checks the license and
 * signature, builds the command button panel and breadcrumb, then opens either a support file or a
 * single editor file named on the command line. Editors are registered by ID in _Editors with
 * AddEditor and later bound to tiles by AssociateEditor, which wires click handlers and records
 * each bound tile in _EditorButtons. Clicking a bound tile sets _tbiSelected, which
 * UpdateDirtyMarks uses to put a leading "*" on changed tiles and push that mark up through
 * drop-down owner tiles. LookupImage serves tile images from a lazily filled, case-insensitive
 * cache for MRU entries.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Navigation;
using System.Runtime.InteropServices;
using SolutionEditors;
using SolutionData;


namespace SolutionBuilder
{
    public partial class MainForm : Form, ICmdHandler, ISolutionBuilder
    {
        private string _BreadcrumbRoot = "";
        /// <summary>
        /// Most-recently-used entries; LookupImage resolves the images they show.
        /// </summary>
        private List<MRUItem> _MRU = new List<MRUItem>();

        private System.Windows.Forms.ImageList _ImagesMenuButtons = new System.Windows.Forms.ImageList();
        /// <summary>
        /// Filled in the constructor from the "Recent" setting string.
        /// </summary>
        public RecentList Recent = new RecentList();
        /// <summary>
        /// Editor ID to registration. The first AddEditor call for an ID fixes its tile, handler
        /// and selector; later calls only swap the collection.
        /// </summary>
        private Dictionary<string, EditorInfo> _Editors = new Dictionary<string, EditorInfo>();
        /// <summary>
        /// Every tile passed to AssociateEditor, in call order; UpdateDirtyMarks walks it to
        /// refresh dirty marks on tiles other than the selected one.
        /// </summary>
        private List<TileBarItem> _EditorButtons = new List<TileBarItem>();
        private Color MyBlue = Color.FromArgb(0, 115, 196);
        private Font RootFont = new Font("Segoe UI Semibold", 12, FontStyle.Bold);

        /// <summary>
        /// Native entry point with no arguments, using the cdecl convention; it is called as the
        /// last step of the constructor.
        /// </summary>
        [DllImport("schedulesupp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CheckTablesCfgForModularSolution();

        public string _SecurityUserName = "";


        /// <summary>
        /// True only when calneNixLogin is set and UseWindowsSecurity is not. Both default to false
        /// when missing.
        /// </summary>
        private bool calneNixLogin
        {
            get
            {
                var calneNixLogin = Console.Shared.INI.ReadBOOL("calneNixLogin", false, "\\zenrelia.app\\config.ini");
                if (!calneNixLogin)
                    return false;
                // Read only once the first flag is true. So true/false gives true, true/true gives
                // false, and false with anything gives false without reading the second key.
                var UseWindowsSecurity = Console.Shared.INI.ReadBOOL("UseWindowsSecurity", false, "\\zenrelia.app\\config.ini");
                if (UseWindowsSecurity)
                    return false;
                return true;
            }
        }

        #region /// Constructor ///

        public MainForm()
        {
            // Application identity and the message box hook are set first, because every later
            // step may report through Solution.MsgBox.
            Console.Shared.AppInfo.Name = Resources.SOLUTIONBUILDER;
            Console.Shared.AppInfo.DesignMode = true;
            Console.Shared.AppInfo.Online = CommandLineArgs.OpeningEditor;
            SolutionData.Solution.HandleMsgBox = HandleMsgBox;
            Recent.FromString(Settings.Read("Recent", ""));
            _iFeatureID = 0;
            // The product and feature IDs come back through ref into static fields, so every
            // MainForm instance shares them and ProductID exposes the product ID. Any failed check
            // here, or in the signature and dongle checks below, ends construction with
            // InvalidOperationException before any UI is built.
            _Licensed = Console.Shared.SecurityKey.calneNixLicensed(true,ref _ProductID, ref _iFeatureID);
            if (!_Licensed)
                throw new InvalidOperationException();
            if (!Console.Shared.ValidateSign.VerifySign(true))
                throw new InvalidOperationException();

            // Only these three feature IDs also need the dongle check. Any other ID skips it.
            if ((_iFeatureID == 4122) ||
                (_iFeatureID == 4155) ||
                (_iFeatureID == 4156))
            {
                if (!Console.Shared.SecurityKey.CheckDongleLocalMaster())
                {
                    Console.Shared.SecurityKey.ShowUnlicensedError(_iFeatureID);
                    throw new InvalidOperationException();
                }
            }
            // Captured once at startup, so later changes to the lock setting do not change this
            // flag.
            _StartedWithAllowDevelopmentFeatures = Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures;

            // The static CurrentForm is published before InitializeComponent and before any
            // solution is opened.
            CurrentForm = this;

            // Must run before the lines below, which read viewHost and windowsUIButtonPanel1
            // created here.
            InitializeComponent();
            SolutionData.Settings.RestoreWindowBounds(this);
            // The breadcrumb is created in code, placed at y = 94 over the view host and matched
            // to its width. The anchors let it stretch with the form.
            breadCrumbEdit1 = new BreadCrumb();
            breadCrumbEdit1.Location = new Point(viewHost.Location.X, 94);
            breadCrumbEdit1.Width = viewHost.Width;
            breadCrumbEdit1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            breadCrumbEdit1.HistoryItemClick += History_ItemClick;
            Controls.Add(breadCrumbEdit1);


            Solution.Opened += Solution_Opened;
            Icon = Resources.calneNix_SB;
            FormClosing += MainForm_FormClosing;

            // Three transparent 42×42 images serve as the panel's button backgrounds, so the hover
            // and pressed colours set below show through.
            _ImagesMenuButtons.ImageSize = new Size(42, 42);
            _ImagesMenuButtons.Images.Add(Resources.transparent42x42);
            _ImagesMenuButtons.Images.Add(Resources.transparent42x42);
            _ImagesMenuButtons.Images.Add(Resources.transparent42x42);

            windowsUIButtonPanel1.BackColor = Color.FromArgb(63, 63, 63);
            windowsUIButtonPanel1.AppearanceButton.Hovered.Options.UseBackColor = true;
            windowsUIButtonPanel1.AppearanceButton.Hovered.Options.UseForeColor = true;
            windowsUIButtonPanel1.AppearanceButton.Hovered.BackColor = Color.FromArgb(130, 130, 130);
            windowsUIButtonPanel1.AppearanceButton.Hovered.ForeColor = Color.FromArgb(130, 130, 130);
            windowsUIButtonPanel1.AppearanceButton.Pressed.Options.UseBackColor = true;
            windowsUIButtonPanel1.AppearanceButton.Pressed.Options.UseForeColor = true;
            windowsUIButtonPanel1.AppearanceButton.Pressed.BackColor = Color.FromArgb(159, 159, 159);
            windowsUIButtonPanel1.AppearanceButton.Pressed.ForeColor = Color.FromArgb(159, 159, 159);

            windowsUIButtonPanel1.ButtonBackgroundImages = _ImagesMenuButtons;

            // Each button is created through AddButton with its caption, image and mouse handler.
            // Run and Find call their actions directly; the others route to the matching
            // item-click handler with null arguments.
            btnHomeBarButton = AddButton(new ButtonInfo()
            {
                Text = Resources.HOME,
                Image = (Image)Resources.Home1,
                mouseEventHandler = (s, e) => { btnHome_ItemClick(null, null); }
            });

            btnOpen = AddButton(new ButtonInfo()
            {
                Text = Resources.OPEN,
                Image = (Image)Resources.Open1,
                mouseEventHandler = (s, e) => { btnOpen_ItemClick(null, null); }
            });
            btnSave = AddButton(new ButtonInfo()
            {
                Text = Resources.SAVE,
                Image = (Image)Resources.Save1,
                mouseEventHandler = (s, e) => { btnSave_ItemClick(null, null); }
            });

            btnSaveAs = AddButton(new ButtonInfo()
            {
                Text = Resources.SAVEAS,
                Image = (Image)Resources.SaveAs1,
                mouseEventHandler = (s, e) => { btnSaveAs_ItemClick(null, null); }
            });
            
            btnExport = AddButton(new ButtonInfo()
            {
                Text = Resources.EXPORT,
                Image = (Image)Resources.Export1,
                mouseEventHandler = (s, e) => { btnExport_ItemClick(null, null); }
            });
            btnRun = AddButton(new ButtonInfo()
            {
                Text = Resources.RUN,
                Image = (Image)Resources.Run1,
                mouseEventHandler = (s, e) => { Run(); }
            });
            btnFind = AddButton(new ButtonInfo()
            {
                Text = Resources.FIND,
                Image = (Image)Resources.Find1,
                mouseEventHandler = (s, e) => { Find(null); }
            });
            btnBuild = AddButton(new ButtonInfo()
            {
                Text = Resources.BUILD,
                Image = (Image)Resources.Build1,
                mouseEventHandler = (s, e) => { btnBuild_ItemClick(null, null); }
            });
            btnChannelHelper = AddButton(new ButtonInfo()
            {
                Text = Resources.CHANNEL_SELECT,
                Image = (Image)Resources.ChannelSelect1,
                mouseEventHandler = (s, e) => { btnChannleSelect_ItemClick(null, null); }
            });
            btnReport = AddButton(new ButtonInfo()
            {
                Text = Resources.REPORT,
                Image = (Image)Resources.ConfigReport,
                mouseEventHandler = (s, e) => { btnConfigReport_ItemClick(null, null); }
            });
            btnHelp = AddButton(new ButtonInfo()
            {
                Text = Resources.HELP,
                Image = (Image)Resources.Help1,
                mouseEventHandler = (s, e) => { btnHelp_ItemClick(null, null); }
            });
            btnExit = AddButton(new ButtonInfo()
            {
                Text = Resources.EXIT,
                Image = (Image)Resources.Cancel,
                mouseEventHandler = (s, e) => { btnExit_ItemClick(null, null); }
            });

            btnLock = AddButton(new ButtonInfo()
            {
                Text = Resources.LOCK, Image = (Image)Resources.Lock1,
                mouseEventHandler = (x, e) => { btnLock_ItemClick(null, null); }
            });
            // The Lock button is created but starts hidden.
            btnLock.Visible = false;

            // Only tiles in tileBarGroup2 that have a drop-down control get
            // TileBarItem_ShowDropDown on click; plain tiles are left alone.
            foreach (TileBarItem item in tileBarGroup2.Items)
            {
                if (item.DropDownControl != null)
                {
                    item.ItemClick += TileBarItem_ShowDropDown;
                }
            }

            // In normal mode a support file is selected; when OpeningEditor is set, the single
            // file at CommandLineArgs.FilePath is opened instead. Any failure in either branch
            // throws, so the form is never shown half-initialised.
            if (!CommandLineArgs.OpeningEditor)
            {
                string SupFileToOpen = null;
                if (!string.IsNullOrEmpty(CommandLineArgs.Solution))
                {
                    SupFileToOpen = CommandLineArgs.Solution;
                    // A bare name with no directory separator is resolved against the $SYSTEMDIR
                    // setting. For example, "A" becomes "$SYSTEMDIR\A", while "D:\x\A" is used as
                    // given.
                    if (SupFileToOpen.IndexOf(Path.DirectorySeparatorChar) < 0)
                        SupFileToOpen = Path.Combine(Console.Shared.INI.Read(null, "$SYSTEMDIR", ""), SupFileToOpen);

                    int ExitCode = 0;
                    string Err = "";
                    // On failure the process exit code is taken from the check. The error dialog
                    // appears unless NoInitErrDlg is set, and the same text becomes the exception
                    // message.
                    if (!Console.Shared.INI.CheckSupportDir(SupFileToOpen, ref ExitCode, ref Err))
                    {
                        Environment.ExitCode = ExitCode;
                        if (!CommandLineArgs.NoInitErrDlg)
                            Solution.MsgBox(Err, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                        throw new InvalidOperationException(Err);
                    }
                }
                // With no solution argument, SupFileToOpen is still null here and is passed on as
                // null.
                if (!SelectSupport(SupFileToOpen, false))
                    throw new InvalidOperationException();
            }
            else
            {
                if (!OpenSolutionFile(CommandLineArgs.FilePath))
                {
                    Solution.MsgBox(
                        string.Format(Resources.ERR_OPEN_EDITOR, CommandLineArgs.FilePath),
                        MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    throw new InvalidOperationException();
                }
            }

            Solution.imageNoPreview = Resources.NoPreviewImage;

            Console.Shared.SecurityHelper.CheckMenu("Quick Exit System", false, null, true);

            // A Windows Forms timer, so _timerResMon_Tick runs on the UI thread every 10,000 ms,
            // which is every 10 seconds.
            _timerResMon = new System.Windows.Forms.Timer();
            _timerResMon.Interval = 10000;
            _timerResMon.Tick += _timerResMon_Tick;
            _timerResMon.Start();

            SizeChanged += MainForm_SizeChanged;
            tileBar3.WideTileWidth = 200;
            CheckTablesCfgForModularSolution();
        }
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the lock overlay centred while it is showing. It does nothing when no lock
            // dialog exists.
            if (_LockDlg != null)
                _LockDlg.Center();
        }
        private System.Windows.Forms.Timer _timerResMon;
        /// <summary>
        /// Set elsewhere to an item created at startup. OnShown prompts for its name once and then
        /// clears it.
        /// </summary>
        private SolutionItem _itemOpenNew = null;
        public static MainForm CurrentForm = null;
        UserControl _View;
        DlgWait _Wait;
        BreadCrumb breadCrumbEdit1;
        /// <summary>
        /// Image cache keyed without regard to case, so "devices" finds the "Devices" entry. A null
        /// value means the lookup was already tried and failed.
        /// </summary>
        Dictionary<string, Image> _Images = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);
        private static DateTime _LastUpdateLicense = new DateTime(0);
        private string _DocumentName = "";
        private string _AppLink = "";
        TileBarItem _tbiSelected;
        private static bool _Licensed;
        private static int _ProductID;
        private static int _iFeatureID;
        private bool _StartedWithAllowDevelopmentFeatures;
        private bool _bCloseIgnoreChanges;
        private ShowFileEditorArgs _ShowFileEditorArgs;
        private static System.Windows.Forms.Cursor _cursorOld;
        private LockedControl _LockDlg;
        private Form _FindForm;
        private TileBarItem _BreadcrumbBtn;
        private MRUItem _MRUNav;
        private TileBar _TileBarRoot;

        private WindowsUIButton btnRun;
        private WindowsUIButton btnBuild;
        private WindowsUIButton btnExport;
        private WindowsUIButton btnLock;
        private WindowsUIButton btnOpen;
        private WindowsUIButton btnChannelHelper;
        private WindowsUIButton btnExit;
        private WindowsUIButton btnFind;
        private WindowsUIButton btnHelp;
        private WindowsUIButton btnHomeBarButton;
        private WindowsUIButton btnReport;
        private WindowsUIButton btnSave;
        private WindowsUIButton btnSaveAs;

        private TileBarGroup tileBarGroup2;
        private TileBarItem tileBarItem1;
        private TileBarItem tileBarItem2;
        private TileBarItem btnDisplays;
        private TileBarItem btnParameters;
        private TileBarItem btnSettings;
        private TileBarItem btnTests;
        private TileBarItem btnTestNotes;
        private TileBarDropDownContainer tileBarDropDownDevices;
        private TileBar tileBar2;
        private TileBarGroup tileBarGroup3;
        private TileBarItem btnCyclers;
        private TileBarItem btnChambers;
        private TileBarItem btnChillers;
        private TileBarItem btnCameras;
        private TileBarItem btnCANDevices;
        public TileBar tileBar1;
        private TileBarDropDownContainer tileBarDropDownDisplays;
        private TileBar tileBar4;
        private TileBarGroup tileBarGroup1;
        private TileBarItem tileBarItemLayouts;
        private TileBarItem tileBarItemToolbars;
        private TileBarItem btnReports;
        private TileBarItem tileBarItemPicklists;
        private TileBarItem tileBarItemPlotBuffer;
        private TileBarItem tileBarItemLogOrderLists;
        private TileBarItem tileBarItemLogHeaderForms;
        private XtraUserControl viewHost;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private TileBarDropDownContainer tileBarDropDownTests;
        private TileBarDropDownContainer tileBarDropDownDataLogging;
        private TileBar tileBar3;
        private TileBarGroup tileBarGroup4;
        private TileBarItem tileBarItemSchedules;
        private TileBarItem tileBarItemMasterSchedules;
        private TileBarItem tileBarItemVCLScripts;
        private TileBarItem tileBarItemScripts;
        private TileBarItem tileBarItemSetValueTables;
        private TileBarItem tileBarItemStepConditions;
        private TileBarItem tileBarItemCircuitCalculations;
        private TileBarDropDownContainer tileBarDropDownBatteries;
        private TileBar tileBar5;
        private TileBarGroup tileBarGroup5;
        private TileBarItem tileBarItemBatteryTypes;
        private TileBarItem tileBarItemSpecimens;
        private WindowsUIButtonPanel windowsUIButtonPanel1;
        private TileBarItem tileBarItemCircuits;
        private TileBarItem btnOther;
        private TileBarItem btnHome;
        private TileBarItem btnDataLogging;
        private TileBar tileBar6;
        private TileBarGroup tileBarGroup6;
        private TileBarItem btnChannels;
        private TileBarDropDownContainer tileBarDropDownChannels;
        private TileBar tileBar7;
        private TileBarGroup tileBarGroup7;
        private TileBarItem btnChannelDefinitions;
        private TileBarItem tileBarItemLimitGroups;
        private TileBarItem tileBarItemDataLogs;
        private TileBar tileBar8;
        private TileBarGroup tileBarGroup8;
        private TileBarItem tileBarItemControlModes;
        private TileBarItem tileBarItemControlGroups;
        private TileBarItem btnControlLoops;
        private TileBarDropDownContainer tileBarDropDownControlLoops;
        private TileBarItem btnModules;
        private TileBarDropDownContainer tileBarDropDownModules;
        private TileBar tileBar9;
        private TileBarGroup tileBarGroup9;
        private TileBarItem btnModulesDevice;
        private TileBarItem btnModulesSpecimen;
        private TileBarItem btnModulesTest;
        private TileBarItem btnModulesUtility;
        private TileBarItem btnModulesOther;
        private TileBarItem tileBarItemPIDSettings;
        private TileBarItem tileBarItemInterVars;
        private TileBarItem btnLookupTables;
        private TileBarItem tileBarItemDynamicCalc;
        private TileBarItem btnDataQualityGroups;
        private TileBarItem btnCalculations;
        private TileBarItem btnTopBar;
        private TileBarItem tileBarItemBlackBox;
        private TileBarItem btnModuleProperties;
        private TileBarItem tileBarItemLookup1DTable;
        private TileBarItem tileBarItemPythonCalcs;
        #region /// Keep the current images available for any MRU item ///

        bool LookupImage(string NameOrFilePath, ref Image ImageOut)
        {
            // Filled with the built-in category tile images on first use only. The tile fields
            // exist only after InitializeComponent, so this must not run earlier.
            if (_Images.Count == 0)
            {
                _Images.Add("Batteries", tileBarItem1.Image);
                _Images.Add("Devices", tileBarItem2.Image);
                _Images.Add("Displays", btnDisplays.Image);
                _Images.Add("Parameters", btnParameters.Image);
                _Images.Add("Circuits", tileBarItemCircuits.Image);
                _Images.Add("Tests", btnTests.Image);
                _Images.Add("Data Logging", btnDataLogging.Image);
                _Images.Add("Channels", btnChannels.Image);
                _Images.Add("Control Loops", btnControlLoops.Image);
                _Images.Add("Modules", btnModules.Image);
                _Images.Add("ModuleProperties", btnModuleProperties.Image);
            }
            // An empty name counts as a hit with no image. The method returns true and sets
            // ImageOut to null.
            if (NameOrFilePath != null && string.Empty == NameOrFilePath)
            {
                ImageOut = null;
                return true;
            }
            Image p = null;
            // Only names containing a slash or backslash are treated as paths. Each is expanded
            // through INI.Read and then loaded from disk. Whatever the result, including null
            // after a load error, the result is cached, so a failing path is not read again.
            if (!_Images.TryGetValue(NameOrFilePath, out p))
            {
                if (NameOrFilePath.Contains("\\") || NameOrFilePath.Contains("/"))
                {
                    string FilePath = Console.Shared.INI.Read(null, NameOrFilePath, "");
                    try
                    {
                        p = Image.FromFile(FilePath);
                    }
                    catch (Exception)
                    {
                        p = null;
                    }
                }
                _Images.Add(NameOrFilePath, p);
            }
            // With no cached image, the method falls back to the tile image given to AddEditor for
            // an editor whose ID equals the name. It returns false only when that fallback also
            // yields nothing.
            if (p == null)
            {
                EditorInfo ei = null;
                _Editors.TryGetValue(NameOrFilePath, out ei);
                if (ei != null)
                {
                    if (ei.Predefined != null)
                    {
                        if (ei.Predefined.Image != null)
                        {
                            p = ei.Predefined.Image;
                        }
                    }
                }
            }
            if (p != null)
            {
                ImageOut = p;
                return true;
            }
            return false;
        }

        #endregion

        #region /// Plugins ///

        private bool HasPlugin
        {
            get
            {
                // True when at least one plugin is loaded.
                return SolutionData.Solution.Plugins.Count > 0;
            }
        }

        #endregion

        protected void AddEditor(string ID, ISolutionCollection Collection, object PredefinedTileBarItem, TileItemClickEventHandler Handler, DeviceSelector sel = null)
        {
            // The cast to object selects the public overload below; without it the call would bind
            // to this method again and recurse.
            AddEditor(ID, Collection, PredefinedTileBarItem, (object)Handler, sel);
        }

        /// <summary>
        /// HandlerOrType is a TileItemClickEventHandler or a Type, the two forms AssociateEditor
        /// acts on. A predefined item that is not a TileBarItem is stored as null.
        /// </summary>
        public void AddEditor(string ID, ISolutionCollection Collection, object PredefinedTileBarItem, object HandlerOrType, DeviceSelector sel)
        {
            EditorInfo ed = null;
            _Editors.TryGetValue(ID, out ed);
            if (ed == null)
            {
                ed = new EditorInfo();
                ed.ID = ID;
                ed.Predefined = PredefinedTileBarItem as TileBarItem;
                ed.Handler = HandlerOrType;
                ed.DeviceSelector = sel;
                _Editors.Add(ed.ID, ed);
            }
            ed.Collection = Collection;
        }

        /// <summary>
        /// Binds a tile to an editor ID and returns the editor registration, or null if none exists
        /// yet. Handlers are wired only the first time a tile gets its TileBarItemInfo tag and only
        /// if the editor is already registered. A tile already tagged, for example by
        /// GetTileBarItemText or an earlier call, just gets its EditorID updated. Every call
        /// appends the tile to _EditorButtons.
        /// </summary>
        private EditorInfo AssociateEditor(TileBarItem tbi, string EditorID)
        {
            if (tbi == null)
                return null;

            EditorInfo edi = null;
            _Editors.TryGetValue(EditorID, out edi);

            var inf = tbi.Tag as TileBarItemInfo;
            if (inf == null)
            {
                inf = new TileBarItemInfo();
                // The original caption is saved in the tag so that dirty marks can be rebuilt from
                // it.
                inf.Text = tbi.Text;
                tbi.Tag = inf;
                if (edi != null)
                {
                    if (edi.Handler is TileItemClickEventHandler)
                    {
                        tbi.ItemClick += edi.Handler as TileItemClickEventHandler;
                    }
                    else if (edi.Handler is Type)
                    {
                        // For a Type handler, each click creates a new instance through its
                        // parameterless constructor and passes it to ShowView. If the type is not
                        // a UserControl, the view passed is null. Exceptions from creating or
                        // showing the editor are caught and dropped.
                        tbi.ItemClick += (x, y) =>
                        {
                            try
                            {
                                object editorToCreate = Activator.CreateInstance(edi.Handler as Type);
                                UserControl userControl = editorToCreate as UserControl;
                                this.ShowView(x, userControl);
                            }
                            catch (Exception) { }
                        };
                    }
                    // Added only when an editor was found, so only tiles bound to a registered
                    // editor update _tbiSelected.
                    tbi.ItemClick += TileBar_ItemClick;
                }
            }
            inf.EditorID = EditorID;
            _EditorButtons.Add(tbi);
            return edi;
        }

        private void TileBar_ItemClick(object sender, TileItemEventArgs e)
        {
            // Null when the clicked item is not a TileBarItem.
            _tbiSelected = e.Item as TileBarItem;
        }

        /// <summary>
        /// Returns the caption saved in the tag, without any dirty mark. If there is no tag yet,
        /// one is created from the current text.
        /// </summary>
        private string GetTileBarItemText(TileBarItem tbi)
        {
            if (tbi == null)
                return "";
            var inf = tbi.Tag as TileBarItemInfo;
            if (inf == null)
            {
                inf = new TileBarItemInfo();
                inf.Text = tbi.Text;
                tbi.Tag = inf;
            }
            return inf.Text;
        }

        /// <summary>
        /// Rebuilds the caption from the saved text, so marks never stack: "Cyclers" becomes
        /// "*Cyclers" when dirty and "Cyclers" again when clean. For a tile inside a drop-down, the
        /// owner tile is found through the container's non-public OwnerItem property. The owner is
        /// marked dirty if this tile is dirty or any tile in the same group starts with "*". The
        /// call then repeats up the chain.
        /// </summary>
        private void SetDirtyMark(TileBarItem tbi, bool bDirty)
        {
            if (tbi == null)
                return;
            var sDirty = bDirty ? "*" : "";
            tbi.Text = sDirty + GetTileBarItemText(tbi);
            //Propagate to its parent
            var container = tbi?.Control as TileBar;
            if (container == null)
                return;
            var pp = container.Parent as TileBarDropDownContainer;
            if (pp == null)
                return;
            var ppp = pp.GetType().GetProperty("OwnerItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pp, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, null, null) as TileBarItem;
            if (ppp == null)
                return;
            // Reached only when bDirty is false or already true. A single starred sibling keeps
            // the owner dirty even after this tile has been cleaned.
            foreach (TileItem item in tbi.Group.Items)
            {
                if (item.Text.StartsWith("*"))
                {
                    bDirty = true;
                    break;
                }
            }
            SetDirtyMark(ppp, bDirty);
        }

        /// <summary>
        /// Called with the undo manager that changed and the active editor. The collection is taken
        /// from the editor's item when the item is itself a collection. Otherwise it is the item's
        /// own collection, or the solution's current collection when there is no item.
        /// </summary>
        private void UpdateDirtyMarks(Console.Shared.UndoManager undoManager, ISolutionEditor editor)
        {
            var si = editor?.Item as SolutionItem;
            var sol = editor?.Item as ISolutionCollection;
            if (sol == null)
                sol = si != null ? si.Collection : SolutionData.Solution.CurrentCollection;
            // True when the changed undo manager belongs neither to the item nor to its
            // collection. Only then are all other editor tiles rechecked.
            var bCollHasChanged = (si?.UndoManager != undoManager) && (sol?.UndoManager != undoManager);

            //Update selected Tile
            ISolutionCollection coll = sol ?? si?.Collection;
            if (coll != null)
            {
                // The selected tile always shows its collection's dirty state, and a view that
                // implements ISolutionBuilderView refreshes its own marks.
                SetDirtyMark(_tbiSelected, coll.IsDirty);
                var isbv = editor as ISolutionBuilderView;
                isbv?.UpdateDirtyMarks();
            }

            if (bCollHasChanged)
            {
                //Update all tiles where the collection has changed
                foreach (TileBarItem tbi in _EditorButtons)
                {
                    // The selected tile was handled above. Every other bound tile takes the dirty
                    // state of its editor's current collection, and tiles whose editor has no
                    // collection keep their text.
                    if (tbi != _tbiSelected)
                    {
                        TileBarItemInfo inf = tbi.Tag as TileBarItemInfo;
                        EditorInfo ed = null;
                        _Editors.TryGetValue(inf.EditorID, out ed);
                        if (ed != null && ed.Collection != null)
                        {
                            SetDirtyMark(tbi, ed.Collection.IsDirty);
                        }
                    }
                }
            }
        }

        #endregion

        #region /// Real Stuff ///

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The naming prompt for a newly created item waits until the window is visible, then
            // the item is cleared so the prompt runs once.
            if (_itemOpenNew != null)
            {
                PromptNewName(_itemOpenNew);
                UpdateTitle(_itemOpenNew.Name);
                _itemOpenNew = null;
            }
            // Build errors are loaded after the base OnShown handling and any naming prompt.
            Console.Shared.BuildErrors.LoadBuildErrors();
        }

        public Int32 ProductID{ get { return _ProductID; } }
        #endregion
    }
}
