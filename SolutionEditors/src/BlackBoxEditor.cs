/*
 * A settings panel that shows the black-box logging options held in
 * Solution.BlackBoxSettings.Settings and checks typed values against limits that depend on the
 * chosen sample rate. The constructor fills the rate list, binds each control to a settings
 * property, then hooks the handlers. The radio choice decides which inputs are enabled: trigger
 * times for limit logging, file size otherwise. Disabled inputs always pass validation. A rate
 * change revalidates every child, since the upper bounds shrink at 1000 Hz.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionEditors {
  public partial class BlackBoxEditor : XtraUserControl {
    // Helper struct to store datasource entries in combo boxes
    struct RateEntry {
      /// <summary>
      /// The display text is fixed here, so assigning Value later leaves DisplayValue showing the
      /// old number.
      /// </summary>
      public RateEntry ( int RateIn ) : this () {
        Value = RateIn;
        _DisplayValue = Value.ToString ();
      }

      public int Value { get; set; }
      public string DisplayValue {
        get {
          return _DisplayValue;
        }
      }
      private string _DisplayValue;
    }

    public BlackBoxEditor () {
      InitializeComponent ();

      // Populate the valid rates
      int [] rates = { 1, 2, 5, 10, 100 };
      List<RateEntry> rateList = new List<RateEntry> ();
      foreach ( int i in rates )
        rateList.Add ( new RateEntry ( i ) );
      // 1000 Hz is offered only when the solution supports it; otherwise the list ends at 100.
      if ( Solution.Support1KHz )
        rateList.Add ( new RateEntry ( 1000 ) );
      comboBoxRate.DataSource = rateList;
      comboBoxRate.DropDownStyle = ComboBoxStyle.DropDownList;

      // Hookup the GUI
      SolutionData.Solution.CurrentCollection = Solution.BlackBoxSettings;
      BlackBoxSettings bbs = Solution.BlackBoxSettings.Settings;
      // Only radioLogOnLimits is bound, so the other button is set by hand here, before its sync
      // handler is hooked below.
      if ( bbs.LogOnLimitViolation )
        radioLogOnLimits.Checked = true;
      else
        radioLogOnChan.Checked = true;
      radioLogOnLimits.DataBindings.Add ( "Checked", bbs, "LogOnLimitViolation", false, DataSourceUpdateMode.OnPropertyChanged );
      // With OnValidation, a typed value reaches the settings only after the Validating handlers
      // below have not cancelled it.
      editFileSize.DataBindings.Add ( "Text", bbs, "FileSizeMinutes", false, DataSourceUpdateMode.OnValidation );
      editPreTrig.DataBindings.Add ( "Text", bbs, "PreTriggerTime", false, DataSourceUpdateMode.OnValidation );
      editPostTrig.DataBindings.Add ( "Text", bbs, "PostTriggerTime", false, DataSourceUpdateMode.OnValidation );
      checkSaveOnNewProject.DataBindings.Add ( "Checked", bbs, "AutoSave", false, DataSourceUpdateMode.OnPropertyChanged );
      // The members are named before SelectedValue is bound, because the bound Rate is matched
      // against each entry's Value.
      comboBoxRate.ValueMember = "Value";
      comboBoxRate.DisplayMember = "DisplayValue";
      comboBoxRate.DataBindings.Add ( "SelectedValue", bbs, "Rate", false,
        DataSourceUpdateMode.OnPropertyChanged );
      radioLogOnLimits.CheckedChanged += new EventHandler ( RadioLogOnLimits_CheckedChanged );
      editFileSize.Validating += EditFileSize_Validating;
      editPreTrig.Validating += EditPreTrig_Validating;
      editPostTrig.Validating += EditPostTrig_Validating;
      comboBoxRate.SelectedValueChanged += ComboBoxRate_SelectedValueChanged;
      UpdateControlsEnabled (); // To get everything disabled correctly
      ValidateChildren (); // To get the controls in their correct state
    }

    protected override bool ProcessCmdKey ( ref Message msg, Keys keyData ) {
      if ( keyData.HasFlag ( Keys.Control ) ) {
        SolutionData.BlackBoxSettings bb = Solution.BlackBoxSettings.Settings;
        // Masking with KeyCode drops the modifier bits, so Ctrl+Shift+Z also undoes; the key is
        // still passed to the base handler.
        Keys keyCode = keyData & Keys.KeyCode;
        if ( keyCode == Keys.Z ) {
          bb.UndoManager.UndoRedo ( true, null );
        } else if ( keyCode == Keys.Y ) {
          bb.UndoManager.UndoRedo ( false, null );
        }
      }
      return base.ProcessCmdKey ( ref msg, keyData );
    }

    private void ComboBoxRate_SelectedValueChanged ( object sender, EventArgs e ) {
      // Make sure we are allowed to use 1kHz
      if ( 1000 == Solution.BlackBoxSettings.Settings.Rate && !Solution.Support1KHz ) {
        // The handler is unhooked while Rate is forced back to 100, so setting SelectedValue here
        // does not run this method again.
        comboBoxRate.SelectedValueChanged -= ComboBoxRate_SelectedValueChanged;
        Solution.BlackBoxSettings.Settings.Rate = 100;
        comboBoxRate.SelectedValue = 100;
        comboBoxRate.SelectedValueChanged += ComboBoxRate_SelectedValueChanged;
      }

      // If we switched from 100Hz to 1kHz or vice-versa we have to revalidate our times
      if ( null != comboBoxRate.SelectedValue )
        ValidateChildren ();
    }

    private bool IsBetween ( float flValue, float flMinTime, float flMaxTime ) {
      return ( flValue >= flMinTime && flValue <= flMaxTime );
    }

    /// <summary>
    /// Bounds are inclusive. For example, with min 1 and max 60, "75" sets "Value must be between 1
    /// and 60", while "60" passes. An EditValue that is not a string becomes null and fails as "not
    /// a number".
    /// </summary>
    private bool ValidateTextInput ( TextEdit te, float flMin, float flMax ) {
      // Clear all error states
      te.ErrorText = "";
      te.ErrorImageOptions.Reset ();

      // Only validate when enabled!
      if ( !te.Enabled )
        return true;

      // Validate that we have a number
      float flData;
      if ( !float.TryParse ( te.EditValue as string, out flData ) ) {
        te.ErrorText = "Value must be a number";
        return false;
      }

      // Validate that we are in bound values
      if ( flData < flMin || flData > flMax ) {
        te.ErrorText = string.Format ( "Value must be between {0} and {1}", flMin, flMax );
        return false;
      }

      return true;
    }

    /// <summary>
    /// Same rules for whole numbers. "2.5" fails int.TryParse, so it is reported as not a number
    /// rather than out of range.
    /// </summary>
    private bool ValidateTextInput ( TextEdit te, int iMin, int iMax ) {
      // Clear all error states
      te.ErrorImageOptions.Reset ();
      te.ErrorText = "";

      // Only validate when enabled!
      if ( !te.Enabled )
        return true;

      // Validate that we have a number
      int iData;
      if ( !int.TryParse ( te.EditValue as string, out iData ) ) {
        te.ErrorText = "Value must be a number";
        return false;
      }

      // Validate that we are in bound values
      if ( iData < iMin || iData > iMax ) {
        te.ErrorText = string.Format ( "Value must be between {0} and {1}", iMin, iMax );
        return false;
      }

      return true;
    }

    private void EditPostTrig_Validating ( object sender, System.ComponentModel.CancelEventArgs e ) {
      // At 1000 Hz the post-trigger time may be 0 to 60 s; at any other rate it may be 0 to 3600
      // s.
      float flMax = ( ( 1000 == ( int ) comboBoxRate.SelectedValue ) ? 60.0f : 3600.0f );
      e.Cancel = !ValidateTextInput ( sender as TextEdit, 0.0f, flMax );
    }

    private void EditPreTrig_Validating ( object sender, System.ComponentModel.CancelEventArgs e ) {
      float flMax = ( ( 1000 == ( int ) comboBoxRate.SelectedValue ) ? 60.0f : 3600.0f );
      // The pre-trigger time has a lower bound of 1 s, unlike the post-trigger time's lower bound
      // of 0.
      e.Cancel = !ValidateTextInput ( sender as TextEdit, 1.0f, flMax );
    }

    private void EditFileSize_Validating ( object sender, System.ComponentModel.CancelEventArgs e ) {
      // The file length may be 0 to 2 minutes at 1000 Hz, and 0 to 60 minutes otherwise.
      int iMax = ( ( 1000 == ( int ) comboBoxRate.SelectedValue ) ? 2 : 60 );
      e.Cancel = !ValidateTextInput ( sender as TextEdit, 0, iMax );
    }

    private void UpdateControlsEnabled () {
      labelPreTrig.Enabled = editPreTrig.Enabled =  labelPreTrigUnits.Enabled =
          labelPostTrig.Enabled = editPostTrig.Enabled = labelPostTrigUnits.Enabled = radioLogOnLimits.Checked;
      labelFileSize.Enabled = editFileSize.Enabled = labelFileSizeUnits.Enabled = !radioLogOnLimits.Checked;
      // Revalidating clears any error left on editors that have just been disabled, because
      // disabled editors pass.
      ValidateChildren();
    }

    private void RadioLogOnLimits_CheckedChanged ( object sender, EventArgs e ) {
      UpdateControlsEnabled ();
      // This keeps radioLogOnChan opposite to radioLogOnLimits, so a change made through the
      // binding or undo also shows on the other button.
      radioLogOnChan.Checked = !radioLogOnLimits.Checked;
    }
  }
}
