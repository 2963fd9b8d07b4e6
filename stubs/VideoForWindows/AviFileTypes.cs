// Stands in for the Video for Windows (avifil32) types that PelneVex.AviFileWriter keeps pointers to.
// Video for Windows does not exist here: AviFileWriter writes its files through PelneVex.AviRiffWriter,
// so these are only the declared types of its (unused) interface pointer fields.

namespace PelneVex
{
    /// <summary>IAVIFile (avifil32).</summary>
    internal struct IAVIFile { }

    /// <summary>IAVIStream (avifil32).</summary>
    internal struct IAVIStream { }

    /// <summary>AVISTREAMINFOW (vfw.h).</summary>
    internal struct AVISTREAMINFOW { }

    /// <summary>AVICOMPRESSOPTIONS (vfw.h).</summary>
    internal struct AVICOMPRESSOPTIONS { }
}
