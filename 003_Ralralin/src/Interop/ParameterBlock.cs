/*
 * Lays out fourteen 32-bit values as one packed 56-byte block, and their field order alone sets
 * each native offset, from Param1 at byte 0 to Param14 at byte 52.
 */
using System.Runtime.InteropServices;

namespace Ralralin.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct ParameterBlock
    {
        public int Param1;

        public int Param2;

        public int Param3;

        public int Param4;

        public int Param5;

        public int Param6;

        public int Param7;

        public int Param8;

        public int Param9;

        public int Param10;

        public int Param11;

        public int Param12;

        public int Param13;

        public int Param14;
    };

}
