/*
 * Blob position, with size and num stored as short; the cast drops high bits, so 40000 becomes
 * -25536.
 */
namespace PelneVex
{
    public struct Target
    {
        public int x, y;
        public short size, num;
        // surface => size
        public Target(int x, int y, int num, int size)
        {
            this.x = x;
            this.y = y;
            this.size = (short)size;
            this.num = (short)num;
        }
    }
}
