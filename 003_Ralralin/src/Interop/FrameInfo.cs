/*
 * Lays out an 18-byte packed frame descriptor: DataOffset and DataSize are 32-bit, while Width,
 * Height and Depth are 16-bit.
 */
using System;
using System.Runtime.InteropServices;


namespace Ralralin.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct FrameInfo
    {

        public Int16 Kind;

        public Int16 Version;

        public int DataOffset;

        public int DataSize;

        public Int16 Width;

        public Int16 Height;

        public Int16 Depth;

    };

}
