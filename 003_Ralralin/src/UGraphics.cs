/*
 * Defines an abstract drawing surface with line, arc, pie, text and text-measure calls plus an
 * antialias switch. It has one implementation, which forwards each call unchanged to a
 * System.Drawing Graphics it receives. That wrapper owns the Graphics: disposing the wrapper
 * disposes it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Ralralin
{
	/// <summary>
	/// The drawing surface the measures draw their final state on, whatever draws it underneath.
	/// </summary>
	public abstract class UGraphics : IDisposable
	{
		public abstract bool AntiAlias { get; set; }

		public abstract void DrawLine(Pen pen, Point pt1, Point pt2);

		public abstract void DrawArc(Pen pen, int x, int y, int width, int height, float startAngle, float sweepAngle);

		public abstract void FillPie(Brush brush, int x, int y, int width, int height, float startAngle, float sweepAngle);

		public abstract void DrawString(string s, Font font, Brush brush, float x, float y);

		public abstract SizeF MeasureString(string text, Font font);

		public abstract void Dispose();
	}

	/// <summary>
	/// UGraphics drawing with GDI+ on a Graphics, which it disposes of at the end.
	/// </summary>
	public class GDIplusGraphics : UGraphics
	{
		/// <summary>
		/// This is given in the constructor and never replaced, so every call reaches the same
		/// Graphics.
		/// </summary>
		readonly Graphics graphics;

		public GDIplusGraphics(Graphics graphics)
		{
			this.graphics = graphics;
		}

		public override bool AntiAlias
		{
			// This reports only SmoothingMode; the text hint that the setter changes alongside it
			// is not checked.
			get { return graphics.SmoothingMode == SmoothingMode.AntiAlias; }
			set
			{
				graphics.SmoothingMode = value ? SmoothingMode.AntiAlias : SmoothingMode.None;
				// Shapes and text are switched together. Turning antialias off goes back to the
				// system default text hint rather than to a fixed mode.
				graphics.TextRenderingHint = value ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
			}
		}

		public override void DrawLine(Pen pen, Point pt1, Point pt2)
		{
			graphics.DrawLine(pen, pt1, pt2);
		}

		public override void DrawArc(Pen pen, int x, int y, int width, int height, float startAngle, float sweepAngle)
		{
			graphics.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public override void FillPie(Brush brush, int x, int y, int width, int height, float startAngle, float sweepAngle)
		{
			graphics.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
		}

		public override void DrawString(string s, Font font, Brush brush, float x, float y)
		{
			graphics.DrawString(s, font, brush, x, y);
		}

		public override SizeF MeasureString(string text, Font font)
		{
			return graphics.MeasureString(text, font);
		}

		public override void Dispose()
		{
			// This disposes the wrapped Graphics, so it cannot be used afterwards through any
			// other reference to it.
			graphics.Dispose();
		}
	}
}
