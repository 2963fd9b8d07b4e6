// Joins the pieces of CameraMixForm: each piece names the same field, control or helper
// in its own way; here every other name is pointed once at the one that holds the value.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CameraMix;
using DraleTix;
using PelneVex;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.Pressures;
using Ralralin.InOut;
using Ralralin.Measure;
using Ralralin.Pref;
using Ralralin.Utility_classes;
using SAGAControlsLib1;

namespace Ralralin
{
    public partial class CameraMixForm
    {
        static CameraMixForm()
        {
            // cameraSettings is static, so one list is shared by every CameraMixForm;
            // m_DirectShowCameraSettingsList reads this same list and is static for that reason.
            cameraSettings = new List<DirectShowCameraSettings>();
            m_dataFolderList = new List<string>();
            // printFont and printTitleFont are the same 10-point sans-serif face and differ only
            // in weight. They and printBrush are created once for the type and shared by every
            // instance, so disposing one would affect all later printing.
            printFont = new Font(FontFamily.GenericSansSerif, 10f);
            printTitleFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
            printBrush = new SolidBrush(Color.Black);
        }

        #region one document, one list of panels, one time bar ...
        /// <summary>
        /// All four names read and write the single document field. Assigning through any one of
        /// them replaces the document every other name returns.
        /// </summary>
        private CDocument itsDocument { get => document; set => document = value; }
        private CDocument currentDoc { get => document; set => document = value; }
        private CDocument mixDocument { get => document; set => document = value; }
        private CDocument m_currentDocument { get => document; set => document = value; }

        /// <summary>
        /// These read-only names return the same list object. Adding or removing a panel through
        /// any name is seen through all of them, but none of them can replace the list itself.
        /// </summary>
        private List<IVideoPanel> _videoPanels => videoPanels;
        private List<IVideoPanel> pVideos => videoPanels;
        private List<IVideoPanel> containers => videoPanels;
        private List<IVideoPanel> ivideoPanels => videoPanels;
        private List<IVideoPanel> pictureBPanels => videoPanels;
        /// <summary>
        /// smallVideos and selectedVideoPanels are separate lists, not aliases. Each instance
        /// creates its own pair at construction.
        /// </summary>
        private List<IVideoPanel> smallVideos = new List<IVideoPanel>();
        private List<IVideoPanel> selectedVideoPanels = new List<IVideoPanel>();

        /// <summary>
        /// All three names give the one time bar, so handlers and values set through any of them
        /// apply to the same control.
        /// </summary>
        private VideoTrackBar2 mTimeScaleBarEx1 => videoTrackBar;
        private VideoTrackBar2 cursorSlider => videoTrackBar;
        private VideoTrackBar2 timeBarControl => videoTrackBar;

        /// <summary>
        /// Both names give the main split container; videoAreaPanel below is its Panel2.
        /// </summary>
        private SplitContainer pvMain => mainSplitContainer;
        private SplitContainer splitContainerCanvas => mainSplitContainer;

        /// <summary>
        /// Both names give the same up-down control, so setting Value through either raises the
        /// same change event.
        /// </summary>
        private NumericUpDown cameraCountUpDown => cameraNumericUpDown;
        private NumericUpDown numberOfCamUpDown => cameraNumericUpDown;
        /// <summary>number of cameras in use</summary>
        private int cameraCount;
        /// <summary>true while the camera count is changed by the code, not by the user</summary>
        private bool ignoreCameraCountChange;

        /// <summary>
        /// Both names return the genICameraManager field.
        /// </summary>
        private GenICameraManager genICamManager => genICameraManager;
        private GenICameraManager m_genICamTool => genICameraManager;

        /// <summary>
        /// This is the same capture graph list as captureGraphs. The settings alias below it is
        /// static because it wraps the static list filled in the static constructor.
        /// </summary>
        private List<VideoCaptureGraph> m_CaptureGraphList => captureGraphs;
        private static List<DirectShowCameraSettings> m_DirectShowCameraSettingsList => cameraSettings;

        /// <summary>
        /// vPlayers and videoGraphs return the same videoPlayers list, which moviesLoaded also
        /// counts.
        /// </summary>
        private List<VideoPlayer> vPlayers => videoPlayers;
        private List<VideoPlayer> videoGraphs => videoPlayers;

        /// <summary>
        /// Read-only names for the measures window and the time events window fields.
        /// </summary>
        private MeasuresWindow measuresViewForm => measuresWindow;
        private Time_Events.TimeEventsWindow TimeEventWindow => timeEventsWindow;

        /// <summary>
        /// Both names give the one undo manager, so undo history is shared whatever name records
        /// into it.
        /// </summary>
        private UndoManager m_undoMgr => undoManager;
        private UndoManager undoDocument => undoManager;

