/*
 * Declares native image, COM, C runtime and Win32 entry points, and holds small helpers for two
 * jobs: turning pixel buffers into binary images and blobs, and starting and stopping the module.
 * Shapes, blobs and the blob finder are plain memory reached through fixed byte offsets and int or
 * pointer slot indices, so a finder must go through InitializeBlobsFinder or AllocateBlobsFinder
 * before Threshold, GetBlobs or DestroyBlobsFinder read its slots. Shapes are joined by LinkShapes
 * and AddLink, and CanLink walks the existing links recursively to refuse repeats. Module load
 * goes through InitializeModule, which counts domains and reports failure with a message kept in a
 * GC handle; DomainUnload and CleanupAfterFailure undo that count and run the exit callbacks. Exit
 * callbacks sit in a growable list whose ends are stored encoded and guarded by a
 * reference-counted monitor lock, and the DEBUG symbol defined here keeps the Debug.Write calls in
 * DumpRle compiled in.
 */
#define DEBUG

internal partial class Module1
{
    /// <summary>
    /// Byte offset of the int link count inside a Shape; ShapeLinkCount reads and AddLink
    /// increments the value here.
    /// </summary>
    private const int ShapeLinkCountOffset = 32;
    /// <summary>
    /// Byte offset where the Shape* link array starts; with MaxShapeLinks entries of 8 bytes it
    /// ends at 40 + 64 = 104, one byte before the analysed flag.
    /// </summary>
    private const int ShapeLinksOffset = 40;
    /// <summary>
    /// Byte offset of the bool that AddLink sets on the target of a new link and that LinkShapes
    /// reads to pick the link direction.
    /// </summary>
    private const int ShapeAnalysedOffset = 105;
    /// <summary>
    /// Capacity of each shape's link array; AddLink drops any further link once a shape holds 8.
    /// </summary>
    private const int MaxShapeLinks = 8;
    /// <summary>
    /// Byte offset inside a Blob where InitializeBlob stores its magnification bits.
    /// </summary>
    private const int BlobMagnificationBitsOffset = 20;

    // BlobsFinder: three pointers (indexed as void*), then the ints from byte 24 on, so that
    // the pointers never overlap the ints whether they take 4 or 8 bytes.
    private const int FinderBlobsIndex = 0;
    /// <summary>
    /// Pointer slot holding the shape array of maxShapes entries that AllocateBlobsFinder
    /// allocates.
    /// </summary>
    private const int FinderShapeBufferIndex = 1;
    /// <summary>
    /// Int slot 6 is byte 6 * 4 = 24, the first int after the three pointer slots.
    /// </summary>
    internal const int FinderMaxShapesIndex = 6;
    internal const int FinderShapeCountIndex = 7;
    internal const int FinderBlobCountIndex = 8;
    internal const int FinderMinSizeIndex = 9;
    internal const int FinderMaxSizeIndex = 10;
    /// <summary>
    /// Pointer slot for the work buffer that Threshold writes its first pass into; it stays null
    /// unless the width-and-height overload of InitializeBlobsFinder allocates it.
    /// </summary>
    internal const int FinderWorkBufferIndex = 2;
    /// <summary>
    /// Int slot that every InitializeBlobsFinder overload sets to 0.
    /// </summary>
    internal const int FinderCurrentIndex = 11;
    /// <summary>
    /// Width and height must stay next to each other in this order, because Threshold reads the two
    /// ints starting here as one IppiSize.
    /// </summary>
    internal const int FinderWidthIndex = 12;
    internal const int FinderHeightIndex = 13;

    /// <summary>
    /// Fixed-address statics keep the same address for the life of the domain; unloadStarted goes
    /// from 0 to 1 through Interlocked.Exchange in DomainUnload so only the first unload call does
    /// the work.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int unloadStarted;
    /// <summary>
    /// Cleared only by ResetNativeState.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static global::PelneVex.Runtime.Progress.State nativeState;
    /// <summary>
    /// Cleared only by ResetInitializedFlag.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool initializedFlag;
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static global::PelneVex.Runtime.Progress.State vtablesState;
    /// <summary>
    /// DomainUnload returns at once while this is 0, and ResetDomainInitialized puts it back to 0.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int domainInitialized;
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static global::PelneVex.Runtime.Progress.State processState;
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static global::PelneVex.Runtime.Progress.State domainState;
    /// <summary>
    /// Capacity of the per-domain exit list, counted in entries; _initatexit_app_domain starts it
    /// at 32 entries over 128 bytes.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Start of the per-domain exit list, stored in EncodePointer form and decoded before any read.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// One past the last stored callback, also kept encoded; it equals the start while the list is
    /// empty.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// IntPtr form of the GCHandle for the lock object; null means no lock exists, which
    /// IsLockCreated and TryEnterLock rely on.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* lockHandle;
    /// <summary>
    /// Number of CreateLock calls not yet matched by ReleaseLock; the lock handle is freed when it
    /// reaches 0.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int lockRefCount;

    [global::System.Runtime.InteropServices.DllImport("PicaSSELib.dll", EntryPoint = "PushSigns")]
    public extern static unsafe uint PushSigns(byte* sdiff, int npc, byte* outBuff);

    [global::System.Runtime.InteropServices.DllImport("PicaSSELib.dll", EntryPoint = "MakeDiffAndSignVectorsL2R_M8")]
    public extern static unsafe void MakeDiffAndSignVectorsL2R_M8(byte* src, byte* diff, byte* sdiff, int width);

    [global::System.Runtime.InteropServices.DllImport("PicaSSELib.dll", EntryPoint = "MakeDiffAndSignVectorsL2R")]
    public extern static unsafe void MakeDiffAndSignVectorsL2R(byte* src, byte* diff, byte* sdiff, int width);

    [global::System.Runtime.InteropServices.DllImport("PicaSSELib.dll", EntryPoint = "GetCpuCoresCount")]
    public extern static unsafe int GetCpuCoresCount(int* SSELevel);

    /// <summary>
    /// The exit lists keep their begin and end pointers in encoded form, so every read goes through
    /// DecodePointer and every write back goes through EncodePointer.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer"), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Security.SecurityCritical, global::System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    public extern static unsafe void* DecodePointer(void* Ptr);

