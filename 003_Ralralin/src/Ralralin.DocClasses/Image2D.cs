/*
 * Holds the 2D points detected in one image and moves them between three forms: an array of
 * PelneVex.Target, another Image2D, and a CSagaFile record. Points is null after the parameterless
 * constructor. Length reports 0 in that case, so Copy, CopyTo, AddPoint and PutTo handle it, while
 * ToTargets, the numbering methods, GetMarker and IsMarkerInside need Points to be set. The
 * numbering methods pair points with targets, or with another image, purely by array index over
 * the shorter of the two lengths, so both sides must be in the same order for the copied marker
 * numbers to mean anything.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Ralralin.Utility_classes;

namespace Ralralin.DocClasses
{
    public class Image2D
    {
        public SPoint2D[] Points; /* all the points in the image or camera view */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Image2D()
        {
            this.Points = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Image2D(int nbf)
        {
            // Each slot starts as a default SPoint2D: (0,0) with num and size 0.
            this.Points = new SPoint2D[nbf];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Image2D(PelneVex.Target[] targets)
        {
            int tend = targets.Length;
            // Builds one point per target in the same order, so index t here matches index t in
            // targets; num and size are narrowed to short.
            this.Points = new SPoint2D[tend];
            for (int t = 0; t < tend; t++)
                this.Points[t] = new SPoint2D(targets[t].x, targets[t].y, (short) targets[t].num,
                    (short) targets[t].size);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PelneVex.Target[] ToTargets()
        {
            int tend = this.Points.Length;
            var targets = new PelneVex.Target[tend];
            for (int t = 0; t < tend; t++)
                targets[t] = new PelneVex.Target(this.Points[t].x, this.Points[t].y, this.Points[t].num,
                    this.Points[t].size);
            return targets;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NumberTargets(PelneVex.Target[] targets)
        {
            int tend = this.Points.Length;
            // Clamps to the shorter array, so extra targets keep their own num and extra points
            // are ignored.
            if (targets.Length < tend) tend = targets.Length;
            for (int t = 0; t < tend; t++)
                targets[t].num = this.Points[t].num;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NumberFromTargets(PelneVex.Target[] targets)
        {
            int tend = this.Points.Length;
            // Same index pairing as NumberTargets, but in the other direction, writing the numbers
            // into Points.
            if (targets.Length < tend) tend = targets.Length;
            for (int t = 0; t < tend; t++)
                this.Points[t].num = (short) targets[t].num;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NumberFrom(Image2D im2d)
        {
            int tend = this.Points.Length;
            // If im2d has null Points its Length is 0, so the loop is skipped.
            if (im2d.Length < tend) tend = im2d.Length;
            for (int t = 0; t < tend; t++)
                this.Points[t].num = im2d.Points[t].num;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Image2D Copy()
        {
            int tend = this.Length;
            // When Points is null, Length is 0 and the copy gets an empty array rather than null.
            var im2d = new Image2D(tend);
            for (int t = 0; t < tend; t++)
                im2d.Points[t] = this.Points[t];
            return im2d;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyTo(Image2D im2d)
        {
            int tend = this.Length;
            // Replaces the array of im2d instead of writing into it, so any array im2d held before
            // is left untouched.
            im2d.Points = new SPoint2D[tend];
            for (int t = 0; t < tend; t++)
                im2d.Points[t] = this.Points[t];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddPoint(SPoint2D p2d)
        {
            int nbp = this.Length;
            // Reallocates on every call, so adding n points one at a time copies about n²/2
            // elements in total; with null Points the new array has one slot.
            var pts = new SPoint2D[nbp + 1];
            for (int j = 0; j < nbp; j++)
                pts[j] = this.Points[j];
            pts[nbp] = p2d;
            this.Points = pts;
        }

        public int Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.Points == null ? 0 : this.Points.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetMarker(int num, ref SPoint2D pt)
        {
            long nb = this.Points.Length;
            // Returns the first point whose num matches; pt keeps the value passed in when none
            // does.
            for (int j = 0; j < nb; j++)
                if (this.Points[j].num == num)
                {
                    pt = this.Points[j];
                    return true;
                }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsMarkerInside(int idx, Rectangle suppressZone)
        {
            // Rectangle.Contains counts the left and top edges but excludes the right and bottom
            // ones, unlike SPoint2D.Inside.
            return suppressZone.Contains(this.Points[idx].x, this.Points[idx].y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFrom(CSagaFile file)
        {
            // Reads a point count followed by that many records of x and y as int, then num and
            // size as short; PutTo writes the same layout, so the two must change together.
            int nbp = file.ReadInt();
            this.Points = new SPoint2D[nbp];
            for (int j = 0; j < nbp; j++)
            {
                int x = file.ReadInt();
                int y = file.ReadInt();
                short num = file.ReadShort();
                short size = file.ReadShort();
                this.Points[j] = new SPoint2D(x, y, num, size);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutTo(CSagaFile file)
        {
            // A null Points array is written as a count of 0.
            int nbp = this.Length;
            file.WriteInt(nbp);
            for (int j = 0; j < nbp; j++)
            {
                file.WriteInt(this.Points[j].x);
                file.WriteInt(this.Points[j].y);
                file.WriteShort(this.Points[j].num);
                file.WriteShort(this.Points[j].size);
            }
        }
    }
}
