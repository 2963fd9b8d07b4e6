namespace Ralralin.Measure
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Measures the angle between the line from the vertex Pt0 to the pointer and the horizontal
    /// through Pt0. Pt1 is the end of the drawn axis, on whichever side the angle is taken from.
    /// </summary>
    public class StaticMeasureAngleH : StaticMeasure
    {
        protected Point Pt0;
        protected Point Pt1;
        protected Point Pt2;
        /// <summary>
        /// The displayed value comes from these video-scaled points, while the arc is drawn from
        /// the screen points.
        /// </summary>
        protected Point Pt0Video;
        protected Point Pt2Video;
        protected float startAngle;
        protected float sweepAngle;
        protected float previousAngle;
        protected AngleSense theAngleSense;
        public static string MeasureType;
        /// <summary>
        /// Pixels by which the drawn axis reaches past the arc.
        /// </summary>
        protected const int AxisOffset = 10;
        private Pen arcPen;
        protected SolidBrush pieBrush;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StaticMeasureAngleH()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StaticMeasureAngleH(Control control, Size videoSize, Point startPoint) : base(control, videoSize, startPoint)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void CommonInit()
        {
            base.CommonInit();
            unit = Ralralin.Pref.Preferences.Measures.AngleHV_DefUnit;
            typeMeasure = MeasureType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void CreateGraphicObjects()
        {
            base.CreateGraphicObjects();
            if (arcPen == null)
            {
                arcPen = new Pen(new SolidBrush(EndColor), 2f);
            }
            if (pieBrush == null)
            {
                pieBrush = new SolidBrush(Ralralin.Pref.Preferences.Measures.AngleHV_PieColor);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DisposeGraphicObjects()
        {
            base.DisposeGraphicObjects();
            if (arcPen != null)
            {
                arcPen.Dispose();
                arcPen = null;
            }
            if (pieBrush != null)
            {
                pieBrush.Dispose();
                pieBrush = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseMove(Point currPt)
        {
            if (ptCnt >= 1)
            {
                Graphics graphics = container.CreateGraphics();
                // Erase the previous frame by copying back the patch of scaled video it covered.
                if ((videoBitmapScaled != null) && !videoRectToRestore.Equals(Rectangle.Empty))
                {
                    graphics.DrawImage(videoBitmapScaled, videoRectToRestore, videoRectToRestore, GraphicsUnit.Pixel);
                }
                if (prevPt != currPt)
                {
                    float angleToHoriz = StaticMeasure.GetAngleToHoriz(currPt, Pt0);
                    Point pt = ScalePtToVideo(currPt);
                    // measure must hold the raw video angle at this point. When the angle is taken
                    // from the left side, FixStartAngle shifts it by 180 in place.
                    measure = StaticMeasure.GetAngleToHoriz(pt, Pt0Video);
                    int radius = StaticMeasureAngle3P.GetRadius(Pt0, currPt, currPt);
                    MakeDynAxisPoint(radius + AxisOffset);
                    // stdClockwise marks a fresh measure, so the first move picks the side and the
                    // direction.
                    if (theAngleSense == AngleSense.stdClockwise)
                    {
                        sweepAngle = FixStartAngle(angleToHoriz);
                    }
                    else
                    {
                        sweepAngle = ComputeSweepAngle(angleToHoriz);
                        measure = ComputeSweepAngle(measure);
                        // A jump of more than 180 degrees between two moves means the pointer
                        // crossed the reference axis. The side and direction are then chosen
                        // again, instead of letting the arc wrap to almost a full turn. Example:
                        // with start 0 and clockwise, moving from 2 to -2 degrees gives sweeps 2
                        // then 358. Choosing again turns the second into -2.
                        if (Math.Abs((float)(sweepAngle - previousAngle)) > 180f)
                        {
                            // Reset measure to the raw angle before FixStartAngle shifts it again.
                            measure = StaticMeasure.GetAngleToHoriz(pt, Pt0Video);
                            sweepAngle = FixStartAngle(angleToHoriz);
                        }
                    }
                    previousAngle = sweepAngle;
                    string s = Math.Abs(measure).ToString("0.00", numFormat) + unit;
                    SizeF size = graphics.MeasureString(s, font);
                    // Half the diagonal of the text box. Placing the text centre this far past the
                    // arc along its bisector keeps the box off the arc in every direction. A 40 x
                    // 20 box gives ceil(sqrt(400 + 100)) = 23.
                    int textOffset = (int)Math.Ceiling(Math.Sqrt((double)((((size.Width * size.Width) / 4f) + ((size.Height * size.Height) / 4f)))));
                    // Bisector of the arc. Degrees are converted to radians for Math.Cos and
                    // Math.Sin.
                    float midAngle = startAngle + (sweepAngle / 2f);
                    float x = Pt0.X + ((int)((double)((radius + textOffset) * Math.Cos((midAngle * 3.1415926535897931) / 180.0))))-(size.Width / 2f);
                    float y = Pt0.Y + ((int)((double)((radius + textOffset) * Math.Sin((midAngle * 3.1415926535897931) / 180.0))))-(size.Height / 2f);
                    // The area to restore covers the arc's bounding square (inclusive, hence +1),
                    // the lines and the text. It gets 5 pixels of margin, with the origin clamped
                    // at 0 and the size clamped to the container.
                    Rectangle rect = Rectangle.Union(new Rectangle(Pt0.X - radius, Pt0.Y - radius, (radius * 2) + 1, (radius * 2) + 1), StaticMeasure.GetEnclosingRect(Pt0, Pt1, currPt));
                    rect = Rectangle.Union(rect, new Rectangle((int)x, (int)y, (int)size.Width, (int)size.Height));
                    videoRectToRestore = new Rectangle((rect.Left >= 5) ? (rect.Left - 5) : 0, (rect.Top >= 5) ? (rect.Top - 5) : 0, (rect.Width < (container.Width - 10)) ? (rect.Width + 10) : container.Width, (rect.Height < (container.Height - 10)) ? (rect.Height + 10) : container.Height);
                    // The pie is filled first so the arc, lines and text stay on top. A positive
                    // sweep runs clockwise in FillPie and DrawArc.
                    graphics.FillPie(pieBrush, Pt0.X - radius, Pt0.Y - radius, radius * 2, radius * 2, startAngle, sweepAngle);
                    graphics.DrawArc(movPen, Pt0.X - radius, Pt0.Y - radius, radius * 2, radius * 2, startAngle, sweepAngle);
                    graphics.DrawLine(movPen, Pt0, Pt1);
                    graphics.DrawLine(movPen, Pt0, currPt);
                    graphics.DrawString(s, font, textBrush, x, y);
                }
                // CreateGraphics returns a new object on every move, so it is released here.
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
                // The first click sets the vertex and resets the sense so the next move picks the
                // side.
                Pt0 = endPt;
                Pt0Video = ScalePtToVideo(Pt0);
                theAngleSense = AngleSense.stdClockwise;
                ptCnt++;
            }
            else if (ptCnt == 1)
            {
                // The second click ends the measure. measure keeps the value from the last move
                // and is not recomputed from Pt2.
                Pt2 = endPt;
                Pt2Video = ScalePtToVideo(Pt2);
                ptCnt = 0;
                measureSize = container.Size;
                measureEnded = true;
                DisposeGraphicObjects();
            }
        }

        /// <summary>
        /// Redraws the finished angle from the stored startAngle and theAngleSense through
        /// ComputeSweepAngle only, so the arc keeps the direction chosen while dragging. Pt1 is
        /// rebuilt from the radius, replacing the value that was loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DoDrawMeasure(UGraphics g)
        {
            float angleToHoriz = StaticMeasure.GetAngleToHoriz(Pt2, Pt0);
            float sweep = ComputeSweepAngle(angleToHoriz);
            string s = Math.Abs(measure).ToString("0.00", numFormat) + unit;
            SizeF size = g.MeasureString(s, endFont);
            int radius = StaticMeasureAngle3P.GetRadius(Pt0, Pt2, Pt2);
            MakeDynAxisPoint(radius + AxisOffset);
            int textOffset = (int)Math.Ceiling(Math.Sqrt((double)(((size.Width * size.Width) / 4f) + ((size.Height * size.Height) / 4f))));
            float midAngle = startAngle + (sweep / 2f);
            float x = Pt0.X + ((int)((double)((radius + textOffset) * Math.Cos((midAngle * 3.1415926535897931) / 180.0)))) - (size.Width / 2f);
            float y = Pt0.Y + ((int)((double)((radius + textOffset) * Math.Sin((midAngle * 3.1415926535897931) / 180.0)))) - (size.Height / 2f);
            g.FillPie(pieBrush, Pt0.X - radius, Pt0.Y - radius, radius * 2, radius * 2, startAngle, sweep);
            g.DrawArc(arcPen, Pt0.X - radius, Pt0.Y - radius, radius * 2, radius * 2, startAngle, sweep);
            g.DrawLine(endPen, Pt0, Pt1);
            g.DrawLine(endPen, Pt0, Pt2);
            g.DrawString(s, endFont, textBrush, x, y);
        }

        /// <summary>
        /// Puts Pt1 on the horizontal through Pt0: to the right when the angle is taken from 0, to
        /// the left otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void MakeDynAxisPoint(int radius = 30)
        {
            Pt1 = Pt0;
            Pt1.X += (startAngle == 0f) ? radius : -radius;
        }

        /// <summary>
        /// Picks the horizontal side nearer to newAngle and takes the direction from its sign, then
        /// returns the sweep from that side. It also moves Pt1 30 pixels to that side and shifts
        /// measure by 180 for the left side. For 120 it gives start 180, anticlockwise, sweep -60,
        /// and subtracts 180 from measure. For -150 it gives start 180, clockwise, sweep 30, and
        /// adds 180.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual float FixStartAngle(float newAngle)
        {
            float sweep;
            if ((newAngle > 90f) || (newAngle < -90f))
            {
                startAngle = 180f;
                Pt1.X = Pt0.X - 30;
                Pt1.Y = Pt0.Y;
                if (newAngle < -90f)
                {
                    theAngleSense = AngleSense.clockwise;
                    sweep = newAngle + startAngle;
                    measure += startAngle;
                }
                else
                {
                    theAngleSense = AngleSense.antiClockwise;
                    sweep = newAngle - startAngle;
                    measure -= startAngle;
                }
            }
            else
            {
                startAngle = 0f;
                Pt1.X = Pt0.X + 30;
                Pt1.Y = Pt0.Y;
                if (newAngle >= 0f)
                {
                    theAngleSense = AngleSense.clockwise;
                    sweep = newAngle;
                }
                else
                {
                    theAngleSense = AngleSense.antiClockwise;
                    sweep = newAngle;
                }
            }
            return sweep;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual float ComputeSweepAngle(float newAngle)
        {
            return ComputeSweepAngle(newAngle, startAngle, theAngleSense);
        }

        /// <summary>
        /// Returns the sweep from startAngle to newAngle in the given sense, so it can exceed 180
        /// instead of taking the shorter way. Start 0, clockwise, newAngle -30 gives 330. Start
        /// 180, clockwise, newAngle 10 gives 190. Only startAngle 0 has its own branch; any other
        /// value is handled as 180.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float ComputeSweepAngle(float newAngle, float startAngle, StaticMeasure.AngleSense theAngleSense)
        {
            float sweep;
            if (startAngle == 0f)
            {
                if (newAngle >= 0f)
                {
                    if (theAngleSense == AngleSense.clockwise)
                    {
                        sweep = newAngle;
                    }
                    else
                    {
                        sweep = newAngle - 360f;
                    }
                }
                else if (theAngleSense == AngleSense.clockwise)
                {
                    sweep = 360f + newAngle;
                }
                else
                {
                    sweep = newAngle;
                }
            }
            else if (newAngle >= 0f)
            {
                if (theAngleSense == AngleSense.clockwise)
                {
                    sweep = 180f + newAngle;
                }
                else
                {
                    sweep = newAngle - 180f;
                }
            }
            else if (theAngleSense == AngleSense.clockwise)
            {
                sweep = 180f + newAngle;
            }
            else
            {
                sweep = newAngle - 180f;
            }
            return sweep;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void AdaptPointsToNativeVideo()
        {
            base.AdaptPointsToNativeVideo();
            Pt0 = PointToNativeVideoPoint(Pt0);
            Pt1 = PointToNativeVideoPoint(Pt1);
            Pt2 = PointToNativeVideoPoint(Pt2);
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
                return Ralralin.Pref.Preferences.Measures.AngleHV_PenColor;
            }
        }

        protected override Color EndColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Ralralin.Pref.Preferences.Measures.AngleHV_PenColor;
            }
        }

        protected override Color TextColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Ralralin.Pref.Preferences.Measures.AngleHV_TextColor;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PutTo(BinaryWriter bWriter)
        {
            // The field order must match GetFrom exactly. The video-scaled points are not written.
            base.PutTo(bWriter);
            bWriter.Write(Pt0.X);
            bWriter.Write(Pt0.Y);
            bWriter.Write(Pt1.X);
            bWriter.Write(Pt1.Y);
            bWriter.Write(Pt2.X);
            bWriter.Write(Pt2.Y);
            bWriter.Write(startAngle);
            bWriter.Write((int)theAngleSense);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetFrom(BinaryReader bReader, int version)
        {
            base.GetFrom(bReader, version);
            Pt0 = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            Pt1 = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            Pt2 = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            startAngle = bReader.ReadSingle();
            theAngleSense = (AngleSense)bReader.ReadInt32();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static StaticMeasureAngleH()
        {
            MeasureType = "Angle HV";
        }
    }
}
