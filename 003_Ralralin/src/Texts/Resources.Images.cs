/*
 * Supplies the program's icons and tool images as static members, each obtained from Art with a
 * size argument: 16 or 32 for icons, 12, 16 or 24 for tool images, and 256 for the compact logo.
 * Every member is expression-bodied, so each read calls Art again instead of returning a stored
 * object. Clap is the only member that yields an Art itself, a new one on each read.
 */
using System.Drawing;
using EmbeddedRsrc;

namespace Ralralin.Properties
{
    /// <summary>
    /// The images and icons of the program. Their files are missing: each one is a blank picture of its size (see Art).
    /// This is the one resource class: Ralralin.Resources, CameraMix.Properties.Resources, InOutMP.Resources.Resources,
    /// the other Properties.Resources and the class the splash screen and the web form ask for derive from it.
    /// </summary>
    internal partial class Resources
    {
        // application, forms
        internal static Icon AppIcon => Art.Icon(32);
        /// <summary>
        /// The small window icon uses size 16, while AppIcon, iconFilm and acquisition_32 all use
        /// 32.
        /// </summary>
        internal static Icon favicon => Art.Icon(16);
        internal static Icon iconFilm => Art.Icon(32);
        internal static Icon acquisition_32 => Art.Icon(32);
        internal static Art Clap => new Art(16);
        /// <summary>
        /// This is the only large member, at size 256.
        /// </summary>
        internal static Bitmap Logo_RalralinCompact => Art.Image(256);

        // edition, measures, markers
        internal static Bitmap Copy => Art.Image(16);
        internal static Bitmap Delete => Art.Image(16);
        internal static Bitmap Measure => Art.Image(16);
        internal static Bitmap SoundOn => Art.Image(16);
        internal static Bitmap ColorSelection => Art.Image(16);
        internal static Bitmap FlipH => Art.Image(16);
        internal static Bitmap FlipV => Art.Image(16);
        internal static Bitmap SelectCinePosition => Art.Image(16);
        internal static Bitmap Open_24px => Art.Image(24);
        internal static Bitmap Save_24px => Art.Image(24);
        internal static Bitmap Target => Art.Image(16);
        /// <summary>
        /// Size 12 is used only by Target12, Tag12 and the three angle images here.
        /// </summary>
        internal static Bitmap Target12 => Art.Image(12);
        internal static Bitmap Tag12 => Art.Image(12);
        internal static Bitmap Angle3Pts12 => Art.Image(12);
        internal static Bitmap AngleH12 => Art.Image(12);
        internal static Bitmap AngleV12 => Art.Image(12);
        internal static Bitmap InfoCatImage => Art.Image(16);
        internal static Bitmap TimeEvents => Art.Image(24);
        internal static Bitmap Resource_40 => Art.Image(16);
        internal static Bitmap Resource_41 => Art.Image(16);
        internal static Bitmap Photo => Art.Image(16);
        internal static Bitmap VideoProjector => Art.Image(16);
        internal static Bitmap Pressures => Art.Image(16);
        internal static Bitmap delete_all => Art.Image(16);
        /// <summary>
        /// These are written as methods rather than properties, but like them they call Art with
        /// size 16 on every use.
        /// </summary>
        internal static Bitmap GetPasteImage() => Art.Image(16);
        internal static Bitmap GetMeasureOnCaptureImage() => Art.Image(16);
        internal static Bitmap GetLeftButtonUsageImage() => Art.Image(16);
        internal static Bitmap GetMarkerExchangeImage() => Art.Image(16);
        internal static Bitmap GetStickDesignImage() => Art.Image(16);
        internal static Bitmap GetAngles3PtsImage() => Art.Image(16);
        internal static Bitmap GetAngleHImage() => Art.Image(16);
        internal static Bitmap GetAngleVImage() => Art.Image(16);
        internal static Bitmap GetCameraCalibImage() => Art.Image(16);
        internal static Bitmap GetProjectorCalibImage() => Art.Image(16);

        // pressures (footscan) tool bar
        internal static Bitmap CoP => Art.Image(24);
        internal static Bitmap Feet => Art.Image(24);
        internal static Bitmap LeftFoot => Art.Image(24);
        internal static Bitmap RightFoot => Art.Image(24);
        internal static Bitmap RollOff => Art.Image(24);
        internal static Bitmap ReverseRollOff => Art.Image(24);
    }
}
