/*
 * Static classes spread over several namespaces answer every name their callers use for a picture,
 * icon, string or cursor. Most pictures come from Art.Image, and because each member is an
 * expression body, every read builds a new Bitmap of the given size, so no two callers share one
 * object. The resource classes derive from Ralralin.Properties.Resources, so the members they
 * inherit, such as AppIcon, are reached through each of their names. Cursors are found by file
 * name in one dictionary.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EmbeddedRsrc;

// The other names under which the code asks for images, icons and cursors, each in the namespace its callers use.
// The ones that are resource classes derive from Ralralin.Properties.Resources, so they all hand out the same art.

namespace Ralralin
{
    /// <summary>Resources of the main window, the sticks editor, the server form and the graph undo commands.</summary>
    internal class Resources : Properties.Resources
    {
        /// <summary>
        /// Each read passes the property's own name as the key to Utilities.GetString; no text is
        /// kept here.
        /// </summary>
        internal static string ID0590_CommandChanged => Utilities.GetString("ID0590_CommandChanged");
        internal static string ID0687_choose => Utilities.GetString("ID0687_choose");
        /// <summary>
        /// The only picture here that is not square, 128 by 96; like the others, it gets the frame
        /// Art.Image draws on pictures wider and taller than 2 pixels.
        /// </summary>
        internal static Bitmap Camera_unavailable => Art.Image(128, 96);
        internal static Bitmap IconMarker => Art.Image(16);
        internal static Bitmap delete => Art.Image(16);
        internal static Bitmap lightning => Art.Image(16);
        /// <summary>
        /// 32 is both the width and the height; the one-argument Art.Image makes a square.
        /// </summary>
        internal static Bitmap _000032 => Art.Image(32);
        internal static Bitmap _13_IMage => Art.Image(16);
        internal static Bitmap _18px_Blinking_droplet_svg => Art.Image(18);
        internal static Bitmap Add32 => Art.Image(32);
        internal static Bitmap aG1 => Art.Image(16);
        internal static Bitmap aG2 => Art.Image(16);
        internal static Bitmap background_color => Art.Image(16);
        internal static Bitmap border_color => Art.Image(16);
        internal static Bitmap camara => Art.Image(16);
        internal static Bitmap Camera => Art.Image(16);
        internal static Bitmap configuration => Art.Image(16);
        internal static Bitmap CopyImage => Art.Image(16);
        internal static Bitmap Data => Art.Image(16);
        internal static Bitmap delete_red => Art.Image(16);
        internal static Bitmap DeleteList => Art.Image(16);
        internal static Bitmap DistanceLine => Art.Image(16);
        internal static Bitmap Edit_red => Art.Image(16);
        internal static Bitmap excel16x16 => Art.Image(16);
        internal static Bitmap Folder => Art.Image(16);
        internal static Bitmap gear => Art.Image(16);
        internal static Bitmap icon_delete => Art.Image(16);
        internal static Bitmap icon_delete_all => Art.Image(16);
        internal static Bitmap IconRemoteStart => Art.Image(16);
        internal static Bitmap Kmz => Art.Image(16);
        internal static Bitmap lapiz => Art.Image(16);
        internal static Bitmap lighting => Art.Image(16);
        internal static Bitmap Longitud => Art.Image(16);
        internal static Bitmap Modificar => Art.Image(16);
        internal static Bitmap new_atributer_pic => Art.Image(16);
        internal static Bitmap new_click_zone => Art.Image(16);
        internal static Bitmap patologistas => Art.Image(16);
        internal static Bitmap plus => Art.Image(16);
        internal static Bitmap Polygon => Art.Image(16);
        internal static Bitmap Print_32x32_72 => Art.Image(32);
        internal static Bitmap rerun => Art.Image(16);
        internal static Bitmap ruler => Art.Image(16);
        internal static Bitmap save => Art.Image(16);
        internal static Bitmap Save_As_32x32 => Art.Image(32);
        internal static Bitmap Save_as__Xls => Art.Image(16);
        internal static Bitmap Scissors32x32 => Art.Image(32);
        internal static Bitmap search => Art.Image(16);
        internal static Bitmap SemiCircle32x32 => Art.Image(32);
        internal static Bitmap things => Art.Image(16);
        internal static Bitmap Video_Camera => Art.Image(16);
        internal static Bitmap zwmark => Art.Image(16);

        /// <summary>
        /// Nested in Resources, ResMan reaches the inherited AppIcon without naming a class; its
        /// members are methods, and each call to an image method returns a new bitmap.
        /// </summary>
        internal static class ResMan
        {
            internal static Icon ReconstructIcon() => AppIcon;
            internal static Bitmap CommentUpImage() => Art.Image(16);
            internal static Bitmap CommentDownImage() => Art.Image(16);
        }
    }

    /// <summary>
    /// This class and the static classes after it derive from nothing, so they offer only the
    /// members listed in them.
    /// </summary>
    internal static class DrawingResources
    {
        internal static Bitmap arrow => Art.Image(16);
        internal static Bitmap Circle32x32 => Art.Image(32);
        internal static Bitmap Distance => Art.Image(16);
        internal static Bitmap Elipse => Art.Image(16);
        internal static Bitmap EventEmailYellow => Art.Image(16);
        internal static Bitmap Free_Hand1 => Art.Image(16);
        internal static Bitmap lapiz => Art.Image(16);
        internal static Bitmap Line => Art.Image(16);
        internal static Bitmap Text => Art.Image(16);
    }

    internal static class CaptureImages
    {
        internal static Bitmap AudioEnabledImage() => Art.Image(16);
        internal static Bitmap AudioDisabledImage() => Art.Image(16);
    }

    internal static class FlatGraphics
    {
        internal static Bitmap importBtnImg => Art.Image(32);
        internal static Bitmap exportBtnImg => Art.Image(32);
        internal static Bitmap arrowUpBtnImg => Art.Image(16);
        internal static Bitmap arrowDownBtnImg => Art.Image(16);
    }

    internal static class MixTools
    {
        internal static class Icones
        {
            internal static Bitmap MuteIcon => Art.Image(32);
            internal static Bitmap SoundOn => Art.Image(32);
            internal static Bitmap Icone16MuteIcon => Art.Image(16);
            internal static Bitmap Icone16SoundOn => Art.Image(16);
        }
    }

    internal static class Bitmaps
    {
        internal static Bitmap imgColor => Art.Image(16);
        internal static Bitmap imgBrush => Art.Image(16);
        internal static Bitmap imgInfo => Art.Image(16);
    }

    /// <summary>
    /// GetIcon ignores its index: every call returns a new 16-pixel Art, which becomes an Icon or
    /// an Image through Art's implicit conversions, according to where the caller puts it.
    /// </summary>
    internal static class Icons
    {
        /// <summary>Icon number <paramref name="index"/> of the missing icon set, as a form icon or a button image.</summary>
        internal static Art GetIcon(int index) => new Art(16);
    }

    /// <summary>
    /// This class, RalralinIcons and AppResources all hand back the same
    /// Properties.Resources.AppIcon member under their own method names.
    /// </summary>
    internal static class ApplicationIcons
    {
        internal static Icon GetMainIcon() => Properties.Resources.AppIcon;
    }

    internal static class RalralinIcons
    {
        internal static Icon CreateFormIcon() => Properties.Resources.AppIcon;
    }

    internal static class ApplicationResources
    {
        internal static Icon favicon => Properties.Resources.favicon;
    }

    internal static class AppResources
    {
        internal static Icon GetApplicationIcon() => Properties.Resources.AppIcon;
        /// <summary>
        /// The default picture is the Logo_RalralinCompact member of Properties.Resources, not a
        /// blank one.
        /// </summary>
        internal static Bitmap GetDefaultImage() => Properties.Resources.Logo_RalralinCompact;
    }
}

namespace Ralralin.Time_Events
{
    /// <summary>
    /// Eleven buttons of the time events window, each a new 16-pixel blank bitmap on every read.
    /// </summary>
    internal static class TSResources
    {
        internal static Bitmap btnRemove => Art.Image(16);
        internal static Bitmap btnClear => Art.Image(16);
        internal static Bitmap btnDisplayMode => Art.Image(16);
        internal static Bitmap btnExportImages => Art.Image(16);
        internal static Bitmap btnPrev => Art.Image(16);
        internal static Bitmap btnNext => Art.Image(16);
        internal static Bitmap btnReplay => Art.Image(16);
        internal static Bitmap btnReplay2 => Art.Image(16);
        internal static Bitmap btnReplayAll => Art.Image(16);
        internal static Bitmap btnReplayAll2 => Art.Image(16);
        internal static Bitmap btnPlayingOrder => Art.Image(16);
    }
}

namespace Ralralin.EmbeddedRsrc
{
    /// <summary>Names of the program's cursor files.</summary>
    internal static class CursorsEmbedded
    {
        /// <summary>
        /// Each constant is both the file name and the key that EmbedUtils.GetCursor looks up.
        /// </summary>
        internal const string Cursor_plus = "Cursor_plus.cur";
        internal const string Cursor_plus2 = "Cursor_plus2.cur";
        internal const string Cursor_plus3 = "Cursor_plus3.cur";
        internal const string Cursor_opened_hand = "Cursor_opened_hand.cur";
        internal const string ZoomIn = "ZoomIn.cur";
        internal const string ZoomOut = "ZoomOut.cur";
    }

    internal static class EmbedUtils
    {
        // The cursor files are missing: each one is stood in for by the system cursor of the same shape.
        private static readonly Dictionary<string, Cursor> stockCursors = new Dictionary<string, Cursor>
        {
            { CursorsEmbedded.Cursor_plus, Cursors.Cross },
            { CursorsEmbedded.Cursor_plus2, Cursors.Cross },
            { CursorsEmbedded.Cursor_plus3, Cursors.Cross },
            { CursorsEmbedded.Cursor_opened_hand, Cursors.Hand },
            { CursorsEmbedded.ZoomIn, Cursors.SizeAll },
            { CursorsEmbedded.ZoomOut, Cursors.SizeAll },
        };

        /// <summary>
        /// The dictionary's indexer throws KeyNotFoundException for any name outside the six
        /// constants, and null as the name throws ArgumentNullException. The three plus cursors
        /// give Cursors.Cross and both zoom cursors give Cursors.SizeAll, so a user cannot tell
        /// them apart by shape.
        /// </summary>
        internal static Cursor GetCursor(string cursorFile) => stockCursors[cursorFile];
    }
}

namespace EmbeddedImages
{
    /// <summary>
    /// Copy and the flip and optional command images come from Properties.Resources; the rest are
    /// new blank bitmaps.
    /// </summary>
    internal static class MenuImages
    {
        internal static Bitmap Copy => Ralralin.Properties.Resources.Copy;
        internal static Bitmap CameraImage() => Art.Image(16);
        internal static Bitmap ExposureImage() => Art.Image(16);
        internal static Bitmap AutoFocusImage() => Art.Image(16);
        internal static Bitmap FocusImage() => Art.Image(16);
        internal static Bitmap ZoomImage() => Art.Image(16);
        internal static Bitmap BacklightCompensationImage() => Art.Image(16);
        internal static Bitmap FlipHorizontalImage() => Ralralin.Properties.Resources.FlipH;
        internal static Bitmap FlipVerticalImage() => Ralralin.Properties.Resources.FlipV;
        internal static Bitmap OptionalCommandImage() => Ralralin.Properties.Resources.Photo;
        internal static Bitmap FirstFooterImage() => Art.Image(16);
        internal static Bitmap SecondFooterImage() => Art.Image(16);
    }
}

namespace CameraMix.Properties
{
    internal class Resources : Ralralin.Properties.Resources
    {
        internal static class InOut
        {
            /// <summary>
            /// Inside the nested class, AppIcon is found through the enclosing Resources class and
            /// its base, Ralralin.Properties.Resources.
            /// </summary>
            internal static Icon MainIcon => AppIcon;
        }
    }
}

namespace InOutMP.Resources
{
    /// <summary>
    /// Has no members of its own: it gives callers in InOutMP this class name, and every member it
    /// offers is inherited.
    /// </summary>
    internal class Resources : Ralralin.Properties.Resources
    {
    }
}

namespace Ralralin.Application_Forms.Properties
{
    internal class Resources : Ralralin.Properties.Resources
    {
        /// <summary>
        /// Two 16-pixel pictures added to everything inherited from Ralralin.Properties.Resources.
        /// </summary>
        internal static Bitmap icoDatenpfad => Art.Image(16);
        internal static Bitmap IconUserManager_16px => Art.Image(16);
    }
}

namespace Ralralin.Document_Forms.Markers.Properties
{
    internal class Resources : Ralralin.Properties.Resources
    {
        /// <summary>
        /// Five 16-pixel pictures for the marker windows, added to the inherited ones; as
        /// everywhere here, a new bitmap is built on each read.
        /// </summary>
        internal static Bitmap delspecific => Art.Image(16);
        internal static Bitmap remove_all => Art.Image(16);
        internal static Bitmap variable_add => Art.Image(16);
        internal static Bitmap grah_curves => Art.Image(16);
        internal static Bitmap Export_Results_ => Art.Image(16);
    }
}
