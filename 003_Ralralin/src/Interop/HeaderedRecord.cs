/*
 * Places Count and Offset after an 8-byte RecordHeader, making 16 packed bytes.
 */
using System.Runtime.InteropServices;

namespace Ralralin.Interop
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct HeaderedRecord
    {
       RecordHeader header;
       public int Count;
       public int Offset;
    }

}
