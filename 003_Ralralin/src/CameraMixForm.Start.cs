using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Drawing.Printing;
using System.Windows.Forms;
using DraleTix;
using Ralralin.Document_Forms.Markers;
using Ralralin.Pref;
using Ralralin.Utility_classes;

namespace Ralralin
{
    // The start of the main window: what the lost resources of the designer part held (texts and
    // layout), the controls it has no place for, and the set-up the constructors and OnShown call.
    public partial class CameraMixForm
    {
        private bool firstInterfaceInitDone;

        /// <summary>
        /// the resources of InitializeComponent (texts, places, images of the form); when the form has none,
        /// the controls keep their defaults and InitializeControls gives texts and places
        /// </summary>
        private sealed class FormResources : ComponentResourceManager
        {
            public FormResources(Type type) : base(type)
            {
            }

            /// <summary>
            /// A missing resource leaves the control as it is, instead of throwing.
            /// </summary>
            public override void ApplyResources(object value, string objectName, CultureInfo culture)
            {
                try
                {
                    base.ApplyResources(value, objectName, culture);
                }
                catch (MissingManifestResourceException)
                {
                }
            }

            public override object GetObject(string name)
            {
                try
                {
                    return base.GetObject(name);
                }
                catch (MissingManifestResourceException)
                {
                    // Callers receive null for a missing object and must accept it.
                    return null;
                }
            }

            public override string GetString(string name)
            {
                try
                {
                    return base.GetString(name);
                }
                catch (MissingManifestResourceException)
                {
                    return null;
                }
            }
        }

        /// <summary>the images of a list from the resources, or count blank placeholders</summary>
        private static void SetImageStream(ImageList list, object stream, int count)
        {
            // Null or any other type falls back to placeholders, so the image indexes used
            // elsewhere still point at an image.
            ImageListStreamer streamer = stream as ImageListStreamer;
            if (streamer != null)
            {
                list.ImageStream = streamer;
                return;
            }
            for (int i = 0; i < count; i++)
            {
                Bitmap image = new Bitmap(list.ImageSize.Width, list.ImageSize.Height);
                using (Graphics g = Graphics.FromImage(image))
                    g.DrawRectangle(Pens.Gray, 1, 1, image.Width - 3, image.Height - 3);
                list.Images.Add(image);
            }
        }

