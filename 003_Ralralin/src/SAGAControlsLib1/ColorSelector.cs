using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAGAControlsLib1
{
	/// <summary>
	/// A drop-down list of colours, each drawn as a swatch with its name. It can offer "Transparent" and
	/// "More colours...", which opens the colour dialog; a colour set or chosen that is not in the list is added to it.
	/// </summary>
	public class ColorSelector : ComboBox
	{
		/// <summary>the colours offered by the colour selectors</summary>
		internal static readonly Color[] Palette =
		{
			Color.Black, Color.White, Color.Gray, Color.Silver, Color.Red, Color.Maroon, Color.Orange, Color.Yellow,
			Color.Lime, Color.Green, Color.Cyan, Color.Teal, Color.Blue, Color.Navy, Color.Magenta, Color.Purple
		};
		internal const string MoreColorsText = "More colours...";

		Color color = Color.Black;
		bool moreColorsButton, transparentButton;
		bool selecting;

		public ColorSelector()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			DropDownStyle = ComboBoxStyle.DropDownList;
			FillItems();
		}

		public Color Color
		{
			get { return color; }
			set
			{
				color = value;
				SelectColor();
			}
		}

		public bool MoreColorsButton
		{
			get { return moreColorsButton; }
			set
			{
				moreColorsButton = value;
				FillItems();
			}
		}

		public bool TransparentButton
		{
			get { return transparentButton; }
			set
			{
				transparentButton = value;
				FillItems();
			}
		}

		/// <summary>the user has chosen another colour</summary>
		protected virtual void OnChanged(EventArgs e)
		{
		}

		void FillItems()
		{
			Items.Clear();
			if (transparentButton)
				Items.Add(Color.Transparent);
			foreach (Color c in Palette)
				Items.Add(c);
			if (moreColorsButton)
				Items.Add(MoreColorsText);
			SelectColor();
		}

		/// <summary>selects the item of the current colour, adding it before "More colours..." if missing</summary>
		void SelectColor()
		{
			int index = -1;
			for (int i = 0; i < Items.Count && index < 0; i++)
				if (Items[i] is Color && ((Color)Items[i]).ToArgb() == color.ToArgb())
					index = i;
			if (index < 0)
			{
				index = moreColorsButton ? Items.Count - 1 : Items.Count;
				Items.Insert(index, color);
			}
			selecting = true;
			SelectedIndex = index;
			selecting = false;
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (selecting || SelectedIndex < 0)
				return;
			if (SelectedItem is Color)
				color = (Color)SelectedItem;
			else
			{
				using (ColorDialog dialog = new ColorDialog())
				{
					dialog.Color = color;
					dialog.FullOpen = true;
					if (dialog.ShowDialog(this) != DialogResult.OK)
					{
						SelectColor();
						return;
					}
					Color = dialog.Color;
				}
			}
			OnChanged(EventArgs.Empty);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				object item = Items[e.Index];
				Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 5);
				string text = item as string;
				if (item is Color)
				{
					Color c = (Color)item;
					using (SolidBrush brush = new SolidBrush(c))
						e.Graphics.FillRectangle(brush, swatch);
					e.Graphics.DrawRectangle(Pens.Black, swatch);
					text = c.IsNamedColor ? c.Name : "#" + (c.ToArgb() & 0xFFFFFF).ToString("X6");
				}
				TextRenderer.DrawText(e.Graphics, text, Font, new Point(swatch.Right + 4, e.Bounds.Y + 1), e.ForeColor);
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}