    [global::System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer"), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Security.SecurityCritical, global::System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    public extern static unsafe void* EncodePointer(void* Ptr);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "VariantClear", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe int VariantClear(global::tagVARIANT* variant);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("oleaut32.dll", EntryPoint = "VariantInit", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe void VariantInit(global::tagVARIANT* variant);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msdmo.dll", EntryPoint = "DMOEnum", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe int DMOEnum(global::_GUID* category, uint flags, uint inputTypeCount, global::_DMO_PARTIAL_MEDIATYPE* inputTypes, uint outputTypeCount, global::_DMO_PARTIAL_MEDIATYPE* outputTypes, global::IEnumDMO** enumerator);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "CoCreateInstance", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe int CoCreateInstance(global::_GUID* classId, global::IUnknown* outer, uint context, global::_GUID* interfaceId, void** instance);

    /// <summary>
    /// DeleteMediaType frees the media type block itself with this after its contents are released.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "CoTaskMemFree", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe void CoTaskMemFree(void* memory);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "StgCreateDocfile", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe int StgCreateDocfile(char* name, uint mode, uint reserved, global::IStorage** storage);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "__CxxUnregisterExceptionObject", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static unsafe void __CxxUnregisterExceptionObject(void* storage, int rethrow);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "__CxxQueryExceptionSize", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static int __CxxQueryExceptionSize();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "__CxxDetectRethrow", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static unsafe int __CxxDetectRethrow(void* exception);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "__CxxRegisterExceptionObject", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static unsafe int __CxxRegisterExceptionObject(void* exception, void* storage);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "__CxxExceptionFilter", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static unsafe int __CxxExceptionFilter(void* exception, void* type, int adjectives, void* buildObject);

    /// <summary>
    /// Wrapped by DeleteFile; per Win32 it returns nonzero on success and 0 on failure.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "DeleteFileW", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe int DeleteFileW(char* fileName);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD EncoderClose(global::h.t7* encoder);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD EncoderWriteImage(global::h.t7* encoder, byte* data, int step, global::IppiSize size, int channels, global::h.tp color, global::h.te sampling, int precision, global::h.tf mode);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD EncoderGetParams(global::h.t7* encoder, int* width, int* height, int* channels, global::h.tp* color, global::h.te* sampling, int* precision);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD EncoderAttach(global::h.t7* encoder, global::h.t9* stream);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD OutputStreamWrite(global::h.tu* stream, byte* data, int length);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void OutputStreamDestroy(global::h.tu* stream);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tu* OutputStreamCreate(global::h.tu* stream);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void EncoderDestroy(global::h.t7* encoder);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.t7* EncoderCreate(global::h.t7* encoder);

    /// <summary>
    /// AllocHGlobal reports failure by throwing OutOfMemoryException rather than returning null, so
    /// callers such as AllocateBlobsFinder do not test the result.
    /// </summary>
    [global::System.Security.SecuritySafeCritical] // operator new of the C runtime, which Mono can't reach: the process heap serves it
    internal static unsafe void* @new(uint size) => global::System.Runtime.InteropServices.Marshal.AllocHGlobal(new global::System.IntPtr(size)).ToPointer();

    [global::System.Security.SecuritySafeCritical] // operator delete, freeing what @new took from the process heap
    internal static unsafe void delete(void* memory) => global::System.Runtime.InteropServices.Marshal.FreeHGlobal(new global::System.IntPtr(memory));

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippcc.dll", EntryPoint = "ippiDup_8u_C1C3R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiDup_8u_C1C3R(byte* source, int sourceStep, byte* destination, int destinationStep, global::IppiSize size);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippcc.dll", EntryPoint = "ippiDup_8u_C1C4R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiDup_8u_C1C4R(byte* source, int sourceStep, byte* destination, int destinationStep, global::IppiSize size);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippi.dll", EntryPoint = "ippiHistogramRange_8u_C1R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiHistogramRange_8u_C1R(byte* source, int sourceStep, global::IppiSize size, int* histogram, int* levels, int levelCount);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippcv.dll", EntryPoint = "ippiMean_StdDev_8u_C1R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiMean_StdDev_8u_C1R(byte* source, int sourceStep, global::IppiSize size, double* mean, double* standardDeviation);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippi.dll", EntryPoint = "ippiMinMax_8u_C1R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiMinMax_8u_C1R(byte* source, int sourceStep, global::IppiSize size, byte* minimum, byte* maximum);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippi.dll", EntryPoint = "ippiComputeThreshold_Otsu_8u_C1R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiComputeThreshold_Otsu_8u_C1R(byte* source, int sourceStep, global::IppiSize size, byte* threshold);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippi.dll", EntryPoint = "ippiLUTPalette_8u_C1R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiLUTPalette_8u_C1R(byte* source, int sourceStep, byte* destination, int destinationStep, global::IppiSize size, byte* table, int bitCount);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippj.dll", EntryPoint = "ippiPackBitsRow_TIFF_8u_C1", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiPackBitsRow_TIFF_8u_C1(byte* source, int length, byte* destination, int* packedLength, int bufferLength);

    /// <summary>
    /// Used by the RGB overload of Threshold to build the grey image before thresholding.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippcc.dll", EntryPoint = "ippiRGBToGray_8u_C3C1R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiRGBToGray_8u_C3C1R(byte* source, int sourceStep, byte* destination, int destinationStep, global::IppiSize size);

    /// <summary>
    /// Used by Threshold for its second pass, which sets pixels above the threshold to the given
    /// value.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippi.dll", EntryPoint = "ippiThreshold_GTVal_8u_C1R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiThreshold_GTVal_8u_C1R(byte* source, int sourceStep, byte* destination, int destinationStep, global::IppiSize size, byte threshold, byte value);

    /// <summary>
    /// Used by Threshold for its first pass, which sets pixels below the threshold to the given
    /// value.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippi.dll", EntryPoint = "ippiThreshold_LTVal_8u_C1R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiThreshold_LTVal_8u_C1R(byte* source, int sourceStep, byte* destination, int destinationStep, global::IppiSize size, byte threshold, byte value);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe int WriterGetCount(global::h.Ry* writer);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD WriterWriteHeader(global::h.Ry* writer);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD WriterWriteEnd(global::h.Ry* writer);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD WriterSetTag(global::h.Ry* writer, int tag, sbyte* value);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD WriterSetFormat(global::h.Ry* writer, global::h.tH format, global::h.tp color, global::h.te sampling, int width, int height, int channels);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD WriterWriteImage(global::h.Ry* writer, byte* data, int step, global::IppiSize size, int channels, global::h.tp color, global::h.te sampling, int precision);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD WriterAttach(global::h.Ry* writer, global::h.RS* stream);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.tD FileStreamWrite(global::h.R0* stream, byte* data, int length);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void FileStreamDestroy(global::h.R0* stream);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.R0* FileStreamCreate(global::h.R0* stream);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void WriterDestroy(global::h.Ry* writer);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe global::h.Ry* WriterCreate(global::h.Ry* writer);

    /// <summary>
    /// The IppiBayerGrid argument comes from GetBayerGrid, which maps a CV_Bayer code to a grid
    /// layout.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippi.dll", EntryPoint = "ippiCFAToRGB_8u_C1C3R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiCFAToRGB_8u_C1C3R(byte* source, global::IppiRect sourceRoi, global::IppiSize sourceSize, int sourceStep, byte* destination, int destinationStep, global::IppiBayerGrid grid, int interpolation);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippcc.dll", EntryPoint = "ippiBGRToYCbCr422_8u_C3C2R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiBGRToYCbCr422_8u_C3C2R(byte* source, int sourceStep, byte* destination, int destinationStep, global::IppiSize size);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("ippcc.dll", EntryPoint = "ippiRGBToYUV422_8u_C3C2R", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe global::IppStatus ippiRGBToYUV422_8u_C3C2R(byte* source, int sourceStep, byte* destination, int destinationStep, global::IppiSize size);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("quartz.dll", EntryPoint = "AMGetErrorTextW", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe uint AMGetErrorTextW(int result, char* buffer, uint length);

    /// <summary>
    /// FormatString passes a count one less than the buffer size, so one slot is always left for
    /// the terminator it adds itself.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "_vsnwprintf", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static unsafe int _vsnwprintf(char* buffer, uint count, char* format, sbyte* arguments);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MessageBoxW", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static unsafe int MessageBoxW(global::DraleTix.HWND__* window, char* text, char* caption, uint type);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* _getFiberPtrId();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "_amsg_exit", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static void _amsg_exit(int code);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig), global::System.Security.SuppressUnmanagedCodeSecurity]
    internal extern static void __security_init_cookie();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "Sleep", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError = true)]
    internal extern static void Sleep(uint milliseconds);

    /// <summary>
    /// OnDefaultDomainExit calls this only when the module constructor started the native runtime.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "_cexit", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static void _cexit();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), global::System.Security.SuppressUnmanagedCodeSecurity, global::System.Runtime.InteropServices.DllImport("msvcr100.dll", EntryPoint = "__FrameUnwindFilter", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    internal extern static unsafe int __FrameUnwindFilter(global::EHExceptionRecord* exception);


    /// <summary>
    /// Thin wrapper that forwards to DeleteFileW and returns its Win32 result unchanged.
    /// </summary>
    internal static unsafe int DeleteFile(char* lpFileName) => DeleteFileW(lpFileName);

    /// <summary>
    /// Frees a media type in two steps: FreeMediaType first releases what the structure points to,
    /// then CoTaskMemFree frees the structure itself; swapping them would make FreeMediaType read
    /// freed memory.
    /// </summary>
    internal static unsafe void DeleteMediaType(global::_AMMediaType* pmt)
    {
        // A null pointer is accepted and nothing is freed.
        if (pmt != null)
        {
            FreeMediaType(pmt);
            CoTaskMemFree(pmt);
        }
    }

    /// <summary>
    /// Reinterprets the Shape at ShapeLinkCountOffset as an int pointer, so writes through it
    /// change the shape in place.
    /// </summary>
    private static unsafe int* ShapeLinkCount(global::PelneVex.Shape* shape) => (int*)((byte*)shape + ShapeLinkCountOffset);

    /// <summary>
    /// Returns the start of the link array in place; entries from index 0 up to the link count are
    /// valid.
    /// </summary>
    private static unsafe global::PelneVex.Shape** ShapeLinks(global::PelneVex.Shape* shape) => (global::PelneVex.Shape**)((byte*)shape + ShapeLinksOffset);

    /// <summary>
    /// Returns a pointer to the analysed flag so AddLink can set it on the shape being linked.
    /// </summary>
    private static unsafe bool* ShapeAnalysed(global::PelneVex.Shape* shape) => (bool*)((byte*)shape + ShapeAnalysedOffset);

    /// <summary>
    /// Writes width then height as the first two ints of the CvSize and returns the same pointer,
    /// so it works as an in-place constructor, e.g. (640, 480) gives fields 640 and 480.
    /// </summary>
    internal static unsafe global::PelneVex.CvSize* InitializeSize(global::PelneVex.CvSize* size, int width, int height)
    {
        int* fields = (int*)size;
        fields[0] = width;
        fields[1] = height;
        return size;
    }

    /// <summary>
    /// Picks the direction of a new link from the analysed flag on shape: if shape is already the
    /// target of some link, self is added to shape's list; otherwise shape is added to self's list.
    /// For example, A with B gives A→B and marks B; a later C with B sees B marked and adds B→C,
    /// marking C.
    /// </summary>
    internal static unsafe void LinkShapes(global::PelneVex.Shape* self, global::PelneVex.Shape* shape)
    {
        if (*ShapeAnalysed(shape))
        {
            AddLink(shape, self);
        }
        else
        {
            AddLink(self, shape);
        }
    }

    /// <summary>
    /// Appends shape to self's links at index count, then raises count and marks shape analysed;
    /// when self already holds 8 links or CanLink refuses, nothing changes and no error is given.
    /// </summary>
    internal static unsafe void AddLink(global::PelneVex.Shape* self, global::PelneVex.Shape* shape)
    {
        int* count = ShapeLinkCount(self);
        if (*count < MaxShapeLinks && CanLink(self, shape))
        {
            ShapeLinks(self)[*count] = shape;
            ++*count;
            *ShapeAnalysed(shape) = true;
        }
    }

    /// <summary>
    /// Decides whether self and shape may be linked by refusing any shape already reachable from
    /// self and any self already reachable from shape. The recursion follows links downward with no
    /// visited set, so it only ends if the links reachable from both shapes form no cycle.
    /// </summary>
    internal static unsafe bool CanLink(global::PelneVex.Shape* self, global::PelneVex.Shape* shape)
    {
        global::PelneVex.Shape** links = ShapeLinks(self);
        for (int i = 0; i < *ShapeLinkCount(self); i++)
        {
            // A direct duplicate link is refused.
            if (links[i] == shape)
            {
                return false;
            }
            // Each existing child of self is checked against shape in turn, so shape must also be
            // linkable to every shape below self.
            if (!CanLink(links[i], shape))
            {
                return false;
            }
        }
        // The same test from the other side: with A→B already present, CanLink(B, A) finds B in
        // A's links here and returns false, so no reverse link is made.
        links = ShapeLinks(shape);
        for (int i = 0; i < *ShapeLinkCount(shape); i++)
        {
            if (links[i] == self)
            {
                return false;
            }
            if (!CanLink(links[i], self))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The magnification bits are written first so they are already in place when SetBlobFromShape
    /// fills the blob from the shape; returns the same blob pointer.
    /// </summary>
    internal static unsafe global::PelneVex.Blob* InitializeBlob(global::PelneVex.Blob* blob, global::PelneVex.Shape* shape, int magnificationBits)
    {
        *(int*)((byte*)blob + BlobMagnificationBitsOffset) = magnificationBits;
        SetBlobFromShape(blob, shape);
        return blob;
    }

    internal static unsafe void* DestroyBlobsFinder(global::PelneVex.BlobsFinder* finder, uint flags)
    {
        FreeBlobsFinderBuffers(finder);
        if ((flags & 1u) != 0u)
        {
            delete(finder);
        }
        return finder;
    }

    /// <summary>
    /// Sets up an empty finder with no buffers: current, shape count, max shapes and the shape
    /// buffer pointer are cleared, while the blobs pointer, work buffer, blob count and size limits
    /// keep whatever the memory held.
    /// </summary>
    internal static unsafe global::PelneVex.BlobsFinder* InitializeBlobsFinder(global::PelneVex.BlobsFinder* finder)
    {
        int* fields = (int*)finder;
        fields[FinderCurrentIndex] = 0;
        fields[FinderShapeCountIndex] = 0;
        fields[FinderMaxShapesIndex] = 0;
        ((void**)finder)[FinderShapeBufferIndex] = null;
        return finder;
    }

    /// <summary>
    /// Allocates the shape and blob arrays for maxShapes entries; the work buffer stays null, so
    /// Threshold needs the width-and-height overload.
    /// </summary>
    internal static unsafe global::PelneVex.BlobsFinder* InitializeBlobsFinder(global::PelneVex.BlobsFinder* finder, int maxShapes)
    {
        ((int*)finder)[FinderCurrentIndex] = 0;
        AllocateBlobsFinder(finder, maxShapes);
        return finder;
    }

    /// <summary>
    /// Full set-up for thresholding: allocates the arrays, records the image size and allocates a
    /// work buffer for it.
    /// </summary>
    internal static unsafe global::PelneVex.BlobsFinder* InitializeBlobsFinder(global::PelneVex.BlobsFinder* finder, int maxShapes, int width, int height)
    {
        int* fields = (int*)finder;
        fields[FinderCurrentIndex] = 0;
        // AllocateBlobsFinder nulls the work buffer slot, so the work buffer allocation has to
        // come after this call.
        AllocateBlobsFinder(finder, maxShapes);
        fields[FinderWidthIndex] = width;
        fields[FinderHeightIndex] = height;
        ((void**)finder)[FinderWorkBufferIndex] = @new((uint)(width * height * 3));
        return finder;
    }

    /// <summary>
    /// Allocates two arrays of maxShapes pointers, one for shapes and one for blobs, e.g. 100
    /// shapes on 8-byte pointers gives 800 bytes each, and resets both counts and the size limits.
    /// </summary>
    internal static unsafe void AllocateBlobsFinder(global::PelneVex.BlobsFinder* finder, int maxShapes)
    {
        int* fields = (int*)finder;
        void** pointers = (void**)finder;
        fields[FinderMaxShapesIndex] = maxShapes;
        fields[FinderBlobCountIndex] = 0;
        fields[FinderShapeCountIndex] = 0;
        // Sized by sizeof(void*), so the arrays hold pointers of the platform's width.
        uint size = (uint)(maxShapes * sizeof(void*));
        pointers[FinderShapeBufferIndex] = @new(size);
        pointers[FinderBlobsIndex] = @new(size);
        fields[FinderMinSizeIndex] = 0;
        // Minimum 0 and maximum int.MaxValue let every blob size through until SetSizeLimits
        // narrows them.
        fields[FinderMaxSizeIndex] = int.MaxValue;
        pointers[FinderWorkBufferIndex] = null;
    }

    /// <summary>
    /// Turns greyBuff into a two-level image in place, using a step equal to the width, so rows
    /// must be tightly packed. The first pass copies greyBuff into the work buffer with pixels
    /// below level set to 0; the second copies back with pixels above level - 1 set to 255. With
    /// level 128, 127 becomes 0 while 128 and 200 become 255. With level 0 the second threshold is
    /// (byte)(-1) = 255, which no pixel exceeds, so the image comes back unchanged.
    /// </summary>
    internal static unsafe global::IppStatus Threshold(global::PelneVex.BlobsFinder* finder, byte* greyBuff, int level)
    {
        int* fields = (int*)finder;
        // The width and height ints at slots 12 and 13 are read as one IppiSize.
        global::IppiSize* size = (global::IppiSize*)(fields + FinderWidthIndex);
        byte* workBuffer = (byte*)((void**)finder)[FinderWorkBufferIndex];
        int cx = fields[FinderWidthIndex];
        ippiThreshold_LTVal_8u_C1R(greyBuff, cx, workBuffer, cx, *size, (byte)level, 0);
        int cx2 = fields[FinderWidthIndex];
        return ippiThreshold_GTVal_8u_C1R(workBuffer, cx2, greyBuff, cx2, *size, (byte)(level - 1), 255);
    }

    /// <summary>
    /// Converts tightly packed RGB pixels (step width * 3) into greyBuff and then thresholds it; a
    /// null rgb24Pixels means greyBuff already holds the grey image, and a failed conversion
    /// returns its status without thresholding.
    /// </summary>
    internal static unsafe global::IppStatus Threshold(global::PelneVex.BlobsFinder* finder, byte* rgb24Pixels, byte* greyBuff, int level)
    {
        if (rgb24Pixels != null)
        {
            int* fields = (int*)finder;
            int cx = fields[FinderWidthIndex];
            global::IppStatus result = ippiRGBToGray_8u_C3C1R(rgb24Pixels, cx * 3, greyBuff, cx, *(global::IppiSize*)(fields + FinderWidthIndex));
            // A status of 0 means the conversion succeeded; anything else is passed back to the
            // caller.
            if ((int)result != 0)
            {
                return result;
            }
        }
        return Threshold(finder, greyBuff, level);
    }

    /// <summary>
    /// Stores both limits as ints, so a value above int.MaxValue turns negative, e.g. uint.MaxValue
    /// becomes -1.
    /// </summary>
    internal static unsafe void SetSizeLimits(global::PelneVex.BlobsFinder* finder, uint minSize, uint maxSize)
    {
        int* fields = (int*)finder;
        fields[FinderMinSizeIndex] = (int)minSize;
        fields[FinderMaxSizeIndex] = (int)maxSize;
    }

    /// <summary>
    /// Returns the blob array from pointer slot 0, which holds up to maxShapes entries; the number
    /// in use is kept in the blob count slot.
    /// </summary>
    internal static unsafe global::PelneVex.Blob** GetBlobs(global::PelneVex.BlobsFinder* finder)
    {
        return (global::PelneVex.Blob**)((void**)finder)[FinderBlobsIndex];
    }

    /// <summary>
    /// Treats each segment as three shorts: row, first column and last column. Two segments are
    /// connected only when seg1 lies exactly one row below seg2 and their column ranges overlap,
    /// ends included; swapping the arguments gives false for the same pair.
    /// </summary>
    internal static unsafe bool AreSegmentsConnected(global::PelneVex.BlobsFinder* finder, global::PelneVex.SegmentH* seg1, global::PelneVex.SegmentH* seg2)
    {
        short* first = (short*)seg1;
        short* second = (short*)seg2;
        // Any other row difference, including equal rows, returns false without looking at the
        // columns.
        if (first[0] == second[0] + 1)
        {
            short end1 = first[2];
            short start2 = second[1];
            // The overlap test tries four cases in turn: seg1's end inside seg2, seg1's start
            // inside seg2, seg2's end inside seg1 and seg2's start inside seg1; any one of them is
            // enough. For seg1 3..7 and seg2 7..10, the end 7 lies in 7..10, so touching at one
            // column counts; seg2 8..10 fails all four and returns false.
            if (end1 < start2 || end1 > second[2])
            {
                short start1 = first[1];
                if (start1 < start2 || start1 > second[2])
                {
                    short end2 = second[2];
                    if ((end2 < start1 || end2 > end1) && (start2 < start1 || start2 > end1))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes a run-length line to the debug output: a negative control byte b means the next byte
    /// repeats 1 - b times, and a control byte b of 0 or more means b + 1 literal bytes follow.
    /// </summary>
    internal static unsafe void DumpRle(byte* rle, int rleLength)
    {
        global::System.Diagnostics.Debug.WriteLine("New line RLE");
        int i = 0;
        while (i < rleLength)
        {
            sbyte b = (sbyte)rle[i];
            if (b < 0)
            {
                // For example, control byte -2 followed by 7 prints "RLE: 3 * 7", and the walk
                // moves past both bytes.
                global::System.Diagnostics.Debug.WriteLine("RLE: " + (1 - b) + " * " + rle[i + 1]);
                i += 2;
            }
            else
            {
                // Control byte 2 means three literal bytes follow, and each one is printed.
                int count = b + 1;
                global::System.Diagnostics.Debug.Write("LR of " + count + " bytes:");
                i++;
                for (int j = count; j > 0; j--)
                {
                    byte b2 = rle[i++];
                    global::System.Diagnostics.Debug.Write(" " + b2);
                }
                global::System.Diagnostics.Debug.WriteLine("");
            }
        }
    }

    /// <summary>
    /// Copies length bytes from native memory into a managed array and writes them to filename;
    /// File.Create replaces any existing file, and a length of 0 leaves an empty file.
    /// </summary>
    internal static unsafe void WriteFile(string filename, byte* data, int length)
    {
        byte[] array = new byte[length];
        global::System.Runtime.InteropServices.Marshal.Copy(new global::System.IntPtr(data), array, 0, length);
        var fileStream = global::System.IO.File.Create(filename);
        fileStream.Write(array, 0, length);
        fileStream.Close();
    }

    /// <summary>
    /// Thin wrapper that forwards to MessageBoxW and returns the button result.
    /// </summary>
    internal static unsafe int MessageBox(global::DraleTix.HWND__* hWnd, char* lpText, char* lpCaption, uint uType) => MessageBoxW(hWnd, lpText, lpCaption, uType);

    /// <summary>
    /// Checks only the counts: a destination size of 0, or one larger than cchMax, gives a negative
    /// failure code, and any other size gives 0.
    /// </summary>
    internal static unsafe int ValidateDestination(char* pszDest, uint cchDest, uint cchMax)
    {
        int result = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }

    /// <summary>
    /// Formats into pszDest with at most cchDest - 1 characters, always leaving a terminated
    /// string. cchDest must be at least 1, since with 0 the expression cchDest - 1 wraps to
    /// uint.MaxValue. The resulting length goes to pcchNewDestLength when it is given.
    /// </summary>
    internal static unsafe int FormatString(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszFormat, sbyte* argList)
    {
        uint limit = cchDest - 1;
        int written = _vsnwprintf(pszDest, limit, pszFormat, argList);
        uint length;
        int result = 0;
        // A negative or too-large count means the output did not fit. With cchDest 10, a
        // 12-character result is cut to 9 characters, terminated at index 9, and reported with a
        // failure code.
        if (written < 0 || (uint)written > limit)
        {
            pszDest[limit] = '\0';
            length = limit;
            result = -2147024774;
        }
        else
        {
            // With exactly 9 characters the formatter has written no terminator, so one is placed
            // at index 9 and the result still counts as success.
            if (written == (int)limit)
            {
                pszDest[limit] = '\0';
                length = limit;
            }
            else
            {
                // With a shorter output, e.g. "hello", the length is the returned count 5.
                length = (uint)written;
            }
        }
        if (pcchNewDestLength != null)
        {
            *pcchNewDestLength = length;
        }
        return result;
    }

    /// <summary>
    /// Fills _N characters starting at _S with _C and returns the starting pointer; with _N of 0
    /// nothing is written.
    /// </summary>
    internal static unsafe char* wmemset(char* _S, char _C, uint _N)
    {
        char* result = _S;
        for (; _N > 0; _N--)
        {
            *_S = _C;
            _S++;
        }
        return result;
    }

    /// <summary>
    /// Maps a CV_Bayer conversion code to the IPP grid layout passed to ippiCFAToRGB_8u_C1C3R; the
    /// mapping is not name for name (BG2BGR gives RGGB, RG2BGR gives BGGR), and codes not listed
    /// fall back to BGGR.
    /// </summary>
    internal static global::IppiBayerGrid GetBayerGrid(global::PelneVex.CV_Bayer code)
    {
        global::IppiBayerGrid result = global::IppiBayerGrid.BGGR;
        switch (code)
        {
            case global::PelneVex.CV_Bayer.BG2BGR:
                result = global::IppiBayerGrid.RGGB;
                break;
            case global::PelneVex.CV_Bayer.GB2BGR:
                result = global::IppiBayerGrid.GRBG;
                break;
            case global::PelneVex.CV_Bayer.RG2BGR:
                result = global::IppiBayerGrid.BGGR;
                break;
            case global::PelneVex.CV_Bayer.GR2BGR:
                result = global::IppiBayerGrid.GBRG;
                break;
        }
        return result;
    }

    /// <summary>
    /// Fixed-point luma: the weights are divided by 256 with +128 for rounding (+ binds tighter
    /// than &gt;&gt;), then 16 is added. White (255, 255, 255) gives 220 * 255 + 128 = 56228, and
    /// 56228 &gt;&gt; 8 = 219, plus 16 is 235; black gives 16. The sbyte store keeps the low 8
    /// bits, so a byte reader sees 235.
    /// </summary>
    internal static unsafe void RGBtoY(byte* dst, ushort r, ushort g, ushort b) => *(sbyte*)dst = (sbyte)((b * 25 + (g * 129 + r * 66) + 128 >> 8) + 16);

    /// <summary>
    /// Blue-difference chroma centred on 128: any grey gives 0 before the offset, so 128. Pure blue
    /// gives (28560 + 128) &gt;&gt; 8 = 112, so 240. Negative sums use arithmetic shift, which
    /// rounds toward minus infinity: pure red gives -9562 &gt;&gt; 8 = -38, so 90.
    /// </summary>
    internal static unsafe void RGBtoU(byte* dst, ushort r, ushort g, ushort b) => *(sbyte*)dst = (sbyte)((b * 112 - g * 74 - r * 38 + 128 >> 8) + 128);

    /// <summary>
    /// Red-difference chroma centred on 128: pure red gives (28560 + 128) &gt;&gt; 8 = 112, so 240,
    /// and any grey gives 128.
    /// </summary>
    internal static unsafe void RGBtoV(byte* dst, ushort r, ushort g, ushort b) => *(sbyte*)dst = (sbyte)((r * 112 - g * 94 - b * 18 + 128 >> 8) + 128);

    /// <summary>
    /// uint.MaxValue in __native_dllmain_reason means no DllMain call is in progress.
    /// </summary>
    internal static bool IsInDllMain() => __native_dllmain_reason != uint.MaxValue;

    /// <summary>
    /// Reason 1 is the process-attach notification of DllMain.
    /// </summary>
    internal static bool IsInProcessAttach() => __native_dllmain_reason == 1u;

    /// <summary>
    /// Reason 0 is the process-detach notification of DllMain.
    /// </summary>
    internal static bool IsInProcessDetach() => __native_dllmain_reason == 0u;

    /// <summary>
    /// False during process attach and process detach, when DllMain is running for those events.
    /// </summary>
    internal static bool IsSafeForManagedCode() => __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;

    /// <summary>
    /// Throws a CompoundException carrying the primary load failure and the failure that happened
    /// while cleaning up after it.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(global::System.Exception innerException, global::System.Exception nestedException) => throw new global::PelneVex.Runtime.CompoundException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);

    internal static void ThrowModuleLoadException(string errorMessage) => throw new global::PelneVex.Runtime.ModuleLoadException(errorMessage);

    internal static void ThrowModuleLoadException(string errorMessage, global::System.Exception innerException) => throw new global::PelneVex.Runtime.ModuleLoadException(errorMessage, innerException);

    /// <summary>
    /// Registers the handler with the shared UnloadHandlerStack instance; RegisterDomainUnload uses
    /// it for DomainUnload.
    /// </summary>
    internal static void AddUnloadHandler(global::System.EventHandler handler) => global::PelneVex.Runtime.UnloadHandlerStack.Instance.Register(handler);

    /// <summary>
    /// Reads the 16 bytes in GUID layout (a 4-byte field, two 2-byte fields in native byte order,
    /// then 8 single bytes) and builds the matching System.Guid.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe global::System.Guid ToGuid(global::_GUID* guid)
    {
        byte* bytes = (byte*)guid;
        return new global::System.Guid(*(uint*)bytes, *(ushort*)(bytes + 4), *(ushort*)(bytes + 6), bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
    }

    /// <summary>
    /// Ignores cookie and returns 0.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe int KeepAliveCallback(void* cookie)
    {
        global::System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when the per-process part exists but has not run, or when the native part exists, has
    /// not run, and native start-up has not begun (state 0).
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static bool NeedsInitialization() => (HasPerProcess() && !perProcessInitialized) || (HasNative() && !nativeInitialized && __native_startup_state == 0);

    /// <summary>
    /// Uninitialization is needed only once the default domain has been entered.
    /// </summary>
    internal static bool NeedsUninitialization() => defaultDomainEntered;

    /// <summary>
    /// With this at 0, DomainUnload returns without doing anything.
    /// </summary>
    internal static void ResetDomainInitialized()
    {
        domainInitialized = 0;
    }

    /// <summary>
    /// Putting this back to 0 lets DomainUnload run its work again.
    /// </summary>
    internal static void ResetUnloadStarted()
    {
        unloadStarted = 0;
    }

    internal static void ResetInitializedFlag()
    {
        initializedFlag = false;
    }

    internal static void ResetProcessState()
    {
        processState = default(global::PelneVex.Runtime.Progress.State);
    }

    internal static void ResetVtablesState()
    {
        vtablesState = default(global::PelneVex.Runtime.Progress.State);
    }

    internal static void ResetDomainState()
    {
        domainState = default(global::PelneVex.Runtime.Progress.State);
    }

    internal static void ResetNativeState()
    {
        nativeState = default(global::PelneVex.Runtime.Progress.State);
    }

    /// <summary>
    /// Sets the failure message before entering the default domain, so if EnterDefaultDomain
    /// throws, InitializeModule reports this stage; the module's first field is taken as the
    /// message handle.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static unsafe void InitializeDefaultDomain(global::PelneVex.Runtime.LanguageSupport* module)
    {
        SetHandleMessage((gcroot<string>*)module, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        EnterDefaultDomain();
    }

    /// <summary>
    /// Like InitializeDefaultDomain, it records a stage message first so a failure while
    /// registering DomainUnload is reported with that message.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void RegisterDomainUnload(global::PelneVex.Runtime.LanguageSupport* module)
    {
        SetHandleMessage((gcroot<string>*)module, "The C++ module failed to load during registration for the unload events.\n");
        AddUnloadHandler(DomainUnload);
    }

    [System.Security.SecurityCritical]
    internal static void RunAppExitCallbacks() => _app_exit_callback();

    /// <summary>
    /// Runs the exit callbacks and clears the per-process flag; the C runtime is shut down with
    /// _cexit only if the module constructor started it, and the startup state goes back to 0 so
    /// NeedsInitialization can report true again. Always returns 0.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static unsafe int OnDefaultDomainExit(void* cookie)
    {
        _exit_callback();
        perProcessInitialized = false;
        if (nativeInitializedByModuleConstructor)
        {
            _cexit();
            __native_startup_state = 0;
            nativeInitializedByModuleConstructor = false;
        }
        nativeInitialized = false;
        return 0;
    }

    /// <summary>
    /// Runs at most once per domain. The Exchange on unloadStarted comes before the decrement, so a
    /// repeated or concurrent unload event cannot decrement domainCount twice. With two domains
    /// loaded, the first unload takes the count from 2 to 1 and only runs the exit callbacks; the
    /// second takes it to 0 and also uninitializes the default domain, after the callbacks.
    /// </summary>
    [System.Security.SecurityCritical, System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success), System.Runtime.ConstrainedExecution.PrePrepareMethod]
    internal static void DomainUnload(object source, global::System.EventArgs arguments)
    {
        if (domainInitialized == 0 || global::System.Threading.Interlocked.Exchange(ref unloadStarted, 1) != 0)
        {
            return;
        }
        bool flag = global::System.Threading.Interlocked.Decrement(ref domainCount) == 0;
        RunAppExitCallbacks();
        if (flag)
        {
            UninitializeDefaultDomain();
        }
    }

    /// <summary>
    /// Undoes the domain count increment made in InitializeModule and runs the same exit path as
    /// DomainUnload; any failure here is thrown again together with the original load failure.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical, System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void CleanupAfterFailure(global::PelneVex.Runtime.LanguageSupport* module, global::System.Exception innerException)
    {
        try
        {
            bool flag = global::System.Threading.Interlocked.Decrement(ref domainCount) == 0;
            RunAppExitCallbacks();
            if (flag)
            {
                UninitializeDefaultDomain();
            }
        }
        catch (global::System.Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            // Catches throwables that are not System.Exception, so the nested exception is
            // reported as null.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// The module's first field serves as a gcroot&lt;string&gt;, and a fresh handle is placed
    /// there before any SetHandleMessage call.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static unsafe global::PelneVex.Runtime.LanguageSupport* InitializeModuleState(global::PelneVex.Runtime.LanguageSupport* module)
    {
        AllocateHandle((gcroot<string>*)module);
        return module;
    }

    /// <summary>
    /// Frees the message handle from InitializeModuleState; the module must not be used for
    /// messages afterwards.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static unsafe void ReleaseModuleState(global::PelneVex.Runtime.LanguageSupport* module)
    {
        FreeHandle((gcroot<string>*)module);
    }

    /// <summary>
    /// Loads the module inside a constrained region and turns any failure into a
    /// ModuleLoadException with the stage message that was current when it failed.
    /// </summary>
    [System.Security.SecurityCritical, System.Runtime.ConstrainedExecution.ReliabilityContract(global::System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, global::System.Runtime.ConstrainedExecution.Cer.Success), System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void InitializeModule(global::PelneVex.Runtime.LanguageSupport* module)
    {
        bool incremented = false;
        global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleMessage((gcroot<string>*)module, "The C++ module failed to load.\n");
            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // The increment sits in the finally of an empty try, which a thread abort cannot
                // interrupt, so incremented is true exactly when domainCount was raised and the
                // catch blocks decrement only then.
                global::System.Threading.Interlocked.Increment(ref domainCount);
                incremented = true;
            }
            InitializeDomain(module);
        }
        catch (global::System.Exception ex)
        {
            if (incremented)
            {
                CleanupAfterFailure(module, ex);
            }
            // The message is read at catch time, so whichever stage last set it is the one
            // reported.
            ThrowModuleLoadException(GetHandleMessage((gcroot<string>*)module), ex);
        }
        catch
        {
            if (incremented)
            {
                CleanupAfterFailure(module, null);
            }
            ThrowModuleLoadException(GetHandleMessage((gcroot<string>*)module), null);
        }
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its IntPtr in the first
    /// pointer-sized slot of handle; this has to run before SetHandleMessage, GetHandleMessage or
    /// FreeHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<string>* AllocateHandle(gcroot<string>* handle)
    {
        global::System.IntPtr pointer = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(global::System.Runtime.InteropServices.GCHandle.Alloc(null));
        *(void**)handle = pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Frees the GCHandle and nulls the slot; a second call finds a null slot, which
    /// GCHandle.FromIntPtr rejects.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(gcroot<string>* handle)
    {
        global::System.Runtime.InteropServices.GCHandle gcHandle = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(*(void**)handle));
        gcHandle.Free();
        *(void**)handle = null;
    }

    /// <summary>
    /// Replaces the handle's target with t and returns the same pointer.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<string>* SetHandleMessage(gcroot<string>* handle, string t)
    {
        global::System.Runtime.InteropServices.GCHandle gcHandle = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(*(void**)handle));
        gcHandle.Target = t;
        return handle;
    }

    /// <summary>
    /// Returns the current target, which is null until SetHandleMessage runs.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe string GetHandleMessage(gcroot<string>* handle)
    {
        global::System.Runtime.InteropServices.GCHandle gcHandle = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(*(void**)handle));
        return (string)gcHandle.Target;
    }

    /// <summary>
    /// Returns the lock's GCHandle boxed as a ValueType, or null when no lock exists.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe global::System.ValueType GetLockHandle()
    {
        if (lockHandle != null)
        {
            return global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(lockHandle));
        }
        return null;
    }

    /// <summary>
    /// Clears the stored handle pointer and lets AllocateLockHandle store a new one for value.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void SetLockObject(object value)
    {
        lockHandle = null;
        AllocateLockHandle(value);
    }

    /// <summary>
    /// Depends on GetLockObject returning null when no lock exists.
    /// </summary>
    [System.Security.SecuritySafeCritical, System.Diagnostics.DebuggerStepThrough]
    internal static bool IsLockCreated() => GetLockObject() != null;

    /// <summary>
    /// The first reference creates the lock object and resets the count to 0 before the increment,
    /// so the count becomes 1; calling CreateLock twice gives 2, and the lock is freed only at the
    /// second ReleaseLock.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static void AddLockReference()
    {
        if (!IsLockCreated())
        {
            SetLockObject(new object());
            lockRefCount = 0;
        }
        lockRefCount++;
    }

    /// <summary>
    /// Frees the lock handle when the count reaches 0; a call with no earlier reference takes the
    /// count to -1 and frees nothing.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static void RemoveLockReference()
    {
        lockRefCount--;
        if (lockRefCount == 0)
        {
            FreeLockHandle();
        }
    }

    /// <summary>
    /// The lock must already exist; Monitor.Enter throws ArgumentNullException if no lock object is
    /// present.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static void EnterLock()
    {
        global::System.Threading.Monitor.Enter(GetLockObject());
    }

    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static void ExitLock()
    {
        global::System.Threading.Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Enters the lock only when it exists and reports whether it did; _atexit_helper uses this, so
    /// without CreateLock no callback is added.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (IsLockCreated())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Leaves the lock only when it exists; _atexit_helper calls it in a finally so the lock is
    /// released on every path.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (IsLockCreated())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Adds a reference and reports whether a lock object now exists.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static bool CreateLock()
    {
        AddLockReference();
        return IsLockCreated();
    }

    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        RemoveLockReference();
    }

    /// <summary>
    /// Appends func to an exit list whose begin and end are stored encoded, growing the block when
    /// it is full. Returns 0 once func is stored, or -1 when func is null, when no lock exists, or
    /// when memory runs out.
    /// </summary>
    [System.Security.SecurityCritical]
    internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        bool flag = true;
        delegate*<void> added = null;
        if (func == null)
        {
            return -1;
        }
        if (TryEnterLock() == flag)
        {
            try
            {
                try
                {
                    // Both ends are decoded on every call because they are stored only in encoded
                    // form.
                    delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
                    delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
                    // Bytes in use; each entry is counted as 4 bytes, so used >> 2 is the entry
                    // count.
                    int used = (int)((byte*)end - (byte*)begin);
                    // Full when the entries in use reach the capacity: with capacity 32 and 32
                    // entries, 31 < 32, so the list grows.
                    if (*__pexit_list_size - 1u < (uint)used >> 2)
                    {
                        try
                        {
                            // Grows by the current byte size, up to 2048 bytes: 32 entries (128
                            // bytes) grow to 256 bytes, while 1000 entries (4000 bytes) grow to
                            // 6048.
                            uint bytes = *__pexit_list_size * 4;
                            uint grow;
                            if (bytes < 2048u)
                            {
                                grow = bytes;
                            }
                            else
                            {
                                grow = 2048u;
                            }
                            global::System.IntPtr grown = global::System.Runtime.InteropServices.Marshal.ReAllocHGlobal(new global::System.IntPtr(begin), new global::System.IntPtr((int)(bytes + grow)));
                            // end is rebuilt from the new block before begin is replaced, because
                            // ReAllocHGlobal may move the block.
                            end = (delegate*<void>*)((byte*)grown.ToPointer() + used);
                            begin = (delegate*<void>*)grown.ToPointer();
                            uint count = *__pexit_list_size;
                            uint increment;
                            // The capacity grows by the same amount in entries, at most 512: 32
                            // becomes 64 and 1000 becomes 1512, which matches 6048 / 4.
                            if (512u < count)
                            {
                                increment = 512u;
                            }
                            else
                            {
                                increment = count;
                            }
                            *__pexit_list_size = count + increment;
                        }
                        catch (global::System.OutOfMemoryException)
                        {
                            // If the larger growth fails, the block grows by just 2 entries (8
                            // bytes), e.g. capacity 32 becomes 34; if this also fails, the outer
                            // catch leaves added null and the call returns -1.
                            long offset = (byte*)end - (byte*)begin;
                            global::System.IntPtr grown = global::System.Runtime.InteropServices.Marshal.ReAllocHGlobal(new global::System.IntPtr(begin), new global::System.IntPtr((int)(*__pexit_list_size * 4 + 8)));
                            end = (delegate*<void>*)((byte*)grown.ToPointer() + offset);
                            begin = (delegate*<void>*)grown.ToPointer();
                            *__pexit_list_size += 2;
                        }
                    }
                    *end = func;
                    end++;
                    added = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
                    *__ponexitend_e = (delegate*<void>*)EncodePointer(end);
                }
                catch (global::System.OutOfMemoryException)
                {
                }
            }
            finally
            {
                // Released on every path, including out-of-memory, since the lock was taken by
                // TryEnterLock above.
                TryExitLock();
            }
        }
        return added != null ? 0 : -1;
    }

    /// <summary>
    /// Creates the lock and a 128-byte exit list of 32 entries whose begin and end are stored
    /// encoded and equal while empty; returns 1 only when the lock exists.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (CreateLock() == flag)
        {
            global::System.IntPtr value = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            exitListBegin = (delegate*<void>*)EncodePointer(value.ToPointer());
            exitListEnd = exitListBegin;
            exitListCapacity = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same set-up for the per-domain exit list, but it returns 1 whether or not the lock was
    /// created.
    /// </summary>
    [System.Security.SecurityCritical, System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (CreateLock() == flag)
        {
            global::System.IntPtr value = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(value.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }
        return 1;
    }

    /// <summary>
    /// Returns the handle of the module that contains the ThisModule type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static global::System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(global::PelneVex.Runtime.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Takes the pointer value as a metadata method token, resolves it in this module and returns
    /// the native entry point of that method.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough, System.Security.SecurityCritical]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        global::System.IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
