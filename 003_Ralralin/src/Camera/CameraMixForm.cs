/*
 * Runs live view and capture from GenICam cameras inside the form, one panel per camera.
 * InitGenICam loads per-camera settings from XML, creates the camera manager, hooks its frame-rate
 * and end-of-capture events, builds the two background workers, limits the camera-count control to
 * the detected cameras and can start live view. AddCameraPanel binds each new panel to a
 * GenICamera, while RemoveGenICamPanels, RefreshCameras and ReloadCameras tear panels down and
 * rebuild them. Live view runs on liveWorker until StopLiveGenICamGrabbing cancels it.
 * CloseGenICam stops capture, writes settings back to the same XML file and disposes everything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using BioCommand;
using Ralralin.Pref;

namespace Ralralin
{
    public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
    {
        #region Events

        /// <summary>
        /// Hovering shows the capture image on the remote-capture button, and leaving restores the
        /// release image.
        /// </summary>
        private void CaptureArea_MouseHover(object sender, EventArgs e)
        {
            remoteCapturePictureBox.Image = Photos.RemoteCapture;
        }
        private void CaptureArea_MouseLeave(object sender, EventArgs e)
        {
            remoteCapturePictureBox.Image = Photos.RemoteRelease;
        }
        /// <summary>
        /// Ignored while recording or when DirectShow does the capturing, because RefreshCameras
        /// removes the GenICam panels and stops live grabbing.
        /// </summary>
        private void RefreshCamerasHandler(object sender, EventArgs e)
        {
            if (!isRecording && !Preferences.Capture.DirectShowUsedToCapture)
            {
                RefreshCameras();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The same path is read by InitGenICam and written by CloseGenICam, so settings persist
        /// between sessions.
        /// </summary>
        public static string GenICamSettingsFileName
        {
            get { return genICamSettingsFilePath; }
        }
        /// <summary>
        /// Any exception is caught and dropped, so setup simply ends at whichever step threw.
        /// </summary>
        private void InitGenICam(bool startLive)
        {
            try
            {
                // Settings are read before the manager exists and are handed to it before cameras
                // are enumerated.
                cameraSettingsList = PelneVex.CameraSettingsList.CreateFromXml(GenICamSettingsFileName, ReadGenICamCameraSettings);
                genICameraManager = new GenICameraManager();
                genICameraManager.FrameRateChanged += GenICamManager_FrameRateChanged;
                genICameraManager.CamerasSettings = cameraSettingsList;
                cameraInfoList = genICameraManager.GetCameraListInfo(false);
                genICameraManager.EndOfImagesCaptures += OnImagesCaptureEnded;
                genICameraManager.AviFilesWritingEnded += OnAviFilesWritingEnded;
                liveWorker = new BackgroundWorker();
                liveWorker.DoWork += LiveWorker_DoWork;
                liveWorker.RunWorkerCompleted += LiveWorker_RunWorkerCompleted;
                liveWorker.WorkerSupportsCancellation = true;
                genICamWorker = new BackgroundWorker();
                genICamWorker.DoWork += GenICamWorker_DoWork;
                genICamWorker.RunWorkerCompleted += GenICamWorker_RunWorkerCompleted;
                genICamWorker.WorkerSupportsCancellation = true;
                if (cameraInfoList != null)
                {
                    // The flag is raised around the control updates and then restored to its
                    // earlier value rather than cleared, so a caller that had already set it keeps
                    // it set.
                    bool previous = ignoreCameraCountChange;
                    ignoreCameraCountChange = true;
                    // Value drops to 0 before Maximum changes, so the old value can never sit
                    // above a smaller new maximum.
                    cameraNumericUpDown.Value = 0;
                    cameraNumericUpDown.Maximum = cameraInfoList.Count;
                    // Uses the smaller of the preferred and detected counts, for example 4
                    // preferred with 2 detected gives 2.
                    cameraCount = Preferences.Capture.NumOfCam < cameraInfoList.Count ? Preferences.Capture.NumOfCam : cameraInfoList.Count;
                    cameraNumericUpDown.Value = cameraCount;
                    ignoreCameraCountChange = previous;
                    // Panels and live view start only when at least one camera is used and the
                    // caller asked for live view.
                    if (cameraCount > 0 && startLive)
                    {
                        CreateVideoPanels();
                        RunLiveGenICamGrabbing(false);
                    }
                }
                else
                    cameraNumericUpDown.Maximum = cameraCount = 0;
            }
            catch { }
        }
        /// <summary>
        /// Live capture stops first, so no grab is running while UpdateSettings reads the cameras'
        /// current values into the list that is saved.
        /// </summary>
        private void CloseGenICam()
        {
            if (genICameraManager != null)
            {
                StopLiveGenICamGrabbing();
                cameraSettingsList = genICameraManager.UpdateSettings(cameraSettingsList);
                if (cameraSettingsList != null)
                    cameraSettingsList.SaveXml(GenICamSettingsFileName);
                // When CheckAndWaitNewVideo returns false, pending AVI writing is cancelled before
                // the manager is disposed.
                if (!document.CheckAndWaitNewVideo())
                    genICameraManager.CancelWriteToAviFiles(true);
                genICameraManager.Dispose();
                genICameraManager = null;
            }
            // The workers are disposed even when no manager was ever created.
            if (liveWorker != null)
                liveWorker.Dispose();
            if (genICamWorker != null)
                genICamWorker.Dispose();
        }
        /// <summary>
        /// Camera settings are read back before the panels are disposed, so their current values
        /// stay in cameraSettingsList.
        /// </summary>
        private void RemoveGenICamPanels()
        {
            if (genICameraManager != null)
                cameraSettingsList = genICameraManager.UpdateSettings(cameraSettingsList);
            StopLiveGenICamGrabbing();
            // The loop runs backwards because it removes entries from videoPanels as it goes, and
            // only GenICamPanel entries are removed.
            for (int i = videoPanels.Count - 1; i >= 0; i--)
            {
                GenICamPanel c = videoPanels[i] as GenICamPanel;
                if (c != null)
                {
                    c.Dispose();
                    mainSplitContainer.Panel2.Controls.Remove(c);
                    videoPanels.Remove(c);
                }
            }
            if (genICameraManager != null)
                genICameraManager.SuppressCameras();            
        }
        /// <summary>
        /// The new rate is stored in the preferences first, because UpdateCaptureInfo reads it from
        /// there.
        /// </summary>
        private void GenICamManager_FrameRateChanged(object sender, FrameRateEventArgs e)
        {
            Preferences.Capture.GenICamFrameRate = e.FrameRate;
            UpdateCaptureInfo();
        }
        /// <summary>
        /// Does nothing when no manager exists, so a handler added before InitGenICam or after
        /// CloseGenICam is never attached.
        /// </summary>
        public void FrameRateChangedAdd(EventHandler<FrameRateEventArgs> frameRateEventHandler)
        {
            if (genICameraManager != null)
                genICameraManager.FrameRateChanged += frameRateEventHandler;
        }
        public void FrameRateChangedRemove(EventHandler<FrameRateEventArgs> frameRateEventHandler)
        {
            if (genICameraManager != null)
                genICameraManager.FrameRateChanged -= frameRateEventHandler;
        }
        /// <summary>
        /// The frame rate is shown with no decimals, so 29.97 appears as 30. The master camera is
        /// shown one-based, so index 0 appears as 1.
        /// </summary>
        private void UpdateCaptureInfo()
        {
            cameraTextBox.Visible=true;
            StringCollection sc = new StringCollection();
            sc.Add(Utilities.GetString("FrameRate") + Preferences.Capture.GenICamFrameRate.ToString("F0") + Utilities.GetString(" images/s"));
            sc.Add(Utilities.GetString("UIAoi") + YesNoText(Preferences.Capture.GenICamAOIused));
            // The AOI size is listed only when an AOI is used. Otherwise the equalize-AOI flag is
            // listed instead.
            if (Preferences.Capture.GenICamAOIused)
                sc.Add(Utilities.GetString("AOI: ") + Preferences.Capture.GenICamAOIwidth + ", "+ Preferences.Capture.GenICamAOIheight);
            else
                sc.Add(Utilities.GetString("tool_UIAoiCorrectionDiff") + YesNoText(Preferences.Capture.GenICamEgalizeAOI));
            sc.Add(Utilities.GetString("IFTransmitTrigger") + YesNoText(Preferences.Capture.GenICamTriggerExtern));
            if (Preferences.Capture.GenICamTriggerExtern && Preferences.Capture.GenICamMasterCam >= 0)
                sc.Add(Utilities.GetString("IFMasterCamera") + (Preferences.Capture.GenICamMasterCam + 1).ToString());
            // Real-time generation counts as yes for every compression mode except deferred
            // compression.
            sc.Add(Utilities.GetString("IFRtGeneration") + YesNoText(Preferences.Capture.GenICamCompressMode != CompressMode.DeferredTimeCompression));
            int rtCompressQuality;
            // One compressor line is shared by all cameras, or there is one line per camera for
            // indices 0 to cameraCount-1.
            if (Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeCompression)
            {
                if (Preferences.Capture.GenICamSameRTCompressorForAllCameras)
                    sc.Add(Utilities.GetString("IFCompressor") + Preferences.Capture.GetGenICamRTCompressor(0, out rtCompressQuality).ToString() + ", " + Utilities.GetString("IFQuality") + ": " + rtCompressQuality);
                else
                    for (int i = 0; i < cameraCount; i++)
                        sc.Add(Utilities.GetString("IFCamera") + "-" + i + ": " + Utilities.GetString("IFCompressor") + Preferences.Capture.GetGenICamRTCompressor(i, out rtCompressQuality).ToString() + ", " + Utilities.GetString("IFQuality") + ": " + rtCompressQuality);
            }
            else
            {
                if (Preferences.Capture.GenICamSameCompressorForAllCameras)
                    sc.Add(Utilities.GetString("IFCompressor") + Preferences.Capture.GetGenICamCompressor2(0, out rtCompressQuality) + ", " + Utilities.GetString("IFQuality") + ": " + rtCompressQuality);
                else
                    for (int i = 0; i < cameraCount; i++)
                        sc.Add(Utilities.GetString("IFCamera") + "-" + i + ": " + Utilities.GetString("IFCompressor") + Preferences.Capture.GetGenICamCompressor2(i, out rtCompressQuality) + ", " + Utilities.GetString("IFQuality") + ": " + rtCompressQuality);
            }
            // The collection is copied into an array because TextBox.Lines takes a string array.
            string[] st=new string[sc.Count];
            sc.CopyTo(st, 0);
            cameraTextBox.Lines = st;
        }
        private void RefreshCameras()
        {
            if (genICameraManager == null)
                return;
            // The control's value is read before the panels are removed and the cameras
            // re-enumerated.
            int n = (int)cameraNumericUpDown.Value;
            RemoveGenICamPanels();
            cameraInfoList = genICameraManager.GetCameraListInfo(true);
            if (cameraInfoList != null)
            {
                cameraNumericUpDown.Maximum = cameraInfoList.Count;
                // With a value of 0, this method only sets the control to the detected count and
                // builds no panels. Otherwise panels are rebuilt and live capture is restarted
                // with prepare set.
                if (n == 0)
                    cameraNumericUpDown.Value = cameraInfoList.Count;
                else
                {
                    CreateVideoPanels();
                    RunLiveGenICamGrabbing(true);
                }
            }
        }
        /// <summary>
        /// Does nothing when skip is true. Otherwise it also removes non-GenICam panels and clears
        /// the capture file names before re-enumerating.
        /// </summary>
        private void ReloadCameras(bool skip)
        {
            if (!skip)
            {
                RemoveGenICamPanels();
                for (int i = videoPanels.Count - 1; i >= 0; i--)
                {
                    mainSplitContainer.Panel2.Controls.Remove(videoPanels[i] as System.Windows.Forms.Control);
                    videoPanels.RemoveAt(i);
                }
                document.SetVideoCaptureFileNames(null);
                cameraInfoList = genICameraManager.GetCameraListInfo(true);
                cameraNumericUpDown.Maximum = cameraInfoList.Count;
                // A value above the detected count is lowered to that count. A value of 0 becomes
                // the smaller of the preferred and detected counts. Any other value leaves
                // cameraCount as it was.
                if (cameraNumericUpDown.Value > cameraInfoList.Count)
                    cameraNumericUpDown.Value = cameraCount = cameraInfoList.Count;
                else if (cameraNumericUpDown.Value == 0)
                    cameraNumericUpDown.Value = cameraCount = Preferences.Capture.NumOfCam < cameraInfoList.Count ? Preferences.Capture.NumOfCam : cameraInfoList.Count;
                if (cameraCount > 0)
                {
                    CreateVideoPanels();
                    RunLiveGenICamGrabbing(false);
                }
            }
        }
        /// <summary>
        /// Linear search by CameraInformation equality. Returns null when the manager has no camera
        /// list or nothing matches.
        /// </summary>
        private GenICamera FindCamera(PelneVex.CameraInfo info)
        {
            if (genICameraManager.Cameras == null)
                return null;
            int n = genICameraManager.Cameras.Count;
            int i = 0;
            while (i < n && !genICameraManager.Cameras[i].CameraInformation.Equals(info))
                i++;
            if (i >= n)
                return null;
            else
                return genICameraManager.Cameras[i];
        }
        /// <summary>
        /// Returns 0 when a panel was added. Returns -1 when there is no manager, when every
        /// detected camera already has a camera object, or when none could be created.
        /// </summary>
        private int AddCameraPanel(int index)
        {
            if (genICameraManager == null)
                return -1;
            if (genICameraManager.Cameras.Count < cameraInfoList.Count)
            {
                GenICamera c;
                // A displayed-order list that covers this index takes priority, so panels follow
                // the order set by swapping cameras.
                if (cameraDispInfoList != null && cameraDispInfoList.Count > index)
                {
                    c = FindCamera(cameraDispInfoList[index]);
                    if (c == null)
                        c = genICameraManager.CreateCamera(cameraDispInfoList[index], true, Preferences.Capture.GenICamRawSensorData);
                    if (c == null)
                        c = genICameraManager.CreateNextCamera(cameraInfoList, Preferences.Capture.GenICamRawSensorData);
                }
                else
                {
                    c = FindCamera(cameraInfoList[index]);
                    if (c == null)
                        c = genICameraManager.CreateCamera(cameraInfoList[index], true, Preferences.Capture.GenICamRawSensorData);
                    else
                    {
                        // When the camera at this index is already in use, the first detected
                        // camera without an object is taken. For example, with A, B and C
                        // detected, A in use and index 0, the scan stops at B and creates B.
                        int i = 0;
                        while (i < cameraInfoList.Count && FindCamera(cameraInfoList[i]) != null)
                            i++;
                        if (i < cameraInfoList.Count)
                            c = genICameraManager.CreateCamera(cameraInfoList[i], true, Preferences.Capture.GenICamRawSensorData);
                    }
                    if (c == null)
                        c = genICameraManager.CreateNextCamera(cameraInfoList, Preferences.Capture.GenICamRawSensorData);
                }
                if (c != null)
                {
                    // Live grabbing stops before binning, refresh rate and stored settings are
                    // applied to the camera.
                    StopLiveGenICamGrabbing();
                    if (c.BinningAvailable)
                        c.Binning = Preferences.Capture.GenICamBinningFactor;
                    c.RefreshFrameRate = Preferences.Capture.GenICamRefreshFrameRate;
                    genICameraManager.ApplySettings(c);
                    // An individualized AOI is re-centred at its current size. Otherwise the
                    // camera returns to its preferred size.
                    if (c.AoiIndividualized && c.AoiAvailable)
                        c.AOI_Set(c.AOI.Size, PelneVex.AOI_Positions.Center);
                    else
                        c.SetGenICamPreferedSize();
                    // AddPlaceCameraMenu reads videoPanels[index] right after the Add, so panels
                    // must be added in index order starting at 0.
                    GenICamPanel vPanel = new GenICamPanel(c, index, Preferences.Generalities.GetSizeFactor(sizeMode), true);
                    vPanel.AoiChanged += Panel_AoiChanged;
                    mainSplitContainer.Panel2.Controls.Add(vPanel);
                    mainSplitContainer.Panel2.Enabled = mainSplitContainer.Enabled = mainSplitContainer.Visible = true;
                    vPanel.Select();
                    videoPanels.Add(vPanel);
                    AddPlaceCameraMenu(index);
                    vPanel.PhotoCapturedEvent += Panel_PhotoCaptured;
                    vPanel.TargetsCaptured += OnTargetsDetected;
                    return 0;
                }
                return -1;
            }
            return -1;
        }
        /// <summary>
        /// An AOI that is no longer individualized goes back to the preferred size before all
        /// panels are refitted to the window.
        /// </summary>
        private void Panel_AoiChanged(object sender, AoiChangesEventArgs e)
        {
            if (!e.AoiIndividualized)
                e.GenICamera.SetGenICamPreferedSize();
            FitPanelsToWindow(sender, e);
        }
        /// <summary>
        /// Panels without a context menu get no placement item. The item is given its own index and
        /// the current camera count.
        /// </summary>
        private void AddPlaceCameraMenu(int index)
        {
            ContextMenuStrip cms = videoPanels[index].ContextMenuStrip;
            if (cms == null)
                return;
            cms.Items.Add(new ToolStripSeparator());
            PlaceCameraMenuItem mi = new PlaceCameraMenuItem(index, cameraCount);
            mi.ChangeCamera += PlaceCameraMenuItem_ChangeCamera;
            cms.Items.Add(mi);
        }
        /// <summary>
        /// Layout is suspended while the two cameras are swapped. On success both panels get a
        /// fresh placement item, and the displayed order is saved for later AddCameraPanel calls.
        /// Live grabbing restarts whether or not the swap succeeded.
        /// </summary>
        private void PlaceCameraMenuItem_ChangeCamera(object sender, CameraPairEventArgs e)
        {
            this.SuspendLayout();
            GenICamera genicamera0 = ((GenICamPanel)videoPanels[e.Cam0]).GenICamera;
            GenICamera genicamera1 = ((GenICamPanel)videoPanels[e.Cam1]).GenICamera;
            if (genICameraManager.ExchangeCameras(genicamera0, genicamera1))
            {
                AddPlaceCameraMenu(e.Cam0);
                AddPlaceCameraMenu(e.Cam1);
                cameraDispInfoList = GetDisplayedCameraInfoList();
            }
            this.ResumeLayout();
            RunLiveGenICamGrabbing(false);
        }
        /// <summary>
        /// Follows panel order and skips cameras without information. The foreach casts each panel
        /// to GenICamPanel, so any other panel type throws and the method returns null.
        /// </summary>
        private PelneVex.CameraInfoList GetDisplayedCameraInfoList()
        {
            try
            {
                PelneVex.CameraInfoList camInfoList = new PelneVex.CameraInfoList();
                foreach (GenICamPanel panel in videoPanels)
                    if (panel.GenICamera.CameraInformation != null)
                        camInfoList.Add(panel.GenICamera.CameraInformation);
                return camInfoList;
            }
            catch { }
            return null;
        }
        /// <summary>
        /// The completion sound plays before the photo is handed to SetPhoto.
        /// </summary>
        private void Panel_PhotoCaptured(object sender,PhotoEventArgs e)
        {
            Utilities.PlaySound(kSound.Completed2);
            SetPhoto(e.Photo);
        }
        /// <summary>
        /// Size is the camera size times zoomFactor, truncated. For example, 1280×1024 at 0.5 gives
        /// 640×512. Panels other than GenICamPanel are left alone.
        /// </summary>
        private void ResizeCameraPanel(int index)
        {
            GenICamPanel panel = videoPanels[index] as GenICamPanel;
            if (panel == null)
                return;
            panel.Size = new System.Drawing.Size((int)(panel.GenICamera.Width * zoomFactor), (int)(panel.GenICamera.Height * zoomFactor));
        }
        /// <summary>
        /// With prepare set, capture starts here on the calling thread. The worker starts only when
        /// it is idle and at least one panel exists.
        /// </summary>
        public void RunLiveGenICamGrabbing(bool prepare)
        {
            if (genICameraManager == null)
                return;
            if (prepare)
                genICameraManager.StartLiveCapture();
            if (!liveWorker.IsBusy && videoPanels != null && videoPanels.Count > 0)
            {
                // The stored frame rate is passed through CheckFrameRate and written back, so the
                // preferences hold the value the manager settled on.
                Preferences.Capture.GenICamFrameRate = genICameraManager.CheckFrameRate(Preferences.Capture.GenICamFrameRate);
                // The timeout is 10000 with an external trigger and 3000 without.
                genICameraManager.TimeOut = (uint)(externalTrigger ? 10000 : 3000);
                genICameraManager.TriggerConfig(externalTrigger, Preferences.Capture.GenICamTriggerActivation, Preferences.Capture.GenICamMasterCam);
                genICameraManager.UseExternTrigger4Live = externalTrigger;
                UpdateExposureMenus();
                liveWorker.RunWorkerAsync();
            }
        }
        private void UpdateExposureMenus()
        {
            foreach (IVideoPanel videoPanel in videoPanels)
            {
                GenICamPanel genICamPanel = videoPanel as GenICamPanel;
                if (genICamPanel != null)
                    genICamPanel.UpdateExposureMenu();
            }
        }
        /// <summary>
        /// Returns true only when a running live worker had to be cancelled and waited for.
        /// </summary>
        public bool StopLiveGenICamGrabbing()
        {
            if (genICameraManager != null)
            {
                genICameraManager.StopCapture(!liveWorker.IsBusy);  // a running live worker stops, and waits for, the capture it may start again
                if (liveWorker.IsBusy)
                {
                    liveWorker.CancelAsync();
                    // IsBusy clears only after the worker's completion is posted back to this
                    // thread, so the loop must pump messages or it would never end.
                    while (liveWorker.IsBusy)
                        Application.DoEvents();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Capture starts on the worker, which polls for cancellation every millisecond and then
        /// stops capture. Exceptions are swallowed, so the worker always completes normally.
        /// </summary>
        private void LiveWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                genICameraManager.StartLiveCapture();

                BackgroundWorker worker = sender as BackgroundWorker;
                while (!worker.CancellationPending)
                    System.Threading.Thread.Sleep(1);   // not DoEvents: off the UI thread, Mono's would read the X display
                genICameraManager.StopCapture(true);
            }
            catch { }
        }
        private void LiveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        #endregion
    }
}
