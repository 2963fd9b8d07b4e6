using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Ralralin.Application_Forms.Pref;
using SAGAControlsLib1;

namespace Ralralin.Pref
{
	/// <summary>
	/// Joins the pieces of the preferences window: the controls InitializeComponent creates under its own names
	/// are the fields the constructor and the Load/Save code use under theirs.
	/// </summary>
	public partial class PreferencesForm
	{
		#region Controls created by InitializeComponent and declared nowhere else
		/// <summary>
		/// Several of these fields are reached below under a second name, for example checkBoxUSB
		/// as printInfoCheckBox, so a field and an alias with different names can be the same
		/// control.
		/// </summary>
		private TabPage tabPage3;
		private CheckBox checkBoxUSB, checkBoxCAMERALINK, checkBoxGIGEVISION, checkBoxIMAQ;
		private IntegerTextBox tbAcquisitionFrameRate, tbSettingScaleMagnification;
		private CheckBox checkBoxFixAcquisitionBufferCount, checkBoxSetGigEOffsetAndHeightAndWidth, checkBox30;
		private NumericUpDown gigEXoffset_numericUpDown, gigEYoffset_numericUpDown, settingSquareSizeNumericUpDown;
		private ComboBox comboBox9, comboBox10, comboBox12, comboBox13, comboBox16, comboBox17, comboBox18, comboBox21;
		private Button button13, button14, button15, btnCancel, btnDefaultFilePathChanged, bUseDefaultModuleButtonColors;
		private ComboBox comboBoxSettingBendingMode;
		private CheckBox checkBoxBendingVisible, checkBoxSettingAutoScaleIsConstant, checkBoxSettingMonitor;
		private TrackBar trackBarScaleAccuracy;
		private RadioButton radioMainToSubScale, radioSubToMainScale;
		private ColorSelector cbxModuleButtonA, cbxModuleButtonB, cbxModuleButtonC, cbxModuleButtonD, cbxModuleButtonE;
		private ColorSelector cbxModuleButtonF, cbxModuleButtonG, cbxModuleButtonH, cbxModuleButtonI, ac_mouse_info, uc_mouse_info;
		private TextBox textBoxDefaultSampleReplacementName, textBoxReplacementName, textBox11, textBox12, textBox13, textBox14;
		private Label lblModuleButtonColor, lb_compatibility_info, lb_ac_mouse_info, lb_uc_mouse_info;
		private CheckBox checkBox31, checkBox32, checkBox33, checkBox34, checkBox35, checkBox36, checkBox37;
		private CheckBox checkBox38, checkBox39, checkBox40, checkBox41;
		private FloatTextBox floatTextBox5, floatTextBox6, floatTextBox7;
		private Label label71, label72, label73, label74, label75, label76, label77, label78, label79, label80, label81, label82;
		private Label label83, label84, label85, label86, label87, label88, label89, label90, label91, label92, label93;
		private bool initialDirectShowUsedToCapture;
		#endregion

		#region Names of InitializeComponent for the fields of the constructor
		/// <summary>
		/// Getter and setter both forward, so assigning through the alias replaces the underlying
		/// field (tabControl1 here); both names then refer to the new control.
		/// </summary>
		private TabControl tabControlMain { get { return tabControl1; } set { tabControl1 = value; } }
		private TabControl tabControlCamera { get { return capture_tabControl; } set { capture_tabControl = value; } }
		private TabPage CameraPage { get { return capturePage; } set { capturePage = value; } }
		private TabPage tabPageGigEVision { get { return cameraTabPage; } set { cameraTabPage = value; } }
		private TabPage VideoRecordingTab { get { return videoScreenTabPage; } set { videoScreenTabPage = value; } }
		/// <summary>
		/// Only a getter, so code going through b3DViewTabPage can read kinematicsTabPage but never
		/// replace it.
		/// </summary>
		private TabPage b3DViewTabPage { get { return kinematicsTabPage; } }
		private ToolTip toolTip1 { get { return defaultImage_toolTip; } set { defaultImage_toolTip = value; } }
		#endregion

