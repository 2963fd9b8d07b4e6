/*
 * Shows one video channel of a document inside a WinForms panel, taking frames from either a
 * VideoPlayer or a VideoCaptureGraph and keeping drawing options and cached overlay geometry. The
 * constructors read display defaults from Preferences and hook OnPaintFrame to Paint. The
 * constructors that take a form also subscribe to the form's measure list and call UpdateDoc.
 * UpdateDoc attaches handlers to the document's marker, segment and dynamic-measure lists and
 * picks the channel by _idVideo. Clean detaches those handlers and drops the cached geometry, and
 * Dispose runs it while holding the panel's mutex; setting one frame source clears the other.
 */
using DraleTix;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ralralin.Document_Forms.Markers;
using Ralralin.Pref;
using NR4B;
using System.Windows.Forms.VisualStyles;
using Ralralin.Measure;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.UserControls;
using Ralralin.Document_Forms.ViewForms;

namespace Ralralin
{
    public partial class VideoPanel : Panel, ICineContainer, IVideoPanel
    {
        private IVideoForm _videoForm;
        private VideoPlayer _videoPlayer;
        /// <summary>
        /// Backs Lock and Unlock; Dispose holds it for the whole teardown so teardown does not run
        /// while another thread holds the lock.
        /// </summary>
        private Mutex _mutex;
        private VideoCaptureGraph _captureGraph;
        private listChangeHandler _listMeasureHandler;
        private listChangeHandler _segmentChangeHandler;
        private listChangeHandler _listMarkerRemoveHandler;
        private listChangeHandler _dynMeasureChangeHandler;
        /// <summary>
        /// Index of this panel's channel in _document.voies, also appended to the control Name.
        /// </summary>
        private int _idVideo;
        private Point _mouseDownPos;
        private Point _lastMousePos;
        private bool _isMouseDown;
        private bool _isDragging;
        private bool _isResizing;
        private float _scaleFactor;
        /// <summary>
        /// Set together with _videoSize from the source's frame size; VideoSize and
        /// GetSizeWithNativeRatio read their dimensions from this rectangle.
        /// </summary>
        private Rectangle _videoRect;
        private Rectangle _videoSize;
        private float _zoomFactor;
        /// <summary>
        /// True when the OS major version is below 6.
        /// </summary>
        private bool _isXpOrWin2003;
        private CDocument _document;
        private docChangeDlg _docChangeDlg;
        /// <summary>
        /// The document channel at index _idVideo, or null when there is no document or the index
        /// is past the end of voies.
        /// </summary>
        private VoieVideo3D _Voie3d;
        private bool _ShowAllKinegrams;
        private bool _ShowTrajectories;
        private bool _ShowKinegram;
        private bool _ShowOutline;
        private bool _ShowMarkers;
        private bool _ShowSticks;
        private bool _ShowSegments;
        private Thread _drawingThread;
        private bool _drawingThreadRunning;
        private Bitmap _drawingBitmap;
        /// <summary>
        /// Drawing period; the RefreshLatency setter never stores less than 20.
        /// </summary>
        private int _DrawingPeriod;
        private int _drawingCount;
        private UGraphics _uGraphics;
        private Size _HotV3MapSize;
        private IntPtr _VideoRenderAbility;
        private Graphics _videoGraphics;
        private bool _hotMapValid;
        private bool _EditTrajectoriesMode;
        private bool _ShowForces;
        private bool _ShowOtherForces;
        private bool _ShowCOFLines;
        private bool _ShowTraces;
        private bool _ShowEOFLines;
        private bool _ShowCurrentForces;
        private bool _forcesComputed;
        private List<List<Point>> _frontGreyColor;
        private List<List<Point>> _sideGreyColor;
        private List<GraphicsPath> _frontOccurrences;
        private List<GraphicsPath> _sideOccurrences;
        private List<GraphicsPath> _frontTraceArea;
        private List<GraphicsPath> _sideTraceArea;
        private GraphicsPath _traceArea;
        /// <summary>
        /// Reset to null by UpdateDoc whenever the document reference changes.
        /// </summary>
        private List<GraphicsPath> _Overlapped;
        private Size _overlayMapSize;
        private float _penScale;
        private List<Pen> _videoPens;
        private int _videoDefaultLineWidth;
        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem _videoMenuItem;
        private ToolStripMenuItem _zoomMenuItem;
        private SliderToolStrip _zoomSlider;
        private ToolStripMenuItem _cameraMenuItem;
        private VideoCaptureGraphMenuItem _cameraPropertiesMenuItem;
        private ToolStripMenuItem _formatMenuItem;
        private VideoCaptureGraphMenuItem _formatPropertiesMenuItem;
        private VideoCaptureGraphMenuItem _crossbarPropertiesMenuItem;
        private ToolStripSeparator _controlsToolStripSeparator1;
        private ToolStripSeparator _controlsToolStripSeparator2;
        private ToolStripMenuItem _rotateMenuItem;
        private ToolStripMenuItem _flipHorizontalMenuItem;
        private ToolStripMenuItem _flipVerticalMenuItem;
        private ToolStripMenuItem _snapshotMenuItem;
        private ToolStripMenuItem _fullScreenMenuItem;
        private bool _refreshControlsVisibility;
        private bool _refreshControlsAvailability;
        private SliderToolStrip _brightnessSlider;
        private SliderToolStrip _contrastSlider;
        private ToolStripMenuItem _brightnessMenuItem;
        private ToolStripMenuItem _contrastMenuItem;
        private ToolStripMenuItem _exposureMenuItem;
        private ToolStripMenuItem _exposureAutoMenuItem;
        private SliderValueToolStrip _exposureSlider;
        private ToolStripMenuItem _gainMenuItem;
        private ToolStripMenuItem _gainAutoMenuItem;
        private SliderToolStrip _gainSlider;
        private ToolStripMenuItem _frameRateMenuItem;
        private ToolStripMenuItem _frameRateAutoMenuItem;
        private SliderToolStrip _frameRateSlider;
        private ToolStripMenuItem _whiteBalanceMenuItem;
        private ToolStripMenuItem _settingsMenuItem;
        private ToolStripMenuItem _loadSettingsMenuItem;
        private ToolStripMenuItem _saveSettingsMenuItem;
        private ToolStripMenuItem _resetSettingsMenuItem;
        private EventHandler<PhotoEventArgs> _photoTakenHandler;
        private Cine2DContextMenu _cine2DContextMenu;
        private ToolStripMenuItem _markersMenuItem;
        private ToolStripMenuItem _measuresMenuItem;
        private ToolStripMenuItem _lineWidthMenuItem;
        private SliderValueToolStrip _lineWidthSlider;
        private int _lineWidth;
        private bool _showScaleBar;
        private ToolStripMenuItem _scaleBarMenuItem;
        private ToolStripMenuItem _gridMenuItem;
        private ToolStripMenuItem _crosshairMenuItem;
        private ToolStripMenuItem _angleMenuItem;
        private ToolStripMenuItem _distanceMenuItem;
        private ToolStripMenuItem _staticMeasureMenuItem;
        private ToolStripMenuItem _deleteMeasureMenuItem;
        private ToolStripMenuItem _clearMeasuresMenuItem;
        private StaticMeasure _currentStaticMeasure;
        private bool _measureInProgress;
        private float _videoScaleFactor;
        private float _videoOpenedOnOldScale;
        private int _measurePointIndex;
        private int _measurePointCount;
        private Point _measureStart;
        private Point _measureEnd;
        private Point _measureMiddle;
        private int _startPointIndex;
        private int _endPointIndex;
        private int _markerHalfHeight;
        private int _markerHalfWidth;
        private Bitmap _markerBitmap;
        private Point _markerBitmapPos;
        private DynMeasure _selectedDynMeasure;
        private Pen _markerPen;
        private Marker _selectedMarker;
        private SizeF _scaleBarUnits;
        private SolidBrush _textBrush;
        private Font _textFont;
        private UndoCmd_SetMarker2DNumber _setMarkerNumberCmd;
        private Point _activeLinePos;
        private int _moveTolerance;
        private bool _isMoving;
        private List<PointD> _allCoords;
        private ProjectorCalibForm.ProjectorCalibEventHandler _projectorCalibHandler;

