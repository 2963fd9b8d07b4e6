/*
 * Connects the main form to pressure data, to keyboard playback control and to the browse tree of
 * data folders. Opening pressures either reuses the document's footscan or reads a chosen file
 * into it. It then builds the foot bitmaps and shows a single FootscanForm, which SetFootscanForm
 * and RefreshFootscanForm keep linked to the document. Key handlers share the ctrlPressed,
 * shiftPressed and spaceKeyHandled flags and route arrows, Up, Down, Home and Pause to stepping,
 * speed changes and play or pause. Each folder root in m_dataFolderList gets a FileSystemWatcher,
 * whose events are marshalled to the UI thread and mirrored into itemsTreeView as folder and test
 * nodes.
 */
using Ralralin.Acquisition.AcquisitionDevices;
using Ralralin.Document_Forms.MPU6050;
using Ralralin.Document_Forms.Music;
using Ralralin.Document_Forms.Music.Guitar;
using Ralralin.Document_Forms.Music.Guitar.ScoreEditor;
using Ralralin.Document_Forms.Music.Guitar.ScoreEditor.MusicForms;
using Ralralin.Document_Forms.MusicStand;
using Ralralin.Document_Forms.Pressures;
using Ralralin.Measure;
using Ralralin.Mix.Document;
using Ralralin.Mix.Measures;
using Ralralin.Mix.NoAVI;
using Ralralin.Pref;
using Ralralin.Properties;
using Ralralin.Utility_classes;
using RalralinNRClasses;
using RalralinNRClasses.Camera;
using RalralinNRClasses.FileParts;
using RalralinNRClasses.NoAVI;
using BioMetrics;
using BioRobotics;
using ControlsLib;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using Mix;
using Mix.FileParts;
using NR4B;
using SAGAControlsLib1;
using DraleTix;
using Ralralin.Setup;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using uEye;
using Timer = System.Windows.Forms.Timer;
using Thread = System.Threading.Thread;
using DraleTix.DataOrder;
using Ralralin.Document_Forms.Music.Guitar.ScoreEditor.Chords;
using Ralralin.Document_Forms.Motion;
using RalralinNRClasses.PointingDevices.BLE;
using RalralinNRClasses.NoAVIControl;
using RalralinNRClasses.AcquisitionMain;
using RalralinNRClasses.Pressures;
using RalralinNRClasses.Template;
using RalralinNRClasses.PointingDevices;
using RalralinNRClasses.Electromyo;
using RalralinNRClasses.Rehabilitation2;
using RalralinNRClasses.RobotLib;
using RalralinNRClasses.ExperimentResources;
using RalralinNRClasses.Acquisition;
using RalralinNRClasses.IAADesign;
using RalralinNRClasses.ExperimentContext;
using RalralinNRClasses.Electromyography;
using RalralinNRClasses.EyeTrackingLib.GazeTools;
using RalralinNRClasses.Sensors.Internal;
using CameraMix;

