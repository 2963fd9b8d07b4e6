/*
 * TimeEvent holds a named mark at a time, with delays before and after it, a shape or flags value,
 * a colour, a category and one image slot per camera. ImageUpdate keeps one state per image slot.
 * Changing the time through Time or SetTime sets all of those states to false. Images are added
 * with PushImage, set by camera index with SetImage, or loaded from a stream. The event is written
 * to and read from XML with PutTo and GetFrom. Images also have two binary formats, one through a
 * BinaryFormatter and one through BinaryWriter/BinaryReader, and each format must be read back by
 * its own matching method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

using Ralralin.Pref;

namespace Ralralin.Time_Events
{
    public class TimeEvent
    {
        /// <summary>
        /// Shape codes stored in flags through Shape and SetShape. The same field also holds
        /// flag_ShortMark, whose value 1 equals kShapeVerti1.
        /// </summary>
        public const int kShapeStd          = 0;
        public const int kShapeVerti1       = 1;
        public const int kShapeCarre1       = 2;
        public const int kShapeRond1        = 3;
        public const int kShapeTriangleDown1= 4;
        public const int kShapeTriangleUp1  = 5;
        public const int kShapeCroix1       = 6;
        public const int kShapeEtoile1      = 7;   
        public const int kShapeX1           = 8;   
        public const int kShapeDown1        = 9;   
        public const int kShapeUp1          = 10;   

        public string name;
        public String shortName;
        public float time;
        public float delayBefore;
        public float delayAfter;
        public float previousTime;
        public float firstTime;
        public float lastTime;
        public int flags;
        private Color tColor;
        private String category;
        /// <summary>
        /// Holds one Image per camera index, and an entry may be null. Kept beside ImageUpdate, but
        /// the methods below do not always keep the two lists the same length.
        /// </summary>
        private ArrayList tImages;
        private List<bool> ImageUpdate;
        public static Type TEtype = typeof(TimeEvent);
        /// <summary>
        /// ShortShape compares flags with this value for equality, while IsFlagSet tests bits. For
        /// example, with flags 3, IsFlagSet(1) is true but ShortShape is false.
        /// </summary>
        public static int flag_ShortMark = 1;

        //  Constructor sans paramètre.
        public TimeEvent()
        {
            // The delays are copied from the preferences when the event is built, so later changes
            // to the preferences do not alter existing events.
            delayBefore = Preferences.TimeEvents.TimeBefore;
            delayAfter = Preferences.TimeEvents.TimeAfter;
            tColor = Color.MediumSeaGreen;
            tImages = new ArrayList();
            ImageUpdate = new List<bool>();
        }

        //  Constructor avec le temps.
        public TimeEvent(int index, float aTime, int nbVideo)
        {
            delayBefore = Preferences.TimeEvents.TimeBefore;
            delayAfter = Preferences.TimeEvents.TimeAfter;
            tColor = Color.MediumSeaGreen;
            tImages = new ArrayList();
            ImageUpdate = new List<bool>();

            flags = 0;
            this.time = aTime;
            // With index 4 this gives the name "Event 4" and the short name "Ev4".
            name = "Event " + index.ToString();
            shortName = "Ev" + index.ToString();
        }

        //  Constructor avec le temps.
        public TimeEvent(string name, string shortName, float aTime, int nbVideo)
        {
            delayBefore = Preferences.TimeEvents.TimeBefore;
            delayAfter = Preferences.TimeEvents.TimeAfter;
            tColor = Color.MediumSeaGreen;
            tImages = new ArrayList();
            ImageUpdate = new List<bool>();

            flags = 0;
            this.time = aTime;
            this.name = name;
            this.shortName = shortName;
        }


        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string ShortName
        {
            get { return shortName; }
            set { shortName = value; }
        }
        public float Time
        {
            get { return time; }
            set
            {
                time = value;
                // Every image is marked stale because it was taken at the previous time. An image
                // slot beyond the length of ImageUpdate is not marked.
                SetImagesUpdated(false);
            }
        }
        public float DelayBefore
        {
            get { return delayBefore; }
            set { delayBefore = value; }
        }
        public float DelayAfter
        {
            get { return delayAfter; }
            set { delayAfter = value; }
        }
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        public string TimeString
        {
            get { return Utilities.GetTimeString(time, TimeFormat); }
        }

        /// <summary>
        /// Read from the preferences on each access, so TimeString follows the current format
        /// setting.
        /// </summary>
        public static Utilities.TimeFormat TimeFormat
        {
            get { return Preferences.Play.TimeFormat; }
        }
        public float TimeFromPreviousTime
        {
            get { return time - previousTime; }
            // Stores previousTime so that the getter returns value. For example, with time 12 and
            // value 5, previousTime becomes 7.
            set { previousTime = time - value; }
        }
        public float TimeFromFirstTime
        {
            get { return time - firstTime; }
            set { firstTime = time - value; }
        }
        public float Tp100
        {
            // Gives the position of time as a percentage of the span from firstTime to lastTime.
            // For example, with firstTime 10, lastTime 30 and time 15, the result is 100*5/20 =
            // 25. A zero span gives 0 instead of a division by zero.
            get { float a = lastTime - firstTime; return a != 0 ? 100 * (time - firstTime) / (a) : 0; }
        }
        public int Shape
        {
            // Shape shares the flags field with SetFlags, so setting a shape replaces any flags,
            // and setting flags replaces the shape.
            get { return flags; }
            set { flags = value; }
        }
        public bool ShortShape
        {
            get { return flags == flag_ShortMark; }
            set { flags = value ? flag_ShortMark : 0; }
        }
        public Color Color
        {
            get { return tColor; }
            set { tColor = value; }
        }
        public String Description
        {
            get { return "no description"; }
        }
        public String Camera1
        {
            get { return "no camera 1"; }
        }
        public String Camera2
        {
            get { return "no camera 2"; }
        }
        public String Camera3
        {
            get { return "no camera 3"; }
        }
        public String Camera4
        {
            get { return "no camera 4"; }
        }
        public Image Image1
        {
            // Returns null when there are fewer than one image. The slot itself may also hold null
            // after SetImage has padded the list.
            get { if (tImages.Count < 1) return (Image)null; return (Image)tImages[0]; }
        }
        public Image Image2
        {
            get { if (tImages.Count < 2) return (Image)null; return (Image)tImages[1]; }
        }
        public Image Image3
        {
            get { if (tImages.Count < 3) return (Image)null; return (Image)tImages[2]; }
        }
        public Image Image4
        {
            get { if (tImages.Count < 4) return (Image)null; return (Image)tImages[3]; }
        }
        
        /// <summary>
        /// Return the name of the Event
        /// </summary>
        public string GetName()
        {
            return name;
        }

        /// <summary>
        /// Set the name of the Event
        /// </summary>
        public void SetName(string aName)
        {
            name = aName;
        }

        /// <summary>
        /// Return the short name of the Event
        /// </summary>
        public string GetShortName()
        {
            return shortName;
        }

        /// <summary>
        /// Set the short name of the Event
        /// </summary>
        public void SetShortName(string aShortName)
        {
            shortName = aShortName;
        }

        /// <summary>
        /// Return the time of the event
        /// </summary>
        public float GetTime()
        {
            return time;
        }

        /// <summary>
        /// Set the time of the event
        /// </summary>
        public void SetTime(float aTime)
        {
            time = aTime;
            SetImagesUpdated(false);
        }


        /// <summary>
        /// indicate if a given flag is set
        /// </summary>
        /// <param name="flagToTest"></param>
        /// <returns> true if flag is set, else false</returns>
        public bool IsFlagSet(int flagToTest)
        {
            // Tests bits, not equality, so a flag is reported as set if it shares any bit with
            // flags.
            return (flags & flagToTest) != 0;
        }


        public void SetFlags(int theFlags)
        {
            flags = theFlags;
        }


        public int GetShape()
        {
            return flags;
        }


        public void SetShape(int shape)
        {
            flags = shape;
        }
        
        //  Set the update state of all images.
        public void SetImagesUpdated(bool updated)
        {
            // Only existing states are changed. Slots are neither added nor removed here.
            for (int i = 0; i < ImageUpdate.Count; i++) ImageUpdate[i] = updated;
        }

        //  Met à jour la taille de la liste d'état et remet l'état de mise à jour des images à false.
        public void VerifyImagesDataMembers(int nbVideo)
        {
            // Grows ImageUpdate to at least nbVideo entries and sets the first nbVideo entries to
            // false. For example, with 2 entries and nbVideo 4, the result is four false entries.
            // Entries past nbVideo keep their value, and tImages is not touched.
            for (int i = 0; i < nbVideo; i++)
            {
                if (ImageUpdate.Count <= i) ImageUpdate.Add(false);
                else ImageUpdate[i] = false;
            }
        }

        //  Teste si toutes les images ont été mises à jour.
        public bool ImagesUpdated()
        {
            bool res = true;
            int i = 0;
            while (i < ImageUpdate.Count && (res = ImageUpdate[i])) i++;
            return res;
        }

        //  Teste si l'image de la caméra spécifiée a déjà été mise à jour.
        public bool ImageUpdated(int nuCamera)
        {
            // An index past the end of the list gives false, so that camera counts as not yet
            // updated.
            return ImageUpdate.Count > nuCamera ? ImageUpdate[nuCamera] : false;
        }


        //  Return the image of the attachedVideo..
        public Image GetImage(int nuCamera)
        {
            // An index past the end of the list gives null.
            if (tImages != null && nuCamera < tImages.Count) return (Image)tImages[nuCamera];
            return null;
        }


        //  Add an image to the lists.
        public void PushImage(Image image)
        {
            if (tImages != null)
            {
                tImages.Add(image);
                // The new image counts as up to date. The two lists grow together, so their
                // indexes match only if they matched before.
                ImageUpdate.Add(true);
            }
        }

        //  Set an image to the lists..
        public void SetImage(int nuCamera, Image image)
        {
            if (tImages != null)
            {
                if (nuCamera < tImages.Count)
                {
                    // Inserting and then removing the element that follows replaces the slot in
                    // place, so the other indexes do not shift.
                    tImages.Insert(nuCamera, image);
                    tImages.RemoveAt(nuCamera + 1);
                }
                else
                {
                    while (nuCamera > tImages.Count) tImages.Add(null);
                    // Pads with nulls up to the index. For example, with 1 image and nuCamera 3,
                    // null is added at slots 1 and 2, and the image goes in slot 3.
                    tImages.Add(image);
                }
                // If the state list is too short, exactly one true is appended at its end,
                // whatever nuCamera is.
                if (ImageUpdate.Count > nuCamera) ImageUpdate[nuCamera] = true;
                else ImageUpdate.Add(true);
            }
        }

        //  Removes all elements of the two image lists.
        public void ClearImages()
        {
            tImages.Clear();
            ImageUpdate.Clear();
        }

        //  Read images from stream.
        public void GetImagesFrom(System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter, System.IO.Stream aStream)
        {
            System.Runtime.Serialization.SerializationBinder previousBinder = formatter.Binder;
            // The binder is swapped only for these reads, and the finally block gives back the
            // caller's binder even when deserialization throws.
            formatter.Binder = new ImagesBinder();
            try
            {
                // The states come first and the image list second, so the stream must have been
                // written in that order. Both lists are replaced, not merged.
                bool[] imagesUpdated = (bool[])formatter.Deserialize(aStream);
                ImageUpdate = new List<bool>(imagesUpdated);
                tImages = (ArrayList)formatter.Deserialize(aStream);
            }
            finally
            {
                formatter.Binder = previousBinder;
            }
        }

        //  Restricts the types read by GetImagesFrom to those of the images data.
        private sealed class ImagesBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type t = Type.GetType(typeName + ", " + assemblyName);
                // Only bool arrays, object arrays, ArrayList and Bitmap are resolved here. Any
                // other type ends the read with a SerializationException.
                if (t == typeof(bool[]) || t == typeof(object[]) || t == typeof(ArrayList) || t == typeof(Bitmap)) return t;
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in images data: " + typeName);
            }
        }

        //  Write the update states and the images to the writer.
        public void PushImages(BinaryWriter writer, System.Drawing.Imaging.ImageFormat imageFormat)
        {
            try
            {
                // The layout is: an Int32 count of states, then one bool per state, then an Int32
                // count of images, then for each image an Int32 byte length followed by the image
                // encoded in imageFormat. GetImagesFrom(BinaryReader) reads this same layout.
                writer.Write(ImageUpdate.Count);
                for (int i = 0; i < ImageUpdate.Count; i++) writer.Write(ImageUpdate[i]);

                writer.Write(tImages.Count);
                // Each element is cast to Bitmap, so every slot must hold a Bitmap at write time.
                foreach (Bitmap img in tImages)
                {
                    MemoryStream mOut = new MemoryStream();
                    // A copy of each image is encoded into a fresh MemoryStream, and its length is
                    // written first so the reader knows how many bytes to take.
                    Bitmap toto = new Bitmap(img as System.Drawing.Image);
                    toto.Save(mOut, imageFormat);
                    byte[] buf = mOut.ToArray();
                    writer.Write(buf.Length);
                    writer.Write(buf);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        //  Read images from stream.
        public void GetImagesFrom(BinaryReader reader)
        {
            // Reads the layout that PushImages writes, in the same order.
            int i, lg, nb = reader.ReadInt32();
            // The update states are replaced, while the decoded images below are appended after
            // any images already in tImages.
            ImageUpdate.Clear();
            for (i = 0; i < nb; i++) ImageUpdate.Add(reader.ReadBoolean());

            nb = reader.ReadInt32();
            for (i = 0; i < nb; i++)
            {
                int count = reader.ReadInt32();
                MemoryStream mIn = new MemoryStream(reader.ReadBytes(count));
                Image anImage;
                // Copying into a new Bitmap lets the loaded image be disposed. Image.FromStream
                // needs its stream kept open for the image's lifetime, and the copy no longer
                // depends on mIn.
                using (Image loaded = System.Drawing.Bitmap.FromStream(mIn)) anImage = new Bitmap(loaded);
                tImages.Add(anImage);
                mIn.Dispose();
            }
        }

        /// <summary>
        /// Save the images as JPEG files.
        /// </summary>
        public void SaveImages(string baseName, float scale)
        {
            int video = 1;
            foreach (Image img in tImages)
            {
                // Null slots still advance the counter, so each file number matches the camera
                // position of its image.
                if (img == null) { video++; continue; }
                // The camera number counts from 1. For example, with base name "run", short name
                // "Ev2" and the second slot, the file is "run.Ev2.2.jpg".
                String name = baseName + @"." + shortName + @"." + video.ToString() + @".jpg";
                // The image is only scaled down, and only for a scale strictly between 0 and 1.
                // For example, 640x480 at 0.5 is saved as 320x240. Any other scale saves the image
                // at full size.
                if (scale > 0 && scale < 1)
                {
                    Bitmap resized = new Bitmap(img, new Size((int)(img.Width * scale), (int)(img.Height * scale)));
                    resized.Save(name, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                else img.Save(name, System.Drawing.Imaging.ImageFormat.Jpeg);
                video++;
            }
        }

        // copie d'un event sans images
        public TimeEvent Copy()
        {
            // The copy keeps only the name, short name and time. Its delays come from the current
            // preferences, its colour and flags are the defaults, and it has no category and no
            // images.
            return new TimeEvent(name, shortName, time, ImageUpdate == null? 0: ImageUpdate.Count);
        }

        public override string ToString()
        {
            return Name;
        }

        #region XML Resources
        public const string XmlElem_TimeEvent = "TimeEvent";
        #endregion

        // Creates a new Event from an XmlReader.
        // Suppose que la lecture a commencé.
        public static TimeEvent GetFrom(XmlReader reader)
        {
            TimeEvent e = new TimeEvent();
            try
            {
                // The element name is remembered so the loop stops at its matching end tag and
                // leaves the reader there. Child elements with other names do not end the loop.
                string elemName = reader.Name;
                reader.Read();
                while (reader.NodeType != System.Xml.XmlNodeType.EndElement || !reader.Name.Equals(elemName))
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        #region element name
                        if (reader.Name.Equals("name"))
                        {
                            reader.MoveToContent(); e.name = reader.ReadElementContentAsString();
                        }
                        #endregion
                        #region element shortName
                        else if (reader.Name.Equals("shortName"))
                        {
                            reader.MoveToContent(); e.shortName = reader.ReadElementContentAsString();
                        }
                        #endregion
                        #region element category
                        else if (reader.Name.Equals("category"))
                        {
                            reader.MoveToContent(); e.category = reader.ReadElementContentAsString();
                        }
                        #endregion
                        #region element time
                        else if (reader.Name.Equals("time"))
                        {
                            reader.MoveToContent(); e.time = reader.ReadElementContentAsFloat();
                        }
                        #endregion
                        #region element flags
                        else if (reader.Name.Equals("flags"))
                        {
                            reader.MoveToContent(); e.flags = reader.ReadElementContentAsInt();
                        }
                        #endregion
                        #region element color
                        else if (reader.Name.Equals("color"))
                        {
                            // Colour parsing is done by XmlUtilities, so the format must match
                            // what PutTo writes with XmlUtilities.WriteElement.
                            reader.MoveToContent(); e.tColor = XmlUtilities.ReadElementColor(reader);
                        }
                        #endregion
                        #region element delayBefore
                        else if (reader.Name.Equals("delayBefore"))
                        {
                            reader.MoveToContent(); e.delayBefore = reader.ReadElementContentAsFloat();
                        }
                        #endregion
                        #region element delayAfter
                        else if (reader.Name.Equals("delayAfter"))
                        {
                            reader.MoveToContent(); e.delayAfter = reader.ReadElementContentAsFloat();
                        }
                        #endregion
                        #region element image
                        else if (reader.Name.Equals("image"))
                        {
                            reader.MoveToContent();
                            Image anImage = XmlUtilities.ReadElementImage(reader);
                            // Images that cannot be read are dropped. ImageUpdate is not filled
                            // here, so the event comes back with images but no update states.
                            if (anImage != null)
                                e.tImages.Add(anImage);
                        }
                        #endregion
                        else XmlUtilities.SkipElement(reader); // Unknown elements are ignored.
                    }
                    else reader.Read();
                }
            }
            catch
            {
                // Any failure while reading gives null rather than a partly filled event, so
                // callers must check the result.
                e = null;
            }
            return e;
        }

        // Writes an Event in the XmlWriter.
        public virtual void PutTo(XmlWriter writer)
        {
            // Child elements are written in the same names that GetFrom recognises. The update
            // states are not written.
            writer.WriteStartElement(XmlElem_TimeEvent);
            XmlUtilities.WriteElement(writer, "name", name);
            XmlUtilities.WriteElement(writer, "shortName", shortName);
            XmlUtilities.WriteElement(writer, "category", category);
            XmlUtilities.WriteElement(writer, "time", time);
            XmlUtilities.WriteElement(writer, "flags", flags);
            XmlUtilities.WriteElement(writer, "color", tColor);
            XmlUtilities.WriteElement(writer, "delayBefore", delayBefore);
            XmlUtilities.WriteElement(writer, "delayAfter", delayAfter);

            for (var i = 0; i < tImages.Count; i++)
            {
                Image image = tImages[i] as Image;
                // Null slots are skipped, so reading the XML back moves later images down. For
                // example, an image at slot 2 after a null at slot 1 comes back at slot 1.
                if (image != null)
                {
                    // Images are always stored as JPEG here, whatever format they had in memory.
                    XmlUtilities.WriteElement(writer, "image", image, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }
            writer.WriteEndElement();
        }
    }
}
