/*
 * Defines a grid cell that stores a Color, edits it with ColorEditingControl and paints it as a
 * framed swatch. When editing starts, InitializeEditingControl copies the cell value into the
 * editor, using Color.Empty when the value is not a Color, and the editor then pushes its changes
 * back through the grid. Paint never calls the base painter: it fills the background, draws a gray
 * frame, fills the frame with the color when the color is not empty, and draws gray lines on the
 * bottom and right edges.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CellEditors;

public class ColorCell : DataGridViewCell
{
    public ColorCell()
        : base()
    {
        // Use the short date format.
        this.Style.Format = "d";
    }

    public override void InitializeEditingControl(int rowIndex, object
        initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
        // Set the value of the editing control to the current cell value.
        base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
#pragma warning disable 0436
        (DataGridView.EditingControl as ColorEditingControl).Color = this.Value is Color ? (Color)this.Value : Color.Empty;
#pragma warning restore 0436
    }

    public override Type EditType
    {
        // Return the type of the editing control that ColorCell uses.
        get { return typeof(ColorEditingControl); }
    }

    public override Type ValueType
    {
        // Return the type of the value that ColorCell contains.

        get { return typeof(Color); }
    }

    public override Type FormattedValueType
    {
        get { return typeof(Color); }
    }

    public override object DefaultNewRowValue
    {
        get
        {
            // Rows added through the grid's new row start out black.
            return Color.Black;
        }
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

        // Example: cellBounds at (10,20), 50 by 20, gives a frame at (11,21), 46 by 16, outlined
        // over x 11 to 57; the fill rectangle at (12,22), 45 by 15, covers x 12 to 56, just inside
        // the outline.
        Rectangle rect = new Rectangle(cellBounds.X + 1, cellBounds.Y + 1, cellBounds.Width - 4, cellBounds.Height - 4);
        Pen pen = new Pen(Color.DarkGray);
        graphics.DrawRectangle(pen, rect);
        pen.Dispose();
        if (value != null) // color cell is initialized
        {
            // An empty color leaves the frame unfilled, so an unset cell shows only the gray
            // outline; a non-null value that is not a Color makes this cast throw.
            if (!((Color)value).IsEmpty)
            {
                brush = new SolidBrush((Color)value);
                rect = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 1, rect.Height - 1);
                graphics.FillRectangle(brush, rect);
                brush.Dispose();
            }
        }

        // The base painter is skipped, so these two lines draw the cell's bottom and right
        // separators.
        graphics.DrawLine(Pens.DarkGray, cellBounds.Left, cellBounds.Bottom - 1, cellBounds.Right - 1, cellBounds.Bottom - 1);
        graphics.DrawLine(Pens.DarkGray, cellBounds.Right - 1, cellBounds.Top, cellBounds.Right - 1, cellBounds.Bottom - 1);
    }
}
