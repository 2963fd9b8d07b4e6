/*
 * Computes the coefficients of a digital filter from FilterSpecs. MakeFilter checks that the
 * corners lie strictly between 0 and half the sample rate. It then takes one of three routes: FIR
 * taps from FIRfilter, a two-pole resonator placed directly in z, or an analog prototype moved to
 * z by the bilinear transform. Both IIR routes end in SetCoeffs, which multiplies the roots out
 * into X_Coeffs and Y_Coeffs with the highest power last, and stores the gain measured at a
 * reference frequency. The results are only valid after MakeFilter returns true. NumberOfPoles
 * throws until then.
 */
using System;

namespace Ralralin.MathLib1
{
	/// <summary>
	/// Recursive filter design after mkfilter (A.J. Fisher): Butterworth, Bessel and Chebyshev
	/// by the bilinear transform, resonators (IIR) placed in the z plane, and the Firls FIR.
	/// The filter is y[n] = sum X_Coeffs[i].x[n-N+i] + sum Y_Coeffs[i].y[n-N+i], with x divided by Gain
	/// and N = NumberOfPoles.
	/// </summary>
	public class CMkFilter
	{
		private FilterSpecs specs;
		private double qFactor;
		private double gain;
		private double[] xCoeffs;
		private double[] yCoeffs;

		public CMkFilter(FilterSpecs specs)
		{
			this.specs = specs;
			// resonator: centre corner1, bandwidth up to corner2
			qFactor = specs.corner1 / Math.Abs(specs.corner2 - specs.corner1);
		}

		public static FilterSpecs GetDefaultFilter()
		{
			return new FilterSpecs(MkFilterType.Aucun, MkFilterMode.LowPass, FilterWindowMode.Blackman, 2, 10, 20, 1, 100);
		}

		public double Q_factor
		{
			get { return qFactor; }
			set { qFactor = value; }
		}

		public double Gain
		{
			get { return gain; }
		}

		public int NumberOfPoles
		{
			get { return xCoeffs.Length - 1; }
		}

		public double[] X_Coeffs
		{
			get { return xCoeffs; }
		}

		public double[] Y_Coeffs
		{
			get { return yCoeffs; }
		}

		/// <summary>
		/// Computes the coefficients; false when the specs do not describe a filter this class makes
		/// </summary>
		public bool MakeFilter()
		{
			double alpha1 = specs.corner1 / specs.sampleRate, alpha2 = specs.corner2 / specs.sampleRate;
			// SinCardinal is designed as a low pass. For example, 10 Hz at a 100 Hz sample rate
			// gives alpha1 = 0.1, which is valid. 60 Hz would give 0.6, which is rejected.
			MkFilterMode mode = specs.passMode == MkFilterMode.SinCardinal ? MkFilterMode.LowPass : specs.passMode;
			bool band = mode == MkFilterMode.BandPass || mode == MkFilterMode.BandStop;
			if (specs.order < 1 || alpha1 <= 0 || alpha1 >= 0.5 || (band && (alpha2 <= alpha1 || alpha2 >= 0.5)))
				return false;
			switch (specs.filterType)
			{
				case MkFilterType.Firls:
					xCoeffs = FIRfilter.Taps(specs);
					// The FIR has no feedback: all Y coefficients are zero, the gain is 1, and
					// NumberOfPoles equals 2*order.
					yCoeffs = new double[xCoeffs.Length];
					gain = 1;
					return true;
				case MkFilterType.IIR:
					return Resonator(mode, alpha1);
				case MkFilterType.Butterworth:
				case MkFilterType.Bessel:
				case MkFilterType.Chebyshev:
					if (mode == MkFilterMode.AllPass)
						return false;
					Bilinear(mode, alpha1, alpha2);
					return true;
				default:
					return false;
			}
		}