		#region Names of the Load/Save code (PreferencesForm.cs)
		/// <summary>
		/// Read-only views: assigning through these names is a compile error, and changes must go
		/// to the underlying control or field.
		/// </summary>
		private TabPage imageDropContainer { get { return generalitiesTabPage; } }
		private PictureBox imageDropPictureBox { get { return defaultImageFile_pictureBox; } }
		private TextBox imageDropTextBox { get { return defaultImageFile_textBox; } }
		/// <summary>
		/// Reads the AllowDrop setting of the general page each time rather than keeping a separate
		/// flag, so the two can never disagree.
		/// </summary>
		private bool dragDropEnabled { get { return generalitiesTabPage.AllowDrop; } }
		/// <summary>
		/// Exposes m_Loading without a setter; the flag can only be changed through the field
		/// itself.
		/// </summary>
		private bool isLoading { get { return m_Loading; } }
		private ToolTip toolTip { get { return defaultImage_toolTip; } }
		/// <summary>
		/// Read-write, so replacing the calculator through this name also replaces
		/// m_FrameRateCalculator, which m_FrameRateCalculator_frameRateChanged below is named
		/// after.
		/// </summary>
		private FrameRateCalculator frameRateCalculator { get { return m_FrameRateCalculator; } set { m_FrameRateCalculator = value; } }
		/// <summary>
		/// The four printing options sit in fields named after camera interfaces; the layout rows
		/// in PreferencesForm.Layout.cs give them the texts Information, Photo, Comment and Border.
		/// </summary>
		private CheckBox printInfoCheckBox { get { return checkBoxUSB; } }
		private CheckBox printPhotoCheckBox { get { return checkBoxCAMERALINK; } }
		private CheckBox printCommentCheckBox { get { return checkBoxGIGEVISION; } }
		private CheckBox printBorderCheckBox { get { return checkBoxIMAQ; } }
		private CheckBox directShowCaptureCheckBox { get { return checkBox19; } }
		private NumericUpDown numOfCamNumericUpDown { get { return numericUpDown1; } }
		private FloatTextBox defaultDurationInput { get { return floatTextBox1; } }
		private Button tempAviStorageButton { get { return button9; } }
		private ComboBox captureRendererComboBox { get { return comboBox5; } }
		private ComboBox captureModeComboBox { get { return comboBox8; } }
		private CheckBox onlyDVCheckBox { get { return checkBox23; } }
		private CheckBox usePixelClockMaxCheckBox { get { return checkBox21; } }
		private ComboBox binningFactorComboBox { get { return comboBox6; } }
		/// <summary>
		/// Width and height of the area of interest are held by the controls named for X and Y
		/// offsets; InitializeControls lowers both minimums to 0.
		/// </summary>
		private CheckBox aoiUsedCheckBox { get { return checkBoxSetGigEOffsetAndHeightAndWidth; } }
		private NumericUpDown aoiWidthNumericUpDown { get { return gigEXoffset_numericUpDown; } }
		private NumericUpDown aoiHeightNumericUpDown { get { return gigEYoffset_numericUpDown; } }
		private Label aoiSizeLabel { get { return label56; } }
		private CheckBox imageFormatUsedCheckBox { get { return checkBox20; } }
		private ComboBox imageFormatComboBox { get { return imageFormat_comboBox; } }
		/// <summary>
		/// The DirectShow preview box and refresh period input are
		/// checkBoxFixAcquisitionBufferCount and tbAcquisitionFrameRate, which the layout labels
		/// "DirectShow preview" and "Refresh period (ms)".
		/// </summary>
		private CheckBox directShowPreviewCheckBox { get { return checkBoxFixAcquisitionBufferCount; } }
		private IntegerTextBox refreshPeriodInput { get { return tbAcquisitionFrameRate; } }
		private Label refreshPeriodLabel { get { return label55; } }
		private CheckBox genICamAllowSameModelCheckBox { get { return checkBox25; } }
		private CheckBox genICamRawSensorDataCheckBox { get { return checkBox26; } }
		private ComboBox genICamBinningFactorComboBox { get { return comboBox10; } }
		private CheckBox genICamEgalizeAoiCheckBox { get { return checkBox28; } }
		private ComboBox genICamCompressModeComboBox { get { return comboBox9; } }
		/// <summary>
		/// Both compression "panels" are the buttons button11 and button12 typed as Control, so
		/// code using these names sees only Control members such as Enabled or Visible.
		/// </summary>
		private Control genICamRealTimeCompressionPanel { get { return button11; } }
		private Control genICamCompressionPanel { get { return button12; } }
		private CheckBox genICamTriggerExternCheckBox { get { return checkBox24; } }
		private ComboBox genICamTriggerActivationComboBox { get { return comboBox12; } }
		private Label genICamTriggerActivationLabel { get { return label63; } }
		private ComboBox genICamMasterCamComboBox { get { return comboBox13; } }
		private Label genICamMasterCamLabel { get { return label64; } }
		private CheckBox genICamAoiUsedCheckBox { get { return checkBox27; } }
		private NumericUpDown genICamAoiWidthNumericUpDown { get { return numericUpDown2; } }
		private NumericUpDown genICamAoiHeightNumericUpDown { get { return numericUpDown3; } }
		private Label genICamAoiSizeLabel { get { return label62; } }
		/// <summary>
		/// checkBox30 and the other controls declared in this file's first region are the targets
		/// of aliases and handlers in the rest of it.
		/// </summary>
		private CheckBox genICamImageFormatUsedCheckBox { get { return checkBox30; } }
		private ComboBox genICamImageFormatComboBox { get { return imageCompression_comboBox; } }
		private IntegerTextBox genICamRefreshFrameRateInput { get { return integerTextBox1; } }
		private CheckBox genICamOpenMPCheckBox { get { return checkBox29; } }
		private Button frameRateCalculatorButton { get { return button13; } }
		/// <summary>
		/// The play tab's renderer, aspect and YUV options live in controls named for bending and
		/// scale settings; the layout shows them as Renderer, Adjust the aspect ratio and YUV
		/// rendering.
		/// </summary>
		private ComboBox playRendererComboBox { get { return comboBoxSettingBendingMode; } }
		private CheckBox aspectRatioAdjustCheckBox { get { return checkBoxBendingVisible; } }
		private CheckBox yuvRenderingCheckBox { get { return checkBoxSettingAutoScaleIsConstant; } }
		private ComboBox deinterlaceModeComboBox { get { return comboBox1; } }
		private CheckBox upperFieldFirstCheckBox { get { return checkBox15; } }
		private TrackBar overlayTransparencyTrackBar { get { return trackBarScaleAccuracy; } }
		/// <summary>
		/// A RadioButton despite the CheckBox suffix; the layout places radioSubToMainScale,
		/// "Videos play when asked", beside it as the other choice.
		/// </summary>
		private RadioButton videosPlayThemselvesCheckBox { get { return radioMainToSubScale; } }
		private IntegerTextBox delayAfterTimeEventInput { get { return tbSettingScaleMagnification; } }
		private ComboBox timeFormatComboBox { get { return timeFormat_comboBox; } }
		private FloatTextBox timeBeforeFloatTextBox { get { return floatTextBox2; } }
		private FloatTextBox timeAfterFloatTextBox { get { return floatTextBox3; } }
		private FloatTextBox waitingTimeFloatTextBox { get { return floatTextBox4; } }
		/// <summary>
		/// Pens use pickers A to D, texts E to G and pies H and I; the Measures rows of the layout
		/// put each measure's pen, text and pie pickers on one line.
		/// </summary>
		private ColorSelector horizRefPenColorPicker { get { return cbxModuleButtonA; } }
		private ColorSelector distancePenColorPicker { get { return cbxModuleButtonB; } }
		private ColorSelector angle3PPenColorPicker { get { return cbxModuleButtonC; } }
		private ColorSelector angleHVPenColorPicker { get { return cbxModuleButtonD; } }
		private ColorSelector distanceTextColorPicker { get { return cbxModuleButtonE; } }
		private ColorSelector angle3PTextColorPicker { get { return cbxModuleButtonF; } }
		private ColorSelector angleHVTextColorPicker { get { return cbxModuleButtonG; } }
		private ColorSelector angle3PPieColorPicker { get { return cbxModuleButtonH; } }
		private ColorSelector angleHVPieColorPicker { get { return cbxModuleButtonI; } }
		private TextBox distanceDefUnitTextBox { get { return textBoxDefaultSampleReplacementName; } }
		private TextBox angle3PDefUnitTextBox { get { return textBoxReplacementName; } }
		private TextBox angleHVDefUnitTextBox { get { return textBox3; } }
		private CheckBox clearDynMeasuresOnCaptureCheckBox { get { return checkBoxSettingMonitor; } }
		private NumericUpDown measuresFontSizeNumericUpDown { get { return settingSquareSizeNumericUpDown; } }
		private CheckBox antiAliasCheckBox { get { return checkBox13; } }
		/// <summary>
		/// The pressures colours reuse the two mouse-info selectors, uc_mouse_info for the
		/// background and ac_mouse_info for the CoP line.
		/// </summary>
		private ColorSelector pressuresBackColorPicker { get { return uc_mouse_info; } }
		private ColorSelector coPLineColorPicker { get { return ac_mouse_info; } }
		private TextBox defaultPressuresFolderTextBox { get { return textBox8; } }
		private CheckBox videoFramesOnlyCheckBox { get { return checkBox14; } }
		#endregion

