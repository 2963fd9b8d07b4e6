/*
 * Builds and draws the angle between a horizontal axis and the line from a first marker to a
 * second. OnMouseUp records the origin and then the second point. In between, OnMouseMove draws a
 * preview over the container: FixStartAngle picks whether the axis points right (startAngle 0) or
 * left (startAngle 180), and MakeDynAxisPoint places the axis end Pt1. The chosen start angle and
 * sense are shared by the preview, by the range finder built in FinishBuild or InitBeforeDrawing,
 * and by DrawMeasure, which takes the value for each time from that finder. PutTo saves the sense
 * and start angle after the base data, and GetFrom reads them back in that order.
 */
using System;
using System.Drawing;
using System.IO;

using Ralralin.Document_Forms.Markers;
using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Measure;
using Ralralin.Pref;
using Ralralin.Language.UsrRsrc;
using System.Windows.Forms;



namespace Ralralin.DocClasses.Markers_Classes
{
	public class DynAngleH : DynMeasure
	{
		/// <summary>
		/// Pt0 is the origin, Pt2 the second marker, and Pt1 the computed end of the horizontal
		/// axis, not a marker.
		/// </summary>
		protected Point Pt0;
		protected Point Pt1;
		protected Point Pt2;
		protected Point Pt0Video;
		/// <summary>
		/// Video-buffer copies of the two clicked points; only Pt0Video feeds the preview value.
		/// </summary>
		protected Point Pt2Video;

		/// <summary>
		/// 0 when the axis points right from Pt0, 180 when it points left; it also tells the range
		/// finder which way the axis runs.
		/// </summary>
		protected float startAngle;
		protected float sweepAngle;
		/// <summary>
		/// Sweep from the previous mouse move, compared with the new one to spot a jump of more
		/// than 180 degrees.
		/// </summary>
		protected float previousAngle;

		/// <summary>
		/// stdClockwise marks the sense as not yet chosen; FixStartAngle replaces it with clockwise
		/// or antiClockwise.
		/// </summary>
		protected StaticMeasure.AngleSense theAngleSense;
		
		static string unite = Preferences.Measures.AngleHV_DefUnit;
		
		protected Angle2DRangeFinder angle2DRangeFinder;

		/// <summary>
		/// The axis line extends this many pixels beyond the arc radius; the same value pads the
		/// width and height of the restored area.
		/// </summary>
		protected const int AxisOffset = 10;

		public DynAngleH() : base()
		{
			typeOfMeasure = DynMeasureTypes.AngleHori;
		}
		/// <param name="control">Le controle ou l'on affiche cette mesure.</param>
		/// <param name="videoSize">La taille du buffer vidé servant a zoomer le point de saisie.</param>
		public DynAngleH(Control control, Size videoSize, Point startPoint): base(control, videoSize, startPoint)
		{
			typeOfMeasure = DynMeasureTypes.AngleHori;
			prevPt = startPt = startPoint;
		}
		
		protected override void CommonInit()
		{
			base.CommonInit();
			
			// Two slots: index 0 holds the origin marker and 1 the second marker.
			markerNumbers = new int[2];
			markerNames = new string[2];
			
			unit = Preferences.Measures.AngleHV_DefUnit;
		}
		
		public override DynMeasure Copy()
		{
			DynAngleH tmpDynAngH = new DynAngleH(this.container, this.videoSize, this.startPt);
			tmpDynAngH.Copy(this);

			return tmpDynAngH;
		}

