/*
 * Extends Button with a centred image, an optional drop-down arrow and two extra events. A left
 * press starts a timer when LongClick has handlers; if the timer ticks before release, LongClick
 * fires and the next OnClick is dropped. With DropDown set, a click shows the ContextMenuStrip
 * under the button. The arrow then takes the rightmost arrowWidth pixels, and the image is centred
 * in what is left.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAGAControlsLib1
{
	/// <summary>
	/// A themed push button showing an image. It can draw a greyed image when disabled, carry a drop-down
	/// arrow that opens its ContextMenuStrip, and report right clicks and long presses.
	/// </summary>
	public class ImageXPButton : Button
	{
		const int arrowWidth = 10;

		Image themedImage;
		bool generateDisabledImage;
		bool dropDown;
		readonly Timer longClickTimer = new Timer();
		bool longClickDone;

		/// <summary>the right mouse button was released over the button</summary>
		public event EventHandler RightClick;
		/// <summary>the left mouse button was held down LongClickDelay ms; the click that follows is dropped</summary>
		public event EventHandler LongClick;

		public ImageXPButton()
		{
			longClickTimer.Interval = 500;
			longClickTimer.Tick += LongClickTimer_Tick;
		}

		public Image ThemedImage
		{
			get { return themedImage; }
			set
			{
				themedImage = value;
				Invalidate();
			}
		}

		public bool GenerateDisabledImage
		{
			get { return generateDisabledImage; }
			set
			{
				generateDisabledImage = value;
				Invalidate();
			}
		}

		public bool DropDown
		{
			get { return dropDown; }
			set
			{
				dropDown = value;
				Invalidate();
			}
		}

		public int LongClickDelay
		{
			get { return longClickTimer.Interval; }
			set { longClickTimer.Interval = value; }
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			longClickDone = false;
			// The timer runs only when LongClick has handlers, so without them every press ends as
			// a normal click.
			if (mevent.Button == MouseButtons.Left && LongClick != null)
				longClickTimer.Start();
			base.OnMouseDown(mevent);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			// Releasing before the delay stops the timer, so a short press does not raise
			// LongClick.
			longClickTimer.Stop();
			base.OnMouseUp(mevent);
			if (mevent.Button == MouseButtons.Right && ClientRectangle.Contains(mevent.Location) && RightClick != null)
				RightClick(this, EventArgs.Empty);
		}

		void LongClickTimer_Tick(object sender, EventArgs e)
		{
			// Stopping here makes the timer fire once per press.
			longClickTimer.Stop();
			longClickDone = true;
			if (LongClick != null)
				LongClick(this, EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			if (longClickDone)
			{
				longClickDone = false;
				return;
			}
			if (dropDown && ContextMenuStrip != null)
				ContextMenuStrip.Show(this, new Point(0, Height));
			// Click is still raised after the menu opens.
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			Rectangle area = ClientRectangle;
			if (dropDown)
			{
				area.Width -= arrowWidth;
				// With a 40-pixel-wide button, the image area shrinks to 30, so the arrow is
				// centred on x = 35 at half the height.
				int x = area.Right + arrowWidth / 2, y = Height / 2;
				Point[] arrow = { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) };
				using (SolidBrush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
					pevent.Graphics.FillPolygon(brush, arrow);
			}
			if (themedImage == null)
				return;
			int left = area.Left + (area.Width - themedImage.Width) / 2;
			int top = area.Top + (area.Height - themedImage.Height) / 2;
			// When the button is disabled and GenerateDisabledImage is off, the image is drawn
			// unchanged.
			if (Enabled || !generateDisabledImage)
				pevent.Graphics.DrawImage(themedImage, left, top, themedImage.Width, themedImage.Height);
			else
				ControlPaint.DrawImageDisabled(pevent.Graphics, themedImage, left, top, BackColor);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				longClickTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