		#region Names used by the code of the video screen, 3D view, graphs and export tabs
		/// <summary>
		/// The aliases in this region point mostly at controls declared in this file's first
		/// region, such as comboBox17, floatTextBox5 and checkBox31 to checkBox40.
		/// </summary>
		private ComboBox videoScreenSizeComboBox { get { return comboBox17; } }
		private FloatTextBox slowMotionFactorTextBox { get { return floatTextBox5; } }
		private CheckBox screenAviStreamCheckBox { get { return checkBox31; } }
		private CheckBox useExternalAviToolCheckBox { get { return checkBox32; } }
		private ComboBox videoScreenCompressorComboBox { get { return comboBox16; } }
		private TextBox videoScreenExportFolderTextBox { get { return textBox11; } }
		private TextBox externalAviToolTextBox { get { return textBox12; } }
		private Button externalAviToolButton { get { return button14; } }
		private ComboBox marker2DDisplayModeComboBox { get { return comboBox18; } }
		private ColorSelector markerColorSelector { get { return colorSelector1; } }
		private ColorSelector stickColorSelector { get { return colorSelector2; } }
		private FloatTextBox trajTraceDurationTextBox { get { return floatTextBox6; } }
		private NumericUpDown marker2DFontSizeUpDown { get { return numericUpDown4; } }
		private NumericUpDown smoothDegreeUpDown { get { return numericUpDown7; } }
		private NumericUpDown smoothWidthUpDown { get { return numericUpDown6; } }
		private ColorSelector variableColorSelector { get { return colorSelector3; } }
		private NumericUpDown variableThicknessUpDown { get { return numericUpDown5; } }
		private CheckBox variablesAntiAliasCheckBox { get { return checkBox33; } }
		private CheckBox insertHeaderCheckBox { get { return checkBox34; } }
		private CheckBox insertTimeColumnCheckBox { get { return checkBox35; } }
		private CheckBox copyAllValuesCheckBox { get { return checkBox36; } }
		private CheckBox replaceMissingValuesCheckBox { get { return checkBox40; } }
		private TextBox replacementStringTextBox { get { return textBox14; } }
		private CheckBox skipEmptyLinesCheckBox { get { return checkBox37; } }
		/// <summary>
		/// The decimal separator is chosen by this pair of radio buttons; the layout puts both on
		/// the "Decimal separator" row as Comma and Point.
		/// </summary>
		private RadioButton commaRadioButton { get { return radioButton1; } }
		private RadioButton pointRadioButton { get { return radioButton2; } }
		private NumericUpDown precisionUpDown { get { return numericUpDown8; } }
		private CheckBox timeStartsAtZeroCheckBox { get { return checkBox38; } }
		private TextBox defaultExportFolderTextBox { get { return textBox13; } }
		private CheckBox insertTimeEventsCheckBox { get { return checkBox39; } }
		#endregion

