/*
 * Carries one AviMaker progress report: a status with either a position or, for the final report,
 * the output file name.
 */
using System;

namespace Ralralin.InOut
{
	public class AviMakerProgressEventArgs : EventArgs
	{
		private double position;
		private AviMakerStatus status;
		private System.String aviFileName;

		public AviMakerProgressEventArgs(AviMakerStatus status, double position)
		{
			this.status = status;
			this.position = position;
		}

		/// <summary>
		/// The field a constructor does not set keeps its default, so Position is 0 here and
		/// AviFileName is null after the other constructor.
		/// </summary>
		public AviMakerProgressEventArgs(AviMakerStatus status, System.String aviFileName)
		{
			this.status = status;
			this.aviFileName = aviFileName;
		}

		public double Position
		{
			get
			{
				return position;
			}
		}

		public AviMakerStatus Status
		{
			get
			{
				return status;
			}
		}

		public System.String AviFileName
		{
			get
			{
				return aviFileName;
			}
		}
	}
}
