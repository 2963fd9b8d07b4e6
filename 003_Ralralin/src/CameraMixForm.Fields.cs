/*
 * Declares the state of the camera-mix window: designer controls, settings held in static fields,
 * and per-window state for capture, playback, sequences, layout, files and screen recording. Many
 * members are expression-bodied or get/set properties that read or write another member. Two names
 * can therefore refer to one value, and a change made through either is seen through both. Static
 * members are shared by every instance of the class, while instance fields belong to one window.
 * The initial values given here are what a window starts with before a document or a setting
 * changes them: 25 frames per second, a one-by-one grid and an 800 by 600 default size.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CameraMix;
using DraleTix;
using Ralralin.Pref;
using SAGAControlsLib1;

namespace Ralralin
{
    // Fields of CameraMixForm: the controls built by InitializeComponent under their designer names,
    // and the state the pieces use that no piece declares.
    public partial class CameraMixForm
    {
        #region controls of InitializeComponent
        /// <summary>
        /// Reference fields start out null, so none of these controls may be used before
        /// InitializeComponent assigns them.
        /// </summary>
        private ToolStripContainer toolStripContainer;
        private SplitContainer mainSplitContainer, browseSplitContainer;
        private TabControl infoTabControl;
        private TabPage detailsTabPage, browseTabPage;
        private GroupBox detailsGroupBox, itemGroupBox, cameraGroupBox, videoGroupBox;
        private Label detailsLabel1, detailsLabel2, detailsLabel3, detailsLabel4, detailsLabel5, detailsLabel6;
        private Label detailsLabel7, detailsLabel8, detailsLabel9, detailsLabel10, detailsLabel11, detailsLabel12;
        private Label detailsLabel13, detailsLabel14, itemLabel1, itemLabel2, itemLabel3, itemLabel4, itemLabel5;
        private Label itemLabel6, itemLabel7, cameraLabel1, cameraLabel2, videoStatusLabel;
        private TextBox detailsTextBox1, detailsTextBox2, itemTextBox1, itemTextBox2, cameraTextBox;
        private PictureBox detailsPictureBox, itemPictureBox, gainPictureBox, gainBackgroundPictureBox;
        private ContextMenuStrip dropletContextMenu, treeContextMenu, measureContextMenu, listContextMenu, optionsContextMenu;
        private ContextMenuStrip captureContextMenu, picturesContextMenu;
        private ToolStripMenuItem dropletEditMenuItem, dropletMenuItem1, dropletMenuItem2, dropletMenuItem3, dropletMenuItem4;
        private ToolStripMenuItem dropletCaptureMenuItem, viewDropletMenuItem, treeDeleteMenuItem, freeHandMenuItem;
        private ToolStripMenuItem arrowMenuItem, pencilMenuItem, lineMenuItem, distanceMenuItem, ellipseMenuItem;
        private ToolStripMenuItem circleMenuItem, textMenuItem, noteMenuItem, markMenuItem, lengthMenuItem, semiCircleMenuItem;
        private ToolStripMenuItem viewMeasureMenuItem, fileMenuItem, fileSaveMenuItem, fileMenuItem2, fileMenuItem3;
        private ToolStripMenuItem fileSettingsMenuItem, fileMenuItem5, fileMenuItem6, fileMenuItem7, fileDeleteListMenuItem;
        private ToolStripMenuItem fileMenuItem9, imageMenuItem, imageCutMenuItem, imageMenuItem2, imageCopyMenuItem;
        private ToolStripMenuItem imageCopyAllMenuItem, imageSaveAsMenuItem, drawingMenuItem, drawingBackColorMenuItem;
        private ToolStripMenuItem drawingBorderColorMenuItem, drawingDeleteMenuItem, drawingNewZoneMenuItem;
        private ToolStripMenuItem drawingDistanceMenuItem, drawingRulerMenuItem, drawingDeleteAllMenuItem, copyMenuItem;
        private ToolStripMenuItem copyBackColorMenuItem, copyBorderColorMenuItem, copyMenuItem1, copyMenuItem2, copyMenuItem3;
        private ToolStripMenuItem copyMenuItem4, copyMenuItem5, copyEditMenuItem, viewMenuItem, viewMenuItem1, viewMenuItem2;
        private ToolStripMenuItem viewMenuItem3, viewMenuItem4, viewMenuItem5, viewMenuItem6, analysisMenuItem;
        private ToolStripMenuItem analysisMenuItem1, analysisMenuItem2, analysisVideoMenuItem, analysisMeasureMenuItem;
        private ToolStripMenuItem analysisNewZoneMenuItem, analysisMarkMenuItem, analysisMenuItem3, analysisMenuItem4;
        private ToolStripMenuItem exportMenuItem, exportCopyMenuItem, exportKmzMenuItem, exportRerunMenuItem;
        private ToolStripMenuItem exportXlsMenuItem, exportPolygonMenuItem, listModifyMenuItem, listExcelMenuItem;
        private ToolStripMenuItem listOptionsMenuItem, listOption1MenuItem, listOption2MenuItem, listOption3MenuItem;
        private ToolStripMenuItem listOption4MenuItem, spareMenuItem, optionsMenuItem1, optionsMenuItem2, optionsMenuItem3;
        private ToolStripMenuItem optionsMenuItem4, optionsMenuItem, captureCameraMenuItem, captureAttributeMenuItem;
        private ToolStripMenuItem captureMenuItem2, captureDataMenuItem, captureMenuItem4, picturesMarkMenuItem;
        private ToolStripMenuItem picturesCopyMenuItem;
        private ToolStripSeparator dropletSeparator1, dropletSeparator2, mainToolStripSeparator1, mainToolStripSeparator2;
        private ToolStripSeparator drawSeparator, fileSeparator1, fileSeparator2, fileSeparator3, imageSeparator;
        private ToolStripSeparator drawingSeparator1, drawingSeparator2, drawingSeparator3, copySeparator1, copySeparator2;
        private ToolStripSeparator copySeparator3, analysisSeparator1, analysisSeparator2, analysisSeparator3;
        private ToolStripSeparator analysisSeparator4, exportSeparator1, exportSeparator2, captureSeparator1, captureSeparator2;
        private ToolStripSeparator picturesSeparator;
        private RichTextBox detailsRichTextBox, itemRichTextBox;
        private TreeView itemsTreeView;
        private ImageList treeImageList, mainImageList;
        private FloatTextBox scaleFloatTextBox;
        private ImageXPButton cameraButton1, cameraButton2, cameraButton3, cameraButton4, videoDropDownButton;
        private NumericUpDown cameraNumericUpDown;
        private Panel videoPanel;
        private ToolStrip setupToolStrip, mainToolStrip;
        private ToolStripButton lightingToolStripButton, configurationToolStripButton, settingsToolStripButton;
        private ToolStripButton usersToolStripButton, remoteStartToolStripButton, printToolStripButton, saveToolStripButton;
        private ToolStripButton openToolStripButton, addToolStripButton, deleteToolStripButton, plusToolStripButton;
        private ToolStripButton videoToolStripButton;
        private ToolStripDropDownButton dropletToolStripDropDownButton, drawToolStripDropDownButton, measureToolStripDropDownButton;
        private MenuStrip mainMenuStrip;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel, errorStatusLabel, okStatusLabel;
        private ToolStripProgressBar statusProgressBar;
        private ToolTip toolTip;
        private OpenFileDialog openFileDialog, importFileDialog;
        private SaveFileDialog saveFileDialog;
        private ImagButton soundButton;
        #endregion

        #region settings (static: LoadSettings/SaveSettings)
        /// <summary>
        /// Element names under which the settings are written to XML; changing a value means
        /// settings written under the old name are no longer found by it.
        /// </summary>
        private const string XmlElm_DataFolder = "DataFolder";
        private const string XmlElm_defaultFolderPath = "DefaultFolderPath";
        private const string XmlElm_AudioCaptureEnabled = "AudioCaptureEnabled";
        private const string XmlElm_unicameraMode = "UnicameraMode";
        private const string XmlElm_captureDuration = "CaptureDuration";
        /// <summary>
        /// Static, so the folder list and the other static settings here are shared by every
        /// CameraMixForm instead of being held per window.
        /// </summary>
        private static List<string> m_dataFolderList;
        private static string m_defaultFolderPath;
        private static bool m_unicameraMode;
        private static int[] m_captureDuration;
        private static string printerName;
        private static PageSettings m_pageSettings;
        /// <summary>
        /// These two are instance fields, unlike the static settings above, so each window has its
        /// own.
        /// </summary>
        private FileTreeNode m_defaultFolderTreeNode;
        private bool m_useCameraCaptureDuration;
        #endregion

        #region capture
        private int monitorPeriod;
        private bool keepNativeSize;
        private bool layoutInProgress;
        private string recordingStageText;
        /// <summary>
        /// ResetCaptureInfo clears these three, and SetRecordingDuration later sets the value in
        /// seconds with the unit "s".
        /// </summary>
        private double completedInfoValue;
        private string completedInfoUnit;
        /// <summary>
        /// ResetRecordedData sets this to null and zeroes the captured-image and error counters
        /// together.
        /// </summary>
        private double[] syncOffsets;
        private int capturedImagesCount;
        private int captureErrorsCount;
        private bool rerunningVideoPanels;
        private string defaultTempAviFolder;
        private bool camError;
        private bool autoStart;
        private int nbVideo;
        private float currentFrameRate;
        private bool bypassCommandUpdate;
        /// <summary>
        /// camera and genICamCameras both read genICameraManager and store nothing themselves.
        /// </summary>
        private GenICameraManager camera => genICameraManager;
        private GenICameraManager genICamCameras => genICameraManager;
        /// <summary>
        /// Read from the capture preferences on every access, so a change of that preference takes
        /// effect at once.
        /// </summary>
        private bool directShowUsed => Preferences.Capture.DirectShowUsedToCapture;
        #endregion

        #region keys
        private bool shiftPressed;
        private bool ctrlPressed;
        private bool spaceKeyHandled;
        #endregion

        #region play
        /// <summary>
        /// 40 ms per frame matches the 25 frames per second below (1000 / 25); the two start
        /// consistent but are separate fields.
        /// </summary>
        private double framePeriod = 40;
        private double frameRate = 25;
        private double lastShownTime;
        private bool alwaysShowTime;
        private bool timeMarkReached;
        private double timeMarkMs;
        /// <summary>
        /// Starts true so the first playback sets the current time; BeforeStartPlaying sets it true
        /// again before each start.
        /// </summary>
        private bool needSetCurrentTime = true;
        private bool canUpdateCursor = true;
        /// <summary>
        /// ChangeSetPosition lowers this with Interlocked.Decrement, so it is a counter used across
        /// threads, and any change to it must be atomic as well.
        /// </summary>
        private int canChange;
        private bool waitUntilMixedAreAvailable;
        private bool mixIsAvailable;
        private bool XP32InSelectMode;
        private Thread syncWorker;
        /// <summary>
        /// Four slots each; the arrays are readonly, but their elements can still be replaced.
        /// </summary>
        private readonly Thread[] changeThreads = new Thread[4];
        private readonly Thread[] playbackThreads = new Thread[4];
        private int reservedMixingMix;
        /// <summary>
        /// streamCount only reads reservedMixingMix.
        /// </summary>
        private int streamCount => reservedMixingMix;
        /// <summary>
        /// Starts as 1 to 4 in order; SetPilotVideoID copies _pilotVideoIndex into it element by
        /// element before the video controls are rebuilt.
        /// </summary>
        private readonly int[] mixedVideoNumbers = { 1, 2, 3, 4 };
        private readonly int[] videoVolumes = new int[4];
        private readonly int[] zOrderArray = { 0, 1, 2, 3 };
        /// <summary>
        /// _zOrder returns this same array, so writes through it change zOrderArray.
        /// </summary>
        private int[] _zOrder => zOrderArray;
        private NormRect[] outputRectArray => panelRects;
        /// <summary>
        /// Empty until lengths are set; CloseMovies puts back an empty array, and _videosDuration
        /// returns whichever array is current.
        /// </summary>
        private double[] thisMovieLength = new double[0];
        private double[] _videosDuration => thisMovieLength;
        private bool mixerMenuInitialized;
        private bool isDeinterlaced;
        private bool _audioMute;
        private bool isMuted => _audioMute;
        private bool isSingleVideoShown;
        /// <summary>
        /// Starts at -1, below any list index.
        /// </summary>
        private int singleVideoIndex = -1;
        private bool isArrangingPanels;
        private float[] widthRatios, heightRatios;
        private float savedWidthRatio, savedHeightRatio;
        private int pointedStream;
        private int fillingVideoIdx;
        private bool hideMeasures;
        private bool playerBusy;
        private long currentFrameIndex;
        /// <summary>
        /// Filled by InitFramesList with 0 up to the document's image count minus one.
        /// </summary>
        private List<long> framesList;
        private bool startTimeArrayHasChanged;
        private bool resetTrackBarLimits = true;
        private double leftLimitTime, rightLimitTime;
        private ToolStripMenuItem sizeModeItem;
        /// <summary>
        /// Gives 0 when there is no document instead of reading through null.
        /// </summary>
        private int videoCount => document != null ? document.NbVideo : 0;
        private List<VideoPlayer> displayWindows3D => videoPlayers;
        #endregion

        #region sequences
        private PlaySequencesDelegate _playSequencesDelegate;
        /// <summary>
        /// Non-null while sequences play; OnTrackBarTimerTick sets _sequenceEnded once currentTime
        /// reaches _sequenceEnd, but only while this is set.
        /// </summary>
        private IAsyncResult _playSequencesResult;
        private IAsyncResult sequencesManager => _playSequencesResult;
        private readonly object _sequenceLock = new object();
        /// <summary>
        /// _stopSequences also ends the wait in PlayInterSequenceEffect early.
        /// </summary>
        private bool _stopSequences, _pauseSequences, _sequenceEnded, _useInterSequenceEffect;
        private double _sequenceEnd;
        private int _skipSequence;
        private bool _stopSyncThread;
        /// <summary>
        /// _syncCounter and _syncThread read and write syncCounter and playThread, so each pair of
        /// names shares one value.
        /// </summary>
        private SyncCounter _syncCounter { get => syncCounter; set => syncCounter = value; }
        private Thread _syncThread { get => playThread; set => playThread = value; }
        private int _setTimeCb;
        private int _activeVideoId = -1;
        private int _pilotVideoId;
        /// <summary>
        /// Default pilot order 1 to 4, the same order mixedVideoNumbers starts with.
        /// </summary>
        private readonly int[] _pilotVideoIndex = { 1, 2, 3, 4 };
        private double _selectionLimit, _selectionRLimit;
        /// <summary>
        /// Reads document.FramePeriod directly, so reading it with no document throws
        /// NullReferenceException.
        /// </summary>
        private double _serviceResPath => document.FramePeriod;
        #endregion

        #region layout
        private Size lastSize;
        private Size defaultSize = new Size(800, 600);
        private Size initialClientSize;
        private bool lockResize;
        private bool resizingImage;
        private bool lockSizeBeforeWindowStateChanged;
        private bool panelVisible = true;
        private bool placeAlongVerticalAxisFirst;
        /// <summary>
        /// verticalAlign and arrangeInColumns both reflect placeAlongVerticalAxisFirst; only
        /// verticalAlign can set it.
        /// </summary>
        private bool verticalAlign { get => placeAlongVerticalAxisFirst; set => placeAlongVerticalAxisFirst = value; }
        private bool arrangeInColumns => placeAlongVerticalAxisFirst;
        /// <summary>
        /// A one-by-one grid at start; InitPanelsLayout gives each column 1/nViewCols of the width,
        /// so two columns get 0.5 each.
        /// </summary>
        private int nViewCols = 1, nViewRows = 1;
        private int gridColumnCount => nViewCols;
        private int gridRowCount => nViewRows;
        /// <summary>
        /// Four slots: InitPanelsLayout writes one per grid column or row, so the grid can have at
        /// most four columns and four rows.
        /// </summary>
        private readonly double[] videosWidths = new double[4];
        private readonly double[] videosHeights = new double[4];
        private int videosParentWidth, videosParentHeight;
        /// <summary>
        /// imgCount counts videoPanels.
        /// </summary>
        private int imgCount => videoPanels.Count;
        private int topPanelHeight, leftPanelWidth, bottomPanelHeight, rightPanelWidth;
        private bool toolStripPanelResizing;
        #endregion

        #region document, files, photo, print
        private bool suppressChanged;
        private string startDirectory;
        /// <summary>
        /// filesToDelete can be replaced as a whole; temporaryFiles is readonly, so it stays the
        /// same collection and can only be changed in place.
        /// </summary>
        private StringCollection filesToDelete = new StringCollection();
        private readonly StringCollection temporaryFiles = new StringCollection();
        private FileTreeNode selectedTreeNode;
        private bool folderDropAccepted;
        private bool photoDropAccepted;
        private bool directoryDropped;
        private bool calibPointsMode;
        private bool measureOnCapture;
        /// <summary>
        /// The four cursor properties and differentialNumberFormat read and write cursor1 to
        /// cursor4 and numberFormat.
        /// </summary>
        private Cursor cursorPlus { get => cursor1; set => cursor1 = value; }
        private Cursor cursorPlus2 { get => cursor2; set => cursor2 = value; }
        private Cursor cursorPlus3 { get => cursor3; set => cursor3 = value; }
        private Cursor cursorOpenedHand { get => cursor4; set => cursor4 = value; }
        private NumberFormatInfo differentialNumberFormat { get => numberFormat; set => numberFormat = value; }
        /// <summary>
        /// printLabelFont reads printTitleFont and printValueFont reads printFont; both are static.
        /// </summary>
        private static Font printLabelFont => printTitleFont;
        private static Font printValueFont => printFont;
        #endregion

        #region screen recording and video export
        private bool capturando;
        private bool capturingAVI;
        private bool busyFlag;
        private bool pausingFrames;
        private bool summaryEndReached, summaryAborted;
        private double summaryEndTime;
        private double previousTime;
        /// <summary>
        /// 1.0 at start; Cancel3dCommand copies previousPeriodFactor back into tickFactorPeriodMs
        /// when screen capture is cancelled.
        /// </summary>
        private double tickFactorPeriodMs = 1.0;
        private double previousPeriodFactor = 1.0;
        private int savedFrameCount;
        /// <summary>
        /// tempFile is a path prefix: ExportSnapshotsToPngs reads files named tempFile + "signal" +
        /// five-digit index + the image extension.
        /// </summary>
        private string imagePath, tempFile, aviFileName;
        private Bitmap imgBackGround;
        /// <summary>
        /// SetImageScreen sets this to the main window's screen bounds; PrepareAviStream scales its
        /// width and height to get the AVI frame size.
        /// </summary>
        private Rectangle protectedScreenArea;
        private bool videoSaved;
        /// <summary>
        /// Starts true.
        /// </summary>
        private bool cancelPanelsExport = true;
        private bool panelsExportInProgress;
        private bool funIntExportInProgress;
        private int byImageFrameIndex, currentDrawFrameIndex;
        private string ffmpegAviPath;
        /// <summary>
        /// Null until a folder is chosen; ExportSnapshotsToPngs then derives it from the AVI path.
        /// </summary>
        private string targetPngExportFolder;
        /// <summary>
        /// Returns savedFrameCount, the number of screen images saved for export.
        /// </summary>
        private int sortedValidProjectList => savedFrameCount;
        private DisplayElementDimention displayElementDimention;
        #endregion
    }
}