		#region The tabs' loading and registering under the names the constructor calls
		/// <summary>
		/// Each Load*Tab forwards to the method that fills that tab from the preferences; three of
		/// them, for the kinematics, video screen and graphs tabs, go to *_Setup or MeasuresSetup
		/// methods rather than Load* ones.
		/// </summary>
		private void LoadOutputTab() { LoadPrintingPreferences(); }
		private void LoadInputTab() { LoadCapturePreferences(); }
		private void LoadPlayTab() { LoadPlayPreferences(); }
		private void LoadMeasuresTab() { LoadMeasuresPreferences(); }
		private void LoadPressuresTab() { LoadPressuresPreferences(); }
		private void LoadKineticsTab() { B3DView_Setup(); }
		private void LoadVideoScreenTab() { VideoFreq_Setup(); }
		private void LoadGraphsTab() { MeasuresSetup(); }
		private void LoadExportTab() { Export_Setup(); }
		private void LoadTimeEventsTab() { LoadTimeEventsPreferences(); }
		/// <summary>
		/// Each register*Tab forwards to the counterpart that takes the tab's values back; the
		/// pressures one calls Pressures_Tab_CheckedChanged without arguments, and several others
		/// go to *_Exit methods.
		/// </summary>
		private void registerOutputTab() { SavePrintingPreferences(); }
		private void registerInputTab() { SaveCapturePreferences(); }
		private void registerPlayTab() { SavePlayPreferences(); }
		private void registerMeasuresTab() { SaveMeasuresPreferences(); }
		private void registerPressuresTab() { Pressures_Tab_CheckedChanged(); }
		private void registerKineticsTab() { B3DView_Exit(); }
		private void registerVideoScreenTab() { VideoFreq_Exit(); }
		private void registerGraphsTab() { MeasuresExit(); }
		private void registerExportTab() { ExportExit(); }
		private void registerTimeEventsTab() { SaveTimeEventsPreferences(); }
		#endregion