		private void Bilinear(MkFilterMode mode, double alpha1, double alpha2)
		{
			int n = specs.order;
			// Chebyshev starts from the Butterworth poles, then reshapes them below.
			Cx[] proto = specs.filterType == MkFilterType.Bessel ? BesselPoles(n) : ButterworthPoles(n);
			if (specs.filterType == MkFilterType.Chebyshev)
			{
				// With 1 dB of ripple, eps = sqrt(10^0.1 - 1) ≈ 0.509. Real parts scale by sinh(y)
				// and imaginary parts by cosh(y).
				double eps = Math.Sqrt(Math.Pow(10, Math.Abs(specs.chebrip) / 10) - 1);
				double y = Asinh(1 / eps) / n;
				for (int i = 0; i < n; i++)
					proto[i] = new Cx(proto[i].re * Math.Sinh(y), proto[i].im * Math.Cosh(y));
			}
			// prewarped corners
			double w1 = 2 * Math.Tan(Math.PI * alpha1), w2 = 2 * Math.Tan(Math.PI * alpha2);
			Cx[] poles, zeros;
			if (mode == MkFilterMode.LowPass)
			{
				poles = new Cx[n];
				zeros = new Cx[0];
				for (int i = 0; i < n; i++)
					poles[i] = proto[i] * w1;
			}
			else if (mode == MkFilterMode.HighPass)
			{
				poles = new Cx[n];
				// The high-pass zeros are left at default (0,0), that is s = 0, which maps to z =
				// 1.
				zeros = new Cx[n];
				for (int i = 0; i < n; i++)
					poles[i] = new Cx(w1, 0) / proto[i];
			}
			else
			{
				double w0 = Math.Sqrt(w1 * w2), bw = w2 - w1;
				poles = new Cx[2 * n];
				zeros = new Cx[mode == MkFilterMode.BandPass ? n : 2 * n];
				for (int i = 0; i < n; i++)
				{
					// Each prototype pole splits into a conjugate-like pair around the geometric
					// centre w0.
					Cx hba = mode == MkFilterMode.BandPass ? proto[i] * (0.5 * bw) : new Cx(0.5 * bw, 0) / proto[i];
					Cx w = new Cx(w0, 0) / hba;
					Cx temp = Cx.Sqrt(new Cx(1, 0) - w * w);
					poles[i] = hba * (new Cx(1, 0) + temp);
					poles[n + i] = hba * (new Cx(1, 0) - temp);
					if (mode == MkFilterMode.BandStop)
					{
						zeros[i] = new Cx(0, w0);
						zeros[n + i] = new Cx(0, -w0);
					}
				}
			}
			// s -> z = (2 + s) / (2 - s), the missing zeros at z = -1
			Cx[] zPoles = new Cx[poles.Length], zZeros = new Cx[poles.Length];
			for (int i = 0; i < poles.Length; i++)
			{
				zPoles[i] = (new Cx(2, 0) + poles[i]) / (new Cx(2, 0) - poles[i]);
				// Zeros not listed are placed at z = -1, so a low pass gets all n of its zeros
				// there.
				zZeros[i] = i < zeros.Length ? (new Cx(2, 0) + zeros[i]) / (new Cx(2, 0) - zeros[i]) : new Cx(-1, 0);
			}
			double g;
			switch (mode)
			{
				case MkFilterMode.LowPass: g = Response(zZeros, zPoles, new Cx(1, 0)); break;
				case MkFilterMode.HighPass: g = Response(zZeros, zPoles, new Cx(-1, 0)); break;
				// The centre angle used here is pi*(alpha1 + alpha2), the arithmetic mean of the
				// two corner angles.
				case MkFilterMode.BandPass: g = Response(zZeros, zPoles, Cx.Expj(Math.PI * (alpha1 + alpha2))); break;
				// Band stop is normalised by the geometric mean of its DC and Nyquist gains.
				default: g = Math.Sqrt(Response(zZeros, zPoles, new Cx(1, 0)) * Response(zZeros, zPoles, new Cx(-1, 0))); break;
			}
			SetCoeffs(zZeros, zPoles, g);
		}

