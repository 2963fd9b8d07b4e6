/*
 * Builds and draws an angle at a vertex between two arms, defined by three markers. While the user
 * places points, OnMouseUp records the vertex, then the end of the first arm, then the end of the
 * second. Between clicks, OnMouseMove uses the shared point, angle and sense fields to draw a
 * rubber-band preview over the container, first restoring the scaled video under the previous
 * preview. Once the points are placed, FinishBuild or InitBeforeDrawing builds the range finder
 * from the three marker numbers. DrawMeasure then locates the markers at each time, takes the
 * value from the finder and draws the pie, the arms and the label. PutTo saves the angle sense
 * after the base data, and GetFrom reads it back in the same order.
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
	public class DynAngle3Pts: DynMeasure
	{
		/// <summary>
		/// Vertex of the angle; Pt0 is the end of the first arm and Pt2 the end of the second.
		/// </summary>
		Point vertexPt;
		Point Pt0;
		Point Pt2;
		/// <summary>
		/// Pt0Video holds the vertex and Pt2Video the end of the first arm, both scaled to the
		/// video buffer; the preview value is measured from these rather than from screen points.
		/// </summary>
		Point Pt0Video;
		Point Pt2Video;
		
		float startAngle;
		float sweepAngle;
		/// <summary>
		/// Sweep from the previous mouse move, used to spot a jump of more than 180 degrees when
		/// the cursor crosses to the other side of the vertex.
		/// </summary>
		float previousAngle;
		/// <summary>
		/// Angle of the first arm in video coordinates, the base the preview value is taken from;
		/// startAngle is the same angle in screen coordinates and drives the drawing.
		/// </summary>
		float theStartAngle;
		float videoAngle;
		
		/// <summary>
		/// stdClockwise is the "not yet chosen" state: while it holds, each move asks FindAngleSens
		/// to pick a sense and sweep, and once another sense is set it stays until the sweep jumps.
		/// </summary>
		StaticMeasure.AngleSense theAngleSense;
		
		Angle2DRangeFinder angle2DRangeFinder;

		public DynAngle3Pts() : base()
		{
			typeOfMeasure = DynMeasureTypes.Angle3Pts;
		}
		/// <param name="control">Le controle ou l'on affiche cette mesure.</param>
		/// <param name="videoSize">La taille du buffer vidéo servant a zoomer le point de saisie.</param>
		public DynAngle3Pts(Control control, Size videoSize, Point startPoint): base(control, videoSize, startPoint)
		{
			typeOfMeasure = DynMeasureTypes.Angle3Pts;
			prevPt = startPt = startPoint;
		}
		
		protected override void CommonInit()
		{
			base.CommonInit();
			
			// One slot per click, filled in OnMouseUp by ptCnt: index 0 the vertex, 1 the first
			// arm end, 2 the second arm end.
			markerNumbers = new int[3];
			markerNames = new string[3];
			
			unit = Preferences.Measures.Angle3P_DefUnit;
		}
		
		public override DynMeasure Copy()
		{
			// The copy shares the source's container, video size and start point; the rest comes
			// from Copy(DynMeasure).
			DynAngle3Pts tmpDynAng3Pt = new DynAngle3Pts(this.container, this.videoSize, this.startPt);
			tmpDynAng3Pt.Copy(this);

			return tmpDynAng3Pt;
		}

		public override void Copy(DynMeasure srcDynMeasure)
		{
			DynAngle3Pts srcAngle3P = srcDynMeasure as DynAngle3Pts;
			// A source of any other type is ignored entirely, base data included, so this measure
			// stays unchanged.
			if(srcAngle3P == null)
			{
				return ;
			}
			this.theAngleSense = srcAngle3P.theAngleSense;
			base.Copy(srcDynMeasure);
		}
		
		public override bool MeasureEnded 
		{
			get { return ptCnt == 3; }
		}
		
		public override string DynMeasureTypeName
		{
			get { return AppRsrc.g_AngleBy3Pts_Dyn; }
		}
		
		protected override Color EndColor
		{
			get { return Preferences.Measures.Angle3P_PenColor; }
		}
		protected override Color TextColor
		{
			get { return Preferences.Measures.Angle3P_TextColor; }
		}
		protected override Color PieColor
		{
			get { return Preferences.Measures.Angle3P_PieColor; }
		}
		public override void OnMouseMove(Point currPt)
		{
			// Nothing is drawn until the vertex has been clicked, but prevPt is still updated
			// below.
			if (ptCnt >= 1)
			{
				Graphics g = container.CreateGraphics();

				// Erases the previous preview by copying the same rectangle back from the scaled
				// video bitmap, so the new preview is drawn on a clean image.
				if (this.videoBitmapScaled != null && !videoRectToRestore.Equals(Rectangle.Empty))
				{
					g.DrawImage(this.videoBitmapScaled, videoRectToRestore, videoRectToRestore, GraphicsUnit.Pixel);
				}
				if (ptCnt == 1)
				{
					int minX = vertexPt.X < currPt.X ? vertexPt.X : currPt.X;
					int minY = vertexPt.Y < currPt.Y ? vertexPt.Y : currPt.Y;

					// The next area to restore is the line's bounding box padded by 5 pixels, with
					// left and top clamped at 0; a vertex at (100,50) and a cursor at (40,80) give
					// (35,45) with size 70 by 40.
					videoRectToRestore = new Rectangle(minX >= 5 ? minX - 5 : 0, minY >= 5 ? minY - 5 : 0,
					                                   Math.Abs(vertexPt.X - currPt.X) + 10,
					                                   Math.Abs(vertexPt.Y - currPt.Y) + 10);

					g.DrawLine(movPen, vertexPt, currPt);
				}
				else if (ptCnt == 2)
				{
					int radius = StaticMeasureAngle3P.GetRadius(vertexPt, Pt0, currPt);
					float newAngle = StaticMeasure.GetAngleToHoriz(currPt, vertexPt);
					Point currPtVideo = ScalePtToVideo(currPt);

					videoAngle = StaticMeasure.GetAngleToHoriz(currPtVideo, Pt0Video);
					// While the sense is undetermined, FindAngleSens picks it from the cursor
					// angle and sets sweepAngle; the shown value is then the plain difference of
					// the video angles.
					if(theAngleSense == StaticMeasure.AngleSense.stdClockwise)
					{
						theAngleSense = StaticMeasureAngle3P.FindAngleSens(newAngle, startAngle, out sweepAngle); 
						measure = videoAngle - theStartAngle;
					}
					else
					{
						sweepAngle = StaticMeasureAngle3P.ComputeSweepAngle(newAngle, startAngle, theAngleSense);
						measure = StaticMeasureAngle3P.ComputeSweepAngle(videoAngle, theStartAngle, theAngleSense);
						// A jump of over 180 degrees from the previous sweep means the cursor
						// crossed the line opposite the first arm, so the sense is reset and
						// chosen again instead of drawing the long way round.
						if (Math.Abs(sweepAngle - previousAngle) > 180)
						{
							theAngleSense = StaticMeasure.AngleSense.stdClockwise;
							theAngleSense = StaticMeasureAngle3P.FindAngleSens(newAngle, startAngle, out sweepAngle); 
							measure = videoAngle - theStartAngle;
						}
					}
					previousAngle = sweepAngle;
					
					string str = Math.Abs(measure).ToString("##.0", numFormat) + Preferences.Measures.Angle3P_DefUnit;
					SizeF size = g.MeasureString(str, font);
					// Half the diagonal of the label box, rounded up, so the label centre can sit
					// that far beyond the arc without overlapping it; a 40 by 20 label gives
					// ceil(sqrt(400 + 100)) = 23.
					int mediumRadius =  (int) Math.Ceiling( Math.Sqrt((size.Width*size.Width)/4 + (size.Height*size.Height)/4)) ;
					// The label is centred on the bisector of the drawn sweep, at the arc radius
					// plus that half-diagonal.
					float bissectAngle = startAngle + sweepAngle/2;
					float textX = vertexPt.X + (int)((radius + mediumRadius)*Math.Cos(bissectAngle*Math.PI/180)) - size.Width/2;
					float textY = vertexPt.Y + (int)((radius + mediumRadius)*Math.Sin(bissectAngle*Math.PI/180)) - size.Height/2;
				 	
				 	// The restore area covers the full circle, the three points and the label,
				 	// padded by 5 on each side; width and height fall back to the container's size
				 	// when the padding would go past it.
				 	Rectangle enclosingRect = Rectangle.Union(new Rectangle(vertexPt.X - radius, vertexPt.Y - radius,
					                                                        radius*2 + 1, radius*2 + 1),
					                                           StaticMeasure.GetEnclosingRect(vertexPt, Pt0, currPt));
					enclosingRect = Rectangle.Union(enclosingRect, new Rectangle((int)textX, (int)textY, (int)size.Width, (int)size.Height));

					videoRectToRestore = new Rectangle(enclosingRect.Left >= 5 ? enclosingRect.Left - 5 : 0,
					                                         enclosingRect.Top >= 5 ? enclosingRect.Top - 5 : 0,
					                                         enclosingRect.Width < container.Width - 10 ? enclosingRect.Width + 10 : container.Width,
					                                         enclosingRect.Height < container.Height - 10 ? enclosingRect.Height + 10 : container.Height);

					// A zero radius would give an empty ellipse, so the pie and arc are drawn only
					// for a positive radius.
					if (radius > 0)
					{
						g.FillPie(this.pieBrush,
						         vertexPt.X - radius, vertexPt.Y - radius, radius*2, radius*2,
						         startAngle, sweepAngle);
						g.DrawArc(movPen, vertexPt.X - radius, vertexPt.Y - radius, radius*2, radius*2,
						         startAngle, sweepAngle);
					}
					g.DrawLine(movPen, vertexPt, Pt0);
					g.DrawLine(movPen, vertexPt, currPt);
					
					g.DrawString(str,font,textBrush, textX, textY);
				}
				g.Dispose();
			}
			prevPt = currPt;
		}
		
		public override void OnMouseUp(int markerNum, Point position)
		{	
			endPt = position;
			// markerNumbers is indexed by ptCnt, so slot order follows click order.
			this.markerNumbers[ptCnt] = markerNum;
			measureSize = container.Size;
			
			if (ptCnt == 0)
			{
				vertexPt = endPt;
				Pt0Video = ScalePtToVideo(vertexPt);
				// Marks the sense as undetermined for the preview that begins after the next
				// click.
				theAngleSense = StaticMeasure.AngleSense.stdClockwise;

				ptCnt++;
			}
			else if (ptCnt == 1)
			{
				Pt0 = endPt;
				// startAngle is fixed by the first arm and reused as the base of every later sweep
				// in the preview.
				startAngle = StaticMeasure.GetAngleToHoriz(Pt0, vertexPt);
				Pt2Video = ScalePtToVideo(Pt0);
				theStartAngle = StaticMeasure.GetAngleToHoriz(Pt2Video, Pt0Video);
				
				ptCnt++;
			}
			else
			{
				Pt2 = endPt;
				ptCnt++;
				// The moving pen is needed only for the preview, which ends with the third point.
				if(movPen != null)
				{
					movPen.Dispose();
					movPen = null;
				}
			}
		}

		/// <summary>
		/// Applies the shared sweep computation with the stored sense, so DrawMeasure depends on
		/// the sense that was saved or copied with the measure.
		/// </summary>
		float ComputeSweepAngle(float a, float b)
		{
			return StaticMeasureAngle3P.ComputeSweepAngle(a, b, this.theAngleSense);
		}

		public override void DrawMeasure(Ralralin.Document_Forms.Markers.ICineContainer cineContainer, UGraphics g, float timeValue)
		{
			base.DrawMeasure(cineContainer, g, timeValue);
			// measure stays NaN whenever a step below stops early, so a marker missing at this
			// time leaves no stale value.
			measure = Single.NaN;
			if (cineContainer == null)
				return;
			// Each marker location at timeValue is read into a point field; if one is not found,
			// nothing is computed or drawn.
			if (!cineContainer.GetMarkerLocation(this.markerNumbers[0], ref vertexPt, timeValue))
				return;
			if (!cineContainer.GetMarkerLocation(this.markerNumbers[1], ref Pt0, timeValue))
				return;
			if (!cineContainer.GetMarkerLocation(this.markerNumbers[2], ref Pt2, timeValue))
				return;

			int radius = StaticMeasureAngle3P.GetRadius(vertexPt, Pt0, Pt2);
			float startAngle = StaticMeasure.GetAngleToHoriz(Pt0, vertexPt);
			float pt2Angle = StaticMeasure.GetAngleToHoriz(Pt2, vertexPt);
			float	sweepAngle = ComputeSweepAngle(pt2Angle, startAngle);
			double measureAngle;
			// The value comes from the range finder at the image index for this time, offset by
			// DecallageIm, not from the screen points; it also becomes the drawn sweep.
			angle2DRangeFinder.ComputeAngle(cineContainer.Data2DAccess.ConvTimeToImage(timeValue) + cineContainer.Data2DAccess.DecallageIm, out measureAngle);
			measure = sweepAngle = (float)measureAngle;
			
			// measure is set before this check, so a hidden measure still reports its value.
			if (!visible)
				return;
			
			if (Double.IsNaN(measureAngle))
				return;
			
			string str = measureAngle.ToString("##.0", numFormat) + Preferences.Measures.Angle3P_DefUnit;
			SizeF size = g.MeasureString(str, endFont);
			int mediumRadius = (int)Math.Ceiling(Math.Sqrt(size.Width * size.Width / 4 + size.Height * size.Height / 4));
			float bissectAngle = startAngle + sweepAngle/2;
			float textX = vertexPt.X + (int)((radius + mediumRadius) * Math.Cos(bissectAngle * Math.PI / 180)) - size.Width / 2;
			float textY = vertexPt.Y + (int)((radius + mediumRadius) * Math.Sin(bissectAngle * Math.PI / 180)) - size.Height / 2;

			if (radius > 0)
			{
				g.FillPie(this.pieBrush,
				         vertexPt.X - radius, vertexPt.Y - radius, radius * 2, radius * 2,
				         startAngle, sweepAngle);
				g.DrawArc(this.endArcPen, vertexPt.X - radius, vertexPt.Y - radius, radius * 2, radius * 2,
				         startAngle, sweepAngle);
			}

			g.DrawLine(this.endPen, vertexPt, Pt0);
			g.DrawLine(this.endPen, vertexPt, Pt2);

			g.DrawString(str, endFont, textBrush, textX, textY);
		}

		public override void FinishBuild(CMarkers markers)
		{
			this.UpdateNamesFrom(markers);
			// The name lists the first arm end, the vertex, then the second arm end, putting the
			// vertex in the middle.
			name = AppRsrc.g_Angle + markerNames[1] + "," + markerNames[0] + ","  + markerNames[2];
			// FindAngleRange runs once here on the new finder, before DrawMeasure can call
			// ComputeAngle.
			angle2DRangeFinder = new Angle2D3PtsRangeFinder(this.CineContainer.Data2DAccess, markerNumbers[0], markerNumbers[1], markerNumbers[2]);
			angle2DRangeFinder.FindAngleRange();
		}

		protected override void InitBeforeDrawing(ICineContainer cineContainer)
		{
			// Rebuilds the finder when none exists yet, as after GetFrom, or when needInnerBuild
			// is set; clearing the flag makes the rebuild happen once.
			if (angle2DRangeFinder == null || needInnerBuild)
			{
				angle2DRangeFinder = new Angle2D3PtsRangeFinder(cineContainer.Data2DAccess, markerNumbers[0], markerNumbers[1], markerNumbers[2]);
				angle2DRangeFinder.FindAngleRange();
				needInnerBuild = false;
			}
		}

		public override void PutTo(BinaryWriter bWriter)
		{
			base.PutTo(bWriter);
			// Written after the base data so that GetFrom reads it back in the same order.
			bWriter.Write((int)theAngleSense);
		}

		public override void GetFrom(BinaryReader bReader, int version)
		{
			base.GetFrom(bReader, version);
			theAngleSense = (StaticMeasure.AngleSense)bReader.ReadInt32();
		}

	}
}
