/*
 * Loads plantar pressure recordings made of steps, each a series of frames holding a grid of
 * sensor pressures, from a tab- or '='-separated text file or a binary stream, and draws them on a
 * WinForms control. While loading, every frame gets its maximum, its pressure sum and a centre of
 * pressure (CoP). BuildFootBitmap turns a frame into a smoothed, colour-mapped bitmap cached in
 * the step's Images array, either on demand or from a background thread; changing the filter or
 * interpolation stops that thread and clears the cache. Times in milliseconds map to frame indices
 * as time * FrameRate / 1000, minus the per-step frameOffset set by the Clap methods and the
 * step's StartFrame. In roll-off mode BuildCoP merges all steps into one global CoP track,
 * BuildRollOffPath turns it into a path, and the feet and track are drawn rotated on the panel.
 */
namespace Ralralin.Document_Forms.Pressures
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Holds the loaded steps, the shared colour palette and smoothing kernel, and the drawing
    /// state for one panel. Most public methods number steps from 1; GetPressuresForStep numbers
    /// them from 0.
    /// </summary>
    public class Footscan : IDisposable
    {
        /// <summary>
        /// Invoked with the number of steps held once LoadFile finishes or fails.
        /// </summary>
        public OnLoaded OnLoaded;
        private string fileName;
        private FootscanType footscanType;
        private List<FootscanStep> steps;
        private System.Drawing.Color[] colors;
        /// <summary>
        /// Header and data lines are split at '=' or tab, so a key/value line yields the value in
        /// content[1] and a data row yields one value per column.
        /// </summary>
        private static char[] fieldseparator = new char[] { '=', '\t' };
        /// <summary>
        /// Holds the Filter width, which BuildFootBitmap uses as the horizontal span of the kernel;
        /// maxColsInFilter holds the height and the vertical span.
        /// </summary>
        private int maxRowsInFilter;
        private int maxColsInFilter;
        /// <summary>
        /// Sum of all kernel weights; dividing by it turns the convolution into a weighted average.
        /// </summary>
        private int filterSum;
        /// <summary>
        /// Largest pressure, in tenths, over all loaded steps; colour scaling divides by it so
        /// frames are coloured against the whole recording.
        /// </summary>
        private short maxPressure;
        /// <summary>
        /// Smoothing kernel indexed [row, column]; BuildFilter sets its weights from 100 at the
        /// centre down to 0 at the corners.
        /// </summary>
        private short[,] filter;
        private bool interpolate;
        /// <summary>
        /// When true, DrawStep places each foot at its position on the plate instead of centring it
        /// in the left or right half of the panel.
        /// </summary>
        private bool panelFocus;
        private bool drawCoP;
        /// <summary>
        /// True only while GetFootPanelImage renders off screen; DrawStep then lays feet out in
        /// nativePanelSize at scale 1.
        /// </summary>
        private bool emulating;
        private Control footPanel;
        /// <summary>
        /// Panel size captured when the panel is assigned; the current panel size divided by it
        /// gives the drawing scale.
        /// </summary>
        private System.Drawing.Size nativePanelSize;
        /// <summary>
        /// Frame index of the last step drawn by SetPosition, reused by ReBuildFootFrame.
        /// </summary>
        private int currentFrame;
        /// <summary>
        /// Distance between frames built by BuildBitmaps, recomputed for each step from its frame
        /// rate and buildRate.
        /// </summary>
        private int frameStep;
        /// <summary>
        /// Absolute frame of the roll-off marker, stored by DrawRollOffAt and reused by Redraw and
        /// GetFootPanelImage.
        /// </summary>
        private int rollOffFrame;
        private Point drawLocation;
        private System.Drawing.Size drawFootSize;
        /// <summary>
        /// Start frame and target rate passed to BuildFootBitmaps; BuildBitmaps reads them,
        /// possibly on the builder thread.
        /// </summary>
        private int buildStartFrame;
        private int buildRate;
        private Thread buildThread;
        private Pen background_line;
        private Pen background_line_edge;
        private Pen CoP_rollOff_line;
        private int bigPointerSize;
        private int smallPointerSize;
        private int numLStep;
        private int numRStep;
        private bool forwardWalk;
        /// <summary>
        /// Each sensor becomes a block 5 pixels wide and 7 high; the drawing and CoP code uses
        /// these same factors as literal 5 and 7.
        /// </summary>
        public const int widthExpand = 5;
        public const int heightExpand = 7;
        /// <summary>
        /// Indexed by absolute frame from 0. X holds the scaled coordinate along the plate's length
        /// and Y the lateral one, so the track runs horizontally on the panel.
        /// </summary>
        private Point[] globalCoPs;
        private double[] globalTotPressures;
        /// <summary>
        /// Earliest StartFrame and latest StartFrame + frameNo over all steps, set by BuildCoP and
        /// used as the valid frame range for the global lookups.
        /// </summary>
        private int minStepFrame;
        private int maxStepFrame;
        private int totalFrames;
        /// <summary>
        /// Last state reported through FootscanHdl: loading, processing or ready.
        /// </summary>
        private FootscanReasons footscanState;
        private bool drawRollOff;
        /// <summary>
        /// Panel size recorded when RollOff is set; roll-off drawing uses it as its coordinate
        /// space for scaling and mirroring.
        /// </summary>
        private System.Drawing.Size origPanelSize;
        /// <summary>
        /// Factor applied to every global CoP coordinate and to foot placement in roll-off mode;
        /// the pressure getters divide by it again.
        /// </summary>
        private float rollOffRatio;
        private bool rollOffToTheRight;
        /// <summary>
        /// Line path through the global CoP points, mirrored when rollOffToTheRight is false.
        /// </summary>
        private GraphicsPath rollOffPath;
        /// <summary>
        /// Guards DrawRollOff, which waits at most 10 ms for it and skips the overlay if it cannot
        /// get it.
        /// </summary>
        private System.Threading.Mutex mutex;

        /// <summary>
        /// Raised with loading, processing, newImageCalculated and ready; when loading or building
        /// runs on a worker thread it fires on that thread.
        /// </summary>
        public event FootscanHandler FootscanHdl;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Footscan(Control footPanel)
        {
            // Every constructor sets the same drawing defaults before Init; this one uses a 9 by
            // 13 kernel and a palette of 0x20 (32) colours.
            drawCoP = true;
            // Dark outer ring of the CoP marker; the white pen below draws the inner ring over it.
            this.background_line = new Pen(System.Drawing.Color.FromArgb(0, 0, 1));
            this.background_line_edge = new Pen(System.Drawing.Color.White);
            // Draws both the per-step CoP trace and the roll-off track.
            this.CoP_rollOff_line = new Pen(System.Drawing.Color.Red, 1f);
            this.bigPointerSize = 2;
            this.smallPointerSize = 1;
            rollOffToTheRight = true;
            this.mutex = new System.Threading.Mutex();
            Init(footPanel, new System.Drawing.Size(9, 13), 0x20);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Footscan(Control footPanel, System.Drawing.Size filterSize)
        {
            // Same defaults as the panel constructor, with a caller-chosen kernel size and 32
            // colours.
            drawCoP = true;
            this.background_line = new Pen(System.Drawing.Color.FromArgb(0, 0, 1));
            this.background_line_edge = new Pen(System.Drawing.Color.White);
            this.CoP_rollOff_line = new Pen(System.Drawing.Color.Red, 1f);
            this.bigPointerSize = 2;
            this.smallPointerSize = 1;
            rollOffToTheRight = true;
            this.mutex = new System.Threading.Mutex();
            Init(footPanel, filterSize, 0x20);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Footscan(Control footPanel, System.Drawing.Size filterSize, int nbColor)
        {
            // Same defaults, with caller-chosen kernel size and palette length; BuildFootBitmap
            // clamps colour indices to 255, so palettes longer than 256 use only their first 256
            // entries.
            drawCoP = true;
            this.background_line = new Pen(System.Drawing.Color.FromArgb(0, 0, 1));
            this.background_line_edge = new Pen(System.Drawing.Color.White);
            this.CoP_rollOff_line = new Pen(System.Drawing.Color.Red, 1f);
            this.bigPointerSize = 2;
            this.smallPointerSize = 1;
            rollOffToTheRight = true;
            this.mutex = new System.Threading.Mutex();
            Init(footPanel, filterSize, nbColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Footscan(string importFileName, System.Drawing.Size filterSize, bool interpolate)
        {
            // Builds a recording without a panel from a text file; loading runs synchronously on
            // the calling thread.
            drawCoP = true;
            this.background_line = new Pen(System.Drawing.Color.FromArgb(0, 0, 1));
            this.background_line_edge = new Pen(System.Drawing.Color.White);
            this.CoP_rollOff_line = new Pen(System.Drawing.Color.Red, 1f);
            this.bigPointerSize = 2;
            this.smallPointerSize = 1;
            rollOffToTheRight = true;
            this.mutex = new System.Threading.Mutex();
            // With no panel, colour 0 is black and the palette has 0x100 (256) entries.
            Init(null, filterSize, 0x100);
            // Set after Init, so the first bitmaps built use this setting.
            this.interpolate = interpolate;
            this.fileName = importFileName;
            LoadFile();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Footscan(BinaryReader bReader, int version, System.Drawing.Size filterSize, bool interpolate)
        {
            // Builds a recording without a panel from data written by PutTo.
            drawCoP = true;
            this.background_line = new Pen(System.Drawing.Color.FromArgb(0, 0, 1));
            this.background_line_edge = new Pen(System.Drawing.Color.White);
            this.CoP_rollOff_line = new Pen(System.Drawing.Color.Red, 1f);
            this.bigPointerSize = 2;
            this.smallPointerSize = 1;
            rollOffToTheRight = true;
            this.mutex = new System.Threading.Mutex();
            Init(null, filterSize, 0x100);
            this.interpolate = interpolate;
            GetFrom(bReader, version);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Init(Control panel, System.Drawing.Size filterSize, int nbColor)
        {
            // Assigned before BuildColors so that palette entry 0 takes the panel's background
            // colour; the setter itself skips that step here because colors is still null.
            this.FootPanel = panel;
            this.steps = new List<FootscanStep>();
            BuildColors(nbColor);
            // The setter builds the kernel only when the size differs from the current fields,
            // which start at 0 by 0.
            this.Filter = filterSize;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // The builder thread is stopped first so it cannot write into Images while they are
            // disposed.
            StopBuildThread();
            ClearImages();
            this.steps.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearImages()
        {
            // Disposes and nulls each cached bitmap so the next BuildFootBitmap call rebuilds it;
            // the steps and their pressure data stay.
            foreach (FootscanStep step in this.steps)
            {
                for (int j = 0; j < step.Descriptor.frameNo; j++)
                {
                    if (step.Images[j] != null)
                    {
                        step.Images[j].Dispose();
                        step.Images[j] = null;
                    }
                }
            }
        }

        public Control FootPanel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.footPanel;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.footPanel = value;
                if (value != null)
                {
                    // Resizing or repainting the panel triggers a full Redraw.
                    this.footPanel.Resize += new EventHandler(this.OnFootPanelResize);
                    this.footPanel.Paint += new PaintEventHandler(this.OnFootPanelPaint);
                    // The panel's size at assignment becomes the reference for scaling.
                    this.nativePanelSize = this.footPanel.Size;
                    if (this.colors != null)
                    {
                        // Palette entry 0 stands for zero pressure and is drawn in the panel's
                        // background colour.
                        this.colors[0] = this.footPanel.BackColor;
                    }
                }
            }
        }

        public System.Drawing.Size Filter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the same width and height that were last set.
                return new System.Drawing.Size(this.maxRowsInFilter, this.maxColsInFilter);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if ((value.Width != this.maxRowsInFilter) || (value.Height != this.maxColsInFilter))
                {
                    // The builder thread reads the kernel, so it is stopped before the kernel
                    // changes; cached bitmaps made with the old kernel are then cleared.
                    StopBuildThread();
                    this.maxRowsInFilter = value.Width;
                    this.maxColsInFilter = value.Height;
                    BuildFilter(this.maxRowsInFilter, this.maxColsInFilter);
                    ClearImages();
                }
            }
        }

        public bool Interpolate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.interpolate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value != this.interpolate)
                {
                    // Cached bitmaps depend on the interpolation mode, so a change stops the
                    // builder and clears them.
                    StopBuildThread();
                    this.interpolate = value;
                    ClearImages();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StepDescriptor GetStepDescriptor(int step)
        {
            // Step numbers are 1-based; out-of-range numbers give null.
            if ((step > 0) && (step <= this.steps.Count))
            {
                return this.steps[step - 1].Descriptor;
            }
            return null;
        }

        public int StepsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.steps.Count;
            }
        }

        public int FramesCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Sums frameNo over all steps, so frames where steps overlap in time are counted
                // once per step.
                int ret = 0;
                foreach (FootscanStep step in this.steps)
                {
                    ret += step.Descriptor.frameNo;
                }
                return ret;
            }
        }

        public int FrameRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Uses the first step's rate as the recording's rate; returns 1 when nothing is
                // loaded, so callers never divide by zero.
                if (this.steps.Count > 0)
                {
                    return this.steps[0].Descriptor.FrameRate;
                }
                return 1;
            }
        }

        public int FrameStep
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.frameStep;
            }
        }

        public FootscanReasons FootscanState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.footscanState;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetStepImCount(int step)
        {
            // 1-based step number; 0 when the step does not exist.
            if ((step > 0) && (step <= this.steps.Count))
            {
                return this.steps[step - 1].Descriptor.frameNo;
            }
            return 0;
        }

        public System.Drawing.Size MaxFootSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Width and height are maximised separately and may come from different steps.
                int width = 0;
                int height = 0;
                foreach (FootscanStep step in this.steps)
                {
                    if (step.Descriptor.Width > width)
                    {
                        width = step.Descriptor.Width;
                    }
                    if (step.Descriptor.Height > height)
                    {
                        height = step.Descriptor.Height;
                    }
                }
                // Adds one sensor of margin on each axis and converts to pixels; for a widest step
                // of 12 sensors and a tallest of 30 the result is 65 by 217.
                return new System.Drawing.Size((width + 1) * 5, (height + 1) * 7);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDrawInPlace(bool inPlace, Point location, System.Drawing.Size footSize)
        {
            // Only stored; the layout changes on the next draw.
            this.panelFocus = inPlace;
            this.drawLocation = location;
            this.drawFootSize = footSize;
        }

        public System.Drawing.Color CoPLineColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Replaces the pen used for both the step CoP trace and the roll-off track;
                // nothing is redrawn until the next draw.
                this.CoP_rollOff_line = new Pen(value);
            }
        }

        public bool DrawCoP
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.drawCoP;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.drawCoP = value;
                // Repaints straight away with the new setting.
                Redraw();
            }
        }

        public double StartTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // double.MaxValue when no steps are loaded.
                double min = double.MaxValue;
                foreach (FootscanStep step in this.steps)
                {
                    if (step.StartTime < min)
                    {
                        min = step.StartTime;
                    }
                }
                return min;
            }
        }

        public double EndTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // 0 when no steps are loaded.
                double max = 0.0;
                foreach (FootscanStep step in this.steps)
                {
                    if (step.EndTime > max)
                    {
                        max = step.EndTime;
                    }
                }
                return max;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetTimeEventsStep(out TimeEventsStepTypes[] timeEventsStepTypes, out double[] eventsTimes)
        {
            int i;
            // Two events per step, the start at index 2i and the end at 2i+1, in list order rather
            // than time order.
            timeEventsStepTypes = new TimeEventsStepTypes[this.steps.Count * 2];
            eventsTimes = new double[this.steps.Count * 2];
            for (i = 0; i < this.steps.Count; i++)
            {
                FootscanStep step = this.steps[i];
                if (step.Descriptor.LeftRight)
                {
                    // LeftRight true marks a left foot.
                    timeEventsStepTypes[i * 2] = TimeEventsStepTypes.leftStart;
                    timeEventsStepTypes[(i * 2) + 1] = TimeEventsStepTypes.leftEnd;
                }
                else
                {
                    timeEventsStepTypes[i * 2] = TimeEventsStepTypes.rightStart;
                    timeEventsStepTypes[(i * 2) + 1] = TimeEventsStepTypes.rightEnd;
                }
                eventsTimes[i * 2] = step.StartTime;
                eventsTimes[(i * 2) + 1] = step.EndTime;
            }
            // The number of entries filled, always twice the step count.
            return this.steps.Count * 2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClapSteps(double time)
        {
            for (int i = 0; i < this.steps.Count; i++)
            {
                // Converts the time in ms to a whole number of frames at each step's own rate,
                // truncated; 250 ms at 100 frames per second gives 25. Later time-to-frame
                // conversions subtract this, so that step's frames appear 25 frames later.
                this.steps[i].frameOffset = (int)((time * this.steps[i].Descriptor.FrameRate) / 1000.0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClapLeftStep(double time)
        {
            for (int i = 0; i < this.steps.Count; i++)
            {
                FootscanStep step = this.steps[i];
                if (step.Descriptor.LeftRight)
                {
                    // Only left steps (LeftRight true) are shifted.
                    step.frameOffset = (int)((time * step.Descriptor.FrameRate) / 1000.0);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClapRightStep(double time)
        {
            for (int i = 0; i < this.steps.Count; i++)
            {
                FootscanStep step = this.steps[i];
                if (!step.Descriptor.LeftRight)
                {
                    // Only right steps (LeftRight false) are shifted.
                    step.frameOffset = (int)((time * step.Descriptor.FrameRate) / 1000.0);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClapStep(int step, double time)
        {
            // 1-based step number with no range check, so a bad number throws from the list
            // indexer.
            FootscanStep footscanStep = this.steps[step - 1];
            footscanStep.frameOffset = (int)((time * footscanStep.Descriptor.FrameRate) / 1000.0);
        }

        public System.Drawing.Size NativeSizePanel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.nativePanelSize;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.nativePanelSize = value;
            }
        }

        public PlateLength FootscanPlateLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if ((this.steps != null) && (this.steps.Count > 0))
                {
                    // Plate length is read from the first step's yDim: 0x40, 0x80 and 0x100
                    // sensors map to the three known lengths; any other count is unknown.
                    if (this.steps[0].Descriptor.yDim == 0x40)
                    {
                        return PlateLength.halfMeter;
                    }
                    if (this.steps[0].Descriptor.yDim == 0x80)
                    {
                        return PlateLength.oneMeter;
                    }
                    if (this.steps[0].Descriptor.yDim == 0x100)
                    {
                        return PlateLength.twoMeter;
                    }
                }
                return PlateLength.unknown;
            }
        }

        public System.Drawing.Size PlatformSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The plate's length in sensors (yDim * 7) becomes the width and its breadth (xDim
                // * 5) the height, matching the horizontal roll-off layout. Throws when no steps
                // are loaded.
                return new System.Drawing.Size(this.steps[0].Descriptor.yDim * 7, this.steps[0].Descriptor.xDim * 5);
            }
        }

        public bool RollOff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.drawRollOff;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The panel's current size becomes the roll-off coordinate space, so a panel must
                // be set before this is called.
                this.drawRollOff = value;
                this.origPanelSize = this.footPanel.Size;
            }
        }

        public float RollOffRatio
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.rollOffRatio;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.rollOffRatio = value;
                // BuildCoP runs first because BuildRollOffPath reads the global CoP points it
                // produces.
                this.BuildCoP();
                BuildRollOffPath();
            }
        }

        public bool RollOffToTheRight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.rollOffToTheRight;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.rollOffToTheRight = value;
                // BuildRollOffPath reads globalCoPs, so BuildCoP must have run through
                // RollOffRatio or a global pressure getter before this is set.
                BuildRollOffPath();
                Redraw();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReverseRollOff()
        {
            // Same effect as setting RollOffToTheRight to its opposite.
            this.rollOffToTheRight = !this.rollOffToTheRight;
            BuildRollOffPath();
            Redraw();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportFootscanFile(string fileName, OnLoaded OnLoadedCB)
        {
            this.fileName = fileName;
            if (OnLoadedCB != null)
            {
                // The callback is added to the multicast delegate and stays attached for later
                // loads.
                this.OnLoaded += OnLoadedCB;
            }
            // LoadFile runs on a new thread, so OnLoaded and FootscanHdl are raised on that
            // thread, not the caller's.
            Thread t = new Thread(new ThreadStart(this.LoadFile));
            t.Start();
            Thread.Sleep(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFile()
        {
            try
            {
                // Reported before the file is opened, so listeners see loading even if opening
                // fails.
                this.footscanState = FootscanReasons.loading;
                if (this.FootscanHdl != null)
                {
                    this.FootscanHdl(new FootscanEventArgs(this, FootscanReasons.loading));
                }
                StreamReader sr = new StreamReader(this.fileName);
                string[] content = sr.ReadLine().Split(fieldseparator);
                // The first line must have a second field that starts with a fixed marker;
                // otherwise the method returns without raising OnLoaded, and the state stays at
                // loading.
                if ((content.Length < 2) || !content[1].StartsWith(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(41756)))
                {
                    return;
                }
                // Maxima and foot counters are reset, but steps read here are appended to any
                // already in the list.
                this.maxPressure = 0;
                numLStep = numRStep = 0;
                // ReadStep returns false at the first descriptor or frame it cannot read,
                // including the end of the file, where ReadLine returns null and the split throws.
                while (this.ReadStep(sr))
                {
                }
                sr.Close();
                // Direction is decided only after all steps are loaded because it compares the
                // first left and first right steps.
                this.DetectWalkDirection();
                if (this.OnLoaded != null)
                {
                    // On success the state stays at loading; only BuildBitmaps sets it to ready.
                    this.OnLoaded(this.steps.Count);
                }
            }
            catch
            {
                // Any failure still reports ready and calls OnLoaded with the steps read so far.
                this.footscanState = FootscanReasons.ready;
                if (this.OnLoaded != null)
                {
                    this.OnLoaded(this.steps.Count);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DetectWalkDirection()
        {
            FootscanStep leftFoot = null;
            FootscanStep rightFoot = null;
            // Takes the first left step and the first right step in list order.
            for (int i = 0; (i < this.steps.Count) && (leftFoot == null); i++)
            {
                if (this.steps[i].Descriptor.LeftRight)
                {
                    leftFoot = this.steps[i];
                }
            }
            for (int j = 0; (j < this.steps.Count) && (rightFoot == null); j++)
            {
                if (!this.steps[j].Descriptor.LeftRight)
                {
                    rightFoot = this.steps[j];
                }
            }
            if ((leftFoot == null) || (rightFoot == null))
            {
                // With only one foot present, forwardWalk keeps its previous value, false on a new
                // object.
                return;
            }
            // The foot that starts first decides the direction: forwardWalk is true when it lies
            // lower on the plate than the other foot. Left starting at frame 10 with Bottom 5 and
            // right starting at frame 40 with Bottom 20 gives true.
            if (leftFoot.Descriptor.StartFrame < rightFoot.Descriptor.StartFrame)
            {
                forwardWalk = leftFoot.Descriptor.Bottom < rightFoot.Descriptor.Bottom;
            }
            else
            {
                forwardWalk = rightFoot.Descriptor.Bottom < leftFoot.Descriptor.Bottom;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadStep(StreamReader sr)
        {
            bool ret = false;
            try
            {
                // The step is added to the list only after all its frames parse, so a step that
                // fails partway is dropped.
                FootscanStep step = new FootscanStep();
                step.Descriptor = ReadStepDescriptor(sr);
                if (step.Descriptor != null)
                {
                    string[] content;
                    short val;
                    short max;
                    int sumPress;
                    int xPoints;
                    int yPoints;
                    int j;
                    // Values are parsed with a fixed decimal separator rather than the current
                    // culture's.
                    NumberFormatInfo provider = new NumberFormatInfo
                    {
                        NumberDecimalSeparator = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(5908)
                    };
                    // All per-frame arrays are sized from frameNo; Images starts with null entries
                    // that BuildFootBitmap fills.
                    step.pressures = new short[step.Descriptor.frameNo][,];
                    step.maxPressures = new short[step.Descriptor.frameNo];
                    step.Images = new System.Drawing.Bitmap[step.Descriptor.frameNo];
                    step.CoP = new Point[step.Descriptor.frameNo];
                    step.pressuresSum = new int[step.Descriptor.frameNo];
                    step.maxPressure = 0;
                    for (j = 0; j < step.Descriptor.frameNo; j++)
                    {
                        step.pressures[j] = new short[step.Descriptor.Height, step.Descriptor.Width];
                        // Each frame starts with a header line, which is read and skipped.
                        content = sr.ReadLine().Split(fieldseparator);
                        max = 0;
                        sumPress = xPoints = yPoints = 0;
                        for (int y = 0; y < step.Descriptor.Height; y++)
                        {
                            // One text line per sensor row, one value per column.
                            content = sr.ReadLine().Split(fieldseparator);
                            for (int x = 0; x < step.Descriptor.Width; x++)
                            {
                                // Pressures are stored as tenths in a short, truncated; "3.47"
                                // becomes 34.
                                val = step.pressures[j][y, x] = (short) (Convert.ToSingle(content[x], provider) * 10f);
                                if (val > max)
                                {
                                    max = val;
                                }
                                // Only positive readings count toward the sum and the moments used
                                // for the CoP.
                                if (val > 0)
                                {
                                    sumPress += val;
                                    xPoints += val * x;
                                    yPoints += val * y;
                                }
                            }
                        }
                        step.maxPressures[j] = max;
                        step.pressuresSum[j] = sumPress;
                        if (max > step.maxPressure)
                        {
                            step.maxPressure = max;
                        }
                        if (sumPress > 0)
                        {
                            // The weighted mean column and row are mapped to pixels, with 2 and 3
                            // being the centre of a 5 by 7 block. A single reading of 10 at column
                            // 3, row 4 gives xPoints 30, yPoints 40 and CoP (2 + 15, 3 + 28) =
                            // (17, 31). Row 0 ends up at the bottom of the bitmap, so Y counts up
                            // from the foot's bottom edge.
                            step.CoP[j] = new Point((2 + ((5 * xPoints) / sumPress)), (3 + ((7 * yPoints) / sumPress)));
                        }
                        else
                        {
                            // (-1, -1) marks a frame with no load; drawing and path code skip
                            // points whose X is negative.
                            step.CoP[j] = new Point(-1, -1);
                        }
                    }
                    // Runs once every CoP point of the step is set, before the step is added to
                    // the list.
                    step.BuidCoPGraphicsPath();
                    this.steps.Add(step);
                    if (step.maxPressure > this.maxPressure)
                    {
                        this.maxPressure = step.maxPressure;
                    }
                    ret = true;
                }
                return ret;
            }
            catch
            {
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private StepDescriptor ReadStepDescriptor(StreamReader sr)
        {
            StepDescriptor des = new StepDescriptor();
            try
            {
                string[] content = sr.ReadLine().Split(fieldseparator);
                // A line with no separator, such as a blank line between steps, is skipped once.
                if (content.Length < 2)
                {
                    content = sr.ReadLine().Split(fieldseparator);
                }
                // The foot field decides LeftRight by a fixed prefix; true counts as left here and
                // becomes StepKind.Left elsewhere.
                des.LeftRight = content[1].StartsWith(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(41772));
                if (des.LeftRight)
                {
                    numLStep++;
                }
                else
                {
                    numRStep++;
                }
                // The descriptor lines follow in a fixed order: StartFrame, frameNo, FrameRate,
                // xDim, yDim, Bottom, Left, Width, Height. Each value is taken from the second
                // field.
                content = sr.ReadLine().Split(fieldseparator);
                des.StartFrame = Convert.ToInt32(content[1]);
                content = sr.ReadLine().Split(fieldseparator);
                des.frameNo = Convert.ToInt32(content[1]);
                content = sr.ReadLine().Split(fieldseparator);
                des.FrameRate = Convert.ToInt32(content[1]);
                content = sr.ReadLine().Split(fieldseparator);
                des.xDim = Convert.ToInt32(content[1]);
                content = sr.ReadLine().Split(fieldseparator);
                des.yDim = Convert.ToInt32(content[1]);
                content = sr.ReadLine().Split(fieldseparator);
                des.Bottom = Convert.ToInt32(content[1]);
                content = sr.ReadLine().Split(fieldseparator);
                des.Left = Convert.ToInt32(content[1]);
                content = sr.ReadLine().Split(fieldseparator);
                des.Width = Convert.ToInt32(content[1]);
                content = sr.ReadLine().Split(fieldseparator);
                des.Height = Convert.ToInt32(content[1]);
                return des;
            }
            catch
            {
                // Null on any failure, including end of file; the left or right counter may
                // already have been incremented by then.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutTo(BinaryWriter bWriter)
        {
            // Writes the type, the step count and maxPressure as a short, then each step; GetFrom
            // reads them back in the same order.
            bWriter.Write((int) this.footscanType);
            bWriter.Write(this.steps.Count);
            bWriter.Write(this.maxPressure);
            foreach (FootscanStep step in this.steps)
            {
                step.PutTo(bWriter);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFrom(BinaryReader bReader, int version)
        {
            this.footscanType = (FootscanType) bReader.ReadInt32();
            int footCount = bReader.ReadInt32();
            this.maxPressure = bReader.ReadInt16();
            // Replaces any steps already loaded.
            this.steps.Clear();
            while (footCount > 0)
            {
                FootscanStep step = FootscanStep.CreateFrom(bReader);
                if (step == null)
                {
                    // A step that cannot be read stops reading, leaving fewer steps than the
                    // stored count.
                    break;
                }
                step.BuidCoPGraphicsPath();
                this.steps.Add(step);
                footCount--;
            }
            // The direction is recomputed from the loaded steps because it is not stored.
            this.DetectWalkDirection();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildColors(int nbColor)
        {
            int j = 0;
            // Entry 0 is the zero-pressure colour; entries 1 and up form the pressure ramp.
            this.colors = new System.Drawing.Color[nbColor];
            if (this.footPanel != null)
            {
                this.colors[0] = this.footPanel.BackColor;
            }
            else
            {
                this.colors[0] = System.Drawing.Color.Black;
            }
            // Hue falls from 240 to 50 degrees over the first 60% of the ramp, then from 50 to 0
            // over the rest. Saturation rises as 20t over the first 5%, so the lowest entries are
            // greyer. With 32 colours, entry 1 has t = 0.03125, hue about 230.1 and saturation
            // 0.625; entry 16 has hue about 81.7; entry 24 has hue 31.25.
            float bigHue = 240f;
            float smallHue = 50f;
            float intervHue = 0.6f;
            for (j = 1; j < nbColor; j++)
            {
                float t = ((float) j) / ((float) nbColor);
                this.colors[j] = HSL_to_RGB((t < intervHue) ? (bigHue - (((bigHue - smallHue) * t) / intervHue)) : ((smallHue / (1f - intervHue)) * (1f - t)), (t < 0.05f) ? (20f * t) : 1f, 0.5f);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Drawing.Color HSL_to_RGB(float hue, float sat, float lum)
        {
            float r = 0f;
            float q = 0f;
            float p = 0f;
            // Hue arrives in degrees and is scaled to 0..1.
            hue /= 360f;
            if (lum == 0f)
            {
                // Zero lightness is black whatever the hue.
                r = q = p = 0f;
            }
            else if (sat == 0f)
            {
                // Zero saturation gives grey at the given lightness.
                r = q = p = lum;
            }
            else
            {
                float high;
                // high and low bound the channel values; each channel is then placed between them
                // according to its hue offset.
                if (lum <= 0.5)
                {
                    high = (float) (lum * (1.0 + sat));
                }
                else
                {
                    high = (float) ((lum + sat) - (lum * sat));
                }
                float low = (float) ((2.0 * lum) - high);
                // Red, green and blue sample the hue at +1/3, 0 and -1/3 of the circle.
                float[] hues = new float[] { (float) (hue + 0.3333333333333333), hue, (float) (hue - 0.3333333333333333) };
                float[] color = new float[3];
                for (int i = 0; i < 3; i++)
                {
                    // Wraps each channel's hue back into 0..1.
                    if (hues[i] < 0f)
                    {
                        hues[i]++;
                    }
                    if (hues[i] > 1f)
                    {
                        hues[i]--;
                    }
                    // Rising, flat-high, falling and flat-low segments of the hue circle. Hue 0,
                    // saturation 1, lightness 0.5 gives high 1 and low 0: red at 1/3 lands in the
                    // high segment, green at 0 in the rising one with value 0, blue at 2/3 in the
                    // low one, so the result is (255, 0, 0).
                    if ((6.0 * hues[i]) < 1.0)
                    {
                        color[i] = low + (((high - low) * hues[i]) * 6f);
                    }
                    else if ((2.0 * hues[i]) < 1.0)
                    {
                        color[i] = high;
                    }
                    else if ((3.0 * hues[i]) < 2.0)
                    {
                        color[i] = low + ((((high - low) * (0.6666667f - hues[i])) * 6f));
                    }
                    else
                    {
                        color[i] = low;
                    }
                }
                r = color[0];
                q = color[1];
                p = color[2];
            }
            // Channels are truncated, so 1.0 becomes 255.
            return System.Drawing.Color.FromArgb((int) (255f * r), (int) (255f * q), (int) (255f * p));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildFilter(int nbCols, int nbRows)
        {
            // Called with the Filter width as nbCols and its height as nbRows; the kernel is
            // nbRows rows by nbCols columns, with w2f the centre row and h2f the centre column.
            int w2f = nbRows / 2;
            int h2f = nbCols / 2;
            // Distance from the centre to a corner, divided by 100, so a weight falls linearly
            // from 100 at the centre to 0 at that distance.
            float max0 = (float) Math.Sqrt((double) ((w2f * w2f) + (h2f * h2f))) / 100f;
            this.filter = new short[nbRows, nbCols];
            this.filterSum = 0;
            if (max0 != 0f)
            {
                for (int i = 0; i < nbRows; i++)
                {
                    for (int j = 0; j < nbCols; j++)
                    {
                        // For the default 9 wide by 13 high kernel, the centre is row 6, column 4
                        // and max0 is about 0.0721; the centre weighs 100, a corner 0, and row 6
                        // at column 0 (distance 4) weighs 44.
                        this.filterSum += this.filter[i, j] = (short) (100.0 - (Math.Sqrt((double) (((i - w2f) * (i - w2f)) + ((j - h2f) * (j - h2f)))) / ((double) max0)));
                    }
                }
            }
            else
            {
                // A 1 by 1 filter has no spread: one weight of 100, so smoothing leaves values
                // unchanged.
                this.filterSum = this.filter[0, 0] = 100;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReBuildFootBitmaps(bool async, int startFrame, int rate)
        {
            // Forces a full rebuild, unlike BuildFootBitmaps, which skips frames already cached.
            StopBuildThread();
            ClearImages();
            this.BuildFootBitmaps(async, startFrame, rate);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildFootBitmaps(bool async, int startFrame, int rate)
        {
            // Stored in fields because BuildBitmaps takes no arguments and may run on another
            // thread.
            this.buildStartFrame = startFrame;
            this.buildRate = rate;
            if (!async)
            {
                this.BuildBitmaps();
            }
            else if ((this.buildThread == null) || (this.buildThread.ThreadState != ThreadState.Running))
            {
                this.buildThread = new Thread(new ThreadStart(this.BuildBitmaps));
                this.buildThread.Start();
                Thread.Sleep(0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopBuildThread()
        {
            // Aborts and joins the builder so that no bitmap is written after the caller clears or
            // changes shared state.
            if ((this.buildThread != null) && (this.buildThread.ThreadState == ThreadState.Running))
            {
                this.buildThread.Abort();
                this.buildThread.Join();
                this.buildThread = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AreFootBitmapsBuilded(bool wait)
        {
            // Returns false when no builder thread exists, including after a synchronous build or
            // StopBuildThread; true when a started builder has finished.
            if (this.buildThread != null)
            {
                if (this.buildThread.ThreadState == ThreadState.Running)
                {
                    if (wait)
                    {
                        // Blocks until the builder ends.
                        this.buildThread.Join();
                        this.buildThread = null;
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildBitmaps()
        {
            this.footscanState = FootscanReasons.processing;
            if (this.FootscanHdl != null)
            {
                this.FootscanHdl(new FootscanEventArgs(this, FootscanReasons.processing));
            }
            foreach (FootscanStep step in this.steps)
            {
                // Builds every n-th frame, where n = FrameRate / buildRate: 500 frames per second
                // at rate 25 builds every 20th frame. A rate of 0, or one above FrameRate, builds
                // every frame.
                this.frameStep = (this.buildRate > 0) ? (step.Descriptor.FrameRate / this.buildRate) : 1;
                if (this.frameStep < 1)
                {
                    this.frameStep = 1;
                }
                // buildStartFrame is a frame index within each step, not an absolute frame.
                int i = this.buildStartFrame;
                while (i < step.Descriptor.frameNo)
                {
                    // Frames already cached are skipped and raise no event.
                    if (step.Images[i] == null)
                    {
                        this.BuildFootBitmap(step, i);
                        if (this.FootscanHdl != null)
                        {
                            this.FootscanHdl(new FootscanEventArgs(this, FootscanReasons.newImageCalculated));
                        }
                    }
                    i += this.frameStep;
                }
            }
            this.footscanState = FootscanReasons.ready;
            if (this.FootscanHdl != null)
            {
                this.FootscanHdl(new FootscanEventArgs(this, FootscanReasons.ready));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PressureVect> GetGlobalPressures()
        {
            // Builds the global CoP on first use with a ratio of 1, replacing any earlier ratio.
            if ((this.globalCoPs == null) || (this.globalTotPressures == null))
            {
                this.rollOffRatio = 1f;
                this.BuildCoP();
            }
            int len = (this.globalCoPs.Length < this.globalTotPressures.Length) ? this.globalCoPs.Length : this.globalTotPressures.Length;
            List<PressureVect> ret = new List<PressureVect>();
            for (int i = 0; i < len; i++)
            {
                // Frames with no load are left out, since their CoP comes from dividing by zero.
                if (this.globalTotPressures[i] > 0.0)
                {
                    // Dividing by rollOffRatio undoes the roll-off scaling, and X and Y are
                    // swapped back, so the point uses the same axes as the step CoPs (X lateral, Y
                    // along the plate).
                    ret.Add(new PressureVect(this.globalTotPressures[i], new Point((int) (this.globalCoPs[i].Y / this.rollOffRatio), (int) (this.globalCoPs[i].X / this.rollOffRatio)), StepKind.Global));
                }
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PressureVect GetGlobalPressureAt(double time)
        {
            if (this.steps.Count == 0)
            {
                return null;
            }
            if ((this.globalCoPs == null) || (this.globalTotPressures == null))
            {
                this.rollOffRatio = 1f;
                this.BuildCoP();
            }
            // Rounds to the nearest frame at the first step's rate: 123 ms at 100 frames per
            // second gives 12.
            int index = (int) (((time * this.FrameRate) / 1000.0) + 0.5);
            // Only the first step's offset is applied; the result is an absolute frame because the
            // global arrays start at frame 0.
            index -= this.steps[0].frameOffset;
            if ((index >= 0) && (index < this.globalTotPressures.Length))
            {
                return new PressureVect(this.globalTotPressures[index], new Point((int) (this.globalCoPs[index].Y / this.rollOffRatio), (int) (this.globalCoPs[index].X / this.rollOffRatio)), StepKind.Global);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PressureVect> GetPressuresAt(double time)
        {
            List<PressureVect> list = new List<PressureVect>();
            for (int i = 1; i <= this.steps.Count; i++)
            {
                FootscanStep step = this.steps[i - 1];
                // Rounded frame minus the step's offset and its StartFrame gives the index inside
                // the step: 500 ms at 100 frames per second with offset 10 and StartFrame 30 gives
                // 10.
                int imIndex = (int) (((time * step.Descriptor.FrameRate) / 1000.0) + 0.5) - step.frameOffset - step.Descriptor.StartFrame;
                if ((imIndex >= 0) && (imIndex < step.Descriptor.frameNo))
                {
                    Point visu = step.CoP[imIndex];
                    // Shifts the step-local CoP by the step's plate position, Left sensors * 5 and
                    // Bottom sensors * 7, into plate pixels. Frames with no load are still
                    // returned here, with a sum of 0.
                    visu.X += step.Descriptor.Left * 5;
                    visu.Y += step.Descriptor.Bottom * 7;
                    PressureVect vect = new PressureVect((double) step.pressuresSum[imIndex], visu, step.Descriptor.LeftRight ? StepKind.Left : StepKind.Right);
                    list.Add(vect);
                }
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PressureVect> GetPressuresForStep(int step)
        {
            // Unlike most other step methods, the step number here is 0-based.
            if ((step < 0) || (step >= this.steps.Count))
            {
                return null;
            }
            List<PressureVect> list = new List<PressureVect>();
            FootscanStep fpstep = this.steps[step];
            for (int i = 0; i < fpstep.Descriptor.frameNo; i++)
            {
                Point visu = fpstep.CoP[i];
                visu.X += fpstep.Descriptor.Left * 5;
                visu.Y += fpstep.Descriptor.Bottom * 7;
                // Frames with no load are left out.
                if (fpstep.pressuresSum[i] != 0)
                {
                    PressureVect vect;
                    vect = new PressureVect((double) fpstep.pressuresSum[i], visu, fpstep.Descriptor.LeftRight ? StepKind.Left : StepKind.Right);
                    list.Add(vect);
                }
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPosition(double time)
        {
            if (this.footPanel != null)
            {
                Graphics graphics;
                // Everything is drawn into an off-screen bitmap first and copied to the panel in
                // one DrawImage, so the panel never shows a half-drawn frame.
                Bitmap bitmap = new Bitmap(this.footPanel.Width, this.footPanel.Height);
                graphics = Graphics.FromImage(bitmap);
                graphics.Clear(this.footPanel.BackColor);
                for (int stepNo = 1; stepNo <= this.steps.Count; stepNo++)
                {
                    FootscanStep step = this.steps[stepNo - 1];
                    int imIndex = (int) (((time * step.Descriptor.FrameRate) / 1000.0) + 0.5) - step.frameOffset - step.Descriptor.StartFrame;
                    if ((imIndex >= 0) && (imIndex < step.Descriptor.frameNo))
                    {
                        // Overwritten by each visible step, so it ends up holding the index of the
                        // last visible step in the list.
                        this.currentFrame = imIndex;
                        this.BuildAndDrawStep(step, imIndex, graphics);
                    }
                    else
                    {
                        // Steps with no frame at this time are marked as not drawn so that Redraw
                        // skips them.
                        step.drawn = false;
                    }
                }
                if (this.drawRollOff && this.drawCoP)
                {
                    // The roll-off track and marker are drawn over the feet.
                    this.DrawRollOffAt(graphics, time);
                }
                graphics.Dispose();
                Graphics main = this.footPanel.CreateGraphics();
                main.DrawImage(bitmap, 0, 0);
                main.Dispose();
                bitmap.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReBuildFootFrame()
        {
            if (this.footPanel != null)
            {
                // Draws straight onto the panel and gives every step the same frame index; errors
                // for steps that lack that frame are swallowed by BuildAndDrawStep.
                Graphics graphics = this.footPanel.CreateGraphics();
                graphics.Clear(this.footPanel.BackColor);
                foreach (FootscanStep step in this.steps)
                {
                    this.BuildAndDrawStep(step, this.currentFrame, graphics);
                }
                graphics.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap GetFootImage(int step, int frame)
        {
            try
            {
                // 1-based step; a bad step number is caught and gives null.
                FootscanStep stepFoot = this.steps[step - 1];
                if ((frame >= 0) && (frame < stepFoot.Descriptor.frameNo))
                {
                    // The bitmap returned is the cached one in Images, so later ClearImages calls
                    // dispose it.
                    return this.BuildFootBitmap(stepFoot, frame);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap GetFootImage(int step, double time)
        {
            try
            {
                FootscanStep stepFoot = this.steps[step - 1];
                // Truncates rather than rounds, unlike SetPosition: 129 ms at 100 frames per
                // second gives frame 12 here but 13 there.
                int imIndex = (int) ((time * stepFoot.Descriptor.FrameRate) / 1000.0) - stepFoot.frameOffset - stepFoot.Descriptor.StartFrame;
                if ((imIndex >= 0) && (imIndex < stepFoot.Descriptor.frameNo))
                {
                    return this.BuildFootBitmap(this.steps[step - 1], imIndex);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap GetFootPanelImage()
        {
            return this.GetFootPanelImage(this.footPanel.BackColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap GetFootPanelImage(System.Drawing.Color backColor)
        {
            Bitmap bmp;
            // In roll-off mode the image uses the roll-off coordinate space; otherwise it uses the
            // panel's native size.
            if (!this.drawRollOff)
            {
                bmp = new Bitmap(this.nativePanelSize.Width, this.nativePanelSize.Height);
            }
            else
            {
                bmp = new Bitmap(this.origPanelSize.Width, this.origPanelSize.Height);
            }
            Graphics graphics = Graphics.FromImage(bmp);
            graphics.Clear(backColor);
            try
            {
                // Makes DrawStep lay out feet at native size with scale 1 instead of the panel's
                // current size.
                this.emulating = true;
                foreach (FootscanStep step in this.steps)
                {
                    // Re-renders what the panel last showed, using each step's last drawn frame.
                    if (step.drawn)
                    {
                        this.DrawStep(step, step.lastFrameDrawn, graphics);
                    }
                }
                if (this.drawRollOff && this.drawCoP)
                {
                    this.DrawRollOff(graphics, this.rollOffFrame);
                }
                graphics.Dispose();
                this.emulating = false;
                return bmp;
            }
            catch
            {
                // On any error the flag is reset, both objects are disposed and null is returned.
                this.emulating = false;
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (bmp != null)
                {
                    bmp.Dispose();
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap GetFootPanelImage(double time)
        {
            return this.GetFootPanelImage(time, this.footPanel.BackColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap GetFootPanelImage(double time, System.Drawing.Color backColor)
        {
            Bitmap bmp;
            if (!this.drawRollOff)
            {
                bmp = new Bitmap(this.nativePanelSize.Width, this.nativePanelSize.Height);
            }
            else
            {
                bmp = new Bitmap(this.origPanelSize.Width, this.origPanelSize.Height);
            }
            Graphics graphics = Graphics.FromImage(bmp);
            graphics.Clear(backColor);
            try
            {
                this.emulating = true;
                for (int stepNo = 1; stepNo <= this.steps.Count; stepNo++)
                {
                    FootscanStep step = this.steps[stepNo - 1];
                    // DrawStep uses the cached bitmap without building it, so the frames for this
                    // time must already be built or the method returns null.
                    int imIndex = (int) ((time * step.Descriptor.FrameRate) / 1000.0) - step.frameOffset - step.Descriptor.StartFrame;
                    if ((imIndex >= 0) && (imIndex < step.Descriptor.frameNo))
                    {
                        this.DrawStep(step, imIndex, graphics);
                    }
                }
                if (this.drawRollOff && this.drawCoP)
                {
                    this.DrawRollOffAt(graphics, time);
                }
                graphics.Dispose();
                this.emulating = false;
                return bmp;
            }
            catch
            {
                this.emulating = false;
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (bmp != null)
                {
                    bmp.Dispose();
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Redraw()
        {
            if (this.footPanel != null)
            {
                // Repaints each step's last drawn frame and the roll-off overlay directly on the
                // panel; the Paint and Resize handlers and several setters call it.
                Graphics graphics = this.footPanel.CreateGraphics();
                graphics.Clear(this.footPanel.BackColor);
                foreach (FootscanStep step in this.steps)
                {
                    if (step.drawn)
                    {
                        this.DrawStep(step, step.lastFrameDrawn, graphics);
                    }
                }
                if (this.drawRollOff && this.drawCoP)
                {
                    this.DrawRollOff(graphics, this.rollOffFrame);
                }
                graphics.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildAndDrawStep(FootscanStep step, int imIndex, Graphics graphics)
        {
            try
            {
                // Building first makes sure the cache entry DrawStep reads exists; errors are
                // swallowed so one bad step does not stop the others.
                this.BuildFootBitmap(step, imIndex);
                this.DrawStep(step, imIndex, graphics);
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private unsafe System.Drawing.Bitmap BuildFootBitmap(FootscanStep step, int imIndex)
        {
            int sensorsWide = step.Descriptor.Width;
            int sensorsHigh = step.Descriptor.Height;
            // 5 by 7 pixels per sensor plus one extra row and column; 10 by 20 sensors give a 51
            // by 141 bitmap.
            int subImageWidth = sensorsWide * 5 + 1;
            int subImageHeight = sensorsHigh * 7 + 1;
            Bitmap img = null;
            float colorScale;
            int h2f = this.maxColsInFilter / 2;
            int w2f = this.maxRowsInFilter / 2;
            // The working grids are padded by half the kernel on every side, so the convolution
            // never indexes outside them. With the 9 by 13 kernel, 51 by 141 becomes 59 by 153.
            int imageWidth = subImageWidth + (this.maxRowsInFilter - 1);
            int imageHeight = subImageHeight + (this.maxColsInFilter - 1);
            int val;
            int maxFilterResult = 0;
            short[,] sub = step.pressures[imIndex];
            short[,] Image5x7 = new short[imageHeight, imageWidth];
            short[,] ImageSensor = new short[imageHeight, imageWidth];
            try
            {
                // A cached frame is returned as is.
                if (step.Images[imIndex] != null)
                {
                    return step.Images[imIndex];
                }
                if (this.interpolate)
                {
                    for (int y = 0; y < sensorsHigh; y++)
                    {
                        for (int x = 0; x < sensorsWide; x++)
                        {
                            // Upper-left is the sensor itself; the other three are the next
                            // column, the next row and both. On the last row or column, missing
                            // neighbours take the sensor's own value.
                            short sensorUL = sub[y, x];
                            short sensorLL;
                            short sensorUR;
                            short sensorLR;
                            if (y < (sensorsHigh - 1))
                            {
                                sensorLL = sub[y + 1, x];
                                if (x < (sensorsWide - 1))
                                {
                                    sensorUR = sub[y, x + 1];
                                    sensorLR = sub[y + 1, x + 1];
                                }
                                else
                                {
                                    sensorLR = sensorUR = sensorUL;
                                }
                            }
                            else
                            {
                                sensorLR = sensorLL = sensorUL;
                                if (x < (sensorsWide - 1))
                                {
                                    sensorUR = sub[y, x + 1];
                                }
                                else
                                {
                                    sensorUR = sensorUL;
                                }
                            }
                            for (int pixy = 0; pixy < 7; pixy++)
                            {
                                // nearTop is 100 at pixel row 0 and falls to 14 at row 6;
                                // nearBottom rises from 0. The squared values combine into
                                // distance-like weights per corner.
                                int nearTop = (100 * (7 - pixy)) / 7;
                                int nearBottom = (100 * pixy) / 7;
                                nearTop *= nearTop;
                                nearBottom *= nearBottom;
                                for (int pixx = 0; pixx < 5; pixx++)
                                {
                                    int nearLeft = ((5 - pixx) * 100) / 5;
                                    int nearRight = (pixx * 100) / 5;
                                    nearLeft *= nearLeft;
                                    nearRight *= nearRight;
                                    // At pixel (0, 0) the weights are UL 141, UR 100, LL 100 and
                                    // LR 0, so the pixel is (141 * UL + 100 * UR + 100 * LL) /
                                    // 341.
                                    int weightUL = (int) Math.Sqrt((double) (nearLeft + nearTop));
                                    int weightUR = (int) Math.Sqrt((double) (nearRight + nearTop));
                                    int weightLL = (int) Math.Sqrt((double) (nearLeft + nearBottom));
                                    int weightLR = (int) Math.Sqrt((double) (nearRight + nearBottom));
                                    val = (weightUL * sensorUL) + (weightUR * sensorUR) + (weightLL * sensorLL) + (weightLR * sensorLR);
                                    val /= weightUL + weightUR + weightLL + weightLR;
                                    // The block for sensor (x, y) starts at column w2f + 5x, row
                                    // h2f + 7y, inside the padding.
                                    Image5x7[h2f + ((y * 7) + pixy), (w2f + (x * 5)) + pixx] = (short) val;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int y = 0; y < sensorsHigh; y++)
                    {
                        for (int x = 0; x < sensorsWide; x++)
                        {
                            // Without interpolation, each sensor fills its 5 by 7 block with one
                            // value.
                            val = sub[y, x];
                            for (int pixy = 0; pixy < 7; pixy++)
                            {
                                for (int pixx = 0; pixx < 5; pixx++)
                                {
                                    Image5x7[h2f + ((y * 7) + pixy), (w2f + (x * 5)) + pixx] = (short) val;
                                }
                            }
                        }
                    }
                }
                // Only cells inside the padding are filtered; each output is the kernel-weighted
                // average of its neighbourhood. With a 1 by 1 kernel the output equals the input.
                for (int y = h2f; y < (imageHeight - h2f); y++)
                {
                    for (int x = w2f; x < (imageWidth - w2f); x++)
                    {
                        val = 0;
                        for (int filtery = -h2f; filtery <= h2f; filtery++)
                        {
                            for (int filterx = -w2f; filterx <= w2f; filterx++)
                            {
                                val += this.filter[filtery + h2f, filterx + w2f] * Image5x7[y + filtery, x + filterx];
                            }
                        }
                        ImageSensor[y, x] = (short) (val / this.filterSum);
                        val = ImageSensor[y, x];
                        if (val > maxFilterResult)
                        {
                            maxFilterResult = val;
                        }
                    }
                }
                img = new Bitmap(subImageWidth, subImageHeight, PixelFormat.Format24bppRgb);
                // The frame's filtered peak maps to (colors - 1) * frameMax / globalMax. With 32
                // colours, frame max 200, global max 400 and filtered peak 150, the scale is about
                // 0.103 and the peak gets index 15, half the palette.
                if (maxFilterResult != 0)
                {
                    colorScale = ((float) (this.colors.Length - 1)) * ((float) step.maxPressures[imIndex]) / (this.maxPressure * maxFilterResult);
                }
                else
                {
                    colorScale = 1f;
                }
                BitmapData bmp = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                rgb32Pixel* rgba32 = (rgb32Pixel*)((void*) bmp.Scan0);
                int row = h2f;
                // Writing starts at the bottom line and moves up, so sensor row 0 ends at the
                // bottom of the image.
                int line = subImageHeight - 1;
                while (row < (imageHeight - h2f))
                {
                    rgb32Pixel* rgb32 = rgba32 + (line * img.Width);
                    int col = w2f;
                    while (col < (imageWidth - w2f))
                    {
                        int colorIndex = (int) (ImageSensor[row, col] * colorScale);
                        // Clamps to the last index of a 256-entry palette.
                        if (colorIndex > 0xff)
                        {
                            colorIndex = 0xff;
                        }
                        (*rgb32).alpha = 0xff;
                        (*rgb32).red = this.colors[colorIndex].R;
                        (*rgb32).green = this.colors[colorIndex].G;
                        (*rgb32).blue = this.colors[colorIndex].B;
                        rgb32++;
                        col++;
                    }
                    row++;
                    line--;
                }
                img.UnlockBits(bmp);
                // Black pixels become transparent; colour 0 is black when there is no panel, and
                // the ramp colours (lightness 0.5) are never black.
                img.MakeTransparent(System.Drawing.Color.Black);
                // The cache keeps the bitmap, so callers share this instance.
                step.Images[imIndex] = img;
            }
            catch
            {
            }
            // Errors are swallowed; the result may be null.
            return img;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildCoP()
        {
            // Finds the span of frames covered by any step.
            this.minStepFrame = 0x7fffffff;
            this.maxStepFrame = 0;
            foreach (FootscanStep step in this.steps)
            {
                int firstFrame = step.Descriptor.StartFrame;
                if (firstFrame < this.minStepFrame)
                {
                    this.minStepFrame = firstFrame;
                }
                if ((step.Descriptor.frameNo + firstFrame) > this.maxStepFrame)
                {
                    this.maxStepFrame = step.Descriptor.frameNo + firstFrame;
                }
            }
            // The arrays start at frame 0, so frames before the first step exist with no load.
            this.totalFrames = this.maxStepFrame + 1;
            this.globalCoPs = new Point[this.totalFrames];
            this.globalTotPressures = new double[this.totalFrames];
            for (int i = 0; i < this.totalFrames; i++)
            {
                double totalPressure = 0.0;
                double copX = 0.0;
                double copY = 0.0;
                foreach (FootscanStep step in this.steps)
                {
                    // Only steps active at frame i contribute, each weighted by its own pressure
                    // sum.
                    if ((i >= step.Descriptor.StartFrame) && (i < (step.Descriptor.frameNo + step.Descriptor.StartFrame)))
                    {
                        int index = i - step.Descriptor.StartFrame;
                        totalPressure += step.pressuresSum[index];
                        // Walking forward, CoPs become plate pixels by adding the step's position;
                        // otherwise each CoP is mirrored inside its step's own box.
                        if (this.forwardWalk)
                        {
                            copY += (step.CoP[index].Y + (step.Descriptor.Bottom * 7)) * step.pressuresSum[index];
                            copX += (step.CoP[index].X + (step.Descriptor.Left * 5)) * step.pressuresSum[index];
                        }
                        else
                        {
                            copY += ((((step.Descriptor.Bottom + step.Descriptor.Height) * 7) - step.CoP[index].Y) * step.pressuresSum[index]);
                            copX += ((((step.Descriptor.Left + step.Descriptor.Width) * 5) - step.CoP[index].X) * step.pressuresSum[index]);
                        }
                    }
                }
                // Axes are swapped, so X comes from the position along the plate and Y from the
                // lateral one, then scaled by rollOffRatio. One step with Bottom 10, CoP.Y 31 and
                // sum 50 gives copY = (31 + 70) * 50 = 5050 and X = 101 at ratio 1.
                this.globalCoPs[i].X = (int) ((copY * this.rollOffRatio) / totalPressure);
                this.globalCoPs[i].Y = (int) ((copX * this.rollOffRatio) / totalPressure);
                this.globalTotPressures[i] = totalPressure;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildRollOffPath()
        {
            // Rebuilt from scratch each time from the current globalCoPs.
            this.rollOffPath = new GraphicsPath();
            if (this.rollOffToTheRight)
            {
                for (int i = 1; i < this.globalCoPs.Length; i++)
                {
                    // Consecutive frames are joined only when both points have a non-negative X.
                    if ((this.globalCoPs[i].X >= 0) && (this.globalCoPs[i - 1].X >= 0))
                    {
                        this.rollOffPath.AddLine(this.globalCoPs[i - 1].X, this.globalCoPs[i - 1].Y, this.globalCoPs[i].X, this.globalCoPs[i].Y);
                    }
                }
            }
            else
            {
                int width = this.origPanelSize.Width;
                int height = this.origPanelSize.Height;
                for (int i = 1; i < this.globalCoPs.Length; i++)
                {
                    if ((this.globalCoPs[i].X >= 0) && (this.globalCoPs[i - 1].X >= 0))
                    {
                        // The mirrored track is the same path turned 180 degrees inside the
                        // roll-off coordinate space.
                        this.rollOffPath.AddLine(width - this.globalCoPs[i - 1].X, height - this.globalCoPs[i - 1].Y, width - this.globalCoPs[i].X, height - this.globalCoPs[i].Y);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawRollOffAt(Graphics graph, double time)
        {
            FootscanStep step = this.steps[0];
            // Rounded frame at the first step's rate minus its offset, kept so that later redraws
            // show the marker at the same frame.
            this.rollOffFrame = (int) (((time * step.Descriptor.FrameRate) / 1000.0) + 0.5) - step.frameOffset;
            this.DrawRollOff(graph, this.rollOffFrame);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetTotalPressure(int index)
        {
            FootscanStep step = this.steps[0];
            // index is a frame on the recording's clock; the first step's offset turns it into an
            // absolute frame. BuildCoP must have run, and the result is NaN outside the covered
            // range.
            int frame = index - step.frameOffset;
            if ((frame >= this.minStepFrame) && (frame <= this.maxStepFrame))
            {
                return this.globalTotPressures[frame];
            }
            return double.NaN;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetTotalPressure(double time)
        {
            FootscanStep step = this.steps[0];
            int index = (int) (((time * step.Descriptor.FrameRate) / 1000.0) + 0.5) - step.frameOffset;
            if ((index >= this.minStepFrame) && (index <= this.maxStepFrame))
            {
                return this.globalTotPressures[index];
            }
            return double.NaN;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawRollOff(Graphics graph, int index)
        {
            if (this.footPanel != null)
            {
                // If the mutex is not free within 10 ms, the overlay is skipped for this draw.
                if (mutex.WaitOne(10))
                {
                    // Drawing uses roll-off coordinates; the container is opened with the current
                    // panel bounds and that size.
                    Rectangle fillRect = new System.Drawing.Rectangle(0, 0, this.origPanelSize.Width, this.origPanelSize.Height);
                    Rectangle boundsRect = new System.Drawing.Rectangle(0, 0, this.footPanel.Size.Width, this.footPanel.Size.Height);
                    GraphicsContainer state = GraphicsContainers.Begin(graph, boundsRect, fillRect);
                    graph.DrawPath(this.CoP_rollOff_line, this.rollOffPath);
                    // The marker is drawn only for a frame in range whose CoP has a non-negative
                    // X.
                    if ((index >= this.minStepFrame) && ((index <= this.maxStepFrame) && (this.globalCoPs[index].X >= 0)))
                    {
                        // Outer ring radius 4 (diameter 8), inner ring radius 2 (diameter 4).
                        int ra = this.bigPointerSize << 1;
                        if (this.rollOffToTheRight)
                        {
                            graph.DrawEllipse(this.background_line, this.globalCoPs[index].X - ra, this.globalCoPs[index].Y - ra, ra << 1, ra << 1);
                            ra = this.smallPointerSize << 1;
                            graph.DrawEllipse(this.background_line_edge, this.globalCoPs[index].X - ra, this.globalCoPs[index].Y - ra, ra << 1, ra << 1);
                        }
                        else
                        {
                            // Mirrored to match the mirrored track.
                            graph.DrawEllipse(this.background_line, (this.origPanelSize.Width - this.globalCoPs[index].X) - ra, (this.origPanelSize.Height - this.globalCoPs[index].Y) - ra, ra << 1, ra << 1);
                            ra = this.smallPointerSize << 1;
                            graph.DrawEllipse(this.background_line_edge, (this.origPanelSize.Width - this.globalCoPs[index].X) - ra, (this.origPanelSize.Height - this.globalCoPs[index].Y) - ra, ra << 1, ra << 1);
                        }
                    }
                    graph.EndContainer(state);
                    mutex.ReleaseMutex();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawStep(FootscanStep step, int imIndex, Graphics graph)
        {
            // Reads the cache without building, so the frame must already be built.
            Bitmap img = step.Images[imIndex];
            System.Drawing.Size size = this.footPanel.Size;
            float scaleX;
            float scaleY;
            Rectangle dest;
            StepDescriptor descr = step.Descriptor;
            int footHeight = descr.Height * 7;
            if (this.drawRollOff)
            {
                scaleX = ((float) size.Width) / ((float) this.origPanelSize.Width);
                scaleY = ((float) size.Height) / ((float) this.origPanelSize.Height);
                // A copy is rotated so the cached bitmap keeps its orientation.
                Bitmap rotImg = new Bitmap(img);
                if (this.forwardWalk)
                {
                    if (this.rollOffToTheRight)
                    {
                        // Plate row offset (Bottom * 7) becomes x and column offset (Left * 5)
                        // becomes y, with width and height swapped, matching the 90-degree turn
                        // and BuildCoP's axis swap.
                        dest = new System.Drawing.Rectangle((int) (descr.Bottom * 7 * this.rollOffRatio * scaleX), (int) (descr.Left * 5 * this.rollOffRatio * scaleY), (int) (img.Height * this.rollOffRatio * scaleX), (int) (img.Width * this.rollOffRatio * scaleY));
                        rotImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    }
                    else
                    {
                        // For a leftward roll-off the foot is anchored from the far corner and
                        // turned the other way.
                        dest = new System.Drawing.Rectangle(size.Width - (int) ((descr.Bottom + descr.Height) * 7 * this.rollOffRatio * scaleX), size.Height - (int) ((descr.Left + descr.Width) * 5 * this.rollOffRatio * scaleY), (int) (img.Height * this.rollOffRatio * scaleX), (int) (img.Width * this.rollOffRatio * scaleY));
                        rotImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    }
                }
                else if (!this.rollOffToTheRight)
                {
                    // Walking the other way reverses which rotation each roll-off direction uses.
                    dest = new System.Drawing.Rectangle(size.Width - (int) ((descr.Bottom + descr.Height) * 7 * this.rollOffRatio * scaleX), size.Height - (int) ((descr.Left + descr.Width) * 5 * this.rollOffRatio * scaleY), (int) (img.Height * this.rollOffRatio * scaleX), (int) (img.Width * this.rollOffRatio * scaleY));
                    rotImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                else
                {
                    dest = new System.Drawing.Rectangle((int) (descr.Bottom * 7 * this.rollOffRatio * scaleX), (int) (descr.Left * 5 * this.rollOffRatio * scaleY), (int) (img.Height * this.rollOffRatio * scaleX), (int) (img.Width * this.rollOffRatio * scaleY));
                    rotImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
                }
                graph.DrawImage(rotImg, dest);
            }
            else
            {
                scaleX = ((float) size.Width) / ((float) this.nativePanelSize.Width);
                scaleY = ((float) size.Height) / ((float) this.nativePanelSize.Height);
                if (this.panelFocus)
                {
                    // y is measured from the plate's top: (yDim - Height - Bottom) sensors,
                    // because Bottom counts from the plate's bottom.
                    dest = new System.Drawing.Rectangle((int) (descr.Left * 5 * scaleX), (int) ((descr.yDim - descr.Height - descr.Bottom) * 7 * scaleY), (int) (img.Width * scaleX), (int) (img.Height * scaleY));
                }
                else
                {
                    int xOffset = 0;
                    if (!this.emulating)
                    {
                        if (!descr.LeftRight)
                        {
                            // Left feet are centred in the left half and right feet in the right
                            // half. On a 400 by 300 panel at native size, a 51 by 141 image goes
                            // to x 74 (left) or 274 (right), y 79.
                            xOffset = this.footPanel.Width / 2;
                        }
                        dest = new System.Drawing.Rectangle((int) (xOffset + (((this.footPanel.Width / 2) - (img.Width * scaleX)) / 2f)), (int) ((this.footPanel.Height - (img.Height * scaleY)) / 2f), (int) (img.Width * scaleX), (int) (img.Height * scaleY));
                    }
                    else
                    {
                        // Off-screen rendering ignores the live panel size and uses native pixels.
                        scaleX = scaleY = 1f;
                        if (!descr.LeftRight)
                        {
                            xOffset = this.nativePanelSize.Width / 2;
                        }
                        dest = new System.Drawing.Rectangle(xOffset + (((this.nativePanelSize.Width / 2) - img.Width) / 2), (this.nativePanelSize.Height - img.Height) / 2, img.Width, img.Height);
                    }
                }
                graph.DrawImage(img, dest);
            }
            if (this.drawCoP && !this.drawRollOff)
            {
                // Maps the foot's pixel box, without the extra row and column, onto the
                // destination rectangle, so the trace scales with the foot.
                Rectangle srcRect = new System.Drawing.Rectangle(0, 0, descr.Width * 5, descr.Height * 7);
                GraphicsContainer state = GraphicsContainers.Begin(graph, dest, srcRect);
                graph.DrawPath(this.CoP_rollOff_line, step.CoPGraphicsPath);
                if (step.CoP[imIndex].X >= 0)
                {
                    // Y is flipped with footHeight because CoP.Y counts up from the foot's bottom
                    // edge.
                    graph.DrawEllipse(this.background_line, step.CoP[imIndex].X - this.bigPointerSize, (footHeight - step.CoP[imIndex].Y) - this.bigPointerSize, this.bigPointerSize << 1, this.bigPointerSize << 1);
                    graph.DrawEllipse(this.background_line_edge, step.CoP[imIndex].X - this.smallPointerSize, (footHeight - step.CoP[imIndex].Y) - this.smallPointerSize, this.smallPointerSize << 1, this.smallPointerSize << 1);
                }
                graph.EndContainer(state);
            }
            // Recorded so that Redraw and GetFootPanelImage can repeat this frame.
            step.drawn = true;
            step.lastFrameDrawn = imIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EraseStep(FootscanStep step)
        {
            Rectangle dest;
            if (step.drawn)
            {
                // Clears the rectangle the step occupied, using the same placement as DrawStep
                // outside roll-off and off-screen rendering.
                Graphics graph = this.footPanel.CreateGraphics();
                Bitmap img = step.Images[step.lastFrameDrawn];
                System.Drawing.Size size = this.footPanel.Size;
                StepDescriptor descr = step.Descriptor;
                float scaleX = ((float) size.Width) / ((float) this.nativePanelSize.Width);
                float scaleY = ((float) size.Height) / ((float) this.nativePanelSize.Height);
                if (this.panelFocus)
                {
                    dest = new System.Drawing.Rectangle((int) (descr.Left * 5 * scaleX), (int) ((descr.yDim - descr.Height - descr.Bottom) * 7 * scaleY), (int) (img.Width * scaleX), (int) (img.Height * scaleY));
                }
                else
                {
                    int xOffset = 0;
                    if (!descr.LeftRight)
                    {
                        xOffset = this.footPanel.Width / 2;
                    }
                    dest = new System.Drawing.Rectangle((int) (xOffset + ((((this.footPanel.Width / 2) - (img.Width * scaleX))) / 2f)), (int) ((this.footPanel.Height - (img.Height * scaleY)) / 2f), (int) (img.Width * scaleX), (int) (img.Height * scaleY));
                }
                SolidBrush brush2 = new SolidBrush(this.footPanel.BackColor);
                graph.FillRectangle(brush2, dest);
                brush2.Dispose();
                graph.Dispose();
                step.drawn = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFootPanelResize(object sender, EventArgs e)
        {
            // Any resize repaints at the new scale from the last drawn frames.
            Redraw();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFootPanelPaint(object sender, PaintEventArgs e)
        {
            // Repaints from the last drawn frames whenever the panel is invalidated.
            Redraw();
        }
    }
}
