/*
 * Builds and updates the video panel's right-click menu, handles its item clicks, and routes mouse
 * and Escape-key input to mixing, marker, measuring and zoom/pressure handling. CreateContextMenu
 * attaches a Cine2DContextMenu and subscribes ContextMenu_Opening. Each time that menu opens,
 * BuildContextMenu appends the items, and the handler then copies the current flip, volume,
 * projector and pressure state into them. A player menu goes through UpdatePlayerContextMenu
 * instead, which trims it and appends the same items without the projector and pressure entries.
 * The mouse overrides act only while videoMixer.PlayingMode is set. The menu-item fields are
 * cached between builds, except the capture and copy items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DraleTix;
using Ralralin.Document_Forms.Markers;
using Ralralin.EmbeddedRsrc;
using Ralralin.Measure;
using Ralralin.UserControls;
namespace Ralralin
{
	public partial class VideoPanel : Panel, ICineContainer, IVideoPanel
	{
			/// <summary>
			/// Checks the sub-item whose index equals the numeric value of
			/// cameraGraph.GainAutoMode, so the submenu order must follow the enum order. For
			/// example, a mode value of 2 checks the third item and unchecks the rest. Every
			/// drop-down item must be a ToolStripMenuItem, because the 'as' cast would give null
			/// and Checked would throw. With no camera graph, every sub-item is only disabled.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void GainAutoModeMenu_DropDownOpening(object sender, EventArgs e)
			{
				if (cameraGraph != null)
				{

					int toolStripMenuItemToBeChecked = (int)cameraGraph.GainAutoMode;
					for (int i = 0; i < gainAutoModeMenuItem.DropDownItems.Count; i++)
					{
						(gainAutoModeMenuItem.DropDownItems[i] as ToolStripMenuItem).Checked = (i == toolStripMenuItemToBeChecked);
						gainAutoModeMenuItem.DropDownItems[i].Enabled = true;
					}
				}
				else
					for (int i = 0; i < gainAutoModeMenuItem.DropDownItems.Count; i++) gainAutoModeMenuItem.DropDownItems[i].Enabled = false;
			}

			/// <summary>
			/// Toggles gain boost on the graph carried by the clicked VideoCaptureGraphMenuItem,
			/// not on cameraGraph. Any other sender, or an item with no graph, is ignored.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void GainBoostMenuItem_Click(object sender, EventArgs e)
			{

				if (sender is VideoCaptureGraphMenuItem)
				{
					VideoCaptureGraph vG = (sender as VideoCaptureGraphMenuItem).VideoCaptureGraph;
					if (vG != null)
					{
						vG.GainBoostEnabled = !vG.GainBoostEnabled;
					}
				}
			}
			/// <summary>
			/// Works like the gain-mode handler. The item at the index of
			/// cameraGraph.WhiteBalanceMode is checked, and all items are disabled when there is no
			/// camera graph.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WhiteBalanceModeMenu_DropDownOpening(object sender, EventArgs e)
			{
				if (cameraGraph != null)
				{
					int toolStripMenuItemToBeChecked = (int)cameraGraph.WhiteBalanceMode;
					for (int i = 0; i < whiteBalanceModeMenuItem.DropDownItems.Count; i++)
					{
						(whiteBalanceModeMenuItem.DropDownItems[i] as ToolStripMenuItem).Checked = (i == toolStripMenuItemToBeChecked);
						whiteBalanceModeMenuItem.DropDownItems[i].Enabled = true;
					}
				}
				else
					for (int i = 0; i < whiteBalanceModeMenuItem.DropDownItems.Count; i++) whiteBalanceModeMenuItem.DropDownItems[i].Enabled = false;
			}

			/// <summary>
			/// Flips the image of the graph held by the clicked item, as in
			/// GainBoostMenuItem_Click. The panel's own videoGraph is not touched here.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void CameraFlipVerticalMenuItem_Click(object sender, EventArgs e)
			{
				if (sender is VideoCaptureGraphMenuItem)
				{
					VideoCaptureGraph vG = (sender as VideoCaptureGraphMenuItem).VideoCaptureGraph;
					if (vG != null)
					{
						vG.FlipVertical = !vG.FlipVertical;
					}
				}
			}
			/// <summary>
			/// Horizontal counterpart of CameraFlipVerticalMenuItem_Click, acting on the graph
			/// carried by the sender.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void CameraFlipHorizontalMenuItem_Click(object sender, EventArgs e)
			{

				if (sender is VideoCaptureGraphMenuItem)
				{
					VideoCaptureGraph vG = (sender as VideoCaptureGraphMenuItem).VideoCaptureGraph;
					if (vG != null)
					{
						vG.FlipHorizontal = !vG.FlipHorizontal;
					}
				}
			}

			/// <summary>
			/// Raises PhotoCapturedEvent with the current frame. Exceptions from reading
			/// CurrentImage or from any subscriber are swallowed, so a failed capture shows nothing
			/// to the user.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void CapturePhotoMenuItem_Click(object sender, EventArgs e)
			{
				try
				{
					OnPhotoCaptured(new PhotoEventArgs(CurrentImage));

				}
				catch { }
			}

			/// <summary>
			/// Puts CurrentImage on the clipboard. Any failure is ignored, including a busy
			/// clipboard or a null image.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void CopyImageMenuItem_Click(object sender, EventArgs e)
			{
				try
				{

					Clipboard.SetImage(CurrentImage);
				}
				catch { }
			}


			//the event for the form which can listen to this event
			public event EventHandler<PhotoEventArgs> PhotoCapturedEvent;
			
			//Our OVERRIDEABLE FUNCTION WRAPPING THE Invoke for the PhotoCaptured event
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected virtual void OnPhotoCaptured(PhotoEventArgs photoEventArgs)
			{
				// The handler is copied to a local first, so a subscriber removed between the null
				// check and Invoke cannot cause a null call.
				var localhanlder = PhotoCapturedEvent;
				if (localhanlder != null)
				{

					localhanlder.Invoke(this, photoEventArgs);
				}
			}

			/// <summary>
			/// Both property-dialog items do nothing until a camera graph exists.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void EditCameraPropertiesMenuItem_Click(object sender, EventArgs e)
			{
				if (cameraGraph != null) cameraGraph.EditProperties();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void EditPinCapturePropertiesMenuItem_Click(object sender, EventArgs e)
			{
				if (cameraGraph != null) cameraGraph.EditPinCaptureProperties();
			}


		/// <summary>
		/// Removes every item above index 2, so the caller's first three entries survive each
		/// rebuild. The capture and copy items are disposed because BuildContextMenu always creates
		/// them anew. mixerHasAlreadyBeOpened must be false only on the first call; otherwise
		/// ContextMenu_Opening would be subscribed again and run once per subscription.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdatePlayerContextMenu(ContextMenuStrip playerContextMenu, bool mixerHasAlreadyBeOpened)
		{
			for (int i = playerContextMenu.Items.Count - 1; i > 2; i--) playerContextMenu.Items.RemoveAt(i);
			if (capturePhotoMenuItem != null)
			{
				capturePhotoMenuItem.Dispose();
				capturePhotoMenuItem = null;
			}
			if (copyImageMenuItem != null)
			{
				copyImageMenuItem.Dispose();
				copyImageMenuItem = null;
			}

			BuildContextMenu(playerContextMenu, true);
			if (!mixerHasAlreadyBeOpened)
			{
				playerContextMenu.Opening += new CancelEventHandler(ContextMenu_Opening);
			}
		}
		/// <summary>
		/// Appends this panel's items to contextMenu, or to a new menu when it is null, and returns
		/// that menu. playerMenu is stored in isPlayerContextMenu, which ContextMenu_Opening reads
		/// afterwards. Except for capture and copy, each item is created and given its handler only
		/// while its field is null. This keeps a rebuild from attaching a second Click handler. On
		/// any exception the menu is disposed, even when the caller supplied it, and null is
		/// returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private ContextMenuStrip BuildContextMenu(ContextMenuStrip contextMenu, bool playerMenu)
		{
			isPlayerContextMenu = playerMenu;
			// The assignment records whether this call created the menu. A supplied menu gets a
			// separator first, to part its existing entries from these.
			if (contextMenuCreated = (contextMenu == null))
			{
				contextMenu = new ContextMenuStrip();
			}
			else
			{
				contextMenu.Items.Add(new ToolStripSeparator());
			}


			try
			{
				capturePhotoMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3364)), Ralralin.Properties.Resources.Photo);
				capturePhotoMenuItem.Click += new EventHandler(CapturePhotoMenuItem_Click);
				contextMenu.Items.Add(capturePhotoMenuItem);

				copyImageMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3386)), Ralralin.Properties.Resources.Copy);
				copyImageMenuItem.Click += new EventHandler(CopyImageMenuItem_Click);
				contextMenu.Items.Add(copyImageMenuItem);

				if (flipHorizontalMenuItem == null)
				{
					flipHorizontalMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3324)), Ralralin.Properties.Resources.FlipH);
					flipHorizontalMenuItem.Click += new EventHandler(FlipHorizontalMenuItem_Click);
				}
				contextMenu.Items.Add(flipHorizontalMenuItem);

				if (flipVerticalMenuItem == null)
				{
					flipVerticalMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3344)), Ralralin.Properties.Resources.FlipV);
					flipVerticalMenuItem.Click += new EventHandler(FlipVerticalMenuItem_Click);
				}
				contextMenu.Items.Add(flipVerticalMenuItem);

				contextMenu.Items.Add(new ToolStripSeparator());

				if (volumeMenuItem == null)
				{
					volumeMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24036)), Ralralin.Properties.Resources.SoundOn);


					{
						// The graph's volume is divided by 100 with integer truncation; for
						// example, -2550 gives -25. A result below -50 is replaced by 0, so -8000
						// starts the slider at 0. The slider is built only once, together with
						// volumeMenuItem.
						int vol0 = videoGraph.GetVolume(streamIndex) / 100;
						volumeSlider = new SliderValueToolStrip(Orientation.Vertical, -50, 0, vol0 < -50 ? 0 : vol0, 1, 1, 10);
						volumeSlider.ValueFormat = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24062);
						volumeSlider.ValueChanged += new EventHandler<ValueEventArgs>(VolumeSlider_ValueChanged);
						volumeMenuItem.DropDownItems.Add(volumeSlider);
					}
				}
				contextMenu.Items.Add(volumeMenuItem);

				// Only the non-player menu gets the projector item and the pressure items.
				if (playerMenu == false)
				{
					contextMenu.Items.Add(new ToolStripSeparator());

					if (videoProjectorsMenuItem == null)
					{
						videoProjectorsMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24078)));
						videoProjectorsMenuItem.Image = Ralralin.Properties.Resources.VideoProjector;
						videoProjectorsMenuItem.Click += new EventHandler(VideoProjectorsMenuItem_Click);
					}
					contextMenu.Items.Add(videoProjectorsMenuItem);

					AddPressuresMenuItems(contextMenu);
				}


				return contextMenu;
			}
			catch 
			{
				if (contextMenu != null) contextMenu.Dispose();
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void VolumeSlider_ValueChanged(object sender, ValueEventArgs e)
		{
			// Multiplies by 100, the inverse of the division used when the slider is filled. A
			// slider value of -25 sets a volume of -2500.
			videoGraph.SetVolume(streamIndex, volumeSlider.Value * 100);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FlipVerticalMenuItem_Click(object sender, EventArgs e)
		{
			// Flips the panel's own stream and repaints at once, so the change shows without
			// waiting for the next frame.
			videoGraph.FlipVertically(streamIndex);
			Refresh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FlipHorizontalMenuItem_Click(object sender, EventArgs e)
		{

			videoGraph.FlipHorizontally(streamIndex);
			Refresh();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CreateContextMenu()
		{
			// The panel's ContextMenuStrip becomes the Cine2DContextMenu, and its Opening event
			// drives the rebuild done by ContextMenu_Opening.
			cineContextMenu = new Cine2DContextMenu(this, cineDocument);
			ContextMenuStrip = cineContextMenu as ContextMenuStrip;
			ContextMenuStrip.Opening += new CancelEventHandler(ContextMenu_Opening);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ContextMenu_Opening(object sender, CancelEventArgs e)
		{
			// Only a Cine2DContextMenu is rebuilt on opening. BuildContextMenu has just set
			// isPlayerContextMenu to false, so the projector and pressure states are synced for
			// it. For a player menu, the flip and volume items below must already exist from an
			// earlier BuildContextMenu call.
			if (sender is Cine2DContextMenu)
			{
				Cine2DContextMenu cmenu = sender as Cine2DContextMenu;
				BuildContextMenu(cmenu, false);
				if (isPlayerContextMenu == false)
				{
					videoProjectorsMenuItem.Enabled = HasVideoProjector;
					videoProjectorsMenuItem.Checked = VideoProjectorsVisible;
					DoOnContextMenuOpening_Pressures();
				}
			}

			// Flip items are enabled only when the graph supports flipping, and are checked from
			// the flip state of this panel's stream.
			flipHorizontalMenuItem.Enabled = videoGraph.SupportFlipHorizontal;
			flipHorizontalMenuItem.Checked = videoGraph.IsFlipHorizontally(streamIndex);

			flipVerticalMenuItem.Enabled = videoGraph.SupportFlipVertical;
			flipVerticalMenuItem.Checked = videoGraph.IsFlipVertically(streamIndex);

			// Volume is offered only when the stream has audio and the form is not muted. The
			// slider is reloaded only when the graph is not muted, so while muted it keeps its
			// last value.
			volumeMenuItem.Enabled = (videoGraph.AudioPresent) && !VideoForm.Mute;
			if (!videoGraph.Mute)
			{
				int vol1 = videoGraph.GetVolume(streamIndex) / 100;
				volumeSlider.Value = vol1;
			}

			e.Cancel = false;
		}
		/// <summary>
		/// Toggles projector visibility and ignores any exception from the setter. The Checked mark
		/// is recomputed the next time the menu opens.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void VideoProjectorsMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				VideoProjectorsVisible = !VideoProjectorsVisible;
			}
			catch { }
		}
		/// <summary>
		/// Adds a separator, then the pressures item, the display item and the enforce-vertical
		/// item. The display item's four sub-items are attached only on the call that creates it.
		/// Later calls re-add the display item, which keeps its existing sub-items.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddPressuresMenuItems(ContextMenuStrip contextMenu)
		{
			contextMenu.Items.Add(new ToolStripSeparator());

			if (pressuresMenuItem == null)
			{
				pressuresMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24136)));
				pressuresMenuItem.Click += new EventHandler(PressuresMenuItem_Click);
			}
			contextMenu.Items.Add(pressuresMenuItem);

			if (pressuresDisplayMenuItem == null)
			{
				pressuresDisplayMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24162)));
				pressuresDisplayMenuItem.Image = Ralralin.Properties.Resources.Pressures;
				contextMenu.Items.Add(pressuresDisplayMenuItem);

				if (copMenuItem == null)
				{
					copMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24200)));
					copMenuItem.Click += new EventHandler(CoPMenuItem_Click);
				}
				pressuresDisplayMenuItem.DropDownItems.Add(copMenuItem);


				if (allPressuresMenuItem == null)
				{
					allPressuresMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24220)));
					allPressuresMenuItem.Click += new EventHandler(AllPressuresMenuItem_Click);
				}
				pressuresDisplayMenuItem.DropDownItems.Add(allPressuresMenuItem);

				if (endPressuresLinesMenuItem == null)
				{
					endPressuresLinesMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24258)));
					endPressuresLinesMenuItem.Click += new EventHandler(EndPressuresLinesMenuItem_Click);
				}
				pressuresDisplayMenuItem.DropDownItems.Add(endPressuresLinesMenuItem);

				if (currPressuresMenuItem == null)
				{
					currPressuresMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24278)));
					currPressuresMenuItem.Click += new EventHandler(CurrPressuresMenuItem_Click);
				}
				pressuresDisplayMenuItem.DropDownItems.Add(currPressuresMenuItem);

			}
			else contextMenu.Items.Add(pressuresDisplayMenuItem);


			if (enforceVerticalPressuresMenuItem == null)
			{
				enforceVerticalPressuresMenuItem = new ToolStripMenuItem(GetLocalizedText(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(24316)));
				enforceVerticalPressuresMenuItem.Click += new EventHandler(EnforceVerticalPressuresMenuItem_Click);
			}
			contextMenu.Items.Add(enforceVerticalPressuresMenuItem);

			UpdatePressuresMenuItemsEnabled();

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool UpdatePressuresMenuItemsEnabled()
		{
			// All three top-level pressure items are enabled only when the document has a footscan
			// and a video projector is present. The display item's sub-items cannot be reached
			// while it is disabled.
			bool isv = cineDocument.footscan != null && HasVideoProjector;
						pressuresMenuItem.Enabled = pressuresDisplayMenuItem.Enabled = enforceVerticalPressuresMenuItem.Enabled = isv;
			return isv;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void DoOnContextMenuOpening_Pressures()
		{
			// Refreshes the enabled state before copying each pressure display flag into its
			// item's check mark. This keeps the menu current with flags changed elsewhere.
			UpdatePressuresMenuItemsEnabled();

			pressuresMenuItem.Checked = PressuresAndFPressurePlatesVisible;
			copMenuItem.Checked = CoPVisible;
			allPressuresMenuItem.Checked = AllPressuresVisible;
			endPressuresLinesMenuItem.Checked = EndPressuresLinesVisible;
			currPressuresMenuItem.Checked = CurrPressuresVisible;

			enforceVerticalPressuresMenuItem.Checked = EnforceVerticalPressures;

		}
			/// <summary>
			/// Each pressure handler below flips one display property and swallows exceptions from
			/// its setter. Check marks are only refreshed by DoOnContextMenuOpening_Pressures on
			/// the next opening.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void EnforceVerticalPressuresMenuItem_Click(object sender, EventArgs e)
			{
				try
				{
					EnforceVerticalPressures = !EnforceVerticalPressures;
				}
				catch { }
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void CurrPressuresMenuItem_Click(object sender, EventArgs e)
			{
				try
				{
					CurrPressuresVisible = !CurrPressuresVisible;
				}
				catch { }
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void EndPressuresLinesMenuItem_Click(object sender, EventArgs e)
			{
				try
				{
					EndPressuresLinesVisible = !EndPressuresLinesVisible;
				}
				catch { }
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void AllPressuresMenuItem_Click(object sender, EventArgs e)
			{
				try
				{
					AllPressuresVisible = !AllPressuresVisible;
				}
				catch { }
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void CoPMenuItem_Click(object sender, EventArgs e)
			{
				try
				{
					CoPVisible = !CoPVisible;
				}
				catch { }
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void PressuresMenuItem_Click(object sender, EventArgs e)
			{
				try
				{
					PressuresAndFPressurePlatesVisible = !PressuresAndFPressurePlatesVisible;
				}
				catch { }
			}








			/// <summary>
			/// Focus is taken so that later key presses, such as Escape, reach OnKeyDown.
			/// lastMousePoint gives OnMouseMove a starting point.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnMouseDown(MouseEventArgs e)
			{
				Focus();
				lastMousePoint = new System.Drawing.Point(e.X, e.Y);

				if (videoMixer.PlayingMode)
				{
					DSGraph da = videoGraph as DSGraph;
					da.GetVideoSize();

					// Ratio of the video rectangle to the panel size. For example, 1280x720 over a
					// 640x360 panel gives 2.0 for each axis.
					videoScaleX = (float)_videoRect.Width / (float)Size.Width;
					videoScaleY = (float)_videoRect.Height / (float)Size.Height;

					// In mixing mode a press only starts a mixing drag. Otherwise
					// _measurePointIndex is reset to 0, which OnMouseUp tests later.
					if (videoMixer.MixingMode != MixingModes.None)
					{
						mixingDragActive = true;
						mixingDragStart = lastMousePoint;
					}
					else
					{
						_measurePointIndex = 0;

						// While input is locked, only a warning sound is played. Without a marker
						// tool, the press goes to measuring or to zoom/pressure handling,
						// depending on MeasureMode.
						if (mouseInputLocked)
						{
							Utilities.PlaySound(kSound.Warning);
						}
						else if (activeMarkerTool == null)
						{
							if (videoMixer.MeasureMode != StaticMeasure.MeasureModes.None)
							{
								MouseDown_Measure(e);
							}
							else
							{
								MouseDown_ZoomingOrPressures(e);
								zoomingOrPressuresDragging = true;
							}
						}

						// Runs after the branches above, so an active marker tool receives the
						// press even while input is locked.
						if (activeMarkerTool != null) activeMarkerTool.OnMouseDown(new System.Drawing.Point(e.X, e.Y));
					}
				}
				base.OnMouseDown(e);
			}

			/// <summary>
			/// Mixing mode forwards every move. Otherwise the handlers run only when the point
			/// differs from lastMousePoint, so repeated events at the same spot are dropped.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (videoMixer.PlayingMode)
				{
					Point mousePoint = new Point(e.X, e.Y);

					if (videoMixer.MixingMode != MixingModes.None)
					{
						MouseMove_Mixing(mousePoint);

					}
					else if (lastMousePoint.Equals(mousePoint) == false)
					{
						// A marker tool takes the move first. Otherwise
						// MouseMove_zoomingOrPressures gets it, and the drag continues only when
						// that call returns false and a zoom/pressure drag began on mouse-down.
						if (activeMarkerTool != null) activeMarkerTool.OnMouseMove(new System.Drawing.Point(e.X, e.Y));
						else if (MouseMove_zoomingOrPressures(e) == false && zoomingOrPressuresDragging)
						{
							MouseMove_continuedZoomingOrPressures(mousePoint);
						}
						lastMousePoint = mousePoint;
					}
				}
				base.OnMouseMove(e);
			}

			/// <summary>
			/// Ends whichever interaction OnMouseDown began. A mixing drag also resets the cursor.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (videoMixer.PlayingMode)
				{
					if (videoMixer.MixingMode != MixingModes.None)
					{
						mixingDragActive = false;
						Cursor = System.Windows.Forms.Cursors.Default;
					}
					else if (activeMarkerTool != null) MouseUp_MarkerTool(e);
					else
					{
						// A nonzero _measurePointIndex, which mouse-down set to 0, chooses
						// MouseUp_StartupErrorsSup. The drag flag is then cleared, so later moves
						// stop dragging.
						if (_measurePointIndex != 0) MouseUp_StartupErrorsSup(new System.Drawing.Point(e.X, e.Y));
						else
							MouseUp_StartupErrors(e);
						zoomingOrPressuresDragging = false;
					}
				}

				base.OnMouseUp(e);
			}

			/// <summary>
			/// The cursor is chosen in priority order: mixing sub-mode, zoom in, zoom out, other
			/// measure modes, calibration-point entry, then zoom state.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnMouseEnter(EventArgs e)
			{
				if (videoMixer.PlayingMode)
				{
					if (videoMixer.MixingMode != MixingModes.None)
					{
						// Divide mode shows a hand cursor and Mix mode a horizontal split. PIP and
						// any other mode keep the default cursor.
						videoMixer.GetMixingSubMode();
						if (videoMixer.CurrMainMode == MIXER_MODE.Divide)
						{
							Cursor = System.Windows.Forms.Cursors.Hand;
						}
						else if (videoMixer.CurrMainMode == MIXER_MODE.PIP)
						{
							Cursor = System.Windows.Forms.Cursors.Default;
						}
						else if (videoMixer.CurrMainMode == MIXER_MODE.Mix)
						{
							Cursor = System.Windows.Forms.Cursors.HSplit;
						}
						else
						{
							Cursor = System.Windows.Forms.Cursors.Default;
						}
					}
					else if (videoMixer.MeasureMode == StaticMeasure.MeasureModes.ZoomIn)
					{
						// The zoom cursors appear only while zooming is still possible, that is,
						// before the maximum zoom or while zoomRatio is below 1.0.
						if (maxZoomReached == false) Cursor = EmbedUtils.GetCursor(CursorsEmbedded.ZoomIn); else Cursor = System.Windows.Forms.Cursors.Default;
					}
					else if (videoMixer.MeasureMode == StaticMeasure.MeasureModes.ZoomOut)
					{
						if (zoomRatio < 1.0f) Cursor = EmbedUtils.GetCursor(CursorsEmbedded.ZoomOut); else Cursor = System.Windows.Forms.Cursors.Default;
					}
					else if (videoMixer.MeasureMode != StaticMeasure.MeasureModes.None)
					{
						Cursor = System.Windows.Forms.Cursors.Cross;
					}
					else if (videoMixer.EnterCalibPtsMode)
					{
						Cursor = System.Windows.Forms.Cursors.Cross;
					}
					else if (zoomRatio < 1.0f)
					{
						Cursor = System.Windows.Forms.Cursors.Hand;
					}
					else
					{
						Cursor = System.Windows.Forms.Cursors.Default;
					}
				}
				base.OnMouseEnter(e);
			}

			/// <summary>
			/// Unlike the other mouse overrides, this one does not test PlayingMode. Leaving the
			/// panel in any mixing mode restores the default cursor.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnMouseLeave(EventArgs e)
			{
				if (videoMixer.MixingMode != MixingModes.None)
				{
					Cursor = System.Windows.Forms.Cursors.Default;
				}
				base.OnMouseLeave(e);
			}

			/// <summary>
			/// Recomputes the scale ratios from the graph's video size. A 720x576 video in a
			/// 360x288 panel gives 2.0 on each axis. videoGraph must be a DSGraph here. A zero
			/// panel width gives an infinite ratio, since float division does not throw.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnSizeChanged(EventArgs e)
			{
				if (videoGraph != null)
				{
					DSGraph da = videoGraph as DSGraph;
					Size _GetVideoSize = da.GetVideoSize();

					videoScaleX = (float)_GetVideoSize.Width / (float)Size.Width;
					videoScaleY = (float)_GetVideoSize.Height / (float)Size.Height;
				}
				base.OnSizeChanged(e);
			}

			/// <summary>
			/// Modifier-key state is read from videoMixer, so every panel sees the same Shift and
			/// Ctrl state.
			/// </summary>
			private bool ShiftKeyDown
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return videoMixer.ShiftKeyDown; }
			}
			private bool CtrlKeyDown
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return videoMixer.CtrlKeyDown;
				}
			}
			private bool CtrlShiftKeysDown
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return videoMixer.CtrlShiftKeysDown;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void CtrlShiftKeysClear() { videoMixer.CtrlShiftKeysClear(); }

			/// <summary>
			/// Only Escape is handled here, and every key still passes to the base class.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void OnKeyDown(KeyEventArgs e)
			{
				if (e.KeyData == Keys.Escape)
				{
					ESCAPE_Related(e);
				}

				base.OnKeyDown(e);
			}

			/// <summary>
			/// Each Escape cancels one thing, in this order: the active marker tool, the pending
			/// marker tool, measure points, then calibration points. With both measure and
			/// calibration points present, the first press clears the measure points and the second
			/// clears the calibration points. e.Handled is set only when something was cancelled.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ESCAPE_Related(KeyEventArgs e)
			{
				if (activeMarkerTool != null)
				{
					// The tool gets OnEscape before it is disposed and the field is cleared, so
					// later mouse events no longer reach it.
					activeMarkerTool.OnEscape();
					activeMarkerTool.Dispose();
					activeMarkerTool = null;
					e.Handled = true;
				}
				else if (pendingMarkerTool != null)
				{
					pendingMarkerTool.OnEscape();
					pendingMarkerTool.Dispose();
					pendingMarkerTool = null;
					e.Handled = true;
				}
				else if (measurePointsCount > 0)
				{
					// The count is reset here as well as the points being cleared, so the next
					// Escape moves on to the next branch.
					ClearMeasurePoints(true);
					measurePointsCount = 0;
					e.Handled = true;
				}
				else if (calibPointsCount > 0)
				{
					ClearCalibPoints(true);
					calibPointsCount = 0;
					e.Handled = true;
				}
			}
		}
	}
