using System;

namespace NR4B
{
	/// <summary>
	/// Pose estimation from coplanar points: POSIT for coplanar points
	/// (Oberkampf, DeMenthon and Davis, "Iterative Pose Estimation Using Coplanar Feature Points", 1996).
	/// Image points are relative to the image center, y up; the first object point is the reference point.
	/// </summary>
	public class CoplanarPosit
	{
		private const int MaxIterations = 100;

		private VectorD[] objectPoints;
		private double focalLength;
		private double[][] modelVectors;	// Mi - M0
		private double[,] pseudoInverse;	// 3 x (n-1)
		private double[] modelNormal;

		private MatrixD bestTransformation;
		private double bestError;

		public CoplanarPosit(VectorD[] objectPoints, double focalLength)
		{
			this.objectPoints = objectPoints;
			this.focalLength = focalLength;
			int n = objectPoints.Length - 1;
			modelVectors = new double[n][];
			double[,] ata = new double[3, 3];
			for (int i = 0; i < n; i++)
			{
				modelVectors[i] = new double[3];
				for (int k = 0; k < 3; k++)
					modelVectors[i][k] = objectPoints[i + 1][k] - objectPoints[0][k];
				for (int r = 0; r < 3; r++)
					for (int c = 0; c < 3; c++)
						ata[r, c] += modelVectors[i][r] * modelVectors[i][c];
			}
			double[] w = new double[3];
			double[,] v = new double[3, 3];
			Jacobi(ata, w, v);
			// the normal of the object plane is the eigenvector of the null eigenvalue,
			// the pseudo inverse of the model vectors is built on the two others
			int nul = 0;
			for (int k = 1; k < 3; k++)
				if (w[k] < w[nul])
					nul = k;
			modelNormal = new double[] { v[0, nul], v[1, nul], v[2, nul] };
			pseudoInverse = new double[3, n];
			for (int k = 0; k < 3; k++)
			{
				if (k == nul)
					continue;
				for (int c = 0; c < n; c++)
				{
					double d = (v[0, k] * modelVectors[c][0] + v[1, k] * modelVectors[c][1] + v[2, k] * modelVectors[c][2]) / w[k];
					for (int r = 0; r < 3; r++)
						pseudoInverse[r, c] += v[r, k] * d;
				}
			}
		}

		/// <summary>
		/// 4x4 transformation (rotation and translation) from object to camera coordinates of the best pose
		/// </summary>
		public MatrixD BestTransformation
		{
			get { return bestTransformation; }
		}

		/// <summary>
		/// RMS reprojection error of the best pose (pixels)
		/// </summary>
		public double BestEstimationError
		{
			get { return bestError; }
		}

		public void EstimatePose(PointD[] imagePoints)
		{
			double[][] poses = TwoPoses(imagePoints, new double[modelVectors.Length]);
			bestError = double.MaxValue;
			double[] best = poses[0];
			foreach (double[] first in poses)
			{
				double[] pose = Refine(imagePoints, first);
				double error = Error(imagePoints, pose);
				if (error < bestError)
				{
					bestError = error;
					best = pose;
				}
			}
			bestTransformation = ToMatrix(best);
		}

		/// <summary>
		/// POSIT iterations from one of the two first poses, keeping at each step the better of the two solutions
		/// </summary>
		private double[] Refine(PointD[] imagePoints, double[] pose)
		{
			double[] eps = new double[modelVectors.Length];
			for (int it = 0; it < MaxIterations; it++)
			{
				double change = 0;
				for (int i = 0; i < eps.Length; i++)
				{
					double e = (pose[6] * modelVectors[i][0] + pose[7] * modelVectors[i][1] + pose[8] * modelVectors[i][2]) / pose[11];
					change = Math.Max(change, Math.Abs(e - eps[i]));
					eps[i] = e;
				}
				if (change < 1e-12)
					break;
				double[][] poses = TwoPoses(imagePoints, eps);
				pose = Error(imagePoints, poses[0]) <= Error(imagePoints, poses[1]) ? poses[0] : poses[1];
			}
			return pose;
		}

		/// <summary>
		/// The two poses for the given corrections: {i, j, k rows of the rotation, T}
		/// </summary>
		private double[][] TwoPoses(PointD[] imagePoints, double[] eps)
		{
			double x0 = imagePoints[0].X, y0 = imagePoints[0].Y;
			double[] I0 = new double[3], J0 = new double[3];
			for (int c = 0; c < eps.Length; c++)
			{
				double xp = imagePoints[c + 1].X * (1 + eps[c]) - x0;
				double yp = imagePoints[c + 1].Y * (1 + eps[c]) - y0;
				for (int r = 0; r < 3; r++)
				{
					I0[r] += pseudoInverse[r, c] * xp;
					J0[r] += pseudoInverse[r, c] * yp;
				}
			}
			// I = I0 + lambda.u, J = J0 + mu.u with I.J = 0 and |I| = |J|:
			// (lambda + i.mu)^2 = (J0.J0 - I0.I0) - 2i.I0.J0
			double a = Dot(J0, J0) - Dot(I0, I0);
			double b = -2 * Dot(I0, J0);
			double rho = Math.Sqrt(Math.Sqrt(a * a + b * b));
			double theta = Math.Atan2(b, a) / 2;
			double lambda = rho * Math.Cos(theta), mu = rho * Math.Sin(theta);
			return new double[][] { MakePose(I0, J0, lambda, mu, x0, y0), MakePose(I0, J0, -lambda, -mu, x0, y0) };
		}

