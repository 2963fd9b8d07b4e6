/*
 * Measures a straight-line distance on a video frame with two mouse releases. The first OnMouseUp
 * fixes the start point. Each OnMouseMove then erases the previous drawing from the cached scaled
 * bitmap, recomputes the distance and draws a line with a centred label. The second release fixes
 * the end point and ends the measure. DoDrawMeasure redraws the finished line and label using the
 * value last computed while moving, and PutTo and GetFrom append the two axis scale fields after
 * the base data.
 */
namespace Ralralin.Measure
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class StaticMeasureDistance : StaticMeasure
    {
        /// <summary>
        /// Horizontal and vertical scale factors, both defaulting to 1; PutTo and GetFrom write and
        /// read them.
        /// </summary>
        private float scaleH;
        private float scaleV;
        /// <summary>
        /// Multiplier applied to the length in CalculateMeasureDistance; at 1 the result is the raw
        /// length in the coordinates ScalePtToVideo returns.
        /// </summary>
        private float scale;
        /// <summary>
        /// When true, the line is still drawn but the numeric label is not, both while moving and
        /// in the final drawing.
        /// </summary>
        private bool calirationMode;
        public static string MeasureType = "Distance";

        public StaticMeasureDistance()
        {
            this.scaleH = 1f;
            this.scaleV = 1f;
            this.scale = 1f;
        }

        public StaticMeasureDistance(Control control, Size videoSize, Point startPoint) : base(control, videoSize, startPoint)
        {
            this.scaleH = 1f;
            this.scaleV = 1f;
            this.scale = 1f;
        }

        protected override void CommonInit()
        {
            base.CommonInit();
            this.unit = Ralralin.Pref.Preferences.Measures.Distance_DefUnit;
            this.typeMeasure = MeasureType;
        }

        public override void OnMouseMove(Point currPt)
        {
            // Nothing is drawn until the first mouse release has set startPt and raised ptCnt to
            // 1.
            if (this.ptCnt > 0)
            {
                float x;
                float y;
                Graphics graphics = this.container.CreateGraphics();
                // Paints back the region covered by the previous line and label from the cached
                // scaled bitmap, erasing them; this is skipped on the first move, while the
                // rectangle is still empty.
                if ((this.videoBitmapScaled != null) && !this.videoRectToRestore.Equals(Rectangle.Empty))
                {
                    graphics.DrawImage(this.videoBitmapScaled, this.videoRectToRestore, this.videoRectToRestore, GraphicsUnit.Pixel);
                }
                this.measure = this.CalculateMeasureDistance(currPt);
                string s = this.measure.ToString("0.000", this.numFormat) + this.unit;
                SizeF ef = graphics.MeasureString(s, this.font);
                // Centres the label on the segment midpoint, which uses integer division; e.g.
                // start (10,20) and current (110,60) with a 40×12 label give x = 60 − 20 = 40 and
                // y = 40 − 6 = 34.
                x = ((this.startPt.X + currPt.X) / 2) - (ef.Width / 2f);
                y = ((this.startPt.Y + currPt.Y) / 2) - (ef.Height / 2f);
                Rectangle rectangle = Rectangle.Union(StaticMeasure.GetEnclosingRect(this.startPt, currPt), new Rectangle((int) x, (int) y, (int) ef.Width, (int) ef.Height));
                // Widens the union of line and label by 5 pixels on each side so the next restore
                // covers a margin around them. Left and top clamp to 0 (a left of 3 becomes 0),
                // and width or height becomes the full container size when adding 10 would reach
                // it.
                this.videoRectToRestore = new Rectangle(((rectangle.Left >= 5) ? (rectangle.Left - 5) : 0), ((rectangle.Top >= 5) ? (rectangle.Top - 5) : 0), ((rectangle.Width < (this.container.Width - 10)) ? (rectangle.Width + 10) : this.container.Width), ((rectangle.Height < (this.container.Height - 10)) ? (rectangle.Height + 10) : this.container.Height));
                graphics.DrawLine(this.movPen, this.startPt, currPt);
                if (!this.calirationMode)
                {
                    graphics.DrawString(s, this.font, this.textBrush, x, y);
                }
                graphics.Dispose();
            }
        }

        public override void OnMouseUp(Point endPt)
        {
            base.OnMouseUp(endPt);
            if (this.ptCnt == 0)
            {
                this.startPt = endPt;
            }
            else if (this.ptCnt == 1)
            {
                // measure is not recomputed here; it keeps the value from the last mouse move.
                this.endPt = endPt;
                this.measureEnded = true;
                // In this method, later releases only increase ptCnt, so start and end stay fixed
                // after the second one.
                this.DisposeGraphicObjects();
            }
            this.ptCnt++;
        }

        protected override void DoDrawMeasure(UGraphics g)
        {
            float x;
            float y;
            g.DrawLine(this.endPen, this.startPt, this.endPt);
            string s = this.measure.ToString("0.000", this.numFormat) + this.unit;
            SizeF ef = g.MeasureString(s, this.endFont);
            x = ((this.startPt.X + this.endPt.X) / 2) - (ef.Width / 2f);
            y = ((this.startPt.Y + this.endPt.Y) / 2) - (ef.Height / 2f);
            if (!this.calirationMode)
            {
                g.DrawString(s, this.endFont, this.textBrush, x, y);
            }
        }

        private float CalculateMeasureDistance(Point apt)
        {
            // Both points go through ScalePtToVideo before subtraction; e.g. a difference of (3,4)
            // gives 5 × scale.
            Point point = base.ScalePtToVideo(this.startPt);
            Point point2 = base.ScalePtToVideo(apt);
            return (float) (this.scale * Math.Sqrt((double) (((point2.X - point.X) * (point2.X - point.X)) + ((point2.Y - point.Y) * (point2.Y - point.Y)))));
        }

        public float ScaleH
        {
            get
            {
                return this.scaleH;
            }
            set
            {
                this.scaleH = value;
            }
        }

        public float ScaleV
        {
            get
            {
                return this.scaleV;
            }
            set
            {
                this.scaleV = value;
            }
        }

        public float Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
            }
        }

        public bool CalirationMode
        {
            get
            {
                return this.calirationMode;
            }
            set
            {
                this.calirationMode = value;
                // Either assignment replaces both pens with the reference-line colour, 1 pixel
                // wide for the moving line and 3 pixels for the finished one.
                this.movPen = new Pen(new SolidBrush(Ralralin.Pref.Preferences.Measures.HorizRef_PenColor), 1f);
                this.endPen = new Pen(new SolidBrush(Ralralin.Pref.Preferences.Measures.HorizRef_PenColor), 3f);
            }
        }

        protected override Color MovColor
        {
            get
            {
                return Ralralin.Pref.Preferences.Measures.Distance_PenColor;
            }
        }

        protected override Color EndColor
        {
            get
            {
                return Ralralin.Pref.Preferences.Measures.Distance_PenColor;
            }
        }

        protected override Color TextColor
        {
            get
            {
                return Ralralin.Pref.Preferences.Measures.Distance_TextColor;
            }
        }

        public override void PutTo(BinaryWriter bWriter)
        {
            // Field order must match GetFrom: the base data comes first, then scaleH and scaleV as
            // 4-byte floats; scale and the calibration flag are not written.
            base.PutTo(bWriter);
            bWriter.Write(this.scaleH);
            bWriter.Write(this.scaleV);
        }

        public override void GetFrom(BinaryReader bReader, int version)
        {
            // version is only passed to the base reader; the two floats are read regardless of it.
            base.GetFrom(bReader, version);
            this.scaleH = bReader.ReadSingle();
            this.scaleV = bReader.ReadSingle();
        }
    }
}
