/*
 * Packs four 16-bit edge coordinates into 8 bytes, the type embedded as CameraSettings.Roi.
 */
using System.Runtime.InteropServices;

namespace Ralralin.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct ShortRect
    {
        public short Left;

        public short Top;

        public short Right;

        public short Bottom;
    };

}
