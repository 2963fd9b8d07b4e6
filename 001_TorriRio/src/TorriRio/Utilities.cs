/*
 * Static helpers: an error-text lookup, a mapping from pixel format to Bayer conversion code, and
 * XML write and read helpers for typed values and rectangles.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Xml;
using PelneVex;

namespace PelneVex
{
    public partial class Utilities
	{
		#region construction/destruction
		/// <summary>
		/// The private constructor stops the class from being instantiated, so its members are used
		/// statically.
		/// </summary>
		private Utilities()
		{
		}
		#endregion

		public unsafe static string GetErrorMessage(int hr)
		{
			// The buffer holds 512 UTF-16 characters (1024 bytes), and the same count is passed as
			// the length. The text is copied up to its terminating null before the buffer is
			// freed.
			IntPtr pointer = Marshal.AllocCoTaskMem(512 * sizeof(char));
			Module1.AMGetErrorTextW(hr, (char*)pointer.ToPointer(), 512);
			string str = Marshal.PtrToStringUni(pointer);
			Marshal.FreeCoTaskMem(pointer);
			return str;
		}

		public static CV_Bayer GetCV_Bayer(PixelFormatGenICam pixelFormat)
		{
			// Only Mono8 and the four 8-bit Bayer formats return directly. Every other format,
			// including the Mono cases that break, falls through to RG2BGR.
			switch (pixelFormat)
			{
				case PixelFormatGenICam.Mono8:
					return CV_Bayer.RG2BGR;
				case PixelFormatGenICam.Mono8Signed:
					break;
				case PixelFormatGenICam.Mono10:
					break;
				case PixelFormatGenICam.Mono10Packed:
					break;
				case PixelFormatGenICam.Mono12:
					break;
				case PixelFormatGenICam.Mono12Packed:
					break;
				case PixelFormatGenICam.Mono16:
					break;
				case PixelFormatGenICam.Mono16Signed:
					break;
				case PixelFormatGenICam.BayerGR8:
					return CV_Bayer.GB2BGR;
				case PixelFormatGenICam.BayerRG8:
					return CV_Bayer.BG2BGR;
				case PixelFormatGenICam.BayerGB8:
					return CV_Bayer.GR2BGR;
				case PixelFormatGenICam.BayerBG8:
					return CV_Bayer.RG2BGR;
			}
			return CV_Bayer.RG2BGR;
		}

        public static void WriteElement(XmlWriter writer, string elementName, float value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, int value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, [MarshalAs(UnmanagedType.U1)] bool value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes "X; Y; Width; Height", e.g. "10; 20; 640; 480", which ReadElementRectangle parses
        /// back.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, Rectangle value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteString(value.X.ToString() + "; " + value.Y.ToString() + "; " + value.Width.ToString() + "; " + value.Height.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// skip if declared value on device is empty (with acA1300's these values were removed)
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, String value)
        {
            // A null value writes no element at all, but an empty string still writes one.
            if (value != null)
            {
                writer.WriteStartElement(elementName);
                writer.WriteValue(value);
                writer.WriteEndElement();
            }
        }

        public static Rectangle ReadElementRectangle(XmlReader reader)
        {
            string strRect = reader.ReadElementContentAsString();
            // Splitting "10; 20; 640; 480" on ';' leaves leading spaces, which int.Parse accepts.
            // Fewer than four parts, or a part that is not a number, throws.
            string[] array = strRect.Split(';');
            Rectangle rect = new Rectangle(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]), int.Parse(array[3]));
            return rect;
        }

        public static void SkipElement(XmlReader reader)
        {
            // Exceptions from the reader are swallowed, which leaves the reader wherever it
            // stopped.
            try
            {
                // Remembers the current element name and reads forward until it finds an end tag
                // or an empty element with that name, then reads once more to step past it. If a
                // nested element has the same name, the skip ends at that element's own end tag.
                string name = reader.Name;
                while (true)
                {
                    if (reader.Name.Equals(name) &&
                        (reader.NodeType == XmlNodeType.EndElement ||
                        (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement)))
                    {
                        reader.Read();
                        break;
                    }

                    reader.Read();
                }
            }
            catch (Exception) { }
            return;
        }
    }
}
