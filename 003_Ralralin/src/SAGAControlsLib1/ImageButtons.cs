using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAGAControlsLib1
{
	/// <summary>
	/// A flat button made of its image: raised under the mouse, sunken while pressed.
	/// </summary>
	public class ImagButton : PictureBox
	{
		bool hot, pressed;

		public ImagButton()
		{
			SizeMode = PictureBoxSizeMode.CenterImage;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			hot = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			hot = pressed = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			pressed = e.Button == MouseButtons.Left;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			hot = pressed = false;
			base.OnEnabledChanged(e);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			if (!Enabled && Image != null)
			{
				pe.Graphics.Clear(BackColor);
				ControlPaint.DrawImageDisabled(pe.Graphics, Image, (Width - Image.Width) / 2, (Height - Image.Height) / 2, BackColor);
				return;
			}
			base.OnPaint(pe);
			if (pressed)
				ControlPaint.DrawBorder3D(pe.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
			else if (hot)
				ControlPaint.DrawBorder3D(pe.Graphics, ClientRectangle, Border3DStyle.RaisedInner);
		}
	}

	/// <summary>
	/// An ImagButton with two faces: Image while LogicalState is false, AltImage while it is true.
	/// </summary>
	public class ToggleButton : ImagButton
	{
		Image mainImage, altImage;
		bool logicalState;

		public Image AltImage
		{
			get { return altImage; }
			set
			{
				altImage = value;
				ShowState();
			}
		}

		public new Image Image
		{
			get { return mainImage; }
			set
			{
				mainImage = value;
				ShowState();
			}
		}

		public bool LogicalState
		{
			get { return logicalState; }
			set
			{
				logicalState = value;
				ShowState();
			}
		}

		void ShowState()
		{
			base.Image = logicalState && altImage != null ? altImage : mainImage;
		}
	}

	/// <summary>
	/// A small triangle that opens or closes a pane: it points left while the pane is shown (Etat true),
	/// right while it is hidden, and turns over after each click.
	/// </summary>
	public class ToggleTriangle : Control
	{
		bool etat;

		public ToggleTriangle()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			Size = new Size(12, 12);
			Cursor = Cursors.Hand;
		}

		public bool Etat
		{
			get { return etat; }
			set
			{
				etat = value;
				Invalidate();
			}
		}

		/// <summary>the handlers read Etat as it was before the click, then it turns over</summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Etat = !etat;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int w = ClientSize.Width - 1, h = ClientSize.Height - 1, mid = h / 2;
			Point[] triangle = etat
				? new Point[] { new Point(w, 0), new Point(w, h), new Point(0, mid) }
				: new Point[] { new Point(0, 0), new Point(0, h), new Point(w, mid) };
			using (SolidBrush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
				e.Graphics.FillPolygon(brush, triangle);
			base.OnPaint(e);
		}
	}
}