		/// <summary>
		/// Two poles at the centre frequency with the Q factor (bisection on their angle so that the
		/// response peaks at the centre), zeros at +-1 (band pass), on the unit circle (band stop) or
		/// at the reflected poles (all pass)
		/// </summary>
		private bool Resonator(MkFilterMode mode, double alpha1)
		{
			if (mode != MkFilterMode.BandPass && mode != MkFilterMode.BandStop && mode != MkFilterMode.AllPass)
				return false;
			double theta = 2 * Math.PI * alpha1;
			Cx[] zeros = { new Cx(1, 0), new Cx(-1, 0) };
			Cx[] poles = new Cx[2];
			Cx centre = Cx.Expj(theta);
			if (double.IsInfinity(qFactor))
			{
				poles[0] = centre;
			}
			else
			{
				// The pole radius comes from Q. The angle is then bisected over 0 to pi, up to 50
				// times, until H at the centre has no imaginary part.
				double r = Math.Exp(-theta / (2 * qFactor));
				double thm = theta, th1 = 0, th2 = Math.PI;
				for (int i = 0; i < 50; i++)
				{
					poles[0] = Cx.Expj(thm) * r;
					poles[1] = poles[0].Conj;
					Cx h = Eval(Expand(zeros), centre) / Eval(Expand(poles), centre);
					double phi = h.im / h.re;
					if (Math.Abs(phi) < 1e-10)
						break;
					if (phi > 0) th2 = thm; else th1 = thm;
					thm = 0.5 * (th1 + th2);
				}
			}
			poles[1] = poles[0].Conj;
			double g;
			if (mode == MkFilterMode.BandPass)
				g = Response(zeros, poles, centre);
			else if (mode == MkFilterMode.BandStop)
			{
				zeros[0] = centre;
				zeros[1] = centre.Conj;
				g = Math.Sqrt(Response(zeros, poles, new Cx(1, 0)) * Response(zeros, poles, new Cx(-1, 0)));
			}
			else
			{
				// Reflecting the pole by p/|p|² gives 1/conj(p), which gives the all pass its flat
				// magnitude.
				zeros[0] = poles[0] / poles[0].Norm;
				zeros[1] = zeros[0].Conj;
				g = Response(zeros, poles, new Cx(1, 0));
			}
			SetCoeffs(zeros, poles, g);
			return true;
		}

		private void SetCoeffs(Cx[] zeros, Cx[] poles, double g)
		{
			Cx[] top = Expand(zeros), bot = Expand(poles);
			int n = poles.Length;
			xCoeffs = new double[n + 1];
			yCoeffs = new double[n + 1];
			for (int i = 0; i <= n; i++)
				xCoeffs[i] = top[i].re / bot[n].re;
			for (int i = 0; i < n; i++)
				yCoeffs[i] = -bot[i].re / bot[n].re;
			gain = g;
		}

		private static double Response(Cx[] zeros, Cx[] poles, Cx z)
		{
			return (Eval(Expand(zeros), z) / Eval(Expand(poles), z)).Abs;
		}

		/// <summary>
		/// Coefficients (constant first) of the product of (z - roots[i])
		/// </summary>
		private static Cx[] Expand(Cx[] roots)
		{
			Cx[] c = new Cx[roots.Length + 1];
			c[0] = new Cx(1, 0);
			for (int i = 0; i < roots.Length; i++)
			{
				c[i + 1] = new Cx(0, 0);
				// Multiplies in place by (z - root), going from the top down so each c[j-1] is
				// read before it is overwritten. For roots {1, -1}, this gives [-1, 0, 1], which
				// is z² - 1.
				for (int j = i + 1; j > 0; j--)
					c[j] = c[j - 1] - roots[i] * c[j];
				c[0] = new Cx(0, 0) - roots[i] * c[0];
			}
			return c;
		}

		private static Cx Eval(Cx[] coeffs, Cx z)
		{
			Cx sum = new Cx(0, 0);
			for (int i = coeffs.Length - 1; i >= 0; i--)
				sum = sum * z + coeffs[i];
			return sum;
		}

