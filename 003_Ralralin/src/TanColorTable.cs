/*
 * Gives the professional tool strip renderer a fixed palette: seven colours are built once as
 * static fields, and each overridden property returns one of them, so many surfaces share a few
 * colours. Only the properties overridden here change; every other entry keeps the colour that
 * ProfessionalColorTable gives.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ralralin
{
	/// <summary>
	/// Tan colours for the tool strips and menus of the document windows (with ToolStripProfessionalRenderer).
	/// </summary>
	public class TanColorTable : ProfessionalColorTable
	{
		/// <summary>
		/// light, tan and dark are three steps used as the stops of the three-part gradients;
		/// border, selected, pressed and selectedBorder serve edges and item states.
		/// </summary>
		static readonly Color light = Color.FromArgb(250, 249, 243);
		static readonly Color tan = Color.FromArgb(236, 233, 216);
		static readonly Color dark = Color.FromArgb(214, 210, 190);
		static readonly Color border = Color.FromArgb(165, 160, 140);
		static readonly Color selected = Color.FromArgb(255, 238, 194);
		static readonly Color pressed = Color.FromArgb(254, 128, 62);
		static readonly Color selectedBorder = Color.FromArgb(75, 75, 111);

		/// <summary>
		/// Tool strips and image margins run from light through tan to dark, from the first
		/// gradient stop to the last.
		/// </summary>
		public override Color ToolStripGradientBegin { get { return light; } }
		public override Color ToolStripGradientMiddle { get { return tan; } }
		public override Color ToolStripGradientEnd { get { return dark; } }
		public override Color ToolStripBorder { get { return border; } }
		public override Color ToolStripDropDownBackground { get { return light; } }
		/// <summary>
		/// Begin and end are the same colour for content panels, tool strip panels and menu strips,
		/// so these draw flat tan with no visible gradient.
		/// </summary>
		public override Color ToolStripContentPanelGradientBegin { get { return tan; } }
		public override Color ToolStripContentPanelGradientEnd { get { return tan; } }
		public override Color ToolStripPanelGradientBegin { get { return tan; } }
		public override Color ToolStripPanelGradientEnd { get { return tan; } }
		public override Color MenuStripGradientBegin { get { return tan; } }
		public override Color MenuStripGradientEnd { get { return tan; } }
		public override Color MenuBorder { get { return border; } }
		public override Color ImageMarginGradientBegin { get { return light; } }
		public override Color ImageMarginGradientMiddle { get { return tan; } }
		public override Color ImageMarginGradientEnd { get { return dark; } }
		public override Color GripDark { get { return border; } }
		public override Color SeparatorDark { get { return border; } }
		/// <summary>
		/// A menu item under the mouse is one flat colour, framed by selectedBorder.
		/// </summary>
		public override Color MenuItemSelected { get { return selected; } }
		public override Color MenuItemBorder { get { return selectedBorder; } }
		public override Color MenuItemSelectedGradientBegin { get { return selected; } }
		public override Color MenuItemSelectedGradientEnd { get { return selected; } }
		public override Color MenuItemPressedGradientBegin { get { return tan; } }
		public override Color MenuItemPressedGradientEnd { get { return dark; } }
		public override Color ButtonSelectedHighlight { get { return selected; } }
		public override Color ButtonSelectedGradientBegin { get { return selected; } }
		public override Color ButtonSelectedGradientMiddle { get { return selected; } }
		public override Color ButtonSelectedGradientEnd { get { return selected; } }
		public override Color ButtonSelectedBorder { get { return selectedBorder; } }
		/// <summary>
		/// A pressed button fills with one colour at all three stops.
		/// </summary>
		public override Color ButtonPressedGradientBegin { get { return pressed; } }
		public override Color ButtonPressedGradientMiddle { get { return pressed; } }
		public override Color ButtonPressedGradientEnd { get { return pressed; } }
		/// <summary>
		/// Checked buttons take the hover colour, so a checked button and a hovered one look the
		/// same.
		/// </summary>
		public override Color ButtonCheckedGradientBegin { get { return selected; } }
		public override Color ButtonCheckedGradientEnd { get { return selected; } }
	}
}