		public override void Copy(DynMeasure srcDynMeasure)
		{
			DynAngleH srcAngleH = srcDynMeasure as DynAngleH;
			// A source of any other type is ignored, base data included.
			if(srcAngleH == null)
			{
				return ;
			}
			this.theAngleSense = srcAngleH.theAngleSense;
			base.Copy(srcDynMeasure);
		}
		public override bool MeasureEnded 
		{
			get { return ptCnt == 2; }
		}
		public override string DynMeasureTypeName
		{
			get { return AppRsrc.g_AngleHori_Dyn; }
		}
		protected override Color EndColor
		{
			get { return Preferences.Measures.AngleHV_PenColor; }
		}
		protected override Color TextColor
		{
			get { return Preferences.Measures.AngleHV_TextColor; }
		}
		protected override Color PieColor
		{
			get { return Preferences.Measures.AngleHV_PieColor; }
		}
		public override void OnMouseMove(Point currPt)
		{
			// The preview starts once the origin is placed.
			if (ptCnt >= 1)
			{
				Graphics g = container.CreateGraphics();

				if(this.videoBitmapScaled != null && !videoRectToRestore.Equals(Rectangle.Empty))
				{
					// Copies the previous preview's rectangle back from the scaled video bitmap
					// before drawing the new one.
					g.DrawImage(this.videoBitmapScaled, videoRectToRestore, videoRectToRestore, GraphicsUnit.Pixel);
				}

				float newAngle = StaticMeasure.GetAngleToHoriz(currPt, Pt0);
				Point currPtVideo = ScalePtToVideo(currPt);

				// measure starts as the raw video-space angle of the cursor; FixStartAngle or
				// ComputeSweepAngle then make it relative to the axis.
				measure = StaticMeasure.GetAngleToHoriz(currPtVideo, Pt0Video);
				int radius = StaticMeasureAngle3P.GetRadius(Pt0, currPt, currPt);
				// Places the axis end using the current startAngle; FixStartAngle below may move
				// it to the other side.
				MakeDynAxisPoint(radius + AxisOffset);
				// While the sense is undetermined, FixStartAngle picks the axis side and the sense
				// from the cursor angle.
				if (theAngleSense == StaticMeasure.AngleSense.stdClockwise)
				{
					sweepAngle = FixStartAngle(newAngle, radius + AxisOffset);
				}
				else
				{
					sweepAngle = ComputeSweepAngle(newAngle); 
					measure = ComputeSweepAngle(measure);
					// A jump of over 180 degrees means the cursor crossed to the other side, so
					// measure restarts from the raw angle and the axis side is chosen again.
					if (Math.Abs(sweepAngle - previousAngle) > 180)
					{
						measure = StaticMeasure.GetAngleToHoriz(currPtVideo, Pt0Video);
						sweepAngle = FixStartAngle(newAngle, radius + AxisOffset); 
					}
				}
				previousAngle = sweepAngle;

				string str = Math.Abs(measure).ToString("##0.0", numFormat) + Preferences.Measures.AngleHV_DefUnit;
				SizeF size = g.MeasureString(str, font);
				// Half the label diagonal, rounded up, keeps the centred label clear of the arc.
				int mediumRadius =  (int) Math.Ceiling( Math.Sqrt((size.Width*size.Width)/4 + (size.Height*size.Height)/4)) ;
				float bissectAngle = startAngle + sweepAngle/2;
				float textX = Pt0.X + (int)((radius + mediumRadius)*Math.Cos(bissectAngle*Math.PI/180)) - size.Width/2;
				float textY = Pt0.Y + (int)((radius + mediumRadius)*Math.Sin(bissectAngle*Math.PI/180)) - size.Height/2;

				Rectangle enclosingRect = Rectangle.Union(new Rectangle(Pt0.X - radius, Pt0.Y - radius,
				                                                       radius*2 + 1, radius*2 + 1),
				                                          StaticMeasure.GetEnclosingRect(Pt0, Pt1, currPt));
				enclosingRect = Rectangle.Union(enclosingRect, new Rectangle((int)textX, (int)textY, (int)size.Width, (int)size.Height));

				// The restore area holds the circle, the axis end, the cursor line and the label,
				// moved 5 left and up (clamped at 0) and widened by AxisOffset unless that reaches
				// the container size.
				videoRectToRestore = new Rectangle(enclosingRect.Left >= 5 ? enclosingRect.Left - 5 : 0,
				                                         enclosingRect.Top >= 5 ? enclosingRect.Top - 5 : 0,
				                                         enclosingRect.Width < container.Width -AxisOffset ? enclosingRect.Width + AxisOffset : container.Width,
				                                         enclosingRect.Height < container.Height -AxisOffset ? enclosingRect.Height + AxisOffset : container.Height);


				g.FillPie(this.pieBrush,
				         Pt0.X - radius, Pt0.Y - radius, radius*2, radius*2,
				         startAngle, sweepAngle);
				g.DrawArc(movPen, Pt0.X - radius, Pt0.Y - radius, radius*2, radius*2,
					         startAngle, sweepAngle);
				g.DrawLine(movPen, Pt0, Pt1);
				g.DrawLine(movPen, Pt0, currPt);

				g.DrawString(str,font,textBrush, textX, textY);
				g.Dispose();
			}
			prevPt = currPt;
		}
		/// <summary>
		/// Sweep from the axis to newAngle using the stored startAngle and sense; being virtual, a
		/// derived measure can supply its own rule.
		/// </summary>
		protected virtual float ComputeSweepAngle(float newAngle)
		{
			return StaticMeasureAngleH.ComputeSweepAngle(newAngle, startAngle, theAngleSense);
		}
		
