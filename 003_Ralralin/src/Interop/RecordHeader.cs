/*
 * Packs two 16-bit fields and a 32-bit Length into an 8-byte header.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralralin.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct RecordHeader
    {
        public Int16 Type;

        public Int16 Version;

        public int Length;

    };

}
