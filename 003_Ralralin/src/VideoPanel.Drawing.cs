/*
 * Draws overlays on a video panel and keeps them in step with document and measure notifications.
 * The overlays are the global centre-of-pressure trajectory projected through a virtual camera,
 * per-marker 2D trajectories over a trailing window of frames, segments between marker pairs,
 * detected blobs in several display modes, and dynamic measures. The panel caches state between
 * paints: the CoP path in m_GPCoPpath, the trajectory paths in globalTrajectories (with the panel
 * size at build time in videoPanelSize), and one pen per segment in mySegmentsPens. ScaleTo1Z
 * reads magnifValue, which only precalcMyTrajectories and SegmentsDraw1Point set, so that field
 * must be assigned before coordinates are scaled. Change handlers call Refresh, and some of them
 * wait 20 ms and then broadcast a follow-up reason.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Drawing.Imaging;

using DraleTix;
using Ralralin.Pref;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.Measure;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Document_Forms.Pressures;

namespace Ralralin
{
	public partial class VideoPanel : System.Windows.Forms.Panel, ICineContainer , IVideoPanel
	{
        #region PressureData

        /// <summary>
        /// Draws the global pressure center mechanic projected trajectory
        /// on the video.
        /// </summary>
        /// <param name="g"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawGlobalCoP(Graphics g, IVideoProjector virtualCamera)
        {
            // The projected path is built once and then reused; it is rebuilt only while the field
            // is null.
            if (m_GPCoPpath == null)
            {
                // createCoPPath returns null for a missing or empty pressure list, so the field
                // stays null and the build is tried again on the next draw.
                this.m_GPCoPpath = createCoPPath(this.cDocument.footscan.GetGlobalPressures(), virtualCamera);

            }

            // The second test is needed because the build above can leave the field null.
            if (m_GPCoPpath != null)
            {
                // draws global CoP data
                Pen penGCoP = new Pen(Preferences.B3DView.GlobalCoPLinesColor);
                g.DrawPath(penGCoP, m_GPCoPpath);
                // A new pen is made on each draw, so a change to the preference colour shows on
                // the next paint.
                penGCoP.Dispose();
            }
        }


        /// <summary>
        /// Projects each pressure vector position, with z set to 0, through the virtual camera into
        /// panel pixels. Consecutive points are joined by straight lines in one open figure, so
        /// three vectors give two lines and a single vector gives a figure with no lines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private GraphicsPath createCoPPath(List<PressureVect> data, IVideoProjector virtualCamera)
        {
            if ((data == null) || (data.Count == 0))
            {
                // Null tells the caller there is nothing to draw.
                return null;
            }
            //stores the points
            GraphicsPath pa = new GraphicsPath();

            //creates the pressure center trajectory, from the pressure vectors list.

            Point cur = virtualCamera.Project(
                new float[] { data[0].Pos.X, data[0].Pos.Y, 0 });
            pa.StartFigure();
            // we add the remaining points

            for (int index = 1; index < data.Count; index++)
            {
                Point next = virtualCamera.Project(
                    new float[] { data[index].Pos.X, data[index].Pos.Y, 0 });
                // Each segment starts where the previous one ended, so the figure forms one
                // continuous polyline.
                pa.AddLine(cur, next);
                cur = next;
            }
            return pa;
        }
        #endregion
        #region Data2D

        /// <summary>
        /// The mechanic trajectories. Small caching of the computed stroke
        /// </summary>
        /// <param name="currentTimeMs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLinesAndTrajs(float currentTimeMs)
        {
            // Without 2D data there are no marker coordinates to trace.
            if ((this._Voie3d == null) || (this._Voie3d.data2DAccess == null))
            {
                return;
            }

            int nbMarkers = this._Voie3d.Nbf;

            Graphics g;

            g = this.GetLGraphics();
            if (g == null)
            {
                return;
            }

            // Paths are rebuilt on every call with a positive time, because the trailing window
            // moves with the time. With a time of zero or less, cached paths are reused unless
            // they were dropped (see GlobalRefresh) or the panel size differs from the one
            // recorded at the last build.
            if ((currentTimeMs > 0) || (this.globalTrajectories == null) || (!this.videoPanelSize.Equals(Size)))
            {


                int start = 0;



                int end;

                if (currentTimeMs < 0)
                {
                    // A negative time selects the whole recording, from frame 0 to the last stored
                    // frame.
                    end = this._Voie3d.data2DAccess.Data2D.Count - 1;
                }
                else
                {
                    // The time in ms is converted to a frame index with truncation. Example: 2500
                    // ms at 100 fps gives end 250; a trace duration of 0.5 gives trDur 50, so
                    // start is 200. Math.Abs makes a negative duration act like a positive one,
                    // and start is clamped to 0.
                    end = (int)(currentTimeMs * this.cDocument.FrameRate / 1000);
                    int trDur = (int)(this.cDocument.FrameRate * Math.Abs(Preferences.B3DView.TrajTraceDuration));
                    start = (end >= trDur) ? (end - trDur) : 0;
                }

                this.precalcMyTrajectories(start, end);

                // The size recorded here is what the rebuild test compares against on the next
                // call.
                this.videoPanelSize = Size;
            }

            // The loop is bounded by _Voie3d.Nbf, while the list has Get_Nbf_t() entries, so
            // indexing relies on the second count being at least the first.
            for (int markerNum = 0; markerNum < nbMarkers; markerNum++)
            {
                if (!this.cDocument.MarkersDef.IsVisible(markerNum))
                {
                    continue;
                }

                GraphicsPath g1 = this.globalTrajectories[markerNum];
                // createPath only adds runs of two or more points, so a path here holds either no
                // points or enough to draw.
                if (g1.PointCount >= 2)
                {
                    Pen p = new Pen(this.cDocument.MarkersDef.GetColor(markerNum));
                    g.DrawPath(p, g1);
                    p.Dispose();
                }
            }
        }

        /// <summary>
	    /// Pre-computes for every marker its trajectory
	    /// in the 2D image during a given period (unit: frame). It is a useful cache
	    /// but easy to remove.
	    /// </summary>
	    /// <param name="frameBegin"></param>
	    /// <param name="frameEnd"></param>
	    [MethodImpl(MethodImplOptions.NoInlining)]
        private void precalcMyTrajectories(int frameBegin, int frameEnd)
        {
            // The old list is emptied and then replaced by a fresh list of paths.
            if (this.globalTrajectories != null)
            {
                this.globalTrajectories.Clear();
            }
            // recalcule toutes les trajectoires.
            this.globalTrajectories = new List<GraphicsPath>();
            // magnifValue is the inverse of the blob magnification. With a magnification of 4, a
            // stored coordinate (800, 400) becomes (200, 100) in ScaleTo1Z.
            this.magnifValue = (1f / this._Voie3d.data2DAccess.BlobsMagnification);

            int nbMarkers = this.cDocument.Get_Nbf_t();

            for (int markerNum = 0; markerNum < nbMarkers; markerNum++)
            {
                // The list index equals the zero-based marker index used by DrawLinesAndTrajs.
                this.globalTrajectories.Add(this.createPath(markerNum, frameBegin, frameEnd));
            }
        }

        /// <summary>
        /// Create the trajectory in graphpath by storing points from first given frame to last given one
        /// </summary>
        /// <param name="markerNum"></param>
        /// <param name="frameBegin"></param>
        /// <param name="frameEnd"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private GraphicsPath createPath(int markerNum, int frameBegin, int frameEnd)
        {
            // Splits the window into runs of consecutive frames where the marker has a coordinate,
            // and makes each run its own figure, so frames where the marker is missing are not
            // bridged by a line.
            GraphicsPath pa = new GraphicsPath();
            // The data access numbers markers from 1, while the caller counts them from 0.
            int marker = markerNum + 1;


            Point coord;
            coord = new Point();

            Point c_cpy;

            c_cpy = new Point();

            // films the markers from begin to end frames


            int i1 = frameBegin - 1;
            do
            {
                List<Point> aPath = new List<Point>();

                // Finds the first frame after i1, and before frameEnd, that has a coordinate; if
                // none is found, i2 ends equal to frameEnd.
                int i2 = i1 + 1;
                for (; i2 < frameEnd; i2++)
                {
                    if (this._Voie3d.data2DAccess.GetMarkerCoord(i2, marker, ref coord))
                    {
                        break;
                    }
                }
                // If no start frame was found, the list stays empty, and i1 becomes frameEnd + 1
                // below, which ends the outer loop.
                if (i2 < frameEnd)
                {
                    aPath.Add(this.ScaleTo1Z(coord));
                }

                // Extends the run until a frame lacks a coordinate or frameEnd has been passed.
                // Trace for frames 0 to 5, with the marker missing only at frame 3: the first pass
                // collects frames 0 to 2 and stops with i1 = 3. The second pass starts its search
                // at frame 4, collects frames 4 and 5, ends with i1 = 6 and leaves the loop.
                i1 = i2 + 1;
                for (; i1 <= frameEnd; i1++)
                {
                    if (!this._Voie3d.data2DAccess.GetMarkerCoord(i1, marker, ref c_cpy))
                    {
                        break;
                    }
                    aPath.Add(this.ScaleTo1Z(c_cpy));
                }

                // A single isolated frame gives one point and is dropped, because a figure needs
                // at least two points to draw a line.
                if (aPath.Count >= 2)
                {
                    pa.StartFigure();
                    Point[] aPointF = new Point[aPath.Count];
                    aPath.CopyTo(aPointF);
                    pa.AddLines(aPointF);
                }
            }
            while (i1 < frameEnd);
            return pa;
        }
        /// <summary>
        /// Maps a stored 2D coordinate to panel pixels: it scales by magnifValue, subtracts the
        /// origin of the displayed rectangle, then divides by the video scale on each axis.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point PointTo2DZ(SPoint2D point)
        {
            return new Point(
                (int)((point.x * this.magnifValue - this.rectangleToBeDisplayed.X) / this.videoScaleX),
                (int)((point.y * this.magnifValue - this.rectangleToBeDisplayed.Y) / this.videoScaleY));
        }

        /// <summary>
        /// Applies only the magnification, with no display-rectangle offset and no video scale, and
        /// truncates toward zero. The trajectory, segment and cursor code all use this mapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point ScaleTo1Z(Point point)
        {
            return new Point(
                (int)(this.magnifValue * point.X),
                (int)(this.magnifValue * point.Y));
        }

        /// <summary>
        /// Inverse of PointTo2DZ, mapping a panel point back to stored coordinates. Example:
        /// rectangle X 100, scale 2, magnification 4, panel X 10 gives (100 + 20) * 4 = 480;
        /// PointTo2DZ maps 480 back to (120 - 100) / 2 = 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SPoint2D ScaleTo1X(Point point)
        {
            return new SPoint2D(
                (int)((this.rectangleToBeDisplayed.X + (point.X * this.videoScaleX)) * this._Voie3d.data2DAccess.BlobsMagnification),
                (int)((this.rectangleToBeDisplayed.Y + (point.Y * this.videoScaleY)) * this._Voie3d.data2DAccess.BlobsMagnification));
        }

        #endregion
        #region Video Measures
        /// <summary>
        /// Draws VideoMeasures beside assigned camera
        /// </summary>
        /// <param name="imageTime"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawDynMeasures(float imageTime)
        {

            // Measures are drawn only in non-mixing mode and only when at least one exists.
            if ((this.videoForm.MixingMode == MixingModes.None) && (this.cDocument.DynMeasures.Count > 0))
            {

                // g is fetched only to check that drawing is possible; the measures themselves
                // draw on uGraphics.
                Graphics g = this.GetLGraphics();
                if (g == null)
                {
                    return;
                }

                foreach (DynMeasure measure in this.cDocument.DynMeasures)
                {
                    // NuVideo ties each measure to one camera, so a panel draws only the measures
                    // for its own camera index.
                    if (measure.NuVideo == this.cameraIndex)
                    {
                        measure.DrawMeasure(this, this.uGraphics, imageTime);
                    }
                }


            }
        }
        #endregion

        #region Cursors Frame position
        /// <summary>
        /// simul to know Projected Location of marker in Panel Referential after a time of video. 
        /// it can be sued to place markers video Cursor on markers in presence of rough maker motion
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetMarkerLocation(int markerNum, ref Point location, float timeValue)
        {

            if ((this._Voie3d == null) || (this._Voie3d.data2DAccess == null))
            {
                return false;
            }

           
            // Example: 1234 ms at 50 fps gives frame 61, after truncation.
            int frame = (int)(timeValue * cDocument.FrameRate / 1000);
            if (frame >= this._Voie3d.data2DAccess.Data2D.Count)
            {
                return false;
            }
            Point coord;
                coord = new Point();

            // markerNum is passed unchanged, so callers use the data-access numbering rather than
            // the zero-based index used by createPath.
            if (!this._Voie3d.data2DAccess.GetMarkerCoord(frame, markerNum, ref coord))
            {
                return false;
            }
            // Uses the magnifValue left by the last precalcMyTrajectories or SegmentsDraw1Point
            // call; location is left untouched when the method returns false.
            location = this.ScaleTo1Z(coord);
            return true;
        }

        #endregion
        #region Segments
        /// <summary>
        /// Initialize touples of Pens for Segment Drawing
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreatePensForSegments()
        {
            // Builds one pen per segment in the same order as cDocument.Segments, so pen i belongs
            // to segment i.
            mySegmentsPens = new List<Pen>();
            foreach (Baton seg in cDocument.Segments)
            {
                mySegmentsPens.Add(new Pen((Color)seg.Color, (int)_videoDefaultLineWidth));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReleasePensForSegments()
        {
            // The pens are disposed but the list is kept; OnSegmentChange replaces it right away
            // through CreatePensForSegments.
            if (mySegmentsPens != null)
            {
                foreach (Pen p in mySegmentsPens)
                {
                    p.Dispose();
                }
                
            }
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SegmentsDraw(float currentTimeMs)
        {
            //**** I. controles des prérequis à l'affichage
            if ((this._Voie3d == null) || (this._Voie3d.data2DAccess == null))
            {
                return;
            }
            int nbMarkers = this._Voie3d.Nbf;
            Graphics g;
            g = this.GetLGraphics();
            if (g == null)
            {
                return;
            }

            //*** II. Method de trajet uniquement        
            int start;
            start = 0;
            int end;
        
            // Same window rule as DrawLinesAndTrajs, except that the trace duration is used
            // without Math.Abs.
            if (currentTimeMs < 0)
            {
                 end = this._Voie3d.data2DAccess.Data2D.Count - 1;
            }
            else
            {
                 end = (int)(currentTimeMs * this.cDocument.FrameRate / 1000);
                 int trDur = (int)(this.cDocument.FrameRate * Preferences.B3DView.TrajTraceDuration);
                 start = (end >= trDur) ? (end - trDur) : 0;
            }

            // The panel size is recorded here even though this method keeps no path cache.
            videoPanelSize = this.Size;


            // Draws the segments once per frame, at width 1, over the whole window, leaving a
            // trail of segment positions. magnifValue is not set here, so the value from an
            // earlier call is used.
            for (int iframe = start; iframe <= end; iframe++)
            {
                EleganceTraversalSegments(g, iframe, 1);
            }

        }

        /// <summary>
        /// Falls back to slow method of drawing: point at time
        /// </summary>
        /// <param name="currentTimeMs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SegmentsDraw1Point(float currentTimeMs)
        {
            if ((this._Voie3d == null) || (this._Voie3d.data2DAccess == null))
            {
                return;
            }

            Graphics g;

            g = this.GetLGraphics();
            if (g == null)
            {
                return;
            }

            // Must be set before EleganceTraversalSegments calls ScaleTo1Z.
            this.magnifValue = (1f / this._Voie3d.data2DAccess.BlobsMagnification);

            int image_n = (int)(currentTimeMs * this.cDocument.FrameRate / 1000);

            // A time past the stored frames draws nothing.
            if (image_n >= this._Voie3d.data2DAccess.Data2D.Count)
            {
                return;
            }

            // Draws a single frame at the default width, whereas SegmentsDraw uses width 1.
            EleganceTraversalSegments(g, image_n, _videoDefaultLineWidth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EleganceTraversalSegments( Graphics g, int iframe, int theBatonF )
        {
            Point coord;
            coord = new Point();

            Point c_cpy;
            c_cpy = new Point();

            for (int i = 0; i < cDocument.Segments.Count; i++)
            {
                Baton baton = cDocument.Segments[i];
                // check which Segment is Visible in current iframe
                //  check if we can convert source number into Marker and if Segment is visible
                if (baton.Visible && _Voie3d.data2DAccess.GetMarkerCoord(iframe, (int)baton.Number1, ref coord)
                        && _Voie3d.data2DAccess.GetMarkerCoord(iframe, (int)baton.Number2, ref c_cpy))
                {
                    // Grows the pen list for segments added after it was built. Example: with 2
                    // pens and i = 4, the while loop adds pens for segments 2 and 3, then segment
                    // 4 gets its pen, leaving a count of 5; the padded pens take the current
                    // width.
                    if (i >= mySegmentsPens.Count)
                    {
                        while (mySegmentsPens.Count < i)
                        {
                            mySegmentsPens.Add(new Pen((Color)cDocument.Segments[mySegmentsPens.Count].Color, theBatonF));
                        }
                        mySegmentsPens.Add(new Pen((Color)baton.Color, theBatonF));
                    }
                    else
                    {
                        // Existing pens are shared between both drawing modes, so their width is
                        // reset on every use.
                        mySegmentsPens[i].Width = theBatonF;
                    }
                    g.DrawLine(mySegmentsPens[i], ScaleTo1Z(coord), ScaleTo1Z(c_cpy));
                }
            }

        }
        #endregion



        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawBlobs(float currentTimeMs)
        {
            Pen pen = new Pen(Preferences.B3DView.MarkerColor);
            Pen penRef;
            SolidBrush solidBrush = new SolidBrush(Color.Magenta);
            SolidBrush solidBrush1;
            SolidBrush solidBrush2 = new SolidBrush(Color.Red);
            SolidBrush solidBrush3;


            if ((_Voie3d == null) || (_Voie3d.data2DAccess == null))
            {
                return;
            }
            // The time is converted to a frame index; frames past the stored data draw nothing.
            int image_n = (int)(currentTimeMs * cDocument.FrameRate / 1000);
            if (image_n >= _Voie3d.data2DAccess.Data2D.Count)
            {
                return;
            }
            Graphics g = GetLGraphics();
            if (g == null)
            {
                return;
            }
            // Counts the blobs detected in this frame, whether or not they have been identified as
            // markers.
            int nb = _Voie3d.data2DAccess.Get_nbMarkersAtIm(image_n);
            Size videoArea = _Voie3d.data2DAccess.CameraImageSize;
    		int magnif_rate = _Voie3d.data2DAccess.BlobsMagnification;


    		Font font = null;
            // A font is needed only by the three text modes.
            if ((Preferences.Marker2DDisplayModes.Num == Preferences.B3DView.Marker2DDisplayMode) ||
                (Preferences.Marker2DDisplayModes.Name == Preferences.B3DView.Marker2DDisplayMode) ||
                (Preferences.Marker2DDisplayModes.ShortName == Preferences.B3DView.Marker2DDisplayMode))
            {
                font = new Font(Cst1.Get_string(3142),Preferences.B3DView.Marker2DFontSize );
            }

            int blobSize = 5;
            // rb is the inverse magnification, the same factor ScaleTo1Z applies.
            float rb = 1f/magnif_rate;
            // The horizontal ratio between the panel and the camera image; it scales blob areas
            // into panel pixels.
            float magX = (float)Width / videoArea.Width;

            SPoint2D	x;
    		x = new SPoint2D();

			string s;
            for (int i = 0; i < nb; i++)
            {
                if (_Voie3d.data2DAccess.GetIndexCoord(image_n, i, ref x) == false)
                {
                    continue;
                }
                int px = (int)(x.x * rb);
    			int py = (int)(x.y * rb);
    			// The lookup can return null for blobs not linked to a defined marker; the name
    			// modes handle that case.
    			Marker marker = cDocument.MarkersDef.GetMarkerByNumber(x.num);

                switch (Preferences.B3DView.Marker2DDisplayMode)
                {
                    case Preferences.Marker2DDisplayModes.Point:
                        blobSize = 5;
                        // A positive num marks an identified blob and is drawn in its marker
                        // colour at index num - 1; unidentified blobs use the preference marker
                        // colour, magenta or red.
                        if (x.num > 0)
                        {
                            penRef = new Pen(this.cDocument.MarkersDef.GetColor(x.num - 1));
                            g.DrawLine(penRef, px - blobSize, py, px + blobSize, py);
                            g.DrawLine(penRef, px, py - blobSize, px, py + blobSize);
                            penRef.Dispose();
                        }
                        else
                        {
                            g.DrawLine(pen, px - blobSize, py, px + blobSize, py);
                            g.DrawLine(pen, px, py - blobSize, px, py + blobSize);
                        }
                        break;

                    case Preferences.Marker2DDisplayModes.Num:
                        s = x.num.ToString();
                        SizeF sz = g.MeasureString(s, font);
                        if (x.num > 0)
                        {
                            solidBrush1 = new SolidBrush(this.cDocument.MarkersDef.GetColor(x.num - 1));
                            // The text is centred on the blob using its measured size.
                            g.DrawString(s, font, solidBrush1, px - sz.Width / 2, py - sz.Height / 2);
                            solidBrush1.Dispose();
                        }
                        else
                        {
                            g.DrawString(s, font, solidBrush2, px - sz.Width / 2, py - sz.Height / 2);
                        }
                        break;
                    case Preferences.Marker2DDisplayModes.Name:
                        // Blobs with no marker get a fixed label from the string table.
                        s = (marker != null) ? marker.Name : Cst1.Get_string(23800);
                        sz = g.MeasureString(s, font);
                        if (marker!=null)
                        {
                            solidBrush1 = new SolidBrush(this.cDocument.MarkersDef.GetColor(x.num - 1));
                            g.DrawString(s, font, solidBrush1, px - sz.Width / 2, py - sz.Height / 2);
                            solidBrush1.Dispose();
                        }
                        else
                        {
                            g.DrawString(s, font, solidBrush2, px - sz.Width / 2, py - sz.Height / 2);
                        }
                        break;
                    case Preferences.Marker2DDisplayModes.ShortName:
                        s = (marker != null) ? marker.ShortName : Cst1.Get_string(23800);
                        sz = g.MeasureString(s, font);
                        if (marker != null)
                        {
                            solidBrush1 = new SolidBrush(this.cDocument.MarkersDef.GetColor(x.num - 1));
                            g.DrawString(s, font, solidBrush1, px - sz.Width / 2, py - sz.Height / 2);
                            solidBrush1.Dispose();
                        }
                        else
                        {
                            g.DrawString(s, font, solidBrush2, px - sz.Width / 2, py - sz.Height / 2);
                        }
                        break;
                    case Preferences.Marker2DDisplayModes.OutlinedCylindricalRender:
                        // Treats x.size as an area and takes the diameter of a circle of that
                        // area, sqrt(4A/π), scaled and then halved. Example: size 50 and magX 0.5
                        // give (int)3.99 = 3, then 3 / 2 = 1; the minimum is 1, and the square
                        // drawn is 2 * blobSize wide.
                        blobSize = (int)(Math.Sqrt(4 * x.size / Math.PI) * magX) / 2;
                        if (blobSize < 1)
                        {
                            blobSize = 1;
                        }
                        if (x.num > 0)
                        {
                            penRef = new Pen(this.cDocument.MarkersDef.GetColor(x.num - 1));
                            g.DrawRectangle(penRef, px - blobSize, py - blobSize, blobSize * 2, blobSize * 2);
                            penRef.Dispose();
                        }
                        else
                        {
                            g.DrawRectangle(pen, px - blobSize, py - blobSize, blobSize * 2, blobSize * 2);
                        }
                        break;
                    case Preferences.Marker2DDisplayModes.CylindricalRender:
                        blobSize = (int)(Math.Sqrt(4 * x.size / Math.PI) * magX) / 2;
                        if (blobSize < 1)
                        {
                            blobSize = 1;
                        }
                        if (x.num > 0)
                        {
                            solidBrush1 = new SolidBrush(this.cDocument.MarkersDef.GetColor(x.num - 1));
                            g.FillRectangle(solidBrush1, px - blobSize, py - blobSize, blobSize * 2, blobSize * 2);
                            solidBrush1.Dispose();
                        }
                        else
                        {
                            g.FillRectangle(solidBrush, px - blobSize, py - blobSize, blobSize * 2, blobSize * 2);
                        }
                        break;
                    case Preferences.Marker2DDisplayModes.SphericalRender:
                        blobSize = (int)(Math.Sqrt(4 * x.size / Math.PI) * magX) / 2;
                        if (blobSize < 1)
                        {
                            blobSize = 1;
                        }
                        if (x.num > 0)
                        {
                            solidBrush3 = new SolidBrush(this.cDocument.MarkersDef.GetColor(x.num - 1));
                            g.FillEllipse(solidBrush3, px - blobSize, py - blobSize, blobSize * 2, blobSize * 2);
                            solidBrush3.Dispose();
                        }
                        else
                        {
                            g.FillEllipse(solidBrush, px - blobSize, py - blobSize, blobSize * 2, blobSize * 2);
                        }
                        break;
                    case Preferences.Marker2DDisplayModes.OutlinedSphericalRender:
                        blobSize = (int)(Math.Sqrt(4 * x.size / Math.PI) * magX) / 2;
                        if (blobSize < 1)
                        {
                            blobSize = 1;
                        }
                        if (x.num > 0)
                        {
                            penRef = new Pen(this.cDocument.MarkersDef.GetColor(x.num - 1));
                            g.DrawEllipse(penRef, px - blobSize, py - blobSize, blobSize * 2, blobSize * 2);
                            penRef.Dispose();
                        }
                        else
                        {
                            g.DrawEllipse(pen, px - blobSize, py - blobSize, blobSize * 2, blobSize * 2);
                        }
                        break;
                    default:
                        break;
                }
            }
            // The font exists only in the text modes.
            if (font != null)
            {
                font.Dispose();
            }
            pen.Dispose();
            solidBrush.Dispose();
            solidBrush2.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GlobalRefresh(bool recalculateTrajs)
        {
            // Passing true drops the cached paths, so the next DrawLinesAndTrajs rebuilds them
            // even when the time is zero or less.
            if (recalculateTrajs && (this.globalTrajectories != null))
                {
                    this.globalTrajectories.Clear();
                    this.globalTrajectories = null;
                }

            this.Refresh();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Refresh()
		{
			// Seeks the player to the form time minus this camera's offset, so 5000 ms with a 200
			// ms offset seeks to 4800, after which the base class repaints.
			if (this._videoPlayer != null)
			{
                DrawMeasures(videoForm.CurrentTime);
				this._videoPlayer.SetPosition((double)(this.videoForm.CurrentTime - this.videoForm.GetVideoOffset(this.cameraIndex)));
			}

            base.Refresh();
		}

		#region IDocObserver_Member

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnMarkerChange(int reason, object marker)
		{
            // Any marker change, whatever the reason, triggers a repaint.
            Refresh(); 

        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnSegmentChange(int reason, object marker)
		{
			// For the listed reasons the pens are rebuilt so their colours and count match the
			// segments; other reasons, such as additions, rely on the lazy growth in
			// EleganceTraversalSegments.
			if((reason==kBatonChgReasons.Removed) ||
			   (reason==kBatonChgReasons.SegmentDestinationChanged) ||
			   (reason==kBatonChgReasons.SegmentOriginChanged) ||
			   (reason==kBatonChgReasons.Modified) ||
			   (reason==kBatonChgReasons.ColorChanged) ||
			   (reason==kBatonChgReasons.VisibilityChanged))
			{
                ReleasePensForSegments();
                CreatePensForSegments();
            	Refresh(); 
            }
		}
		#endregion

		#region IMeasureObserver_Member

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnDynMeasureChange(int reason, object m)
		{

           
            // Measure changes are ignored unless the form is in playing mode and a document is
            // loaded.
            if (!this.videoForm.PlayingMode || (this.cDocument == null))
            {
                return;
            }

            DynMeasure measure = m as DynMeasure;
            switch (reason)
            {
                case kDynMeasureChgReasons.VideoPositionChanged:
                case kDynMeasureChgReasons.RelativeTimeValueChanged:
                case kDynMeasureChgReasons.TimeValueChanged:
                case kDynMeasureChgReasons.OffsetValueChanged:
                    break;
                case kDynMeasureChgReasons.ValuesSplitted:

                    {
                        Refresh();

                        // Thread.Sleep blocks the calling thread for 20 ms before the follow-up
                        // broadcast. If this panel receives that broadcast, the ValuesJoined case
                        // below repaints once more.
                        Thread.Sleep(20);
                        this.cDocument.DynMeasures.BroadcastChange(measure, kDynMeasureChgReasons.ValuesJoined);
                        break;
                    }
                case kDynMeasureChgReasons.CurveAdded:
                case kDynMeasureChgReasons.CurveClipped:
                case kDynMeasureChgReasons.CurveModified:
                    // A null measure only repaints; a measure for this camera repaints and then
                    // broadcasts ValuesReCalculated; a measure for another camera is ignored.
                    if (measure == null)
                    {
                        Refresh();
                    }
                    else
                        if (measure.NuVideo == this.cameraIndex)
					{
                        Refresh();
						Thread.Sleep(20);
                        this.cDocument.DynMeasures.BroadcastChange(measure, kDynMeasureChgReasons.ValuesReCalculated);
                        break;
                    }
                    break;
                case kDynMeasureChgReasons.ValuesJoined:
                case kDynMeasureChgReasons.Removed:
                case kDynMeasureChgReasons.ViewingActivation:
                    Refresh();
                    break;

            }

		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMeasureChange(int reason, object m)
		{
           
            // Unlike the dynamic handler, this one does not check for a null document.
            if (!this.videoForm.PlayingMode)
            {
                return;
            }
          
            StaticMeasure measure = m as StaticMeasure;

            switch (reason)
            {
                case kStaticMeasureChgReasons.Added:
                    break;
                case kStaticMeasureChgReasons.ValuesSplitted:
                    break;
                case kStaticMeasureChgReasons.ValuesJoined:
                    break;
                // Follows the same pattern of repaint, 20 ms pause, then ValuesJoined, but
                // broadcasts through the form's measure list.
                case kStaticMeasureChgReasons.ViewActivation:
                    Refresh();
                    Thread.Sleep(20);
                    this.videoForm.Measures.BroadcastChange(measure, kStaticMeasureChgReasons.ValuesJoined);

                    break;
                case kMeasureChgReasons.TimeValueChanged:
                case kMeasureChgReasons.OffsetValueChanged:
                    break;

                case kMeasureChgReasons.Removed:
                case kMeasureChgReasons.CurveAdded:
                case kMeasureChgReasons.CurveClipped:
                case kMeasureChgReasons.CurveModified:

                    // Only measures assigned to this panel's camera cause a repaint and a
                    // recalculation broadcast.
                    if (measure.NuVideo == (int)this.cameraIndex)
                    {
                        Refresh();
                        Thread.Sleep(20);
                        this.videoForm.Measures.BroadcastChange(measure, kMeasureChgReasons.ValuesReCalculated);

                    }
                    break;

            }


		}	
		#endregion
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDataChange(kDocChgReasons reason, object details)
        {
            // A renaming on the sequence always drops the trajectory cache. The grouped reasons do
            // so only when details carries Marker2DRenameInfo, and 3D renamings are ignored.
            switch (reason)
            {
                case kDocChgReasons.Marker2DRenamedOnSeq:
                    GlobalRefresh(true);
                    break;
                case kDocChgReasons.Marker2DRenamed:
                case kDocChgReasons.Sequence3DComputed:
                case kDocChgReasons.AllDataChanged:
                case kDocChgReasons.Image2DChangedOnAllCameras:
                    if (details is Marker2DRenameInfo)
                    {
                        GlobalRefresh(true);
                    }
                    break;
                case kDocChgReasons.Marker3DRenamed:
                case kDocChgReasons.Marker3DRenamedOnSeq:
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLocalizedText(string textCode)
		{
			return Ralralin.Utilities.GetString(textCode);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExposureTostring(float exposure)
		{
		    string s;
		    int rem;

		    // n is the whole number of milliseconds and rem the leftover microseconds, after
		    // truncating exposure to an integer.
		    int n = Math.DivRem((int)exposure, 1000, out rem);

		    // Values under 1000 are shown as microseconds, for example 250 gives "250 µs".
		    if (exposure<1000)
		    {
		        s = exposure + " µs";
		    }
		    else
		    {
		        // A whole number of milliseconds prints as an integer, for example 2000 gives "2
		        // ms"; otherwise two decimals are shown, for example 2500 gives "2.50 ms".
		        if (rem!=0)
		        {
		            s = (exposure/1000f).ToString("0.00") + " ms";
		        }
		        else
                {
                    s = n + " ms";
                }
		    }
		    return s;
		}
		
    }
}