		/// <summary>
		/// Cursor angles outside -90..90 use the left axis: 120 gives startAngle 180, antiClockwise
		/// and a sweep of -60, while -150 gives clockwise and a sweep of 30. Inside that range, 30
		/// keeps startAngle 0, clockwise and a sweep of 30. Pt1 is placed axeLength pixels along
		/// the chosen axis.
		/// </summary>
		protected virtual float FixStartAngle(float newAngle, int axeLength = 30)
		{
			float rtnAngle;
			if (newAngle > 90 || newAngle < -90)
			{
				startAngle = 180;
				Pt1.X = Pt0.X - axeLength;
				Pt1.Y = Pt0.Y;
				if (newAngle < -90)
				{
					theAngleSense = StaticMeasure.AngleSense.clockwise;
					rtnAngle = newAngle + startAngle;
					// measure is shifted by the same 180 so that the label reads relative to the
					// left axis.
					measure += startAngle;
				 }
				else
				{
					theAngleSense = StaticMeasure.AngleSense.antiClockwise;
					rtnAngle = newAngle - startAngle;
					measure -= startAngle;
				}
					
			}
			else
			{
				startAngle = 0;
				Pt1.X = Pt0.X + axeLength;
				Pt1.Y = Pt0.Y;
				if (newAngle >= 0)
				{
					theAngleSense = StaticMeasure.AngleSense.clockwise;
					rtnAngle = newAngle;
				}
				else
				{
					theAngleSense = StaticMeasure.AngleSense.antiClockwise;
					rtnAngle = newAngle;
				}
			}

			return rtnAngle;
		}
		
