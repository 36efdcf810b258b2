/*
 * Builds the form's three tab pages, charts and inputs from resources, and wires their event
 * handlers.
 */
using System;
using System.Windows.Forms;
using SoftwareFX.ChartFX.Lite;
using System.Text;

using System.Drawing;


namespace CycleManager
{
    public partial class UTT : Form
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UTT));
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            groupBox7 = new System.Windows.Forms.GroupBox();
            rdoRampedModal = new System.Windows.Forms.RadioButton();
            rdoSteadyState = new System.Windows.Forms.RadioButton();
            rdoTransient = new System.Windows.Forms.RadioButton();
            groupBox6 = new System.Windows.Forms.GroupBox();
            rdoJE05 = new System.Windows.Forms.RadioButton();
            rdoUS1065 = new System.Windows.Forms.RadioButton();
            rdoUN = new System.Windows.Forms.RadioButton();
            rdoEU = new System.Windows.Forms.RadioButton();
            rdoUS = new System.Windows.Forms.RadioButton();
            BrowseMapFilename = new System.Windows.Forms.Button();
            btnLoadPowerMap = new System.Windows.Forms.Button();
            label38 = new System.Windows.Forms.Label();
            label32 = new System.Windows.Forms.Label();
            lblRatedSpeedSpec = new System.Windows.Forms.Label();
            lblIdleSpeedSpec = new System.Windows.Forms.Label();
            lblRatedSpeedMeas = new System.Windows.Forms.Label();
            lblIdleSpeedMeas = new System.Windows.Forms.Label();
            label34 = new System.Windows.Forms.Label();
            lbl23 = new System.Windows.Forms.Label();
            chart_powermap = new SoftwareFX.ChartFX.Lite.Chart();
            Label4 = new System.Windows.Forms.Label();
            Label12 = new System.Windows.Forms.Label();
            Label10 = new System.Windows.Forms.Label();
            txtMapFilename = new System.Windows.Forms.TextBox();
            Pct98PowerUnit = new System.Windows.Forms.Label();
            lblDewpointAverage = new System.Windows.Forms.Label();
            Label41 = new System.Windows.Forms.Label();
            lblDewpointMax = new System.Windows.Forms.Label();
            Label39 = new System.Windows.Forms.Label();
            lblDewpointMin = new System.Windows.Forms.Label();
            Label37 = new System.Windows.Forms.Label();
            lblIntakeAirAverage = new System.Windows.Forms.Label();
            Label35 = new System.Windows.Forms.Label();
            lblIntakeAirMax = new System.Windows.Forms.Label();
            Label33 = new System.Windows.Forms.Label();
            lblIntakeAirMin = new System.Windows.Forms.Label();
            Label31 = new System.Windows.Forms.Label();
            lblBaroAverage = new System.Windows.Forms.Label();
            Label29 = new System.Windows.Forms.Label();
            lblBaroMax = new System.Windows.Forms.Label();
            Label27 = new System.Windows.Forms.Label();
            lblBaroMin = new System.Windows.Forms.Label();
            Label26 = new System.Windows.Forms.Label();
            Label30 = new System.Windows.Forms.Label();
            lblPeakPowerRPM = new System.Windows.Forms.Label();
            Label28 = new System.Windows.Forms.Label();
            lblPowerUnits = new System.Windows.Forms.Label();
            lblPeakPower = new System.Windows.Forms.Label();
            Label25 = new System.Windows.Forms.Label();
            Label24 = new System.Windows.Forms.Label();
            lblPeakSpeed = new System.Windows.Forms.Label();
            Label23 = new System.Windows.Forms.Label();
            Label22 = new System.Windows.Forms.Label();
            lblPeakTorqueRPM = new System.Windows.Forms.Label();
            Label21 = new System.Windows.Forms.Label();
            lblTorqueUnits = new System.Windows.Forms.Label();
            lblPeakTorque = new System.Windows.Forms.Label();
            Label20 = new System.Windows.Forms.Label();
            lblAverage98 = new System.Windows.Forms.Label();
            Label19 = new System.Windows.Forms.Label();
            lblHigh98 = new System.Windows.Forms.Label();
            Label18 = new System.Windows.Forms.Label();
            lblLow98 = new System.Windows.Forms.Label();
            Label17 = new System.Windows.Forms.Label();
            Label8 = new System.Windows.Forms.Label();
            lblTCGTime = new System.Windows.Forms.Label();
            Label15 = new System.Windows.Forms.Label();
            lblTestCell = new System.Windows.Forms.Label();
            lblMapBaro = new System.Windows.Forms.Label();
            lblCurrentBaro = new System.Windows.Forms.Label();
            lblMapDate = new System.Windows.Forms.Label();
            lblCurrentDate = new System.Windows.Forms.Label();
            lblMapTime = new System.Windows.Forms.Label();
            lblCurrentTime = new System.Windows.Forms.Label();
            Label11 = new System.Windows.Forms.Label();
            Label9 = new System.Windows.Forms.Label();
            Label7 = new System.Windows.Forms.Label();
            Label6 = new System.Windows.Forms.Label();
            Label5 = new System.Windows.Forms.Label();
            groupBox5 = new System.Windows.Forms.GroupBox();
            tabPage2 = new System.Windows.Forms.TabPage();
            txtLookupTablePath = new System.Windows.Forms.TextBox();
            BrowseOutputFilename = new System.Windows.Forms.Button();
            groupBox4 = new System.Windows.Forms.GroupBox();
            rdoTypeCSV = new System.Windows.Forms.RadioButton();
            rdoTypeCalneNix = new System.Windows.Forms.RadioButton();
            BrowseNormalizedFilename = new System.Windows.Forms.Button();
            BrowsePreviousFilename = new System.Windows.Forms.Button();
            cboOutputFileFrequency = new System.Windows.Forms.ComboBox();
            label51 = new System.Windows.Forms.Label();
            cboNormalizedArrayFrequency = new System.Windows.Forms.ComboBox();
            label50 = new System.Windows.Forms.Label();
            txtOutputFilename = new System.Windows.Forms.TextBox();
            label49 = new System.Windows.Forms.Label();
            txtNormalizedFilename = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            label48 = new System.Windows.Forms.Label();
            txtTorqueDelayTime = new System.Windows.Forms.TextBox();
            txtSpeedDelayTime = new System.Windows.Forms.TextBox();
            txtCITT = new System.Windows.Forms.TextBox();
            label44 = new System.Windows.Forms.Label();
            label43 = new System.Windows.Forms.Label();
            label42 = new System.Windows.Forms.Label();
            label45 = new System.Windows.Forms.Label();
            Label3 = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            txtTSA = new System.Windows.Forms.TextBox();
            Label1 = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            LearnOption_Torque = new System.Windows.Forms.ComboBox();
            LearnOption_Speed = new System.Windows.Forms.ComboBox();
            txtSpeedPercent = new System.Windows.Forms.TextBox();
            Label67 = new System.Windows.Forms.Label();
            Label71 = new System.Windows.Forms.Label();
            txtTorquePercent = new System.Windows.Forms.TextBox();
            label47 = new System.Windows.Forms.Label();
            label46 = new System.Windows.Forms.Label();
            groupRatedSpeed = new System.Windows.Forms.GroupBox();
            optSpecRated = new System.Windows.Forms.RadioButton();
            lblSpecRated = new System.Windows.Forms.TextBox();
            optMeasRated = new System.Windows.Forms.RadioButton();
            lblMeasRated = new System.Windows.Forms.Label();
            btnApplyCycleOptions = new System.Windows.Forms.Button();
            btnWriteOutputFile = new System.Windows.Forms.Button();
            btnResetCycle = new System.Windows.Forms.Button();
            chart_PreviousCycleTorque = new SoftwareFX.ChartFX.Lite.Chart();
            chart_PreviousCycleSpeed = new SoftwareFX.ChartFX.Lite.Chart();
            txtPreviousFilename = new System.Windows.Forms.TextBox();
            Label72 = new System.Windows.Forms.Label();
            Frame6 = new System.Windows.Forms.GroupBox();
            lblSpecIdle = new System.Windows.Forms.TextBox();
            optMeasIdle = new System.Windows.Forms.RadioButton();
            optSpecIdle = new System.Windows.Forms.RadioButton();
            lblMeasIdle = new System.Windows.Forms.Label();
            tabPage3 = new System.Windows.Forms.TabPage();
            btnLaunchiTestReport = new System.Windows.Forms.Button();
            groupBox8 = new System.Windows.Forms.GroupBox();
            chkShiftTracking = new System.Windows.Forms.CheckBox();
            txtReportFilename = new System.Windows.Forms.TextBox();
            label53 = new System.Windows.Forms.Label();
            BrowsePreviousFilename2 = new System.Windows.Forms.Button();
            chart_r2Power = new SoftwareFX.ChartFX.Lite.Chart();
            txtPreviousFilename2 = new System.Windows.Forms.TextBox();
            btnSaveReport = new System.Windows.Forms.Button();
            Report = new System.Windows.Forms.RichTextBox();
            Frame19 = new System.Windows.Forms.GroupBox();
            optStdPointDeletion = new System.Windows.Forms.RadioButton();
            optAllPoints = new System.Windows.Forms.RadioButton();
            optNoIdle = new System.Windows.Forms.RadioButton();
            btnAnalyzePreviousCycle = new System.Windows.Forms.Button();
            label52 = new System.Windows.Forms.Label();
            chart_r2Torque = new SoftwareFX.ChartFX.Lite.Chart();
            chart_r2Speed = new SoftwareFX.ChartFX.Lite.Chart();
            openFileDlg = new System.Windows.Forms.OpenFileDialog();
            saveFileDlg = new System.Windows.Forms.SaveFileDialog();
            optPointRetention = new System.Windows.Forms.RadioButton();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            groupBox7.SuspendLayout();
            groupBox6.SuspendLayout();
            tabPage2.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox2.SuspendLayout();
            groupRatedSpeed.SuspendLayout();
            Frame6.SuspendLayout();
            tabPage3.SuspendLayout();
            groupBox8.SuspendLayout();
            Frame19.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            tabPage1.BackColor = System.Drawing.Color.Transparent;
            tabPage1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            tabPage1.Controls.Add(groupBox7);
            tabPage1.Controls.Add(groupBox6);
            tabPage1.Controls.Add(BrowseMapFilename);
            tabPage1.Controls.Add(btnLoadPowerMap);
            tabPage1.Controls.Add(label38);
            tabPage1.Controls.Add(label32);
            tabPage1.Controls.Add(lblRatedSpeedSpec);
            tabPage1.Controls.Add(lblIdleSpeedSpec);
            tabPage1.Controls.Add(lblRatedSpeedMeas);
            tabPage1.Controls.Add(lblIdleSpeedMeas);
            tabPage1.Controls.Add(label34);
            tabPage1.Controls.Add(lbl23);
            tabPage1.Controls.Add(chart_powermap);
            tabPage1.Controls.Add(Label4);
            tabPage1.Controls.Add(Label12);
            tabPage1.Controls.Add(Label10);
            tabPage1.Controls.Add(txtMapFilename);
            tabPage1.Controls.Add(Pct98PowerUnit);
            tabPage1.Controls.Add(lblDewpointAverage);
            tabPage1.Controls.Add(Label41);
            tabPage1.Controls.Add(lblDewpointMax);
            tabPage1.Controls.Add(Label39);
            tabPage1.Controls.Add(lblDewpointMin);
            tabPage1.Controls.Add(Label37);
            tabPage1.Controls.Add(lblIntakeAirAverage);
            tabPage1.Controls.Add(Label35);
            tabPage1.Controls.Add(lblIntakeAirMax);
            tabPage1.Controls.Add(Label33);
            tabPage1.Controls.Add(lblIntakeAirMin);
            tabPage1.Controls.Add(Label31);
            tabPage1.Controls.Add(lblBaroAverage);
            tabPage1.Controls.Add(Label29);
            tabPage1.Controls.Add(lblBaroMax);
            tabPage1.Controls.Add(Label27);
            tabPage1.Controls.Add(lblBaroMin);
            tabPage1.Controls.Add(Label26);
            tabPage1.Controls.Add(Label30);
            tabPage1.Controls.Add(lblPeakPowerRPM);
            tabPage1.Controls.Add(Label28);
            tabPage1.Controls.Add(lblPowerUnits);
            tabPage1.Controls.Add(lblPeakPower);
            tabPage1.Controls.Add(Label25);
            tabPage1.Controls.Add(Label24);
            tabPage1.Controls.Add(lblPeakSpeed);
            tabPage1.Controls.Add(Label23);
            tabPage1.Controls.Add(Label22);
            tabPage1.Controls.Add(lblPeakTorqueRPM);
            tabPage1.Controls.Add(Label21);
            tabPage1.Controls.Add(lblTorqueUnits);
            tabPage1.Controls.Add(lblPeakTorque);
            tabPage1.Controls.Add(Label20);
            tabPage1.Controls.Add(lblAverage98);
            tabPage1.Controls.Add(Label19);
            tabPage1.Controls.Add(lblHigh98);
            tabPage1.Controls.Add(Label18);
            tabPage1.Controls.Add(lblLow98);
            tabPage1.Controls.Add(Label17);
            tabPage1.Controls.Add(Label8);
            tabPage1.Controls.Add(lblTCGTime);
            tabPage1.Controls.Add(Label15);
            tabPage1.Controls.Add(lblTestCell);
            tabPage1.Controls.Add(lblMapBaro);
            tabPage1.Controls.Add(lblCurrentBaro);
            tabPage1.Controls.Add(lblMapDate);
            tabPage1.Controls.Add(lblCurrentDate);
            tabPage1.Controls.Add(lblMapTime);
            tabPage1.Controls.Add(lblCurrentTime);
            tabPage1.Controls.Add(Label11);
            tabPage1.Controls.Add(Label9);
            tabPage1.Controls.Add(Label7);
            tabPage1.Controls.Add(Label6);
            tabPage1.Controls.Add(Label5);
            tabPage1.Controls.Add(groupBox5);
            resources.ApplyResources(tabPage1, "tabPage1");
            tabPage1.Name = "tabPage1";
            tabPage1.Paint += new System.Windows.Forms.PaintEventHandler(tabPage1_Paint);
            tabPage1.Resize += new System.EventHandler(tabPage1_Resize);
            // 
            // groupBox7
            // 
            resources.ApplyResources(groupBox7, "groupBox7");
            groupBox7.Controls.Add(rdoRampedModal);
            groupBox7.Controls.Add(rdoSteadyState);
            groupBox7.Controls.Add(rdoTransient);
            groupBox7.Name = "groupBox7";
            groupBox7.TabStop = false;
            // 
            // rdoRampedModal
            // 
            resources.ApplyResources(rdoRampedModal, "rdoRampedModal");
            rdoRampedModal.Name = "rdoRampedModal";
            rdoRampedModal.CheckedChanged += new System.EventHandler(this.rdoRampedModal_CheckedChanged);
            // 
            // rdoSteadyState
            // 
            resources.ApplyResources(rdoSteadyState, "rdoSteadyState");
            rdoSteadyState.Name = "rdoSteadyState";
            rdoSteadyState.CheckedChanged += new System.EventHandler(this.rdoSteadyState_CheckedChanged);
            // 
            // rdoTransient
            // 
            resources.ApplyResources(rdoTransient, "rdoTransient");
            rdoTransient.Name = "rdoTransient";
            rdoTransient.CheckedChanged += new System.EventHandler(this.rdoTransient_CheckedChanged);
            // 
            // groupBox6
            // 
            resources.ApplyResources(groupBox6, "groupBox6");
            groupBox6.Controls.Add(rdoJE05);
            groupBox6.Controls.Add(rdoUS1065);
            groupBox6.Controls.Add(rdoUN);
            groupBox6.Controls.Add(rdoEU);
            groupBox6.Controls.Add(rdoUS);
            groupBox6.Name = "groupBox6";
            groupBox6.TabStop = false;
            // 
            // rdoJE05
            // 
            resources.ApplyResources(rdoJE05, "rdoJE05");
            rdoJE05.Name = "rdoJE05";
            // 
            // rdoUS1065
            // 
            resources.ApplyResources(rdoUS1065, "rdoUS1065");
            rdoUS1065.Name = "rdoUS1065";
            rdoUS1065.CheckedChanged += new System.EventHandler(this.rdoUS1065_CheckedChanged);
            // 
            // rdoUN
            // 
            resources.ApplyResources(rdoUN, "rdoUN");
            rdoUN.Name = "rdoUN";
            rdoUN.CheckedChanged += new System.EventHandler(this.rdoUN_CheckedChanged);
            // 
            // rdoEU
            // 
            resources.ApplyResources(rdoEU, "rdoEU");
            rdoEU.Name = "rdoEU";
            rdoEU.CheckedChanged += new System.EventHandler(this.rdoEU_CheckedChanged);
            // 
            // rdoUS
            // 
            resources.ApplyResources(rdoUS, "rdoUS");
            rdoUS.Name = "rdoUS";
            rdoUS.CheckedChanged += new System.EventHandler(this.rdoUS_CheckedChanged);
            // 
            // BrowseMapFilename
            // 
            resources.ApplyResources(BrowseMapFilename, "BrowseMapFilename");
            BrowseMapFilename.BackColor = System.Drawing.Color.Transparent;
            BrowseMapFilename.Cursor = System.Windows.Forms.Cursors.Default;
            BrowseMapFilename.ForeColor = System.Drawing.SystemColors.ControlText;
            BrowseMapFilename.Name = "BrowseMapFilename";
            BrowseMapFilename.UseVisualStyleBackColor = false;
            BrowseMapFilename.Click += new System.EventHandler(this.BrowseMapFilename_Click);
            // 
            // btnLoadPowerMap
            // 
            resources.ApplyResources(btnLoadPowerMap, "btnLoadPowerMap");
            btnLoadPowerMap.BackColor = System.Drawing.Color.Transparent;
            btnLoadPowerMap.Cursor = System.Windows.Forms.Cursors.Default;
            btnLoadPowerMap.ForeColor = System.Drawing.SystemColors.ControlText;
            btnLoadPowerMap.Name = "btnLoadPowerMap";
            btnLoadPowerMap.UseVisualStyleBackColor = false;
            btnLoadPowerMap.Click += new System.EventHandler(this.btnLoadPowerMap_Click);
            // 
            // label38
            // 
            resources.ApplyResources(label38, "label38");
            label38.BackColor = System.Drawing.Color.Transparent;
            label38.Cursor = System.Windows.Forms.Cursors.Default;
            label38.ForeColor = System.Drawing.SystemColors.ControlText;
            label38.Name = "label38";
            // 
            // label32
            // 
            resources.ApplyResources(label32, "label32");
            label32.BackColor = System.Drawing.Color.Transparent;
            label32.Cursor = System.Windows.Forms.Cursors.Default;
            label32.ForeColor = System.Drawing.SystemColors.ControlText;
            label32.Name = "label32";
            // 
            // lblRatedSpeedSpec
            // 
            resources.ApplyResources(lblRatedSpeedSpec, "lblRatedSpeedSpec");
            lblRatedSpeedSpec.BackColor = System.Drawing.Color.Transparent;
            lblRatedSpeedSpec.Cursor = System.Windows.Forms.Cursors.Default;
            lblRatedSpeedSpec.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblRatedSpeedSpec.Name = "lblRatedSpeedSpec";
            // 
            // lblIdleSpeedSpec
            // 
            resources.ApplyResources(lblIdleSpeedSpec, "lblIdleSpeedSpec");
            lblIdleSpeedSpec.BackColor = System.Drawing.Color.Transparent;
            lblIdleSpeedSpec.Cursor = System.Windows.Forms.Cursors.Default;
            lblIdleSpeedSpec.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblIdleSpeedSpec.Name = "lblIdleSpeedSpec";
            // 
            // lblRatedSpeedMeas
            // 
            resources.ApplyResources(lblRatedSpeedMeas, "lblRatedSpeedMeas");
            lblRatedSpeedMeas.BackColor = System.Drawing.Color.Transparent;
            lblRatedSpeedMeas.Cursor = System.Windows.Forms.Cursors.Default;
            lblRatedSpeedMeas.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblRatedSpeedMeas.Name = "lblRatedSpeedMeas";
            // 
            // lblIdleSpeedMeas
            // 
            resources.ApplyResources(lblIdleSpeedMeas, "lblIdleSpeedMeas");
            lblIdleSpeedMeas.BackColor = System.Drawing.Color.Transparent;
            lblIdleSpeedMeas.Cursor = System.Windows.Forms.Cursors.Default;
            lblIdleSpeedMeas.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblIdleSpeedMeas.Name = "lblIdleSpeedMeas";
            // 
            // label34
            // 
            resources.ApplyResources(label34, "label34");
            label34.BackColor = System.Drawing.Color.Transparent;
            label34.Cursor = System.Windows.Forms.Cursors.Default;
            label34.ForeColor = System.Drawing.SystemColors.ControlText;
            label34.Name = "label34";
            // 
            // lbl23
            // 
            resources.ApplyResources(lbl23, "lbl23");
            lbl23.BackColor = System.Drawing.Color.Transparent;
            lbl23.Cursor = System.Windows.Forms.Cursors.Default;
            lbl23.ForeColor = System.Drawing.SystemColors.ControlText;
            lbl23.Name = "lbl23";
            // 
            // chart_powermap
            // 
            resources.ApplyResources(chart_powermap, "chart_powermap");
            chart_powermap.BackColor = System.Drawing.SystemColors.Control;
            chart_powermap.CausesValidation = false;
            chart_powermap.Gallery = SoftwareFX.ChartFX.Lite.Gallery.Scatter;
            chart_powermap.LineWidth = 2;
            chart_powermap.Name = "chart_powermap";
            chart_powermap.NSeries = 1;
            // 
            // Label4
            // 
            resources.ApplyResources(Label4, "Label4");
            Label4.BackColor = System.Drawing.Color.Transparent;
            Label4.Cursor = System.Windows.Forms.Cursors.Default;
            Label4.ForeColor = System.Drawing.SystemColors.ControlText;
            Label4.Name = "Label4";
            // 
            // Label12
            // 
            resources.ApplyResources(Label12, "Label12");
            Label12.BackColor = System.Drawing.Color.Transparent;
            Label12.Cursor = System.Windows.Forms.Cursors.Default;
            Label12.ForeColor = System.Drawing.SystemColors.ControlText;
            Label12.Name = "Label12";
            // 
            // Label10
            // 
            resources.ApplyResources(Label10, "Label10");
            Label10.BackColor = System.Drawing.Color.Transparent;
            Label10.Cursor = System.Windows.Forms.Cursors.Default;
            Label10.ForeColor = System.Drawing.SystemColors.ControlText;
            Label10.Name = "Label10";
            // 
            // txtMapFilename
            // 
            txtMapFilename.AcceptsReturn = true;
            resources.ApplyResources(txtMapFilename, "txtMapFilename");
            txtMapFilename.BackColor = System.Drawing.SystemColors.Window;
            txtMapFilename.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtMapFilename.ForeColor = System.Drawing.SystemColors.WindowText;
            txtMapFilename.Name = "txtMapFilename";
            txtMapFilename.TextChanged += new System.EventHandler(this.txtMapFilename_TextChanged);
            // 
            // Pct98PowerUnit
            // 
            resources.ApplyResources(Pct98PowerUnit, "Pct98PowerUnit");
            Pct98PowerUnit.BackColor = System.Drawing.Color.Transparent;
            Pct98PowerUnit.Cursor = System.Windows.Forms.Cursors.Default;
            Pct98PowerUnit.ForeColor = System.Drawing.SystemColors.ControlText;
            Pct98PowerUnit.Name = "Pct98PowerUnit";
            // 
            // lblDewpointAverage
            // 
            resources.ApplyResources(lblDewpointAverage, "lblDewpointAverage");
            lblDewpointAverage.BackColor = System.Drawing.Color.Transparent;
            lblDewpointAverage.Cursor = System.Windows.Forms.Cursors.Default;
            lblDewpointAverage.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblDewpointAverage.Name = "lblDewpointAverage";
            // 
            // Label41
            // 
            resources.ApplyResources(Label41, "Label41");
            Label41.BackColor = System.Drawing.Color.Transparent;
            Label41.Cursor = System.Windows.Forms.Cursors.Default;
            Label41.ForeColor = System.Drawing.SystemColors.ControlText;
            Label41.Name = "Label41";
            // 
            // lblDewpointMax
            // 
            resources.ApplyResources(lblDewpointMax, "lblDewpointMax");
            lblDewpointMax.BackColor = System.Drawing.Color.Transparent;
            lblDewpointMax.Cursor = System.Windows.Forms.Cursors.Default;
            lblDewpointMax.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblDewpointMax.Name = "lblDewpointMax";
            // 
            // Label39
            // 
            resources.ApplyResources(Label39, "Label39");
            Label39.BackColor = System.Drawing.Color.Transparent;
            Label39.Cursor = System.Windows.Forms.Cursors.Default;
            Label39.ForeColor = System.Drawing.SystemColors.ControlText;
            Label39.Name = "Label39";
            // 
            // lblDewpointMin
            // 
            resources.ApplyResources(lblDewpointMin, "lblDewpointMin");
            lblDewpointMin.BackColor = System.Drawing.Color.Transparent;
            lblDewpointMin.Cursor = System.Windows.Forms.Cursors.Default;
            lblDewpointMin.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblDewpointMin.Name = "lblDewpointMin";
            // 
            // Label37
            // 
            resources.ApplyResources(Label37, "Label37");
            Label37.BackColor = System.Drawing.Color.Transparent;
            Label37.Cursor = System.Windows.Forms.Cursors.Default;
            Label37.ForeColor = System.Drawing.SystemColors.ControlText;
            Label37.Name = "Label37";
            // 
            // lblIntakeAirAverage
            // 
            resources.ApplyResources(lblIntakeAirAverage, "lblIntakeAirAverage");
            lblIntakeAirAverage.BackColor = System.Drawing.Color.Transparent;
            lblIntakeAirAverage.Cursor = System.Windows.Forms.Cursors.Default;
            lblIntakeAirAverage.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblIntakeAirAverage.Name = "lblIntakeAirAverage";
            // 
            // Label35
            // 
            resources.ApplyResources(Label35, "Label35");
            Label35.BackColor = System.Drawing.Color.Transparent;
            Label35.Cursor = System.Windows.Forms.Cursors.Default;
            Label35.ForeColor = System.Drawing.SystemColors.ControlText;
            Label35.Name = "Label35";
            // 
            // lblIntakeAirMax
            // 
            resources.ApplyResources(lblIntakeAirMax, "lblIntakeAirMax");
            lblIntakeAirMax.BackColor = System.Drawing.Color.Transparent;
            lblIntakeAirMax.Cursor = System.Windows.Forms.Cursors.Default;
            lblIntakeAirMax.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblIntakeAirMax.Name = "lblIntakeAirMax";
            // 
            // Label33
            // 
            resources.ApplyResources(Label33, "Label33");
            Label33.BackColor = System.Drawing.Color.Transparent;
            Label33.Cursor = System.Windows.Forms.Cursors.Default;
            Label33.ForeColor = System.Drawing.SystemColors.ControlText;
            Label33.Name = "Label33";
            // 
            // lblIntakeAirMin
            // 
            resources.ApplyResources(lblIntakeAirMin, "lblIntakeAirMin");
            lblIntakeAirMin.BackColor = System.Drawing.Color.Transparent;
            lblIntakeAirMin.Cursor = System.Windows.Forms.Cursors.Default;
            lblIntakeAirMin.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblIntakeAirMin.Name = "lblIntakeAirMin";
            // 
            // Label31
            // 
            resources.ApplyResources(Label31, "Label31");
            Label31.BackColor = System.Drawing.Color.Transparent;
            Label31.Cursor = System.Windows.Forms.Cursors.Default;
            Label31.ForeColor = System.Drawing.SystemColors.ControlText;
            Label31.Name = "Label31";
            // 
            // lblBaroAverage
            // 
            resources.ApplyResources(lblBaroAverage, "lblBaroAverage");
            lblBaroAverage.BackColor = System.Drawing.Color.Transparent;
            lblBaroAverage.Cursor = System.Windows.Forms.Cursors.Default;
            lblBaroAverage.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblBaroAverage.Name = "lblBaroAverage";
            // 
            // Label29
            // 
            resources.ApplyResources(Label29, "Label29");
            Label29.BackColor = System.Drawing.Color.Transparent;
            Label29.Cursor = System.Windows.Forms.Cursors.Default;
            Label29.ForeColor = System.Drawing.SystemColors.ControlText;
            Label29.Name = "Label29";
            // 
            // lblBaroMax
            // 
            resources.ApplyResources(lblBaroMax, "lblBaroMax");
            lblBaroMax.BackColor = System.Drawing.Color.Transparent;
            lblBaroMax.Cursor = System.Windows.Forms.Cursors.Default;
            lblBaroMax.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblBaroMax.Name = "lblBaroMax";
            // 
            // Label27
            // 
            resources.ApplyResources(Label27, "Label27");
            Label27.BackColor = System.Drawing.Color.Transparent;
            Label27.Cursor = System.Windows.Forms.Cursors.Default;
            Label27.ForeColor = System.Drawing.SystemColors.ControlText;
            Label27.Name = "Label27";
            // 
            // lblBaroMin
            // 
            resources.ApplyResources(lblBaroMin, "lblBaroMin");
            lblBaroMin.BackColor = System.Drawing.Color.Transparent;
            lblBaroMin.Cursor = System.Windows.Forms.Cursors.Default;
            lblBaroMin.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblBaroMin.Name = "lblBaroMin";
            // 
            // Label26
            // 
            resources.ApplyResources(Label26, "Label26");
            Label26.BackColor = System.Drawing.Color.Transparent;
            Label26.Cursor = System.Windows.Forms.Cursors.Default;
            Label26.ForeColor = System.Drawing.SystemColors.ControlText;
            Label26.Name = "Label26";
            // 
            // Label30
            // 
            resources.ApplyResources(Label30, "Label30");
            Label30.BackColor = System.Drawing.Color.Transparent;
            Label30.Cursor = System.Windows.Forms.Cursors.Default;
            Label30.ForeColor = System.Drawing.SystemColors.ControlText;
            Label30.Name = "Label30";
            // 
            // lblPeakPowerRPM
            // 
            resources.ApplyResources(lblPeakPowerRPM, "lblPeakPowerRPM");
            lblPeakPowerRPM.BackColor = System.Drawing.Color.Transparent;
            lblPeakPowerRPM.Cursor = System.Windows.Forms.Cursors.Default;
            lblPeakPowerRPM.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblPeakPowerRPM.Name = "lblPeakPowerRPM";
            // 
            // Label28
            // 
            resources.ApplyResources(Label28, "Label28");
            Label28.BackColor = System.Drawing.Color.Transparent;
            Label28.Cursor = System.Windows.Forms.Cursors.Default;
            Label28.ForeColor = System.Drawing.SystemColors.ControlText;
            Label28.Name = "Label28";
            // 
            // lblPowerUnits
            // 
            resources.ApplyResources(lblPowerUnits, "lblPowerUnits");
            lblPowerUnits.BackColor = System.Drawing.Color.Transparent;
            lblPowerUnits.Cursor = System.Windows.Forms.Cursors.Default;
            lblPowerUnits.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPowerUnits.Name = "lblPowerUnits";
            // 
            // lblPeakPower
            // 
            resources.ApplyResources(lblPeakPower, "lblPeakPower");
            lblPeakPower.BackColor = System.Drawing.Color.Transparent;
            lblPeakPower.Cursor = System.Windows.Forms.Cursors.Default;
            lblPeakPower.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblPeakPower.Name = "lblPeakPower";
            // 
            // Label25
            // 
            resources.ApplyResources(Label25, "Label25");
            Label25.BackColor = System.Drawing.Color.Transparent;
            Label25.Cursor = System.Windows.Forms.Cursors.Default;
            Label25.ForeColor = System.Drawing.SystemColors.ControlText;
            Label25.Name = "Label25";
            // 
            // Label24
            // 
            resources.ApplyResources(Label24, "Label24");
            Label24.BackColor = System.Drawing.Color.Transparent;
            Label24.Cursor = System.Windows.Forms.Cursors.Default;
            Label24.ForeColor = System.Drawing.SystemColors.ControlText;
            Label24.Name = "Label24";
            // 
            // lblPeakSpeed
            // 
            resources.ApplyResources(lblPeakSpeed, "lblPeakSpeed");
            lblPeakSpeed.BackColor = System.Drawing.Color.Transparent;
            lblPeakSpeed.Cursor = System.Windows.Forms.Cursors.Default;
            lblPeakSpeed.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblPeakSpeed.Name = "lblPeakSpeed";
            // 
            // Label23
            // 
            resources.ApplyResources(Label23, "Label23");
            Label23.BackColor = System.Drawing.Color.Transparent;
            Label23.Cursor = System.Windows.Forms.Cursors.Default;
            Label23.ForeColor = System.Drawing.SystemColors.ControlText;
            Label23.Name = "Label23";
            // 
            // Label22
            // 
            resources.ApplyResources(Label22, "Label22");
            Label22.BackColor = System.Drawing.Color.Transparent;
            Label22.Cursor = System.Windows.Forms.Cursors.Default;
            Label22.ForeColor = System.Drawing.SystemColors.ControlText;
            Label22.Name = "Label22";
            // 
            // lblPeakTorqueRPM
            // 
            resources.ApplyResources(lblPeakTorqueRPM, "lblPeakTorqueRPM");
            lblPeakTorqueRPM.BackColor = System.Drawing.Color.Transparent;
            lblPeakTorqueRPM.Cursor = System.Windows.Forms.Cursors.Default;
            lblPeakTorqueRPM.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblPeakTorqueRPM.Name = "lblPeakTorqueRPM";
            // 
            // Label21
            // 
            resources.ApplyResources(Label21, "Label21");
            Label21.BackColor = System.Drawing.Color.Transparent;
            Label21.Cursor = System.Windows.Forms.Cursors.Default;
            Label21.ForeColor = System.Drawing.SystemColors.ControlText;
            Label21.Name = "Label21";
            // 
            // lblTorqueUnits
            // 
            resources.ApplyResources(lblTorqueUnits, "lblTorqueUnits");
            lblTorqueUnits.BackColor = System.Drawing.Color.Transparent;
            lblTorqueUnits.Cursor = System.Windows.Forms.Cursors.Default;
            lblTorqueUnits.ForeColor = System.Drawing.SystemColors.ControlText;
            lblTorqueUnits.Name = "lblTorqueUnits";
            // 
            // lblPeakTorque
            // 
            resources.ApplyResources(lblPeakTorque, "lblPeakTorque");
            lblPeakTorque.BackColor = System.Drawing.Color.Transparent;
            lblPeakTorque.Cursor = System.Windows.Forms.Cursors.Default;
            lblPeakTorque.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblPeakTorque.Name = "lblPeakTorque";
            // 
            // Label20
            // 
            resources.ApplyResources(Label20, "Label20");
            Label20.BackColor = System.Drawing.Color.Transparent;
            Label20.Cursor = System.Windows.Forms.Cursors.Default;
            Label20.ForeColor = System.Drawing.SystemColors.ControlText;
            Label20.Name = "Label20";
            // 
            // lblAverage98
            // 
            resources.ApplyResources(lblAverage98, "lblAverage98");
            lblAverage98.BackColor = System.Drawing.Color.Transparent;
            lblAverage98.Cursor = System.Windows.Forms.Cursors.Default;
            lblAverage98.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblAverage98.Name = "lblAverage98";
            // 
            // Label19
            // 
            resources.ApplyResources(Label19, "Label19");
            Label19.BackColor = System.Drawing.Color.Transparent;
            Label19.Cursor = System.Windows.Forms.Cursors.Default;
            Label19.ForeColor = System.Drawing.SystemColors.ControlText;
            Label19.Name = "Label19";
            // 
            // lblHigh98
            // 
            resources.ApplyResources(lblHigh98, "lblHigh98");
            lblHigh98.BackColor = System.Drawing.Color.Transparent;
            lblHigh98.Cursor = System.Windows.Forms.Cursors.Default;
            lblHigh98.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblHigh98.Name = "lblHigh98";
            // 
            // Label18
            // 
            resources.ApplyResources(Label18, "Label18");
            Label18.BackColor = System.Drawing.Color.Transparent;
            Label18.Cursor = System.Windows.Forms.Cursors.Default;
            Label18.ForeColor = System.Drawing.SystemColors.ControlText;
            Label18.Name = "Label18";
            // 
            // lblLow98
            // 
            resources.ApplyResources(lblLow98, "lblLow98");
            lblLow98.BackColor = System.Drawing.Color.Transparent;
            lblLow98.Cursor = System.Windows.Forms.Cursors.Default;
            lblLow98.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblLow98.Name = "lblLow98";
            // 
            // Label17
            // 
            resources.ApplyResources(Label17, "Label17");
            Label17.BackColor = System.Drawing.Color.Transparent;
            Label17.Cursor = System.Windows.Forms.Cursors.Default;
            Label17.ForeColor = System.Drawing.SystemColors.ControlText;
            Label17.Name = "Label17";
            // 
            // Label8
            // 
            resources.ApplyResources(Label8, "Label8");
            Label8.BackColor = System.Drawing.Color.Transparent;
            Label8.Cursor = System.Windows.Forms.Cursors.Default;
            Label8.ForeColor = System.Drawing.SystemColors.ControlText;
            Label8.Name = "Label8";
            // 
            // lblTCGTime
            // 
            resources.ApplyResources(lblTCGTime, "lblTCGTime");
            lblTCGTime.BackColor = System.Drawing.Color.Transparent;
            lblTCGTime.Cursor = System.Windows.Forms.Cursors.Default;
            lblTCGTime.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblTCGTime.Name = "lblTCGTime";
            // 
            // Label15
            // 
            resources.ApplyResources(Label15, "Label15");
            Label15.BackColor = System.Drawing.Color.Transparent;
            Label15.Cursor = System.Windows.Forms.Cursors.Default;
            Label15.ForeColor = System.Drawing.SystemColors.ControlText;
            Label15.Name = "Label15";
            // 
            // lblTestCell
            // 
            resources.ApplyResources(lblTestCell, "lblTestCell");
            lblTestCell.BackColor = System.Drawing.Color.Transparent;
            lblTestCell.Cursor = System.Windows.Forms.Cursors.Default;
            lblTestCell.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblTestCell.Name = "lblTestCell";
            // 
            // lblMapBaro
            // 
            resources.ApplyResources(lblMapBaro, "lblMapBaro");
            lblMapBaro.BackColor = System.Drawing.Color.Transparent;
            lblMapBaro.Cursor = System.Windows.Forms.Cursors.Default;
            lblMapBaro.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblMapBaro.Name = "lblMapBaro";
            // 
            // lblCurrentBaro
            // 
            resources.ApplyResources(lblCurrentBaro, "lblCurrentBaro");
            lblCurrentBaro.BackColor = System.Drawing.Color.Transparent;
            lblCurrentBaro.Cursor = System.Windows.Forms.Cursors.Default;
            lblCurrentBaro.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblCurrentBaro.Name = "lblCurrentBaro";
            // 
            // lblMapDate
            // 
            resources.ApplyResources(lblMapDate, "lblMapDate");
            lblMapDate.BackColor = System.Drawing.Color.Transparent;
            lblMapDate.Cursor = System.Windows.Forms.Cursors.Default;
            lblMapDate.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblMapDate.Name = "lblMapDate";
            // 
            // lblCurrentDate
            // 
            resources.ApplyResources(lblCurrentDate, "lblCurrentDate");
            lblCurrentDate.BackColor = System.Drawing.Color.Transparent;
            lblCurrentDate.Cursor = System.Windows.Forms.Cursors.Default;
            lblCurrentDate.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblCurrentDate.Name = "lblCurrentDate";
            // 
            // lblMapTime
            // 
            resources.ApplyResources(lblMapTime, "lblMapTime");
            lblMapTime.BackColor = System.Drawing.Color.Transparent;
            lblMapTime.Cursor = System.Windows.Forms.Cursors.Default;
            lblMapTime.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblMapTime.Name = "lblMapTime";
            // 
            // lblCurrentTime
            // 
            resources.ApplyResources(lblCurrentTime, "lblCurrentTime");
            lblCurrentTime.BackColor = System.Drawing.Color.Transparent;
            lblCurrentTime.Cursor = System.Windows.Forms.Cursors.Default;
            lblCurrentTime.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            lblCurrentTime.Name = "lblCurrentTime";
            // 
            // Label11
            // 
            resources.ApplyResources(Label11, "Label11");
            Label11.BackColor = System.Drawing.Color.Transparent;
            Label11.Cursor = System.Windows.Forms.Cursors.Default;
            Label11.ForeColor = System.Drawing.SystemColors.ControlText;
            Label11.Name = "Label11";
            // 
            // Label9
            // 
            resources.ApplyResources(Label9, "Label9");
            Label9.BackColor = System.Drawing.Color.Transparent;
            Label9.Cursor = System.Windows.Forms.Cursors.Default;
            Label9.ForeColor = System.Drawing.SystemColors.ControlText;
            Label9.Name = "Label9";
            // 
            // Label7
            // 
            resources.ApplyResources(Label7, "Label7");
            Label7.BackColor = System.Drawing.Color.Transparent;
            Label7.Cursor = System.Windows.Forms.Cursors.Default;
            Label7.ForeColor = System.Drawing.SystemColors.ControlText;
            Label7.Name = "Label7";
            // 
            // Label6
            // 
            resources.ApplyResources(Label6, "Label6");
            Label6.BackColor = System.Drawing.Color.Transparent;
            Label6.Cursor = System.Windows.Forms.Cursors.Default;
            Label6.ForeColor = System.Drawing.SystemColors.ControlText;
            Label6.Name = "Label6";
            // 
            // Label5
            // 
            resources.ApplyResources(Label5, "Label5");
            Label5.BackColor = System.Drawing.Color.Transparent;
            Label5.Cursor = System.Windows.Forms.Cursors.Default;
            Label5.ForeColor = System.Drawing.SystemColors.ControlText;
            Label5.Name = "Label5";
            // 
            // groupBox5
            // 
            resources.ApplyResources(groupBox5, "groupBox5");
            groupBox5.Name = "groupBox5";
            groupBox5.TabStop = false;
            // 
            // tabPage2
            // 
            tabPage2.BackColor = System.Drawing.Color.Transparent;
            tabPage2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            tabPage2.Controls.Add(txtLookupTablePath);
            tabPage2.Controls.Add(BrowseOutputFilename);
            tabPage2.Controls.Add(groupBox4);
            tabPage2.Controls.Add(BrowseNormalizedFilename);
            tabPage2.Controls.Add(BrowsePreviousFilename);
            tabPage2.Controls.Add(cboOutputFileFrequency);
            tabPage2.Controls.Add(label51);
            tabPage2.Controls.Add(cboNormalizedArrayFrequency);
            tabPage2.Controls.Add(label50);
            tabPage2.Controls.Add(txtOutputFilename);
            tabPage2.Controls.Add(label49);
            tabPage2.Controls.Add(txtNormalizedFilename);
            tabPage2.Controls.Add(label16);
            tabPage2.Controls.Add(groupBox3);
            tabPage2.Controls.Add(groupBox2);
            tabPage2.Controls.Add(groupRatedSpeed);
            tabPage2.Controls.Add(btnApplyCycleOptions);
            tabPage2.Controls.Add(btnWriteOutputFile);
            tabPage2.Controls.Add(btnResetCycle);
            tabPage2.Controls.Add(chart_PreviousCycleTorque);
            tabPage2.Controls.Add(chart_PreviousCycleSpeed);
            tabPage2.Controls.Add(txtPreviousFilename);
            tabPage2.Controls.Add(Label72);
            tabPage2.Controls.Add(Frame6);
            resources.ApplyResources(tabPage2, "tabPage2");
            tabPage2.Name = "tabPage2";
            tabPage2.Paint += new System.Windows.Forms.PaintEventHandler(tabPage2_Paint);
            tabPage2.Resize += new System.EventHandler(tabPage2_Resize);
            // 
            // txtLookupTablePath
            // 
            txtLookupTablePath.AcceptsReturn = true;
            resources.ApplyResources(txtLookupTablePath, "txtLookupTablePath");
            txtLookupTablePath.BackColor = System.Drawing.SystemColors.Window;
            txtLookupTablePath.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtLookupTablePath.ForeColor = System.Drawing.SystemColors.WindowText;
            txtLookupTablePath.Name = "txtLookupTablePath";
            // 
            // BrowseOutputFilename
            // 
            resources.ApplyResources(BrowseOutputFilename, "BrowseOutputFilename");
            BrowseOutputFilename.BackColor = System.Drawing.Color.Transparent;
            BrowseOutputFilename.Cursor = System.Windows.Forms.Cursors.Default;
            BrowseOutputFilename.ForeColor = System.Drawing.SystemColors.ControlText;
            BrowseOutputFilename.Name = "BrowseOutputFilename";
            BrowseOutputFilename.UseVisualStyleBackColor = false;
            BrowseOutputFilename.Click += new System.EventHandler(this.BrowseOutputFilename_Click);
            // 
            // groupBox4
            // 
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Controls.Add(rdoTypeCSV);
            groupBox4.Controls.Add(rdoTypeCalneNix);
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;
            // 
            // rdoTypeCSV
            // 
            resources.ApplyResources(rdoTypeCSV, "rdoTypeCSV");
            rdoTypeCSV.Name = "rdoTypeCSV";
            // 
            // rdoTypeCalneNix
            // 
            resources.ApplyResources(rdoTypeCalneNix, "rdoTypeCalneNix");
            rdoTypeCalneNix.Name = "rdoTypeCalneNix";
            // 
            // BrowseNormalizedFilename
            // 
            resources.ApplyResources(BrowseNormalizedFilename, "BrowseNormalizedFilename");
            BrowseNormalizedFilename.BackColor = System.Drawing.Color.Transparent;
            BrowseNormalizedFilename.Cursor = System.Windows.Forms.Cursors.Default;
            BrowseNormalizedFilename.ForeColor = System.Drawing.SystemColors.ControlText;
            BrowseNormalizedFilename.Name = "BrowseNormalizedFilename";
            BrowseNormalizedFilename.UseVisualStyleBackColor = false;
            BrowseNormalizedFilename.Click += new System.EventHandler(this.BrowseNormalizedFilename_Click);
            // 
            // BrowsePreviousFilename
            // 
            resources.ApplyResources(BrowsePreviousFilename, "BrowsePreviousFilename");
            BrowsePreviousFilename.BackColor = System.Drawing.Color.Transparent;
            BrowsePreviousFilename.Cursor = System.Windows.Forms.Cursors.Default;
            BrowsePreviousFilename.ForeColor = System.Drawing.SystemColors.ControlText;
            BrowsePreviousFilename.Name = "BrowsePreviousFilename";
            BrowsePreviousFilename.UseVisualStyleBackColor = false;
            BrowsePreviousFilename.Click += new System.EventHandler(this.BrowsePreviousFilename_Click);
            // 
            // cboOutputFileFrequency
            // 
            resources.ApplyResources(cboOutputFileFrequency, "cboOutputFileFrequency");
            cboOutputFileFrequency.BackColor = System.Drawing.SystemColors.Window;
            cboOutputFileFrequency.Cursor = System.Windows.Forms.Cursors.Default;
            cboOutputFileFrequency.ForeColor = System.Drawing.SystemColors.WindowText;
            cboOutputFileFrequency.Items.AddRange(new object[] {
            resources.GetString("cboOutputFileFrequency.Items"),
            resources.GetString("cboOutputFileFrequency.Items1"),
            resources.GetString("cboOutputFileFrequency.Items2")});
            cboOutputFileFrequency.Name = "cboOutputFileFrequency";
            // 
            // label51
            // 
            resources.ApplyResources(label51, "label51");
            label51.BackColor = System.Drawing.Color.Transparent;
            label51.Cursor = System.Windows.Forms.Cursors.Default;
            label51.ForeColor = System.Drawing.SystemColors.ControlText;
            label51.Name = "label51";
            // 
            // cboNormalizedArrayFrequency
            // 
            resources.ApplyResources(cboNormalizedArrayFrequency, "cboNormalizedArrayFrequency");
            cboNormalizedArrayFrequency.BackColor = System.Drawing.SystemColors.Window;
            cboNormalizedArrayFrequency.Cursor = System.Windows.Forms.Cursors.Default;
            cboNormalizedArrayFrequency.ForeColor = System.Drawing.SystemColors.WindowText;
            cboNormalizedArrayFrequency.Items.AddRange(new object[] {
            resources.GetString("cboNormalizedArrayFrequency.Items"),
            resources.GetString("cboNormalizedArrayFrequency.Items1"),
            resources.GetString("cboNormalizedArrayFrequency.Items2")});
            cboNormalizedArrayFrequency.Name = "cboNormalizedArrayFrequency";
            // 
            // label50
            // 
            resources.ApplyResources(label50, "label50");
            label50.BackColor = System.Drawing.Color.Transparent;
            label50.Cursor = System.Windows.Forms.Cursors.Default;
            label50.ForeColor = System.Drawing.SystemColors.ControlText;
            label50.Name = "label50";
            // 
            // txtOutputFilename
            // 
            txtOutputFilename.AcceptsReturn = true;
            resources.ApplyResources(txtOutputFilename, "txtOutputFilename");
            txtOutputFilename.BackColor = System.Drawing.SystemColors.Window;
            txtOutputFilename.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtOutputFilename.ForeColor = System.Drawing.SystemColors.WindowText;
            txtOutputFilename.Name = "txtOutputFilename";
            // 
            // label49
            // 
            resources.ApplyResources(label49, "label49");
            label49.BackColor = System.Drawing.Color.Transparent;
            label49.Cursor = System.Windows.Forms.Cursors.Default;
            label49.ForeColor = System.Drawing.SystemColors.ControlText;
            label49.Name = "label49";
            // 
            // txtNormalizedFilename
            // 
            txtNormalizedFilename.AcceptsReturn = true;
            resources.ApplyResources(txtNormalizedFilename, "txtNormalizedFilename");
            txtNormalizedFilename.BackColor = System.Drawing.SystemColors.Window;
            txtNormalizedFilename.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtNormalizedFilename.ForeColor = System.Drawing.SystemColors.WindowText;
            txtNormalizedFilename.Name = "txtNormalizedFilename";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.BackColor = System.Drawing.Color.Transparent;
            label16.Cursor = System.Windows.Forms.Cursors.Default;
            label16.ForeColor = System.Drawing.SystemColors.ControlText;
            label16.Name = "label16";
            // 
            // groupBox3
            // 
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Controls.Add(label48);
            groupBox3.Controls.Add(txtTorqueDelayTime);
            groupBox3.Controls.Add(txtSpeedDelayTime);
            groupBox3.Controls.Add(txtCITT);
            groupBox3.Controls.Add(label44);
            groupBox3.Controls.Add(label43);
            groupBox3.Controls.Add(label42);
            groupBox3.Controls.Add(label45);
            groupBox3.Controls.Add(Label3);
            groupBox3.Controls.Add(Label2);
            groupBox3.Controls.Add(txtTSA);
            groupBox3.Controls.Add(Label1);
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // label48
            // 
            resources.ApplyResources(label48, "label48");
            label48.BackColor = System.Drawing.Color.Transparent;
            label48.Cursor = System.Windows.Forms.Cursors.Default;
            label48.ForeColor = System.Drawing.SystemColors.ControlText;
            label48.Name = "label48";
            // 
            // txtTorqueDelayTime
            // 
            txtTorqueDelayTime.AcceptsReturn = true;
            resources.ApplyResources(txtTorqueDelayTime, "txtTorqueDelayTime");
            txtTorqueDelayTime.BackColor = System.Drawing.SystemColors.Window;
            txtTorqueDelayTime.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtTorqueDelayTime.ForeColor = System.Drawing.SystemColors.WindowText;
            txtTorqueDelayTime.Name = "txtTorqueDelayTime";
            // 
            // txtSpeedDelayTime
            // 
            txtSpeedDelayTime.AcceptsReturn = true;
            resources.ApplyResources(txtSpeedDelayTime, "txtSpeedDelayTime");
            txtSpeedDelayTime.BackColor = System.Drawing.SystemColors.Window;
            txtSpeedDelayTime.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtSpeedDelayTime.ForeColor = System.Drawing.SystemColors.WindowText;
            txtSpeedDelayTime.Name = "txtSpeedDelayTime";
            // 
            // txtCITT
            // 
            txtCITT.AcceptsReturn = true;
            resources.ApplyResources(txtCITT, "txtCITT");
            txtCITT.BackColor = System.Drawing.SystemColors.Window;
            txtCITT.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtCITT.ForeColor = System.Drawing.SystemColors.WindowText;
            txtCITT.Name = "txtCITT";
            // 
            // label44
            // 
            resources.ApplyResources(label44, "label44");
            label44.Name = "label44";
            // 
            // label43
            // 
            resources.ApplyResources(label43, "label43");
            label43.Name = "label43";
            // 
            // label42
            // 
            resources.ApplyResources(label42, "label42");
            label42.Name = "label42";
            // 
            // label45
            // 
            resources.ApplyResources(label45, "label45");
            label45.Name = "label45";
            // 
            // Label3
            // 
            resources.ApplyResources(Label3, "Label3");
            Label3.BackColor = System.Drawing.Color.Transparent;
            Label3.Cursor = System.Windows.Forms.Cursors.Default;
            Label3.ForeColor = System.Drawing.SystemColors.ControlText;
            Label3.Name = "Label3";
            // 
            // Label2
            // 
            resources.ApplyResources(Label2, "Label2");
            Label2.BackColor = System.Drawing.Color.Transparent;
            Label2.Cursor = System.Windows.Forms.Cursors.Default;
            Label2.ForeColor = System.Drawing.SystemColors.ControlText;
            Label2.Name = "Label2";
            // 
            // txtTSA
            // 
            txtTSA.AcceptsReturn = true;
            resources.ApplyResources(txtTSA, "txtTSA");
            txtTSA.BackColor = System.Drawing.SystemColors.Window;
            txtTSA.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtTSA.ForeColor = System.Drawing.SystemColors.WindowText;
            txtTSA.Name = "txtTSA";
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.BackColor = System.Drawing.Color.Transparent;
            Label1.Cursor = System.Windows.Forms.Cursors.Default;
            Label1.ForeColor = System.Drawing.SystemColors.ControlText;
            Label1.Name = "Label1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(LearnOption_Torque);
            groupBox2.Controls.Add(LearnOption_Speed);
            groupBox2.Controls.Add(txtSpeedPercent);
            groupBox2.Controls.Add(Label67);
            groupBox2.Controls.Add(Label71);
            groupBox2.Controls.Add(txtTorquePercent);
            groupBox2.Controls.Add(label47);
            groupBox2.Controls.Add(label46);
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // LearnOption_Torque
            // 
            resources.ApplyResources(LearnOption_Torque, "LearnOption_Torque");
            LearnOption_Torque.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            LearnOption_Torque.Items.AddRange(new object[] {
            resources.GetString("LearnOption_Torque.Items"),
            resources.GetString("LearnOption_Torque.Items1"),
            resources.GetString("LearnOption_Torque.Items2")});
            LearnOption_Torque.Name = "LearnOption_Torque";
            // 
            // LearnOption_Speed
            // 
            resources.ApplyResources(LearnOption_Speed, "LearnOption_Speed");
            LearnOption_Speed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            LearnOption_Speed.Items.AddRange(new object[] {
            resources.GetString("LearnOption_Speed.Items"),
            resources.GetString("LearnOption_Speed.Items1"),
            resources.GetString("LearnOption_Speed.Items2")});
            LearnOption_Speed.Name = "LearnOption_Speed";
            // 
            // txtSpeedPercent
            // 
            txtSpeedPercent.AcceptsReturn = true;
            resources.ApplyResources(txtSpeedPercent, "txtSpeedPercent");
            txtSpeedPercent.BackColor = System.Drawing.SystemColors.Window;
            txtSpeedPercent.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtSpeedPercent.ForeColor = System.Drawing.SystemColors.WindowText;
            txtSpeedPercent.Name = "txtSpeedPercent";
            // 
            // Label67
            // 
            resources.ApplyResources(Label67, "Label67");
            Label67.BackColor = System.Drawing.Color.Transparent;
            Label67.Cursor = System.Windows.Forms.Cursors.Default;
            Label67.ForeColor = System.Drawing.SystemColors.ControlText;
            Label67.Name = "Label67";
            // 
            // Label71
            // 
            resources.ApplyResources(Label71, "Label71");
            Label71.BackColor = System.Drawing.Color.Transparent;
            Label71.Cursor = System.Windows.Forms.Cursors.Default;
            Label71.ForeColor = System.Drawing.SystemColors.ControlText;
            Label71.Name = "Label71";
            // 
            // txtTorquePercent
            // 
            txtTorquePercent.AcceptsReturn = true;
            resources.ApplyResources(txtTorquePercent, "txtTorquePercent");
            txtTorquePercent.BackColor = System.Drawing.SystemColors.Window;
            txtTorquePercent.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtTorquePercent.ForeColor = System.Drawing.SystemColors.WindowText;
            txtTorquePercent.Name = "txtTorquePercent";
            // 
            // label47
            // 
            resources.ApplyResources(label47, "label47");
            label47.Name = "label47";
            // 
            // label46
            // 
            resources.ApplyResources(label46, "label46");
            label46.Name = "label46";
            // 
            // groupRatedSpeed
            // 
            resources.ApplyResources(groupRatedSpeed, "groupRatedSpeed");
            groupRatedSpeed.BackColor = System.Drawing.Color.Transparent;
            groupRatedSpeed.Controls.Add(optSpecRated);
            groupRatedSpeed.Controls.Add(lblSpecRated);
            groupRatedSpeed.Controls.Add(optMeasRated);
            groupRatedSpeed.Controls.Add(lblMeasRated);
            groupRatedSpeed.ForeColor = System.Drawing.SystemColors.ControlText;
            groupRatedSpeed.Name = "groupRatedSpeed";
            groupRatedSpeed.TabStop = false;
            // 
            // optSpecRated
            // 
            resources.ApplyResources(optSpecRated, "optSpecRated");
            optSpecRated.BackColor = System.Drawing.Color.Transparent;
            optSpecRated.Cursor = System.Windows.Forms.Cursors.Default;
            optSpecRated.ForeColor = System.Drawing.SystemColors.ControlText;
            optSpecRated.Name = "optSpecRated";
            optSpecRated.UseVisualStyleBackColor = false;
            // 
            // lblSpecRated
            // 
            lblSpecRated.AcceptsReturn = true;
            resources.ApplyResources(lblSpecRated, "lblSpecRated");
            lblSpecRated.BackColor = System.Drawing.SystemColors.Window;
            lblSpecRated.Cursor = System.Windows.Forms.Cursors.IBeam;
            lblSpecRated.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSpecRated.Name = "lblSpecRated";
            // 
            // optMeasRated
            // 
            resources.ApplyResources(optMeasRated, "optMeasRated");
            optMeasRated.BackColor = System.Drawing.Color.Transparent;
            optMeasRated.Checked = true;
            optMeasRated.Cursor = System.Windows.Forms.Cursors.Default;
            optMeasRated.ForeColor = System.Drawing.SystemColors.ControlText;
            optMeasRated.Name = "optMeasRated";
            optMeasRated.TabStop = true;
            optMeasRated.UseVisualStyleBackColor = false;
            // 
            // lblMeasRated
            // 
            resources.ApplyResources(lblMeasRated, "lblMeasRated");
            lblMeasRated.BackColor = System.Drawing.Color.Transparent;
            lblMeasRated.Cursor = System.Windows.Forms.Cursors.Default;
            lblMeasRated.ForeColor = System.Drawing.SystemColors.ControlText;
            lblMeasRated.Name = "lblMeasRated";
            // 
            // btnApplyCycleOptions
            // 
            resources.ApplyResources(btnApplyCycleOptions, "btnApplyCycleOptions");
            btnApplyCycleOptions.BackColor = System.Drawing.Color.Transparent;
            btnApplyCycleOptions.Cursor = System.Windows.Forms.Cursors.Default;
            btnApplyCycleOptions.ForeColor = System.Drawing.SystemColors.ControlText;
            btnApplyCycleOptions.Name = "btnApplyCycleOptions";
            btnApplyCycleOptions.UseVisualStyleBackColor = false;
            btnApplyCycleOptions.Click += new System.EventHandler(this.btnApplyCycleOptions_Click);
            // 
            // btnWriteOutputFile
            // 
            resources.ApplyResources(btnWriteOutputFile, "btnWriteOutputFile");
            btnWriteOutputFile.BackColor = System.Drawing.Color.Transparent;
            btnWriteOutputFile.Cursor = System.Windows.Forms.Cursors.Default;
            btnWriteOutputFile.ForeColor = System.Drawing.SystemColors.ControlText;
            btnWriteOutputFile.Name = "btnWriteOutputFile";
            btnWriteOutputFile.UseVisualStyleBackColor = false;
            btnWriteOutputFile.Click += new System.EventHandler(this.btnWriteOutputFile_Click);
            // 
            // btnResetCycle
            // 
            resources.ApplyResources(btnResetCycle, "btnResetCycle");
            btnResetCycle.BackColor = System.Drawing.Color.Transparent;
            btnResetCycle.Cursor = System.Windows.Forms.Cursors.Default;
            btnResetCycle.ForeColor = System.Drawing.SystemColors.ControlText;
            btnResetCycle.Name = "btnResetCycle";
            btnResetCycle.UseVisualStyleBackColor = false;
            btnResetCycle.Click += new System.EventHandler(this.btnResetCycle_Click);
            // 
            // chart_PreviousCycleTorque
            // 
            resources.ApplyResources(chart_PreviousCycleTorque, "chart_PreviousCycleTorque");
            chart_PreviousCycleTorque.BackColor = System.Drawing.SystemColors.Control;
            chart_PreviousCycleTorque.Gallery = SoftwareFX.ChartFX.Lite.Gallery.Lines;
            chart_PreviousCycleTorque.LineWidth = 2;
            chart_PreviousCycleTorque.MarkerShape = SoftwareFX.ChartFX.Lite.MarkerShape.None;
            chart_PreviousCycleTorque.Name = "chart_PreviousCycleTorque";
            chart_PreviousCycleTorque.NSeries = 0;
            chart_PreviousCycleTorque.NValues = 0;
            // 
            // chart_PreviousCycleSpeed
            // 
            resources.ApplyResources(chart_PreviousCycleSpeed, "chart_PreviousCycleSpeed");
            chart_PreviousCycleSpeed.BackColor = System.Drawing.SystemColors.Control;
            chart_PreviousCycleSpeed.Gallery = SoftwareFX.ChartFX.Lite.Gallery.Lines;
            chart_PreviousCycleSpeed.LineWidth = 2;
            chart_PreviousCycleSpeed.MarkerShape = SoftwareFX.ChartFX.Lite.MarkerShape.None;
            chart_PreviousCycleSpeed.Name = "chart_PreviousCycleSpeed";
            chart_PreviousCycleSpeed.NSeries = 0;
            chart_PreviousCycleSpeed.NValues = 0;
            // 
            // txtPreviousFilename
            // 
            txtPreviousFilename.AcceptsReturn = true;
            resources.ApplyResources(txtPreviousFilename, "txtPreviousFilename");
            txtPreviousFilename.BackColor = System.Drawing.SystemColors.Window;
            txtPreviousFilename.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtPreviousFilename.ForeColor = System.Drawing.SystemColors.WindowText;
            txtPreviousFilename.Name = "txtPreviousFilename";
            txtPreviousFilename.TextChanged += new System.EventHandler(this.txtPreviousFilename_TextChanged);
            // 
            // Label72
            // 
            resources.ApplyResources(Label72, "Label72");
            Label72.BackColor = System.Drawing.Color.Transparent;
            Label72.Cursor = System.Windows.Forms.Cursors.Default;
            Label72.ForeColor = System.Drawing.SystemColors.ControlText;
            Label72.Name = "Label72";
            // 
            // Frame6
            // 
            resources.ApplyResources(Frame6, "Frame6");
            Frame6.BackColor = System.Drawing.Color.Transparent;
            Frame6.Controls.Add(lblSpecIdle);
            Frame6.Controls.Add(optMeasIdle);
            Frame6.Controls.Add(optSpecIdle);
            Frame6.Controls.Add(lblMeasIdle);
            Frame6.ForeColor = System.Drawing.SystemColors.ControlText;
            Frame6.Name = "Frame6";
            Frame6.TabStop = false;
            // 
            // lblSpecIdle
            // 
            lblSpecIdle.AcceptsReturn = true;
            resources.ApplyResources(lblSpecIdle, "lblSpecIdle");
            lblSpecIdle.BackColor = System.Drawing.SystemColors.Window;
            lblSpecIdle.Cursor = System.Windows.Forms.Cursors.IBeam;
            lblSpecIdle.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSpecIdle.Name = "lblSpecIdle";
            // 
            // optMeasIdle
            // 
            resources.ApplyResources(optMeasIdle, "optMeasIdle");
            optMeasIdle.BackColor = System.Drawing.Color.Transparent;
            optMeasIdle.Checked = true;
            optMeasIdle.Cursor = System.Windows.Forms.Cursors.Default;
            optMeasIdle.ForeColor = System.Drawing.SystemColors.ControlText;
            optMeasIdle.Name = "optMeasIdle";
            optMeasIdle.TabStop = true;
            optMeasIdle.UseVisualStyleBackColor = false;
            // 
            // optSpecIdle
            // 
            resources.ApplyResources(optSpecIdle, "optSpecIdle");
            optSpecIdle.BackColor = System.Drawing.Color.Transparent;
            optSpecIdle.Cursor = System.Windows.Forms.Cursors.Default;
            optSpecIdle.ForeColor = System.Drawing.SystemColors.ControlText;
            optSpecIdle.Name = "optSpecIdle";
            optSpecIdle.UseVisualStyleBackColor = false;
            // 
            // lblMeasIdle
            // 
            resources.ApplyResources(lblMeasIdle, "lblMeasIdle");
            lblMeasIdle.BackColor = System.Drawing.Color.Transparent;
            lblMeasIdle.Cursor = System.Windows.Forms.Cursors.Default;
            lblMeasIdle.ForeColor = System.Drawing.SystemColors.ControlText;
            lblMeasIdle.Name = "lblMeasIdle";
            // 
            // tabPage3
            // 
            tabPage3.BackColor = System.Drawing.Color.Transparent;
            tabPage3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            tabPage3.Controls.Add(btnLaunchiTestReport);
            tabPage3.Controls.Add(groupBox8);
            tabPage3.Controls.Add(txtReportFilename);
            tabPage3.Controls.Add(label53);
            tabPage3.Controls.Add(BrowsePreviousFilename2);
            tabPage3.Controls.Add(chart_r2Power);
            tabPage3.Controls.Add(txtPreviousFilename2);
            tabPage3.Controls.Add(btnSaveReport);
            tabPage3.Controls.Add(Report);
            tabPage3.Controls.Add(Frame19);
            tabPage3.Controls.Add(btnAnalyzePreviousCycle);
            tabPage3.Controls.Add(label52);
            tabPage3.Controls.Add(chart_r2Torque);
            tabPage3.Controls.Add(chart_r2Speed);
            resources.ApplyResources(tabPage3, "tabPage3");
            tabPage3.Name = "tabPage3";
            tabPage3.Paint += new System.Windows.Forms.PaintEventHandler(tabPage3_Paint);
            tabPage3.Resize += new System.EventHandler(tabPage3_Resize);
            // 
            // btnLaunchiTestReport
            // 
            resources.ApplyResources(btnLaunchiTestReport, "btnLaunchiTestReport");
            btnLaunchiTestReport.Name = "btnLaunchiTestReport";
            btnLaunchiTestReport.Click += new System.EventHandler(this.btnLaunchiTestReport_Click);
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(chkShiftTracking);
            resources.ApplyResources(groupBox8, "groupBox8");
            groupBox8.Name = "groupBox8";
            groupBox8.TabStop = false;
            // 
            // chkShiftTracking
            // 
            resources.ApplyResources(chkShiftTracking, "chkShiftTracking");
            chkShiftTracking.Name = "chkShiftTracking";
            // 
            // txtReportFilename
            // 
            txtReportFilename.AcceptsReturn = true;
            resources.ApplyResources(txtReportFilename, "txtReportFilename");
            txtReportFilename.BackColor = System.Drawing.SystemColors.Window;
            txtReportFilename.Cursor = System.Windows.Forms.Cursors.IBeam;
            txtReportFilename.ForeColor = System.Drawing.SystemColors.WindowText;
            txtReportFilename.Name = "txtReportFilename";
            // 
            // label53
            // 
            resources.ApplyResources(label53, "label53");
            label53.BackColor = System.Drawing.Color.Transparent;
            label53.Cursor = System.Windows.Forms.Cursors.Default;
            label53.ForeColor = System.Drawing.SystemColors.ControlText;
            label53.Name = "label53";
            // 
            // BrowsePreviousFilename2
            // 
            BrowsePreviousFilename2.BackColor = System.Drawing.Color.Transparent;
            BrowsePreviousFilename2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(BrowsePreviousFilename2, "BrowsePreviousFilename2");
            BrowsePreviousFilename2.ForeColor = System.Drawing.SystemColors.ControlText;
            BrowsePreviousFilename2.Name = "BrowsePreviousFilename2";
            BrowsePreviousFilename2.UseVisualStyleBackColor = false;
            BrowsePreviousFilename2.Click += new System.EventHandler(this.BrowsePreviousFilename2_Click);
            // 
            // chart_r2Power
            // 
            chart_r2Power.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(chart_r2Power, "chart_r2Power");
            chart_r2Power.Gallery = SoftwareFX.ChartFX.Lite.Gallery.Scatter;
            chart_r2Power.LineWidth = 2;
            chart_r2Power.Name = "chart_r2Power";
            chart_r2Power.NSeries = 1;
            chart_r2Power.Stacked = SoftwareFX.ChartFX.Lite.Stacked.Normal;
            // 
            // txtPreviousFilename2
            // 
            txtPreviousFilename2.AcceptsReturn = true;
            txtPreviousFilename2.BackColor = System.Drawing.SystemColors.Window;
            txtPreviousFilename2.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(txtPreviousFilename2, "txtPreviousFilename2");
            txtPreviousFilename2.ForeColor = System.Drawing.SystemColors.WindowText;
            txtPreviousFilename2.Name = "txtPreviousFilename2";
            txtPreviousFilename2.TextChanged += new System.EventHandler(this.txtPreviousFilename2_TextChanged);
            // 
            // btnSaveReport
            // 
            resources.ApplyResources(btnSaveReport, "btnSaveReport");
            btnSaveReport.BackColor = System.Drawing.Color.Transparent;
            btnSaveReport.Cursor = System.Windows.Forms.Cursors.Default;
            btnSaveReport.ForeColor = System.Drawing.SystemColors.ControlText;
            btnSaveReport.Name = "btnSaveReport";
            btnSaveReport.UseVisualStyleBackColor = false;
            btnSaveReport.Click += new System.EventHandler(this.btnSaveReport_Click);
            // 
            // Report
            // 
            resources.ApplyResources(Report, "Report");
            Report.Name = "Report";
            Report.ReadOnly = true;
            // 
            // Frame19
            // 
            Frame19.BackColor = System.Drawing.Color.Transparent;
            Frame19.Controls.Add(optPointRetention);
            Frame19.Controls.Add(optStdPointDeletion);
            Frame19.Controls.Add(optPointRetention);
            Frame19.Controls.Add(optAllPoints);
            Frame19.Controls.Add(optNoIdle);
            resources.ApplyResources(Frame19, "Frame19");
            Frame19.ForeColor = System.Drawing.SystemColors.ControlText;
            Frame19.Name = "Frame19";
            Frame19.TabStop = false;
            // 
            // optStdPointDeletion
            // 
            optStdPointDeletion.BackColor = System.Drawing.Color.Transparent;
            optStdPointDeletion.Checked = true;
            optStdPointDeletion.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(optStdPointDeletion, "optStdPointDeletion");
            optStdPointDeletion.ForeColor = System.Drawing.SystemColors.ControlText;
            optStdPointDeletion.Name = "optStdPointDeletion";
            optStdPointDeletion.UseVisualStyleBackColor = false;
            // 
            // optAllPoints
            // 
            optAllPoints.BackColor = System.Drawing.Color.Transparent;
            optAllPoints.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(optAllPoints, "optAllPoints");
            optAllPoints.ForeColor = System.Drawing.SystemColors.ControlText;
            optAllPoints.Name = "optAllPoints";
            optAllPoints.UseVisualStyleBackColor = false;
            // 
            // optNoIdle
            // 
            optNoIdle.BackColor = System.Drawing.Color.Transparent;
            optNoIdle.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(optNoIdle, "optNoIdle");
            optNoIdle.ForeColor = System.Drawing.SystemColors.ControlText;
            optNoIdle.Name = "optNoIdle";
            optNoIdle.UseVisualStyleBackColor = false;
            // 
            // btnAnalyzePreviousCycle
            // 
            btnAnalyzePreviousCycle.BackColor = System.Drawing.Color.Transparent;
            btnAnalyzePreviousCycle.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(btnAnalyzePreviousCycle, "btnAnalyzePreviousCycle");
            btnAnalyzePreviousCycle.ForeColor = System.Drawing.SystemColors.ControlText;
            btnAnalyzePreviousCycle.Name = "btnAnalyzePreviousCycle";
            btnAnalyzePreviousCycle.UseVisualStyleBackColor = false;
            btnAnalyzePreviousCycle.Click += new System.EventHandler(this.btnAnalyzePreviousCycle_Click);
            // 
            // label52
            // 
            label52.BackColor = System.Drawing.Color.Transparent;
            label52.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(label52, "label52");
            label52.ForeColor = System.Drawing.SystemColors.ControlText;
            label52.Name = "label52";
            // 
            // chart_r2Torque
            // 
            chart_r2Torque.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(chart_r2Torque, "chart_r2Torque");
            chart_r2Torque.Gallery = SoftwareFX.ChartFX.Lite.Gallery.Scatter;
            chart_r2Torque.LineWidth = 2;
            chart_r2Torque.Name = "chart_r2Torque";
            chart_r2Torque.NSeries = 1;
            chart_r2Torque.Stacked = SoftwareFX.ChartFX.Lite.Stacked.Normal;
            // 
            // chart_r2Speed
            // 
            chart_r2Speed.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(chart_r2Speed, "chart_r2Speed");
            chart_r2Speed.Gallery = SoftwareFX.ChartFX.Lite.Gallery.Scatter;
            chart_r2Speed.LineWidth = 2;
            chart_r2Speed.Name = "chart_r2Speed";
            chart_r2Speed.NSeries = 1;
            // 
            // optPointRetention
            // 
            optPointRetention.BackColor = System.Drawing.Color.Transparent;
            optPointRetention.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(optPointRetention, "optPointRetention");
            optPointRetention.ForeColor = System.Drawing.SystemColors.ControlText;
            optPointRetention.Name = "optPointRetention";
            optPointRetention.UseVisualStyleBackColor = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(tabControl1);
            this.Name = "UTT";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(UTT_Closing);
            this.Load += new System.EventHandler(this.UTT_Load);
            this.Shown += new System.EventHandler(UTT_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UTT_Paint);
            this.Resize += new System.EventHandler(this.UTT_Resize);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupRatedSpeed.ResumeLayout(false);
            Frame6.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            groupBox8.ResumeLayout(false);
            Frame19.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
