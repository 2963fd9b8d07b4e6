/*
 * manages the video players of a form that plays several time-synchronized videos, either as
 * separate players (one per video, each in its own VideoPanel) or as a single mixer player that
 * combines several videos. A mixing mode change goes through ChangeMixingMode: playback stops,
 * ReleasePlayers saves the volumes and disposes the players, and InitMovies builds the new players
 * and derives the frame period, time scale and cursor limits. Cursor moves arrive in
 * CursorChanged, which seeks each panel's player on its own thread, or the mixer through one
 * SyncMixer thread, and then broadcasts the new time to the document. ShowTime positions each
 * panel by subtracting that video's sync offset. vPlayers, containers, thisMovieLength,
 * videoVolumes and currentTimeMs are shared by all these steps, and a panel at index i is expected
 * to hold the player at index i.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Runtime.CompilerServices;
using DraleTix;
using Dp1SerializeData;
using VCIDL1;
using System.Runtime.InteropServices.ComTypes;
using static DraleTix.FilterGraphToolsBase;
using Ralralin.Pref;

namespace Ralralin
{
    public partial class CameraMixForm : Form, IPrintableContents, ICameraMixForm, IVideoForm
    {
        #region player management
        /// <summary>
        /// state flag reported by a player while it is still processing a position change
        /// </summary>
        const int BusyStateMask = 8;

        /// <summary>
        /// moves the cursor and the videos to the given time
        /// </summary>
        /// <param name="time">new time in ms</param>
        /// <param name="sleepDelay">unused</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCurrentTime(double time, int sleepDelay)
        {
            // the cursor and the videos follow the time only when movies are loaded and paused, or
            // when alwaysShowTime is set; otherwise, as during playback, only the time label
            // changes.
            if ((moviesLoaded && !isPlaying) || alwaysShowTime)
            {
                cursorSlider.CursorValue = itsTimeScale.TimeInMillisecToSample(time);
                ShowTitleTime(time);
                // videos are moved only once the time has drifted by at least one frame period
                // from the last shown time; with framePeriod 40, going from 1000 to 1020 ms moves
                // only the cursor and the label, while going to 1040 ms repositions the videos.
                if (Math.Abs(time - lastShownTime) >= framePeriod)
                {
                    // in separate mode ShowTime positions every panel with its own sync offset; in
                    // a mixing mode the single mixer player at index 0 is moved directly.
                    if (bMixingMode == MixingModes.None)
                    {
                        ShowTime(time);
                    }
                    else
                    {
                        vPlayers[0].SetPosition(time);
                    }
                    lastShownTime = time;
                }
                // currentTimeMs is stored even when the videos were not moved, so later calls to
                // ShowTime and CursorChanged start from the cursor time.
                currentTimeMs = time;
            }
            else
            {
                ShowTitleTime(time);
            }
        }

        /// <summary>
        /// moves the cursor by a number of steps
        /// </summary>
        /// <param name="step">number of steps</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StepCurrentTime(int step)
        {
            cursorSlider.MoveCursorSteps(step);
        }

        /// <summary>
        /// shows the given time in the time label
        /// </summary>
        /// <param name="time">time in ms</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowTitleTime(double time)
        {
            // the flag latches: once the time reaches timeMarkMs it stays true, because nothing
            // here clears it.
            if (!timeMarkReached && time >= timeMarkMs)
            {
                timeMarkReached = true;
            }
            timeLabel.Text = Utilities.GetTimeString(time, Preferences.Play.TimeFormat);
            // Refresh repaints the label at once instead of waiting for the message loop, so the
            // time stays visible while the UI thread is busy seeking.
            timeLabel.Refresh();
        }

        /// <summary>
        /// builds the palette of the video mixing modes
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMixModesPalette()
        {
            try
            {
                paletteVideoMixModes = new SAGAControlsLib1.ImageListPopup();
                // the palette supports drag and drop; both a right click and a 100 ms long click
                // on the mix mode button open it.
                paletteVideoMixModes.EnableDragDrop = true;
                paletteVideoMixModes.Init(mixModesImageList, 8, 8, 7, 1);
                paletteVideoMixModes.ItemClick += PaletteVideoMixModes_ItemClick;
                mixModeButton.RightClick += MixModeButton_ShowPalette;
                mixModeButton.LongClick += MixModeButton_ShowPalette;
                mixModeButton.LongClickDelay = 100;
            }
            catch
            {
                // on any failure a partly built palette is disposed and the field is left null.
                if (paletteVideoMixModes != null)
                {
                    ((Component)paletteVideoMixModes).Dispose();
                    paletteVideoMixModes = null;
                }
            }
        }

        /// <summary>
        /// shows the palette of the mixing modes below its button
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void MixModeButton_ShowPalette(object sender, EventArgs e)
        {
            // the palette opens at the screen point just below the lower left corner of the mix
            // mode button.
            Point location = ((Control)mixModeButton).PointToScreen(new Point(0, ((Control)mixModeButton).Height));
            paletteVideoMixModes.Show(location.X, location.Y);
            ((Control)mixModeButton).Select();
        }

        /// <summary>
        /// a new mixing mode has been chosen in the palette
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void PaletteVideoMixModes_ItemClick(object sender, SAGAControlsLib1.ImageListPopupEventArgs e)
        {
            // the previous mode is kept so a failed rebuild can fall back to it.
            MixingModes previousMode = bMixingMode;
            // the selected item index is cast straight to MixingModes, and the button image is
            // taken from the same image list by the mode value, so the palette images must follow
            // the enum order.
            MixingModes newMode = (MixingModes)e.SelectedItem;
            if (newMode != bMixingMode)
            {
                try
                {
                    ChangeMixingMode(newMode);
                    mixModeButton.ThemedImage = new Bitmap(mixModesImageList.Images[(int)bMixingMode]);
                }
                catch
                {
                    Utilities.ShowMessage(this, null, "The mixing mode could not be changed.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // if rebuilding the previous mode also throws, the exception leaves this
                    // handler.
                    ChangeMixingMode(previousMode);
                }
                // the layout is recomputed after either a successful change or a fallback, since
                // both leave a different set of players and panels.
                LayoutVideoPanels(true);
                ComputeVideoSizes();
                ResizeFormToVideos();
            }
        }

        /// <summary>
        /// rebuilds the players for a new mixing mode
        /// </summary>
        /// <param name="mode">new mixing mode</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ChangeMixingMode(MixingModes mode)
        {
            // the slider stops playing before any player is disposed.
            cursorSlider.Play(false, false);
            // ReleasePlayers runs before bMixingMode changes because it reads the mode to decide
            // where each saved volume goes; the old player layout must be read with the old mode.
            ReleasePlayers();
            bMixingMode = mode;
            InitMovies(false);
            // isPlaying is not cleared, so a change made during playback restarts it with the new
            // players.
            if (isPlaying)
            {
                cursorSlider.Play(true, true);
                if (bMixingMode != MixingModes.None)
                {
                    // a mixer player is run directly. In separate mode the videos run by
                    // themselves only when the preference allows it; otherwise the slider's play
                    // timer drives them.
                    vPlayers[0].DoAction(dsConst.MC_Run, 0);
                }
                else if (Preferences.Play.VideosPlayThemselves)
                {
                    StartVideosPlaying();
                }
            }
            else
            {
                // when paused, the cursor handler is called by hand so the new players seek to the
                // cursor time.
                CursorChanged(this, null);
            }
        }

        /// <summary>
        /// releases and rebuilds all the players
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReInitMovies()
        {
            ReleasePlayers();
            InitMovies(true);
        }

        /// <summary>
        /// builds the players of the current mixing mode and sets the time limits
        /// </summary>
        /// <param name="resize">true if the window layout must be recomputed</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitMovies(bool resize)
        {
            // per-video tools make sense only with separate players, so the button is disabled in
            // every mixing mode.
            if (bMixingMode == MixingModes.None)
            {
                CreateSeparatePlayers(resize);
                perVideoToolButton.Enabled = true;
            }
            else
            {
                perVideoToolButton.Enabled = false;
                uint mainMode, subMode;
                GetProgrammingMode(out mainMode, out subMode);
                CreateMixerPlayer(mainMode, subMode);
                // the resize handler is called to fit the single mixer panel into the play area.
                PlayArea_Resize(this, null);
            }
            // the frame period comes from the first player when its query returns 0 and a positive
            // period; for example, a period of 40 ms gives a frameRate of 1000 / 40 = 25.
            if (VideoPlayers.Count > 0 && VideoPlayers[0].GetFramePeriod(ref framePeriod) == 0 && framePeriod > 0)
            {
                frameRate = 1000 / framePeriod;
            }
            else
            {
                // if the first player gives no period, the code falls back to the AVI header of
                // video 1, then to the frame rate of an image sequence, and finally to fixed
                // defaults.
                RiffGT.DecodeHeader aviHeader = RiffGT.RiffParser.GetAviHeader(document.GetVideoFileName(1));
                if (aviHeader != null)
                {
                    frameRate = aviHeader.VideoDataRate;
                    framePeriod = 1000 / frameRate;
                }
                else if (ImagesToAvi.GetFrameRate(document.GetVideoFileName(1), ref frameRate) == 0)
                {
                    framePeriod = 1000 / frameRate;
                }
                else
                {
                    frameRate = 30;
                    framePeriod = 40;
                }
            }
            // the period is stored in the time scale before InitTimeScale, so every later
            // conversion between samples and milliseconds uses the new period.
            document.FrameRate = frameRate;
            itsTimeScale.Period = framePeriod;
            InitTimeScale(document.Duration);
            // selection limits are applied only after the time scale has been rebuilt for the
            // current duration.
            if (HasSelectionLimits())
            {
                ApplySelectionLimits();
            }
            // the slider's play timer ticks once per frame period.
            cursorSlider.SetPlayInterval((int)framePeriod);
            // the cursor is limited to the time range shared by the videos, converted to samples,
            // and is reset to the left limit.
            cursorSlider.LeftLimitValue = itsTimeScale.TimeInMillisecToSample(document.FirstCommonTime);
            cursorSlider.RightLimitValue = itsTimeScale.TimeInMillisecToSample(document.LastCommonTime);
            cursorSlider.CursorValue = cursorSlider.LeftLimitValue;
            SetCurrentTime(itsTimeScale.SampleToTimeInMillisec(cursorSlider.CursorValue));
            // ShowTime is called explicitly because SetCurrentTime skips moving the videos while
            // playing or when the time changes by less than one frame.
            ShowTime(currentTimeMs);
        }

        /// <summary>
        /// gives the mixer modes matching the current mixing mode and the number of mixed videos
        /// </summary>
        /// <param name="mainMode">main mixer mode</param>
        /// <param name="subMode">mixer sub mode</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void GetProgrammingMode(out uint mainMode, out uint subMode)
        {
            // reservedMixingMix is the number of videos fed to the mixer. The divide modes ask for
            // 2 or 3 videos, and the other modes leave 0, which means all of them.
            reservedMixingMix = 0;
            switch (bMixingMode)
            {
                // Verti1 and Verti2 (and Horiz1 and Horiz2) share the same mixer modes and differ
                // only in how many videos they reserve.
                case MixingModes.Verti1:
                    mainMode = MIXER_MODE.Divide;
                    subMode = MIXER_MODE.Vertical;
                    reservedMixingMix = 2;
                    break;
                case MixingModes.Horiz1:
                    mainMode = MIXER_MODE.Divide;
                    subMode = MIXER_MODE.Horizontal;
                    reservedMixingMix = 2;
                    break;
                case MixingModes.Verti2:
                    mainMode = MIXER_MODE.Divide;
                    subMode = MIXER_MODE.Vertical;
                    reservedMixingMix = 3;
                    break;
                case MixingModes.Horiz2:
                    mainMode = MIXER_MODE.Divide;
                    subMode = MIXER_MODE.Horizontal;
                    reservedMixingMix = 3;
                    break;
                case MixingModes.PIP:
                    mainMode = MIXER_MODE.PIP;
                    subMode = 0;
                    break;
                case MixingModes.Blend:
                    mainMode = MIXER_MODE.Mix;
                    subMode = 0;
                    break;
                default:
                    // any other mode, including None, yields zero for both mixer modes.
                    mainMode = 0;
                    subMode = 0;
                    break;
            }
            // the count is capped by the document; for example, Verti2 with 2 videos reserves 3,
            // which is more than 2, so it becomes 2; PIP with 4 videos starts at 0 and becomes 4.
            if (reservedMixingMix == 0 || reservedMixingMix > document.NbVideo)
            {
                reservedMixingMix = document.NbVideo;
            }
        }

        /// <summary>
        /// stops and disposes all the players, keeping their volumes
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReleasePlayers()
        {
            if (vPlayers != null && vPlayers.Count > 0)
            {
                // the loop runs backwards so that RemoveAt(i) never shifts players not yet
                // visited.
                for (int i = vPlayers.Count - 1; i >= 0; --i)
                {
                    // the panel that shows a player is locked while the player is torn down, then
                    // cleaned and unlocked.
                    VideoPanel panel = containers[i] as VideoPanel;
                    if (panel != null)
                    {
                        panel.Lock();
                    }
                    if (bMixingMode == MixingModes.None)
                    {
                        // the unmuted volume is saved, so a muted video keeps its real volume for
                        // the next player.
                        videoVolumes[i] = vPlayers[i].GetUnmutedVolume(0);
                    }
                    else
                    {
                        // one mixer player holds several sources; mixedVideoNumbers is 1-based, so
                        // with numbers {3, 1}, source 0 saves its volume into videoVolumes[2].
                        int sourceCount = vPlayers[0].CountOfSources;
                        for (int source = 0; source < sourceCount; ++source)
                        {
                            videoVolumes[mixedVideoNumbers[source] - 1] = vPlayers[0].GetUnmutedVolume(source);
                        }
                    }
                    // each player is stopped before it is disposed and removed.
                    vPlayers[i].DoAction(dsConst.MC_Stop, 0);
                    ((DSGraph)vPlayers[i]).Dispose();
                    vPlayers.RemoveAt(i);
                    if (panel != null)
                    {
                        panel.Clean();
                        panel.Unlock();
                    }
                }
            }
        }

        /// <summary>
        /// applies the rendering preferences to a player
        /// </summary>
        /// <param name="player">player to set</param>
        /// <returns>error code of the background color setting</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int ApplyPlayerPreferences(VideoPlayer player)
        {
            // the preference bits combine as follows: 4 or 1 for aspect ratio, 24 always, and 2048
            // or 1024 for YUV; with both options on the value is 4|24|2048 = 2076, and with both
            // off it is 1|24|1024 = 1049.
            uint mixingPref = Preferences.Play.AspectRatioAdjust ? 4u : 1u;
            mixingPref |= 24u;
            mixingPref |= Preferences.Play.YuvRendering ? 2048u : 1024u;
            ((DSGraph)player).SetMixingPref(mixingPref);
            // only the result of setting the background color is returned; the result of
            // SetMixingPref is not checked.
            return ((DSGraph)player).SetBackgroundColor(BackColor);
        }

        /// <summary>
        /// builds one player per video, each one in its own panel
        /// </summary>
        /// <param name="resize">true if the panels must be arranged again</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CreateSeparatePlayers(bool resize)
        {
            double duration = 0;
            VideoPlayer player;
            VideoPanel panel;
            double maxDuration = 0;
            int i;
            int result = -1;
            // the slider drives playback when more videos are open than may play on their own, or
            // when videos never play on their own; for example, with a maximum of 4 and 5 videos
            // open, the slider drives playback.
            cursorSlider.AutoPlayEnabled = document.NbVideo > Preferences.Play.MaxSimulAutoPlayVideo || !Preferences.Play.VideosPlayThemselves;
            // the lengths are reallocated to one entry per video, in video order.
            thisMovieLength = new double[document.NbVideo];
            for (i = 0; i < document.NbVideo; ++i)
            {
                if (i < vPlayers.Count)
                {
                    ((DSGraph)vPlayers[i]).Dispose();
                }
                // existing panels are reused and renumbered; when there are more videos than
                // panels, a new panel is created with the size of the first one.
                if (i >= containers.Count)
                {
                    panel = new VideoPanel(i, this);
                    containers.Add(panel);
                    mainSplitContainer.Panel2.Controls.Add(panel);
                    panel.Size = new Size(containers[0].Width, containers[0].Height);
                    panel.PhotoCapturedEvent += VideoPanel_PhotoCaptured;
                }
                else
                {
                    panel = containers[i] as VideoPanel;
                    panel.VideoId = i;
                    panel.UpdateDelegates();
                    panel.UpdateDoc();
                }
                player = new VideoPlayer(panel, Handle, Preferences.Play.PlayRendererType, 1, i);
                vPlayers.Add(player);
                // with renderer type 0, the stream count is set explicitly to one.
                if (Preferences.Play.PlayRendererType == 0)
                {
                    ((DSGraph)player).SetNumberOfStreams(1);
                }
                result = ApplyPlayerPreferences(player);
                // deinterlaceMode is passed by ref, so AddSrcFileName2 can change it; the value it
                // returns sets isDeinterlaced.
                int deinterlaceMode = Preferences.Play.DeinterlaceMode;
                if (Preferences.Play.UseBicxDecoderForMjpeg)
                {
                    result = player.AddBicxDecoderFilter();
                }
                // the document numbers its videos from 1, so video i is file i + 1.
                result = player.AddSrcFileName2(document.GetVideoFileName(i + 1), ref deinterlaceMode, Preferences.Play.UpperFieldFirst);
                // an error is shown, but the loop goes on to set up the player and the next
                // videos.
                if (result != 0)
                {
                    Utilities.ShowError(DraleTix.Utilities.GetErrorMessage(result), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // the mute state and the volume saved by ReleasePlayers are given back to the new
                // player.
                player.Mute = isMuted;
                player.Volume = videoVolumes[i];
                panel.VideoPlayer = player;
                result = ((DSGraph)player).FitToContainer((Control)null);
                if (result != 0)
                {
                    Utilities.ShowError(DraleTix.Utilities.GetErrorMessage(result), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // this value is overwritten for each video, so after the loop it reflects the last
                // one.
                isDeinterlaced = deinterlaceMode != 0;
                player.GetDuration(ref duration);
                thisMovieLength[i] = duration;
                // maxDuration is only a running maximum here; the document recomputes the duration
                // from all the lengths after the loop.
                if (duration > maxDuration)
                {
                    maxDuration = duration;
                }
                player.PlaceAutomatically(MIXER_MODE.Divide, 0u);
                // each player is left in the run-and-pause state, so it is paused and not stopped.
                player.DoAction(dsConst.MC_RunAndPause, 0);
                UpdateVideoPanel(i, false);
                document.itsMeasures.SetMeasuresOfContainer(panel, i);
                panel.CreateContextMenu();
            }
            // surplus panels left over from a larger video set are disposed, walking backwards so
            // removal keeps the indices valid.
            for (i = containers.Count - 1; i >= document.NbVideo; --i)
            {
                containers[i].Dispose();
                containers.RemoveAt(i);
            }
            if (WindowState != FormWindowState.Maximized)
            {
                // in a normal window with size ratios kept, the form is resized to the videos when
                // ComputeVideoSizes reports true or a single video is shown; otherwise a layout is
                // redone only when resize was requested.
                if (Preferences.Generalities.PreserveVideoSizeRatio && !resize && (ComputeVideoSizes() || isSingleVideoShown))
                {
                    ResizeFormToVideos();
                }
                else if (resize)
                {
                    LayoutVideoPanels(true);
                    // isArrangingPanels is raised only while ArrangeContainers runs.
                    isArrangingPanels = true;
                    ArrangeContainers();
                    isArrangingPanels = false;
                }
            }
            else
            {
                // a maximized window cannot grow, so the panels are laid out and fitted into the
                // existing play area instead.
                LayoutVideoPanels(true);
                PlayArea_Resize(this, null);
            }
            // the document merges the per-video lengths into the duration used by the time scale
            // and the slider.
            maxDuration = document.ComputeDuration(thisMovieLength);
            SetMovieDuration(maxDuration);
            ShowTime(currentTimeMs);
            RefreshControlsState();
        }

        /// <summary>
        /// switches between all the videos and the double clicked one alone
        /// </summary>
        /// <param name="nuVideo">index of the double clicked video</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnVideoPlayerDoubleClic(int nuVideo)
        {
            // the toggle works only with loaded movies, in separate mode and while paused.
            if (!moviesLoaded || bMixingMode != MixingModes.None || isPlaying)
            {
                return;
            }
            // entering single view saves the first width and height ratios and sets them to 1, so
            // the lone panel takes the whole area; leaving restores them and rebuilds one player
            // per video.
            if (!isSingleVideoShown)
            {
                singleVideoIndex = nuVideo;
                if (widthRatios != null)
                {
                    savedWidthRatio = widthRatios[0];
                    widthRatios[0] = 1f;
                }
                if (heightRatios != null)
                {
                    savedHeightRatio = heightRatios[0];
                    heightRatios[0] = 1f;
                }
                ShowSingleVideo(nuVideo);
            }
            else
            {
                ReleasePlayers();
                singleVideoIndex = -1;
                if (widthRatios != null)
                {
                    widthRatios[0] = savedWidthRatio;
                }
                if (heightRatios != null)
                {
                    heightRatios[0] = savedHeightRatio;
                }
                CreateSeparatePlayers(false);
            }
            // the flag flips only after the rebuild, so ShowSingleVideo and CreateSeparatePlayers
            // both see the previous state.
            isSingleVideoShown = !isSingleVideoShown;
            Thread.Sleep(40);
            ShowTime(currentTimeMs);
        }

        /// <summary>
        /// replaces all the players by a single one showing the given video
        /// </summary>
        /// <param name="videoIndex">index of the video to show</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowSingleVideo(int videoIndex)
        {
            double maxDuration = 0;
            double duration = 0;
            int result = -1;
            // a lone video ignores the simultaneous play limit, so the slider drives it only when
            // videos do not play on their own.
            cursorSlider.AutoPlayEnabled = !Preferences.Play.VideosPlayThemselves;
            thisMovieLength = new double[document.NbVideo];
            // every player and panel is disposed, with one of each expected per video; the lists
            // are then cleared.
            for (int i = 0; i < document.NbVideo; ++i)
            {
                ((DSGraph)vPlayers[i]).Dispose();
                containers[i].Dispose();
            }
            vPlayers.Clear();
            containers.Clear();
            // the new panel keeps the chosen video index as its VideoId, so ShowTime uses that
            // video's sync offset and length while its player sits at index 0.
            VideoPanel panel = new VideoPanel(videoIndex, this);
            containers.Add(panel);
            mainSplitContainer.Panel2.Controls.Add(panel);
            panel.Size = new Size(containers[0].Width, containers[0].Height);
            panel.UpdateDelegates();
            panel.PhotoCapturedEvent += VideoPanel_PhotoCaptured;
            VideoPlayer player = new VideoPlayer(panel, Handle, Preferences.Play.PlayRendererType, 1, 0);
            vPlayers.Add(player);
            if (Preferences.Play.PlayRendererType == 0)
            {
                ((DSGraph)player).SetNumberOfStreams(1);
            }
            result = ApplyPlayerPreferences(player);
            int deinterlaceMode = Preferences.Play.DeinterlaceMode;
            if (Preferences.Play.UseBicxDecoderForMjpeg)
            {
                result = player.AddBicxDecoderFilter();
            }
            // the file number is videoIndex + 1, because the document numbers its videos from 1.
            result = player.AddSrcFileName2(document.GetVideoFileName(videoIndex + 1), ref deinterlaceMode, Preferences.Play.UpperFieldFirst);
            if (result != 0)
            {
                Utilities.ShowError(DraleTix.Utilities.GetErrorMessage(result), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            player.Mute = isMuted;
            player.Volume = videoVolumes[videoIndex];
            panel.VideoPlayer = player;
            result = ((DSGraph)player).FitToContainer((Control)null);
            isDeinterlaced = deinterlaceMode != 0;
            player.GetDuration(ref duration);
            // only this video's length is filled in; the other entries stay 0.
            thisMovieLength[videoIndex] = duration;
            if (duration > maxDuration)
            {
                maxDuration = duration;
            }
            player.PlaceAutomatically(MIXER_MODE.Divide, 0u);
            player.DoAction(dsConst.MC_RunAndPause, 0);
            UpdateVideoPanel(0, false);
            document.itsMeasures.SetMeasuresOfContainer(panel, videoIndex);
            panel.CreateContextMenu();
            InitPanelsLayout();
            // without ratio preservation the panel is stretched to the play area; with it, the
            // form is resized around the video.
            if (!Preferences.Generalities.PreserveVideoSizeRatio)
            {
                isArrangingPanels = true;
                ArrangeContainers();
                isArrangingPanels = false;
            }
            else
            {
                ComputeVideoSizes();
                ResizeFormToVideos();
            }
            maxDuration = document.ComputeDuration(thisMovieLength);
            SetMovieDuration(maxDuration);
            ShowTime(currentTimeMs);
            RefreshControlsState();
        }

        /// <summary>
        /// builds the single mixer player showing the mixed videos
        /// </summary>
        /// <param name="mainMode">main mixer mode</param>
        /// <param name="subMode">mixer sub mode</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateMixerPlayer(uint mainMode, uint subMode)
        {
            VideoPanel panel;
            double duration = 0;
            bool panelCreated = false;
            // the slider never drives a mixer, which is run directly when playback starts.
            cursorSlider.AutoPlayEnabled = false;
            // one length is kept per mixed source.
            thisMovieLength = new double[reservedMixingMix];
            // the first panel is reused and all the others are disposed, walking backwards; a new
            // panel is made only when none exist.
            if (containers.Count == 0)
            {
                panel = new VideoPanel(0, this);
                containers.Add(panel);
                panel.PhotoCapturedEvent += VideoPanel_PhotoCaptured;
                panelCreated = true;
            }
            else
            {
                for (int i = containers.Count - 1; i > 0; --i)
                {
                    panel = (VideoPanel)containers[i];
                    panel.Refresh();
                    panel.Dispose();
                    containers.RemoveAt(i);
                }
                panel = (VideoPanel)containers[0];
            }
            VideoPlayer player = BuildSyncedPlayer(panel);
            panel.VideoPlayer = player;
            player.GetDuration(ref duration);
            // the shared context menu is set up with false on the first mixer build and with true
            // afterwards.
            panel.UpdatePlayerContextMenu(playerContextMenu, mixerMenuInitialized);
            panel.ContextMenuStrip = playerContextMenu;
            mixerMenuInitialized = true;
            // a first duration from the whole player makes the time scale valid during the layout;
            // it is replaced later by the document's merge of the per-source lengths.
            SetMovieDuration(duration);
            currentTimeMs = 0;
            ShowTitleTime(currentTimeMs);
            // the mixer starts at time 0, and the cursor is placed on the matching sample.
            cursorSlider.CursorValue = itsTimeScale.TimeInMillisecToSample(currentTimeMs);
            if (panelCreated)
            {
                InitPanelsLayout();
            }
            isArrangingPanels = true;
            ArrangeContainers();
            isArrangingPanels = false;
            // after automatic placement, each source's output rectangle, z order and length are
            // saved, so RecreateVideoControls can put them back later.
            player.PlaceAutomatically(mainMode, subMode);
            for (int i = 0; i < reservedMixingMix; ++i)
            {
                player.GetOuputRect(i, outputRectArray[i]);
                player.GetZOrder(i, out zOrderArray[i]);
                player.GetDuration(i, ref thisMovieLength[i]);
            }
            // only the Mix main mode, used by Blend, equalizes the alpha of the sources.
            if (mainMode == MIXER_MODE.Mix)
            {
                player.EgaliseAlpha();
            }
            player.DoAction(dsConst.MC_RunAndPause, 0);
            RefreshControlsState();
            duration = document.ComputeDuration(thisMovieLength);
            SetMovieDuration(duration);
        }

        /// <summary>
        /// builds a mixer player with all the mixed videos in the given panel
        /// </summary>
        /// <param name="container">panel receiving the player</param>
        /// <returns>the player, null if it could not be built</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        VideoPlayer BuildSyncedPlayer(Panel container)
        {
            int result = 0;
            VideoPlayer player = null;
            try
            {
                // the player is created with one stream per reserved video; the numbers in
                // mixedVideoNumbers are 1-based document numbers.
                player = new VideoPlayer(container, Handle, Preferences.Play.PlayRendererType, reservedMixingMix, 0);
                vPlayers.Add(player);
                result = ApplyPlayerPreferences(player);
                for (int i = 0; i < reservedMixingMix; ++i)
                {
                    string fileName = document.GetVideoFileName(mixedVideoNumbers[i]);
                    // a missing file name is skipped, and its stream is left disabled.
                    if (fileName != null)
                    {
                        // a stream is enabled and given its saved volume only if its source was
                        // added with result 0.
                        result = player.AddSrcFileName(fileName);
                        if (result == 0)
                        {
                            result = ((DSGraph)player).EnableStream(i, true);
                            player.SetVolume(i, videoVolumes[mixedVideoNumbers[i] - 1]);
                        }
                    }
                }
                result = ((DSGraph)player).FitToContainer((Control)null);
            }
            catch
            {
                // result holds only the last step's code, so the message shows only if that step
                // failed; the player is then disposed and null is returned.
                if (result != 0)
                {
                    Utilities.ShowMessage(this, null, "The mixed videos could not be opened.", DraleTix.Utilities.GetErrorMessage(result), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                if (player != null)
                {
                    ((DSGraph)player).Dispose();
                    player = null;
                }
            }
            return player;
        }

        /// <summary>
        /// moves the cursor to the position of the first player
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateCursorFromPlayer()
        {
            double position = 0;
            // canUpdateCursor is cleared during the update, so a nested call made while it runs
            // returns without doing anything.
            if (vPlayers.Count > 0 && canUpdateCursor)
            {
                canUpdateCursor = false;
                vPlayers[0].GetCurrentPosition(ref position);
                // the player's position plus the first video's sync offset gives document time;
                // for example, 2000 ms with an offset of 500 gives 2500 ms, and the cursor moves
                // only if that sample differs.
                long sample = itsTimeScale.TimeInMillisecToSample(position + document.SyncOffsets[0]);
                if (cursorSlider.CursorValue != sample)
                {
                    currentTimeMs = position + document.SyncOffsets[0];
                    ShowTitleTime(currentTimeMs);
                    // the new time is broadcast before the cursor moves.
                    document.BroadcastDocChanged(kDocChgReasons.NewCurrentTime, this);
                    cursorSlider.CursorValue = sample;
                    SyncMeasuresTimeCode();
                }
                canUpdateCursor = true;
            }
        }

        /// <summary>
        /// builds one fresh mixer player
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void RecreateVideoControls()
        {
            // the rebuilt mixer starts from the left cursor limit.
            currentTimeMs = itsTimeScale.SampleToTimeInMillisec(cursorSlider.LeftLimitValue);
            uint mainMode, subMode;
            GetProgrammingMode(out mainMode, out subMode);
            VideoPlayer vPlayer = BuildSyncedPlayer(containers[0] as VideoPanel);
            (containers[0] as VideoPanel).VideoPlayer = vPlayer;
            containers[0].ContextMenuStrip = playerContextMenu;
            (containers[0] as VideoPanel).UpdatePlayerContextMenu(playerContextMenu, true);
            if (vPlayer != null)
            {
                // the output rectangles and z orders saved in CreateMixerPlayer are set again over
                // the automatic placement.
                vPlayer.PlaceAutomatically(mainMode, subMode);
                for (int i = 0; i < reservedMixingMix; ++i)
                {
                    vPlayer.SetOuputRect(i, outputRectArray[i]);
                    vPlayer.SetZOrder(i, zOrderArray[i]);
                }
                if (mainMode == MIXER_MODE.Mix)
                {
                    vPlayer.EgaliseAlpha();
                }
                // playback is restarted before seeking, and the new player is then moved to the
                // left limit time.
                Restart_Play();

                vPlayer.SetPosition(currentTimeMs);
            }
        }
        /// <summary>
        /// just display the current position on each video
        /// </summary>
        /// <param name="newTime">new time</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowTime(double newTime)
        {
            // each panel's VideoId selects its sync offset and length; the local time is the
            // document time minus the offset, truncated to whole ms.
            if (vPlayers != null && vPlayers.Count > 0)
            {
                foreach (VideoPanel container in containers)
                {
                    int j = container.VideoId;
                    long deltaTime = (long)(newTime - document.SyncOffsets[j]);
                    // for example, at 3000 ms with an offset of 1200, the player seeks to 1800;
                    // with an offset of 3500 the local time is -500, so the panel shows no image,
                    // as it also does past the video's length.
                    if (deltaTime < 0 || deltaTime > thisMovieLength[j])
                    {
                        container.DrawNoImage();
                    }
                    else
                    {
                        // measures are drawn at document time, while the player receives the
                        // video's local time.
                        container.DrawMeasures((float)newTime);
                        if (container.VideoPlayer != null)
                        {
                            container.VideoPlayer.SetPosition(deltaTime);
                        }
                    }                    
                }
                SyncMeasuresTimeCode();
            }
            // currentTimeMs is updated even when there are no players.
            currentTimeMs = newTime;
        }
        /// <summary>
        /// called when the cursor moves, it switches the current position to the corresponding ones
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CursorChanged(object sender, SAGAControlsLib1.CursorEventArgs cursorEventArgs)
        {
            // a call arriving while needSetCurrentTime is false returns at once, unless the code
            // is waiting for mixes that are not yet available, in which case it goes on anyway.
            if (!waitUntilMixedAreAvailable || mixIsAvailable)
            {
                if (!needSetCurrentTime)
                {
                    return;
                }
            }
            // the flag stays false until the end of this method, which blocks nested calls.
            needSetCurrentTime = false;
            double newTime;
            if (vPlayers != null && vPlayers.Count > 0)
            {
                newTime = itsTimeScale.SampleToTimeInMillisec(cursorSlider.CursorValue);
                if (bMixingMode == MixingModes.None)
                {
                    // new seeks start only when canChange is zero; it is incremented once per
                    // panel before that panel's thread starts. When it is nonzero the seek is
                    // skipped, but the time is still stored and broadcast.
                    if (canChange == 0)
                    {
                        foreach (VideoPanel container in containers)
                        {
                            Interlocked.Increment(ref canChange);
                            // a previous seek thread for the same video is joined first, so at
                            // most one seek runs per video.
                            if (changeThreads[container.VideoId] != null && changeThreads[container.VideoId].IsAlive)
                            {
                                changeThreads[container.VideoId].Join();
                            }
                            changeThreads[container.VideoId] = new Thread(ChangeSetPosition);
                            // each thread receives its panel and the target time packed into an
                            // object array.
                            changeThreads[container.VideoId].Start(new Object[] { container, newTime });
                        }
                        // in XP32InSelectMode the UI thread waits until no player reports the busy
                        // bit; otherwise it only yields its time slice.
                        if (XP32InSelectMode)
                        {
                            Change1();
                        }
                        else
                        {
                            Thread.Sleep(0);
                        }
                        // while waiting for mixes, every seek thread is joined and its slot
                        // cleared, then pending window messages are processed.
                        if (waitUntilMixedAreAvailable && !mixIsAvailable)
                        {
                            foreach (VideoPanel container in containers)
                            {
                                if (changeThreads[container.VideoId] != null && changeThreads[container.VideoId].IsAlive)
                                {
                                    changeThreads[container.VideoId].Join();
                                    changeThreads[container.VideoId] = null;
                                }
                            }
                            Application.DoEvents();
                        }
                    }
                }
                else
                {
                    // in a mixing mode one SyncMixer thread seeks the mixer, and any previous one
                    // is joined first.
                    if (syncWorker != null && syncWorker.IsAlive)
                    {
                        syncWorker.Join();
                    }
                    syncWorker = new Thread(SyncMixer);
                    syncWorker.Start(newTime);
                }
                currentTimeMs = newTime;
            }

            // the new time is broadcast and shown even when no player exists.
            document.BroadcastDocChanged(kDocChgReasons.NewCurrentTime, this);
            ShowTitleTime(currentTimeMs);
            SyncMeasuresTimeCode();
            needSetCurrentTime = true;
        }
        /// <summary>
        /// waits until no player reports the busy state any more
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Change1()
        {
            // the poll counts the panels whose player state has the busy bit, yields with
            // Sleep(0), and repeats with no timeout until the count is zero.
            int change1End;
            do
            {
                change1End = 0;
                foreach (VideoPanel container in containers)
                {
                    if (((int)((DSGraph)container.VideoPlayer).GetState() & BusyStateMask) != 0)
                    {
                        ++change1End;
                    }
                }
                if (change1End > 0)
                {
                    Thread.Sleep(0);
                }
            } while (change1End > 0);
        }
        #endregion
    }
}