		public override void OnMouseUp(int markerNum, Point position)
		{
			endPt = position;
			// Slot order follows click order.
			this.markerNumbers[ptCnt] = markerNum;
			measureSize = container.Size;
			
			if (ptCnt == 0)
			{
				Pt0 = endPt;
				Pt0Video = ScalePtToVideo(Pt0);
				// Resetting the sense lets the preview choose the axis side afresh.
				theAngleSense = StaticMeasure.AngleSense.stdClockwise;
				ptCnt++;
			}
			else if (ptCnt == 1)
			{
				Pt2 = endPt;
				Pt2Video = ScalePtToVideo(Pt2);
				ptCnt++;
			}
		}
		public override void DrawMeasure(Ralralin.Document_Forms.Markers.ICineContainer cineContainer, UGraphics g, float timeValue)
		{
			base.DrawMeasure(cineContainer, g, timeValue);
			// measure stays NaN if a marker is missing at this time.
			measure = Single.NaN;
			if (cineContainer == null)
				return;
			if (!cineContainer.GetMarkerLocation(this.markerNumbers[0], ref Pt0, timeValue))
				return;
			if (!cineContainer.GetMarkerLocation(this.markerNumbers[1], ref Pt2, timeValue))
				return;

			double measureAngle;
			// The value comes from the range finder at this time's image index, offset by
			// DecallageIm.
			angle2DRangeFinder.ComputeAngle(cineContainer.Data2DAccess.ConvTimeToImage(timeValue) + cineContainer.Data2DAccess.DecallageIm, out measureAngle);
			measure = (float)measureAngle;
			if (!visible)
				return;
			
			if (Double.IsNaN(measureAngle))
				return;			

			string str = Math.Abs(measure).ToString("##0.0", numFormat) + Preferences.Measures.AngleHV_DefUnit;
			SizeF size = g.MeasureString(str, endFont);
			
			// The drawn sweep is the negated measure, starting from the stored startAngle, so the
			// axis side comes from the last chosen or loaded startAngle.
			float sweepAngle = -measure;
			int radius = StaticMeasureAngle3P.GetRadius(Pt0, Pt2, Pt2);
			// Pt1 is recomputed from the stored startAngle and the current radius, since only the
			// two markers move with time.
			MakeDynAxisPoint(radius + AxisOffset);
			
			int mediumRadius = (int)Math.Ceiling(Math.Sqrt(size.Width * size.Width / 4 + size.Height * size.Height / 4));
			float bissectAngle = startAngle + sweepAngle/2;
			float textX = Pt0.X + (int)((radius + mediumRadius) * Math.Cos(bissectAngle * Math.PI / 180)) - size.Width / 2;
			float textY = Pt0.Y + (int)((radius + mediumRadius) * Math.Sin(bissectAngle * Math.PI / 180)) - size.Height / 2;

			g.FillPie(this.pieBrush,
				         Pt0.X - radius, Pt0.Y - radius, radius * 2, radius * 2,
				         startAngle, sweepAngle);
			g.DrawArc(this.endArcPen, Pt0.X - radius, Pt0.Y - radius, radius * 2, radius * 2,
				         startAngle, sweepAngle);

			g.DrawLine(this.endPen, Pt0, Pt1);
			g.DrawLine(this.endPen, Pt0, Pt2);

			g.DrawString(str, endFont, textBrush, textX, textY);
		}
		
		/// <summary>
		/// Puts Pt1 on the horizontal through Pt0, radius pixels to the right when startAngle is 0
		/// and to the left otherwise; with Pt0 at (100,40) and radius 30 it is (130,40) or (70,40).
		/// </summary>
		protected virtual void MakeDynAxisPoint(int radius = 30)
		{
			Pt1 = Pt0;
			Pt1.X += startAngle == 0 ? radius : -radius;
		}
		
		public override void FinishBuild(CMarkers markers)
		{
			this.UpdateNamesFrom(markers);
			// The name lists the origin marker, the second marker, then the horizontal label.
			name = AppRsrc.g_Angle + markerNames[0] + "," + markerNames[1] + "," + AppRsrc.g_Horizontal;
			// startAngle == 0 tells the finder whether the axis points right; FindAngleRange runs
			// before any ComputeAngle.
			angle2DRangeFinder = new Angle2DHRangeFinder(this.CineContainer.Data2DAccess, markerNumbers[0], markerNumbers[1], startAngle == 0);
			angle2DRangeFinder.FindAngleRange();
		}

		protected override void InitBeforeDrawing(ICineContainer cineContainer)
		{
			// Rebuilds the finder when missing or when needInnerBuild is set, then clears the flag
			// so the rebuild happens once.
			if(this.angle2DRangeFinder == null || needInnerBuild)
			{
				angle2DRangeFinder = new Angle2DHRangeFinder(cineContainer.Data2DAccess, markerNumbers[0], markerNumbers[1], startAngle ==0 );
				angle2DRangeFinder.FindAngleRange();
				needInnerBuild = false;
			}
		}
		
		public override void PutTo(BinaryWriter bWriter)
		{
			base.PutTo(bWriter);
			bWriter.Write((int)theAngleSense);
			// startAngle is saved because DrawMeasure and the range finder depend on the axis
			// side; GetFrom must read the values in this order.
			bWriter.Write(startAngle);
		}
		
		public override void  GetFrom(BinaryReader bReader, int version)
		{
			base.GetFrom(bReader, version);
			theAngleSense = (StaticMeasure.AngleSense)bReader.ReadInt32();
			startAngle = bReader.ReadSingle();
		}
	}
}
