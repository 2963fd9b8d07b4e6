/*
 * Measures an angle against a vertical reference axis through the start point, reusing the
 * horizontal angle measure it derives from. It overrides only how the reference is chosen and how
 * raw angles become sweep angles. FixStartAngle picks a start angle of -90 or 90 from the sign of
 * the first angle. It then places the axis point 30 units from Pt0 along Y, sets the rotation
 * sense and shifts measure. ComputeSweepAngle and MakeDynAxisPoint later read the startAngle and
 * sense stored there.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Ralralin.Measure
{
    /// <summary>
    /// Class for Static Vertical angle measure (Perpendicular)
    /// </summary>

    public class StaticMeasureAngleV : StaticMeasureAngleH
    {
        /// <summary>
        /// CommonInit copies this mutable static into typeMeasure, so changing it only affects
        /// measures initialised afterwards.
        /// </summary>
        public static String MeasureType = "Angle";

        /// <summary>
        /// Default constructor for Static Vertical Angle Measure
        /// </summary>
        public StaticMeasureAngleV() : base()
        {
        }

        /// <summary>
        /// constructor for StaticMeasureAngleV class
        /// </summary>
        /// <param name="control">Picture control (screen)</param>
        /// <param name="videoSize">Size in video mm</param>
        /// <param name="startPoint">the start point of the measure</param>
        public StaticMeasureAngleV(Control control, Size videoSize, Point startPoint) : base(control, videoSize, startPoint)
        {
        }

        protected override void CommonInit()
        {
            base.CommonInit();
            // Assigned after base.CommonInit so this value is the one left in typeMeasure, even if
            // the base sets it too.
            typeMeasure = MeasureType;
        }

        /// <summary>
        /// Returns newAngle minus the chosen reference, positive for clockwise and negative for
        /// anticlockwise. Both branches also re-base measure on the axis: they add 90 for the -90
        /// axis and subtract 90 for the 90 axis.
        /// </summary>
        protected override float FixStartAngle(float newAngle)
        {
            float sweepAngle;

            if (newAngle < 0)

            {// heading down
                startAngle = -90.0f;
                Pt1.X = Pt0.X;
                Pt1.Y = Pt0.Y - 30;
                // Past -90 the sense flips: -120 gives anticlockwise with sweep -30, while -45
                // gives clockwise with sweep 45.
                if (newAngle < -90)

                {// cw or counter-cw

                    theAngleSense = AngleSense.antiClockwise;
                    sweepAngle = newAngle - startAngle;
                    measure -= startAngle;

                }
                else
                {
                    theAngleSense = AngleSense.clockwise;
                    sweepAngle = newAngle - startAngle;
                    measure -= startAngle;
                }
            }
            else
            {// heading up
                startAngle = 90.0f;
                Pt1.X = Pt0.X;
                Pt1.Y = Pt0.Y + 30;

                // Exactly 90 counts as anticlockwise with zero sweep. 45 gives anticlockwise with
                // sweep -45, and 120 gives clockwise with sweep 30.
                if (newAngle <= 90)

                {// cw or counter-cw

                    theAngleSense = AngleSense.antiClockwise;
                    sweepAngle = newAngle - startAngle;
                    measure -= startAngle;

                }
                else
                {
                    theAngleSense = AngleSense.clockwise;
                    sweepAngle = newAngle - startAngle;
                    measure -= startAngle;
                }

            }

            return sweepAngle;
        }

        /// <summary>
        /// Uses the startAngle and sense stored by FixStartAngle.
        /// </summary>
        protected override float ComputeSweepAngle(float newAngle)
        {
            return ComputeSweepAngle(newAngle, this.startAngle, this.theAngleSense);
        }

        /// <summary>
        /// Static value fro testing
        /// </summary>
        /// <param name="newAngle">angle measured to be converted</param>
        /// <param name="theAngleSense">member has to decide if clockwise or counterclockwise</param>
        /// <returns></returns>
        static public float ComputeSweepAngle(float newAngle, float startAngle, AngleSense theAngleSense)
        {
            // For inputs in -180..180, clockwise results fall in 0..360 and anticlockwise results
            // in -360..0.
            float sweepAngle;

            // the start angle is the real conversion factor
            // OK try to convert result to degree from -90 --> +270
            if (startAngle == -90)

            {// vertical down
                // With newAngle 10, clockwise gives 100 and anticlockwise gives -260.
                if (newAngle >= 0)
                    // 0 --> 90
                    if (theAngleSense == AngleSense.clockwise)
                        sweepAngle = newAngle + 90;
                    else
                        sweepAngle = newAngle - 270;
                else
                if (theAngleSense == AngleSense.clockwise)
                {
                    // -120 gives 330 and -45 gives 45.
                    if (newAngle < -90)
                        sweepAngle = 450 + newAngle;
                    else
                        sweepAngle = 90 + newAngle; // -95
                }
                else
                {
                    // -45 gives -315. -120 gives -390, which the wrap brings to -30.
                    sweepAngle = newAngle - 270;
                    if (sweepAngle < -360)
                        sweepAngle += 360;
                }
            }
            else
            {
                // Any startAngle other than -90 is treated as the 90 axis. For negative input, the
                // trailing else pairs with this if: -45 gives 225 clockwise or -135 anticlockwise.
                if (newAngle >= 0)

                    // 0 --> 90
                    if (theAngleSense == AngleSense.clockwise)
                    {
                        // 120 gives 30 and 45 gives 315.
                        if (newAngle > 90)
                            sweepAngle = newAngle - 90;
                        else
                            sweepAngle = 270 + newAngle;
                    }
                    else
                    {
                        // 45 gives -45 and 120 gives -330.
                        if (newAngle < 90)
                            sweepAngle = newAngle - 90;
                        else
                            sweepAngle = newAngle - 450;
                    }
                else
                // < 0
                    if (theAngleSense == AngleSense.clockwise)
                    sweepAngle = 270 + newAngle;
                else
                    sweepAngle = newAngle - 90; // -95
            }

            return sweepAngle;
        }

        protected override void MakeDynAxisPoint(int radius = 30)
        {
            Pt1 = Pt0;
            // The offset is +radius only when startAngle is 90, otherwise -radius, matching the
            // ±30 offsets FixStartAngle uses with the default radius.
            Pt1.Y += (this.startAngle == 90 ) ? radius : -radius;
        }

    }
}
