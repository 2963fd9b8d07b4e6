using System.Drawing;
using System.Windows.Forms;
using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Document_Forms.Markers;
using Ralralin.Measure;

namespace Ralralin.DocClasses.Markers_Classes
{
	/// <summary>
	/// Angle between the line through two markers and the vertical axis, built on DynAngleH with
	/// only the axis direction and the range finder changed.
	/// </summary>
	public class DynAngleV : DynAngleH
	{
		/// <summary>
		/// Create a DynAngleV (angle between two markers and the vertical axe) to be used as a DynMeasure
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DynAngleV()
		{
			typeOfMeasure = DynMeasureTypes.AngleVerti;
		}

		/// <summary>
		/// Create a DynAngleV (angle between two markers and the vertical axe) to be used as a DynMeasure
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DynAngleV(Control control, Size videoSize, Point startPoint)
			: base(control, videoSize, startPoint)
		{
			typeOfMeasure = DynMeasureTypes.AngleVerti;
		}

		/// <summary>
		/// clone this DynAngleV to be used as a new DynAngleV
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override DynMeasure Copy()
		{
			// The new instance reuses this one's container, video size and start point, then
			// Copy(this) brings over the remaining state.
			DynAngleV dynAngleV = new DynAngleV(container, videoSize, startPt);
			dynAngleV.Copy(this);

			return dynAngleV;
		}

		/// <summary>
		/// For the program logic to know this dynamic measure is a DynAngleV
		/// </summary>
		public override string DynMeasureTypeName
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return "DynAngleV"; }
		}

		/// <summary>
		/// compute what is needed for DynAngleV to be dynamically drawn in a document window
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override float ComputeSweepAngle(float newAngle)
		{
			return StaticMeasureAngleV.ComputeSweepAngle(newAngle, startAngle, theAngleSense);
		}

		/// <summary>
		/// compute what is needed for DynAngleV to be dynamically drawn in a document window
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override float FixStartAngle(float newAngle, int axeLength = 30)
		{
			float result;
			// A negative angle (marker above) measures from the upward half-axis at -90; zero and
			// positive angles measure from the downward half-axis at 90.
			if (newAngle < 0)
			{
				startAngle = -90;
				Pt1.X = Pt0.X;
				Pt1.Y = Pt0.Y - axeLength;
				// Every branch does the same arithmetic and only the drawing sense differs. For
				// example, -120 gives -30 and -45 gives 45.
				if (newAngle < -90.0)
				{
					theAngleSense = StaticMeasure.AngleSense.antiClockwise;
					result = newAngle - startAngle;
					measure -= startAngle;
				}
				else
				{
					theAngleSense = StaticMeasure.AngleSense.clockwise;
					result = newAngle - startAngle;
					measure -= startAngle;
				}
			}
			else
			{
				startAngle = 90;
				Pt1.X = Pt0.X;
				Pt1.Y = Pt0.Y + axeLength;
				// An angle of exactly 90 stays anticlockwise. For example, 45 gives -45 and 135
				// gives 45.
				if (newAngle <= 90.0)
				{
					theAngleSense = StaticMeasure.AngleSense.antiClockwise;
					result = newAngle - startAngle;
					measure -= startAngle;
				}
				else
				{
					theAngleSense = StaticMeasure.AngleSense.clockwise;
					result = newAngle - startAngle;
					measure -= startAngle;
				}
			}
			return result;
		}

		/// <summary>
		/// compute what is needed for DynAngleV to be dynamically drawn in a document window
		/// </summary>
		/// <param name="radius">length of the drawn vertical axe</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void MakeDynAxisPoint(int radius = 30)
		{
			Pt1 = Pt0;
			// The axis point must follow the half-axis chosen in FixStartAngle: below Pt0 for 90,
			// above it for -90.
			Pt1.Y += (startAngle == 90) ? radius : -radius;
		}

		/// <summary>
		/// Compute min/max angle values after all markers have been created
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FinishBuild(CMarkers markers)
		{
			// Names must be refreshed first because the label below reads markerNames[0] and
			// markerNames[1].
			UpdateNamesFrom(markers);

			name = "Orientation " + markerNames[0] + " / " + markerNames[1] + " axe vertical";
			// The last argument tells the finder which half-axis is used, so startAngle must
			// already be set.
			angle2DRangeFinder = new Angle2DVRangeFinder(CineContainer.Data2DAccess, markerNumbers[0], markerNumbers[1]
				, (startAngle == 90) );

			angle2DRangeFinder.FindAngleRange();
		}


		/// <summary>
		/// Compute min/max angle values when a DynAngle is drawn, only once
		/// or again when the needInnerBuild flag is True
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void InitBeforeDrawing(ICineContainer cineContainer)
		{
			if (angle2DRangeFinder == null || needInnerBuild)
			{
				angle2DRangeFinder = new Angle2DVRangeFinder(cineContainer.Data2DAccess, markerNumbers[0]
					, markerNumbers[1], (startAngle == 90));

				angle2DRangeFinder.FindAngleRange();
				// Clearing the flag here makes later draws reuse the computed range until a
				// rebuild is requested again.
				needInnerBuild = false;
			}
		}
	}
}
