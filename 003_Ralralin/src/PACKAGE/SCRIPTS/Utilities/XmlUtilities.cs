/*
 * Static helpers that save and load settings values as XML elements, with each writer overload
 * producing the text its matching reader parses back. Points, sizes and rectangles are stored as
 * semicolon-separated numbers, colors as "0x" plus eight hex ARGB digits, fonts as "name, size,
 * style" and images as base64. Floating-point values go through one shared en-US number format, so
 * files written under one culture can be read under another. Skip helpers and a print-settings
 * loader walk the reader over nested elements and swallow exceptions, leaving the reader wherever
 * parsing stopped.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Drawing.Imaging;

namespace Ralralin
{
    public static class XmlUtilities
    {
        // To ensure that XMLs with KO kultury can pe handled
        static NumberFormatInfo iNumberFormatInfo = new CultureInfo("en-US", false).NumberFormat;

        static XmlUtilities()
        {
            // Emptied once before any member runs, so every use of this format sees the same
            // grouping rule.
            iNumberFormatInfo.NumberGroupSeparator = "";
        }

        #region Reading XML

        /// <summary>
        /// Expects the reader on the start tag and leaves it on the first end tag with the same
        /// name, without reading past it. Any exception is swallowed and the reader stays where it
        /// failed.
        /// </summary>
        public static void ReadUnknownElementCategory(XmlReader reader)
        {
            try
            {
                string elementName = reader.Name;

                // Steps off the start tag first, otherwise a start tag and end tag sharing the
                // name could not be told apart in the loop.
                reader.Read();
                while (!reader.Name.Equals(elementName) || reader.NodeType != XmlNodeType.EndElement)
                {
                    reader.Read();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike ReadUnknownElementCategory, this leaves the reader on the node after the element.
        /// For an empty element such as &lt;A/&gt;, the loop test fails at once because name
        /// matches and IsEmptyElement is true, and a single Read moves past it.
        /// </summary>
        public static void SkipElement(XmlReader reader)
        {
            try
            {
                string elementName = reader.Name;

                while (!reader.Name.Equals(elementName) || (reader.NodeType != XmlNodeType.EndElement && (reader.NodeType != XmlNodeType.Element || !reader.IsEmptyElement)))
                {
                    reader.Read();
                }
                // Consumes the closing tag, or the self-closing tag, so the caller continues with
                // the next sibling.
                reader.Read();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tries the shared en-US format first, for example "2.5" gives 2.5 under any culture. Text
        /// that format rejects is parsed again with the current culture; a failure there propagates
        /// to the caller.
        /// </summary>
        public static double ReadElementDouble(XmlReader reader)
        {
            string s = reader.ReadElementContentAsString();
            try
            {
                return double.Parse(s, iNumberFormatInfo);
            }
            catch
            {
                return double.Parse(s);	//Old XMLs HAS TO BE READABLE						
            }
        }

        /// <summary>
        /// Reads what the Color overload of WriteElement writes. Convert.ToInt32 with base 16
        /// accepts the "0x" prefix, and a value such as "0xFFFF0000" overflows to a negative int,
        /// which FromArgb takes as opaque red.
        /// </summary>
        public static Color ReadElementColor(XmlReader reader)
        {
            return Color.FromArgb(Convert.ToInt32(reader.ReadElementContentAsString(), 16));
        }

        /// <summary>
        /// Expects "x;y", for example "10;20" gives Point(10, 20). Parsing uses the current
        /// culture, and a missing part throws to the caller.
        /// </summary>
        public static Point ReadElementPoint(XmlReader reader)
        {
            string[] tab = reader.ReadElementContentAsString().Split(new char[] { ';' });
            return new Point(int.Parse(tab[0]), int.Parse(tab[1]));
        }

        public static Size ReadElementSize(XmlReader reader)
        {
            string[] tab = reader.ReadElementContentAsString().Split(new char[] { ';' });
            return new Size(int.Parse(tab[0]), int.Parse(tab[1]));
        }

        /// <summary>
        /// Order is x;y;width;height, the same order the Rectangle writer uses.
        /// </summary>
        public static Rectangle ReadElementRectangle(XmlReader reader)
        {
            string[] tab = reader.ReadElementContentAsString().Split(new char[] { ';' });
            return new Rectangle(int.Parse(tab[0]), int.Parse(tab[1]), int.Parse(tab[2]), int.Parse(tab[3]));
        }

        /// <summary>
        /// Uses the shared en-US format to match the "R" round-trip text from the SizeF writer.
        /// </summary>
        public static SizeF ReadElementSizeF(XmlReader reader)
        {
            string[] tab = reader.ReadElementContentAsString().Split(new char[] { ';' });
            return new SizeF(float.Parse(tab[0], iNumberFormatInfo), float.Parse(tab[1], iNumberFormatInfo));
        }

        public static RectangleF ReadElementRectangleF(XmlReader reader)
        {
            string[] tab = reader.ReadElementContentAsString().Split(new char[] { ';' });
            return new RectangleF(float.Parse(tab[0], iNumberFormatInfo), float.Parse(tab[1], iNumberFormatInfo), float.Parse(tab[2], iNumberFormatInfo), float.Parse(tab[3], iNumberFormatInfo));
        }

        /// <summary>
        /// The three typed array readers below rely on XmlReader's own list conversion, so they
        /// pair with the array writers called without a format, such as the Margins element in
        /// SavePrintSettings.
        /// </summary>
        public static byte[] ReadElementByteTab(XmlReader reader)
        {
            return (byte[])reader.ReadElementContentAs(typeof(byte[]), null);
        }

        public static short[] ReadElementShortTab(XmlReader reader)
        {
            return (short[])reader.ReadElementContentAs(typeof(short[]), null);
        }

        public static int[] ReadElementIntTab(XmlReader reader)
        {
            return (int[])reader.ReadElementContentAs(typeof(int[]), null);
        }

        /// <summary>
        /// Splits on ';' and parses each piece with the current culture. An empty element yields
        /// one empty string, so float.Parse throws.
        /// </summary>
        public static float[] ReadElementFloatTab_old(XmlReader reader)
        {
            string[] values = reader.ReadElementContentAsString().Split(new char[] { ';' });
            float[] tab = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                tab[i] = float.Parse(values[i]);
            }

            return tab;
        }

        public static float[] ReadElementFloatTab(XmlReader reader)
        {
            return (float[])reader.ReadElementContentAs(typeof(float[]), null);
        }

        /// <summary>
        /// Same semicolon splitting and current-culture parsing as the float version, producing
        /// doubles.
        /// </summary>
        public static double[] ReadElementDoubleTab_old(XmlReader reader)
        {
            string[] values = reader.ReadElementContentAsString().Split(new char[] { ';' });
            double[] tab = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                tab[i] = double.Parse(values[i]);
            }

            return tab;
        }

        public static double[] ReadElementDoubleTab(XmlReader reader)
        {
            return (double[])reader.ReadElementContentAs(typeof(double[]), null);
        }

        /// <summary>
        /// Splits into at most three parts so a combined style stays whole. For example "Arial,
        /// 9.75, Bold, Italic" gives "Arial", " 9.75" and " Bold, Italic"; float.Parse allows the
        /// leading space and Enum.Parse reads the comma list as Bold | Italic. Any failure returns
        /// null.
        /// </summary>
        public static Font ReadElementFont(XmlReader reader)
        {
            try
            {
                string[] constituents = reader.ReadElementContentAsString().Split(new char[] { ',' }, 3);

                return new Font(constituents[0], float.Parse(constituents[1], iNumberFormatInfo), (FontStyle)Enum.Parse(typeof(FontStyle), constituents[2]));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Matching is case-sensitive and any failure returns null. Callers must cast the result to
        /// the enum type.
        /// </summary>
        public static object ReadElementEnum(XmlReader reader, Type enumType)
        {
            try
            {
                string value = reader.ReadElementContentAsString();

                return Enum.Parse(enumType, value);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Moves to content first, so it can be called on whitespace before the element. Names
        /// match ignoring case, and any failure, including unreadable content, returns the caller's
        /// default.
        /// </summary>
        public static object ReadElementEnum(XmlReader reader, Type enumType, object defaultValue)
        {
            try
            {
                reader.MoveToContent();
                string value = reader.ReadElementContentAsString();

                return Enum.Parse(enumType, value, true);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Decodes base64 text into bytes and builds the image from them. The stream is not
        /// disposed, since a GDI+ image built from a stream needs that stream for the image's
        /// lifetime. Returns null when decoding or loading fails.
        /// </summary>
        public static Image ReadElementImage(XmlReader reader)
        {
            Image xImage = null;
            try
            {
                MemoryStream xMemoryStream = new MemoryStream();
                {
                    byte[] buffer = Convert.FromBase64String(reader.ReadElementContentAsString());
                    xMemoryStream.Write(buffer, 0, buffer.Length);
                    xImage = Image.FromStream(xMemoryStream);
                }
            }
            catch
            {
                if (xImage != null)
                {
                    xImage.Dispose();
                    xImage = null;
                }
            }

            return xImage;
        }

        /// <summary>
        /// Returns an array of [count, 2], with names in column 0 and values in column 1, or null
        /// when there are no attributes or reading fails. MoveToElement puts the reader back on the
        /// element, so its content can still be read after this call. The output pairs with the
        /// string[,] writer.
        /// </summary>
        public static string[,] ReadElementAttributes(XmlReader reader)
        {
            try
            {
                if (!reader.HasAttributes)
                {
                    return null;
                }

                string[,] attributes = new string[reader.AttributeCount, 2];
                int i = 0;

                while (reader.MoveToNextAttribute())
                {
                    attributes[i, 0] = reader.Name;
                    attributes[i++, 1] = reader.Value;
                }

                reader.MoveToElement();

                return attributes;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region Writing XML

        /// <summary>
        /// Read on each access, so header comments name whatever Utilities.GetProductName returns
        /// at write time.
        /// </summary>
        private static string ProductName
        {
            get { return Utilities.GetProductName(); }
        }

        /// <summary>
        /// Leaves PreferencesCategory open; the caller writes the children and then must call
        /// WriteEndElement to close it.
        /// </summary>
        public static void WriteCategoryPrefHeader(XmlWriter writer, string categoryName)
        {
            writer.WriteComment(categoryName + " preferences file for " + ProductName);
            writer.WriteStartElement("PreferencesCategory");
            writer.WriteAttributeString("name", categoryName);
        }

        /// <summary>
        /// Same contract as the preferences header, but opens a SettingsCategory element.
        /// </summary>
        public static void WriteCategorySettingsHeader(XmlWriter writer, string categoryName)
        {
            writer.WriteComment(categoryName + " settings file for " + ProductName);
            writer.WriteStartElement("SettingsCategory");
            writer.WriteAttributeString("name", categoryName);
        }

        /// <summary>
        /// Stores only the file name, so "C:\\data\\a.xml" is written as "a.xml". A null name
        /// writes no element at all.
        /// </summary>
        public static void WriteFileNameElement(XmlWriter writer, string elementName, string fileName)
        {
            if (fileName == null)
            {
                return;
            }

            writer.WriteStartElement(elementName);
            writer.WriteValue(Path.GetFileName(fileName));
            writer.WriteEndElement();
        }

        /// <summary>
        /// The writer picks the XML text for the runtime type of value.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, object value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, DateTime value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A null string writes nothing, so a reader will find the element absent rather than
        /// empty.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, string value)
        {
            if (value == null)
            {
                return;
            }

            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// X8 keeps leading zeros, for example transparent black gives "0x00000000", which
        /// ReadElementColor parses back.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, Color value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue("0x" + value.ToArgb().ToString("X8"));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Integers use the current culture here, matching the int.Parse calls in the Point, Size
        /// and Rectangle readers.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, Point value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteString(value.X.ToString() + ";" + value.Y.ToString());
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, Size value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteString(value.Width.ToString() + ";" + value.Height.ToString());
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, Rectangle value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteString(value.X.ToString() + ";" + value.Y.ToString() + ";" + value.Width.ToString() + ";" + value.Height.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// "R" with the shared en-US format gives text that float.Parse with the same format
        /// restores exactly.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, SizeF value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteString(value.Width.ToString("R", iNumberFormatInfo) + ";" + value.Height.ToString("R", iNumberFormatInfo));
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, RectangleF value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteString(value.X.ToString("R", iNumberFormatInfo) + ";" + value.Y.ToString("R", iNumberFormatInfo) + ";" + value.Width.ToString("R", iNumberFormatInfo) + ";" + value.Height.ToString("R", iNumberFormatInfo));
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, bool value)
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

        public static void WriteElement(XmlWriter writer, string elementName, float value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, double value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A null format falls back to the writer's own double conversion. Otherwise the text is
        /// round-trip "R" output in the given format.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, double value, NumberFormatInfo format)
        {
            writer.WriteStartElement(elementName);
            if (format == null)
            {
                writer.WriteValue(value);
            }
            else
            {
                writer.WriteValue(value.ToString("R", format));
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Null or empty arrays write no element at all, so readers must handle the element being
        /// absent.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, byte[] value)
        {
            if (value == null || value.Length == 0)
            {
                return;
            }

            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, short[] value)
        {
            if (value == null || value.Length == 0)
            {
                return;
            }

            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        public static void WriteElement(XmlWriter writer, string elementName, int[] value)
        {
            if (value == null || value.Length == 0)
            {
                return;
            }

            writer.WriteStartElement(elementName);
            writer.WriteValue(value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// With a format, the values are written as consecutive WriteValue calls inside one
        /// element, so {1.5f, 2f} becomes the single text "1.5;2". The first value is written
        /// without a separator, which relies on the array being non-empty, and the early return
        /// guarantees that.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, float[] value, NumberFormatInfo format)
        {
            if (value == null || value.Length == 0)
            {
                return;
            }

            writer.WriteStartElement(elementName);
            if (format == null)
            {
                writer.WriteValue(value);
            }
            else
            {
                writer.WriteValue(value[0].ToString("R", format));

                for (int i = 1; i < value.Length; i++)
                {
                    writer.WriteValue(";" + value[i].ToString("R", format));
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Same layout as the float version: without a format the writer's list form is used, with
        /// one the values are joined by semicolons in "R" form.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, double[] value, NumberFormatInfo format)
        {
            if (value == null || value.Length == 0)
            {
                return;
            }

            writer.WriteStartElement(elementName);
            if (format == null)
            {
                writer.WriteValue(value);
            }
            else
            {
                writer.WriteValue(value[0].ToString("R", format));

                for (int i = 1; i < value.Length; i++)
                {
                    writer.WriteValue(";" + value[i].ToString("R", format));
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Produces "name, size, style", for example "Arial, 9.75, Bold", which ReadElementFont
        /// splits into at most three parts. A null font writes nothing.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, Font font)
        {
            if (font == null)
            {
                return;
            }
            writer.WriteStartElement(elementName);
            writer.WriteValue(font.Name + ", " + font.Size.ToString(iNumberFormatInfo) + ", " + font.Style.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// The image is encoded fully before the start tag is written, so a failed Save leaves no
        /// partial element; the exception is swallowed.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, Image image, ImageFormat format)
        {
            try
            {
                using (MemoryStream xMemoryStream = new MemoryStream())
                {
                    image.Save(xMemoryStream, format);
                    byte[] buffer = xMemoryStream.ToArray();
                    writer.WriteStartElement(elementName);
                    writer.WriteBase64(buffer, 0, buffer.Length);
                    writer.WriteEndElement();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes an element that has only attributes, one per row of the array, with the name in
        /// column 0 and the value in column 1.
        /// </summary>
        public static void WriteElement(XmlWriter writer, string elementName, string[,] attributes)
        {
            writer.WriteStartElement(elementName);
            for (int nX = attributes.GetLength(0), i = 0; i < nX; i++)
            {
                writer.WriteAttributeString(attributes[i, 0], attributes[i, 1]);
            }
            writer.WriteEndElement();
        }

        #endregion

        #region Print settings saving/loading

        /// <summary>
        /// Element name that SavePrintSettings writes and callers can match before handing the
        /// reader to LoadPrintSettings.
        /// </summary>
        public static string XmlPrintSettingsCategoryName
        {
            get
            {
                return "PageAndPrintSettings";
            }
        }

        /// <summary>
        /// Expects the reader on the category start tag. Both outputs stay null unless the matching
        /// children appear, and PageSettings is created only on the first page-related child. The
        /// loop ends on the category's end tag without consuming it. An exception keeps whatever
        /// was read so far.
        /// </summary>
        public static void LoadPrintSettings(XmlReader reader, out string printerName, out PageSettings pageSettings)
        {
            printerName = null;
            pageSettings = null;

            try
            {                
                string tagName = reader.Name;
                // An empty category has no end tag to wait for, so the reader steps past it and
                // both outputs stay null.
                if(reader.IsEmptyElement)
                {
                    reader.Read();
                    return;
                }
                reader.Read();
                while (!reader.Name.Equals(tagName) || reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("PrinterName"))
                        {
                            reader.MoveToContent();
                            // ReadElementContentAs methods move the reader past the element, so
                            // this branch needs no extra Read.
                            printerName = reader.ReadElementContentAsString();
                        }
                        else if (reader.Name.Equals("Landscape"))
                        {
                            if (pageSettings == null)
                            {
                                pageSettings = new PageSettings();
                            }

                            reader.MoveToContent();
                            pageSettings.Landscape = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals("Color"))
                        {
                            if (pageSettings == null)
                            {
                                pageSettings = new PageSettings();
                            }

                            reader.MoveToContent();
                            pageSettings.Color = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals("Margins"))
                        {
                            if (pageSettings == null)
                            {
                                pageSettings = new PageSettings();
                            }

                            reader.MoveToContent();
                            int[] margins = ReadElementIntTab(reader);
                            // Needs at least four values in the order left, right, top, bottom,
                            // which SavePrintSettings writes. Fewer values leave the page
                            // settings' default margins.
                            if (margins.Length >= 4)
                            {
                                pageSettings.Margins = new Margins(margins[0], margins[1], margins[2], margins[3]);
                            }
                        }
                        else
                        {
                            // Unrecognized children are skipped whole, including nested content,
                            // so the loop stays on the category's own level.
                            XmlUtilities.SkipElement(reader);
                        }
                    }
                    else
                    {
                        // Whitespace, comments and other non-element nodes are stepped over one at
                        // a time.
                        reader.Read();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the category element that LoadPrintSettings reads back. A null printer name or
        /// null page settings leaves out the matching children, and the loader then returns null
        /// for that output.
        /// </summary>
        public static void SavePrintSettings(XmlWriter writer, string printerName, PageSettings pageSettings)
        {
            writer.WriteStartElement(XmlPrintSettingsCategoryName);

            if (printerName != null)
            {
                XmlUtilities.WriteElement(writer, "PrinterName", printerName);
            }
            if (pageSettings != null)
            {
                XmlUtilities.WriteElement(writer, "Landscape", pageSettings.Landscape);
                XmlUtilities.WriteElement(writer, "Color", pageSettings.Color);
                // Written as a list of ints in left, right, top, bottom order, which is the order
                // the Margins constructor takes when loading.
                XmlUtilities.WriteElement(writer, "Margins", new int[] { pageSettings.Margins.Left, pageSettings.Margins.Right, pageSettings.Margins.Top, pageSettings.Margins.Bottom });
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