        /// <summary>videos being played</summary>
        private bool isPlaying;
        /// <summary>
        /// Three writable names for isPlaying; setting _animating to true is the same as setting
        /// playing to true.
        /// </summary>
        private bool playing { get => isPlaying; set => isPlaying = value; }
        private bool _fullAnimation { get => isPlaying; set => isPlaying = value; }
        private bool _animating { get => isPlaying; set => isPlaying = value; }
        /// <summary>the form shows recorded videos (else the live cameras)</summary>
        private bool playingMode;
        /// <summary>
        /// isInPlayMode can write playingMode, while playbackMode can only read it.
        /// </summary>
        private bool isInPlayMode { get => playingMode; set => playingMode = value; }
        private bool playbackMode => playingMode;
        /// <summary>
        /// moviesLoaded is computed on each read and is true only in play mode with at least one
        /// player. For example, play mode with an empty videoPlayers list gives false.
        /// _videoPlayerInitialized just repeats that result.
        /// </summary>
        private bool moviesLoaded => playingMode && videoPlayers.Count > 0;
        private bool _videoPlayerInitialized => moviesLoaded;
        /// <summary>recording in progress</summary>
        private bool isRecording;

        /// <summary>current time in ms</summary>
        private double currentTime;
        /// <summary>
        /// Two writable names and one read-only name for currentTime, all in milliseconds.
        /// </summary>
        private double currentTimeMs { get => currentTime; set => currentTime = value; }
        private double _mCurrentTime { get => currentTime; set => currentTime = value; }
        private double currentPlayTime => currentTime;
        /// <summary>
        /// Three read-only names for the one timeAndSample object.
        /// </summary>
        private TimeAndSample itsTimeScale => timeAndSample;
        private TimeAndSample _timeScale => timeAndSample;
        private TimeAndSample timeManager => timeAndSample;

        /// <summary>
        /// mixingModeIndex casts the enum to its underlying number. That number matches the
        /// member's position only where the enum assigns values in order.
        /// </summary>
        private MixingModes bMixingMode { get => mixingMode; set => mixingMode = value; }
        private int mixingModeIndex => (int)mixingMode;
        /// <summary>
        /// mainMode and subMode are real per-instance fields, not aliases, and start at 0.
        /// </summary>
        private uint mainMode, subMode;
        /// <summary>
        /// panelScale reads zoomFactor and cannot set it.
        /// </summary>
        private float panelScale => zoomFactor;
        /// <summary>
        /// _playRate is a real field, starting at 1.0 for each instance.
        /// </summary>
        private double _playRate = 1.0;
        /// <summary>
        /// streamRects returns the panelRects array itself, so writing an element through it
        /// changes panelRects.
        /// </summary>
        private NormRect[] streamRects => panelRects;

        /// <summary>
        /// Both names give the captureMonitor field.
        /// </summary>
        private CaptureMonitor captMonitor => captureMonitor;
        private CaptureMonitor captureSession => captureMonitor;
        /// <summary>
        /// currentRecordingStage reads and writes recordingStage.
        /// </summary>
        private RecordingStages currentRecordingStage { get => recordingStage; set => recordingStage = value; }
        /// <summary>
        /// Despite its name, trackingSettingsForm is typed RTTracking2DSettings and holds the same
        /// object as trackingSettings.
        /// </summary>
        private RTTracking2DSettings trackingSettingsForm { get => trackingSettings; set => trackingSettings = value; }
        /// <summary>
        /// aviFileStream reads and writes the aviStreamer field.
        /// </summary>
        private AviFileStreamer aviFileStream { get => aviStreamer; set => aviStreamer = value; }

        /// <summary>
        /// Each name maps to its own numbered collection. audioDevices (nameList2) and
        /// audioDeviceNames (nameList3) are different collections, and only audioDevices can be
        /// reassigned.
        /// </summary>
        private StringCollection deviceNames => nameList1;
        private StringCollection audioDevices { get => nameList2; set => nameList2 = value; }
        private StringCollection audioDeviceNames => nameList3;
        /// <summary>
        /// previousAviFileNames (nameList4) and aviFileNames (nameList5) are distinct collections.
        /// Both can be replaced.
        /// </summary>
        private StringCollection previousAviFileNames { get => nameList4; set => nameList4 = value; }
        private StringCollection aviFileNames { get => nameList5; set => nameList5 = value; }
        /// <summary>
        /// fileSuffixLetter reads and writes keyChar.
        /// </summary>
        private char fileSuffixLetter { get => keyChar; set => keyChar = value; }
        private StringCollection videoDevices => videoDeviceNames;


        /// <summary>
        /// Both names store into the one lastSize field, so writing either one overwrites the
        /// other.
        /// </summary>
        private Size lastClientSize { get => lastSize; set => lastSize = value; }
        private Size lastSizeWhenNormal { get => lastSize; set => lastSize = value; }
        /// <summary>
        /// Both flags are read afresh on every access. A preference change is seen at the next
        /// read, and tracking2DEnabled reads the static setting, not the instance behind
        /// trackingSettingsForm.
        /// </summary>
        private bool externalTrigger => Preferences.Capture.GenICamTriggerExtern;
        private bool tracking2DEnabled => RTTracking2DSettings.Tracking2DEnabled;
        #endregion

