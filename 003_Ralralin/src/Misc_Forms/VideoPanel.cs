/*
 * Displays video from either a capture graph or a player object, and draws analysis overlays on
 * top of it: measures, foot pressures, centre-of-pressure marks, projector axes, 3D points and
 * kinegrams. DrawMeasures is the overlay entry point. Each drawing step calls PrepareForEditing,
 * which obtains an overlay device context from the player the first time in a pass and caches
 * Graphics wrappers for the rest of that pass. After all layers are drawn, DrawMeasures hands the
 * overlay to the player through PrepareToBlend and discards the wrappers, so the next pass starts
 * fresh. The visibility properties store a flag and call Refresh. In capture mode, a worker thread
 * started by UpdateCameraPanelBegin polls the capture graph for frames and paints them straight
 * onto the panel until UpdateCameraPanelEnd stops it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;

using Ralralin.Document_Forms;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.Pressures;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.Measure;
using Ralralin.DocClasses;
using Ralralin.Pref;

using System.Threading;
using NR4B;
using DraleTix;
using System.Runtime.CompilerServices;

namespace Ralralin
{
    public partial class VideoPanel : Panel, ICineContainer, IVideoPanel
    {
        /// <summary>
        /// Resizes the panel to the native video size times videoScale, then asks the active source
        /// to fit itself to the panel. The capture graph is checked before the player. Casting to
        /// int truncates: 640x480 at 1.5 gives 960x720, and 641 at 1.5 gives 961 rather than 961.5.
        /// With neither source set, the size is left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSizeToScaledNativeSize(float videoScale)
        {
            Size s;
            if (_captureGraph != null)
            {
                s = _captureGraph.GetVideoSize();
                this.Size = new Size((int)(s.Width * videoScale), (int)(s.Height * videoScale));
                _captureGraph.FitToContainer(this);
            }
            else if (m_DsPlayerQuartz != null)
            {
                s = m_DsPlayerQuartz.GetVideoSize();
                this.Size = new Size((int)(s.Width * videoScale), (int)(s.Height * videoScale));
                m_DsPlayerQuartz.FitToContainer(this);
            }
        }

        /// <summary>
        /// Unlike SetSizeToScaledNativeSize, this checks the player before the capture graph. Any
        /// exception from either source is swallowed and reported as null, just as when no source
        /// exists, so callers cannot tell a failure from an absent source.
        /// </summary>
        public Bitmap CurrentImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    if (m_DsPlayerQuartz != null)
                        return m_DsPlayerQuartz.GetCurrentImage();
                    else if (_captureGraph != null)
                        return _captureGraph.GetCurrentImage();
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }



        /// <summary>
        /// Looks up the projector for this panel's video id. A null result is what
        /// HasVideoProjector and the pressure drawing methods use to skip their work.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IVideoProjector getActiveProjector()
        {
            return _document.FindProjector(m_VideoId);
        }

        public bool HasVideoProjector
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return getActiveProjector() != null; }
        }

        /// <summary>
        /// This setter and the similar ones below store the flag and call Refresh, which repaints
        /// through OnPaint at once.
        /// </summary>
        public bool VideoProjectorsVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_VideoProjectorsVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            { 
                m_VideoProjectorsVisible = value;
                Refresh();
            }
        }

        public bool PressuresAndFPressurePlatesVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_PressuresAndFPressurePlatesVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            {
                m_PressuresAndFPressurePlatesVisible = value;
                Refresh();
            }
        }

        public bool AllPressuresVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_AllPressuresVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            { 
                m_AllPressuresVisible = value;
                Refresh();
            }
        }

        /// <summary>
        /// The getter reports only the SCC flag, but the setter drives both. In
        /// DrawPressureAndPressurePlates the DCC flag draws the centre-of-pressure dot and the SCC
        /// flag draws the per-step centre-of-pressure lines.
        /// </summary>
        public bool CoPVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ShowSccCoP; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_ShowSccCoP = m_ShowDccCoP = value;
                Refresh();
            }
        }

        public bool EndPressuresLinesVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_EndPressuresLinesVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            { 
                m_EndPressuresLinesVisible = value;
                Refresh();
            }
        }

        public bool CurrPressuresVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_CurrPressuresVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            { 
                m_CurrPressuresVisible = value;
                Refresh();
            }
        }

        /// <summary>
        /// The four cached left/right step path lists were projected under the old vertical rule.
        /// Setting them to null makes DrawAllPressures and DrawEndPLines rebuild them on their next
        /// call. The centre-of-pressure line caches are not reset here.
        /// </summary>
        public bool EnforceVerticalPressures
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_EnforceVerticalPressures; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            { 
                m_EnforceVerticalPressures = value;
                m_LeftStepsPaths = m_RightStepsPaths = null;
                m_LeftStepsLinesPaths = m_RightStepsLinesPaths = null;
                Refresh();
            }
        }

        public bool AllKinegramsVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_AllKinegramsVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_AllKinegramsVisible = value;
                Refresh();
            }
        }

        public bool TrajectoriesVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_TrajectoriesVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_TrajectoriesVisible = value;
                Refresh();
            }
        }

        /// <summary>
        /// Uses RepaintMeasures rather than Refresh. In DrawMeasures this flag makes trajectories
        /// and kinegrams receive -1 instead of the current time.
        /// </summary>
        public bool FullDurationTrajAndKine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_FullDurationTrajAndKine; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_FullDurationTrajAndKine = value;
                RepaintMeasures(true);
            }
        }

        public bool AnimatedKinegramVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_AnimatedKinegramVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_AnimatedKinegramVisible = value;
                Refresh();
            }
        }

        public bool MarkersAtImVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_MarkersAtImVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_MarkersAtImVisible = value;
                Refresh();
            }
        }

        public bool KineAtImVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_KineAtImVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_KineAtImVisible = value;
                Refresh();
            }
        }

        public bool DynMeasuresAtImVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_DynMeasuresAtImVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_DynMeasuresAtImVisible = value;
                Refresh();
            }
        }

        /// <summary>
        /// Returns null while _Voie3d is not set, so callers must handle null.
        /// </summary>
        public CData2DAccess Data2DAccess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { if (_Voie3d == null) return null;  else return _Voie3d.data2DAccess; }
        }


        /// <summary>
        /// Expects _captureGraph to be set, since it is dereferenced directly. It allocates a
        /// 24-bit frame buffer at the native capture size, clears the stop flag before starting
        /// UpdateImage, and keeps the thread in m_thr so UpdateCameraPanelEnd can stop it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateCameraPanelBegin()
        {
            Size s = _captureGraph.GetVideoSize();
            m_img = new System.Drawing.Bitmap(s.Width, s.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            m_thr = new System.Threading.Thread(this.UpdateImage);
            m_thrterm = false;
            m_thr.Start();
        }

        /// <summary>
        /// Stores the latency first, so the worker thread uses it from its very first sleep.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateCameraPanelBegin(int refreshLatency)
        {
            RefreshLatency = refreshLatency;
            UpdateCameraPanelBegin();
        }
        /// <summary>
        /// Does nothing, not even the callback switch, unless the worker thread is alive. It puts
        /// the capture callback back into FirstSampleCallback mode and raises the stop flag. With
        /// waitEnd true it blocks until UpdateImage returns; otherwise the thread may still finish
        /// one iteration after m_thr is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateCameraPanelEnd(bool waitEnd)
        {
            if (m_thr != null && m_thr.IsAlive)
            {
                if (_captureGraph != null) _captureGraph.SetCallback(CallbackModes.FirstSampleCallback);
                m_thrterm = true;
                if (waitEnd)
                    m_thr.Join();
                m_thr = null;
            }
        }
        /// <summary>
        /// Runs on the worker thread. Each round sleeps m_RefreshLatency ms, asks the graph for the
        /// latest frame, waits until it has been copied into m_img, and draws it stretched to the
        /// current panel size through a Graphics created for this one frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateImage()
        {
            while (!m_thrterm)
            {
                if (m_img != null && _captureGraph != null)
                {
                    System.Threading.Thread.Sleep(m_RefreshLatency);
                    _captureGraph.RequestLastImage(m_img);
                    while (!m_thrterm && _captureGraph != null && !_captureGraph.GetLastImage(m_img)) Thread.Sleep(0);
                    // Checked again because a stop may have been requested during the wait, and no
                    // frame should be drawn after it.
                    if (!m_thrterm)
                    {
                        System.Drawing.Graphics gr = this.CreateGraphics();
                        gr.DrawImage((System.Drawing.Image)m_img, 0, 0, this.Width, this.Height);
                        gr.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Left empty so no background fill is painted over the area the video and overlays occupy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// The placeholder wins over any video. In capture mode the graph repaints only with the
        /// QuartzVMR7_or_EVR renderer type; with any other renderer nothing is repainted here.
        /// Without a capture graph, painting goes through UpdateZoom.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_NoImage)
                DrawNoImage();
            else if (_captureGraph != null)
            {
                if (Preferences.Capture.CaptureRendererType == RendererTypes.QuartzVMR7_or_EVR)
                    _captureGraph.RepaintVideo();
            }
            else UpdateZoom();
        }

        /// <summary>
        /// Only the player is repainted, and only while the placeholder is not showing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RepaintVideo()
        {
            if (!m_NoImage && m_DsPlayerQuartz != null)
                m_DsPlayerQuartz.RepaintVideo();
        }



        /// <summary>
        /// Draws the camera-unavailable picture and a 36pt bold warning, both centred: a 200-pixel
        /// image in an 800-pixel panel lands at x = 300. The text uses LightCoral at alpha 180.
        /// Setting m_NoImage makes OnPaint keep redrawing this placeholder, and makes DrawMeasures
        /// repaint the video once before drawing overlays.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawNoImage()
        {
            Graphics g = this.CreateGraphics();
            g.Clear(this.FindForm().BackColor);
            Image img = Resources.Camera_unavailable;
            g.DrawImageUnscaled(img, (this.Width - img.Width) / 2, (this.Height - img.Height) / 2);
            img.Dispose();

            Font f = new Font(FontFamily.GenericSansSerif, 36, FontStyle.Bold);
            string s = Utilities.GetString(CategoryMess.Warning, "No_Screen_Camera");
            SizeF sz = g.MeasureString(s, f);
            int x = (int)(this.Width - sz.Width) / 2;
            int y = (int)(this.Height - sz.Height) / 2;
            SolidBrush sb = new SolidBrush(Color.FromArgb(180, Color.LightCoral));
            g.DrawString(s, f, sb, x, y);
            sb.Dispose();
            f.Dispose();

            g.Dispose();
            m_NoImage = true;
        }

        /// <summary>
        /// Draws every enabled overlay layer for timeValue, in stacking order: measures, the
        /// pressure summary, projector axes, 3D points, current pressures, then trajectories,
        /// kinegrams and the animated kinegram. The first step to need the overlay surface creates
        /// it through PrepareForEditing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawMeasures(float timeValue)
        {
            // A call that arrives while another is still inside this method returns without
            // drawing. The counter is decremented only at the very end.
            if (m_RepaintLock > 0)
                return;
            else
                Interlocked.Increment(ref m_RepaintLock);

            // Requires the player to exist. The video is repainted once to cover the no-image
            // placeholder before overlays go on top of it.
            if (m_NoImage) m_DsPlayerQuartz.RepaintVideo();
            m_NoImage = false;

            PaintAllMeasures(timeValue);

            if (m_PressuresAndFPressurePlatesVisible)
                DrawPressureAndPressurePlates();

            if (m_VideoProjectorsVisible)
                DrawVideoProjector(getActiveProjector(), Point.Empty);

            if (m_Data3D.Count > 0)
                DrawData3D();

            if (m_PressuresAndFPressurePlatesVisible)
                DrawCurrentPressures(timeValue);

            // -1 asks the trajectory and kinegram drawers for the full duration instead of a
            // single instant.
            float tVal = m_FullDurationTrajAndKine ? -1 : timeValue;
            if (m_TrajectoriesVisible)
                DrawTrajectories(tVal);
            if (m_AllKinegramsVisible)
                DrawKinegrams(tVal);
            if (m_AnimatedKinegramVisible)
            {
                if (m_MarkersAtImVisible)
                    DrawAnimKinMarkers(timeValue);
                if (m_KineAtImVisible)
                    DrawAnimKinKinema(timeValue);
                if (m_DynMeasuresAtImVisible)
                    DrawAnimKinDynMeas(timeValue);
            }

            // A non-zero overlay DC means PrepareForEditing obtained one. The overlay is blended
            // using the transparency preference and the video size it was created with.
            if(m_Play3DView != IntPtr.Zero)
                m_DsPlayerQuartz.PrepareToBlend(m_Play3DView, true, Preferences.Play.OverlayTransparency, m_VideoSize.Width, m_VideoSize.Height);

            // m_Gr is set only by PrepareForEditing and cleared only here, so non-null means
            // something was drawn in this pass. Clearing m_GrGs makes the next pass request a new
            // overlay. m_Cleared records that an overlay is now shown.
            if (m_Gr != null)
            {
                m_Gr.Dispose();
                m_Gr = null;
                m_GrGs = null;
                m_Cleared = true;
            }
            else if(m_Cleared)
            {
                m_DsPlayerQuartz.PrepareToBlend(IntPtr.Zero, false, 0, 0, 0);
                m_Cleared = false;
            }

            Interlocked.Decrement(ref m_RepaintLock);
        }



        /// <summary>
        /// Returns the cached Graphics when one exists for this pass. Otherwise it fetches the
        /// video size and the form handle; if the handle is zero, it clears the overlay DC and
        /// returns null, and every caller treats null as "skip drawing". m_Gr, the wrapper with the
        /// anti-alias preference, is what measures draw on, while the other layers use m_GrGs
        /// directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Graphics PrepareForEditing()
        {
            if (m_GrGs != null)
                return m_GrGs;

            m_VideoSize = m_DsPlayerQuartz.GetVideoSize();
            IntPtr hWnd = this.FindForm().Handle;

            if (hWnd == IntPtr.Zero)
            {
                m_Play3DView = IntPtr.Zero;
                return null;
            }

            m_Play3DView = m_DsPlayerQuartz.GetOverlayDC(hWnd, m_VideoSize.Width, m_VideoSize.Height);
            m_GrGs = Graphics.FromHdc(m_Play3DView);
            m_Gr = new GDIplusGraphics(m_GrGs);
            m_Gr.AntiAlias = Preferences.Measures.AntiAlias;
            m_Cleared = true;

            return m_GrGs;
        }

        /// <summary>
        /// Draws only when this video has measures at the given time, mixing mode is None and
        /// measures are not hidden. A measure on this video is drawn if it is permanent or its Time
        /// exactly equals a_TimeValue; the comparison is exact float equality, so a time even
        /// slightly off is not matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaintAllMeasures(float a_TimeValue)
        {
            if (m_MeasureInfo.Measures.CountMeasures(m_VideoId, a_TimeValue) > 0 && m_MeasureInfo.MixingMode == MixingModes.None && !m_MeasureInfo.HideMeasures)
            {
                if (PrepareForEditing() == null)
                    return;

                foreach (StaticMeasure m in m_MeasureInfo.Measures)
                {
                    if (m.NuVideo == m_VideoId)
                    {
                        if ((m.Permanent ||
                           (a_TimeValue == m.Time)))
                            m.DrawMeasure(m_Gr);
                    }
                }
            }
        }
        /// <summary>
        /// Projects the world origin and points 100 units along each axis, then draws the axes: X
        /// in red, Y in lime, Z in blue, each 5 pixels wide. DrawMeasures passes Point.Empty, so
        /// the offset leaves the points unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawVideoProjector(IVideoProjector proj, Point center)
        {
            if (proj == null) return;
            Graphics g = this.PrepareForEditing();
            if (g == null) return;
            
            Point p0 = proj.Project(0, 0, 0);
            Point[] p = { p0, proj.Project(100, 0, 0), proj.Project(0, 100, 0), proj.Project(0, 0, 100) };
            for (int i = 0; i < p.Length; ++i) p[i].Offset(center);
            
            Pen pen;
            using (pen = new Pen(Color.Red, 5))
                g.DrawLine(pen, p[0].X, p[0].Y, p[1].X, p[1].Y);
            using (pen = new Pen(Color.Lime, 5))
                g.DrawLine(pen, p[0].X, p[0].Y, p[2].X, p[2].Y);
            using (pen = new Pen(Color.Blue, 5))
                g.DrawLine(pen, p[0].X, p[0].Y, p[3].X, p[3].Y);
        }
        /// <summary>
        /// Each point is treated as relative to the video centre, with Y pointing up. In a 640x480
        /// video, (10, 20) maps to (330, 220). An 8-by-8 pixel X mark is drawn there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawData3D()
        {
            Graphics g = this.PrepareForEditing();
            if (g == null) return;
            Pen pen = new Pen(Color.Aquamarine, 3);
            Size sz = m_VideoSize;
            foreach (PointD d in m_Data3D)
            {
                Point p = new Point((int)d.X + sz.Width / 2, sz.Height / 2 - (int)d.Y);
                g.DrawLine(pen, p.X - 4, p.Y - 4, p.X + 4, p.Y + 4);
                g.DrawLine(pen, p.X - 4, p.Y + 4, p.X + 4, p.Y - 4);
            }
            pen.Dispose();
        }
        /// <summary>
        /// Skips the whole layer without footscan data or a projector for this video. The repeated
        /// PrepareForEditing calls are cheap after the first, because they return the cached
        /// Graphics.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawPressureAndPressurePlates()
        {
            if (_document.footscan == null)
                return;
            IVideoProjector proj = getActiveProjector();
            if (proj == null)
                return;

            if (m_AllPressuresVisible && PrepareForEditing() != null)
                DrawAllPressures(m_GrGs, proj);
            if (m_EndPressuresLinesVisible && PrepareForEditing() != null)
                DrawEndPLines(m_GrGs, proj);
            if (m_ShowDccCoP && PrepareForEditing() != null)
                DrawCoP(m_GrGs, proj);
            if (m_ShowSccCoP && PrepareForEditing() != null)
                DrawCoPLines(m_GrGs, proj);
        }
        /// <summary>
        /// Draws the live pressures and the centre-of-pressure dot at the document's current time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawCurrentPressures(float timeValue)
        {
            if (_document.footscan == null)
                return;
            IVideoProjector proj = getActiveProjector();
            if (proj == null)
                return;

            if (m_CurrPressuresVisible && PrepareForEditing() != null)
                DrawCurrPressures(_document.GetCurrentTime(), m_GrGs, proj);
            if (m_ShowDccCoP && PrepareForEditing() != null)
                DrawCoP(_document.GetCurrentTime(), m_GrGs, proj);
        }
        /// <summary>
        /// Each pressure vector becomes a line from its floor point (z = 0) up to a height of
        /// Pressure / 10; a pressure of 250 reaches z = 25. With vertical enforcement, the end
        /// keeps the projected Y but takes the start's X, so the line is upright on screen whatever
        /// the camera angle. The pen colour follows the step side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawCurrPressures(double t, Graphics g, IVideoProjector proj)
        {
            IList<PressureVect> ps = _document.footscan.GetPressuresAt(t);
            foreach (PressureVect p in ps)
            {
                // beginning of the vertical line
                Point spt = proj.Project(p.Pos.X, p.Pos.Y, 0);
                // end of the vertical line
                Point ept = proj.Project(p.Pos.X, p.Pos.Y, p.Pressure / 10.0f);
                Pen pen = (p.StepKind == StepKind.Left) ?
                    new Pen(Preferences.B3DView.CurrLeftPressuresColor, Preferences.B3DView.ForceVectorWidth) :
                    new Pen(Preferences.B3DView.CurrRightPressuresColor, Preferences.B3DView.ForceVectorWidth);

                g.DrawLine(pen, spt, m_EnforceVerticalPressures ? new Point(spt.X, ept.Y) : ept);

                pen.Dispose();
            }
        }
        /// <summary>
        /// Does nothing when the document has no global pressure at t. Otherwise it marks the
        /// centre of pressure with two concentric circles: an outer, almost black ring of radius 4
        /// (an 8x8 box, since size &lt;&lt; 1 doubles it) and an inner white ring of radius 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawCoP(double t, Graphics g, IVideoProjector proj)
        {
            PressureVect vect = _document.footscan.GetGlobalPressureAt(t);
            if (vect != null)
            {
                Point p = proj.Project(vect.Pos.X, vect.Pos.Y, 0);
                Pen pen1 = new Pen(Color.FromArgb(0x00, 0x00, 0x01));
                Pen pen2 = new Pen(Color.White);
                int size = 4;
                g.DrawEllipse(pen1, p.X - size, p.Y - size, size << 1, size << 1);
                size = 2;
                g.DrawEllipse(pen2, p.X - size, p.Y - size, size << 1, size << 1);
            }
        }
        /// <summary>
        /// Builds the projected caches on first use. Each cached list holds start/end point pairs,
        /// hence the step of 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawAllPressures(Graphics g, IVideoProjector proj)
        {
            if (m_LeftStepsPaths == null || m_RightStepsPaths == null)
                PreDrawAllPressures(proj);

            Pen gp = new Pen(Preferences.B3DView.AllLeftPressuresColor);

            foreach (List<Point> l in m_LeftStepsPaths)
                for (int i = 0; i < l.Count; i += 2)
                    g.DrawLine(gp, l[i], l[i + 1]);
            gp.Dispose();

            gp = new Pen(Preferences.B3DView.AllRightPressuresColor);
            foreach (List<Point> l in m_RightStepsPaths)
                for (int i = 0; i < l.Count; i += 2)
                    g.DrawLine(gp, l[i], l[i + 1]);
            gp.Dispose();
        }
        /// <summary>
        /// Projects every step's pressure vectors once and caches them as start/end pairs, in the
        /// same way as DrawCurrPressures. The side comes from the step's first vector. Steps with
        /// no vectors add no list. The caches keep the projection that was in use when they were
        /// built, until the EnforceVerticalPressures setter clears them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PreDrawAllPressures(IVideoProjector proj)
        {
            m_LeftStepsPaths = new List<List<Point>>();
            m_RightStepsPaths = new List<List<Point>>();

            for (int i = 0; i < _document.footscan.StepsCount; ++i)
            {
                IList<PressureVect> vh = _document.footscan.GetPressuresForStep(i);
                List<Point> ls = new List<Point>();
                if (vh != null)
                    foreach (PressureVect v in vh)
                    {
                        // beginning of the vertical line
                        Point spt = proj.Project(v.Pos.X, v.Pos.Y, 0);
                        // end of the vertical line
                        Point ept = proj.Project(v.Pos.X, v.Pos.Y, v.Pressure / 10.0f);
                        ls.Add(spt);
                        ls.Add(m_EnforceVerticalPressures ? new Point(spt.X, ept.Y) : ept);
                    }
                if (ls.Count > 0)
                {
                    if (vh[0].StepKind == StepKind.Left)
                        m_LeftStepsPaths.Add(ls);
                    else
                        m_RightStepsPaths.Add(ls);
                }
            }
        }
        /// <summary>
        /// Rebuilds the caches when either one is missing, then draws the left and right outlines
        /// in their preference colours.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawEndPLines(Graphics g, IVideoProjector proj)
        {
            if (m_LeftStepsLinesPaths == null || m_RightStepsLinesPaths == null)
                PreDrawEndPLines(proj);

            Pen gp = new Pen(Preferences.B3DView.EoLeftPLinesColor);

            foreach (GraphicsPath p in m_LeftStepsLinesPaths)
                g.DrawPath(gp, p);
            gp.Dispose();

            gp = new Pen(Preferences.B3DView.EoRightPLinesColor);

            foreach (GraphicsPath p in m_RightStepsLinesPaths)
                g.DrawPath(gp, p);
            gp.Dispose();
        }
        /// <summary>
        /// For each step, joins the tips of successive pressure vectors into one polyline, so 3
        /// vectors give 2 segments. With vertical enforcement, each tip takes the X of its floor
        /// point, matching the lines from PreDrawAllPressures.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PreDrawEndPLines(IVideoProjector proj)
        {
            m_LeftStepsLinesPaths = new List<GraphicsPath>();
            m_RightStepsLinesPaths = new List<GraphicsPath>();

            for (int i = 0; i < _document.footscan.StepsCount; ++i)
            {
                IList<PressureVect> vh = _document.footscan.GetPressuresForStep(i);
                if (vh != null && vh.Count > 0)
                {
                    GraphicsPath p = new GraphicsPath();
                    Point pto = proj.Project(vh[0].Pos.X, vh[0].Pos.Y, vh[0].Pressure / 10.0f);
                    if (m_EnforceVerticalPressures)
                    {
                        Point ptset = proj.Project(vh[0].Pos.X, vh[0].Pos.Y, 0);
                        pto.X = ptset.X;
                    }
                    p.StartFigure();
                    for (int j = 1; j < vh.Count; ++j)
                    {
                        Point spt = proj.Project(vh[j].Pos.X, vh[j].Pos.Y, vh[j].Pressure / 10.0f);
                        if (m_EnforceVerticalPressures)
                        {
                            Point ptset = proj.Project(vh[j].Pos.X, vh[j].Pos.Y, 0);
                            spt.X = ptset.X;
                        }
                        p.AddLine(pto, spt);
                        pto = spt;
                    }

                    // A step with a single vector adds no segment, so its empty path is not
                    // stored.
                    if (p.PointCount > 0)
                    {
                        if (vh[0].StepKind == StepKind.Left)
                            m_LeftStepsLinesPaths.Add(p);
                        else
                            m_RightStepsLinesPaths.Add(p);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the centre-of-pressure line caches on first use and draws them in the left and
        /// right preference colours.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawCoPLines(Graphics g, IVideoProjector proj)
        {
            if (m_LeftGlobalStepsLinesPaths == null || m_RightGlobalStepsLinesPaths == null)
                PreDrawCoPLines(proj);

            Pen gp = new Pen(Preferences.B3DView.CoLeftPLinesColor);

            foreach (GraphicsPath p in m_LeftGlobalStepsLinesPaths)
                g.DrawPath(gp, p);
            gp.Dispose();

            gp = new Pen(Preferences.B3DView.CoRightPLinesColor);

            foreach (GraphicsPath p in m_RightGlobalStepsLinesPaths)
                g.DrawPath(gp, p);
            gp.Dispose();
        }
        /// <summary>
        /// Builds one centre-of-pressure path per step with calcStepCoP. Steps whose path is null
        /// or empty are skipped. The side is taken from the step's first vector.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PreDrawCoPLines(IVideoProjector proj)
        {
            m_LeftGlobalStepsLinesPaths = new List<GraphicsPath>();
            m_RightGlobalStepsLinesPaths = new List<GraphicsPath>();

            for (int i = 0; i < _document.footscan.StepsCount; ++i)
            {
                IList<PressureVect> vh = _document.footscan.GetPressuresForStep(i);
                GraphicsPath path = calcStepCoP(vh, proj);
                if (path != null && path.PointCount > 0)
                {
                    if (vh[0].StepKind == StepKind.Left)
                        m_LeftGlobalStepsLinesPaths.Add(path);
                    else
                        m_RightGlobalStepsLinesPaths.Add(path);
                }
            }
        }
    }
}
