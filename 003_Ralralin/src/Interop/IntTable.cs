/*
 * Marshals a count followed by an inline array of 244 ints, 980 bytes in all.
 */
using System.Runtime.InteropServices;

namespace Ralralin.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct IntTable
    {
        public int Count;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 244)]
        public int[] Values;
    };

}
