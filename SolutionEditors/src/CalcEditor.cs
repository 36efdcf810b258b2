/*
 * Hosts a script editor in a nested split layout: a helper bar on the left, and on the right a
 * vertical split with the ScriptEditor above and an output bar below that lists build errors.
 * Item, FindItem, Modified and the highlight and properties calls are passed on to the
 * ScriptEditor. Build errors are looked up by the current item's Name and shown whenever an item
 * is assigned. The layout is built in code after InitializeComponent, which must run first because
 * it creates splitContainerControl1.
 */
using Console.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using SolutionData;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolutionEditors
{
    public partial class CalcEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        #region fields
        private Script _Script;
        private HelperBarCtrl _HelperBar;
        private OutputBarCtrl _OutputBar;
        private SplitContainerControl _splitContainerRight;
        private ScriptEditor _Editor;
        #endregion
        #region properties
        public object Item
        {
            get 
            {
                return ((ISolutionEditor)_Editor).Item;
            }
            set 
            {
                ((ISolutionEditor)_Editor).Item = value;
                // The assigned value must be a SolutionItem, because its Name is the key for the
                // build error lookup.
                var Errors = BuildErrors.GetProcedureBuildErrors((value as SolutionItem).Name);
                _OutputBar.ShowBuildError(Errors);
            }
        }
        public SolutionData.FindItem FindItem { set { ((ISolutionEditor)_Editor).FindItem = value; } }
        public ScriptEditor ScriptEditor { get { return _Editor; } }
        #endregion

        #region constructors
        public CalcEditor()
        {
            InitializeComponent();
            // The helper bar is sized to Panel1 and anchored on all four sides rather than docked,
            // so it still follows the panel when it resizes.
            _HelperBar = new HelperBarCtrl(HelperBarCtrl.HELPERBAR_SCRIPT);
            _HelperBar.Top = 0;
            _HelperBar.Left = 0;
            _HelperBar.Width = splitContainerControl1.Panel1.Width;
            _HelperBar.Height = splitContainerControl1.Panel1.Height;
            _HelperBar.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            splitContainerControl1.Panel1.Controls.Add(_HelperBar);

            _splitContainerRight = new SplitContainerControl();
            _splitContainerRight.Top = 0;
            _splitContainerRight.Left = 0;
            _splitContainerRight.Width = splitContainerControl1.Panel2.Width;
            _splitContainerRight.Height = splitContainerControl1.Panel2.Height;
            _splitContainerRight.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            _splitContainerRight.Dock = DockStyle.Fill;
            // Non-horizontal stacks the panels top and bottom: the editor goes in Panel1 above,
            // and the output bar in Panel2 below.
            _splitContainerRight.Horizontal = false;
            splitContainerControl1.Panel2.Controls.Add(_splitContainerRight);

            _Editor = new ScriptEditor();
            _Editor.Dock = DockStyle.Fill;
            _splitContainerRight.Panel1.Controls.Add(_Editor);

            _OutputBar = new OutputBarCtrl();
            _OutputBar.Dock = DockStyle.Fill;
            _splitContainerRight.Panel2.Controls.Add(_OutputBar);
            // Hands the output bar a reference back to this editor.
            _OutputBar.Editor = this;

            // Fixing Panel2 keeps the output bar at 300 pixels high while the editor panel takes
            // up any change in size.
            _splitContainerRight.FixedPanel = SplitFixedPanel.Panel2;
            _splitContainerRight.Panel2.Height = 300;
        }
        public void RefreshOutputBar()
        {
            if (Item != null)
            {
                var Errors = BuildErrors.GetProcedureBuildErrors((Item as SolutionItem).Name);
                _OutputBar.ShowBuildError(Errors);
            }
        }
        public CalcEditor(Script Script) : this()
        {
            _Script = Script;
            // This sets the editor directly rather than through Item, so the build errors are
            // loaded by the RefreshOutputBar call that follows.
            _Editor.Item = _Script;
            RefreshOutputBar();
        }
        #endregion

        #region methods
        public void OnProperties()
        {
            _Editor?.OnProperties();
        }
        #endregion

        #region properties
        public bool Modified
        {
            get 
            {
                if (_Editor == null)
                    return false;
                return _Editor.Modified; 
            }
            set
            {
                // Only false is passed on, which clears the editor's flag; assigning true is
                // ignored.
                if (value == false)
                    _Editor.Modified = false;
            }
        }

        #endregion

        public void HighlightLine(int iLine)
        {
            if (_Editor == null)
                return;

            _Editor.HighlightLine(iLine);
        }

    }
}