		private static Cx[] ButterworthPoles(int n)
		{
			Cx[] poles = new Cx[n];
			for (int i = 0, k = 0; i < 2 * n; i++)
			{
				// Takes the left-half-plane points of the 2n roots of unity, offset by half a step
				// when n is even. For n = 2, this gives -0.707 ± 0.707j.
				Cx p = Cx.Expj((n % 2 == 1 ? i : i + 0.5) * Math.PI / n);
				if (p.re < 0)
					poles[k++] = p;
			}
			return poles;
		}

		/// <summary>
		/// Roots of the reverse Bessel polynomial, scaled for -3 dB at 1 rad/s
		/// </summary>
		private static Cx[] BesselPoles(int n)
		{
			Cx[] a = new Cx[n + 1];
			for (int k = 0; k <= n; k++)
				a[k] = new Cx(Factorial(2 * n - k) / (Math.Pow(2, n - k) * Factorial(k) * Factorial(n - k)), 0);
			// Durand-Kerner
			Cx[] roots = new Cx[n];
			for (int i = 0; i < n; i++)
				roots[i] = Cx.Pow(new Cx(0.4, 0.9), i);
			for (int it = 0; it < 500; it++)
				for (int i = 0; i < n; i++)
				{
					Cx den = new Cx(1, 0);
					for (int j = 0; j < n; j++)
						if (j != i)
							den = den * (roots[i] - roots[j]);
					roots[i] = roots[i] - Eval(a, roots[i]) / den;
				}
			double lo = 0, hi = 1;
			// Searches for the frequency where a0/|P(jw)| falls to sqrt(0.5), that is -3 dB.
			// Dividing the roots by it puts that point at 1 rad/s.
			while ((a[0] / Eval(a, new Cx(0, hi))).Abs > Math.Sqrt(0.5))
				hi *= 2;
			for (int it = 0; it < 100; it++)
			{
				double mid = 0.5 * (lo + hi);
				if ((a[0] / Eval(a, new Cx(0, mid))).Abs > Math.Sqrt(0.5)) lo = mid; else hi = mid;
			}
			for (int i = 0; i < n; i++)
				roots[i] = roots[i] / new Cx(lo, 0);
			return roots;
		}

		private static double Factorial(int n)
		{
			// Kept in a double so (2n)! for larger orders does not overflow an integer type.
			double f = 1;
			for (int i = 2; i <= n; i++)
				f *= i;
			return f;
		}

		private static double Asinh(double x)
		{
			return Math.Log(x + Math.Sqrt(x * x + 1));
		}

		private struct Cx
		{
			public double re, im;

			public Cx(double re, double im)
			{
				this.re = re;
				this.im = im;
			}

			public Cx Conj { get { return new Cx(re, -im); } }
			public double Norm { get { return re * re + im * im; } }
			public double Abs { get { return Math.Sqrt(Norm); } }

			public static Cx Expj(double theta) { return new Cx(Math.Cos(theta), Math.Sin(theta)); }
			public static Cx operator +(Cx a, Cx b) { return new Cx(a.re + b.re, a.im + b.im); }
			public static Cx operator -(Cx a, Cx b) { return new Cx(a.re - b.re, a.im - b.im); }
			public static Cx operator *(Cx a, Cx b) { return new Cx(a.re * b.re - a.im * b.im, a.re * b.im + a.im * b.re); }
			public static Cx operator *(Cx a, double d) { return new Cx(a.re * d, a.im * d); }
			public static Cx operator /(Cx a, double d) { return new Cx(a.re / d, a.im / d); }
			public static Cx operator /(Cx a, Cx b)
			{
				double d = b.Norm;
				return new Cx((a.re * b.re + a.im * b.im) / d, (a.im * b.re - a.re * b.im) / d);
			}

			public static Cx Sqrt(Cx z)
			{
				double r = z.Abs;
				// Principal square root, with the sign of the imaginary part taken from z.
				double x = Math.Sqrt(0.5 * (r + z.re)), y = Math.Sqrt(0.5 * (r - z.re));
				return new Cx(x, z.im < 0 ? -y : y);
			}

			public static Cx Pow(Cx z, int n)
			{
				Cx r = new Cx(1, 0);
				for (int i = 0; i < n; i++)
					r = r * z;
				return r;
			}
		}
	}
}
