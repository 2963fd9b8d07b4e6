/*
 * A vector of doubles kept in one array, with indexing, a norm, in-place scaling and copies;
 * PointD names its first three entries X, Y and Z.
 */
using System;

namespace NR4B
{
	/// <summary>
	/// Vector of doubles
	/// </summary>
	public class VectorD
	{
		protected double[] v;

		public VectorD(int n)
		{
			v = new double[n];
		}

		public VectorD(double[] values)
		{
			// Keeps the given array itself, so later writes through either the array or the vector
			// show in the other.
			v = values;
		}

		public double this[int i]
		{
			get { return v[i]; }
			set { v[i] = value; }
		}

		public static explicit operator double[](VectorD vect)
		{
			// Returns the backing array, not a copy; a null vector gives null.
			return vect == null ? null : vect.v;
		}

		public VectorD Copy()
		{
			return new VectorD((double[])v.Clone());
		}

		/// <summary>
		/// Euclidean norm
		/// </summary>
		public double Norm()
		{
			double s = 0;
			for (int i = 0; i < v.Length; i++)
				s += v[i] * v[i];
			return Math.Sqrt(s);
		}

		public void Scale(double factor)
		{
			for (int i = 0; i < v.Length; i++)
				v[i] *= factor;
		}

		public void CopyTo(double[] dest)
		{
			v.CopyTo(dest, 0);
		}
	}

	/// <summary>
	/// 3d point (a vector of 3 doubles)
	/// </summary>
	public class PointD : VectorD
	{
		public PointD(double x, double y, double z)
			: base(new double[] { x, y, z })
		{
		}

		public double X
		{
			get { return v[0]; }
			set { v[0] = value; }
		}

		public double Y
		{
			get { return v[1]; }
			set { v[1] = value; }
		}

		public double Z
		{
			get { return v[2]; }
			set { v[2] = value; }
		}

		/// <summary>
		/// Hides the base Copy so that copying a PointD gives a PointD.
		/// </summary>
		public new PointD Copy()
		{
			return new PointD(v[0], v[1], v[2]);
		}
	}
}
