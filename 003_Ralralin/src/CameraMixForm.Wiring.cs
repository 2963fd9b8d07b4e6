/*
 * Forwards each event hooked up by InitializeComponent to the handler that does the work, passing
 * sender and arguments unchanged. A control's designer name often says nothing about that work, so
 * tracing a menu item or button means reading its line here. Several targets serve two controls,
 * so changing such a target changes both. Most lines forward one event to one handler; the Play
 * menu opening and the form resize run two.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ralralin
{
    // The event names that InitializeComponent hooks up, each passed to the handler of the
    // other pieces that does the work of that menu item, button or control.
    public partial class CameraMixForm
    {
        #region details tab: the open test and its photo
        /// <summary>
        /// TextChanged fires on every keystroke and on each Text assignment from code, so these
        /// targets run once per change.
        /// </summary>
        private void detailsTextBox1_TextChanged(object sender, EventArgs e) => VideoNameLabelOnTextChanged(sender, e);
        private void detailsTextBox2_TextChanged(object sender, EventArgs e) => VideoNumberLabelOnTextChanged(sender, e);
        private void detailsRichTextBox_TextChanged(object sender, EventArgs e) => QualityEditOnChange(sender, e);
        /// <summary>
        /// The CancelEventArgs is passed through, so the target can set Cancel to keep the photo
        /// menu closed.
        /// </summary>
        private void dropletContextMenu_Opening(object sender, CancelEventArgs e) => PhotoContextMenu_Opening(sender, e);
        private void dropletEditMenuItem_Click(object sender, EventArgs e) => LoadPhotoMenuItem_Click(sender, e);
        /// <summary>
        /// The numbered droplet items map in order to cameras 1 to 4, so renumbering the items
        /// means moving these targets too.
        /// </summary>
        private void dropletMenuItem1_Click(object sender, EventArgs e) => PhotoFromCamera1MenuItem_Click(sender, e);
        private void dropletMenuItem2_Click(object sender, EventArgs e) => PhotoFromCamera2MenuItem_Click(sender, e);
        private void dropletMenuItem3_Click(object sender, EventArgs e) => PhotoFromCamera3MenuItem_Click(sender, e);
        private void dropletMenuItem4_Click(object sender, EventArgs e) => PhotoFromCamera4MenuItem_Click(sender, e);
        /// <summary>
        /// Despite its name, this item runs the photo delete handler.
        /// </summary>
        private void dropletCaptureMenuItem_Click(object sender, EventArgs e) => DeletePhotoMenuItem_Click(sender, e);
        #endregion

        #region browse tab: the folder tree and its menus
        /// <summary>
        /// Both label edit events pass NodeLabelEditEventArgs, so the targets can set CancelEdit to
        /// refuse a rename.
        /// </summary>
        private void itemsTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e) => m_folderTreeView_BeforeLabelEdit(sender, e);
        private void itemsTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) => m_folderTreeView_AfterLabelEdit(sender, e);
        private void itemsTreeView_AfterSelect(object sender, TreeViewEventArgs e) => m_folderTreeView_AfterSelect(sender, e);
        private void itemsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) => m_folderTreeView_NodeMouseClick(sender, e);
        /// <summary>
        /// DoubleClick gives no node in its arguments, only the tree as sender.
        /// </summary>
        private void itemsTreeView_DoubleClick(object sender, EventArgs e) => m_deleteSpotMenuItem_Click(sender, e);
        /// <summary>
        /// This item runs the default folder handler rather than a delete.
        /// </summary>
        private void treeDeleteMenuItem_Click(object sender, EventArgs e) => AddDefaultFolderItem_Click(sender, e);
        /// <summary>
        /// Opening the capture menu runs the folder menu's opening handler, which gets the same
        /// CancelEventArgs.
        /// </summary>
        private void captureContextMenu_Opening(object sender, CancelEventArgs e) => m_folderContextMenu_Opening(sender, e);
        private void captureCameraMenuItem_Click(object sender, EventArgs e) => m_folderContextMenu_Click(sender, e);
        private void captureAttributeMenuItem_Click(object sender, EventArgs e) => m_newFolderMenuItem_Click(sender, e);
        private void captureMenuItem2_Click(object sender, EventArgs e) => m_renameFolderMenuItem_Click(sender, e);
        /// <summary>
        /// The two capture items reach two folder delete handlers, m_deleteFolderMenuItem_Click_old
        /// and m_deleteFolderMenuItem_Click, so each item depends on its own target.
        /// </summary>
        private void captureDataMenuItem_Click(object sender, EventArgs e) => m_deleteFolderMenuItem_Click_old(sender, e);
        private void captureMenuItem4_Click(object sender, EventArgs e) => m_deleteFolderMenuItem_Click(sender, e);
        private void listContextMenu_Opening(object sender, CancelEventArgs e) => m_spotContextMenu_Opening(sender, e);
        private void listModifyMenuItem_Click(object sender, EventArgs e) => m_renameMenuItem_Click(sender, e);
        /// <summary>
        /// The Excel item and the delete tool bar button both run the session delete handler.
        /// </summary>
        private void listExcelMenuItem_Click(object sender, EventArgs e) => m_deleteSessionMenuItem_Click(sender, e);
        // the video items are enabled by m_spotContextMenu_Opening when the menu opens
        private void listOptionsMenuItem_DropDownOpening(object sender, EventArgs e) { }
        private void listOption1MenuItem_Click(object sender, EventArgs e) => m_openFrontVideoMenuItem_Click(sender, e);
        private void listOption2MenuItem_Click(object sender, EventArgs e) => m_openRightVideoMenuItem_Click(sender, e);
        private void listOption3MenuItem_Click(object sender, EventArgs e) => m_openLeftVideoMenuItem_Click(sender, e);
        private void listOption4MenuItem_Click(object sender, EventArgs e) => m_openTotalVideoMenuItem_Click(sender, e);
        #endregion

        #region capture group
        /// <summary>
        /// MouseEnter goes to the hover handler, so it runs as soon as the pointer enters, without
        /// the delay MouseHover waits for.
        /// </summary>
        private void gainPictureBox_Click(object sender, EventArgs e) => RefreshCamerasHandler(sender, e);
        private void gainPictureBox_MouseEnter(object sender, EventArgs e) => CaptureArea_MouseHover(sender, e);
        private void gainPictureBox_MouseLeave(object sender, EventArgs e) => CaptureArea_MouseLeave(sender, e);
        /// <summary>
        /// In button order, the targets are play, pause, record and stop; moving the buttons in the
        /// designer does not change which handler each one runs.
        /// </summary>
        private void cameraButton1_Click(object sender, EventArgs e) => PlayButtonClick(sender, e);
        private void cameraButton2_Click(object sender, EventArgs e) => PauseButtonClick(sender, e);
        private void cameraButton3_Click(object sender, EventArgs e) => RecordButtonClick(sender, e);
        private void cameraButton4_Click(object sender, EventArgs e) => StopButtonClick(sender, e);
        /// <summary>
        /// ValueChanged also fires when the value is set from code, so a programmatic camera count
        /// runs OnCameraCountChanged too.
        /// </summary>
        private void cameraNumericUpDown_ValueChanged(object sender, EventArgs e) => OnCameraCountChanged(sender, e);
        private void soundButton_Click(object sender, EventArgs e) => miSwitchAudio_Click(sender, e);
        #endregion

        #region tool bars
        /// <summary>
        /// The lighting and configuration buttons share their targets with copyMenuItem3 and
        /// copyMenuItem5 below.
        /// </summary>
        private void lightingToolStripButton_Click(object sender, EventArgs e) => cameraSettingsMenuItem_Click(sender, e);
        private void configurationToolStripButton_Click(object sender, EventArgs e) => captureOptionsMenuItem_Click(sender, e);
        /// <summary>
        /// The settings button and fileDeleteListMenuItem both run preferencesMenuItem_Click.
        /// </summary>
        private void settingsToolStripButton_Click(object sender, EventArgs e) => preferencesMenuItem_Click(sender, e);
        private void usersToolStripButton_Click(object sender, EventArgs e) => PropertiesButtonOnClick(sender, e);
        private void remoteStartToolStripButton_Click(object sender, EventArgs e) => ServerOptionsOnClick(sender, e);
        private void printToolStripButton_Click(object sender, EventArgs e) => PrintButtonOnClick(sender, e);
        /// <summary>
        /// The save, open, add and delete buttons share their handlers with File menu items and the
        /// list menu, so each pair behaves the same.
        /// </summary>
        private void saveToolStripButton_Click(object sender, EventArgs e) => saveMenuItem_Click(sender, e);
        private void openToolStripButton_Click(object sender, EventArgs e) => DoOpenDocument(sender, e);
        private void addToolStripButton_Click(object sender, EventArgs e) => DoImportMovies(sender, e);
        private void deleteToolStripButton_Click(object sender, EventArgs e) => m_deleteSessionMenuItem_Click(sender, e);
        private void plusToolStripButton_Click(object sender, EventArgs e) => TimeEventButton_Click(sender, e);
        private void videoToolStripButton_Click(object sender, EventArgs e) => ModeToolStripButtonOnClick(sender, e);
        #endregion

        #region measure modes (drawing drop-down) and editors (measure drop-down)
        /// <summary>
        /// DropDownOpening comes before the items are shown, so any state the target sets on them
        /// appears in this opening.
        /// </summary>
        private void drawToolStripDropDownButton_DropDownOpening(object sender, EventArgs e) => MeasureDropDown_Opening(sender, e);
        /// <summary>
        /// These items keep shape names but run measure handlers: no measure, zoom in, zoom out,
        /// horizontal reference, distance and the four angle modes.
        /// </summary>
        private void freeHandMenuItem_Click(object sender, EventArgs e) => NoMeasureMenuItem_Click(sender, e);
        private void arrowMenuItem_Click(object sender, EventArgs e) => ZoomInMenuItem_Click(sender, e);
        private void pencilMenuItem_Click(object sender, EventArgs e) => ZoomOutMenuItem_Click(sender, e);
        private void lineMenuItem_Click(object sender, EventArgs e) => HorizRefMenuItem_Click(sender, e);
        private void distanceMenuItem_Click(object sender, EventArgs e) => DistanceMenuItem_Click(sender, e);
        private void ellipseMenuItem_Click(object sender, EventArgs e) => Angle3PMenuItem_Click(sender, e);
        private void circleMenuItem_Click(object sender, EventArgs e) => Angle2VMenuItem_Click(sender, e);
        private void textMenuItem_Click(object sender, EventArgs e) => AngleHMenuItem_Click(sender, e);
        private void noteMenuItem_Click(object sender, EventArgs e) => AngleVMenuItem_Click(sender, e);
        /// <summary>
        /// The last three items open the markers, sticks and dynamic measures definition handlers.
        /// </summary>
        private void markMenuItem_Click(object sender, EventArgs e) => markersDefinitionToolStripMenuItem_Click(sender, e);
        private void lengthMenuItem_Click(object sender, EventArgs e) => sticksDefinitionToolStripMenuItem_Click(sender, e);
        private void semiCircleMenuItem_Click(object sender, EventArgs e) => dynMeasuresDefinitionToolStripMenuItem_Click(sender, e);
        #endregion

        #region File menu
        /// <summary>
        /// DoUpdateMenuNC runs before the File items are shown.
        /// </summary>
        private void fileMenuItem_DropDownOpening(object sender, EventArgs e) => DoUpdateMenuNC(sender, e);
        private void fileSaveMenuItem_Click(object sender, EventArgs e) => saveMenuItem_Click(sender, e);
        private void fileMenuItem2_Click(object sender, EventArgs e) => DoOpenDocument(sender, e);
        private void fileMenuItem3_Click(object sender, EventArgs e) => DoImportMovies(sender, e);
        private void fileSettingsMenuItem_Click(object sender, EventArgs e) => DoProperties(sender, e);
        private void fileMenuItem5_Click(object sender, EventArgs e) => pageSetupMenuItem_Click(sender, e);
        private void fileMenuItem6_Click(object sender, EventArgs e) => printPreviewMenuItem_Click(sender, e);
        private void fileMenuItem7_Click(object sender, EventArgs e) => printMenuItem_Click(sender, e);
        private void fileDeleteListMenuItem_Click(object sender, EventArgs e) => preferencesMenuItem_Click(sender, e);
        private void fileMenuItem9_Click(object sender, EventArgs e) => closeMenuItem_Click(sender, e);
        #endregion

        #region Edit menu (image)
        private void imageMenuItem_DropDownOpening(object sender, EventArgs e) => editMenu_DropDownOpening(sender, e);
        /// <summary>
        /// In menu order, the Edit items run undo, redo, cut, copy and paste.
        /// </summary>
        private void imageCutMenuItem_Click(object sender, EventArgs e) => undoMenuItem_Click(sender, e);
        private void imageMenuItem2_Click(object sender, EventArgs e) => redoMenuItem_Click(sender, e);
        private void imageCopyMenuItem_Click(object sender, EventArgs e) => cutMenuItem_Click(sender, e);
        private void imageCopyAllMenuItem_Click(object sender, EventArgs e) => copyMenuItem_Click(sender, e);
        private void imageSaveAsMenuItem_Click(object sender, EventArgs e) => pasteMenuItem_Click(sender, e);
        #endregion

        #region Play menu (drawing)
        /// <summary>
        /// Both opening handlers run on the same event, play first, so the video handler sees any
        /// state the play handler set.
        /// </summary>
        private void drawingMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            playToolStripMenuItem_DropDownOpening(sender, e);
            videoToolStripMenuItem_DropDownOpening(sender, e);
        }
        private void drawingBackColorMenuItem_Click(object sender, EventArgs e) => startPlayToolStripMenuItem_Click(sender, e);
        private void drawingBorderColorMenuItem_Click(object sender, EventArgs e) => pausePlayToolStripMenuItem_Click(sender, e);
        private void drawingDeleteMenuItem_Click(object sender, EventArgs e) => previousFrameToolStripMenuItem_Click(sender, e);
        private void drawingNewZoneMenuItem_Click(object sender, EventArgs e) => nextFrameToolStripMenuItem_Click(sender, e);
        /// <summary>
        /// This item runs previousFrameToolStripMenuItem_1_Click, a different handler from the one
        /// behind drawingDeleteMenuItem.
        /// </summary>
        private void drawingDistanceMenuItem_Click(object sender, EventArgs e) => previousFrameToolStripMenuItem_1_Click(sender, e);
        private void drawingRulerMenuItem_Click(object sender, EventArgs e) => AumentarVelocidadToolStripMenuItem_Click(sender, e);
        private void drawingDeleteAllMenuItem_Click(object sender, EventArgs e) => VelocidadNormalToolStripMenuItem_Click(sender, e);
        #endregion

        #region Capture menu (copy)
        private void copyMenuItem_DropDownOpening(object sender, EventArgs e) => captureMenu_DropDownOpening(sender, e);
        private void copyBackColorMenuItem_Click(object sender, EventArgs e) => startMenuItem_Click(sender, e);
        private void copyBorderColorMenuItem_Click(object sender, EventArgs e) => stopMenuItem_Click(sender, e);
        private void copyMenuItem1_Click(object sender, EventArgs e) => recordMenuItem_Click(sender, e);
        private void copyMenuItem2_Click(object sender, EventArgs e) => snapshotMenuItem_Click(sender, e);
        /// <summary>
        /// copyMenuItem3 and copyMenuItem4 reach two different camera settings handlers, a menu one
        /// and a button one.
        /// </summary>
        private void copyMenuItem3_Click(object sender, EventArgs e) => cameraSettingsMenuItem_Click(sender, e);
        private void copyMenuItem4_Click(object sender, EventArgs e) => cameraSettingsButton_Click(sender, e);
        private void copyMenuItem5_Click(object sender, EventArgs e) => captureOptionsMenuItem_Click(sender, e);
        private void copyEditMenuItem_Click(object sender, EventArgs e) => trackingSettingsMenuItem_Click(sender, e);
        #endregion

        #region View menu: size of the videos
        /// <summary>
        /// Opening the View menu calls a size item's click handler, so that handler runs each time
        /// the menu opens.
        /// </summary>
        private void viewMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            withoutScalingToolStripMenuItem_Click(sender, e);
        }
        private void viewMenuItem1_Click(object sender, EventArgs e) => withoutScalingToolStripMenuItem_Click_1(sender, e);
        private void viewMenuItem2_Click(object sender, EventArgs e) => withoutScalingToolStripMenuItem1_Click(sender, e);
        private void viewMenuItem3_Click(object sender, EventArgs e) => r1over2ToolStripMenuItem_Click(sender, e);
        private void viewMenuItem4_Click(object sender, EventArgs e) => r3over8ToolStripMenuItem_Click(sender, e);
        private void viewMenuItem5_Click(object sender, EventArgs e) => r1over4ToolStripMenuItem_Click(sender, e);
        private void viewMenuItem6_Click(object sender, EventArgs e) => maximunToolStripMenuItem_Click(sender, e);
        #endregion

        #region Analysis menu
        /// <summary>
        /// UpdateCommands(false) runs when this menu opens and also when the form is activated.
        /// </summary>
        private void analysisMenuItem_DropDownOpening(object sender, EventArgs e) => UpdateCommands(false);
        private void analysisMenuItem1_Click(object sender, EventArgs e) => markersToolStripMenuItem_Click(sender, e);
        private void analysisMenuItem2_Click(object sender, EventArgs e) => addTimeEventStripBtn_Click(sender, e);
        private void analysisVideoMenuItem_Click(object sender, EventArgs e) => miSyncVideoClap_Click(sender, e);
        private void analysisMeasureMenuItem_Click(object sender, EventArgs e) => measureToolStripMenuItem1_Click(sender, e);
        private void analysisNewZoneMenuItem_Click(object sender, EventArgs e) => measuresToolStripMenuItem_Click(sender, e);
        private void analysisMenuItem3_Click(object sender, EventArgs e) => OpenPressuresItem_Click(sender, e);
        private void analysisMenuItem4_Click(object sender, EventArgs e) => vídeoResumenToolStripMenuItem_Click(sender, e);
        #endregion

        #region Help menu (export)
        /// <summary>
        /// The Help menu's opening runs UpdateServerOnClick before its items show; the items run
        /// help, support, register, update and about.
        /// </summary>
        private void exportMenuItem_DropDownOpening(object sender, EventArgs e) => UpdateServerOnClick(sender, e);
        private void exportCopyMenuItem_Click(object sender, EventArgs e) => HelpOnClick(sender, e);
        private void exportKmzMenuItem_Click(object sender, EventArgs e) => SupportOnClick(sender, e);
        private void exportRerunMenuItem_Click(object sender, EventArgs e) => RegisterOnClick(sender, e);
        private void exportXlsMenuItem_Click(object sender, EventArgs e) => UpdateOnClick(sender, e);
        private void exportPolygonMenuItem_Click(object sender, EventArgs e) => AboutOnClick(sender, e);
        #endregion

        #region player context menu: pilot video
        /// <summary>
        /// Opening the player menu runs InitPilotVideo with the menu's CancelEventArgs; the four
        /// options pick pilot videos 1 to 4.
        /// </summary>
        private void picturesContextMenu_Opening(object sender, CancelEventArgs e) => InitPilotVideo(sender, e);
        private void optionsMenuItem1_Click(object sender, EventArgs e) => miPilotVideo1_Click(sender, e);
        private void optionsMenuItem2_Click(object sender, EventArgs e) => miPilotVideo2_Click(sender, e);
        private void optionsMenuItem3_Click(object sender, EventArgs e) => miPilotVideo3_Click(sender, e);
        private void optionsMenuItem4_Click(object sender, EventArgs e) => miPilotVideo4_Click(sender, e);
        /// <summary>
        /// The mark and copy items run the on-top and on-back handlers.
        /// </summary>
        private void picturesMarkMenuItem_Click(object sender, EventArgs e) => miActivateOnTop_Click(sender, e);
        private void picturesCopyMenuItem_Click(object sender, EventArgs e) => miActivateOnBack_Click(sender, e);
        #endregion

        #region form
        private void CameraMixForm_Activated(object sender, EventArgs e) => UpdateCommands(false);
        private void CameraMixForm_Resize(object sender, EventArgs e)
        {
            // The tool strips are fitted before DoOnResize, so they are laid out for the new size
            // first.
            FitToolStripsInTheirRow();
            DoOnResize(sender, e);
        }
        /// <summary>
        /// ResizeEnd fires once when a drag ends, so DoOnResize runs once more then, without
        /// refitting the tool strips.
        /// </summary>
        private void CameraMixFormOnResizeEnd(object sender, EventArgs e) => DoOnResize(sender, e);
        #endregion
    }
}
