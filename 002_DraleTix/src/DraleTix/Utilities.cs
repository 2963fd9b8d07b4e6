/*
 * Gathers static helpers for the DirectShow layer: error-text lookup, field-wise GUID comparison,
 * forwarding overloads that add a trailing 0 argument, and XML element writers and readers.
 * B264Parameters uses those writers to save its encoder settings as one element with fixed child
 * names. dsRect converts between integer edge rectangles, native RECT and RECTF structs, and
 * System.Drawing.Rectangle. The rectangle conversions differ in whether right and bottom count as
 * inclusive, so the choice of overload decides the resulting width and height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;
using System.Runtime.ExceptionServices;

namespace DraleTix
{ 
    public partial class Utilities : IDisposable
    {
        public Utilities()
        {
        }

        private void DisposeManaged()
        {
        }

        public static string GetBioDSsignature()
        {
            return "Ralralin DS library Vers 3.3";
        }

        public static List<string> GetVideoCompressors()
        {
            return GetStdVideoCompressors();
        }

        public static unsafe int GetVideoCompressor(string compressorName, DirectShowLib.IBaseFilter** compressor)
        {
            return GetStdVideoCompressor(compressorName, compressor);
        }

        // Get the error message
        public static unsafe string GetErrorMessage(int hr)
        {
            // Allocates 512 UTF-16 characters (1024 bytes), which matches the 512 passed as the
            // buffer length, so the text and its terminator fit. PtrToStringUni reads up to the
            // terminator and copies the text into a managed string before the block is freed.
            IntPtr value = Marshal.AllocCoTaskMem(512 * sizeof(char));
            NativeMethods.AMGetErrorTextW(hr, (char*)((void*)value), 512u);
            string result = Marshal.PtrToStringUni(value);
            Marshal.FreeCoTaskMem(value);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool GUID_Equals(DirectShowLib.GUID* a, DirectShowLib.GUID* b)
        {
            // Compares the GUID field by field: Data1 as a 4-byte int, Data2 and Data3 as 2-byte
            // values, then the eight Data4 bytes at offsets 8 to 15. It returns false at the first
            // difference, and its result equals a 16-byte comparison. Both pointers must be
            // non-null.
            byte* pa = (byte*)a;
            byte* pb = (byte*)b;
            if (*(int*)pa != *(int*)pb || *(ushort*)(pa + 4) != *(ushort*)(pb + 4) || *(ushort*)(pa + 6) != *(ushort*)(pb + 6))
            {
                return false;
            }
            for (int i = 8; i < 16; i++)
            {
                if (pa[i] != pb[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static unsafe int GetPinDir(DirectShowLib.IBaseFilter* pFilter, DirectShowLib.IPin** ppPin, DirectShowLib.PIN_DIRECTION wantedPinDir)
        {
            // Forwards to the four-argument overload with 0 as the last argument; the
            // GetBitmapFrom and SetBitmapFrom wrappers below do the same.
            return GetPinDir(pFilter, ppPin, wantedPinDir, 0);
        }

        public static unsafe Bitmap GetBitmapFrom(DirectShowLib.BITMAPINFOHEADER* pDib, DirectShowLib.RECT srcR)
        {
            return GetBitmapFrom(pDib, srcR, 0);
        }

        public static unsafe Bitmap GetBitmapFrom(DirectShowLib.BITMAPINFOHEADER* pDib)
        {
            return GetBitmapFrom(pDib, 0);
        }

        public static unsafe void SetBitmapFrom(Bitmap dstBitmap, DirectShowLib.BITMAPINFOHEADER* pDib, int x, int y)
        {
            SetBitmapFrom(dstBitmap, pDib, x, y, 0);
        }

        /// <summary>
        /// Each overload writes one element with the value as its content: WriteElement(w, "QP",
        /// 28) gives &lt;QP&gt;28&lt;/QP&gt;.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, double value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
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

        public static void WriteElement(XmlWriter writer, string elementName, int[] value)
        {
            // A null or empty array writes nothing, so a reader must treat this element as
            // optional; ReadElementIntTab reads back what this writes.
            if (value != null && value.Length != 0)
            {
                writer.WriteStartElement(elementName);
                writer.WriteValue(value);
                writer.WriteEndElement();
            }
        }

        public static void WriteElement(XmlWriter writer, string elementName, Rectangle value)
        {
            // Writes x; y; width; height as text: Rectangle(10, 20, 300, 200) gives "10; 20; 300;
            // 200", the format that ReadElementRectangle parses.
            writer.WriteStartElement(elementName);
            int height = value.Height;
            int width = value.Width;
            int y = value.Y;
            int x = value.X;
            writer.WriteString(string.Concat(new string[]
            {
                x.ToString(),
                "; ",
                y.ToString(),
                "; ",
                width.ToString(),
                "; ",
                height.ToString()
            }));
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, string value)
        {
            // A null string writes no element at all, while an empty string writes an empty
            // element.
            if (value != null)
            {
                writer.WriteStartElement(elementName);
                writer.WriteValue(value);
                writer.WriteEndElement();
            }
        }

        public static Rectangle ReadElementRectangle(XmlReader reader)
        {
            // Splits on ';' and parses four integers; int.Parse accepts the space that
            // WriteElement puts after each separator. Fewer than four parts throws
            // IndexOutOfRangeException and a non-number throws FormatException, and both reach the
            // caller.
            string s = reader.ReadElementContentAsString();
            char[] separator = new char[1]{ ';' };
            string[] array = s.Split(separator);
            Rectangle result = new Rectangle(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]), int.Parse(array[3]));
            return result;
        }

        public static int[] ReadElementIntTab(XmlReader reader)
        {
            // Reads the element content as an int array and moves the reader past the element.
            return (int[])reader.ReadElementContentAs(typeof(int[]), null);
        }

        public static void SkipElement(XmlReader reader)
        {
            try
            {
                // Remembers the current element's name, then reads forward until it reaches an end
                // tag or an empty element of that name. It reads once more, which leaves the
                // reader just past the skipped element; any reader exception is swallowed.
                string name = reader.Name;
                while (true)
                {
                    if (reader.Name.Equals(name) && (reader.NodeType == XmlNodeType.EndElement || (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement)))
                    {
                        reader.Read();
                        break;
                    }
                    reader.Read();
                }
            }
            catch (Exception)
            {
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial struct B264Parameters
    {
        public int DeviceId;

        public NvCodec Codec;

        public EncoderPreset encoderPreset;

        public bool highLevelControlWithPreset;

        public int BitRate;

        public RateControlMode RcMode;

        public int QP;

        public int GopLength;

        public int NumB;

        /// <summary>
        /// These are the child element names that Save writes; only XmlElm_B264Parameters, the
        /// wrapper element name, is public.
        /// </summary>
        private static string XmlElm_DeviceId = "DeviceId";

        private static string XmlElm_Codec = "Codec";

        private static string XmlElm_EncoderPreset = "EncoderPreset";

        private static string XmlElm_HighLevelControlWithPreset = "highLevelControlWithPreset";

        private static string XmlElm_BitRate = "BitRate";

        private static string XmlElm_RcMode = "RcMode";

        private static string XmlElm_QP = "QP";

        private static string XmlElm_GopLength = "GopLength";

        private static string XmlElm_NumB = "NumB";

        public static string XmlElm_B264Parameters = "B264Parameters";

        /// <summary>
        /// In this full form every field comes from the arguments. Like the other constructors, it
        /// must assign each instance field, as C# requires of struct constructors.
        /// </summary>
        public B264Parameters(int deviceId, NvCodec codec, EncoderPreset encoderPreset, [MarshalAs(UnmanagedType.U1)] bool highLevelControlWithPreset, int bitRate, RateControlMode rcMode, int qp, int gopLength, int numB)
        {
            DeviceId = deviceId;
            Codec = codec;
            this.encoderPreset = encoderPreset;
            this.highLevelControlWithPreset = highLevelControlWithPreset;
            BitRate = bitRate;
            RcMode = rcMode;
            QP = qp;
            GopLength = gopLength;
            NumB = numB;
        }

        /// <summary>
        /// In this manual rate-control form, the preset is Default and highLevelControlWithPreset
        /// is false.
        /// </summary>
        public B264Parameters(int deviceId, NvCodec codec, int bitRate, RateControlMode rcMode, int qp, int gopLength, int numB)
        {
            highLevelControlWithPreset = false;
            DeviceId = deviceId;
            Codec = codec;
            encoderPreset = EncoderPreset.Default;
            BitRate = bitRate;
            RcMode = rcMode;
            QP = qp;
            GopLength = gopLength;
            NumB = numB;
        }

        /// <summary>
        /// In this preset form, highLevelControlWithPreset is true and rate control gets the same
        /// fixed values as the device-only constructor: bit rate 5000000, CONSTQP, QP 28, GopLength
        /// -1 and NumB 0.
        /// </summary>
        public B264Parameters(int deviceId, NvCodec codec, EncoderPreset encoderPreset)
        {
            DeviceId = deviceId;
            Codec = codec;
            this.encoderPreset = encoderPreset;
            highLevelControlWithPreset = true;
            BitRate = 5000000;
            RcMode = RateControlMode.CONSTQP;
            QP = 28;
            GopLength = -1;
            NumB = 0;
        }

        /// <summary>
        /// Sets device-only defaults with H264 and the Default preset; AviFileStreamer builds its
        /// parameters with this constructor for device 0.
        /// </summary>
        public B264Parameters(int deviceId)
        {
            highLevelControlWithPreset = false;
            DeviceId = deviceId;
            Codec = NvCodec.H264;
            encoderPreset = EncoderPreset.Default;
            BitRate = 5000000;
            RcMode = RateControlMode.CONSTQP;
            QP = 28;
            GopLength = -1;
            NumB = 0;
        }

        public void Save(XmlWriter writer, string ofAttribute)
        {
            Exception ex = null;
            try
            {
                // Writes one B264Parameters element, with an of attribute when ofAttribute is
                // non-null, then the children in fixed order with XML comments between them. Enums
                // are written as their names via ToString, so renaming an enum member changes
                // saved files. A writer exception propagates, and part of the element may already
                // have been written.
                writer.WriteStartElement(XmlElm_B264Parameters);
                if (ofAttribute != null)
                {
                    writer.WriteAttributeString("of", ofAttribute);
                }
                Utilities.WriteElement(writer, B264Parameters.XmlElm_DeviceId, DeviceId);
                writer.WriteComment("Codec: H264/HEVC, EncoderPreset: Default/HQ/LowLatencyHP/HP/LowLatencyHQ/Lossless");
                Utilities.WriteElement(writer, B264Parameters.XmlElm_Codec, Codec.ToString());
                Utilities.WriteElement(writer, B264Parameters.XmlElm_EncoderPreset, encoderPreset.ToString());
                writer.WriteComment("highLevelControlWithPreset: if true only Codec and EcoderPreset are used");
                Utilities.WriteElement(writer, B264Parameters.XmlElm_HighLevelControlWithPreset, highLevelControlWithPreset);
                writer.WriteComment("RcMode: CONSTQP / VBR / CBR / VBR_MINQP / _2_PASS_QUALITY / _2_PASS_FRAMESIZE_CAP / _2_PASS_VBR");
                writer.WriteComment("QP (used w CONSTQP or as initial value): low: high quality & BitRate, high: low quality & BitRate, default=28(?)");
                writer.WriteComment("GopLength: -1 = infinite or 2 for seconds, NumB : 3(optimal)");
                Utilities.WriteElement(writer, B264Parameters.XmlElm_BitRate, BitRate);
                Utilities.WriteElement(writer, B264Parameters.XmlElm_RcMode, RcMode.ToString());
                Utilities.WriteElement(writer, B264Parameters.XmlElm_QP, QP);
                Utilities.WriteElement(writer, B264Parameters.XmlElm_GopLength, GopLength);
                Utilities.WriteElement(writer, B264Parameters.XmlElm_NumB, NumB);
                writer.WriteEndElement();
            }
            catch (Exception _exception)
            {
                ex = _exception;
                throw ex;
            }
        }
    }

    public class dsRect
    {
        public int top;

        public int left;

        public int bottom;

        public int right;
        
        /// <summary>
        /// Writes left, top, right and bottom at float offsets 0 to 3, where Right and Bottom are X
        /// + Width and Y + Height: Rectangle(10, 20, 30, 40) gives 10, 20, 40, 60.
        /// </summary>
        public static unsafe void Copy(DirectShowLib.RECTF* dstRECT, ref Rectangle srcRect)
        {
            *(float*)dstRECT = (float)srcRect.Left;
            *((float*)dstRECT + 1) = (float)srcRect.Top;
            *((float*)dstRECT + 2) = (float)srcRect.Right;
            *((float*)dstRECT + 3) = (float)srcRect.Bottom;
        }

        public static unsafe void Copy(ref Rectangle dstRECT, DirectShowLib.RECT* srcRect)
        {
            dstRECT.X = *(int*)srcRect;
            dstRECT.Y = *((int*)srcRect + 1);
            // Treats right and bottom as inclusive edges: left 10 and right 19 give Width 10, and
            // top 5 and bottom 5 give Height 1.
            dstRECT.Width = *((int*)srcRect + 2) - *(int*)srcRect + 1;
            dstRECT.Height = *((int*)srcRect + 3) - *((int*)srcRect + 1) + 1;
        }

        /// <summary>
        /// Writes Rectangle.Right and Bottom, which are X + Width and Y + Height: X 10 and Width 10
        /// give right 20, and passing that back through Copy(ref Rectangle, RECT*) gives Width 11.
        /// </summary>
        public static unsafe void Copy(DirectShowLib.RECT* dstRECT, ref Rectangle srcRect)
        {
            *(int*)dstRECT = srcRect.Left;
            *((int*)dstRECT + 1) = srcRect.Top;
            *((int*)dstRECT + 2) = srcRect.Right;
            *((int*)dstRECT + 3) = srcRect.Bottom;
        }

        public static void Copy(ref Rectangle dstRECT, dsRect srcRect)
        {
            dstRECT.X = srcRect.left;
            dstRECT.Y = srcRect.top;
            // Uses the same inclusive rule as the RECT overload: left 0 and right 99 give Width
            // 100.
            dstRECT.Width = 1 - srcRect.left + srcRect.right;
            dstRECT.Height = 1 - srcRect.top + srcRect.bottom;
        }

        public static void Copy(dsRect dstRECT, ref Rectangle srcRect)
        {
            // Stores Right and Bottom as X + Width and Y + Height: X 0 and Width 100 give right
            // 100.
            dstRECT.left = srcRect.Left;
            dstRECT.top = srcRect.Top;
            dstRECT.right = srcRect.Right;
            dstRECT.bottom = srcRect.Bottom;
        }

        public static unsafe void Copy(DirectShowLib.RECT* dstRECT, dsRect srcRect)
        {
            *((int*)dstRECT + 1) = srcRect.top;
            *(int*)dstRECT = srcRect.left;
            *((int*)dstRECT + 3) = srcRect.bottom;
            *((int*)dstRECT + 2) = srcRect.right;
        }

        public static void Copy(dsRect dstRect, int top, int left, int bottom, int right)
        {
            dstRect.top = top;
            dstRect.left = left;
            dstRect.bottom = bottom;
            dstRect.right = right;
        }

        public static unsafe void Copy(dsRect dstRect, DirectShowLib.RECT* srcRECT)
        {
            dstRect.top = *((int*)srcRECT + 1);
            dstRect.left = *(int*)srcRECT;
            dstRect.bottom = *((int*)srcRECT + 3);
            dstRect.right = *((int*)srcRECT + 2);
        }
    }
}
