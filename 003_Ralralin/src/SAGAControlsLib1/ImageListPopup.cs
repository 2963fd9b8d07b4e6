using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAGAControlsLib1
{
	public class ImageListPopupEventArgs : EventArgs
	{
		readonly int selectedItem;

		public ImageListPopupEventArgs(int selectedItem)
		{
			this.selectedItem = selectedItem;
		}

		/// <summary>index of the image clicked in the image list</summary>
		public int SelectedItem
		{
			get { return selectedItem; }
		}
	}

	/// <summary>
	/// A palette popping up at a point of the screen with the images of an ImageList in a grid.
	/// Clicking an image closes it and raises ItemClick; so does leaving it. With EnableDragDrop,
	/// an image can be dragged out (the data is its index).
	/// </summary>
	public class ImageListPopup : Form
	{
		ImageList imageList;
		int hSpace, vSpace, columns;
		int hotItem = -1;
		Point downPoint;
		bool down;

		public event EventHandler<ImageListPopupEventArgs> ItemClick;

		public ImageListPopup()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			BackColor = SystemColors.Window;
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}

		public bool EnableDragDrop { get; set; }

		/// <summary>lays out the images of the list in a grid of columns x rows, with the given spaces between cells</summary>
		public void Init(ImageList imageList, int hSpace, int vSpace, int columns, int rows)
		{
			this.imageList = imageList;
			this.hSpace = hSpace;
			this.vSpace = vSpace;
			this.columns = Math.Max(1, columns);
			rows = Math.Max(rows, (imageList.Images.Count + this.columns - 1) / this.columns);
			Size cell = CellSize;
			ClientSize = new Size(this.columns * cell.Width + hSpace + 1, rows * cell.Height + vSpace + 1);
		}

		/// <summary>shows the palette with its top left corner at this point of the screen</summary>
		public void Show(int x, int y)
		{
			hotItem = -1;
			Location = new Point(x, y);
			Show();
			Activate();
		}

		Size CellSize
		{
			get { return new Size(imageList.ImageSize.Width + hSpace, imageList.ImageSize.Height + vSpace); }
		}

		Rectangle ItemBounds(int index)
		{
			Size cell = CellSize;
			return new Rectangle(hSpace / 2 + (index % columns) * cell.Width, vSpace / 2 + (index / columns) * cell.Height, cell.Width, cell.Height);
		}

		int ItemAt(Point p)
		{
			for (int i = 0; imageList != null && i < imageList.Images.Count; i++)
				if (ItemBounds(i).Contains(p))
					return i;
			return -1;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int item = ItemAt(e.Location);
			if (item != hotItem)
			{
				hotItem = item;
				Invalidate();
			}
			Size drag = SystemInformation.DragSize;
			if (down && EnableDragDrop && hotItem >= 0 && (Math.Abs(e.X - downPoint.X) > drag.Width || Math.Abs(e.Y - downPoint.Y) > drag.Height))
			{
				down = false;
				DoDragDrop(hotItem, DragDropEffects.Copy);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			down = e.Button == MouseButtons.Left;
			downPoint = e.Location;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!down)
				return;
			down = false;
			int item = ItemAt(e.Location);
			if (item < 0)
				return;
			Hide();
			if (ItemClick != null)
				ItemClick(this, new ImageListPopupEventArgs(item));
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			Hide();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			for (int i = 0; imageList != null && i < imageList.Images.Count; i++)
			{
				Rectangle bounds = ItemBounds(i);
				if (i == hotItem)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
					e.Graphics.DrawRectangle(SystemPens.HotTrack, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
				}
				imageList.Draw(e.Graphics, bounds.X + hSpace / 2, bounds.Y + vSpace / 2, i);
			}
		}
	}
}
