using System;

namespace Ralralin.MathLib1
{
	/// <summary>
	/// Windowed sinc FIR filter of 2.order+1 taps, centered on the computed sample (no phase shift)
	/// </summary>
	public class FIRfilter
	{
		public delegate bool GetSourceDataDlg(int index, out double value);

		private double[] taps;
		private GetSourceDataDlg getSourceData;

		public FIRfilter(FilterSpecs specs, GetSourceDataDlg getSourceData)
		{
			this.getSourceData = getSourceData;
			taps = Taps(specs);
		}

		/// <summary>
		/// Filtered value at index; NaN when a source value around it is missing
		/// </summary>
		public float CalValue(int index)
		{
			int half = taps.Length / 2;
			double sum = 0, value;
			for (int k = -half; k <= half; k++)
			{
				if (!getSourceData(index + k, out value))
					return float.NaN;
				sum += taps[k + half] * value;
			}
			return (float)sum;
		}

		/// <summary>
		/// The 2.order+1 taps for the pass mode of the specs (SinCardinal is the low pass)
		/// </summary>
		internal static double[] Taps(FilterSpecs specs)
		{
			int n = 2 * specs.order + 1;
			double[] taps;
			switch (specs.passMode)
			{
				case MkFilterMode.HighPass:
					taps = LowPass(specs, specs.corner1, -1);
					taps[specs.order] += 1;
					break;
				case MkFilterMode.BandPass:
					taps = LowPass(specs, specs.corner2, 1);
					Add(taps, LowPass(specs, specs.corner1, -1));
					break;
				case MkFilterMode.BandStop:
					taps = LowPass(specs, specs.corner1, 1);
					Add(taps, LowPass(specs, specs.corner2, -1));
					taps[specs.order] += 1;
					break;
				case MkFilterMode.AllPass:
					taps = new double[n];
					taps[specs.order] = 1;
					break;
				default:
					taps = LowPass(specs, specs.corner1, 1);
					break;
			}
			return taps;
		}

		private static void Add(double[] a, double[] b)
		{
			for (int i = 0; i < a.Length; i++)
				a[i] += b[i];
		}

		/// <summary>
		/// Windowed sinc low pass of unit gain at DC, multiplied by sign
		/// </summary>
		private static double[] LowPass(FilterSpecs specs, double corner, int sign)
		{
			int n = 2 * specs.order + 1;
			double fc = corner / specs.sampleRate;
			double[] taps = new double[n];
			double sum = 0;
			for (int i = 0; i < n; i++)
			{
				int k = i - specs.order;
				double sinc = k == 0 ? 2 * fc : Math.Sin(2 * Math.PI * fc * k) / (Math.PI * k);
				double a = 2 * Math.PI * (i + 1) / (n + 1);
				double w;
				switch (specs.windowMode)
				{
					case FilterWindowMode.Hanning: w = 0.5 - 0.5 * Math.Cos(a); break;
					case FilterWindowMode.Hamming: w = 0.54 - 0.46 * Math.Cos(a); break;
					case FilterWindowMode.Blackman: w = 0.42 - 0.5 * Math.Cos(a) + 0.08 * Math.Cos(2 * a); break;
					default: w = 1; break;
				}
				taps[i] = sinc * w;
				sum += taps[i];
			}
			for (int i = 0; i < n; i++)
				taps[i] *= sign / sum;
			return taps;
		}
	}
}
