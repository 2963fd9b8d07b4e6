/*
 * Packs four 32-bit edge coordinates into 16 bytes, the int counterpart of ShortRect.
 */
using System.Runtime.InteropServices;

namespace Ralralin.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct IntRect
    {
        public int Left;

        public int Top;

        public int Right;

        public int Bottom;
    };

}
