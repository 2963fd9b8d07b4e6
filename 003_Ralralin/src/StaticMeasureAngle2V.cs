namespace Ralralin.Measure
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class StaticMeasureAngle2V : StaticMeasure
    {
        private Point line1Start;
        private Point line1End;
        private Point line2Start;
        private Point line2End;
        private Point line1StartVideo;
        private Point line1EndVideo;
        private Point line2StartVideo;
        /// <summary>
        /// line1Angle comes from screen points and drives the sense. The Video angles come from
        /// points scaled to video size and give the displayed value.
        /// </summary>
        private float line1Angle;
        private float sweepAngle;
        private float previousAngle;
        private float line1AngleVideo;
        private float line2AngleVideo;
        private AngleSense angleSense;
        protected Pen lineTextPen;
        public static string MeasureType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StaticMeasureAngle2V()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StaticMeasureAngle2V(Control control, Size videoSize, Point startPoint) : base(control, videoSize, startPoint)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void CommonInit()
        {
            base.CommonInit();
            // Uses the unit, colours and pens of the Angle3P preferences.
            unit = Ralralin.Pref.Preferences.Measures.Angle3P_DefUnit;
            typeMeasure = MeasureType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void CreateGraphicObjects()
        {
            base.CreateGraphicObjects();
            if (lineTextPen == null)
            {
                lineTextPen = new Pen(Ralralin.Pref.Preferences.Measures.Angle3P_TextColor, 1f);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DisposeGraphicObjects()
        {
            base.DisposeGraphicObjects();
            if (lineTextPen != null)
            {
                lineTextPen.Dispose();
                lineTextPen = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseMove(Point currPt)
        {
            if ((ptCnt == 1) || (ptCnt == 3))
            {
                Graphics graphics = container.CreateGraphics();
                if ((videoBitmapScaled != null) && !videoRectToRestore.Equals(Rectangle.Empty))
                {
                    graphics.DrawImage(videoBitmapScaled, videoRectToRestore, videoRectToRestore, GraphicsUnit.Pixel);
                }
                if (ptCnt == 1)
                {
                    int x = (line1Start.X < currPt.X) ? line1Start.X : currPt.X;
                    int y = (line1Start.Y < currPt.Y) ? line1Start.Y : currPt.Y;
                    // Bounding box of the dragged line with 5 pixels of margin, clamped at 0 on
                    // the left and top, so the next move can restore it.
                    videoRectToRestore = new Rectangle((x >= 5) ? (x - 5) : 0, (y >= 5) ? (y - 5) : 0, Math.Abs((int)(line1Start.X - currPt.X)) + 10, Math.Abs((int)(line1Start.Y - currPt.Y)) + 10);
                    graphics.DrawLine(movPen, line1Start, currPt);
                }
                else if ((ptCnt == 3) && (prevPt != currPt))
                {
                    float textX;
                    float textY;
                    float angleToHoriz = StaticMeasure.GetAngleToHoriz(currPt, line2Start);
                    Point point = ScalePtToVideo(currPt);
                    line2AngleVideo = StaticMeasure.GetAngleToHoriz(point, line2StartVideo);
                    if (angleSense == AngleSense.stdClockwise)
                    {
                        angleSense = GetInitialSense(angleToHoriz, line1Angle, out sweepAngle);
                        measure = line2AngleVideo - line1AngleVideo;
                    }
                    else
                    {
                        sweepAngle = ComputeSweep(angleToHoriz, line1Angle);
                        measure = ComputeSweep(line2AngleVideo, line1AngleVideo);
                        if (Math.Abs((float)(sweepAngle - previousAngle)) > 180f)
                        {
                            angleSense = AngleSense.stdClockwise;
                            angleSense = GetInitialSense(angleToHoriz, line1Angle, out sweepAngle);
                            measure = line2AngleVideo - line1AngleVideo;
                        }
                    }
                    previousAngle = sweepAngle;
                    string s = Math.Abs(measure).ToString("0.00", numFormat) + unit;
                    SizeF size = graphics.MeasureString(s, font);
                    // The label sits at the average of the four points, less half its size to
                    // centre it. The int sum is divided as integers, so 10 + 20 + 31 + 40 gives
                    // 25.
                    textX = (line1Start.X + line1End.X + line2Start.X + currPt.X) / 4 - size.Width / 2f;
                    textY = (line1Start.Y + line1End.Y + line2Start.Y + currPt.Y) / 4 - size.Height / 2f;
                    Rectangle enclosingRect = StaticMeasure.GetEnclosingRect(line1Start, line1End, line2Start);
                    Rectangle textRect = new Rectangle((int)textX, (int)textY, (int)size.Width, (int)size.Height);
                    enclosingRect = StaticMeasure.GetEnclosingRect(enclosingRect, currPt);
                    enclosingRect = Rectangle.Union(enclosingRect, textRect);
                    videoRectToRestore = new Rectangle((enclosingRect.Left >= 5) ? (enclosingRect.Left - 5) : 0, (enclosingRect.Top >= 5) ? (enclosingRect.Top - 5) : 0, (enclosingRect.Width < (container.Width - 10)) ? (enclosingRect.Width + 10) : container.Width, (enclosingRect.Height < (container.Height - 10)) ? (enclosingRect.Height + 10) : container.Height);
                    graphics.DrawLine(movPen, line1Start, line1End);
                    graphics.DrawLine(movPen, line2Start, currPt);
                    // Thin links tie the label to the start of each line.
                    DrawTextLinks(graphics, textRect, line1Start, line2Start);
                    graphics.DrawString(s, font, textBrush, textX, textY);
                }
                graphics.Dispose();
            }
            prevPt = currPt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseUp(Point endPt)
        {
            base.OnMouseUp(endPt);
            if (ptCnt == 0)
            {
                line1Start = endPt;
                line1StartVideo = ScalePtToVideo(line1Start);
                angleSense = AngleSense.stdClockwise;
                ptCnt++;
            }
            else if (ptCnt == 1)
            {
                line1End = endPt;
                line1Angle = StaticMeasure.GetAngleToHoriz(line1End, line1Start);
                line1EndVideo = ScalePtToVideo(line1End);
                line1AngleVideo = StaticMeasure.GetAngleToHoriz(line1EndVideo, line1StartVideo);
                ptCnt++;
            }
            else if (ptCnt == 2)
            {
                line2Start = endPt;
                line2StartVideo = ScalePtToVideo(line2Start);
                ptCnt++;
            }
            else
            {
                // The fourth click ends the measure. measure keeps the value from the last move
                // and is not recomputed from line2End.
                line2End = endPt;
                measureSize = container.Size;
                measureEnded = true;
                DisposeGraphicObjects();
                ptCnt = 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawTextLinks(Graphics graphics, Rectangle textRect, Point first, Point second)
        {
            graphics.DrawLine(lineTextPen, first, StaticMeasure.GetClosestPoint(textRect, first));
            graphics.DrawLine(lineTextPen, second, StaticMeasure.GetClosestPoint(textRect, second));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawEndTextLinks(UGraphics graphics, Rectangle textRect, Point first, Point second)
        {
            graphics.DrawLine(lineTextPen, first, StaticMeasure.GetClosestPoint(textRect, first));
            graphics.DrawLine(lineTextPen, second, StaticMeasure.GetClosestPoint(textRect, second));
        }

        /// <summary>
        /// The final drawing shows both lines, the links and the value. No arc is drawn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DoDrawMeasure(UGraphics g)
        {
            string s = Math.Abs(measure).ToString("0.00", numFormat) + unit;
            SizeF size = g.MeasureString(s, endFont);
            float x = (line1Start.X + line1End.X + line2Start.X + line2End.X) / 4 - size.Width / 2f;
            float y = (line1Start.Y + line1End.Y + line2Start.Y + line2End.Y) / 4 - size.Height / 2f;
            Rectangle textRect = new Rectangle((int)x, (int)y, (int)size.Width, (int)size.Height);
            float firstAngle = StaticMeasure.GetAngleToHoriz(line1End, line1Start);
            float secondAngle = StaticMeasure.GetAngleToHoriz(line2Start, line1Start);
            ComputeSweep(secondAngle, firstAngle);
            g.DrawLine(endPen, line1Start, line1End);
            g.DrawLine(endPen, line2Start, line2End);
            DrawEndTextLinks(g, textRect, line1Start, line2Start);
            g.DrawString(s, endFont, textBrush, x, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetArcRadius(Point pt, Point other)
        {
            int radius;
            int dx = pt.X - line1Start.X;
            if (dx < 0)
            {
                dx = -dx;
            }
            int dy = pt.Y - line1Start.Y;
            if (dy < 0)
            {
                dy = -dy;
            }
            if ((dx < 20) || (dy < 20))
            {
                radius = (dx > dy) ? (dx / 4) : (dy / 4);
            }
            else
            {
                radius = 80;
                if (dx > radius)
                {
                    radius = dx;
                }
                if ((dy > 80) && (dy < radius))
                {
                    radius = dy;
                }
                radius = radius >> 2;
            }
            return radius;
        }

        /// <summary>
        /// Picks the sense from the sign of angle - refAngle and returns that difference as the
        /// sweep. A zero difference counts as clockwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private AngleSense GetInitialSense(float angle, float refAngle, out float sweep)
        {
            sweep = angle - refAngle;
            AngleSense sense;
            if (sweep < 0f)
            {
                sense = AngleSense.antiClockwise;
            }
            else
            {
                sense = AngleSense.clockwise;
            }
            return sense;
        }

        /// <summary>
        /// Returns angle - refAngle, shifted by 360 so that its sign follows angleSense. Clockwise
        /// gives a positive sweep and anticlockwise a negative one, and a zero difference with
        /// clockwise becomes 360. Ref 170 and angle -170, clockwise: -340 + 360 = 20. Anticlockwise
        /// keeps -340. Because it reads angleSense, the sense must be set before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float ComputeSweep(float angle, float refAngle)
        {
            float sweep = angle - refAngle;
            if (refAngle > 0f)
            {
                if (angle > 0f)
                {
                    if (sweep > 0f)
                    {
                        if (angleSense == AngleSense.antiClockwise)
                        {
                            sweep -= 360f;
                        }
                    }
                    else if (angleSense == AngleSense.clockwise)
                    {
                        sweep += 360f;
                    }
                }
                else if (angleSense == AngleSense.clockwise)
                {
                    sweep += 360f;
                }
            }
            else if (angle > 0f)
            {
                if (angleSense == AngleSense.antiClockwise)
                {
                    sweep -= 360f;
                }
            }
            else if (sweep > 0f)
            {
                if (angleSense == AngleSense.antiClockwise)
                {
                    sweep -= 360f;
                }
            }
            else if (angleSense == AngleSense.clockwise)
            {
                sweep += 360f;
            }
            return sweep;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void AdaptPointsToNativeVideo()
        {
            base.AdaptPointsToNativeVideo();
            line1Start = PointToNativeVideoPoint(line1Start);
            line1End = PointToNativeVideoPoint(line1End);
            line2Start = PointToNativeVideoPoint(line2Start);
            line2End = PointToNativeVideoPoint(line2End);
        }

        public override float Measure
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Math.Abs(measure);
            }
        }

        protected override Color MovColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Ralralin.Pref.Preferences.Measures.Angle3P_PenColor;
            }
        }

        protected override Color EndColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Ralralin.Pref.Preferences.Measures.Angle3P_PenColor;
            }
        }

        protected override Color TextColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Ralralin.Pref.Preferences.Measures.Angle3P_TextColor;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PutTo(BinaryWriter bWriter)
        {
            // The field order must match GetFrom. Only line1Angle is stored; the video angles are
            // not.
            base.PutTo(bWriter);
            bWriter.Write(line1Start.X);
            bWriter.Write(line1Start.Y);
            bWriter.Write(line1End.X);
            bWriter.Write(line1End.Y);
            bWriter.Write(line2Start.X);
            bWriter.Write(line2Start.Y);
            bWriter.Write(line2End.X);
            bWriter.Write(line2End.Y);
            bWriter.Write(line1Angle);
            bWriter.Write((int)angleSense);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetFrom(BinaryReader bReader, int version)
        {
            base.GetFrom(bReader, version);
            line1Start = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            line1End = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            line2Start = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            line2End = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            line1Angle = bReader.ReadSingle();
            angleSense = (AngleSense)bReader.ReadInt32();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static StaticMeasureAngle2V()
        {
            MeasureType = "Angle BCA";
        }
    }
}
