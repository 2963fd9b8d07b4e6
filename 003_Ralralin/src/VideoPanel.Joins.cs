/*
 * Gives VideoPanel a second set of names for its fields. It also adds the code that composes each
 * frame with its overlay, zooms and pans the shown part of the video, and routes mouse steps to
 * measures, zoom and calibration points. The rest renumbers or tracks the 2D markers and takes in
 * projector calibration. Most aliases are ref-returning properties, so reading, assigning or
 * passing one by ref acts on the single backing field, and several names share one field. Frames
 * are drawn at native video size on zoomBitmap, the _videoRect part of it is stretched over the
 * client area, and videoScaleX/Y map panel pixels back to native ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

using DraleTix;
using NR4B;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.Pressures;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.Measure;
using Ralralin.Pref;
using Ralralin.UserControls;

namespace Ralralin
{
    /// <summary>
    /// Joins the partial pieces of VideoPanel. The panel's state is declared with its constructor (DocModule/VideoPanel.cs);
    /// the other pieces reach the same state under their own names, aliased here to those fields.
    /// </summary>
    public partial class VideoPanel
    {
        #region Other names of the panel's fields
        // video number
        private ref int m_VideoId => ref _idVideo;
        /// <summary>
        /// This shares _idVideo with m_VideoId, so writing either one changes both.
        /// </summary>
        private ref int cameraIndex => ref _idVideo;
        // document, the form
        private ref CDocument cDocument => ref _document;
        /// <summary>
        /// cDocument and cineDocument reach the same _document field; the three names below
        /// likewise all reach _videoForm.
        /// </summary>
        private ref CDocument cineDocument => ref _document;
        private ref IVideoForm videoForm => ref _videoForm;
        private ref IVideoForm videoMixer => ref _videoForm;
        private ref IVideoForm m_MeasureInfo => ref _videoForm;
        // player and capture graph
        private ref VideoPlayer m_DsPlayerQuartz => ref _videoPlayer;
        private ref VideoPlayer videoGraph => ref _videoPlayer;
        private ref VideoCaptureGraph cameraGraph => ref _captureGraph;
        private ref VideoCaptureGraph videoCaptureGraph => ref _captureGraph;
        /// <summary>
        /// This is not a ref alias but is computed on each read. It gives the player when one is
        /// set, otherwise the capture graph, which may also be null.
        /// </summary>
        private DSGraph currentGraph => _videoPlayer != null ? (DSGraph)_videoPlayer : _captureGraph;
        // overlay drawn over the video
        private ref UGraphics m_Gr => ref _uGraphics;
        private ref UGraphics uGraphics => ref _uGraphics;
        private Graphics m_GrGs
        {
            // no renderer overlay DC here: the overlay is the panel's own bitmap, drawn on when needed
            get
            {
                // The Graphics is created lazily. The first read after a reset calls
                // OverlayBitmap, which can create or resize zoomBitmap, then opens a Graphics on
                // that bitmap and wraps it in _uGraphics with the antialias preference. It stays
                // null while no video size is known.
                if (_videoGraphics == null && OverlayBitmap(Size.Empty) != null)
                {
                    _videoGraphics = Graphics.FromImage(zoomBitmap);
                    _uGraphics = new GDIplusGraphics(_videoGraphics);
                    _uGraphics.AntiAlias = Preferences.Measures.AntiAlias;
                }
                return _videoGraphics;
            }
            // The setter only drops the reference. The Graphics itself is disposed through m_Gr,
            // which wraps it (see CleanHotMap).
            set { _videoGraphics = value; }
        }
        private ref IntPtr m_Play3DView => ref _VideoRenderAbility;
        private ref Size m_VideoSize => ref _HotV3MapSize;
        private ref bool m_Cleared => ref _hotMapValid;
        private ref int m_RepaintLock => ref _drawingCount;
        // camera refresh thread
        private ref Thread m_thr => ref _drawingThread;
        private ref Bitmap m_img => ref _drawingBitmap;
        private ref int m_RefreshLatency => ref _DrawingPeriod;
        /// <summary>
        /// This is the inverse of _drawingThreadRunning: setting m_thrterm to true marks the thread
        /// as not running.
        /// </summary>
        private bool m_thrterm { get { return !_drawingThreadRunning; } set { _drawingThreadRunning = !value; } }
        // what is shown over the video
        private ref bool m_AllKinegramsVisible => ref _ShowAllKinegrams;
        private ref bool m_TrajectoriesVisible => ref _ShowTrajectories;
        private ref bool m_AnimatedKinegramVisible => ref _ShowKinegram;
        private ref bool m_MarkersAtImVisible => ref _ShowMarkers;
        private ref bool m_KineAtImVisible => ref _ShowSticks;
        private ref bool m_PressuresAndFPressurePlatesVisible => ref _ShowForces;
        private ref bool m_AllPressuresVisible => ref _ShowOtherForces;
        private ref bool m_ShowSccCoP => ref _ShowCOFLines;
        private ref bool m_ShowDccCoP => ref _ShowTraces;
        private ref bool m_EndPressuresLinesVisible => ref _ShowEOFLines;
        private ref bool m_CurrPressuresVisible => ref _ShowCurrentForces;
        // paths projected on the video, kept until the data or the view change
        private ref List<List<Point>> m_LeftStepsPaths => ref _frontGreyColor;
        private ref List<List<Point>> m_RightStepsPaths => ref _sideGreyColor;
        private ref List<GraphicsPath> m_LeftStepsLinesPaths => ref _frontOccurrences;
        private ref List<GraphicsPath> m_RightStepsLinesPaths => ref _sideOccurrences;
        private ref List<GraphicsPath> m_LeftGlobalStepsLinesPaths => ref _frontTraceArea;
        private ref List<GraphicsPath> m_RightGlobalStepsLinesPaths => ref _sideTraceArea;
        private ref GraphicsPath m_GPCoPpath => ref _traceArea;
        private ref List<GraphicsPath> globalTrajectories => ref _Overlapped;
        private ref Size videoPanelSize => ref _overlayMapSize;
        private ref float magnifValue => ref _scaleFactor;
        /// <summary>
        /// The pen list is created on first read, so the returned ref never refers to a null list.
        /// </summary>
        private ref List<Pen> mySegmentsPens { get { if (_videoPens == null) _videoPens = new List<Pen>(); return ref _videoPens; } }
        // calibration points entered on the image (centred, native video pixels)
        private ref List<PointD> m_Data3D => ref _allCoords;
        // zoom: shown part of the native video, zoom factor
        private ref Rectangle rectangleToBeDisplayed => ref _videoRect;
        private ref float zoomRatio => ref _zoomFactor;
        // mouse
        private ref Point lastMousePoint => ref _lastMousePos;
        private ref Point mixingDragStart => ref _mouseDownPos;
        private ref bool mixingDragActive => ref _isDragging;
        private ref bool zoomingOrPressuresDragging => ref _isMouseDown;
        private ref int measurePointsCount => ref _measurePointCount;
        // measures and markers being built or moved
        private ref DynMeasure activeMarkerTool => ref _selectedDynMeasure;
        private ref StaticMeasure pendingMarkerTool => ref _currentStaticMeasure;
        // menus
        private ref Cine2DContextMenu cineContextMenu => ref _cine2DContextMenu;
        private ref ToolStripMenuItem capturePhotoMenuItem => ref _snapshotMenuItem;
        private ref ToolStripMenuItem optionalCommandMenuItem => ref _snapshotMenuItem;
        private ref ToolStripMenuItem copyMenuItem => ref copyImageMenuItem;
        private ref ToolStripMenuItem flipHorizontalMenuItem => ref _flipHorizontalMenuItem;
        private ref ToolStripMenuItem flipVerticalMenuItem => ref _flipVerticalMenuItem;
        private ref ToolStripMenuItem gainAutoModeMenuItem => ref _gainAutoMenuItem;
        private ref ToolStripMenuItem gainMenuItem => ref _gainAutoMenuItem;
        private ref ToolStripMenuItem whiteBalanceModeMenuItem => ref _whiteBalanceMenuItem;
        private ref ToolStripMenuItem whiteBalanceMenuItem => ref _whiteBalanceMenuItem;
        private ref ToolStripSeparator deviceNameSeparator => ref _controlsToolStripSeparator1;
        private ref ToolStripSeparator optionalCommandSeparator => ref _controlsToolStripSeparator2;
        private ref ToolStripMenuItem exposureMenuItem => ref _exposureMenuItem;
        private ref ToolStripMenuItem autoExposureMenuItem => ref _exposureAutoMenuItem;
        private ref SliderValueToolStrip exposureSlider => ref _exposureSlider;
        private ref ToolStripMenuItem zoomMenuItem => ref _zoomMenuItem;
        private ref SliderToolStrip zoomSlider => ref _zoomSlider;
        private ref ToolStripMenuItem brightnessMenuItem => ref _brightnessMenuItem;
        private ref SliderToolStrip brightnessSlider => ref _brightnessSlider;
        private ref ToolStripMenuItem contrastMenuItem => ref _contrastMenuItem;
        private ref SliderToolStrip contrastSlider => ref _contrastSlider;
        private ref ToolStripMenuItem cameraSettingsMenuItem => ref _settingsMenuItem;
        private ref ToolStripMenuItem firstFooterMenuItem => ref _cameraMenuItem;
        private ref ToolStripMenuItem secondFooterMenuItem => ref _formatMenuItem;
        #endregion

        #region State that A does not hold
        /// <summary>
        /// These hold native video pixels per panel pixel, as set by RatioVideoChange. They stay at
        /// 1 until both a video size and a non-empty panel are known.
        /// </summary>
        private float videoScaleX = 1f;
        private float videoScaleY = 1f;
        private bool m_NoImage;
        private bool m_VideoProjectorsVisible;
        private bool m_EnforceVerticalPressures;
        private bool m_FullDurationTrajAndKine;
        private bool m_DynMeasuresAtImVisible;
        /// <summary>
        /// This holds the frame plus its overlay at native size; OverlayBitmap replaces it when the
        /// size changes.
        /// </summary>
        private Bitmap zoomBitmap;
        /// <summary>
        /// This is set only during a paint, by OnPaintFrame, and is consumed once by UpdateZoom.
        /// </summary>
        private Graphics paintGraphics;
        private bool isPlayerContextMenu;
        private bool contextMenuCreated;
        private bool optionalCommandVisible = true;
        private bool maxZoomReached;
        private int streamIndex;   // the panel's player plays one stream
        /// <summary>
        /// This is computed on each read from the form's playing state, so mouse locking follows
        /// playback without being stored.
        /// </summary>
        private bool mouseInputLocked { get { return _videoForm.Playing; } }
        private int calibPointsCount;
        private int zoomDirection;
        private int stickBuildState;
        private int markerExchangeState;
        private SizeF markerNameSize;
        private Point lastToolTipLocation;
        private ProjectorCalibForm projectorCalibrationForm;
        private ToolStripMenuItem copyImageMenuItem;
        private ToolStripMenuItem volumeMenuItem;
        private SliderValueToolStrip volumeSlider;
        private ToolStripMenuItem videoProjectorsMenuItem;
        private ToolStripMenuItem pressuresMenuItem;
        private ToolStripMenuItem pressuresDisplayMenuItem;
        private ToolStripMenuItem allPressuresMenuItem;
        private ToolStripMenuItem currPressuresMenuItem;
        private ToolStripMenuItem endPressuresLinesMenuItem;
        private ToolStripMenuItem enforceVerticalPressuresMenuItem;
        private ToolStripMenuItem copMenuItem;
        private VideoCaptureGraphMenuItem gainBoostMenuItem;
        private ToolStripMenuItem focusMenuItem;
        private ToolStripMenuItem autoFocusMenuItem;
        private SliderToolStrip focusSlider;
        private ToolStripMenuItem defaultBrightnessMenuItem;
        private ToolStripMenuItem defaultContrastMenuItem;
        private ToolStripMenuItem backlightCompensationMenuItem;
        private ToolStripMenuItem sharpnessMenuItem;
        private SliderToolStrip sharpnessSlider;
        private ToolStripMenuItem defaultSharpnessMenuItem;
        private ToolStripMenuItem wideDynamicRangeMenuItem;
        private ToolStripMenuItem noiseReductionMenuItem;
        private ToolStripMenuItem antiFlickerMenuItem;
        #endregion

        #region Overlay clean-up, video scale, and the document and measure change handlers
        private void CleanHotMap()
        {
            // m_Gr is disposed before m_GrGs is dropped, because GDIplusGraphics.Dispose disposes
            // that same Graphics. The bitmap goes next, and the cached step and CoP paths are set
            // to null so that none of them outlive the size or projection they were made for.
            if (m_Gr != null)
            {
                m_Gr.Dispose();
                m_Gr = null;
            }
            m_GrGs = null;
            if (zoomBitmap != null)
            {
                zoomBitmap.Dispose();
                zoomBitmap = null;
            }
            m_Play3DView = IntPtr.Zero;
            m_VideoSize = Size.Empty;
            // m_Cleared shares _hotMapValid, so this marks the overlay map as not valid.
            m_Cleared = false;
            m_GPCoPpath = null;
            m_LeftStepsPaths = m_RightStepsPaths = null;
            m_LeftStepsLinesPaths = m_RightStepsLinesPaths = null;
            m_LeftGlobalStepsLinesPaths = m_RightGlobalStepsLinesPaths = null;
        }

        private void RatioVideoChange()
        {
            // The scales are left unchanged when the video size or the panel is empty, which
            // avoids dividing by zero.
            if (_videoSize.Width > 0 && _videoSize.Height > 0 && Width > 0 && Height > 0)
            {
                // Example: a 640-wide _videoRect in a 320-wide panel gives videoScaleX 2, so a
                // click at panel x 100 lands 200 native pixels right of the rectangle's left edge.
                videoScaleX = (float)_videoRect.Width / Width;
                videoScaleY = (float)_videoRect.Height / Height;
            }
            // Example: BlobsMagnification 4 makes magnifValue 0.25; a magnification of zero or
            // less keeps the previous value.
            if (_Voie3d != null && _Voie3d.data2DAccess != null && _Voie3d.data2DAccess.BlobsMagnification > 0)
                magnifValue = 1f / _Voie3d.data2DAccess.BlobsMagnification;
            // The global trajectories were laid out at the old scale, so they are dropped rather
            // than reused.
            globalTrajectories = null;
        }

        private ContextMenuStrip createContextMenuStrip()
        {
            return CreateCameraContextMenu();
        }

        private void updateVideoMeasure(int reason, object measure)
        {
            OnMeasureChange(reason, measure);
            if (reason == kStaticMeasureChgReasons.Added)
                Refresh();   // the measure just made with the mouse is drawn with the others
        }

        private void dynMeasureChanged(int reason, object measure)
        {
            OnDynMeasureChange(reason, measure);
            // Only an added dynamic measure forces a repaint here; other reasons are left to
            // OnDynMeasureChange.
            if (reason == (int)DynMeasures.Changed.mkAdd)
                Refresh();
        }

        private void docChanged(kDocChgReasons reason, object details)
        {
            OnDataChange(reason, details);
        }
        #endregion

        #region Drawing helpers: trajectories, kinegrams, centre of pressure, overlay and zoom
        /// <summary>
        /// These alternate names forward unchanged to the drawing methods they call and add no
        /// logic of their own.
        /// </summary>
        private void DrawTrajectories(float timeValue) { DrawLinesAndTrajs(timeValue); }
        private void DrawKinegrams(float timeValue) { SegmentsDraw(timeValue); }
        private void DrawAnimKinMarkers(float timeValue) { DrawBlobs(timeValue); }
        private void DrawAnimKinKinema(float timeValue) { SegmentsDraw1Point(timeValue); }
        private void DrawAnimKinDynMeas(float timeValue) { DrawDynMeasures(timeValue); }
        private void DrawCoP(Graphics g, IVideoProjector proj) { DrawGlobalCoP(g, proj); }
        private void RepaintMeasures(bool recalculateTrajs) { GlobalRefresh(recalculateTrajs); }
        private Graphics GetLGraphics() { return PrepareForEditing(); }

        private GraphicsPath calcStepCoP(IList<PressureVect> stepPressures, IVideoProjector proj)
        {
            // The pressures are copied into a new list before the path is built, and null is
            // passed on when there are none.
            return createCoPPath(stepPressures == null ? null : new List<PressureVect>(stepPressures), proj);
        }

        /// <summary>
        /// Paints the shown part of the current frame with what is drawn over it at the current time.
        /// The frame and its overlay are composed at the native video size, then scaled into the panel.
        /// </summary>
        public void UpdateZoom()
        {
            // The paint Graphics is taken and cleared at once, so only one UpdateZoom uses it.
            // Outside a paint, a Graphics is created and disposed here. The paint's own Graphics
            // is not disposed, since it belongs to the paint event.
            Graphics target = paintGraphics;
            paintGraphics = null;
            if (target != null)
                PaintFrame(target);
            else
                using (Graphics g = CreateGraphics())
                    PaintFrame(g);
        }

        /// <summary>Keeps the Graphics of the paint that OnPaint finishes by calling UpdateZoom.</summary>
        private void OnPaintFrame(object sender, PaintEventArgs e)
        {
            // With no image, or with a live camera, nothing is kept, and UpdateZoom then draws on
            // a Graphics of its own.
            if (!m_NoImage && _captureGraph == null)
                paintGraphics = e.Graphics;
        }

        /// <summary>The bitmap the frame and the overlay are composed on, at the native video size.</summary>
        private Bitmap OverlayBitmap(Size size)
        {
            // The size falls back from the argument to VideoSize, and then to the camera image
            // size of the 2D data.
            if (size.IsEmpty)
                size = VideoSize;
            if (size.IsEmpty && _Voie3d != null && _Voie3d.data2DAccess != null)
                size = _Voie3d.data2DAccess.CameraImageSize;
            if (size.Width <= 0 || size.Height <= 0)
                return null;
            // On the first known size, the whole video is shown and the scales are computed.
            if (_videoRect.Width <= 0 || _videoRect.Height <= 0)
            {
                _videoRect = _videoSize = new Rectangle(Point.Empty, size);
                RatioVideoChange();
            }
            // A resize disposes m_Gr first, since it draws on the old bitmap, and clears m_GrGs so
            // that the next read opens a Graphics on the new bitmap.
            if (zoomBitmap == null || zoomBitmap.Size != size)
            {
                if (m_Gr != null) { m_Gr.Dispose(); m_Gr = null; }
                m_GrGs = null;
                if (zoomBitmap != null) zoomBitmap.Dispose();
                zoomBitmap = new Bitmap(size.Width, size.Height);
            }
            // m_VideoSize is _HotV3MapSize, so this records the size the overlay was built for.
            m_VideoSize = size;
            return zoomBitmap;
        }

        private void PaintFrame(Graphics target)
        {
            // Lock and Unlock bracket the whole composition, and the finally block releases the
            // lock even on the early return below.
            Lock();
            try
            {
                // The frame is disposed after it is copied, so each PaintFrame reads CurrentImage
                // once.
                Bitmap frame = CurrentImage;
                // With a frame, the bitmap takes the frame's size, so DrawImage below copies it
                // one to one. Without a frame, the bitmap keeps its size and is filled with
                // BackColor.
                if (OverlayBitmap(frame != null ? frame.Size : Size.Empty) == null)
                    return;
                using (Graphics g = Graphics.FromImage(zoomBitmap))
                {
                    if (frame != null)
                        g.DrawImage(frame, 0, 0, zoomBitmap.Width, zoomBitmap.Height);
                    else
                        g.Clear(BackColor);
                }
                if (frame != null)
                    frame.Dispose();
                // The overlay is drawn at the form's current time, or at time 0 when there is no
                // form.
                DrawMeasures(_videoForm != null ? _videoForm.CurrentTime : 0f);
                // Only the _videoRect part of the native bitmap is stretched over the client area;
                // this is where the zoom takes effect.
                target.DrawImage(zoomBitmap, ClientRectangle, _videoRect, GraphicsUnit.Pixel);
            }
            finally
            {
                Unlock();
            }
        }

        /// <summary>Zooms in (direction 1) or out (-1) around a point of the panel.</summary>
        private void ZoomAt(Point location, int direction)
        {
            if (_videoSize.Width <= 0 || _videoSize.Height <= 0)
                return;
            // Zooming in halves the ratio; zooming out doubles it but never past 1, the whole
            // video. Example: a 640x480 video at ratio 1 shows 320x240 after one zoom in.
            float ratio = direction > 0 ? zoomRatio / 2f : Math.Min(1f, zoomRatio * 2f);
            int w = (int)(_videoSize.Width * ratio), h = (int)(_videoSize.Height * ratio);
            // A shown part below 16 pixels on a side stops zooming in. With 480 lines, going from
            // 1/16 (30 lines) to 1/32 (15 lines) is refused and the ratio stays at 1/16.
            maxZoomReached = w < 16 || h < 16;
            if (maxZoomReached && direction > 0)
                return;
            zoomRatio = ratio;
            // The clicked panel point is mapped to native pixels and becomes the centre of the new
            // rectangle.
            int cx = _videoRect.X + (int)(location.X * videoScaleX), cy = _videoRect.Y + (int)(location.Y * videoScaleY);
            MoveZoomRect(new Rectangle(cx - w / 2, cy - h / 2, w, h));
        }

        private void MoveZoomRect(Rectangle r)
        {
            // This clamps the rectangle into the video. Example: a rectangle 320 wide at X 400 in
            // a 640-wide video moves to X 320, and one wider than the video gets X 0.
            r.X = Math.Max(0, Math.Min(r.X, _videoSize.Width - r.Width));
            r.Y = Math.Max(0, Math.Min(r.Y, _videoSize.Height - r.Height));
            _videoRect = r;
            // The scales are recomputed before repainting, because the rectangle's size may have
            // changed.
            RatioVideoChange();
            UpdateZoom();
        }
        #endregion

        #region Mouse helpers: measures, zoom and pressures dragging, mixing, calibration points
        private void MouseDown_Measure(MouseEventArgs e)
        {
            // With no measure under construction, the press starts one through
            // StaticMeasureOnMouseDown. If that created a measure, the same press also becomes its
            // first point.
            if (_currentStaticMeasure == null)
            {
                _mouseDownPos = e.Location;
                StaticMeasureOnMouseDown(e);
            }
            if (_currentStaticMeasure != null)
            {
                _currentStaticMeasure.OnMouseDown(e.Location);
                // This counts the points given to the current measure; the count is reset when the
                // measure finishes or is cleared.
                measurePointsCount++;
            }
        }

        private void MouseDown_ZoomingOrPressures(MouseEventArgs e)
        {
            _mouseDownPos = e.Location;
            // In calibration points mode, a press only selects the number of the next point (the
            // count plus one); vectors and panning are skipped.
            if (videoMixer.EnterCalibPtsMode)
            {
                _measurePointIndex = calibPointsCount + 1;
                return;
            }
            VectorBuild(e);
            // Panning is allowed only when zoomed in and when no stick build or marker exchange is
            // under way.
            _isMoving = stickBuildState == 0 && markerExchangeState == 0 && zoomRatio < 1f;
        }

        private bool MouseMove_zoomingOrPressures(MouseEventArgs e)
        {
            // A measure under construction takes the move first; otherwise the vector build
            // decides whether it used the move.
            if (_currentStaticMeasure != null)
            {
                _currentStaticMeasure.OnMouseMove(e.Location);
                return true;
            }
            return VectorBuildFinish(e);
        }

        private void MouseMove_continuedZoomingOrPressures(Point location)
        {
            if (!_isMoving)
                return;
            Rectangle r = _videoRect;
            // The rectangle moves against the mouse, scaled to native pixels. Dragging 10 panel
            // pixels right at scale 2 shifts it 20 native pixels left, so the image follows the
            // cursor.
            r.Offset((int)((lastMousePoint.X - location.X) * videoScaleX), (int)((lastMousePoint.Y - location.Y) * videoScaleY));
            MoveZoomRect(r);
        }

        private void MouseMove_Mixing(Point location)
        {
            if (!mixingDragActive || videoGraph == null || Width == 0 || Height == 0)
                return;
            // The offsets are fractions of the panel size: a 32-pixel drag across a 320-wide panel
            // moves the pointed stream by 0.1. The start point then moves to the cursor, so each
            // call adds only the step since the last one.
            videoGraph.MoveOuputRect(videoMixer.CurrPointedStream,
                (float)(location.X - mixingDragStart.X) / Width, (float)(location.Y - mixingDragStart.Y) / Height);
            mixingDragStart = location;
        }

        private void MouseUp_MarkerTool(MouseEventArgs e)
        {
            VectorBuildOnUp(e);
        }

        private void MouseUp_StartupErrors(MouseEventArgs e)
        {
            // The order matters. A measure under construction takes the release first, then a
            // pending zoom, and only otherwise the vector build.
            if (_currentStaticMeasure != null)
            {
                staticMeasureOnMouseUp(e);
                // The measure is checked again after staticMeasureOnMouseUp; when it has become
                // null, the point count restarts at 0.
                if (_currentStaticMeasure == null)
                    measurePointsCount = 0;
            }
            else if (zoomDirection != 0)
            {
                ZoomAt(e.Location, zoomDirection);
                // The zoom direction is used for one release only.
                zoomDirection = 0;
            }
            else
                VectorBuildOnUp(e);
            // Panning ends on every release, whichever branch ran.
            _isMoving = false;
        }

        /// <summary>Adds a calibration point where the user clicked (calibration points mode).</summary>
        private void MouseUp_StartupErrorsSup(Point location)
        {
            Size native = _videoSize.Size;
            // The click is converted from panel to native pixels, then to centred coordinates with
            // y pointing up. Example: in a 640x480 video, native (400, 100) is stored as (80,
            // 140).
            double x = _videoRect.X + location.X * videoScaleX, y = _videoRect.Y + location.Y * videoScaleY;
            CalibImagePoints.Add(new PointD(x - native.Width / 2, native.Height / 2 - y, 0));
            calibPointsCount = CalibImagePoints.Count;
            _measurePointIndex = 0;
            UpdateZoom();
            // When a projector calibration form is open, ShowProjectorCalibForm is called again
            // with this panel after the point is added.
            if (projectorCalibrationForm != null)
                ProjectorCalibForm.ShowProjectorCalibForm(_idVideo, this);
        }

        private void ClearCalibPoints(bool repaint)
        {
            CalibImagePoints.Clear();
            calibPointsCount = 0;
            if (repaint)
                Refresh();
        }

        private void ClearMeasurePoints(bool repaint)
        {
            if (_currentStaticMeasure != null)
            {
                // OnEscape lets the measure cancel its own state before it is disposed; the point
                // count then restarts at 0.
                _currentStaticMeasure.OnEscape();
                _currentStaticMeasure.Dispose();
                _currentStaticMeasure = null;
            }
            measurePointsCount = 0;
            if (repaint)
                Refresh();
        }
        #endregion

        #region Helpers of the 2D markers: panel and video coordinates, modifier keys, the exchange line
        private Point PointForDraw2D(SPoint2D point)
        {
            return PointTo2DZ(point);
        }

        private SPoint2D LocationForReal(Point location)
        {
            return ScaleTo1X(location);
        }

        /// <summary>Shift held: the left button draws a stick from the pointed marker.</summary>
        private bool MarkerSelectionOn()
        {
            return ShiftKeyDown;
        }

        /// <summary>Ctrl held: the left button exchanges the pointed marker with another one.</summary>
        private bool HMEcursor()
        {
            return CtrlKeyDown;
        }

        /// <summary>Rubber line from the marker being exchanged to the cursor.</summary>
        private void drawSketch(Point location)
        {
            Image2D image2D = GetCurrent2D();
            if (image2D == null || _startPointIndex < 0)
                return;
            // The line is drawn by reversing pixels, so drawing the previous line again erases it.
            // Only after the first step (state above 1) is there a line to erase.
            if (markerExchangeState > 1)
                ControlPaint.DrawReversibleLine(_measureStart, _measureEnd, BackColor);
            // DrawReversibleLine takes screen coordinates, so both the marker and the cursor are
            // converted.
            _measureStart = PointToScreen(PointForDraw2D(image2D.Points[_startPointIndex]));
            _measureEnd = PointToScreen(location);
            ControlPaint.DrawReversibleLine(_measureStart, _measureEnd, BackColor);
        }
        #endregion

        #region ICineContainer: numbering and tracking of the 2D markers
        /// <summary>
        /// "Before" covers images 0 to the current one minus 1, which is empty at image 0; "after"
        /// starts at the current one plus 1. ClearNums clips int.MaxValue to the last image.
        /// </summary>
        public void ApplyClearNumsBefore() { ClearNums(0, GetCurrentImageNum() - 1); }
        public void ApplyClearNumsAll() { ClearNums(0, int.MaxValue); }
        public void ApplyClearNumsAfter() { ClearNums(GetCurrentImageNum() + 1, int.MaxValue); }

        public void NumberTopDown()
        {
            int im = GetCurrentImageNum();
            if (Data2DAccess == null || im < 0) return;
            // The image's existing numbers are removed before it is numbered again, and only this
            // image is reported as changed.
            Data2DAccess.DeIdentifyIm(im);
            Data2DAccess.NumberTopDown(im);
            Data2DChanged(im, im);
        }

        public void NumberDownTop()
        {
            int im = GetCurrentImageNum();
            if (Data2DAccess == null || im < 0) return;
            Data2DAccess.DeIdentifyIm(im);
            Data2DAccess.NumberDownTop(im);
            Data2DChanged(im, im);
        }

        public void TrackBefore() { Track(true, false); }
        public void TrackAll() { Track(true, true); }
        public void TrackAfter() { Track(false, true); }

        private void ClearNums(int firstIm, int lastIm)
        {
            if (Data2DAccess == null) return;
            // Example: with 100 images and lastIm at int.MaxValue, images 0 to 99 are cleared.
            lastIm = Math.Min(lastIm, Data2DAccess.Data2D.Count - 1);
            for (int im = Math.Max(firstIm, 0); im <= lastIm; im++)
                Data2DAccess.DeIdentifyIm(im);
            Data2DChanged(firstIm, lastIm);
        }

        private void Track(bool before, bool after)
        {
            int im = GetCurrentImageNum();
            // Nothing happens without data, or when the current image lies outside the 2D data.
            if (Data2DAccess == null || im < 0 || im >= Data2DAccess.Data2D.Count) return;
            Tracker2D tracker = new Tracker2D(Data2DAccess);
            if (before) tracker.TrackBefore(im);
            if (after) tracker.TrackAfter(im);
            // The reported range is 0 to the last image for TrackAll, 0 to the current image for
            // TrackBefore, and the current image to the last for TrackAfter.
            Data2DChanged(before ? 0 : im, after ? Data2DAccess.Data2D.Count - 1 : im);
        }

        private void Data2DChanged(int firstIm, int lastIm)
        {
            // The document is marked modified, then the range is broadcast to all cameras with
            // this video's number as Marker2DRenameInfo.
            _document.SetChanged(true);
            _document.BroadcastDocChanged(kDocChgReasons.Image2DChangedOnAllCameras, new Marker2DRenameInfo(_idVideo, firstIm, lastIm));
        }
        #endregion

        #region IVideoPanel: calibration of the projector
        public ProjectorCalibForm ProjectorCalibrationForm
        {
            get { return projectorCalibrationForm; }
            set
            {
                // The handler is removed from the old form before the swap. Keeping the delegate
                // in _projectorCalibHandler lets the same instance be removed later.
                if (projectorCalibrationForm != null && _projectorCalibHandler != null)
                    projectorCalibrationForm.ProjectorCalibrated -= _projectorCalibHandler;
                projectorCalibrationForm = value;
                if (value != null)
                {
                    _projectorCalibHandler = OnProjectorCalibrated;
                    value.ProjectorCalibrated += _projectorCalibHandler;
                }
            }
        }

        /// <summary>
        /// This returns the live list, not a copy, so changes made by callers are seen by the
        /// panel.
        /// </summary>
        public List<PointD> CalibImagePoints => m_Data3D;

        public void ClearCalibImagePoints()
        {
            ClearCalibPoints(true);
        }

        private void OnProjectorCalibrated(object sender, ProjectorCalibEventArgs e)
        {
            // Events for other videos, or those without a projector or without a document, are
            // ignored.
            if (e.NuVideo != _idVideo || e.Projector == null || _document == null)
                return;
            _document.SetVideoProjector(e.NuVideo, e.Projector);
            // The cached overlay and projected paths belong to the old projection, so they are
            // dropped before repainting.
            CleanHotMap();
            Refresh();
        }
        #endregion
    }

    /// <summary>Projection of a 3D point given by its coordinates.</summary>
    public static class VideoProjectorExtensions
    {
        public static Point Project(this IVideoProjector projector, double x, double y, double z)
        {
            // The coordinates are narrowed to float, the element type of the array that the
            // projector's Project overload takes.
            return projector.Project(new float[] { (float)x, (float)y, (float)z });
        }
    }
}
