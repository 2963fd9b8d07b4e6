/*
 * Provides a grid column that carries an ImageList and a size mode and requires a
 * DGVComboBoxImagesCell-compatible template. Clone copies both fields because the base clone does
 * not know about them.
 */
using System;
using System.Windows.Forms;

public class DGVComboBoxImagesColumn : DataGridViewColumn
{
	ImageList images = null;
	ImageColumnSizeMode sizeMode_;

	public override object Clone()
	{
		DGVComboBoxImagesColumn clone = base.Clone() as DGVComboBoxImagesColumn;
		clone.Images = this.images;
		clone.SizeMode = this.sizeMode_;
		return clone;
	}
	public ImageList Images
	{
		get { return images; }
		set { images = value; }
	}
	public override DataGridViewCell CellTemplate
	{
		get { return base.CellTemplate; }
		set
		{
			// A null template passes through to the base; any incompatible cell type throws
			// InvalidCastException.
			if (value != null && !value.GetType().IsAssignableFrom(typeof(DGVComboBoxImagesCell)))
			{
				throw new InvalidCastException("Must be a ImageColumnCell");
			}
			base.CellTemplate = value;
		}
	}
	public ImageColumnSizeMode SizeMode
	{
		get { return sizeMode_; }
		set { sizeMode_ = value; }
	}	
}