        #region controls named otherwise by the pieces
        /// <summary>
        /// Both names give the one tool strip container.
        /// </summary>
        private ToolStripContainer tsPanel => toolStripContainer;
        private ToolStripContainer utMainWindow => toolStripContainer;
        /// <summary>
        /// Three names for the main menu strip.
        /// </summary>
        private MenuStrip menuStrip => mainMenuStrip;
        private MenuStrip msMain => mainMenuStrip;
        private MenuStrip topMenuStrip => mainMenuStrip;
        /// <summary>
        /// ssMain is the status strip.
        /// </summary>
        private StatusStrip ssMain => statusStrip;
        /// <summary>
        /// cineFilmToolStrip and playerToolStrip are both setupToolStrip; mixToolStrip is the main
        /// tool strip.
        /// </summary>
        private ToolStrip cineFilmToolStrip => setupToolStrip;
        private ToolStrip playerToolStrip => setupToolStrip;
        private ToolStrip mixToolStrip => mainToolStrip;
        /// <summary>
        /// tabsNC is the info tab control and tabParameters is its details page.
        /// </summary>
        private TabControl tabsNC => infoTabControl;
        private TabPage tabParameters => detailsTabPage;
        /// <summary>
        /// Four names share cameraGroupBox, so hiding or moving any of them moves the whole group.
        /// </summary>
        private GroupBox captureCommonGBx => cameraGroupBox;
        private GroupBox capturePanel => cameraGroupBox;
        private GroupBox triggerPanel => cameraGroupBox;
        private GroupBox topInfoPanel => cameraGroupBox;
        /// <summary>
        /// Four names share videoGroupBox, with the same effect for the video group.
        /// </summary>
        private GroupBox wizardCommonGBx => videoGroupBox;
        private GroupBox displayPanel => videoGroupBox;
        private GroupBox playPanel => videoGroupBox;
        private GroupBox bottomInfoPanel => videoGroupBox;
        /// <summary>
        /// videoAreaPanel reads mainSplitContainer.Panel2 on every access.
        /// </summary>
        private Panel videoAreaPanel => mainSplitContainer.Panel2;