		#region Other methods under the names their callers use
		/// <summary>
		/// Passes the culture number through unchanged to SetCulture.
		/// </summary>
		private void ChangeCulture(int culture) { SetCulture(culture); }
		private void LoadDroppedImage(string fileName) { UpdateImagePreview(fileName); }
		private void m_FrameRateCalculator_frameRateChanged(object sender, FrameRateEventArgs e) { OnFrameRateChanged(sender, e); }
		/// <summary>
		/// Both validators forward: the first to the positive-float check, the second to the
		/// non-negative one, so 0 is refused by the first and accepted by the second.
		/// </summary>
		private void validateSingleTextBox_validating(object sender, CancelEventArgs e) { PositiveFloatTextBox_Validating(sender, e); }
		private void lockingSensitivity_textBox_Validating(object sender, CancelEventArgs e) { NonNegativeFloatTextBox_Validating(sender, e); }

		/// <summary>
		/// The values of the window become the preferences, written to Preferences.xml.
		/// </summary>
		private void FormClosingEvent()
		{
			// Registering comes first so that PutPreferences writes the values now in the window;
			// swapped, it would write the preferences as they were before this closing.
			registerPreferences();
			Preferences.PutPreferences();
		}
		#endregion

		// Closing the window validates the active control only (.NET's Form.WmClose calls Validate); Mono's
		// validates every control of every tab, so an untouched GenICam rate (-1 by default) complained at each OK or Cancel.
		public override bool ValidateChildren()
		{
			// Validate checks only the focused control, so a false result means that control's
			// Validating was cancelled; controls on other tabs are not re-checked.
			return Validate();
		}

