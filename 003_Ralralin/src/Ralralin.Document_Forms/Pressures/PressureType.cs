/*
 * Holds one pressure sample: a pressure value, a screen point and a step kind, all set together by
 * the constructor.
 */
namespace Ralralin.Document_Forms.Pressures
{
    using NR4B;
    using System.Drawing;

    public class PressureVect
    {
        public double Pressure;
        public Point Pos;
        public StepKind StepKind;

        public PressureVect(double pressure, Point position, StepKind stepKind)
        {
            Pressure = pressure;
            Pos = position;
            this.StepKind = stepKind;
        }
    }
}