        // details tab: the open test
        private TextBox nameTextBox => detailsTextBox1;
        /// <summary>
        /// All three names give detailsTextBox1, so text written as the test name shows in the same
        /// box.
        /// </summary>
        private TextBox testName_tb => detailsTextBox1;
        private TextBox info1NameTextBox => detailsTextBox1;
        /// <summary>
        /// Three names for detailsTextBox2.
        /// </summary>
        private TextBox testNumberTextBox => detailsTextBox2;
        private TextBox testNumber_tb => detailsTextBox2;
        private TextBox info1DetailTextBox => detailsTextBox2;
        /// <summary>
        /// Both names give the one comment rich text box.
        /// </summary>
        private RichTextBox commentTextBox => detailsRichTextBox;
        private RichTextBox commentText_rtb => detailsRichTextBox;
        /// <summary>
        /// photoPictureBox is the details picture box.
        /// </summary>
        private PictureBox photoPictureBox => detailsPictureBox;
        /// <summary>
        /// Each label name maps to one numbered details label.
        /// </summary>
        private Label info1NameLabel => detailsLabel1;
        private Label videoCountLabel => detailsLabel2;
        private Label info1DetailLabel => detailsLabel5;
        private Label commentLabel => detailsLabel6;
        private Label info2NameLabel => detailsLabel7;
        /// <summary>
        /// dateLabel and info2NameTextBox are the same Label, despite the TextBox in the second
        /// name. Text set through either replaces the other's text.
        /// </summary>
        private Label dateLabel => detailsLabel8;
        private Label info2NameTextBox => detailsLabel8;
        private Label info2DetailLabel => detailsLabel9;
        /// <summary>
        /// info2DetailTextBox is also a Label.
        /// </summary>
        private Label info2DetailTextBox => detailsLabel10;
        /// <summary>
        /// Duration and frame rate are shown on detailsLabel12 and detailsLabel14.
        /// </summary>
        private Label durationLabel => detailsLabel12;
        private Label frameRateLabel => detailsLabel14;
        // browse tab: the test selected in the tree
        private TextBox itemNameTextBox => itemTextBox1;
        /// <summary>
        /// Second item text box of the browse tab.
        /// </summary>
        private TextBox itemNumberTextBox => itemTextBox2;
        /// <summary>
        /// Date and time of the selected item go to two separate labels.
        /// </summary>
        private Label itemDateLabel => itemLabel5;
        private Label itemTimeLabel => itemLabel7;
        /// <summary>
        /// previewPictureBox is itemPictureBox.
        /// </summary>
        private PictureBox previewPictureBox => itemPictureBox;
        // photo menu
        private ContextMenuStrip photoContextMenu => dropletContextMenu;
        /// <summary>
        /// deletePhotoMenuItem is dropletCaptureMenuItem.
        /// </summary>
        private ToolStripMenuItem deletePhotoMenuItem => dropletCaptureMenuItem;
        /// <summary>
        /// The four photo items map one to one onto dropletMenuItem1 to dropletMenuItem4 by camera
        /// number.
        /// </summary>
        private ToolStripMenuItem photoFromCamera1MenuItem => dropletMenuItem1;
        private ToolStripMenuItem photoFromCamera2MenuItem => dropletMenuItem2;
        private ToolStripMenuItem photoFromCamera3MenuItem => dropletMenuItem3;
        private ToolStripMenuItem photoFromCamera4MenuItem => dropletMenuItem4;
        /// <summary>
        /// openPhotoDialog is importFileDialog, so it keeps whatever filter and folder that dialog
        /// was last given.
        /// </summary>
        private OpenFileDialog openPhotoDialog => importFileDialog;
        // folder and test menus of the tree
        private ContextMenuStrip folderContextMenu => captureContextMenu;
        /// <summary>
        /// The folder menu items each reuse one capture menu item, so their Click handlers are
        /// attached to those items.
        /// </summary>
        private ToolStripMenuItem setDefaultFolderMenuItem => captureCameraMenuItem;
        private ToolStripMenuItem newFolderMenuItem => captureAttributeMenuItem;
        private ToolStripMenuItem renameFolderMenuItem => captureMenuItem2;
        private ToolStripMenuItem deleteFolderMenuItem => captureDataMenuItem;
        private ToolStripMenuItem removeFolderMenuItem => captureMenuItem4;
        /// <summary>
        /// The test menu and its open and delete items reuse the list menu items.
        /// </summary>
        private ContextMenuStrip testContextMenu => listContextMenu;
        private ToolStripMenuItem openTestMenuItem => listModifyMenuItem;
        private ToolStripMenuItem deleteSessionMenuItem => listExcelMenuItem;
        private ToolStripMenuItem openVideoMenuItem => listOptionsMenuItem;
        /// <summary>
        /// The four video-opening items are listOption1MenuItem to listOption4MenuItem in order.
        /// </summary>
        private ToolStripMenuItem openFrontVideoMenuItem => listOption1MenuItem;
        private ToolStripMenuItem openRightVideoMenuItem => listOption2MenuItem;
        private ToolStripMenuItem openLeftVideoMenuItem => listOption3MenuItem;
        private ToolStripMenuItem openTotalVideoMenuItem => listOption4MenuItem;
        // measure modes (drawing drop-down of the main tool bar)
        private ToolStripDropDownButton measureDropDownButton => drawToolStripDropDownButton;
        /// <summary>
        /// Each measure-mode name reuses one drawing item, so a handler or check state set under
        /// either name lands on the same item.
        /// </summary>
        private ToolStripMenuItem noMeasureMenuItem => freeHandMenuItem;
        private ToolStripMenuItem zoomInMenuItem => arrowMenuItem;
        private ToolStripMenuItem zoomOutMenuItem => pencilMenuItem;
        private ToolStripMenuItem horizRefMenuItem => lineMenuItem;
        private ToolStripMenuItem angle3PMenuItem => ellipseMenuItem;
        private ToolStripMenuItem angle2VMenuItem => circleMenuItem;
        private ToolStripMenuItem angleHMenuItem => textMenuItem;
        private ToolStripMenuItem angleVMenuItem => noteMenuItem;
        // capture group
        private ImageXPButton playButton => cameraButton1;
        /// <summary>
        /// playButton and startButton are one button, so enabling or disabling one changes the
        /// other.
        /// </summary>
        private ImageXPButton startButton => cameraButton1;
        /// <summary>
        /// Pause, record and stop are cameraButton2, cameraButton3 and cameraButton4.
        /// </summary>
        private ImageXPButton pauseButton => cameraButton2;
        private ImageXPButton recordButton => cameraButton3;
        private ImageXPButton stopButton => cameraButton4;
        /// <summary>
        /// remoteCapturePictureBox is gainPictureBox; cameraCountPicture is the gain background
        /// picture box.
        /// </summary>
        private PictureBox remoteCapturePictureBox => gainPictureBox;
        private PictureBox cameraCountPicture => gainBackgroundPictureBox;
        private Label captureInfoLabel => cameraLabel2;
        /// <summary>
        /// captureDuration_tb is a FloatTextBox, shared with the scale field.
        /// </summary>
        private FloatTextBox captureDuration_tb => scaleFloatTextBox;
        /// <summary>
        /// The settings button and the snapshot drop-down reuse the lighting and droplet buttons.
        /// </summary>
        private ToolStripButton captureSettingsButton => lightingToolStripButton;
        private ToolStripDropDownButton snapshotButton => dropletToolStripDropDownButton;
        // video group
        private Label recordingStatusLabel => videoStatusLabel;
        /// <summary>
        /// Four names write the one videoStatusLabel, so play time, record time and status text
        /// overwrite each other.
        /// </summary>
        private Label timeLabel => videoStatusLabel;
        private Label playTimer => videoStatusLabel;
        private Label recordTimer => videoStatusLabel;
        /// <summary>
        /// pbQuickMute is soundButton.
        /// </summary>
        private ImagButton pbQuickMute => soundButton;
        /// <summary>
        /// mixModeButton is videoDropDownButton; its images come from mainImageList.
        /// </summary>
        private ImageXPButton mixModeButton => videoDropDownButton;
        private ImageList mixModesImageList => mainImageList;
        /// <summary>
        /// Both names give the pictures context menu.
        /// </summary>
        private ContextMenuStrip playerContextMenu => picturesContextMenu;
        private ContextMenuStrip contextMenu => picturesContextMenu;
        /// <summary>
        /// The five pilot-video items map onto optionsMenuItem and optionsMenuItem1 to
        /// optionsMenuItem4.
        /// </summary>
        private ToolStripMenuItem miPilotVideo => optionsMenuItem;
        private ToolStripMenuItem miPilotVideo1 => optionsMenuItem1;
        private ToolStripMenuItem miPilotVideo2 => optionsMenuItem2;
        private ToolStripMenuItem miPilotVideo3 => optionsMenuItem3;
        private ToolStripMenuItem miPilotVideo4 => optionsMenuItem4;
        /// <summary>
        /// Auto-start and copy-time items reuse the mark and copy items of the same menu.
        /// </summary>
        private ToolStripMenuItem miAutoStartPilotVideo => picturesMarkMenuItem;
        private ToolStripMenuItem miCopyVideoTime => picturesCopyMenuItem;
        /// <summary>
        /// lblSequence and the export progress bar live on the status strip.
        /// </summary>
        private ToolStripStatusLabel lblSequence => okStatusLabel;
        private ToolStripProgressBar progressBarPngToVideoExport => statusProgressBar;
        // tool bars
        private ToolStripButton saveButton => saveToolStripButton;
        private ToolStripButton modeToolStripButton => videoToolStripButton;
        // menus: File, Edit (image), Play (drawing), Capture (copy), View, Analysis, Help (export)
        private ToolStripMenuItem fileToolStripMenuItem => fileMenuItem;
        private ToolStripMenuItem btnSaveAs => fileSaveMenuItem;
        private ToolStripMenuItem btnImportMovies => fileMenuItem3;
        /// <summary>
        /// Edit menu with undo and redo, mapped onto image menu items.
        /// </summary>
        private ToolStripMenuItem editToolStripMenuItem => imageMenuItem;
        private ToolStripMenuItem undoMenuItem => imageCutMenuItem;
        private ToolStripMenuItem redoMenuItem => imageMenuItem2;
        /// <summary>
        /// Play items reuse the drawing color items; the capture items below reuse the copy items.
        /// </summary>
        private ToolStripMenuItem startPlayToolStripMenuItem => drawingBackColorMenuItem;
        private ToolStripMenuItem pausePlayToolStripMenuItem => drawingBorderColorMenuItem;
        private ToolStripMenuItem startMenuItem => copyBackColorMenuItem;
        private ToolStripMenuItem stopMenuItem => copyBorderColorMenuItem;
        private ToolStripMenuItem recordMenuItem => copyMenuItem1;
        private ToolStripMenuItem snapshotMenuItem => copyMenuItem2;
        private ToolStripMenuItem cameraSettingsMenuItem => copyMenuItem3;
        private ToolStripMenuItem deviceSettingsMenuItem => copyMenuItem4;
        /// <summary>
        /// viewToolStripMenuItem and sizeModeSelector are one item. The six size items under it are
        /// viewMenuItem1 to viewMenuItem6 in order.
        /// </summary>
        private ToolStripMenuItem viewToolStripMenuItem => viewMenuItem;
        private ToolStripMenuItem sizeModeSelector => viewMenuItem;
        /// <summary>
        /// The two without-scaling names are different items (viewMenuItem1 and viewMenuItem2).
        /// </summary>
        private ToolStripMenuItem withoutScalingToolStripMenuItem => viewMenuItem1;
        private ToolStripMenuItem withoutScalingToolStripMenuItem1 => viewMenuItem2;
        private ToolStripMenuItem r1over2ToolStripMenuItem => viewMenuItem3;
        private ToolStripMenuItem r3over8ToolStripMenuItem => viewMenuItem4;
        private ToolStripMenuItem r1over4ToolStripMenuItem => viewMenuItem5;
        private ToolStripMenuItem maximunToolStripMenuItem => viewMenuItem6;
        /// <summary>
        /// recordScreenToolStripMenuItem is spareMenuItem.
        /// </summary>
        private ToolStripMenuItem recordScreenToolStripMenuItem => spareMenuItem;
        /// <summary>
        /// The tools menu is the analysis menu; updateServer is the Excel export item.
        /// </summary>
        private ToolStripMenuItem toolsToolStripMenuItem => analysisMenuItem;
        private ToolStripMenuItem updateServer => exportXlsMenuItem;
        #endregion

