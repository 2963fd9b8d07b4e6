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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PrepareGenICamGrabbing(double FBDuration)
        {
            if (jKvYr2k38R == null)
            {
                bool flag = true;
                return flag;
            }
            if (QHyY1uUOvn.Count == 0)
            {
                bool flag = true;
                return flag;
            }
            try
            {
                int num = (int)(FBDuration * Preferences.Capture.GenICamFrameRate) + 1;
                if (A8iO3ISBIw.VideoFilesInPreparation)
                {
                    jKvYr2k38R.CancelWriteToAviFiles(true);
                }
                bool realTimeCompressed = StopLiveGenICamGrabbing();
                BayerCompressors num2 = Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeCompression ? Preferences.Capture.GetGenICamRTCompressor(0, out _) : BayerCompressors.none;
                int num3 = CheckAvailableMemory(num, num2);
                string text = "";
                if (num3 == 0)
                {
                    this.jKvYr2k38R.AviAuthorName = Utilities.GetProductNameAndVersion();
                    int num4 = this.jKvYr2k38R.PrepareToRecordAvi(num, new CompressorTypeProviderDlg(Preferences.Capture.GetGenICamRTCompressor), new TemporaryAviFileNameProviderDlg(this.GetTemporaryAviFileName), new CompressorNameProviderDlg(Preferences.Capture.GetGenICamCompressor));
                    if (num4 < num)
                    {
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
                if (num3 > 0)
                {
                    this.jKvYr2k38R.FreeBuffers(true);
                    Utilities.ShowError(text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.RunLiveGenICamGrabbing(true);
                    bool flag = false;
                    return flag;
                }
                if (realTimeCompressed && !this.BCKY05g13j.IsBusy && this.QHyY1uUOvn != null && this.QHyY1uUOvn.Count > 0)
                {
                    this.jKvYr2k38R.FrameRate = (float)Preferences.Capture.GenICamFrameRate;
                    this.jKvYr2k38R.TimeOut = (uint)(Preferences.Capture.GenICamTriggerExtern ? 10000 : 3000);
                    this.jKvYr2k38R.TriggerConfig(Preferences.Capture.GenICamTriggerExtern, Preferences.Capture.GenICamTriggerActivation, Preferences.Capture.GenICamMasterCam);
                    return true;
                }
            }
            catch (Exception ex)
            {
                _ = MessageBox.Show(this, ex.Message, Utilities.GetString("3114"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CheckAvailableMemory(int frameCount, BayerCompressors compressor)
        {
            int result;
            if (Preferences.Capture.GenICamCompressMode == CompressMode.RealTimeStreaming)
            {
                result = 0;
            }
            else
            {
                int num = jKvYr2k38R.EstimateMemoryRequirement(frameCount, compressor);
                PerformanceCounter performanceCounter = new PerformanceCounter("Memory", "Available MBytes");
                long rawValue = performanceCounter.RawValue;
                long num2 = Environment.WorkingSet >> 20;
                if ((double)rawValue > (double)num2 + (double)num * 1.05)
                {
                    result = 0;
                }
                else
                {
                    result = (int)(((double)(rawValue - num2 << 20) / (1.06 * jKvYr2k38R.SizeOfOneImageByCam * Preferences.Capture.GenICamFrameRate)));
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunGenICamGrabbing(double FBDuration)
        {
            if (jKvYr2k38R == null)
            {
                return;
            }
            if (QHyY1uUOvn.Count == 0)
            {
                return;
            }
            int frameCount = (int)(FBDuration * Preferences.Capture.GenICamFrameRate) + 1;
            InitTrackingChannels(frameCount);
            jKvYr2k38R.PrepareToGrabContinuousAdjust(frameCount);
            BCKY05g13j.RunWorkerAsync(MuvYhi1xH5);
            A8iO3ISBIw.VideoFilesInPreparation = true;
            UpdateCaptureState(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StopGenICamGrabbing()
        {
            if (jKvYr2k38R == null)
            {
                return false;
            }
            if (QHyY1uUOvn.Count == 0)
            {
                return false;
            }
            if (BCKY05g13j.IsBusy)
            {
                BCKY05g13j.CancelAsync();
                while (BCKY05g13j.IsBusy)
                {
                    Application.DoEvents();
                    R1wY2fqHSJ.EvaluateProgress(RecordingStages.WrintingAvi);
                }
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitTrackingChannels(int frameCount)
        {
            A8iO3ISBIw.voies.Clear();
            for (int i = 0; i < N4lO5IWVZI; i++)
            {
                GenICamPanel genICamPanel = QHyY1uUOvn[i] as GenICamPanel;
                if (genICamPanel != null)
                {
                    VoieVideo3D voie_Video3D = new VoieVideo3D(A8iO3ISBIw, i, frameCount)
                    {
                        data2DAccess =
                        {
                            CameraImageSize = new Size((int)genICamPanel.GenICamera.Width, (int)genICamPanel.GenICamera.Height),
                            BlobsMagnification = genICamPanel.GenICamera.BlobsMagnification
                        },

                        Nbf = RTTracking2DSettings.Nbf
                    };
                    A8iO3ISBIw.voies.Add(voie_Video3D);
                    genICamPanel.Tracker = new Tracker2DRT(genICamPanel.GenICamera.BlobsMagnification, voie_Video3D.data2DAccess);
                    genICamPanel.RTMarkersIdentification = RTTracking2DSettings.IdentifyMarkersRT;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTargetsDetected(object sender, TargetsEventArgs e)
        {
            if (!FDJO9WUa2U)
            {
                return;
            }
            int frameIdx = e.FrameIdx;
            PelneVex.Target[] targets = e.Targets;
            int videoIndex = e.VideoIndex;
            Image2D item = new Image2D(targets);
            A8iO3ISBIw.voies[videoIndex].data2DAccess.Data2D.Add(item);
            if (RTTracking2DSettings.IdentifyMarkersRT && RTTracking2DSettings.UseSegmenttoIdentify && A8iO3ISBIw.voies[videoIndex].data2DAccess.IdentifyBySticks(frameIdx) > 0)
            {
                A8iO3ISBIw.voies[videoIndex].data2DAccess.Data2D[frameIdx].NumberTargets(targets);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GenICamWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool flag = (bool)e.Argument;
            YJqYXV3FuY = new double[jKvYr2k38R.Cameras.Count];
            jKvYr2k38R.StartToRecordAvi();
            A8iO3ISBIw.ResetSessionDate();
            if (flag)
            {
                foreach (IVideoPanel video in QHyY1uUOvn)
                {
                    _ = (GenICamPanel)video;
                }
            }
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            while (!backgroundWorker.CancellationPending && !jKvYr2k38R.AviFilesReady)
            {
                Thread.Sleep(0);
            }
            if (backgroundWorker.CancellationPending)
            {
                jKvYr2k38R.StopRecording();
                while (jKvYr2k38R != null && !jKvYr2k38R.AviFilesReady)
                {
                }
            }
            if (flag)
            {
                foreach (IVideoPanel video2 in QHyY1uUOvn)
                {
                    ((GenICamPanel)((object)video2)).DoEndTracking();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GenICamWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                int capturedImCount = jKvYr2k38R.CapturedImCount;
                DateTime now = DateTime.Now;
                for (int i = 0; i < jKvYr2k38R.Cameras.Count; i++)
                {
                    DateTime startTime = jKvYr2k38R.Cameras[i].StartTime;
                    if (DateTime.Compare(startTime, now) < 0)
                    {
                        now = startTime;
                    }
                }
                for (int j = 0; j < jKvYr2k38R.Cameras.Count; j++)
                {
                    DateTime startTime = jKvYr2k38R.Cameras[j].StartTime;
                    YJqYXV3FuY[j] = (double)startTime.Subtract(now)
                                             .TotalMilliseconds;
                }
                R1wY2fqHSJ.GenICamEnded((long)((capturedImCount - 1) * 1000 / Preferences.Capture.GenICamFrameRate));
                A8iO3ISBIw.Nbf = RTTracking2DSettings.Tracking2DEnabled ? RTTracking2DSettings.Nbf : 0;
                A8iO3ISBIw.MarkersDef.UpdateCountTo(A8iO3ISBIw.Nbf);
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnImagesCaptureEnded(object sender, ImagesCaptureEventArgs e)
        {
            R1wY2fqHSJ.GenICamCaptureEnded((long)((e.ImagesCount - 1) * 1000 / Preferences.Capture.GenICamFrameRate));
            IE4OFJ6yGD = e.ImagesCount;
            lnKOkb2qoT = (int)e.ErrorsCount;
        }        

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAviFilesWritingEnded(object sender, AviFilesWritingEndedEventArgs e)
        {
            gDhOw6oJtb = new StringCollection();
            gDhOw6oJtb.AddRange(e.FileNames);
            for (int i = 0; i < N4lO5IWVZI; i++)
            {
                A8iO3ISBIw.SyncOffsets[i] = YJqYXV3FuY[i];
            }
            A8iO3ISBIw.SetVideoCaptureFileNames(gDhOw6oJtb);
            ggbYEpJNUS = ((ggbYEpJNUS == 'a') ? 'b' : 'a');
            A8iO3ISBIw.VideoFilesInPreparation = false;
            A8iO3ISBIw.Data2DPresent = RTTracking2DSettings.Tracking2DEnabled;
            jKvYr2k38R.FreeBuffers(true);
            UpdateCaptureState(true);
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnsureTempAviFoldersExist()
        {
            if (Preferences.Capture.UseDefaultTempFolderForTempAvi || Preferences.Capture.TempAviStorageFolders.Count == 0)
            {
                if (xVbYqZY5oW == null)
                {
                    xVbYqZY5oW = Path.Combine(Preferences.UserFolderPath, "Avi files") + Path.DirectorySeparatorChar;
                }
                if (!Directory.Exists(xVbYqZY5oW))
                {
                    Directory.CreateDirectory(xVbYqZY5oW);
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

        public StringCollection VideoDeviceNames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return videoDeviceNames;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTemporaryAviFileName(int videoNum)
        {
            string text;
            if (Preferences.Capture.UseDefaultTempFolderForTempAvi || Preferences.Capture.TempAviStorageFolders.Count == 0)
            {
                if (this.xVbYqZY5oW == null)
                {
                    this.xVbYqZY5oW = Path.Combine(Preferences.UserFolderPath, "Avi files") + Path.DirectorySeparatorChar;
                }
                text = this.xVbYqZY5oW;
            }
            else
            {
                string text2 = Preferences.Capture.TempAviStorageFolders[videoNum % Preferences.Capture.TempAviStorageFolders.Count];
                text = text2 + Path.DirectorySeparatorChar.ToString();
            }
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
                        if (this.xVbYqZY5oW == null)
                        {
                            this.xVbYqZY5oW = Path.Combine(Preferences.UserFolderPath, "Avi files") + Path.DirectorySeparatorChar;
                        }
                        text = this.xVbYqZY5oW;
                    }
                }
            }
            return string.Concat(new string[]
            {
                text,
                "Temp",
                this.ggbYEpJNUS.ToString(),
                videoNum.ToString(),
                ".avi"
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshCaptureDevices()
        {
            videoDeviceNames = VideoInputDevices.GetVideoDevices(true, Preferences.Capture.OnlyDV);
            RGoOz1evd0 = AudioInputDevices.GetAudioDevices(true);
            vcWnlmLPSt.Maximum = videoDeviceNames.Count;
        }        

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoActionOnGraphs(int stopTime)
        {
            for (int i = 0; i < zxpOCtmBKj.Count; i++)
            {
                zxpOCtmBKj[i].DoAction(stopTime, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetGrabbersCallback()
        {
            VideoCaptureGraph.WaitForGrabbersSynchronised();
            for (int i = 0; i < zxpOCtmBKj.Count; i++)
            {
                if (Preferences.Capture.DirectShowPreviewInCapture)
                {
                    zxpOCtmBKj[i].SetCallback(CallbackModes.Counter);
                }
                else
                {
                    zxpOCtmBKj[i].SetCallback(CallbackModes.NullGrabberCallback);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisposeCaptureGraphs(bool all)
        {
            foreach (VideoCaptureGraph videoCaptureGraph in zxpOCtmBKj)
            {
                ((DSGraph)(object)videoCaptureGraph).Dispose();
            }
            foreach (IVideoPanel video in QHyY1uUOvn)
            {
                video.VideoCaptureGraph = null;
            }
            zxpOCtmBKj.Clear();
            if (all)
            {
                VideoInputDevices.Dispose_S();
                AudioInputDevices.Dispose_S();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowVideoInfo()
        {
            N8MpReCVyb.Visible = true;
            StringCollection stringCollection = new StringCollection();
            if (zxpOCtmBKj.Count > 0)
            {
                stringCollection.Add(Utilities.GetString("4414") + zxpOCtmBKj[0].GetFrameRate()
                                                                              .ToString(System.Globalization.NumberFormatInfo.CurrentInfo) +
                                     Utilities.GetString("4468"));
                Size videoSize = ((DSGraph)(object)zxpOCtmBKj[0]).GetVideoSize();
                stringCollection.Add(string.Concat(Utilities.GetString("4526"), videoSize.Width, " x ", videoSize.Height));
            }
            string[] lines = new string[stringCollection.Count];
            stringCollection.CopyTo(lines, 0);
            N8MpReCVyb.Lines = lines;
        }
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StoreCameraSettings()
        {
            if (zxpOCtmBKj == null)
            {
                return;
            }
            ImoOtx7apB.Clear();
            foreach (VideoCaptureGraph videoCaptureGraph in zxpOCtmBKj)
            {
                ImoOtx7apB.Add(((DSGraph)(object)videoCaptureGraph).CameraSettings);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetVideoDeviceName(int i, out DirectShowCameraSettings cameraSettings)
        {
            checked
            {
                if (ImoOtx7apB != null && ImoOtx7apB.Count > i && videoDeviceNames.Contains(ImoOtx7apB[i].deviceName))
                {
                    cameraSettings = ImoOtx7apB[i];
                    return ImoOtx7apB[i].deviceName;
                }
                int num = -1;
                int num2 = 0;
                while (num != i && num2 < videoDeviceNames.Count)
                {
                    if (nnPOKuB3lK != null && !nnPOKuB3lK.Contains(videoDeviceNames[num2]))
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectAudioDevice(int videoIndex, VideoCaptureGraph v)
        {
            checked
            {
                int num = -1;
                int num2 = 0;
                while (num != videoIndex && num2 < RGoOz1evd0.Count)
                {
                    if (PgfYIcEQ6R != null && !PgfYIcEQ6R.Contains(RGoOz1evd0[num2]))
                    {
                        num = num2;
                    }
                    num2++;
                }
                if (num >= 0)
                {
                    int num3 = v.SelectAudioDevice(RGoOz1evd0[num], true);
                    if (num3 == 0)
                    {
                        PgfYIcEQ6R.Add(RGoOz1evd0[num]);
                    }
                    else
                    {
                        _ = MessageBox.Show(DraleTix.Utilities.GetErrorMessage(num3), Utilities.GetString("3114"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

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
                    nnPOKuB3lK.Add(text);
                    float num2 = 0f;
                    if (!videoCaptureGraph.SupportFrameRate)
                    {
                        videoCaptureGraph.SelectFrameRateMode(Preferences.Capture.CaptureMode);
                    }
                    else if (!videoCaptureGraph.IsIdsDevice)
                    {
                        if (Preferences.Capture.ImageFormatUsed)
                        {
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
                        _ = videoCaptureGraph.SetFrameRate((num2 == 0f || num2 >= Preferences.Capture.FrameRate) ? Preferences.Capture.FrameRate : ((double)num2));
                    }
                    videoCaptureGraph.CreateSyncFilter();
                    if (cameraSettings != null)
                    {
                        videoCaptureGraph.SetSettings(cameraSettings);
                    }
                    videoPanel.VideoCaptureGraph = videoCaptureGraph;
                    string temporaryAviFileName = GetTemporaryAviFileName(videoIndex);
                    gDhOw6oJtb.Insert(Math.Min(videoIndex, gDhOw6oJtb.Count), temporaryAviFileName);
                    num = videoCaptureGraph.SetFileName(temporaryAviFileName);
                    CheckGraphResult(num, text);
                    num = videoCaptureGraph.AddAuthorName(Utilities.GetProductNameAndVersion());
                    if (Preferences.Capture.CaptureRendererType == RendererTypes.EVR)
                    {
                        uint num3 = 0u;
                        num = videoCaptureGraph.GetMixingPref(ref num3);
                        num3 ^= 4u;
                        num3 |= 8u;
                        videoCaptureGraph.SetMixingPref(num3);
                    }
                    num = videoCaptureGraph.Render();
                    CheckGraphResult(num, text);
                    videoPanel.SetSizeToScaledNativeSize(MKCORSaGMn);
                    videoCaptureGraph.FitToContainer(videoPanel);
                    zxpOCtmBKj.Add(videoCaptureGraph);
                    QHyY1uUOvn.Add(videoPanel);
                    videoPanel.PhotoCapturedEvent += Panel_PhotoCaptured;
                    this.pvYnqNRKGR.Panel2.Controls.Add(videoPanel);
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateVideoPanels()
        {
            bool oldIterative = qlwOpMewKH;
            nnPOKuB3lK.Clear();
            for (int i = 0; i < N4lO5IWVZI; i++)
            {
                if ((Preferences.Capture.DirectShowUsedToCapture ? AddDirectShowVideoPanel(i) : AddCameraPanel(i)) != 0)
                {
                    if (N4lO5IWVZI > 0)
                    {
                        N4lO5IWVZI--;
                        i--;
                    }
                    qlwOpMewKH = true;
                    vcWnlmLPSt.Value--;
                    qlwOpMewKH = oldIterative;
                }
            }
            if (!Preferences.Capture.DirectShowUsedToCapture)
            {
                if (!Preferences.Capture.GenICamAOIused && Preferences.Capture.GenICamEgalizeAOI)
                {
                    _ = jKvYr2k38R.AOI_Egalize(AOI_Positions.Bottom, 16);
                }
                cameraDispInfoList = GetDisplayedCameraInfoList();
                UpdateCaptureInfo();
                RTTracking2DSettings.SetBlobsFinderSettings(QHyY1uUOvn);
            }
            else
            {
                ShowVideoInfo();
                StoreCameraSettings();
            }
            if (WindowState != FormWindowState.Maximized)
            {
                if (EgU7P4JURk())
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReRunVideoPanels()
        {
            M4lOQv4ZpJ = true;
            DisposeCaptureGraphs(all: true);
            RemoveGenICamPanels();
            CloseGenICam();
            for (int i = QHyY1uUOvn.Count - 1; i >= 0; i--)
            {
                QHyY1uUOvn[i].Dispose();
                QHyY1uUOvn.RemoveAt(i);
            }
            M4lOQv4ZpJ = false;
            if (Preferences.Capture.DirectShowUsedToCapture)
            {
                qlwOpMewKH = true;
                RefreshCaptureDevices();
                qlwOpMewKH = false;
                N4lO5IWVZI = ((Preferences.Capture.NumOfCam < videoDeviceNames.Count) ? Preferences.Capture.NumOfCam : videoDeviceNames.Count);
                vcWnlmLPSt.Value = N4lO5IWVZI;
                StartVideoPanels(oldIteractive: false);
            }
            else
            {
                InitGenICam(false);
                CreateVideoPanels();
                RunLiveGenICamGrabbing(true);
            }
        }        

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartVideoPanels(bool oldIteractive)
        {
            if (Preferences.Capture.DirectShowUsedToCapture)
            {
                ResetCaptureGraphs(oldIteractive, true);
                N8MpReCVyb.Visible = false;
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
