/*
 * Describes camera image formats as values holding an ID, an optional name and a pixel size, and
 * keeps a table of them that the static constructor fills once. The static lookup members all
 * search that table. An entry can also be built from a uEye format info by copying its ID, name
 * and size. Name builds a display label from the name and the dimensions. ImageFormatNames lists
 * those labels in table order, and ImageFormatFrom maps an ID or such a label back to an entry,
 * falling back to a default entry when nothing matches.
 */
namespace Ralralin.Pref
{
    public struct ImageFormatG
    {
        public int ID;
        /// <summary>
        /// Can be null, as it is for the last few table entries; Name then leaves out the name part
        /// and the label holds only the dimensions.
        /// </summary>
        string formatName;
        public int Width, Height;

        /// <summary>
        /// Table read by every static lookup, in array order. Its IDs skip some values (10 and 32
        /// are absent), so an ID is not an array index and must be found by scanning.
        /// </summary>
        public static ImageFormatG[] ImageFormats;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ImageFormatG(int iD, string name, int width, int height)
        {
            ID = iD; formatName = name; Width = width; Height = height;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ImageFormatG(uEye.Types.ImageFormatInfo imageFormatInfo)
        {
            // Copies the SDK's format ID, name and size as they are, so the ID can be compared
            // with the IDs in ImageFormats.
            ID = imageFormatInfo.FormatID;
            formatName = imageFormatInfo.FormatName;
            Width = imageFormatInfo.Size.Width;
            Height = imageFormatInfo.Size.Height;
        }

        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // A null name gives an empty prefix; otherwise the name is followed by a separator
                // text before the dimensions are added.
                string s = (formatName != null ? formatName + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4280) : "");
                // Width and height are joined by fixed texts, so the label differs between entries
                // that share a name text but not a size, such as the three entries built with the
                // same name lookup as ID 4.
                s += OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(53064) + Width.ToString() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57666) + Height.ToString() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3072);
                return s;
            }
        }

        public static string[] ImageFormatNames
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Builds a new array on each call, one label per table entry at the same position,
                // so an index picked from this list also indexes ImageFormats.
                string[] names = new string[ImageFormats.Length];
                for (int i = 0; i < names.Length; i++)
                    names[i] = ImageFormats[i].Name;
                return names;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ImageFormatG ImageFormatFrom(int imageFormatID)
        {
            // Linear scan in which the first entry with a matching ID wins.
            for (int i = 0; i < ImageFormats.Length; i++)
                if (imageFormatID == ImageFormats[i].ID)
                    return ImageFormats[i];
            // An unknown ID silently yields the first table entry (ID 1, 3264 x 2448) rather than
            // an error; an empty table would make this index throw.
            return ImageFormats[0];  // returning the first one
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ImageFormatG ImageFormatFrom(string imageFormatName)
        {
            // A null label skips the search and goes straight to the fallback below.
            if (imageFormatName != null)
            {
                // Compares against the composed Name label, not the raw name field, so the
                // argument must match the label exactly, including separators and dimensions, and
                // the first match in table order wins.
                for (int i = 0; i < ImageFormats.Length; i++)
                    if (imageFormatName.Equals(ImageFormats[i].Name))
                        return ImageFormats[i];
            }
            // Resolves through the ID lookup, so an unknown or null label yields ID 13 (640 x
            // 480). If ID 13 were missing from the table, the result would be the first entry.
            return ImageFormatFrom(13);  // returning a very basic format
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ImageFormatG()
        {
            // Runs once before first use of the type. Order matters, because lookups return the
            // first match and the ID fallback returns the first entry. Entries 35 to 39 pass a
            // null name, so their labels show only the size.
            ImageFormats = new ImageFormatG[] { new ImageFormatG(1, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57672), 3264, 2448),  // 8 MPix
                new ImageFormatG(2, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57680), 3264, 2176),
                new ImageFormatG(3, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57696), 3264, 1836),
                new ImageFormatG(4, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57714), 2592, 1944),
                new ImageFormatG(5, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57722), 2048, 1536),  // 3 MPix
                new ImageFormatG(6, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57730), 1920, 1080), 
                new ImageFormatG(7, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57758), 1632, 1224), 
                new ImageFormatG(8, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57766), 1280, 960), 
                new ImageFormatG(9, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57786), 1280, 720), 
                new ImageFormatG(11, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57804), 960, 480),
                new ImageFormatG(12, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57824), 800, 480),
                new ImageFormatG(13, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57836), 640, 480),  // 0.3 MPix
                new ImageFormatG(14, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57846), 640, 360),  // 16/9 
                new ImageFormatG(15, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57866), 400, 240),
                new ImageFormatG(16, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57880), 352, 288),  // CIF
                new ImageFormatG(17, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57890), 288, 352),  // portrait CIF
                new ImageFormatG(18, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57918), 320, 240),
                new ImageFormatG(19, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57930), 240, 320),
                new ImageFormatG(20, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57960), 1600, 1200), 
                new ImageFormatG(21, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57972), 3840, 2748), 
                new ImageFormatG(22, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57982), 1920, 1080), 
                new ImageFormatG(23, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57714), 2560, 1920), 
                new ImageFormatG(24, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58016), 768, 576), 
                new ImageFormatG(25, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58028), 1280, 1024), 
                new ImageFormatG(26, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57714), 2448, 2048),
                new ImageFormatG(27, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58050), 1024, 768),
                new ImageFormatG(28, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58060), 1024, 1024),
                new ImageFormatG(29, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58068), 800, 600),
                new ImageFormatG(30, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58080), 1360, 1024),  // 4/3
                new ImageFormatG(31, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58100), 640, 480),
                new ImageFormatG(33, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58116), 4192, 3104),  // 13 MPix
                new ImageFormatG(34, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58126), 4128, 3096),
                new ImageFormatG(35, null, 1920, 1200), 
                new ImageFormatG(36, null, 3264, 2448), 
                new ImageFormatG(37, null, 4096, 2304), 
                new ImageFormatG(38, null, 3840, 2748), 
                new ImageFormatG(39, null, 4912, 2462) 
            };
        }
    }
}
