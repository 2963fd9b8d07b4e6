/*
 * Lays out a 56-byte camera settings block field by field with no padding, so it can be marshalled
 * directly to and from native memory.
 */
using System;
using System.Runtime.InteropServices;


namespace Ralralin.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct CameraSettings
    {
        public int Width;

        public int Height;

        public int Stride;

        /// <summary>
        /// Because Pack = 1, these two shorts sit directly before OffsetX with no alignment gap.
        /// </summary>
        public short BinningX;

        public short BinningY;

        public int OffsetX;

        public int OffsetY;

        public int Exposure;

        public int Gain;

        public int FrameRate;

        public int Trigger;

        public int PixelFormat;

        public int Flags;

        public ShortRect Roi;
    };

}
