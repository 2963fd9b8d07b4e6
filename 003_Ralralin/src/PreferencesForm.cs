/*
 * Moves settings between the static Preferences sections (Printing, Capture, Play, TimeEvents,
 * Measures, Pressures) and this form's controls. Load methods copy stored values into controls and
 * Save methods copy them back, converting between decimal, int, float and double, between enum
 * names and values, and between list indexes and stored numbers. Checkbox handlers keep the AOI
 * and image-format options exclusive and enable or disable dependent controls. The
 * temporary-storage and compressor dialogs and the overlay trackbar write to Preferences straight
 * away rather than waiting for a Save call, while the frame rate calculator writes back only into
 * controls. Validating handlers reject out-of-range numbers by showing a message and cancelling
 * the focus change, and drag-and-drop hands the first dropped path to LoadDroppedImage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ralralin;
using Ralralin.Application_Forms;
using Ralralin.Application_Forms.Pref;
using DraleTix;
using PelneVex;
using SAGAControlsLib1;

namespace Ralralin.Pref
{
	public partial class PreferencesForm : Form
	{
		/// <summary>
		/// Sets Copy only when every check passes: dragDropEnabled is set, the cursor is over the
		/// picture box or text box, the data has the format from MRfwC2f9ni(6618), the array is not
		/// empty, and the first entry's extension is in Preferences.ImageExtensions. Any failed
		/// check falls through to None.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ImageDropContainer_DragOver(object sender, DragEventArgs e)
		{
			if (this.dragDropEnabled)
			{
				// The screen position in e.X and e.Y is converted to imageDropContainer client
				// coordinates before it is compared with the two controls' Bounds.
				Point point = this.imageDropContainer.PointToClient(new Point(e.X, e.Y));
				if (this.imageDropPictureBox.Bounds.Contains(point) || this.imageDropTextBox.Bounds.Contains(point))
				{
					if (e.Data.GetDataPresent(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6618)))
					{
						string[] array = (string[])e.Data.GetData(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6618));
						if (array.Length > 0)
						{
							// Only the first entry is checked, and its extension is lower-cased
							// first, so a name ending in .JPG is looked up as .jpg.
							string text = Path.GetExtension(array[0]).ToLower();
							if (Preferences.ImageExtensions.Contains(text))
							{
								e.Effect = DragDropEffects.Copy;
								return;
							}
						}
					}
				}
			}
			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Relies on DragOver having set e.Effect to Copy only after all its checks passed, which
		/// is how the dragDropEnabled flag takes effect here. The position and format checks are
		/// then repeated before the path is read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ImageDropContainer_DragDrop(object sender, DragEventArgs e)
		{
			Point point = this.imageDropContainer.PointToClient(new Point(e.X, e.Y));
			if (e.Effect == DragDropEffects.Copy)
			{
				if (this.imageDropPictureBox.Bounds.Contains(point) || this.imageDropTextBox.Bounds.Contains(point))
				{
					if (e.Data.GetDataPresent(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6618)))
					{
						string[] array = (string[])e.Data.GetData(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6618));
						if (array.Length > 0)
						{
							// Only the first path is loaded, and any other dropped entries are
							// ignored.
							this.LoadDroppedImage(array[0]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies the four printing flags into their checkboxes, and SavePrintingPreferences
		/// reverses it field for field.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadPrintingPreferences()
		{
			this.printInfoCheckBox.Checked = Preferences.Printing.printInfo;
			this.printPhotoCheckBox.Checked = Preferences.Printing.printPhoto;
			this.printCommentCheckBox.Checked = Preferences.Printing.printComment;
			this.printBorderCheckBox.Checked = Preferences.Printing.printBorder;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePrintingPreferences()
		{
			Preferences.Printing.printInfo = this.printInfoCheckBox.Checked;
			Preferences.Printing.printPhoto = this.printPhotoCheckBox.Checked;
			Preferences.Printing.printComment = this.printCommentCheckBox.Checked;
			Preferences.Printing.printBorder = this.printBorderCheckBox.Checked;
		}

		/// <summary>
		/// The order of steps matters here: each checkbox is set before the call that enables the
		/// controls depending on it, because the checkbox handlers do nothing while isLoading is
		/// set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadCapturePreferences()
		{
			// The chained assignment also keeps the loaded value in
			// initialDirectShowUsedToCapture. Later edits to the checkbox do not change that
			// field.
			this.initialDirectShowUsedToCapture = this.directShowCaptureCheckBox.Checked = Preferences.Capture.DirectShowUsedToCapture;
			this.numOfCamNumericUpDown.Value = Convert.ToDecimal(Preferences.Capture.NumOfCam);
			this.defaultDurationInput.Value = Preferences.Capture.DefaultDuration;
			this.UpdateTempAviToolTip();
			// The combo is selected by the enum member's name, and SaveCapturePreferences parses
			// it back with Enum.Parse, so the combo's items must be exactly those names.
			this.captureRendererComboBox.SelectedItem = Preferences.Capture.CaptureRendererType.ToString();
			this.captureModeComboBox.SelectedIndex = Preferences.Capture.CaptureMode;
			this.onlyDVCheckBox.Checked = Preferences.Capture.OnlyDV;
			// The float frame rate is truncated to an int, so a stored 29.97 is shown as 29.
			// Saving then stores 29.0.
			this.frameRateNumericUpDown.Value = Convert.ToDecimal((int)Preferences.Capture.FrameRate);
			this.usePixelClockMaxCheckBox.Checked = Preferences.Capture.UsePixelClockMax;
			this.binningFactorComboBox.SelectedItem = Preferences.Capture.BinningFactor.ToString();
			this.aoiUsedCheckBox.Checked = Preferences.Capture.AOI_used;
			// Passing true lets EnableAoiControls decide by aoiUsedCheckBox alone, which was set
			// just above.
			this.EnableAoiControls(true);
			this.aoiWidthNumericUpDown.Value = Convert.ToDecimal(Preferences.Capture.AOI_width);
			this.aoiHeightNumericUpDown.Value = Convert.ToDecimal(Preferences.Capture.AOI_height);
			this.imageFormatComboBox.Enabled = this.imageFormatUsedCheckBox.Checked = Preferences.Capture.ImageFormatUsed;
			this.imageFormatComboBox.SelectedItem = Preferences.Capture.ImageFormatName;
			this.directShowPreviewCheckBox.Checked = Preferences.Capture.DirectShowPreviewInCapture;
			this.refreshPeriodInput.Value = Preferences.Capture.RefreshPeriod;
			// Same rule as DirectShowPreviewCheckBox_CheckedChanged: the refresh period can be
			// edited only while DirectShow preview is off.
			this.refreshPeriodLabel.Enabled = this.refreshPeriodInput.Enabled = !this.directShowPreviewCheckBox.Checked;
			this.genICamAllowSameModelCheckBox.Checked = Preferences.Capture.GenICamAllowSameModel;
			this.genICamRawSensorDataCheckBox.Checked = Preferences.Capture.GenICamRawSensorData;
			this.genICamBinningFactorComboBox.SelectedItem = Preferences.Capture.GenICamBinningFactor.ToString();
			this.genICamEgalizeAoiCheckBox.Checked = Preferences.Capture.GenICamEgalizeAOI;
			this.gigEfrequencyNumericUpDown.Value = Convert.ToDecimal((int)Preferences.Capture.GenICamFrameRate);
			// Enum values are used directly as list indexes, so the items in these combos must
			// follow the enum's order.
			this.genICamCompressModeComboBox.SelectedIndex = (int)Preferences.Capture.GenICamCompressMode;
			this.genICamTriggerExternCheckBox.Checked = Preferences.Capture.GenICamTriggerExtern;
			this.genICamTriggerActivationComboBox.SelectedIndex = (int)Preferences.Capture.GenICamTriggerActivation;
			// The stored master camera is shifted by one, so -1 selects the first entry and camera
			// 0 selects the second. SaveCapturePreferences subtracts the one again.
			this.genICamMasterCamComboBox.SelectedIndex = Preferences.Capture.GenICamMasterCam + 1;
			this.genICamAoiUsedCheckBox.Checked = Preferences.Capture.GenICamAOIused;
			this.genICamAoiWidthNumericUpDown.Value = Convert.ToDecimal(Preferences.Capture.GenICamAOIwidth);
			this.genICamAoiHeightNumericUpDown.Value = Convert.ToDecimal(Preferences.Capture.GenICamAOIheight);
			this.genICamImageFormatComboBox.Enabled = this.genICamImageFormatUsedCheckBox.Checked = Preferences.Capture.GenICamImageFormatUsed;
			this.genICamImageFormatComboBox.SelectedItem = Preferences.Capture.GenICamImageFormatName;
			this.genICamRefreshFrameRateInput.Value = Preferences.Capture.GenICamRefreshFrameRate;
			this.genICamOpenMPCheckBox.Checked = Preferences.Capture.GenICamOpenMP;
			// Applies the GenICam AOI enable rules by hand, for the same isLoading reason as the
			// AOI controls above.
			this.UpdateGenICamAoiControls();
		}

		/// <summary>
		/// Each combo read here must have a selection, because SelectedItem.ToString() on an empty
		/// selection throws before anything after it is saved.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveCapturePreferences()
		{
			Preferences.Capture.DirectShowUsedToCapture = this.directShowCaptureCheckBox.Checked;
			// Decimal.ToInt32 truncates toward zero, so a value of 2.7 would be stored as 2.
			Preferences.Capture.NumOfCam = Decimal.ToInt32(this.numOfCamNumericUpDown.Value);
			Preferences.Capture.DefaultDuration = this.defaultDurationInput.Value;
			// Enum.Parse throws if the combo text does not name a RendererTypes member.
			Preferences.Capture.CaptureRendererType = (RendererTypes)Enum.Parse(typeof(RendererTypes), this.captureRendererComboBox.SelectedItem.ToString());
			Preferences.Capture.CaptureMode = this.captureModeComboBox.SelectedIndex;
			Preferences.Capture.OnlyDV = this.onlyDVCheckBox.Checked;
			Preferences.Capture.FrameRate = Convert.ToSingle(this.frameRateNumericUpDown.Value);
			Preferences.Capture.UsePixelClockMax = this.usePixelClockMaxCheckBox.Checked;
			Preferences.Capture.BinningFactor = (BinningFactor)Enum.Parse(typeof(BinningFactor), this.binningFactorComboBox.SelectedItem.ToString());
			Preferences.Capture.AOI_used = this.aoiUsedCheckBox.Checked;
			Preferences.Capture.AOI_width = Decimal.ToInt32(this.aoiWidthNumericUpDown.Value);
			Preferences.Capture.AOI_height = Decimal.ToInt32(this.aoiHeightNumericUpDown.Value);
			Preferences.Capture.ImageFormatUsed = this.imageFormatUsedCheckBox.Checked;
			Preferences.Capture.ImageFormatName = this.imageFormatComboBox.SelectedItem.ToString();
			Preferences.Capture.DirectShowPreviewInCapture = this.directShowPreviewCheckBox.Checked;
			Preferences.Capture.RefreshPeriod = this.refreshPeriodInput.Value;
			Preferences.Capture.GenICamAllowSameModel = this.genICamAllowSameModelCheckBox.Checked;
			Preferences.Capture.GenICamRawSensorData = this.genICamRawSensorDataCheckBox.Checked;
			Preferences.Capture.GenICamBinningFactor = (BinningFactor)Enum.Parse(typeof(BinningFactor), this.genICamBinningFactorComboBox.SelectedItem.ToString());
			Preferences.Capture.GenICamEgalizeAOI = this.genICamEgalizeAoiCheckBox.Checked;
			// The GenICam frame rate is kept as a whole number, matching the int cast made when it
			// was loaded.
			Preferences.Capture.GenICamFrameRate = Decimal.ToInt32(this.gigEfrequencyNumericUpDown.Value);
			Preferences.Capture.GenICamCompressMode = (CompressMode)this.genICamCompressModeComboBox.SelectedIndex;
			Preferences.Capture.GenICamTriggerExtern = this.genICamTriggerExternCheckBox.Checked;
			Preferences.Capture.GenICamTriggerActivation = (TriggerActivations)this.genICamTriggerActivationComboBox.SelectedIndex;
			// Reverses the +1 applied in LoadCapturePreferences, so index 0 is stored as -1.
			Preferences.Capture.GenICamMasterCam = this.genICamMasterCamComboBox.SelectedIndex - 1;
			Preferences.Capture.GenICamAOIused = this.genICamAoiUsedCheckBox.Checked;
			Preferences.Capture.GenICamAOIwidth = Decimal.ToInt32(this.genICamAoiWidthNumericUpDown.Value);
			Preferences.Capture.GenICamAOIheight = Decimal.ToInt32(this.genICamAoiHeightNumericUpDown.Value);
			Preferences.Capture.GenICamImageFormatUsed = this.genICamImageFormatUsedCheckBox.Checked;
			Preferences.Capture.GenICamImageFormatName = this.genICamImageFormatComboBox.SelectedItem.ToString();
			Preferences.Capture.GenICamRefreshFrameRate = this.genICamRefreshFrameRateInput.Value;
			Preferences.Capture.GenICamOpenMP = this.genICamOpenMPCheckBox.Checked;
		}

		/// <summary>
		/// Preferences are changed through the dialog's OnTempAviStrgChanges event rather than
		/// here. The tooltip is refreshed only when the dialog returns OK.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TempAviStorageButton_Click(object sender, EventArgs e)
		{
			TempAviStrgForm tempAviStrgForm = new TempAviStrgForm(Preferences.Capture.UseDefaultTempFolderForTempAvi, Preferences.Capture.TempAviStorageFolders);
			tempAviStrgForm.OnTempAviStrgChanges += new EventHandler<TempAviStrgChangesEventArg>(this.TempAviStrgForm_OnTempAviStrgChanges);
			if (tempAviStrgForm.ShowDialog() == DialogResult.OK)
			{
				this.UpdateTempAviToolTip();
			}
		}

		/// <summary>
		/// When the default folder is chosen, the stored folder list is left as it was. Otherwise
		/// the list is emptied and refilled in place, so the existing list object is kept.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TempAviStrgForm_OnTempAviStrgChanges(object sender, TempAviStrgChangesEventArg e)
		{
			Preferences.Capture.UseDefaultTempFolderForTempAvi = e.UseDefaultTemporaryFolder;
			if (!Preferences.Capture.UseDefaultTempFolderForTempAvi)
			{
				Preferences.Capture.TempAviStorageFolders.Clear();
				Preferences.Capture.TempAviStorageFolders.AddRange(e.TempAviStorageFolders);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateTempAviToolTip()
		{
			// Shows one of two localized strings, chosen by UseDefaultTempFolderForTempAvi.
			this.toolTip.SetToolTip(this.tempAviStorageButton, Preferences.Capture.UseDefaultTempFolderForTempAvi ? Utilities.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58468)) : Utilities.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58432)));
		}

		/// <summary>
		/// Skipped while isLoading. Turning AOI on clears the image-format checkbox, whose own
		/// handler then disables the format combo. Turning AOI off leaves the image format as it
		/// was.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AoiUsedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (this.isLoading)
			{
				return;
			}
			this.EnableAoiControls(true);
			if (this.aoiUsedCheckBox.Checked)
			{
				this.imageFormatUsedCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Mirror of the AOI handler. Setting aoiUsedCheckBox to false raises its handler, which
		/// disables the AOI inputs. This does not loop: each handler clears the other checkbox only
		/// when its own is checked, so the second handler sees an unchecked box and stops.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ImageFormatUsedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.isLoading)
			{
				if (this.imageFormatUsedCheckBox.Checked)
				{
					this.aoiUsedCheckBox.Checked = false;
				}
				this.imageFormatComboBox.Enabled = this.imageFormatUsedCheckBox.Checked;
			}
		}

		/// <summary>
		/// The width, height and size label are enabled only when both the argument and
		/// aoiUsedCheckBox are true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EnableAoiControls(bool enabled)
		{
			NumericUpDown numericUpDown = this.aoiWidthNumericUpDown;
			bool flag = this.aoiSizeLabel.Enabled = (this.aoiHeightNumericUpDown.Enabled = (enabled & this.aoiUsedCheckBox.Checked));
			numericUpDown.Enabled = flag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DirectShowPreviewCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			this.refreshPeriodLabel.Enabled = this.refreshPeriodInput.Enabled = !this.directShowPreviewCheckBox.Checked;
		}

		/// <summary>
		/// Truncates the reported frame rate before showing it, so 24.9 appears as 24.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnFrameRateChanged(object sender, FrameRateEventArgs e)
		{
			this.gigEfrequencyNumericUpDown.Value = Convert.ToDecimal((int)e.FrameRate);
		}

		/// <summary>
		/// The trigger activation and master camera controls can be used only while the external
		/// trigger is checked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenICamTriggerExternCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			bool @checked = this.genICamTriggerExternCheckBox.Checked;
			this.genICamTriggerActivationLabel.Enabled = this.genICamTriggerActivationComboBox.Enabled = @checked;
			this.genICamMasterCamLabel.Enabled = this.genICamMasterCamComboBox.Enabled = @checked;
		}

		/// <summary>
		/// Skipped while isLoading. Turning GenICam AOI on clears the GenICam image-format option,
		/// following the same one-way rule as the AOI pair above.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenICamAoiUsedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.isLoading)
			{
				this.UpdateGenICamAoiControls();
				if (this.genICamAoiUsedCheckBox.Checked)
				{
					this.genICamImageFormatUsedCheckBox.Checked = false;
				}
			}
		}

		/// <summary>
		/// The calculator button is recomputed here too, because it needs either an AOI size or an
		/// image format to start from.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenICamImageFormatUsedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.isLoading)
			{
				if (this.genICamImageFormatUsedCheckBox.Checked)
				{
					this.genICamAoiUsedCheckBox.Checked = false;
				}
				this.genICamImageFormatComboBox.Enabled = this.genICamImageFormatUsedCheckBox.Checked;
				this.frameRateCalculatorButton.Enabled = (this.genICamAoiUsedCheckBox.Checked || this.genICamImageFormatUsedCheckBox.Checked);
			}
		}

		/// <summary>
		/// The equalize-AOI checkbox is disabled while an AOI is in use, but it is not unchecked,
		/// so its value is still saved.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateGenICamAoiControls()
		{
			bool @checked = this.genICamAoiUsedCheckBox.Checked;
			NumericUpDown numericUpDown = this.genICamAoiWidthNumericUpDown;
			bool flag = this.genICamAoiSizeLabel.Enabled = (this.genICamAoiHeightNumericUpDown.Enabled = @checked);
			numericUpDown.Enabled = flag;
			this.frameRateCalculatorButton.Enabled = (@checked || this.genICamImageFormatUsedCheckBox.Checked);
			this.genICamEgalizeAoiCheckBox.Enabled = !@checked;
		}

		/// <summary>
		/// Only one calculator exists at a time, and a second click brings it to the front. It
		/// starts from the AOI size if AOI is checked, otherwise from the chosen image format's
		/// size. If neither is checked, nothing opens. Setting Owner keeps the calculator above
		/// this form while it stays modeless.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FrameRateCalculatorButton_Click(object sender, EventArgs e)
		{
			if (this.frameRateCalculator != null)
			{
				this.frameRateCalculator.BringToFront();
				return;
			}
			if (this.genICamAoiUsedCheckBox.Checked)
			{
				// The arguments go in the order frame rate, height, width, and the decimal frame
				// rate is truncated to an int.
				this.frameRateCalculator = new FrameRateCalculator((int)this.gigEfrequencyNumericUpDown.Value, Decimal.ToInt32(this.genICamAoiHeightNumericUpDown.Value), Decimal.ToInt32(this.genICamAoiWidthNumericUpDown.Value));
			}
			else if (this.genICamImageFormatUsedCheckBox.Checked)
			{
				ImageFormatG imageFormatG = ImageFormatG.ImageFormatFrom(this.genICamImageFormatComboBox.SelectedItem.ToString());
				this.frameRateCalculator = new FrameRateCalculator((int)this.gigEfrequencyNumericUpDown.Value, imageFormatG.Height, imageFormatG.Width);
			}
			if (this.frameRateCalculator != null)
			{
				this.frameRateCalculator.FormClosing += new FormClosingEventHandler(this.FrameRateCalculator_FormClosing);
				this.frameRateCalculator.Owner = this;
				this.frameRateCalculator.Show();
			}
		}

		/// <summary>
		/// Values are copied back only when the user closed the calculator and ApplyOnClosing is
		/// set. The field is cleared in every case so the next click creates a new calculator. The
		/// calculator's maxima must fall within each NumericUpDown's range, because Value throws
		/// ArgumentOutOfRangeException otherwise.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FrameRateCalculator_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing && this.frameRateCalculator.ApplyOnClosing)
			{
				this.genICamAoiHeightNumericUpDown.Value = (decimal)this.frameRateCalculator.MaxAOIheight;
				this.genICamAoiWidthNumericUpDown.Value = (decimal)this.frameRateCalculator.MaxAOIWidth;
				this.gigEfrequencyNumericUpDown.Value = (decimal)this.frameRateCalculator.MaxFrameRate;
			}
			this.frameRateCalculator = null;
		}

		/// <summary>
		/// Negative durations are rejected but zero is accepted. Setting Cancel keeps the focus in
		/// the input.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DefaultDurationInput_Validating(object sender, CancelEventArgs e)
		{
			if (this.defaultDurationInput.Value < 0d)
			{
				Utilities.ShowMessage(null, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2204), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RefreshPeriodInput_Validating(object sender, CancelEventArgs e)
		{
			if (this.refreshPeriodInput.Value < 0)
			{
				Utilities.ShowMessage(null, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(2204), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// On OK, the ref arguments write the results directly into the static Preferences.Capture
		/// fields, so they take effect without SaveCapturePreferences. On Cancel they stay
		/// untouched, and the dialog is disposed either way. MjpegCompatible is shared with both
		/// GenICam compressor dialogs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CompressorButton_Click(object sender, EventArgs e)
		{
			CompressorsSelectorForm compressorsSelectorForm = new CompressorsSelectorForm(Preferences.Capture.SameCompressorForAllCameras, Preferences.Capture.CompressorName, Preferences.Capture.CompressionQuality, Preferences.Capture.CompressorsNames, Preferences.Capture.CompressionsQualities, Preferences.Capture.MjpegCompatible);
			if (compressorsSelectorForm.ShowDialog() == DialogResult.OK)
			{
				compressorsSelectorForm.GetValues(ref Preferences.Capture.SameCompressorForAllCameras, ref Preferences.Capture.CompressorName, ref Preferences.Capture.CompressionQuality, ref Preferences.Capture.CompressorsNames, ref Preferences.Capture.CompressionsQualities, ref Preferences.Capture.MjpegCompatible);
			}
			compressorsSelectorForm.Dispose();
		}

		/// <summary>
		/// Unlike the refresh period, zero is rejected here as well as negative values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenICamRefreshFrameRateInput_Validating(object sender, CancelEventArgs e)
		{
			if (this.genICamRefreshFrameRateInput.Value <= 0)
			{
				Utilities.ShowMessage(null, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58498), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Index 0 enables only the real-time compression panel, and any other index enables only
		/// the other panel.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenICamCompressModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool flag = this.genICamCompressModeComboBox.SelectedIndex == 0;
			this.genICamRealTimeCompressionPanel.Enabled = flag;
			this.genICamCompressionPanel.Enabled = !flag;
		}

		/// <summary>
		/// Same pattern as CompressorButton_Click, but it fills the GenICam real-time compressor
		/// fields.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenICamRTCompressorButton_Click(object sender, EventArgs e)
		{
			CompressorsSelectorForm compressorsSelectorForm = new CompressorsSelectorForm(Preferences.Capture.GenICamSameRTCompressorForAllCameras, Preferences.Capture.GenICamCompressorType, Preferences.Capture.GenICamRTCompQuality, Preferences.Capture.GenICamRTCompressorsTypes, Preferences.Capture.GenICamRTCompressionsQualities, Preferences.Capture.MjpegCompatible);
			if (compressorsSelectorForm.ShowDialog() == DialogResult.OK)
			{
				compressorsSelectorForm.GetValues(ref Preferences.Capture.GenICamSameRTCompressorForAllCameras, ref Preferences.Capture.GenICamCompressorType, ref Preferences.Capture.GenICamRTCompQuality, ref Preferences.Capture.GenICamRTCompressorsTypes, ref Preferences.Capture.GenICamRTCompressionsQualities, ref Preferences.Capture.MjpegCompatible);
			}
			compressorsSelectorForm.Dispose();
		}

		/// <summary>
		/// Same pattern again, for the GenICam non-real-time compressor fields.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenICamCompressorButton_Click(object sender, EventArgs e)
		{
			CompressorsSelectorForm compressorsSelectorForm = new CompressorsSelectorForm(Preferences.Capture.GenICamSameCompressorForAllCameras, Preferences.Capture.GenICamCompressorName, Preferences.Capture.GenICamCompQuality, Preferences.Capture.GenICamCompressorsNames, Preferences.Capture.GenICamCompressionsQualities, Preferences.Capture.MjpegCompatible);
			if (compressorsSelectorForm.ShowDialog() == DialogResult.OK)
			{
				compressorsSelectorForm.GetValues(ref Preferences.Capture.GenICamSameCompressorForAllCameras, ref Preferences.Capture.GenICamCompressorName, ref Preferences.Capture.GenICamCompQuality, ref Preferences.Capture.GenICamCompressorsNames, ref Preferences.Capture.GenICamCompressionsQualities, ref Preferences.Capture.MjpegCompatible);
			}
			compressorsSelectorForm.Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadPlayPreferences()
		{
			this.playRendererComboBox.SelectedItem = Preferences.Play.PlayRendererType.ToString();
			this.aspectRatioAdjustCheckBox.Checked = Preferences.Play.AspectRatioAdjust;
			this.yuvRenderingCheckBox.Checked = Preferences.Play.YuvRendering;
			this.deinterlaceModeComboBox.SelectedIndex = Preferences.Play.DeinterlaceMode;
			this.upperFieldFirstCheckBox.Checked = Preferences.Play.UpperFieldFirst;
			// Transparency is stored as a 0 to 1 fraction and scaled to whole trackbar steps with
			// truncation, so 0.257 becomes 25.7 and then 25.
			this.overlayTransparencyTrackBar.Value = (int)(Preferences.Play.OverlayTransparency * 100f);
			this.videosPlayThemselvesCheckBox.Checked = Preferences.Play.VideosPlayThemselves;
			this.delayAfterTimeEventInput.Value = Preferences.Play.DelayAfterTimeEventPositionning;
			this.timeFormatComboBox.SelectedIndex = (int)Preferences.Play.TimeFormat;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePlayPreferences()
		{
			Preferences.Play.PlayRendererType = (RendererTypes)Enum.Parse(typeof(RendererTypes), this.playRendererComboBox.SelectedItem.ToString());
			Preferences.Play.AspectRatioAdjust = this.aspectRatioAdjustCheckBox.Checked;
			Preferences.Play.YuvRendering = this.yuvRenderingCheckBox.Checked;
			Preferences.Play.DeinterlaceMode = this.deinterlaceModeComboBox.SelectedIndex;
			Preferences.Play.UpperFieldFirst = this.upperFieldFirstCheckBox.Checked;
			// Reverses the scaling: a trackbar value of 25 is stored as 0.25.
			Preferences.Play.OverlayTransparency = (float)this.overlayTransparencyTrackBar.Value / 100f;
			Preferences.Play.VideosPlayThemselves = this.videosPlayThemselvesCheckBox.Checked;
			Preferences.Play.DelayAfterTimeEventPositionning = this.delayAfterTimeEventInput.Value;
			Preferences.Play.TimeFormat = (Utilities.TimeFormat)this.timeFormatComboBox.SelectedIndex;
		}

		/// <summary>
		/// Writes straight into Preferences on every change, including when LoadPlayPreferences
		/// sets a different Value, so the stored transparency follows the trackbar without a Save.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OverlayTransparencyTrackBar_ValueChanged(object sender, EventArgs e)
		{
			Preferences.Play.OverlayTransparency = (float)this.overlayTransparencyTrackBar.Value / 100f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadTimeEventsPreferences()
		{
			// The stored floats widen to double for the FloatTextBox inputs, and
			// SaveTimeEventsPreferences narrows them back to float.
			this.timeBeforeFloatTextBox.Value = (double)Preferences.TimeEvents.TimeBefore;
			this.timeAfterFloatTextBox.Value = (double)Preferences.TimeEvents.TimeAfter;
			this.waitingTimeFloatTextBox.Value = (double)Preferences.TimeEvents.WaitingTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveTimeEventsPreferences()
		{
			Preferences.TimeEvents.TimeBefore = (float)this.timeBeforeFloatTextBox.Value;
			Preferences.TimeEvents.TimeAfter = (float)this.timeAfterFloatTextBox.Value;
			Preferences.TimeEvents.WaitingTime = (float)this.waitingTimeFloatTextBox.Value;
		}

		/// <summary>
		/// Shared by several inputs. The sender is cast with as, so this handler must be attached
		/// only to FloatTextBox controls. Zero passes and only negative values are rejected.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void NonNegativeFloatTextBox_Validating(object sender, CancelEventArgs e)
		{
			if ((sender as FloatTextBox).Value < 0d)
			{
				Utilities.ShowMessage(null, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58528), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Stricter twin of NonNegativeFloatTextBox_Validating: zero is rejected too, with a
		/// different message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PositiveFloatTextBox_Validating(object sender, CancelEventArgs e)
		{
			if ((sender as FloatTextBox).Value <= 0d)
			{
				Utilities.ShowMessage(null, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58574), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadMeasuresPreferences()
		{
			this.horizRefPenColorPicker.Color = Preferences.Measures.HorizRef_PenColor;
			this.distancePenColorPicker.Color = Preferences.Measures.Distance_PenColor;
			this.angle3PPenColorPicker.Color = Preferences.Measures.Angle3P_PenColor;
			this.angleHVPenColorPicker.Color = Preferences.Measures.AngleHV_PenColor;
			this.distanceTextColorPicker.Color = Preferences.Measures.Distance_TextColor;
			this.angle3PTextColorPicker.Color = Preferences.Measures.Angle3P_TextColor;
			this.angleHVTextColorPicker.Color = Preferences.Measures.AngleHV_TextColor;
			this.angle3PPieColorPicker.Color = Preferences.Measures.Angle3P_PieColor;
			this.angleHVPieColorPicker.Color = Preferences.Measures.AngleHV_PieColor;
			this.distanceDefUnitTextBox.Text = Preferences.Measures.Distance_DefUnit;
			this.angle3PDefUnitTextBox.Text = Preferences.Measures.Angle3P_DefUnit;
			this.angleHVDefUnitTextBox.Text = Preferences.Measures.AngleHV_DefUnit;
			this.clearDynMeasuresOnCaptureCheckBox.Checked = Preferences.Measures.ClearDynMeasuresOnCapture;
			// The stored font size is shown as a decimal, and SaveMeasuresPreferences truncates it
			// back with Decimal.ToInt32.
			this.measuresFontSizeNumericUpDown.Value = (decimal)Preferences.Measures.MeasuresFontSize;
			this.antiAliasCheckBox.Checked = Preferences.Measures.AntiAlias;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveMeasuresPreferences()
		{
			Preferences.Measures.HorizRef_PenColor = this.horizRefPenColorPicker.Color;
			Preferences.Measures.Distance_PenColor = this.distancePenColorPicker.Color;
			Preferences.Measures.Angle3P_PenColor = this.angle3PPenColorPicker.Color;
			Preferences.Measures.AngleHV_PenColor = this.angleHVPenColorPicker.Color;
			Preferences.Measures.Distance_TextColor = this.distanceTextColorPicker.Color;
			Preferences.Measures.Angle3P_TextColor = this.angle3PTextColorPicker.Color;
			Preferences.Measures.AngleHV_TextColor = this.angleHVTextColorPicker.Color;
			Preferences.Measures.Angle3P_PieColor = this.angle3PPieColorPicker.Color;
			Preferences.Measures.AngleHV_PieColor = this.angleHVPieColorPicker.Color;
			Preferences.Measures.Distance_DefUnit = this.distanceDefUnitTextBox.Text;
			Preferences.Measures.Angle3P_DefUnit = this.angle3PDefUnitTextBox.Text;
			Preferences.Measures.AngleHV_DefUnit = this.angleHVDefUnitTextBox.Text;
			Preferences.Measures.ClearDynMeasuresOnCapture = this.clearDynMeasuresOnCaptureCheckBox.Checked;
			Preferences.Measures.MeasuresFontSize = Decimal.ToInt32(this.measuresFontSizeNumericUpDown.Value);
			Preferences.Measures.AntiAlias = this.antiAliasCheckBox.Checked;
		}

		/// <summary>
		/// Copies two colors, the default folder path and the video-frames flag into their
		/// controls.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadPressuresPreferences()
		{
			this.pressuresBackColorPicker.Color = Preferences.Pressures.backColor;
			this.coPLineColorPicker.Color = Preferences.Pressures.CoPLineColor;
			this.defaultPressuresFolderTextBox.Text = Preferences.Pressures.defaultPressuresFolder;
			this.videoFramesOnlyCheckBox.Checked = Preferences.Pressures.videoFramesOnly;
		}
	}
}
