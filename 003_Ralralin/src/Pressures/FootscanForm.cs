/*
 * Shows the document's pressure-insole (footscan) data in a panel and keeps a trackbar cursor in
 * step with the document's current time. Cursor moves and limit drags go out through
 * mainForm.SetCurrentTime, and document change notifications come back through OnDocChanged to
 * SetPosition, which mutes the cursor handler so the same time is not sent back. Play and pause
 * are shared with other windows through the CameraMixForm animation broadcast, and the form
 * ignores events it sent itself. RegisterDoc must run before the other members, since most of them
 * read thisDoc.footscan; DoOnClosing detaches the handlers attached here. Toolbar actions clap the
 * steps to the current time, turn step contacts into time events, switch a roll-off view, delete
 * the footscan, and PrintContents lays out the foot image beside the current video frames.
 */
#region Using directives

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System;
using SAGAControlsLib1;

using Ralralin.Time_Events;
using Ralralin.Pref;
using System.IO.MemoryMappedFiles;
#endregion

namespace Ralralin.Document_Forms.Pressures {
    /// <summary>
    /// This is the form displaying the footscan (pressure insoles) data
    /// synchronized with the videos of the document
    /// </summary>
    public class FootscanForm : DocDependantTBForm {
        #region Fields
        /// <summary>
        /// The clap mode picked in the split button's drop-down; it starts as both steps and
        /// decides which footscan clap method the button runs.
        /// </summary>
        private ToolStripMenuItem selectedClapMenuItem;
        /// <summary>
        /// Multiplier on the foot size when RegisterDoc enlarges the form a second time, e.g. a
        /// 200×300 foot area grows the form as if the panel were 400×600.
        /// </summary>
        private float zoomFactor = 2f;
        FootscanHandler footscanHandler;
        docChangeDlg docChangeHandler;
        /// <summary>
        /// Converts between milliseconds and trackbar samples; UpdateTrackbar sets its Period from
        /// the footscan frame rate, so conversions made before that call use its default period.
        /// </summary>
        TimeAndSample timeAndSample = new TimeAndSample();
        AnimationEventsHandler animationEventsHandler;
        /// <summary>
        /// Panel size saved on entering roll-off view and restored on leaving it.
        /// </summary>
        System.Drawing.Size normalPanelSize;
        /// <summary>
        /// Mirrors footscan.RollOff; flipped by the roll-off button and applied by UpdateRollOff.
        /// </summary>
        bool rollOffMode;

        private EventHandler<Ralralin.Pref.PreferencesChangedEventArgs> preferencesChangedHandler;
        /// <summary>
        /// True until the first UpdateTrackbar, which seeds the limits from the footscan range;
        /// later calls restore the remembered limit times instead.
        /// </summary>
        private bool firstTrackbarUpdate = true;
        /// <summary>
        /// Tracks whether animation runs; while true, limit drags do not move the time and the
        /// arrow keys change meaning in ProcessCmdKey.
        /// </summary>
        private bool isPlaying;
        // RememberForBeginAndStop
        private double leftLimitTime;

        // RememberForBeginAndStop
        private double rightLimitTime;
        /// <summary>
        /// Cleared by SetPosition while it moves the cursor itself, so OnNewCursorValue does not
        /// push the same time back to the main form.
        /// </summary>
        private bool notifyCursorChanges = true;
        /// <summary>
        /// Set only while SetTimeFromDelimitor calls SetCurrentTime, so a SetPosition reached
        /// during that call leaves the trackbar cursor where it is.
        /// </summary>
        private bool settingTimeFromDelimitor;
        /// <summary>
        /// Cursor sample captured when a limit drag starts; on any later state other than Moving it
        /// becomes the current time again.
        /// </summary>
        private long cursorValueBeforeDelimitorMove;
        #endregion
        #region WinformDesignerClean
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel footPanel;
		private System.Windows.Forms.ToolStrip footscanToolStrip;
		private System.Windows.Forms.ToolStripSplitButton clapSplitButton;
		private System.Windows.Forms.ToolStripButton drawCoPButton;
		private System.Windows.Forms.ToolStripButton deleteFootscanButton;
		private System.Windows.Forms.ToolStripButton createTimeEventsButton;
		private System.Windows.Forms.ToolStripMenuItem clapBothStepsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clapLeftStepMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clapRightStepMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel stepsCaptionLabel;
		private System.Windows.Forms.ToolStripStatusLabel stepsCountLabel;
		private System.Windows.Forms.ToolStripStatusLabel framesCaptionLabel;
		private System.Windows.Forms.ToolStripStatusLabel framesCountLabel;
		private System.Windows.Forms.ToolStripProgressBar progressBar;
		private SAGAControlsLib1.VideoTrackBar2 videoTrackBar;
		private System.Windows.Forms.ToolStripStatusLabel stateLabel;
		private System.Windows.Forms.ToolStripButton rollOffButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton reverseRollOffButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        #endregion WinformDesignerClean
        #region Constructors and Destructors

