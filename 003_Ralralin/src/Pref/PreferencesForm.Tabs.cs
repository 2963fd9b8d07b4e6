/*
 * Copies preference values between the static Preferences groups and this form's tab controls. The
 * Setup methods fill controls from Preferences, and the Exit methods and
 * Pressures_Tab_CheckedChanged write the controls back. Folder and file pickers update text boxes
 * together with their tooltips; for some fields the tooltip, not the box text, holds the full path
 * that gets stored. Apply, Accept and Cancel commit, persist or reload values. ApplyPreferences
 * then compares each group with the snapshot from StorePreferencesSnapshot, raises
 * Preferences.OnPreferencesChanged with a bit mask of changed groups, and refreshes the snapshots
 * of those groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Ralralin.Application_Forms.Pref;
using Microsoft.WindowsAPICodePack.Dialogs;


namespace Ralralin.Pref
{
	public partial class PreferencesForm : Form {

		[MethodImpl(MethodImplOptions.NoInlining)]
		void Pressures_Tab_CheckedChanged() {
			// A transparent pick is saved as SystemColors.Control, so the stored pressures
			// background is never Color.Transparent.
			if (pressuresBackColorPicker.Color.Equals(Color.Transparent)) {
				Preferences.Pressures.backColor = SystemColors.Control;
			} else {
				Preferences.Pressures.backColor = pressuresBackColorPicker.Color;
			}
			Preferences.Pressures.CoPLineColor = coPLineColorPicker.Color;
			// The raw text box text is stored here, whereas ExportExit reads its folder from the
			// tooltip instead.
			Preferences.Pressures.defaultPressuresFolder = defaultPressuresFolderTextBox.Text;
			Preferences.Pressures.videoFramesOnly = videoFramesOnlyCheckBox.Checked;
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Pressures_folderButton_Click(object sender, System.EventArgs e)
		{
			// The using block disposes the native dialog even if ShowDialog throws.
			using (CommonOpenFileDialog dlg = new CommonOpenFileDialog())
			{
				dlg.Title = Utilities.GetString(624);
				dlg.IsFolderPicker = true;
				string fileOrFolderName = Preferences.Pressures.defaultPressuresFolder;
				dlg.DefaultFileName = fileOrFolderName;
				// For "C:\data\pressures" the dialog opens in "C:\data" with the folder name
				// preset; for a root such as "C:\" GetDirectoryName returns null, so the folder
				// itself becomes the initial directory.
				string initialDirectory = Path.GetDirectoryName(fileOrFolderName);
				dlg.InitialDirectory = initialDirectory != null && initialDirectory.Length > 0 ? initialDirectory : fileOrFolderName;
				CommonFileDialogResult result = dlg.ShowDialog(this.Handle);
				if (result == CommonFileDialogResult.Ok){
					// Only the control and its tooltip change here; Preferences.Pressures is
					// updated later by Pressures_Tab_CheckedChanged from the text box.
					defaultPressuresFolderTextBox.Text = dlg.FileName;
					defaultImage_toolTip.SetToolTip(defaultPressuresFolderTextBox, dlg.FileName);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void VideoFreq_Setup()
		{
			m_UsualVideoScreenSizes_ComboBox.SelectedIndex = Preferences.VideoScreen.VideoScreenSizeMultIdx;
			videoScreenSizeComboBox.SelectedIndex = (int)Preferences.VideoScreen.VideoScreenSize;
			slowMotionFactorTextBox.Value = Preferences.VideoScreen.SlowMotionFactor;
			screenAviStreamCheckBox.Checked = Preferences.VideoScreen.ScreenAviStreamEnabled;
			useExternalAviToolCheckBox.Checked = Preferences.VideoScreen.UseExternalAviTool;
			// Reuses the picker handler to show the stored tool: the box gets only the file name
			// and the tooltip gets the full path, and nothing changes if the file no longer
			// exists.
			_VS_ExportAviExportButton_OnClick(Preferences.VideoScreen.ExternalAviTool);
			// Runs after both check boxes are loaded so the enabled state reflects the stored
			// values rather than the designer defaults.
			_VS_EnableDisable(!screenAviStreamCheckBox.Checked);

			m_VideoSizeModes_ComboBox.SelectedIndex = (int)Preferences.VideoScreen.VideoScreenMode;
			// A stored mode that maps to index -1 leaves no selection, so the second entry is used
			// as the fallback.
			if (m_VideoSizeModes_ComboBox.SelectedIndex < 0) {
				m_VideoSizeModes_ComboBox.SelectedIndex = 1;
			}
			videoScreenCompressorComboBox.Items.Clear();

			// The localized entry at index 0 precedes the compressor list and is the fallback when
			// the stored name is not found.
			videoScreenCompressorComboBox.Items.Add(Utilities.GetString(619));
			videoScreenCompressorComboBox.Items.AddRange( m_VideoCompressors.ToArray());
			// Setting SelectedItem to a name not in the list leaves SelectedIndex at -1, which the
			// next check catches.
			videoScreenCompressorComboBox.SelectedItem = Preferences.VideoScreen.CompressorName;
			if (videoScreenCompressorComboBox.SelectedIndex < 0) {
				videoScreenCompressorComboBox.SelectedIndex = 0;
			}
			
			videoScreenExportFolderTextBox.Text = Preferences.VideoScreen.videoScreenExportFolder;
			defaultImage_toolTip.SetToolTip(videoScreenExportFolderTextBox, Preferences.VideoScreen.videoScreenExportFolder);

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void VideoFreq_Exit()
		{
			Preferences.VideoScreen.VideoScreenSizeMultIdx = m_UsualVideoScreenSizes_ComboBox.SelectedIndex;
			Preferences.VideoScreen.VideoScreenSize = (SizeRatios)videoScreenSizeComboBox.SelectedIndex;
			Preferences.VideoScreen.SlowMotionFactor = (float)slowMotionFactorTextBox.Value;
			Preferences.VideoScreen.ScreenAviStreamEnabled = screenAviStreamCheckBox.Checked;
			Preferences.VideoScreen.UseExternalAviTool = useExternalAviToolCheckBox.Checked;
			// The tooltip is read because the text box holds only the file name, not the full
			// path.
			Preferences.VideoScreen.ExternalAviTool = defaultImage_toolTip.GetToolTip(externalAviToolTextBox);
			Preferences.VideoScreen.VideoScreenMode = (VideoScreenMode)m_VideoSizeModes_ComboBox.SelectedIndex;
			Preferences.VideoScreen.CompressorName = videoScreenCompressorComboBox.SelectedItem.ToString();
			
			string screenFolder = videoScreenExportFolderTextBox.Text;
			// A folder that does not exist on disk is stored as null rather than as the typed
			// text.
			Preferences.VideoScreen.videoScreenExportFolder = Directory.Exists(screenFolder) ? screenFolder : null;

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_Export_Checked_OnChanged(object sender, System.EventArgs e)
		{
			_VS_EnableDisable(!screenAviStreamCheckBox.Checked);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_EnableDisable(bool tag) {
			useExternalAviToolCheckBox.Enabled = tag;
			externalAviToolButton.Enabled = externalAviToolTextBox.Enabled = (tag && useExternalAviToolCheckBox.Checked);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_UseExternalAviTool_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignores the streaming check box; the user can only toggle the external-tool check
			// box while it is enabled, which _VS_EnableDisable allows only when streaming is off.
			externalAviToolButton.Enabled = externalAviToolTextBox.Enabled = useExternalAviToolCheckBox.Checked;	
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_ExternalAviToolButton_Click(object sender, System.EventArgs e) {
			var openFileDialog = new OpenFileDialog()
			{
				Filter = Utilities.GetString(611),
			};

			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				_VS_ExportAviExportButton_OnClick(openFileDialog.FileName);
			}
			// Disposed explicitly because the dialog is not wrapped in a using block.
			openFileDialog.Dispose();
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_ExportAviExportButton_OnClick(string aviExportFile) {
			
			// A path to a missing file is ignored, so the previous name and tooltip stay in place.
			if (File.Exists(aviExportFile)) {
				externalAviToolTextBox.Text = Path.GetFileName(aviExportFile);
				defaultImage_toolTip.SetToolTip(externalAviToolTextBox, aviExportFile);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_SlowMotionFactor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Zero or negative factors are rejected: a message is shown, the value is reset to
			// 1.0, and e.Cancel keeps the focus on the control.
			if (slowMotionFactorTextBox.Value <= 0.0) {
				Utilities.ShowMessage(null,
					StringTable.Get(612),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				slowMotionFactorTextBox.Value = 1.0;
				e.Cancel = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ButtonVideoExportFolderClick(object sender, System.EventArgs e)
		{
			using (CommonOpenFileDialog dlg = new CommonOpenFileDialog())
			{
				dlg.Title = Utilities.GetString(620);
				dlg.IsFolderPicker = true;
				string fileOrFolderName = Preferences.VideoScreen.videoScreenExportFolder;
				dlg.DefaultFileName = fileOrFolderName;
				string initialDirectory = Path.GetDirectoryName(fileOrFolderName);
				dlg.InitialDirectory = initialDirectory != null && initialDirectory.Length > 0 ? initialDirectory : fileOrFolderName;
				CommonFileDialogResult result = dlg.ShowDialog(this.Handle);
				if (result == CommonFileDialogResult.Ok){
					videoScreenExportFolderTextBox.Text = dlg.FileName;
					defaultImage_toolTip.SetToolTip(videoScreenExportFolderTextBox, dlg.FileName);
					// Unlike the pressures picker, this writes Preferences at once; VideoFreq_Exit
					// later overwrites it from the text box, or with null if that folder does not
					// exist.
					Preferences.VideoScreen.videoScreenExportFolder = dlg.FileName;
				}
			}
		}

		/// <summary>
		/// Shows a DialogWindow for the overlay setup
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_SetupOverlayButton_Click(object sender, System.EventArgs e)
		{
			var f = new VideoScreenOverlaySetupForm();
			// Modal; the form is disposed only after the user closes it.
			f.ShowDialog();
			f.Dispose();
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		void B3DView_Setup()
		{
			// The enum value is used directly as the combo index, so the combo item order must
			// match the enum order.
			marker2DDisplayModeComboBox.SelectedIndex = (int)Preferences.B3DView.Marker2DDisplayMode;
			markerColorSelector.Color = Preferences.B3DView.MarkerColor;
			stickColorSelector.Color = Preferences.B3DView.StickColor;
			trajTraceDurationTextBox.Value = Preferences.B3DView.TrajTraceDuration;
			marker2DFontSizeUpDown.Value = Preferences.B3DView.Marker2DFontSize;
		}
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		void B3DView_Exit() {
			Preferences.B3DView.Marker2DDisplayMode = (Preferences.Marker2DDisplayModes)marker2DDisplayModeComboBox.SelectedIndex;
			Preferences.B3DView.MarkerColor = markerColorSelector.Color;
			Preferences.B3DView.StickColor = stickColorSelector.Color;
			// Numeric controls return decimal, hence the casts to float and int when writing back.
			Preferences.B3DView.TrajTraceDuration = (float)trajTraceDurationTextBox.Value;
			Preferences.B3DView.Marker2DFontSize = (int)marker2DFontSizeUpDown.Value;
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void MeasuresSetup()
		{

			// Loads Preferences.Variables; MeasuresExit writes the same six fields back in the
			// same form.
			smoothDegreeUpDown.Value = Preferences.Variables.gSmoothDegrePref;
			smoothWidthUpDown.Value = Preferences.Variables.gSmoothWidthPref;
			variableColorSelector.Color = Preferences.Variables.DefColor;
			variableThicknessUpDown.Value = Preferences.Variables.Thickness;
			variablesAntiAliasCheckBox.Checked = Preferences.Variables.AntiAlias;
			stereoTimeFormat_comboBox.SelectedIndex = (int)Preferences.Variables.TimeFormat;

			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void MeasuresExit()
		{
			Preferences.Variables.gSmoothDegrePref = (int)smoothDegreeUpDown.Value;
			Preferences.Variables.gSmoothWidthPref = (int)smoothWidthUpDown.Value;
			Preferences.Variables.DefColor = variableColorSelector.Color;
			Preferences.Variables.Thickness = (int)variableThicknessUpDown.Value;
			Preferences.Variables.AntiAlias = variablesAntiAliasCheckBox.Checked;
			Preferences.Variables.TimeFormat = (Utilities.TimeFormat)stereoTimeFormat_comboBox.SelectedIndex;
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		void Export_Setup()
		{
			insertHeaderCheckBox.Checked = Preferences.Export.insertHeader;
			insertTimeColumnCheckBox.Checked = Preferences.Export.insertTimeColumn;
			copyAllValuesCheckBox.Checked = Preferences.Export.copyAllValues;
			replaceMissingValuesCheckBox.Checked = Preferences.Export.replaceMissingValues;
			replacementStringTextBox.Text = Preferences.Export.replacementString;
			skipEmptyLinesCheckBox.Checked = Preferences.Export.skipEmptyLines;
			// comma 1 selects the comma button and 0 the point button; any other stored value
			// leaves both unchecked.
			commaRadioButton.Checked = Preferences.Export.comma == 1;
			pointRadioButton.Checked = Preferences.Export.comma == 0;
			precisionUpDown.Value = Preferences.Export.precision;
			timeStartsAtZeroCheckBox.Checked = Preferences.Export.timeAlwaysStartAt0;
			defaultExportFolderTextBox.Text = Preferences.Export.defaultExportFolder;
			defaultImage_toolTip.SetToolTip(defaultExportFolderTextBox, Preferences.Export.defaultExportFolder);


			// Syncs the replacement box's enabled state with the check box loaded just above.
			_Export_erase_replacementString_OnEnabledChanged();
			// The encoding id is used as the combo index, so the list order must match the id
			// numbering.
			exportTextEncoding_comboBox.SelectedIndex = (int)Preferences.Export.textEncoding.EncodingId;
			insertTimeEventsCheckBox.Checked = Preferences.Export.insertTimeEvents;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ExportExit()
		{
			Preferences.Export.insertHeader = insertHeaderCheckBox.Checked;
			Preferences.Export.insertTimeColumn = insertTimeColumnCheckBox.Checked;
			Preferences.Export.copyAllValues = copyAllValuesCheckBox.Checked;
			Preferences.Export.replaceMissingValues = replaceMissingValuesCheckBox.Checked;
			Preferences.Export.replacementString = replacementStringTextBox.Text;
			Preferences.Export.skipEmptyLines = skipEmptyLinesCheckBox.Checked;
			// With neither button checked the export uses 0, the point separator.
			Preferences.Export.comma = commaRadioButton.Checked ? 1 : 0;
			Preferences.Export.precision = (int)precisionUpDown.Value;
			Preferences.Export.timeAlwaysStartAt0 = timeStartsAtZeroCheckBox.Checked;
			// The tooltip holds the full path and is kept equal to the box text by
			// _Export_folderText_TextChanged.
			Preferences.Export.defaultExportFolder = defaultImage_toolTip.GetToolTip(defaultExportFolderTextBox);
			Preferences.Export.textEncoding.EncodingId = exportTextEncoding_comboBox.SelectedIndex;
			Preferences.Export.insertTimeEvents = insertTimeEventsCheckBox.Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Export_erase_replacementString_OnEnabledChanged() {
			// The replacement string can be edited only while missing values are being replaced.
			if (replaceMissingValuesCheckBox.Checked) {
				replacementStringTextBox.Enabled = true;
			}else{
				replacementStringTextBox.Enabled = false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Export_erase_replacementString_OnEnabledChanged(object sender, System.EventArgs e) {
			_Export_erase_replacementString_OnEnabledChanged();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Export_folderButton_Click(object sender, System.EventArgs e)
		{
			// Declared outside the try so the catch block can dispose it; any exception ends the
			// click with the folder left as it was.
			FolderBrowserDialog folderDlg = null;
			try {
				folderDlg = new FolderBrowserDialog();
				folderDlg.Description = Utilities.GetString(CategoryMess.Error, 629);
				// The browser starts at the path stored in the tooltip.
				folderDlg.SelectedPath = defaultImage_toolTip.GetToolTip(defaultExportFolderTextBox);
				if (folderDlg.ShowDialog(this) == DialogResult.OK) {
					string selectedPath = folderDlg.SelectedPath;
					defaultExportFolderTextBox.Text = selectedPath;
					defaultImage_toolTip.SetToolTip(defaultExportFolderTextBox, selectedPath);
				}
				folderDlg.Dispose();
			}
			catch {
				if (folderDlg != null) {
					folderDlg.Dispose();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Export_folderText_TextChanged(object sender, System.EventArgs e)
		{
			// Keeps the tooltip equal to typed text so ExportExit stores what the user typed.
			defaultImage_toolTip.SetToolTip(defaultExportFolderTextBox, defaultExportFolderTextBox.Text);
		}

		#region Events

		[MethodImpl(MethodImplOptions.NoInlining)]
		void btnApply_Click(object sender, System.EventArgs e)
		{
			// Apply runs FormClosingEvent, then notifies listeners of differences from the
			// snapshots, without calling Preferences.PutPreferences.
			FormClosingEvent();
			ApplyPreferences();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void btnAccept_Click(object sender, System.EventArgs e)
		{
			// Accept also persists with PutPreferences before notifying listeners, then closes the
			// form.
			FormClosingEvent();
			Preferences.PutPreferences();
			ApplyPreferences();
			Close();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void btnCancel_Click(object sender, System.EventArgs e)
		{

			// Cancel reloads the stored values with GetPreferences, dropping unsaved edits;
			// ApplyPreferences then reports any groups that differ from the snapshots before the
			// form closes.
			Preferences.GetPreferences();
			ApplyPreferences();
			Close();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Capture_Validated(object sender, System.EventArgs e)
		{
			// The field-order option is enabled only when a deinterlace mode other than index 0 is
			// selected.
			upperFieldFirstCheckBox.Enabled = (deinterlaceModeComboBox.SelectedIndex != 0);
		}

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		void StorePreferencesSnapshot(PreferencesChangedEventArgs a = null)
		{
			// With no args all six groups are copied; otherwise only the flagged groups are
			// re-copied and the other snapshots are kept.
			if (a == null || a.GeneralitiesPrefChanged) {
				m_GeneralitiesPref = Preferences.Generalities.Copy();
			}
			if (a == null || a.CapturePrefChanged) {
				m_CapturePref = Preferences.Capture.Copy();
			}
			if (a == null || a.PlayPrefChanged) {
				m_PlayPref = Preferences.Play.Copy();
			}
			if (a == null || a.PressuresPrefChanged) {
				m_PressuresPref = Preferences.Pressures.Copy();
			}
			if (a == null || a.MeasuresPrefChanged) {
				m_MeasuresPref = Preferences.Measures.Copy();
			}
			if (a == null || a.B3DViewPrefChanged) {
				m_B3DViewPref = Preferences.B3DView.Copy();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ApplyPreferences(bool startup)
		{
			// Only a startup call applies the culture; with false this method does nothing.
			if (startup)
			{
				ApplyCulture();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyPreferences()
		{
            // Bits: Generalities 1, Capture 4, Play 8, Measures 32, Pressures 64, B3DView 2048; a
            // null snapshot counts as unchanged. If only Play and B3DView differ, changedFlags is
            // 8 | 2048 = 2056.
            uint changedFlags = (uint) ((m_GeneralitiesPref == null || m_GeneralitiesPref.Equals((object) Preferences.Generalities)) ? 0 : 1);
            if (m_CapturePref != null && !m_CapturePref.Equals((object) Preferences.Capture))
                changedFlags |= 4U;
            if (m_PlayPref != null && !m_PlayPref.Equals((object) Preferences.Play))
                changedFlags |= 8U;
            if (m_PressuresPref != null && !m_PressuresPref.Equals((object) Preferences.Pressures))
                changedFlags |= 64U;
            if (m_MeasuresPref != null && !m_MeasuresPref.Equals((object) Preferences.Measures))
                changedFlags |= 32U;
            if (m_B3DViewPref != null && !m_B3DViewPref.Equals((object) Preferences.B3DView))
                changedFlags |= 2048U;
            PreferencesChangedEventArgs args = new PreferencesChangedEventArgs(changedFlags);
            if (m_GeneralitiesPref.culture != Preferences.Generalities.culture)
                ApplyPreferences(false);
            // Listeners are notified first, then the changed groups are snapshotted again, so the
            // next call compares against the values just reported.
            Preferences.OnPreferencesChanged(args);
            StorePreferencesSnapshot(args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void FixMachineCulture() {

			// The current culture name is mapped to an index; an unmatched name such as "fr-FR"
			// gives 1, which ApplyCulture maps to pt-PT.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;

            if (culture.Name.Equals(( "pt-BR")))
                Preferences.Generalities.culture = 2;
            else if (culture.Name.Equals(( "en-US")))
                Preferences.Generalities.culture = 3;
            else if (culture.Name.Equals(( "es-ES")))
                Preferences.Generalities.culture = 4;
            else if (culture.Name.Equals(( "en-AU")))
                Preferences.Generalities.culture = 5;
            else if (culture.Name.Equals(( "ru-RU")))
                Preferences.Generalities.culture = 6;
            else if (culture.Name.Equals(( "de-DE")))
                Preferences.Generalities.culture = 7;
            else {
				Preferences.Generalities.culture = 1;
			}
			// The UI culture is set to match the formatting culture that was read.
			Thread.CurrentThread.CurrentUICulture = culture;
			Thread.CurrentThread.CurrentCulture = culture;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void ApplyCulture()
		{
			CultureInfo culture = null;
			// 0 gives the invariant culture; values outside 0 to 7 leave culture null, so the
			// thread cultures stay unchanged.
			switch (Preferences.Generalities.culture)
			{
				case 0:
					culture = new CultureInfo("");
					break;
				case 1:
					culture = new CultureInfo(( "pt-PT"));
					break;
				case 2:
					culture = new CultureInfo(( "pt-BR"));
					break;
				case 3:
					culture = new CultureInfo(( "en-US"));
					break;
				case 4:
					culture = new CultureInfo(( "es-ES"));
					break;
				case 5:
					culture = new CultureInfo(( "en-AU"));
					break;
				case 6:
					culture = new CultureInfo(( "ru-RU"));
					break;
				case 7:
					culture = new CultureInfo(( "de-DE"));
					break;
			}
			if (culture != null)
			{
				Thread.CurrentThread.CurrentUICulture = culture;
				Thread.CurrentThread.CurrentCulture = culture;
				// After the thread cultures change, the startup form is refreshed if it exists.
				if (Program.startup != null)
				{
					Utilities.UpdateFormToCulture(Program.startup as Form);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void SetCulture(int a) {
			// Writes the index only when it differs; it does not apply the culture to the thread.
			if (Preferences.Generalities.culture != a) {
				Preferences.Generalities.culture = a;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container when called from Dispose rather than
			// from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
