/*
 * Defines a grid cell whose integer value indexes an ImageList, edited through
 * ComboBoxImagesEditingControl and painted as the chosen image. Images and SizeMode are stored per
 * cell, and Clone copies both so that cells cloned from a template keep them. Paint places the
 * image by SizeMode: Normal draws it unscaled at the top left, StrechImage fills the cell,
 * CenterImage centers it when it fits and otherwise zooms it, and Zoom scales it with its aspect
 * ratio kept through draw_zoom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class DGVComboBoxImagesCell : DataGridViewTextBoxCell
{
	ImageList images = null;
	ImageColumnSizeMode sizeMode_;

	public DGVComboBoxImagesCell(ImageList images, ImageColumnSizeMode sizeMode)
	{
		this.images = images;
		sizeMode_ = sizeMode;
	}
	public DGVComboBoxImagesCell(ImageList images)
	{
		this.images = images;
		sizeMode_ = ImageColumnSizeMode.CenterImage;
	}
	public override object Clone()
	{
		// Clone copies the image list and size mode explicitly; without this they would not carry
		// over to the cloned cell.
		DGVComboBoxImagesCell clone = base.Clone() as DGVComboBoxImagesCell;
		clone.Images = this.images;
		clone.SizeMode = this.sizeMode_;
		return clone;
	}
	/// <summary>
	/// This constructor leaves images null, so Paint draws only the background and edge lines until
	/// Images is assigned.
	/// </summary>
	public DGVComboBoxImagesCell() : base()
	{
		// Use the short date format.
		this.Style.Format = "d";
	}
	public ImageList Images
	{
		get { return images; }
		set { images = value; }
	}

	public override void InitializeEditingControl(int rowIndex, object
		initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
	{
		// Set the value of the editing control to the current cell value.
		base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
#pragma warning disable 0436
		(DataGridView.EditingControl as ComboBoxImagesEditingControl).Images = images;
		(DataGridView.EditingControl as ComboBoxImagesEditingControl).SelectedIndex = (int)this.Value;
#pragma warning restore 0436
	}
	public ImageColumnSizeMode SizeMode
	{
		get { return sizeMode_; }
		set { sizeMode_ = value; }
	}

	public override Type EditType
	{
		// Return the type of the editing control that DGVComboBoxImagesCell uses.
		get { return typeof(ComboBoxImagesEditingControl); }
	}

	public override Type ValueType
	{
		// Return the type of the value that DGVComboBoxImagesCell contains.
		
		get { return typeof(int); }
	}

	public override Type FormattedValueType
	{
		get { return typeof(int); }
	}
	public override object DefaultNewRowValue
	{
		get { return 0; }
	}

	protected override void Paint(Graphics graphics,
	   Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
	   DataGridViewElementStates cellState,
	   object value, object formattedValue, string errorText,
	   DataGridViewCellStyle cellStyle,
	   DataGridViewAdvancedBorderStyle advancedBorderStyle,
	   DataGridViewPaintParts paintParts)
	{
		SolidBrush brush = new SolidBrush(cellStyle.BackColor);
		graphics.FillRectangle(brush, cellBounds);
		brush.Dispose();
		// With no image list, or a value that is not an int, only the background and edge lines
		// are drawn.
		if (images == null || !(value is int))
		{
		}
		else if (sizeMode_ == ImageColumnSizeMode.Normal)
		{
			graphics.DrawImage(images.Images[(int)value], cellBounds.X + 1, cellBounds.Y + 1);
		}
		else if(sizeMode_ == ImageColumnSizeMode.StrechImage)
		{
			Rectangle rect = new Rectangle(cellBounds.X+1, cellBounds.Y+1, cellBounds.Width-2, cellBounds.Height-2);
			graphics.DrawImage(images.Images[(int)value], rect);
		}
		else if(sizeMode_ == ImageColumnSizeMode.CenterImage)
		{
			// Example: a 40 by 30 cell and a 16 by 16 image leave spare widths of 22 and 12,
			// halved to 11 and 6, so the image is drawn at X+12, Y+7.
			int w = cellBounds.Width - 2 - images.Images[(int)value].Width;
			if(w >= 0)
			{
				int h = cellBounds.Height - 2 - images.Images[(int)value].Height;
				if(h >= 0)
				{
					w /= 2;
					h /= 2;
					graphics.DrawImage(images.Images[(int)value], cellBounds.X + 1+w, cellBounds.Y + 1+h);
				}
				else
				{
					// An image taller than the inner area falls back to zoom, as does a wider one
					// below.
					draw_zoom(graphics, cellBounds, value);
				}
			}
			else
			{
				draw_zoom(graphics, cellBounds, value);
			}
		}
		else if(sizeMode_ == ImageColumnSizeMode.Zoom)
		{
			draw_zoom(graphics, cellBounds, value);
		}
		graphics.DrawLine(Pens.DarkGray, cellBounds.Left, cellBounds.Bottom-1, cellBounds.Right-1, cellBounds.Bottom-1);
		graphics.DrawLine(Pens.DarkGray, cellBounds.Right - 1, cellBounds.Top, cellBounds.Right - 1, cellBounds.Bottom - 1);
	}	
	/// <summary>
	/// Scales the image by the smaller of the width and height ratios, so it fits the inner area
	/// with 1 pixel of margin, then centers it.
	/// </summary>
	private void draw_zoom(Graphics graphics, Rectangle cellBounds, object value)
	{
		Image img = images.Images[(int)value];
		float wScale = ((float)(cellBounds.Width - 2)) / ((float)img.Width);
		float scale = 0f;
		float hScale;
		int h, w;
		// Example: a 42 by 22 cell (inner 40 by 20) and a 32 by 32 image give wScale 1.25 and
		// hScale 0.625; the smaller one wins, so w and h are 20, dx is 10 and dy is 0, and the
		// image is drawn at X+11, Y+1. Equal ratios take the else branch, with the same result.
		if (wScale < (hScale = ((float)(cellBounds.Height - 2)) / ((float)img.Height)))
		{
			scale = wScale;
			w = (int)(scale * img.Width);
			h = (int)(scale * img.Height);
		}
		else
		{
			scale = hScale; 
			w = (int)(scale * img.Width);
			h = (int)(scale * img.Height);
		}
		int dx = cellBounds.Width - 2 - w;
		int dy = cellBounds.Height - 2 - h;
		dx /= 2;dy /= 2;
		graphics.DrawImage(img, cellBounds.X + 1+dx, cellBounds.Y + 1+dy, w, h);
	}
}
