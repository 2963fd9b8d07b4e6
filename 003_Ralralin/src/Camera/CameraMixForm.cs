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

        private void CaptureArea_MouseHover(object sender, EventArgs e)
        {
            YIMptOHmhm.Image = Photos.RemoteCapture;
        }
        private void CaptureArea_MouseLeave(object sender, EventArgs e)
        {
            YIMptOHmhm.Image = Photos.RemoteRelease;
        }
        private void RefreshCamerasHandler(object sender, EventArgs e)
        {
            if (!FDJO9WUa2U && !Preferences.Capture.DirectShowUsedToCapture)
            {
                RefreshCameras();
            }
        }

        #endregion

        #region Methods

        public static string GenICamSettingsFileName
        {
            get { return C2YYv1QyLL; }
        }
        private void InitGenICam(bool startLive)
        {
            try
            {
                WSuYavLuOo = PelneVex.CameraSettingsList.CreateFromXml(GenICamSettingsFileName, kgk12gUa9w);
                jKvYr2k38R = new GenICameraManager();
                jKvYr2k38R.FrameRateChanged += GenICamManager_FrameRateChanged;
                jKvYr2k38R.CamerasSettings = WSuYavLuOo;
                MXHY3Xrmcv = jKvYr2k38R.GetCameraListInfo(false);
                jKvYr2k38R.EndOfImagesCaptures += OnImagesCaptureEnded;
                jKvYr2k38R.AviFilesWritingEnded += OnAviFilesWritingEnded;
                ePLYuSa4Oh = new BackgroundWorker();
                ePLYuSa4Oh.DoWork += LiveWorker_DoWork;
                ePLYuSa4Oh.RunWorkerCompleted += LiveWorker_RunWorkerCompleted;
                ePLYuSa4Oh.WorkerSupportsCancellation = true;
                BCKY05g13j = new BackgroundWorker();
                BCKY05g13j.DoWork += GenICamWorker_DoWork;
                BCKY05g13j.RunWorkerCompleted += GenICamWorker_RunWorkerCompleted;
                BCKY05g13j.WorkerSupportsCancellation = true;
                if (MXHY3Xrmcv != null)
                {
                    bool previous = qlwOpMewKH;
                    qlwOpMewKH = true;
                    vcWnlmLPSt.Value = 0;
                    vcWnlmLPSt.Maximum = MXHY3Xrmcv.Count;
                    N4lO5IWVZI = Preferences.Capture.NumOfCam < MXHY3Xrmcv.Count ? Preferences.Capture.NumOfCam : MXHY3Xrmcv.Count;
                    vcWnlmLPSt.Value = N4lO5IWVZI;
                    qlwOpMewKH = previous;
                    if (N4lO5IWVZI > 0 && startLive)
                    {
                        CreateVideoPanels();
                        RunLiveGenICamGrabbing(false);
                    }
                }
                else
                    vcWnlmLPSt.Maximum = N4lO5IWVZI = 0;
            }
            catch { }
        }
        private void CloseGenICam()
        {
            if (jKvYr2k38R != null)
            {
                StopLiveGenICamGrabbing();
                WSuYavLuOo = jKvYr2k38R.UpdateSettings(WSuYavLuOo);
                if (WSuYavLuOo != null)
                    WSuYavLuOo.SaveXml(GenICamSettingsFileName);
                if (!A8iO3ISBIw.CheckAndWaitNewVideo())
                    jKvYr2k38R.CancelWriteToAviFiles(true);
                jKvYr2k38R.Dispose();
                jKvYr2k38R = null;
            }
            if (ePLYuSa4Oh != null)
                ePLYuSa4Oh.Dispose();
            if (BCKY05g13j != null)
                BCKY05g13j.Dispose();
        }
        private void RemoveGenICamPanels()
        {
            if (jKvYr2k38R != null)
                WSuYavLuOo = jKvYr2k38R.UpdateSettings(WSuYavLuOo);
            StopLiveGenICamGrabbing();
            for (int i = QHyY1uUOvn.Count - 1; i >= 0; i--)
            {
                GenICamPanel c = QHyY1uUOvn[i] as GenICamPanel;
                if (c != null)
                {
                    c.Dispose();
                    pvYnqNRKGR.Panel2.Controls.Remove(c);
                    QHyY1uUOvn.Remove(c);
                }
            }
            if (jKvYr2k38R != null)
                jKvYr2k38R.SuppressCameras();            
        }
        private void GenICamManager_FrameRateChanged(object sender, FrameRateEventArgs e)
        {
            Preferences.Capture.GenICamFrameRate = e.FrameRate;
            UpdateCaptureInfo();
        }
        public void FrameRateChangedAdd(EventHandler<FrameRateEventArgs> frameRateEventHandler)
        {
            if (jKvYr2k38R != null)
                jKvYr2k38R.FrameRateChanged += frameRateEventHandler;
        }
        public void FrameRateChangedRemove(EventHandler<FrameRateEventArgs> frameRateEventHandler)
        {
            if (jKvYr2k38R != null)
                jKvYr2k38R.FrameRateChanged -= frameRateEventHandler;
        }
        private void UpdateCaptureInfo()
        {
            N8MpReCVyb.Visible=true;
            StringCollection sc = new StringCollection();
            sc.Add(Utilities.GetString("FrameRate") + Preferences.Capture.GenICamFrameRate.ToString("F0") + Utilities.GetString(" images/s"));
            sc.Add(Utilities.GetString("UIAoi") + YesNoText(Preferences.Capture.GenICamAOIused));
            if (Preferences.Capture.GenICamAOIused)
                sc.Add(Utilities.GetString("AOI: ") + Preferences.Capture.GenICamAOIwidth + ", "+ Preferences.Capture.GenICamAOIheight);
            else
                sc.Add(Utilities.GetString("tool_UIAoiCorrectionDiff") + YesNoText(Preferences.Capture.GenICamEgalizeAOI));
            sc.Add(Utilities.GetString("IFTransmitTrigger") + YesNoText(Preferences.Capture.GenICamTriggerExtern));
            if (Preferences.Capture.GenICamTriggerExtern && Preferences.Capture.GenICamMasterCam >= 0)
                sc.Add(Utilities.GetString("IFMasterCamera") + (Preferences.Capture.GenICamMasterCam + 1).ToString());
            sc.Add(Utilities.GetString("IFRtGeneration") + YesNoText(Preferences.Capture.GenICamCompressMode != CompressMode.DeferredTimeCompression));
            int rtCompressQuality;
            if (Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeCompression)
            {
                if (Preferences.Capture.GenICamSameRTCompressorForAllCameras)
                    sc.Add(Utilities.GetString("IFCompressor") + Preferences.Capture.GetGenICamRTCompressor(0, out rtCompressQuality).ToString() + ", " + Utilities.GetString("IFQuality") + ": " + rtCompressQuality);
                else
                    for (int i = 0; i < N4lO5IWVZI; i++)
                        sc.Add(Utilities.GetString("IFCamera") + "-" + i + ": " + Utilities.GetString("IFCompressor") + Preferences.Capture.GetGenICamRTCompressor(i, out rtCompressQuality).ToString() + ", " + Utilities.GetString("IFQuality") + ": " + rtCompressQuality);
            }
            else
            {
                if (Preferences.Capture.GenICamSameCompressorForAllCameras)
                    sc.Add(Utilities.GetString("IFCompressor") + Preferences.Capture.GetGenICamCompressor2(0, out rtCompressQuality) + ", " + Utilities.GetString("IFQuality") + ": " + rtCompressQuality);
                else
                    for (int i = 0; i < N4lO5IWVZI; i++)
                        sc.Add(Utilities.GetString("IFCamera") + "-" + i + ": " + Utilities.GetString("IFCompressor") + Preferences.Capture.GetGenICamCompressor2(i, out rtCompressQuality) + ", " + Utilities.GetString("IFQuality") + ": " + rtCompressQuality);
            }
            string[] st=new string[sc.Count];
            sc.CopyTo(st, 0);
            N8MpReCVyb.Lines = st;
        }
        private void RefreshCameras()
        {
            if (jKvYr2k38R == null)
                return;
            int n = (int)vcWnlmLPSt.Value;
            RemoveGenICamPanels();
            MXHY3Xrmcv = jKvYr2k38R.GetCameraListInfo(true);
            if (MXHY3Xrmcv != null)
            {
                vcWnlmLPSt.Maximum = MXHY3Xrmcv.Count;
                if (n == 0)
                    vcWnlmLPSt.Value = MXHY3Xrmcv.Count;
                else
                {
                    CreateVideoPanels();
                    RunLiveGenICamGrabbing(true);
                }
            }
        }
        private void ReloadCameras(bool skip)
        {
            if (!skip)
            {
                RemoveGenICamPanels();
                for (int i = QHyY1uUOvn.Count - 1; i >= 0; i--)
                {
                    pvYnqNRKGR.Panel2.Controls.Remove(QHyY1uUOvn[i] as System.Windows.Forms.Control);
                    QHyY1uUOvn.RemoveAt(i);
                }
                A8iO3ISBIw.SetVideoCaptureFileNames(null);
                MXHY3Xrmcv = jKvYr2k38R.GetCameraListInfo(true);
                vcWnlmLPSt.Maximum = MXHY3Xrmcv.Count;
                if (vcWnlmLPSt.Value > MXHY3Xrmcv.Count)
                    vcWnlmLPSt.Value = N4lO5IWVZI = MXHY3Xrmcv.Count;
                else if (vcWnlmLPSt.Value == 0)
                    vcWnlmLPSt.Value = N4lO5IWVZI = Preferences.Capture.NumOfCam < MXHY3Xrmcv.Count ? Preferences.Capture.NumOfCam : MXHY3Xrmcv.Count;
                if (N4lO5IWVZI > 0)
                {
                    CreateVideoPanels();
                    RunLiveGenICamGrabbing(false);
                }
            }
        }
        private GenICamera FindCamera(PelneVex.CameraInfo info)
        {
            if (jKvYr2k38R.Cameras == null)
                return null;
            int n = jKvYr2k38R.Cameras.Count;
            int i = 0;
            while (i < n && !jKvYr2k38R.Cameras[i].CameraInformation.Equals(info))
                i++;
            if (i >= n)
                return null;
            else
                return jKvYr2k38R.Cameras[i];
        }
        private int AddCameraPanel(int index)
        {
            if (jKvYr2k38R == null)
                return -1;
            if (jKvYr2k38R.Cameras.Count < MXHY3Xrmcv.Count)
            {
                GenICamera c;
                if (cameraDispInfoList != null && cameraDispInfoList.Count > index)
                {
                    c = FindCamera(cameraDispInfoList[index]);
                    if (c == null)
                        c = jKvYr2k38R.CreateCamera(cameraDispInfoList[index], true, Preferences.Capture.GenICamRawSensorData);
                    if (c == null)
                        c = jKvYr2k38R.CreateNextCamera(MXHY3Xrmcv, Preferences.Capture.GenICamRawSensorData);
                }
                else
                {
                    c = FindCamera(MXHY3Xrmcv[index]);
                    if (c == null)
                        c = jKvYr2k38R.CreateCamera(MXHY3Xrmcv[index], true, Preferences.Capture.GenICamRawSensorData);
                    else
                    {
                        int i = 0;
                        while (i < MXHY3Xrmcv.Count && FindCamera(MXHY3Xrmcv[i]) != null)
                            i++;
                        if (i < MXHY3Xrmcv.Count)
                            c = jKvYr2k38R.CreateCamera(MXHY3Xrmcv[i], true, Preferences.Capture.GenICamRawSensorData);
                    }
                    if (c == null)
                        c = jKvYr2k38R.CreateNextCamera(MXHY3Xrmcv, Preferences.Capture.GenICamRawSensorData);
                }
                if (c != null)
                {
                    StopLiveGenICamGrabbing();
                    if (c.BinningAvailable)
                        c.Binning = Preferences.Capture.GenICamBinningFactor;
                    c.RefreshFrameRate = Preferences.Capture.GenICamRefreshFrameRate;
                    jKvYr2k38R.ApplySettings(c);
                    if (c.AoiIndividualized && c.AoiAvailable)
                        c.AOI_Set(c.AOI.Size, PelneVex.AOI_Positions.Center);
                    else
                        c.SetGenICamPreferedSize();
                    GenICamPanel vPanel = new GenICamPanel(c, index, Preferences.Generalities.GetSizeFactor(sizeMode), true);
                    vPanel.AoiChanged += Panel_AoiChanged;
                    pvYnqNRKGR.Panel2.Controls.Add(vPanel);
                    pvYnqNRKGR.Panel2.Enabled = pvYnqNRKGR.Enabled = pvYnqNRKGR.Visible = true;
                    vPanel.Select();
                    QHyY1uUOvn.Add(vPanel);
                    AddPlaceCameraMenu(index);
                    vPanel.PhotoCapturedEvent += Panel_PhotoCaptured;
                    vPanel.TargetsCaptured += OnTargetsDetected;
                    return 0;
                }
                return -1;
            }
            return -1;
        }
        private void Panel_AoiChanged(object sender, AoiChangesEventArgs e)
        {
            if (!e.AoiIndividualized)
                e.GenICamera.SetGenICamPreferedSize();
            FitPanelsToWindow(sender, e);
        }
        private void AddPlaceCameraMenu(int index)
        {
            ContextMenuStrip cms = QHyY1uUOvn[index].ContextMenuStrip;
            if (cms == null)
                return;
            cms.Items.Add(new ToolStripSeparator());
            PlaceCameraMenuItem mi = new PlaceCameraMenuItem(index, N4lO5IWVZI);
            mi.ChangeCamera += PlaceCameraMenuItem_ChangeCamera;
            cms.Items.Add(mi);
        }
        private void PlaceCameraMenuItem_ChangeCamera(object sender, CameraPairEventArgs e)
        {
            this.SuspendLayout();
            GenICamera genicamera0 = ((GenICamPanel)QHyY1uUOvn[e.Cam0]).GenICamera;
            GenICamera genicamera1 = ((GenICamPanel)QHyY1uUOvn[e.Cam1]).GenICamera;
            if (jKvYr2k38R.ExchangeCameras(genicamera0, genicamera1))
            {
                AddPlaceCameraMenu(e.Cam0);
                AddPlaceCameraMenu(e.Cam1);
                cameraDispInfoList = GetDisplayedCameraInfoList();
            }
            this.ResumeLayout();
            RunLiveGenICamGrabbing(false);
        }
        private PelneVex.CameraInfoList GetDisplayedCameraInfoList()
        {
            try
            {
                PelneVex.CameraInfoList camInfoList = new PelneVex.CameraInfoList();
                foreach (GenICamPanel panel in QHyY1uUOvn)
                    if (panel.GenICamera.CameraInformation != null)
                        camInfoList.Add(panel.GenICamera.CameraInformation);
                return camInfoList;
            }
            catch { }
            return null;
        }
        private void Panel_PhotoCaptured(object sender,PhotoEventArgs e)
        {
            Utilities.PlaySound(kSound.Completed2);
            SetPhoto(e.Photo);
        }
        private void ResizeCameraPanel(int index)
        {
            GenICamPanel panel = QHyY1uUOvn[index] as GenICamPanel;
            if (panel == null)
                return;
            panel.Size = new System.Drawing.Size((int)(panel.GenICamera.Width * MKCORSaGMn), (int)(panel.GenICamera.Height * MKCORSaGMn));
        }
        public void RunLiveGenICamGrabbing(bool prepare)
        {
            if (jKvYr2k38R == null)
                return;
            if (prepare)
                jKvYr2k38R.StartLiveCapture();
            if (!ePLYuSa4Oh.IsBusy && QHyY1uUOvn != null && QHyY1uUOvn.Count > 0)
            {
                Preferences.Capture.GenICamFrameRate = jKvYr2k38R.CheckFrameRate(Preferences.Capture.GenICamFrameRate);
                jKvYr2k38R.TimeOut = (uint)(akoYH9PZmp ? 10000 : 3000);
                jKvYr2k38R.TriggerConfig(akoYH9PZmp, Preferences.Capture.GenICamTriggerActivation, Preferences.Capture.GenICamMasterCam);
                jKvYr2k38R.UseExternTrigger4Live = akoYH9PZmp;
                UpdateExposureMenus();
                ePLYuSa4Oh.RunWorkerAsync();
            }
        }
        private void UpdateExposureMenus()
        {
            foreach (IVideoPanel videoPanel in QHyY1uUOvn)
            {
                GenICamPanel genICamPanel = videoPanel as GenICamPanel;
                if (genICamPanel != null)
                    genICamPanel.UpdateExposureMenu();
            }
        }
        public bool StopLiveGenICamGrabbing()
        {
            if (jKvYr2k38R != null)
            {
                jKvYr2k38R.StopCapture(!ePLYuSa4Oh.IsBusy);  // a running live worker stops, and waits for, the capture it may start again
                if (ePLYuSa4Oh.IsBusy)
                {
                    ePLYuSa4Oh.CancelAsync();
                    while (ePLYuSa4Oh.IsBusy)
                        Application.DoEvents();
                    return true;
                }
            }
            return false;
        }

        private void LiveWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                jKvYr2k38R.StartLiveCapture();

                BackgroundWorker worker = sender as BackgroundWorker;
                while (!worker.CancellationPending)
                    System.Threading.Thread.Sleep(1);   // not DoEvents: off the UI thread, Mono's would read the X display
                jKvYr2k38R.StopCapture(true);
            }
            catch { }
        }
        private void LiveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        #endregion
    }
}
