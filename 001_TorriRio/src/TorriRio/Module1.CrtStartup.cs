internal partial class Module1
{
    // State of the C++ runtime start-up code (mstartup): what the module has initialised.
    internal static bool perProcessInitialized;                // per-process part initialised
    internal static bool defaultDomainEntered;                 // default domain entered
    internal static bool nativeInitialized;                    // native part initialised
    internal static bool nativeInitializedByModuleConstructor; // native part initialised from the module constructor
    internal static int domainCount;                           // application domains using the module
    internal static uint exitListCapacity;                     // capacity of the per-process exit list
    internal static unsafe delegate*<void>* exitListBegin;     // per-process exit list, begin (encoded)
    internal static unsafe delegate*<void>* exitListEnd;       // per-process exit list, end (encoded)
    internal static int __native_startup_state;
    internal static uint __native_dllmain_reason = uint.MaxValue;

    // This managed build has neither per-process nor native initialisers.
    internal static bool HasPerProcess() => false;

    internal static bool HasNative() => false;

    internal static void EnterDefaultDomain()
    {
        defaultDomainEntered = true;
    }

    internal static unsafe void InitializeDomain(global::PelneVex.Runtime.LanguageSupport* module)
    {
        // Default-domain initialisation is conditional, but unload registration and
        // domainInitialized happen on every call.
        if (NeedsInitialization())
        {
            InitializeDefaultDomain(module);
        }
        RegisterDomainUnload(module);
        domainInitialized = 1;
    }

    internal static unsafe void UninitializeDefaultDomain()
    {
        if (NeedsUninitialization())
        {
            // The exit callbacks run before the entered flag is cleared.
            OnDefaultDomainExit(null);
            defaultDomainEntered = false;
        }
    }

    internal static unsafe void AllocateLockHandle(object value)
    {
        // The handle keeps the value alive until FreeLockHandle frees it.
        lockHandle = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(global::System.Runtime.InteropServices.GCHandle.Alloc(value)).ToPointer();
    }

    internal static unsafe object GetLockObject()
    {
        // This is null before allocation and after FreeLockHandle.
        if (lockHandle == null)
        {
            return null;
        }
        return global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(lockHandle)).Target;
    }

    internal static unsafe void FreeLockHandle()
    {
        if (lockHandle != null)
        {
            global::System.Runtime.InteropServices.GCHandle.FromIntPtr(new global::System.IntPtr(lockHandle)).Free();
            // Nulling the handle makes a second call do nothing.
            lockHandle = null;
        }
    }

    internal static unsafe void _app_exit_callback() => RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);

    internal static unsafe void _exit_callback() => RunExitList(ref exitListBegin, ref exitListEnd);

    /// <summary>Calls the registered exit functions, last registered first, and frees the list.</summary>
    private static unsafe void RunExitList(ref delegate*<void>* begin, ref delegate*<void>* end)
    {
        if (begin == null)
        {
            return;
        }
        // The list bounds are stored encoded and must be decoded before use.
        delegate*<void>* first = (delegate*<void>*)DecodePointer(begin);
        delegate*<void>* last = (delegate*<void>*)DecodePointer(end);
        // end is one past the last entry, so the pre-decrement makes the walk run last registered
        // first; null entries are skipped.
        while (--last >= first)
        {
            if (*last != null)
            {
                (*last)();
            }
        }
        // Nulling begin makes a second run return at once, without freeing the list again.
        global::System.Runtime.InteropServices.Marshal.FreeHGlobal(new global::System.IntPtr(first));
        begin = null;
        end = null;
    }

    /// <summary>FreeMediaType of the DirectShow base classes: frees the format block and the unknown.</summary>
    internal static unsafe void FreeMediaType(global::_AMMediaType* pmt)
    {
        // A non-zero cbFormat is what marks pbFormat as owned and in need of freeing.
        if (pmt->cbFormat != 0)
        {
            CoTaskMemFree(pmt->pbFormat);
            pmt->cbFormat = 0;
            pmt->pbFormat = null;
        }
        if (pmt->pUnk != global::System.IntPtr.Zero)
        {
            // This releases the media type's reference and clears it, so a second call releases
            // nothing.
            global::System.Runtime.InteropServices.Marshal.Release(pmt->pUnk);
            pmt->pUnk = global::System.IntPtr.Zero;
        }
    }

    /// <summary>Blob constructor body: centre and size of the shape, scaled by 2^magnificationBits.</summary>
    internal static unsafe void SetBlobFromShape(global::PelneVex.Blob* blob, global::PelneVex.Shape* shape)
    {
        int area = shape->area;
        int bits = blob->magnificationBits;
        // Adding area/2 rounds to nearest. For example, sumX 30, area 4, 4 bits: (480+2)/4 = 120,
        // which is 7.5 * 16. area must not be 0.
        blob->x = (int)(((shape->sumX << bits) + (area >> 1)) / area);
        blob->y = (int)(((shape->sumY << bits) + (area >> 1)) / area);
        blob->size = area;
    }

    /// <summary>The blob finder's destructor body: frees its blob, shape and work buffers.</summary>
    internal static unsafe void FreeBlobsFinderBuffers(global::PelneVex.BlobsFinder* finder)
    {
        void** pointers = (void**)finder;
        // Only these three slots are freed; each is nulled, so a second call frees nothing twice.
        int[] buffers = { FinderBlobsIndex, FinderShapeBufferIndex, FinderWorkBufferIndex };
        foreach (int index in buffers)
        {
            if (pointers[index] != null)
            {
                delete(pointers[index]);
                pointers[index] = null;
            }
        }
    }
}
