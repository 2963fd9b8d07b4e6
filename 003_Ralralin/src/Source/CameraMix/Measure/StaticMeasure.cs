/*
 * Base class for measures drawn over a video panel: it holds start and end points, the measured
 * value, unit, name, camera number and time. Subclasses supply behaviour through overridable mouse
 * handlers, DoDrawMeasure and colour properties. The first mouse press creates pens and fonts and
 * records the container size as measureSize. Later conversions to video or native coordinates
 * divide by measureSize, so it must be set before they run. Records are written type string first,
 * and CreateMeasure uses that string to rebuild the right subclass on load. Static helpers compute
 * angles, enclosing rectangles and nearest handle points, and copy screen pixels through GDI.
 */
using System;
using System.Drawing;

using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;

using Ralralin.Pref;

using Ralralin.Measure.DrawingTools;

namespace Ralralin.Measure
{
    public class StaticMeasure : IDisposable, INamedObject
    {
        #region Variables
        // Mesures
        public enum MeasureModes { None = 0, ZoomIn, ZoomOut, HorizRef, Distance, Angle3P, Angle2V, AngleH, AngleV, VertiRef, Off = None };
        public enum AngleSense { antiClockwise = -1, stdClockwise, clockwise };

        /// <summary>
        /// These are set only by AdaptToNativeVideo. The native conversions divide by their sizes,
        /// so they must be non-empty by then.
        /// </summary>
        Rectangle srcRect, nativeRect; 

        protected Point startPt, endPt, prevPt;
        protected Pen movPen;
        protected Pen endPen;
        protected SolidBrush textBrush;
        protected Control container;
        /// <summary>
        /// CommonInit grabs the current player frame and a copy resized to the panel. OnEscape
        /// paints from the resized copy.
        /// </summary>
        protected Bitmap videoBitmap, videoBitmapScaled;
        /// <summary>
        /// Rectangle.Empty means there is nothing to repaint on escape.
        /// </summary>
        protected Rectangle videoRectToRestore; 
        protected bool measureStarted;
        protected bool measureEnded;
        protected bool permanent;
        protected Font font, endFont;
        protected NumberFormatInfo numFormat;
        protected String unit, name, typeMeasure;

        protected int ptCnt;
        protected float measure;
        /// <summary>
        /// measureSize is the space the point coordinates are expressed in. It is the divisor in
        /// both point conversions.
        /// </summary>
        protected Size measureSize, videoSize;
        // Variables membres
        int nuCam;
        float time;
        #endregion

        #region General
        /// <summary>
        /// Native GDI and User32 calls used by GetBitmap to copy window pixels.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, Int32 dwRop);
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// This constructor is used by CreateMeasure when loading. Without a container, CommonInit
        /// captures no bitmaps.
        /// </summary>
        public StaticMeasure()
        {
            unit = ""; name = ""; typeMeasure = "";
            CommonInit();
        }
        public StaticMeasure(Control control, Size videoSize, Point startPoint)
        {
            unit = ""; name = ""; typeMeasure = "";
            // container must be set before CommonInit, which grabs the video frame only when the
            // container is a VideoPanel.
            this.container = control;
            this.videoSize = videoSize;
            CommonInit();
            startPt = startPoint;
        }
        protected virtual void CommonInit()
        {
            numFormat = new NumberFormatInfo();
            // MeasureText formats with this, so values show one decimal digit.
            numFormat.NumberDecimalDigits = 1;
            if (container != null)
            {
                VideoPanel video = container as VideoPanel;
                if (video != null)
                {
                    DraleTix.DSGraph graph = video.VideoPlayer;
                    videoBitmap = graph.GetCurrentImage();
                    // Scaling the frame to the panel size lets OnEscape use the same rectangle as
                    // both source and destination.
                    videoBitmapScaled = new Bitmap(videoBitmap, video.Size);
                    videoRectToRestore = Rectangle.Empty;
                }
            }
        }
        public virtual void Dispose()
        {
            this.DisposeGraphicObjects();
            // Both bitmaps are created together in CommonInit, so the scaled one is only checked
            // once the frame exists.
            if (videoBitmap != null)
            {
                videoBitmap.Dispose();
                if (videoBitmapScaled != null) videoBitmapScaled.Dispose();
            }
        }

