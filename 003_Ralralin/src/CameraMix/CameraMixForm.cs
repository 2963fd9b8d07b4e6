/*
 * Plays several video streams in step with a shared timeline bar and keeps the form's menus,
 * z-order and mute state in line with that playback. A timeline sample becomes milliseconds
 * through _timeScale, and each stream's position is that time minus its entry in
 * document.SyncOffsets; a position outside the stream's duration blanks its panel. When
 * bMixingMode is 0, each player runs itself, and with several players a background loop restarts
 * them together through a shared SyncCounter; in other modes VideoPlayers[0] receives arrays of
 * per-stream starts, stops and positions. Sequence playback runs on a delegate worker and is
 * steered by the flags _stopSequences, _pauseSequences, _skipSequence and _sequenceEnded, together
 * with _sequenceLock.
 */
using Ralralin.Pref;
using System;
using System.Drawing;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using Ralralin.Parameter_Forms;
using Ralralin.Document_Forms;
using DraleTix;
using Microsoft.WindowsAPICodePack.Taskbar;
using MathLib;
using SAGAControlsLib1;
using IMAGE_Hdr = DraleTix.DSGraph.IMAGE_Hdr;
using SrcRect = DraleTix.DSGraph.SrcRect;
using DestRect = DraleTix.DSGraph.DestRect;
using TargSizeInfo = DraleTix.DSGraph.TargSizeInfo;


namespace Ralralin {
	public partial class CameraMixForm : Form,IPrintableContents,IVideoForm,ICameraMixForm {
        #region Constructor and Destructor
	    // =============================================================
		public void BroadcastAnimationEvent(Object sender, AnimationEvents animationState)
		{
		    // Only raised when something has subscribed. The sender is passed on so that
		    // AnimationMonitorHandler can ignore the events this form raised itself.
		    if (AnimationMonitor != null)
		        AnimationMonitor(sender, animationState);
		}

	    // =============================================================
		private void SetTime(object arg)
		{
			// The single argument is an object array holding the VideoPanel and the timeline time
			// as a boxed double, which suits callbacks that take one object. If the first element
			// is not a VideoPanel, the method returns before _setTimeCb is decremented.
			object[] args = (object[]) arg;;
			VideoPanel vp = args[0] as VideoPanel;
			if (vp == null)
				return;

			// The panel stays locked from here until the Unlock below, so drawing and seeking
			// happen inside one locked span.
			vp.Lock();
			if (vp.VideoPlayer != null)
			{
			    double time = (Double)args[1];
			    int vId = vp.VideoId;
                // Example: time 5000 with an offset of 1200 gives a stream position of 3800. An
                // offset of 6000 gives -1000, and the panel is blanked.
                double position = time - document.SyncOffsets[vId];

                // The upper bound is inclusive, so a position equal to the duration is still
                // drawn.
                if (position < 0 || position > _videosDuration[vId])
                    vp.DrawNoImage();
                else
			    {
			        // Measures are drawn at the timeline time, not at the stream's own position.
			        vp.DrawMeasures((float) time);
			        if (vp.VideoPlayer != null)
			        {
			            vp.VideoPlayer.SetPosition(position);
			        }
			    }
			}

            vp.Unlock();
			// The decrement is atomic because this callback can run off the UI thread.
			Interlocked.Decrement(ref _setTimeCb);
		}

        // =============================================================
	    private void SetPositions(object arg)
		{
			// arg is a boxed double holding the timeline time in milliseconds.
			double time = (Double) arg;
			// Only the first panel is locked and drawn. The positions of all streams go to the
			// first player in a single call.
			VideoPanel vp = _videoPanels[0] as VideoPanel;
			if (vp == null)
				return;
			vp.Lock();
		    bool isPositionOk = true;
		    double position = 0;
		    // The array has a fixed size of 4 and is filled for indices 0 to NbVideoStream-1.
		    double[] positions = new double[4];
            // Margin kept clear of each stream's end. At a FrameRate of 25 this is 80.
            double tolerance = 2000 / document.FrameRate;
			// The loop walks down from the last stream and stops at the first stream that is out
			// of range. Lower slots are then left at 0, but nothing reads them.
			for (int i = document.NbVideoStream-1; i >= 0 && isPositionOk; i--)
			{
                position = time - document.SyncOffsets[i];
                positions[i] = position;
			    // Example: with a duration of 10000 and a tolerance of 80, any position from 9920
			    // upward blanks the image.
			    if (position < 0 || position >= _videosDuration[i] - tolerance)
			        isPositionOk = false;
			}

		    // All or nothing: one stream out of range blanks the whole panel, and no positions are
		    // sent.
		    if (isPositionOk)
		    {
		        vp.DrawMeasures((float) time);
                VideoPlayers[0].SetPositions(positions);
		    }
            else
                vp.DrawNoImage();

            vp.Unlock();
        }


