/*
 * Partial form class for a multi-camera window that records, plays and mixes videos.
 * Initialization sets up toolstrip layout, cursors, trackbar and drag-drop events, and subscribes
 * to preference changes, then loads settings. Later methods copy data between the current document
 * and the info fields, derive the trackbar range from a duration in milliseconds, and start
 * capture through either DirectShow or GenICam cameras. These methods share form fields such as
 * the document, playingMode, isRecording, the cached toolstrip panel sizes and the pending
 * resetTrackBarLimits flag. Teardown releases resources before deleting the collected temporary
 * files.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using DraleTix;
using SAGAControlsLib1;

using Ralralin.Pref;
using Ralralin.Measure;
using Ralralin.EmbeddedRsrc;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.Utility_classes;

using File = System.IO.File;
#endregion

namespace Ralralin
{
	public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
	{
		#region constructors
		/// <summary>
		/// Order matters here: controls must exist (InitializeComponent) before anything touches
		/// them. Panel maximum sizes are set before the panel sizes are cached, and
		/// FinishInitialization runs last, after every handler is attached.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void InitializeForm()
		{
			InitializeComponent();

			// register to Preferences Changed, for next form creations
			Preferences.PreferencesChanged+=OnPreferencesChanged;

			// Caps the form at 4096 x 4096; the toolstrip panel limits below take their long side
			// from this value.
			MaximumSize=new System.Drawing.Size(4096,4096);
			this.Icon=Properties.Resources.AppIcon;

			InitializeControls();

			// ToolStrip background
			menuStrip.Renderer=new ToolStripProfessionalRenderer(new TanColorTable());
			mainToolStrip.Renderer=new ToolStripProfessionalRenderer(new TanColorTable());
			cineFilmToolStrip.Renderer=new ToolStripProfessionalRenderer(new TanColorTable());

			// Same placement routine that OnPreferencesChanged calls again when the general
			// preferences change.
			PositionToolStrips(Preferences.Generalities.ToolStripsPosition);

			// update ToolStrip Z Order for good print (file menu explorer extension)
			explorerDropDown.OwnerItem=null;
			UpdateToolStripZOrder();

			// Each cursor is loaded once from embedded resources and kept in a field for later
			// use.
			cursorPlus2 = EmbedUtils.GetCursor(CursorsEmbedded.Cursor_plus2);
			cursorPlus = EmbedUtils.GetCursor(CursorsEmbedded.Cursor_plus);
			cursorPlus3 = EmbedUtils.GetCursor(CursorsEmbedded.Cursor_plus3);
			cursorOpenedHand = EmbedUtils.GetCursor(CursorsEmbedded.Cursor_opened_hand);
			// differential number format
			differentialNumberFormat=new NumberFormatInfo();
			// Four decimals apply when a value is formatted with this provider and a format such
			// as "N", e.g. 0.123456 is shown as 0.1235.
			differentialNumberFormat.NumberDecimalDigits=4;

			videoTrackBar.Location=new Point(0,0);

			// Trackbar cursor moves, left and right delimiter moves, actions and timer ticks are
			// all routed to this form's handlers.
			videoTrackBar.NewCursorValue+=new CursorEventHandler(OnNewCursorValue);
			videoTrackBar.NewLeftDelimitorValue+=new CursorEventHandler(OnNewLeftDelimitorValue);
			videoTrackBar.NewRightDelimitorValue+=new CursorEventHandler(OnNewRightDelimitorValue);
			videoTrackBar.ReactOnAction+=new ReactOnActionDlg(OnTrackBarAction);
			videoTrackBar.TimerTick+=new TimerTickDlg(OnTrackBarTimerTick);
			stopButton.Enabled=false;

			SetSizeOfAllToolStrip();

			// Top and bottom panels may span the form's full width but grow at most 39 px tall;
			// left and right panels may reach its full height but at most 39 px wide.
			Size horizontalMaxSize=new Size(MaximumSize.Width,39);
			Size verticalMaxSize=new Size(39,MaximumSize.Height);
			tsPanel.TopToolStripPanel.MaximumSize=tsPanel.BottomToolStripPanel.MaximumSize=horizontalMaxSize;
			tsPanel.LeftToolStripPanel.MaximumSize=tsPanel.RightToolStripPanel.MaximumSize=verticalMaxSize;

			// Current thicknesses are cached so the resize handlers can tell a real thickness
			// change from other resize events.
			topPanelHeight=tsPanel.TopToolStripPanel.Height;
			leftPanelWidth=tsPanel.LeftToolStripPanel.Width;
			bottomPanelHeight=tsPanel.BottomToolStripPanel.Height;
			rightPanelWidth=tsPanel.RightToolStripPanel.Width;
			tsPanel.TopToolStripPanel.Resize+=new EventHandler(OnTopToolStripPanelResize);
			tsPanel.LeftToolStripPanel.Resize+=new EventHandler(OnLeftToolStripPanelResize);
			tsPanel.BottomToolStripPanel.Resize+=new EventHandler(OnBottomToolStripPanelResize);
			tsPanel.RightToolStripPanel.Resize+=new EventHandler(OnRightToolStripPanelResize);

			mainSplitContainer.IsSplitterFixed=true;

			// With KeyPreview the form receives key events before the focused child control.
			KeyPreview = true;

			topInfoPanel.BackColor = SystemColors.Control;
			bottomInfoPanel.BackColor = SystemColors.Control;

			// Null passes no photo file name; OnPreferencesChanged calls this again with the print
			// settings' photo file, if any.
			RestorePrintConfig(null);

			LoadInitialSettings();

			AnimationMonitor=new AnimationEventsHandler(OnAnimationEvent);
			CineContextMenu.OnDynamicToolSelected+=new CineContextMenu.OnDynamicToolSelectedDlg(OnDynamicToolSelected);

			contextMenu.Opening+=new System.ComponentModel.CancelEventHandler(OnContextMenuOpening);

			UpdateTimeControlsTooltip();
			// Rejects non-integer test numbers before focus leaves the box.
			testNumberTextBox.Validating+=new System.ComponentModel.CancelEventHandler(OnTestNumberValidating);

			videoAreaPanel.DragEnter+=new DragEventHandler(OnVideoAreaDragEnter);
			videoAreaPanel.DragOver+=new DragEventHandler(OnVideoAreaDragOver);
			videoAreaPanel.DragDrop+=new DragEventHandler(OnVideoAreaDragDrop);
			videoAreaPanel.AllowDrop = true;

			photoPictureBox.DragEnter+=new DragEventHandler(OnPhotoDragEnter);
			photoPictureBox.DragOver+=new DragEventHandler(OnPhotoDragOver);
			photoPictureBox.DragDrop+=new DragEventHandler(OnPhotoDragDrop);
			photoPictureBox.AllowDrop = true;

			FinishInitialization();
		}

		/// <summary>
		/// The parsed value is discarded; the call only checks the text. Empty, non-numeric or
		/// out-of-range text such as "12a" or "3000000000" throws, so a warning plays and Cancel
		/// keeps focus in the box.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnTestNumberValidating(object sender,CancelEventArgs e)
		{
			try {
				int.Parse(testNumberTextBox.Text);
			} catch {
				Utilities.PlaySound(kSound.Warning);
				e.Cancel=true;
			}
		}

		/// <summary>
		/// For single-side positions, the cine-film strip is joined first at offset 255 along the
		/// row (x for top/bottom, y for left/right), and the main strip is joined at 0. LeftRight
		/// puts each strip at 0 on its own side. An unlisted value leaves the strips where they
		/// are, but they are still fitted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PositionToolStrips(Preferences.ToolStripPosition position)
		{
			switch (position) {
				default:
					break;
				case Preferences.ToolStripPosition.Top:
					tsPanel.TopToolStripPanel.Join(cineFilmToolStrip);
					cineFilmToolStrip.Location=new Point(255,0);
					tsPanel.TopToolStripPanel.Join(mainToolStrip);
					mainToolStrip.Location=new Point(0,0);
					break;
				case Preferences.ToolStripPosition.Left:
					tsPanel.LeftToolStripPanel.Join(cineFilmToolStrip);
					cineFilmToolStrip.Location=new Point(0,255);
					tsPanel.LeftToolStripPanel.Join(mainToolStrip);
					mainToolStrip.Location=new Point(0,0);
					break;
				case Preferences.ToolStripPosition.Bottom:
					tsPanel.BottomToolStripPanel.Join(cineFilmToolStrip);
					cineFilmToolStrip.Location=new Point(255,0);
					tsPanel.BottomToolStripPanel.Join(mainToolStrip);
					mainToolStrip.Location=new Point(0,0);
					break;
				case Preferences.ToolStripPosition.Right:
					tsPanel.RightToolStripPanel.Join(cineFilmToolStrip);
					cineFilmToolStrip.Location=new Point(0,255);
					tsPanel.RightToolStripPanel.Join(mainToolStrip);
					mainToolStrip.Location=new Point(0,0);
					break;
				case Preferences.ToolStripPosition.LeftRight:
					tsPanel.LeftToolStripPanel.Join(mainToolStrip);
					mainToolStrip.Location=new Point(0,0);
					tsPanel.RightToolStripPanel.Join(cineFilmToolStrip);
					cineFilmToolStrip.Location=new Point(0,0);
					break;
			}
			FitToolStripsInTheirRow();
		}

		/// <summary>
		/// Only a change in the panel's thickness (height here, width for the side panels) counts.
		/// The cache is updated before rearranging, so a resize event raised during the
		/// rearrangement sees equal values and does not recurse.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnTopToolStripPanelResize(object sender,EventArgs e)
		{
			if (tsPanel.TopToolStripPanel.Height != topPanelHeight) {
				topPanelHeight=tsPanel.TopToolStripPanel.Height;
				RearrangeLayout();
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnLeftToolStripPanelResize(object sender,EventArgs e)
		{
			if (tsPanel.LeftToolStripPanel.Width != leftPanelWidth) {
				leftPanelWidth=tsPanel.LeftToolStripPanel.Width;
				RearrangeLayout();
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnBottomToolStripPanelResize(object sender,EventArgs e)
		{
			if (tsPanel.BottomToolStripPanel.Height != bottomPanelHeight) {
				bottomPanelHeight=tsPanel.BottomToolStripPanel.Height;
				RearrangeLayout();
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnRightToolStripPanelResize(object sender,EventArgs e)
		{
			if (tsPanel.RightToolStripPanel.Width != rightPanelWidth) {
				rightPanelWidth=tsPanel.RightToolStripPanel.Width;
				RearrangeLayout();
			}
		}
		/// <summary>
		/// Layout is suspended so the moves are applied in one pass. The flag is true only during
		/// ArrangeControls, so code reached from it can tell the call came from a toolstrip panel
		/// resize.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void RearrangeLayout()
		{
			SuspendLayout();

			toolStripPanelResizing=true;
			ArrangeControls();
			toolStripPanelResizing=false;

			ResumeLayout();
		}

		/// <summary>
		/// Only sets a flag; the next SetTrackBarRange call consumes it and resets the limits to
		/// the full range.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void ResetTrackBarLimitsOnNextRange()
		{
			resetTrackBarLimits=true;
		}

		/// <summary>
		/// Measure graphics are disposed whatever preference changed. In playing mode, a
		/// play-preference change reinitializes the movies and takes precedence over 3D-view or
		/// measure changes. Those only refresh the panels when nothing is playing. Outside playing
		/// mode, only capture changes matter and they restart the video panels.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnPreferencesChanged(object sender, PreferencesChangedEventArgs e)
		{
			if (document != null && document.DynMeasures != null)
			{
				//deletes active measure, since it was created with a PenSettings object that was deleted
				document.DynMeasures.DisposeGraphicObjects();
			}

			if (e.GeneralitiesPrefChanged) {

				PositionToolStrips(Preferences.Generalities.ToolStripsPosition);

				// default photo if necessary
				if (document.PhotoFile == null || !File.Exists(document.PhotoFile))
				{
					photoPictureBox.Image=Preferences.Generalities.GetDefaultPhoto();
				}

				// The print configuration keeps the current photo file when print settings exist,
				// otherwise it is restored with null.
				RestorePrintConfig(printSettings != null
				              ? printSettings.PhotoFileName
				              : null);
			}

			if (PlayingMode) {
				if (e.PlayPrefChanged) {
					UpdateTimeControlsTooltip();
					ReInitMovies();
				} else if (e.B3DViewPrefChanged || e.MeasuresPrefChanged) {
					// update is not done here but when the control is refreshed
					if (Playing == false) {
						foreach (IVideoPanel iVidPan in videoPanels) {
							((VideoPanel)iVidPan).Refresh();
						}
					}
				}
			} else if (e.CapturePrefChanged) {
				ReRunVideoPanels();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void LoadInitialSettings()
		{
			// Captures the client size before any later resizing.
			initialClientSize=ClientSize;
			// The capture panel takes the display panel's place and stays hidden until needed.
			capturePanel.Location=displayPanel.Location;
			capturePanel.Visible=false;

			placeAlongVerticalAxisFirst=Preferences.Generalities.PlaceAlongVerticalAxisFirst;
			// The arrange button's icon follows the saved axis-order preference.
			if (placeAlongVerticalAxisFirst) {
				arrangeButton.Image = Properties.Resources.Resource_41;
			} else {
				arrangeButton.Image = Properties.Resources.Resource_40;
			}

			// files cleaning
			startDirectory=Environment.CurrentDirectory;
			// Collected paths are deleted in OtherDispose.
			filesToDelete = new StringCollection();

			captureDuration_tb.Value=Preferences.Capture.DefaultDuration;

			sizeMode=Preferences.Generalities.SizeMode;
			CheckSizeModeItem(sizeMode,CheckState.Checked);
			sizeModeItem=GetSizeModeItem(sizeMode);

			// Fills indices 0 to 3, so streamRects must hold at least four entries.
			for (int i=0;i < 4;i++) {
				streamRects[i]=new NormRect();
			}

			// video device initialization is done first time video panel is shown
			if (Preferences.Capture.DirectShowUsedToCapture) {
				EnumerateVideoDevices();
				// Camera count is the smaller of the preferred count and the devices found, e.g. a
				// preference of 4 with 2 devices gives 2.
				cameraCount = Preferences.Capture.NumOfCam < videoDeviceNames.Count
				            ? Preferences.Capture.NumOfCam
				            : videoDeviceNames.Count;
				cameraCountUpDown.Value=cameraCount;
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// DirectShow path: devices are enumerated and the count is clamped. With at least one
		/// device, capture graphs are built, preview mode is set and video is launched; otherwise
		/// the form falls back to play-mode appearance. GenICam path: cameras are initialized,
		/// passing the message flag, and zero cameras also gives play-mode appearance. The bypass
		/// flag is set just before the command update.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void StartVideoDevices(bool bShowNoControlMessage)
		{
			if (Preferences.Capture.DirectShowUsedToCapture) {
				EnumerateVideoDevices();

				cameraCount = Preferences.Capture.NumOfCam < videoDeviceNames.Count
				            ? Preferences.Capture.NumOfCam
				            : videoDeviceNames.Count;
				cameraCountUpDown.Value=cameraCount;

				if (videoDeviceNames.Count > 0) {
					BuildCaptureGraphs();
					SetMainMode(dsConst.MC_Preview);
					LaunchVideo(false);
				} else
					SetPlayModeAppearence(true,true);
			} else {
				InitializeGenICamCameras(bShowNoControlMessage);
				if (cameraCount == 0)
					SetPlayModeAppearence(true,true);
				else
					LaunchVideo(false);
			}

			bypassCommandUpdate=true;
			UpdateCommands(true);
		}

		/// <summary>
		/// Everything is stopped first. Sequences, undo history, preview image, child forms, video
		/// and trackbar playback follow. Movies are closed before both file lists are deleted, so
		/// deletion comes after the movies are released.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void OtherDispose()
		{
			// stop all, for future disposal if EMG
			StopAll();

			// sequences manager
			if (sequencesManager != null) {
				DisposeSequencesManager();
			}

			if (undoDocument != null) {
				undoDocument.ClearUndoRedo();
			}

			ReleasePreviewImage();

			CloseChildForms();

			StopVideo(true);

			if (isPlaying) {
				videoTrackBar.Play(false,false);
			}

			CloseMovies();
			Utilities.DeleteFiles(filesToDelete);
			Utilities.DeleteFiles(temporaryFiles);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ReleasePreviewImage()
		{
			// Any failure is swallowed. The image is disposed and the reference cleared, so the
			// box never holds a disposed image.
			try {
				if (previewPictureBox.Image != null) {
					previewPictureBox.Image.Dispose();
					previewPictureBox.Image=null;
				}
				Utilities.DeleteTemporaryFolder(false);
			} catch {
			}
		}

		/// <summary>
		/// Convert.ToInt32 throws on non-numeric text. Name is then already updated, but TestNumber
		/// and Comment keep their old values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void UpdateDocumentFromFields()
		{
			try {
				document.Name=nameTextBox.Text;
				document.TestNumber=Convert.ToInt32(testNumberTextBox.Text);
				document.Comment=commentTextBox.Text;
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Steps run in sequence inside one try, so an exception silently skips the remaining
		/// steps. Measures and plot forms are switched only when they exist and are visible.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void ApplyNewDocument()
		{
			try {
				ShowDocumentInfo();
				CloseMovies();
				SetPlayModeAppearence(true,true);
				if (undoDocument != null) {
					undoDocument.ClearUndoRedo();
				}
				if (measuresViewForm != null && measuresViewForm.Visible) {
					measuresViewForm.ChangeDoc(document);
				}
				if (plotViewForm != null && plotViewForm.Visible) {
					plotViewForm.ChangeDoc(document);
				}
				MarkersEditor.ChangeOfDoc(document);
				SticksEditor.ChangeOfDoc(document);
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Fields are filled outside the try, so their failures propagate. The photo is loaded from
		/// the document's file when it exists and is marked as present; otherwise the default photo
		/// is used. The change callback is assigned with =, replacing any earlier one, and is
		/// skipped if loading the photo throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void ShowDocumentInfo()
		{
			FillDocumentFields();
			try {
				Image photo;
				if (document.PhotoFile != null && File.Exists(document.PhotoFile)) {
					photo=GifWriter.ImageFromFile(document.PhotoFile);
					document.SetPhoto(true);
				} else {
					photo=Preferences.Generalities.GetDefaultPhoto();
				}
				photoPictureBox.Image=photo;
				document.docChangeDlg=new docChangeDlg(OnDocumentChange);
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Only PDImagChanged is handled: the trackbar limits follow the document's two image
		/// values, cast to long.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnDocumentChange(kDocChgReasons reason,object data)
		{
			if (reason == kDocChgReasons.PDImagChanged) {
				videoTrackBar.LeftLimitValue=(long)document.GetDBImag();
				videoTrackBar.RightLimitValue=(long)document.GetFNImag();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void FillDocumentFields()
		{
			nameTextBox.Text=document.Name;
			testNumberTextBox.Text=document.TestNumber.ToString();
			dateLabel.Text=document.Date;
			info2DetailTextBox.Text=document.Time;
			durationLabel.Text=document.DurationInSec;
			frameRateLabel.Text=document.FrameRate.ToString("");
			videoCountLabel.Text=document.NbVideo.ToString();
			commentTextBox.Text=document.Comment;
			// With no file name, the first status item is cleared instead of showing the path.
			if (document.FileName == null) {
				statusStrip.Items[0].Text="";
				return;
			}
			statusStrip.Items[0].Text=document.FileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetDuration(double duration)
		{
			document.Duration=duration;
			durationLabel.Text=document.DurationInSec;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetFrameRate(float rate)
		{
			// The rate is stored both in the document and in currentFrameRate, then FixSeqMax runs
			// after the change.
			document.FrameRate=currentFrameRate=rate;
			frameRateLabel.Text=currentFrameRate.ToString("");
			document.FixSeqMax();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetVideoCount(int count)
		{
			document.NbVideo=count;
			videoCountLabel.Text=count.ToString();
		}

		/// <summary>
		/// The cursor range runs from 0 to the sample count for the duration. For example, if the
		/// time manager maps 10 ms to one sample, 1000 ms gives a 0..100 range. After a reset
		/// request the limits become 0 and 99, with rightLimitTime 990 ms. Otherwise the stored
		/// limit times are converted back, keeping the user's selection when the range changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetTrackBarRange(double durationMs)
		{
			videoTrackBar.SetCursorRange(0L,timeManager.TimeInMillisecToSample(durationMs));
			if (resetTrackBarLimits) {
				videoTrackBar.LeftLimitValue=0L;
				leftLimitTime=0d;
				videoTrackBar.RightLimitValue=timeManager.TimeInMillisecToSample(durationMs) - 1L;
				rightLimitTime=durationMs - timeManager.SampleToTimeInMillisec(1L);
				resetTrackBarLimits=false;
			} else {
				videoTrackBar.LeftLimitValue=timeManager.TimeInMillisecToSample(leftLimitTime);
				videoTrackBar.RightLimitValue=timeManager.TimeInMillisecToSample(rightLimitTime);
			}
			videoTrackBar.CursorValueStep=1L;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void UpdateDateTimeFields()
		{
			dateLabel.Text=document.Date;
			info2DetailTextBox.Text=document.Time;
		}

		/// <summary>
		/// Ignored while suppressChanged is set or when the document has no video files.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetChanged(bool isChanged)
		{
			if (!suppressChanged && document.VideoFilesPresent) {
				document.SetChanged(isChanged);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EnableSaveButton(bool enable)
		{
			saveButton.Enabled=enable;
		}

		/// <summary>
		/// True means the caller may proceed. With no video files or no changes it is true; Yes
		/// returns Save's result, No discards and returns true, and Cancel returns false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool ConfirmSaveChanges()
		{
			if (document.VideoFilesPresent && document.GetChanged()) {
				DialogResult result;
				if ((result=Utilities.ShowMessage(this,"SaveChangesTitle","SaveChangesMsg",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Exclamation)) == DialogResult.Yes) {
					return Save(false);
				}
				if (result == DialogResult.No) {
					return true;
				}
				return false;
			}
			return true;
		}

		#endregion

		#region Properties

		public int VideoPanelsCount {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return videoPanels.Count; }
		}
		public List<IVideoPanel> VideoPanels
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{return videoPanels;}
		}

		public bool PlayingMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return playingMode; }
		}

		/// <summary>
		/// Reports recording only outside playing mode. The setter does nothing in playing mode and
		/// stops recording only when the record button is disabled. Errors from starting or
		/// stopping are swallowed.
		/// </summary>
		public bool RecordingInProgress
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return playingMode == false && isRecording;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				try {
					if (playingMode == true)
						return;

					if (value == true) {
						StartRecording(null);
					} else {
						if (recordButton.Enabled == false)
							StopRecording();
					}
				} catch {}
			}
		}

		public bool Playing
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return isPlaying; }
		}
		public MixingModes MixingMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return mixingMode; }
		}

		public uint CurrMainMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return mainMode; }
		}

		public int CurrPointedStream
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return pointedStream; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { pointedStream = value; }
		}
		public int CurrNbStream
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return streamCount; }
		}
		public NormRect[] StreamRect
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return streamRects; }
		}
		/// <summary>
		/// Writes both mode fields through out parameters; CurrMainMode reflects the result
		/// afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GetMixingSubMode()
		{
			GetMixingModes(out mainMode, out subMode);
		}

		public CMeasureArray Measures
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return document.itsMeasures; }
		}
		public float CurrentTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (float)currentTime; }
		}

		/// <summary>
		/// nuVideo indexes SyncOffsets directly, and the offset is narrowed to float.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public float GetVideoOffset(int nuVideo)
		{
			return (float)document.SyncOffsets[nuVideo];
		}
		public int NbVideo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return document.NbVideo; }
		}

		public ProjectorCalibForm ProjectorCalibrationForm
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return projectorCalibForm; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { projectorCalibForm = value; }
		}
		public int FillingVideoIdx
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return fillingVideoIdx; }
		}

		/// <summary>
		/// In playing mode or with DirectShow, the frame comes from that video's graph. Otherwise
		/// the GenICam panel's bitmap is cloned, so the caller owns its copy. Returns null when
		/// there is no graph or the panel is not a GenICam panel.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Image GetCurrentImage(int nuVideo)
		{
			if (playingMode || Preferences.Capture.DirectShowUsedToCapture) {
				DSGraph graph = GetGraph(nuVideo);
				if (graph != null)
					return graph.GetCurrentImage();
			} else {
				// try to use the one provided by Genicam
				GenICamPanel vp = videoPanels[nuVideo] as GenICamPanel;
				if (vp != null)
					return (Bitmap)vp.CameraBitmap.Clone();
			}
			return null;
		}

		public CDocument Document
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return document;
			}
		}

		public ToolTip ToolTip
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return toolTip;
			}
		}

		public bool HideMeasures
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return hideMeasures; }
		}

		#endregion
	}
}
