using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace NR4B
{
	/// <summary>
	/// Matrix of doubles stored by rows
	/// </summary>
	public class MatrixD
	{
		/// <summary>
		/// Name of the element that WriteTo writes; ReadFrom reads its attributes without checking
		/// this name.
		/// </summary>
		public static string XmlElm_MatrixD = "MatrixD";

		private double[][] m;

		/// <summary>
		/// Each row gets its own array of cols zeros; with rows = 0 the matrix is empty and Cols is
		/// 0.
		/// </summary>
		public MatrixD(int rows, int cols)
		{
			m = new double[rows][];
			for (int i = 0; i < rows; i++)
				m[i] = new double[cols];
		}

		internal int Rows
		{
			get { return m.Length; }
		}

		internal int Cols
		{
			// The column count is taken from row 0; rows made by the constructor all share that
			// length.
			get { return m.Length == 0 ? 0 : m[0].Length; }
		}

		/// <summary>
		/// row i
		/// </summary>
		public double[] this[int i]
		{
			// Returns the row array itself, so writing into it changes the matrix.
			get { return m[i]; }
		}

		public static explicit operator double[][](MatrixD mat)
		{
			// Gives the internal jagged array, not a copy; a null matrix gives null.
			return mat == null ? null : mat.m;
		}

		/// <summary>
		/// transpose(A) x A
		/// </summary>
		public MatrixD ATxA()
		{
			// The result is n x n with n = Cols. Only j >= i is summed and then mirrored, because
			// the product is symmetric; rows (1,2),(3,4) give [[10,14],[14,20]].
			int n = Cols;
			MatrixD r = new MatrixD(n, n);
			for (int i = 0; i < n; i++)
				for (int j = i; j < n; j++)
				{
					double s = 0;
					for (int k = 0; k < m.Length; k++)
						s += m[k][i] * m[k][j];
					r.m[i][j] = r.m[j][i] = s;
				}
			return r;
		}

		/// <summary>
		/// transpose(A) x V
		/// </summary>
		public VectorD ATxV(VectorD vect)
		{
			// vect needs at least Rows entries. For rows (1,2),(3,4) and V = (1,1), the result is
			// (4,6).
			int n = Cols;
			VectorD r = new VectorD(n);
			for (int i = 0; i < n; i++)
			{
				double s = 0;
				for (int k = 0; k < m.Length; k++)
					s += m[k][i] * vect[k];
				r[i] = s;
			}
			return r;
		}

		public VectorD GetColumn(int j)
		{
			// j must be a valid column of every row.
			VectorD r = new VectorD(m.Length);
			for (int i = 0; i < m.Length; i++)
				r[i] = m[i][j];
			return r;
		}

		/// <summary>
		/// copy of the block of nbRows x nbCols starting at (row, col)
		/// </summary>
		public MatrixD GetSubMatrix(int row, int col, int nbRows, int nbCols)
		{
			MatrixD r = new MatrixD(nbRows, nbCols);
			for (int i = 0; i < nbRows; i++)
				Array.Copy(m[row + i], col, r.m[i], 0, nbCols);
			return r;
		}

		/// <summary>
		/// &lt;MatrixD name="..." rows="r" cols="c"&gt;values by rows&lt;/MatrixD&gt;
		/// </summary>
		public void WriteTo(XmlWriter writer, string name, IFormatProvider format)
		{
			if (format == null)
				format = CultureInfo.InvariantCulture;
			writer.WriteStartElement(XmlElm_MatrixD);
			if (name != null)
				writer.WriteAttributeString("name", name);
			// Rows and cols are always written with the invariant culture, so ReadFrom can parse
			// them with XmlConvert.
			writer.WriteAttributeString("rows", Rows.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("cols", Cols.ToString(CultureInfo.InvariantCulture));
			StringBuilder sb = new StringBuilder();
			foreach (double[] row in m)
				foreach (double d in row)
				{
					if (sb.Length > 0)
						sb.Append(' ');
					// The "R" format round-trips, so ReadFrom recovers exactly the same double.
					sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
				}
			writer.WriteString(sb.ToString());
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads the MatrixD element the reader is on, and moves past it
		/// </summary>
		public static MatrixD ReadFrom(XmlReader reader, out string name)
		{
			// A missing name attribute gives an empty string, never null.
			name = reader.GetAttribute("name") ?? string.Empty;
			// XmlConvert throws when rows or cols is missing or is not an integer.
			int rows = XmlConvert.ToInt32(reader.GetAttribute("rows"));
			int cols = XmlConvert.ToInt32(reader.GetAttribute("cols"));
			// Any run of spaces, tabs or line breaks separates values, and empty entries are
			// dropped. The values fill the matrix row by row: fewer than rows x cols throws, and
			// extra values are ignored.
			string[] values = reader.ReadElementContentAsString().Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			MatrixD r = new MatrixD(rows, cols);
			for (int i = 0, k = 0; i < rows; i++)
				for (int j = 0; j < cols; j++)
					r.m[i][j] = double.Parse(values[k++], CultureInfo.InvariantCulture);
			return r;
		}
	}

	/// <summary>
	/// LU decomposition with partial pivoting (Crout)
	/// </summary>
	public static class LU
	{
		/// <summary>
		/// Solves A.x = b; b receives x. Returns false when A is singular.
		/// </summary>
		public static bool Solve(MatrixD A, VectorD b)
		{
			// A must be square with n = Rows, and b needs at least n entries. A itself is left
			// unchanged because its rows are cloned; b is overwritten with x.
			int n = A.Rows;
			double[][] a = new double[n][];
			for (int i = 0; i < n; i++)
				a[i] = (double[])A[i].Clone();
			int[] index = new int[n];
			for (int k = 0; k < n; k++)
			{
				// Partial pivoting takes, as the pivot, the entry of largest absolute value in
				// column k at or below the diagonal.
				int p = k;
				for (int i = k + 1; i < n; i++)
					if (Math.Abs(a[i][k]) > Math.Abs(a[p][k]))
						p = i;
				// Only an exact zero pivot reports a singular matrix; very small pivots carry on.
				if (a[p][k] == 0.0)
					return false;
				// index[k] records which row was swapped with row k at step k, so the same swaps
				// can be applied to b in the same order.
				index[k] = p;
				if (p != k)
				{
					double[] t = a[p]; a[p] = a[k]; a[k] = t;
				}
				for (int i = k + 1; i < n; i++)
				{
					// The multiplier is stored in the entry it zeroes. Below the diagonal, a ends
					// up holding L with an implicit unit diagonal; on and above it, a holds U.
					double f = a[i][k] /= a[k][k];
					for (int j = k + 1; j < n; j++)
						a[i][j] -= f * a[k][j];
				}
			}
			// The row swaps are applied to b in the order k = 0..n-1, the same order they were
			// applied to a.
			for (int k = 0; k < n; k++)
			{
				int p = index[k];
				double t = b[p]; b[p] = b[k]; b[k] = t;
			}
			// Forward substitution needs no division because L has a unit diagonal.
			for (int i = 0; i < n; i++)
			{
				double s = b[i];
				for (int j = 0; j < i; j++)
					s -= a[i][j] * b[j];
				b[i] = s;
			}
			// Back substitution divides by the diagonal of U, which cannot be zero here. Example:
			// A = [[0,1],[1,0]] and b = (2,3) swap rows and give x = (3,2).
			for (int i = n - 1; i >= 0; i--)
			{
				double s = b[i];
				for (int j = i + 1; j < n; j++)
					s -= a[i][j] * b[j];
				b[i] = s / a[i][i];
			}
			return true;
		}
	}

	public static class Util
	{
		/// <summary>
		/// Perspective projection of a point through a [R|T] transformation and a focal length (pixels).
		/// Returns the image point (origin at the image center, y up); Z is the depth.
		/// </summary>
		public static PointD Project(PointD p, MatrixD transformation, int focalLength)
		{
			// transformation needs at least 3 rows of 4 values, and only rows 0 to 2 are used: c =
			// R.p + T.
			double[] c = new double[3];
			for (int i = 0; i < 3; i++)
			{
				double[] r = transformation[i];
				c[i] = r[0] * p.X + r[1] * p.Y + r[2] * p.Z + r[3];
			}
			// Divides by the depth c[2], so a point at zero depth gives infinite or NaN
			// coordinates. With R = identity, T = 0, focal length 1000 and p = (1,2,10), the
			// result is (100,200,10).
			return new PointD(focalLength * c[0] / c[2], focalLength * c[1] / c[2], c[2]);
		}
	}
}
