/*
 * Marker drawing choices: MarkersDisplayModes adds None and filled variants to the shapes in
 * MarkersDisplayShapes.
 */
using System.Windows.Forms;

using NR4B;
using DraleTix;
using Ralralin.DocClasses;
using Ralralin.Document_Forms;
using Ralralin.Document_Forms.ViewForms;


namespace Ralralin
{
    public enum MarkersDisplayModes { None, Cross, Squarre, Circle, FilledSquarre, FilledCircle, Number};
	/// <summary>
	/// For drawing markers.
	/// </summary>
	public enum MarkersDisplayShapes
    {
        Cross,
        Squarre,
        Circle,
        /// <summary>
        /// Number is 3 here and 6 in MarkersDisplayModes, so a cast between the two enums keeps the
        /// value, not the name.
        /// </summary>
        Number
    };
}
