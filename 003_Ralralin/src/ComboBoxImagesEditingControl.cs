/*
 * Hosts an owner-drawn drop-down list in a DataGridView cell so the user picks an image from an
 * ImageList by its index. Assigning Images fills the list with one placeholder text item per
 * image, and the cell's integer value maps straight to SelectedIndex. Each selection change marks
 * the control changed and the current cell dirty, and OnDrawItem paints each entry as its image
 * rather than its text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

	/// <summary>
	/// Editing control for the Image cell
	/// </summary>
	public class ComboBoxImagesEditingControl :  ComboBox, IDataGridViewEditingControl
	{
		DataGridView dataGridView;
		ImageList images = null;
		bool valueChanged = false;
		int rowIndex;
		public ComboBoxImagesEditingControl()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			DropDownStyle = ComboBoxStyle.DropDownList;
		}
		public object EditingControlFormattedValue
		{
			get 
			{ 
				return SelectedIndex; 
			}
			set
			{
				if (value != null)
				{
					// The value must be a boxed int within the item range; otherwise the cast or
					// SelectedIndex throws.
					SelectedIndex = (int)value;
				}
			}
		}
		public ImageList Images
		{
			get { return images; }
			set 
			{ 
				// Images must be non-null, because the loop reads its count. The items "Image0",
				// "Image1" and so on only give the list the right length; drawing ignores their
				// text.
				images = value;
				Items.Clear();
				for(int i = 0; i < images.Images.Count; i++)
				{
					Items.Add("Image"+i.ToString());
				}
			}
		}
		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return EditingControlFormattedValue;
		}
		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			this.Font = dataGridViewCellStyle.Font;
		}
		public int EditingControlRowIndex
		{
			get { return rowIndex; }
			set { rowIndex = value; }
		}
		public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
		{
			// Returning true keeps every key in the combo box, so arrows change the selected image
			// rather than moving to another cell.
			return true;
		}
		public void PrepareEditingControlForEdit(bool selectAll)
		{
		}
		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}
		public DataGridView EditingControlDataGridView
		{
			get { return dataGridView; }
			set { dataGridView = value; }
		}
		public bool EditingControlValueChanged
		{
			get { return valueChanged; }
			set { valueChanged = value; }
		}
		public Cursor EditingPanelCursor
		{
			get { return base.Cursor; }
		}
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			valueChanged = true;
			this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
		}
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Index -1, seen when no item is selected, falls back to image 0 so something is still
			// drawn.
			int itm = e.Index < 0 ? 0 : e.Index;
			e.Graphics.FillRectangle(Brushes.LightSkyBlue, e.Bounds);
			//	first draw a background so it doesn't tear
			images.Draw(e.Graphics, new Point(e.Bounds.X, e.Bounds.Y), itm);
			// Items without focus are repainted on white, so only the focused entry keeps the
			// light blue highlight.
			if ((e.State & DrawItemState.Focus) == 0)
			{
				e.Graphics.FillRectangle(Brushes.White, e.Bounds);
			//	first draw a background so it doesn't tear
				images.Draw(e.Graphics, new Point(e.Bounds.X, e.Bounds.Y), itm);
			}
		}
	}
