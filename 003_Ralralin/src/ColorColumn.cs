/*
 * Provides a grid column built on a ColorCell template. Setting CellTemplate throws
 * InvalidCastException for an incompatible cell type, while null passes through to the base.
 */
using System;
using System.Windows.Forms;

public class ColorColumn : DataGridViewColumn
{
    public ColorColumn() : base(new ColorCell()) { }

    public override DataGridViewCell CellTemplate
    {
        get { return base.CellTemplate; }
        set
        {
            if (value != null && !value.GetType().IsAssignableFrom(typeof(ColorCell)))
            {
                throw new InvalidCastException("Must be a ColorCell");
            }
            base.CellTemplate = value;
        }
    }
}
