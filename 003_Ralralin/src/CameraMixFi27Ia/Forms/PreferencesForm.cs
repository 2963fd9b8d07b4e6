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
			if (dU2kD1Rn1s.Color.Equals(Color.Transparent)) {
				Preferences.Pressures.backColor = SystemColors.Control;
			} else {
				Preferences.Pressures.backColor = dU2kD1Rn1s.Color;
			}
			Preferences.Pressures.CoPLineColor = pGekMjFnoi.Color;
			Preferences.Pressures.defaultPressuresFolder = ltZkoikotL.Text;
			Preferences.Pressures.videoFramesOnly = r3WkxJZWRt.Checked;
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Pressures_folderButton_Click(object sender, System.EventArgs e)
		{
			using (CommonOpenFileDialog dlg = new CommonOpenFileDialog())
			{
				dlg.Title = Utilities.GetString(624);
				dlg.IsFolderPicker = true;
				string fileOrFolderName = Preferences.Pressures.defaultPressuresFolder;
				dlg.DefaultFileName = fileOrFolderName;
				string initialDirectory = Path.GetDirectoryName(fileOrFolderName);
				dlg.InitialDirectory = initialDirectory != null && initialDirectory.Length > 0 ? initialDirectory : fileOrFolderName;
				CommonFileDialogResult result = dlg.ShowDialog(this.Handle);
				if (result == CommonFileDialogResult.Ok){
					ltZkoikotL.Text = dlg.FileName;
					XC1kQm0s5O.SetToolTip(ltZkoikotL, dlg.FileName);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void VideoFreq_Setup()
		{
			rCcLk8ap4Q.SelectedIndex = Preferences.VideoScreen.VideoScreenSizeMultIdx;
			MAILCcQBS9.SelectedIndex = (int)Preferences.VideoScreen.VideoScreenSize;
			yRRRJJPmaZ.Value = Preferences.VideoScreen.SlowMotionFactor;
			hLpC5HBHR5.Checked = Preferences.VideoScreen.ScreenAviStreamEnabled;
			LSSLUcKhTt.Checked = Preferences.VideoScreen.UseExternalAviTool;
			_VS_ExportAviExportButton_OnClick(Preferences.VideoScreen.ExternalAviTool);
			_VS_EnableDisable(!hLpC5HBHR5.Checked);

			bY8RLQeuNc.SelectedIndex = (int)Preferences.VideoScreen.VideoScreenMode;
			if (bY8RLQeuNc.SelectedIndex < 0) {
				bY8RLQeuNc.SelectedIndex = 1;
			}
			omtRkyj2O4.Items.Clear();

			omtRkyj2O4.Items.Add(Utilities.GetString(619));
			omtRkyj2O4.Items.AddRange( UARkJiFctW.ToArray());
			omtRkyj2O4.SelectedItem = Preferences.VideoScreen.CompressorName;
			if (omtRkyj2O4.SelectedIndex < 0) {
				omtRkyj2O4.SelectedIndex = 0;
			}
			
			KeSRKCI3nZ.Text = Preferences.VideoScreen.videoScreenExportFolder;
			XC1kQm0s5O.SetToolTip(KeSRKCI3nZ, Preferences.VideoScreen.videoScreenExportFolder);

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void VideoFreq_Exit()
		{
			Preferences.VideoScreen.VideoScreenSizeMultIdx = rCcLk8ap4Q.SelectedIndex;
			Preferences.VideoScreen.VideoScreenSize = (SizeRatios)MAILCcQBS9.SelectedIndex;
			Preferences.VideoScreen.SlowMotionFactor = (float)yRRRJJPmaZ.Value;
			Preferences.VideoScreen.ScreenAviStreamEnabled = hLpC5HBHR5.Checked;
			Preferences.VideoScreen.UseExternalAviTool = LSSLUcKhTt.Checked;
			Preferences.VideoScreen.ExternalAviTool = XC1kQm0s5O.GetToolTip(MDTLBy7v8b);
			Preferences.VideoScreen.VideoScreenMode = (VideoScreenMode)bY8RLQeuNc.SelectedIndex;
			Preferences.VideoScreen.CompressorName = omtRkyj2O4.SelectedItem.ToString();
			
			string screenFolder = KeSRKCI3nZ.Text;
			Preferences.VideoScreen.videoScreenExportFolder = Directory.Exists(screenFolder) ? screenFolder : null;

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_Export_Checked_OnChanged(object sender, System.EventArgs e)
		{
			_VS_EnableDisable(!hLpC5HBHR5.Checked);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_EnableDisable(bool tag) {
			LSSLUcKhTt.Enabled = tag;
			XWkLDSEm1i.Enabled = MDTLBy7v8b.Enabled = (tag && LSSLUcKhTt.Checked);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_UseExternalAviTool_CheckedChanged(object sender, System.EventArgs e)
		{
			XWkLDSEm1i.Enabled = MDTLBy7v8b.Enabled = LSSLUcKhTt.Checked;	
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
			openFileDialog.Dispose();
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_ExportAviExportButton_OnClick(string aviExportFile) {
			
			if (File.Exists(aviExportFile)) {
				MDTLBy7v8b.Text = Path.GetFileName(aviExportFile);
				XC1kQm0s5O.SetToolTip(MDTLBy7v8b, aviExportFile);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _VS_SlowMotionFactor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (yRRRJJPmaZ.Value <= 0.0) {
				Utilities.ShowMessage(null,
					StringTable.Get(612),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				yRRRJJPmaZ.Value = 1.0;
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
					KeSRKCI3nZ.Text = dlg.FileName;
					XC1kQm0s5O.SetToolTip(KeSRKCI3nZ, dlg.FileName);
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
			f.ShowDialog();
			f.Dispose();
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		void B3DView_Setup()
		{
			T4jLtLADha.SelectedIndex = (int)Preferences.B3DView.Marker2DDisplayMode;
			aQnRIkPMTq.Color = Preferences.B3DView.MarkerColor;
			wwXLdv2b4H.Color = Preferences.B3DView.StickColor;
			MxXRs0Z6Z5.Value = Preferences.B3DView.TrajTraceDuration;
			W8ICXohaQj.Value = Preferences.B3DView.Marker2DFontSize;
		}
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		void B3DView_Exit() {
			Preferences.B3DView.Marker2DDisplayMode = (Preferences.Marker2DDisplayModes)T4jLtLADha.SelectedIndex;
			Preferences.B3DView.MarkerColor = aQnRIkPMTq.Color;
			Preferences.B3DView.StickColor = wwXLdv2b4H.Color;
			Preferences.B3DView.TrajTraceDuration = (float)MxXRs0Z6Z5.Value;
			Preferences.B3DView.Marker2DFontSize = (int)W8ICXohaQj.Value;
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void MeasuresSetup()
		{

			yZRRBSttEm.Value = Preferences.Variables.gSmoothDegrePref;
			b18RM5cSEt.Value = Preferences.Variables.gSmoothWidthPref;
			UCPRNeLqjQ.Color = Preferences.Variables.DefColor;
			xMIRZNa8TN.Value = Preferences.Variables.Thickness;
			caqCxvLq3m.Checked = Preferences.Variables.AntiAlias;
			Fa7Rx6WW2w.SelectedIndex = (int)Preferences.Variables.TimeFormat;

			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void MeasuresExit()
		{
			Preferences.Variables.gSmoothDegrePref = (int)yZRRBSttEm.Value;
			Preferences.Variables.gSmoothWidthPref = (int)b18RM5cSEt.Value;
			Preferences.Variables.DefColor = UCPRNeLqjQ.Color;
			Preferences.Variables.Thickness = (int)xMIRZNa8TN.Value;
			Preferences.Variables.AntiAlias = caqCxvLq3m.Checked;
			Preferences.Variables.TimeFormat = (Utilities.TimeFormat)Fa7Rx6WW2w.SelectedIndex;
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		void Export_Setup()
		{
			OUECevhSRe.Checked = Preferences.Export.insertHeader;
			T6ICTsqqno.Checked = Preferences.Export.insertTimeColumn;
			a69CQE5qAH.Checked = Preferences.Export.copyAllValues;
			LOrC9xMoi0.Checked = Preferences.Export.replaceMissingValues;
			PRkCpYDqLu.Text = Preferences.Export.replacementString;
			kFeCnlZmpv.Checked = Preferences.Export.skipEmptyLines;
			DAHCf4t0o9.Checked = Preferences.Export.comma == 1;
			shMCSDrR0S.Checked = Preferences.Export.comma == 0;
			laaCYfE59s.Value = Preferences.Export.precision;
			yM3C7qjg95.Checked = Preferences.Export.timeAlwaysStartAt0;
			wloCEPq1eo.Text = Preferences.Export.defaultExportFolder;
			XC1kQm0s5O.SetToolTip(wloCEPq1eo, Preferences.Export.defaultExportFolder);


			_Export_erase_replacementString_OnEnabledChanged();
			HIMCJ8Obg5.SelectedIndex = (int)Preferences.Export.textEncoding.EncodingId;
			xnaCATZqs0.Checked = Preferences.Export.insertTimeEvents;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ExportExit()
		{
			Preferences.Export.insertHeader = OUECevhSRe.Checked;
			Preferences.Export.insertTimeColumn = T6ICTsqqno.Checked;
			Preferences.Export.copyAllValues = a69CQE5qAH.Checked;
			Preferences.Export.replaceMissingValues = LOrC9xMoi0.Checked;
			Preferences.Export.replacementString = PRkCpYDqLu.Text;
			Preferences.Export.skipEmptyLines = kFeCnlZmpv.Checked;
			Preferences.Export.comma = DAHCf4t0o9.Checked ? 1 : 0;
			Preferences.Export.precision = (int)laaCYfE59s.Value;
			Preferences.Export.timeAlwaysStartAt0 = yM3C7qjg95.Checked;
			Preferences.Export.defaultExportFolder = XC1kQm0s5O.GetToolTip(wloCEPq1eo);
			Preferences.Export.textEncoding.EncodingId = HIMCJ8Obg5.SelectedIndex;
			Preferences.Export.insertTimeEvents = xnaCATZqs0.Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Export_erase_replacementString_OnEnabledChanged() {
			if (LOrC9xMoi0.Checked) {
				PRkCpYDqLu.Enabled = true;
			}else{
				PRkCpYDqLu.Enabled = false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Export_erase_replacementString_OnEnabledChanged(object sender, System.EventArgs e) {
			_Export_erase_replacementString_OnEnabledChanged();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Export_folderButton_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog folderDlg = null;
			try {
				folderDlg = new FolderBrowserDialog();
				folderDlg.Description = Utilities.GetString(CategoryMess.Error, 629);
				folderDlg.SelectedPath = XC1kQm0s5O.GetToolTip(wloCEPq1eo);
				if (folderDlg.ShowDialog(this) == DialogResult.OK) {
					string selectedPath = folderDlg.SelectedPath;
					wloCEPq1eo.Text = selectedPath;
					XC1kQm0s5O.SetToolTip(wloCEPq1eo, selectedPath);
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
			XC1kQm0s5O.SetToolTip(wloCEPq1eo, wloCEPq1eo.Text);
		}

		#region Events

		[MethodImpl(MethodImplOptions.NoInlining)]
		void btnApply_Click(object sender, System.EventArgs e)
		{
			FormClosingEvent();
			ApplyPreferences();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void btnAccept_Click(object sender, System.EventArgs e)
		{
			FormClosingEvent();
			Preferences.PutPreferences();
			ApplyPreferences();
			Close();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void btnCancel_Click(object sender, System.EventArgs e)
		{

			Preferences.GetPreferences();
			ApplyPreferences();
			Close();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void _Capture_Validated(object sender, System.EventArgs e)
		{
			U2MkFQ7gug.Enabled = (dfBkZKyDjg.SelectedIndex != 0);
		}

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		void StorePreferencesSnapshot(PreferencesChangedEventArgs a = null)
		{
			if (a == null || a.GeneralitiesPrefChanged) {
				HqkkEsoFJT = Preferences.Generalities.Copy();
			}
			if (a == null || a.CapturePrefChanged) {
				MD4kqhHqhQ = Preferences.Capture.Copy();
			}
			if (a == null || a.PlayPrefChanged) {
				SFbkODVQXH = Preferences.Play.Copy();
			}
			if (a == null || a.PressuresPrefChanged) {
				a6QkYNEmZe = Preferences.Pressures.Copy();
			}
			if (a == null || a.MeasuresPrefChanged) {
				zhxkSFklPT = Preferences.Measures.Copy();
			}
			if (a == null || a.B3DViewPrefChanged) {
				IrHkfQXvf9 = Preferences.B3DView.Copy();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ApplyPreferences(bool startup)
		{
			if (startup)
			{
				ApplyCulture();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ApplyPreferences()
		{
            uint changedFlags = (uint) ((HqkkEsoFJT == null || HqkkEsoFJT.Equals((object) Preferences.Generalities)) ? 0 : 1);
            if (MD4kqhHqhQ != null && !MD4kqhHqhQ.Equals((object) Preferences.Capture))
                changedFlags |= 4U;
            if (SFbkODVQXH != null && !SFbkODVQXH.Equals((object) Preferences.Play))
                changedFlags |= 8U;
            if (a6QkYNEmZe != null && !a6QkYNEmZe.Equals((object) Preferences.Pressures))
                changedFlags |= 64U;
            if (zhxkSFklPT != null && !zhxkSFklPT.Equals((object) Preferences.Measures))
                changedFlags |= 32U;
            if (IrHkfQXvf9 != null && !IrHkfQXvf9.Equals((object) Preferences.B3DView))
                changedFlags |= 2048U;
            PreferencesChangedEventArgs args = new PreferencesChangedEventArgs(changedFlags);
            if (HqkkEsoFJT.culture != Preferences.Generalities.culture)
                ApplyPreferences(false);
            Preferences.OnPreferencesChanged(args);
            StorePreferencesSnapshot(args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void FixMachineCulture() {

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
			Thread.CurrentThread.CurrentUICulture = culture;
			Thread.CurrentThread.CurrentCulture = culture;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void ApplyCulture()
		{
			CultureInfo culture = null;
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
				if (Program.startup != null)
				{
					Utilities.UpdateFormToCulture(Program.startup as Form);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void SetCulture(int a) {
			if (Preferences.Generalities.culture != a) {
				Preferences.Generalities.culture = a;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && (SUNknQyfDi != null))
			{
				SUNknQyfDi.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
