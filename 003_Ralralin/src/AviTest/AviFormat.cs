/*
 * Holds AVI header flag bit masks and RIFF chunk identifiers as static integers, so AVI parsing
 * code can test flags and compare chunk codes as plain ints. The FourCC fields are computed once,
 * when the type initializes, through RiffParser.ToFourCC, so they always match whatever packing
 * that method uses.
 */
using RiffGT;

namespace AviTest
{
    class AviFormat
    {
        /// <summary>
        /// AVIF_ masks are bits of the main AVI header flags, AVISF_ masks bits of a stream header,
        /// and AVIIF_ masks bits of an index entry; test them with a bitwise AND.
        /// </summary>
        public static readonly int AVIF_HASINDEX = 0x010;
        public static readonly int AVIF_MUSTUSEINDEX = 0x020;
        public static readonly int AVIF_ISINTERLEAVED = 0x100;
        public static readonly int AVIF_TRUSTCKTYPE = 0x800;
        public static readonly int AVIF_WASCAPTUREFILE = 0x10000;
        public static readonly int AVIF_COPYRIGHTED = 0x20000;
        public static readonly int AVISF_DISABLED = 1;
        public static readonly int AVISF_VIDEO_PALCHANGES = 0x10000;
        public static readonly int AVIIF_LIST = 1;
        public static readonly int AVIIF_KEYFRAME = 0x10;
        public static readonly int AVIIF_NO_TIME = 0x100;
        public static readonly int AVIIF_COMPRESSOR = 0x0FFF0000;
        public static readonly int VALUE_7 = 7;
        public static readonly int VALUE_8 = 8;
        //文件类型：
        public static readonly int FOURCC_RIFF = RiffParser.ToFourCC("RIFF");
        public static readonly int FOURCC_AVI = RiffParser.ToFourCC("AVI ");
        public static readonly int FOURCC_LIST = RiffParser.ToFourCC("LIST");
        public static readonly int FOURCC_HDRL = RiffParser.ToFourCC("hdrl");
        public static readonly int FOURCC_AVIH = RiffParser.ToFourCC("avih");
        public static readonly int FOURCC_STRL = RiffParser.ToFourCC("strl");
        public static readonly int FOURCC_STRH = RiffParser.ToFourCC("strh");
        public static readonly int FOURCC_STRF = RiffParser.ToFourCC("strf");
        public static readonly int FOURCC_JUNK = RiffParser.ToFourCC("JUNK");
        public static readonly int FOURCC_MOVI = RiffParser.ToFourCC("movi");
        public static readonly int FOURCC_INDX = RiffParser.ToFourCC("indx");
        public static readonly int FOURCC_DC = RiffParser.ToFourCC("dc");
        public static readonly int FOURCC_DB = RiffParser.ToFourCC("db");
        public static readonly int FOURCC_00DC = RiffParser.ToFourCC("00dc");
        /// <summary>
        /// 0x55 is the standard WAVEFORMATEX format tag for MPEG Layer-3 audio, a plain number
        /// rather than a FourCC.
        /// </summary>
        public static readonly int WAVE_FORMAT_MPEGLAYER3 = 0x55;
        public static readonly int FOURCC_00DB = RiffParser.ToFourCC("00db"); 
    }
}
