/*
 * Menu and toolbar handlers for the camera mix form: play and pause, frame stepping, speed, zoom
 * ratio selection, the marker, stick and measure editors, and screen recording to an AVI stream or
 * to numbered image files. Playback starts through StartPlayingVideo and stops through
 * PauseVideoAction, which also joins the playback threads. Recording starts from ScreenShot_Click
 * or StartVideoSummaryAction: FolderCreationConfirmedOK prepares the image folder,
 * Wait1SecondThenStartRecording arms capture, and ComputePeriod times one capture to set
 * tickFactorPeriodMs. SaveAnimatedMonitorToDisk and AddFrameInPauses then add frames, sharing
 * capturingAVI, busyFlag, pausingFrames, savedFrameCount, tempFile and imgBackGround, until stop
 * hands the frames to an external tool or to the exporter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

using DraleTix;

using Ralralin.Application_Forms.Pref;
using Ralralin.InOut;
using Ralralin.Pref;
using Ralralin.Registering;

using Preferences = Ralralin.Pref.Preferences;

namespace Ralralin
{
    /// <summary>
    /// Formulario de mezcla de cámaras.
    /// </summary>
    public partial class CameraMixForm : Form,
        IPrintableContents, IVideoForm, ICameraMixForm
    {
        /// <summary>
        /// Runs before the Play menu opens, so the enabled state always matches the current playing
        /// flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void playToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Invierte los botones start y pause
            startPlayToolStripMenuItem.Enabled = !playing;
            // Start and pause are never enabled together: start only while stopped, pause only
            // while playing.
            pausePlayToolStripMenuItem.Enabled = playing;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void startPlayToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Rutina de la opción de menú para play vídeo
            StartPlayingVideo();
        }

        /// <summary>
        /// Broadcasts first and then starts; the menu handler above calls StartPlayingVideo
        /// directly, so only this public entry sends the play event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayVideo()
        {
            // Notifica el arranque y arranca el vídeo
            BroadcastAnimationEvent(this, AnimationEvents.play);
            StartPlayingVideo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartPlayingVideo()
        {
            // playing is set after the track bar is switched to play and before StartPlaying is
            // called.
            BeforeStartPlaying();
            videoTrackBar.Play(true, true);
            playing = true;
            StartPlaying();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pausePlayToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Rutina de la opción de menú para pause vídeo
            PauseVideoAction();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PauseVideo()
        {
            // Ejecuta la rutina para pausar un video
            PauseVideoAction();
            // Unlike PlayVideo, the event is sent after the local pause has finished; the menu
            // pause handler sends no event at all.
            BroadcastAnimationEvent(this, AnimationEvents.pause);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PauseVideoAction()
        {
            // Stops the playback source and the track bar, refreshes the shown times, then waits
            // for the playback threads.
            StopPlaying();
            videoTrackBar.Play(false, false);
            VideoTimesChanged();
            // Join blocks the calling thread until each live thread ends; threads that have
            // already finished are skipped and left in the array, and playing is cleared only
            // after all joins return.
            for (int i = 0; i < playbackThreads.Length; i++)
                if (playbackThreads[i] != null && playbackThreads[i].IsAlive)
                {
                    playbackThreads[i].Join();
                    playbackThreads[i] = null;
                }
            playing = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void previousFrameToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Rutina de la opción de menú para frame atrás
            Backward();
        }

        /// <summary>
        /// While playing, the step buttons call ChangeCursorSens on the track bar instead of
        /// stepping; when paused, they move the current time one step back (-1) or forward (+1).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Backward()
        {
            // Ejecuta la rutina para retroceder un frame
            if (playing)
                videoTrackBar.ChangeCursorSens();
            else StepCurrentTime(-1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void nextFrameToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Rutina de la opción de menú para frame adelante
            Forward();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Forward()
        {
            // Ejecuta la rutina para avanzar un frame
            if (playing)
                videoTrackBar.ChangeCursorSens();
            else StepCurrentTime(1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void previousFrameToolStripMenuItem_1_Click(
            object sender, EventArgs e)
        {
            // Decrementar la velocidad de reproducción
            DecreaseSpeed();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AumentarVelocidadToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Incrementar la velocidad de reproducción
            IncreaseSpeed();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VelocidadNormalToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Velocidad normal de reproducción
            NormalSpeed();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void vídeoResumenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartVideoSummary();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void withoutScalingToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Re-checks the menu item of the stored sizeMode without changing it, then allows the
            // maximum ratio only when the video size ratio is not preserved and at least one video
            // is loaded (videoCount > 0).
            SelectedSizeMode(sizeMode,
                CheckState.Checked);
            maximunToolStripMenuItem.Enabled =
                !Preferences.Generalities.PreserveVideoSizeRatio &&
                videoCount > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void withoutScalingToolStripMenuItem_Click_1(
            object sender, EventArgs e)
        {
            // Each ratio handler follows the same three steps: uncheck the item of the old
            // sizeMode, store the new ratio, and zoom to it. These handlers do not check the new
            // item.
            SelectedSizeMode(sizeMode,
                CheckState.Unchecked);
            sizeMode = SizeRatios.r1over1;
            ChangeZoomTo(sizeMode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void withoutScalingToolStripMenuItem1_Click(
            object sender, EventArgs e)
        {
            SelectedSizeMode(sizeMode, CheckState.Unchecked);
            sizeMode = SizeRatios.r3over4;
            ChangeZoomTo(sizeMode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void r1over2ToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            SelectedSizeMode(sizeMode, CheckState.Unchecked);
            sizeMode = SizeRatios.r1over2;
            ChangeZoomTo(sizeMode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void r3over8ToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            SelectedSizeMode(sizeMode, CheckState.Unchecked);
            sizeMode = SizeRatios.r3over8;
            ChangeZoomTo(sizeMode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void r1over4ToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            SelectedSizeMode(sizeMode, CheckState.Unchecked);
            sizeMode = SizeRatios.r1over4;
            ChangeZoomTo(sizeMode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void maximunToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            SelectedSizeMode(sizeMode, CheckState.Unchecked);
            sizeMode = SizeRatios.maximum;
            ChangeZoomTo(sizeMode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectedSizeMode(SizeRatios ratio, CheckState state)
        {
            // Maps each SizeRatios value to its menu item; a value with no case leaves every item
            // unchanged. For example, r1over2 with Unchecked clears only r1over2ToolStripMenuItem.
            switch (ratio)
            {
                case SizeRatios.r1over1:
                    withoutScalingToolStripMenuItem.CheckState = state;
                    break;

                case SizeRatios.r3over4:
                    withoutScalingToolStripMenuItem1.CheckState = state;
                    break;

                case SizeRatios.r1over2:
                    r1over2ToolStripMenuItem.CheckState = state;
                    break;

                case SizeRatios.r3over8:
                    r3over8ToolStripMenuItem.CheckState = state;
                    break;

                case SizeRatios.r1over4:
                    r1over4ToolStripMenuItem.CheckState = state;
                    break;

                case SizeRatios.maximum:
                    maximunToolStripMenuItem.CheckState = state;
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void videoToolStripMenuItem_DropDownOpening(
            object sender, EventArgs e)
        {
            // Screenshot, copy and quick summary depend only on moviesLoaded; Excel export also
            // needs a non-null document.
            screenShotToolStripMenuItem.Enabled = moviesLoaded;
            copyScreenToolStripMenuItem.Enabled = moviesLoaded;
            quickSummaryMenuItem.Enabled = moviesLoaded;
            exportExcelToolStripMenuItem.Enabled = moviesLoaded &&
                document != null;
            // While a summary capture (capturando) runs, both recording items are off. Otherwise,
            // once movies are loaded, exactly one of record and stop is enabled, chosen by
            // capturingAVI.
            if (!capturando)
            {
                recordScreenToolStripMenuItem.Enabled =
                    moviesLoaded && !capturingAVI;
                stopRecordingToolStripMenuItem.Enabled =
                    moviesLoaded && capturingAVI;
            }
            else recordScreenToolStripMenuItem.Enabled =
                    stopRecordingToolStripMenuItem.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setImageScreenToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            SetImageScreen();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void markersToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            ShowTimeEventsWindow();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void addTimeEventStripBtn_Click(
            object sender, EventArgs e)
        {
            if (TimeEventWindow == null)    // Si no existe la ventana la crea
                ShowTimeEventsWindow();    // y añade evento
            // AddTimeEvent runs whether or not the window had to be created first.
            AddTimeEvent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void measureToolStripMenuItem1_Click(
            object sender, EventArgs e)
        {
            ShowMeasuresWindow();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void measuresToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Closes the measures windows, while measureToolStripMenuItem1 opens them.
            CloseMeasuresWindows();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void objectsToolStripMenuItem_DropDownOpening(
            object sender, CancelEventArgs e)
        {
            // document must be non-null here. Every item of measureContextMenu gets the same
            // state: enabled only when 2D data is present.
            bool enable = document.Data2DPresent;
            foreach (Object itemObj in measureContextMenu.Items)
                (itemObj as ToolStripItem).Enabled = enable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void markersDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each definition editor is opened on the current document.
            Ralralin.Document_Forms.Markers.MarkersEditor.ShowMarkersEditor(
                document);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void sticksDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Ralralin.Document_Forms.Markers.SticksEditor.ShowSticksEditor(
                document);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void dynMeasuresDefinitionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Ralralin.Document_Forms.Markers.DynMeasuresEditor.ShowDynMeasuresEditor(
                document);
        }

        #region Métodos de inicialización

        /// <summary>
        /// Adds one VSToolStripMenuItem per VideoScreenMode, in the order video only, main window,
        /// all windows. All three share ScreenShot_Click, which reads the capture area from the
        /// clicked item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitSizeMenu()
        {
            // Añade al menú de grabación de pantalla las zonas de captura posibles
            videoOnlyMenuItem =
                new VSToolStripMenuItem(VideoScreenMode.VideoOnly);
            videoOnlyMenuItem.Click += new EventHandler(ScreenShot_Click);
            recordScreenToolStripMenuItem.DropDownItems.Add(videoOnlyMenuItem);
            mainWindowMenuItem =
                new VSToolStripMenuItem(VideoScreenMode.MainWindow);
            mainWindowMenuItem.Click += new EventHandler(ScreenShot_Click);
            recordScreenToolStripMenuItem.DropDownItems.Add(mainWindowMenuItem);
            allWindowsMenuItem =
                new VSToolStripMenuItem(VideoScreenMode.AllWindows);
            allWindowsMenuItem.Click += new EventHandler(ScreenShot_Click);
            recordScreenToolStripMenuItem.DropDownItems.Add(allWindowsMenuItem);
        }

        #endregion

        #region Métodos de export audio/video
        /// <summary>
        /// Starts a manual screen recording of the zone of the clicked item. Any exception,
        /// including a sender that is not a VSToolStripMenuItem (the cast gives null), is caught
        /// and shown as a message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScreenShot_Click(object sender, EventArgs e)
        {
            try
            {
                VSToolStripMenuItem stripItem = sender as VSToolStripMenuItem;
                protectedScreenArea = stripItem.ScreenZoneBounds;
                // With AVI streaming enabled, a failed PrepareAviStream(true) ends the handler
                // before anything else changes.
                if (Preferences.VideoScreen.ScreenAviStreamEnabled && !PrepareAviStream(true))
                    return;
                // If the user cancels the folder warning, PushVideoToStream is called and
                // recording does not start.
                if (!FolderCreationConfirmedOK("Capturing_to_AVI_file"))
                {
                    PushVideoToStream();
                    return;
                }
                // Order matters: capture is armed before ComputePeriod, because ComputePeriod
                // saves a real frame through SaveAnimatedMonitorToDisk, which does nothing unless
                // capturingAVI is set and busyFlag is clear.
                recordScreenBtn.Enabled = false;
                videoTrackBar.UseAccurateTimer = false;
                Wait1SecondThenStartRecording();
                // The old factor is kept so that stopRecordingToolStripMenuItem_Click can restore
                // it.
                previousPeriodFactor = tickFactorPeriodMs;
                tickFactorPeriodMs = ComputePeriod();    // Calcular y guardar el instante de arranque
                // Discards the test frame written by ComputePeriod from the count, so the first
                // recorded frame reuses the number 00000.
                savedFrameCount = 0;
            }
            catch (Exception exc)
            {
                Utilities.ShowMessage(this, null,
                    "play_Error",
                    exc.Message,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void stopRecordingToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Undoes the changes made at start: the saved period factor and the accurate timer.
            tickFactorPeriodMs = previousPeriodFactor;
            videoTrackBar.UseAccurateTimer = true;
            // The external tool is used only when it is configured and AVI streaming is off; in
            // every other case the built-in exporter handles the output.
            if (Preferences.VideoScreen.UseExternalAviTool &&
                !Preferences.VideoScreen.ScreenAviStreamEnabled)
                CallAVICreateProcess(null);
            else CallSCSExporter();
            VideoScreenOverlaySetupForm.CleanOverlay();
            recordScreenBtn.Enabled = true;
        }

        /// <summary>
        /// Write-only property that sets capturingAVI and the track bar's
        /// SignalOnlyIfLastTickProcessed together; assigning the field directly would leave the two
        /// out of step.
        /// </summary>
        private bool CapturingAvi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                capturingAVI = value;
                videoTrackBar.SignalOnlyIfLastTickProcessed = value;
            }
        }

        /// <summary>
        /// Returns true only on OK. On OK it disables the menus (showing the recording status),
        /// deletes and recreates the temporary images folder, and sets tempFile, so frames become
        /// files such as tempFile + "signal00000." + format. On cancel, menus and paths are left
        /// untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FolderCreationConfirmedOK(string message)
        {
            // Folder del que se sacan todos los elementos para recomponer el video
            DialogResult result = Utilities.ShowMessage(
                "¿User warned?", message, MessageBoxButtons.OKCancel,
                MessageBoxIcon.Asterisk);
            if (result == DialogResult.OK)
            {
                EnableDisableMenuButtons(false);
                // The folder path ends with a directory separator, so "image" is appended inside
                // the folder rather than to its name.
                imagePath = Utilities.GetTemporaryFolder(true) +
                    @"images" + Path.DirectorySeparatorChar.ToString();
                Utilities.DeleteFolder(imagePath, true, false);
                Directory.CreateDirectory(imagePath);
                tempFile = imagePath + "image";
            }
            return result == DialogResult.OK;
        }

        /// <summary>
        /// The wait is 200 ms. The method then resets the frame count, turns capture on through
        /// CapturingAvi, and clears busyFlag so that SaveAnimatedMonitorToDisk accepts frames.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Wait1SecondThenStartRecording()
        {
            // Espera que el form se estabilice y arranque la recolección de imágenes
            Thread.Sleep(200);
            savedFrameCount = 0;
            CapturingAvi = true;
            busyFlag = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ComputePeriod()
        {
            // Ajuste de periodo
            Stopwatch perfStopwatch = new Stopwatch();
            // Times one real capture, which also stores a frame and updates previousTime.
            perfStopwatch.Start();
            SaveAnimatedMonitorToDisk();
            perfStopwatch.Stop();
            double T = document.FramePeriod;
            // Simplifies to 1 / (1.5 + elapsed / T). For example, T = 40 and an elapsed time of 20
            // give 40 / (40 + 1.0 * 40) = 0.5, while an elapsed time of 0 gives 40 / 60 ≈ 0.667.
            // Slower captures give smaller factors.
            return T / (T + (perfStopwatch.ElapsedMilliseconds / T + 0.5) * T);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveAnimatedMonitorToDisk()
        {
            // Captura la zona de pantalla y la envía al flujo AVI o la guarda como imagen
            if (capturingAVI && !busyFlag)
            {
                // While AddFrameInPauses is repeating frames, ticks are ignored so the two do not
                // both write frames.
                if (pausingFrames)
                    return;     // Se están añadiendo imágenes de pausa
                // Comprobar si hay avance en el tiempo de reproducción, de no ser así
                // desechar el tic. Evita acumulación de capturas iguales
                if (capturando)
                {
                    // Only during a summary capture: a tick whose play time has not moved past
                    // previousTime marks the summary as ended and saves nothing.
                    if (currentPlayTime < previousTime || currentPlayTime == previousTime)
                    {
                        summaryEndReached = true;
                        return;
                    }
                }
                try
                {
                    // previousTime is updated before the capture, so a failed capture still counts
                    // as an advance.
                    previousTime = currentPlayTime;
                    if (imgBackGround != null)
                    {
                        // The previous bitmap is disposed before a new one replaces it, because it
                        // is also the frame that AddFrameInPauses repeats.
                        imgBackGround.Dispose();
                        imgBackGround = null;
                    }
                    imgBackGround =
                        Utilities.GetScreenBitmap(protectedScreenArea,
                            Preferences.Generalities.GetSizeFactor(
                            Preferences.VideoScreen.VideoScreenSize));
                    if (imgBackGround != null)
                    {   // Esto añade el recubrimiento (Si está seleccionado el overlay)
                        // The overlay is drawn onto the bitmap at previousTime; the frame then
                        // goes to the live AVI stream if one exists, or otherwise to a numbered
                        // image file.
                        VideoScreenOverlaySetupForm.OverlayOn(imgBackGround,
                            CurrentDocument,
                            previousTime);
                        if (quickAviForm1 != null)
                            quickAviForm1.PushFrameToStream(imgBackGround);
                        else
                            imgBackGround.Save(tempFile +
                                @"signal" + savedFrameCount.ToString(@"00000") + "." +
                                    Preferences.VideoScreen.ExportImageFormat.ToString(),
                                    Preferences.VideoScreen.ExportImageFormat);
                    }
                }
                catch
                {
                }
                // The count advances even when the capture threw or returned null, so file numbers
                // follow ticks rather than successful saves.
                savedFrameCount++;
                // Sleep(0) gives up the rest of the time slice to other ready threads.
                Thread.Sleep(0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddFrameInPauses(double msTime2Save)
        {
            // Repite la última imagen durante el tiempo de la pausa
            if (imgBackGround != null)
            {
                // While set, SaveAnimatedMonitorToDisk returns at once. Nothing happens before a
                // first frame has been captured (imgBackGround is null).
                pausingFrames = true;
                if (!Preferences.VideoScreen.UseExternalAviTool
                    && quickAviForm1 != null
                    && quickAviForm1.EncoderRespectTimeGap)
                {
                    // An encoder that honours time gaps gets the pause length in seconds plus a
                    // single frame, instead of repeated frames.
                    quickAviForm1.PushPause((float)(msTime2Save / 1000.0));
                    quickAviForm1.PushFrameToStream(imgBackGround);
                }
                else
                {
                    // The cast applies to the product, then integer division follows. For example,
                    // 500 ms at 25 fps gives 12500 / 1000 = 12 copies, and the half frame is
                    // dropped.
                    int count = (int)(msTime2Save * document.FrameRate) / 1000;
                    for (int i = 0; i < count; i++)
                    {
                        if (quickAviForm1 != null)
                            quickAviForm1.PushFrameToStream(imgBackGround);
                        else
                            imgBackGround.Save(tempFile +
                                @"signal" + savedFrameCount.ToString(@"00000") + "." +
                                Preferences.VideoScreen.ExportImageFormat.ToString(),
                                Preferences.VideoScreen.ExportImageFormat);
                        savedFrameCount++;
                    }
                }
                pausingFrames = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CallAVICreateProcess(string fileName)
        {
            // Exporta el video actual por uso de aplicación exterior
            try
            {
                // With no tool set, no process starts, but the finally block still re-enables the
                // menus and ends capture.
                string fileExeName = Preferences.VideoScreen.ExternalAviTool;
                if (fileExeName != null)
                {
                    Process process = new Process();
                    process.StartInfo.FileName = fileExeName;
                    // Arguments are the quoted tempFile prefix, the image format, the frame rate
                    // divided by the slow-motion factor (50 and 2 give 25), the frame count, and
                    // the quoted output name when fileName is given.
                    if (fileName == null)
                        process.StartInfo.Arguments = "\"" + tempFile + "\" " +
                            Preferences.VideoScreen.ExportImageFormat.ToString() +
                            " " + document.FrameRate / Preferences.VideoScreen.SlowMotionFactor +
                            " " + savedFrameCount;
                    else process.StartInfo.Arguments = "\"" + tempFile + "\" " +
                            Preferences.VideoScreen.ExportImageFormat.ToString() +
                            " " + document.FrameRate / Preferences.VideoScreen.SlowMotionFactor +
                            " " + savedFrameCount + " \"" + fileName + "\"";
                    process.Start();
                }
            }
            catch
            {
                // Any failure to start the tool is reported together with the configured tool
                // path.
                Utilities.ShowError(Utilities.GetErrorMessage("None_program_selected")
                    + Preferences.VideoScreen.ExternalAviTool, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            finally {
                // Runs on success and on failure, so the menus always return and capture always
                // ends.
                EnableDisableMenuButtons(true);
                CapturingAvi = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CallSCSExporter()
        {
            // Usa el componente de exporter que amplía la funcionalidad sobre
            // los posibles formatos
            if (playing)
            {   // Si está en play lo pausa
                // Pauses the track bar and, outside 2D mode, the first 3D window, before the
                // output is finalised.
                videoTrackBar.Play(false, false);
                if (displayElementDimention != DisplayElementDimention.d_2d)
                    displayWindows3D[0].DoAction(dsConst.MC_Pause, 0);
            }
            // With a live stream, the frames were already encoded during capture, so only the
            // stream is finished and the comment is updated.
            if (quickAviForm1 != null)
            {
                PushVideoToStream();
                Reconfigure4C3dComment(Utilities.GetString("Avi_screen_downloaded_to_") +
                    aviFileName, Color.Empty);
            }
            else
            {   // Sólo si no hay salida direccionada en tiempo de codificación
                // Builds the video from the numbered image files, using the capture area size, the
                // saved frame count and the slowed frame rate. The exporter window is shown
                // non-modally and owned by this form.
                exportVideo = new ExportVideo(tempFile,
                    "." + Preferences.VideoScreen.ExportImageFormat.ToString(),
                    new Size(protectedScreenArea.Width, protectedScreenArea.Height),
                    savedFrameCount,
                    document.FrameRate / Preferences.VideoScreen.SlowMotionFactor,
                    false);
                exportVideo.Owner = this;
                exportVideo.Show();
            }
            CapturingAvi = false;
            EnableDisableMenuButtons(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableDisableMenuButtons(bool enable)
        {
            // Deshabilitar/habilitar opciones de menú al capturar AVI
            fileToolStripMenuItem.Enabled = enable;
            editToolStripMenuItem.Enabled = enable;
            viewToolStripMenuItem.Enabled = enable;
            toolsToolStripMenuItem.Enabled = enable;
            timeBarControl.Enabled = enable;
            ((Control)playerToolStrip).Enabled = enable;
            MessageForProgress(enable, "Grabando");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MessageForProgress(bool clear, string description)
        {
            // Calls from other threads are passed synchronously to the UI thread through Invoke,
            // re-entering this method there.
            if (this.InvokeRequired)
            {
                StatusMessageDelegate dlgt =
                    new StatusMessageDelegate(MessageForProgress);
                Invoke(dlgt, new object[] { clear, description });
                return;
            }
            if (clear)
                toolStripStatusLabel1.Text = "";
            else
                toolStripStatusLabel1.Text = description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Rectangle GetExportRect()
        {
            // pictureBPanels must hold at least one panel. In 2D mode the rectangle is the union
            // of all panel bounds; otherwise only the first panel is used.
            System.Drawing.Rectangle rectResult = (pictureBPanels[0] as Panel).Bounds;
            if (displayElementDimention == DisplayElementDimention.d_2d)
                for (int i = 1; i < pictureBPanels.Count; i++)
                    rectResult = System.Drawing.Rectangle.Union(rectResult,
                        (pictureBPanels[i] as Panel).Bounds);
            // Converts panel coordinates into form coordinates. For example, a panel at X = 10
            // with a left strip 30 wide, the split container at X = 0 and Panel2 at left 200 gives
            // X = 240.
            rectResult.X += toolStripContainer1.LeftToolStripPanel.Width +
                splitContainer2.Location.X + splitContainer2.Panel2.Left;
            // Vertically, the menu strip and top tool strip heights are added as well as the split
            // container offsets.
            rectResult.Y += mainMenuStrip.Height +
                toolStripContainer1.TopToolStripPanel.Height +
                splitContainer2.Location.Y + splitContainer2.Panel2.Top;
            return rectResult;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void quickSummaryMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing happens unless AboutForm.IsVisible(3) returns OK.
            if (AboutForm.IsVisible(3) != DialogResult.OK)
                return;
            // Acts as a toggle: a click starts a summary capture, and a click during capture
            // clears capturando.
            if (!capturando)
                /* Iniciar la cuenta para el resumen de vídeo */
                StartVideoSummaryAction();
            else capturando = false;
        }

        #region Métodos synchronize
        /// <summary>
        /// Arranca la grabación del resumen de vídeo entre los límites del reproductor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartVideoSummaryAction()
        {
            // Playback is paused first, so the summary always starts from the left limit.
            if (playing)
                PauseVideo();
            // The capture area comes from the preferred screen mode, not from a menu item.
            protectedScreenArea = ScreenZoneForm.GetScreenZoneBounds(
                Preferences.VideoScreen.VideoScreenMode);
            // If the folder warning is cancelled, nothing is recorded and capturando stays false.
            if (!FolderCreationConfirmedOK("User_warned"))
                return;
            recordScreenBtn.Image =
                _SAGA.Biomechanics.Properties.Resources.recordingScreenButton;
            capturando = true;
            try
            {
                previousTime = -1;
                // The summary covers the track bar limits, converted from samples to milliseconds,
                // with T1 as the start and summaryEndTime as the end.
                double T1 = timeAndSample.SampleToTimeInMillisec(
                    videoTrackBar.LeftLimitValue);
                summaryEndTime = timeAndSample.SampleToTimeInMillisec(
                    videoTrackBar.RightLimitValue);
                Reconfigure4C3dComment(Utilities.GetString("Dialog_from_") +
                    Utilities.GetTimeString(T1,
                        Preferences.Play.TimeFormat) + " to " +
                    Utilities.GetTimeString(summaryEndTime,
                        Preferences.Play.TimeFormat), Color.Empty);
                // Moves to the start time before capture is armed.
                this.SetCurrentTime(T1, 10);
                Wait1SecondThenStartRecording();
                summaryEndReached = false;
                summaryAborted = false;
                busyFlag = false;
                // Unlike ScreenShot_Click, a false result from PrepareAviStream does not stop the
                // summary here.
                if (Preferences.VideoScreen.ScreenAviStreamEnabled)
                    PrepareAviStream(false);
                // Tomar momento de inicio (tics por segundo)
                previousPeriodFactor = tickFactorPeriodMs;
                // The test capture inside ComputePeriod sets previousTime to the current time.
                tickFactorPeriodMs = ComputePeriod();
                videoTrackBar.UseAccurateTimer = false;
                // Resetting to -1 again keeps the first real tick from being taken as "no advance"
                // and ending the summary at once.
                previousTime = -1;
                // Starts playback with the play event broadcast, then runs VideoServerLoop on a
                // new thread.
                PlayVideo();
                Thread backGroundThread =
                    new Thread(new ThreadStart(VideoServerLoop));
                backGroundThread.Start();
            }
            catch (Exception ex)
            {
                // On any failure, both flags are set so that the summary counts as ended and
                // aborted, playback is paused, the error is shown, and the pending command is
                // cancelled.
                summaryEndReached = summaryAborted = true;
                if (playing)
                    PauseVideo();
                Utilities.ShowMessage(this, null,
                    "play_Error",
                    ex.Message,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Cancel3dCommand(null);
            }
        }
        #endregion
    }
}
