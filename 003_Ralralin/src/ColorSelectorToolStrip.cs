using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SAGAControlsLib1;

namespace Ralralin
{
	/// <summary>
	/// A menu item holding a grid of colour swatches (and "More colours..." opening the colour dialog).
	/// A click closes the menu and hands the colour and Info (the object being coloured) to OnColorChanged.
	/// </summary>
	public class ColorSelectorToolStrip : ToolStripControlHost
	{
		public delegate void OnColorChangeDlg(Color color, object info);

		public OnColorChangeDlg OnColorChanged;

		object info;

		/// <summary>
		/// The grid reports clicks through Pick. With transparentButton, Transparent takes the
		/// first grid cell, ahead of the palette.
		/// </summary>
		public ColorSelectorToolStrip(bool transparentButton, bool moreColorsButton)
			: base(new SwatchGrid(transparentButton, moreColorsButton))
		{
			((SwatchGrid)Control).Picked = Pick;
		}

		/// <summary>the object whose colour is chosen, handed back to OnColorChanged</summary>
		public object Info
		{
			get { return info; }
			set { info = value; }
		}

		/// <summary>closes the whole menu, then hands over the colour; Color.Empty asks the colour dialog</summary>
		void Pick(Color color)
		{
			// Walks up from this drop-down through each owner item to the topmost drop-down, so
			// the whole cascade closes, not just the swatch submenu.
			ToolStripDropDown menu = Owner as ToolStripDropDown;
			while (menu != null && menu.OwnerItem != null && menu.OwnerItem.Owner is ToolStripDropDown)
				menu = (ToolStripDropDown)menu.OwnerItem.Owner;
			if (menu != null)
				menu.Close(ToolStripDropDownCloseReason.ItemClicked);
			// The menu is already closed when the dialog opens.
			if (color.IsEmpty)
			{
				using (ColorDialog dialog = new ColorDialog())
				{
					dialog.FullOpen = true;
					// Cancelling the dialog returns without calling OnColorChanged.
					if (dialog.ShowDialog() != DialogResult.OK)
						return;
					color = dialog.Color;
				}
			}
			if (OnColorChanged != null)
				OnColorChanged(color, info);
		}

		class SwatchGrid : Control
		{
			const int cell = 18, columns = 8;
			readonly Color[] colors;
			readonly bool moreColors;
			public Action<Color> Picked;

			public SwatchGrid(bool transparent, bool moreColors)
			{
				List<Color> list = new List<Color>();
				if (transparent)
					list.Add(Color.Transparent);
				list.AddRange(ColorSelector.Palette);
				colors = list.ToArray();
				this.moreColors = moreColors;
				// Rows are rounded up. 17 colours over 8 columns give 3 rows.
				int rows = (colors.Length + columns - 1) / columns;
				// The width is 8*18+1 = 145 px. "More colours" adds a cell+2 = 20 px text strip
				// below the rows instead of a 1 px border.
				Size = new Size(columns * cell + 1, rows * cell + (moreColors ? cell + 2 : 1));
				DoubleBuffered = true;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				for (int i = 0; i < colors.Length; i++)
				{
					// Each swatch is 14x14, inset 2 px inside its 18 px cell.
					Rectangle r = new Rectangle((i % columns) * cell + 2, (i / columns) * cell + 2, cell - 4, cell - 4);
					using (SolidBrush brush = new SolidBrush(colors[i]))
						e.Graphics.FillRectangle(brush, r);
					e.Graphics.DrawRectangle(Pens.Gray, r);
				}
				if (moreColors)
					TextRenderer.DrawText(e.Graphics, ColorSelector.MoreColorsText, Font, new Point(2, Height - cell), ForeColor);
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				// A click at (40, 20) falls in row 1, column 2, which is index 10.
				int index = (e.Y / cell) * columns + e.X / cell;
				// The column test stops clicks right of the last column from wrapping into the
				// next row. Other misses reach "More colours" only within its bottom 20 px strip.
				if (e.X >= 0 && e.Y >= 0 && e.X / cell < columns && index < colors.Length)
					Picked(colors[index]);
				else if (moreColors && e.Y >= Height - cell - 2)
					Picked(Color.Empty);
			}
		}
	}
}
