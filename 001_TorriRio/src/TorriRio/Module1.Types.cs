// The types that Module1 (the module code of the mixed-mode PelneVex DLL) uses: those of the C++
// runtime start-up code, the Windows SDK and Intel IPP, and in namespace h those of the native JPEG
// encoder and TIFF writer, whose names nothing shows. Only the members Module1 uses are declared.

/// <summary>The module handle of the C++ runtime start-up code: one GC handle slot (msclr gcroot).</summary>
internal unsafe struct gcroot<T>
{
    /// <summary>
    /// Holds a GCHandle turned into a pointer; zero means no object is held.
    /// </summary>
    internal void* handle;
}

namespace PelneVex.Runtime
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>The C++ module-load exception (&lt;CrtImplementationDetails&gt;::ModuleLoadException).</summary>
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }

        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>Progress of the module start-up (default: not started).</summary>
    internal static class Progress
    {
        /// <summary>
        /// Has no named members: the zero default stands for "not started".
        /// </summary>
        internal enum State { }
    }

    /// <summary>A type of this module (its Module gives the module handle).</summary>
    internal sealed class ThisModule { }

    /// <summary>The module state the start-up code passes around: its message handle.</summary>
    internal struct LanguageSupport
    {
        internal gcroot<string> handle;
    }
}

/// <summary>A C++ exception record.</summary>
internal struct EHExceptionRecord { }

/// <summary>GUID.</summary>
internal unsafe struct _GUID
{
    internal uint Data1;
    internal ushort Data2;
    internal ushort Data3;
    /// <summary>
    /// The layout must total 16 bytes, as the native GUID does: 4 + 2 + 2 + 8.
    /// </summary>
    internal fixed byte Data4[8];
}

/// <summary>VARIANT (opaque, 16 bytes on 32-bit Windows).</summary>
internal unsafe struct tagVARIANT
{
    /// <summary>
    /// Only the size matters here. It must stay 16 so fields and arrays of VARIANT line up.
    /// </summary>
    internal fixed byte data[16];
}

/// <summary>DMO_PARTIAL_MEDIATYPE.</summary>
internal struct _DMO_PARTIAL_MEDIATYPE
{
    internal _GUID type;
    internal _GUID subtype;
}

internal struct IEnumDMO { }

internal struct IUnknown { }

internal struct IStorage { }

/// <summary>AM_MEDIA_TYPE.</summary>
internal unsafe struct _AMMediaType
{
    internal _GUID majortype;
    internal _GUID subtype;
    internal int bFixedSizeSamples;
    internal int bTemporalCompression;
    internal uint lSampleSize;
    internal _GUID formattype;
    /// <summary>
    /// Field order and sizes mirror the native struct, so no field may move. pbFormat points to
    /// cbFormat bytes whose layout formattype names.
    /// </summary>
    internal System.IntPtr pUnk;
    internal uint cbFormat;
    internal byte* pbFormat;
}

/// <summary>IppStatus (0 = no error).</summary>
internal enum IppStatus { }

internal struct IppiSize
{
    internal int width;
    internal int height;
}

internal struct IppiRect
{
    internal int x;
    internal int y;
    internal int width;
    internal int height;
}

/// <summary>
/// These values go straight to IPP and must keep these numbers.
/// </summary>
internal enum IppiBayerGrid
{
    BGGR = 0,
    RGGB = 1,
    GBRG = 2,
    GRBG = 3,
}

namespace h
{
    // The JPEG encoder and TIFF writer of the native part (classes, streams and their enums).
    internal struct t7 { }
    internal struct t9 { }
    internal struct tu { }
    internal struct Ry { }
    internal struct RS { }
    internal struct R0 { }
    internal enum tD { }
    internal enum tp { }
    internal enum te { }
    internal enum tf { }
    internal enum tH { }
}
