using System;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using NR4B;
using DraleTix;
using Ralralin.Utility_classes;
using Ralralin.Document_Forms.Markers;
using Ralralin.Measure;
using Ralralin.Pref;

using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Ralralin {
	public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
	{
		/// <summary>
		/// The drag effect depends on folderDropAccepted, which this handler only reads.
		/// Folder_DragDrop acts only when the effect is Link, so a refused drag ends with no
		/// action.
		/// </summary>
		private void Folder_DragOver(object sender, DragEventArgs e) {
			e.Effect = folderDropAccepted ? DragDropEffects.Link : DragDropEffects.None;
		}

		/// <summary>
		/// Each dropped path that is an existing directory is passed to OpenFolder in drop order.
		/// Plain files and missing paths are skipped, so dropping two folders opens both.
		/// </summary>
		private void Folder_DragDrop(object sender, DragEventArgs e) {
			if (e.Effect == DragDropEffects.Link && e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] strArrays = e.Data.GetData(DataFormats.FileDrop) as string[];
				if (strArrays != null) {
					foreach (string str in strArrays) {
						if (!System.IO.Directory.Exists(str))
							continue;
						OpenFolder(str);
					}
				}
			}
		}

		private void Photo_DragEnter(object sender, DragEventArgs e) {
            // The flag is cleared first so that an accepted earlier drag cannot carry over to this
            // one. Only the first dropped path is checked, and its extension is lowercased before
            // the lookup: "Shot.JPG" is matched as ".jpg" against Preferences.ImageExtensions.
            photoDropAccepted = false;
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (data.Length != 0 && System.IO.File.Exists(data[0])) {					
					string ext = System.IO.Path.GetExtension(data[0]).ToLower();
					if (Preferences.ImageExtensions.Contains(ext)) {
                        photoDropAccepted = true;
                    }
                }
            }
        }

		private void Photo_DragOver(object sender, DragEventArgs e) {
            // Copy is offered only when Photo_DragEnter accepted the drag. Photo_DragDrop then
            // requires the Copy effect before it loads anything.
            e.Effect = photoDropAccepted ? DragDropEffects.Copy : DragDropEffects.None;
        }

		private void Photo_DragDrop(object sender, DragEventArgs e) {
			// The file's existence is checked again at drop time. Loading goes through SetPhoto,
			// so a dropped photo becomes an undo command like the other photo sources.
			if (e.Effect == DragDropEffects.Copy && e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (data.Length != 0 && System.IO.File.Exists(data[0])) {
                    SetPhoto(GifWriter.ImageFromFile(data[0]));
                }
            }
		}

		private void PhotoContextMenu_Opening(object sender, CancelEventArgs e) {
            // Camera item N is enabled only when at least N video panels exist. This matches index
            // N-1 used by TakePhotoFromCamera: with two panels, cameras 1 and 2 are enabled and 3
            // and 4 are not.
            deletePhotoMenuItem.Enabled = document.PhotoPresent;
            photoFromCamera1MenuItem.Enabled = videoPanels.Count >= 1;
            photoFromCamera2MenuItem.Enabled = videoPanels.Count >= 2;
            photoFromCamera3MenuItem.Enabled = videoPanels.Count >= 3;
            photoFromCamera4MenuItem.Enabled = videoPanels.Count >= 4;
            pastePhotoMenuItem.Enabled = Clipboard.ContainsImage();
        }

		/// <summary>
		/// Appends Copy and Paste to photoContextMenu. Each call creates new items and subscribes
		/// new handlers, so calling it twice would add the pair twice.
		/// </summary>
		private void BuildPhotoContextMenu() {
			copyPhotoMenuItem = new ToolStripMenuItem(Utilities.GetString("Copier"), Properties.Resources.Copy);
			copyPhotoMenuItem.Click += CopyPhotoMenuItem_Click;
			pastePhotoMenuItem = new ToolStripMenuItem(Utilities.GetString("Coller"), Properties.Resources.GetPasteImage());
			pastePhotoMenuItem.Click += PastePhotoMenuItem_Click;
			photoContextMenu.Items.AddRange(new ToolStripItem[]{
				copyPhotoMenuItem, pastePhotoMenuItem});
		}

        private void LoadPhotoMenuItem_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves the current photo unchanged.
            if (openPhotoDialog.ShowDialog() == DialogResult.OK)
                SetPhoto(GifWriter.ImageFromFile(openPhotoDialog.FileName));
        }

        private void PhotoFromCamera1MenuItem_Click(object sender, EventArgs e)
        {
            // The four camera items map to zero-based panel indices 0 to 3.
            TakePhotoFromCamera(0);
        }

        private void PhotoFromCamera2MenuItem_Click(object sender, EventArgs e)
        {
            TakePhotoFromCamera(1);
        }

        private void PhotoFromCamera3MenuItem_Click(object sender, EventArgs e)
        {
            TakePhotoFromCamera(2);
        }

        private void PhotoFromCamera4MenuItem_Click(object sender, EventArgs e)
        {
            TakePhotoFromCamera(3);
        }

        private void DeletePhotoMenuItem_Click(object sender, EventArgs e)
        {
            // Passes null through SetPhoto. The Photo setter treats null as "no photo" and shows
            // the default picture.
            SetPhoto((Image)null);
        }

        private void PastePhotoMenuItem_Click(object sender, EventArgs e)
        {
            // Any failure while reading the clipboard or recording the change is ignored, and the
            // photo stays as it was.
            try
            {
                SetPhoto(Clipboard.GetImage());
            }
            catch { }
        }

        private void CopyPhotoMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetImage(photoPictureBox.Image);
        }

		public System.Drawing.Image GetPhoto() { return photoPictureBox.Image; }
        public System.Drawing.Image Photo
        {
            get { return photoPictureBox.Image; }
            set
            {
                // The image being replaced is disposed before the new one is assigned, so the box
                // never keeps a disposed image.
                if(photoPictureBox.Image != null)
                    photoPictureBox.Image.Dispose();
                if (value != null)
                {
                    // A clone is stored, so the caller keeps ownership of the image it passed in
                    // and may dispose it.
                    photoPictureBox.Image = (Image)value.Clone();
                    document.SetPhoto(true);
                }
                else
                {
                    document.SetPhoto(false);
                    // With no photo, the document is flagged as having none and the box shows the
                    // preferences' default photo instead of being empty.
                    photoPictureBox.Image = Preferences.Generalities.GetDefaultPhoto();
                }
                // Every assignment copies the displayed image to the clipboard, including the
                // default photo after a delete.
                Clipboard.SetImage(photoPictureBox.Image);
            }
        }

		public void SetPhoto(System.Drawing.Image photo)
		{
            // Each photo change is recorded as an undo command. Any exception from building or
            // adding the command is swallowed.
            try
			{
                UndoCmd_SetPhoto usp = new UndoCmd_SetPhoto(this, photo);
                undoManager.AddUndoCommand(usp);
			}
			catch {}
		}

		private void OnPhotoTaken(object sender, PhotoEventArgs e) 
        {
            Utilities.PlaySound(kSound.Completed2);
            SetPhoto(e.Photo);
        }

        /// <summary>
        /// Frames come first from a classic DirectShow graph for the index. If there is none, they
        /// come from a GenICam panel at that index. An index out of range or a failed grab falls
        /// into the empty catch, and the sound and SetPhoto happen only when an image was obtained.
        /// </summary>
        private void TakePhotoFromCamera(int index)
        {
            Image image = null;
            try {
                DSGraph graph;
                if ((graph = GetClassicDcGraph(index)) != null)
                    image = graph.GetCurrentImage();
                else {
                    GenICamPanel gipan = videoPanels[index] as GenICamPanel;
                    if (gipan != null)
                        image = gipan.CurrentImage;
                }
                if (image != null)
                {
                    Utilities.PlaySound(kSound.Completed2);
                    SetPhoto(image);
                }
            } catch { }
        }

		private void TimeEventButton_Click(object sender, EventArgs e) {	ShowOrAddTimeEvent(false); }
		public void ShowOrAddTimeEvent(bool alwaysCreateTE)	
        {
            // If the window is already open, an event is added. Otherwise the window is opened,
            // and an event is added only when alwaysCreateTE is true. The toolbar button passes
            // false, so its first click only opens the window.
            bool ok = (timeEventsWindow != null);
            if (!ok) 
                ShowTimeEventsWindow();
			if (ok || alwaysCreateTE)
			{
				// Playback adds at the cursor time, and a running recording adds at the live time.
				// In any other state no event is created.
				if (playbackMode)
                    AddTimeEvent();
				else if (RecordingInProgress)
                    AddTimeEventRT();
			}
		}

		public Time_Events.TimeEvent AddTimeEvent()
		{ 
			// The new event's index is the count before it is added, and its time is currentTime
			// narrowed to float. Reordering after the add keeps the array sorted even when the
			// cursor is earlier than existing events.
			Time_Events.TimeEvent te = new Time_Events.TimeEvent(document.itsTimeEventArray.Count, (float)currentTime, 
                document.NbVideo);
			document.itsTimeEventArray.Add(te);
			document.itsTimeEventArray.ReorderTimeEvent();
			SetChanged(true);
			return te;
		}

		public Time_Events.TimeEvent AddTimeEventRT()
		{ 
			Time_Events.TimeEvent te = null;
			if (captureGraphs != null && captureGraphs.Count > 0)
			{
				// Tps is the frame period in milliseconds; at 25 fps it is 40.
				double tiRelat, Tps = 1000.0/captureGraphs[0].FrameRate, 
					cfc = captureGraphs[0].CurrentFramesCount;
				// When the first graph reports a frame count, the time is count × period: frame
				// 100 at 40 ms gives 4000 ms.
				if (cfc >= 0)
					tiRelat = cfc * Tps;
				else
                {
                    // Without a frame count, the elapsed time since the session start is truncated
                    // down to a whole frame. For example, 1234 ms / 40 = 30.85, which becomes 30 ×
                    // 40 = 1200 ms.
                    tiRelat = DateTime.Now.Subtract(captureSession.StartTime).TotalMilliseconds;
                    tiRelat = (int)(tiRelat / Tps) * Tps;
				}
				te = new Time_Events.TimeEvent(document.itsTimeEventArray.Count, (float)tiRelat, captureGraphs.Count);
				// One image is pushed per capture graph, in graph order, so image i belongs to
				// camera i.
				foreach(VideoCaptureGraph g in captureGraphs)
					te.PushImage(g.GetCurrentImage());
				document.itsTimeEventArray.Add(te);
			}
			else if(genICamCameras != null && videoPanels.Count > 0)
			{
				GenICamPanel gicampan = videoPanels[0] as GenICamPanel;
				if(gicampan != null)
				{
					// The GenICam path takes the frame period from the first panel's camera and
					// always uses wall-clock time truncated to whole frames, as above.
					double Tps = 1000f/gicampan.GenICamera.FrameRate;
                    double tiRelat = DateTime.Now.Subtract(captureSession.StartTime).TotalMilliseconds;
                    tiRelat = (int)(tiRelat / Tps) * Tps;
                    te = new Time_Events.TimeEvent(document.itsTimeEventArray.Count, (float)tiRelat, videoPanels.Count);
					foreach(GenICamPanel m in videoPanels)
						te.PushImage(m.CurrentImage);
					document.itsTimeEventArray.Add(te);
				}
			}
			// Returns null when neither capture graphs nor GenICam cameras are available.
			return te;
		}

        private void ImportTimeEvents()
        {
            Time_Events.ImportTEForm dlg = new Time_Events.ImportTEForm(document.Duration, document.FramePeriod,
                document.GetCurrentTime(), document.NbVideo);
            dlg.InitialDirectory = Preferences.Pressures.defaultPressuresFolder;
            dlg.CursorMove += ImportForm_CursorMove;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // An imported event replaces any existing event with the same short name. The
                // cursor is moved to the event's time so UpdateTEImages can grab frames there.
                // With forceUpdate false, only videos whose image is not yet updated are filled.
                foreach (Time_Events.TimeEvent te in dlg.ImportedTimeEvents)
                {
                    Time_Events.TimeEvent existTe;
                    if ((existTe = document.itsTimeEventArray.FindByShortName(te.ShortName)) != null)
                        document.itsTimeEventArray.Remove(existTe);
                    SetCurrentTime((double)te.Time);
                    UpdateTEImages(te, false);
                    document.itsTimeEventArray.Add(te);
                    document.itsTimeEventArray.ReorderTimeEvent();
                }
                // The document is marked changed once, after all imports. A cancelled dialog
                // changes nothing.
                SetChanged(true);
                ShowTimeEventsWindow();
            }
        }

        private void ImportForm_CursorMove(object sender, Time_Events.TimeCursorEventArg e)
        {
            // Lets the import dialog move the playback cursor while it is open.
            SetCurrentTime(e.Time);
        }

        public Time_Events.TimeEventsWindow GetTimeEventsWindow()
		{ return timeEventsWindow; }

		public void ShowTimeEventsWindow()
		{
			// The window is created only once. VerifyTEsImages runs after Show because it reads
			// timeEventsWindow, which must be non-null.
			if (timeEventsWindow == null)
			{
				timeEventsWindow = new Time_Events.TimeEventsWindow();
				timeEventsWindow.RegisterDoc(document);
				timeEventsWindow.Show();
				VerifyTEsImages();
			}
			else timeEventsWindow.BringToFront();
		}

		public void SetTimeEventsWindow(System.Windows.Forms.Form aForm)
		{ timeEventsWindow = aForm as Time_Events.TimeEventsWindow; }

		public void VerifyTEsImages()
		{
			// The user is asked only when images are shown and at least one event has images
			// awaiting an update. Answering Yes regrabs them and refreshes the window.
			if (timeEventsWindow.ImagesShowed() && document.itsTimeEventArray.CountTEWithImagesToUpdate() != 0)
				if (Utilities.ShowError("Le document contient au moins des images de specimen qui doivent être mises à jour. Désirez-vous effectuer cette mise à jour maintenant?", 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					UpdateTEsImages();
					timeEventsWindow.Refresh();
				}
		}

		public void UpdateTEsImages()
		{
			GetCurrentTime();
			// The search starts from -1, and each NextTEWithImagesToUpdate call continues after
			// the previous index until it returns a negative value.
			int ix = -1;
			while ((ix = document.itsTimeEventArray.NextTEWithImagesToUpdate(ix)) >= 0)
			{
				Time_Events.TimeEvent te = document.itsTimeEventArray[ix];
				// For each event, the form seeks with the preference delay and then blocks the UI
				// thread another 100 ms before grabbing frames.
				SetCurrentTime((double)te.Time, Preferences.Play.DelayAfterTimeEventPositionning);
				Thread.Sleep(100);
				UpdateTEImages(te);
			}
			// After the loop, the view returns to the frame at currentTime.
			ShowFrameAt(currentTime);
		}

		public void UpdateTEImages(Time_Events.TimeEvent te, bool forceUpdate = true)
		{
			try
			{
				// With forceUpdate true, every video's image is overwritten. Each graph is cast to
				// DSGraph, and the first failure silently skips the remaining videos.
				for (int i = 0; i < document.NbVideo; i++)
					if (forceUpdate || !te.ImageUpdated(i))
                        te.SetImage(i, ((DSGraph)videoGraphs[i]).GetCurrentImage());
			}
			catch { }
		}

		private void MeasureDropDown_Opening(object sender, EventArgs e) {
			// The target item, the calibration items and the left-button item are each created
			// lazily once. Because of this, reopening the drop-down does not duplicate them.
			if(measureTargetMenuItem == null) {
				measureDropDownButton.DropDownItems.Add(new ToolStripSeparator());
				measureTargetMenuItem = new ToolStripMenuItem();
				measureTargetMenuItem.Click += MeasureTargetMenuItem_Click;
				measureDropDownButton.DropDownItems.Add(measureTargetMenuItem);
			}
			// The image and text name the other target, the one a click switches to: while
			// measuring on capture, the item offers on-screen measuring.
			measureTargetMenuItem.Image = measureOnCapture ? Properties.Resources.Measure
				: Properties.Resources.GetMeasureOnCaptureImage();
			measureTargetMenuItem.Text = measureOnCapture ? Utilities.GetString(CategoryMess.Info, "Mesurer à l'écran")
				: Utilities.GetString(CategoryMess.Info, "Mesurer sur capture");
			AddCalibMenuItems();
			if(leftButtonUsageMenuItem == null) {
				measureDropDownButton.DropDownItems.Add(new ToolStripSeparator());
				leftButtonUsageMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "Usages bouton de gauche"));
				leftButtonUsageMenuItem.Image = Properties.Resources.GetLeftButtonUsageImage();
				measureDropDownButton.DropDownItems.Add(leftButtonUsageMenuItem);
			}
			// The item's Enabled state is assigned from Data2DPresent inside the condition. The
			// submenu is rebuilt only when 2D data is present.
			if(leftButtonUsageMenuItem.Enabled = document.Data2DPresent) {
				CineContextMenu.BuidLeftButtonUsageMenu(leftButtonUsageMenuItem);
			}
		}

		private void MeasureTargetMenuItem_Click(object sender, EventArgs e) {
			// Flips the target and refreshes each panel. Every panel is cast to VideoPanel.
			measureOnCapture = !measureOnCapture;
			foreach(IVideoPanel videoPanel in videoPanels)
				((VideoPanel)videoPanel).Refresh();
		}

		private void OnLeftButtonUsageChanged(LeftButtonUsages usage) {
			// Setting MeasureMode to None also resets the left-button usage and the icon. For the
			// listed usages the icon then shows that usage.
			StaticMeasure.MeasureModes lastMeasureMode = measureMode;
			MeasureMode = StaticMeasure.MeasureModes.None;
			switch(usage) {
			case LeftButtonUsages.MarkerExchange:
				measureDropDownButton.Image = Properties.Resources.GetMarkerExchangeImage();
				break;
			case LeftButtonUsages.StickDesing:
				measureDropDownButton.Image = Properties.Resources.GetStickDesignImage();
				break;
			case LeftButtonUsages.Angles3Pts:
				measureDropDownButton.Image = Properties.Resources.GetAngles3PtsImage();
				break;
			case LeftButtonUsages.AngleH:
				measureDropDownButton.Image = Properties.Resources.GetAngleHImage();
				break;
			case LeftButtonUsages.AngleV:
				measureDropDownButton.Image = Properties.Resources.GetAngleVImage();
				break;
			default:
				// For any other usage the earlier mode is written straight to the field. The
				// setter's icon and usage changes are not repeated.
				measureMode = lastMeasureMode;
				break;
			}
		}

		public Ralralin.Measure.StaticMeasure.MeasureModes MeasureMode {
			get { return measureMode; }
			set {
				// A repeated value is ignored unless calibration-points mode is active. In that
				// case the set still runs and ends that mode.
				if(!calibPointsMode && measureMode == value) {
					return; // Nothing change
				}
				calibPointsMode = false;
				measureMode = value;
				// Choosing any measure mode returns the left button to view control.
				CineContextMenu.LeftButtonUsage = LeftButtonUsages.ViewControl;
				switch(value) {
				// Values with no case keep the current button image.
				default:
					break;
				case StaticMeasure.MeasureModes.None:
					measureDropDownButton.Image = noMeasureMenuItem.Image;
					break;
				case StaticMeasure.MeasureModes.ZoomIn:
					measureDropDownButton.Image = zoomInMenuItem.Image;
					break;
				case StaticMeasure.MeasureModes.ZoomOut:
					measureDropDownButton.Image = zoomOutMenuItem.Image;
					break;
				case StaticMeasure.MeasureModes.HorizRef:
					measureDropDownButton.Image = horizRefMenuItem.Image;
					break;
				case StaticMeasure.MeasureModes.Distance:
					measureDropDownButton.Image = distanceMenuItem.Image;
					break;
				case StaticMeasure.MeasureModes.Angle3P:
					measureDropDownButton.Image = angle3PMenuItem.Image;
					break;
				case StaticMeasure.MeasureModes.Angle2V:
					measureDropDownButton.Image = angle2VMenuItem.Image;
					break;
				case StaticMeasure.MeasureModes.AngleH:
					measureDropDownButton.Image = angleHMenuItem.Image;
					break;
				case StaticMeasure.MeasureModes.AngleV:
					measureDropDownButton.Image = angleVMenuItem.Image;
					break;
				}
			}
		}

		private void NoMeasureMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.None;
		}

		private void ZoomInMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.ZoomIn;
		}

		private void ZoomOutMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.ZoomOut;
		}

		private void HorizRefMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.HorizRef;
		}

		private void DistanceMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.Distance;
		}

		private void Angle3PMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.Angle3P;
		}

		private void Angle2VMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.Angle2V;
		}

		private void AngleHMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.AngleH;
		}

		private void AngleVMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.AngleV;
		}

		private void AddCalibMenuItems() {
			// Only the camera item is preceded by a separator. The projector item follows it
			// directly.
			if(cameraCalibPointsMenuItem == null) {
				measureDropDownButton.DropDownItems.Add(new ToolStripSeparator());
				cameraCalibPointsMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "Calibrage points des caméras"));
				cameraCalibPointsMenuItem.Image = Properties.Resources.GetCameraCalibImage();
				cameraCalibPointsMenuItem.Click += CameraCalibPointsMenuItem_Click;
				measureDropDownButton.DropDownItems.Add(cameraCalibPointsMenuItem);
			}
			if(projectorCalibPointsMenuItem == null) {
				projectorCalibPointsMenuItem = new ToolStripMenuItem(Utilities.GetString(CategoryMess.Info, "Calibrage points du projecteur"));
				projectorCalibPointsMenuItem.Image = Properties.Resources.GetProjectorCalibImage();
				projectorCalibPointsMenuItem.Click += ProjectorCalibPointsMenuItem_Click;
				measureDropDownButton.DropDownItems.Add(projectorCalibPointsMenuItem);
			}
		}

		public bool EnterCalibPtsMode
		{ get => calibPointsMode; }

		private void CameraCalibPointsMenuItem_Click(object sender, EventArgs e) {
			MeasureMode = StaticMeasure.MeasureModes.None;
			// The flag is set after MeasureMode because that setter clears calibPointsMode.
			// Reversing the two lines would leave the mode off.
			calibPointsMode = true;
			measureDropDownButton.Image = Properties.Resources.GetCameraCalibImage();
		}

		private void ProjectorCalibPointsMenuItem_Click(object sender, EventArgs e) {
			Document_Forms.ViewForms.ProjectorCalibForm.ShowProjectorCalibForm(this, videoPanels);
		}

		public Measure.MeasuresWindow GetMeasuresWindow() { return measuresWindow; }

		public void ShowMeasuresWindow()
		{
			if (measuresWindow == null)
			{
				measuresWindow = new Measure.MeasuresWindow();
				measuresWindow.RegisterDoc(document);
				// The window is shown with this form as owner and created once. Later calls only
				// bring it to the front.
				measuresWindow.Show(this);
			}
			else measuresWindow.BringToFront();
		}
	}
}
