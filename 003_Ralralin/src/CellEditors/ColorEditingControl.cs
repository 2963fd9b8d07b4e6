/*
 * Lets a DataGridView edit a Color by hosting a ColorSelector as its editing control. The grid
 * reads and writes the color through EditingControlFormattedValue, and each change raised by the
 * selector marks the control changed and the current cell dirty so the grid commits the new color.
 */
namespace CellEditors {
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
    using SAGAControlsLib1;

    /// <summary>
    /// Editing control for the color cell
    /// </summary>
	internal class ColorEditingControl : ColorSelector, IDataGridViewEditingControl
	{
        private DataGridView dataGridView;
        private bool valueChanged;
        private int rowIndex;

        public ColorEditingControl()
        {
        }


		public object EditingControlFormattedValue
		{
			get { return Color; }
			set
			{
				// A null value leaves the current color as it is; a non-null value that is not a
				// Color makes the cast throw InvalidCastException.
				if (value != null)
				{
					Color = (Color)value;
				}
			}
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return EditingControlFormattedValue;
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			Font = dataGridViewCellStyle.Font;
		}

		public int EditingControlRowIndex
		{
			get { return rowIndex; }
			set { rowIndex = value; }
		}

		public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
		{
			// Returning false for every key lets the grid handle all keystrokes, so arrows and Tab
			// move between cells instead of reaching the selector.
			return false;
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

		protected override void OnChanged(EventArgs e)
		{
			base.OnChanged(e);
            valueChanged = true;
            // Relies on the grid having assigned EditingControlDataGridView before any change is
            // raised, since the property is dereferenced here.
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
		}
	}
}