        /// <summary>texts, docking and the extra items the resources of InitializeComponent would have given</summary>
        private void InitializeControls()
        {
            // Paired with ResumeLayout(true) at the end, so the many bounds and docks are laid out
            // once.
            SuspendLayout();
            Text = Utilities.GetProductName();
            ClientSize = new Size(1024, 720);
            MinimumSize = new Size(640, 480);
            mainMenuStrip.Dock = DockStyle.Top;
            statusStrip.Dock = DockStyle.Bottom;
            toolStripContainer.Dock = DockStyle.Fill;
            mainSplitContainer.Dock = DockStyle.Fill;
            infoTabControl.Dock = DockStyle.Fill;
            detailsGroupBox.Dock = DockStyle.Fill;
            browseSplitContainer.Dock = DockStyle.Fill;
            browseSplitContainer.Orientation = Orientation.Horizontal;
            itemsTreeView.Dock = DockStyle.Fill;
            itemGroupBox.Dock = DockStyle.Fill;
            cameraGroupBox.Dock = videoGroupBox.Dock = DockStyle.Bottom;
            cameraGroupBox.Height = videoGroupBox.Height = 96;
            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;

            // menus: File, Edit, Play, Capture, View, Analysis, Help
            SetTexts(new ToolStripItem[] { fileMenuItem, imageMenuItem, drawingMenuItem, copyMenuItem, viewMenuItem, analysisMenuItem, exportMenuItem },
                "&File", "&Edit", "&Play", "&Capture", "&View", "&Analysis", "&Help");
            // Texts are given by position in the array, not by the item's name. For example,
            // imageMenuItem receives "&Edit".
            SetTexts(new ToolStripItem[] { fileSaveMenuItem, fileMenuItem2, fileMenuItem3, fileSettingsMenuItem, fileMenuItem5, fileMenuItem6, fileMenuItem7, fileDeleteListMenuItem, fileMenuItem9 },
                "&Save", "&Open...", "&Import movies...", "P&roperties", "Page set&up...", "Print pre&view", "&Print...", "Pre&ferences...", "&Close");
            SetTexts(new ToolStripItem[] { imageCutMenuItem, imageMenuItem2, imageCopyMenuItem, imageCopyAllMenuItem, imageSaveAsMenuItem },
                "&Undo", "&Redo", "Cu&t", "&Copy", "&Paste");
            SetTexts(new ToolStripItem[] { drawingBackColorMenuItem, drawingBorderColorMenuItem, drawingDeleteMenuItem, drawingNewZoneMenuItem, drawingDistanceMenuItem, drawingRulerMenuItem, drawingDeleteAllMenuItem },
                "&Play", "P&ause", "Previous frame", "Next frame", "Slower", "Faster", "Normal speed");
            SetTexts(new ToolStripItem[] { copyBackColorMenuItem, copyBorderColorMenuItem, copyMenuItem1, copyMenuItem2, copyMenuItem3, copyMenuItem4, copyMenuItem5, copyEditMenuItem },
                "&Start", "S&top", "&Record", "S&napshot", "Camera settings", "Device settings", "Capture options...", "Tracking settings...");
            SetTexts(new ToolStripItem[] { viewMenuItem1, viewMenuItem2, viewMenuItem3, viewMenuItem4, viewMenuItem5, viewMenuItem6, spareMenuItem, stopRecordingToolStripMenuItem, quickSummaryMenuItem },
                "1:1", "3:4", "1:2", "3:8", "1:4", "Maximum", "Record screen", "Stop recording", "Video summary");
            SetTexts(new ToolStripItem[] { viewDropletMenuItem, analysisMenuItem1, analysisMenuItem2, analysisVideoMenuItem, analysisMeasureMenuItem, analysisNewZoneMenuItem, viewMeasureMenuItem, analysisMarkMenuItem, analysisMenuItem3, analysisMenuItem4 },
                "Photo", "Time events...", "Add a time event", "Synchronize the videos...", "Measures...", "Close the measures windows", "Definitions", "Screen recording zone", "Pressures...", "Video summary");
            SetTexts(new ToolStripItem[] { exportCopyMenuItem, exportKmzMenuItem, exportRerunMenuItem, exportXlsMenuItem, exportPolygonMenuItem },
                "&Help", "&Support...", "&Register...", "&Update...", "&About...");
            SetTexts(new ToolStripItem[] { dropletEditMenuItem, dropletMenuItem1, dropletMenuItem2, dropletMenuItem3, dropletMenuItem4, dropletCaptureMenuItem },
                "Load a photo...", "Photo from camera 1", "Photo from camera 2", "Photo from camera 3", "Photo from camera 4", "Delete the photo");
            SetTexts(new ToolStripItem[] { freeHandMenuItem, arrowMenuItem, pencilMenuItem, lineMenuItem, distanceMenuItem, ellipseMenuItem, circleMenuItem, textMenuItem, noteMenuItem },
                "No measure", "Zoom in", "Zoom out", "Horizontal reference", "Distance", "Angle (3 points)", "Angle (2 vectors)", "Horizontal angle", "Vertical angle");
            SetTexts(new ToolStripItem[] { markMenuItem, lengthMenuItem, semiCircleMenuItem }, "Markers...", "Sticks...", "Dynamic measures...");
            SetTexts(new ToolStripItem[] { treeDeleteMenuItem, captureCameraMenuItem, captureAttributeMenuItem, captureMenuItem2, captureDataMenuItem, captureMenuItem4 },
                "Add a folder...", "Default folder", "New folder", "Rename", "Delete", "Remove from the list");
            SetTexts(new ToolStripItem[] { listModifyMenuItem, listExcelMenuItem, listOptionsMenuItem, listOption1MenuItem, listOption2MenuItem, listOption3MenuItem, listOption4MenuItem },
                "Open", "Delete", "Open a video: ", "Video 1", "Video 2", "Video 3", "Video 4");
            SetTexts(new ToolStripItem[] { optionsMenuItem, optionsMenuItem1, optionsMenuItem2, optionsMenuItem3, optionsMenuItem4, picturesMarkMenuItem, picturesCopyMenuItem },
                "Pilot video", "Video 1", "Video 2", "Video 3", "Video 4", "Bring to front", "Send to back");
            // tool bars
            SetToolTips(new ToolStripItem[] { lightingToolStripButton, configurationToolStripButton, settingsToolStripButton, usersToolStripButton, remoteStartToolStripButton },
                "Camera settings", "Capture options", "Preferences", "Show or hide the information panel", "Remote control server");
            SetToolTips(new ToolStripItem[] { printToolStripButton, saveToolStripButton, openToolStripButton, addToolStripButton, deleteToolStripButton, plusToolStripButton, videoToolStripButton, dropletToolStripDropDownButton, drawToolStripDropDownButton, measureToolStripDropDownButton },
                "Print", "Save", "Open", "Import movies", "Delete the selected test", "Add a time event", "Live capture / playback", "Photo", "Measure mode", "Definitions");
            infoTabControl.TabPages[0].Text = "Test";
            infoTabControl.TabPages[1].Text = "Browse";
            cameraGroupBox.Text = "Capture";
            videoGroupBox.Text = "Videos";

            // details tab: caption, value
            int row = 0;
            // Row n is placed at y = 22 + n × 26, so row 3 is at y = 100.
            foreach (Control[] pair in new[] {
                new Control[] { detailsLabel1, detailsTextBox1 }, new Control[] { detailsLabel5, detailsTextBox2 },
                new Control[] { detailsLabel7, detailsLabel8 }, new Control[] { detailsLabel9, detailsLabel10 },
                new Control[] { detailsLabel11, detailsLabel12 }, new Control[] { detailsLabel13, detailsLabel14 },
                new Control[] { detailsLabel3, detailsLabel2 }, new Control[] { detailsLabel6, detailsRichTextBox },
                new Control[] { detailsLabel4, detailsPictureBox } })
                PlaceRow(pair[0], pair[1], row++);
            SetTexts(new Control[] { detailsLabel1, detailsLabel5, detailsLabel7, detailsLabel9, detailsLabel11, detailsLabel13, detailsLabel3, detailsLabel6, detailsLabel4 },
                "Name:", "Number:", "Date:", "Time:", "Duration:", "Frame rate:", "Videos:", "Comment:", "Photo:");
            // The height must be set before the photo's Top is computed from Bottom.
            detailsRichTextBox.Height = 60;
            detailsPictureBox.Top = detailsRichTextBox.Bottom + 6;
            detailsLabel4.Top = detailsPictureBox.Top;
            detailsPictureBox.Size = new Size(120, 120);
            detailsPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // browse tab: the selected test
            row = 0;
            foreach (Control[] pair in new[] {
                new Control[] { itemLabel1, itemTextBox1 }, new Control[] { itemLabel2, itemTextBox2 },
                new Control[] { itemLabel4, itemLabel5 }, new Control[] { itemLabel6, itemLabel7 },
                new Control[] { itemLabel3, itemRichTextBox }, new Control[] { new Label(), itemPictureBox } })
                PlaceRow(pair[0], pair[1], row++);
            SetTexts(new Control[] { itemLabel1, itemLabel2, itemLabel4, itemLabel6, itemLabel3 }, "Name:", "Number:", "Date:", "Time:", "Comment:");
            itemRichTextBox.Height = 48;
            itemPictureBox.Top = itemRichTextBox.Bottom + 6;
            itemPictureBox.Size = new Size(96, 96);
            itemPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // capture group
            cameraLabel1.Text = "Cameras:";
            cameraLabel1.SetBounds(8, 24, 64, 20);
            cameraNumericUpDown.SetBounds(76, 22, 44, 20);
            // The buttons sit at x = 128, 164, 200 and 236, which leaves x = 272 for the controls
            // after them.
            int x = 128;
            foreach (Control c in new Control[] { cameraButton1, cameraButton2, cameraButton3, cameraButton4 })
            {
                c.SetBounds(x, 18, 32, 32);
                x += 36;
            }
            SetTexts(new Control[] { cameraButton1, cameraButton2, cameraButton3, cameraButton4 }, "Start", "Pause", "Record", "Stop");
            // The controls are placed at 276, 312 and 352 from x = 272.
            gainBackgroundPictureBox.SetBounds(x + 4, 18, 32, 32);
            gainPictureBox.SetBounds(x + 40, 18, 32, 32);
            scaleFloatTextBox.SetBounds(8, 56, 112, 20);
            cameraLabel2.SetBounds(128, 58, 200, 20);
            cameraTextBox.Multiline = true;
            cameraTextBox.SetBounds(x + 80, 14, 260, 76);
            // video group
            soundButton.SetBounds(8, 20, 32, 32);
            videoDropDownButton.SetBounds(44, 20, 32, 32);
            // A left padding of 84 leaves room for the two 32-pixel buttons at 8 and 44, which end
            // at 76.
            videoGroupBox.Padding = new Padding(84, 3, 3, 3);
            videoPanel.Dock = DockStyle.Fill;
            videoStatusLabel.Dock = DockStyle.Top;
            videoTrackBar.Dock = DockStyle.Fill;

            // items the designer part has no place for
            // the screen recording items (the original's Video menu) go in the Play menu, which the recording leaves enabled
            drawingMenuItem.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripSeparator(), spareMenuItem, stopRecordingToolStripMenuItem, quickSummaryMenuItem });
            ToolStripMenuItem importTimeEventsMenuItem = new ToolStripMenuItem("Import time events...");
            importTimeEventsMenuItem.Click += (sender, e) => ImportTimeEvents();
            // The item goes right after "Add a time event". If that item is absent, IndexOf gives
            // -1 and the new item goes first.
            analysisMenuItem.DropDownItems.Insert(analysisMenuItem.DropDownItems.IndexOf(analysisMenuItem2) + 1, importTimeEventsMenuItem);
            // The handlers are attached here, so a second call of InitializeControls would run
            // each of them twice.
            stopRecordingToolStripMenuItem.Click += stopRecordingToolStripMenuItem_Click;
            quickSummaryMenuItem.Click += quickSummaryMenuItem_Click;
            analysisMarkMenuItem.Click += setImageScreenToolStripMenuItem_Click;
            measureContextMenu.Opening += objectsToolStripMenuItem_DropDownOpening;
            optionsContextMenu.Opening += OnContextMenuOpening;
            playToolStripButton.Click += PlayButtonOnClick;
            pauseToolStripButton.Click += PauseButtonOnClick;
            formatToolStripButton.Click += FormatButtonOnClick;
            showHidePanelToolStripButton.Click += ShowHidePanelToolStripButtonOnClick;
            InitPlayback();
            // the sound capture switch beside the capture settings, checked while sound capture is on
            audioButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            audioButton.Text = audioButton.ToolTipText = "Sound capture";
            audioButton.Click += OnAudioButtonClick;
            // The button goes right after captureSettingsButton, or first if that button is
            // absent.
            setupToolStrip.Items.Insert(setupToolStrip.Items.IndexOf(captureSettingsButton) + 1, audioButton);
            UpdateAudioButtonImage();
            itemsTreeView.AllowDrop = true;
            itemsTreeView.DragEnter += Folder_DragEnter;
            itemsTreeView.DragOver += Folder_DragOver;
            itemsTreeView.DragDrop += Folder_DragDrop;
            // Only created when absent, so an existing collection keeps its content.
            if (nameList3 == null)
                nameList3 = new System.Collections.Specialized.StringCollection();
            ResumeLayout(true);
            // Runs after layout, so the width is the real one. 280 is applied only while Panel2
            // keeps more than its minimum size.
            if (mainSplitContainer.Width - mainSplitContainer.Panel2MinSize > 280)
                mainSplitContainer.SplitterDistance = 280;
        }

        /// <summary>sound capture on or off; the live DirectShow cameras are built again, taking or leaving their microphones</summary>
        private void OnAudioButtonClick(object sender, EventArgs e)
        {
            ToggleAudioCapture();
            // Only DirectShow graphs are rebuilt. With GenICam, or with no graph yet, the setting
            // alone changes.
            if (Preferences.Capture.DirectShowUsedToCapture && captureGraphs.Count > 0)
            {
                DisposeCaptureGraphs(false);
                StartVideoPanels(false);
            }
        }

        private static void SetTexts(ToolStripItem[] items, params string[] texts)
        {
            for (int i = 0; i < items.Length; i++)
                items[i].Text = texts[i];
        }

        private static void SetTexts(Control[] controls, params string[] texts)
        {
            for (int i = 0; i < controls.Length; i++)
                controls[i].Text = texts[i];
        }

        private static void SetToolTips(ToolStripItem[] items, params string[] texts)
        {
            // Text equals the tool tip, so an image-only button still has a name.
            for (int i = 0; i < items.Length; i++)
                items[i].ToolTipText = items[i].Text = texts[i];
        }

        private static void PlaceRow(Control caption, Control value, int row)
        {
            // Caption and value share a row. The caption is moved down 3 pixels so its text lines
            // up with the 22-pixel value box.
            int y = 22 + row * 26;
            caption.SetBounds(8, y + 3, 72, 20);
            value.SetBounds(84, y, 160, 22);
            // TextBoxBase includes RichTextBox. These values stretch with the group's width.
            if (value is TextBoxBase)
                value.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            // Only a caption without a parent is added, as for the blank Label of the browse tab.
            if (caption.Parent == null && value.Parent != null)
                value.Parent.Controls.Add(caption);
        }

        private void Folder_DragEnter(object sender, DragEventArgs e)
        {
            // Accepted when at least one dropped path is a folder. A drop of files only is
            // refused.
            folderDropAccepted = false;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
                    folderDropAccepted |= System.IO.Directory.Exists(path);
        }

        /// <summary>end of InitializeForm: the state the controls start in</summary>
        private void FinishInitialization()
        {
            UpdateToolStripZOrder();
            // The capture panel is hidden only when DirectShow captures and the device list is
            // known to be empty. A null list keeps it shown.
            capturePanel.Visible = !Preferences.Capture.DirectShowUsedToCapture || videoDeviceNames == null || videoDeviceNames.Count > 0;
            displayPanel.Visible = !capturePanel.Visible;
            cameraTextBox.Visible = false;
            statusProgressBar.Visible = false;
            lblSequence.Visible = false;
            videoStatusLabel.Text = "";
            lastSize = ClientSize;
            // Cleared last, so UpdateCommands calls made during start-up do nothing until now.
            bypassCommandUpdate = false;
        }

        /// <summary>shows a new, empty document</summary>
        private void InitNewDocument()
        {
            ShowParams();
            if (undoManager != null)
                undoManager.ClearUndoRedo();
            resetTrackBarLimits = true;
            // Marked unchanged last, after the steps above, so a new document does not start as
            // modified.
            document.SetChanged(false);
        }

        /// <summary>shows the document read by the constructor; its videos are opened by FirstInterfaceInit</summary>
        private void ApplyDocument()
        {
            ShowParams();
            ShowInterceptions();
            resetTrackBarLimits = true;
        }

        /// <summary>shows the document state: title, file name, size mode and commands</summary>
        private void UpdateDisplay(bool setSizeMode)
        {
            if (setSizeMode)
            {
                // The old mode is unchecked before the preference is read, so only one size item
                // stays checked.
                CheckSizeModeItem(sizeMode, CheckState.Unchecked);
                sizeMode = Preferences.Generalities.SizeMode;
                CheckSizeModeItem(sizeMode, CheckState.Checked);
                sizeModeItem = GetSizeModeItem(sizeMode);
                zoomFactor = Preferences.Generalities.GetSizeFactor(sizeMode);
            }
            // For a file named run1.xml, the title becomes the product name followed by " - run1".
            Text = document.FileName == null ? Utilities.GetProductName()
                : Utilities.GetProductName() + " - " + System.IO.Path.GetFileNameWithoutExtension(document.FileName);
            statusLabel.Text = document.FileName ?? "";
            UpdateCommands(true);
        }

        /// <summary>first time the window is shown: folders, palettes, menus, then the videos or the cameras</summary>
        private void FirstInterfaceInit()
        {
            if (firstInterfaceInitDone)
                return;
            // The flag is set before the work, so a re-entrant call returns at once and a step
            // that throws is not retried.
            firstInterfaceInitDone = true;
            LoadDefaultFolders();
            InitMixModesPalette();
            InitSizeMenu();
            BuildPhotoContextMenu();
            if (document.VideoFilesPresent)
                SetPlayModeAppearence(true, true, true);
            else
                StartVideoDevices(false);
        }

        /// <summary>enables the commands that the mode, the document and the recording allow</summary>
        private void UpdateCommands(bool force)
        {
            // Without force, a pending bypass skips one update and then clears itself.
            if (bypassCommandUpdate && !force)
                return;
            bypassCommandUpdate = false;
            bool videos = document != null && document.VideoFilesPresent;
            drawingMenuItem.Enabled = playingMode && moviesLoaded;
            copyMenuItem.Enabled = !playingMode;
            addToolStripButton.Enabled = fileMenuItem3.Enabled = !isRecording;
            videoToolStripButton.Enabled = !isRecording && (videos || !playingMode);
            // Saving needs both unsaved changes and videos.
            saveButton.Enabled = document != null && document.GetChanged() && videos;
            analysisMenuItem4.Enabled = moviesLoaded;
        }

        /// <summary>lists the DirectShow cameras; no camera is a camera error (no alert on play mode)</summary>
        private void EnumerateVideoDevices()
        {
            RefreshCaptureDevices();
            camError = videoDeviceNames == null || videoDeviceNames.Count == 0;
        }

        /// <summary>opens the GenICam cameras and their panels</summary>
        private void InitializeGenICamCameras(bool showNoControlMessage)
        {
            InitGenICam(true);
            camError = cameraCount == 0;
            recordButton.Enabled = !camError;   // nothing to record until a camera is added (camera count)
            if (camError && showNoControlMessage)
                Utilities.ShowMessage(this, "information", "NoCameraFound", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>builds the DirectShow capture graphs and their panels</summary>
        private void BuildCaptureGraphs()
        {
            StartVideoPanels(false);
        }

        /// <summary>gives a media-control action to all capture graphs</summary>
        private void SetMainMode(int action)
        {
            DoActionOnGraphs(action);
        }

        /// <summary>live mode: capture controls shown, preview running</summary>
        private void LaunchVideo(bool resizeForm)
        {
            UpdateModeAppearence(false);
            isInPlayMode = false;
            capturePanel.Visible = true;
            displayPanel.Visible = false;
            if (Preferences.Capture.DirectShowUsedToCapture)
                DoActionOnGraphs(dsConst.MC_Preview);
            else
                RunLiveGenICamGrabbing(false);
            if (resizeForm)
                ResizeImages(sizeMode);
            UpdateCommands(true);
        }

        /// <summary>GenICam: opens the camera manager again</summary>
        private void ReinitializeVideoSystem(bool showNoControlMessage)
        {
            CloseGenICam();
            InitializeGenICamCameras(showNoControlMessage);
        }

        /// <summary>DirectShow: lists the devices again</summary>
        private void ExtractDirectShowDevicesFromCapture()
        {
            // The flag is raised only during the refresh and lowered after cameraCount is read.
            ignoreCameraCountChange = true;
            RefreshCaptureDevices();
            cameraCount = (int)cameraNumericUpDown.Value;   // the counter kept within the devices: the cameras to open
            ignoreCameraCountChange = false;
        }

        /// <summary>places the tool bars at the front, so that docking lays out the menu and status bar first</summary>
        private void UpdateToolStripZOrder()
        {
            toolStripContainer.BringToFront();
        }

        /// <summary>the tool bars of the top panel follow each other from left to right (Mono puts them all at x = 0)</summary>
        protected override void OnLoad(EventArgs e)
        {
            // The bars are fitted before base.OnLoad, so Load handlers see the bars already
            // placed.
            FitToolStripsInTheirRow();
            base.OnLoad(e);
        }

        private void SetSizeOfAllToolStrip()
        {
            foreach (ToolStrip toolStrip in new ToolStrip[] { mainToolStrip, setupToolStrip })
            {
                // 32-pixel images in a 39-pixel bar.
                toolStrip.ImageScalingSize = new Size(32, 32);
                toolStrip.OverflowButton.DropDown.ImageScalingSize = toolStrip.ImageScalingSize;  // Mono measures an item by the bar holding it: narrower in the overflow menu, it went back to a bar without room
                toolStrip.AutoSize = true;
                toolStrip.Height = 39;  // Mono sizes a tool strip by its set height, not by its images
            }
        }

        /// <summary>
        /// the tool bars keep their one row (the panel is 39 pixels high at most): a bar that passes the window's
        /// width puts its last buttons in its overflow menu, which Mono does only for a bar narrower than its buttons
        /// </summary>
        private void FitToolStripsInTheirRow()
        {
            Utilities.PlaceToolStripsSideBySide(toolStripContainer.TopToolStripPanel);   // under Mono a bar whose width changes goes back to where it was
            // x is the width already taken by the bars to the left.
            int x = 0;
            foreach (Control strip in toolStripContainer.TopToolStripPanel.Controls)
            {
                // The old limit is cleared first, because PreferredSize is bounded by MaximumSize.
                strip.MaximumSize = Size.Empty;
                strip.Width = strip.PreferredSize.Width;   // all the buttons back from the overflow menu, at the width the panel's row gives
                // The width is the smaller of the bar's preferred width and the room left, and at
                // least 1. A height of 0 sets no height limit. For example, with an 800-pixel
                // client, bars preferring 500 and 400 get 500 and 300, and a third bar gets 1.
                strip.MaximumSize = new Size(Math.Max(Math.Min(strip.PreferredSize.Width, ClientSize.Width - x), 1), 0);
                strip.Width = strip.MaximumSize.Width;
                x += strip.Width;
            }
            // Placed again, since the widths changed after the first placement.
            Utilities.PlaceToolStripsSideBySide(toolStripContainer.TopToolStripPanel);
        }

        /// <summary>the print settings of the last session, and the photo shown if it still exists</summary>
        private void RestorePrintConfig(string photoFileName)
        {
            // Any exception ends the block, so a printer error also leaves the photo unloaded.
            try
            {
                if (printerName != null && printerSettings == null)
                {
                    printerSettings = new PrinterSettings { PrinterName = printerName };
                    // A printer that no longer exists is replaced by the default printer.
                    if (!printerSettings.IsValid)
                        printerSettings.PrinterName = Utilities.DefaultPrinter();
                }
                if (pageSettings != null && printerSettings != null)
                    pageSettings.PrinterSettings = printerSettings;
                if (photoFileName != null && System.IO.File.Exists(photoFileName))
                    photoPictureBox.Image = GifWriter.ImageFromFile(photoFileName);
            }
            catch
            {
            }
        }

        private void OnDynamicToolSelected(LeftButtonUsages usage)
        {
            OnLeftButtonUsageChanged(usage);
        }
    }
}
