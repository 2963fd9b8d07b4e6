/*
 * Drives capture for a multi-camera form along two paths: GenICam cameras run through
 * genICameraManager and a BackgroundWorker, and DirectShow devices each get a VideoCaptureGraph
 * hosted in a VideoPanel. For GenICam, PrepareGenICamGrabbing checks memory and allocates AVI
 * buffers, RunGenICamGrabbing builds tracking channels and starts genICamWorker, and
 * StopGenICamGrabbing cancels it. Event handlers then move targets, capture counts, start-time
 * offsets and AVI file names into the document. For DirectShow, devices are enumerated, a graph is
 * built per panel and the panels are laid out, and ReRunVideoPanels tears both paths down and
 * rebuilds them. Shared state includes videoPanels, captureGraphs, deviceNames, aviFileNames,
 * syncOffsets and fileSuffixLetter, which alternates temp AVI names between recordings.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Ralralin.DocClasses;
using Ralralin.Document_Forms.Markers;
using Ralralin.Pref;
using DraleTix;
using PelneVex;
using Microsoft.VisualBasic;

namespace Ralralin
{
	public partial class CameraMixForm:Form, IPrintableContents, IVideoForm, ICameraMixForm
    {      

        /// <summary>
        /// Returns true without doing anything when there is no manager or no panel. Otherwise it
        /// sizes the recording, checks memory and allocates AVI buffers. It returns false after a
        /// shortage or an exception. It returns true only when StopLiveGenICamGrabbing reported
        /// real-time compression, the worker is idle and panels exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PrepareGenICamGrabbing(double FBDuration)
        {
            if (genICameraManager == null)
            {
                return true;
            }
            if (videoPanels.Count == 0)
            {
                return true;
            }
            try
            {
                // Frame count covers the whole duration plus one frame, so 2.0 s at 100 fps gives
                // 201 frames.
                int num = (int)(FBDuration * Preferences.Capture.GenICamFrameRate) + 1;
                // Pending AVI writes from the previous recording are cancelled before new buffers
                // are requested.
                if (document.VideoFilesInPreparation)
                {
                    genICameraManager.CancelWriteToAviFiles(true);
                }
                bool realTimeCompressed = StopLiveGenICamGrabbing();
                // Only the real-time compressor of camera 0 feeds the memory estimate, and only in
                // RealTimeCompression mode; otherwise no compressor is assumed.
                BayerCompressors num2 = Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeCompression ? Preferences.Capture.GetGenICamRTCompressor(0, out _) : BayerCompressors.none;
                // Zero means enough memory; a positive value is the number of seconds that would
                // fit.
                int num3 = CheckAvailableMemory(num, num2);
                string text = "";
                if (num3 == 0)
                {
                    this.genICameraManager.AviAuthorName = Utilities.GetProductNameAndVersion();
                    // Returns how many frames could actually be allocated. The delegates supply
                    // per-camera compressor types, temp file names from GetTemporaryAviFileName
                    // and compressor names.
                    int num4 = this.genICameraManager.PrepareToRecordAvi(num, new CompressorTypeProviderDlg(Preferences.Capture.GetGenICamRTCompressor), new TemporaryAviFileNameProviderDlg(this.GetTemporaryAviFileName), new CompressorNameProviderDlg(Preferences.Capture.GetGenICamCompressor));
                    if (num4 < num)
                    {
                        // A short allocation is reported in seconds, e.g. 1500 frames at 100 fps
                        // gives 15. Fewer than one second's worth of frames gives 0, and the error
                        // branch below is then not taken.
                        num3 = (int)((double)num4 / Preferences.Capture.GenICamFrameRate);
                        text = string.Concat(new string[]
                        {
                            GenICamPanel.GetLocalizedText("4836"),
                            "\r\n",
                            GenICamPanel.GetLocalizedText("4022"),
                            num3.ToString(),
                            GenICamPanel.GetLocalizedText("4054")
                        });
                    }
                }
                else
                {
                    text = GenICamPanel.GetLocalizedText("4822") + num3.ToString() + GenICamPanel.GetLocalizedText("4054");
                }
                // On a shortage the buffers are freed, the user is told and live grabbing is
                // restarted, so the caller does not start a recording.
                if (num3 > 0)
                {
                    this.genICameraManager.FreeBuffers(true);
                    Utilities.ShowError(text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.RunLiveGenICamGrabbing(true);
                    return false;
                }
                // Frame rate, timeout (10 s with an external trigger, 3 s otherwise) and trigger
                // configuration are applied only on this path.
                if (realTimeCompressed && !this.genICamWorker.IsBusy && this.videoPanels != null && this.videoPanels.Count > 0)
                {
                    this.genICameraManager.FrameRate = (float)Preferences.Capture.GenICamFrameRate;
                    this.genICameraManager.TimeOut = (uint)(Preferences.Capture.GenICamTriggerExtern ? 10000 : 3000);
                    this.genICameraManager.TriggerConfig(Preferences.Capture.GenICamTriggerExtern, Preferences.Capture.GenICamTriggerActivation, Preferences.Capture.GenICamMasterCam);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user, and the method then falls through to return
                // false.
                _ = MessageBox.Show(this, ex.Message, Utilities.GetString("3114"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when the estimated recording fits in free memory; otherwise returns how many
        /// seconds of recording the free memory allows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CheckAvailableMemory(int frameCount, BayerCompressors compressor)
        {
            int result;
            // Streaming mode skips the estimate entirely and always reports enough memory.
            if (Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeStreaming)
            {
                result = 0;
            }
            else
            {
                // The estimate is compared against megabyte figures below, so it is treated as
                // megabytes.
                int num = genICameraManager.EstimateMemoryRequirement(frameCount, compressor);
                PerformanceCounter performanceCounter = new PerformanceCounter("Memory", "Available MBytes");
                long rawValue = performanceCounter.RawValue;
                // Shifting the working set right by 20 converts bytes to megabytes.
                long num2 = Environment.WorkingSet >> 20;
                // Requires free memory above the working set plus the estimate with a 5% margin.
                // E.g. 4000 MB free, 500 MB working set and a 3000 MB estimate: 4000 > 3650, so 0.
                if ((double)rawValue > (double)num2 + (double)num * 1.05)
                {
                    result = 0;
                }
                else
                {
                    // The free megabytes beyond the working set are shifted back to bytes and
                    // divided by the bytes per second of one camera with a 6% margin. E.g. 1500 MB
                    // = 1,572,864,000 bytes over 1.06 × 1,000,000 × 100 gives 14 seconds.
                    result = (int)(((double)(rawValue - num2 << 20) / (1.06 * genICameraManager.SizeOfOneImageByCam * Preferences.Capture.GenICamFrameRate)));
                }
            }
            return result;
        }

        /// <summary>
        /// Must follow a successful PrepareGenICamGrabbing. It uses the same frame-count formula,
        /// builds tracking channels first, starts the worker and marks the video files as in
        /// preparation until OnAviFilesWritingEnded clears the flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunGenICamGrabbing(double FBDuration)
        {
            if (genICameraManager == null)
            {
                return;
            }
            if (videoPanels.Count == 0)
            {
                return;
            }
            int frameCount = (int)(FBDuration * Preferences.Capture.GenICamFrameRate) + 1;
            InitTrackingChannels(frameCount);
            genICameraManager.PrepareToGrabContinuousAdjust(frameCount);
            // The worker argument tells DoWork whether 2D tracking runs and so whether
            // DoEndTracking is called on each panel.
            genICamWorker.RunWorkerAsync(tracking2DEnabled);
            document.VideoFilesInPreparation = true;
            UpdateCaptureState(false);
        }

        /// <summary>
        /// Returns true only when a running worker was cancelled and has finished.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StopGenICamGrabbing()
        {
            if (genICameraManager == null)
            {
                return false;
            }
            if (videoPanels.Count == 0)
            {
                return false;
            }
            if (genICamWorker.IsBusy)
            {
                genICamWorker.CancelAsync();
                // IsBusy turns false only when the completion is processed on the UI thread, so
                // messages are pumped with DoEvents while the capture monitor shows progress.
                while (genICamWorker.IsBusy)
                {
                    Application.DoEvents();
                    captureMonitor.EvaluateProgress(RecordingStages.WrintingAvi);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds document.voies with one VoieVideo3D per GenICamPanel among the first
        /// cameraCount panels. A channel's position in voies equals its camera index only when
        /// every one of those panels is a GenICamPanel, and OnTargetsDetected indexes voies by
        /// camera index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitTrackingChannels(int frameCount)
        {
            document.voies.Clear();
            for (int i = 0; i < cameraCount; i++)
            {
                GenICamPanel genICamPanel = videoPanels[i] as GenICamPanel;
                if (genICamPanel != null)
                {
                    VoieVideo3D voie_Video3D = new VoieVideo3D(document, i, frameCount)
                    {
                        data2DAccess =
                        {
                            CameraImageSize = new Size((int)genICamPanel.GenICamera.Width, (int)genICamPanel.GenICamera.Height),
                            BlobsMagnification = genICamPanel.GenICamera.BlobsMagnification
                        },

                        Nbf = RTTracking2DSettings.Nbf
                    };
                    document.voies.Add(voie_Video3D);
                    // Each panel gets a fresh tracker that writes into its channel's data2DAccess,
                    // so trackers from an earlier recording are not reused.
                    genICamPanel.Tracker = new Tracker2DRT(genICamPanel.GenICamera.BlobsMagnification, voie_Video3D.data2DAccess);
                    genICamPanel.RTMarkersIdentification = RTTracking2DSettings.IdentifyMarkersRT;
                }
            }
        }

        /// <summary>
        /// Ignored unless recording. Each event appends one Image2D, so Data2D[frameIdx] matches
        /// the event's frame only while events arrive in frame order with none skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTargetsDetected(object sender, TargetsEventArgs e)
        {
            if (!isRecording)
            {
                return;
            }
            int frameIdx = e.FrameIdx;
            PelneVex.Target[] targets = e.Targets;
            int videoIndex = e.VideoIndex;
            Image2D item = new Image2D(targets);
            document.voies[videoIndex].data2DAccess.Data2D.Add(item);
            // Targets are numbered only when real-time identification by segments is on and
            // IdentifyBySticks returns a positive count for this frame.
            if (RTTracking2DSettings.IdentifyMarkersRT && RTTracking2DSettings.UseSegmenttoIdentify && document.voies[videoIndex].data2DAccess.IdentifyBySticks(frameIdx) > 0)
            {
                document.voies[videoIndex].data2DAccess.Data2D[frameIdx].NumberTargets(targets);
            }
        }
        
        /// <summary>
        /// Runs on the worker thread. It sizes syncOffsets to the camera count before recording so
        /// the completion handler can fill them, starts AVI recording and resets the session date.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GenICamWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool flag = (bool)e.Argument;
            syncOffsets = new double[genICameraManager.Cameras.Count];
            genICameraManager.StartToRecordAvi();
            document.ResetSessionDate();
            if (flag)
            {
                foreach (IVideoPanel video in videoPanels)
                {
                    _ = (GenICamPanel)video;
                }
            }
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            // Sleep(0) yields the thread while polling until the AVI files are ready or
            // cancellation is requested.
            while (!backgroundWorker.CancellationPending && !genICameraManager.AviFilesReady)
            {
                Thread.Sleep(0);
            }
            // On cancellation the recording is stopped, then the thread spins until the files
            // report ready.
            if (backgroundWorker.CancellationPending)
            {
                genICameraManager.StopRecording();
                while (genICameraManager != null && !genICameraManager.AviFilesReady)
                {
                }
            }
            // End-of-tracking work runs for each panel after recording whenever 2D tracking was
            // requested.
            if (flag)
            {
                foreach (IVideoPanel video2 in videoPanels)
                {
                    ((GenICamPanel)((object)video2)).DoEndTracking();
                }
            }
        }

        /// <summary>
        /// Runs after the worker finishes. Each camera's start offset is measured from the earliest
        /// start time; the search starts from now, so any start in the past wins. E.g. starts at
        /// .000 and .004 s give offsets 0 and 4 ms.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GenICamWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                int capturedImCount = genICameraManager.CapturedImCount;
                DateTime now = DateTime.Now;
                for (int i = 0; i < genICameraManager.Cameras.Count; i++)
                {
                    DateTime startTime = genICameraManager.Cameras[i].StartTime;
                    if (DateTime.Compare(startTime, now) < 0)
                    {
                        now = startTime;
                    }
                }
                for (int j = 0; j < genICameraManager.Cameras.Count; j++)
                {
                    DateTime startTime = genICameraManager.Cameras[j].StartTime;
                    syncOffsets[j] = (double)startTime.Subtract(now)
                                             .TotalMilliseconds;
                }
                // Duration in ms is (images − 1) × 1000 / fps, e.g. 501 images at 100 fps gives
                // 5000 ms.
                captureMonitor.GenICamEnded((long)((capturedImCount - 1) * 1000 / Preferences.Capture.GenICamFrameRate));
                // The document's marker count becomes the tracking count when 2D tracking is
                // enabled, or 0 otherwise.
                document.Nbf = RTTracking2DSettings.Tracking2DEnabled ? RTTracking2DSettings.Nbf : 0;
                document.MarkersDef.UpdateCountTo(document.Nbf);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same duration formula as the worker completion and keeps the image and error
        /// counts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnImagesCaptureEnded(object sender, ImagesCaptureEventArgs e)
        {
            captureMonitor.GenICamCaptureEnded((long)((e.ImagesCount - 1) * 1000 / Preferences.Capture.GenICamFrameRate));
            capturedImagesCount = e.ImagesCount;
            captureErrorsCount = (int)e.ErrorsCount;
        }        

        /// <summary>
        /// Hands the written files and the first cameraCount sync offsets to the document, then
        /// frees the capture buffers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAviFilesWritingEnded(object sender, AviFilesWritingEndedEventArgs e)
        {
            aviFileNames = new StringCollection();
            aviFileNames.AddRange(e.FileNames);
            for (int i = 0; i < cameraCount; i++)
            {
                document.SyncOffsets[i] = syncOffsets[i];
            }
            document.SetVideoCaptureFileNames(aviFileNames);
            // Toggling between 'a' and 'b' makes the next recording's temp names differ from the
            // files just given to the document.
            fileSuffixLetter = ((fileSuffixLetter == 'a') ? 'b' : 'a');
            // Clearing this flag stops the next PrepareGenICamGrabbing from cancelling AVI writes.
            document.VideoFilesInPreparation = false;
            document.Data2DPresent = RTTracking2DSettings.Tracking2DEnabled;
            genICameraManager.FreeBuffers(true);
            UpdateCaptureState(true);
        }

        
        /// <summary>
        /// Creates either the default "Avi files" folder under the user folder or every configured
        /// folder. The default is used when that preference is set or no folders are configured.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnsureTempAviFoldersExist()
        {
            if (Preferences.Capture.UseDefaultTempFolderForTempAvi || Preferences.Capture.TempAviStorageFolders.Count == 0)
            {
                if (defaultTempAviFolder == null)
                {
                    defaultTempAviFolder = Path.Combine(Preferences.UserFolderPath, "Avi files") + Path.DirectorySeparatorChar;
                }
                if (!Directory.Exists(defaultTempAviFolder))
                {
                    Directory.CreateDirectory(defaultTempAviFolder);
                    return;
                }
            }
            else
            {
                foreach (string path in Preferences.Capture.TempAviStorageFolders)
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the list filled by RefreshCaptureDevices.
        /// </summary>
        public StringCollection VideoDeviceNames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return videoDeviceNames;
            }
        }

        /// <summary>
        /// Builds a name such as folder + "Tempa0.avi" from the suffix letter and video number.
        /// Configured folders are shared round-robin, e.g. with 3 folders video 4 goes to folder 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTemporaryAviFileName(int videoNum)
        {
            string text;
            if (Preferences.Capture.UseDefaultTempFolderForTempAvi || Preferences.Capture.TempAviStorageFolders.Count == 0)
            {
                if (this.defaultTempAviFolder == null)
                {
                    this.defaultTempAviFolder = Path.Combine(Preferences.UserFolderPath, "Avi files") + Path.DirectorySeparatorChar;
                }
                text = this.defaultTempAviFolder;
            }
            else
            {
                string text2 = Preferences.Capture.TempAviStorageFolders[videoNum % Preferences.Capture.TempAviStorageFolders.Count];
                text = text2 + Path.DirectorySeparatorChar.ToString();
            }
            // Loops until the folder exists. After an IOException, answering Yes switches the
            // preference to the default folder for good; answering No leaves the folder unchanged,
            // so creation is retried. Other exception types leave the method.
            while (!Directory.Exists(text))
            {
                try
                {
                    Directory.CreateDirectory(text);
                }
                catch (IOException ex)
                {
                    DialogResult dialogResult = Utilities.ShowMessage(null, null, "4984", ex.Message, MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                    if (dialogResult == DialogResult.Yes)
                    {
                        Preferences.Capture.UseDefaultTempFolderForTempAvi = true;
                        if (this.defaultTempAviFolder == null)
                        {
                            this.defaultTempAviFolder = Path.Combine(Preferences.UserFolderPath, "Avi files") + Path.DirectorySeparatorChar;
                        }
                        text = this.defaultTempAviFolder;
                    }
                }
            }
            return string.Concat(new string[]
            {
                text,
                "Temp",
                this.fileSuffixLetter.ToString(),
                videoNum.ToString(),
                ".avi"
            });
        }

        /// <summary>
        /// The camera spinner cannot exceed the number of detected video devices.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshCaptureDevices()
        {
            videoDeviceNames = VideoInputDevices.GetVideoDevices(true, Preferences.Capture.OnlyDV);
            audioDevices = AudioInputDevices.GetAudioDevices(true);
            cameraNumericUpDown.Maximum = videoDeviceNames.Count;
        }        

        /// <summary>
        /// Forwards the same stop time to every graph, with 0 as the second argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoActionOnGraphs(int stopTime)
        {
            for (int i = 0; i < captureGraphs.Count; i++)
            {
                captureGraphs[i].DoAction(stopTime, 0);
            }
        }

        /// <summary>
        /// Waits for all grabbers to be synchronised before any callback is set. It then uses a
        /// counting callback when DirectShow preview during capture is on and a null callback
        /// otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetGrabbersCallback()
        {
            VideoCaptureGraph.WaitForGrabbersSynchronised();
            for (int i = 0; i < captureGraphs.Count; i++)
            {
                if (Preferences.Capture.DirectShowPreviewInCapture)
                {
                    captureGraphs[i].SetCallback(CallbackModes.Counter);
                }
                else
                {
                    captureGraphs[i].SetCallback(CallbackModes.NullGrabberCallback);
                }
            }
        }

        /// <summary>
        /// Disposes every graph, detaches it from the panels and clears the list. With all set, the
        /// static video and audio device lists are disposed as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisposeCaptureGraphs(bool all)
        {
            foreach (VideoCaptureGraph videoCaptureGraph in captureGraphs)
            {
                ((DSGraph)(object)videoCaptureGraph).Dispose();
            }
            foreach (IVideoPanel video in videoPanels)
            {
                video.VideoCaptureGraph = null;
            }
            captureGraphs.Clear();
            if (all)
            {
                VideoInputDevices.Dispose_S();
                AudioInputDevices.Dispose_S();
            }
        }

        /// <summary>
        /// Reports frame rate and video size from the first graph only; with no graphs the text box
        /// is emptied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowVideoInfo()
        {
            cameraTextBox.Visible = true;
            StringCollection stringCollection = new StringCollection();
            if (captureGraphs.Count > 0)
            {
                stringCollection.Add(Utilities.GetString("4414") + captureGraphs[0].GetFrameRate()
                                                                              .ToString(System.Globalization.NumberFormatInfo.CurrentInfo) +
                                     Utilities.GetString("4468"));
                Size videoSize = ((DSGraph)(object)captureGraphs[0]).GetVideoSize();
                stringCollection.Add(string.Concat(Utilities.GetString("4526"), videoSize.Width, " x ", videoSize.Height));
            }
            string[] lines = new string[stringCollection.Count];
            stringCollection.CopyTo(lines, 0);
            cameraTextBox.Lines = lines;
        }
        /// <summary>
        /// Copies capture preferences onto a graph before its device is selected. One compressor
        /// name gets B264 parameters; all others get quality and the MJPEG option.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyCaptureSettings(int index, VideoCaptureGraph v)
        {
            v.FrameRate = Preferences.Capture.FrameRate;
            v.BinningFactorValue = Preferences.Capture.BinningFactor;
            v.UsePixelClockMax = Preferences.Capture.UsePixelClockMax;
            v.CompressorName = Preferences.Capture.GetCompressor(index, out int quality);
            if (v.CompressorName != null && v.CompressorName.Equals("B264Enc in Examples"))
            {
                v.B264Params = Preferences.Capture.B264params;
            }
            else
            {
                v.Quality = quality;
                v.MjpegCompatible = Preferences.Capture.MjpegCompatible;
            }
            v.AOI_Used = Preferences.Capture.AOI_used;
            v.AOI_Size = new Size(Preferences.Capture.AOI_width, Preferences.Capture.AOI_height);
            v.ImageFormat_Used = Preferences.Capture.ImageFormatUsed;
            v.ImageFormatID = ImageFormatG.ImageFormatFrom(Preferences.Capture.ImageFormatName)
                                           .ID;
        }

        /// <summary>
        /// Snapshots each graph's camera settings in graph order into the static list that
        /// GetVideoDeviceName reads by index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StoreCameraSettings()
        {
            if (captureGraphs == null)
            {
                return;
            }
            cameraSettings.Clear();
            foreach (VideoCaptureGraph videoCaptureGraph in captureGraphs)
            {
                cameraSettings.Add(((DSGraph)(object)videoCaptureGraph).CameraSettings);
            }
        }

        /// <summary>
        /// First reuses the stored settings at index i if that device is still present. Otherwise
        /// it returns the unused device at index i, or failing that the last unused device, with no
        /// settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetVideoDeviceName(int i, out DirectShowCameraSettings cameraSettings)
        {
            checked
            {
                if (CameraMixForm.cameraSettings != null && CameraMixForm.cameraSettings.Count > i && videoDeviceNames.Contains(CameraMixForm.cameraSettings[i].deviceName))
                {
                    cameraSettings = CameraMixForm.cameraSettings[i];
                    return CameraMixForm.cameraSettings[i].deviceName;
                }
                int num = -1;
                int num2 = 0;
                // E.g. devices A, B, C with A used: i = 1 stops at B, and i = 0 runs to the end
                // and returns C. A null deviceNames matches nothing, so null is returned.
                while (num != i && num2 < videoDeviceNames.Count)
                {
                    if (deviceNames != null && !deviceNames.Contains(videoDeviceNames[num2]))
                    {
                        num = num2;
                    }
                    num2++;
                }
                cameraSettings = null;
                if (num >= 0)
                {
                    return videoDeviceNames[num];
                }
                return null;
            }
        }

        /// <summary>
        /// Picks an audio device not yet taken, using the same index scan as GetVideoDeviceName. It
        /// records the device only when selection returns 0 and otherwise shows the error text for
        /// the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectAudioDevice(int videoIndex, VideoCaptureGraph v)
        {
            checked
            {
                int num = -1;
                int num2 = 0;
                while (num != videoIndex && num2 < audioDevices.Count)
                {
                    if (audioDeviceNames != null && !audioDeviceNames.Contains(audioDevices[num2]))
                    {
                        num = num2;
                    }
                    num2++;
                }
                if (num >= 0)
                {
                    int num3 = v.SelectAudioDevice(audioDevices[num], true);
                    if (num3 == 0)
                    {
                        audioDeviceNames.Add(audioDevices[num]);
                    }
                    else
                    {
                        _ = MessageBox.Show(DraleTix.Utilities.GetErrorMessage(num3), Utilities.GetString("3114"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 on success, −1 when no device is left, or a nonzero graph status. Only on
        /// success are the graph and panel registered; on failure or exception both are disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int AddDirectShowVideoPanel(int videoIndex)
        {
            VideoCaptureGraph videoCaptureGraph = null;
            VideoPanel videoPanel = new VideoPanel(videoIndex, this);
            int num = 0;
            Size frameSize = default;
            try
            {
                string text = GetVideoDeviceName(videoIndex, out DirectShowCameraSettings cameraSettings);
                if (text == null)
                {
                    return -1;
                }
                videoPanel.BackColor = Color.Black;
                videoCaptureGraph = new VideoCaptureGraph(videoPanel, Preferences.Capture.CaptureRendererType, videoIndex);
                ApplyCaptureSettings(videoIndex, videoCaptureGraph);
                num = videoCaptureGraph.SelectDevice(text, true);
                if (num == 0)
                {
                    if (AudioCaptureEnabled)
                    {
                        SelectAudioDevice(videoIndex, videoCaptureGraph);
                    }
                    // The device is marked as taken before format setup, so later indices skip it.
                    deviceNames.Add(text);
                    float num2 = 0f;
                    if (!videoCaptureGraph.SupportFrameRate)
                    {
                        videoCaptureGraph.SelectFrameRateMode(Preferences.Capture.CaptureMode);
                    }
                    else if (!videoCaptureGraph.IsIdsDevice)
                    {
                        if (Preferences.Capture.ImageFormatUsed)
                        {
                            // When an image format is preferred and setting it fails, the
                            // frame-rate mode is chosen instead and may report a frame size and
                            // rate.
                            num = videoCaptureGraph.SetFormat(ImageFormatG.ImageFormatFrom(Preferences.Capture.ImageFormatName).Width, ImageFormatG.ImageFormatFrom(Preferences.Capture.ImageFormatName).Height);
                            if (num != 0 && !videoCaptureGraph.IsMagewellDevice)
                            {
                                videoCaptureGraph.SelectFrameRateMode(Preferences.Capture.CaptureMode, ref frameSize, ref num2);
                            }
                        }
                        else if (!videoCaptureGraph.IsMagewellDevice)
                        {
                            videoCaptureGraph.SelectFrameRateMode(Preferences.Capture.CaptureMode);
                        }
                        // Uses the preferred rate unless format selection reported a lower nonzero
                        // one, e.g. preferred 60 and reported 30 gives 30.
                        _ = videoCaptureGraph.SetFrameRate((num2 == 0f || num2 >= Preferences.Capture.FrameRate) ? Preferences.Capture.FrameRate : ((double)num2));
                    }
                    videoCaptureGraph.CreateSyncFilter();
                    if (cameraSettings != null)
                    {
                        videoCaptureGraph.SetSettings(cameraSettings);
                    }
                    videoPanel.VideoCaptureGraph = videoCaptureGraph;
                    string temporaryAviFileName = GetTemporaryAviFileName(videoIndex);
                    // The temp name goes at the video index, or at the end when the list is
                    // shorter.
                    aviFileNames.Insert(Math.Min(videoIndex, aviFileNames.Count), temporaryAviFileName);
                    num = videoCaptureGraph.SetFileName(temporaryAviFileName);
                    CheckGraphResult(num, text);
                    num = videoCaptureGraph.AddAuthorName(Utilities.GetProductNameAndVersion());
                    if (Preferences.Capture.CaptureRendererType == RendererTypes.EVR)
                    {
                        uint num3 = 0u;
                        // Read, modify and write back keep the other mixing bits: the 4 bit is
                        // toggled and the 8 bit set.
                        num = videoCaptureGraph.GetMixingPref(ref num3);
                        num3 ^= 4u;
                        num3 |= 8u;
                        videoCaptureGraph.SetMixingPref(num3);
                    }
                    num = videoCaptureGraph.Render();
                    CheckGraphResult(num, text);
                    videoPanel.SetSizeToScaledNativeSize(zoomFactor);
                    videoCaptureGraph.FitToContainer(videoPanel);
                    captureGraphs.Add(videoCaptureGraph);
                    videoPanels.Add(videoPanel);
                    videoPanel.PhotoCapturedEvent += Panel_PhotoCaptured;
                    this.mainSplitContainer.Panel2.Controls.Add(videoPanel);
                }
                else
                {
                    videoCaptureGraph.Dispose();
                    videoPanel.Dispose();
                }
            }
            catch (Exception ex)
            {
                _ = MessageBox.Show(ex.Message, Utilities.GetString("3114"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                videoCaptureGraph?.Dispose();
                videoPanel?.Dispose();
            }
            return num;
        }

        /// <summary>
        /// Builds one panel per camera index. A failed index lowers cameraCount and retries the
        /// same index, e.g. 3 cameras with index 1 failing twice ends with 1 camera.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateVideoPanels()
        {
            bool oldIterative = ignoreCameraCountChange;
            deviceNames.Clear();
            for (int i = 0; i < cameraCount; i++)
            {
                if ((Preferences.Capture.DirectShowUsedToCapture ? AddDirectShowVideoPanel(i) : AddCameraPanel(i)) != 0)
                {
                    if (cameraCount > 0)
                    {
                        cameraCount--;
                        i--;
                    }
                    // The flag is raised around the spinner decrement and then restored to its
                    // value from before the loop.
                    ignoreCameraCountChange = true;
                    cameraNumericUpDown.Value--;
                    ignoreCameraCountChange = oldIterative;
                }
            }
            if (!Preferences.Capture.DirectShowUsedToCapture)
            {
                if (!Preferences.Capture.GenICamAOIused && Preferences.Capture.GenICamEgalizeAOI)
                {
                    // Equalises camera AOIs at the bottom in steps of 16 only when AOI is not used
                    // and equalising is enabled.
                    _ = genICameraManager.AOI_Egalize(AOI_Positions.Bottom, 16);
                }
                cameraDispInfoList = GetDisplayedCameraInfoList();
                UpdateCaptureInfo();
                RTTracking2DSettings.SetBlobsFinderSettings(videoPanels);
            }
            else
            {
                ShowVideoInfo();
                StoreCameraSettings();
            }
            // When not maximised and the panels fit the window, selection refresh and arrangement
            // are skipped.
            if (WindowState != FormWindowState.Maximized)
            {
                if (TryFitPanelsToWindow())
                {
                    return;
                }
                RefreshPanelSelection(true);
                ArrangePanels();
            }
            else
            {
                RefreshPanelSelection(true);
                FitPanelsToWindow(this, null);
            }
        }
        /// <summary>
        /// Tears down every graph, the GenICam panels, the GenICam manager and the remaining
        /// panels, then rebuilds for whichever capture path the preferences select.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReRunVideoPanels()
        {
            rerunningVideoPanels = true;
            DisposeCaptureGraphs(all: true);
            RemoveGenICamPanels();
            CloseGenICam();
            // Removing from the end keeps the remaining indices valid during RemoveAt.
            for (int i = videoPanels.Count - 1; i >= 0; i--)
            {
                videoPanels[i].Dispose();
                videoPanels.RemoveAt(i);
            }
            rerunningVideoPanels = false;
            if (Preferences.Capture.DirectShowUsedToCapture)
            {
                // The flag covers the spinner maximum change made inside RefreshCaptureDevices.
                ignoreCameraCountChange = true;
                RefreshCaptureDevices();
                ignoreCameraCountChange = false;
                // Camera count is capped by the detected devices, e.g. 4 preferred and 2 devices
                // gives 2.
                cameraCount = ((Preferences.Capture.NumOfCam < videoDeviceNames.Count) ? Preferences.Capture.NumOfCam : videoDeviceNames.Count);
                cameraNumericUpDown.Value = cameraCount;
                StartVideoPanels(oldIteractive: false);
            }
            else
            {
                InitGenICam(false);
                CreateVideoPanels();
                RunLiveGenICamGrabbing(true);
            }
        }        

        /// <summary>
        /// DirectShow resets the graphs and shows the first graph's info; GenICam reloads the
        /// cameras and updates capture info.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartVideoPanels(bool oldIteractive)
        {
            if (Preferences.Capture.DirectShowUsedToCapture)
            {
                ResetCaptureGraphs(oldIteractive, true);
                cameraTextBox.Visible = false;
                ShowVideoInfo();
            }
            else
            {
                ReloadCameras(oldIteractive);
                UpdateCaptureInfo();
            }
        }
    }
}
