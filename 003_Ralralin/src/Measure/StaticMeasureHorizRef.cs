/*
 * Measures a horizontal reference length. After the first mouse release sets the start, each move
 * erases the previous line from the cached scaled bitmap. It then draws a line held to the start
 * point's row and stores the absolute horizontal offset in scaled coordinates. The second release
 * fixes the end point and ends the measure.
 */
namespace Ralralin.Measure
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class StaticMeasureHorizRef : StaticMeasure
    {
        public static string MeasureType = "px";

        public StaticMeasureHorizRef()
        {
        }

        public StaticMeasureHorizRef(Control control, Size videoSize, Point startPoint) : base(control, videoSize, startPoint)
        {
        }

        protected override void CommonInit()
        {
            base.CommonInit();
            this.unit = "y";
            this.typeMeasure = MeasureType;
        }

        public override void OnMouseMove(Point currPt)
        {
            // Drawing starts only after the first release has set startPt.
            if (this.ptCnt > 0)
            {
                Graphics graphics = this.container.CreateGraphics();
                if ((this.videoBitmapScaled != null) && !this.videoRectToRestore.Equals(Rectangle.Empty))
                {
                    graphics.DrawImage(this.videoBitmapScaled, this.videoRectToRestore, this.videoRectToRestore, GraphicsUnit.Pixel);
                }
                this.measure = this.CalculateYMeasure(currPt);
                // Keeps the moving line horizontal by taking only the current X.
                Point point = new Point(currPt.X, this.startPt.Y);
                Rectangle enclosingRect = StaticMeasure.GetEnclosingRect(this.startPt, point);
                // The area saved for erasing is a strip 2 pixels high running along the line.
                this.videoRectToRestore = new Rectangle(enclosingRect.Left, enclosingRect.Top, enclosingRect.Width, 2);
                graphics.DrawLine(this.movPen, this.startPt, point);
                graphics.Dispose();
            }
        }

        /// <summary>
        /// The first release sets the start, the second sets the end and ends the measure, and
        /// every call raises ptCnt.
        /// </summary>
        public override void OnMouseUp(Point endPt)
        {
            base.OnMouseUp(endPt);
            if (this.ptCnt == 0)
            {
                this.startPt = endPt;
            }
            else if (this.ptCnt == 1)
            {
                this.endPt = endPt;
                this.measureEnded = true;
                this.DisposeGraphicObjects();
            }
            this.ptCnt++;
        }

        protected override void DoDrawMeasure(UGraphics g)
        {
            // Only the line is drawn, with no label; it joins the start to the raw end point as
            // released.
            g.DrawLine(this.endPen, this.startPt, this.endPt);
        }

        private float CalculateYMeasure(Point apt)
        {
            Point point = base.ScalePtToVideo(this.startPt);
            Point point2 = base.ScalePtToVideo(apt);
            // The square root of dx² is the absolute X difference; e.g. scaled X values of 100 and
            // 40 give 60.
            return (float)Math.Sqrt((double)((point2.X - point.X) * (point2.X - point.X)));
        }

        protected override Color MovColor
        {
            get
            {
                // Moving and finished lines share one preference colour.
                return Ralralin.Pref.Preferences.Measures.HorizRef_PenColor;
            }
        }

        protected override Color EndColor
        {
            get
            {
                return Ralralin.Pref.Preferences.Measures.HorizRef_PenColor;
            }
        }
    }
}
