using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ralralin.Pref;
using SAGAControlsLib1;

namespace Ralralin
{
    // Playback of the main window that no piece wires: a double click on a video panel shows that video
    // alone (and all of them again), and the video export button plays the videos from the cursor saving the
    // screen image of each tick (as the screen recording does); at the right limit, or at a second click,
    // BackgroundExportCode makes the AVI of those images.
    public partial class CameraMixForm
    {
        private void InitPlayback()
        {
            mainSplitContainer.Panel2.ControlAdded += OnVideoAreaControlAdded;
            InitVideoExportButton();
        }

        private void OnVideoAreaControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is VideoPanel)
                e.Control.DoubleClick += OnVideoPanelDoubleClick;
        }

        private void OnVideoPanelDoubleClick(object sender, EventArgs e)
        {
            OnVideoPlayerDoubleClic(((VideoPanel)sender).VideoId);
        }

        /// <summary>the export button takes its place in the main tool bar</summary>
        private void InitVideoExportButton()
        {
            videoExportToolStripButton.Text = videoExportToolStripButton.ToolTipText = "Export the video";
            videoExportToolStripButton.Image = FlatGraphics.exportBtnImg;
            videoExportToolStripButton.Click += VideoExportButtonOnClick;
            mainToolStrip.Items.Add(videoExportToolStripButton);
        }

        private void VideoExportButtonOnClick(object sender, EventArgs e)
        {
            if (funIntExportInProgress)
            {
                EndExportImages();
                return;
            }
            if (Registering.AboutForm.IsVisible(3) != DialogResult.OK)
                return;
            protectedScreenArea = ScreenZoneForm.GetScreenZoneBounds(Preferences.VideoScreen.VideoScreenMode);
            if (!FolderCreationConfirmedOK("User_warned"))
                return;
            targetPngExportFolder = imagePath + "png";
            cancelPanelsExport = panelsExportInProgress = false;
            funIntExportInProgress = true;
            byImageFrameIndex = (int)videoTrackBar.CursorValue;
            videoTrackBar.NewCursorValue += OnExportCursorValue;
            Wait1SecondThenStartRecording();
            PlayVideo();
            new Thread(BackgroundExportCode) { Name = "VideoExport", IsBackground = true }.Start();
        }

        private void OnExportCursorValue(object sender, CursorEventArgs e)
        {
            if (videoTrackBar.CursorValue >= videoTrackBar.RightLimitValue)
                EndExportImages();
        }

        /// <summary>no more images: the videos pause and BackgroundExportCode goes on with the AVI</summary>
        private void EndExportImages()
        {
            videoTrackBar.NewCursorValue -= OnExportCursorValue;
            CapturingAvi = false;
            PauseVideo();
            funIntExportInProgress = false;
        }
    }
}