namespace Ralralin
{
    public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
    {
        /// <summary>
        /// Stores the window as a MeasuresWindow. Null clears the field, and a form of any other
        /// type also leaves it null because of the as cast.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public void SetMeasuresWindow(Form aForm)
		{
			if (aForm == null) measuresWindow = null;
            else measuresWindow = aForm as Ralralin.Measure.MeasuresWindow;
		}

        [MethodImpl (MethodImplOptions.NoInlining)]
        private void OpenPressuresItem_Click(object sender, EventArgs e)
        {
            OpenPressures();
        }

        /// <summary>
        /// Shows the footscan the document already holds, or lets the user pick a pressure file and
        /// loads it. Any exception from the dialog, the file reading or the bitmap building is
        /// swallowed without a message.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void OpenPressures()
        {
            if (this.document.footscan != null)
            {
                this.ShowFootscanForm();
            }
            else
            {
                try
                {
                    using (CommonOpenFileDialog commonOpenFileDialog = new CommonOpenFileDialog())
                    {
                        commonOpenFileDialog.Title = Ralralin.Utilities.GetString(CategoryMess.Info, "OpenPressureFileTitle");
                        commonOpenFileDialog.InitialDirectory = Ralralin.Pref.Preferences.Pressures.defaultPressuresFolder;
                        // The using block disposes the dialog. All three filters share one
                        // category label and differ only by extension.
                        commonOpenFileDialog.Filters.Add(new CommonFileDialogFilter(Ralralin.Utilities.GetString("MetroStateFileCategory"), Ralralin.Setup.Paths.mixPressureDataFileExtension));
                        commonOpenFileDialog.Filters.Add(new CommonFileDialogFilter(Ralralin.Utilities.GetString("MetroStateFileCategory"), Ralralin.Setup.Paths.footscanFileExtension));
                        commonOpenFileDialog.Filters.Add(new CommonFileDialogFilter(Ralralin.Utilities.GetString("MetroStateFileCategory"), ".ftspres"));


                        if (commonOpenFileDialog.ShowDialog(this.Handle) == CommonFileDialogResult.Ok)
                        {

                           
                            // Files with the footscan extension are read as binary after a header
                            // check; any other chosen file goes to the Footscan constructor that
                            // takes a file name.
                            if (commonOpenFileDialog.FileName.EndsWith(Ralralin.Setup.Paths.footscanFileExtension))
                            {
                                BinaryReader binaryReader = new BinaryReader(File.Open(commonOpenFileDialog.FileName, FileMode.Open));
                                byte[] array = binaryReader.ReadBytes(4);
                                // Loading goes on only when the first byte matches, the second
                                // byte is one of two values and the fourth byte is at most 1. That
                                // fourth byte is handed to the Footscan reader, and a file failing
                                // the check is ignored.
                                if (array[0] == 66 && (array[1] == 118 || array[1] == 86) && array[3] <= 1)
                                {
                                    this.document.footscan = new Footscan(binaryReader, array[3], Preferences.Pressures.filterSize, Preferences.Pressures.interpolate);
                                    binaryReader.Close();
                                    // With videoFramesOnly set, imageCount is passed as the frame
                                    // count for the bitmaps; otherwise 0 is passed. SetChanged
                                    // then marks the document as changed.
                                    this.document.footscan.BuildFootBitmaps(true, 0, Preferences.Pressures.videoFramesOnly ? (int)this.imageCount : 0);
                                    this.ShowFootscanForm();
                                    this.SetChanged(true);
                                }
                            }
                            else
                            {
                                // The reader is built into a local first, so a file with no steps
                                // never replaces the document's footscan.
                                Footscan footscan = new Footscan(commonOpenFileDialog.FileName, Preferences.Pressures.filterSize, Preferences.Pressures.interpolate);
                                if (footscan.StepsCount == 0)
                                    return;     // not a footscan export: the test stays as it was
                                this.document.footscan = footscan;

                                this.document.footscan.BuildFootBitmaps(true, 0, Preferences.Pressures.videoFramesOnly ? (int)this.imageCount : 0);
                                this.ShowFootscanForm();
                                this.SetChanged(true);
                            }

                            
                        }
                    }
                }
                catch
                {
                }
            }
        }

       

        /// <summary>
        /// Closes the form first, then clears document.footscan before disposing it, so the
        /// document never holds a disposed footscan.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void CloseFootscan()
        {
            if (this.footscanForm != null)
            {
                this.footscanForm.Close();
            }
            Footscan footscan = this.document.footscan;
            if (footscan != null)
            {
                this.document.footscan = null;
                footscan.Dispose();
            }
        }

        [MethodImpl (MethodImplOptions.NoInlining)]
        public FootscanForm GetFootscanForm()
        {
            return this.footscanForm;
        }

        /// <summary>
        /// Only one FootscanForm exists at a time. The first call creates it and registers the
        /// document; later calls just bring it to the front.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public void ShowFootscanForm()
        {
            if (this.footscanForm == null)
            {
                this.footscanForm = new FootscanForm();
                this.footscanForm.RegisterDoc(this.document);
                this.footscanForm.Show();
            }
            else
            {
                this.footscanForm.BringToFront();
            }
        }

        /// <summary>
        /// Passing null forgets the form and detaches the footscan from its FootPanel, so the next
        /// ShowFootscanForm builds a fresh form. Any other form is kept only when it is a
        /// FootscanForm.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public void SetFootscanForm(Form aForm)
        {
            if (aForm == null)
            {
                this.footscanForm = null;
                if (this.document.footscan != null)
                {
                    this.document.footscan.FootPanel = null;
                }
            }
            else
            {
                this.footscanForm = (aForm as FootscanForm);
            }
        }

      


        /// <summary>
        /// Keeps an open footscan form in step with the document: the form closes when the document
        /// has no footscan and is re-registered with the document otherwise. Nothing happens when
        /// no form is open.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void RefreshFootscanForm()
        {
            if (this.footscanForm != null)
            {
                if (this.document.footscan == null)
                {
                    this.footscanForm.Close();
                }
                else
                {
                    this.footscanForm.ChangeRegisteredDoc(this.document);
                }
            }
        }

        /// <summary>
        /// Graph notifications carry in LParam the index of the VideoPlayer they concern. An index
        /// within VideoPlayers makes that player process its events, while an out-of-range index
        /// and every other message go to the base handler. Example: with two players, LParam 1
        /// reaches VideoPlayers[1] and LParam 2 falls through to the base.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        protected override void WndProc(ref Message m)
        {
            bool flag = m.Msg == (long)((ulong)VideoPlayer.mWM_GRAPHNOTIFY);
            if (flag)
            {
                bool flag2 = (int)m.LParam < this.VideoPlayers.Count;
                if (flag2)
                {
                    this.VideoPlayers[(int)m.LParam].ProcessEvent();
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// True only while Shift is flagged and Ctrl is not. CtrlKeyDown is the mirror case and
        /// CtrlShiftKeysDown needs both, so at most one of the three properties is true at once.
        /// </summary>
        public bool ShiftKeyDown
        {
            [MethodImpl (MethodImplOptions.NoInlining)]
            get { return shiftPressed && !ctrlPressed; }
        }

        public bool CtrlKeyDown
        {
            [MethodImpl (MethodImplOptions.NoInlining)]
            get { return ctrlPressed && !shiftPressed; }
        }

        public bool CtrlShiftKeysDown
        {
            [MethodImpl (MethodImplOptions.NoInlining)]
            get { return ctrlPressed && shiftPressed; }
        }

        /// <summary>
        /// OnKeyUp here does not clear the Ctrl and Shift flags; this method resets both.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public void CtrlShiftKeysClear()
        {
            ctrlPressed = shiftPressed = false;
        }

        [MethodImpl (MethodImplOptions.NoInlining)]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Records modifier presses for the three key-state properties.
            if (e.KeyCode == Keys.ShiftKey) shiftPressed = true;
            else if (e.KeyCode == Keys.ControlKey) ctrlPressed = true;

            // Outside playing mode with the record button disabled, Space adds one real-time time
            // event. spaceKeyHandled stays set until OnKeyUp, so the auto-repeated key-downs of a
            // held Space add no further events.
            if (!playingMode && !recordButton.Enabled && e.KeyCode == Keys.Space && !spaceKeyHandled)
            {
                AddTimeEventRT();
                e.Handled = spaceKeyHandled = true;
            }
            base.OnKeyDown(e);
        }

        [MethodImpl (MethodImplOptions.NoInlining)]
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space) { e.Handled = spaceKeyHandled; spaceKeyHandled = false; }  // a time event's key: not a click of the focused button (Mono clicks it on key up)
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Keys are caught here before the focused control sees them. In playing mode each handled
        /// key returns true, so no control also reacts to it; other keys fall through.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (playingMode)
            {
                // While paused, Left and Right step the current time by one and Pause resumes
                // playing.
                if (!isPlaying)
                {
                    switch (keyData & Keys.KeyCode)
                    {
                        case Keys.Left:
                            StepCurrentTime(-1);
                            return true;
                        case Keys.Right:
                            StepCurrentTime(1);
                            return true;
                        case Keys.Pause:
                            PlayVideo();
                            return true;
                            
                    }
                }
                else
                {
                    switch (keyData & Keys.KeyCode)
                    {
                        case Keys.Left:
                        case Keys.Right:
                            // Left and Right reverse the cursor direction only in mixing mode 0,
                            // but the key is consumed in every mode.
                            if (mixingModeIndex == 0)
                            {
                                videoTrackBar.ChangeCursorSens();
                                BroadcastAnimationEvent(this, AnimationEvents.reverse);
                            }
                            return true;
                        case Keys.Up:
                            IncreaseSpeed();
                            return true;
                        case Keys.Down:
                            DecreaseSpeed();
                            return true;
                        case Keys.Home:
                            NormalSpeed();
                            return true;
                        case Keys.Pause:
                            PauseVideo();
                            return true;
                    }
                }
            }
            // Playing mode has already returned for Pause, so this branch handles Pause only
            // outside playing mode. It plays when Play is enabled, otherwise pauses when Pause is
            // enabled, and consumes the key even when neither button is enabled.
            var nnn = keyData & Keys.KeyCode;
            if(nnn == Keys.Pause)
            {
                if (playButton.Enabled)
                {
                    PlayButtonClick(this, null);
                }
                else if (pauseButton.Enabled)
                    PauseButtonClick(this, null);
                    
                return true;
            }


            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Multiplies the play rate by 1.1 on each call, so 1.0 becomes 1.1 and then 1.21.
        /// DecreaseSpeed multiplies by 0.9, so one step up and one step down give 0.99; only
        /// NormalSpeed returns the rate to exactly 1.0.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public void IncreaseSpeed()
        {
            // In a mixing mode other than 0, playback is stopped while the rate changes and
            // restarted afterwards.
            if (playingMode && isPlaying && mixingModeIndex != 0)
                StopPlaying();
            // Reads as (few enough videos and videos play themselves) or auto-play disabled. In
            // that case each VideoPlayer gets the new rate directly; otherwise the track bar
            // changes its own playback rate, with -1 here and 1 in DecreaseSpeed.
            if (document.NbVideo <= Ralralin.Pref.Preferences.Play.MaxSimulAutoPlayVideo && Ralralin.Pref.Preferences.Play.VideosPlayThemselves || !videoTrackBar.AutoPlayEnabled)
            {
                _playRate *= 1.1;
                foreach (VideoPlayer item in videoPlayers)
                    item.SetRate(_playRate);
            }
            else
                videoTrackBar.IncOrDecPlaybackRate(-1);
            if (playingMode && isPlaying && mixingModeIndex != 0)
                StartPlaying();
        }

        /// <summary>
        /// Same stop, choose and restart steps as IncreaseSpeed, with a factor of 0.9, so 1.0
        /// becomes 0.9 and then 0.81.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public void DecreaseSpeed()
        {
            if (playingMode && isPlaying && mixingModeIndex != 0)
                StopPlaying();
            if (document.NbVideo <= Ralralin.Pref.Preferences.Play.MaxSimulAutoPlayVideo && Ralralin.Pref.Preferences.Play.VideosPlayThemselves || !videoTrackBar.AutoPlayEnabled)
            {
                _playRate *= .9;
                foreach (VideoPlayer item in videoPlayers)
                    item.SetRate(_playRate);
            }
            else
                videoTrackBar.IncOrDecPlaybackRate(1);
            if (playingMode && isPlaying && mixingModeIndex != 0)
                StartPlaying();
        }

        /// <summary>
        /// Resets the rate to exactly 1.0 on the players, or asks the track bar for its normal
        /// rate, with the same stop, choose and restart steps as IncreaseSpeed.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public void NormalSpeed()
        {
            if (playingMode && isPlaying && mixingModeIndex != 0)
                StopPlaying();
            if (document.NbVideo <= Ralralin.Pref.Preferences.Play.MaxSimulAutoPlayVideo && Ralralin.Pref.Preferences.Play.VideosPlayThemselves || !videoTrackBar.AutoPlayEnabled)
            {
                _playRate = 1.0;
                foreach (VideoPlayer item in videoPlayers)
                    item.SetRate(_playRate);
            }
            else
                videoTrackBar.SetNormalPlaybackRate();
            if (playingMode && isPlaying && mixingModeIndex != 0)
                StartPlaying();
        }

        /// <summary>
        /// Maps character 19 to Save(false), 26 to undo and 25 to redo, marking the key handled
        /// each time; any other character is left unhandled.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        public void DoOnKeyPress(KeyPressEventArgs e)
        {
            int keyChar = e.KeyChar;
            if (keyChar != 19)
            {
                if (keyChar != 26)
                {
                    if (keyChar == 25)
                    {
                        this.DoRedo();
                        e.Handled = true;
                    }
                }
                else
                {
                    this.DoUndo();
                    e.Handled = true;
                }
            }
            else
            {
                this.Save(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rebuilds the browse tree from m_dataFolderList. Each existing folder gets a watcher and
        /// missing folders are dropped; when none remain, the list is cleared and the user may pick
        /// a default folder. The saved default folder path is then matched to its node and marked,
        /// or forgotten when no node matches.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void LoadDefaultFolders()
        {
            try
            {
                int num2 = 0;
                // The list is walked from the end so that RemoveAt never shifts an entry that is
                // still to be checked.
                for (int i = m_dataFolderList.Count - 1; i >= 0; i--)
                {
                    if (Directory.Exists(m_dataFolderList[i]))
                    {
                        num2++;
                        AddFolderWatcher(m_dataFolderList[i]);
                    }
                    else
                        m_dataFolderList.RemoveAt(i);
                }
                if (num2 > 0)
                {
                    // This loop walks forward, so after a RemoveAt the index is stepped back to
                    // test the entry that moved into place. A folder whose node cannot be made is
                    // removed from the list.
                    for (int i = 0; i < m_dataFolderList.Count; i++)
                    {
                        if (AddFolderNode(m_dataFolderList[i]) == null)
                        {
                            m_dataFolderList.RemoveAt(i);
                            i--;
                        }
                    }
                }
                else
                {
                    m_dataFolderList.Clear();
                    if (Ralralin.Utilities.ShowMessage("DefaultFolderNoTablet", "DefaultFSetupCaption", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        infoTabControl.SelectedTab = browseTabPage;
                        SelectDefaultFolder();
                    }
                }
                if (m_defaultFolderPath != null)
                {
                    FileTreeNode o = GetNodeFromPath(m_defaultFolderPath);
                    if (o != null)
                    {
                        m_defaultFolderTreeNode = o;
                        // Image index 2 is given to the default folder node for both its normal
                        // and selected states.
                        m_defaultFolderTreeNode.ImageIndex = m_defaultFolderTreeNode.SelectedImageIndex = 2;
                        m_defaultFolderTreeNode.EnsureVisible();
                    }
                    else
                        m_defaultFolderPath = null;
                }
            }
            catch
            {
                // Any failure while restoring folders ends with the bad-default-folder message.
                // Folders handled before the failure keep their nodes and watchers.
                Ralralin.Utilities.ShowMessage("ErrorBadDefaultFolder", "ErrorBadDefaultFolderCaption", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Makes the folder of filePath visible in the tree and shows the file's details. The
        /// folder node is looked up cheaply first (the default node, then the selected node), then
        /// searched under each root, then reached by expanding a root toward the path. When no root
        /// covers the folder, it becomes a new root with its own watcher, is added to
        /// m_dataFolderList and becomes the default folder if none is set.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void RevealFileInTree(string filePath)
        {
            try
            {
                // A path with no directory part, such as a drive root, gives null and nothing is
                // done.
                string text = Path.GetDirectoryName(filePath);  if (text == null) return;
                FileTreeNode o = null;
                if (m_defaultFolderTreeNode != null && m_defaultFolderTreeNode.getFilePath().Equals(text))
                    o = m_defaultFolderTreeNode;
                else if (selectedTreeNode != null && selectedTreeNode.getFilePath().Equals(text))
                    o = selectedTreeNode;
                else
                {
                    for (int i = 0; i < itemsTreeView.Nodes.Count && o == null; i++)
                        o = (itemsTreeView.Nodes[i] as FileTreeNode).findDirNode(text, NodeImageIndex.folder);
                }
                if (o == null)
                {
                    for (int i = 0; i < itemsTreeView.Nodes.Count && o == null; i++)
                        o = (itemsTreeView.Nodes[i] as FileTreeNode).expandTreeToSubPath(text);
                    if (o == null)
                    {
                        o = new FileTreeNode(Path.GetFileNameWithoutExtension(text), text, NodeImageIndex.folder);
                        o.ToolTipText = text;
                        o.ContextMenuStrip = folderContextMenu;
                        itemsTreeView.Nodes.Add(o);
                        m_dataFolderList.Add(text);
                        AddFolderWatcher(text);
                        // Sub-nodes are built only for a non-empty folder.
                        if (Directory.GetFileSystemEntries(text).Length > 0)
                            o.createSubNodes(folderContextMenu, testContextMenu);
                        if (DefaultFolderPath is null)
                            DefaultFolderPath = text;
                    }
                }
                // The file's node is scrolled into view when found, but the document info is shown
                // either way.
                FileTreeNode o2 = o.getNodeOnFilePath(filePath) as FileTreeNode;
                if (o2 != null)
                    o2.EnsureVisible();
                ShowDocInfo(filePath);
            }
            catch
            {
                Ralralin.Utilities.ShowMessage("ErrorBadDefaultFolder", "ErrorBadDefaultFolderCaption", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Watches file and directory names (creations, renames and deletions) in the folder and
        /// all its subfolders; content changes raise nothing. FileSystemWatcher raises these events
        /// on thread-pool threads, which is why each handler below marshals to the UI thread.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void AddFolderWatcher(string folderPath)
        {
            FileSystemWatcher watcher = new FileSystemWatcher();
            watcher.Path = folderPath;
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName;
            watcher.Created += FolderWatcher_Created;
            watcher.Renamed += FolderWatcher_Renamed;
            watcher.Deleted += FolderWatcher_Deleted;
            watcher.IncludeSubdirectories = true;
            watcher.EnableRaisingEvents = true;
            fileWatchers.Add(watcher);
        }

        /// <summary>
        /// Only the first watcher whose Path equals folderPath exactly is stopped, removed and
        /// disposed. Returning right after Remove avoids continuing an enumeration over a changed
        /// list.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void RemoveFolderWatcher(string folderPath)
        {
            foreach (FileSystemWatcher watcher in fileWatchers)
            {
                if (watcher.Path.Equals(folderPath))
                {
                    watcher.EnableRaisingEvents = false;
                    fileWatchers.Remove(watcher);
                    watcher.Dispose();
                    return;
                }
            }
        }

        /// <summary>
        /// Reports enabled only from the first watcher, and false when there are none; setting the
        /// property applies the value to every watcher.
        /// </summary>
        private bool FolderWatchersEnabled
        {
            [MethodImpl (MethodImplOptions.NoInlining)]
            get
            {
                return fileWatchers.Count != 0 && fileWatchers[0].EnableRaisingEvents;
            }

            [MethodImpl (MethodImplOptions.NoInlining)]
            set
            {
                foreach (FileSystemWatcher watcher in fileWatchers)
                    watcher.EnableRaisingEvents = value;
            }
        }

        /// <summary>
        /// Invoke blocks the watcher thread until the tree update has run on the UI thread; the
        /// same pattern serves deletions and creations.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void FolderWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            if (InvokeRequired)
                Invoke(new EventHandler<RenamedEventArgs>(OnFileRenamed), new object[] { sender, e });
            else
                OnFileRenamed(sender, e);
        }

        /// <summary>
        /// Finds the node of the old path under any root and gives it the new path. A name not in
        /// the tree that now has the test file extension is added as a test node without being
        /// selected. Errors are ignored.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void OnFileRenamed(object sender, RenamedEventArgs e)
        {
            try
            {
                FileTreeNode o = null;
                for (int i = 0; i < itemsTreeView.Nodes.Count && o == null; i++)
                    o = (itemsTreeView.Nodes[i] as FileTreeNode).getNodeOnFilePath(e.OldFullPath) as FileTreeNode;
                if (o != null)
                    o.setFilepath(e.FullPath);
                else if (Path.GetExtension(e.FullPath).Equals(Paths.mixAuxFileExtension))
                    AddTestFileNode(e.FullPath, false);
            }
            catch
            { }
        }

        [MethodImpl (MethodImplOptions.NoInlining)]
        private void FolderWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<FileSystemEventArgs>(OnFileDeleted), new object[] { sender, e });
                return;
            }
            OnFileDeleted(sender, e);
        }

        /// <summary>
        /// Removes the node of the deleted path from the first root holding it; paths not in the
        /// tree and errors are ignored.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void OnFileDeleted(object sender, FileSystemEventArgs e)
        {
            try
            {
                FileTreeNode o = null;
                for (int i = 0; i < itemsTreeView.Nodes.Count && o == null; i++)
                    o = (itemsTreeView.Nodes[i] as FileTreeNode).getNodeOnFilePath(e.FullPath) as FileTreeNode;
                if (o != null)
                    o.Remove();
            }
            catch
            { }
        }

        [MethodImpl (MethodImplOptions.NoInlining)]
        private void FolderWatcher_Created(object sender, FileSystemEventArgs e)
        {
            if (InvokeRequired)
                Invoke(new EventHandler<FileSystemEventArgs>(OnFileCreated), new object[] { sender, e });
            else
                OnFileCreated(sender, e);
        }

        /// <summary>
        /// A new directory becomes a selected folder node under its parent's node, with sub-nodes
        /// when it already has entries. A new file with the test extension becomes a selected test
        /// node. Anything else, and anything whose parent has no node, is ignored.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void OnFileCreated(object sender, FileSystemEventArgs e)
        {
            try
            {
                if (Directory.Exists(e.FullPath))
                {
                    FileTreeNode o = GetNodeFromPath(Directory.GetParent(e.FullPath).FullName);
                    if (o != null)
                    {
                        FileTreeNode o2 = new FileTreeNode(Path.GetFileNameWithoutExtension(e.FullPath), e.FullPath, NodeImageIndex.folder);
                        o2.ContextMenuStrip = folderContextMenu;
                        o.Nodes.Add(o2);
                        itemsTreeView.SelectedNode = o2;
                        if (Directory.GetFileSystemEntries(e.FullPath).Length > 0)
                            o2.createSubNodes(folderContextMenu, testContextMenu);

                        // Also drops the default folder path and node when that directory no
                        // longer exists.
                        if (m_defaultFolderPath != null && !Directory.Exists(m_defaultFolderPath))
                        {
                            m_defaultFolderPath = null;
                            m_defaultFolderTreeNode = null;
                        }
                    }
                }
                else if (Path.GetExtension(e.FullPath).Equals(Paths.mixAuxFileExtension))
                    AddTestFileNode(e.FullPath);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Adds a test node under the node of the file's parent folder and does nothing when that
        /// folder is not in the tree. The parent folder becomes the default folder when none is
        /// set.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void AddTestFileNode(string filePath, bool select = true)
        {
            FileTreeNode o = GetNodeFromPath(Directory.GetParent(filePath).FullName);
            if (o != null)
            {
                FileTreeNode o2 = new FileTreeNode(Path.GetFileNameWithoutExtension(filePath), filePath, NodeImageIndex.testFile);
                o2.ContextMenuStrip = testContextMenu;
                o.Nodes.Add(o2);
                if (select)
                {
                    itemsTreeView.SelectedNode = o2;
                    o2.EnsureVisible();
                }
                ShowDocInfo(filePath);
                if (DefaultFolderPath is null)
                {
                    DefaultFolderPath = o.getFilePath();
                }
            }
        }

        [MethodImpl (MethodImplOptions.NoInlining)]
        private void AddDefaultFolderItem_Click(object sender, EventArgs e)
        {
            SelectDefaultFolder();
        }

        /// <summary>
        /// Asks for a folder and refuses one that a root node already finds, so a folder already
        /// shown is not added again as a root.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private void SelectDefaultFolder()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = Ralralin.Utilities.GetString(CategoryMess.Info, "NewMixSelectDefaultFolder");
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < itemsTreeView.Nodes.Count; i++)
                {
                    if ((itemsTreeView.Nodes[i] as FileTreeNode).getNodeOnFilePath(folderBrowserDialog.SelectedPath) != null)
                    {
                        Ralralin.Utilities.ShowMessage("ErrorDefaultFolderConflict", "ErrorBadDefaultFolderCaption", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                AddDefaultFolder(folderBrowserDialog.SelectedPath);
            }
        }

        /// <summary>
        /// Watchers are paused while the node is built and resumed before the new folder gets its
        /// own watcher, so the new watcher is not part of the pause. The folder becomes the default
        /// only when it is the single root and no default is set.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        private FileTreeNode AddDefaultFolder(string folderPath)
        {
            FolderWatchersEnabled = false;
            FileTreeNode o = AddFolderNode(folderPath);
            if (o != null)
            {
                m_dataFolderList.Add(folderPath);
                if (itemsTreeView.Nodes.Count == 1 && m_defaultFolderPath is null)
                    DefaultFolderPath = folderPath;
            }
            FolderWatchersEnabled = true;
            AddFolderWatcher(folderPath);
            return o;
        }
    }
}