        protected virtual void CreateGraphicObjects()
        {
            // Each object is created only when null, so repeated calls reuse what already exists.
            if (movPen == null) movPen = new Pen(MovColor, 1);
            if (endPen == null) endPen = new Pen(EndColor, 2);
            // The font used while moving is two points larger than the font used for the finished
            // measure.
            if (font == null) font = new Font(Measures.FontName, Preferences.Measures.MeasuresFontSize + 2, FontStyle.Regular);
            if (endFont == null) endFont = new Font(Measures.FontName, Preferences.Measures.MeasuresFontSize, FontStyle.Regular);
            if (textBrush == null) textBrush = new SolidBrush(TextColor);

        }
        protected virtual void DisposeGraphicObjects()
        {
            if (movPen != null) { movPen.Dispose(); movPen = null; }
            if (endPen != null) { endPen.Dispose(); endPen = null; }
            if (font != null) { font.Dispose(); font = null; }
            if (endFont != null) { endFont.Dispose(); endFont = null; }
            if (textBrush != null) { textBrush.Dispose(); textBrush = null; }
        }

        public virtual void OnMouseDown(Point startPt)
        {
            // Only the first press starts a measure. Later presses leave startPt and measureSize
            // unchanged.
            if (!measureStarted)
            {
                CreateGraphicObjects();
                measureSize = container.Size;
                this.startPt = startPt;
                measureStarted = true;
            }
        }
        public virtual void OnMouseMove(Point currPt)
        {
        }
        public virtual void OnMouseUp(Point endPt)
        {
            this.endPt = endPt;
            // container must be non-null here, and the current panel size becomes the coordinate
            // space again.
            measureSize = container.Size;
        }
        public virtual void OnEscape()
        {
            // re-draw bitmap into image area
            if ((container != null) && (videoBitmapScaled != null) && !videoRectToRestore.Equals(Rectangle.Empty))
            {
                Graphics g = container.CreateGraphics();
                // The same rectangle is used for source and destination because the scaled bitmap
                // matches the panel size.
                g.DrawImage(videoBitmapScaled, videoRectToRestore, videoRectToRestore, GraphicsUnit.Pixel);
                g.Dispose();
            }
            ptCnt = 0;
        }

        public void DrawMeasure(UGraphics g)
        {
            // Objects are created and disposed around every draw, so current colours and
            // preference font sizes are picked up each time.
            CreateGraphicObjects();
            DoDrawMeasure(g);
            DisposeGraphicObjects();
        }
        protected virtual void DoDrawMeasure(UGraphics g)
        {
        }
        protected Point ScalePtToVideo(Point Pt)
        {
            // The product and quotient are computed in int before widening to double, so the value
            // is already truncated. For example, 3 * 640 / 400 gives 4, not 4.8, and Math.Round
            // then changes nothing.
            double X = Pt.X * videoSize.Width / measureSize.Width;
            double Y = Pt.Y * videoSize.Height / measureSize.Height;
            return new Point((int)Math.Round(X), (int)Math.Round(Y));
        }
        public virtual void AdaptToNativeVideo(Rectangle srcRect, Rectangle nativeRect)
        {
            this.srcRect = srcRect;
            this.nativeRect = nativeRect;
            // The order matters: the points are converted using the old measureSize as divisor,
            // and only then does measureSize become nativeRect.Size.
            AdaptPointsToNativeVideo();
            measureSize = nativeRect.Size;
        }
        protected virtual void AdaptPointsToNativeVideo()
        {
            startPt = PointToNativeVideoPoint(startPt); 
            endPt = PointToNativeVideoPoint(endPt);
        }
        protected Point PointToNativeVideoPoint(Point Pt)
        {
            // For example, with srcRect (100,50,200,100), measureSize 400x200 and Pt (80,40), X =
            // 100 + 80*200/400 = 140 and Y = 50 + 40*100/200 = 70, using integer arithmetic.
            double X = srcRect.Left + Pt.X * srcRect.Width / measureSize.Width;
            double Y = srcRect.Top + Pt.Y * srcRect.Height / measureSize.Height;
            return new Point((int)Math.Round(X), (int)Math.Round(Y));
        }
        protected Size SizeToNativeVideoSize(Size size)
        {
            // Unlike the point conversion, this scales relative to nativeRect rather than
            // measureSize.
            double width = size.Width * srcRect.Width / nativeRect.Width;
            double height = size.Height * srcRect.Height / nativeRect.Height;
            return new Size((int)Math.Round(width), (int)Math.Round(height));
        }
        #endregion

        #region Attributes
        public bool MeasureEnded { get { return measureEnded; } }

        public String Name { get { return name; } set { name = value; } }
        public String TypeMeasure { get { return typeMeasure; } }
        public int Camera { get { return nuCam; } set { nuCam = value; } }
        /// <summary>
        /// This is a zero-based view of the one-based camera number. Setting either property
        /// updates both.
        /// </summary>
        public int NuVideo { get { return nuCam - 1; } set { nuCam = value + 1; } }
        public Control Container { get { return container; } set { container = value; } }

