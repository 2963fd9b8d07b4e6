using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Ralralin.Pref
{
    /// <summary>
    /// Resources of the preferences window, whose .resx file is lost: the window places its controls and gives them
    /// their texts itself (PreferencesForm.InitializeControls), so nothing is applied here; list items get the window's
    /// texts (or their numbers), image lists blank images, tool tips nothing.
    /// </summary>
    public class FallbackResourceManager : ComponentResourceManager
    {
        private readonly Func<string, int, string> m_ItemText;

        public FallbackResourceManager(Type formType, Func<string, int, string> itemText)
            : base(formType)
        {
            m_ItemText = itemText;
        }

        public override void ApplyResources(object value, string objectName, CultureInfo culture)
        {
        }

        public override string GetString(string name)
        {
            return GetString(name, null);
        }

        /// <summary>
        /// The text of list item "name.Items", "name.Items1"...; null for the other texts (tool tips).
        /// </summary>
        public override string GetString(string name, CultureInfo culture)
        {
            int dot = name.IndexOf('.');
            string rest = name.Substring(dot + 1);
            if ((dot < 0) || !(rest.StartsWith("Items") || rest.StartsWith("AutoCompleteCustomSource")))
            {
                return null;
            }
            int digits = rest.Length;
            while ((digits > 0) && char.IsDigit(rest[digits - 1]))
            {
                digits--;
            }
            int index = digits < rest.Length ? int.Parse(rest.Substring(digits)) : 0;
            return m_ItemText(name.Substring(0, dot), index) ?? (index + 1).ToString();
        }

        public override object GetObject(string name)
        {
            return GetObject(name, null);
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            return name.EndsWith(".ImageStream") ? BlankImages(32, 16) : null;
        }

        /// <summary>
        /// An image list stream of <paramref name="count"/> blank square images (the designer code names them one
        /// by one): the ImageList_Write layout (ILHEAD, then the images' 24-bit strip, 4 a row), run-length coded
        /// as in the .resx files ("MSFt", then count and byte pairs).
        /// </summary>
        internal static ImageListStreamer BlankImages(int count, int side)
        {
            MemoryStream strip = new MemoryStream();
            using (Bitmap bitmap = new Bitmap(4 * side, (count + 3) / 4 * side, PixelFormat.Format24bppRgb))
            {
                bitmap.Save(strip, ImageFormat.Bmp);
            }
            byte[] bmp = strip.ToArray();
            int bitsOffset = BitConverter.ToInt32(bmp, 10);
            BitConverter.GetBytes(bitsOffset).CopyTo(bmp, 2);               // bfSize: the headers
            BitConverter.GetBytes(bmp.Length - bitsOffset).CopyTo(bmp, 34); // biSizeImage: the bits
            MemoryStream data = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(data);
            writer.Write((ushort)0x4C49);
            writer.Write((ushort)0x101);
            writer.Write((ushort)count);
            writer.Write((ushort)count);
            writer.Write((ushort)4);
            writer.Write((ushort)side);
            writer.Write((ushort)side);
            writer.Write(0xFFFFFFFF);
            writer.Write((ushort)0x18);
            for (int i = 0; i < 4; i++)
            {
                writer.Write((short)-1);
            }
            writer.Write(bmp);
            writer.Flush();
            byte[] raw = data.ToArray();
            MemoryStream coded = new MemoryStream();
            coded.Write(new byte[] { (byte)'M', (byte)'S', (byte)'F', (byte)'t' }, 0, 4);
            for (int i = 0; i < raw.Length; )
            {
                int run = 1;
                while ((run < 255) && (i + run < raw.Length) && (raw[i + run] == raw[i]))
                {
                    run++;
                }
                coded.WriteByte((byte)run);
                coded.WriteByte(raw[i]);
                i += run;
            }
            SerializationInfo info = new SerializationInfo(typeof(ImageListStreamer), new FormatterConverter());
            info.AddValue("Data", coded.ToArray());
            ConstructorInfo constructor = typeof(ImageListStreamer).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic,
                null, new Type[] { typeof(SerializationInfo), typeof(StreamingContext) }, null);
            return (ImageListStreamer)constructor.Invoke(new object[] { info, new StreamingContext(StreamingContextStates.All) });
        }
    }
}
