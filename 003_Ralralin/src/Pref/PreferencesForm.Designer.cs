using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SAGAControlsLib1;

namespace Ralralin.Pref
{
	public partial class PreferencesForm : Form
	{
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.Windows.Forms.Button button8;
			global::System.ComponentModel.ComponentResourceManager resourceManager = new global::Ralralin.Pref.FallbackResourceManager(typeof(global::Ralralin.Pref.PreferencesForm), FallbackItemText);
			this.textBoxDefaultSampleReplacementName = new global::System.Windows.Forms.TextBox();
			this.textBoxReplacementName = new global::System.Windows.Forms.TextBox();
			this.cbxModuleButtonC = new global::SAGAControlsLib1.ColorSelector();
			this.lblModuleButtonColor = new global::System.Windows.Forms.Label();
			this.cbxModuleButtonB = new global::SAGAControlsLib1.ColorSelector();
			this.textBox3 = new global::System.Windows.Forms.TextBox();
			this.lb_compatibility_info = new global::System.Windows.Forms.Label();
			this.cbxModuleButtonE = new global::SAGAControlsLib1.ColorSelector();
			this.cbxModuleButtonA = new global::SAGAControlsLib1.ColorSelector();
			this.cbxModuleButtonH = new global::SAGAControlsLib1.ColorSelector();
			this.cbxModuleButtonG = new global::SAGAControlsLib1.ColorSelector();
			this.cbxModuleButtonD = new global::SAGAControlsLib1.ColorSelector();
			this.bUseDefaultModuleButtonColors = new global::System.Windows.Forms.Button();
			this.cbxModuleButtonI = new global::SAGAControlsLib1.ColorSelector();
			this.cbxModuleButtonF = new global::SAGAControlsLib1.ColorSelector();
			this.label40 = new global::System.Windows.Forms.Label();
			this.label41 = new global::System.Windows.Forms.Label();
			this.measuresTabPage = new global::System.Windows.Forms.TabPage();
			this.checkBoxSettingMonitor = new global::System.Windows.Forms.CheckBox();
			this.settingSquareSizeNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.label42 = new global::System.Windows.Forms.Label();
			this.checkBox13 = new global::System.Windows.Forms.CheckBox();
			this.label20 = new global::System.Windows.Forms.Label();
			this.label1 = new global::System.Windows.Forms.Label();
			this.label10 = new global::System.Windows.Forms.Label();
			this.label5 = new global::System.Windows.Forms.Label();
			this.label43 = new global::System.Windows.Forms.Label();
			this.comboBox1 = new global::System.Windows.Forms.ComboBox();
			this.textBox8 = new global::System.Windows.Forms.TextBox();
			this.checkBox14 = new global::System.Windows.Forms.CheckBox();
			this.label24 = new global::System.Windows.Forms.Label();
			this.btnDefaultFilePathChanged = new global::System.Windows.Forms.Button();
			this.button3 = new global::System.Windows.Forms.Button();
			this.pressuresTabPage = new global::System.Windows.Forms.TabPage();
			this.ac_mouse_info = new global::SAGAControlsLib1.ColorSelector();
			this.uc_mouse_info = new global::SAGAControlsLib1.ColorSelector();
			this.lb_ac_mouse_info = new global::System.Windows.Forms.Label();
			this.lb_uc_mouse_info = new global::System.Windows.Forms.Label();
			this.checkBox15 = new global::System.Windows.Forms.CheckBox();
			this.toolStripPosition_comboBox = new global::System.Windows.Forms.ComboBox();
			this.label44 = new global::System.Windows.Forms.Label();
			this.playTabPage = new global::System.Windows.Forms.TabPage();
			this.label45 = new global::System.Windows.Forms.Label();
			this.comboBoxSettingBendingMode = new global::System.Windows.Forms.ComboBox();
			this.checkBoxBendingVisible = new global::System.Windows.Forms.CheckBox();
			this.timeFormat_comboBox = new global::System.Windows.Forms.ComboBox();
			this.label16 = new global::System.Windows.Forms.Label();
			this.tbSettingScaleMagnification = new global::SAGAControlsLib1.IntegerTextBox(this.components);
			this.label3 = new global::System.Windows.Forms.Label();
			this.checkBoxSettingAutoScaleIsConstant = new global::System.Windows.Forms.CheckBox();
			this.label4 = new global::System.Windows.Forms.Label();
			this.trackBarScaleAccuracy = new global::System.Windows.Forms.TrackBar();
			this.label11 = new global::System.Windows.Forms.Label();
			this.radioMainToSubScale = new global::System.Windows.Forms.RadioButton();
			this.radioSubToMainScale = new global::System.Windows.Forms.RadioButton();
			this.label46 = new global::System.Windows.Forms.Label();
			this.sizeMode_comboBox = new global::System.Windows.Forms.ComboBox();
			this.printingTabPage = new global::System.Windows.Forms.TabPage();
			this.label2 = new global::System.Windows.Forms.Label();
			this.checkBoxUSB = new global::System.Windows.Forms.CheckBox();
			this.checkBoxCAMERALINK = new global::System.Windows.Forms.CheckBox();
			this.checkBoxGIGEVISION = new global::System.Windows.Forms.CheckBox();
			this.checkBoxIMAQ = new global::System.Windows.Forms.CheckBox();
			this.PlaceAlongVerticalAxisFirst_checkBox = new global::System.Windows.Forms.CheckBox();
			this.label47 = new global::System.Windows.Forms.Label();
			this.generalitiesTabPage = new global::System.Windows.Forms.TabPage();
			this.preserveVideoSizeRatio_checkBox = new global::System.Windows.Forms.CheckBox();
			this.helpculture_comboBox = new global::System.Windows.Forms.ComboBox();
			this.defaultImageFile_pictureBox = new global::System.Windows.Forms.PictureBox();
			this.defaultImageFile_textBox = new global::System.Windows.Forms.TextBox();
			this.defaultImageFile_button = new global::System.Windows.Forms.Button();
			this.label48 = new global::System.Windows.Forms.Label();
			this.label49 = new global::System.Windows.Forms.Label();
			this.cultures_comboBox = new global::System.Windows.Forms.ComboBox();
			this.button7 = new global::System.Windows.Forms.Button();
			this.btnCancel = new global::System.Windows.Forms.Button();
			this.tabControlMain = new global::System.Windows.Forms.TabControl();
			this.CameraPage = new global::System.Windows.Forms.TabPage();
			this.tabControlCamera = new global::System.Windows.Forms.TabControl();
			this.tabPage3 = new global::System.Windows.Forms.TabPage();
			this.button9 = new global::System.Windows.Forms.Button();
			this.checkBox19 = new global::System.Windows.Forms.CheckBox();
			this.label50 = new global::System.Windows.Forms.Label();
			this.numericUpDown1 = new global::System.Windows.Forms.NumericUpDown();
			this.label51 = new global::System.Windows.Forms.Label();
			this.floatTextBox1 = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.label52 = new global::System.Windows.Forms.Label();
			this.tabPageGigEVision = new global::System.Windows.Forms.TabPage();
			this.label53 = new global::System.Windows.Forms.Label();
			this.comboBox5 = new global::System.Windows.Forms.ComboBox();
			this.button10 = new global::System.Windows.Forms.Button();
			this.comboBox6 = new global::System.Windows.Forms.ComboBox();
			this.checkBox20 = new global::System.Windows.Forms.CheckBox();
			this.imageFormat_comboBox = new global::System.Windows.Forms.ComboBox();
			this.label54 = new global::System.Windows.Forms.Label();
			this.checkBox21 = new global::System.Windows.Forms.CheckBox();
			this.tbAcquisitionFrameRate = new global::SAGAControlsLib1.IntegerTextBox(this.components);
			this.label55 = new global::System.Windows.Forms.Label();
			this.checkBoxFixAcquisitionBufferCount = new global::System.Windows.Forms.CheckBox();
			this.label56 = new global::System.Windows.Forms.Label();
			this.gigEXoffset_numericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.gigEYoffset_numericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.checkBoxSetGigEOffsetAndHeightAndWidth = new global::System.Windows.Forms.CheckBox();
			this.label57 = new global::System.Windows.Forms.Label();
			this.frameRateNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.label58 = new global::System.Windows.Forms.Label();
			this.checkBox23 = new global::System.Windows.Forms.CheckBox();
			this.comboBox8 = new global::System.Windows.Forms.ComboBox();
			this.stereoGigETabPage = new global::System.Windows.Forms.TabPage();
			this.label59 = new global::System.Windows.Forms.Label();
			this.comboBox9 = new global::System.Windows.Forms.ComboBox();
			this.button11 = new global::System.Windows.Forms.Button();
			this.button12 = new global::System.Windows.Forms.Button();
			this.comboBox10 = new global::System.Windows.Forms.ComboBox();
			this.checkBox24 = new global::System.Windows.Forms.CheckBox();
			this.imageCompression_comboBox = new global::System.Windows.Forms.ComboBox();
			this.label60 = new global::System.Windows.Forms.Label();
			this.checkBox25 = new global::System.Windows.Forms.CheckBox();
			this.checkBox26 = new global::System.Windows.Forms.CheckBox();
			this.integerTextBox1 = new global::SAGAControlsLib1.IntegerTextBox(this.components);
			this.label61 = new global::System.Windows.Forms.Label();
			this.button13 = new global::System.Windows.Forms.Button();
			this.label62 = new global::System.Windows.Forms.Label();
			this.numericUpDown2 = new global::System.Windows.Forms.NumericUpDown();
			this.numericUpDown3 = new global::System.Windows.Forms.NumericUpDown();
			this.checkBox27 = new global::System.Windows.Forms.CheckBox();
			this.comboBox12 = new global::System.Windows.Forms.ComboBox();
			this.checkBox28 = new global::System.Windows.Forms.CheckBox();
			this.label63 = new global::System.Windows.Forms.Label();
			this.checkBox29 = new global::System.Windows.Forms.CheckBox();
			this.comboBox13 = new global::System.Windows.Forms.ComboBox();
			this.label64 = new global::System.Windows.Forms.Label();
			this.gigEfrequencyNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
			this.label65 = new global::System.Windows.Forms.Label();
			this.checkBox30 = new global::System.Windows.Forms.CheckBox();
			this.imageList1 = new global::System.Windows.Forms.ImageList(this.components);
			this.timeEventsTabPage = new global::System.Windows.Forms.TabPage();
			this.floatTextBox2 = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.floatTextBox3 = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.floatTextBox4 = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.label38 = new global::System.Windows.Forms.Label();
			this.label39 = new global::System.Windows.Forms.Label();
			this.label66 = new global::System.Windows.Forms.Label();
			this.VideoRecordingTab = new global::System.Windows.Forms.TabPage();
			this.checkBox31 = new global::System.Windows.Forms.CheckBox();
			this.label67 = new global::System.Windows.Forms.Label();
			this.m_UsualVideoScreenSizes_ComboBox = new global::System.Windows.Forms.ComboBox();
			this.m_VideoSizeModes_ComboBox = new global::System.Windows.Forms.ComboBox();
			this.label68 = new global::System.Windows.Forms.Label();
			this.label69 = new global::System.Windows.Forms.Label();
			this.textBox11 = new global::System.Windows.Forms.TextBox();
			this.label70 = new global::System.Windows.Forms.Label();
			this.floatTextBox5 = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.button14 = new global::System.Windows.Forms.Button();
			this.textBox12 = new global::System.Windows.Forms.TextBox();
			this.checkBox32 = new global::System.Windows.Forms.CheckBox();
			this.label71 = new global::System.Windows.Forms.Label();
			this.comboBox16 = new global::System.Windows.Forms.ComboBox();
			this.label72 = new global::System.Windows.Forms.Label();
			this.label73 = new global::System.Windows.Forms.Label();
			this.comboBox17 = new global::System.Windows.Forms.ComboBox();
			this.kinematicsTabPage = new global::System.Windows.Forms.TabPage();
			this.numericUpDown4 = new global::System.Windows.Forms.NumericUpDown();
			this.label74 = new global::System.Windows.Forms.Label();
			this.label75 = new global::System.Windows.Forms.Label();
			this.floatTextBox6 = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.label76 = new global::System.Windows.Forms.Label();
			this.colorSelector1 = new global::SAGAControlsLib1.ColorSelector();
			this.label77 = new global::System.Windows.Forms.Label();
			this.colorSelector2 = new global::SAGAControlsLib1.ColorSelector();
			this.label78 = new global::System.Windows.Forms.Label();
			this.comboBox18 = new global::System.Windows.Forms.ComboBox();
			this.label79 = new global::System.Windows.Forms.Label();
			this.graphsTabPage = new global::System.Windows.Forms.TabPage();
			this.checkBox33 = new global::System.Windows.Forms.CheckBox();
			this.numericUpDown5 = new global::System.Windows.Forms.NumericUpDown();
			this.label80 = new global::System.Windows.Forms.Label();
			this.stereoTimeFormat_comboBox = new global::System.Windows.Forms.ComboBox();
			this.label81 = new global::System.Windows.Forms.Label();
			this.colorSelector3 = new global::SAGAControlsLib1.ColorSelector();
			this.label82 = new global::System.Windows.Forms.Label();
			this.label83 = new global::System.Windows.Forms.Label();
			this.numericUpDown6 = new global::System.Windows.Forms.NumericUpDown();
			this.label84 = new global::System.Windows.Forms.Label();
			this.numericUpDown7 = new global::System.Windows.Forms.NumericUpDown();
			this.label85 = new global::System.Windows.Forms.Label();
			this.exportTabPage = new global::System.Windows.Forms.TabPage();
			this.checkBox34 = new global::System.Windows.Forms.CheckBox();
			this.exportTextEncoding_comboBox = new global::System.Windows.Forms.ComboBox();
			this.label86 = new global::System.Windows.Forms.Label();
			this.checkBox35 = new global::System.Windows.Forms.CheckBox();
			this.textBox13 = new global::System.Windows.Forms.TextBox();
			this.button15 = new global::System.Windows.Forms.Button();
			this.label87 = new global::System.Windows.Forms.Label();
			this.numericUpDown8 = new global::System.Windows.Forms.NumericUpDown();
			this.radioButton1 = new global::System.Windows.Forms.RadioButton();
			this.radioButton2 = new global::System.Windows.Forms.RadioButton();
			this.checkBox36 = new global::System.Windows.Forms.CheckBox();
			this.textBox14 = new global::System.Windows.Forms.TextBox();
			this.checkBox37 = new global::System.Windows.Forms.CheckBox();
			this.checkBox38 = new global::System.Windows.Forms.CheckBox();
			this.checkBox39 = new global::System.Windows.Forms.CheckBox();
			this.checkBox40 = new global::System.Windows.Forms.CheckBox();
			this.label88 = new global::System.Windows.Forms.Label();
			this.label89 = new global::System.Windows.Forms.Label();
			this.imageList2 = new global::System.Windows.Forms.ImageList(this.components);
			this.toolTip1 = new global::System.Windows.Forms.ToolTip(this.components);
			this.checkBox41 = new global::System.Windows.Forms.CheckBox();
			this.comboBox21 = new global::System.Windows.Forms.ComboBox();
			this.floatTextBox7 = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.numericUpDown9 = new global::System.Windows.Forms.NumericUpDown();
			this.label90 = new global::System.Windows.Forms.Label();
			this.label91 = new global::System.Windows.Forms.Label();
			this.label92 = new global::System.Windows.Forms.Label();
			this.label93 = new global::System.Windows.Forms.Label();
			this.cameraDevice_comboBox = new global::System.Windows.Forms.ComboBox();
			this.captureDevice_comboBox = new global::System.Windows.Forms.ComboBox();
			this.xAxisOrigine_comboBox = new global::System.Windows.Forms.ComboBox();
			this.yAxisOrigine_comboBox = new global::System.Windows.Forms.ComboBox();
			this.m_AxisModeComboBox = new global::System.Windows.Forms.ComboBox();
			this.muPerPixel_textBox = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.pixelsPerMu_textBox = new global::SAGAControlsLib1.FloatTextBox(this.components);
			this.lockingSensitivity_textBox = new global::SAGAControlsLib1.FloatTextBox(this.components);
			button8 = new global::System.Windows.Forms.Button();
			this.measuresTabPage.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.settingSquareSizeNumericUpDown).BeginInit();
			this.pressuresTabPage.SuspendLayout();
			this.playTabPage.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.trackBarScaleAccuracy).BeginInit();
			this.printingTabPage.SuspendLayout();
			this.generalitiesTabPage.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.defaultImageFile_pictureBox).BeginInit();
			this.tabControlMain.SuspendLayout();
			this.CameraPage.SuspendLayout();
			this.tabControlCamera.SuspendLayout();
			this.tabPage3.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown1).BeginInit();
			this.tabPageGigEVision.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.gigEXoffset_numericUpDown).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.gigEYoffset_numericUpDown).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.frameRateNumericUpDown).BeginInit();
			this.stereoGigETabPage.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown2).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown3).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.gigEfrequencyNumericUpDown).BeginInit();
			this.timeEventsTabPage.SuspendLayout();
			this.VideoRecordingTab.SuspendLayout();
			this.kinematicsTabPage.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown4).BeginInit();
			this.graphsTabPage.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown5).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown6).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown7).BeginInit();
			this.exportTabPage.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown8).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown9).BeginInit();
			base.SuspendLayout();
			resourceManager.ApplyResources(button8, "button8");
			button8.Name = "button8";
			this.toolTip1.SetToolTip(button8, resourceManager.GetString("button8.ToolTip"));
			button8.UseVisualStyleBackColor = true;
			button8.Click += new global::System.EventHandler(this.button8_Click);
			resourceManager.ApplyResources(this.textBoxDefaultSampleReplacementName, "textBoxDefaultSampleReplacementName");
			this.textBoxDefaultSampleReplacementName.Name = "textBoxDefaultSampleReplacementName";
			this.toolTip1.SetToolTip(this.textBoxDefaultSampleReplacementName, resourceManager.GetString("textBoxDefaultSampleReplacementName.ToolTip"));
			resourceManager.ApplyResources(this.textBoxReplacementName, "textBoxReplacementName");
			this.textBoxReplacementName.Name = "textBoxReplacementName";
			this.toolTip1.SetToolTip(this.textBoxReplacementName, resourceManager.GetString("textBoxReplacementName.ToolTip"));
			this.cbxModuleButtonC.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonC).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonC).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonC, "cbxModuleButtonC");
			this.cbxModuleButtonC.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonC).Name = "cbxModuleButtonC";
			this.toolTip1.SetToolTip(this.cbxModuleButtonC, resourceManager.GetString("cbxModuleButtonC.ToolTip"));
			this.cbxModuleButtonC.TransparentButton = true;
			resourceManager.ApplyResources(this.lblModuleButtonColor, "lblModuleButtonColor");
			this.lblModuleButtonColor.Name = "lblModuleButtonColor";
			this.cbxModuleButtonB.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonB).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonB).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonB, "cbxModuleButtonB");
			this.cbxModuleButtonB.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonB).Name = "cbxModuleButtonB";
			this.toolTip1.SetToolTip(this.cbxModuleButtonB, resourceManager.GetString("cbxModuleButtonB.ToolTip"));
			this.cbxModuleButtonB.TransparentButton = true;
			resourceManager.ApplyResources(this.textBox3, "textBox3");
			this.textBox3.Name = "textBox3";
			this.toolTip1.SetToolTip(this.textBox3, resourceManager.GetString("textBox3.ToolTip"));
			resourceManager.ApplyResources(this.lb_compatibility_info, "lb_compatibility_info");
			this.lb_compatibility_info.Name = "lb_compatibility_info";
			this.cbxModuleButtonE.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonE).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonE).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonE, "cbxModuleButtonE");
			this.cbxModuleButtonE.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonE).Name = "cbxModuleButtonE";
			this.toolTip1.SetToolTip(this.cbxModuleButtonE, resourceManager.GetString("cbxModuleButtonE.ToolTip"));
			this.cbxModuleButtonE.TransparentButton = true;
			this.cbxModuleButtonA.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonA).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonA).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonA, "cbxModuleButtonA");
			this.cbxModuleButtonA.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonA).Name = "cbxModuleButtonA";
			this.toolTip1.SetToolTip(this.cbxModuleButtonA, resourceManager.GetString("cbxModuleButtonA.ToolTip"));
			this.cbxModuleButtonA.TransparentButton = true;
			this.cbxModuleButtonH.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonH).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonH).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonH, "cbxModuleButtonH");
			this.cbxModuleButtonH.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonH).Name = "cbxModuleButtonH";
			this.toolTip1.SetToolTip(this.cbxModuleButtonH, resourceManager.GetString("cbxModuleButtonH.ToolTip"));
			this.cbxModuleButtonH.TransparentButton = true;
			this.cbxModuleButtonG.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonG).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonG).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonG, "cbxModuleButtonG");
			this.cbxModuleButtonG.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonG).Name = "cbxModuleButtonG";
			this.toolTip1.SetToolTip(this.cbxModuleButtonG, resourceManager.GetString("cbxModuleButtonG.ToolTip"));
			this.cbxModuleButtonG.TransparentButton = true;
			this.cbxModuleButtonD.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonD).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonD).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonD, "cbxModuleButtonD");
			this.cbxModuleButtonD.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonD).Name = "cbxModuleButtonD";
			this.toolTip1.SetToolTip(this.cbxModuleButtonD, resourceManager.GetString("cbxModuleButtonD.ToolTip"));
			this.cbxModuleButtonD.TransparentButton = true;
			resourceManager.ApplyResources(this.bUseDefaultModuleButtonColors, "bUseDefaultModuleButtonColors");
			this.bUseDefaultModuleButtonColors.Name = "bUseDefaultModuleButtonColors";
			this.toolTip1.SetToolTip(this.bUseDefaultModuleButtonColors, resourceManager.GetString("bUseDefaultModuleButtonColors.ToolTip"));
			this.bUseDefaultModuleButtonColors.Click += new global::System.EventHandler(this.bUseDefaultModuleButtonColors_Click);
			this.cbxModuleButtonI.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonI).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonI).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonI, "cbxModuleButtonI");
			this.cbxModuleButtonI.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonI).Name = "cbxModuleButtonI";
			this.toolTip1.SetToolTip(this.cbxModuleButtonI, resourceManager.GetString("cbxModuleButtonI.ToolTip"));
			this.cbxModuleButtonI.TransparentButton = true;
			this.cbxModuleButtonF.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonF).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.cbxModuleButtonF).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cbxModuleButtonF, "cbxModuleButtonF");
			this.cbxModuleButtonF.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.cbxModuleButtonF).Name = "cbxModuleButtonF";
			this.toolTip1.SetToolTip(this.cbxModuleButtonF, resourceManager.GetString("cbxModuleButtonF.ToolTip"));
			this.cbxModuleButtonF.TransparentButton = true;
			resourceManager.ApplyResources(this.label40, "label40");
			this.label40.Name = "label40";
			resourceManager.ApplyResources(this.label41, "label41");
			this.label41.Name = "label41";
			this.measuresTabPage.Controls.Add(this.checkBoxSettingMonitor);
			this.measuresTabPage.Controls.Add(this.settingSquareSizeNumericUpDown);
			this.measuresTabPage.Controls.Add(this.label42);
			this.measuresTabPage.Controls.Add(this.checkBox13);
			this.measuresTabPage.Controls.Add(this.textBoxDefaultSampleReplacementName);
			this.measuresTabPage.Controls.Add(this.textBoxReplacementName);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonC);
			this.measuresTabPage.Controls.Add(this.lblModuleButtonColor);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonB);
			this.measuresTabPage.Controls.Add(this.textBox3);
			this.measuresTabPage.Controls.Add(this.lb_compatibility_info);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonE);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonA);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonH);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonG);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonD);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonI);
			this.measuresTabPage.Controls.Add(this.cbxModuleButtonF);
			this.measuresTabPage.Controls.Add(this.label40);
			this.measuresTabPage.Controls.Add(this.label41);
			this.measuresTabPage.Controls.Add(this.label20);
			this.measuresTabPage.Controls.Add(this.label1);
			this.measuresTabPage.Controls.Add(this.label10);
			this.measuresTabPage.Controls.Add(this.label5);
			this.measuresTabPage.Controls.Add(this.label43);
			resourceManager.ApplyResources(this.measuresTabPage, "BasicsTab");
			this.measuresTabPage.Name = "BasicsTab";
			this.measuresTabPage.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.checkBoxSettingMonitor, "checkBoxSettingMonitor");
			this.checkBoxSettingMonitor.Name = "checkBoxSettingMonitor";
			this.checkBoxSettingMonitor.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.settingSquareSizeNumericUpDown, "settingSquareSizeNumericUpDown");
			this.settingSquareSizeNumericUpDown.Maximum = new decimal(new int[]
			{
				600,
				0,
				0,
				0
			});
			this.settingSquareSizeNumericUpDown.Minimum = new decimal(new int[]
			{
				6,
				0,
				0,
				0
			});
			this.settingSquareSizeNumericUpDown.Name = "settingSquareSizeNumericUpDown";
			this.settingSquareSizeNumericUpDown.Value = new decimal(new int[]
			{
				14,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.label42, "label42");
			this.label42.Name = "label42";
			resourceManager.ApplyResources(this.checkBox13, "checkBox13");
			this.checkBox13.Name = "checkBox13";
			this.checkBox13.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			resourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			resourceManager.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			resourceManager.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			resourceManager.ApplyResources(this.label43, "label43");
			this.label43.Name = "label43";
			this.comboBox1.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.comboBox1, "comboBox1");
			this.comboBox1.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBox1.Items"),
				resourceManager.GetString("comboBox1.Items1"),
				resourceManager.GetString("comboBox1.Items2")
			});
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.SelectedIndexChanged += new global::System.EventHandler(this.comboBox1_SelectedIndexChanged);
			resourceManager.ApplyResources(this.textBox8, "textBox8");
			this.textBox8.Name = "textBox8";
			resourceManager.ApplyResources(this.checkBox14, "checkBox14");
			this.checkBox14.Name = "checkBox14";
			this.checkBox14.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			resourceManager.ApplyResources(this.btnDefaultFilePathChanged, "btnDefaultFilePathChanged");
			this.btnDefaultFilePathChanged.Name = "btnDefaultFilePathChanged";
			this.toolTip1.SetToolTip(this.btnDefaultFilePathChanged, resourceManager.GetString("btnDefaultFilePathChanged.ToolTip"));
			this.btnDefaultFilePathChanged.Click += new global::System.EventHandler(this.btnDefaultFilePath_Click);
			resourceManager.ApplyResources(this.button3, "button3");
			this.button3.Name = "button3";
			this.toolTip1.SetToolTip(this.button3, resourceManager.GetString("button3.ToolTip"));
			this.button3.Click += new global::System.EventHandler(this.button3_Click);
			this.pressuresTabPage.Controls.Add(this.checkBox14);
			this.pressuresTabPage.Controls.Add(this.textBox8);
			this.pressuresTabPage.Controls.Add(this.btnDefaultFilePathChanged);
			this.pressuresTabPage.Controls.Add(this.label24);
			this.pressuresTabPage.Controls.Add(this.ac_mouse_info);
			this.pressuresTabPage.Controls.Add(this.uc_mouse_info);
			this.pressuresTabPage.Controls.Add(this.lb_ac_mouse_info);
			this.pressuresTabPage.Controls.Add(this.lb_uc_mouse_info);
			resourceManager.ApplyResources(this.pressuresTabPage, "HardwareTab");
			this.pressuresTabPage.Name = "HardwareTab";
			this.pressuresTabPage.UseVisualStyleBackColor = true;
			this.ac_mouse_info.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.ac_mouse_info).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.ac_mouse_info).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.ac_mouse_info, "ac_mouse_info");
			this.ac_mouse_info.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.ac_mouse_info).Name = "ac_mouse_info";
			this.toolTip1.SetToolTip(this.ac_mouse_info, resourceManager.GetString("ac_mouse_info.ToolTip"));
			this.ac_mouse_info.TransparentButton = false;
			this.uc_mouse_info.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.uc_mouse_info).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.uc_mouse_info).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.uc_mouse_info, "uc_mouse_info");
			this.uc_mouse_info.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.uc_mouse_info).Name = "uc_mouse_info";
			this.toolTip1.SetToolTip(this.uc_mouse_info, resourceManager.GetString("uc_mouse_info.ToolTip"));
			this.uc_mouse_info.TransparentButton = true;
			resourceManager.ApplyResources(this.lb_ac_mouse_info, "lb_ac_mouse_info");
			this.lb_ac_mouse_info.Name = "lb_ac_mouse_info";
			resourceManager.ApplyResources(this.lb_uc_mouse_info, "lb_uc_mouse_info");
			this.lb_uc_mouse_info.Name = "lb_uc_mouse_info";
			resourceManager.ApplyResources(this.checkBox15, "checkBox15");
			this.checkBox15.Name = "checkBox15";
			this.toolTip1.SetToolTip(this.checkBox15, resourceManager.GetString("checkBox15.ToolTip"));
			this.toolStripPosition_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripPosition_comboBox.FormattingEnabled = true;
			resourceManager.ApplyResources(this.toolStripPosition_comboBox, "comboBox2");
			this.toolStripPosition_comboBox.Name = "comboBox2";
			resourceManager.ApplyResources(this.label44, "label44");
			this.label44.Name = "label44";
			this.playTabPage.Controls.Add(this.label45);
			this.playTabPage.Controls.Add(this.comboBoxSettingBendingMode);
			this.playTabPage.Controls.Add(this.checkBoxBendingVisible);
			this.playTabPage.Controls.Add(this.timeFormat_comboBox);
			this.playTabPage.Controls.Add(this.label16);
			this.playTabPage.Controls.Add(this.tbSettingScaleMagnification);
			this.playTabPage.Controls.Add(this.label3);
			this.playTabPage.Controls.Add(this.checkBoxSettingAutoScaleIsConstant);
			this.playTabPage.Controls.Add(this.label4);
			this.playTabPage.Controls.Add(this.trackBarScaleAccuracy);
			this.playTabPage.Controls.Add(this.checkBox15);
			this.playTabPage.Controls.Add(this.comboBox1);
			this.playTabPage.Controls.Add(this.label11);
			this.playTabPage.Controls.Add(this.radioMainToSubScale);
			this.playTabPage.Controls.Add(this.radioSubToMainScale);
			resourceManager.ApplyResources(this.playTabPage, "tabPage2");
			this.playTabPage.Name = "tabPage2";
			this.playTabPage.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label45, "label45");
			this.label45.Name = "label45";
			this.comboBoxSettingBendingMode.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSettingBendingMode.FormattingEnabled = true;
			resourceManager.ApplyResources(this.comboBoxSettingBendingMode, "comboBoxSettingBendingMode");
			this.comboBoxSettingBendingMode.Name = "comboBoxSettingBendingMode";
			resourceManager.ApplyResources(this.checkBoxBendingVisible, "checkBoxBendingVisible");
			this.checkBoxBendingVisible.Name = "checkBoxBendingVisible";
			this.checkBoxBendingVisible.UseVisualStyleBackColor = true;
			this.timeFormat_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.timeFormat_comboBox.FormattingEnabled = true;
			resourceManager.ApplyResources(this.timeFormat_comboBox, "comboBox3");
			this.timeFormat_comboBox.Name = "comboBox3";
			resourceManager.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			resourceManager.ApplyResources(this.tbSettingScaleMagnification, "tbSettingScaleMagnification");
			((global::System.Windows.Forms.Control)this.tbSettingScaleMagnification).Name = "tbSettingScaleMagnification";
			this.toolTip1.SetToolTip(this.tbSettingScaleMagnification, resourceManager.GetString("tbSettingScaleMagnification.ToolTip"));
			this.tbSettingScaleMagnification.Value = -1;
			resourceManager.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			resourceManager.ApplyResources(this.checkBoxSettingAutoScaleIsConstant, "checkBoxSettingAutoScaleIsConstant");
			this.checkBoxSettingAutoScaleIsConstant.Name = "checkBoxSettingAutoScaleIsConstant";
			this.checkBoxSettingAutoScaleIsConstant.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			resourceManager.ApplyResources(this.trackBarScaleAccuracy, "trackBarScaleAccuracy");
			this.trackBarScaleAccuracy.Maximum = 100;
			this.trackBarScaleAccuracy.Name = "trackBarScaleAccuracy";
			this.trackBarScaleAccuracy.TickStyle = global::System.Windows.Forms.TickStyle.None;
			this.toolTip1.SetToolTip(this.trackBarScaleAccuracy, resourceManager.GetString("trackBarScaleAccuracy.ToolTip"));
			this.trackBarScaleAccuracy.Scroll += new global::System.EventHandler(this.trackBarScaleAccuracy_Scroll);
			resourceManager.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			resourceManager.ApplyResources(this.radioMainToSubScale, "radioMainToSubScale");
			this.radioMainToSubScale.Name = "radioMainToSubScale";
			this.toolTip1.SetToolTip(this.radioMainToSubScale, resourceManager.GetString("radioMainToSubScale.ToolTip"));
			resourceManager.ApplyResources(this.radioSubToMainScale, "radioSubToMainScale");
			this.radioSubToMainScale.Checked = true;
			this.radioSubToMainScale.Name = "radioSubToMainScale";
			this.radioSubToMainScale.TabStop = true;
			this.toolTip1.SetToolTip(this.radioSubToMainScale, resourceManager.GetString("radioSubToMainScale.ToolTip"));
			resourceManager.ApplyResources(this.label46, "label46");
			this.label46.Name = "label46";
			this.sizeMode_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.sizeMode_comboBox, "comboBoxMappingType1");
			this.sizeMode_comboBox.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBoxMappingType1.Items"),
				resourceManager.GetString("comboBoxMappingType1.Items1"),
				resourceManager.GetString("comboBoxMappingType1.Items2"),
				resourceManager.GetString("comboBoxMappingType1.Items3"),
				resourceManager.GetString("comboBoxMappingType1.Items4"),
				resourceManager.GetString("comboBoxMappingType1.Items5")
			});
			this.sizeMode_comboBox.Name = "comboBoxMappingType1";
			this.toolTip1.SetToolTip(this.sizeMode_comboBox, resourceManager.GetString("comboBoxMappingType1.ToolTip"));
			this.printingTabPage.Controls.Add(this.label2);
			this.printingTabPage.Controls.Add(this.checkBoxUSB);
			this.printingTabPage.Controls.Add(this.checkBoxCAMERALINK);
			this.printingTabPage.Controls.Add(this.checkBoxGIGEVISION);
			this.printingTabPage.Controls.Add(this.checkBoxIMAQ);
			resourceManager.ApplyResources(this.printingTabPage, "tabPage1");
			this.printingTabPage.Name = "tabPage1";
			this.printingTabPage.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			resourceManager.ApplyResources(this.checkBoxUSB, "checkBoxUSB");
			this.checkBoxUSB.Name = "checkBoxUSB";
			resourceManager.ApplyResources(this.checkBoxCAMERALINK, "checkBoxCAMERALINK");
			this.checkBoxCAMERALINK.Name = "checkBoxCAMERALINK";
			resourceManager.ApplyResources(this.checkBoxGIGEVISION, "checkBoxGIGEVISION");
			this.checkBoxGIGEVISION.Name = "checkBoxGIGEVISION";
			resourceManager.ApplyResources(this.checkBoxIMAQ, "checkBoxIMAQ");
			this.checkBoxIMAQ.Name = "checkBoxIMAQ";
			resourceManager.ApplyResources(this.PlaceAlongVerticalAxisFirst_checkBox, "checkBox16");
			this.PlaceAlongVerticalAxisFirst_checkBox.Name = "checkBox16";
			this.PlaceAlongVerticalAxisFirst_checkBox.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label47, "label47");
			this.label47.Name = "label47";
			this.generalitiesTabPage.AllowDrop = true;
			this.generalitiesTabPage.Controls.Add(this.preserveVideoSizeRatio_checkBox);
			this.generalitiesTabPage.Controls.Add(this.toolStripPosition_comboBox);
			this.generalitiesTabPage.Controls.Add(this.label44);
			this.generalitiesTabPage.Controls.Add(this.label46);
			this.generalitiesTabPage.Controls.Add(this.sizeMode_comboBox);
			this.generalitiesTabPage.Controls.Add(this.PlaceAlongVerticalAxisFirst_checkBox);
			this.generalitiesTabPage.Controls.Add(this.label47);
			this.generalitiesTabPage.Controls.Add(this.helpculture_comboBox);
			this.generalitiesTabPage.Controls.Add(this.defaultImageFile_pictureBox);
			this.generalitiesTabPage.Controls.Add(this.defaultImageFile_textBox);
			this.generalitiesTabPage.Controls.Add(this.defaultImageFile_button);
			this.generalitiesTabPage.Controls.Add(this.label48);
			this.generalitiesTabPage.Controls.Add(this.label49);
			this.generalitiesTabPage.Controls.Add(this.cultures_comboBox);
			resourceManager.ApplyResources(this.generalitiesTabPage, "ScaleConversionTab");
			this.generalitiesTabPage.Name = "ScaleConversionTab";
			this.generalitiesTabPage.UseVisualStyleBackColor = true;
			this.generalitiesTabPage.DragDrop += new global::System.Windows.Forms.DragEventHandler(this.ScaleConversionTab_DragDrop);
			this.generalitiesTabPage.DragEnter += new global::System.Windows.Forms.DragEventHandler(this.ScaleConversionTab_DragEnter);
			this.generalitiesTabPage.DragOver += new global::System.Windows.Forms.DragEventHandler(this.ScaleConversionTab_DragOver);
			resourceManager.ApplyResources(this.preserveVideoSizeRatio_checkBox, "checkBox18");
			this.preserveVideoSizeRatio_checkBox.Name = "checkBox18";
			this.preserveVideoSizeRatio_checkBox.UseVisualStyleBackColor = true;
			this.helpculture_comboBox.BackColor = global::System.Drawing.SystemColors.Window;
			this.helpculture_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.helpculture_comboBox, "comboBoxMappingType");
			this.helpculture_comboBox.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBoxMappingType.Items"),
				resourceManager.GetString("comboBoxMappingType.Items1"),
				resourceManager.GetString("comboBoxMappingType.Items2"),
				resourceManager.GetString("comboBoxMappingType.Items3")
			});
			this.helpculture_comboBox.Name = "comboBoxMappingType";
			this.toolTip1.SetToolTip(this.helpculture_comboBox, resourceManager.GetString("comboBoxMappingType.ToolTip"));
			resourceManager.ApplyResources(this.defaultImageFile_pictureBox, "pbColorCodes");
			this.defaultImageFile_pictureBox.Name = "pbColorCodes";
			this.defaultImageFile_pictureBox.TabStop = false;
			this.toolTip1.SetToolTip(this.defaultImageFile_pictureBox, resourceManager.GetString("pbColorCodes.ToolTip"));
			resourceManager.ApplyResources(this.defaultImageFile_textBox, "textBox9");
			this.defaultImageFile_textBox.Name = "textBox9";
			resourceManager.ApplyResources(this.defaultImageFile_button, "button6");
			this.defaultImageFile_button.Name = "button6";
			this.toolTip1.SetToolTip(this.defaultImageFile_button, resourceManager.GetString("button6.ToolTip"));
			this.defaultImageFile_button.Click += new global::System.EventHandler(this.button6_Click);
			resourceManager.ApplyResources(this.label48, "label48");
			this.label48.Name = "label48";
			resourceManager.ApplyResources(this.label49, "label49");
			this.label49.Name = "label49";
			this.cultures_comboBox.BackColor = global::System.Drawing.SystemColors.Window;
			this.cultures_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.cultures_comboBox, "comboBox4");
			this.cultures_comboBox.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBox4.Items"),
				resourceManager.GetString("comboBox4.Items1"),
				resourceManager.GetString("comboBox4.Items2"),
				resourceManager.GetString("comboBox4.Items3"),
				resourceManager.GetString("comboBox4.Items4"),
				resourceManager.GetString("comboBox4.Items5"),
				resourceManager.GetString("comboBox4.Items6"),
				resourceManager.GetString("comboBox4.Items7")
			});
			this.cultures_comboBox.Name = "comboBox4";
			this.toolTip1.SetToolTip(this.cultures_comboBox, resourceManager.GetString("comboBox4.ToolTip"));
			this.cultures_comboBox.SelectedIndexChanged += new global::System.EventHandler(this.comboBox4_SelectedIndexChanged);
			resourceManager.ApplyResources(this.button7, "button7");
			this.button7.Name = "button7";
			this.toolTip1.SetToolTip(this.button7, resourceManager.GetString("button7.ToolTip"));
			this.button7.UseVisualStyleBackColor = true;
			this.button7.Click += new global::System.EventHandler(this.button7_Click);
			resourceManager.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.toolTip1.SetToolTip(this.btnCancel, resourceManager.GetString("btnCancel.ToolTip"));
			this.btnCancel.Click += new global::System.EventHandler(this.btnCancel_Click);
			resourceManager.ApplyResources(this.tabControlMain, "tabControlMain");
			this.tabControlMain.Controls.Add(this.generalitiesTabPage);
			this.tabControlMain.Controls.Add(this.printingTabPage);
			this.tabControlMain.Controls.Add(this.CameraPage);
			this.tabControlMain.Controls.Add(this.playTabPage);
			this.tabControlMain.Controls.Add(this.timeEventsTabPage);
			this.tabControlMain.Controls.Add(this.measuresTabPage);
			this.tabControlMain.Controls.Add(this.pressuresTabPage);
			this.tabControlMain.Controls.Add(this.VideoRecordingTab);
			this.tabControlMain.Controls.Add(this.kinematicsTabPage);
			this.tabControlMain.Controls.Add(this.graphsTabPage);
			this.tabControlMain.Controls.Add(this.exportTabPage);
			this.tabControlMain.ImageList = this.imageList2;
			this.tabControlMain.Multiline = true;
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.CameraPage.Controls.Add(this.tabControlCamera);
			resourceManager.ApplyResources(this.CameraPage, "CameraPage");
			this.CameraPage.Name = "CameraPage";
			this.CameraPage.UseVisualStyleBackColor = true;
			this.tabControlCamera.Controls.Add(this.tabPage3);
			this.tabControlCamera.Controls.Add(this.tabPageGigEVision);
			this.tabControlCamera.Controls.Add(this.stereoGigETabPage);
			resourceManager.ApplyResources(this.tabControlCamera, "tabControlCamera");
			this.tabControlCamera.ImageList = this.imageList1;
			this.tabControlCamera.Name = "tabControlCamera";
			this.tabControlCamera.SelectedIndex = 0;
			this.tabPage3.Controls.Add(this.button9);
			this.tabPage3.Controls.Add(this.checkBox19);
			this.tabPage3.Controls.Add(this.label50);
			this.tabPage3.Controls.Add(this.numericUpDown1);
			this.tabPage3.Controls.Add(this.label51);
			this.tabPage3.Controls.Add(this.floatTextBox1);
			this.tabPage3.Controls.Add(this.label52);
			resourceManager.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.button9, "button9");
			this.button9.Name = "button9";
			this.toolTip1.SetToolTip(this.button9, resourceManager.GetString("button9.ToolTip"));
			this.button9.UseVisualStyleBackColor = true;
			this.button9.Click += new global::System.EventHandler(this.button9_Click);
			resourceManager.ApplyResources(this.checkBox19, "checkBox19");
			this.checkBox19.Name = "checkBox19";
			this.checkBox19.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label50, "label50");
			this.label50.Name = "label50";
			resourceManager.ApplyResources(this.numericUpDown1, "numericUpDown1");
			this.numericUpDown1.Maximum = new decimal(new int[]
			{
				4,
				0,
				0,
				0
			});
			this.numericUpDown1.Name = "numericUpDown1";
			this.toolTip1.SetToolTip(this.numericUpDown1, resourceManager.GetString("numericUpDown1.ToolTip"));
			this.numericUpDown1.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.label51, "label51");
			this.label51.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
			this.label51.Name = "label51";
			resourceManager.ApplyResources(this.floatTextBox1, "floatTextBox1");
			((global::System.Windows.Forms.Control)this.floatTextBox1).Name = "floatTextBox1";
			this.toolTip1.SetToolTip(this.floatTextBox1, resourceManager.GetString("floatTextBox1.ToolTip"));
			this.floatTextBox1.Value = 1.0;
			((global::System.Windows.Forms.Control)this.floatTextBox1).Validating += new global::System.ComponentModel.CancelEventHandler(this.floatTextBox1_Validating);
			resourceManager.ApplyResources(this.label52, "label52");
			this.label52.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
			this.label52.Name = "label52";
			this.tabPageGigEVision.Controls.Add(this.label53);
			this.tabPageGigEVision.Controls.Add(this.comboBox5);
			this.tabPageGigEVision.Controls.Add(this.button10);
			this.tabPageGigEVision.Controls.Add(this.comboBox6);
			this.tabPageGigEVision.Controls.Add(this.checkBox20);
			this.tabPageGigEVision.Controls.Add(this.imageFormat_comboBox);
			this.tabPageGigEVision.Controls.Add(this.label54);
			this.tabPageGigEVision.Controls.Add(this.checkBox21);
			this.tabPageGigEVision.Controls.Add(this.tbAcquisitionFrameRate);
			this.tabPageGigEVision.Controls.Add(this.label55);
			this.tabPageGigEVision.Controls.Add(this.checkBoxFixAcquisitionBufferCount);
			this.tabPageGigEVision.Controls.Add(this.label56);
			this.tabPageGigEVision.Controls.Add(this.gigEXoffset_numericUpDown);
			this.tabPageGigEVision.Controls.Add(this.gigEYoffset_numericUpDown);
			this.tabPageGigEVision.Controls.Add(this.checkBoxSetGigEOffsetAndHeightAndWidth);
			this.tabPageGigEVision.Controls.Add(this.label57);
			this.tabPageGigEVision.Controls.Add(this.frameRateNumericUpDown);
			this.tabPageGigEVision.Controls.Add(this.label58);
			this.tabPageGigEVision.Controls.Add(this.checkBox23);
			this.tabPageGigEVision.Controls.Add(this.comboBox8);
			resourceManager.ApplyResources(this.tabPageGigEVision, "tabPageGigEVision");
			this.tabPageGigEVision.Name = "tabPageGigEVision";
			this.tabPageGigEVision.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label53, "label53");
			this.label53.Name = "label53";
			resourceManager.ApplyResources(this.comboBox5, "comboBox5");
			this.comboBox5.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox5.FormattingEnabled = true;
			this.comboBox5.Name = "comboBox5";
			resourceManager.ApplyResources(this.button10, "button10");
			this.button10.Name = "button10";
			this.toolTip1.SetToolTip(this.button10, resourceManager.GetString("button10.ToolTip"));
			this.button10.UseVisualStyleBackColor = true;
			this.button10.Click += new global::System.EventHandler(this.button10_Click);
			this.comboBox6.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.comboBox6, "comboBox6");
			this.comboBox6.FormattingEnabled = true;
			this.comboBox6.Name = "comboBox6";
			resourceManager.ApplyResources(this.checkBox20, "checkBox20");
			this.checkBox20.Name = "checkBox20";
			this.checkBox20.UseVisualStyleBackColor = true;
			this.checkBox20.CheckedChanged += new global::System.EventHandler(this.checkBox20_CheckedChanged);
			this.imageFormat_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imageFormat_comboBox.FormattingEnabled = true;
			resourceManager.ApplyResources(this.imageFormat_comboBox, "comboBox7");
			this.imageFormat_comboBox.Name = "comboBox7";
			this.toolTip1.SetToolTip(this.imageFormat_comboBox, resourceManager.GetString("comboBox7.ToolTip"));
			resourceManager.ApplyResources(this.label54, "label54");
			this.label54.Name = "label54";
			resourceManager.ApplyResources(this.checkBox21, "checkBox21");
			this.checkBox21.Name = "checkBox21";
			this.checkBox21.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.tbAcquisitionFrameRate, "tbAcquisitionFrameRate");
			((global::System.Windows.Forms.Control)this.tbAcquisitionFrameRate).Name = "tbAcquisitionFrameRate";
			this.toolTip1.SetToolTip(this.tbAcquisitionFrameRate, resourceManager.GetString("tbAcquisitionFrameRate.ToolTip"));
			this.tbAcquisitionFrameRate.Value = 40;
			((global::System.Windows.Forms.Control)this.tbAcquisitionFrameRate).Validating += new global::System.ComponentModel.CancelEventHandler(this.tbAcquisitionFrameRate_Validating);
			resourceManager.ApplyResources(this.label55, "label55");
			this.label55.Name = "label55";
			resourceManager.ApplyResources(this.checkBoxFixAcquisitionBufferCount, "checkBoxFixAcquisitionBufferCount");
			this.checkBoxFixAcquisitionBufferCount.Name = "checkBoxFixAcquisitionBufferCount";
			this.checkBoxFixAcquisitionBufferCount.UseVisualStyleBackColor = true;
			this.checkBoxFixAcquisitionBufferCount.CheckedChanged += new global::System.EventHandler(this.checkBoxFixAcquisitionBufferCount_CheckedChanged);
			resourceManager.ApplyResources(this.label56, "label56");
			this.label56.Name = "label56";
			this.gigEXoffset_numericUpDown.Increment = new decimal(new int[]
			{
				16,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.gigEXoffset_numericUpDown, "gigEXoffset_numericUpDown");
			this.gigEXoffset_numericUpDown.Maximum = new decimal(new int[]
			{
				4096,
				0,
				0,
				0
			});
			this.gigEXoffset_numericUpDown.Minimum = new decimal(new int[]
			{
				16,
				0,
				0,
				0
			});
			this.gigEXoffset_numericUpDown.Name = "gigEXoffset_numericUpDown";
			this.toolTip1.SetToolTip(this.gigEXoffset_numericUpDown, resourceManager.GetString("gigEXoffset_numericUpDown.ToolTip"));
			this.gigEXoffset_numericUpDown.Value = new decimal(new int[]
			{
				640,
				0,
				0,
				0
			});
			this.gigEYoffset_numericUpDown.Increment = new decimal(new int[]
			{
				16,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.gigEYoffset_numericUpDown, "gigEYoffset_numericUpDown");
			this.gigEYoffset_numericUpDown.Maximum = new decimal(new int[]
			{
				4096,
				0,
				0,
				0
			});
			this.gigEYoffset_numericUpDown.Minimum = new decimal(new int[]
			{
				16,
				0,
				0,
				0
			});
			this.gigEYoffset_numericUpDown.Name = "gigEYoffset_numericUpDown";
			this.toolTip1.SetToolTip(this.gigEYoffset_numericUpDown, resourceManager.GetString("gigEYoffset_numericUpDown.ToolTip"));
			this.gigEYoffset_numericUpDown.Value = new decimal(new int[]
			{
				640,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.checkBoxSetGigEOffsetAndHeightAndWidth, "checkBoxSetGigEOffsetAndHeightAndWidth");
			this.checkBoxSetGigEOffsetAndHeightAndWidth.Checked = true;
			this.checkBoxSetGigEOffsetAndHeightAndWidth.CheckState = global::System.Windows.Forms.CheckState.Checked;
			this.checkBoxSetGigEOffsetAndHeightAndWidth.Name = "checkBoxSetGigEOffsetAndHeightAndWidth";
			this.toolTip1.SetToolTip(this.checkBoxSetGigEOffsetAndHeightAndWidth, resourceManager.GetString("checkBoxSetGigEOffsetAndHeightAndWidth.ToolTip"));
			this.checkBoxSetGigEOffsetAndHeightAndWidth.UseVisualStyleBackColor = true;
			this.checkBoxSetGigEOffsetAndHeightAndWidth.CheckedChanged += new global::System.EventHandler(this.checkBoxSetGigEOffsetAndHeightAndWidth_CheckedChanged);
			resourceManager.ApplyResources(this.label57, "label57");
			this.label57.Name = "label57";
			resourceManager.ApplyResources(this.frameRateNumericUpDown, "frameRateNumericUpDown");
			this.frameRateNumericUpDown.Maximum = new decimal(new int[]
			{
				2000,
				0,
				0,
				0
			});
			this.frameRateNumericUpDown.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.frameRateNumericUpDown.Name = "frameRateNumericUpDown";
			this.frameRateNumericUpDown.Value = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.label58, "label58");
			this.label58.Name = "label58";
			resourceManager.ApplyResources(this.checkBox23, "checkBox23");
			this.checkBox23.Name = "checkBox23";
			this.toolTip1.SetToolTip(this.checkBox23, resourceManager.GetString("checkBox23.ToolTip"));
			this.comboBox8.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.comboBox8, "comboBox8");
			this.comboBox8.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBox8.Items"),
				resourceManager.GetString("comboBox8.Items1"),
				resourceManager.GetString("comboBox8.Items2"),
				resourceManager.GetString("comboBox8.Items3")
			});
			this.comboBox8.Name = "comboBox8";
			this.toolTip1.SetToolTip(this.comboBox8, resourceManager.GetString("comboBox8.ToolTip"));
			this.stereoGigETabPage.Controls.Add(this.label59);
			this.stereoGigETabPage.Controls.Add(this.comboBox9);
			this.stereoGigETabPage.Controls.Add(this.button11);
			this.stereoGigETabPage.Controls.Add(this.button12);
			this.stereoGigETabPage.Controls.Add(this.comboBox10);
			this.stereoGigETabPage.Controls.Add(this.checkBox24);
			this.stereoGigETabPage.Controls.Add(this.imageCompression_comboBox);
			this.stereoGigETabPage.Controls.Add(this.label60);
			this.stereoGigETabPage.Controls.Add(this.checkBox25);
			this.stereoGigETabPage.Controls.Add(this.checkBox26);
			this.stereoGigETabPage.Controls.Add(this.integerTextBox1);
			this.stereoGigETabPage.Controls.Add(this.label61);
			this.stereoGigETabPage.Controls.Add(this.button13);
			this.stereoGigETabPage.Controls.Add(this.label62);
			this.stereoGigETabPage.Controls.Add(this.numericUpDown2);
			this.stereoGigETabPage.Controls.Add(this.numericUpDown3);
			this.stereoGigETabPage.Controls.Add(this.checkBox27);
			this.stereoGigETabPage.Controls.Add(this.comboBox12);
			this.stereoGigETabPage.Controls.Add(this.checkBox28);
			this.stereoGigETabPage.Controls.Add(this.label63);
			this.stereoGigETabPage.Controls.Add(this.checkBox29);
			this.stereoGigETabPage.Controls.Add(this.comboBox13);
			this.stereoGigETabPage.Controls.Add(this.label64);
			this.stereoGigETabPage.Controls.Add(this.gigEfrequencyNumericUpDown);
			this.stereoGigETabPage.Controls.Add(this.label65);
			this.stereoGigETabPage.Controls.Add(this.checkBox30);
			resourceManager.ApplyResources(this.stereoGigETabPage, "tabPage4");
			this.stereoGigETabPage.Name = "tabPage4";
			this.stereoGigETabPage.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label59, "label59");
			this.label59.Name = "label59";
			this.comboBox9.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox9.FormattingEnabled = true;
			this.comboBox9.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBox9.Items"),
				resourceManager.GetString("comboBox9.Items1"),
				resourceManager.GetString("comboBox9.Items2")
			});
			resourceManager.ApplyResources(this.comboBox9, "comboBox9");
			this.comboBox9.Name = "comboBox9";
			this.comboBox9.SelectedIndexChanged += new global::System.EventHandler(this.comboBox9_SelectedIndexChanged);
			resourceManager.ApplyResources(this.button11, "button11");
			this.button11.Name = "button11";
			this.toolTip1.SetToolTip(this.button11, resourceManager.GetString("button11.ToolTip"));
			this.button11.UseVisualStyleBackColor = true;
			this.button11.Click += new global::System.EventHandler(this.button11_Click);
			resourceManager.ApplyResources(this.button12, "button12");
			this.button12.Name = "button12";
			this.toolTip1.SetToolTip(this.button12, resourceManager.GetString("button12.ToolTip"));
			this.button12.UseVisualStyleBackColor = true;
			this.button12.Click += new global::System.EventHandler(this.button12_Click);
			resourceManager.ApplyResources(this.comboBox10, "comboBox10");
			this.comboBox10.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox10.FormattingEnabled = true;
			this.comboBox10.Name = "comboBox10";
			resourceManager.ApplyResources(this.checkBox24, "checkBox24");
			this.checkBox24.Name = "checkBox24";
			this.checkBox24.UseVisualStyleBackColor = true;
			this.checkBox24.CheckedChanged += new global::System.EventHandler(this.checkBox24_CheckedChanged);
			this.imageCompression_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imageCompression_comboBox.FormattingEnabled = true;
			resourceManager.ApplyResources(this.imageCompression_comboBox, "comboBox11");
			this.imageCompression_comboBox.Name = "comboBox11";
			this.toolTip1.SetToolTip(this.imageCompression_comboBox, resourceManager.GetString("comboBox11.ToolTip"));
			resourceManager.ApplyResources(this.label60, "label60");
			this.label60.Name = "label60";
			resourceManager.ApplyResources(this.checkBox25, "checkBox25");
			this.checkBox25.Name = "checkBox25";
			this.checkBox25.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.checkBox26, "checkBox26");
			this.checkBox26.Name = "checkBox26";
			this.checkBox26.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.integerTextBox1, "integerTextBox1");
			((global::System.Windows.Forms.Control)this.integerTextBox1).Name = "integerTextBox1";
			this.integerTextBox1.Value = 50;
			((global::System.Windows.Forms.Control)this.integerTextBox1).Validating += new global::System.ComponentModel.CancelEventHandler(this.integerTextBox1_Validating);
			resourceManager.ApplyResources(this.label61, "label61");
			this.label61.Name = "label61";
			resourceManager.ApplyResources(this.button13, "button13");
			this.button13.Name = "button13";
			this.button13.UseVisualStyleBackColor = true;
			this.button13.Click += new global::System.EventHandler(this.button13_Click);
			resourceManager.ApplyResources(this.label62, "label62");
			this.label62.Name = "label62";
			resourceManager.ApplyResources(this.numericUpDown2, "numericUpDown2");
			this.numericUpDown2.Increment = new decimal(new int[]
			{
				16,
				0,
				0,
				0
			});
			this.numericUpDown2.Maximum = new decimal(new int[]
			{
				4096,
				0,
				0,
				0
			});
			this.numericUpDown2.Minimum = new decimal(new int[]
			{
				16,
				0,
				0,
				0
			});
			this.numericUpDown2.Name = "numericUpDown2";
			this.toolTip1.SetToolTip(this.numericUpDown2, resourceManager.GetString("numericUpDown2.ToolTip"));
			this.numericUpDown2.Value = new decimal(new int[]
			{
				640,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.numericUpDown3, "numericUpDown3");
			this.numericUpDown3.Increment = new decimal(new int[]
			{
				16,
				0,
				0,
				0
			});
			this.numericUpDown3.Maximum = new decimal(new int[]
			{
				4096,
				0,
				0,
				0
			});
			this.numericUpDown3.Minimum = new decimal(new int[]
			{
				16,
				0,
				0,
				0
			});
			this.numericUpDown3.Name = "numericUpDown3";
			this.toolTip1.SetToolTip(this.numericUpDown3, resourceManager.GetString("numericUpDown3.ToolTip"));
			this.numericUpDown3.Value = new decimal(new int[]
			{
				640,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.checkBox27, "checkBox27");
			this.checkBox27.Checked = true;
			this.checkBox27.CheckState = global::System.Windows.Forms.CheckState.Checked;
			this.checkBox27.Name = "checkBox27";
			this.toolTip1.SetToolTip(this.checkBox27, resourceManager.GetString("checkBox27.ToolTip"));
			this.checkBox27.UseVisualStyleBackColor = true;
			this.checkBox27.CheckedChanged += new global::System.EventHandler(this.checkBox27_CheckedChanged);
			this.comboBox12.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox12.FormattingEnabled = true;
			this.comboBox12.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBox12.Items"),
				resourceManager.GetString("comboBox12.Items1"),
				resourceManager.GetString("comboBox12.Items2")
			});
			resourceManager.ApplyResources(this.comboBox12, "comboBox12");
			this.comboBox12.Name = "comboBox12";
			resourceManager.ApplyResources(this.checkBox28, "checkBox28");
			this.checkBox28.Name = "checkBox28";
			this.checkBox28.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.label63, "label63");
			this.label63.Name = "label63";
			resourceManager.ApplyResources(this.checkBox29, "checkBox29");
			this.checkBox29.Name = "checkBox29";
			this.checkBox29.UseVisualStyleBackColor = true;
			this.comboBox13.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox13.FormattingEnabled = true;
			this.comboBox13.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBox13.Items"),
				resourceManager.GetString("comboBox13.Items1"),
				resourceManager.GetString("comboBox13.Items2"),
				resourceManager.GetString("comboBox13.Items3"),
				resourceManager.GetString("comboBox13.Items4"),
				resourceManager.GetString("comboBox13.Items5"),
				resourceManager.GetString("comboBox13.Items6"),
				resourceManager.GetString("comboBox13.Items7"),
				resourceManager.GetString("comboBox13.Items8")
			});
			resourceManager.ApplyResources(this.comboBox13, "comboBox13");
			this.comboBox13.Name = "comboBox13";
			resourceManager.ApplyResources(this.label64, "label64");
			this.label64.Name = "label64";
			resourceManager.ApplyResources(this.gigEfrequencyNumericUpDown, "gigEfrequencyNumericUpDown");
			this.gigEfrequencyNumericUpDown.Maximum = new decimal(new int[]
			{
				2000,
				0,
				0,
				0
			});
			this.gigEfrequencyNumericUpDown.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.gigEfrequencyNumericUpDown.Name = "gigEfrequencyNumericUpDown";
			this.gigEfrequencyNumericUpDown.Value = new decimal(new int[]
			{
				100,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.label65, "label65");
			this.label65.Name = "label65";
			resourceManager.ApplyResources(this.checkBox30, "checkBox30");
			this.checkBox30.Checked = true;
			this.checkBox30.CheckState = global::System.Windows.Forms.CheckState.Checked;
			this.checkBox30.Name = "checkBox30";
			this.checkBox30.UseVisualStyleBackColor = true;
			this.checkBox30.CheckedChanged += new global::System.EventHandler(this.checkBox30_CheckedChanged);
			this.imageList1.ImageStream = (global::System.Windows.Forms.ImageListStreamer)resourceManager.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = global::System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.timeEventsTabPage.Controls.Add(this.floatTextBox2);
			this.timeEventsTabPage.Controls.Add(this.floatTextBox3);
			this.timeEventsTabPage.Controls.Add(this.floatTextBox4);
			this.timeEventsTabPage.Controls.Add(this.label38);
			this.timeEventsTabPage.Controls.Add(this.label39);
			this.timeEventsTabPage.Controls.Add(this.label66);
			resourceManager.ApplyResources(this.timeEventsTabPage, "FileFormatsTab");
			this.timeEventsTabPage.Name = "FileFormatsTab";
			this.timeEventsTabPage.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.floatTextBox2, "floatTextBox2");
			((global::System.Windows.Forms.Control)this.floatTextBox2).Name = "floatTextBox2";
			this.toolTip1.SetToolTip(this.floatTextBox2, resourceManager.GetString("floatTextBox2.ToolTip"));
			this.floatTextBox2.Value = 2.0;
			resourceManager.ApplyResources(this.floatTextBox3, "floatTextBox3");
			((global::System.Windows.Forms.Control)this.floatTextBox3).Name = "floatTextBox3";
			this.toolTip1.SetToolTip(this.floatTextBox3, resourceManager.GetString("floatTextBox3.ToolTip"));
			this.floatTextBox3.Value = 5.0;
			resourceManager.ApplyResources(this.floatTextBox4, "floatTextBox4");
			((global::System.Windows.Forms.Control)this.floatTextBox4).Name = "floatTextBox4";
			this.toolTip1.SetToolTip(this.floatTextBox4, resourceManager.GetString("floatTextBox4.ToolTip"));
			this.floatTextBox4.Value = 2.0;
			resourceManager.ApplyResources(this.label38, "label38");
			this.label38.Name = "label38";
			resourceManager.ApplyResources(this.label39, "label39");
			this.label39.Name = "label39";
			resourceManager.ApplyResources(this.label66, "label66");
			this.label66.Name = "label66";
			this.VideoRecordingTab.Controls.Add(this.checkBox31);
			this.VideoRecordingTab.Controls.Add(this.button7);
			this.VideoRecordingTab.Controls.Add(this.label67);
			this.VideoRecordingTab.Controls.Add(this.m_UsualVideoScreenSizes_ComboBox);
			this.VideoRecordingTab.Controls.Add(this.m_VideoSizeModes_ComboBox);
			this.VideoRecordingTab.Controls.Add(this.label68);
			this.VideoRecordingTab.Controls.Add(this.label69);
			this.VideoRecordingTab.Controls.Add(button8);
			this.VideoRecordingTab.Controls.Add(this.textBox11);
			this.VideoRecordingTab.Controls.Add(this.label70);
			this.VideoRecordingTab.Controls.Add(this.floatTextBox5);
			this.VideoRecordingTab.Controls.Add(this.button14);
			this.VideoRecordingTab.Controls.Add(this.textBox12);
			this.VideoRecordingTab.Controls.Add(this.checkBox32);
			this.VideoRecordingTab.Controls.Add(this.label71);
			this.VideoRecordingTab.Controls.Add(this.comboBox16);
			this.VideoRecordingTab.Controls.Add(this.label72);
			this.VideoRecordingTab.Controls.Add(this.label73);
			this.VideoRecordingTab.Controls.Add(this.comboBox17);
			resourceManager.ApplyResources(this.VideoRecordingTab, "VideoRecordingTab");
			this.VideoRecordingTab.Name = "VideoRecordingTab";
			this.VideoRecordingTab.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.checkBox31, "checkBox31");
			this.checkBox31.Name = "checkBox31";
			this.checkBox31.UseVisualStyleBackColor = true;
			this.checkBox31.CheckedChanged += new global::System.EventHandler(this.checkBox31_CheckedChanged);
			resourceManager.ApplyResources(this.label67, "label67");
			this.label67.Name = "label67";
			resourceManager.ApplyResources(this.m_UsualVideoScreenSizes_ComboBox, "comboBox14");
			this.m_UsualVideoScreenSizes_ComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_UsualVideoScreenSizes_ComboBox.FormattingEnabled = true;
			this.m_UsualVideoScreenSizes_ComboBox.Name = "comboBox14";
			this.toolTip1.SetToolTip(this.m_UsualVideoScreenSizes_ComboBox, resourceManager.GetString("comboBox14.ToolTip"));
			resourceManager.ApplyResources(this.m_VideoSizeModes_ComboBox, "comboBox15");
			this.m_VideoSizeModes_ComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_VideoSizeModes_ComboBox.FormattingEnabled = true;
			this.m_VideoSizeModes_ComboBox.Name = "comboBox15";
			this.toolTip1.SetToolTip(this.m_VideoSizeModes_ComboBox, resourceManager.GetString("comboBox15.ToolTip"));
			resourceManager.ApplyResources(this.label68, "label68");
			this.label68.Name = "label68";
			resourceManager.ApplyResources(this.label69, "label69");
			this.label69.Name = "label69";
			resourceManager.ApplyResources(this.textBox11, "textBox11");
			this.textBox11.Name = "textBox11";
			resourceManager.ApplyResources(this.label70, "label70");
			this.label70.Name = "label70";
			resourceManager.ApplyResources(this.floatTextBox5, "floatTextBox5");
			((global::System.Windows.Forms.Control)this.floatTextBox5).Name = "floatTextBox5";
			this.floatTextBox5.Value = 1.0;
			((global::System.Windows.Forms.Control)this.floatTextBox5).Validating += new global::System.ComponentModel.CancelEventHandler(this.floatTextBox5_Validating);
			resourceManager.ApplyResources(this.button14, "button14");
			this.button14.Name = "button14";
			this.toolTip1.SetToolTip(this.button14, resourceManager.GetString("button14.ToolTip"));
			this.button14.UseVisualStyleBackColor = true;
			this.button14.Click += new global::System.EventHandler(this.button14_Click);
			resourceManager.ApplyResources(this.textBox12, "textBox12");
			this.textBox12.Name = "textBox12";
			this.textBox12.ReadOnly = true;
			resourceManager.ApplyResources(this.checkBox32, "checkBox32");
			this.checkBox32.Name = "checkBox32";
			this.checkBox32.UseVisualStyleBackColor = true;
			this.checkBox32.CheckedChanged += new global::System.EventHandler(this.checkBox32_CheckedChanged);
			resourceManager.ApplyResources(this.label71, "label71");
			this.label71.Name = "label71";
			this.comboBox16.AutoCompleteCustomSource.AddRange(new string[]
			{
				resourceManager.GetString("comboBox16.AutoCompleteCustomSource"),
				resourceManager.GetString("comboBox16.AutoCompleteCustomSource1"),
				resourceManager.GetString("comboBox16.AutoCompleteCustomSource2"),
				resourceManager.GetString("comboBox16.AutoCompleteCustomSource3"),
				resourceManager.GetString("comboBox16.AutoCompleteCustomSource4")
			});
			this.comboBox16.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox16.FormattingEnabled = true;
			resourceManager.ApplyResources(this.comboBox16, "comboBox16");
			this.comboBox16.Name = "comboBox16";
			resourceManager.ApplyResources(this.label72, "label72");
			this.label72.Name = "label72";
			resourceManager.ApplyResources(this.label73, "label73");
			this.label73.Name = "label73";
			this.comboBox17.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.comboBox17, "comboBox17");
			this.comboBox17.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBox17.Items"),
				resourceManager.GetString("comboBox17.Items1"),
				resourceManager.GetString("comboBox17.Items2"),
				resourceManager.GetString("comboBox17.Items3"),
				resourceManager.GetString("comboBox17.Items4")
			});
			this.comboBox17.Name = "comboBox17";
			this.toolTip1.SetToolTip(this.comboBox17, resourceManager.GetString("comboBox17.ToolTip"));
			this.kinematicsTabPage.Controls.Add(this.numericUpDown4);
			this.kinematicsTabPage.Controls.Add(this.label74);
			this.kinematicsTabPage.Controls.Add(this.label75);
			this.kinematicsTabPage.Controls.Add(this.floatTextBox6);
			this.kinematicsTabPage.Controls.Add(this.label76);
			this.kinematicsTabPage.Controls.Add(this.colorSelector1);
			this.kinematicsTabPage.Controls.Add(this.label77);
			this.kinematicsTabPage.Controls.Add(this.colorSelector2);
			this.kinematicsTabPage.Controls.Add(this.label78);
			this.kinematicsTabPage.Controls.Add(this.comboBox18);
			this.kinematicsTabPage.Controls.Add(this.label79);
			resourceManager.ApplyResources(this.kinematicsTabPage, "tabPage5");
			this.kinematicsTabPage.Name = "tabPage5";
			this.kinematicsTabPage.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.numericUpDown4, "numericUpDown4");
			this.numericUpDown4.Maximum = new decimal(new int[]
			{
				600,
				0,
				0,
				0
			});
			this.numericUpDown4.Minimum = new decimal(new int[]
			{
				6,
				0,
				0,
				0
			});
			this.numericUpDown4.Name = "numericUpDown4";
			this.numericUpDown4.Value = new decimal(new int[]
			{
				14,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.label74, "label74");
			this.label74.Name = "label74";
			resourceManager.ApplyResources(this.label75, "label75");
			this.label75.Name = "label75";
			resourceManager.ApplyResources(this.floatTextBox6, "floatTextBox6");
			((global::System.Windows.Forms.Control)this.floatTextBox6).Name = "floatTextBox6";
			this.toolTip1.SetToolTip(this.floatTextBox6, resourceManager.GetString("floatTextBox6.ToolTip"));
			this.floatTextBox6.Value = 1.0;
			resourceManager.ApplyResources(this.label76, "label76");
			this.label76.Name = "label76";
			this.colorSelector1.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.colorSelector1).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.colorSelector1).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.colorSelector1, "colorSelector1");
			this.colorSelector1.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.colorSelector1).Name = "colorSelector1";
			this.toolTip1.SetToolTip(this.colorSelector1, resourceManager.GetString("colorSelector1.ToolTip"));
			this.colorSelector1.TransparentButton = true;
			resourceManager.ApplyResources(this.label77, "label77");
			this.label77.Name = "label77";
			this.colorSelector2.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.colorSelector2).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.colorSelector2).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.colorSelector2, "colorSelector2");
			this.colorSelector2.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.colorSelector2).Name = "colorSelector2";
			this.toolTip1.SetToolTip(this.colorSelector2, resourceManager.GetString("colorSelector2.ToolTip"));
			this.colorSelector2.TransparentButton = true;
			resourceManager.ApplyResources(this.label78, "label78");
			this.label78.Name = "label78";
			this.comboBox18.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox18.FormattingEnabled = true;
			resourceManager.ApplyResources(this.comboBox18, "comboBox18");
			this.comboBox18.Name = "comboBox18";
			resourceManager.ApplyResources(this.label79, "label79");
			this.label79.Name = "label79";
			this.graphsTabPage.Controls.Add(this.checkBox33);
			this.graphsTabPage.Controls.Add(this.numericUpDown5);
			this.graphsTabPage.Controls.Add(this.label80);
			this.graphsTabPage.Controls.Add(this.stereoTimeFormat_comboBox);
			this.graphsTabPage.Controls.Add(this.label81);
			this.graphsTabPage.Controls.Add(this.colorSelector3);
			this.graphsTabPage.Controls.Add(this.label82);
			this.graphsTabPage.Controls.Add(this.label83);
			this.graphsTabPage.Controls.Add(this.numericUpDown6);
			this.graphsTabPage.Controls.Add(this.label84);
			this.graphsTabPage.Controls.Add(this.numericUpDown7);
			this.graphsTabPage.Controls.Add(this.label85);
			resourceManager.ApplyResources(this.graphsTabPage, "tabPage6");
			this.graphsTabPage.Name = "tabPage6";
			this.graphsTabPage.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.checkBox33, "checkBox33");
			this.checkBox33.Name = "checkBox33";
			this.checkBox33.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.numericUpDown5, "numericUpDown5");
			this.numericUpDown5.Maximum = new decimal(new int[]
			{
				5,
				0,
				0,
				0
			});
			this.numericUpDown5.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numericUpDown5.Name = "numericUpDown5";
			this.toolTip1.SetToolTip(this.numericUpDown5, resourceManager.GetString("numericUpDown5.ToolTip"));
			this.numericUpDown5.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.label80, "label80");
			this.label80.Name = "label80";
			this.stereoTimeFormat_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.stereoTimeFormat_comboBox.FormattingEnabled = true;
			resourceManager.ApplyResources(this.stereoTimeFormat_comboBox, "comboBox19");
			this.stereoTimeFormat_comboBox.Name = "comboBox19";
			this.toolTip1.SetToolTip(this.stereoTimeFormat_comboBox, resourceManager.GetString("comboBox19.ToolTip"));
			resourceManager.ApplyResources(this.label81, "label81");
			this.label81.Name = "label81";
			this.colorSelector3.Color = global::System.Drawing.Color.Transparent;
			((global::System.Windows.Forms.ComboBox)this.colorSelector3).DrawMode = global::System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((global::System.Windows.Forms.ComboBox)this.colorSelector3).DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.colorSelector3, "colorSelector3");
			this.colorSelector3.MoreColorsButton = true;
			((global::System.Windows.Forms.Control)this.colorSelector3).Name = "colorSelector3";
			this.toolTip1.SetToolTip(this.colorSelector3, resourceManager.GetString("colorSelector3.ToolTip"));
			this.colorSelector3.TransparentButton = true;
			resourceManager.ApplyResources(this.label82, "label82");
			this.label82.Name = "label82";
			resourceManager.ApplyResources(this.label83, "label83");
			this.label83.Name = "label83";
			resourceManager.ApplyResources(this.numericUpDown6, "numericUpDown6");
			this.numericUpDown6.Maximum = new decimal(new int[]
			{
				50,
				0,
				0,
				0
			});
			this.numericUpDown6.Name = "numericUpDown6";
			this.toolTip1.SetToolTip(this.numericUpDown6, resourceManager.GetString("numericUpDown6.ToolTip"));
			resourceManager.ApplyResources(this.label84, "label84");
			this.label84.Name = "label84";
			resourceManager.ApplyResources(this.numericUpDown7, "numericUpDown7");
			this.numericUpDown7.Maximum = new decimal(new int[]
			{
				8,
				0,
				0,
				0
			});
			this.numericUpDown7.Name = "numericUpDown7";
			this.toolTip1.SetToolTip(this.numericUpDown7, resourceManager.GetString("numericUpDown7.ToolTip"));
			resourceManager.ApplyResources(this.label85, "label85");
			this.label85.Name = "label85";
			this.exportTabPage.Controls.Add(this.checkBox34);
			this.exportTabPage.Controls.Add(this.exportTextEncoding_comboBox);
			this.exportTabPage.Controls.Add(this.label86);
			this.exportTabPage.Controls.Add(this.checkBox35);
			this.exportTabPage.Controls.Add(this.textBox13);
			this.exportTabPage.Controls.Add(this.button15);
			this.exportTabPage.Controls.Add(this.label87);
			this.exportTabPage.Controls.Add(this.numericUpDown8);
			this.exportTabPage.Controls.Add(this.radioButton1);
			this.exportTabPage.Controls.Add(this.radioButton2);
			this.exportTabPage.Controls.Add(this.checkBox36);
			this.exportTabPage.Controls.Add(this.textBox14);
			this.exportTabPage.Controls.Add(this.checkBox37);
			this.exportTabPage.Controls.Add(this.checkBox38);
			this.exportTabPage.Controls.Add(this.checkBox39);
			this.exportTabPage.Controls.Add(this.checkBox40);
			this.exportTabPage.Controls.Add(this.label88);
			this.exportTabPage.Controls.Add(this.label89);
			resourceManager.ApplyResources(this.exportTabPage, "tabPage7");
			this.exportTabPage.Name = "tabPage7";
			this.exportTabPage.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.checkBox34, "checkBox34");
			this.checkBox34.Name = "checkBox34";
			this.toolTip1.SetToolTip(this.checkBox34, resourceManager.GetString("checkBox34.ToolTip"));
			this.checkBox34.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.exportTextEncoding_comboBox, "comboBox20");
			this.exportTextEncoding_comboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.exportTextEncoding_comboBox.FormattingEnabled = true;
			this.exportTextEncoding_comboBox.Name = "comboBox20";
			this.toolTip1.SetToolTip(this.exportTextEncoding_comboBox, resourceManager.GetString("comboBox20.ToolTip"));
			resourceManager.ApplyResources(this.label86, "label86");
			this.label86.Name = "label86";
			resourceManager.ApplyResources(this.checkBox35, "checkBox35");
			this.checkBox35.Name = "checkBox35";
			this.checkBox35.UseVisualStyleBackColor = true;
			resourceManager.ApplyResources(this.textBox13, "textBox13");
			this.textBox13.Name = "textBox13";
			this.textBox13.TextChanged += new global::System.EventHandler(this.textBox13_TextChanged);
			resourceManager.ApplyResources(this.button15, "button15");
			this.button15.Name = "button15";
			this.toolTip1.SetToolTip(this.button15, resourceManager.GetString("button15.ToolTip"));
			this.button15.Click += new global::System.EventHandler(this.button15_Click);
			resourceManager.ApplyResources(this.label87, "label87");
			this.label87.Name = "label87";
			resourceManager.ApplyResources(this.numericUpDown8, "numericUpDown8");
			this.numericUpDown8.Maximum = new decimal(new int[]
			{
				10,
				0,
				0,
				0
			});
			this.numericUpDown8.Name = "numericUpDown8";
			this.numericUpDown8.ReadOnly = true;
			resourceManager.ApplyResources(this.radioButton1, "radioButton1");
			this.radioButton1.Checked = true;
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.TabStop = true;
			resourceManager.ApplyResources(this.radioButton2, "radioButton2");
			this.radioButton2.Name = "radioButton2";
			resourceManager.ApplyResources(this.checkBox36, "checkBox36");
			this.checkBox36.Name = "checkBox36";
			resourceManager.ApplyResources(this.textBox14, "textBox14");
			this.textBox14.Name = "textBox14";
			resourceManager.ApplyResources(this.checkBox37, "checkBox37");
			this.checkBox37.Name = "checkBox37";
			resourceManager.ApplyResources(this.checkBox38, "checkBox38");
			this.checkBox38.Name = "checkBox38";
			resourceManager.ApplyResources(this.checkBox39, "checkBox39");
			this.checkBox39.Name = "checkBox39";
			resourceManager.ApplyResources(this.checkBox40, "checkBox40");
			this.checkBox40.Name = "checkBox40";
			this.checkBox40.CheckedChanged += new global::System.EventHandler(this.checkBox40_CheckedChanged);
			resourceManager.ApplyResources(this.label88, "label88");
			this.label88.Name = "label88";
			resourceManager.ApplyResources(this.label89, "label89");
			this.label89.Name = "label89";
			this.imageList2.ImageStream = (global::System.Windows.Forms.ImageListStreamer)resourceManager.GetObject("imageList2.ImageStream");
			this.imageList2.TransparentColor = global::System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "");
			this.imageList2.Images.SetKeyName(1, "");
			this.imageList2.Images.SetKeyName(2, "");
			this.imageList2.Images.SetKeyName(3, "");
			this.imageList2.Images.SetKeyName(4, "");
			this.imageList2.Images.SetKeyName(5, "");
			this.imageList2.Images.SetKeyName(6, "image6");
			this.imageList2.Images.SetKeyName(7, "");
			this.imageList2.Images.SetKeyName(8, "image8");
			this.imageList2.Images.SetKeyName(9, "image9");
			this.imageList2.Images.SetKeyName(10, "image10");
			resourceManager.ApplyResources(this.checkBox41, "checkBox41");
			this.checkBox41.Name = "checkBox41";
			this.toolTip1.SetToolTip(this.checkBox41, resourceManager.GetString("checkBox41.ToolTip"));
			this.comboBox21.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			resourceManager.ApplyResources(this.comboBox21, "comboBox21");
			this.comboBox21.Items.AddRange(new object[]
			{
				resourceManager.GetString("comboBox21.Items"),
				resourceManager.GetString("comboBox21.Items1"),
				resourceManager.GetString("comboBox21.Items2"),
				resourceManager.GetString("comboBox21.Items3")
			});
			this.comboBox21.Name = "comboBox21";
			this.toolTip1.SetToolTip(this.comboBox21, resourceManager.GetString("comboBox21.ToolTip"));
			resourceManager.ApplyResources(this.floatTextBox7, "floatTextBox7");
			((global::System.Windows.Forms.Control)this.floatTextBox7).Name = "floatTextBox7";
			this.toolTip1.SetToolTip(this.floatTextBox7, resourceManager.GetString("floatTextBox7.ToolTip"));
			this.floatTextBox7.Value = 1.0;
			resourceManager.ApplyResources(this.numericUpDown9, "numericUpDown9");
			this.numericUpDown9.Maximum = new decimal(new int[]
			{
				4,
				0,
				0,
				0
			});
			this.numericUpDown9.Name = "numericUpDown9";
			this.toolTip1.SetToolTip(this.numericUpDown9, resourceManager.GetString("numericUpDown9.ToolTip"));
			this.numericUpDown9.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			resourceManager.ApplyResources(this.label90, "label90");
			this.label90.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
			this.label90.Name = "label90";
			resourceManager.ApplyResources(this.label91, "label91");
			this.label91.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
			this.label91.Name = "label91";
			resourceManager.ApplyResources(this.label92, "label92");
			this.label92.Name = "label92";
			resourceManager.ApplyResources(this.label93, "label93");
			this.label93.Name = "label93";
			resourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.bUseDefaultModuleButtonColors);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tabControlMain);
			base.MaximizeBox = false;
			this.Name = "PreferencesForm";
			base.ShowInTaskbar = false;
			base.SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Show;
			this.measuresTabPage.ResumeLayout(false);
			this.measuresTabPage.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.settingSquareSizeNumericUpDown).EndInit();
			this.pressuresTabPage.ResumeLayout(false);
			this.pressuresTabPage.PerformLayout();
			this.playTabPage.ResumeLayout(false);
			this.playTabPage.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.trackBarScaleAccuracy).EndInit();
			this.printingTabPage.ResumeLayout(false);
			this.generalitiesTabPage.ResumeLayout(false);
			this.generalitiesTabPage.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.defaultImageFile_pictureBox).EndInit();
			this.tabControlMain.ResumeLayout(false);
			this.CameraPage.ResumeLayout(false);
			this.tabControlCamera.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown1).EndInit();
			this.tabPageGigEVision.ResumeLayout(false);
			this.tabPageGigEVision.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.gigEXoffset_numericUpDown).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.gigEYoffset_numericUpDown).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.frameRateNumericUpDown).EndInit();
			this.stereoGigETabPage.ResumeLayout(false);
			this.stereoGigETabPage.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown2).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown3).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.gigEfrequencyNumericUpDown).EndInit();
			this.timeEventsTabPage.ResumeLayout(false);
			this.timeEventsTabPage.PerformLayout();
			this.VideoRecordingTab.ResumeLayout(false);
			this.VideoRecordingTab.PerformLayout();
			this.kinematicsTabPage.ResumeLayout(false);
			this.kinematicsTabPage.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown4).EndInit();
			this.graphsTabPage.ResumeLayout(false);
			this.graphsTabPage.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown5).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown6).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown7).EndInit();
			this.exportTabPage.ResumeLayout(false);
			this.exportTabPage.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown8).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.numericUpDown9).EndInit();
			base.ResumeLayout(false);
		}
	}
}