        #region controls the designer part has no place for
        /// <summary>
        /// These readonly controls are created once per form at construction. readonly fixes only
        /// the reference, not the control's state, and nothing here adds them to a container.
        /// </summary>
        private readonly ToolStripButton layoutButton = new ToolStripButton();
        /// <summary>
        /// arrangeButton returns layoutButton.
        /// </summary>
        private ToolStripButton arrangeButton => layoutButton;
        private readonly ToolStripButton audioButton = new ToolStripButton();
        private readonly ToolStripButton undoToolStripButton = new ToolStripButton();
        private readonly ToolStripButton redoToolStripButton = new ToolStripButton();
        private readonly ToolStripButton perVideoToolButton = new ToolStripButton();
        private readonly ToolStripButton recordScreenBtn = new ToolStripButton();
        private readonly ToolStripButton playToolStripButton = new ToolStripButton();
        private readonly ToolStripButton pauseToolStripButton = new ToolStripButton();
        private readonly ToolStripButton formatToolStripButton = new ToolStripButton();
        private readonly ToolStripButton videoExportToolStripButton = new ToolStripButton();
        private readonly ToolStripButton showHidePanelToolStripButton = new ToolStripButton();
        private readonly ToolStripMenuItem quickMute = new ToolStripMenuItem();
        private readonly ToolStripMenuItem screenShotToolStripMenuItem = new ToolStripMenuItem();
        private readonly ToolStripMenuItem copyScreenToolStripMenuItem = new ToolStripMenuItem();
        private readonly ToolStripMenuItem exportExcelToolStripMenuItem = new ToolStripMenuItem();
        private readonly ToolStripMenuItem stopRecordingToolStripMenuItem = new ToolStripMenuItem();
        private readonly ToolStripMenuItem quickSummaryMenuItem = new ToolStripMenuItem();
        private readonly ToolStripMenuItem menuStripHorizontalSplitter = new ToolStripMenuItem();
        private readonly ContextMenuStrip explorerDropDown = new ContextMenuStrip();
        private readonly TextBox toolTipTB = new TextBox();
        private readonly Button buttonSetOffset = new Button();
        /// <summary>
        /// These items are not created here, so they stay null until assigned.
        /// </summary>
        private ToolStripMenuItem copyPhotoMenuItem, pastePhotoMenuItem;
        private ToolStripMenuItem measureTargetMenuItem, leftButtonUsageMenuItem;
        private ToolStripMenuItem cameraCalibPointsMenuItem, projectorCalibPointsMenuItem;
        /// <summary>
        /// Same as above: null until assigned.
        /// </summary>
        private VSToolStripMenuItem videoOnlyMenuItem, mainWindowMenuItem, allWindowsMenuItem;
        #endregion