        #region Members (+-3)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VideoPanel() : base()
        {
            // A Mutex may be re-acquired by the thread that owns it, so nested Lock calls on one
            // thread do not block, but each needs its own Unlock.
            _mutex = new Mutex();
            _scaleFactor = 1;
            _videoSize = _videoRect = new Rectangle(0, 0, 0, 0);
            _zoomFactor = 1;
            // Windows versions with a major number below 6 take this path.
            _isXpOrWin2003 = (Environment.OSVersion.Version.Major < 6);
            _ShowAllKinegrams = Preferences.B3DView.ShowAllKinegrams;
            _ShowTrajectories = Preferences.B3DView.ShowTrajectories;
            _ShowOutline = true;
            _ShowMarkers = Preferences.B3DView.ShowMarkers;
            _ShowSticks = Preferences.B3DView.ShowSticks;
            _ShowSegments = true;
            _DrawingPeriod = 20;
            _HotV3MapSize = Size.Empty;
            _VideoRenderAbility = IntPtr.Zero;
            _EditTrajectoriesMode = true;
            _ShowForces = Preferences.B3DView.ShowForces;
            _ShowOtherForces = Preferences.B3DView.ShowAllForces;
            _ShowCOFLines = Preferences.B3DView.ShowCoFLines;
            _ShowTraces = Preferences.B3DView.ShowCoFLines;
            _ShowEOFLines = Preferences.B3DView.ShowEoFLines;
            _ShowCurrentForces = Preferences.B3DView.ShowCurrForces;
            _videoDefaultLineWidth = 2;
            _controlsToolStripSeparator1 = new ToolStripSeparator();
            _controlsToolStripSeparator2 = new ToolStripSeparator();
            _refreshControlsVisibility = true;
            _refreshControlsAvailability = true;
            _videoScaleFactor = 1.0f;
            _videoOpenedOnOldScale = 1.0f;
            // Both point indexes start at -1, which is not a valid list index.
            _startPointIndex = -1;
            _endPointIndex = -1;
            _markerHalfHeight = 4;
            _markerHalfWidth = 4;
            _scaleBarUnits = new SizeF(0, 0);
            _activeLinePos = new Point(0, 0);
            _allCoords = new List<PointD>();
            // Painting is wired here once, so every constructor overload gets it through this().
            Paint += OnPaintFrame;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VideoPanel(int nuVideo) : this()
        {
            _idVideo = nuVideo;
            // For example nuVideo 2 names the control "VideoPanel2"; this overload sets no form,
            // so it subscribes to nothing and does not call UpdateDoc.
            Name = typeof(VideoPanel).Name + nuVideo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VideoPanel(int nuVideo, IVideoForm videoForm) : this()
        {
            _videoForm = videoForm;
            // The form must be assigned before this call because the subscription goes through
            // _videoForm.Measures.
            InitListMeasureHandler();
            _idVideo = nuVideo;
            Name = typeof(VideoPanel).Name + nuVideo;
            UpdateDoc();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VideoPanel(int nuVideo, IVideoForm videoForm, VideoPlayer aVideoPlayer) : this()
        {
            _videoForm = videoForm;
            InitListMeasureHandler();
            _videoPlayer = aVideoPlayer;
            _idVideo = nuVideo;
            Name = typeof(VideoPanel).Name + nuVideo;
            // Runs after the player and id are stored so the channel lookup uses this panel's
            // index.
            UpdateDoc();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitListMeasureHandler()
        {
            _listMeasureHandler = updateVideoMeasure;
            // Each call adds another delegate to the list, so calling it twice on the same form
            // makes updateVideoMeasure run twice per change; UpdateDelegates checks before adding.
            _videoForm.Measures.listChange += _listMeasureHandler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDoc()
        {
            CDocument newDoc = _videoForm.Document;
            // The handlers are wired only when the document reference changes, so repeated calls
            // with the same document do not add duplicate subscriptions.
            if (_document != newDoc)
            {
                _Overlapped = null;
                _document = newDoc;
                if (_document != null)
                {
                    // OnMarkerChange goes on MarkersDef and OnSegmentChange goes on Segments;
                    // Clean removes each field from the same list it was added to, so the
                    // field-to-list pairing must be kept when editing either method.
                    _segmentChangeHandler = OnMarkerChange;
                    _document.MarkersDef.listChange += _segmentChangeHandler;
                    _listMarkerRemoveHandler = OnSegmentChange;
                    _document.Segments.listChange += _listMarkerRemoveHandler;
                    _dynMeasureChangeHandler = dynMeasureChanged;
                    _document.DynMeasures.listChange += _dynMeasureChangeHandler;
                    _docChangeDlg = docChanged;
                    _document.docChangeDlg += _docChangeDlg;
                }
            }
            // The channel is looked up again on every call, even when the document is unchanged.
            // For example, with 2 voies and _idVideo 2, the index is out of range and _Voie3d
            // becomes null instead of throwing.
            if (_document != null && _idVideo < _document.voies.Count)
            {
                _Voie3d = _document.voies[_idVideo];
            }
            else
            {
                _Voie3d = null;
            }
            // The cached map and the aspect ratio are refreshed on every call, since either the
            // document or the channel may have changed.
            CleanHotMap();
            RatioVideoChange();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDelegates()
        {
            // Re-subscribes updateVideoMeasure only when it is missing from the form's measure
            // list, for example after the list's delegates were reset elsewhere.
            bool handleInListMeasure = false;
            if (_videoForm.Measures != null)
            {
                if ((_videoForm.Measures.listChange != null) && (_listMeasureHandler != null))
                {
                    foreach (Delegate d in _videoForm.Measures.listChange.GetInvocationList())
                    {
                        // Delegate.Equals matches on both target object and method, so only this
                        // panel's own handler counts, not another panel's updateVideoMeasure.
                        if (d.Equals(_listMeasureHandler))
                        {
                            handleInListMeasure = true;
                        }
                    }
                }
                if (!handleInListMeasure)
                {
                    _listMeasureHandler = updateVideoMeasure;
                    _videoForm.Measures.listChange += _listMeasureHandler;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The mutex is taken before anything is released and freed before base.Dispose, so the
            // lock is not held while the base class tears down.
            Lock();
            if (_contextMenuStrip != null)
            {
                // The context menu is disposed before UpdateCameraPanelEnd and Clean run.
                _contextMenuStrip.Dispose();
                _contextMenuStrip = null;
            }
            UpdateCameraPanelEnd(true);
            Clean();
            Unlock();
            base.Dispose(disposing);
        }
        #endregion

        #region Methods (+-3)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clean()
        {
            if (_document != null)
            {
                // The document delegate is removed first; like every handler below, it is nulled
                // after removal so a second Clean call skips it.
                _document.docChangeDlg -= _docChangeDlg;
                _docChangeDlg = null;
            }
            CleanHotMap();
            if (_listMeasureHandler != null)
            {
                // This removal goes through _videoForm.Measures, so it relies on the form still
                // being assigned when Clean runs.
                _videoForm.Measures.listChange -= _listMeasureHandler;
                _listMeasureHandler = null;
            }
            if (_dynMeasureChangeHandler != null)
            {
                // These three removals go through _document, and the handlers are only set by
                // UpdateDoc when a document was present.
                _document.DynMeasures.listChange -= _dynMeasureChangeHandler;
                _dynMeasureChangeHandler = null;
            }
            if (_listMarkerRemoveHandler != null)
            {
                _document.Segments.listChange -= _listMarkerRemoveHandler;
                _listMarkerRemoveHandler = null;
            }
            if (_segmentChangeHandler != null)
            {
                _document.MarkersDef.listChange -= _segmentChangeHandler;
                _segmentChangeHandler = null;
            }

            // _allCoords is emptied but kept as an instance, unlike the lists below, which are set
            // to null.
            _allCoords.Clear();
            if (_frontGreyColor != null)
            {
                _frontGreyColor.Clear();
                _frontGreyColor = null;
            }
            if (_sideGreyColor != null)
            {
                _sideGreyColor.Clear();
                _sideGreyColor = null;
            }
            if (_frontOccurrences != null)
            {
                _frontOccurrences.Clear();
                _frontOccurrences = null;
            }
            if (_sideOccurrences != null)
            {
                _sideOccurrences.Clear();
                _sideOccurrences = null;
            }
            if (_frontTraceArea != null)
            {
                _frontTraceArea.Clear();
                _frontTraceArea = null;
            }
            if (_sideTraceArea != null)
            {
                _sideTraceArea.Clear();
                _sideTraceArea = null;
            }
            if (_traceArea != null)
            {
                // GraphicsPath holds a GDI+ resource, so it is disposed rather than only dropped;
                // the GraphicsPath objects inside the lists above are only removed from the lists.
                _traceArea.Dispose();
                _traceArea = null;
            }
            // Dropping the player means NativeVideoSize reports Size.Empty until a new player is
            // set.
            _videoPlayer = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Lock()
        {
            // Blocks until the mutex is free or already owned by this thread.
            _mutex.WaitOne();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Unlock()
        {
            // ReleaseMutex throws if the calling thread does not own the mutex, so Unlock must run
            // on the thread that called Lock.
            _mutex.ReleaseMutex();
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Size GetSizeWithNativeRatio(int width, int height)
        {
            // Uses the current video rectangle, not the player's reported native size.
            Size nativeSize = VideoSize;
            double ratioWidth = ((double)width) / nativeSize.Width;
            double ratioHeight = ((double)height) / nativeSize.Height;
            // Takes the smaller scale so the result fits inside both limits. For example, a
            // 640x480 frame in an 800x800 box gives ratios 1.25 and 1.667, so 1.25 is used and the
            // result is 800x600.
            double ratio = (ratioWidth > ratioHeight) ? ratioHeight : ratioWidth;

            // The int casts truncate, so a result can be up to one pixel smaller than the exact
            // scaled size.
            return new Size((int)(ratio * nativeSize.Width), (int)(ratio * nativeSize.Height));
        }

        public IVideoForm VideoForm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _videoForm;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Subscribes to the new form's measure list; any subscription on a previously
                // assigned form stays in place.
                _videoForm = value;
                InitListMeasureHandler();
            }
        }
        public int VideoId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _idVideo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _idVideo = value;
            }
        }
        public CDocument Document
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _document;
            }
        }
        public VideoPlayer VideoPlayer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _videoPlayer;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _videoPlayer = value;
                // Reads the size from the new player at once, so the assigned value must not be
                // null.
                _videoRect = _videoSize = new Rectangle(new Point(0, 0), _videoPlayer.GetVideoSize());
                _zoomFactor = 1;
                // A player and a capture graph are exclusive: setting a player drops the capture
                // graph and removes the context menu, which only the capture path builds.
                _captureGraph = null;
                this.ContextMenuStrip = null;
                if (_contextMenuStrip != null)
                {
                    _contextMenuStrip.Dispose();
                    _contextMenuStrip = null;
                }
                if (_videoForm.ToolTip != null)
                {
                    // The tooltip text is set only when the form has more than one video, and
                    // depends on whether FillingVideoIdx is set (zero or above); with a single
                    // video the tooltip is cleared.
                    if (_videoForm.NbVideo > 1)
                    {
                        if (_videoForm.FillingVideoIdx >= 0)
                        {
                            _videoForm.ToolTip.SetToolTip(this, Utilities.GetString("UserControlVideo_mouseUpText"));
                        }
                        else
                        {
                            _videoForm.ToolTip.SetToolTip(this, Utilities.GetString("UserControlVideo_mouseDownText"));
                        }
                    }
                    else
                    {
                        _videoForm.ToolTip.SetToolTip(this, null);
                    }
                }
            }
        }
        public VideoCaptureGraph VideoCaptureGraph
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _captureGraph;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _captureGraph = value;
                // Setting a capture graph clears the player, so NativeVideoSize becomes
                // Size.Empty.
                _videoPlayer = null;
                // The old menu is disposed only while _refreshControlsAvailability is true (the
                // constructor sets it true); a new menu is built and attached either way.
                if (_contextMenuStrip != null && _refreshControlsAvailability)
                {
                    _contextMenuStrip.Dispose();
                    _contextMenuStrip = null;
                }
                this.ContextMenuStrip = _contextMenuStrip = createContextMenuStrip();
                // Assigning null keeps the previous video rectangle, since the size is read only
                // from a non-null graph.
                if (_captureGraph != null)
                {
                    _videoRect = _videoSize = new Rectangle(new Point(0, 0), _captureGraph.GetVideoSize());
                }
                // The capture path always clears the tooltip, whatever the number of videos.
                if (_videoForm.ToolTip != null)
                {
                    _videoForm.ToolTip.SetToolTip(this, null);
                }
            }
        }
        public int RefreshLatency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _DrawingPeriod;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Clamps to a minimum of 20: 5 is stored as 20 and 40 stays 40.
                _DrawingPeriod = value < 20 ? 20 : value;
            }
        }
        /// <summary>
        /// Built from _videoRect, so after Clean the last known frame size still applies.
        /// </summary>
        public Size VideoSize => new Size(_videoRect.Width, _videoRect.Height);
        /// <summary>
        /// Asks the player each time and returns Size.Empty when there is no player, for example
        /// while a capture graph is the source.
        /// </summary>
        public Size NativeVideoSize => _videoPlayer is null ? Size.Empty : _videoPlayer.GetVideoSize();
    }
}
