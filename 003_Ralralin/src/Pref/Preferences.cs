/*
 * Keeps the application's user preferences as static objects, one per category, and saves them to
 * or loads them from a single XML file under UserFolderPath. PutPreferences writes a root element
 * and then asks each category object, in a fixed order, to write its own element. GetPreferences
 * scans the file and hands the reader to whichever category's CategoryName equals an element's
 * name attribute. Each category reads its child elements until its own end tag, skips names it
 * does not know, and keeps its current values for anything missing. Subscribers to
 * PreferencesChanged are notified through OnPreferencesChanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Imaging;
using Ralralin.Utility_classes;
using Ralralin.DocClasses.Graph_Classes;
using Ralralin.MathLib1;
using Ralralin.Application_Forms.Pref;

namespace Ralralin.Pref
{
    public partial class Preferences
    {
        #region ------------  Enums -------------------

        /// <summary>
        /// None is 0, Box is 1 and Rectangle is 2, because no member is given an explicit value.
        /// </summary>
        public enum BBoxMode { None, Box, Rectangle }

        /// <summary>
        /// Saved in the file as its integer value (see GeneralitiesPref.PutPreferences and
        /// GetPreferences), so inserting or reordering members changes what saved files mean. A
        /// fresh GeneralitiesPref holds Default, which is 0.
        /// </summary>
        public enum HelpLanguage { Default, English, French, Chinese }

        /// <summary>
        /// Saved as an integer under ToolStripsPosition, so member order is part of the file
        /// format: Top is 0 and LeftRight is 4. A fresh GeneralitiesPref holds Top.
        /// </summary>
        public enum ToolStripPosition { Top, Left, Bottom, Right, LeftRight }

        /// <summary>
        /// B3DViewPref saves this as an integer under StickMode. The default there, Cylinder, is 2,
        /// so reordering members would make saved files select a different mode.
        /// </summary>
        public enum StickModes { ThinLine, Line, Cylinder, Parallelogram, TruncatedCone, Triaxe }

        /// <summary>
        /// B3DViewPref saves this as an integer under MarkerTextType. Its default, ShortName, is 2.
        /// </summary>
        public enum MarkerTextTypes { Num2D, Name, ShortName }

        /// <summary>
        /// Point is an alias of Graphic and both equal 0. The value is saved as an integer, so a
        /// saved Point reads back as Graphic and the two cannot be told apart. Num, which is 1, is
        /// the B3DViewPref default.
        /// </summary>
        public enum Marker2DDisplayModes { Graphic, Num, Name, ShortName, SphericalRender, CylindricalRender, OutlinedSphericalRender, OutlinedCylindricalRender, Point = Graphic }

        #endregion
        #region ------------  static strings ----------

#pragma warning disable CA2211 // Les champs non constants ne doivent pas être visibles
        /// <summary>
        /// Only the bare file name. The FileName property joins it to UserFolderPath.
        /// </summary>
        private static string sFileName = "Preferences.xml";
        /// <summary>
        /// Used only as the root element name when writing. GetPreferences never checks the root's
        /// name: it only looks for elements that carry a name attribute.
        /// </summary>
        private static string sCategory = "Preferences";

        /// <summary>
        /// Null until assigned. String concatenation treats null as empty, so an unset value makes
        /// FileName the separator followed by the file name, for example \Preferences.xml on
        /// Windows.
        /// </summary>
        public static string UserFolderPath;         // must be set outside of here
        //is used to GetPreferences() and PutPreferences()
#pragma warning restore CA2211 // Les champs non constants ne doivent pas être visibles

        public static string FileName
        {
            // Built fresh on each read, so a later change to UserFolderPath takes effect at the
            // next load or save.
            get
            {

                // With UserFolderPath set to D:\Prefs on Windows the separator is a backslash and
                // the result is D:\Prefs\Preferences.xml. A trailing separator already in
                // UserFolderPath is kept as it is, giving two in a row.
                return UserFolderPath + Path.DirectorySeparatorChar + sFileName;
            }
        }

        /// <summary>
        /// A bare line feed, not Environment.NewLine, so it is the same on every platform.
        /// </summary>
        public static string EOL = "\n";

        /// <summary>
        /// Eight entries, all upper case and without a leading dot. This is a public mutable list,
        /// so any code can add to it or remove from it.
        /// </summary>
        public static List<string> ImageExtensions = new List<string>(new string[] {
            "BMP", "DIB", "RLE", "JPG", "JPEG", "PNG", "GIF", "TIF" });

        #endregion
        #region -------- Handling preferences --------------------

        /// <summary>
        /// Backing delegate for the custom PreferencesChanged event. Here it is changed only by the
        /// compare-exchange loops below and read only by the snapshot in OnPreferencesChanged.
        /// </summary>
        private static EventHandler<PreferencesChangedEventArgs> PreferencesChangedEvent;

        /// <summary>
        /// Each category is one shared static instance. GetPreferences fills it in place and
        /// PutPreferences writes whatever instance these fields hold, so assigning a different
        /// object (for example one made by Copy) changes what the next save writes.
        /// </summary>
        public static GeneralitiesPref Generalities = new GeneralitiesPref();
        public static PrintingPref Printing = new PrintingPref();
        public static CapturePref Capture = new CapturePref();
        public static PlayPref Play = new PlayPref();
        public static TimeEventsPref TimeEvents = new TimeEventsPref();
        public static MeasuresPref Measures = new MeasuresPref();
        public static PressuresPref Pressures = new PressuresPref();
        public static VariablesPref Variables = new VariablesPref();
        public static ExportPref Export = new ExportPref();
        public static VideoScreenPref VideoScreen = new VideoScreenPref();
        public static B3DViewPref B3DView = new B3DViewPref();

        /// <summary>
        /// Custom add and remove accessors let subscribing and unsubscribing proceed from several
        /// threads without a lock. The list is rebuilt as a new delegate and swapped in atomically.
        /// </summary>
        public static event EventHandler<PreferencesChangedEventArgs> PreferencesChanged
        {
            add
            {
                EventHandler<PreferencesChangedEventArgs> PreferencesChangedPrevious;
                EventHandler<PreferencesChangedEventArgs> combination;
                EventHandler<PreferencesChangedEventArgs> current = PreferencesChangedEvent;
                // Each pass starts from the last value seen. If another thread changes the field
                // in between, the pass is repeated with that newer list.
                do
                {
                    PreferencesChangedPrevious = current;
                    // Delegate.Combine returns a new invocation list and leaves the old one
                    // untouched. If value is null, the result equals the current list, so nothing
                    // changes.
                    combination = (EventHandler<PreferencesChangedEventArgs>)Delegate.Combine(PreferencesChangedPrevious, value);
                    // CompareExchange stores combination only if the field still holds the list
                    // read at the start of the pass, and returns what was there. Example: two
                    // threads subscribe at once. One succeeds, the other gets back a list
                    // different from its PreferencesChangedPrevious and loops again, combining its
                    // handler with the winner's list so neither subscription is lost.
                    current = Interlocked.CompareExchange(ref PreferencesChangedEvent, combination, PreferencesChangedPrevious);
                } while (current != PreferencesChangedPrevious);
            }
            remove
            {
                EventHandler<PreferencesChangedEventArgs> PreferencesChangedPrevious;
                EventHandler<PreferencesChangedEventArgs> removal;
                EventHandler<PreferencesChangedEventArgs> current = PreferencesChangedEvent;
                // Same retry scheme as add: build the list without value, then install it only if
                // no other thread changed the field meanwhile.
                do
                {
                    PreferencesChangedPrevious = current;
                    // Delegate.Remove drops the last occurrence of value. If value is not
                    // subscribed, the same list comes back. Removing the only handler yields null,
                    // which OnPreferencesChanged treats as no subscribers.
                    removal = (EventHandler<PreferencesChangedEventArgs>)Delegate.Remove(PreferencesChangedPrevious, value);
                    // A mismatch between current and PreferencesChangedPrevious means a concurrent
                    // change, so removal is recomputed from the newer list.
                    current = Interlocked.CompareExchange(ref PreferencesChangedEvent, removal, PreferencesChangedPrevious);
                } while (current != PreferencesChangedPrevious);
            }
        }

        /// <summary>
        /// Public and static, so any code that has changed preferences can announce it. The sender
        /// argument is null because the event belongs to no instance.
        /// </summary>
        public static void OnPreferencesChanged(PreferencesChangedEventArgs preferencesChangedEventArgs)
        {
            // Copying the field into a local means an unsubscribe on another thread, between the
            // null test and the call, cannot leave a null delegate to invoke. A handler added
            // after this copy is not called for this notification.
            EventHandler<PreferencesChangedEventArgs> handler = PreferencesChangedEvent;
            if (handler != null)
            {
                // Handlers run one after another on the calling thread, in subscription order. An
                // exception in one of them stops the rest and reaches the caller.
                handler(null, preferencesChangedEventArgs);
            }
        }

        /// <summary>
        /// Loads every known category into the existing static instances. Any field whose element
        /// is missing keeps its current value. Every exception is swallowed, so a missing or
        /// malformed file leaves the defaults or earlier values in place without an error.
        /// </summary>
        public static void GetPreferences()
        {
            // This local hides the static property, so the path is computed once and stays fixed
            // for the rest of the call.
            string FileName = Preferences.FileName;
            XmlReader reader = null;

            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // PutPreferences indents its output and writes XML comments. Ignoring whitespace
                // and comments keeps those nodes away from the category loops, which then see
                // mainly elements, text and end tags.
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;

                // Throws if the file does not exist yet, for example on first run. The empty catch
                // turns that into "nothing loaded".
                reader = XmlReader.Create(FileName, settings);

                // Walks every node. A category method returns with the reader on its category's
                // end tag, and the next Read moves past it, so the scan continues with the next
                // sibling category.
                while (reader.Read())
                {
                    // Category elements are recognised by a name attribute. Elements without
                    // attributes are read past here.
                    if (reader.HasAttributes)
                    {
                        // GetAttribute returns null when the element has attributes but none
                        // called name. The check below then skips it.
                        string category = reader.GetAttribute("name");

                        if (category != null)
                        {
                            // string.Equals is an ordinal, case-sensitive comparison. A category
                            // name saved in other casing is not matched and falls through to
                            // ReadUnknownElementCategory.
                            if (category.Equals(Preferences.Generalities.CategoryName))
                            {
                                // The reader is still on the category's start element. Each
                                // category method records that element's name and reads until the
                                // matching end tag.
                                Preferences.Generalities.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.Printing.CategoryName))
                            {
                                Preferences.Printing.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.Capture.CategoryName))
                            {
                                Preferences.Capture.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.Play.CategoryName))
                            {
                                Preferences.Play.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.TimeEvents.CategoryName))
                            {
                                Preferences.TimeEvents.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.Measures.CategoryName))
                            {
                                Preferences.Measures.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.Pressures.CategoryName))
                            {
                                Preferences.Pressures.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.Variables.CategoryName))
                            {
                                Preferences.Variables.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.Export.CategoryName))
                            {
                                Preferences.Export.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.VideoScreen.CategoryName))
                            {
                                Preferences.VideoScreen.GetPreferences(reader);
                            }
                            else if (category.Equals(Preferences.B3DView.CategoryName))
                            {
                                Preferences.B3DView.GetPreferences(reader);
                            }
                            else
                            {
                                // Elements whose name attribute matches no CategoryName go to
                                // ReadUnknownElementCategory rather than to a category object. The
                                // scan then carries on with the next nodes.
                                XmlUtilities.ReadUnknownElementCategory(reader);
                            }

                        }
                    }
                }
            }
            catch { }
            finally
            {
                // Runs after success and after a swallowed exception alike, so the file handle is
                // released in every case.
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Saves every category. The existing file is moved aside as a .bak before writing and
        /// restored if writing fails. Unlike GetPreferences, no exception is caught here: after the
        /// restore in finally, the exception reaches the caller.
        /// </summary>
        public static void PutPreferences()
        {
            // Stays non-null only while a backup exists that has not yet been confirmed unneeded.
            // The finally block reads it to decide whether to restore.
            string fileNameBackup = null;

            string FileName = Preferences.FileName;

            XmlWriter writer = null;

            try
            {
                // first, backup the existing file
                if (File.Exists(FileName))
                {
                    // For D:\Prefs\Preferences.xml the backup is D:\Prefs\Preferences.xml.bak.
                    fileNameBackup = FileName + ".bak";
                    // Renaming rather than copying leaves no file at FileName, so XmlWriter.Create
                    // below starts a new one while the previous content survives under the .bak
                    // name.
                    File.Move(FileName, fileNameBackup);
                }

                XmlWriterSettings settings = new XmlWriterSettings();
                // Indented output keeps the file readable for hand editing. GetPreferences ignores
                // the whitespace this adds.
                settings.Indent = true;

                // Creates the file. From here on, a failure leaves a partial file at FileName,
                // which finally replaces with the backup.
                writer = XmlWriter.Create(FileName, settings);

                // Written before the root element, so this comment sits outside it in the document
                // prolog.
                writer.WriteComment("Preferences file for Ralralin");

                // Every category element is nested inside this root. The matching WriteEndElement
                // comes after the last category.
                writer.WriteStartElement(Preferences.sCategory);

                // writing each category
                Preferences.Generalities.PutPreferences(writer);
                // Categories are written in this order. Loading does not depend on the order,
                // because GetPreferences dispatches on the name attribute.
                Preferences.Printing.PutPreferences(writer);
                Preferences.Capture.PutPreferences(writer);
                Preferences.Play.PutPreferences(writer);
                Preferences.TimeEvents.PutPreferences(writer);
                Preferences.Measures.PutPreferences(writer);
                Preferences.Pressures.PutPreferences(writer);
                Preferences.Variables.PutPreferences(writer);
                Preferences.Export.PutPreferences(writer);
                Preferences.VideoScreen.PutPreferences(writer);
                // Each category's PutPreferences ends with WriteEndElement, closing the element it
                // opened through WriteCategoryPrefHeader. This keeps the root open for the next
                // category.
                Preferences.B3DView.PutPreferences(writer);

                // Closes the root element opened above.
                writer.WriteEndElement();

                // Flushing and closing before the backup is deleted means the new file is complete
                // on disk before the old copy is discarded.
                writer.Flush();
                writer.Close();
                // Cleared so the finally block does not close the writer a second time.
                writer = null;

                // success -> remove de backup file
                if (fileNameBackup != null)
                {
                    // The backup is no longer needed. Clearing fileNameBackup is what tells
                    // finally that the save succeeded and nothing should be restored.
                    File.Delete(fileNameBackup);
                    fileNameBackup = null;
                }
            }
            finally
            {
                // Still non-null only if an exception struck before the normal Close. Closing
                // releases the file so it can be deleted below.
                if (writer != null)
                {
                    writer.Close();
                }

                // Reached with a backup name only after a failure that followed the rename. The
                // partial new file is deleted and the backup renamed back, so FileName again holds
                // what it held before the call. When no file existed beforehand there is no
                // backup, and whatever was partly written stays.
                if (fileNameBackup != null)
                {
                    if (File.Exists(FileName))
                    {
                        File.Delete(FileName);
                    }

                    File.Move(fileNameBackup, FileName);
                }
            }
        }

        #endregion
        #region ------- General ----------------------

        /// <summary>
        /// Members are int constants, not enum values. The struct holds no instance data and is
        /// used only for these names.
        /// </summary>
        public struct Language { public const int Default = 0, English = 1, French = 2, Deutch = 3, Spanish = 4, Italian = 5, Portuguese = 6, Chinese = 7; }

        /// <summary>
        /// General settings. Unlike some categories, it provides Copy and Equals so callers can
        /// make and compare a working copy.
        /// </summary>
        public class GeneralitiesPref
        {
#pragma warning disable CS0648
            /// <summary>
            /// No initializer, so a fresh instance holds 0. Saved and loaded as a plain integer
            /// under Culture.
            /// </summary>
            public int culture;
            /// <summary>
            /// Starts empty. An empty or invalid path makes GetDefaultPhoto fall back to the
            /// built-in logo, because File.Exists is false for it.
            /// </summary>
            public string defaultImageFile = "";
            public HelpLanguage helpCulture;

            public bool PlaceAlongVerticalAxisFirst;
            /// <summary>
            /// Default r3over4, which GetVideoSizeFactor maps to 0.75. GetSizeFactor falls back to
            /// this value when handed a negative mode.
            /// </summary>
            public SizeRatios SizeMode = SizeRatios.r3over4;
            public bool PreserveVideoSizeRatio = true;

            public ToolStripPosition ToolStripsPosition;
#pragma warning restore CS0648

            /// <summary>
            /// Builds a new instance field by field. Enums and booleans are plain values, and the
            /// image path goes through string.Copy.
            /// </summary>
            public GeneralitiesPref Copy()
            {
                GeneralitiesPref instance = new GeneralitiesPref();

                instance.culture = this.culture;
                instance.defaultImageFile = string.Copy(this.defaultImageFile);
                instance.helpCulture = this.helpCulture;
                instance.PlaceAlongVerticalAxisFirst = this.PlaceAlongVerticalAxisFirst;
                instance.SizeMode = this.SizeMode;
                instance.PreserveVideoSizeRatio = this.PreserveVideoSizeRatio;
                instance.ToolStripsPosition = this.ToolStripsPosition;

                return instance;
            }

            /// <summary>
            /// An overload taking GeneralitiesPref, not an override of object.Equals, so == and
            /// object.Equals still compare references. The path comparison is ordinal and
            /// case-sensitive.
            /// </summary>
            public bool Equals(GeneralitiesPref pref)
            {
                return (pref.culture == this.culture) && pref.defaultImageFile.Equals(this.defaultImageFile)
                    && pref.helpCulture == this.helpCulture && pref.PlaceAlongVerticalAxisFirst == this.PlaceAlongVerticalAxisFirst
                    && pref.SizeMode == this.SizeMode && pref.PreserveVideoSizeRatio == this.PreserveVideoSizeRatio
                    && pref.ToolStripsPosition == this.ToolStripsPosition;
            }

            /// <summary>
            /// This text is the name attribute that GetPreferences matches at load time. Changing
            /// it would stop existing files from loading this category.
            /// </summary>
            public string CategoryName
            {
                get
                {
                    return "Generalities";
                }
            }

            /// <summary>
            /// Category reader pattern shared by every category here. On entry the reader sits on
            /// the category element. The method moves into the children, handles those it knows,
            /// and stops on the category's end tag, which the top-level loop then reads past.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                // The try covers the whole loop. A bad value, such as non-numeric text in Culture,
                // ends reading of this category: fields already read keep their new values, the
                // rest keep their old ones, and the top-level loop resumes from wherever the
                // reader stopped.
                try
                {
                    // The category element's own name, remembered so the loop can recognise the
                    // end tag that closes it.
                    string category = reader.Name;

                    // Moves off the start tag to the first child, or to the end tag when the
                    // category is empty.
                    reader.Read();

                    // Stops only on the end tag whose name equals the category element's name.
                    // Each child's end tag is consumed by its reader call and never seen here.
                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        // Only element nodes are dispatched by name. Any other node is passed over
                        // with a single Read.
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("Culture"))
                            {
                                // MoveToContent leaves the reader in place when it is already on
                                // an element. ReadElementContentAsInt then reads the text and
                                // moves past the child's end tag, so the loop needs no extra Read.
                                reader.MoveToContent();
                                this.culture = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("Image"))
                            {
                                reader.MoveToContent();
                                this.defaultImageFile = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("HelpLanguage"))
                            {
                                reader.MoveToContent();
                                // The integer is cast without validation. A number that matches no
                                // HelpLanguage member is stored as is.
                                this.helpCulture = (HelpLanguage)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("PlaceAlongVerticalAxisFirst"))
                            {
                                reader.MoveToContent();
                                this.PlaceAlongVerticalAxisFirst = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("VideoSizeRatio"))
                            {
                                reader.MoveToContent();
                                // Same unchecked cast. A value outside SizeRatios ends up in
                                // GetVideoSizeFactor's default branch, which returns 1.
                                this.SizeMode = (SizeRatios)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("PreserveVideoSizeRatio"))
                            {
                                reader.MoveToContent();
                                this.PreserveVideoSizeRatio = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ToolStripsPosition"))
                            {
                                reader.MoveToContent();
                                // ToolStripPosition is stored as its integer value, so 4 reads
                                // back as LeftRight.
                                this.ToolStripsPosition = (ToolStripPosition)reader.ReadElementContentAsInt();
                            }
                            else
                            {
                                // Unknown child elements, including any this class does not
                                // recognise, are skipped through SkipElement so the loop can go
                                // on.
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            // Any non-element node, such as text between children, is skipped with
                            // one Read.
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Writes the header, then one element per field, then closes the element opened by the
            /// header. The element names here must match the ones GetPreferences tests, or values
            /// will be written but never read back.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "Culture", this.culture);
                XmlUtilities.WriteElement(writer, "Image", this.defaultImageFile);
                // Enums are written as integers, matching the integer reads in GetPreferences.
                XmlUtilities.WriteElement(writer, "HelpLanguage", (int)this.helpCulture);
                XmlUtilities.WriteElement(writer, "PlaceAlongVerticalAxisFirst", this.PlaceAlongVerticalAxisFirst);
                XmlUtilities.WriteElement(writer, "VideoSizeRatio", (int)this.SizeMode);
                XmlUtilities.WriteElement(writer, "PreserveVideoSizeRatio", this.PreserveVideoSizeRatio);
                XmlUtilities.WriteElement(writer, "ToolStripsPosition", (int)this.ToolStripsPosition);

                writer.WriteEndElement();
            }

            /// <summary>
            /// A negative scaleMode means "use the saved setting". Example: with SizeMode at its
            /// default r3over4, GetSizeFactor((SizeRatios)(-1)) returns 0.75. A non-negative mode
            /// is converted directly.
            /// </summary>
            public float GetSizeFactor(SizeRatios scaleMode)
            {
                return this.GetVideoSizeFactor(((int)scaleMode) < 0 ? this.SizeMode : scaleMode);
            }

            /// <summary>
            /// Maps each ratio to its scale factor, for example r3over8 to 0.375. Any value not
            /// listed, including out-of-range casts, gives 1, meaning no scaling.
            /// </summary>
            public float GetVideoSizeFactor(SizeRatios mode)
            {
                switch (mode)
                {
                    case SizeRatios.r1over1:
                        return 1f;
                    case SizeRatios.r3over4:
                        return 0.75f;
                    case SizeRatios.r1over2:
                        return 0.5f;
                    case SizeRatios.r3over8:
                        return 0.375f;
                    case SizeRatios.r1over4:
                        return 0.25f;
                    default:
                        return 1f;
                }
            }


            /// <summary>
            /// Never returns null. Any failure, a missing path or a file that does not exist gives
            /// a copy of the built-in logo instead.
            /// </summary>
            public Image GetDefaultPhoto()
            {
                Image img = null;

                try
                {
                    string pathImg = this.defaultImageFile;
                    // File.Exists returns false for an empty string, so the default empty path
                    // goes straight to the fallback.
                    if (pathImg != null && File.Exists(pathImg))
                    {
                        // An exception while decoding is swallowed by the empty catch below,
                        // leaving img null for the fallback.
                        img = GifWriter.ImageFromFile(pathImg);  // paliatif non satisfaisant le probleme de parametres de codeur dans le fichier
                    }
                }
                catch
                {
                }
                finally
                {
                    // Runs whether loading succeeded, failed or was never tried. Cloning hands the
                    // caller its own Image, which it may dispose without touching the resource
                    // object.
                    if (img == null)
                    {
                        img = (Image)Properties.Resources.Logo_RalralinCompact.Clone();
                    }
                }

                return img;

            }
        }



        #endregion
        #region -------- Printing ------------------

        /// <summary>
        /// Four print switches, all true by default. This class has no Copy or Equals.
        /// </summary>
        public class PrintingPref
        {

            public string CategoryName
            {
                get
                {
                    return "Printing";
                }
            }

            public bool printInfo = true;
            public bool printPhoto = true;
            public bool printComment = true;
            public bool printBorder = true;

            /// <summary>
            /// Same reader pattern as GeneralitiesPref.GetPreferences. A non-boolean value ends the
            /// read for this category and leaves the remaining flags unchanged.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("PrintInfo"))
                            {
                                reader.MoveToContent();
                                // ReadElementContentAsBoolean accepts the XML Schema forms true,
                                // false, 1 and 0. Anything else throws, and the catch ends the
                                // category read.
                                this.printInfo = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("PrintPhoto"))
                            {
                                reader.MoveToContent();
                                this.printPhoto = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("PrintComment"))
                            {
                                reader.MoveToContent();
                                this.printComment = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("PrintBorder"))
                            {
                                reader.MoveToContent();
                                this.printBorder = reader.ReadElementContentAsBoolean();
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Element names written here must stay equal to the names tested in GetPreferences.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "PrintInfo", this.printInfo);
                XmlUtilities.WriteElement(writer, "PrintPhoto", this.printPhoto);
                XmlUtilities.WriteElement(writer, "PrintComment", this.printComment);
                XmlUtilities.WriteElement(writer, "PrintBorder", this.printBorder);

                writer.WriteEndElement();
            }
        }

        #endregion
        #region -------- Capture -------------------

        public partial class CapturePref
        {
            #region Legacy
            /// <summary>
            /// Saved under the element name DirectShowUsed, not the field name.
            /// </summary>
            public bool DirectShowUsedToCapture;
            public int NumOfCam;
            /// <summary>
            /// Saved under DefaultRecordingDuration and read with ReadElementContentAsDouble.
            /// </summary>
            public double DefaultDuration;

            public bool UseDefaultTempFolderForTempAvi;
            /// <summary>
            /// Has no initializer. GetPreferences calls Clear on it and PutPreferences iterates it,
            /// so it must already refer to a list before either runs. Otherwise the load's catch
            /// swallows the resulting exception and none of this category is read.
            /// </summary>
            public List<string> TempAviStorageFolders;

            public bool MjpegCompatible;


            public DraleTix.RendererTypes CaptureRendererType;

            /// <summary>
            /// Saved under the element name PAL_OR_NTSC.
            /// </summary>
            public bool OnlyDV;

            /// <summary>
            /// Starts at -1. It is written and read back as a plain integer.
            /// </summary>
            public int CaptureMode = -1;


            public float FrameRate;
            /// <summary>
            /// Saved as the integer value of the enum under BinningFactor.
            /// </summary>
            public DraleTix.BinningFactor BinningFactor = DraleTix.BinningFactor.Disable;


            public bool UsePixelClockMax;
            public bool AOI_used;
            /// <summary>
            /// AOI width and height start at zero and are saved as plain integers.
            /// </summary>
            public int AOI_width = 0;
            public int AOI_height = 0;


            public bool ImageFormatUsed = false;

            /// <summary>
            /// Starts null. Equals calls ImageFormatName.Equals, so comparing needs a non-null
            /// value on the argument's side.
            /// </summary>
            public string ImageFormatName = null;


            public bool SameCompressorForAllCameras;

            public string CompressorName;
            /// <summary>
            /// Starts at -1. This global quality is read without a range check, while per-camera
            /// qualities in the attributed Compressor elements are accepted only from 1 to 100.
            /// </summary>
            public int CompressionQuality = -1;

            /// <summary>
            /// Parallel to CompressionsQualities and indexed by zero-based camera number. The XML
            /// numbers cameras from 1. Loading only overwrites existing slots and never adds any,
            /// so both lists must be sized before GetPreferences runs.
            /// </summary>
            public List<string> CompressorsNames;
            public List<int> CompressionsQualities;

            /// <summary>
            /// Read and written under the element name DirectShowPreviewInCapture.
            /// </summary>
            public bool DirectShowPreviewInCapture = false;
            public int RefreshPeriod = 60;

            /// <summary>
            /// No initializer. PutPreferences calls Save on it, and GetPreferences replaces it
            /// whenever the file has a matching element.
            /// </summary>
            public DraleTix.B264Parameters B264params;
            #endregion
            #region GenICam
            /// <summary>
            /// Saved as an integer under GenICamDefaultCameraModel.
            /// </summary>
            public PelneVex.CameraModels DefaultCameraModel;
            public bool GenICamAllowSameModel;

            public bool GenICamRawSensorData;

            public DraleTix.BinningFactor GenICamBinningFactor = DraleTix.BinningFactor.Disable;

            public bool GenICamEgalizeAOI = false;
            public bool GenICamAOIused;
            public int GenICamAOIwidth = 0;
            public int GenICamAOIheight = 0;

            public bool GenICamImageFormatUsed = false;

            public string GenICamImageFormatName = null;

            public float GenICamFrameRate;

            /// <summary>
            /// Defaults to deferred compression. GetGenICamRTCompressor returns
            /// BayerCompressors.none unless this is RealTimeCompression.
            /// </summary>
            public CompressMode GenICamCompressMode = CompressMode.DeferredTimeCompression;

            public bool GenICamSameRTCompressorForAllCameras;

            /// <summary>
            /// Used as the real-time type for all cameras when GenICamSameRTCompressorForAllCameras
            /// is set or the per-camera list is empty.
            /// </summary>
            public PelneVex.BayerCompressors GenICamCompressorType = PelneVex.BayerCompressors.BAYERRG;

            /// <summary>
            /// Initial quality comes from AviSettings.DEFAULT_COMPRESSION_QUALITY. The same
            /// constant seeds GenICamCompQuality.
            /// </summary>
            public int GenICamRTCompQuality = AviSettings.DEFAULT_COMPRESSION_QUALITY;

            /// <summary>
            /// Parallel to GenICamRTCompressionsQualities and indexed by zero-based camera number.
            /// As with CompressorsNames, loading fills only slots that already exist.
            /// </summary>
            public List<PelneVex.BayerCompressors> GenICamRTCompressorsTypes;
            public List<int> GenICamRTCompressionsQualities;

            public bool GenICamSameCompressorForAllCameras;

            public string GenICamCompressorName;

            public int GenICamCompQuality = AviSettings.DEFAULT_COMPRESSION_QUALITY;

            /// <summary>
            /// Parallel to GenICamCompressionsQualities and sized before loading, as for
            /// CompressorsNames.
            /// </summary>
            public List<string> GenICamCompressorsNames;
            public List<int> GenICamCompressionsQualities;

            public PelneVex.B264Parameters GenICamB264params;

            public bool GenICamTriggerExtern = false;
            /// <summary>
            /// Zero cast to the enum. It is saved and read as an integer.
            /// </summary>
            public PelneVex.TriggerActivations GenICamTriggerActivation = 0;
            /// <summary>
            /// Both this and GenICamRefreshFrameRate start at -1 and are saved as plain integers.
            /// </summary>
            public int GenICamMasterCam = -1;
            public int GenICamRefreshFrameRate = -1;
            public bool GenICamOpenMP;
            #endregion

            /// <summary>
            /// Builds an independent instance. Value fields are assigned and strings go through
            /// string.Copy. Lists pass through the StringListExtension, IntListExtension and
            /// BayerCompressorsListExtension Copy helpers instead of being assigned directly.
            /// </summary>
            public CapturePref Copy()
            {
                CapturePref instance = new CapturePref();

                instance.DirectShowUsedToCapture = this.DirectShowUsedToCapture;
                instance.NumOfCam = this.NumOfCam;
                instance.DefaultDuration = this.DefaultDuration;

                instance.UseDefaultTempFolderForTempAvi = this.UseDefaultTempFolderForTempAvi;
                instance.TempAviStorageFolders = StringListExtension.Copy( this.TempAviStorageFolders );

                instance.MjpegCompatible = this.MjpegCompatible;


                instance.CaptureRendererType = this.CaptureRendererType;

                instance.OnlyDV = this.OnlyDV;

                instance.CaptureMode = this.CaptureMode;


                instance.FrameRate = this.FrameRate;
                instance.BinningFactor = this.BinningFactor;


                instance.UsePixelClockMax = this.UsePixelClockMax;
                instance.AOI_used = this.AOI_used;
                instance.AOI_width = this.AOI_width;
                instance.AOI_height = this.AOI_height;


                instance.ImageFormatUsed = this.ImageFormatUsed;

                instance.ImageFormatName = string.Copy( this.ImageFormatName );


                instance.SameCompressorForAllCameras = this.SameCompressorForAllCameras;

                instance.CompressorName = string.Copy(this.CompressorName );
                instance.CompressionQuality = this.CompressionQuality;

                instance.CompressorsNames = StringListExtension.Copy(this.CompressorsNames);
                instance.CompressionsQualities = IntListExtension.Copy(this.CompressionsQualities);

                instance.DirectShowPreviewInCapture = this.DirectShowPreviewInCapture;
                instance.RefreshPeriod = this.RefreshPeriod;
                instance.DefaultCameraModel = this.DefaultCameraModel;
                instance.GenICamAllowSameModel = this.GenICamAllowSameModel;
                instance.GenICamRawSensorData = this.GenICamRawSensorData;
                instance.GenICamBinningFactor = this.GenICamBinningFactor;
                instance.GenICamEgalizeAOI = this.GenICamEgalizeAOI;
                instance.GenICamAOIused = this.GenICamAOIused;
                instance.GenICamAOIwidth = this.GenICamAOIwidth;
                instance.GenICamAOIheight = this.GenICamAOIheight;
                instance.GenICamImageFormatName = string.Copy(this.GenICamImageFormatName);
                instance.GenICamFrameRate = this.GenICamFrameRate;
                instance.GenICamCompressMode = this.GenICamCompressMode;
                instance.GenICamSameRTCompressorForAllCameras = this.GenICamSameRTCompressorForAllCameras;
                instance.GenICamCompressorType = this.GenICamCompressorType;
                instance.GenICamRTCompQuality = this.GenICamRTCompQuality;
                instance.GenICamRTCompressorsTypes = BayerCompressorsListExtension.Copy(this.GenICamRTCompressorsTypes);
                instance.GenICamRTCompressionsQualities = IntListExtension.Copy(this.GenICamRTCompressionsQualities);
                instance.GenICamSameCompressorForAllCameras = this.GenICamSameCompressorForAllCameras;
                instance.GenICamCompressorName = string.Copy(this.GenICamCompressorName);
                instance.GenICamCompQuality = this.GenICamCompQuality;
                instance.GenICamCompressorsNames = StringListExtension.Copy(this.GenICamCompressorsNames);
                instance.GenICamCompressionsQualities = IntListExtension.Copy(this.GenICamCompressionsQualities);
                instance.GenICamTriggerExtern = this.GenICamTriggerExtern;
                instance.GenICamTriggerActivation = this.GenICamTriggerActivation;
                instance.GenICamMasterCam = this.GenICamMasterCam;
                instance.GenICamRefreshFrameRate = this.GenICamRefreshFrameRate;
                instance.GenICamOpenMP = this.GenICamOpenMP;


                return instance;
            }

            /// <summary>
            /// Field-by-field comparison, with lists compared through the EqualsTo helpers. Floats
            /// and doubles such as FrameRate and DefaultDuration are compared exactly. The string
            /// fields call Equals on the argument's value, so those must be non-null on that side.
            /// </summary>
            public bool Equals(CapturePref pref)
            {
                return (pref.DirectShowUsedToCapture == this.DirectShowUsedToCapture) && (pref.NumOfCam == this.NumOfCam)
                    && (pref.DefaultDuration == this.DefaultDuration) && (pref.UseDefaultTempFolderForTempAvi == this.UseDefaultTempFolderForTempAvi)
                    && StringListExtension.EqualsTo(pref.TempAviStorageFolders, this.TempAviStorageFolders)
                    && (pref.MjpegCompatible == this.MjpegCompatible)
                    && (pref.CaptureRendererType == this.CaptureRendererType)
                    && (pref.OnlyDV == this.OnlyDV) && (pref.CaptureMode == this.CaptureMode)
                    && (pref.FrameRate == this.FrameRate) && ( pref.BinningFactor == this.BinningFactor )
                    && pref.UsePixelClockMax == this.UsePixelClockMax && pref.AOI_used == this.AOI_used && pref.AOI_width == this.AOI_width && pref.AOI_height == this.AOI_height
                    && (pref.ImageFormatUsed == this.ImageFormatUsed) && pref.ImageFormatName.Equals(this.ImageFormatName)
                    && pref.SameCompressorForAllCameras == this.SameCompressorForAllCameras && pref.CompressorName.Equals(this.CompressorName) && pref.CompressionQuality == this.CompressionQuality
                    && StringListExtension.EqualsTo(pref.CompressorsNames, this.CompressorsNames) && IntListExtension.EqualsTo(pref.CompressionsQualities, this.CompressionsQualities)
                    && (pref.DirectShowPreviewInCapture == this.DirectShowPreviewInCapture) && pref.RefreshPeriod == this.RefreshPeriod
                    && pref.DefaultCameraModel == this.DefaultCameraModel
                    && pref.GenICamAllowSameModel == this.GenICamAllowSameModel
                    && pref.GenICamRawSensorData == this.GenICamRawSensorData
                    && pref.GenICamBinningFactor == this.GenICamBinningFactor
                    && pref.GenICamEgalizeAOI == this.GenICamEgalizeAOI
                    && pref.GenICamAOIused == this.GenICamAOIused
                    && pref.GenICamAOIwidth == this.GenICamAOIwidth
                    && pref.GenICamAOIheight == this.GenICamAOIheight
                    && pref.GenICamImageFormatName.Equals(this.GenICamImageFormatName)
                    && pref.GenICamFrameRate == this.GenICamFrameRate
                    && pref.GenICamCompressMode == this.GenICamCompressMode
                    && pref.GenICamSameRTCompressorForAllCameras == this.GenICamSameRTCompressorForAllCameras
                    && pref.GenICamCompressorType == this.GenICamCompressorType
                    && pref.GenICamRTCompQuality == this.GenICamRTCompQuality
                    && BayerCompressorsListExtension.EqualsTo(pref.GenICamRTCompressorsTypes, this.GenICamRTCompressorsTypes)
                    && IntListExtension.EqualsTo(pref.GenICamRTCompressionsQualities, this.GenICamRTCompressionsQualities)
                    && pref.GenICamSameCompressorForAllCameras == this.GenICamSameCompressorForAllCameras
                    && pref.GenICamCompressorName.Equals(this.GenICamCompressorName)
                    && pref.GenICamCompQuality == this.GenICamCompQuality
                    && StringListExtension.EqualsTo(pref.GenICamCompressorsNames, this.GenICamCompressorsNames)
                    && IntListExtension.EqualsTo(pref.GenICamCompressionsQualities, this.GenICamCompressionsQualities)
                    && pref.GenICamTriggerExtern == this.GenICamTriggerExtern
                    && pref.GenICamTriggerActivation == this.GenICamTriggerActivation
                    && pref.GenICamMasterCam == this.GenICamMasterCam
                    && pref.GenICamRefreshFrameRate == this.GenICamRefreshFrameRate
                    && pref.GenICamOpenMP == this.GenICamOpenMP
                    ;
            }

            /// <summary>
            /// Matched against the name attribute at load time. Renaming it would orphan the
            /// Capture section of existing files.
            /// </summary>
            public string CategoryName
            {
                get
                {
                    return "Capture";
                }
            }

            /// <summary>
            /// Same reader pattern as the other categories. In addition, compressor names are
            /// checked against the compressors installed now, and 1-based per-camera entries are
            /// mapped onto the existing zero-based lists.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    // Queried once per load. Only compressor names present in this list are
                    // accepted from the file.
                    List<string> videoCompressors = DraleTix.Utilities.GetVideoCompressors();

                    List<string> rendererTypes = new List<string>(Enum.GetNames(typeof(DraleTix.RendererTypes)));

                    string category = reader.Name;

                    // Emptied first so the folder elements read below replace the current list
                    // instead of adding to it on a repeated load.
                    this.TempAviStorageFolders.Clear();

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("DirectShowUsed"))
                            {
                                reader.MoveToContent();
                                this.DirectShowUsedToCapture = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("NumOfCam"))
                            {
                                reader.MoveToContent();
                                this.NumOfCam = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("DefaultRecordingDuration"))
                            {
                                reader.MoveToContent();
                                this.DefaultDuration = reader.ReadElementContentAsDouble();
                            }
                            else if (reader.Name.Equals("UseDefaultTempFolderForTempAvi"))
                            {
                                reader.MoveToContent();
                                this.UseDefaultTempFolderForTempAvi = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("TempAviStorageFolder"))
                            {
                                reader.MoveToContent();
                                // Each TempAviStorageFolder element appends one entry.
                                // PutPreferences writes one such element per folder, so the order
                                // and count round-trip.
                                this.TempAviStorageFolders.Add(reader.ReadElementContentAsString());
                            }
                            else if (reader.Name.Equals("MjpegCompatible"))
                            {
                                reader.MoveToContent();
                                this.MjpegCompatible = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("CaptureRenderer"))
                            {
                                reader.MoveToContent();
                                // The renderer is stored by enum name. An unknown name makes
                                // Enum.Parse throw, which ends reading of the whole Capture
                                // category at this point.
                                this.CaptureRendererType = (DraleTix.RendererTypes)Enum.Parse(typeof(DraleTix.RendererTypes),
                                    reader.ReadElementContentAsString());
                            }
                            else if (reader.Name.Equals("PAL_OR_NTSC"))
                            {
                                reader.MoveToContent();
                                // Element PAL_OR_NTSC maps to the OnlyDV field.
                                this.OnlyDV = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("CaptureMode"))
                            {
                                reader.MoveToContent();
                                this.CaptureMode = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("FrameRate"))
                            {
                                reader.MoveToContent();
                                this.FrameRate = reader.ReadElementContentAsFloat();
                            }
                            else if (reader.Name.Equals("BinningFactor"))
                            {
                                reader.MoveToContent();
                                // An unchecked integer cast, as for the other integer-coded enums
                                // here.
                                this.BinningFactor = (DraleTix.BinningFactor)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("UsePixelClockMax"))
                            {
                                reader.MoveToContent();
                                this.UsePixelClockMax = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("AOIused"))
                            {
                                reader.MoveToContent();
                                this.AOI_used = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("AOIwidth"))
                            {
                                reader.MoveToContent();
                                this.AOI_width = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("AOIheight"))
                            {
                                reader.MoveToContent();
                                this.AOI_height = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("ImageFormatUsed"))
                            {
                                reader.MoveToContent();
                                this.ImageFormatUsed = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ImageFormatName"))
                            {
                                reader.MoveToContent();
                                this.ImageFormatName = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("SameCompressorForAllCameras"))
                            {
                                reader.MoveToContent();
                                this.SameCompressorForAllCameras = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("Compressor") && !reader.HasAttributes)
                            {
                                // This branch takes only Compressor elements without attributes,
                                // which hold the global compressor. Attributed Compressor elements
                                // fall through to the per-camera branch further down.
                                reader.MoveToContent();
                                string compressorName = reader.ReadElementContentAsString();
                                // A name that is not currently installed is ignored, so
                                // CompressorName keeps its previous value.
                                if (videoCompressors.Contains(compressorName))
                                {
                                    this.CompressorName = compressorName;
                                }
                            }
                            else if (reader.Name.Equals("CompressionQuality"))
                            {
                                reader.MoveToContent();
                                // Stored without a range check, unlike per-camera qualities.
                                this.CompressionQuality = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("Compressor"))
                            {
                                // Reached only by Compressor elements that have attributes,
                                // because the attribute-less case is taken above. The attributes
                                // carry the name and quality, and the text is the 1-based camera
                                // number.
                                try
                                {
                                    string compressorName = reader.GetAttribute(Utilities.AttributeCompressorName);
                                    // GetAttribute returns null when the attribute is missing.
                                    // int.Parse then throws, as it does for non-numeric text, and
                                    // the inner catch skips only this element instead of ending
                                    // the category.
                                    int compressorQuality = int.Parse(reader.GetAttribute(Utilities.AttributeCompressorQuality));

                                    reader.MoveToContent();

                                    // The element text is the camera number, counted from 1, as
                                    // written by PutPreferences with i + 1.
                                    int compNum = reader.ReadElementContentAsInt();

                                    // Numbers outside 1..Count are ignored, and the list is never
                                    // grown. Example: with two entries, numbers 1 and 2 fill
                                    // indexes 0 and 1, and 3 is dropped.
                                    if (compNum > 0 && compNum <= this.CompressorsNames.Count)
                                    {
                                        // A name not installed now is stored as the
                                        // GUINoCompressor string rather than kept. GetCompressor
                                        // treats that string as meaning no compressor.
                                        this.CompressorsNames[compNum - 1] = videoCompressors.Contains(compressorName) ? compressorName : Utilities.GetString(Utilities.GUINoCompressor);

                                        // Quality is applied only from 1 to 100. For example, 0 or
                                        // 150 leaves the slot's current quality in place while the
                                        // name is still updated.
                                        if (compressorQuality > 0 && compressorQuality <= 100)
                                        {
                                            this.CompressionsQualities[compNum - 1] = compressorQuality;
                                        }
                                    }
                                }
                                catch
                                {
                                    // Skipping the element lets the loop go on after a malformed
                                    // per-camera entry.
                                    XmlUtilities.SkipElement(reader);
                                }
                            }
                            else if (reader.Name.Equals(DraleTix.B264Parameters.XmlElm_B264Parameters))
                            {
                                string msg = null;
                                // CreateFrom reads the whole element itself and leaves the reader
                                // after it. The message returned in msg is not used. If this
                                // element name equals the PelneVex one tested further down, this
                                // branch is tested first and takes every such element.
                                this.B264params = (DraleTix.B264Parameters)DraleTix.B264Parameters.CreateFrom(reader, ref msg);
                            }
                            else if (reader.Name.Equals("DirectShowPreviewInCapture"))
                            {
                                reader.MoveToContent();
                                this.DirectShowPreviewInCapture = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("RefreshPeriod"))
                            {
                                reader.MoveToContent();
                                this.RefreshPeriod = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamDefaultCameraModel"))
                            {
                                reader.MoveToContent();
                                this.DefaultCameraModel = (PelneVex.CameraModels)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamAllowSameModel"))
                            {
                                reader.MoveToContent();
                                this.GenICamAllowSameModel = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("GenICamRawSensorData"))
                            {
                                reader.MoveToContent();
                                this.GenICamRawSensorData = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("GenICamBinningFactor"))
                            {
                                reader.MoveToContent();
                                this.GenICamBinningFactor = (DraleTix.BinningFactor)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamEgalizeAOI"))
                            {
                                reader.MoveToContent();
                                this.GenICamEgalizeAOI = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("GenICamFrameRate"))
                            {
                                reader.MoveToContent();
                                this.GenICamFrameRate = reader.ReadElementContentAsFloat();
                            }
                            else if (reader.Name.Equals("GenICamCompressMode"))      // obsolete option
                            {
                                reader.MoveToContent();
                                bool compress = reader.ReadElementContentAsBoolean();
                                // Older boolean form: true selects real-time compression, false
                                // selects deferred. If the newer string element also appears,
                                // whichever comes later in the file wins.
                                this.GenICamCompressMode = compress ? CompressMode.RealTimeCompression : CompressMode.DeferredTimeCompression;
                            }
                            else if (reader.Name.Equals("GenICamCompressModeString"))
                            {
                                reader.MoveToContent();
                                // Parsed by enum name. An unknown name throws and ends the
                                // category read. PutPreferences writes only this string form.
                                this.GenICamCompressMode = (CompressMode) Enum.Parse(typeof(CompressMode), reader.ReadElementContentAsString());
                            }
                            else if (reader.Name.Equals("GenICamSameRTCompressorForAllCameras"))
                            {
                                reader.MoveToContent();
                                this.GenICamSameRTCompressorForAllCameras = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("GenICamCompressorType"))
                            {
                                reader.MoveToContent();
                                // Older integer form of the compressor type. The string form below
                                // is what PutPreferences writes.
                                this.GenICamCompressorType = (PelneVex.BayerCompressors)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamCompressorTypeString"))
                            {
                                reader.MoveToContent();
                                string gCompString = reader.ReadElementContentAsString();

                                
                                PelneVex.BayerCompressors compType;
                                // Enum.TryParse does not throw. An unknown or differently cased
                                // name falls back to BayerCompressors.none.
                                this.GenICamCompressorType = Enum.TryParse(gCompString, out compType) ? compType : PelneVex.BayerCompressors.none;
                            }
                            else if (reader.Name.Equals("GenICamRTCompQuality"))
                            {
                                reader.MoveToContent();
                                // Read without a range check.
                                this.GenICamRTCompQuality = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals(Utilities.GenICamRTCompressorXmlElt))
                            {
                                try
                                {
                                    // For real-time entries, the attribute named by
                                    // AttributeCompressorName holds a BayerCompressors name rather
                                    // than a codec name.
                                    string compressrorTypeString = reader.GetAttribute(Utilities.AttributeCompressorName);
                                    int compressorQuality = int.Parse(reader.GetAttribute(Utilities.AttributeCompressorQuality));

                                    reader.MoveToContent();

                                    int compNum = reader.ReadElementContentAsInt();

                                    // Same 1-based numbering and bounds rule as the per-camera
                                    // Compressor entries. Entries beyond the current list length
                                    // are dropped.
                                    if (compNum > 0 && compNum <= this.GenICamRTCompressorsTypes.Count)
                                    {
                                        PelneVex.BayerCompressors type;
                                        // Unknown type names become BayerCompressors.none rather
                                        // than keeping the old value.
                                        this.GenICamRTCompressorsTypes[compNum - 1] = Enum.TryParse(compressrorTypeString, out type) ? type : PelneVex.BayerCompressors.none;

                                        if (compressorQuality > 0 && compressorQuality <= 100)
                                        {
                                            // Quality is applied only from 1 to 100, as for the
                                            // other per-camera entries.
                                            this.GenICamRTCompressionsQualities[compNum - 1] = compressorQuality;
                                        }
                                    }
                                }
                                catch
                                {
                                    // Only this element is skipped. The rest of the category is
                                    // still read.
                                    XmlUtilities.SkipElement(reader);
                                }
                            }
                            else if (reader.Name.Equals("GenICamSameCompressorForAllCameras"))
                            {
                                reader.MoveToContent();
                                this.GenICamSameCompressorForAllCameras = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("GenICamCompressor") && !reader.HasAttributes)
                            {
                                // The global GenICam compressor is an attribute-less
                                // GenICamCompressor element. It is accepted only when installed,
                                // as with Compressor.
                                reader.MoveToContent();
                                string compressorName = reader.ReadElementContentAsString();
                                if (videoCompressors.Contains(compressorName))
                                {
                                    this.GenICamCompressorName = compressorName;
                                }
                            }
                            else if (reader.Name.Equals("GenICamCompQuality"))
                            {
                                reader.MoveToContent();
                                // Read without a range check, unlike per-camera qualities.
                                this.GenICamCompQuality = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamCompressor"))
                            {
                                try
                                {
                                    // The per-camera GenICam entry has the same layout as the
                                    // attributed Compressor elements: name and quality attributes,
                                    // with the 1-based camera number as text.
                                    string compressorName = reader.GetAttribute(Utilities.AttributeCompressorName);
                                    int compressorQuality = int.Parse(reader.GetAttribute(Utilities.AttributeCompressorQuality));

                                    reader.MoveToContent();

                                    int compNum = reader.ReadElementContentAsInt();

                                    if (compNum > 0 && compNum <= this.GenICamCompressorsNames.Count)
                                    {
                                        // A name not installed now becomes the GUINoCompressor
                                        // string, which GetGenICamCompressor turns into null.
                                        this.GenICamCompressorsNames[compNum - 1] = videoCompressors.Contains(compressorName) ? compressorName : Utilities.GetString(Utilities.GUINoCompressor);

                                        if (compressorQuality > 0 && compressorQuality <= 100)
                                        {
                                            this.GenICamCompressionsQualities[compNum - 1] = compressorQuality;
                                        }
                                    }
                                }
                                catch
                                {
                                    XmlUtilities.SkipElement(reader);
                                }
                            }
                            else if (reader.Name.Equals(PelneVex.B264Parameters.XmlElm_B264Parameters))
                            {
                                string msg = null;
                                // Replaces GenICamB264params with what CreateFrom builds from the
                                // element. The msg output is discarded.
                                this.GenICamB264params = (PelneVex.B264Parameters)PelneVex.B264Parameters.CreateFrom(reader, ref msg);
                            }
                            else if (reader.Name.Equals("GenICamTriggerExtern"))
                            {
                                reader.MoveToContent();
                                this.GenICamTriggerExtern = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("GenICamTriggerActivation"))
                            {
                                reader.MoveToContent();
                                // An unchecked integer cast to TriggerActivations.
                                this.GenICamTriggerActivation = (PelneVex.TriggerActivations)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamMasterCam"))
                            {
                                reader.MoveToContent();
                                this.GenICamMasterCam = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamAOIused"))
                            {
                                reader.MoveToContent();
                                this.GenICamAOIused = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("GenICamAOIwidth"))
                            {
                                reader.MoveToContent();
                                this.GenICamAOIwidth = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamAOIheight"))
                            {
                                reader.MoveToContent();
                                this.GenICamAOIheight = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamImageFormatUsed"))
                            {
                                reader.MoveToContent();
                                this.GenICamImageFormatUsed = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("GenICamImageFormatName"))
                            {
                                reader.MoveToContent();
                                this.GenICamImageFormatName = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("GenICamRefreshFrameRate"))
                            {
                                reader.MoveToContent();
                                this.GenICamRefreshFrameRate = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("GenICamOpenMP"))
                            {
                                reader.MoveToContent();
                                this.GenICamOpenMP = reader.ReadElementContentAsBoolean();
                            }
                            else
                            {
                                // Unrecognised elements are skipped so the rest of the category is
                                // still read.
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Writes the Capture category. Element names must match those tested in
            /// GetPreferences. Per-camera entries are written as attributed elements whose text is
            /// the camera number plus one.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "DirectShowUsed", this.DirectShowUsedToCapture);
                XmlUtilities.WriteElement(writer, "NumOfCam", this.NumOfCam);
                XmlUtilities.WriteElement(writer, "DefaultRecordingDuration", this.DefaultDuration);

                XmlUtilities.WriteElement(writer, "UseDefaultTempFolderForTempAvi", this.UseDefaultTempFolderForTempAvi);
                // One element per folder, all with the same name. GetPreferences appends each in
                // order after clearing the list.
                foreach (string tempAviStorageFolder in this.TempAviStorageFolders)
                {
                    XmlUtilities.WriteElement(writer, "TempAviStorageFolder", tempAviStorageFolder);
                }
                XmlUtilities.WriteElement(writer, "MjpegCompatible", this.MjpegCompatible);


                // An XML comment grouping the settings that follow. GetPreferences ignores
                // comments.
                writer.WriteComment("Legacy settings" );
                // Saved by enum name, which GetPreferences reads back with Enum.Parse.
                XmlUtilities.WriteElement(writer, "CaptureRenderer", this.CaptureRendererType.ToString());

                XmlUtilities.WriteElement(writer, "PAL_OR_NTSC", this.OnlyDV);

                XmlUtilities.WriteElement(writer, "CaptureMode", this.CaptureMode);

                XmlUtilities.WriteElement(writer, "FrameRate", this.FrameRate);
                XmlUtilities.WriteElement(writer, "BinningFactor", (int)this.BinningFactor);

                XmlUtilities.WriteElement(writer, "UsePixelClockMax", this.UsePixelClockMax);
                XmlUtilities.WriteElement(writer, "AOIused", this.AOI_used);
                XmlUtilities.WriteElement(writer, "AOIwidth", this.AOI_width);
                XmlUtilities.WriteElement(writer, "AOIheight", this.AOI_height);

                XmlUtilities.WriteElement(writer, "ImageFormatUsed", this.ImageFormatUsed);
                XmlUtilities.WriteElement(writer, "ImageFormatName", this.ImageFormatName);

                XmlUtilities.WriteElement(writer, "SameCompressorForAllCameras", this.SameCompressorForAllCameras);
                // Written without attributes, which is how GetPreferences tells the global
                // compressor from per-camera entries with the same element name.
                XmlUtilities.WriteElement(writer, "Compressor", this.CompressorName);
                XmlUtilities.WriteElement(writer, "CompressionQuality", this.CompressionQuality);

                // Null names are not written, so those slots keep whatever they hold at load time.
                // Quality is taken from CompressionsQualities at the same index, so that list must
                // be at least as long as CompressorsNames.
                for (int i = 0; i < this.CompressorsNames.Count; i++)
                {
                    if (this.CompressorsNames[i] != null)
                    {
                        writer.WriteStartElement("Compressor");
                        writer.WriteAttributeString(Utilities.AttributeCompressorName, this.CompressorsNames[i]);
                        writer.WriteAttributeString(Utilities.AttributeCompressorQuality, this.CompressionsQualities[i].ToString());
                        // The 1-based camera number. For index 0 the element text is 1, which
                        // GetPreferences maps back to index 0.
                        writer.WriteValue(i+1);
                        writer.WriteEndElement();
                    }
                }

                // Calls Save on B264params, so that field must hold an object by the time of
                // saving.
                this.B264params.Save(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "DirectShowPreviewInCapture", this.DirectShowPreviewInCapture);
                XmlUtilities.WriteElement(writer, "RefreshPeriod", this.RefreshPeriod);

                // An XML comment placed before the GenICam settings that follow.
                writer.WriteComment("obsolete custom settings (GenICam Sensors are now able to provide acquisition properties)");
                XmlUtilities.WriteElement(writer, "GenICamDefaultCameraModel", (int)this.DefaultCameraModel);
                XmlUtilities.WriteElement(writer, "GenICamAllowSameModel", this.GenICamAllowSameModel);

                XmlUtilities.WriteElement(writer, "GenICamRawSensorData", this.GenICamRawSensorData);
                XmlUtilities.WriteElement(writer, "GenICamBinningFactor", (int)this.GenICamBinningFactor);
                XmlUtilities.WriteElement(writer, "GenICamEgalizeAOI", this.GenICamEgalizeAOI);

                XmlUtilities.WriteElement(writer, "GenICamFrameRate", this.GenICamFrameRate);
                // Only the string form is written. The older boolean GenICamCompressMode element
                // is still accepted on load.
                XmlUtilities.WriteElement(writer, "GenICamCompressModeString", this.GenICamCompressMode.ToString());
                XmlUtilities.WriteElement(writer, "GenICamSameRTCompressorForAllCameras", this.GenICamSameRTCompressorForAllCameras);
                // Written by enum name. GetPreferences parses it with TryParse and falls back to
                // none.
                XmlUtilities.WriteElement(writer, "GenICamCompressorTypeString", this.GenICamCompressorType.ToString());
                XmlUtilities.WriteElement(writer, "GenICamRTCompQuality", this.GenICamRTCompQuality);

                // Every entry is written, since BayerCompressors values cannot be null. Each
                // quality is taken from the parallel list at the same index.
                for (int i = 0; i < this.GenICamRTCompressorsTypes.Count; i++)
                {
                    writer.WriteStartElement(Utilities.GenICamRTCompressorXmlElt);
                    writer.WriteAttributeString(Utilities.AttributeCompressorName, this.GenICamRTCompressorsTypes[i].ToString());
                    writer.WriteAttributeString(Utilities.AttributeCompressorQuality, this.GenICamRTCompressionsQualities[i].ToString());
                    writer.WriteValue(i + 1);
                    writer.WriteEndElement();
                }

                XmlUtilities.WriteElement(writer, "GenICamSameCompressorForAllCameras", this.GenICamSameCompressorForAllCameras);
                XmlUtilities.WriteElement(writer, "GenICamCompressor", this.GenICamCompressorName);
                XmlUtilities.WriteElement(writer, "GenICamCompQuality", this.GenICamCompQuality);

                // Same rule as the codec loop above: null names are left out and numbering starts
                // at 1.
                for (int i = 0; i < this.GenICamCompressorsNames.Count; i++)
                {
                    if (this.GenICamCompressorsNames[i] != null)
                    {
                        writer.WriteStartElement("GenICamCompressor");
                        writer.WriteAttributeString(Utilities.AttributeCompressorName, this.GenICamCompressorsNames[i]);
                        writer.WriteAttributeString(Utilities.AttributeCompressorQuality, this.GenICamCompressionsQualities[i].ToString());
                        writer.WriteValue(i + 1);
                        writer.WriteEndElement();
                    }
                }
                // A second attribute-less GenICamCompressor and GenICamCompQuality pair is written
                // here with the same values. On load both pass through the same branches, and the
                // later one wins with the same result.
                XmlUtilities.WriteElement(writer, "GenICamCompressor", this.GenICamCompressorName);
                XmlUtilities.WriteElement(writer, "GenICamCompQuality", this.GenICamCompQuality);

                // The second argument passes the label "Capture GenICam" to Save, distinguishing
                // it from the first B264 block saved with "Capture".
                this.GenICamB264params.Save(writer, CategoryName + " GenICam");
                XmlUtilities.WriteElement(writer, "GenICamTriggerExtern", this.GenICamTriggerExtern);
                XmlUtilities.WriteElement(writer, "GenICamTriggerActivation", (int)this.GenICamTriggerActivation);
                XmlUtilities.WriteElement(writer, "GenICamMasterCam", this.GenICamMasterCam);
                XmlUtilities.WriteElement(writer, "GenICamAOIused", this.GenICamAOIused);
                XmlUtilities.WriteElement(writer, "GenICamAOIwidth", this.GenICamAOIwidth);
                XmlUtilities.WriteElement(writer, "GenICamAOIheight", this.GenICamAOIheight);
                XmlUtilities.WriteElement(writer, "GenICamImageFormatUsed", this.GenICamImageFormatUsed);
                XmlUtilities.WriteElement(writer, "GenICamImageFormatName", this.GenICamImageFormatName);
                XmlUtilities.WriteElement(writer, "GenICamRefreshFrameRate", this.GenICamRefreshFrameRate);
                XmlUtilities.WriteElement(writer, "GenICamOpenMP", this.GenICamOpenMP);

                writer.WriteEndElement();
            }

            /// <summary>
            /// Returns the codec for camera videoNum, counted from 0, or null when none applies.
            /// Example: with SameCompressorForAllCameras false and two per-camera names, videoNum 1
            /// returns CompressorsNames[1] together with CompressionsQualities[1].
            /// </summary>
            public string GetCompressor(int videoNum, out int quality)
            {
                string compressorName;

                // An empty per-camera list also selects the global setting, so no indexing happens
                // when no per-camera data exists.
                if (this.SameCompressorForAllCameras || this.CompressorsNames.Count == 0)
                {
                    quality = this.CompressionQuality;
                    compressorName = this.CompressorName;
                }
                else
                {
                    // videoNum is not range-checked. A number at or beyond the list length throws
                    // ArgumentOutOfRangeException.
                    quality = this.CompressionsQualities[videoNum];
                    compressorName = this.CompressorsNames[videoNum];
                }

                // return the video compressor if it is not None
                return (compressorName != null) && !compressorName.Equals(Utilities.GetString(Utilities.GUINoCompressor)) ? compressorName : null;
            }

            /// <summary>
            /// Returns null when no compressor is set
            /// </summary>
            public string GetGenICamCompressor(int videoNum, out int quality)
            {
                // Same selection as GetCompressor, using the GenICam fields. A null name or the
                // GUINoCompressor string gives null, while quality is still set.
                string compressorName;

                if (this.GenICamSameCompressorForAllCameras || this.GenICamCompressorsNames.Count == 0)
                {
                    quality = this.GenICamCompQuality;
                    compressorName = this.GenICamCompressorName;
                }
                else
                {
                    quality = this.GenICamCompressionsQualities[videoNum];
                    compressorName = this.GenICamCompressorsNames[videoNum];
                }

                // return the video compressor if it is not None
                return (compressorName != null) && !compressorName.Equals(Utilities.GetString(Utilities.GUINoCompressor)) ? compressorName : null;
            }

            /// <summary>
            /// Never returns null (if 'NoCompressor' then returns GUINoCompressor)
            /// </summary>
            public string GetGenICamCompressor2(int videoNum, out int quality)
            {
                // Delegates to GetGenICamCompressor and only turns a null result into the
                // GUINoCompressor string. The quality is passed through unchanged.
                string compressorName = this.GetGenICamCompressor(videoNum, out quality);
                return compressorName != null ? compressorName : Utilities.GetString(Utilities.GUINoCompressor);
            }

            /// <summary>
            /// Picks the real-time Bayer compressor for a camera. Outside real-time mode it reports
            /// none. Otherwise it uses the shared settings when they apply, and the per-camera
            /// lists at index videoNum when they do not.
            /// </summary>
            public PelneVex.BayerCompressors GetGenICamRTCompressor(int videoNum, out int quality)
            {
                if (Preferences.Capture.GenICamCompressMode != CompressMode.RealTimeCompression)
                {
                    quality = 1;    // for PelneVex to make a copy
                    return PelneVex.BayerCompressors.none; // no bayer compression is used
                }

                // As in GetCompressor, an empty per-camera list falls back to the shared type and
                // quality.
                if (this.GenICamSameRTCompressorForAllCameras || this.GenICamRTCompressorsTypes.Count == 0)
                {
                    quality = this.GenICamRTCompQuality;
                    return this.GenICamCompressorType;
                }

                // videoNum is zero-based and not range-checked, and both lists are read at the
                // same index.
                quality = this.GenICamRTCompressionsQualities[videoNum];
                return this.GenICamRTCompressorsTypes[videoNum];
            }
        }

        #endregion
        #region -------- Play ---------------------

        public partial class PlayPref
        {
            /// <summary>
            /// Saved by enum name under the element RendererTypes and parsed back with Enum.Parse.
            /// </summary>
            public DraleTix.RendererTypes PlayRendererType = DraleTix.RendererTypes.VMR9;

            public bool AspectRatioAdjust = true;

            /// <summary>
            /// A plain integer, saved and read without validation.
            /// </summary>
            public int DeinterlaceMode = 0;

            public bool YuvRendering = false;
            public bool UpperFieldFirst = false;

            /// <summary>
            /// Default 0.5. It is read as a float, and Equals compares it exactly.
            /// </summary>
            public float OverlayTransparency = 0.5f;

            public bool VideosPlayThemselves = false;
            /// <summary>
            /// Neither written nor read by the XML methods here, so it always starts at 4 after a
            /// load. Copy and Equals still carry it.
            /// </summary>
            public int MaxSimulAutoPlayVideo = 4; // obsolete, to upgrade
            public int DelayAfterTimeEventPositionning = -1; // obsolete
            /// <summary>
            /// Saved here as the enum's integer value, whereas VariablesPref saves its own
            /// TimeFormat by name.
            /// </summary>
            public Utilities.TimeFormat TimeFormat = Utilities.TimeFormat.HHMMSSxxxxx;
            public bool UseBicxDecoderForMjpeg = true;

            /// <summary>
            /// Copies every field, including MaxSimulAutoPlayVideo, which is not saved.
            /// </summary>
            public PlayPref Copy()
            {
                PlayPref instance = new PlayPref();

                instance.PlayRendererType = this.PlayRendererType;
                instance.AspectRatioAdjust = this.AspectRatioAdjust;
                instance.DeinterlaceMode = this.DeinterlaceMode;
                instance.YuvRendering = this.YuvRendering;
                instance.UpperFieldFirst = this.UpperFieldFirst;
                instance.OverlayTransparency = this.OverlayTransparency;
                instance.VideosPlayThemselves = this.VideosPlayThemselves;
                instance.MaxSimulAutoPlayVideo = this.MaxSimulAutoPlayVideo;
                instance.DelayAfterTimeEventPositionning = this.DelayAfterTimeEventPositionning;
                instance.TimeFormat = this.TimeFormat;
                instance.UseBicxDecoderForMjpeg = this.UseBicxDecoderForMjpeg;

                return instance;
            }

            /// <summary>
            /// An overload, not an override of object.Equals. Floats such as OverlayTransparency
            /// must match exactly.
            /// </summary>
            public bool Equals(PlayPref pref)
            {
                return (pref.PlayRendererType == this.PlayRendererType) && (pref.AspectRatioAdjust == this.AspectRatioAdjust)
                    && (pref.DeinterlaceMode == this.DeinterlaceMode) && (pref.YuvRendering == this.YuvRendering)
                    && (pref.UpperFieldFirst == this.UpperFieldFirst) && (pref.OverlayTransparency == this.OverlayTransparency)
                    && (pref.VideosPlayThemselves == this.VideosPlayThemselves) && (pref.MaxSimulAutoPlayVideo == this.MaxSimulAutoPlayVideo)
                    && (pref.DelayAfterTimeEventPositionning == this.DelayAfterTimeEventPositionning) && (pref.TimeFormat == this.TimeFormat)
                    && (pref.UseBicxDecoderForMjpeg == this.UseBicxDecoderForMjpeg);
            }

            public string CategoryName
            {
                get
                {
                    return "Play";
                }
            }

            /// <summary>
            /// Same reader pattern as GeneralitiesPref. An unknown renderer name makes Enum.Parse
            /// throw, and every Play element after it then keeps its current value.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("RendererTypes"))
                            {
                                reader.MoveToContent();
                                // Unlike the other fields, this assignment has no this. prefix,
                                // but it sets the same instance field.
                                PlayRendererType = (DraleTix.RendererTypes)Enum.Parse(typeof(DraleTix.RendererTypes),
                                    reader.ReadElementContentAsString());
                            }
                            else if (reader.Name.Equals("AspectRatioAdjust"))
                            {
                                reader.MoveToContent();
                                this.AspectRatioAdjust = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("DeinterlaceMode"))
                            {
                                reader.MoveToContent();
                                this.DeinterlaceMode = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("YuvRendering"))
                            {
                                reader.MoveToContent();
                                this.YuvRendering = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("UpperFieldFirst"))
                            {
                                reader.MoveToContent();
                                this.UpperFieldFirst = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("OverlayTransparency"))
                            {
                                reader.MoveToContent();
                                this.OverlayTransparency = reader.ReadElementContentAsFloat();
                            }
                            else if (reader.Name.Equals("VideosPlayThemselves"))
                            {
                                reader.MoveToContent();
                                this.VideosPlayThemselves = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("DelayAfterTimeEventPositionning"))
                            {
                                reader.MoveToContent();
                                this.DelayAfterTimeEventPositionning = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("TimeFormat"))
                            {
                                reader.MoveToContent();
                                // The integer is cast to Utilities.TimeFormat without checking
                                // that it names a member.
                                this.TimeFormat = (Utilities.TimeFormat)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("UseBicxDecoderForMjpeg"))
                            {
                                reader.MoveToContent();
                                this.UseBicxDecoderForMjpeg = reader.ReadElementContentAsBoolean();
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Writes all Play fields except MaxSimulAutoPlayVideo. The renderer is written by
            /// name, the time format as an integer.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "RendererTypes", PlayRendererType.ToString());
                XmlUtilities.WriteElement(writer, "AspectRatioAdjust", this.AspectRatioAdjust);
                XmlUtilities.WriteElement(writer, "DeinterlaceMode", this.DeinterlaceMode);
                XmlUtilities.WriteElement(writer, "YuvRendering", this.YuvRendering);
                XmlUtilities.WriteElement(writer, "UpperFieldFirst", this.UpperFieldFirst);
                XmlUtilities.WriteElement(writer, "OverlayTransparency", this.OverlayTransparency);
                XmlUtilities.WriteElement(writer, "VideosPlayThemselves", this.VideosPlayThemselves);
                XmlUtilities.WriteElement(writer, "DelayAfterTimeEventPositionning", this.DelayAfterTimeEventPositionning);
                XmlUtilities.WriteElement(writer, "TimeFormat", (int)this.TimeFormat);
                XmlUtilities.WriteElement(writer, "UseBicxDecoderForMjpeg", this.UseBicxDecoderForMjpeg);

                writer.WriteEndElement();
            }
        }

        #endregion
        #region ------- Time Events -------------------

        /// <summary>
        /// Three float settings with defaults 1, 5 and 2. This class has no Copy or Equals.
        /// </summary>
        public class TimeEventsPref
        {
            public float TimeBefore = 1;
            public float TimeAfter = 5;
            public float WaitingTime = 2;

            public string CategoryName
            {
                get
                {
                    return "TimeEvents";
                }
            }

            /// <summary>
            /// Same reader pattern. Each value is read as a float, so text that is not a number
            /// ends the category read.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("TimeBefore"))
                            {
                                reader.MoveToContent();
                                this.TimeBefore = reader.ReadElementContentAsFloat();
                            }
                            else if (reader.Name.Equals("TimeAfter"))
                            {
                                reader.MoveToContent();
                                this.TimeAfter = reader.ReadElementContentAsFloat();
                            }
                            else if (reader.Name.Equals("WaitingTime"))
                            {
                                reader.MoveToContent();
                                this.WaitingTime = reader.ReadElementContentAsFloat();
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Writes the three values under the same element names the reader tests.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "TimeBefore", this.TimeBefore);
                XmlUtilities.WriteElement(writer, "TimeAfter", this.TimeAfter);
                XmlUtilities.WriteElement(writer, "WaitingTime", this.WaitingTime);

                writer.WriteEndElement();
            }
        }


        #endregion
        #region ------- Measure -----------------------

        /// <summary>
        /// Colours, default units and display options for measurement tools. Element names in the
        /// XML differ from field names, for example HorizRef_PenColor is saved as
        /// HorizontalToolPenColor.
        /// </summary>
        public class MeasuresPref
        {

            public Color HorizRef_PenColor = Color.LightGreen;

            public Color Distance_PenColor = Color.LightGreen;
            public Color Distance_TextColor = Color.Red;

            public Color Angle3P_PenColor = Color.Red;
            public Color Angle3P_TextColor = Color.Yellow;
            public Color Angle3P_PieColor = Color.Bisque;

            public Color AngleHV_PenColor = Color.Yellow;
            public Color AngleHV_TextColor = Color.Blue;
            public Color AngleHV_PieColor = Color.LimeGreen;

            public string Distance_DefUnit = "Pixels";
            /// <summary>
            /// Both angle tools start with UI_Helper.degreeSym as their unit.
            /// </summary>
            public string Angle3P_DefUnit = UI_Helper.degreeSym;
            public string AngleHV_DefUnit = UI_Helper.degreeSym;

            public bool ClearDynMeasuresOnCapture = false;

            /// <summary>
            /// Saved under the element MeasuresFont, although it holds only a size.
            /// </summary>
            public int MeasuresFontSize = 14;
            public bool AntiAlias = true;

            public string CategoryName
            {
                get { return "Measures"; }
            }

            /// <summary>
            /// Colours are value types and are simply assigned. The unit strings are copied only
            /// when non-null, so a null unit stays null.
            /// </summary>
            public MeasuresPref Copy()
            {
                MeasuresPref instance = new MeasuresPref();

                instance.HorizRef_PenColor = this.HorizRef_PenColor;

                instance.Distance_PenColor = this.Distance_PenColor;
                instance.Distance_TextColor = this.Distance_TextColor;

                instance.Angle3P_PenColor = this.Angle3P_PenColor;
                instance.Angle3P_TextColor = this.Angle3P_TextColor;
                instance.Angle3P_PieColor = this.Angle3P_PieColor;

                instance.AngleHV_PenColor = this.AngleHV_PenColor;
                instance.AngleHV_TextColor = this.AngleHV_TextColor;
                instance.AngleHV_PieColor = this.AngleHV_PieColor;

                instance.Distance_DefUnit = this.Distance_DefUnit != null ? string.Copy(this.Distance_DefUnit) : null;
                instance.Angle3P_DefUnit = this.Angle3P_DefUnit != null ? string.Copy(this.Angle3P_DefUnit) : null;
                instance.AngleHV_DefUnit = this.AngleHV_DefUnit != null ? string.Copy(this.AngleHV_DefUnit) : null;

                instance.ClearDynMeasuresOnCapture = this.ClearDynMeasuresOnCapture;

                instance.MeasuresFontSize = this.MeasuresFontSize;
                instance.AntiAlias = this.AntiAlias;

                return instance;
            }

            /// <summary>
            /// The unit comparisons are null-safe. When the argument's unit is null, the two match
            /// only if this unit is also null. Example: a null against "Pixels" gives false rather
            /// than an exception.
            /// </summary>
            public bool Equals(MeasuresPref pref)
            {
                return (pref.HorizRef_PenColor == this.HorizRef_PenColor)
                    && (pref.Distance_PenColor == this.Distance_PenColor)
                    && (pref.Distance_TextColor == this.Distance_TextColor)
                    && (pref.Angle3P_PenColor == this.Angle3P_PenColor)
                    && (pref.Angle3P_TextColor == this.Angle3P_TextColor)
                    && (pref.Angle3P_PieColor == this.Angle3P_PieColor)
                    && (pref.AngleHV_PenColor == this.AngleHV_PenColor)
                    && (pref.AngleHV_TextColor == this.AngleHV_TextColor)
                    && (pref.AngleHV_PieColor == this.AngleHV_PieColor)
                    && (pref.Distance_DefUnit != null ? pref.Distance_DefUnit.Equals(this.Distance_DefUnit) : pref.Distance_DefUnit == this.Distance_DefUnit)
                    && (pref.Angle3P_DefUnit != null ? pref.Angle3P_DefUnit.Equals(this.Angle3P_DefUnit) : pref.Angle3P_DefUnit == this.Angle3P_DefUnit)
                    && (pref.AngleHV_DefUnit != null ? pref.AngleHV_DefUnit.Equals(this.AngleHV_DefUnit) : pref.AngleHV_DefUnit == this.AngleHV_DefUnit)
                    && (pref.ClearDynMeasuresOnCapture == this.ClearDynMeasuresOnCapture)
                    && (pref.MeasuresFontSize == this.MeasuresFontSize) && (pref.AntiAlias == this.AntiAlias);
            }

            /// <summary>
            /// Same reader pattern. Colours go through XmlUtilities.ReadElementColor, which takes
            /// care of reading each colour element.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("HorizontalToolPenColor"))
                            {
                                reader.MoveToContent();
                                // The element is HorizontalToolPenColor but the field is
                                // HorizRef_PenColor. Renaming the string would break existing
                                // files, while renaming the field would not.
                                this.HorizRef_PenColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("DistanceToolPenColor"))
                            {
                                reader.MoveToContent();
                                this.Distance_PenColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("DistanceTextColor"))
                            {
                                reader.MoveToContent();
                                this.Distance_TextColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("DistanceDefUnit"))
                            {
                                reader.MoveToContent();
                                this.Distance_DefUnit = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("Angle3PToolPenColor"))
                            {
                                reader.MoveToContent();
                                this.Angle3P_PenColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("Angle3PTextColor"))
                            {
                                reader.MoveToContent();
                                this.Angle3P_TextColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("Angle3PPieColor"))
                            {
                                reader.MoveToContent();
                                this.Angle3P_PieColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("Angle3PDefUnit"))
                            {
                                reader.MoveToContent();
                                this.Angle3P_DefUnit = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("AngleHVToolPenColor"))
                            {
                                reader.MoveToContent();
                                this.AngleHV_PenColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("AngleHVTextColor"))
                            {
                                reader.MoveToContent();
                                this.AngleHV_TextColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("AngleHVPieColor"))
                            {
                                reader.MoveToContent();
                                this.AngleHV_PieColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("AngleHVDefUnit"))
                            {
                                reader.MoveToContent();
                                this.AngleHV_DefUnit = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("ClearDynamicMeasuresOnCapture"))
                            {
                                reader.MoveToContent();
                                this.ClearDynMeasuresOnCapture = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("MeasuresFont"))
                            {
                                reader.MoveToContent();
                                this.MeasuresFontSize = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("AntiAlias"))
                            {
                                reader.MoveToContent();
                                this.AntiAlias = reader.ReadElementContentAsBoolean();
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Colours are written through the Color overload of XmlUtilities.WriteElement, and the
            /// reader uses ReadElementColor for the same elements.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "HorizontalToolPenColor", this.HorizRef_PenColor);

                XmlUtilities.WriteElement(writer, "DistanceToolPenColor", this.Distance_PenColor);
                XmlUtilities.WriteElement(writer, "DistanceTextColor", this.Distance_TextColor);
                XmlUtilities.WriteElement(writer, "DistanceDefUnit", this.Distance_DefUnit);

                XmlUtilities.WriteElement(writer, "Angle3PToolPenColor", this.Angle3P_PenColor);
                XmlUtilities.WriteElement(writer, "Angle3PTextColor", this.Angle3P_TextColor);
                XmlUtilities.WriteElement(writer, "Angle3PPieColor", this.Angle3P_PieColor);
                XmlUtilities.WriteElement(writer, "Angle3PDefUnit", this.Angle3P_DefUnit);

                XmlUtilities.WriteElement(writer, "AngleHVToolPenColor", this.AngleHV_PenColor);
                XmlUtilities.WriteElement(writer, "AngleHVTextColor", this.AngleHV_TextColor);
                XmlUtilities.WriteElement(writer, "AngleHVPieColor", this.AngleHV_PieColor);
                XmlUtilities.WriteElement(writer, "AngleHVDefUnit", this.AngleHV_DefUnit);

                XmlUtilities.WriteElement(writer, "ClearDynamicMeasuresOnCapture", this.ClearDynMeasuresOnCapture);

                XmlUtilities.WriteElement(writer, "MeasuresFont", this.MeasuresFontSize);
                XmlUtilities.WriteElement(writer, "AntiAlias", this.AntiAlias);

                writer.WriteEndElement();
            }
        }

        #endregion
        #region ------- Pressures -----------------------

        /// <summary>
        /// Display and import options for pressure data. Provides Copy and Equals alongside the XML
        /// methods.
        /// </summary>
        public class PressuresPref
        {

            public Color backColor = Color.Black;
            public Color CoPLineColor = Color.Red;

            public bool interpolate = true;
            /// <summary>
            /// Size is a struct, so Copy's plain assignment gives the copy its own value.
            /// </summary>
            public Size filterSize = new Size(7, 9);

            public bool insertInTE = false;
            public bool videoFramesOnly = false;

            /// <summary>
            /// Null until set or loaded. Equals and Copy both handle the null case.
            /// </summary>
            public string defaultPressuresFolder = null;

            public string CategoryName
            {
                get
                {
                    return "Pressures";
                }
            }

            /// <summary>
            /// Colours, booleans and the Size are assigned. The folder string is copied only when
            /// non-null.
            /// </summary>
            public PressuresPref Copy()
            {
                PressuresPref instance = new PressuresPref();

                instance.backColor = this.backColor;
                instance.CoPLineColor = this.CoPLineColor;
                instance.interpolate = this.interpolate;
                instance.filterSize = this.filterSize;
                instance.insertInTE = this.insertInTE;
                instance.videoFramesOnly = this.videoFramesOnly;
                instance.defaultPressuresFolder = this.defaultPressuresFolder != null ? string.Copy(this.defaultPressuresFolder) : null;

                return instance;
            }

            /// <summary>
            /// When the argument's folder is null, the comparison is a reference check that is true
            /// only if this folder is also null. Otherwise string.Equals compares ordinally.
            /// </summary>
            public bool Equals(PressuresPref pref)
            {
                return (pref.backColor == this.backColor) && (pref.CoPLineColor == this.CoPLineColor)
                    && (pref.interpolate == this.interpolate) && (pref.filterSize == this.filterSize)
                    && (pref.insertInTE == this.insertInTE) && (pref.videoFramesOnly == this.videoFramesOnly)
                    && (pref.defaultPressuresFolder == null ? pref.defaultPressuresFolder == this.defaultPressuresFolder
                        : pref.defaultPressuresFolder.Equals(this.defaultPressuresFolder));
            }

            /// <summary>
            /// Same reader pattern. FilterSize is read as a whole through
            /// XmlUtilities.ReadElementSize.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("BackgroundColor"))
                            {
                                reader.MoveToContent();
                                this.backColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("CoPLineColor"))
                            {
                                reader.MoveToContent();
                                this.CoPLineColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("Interpolate"))
                            {
                                reader.MoveToContent();
                                this.interpolate = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("FilterSize"))
                            {
                                reader.MoveToContent();
                                this.filterSize = XmlUtilities.ReadElementSize(reader);
                            }
                            else if (reader.Name.Equals("InsertFilteredCoPInTE"))
                            {
                                reader.MoveToContent();
                                // The element InsertFilteredCoPInTE feeds the insertInTE field.
                                this.insertInTE = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ImportPressureValuesForVideoFrames"))
                            {
                                reader.MoveToContent();
                                // The element ImportPressureValuesForVideoFrames feeds
                                // videoFramesOnly.
                                this.videoFramesOnly = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("DefaultPressuresFolder"))
                            {
                                reader.MoveToContent();
                                this.defaultPressuresFolder = reader.ReadElementContentAsString();
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Element names here must match the reader's tests. The folder is written even when it
            /// is null.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "BackgroundColor", this.backColor);
                XmlUtilities.WriteElement(writer, "CoPLineColor", this.CoPLineColor);
                XmlUtilities.WriteElement(writer, "Interpolate", this.interpolate);
                XmlUtilities.WriteElement(writer, "FilterSize", this.filterSize);

                XmlUtilities.WriteElement(writer, "InsertFilteredCoPInTE", this.insertInTE);
                XmlUtilities.WriteElement(writer, "ImportPressureValuesForVideoFrames", this.videoFramesOnly);

                XmlUtilities.WriteElement(writer, "DefaultPressuresFolder", this.defaultPressuresFolder);

                writer.WriteEndElement();
            }
        }

        #endregion
        #region -------- Variables -------------------

        /// <summary>
        /// Graph and variable defaults. Several fields keep a leading g, and their element names
        /// omit the Pref suffix, for example gSmoothDegrePref is saved as gSmooth.
        /// </summary>
        public class VariablesPref
        {
            public int gSmoothDegrePref = 0;
            public int gSmoothWidthPref = 1;

            /// <summary>
            /// Constructed with fixed arguments. On load, filterSpecs.LoadFrom updates this same
            /// object instead of replacing it.
            /// </summary>
            public FilterSpecs filterSpecs = new FilterSpecs(MkFilterType.Firls, MkFilterMode.SinCardinal, FilterWindowMode.Blackman, 8,
                20, 500, 3, 2000);

            /// <summary>
            /// Saved as a plain integer under gAngleUnit.
            /// </summary>
            public int gAngleUnitPref = 1;

            public Color DefColor = Color.DarkBlue;
            public int Thickness = 2;
            public bool AntiAlias = true;

            public bool AutoScaleFull = false;

            public bool gShowValuesMultiGraph = true;
            public bool gShowValuesVaryxGraph = false;
            public bool gShowValuesForcesGraph = false;
            public bool gShowValuesTravelGraph = false;

            public bool gAddToExistingVar = false;
            public bool gAddToExistingGraph = false;

            /// <summary>
            /// Saved by enum name, unlike PlayPref's TimeFormat, which is saved as an integer.
            /// </summary>
            public Utilities.TimeFormat TimeFormat = Utilities.TimeFormat.MMSSxxxxx;
            /// <summary>
            /// No initializer, so it starts at the enum's zero value. It is saved by name and read
            /// through XmlUtilities.ReadElementEnum.
            /// </summary>
            public TEsdisplayedMode TimeEventsDisplayedMode;

            public string CategoryName
            {
                get { return "Variables"; }
            }

            /// <summary>
            /// Same reader pattern. FilterSpecs reads its own element, and DefColor is parsed from
            /// hexadecimal text.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("gSmooth"))
                            {
                                reader.MoveToContent();
                                this.gSmoothDegrePref = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("gSmoothSize"))
                            {
                                reader.MoveToContent();
                                this.gSmoothWidthPref = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals(FilterSpecs.XmlEltFilterSpecs))
                            {
                                // LoadFrom is handed the reader on the filter element and must
                                // leave it past that element for the loop to continue correctly.
                                this.filterSpecs.LoadFrom(reader);
                            }
                            else if (reader.Name.Equals("gAngleUnit"))
                            {
                                reader.MoveToContent();
                                this.gAngleUnitPref = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("DefColor"))
                            {
                                reader.MoveToContent();
                                // The text is parsed as a base-16 ARGB integer. Example: FF000080
                                // gives alpha 255, red 0, green 0 and blue 128. Text that is not
                                // valid hexadecimal throws and ends the category read.
                                DefColor = Color.FromArgb(System.Convert.ToInt32(reader.ReadElementContentAsString(), 16));
                            }
                            else if (reader.Name.Equals("Thickness"))
                            {
                                reader.MoveToContent();
                                this.Thickness = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("AntiAlias"))
                            {
                                reader.MoveToContent();
                                this.AntiAlias = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("AutoScaleFull"))
                            {
                                reader.MoveToContent();
                                this.AutoScaleFull = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("gShowValuesMultiGraph"))
                            {
                                reader.MoveToContent();
                                this.gShowValuesMultiGraph = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("gShowValuesVaryxGraph"))
                            {
                                reader.MoveToContent();
                                this.gShowValuesVaryxGraph = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("gShowValuesForcesGraph"))
                            {
                                reader.MoveToContent();
                                this.gShowValuesForcesGraph = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("gShowValuesTravelGraph"))
                            {
                                reader.MoveToContent();
                                this.gShowValuesTravelGraph = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("gAddToExistingVar"))
                            {
                                reader.MoveToContent();
                                this.gAddToExistingVar = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("gAddToExistingGraph"))
                            {
                                reader.MoveToContent();
                                this.gAddToExistingGraph = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("TimeFormat"))
                            {
                                reader.MoveToContent();
                                // Enum.Parse by name. An unknown name throws and ends reading of
                                // the remaining Variables elements.
                                this.TimeFormat = (Utilities.TimeFormat)Enum.Parse(typeof(Utilities.TimeFormat), reader.ReadElementContentAsString());
                            }
                            else if (reader.Name.Equals("TimeEventsDisplayedMode"))
                            {
                                // ReadElementEnum is given the enum type and
                                // TEsdisplayedMode.None, and handles positioning itself, so no
                                // MoveToContent call precedes it.
                                this.TimeEventsDisplayedMode = (TEsdisplayedMode)XmlUtilities.ReadElementEnum(reader, typeof(TEsdisplayedMode), TEsdisplayedMode.None);
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Writes the Variables category. The filter specification goes through
            /// filterSpecs.PutTo, and the enums are written by name.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "gSmooth", gSmoothDegrePref);
                XmlUtilities.WriteElement(writer, "gSmoothSize", gSmoothWidthPref);
                // PutTo writes the filter element that GetPreferences recognises by
                // FilterSpecs.XmlEltFilterSpecs.
                this.filterSpecs.PutTo(writer);
                XmlUtilities.WriteElement(writer, "gAngleUnit", gAngleUnitPref);
                XmlUtilities.WriteElement(writer, "DefColor", DefColor);
                XmlUtilities.WriteElement(writer, "Thickness", Thickness);
                XmlUtilities.WriteElement(writer, "AntiAlias", AntiAlias);

                XmlUtilities.WriteElement(writer, "AutoScaleFull", AutoScaleFull);

                XmlUtilities.WriteElement(writer, "gShowValuesMultiGraph", gShowValuesMultiGraph);
                XmlUtilities.WriteElement(writer, "gShowValuesVaryxGraph", gShowValuesVaryxGraph);
                XmlUtilities.WriteElement(writer, "gShowValuesForcesGraph", gShowValuesForcesGraph);
                XmlUtilities.WriteElement(writer, "gShowValuesTravelGraph", gShowValuesTravelGraph);

                XmlUtilities.WriteElement(writer, "gAddToExistingVar", gAddToExistingVar);
                XmlUtilities.WriteElement(writer, "gAddToExistingGraph", gAddToExistingGraph);

                // Writes an XML comment listing the TimeFormat member names, so someone editing
                // the file by hand can see the accepted values. GetPreferences ignores it.
                writer.WriteComment("cette option ne paraît pas utilisée dans les sources, valeurs: " +
                     LocalExtensions.Concatenate(Enum.GetNames(typeof(Utilities.TimeFormat))));

                XmlUtilities.WriteElement(writer, "TimeFormat", this.TimeFormat.ToString());

                // Also an XML comment, listing the names accepted for TimeEventsDisplayedMode.
                writer.WriteComment("valeurs: " + LocalExtensions.Concatenate(Enum.GetNames(typeof(TEsdisplayedMode))));

                XmlUtilities.WriteElement(writer, "TimeEventsDisplayedMode", this.TimeEventsDisplayedMode.ToString());

                writer.WriteEndElement();
            }
        }

        #endregion
        #region -------- Export ------------------

        /// <summary>
        /// Options for exporting values as text. This class has no Copy or Equals.
        /// </summary>
        public class ExportPref
        {
            public bool insertHeader = false;
            public bool insertTimeColumn = false;
            public bool copyAllValues = false;
            public bool replaceMissingValues = false;
            public bool skipEmptyLines = false;
            public int comma = 0; // 0-> comma  1 -> semicolon  2 -> tab  3 -> space
            /// <summary>
            /// Saved and read as a plain integer without a range check.
            /// </summary>
            public int precision = 2;
            public string replacementString = "";

            public bool timeAlwaysStartAt0 = false;

            public string defaultExportFolder = "";

            /// <summary>
            /// Only EncodingId is saved and restored, and loading sets it on this same TextEncoding
            /// object.
            /// </summary>
            public TextEncoding textEncoding = new TextEncoding(0);

            public bool insertTimeEvents = false;

            public string CategoryName
            {
                get
                {
                    return "Export";
                }
            }

            /// <summary>
            /// Same reader pattern as the other categories. Every field is a boolean, an integer or
            /// a string.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("InsertHeader"))
                            {
                                reader.MoveToContent();
                                this.insertHeader = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("InsertTimeColumn"))
                            {
                                reader.MoveToContent();
                                this.insertTimeColumn = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("CopyAllValues"))
                            {
                                reader.MoveToContent();
                                this.copyAllValues = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ReplaceMissingValues"))
                            {
                                reader.MoveToContent();
                                this.replaceMissingValues = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("SkipEmptyLines"))
                            {
                                reader.MoveToContent();
                                this.skipEmptyLines = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("Comma"))
                            {
                                reader.MoveToContent();
                                this.comma = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("Precision"))
                            {
                                reader.MoveToContent();
                                this.precision = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("Replacement"))
                            {
                                reader.MoveToContent();
                                this.replacementString = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("TimeAlwaysStartAt0"))
                            {
                                reader.MoveToContent();
                                this.timeAlwaysStartAt0 = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("DefaultExportFolder"))
                            {
                                reader.MoveToContent();
                                this.defaultExportFolder = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("TextEncoding"))
                            {
                                reader.MoveToContent();
                                // Assigns EncodingId on the existing textEncoding object instead
                                // of creating a new one.
                                this.textEncoding.EncodingId = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("InsertTimeEvents"))
                            {
                                reader.MoveToContent();
                                this.insertTimeEvents = reader.ReadElementContentAsBoolean();
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Element names must match the reader's. TextEncoding is saved as its EncodingId
            /// integer.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "InsertHeader", this.insertHeader);
                XmlUtilities.WriteElement(writer, "InsertTimeColumn", this.insertTimeColumn);
                XmlUtilities.WriteElement(writer, "CopyAllValues", this.copyAllValues);
                XmlUtilities.WriteElement(writer, "ReplaceMissingValues", this.replaceMissingValues);
                XmlUtilities.WriteElement(writer, "SkipEmptyLines", this.skipEmptyLines);
                XmlUtilities.WriteElement(writer, "Comma", this.comma);
                XmlUtilities.WriteElement(writer, "Precision", this.precision);
                XmlUtilities.WriteElement(writer, "Replacement", this.replacementString);

                XmlUtilities.WriteElement(writer, "TimeAlwaysStartAt0", this.timeAlwaysStartAt0);

                XmlUtilities.WriteElement(writer, "DefaultExportFolder", this.defaultExportFolder);

                XmlUtilities.WriteElement(writer, "TextEncoding", this.textEncoding.EncodingId);

                XmlUtilities.WriteElement(writer, "InsertTimeEvents", this.insertTimeEvents);

                writer.WriteEndElement();
            }
        }


        #endregion
        #region ------- Video Screen --------------

        /// <summary>
        /// Settings for the video screen and its exports, including picture and text overlays. The
        /// overlay fields are declared after the methods but read and written here like the rest.
        /// </summary>
        public class VideoScreenPref
        {
            /// <summary>
            /// No initializer, so it starts at the SizeRatios zero value. GetDimMultipleOf converts
            /// it to a scale factor through Generalities.GetVideoSizeFactor.
            /// </summary>
            public SizeRatios VideoScreenSize;
            /// <summary>
            /// Expected to be one of VideoScreenSizePixelsMultiples, which VideoScreenSizeMultIdx
            /// searches. The default 4 sits at index 2.
            /// </summary>
            public int VideoScreenSizeMult = 4;

            public bool UseExternalAviTool = false;
            public string ExternalAviTool = "";

            public float SlowMotionFactor = 1.0f;

            public ImageFormat ExportImageFormat = ImageFormat.Jpeg;

            public bool ScreenAviStreamEnabled = true;
            public bool AviExport = true;

            /// <summary>
            /// Saved and loaded as any string. Unlike the Capture compressors, this name is not
            /// checked against installed compressors.
            /// </summary>
            public string CompressorName = "NoCompressor";
            public DraleTix.B264Parameters B264params = new DraleTix.B264Parameters(0, 0, DraleTix.EncoderPreset.Default);

            /// <summary>
            /// Saved as the enum's integer value.
            /// </summary>
            public VideoScreenMode VideoScreenMode = VideoScreenMode.MainWindow;

            /// <summary>
            /// Raw stored folder, which may be null. The VideoScreenExportFolder property adds the
            /// Desktop fallback.
            /// </summary>
            public string videoScreenExportFolder;

            /// <summary>
            /// The allowed multiples in ascending order. Each is a power of two, so
            /// VideoScreenSizeMultBits gives its exponent.
            /// </summary>
            public int[] VideoScreenSizePixelsMultiples = {   1, 2, 4, 8, 16 };

            public string CategoryName
            {
                get
                {
                    return "VideoScreen";
                }
            }

            /// <summary>
            /// Same reader pattern. Besides scalar elements it handles picture overlays, fonts and
            /// enum values read through XmlUtilities helpers.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("VideoSizeRatio"))
                            {
                                reader.MoveToContent();
                                this.VideoScreenSize = (SizeRatios)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("VideoSizeMult"))
                            {
                                reader.MoveToContent();
                                this.VideoScreenSizeMult = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("UseExternalAviTool"))
                            {
                                reader.MoveToContent();
                                this.UseExternalAviTool = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ExternalAviTool"))
                            {
                                reader.MoveToContent();
                                this.ExternalAviTool = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals("SlowMotionFactor"))
                            {
                                reader.MoveToContent();
                                this.SlowMotionFactor = reader.ReadElementContentAsFloat();
                            }
                            else if (reader.Name.Equals("ExportImageFormat"))
                            {
                                reader.MoveToContent();
                                string imageFormatName = reader.ReadElementContentAsString();

                                // Compares against ImageFormat.ToString, which gives Jpeg, Bmp,
                                // Png or Tiff for these formats. Any other name leaves
                                // ExportImageFormat unchanged.
                                if (imageFormatName.Equals(ImageFormat.Jpeg.ToString()))
                                {
                                    this.ExportImageFormat = ImageFormat.Jpeg;
                                }
                                else if (imageFormatName.Equals(ImageFormat.Bmp.ToString()))
                                {
                                    this.ExportImageFormat = ImageFormat.Bmp;
                                }
                                else if (imageFormatName.Equals(ImageFormat.Png.ToString()))
                                {
                                    this.ExportImageFormat = ImageFormat.Png;
                                }
                                else if (imageFormatName.Equals(ImageFormat.Tiff.ToString()))
                                {
                                    this.ExportImageFormat = ImageFormat.Tiff;
                                }
                            }
                            else if (reader.Name.Equals("ScreenAviStreamEnabled"))
                            {
                                reader.MoveToContent();
                                this.ScreenAviStreamEnabled = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("AviExport"))
                            {
                                reader.MoveToContent();
                                this.AviExport = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("Compressor"))
                            {
                                reader.MoveToContent();
                                // Accepted as it is, with no check against installed compressors.
                                this.CompressorName = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals(DraleTix.B264Parameters.XmlElm_B264Parameters))
                            {
                                string msg = null;
                                // Replaces the B264 parameters with what CreateFrom builds from
                                // the element. The message is not used.
                                this.B264params = (DraleTix.B264Parameters)DraleTix.B264Parameters.CreateFrom(reader, ref msg);
                            }

                            else if (reader.Name.Equals("VideoScreenMode"))
                            {
                                reader.MoveToContent();
                                this.VideoScreenMode = (VideoScreenMode)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("VideoScreenExportFolder"))
                            {
                                reader.MoveToContent();
                                this.videoScreenExportFolder = reader.ReadElementContentAsString();
                            }
                            else if (reader.Name.Equals(PictureOverlay.XmlElm_PictureOverlay))
                            {
                                // GetFrom reads the overlay element. A null result or a number
                                // other than 1 or 2 changes neither overlay.
                                PictureOverlay po = PictureOverlay.GetFrom(reader);

                                if (po != null)
                                {
                                    // The overlay's own number picks which field it replaces, so
                                    // the order in the file does not matter.
                                    if (po.number == 1)
                                    {
                                        this.PictureOverlay1 = po;
                                    }
                                    else if (po.number == 2)
                                    {
                                        this.PictureOverlay2 = po;
                                    }
                                }

                            }
                            else if (reader.Name.Equals("TestInfoMode"))
                            {
                                reader.MoveToContent();
                                // ReadElementEnum reads the text into the enum type it is given,
                                // and the result is cast back to the field's type.
                                this.OverlayTestInfo = (TestInfoMode)XmlUtilities.ReadElementEnum(reader, typeof(TestInfoMode));
                            }
                            else if (reader.Name.Equals("TestInfoFont"))
                            {
                                reader.MoveToContent();
                                // The font is rebuilt from the element by
                                // XmlUtilities.ReadElementFont.
                                this.OverlayTestInfoFont = XmlUtilities.ReadElementFont(reader);
                            }
                            else if (reader.Name.Equals("TestInfoHorizontalAlignment"))
                            {
                                reader.MoveToContent();
                                this.OverlayTestInfoHAlignment = (HorizontalAlignment)XmlUtilities.ReadElementEnum(reader, typeof(HorizontalAlignment));
                            }
                            else if (reader.Name.Equals("TestInfoColor"))
                            {
                                reader.MoveToContent();
                                this.OverlayTestInfoColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("TestInfoPosition"))
                            {
                                reader.MoveToContent();
                                // The position enum comes from SAGAControlsLib1 and is handled
                                // through the same ReadElementEnum helper.
                                this.OverlayTestInfoPosition = (SAGAControlsLib1.Position)XmlUtilities.ReadElementEnum(reader, typeof(SAGAControlsLib1.Position));
                            }
                            else if (reader.Name.Equals("CommentMode"))
                            {
                                reader.MoveToContent();
                                this.OverlayCommentMode = (CommentMode)XmlUtilities.ReadElementEnum(reader, typeof(CommentMode));
                            }
                            else if (reader.Name.Equals("CommentFont"))
                            {
                                reader.MoveToContent();
                                this.OverlayCommentFont = XmlUtilities.ReadElementFont(reader);
                            }
                            else if (reader.Name.Equals("CommentHorizontalAlignment"))
                            {
                                reader.MoveToContent();
                                this.OverlayCommentHAlignment = (HorizontalAlignment)XmlUtilities.ReadElementEnum(reader, typeof(HorizontalAlignment));
                            }
                            else if (reader.Name.Equals("CommentColor"))
                            {
                                reader.MoveToContent();
                                this.OverlayCommentColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("CommentBottom"))
                            {
                                reader.MoveToContent();
                                // A plain boolean, unlike the enum and font elements around it.
                                this.OverlayCommentBottom = reader.ReadElementContentAsBoolean();
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Writes the VideoScreen category. Overlays are written only when not null, and enums
            /// are written by name for the reader's ReadElementEnum calls.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "VideoSizeRatio", (int)this.VideoScreenSize);
                XmlUtilities.WriteElement(writer, "VideoSizeMult", this.VideoScreenSizeMult);
                XmlUtilities.WriteElement(writer, "UseExternalAviTool", this.UseExternalAviTool);
                XmlUtilities.WriteElement(writer, "ExternalAviTool", this.ExternalAviTool);
                XmlUtilities.WriteElement(writer, "SlowMotionFactor", this.SlowMotionFactor);
                // ImageFormat.ToString gives the name that GetPreferences compares against for
                // Jpeg, Bmp, Png and Tiff. A format outside those four is written but not
                // recognised on load.
                XmlUtilities.WriteElement(writer, "ExportImageFormat", this.ExportImageFormat.ToString());
                XmlUtilities.WriteElement(writer, "ScreenAviStreamEnabled", this.ScreenAviStreamEnabled);
                XmlUtilities.WriteElement(writer, "AviExport", this.AviExport);
                XmlUtilities.WriteElement(writer, "Compressor", this.CompressorName);

                // Saved with the label Video Screen category name through Save on B264params,
                // which always holds an object because of its initializer.
                this.B264params.Save(writer, this.CategoryName);

                XmlUtilities.WriteElement(writer, "VideoScreenMode", (int)this.VideoScreenMode);
                XmlUtilities.WriteElement(writer, "VideoScreenExportFolder", this.videoScreenExportFolder);

                // overlays
                if (this.PictureOverlay1 != null)
                {
                    // Each overlay writes its own element, which GetFrom reads back on load.
                    this.PictureOverlay1.PutTo(writer);
                }
                if (this.PictureOverlay2 != null)
                {
                    this.PictureOverlay2.PutTo(writer);
                }

                // overlays des infos et comments
                XmlUtilities.WriteElement(writer, "TestInfoMode", this.OverlayTestInfo.ToString());
                // Fonts are written through XmlUtilities.WriteElement and rebuilt by
                // ReadElementFont on load.
                XmlUtilities.WriteElement(writer, "TestInfoFont", this.OverlayTestInfoFont);
                XmlUtilities.WriteElement(writer, "TestInfoHorizontalAlignment", this.OverlayTestInfoHAlignment.ToString());
                XmlUtilities.WriteElement(writer, "TestInfoColor", this.OverlayTestInfoColor);
                XmlUtilities.WriteElement(writer, "TestInfoPosition", this.OverlayTestInfoPosition.ToString());

                XmlUtilities.WriteElement(writer, "CommentMode", this.OverlayCommentMode.ToString());
                XmlUtilities.WriteElement(writer, "CommentFont", this.OverlayCommentFont);
                XmlUtilities.WriteElement(writer, "CommentHorizontalAlignment", this.OverlayCommentHAlignment.ToString());
                XmlUtilities.WriteElement(writer, "CommentColor", this.OverlayCommentColor);
                XmlUtilities.WriteElement(writer, "CommentBottom", this.OverlayCommentBottom);

                writer.WriteEndElement();
            }

            /// <summary>
            /// Converts between the stored multiple and its position in
            /// VideoScreenSizePixelsMultiples. Example: a multiple of 8 gives 3, and setting 1
            /// makes the multiple 2.
            /// </summary>
            public int VideoScreenSizeMultIdx
            {
                get
                {
                    int i = 0;
                    // Linear search from the start of the table for the first entry equal to the
                    // stored multiple.
                    while (this.VideoScreenSizePixelsMultiples[i] != this.VideoScreenSizeMult && i < this.VideoScreenSizePixelsMultiples.Length)
                    {
                        i++;
                    }
                    return i;
                }
                set
                {
                    // The index is used directly, so it has to lie in 0..4.
                    this.VideoScreenSizeMult = this.VideoScreenSizePixelsMultiples[value];
                }
            }

            /// <summary>
            /// Returns the base-2 exponent of the stored multiple, found by shifting right until
            /// nothing is left. Example: 16 shifts to 8, 4, 2, 1 and 0, counting four shifts, so it
            /// returns 4. A multiple of 1 gives 0.
            /// </summary>
            public int VideoScreenSizeMultBits
            {
                get
                {
                    int n = 0;
                    int exp = this.VideoScreenSizeMult;
                    // The loop counts how many right shifts leave a non-zero value, which is the
                    // floor of log2 of the starting value.
                    while ((exp = exp >> 1) != 0)
                    {
                        n++;
                    }
                    return n;
                }
            }

            /// <summary>
            /// Adjusts dim so that, after scaling by the VideoScreen size factor, it lands on a
            /// multiple of 2 raised to sizeMultBits, rounding upwards. A zero exponent means every
            /// size qualifies, so dim is returned as it is.
            /// </summary>
            public int GetDimMultipleOf(int dim, int sizeMultBits)
            {
                if (sizeMultBits == 0)
                {
                    return dim;
                }

                // The factor comes from Generalities but uses this category's VideoScreenSize, not
                // the general SizeMode.
                float vFactor = Preferences.Generalities.GetVideoSizeFactor(this.VideoScreenSize);

                // Example: dim 642 with factor 0.5 gives d = 321.
                int d = (int)(dim * vFactor);
                // Tests whether the low sizeMultBits bits of d are zero. Example: with 2 bits, 321
                // shifted down and back up is 320, leaving 1, so dim needs adjusting. For 640 at
                // 0.75 with 4 bits, d is 480, which is 30 times 16, so 640 is returned.
                if (d - ((d >> sizeMultBits) << sizeMultBits) == 0)
                {
                    return dim;
                }

                // Rounds d up to the next multiple and converts back to the unscaled size, adding
                // 0.5 before truncation. Example: 321 with 2 bits becomes 81 shifted left by 2,
                // which is 324. Then 324 / 0.5 is 648, and 648.5 truncates to 648.
                return (int)(0.5 + (((d >> sizeMultBits) + 1) << sizeMultBits) / vFactor);
            }

            /// <summary>
            /// Numbered 1 and 2. GetPreferences uses those numbers to decide which field a loaded
            /// overlay replaces.
            /// </summary>
            public PictureOverlay PictureOverlay1 = new PictureOverlay(1);
            public PictureOverlay PictureOverlay2 = new PictureOverlay(2);

            public TestInfoMode OverlayTestInfo;
            /// <summary>
            /// Font is a disposable object. Loading replaces it with a new instance and does not
            /// dispose the one it replaces.
            /// </summary>
            public System.Drawing.Font OverlayTestInfoFont = new Font("Microsoft Sans Serif", 10, FontStyle.Regular);
            public HorizontalAlignment OverlayTestInfoHAlignment;
            public Color OverlayTestInfoColor = Color.White;
            public SAGAControlsLib1.Position OverlayTestInfoPosition = SAGAControlsLib1.Position.RightOverVideo;

            public CommentMode OverlayCommentMode;
            public Font OverlayCommentFont = new Font("Microsoft Sans Serif", 10, FontStyle.Regular);
            public HorizontalAlignment OverlayCommentHAlignment = HorizontalAlignment.Center;
            public Color OverlayCommentColor = Color.LightGreen;
            public bool OverlayCommentBottom = true;

            /// <summary>
            /// Returns the stored folder only when it is set and the directory exists at the time
            /// of the call. Otherwise it returns the current user's Desktop path, so callers always
            /// get a usable folder.
            /// </summary>
            public string VideoScreenExportFolder
            {
                get
                {
                    return this.videoScreenExportFolder != null && Directory.Exists(this.videoScreenExportFolder) ?
                        this.videoScreenExportFolder : Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
            }
        }


        #endregion
        #region ------- B3DView -----------------------

        /// <summary>
        /// Display settings for the 3D view: markers, sticks, trajectories, forces and pressure
        /// colours. Enums are saved as integers, so the member order of StickModes, MarkerTextTypes
        /// and Marker2DDisplayModes is part of the file format.
        /// </summary>
        public class B3DViewPref
        {
            public bool ShowMarkers = true;
            public bool ShowMarkersTexts = true;
            /// <summary>
            /// Saved and loaded as a plain integer under MarkerSize.
            /// </summary>
            public int MarkerSize = 20;
            public Color MarkerColor = Color.DarkRed;
            public MarkerTextTypes MarkerTextType = MarkerTextTypes.ShortName;
            public int Marker3DFontSize = 12;
            /// <summary>
            /// MarkersDisplayModes is declared outside this class. Its value is saved as an
            /// integer.
            /// </summary>
            public MarkersDisplayModes MarkerDisplayMode = MarkersDisplayModes.Number;
            public Marker2DDisplayModes Marker2DDisplayMode = Marker2DDisplayModes.Num;
            public int Marker2DFontSize = 14;

            public bool UseTextForMarker3DExchange = true;
            public bool UseTextForMarker2DExchange = true;

            public bool ShowRays = true;
            public bool ShowTrajectories = false;
            /// <summary>
            /// A float read with ReadElementContentAsFloat and compared exactly by Equals.
            /// </summary>
            public float TrajTraceDuration = 0.5f;

            public bool ShowSticks = true;
            public bool TransparentSticks = false;
            public bool ShowAllKinegrams = false;
            public StickModes StickMode = StickModes.Cylinder;
            /// <summary>
            /// A plain integer saved under StickSize.
            /// </summary>
            public int StickSize = 10;
            public Color StickColor = Color.DarkBlue;
            
            public bool ShowForces = true;
            public bool ShowAllForces = true;
            public bool ShowCoFLines = true;
            public bool ShowEoFLines = true;
            public bool ShowCurrForces = true;
            /// <summary>
            /// A plain integer saved under ForceVectorWidth.
            /// </summary>
            public int ForceVectorWidth = 2;


            /// <summary>
            /// The nine pressure colours are each saved and read through the XmlUtilities colour
            /// helpers under an element with the same name as the field.
            /// </summary>
            public Color AllLeftPressuresColor = Color.LightGreen;
            public Color AllRightPressuresColor = Color.IndianRed;
            public Color CoLeftPLinesColor = Color.LightGreen;
            public Color CoRightPLinesColor = Color.IndianRed;
            public Color GlobalCoPLinesColor = Color.LightGray;
            public Color EoLeftPLinesColor = Color.Green;
            public Color EoRightPLinesColor = Color.Red;
            public Color CurrLeftPressuresColor = Color.Green;
            public Color CurrRightPressuresColor = Color.Red;




            /// <summary>
            /// Matched against the name attribute at load time, like every other CategoryName.
            /// </summary>
            public string CategoryName
            {
                get
                {
                    return "B3DView";
                }
            }

            /// <summary>
            /// Copies only the five fields that Equals compares. Every other field of the new
            /// instance keeps its initializer value, not this instance's.
            /// </summary>
            public B3DViewPref Copy()
            {
                B3DViewPref instance = new Preferences.B3DViewPref();

                instance.Marker2DDisplayMode = this.Marker2DDisplayMode;
                instance.MarkerColor = this.MarkerColor;
                instance.StickColor = this.StickColor;
                instance.TrajTraceDuration = this.TrajTraceDuration;
                instance.Marker2DFontSize = this.Marker2DFontSize;

                return instance;
            }

            /// <summary>
            /// Compares only Marker2DDisplayMode, MarkerColor, StickColor, TrajTraceDuration and
            /// Marker2DFontSize. Two instances that differ only in other fields compare equal.
            /// </summary>
            public bool Equals(B3DViewPref pref)
            {
                return (pref.Marker2DDisplayMode == this.Marker2DDisplayMode)
                    && (pref.MarkerColor == this.MarkerColor) && (pref.StickColor == this.StickColor)
                    && (pref.TrajTraceDuration == this.TrajTraceDuration) && (pref.Marker2DFontSize == this.Marker2DFontSize);
            }

            /// <summary>
            /// Same reader pattern as the other categories. Enum fields are read as integers and
            /// cast without checking, and colours go through ReadElementColor.
            /// </summary>
            public void GetPreferences(XmlReader reader)
            {
                try
                {
                    string category = reader.Name;

                    reader.Read();

                    while (!(reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(category)))
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("ShowMarkers"))
                            {
                                reader.MoveToContent();
                                ShowMarkers = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ShowMarkersTexts"))
                            {
                                reader.MoveToContent();
                                ShowMarkersTexts = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("MarkerSize"))
                            {
                                reader.MoveToContent();
                                MarkerSize = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("MarkerColor"))
                            {
                                reader.MoveToContent();
                                MarkerColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("MarkerTextType"))
                            {
                                reader.MoveToContent();
                                // An unchecked cast. An integer that names no MarkerTextTypes
                                // member is stored as is.
                                MarkerTextType = (Preferences.MarkerTextTypes)reader.ReadElementContentAsInt();
                            }

                            else if (reader.Name.Equals("Marker3DFontSize"))
                            {
                                reader.MoveToContent();
                                Marker3DFontSize = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("MarkerDisplayMode"))
                            {
                                reader.MoveToContent();
                                MarkerDisplayMode = (MarkersDisplayModes)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("Marker2DDisplayMode"))
                            {
                                reader.MoveToContent();
                                // Since Point and Graphic are both 0, a saved 0 always reads back
                                // as Graphic.
                                Marker2DDisplayMode = (Preferences.Marker2DDisplayModes)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("Marker2DFontSize"))
                            {
                                reader.MoveToContent();
                                Marker2DFontSize = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("UseTextForMarker3DExchange"))
                            {
                                reader.MoveToContent();
                                UseTextForMarker3DExchange = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("UseTextForMarker2DExchange"))
                            {
                                reader.MoveToContent();
                                UseTextForMarker2DExchange = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ShowRays"))
                            {
                                reader.MoveToContent();
                                ShowRays = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ShowTrajectories"))
                            {
                                reader.MoveToContent();
                                ShowTrajectories = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("TrajTraceDuration"))
                            {
                                reader.MoveToContent();
                                TrajTraceDuration = reader.ReadElementContentAsFloat();
                            }
                            else if (reader.Name.Equals("ShowSticks"))
                            {
                                reader.MoveToContent();
                                ShowSticks = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("TransparentSticks"))
                            {
                                reader.MoveToContent();
                                TransparentSticks = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("StickMode"))
                            {
                                reader.MoveToContent();
                                // An unchecked cast. A number that matches no StickModes member is
                                // stored as is.
                                StickMode = (Preferences.StickModes)reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("StickSize"))
                            {
                                reader.MoveToContent();
                                StickSize = reader.ReadElementContentAsInt();
                            }
                            else if (reader.Name.Equals("StickColor"))
                            {
                                reader.MoveToContent();
                                StickColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("ShowForces"))
                            {
                                reader.MoveToContent();
                                ShowForces = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ShowAllForces"))
                            {
                                reader.MoveToContent();
                                ShowAllForces = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ShowCoFLines"))
                            {
                                reader.MoveToContent();
                                ShowCoFLines = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ShowEoFLines"))
                            {
                                reader.MoveToContent();
                                ShowEoFLines = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ShowCurrForces"))
                            {
                                reader.MoveToContent();
                                ShowCurrForces = reader.ReadElementContentAsBoolean();
                            }
                            else if (reader.Name.Equals("ForceVectorWidth"))
                            {
                                reader.MoveToContent();
                                ForceVectorWidth = reader.ReadElementContentAsInt();
                            }

                            else if (reader.Name.Equals("AllLeftPressuresColor"))
                            {
                                reader.MoveToContent();
                                AllLeftPressuresColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("AllRightPressuresColor"))
                            {
                                reader.MoveToContent();
                                AllRightPressuresColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("CoLeftPLinesColor"))
                            {
                                reader.MoveToContent();
                                CoLeftPLinesColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("CoRightPLinesColor"))
                            {
                                reader.MoveToContent();
                                CoRightPLinesColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("GlobalCoPLinesColor"))
                            {
                                reader.MoveToContent();
                                GlobalCoPLinesColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("EoLeftPLinesColor"))
                            {
                                reader.MoveToContent();
                                EoLeftPLinesColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("EoRightPLinesColor"))
                            {
                                reader.MoveToContent();
                                EoRightPLinesColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("CurrLeftPressuresColor"))
                            {
                                reader.MoveToContent();
                                CurrLeftPressuresColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else if (reader.Name.Equals("CurrRightPressuresColor"))
                            {
                                reader.MoveToContent();
                                CurrRightPressuresColor = XmlUtilities.ReadElementColor(reader);
                            }
                            else
                            {
                                XmlUtilities.SkipElement(reader);
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
                catch { }
            }


            /// <summary>
            /// Writes every B3DView field under the element names the reader tests. Enums are cast
            /// to int so they match the integer reads in GetPreferences.
            /// </summary>
            public void PutPreferences(XmlWriter writer)
            {
                XmlUtilities.WriteCategoryPrefHeader(writer, this.CategoryName);



                XmlUtilities.WriteElement(writer, "ShowMarkers", ShowMarkers);
                XmlUtilities.WriteElement(writer, "ShowMarkersTexts", ShowMarkersTexts);
                XmlUtilities.WriteElement(writer, "MarkerSize", MarkerSize);
                XmlUtilities.WriteElement(writer, "MarkerColor", MarkerColor);
                XmlUtilities.WriteElement(writer, "MarkerTextType", (int)MarkerTextType);
                XmlUtilities.WriteElement(writer, "Marker3DFontSize", Marker3DFontSize);
                XmlUtilities.WriteElement(writer, "MarkerDisplayMode", (int)MarkerDisplayMode);
                XmlUtilities.WriteElement(writer, "Marker2DDisplayMode", (int)Marker2DDisplayMode);
                XmlUtilities.WriteElement(writer, "Marker2DFontSize", Marker2DFontSize);
                XmlUtilities.WriteElement(writer, "UseTextForMarker3DExchange", UseTextForMarker3DExchange);
                XmlUtilities.WriteElement(writer, "UseTextForMarker2DExchange", UseTextForMarker2DExchange);
                XmlUtilities.WriteElement(writer, "ShowRays", ShowRays);
                XmlUtilities.WriteElement(writer, "ShowTrajectories", ShowTrajectories);
                XmlUtilities.WriteElement(writer, "TrajTraceDuration", TrajTraceDuration);
                XmlUtilities.WriteElement(writer, "ShowSticks", ShowSticks);
                XmlUtilities.WriteElement(writer, "TransparentSticks", TransparentSticks);
                XmlUtilities.WriteElement(writer, "StickMode", (int)StickMode);
                XmlUtilities.WriteElement(writer, "StickSize", StickSize);
                XmlUtilities.WriteElement(writer, "StickColor", StickColor);
                XmlUtilities.WriteElement(writer, "ShowForces", ShowForces);
                XmlUtilities.WriteElement(writer, "ShowAllForces", ShowAllForces);
                XmlUtilities.WriteElement(writer, "ShowCoFLines", ShowCoFLines);
                XmlUtilities.WriteElement(writer, "ShowEoFLines", ShowEoFLines);
                XmlUtilities.WriteElement(writer, "ShowCurrForces", ShowCurrForces);
                XmlUtilities.WriteElement(writer, "ForceVectorWidth", ForceVectorWidth);


                XmlUtilities.WriteElement(writer, "AllLeftPressuresColor", AllLeftPressuresColor);
                XmlUtilities.WriteElement(writer, "AllRightPressuresColor", AllRightPressuresColor);
                XmlUtilities.WriteElement(writer, "CoLeftPLinesColor", CoLeftPLinesColor);
                XmlUtilities.WriteElement(writer, "CoRightPLinesColor", CoRightPLinesColor);
                XmlUtilities.WriteElement(writer, "GlobalCoPLinesColor", GlobalCoPLinesColor);
                XmlUtilities.WriteElement(writer, "EoLeftPLinesColor", EoLeftPLinesColor);
                XmlUtilities.WriteElement(writer, "EoRightPLinesColor", EoRightPLinesColor);
                XmlUtilities.WriteElement(writer, "CurrLeftPressuresColor", CurrLeftPressuresColor);
                XmlUtilities.WriteElement(writer, "CurrRightPressuresColor", CurrRightPressuresColor);


                writer.WriteEndElement();
            }
        }



        #endregion
    }
}
