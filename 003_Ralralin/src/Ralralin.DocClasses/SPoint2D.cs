/*
 * Represents an integer pixel position that also carries a marker number and an area, with vector
 * arithmetic and distance helpers for geometry on detected points. The operators treat a point as
 * a 2D vector: + and - work per coordinate and give results with num and size set to 0, * between
 * two points is the dot product, and scaling by a float truncates each coordinate back to int.
 * DistanceToSegment builds on -, * and Norme. The line helpers take a line in the form y = a·x +
 * b, which cannot express a vertical line.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

#pragma warning disable 660
#pragma warning disable 661
namespace Ralralin.DocClasses
{
    public struct SPoint2D
    {
        public int x; /* x-coordinate */
        public int y; /* y-coordinate */
        public short num; /* number of the marker around which the point was detected */
        public short size; /* aera of the point */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SPoint2D(int X, int Y)
        {
            x = X;
            y = Y;
            this.num = this.size = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SPoint2D(int X, int Y, short aNum, short aSize)
        {
            this.x = X;
            this.y = Y;
            this.num = aNum;
            this.size = aSize;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Set(int[] aPoint2D)
        {
            // Only the first two elements are read, so num and size keep their values; the array
            // needs at least two elements.
            this.x = aPoint2D[0];
            this.y = aPoint2D[1];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Set2(int[] aPoint2D)
        {
            // Reads four elements, narrowing the third and fourth to short.
            this.x = aPoint2D[0];
            this.y = aPoint2D[1];
            this.num = (short) aPoint2D[2];
            this.size = (short) aPoint2D[3];
        }

        /// <summary>
        ///     Test if the point is inside a rectangle
        /// </summary>
        /// <param name="r">Rectangle to test</param>
        /// <returns>true if the point belongs to the rectangle r</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Inside(Rectangle r)
        {
            // The test is inclusive on all four edges, so a point lying on r.Right or r.Bottom
            // counts as inside.
            if (this.x < r.Left || this.x > r.Right || this.y < r.Top || this.y > r.Bottom)
                return false;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double DistanceToSegment(SPoint2D P1, SPoint2D P2)
        {
            // Returns -1 when the foot of the perpendicular falls outside the segment, found by a
            // negative cosine of the angle at P1 and then at P2. Example: P1=(0,0), P2=(10,0),
            // point (5,3): both dot products are 50, u=(0,-10), and the result is |−30|/10 = 3.
            var v1 = P2 - P1;
            var v2 = this - P1;
            double n1 = v1.Norme();
            // When the point equals P1 the norm product is 0 and 0/0 gives NaN, which is not below
            // 0, so this check passes.
            if (v1 * v2 / (n1 * v2.Norme()) < 0)
                return -1;

            var v3 = this - P2;
            if ((P1 - P2) * v3 / (n1 * v3.Norme()) < 0)
                return -1;
            // u is v1 turned by a right angle, so |u·v2|/|u| is the perpendicular distance.
            var u = new SPoint2D(P2.y - P1.y, -(P2.x - P1.x));
            return Math.Abs(u * v2) / u.Norme();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double Norme()
        {
            // The sum of squares is computed in int before the square root.
            return Math.Sqrt(x * x + y * y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DistanceToLine(SPoint2D P, double a, double b)
        {
            // dx is the x of the foot of the perpendicular from P to y = a·x + b, and dy is its y.
            // Example: a=0, b=5, P=(3,2) gives foot (3,5) and distance 3.
            var dx = (P.x + a * P.y - a * b) / (1 + a * a);
            var dy = a * dx + b;
            return Math.Sqrt((P.x - dx) * (P.x - dx) + (P.y - dy) * (P.y - dy));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double DistanceToLine(double a, double b)
        {
            // Unlike the static version, the foot is truncated to int at each step, so the result
            // can differ from it.
            var dx = (int) ((x + a * y - a * b) / (1 + a * a));
            var dy = (int) (a * dx + b);
            return Math.Sqrt((x - dx) * (x - dx) + (y - dy) * (y - dy));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double slope(SPoint2D P1, SPoint2D P2)
        {
            // Dividing as double, equal x values give an infinite slope, or NaN when the two
            // points coincide.
            return (P2.y - P1.y) / (double) (P2.x - P1.x);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DistanceTo(SPoint2D P)
        {
            int Dx = x - P.x;
            int Dy = y - P.y;
            if (Dx < 0) Dx = -Dx;
            if (Dy < 0) Dy = -Dy;
            // Below 32768 on each axis the squares sum to at most 2·32767² = 2,147,352,578, which
            // fits in int; larger gaps switch to double. The result is truncated toward zero.
            if (Dx < 32768 && Dy < 32768)
                return (int) Math.Sqrt(Dx * Dx + Dy * Dy);
            return (int) Math.Sqrt(Dx * (double) Dx + Dy * (double) Dy);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Distance_p2To(SPoint2D P)
        {
            // Returns the squared distance without the square root; the swapped names do not
            // change the sum.
            int Dy = x - P.x;
            int Dx = y - P.y;
            return Dy * Dy + Dx * Dx;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SPoint2D operator +(SPoint2D a, SPoint2D b)
        {
            return new SPoint2D(a.x + b.x, a.y + b.y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SPoint2D operator -(SPoint2D a, SPoint2D b)
        {
            return new SPoint2D(a.x - b.x, a.y - b.y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int operator *(SPoint2D a, SPoint2D b)
        {
            // Dot product of the two points taken as vectors.
            return a.x * b.x + a.y * b.y;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SPoint2D operator *(SPoint2D a, float b)
        {
            // Each coordinate is scaled in float and truncated toward zero, and num and size are
            // reset to 0.
            return new SPoint2D((int) (a.x * b), (int) (a.y * b));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SPoint2D operator *(float b, SPoint2D a)
        {
            return new SPoint2D((int) (a.x * b), (int) (a.y * b));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SPoint2D operator /(SPoint2D a, float b)
        {
            return new SPoint2D((int) (a.x / b), (int) (a.y / b));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SPoint2D operator /(float b, SPoint2D a)
        {
            // Divides the coordinates of the point by b, giving the same result as a / b.
            return new SPoint2D((int) (a.x / b), (int) (a.y / b));
        }
    }
}
