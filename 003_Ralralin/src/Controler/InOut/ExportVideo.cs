/*
 * Turns a numbered sequence of captured image files into a video in one of two ways, both run on a
 * worker thread. With compression, the images are first written to a temporary AVI by ImagesToAvi;
 * if a compressor is selected, Compress2Avi re-encodes that file into the chosen .avi, otherwise
 * the temporary file is renamed to it. Without compression, the images are copied into a folder
 * named after the chosen file. Workers report through SetInfo, SetProgress and EnableButton, which
 * marshal onto the UI thread with BeginInvoke. WndProc forwards graph notifications to whichever
 * converter is live, and closing the form can delete the source images.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DraleTix;
using Ralralin.Pref;
using Ralralin.Registering;
using Microsoft.WindowsAPICodePack.Dialogs;
using SAGAControlsLib1;

namespace Ralralin.InOut
{
	public class ExportVideo : Form
	{
		private RadioButton rbNoCompress;
		private RadioButton rbCompress;
		private Label label1;
		private Button bnOpenSaveVideoDialog;
		private ComboBox cbCompressorList;
		private Label label2;
		private string strNoCompressText;
		private ProgressBar pr_ExportVideo;
		private IntegerTextBox txtKeyFrameRate;
		private IntegerTextBox txtFramesPerKeyFrame;
		private TrackBar trbQuality;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private GroupBox grpCompressorSetting;
		private ToolTip toolTip;
		private Label label8;
		private Label label7;
		private System.ComponentModel.IContainer components;
		private Button btnExport;
		private Button btnClose;
		private Label lblState;
		private Label lblInfo;
		private FloatTextBox txtFrameRate;
		private Label lblFrameRate;

		private string strImagesFolder;
		private string strImageFileExtension;
		private string tmpAviFile;
		/// <summary>
		/// Default only; the constructor overwrites it with deleteSrc.
		/// </summary>
		private bool isDelSrc = true;
		private ImagesToAvi imagesToAvi;
		private Compress2Avi compress2Avi;
		/// <summary>
		/// Static, so the last selection is kept across instances of the dialog; it is written
		/// whenever the combo selection changes.
		/// </summary>
		private static int selectedCompressorIndex;

		private Size imSize;
		private int nbFrames;
		private string strConvertedPath;
		private string outputFile;
		private string inputFile;
		private Thread exportThread;
		private Thread exportThread2;
		/// <summary>
		/// Static start folder for the save dialog, shared by every instance and updated to the
		/// folder of each chosen file.
		/// </summary>
		private static string videoScreenExportFolder = Preferences.VideoScreen.videoScreenExportFolder;
		/// <summary>
		/// SrcImageFileBaseName is a path prefix: frame 12 with extension ".bmp" is read from
		/// prefix + "signal00012.bmp". nbFrames and imSize describe that sequence.
		/// </summary>
		public ExportVideo(string SrcImageFileBaseName, string extension, Size imSize, int nbFrames, double imageRate, bool deleteSrc)
		{
			isDelSrc = true;
			
			this.strImagesFolder = SrcImageFileBaseName;
			this.strImageFileExtension = extension;
			this.isDelSrc = deleteSrc;
			this.imSize = imSize;
			this.nbFrames = nbFrames;
			InitializeComponent();
			
			this.Icon = CameraMix.Properties.Resources.InOut.MainIcon;
			
			var compressors = DraleTix.Utilities.GetVideoCompressors();
			string[] tabCompressors = new string[compressors.Count];
			compressors.CopyTo(tabCompressors, 0);
			
			strNoCompressText = Utilities.GetString(Strings.NoCompress);
			
			// The no-compression entry sits at index 0, so real compressors start at index 1.
			cbCompressorList.Items.Add(strNoCompressText);
			cbCompressorList.Items.AddRange(tabCompressors);
			
			// Selecting by name raises SelectedIndexChanged, which loads that compressor's
			// settings. If the name is not in the list, SelectedItem stays null and index 0 is
			// used.
			cbCompressorList.SelectedItem = Preferences.VideoScreen.CompressorName;
			if(cbCompressorList.SelectedItem == null)
				cbCompressorList.SelectedIndex = selectedCompressorIndex = 0;
			// Changing the radio buttons runs RbCompressCheckedChanged, which enables or disables
			// the compression controls.
			rbNoCompress.Checked = !Preferences.VideoScreen.AviExport;
			// Replaces the designer default of 100 with the capture's image rate.
			txtFrameRate.Value = imageRate;
			SetInfo(null);
			
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(ExportVideo));
			this.rbNoCompress = new System.Windows.Forms.RadioButton();
			this.rbCompress = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.bnOpenSaveVideoDialog = new System.Windows.Forms.Button();
			this.cbCompressorList = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pr_ExportVideo = new System.Windows.Forms.ProgressBar();
			this.txtKeyFrameRate = new SAGAControlsLib1.IntegerTextBox(this.components);
			this.txtFramesPerKeyFrame = new SAGAControlsLib1.IntegerTextBox(this.components);
			this.trbQuality = new System.Windows.Forms.TrackBar();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.grpCompressorSetting = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnExport = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblState = new System.Windows.Forms.Label();
			this.lblInfo = new System.Windows.Forms.Label();
			this.txtFrameRate = new SAGAControlsLib1.FloatTextBox(this.components);
			this.lblFrameRate = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.trbQuality)).BeginInit();
			this.grpCompressorSetting.SuspendLayout();
			this.SuspendLayout();
			// 
			// rbNoCompress
			// 
			resources.ApplyResources(this.rbNoCompress, "rbNoCompress");
			this.rbNoCompress.Name = "rbNoCompress";
			// 
			// rbCompress
			// 
			resources.ApplyResources(this.rbCompress, "rbCompress");
			this.rbCompress.Checked = true;
			this.rbCompress.Name = "rbCompress";
			this.rbCompress.TabStop = true;
			this.rbCompress.CheckedChanged += new System.EventHandler(this.RbCompressCheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// bnOpenSaveVideoDialog
			// 
			resources.ApplyResources(this.bnOpenSaveVideoDialog, "bnOpenSaveVideoDialog");
			this.bnOpenSaveVideoDialog.Name = "bnOpenSaveVideoDialog";
			this.toolTip.SetToolTip(this.bnOpenSaveVideoDialog, resources.GetString("bnOpenSaveVideoDialog.ToolTip"));
			this.bnOpenSaveVideoDialog.Click += new System.EventHandler(this.BnOpenSaveVideoDialogClick);
			// 
			// cbCompressorList
			// 
			resources.ApplyResources(this.cbCompressorList, "cbCompressorList");
			this.cbCompressorList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCompressorList.Name = "cbCompressorList";
			this.toolTip.SetToolTip(this.cbCompressorList, resources.GetString("cbCompressorList.ToolTip"));
			this.cbCompressorList.SelectedIndexChanged += new System.EventHandler(this.CbCompressorListSelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// pr_ExportVideo
			// 
			resources.ApplyResources(this.pr_ExportVideo, "pr_ExportVideo");
			this.pr_ExportVideo.Name = "pr_ExportVideo";
			// 
			// txtKeyFrameRate
			// 
			resources.ApplyResources(this.txtKeyFrameRate, "txtKeyFrameRate");
			this.txtKeyFrameRate.Name = "txtKeyFrameRate";
			this.toolTip.SetToolTip(this.txtKeyFrameRate, resources.GetString("txtKeyFrameRate.ToolTip"));
			this.txtKeyFrameRate.Value = 25;
			// 
			// txtFramesPerKeyFrame
			// 
			resources.ApplyResources(this.txtFramesPerKeyFrame, "txtFramesPerKeyFrame");
			this.txtFramesPerKeyFrame.Name = "txtFramesPerKeyFrame";
			this.toolTip.SetToolTip(this.txtFramesPerKeyFrame, resources.GetString("txtFramesPerKeyFrame.ToolTip"));
			this.txtFramesPerKeyFrame.Value = 5;
			// 
			// trbQuality
			// 
			resources.ApplyResources(this.trbQuality, "trbQuality");
			this.trbQuality.Name = "trbQuality";
			this.toolTip.SetToolTip(this.trbQuality, resources.GetString("trbQuality.ToolTip"));
			this.trbQuality.Value = 5;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// grpCompressorSetting
			// 
			this.grpCompressorSetting.Controls.Add(this.label8);
			this.grpCompressorSetting.Controls.Add(this.label7);
			this.grpCompressorSetting.Controls.Add(this.txtKeyFrameRate);
			this.grpCompressorSetting.Controls.Add(this.trbQuality);
			this.grpCompressorSetting.Controls.Add(this.label4);
			this.grpCompressorSetting.Controls.Add(this.label5);
			this.grpCompressorSetting.Controls.Add(this.cbCompressorList);
			this.grpCompressorSetting.Controls.Add(this.label2);
			this.grpCompressorSetting.Controls.Add(this.txtFramesPerKeyFrame);
			this.grpCompressorSetting.Controls.Add(this.label3);
			this.grpCompressorSetting.Controls.Add(this.label6);
			this.grpCompressorSetting.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grpCompressorSetting, "grpCompressorSetting");
			this.grpCompressorSetting.Name = "grpCompressorSetting";
			this.grpCompressorSetting.TabStop = false;
			this.toolTip.SetToolTip(this.grpCompressorSetting, resources.GetString("grpCompressorSetting.ToolTip"));
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Name = "btnExport";
			this.toolTip.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
			this.btnExport.Click += new System.EventHandler(this.BtnExportClick);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.toolTip.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
			this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
			// 
			// lblState
			// 
			resources.ApplyResources(this.lblState, "lblState");
			this.lblState.Name = "lblState";
			// 
			// lblInfo
			// 
			resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.Name = "lblInfo";
			// 
			// txtFrameRate
			// 
			resources.ApplyResources(this.txtFrameRate, "txtFrameRate");
			this.txtFrameRate.Name = "txtFrameRate";
			this.txtFrameRate.Value = 100;
			this.txtFrameRate.Validating += new System.ComponentModel.CancelEventHandler(this.TxtFrameRateValidating);
			// 
			// lblFrameRate
			// 
			resources.ApplyResources(this.lblFrameRate, "lblFrameRate");
			this.lblFrameRate.Name = "lblFrameRate";
			// 
			// ExportVideo
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.txtFrameRate);
			this.Controls.Add(this.lblFrameRate);
			this.Controls.Add(this.lblState);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.grpCompressorSetting);
			this.Controls.Add(this.pr_ExportVideo);
			this.Controls.Add(this.bnOpenSaveVideoDialog);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.rbCompress);
			this.Controls.Add(this.rbNoCompress);
			this.Controls.Add(this.lblInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportVideo";
			((System.ComponentModel.ISupportInitialize)(this.trbQuality)).EndInit();
			this.grpCompressorSetting.ResumeLayout(false);
			this.grpCompressorSetting.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		void RbCompressCheckedChanged(object sender, EventArgs e)
		{
			bool check = rbCompress.Checked;
			lblFrameRate.Enabled = txtFrameRate.Enabled = check;
			grpCompressorSetting.Enabled = check;
			pr_ExportVideo.Enabled = check;
		}
		
		void BnOpenSaveVideoDialogClick(object sender, EventArgs e)
		{
			// Nothing is exported unless the rights check returns OK.
			if(AboutForm.IsVisible(Rights.SaveImages) != DialogResult.OK) return;
			try
			{
				using(var saveFileVideoDlg = new CommonSaveFileDialog())
				{
					if(videoScreenExportFolder == null)
						videoScreenExportFolder = Preferences.VideoScreen.VideoScreenExportFolder;
					saveFileVideoDlg.Title = Utilities.GetString(Strings.SelectVideoOutputDirectory);
					saveFileVideoDlg.InitialDirectory = videoScreenExportFolder;
					saveFileVideoDlg.Filters.Add(new CommonFileDialogFilter(Utilities.GetString(Strings.VideoFiles), @"*.avi"));
					saveFileVideoDlg.DefaultExtension = saveFileVideoDlg.Filters[0].Extensions[0];
					saveFileVideoDlg.AlwaysAppendDefaultExtension = true;
					saveFileVideoDlg.DefaultFileName = Program.startup.CurrentDocument.Name_TestNum;
					saveFileVideoDlg.OverwritePrompt = true;
					if(saveFileVideoDlg.ShowDialog(this.Handle) == CommonFileDialogResult.Ok)
					{
						// Locks file and mode selection and enables btnExport, which from now on
						// cancels the running export.
						EnableButton(true);
						videoScreenExportFolder = Path.GetDirectoryName(saveFileVideoDlg.FileName);
						if(rbCompress.Checked)
						{
							// Example: choosing "clip.avi" writes the uncompressed AVI to
							// "clip.tmp" (outputFile), and the final result goes to "clip.avi"
							// (inputFile).
							outputFile = Path.GetDirectoryName(saveFileVideoDlg.FileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(saveFileVideoDlg.FileName) + ".tmp";
							inputFile = saveFileVideoDlg.FileName;
							if(File.Exists(inputFile)) File.Delete(inputFile);
							// Built before the thread starts, so a compressor failure throws here
							// and reaches the catch below rather than the worker.
							CreateComp2Avi();
							exportThread = new Thread(export);
							exportThread.Start();
						}
						else
						{
							// In this mode the chosen file name becomes a directory that receives
							// the copied images.
							strConvertedPath = saveFileVideoDlg.FileName;
							exportThread2 = new Thread(exportNoCompression);
							exportThread2.Start();
						}
					}
				}
			}
			catch(Exception exc)
			{
				ShowExportError(exc);
			}
		}

		private void ShowExportError(Exception exc)
		{
			// Safe to call from worker threads; the call is reposted to the UI thread.
			if(InvokeRequired) { BeginInvoke(new Action<Exception>(ShowExportError), exc); return; }
			MessageBox.Show(this, exc.Message, Utilities.GetErrorMessage(Errors.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
			EnableButton(false);
		}

		private void EnableButton(bool enabled)
		{
			if(InvokeRequired) { BeginInvoke(new Action<bool>(EnableButton), enabled); return; }
			// true means an export is running: only btnExport (cancel) stays active. false
			// restores the idle state.
			btnClose.Enabled = !enabled;
			bnOpenSaveVideoDialog.Enabled = !enabled;
			btnExport.Enabled = enabled;
			rbNoCompress.Enabled = !enabled;
			rbCompress.Enabled = !enabled;
		}

		private void SetProgress(int value, int maximum)
		{
			if(InvokeRequired) { BeginInvoke(new Action<int, int>(SetProgress), value, maximum); return; }
			// Either argument can be -1 to leave it unchanged. For example, SetProgress(-1, 250)
			// sets only the maximum. The value is clamped to the maximum.
			if(maximum >= 0) pr_ExportVideo.Maximum = maximum;
			if(value >= 0) pr_ExportVideo.Value = Math.Min(value, pr_ExportVideo.Maximum);
		}
		
		/// <summary>
		/// Acts as cancel: aborts the worker, releases any converter, then deletes the partial
		/// output of whichever mode was running.
		/// </summary>
		void BtnExportClick(object sender, EventArgs e)
		{
			
			if(rbCompress.Checked)
			{
				if(exportThread != null && exportThread.IsAlive) { exportThread.Abort(); exportThread.Join(); }
				
				if(imagesToAvi != null)
				{
					imagesToAvi.Dispose();
					imagesToAvi = null;
				}
				if(compress2Avi != null)
				{
					compress2Avi.Dispose();
					compress2Avi = null;
				}
				if(File.Exists(outputFile)) File.Delete(outputFile);
				if(File.Exists(inputFile)) File.Delete(inputFile);
			}
			else
			{
				if(exportThread2 != null && exportThread2.IsAlive) { exportThread2.Abort(); exportThread2.Join(); }
				if(Directory.Exists(strConvertedPath))
				{
					// Rebuilds the same destination names exportNoCompression uses and deletes
					// them until the first index that is missing.
					var directory = strConvertedPath + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(strConvertedPath);
					int cur = 0;
					string dest;
					while(File.Exists(dest = directory + '_' + cur.ToString() + strImageFileExtension))
					{
						File.Delete(dest);
						cur++;
					}
					// Non-recursive, so this throws if the folder still holds other files.
					Directory.Delete(strConvertedPath);
				}
			}
			// Posted to the message queue, so the status and buttons update after this handler
			// returns.
			BeginInvoke(new Action(() => { SetInfo(Strings.InfoExportCanceled); EnableButton(false); }));
		}
		
		/// <summary>
		/// nbFrames only sets the progress maximum; copying stops at the first missing index. Frame
		/// 7 of "clip" becomes "clip_7" plus the extension, with no zero padding.
		/// </summary>
		void exportNoCompression()
		{
			try
			{
				SetInfo(Strings.InfoExportVideo);
				SetProgress(-1, nbFrames);
				Directory.CreateDirectory(strConvertedPath);
				var directory = strConvertedPath + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(strConvertedPath);
				int cur = 0;
				string destFile;
				string srcFile;
				while(File.Exists(srcFile = strImagesFolder + "signal" + cur.ToString("00000") + strImageFileExtension))
				{
					destFile = directory + '_' + cur.ToString() + strImageFileExtension;
					File.Copy(srcFile, destFile);
					SetProgress(cur, -1);
					cur++;
				}
				
				EnableButton(false);
				SetInfo(null);
				Utilities.PlaySound(kSound.Completed);
			}
			catch(ThreadAbortException)
			{
			}
			catch(Exception exc)
			{
				ShowExportError(exc);
			}
		}
		
		/// <summary>
		/// Two stages: build the temporary AVI, then compress or rename it. A failed first stage
		/// skips the second.
		/// </summary>
		void export()
		{
			try
			{
				bool success;
				if(success = WaitForImageToAviEnd(outputFile))
				{
					// With no compressor chosen, the temporary AVI is simply renamed to the final
					// name.
					if(compress2Avi != null)
						success = WaitForCompress2AviEnd(outputFile, inputFile, true);
					else
						File.Move(outputFile, inputFile);
				}
				// Resets the bar whether the export succeeded or not.
				SetProgress(0, -1);
				EnableButton(false);
				if(success)
				{
					SetInfo(null);
					Utilities.PlaySound(kSound.Completed);
				}
				else
					Utilities.PlaySound(kSound.Error);
			}
			catch(ThreadAbortException)
			{
			}
			catch(Exception exc)
			{
				ShowExportError(exc);
			}
		}

		
		/// <summary>
		/// Progress runs in milliseconds of video. For example, 250 frames at 25 fps gives a
		/// maximum of 10000. TxtFrameRateValidating rejects rates of zero or below.
		/// </summary>
		bool WaitForImageToAviEnd(string outputFileName)
		{
			double duration;
			
			double cur = 0;
			try
			{
				SetInfo(Strings.InfoConvertingImages);
				imagesToAvi = new ImagesToAvi(IntPtr.Zero, false);
				imagesToAvi.InitWriter(strImagesFolder + "signal00000" + strImageFileExtension, nbFrames, txtFrameRate.Value, this.imSize, outputFileName, false);

				duration = (int)(nbFrames * 1000 / txtFrameRate.Value);
				SetProgress(-1, (int)duration);
				// Polls every 100 ms and skips positions beyond the computed duration.
				while(!imagesToAvi.WaitForCompletion(100))
				{
					imagesToAvi.GetCurrentPosition(ref cur);
					if(duration >= cur) SetProgress((int)(cur), -1);
				}
				
				imagesToAvi.Dispose();
				imagesToAvi = null;
				return true;
			}
			catch
			{
				// On any failure the writer is released and the field cleared, so WndProc stops
				// forwarding events to it.
				if(imagesToAvi != null)
				{
					imagesToAvi.Dispose();
					imagesToAvi = null;
				}
				SetInfo(Strings.ErrorConvertingImages);
				return false;
			}
		}
		
		bool WaitForCompress2AviEnd(string outputFileName, string cAviFileName, bool deleteTempFile)
		{
			double d = new double();
			double cur = 0;
			try
			{
				SetInfo(Strings.InfoCompressingFile);
				// A result of 0 means the compression started; any other value skips waiting and
				// reports an error.
				int cr = compress2Avi.CompressToFile(outputFileName, cAviFileName);
				compress2Avi.GetDuration(ref d);
				SetProgress(0, (int)d);
				if(cr == 0)
				{
					while(!compress2Avi.WaitForCompletion(100))
					{
						compress2Avi.GetCurrentPosition(ref cur);
						SetProgress((int)(cur), -1);
					};
				}
				else SetInfo(Strings.ErrorCompressingFile);
				compress2Avi.Dispose();
				compress2Avi = null;
				
				//Delete temp file (old compressed file)
				if(deleteTempFile) File.Delete(outputFileName);
				// The temporary file is deleted even when compression failed.
				return cr == 0;
			}
			catch
			{
				// Relies on compress2Avi having been set by CreateComp2Avi before the worker
				// started.
				compress2Avi.Dispose();
				compress2Avi = null;
				SetInfo(Strings.ErrorCompressingFile);
				return false;
			}
		}

		
		
		
		void CbCompressorListSelectedIndexChanged(object sender, EventArgs e)
		{
			selectedCompressorIndex = cbCompressorList.SelectedIndex;
			SetCompressorPropertyEditor();
		}
		
		/// <summary>
		/// Creates a throwaway compressor only to read its default key-frame rate, frames per key
		/// frame and quality into the controls, then always releases it in finally. The one used
		/// for export is built by CreateComp2Avi. Quality is scaled by ten, so 0.75 shows as 7. A
		/// setting the compressor cannot report disables its control.
		/// </summary>
		void SetCompressorPropertyEditor()
		{
			var name = cbCompressorList.Text;

			if(compress2Avi != null)
			{
				compress2Avi.Dispose();
				compress2Avi = null;
			}
			
			if(name.Equals(strNoCompressText)) return;

			try
			{
				compress2Avi = new Compress2Avi(IntPtr.Zero, false);
				if(compress2Avi.CreateCompressorFilter(name) == 0)
				{
					int cr;
					int interval = 0;
					double quality = 0;
					if(compress2Avi.CreateCompPropEditor() == 0)
					{
						cr = compress2Avi.GetKeyFrameRate(ref interval);
						if(cr == 0)
						{
							txtKeyFrameRate.Enabled = true;
							txtKeyFrameRate.Value = interval;
						}
						else txtKeyFrameRate.Enabled = false;
						
						cr = compress2Avi.GetFramesPerKeyFrame(ref interval);
						if(cr == 0)
						{
							txtFramesPerKeyFrame.Enabled = true;
							txtFramesPerKeyFrame.Value = interval;
						}
						else txtFramesPerKeyFrame.Enabled = false;
						
						cr = compress2Avi.GetQuality(ref quality);
						if(cr == 0)
						{
							trbQuality.Enabled = true;
							trbQuality.Value = (int)Math.Floor(quality * 10);
						}
						else trbQuality.Enabled = false;
					}
				}
				else
				{
					Utilities.ShowMessage(null, Strings.ErrorCreateFilter, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch
			{
				Utilities.ShowMessage(null, Strings.ErrorCreateFilter, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Falls back to the no-compression entry after a compressor fails to load.
				cbCompressorList.Text = strNoCompressText;
			}
			finally
			{
				if(compress2Avi != null)
				{
					compress2Avi.Dispose();
					compress2Avi = null;
				}
			}
		}

		/// <summary>
		/// Builds the compressor used for export from the current control values; a quality setting
		/// of 7 becomes 0.7. Every failure, including a filter that cannot be created, is thrown
		/// again as one generic error for the caller to show.
		/// </summary>
		void CreateComp2Avi()
		{
			var name = cbCompressorList.Text;
			
			if(compress2Avi != null)
			{
				compress2Avi.Dispose();
				compress2Avi = null;
			}

			if(name.Equals(strNoCompressText)) return;
			
			try
			{
				compress2Avi = new Compress2Avi(IntPtr.Zero, false);
				compress2Avi.B264Params = Preferences.VideoScreen.B264params;
				if(compress2Avi.CreateCompressorFilter(name) == 0)
				{
					compress2Avi.SetKeyFrameRate(txtKeyFrameRate.Value);
					compress2Avi.SetFramesPerKeyFrame(txtFramesPerKeyFrame.Value);
					compress2Avi.SetQuality((double)trbQuality.Value / 10.0);
				}
				else throw new Exception(Utilities.GetErrorMessage(Errors.ErrorCreateFilter));
			}
			catch
			{
				if(compress2Avi != null)
				{
					compress2Avi.Dispose();
					compress2Avi = null;
				}
				throw new Exception(Utilities.GetErrorMessage(Errors.ErrorCreateFilter));
			}
		}
		
		void BtnCloseClick(object sender, EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// When deletion was requested, removes every source frame up to the first missing index,
		/// then the directory that holds the prefix. Errors are ignored so the form can still
		/// close.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			try
			{
				if(isDelSrc)
				{
					string dest;
					int cur = 0;
					while(File.Exists(dest = strImagesFolder + "signal" + cur.ToString("00000") + strImageFileExtension))
					{
						File.Delete(dest);
						cur++;
					}
					Directory.Delete(Path.GetDirectoryName(strImagesFolder));
				}
			}
			catch
			{
				
			}
			base.OnClosing(e);
		}

		
		void SetInfo(string text)
		{
			// Null shows the Ready message; any other value is looked up as an info string key.
			if(InvokeRequired) { BeginInvoke(new Action<string>(SetInfo), text); return; }
			if(text != null) lblState.Text = Utilities.GetString(CategoryMess.Info, text);
			else lblState.Text = Utilities.GetString(CategoryMess.Info, Strings.Ready);
		}
		
		protected override void WndProc(ref Message m)
		{
			// Graph notifications are routed by the id in LParam to the converter that matches it.
			// Messages that no live converter claims go to the default handler.
			if(m.Msg == VideoPlayer.mWM_GRAPHNOTIFY)
			{
				if(m.LParam == (IntPtr)ImagesToAvi.IdImagesToAvi && imagesToAvi != null)
					imagesToAvi.ProcessEvent();
				else if(m.LParam == (IntPtr)Compress2Avi.IdCompress2Avi && compress2Avi != null)
					compress2Avi.ProcessEvent();
				else
					base.WndProc(ref m);
			}
			else
			base.WndProc(ref m);
		}
		
		/// <summary>
		/// Cancelling validation keeps focus on the box until a positive rate is entered.
		/// </summary>
		void TxtFrameRateValidating(object sender, CancelEventArgs e)
		{
			if(txtFrameRate.Value <= 0)
			{
				Utilities.ShowError(Ralralin.Pref.Strings.ErrorBadFramerate, MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
			}
		}
		
	}
	
}
