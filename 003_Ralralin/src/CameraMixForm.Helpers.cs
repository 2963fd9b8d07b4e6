/*
 * Connects the window's document, capture, playback, layout and screen-recording code, mostly by
 * forwarding to one or two other methods of the same form. The capture helpers branch on the
 * DirectShow preference: with it on, capture graphs are stopped or disposed; otherwise GenICam
 * grabbing and panels are. PreloadToPlayMode and UpdateVideoPlayer leave live mode, hiding the
 * capture panel and rebuilding the players, and UpdateVideoPanels returns to live mode. For screen
 * recording, PrepareAviStream opens a ScreenAviStream, which writes frames one at a time, and
 * PushVideoToStream closes it. VideoServerLoop polls with sleeps and hands its ending back to the
 * form's thread through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DraleTix;
using PelneVex;
using Ralralin.Document_Forms.Markers;
using Ralralin.Pref;

namespace Ralralin
{
    // Helpers the pieces of CameraMixForm call and none of them holds, written from what the
    // pieces around them do.
    public partial class CameraMixForm
    {
        #region document
        /// <summary>fields, photo and status bar of the document</summary>
        private void ShowParams()
        {
            // Sets suppressChanged while ShowDocumentInfo fills the fields, then restores the
            // earlier value rather than false, so a caller that was already suppressing keeps
            // doing so; if ShowDocumentInfo throws, the flag stays true.
            bool suppressed = suppressChanged;
            suppressChanged = true;
            ShowDocumentInfo();
            suppressChanged = suppressed;
            // A document with no file name gives an empty status text.
            statusLabel.Text = document.FileName ?? "";
        }

        /// <summary>the windows that show the document follow it</summary>
        private void ShowInterceptions()
        {
            // Only windows that exist and are visible are switched here; the three editors below
            // are told of the change in every case.
            if (measuresViewForm != null && measuresViewForm.Visible)
                measuresViewForm.ChangeDoc(document);
            if (plotViewForm != null && plotViewForm.Visible)
                plotViewForm.ChangeDoc(document);
            MarkersEditor.ChangeOfDoc(document);
            SticksEditor.ChangeOfDoc(document);
            DynMeasuresEditor.ChangeOfDoc(document);
            RefreshFootscanForm();
        }

        /// <summary>
        /// plotViewForm is the time events window and wsCurSorForm the footscan form; ownerDocument
        /// and printSettings both read currentDocInfo.
        /// </summary>
        private Time_Events.TimeEventsWindow plotViewForm => timeEventsWindow;
        private Document_Forms.Pressures.FootscanForm wsCurSorForm => footscanForm;
        private DocInfo ownerDocument => currentDocInfo;
        private DocInfo linkedDocument => docInfo;
        private DocInfo printSettings => currentDocInfo;

        /// <summary>plays the videos of the opened document</summary>
        private void ActiveCamerasDisplay()
        {
            // Players are released and the movie lengths emptied before play mode is set up again.
            CloseMovies();
            SetPlayModeAppearence(true, true, true);
        }

        /// <summary>the test properties are edited in the details tab</summary>
        private void PropertiesAPMI()
        {
            tabsNC.SelectedTab = tabParameters;
            nameTextBox.Focus();
        }

        private void OnFileSaved(string fileName)
        {
            // The first status strip item shows the saved file name, and saveButton is disabled
            // right after the write.
            statusStrip.Items[0].Text = fileName;
            saveButton.Enabled = false;
            m_DocumentUpdateReceived(fileName);
            Utilities.PlaySound(kSound.Completed2, true);
        }

        /// <summary>the players show the current time before their images are printed</summary>
        private void RefreshCurrentImages()
        {
            // Nothing is refreshed when no movies are loaded.
            if (moviesLoaded)
                ShowTime(currentTime);
        }

        private void OnVideoAreaDragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered only for a drop whose first file is a valid test document; any other
            // drop gets DragDropEffects.None.
            e.Effect = GetDroppedDocument(e) != null ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnVideoAreaDragOver(object sender, DragEventArgs e)
        {
            // The same check runs again on every move over the area.
            e.Effect = GetDroppedDocument(e) != null ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnVideoAreaDragDrop(object sender, DragEventArgs e)
        {
            string fileName = GetDroppedDocument(e);
            // Opens the file only when ConfirmSaveChanges returns true.
            if (fileName != null && ConfirmSaveChanges())
                DoOpenDocument(fileName, false);
        }

        /// <summary>the dropped test file, if the drop holds one</summary>
        private static string GetDroppedDocument(DragEventArgs e)
        {
            // Only the first dropped file is considered, and a drop without files gives null
            // through the as cast.
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null || files.Length == 0 || !File.Exists(files[0]))
                return null;
            // A DocInfo is built for the file only to read isValid.
            return new DocInfo(files[0]).isValid ? files[0] : null;
        }

        private void OpenFolder(string folderPath) => AddDefaultFolder(folderPath);

        private void ShowFrameAt(double time) => SetCurrentTime(time);

        private int imageCount => document.GetNbImage();

        /// <summary>
        /// A null user folder becomes an empty path, so the file name is then relative to the
        /// current directory.
        /// </summary>
        private static string genICamSettingsFilePath => Path.Combine(Preferences.UserFolderPath ?? "", "GenICamSettings.xml");

        /// <summary>settings of a GenICam camera read back: those of the IDS camera, the one GenICamera there is</summary>
        private static CameraSettings ReadGenICamCameraSettings(XmlReader reader)
        {
            IdsCameraSettings settings = new IdsCameraSettings();
            settings.ReadFrom(reader);
            return settings;
        }
        #endregion

        #region capture
        /// <summary>one capture graph per panel: the graph a panel held before is released</summary>
        private void RegisterCaptureGraph(int index, VideoCaptureGraph graph)
        {
            // An index past the last panel does nothing.
            if (index >= videoPanels.Count)
                return;
            VideoCaptureGraph previous = videoPanels[index].VideoCaptureGraph;
            // Registering the same graph again keeps it; a different previous graph is removed
            // from captureGraphs and disposed, so it must not be used afterwards. The new graph is
            // not added here.
            if (previous != null && previous != graph)
            {
                captureGraphs.Remove(previous);
                previous.Dispose();
            }
        }

        /// <summary>the temporary videos of the previous recording are deleted</summary>
        private void Dispose_the_AVI_Writer_Reader_and_delete_old_grF_files()
        {
            // A null list means there is nothing to delete.
            if (previousAviFileNames != null)
                Utilities.DeleteFiles(previousAviFileNames);
        }

        private void ReleaseVideoFiles(bool all)
        {
            ReleasePlayers();
            // all also passes null as the document's capture file names.
            if (all)
                document.SetVideoCaptureFileNames(null);
        }

        private void PrepareRecording()
        {
            // Playback is paused, if running, before the temporary AVI folders are checked.
            if (isPlaying)
                PauseVideo();
            EnsureTempAviFoldersExist();
        }

        private void ResetCaptureInfo()
        {
            completedInfoValue = 0;
            completedInfoUnit = null;
            recordingStageText = null;
        }

        private void StartRecordingClock()
        {
            // The status starts at zero elapsed time in the Capturing stage.
            UpdateRecordingStatus(TimeSpan.Zero, RecordingStages.Capturing);
        }

        private void ResetRecordedData()
        {
            syncOffsets = null;
            capturedImagesCount = captureErrorsCount = 0;
            // The document's 2D data flag is cleared too.
            document.Data2DPresent = false;
        }

        /// <summary>duration (ms) of the recorded videos</summary>
        private void SetRecordingDuration(long duration)
        {
            SetDuration(duration);
            // Milliseconds become seconds rounded to two decimals: 61500 ms gives 61.5 s.
            completedInfoValue = Math.Round(duration / 1000.0, 2);
            completedInfoUnit = "s";
        }

        private void LoadRecordedVideos()
        {
            // Only DirectShow capture passes its own AVI file names to the document; with GenICam
            // only CountVideoFiles runs.
            if (Preferences.Capture.DirectShowUsedToCapture)
                document.SetVideoCaptureFileNames(aviFileNames);
            document.CountVideoFiles();
        }

        /// <summary>the recorded videos are played as soon as their files are written</summary>
        private void CreateVideoPlayers(int count)
        {
            // No players are built for a count of 0 or while the document's video files are still
            // in preparation.
            if (count > 0 && !document.VideoFilesInPreparation)
                SetPlayModeAppearence(true, true, true);
        }

        private void ApplyRecordedFrameRate(float frameRate)
        {
            SetFrameRate(frameRate);
        }

        /// <summary>the recorded document's fields and windows; its photo stays, unsaved as it may be</summary>
        private void UpdateDocumentViews()
        {
            FillDocumentFields();
            ShowInterceptions();
            UpdateCommands(true);
        }

        /// <summary>capture controls usable when no recording runs</summary>
        private void UpdateCaptureState(bool enable)
        {
            // Each capture control follows enable, and the record button also needs at least one
            // camera.
            cameraCountUpDown.Enabled = sizeModeSelector.Enabled = enable;
            cameraCountPicture.Enabled = enable;
            layoutButton.Enabled = captureSettingsButton.Enabled = enable;
            recordButton.Enabled = enable && cameraCount > 0;
            UpdateCommands(true);
        }

        private void UpdateControlsState(bool enable)
        {
            // A running recording keeps the capture controls disabled whatever enable says.
            UpdateCaptureState(enable && !isRecording);
        }

        /// <summary>the panels fill the window in the "maximum" size mode only</summary>
        private bool CanFitPanelsToWindow() => sizeMode == SizeRatios.maximum;

        /// <summary>fits the panels to the window when allowed; false if they keep their size</summary>
        private bool TryFitPanelsToWindow()
        {
            // keepNativeSize takes precedence over the size mode, so panels keep their size even
            // in maximum mode.
            if (keepNativeSize || !CanFitPanelsToWindow())
                return false;
            FitPanelsToWindow(this, EventArgs.Empty);
            return true;
        }

        private void RefreshPanelSelection(bool all)
        {
            // The selection is rebuilt from scratch: all selects every panel, otherwise none stays
            // selected.
            selectedVideoPanels.Clear();
            if (all)
                selectedVideoPanels.AddRange(videoPanels);
        }

        private void ArrangePanels()
        {
            LayoutDisplay(true);
            FitFormToContents();
        }

        private void FitPanelsToWindow(object sender, EventArgs e)
        {
            // The grid is checked and adapted before the panels are spread over it.
            VerifyAndAdaptMatrix();
            PlaceEvenlyVideoPanels();
        }

        /// <summary>opens the settings menu of the first camera (exposure, gain, white balance)</summary>
        private void cameraSettingsButton_Click(object sender, EventArgs e)
        {
            // Only the first panel's menu opens, at its top-left corner; with no panel or no menu
            // nothing happens.
            Control panel = videoPanels.Count > 0 ? videoPanels[0] as Control : null;
            if (panel != null && panel.ContextMenuStrip != null)
                panel.ContextMenuStrip.Show(panel, new Point(0, 0));
        }

        private void TakeSnapshot() => TakePhotoFromCamera(0);

        /// <summary>stops playing, recording and the live video</summary>
        private void StopAll()
        {
            // Order of steps: pause playback, end sequences, stop recording, then stop the live
            // video without releasing the cameras.
            if (isPlaying)
                PauseVideo();
            EndPlaySequences();
            ForceStopRecording();
            StopVideo(false);
        }

        private void StopRecording() => ForceStopRecording();

        /// <summary>stops the live video; all: releases the cameras too</summary>
        private void StopVideo(bool all)
        {
            // The branch follows the capture preference at the time of the call, and all
            // additionally disposes the graphs or closes GenICam.
            if (Preferences.Capture.DirectShowUsedToCapture)
            {
                DoActionOnGraphs(dsConst.MC_Stop);
                if (all)
                    DisposeCaptureGraphs(true);
            }
            else
            {
                StopLiveGenICamGrabbing();
                if (all)
                    CloseGenICam();
            }
        }

        /// <summary>the camera image of the remote capture area, pressed or released</summary>
        private void PulsePictureImage(bool pressed)
        {
            remoteCapturePictureBox.Image = pressed ? BioCommand.Photos.RemoteCapture : BioCommand.Photos.RemoteRelease;
        }

        /// <summary>a new live session counts its screen images from zero</summary>
        private void UpdateJpgCounter()
        {
            // The progress message is reset as well.
            savedFrameCount = 0;
            MessageForProgress(true, null);
        }

        private void SetFrameTimeLabel(long frameIndex)
        {
            // The frame index is converted to milliseconds through timeAndSample and formatted in
            // the play time format.
            timeLabel.Text = Utilities.GetTimeString(timeAndSample.SampleToTimeInMillisec(frameIndex), Preferences.Play.TimeFormat);
        }

        private void SetFrameTimeLabel(TimeSpan elapsed, RecordingStages stage) => UpdateRecordingStatus(elapsed, stage);

        private void TextBoxApend(string text, Color color)
        {
            // An empty Color keeps the current text color; the box is made visible before the line
            // is appended.
            if (!color.IsEmpty)
                cameraTextBox.ForeColor = color;
            cameraTextBox.Visible = true;
            cameraTextBox.AppendText(text + Environment.NewLine);
        }

        private void Reconfigure4C3dComment(string text, Color color) => SetStatusText(text, color);
        #endregion

        #region modes
        private void SwitchMode() => SetPlayModeAppearence(!isInPlayMode, false);

        /// <summary>the new recording is saved as a test</summary>
        private void DoFormat()
        {
            // When SaveAsWithDialog returns false, the recording keeps its new-recording flag.
            if (SaveAsWithDialog())
                document.NewDocRecorded = false;
        }

        private void InitFramesList()
        {
            // Holds every frame index from 0 to count - 1, so 250 images give 0 to 249.
            int count = document.GetNbImage();
            framesList = new List<long>(count);
            for (long i = 0; i < count; i++)
                framesList.Add(i);
        }

        private void SmoothPlayBar(bool smooth)
        {
            // The cursor step goes back to one frame whichever timer is chosen.
            videoTrackBar.UseAccurateTimer = smooth;
            videoTrackBar.CursorValueStep = 1L;
        }

        /// <summary>the live video stops before the recorded videos are opened</summary>
        private void PreloadToPlayMode()
        {
            StopVideo(false);
            if (!Preferences.Capture.DirectShowUsedToCapture)
                RemoveGenICamPanels();   // the players take the panels' places
            else
                DisposeCaptureGraphs(false);   // the players take the panels, which let their capture graphs go
            // Hides the capture panel and shows the display panel; UpdateVideoPanels does the
            // reverse.
            capturePanel.Visible = false;
            displayPanel.Visible = true;
        }

        private void UpdateVideoPlayer(bool resizeForm)
        {
            // Old players are released before InitMovies builds new ones, and audio is checked
            // before the commands are updated.
            ReleasePlayers();
            InitMovies(resizeForm);
            HasAudio();
            UpdateCommands(true);
        }

        /// <summary>live mode: players released, camera panels built again</summary>
        private void UpdateVideoPanels(bool oldIteractive)
        {
            ReleasePlayers();
            // Players are released before the camera panels start again.
            StartVideoPanels(oldIteractive);
            capturePanel.Visible = true;
            displayPanel.Visible = false;
            UpdateCommands(true);
        }

        private void ResizeInterfaceDynamically() => ResizeImages(sizeMode);

        private void ShowHideSplitter(bool relayout)
        {
            // When panelVisible is false, the first panel of the main splitter is collapsed.
            mainSplitContainer.Panel1Collapsed = !panelVisible;
            if (relayout)
                LayoutDisplay(true);
        }

        private void EnableInterface(bool enable) => EnableDisableMenuButtons(enable);

        private void ExitVideoExport(bool keepProgress)
        {
            // Clears the in-progress flag and returns the track bar to its accurate timer; with
            // keepProgress the PNG export strip is left as it is.
            panelsExportInProgress = false;
            videoTrackBar.UseAccurateTimer = true;
            if (!keepProgress)
                ManagePngExportToolStrip(false, 0);
        }

        private void DeleteUnreferencedOverlayImages() => Application_Forms.Pref.VideoScreenOverlaySetupForm.CleanOverlay();

        /// <summary>the screen images saved for the export are written as image00000.png... in the PNG export folder
        /// (a folder named after the AVI when the export did not choose one)</summary>
        private void ExportSnapshotsToPngs(string aviPath)
        {
            // The default folder sits next to the AVI and takes its name: videos\run.avi gives
            // videos\run.
            if (targetPngExportFolder == null)
                targetPngExportFolder = Path.Combine(Path.GetDirectoryName(aviPath), Path.GetFileNameWithoutExtension(aviPath));
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(targetPngExportFolder);
            string ext = "." + Preferences.VideoScreen.ExportImageFormat.ToString();
            // Indexes with no saved file are skipped and each PNG keeps its source index, so
            // numbering can have gaps: image00003.png may exist without image00002.png.
            for (int i = 0; i < savedFrameCount; i++)
            {
                string source = tempFile + "signal" + i.ToString("00000") + ext;
                if (!File.Exists(source))
                    continue;
                // The source image is disposed after saving, which releases the lock
                // Image.FromFile holds on its file.
                using (Image image = Image.FromFile(source))
                    image.Save(Path.Combine(targetPngExportFolder, "image" + i.ToString("00000") + ".png"), ImageFormat.Png);
            }
        }
        #endregion

        #region play
        private void InitTimeScale(double durationMs) => SetTrackBarRange(durationMs);

        /// <summary>
        /// There is a selection only when the end image comes after the start image.
        /// </summary>
        private bool HasSelectionLimits() => document.GetFNImag() > document.GetDBImag();

        private void ApplySelectionLimits()
        {
            // The track bar limits are taken from the document's start and end images.
            videoTrackBar.LeftLimitValue = document.GetDBImag();
            videoTrackBar.RightLimitValue = document.GetFNImag();
        }

        private void LayoutVideoPanels(bool force) => LayoutDisplay(force);

        /// <summary>sizes of the panels from the videos; true if one changed</summary>
        private bool ComputeVideoSizes()
        {
            bool changed = false;
            // Each panel is resized from its video, and the result is true if any panel's size
            // differs afterwards.
            for (int i = 0; i < videoPanels.Count; i++)
            {
                Size before = videoPanels[i].Size;
                SetVideoImageSize(i, false);
                changed |= before != videoPanels[i].Size;
            }
            return changed;
        }

        private void ResizeFormToVideos()
        {
            LayoutDisplay(true);
            FitFormToContents();
        }

        private void ArrangeContainers() => ArrangePanels();

        private void InitPanelsLayout()
        {
            VerifyAndAdaptMatrix();
            // Equal shares, so three columns get 1/3 each; each ratio is also copied into
            // videosWidths or videosHeights, which have room for four.
            widthRatios = new float[nViewCols];
            heightRatios = new float[nViewRows];
            for (int i = 0; i < nViewCols; i++)
                videosWidths[i] = widthRatios[i] = 1f / nViewCols;
            for (int i = 0; i < nViewRows; i++)
                videosHeights[i] = heightRatios[i] = 1f / nViewRows;
        }

        private void PlayArea_Resize(object sender, EventArgs e) => FitPanelsToWindow(sender, e);

        private void RefreshControlsState() => UpdateCommands(true);

        private void SetMovieDuration(double durationMs)
        {
            SetDuration(durationMs);
            SetTrackBarRange(durationMs);
        }

        private void Restart_Play()
        {
            // MC_Run is sent to the first player only, and only while playing.
            if (isPlaying && videoPlayers.Count > 0)
                videoPlayers[0].DoAction(dsConst.MC_Run, 0);
        }

        private void StartVideosPlaying() => StartPlaying();

        /// <summary>the pressure plate window follows the current time</summary>
        private void SyncMeasuresTimeCode()
        {
            // Nothing happens when no footscan form exists.
            if (wsCurSorForm != null)
                wsCurSorForm.SetPosition(currentTime);
        }

        private void SyncMixer(object time) => SetPositions(time);

        private void ChangeSetPosition(object panelAndTime)
        {
            // The finally lowers canChange even when SetTime throws, so every call lowers it
            // exactly once.
            try
            {
                SetTime(panelAndTime);
            }
            finally
            {
                Interlocked.Decrement(ref canChange);
            }
        }

        private void UpdateVideoPanel(int index, bool resize) => SetVideoImageSize(index, resize);

        private void CloseMovies()
        {
            ReleasePlayers();
            // The lengths are reset to an empty array, not null.
            thisMovieLength = new double[0];
        }

        private void DisplayCurrentTime(double time) => ShowTitleTime(time);

        private void GoToTime(double time) => SetCurrentTime(time);

        private void StartAnimation() => PlayVideo();

        private void StopAnimation() => PauseVideo();

        private void DisposeSequencesManager() => EndPlaySequences();

        /// <summary>pause between two sequences</summary>
        private void PlayInterSequenceEffect(float interSequenceTime)
        {
            // Waits interSequenceTime milliseconds while pumping window messages, and leaves early
            // once _stopSequences is set.
            DateTime end = DateTime.Now.AddMilliseconds(interSequenceTime);
            while (DateTime.Now < end && !_stopSequences)
                Application.DoEvents();
        }

        /// <summary>the mixer is released before its streams are reordered</summary>
        private void ResetPilotVideoID() => ReleasePlayers();

        /// <summary>the mixer is built again with the streams in the pilot order</summary>
        private void SetPilotVideoID()
        {
            // The values are copied in place because mixedVideoNumbers is readonly and cannot be
            // replaced.
            for (int i = 0; i < mixedVideoNumbers.Length; i++)
                mixedVideoNumbers[i] = _pilotVideoIndex[i];
            RecreateVideoControls();
        }

        private void SetTimeScaleLimit(double durationMs) => SetTrackBarRange(durationMs);

        private void SetMiniTimeScaleLimit(double durationMs) => SetDuration(durationMs);

        /// <summary>playing starts again from the left limit once the cursor reached the right one</summary>
        private void BeforeStartPlaying()
        {
            // At or past the right limit, the cursor jumps back to the left limit before playing.
            if (videoTrackBar.CursorValue >= videoTrackBar.RightLimitValue)
                videoTrackBar.CursorValue = videoTrackBar.LeftLimitValue;
            needSetCurrentTime = true;
        }

        private void VideoTimesChanged()
        {
            // The track bar value is a sample index and is converted to milliseconds.
            SetCurrentTime(timeAndSample.SampleToTimeInMillisec(videoTrackBar.CursorValue));
        }

        private void OnTrackBarTimerTick()
        {
            // On each tick a screen image may be saved, the sequence end marked, and the cursor
            // moved from the player when the track bar does not advance by itself.
            if (capturingAVI)
                SaveAnimatedMonitorToDisk();
            if (_playSequencesResult != null && currentTime >= _sequenceEnd)
                _sequenceEnded = true;
            if (isPlaying && !videoTrackBar.AutoPlayEnabled)
                UpdateCursorFromPlayer();
        }
        #endregion

        #region view, windows
        private void ChangeZoomTo(SizeRatios mode)
        {
            // Checks the menu entry, remembers it in sizeModeItem and resizes; a mode with no
            // entry leaves sizeModeItem null.
            SelectedSizeMode(mode, CheckState.Checked);
            sizeModeItem = GetSizeModeItem(mode);
            ResizeImages(mode);
        }

        private void CheckSizeModeItem(SizeRatios mode, CheckState state) => SelectedSizeMode(mode, state);

        private ToolStripMenuItem GetSizeModeItem(SizeRatios mode)
        {
            switch (mode)
            {
                case SizeRatios.r1over1: return withoutScalingToolStripMenuItem;
                case SizeRatios.r3over4: return withoutScalingToolStripMenuItem1;
                case SizeRatios.r1over2: return r1over2ToolStripMenuItem;
                case SizeRatios.r3over8: return r3over8ToolStripMenuItem;
                case SizeRatios.r1over4: return r1over4ToolStripMenuItem;
                case SizeRatios.maximum: return maximunToolStripMenuItem;
                default: return null;
            }
        }

        private void ArrangeControls() => LayoutDisplay(true);

        private void CloseMeasuresWindows()
        {
            if (measuresWindow != null)
                measuresWindow.Close();
        }

        private void CloseChildForms()
        {
            // Each window is closed only if it exists; the footscan form goes through
            // CloseFootscan.
            CloseMeasuresWindows();
            if (timeEventsWindow != null)
                timeEventsWindow.Close();
            CloseFootscan();
            if (preferencesForm != null)
                preferencesForm.Close();
            if (captOptionsForm != null)
                captOptionsForm.Close();
        }

        /// <summary>the screen zone recorded is the main window</summary>
        private void SetImageScreen()
        {
            protectedScreenArea = ScreenZoneForm.GetScreenZoneBounds(VideoScreenMode.MainWindow);
        }
        #endregion

        #region screen recording
        private ScreenAviStream quickAviForm1;

        private void StartVideoSummary() => quickSummaryMenuItem_Click(this, EventArgs.Empty);

        /// <summary>opens the AVI file the screen images are written to</summary>
        private bool PrepareAviStream(bool askFileName)
        {
            try
            {
                // The frame size is the recorded screen zone times the size factor, and the frame
                // rate is the document rate divided by the slow-motion factor: 50 fps with factor
                // 2 gives 25.
                float factor = Preferences.Generalities.GetSizeFactor(Preferences.VideoScreen.VideoScreenSize);
                aviFileName = document.GetStandardFilePath(Preferences.VideoScreen.VideoScreenExportFolder, true, ".avi", true);
                // The default path is proposed in the dialog; cancelling returns false with no
                // stream opened.
                if (askFileName)
                {
                    saveFileDialog.FileName = Path.GetFileName(aviFileName);
                    saveFileDialog.InitialDirectory = Path.GetDirectoryName(aviFileName);
                    if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                        return false;
                    aviFileName = saveFileDialog.FileName;
                }
                quickAviForm1 = new ScreenAviStream(aviFileName,
                    (int)(protectedScreenArea.Width * factor), (int)(protectedScreenArea.Height * factor),
                    document.FrameRate / Preferences.VideoScreen.SlowMotionFactor);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure shows its message and leaves quickAviForm1 null.
                Utilities.ShowError(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                quickAviForm1 = null;
                return false;
            }
        }

        /// <summary>closes the AVI file of the screen images</summary>
        private void PushVideoToStream()
        {
            // Disposing closes the AVI writer, and the field is cleared so a second call does
            // nothing.
            if (quickAviForm1 != null)
            {
                quickAviForm1.Dispose();
                quickAviForm1 = null;
            }
        }

        /// <summary>runs while the video summary is recorded and stops it at the right limit</summary>
        private void VideoServerLoop()
        {
            // Polls every 20 ms until currentTime reaches summaryEndTime or the summary is
            // aborted.
            while (!summaryEndReached && !summaryAborted)
            {
                Thread.Sleep(20);
                if (currentTime >= summaryEndTime)
                    summaryEndReached = true;
            }
            // The control changes run on the form's thread; recording is stopped only when the end
            // was reached, not when the summary was aborted.
            BeginInvoke((MethodInvoker)delegate
            {
                capturando = false;
                if (isPlaying)
                    PauseVideo();
                if (!summaryAborted)
                    stopRecordingToolStripMenuItem_Click(this, EventArgs.Empty);
            });
        }

        private void Cancel3dCommand(object command)
        {
            // Turns both capture flags off, restores the period factor saved in
            // previousPeriodFactor, and switches the accurate timer and menu buttons back on.
            capturando = false;
            CapturingAvi = false;
            tickFactorPeriodMs = previousPeriodFactor;
            videoTrackBar.UseAccurateTimer = true;
            EnableDisableMenuButtons(true);
        }

        /// <summary>screen images written to an AVI file as they come</summary>
        private sealed class ScreenAviStream : IDisposable
        {
            private readonly AviRiffWriter writer;
            private readonly double framesPerSecond;
            private Bitmap lastFrame;

            public ScreenAviStream(string fileName, int width, int height, double framesPerSecond)
            {
                // A rate of 0 or less becomes 25 frames per second.
                this.framesPerSecond = framesPerSecond > 0 ? framesPerSecond : 25;
                // & ~1 rounds width and height down to even numbers, so 641 by 481 becomes 640 by
                // 480.
                writer = new AviRiffWriter(fileName, width & ~1, height & ~1, 24, this.framesPerSecond, true, Utilities.GetProductNameAndVersion());
            }

            /// <summary>a pause is written by the caller as repeated images</summary>
            public bool EncoderRespectTimeGap => false;

            public void PushFrameToStream(Bitmap frame)
            {
                // A clone of the frame is kept so PushPause can repeat it even after the caller
                // disposes its own bitmap; the previous clone is disposed first.
                writer.WriteFrame(frame);
                lastFrame?.Dispose();
                lastFrame = (Bitmap)frame.Clone();
            }

            public void PushPause(float seconds)
            {
                if (lastFrame == null)
                    return;
                // A pause becomes repeated frames: 1.5 s at 25 fps writes (int)37.5 = 37 copies,
                // and nothing is written before the first frame.
                for (int i = (int)(seconds * framesPerSecond); i > 0; i--)
                    writer.WriteFrame(lastFrame);
            }

            public void Dispose()
            {
                writer.Close();
                lastFrame?.Dispose();
            }
        }
        #endregion
    }
}
