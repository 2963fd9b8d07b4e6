/*
 * Builds and manages the live camera views and the recording cycle for this form. A capture back
 * end is chosen at each step from Preferences.Capture.DirectShowUsedToCapture: DirectShow capture
 * graphs or GenICam panels. In the DirectShow case, videoPanels, captureGraphs, aviFileNames and
 * deviceNames are kept in step by camera position, so adding or removing a camera has to touch
 * each of them at the same index. Recording starts in StartRecording, which runs a CaptureMonitor
 * on its own thread. The monitor's start, progress and end callbacks are passed to the UI thread
 * with Invoke before they touch controls or the document.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Timers;
using Microsoft.Win32;
using System.Collections.Specialized;
using System.IO.MemoryMappedFiles;
using DraleTix;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.Graphs;
using Ralralin.Pref;
using BioBasicLib;
using Ralralin.SyncClasses;
using Ralralin.Impure;
using Ralralin.Document_views;
using SAGAControlsLib1;
using Ralralin.Registering;
using Ralralin.PipelinedServices;
using Ralralin.Segments;
using System.Resources;
using System.ServiceModel.Description;
using System.ServiceModel;
using Ralralin.AdaptiveServices;
using System.Linq;
using System.Drawing.Text;
using System.Runtime.Remoting.Messaging;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Ralralin
{
	public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
	{
		/// <summary>
		/// Picks one of two localized strings by the flag: resource 5082 when isPath is true, 5074
		/// otherwise.
		/// </summary>
		private string GetPathString(bool isPath)
		{
			bool chemin = isPath;
			if (chemin == false)
			{
				String returnStringroi1;
				returnStringroi1 = Utilities.GetString(5074);
				return returnStringroi1;
			}
			else
			{
				String returnStringroi1;
				returnStringroi1 = Utilities.GetString(5082);
				return returnStringroi1;
			}
		}
		/// <summary>
		/// Replaces every DirectShow graph with a new one and re-lays out the panels. When newFiles
		/// is true, the old writer files are released and the current names are handed to the
		/// document. Otherwise the document's capture names are cleared.
		/// </summary>
		private void ResetCaptureGraphs(bool newFiles, bool withPreview)
		{
			if (newFiles)
			{
				this.Dispose_the_AVI_Writer_Reader_and_delete_old_grF_files();
				this.ReleaseVideoFiles(false);
				this.itsDocument.SetVideoCaptureFileNames(this.aviFileNames);
			}
			else
			{
				this.itsDocument.SetVideoCaptureFileNames(null);
			}
			// The old names are kept and a fresh collection is filled by CreateCaptureGraph. The
			// suffix letter alternates 'a'/'b' on each reset, so consecutive resets presumably get
			// different temporary file names.
			this.previousAviFileNames = this.aviFileNames;
			this.aviFileNames = new StringCollection();
			this.fileSuffixLetter = (this.fileSuffixLetter == 'a') ? 'b' : 'a';
			this.deviceNames.Clear();
			this.audioDeviceNames.Clear();
			for (int i = 0; i < this.cameraCount; i++)
			{
				this.CreateCaptureGraph(i, withPreview);
			}
			// Walks from the end so each RemoveAt leaves the lower indices valid; with 4 panels
			// and 2 cameras it removes index 3, then index 2.
			for (int j = this.videoPanels.Count - 1; j >= this.cameraCount; j--)
			{
				Panel panel = this.videoPanels[j] as Panel;
				panel.Dispose();
				this.videoPanels.RemoveAt(j);
			}
			bool flag = this.WindowState != FormWindowState.Maximized;
			if (flag)
			{
				// A form that is not maximized keeps native-size panels when they cannot fit or
				// the user asked for native size. layoutInProgress is raised only around
				// ArrangePanels.
				bool flag2 = !this.CanFitPanelsToWindow() || this.keepNativeSize;
				if (flag2)
				{
					this.SetPanelsToNativeSize();
					this.RefreshPanelSelection(this.selectedVideoPanels.Count > 0 || this.selectedVideoPanels.Count != this.videoPanels.Count);
					this.layoutInProgress = true;
					this.ArrangePanels();
					this.layoutInProgress = false;
				}
				else
				{
					this.FitPanelsToWindow(this, null);
				}
			}
			else
			{
				this.RefreshPanelSelection(true);
				this.FitPanelsToWindow(this, null);
			}
			for (int k = 0; k < this.cameraCount; k++)
			{
				// The bound check is needed because a camera whose graph failed to build is not
				// added to captureGraphs, so there can be fewer graphs than cameraCount.
				bool flag4 = k < this.captureGraphs.Count;
				if (flag4)
				{
					this.captureGraphs[k].DoAction(dsConst.MC_Preview, 0);
				}
			}
		}
		/// <summary>
		/// Builds one camera's graph and attaches it to the panel at that index, creating and
		/// registering a new panel when the index is past the end. Returns false for an unknown
		/// device or any exception. Otherwise it returns true only when a new panel was created,
		/// even if SelectDevice then failed and the graph was disposed.
		/// </summary>
		private bool CreateCaptureGraph(int index, bool withPreview)
		{
			VideoCaptureGraph cameraGraph = null;
			VideoPanel videoPanel = null;
			bool result;
			try
			{
				bool addToSelectedVideos = false;
				int hr;
				DirectShowCameraSettings settings;
				string deviceName = this.GetCameraDeviceName(index, out settings);
				bool flag = deviceName == null;
				if (flag)
				{
					result = false;
					return result;
				}
				bool flag2 = index >= this.videoPanels.Count;
				if (flag2)
				{
					videoPanel = new VideoPanel(index, this);
					this.videoPanels.Add(videoPanel);
					this.mainSplitContainer.Panel2.Controls.Add(videoPanel);
					// A new panel copies the size of panel 0, so at least one panel must already
					// exist.
					videoPanel.Size = new Size(((Panel)this.videoPanels[0]).Width, ((Panel)this.videoPanels[0]).Height);
					addToSelectedVideos = true;
					videoPanel.PhotoCapturedEvent += this.OnPhotoCaptured;
				}
				else
				{
					videoPanel = (VideoPanel)this.videoPanels[index];
				}
				cameraGraph = new VideoCaptureGraph(videoPanel, Preferences.Capture.CaptureRendererType, index, withPreview);
				this.ApplyCaptureSettings(index, cameraGraph);
				this.RegisterCaptureGraph(index, cameraGraph);
				hr = cameraGraph.SelectDevice(deviceName, true);
				bool flag4 = hr == 0;
				if (flag4)
				{
					bool flag5 = this.AudioCaptureEnabled;
					if (flag5)
					{
						this.AddAudioCapture(index, cameraGraph);
					}
					this.deviceNames.Add(deviceName);
					float minFR = 0f;
					// Graphs without frame-rate support only get a mode selected. IDS devices skip
					// both format and rate setup.
					bool flag6 = !cameraGraph.SupportFrameRate;
					if (flag6)
					{
						cameraGraph.SelectFrameRateMode(Preferences.Capture.CaptureMode);
					}
					else
					{
						bool flag7 = !cameraGraph.IsIdsDevice;
						if (flag7)
						{
							bool imageFormatUsed = Preferences.Capture.ImageFormatUsed;
							if (imageFormatUsed)
							{
								// If the preferred image format is refused, non-Magewell devices
								// fall back to mode selection, which can report a minimum frame
								// rate in minFR.
								hr = cameraGraph.SetFormat(ImageFormatG.ImageFormatFrom(Preferences.Capture.ImageFormatName).Width, ImageFormatG.ImageFormatFrom(Preferences.Capture.ImageFormatName).Height);
								bool flag8 = hr != 0 && !cameraGraph.IsMagewellDevice;
								if (flag8)
								{
									Size videoSize = Size.Empty;
									cameraGraph.SelectFrameRateMode(Preferences.Capture.CaptureMode, ref videoSize, ref minFR);
								}
							}
							else
							{
								bool flag9 = !cameraGraph.IsMagewellDevice;
								if (flag9)
								{
									Size videoSize2 = Size.Empty;
									cameraGraph.SelectFrameRateMode(Preferences.Capture.CaptureMode, ref videoSize2, ref minFR);
								}
							}
							// Uses the preferred rate unless the device reported a lower minimum.
							// With a preference of 30, minFR 0 gives 30, minFR 25 gives 25 and
							// minFR 40 gives 30.
							cameraGraph.SetFrameRate((double)((minFR == 0f || (float)minFR >= Preferences.Capture.FrameRate) ? Preferences.Capture.FrameRate : minFR));
						}
					}
					cameraGraph.CreateSyncFilter();
					bool flag10 = settings != null;
					if (flag10)
					{
						cameraGraph.SetSettings(settings);
					}
					videoPanel.VideoCaptureGraph = cameraGraph;
					string textParam = this.GetTemporaryAviFileName(index);
					// Math.Min keeps Insert in range when earlier cameras failed; index 3 with one
					// stored name inserts at position 1.
					this.aviFileNames.Insert(Math.Min(index, this.aviFileNames.Count), textParam);
					bool flag12 = withPreview;
					if (flag12)
					{
						hr = cameraGraph.SetFileName(textParam);
						// CheckGraphResult throws on any nonzero HRESULT, which sends control to
						// the catch below.
						this.CheckGraphResult(hr, deviceName);
						hr = cameraGraph.AddAuthorName(Utilities.GetProductNameAndVersion());
						bool flag13 = Preferences.Capture.CaptureRendererType == RendererTypes.VMR9Mixing;
						if (flag13)
						{
							uint mixingPref = 0u;
							hr = cameraGraph.GetMixingPref(ref mixingPref);
							// Flips the bit of value 4 and sets the bit of value 8: a read value
							// of 0 becomes 12, and 4 becomes 8.
							mixingPref ^= 4u;
							mixingPref |= 8u;
							hr = cameraGraph.SetMixingPref(mixingPref);
						}
						hr = cameraGraph.Render();
						this.CheckGraphResult(hr, deviceName);
					}
					else
					{
						// Without preview the graph only writes to the file, and the panel is
						// refreshed on a timer with the configured period instead.
						hr = cameraGraph.BuildCaptureOnlyGraph(textParam, Utilities.GetProductNameAndVersion());
						this.CheckGraphResult(hr, deviceName);
						videoPanel.UpdateCameraPanelBegin(Preferences.Capture.RefreshPeriod);
					}
					cameraGraph.FitToContainer(videoPanel);
					// The graph is listed only after every step has passed, so a failing camera
					// never enters captureGraphs.
					this.captureGraphs.Add(cameraGraph);
				}
				else
				{
					cameraGraph.Dispose();
				}
				result = addToSelectedVideos;
			}
			catch (Exception ex)
			{
				// The panel is removed from videoPanels whether it was just created or already
				// existed.
				MessageBox.Show(this, ex.Message, Utilities.GetString(3128), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				bool flag14 = cameraGraph != null;
				if (flag14)
				{
					cameraGraph.Dispose();
				}
				bool flag15 = videoPanel != null;
				if (flag15)
				{
					this.videoPanels.Remove(videoPanel);
					videoPanel.Dispose();
				}
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Rebuilds every listed graph in place, reusing each panel's existing graph and file name.
		/// </summary>
		private void RebuildAllCaptureGraphs(bool withPreview)
		{
			for (int i = 0; i < this.captureGraphs.Count; i++)
			{
				this.RebuildCaptureGraph(i, withPreview);
			}
		}
		/// <summary>
		/// Tears down and rebuilds the graph held by the panel at index, reusing the file name at
		/// that index. If TearDownGraph returns nonzero, the graph is left as it is and the method
		/// still returns true.
		/// </summary>
		private bool RebuildCaptureGraph(int index, bool withPreview)
		{
			VideoCaptureGraph vcg = null;
			VideoPanel vpan = null;
			bool result;
			try
			{
				vpan = (VideoPanel)this.videoPanels[index];
				vcg = vpan.VideoCaptureGraph;
				int hr = vcg.TearDownGraph();
				bool flag = hr == 0;
				if (flag)
				{
					vcg.CreateSyncFilter();
					string textParam = (string)this.aviFileNames[index];
					bool flag2 = withPreview;
					if (flag2)
					{
						hr = vcg.SetFileName(textParam);
						this.CheckGraphResult(hr, vcg.DeviceName);
						hr = vcg.AddAuthorName(Utilities.GetProductNameAndVersion());
						bool flag3 = Preferences.Capture.CaptureRendererType == RendererTypes.VMR9Mixing;
						if (flag3)
						{
							uint mixingPref = 0u;
							hr = vcg.GetMixingPref(ref mixingPref);
							mixingPref ^= 4u;
							mixingPref |= 8u;
							hr = vcg.SetMixingPref(mixingPref);
						}
						hr = vcg.Render();
						this.CheckGraphResult(hr, vcg.DeviceName);
					}
					else
					{
						hr = vcg.BuildCaptureOnlyGraph(textParam, Utilities.GetProductNameAndVersion());
						this.CheckGraphResult(hr, vcg.DeviceName);
						vpan.UpdateCameraPanelBegin(Preferences.Capture.RefreshPeriod);
					}
					vcg.FitToContainer(vpan);
				}
				result = true;
			}
			catch (Exception ex)
			{
				// On failure the camera is dropped from every parallel list, including its file
				// name, so the later indices shift down by one.
				MessageBox.Show(this, ex.Message, Utilities.GetString(3128), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				bool flag = vcg != null;
				if (flag)
				{
					this.captureGraphs.Remove(vcg);
					this.deviceNames.Remove(vcg.DeviceName);
					vcg.Dispose();
				}
				bool flag2 = vpan != null;
				if (flag2)
				{
					if (index < this.aviFileNames.Count)
					{
						this.aviFileNames.RemoveAt(index);
					}
					this.videoPanels.Remove(vpan);
					vpan.Dispose();
				}
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Turns a nonzero HRESULT into an exception whose text joins resource 5092, the device
		/// name and the library's message for that code.
		/// </summary>
		private void CheckGraphResult(int hr, string deviceName)
		{
			bool flag = hr == 0;
			if (!flag)
			{
				string msg = Utilities.GetString(5092) + deviceName + " : " + DraleTix.Utilities.GetErrorMessage(hr) + ")";
				throw new Exception(msg);
			}
		}
		/// <summary>
		/// Scales each VideoPanel by panelScale; entries of other panel types are skipped.
		/// </summary>
		private void SetPanelsToNativeSize()
		{
			for (int i = 0; i < this.videoPanels.Count; i++)
			{
				VideoPanel vp = this.videoPanels[i] as VideoPanel;
				bool flag = vp != null;
				if (flag)
				{
					vp.SetSizeToScaledNativeSize(this.panelScale);
				}
			}
		}
		/// <summary>
		/// Adds or removes cameras to match the up-down control. It is re-entered when the
		/// control's value is changed from code, so ignoreCameraCountChange guards it and the saved
		/// copy restores the flag afterwards.
		/// </summary>
		private void OnCameraCountChanged(object sender, EventArgs e)
		{
			bool flag = this.ignoreCameraCountChange;
			if (!flag)
			{
				bool ignoreCameraCountChange = this.ignoreCameraCountChange;
				bool flag2 = Preferences.Capture.DirectShowUsedToCapture;
				this.layoutInProgress = true;
				bool flag3 = !flag2;
				if (flag3)
				{
					// GenICam grabbing is stopped before panels change and restarted at the end
					// with refreshed display infos.
					this.StopLiveGenICamGrabbing();
				}
				this.SuspendLayout();
				int numCount = (int)this.cameraCountUpDown.Value;
				bool flag4 = this.cameraCount > numCount;
				if (flag4)
				{
					// Removes from the highest index down. DirectShow cameras drop their device
					// name, audio device name, file name and graph. GenICam cameras dispose their
					// panel and release the camera from the manager.
					int i = this.cameraCount - 1;
					while (i >= numCount)
					{
						bool flag5 = flag2;
						if (flag5)
						{
							this.deviceNames.Remove(this.captureGraphs[i].DeviceName);
							this.audioDeviceNames.Remove(this.captureGraphs[i].AudioDeviceName);
							this.aviFileNames.RemoveAt(i);
							this.captureGraphs[i].Dispose();
							this.captureGraphs.RemoveAt(i);
						}
						else
						{
							GenICamPanel genICamPanel = this.videoPanels[i] as GenICamPanel;
							GenICamera globalGenICameraToSuppress = genICamPanel.GenICamera;
							genICamPanel.Dispose();
							this.genICamManager.SuppressCamera(globalGenICameraToSuppress);
						}
						this.mainSplitContainer.Panel2.Controls.Remove((Control)this.videoPanels[i]);
						this.videoPanels.RemoveAt(i);
						i--;
					}
				}
				else
				{
					int j = this.cameraCount;
					while (j < numCount)
					{
						// A return of 0 counts as success. A failure lowers both the target and
						// the control by one, which also shortens this loop: going from 2 to 4
						// cameras with index 2 failing drops the target to 3, and the loop ends.
						bool flag6 = ((!flag2) ? this.AddGenICamCamera(j) : this.AddDirectShowCamera(j)) == 0;
						if (flag6)
						{
							bool flag7 = flag2;
							if (flag7)
							{
								this.captureGraphs[j].DoAction(dsConst.MC_Preview, 0);
							}
						}
						else
						{
							bool flag8 = numCount > 0;
							if (flag8)
							{
								numCount--;
							}
							this.ignoreCameraCountChange = true;
							this.cameraCountUpDown.Value -= 1m;
							this.ignoreCameraCountChange = ignoreCameraCountChange;
						}
						j++;
					}
					bool flag9 = !flag2;
					if (flag9)
					{
						RTTracking2DSettings.SetBlobsFinderSettings(this.videoPanels);
					}
				}
				this.cameraCount = numCount;
				this.ignoreCameraCountChange = false;
				this.ApplySizeMode(sizeMode);
				this.ignoreCameraCountChange = ignoreCameraCountChange;
				bool flag10 = !flag2;
				if (flag10)
				{
					cameraDispInfoList = this.GetCameraDisplayInfos();
					this.RunLiveGenICamGrabbing(false);
				}
				this.ResumeLayout();
				this.lastClientSize = base.ClientSize;
				this.layoutInProgress = false;
				this.UpdateControlsState(true);
			}
		}
		/// <summary>
		/// Forwards monitor progress to the status label.
		/// </summary>
		private void OnCaptureProgressChanged(object sender, ProgressChangedEventArg e)
		{
			this.UpdateRecordingStatus(e.ElapsedTime, e.RecordingStage);
		}
		/// <summary>
		/// Recomputes the stage text only when the stage changes or no text exists yet. The colour
		/// is set only on a stage change: blue for WrintingAvi, green for other stages. Otherwise
		/// Color.Empty tells SetStatusText to keep the current colour.
		/// </summary>
		private void UpdateRecordingStatus(TimeSpan etime, RecordingStages stage)
		{
			Color tColor = Color.Empty;
			bool flag = this.currentRecordingStage != stage || this.recordingStageText == null;
			if (flag)
			{
				RecordingStages recordingStages = stage;
				if (recordingStages != RecordingStages.Capturing)
				{
				if (recordingStages != RecordingStages.WrintingAvi)
				{
					this.recordingStageText = Utilities.GetString(5126);
				}
				else
				{
					this.recordingStageText = Utilities.GetString(5184);
				}
				}
				else
				{
						this.recordingStageText = Utilities.GetString(5152);
				}
			}
			bool flag2 = this.currentRecordingStage != stage;
			if (flag2)
			{
				tColor = ((stage == RecordingStages.WrintingAvi) ? Color.Blue : Color.LimeGreen);
				this.currentRecordingStage = stage;
			}
			// Produces the stage text followed by hh:mm:ss; 1 h 2 min 5 s gives 01:02:05. Hours is
			// the hours part only, so days are not shown.
			string text = this.recordingStageText + etime.Hours.ToString("00") + ":" + etime.Minutes.ToString("00") + ":" + etime.Seconds.ToString("00");
			bool flag3 = stage == RecordingStages.Completed;
			if (flag3)
			{
				// A completed recording appends "   (value unit)" from the stored completion info.
				text = string.Concat(new object[]
				{
					text,
					"   (",
					this.completedInfoValue,
					" ",
					this.completedInfoUnit,
					")"
				});
			}
			this.SetStatusText(text, tColor);
		}
		/// <summary>
		/// May be reached from the monitor's thread, so it re-calls itself on the UI thread with
		/// Invoke before touching the label.
		/// </summary>
		private void SetStatusText(string tText, Color tColor)
		{
			bool invokeRequired = this.InvokeRequired;
			if (invokeRequired)
			{
				this.Invoke(new CameraMixForm.SetStatusTextDelegate(this.SetStatusText), new object[]
				{
					tText,
					tColor
				});
			}
			else
			{
				bool flag = !tColor.Equals(Color.Empty);
				if (flag)
				{
					this.recordingStatusLabel.ForeColor = tColor;
				}
				this.recordingStatusLabel.Text = tText;
				bool flag2 = !this.recordingStatusLabel.Visible;
				if (flag2)
				{
					this.recordingStatusLabel.Visible = true;
				}
			}
		}
		/// <summary>
		/// Flips the stored audio choice, then refreshes the button and the capture state.
		/// </summary>
		private void ToggleAudioCapture()
		{
			audioCaptureEnabled = !audioCaptureEnabled;
			this.UpdateAudioButtonImage();
			this.UpdateCaptureState(true);
		}
		private void UpdateAudioButtonImage()
		{
			this.audioButton.Image = (Image)(audioCaptureEnabled ? CaptureImages.AudioEnabledImage() : CaptureImages.AudioDisabledImage());
			this.audioButton.Checked = audioCaptureEnabled;
		}
		/// <summary>
		/// True only when audio was requested and at least one audio device is known.
		/// </summary>
		private bool AudioCaptureEnabled
		{
			get
			{
				return audioCaptureEnabled && this.audioDevices != null && this.audioDevices.Count > 0;
			}
		}
		/// <summary>
		/// Resumes preview, or live GenICam grabbing, and allows recording again.
		/// </summary>
		private void PlayButtonClick(object sender, EventArgs e)
		{
			this.pauseButton.Enabled = true;
			this.playButton.Enabled = false;
			this.recordButton.Enabled = true;
			bool directShowUsedToCapture = Preferences.Capture.DirectShowUsedToCapture;
			if (directShowUsedToCapture)
			{
				this.DoGraphAction(dsConst.MC_Preview);
			}
			else
			{
				this.RunLiveGenICamGrabbing(false);
			}
		}
		/// <summary>
		/// Pauses preview, or stops live grabbing, and blocks recording until play is pressed.
		/// </summary>
		private void PauseButtonClick(object sender, EventArgs e)
		{
			this.pauseButton.Enabled = false;
			this.playButton.Enabled = true;
			this.recordButton.Enabled = false;
			bool directShowUsedToCapture = Preferences.Capture.DirectShowUsedToCapture;
			if (directShowUsedToCapture)
			{
				this.DoGraphAction(dsConst.MC_Pause);
			}
			else
			{
				this.StopLiveGenICamGrabbing();
			}
		}
		private void RecordButtonClick(object sender, EventArgs e)
		{
			this.StartRecording(null);
		}
		/// <summary>
		/// Starts a recording run on a background monitor thread. With no cameras the optional
		/// callback is called at once with 0 and nothing starts.
		/// </summary>
		public void StartRecording(EndAcqCallBack endRecordingCallBack)
		{
			if (this.cameraCount == 0)
			{
				endRecordingCallBack?.Invoke(0L);
				return;
			}
			this.PrepareRecording();
			this.SetRecordingControlsState(true);
			this.itsDocument.NewDocRecorded = false;
			this.captureInfoLabel.Text = Utilities.GetString(5268);
			this.UpdateRecordingStatus(TimeSpan.Zero, RecordingStages.NotStarted);
			this.ResetCaptureInfo();
			bool flag = Ralralin.Registering.AboutForm.IsVisible();
			if (flag)
			{
				// While the about form is visible, the period follows CaptureDuration in
				// milliseconds with a floor of 100; 0.05 s gives 50, which is raised to 100.
				this.monitorPeriod = (int)(this.CaptureDuration * 1000);
				bool flag2 = this.monitorPeriod < 100;
				if (flag2)
				{
					this.monitorPeriod = 100;
				}
			}
			else
			{
				bool directShowUsedToCapture = Preferences.Capture.DirectShowUsedToCapture;
				if (directShowUsedToCapture)
				{
					this.monitorPeriod = 500;
				}
				else
				{
					// For GenICam the period is 50000 divided by the frame rate; 25 fps gives 2000
					// ms.
					this.monitorPeriod = (int)(50000f / Preferences.Capture.GenICamFrameRate);
				}
			}
			this.captureMonitor = new CaptureMonitor(this, new StartAcqCallback(this.OnStartAcquisition), new EndAcqCallBack(this.OnEndAcquisition), this.monitorPeriod, CaptOptionsForm.DelayCapture, CaptOptionsForm.CaptureDelay);
			if (endRecordingCallBack != null)
			{
				// Delegate.Combine appends the caller's callback, so it runs after
				// OnEndAcquisition with the same value.
				this.captureMonitor.EndAcqDlg = (EndAcqCallBack)Delegate.Combine(this.captureMonitor.EndAcqDlg, endRecordingCallBack);
			}
			this.captureMonitor.ProgressChanged += this.OnCaptureProgressChanged;
			bool flag3 = this.monitorThread != null;
			if (flag3)
			{
				// Waits for any earlier monitor thread to finish before replacing it, so only one
				// monitor runs.
				this.monitorThread.Join();
			}
			this.monitorThread = new Thread(new ThreadStart(this.captureMonitor.Monitor));
			this.monitorThread.Name = Utilities.GetString(5300);
			this.monitorThread.Start();
		}
		/// <summary>
		/// Locks camera-count, layout, settings and audio controls while recording. Stop is enabled
		/// only during recording, and isRecording mirrors that state.
		/// </summary>
		private void SetRecordingControlsState(bool recording)
		{
			this.cameraCountUpDown.Enabled = (this.sizeModeSelector.Enabled = !recording);
			this.cameraCountPicture.Enabled = (this.cameraCountUpDown.Enabled && this.sizeModeSelector.Enabled);
			this.layoutButton.Enabled = !recording;
			this.pauseButton.Enabled = (this.recordButton.Enabled = (this.captureSettingsButton.Enabled = !recording));
			this.audioButton.Enabled = !recording;
			this.isRecording = (this.stopButton.Enabled = recording);
			this.UpdateCommands(true);
		}
		/// <summary>
		/// Called by the monitor when acquisition begins. It re-calls itself on the UI thread and
		/// reports success through status.Succeeded.
		/// </summary>
		private void OnStartAcquisition(CallBackStatus status)
		{
			bool invokeRequired = this.InvokeRequired;
			if (invokeRequired)
			{
				this.Invoke(new StartAcqCallback(this.OnStartAcquisition), new object[]
				{
					status
				});
			}
			else
			{
				bool directShowUsedToCapture = Preferences.Capture.DirectShowUsedToCapture;
				if (directShowUsedToCapture)
				{
					bool audioCaptureEnabled = this.AudioCaptureEnabled;
					if (audioCaptureEnabled)
					{
						// Graphs with audio are rebuilt in place. Without audio, graphs are
						// rebuilt with new files only when preview is off during capture.
						this.RebuildAllCaptureGraphs(Preferences.Capture.DirectShowPreviewInCapture);
					}
					else
					{
						bool directShowPreviewInCapture = Preferences.Capture.DirectShowPreviewInCapture;
						if (!directShowPreviewInCapture)
						{
							this.ResetCaptureGraphs(true, false);
						}
					}
					// Recorded data, time events and measures are cleared before the graphs start
					// recording. Dynamic measures are cleared or only marked changed, depending on
					// the preference.
					this.ResetRecordedData();
					this.itsDocument.itsTimeEventArray.Clear();
					this.itsDocument.itsMeasures.Clear();
					bool clearDynMeasuresOnCapture = Preferences.Measures.ClearDynMeasuresOnCapture;
					if (clearDynMeasuresOnCapture)
					{
						this.itsDocument.DynMeasures.Clear();
					}
					else
					{
						this.itsDocument.DynMeasures.SetChanged();
					}
					this.itsDocument.SuppressImportedVideo();
					this.DoGraphAction(dsConst.MC_StartSyncRecording);
					this.StartRecordingClock();
					this.itsDocument.ResetSessionDate();
					status.Succeeded = true;
				}
				else
				{
					// The exposure time is the monitor period in seconds; 2000 ms gives 2.0.
					double currentExposureTime = (double)this.monitorPeriod / 1000.0;
					bool flag2 = this.PrepareGenICamGrabbing(currentExposureTime);
					// If GenICam preparation fails, nothing is cleared and status.Succeeded is
					// left unchanged.
					if (flag2)
					{
						this.itsDocument.itsTimeEventArray.Clear();
						this.itsDocument.itsMeasures.Clear();
						bool clearDynMeasuresOnCapture2 = Preferences.Measures.ClearDynMeasuresOnCapture;
						if (clearDynMeasuresOnCapture2)
						{
							this.itsDocument.DynMeasures.Clear();
						}
						else
						{
							this.itsDocument.DynMeasures.SetChanged();
						}
						this.itsDocument.SuppressImportedVideo();
						this.RunGenICamGrabbing(currentExposureTime);
						status.Succeeded = true;
					}
				}
				bool flag3 = this.itsDocument != null;
				if (flag3)
				{
					this.itsDocument.CloseAnimatedViews();
				}
			}
		}
		/// <summary>
		/// Called by the monitor when acquisition ends; it runs on the UI thread and dispatches by
		/// back end.
		/// </summary>
		private void OnEndAcquisition(long recordingError)
		{
			bool invokeRequired = this.InvokeRequired;
			if (invokeRequired)
			{
				this.Invoke(new EndAcqCallBack(this.OnEndAcquisition), new object[]
				{
					recordingError
				});
			}
			else
			{
				bool directShowUsedToCapture = Preferences.Capture.DirectShowUsedToCapture;
				if (directShowUsedToCapture)
				{
					this.EndDirectShowRecording(recordingError);
				}
				else
				{
					this.EndGenICamRecording(recordingError);
				}
			}
		}
		/// <summary>
		/// A positive value is treated as a finished recording and passed on as its duration.
		/// Controls are restored for any value, but auto-save runs only after a finished recording.
		/// </summary>
		private void EndDirectShowRecording(long recordingError)
		{
			bool flag = recordingError > 0L;
			if (flag)
			{
				this.DoGraphAction(dsConst.MC_StopRecording);
				foreach (VideoPanel vpan in this.videoPanels)
				{
					vpan.UpdateCameraPanelEnd(true);
				}
				// The recorded frame rate is read from the first graph.
				this.ApplyRecordedFrameRate((float)this.captureGraphs[0].GetFrameRate());
				this.OnRecordingCompleted(recordingError);
			}
			this.SetRecordingControlsState(false);
			bool flag3 = recordingError > 0L && CaptOptionsForm.AutoSave;
			if (flag3)
			{
				this.DoSaveAs(CaptOptionsForm.NextCmxFileName);
			}
			this.captureMonitor = null;
			this.monitorThread = null;
		}
		/// <summary>
		/// Interprets the monitor's code. A positive value is a finished recording. 0 stops
		/// grabbing and keeps the monitor references. -1 only restores controls. -2 also restarts
		/// live grabbing.
		/// </summary>
		private void EndGenICamRecording(long recordingError)
		{
			bool flag = recordingError > 0L;
			if (flag)
			{
				this.OnRecordingCompleted(recordingError);
				this.SetRecordingControlsState(false);
				if (CaptOptionsForm.AutoSave)	// once the recorded videos are the document's
					this.DoSaveAs(CaptOptionsForm.NextCmxFileName);
			}
			else
			{
				bool flag2 = recordingError == 0L;
				if (flag2)
				{
					this.StopGenICamGrabbing();
				}
				else
				{
					bool flag3 = recordingError == -1L;
					if (flag3)
					{
						this.SetRecordingControlsState(false);
					}
					else
					{
						bool flag4 = recordingError == -2L;
						if (flag4)
						{
							this.SetRecordingControlsState(false);
							bool flag5 = !Preferences.Capture.DirectShowUsedToCapture;
							if (flag5)
							{
								this.RunLiveGenICamGrabbing(false);
							}
						}
					}
				}
			}
			// Monitor references are released for every code except 0.
			bool flag6 = recordingError != 0L;
			if (flag6)
			{
				this.captureMonitor = null;
				this.monitorThread = null;
			}
		}
		private void StopButtonClick(object sender, EventArgs e)
		{
			this.ForceStopRecording();
		}
		/// <summary>
		/// Only raises the monitor's stop flag; the monitor ends the run and calls
		/// OnEndAcquisition. Does nothing when no recording is under way.
		/// </summary>
		private void ForceStopRecording()
		{
			bool flag = this.captureMonitor != null;
			if (flag)
			{
				this.captureMonitor.ForceToStop = true;
			}
		}
		/// <summary>
		/// etime is the positive code from the monitor and becomes the recording duration. Videos
		/// are loaded before players are created for cameraCount cameras.
		/// </summary>
		private void OnRecordingCompleted(long etime)
		{
			this.UpdateCaptureState(true);
			bool flag = !Preferences.Capture.DirectShowUsedToCapture;
			if (flag)
			{
				this.RunLiveGenICamGrabbing(false);
			}
			Utilities.PlaySound(kSound.Completed);
			this.itsDocument.SetVideoFilesPresent();
			this.itsDocument.ClearSyncOffsets();
			this.itsDocument.NewDocRecorded = true;
			this.SetRecordingDuration(etime);
			this.LoadRecordedVideos();
			this.CreateVideoPlayers(this.cameraCount);
			bool flag2 = !Preferences.Capture.DirectShowUsedToCapture;
			if (flag2)
			{
				// GenICam recordings take their frame rate from the preference, after the players
				// exist.
				this.ApplyRecordedFrameRate(Preferences.Capture.GenICamFrameRate);
			}
			this.UpdateDocumentViews();
			this.captureInfoLabel.Text = Utilities.GetString(5336);
		}
		/// <summary>
		/// Keeps a single options window: it creates and registers one, or brings the existing one
		/// forward.
		/// </summary>
		public void ShowCaptOptionsForm()
		{
			bool flag = this.captOptionsForm == null;
			if (flag)
			{
				this.captOptionsForm = new CaptOptionsForm();
				this.captOptionsForm.RegisterAppForm(this);
				this.captOptionsForm.Show();
			}
			else
			{
				this.captOptionsForm.BringToFront();
			}
		}
		/// <summary>
		/// Lets the options form set or clear this reference. null clears it, so the next
		/// ShowCaptOptionsForm creates a new window. A form of any other type also ends up as null.
		/// </summary>
		public void SetCaptOptionsForm(Form aForm)
		{
			bool flag = aForm == null;
			if (flag)
			{
				this.captOptionsForm = null;
			}
			else
			{
				this.captOptionsForm = (aForm as CaptOptionsForm);
			}
		}
		public List<VideoPlayer> VideoPlayers
		{
			get
			{
				return this.videoPlayers;
			}
		}
		/// <summary>
		/// Returns null when there are no players or the index is past the last player.
		/// </summary>
		public VideoPlayer GetVideoPlayer(int nuVideo)
		{
			bool flag = this.videoPlayers != null && nuVideo < this.videoPlayers.Count;
			VideoPlayer result;
			if (flag)
			{
				result = this.videoPlayers[nuVideo];
			}
			else
			{
				result = null;
			}
			return result;
		}
		public double GetCurrentTime()
		{
			return this.currentTime;
		}
		/// <summary>
		/// Sets the time and then tells the document's views, naming this form as the source.
		/// </summary>
		public void SetCurrentTime(double time)
		{
			this.SetCurrentTimeInternal(time);
			this.itsDocument.BroadcastDocChanged(kDocChgReasons.NewCurrentTime, this);
		}
		/// <summary>
		/// Sets the time through the two-argument overload with -1 and sends no document
		/// notification.
		/// </summary>
		private void SetCurrentTimeInternal(double time)
		{
			this.SetCurrentTime(time, -1);
		}
	}
}
