/*
 * Shows a GenICam camera's live frames in a panel and overlays the targets the camera reports.
 * Assigning GenICamera subscribes the panel to the camera's events, makes the panel the camera's
 * DisplayControl and sizes it. The camera's target, threshold and AOI events are raised again with
 * the panel as sender. Captured targets can also be fed to a real-time tracker. Blob-finder
 * settings pass straight through to the camera. OnPaint draws a cloned copy of the camera's latest
 * bitmap over the client area, then the latest displayed targets. The right-click menu is built
 * only from the features the camera reports as available.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DraleTix;
using EmbeddedImages;
using EncodedStrings;
using NR4B;
using PelneVex;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.Pref;
using Ralralin.UserControls;
using GainAutoModes = PelneVex.GainAutoModes;
using WhiteBalanceModes = PelneVex.WhiteBalanceModes;

namespace Ralralin
{
    /// <summary>
    /// Displays the live image of a GenICam camera, which the camera draws itself on its DisplayControl,
    /// with the markers it finds; the GenICam counterpart of VideoPanel (its camera menu, its photo).
    /// </summary>
    public class GenICamPanel : Panel, IVideoPanel
    {
        private GenICamera genICamera;
        private int index;
        private float sizeFactor;
        /// <summary>
        /// Marker shape used by DrawTargets; None also makes OnCameraTargetsToDisplay drop incoming
        /// targets.
        /// </summary>
        private MarkersDisplayModes markerDisplayMode = MarkersDisplayModes.Cross;
        private List<PointD> calibImagePoints = new List<PointD>();
        private ToolStripMenuItem exposureMenuItem;
        private ToolStripMenuItem autoExposureMenuItem;
        private SliderValueToolStrip exposureSlider;
        /// <summary>
        /// Latest targets handed over by the camera, replaced on each event and read once per
        /// paint.
        /// </summary>
        private Target[] targetsToDisplay;

        public event EventHandler<AoiChangesEventArgs> AoiChanged;
        public event EventHandler<PhotoEventArgs> PhotoCapturedEvent;
        public event EventHandler<TargetsEventArgs> TargetsCaptured;
        public event EventHandler<ThresholdAutoEventArgs> EndThresholdAuto;

        /// <summary>
        /// The camera must not be null, because it is dereferenced after the setter. The index and
        /// sizeFactor are stored first because the GenICamera setter reads them for VideoIndex and
        /// Size. The menu is built last because it queries the camera's feature flags.
        /// </summary>
        public GenICamPanel(GenICamera camera, int index, float sizeFactor, bool allowedToDisplay)
        {
            this.index = index;
            this.sizeFactor = sizeFactor;
            Name = typeof(GenICamPanel).Name + index;
            GenICamera = camera;
            camera.AllowedToDisplay = allowedToDisplay;
            BuildContextMenu();
        }

        public GenICamera GenICamera
        {
            get { return genICamera; }
            // Handlers are detached from the previous camera so it stops driving this panel. The
            // previous camera's DisplayControl is cleared only if it still points here, so a
            // camera another panel has since claimed keeps its display. A 1280x1024 camera at
            // sizeFactor 0.5 gives a 640x512 panel.
            set
            {
                if (genICamera != null)
                {
                    genICamera.TargetsCaptured -= OnCameraTargetsCaptured;
                    genICamera.TargetsToDisplay -= OnCameraTargetsToDisplay;
                    genICamera.EndThresholdAuto -= OnCameraEndThresholdAuto;
                    if (genICamera.DisplayControl == this)
                        genICamera.DisplayControl = null;
                }
                genICamera = value;
                if (value != null)
                {
                    value.DisplayControl = this;
                    value.VideoIndex = index;
                    value.TargetsCaptured += OnCameraTargetsCaptured;
                    value.TargetsToDisplay += OnCameraTargetsToDisplay;
                    value.EndThresholdAuto += OnCameraEndThresholdAuto;
                    Size = new Size((int)(value.Width * sizeFactor), (int)(value.Height * sizeFactor));
                }
            }
        }

        public Bitmap CameraBitmap
        {
            // Throws if no camera is assigned.
            get { return genICamera.CameraBitmap; }
        }

        public Bitmap CurrentImage
        {
            // Returns a clone that the caller owns and must dispose. Any failure while reading or
            // cloning yields null rather than an exception.
            get
            {
                try
                {
                    lock (genICamera)   // the camera replaces its last image under this lock
                    {
                        Bitmap bitmap = CameraBitmap;
                        return bitmap == null ? null : (Bitmap)bitmap.Clone();
                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        #region Real-time 2D tracking
        /// <summary>
        /// When true and a Tracker is set, each captured frame's targets go to the tracker as they
        /// arrive.
        /// </summary>
        public bool RTMarkersIdentification { get; set; }
        private Tracker2DRT tracker;

        /// <summary>the tracker of the recording: numbers as many markers as the panel's blobs</summary>
        public Tracker2DRT Tracker
        {
            get { return tracker; }
            // The new tracker gets the panel's current blob count, so both start in agreement.
            set
            {
                tracker = value;
                if (value != null)
                    value.BlobsCount = BlobsCount;
            }
        }

        public MarkersDisplayModes MarkerDisplayMode
        {
            get { return markerDisplayMode; }
            set { markerDisplayMode = value; }
        }

        public bool BlobsFinderEnabled
        {
            get { return genICamera.BlobsFinderEnabled; }
            set { genICamera.BlobsFinderEnabled = value; }
        }

        public int BlobsCount
        {
            get { return genICamera.BlobsCount; }
            // Keeps the camera and the tracker in step. Tracker's setter does the same in the
            // other direction.
            set
            {
                genICamera.BlobsCount = value;
                if (Tracker != null)
                    Tracker.BlobsCount = value;
            }
        }

        public uint BlobFinderSizeMini
        {
            get { return genICamera.BlobFinderSizeMini; }
            set { genICamera.BlobFinderSizeMini = value; }
        }

        public uint BlobFinderSizeMaxi
        {
            get { return genICamera.BlobFinderSizeMaxi; }
            set { genICamera.BlobFinderSizeMaxi = value; }
        }

        public int BlobFinderThreshold
        {
            get { return genICamera.BlobFinderThreshold; }
            set { genICamera.BlobFinderThreshold = value; }
        }

        public bool BlobFinderThresholdAuto
        {
            get { return genICamera.BlobFinderThresholdAuto; }
            set { genICamera.BlobFinderThresholdAuto = value; }
        }

        /// <summary>Identifies the markers of the images recorded before the markers could be identified.</summary>
        public void DoEndTracking()
        {
            if (Tracker != null)
                Tracker.DoEndTracking();
        }

        private void OnCameraTargetsCaptured(object sender, TargetsEventArgs e)
        {
            // Both the flag and a tracker are needed. The event is forwarded either way.
            if (RTMarkersIdentification && Tracker != null)
                Tracker.ProcessImageRT(e.FrameIdx, e.Targets);
            if (TargetsCaptured != null)
                TargetsCaptured(this, e);
        }

        private void OnCameraEndThresholdAuto(object sender, ThresholdAutoEventArgs e)
        {
            if (EndThresholdAuto != null)
                EndThresholdAuto(this, e);
        }

        private void OnCameraTargetsToDisplay(object sender, TargetsEventArgs e)
        {
            // Dropped when markers are hidden or the panel has no window yet, so OnPaint never
            // sees them.
            if (markerDisplayMode == MarkersDisplayModes.None || !IsHandleCreated)
                return;
            // drawn by OnPaint with the next image, on the UI thread: Mono's X display is drawn on from that thread only
            targetsToDisplay = e.Targets;
        }

        /// <summary>Draws the targets found in the camera image (blob coordinates, magnified) over the image.</summary>
        private void DrawTargets(Graphics g, Target[] targets)
        {
            // Target coordinates are in magnified blob space. For a 1280-wide camera with
            // magnification 4 and a 640-wide panel, scale is 640/5120 = 0.125, so x = 2000 draws
            // at 250.
            float scale = (float)Width / (genICamera.Width * genICamera.BlobsMagnification);
            float magX = (float)Width / genICamera.Width;
            CDocument document = Document;
            // The font is only needed, and only created, for Number mode. It is disposed after the
            // loop.
            Font font = markerDisplayMode == MarkersDisplayModes.Number ? new Font(Marker.MARKER_CHAR_NAME, Preferences.B3DView.Marker2DFontSize) : null;
            foreach (Target target in targets)
            {
                int x = (int)(target.x * scale), y = (int)(target.y * scale);
                // sqrt(4*size/PI) is the diameter of a disc whose area is size. It is scaled to
                // the panel and halved into a radius of at least 2. For size 50 and magX 0.5,
                // 7.98*0.5 truncates to 3, halves to 1, and is raised to 2.
                int r = Math.Max(2, (int)(Math.Sqrt(4 * target.size / Math.PI) * magX) / 2);
                // num is 1-based into the document's marker definitions. 0, a number past the
                // count, or no document falls back to the preference color.
                Color color = target.num > 0 && document != null && target.num <= document.MarkersDef.Count
                    ? document.MarkersDef.GetColor(target.num - 1) : Preferences.B3DView.MarkerColor;
                using (Pen pen = new Pen(color))
                using (SolidBrush brush = new SolidBrush(color))
                {
                    switch (markerDisplayMode)
                    {
                        case MarkersDisplayModes.Cross:
                            g.DrawLine(pen, x - r, y, x + r, y);
                            g.DrawLine(pen, x, y - r, x, y + r);
                            break;
                        case MarkersDisplayModes.Squarre: g.DrawRectangle(pen, x - r, y - r, 2 * r, 2 * r); break;
                        case MarkersDisplayModes.Circle: g.DrawEllipse(pen, x - r, y - r, 2 * r, 2 * r); break;
                        case MarkersDisplayModes.FilledSquarre: g.FillRectangle(brush, x - r, y - r, 2 * r, 2 * r); break;
                        case MarkersDisplayModes.FilledCircle: g.FillEllipse(brush, x - r, y - r, 2 * r, 2 * r); break;
                        case MarkersDisplayModes.Number: g.DrawString(target.num.ToString(), font, brush, x, y); break;
                    }
                }
            }
            if (font != null)
                font.Dispose();
        }
        #endregion

        #region Camera menu
        public void BuildContextMenu()
        {
            // The menu can be rebuilt at any time, so the previous one is disposed first.
            if (ContextMenuStrip != null)
                ContextMenuStrip.Dispose();
            ContextMenuStrip menu = new ContextMenuStrip();
            // Disabled title item: the camera's name when it has information, else the panel name.
            menu.Items.Add(new ToolStripMenuItem(genICamera.CameraInformation != null ? genICamera.CameraInformation.Name : Name, MenuImages.CameraImage()) { Enabled = false });
            menu.Items.Add(new ToolStripSeparator());
            // The photo gets a fresh clone, which may be null if no image is available.
            menu.Items.Add(GetLocalizedText(StringDecoder.Decode(3364)), MenuImages.OptionalCommandImage(), delegate { OnPhotoCaptured(new PhotoEventArgs(CurrentImage)); });
            menu.Items.Add(GetLocalizedText(StringDecoder.Decode(3386)), MenuImages.Copy, delegate { Bitmap image = CurrentImage; if (image != null) Clipboard.SetImage(image); });
            menu.Items.Add(new ToolStripSeparator());
            if (genICamera.ExposureAvailable)
            {
                // Kept in fields so UpdateExposureMenu can refresh the text, the auto check and
                // the slider. If the camera has no exposure control, these fields are not set here
                // and UpdateExposureMenu returns early.
                exposureMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(3156)), MenuImages.ExposureImage());
                if (genICamera.ExposureAutoAvailable)
                {
                    autoExposureMenuItem = new ToolStripMenuItem(GetLocalizedText(StringDecoder.Decode(23806)));
                    autoExposureMenuItem.Click += delegate { genICamera.ExposureAuto = !genICamera.ExposureAuto; UpdateExposureMenu(); };
                    exposureMenuItem.DropDownItems.Add(autoExposureMenuItem);
                }
                double mini, maxi, step;
                genICamera.GetExposureRange(out mini, out maxi, out step);
                // The slider works in camera exposure units divided by 1000, and ValueChanged
                // multiplies by 1000 on the way back. A range of 20 to 1,000,000 becomes 0.02 to
                // 1000. The starting value is clamped to the maximum.
                exposureSlider = new SliderValueToolStrip(Orientation.Vertical, mini / 1000, maxi / 1000, Math.Min(genICamera.Exposure, maxi) / 1000, step / 1000, 5);
                exposureSlider.ValueFormat = StringDecoder.Decode(3210);
                exposureSlider.ValueChanged += delegate (object sender, ValueEventArgs e) { genICamera.Exposure = (float)e.ScaledValue * 1000f; };
                exposureMenuItem.DropDownItems.Add(exposureSlider);
                // Refreshed on every opening because auto exposure can change the value in the
                // meantime.
                exposureMenuItem.DropDownOpening += delegate { UpdateExposureMenu(); };
                menu.Items.Add(exposureMenuItem);
            }
            if (genICamera.GainAutoAvailable)
                menu.Items.Add(ModesMenuItem(GetLocalizedText(StringDecoder.Decode(3236)), (GainAutoModes[])Enum.GetValues(typeof(GainAutoModes)),
                    () => genICamera.GainAutoMode, mode => genICamera.GainAutoMode = mode));
            if (genICamera.GainBoostAvailable)
                menu.Items.Add(ToggleMenuItem(menu, StringDecoder.Decode(3264), () => genICamera.GainBoostEnabled, on => genICamera.GainBoostEnabled = on));
            if (genICamera.WhiteBalanceAvailable)
                menu.Items.Add(ModesMenuItem(GetLocalizedText(StringDecoder.Decode(3288)), (WhiteBalanceModes[])Enum.GetValues(typeof(WhiteBalanceModes)),
                    () => genICamera.WhiteBalanceMode, mode => genICamera.WhiteBalanceMode = mode));
            if (genICamera.LeftRightMirrorAvailable)
                menu.Items.Add(ToggleMenuItem(menu, GetLocalizedText(StringDecoder.Decode(3324)), () => genICamera.LeftRightMirror, on => genICamera.LeftRightMirror = on));
            if (genICamera.UpDownMirrorAvailable)
                menu.Items.Add(ToggleMenuItem(menu, GetLocalizedText(StringDecoder.Decode(3344)), () => genICamera.UpDownMirror, on => genICamera.UpDownMirror = on));
            if (genICamera.AoiAvailable)
                menu.Items.Add(ToggleMenuItem(menu, "AOI", () => genICamera.AoiIndividualized, on =>
                {
                    // The camera is updated before listeners learn of the new AOI state.
                    genICamera.AoiIndividualized = on;
                    if (AoiChanged != null)
                        AoiChanged(this, new AoiChangesEventArgs(genICamera, on));
                }));
            ContextMenuStrip = menu;
        }

        /// <summary>Shows the exposure of the camera in its menu (it changes with the frame rate and the auto exposure).</summary>
        public void UpdateExposureMenu()
        {
            if (exposureMenuItem == null)
                return;
            // While auto exposure is on, the label shows a fixed text instead of the number.
            exposureMenuItem.Text = GetLocalizedText(StringDecoder.Decode(3156)) + StringDecoder.Decode(3064)
                + (genICamera.ExposureAuto ? StringDecoder.Decode(3824) : ExposureTostring(genICamera.Exposure)) + StringDecoder.Decode(3072);
            if (autoExposureMenuItem != null)
                autoExposureMenuItem.Checked = genICamera.ExposureAuto;
            // The range is re-read because it can change between openings. The slider is disabled
            // while the camera controls exposure itself.
            double mini, maxi, step;
            genICamera.GetExposureRange(out mini, out maxi, out step);
            exposureSlider.SetLimits(mini / 1000, maxi / 1000, Math.Min(genICamera.Exposure, maxi) / 1000);
            exposureSlider.Enabled = !genICamera.ExposureAuto;
        }

        private static ToolStripMenuItem ModesMenuItem<T>(string text, T[] modes, Func<T> getMode, Action<T> setMode)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text);
            foreach (T mode in modes)
            {
                // A per-iteration copy, so each item's click sets its own mode.
                T itemMode = mode;
                menuItem.DropDownItems.Add(new ToolStripMenuItem(mode.ToString(), null, delegate { setMode(itemMode); }) { Tag = mode });
            }
            // Each opening re-checks only the item whose Tag equals the camera's current mode.
            menuItem.DropDownOpening += delegate
            {
                foreach (ToolStripMenuItem item in menuItem.DropDownItems)
                    item.Checked = item.Tag.Equals(getMode());
            };
            return menuItem;
        }

        private static ToolStripMenuItem ToggleMenuItem(ContextMenuStrip menu, string text, Func<bool> isOn, Action<bool> setOn)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text);
            menuItem.Click += delegate { setOn(!isOn()); };
            // The check state is refreshed on the whole menu's Opening, since the item has no
            // dropdown of its own.
            menu.Opening += delegate { menuItem.Checked = isOn(); };
            return menuItem;
        }

        protected virtual void OnPhotoCaptured(PhotoEventArgs photoEventArgs)
        {
            if (PhotoCapturedEvent != null)
                PhotoCapturedEvent(this, photoEventArgs);
        }

        public static string GetLocalizedText(string textCode)
        {
            return VideoPanel.GetLocalizedText(textCode);
        }

        public static string ExposureTostring(float exposure)
        {
            return VideoPanel.ExposureTostring(exposure);
        }
        #endregion

        #region IVideoPanel
        public Size NativeVideoSize
        {
            get { return genICamera == null ? Size.Empty : new Size(genICamera.Width, genICamera.Height); }
        }

        public Size GetSizeWithNativeRatio(int width, int height)
        {
            Size nativeSize = NativeVideoSize;
            // Fits the native size inside the box with the aspect ratio kept. For 1280x1024 in
            // 800x800, the ratio is min(0.625, 0.78125) = 0.625, giving 800x640.
            double ratio = Math.Min((double)width / nativeSize.Width, (double)height / nativeSize.Height);
            return new Size((int)(ratio * nativeSize.Width), (int)(ratio * nativeSize.Height));
        }

        public IVideoForm VideoForm
        {
            // Null when the panel is not hosted in a form implementing IVideoForm, and so Document
            // is null too.
            get { return FindForm() as IVideoForm; }
        }

        public CDocument Document
        {
            get { return VideoForm == null ? null : VideoForm.Document; }
        }

        // a GenICam camera has neither a DirectShow player nor a DirectShow capture graph
        public VideoPlayer VideoPlayer
        {
            get { return null; }
        }

        VideoCaptureGraph IVideoPanel.VideoCaptureGraph
        {
            get { return null; }
            set { }
        }

        public ProjectorCalibForm ProjectorCalibrationForm { get; set; }

        public List<PointD> CalibImagePoints
        {
            get { return calibImagePoints; }
        }

        public void ClearCalibImagePoints()
        {
            calibImagePoints.Clear();
        }

        /// <summary>The live image has no measures at a given time: it is painted again.</summary>
        public void DrawMeasures(float timeValue)
        {
            Invalidate();
        }

        /// <summary>The live image is not zoomed: it is painted again at the size of the panel.</summary>
        public void UpdateZoom()
        {
            Invalidate();
        }

        public void DrawNoImage()
        {
            // Draws at once through CreateGraphics, outside the paint cycle, so the next OnPaint
            // with an image paints over it. The text is centered, in a translucent color with
            // alpha 180.
            using (Graphics g = CreateGraphics())
            using (Font font = new Font(FontFamily.GenericSansSerif, 36, FontStyle.Bold))
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(180, Color.LightCoral)))
            {
                g.Clear(BackColor);
                string text = Utilities.GetString(CategoryMess.Warning, "No_Screen_Camera");
                SizeF size = g.MeasureString(text, font);
                g.DrawString(text, font, brush, (Width - size.Width) / 2, (Height - size.Height) / 2);
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // CurrentImage is a clone, so it is disposed right after drawing.
            Bitmap image = CurrentImage;
            if (image == null)
                return;
            e.Graphics.DrawImage(image, ClientRectangle);
            image.Dispose();
            // Read once into a local so the check and the draw use the same array even if the
            // camera replaces it.
            Target[] targets = targetsToDisplay;
            if (targets != null && markerDisplayMode != MarkersDisplayModes.None)
                DrawTargets(e.Graphics, targets);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Going through the setter detaches the camera's handlers and releases its
                // DisplayControl.
                GenICamera = null;
                if (ContextMenuStrip != null)
                    ContextMenuStrip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