        #region helpers written under one name and called under another
        /// <summary>
        /// Forwards the index to AddCameraPanel and returns its int result unchanged.
        /// </summary>
        private int AddGenICamCamera(int index) => AddCameraPanel(index);
        /// <summary>
        /// Returns GetDisplayedCameraInfoList's result as is.
        /// </summary>
        private CameraInfoList GetCameraDisplayInfos() => GetDisplayedCameraInfoList();
        /// <summary>
        /// Both handler names end in Panel_PhotoCaptured, so subscribing both to one event runs it
        /// twice.
        /// </summary>
        private void OnPhotoCaptured(object sender, PhotoEventArgs e) => Panel_PhotoCaptured(sender, e);
        private void VideoPanel_PhotoCaptured(object sender, PhotoEventArgs e) => Panel_PhotoCaptured(sender, e);
        /// <summary>
        /// The out settings value is passed straight through from GetVideoDeviceName.
        /// </summary>
        private string GetCameraDeviceName(int i, out DirectShowCameraSettings settings) => GetVideoDeviceName(i, out settings);
        /// <summary>
        /// Forwards to SelectAudioDevice with the same video index and graph.
        /// </summary>
        private void AddAudioCapture(int videoIndex, VideoCaptureGraph v) => SelectAudioDevice(videoIndex, v);
        private void DoGraphAction(int action) => DoActionOnGraphs(action);
        /// <summary>
        /// Returns AddDirectShowVideoPanel's int result.
        /// </summary>
        private int AddDirectShowCamera(int videoIndex) => AddDirectShowVideoPanel(videoIndex);
        /// <summary>
        /// Both tree helpers return the node that AddFolderNode or GetNodeFromPath gives.
        /// </summary>
        private FileTreeNode _addToMainDataDirectory(string folderPath) => AddFolderNode(folderPath);
        private FileTreeNode _isInDataDirTree(string folder) => GetNodeFromPath(folder);
        /// <summary>
        /// This sets a property rather than calling a method, so whatever the FolderWatchersEnabled
        /// setter does runs here.
        /// </summary>
        private void EnableFolderWatchers(bool enabled) => FolderWatchersEnabled = enabled;
        /// <summary>
        /// Stores LoadDocument's result in currentDocInfo, replacing the one held before.
        /// </summary>
        private void ShowDocInfo(string filePath) => currentDocInfo = LoadDocument(filePath);
        private void UpdateDocumentFromForm() => UpdateDocumentFromFields();
        /// <summary>
        /// Both names return ConfirmSaveChanges' result.
        /// </summary>
        private bool CanCloseDocument() => ConfirmSaveChanges();
        private bool CanCloseAndSavePreviousDoc() => ConfirmSaveChanges();
        /// <summary>
        /// Both out values come from GetProgrammingMode.
        /// </summary>
        private void GetMixingModes(out uint main, out uint sub) => GetProgrammingMode(out main, out sub);
        /// <summary>
        /// Button handlers forwarding sender and arguments to the click methods.
        /// </summary>
        private void startButton_Click(object sender, EventArgs e) => PlayButtonClick(sender, e);
        private void stopButton_Click(object sender, EventArgs e) => StopButtonClick(sender, e);
        private void recordButton_Click(object sender, EventArgs e) => RecordButtonClick(sender, e);
        private void SetStatusText(bool clear, string text) => MessageForProgress(clear, text);
        /// <summary>
        /// Reveals the file in the tree first, then passes the same name to
        /// m_DocumentUpdateReceived.
        /// </summary>
        private void OnFileRenamed(string fileName) { RevealFileInTree(fileName); m_DocumentUpdateReceived(fileName); }
        private DSGraph GetClassicDcGraph(int index) => GetGraph(index);
        private void ApplySizeMode(SizeRatios mode) => ResizeImages(mode);
        private void SetGenICamSizePosition(int index) => ResizeCameraPanel(index);
        /// <summary>
        /// Forwards the animation state to AnimationMonitorHandler.
        /// </summary>
        private void OnAnimationEvent(object sender, AnimationEvents animationState) => AnimationMonitorHandler(sender, animationState);
        /// <summary>
        /// The three drag handlers forward to the matching Photo_ methods.
        /// </summary>
        private void OnPhotoDragEnter(object sender, DragEventArgs e) => Photo_DragEnter(sender, e);
        private void OnPhotoDragOver(object sender, DragEventArgs e) => Photo_DragOver(sender, e);
        private void OnPhotoDragDrop(object sender, DragEventArgs e) => Photo_DragDrop(sender, e);
        /// <summary>
        /// Cursor moves go to CursorChanged. The left and right delimiters go to two different
        /// handlers.
        /// </summary>
        private void OnNewCursorValue(object sender, CursorEventArgs e) => CursorChanged(sender, e);
        private void OnNewLeftDelimitorValue(object sender, CursorEventArgs e) => timeScaleBarEx1_ValueChanged(sender, e);
        private void OnNewRightDelimitorValue(object sender, CursorEventArgs e) => timeScaleBarEx1_RightValueChanged(sender, e);
        /// <summary>
        /// Forwards action and param to DoAnimationAction.
        /// </summary>
        private void OnTrackBarAction(int action, object param) => DoAnimationAction(action, param);
        /// <summary>
        /// Passes the key "Yes" or "No" to Utilities.GetString. For example, true gives
        /// GetString("Yes").
        /// </summary>
        private static string YesNoText(bool value) => Utilities.GetString(value ? "Yes" : "No");
        /// <summary>
        /// Forwards the opening event, including its cancel flag, to the pilot-video menu handler.
        /// </summary>
        private void OnContextMenuOpening(object sender, CancelEventArgs e) => miPilotVideoID_PopupMenu_Opening(sender, e);
        #endregion
    }
}

