using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;

namespace Ralralin.Pref
{
    /// <summary>
    /// Resource manager of the forms whose .resx file is not in the project. When the form's resources are embedded it
    /// reads them; otherwise the designer's values stay, the texts come from the control names, list items from the
    /// form's own lists (or their numbers), image lists get blank images, tool tips stay empty, and when asked the controls are stacked
    /// one under the other in the order the designer code applies their resources.
    /// </summary>
    public class FallbackResourceManager : ComponentResourceManager
    {
        private readonly bool m_Missing;
        private readonly bool m_Stack;
        private readonly Func<string, int, string> m_ItemText;
        private int m_NextTop = 12;
        private int m_Right = 300;

        public FallbackResourceManager(Type formType, bool stackControls, Func<string, int, string> itemText = null)
            : base(formType)
        {
            m_Missing = formType.Assembly.GetManifestResourceInfo(formType.FullName + ".resources") == null;
            m_Stack = stackControls;
            m_ItemText = itemText;
        }

        /// <summary>
        /// True when the form's resources are not in the assembly.
        /// </summary>
        public bool Missing
        {
            get { return m_Missing; }
        }

        public override void ApplyResources(object value, string objectName, CultureInfo culture)
        {
            if (!m_Missing)
            {
                base.ApplyResources(value, objectName, culture);
                return;
            }
            DataGridViewColumn column = value as DataGridViewColumn;
            if (column != null)
            {
                column.HeaderText = TextOf(objectName);
            }
            Control control = value as Control;
            if (control == null)
            {
                return;
            }
            if ((control is Form) || (control is Label) || (control is ButtonBase) || (control is TabPage))
            {
                control.Text = TextOf(control is Form ? control.GetType().Name : objectName);
            }
            if (!m_Stack)
            {
                return;
            }
            Form form = control as Form;
            if (form != null)
            {
                form.ClientSize = new Size(m_Right + 12, m_NextTop + 6);
                return;
            }
            if ((control is Label) || (control is ButtonBase))
            {
                control.AutoSize = true;
            }
            else if ((control is ListBox) || (control is DataGridView))
            {
                control.Size = new Size(360, 120);
            }
            control.Location = new Point(12, m_NextTop);
            m_NextTop += Math.Max(control.Height, control.PreferredSize.Height) + 6;
            m_Right = Math.Max(m_Right, 12 + Math.Max(control.Width, control.PreferredSize.Width));
        }

        public override string GetString(string name, CultureInfo culture)
        {
            if (!m_Missing)
            {
                return base.GetString(name, culture);
            }
            int dot = name.IndexOf('.');
            if ((dot < 0) || name.EndsWith(".ToolTip") || name.EndsWith(".Text"))
            {
                return null;
            }
            // list items: "name.Items", "name.Items1", ... (or AutoCompleteCustomSource)
            string control = name.Substring(0, dot);
            string rest = name.Substring(dot + 1);
            int digits = rest.Length;
            while ((digits > 0) && char.IsDigit(rest[digits - 1]))
            {
                digits--;
            }
            int index = digits < rest.Length ? int.Parse(rest.Substring(digits)) : 0;
            string text = m_ItemText != null ? m_ItemText(control, index) : null;
            return text ?? (index + 1).ToString();
        }

        public override string GetString(string name)
        {
            return GetString(name, null);
        }

        public override object GetObject(string name)
        {
            return GetObject(name, null);
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            if (!m_Missing)
            {
                return base.GetObject(name, culture);
            }
            return name.EndsWith(".ImageStream") ? BlankImages(32, 16) : null;
        }

        /// <summary>
        /// An image list stream of <paramref name="count"/> blank square images (the designer code names them one
        /// by one): the ImageList_Write layout (ILHEAD, then the images' 24-bit strip, 4 a row), run-length coded
        /// as in the .resx files ("MSFt", then count and byte pairs).
        /// </summary>
        private static ImageListStreamer BlankImages(int count, int side)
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

        /// <summary>
        /// "checkBox_UseDefaultTmpFolder" gives "Use default tmp folder", "buttonOK" "OK", "sameCompressorCheckBox" "Same compressor".
        /// </summary>
        public static string TextOf(string name)
        {
            string[] prefixes = { "checkBox", "radioButton", "button", "label", "btn", "lbl" };
            string[] suffixes = { "CheckBox", "Button", "Label", "Form" };
            foreach (string prefix in prefixes)
            {
                if (name.StartsWith(prefix) && (name.Length > prefix.Length) && !char.IsLower(name[prefix.Length]))
                {
                    name = name.Substring(prefix.Length);
                    break;
                }
            }
            foreach (string suffix in suffixes)
            {
                if (name.EndsWith(suffix) && (name.Length > suffix.Length))
                {
                    name = name.Substring(0, name.Length - suffix.Length);
                    break;
                }
            }
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if ((c == '_') || char.IsDigit(c))
                {
                    c = ' ';
                }
                else if (char.IsUpper(c) && (i > 0) && char.IsLower(name[i - 1]))
                {
                    text.Append(' ');
                    if ((i + 1 < name.Length) && char.IsLower(name[i + 1]))
                    {
                        c = char.ToLower(c);
                    }
                }
                text.Append(c);
            }
            string result = text.ToString().Trim();
            return result.Length > 0 ? char.ToUpper(result[0]) + result.Substring(1) : result;
        }
    }
}
