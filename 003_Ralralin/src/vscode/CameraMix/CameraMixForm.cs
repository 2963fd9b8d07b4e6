/*
 * Declares the state of a Windows Forms window that works with video capture graphs, video players
 * and up to four fixed panel slots, and that also acts as printable contents and as a video form
 * through its interfaces. Both constructors build the same starting state: six flags set true,
 * four-entry arrays for channel numbers, panel order, panel rectangles and capture threads, and
 * empty lists for graphs, players and panels. Each then calls InitializeForm and attaches a
 * CDocument that has been linked back to the form with SetDocForm. The parameterless constructor
 * always starts a new document; the file constructor loads one and falls back to a new document if
 * loading reports failure. Static fields are shared by every instance and neither constructor
 * resets them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Ralralin;
using Ralralin.Analysis_class;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.InOut;
using Ralralin.Measure;
using Ralralin.Measure.BasicForms;
using Ralralin.Pref;
using Ralralin.Properties;
using Ralralin.Registering;
using Ralralin.Time_Events;
using Ralralin.Utility_classes;
using PelneVex;
using DraleTix;
using SAGAControlsLib1;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.Pressures;

namespace Ralralin
{
    public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
    {
        protected ImageListPopup paletteVideoMixModes;

        /// <summary>
        /// One of many numbered bool fields whose names say nothing of their role; go by their uses
        /// before changing a starting value. Only flag1, flag7, flag14, flag16, flag17 and flag18
        /// are set to true by the constructors, and every other flag starts at the default false.
        /// </summary>
        private bool flag1;

        private bool flag2;

        private bool flag3;

        private bool flag4;

        private bool flag5;

        private bool flag6;

        private bool flag7;

        private bool flag8;

        private bool flag9;

        private bool flag10;

        private bool flag11;

        private bool flag12;

        private bool flag13;

        private string infoText;

        /// <summary>
        /// Both constructors leave this pointing at a CDocument that has already been handed this
        /// form through SetDocForm. When a load fails, the failed document is never stored here.
        /// </summary>
        private CDocument document;

        private Cursor cursor1;

        private Cursor cursor2;

        private Cursor cursor3;

        private Cursor cursor4;

        private int intValue1;

        /// <summary>
        /// Starts at -1, which lies outside the range of any zero-based index.
        /// </summary>
        private int selectedIndex;

        private int intValue2;

        private int intValue3;

        /// <summary>
        /// Starts as the one-based values 1 to 4, while panelOrder starts at 0 to 3. Both arrays
        /// hold four entries, like panelRects and captureThreads.
        /// </summary>
        private int[] channelNumbers;

        /// <summary>
        /// Starts as the identity order 0, 1, 2, 3. Any reordering therefore has to begin from this
        /// sequence.
        /// </summary>
        private int[] panelOrder;

        /// <summary>
        /// Sized for four entries, but neither constructor fills them, so each keeps the default
        /// value of NormRect.
        /// </summary>
        private NormRect[] panelRects;

        private double mixValue1;

        private double mixValue2;

        private double mixValue3;

        private double mixValue4;

        /// <summary>
        /// The only double field the constructors give a non-zero start (1.0). mixValue1 to
        /// mixValue7 and the doubleValue fields start at 0, and doubleValues stays null.
        /// </summary>
        private double mixScale;

        private double mixValue5;

        private double mixValue6;

        private double mixValue7;

        /// <summary>
        /// Not allocated by either constructor, so it stays null until assigned.
        /// </summary>
        private double[] doubleValues;

        private int columns;

        private int rows;

        private MixingModes mixingMode;

        /// <summary>
        /// Static, so every form instance shares this one value. A newly constructed form starts
        /// with whatever an earlier instance left here.
        /// </summary>
        public static SizeRatios sizeMode;

        private float zoomFactor;

        private List<VideoCaptureGraph> captureGraphs;

        /// <summary>
        /// Public and static: one collection is shared by all instances and can be reached without
        /// one. The constructors neither create it nor clear it.
        /// </summary>
        public static StringCollection videoDeviceNames;

        private StringCollection nameList1;

        /// <summary>
        /// Static and never created by the constructors, so it is null until something assigns it.
        /// </summary>
        private static List<DirectShowCameraSettings> cameraSettings;

        /// <summary>
        /// Unlike nameList1 and nameList5, neither constructor creates nameList2, nameList3 or
        /// nameList4, so these stay null until assigned.
        /// </summary>
        private StringCollection nameList2;

        private StringCollection nameList3;

        /// <summary>
        /// Static flag shared across instances. It starts false when the type loads and is not
        /// reset per form.
        /// </summary>
        public static bool audioCaptureEnabled;

        private StringCollection nameList4;

        private StringCollection nameList5;

        private List<VideoPlayer> videoPlayers;

        private List<IVideoPanel> videoPanels;

        private List<IVideoPanel> activePanels;

        private int intValue4;

        private int intValue5;

        /// <summary>
        /// Two-element array that holds zeros after either constructor. The parameterless
        /// constructor writes the zeros explicitly, and the file constructor gets the same zeros
        /// from the array's default contents.
        /// </summary>
        private float[] floatPair1;

        private float[] floatPair2;

        private float floatValue1;

        private float floatValue2;

        /// <summary>
        /// Both constructors start this at the character 'a'.
        /// </summary>
        private char keyChar;

        private string keyText;

        private Size frameSize;

        private Size lastFrameSize;

        private NumberFormatInfo numberFormat;

        private int intValue6;

        /// <summary>
        /// The only helper object created by the constructors apart from the collections and the
        /// UndoManager. The other helper references here start null.
        /// </summary>
        private TimeAndSample timeAndSample;

        private SyncCounter syncCounter;

        private Thread playThread;

        private bool playThreadRunning;

        public AnimationEventsHandler AnimationMonitor;

        private int intValue7;

        private int intValue8;

        private int intValue9;

        private int intValue10;

        private uint uintValue1;

        private uint uintValue2;

        private int intValue11;

        private int intValue12;

        private ProjectorCalibForm projectorCalibForm;

        private GenICameraManager genICameraManager;

        private CameraSettingsList cameraSettingsList;

        private CameraInfoList cameraInfoList;

        public static CameraInfoList cameraDispInfoList;

        private BackgroundWorker liveWorker;

        private BackgroundWorker genICamWorker;

        private bool flag14;

        private bool flag15;

        private RecordingStages recordingStage;

        private string dataFolder;

        private static string staticPath;

        private double[] doublePair;

        private CaptureMonitor captureMonitor;

        private Thread monitorThread;

        private CaptOptionsForm captOptionsForm;

        private bool flag16;

        private int intValue13;

        /// <summary>
        /// Both constructors size this to four slots, one per panel-sized array entry, but create
        /// no Thread. Every slot is null until a thread is stored.
        /// </summary>
        private Thread[] captureThreads;

        private Thread workerThread;

        private bool flag17;

        private bool flag18;

        private bool flag19;

        private bool flag20;

        private bool flag21;

        private double doubleValue1;

        private int intValue14;

        /// <summary>
        /// Its initializer runs before either constructor body, so each form instance owns a
        /// distinct object here from the start of construction.
        /// </summary>
        private object syncLock = new object();

        private AsyncCall asyncCall;

        private IAsyncResult asyncResult;

        private static bool staticFlag;

        private static int[] staticIndices;

        private static string staticText;

        private static PrinterSettings printerSettings;

        /// <summary>
        /// Static property that forwards both get and set to a static backing field, so page
        /// settings are shared by all instances rather than held per form.
        /// </summary>
        private static PageSettings pageSettings { get => m_pageSettings; set => m_pageSettings = value; }

        private IPrintableContents printableContents;

        private PrintDocument printDocument;

        private static Font printFont;

        private static Font printTitleFont;

        private static SolidBrush printBrush;

        private PreferencesForm preferencesForm;

        private RTTracking2DSettings trackingSettings;

        private ToolStripMenuItem menuItemRef1;

        private ToolStripMenuItem menuItemRef2;

        private ToolStripMenuItem menuItemRef3;

        private Rectangle rectangle1;

        private bool flag22;

        private bool flag23;

        private double doubleValue2;

        /// <summary>
        /// The initializer already makes this empty before the constructor body runs. The
        /// parameterless constructor assigns "" again, so both constructors begin with an empty
        /// string.
        /// </summary>
        private string text1 = "";

        private string text2 = "";

        private int intValue15;

        private Bitmap bitmap;

        private bool flag24;

        private ExportVideo exportVideo;

        private bool flag25;

        private AviFileStreamer aviStreamer;

        private string text3;

        private WebForm webForm;

        private bool flag26;

        private bool flag27;

        private ToolStripMenuItem menuItemRef4;

        private ToolStripMenuItem menuItemRef5;

        private TimeEventsWindow timeEventsWindow;

        private StaticMeasure.MeasureModes measureMode;

        private ToolStripMenuItem menuItemRef6;

        private ToolStripMenuItem menuItemRef7;

        private ToolStripMenuItem menuItemRef8;

        private ToolStripMenuItem menuItemRef9;

        private bool flag28;

        private MeasuresWindow measuresWindow;

        private FootscanForm footscanForm;

        private bool flag29;

        private bool flag30;

        private bool flag31;

        private static List<string> stringList;

        private FolderMenuAction folderMenuAction;

        private SessionInfo sessionInfo1;

        private static string staticText2;

        private SessionInfo sessionInfo2;

        private DocInfo docInfo;

        private DocInfo currentDocInfo;

        private List<FileSystemWatcher> fileWatchers;

        private UndoManager undoManager;

        private IContainer components;

        private MenuStrip menuStrip1;

        private ToolStripMenuItem toolStripMenuItem1;

        private ToolStripMenuItem toolStripMenuItem2;

        private ToolStripMenuItem toolStripMenuItem3;

        private ToolStripMenuItem toolStripMenuItem4;

        private ToolStripMenuItem toolStripMenuItem5;

        private ToolStripSeparator toolStripSeparator1;

        private ToolStripMenuItem toolStripMenuItem6;

        private ToolStripMenuItem toolStripMenuItem7;

        private ToolStripMenuItem toolStripMenuItem8;

        private ToolStripSeparator toolStripSeparator2;

        private ToolStripMenuItem toolStripMenuItem9;

        private ToolStripSeparator toolStripSeparator3;

        private ToolStripMenuItem toolStripMenuItem10;

        private ToolStripMenuItem toolStripMenuItem11;

        private ToolStripMenuItem toolStripMenuItem12;

        private ToolStripSeparator toolStripSeparator4;

        private ToolStripMenuItem toolStripMenuItem13;

        private ToolStripMenuItem toolStripMenuItem14;

        private ToolStripMenuItem toolStripMenuItem15;

        private ToolStripMenuItem toolStripMenuItem16;

        private ToolStripMenuItem toolStripMenuItem17;

        private ToolStripMenuItem toolStripMenuItem18;

        private ToolStripSeparator toolStripSeparator5;

        private ToolStripMenuItem toolStripMenuItem19;

        private ToolStripMenuItem toolStripMenuItem20;

        private ToolStripSeparator toolStripSeparator6;

        private ToolStripMenuItem toolStripMenuItem21;

        private ToolStripMenuItem toolStripMenuItem22;

        private ToolStripMenuItem toolStripMenuItem23;

        private ToolStripMenuItem toolStripMenuItem24;

        private ToolStripSeparator toolStripSeparator7;

        private ToolStripMenuItem toolStripMenuItem25;

        private ToolStripMenuItem toolStripMenuItem26;

        private ToolStripSeparator toolStripSeparator8;

        private ToolStripMenuItem toolStripMenuItem27;

        private ToolStripMenuItem toolStripMenuItem28;

        private ToolStripMenuItem toolStripMenuItem29;

        private ToolStripMenuItem toolStripMenuItem30;

        private ToolStripMenuItem toolStripMenuItem31;

        private ToolStripMenuItem toolStripMenuItem32;

        private ToolStripMenuItem toolStripMenuItem33;

        private ToolStripMenuItem toolStripMenuItem34;

        private ToolStripMenuItem toolStripMenuItem35;

        private ToolStripMenuItem toolStripMenuItem36;

        private ToolStripMenuItem toolStripMenuItem37;

        private ToolStripMenuItem toolStripMenuItem38;

        private ToolStripSeparator toolStripSeparator9;

        private ToolStripMenuItem toolStripMenuItem39;

        private ToolStripMenuItem toolStripMenuItem40;

        private ToolStripSeparator toolStripSeparator10;

        private ToolStripMenuItem toolStripMenuItem41;

        private ToolStripMenuItem toolStripMenuItem42;

        private ToolStripSeparator toolStripSeparator11;

        private ToolStripMenuItem toolStripMenuItem43;

        private ToolStripMenuItem toolStripMenuItem44;

        private ToolStripMenuItem toolStripMenuItem45;

        private ToolStripSeparator toolStripSeparator12;

        private ToolStripMenuItem toolStripMenuItem46;

        private StatusStrip statusStrip1;

        /// <summary>
        /// Expression-bodied, so it reads toolStripContainer on every access. It therefore follows
        /// any reassignment and is null whenever that member is.
        /// </summary>
        private ToolStripContainer toolStripContainer1 => toolStripContainer;

        private ToolStrip toolStrip1;

        private ToolStripButton toolStripButton1;

        private ToolStripButton toolStripButton2;

        private ToolStripButton toolStripButton3;

        private ToolStripButton toolStripButton4;

        private ToolStripButton toolStripButton5;

        private ToolStrip toolStrip2;

        private ToolStripButton toolStripButton6;

        private ToolStripButton toolStripButton7;

        private ToolStripSeparator toolStripSeparator13;

        private ToolStripButton toolStripButton8;

        private ToolStripButton toolStripButton9;

        private ToolStripDropDownButton toolStripDropDownButton1;

        private ToolStripMenuItem toolStripMenuItem47;

        private ToolStripMenuItem toolStripMenuItem48;

        private ToolStripSeparator toolStripSeparator14;

        private ToolStripMenuItem toolStripMenuItem49;

        private ToolStripMenuItem toolStripMenuItem50;

        private ToolStripMenuItem toolStripMenuItem51;

        private ToolStripSeparator toolStripSeparator15;

        private ToolStripMenuItem toolStripMenuItem52;

        private ToolStripMenuItem toolStripMenuItem53;

        private ToolStripMenuItem toolStripMenuItem54;

        private ToolStripMenuItem toolStripMenuItem55;

        private SplitContainer splitContainer1;

        private GroupBox groupBox1;

        private GroupBox groupBox2;

        private GroupBox groupBox3;

        private ToolTip toolTip1;

        private Label label1;

        private PictureBox pictureBox1;

        private Label label2;

        private Label label3;

        private TextBox textBox1;

        private TextBox textBox2;

        private RichTextBox richTextBox1;

        private Label label4;

        private Label label5;

        private Label label6;

        private Label label7;

        private Label label8;

        private Label label9;

        private Label label10;

        private Label label11;

        private FloatTextBox floatTextBox1;

        private ImageXPButton imageXPButton1;

        private ImageXPButton imageXPButton2;

        private ImageXPButton imageXPButton3;

        private Label label12;

        private Label label13;

        private NumericUpDown numericUpDown1;

        private ImageXPButton imageXPButton4;

        private ImageXPButton imageXPButton5;

        private Panel panel1;

        private Label label14;

        private VideoTrackBar2 videoTrackBar;

        private ImageList imageList1;

        private ContextMenuStrip contextMenuStrip1;

        private ToolStripMenuItem toolStripMenuItem56;

        private ToolStripMenuItem toolStripMenuItem57;

        private ToolStripMenuItem toolStripMenuItem58;

        private ToolStripMenuItem toolStripMenuItem59;

        private ToolStripMenuItem toolStripMenuItem60;

        private ToolStripMenuItem toolStripMenuItem61;

        private ToolStripMenuItem toolStripMenuItem62;

        private OpenFileDialog openFileDialog1;

        private SaveFileDialog saveFileDialog1;

        private ToolStripDropDownButton toolStripDropDownButton2;

        private ToolStripMenuItem toolStripMenuItem63;

        /// <summary>
        /// Reads statusLabel each time it is used rather than caching it. It sees the current label
        /// and is null whenever statusLabel is.
        /// </summary>
        private ToolStripStatusLabel toolStripStatusLabel1 => statusLabel;

        private ToolStripStatusLabel toolStripStatusLabel2;

        private ToolStripMenuItem toolStripMenuItem64;

        private ToolStripSeparator toolStripSeparator16;

        private ToolStripMenuItem toolStripMenuItem65;

        private ToolStripButton toolStripButton10;

        private ToolStripButton toolStripButton11;

        private TabControl tabControl1;

        private TabPage tabPage1;

        private TabPage tabPage2;

        /// <summary>
        /// An alias evaluated on each access: it returns mainSplitContainer's current value rather
        /// than a copy stored here.
        /// </summary>
        private SplitContainer splitContainer2 => mainSplitContainer;

        private GroupBox groupBox4;

        private Label label15;

        private PictureBox pictureBox2;

        private Label label16;

        private Label label17;

        private TextBox textBox3;

        private TextBox textBox4;

        private Label label18;

        private Label label19;

        private Label label20;

        private Label label21;

        private TreeView treeView1;

        private ContextMenuStrip contextMenuStrip2;

        private ToolStripMenuItem toolStripMenuItem66;

        private ToolStripMenuItem toolStripMenuItem67;

        private ToolStripMenuItem toolStripMenuItem68;

        private ToolStripMenuItem toolStripMenuItem69;

        private ImageList imageList2;

        private ContextMenuStrip contextMenuStrip3;

        private ToolStripMenuItem toolStripMenuItem70;

        private ToolStripMenuItem toolStripMenuItem71;

        private ToolStripMenuItem toolStripMenuItem72;

        private ContextMenuStrip contextMenuStrip4;

        private ToolStripMenuItem toolStripMenuItem73;

        private ToolStripMenuItem toolStripMenuItem74;

        private ToolStripSeparator toolStripSeparator17;

        private ToolStripMenuItem toolStripMenuItem75;

        private ContextMenuStrip contextMenuStrip5;

        private ToolStripMenuItem toolStripMenuItem76;

        private RichTextBox richTextBox2;

        private ToolStripSeparator toolStripSeparator18;

        private ToolStripSeparator toolStripSeparator19;

        private ToolStripMenuItem toolStripMenuItem77;

        private ToolStripMenuItem toolStripMenuItem78;

        private ToolStripMenuItem toolStripMenuItem79;

        private ToolStripSeparator toolStripSeparator20;

        private ToolStripMenuItem toolStripMenuItem80;

        private ContextMenuStrip contextMenuStrip6;

        private ToolStripMenuItem toolStripMenuItem81;

        private ToolStripSeparator toolStripSeparator21;

        private ToolStripMenuItem toolStripMenuItem82;

        private ToolStripMenuItem toolStripMenuItem83;

        private ToolStripMenuItem toolStripMenuItem84;

        private ToolStripMenuItem toolStripMenuItem85;

        private ToolStripSeparator toolStripSeparator22;

        private ToolStripMenuItem toolStripMenuItem86;

        private OpenFileDialog openFileDialog2;

        private Label label22;

        private Label label23;

        private Label label24;

        private TextBox textBox5;

        private ToolStripMenuItem toolStripMenuItem87;

        private PictureBox pictureBox3;

        private PictureBox pictureBox4;

        private ToolStripSeparator toolStripSeparator23;

        private ToolStripMenuItem toolStripMenuItem88;

        private ToolStripDropDownButton toolStripDropDownButton3;

        private ContextMenuStrip contextMenuStrip7;

        private ToolStripMenuItem toolStripMenuItem89;

        private ToolStripMenuItem toolStripMenuItem90;

        private ToolStripMenuItem toolStripMenuItem91;

        private ToolStripMenuItem toolStripMenuItem92;

        private ToolStripStatusLabel toolStripStatusLabel3;

        private ToolStripButton toolStripButton12;

        private ToolStripProgressBar toolStripProgressBar1;

        private ToolStripMenuItem toolStripMenuItem93;

        private ToolStripMenuItem toolStripMenuItem94;

        private ToolStripSeparator toolStripSeparator24;

        private ToolStripMenuItem toolStripMenuItem95;

        private ToolStripMenuItem toolStripMenuItem96;

        private ImagButton imagButton1;

        /// <summary>
        /// Starts a form with a fresh, empty document. The field set-up below matches the file
        /// constructor except for ordering, so a change to the defaults has to be made in both
        /// constructors.
        /// </summary>
        public CameraMixForm()
        {
            flag1 = true;
            flag7 = true;
            text1 = "";
            // -1 rather than 0, so no entry counts as selected when the form opens.
            selectedIndex = -1;
            channelNumbers = new int[4]
            {
                1,
                2,
                3,
                4
            };
            panelOrder = new int[4]
            {
                0,
                1,
                2,
                3
            };
            // Creates the array only; the four NormRect entries keep their default value.
            panelRects = new NormRect[4];
            mixScale = 1.0;
            captureGraphs = new List<VideoCaptureGraph>();
            nameList1 = new StringCollection();
            nameList5 = new StringCollection();
            videoPlayers = new List<VideoPlayer>();
            videoPanels = new List<IVideoPanel>();
            activePanels = new List<IVideoPanel>();
            floatPair1 = new float[2]
            {
                0f,
                0f
            };
            floatPair2 = new float[2]
            {
                0f,
                0f
            };
            keyChar = 'a';
            // Four null thread slots; no thread is started here.
            captureThreads = new Thread[4];
            // A new TimeAndSample and UndoManager are created for each form, so timing state and
            // undo history are never shared between windows.
            timeAndSample = new TimeAndSample();
            flag14 = true;
            flag17 = true;
            flag18 = true;
            flag16 = true;
            fileWatchers = new List<FileSystemWatcher>();
            undoManager = new UndoManager();
            // Runs after every list, array and flag above has its start value and before any
            // document exists. Code it reaches therefore sees empty collections, not null ones,
            // but no document yet.
            InitializeForm();
            // Assigned straight to the field here, because a new document has no load step that
            // can fail.
            document = new CDocument();
            // The document is given its owning form before InitNewDocument. That call then runs on
            // a document already linked back to this window.
            document.SetDocForm(this);
            InitNewDocument();
            // setSizeMode is passed as true only on the paths that create a new document. After a
            // successful file load, UpdateDisplay is not called and ApplyDocument handles the
            // display.
            UpdateDisplay(setSizeMode: true);
        }

        /// <summary>
        /// Opens the form on the document stored in the named file. The field set-up mirrors the
        /// parameterless constructor, including the same six flags set true. The arrays hold the
        /// same values, but floatPair1 and floatPair2 get their zeros from default contents instead
        /// of explicit values.
        /// </summary>
        public CameraMixForm(string file)
        {
            flag1 = true;
            flag7 = true;
            selectedIndex = -1;
            channelNumbers = new int[4]
            {
                1,
                2,
                3,
                4
            };
            panelOrder = new int[4]
            {
                0,
                1,
                2,
                3
            };
            panelRects = new NormRect[4];
            mixScale = 1.0;
            captureGraphs = new List<VideoCaptureGraph>();
            nameList1 = new StringCollection();
            nameList5 = new StringCollection();
            videoPlayers = new List<VideoPlayer>();
            videoPanels = new List<IVideoPanel>();
            activePanels = new List<IVideoPanel>();
            // new float[2] yields two zeros, the same contents the parameterless constructor
            // writes out explicitly.
            floatPair1 = new float[2];
            floatPair2 = new float[2];
            keyChar = 'a';
            timeAndSample = new TimeAndSample();
            flag14 = true;
            flag16 = true;
            captureThreads = new Thread[4];
            flag17 = true;
            flag18 = true;
            fileWatchers = new List<FileSystemWatcher>();
            undoManager = new UndoManager();
            // As in the other constructor, the form is initialised before any document is
            // attached. A load failure therefore still leaves a fully built window to fall back
            // on.
            InitializeForm();
            // Held in a local first, so the field is only assigned once InitDoc has reported
            // success. A failed load never becomes the form's document.
            CDocument cDocument = new CDocument();
            // InitDoc reports failure through its bool result, and only that result chooses
            // between the two branches. An exception thrown by InitDoc is not caught here, so it
            // ends the constructor.
            if (cDocument.InitDoc(file))
            {
                document = cDocument;
                // As on the new-document path, the document is linked to this form before the step
                // that applies it. ApplyDocument then works with a document already pointing back
                // at this window.
                document.SetDocForm(this);
                ApplyDocument();
                // Comes after ApplyDocument, so false is the final changed state even if applying
                // the loaded content had set the flag. A freshly opened file therefore counts as
                // unmodified.
                SetChanged(false);
            }
            else
            {
                // Fallback when InitDoc returns false: the partly initialised local is discarded
                // and the form ends in exactly the state the parameterless constructor produces.
                // That state is a new document, linked and initialised, with the display size mode
                // set.
                document = new CDocument();
                document.SetDocForm(this);
                InitNewDocument();
                UpdateDisplay(setSizeMode: true);
            }
        }
    }
}