        public float Time { get { return time; } set { time = value; } }
        public String TimeString { get { return Utilities.GetTimeString(time, Utilities.TimeFormat.HHMMSSxx); } }

        public virtual float Measure { get { return measure; } }
        public virtual String MeasureText { get { return Measure.ToString(Measures.MeasureCharFormat, numFormat); } }
        public String Unit { get { return unit; } set { unit = value; } }

        public bool Permanent { get { return permanent; } set { permanent = value; } }

        #endregion

        #region Colors
        protected virtual Color MovColor { get { return Color.White; } }
        protected virtual Color EndColor { get { return Color.White; } }
        protected virtual Color TextColor { get { return Color.White; } }
        #endregion

        #region File
        /// <summary>
        /// GetFrom must read the same fields in the same order, apart from typeMeasure, which the
        /// loader consumes first.
        /// </summary>
        public virtual void PutTo(BinaryWriter bWriter)
        {
            bWriter.Write(typeMeasure);
            bWriter.Write(name);
            // The zero-based number is stored, and GetFrom restores it through the NuVideo setter.
            bWriter.Write(NuVideo);
            bWriter.Write(time);
            bWriter.Write(measure);
            bWriter.Write(unit);
            bWriter.Write(startPt.X); bWriter.Write(startPt.Y); bWriter.Write(endPt.X); bWriter.Write(endPt.Y);
            bWriter.Write(measureSize.Width); bWriter.Write(measureSize.Height);
            bWriter.Write(permanent);
        }
        public virtual void GetFrom(BinaryReader bReader, int version)
        {
            name = bReader.ReadString();
            NuVideo = bReader.ReadInt32();
            time = bReader.ReadSingle();
            measure = bReader.ReadSingle();
            unit = bReader.ReadString();
            startPt = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            endPt = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            measureSize = new Size(bReader.ReadInt32(), bReader.ReadInt32());
            // Files older than version 8 lack this flag, so permanent keeps its default of false.
            if (version >= 8) permanent = bReader.ReadBoolean();
        }
        /// <summary>
        /// The string is matched against each subclass's MeasureType constant. No match returns
        /// null.
        /// </summary>
        public static StaticMeasure CreateMeasure(String measureType)
        {
            StaticMeasure measure = null;
            if (measureType.Equals(StaticMeasureHorizRef.MeasureType)) measure = new StaticMeasureHorizRef();
            else if (measureType.Equals(StaticMeasureVertiRef.MeasureType)) measure = new StaticMeasureVertiRef();
            else if (measureType.Equals(StaticMeasureDistance.MeasureType)) measure = new StaticMeasureDistance();
            else if (measureType.Equals(StaticMeasureAngle3P.MeasureType)) measure = new StaticMeasureAngle3P();
            else if (measureType.Equals(StaticMeasureAngle2V.MeasureType)) measure = new StaticMeasureAngle2V();
            else if (measureType.Equals(StaticMeasureAngleH.MeasureType)) measure = new StaticMeasureAngleH();
            else if (measureType.Equals(StaticMeasureAngleV.MeasureType)) measure = new StaticMeasureAngleV();
            return measure;
        }
        #endregion

