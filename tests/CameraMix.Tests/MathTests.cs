/*
 * Checks three helpers. LU.Solve is run on a known 3 x 3 system, on its inverse column by column
 * and on a singular matrix. An FIR low-pass filter is applied to a two-sine source. GifWriter's
 * animated output is read back through System.Drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NR4B;
using Ralralin.MathLib1;
using Ralralin.Utility_classes;
using Xunit;

namespace CameraMix.Tests
{
	public class MathTests
	{
		[Fact]
		public void LuSolvesKnownSystemAndSingularFails()
		{
			// 2x + y - z = 8, -3x - y + 2z = -11, -2x + y + 2z = -3  =>  (2, 3, -1)
			MatrixD a = new MatrixD(3, 3);
			double[][] rows = { new double[] { 2, 1, -1 }, new double[] { -3, -1, 2 }, new double[] { -2, 1, 2 } };
			for (int i = 0; i < 3; i++)
				rows[i].CopyTo(a[i], 0);
			VectorD b = new VectorD(new double[] { 8, -11, -3 });
			// Solve overwrites b with the solution; a is solved again below, so the later checks
			// rely on it still holding the same system.
			Assert.True(LU.Solve(a, b));
			Assert.Equal(2, b[0], 9);
			Assert.Equal(3, b[1], 9);
			Assert.Equal(-1, b[2], 9);

			// inverse column by column: A.inv(A) = I
			for (int j = 0; j < 3; j++)
			{
				VectorD e = new VectorD(3);
				e[j] = 1;
				Assert.True(LU.Solve(a, e));
				for (int i = 0; i < 3; i++)
					Assert.Equal(i == j ? 1 : 0, rows[i][0] * e[0] + rows[i][1] * e[1] + rows[i][2] * e[2], 9);
			}

			MatrixD singular = new MatrixD(2, 2);
			singular[0][0] = 1; singular[0][1] = 2; singular[1][0] = 2; singular[1][1] = 4;
			// The second row is twice the first, so the determinant is 0 and Solve must report
			// failure.
			Assert.False(LU.Solve(singular, new VectorD(new double[] { 1, 2 })));
		}

		[Fact]
		public void FirLowPassKeepsSlowSineAndRemovesFastOne()
		{
			const double rate = 500;
			Func<int, double> slow = n => Math.Sin(2 * Math.PI * 5 * n / rate);
			Func<int, double> fast = n => Math.Sin(2 * Math.PI * 150 * n / rate);
			FilterSpecs specs = new FilterSpecs(MkFilterType.FIR, MkFilterMode.SinCardinal, FilterWindowMode.Blackman, 40, 40, 0, 0, 500);
			// The source delegate supplies samples 0 to 999 and returns false outside them.
			FIRfilter filter = new FIRfilter(specs, (int i, out double v) =>
			{
				v = slow(i) + fast(i);
				return i >= 0 && i < 1000;
			});
			// At 500 samples/s the 5 Hz sine must pass and the 150 Hz one must vanish, to 2
			// decimals, at every 37th sample from 100 on.
			for (int n = 100; n < 900; n += 37)
				Assert.Equal(slow(n), filter.CalValue(n), 2);
			// At sample 10, near the start of the data, the result must be NaN.
			Assert.True(float.IsNaN(filter.CalValue(10)));
		}

		[Fact]
		public void AnimatedGifOfThreeFramesReadsBackWithThreeFrames()
		{
			string file = Path.GetTempFileName();
			GifWriter gif = new GifWriter(file, 40, -1);
			foreach (Color c in new[] { Color.Red, Color.Green, Color.Blue })
				using (Bitmap bmp = new Bitmap(16, 12))
				{
					using (Graphics g = Graphics.FromImage(bmp))
						g.Clear(c);
					gif.WriteFrame(bmp, 100);
				}
			// Disposed before reading, so the whole file is on disk.
			gif.Dispose();

			byte[] bytes = File.ReadAllBytes(file);
			Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(bytes, 0, 6));
			Assert.Contains("NETSCAPE2.0", System.Text.Encoding.ASCII.GetString(bytes));
			using (Image image = Image.FromFile(file))
			{
				Assert.Equal(new Size(16, 12), image.Size);
				Assert.Equal(3, image.GetFrameCount(FrameDimension.Time));
			}
			File.Delete(file);
		}
	}
}
