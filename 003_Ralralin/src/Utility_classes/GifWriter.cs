using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Ralralin.Utility_classes
{
	/// <summary>
	/// Animated GIF writer: each frame is encoded by System.Drawing as a one-frame GIF, whose palette
	/// and image data are copied into a GIF89a file with a NETSCAPE2.0 loop extension and a graphic
	/// control extension (delay) per frame.
	/// </summary>
	public class GifWriter : IDisposable
	{
		private FileStream stream;
		private int defaultDelay;	// ms
		private int repeat;			// loop count, negative: forever
		private bool headerWritten;

		public GifWriter(string fileName, int defaultDelay, int repeat)
		{
			stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			this.defaultDelay = defaultDelay;
			this.repeat = repeat;
		}

		/// <summary>
		/// Appends a frame shown for delay ms (the default delay when delay &lt;= 0)
		/// </summary>
		public void WriteFrame(Image image, int delay)
		{
			byte[] gif;
			using (MemoryStream ms = new MemoryStream())
			{
				image.Save(ms, ImageFormat.Gif);
				gif = ms.ToArray();
			}
			// logical screen descriptor and global color table of the one-frame GIF
			int packed = gif[10];
			int pos = 13;
			int tableStart = pos, tableLength = 0;
			if ((packed & 0x80) != 0)
			{
				tableLength = 3 << ((packed & 7) + 1);
				pos += tableLength;
			}
			if (!headerWritten)
			{
				Write(Encoding.ASCII.GetBytes("GIF89a"));
				stream.Write(gif, 6, 4);				// width, height
				Write(0x70, 0, 0);						// no global color table
				Write(0x21, 0xFF, 11);
				Write(Encoding.ASCII.GetBytes("NETSCAPE2.0"));
				int loops = repeat < 0 ? 0 : repeat;
				Write(3, 1, loops & 0xFF, (loops >> 8) & 0xFF, 0);
				headerWritten = true;
			}
			int transparency = 0, transparentIndex = 0;
			while (gif[pos] == 0x21)
			{
				if (gif[pos + 1] == 0xF9)
				{
					transparency = gif[pos + 3] & 1;
					transparentIndex = gif[pos + 6];
				}
				pos += 2;
				while (gif[pos] != 0)
					pos += gif[pos] + 1;
				pos++;
			}
			int cs = ((delay > 0 ? delay : defaultDelay) + 5) / 10;
			Write(0x21, 0xF9, 4, 0x04 | transparency, cs & 0xFF, (cs >> 8) & 0xFF, transparentIndex, 0);
			// image descriptor, with the global table of the frame as local table
			int imagePacked = gif[pos + 9];
			stream.Write(gif, pos, 9);
			pos += 10;
			if ((imagePacked & 0x80) != 0 || tableLength == 0)
			{
				stream.WriteByte((byte)imagePacked);
			}
			else
			{
				stream.WriteByte((byte)(0x80 | (imagePacked & 0x40) | (packed & 7)));
				stream.Write(gif, tableStart, tableLength);
			}
			// local color table if any, LZW code size and data sub-blocks
			int end = pos + ((imagePacked & 0x80) != 0 ? 3 << ((imagePacked & 7) + 1) : 0) + 1;
			while (gif[end] != 0)
				end += gif[end] + 1;
			stream.Write(gif, pos, end + 1 - pos);
		}

		public void Dispose()
		{
			if (stream == null)
				return;
			stream.WriteByte(0x3B);
			stream.Close();
			stream = null;
		}

		private void Write(params int[] bytes)
		{
			foreach (int b in bytes)
				stream.WriteByte((byte)b);
		}

		private void Write(byte[] bytes)
		{
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Saves an image as a GIF file
		/// </summary>
		public static void Save(Image image, string fileName)
		{
			image.Save(fileName, ImageFormat.Gif);
		}

		/// <summary>
		/// Loads a copy of an image file, leaving the file free (and without its encoder parameters); null when there is no such file
		/// </summary>
		public static Image ImageFromFile(string fileName)
		{
			if (!File.Exists(fileName))
				return null;
			using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(fileName)))
			using (Image image = Image.FromStream(ms))
				return new Bitmap(image);
		}
	}
}