		private double[] MakePose(double[] I0, double[] J0, double lambda, double mu, double x0, double y0)
		{
			double[] I = new double[3], J = new double[3];
			for (int r = 0; r < 3; r++)
			{
				I[r] = I0[r] + lambda * modelNormal[r];
				J[r] = J0[r] + mu * modelNormal[r];
			}
			double ni = Math.Sqrt(Dot(I, I)), nj = Math.Sqrt(Dot(J, J));
			double s = Math.Sqrt(ni * nj);
			double[] pose = new double[12];
			for (int r = 0; r < 3; r++)
			{
				pose[r] = I[r] / ni;
				pose[3 + r] = J[r] / nj;
			}
			pose[6] = pose[1] * pose[5] - pose[2] * pose[4];
			pose[7] = pose[2] * pose[3] - pose[0] * pose[5];
			pose[8] = pose[0] * pose[4] - pose[1] * pose[3];
			double nk = Math.Sqrt(pose[6] * pose[6] + pose[7] * pose[7] + pose[8] * pose[8]);
			for (int r = 6; r < 9; r++)
				pose[r] /= nk;
			pose[9] = x0 / s;
			pose[10] = y0 / s;
			pose[11] = focalLength / s;
			return pose;
		}

		/// <summary>
		/// RMS reprojection error; infinite when a point falls behind the camera
		/// </summary>
		private double Error(PointD[] imagePoints, double[] pose)
		{
			double sum = 0;
			for (int p = 0; p < imagePoints.Length; p++)
			{
				double[] c = new double[3];
				for (int r = 0; r < 3; r++)
				{
					c[r] = pose[9 + r];
					if (p > 0)
						c[r] += pose[3 * r] * modelVectors[p - 1][0] + pose[3 * r + 1] * modelVectors[p - 1][1] + pose[3 * r + 2] * modelVectors[p - 1][2];
				}
				if (c[2] <= 0)
					return double.PositiveInfinity;
				double dx = focalLength * c[0] / c[2] - imagePoints[p].X;
				double dy = focalLength * c[1] / c[2] - imagePoints[p].Y;
				sum += dx * dx + dy * dy;
			}
			return Math.Sqrt(sum / imagePoints.Length);
		}

		/// <summary>
		/// [R | T - R.M0] in homogeneous coordinates
		/// </summary>
		private MatrixD ToMatrix(double[] pose)
		{
			MatrixD m = new MatrixD(4, 4);
			for (int r = 0; r < 3; r++)
			{
				double t = pose[9 + r];
				for (int c = 0; c < 3; c++)
				{
					m[r][c] = pose[3 * r + c];
					t -= pose[3 * r + c] * objectPoints[0][c];
				}
				m[r][3] = t;
			}
			m[3][3] = 1;
			return m;
		}

		private static double Dot(double[] u, double[] v)
		{
			return u[0] * v[0] + u[1] * v[1] + u[2] * v[2];
		}

		/// <summary>
		/// Eigen values and vectors (columns of v) of a symmetric 3x3 matrix, by Jacobi rotations
		/// </summary>
		private static void Jacobi(double[,] a, double[] w, double[,] v)
		{
			for (int i = 0; i < 3; i++)
				v[i, i] = 1;
			for (int sweep = 0; sweep < 50; sweep++)
			{
				if (a[0, 1] * a[0, 1] + a[0, 2] * a[0, 2] + a[1, 2] * a[1, 2] < 1e-30)
					break;
				for (int p = 0; p < 2; p++)
					for (int q = p + 1; q < 3; q++)
					{
						if (a[p, q] == 0)
							continue;
						double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
						double t = Math.Sign(theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
						if (theta == 0)
							t = 1;
						double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
						for (int k = 0; k < 3; k++)
						{
							double akp = a[k, p], akq = a[k, q];
							a[k, p] = c * akp - s * akq;
							a[k, q] = s * akp + c * akq;
						}
						for (int k = 0; k < 3; k++)
						{
							double apk = a[p, k], aqk = a[q, k];
							a[p, k] = c * apk - s * aqk;
							a[q, k] = s * apk + c * aqk;
						}
						for (int k = 0; k < 3; k++)
						{
							double vkp = v[k, p], vkq = v[k, q];
							v[k, p] = c * vkp - s * vkq;
							v[k, q] = s * vkp + c * vkq;
						}
					}
			}
			for (int i = 0; i < 3; i++)
				w[i] = a[i, i];
		}
	}
}