namespace Ralralin
{
    /// <summary>a test file seen through its DocInfo: folder and validity</summary>
    internal static class DocInfoNames
    {
        /// <summary>
        /// Path.GetDirectoryName keeps the folder part, so "C:\tests\a.mix" gives "C:\tests". A
        /// null file name or a root path gives null, and a null info throws.
        /// </summary>
        public static string GetDirectory(this DocInfo info) => Path.GetDirectoryName(info.FileName);
        /// <summary>
        /// True exactly when isValid is false.
        /// </summary>
        public static bool IsEmpty(this DocInfo info) => !info.isValid;
    }
}

namespace BioCommand
{
    /// <summary>images of the remote capture area of the capture group: pressed and released</summary>
    internal static class Photos
    {
        /// <summary>
        /// Null until first read; then each holds one drawn image.
        /// </summary>
        private static Image remoteCapture, remoteRelease;

        /// <summary>
        /// The first read draws and caches; later reads return the same Image object, so callers
        /// must not dispose it.
        /// </summary>
        public static Image RemoteCapture => remoteCapture ?? (remoteCapture = Draw(Color.Red));
        /// <summary>
        /// Same as RemoteCapture, but in dark red for the released state.
        /// </summary>
        public static Image RemoteRelease => remoteRelease ?? (remoteRelease = Draw(Color.DarkRed));

