using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionEditors {
  /// <summary>
  /// The solution's PID settings (solution INI): the HS1 and HS2 labels and the template command,
  /// internal PID and soft panel slider switches. Like the black box editor it edits the single
  /// settings object of its collection, whose setters record the undo steps.
  /// </summary>
  public class PIDSettingsEditor : XtraUserControl {
    private TextEdit editHS1Label;
    private TextEdit editHS2Label;
    private CheckEdit checkTemplateCommandVisibility;
    private CheckEdit checkInternalPIDs;
    private CheckEdit checkDisableSoftpanelSlider;

    public PIDSettingsEditor () {
      int y = 16;
      editHS1Label = AddText ( "HS1 label", ref y );
      editHS2Label = AddText ( "HS2 label", ref y );
      checkTemplateCommandVisibility = AddCheck ( "Show template commands", ref y );
      checkInternalPIDs = AddCheck ( "Internal PIDs", ref y );
      checkDisableSoftpanelSlider = AddCheck ( "Disable soft panel slider", ref y );

      // Hookup the GUI
      SolutionData.Solution.CurrentCollection = Solution.PIDSettings;
      PIDSettings s = Solution.PIDSettings.Settings;
      // Text edits write back on validation, check boxes at once.
      editHS1Label.DataBindings.Add ( "Text", s, "HS1Label", false, DataSourceUpdateMode.OnValidation );
      editHS2Label.DataBindings.Add ( "Text", s, "HS2Label", false, DataSourceUpdateMode.OnValidation );
      checkTemplateCommandVisibility.DataBindings.Add ( "Checked", s, "TemplateCommandVisibility", false, DataSourceUpdateMode.OnPropertyChanged );
      checkInternalPIDs.DataBindings.Add ( "Checked", s, "InternalPIDs", false, DataSourceUpdateMode.OnPropertyChanged );
      checkDisableSoftpanelSlider.DataBindings.Add ( "Checked", s, "DisableSoftpanelSlider", false, DataSourceUpdateMode.OnPropertyChanged );
    }

    private TextEdit AddText ( string Label, ref int y ) {
      Controls.Add ( new LabelControl { Text = Label, Location = new System.Drawing.Point ( 24, y + 3 ) } );
      var edit = new TextEdit { Location = new System.Drawing.Point ( 180, y ), Width = 200 };
      Controls.Add ( edit );
      y += 30;
      return edit;
    }

    private CheckEdit AddCheck ( string Label, ref int y ) {
      var check = new CheckEdit { Text = Label, Location = new System.Drawing.Point ( 24, y ), Width = 300 };
      Controls.Add ( check );
      y += 30;
      return check;
    }

    protected override bool ProcessCmdKey ( ref Message msg, Keys keyData ) {
      // Ctrl+Z undoes and Ctrl+Y redoes on the settings' undo manager.
      if ( keyData.HasFlag ( Keys.Control ) ) {
        PIDSettings s = Solution.PIDSettings.Settings;
        Keys keyCode = keyData & Keys.KeyCode;
        if ( keyCode == Keys.Z ) {
          s.UndoManager.UndoRedo ( true, null );
        } else if ( keyCode == Keys.Y ) {
          s.UndoManager.UndoRedo ( false, null );
        }
      }
      return base.ProcessCmdKey ( ref msg, keyData );
    }
  }
}
