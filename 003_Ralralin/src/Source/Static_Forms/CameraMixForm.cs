/*
 * Handles three jobs for the camera mix window: exporting recorded video, opening the helper
 * windows, and switching between live camera mode and play mode. An export starts in
 * BackgroundExportCode. If an ffmpeg recording stream opened by AviFileStreamInit is still in
 * aviFileStream, that stream is closed; otherwise frames are written as PNGs and then either left
 * for an external tool or fed to AviMaker. AviMaker progress events reach the UI thread through
 * OnAviMakerProgress, and every export path ends in AppendAviMakerResult, which resets the export
 * state. The export code shares the flags cancelPanelsExport, panelsExportInProgress and
 * funIntExportInProgress. Helper windows are kept as one static instance per form type.
 * SetPlayModeAppearence drives the mode switch, and UpdateModeAppearence flips which controls are
 * shown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DraleTix;
using Ralralin.Application_Forms;
using Ralralin.InOut;
using Ralralin.Pref;
using Ralralin.Registering;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Shell;
using uEye;
using Ralralin.Application_Forms.Pref;
using static Ralralin.Application_Forms.Pref.VideoScreenOverlaySetupForm;

namespace Ralralin
{
    public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
    {

        #region export

        /// <summary>
        /// Waits while funIntExportInProgress is set, until cancelPanelsExport or
        /// panelsExportInProgress becomes true or funIntExportInProgress is cleared. The wait
        /// blocks the calling thread, so another thread must change one of these flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BackgroundExportCode()
        {

            while (!cancelPanelsExport && !panelsExportInProgress && funIntExportInProgress)
            {
                // Sleep(0) gives up the rest of the time slice to other ready threads, so the
                // flags are polled with no fixed delay, but the loop still keeps a core busy.
                Thread.Sleep(0);
            }

            // Playback is paused before frames are exported, so the current frame stops moving
            // during the export.
            PauseVideo();

            DeleteUnreferencedOverlayImages();

            videoSaved = true;

            videoTrackBar.UseAccurateTimer = true;

            // The drawing position is reset to byImageFrameIndex before any frames are written.
            currentDrawFrameIndex = byImageFrameIndex;

            // A non-null aviFileStream means frames were already streamed to ffmpegAviPath during
            // recording. Stopping and disposing the stream ends that file, and no PNG pass is
            // needed.
            if (aviFileStream != null)
            {
                AbandonFFmpegRecording();
                cancelPanelsExport = true;
                ExitVideoExport(false);
                // Reports Ended with the recorded path. AppendAviMakerResult sets
                // cancelPanelsExport and calls ExitVideoExport again, so those two steps run twice
                // on this path.
                AppendAviMakerResult(new AviMakerProgressEventArgs(AviMakerStatus.Ended, ffmpegAviPath));
            }
            else
            {

                // With an external tool configured, only the PNGs are written here. The user gets
                // a message built from resource keys, the tool's file name without its extension,
                // and the target AVI path.
                if (Preferences.VideoScreen.UseExternalAviTool)
                {
                    // The path comes from the export folder with an .avi extension. It is only
                    // reported to the user; no AVI is written on this branch.
                    string aviPath = document.GetStandardFilePath(Preferences.VideoScreen.VideoScreenExportFolder, true,
                        ".avi", true);
                    ExportSnapshotsToPngs(aviPath);

                    cancelPanelsExport = true;
                    ExitVideoExport(false);
                    AppendAviMakerResult(new AviMakerProgressEventArgs(AviMakerStatus.Ended,
                        "pngsOK" + Path.GetFileNameWithoutExtension(Preferences.VideoScreen.ExternalAviTool) + "aviWarning" + aviPath));
                }
                else
                {
                    // Passing null writes the PNG sequence into targetPngExportFolder. AviMaker
                    // then starts reading from image00000.png there. The rate is divided by
                    // SlowMotionFactor: with 30 and 2 the AVI runs at 15 frames per second, so the
                    // footage plays twice as slow.
                    ExportSnapshotsToPngs(null);
                    AviMaker am = new AviMaker(Path.Combine(targetPngExportFolder, "image00000.png"), sortedValidProjectList, frameRate / Ralralin.Pref.Preferences.VideoScreen.SlowMotionFactor);
                    // The handler is attached before MakeAvi, so the Started and progress events
                    // are not missed. The terminal statuses lead to AppendAviMakerResult, which
                    // re-enables the interface.
                    am.OnProgress += OnAviMakerProgress;
                    string aviPath = document.GetStandardFilePath(Ralralin.Pref.Preferences.VideoScreen.VideoScreenExportFolder, true, ".avi", true);
                    am.MakeAvi(aviPath, Preferences.VideoScreen.CompressorName);
                }
            }

            // don't forget to remove unneeded overlay images !
            VideoScreenOverlaySetupForm.CleanOverlay();
        }

        /// <summary>
        /// Invoke marshals the call to the UI thread and blocks the raising thread until it is
        /// handled. The meaning of e.Position depends on the status: it holds a total in the Start*
        /// phases and the current count in InProgress.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAviMakerProgress(object sender, AviMakerProgressEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => OnAviMakerProgress(sender, e)));
                return;
            }
            switch (e.Status)
            {
                case AviMakerStatus.Started:
                    // Started swaps the export button to the import image and shows the progress
                    // bar at 0. AppendAviMakerResult restores the export image.
                    Utilities.SetToolStripButtonImage(this, videoExportToolStripButton, FlatGraphics.importBtnImg, false);
                    ManagePngExportToolStrip(true, 0);
                    break;
                case AviMakerStatus.StartBuildingAvi:
                    SetStatusText(false, Utilities.GetString("StartBuildingAvi"));
                    ManagePngExportToolStrip(true, 0);
                    // The total for this phase becomes the bar's Maximum. The cast to int drops
                    // any fraction.
                    progressBarPngToVideoExport.Maximum = (int)e.Position;
                    break;
                case AviMakerStatus.StartCompressAvi:
                    SetStatusText(false, Utilities.GetString("StartCompressAvi"));
                    ManagePngExportToolStrip(true, 0);
                    progressBarPngToVideoExport.Maximum = (int)e.Position;
                    break;
                case AviMakerStatus.InProgress:
                    // The current position becomes the bar's Value. It must not go above the
                    // Maximum set by a Start* status, or ProgressBar throws
                    // ArgumentOutOfRangeException.
                    ManagePngExportToolStrip(true, (int)e.Position);
                    break;
                case AviMakerStatus.Ended:
                // Every terminal status, whether success or failure, goes to the same cleanup.
                case AviMakerStatus.BuildFailled:
                case AviMakerStatus.CompressorNotFound:
                case AviMakerStatus.CompressionFailled:
                case AviMakerStatus.UnknownError:
                    AppendAviMakerResult(e);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Final step of every export. It shows an error box for each failure status, or appends
        /// the AVI path to the text box on Ended, then tears down the export UI state. A null
        /// argument skips the messages but still runs the cleanup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AppendAviMakerResult(AviMakerProgressEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => AppendAviMakerResult(e)));
                return;
            }
            toolTipTB.Visible = false;

            if (e != null)
            {
                switch (e.Status)
                {
                    case AviMakerStatus.BuildFailled:
                        // A null owner is passed, and the string is the resource key for the
                        // message.
                        Utilities.ShowMessage((string)null, "BuildFailled", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    case AviMakerStatus.CompressionFailled:
                        Utilities.ShowMessage((string)null, "CompressionFailled", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    case AviMakerStatus.CompressorNotFound:
                        Utilities.ShowMessage((string)null, "CompressorNotFound", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    case AviMakerStatus.UnknownError:
                        Utilities.ShowMessage((string)null, "UnknownError", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        break;
                    case AviMakerStatus.Ended:
                        TextBoxApend(Utilities.GetString("AviPath") + e.AviFileName, Color.Empty);
                        break;
                    default:
                        break;
                }
            }

            // stop export progress toolstrip
            ManagePngExportToolStrip(false, 0);

            // Setting the cancel flag ends the wait loop in BackgroundExportCode and any panel
            // export that checks it.
            cancelPanelsExport = true;

            ExitVideoExport(false);

            EnableInterface(true);

            // The flag is cleared only after the interface is re-enabled, so it stays set for the
            // whole teardown.
            funIntExportInProgress = false;

            // Puts back the export image that the Started status replaced.
            Utilities.SetToolStripButtonImage(this, videoExportToolStripButton, FlatGraphics.exportBtnImg, true);
        }

        /// <summary>
        /// Shows or hides the export progress bar, marshalling to the UI thread through a typed
        /// delegate. Value is written only when the bar is shown, so hiding it leaves the last
        /// value in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ManagePngExportToolStrip(bool visible, int pos)
        {
            if (InvokeRequired)
            {
                ManagePngExportToolStripDelegate d = new ManagePngExportToolStripDelegate(ManagePngExportToolStrip);
                Invoke(d, new object[] { visible, pos });
                return;
            }
            progressBarPngToVideoExport.Visible = visible;
            if (visible)
            {
                progressBarPngToVideoExport.Value = pos;
            }
        }

        /// <summary>
        /// Builds the ffmpeg recording stream and stores it in aviFileStream. Returns false only
        /// when the user cancels the Save As dialog, and true once the stream has started. Any
        /// failure is raised as an exception to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AviFileStreamInit(bool showVideoScreenExportSaveAsDialog = false)
        {
            try
            {
                // recording stream
                ffmpegAviPath = document.GetStandardFilePath(Preferences.VideoScreen.VideoScreenExportFolder, true, ".avi", true);

                if (showVideoScreenExportSaveAsDialog)
                {
                    using (CommonSaveFileDialog dlg = new CommonSaveFileDialog())
                    {
                        dlg.Title = Utilities.GetString("CameraMixExportAvi");
                        // The dialog opens in the default path's folder and suggests its file
                        // name. OverwritePrompt asks before an existing file is replaced.
                        dlg.InitialDirectory = Path.GetDirectoryName(ffmpegAviPath);
                        dlg.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("filesDescription"), "aviExt"));
                        dlg.DefaultFileName = Path.GetFileName(ffmpegAviPath);
                        dlg.OverwritePrompt = true;

                        if (dlg.ShowDialog(Handle) == CommonFileDialogResult.Ok)
                        {
                            ffmpegAviPath = dlg.FileName;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // The panel size is scaled by the preferred export size factor. A 640x480 panel
                // with factor 1.5 gives 960x720; the int casts drop fractions.
                float exportSizeFactor = Preferences.Generalities.GetSizeFactor(Preferences.VideoScreen.VideoScreenSize);
                int w = (int)(videoPanel.Width * exportSizeFactor);
                int h = (int)(videoPanel.Height * exportSizeFactor);
                AviFileStreamer afs = new AviFileStreamer(w, h);
                afs.Quality = 80;
                // Slow motion lowers the stored frame rate: a 60 fps document with factor 4 is
                // written at 15 fps.
                afs.FrameRate = (float)(document.FrameRate / Preferences.VideoScreen.SlowMotionFactor);
                afs.CompressorName = Preferences.VideoScreen.CompressorName;
                afs.B264Params = Preferences.VideoScreen.B264params;
                afs.MjpegCompatible = true;
                afs.BgrPixel = true;

                // With preDecompress true, StartAviFileStream is skipped below. The stream has to
                // be running after creation, and IsStarted confirms that it is.
                bool preDecompress = true;

                int streamCreateResult = afs.CreateAviFileStream(
                                ffmpegAviPath,
                                Utilities.GetProductNameAndVersion(),
                                preDecompress);

                // A result of 0 means success. Any other code is turned into a message by
                // DraleTix.Utilities.GetErrorMessage.
                if (streamCreateResult == 0)
                {
                    if (!preDecompress)
                    {
                        afs.StartAviFileStream();
                    }
                    // The streamer is stored before the IsStarted check, so AbandonFFmpegRecording
                    // can stop and dispose it if it did not start.
                    aviFileStream = afs;
                    if (!aviFileStream.IsStarted())
                    {
                        AbandonFFmpegRecording();
                        throw new Exception(Utilities.GetErrorMessage("VideoCreateAviStreamFailled"));
                    }
                }
                else
                {
                    AbandonFFmpegRecording();
                    throw new Exception(DraleTix.Utilities.GetErrorMessage(streamCreateResult));
                }



                return true;
            }
            catch
            {
                // throw; rethrows the original exception with its stack trace unchanged.
                throw;
            }
        }

        /// <summary>
        /// Stops, disposes and clears the recording stream in that order. The null check makes
        /// repeated calls harmless. Clearing the field sends BackgroundExportCode down the PNG
        /// branch next time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AbandonFFmpegRecording()
        {
            if (aviFileStream != null)
            {
                aviFileStream.StopAviFileStream();
                aviFileStream.Dispose();
                aviFileStream = null;
            }
        }

        #endregion

        #region Static forms

        /// <summary>
        /// Keeps one server window in the static AppServerForm field. While that field is non-null,
        /// a click only brings the window forward. AddOwnedForm keeps the window above this form
        /// and minimizes it along with this form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ServerOptionsOnClick(object sender, EventArgs e)
        {
            // Creation of the form
            if (Services.ServerForm.AppServerForm == null)
            {
                Services.ServerForm.AppServerForm = new Services.ServerForm();
                AddOwnedForm(Services.ServerForm.AppServerForm);
                Services.ServerForm.AppServerForm.Show();
            }
            else
            {
                Services.ServerForm.AppServerForm.BringToFront();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateServerOnClick(object sender, EventArgs e)
        {
            // The menu item's enabled state follows whether the About window is visible.
            updateServer.Enabled = Registering.AboutForm.IsVisible();
        }

        /// <summary>
        /// Builds StartupPath\product\chm\fr or \en, then adds index.htm. With the Default setting,
        /// only a current culture of "fr" picks French. Chinese and any unknown value fall back to
        /// English; for example, Default under de-DE gives chm\en\index.htm. Any exception shows
        /// the no-help message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HelpOnClick(object sender, EventArgs e)
        {
            try
            {
                string apppath = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
                // Changes the current directory for the whole process, not only for this call.
                Directory.SetCurrentDirectory(Application.StartupPath);
                // The path mixes DirectorySeparatorChar with literal backslashes, so it is a
                // Windows-style path.
                string helpFolder = Application.StartupPath + Path.DirectorySeparatorChar + Utilities.GetProductName() + "\\chm\\";
                string helpFilePath;
                switch (Pref.Preferences.Generalities.helpCulture)
                {
                    case Preferences.HelpLanguage.Default:
                        if (apppath.Equals("fr"))
                        {
                            helpFilePath = helpFolder + "fr";
                        }
                        else
                        {
                            helpFilePath = helpFolder + "en";
                        }
                        break;
                    case Preferences.HelpLanguage.English:
                        helpFilePath = helpFolder + "en";
                        break;
                    case Preferences.HelpLanguage.French:
                        helpFilePath = helpFolder + "fr";
                        break;
                    case Preferences.HelpLanguage.Chinese:
                        helpFilePath = helpFolder + "en";
                        break;
                    default:
                        helpFilePath = helpFolder + "en";
                        break;
                }
                helpFilePath += "\\index.htm";

                Help.ShowHelp(this, helpFilePath);
            }
            catch
            {
                Utilities.ShowMessage(this, "ErrorNoHelp", "ErrorNoHelpTitle", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Same single-instance pattern as the server window, using the static theSupportForm.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SupportOnClick(object sender, EventArgs e)
        {
            // Creation of the form
            if (SupportForm.theSupportForm == null)
            {
                SupportForm.theSupportForm = new SupportForm();
                AddOwnedForm(SupportForm.theSupportForm);
                SupportForm.theSupportForm.Show();
            }
            else
            {
                SupportForm.theSupportForm.BringToFront();
            }

        }

        /// <summary>
        /// Same single-instance pattern, using the static theAboutForm.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AboutOnClick(object sender, EventArgs e)
        {
            // Creation of the form
            if (AboutForm.theAboutForm == null)
            {
                AboutForm.theAboutForm = new AboutForm();
                AddOwnedForm(AboutForm.theAboutForm);
                AboutForm.theAboutForm.Show();
            }
            else
            {
                AboutForm.theAboutForm.BringToFront();
            }

        }

        /// <summary>
        /// Same single-instance pattern, using the static theRegisterForm.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterOnClick(Object sender, EventArgs e)
        {
            // Creation of the form
            if (RegisterForm.theRegisterForm == null)
            {
                RegisterForm.theRegisterForm = new RegisterForm();
                AddOwnedForm(RegisterForm.theRegisterForm);
                RegisterForm.theRegisterForm.Show();
            }
            else
            {
                RegisterForm.theRegisterForm.BringToFront();
            }

        }

        /// <summary>
        /// webForm is an instance field. The Disposed handler clears it, so a click after the
        /// window closes creates a fresh one. The URL comes from the "uriAbout" string in the Info
        /// category, and the client size is fixed at 600x430.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateOnClick(Object sender, EventArgs e)
        {
            // Creation of the form
            if (webForm != null)
            {
                webForm.BringToFront();
            }
            else
            {
                webForm = new WebForm();
                webForm.Url = Utilities.GetString(CategoryMess.Info, "uriAbout");
                AddOwnedForm(webForm);
                webForm.Disposed += new EventHandler(WebFormDisposed);
                webForm.ClientSize = new Size(600, 430);
                webForm.Show();
            }
        }

        /// <summary>
        /// Removes the ownership link and clears the field, so the next UpdateOnClick call creates
        /// a new window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WebFormDisposed(object sender, EventArgs e)
        {
            RemoveOwnedForm(webForm);
            webForm = null;
        }

        #endregion


        /// <summary>
        /// camError works as a one-shot flag. It is cleared before the message, so the message
        /// appears at most once per error. The message is skipped while the About window is
        /// visible.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IntroTimer_Tick(object sender, EventArgs e)
        {
            if (camError)
            {
                camError = false;
                if (!AboutForm.IsVisible())
                {
                    Utilities.ShowMessage(this, "Check4NewVersion", "InfoUpdate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

        }

        /// <summary>
        /// base.OnShown runs first so Shown subscribers fire. Then the interface is initialised,
        /// and only after that may the release notes appear.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            FirstInterfaceInit();

            // Optionally Display the release notes
            ReleaseNotesForm.ShowAtStartup(this);
        }


        /// <summary>
        /// Records ClientSize after every resize, whatever the window state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnResize(EventArgs e)
        {

            base.OnResize(e);
            lastSizeWhenNormal = ClientSize;
        }

        #region Video Screen


        /// <summary>
        /// In play mode with frames loaded, each panel repaints after the window moves. The cast
        /// requires every entry in ivideoPanels to be a VideoPanel, or it throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);

            if (isInPlayMode && framesList != null)
            {
                foreach (IVideoPanel vp in ivideoPanels)
                {
                    ((VideoPanel)vp).RepaintVideo();
                }
            }

        }


        /// <summary>
        /// Each keystroke copies the name into the document and marks it changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VideoNameLabelOnTextChanged(Object sender, EventArgs e)
        {
            document.Name = nameTextBox.Text;
            SetChanged(true);
        }

        /// <summary>
        /// Text that is not a valid Int32, such as empty text, "12a" or an overflowing number,
        /// makes Parse throw. The exception is swallowed, so the previous TestNumber and changed
        /// state stay as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VideoNumberLabelOnTextChanged(Object sender, EventArgs e)
        {
            try
            {
                document.TestNumber = Int32.Parse(testNumberTextBox.Text);
                SetChanged(true);
            }
            catch
            { }

        }


        #endregion
        #region Main Controls


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QualityEditOnChange(Object sender, EventArgs e)
        {
            SetChanged(true);
        }


        /// <summary>
        /// The play timer tooltip follows the preferred time format, while the record timer always
        /// uses HHMMSSxx. The frame time label is refreshed only in play mode when the player is
        /// not busy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateTimeControlsTooltip()
        {
            toolTip.SetToolTip(playTimer, Utilities.GetTimeFormatString(Preferences.Play.TimeFormat));
            toolTip.SetToolTip(recordTimer, Utilities.GetTimeFormatString(Utilities.TimeFormat.HHMMSSxx));
            if (isInPlayMode && !playerBusy)
            {
                SetFrameTimeLabel(currentFrameIndex);
            }
        }

        /// <summary>
        /// Toggles the properties panel and plays a different sound for each direction.
        /// lockSizeBeforeWindowStateChanged is raised only while ResizeInterfaceDynamically runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PropertiesButtonOnClick(Object sender, EventArgs e)
        {
            SplitContainer ctrl = splitContainerCanvas;
            ctrl.Panel1Collapsed = !ctrl.Panel1Collapsed;
            if (splitContainerCanvas.Panel1Collapsed)
            {
                Utilities.PlaySound(kSound.Infobulle, true);
            }
            else
            {
                Utilities.PlaySound(kSound.Discovered, true);
            }
            lockSizeBeforeWindowStateChanged = true;
            ResizeInterfaceDynamically();
            lockSizeBeforeWindowStateChanged = false;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ModeToolStripButtonOnClick(Object sender, EventArgs e)
        {
            SwitchMode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormatButtonOnClick(Object sender, EventArgs e)
        {
            DoFormat();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PreviewButtonOnClick(Object sender, EventArgs e)
        {
            DoPreview(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrintButtonOnClick(Object sender, EventArgs e)
        {
            DoPrint(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlayButtonOnClick(Object sender, EventArgs e)
        {
            SetPlayModeAppearence(true, false);
        }

        /// <summary>
        /// Marshals to the UI thread through a typed delegate before changing the play button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPlayButtonEnabled(bool enabled)
        {
            if (InvokeRequired)
            {
                SetPlayButtonEnabledDelegate d = new SetPlayButtonEnabledDelegate(SetPlayButtonEnabled);
                Invoke(d, new object[] { enabled });
                return;
            }
            playToolStripButton.Enabled = enabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PauseButtonOnClick(Object sender, EventArgs e)
        {
            SetPlayModeAppearence(false, false);
        }

        /// <summary>
        /// Calls the full overload with alerts enabled and discards its success result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPlayModeAppearence(bool playMode, bool resizeForm)
        {
            SetPlayModeAppearence(playMode, resizeForm, false);
        }

        /// <summary>
        /// Switches between play mode (playing recorded files) and live mode (cameras). Returns
        /// false when the no-video alert is shown or the user cancels the save prompt, and true
        /// otherwise. In play mode with no files, when camError or skipAlerts is set, the method
        /// returns true without changing mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetPlayModeAppearence(bool playMode, bool resizeForm, bool skipAlerts)
        {
            if (playMode)
            {
                // Delete Array on play mode request
                startTimeArrayHasChanged = false;
                // Updating Video Properties
                document.CountVideoFiles();

                nbVideo = document.NbVideo;
                // Check if Some Video File is present to display
                if (document.VideoFilesPresent)
                {
                    // The frames list is built and preloaded before the controls switch and
                    // isInPlayMode is set. The player is then updated with the requested resize
                    // behaviour.
                    InitFramesList();
                    SmoothPlayBar(true);

                    PreloadToPlayMode();

                    UpdateModeAppearence(playMode);
                    isInPlayMode = playMode;

                    UpdateVideoPlayer(resizeForm);

                    formatToolStripButton.Enabled = false;

                    printToolStripButton.Enabled = true;

                    frameRateLabel.Text = document.FrameRate.ToString("0.000");
                }
                else
                {
                    // The alert is shown only when there is no camera error and alerts are
                    // allowed.
                    if (!camError && !skipAlerts)
                    {
                        Utilities.ShowMessage(this, "VideoNoPlayable",
                            "Info", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            else
            {
                if (Playing)
                {
                    PauseVideo();
                }

                // For an unsaved new recording: Yes runs DoFormat and clears the flag, No
                // continues without saving, and Cancel returns false with the mode unchanged.
                if (document.NewDocRecorded && !skipAlerts)
                {
                    DialogResult dr;
                    if ((dr = Utilities.ShowMessage(this, "ConfirmExportBeforeLiveSwitch"
                        , "SaveFileAsTitle",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) == DialogResult.Yes)
                    {
                        DoFormat();
                        document.NewDocRecorded = false;
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        return false;
                    }
                }

                // camError stays true while capture devices are re-enumerated and is cleared once
                // that finishes.
                camError = true;
                if (Preferences.Capture.DirectShowUsedToCapture)
                {
                    // The camera count changes only when devices were added, and it is capped at
                    // NumOfCam. With NumOfCam 4, going from 1 to 2 devices gives 2; with 6 devices
                    // it gives 4.
                    int oldDeviceNames = videoDeviceNames != null ? videoDeviceNames.Count : 0;
                    ExtractDirectShowDevicesFromCapture(); // updates the videoDeviceNames list
                    if (oldDeviceNames < videoDeviceNames.Count) // devices added
                    {
                        nbVideo = Preferences.Capture.NumOfCam < videoDeviceNames.Count ? Preferences.Capture.NumOfCam : videoDeviceNames.Count;
                        cameraCount = nbVideo;
                        numberOfCamUpDown.Value = nbVideo;
                    }
                }
                else
                {
                    // Outside DirectShow, the video system is reinitialised only when there is no
                    // camera object.
                    if (camera == null)
                    {
                        ReinitializeVideoSystem(false);
                    }
                }
                camError = false;

                UpdateModeAppearence(playMode);

                // enable/disaable buttons
                printToolStripButton.Enabled = false;
                formatToolStripButton.Enabled = true;

                buttonSetOffset.Enabled = false;

                playerBusy = false;

                // Stops the track bar's playback before the live controls return.
                videoTrackBar.Play(false, false);
                UpdateJpgCounter();

                if (!autoStart)
                {
                    PulsePictureImage(false);
                }

                // The up-down value overrides any nbVideo set above. isInPlayMode changes only
                // after the controls are updated, and then the panels are rebuilt.
                nbVideo = (int)numberOfCamUpDown.Value;
                isInPlayMode = playMode;

                UpdateVideoPanels(false);
            }
            return true;

        }

        /// <summary>
        /// a_visible true means play mode: playback controls are shown and trigger and camera
        /// controls are hidden; false does the reverse. The show/hide panel button is only ever
        /// enabled here, and only when more than one video exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateModeAppearence(bool a_visible)
        {
            m_useCameraCaptureDuration = a_visible;
            triggerPanel.Visible = !a_visible;
            playPanel.Visible = a_visible;

            playToolStripButton.Enabled = !a_visible;
            pauseToolStripButton.Enabled = a_visible;

            numberOfCamUpDown.Enabled = !a_visible;

            modeToolStripButton.Enabled = a_visible;
            videoExportToolStripButton.Enabled = a_visible;
            menuStripHorizontalSplitter.Enabled = a_visible;
            toolTipTB.Visible = !a_visible;

            if (!a_visible)
            {
                SetFrameTimeLabel(TimeSpan.Zero, RecordingStages.NotStarted);
            }
            if (nbVideo > 1)
            {
                showHidePanelToolStripButton.Enabled = true;
            }
        }


        /// <summary>
        /// Flips panelVisible and its arrow image. For a normal window, layout is suspended around
        /// the splitter change and resize, and lastSizeWhenNormal is recorded afterwards. For a
        /// maximized window, the resize-end handler is reused with null arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowHidePanelToolStripButtonOnClick(Object theObject, EventArgs theEventArgs)
        {
            panelVisible = !panelVisible;
            showHidePanelToolStripButton.Image = panelVisible ? FlatGraphics.arrowUpBtnImg : FlatGraphics.arrowDownBtnImg;

            if (this.WindowState != FormWindowState.Maximized)
            {
                lockSizeBeforeWindowStateChanged = true;
                this.SuspendLayout();

                ShowHideSplitter(true);

                ResizeInterfaceDynamically();
                this.ResumeLayout();
                lastSizeWhenNormal = ClientSize;
                lockSizeBeforeWindowStateChanged = false;

            }
            else
            {
                ShowHideSplitter(true);
                CameraMixFormOnResizeEnd(this, null);

            }
        }

        /// <summary>
        /// Sets directoryDropped when any dropped path is an existing directory. Dropped files are
        /// ignored, and the flag is never reset here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FolderTextBox_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("FileDrop"))
            {
                string[] filenames = (string[])e.Data.GetData("FileDrop");
                if (filenames.Length > 0)
                {
                    for (int i = 0; i < filenames.Length; i++)
                    {
                        if (Directory.Exists(filenames[i]))
                        {
                            directoryDropped = true;
                        }
                    }
                }
            }
        }
    }
    #endregion
}
