/*
 * Measures an angle defined by three clicks on a video control: the first click fixes the vertex,
 * the second the baseline and the third the end ray. OnMouseUp advances the ptCnt step counter,
 * OnMouseMove draws a live preview straight onto the control between clicks, and DoDrawMeasure
 * redraws the finished measure from the three stored points. Angles are computed twice: once in
 * control coordinates for drawing, and once in video coordinates (points passed through
 * ScalePtToVideo) for the value shown. The shared angleSense field keeps the direction of the
 * sweep stable while the cursor moves, and PutTo and GetFrom store and reload the points, start
 * angle and sense in one fixed order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Ralralin.Measure
{
    public class StaticMeasureAngle3P : StaticMeasure
    {

        #region Vars

        private Point centerPt;     // Rotation center point (Real coords)
        private Point startPt;      // Start measured angle (Real coords)
        private Point lastPt;       // Measured angle endpoint (Real coords)

        /// <summary>
        /// Scaled copies feed only the displayed value, so the number comes from video-space angles
        /// while the pie and lines are drawn with the control-space points.
        /// </summary>
        private Point centerPtScaled;     // Rotation center point (Scaled coords)
        private Point startPtScaled;      // Start measured angle (Scaled coords)

        private float startAngle;     // Start angle.
        private float sweepAngle;     // Sweep angle.

        /// <summary>
        /// Sweep from the previous mouse move; a jump of more than 180 degrees against it means the
        /// cursor crossed the baseline, and the sense is then worked out again.
        /// </summary>
        private float lastSweepAngle; // Last sweep angle.

        private float startAngleScaled, endAngleScaled;

        /// <summary>
        /// stdClockwise is set on the first click and means the direction is still undecided; the
        /// first preview move replaces it with clockwise or antiClockwise.
        /// </summary>
        private AngleSense angleSense; // Sense of measurement

        public static string MeasureType = "Angle 3 points";

        private Pen anglePen;            // Pen to draw the measured angle.

        protected SolidBrush pieBrush;

        #endregion

        // -------------------------------------------------------------
        public StaticMeasureAngle3P()
            : base()
        {
            
        }        
        
        // ------------------------------------------------------------- //
        public StaticMeasureAngle3P(Control control, Size videoSize, Point startPoint)
            : base(control, videoSize, startPoint)
        {
            
        }


        // -------------------------------------------------------------
        protected override void CommonInit()
        {
            base.CommonInit();
            unit = Ralralin.Pref.Preferences.Measures.Angle3P_DefUnit;
            typeMeasure = MeasureType;
        }

        // -------------------------------------------------------------
        protected override void CreateGraphicObjects()
        {
            base.CreateGraphicObjects();
            // Objects are created only when null, so repeated calls reuse them;
            // DisposeGraphicObjects nulls them so a later call builds new ones.
            if (anglePen == null)
            {
                anglePen = new Pen(new SolidBrush(EndColor), 2);
            }

            if (pieBrush == null)
            {
                pieBrush = new SolidBrush(Ralralin.Pref.Preferences.Measures.Angle3P_PieColor);
            }
        }

        // -------------------------------------------------------------
        protected override void DisposeGraphicObjects()
        {
            base.DisposeGraphicObjects();
            if (anglePen != null)
            {
                anglePen.Dispose();
                anglePen = null;
            }
            if (pieBrush != null)
            {
                pieBrush.Dispose();
                pieBrush = null;
            }
        }

        // ------------------------------------------------------------- //
        public override void OnMouseMove(Point currPt)
        {
            // Nothing is drawn until the vertex exists, but prevPt is still updated below on every
            // move.
            if (ptCnt >= 1)
            {
                Graphics g = container.CreateGraphics();

                // Restore saved video bitmap
                if (videoBitmapScaled != null && !videoRectToRestore.Equals(Rectangle.Empty))
                {
                    // Repaints the region dirtied by the previous preview frame from the saved
                    // video bitmap, erasing the old rubber band before the new one is drawn.
                    g.DrawImage(videoBitmapScaled, videoRectToRestore, videoRectToRestore, GraphicsUnit.Pixel);
                }

                // The first time check just baseline definition.
                if (ptCnt == 1)
                {
                    int xStart = centerPt.X < currPt.X ? centerPt.X : currPt.X;
                    int yStart = centerPt.Y < currPt.Y ? centerPt.Y : currPt.Y;

                    // Dirty region is the box around the line, grown by 5 pixels on each side and
                    // clamped at 0, so the next move can erase it.
                    videoRectToRestore = new Rectangle(xStart >= 5 ? xStart - 5 : 0, yStart >= 5 ? yStart - 5 : 0,
                                                       Math.Abs(centerPt.X - currPt.X) + 10, Math.Abs(centerPt.Y - currPt.Y) + 10);

                    g.DrawLine(movPen, centerPt, currPt);
                }

                // The second time we can calculate angle.
                else if (ptCnt == 2 && prevPt != currPt)
                {
                    int radius = GetRadius(centerPt, startPt, currPt);
                    float endAngle = GetAngleToHoriz(currPt, centerPt);      // Angle to last point.

                    Point tempPt = ScalePtToVideo(currPt);
                    endAngleScaled = GetAngleToHoriz(tempPt, centerPtScaled);

                    // Calculate sweep angle, which is correct for first measure.
                    // For clockwise "runaway" scanning the sweep angle will overpass 180 degrees.
                    // For antiClockwise "runaway" scanning the sweep angle will be more than -180 degrees.

                    // Check if first measure.
                    if (angleSense == StaticMeasure.AngleSense.stdClockwise)
                    {
                        // First move after the baseline: the sign of the raw difference picks the
                        // sense, and the value is the plain difference of the scaled angles.
                        angleSense = FindAngleSens(endAngle, startAngle, out sweepAngle);
                        measure = endAngleScaled - startAngleScaled;
                    }
                    // Subsequences fixes.
                    else
                    {
                        // Later moves keep the chosen sense, adding or subtracting 360 so the
                        // sweep can pass 180 degrees in that direction.
                        sweepAngle = ComputeSweepAngle(endAngle, startAngle);
                        measure = ComputeSweepAngle(endAngleScaled, startAngleScaled);
                        
                        // Check if sweep angle overpass 180 degrees (clockwise or anticlockwise)
                        if (Math.Abs(sweepAngle - lastSweepAngle) > 180)
                        {
                            angleSense = AngleSense.stdClockwise;
                            // Example with a baseline at 0 and a clockwise sweep of 1: moving to
                            // -1 gives 359 from ComputeSweepAngle, a jump of 358, so the sense is
                            // rederived from the raw -1 and becomes antiClockwise with a sweep of
                            // -1.
                            angleSense = FindAngleSens(endAngle, startAngle, out sweepAngle);
                            measure = endAngleScaled - startAngleScaled;
                        }
                    }
                    lastSweepAngle = sweepAngle;

                    // ---------------------------------------
                    string strMeasure = Math.Abs(measure).ToString("F1", numFormat) + unit;

                    // Calculate middle position to draw text
                    SizeF stringSize = g.MeasureString(strMeasure, font);

                    // Half the diagonal of the text box, rounded up; for a 40 by 20 box it is
                    // sqrt(400 + 100), about 22.4, so 23.
                    int siz = (int)Math.Ceiling(Math.Sqrt((double)
                                   (stringSize.Width * stringSize.Width / 4 + stringSize.Height * stringSize.Height / 4)));
                    // Bisector of the drawn arc, so the label sits midway along the measured
                    // angle.
                    float middleAngle = startAngle + sweepAngle / 2;

                    // Text centre lies radius + siz out along the bisector, which keeps the whole
                    // box clear of the arc; subtracting half the size turns that centre into a
                    // top-left corner.
                    float textX = centerPt.X + (int)((radius + siz) * Math.Cos((middleAngle * System.Math.PI / 180.0))) - stringSize.Width / 2;
                    float textY = centerPt.Y + (int)((radius + siz) * Math.Sin(middleAngle * System.Math.PI / 180.0)) - stringSize.Height / 2;
                    // ---------------------------------------

                    Rectangle arcRect = new Rectangle(centerPt.X - radius, centerPt.Y - radius, radius * 2 + 1, radius * 2 + 1);
                    // The union covers the arc circle, the two rays and the label, so the next
                    // restore erases everything drawn this frame.
                    arcRect = Rectangle.Union(arcRect, GetEnclosingRect(centerPt, startPt, currPt));

                    Rectangle textRect = new Rectangle((int)textX, (int)textY, (int)stringSize.Width, (int)stringSize.Height);
                    arcRect = Rectangle.Union(arcRect, textRect);
                    
                    // Grows the region by 5 pixels a side, clamped at 0, and falls back to the
                    // full control width or height when the region would exceed it.
                    videoRectToRestore = new Rectangle(arcRect.Left >= 5 ? arcRect.Left - 5 : 0, arcRect.Top >= 5 ? arcRect.Top - 5 : 0,
                        arcRect.Width < container.Width - 10 ? arcRect.Width + 10 : container.Width,
                        arcRect.Height < container.Height - 10 ? arcRect.Height + 10 : container.Height);

                    // GetRadius never returns below 1, so this guard only matters if that changes.
                    if (radius > 0)
                    {
                        g.FillPie(pieBrush, centerPt.X - radius, centerPt.Y - radius, radius * 2, radius * 2, startAngle, sweepAngle);
                        g.DrawArc(movPen, centerPt.X - radius, centerPt.Y - radius, radius * 2, radius * 2, startAngle, sweepAngle);
                    }

                    g.DrawLine(movPen, centerPt, startPt);
                    g.DrawLine(movPen, centerPt, currPt);

                    g.DrawString(strMeasure, font, textBrush, textX, textY);
                }
                g.Dispose();
            }
            prevPt = currPt;
        }

        // ------------------------------------------------------------- //
        public override void OnMouseUp(Point endPt)
        {
            // The base class runs first on every click, before the step counter below is examined.
            base.OnMouseUp(endPt);

            // Paso 1 - Definicion del centro de rotacion

            if (ptCnt == 0)
            {
                // Both control and scaled vertex are stored here, because each later angle is
                // measured around them.
                centerPt = endPt;
                centerPtScaled = ScalePtToVideo(centerPt);
                angleSense = StaticMeasure.AngleSense.stdClockwise;
                ptCnt++;
            }

            // Paso 2 - Definicion de la baseline

            else if (ptCnt == 1)
            {
                startPt = endPt;
                // The baseline angle is fixed once here; every later sweep is measured from it.
                startAngle = GetAngleToHoriz(startPt, centerPt);

                startPtScaled = ScalePtToVideo(startPt);
                startAngleScaled = GetAngleToHoriz(startPtScaled, centerPtScaled);

                ptCnt++;
            }

            // Fin de la medicion
            else
            {
                lastPt = endPt;
                // The control size at the end of the measure is kept alongside the points.
                measureSize = container.Size;        // Guardo dimensiones del video...
                measureEnded = true;
                // The preview is finished, so the pens and brushes are released;
                // CreateGraphicObjects rebuilds them when needed. Resetting ptCnt makes the next
                // click start a new vertex.
                DisposeGraphicObjects();
                ptCnt = 0;
            }
        }

        // ------------------------------------------------------------- //
        protected override void DoDrawMeasure(UGraphics g)
        {
            // Recomputed from the three saved points, so the drawing follows any change made to
            // them after the measure ended.
            int radius = GetRadius(centerPt, startPt, lastPt);

            float drawStartAngle = GetAngleToHoriz(startPt, centerPt);
            float drawEndAngle = GetAngleToHoriz(lastPt, centerPt);

            // El sentido de la medida se termina definiendo en el momento que la hago
            // con lo que para la lectura aca no es necesario preocuparse por esto.
            float drawSweepAngle = ComputeSweepAngle(drawEndAngle, drawStartAngle);
            // The value shown is the measure saved during the last preview, not one recomputed
            // from the drawing angles.
            string strMeasure = Math.Abs(measure).ToString("F1", numFormat) + unit;

            // Calculate middle position to draw text
            SizeF stringSize = g.MeasureString(strMeasure, endFont);

            int siz = (int)Math.Ceiling(Math.Sqrt((double)
                        (stringSize.Width * stringSize.Width / 4 + stringSize.Height * stringSize.Height / 4)));
            float middleAngle = drawStartAngle + drawSweepAngle / 2;

            float textX = centerPt.X + (int)((radius + siz) * Math.Cos((middleAngle * System.Math.PI / 180.0))) - stringSize.Width / 2;
            float textY = centerPt.Y + (int)((radius + siz) * Math.Sin(middleAngle * System.Math.PI / 180.0)) - stringSize.Height / 2;

            // Si no imprimo esto en modo linea no entiendo la referencia angular...
            if (radius > 0)
            {
                g.FillPie(pieBrush, centerPt.X - radius, centerPt.Y - radius, radius * 2, radius * 2, drawStartAngle, drawSweepAngle);
                // The finished arc uses anglePen in EndColor, while the preview used movPen.
                g.DrawArc(anglePen, centerPt.X - radius, centerPt.Y - radius, radius * 2, radius * 2, drawStartAngle, drawSweepAngle);
            }

            g.DrawLine(endPen, centerPt, startPt);
            g.DrawLine(endPen, centerPt, lastPt);

            g.DrawString(strMeasure, endFont, textBrush, textX, textY);
        }

        // ------------------------------------------------------------- //
        public static int GetRadius(Point Pt0, Point Pt1, Point Pt2)
        {
            // Distances from Pt0 to Pt1 and to Pt2 are truncated to whole pixels, and the shorter
            // one becomes RR.
            int deltaX = Pt1.X - Pt0.X;
            int deltaY = Pt1.Y - Pt0.Y;

            int R1 = (int)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

            deltaX = Pt2.X - Pt0.X;
            deltaY = Pt2.Y - Pt0.Y;

            int R2 = (int)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

            int RR = R1 <= R2 ? R1 : R2;

            // RR from 10 upward is compressed with integer arithmetic: RR of 100 gives 10 + 7000 /
            // 230 = 10 + 30 = 40. RR of 240 or more gives a fixed 80.
            if (RR >= 10)
            {
                if (RR >= 240)
                {
                    return 80;
                }
                return (int)(10 + RR * 70 / 230);
            }
            // Below 10 the shorter ray length is used directly, but at least 1, so a vertex
            // clicked on top of another point still gets a non-zero radius.
            if (RR <= 1)
            {
                return 1;
            }
            return RR;
        }

        // -------------------------------------------------------------
        public static AngleSense FindAngleSens(float newAngle, float startAngle, out float sweepAngle)
        {
            // A raw difference of zero counts as clockwise.
            sweepAngle = newAngle - startAngle;
            return sweepAngle < 0 ? StaticMeasure.AngleSense.antiClockwise : StaticMeasure.AngleSense.clockwise;
        }

        // -------------------------------------------------------------
        private float ComputeSweepAngle(float newAngle, float baseAngle)
        {
            return ComputeSweepAngle(newAngle, baseAngle, angleSense);
        }

        // -------------------------------------------------------------
        public static float ComputeSweepAngle(float newAngle, float startAngle, AngleSense theAngleSense)
        {
            // The raw difference is corrected by 360 so its sign matches the given sense. Example,
            // clockwise from 170 to -170: raw -340 becomes 20. With stdClockwise no branch changes
            // it.
            float sweep = newAngle - startAngle;

            if (startAngle > 0)
            {
                if (newAngle > 0)
                {
                    if (sweep > 0)
                    {
                        if (theAngleSense == AngleSense.antiClockwise)
                        {
                            sweep -= 360;         // To name angle less than -180 (negative), or more than 180 (positive).
				        }
			        }
                    else
                    {
                        // When both angles are equal under clockwise, sweep is 0 and takes this
                        // branch, giving 360 rather than 0.
                        if (theAngleSense == AngleSense.clockwise)
                        {
                            sweep += 360;         
				        }
                    }
                }
                else
                {
                    // Start positive and end not positive always gives a negative raw sweep, so
                    // only the clockwise case needs correcting.
                    if (theAngleSense == AngleSense.clockwise)
                    {
                        sweep += 360;       // Name big sweeps.
                    }
                }
            }
            else
            {
                // Start not positive and end positive always gives a positive raw sweep, so only
                // the antiClockwise case needs correcting.
                if (newAngle > 0)
                {
                    if (theAngleSense == AngleSense.antiClockwise)
                    {
                        sweep -= 360;         // The same.
                    }
                }
                else
                {
                    if (sweep > 0)
                    {
                        if (theAngleSense == AngleSense.antiClockwise)
                        {
                            sweep -= 360;         // Name big sweeps.
                        }
			        }
                    else
                    {
                        if (theAngleSense == AngleSense.clockwise)
                        {
                            sweep += 360;
                        }
                    }
                }
            }

            return sweep;
        }

        // -------------------------------------------------------------
        protected override void AdaptPointsToNativeVideo()
        {
            base.AdaptPointsToNativeVideo();
            // Only the three control-space points are converted; the angles and scaled copies are
            // not touched here.
            centerPt = PointToNativeVideoPoint(centerPt);
            startPt = PointToNativeVideoPoint(startPt);
            lastPt = PointToNativeVideoPoint(lastPt); 
        }

        #region Properties

        public override float Measure
        {
            get
            {
                // Sign of measure encodes direction only, so callers get the unsigned size.
                return Math.Abs(measure);
            }
        }

        protected override Color MovColor
        {
            get { return Ralralin.Pref.Preferences.Measures.Angle3P_PenColor; }
        }

        /// <summary>
        /// Preview and final lines share the same preference colour.
        /// </summary>
        protected override Color EndColor
        {
            get { return Ralralin.Pref.Preferences.Measures.Angle3P_PenColor; }
        }

        protected override Color TextColor
        {
            get { return Ralralin.Pref.Preferences.Measures.Angle3P_TextColor; }
        }

        #endregion

        #region File functions

        public override void PutTo(BinaryWriter bWriter)
        {
            base.PutTo(bWriter);

            // Field order here must match GetFrom exactly: base data, then the three points,
            // startAngle and the sense as an int.
            bWriter.Write(centerPt.X);
            bWriter.Write(centerPt.Y);
            bWriter.Write(startPt.X);
            bWriter.Write(startPt.Y);
            bWriter.Write(lastPt.X);
            bWriter.Write(lastPt.Y);

            bWriter.Write(startAngle);
            bWriter.Write((int)angleSense);

        }

        public override void GetFrom(BinaryReader bReader, int version)
        {
            base.GetFrom(bReader, version);
            centerPt = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            startPt = new Point(bReader.ReadInt32(), bReader.ReadInt32());
            lastPt = new Point(bReader.ReadInt32(), bReader.ReadInt32());

            startAngle = bReader.ReadSingle();
            // Reading the sense back is what lets DoDrawMeasure recompute the sweep in the same
            // direction after loading.
            angleSense = (AngleSense)bReader.ReadInt32();
        }

        #endregion
    }
}