		#endregion

        // =============================================================
        private void AnimationMonitorHandler(object sender, AnimationEvents animationState)
        {
            // Skipping this form's own broadcasts stops a play or pause from echoing back into
            // itself.
            if (sender == this)
                return;

            switch (animationState)
            {
                case AnimationEvents.play:
                    // Both flags follow the remote state, so the local step and selection handlers
                    // respect it.
                    _animating = _fullAnimation = true;
                    mTimeScaleBarEx1.Play(true, false);
                    break;
                case AnimationEvents.pause:
                    _animating = _fullAnimation = false;
                    mTimeScaleBarEx1.Play(false, false);
                    break;
                case AnimationEvents.reverse:
                    // Reverse only flips the cursor direction and leaves the play state alone.
                    mTimeScaleBarEx1.ChangeCursorSens();
                    break;
            }
        }

        // =============================================================
        private void DoAnimationAction(int action, object param)
        {
            // Action codes: 1 plays and 2 pauses. In mode 0 only these two are handled, and the
            // step actions 3 and 4 are ignored.
            if ((int) bMixingMode == 0)
            {
                switch (action)
                {
                    case 1:
                        StartPlaying();
                        _fullAnimation = true;
                        BroadcastAnimationEvent(this, AnimationEvents.play);
                        break;
                    case 2:
                        StopPlaying();
                        _fullAnimation = false;
                        // In this mode a pause also ends any running sequence loop and the player
                        // sync loop.
                        _stopSequences = true;
                        _stopSyncThread = true;
                        BroadcastAnimationEvent(this, AnimationEvents.pause);
                        break;
                }
                return;
            }

            // Mixing mode, where one player renders every stream.
            VideoPlayer player = VideoPlayers[0];
            switch (action)
            {
                case 1:
                    // With the inter-sequence effect on, the rate is capped: 1.0 becomes 0.5.
                    // PlaySequences puts back the rate it saved when it finishes.
                    if (_useInterSequenceEffect && _playRate > 0.5)
                        _playRate = 0.5;
                    StartPlaying();
                    _fullAnimation = true;
                    BroadcastAnimationEvent(this, AnimationEvents.play);
                    break;
                case 2:
                    // The pause goes straight to the player without touching _stopSequences, so a
                    // sequence run carries on waiting.
                    player.DoAction(dsConst.MC_Pause);
                    _fullAnimation = false;
                    _stopSyncThread = true;
                    BroadcastAnimationEvent(this, AnimationEvents.pause);
                    break;
                case 3:
                    // Stepping one unit back or forward is allowed only while playback is stopped.
                    if (!_fullAnimation)
                        StepCurrentTime(-1);
                    break;
                case 4:
                    if (!_fullAnimation)
                        StepCurrentTime(1);
                    break;
            }
        }