        /// <summary>
        /// The Graphics and brush are disposed by the using blocks before return. The bitmap is
        /// not, and passes to the caller.
        /// </summary>
        private static Image Draw(Color color)
        {
            // A new 32 by 32 bitmap is 32-bit ARGB and starts fully transparent, so the corners
            // outside the circle stay clear.
            Bitmap image = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(image))
            using (Brush brush = new SolidBrush(color))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // Offset 4 and diameter 24 leave a 4-pixel margin on every side: 4 + 24 + 4 = 32.
                g.FillEllipse(brush, 4, 4, 24, 24);
                // The outline is drawn after the fill, so the black edge sits on top of the
                // colored disc.
                g.DrawEllipse(Pens.Black, 4, 4, 24, 24);
            }
            return image;
        }
    }
}

// namespaces imported by the pieces of the form that hold nothing they use
namespace Ralralin.Acquisition.AcquisitionDevices { }
namespace Ralralin.Document_Forms.MPU6050 { }
namespace Ralralin.Document_Forms.Music.Guitar.ScoreEditor.MusicForms { }
namespace Ralralin.Document_Forms.Music.Guitar.ScoreEditor.Chords { }
namespace Ralralin.Document_Forms.MusicStand { }
namespace Ralralin.Document_Forms.Motion { }
namespace Ralralin.Document_Forms.Graphs { }
namespace Ralralin.Mix.Document { }
namespace Ralralin.Mix.Measures { }
namespace Ralralin.Mix.NoAVI { }
namespace Mix.FileParts { }
namespace BioMetrics { }
namespace BioRobotics { }
namespace ControlsLib { }
namespace DraleTix.DataOrder { }
namespace DraleTix.VideoSettings { }
namespace RalralinNRClasses.Camera { }
namespace RalralinNRClasses.FileParts { }
namespace RalralinNRClasses.NoAVI { }
namespace RalralinNRClasses.PointingDevices.BLE { }
namespace RalralinNRClasses.NoAVIControl { }
namespace RalralinNRClasses.AcquisitionMain { }
namespace RalralinNRClasses.Pressures { }
namespace RalralinNRClasses.Template { }
namespace RalralinNRClasses.Electromyo { }
namespace RalralinNRClasses.Rehabilitation2 { }
namespace RalralinNRClasses.RobotLib { }
namespace RalralinNRClasses.ExperimentResources { }
namespace RalralinNRClasses.Acquisition { }
namespace RalralinNRClasses.IAADesign { }
namespace RalralinNRClasses.ExperimentContext { }
namespace RalralinNRClasses.Electromyography { }
namespace RalralinNRClasses.EyeTrackingLib.GazeTools { }
namespace RalralinNRClasses.Sensors.Internal { }
namespace BioBasicLib { }
namespace Ralralin.SyncClasses { }
namespace Ralralin.Impure { }
namespace Ralralin.Document_views { }
namespace Ralralin.PipelinedServices { }
namespace Ralralin.Segments { }
namespace Ralralin.AdaptiveServices { }
namespace Ralralin.Analysis_class { }
namespace Ralralin.Measure.BasicForms { }
namespace BioControls { }
namespace BioBasicGenICam { }
namespace SELRIREN.Ralralin { }
namespace Ralralin.IO_files { }
namespace NR4B.Ralralin.Utility_classes { }
namespace Ralralin.Parameter_Forms { }
namespace MathLib { }
namespace Microsoft.WindowsAPICodePack.Taskbar { }
namespace Microsoft.WindowsAPICodePack.Shell { }
namespace Dp1SerializeData { }
namespace VCIDL1 { }

namespace _SAGA.Biomechanics.Properties
{
    /// <summary>image of the screen-recording button while a video summary is recorded</summary>
    internal static class Resources
    {
        /// <summary>
        /// Null until the first read of recordingScreenButton.
        /// </summary>
        private static Image recording;

        /// <summary>
        /// Draws once and caches; every later read returns the same Image.
        /// </summary>
        public static Image recordingScreenButton
        {
            get
            {
                // Only the first read, while recording is null, draws.
                if (recording == null)
                {
                    // The new bitmap starts transparent, so only the frame and dot show.
                    Bitmap image = new Bitmap(32, 32);
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        // The frame spans x 2 to 29 and y 6 to 25, because DrawRectangle covers
                        // width + 1 pixels. Its center is 2 + 27/2 = 15.5 and 6 + 19/2 = 15.5.
                        g.DrawRectangle(Pens.Black, 2, 6, 27, 19);
                        // The dot's center is 10 + 11/2 = 15.5 on both axes, so it sits in the
                        // middle of the frame.
                        g.FillEllipse(Brushes.Red, 10, 10, 11, 11);
                    }
                    // Stored so later reads skip the drawing.
                    recording = image;
                }
                return recording;
            }
        }
    }
}