        #region Calcul
        public static float GetAngleToHoriz(Point Pt1, Point Pt0)
        {
            // The result is in degrees from -180 to 180. Screen Y grows downward, so Pt1 (10,10)
            // with Pt0 (0,0) gives 45.
            float angle = (float)(Math.Atan2(Pt1.Y - Pt0.Y, Pt1.X - Pt0.X) * 180 / Math.PI);
            return angle;
        }
        public static Rectangle GetEnclosingRect(Point p1, Point p2)
        {
            int left, bottom, right, top;
            // The variable named bottom holds the smaller Y. The +1 makes the size inclusive of
            // both points: (2,3) and (5,1) give Rectangle(2,1,4,3).
            left = ((p1.X < p2.X) ? p1.X : p2.X);
            right = ((p1.X > p2.X) ? p1.X : p2.X);
            bottom = ((p1.Y < p2.Y) ? p1.Y : p2.Y);
            top = ((p1.Y > p2.Y) ? p1.Y : p2.Y);
            return new Rectangle(left, bottom, right - left + 1, top - bottom + 1);
        }
        public static Rectangle GetEnclosingRect(Rectangle r, Point p)
        {
            int left, bottom, right, top;
            // The rectangle grows only along an axis where p lies outside r. The width and height
            // also add 1 to r.Right - r.Left and r.Bottom - r.Top.
            if (p.X < r.Left) { left = p.X; right = r.Right; }
            else if (p.X > r.Right) { left = r.Left; right = p.X; }
            else { left = r.Left; right = r.Right; }
            if (p.Y < r.Top) { bottom = p.Y; top = r.Bottom; }
            else if (p.Y > r.Bottom) { top = p.Y; bottom = r.Top; }
            else { bottom = r.Top; top = r.Bottom; }
            return new Rectangle(left, bottom, right - left + 1, top - bottom + 1);
        }
        public static Rectangle GetEnclosingRect(Point p1, Point p2, Point p3)
        {
            int left, bottom, right, top;
            // Each bound starts from the first two points and is widened by the third.
            left = ((p1.X < p2.X) ? p1.X : p2.X); if (p3.X < left) left = p3.X;
            right = ((p1.X > p2.X) ? p1.X : p2.X); if (p3.X > right) right = p3.X;
            bottom = ((p1.Y < p2.Y) ? p1.Y : p2.Y); if (p3.Y < bottom) bottom = p3.Y;
            top = ((p1.Y > p2.Y) ? p1.Y : p2.Y); if (p3.Y > top) top = p3.Y;
            return new Rectangle(left, bottom, right - left + 1, top - bottom + 1);
        }
        public static int SqDistance(Point p1, Point p2)
        {
            // The square root is never taken, which is enough for comparing distances.
            return (p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y);
        }
        public static Point GetClosestPoint(Rectangle r, Point p)
        {
            // The candidates are the left and right mid-heights plus points at a quarter, half and
            // three quarters of the width on the top and bottom edges. Strict < keeps the earlier
            // candidate on ties.
            int dd, sqDist = 10000;
            int yMean, xHalfDy, xHalfDx, xThreeDx;
            Point pRes = new Point(r.Left, yMean = r.Top + r.Height / 2);
            // The initial 10000 is replaced here, so the left-middle point is the starting best.
            // For r (0,0,100,40) and p (30,-5), the top point (25,0) wins with 50.
            sqDist = SqDistance(p, pRes);
            Point pt = new Point(xHalfDx = r.Left + r.Width / 4, r.Top);
            if ((dd = SqDistance(p, pt)) < sqDist) { pRes = pt; sqDist = dd; }
            pt = new Point(xHalfDy = r.Left + r.Width / 2, r.Top);
            if ((dd = SqDistance(p, pt)) < sqDist) { pRes = pt; sqDist = dd; }
            pt = new Point(xThreeDx = r.Right - r.Width / 4, r.Top);
            if ((dd = SqDistance(p, pt)) < sqDist) { pRes = pt; sqDist = dd; }
            pt = new Point(r.Right, yMean);
            if ((dd = SqDistance(p, pt)) < sqDist) { pRes = pt; sqDist = dd; }
            pt = new Point(xThreeDx, r.Bottom);
            if ((dd = SqDistance(p, pt)) < sqDist) { pRes = pt; sqDist = dd; }
            pt = new Point(xHalfDy, r.Bottom);
            if ((dd = SqDistance(p, pt)) < sqDist) { pRes = pt; sqDist = dd; }
            pt = new Point(xHalfDx, r.Bottom);
            if ((dd = SqDistance(p, pt)) < sqDist) { pRes = pt; sqDist = dd; }
            return pRes;
        }

        /// <summary>
        /// Copies a dx-by-dy area at (x,y) of the window's screen into a new bitmap. Callers must
        /// keep the returned bitmap, because oldBitmap is disposed on success and returned
        /// unchanged on failure.
        /// </summary>
        public static Bitmap GetBitmap(IntPtr src_hWnd, Bitmap oldBitmap, int x, int y, int dx, int dy)
        {
            Bitmap bitmap = null;
            try
            {
                IntPtr hScrDC = GetDC(src_hWnd);

                bitmap = new Bitmap(dx, dy);
                Graphics gBitmap = Graphics.FromImage(bitmap);
                IntPtr hBitmapDC = gBitmap.GetHdc();

                BitBlt(hBitmapDC, 0, 0, dx, dy, hScrDC, x, y, (int)CopyPixelOperation.SourceCopy);

                ReleaseDC(src_hWnd, hScrDC);
                // The HDC taken from gBitmap must be released before gBitmap is disposed.
                gBitmap.ReleaseHdc(hBitmapDC);
                gBitmap.Dispose();

                if (oldBitmap != null) oldBitmap.Dispose(); // dispose old bitmap

                return bitmap;
            }
            catch
            {
                // The partly built bitmap is discarded so the previous image survives an error.
                if (bitmap != null) bitmap.Dispose();
                return oldBitmap; // return old bitmap if there is an error 
            }
        }
        #endregion
    }
}