        // =============================================================
        private void StartPlaying()
        {
            // Players run themselves only in mode 0, when the auto-play preference is on and the
            // video count is within the preference cap. In mode 0 over the cap, nothing is
            // started.
            if (document.NbVideo <= Preferences.Play.MaxSimulAutoPlayVideo && Preferences.Play.VideosPlayThemselves && (int) bMixingMode == 0)
            {
                // With several players, each one is primed with the shared counter. The loop
                // thread then issues the actual run commands.
                if (VideoPlayers.Count > 1)
                {
                    _syncCounter = new SyncCounter();
                    for (int i = 0; i < VideoPlayers.Count; i++)
                        PreparePlayer(i, _syncCounter);
                    // The flag is cleared before the thread starts so that its loop does not exit
                    // at once.
                    _stopSyncThread = false;
                    _syncThread = new Thread(new ThreadStart(SyncPlayersLoop));
                    _syncThread.Name = "SyncPlayersThread";
                    _syncThread.Start();
                    return;
                }

                // A single player uses the active video's offset, or stream 0's offset when no
                // video is active (-1).
                int videoId = _activeVideoId < 0 ? 0 : _activeVideoId;
                VideoPlayer player = VideoPlayers[0];
                player.SetRate(_playRate);
                // Example: a cursor at 3000 with an offset of 5000 gives -2000, which is clamped
                // to 0. The stop time is not clamped.
                double position = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.CursorValue) - document.SyncOffsets[videoId];
                if (position < 0)
                    position = 0;
                double start = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.LeftLimitValue) - document.SyncOffsets[videoId];
                if (start < 0)
                    start = 0;
                double stop = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.RightLimitValue) - document.SyncOffsets[videoId];
                player.StartTime = start;
                player.StopTime = stop;
                player.SetPositions(position, stop);
                player.DoAction(dsConst.MC_Run);
            }
            else if ((int) bMixingMode != 0 && !mTimeScaleBarEx1.AutoPlayEnabled)
            {
                PrepareMixPlayer();
                _stopSyncThread = false;
                VideoPlayers[0].DoAction(dsConst.MC_Run);
            }
        }

        // =============================================================
        private void PreparePlayer(int index, SyncCounter counter)
        {
            // Positions one player the same way as the single-player path in StartPlaying, using
            // its own offset. It does not run the player; SyncPlayersLoop does that.
            VideoPlayer player = VideoPlayers[index];
            player.SyncPlayersCounter = counter;
            player.SetRate(_playRate);
            double position = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.CursorValue) - document.SyncOffsets[index];
            if (position < 0)
                position = 0;
            double start = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.LeftLimitValue) - document.SyncOffsets[index];
            double stop = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.RightLimitValue) - document.SyncOffsets[index];
            if (start < 0)
                start = 0;
            player.StartTime = start;
            player.StopTime = stop;
            player.SetPositions(position, stop);
        }

        // =============================================================
        private void PrepareMixPlayer()
        {
            VideoPlayer player = VideoPlayers[0];
            // The counter is cleared because the mixing player is not restarted by
            // SyncPlayersLoop.
            player.SyncPlayersCounter = null;
            player.SetRate(_playRate);
            double cursor = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.CursorValue);
            double left = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.LeftLimitValue);
            double right = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.RightLimitValue);
            // The arrays are sized by NbVideo, one slot per stream, in offset order.
            double[] starts = new double[document.NbVideo];
            double[] stops = new double[document.NbVideo];
            double[] positions = new double[document.NbVideo];
            for (int i = 0; i < document.NbVideo; i++)
            {
                double start = left - document.SyncOffsets[i];
                if (start < 0)
                    start = 0;
                starts[i] = start;
                stops[i] = right - document.SyncOffsets[i];
                positions[i] = cursor - document.SyncOffsets[i];
                // A cursor before a stream's start falls back to that stream's clamped start.
                // Example: cursor 1000, left 500 and offset 2000 give a start of 0 and a position
                // of 0.
                if (positions[i] < 0)
                    positions[i] = start;
            }
            // Stream 0 supplies the scalar range. The player then gets the start and stop arrays
            // first and the positions second.
            player.StartTime = starts[0];
            player.StopTime = stops[0];
            player.SetPositions(starts, stops);
            player.StartTimes = starts;
            player.StopTimes = stops;
            player.SetPositions(positions);
        }

        // =============================================================
        private void SyncPlayersLoop()
        {
            // Nothing to synchronise unless StartPlaying created a counter.
            if (_syncCounter == null)
                return;

            while (!_stopSyncThread)
            {
                // Busy-waits, yielding with Sleep(0), until the counter reports CountDown or a
                // stop is requested.
                while (!_syncCounter.CountDown && !_stopSyncThread)
                    Thread.Sleep(0);

                if (!_stopSyncThread)
                {
                    // Count is reset to the number of players before they are all run again, so
                    // the next round waits for every player once more.
                    _syncCounter.Count = VideoPlayers.Count;
                    for (int i = 0; i < VideoPlayers.Count; i++)
                        VideoPlayers[i].DoAction(dsConst.MC_Run);
                }
            }
        }

        // =============================================================
        private void StopPlaying()
        {
            // Any exception during stopping is swallowed.
            try
            {
                // Nothing is done unless the form is both in playing mode and playing.
                if (!PlayingMode || !Playing)
                    return;

                // && binds tighter than ||, so this reads as (within the cap and self-playing) or
                // mixing mode.
                if (document.NbVideo <= Preferences.Play.MaxSimulAutoPlayVideo && Preferences.Play.VideosPlayThemselves || (int) bMixingMode != 0)
                {
                    // The flag is set before Join so that SyncPlayersLoop can see it and return.
                    // Otherwise Join would block the UI thread.
                    _stopSyncThread = true;
                    foreach (VideoPlayer vp in VideoPlayers)
                        vp.DoAction(dsConst.MC_Pause);
                    if (_syncThread != null && _syncThread.IsAlive)
                        _syncThread.Join();
                    _syncThread = null;
                }
            }
            catch
            {
            }
        }

        // =============================================================
        public IAsyncResult BeginPlaySequences(double[] begin, double[] end, float interSequenceTime, AsyncCallback endPlaySequencesCB)
        {
            // begin[i] and end[i] form the i-th sequence, so the two arrays must pair up.
            if (begin.Length != end.Length)
                throw new Exception("Begin and end arrays must have the same length");

            if (_fullAnimation)
                StopAnimation();

            _playSequencesDelegate = new PlaySequencesDelegate(PlaySequences);
            // PlaySequences runs on a thread-pool thread. The delegate itself is passed as the
            // state object, so the callback can reach it through AsyncState.
            _playSequencesResult = _playSequencesDelegate.BeginInvoke(begin, end, interSequenceTime, endPlaySequencesCB, _playSequencesDelegate);
            // The sequence label is shown here, and PlaySequences hides it again in its finally
            // block.
            SetStatusText("", Color.Empty);
            lblSequence.Visible = true;
            return _playSequencesResult;
        }

        // =============================================================
        public void EndPlaySequences()
        {
            // The flag is set even when no run exists, and PlaySequences resets it on its next
            // start.
            _stopSequences = true;
            if (_playSequencesResult == null)
                return;

            // The same lock guards PlaySequences' own stop step, so the _fullAnimation check and
            // StopAnimation are not run by both sides at once.
            lock (_sequenceLock)
            {
                if (_fullAnimation)
                    StopAnimation();
            }
            // Once the result is cleared, PausePlaySequences and SkipSequence have nothing left to
            // act on.
            _playSequencesResult = null;
        }

        // =============================================================
        public bool PausePlaySequences()
        {
            // Toggles pause while a run is in progress and resets it once the run has completed.
            // With no run at all, the current flag is returned unchanged.
            if (_playSequencesResult != null)
            {
                if (!_playSequencesResult.IsCompleted)
                    _pauseSequences = !_pauseSequences;
                else
                    _pauseSequences = false;
            }
            return _pauseSequences;
        }

        // =============================================================
        public void SkipSequence(int sens)
        {
            // A negative sens goes back one sequence and a positive one goes forward.
            // _stopSequences is set first to break the wait, and PlaySequences clears it when it
            // handles the skip.
            _stopSequences = true;
            if (_playSequencesResult == null)
                return;

            _skipSequence = sens;
            lock (_sequenceLock)
            {
                if (_fullAnimation)
                    StopAnimation();
            }
        }

        // =============================================================
        private void PlaySequences(double[] begin, double[] end, float interSequenceTime)
        {
            // The rate is saved because starting playback with the inter-sequence effect can lower
            // _playRate. The finally block restores it.
            double rate = _playRate;
            try
            {
                // resume makes the next pass continue the interrupted sequence instead of seeking
                // to its start again.
                bool resume = false;
                _stopSequences = _pauseSequences = false;
                for (int i = 0; i < begin.Length && !_stopSequences; i++)
                {
                    if (resume)
                    {
                        resume = false;
                    }
                    else
                    {
                        // The wait below lasts until _sequenceEnded turns true or a stop, pause or
                        // skip request arrives.
                        SetCurrentTime(begin[i], 100);
                        _sequenceEnd = end[i];
                        _sequenceEnded = false;
                        SetStatusText("Sequence " + (i + 1) + " : "
                            + Utilities.GetTimeString(begin[i], Preferences.Play.TimeFormat) + " - "
                            + Utilities.GetTimeString(end[i], Preferences.Play.TimeFormat), Color.Empty);
                    }

                    StartAnimation();
                    // Spins on this thread, pumping messages with Application.DoEvents between
                    // checks.
                    while (!_sequenceEnded && !_stopSequences && !_pauseSequences && _skipSequence == 0)
                        Application.DoEvents();

                    lock (_sequenceLock)
                    {
                        // Animation is stopped here only after a natural end or a pause. The stop
                        // and skip paths have already stopped it under the same lock.
                        if (_fullAnimation && (_sequenceEnded || _pauseSequences))
                            StopAnimation();
                    }

                    // A gap or transition is played only between sequences that ended normally,
                    // never after the last one.
                    if (!_stopSequences && !_pauseSequences && i < begin.Length - 1 && _skipSequence == 0)
                    {
                        if (_useInterSequenceEffect)
                            PlayInterSequenceEffect(interSequenceTime);
                        else if (interSequenceTime > 0)
                            Thread.Sleep((int) interSequenceTime);
                    }

                    if (_skipSequence != 0)
                    {
                        // i -= 2 plus the loop's i++ lands on the previous sequence; at i = 3 the
                        // next pass plays index 2. At i = 0 no step back is taken, so the
                        // increment moves on to index 1.
                        if (_skipSequence < 0 && i > 0)
                            i -= 2;
                        _stopSequences = false;
                        _skipSequence = 0;
                    }

                    if (_pauseSequences)
                    {
                        // Waits until the pause is released or the run is stopped.
                        while (_pauseSequences && !_stopSequences)
                            Application.DoEvents();
                        if (!_sequenceEnded)
                        {
                            // An unfinished sequence is retried: i-- undoes the coming increment,
                            // and resume skips the seek.
                            i--;
                            resume = true;
                        }
                        _pauseSequences = false;
                    }
                }
            }
            finally
            {
                // Marks the run as ended even on exceptions. The label is hidden through
                // BeginInvoke when this runs off the UI thread.
                _sequenceEnded = true;
                if (InvokeRequired)
                    BeginInvoke((MethodInvoker) delegate { lblSequence.Visible = false; });
                else
                    lblSequence.Visible = false;
                _playRate = rate;
            }
        }

        // =============================================================
		private void InitPilotVideo(object sender, EventArgs e)
		{
		    // Pilot options need initialized players, mixing mode and a chosen pilot
		    // (_pilotVideoId >= 0).
		    if (_videoPlayerInitialized && (int) bMixingMode != 0 && _pilotVideoId >= 0)
		    {
		        miCopyVideoTime.Enabled = true;
		        miPilotVideo.Enabled = true;
                miAutoStartPilotVideo.Enabled = true;

		        // Each pilot slot entry is enabled only when that many videos exist.
		        miPilotVideo1.Enabled = document.NbVideo >= 1;
		        miPilotVideo2.Enabled = document.NbVideo >= 2;
                miPilotVideo3.Enabled = document.NbVideo >= 3;
                miPilotVideo4.Enabled = document.NbVideo >= 4;
		    }
            else
		    {
		        miPilotVideo.Enabled = miAutoStartPilotVideo.Enabled = miCopyVideoTime.Enabled = false;
		    }
		}

        // =============================================================
		private void miActivateOnTop_Click(object sender, EventArgs e)
		{
		    var graph = VideoPlayers[0];
		    int order;
		    // Reads the pilot stream's current z-order from the graph.
		    graph.GetZOrder(_pilotVideoId, out order);

		    if (Preferences.Play.PlayRendererType == RendererTypes.DualRenderer)
		    {
		        int nbVideos;
		        graph.GetNumberOfStreams(out nbVideos);
		        // The dual-renderer path works from the cached _zOrder values. It swaps the pilot
		        // with the stream whose order is one lower. Example: a pilot at 3 with stream 1 at
		        // 2 ends up at 2, and stream 1 moves to 3. Stream 0 is never the pilot here.
		        if (nbVideos >= 2 && _pilotVideoId > 0 && _zOrder[_pilotVideoId] > 1)
		        {
		            var minOrder = _zOrder[_pilotVideoId] - 1;
		            var minOrderVp = 0;
		            // The search starts at stream 1. If no stream matches, minOrderVp stays 0.
		            for (int i = 1; i < nbVideos; i++)
		            {
		                if (_zOrder[i] != minOrder) continue;
		                minOrderVp = i;
		                break;
		            }
		            graph.SetZOrder(_pilotVideoId, minOrder);
		            graph.SetZOrder(minOrderVp, minOrder + 1);
		            _zOrder[_pilotVideoId] = minOrder;
		            _zOrder[minOrderVp] = minOrder + 1;
		        }
		    }
		    else
		    {
		        // Other renderers raise the order by one, up to a maximum of 3.
		        if (order < 3)
		        {
		            graph.SetZOrder(_pilotVideoId, order + 1);
		            _zOrder[_pilotVideoId] = order + 1;
		        }
		    }

		    // A repaint is needed only when stopped, because running playback is not given an
		    // explicit repaint.
		    if (!_fullAnimation)
                VideoPlayers[0].RepaintVideo();
		}

        // =============================================================
		private void miActivateOnBack_Click(object sender, EventArgs e)
		{
		    var graph = VideoPlayers[0];
		    int order;
		    graph.GetZOrder(_pilotVideoId, out order);

		    if (Preferences.Play.PlayRendererType == RendererTypes.DualRenderer)
		    {
		        int nbVideos;
		        graph.GetNumberOfStreams(out nbVideos);
		        // Mirror of miActivateOnTop_Click: the pilot swaps with the stream whose order is
		        // one higher. Example: a pilot at 1 with stream 2 at 2 ends up at 2, and stream 2
		        // moves to 1.
		        if (nbVideos >= 2 && _pilotVideoId > 0 && _zOrder[_pilotVideoId] >= 1)
		        {
		            var minOrder = _zOrder[_pilotVideoId] + 1;
		            var minOrderVp = 0;
		            for (int i = 1; i < nbVideos; i++)
		            {
		                if (_zOrder[i] != minOrder) continue;
		                minOrderVp = i;
		                break;
		            }
		            graph.SetZOrder(_pilotVideoId, minOrder);
		            graph.SetZOrder(minOrderVp, minOrder - 1);
		            _zOrder[_pilotVideoId] = minOrder;
		            _zOrder[minOrderVp] = minOrder - 1;
		        }
		    }
		    else
		    {
		        // Other renderers lower the order by one, down to a minimum of 0.
		        if (order > 0)
		        {
		            graph.SetZOrder(_pilotVideoId, order - 1);
		            _zOrder[_pilotVideoId] = order - 1;
		        }
		    }

		    if (!_fullAnimation)
                VideoPlayers[0].RepaintVideo();
		}

        // =============================================================
		void miPilotVideoID_PopupMenu_Opening(object sender, EventArgs e)
		{
		    miPilotVideo1.Checked = false;
            miPilotVideo2.Checked = false;
            miPilotVideo3.Checked = false;
            miPilotVideo4.Checked = false;

		    // _pilotVideoIndex holds a 1-based video number per pilot slot. Any value outside 1 to
		    // 4 leaves every entry unchecked.
		    switch (_pilotVideoIndex[_pilotVideoId])
            {
                case 1:
                    miPilotVideo1.Checked = true;
                    break;
                case 2:
                    miPilotVideo2.Checked = true;
                    break;
                case 3:
                    miPilotVideo3.Checked = true;
                    break;
                case 4:
                    miPilotVideo4.Checked = true;
                    break;
            }

		}

        // =============================================================
        void miPilotVideo1_Click(object sender, EventArgs e)
        {
            ChangePilotVideo(1, _pilotVideoId);
        }

        // =============================================================
        void miPilotVideo2_Click(object sender, EventArgs e)
        {
            ChangePilotVideo(2, _pilotVideoId);
        }

        // =============================================================
        void miPilotVideo3_Click(object sender, EventArgs e)
        {
            ChangePilotVideo(3, _pilotVideoId);
        }

        // =============================================================
        void miPilotVideo4_Click(object sender, EventArgs e)
        {
            ChangePilotVideo(4, _pilotVideoId);
        }

        // =============================================================
		private void ChangePilotVideo(int videoId, int pilotId)
		{
		    // Swaps videos between slots. Example: with [1,2,3,4], pilot slot 0 and a choice of 3,
		    // slot 2 is found and the result is [3,2,1,4].
		    if (_pilotVideoIndex[pilotId] != videoId)
		    {
                // The pilot ID is reset before the swap and set again after it, so the graph sees
                // the mapping change as one step.
                ResetPilotVideoID();
		        int oldPilotVideoIndex = 0;
		        while (_pilotVideoIndex[oldPilotVideoIndex] != videoId && oldPilotVideoIndex < 4)
		            oldPilotVideoIndex++;
		        int tmp = _pilotVideoIndex[oldPilotVideoIndex];
		        _pilotVideoIndex[oldPilotVideoIndex] = _pilotVideoIndex[pilotId];
		        _pilotVideoIndex[pilotId] = tmp;
                SetPilotVideoID();
		        VideoPlayer vp = VideoPlayers[0];
		        // During playback the graph is simply run again. When stopped, the cursor returns
		        // to 0, and RunAndPause is sent instead of a plain run.
		        if (_fullAnimation)
		        {
		            vp.DoAction(dsConst.MC_Run);
		        }
		        else
		        {
		            mTimeScaleBarEx1.CursorValue = 0;
		            vp.DoAction(dsConst.MC_RunAndPause);
		        }
            }
		}

		#region Mute Management
        public bool Mute
        {
            get { return _audioMute; }
        }

        #region Actions
        /// <Item>06</Item>
        void miSwitchAudio_Click(object sender, EventArgs e)
        {
            SwitchAudio();
        }

        private void SwitchAudio()
        {
            // The toggle is applied to both mute icons and to every player.
            _audioMute = !_audioMute;
            DisplayMute();
        }

        private void DisplayMute()
        {
            pbQuickMute.Image = _audioMute ? MixTools.Icones.MuteIcon : MixTools.Icones.SoundOn;
            quickMute.Image = _audioMute ? MixTools.Icones.Icone16MuteIcon : MixTools.Icones.Icone16SoundOn;
            foreach (VideoPlayer vp in VideoPlayers)
            {
                vp.Mute = _audioMute;
            }
        }

        private bool HasAudio()
        {
            bool hasAudio = false;
            // Audio is counted only when players play themselves. Otherwise both mute controls are
            // disabled.
            if (Preferences.Play.VideosPlayThemselves)
            {
                foreach (VideoPlayer vp in VideoPlayers)
                {
                    hasAudio |= vp.AudioPresent;
                }
            }
            quickMute.Enabled = pbQuickMute.Enabled = hasAudio;

            return hasAudio;
        }
        #endregion
        #endregion
        // =============================================================
        /// <Item>08</Item>
		private void miSyncVideoClap_Click(object sender, EventArgs e)
		{
		    // The dialog works on the live players and the document offsets. Its changes come back
		    // through VideoClapChanged while it is open.
		    ClapForm syncVideoClapForm = new ClapForm(this, VideoPlayers, document.SyncOffsets,
                _serviceResPath);
			syncVideoClapForm.OnVideoClapChanged += VideoClapChanged;
		    syncVideoClapForm.Init(_mCurrentTime);
		    Rectangle deskTopRect = Screen.FromControl(this).WorkingArea;
		    Point finalLocation = new Point(deskTopRect.Right - syncVideoClapForm.Width, deskTopRect.Bottom - syncVideoClapForm.Height);
            Point curLocation = new Point(Location.X + Width - syncVideoClapForm.Width, Location.Y + Height - syncVideoClapForm.Height);
		    // The dialog is aligned to this form's bottom-right corner, but the smaller X and Y
		    // keep it inside the working area. Example: with an area right edge of 1920 and a
		    // dialog width of 400, finalX is 1520. A form edge at 2000 gives curX 1600, so 1520 is
		    // used.
		    Point destination = new Point((finalLocation.X < curLocation.X) ? finalLocation.X : curLocation.X, (finalLocation.Y<curLocation.Y)?finalLocation.Y:curLocation.Y);
		    syncVideoClapForm.Location = destination;
            // Only OK applies the new offsets. The total duration and both timeline limits are
            // then recomputed from them, and the document is marked as changed.
            if (syncVideoClapForm.ShowDialog() == DialogResult.OK)
			{
				document.SetSyncOffsets(syncVideoClapForm.SyncOffsets);
			    double duration = document.ComputeDuration(_videosDuration);
                SetMiniTimeScaleLimit(duration);
                SetTimeScaleLimit(duration);
				document.SetChanged(true);
			}
		    // The form jumps to the dialog's sync time whatever result the dialog returned, and
		    // the dialog is then disposed.
		    GoToTime(syncVideoClapForm.SyncTime);
			syncVideoClapForm.Dispose();
		}

        void VideoClapChanged(object sender, ClapEventArg e)
        {
            double time = e.Time;
            int nuVideo = e.NuVideo;
            // e.Time is already a stream position, so no offset is subtracted. Both bounds are
            // inclusive.
            if (time < 0 || time > _videosDuration[nuVideo])
                ((VideoPanel)_videoPanels[nuVideo]).DrawNoImage();
            else
            {
                VideoPlayers[nuVideo].SetPosition(time);
            }
        }

        // =============================================================
        private void timeScaleBarEx1_ValueChanged(object sender, CursorEventArgs e)
        {
            // Left-limit handler. While a selection is being made, the preview follows the left
            // limit, and Selecting also records it in _selectionLimit. Any other state returns the
            // preview to the cursor and stores the left limit sample through SetDBImag.
            switch (e.State)
            {
                case CursorEventArgs.CursorState.BeginSelection:
                    if (!_fullAnimation)
                    {
                        UpdateCurrentTime(_timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.LeftLimitValue));
                    }
                    break;
                case CursorEventArgs.CursorState.Selecting:
                    if (!_fullAnimation)
                    {
                        UpdateCurrentTime(_selectionLimit = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.LeftLimitValue));
                    }
                    break;
                default:
                    {
                        if (!_fullAnimation)
                        {
                            UpdateCurrentTime(_timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.CursorValue));
                        }
                        document.SetDBImag((int) mTimeScaleBarEx1.LeftLimitValue);
                    }
                    break;
            }
        }

        // =============================================================
        private void timeScaleBarEx1_RightValueChanged(object sender, CursorEventArgs e)
        {
            // Mirror of the left-limit handler for the right limit: it uses _selectionRLimit and
            // stores the sample through SetFNImag.
            switch (e.State)
            {
                case CursorEventArgs.CursorState.BeginSelection:
                    if (!_fullAnimation)
                    {
                        UpdateCurrentTime(_timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.RightLimitValue));
                    }
                    break;
                case CursorEventArgs.CursorState.Selecting:
                    if (!_fullAnimation)
                    {
                        UpdateCurrentTime(_selectionRLimit = _timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.RightLimitValue));
                    }
                    break;
                default:
                    {
                        if (!_fullAnimation)
                        {
                            UpdateCurrentTime(_timeScale.SampleToTimeInMillisec(mTimeScaleBarEx1.CursorValue));
                        }
                        document.SetFNImag((int)mTimeScaleBarEx1.RightLimitValue);
                    }
                    break;
            }
        }

		#region IVideoForm Members

        // =============================================================
		private void UpdateCurrentTime(double time)
		{
			// Seeks every player like SetTime does, but without panel locks. It assumes
			// _videoPanels has at least as many entries as VideoPlayers.
			if (VideoPlayers != null && VideoPlayers.Count > 0)
			{
			    for (int i = 0; i < VideoPlayers.Count; i++)
			    {
			        VideoPanel vp = _videoPanels[i] as VideoPanel;
			        if (vp != null)
			        {
                        double position = time - document.SyncOffsets[i];
                        if (position < 0 || position > _videosDuration[i])
                            vp.DrawNoImage();
                        else
			            {
			                vp.DrawMeasures((float) time);
			                if (vp.VideoPlayer != null)
			                {
			                    vp.VideoPlayer.SetPosition(position);
			                }
			            }
			        }
			    }
			}
		    // The time is stored and pushed to the cursor form, if one exists, even when no
		    // players are present.
		    _mCurrentTime = time;
		    if (wsCurSorForm != null)
		        wsCurSorForm.SetPosition(_mCurrentTime);

			DisplayCurrentTime(_mCurrentTime);
		}

        // =============================================================
		private DSGraph GetGraph(int id)
		{
			DSGraph vPlayer = null;
			// Before the players are initialized, the capture graphs are the source. An id beyond
			// the list gives null.
			if(_videoPlayerInitialized)
			{
				if(VideoPlayers.Count > id)
					vPlayer = VideoPlayers[id];
			}
			else
			{
				if(captureGraphs.Count > id)
					vPlayer = captureGraphs[id] as DSGraph;
			}
			return vPlayer;
		}

		#endregion


	}
}