		#region Handlers InitializeComponent wires
		/// <summary>
		/// DragEnter and DragOver both go to the same handler, so the drop effect is already
		/// decided when the pointer first enters the page.
		/// </summary>
		private void ScaleConversionTab_DragEnter(object sender, DragEventArgs e) { ImageDropContainer_DragOver(sender, e); }
		private void ScaleConversionTab_DragOver(object sender, DragEventArgs e) { ImageDropContainer_DragOver(sender, e); }
		private void ScaleConversionTab_DragDrop(object sender, DragEventArgs e) { ImageDropContainer_DragDrop(sender, e); }
		private void comboBox4_SelectedIndexChanged(object sender, EventArgs e) { cultures_comboBox_SelectedIndexChanged(sender, e); }
		private void button6_Click(object sender, EventArgs e) { defaultImageFile_button_Click(sender, e); }
		private void button9_Click(object sender, EventArgs e) { TempAviStorageButton_Click(sender, e); }
		private void floatTextBox1_Validating(object sender, CancelEventArgs e) { DefaultDurationInput_Validating(sender, e); }
		private void button10_Click(object sender, EventArgs e) { CompressorButton_Click(sender, e); }
		private void checkBox20_CheckedChanged(object sender, EventArgs e) { ImageFormatUsedCheckBox_CheckedChanged(sender, e); }
		private void tbAcquisitionFrameRate_Validating(object sender, CancelEventArgs e) { RefreshPeriodInput_Validating(sender, e); }
		private void checkBoxFixAcquisitionBufferCount_CheckedChanged(object sender, EventArgs e) { DirectShowPreviewCheckBox_CheckedChanged(sender, e); }
		private void checkBoxSetGigEOffsetAndHeightAndWidth_CheckedChanged(object sender, EventArgs e) { AoiUsedCheckBox_CheckedChanged(sender, e); }
		private void comboBox9_SelectedIndexChanged(object sender, EventArgs e) { GenICamCompressModeComboBox_SelectedIndexChanged(sender, e); }
		private void button11_Click(object sender, EventArgs e) { GenICamRTCompressorButton_Click(sender, e); }
		private void button12_Click(object sender, EventArgs e) { GenICamCompressorButton_Click(sender, e); }
		private void button13_Click(object sender, EventArgs e) { FrameRateCalculatorButton_Click(sender, e); }
		private void checkBox24_CheckedChanged(object sender, EventArgs e) { GenICamTriggerExternCheckBox_CheckedChanged(sender, e); }
		private void checkBox27_CheckedChanged(object sender, EventArgs e) { GenICamAoiUsedCheckBox_CheckedChanged(sender, e); }
		private void checkBox30_CheckedChanged(object sender, EventArgs e) { GenICamImageFormatUsedCheckBox_CheckedChanged(sender, e); }
		private void integerTextBox1_Validating(object sender, CancelEventArgs e) { GenICamRefreshFrameRateInput_Validating(sender, e); }
		/// <summary>
		/// A change of the deinterlacing choice, comboBox1, runs the capture validation handler.
		/// </summary>
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) { _Capture_Validated(sender, e); }
		/// <summary>
		/// TrackBar.Scroll fires on user moves, so setting Value from code does not run the
		/// transparency handler.
		/// </summary>
		private void trackBarScaleAccuracy_Scroll(object sender, EventArgs e) { OverlayTransparencyTrackBar_ValueChanged(sender, e); }
		/// <summary>
		/// Handler for the button the layout places as btnDefaultFilePathChanged beside the
		/// pressures folder box textBox8.
		/// </summary>
		private void btnDefaultFilePath_Click(object sender, EventArgs e) { _Pressures_folderButton_Click(sender, e); }
		private void checkBox31_CheckedChanged(object sender, EventArgs e) { _VS_Export_Checked_OnChanged(sender, e); }
		private void checkBox32_CheckedChanged(object sender, EventArgs e) { _VS_UseExternalAviTool_CheckedChanged(sender, e); }
		private void button14_Click(object sender, EventArgs e) { _VS_ExternalAviToolButton_Click(sender, e); }
		private void floatTextBox5_Validating(object sender, CancelEventArgs e) { _VS_SlowMotionFactor_Validating(sender, e); }
		private void button7_Click(object sender, EventArgs e) { ButtonVideoExportFolderClick(sender, e); }
		private void button8_Click(object sender, EventArgs e) { _VS_SetupOverlayButton_Click(sender, e); }
		/// <summary>
		/// Checking or unchecking "Replace missing values" runs the handler named after the
		/// replacement string's enabled state.
		/// </summary>
		private void checkBox40_CheckedChanged(object sender, EventArgs e) { _Export_erase_replacementString_OnEnabledChanged(sender, e); }
		private void textBox13_TextChanged(object sender, EventArgs e) { _Export_folderText_TextChanged(sender, e); }
		private void button15_Click(object sender, EventArgs e) { _Export_folderButton_Click(sender, e); }
		/// <summary>
		/// button3 is the OK button and bUseDefaultModuleButtonColors the Apply button, as
		/// InitializeControls names and places them.
		/// </summary>
		private void button3_Click(object sender, EventArgs e) { btnAccept_Click(sender, e); }
		private void bUseDefaultModuleButtonColors_Click(object sender, EventArgs e) { btnApply_Click(sender, e); }
		#endregion
	}
}
