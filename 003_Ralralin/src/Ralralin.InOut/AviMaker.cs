/*
 * Turns a numbered image sequence into an AVI file and reports each stage through the OnProgress
 * event. The constructor derives the prefix, digit count, first number, frame count and frame size
 * from one sample image. MakeAvi then writes an uncompressed AVI under the temp directory with
 * BuildAvi. It either moves that file to the target or, when a compressor name is given, passes it
 * through CreateCompressor and CompressAvi. BuildAvi and CompressAvi catch their own exceptions
 * and return false, which MakeAvi turns into a failure status instead of throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using DraleTix;

 namespace Ralralin.InOut
 {
	public class AviMaker
	{
		private System.String sourceDirectory;
		private System.String filePrefix;
		private System.String fileExtension;
		private System.Int32 firstNumber;
		private System.Int32 numberDigits;
		private System.Drawing.Size imageSize;
		private System.Double imageRate;
		/// <summary>
		/// Number of files counted as frames; the constructor may lower it to nbFrames.
		/// </summary>
		private System.Int32 frameCount;
		/// <summary>
		/// Created by CreateCompressor, then disposed and cleared by CompressAvi, so each
		/// compression needs a fresh CreateCompressor call.
		/// </summary>
		private Compress2Avi compressor;

		public event System.EventHandler<AviMakerProgressEventArgs> OnProgress;

		public AviMaker(string imageSourceFile, int nbFrames, double imageRate)
		{
			numberDigits = 5;
			this.imageRate = imageRate;
			AnalyzeImageSource(imageSourceFile);
			// A positive nbFrames only caps the count; zero or less keeps every frame found.
			if (nbFrames > 0 && frameCount > nbFrames)
			{
				frameCount = nbFrames;
			}
		}

		private void AnalyzeImageSource(string imageSourceFile)
		{
			fileExtension = System.IO.Path.GetExtension(imageSourceFile);
			sourceDirectory = System.IO.Path.GetDirectoryName(imageSourceFile);
			filePrefix = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(imageSourceFile));
			// Splits the trailing digits off the name: for "shot00012" the scan stops at index 3,
			// giving 5 digits, first number 12 and prefix "shot".
			int digitCount = 0;
			int index = filePrefix.Length - 1;
			while (index >= 0 && filePrefix[index] >= '0' && filePrefix[index] <= '9')
			{
				digitCount++;
				index--;
			}
			numberDigits = digitCount;
			firstNumber = System.Convert.ToInt32(filePrefix.Substring(index + 1, digitCount));
			filePrefix = filePrefix.Substring(0, filePrefix.Length - digitCount);
			int prefixLength = filePrefix.Length;
			// Counts files in the same directory with the same extension and prefix whose
			// remaining name parses as a number at or above the first number; names that fail to
			// parse are skipped by the empty catch.
			string[] files = System.IO.Directory.GetFiles(sourceDirectory);
			frameCount = 0;
			for (index = files.Length - 1; index >= 0; index--)
			{
				if (System.IO.Path.GetExtension(files[index]).Equals(fileExtension))
				{
					string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(files[index]);
					if (fileNameWithoutExtension.Length > prefixLength && fileNameWithoutExtension.Substring(0, prefixLength).Equals(filePrefix))
					{
						try
						{
							if (System.Convert.ToInt32(fileNameWithoutExtension.Substring(prefixLength)) >= firstNumber)
							{
								frameCount++;
							}
						}
						catch
						{
						}
					}
				}
			}
			// Only the sample image is opened, so its size is used for every frame.
			System.Drawing.Image image = System.Drawing.Image.FromFile(imageSourceFile);
			imageSize = image.Size;
			image.Dispose();
		}

		public void MakeAvi(string aviFileName, string compressorName)
		{
			try
			{
				RaiseProgress(AviMakerStatus.Started, 0.0);
				// The uncompressed AVI is first written to a path under the temp directory.
				string str = System.IO.Path.GetTempPath() + System.IO.Path.DirectorySeparatorChar + Utilities.GetProductName() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(37110);
				if (BuildAvi(str))
				{
					if ((compressorName != null) && (compressorName.Length > 0))
					{
						if (CreateCompressor(compressorName))
						{
							if (!CompressAvi(str, aviFileName, true))
							{
								RaiseProgress(AviMakerStatus.CompressionFailled, 0.0);
								return;
							}
						}
						else
						{
							// Without a usable compressor the uncompressed file is still
							// delivered, but the handler gets CompressorNotFound and no Ended
							// event.
							System.IO.File.Move(str, aviFileName);
							RaiseProgress(AviMakerStatus.CompressorNotFound, 0.0);
							return;
						}
					}
					else
					{
						System.IO.File.Move(str, aviFileName);
					}
					// Ended carries the output file name instead of a position.
					RaiseEnded(AviMakerStatus.Ended, aviFileName);
				}
				else
				{
					RaiseProgress(AviMakerStatus.BuildFailled, 0.0);
				}
			}
			catch
			{
				// Any exception here, including one from File.Move, ends as UnknownError.
				RaiseProgress(AviMakerStatus.UnknownError, 0.0);
			}
		}

		private bool BuildAvi(string tempAviFile)
		{
			double duration;
			double position = 0.0;
			DraleTix.ImagesToAvi imagesToAvi = null;
			bool result = false;
			try
			{
				imagesToAvi = new DraleTix.ImagesToAvi(System.IntPtr.Zero, false);
				imagesToAvi.InitWriter(sourceDirectory + System.IO.Path.DirectorySeparatorChar + filePrefix + firstNumber.ToString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(42) + numberDigits) + fileExtension, frameCount, imageRate, imageSize, tempAviFile, false);
				// Expected length in milliseconds, truncated: 250 frames at 25 per second give
				// 10000.
				duration = (int)(frameCount * 1000 / imageRate);
				RaiseProgress(AviMakerStatus.StartBuildingAvi, duration);
				// Polls every 100 ms until the writer finishes, reporting only positions that do
				// not pass the expected length.
				while (!imagesToAvi.WaitForCompletion(100))
				{
					imagesToAvi.GetCurrentPosition(ref position);
					if (duration >= position)
					{
						RaiseProgress(AviMakerStatus.InProgress, position);
					}
				}
				// Set only after the wait loop ends without throwing; the finally disposes the
				// writer either way.
				result = true;
				Utilities.AddReadAccessRightdToAllUsersTo(tempAviFile);
			}
			catch (System.Exception)
			{
			}
			finally
			{
				if (imagesToAvi != null)
				{
					imagesToAvi.Dispose();
					imagesToAvi = null;
				}
			}
			return result;
		}

		private bool CreateCompressor(string compressorName)
		{
			if (compressorName == null)
			{
				return false;
			}

			compressor = new DraleTix.Compress2Avi(System.IntPtr.Zero, false);

			compressor.B264Params = Ralralin.Pref.Preferences.VideoScreen.B264params;

			if (compressor.CreateCompressorFilter(compressorName) == 0)
			{
				return true;
			}

			return false;
		}

		private bool CompressAvi(string sourceFile, string destinationFile, bool deleteSource)
		{
			double duration = default(double);
			bool result = false;
			try
			{
				double position = 0.0;
				// A status of 0 starts compression; any other value leaves result false and the
				// source file in place.
				int status = compressor.CompressToFile(sourceFile, destinationFile);
				compressor.GetDuration(ref duration);
				if (status == 0)
				{
					RaiseProgress(AviMakerStatus.StartCompressAvi, duration);
					while (!compressor.WaitForCompletion(100))
					{
						compressor.GetCurrentPosition(ref position);
						RaiseProgress(AviMakerStatus.InProgress, position);
					}

					result = true;
				}
				if (deleteSource && result)
				{
					// The temporary source is deleted only after a completed compression.
					System.IO.File.Delete(sourceFile);
				}
			}
			catch (System.Exception)
			{
			}
			finally
			{
				if (compressor != null)
				{
					compressor.Dispose();
					compressor = null;
				}
			}
			return result;
		}

		private void RaiseProgress(AviMakerStatus status, double position)
		{
			// Handlers run synchronously on the thread that called MakeAvi.
			if (OnProgress != null)
			{
				OnProgress(this, new AviMakerProgressEventArgs(status, position));
			}
		}

		private void RaiseEnded(AviMakerStatus status, string aviFileName)
		{
			if (OnProgress != null)
			{
				OnProgress(this, new AviMakerProgressEventArgs(status, aviFileName));
			}
		}
	}
 }
