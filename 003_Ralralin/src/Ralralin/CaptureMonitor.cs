/*
 * Runs one camera acquisition as a blocking loop and reports its progress and end through
 * callbacks and the ProgressChanged event. Monitor can first wait a start delay, then asks the
 * start callback for permission, stamps the start time and takes one of two paths chosen by the
 * capture preference: a fixed-length timed capture, or a wait until GenICamEnded is called. Both
 * paths poll fields that other members set from outside the loop: ForceToStop, the timer handlers
 * and the GenICam notifications. EvaluateProgress throttles progress reports to at most one per
 * second.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Ralralin.Pref;

namespace Ralralin
{
    /// <summary>
    /// Enables to utilize a progress bar when capturing the camera
    /// </summary>
    public class CaptureMonitor
    {
        /// <summary>
        /// Used only to show the wait cursor during the start delay.
        /// </summary>
        private Form callerForm;
        /// <summary>
        /// Capture length in milliseconds, truncated from the constructor's double (1500.9 becomes
        /// 1500); it is also the WinForms timer interval, which rejects values below 1.
        /// </summary>
        private int maximumTime;
        private double delayBeforeCapturing;
        /// <summary>
        /// Changed only by the ForceToStop setter and checked by every wait loop, including the
        /// start delay.
        /// </summary>
        private bool forceStop = false;
        /// <summary>
        /// Set by GenICamEnded; it ends the CaptureDStyle loop and the extra wait after a forced
        /// stop.
        /// </summary>
        private bool directShowCaptureComplete = false;
        private bool waitDelayExecuted = false;
        /// <summary>
        /// Set by GenICamCaptureEnded or at a forced stop, and used for the elapsed time in the
        /// Completed progress report.
        /// </summary>
        private DateTime captureEndTime;
        private bool timerElapsed = false;
        private DateTime startingTime;
        private DateTime progressTime;
        /// <summary>
        /// Turned on by GenICamCaptureEnded so that later progress reports use
        /// RecordingWasMinimumDurationMet instead of Recording.
        /// </summary>
        private bool captureProceed = false;
        private Int64 capturedDuration = 0;
        private bool enableDelay;
        private StartAcqCallback startAcquisitionCallBack;
        private EndAcqCallBack endAcquisitionCallBack;

        /// <summary>
        /// Progress bar
        /// </summary>
        public event ProgressChangedDlg ProgressChanged;

        #region Construction
        /// <param name="caller">Caller form</param>
        /// <param name="maxDuration">Maximum duration in milliseconds</param>
        /// <param name="aStartAcqCallback">Callback that is fired before the captures starts. May be set to null</param>
        /// <param name="anEndAcqCallback">Callback that is fired at the end of the capture. May be set to null</param>
        /// <param name="delay">Delay in seconds</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CaptureMonitor(Form caller, StartAcqCallback aStartAcqCallback, EndAcqCallBack anEndAcqCallback, double maxDuration, bool enableDelay, double delay)
        {
            callerForm = caller;
            startAcquisitionCallBack = aStartAcqCallback;
            endAcquisitionCallBack = anEndAcqCallback;
            maximumTime = (int)maxDuration;
            this.enableDelay = enableDelay;
            delayBeforeCapturing = delay;
        }
        #endregion

        public bool ForceToStop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                forceStop = value;
            }
        }

        public DateTime StartTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return startingTime;
            }
        }

        public EndAcqCallBack EndAcqDlg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return endAcquisitionCallBack;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                endAcquisitionCallBack = value;
            }
        }

        /// <summary>
        /// The end callback receives -1 when stopped before capture starts, -2 when the start
        /// callback reports failure, and otherwise a duration in milliseconds, preceded by a 0 call
        /// after a forced stop on the CaptureDStyle path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Monitor()
        {

            if (enableDelay)
                WaitDelay();
            if (!forceStop)
            {
                if (startAcquisitionCallBack != null)
                {
                    CallBackStatus status = new CallBackStatus();

                    startAcquisitionCallBack(status);

                    if (!status.Succeeded)
                    {
                        if (endAcquisitionCallBack != null)
                            endAcquisitionCallBack(-2);

                        return;
                    }
                }

                // Stamped after the delay and the start callback, so neither counts toward the
                // capture duration or the progress times.
                startingTime = DateTime.Now;
                if (Preferences.Capture.DirectShowUsedToCapture)
                {
                    CaptureWithTimer();
                }
                else
                {
                    CaptureDStyle();
                }
            }
            else
            {
                if (endAcquisitionCallBack != null)
                    endAcquisitionCallBack(-1);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CaptureWithTimer()
        {
            Int64 startingTick = startingTime.Ticks;
            timerElapsed = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // The first tick sets timerElapsed, and the loop below then disposes the timer, so it
            // acts as a one-shot.
            timer.Interval = maximumTime;
            timer.Tick += timer_Tick;
            timer.Enabled = true;
            timer.Start();
            // Starting the throttle mark at the start time makes the first progress report arrive
            // about one second in.
            progressTime = startingTime;

            // the clock as well: Mono ticks no WinForms timer made on this thread
            while (!timerElapsed && !forceStop && (DateTime.Now - startingTime).TotalMilliseconds < maximumTime)
            {
                System.Threading.Thread.Sleep(1);   // not DoEvents: off the UI thread, Mono's would read the X display
                EvaluateProgress(RecordingStages.NotStarted);
            }
            timer.Dispose();
            timer = null;

            DateTime endRecording = DateTime.Now;
            if (ProgressChanged != null)
                ProgressChanged(this, new ProgressChangedEventArg(endRecording - startingTime));

            // Ticks are 100 ns, so dividing by TicksPerMillisecond gives milliseconds: 50,000,000
            // elapsed ticks give 5000. It is read after the final progress event, so it can be
            // slightly larger than the time reported there.
            Int64 duration = (DateTime.Now.Ticks - startingTick) / TimeSpan.TicksPerMillisecond;

            if (endAcquisitionCallBack != null)
                endAcquisitionCallBack(duration);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CaptureDStyle()
        {
            directShowCaptureComplete = false;
            progressTime = startingTime;

            while (!directShowCaptureComplete && !forceStop)
            {
                System.Threading.Thread.Sleep(1);   // not DoEvents: off the UI thread, Mono's would read the X display
                EvaluateProgress(captureProceed ? RecordingStages.RecordingWasMinimumDurationMet : RecordingStages.Recording);
            }

            if (forceStop)
                captureEndTime = DateTime.Now;

            if (endAcquisitionCallBack != null)
            {
                // After a forced stop the callback first gets 0, then the loop waits until
                // GenICamEnded is called before passing capturedDuration, which stays 0 unless
                // GenICamCaptureEnded ran.
                if (forceStop)
                {
                    endAcquisitionCallBack(0);
                    while (!directShowCaptureComplete)
                        System.Threading.Thread.Sleep(1);   // not DoEvents: off the UI thread, Mono's would read the X display
                }
                endAcquisitionCallBack(capturedDuration);
            }

            if (ProgressChanged != null)
                ProgressChanged(this, new ProgressChangedEventArg(captureEndTime - startingTime, RecordingStages.Completed));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EvaluateProgress(RecordingStages recordStage)
        {
            DateTime currentTime = DateTime.Now;
            // With progressTime at 0 ms, a call at 999 ms does nothing, while a call at 1004 ms
            // reports the time since start and moves the mark to 1004 ms.
            if ((currentTime - progressTime).TotalMilliseconds >= 1000)
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArg(currentTime - startingTime, recordStage));
                progressTime = currentTime;
            }
        }

        /// <summary>
        /// Stores the duration for the last end callback call and the end time for the Completed
        /// report; it does not end the CaptureDStyle loop, which only GenICamEnded does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GenICamCaptureEnded(Int64 duration)
        {
            captureEndTime = DateTime.Now;
            capturedDuration = duration;
            captureProceed = true;
        }

        /// <summary>
        /// Ignores its duration argument; it only releases the CaptureDStyle loops.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GenICamEnded(Int64 duration)
        {
            directShowCaptureComplete = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WaitDelay()
        {
            // Seconds become milliseconds with truncation: 2.5 gives 2500, while 0.01 gives 10 and
            // skips the wait because of the check below.
            Int32 totalMs = (Int32)(delayBeforeCapturing * 1000);

            if (totalMs > 10)
            {
                callerForm.Cursor = Cursors.WaitCursor;
                waitDelayExecuted = false;
                // A period of Infinite makes the timer fire once after totalMs; DelayElapsed then
                // runs on a thread-pool thread and sets waitDelayExecuted.
                System.Threading.Timer t = new System.Threading.Timer(new System.Threading.TimerCallback(DelayElapsed), null, totalMs, System.Threading.Timeout.Infinite);

                while (!waitDelayExecuted && !forceStop)
                {
                    // Because the loop polls every 100 ms, it can notice a stop or the timer
                    // firing up to about 100 ms late.
                    System.Threading.Thread.Sleep(100);
                }
                t.Dispose();
                callerForm.Cursor = Cursors.Default;

                // The sound plays only when the delay ran to its end, not after a stop.
                if (!forceStop)
                    Utilities.PlaySound(kSound.AttentionPlease);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        private void DelayElapsed(object a)
        {
            waitDelayExecuted = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void timer_Tick(object sender, EventArgs e)
        {
            // Handler for the WinForms timer created in CaptureWithTimer; it only sets the flag
            // that loop polls.
            timerElapsed = true;
        }

    }
}