        /// <summary>
        /// Subscribes to preference changes, trackbar events and the main form's animation monitor,
        /// and moves the footscan toolstrip out of the panel into the container's top panel.
        /// </summary>
        public FootscanForm() {
            InitializeComponent();
            preferencesChangedHandler = new EventHandler<Ralralin.Pref.PreferencesChangedEventArgs>(OnPreferencesChanged);
            Preferences.PreferencesChanged += preferencesChangedHandler;

            // x = 140 places the footscan toolstrip to the right of toolStrip1, which is put at x
            // = 0.
            footscanToolStrip.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());
            footscanToolStrip.Location = new Point(140, 0);
            toolStripContainer1.TopToolStripPanel.Controls.Add(footscanToolStrip);
            toolStrip1.Location = new Point(0, 0);
            saveToolStripButton.Enabled = false;
            // The check mark and selectedClapMenuItem must agree; SelectClapMenuItem keeps them so
            // afterwards.
            selectedClapMenuItem = clapBothStepsMenuItem;
            clapBothStepsMenuItem.Checked = true;
            videoTrackBar.NewCursorValue += OnNewCursorValue;
            videoTrackBar.NewLeftDelimitorValue += OnNewLeftDelimitorValue;
            videoTrackBar.NewRightDelimitorValue += OnNewRightDelimitorValue;
            videoTrackBar.ReactOnAction += OnTrackBarAction;
            // Kept in a field so DoOnClosing can remove the same delegate instance.
            animationEventsHandler = new AnimationEventsHandler(OnAnimationEvent);
            ((CameraMixForm)mainForm).AnimationMonitor += animationEventsHandler;
            // Lets the form see key events before the focused child control does.
            KeyPreview = true;
            this.Focus();
        }
        /// <summary>
        /// Only a change to the pressures preferences repaints, through Refresh, which reapplies
        /// the CoP line colour and background.
        /// </summary>
        private void OnPreferencesChanged(object sender, PreferencesChangedEventArgs e) {
            if (e.PressuresPrefChanged) {
                Refresh();
            }
        }
        /// <summary>
        /// Sizes the panel for two feet side by side: MaxFootSize 100×250 gives a 200×250 panel,
        /// and the form grows by the same difference so its other controls keep their size. Then it
        /// hands the panel to the footscan and positions it at the current time.
        /// </summary>
        public override void RegisterDoc(Ralralin.CDocument aDoc) {
            base.RegisterDoc(aDoc);
            System.Drawing.Size footSize = thisDoc.footscan.MaxFootSize;
            footSize = new System.Drawing.Size(footSize.Width * 2, footSize.Height);
            Size = new System.Drawing.Size(Size.Width + footSize.Width - footPanel.Size.Width, Size.Height + footSize.Height - footPanel.Size.Height);
            footPanel.Size = footSize;
            // Transparent means keep the panel's present background, the designer's
            // SystemColors.Control.
            if (!Preferences.Pressures.backColor.Equals(Color.Transparent)) {
                footPanel.BackColor = Preferences.Pressures.backColor;
            }
            thisDoc.footscan.FootPanel = footPanel;
            thisDoc.footscan.CoPLineColor = Preferences.Pressures.CoPLineColor;
            thisDoc.footscan.SetPosition(thisDoc.GetItsDocForm().CurrentTime);
            // Left and right clap modes exist only for the half-meter plate; on that plate the
            // roll-off view is disabled instead.
            if (thisDoc.footscan.FootscanPlateLength != PlateLength.halfMeter) {
                clapLeftStepMenuItem.Enabled = false;
                clapRightStepMenuItem.Enabled = false;
            } else {
                rollOffButton.Enabled = false;
            }
            // Reverse roll-off stays off until UpdateRollOff enters roll-off view.
            reverseRollOffButton.Enabled = false;
            UpdateStatus();
            UpdateTrackbar();
            // Handlers are attached after the first status update, so later footscan state events
            // keep the status strip current.
            footscanHandler = new FootscanHandler(OnFootscanEvent);
            thisDoc.footscan.FootscanHdl += footscanHandler;
            docChangeHandler = new docChangeDlg(OnDocChanged);
            thisDoc.docChangeDlg += docChangeHandler;
            // The form grows by the zoomed foot size minus the panel's present size;
            // footPanel.Size itself is not changed here.
            Size = new System.Drawing.Size(Size.Width + (int)(footSize.Width * zoomFactor) - footPanel.Size.Width, Size.Height + (int)(footSize.Height * zoomFactor) - footPanel.Size.Height);
            // Starts in normal view on both the form and the footscan.
            rollOffMode = thisDoc.footscan.RollOff = false;
        }
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Matches the trackbar's play state to an animation that may already be running when
            // the form loads.
            isPlaying = thisDoc.IsAnimationRunning();
            videoTrackBar.Play(isPlaying, false);
        }
        /// <summary>
        /// Rebinds to another document without resizing the form. The doc-change handler is removed
        /// from the old document before base.RegisterDoc replaces thisDoc, then attached to the new
        /// one.
        /// </summary>
        public void ChangeRegisteredDoc(Ralralin.CDocument aDoc) {
            thisDoc.docChangeDlg -= docChangeHandler;
            base.RegisterDoc(aDoc);
            thisDoc.footscan.FootPanel = footPanel;
            System.Drawing.Size footSize = thisDoc.footscan.MaxFootSize;
            thisDoc.footscan.NativeSizePanel = new System.Drawing.Size(footSize.Width * 2, footSize.Height);
            thisDoc.footscan.CoPLineColor = Preferences.Pressures.CoPLineColor;
            thisDoc.footscan.SetPosition(thisDoc.GetItsDocForm().CurrentTime);
            // Both one-foot clap modes are enabled only for the half-meter plate and disabled
            // otherwise.
            clapLeftStepMenuItem.Enabled = clapRightStepMenuItem.Enabled = thisDoc.footscan.FootscanPlateLength == PlateLength.halfMeter;
            UpdateStatus();
            // firstTrackbarUpdate is already false here, so the new document's limits come from
            // the remembered limit times.
            UpdateTrackbar();
            thisDoc.footscan.FootscanHdl += footscanHandler;
            thisDoc.docChangeDlg += docChangeHandler;
        }
        /// <summary>
        /// Detaches the handlers attached in the constructor and RegisterDoc and clears the owner's
        /// reference to this form.
        /// </summary>
        public override void DoOnClosing() {
            base.DoOnClosing();
            Preferences.PreferencesChanged -= preferencesChangedHandler;
            ((CameraMixForm)mainForm).AnimationMonitor -= animationEventsHandler;
            thisDoc.footscan.FootscanHdl -= footscanHandler;
            thisDoc.docChangeDlg -= docChangeHandler;
            ICameraMixForm ownerForm = Owner as ICameraMixForm;
            if (ownerForm != null) {
                // We remove the reference to this form in the parent (camera) form
                ownerForm.SetFootscanForm(null);
            }
        }

        /// <summary>
        /// Unlike RegisterDoc, a Transparent preference here sets SystemColors.Control explicitly.
        /// </summary>
        public override void Refresh() {
            thisDoc.footscan.CoPLineColor = Preferences.Pressures.CoPLineColor;
            if (Preferences.Pressures.backColor.Equals(Color.Transparent)) {
                footPanel.BackColor = SystemColors.Control;
            } else {
                footPanel.BackColor = Preferences.Pressures.backColor;
            }
            base.Refresh();
        }

        /// <summary>
        /// The progress bar counts frames: Maximum is FramesCount, and ShowFootscanState adds
        /// FrameStep for each newImageCalculated event, starting from the 0 set here.
        /// </summary>
        private void UpdateStatus() {
            stepsCountLabel.Text = thisDoc.footscan.StepsCount.ToString();
            framesCountLabel.Text = thisDoc.footscan.FramesCount.ToString();
            progressBar.Maximum = thisDoc.footscan.FramesCount;
            progressBar.Step = thisDoc.footscan.FrameStep;
            progressBar.Value = 0;
            ShowFootscanState(thisDoc.footscan.FootscanState);
        }

        /// <summary>
        /// A sample is a footscan frame index. With FrameRate 100 the Period is 10 ms; StartTime 0
        /// and EndTime 5000 give samples 0 and 500, and the cursor range is 0..499 because
        /// endSample is exclusive.
        /// </summary>
        private void UpdateTrackbar() {
            timeAndSample.Period = 1000d / thisDoc.footscan.FrameRate;
            long startSample = timeAndSample.TimeInMillisecToSample(thisDoc.footscan.StartTime);
            long endSample = timeAndSample.TimeInMillisecToSample(thisDoc.footscan.EndTime);
            videoTrackBar.SetCursorRange(startSample, endSample - 1);
            if (firstTrackbarUpdate) {
                videoTrackBar.LeftLimitValue = startSample;
                leftLimitTime = thisDoc.footscan.StartTime;
                videoTrackBar.RightLimitValue = endSample - 1;
                // The right limit time is computed back from the sample, so it falls on a frame
                // boundary.
                rightLimitTime = timeAndSample.SampleToTimeInMillisec(videoTrackBar.RightLimitValue);
                firstTrackbarUpdate = false;
            } else {
                videoTrackBar.LeftLimitValue = timeAndSample.TimeInMillisecToSample(leftLimitTime);
                videoTrackBar.RightLimitValue = timeAndSample.TimeInMillisecToSample(rightLimitTime);
            }
            videoTrackBar.CursorValueStep = thisDoc.footscan.FrameStep;
            videoTrackBar.CursorValue = timeAndSample.TimeInMillisecToSample(mainForm.CurrentTime);
        }

        /// <summary>
        /// Sets the trackbar range and limits from the footscan start and end times
        /// and places the cursor at the current time
        /// </summary>
        private void ResetTrackbar() {
            // Keeps the Period and CursorValueStep from UpdateTrackbar; it runs after a clap,
            // which can shift StartTime and EndTime.
            long startSample = timeAndSample.TimeInMillisecToSample(thisDoc.footscan.StartTime);
            long endSample = timeAndSample.TimeInMillisecToSample(thisDoc.footscan.EndTime);
            videoTrackBar.SetCursorRange(startSample, endSample - 1);
            videoTrackBar.LeftLimitValue = startSample;
            videoTrackBar.RightLimitValue = endSample - 1;
            videoTrackBar.CursorValue = timeAndSample.TimeInMillisecToSample(mainForm.CurrentTime);
        }
        /// <summary>
        /// While paused: at Start it remembers the cursor and shows the frame at the limit, during
        /// Moving it records leftLimitTime and follows the limit, and at any other state it returns
        /// to the remembered cursor time.
        /// </summary>
        private void OnNewLeftDelimitorValue(object sender, SAGAControlsLib1.CursorEventArgs e) {
            if (e.State == SAGAControlsLib1.CursorEventArgs.CursorState.Start) {
                cursorValueBeforeDelimitorMove = videoTrackBar.CursorValue;
                if (!isPlaying) {
                    SetTimeFromDelimitor(timeAndSample.SampleToTimeInMillisec(videoTrackBar.LeftLimitValue));
                }
            } else if (e.State == SAGAControlsLib1.CursorEventArgs.CursorState.Moving) {
                if (!isPlaying) {
                    SetTimeFromDelimitor(leftLimitTime = timeAndSample.SampleToTimeInMillisec(videoTrackBar.LeftLimitValue));
                }
            } else if (!isPlaying) {
                SetTimeFromDelimitor(timeAndSample.SampleToTimeInMillisec(cursorValueBeforeDelimitorMove));
            }
        }
        /// <summary>
        /// Mirror of the left handler, recording rightLimitTime during Moving.
        /// </summary>
        private void OnNewRightDelimitorValue(object sender, SAGAControlsLib1.CursorEventArgs e) {
            if (e.State == SAGAControlsLib1.CursorEventArgs.CursorState.Start) {
                cursorValueBeforeDelimitorMove = videoTrackBar.CursorValue;
                if (!isPlaying) {
                    SetTimeFromDelimitor(timeAndSample.SampleToTimeInMillisec(videoTrackBar.RightLimitValue));
                }
            } else if (e.State == SAGAControlsLib1.CursorEventArgs.CursorState.Moving) {
                if (!isPlaying) {
                    SetTimeFromDelimitor(rightLimitTime = timeAndSample.SampleToTimeInMillisec(videoTrackBar.RightLimitValue));
                }
            } else if (!isPlaying) {
                SetTimeFromDelimitor(timeAndSample.SampleToTimeInMillisec(cursorValueBeforeDelimitorMove));
            }
        }
        /// <summary>
        /// Sends the cursor's time to the main form unless SetPosition is the one moving the
        /// cursor.
        /// </summary>
        private void OnNewCursorValue(object sender, SAGAControlsLib1.CursorEventArgs e) {
            SetTimeFromCursor(timeAndSample.SampleToTimeInMillisec(videoTrackBar.CursorValue));
        }
        /// <summary>
        /// A new current image or a new current time both move the cursor and footscan to
        /// mainForm.CurrentTime; other reasons are ignored.
        /// </summary>
        private void OnDocChanged(kDocChgReasons reason, Object data) {
            switch (reason) {
                case kDocChgReasons.NewCurrentIm:
                    SetPosition(mainForm.CurrentTime);
                    break;
                case kDocChgReasons.NewCurrentTime:
                    SetPosition(mainForm.CurrentTime);
                    break;
                case kDocChgReasons.NameChanged:
                    break;
                case kDocChgReasons.EnterStopAnimation:
                    break;
                default:
                    break;
            }
        }
        private void SetTimeFromCursor(double time) {
            if (notifyCursorChanges) {
                mainForm.SetCurrentTime(time);
            }
        }
        private void SetTimeFromDelimitor(double time) {
            settingTimeFromDelimitor = true;
            mainForm.SetCurrentTime(time);
            settingTimeFromDelimitor = false;
        }
        /// <summary>
        /// Called back when the document's time changes; it moves the cursor and the footscan
        /// display without raising a time change of its own.
        /// </summary>
        public void SetPosition(double time) {
            notifyCursorChanges = false;
            if (!settingTimeFromDelimitor)
                videoTrackBar.CursorValue = timeAndSample.TimeInMillisecToSample(time);
            thisDoc.footscan.SetPosition(time);
            notifyCursorChanges = true;
        }
        /// <summary>
        /// Events this form broadcast itself are skipped, since it already updated its trackbar;
        /// backward and forward are ignored, and reverse flips the cursor direction.
        /// </summary>
        private void OnAnimationEvent(object sender, AnimationEvents animationEvent) {
            if (sender != this) {
                switch (animationEvent) {
                    case AnimationEvents.backward:
                        break;
                    case AnimationEvents.forward:
                        break;
                    case AnimationEvents.play:
                        isPlaying = true;
                        videoTrackBar.Play(true, false);
                        break;
                    case AnimationEvents.pause:
                        isPlaying = false;
                        videoTrackBar.Play(false, false);
                        break;
                    case AnimationEvents.reverse: videoTrackBar.ChangeCursorSens(); break;
                }
            }
        }
        /// <summary>
        /// Codes 1 and 2 from the trackbar are play and pause; the broadcast names this form as
        /// sender, so OnAnimationEvent ignores its echo.
        /// </summary>
        private void OnTrackBarAction(int action, object data) {
            switch (action) {
                case 1:
                    isPlaying = true;
                    ((CameraMixForm)mainForm).BroadcastAnimationEvent(this, AnimationEvents.play);
                    break;
                case 2:
                    isPlaying = false;
                    ((CameraMixForm)mainForm).BroadcastAnimationEvent(this, AnimationEvents.pause);
                    break;
            }
        }
        private void OnFootscanEvent(FootscanEventArgs e) {
            ShowFootscanState(e.Reason);
        }
        /// <summary>
        /// Loading and processing show the progress bar, ready hides it, and newImageCalculated
        /// advances it by FrameStep.
        /// </summary>
        private void ShowFootscanState(FootscanReasons reason) {
            switch (reason) {
                case FootscanReasons.loading:
                    progressBar.Visible = true;
                    stateLabel.Text = "Chargement de la semelle";
                    break;
                case FootscanReasons.processing:
                    progressBar.Visible = true;
                    stateLabel.Text = "Traitement de la semelle";
                    break;
                case FootscanReasons.ready:
                    stateLabel.Text = "Semelle OK";
                    progressBar.Visible = false;
                    break;
                case FootscanReasons.newImageCalculated:
                    progressBar.Value += thisDoc.footscan.FrameStep;
                    break;
            }
        }
        /// <summary>
        /// Positive values step forward and negative values back, as the arrow keys pass +1 and -1.
        /// </summary>
        public void StepCurrentTime(int step) {
            videoTrackBar.MoveCursorSteps(step);
        }
        /// <summary>
        /// Masking with Keys.KeyCode drops modifiers, so Shift+Left acts like Left. Paused: arrows
        /// step one frame and Pause starts playback. Playing: arrows reverse direction, Up and Down
        /// change the rate, Pause stops. Other keys go to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (!isPlaying) {
                switch (keyData & Keys.KeyCode) {
                    case Keys.Left:
                        StepCurrentTime(-1);
                        return true;
                    case Keys.Right:
                        StepCurrentTime(1);
                        return true;
                    case Keys.Pause:
                        videoTrackBar.Play(true, true);
                        isPlaying = true;
                        ((CameraMixForm)mainForm).BroadcastAnimationEvent(this, AnimationEvents.play);
                        return true;
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            } else {
                switch (keyData & Keys.KeyCode) {
                    case Keys.Left:
                    case Keys.Right:
                        videoTrackBar.ChangeCursorSens();
                        ((CameraMixForm)mainForm).BroadcastAnimationEvent(this, AnimationEvents.reverse);
                        return true;
                    case Keys.Up:
                        videoTrackBar.IncOrDecPlaybackRate(-1);
                        return true;
                    case Keys.Down:
                        videoTrackBar.IncOrDecPlaybackRate(1);
                        return true;
                    case Keys.Pause:
                        isPlaying = false;
                        videoTrackBar.Play(false, false);
                        ((CameraMixForm)mainForm).BroadcastAnimationEvent(this, AnimationEvents.pause);
                        return true;
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            }
        }

        #region Menu and other events
        /// <summary>
        /// Synchronizes the selected steps of the footscan with the current time
        /// </summary>
        private void clapSplitButton_ButtonClick(object sender, System.EventArgs e) {
            // ToolStripMenuItem does not override Equals, so these compare references to the three
            // menu items.
            if (selectedClapMenuItem.Equals(clapBothStepsMenuItem)) {
                thisDoc.footscan.ClapSteps(thisDoc.GetItsDocForm().CurrentTime);
            } else if (selectedClapMenuItem.Equals(clapLeftStepMenuItem)) {
                thisDoc.footscan.ClapLeftStep(thisDoc.GetItsDocForm().CurrentTime);
            } else if (selectedClapMenuItem.Equals(clapRightStepMenuItem)) {
                thisDoc.footscan.ClapRightStep(thisDoc.GetItsDocForm().CurrentTime);
            }
            // A clap can shift the footscan's start and end times, so the trackbar is reset to the
            // new full range, the footscan redrawn at the current time, and the document marked
            // changed.
            ResetTrackbar();
            thisDoc.footscan.SetPosition(thisDoc.GetItsDocForm().CurrentTime);
            thisDoc.GetItsDocForm().SetChanged(true);
        }

        private void clapBothStepsMenuItem_Click(object sender, System.EventArgs e) {
            SelectClapMenuItem(clapBothStepsMenuItem);
        }

        private void clapLeftStepMenuItem_Click(object sender, System.EventArgs e) {
            SelectClapMenuItem(clapLeftStepMenuItem);
        }

        private void clapRightStepMenuItem_Click(object sender, System.EventArgs e) {
            SelectClapMenuItem(clapRightStepMenuItem);
        }

        #region Choix du clap impact
        /// <summary>
        /// Moves the check mark to the chosen item; choosing the selected item again does nothing.
        /// </summary>
        private void SelectClapMenuItem(ToolStripMenuItem menuItem) {
            if (!menuItem.Equals(selectedClapMenuItem)) {
                selectedClapMenuItem.Checked = false;
                selectedClapMenuItem = menuItem;
                selectedClapMenuItem.Checked = true;
            }
        }
        #endregion

        private void drawCoPButton_Click(object sender, System.EventArgs e) {
            thisDoc.footscan.DrawCoP = !thisDoc.footscan.DrawCoP;
        }

        private void deleteFootscanButton_Click(object sender, System.EventArgs e) {
            DeleteFootscan();
        }

        /// <summary>
        /// On Yes the steps run in this order: close the form, clear thisDoc.footscan, dispose the
        /// detached footscan, mark the document changed.
        /// </summary>
        private void DeleteFootscan() {
            if (Utilities.ShowMessage("Voulez-vous vraiment supprimer les données de vos semelles ?", "Confirmez la suppression des données de vos semelles", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
                Close();
                Footscan footscan = thisDoc.footscan;
                thisDoc.footscan = null;
                footscan.Dispose();
                thisDoc.SetChanged(true);
            }
        }

        /// <summary>
        /// Turns each step contact from the footscan into a time event and merges them into the
        /// document's events.
        /// </summary>
        private void createTimeEventsButton_Click(object sender, System.EventArgs e) {
            TimeEventsStepTypes[] stepTypes;
            double[] stepTimes;
            int leftCount = 0, rightCount = 0, addedCount = 0;
            int count = thisDoc.footscan.GetTimeEventsStep(out stepTypes, out stepTimes);
            // No step contacts means no events and no change to the document.
            if (count == 0)
                return;
            CTimeEventArray newEvents = new CTimeEventArray();
            CameraMixForm cameraMixForm = thisDoc.GetItsDocForm() as CameraMixForm;

            for (int i = 0; i < count; ++i) {
                String name = null, shortName = null;

                // A start raises its side's counter and the matching end reuses it: leftStart,
                // rightStart, leftEnd gives LSS1 premier contact (gch1cam), LSD1 premier contact
                // (eg1cam), LSS1 fin de contact (gch1camf).
                switch (stepTypes[i]) {

                    case TimeEventsStepTypes.leftStart:
                        ++leftCount;
                        name = "LSS" + leftCount.ToString() + " - premier contact";
                        shortName = "gch" + leftCount.ToString() + "cam";
                        break;

                    case TimeEventsStepTypes.leftEnd:
                        name = "LSS" + leftCount.ToString() + " - fin de contact";
                        shortName = "gch" + leftCount.ToString() + "camf";
                        break;

                    case TimeEventsStepTypes.rightStart:
                        ++rightCount;
                        name = "LSD" + rightCount.ToString() + " - premier contact";
                        shortName = "eg" + rightCount.ToString() + "cam";
                        break;

                    case TimeEventsStepTypes.rightEnd:
                        name = "LSD" + rightCount.ToString() + " - fin de contact";
                        shortName = "eg" + rightCount.ToString() + "camf";
                        break;
                }

                // A step type outside the four cases still adds an event, with null names.
                newEvents.Add(new Ralralin.Time_Events.TimeEvent(name, shortName, (float)stepTimes[i], thisDoc.NbVideo));
                ++addedCount;
            }

            if (addedCount > 0) {
                // New events are sorted first; an existing event with the same short name is
                // replaced, so running this again refreshes the step events instead of duplicating
                // them.
                newEvents.ReorderTimeEvent();
                foreach (Ralralin.Time_Events.TimeEvent timeEvent in newEvents) {
                    mainForm.SetCurrentTime(timeEvent.Time);
                    Ralralin.Time_Events.TimeEvent existing = thisDoc.itsTimeEventArray.FindByShortName(timeEvent.ShortName);
                    if (existing != null)
                        ((System.Collections.ArrayList)thisDoc.itsTimeEventArray).Remove(existing);
                    thisDoc.itsTimeEventArray.Add(timeEvent);
                    cameraMixForm.UpdateTEImages(timeEvent, false);
                }
                // The whole array is re-sorted after the merged additions.
                thisDoc.itsTimeEventArray.ReorderTimeEvent();
                thisDoc.SetChanged(true);
            }
        }

        /// <summary>
        /// Renvoie lcran sur lequel est la fente
        /// </summary>
        /// <returns>lcran sur lequel est la fente</returns>
        private Screen GetCurrentScreen() {
            // Returns the first screen whose bounds contain the form's top-left corner, or null
            // when none does; UpdateRollOff then falls back to Screen.FromPoint.
            foreach (Screen screen in Screen.AllScreens)
                if (screen.Bounds.Contains(Location))
                    return screen;
            return null;
        }

        private void rollOffButton_Click(object sender, System.EventArgs e) {
            rollOffMode = !rollOffMode;
            UpdateRollOff();
        }

        /// <summary>
        /// Roll-off view widens the panel to the screen width minus 8, keeping the platform's
        /// shape: a 1920-wide screen and PlatformSize 500×100 give ratio 3.824 and a 1912×382
        /// panel. The form moves to the screen's left edge and grows by the panel's change.
        /// </summary>
        private void UpdateRollOff() {
            System.Drawing.Size panelSize;
            if (!rollOffMode) { //normal view
                panelSize = normalPanelSize;
            } else {
                panelSize = thisDoc.footscan.PlatformSize;
                Screen currentScreen = GetCurrentScreen() ?? Screen.FromPoint(Location);
                System.Drawing.Size screenSize = currentScreen.Bounds.Size;
                // Saved before the resize so leaving roll-off view restores it.
                normalPanelSize = footPanel.Size;
                float ratio = (screenSize.Width - 8) / (float)panelSize.Width;
                panelSize = new System.Drawing.Size(screenSize.Width - 8, (int)(panelSize.Height * ratio));
                // The footscan receives the same ratio used to scale the panel.
                thisDoc.footscan.RollOffRatio = ratio;
                Location = new Point(currentScreen.Bounds.Left, Location.Y);
            }
            Size = new System.Drawing.Size(Size.Width + panelSize.Width - footPanel.Size.Width, Size.Height + panelSize.Height - footPanel.Size.Height);
            footPanel.Size = panelSize;
            thisDoc.footscan.RollOff = rollOffMode;
            // If setting an image throws, the exception is swallowed and the reverse button keeps
            // its previous state.
            try {
                if (rollOffMode) {
                    rollOffButton.Image = Properties.Resources.Feet;
                    reverseRollOffButton.Enabled = true;
                } else {
                    rollOffButton.Image = Properties.Resources.RollOff;
                    reverseRollOffButton.Enabled = false;
                }
            } catch { }
        }

        private void reverseRollOffButton_Click(object sender, System.EventArgs e) {
            thisDoc.footscan.ReverseRollOff();
        }

        #endregion

        #region Printing
        /// <summary>
        /// Landscape puts the foot image in the left third with the videos in the rest; portrait
        /// puts it in the top third with the videos below. Only one page is printed.
        /// </summary>
        public override void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight) {
            System.Drawing.Graphics graphics = e.Graphics;

            double widthRatio, heightRatio, ratio;
            int videoLeft, videoTop, videoVerticalGap, videoHorizontalGap, platformLeft, platformTop, platformWidth, platformHeight, videoAreaWidth, videoAreaHeight;
            Bitmap footImage = thisDoc.footscan.GetFootPanelImage(Color.White);
            // Pixels of the panel background become transparent in the printed image.
            footImage.MakeTransparent(footPanel.BackColor);
            if (e.PageSettings.Landscape) { //platform at left part of printable area
                platformWidth = contentWidth / 3;
                videoAreaWidth = contentWidth - platformWidth;
                videoAreaHeight = platformHeight = contentHeight;
                videoLeft = platformWidth;
                videoTop = 0;
            } else {//platform at top part of printable area
                videoAreaWidth = platformWidth = contentWidth - 1;
                platformHeight = contentHeight / 3;
                videoAreaHeight = contentHeight - platformHeight;
                videoLeft = 0;
                videoTop = platformHeight;
            }
            //Ratio for platform printing
            widthRatio = platformWidth / (double)footImage.Width;
            heightRatio = platformHeight / (double)footImage.Height;
            // The smaller ratio fits the image in both directions. Portrait 600×900 content gives
            // a 599×300 area; a 400×200 image gets ratio 1.4975, about 599×299, and both offsets
            // round to 0 and become 1.
            ratio = heightRatio < widthRatio ? heightRatio : widthRatio;
            platformLeft = (int)((platformWidth - footImage.Width * ratio) / 2);
            if (platformLeft <= 0) platformLeft = 1;
            platformTop = (int)((platformHeight - footImage.Height * ratio) / 2);
            if (platformTop <= 0) platformTop = 1;
            graphics.DrawImage(footImage, platformLeft, platformTop, (int)(footImage.Width * ratio), (int)(footImage.Height * ratio));

            IVideoForm videoForm = thisDoc.GetItsDocForm() as IVideoForm;
            if (videoForm != null) {
                // Each video frame is scaled with the first frame's size. One video fills the
                // area; more are laid out in two rows and ceil(n/2) columns.
                int videoCount = videoForm.NbVideo;
                if (videoCount > 0) { //draws images of videos in the video part of printable area
                    Image[] images = new Image[videoCount];
                    int i = 0;
                    for (; i < videoCount; i++)
                        images[i] = videoForm.GetCurrentImage(i);
                    int imageWidth = images[0].Width, imageHeight = images[0].Height;
                    if (videoCount == 1) {
                        widthRatio = videoAreaWidth / (double)imageWidth;
                        heightRatio = videoAreaHeight / (double)imageHeight;
                    } else {
                        widthRatio = videoAreaWidth / (imageWidth * Math.Ceiling(videoCount / 2.0));
                        heightRatio = videoAreaHeight / (double)(imageHeight * 2);
                    }
                    ratio = heightRatio < widthRatio ? heightRatio : widthRatio;
                    // Gaps split the leftover space into rows + 1 and columns + 1 equal parts;
                    // columns is 2 only when there are more than two videos.
                    int rows = videoCount == 1 ? 1 : 2;
                    videoVerticalGap = (int)((videoAreaHeight - images[0].Height * ratio * rows) / (rows + 1));
                    int columns = videoCount > 2 ? 2 : 1;
                    videoHorizontalGap = (int)((videoAreaWidth - images[0].Width * ratio * columns) / (columns + 1));
                    i = 0;
                    // Video i goes in column i/2 and row i%2: with three videos, 0 is top-left, 1
                    // bottom-left, 2 top-right.
                    for (; i < videoCount; i++)
                        graphics.DrawImage(images[i], (int)(videoLeft + videoHorizontalGap * (i / 2 + 1) + imageWidth * ratio * (i / 2)), (int)(videoTop + videoVerticalGap * (i % 2 + 1) + imageHeight * ratio * (i % 2)), (int)(imageWidth * ratio), (int)(imageHeight * ratio));
                }
            }
            e.HasMorePages = false;
        }
        #endregion

        /// <summary>
        /// Disposes the designer's components container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: controls get their settings from FormResources by resource key, and the
        /// footscan toolstrip starts inside footPanel until the constructor moves it.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(FootscanForm));
            this.footPanel = new System.Windows.Forms.Panel();
            this.footscanToolStrip = new System.Windows.Forms.ToolStrip();
            this.clapSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.clapBothStepsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clapLeftStepMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clapRightStepMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createTimeEventsButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.drawCoPButton = new System.Windows.Forms.ToolStripButton();
            this.rollOffButton = new System.Windows.Forms.ToolStripButton();
            this.reverseRollOffButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteFootscanButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.stepsCaptionLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.stepsCountLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.framesCaptionLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.framesCountLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.stateLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.videoTrackBar = new SAGAControlsLib1.VideoTrackBar2();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.footPanel.SuspendLayout();
            this.footscanToolStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = true;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.videoTrackBar);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.footPanel);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            this.toolStripContainer1.LeftToolStripPanelVisible = true;
            this.toolStripContainer1.RightToolStripPanelVisible = true;
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.TopToolStripPanelVisible = true;
            // 
            // footPanel
            // 
            resources.ApplyResources(this.footPanel, "eqaXCDAvOs");
            this.footPanel.BackColor = System.Drawing.SystemColors.Control;
            this.footPanel.Controls.Add(this.footscanToolStrip);
            this.footPanel.Name = "eqaXCDAvOs";
            // 
            // footscanToolStrip
            // 
            resources.ApplyResources(this.footscanToolStrip, "ojqXK1T2fR");
            this.footscanToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.footscanToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clapSplitButton,
            this.createTimeEventsButton,
            this.toolStripSeparator1,
            this.drawCoPButton,
            this.rollOffButton,
            this.reverseRollOffButton,
            this.toolStripSeparator2,
            this.deleteFootscanButton});
            this.footscanToolStrip.Name = "ojqXK1T2fR";
            // 
            // clapSplitButton
            // 
            this.clapSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clapSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clapBothStepsMenuItem,
            this.clapLeftStepMenuItem,
            this.clapRightStepMenuItem});
            this.clapSplitButton.Image = Properties.Resources.Clap;
            resources.ApplyResources(this.clapSplitButton, "nWEXtSo0TF");
            this.clapSplitButton.Name = "nWEXtSo0TF";
            this.clapSplitButton.ButtonClick += new System.EventHandler(this.clapSplitButton_ButtonClick);
            // 
            // clapBothStepsMenuItem
            // 
            this.clapBothStepsMenuItem.Image = Properties.Resources.Feet;
            this.clapBothStepsMenuItem.Name = "cME2I23CkQ";
            resources.ApplyResources(this.clapBothStepsMenuItem, "cME2I23CkQ");
            this.clapBothStepsMenuItem.Click += new System.EventHandler(this.clapBothStepsMenuItem_Click);
            // 
            // clapLeftStepMenuItem
            // 
            this.clapLeftStepMenuItem.Image = Properties.Resources.LeftFoot;
            this.clapLeftStepMenuItem.Name = "zwh2Puc1BM";
            resources.ApplyResources(this.clapLeftStepMenuItem, "zwh2Puc1BM");
            this.clapLeftStepMenuItem.Click += new System.EventHandler(this.clapLeftStepMenuItem_Click);
            // 
            // clapRightStepMenuItem
            // 
            this.clapRightStepMenuItem.Image = Properties.Resources.RightFoot;
            this.clapRightStepMenuItem.Name = "kYs21pRkc0";
            resources.ApplyResources(this.clapRightStepMenuItem, "kYs21pRkc0");
            this.clapRightStepMenuItem.Click += new System.EventHandler(this.clapRightStepMenuItem_Click);
            // 
            // createTimeEventsButton
            // 
            this.createTimeEventsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.createTimeEventsButton.Image = Properties.Resources.TimeEvents;
            resources.ApplyResources(this.createTimeEventsButton, "S97Xz22Nt4");
            this.createTimeEventsButton.Name = "S97Xz22Nt4";
            this.createTimeEventsButton.Click += new System.EventHandler(this.createTimeEventsButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "buT2O5KCQT";
            resources.ApplyResources(this.toolStripSeparator1, "buT2O5KCQT");
            // 
            // drawCoPButton
            // 
            this.drawCoPButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.drawCoPButton.Image = Properties.Resources.CoP;
            resources.ApplyResources(this.drawCoPButton, "ocKXwfmZki");
            this.drawCoPButton.Name = "ocKXwfmZki";
            this.drawCoPButton.Click += new System.EventHandler(this.drawCoPButton_Click);
            // 
            // rollOffButton
            // 
            this.rollOffButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rollOffButton.Image = Properties.Resources.RollOff;
            resources.ApplyResources(this.rollOffButton, "lX42qRVueU");
            this.rollOffButton.Name = "lX42qRVueU";
            this.rollOffButton.Click += new System.EventHandler(this.rollOffButton_Click);
            // 
            // reverseRollOffButton
            // 
            this.reverseRollOffButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reverseRollOffButton.Image = Properties.Resources.ReverseRollOff;
            resources.ApplyResources(this.reverseRollOffButton, "UOB2YkCFaO");
            this.reverseRollOffButton.Name = "UOB2YkCFaO";
            this.reverseRollOffButton.Click += new System.EventHandler(this.reverseRollOffButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "aqG2Sl0jPQ";
            resources.ApplyResources(this.toolStripSeparator2, "aqG2Sl0jPQ");
            // 
            // deleteFootscanButton
            // 
            this.deleteFootscanButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteFootscanButton.Image = Properties.Resources.Delete;
            resources.ApplyResources(this.deleteFootscanButton, "LqrXd1L5ax");
            this.deleteFootscanButton.Name = "LqrXd1L5ax";
            this.deleteFootscanButton.Click += new System.EventHandler(this.deleteFootscanButton_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stepsCaptionLabel,
            this.stepsCountLabel,
            this.framesCaptionLabel,
            this.framesCountLabel,
            this.progressBar,
            this.stateLabel});
            resources.ApplyResources(this.statusStrip1, "FM02sL4QnC");
            this.statusStrip1.Name = "FM02sL4QnC";
            // 
            // stepsCaptionLabel
            // 
            this.stepsCaptionLabel.Name = "Ht528q0OZF";
            resources.ApplyResources(this.stepsCaptionLabel, "Ht528q0OZF");
            // 
            // stepsCountLabel
            // 
            this.stepsCountLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.stepsCountLabel.Name = "FfB2645I1U";
            resources.ApplyResources(this.stepsCountLabel, "FfB2645I1U");
            // 
            // framesCaptionLabel
            // 
            this.framesCaptionLabel.Name = "C2F2AyLFXE";
            resources.ApplyResources(this.framesCaptionLabel, "C2F2AyLFXE");
            // 
            // framesCountLabel
            // 
            this.framesCountLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.framesCountLabel.Name = "sQf2J8VjDP";
            resources.ApplyResources(this.framesCountLabel, "sQf2J8VjDP");
            // 
            // progressBar
            // 
            this.progressBar.Name = "DZq2bpZgui";
            resources.ApplyResources(this.progressBar, "DZq2bpZgui");
            // 
            // stateLabel
            // 
            this.stateLabel.Name = "Yxf2EVNMS1";
            resources.ApplyResources(this.stateLabel, "Yxf2EVNMS1");
            // 
            // videoTrackBar
            // 
            this.videoTrackBar.AutoPlayEnabled = true;
            this.videoTrackBar.BackColor = System.Drawing.SystemColors.ControlDark;
            this.videoTrackBar.CursorValue = ((long)(0));
            this.videoTrackBar.CursorValueStep = ((long)(1));
            resources.ApplyResources(this.videoTrackBar, "Ggk27nipGU");
            this.videoTrackBar.LeftLimitValue = ((long)(0));
            this.videoTrackBar.Name = "Ggk27nipGU";
            this.videoTrackBar.RightLimitValue = ((long)(5000));
            // 
            // FootscanForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.statusStrip1);
            this.Name = "FootscanForm";
            this.Controls.SetChildIndex(this.statusStrip1, 0);
            this.Controls.SetChildIndex(this.toolStripContainer1, 0);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.footPanel.ResumeLayout(false);
            this.footPanel.PerformLayout();
            this.footscanToolStrip.ResumeLayout(false);
            this.footscanToolStrip.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
