using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace EmbeddedRsrc
{
    /// <summary>
    /// The program's image and icon files are not in the repository: every holder of art (Properties.Resources and
    /// the others) hands out a blank, transparent picture of the size the missing one had, made here.
    /// An <c>Art</c> value is for the few names used both as an image and as an icon.
    /// </summary>
    internal sealed class Art
    {
        private readonly int size;

        public Art(int size)
        {
            this.size = size;
        }

        /// <summary>A blank picture: transparent, with a light frame so that a button showing it can be found.</summary>
        public static Bitmap Image(int width, int height)
        {
            Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            if (width > 2 && height > 2)
                using (Graphics g = Graphics.FromImage(image))
                    g.DrawRectangle(Pens.Silver, 1, 1, width - 3, height - 3);
            return image;
        }

        public static Bitmap Image(int size)
        {
            return Image(size, size);
        }

        /// <summary>A blank icon: one 32-bit image, all pixels transparent (ICO file format, built in memory).</summary>
        public static Icon Icon(int size)
        {
            int maskBytes = (size + 31) / 32 * 4 * size;
            int dataBytes = 40 + size * size * 4 + maskBytes;
            MemoryStream stream = new MemoryStream(22 + dataBytes);
            BinaryWriter w = new BinaryWriter(stream);
            w.Write((short)0); w.Write((short)1); w.Write((short)1);                       // ICONDIR: icon, one image
            w.Write((byte)size); w.Write((byte)size); w.Write((short)0);                   // ICONDIRENTRY
            w.Write((short)1); w.Write((short)32); w.Write(dataBytes); w.Write(22);
            w.Write(40); w.Write(size); w.Write(size * 2); w.Write((short)1); w.Write((short)32); // BITMAPINFOHEADER
            w.Write(0); w.Write(size * size * 4 + maskBytes); w.Write(0L); w.Write(0L);
            w.Write(new byte[size * size * 4]);                                            // colours, alpha 0
            for (int i = 0; i < maskBytes; i++)
                w.Write((byte)0xFF);                                                       // AND mask: transparent
            stream.Position = 0;
            return new Icon(stream);
        }

        public static implicit operator Image(Art art)
        {
            return Image(art.size);
        }

        public static implicit operator Icon(Art art)
        {
            return Icon(art.size);
        }
    }
}
