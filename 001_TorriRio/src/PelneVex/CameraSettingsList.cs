/*
 * Holds settings for several cameras as a list, plus capture options they share, and moves them to
 * and from two file forms. The XML form is written by Save(XmlWriter) and read back by
 * CreateFromXml, which matches child elements by the private name strings. The binary form is
 * written by Save(BinaryWriter) and read by ReadFrom in exactly the same field order, led by a
 * version number that is handed to each camera record. Both file savers write to a name ending in
 * .tmp and replace the target only once writing has finished. FindMatch locates a camera by its
 * info, and Exchange uses it to swap two entries.
 */
namespace PelneVex
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    #endregion

    /// <summary>
    /// A collection object ctheat contains camear settimgs for multiple GenISchmeaComliant cameras.
    /// </summary>
    public class CameraSettingsList : List<CameraSettings>
    {
        #region Public Fields

        public float FrameRate;

        /// <summary>
        /// Only relevant, if ExternalTrigger is true.
        /// </summary>
        public TriggerActivations EdgeMode = TriggerActivations.RisingEdge;

        /// <summary>
        /// The master camera done a multi-camera group is the first camera that got initialized.
        /// </summary>
        public int MasterCameraIdx = 0;

        public bool ExternalTrigger = false;
        public bool UseExternTrigger4Live = false;
        public bool UseBaslerColorConverter = false;

        /// <summary>
        /// Defaults to Dortevia0 (value 0), not none, because an unset enum field holds 0; both
        /// file forms store it as an int.
        /// </summary>
        public BayerCompressors RTCompressorType;

        /// <summary>
        /// Written as the first int of the binary form. ReadFrom passes the version found in the
        /// file, not this field, to each camera record. The XML form carries no version at all.
        /// </summary>
        public static int kSettingsVersion = 1;

        /// <summary>
        /// Name of the list's root element, written by Save(XmlWriter) and searched for by
        /// CreateFromXml.
        /// </summary>
        public static string XmlElm_GenICameraSettingsList = "GenICameraSettingsList";

        #endregion

        #region Private Fields

        /// <summary>
        /// These names must stay identical between Save(XmlWriter) and CreateFromXml, because the
        /// reader matches them with an exact, case-sensitive string comparison.
        /// </summary>
        private static string ElmnFrameRate = "FrameRate";
        private static string ElmnExternalTrigger = "ExternalTrigger";
        private static string ElmnEdgeMode = "EdgeMode";
        private static string ElmnMasterCameraIdx = "MasterCameraIdx";
        private static string ElmnUseExternTrigger4Live = "UseExternTrigger4Live";
        private static string ElmnUseBaslerColorConverter = "UseBaslerColorConverter";
        private static string ElmnRTCompressorType = "RTCompressorType";

        #endregion

        #region Public Methods

        #region Public Methods

        /// <summary>
        /// Find a camera info object with all camera info.
        /// </summary>
        /// <param name="cameraInfo">camera info</param>
        /// <returns>-1 if it doesn't exist</returns>
        public virtual int FindMatch(CameraInfo cameraInfo)
        {
            if (cameraInfo == null)
            {
                return -1;
            }

            // Linear scan that calls Equals on each element's cameraInfo. The first match wins, so
            // if several entries carry equal infos the lowest index is returned.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].cameraInfo.Equals(cameraInfo))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Exchange a camera with index 1 with a camera with index 2.
        /// 
        /// Such an exchange is necessary within, e.g. a rectify operation, if we want
        /// the camera with the left viewpoint having a certain camera IP.
        /// </summary>
        /// <param name="cameraInfo1">first camera</param>
        /// <param name="cameraInfo2">second camera</param>
        /// <returns>fale if such a swap is not possible</returns>
        public virtual bool Exchange(CameraInfo cameraInfo1, CameraInfo cameraInfo2)
        {
            // If both infos match the same entry, the two indexes are equal and the swap below
            // leaves the list unchanged but still returns true.
            int matchIdx1 = FindMatch(cameraInfo1);
            int matchIdx2 = FindMatch(cameraInfo2);

            // Nothing is changed unless both cameras are present.
            if (matchIdx1 >= 0 && matchIdx2 >= 0)
            {
                // exchange items
                CameraSettings dummy = this[matchIdx1];
                this[matchIdx1] = this[matchIdx2];
                this[matchIdx2] = dummy;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Create a settings list from an xml file.
        /// </summary>
        /// <param name="fileName">We assume that fileName exists.</param>
        /// <param name="createCameraSettingsFromDlg">callBack when calling back the application from dll is necessary.</param>
        /// <returns>null if error</returns>
        public static CameraSettingsList CreateFromXml(string fileName, CreateCameraSettingsFromDlg createCameraSettingsFromDlg)
        {
            XmlReader reader = null;
            CameraSettingsList settingsList = null;
            CameraSettings settings = null;

            try
            {
                // Comments and whitespace are dropped, so the inner loop sees only elements, their
                // text and end tags.
                XmlReaderSettings settings1 = new XmlReaderSettings();
                settings1.IgnoreComments = true;
                settings1.IgnoreWhitespace = true;
                                
                reader = XmlTextReader.Create(fileName, settings1);                               

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Each list element found starts a fresh list. If the file holds several,
                        // the last one is returned; if it holds none, null is returned.
                        if (reader.Name.Equals(XmlElm_GenICameraSettingsList))
                        {
                            settingsList = new CameraSettingsList();
                            // The element name is kept so its matching end tag can be recognised,
                            // which ends the inner loop.
                            string elmName = reader.Name;

                            reader.Read();

                            while (true)
                            {
                                // read all elements and try to interpret that
                                // as camera info
                                if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(elmName))
                                {
                                    break;
                                }
                                else if (reader.NodeType == XmlNodeType.Element)
                                {
                                    if (reader.Name.Equals(ElmnFrameRate))
                                    {
                                        reader.MoveToContent();
                                        // ReadElementContentAs* consumes the whole element
                                        // including its end tag, so the loop resumes at the next
                                        // sibling without an extra Read. Content that fails to
                                        // parse throws and ends reading through the catch below.
                                        settingsList.FrameRate = reader.ReadElementContentAsFloat();
                                    }
                                    else if (reader.Name.Equals(ElmnExternalTrigger))
                                    {
                                        reader.MoveToContent();
                                        settingsList.ExternalTrigger = reader.ReadElementContentAsBoolean();
                                    }
                                    else if (reader.Name.Equals(ElmnEdgeMode))
                                    {
                                        reader.MoveToContent();
                                        // The integer is cast without checking it against the
                                        // enum's members, so an unnamed value is kept as is.
                                        settingsList.EdgeMode = (TriggerActivations)reader.ReadElementContentAsInt();
                                    }
                                    else if (reader.Name.Equals(ElmnMasterCameraIdx))
                                    {
                                        reader.MoveToContent();
                                        settingsList.MasterCameraIdx = reader.ReadElementContentAsInt();
                                    }
                                    else if (reader.Name.Equals(ElmnUseExternTrigger4Live))
                                    {
                                        reader.MoveToContent();
                                        settingsList.UseExternTrigger4Live = reader.ReadElementContentAsBoolean();
                                    }
                                    else if (reader.Name.Equals(ElmnUseBaslerColorConverter))
                                    {
                                        reader.MoveToContent();
                                        settingsList.UseBaslerColorConverter = reader.ReadElementContentAsBoolean();
                                    }
                                    else if (reader.Name.Equals(ElmnRTCompressorType))
                                    {
                                        reader.MoveToContent();
                                        settingsList.RTCompressorType = ((BayerCompressors)reader.ReadElementContentAsInt());
                                    }                                    
                                    else if (reader.Name.Equals(CameraSettings.XmlElm_GenICameraSettings))
                                    {
                                        // create one camera settings object                                        
                                        if (createCameraSettingsFromDlg != null)
                                        {
                                            // The callee must leave the reader past this element,
                                            // since nothing in this loop advances it; otherwise
                                            // the same element is met again. A null result is
                                            // ignored, so the element adds no camera.
                                            settings = createCameraSettingsFromDlg(reader);
                                        }
                                        else
                                        {
                                            settings = CameraSettings.CreateFrom(reader);
                                        }

                                        if (settings != null)
                                        {
                                            settingsList.Add(settings);
                                        }
                                    }
                                    else
                                    {
                                        // Unknown child elements are skipped together with their
                                        // whole subtree.
                                        reader.Skip();
                                    }
                                }
                                else
                                {
                                    // Text, children's end tags and other node kinds are stepped
                                    // over one node at a time.
                                    reader.Read();
                                }
                            }
                        }
                        else
                        {
                            Utilities.SkipElement(reader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            // Errors are swallowed, so the result is null if the list element was never reached,
            // or a list holding whatever was read before the failure.
            return settingsList;
        }

        /// <summary>
        /// Create a settings list from an xml file.
        /// </summary>
        /// <param name="fileName">We assume that fileName exists.</param>
        /// <returns>null if error</returns>
        public static CameraSettingsList CreateFromXml(string fileName)
        {
            // With a null callback, every camera record is read by CameraSettings.CreateFrom.
            return CameraSettingsList.CreateFromXml(fileName, null);
        }

        /// <summary>
        /// Write all settings to an xml file.
        /// </summary>
        /// <param name="fileName">file where to provide all settings.</param>
        public void SaveXml(string fileName)
        {
            XmlWriter writer = null;

            // The temporary file sits next to the target, e.g. settings.xml is written first as
            // settings.xml.tmp.
            string tmpFileName = fileName + ".tmp";

            try
            {
                // A temporary file left over from an earlier failed save is removed first.
                if (File.Exists(tmpFileName)) File.Delete(tmpFileName);

                // write data into a temporary file
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                writer = XmlWriter.Create(tmpFileName, settings);                

                Save(writer);
                writer.Flush();
                // The writer is closed before the move so the temporary file is no longer held
                // open; nulling it keeps the finally block from closing it a second time.
                writer.Close();
                writer = null;                
                
                // The target is deleted only after the complete file exists, so a failure while
                // writing leaves the previous file untouched.
                if (File.Exists(fileName)) File.Delete(fileName);
                File.Move(tmpFileName, fileName);
            }
            catch (Exception ex)
            {
                // Failures are not reported to the caller; the partial temporary file is removed
                // instead.
                if (File.Exists(tmpFileName)) File.Delete(tmpFileName);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Save for binary formatter.
        /// </summary>
        /// <param name="writer">binary writer object.</param>
        public void Save(BinaryWriter writer)
        {
            try
            {
                // This field order is the binary layout and must match ReadFrom exactly. With
                // 4-byte ints and floats and 1-byte booleans, the header is 4+4+1+4+4+1+1+4+4 = 27
                // bytes before the first camera record.
                writer.Write(kSettingsVersion);
                writer.Write(FrameRate);
                writer.Write(ExternalTrigger);
                writer.Write((int)EdgeMode);
                writer.Write(MasterCameraIdx);
                writer.Write(UseExternTrigger4Live);
                writer.Write(UseBaslerColorConverter);
                writer.Write((int)RTCompressorType);
                // The count tells ReadFrom how many camera records follow.
                writer.Write(this.Count);

                for (int i = 0; i < Count; i++)
                {
                    this[i].Save(writer);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Save(string fileName)
        {
            // Uses the same temporary-file pattern as SaveXml, but for the binary form. Errors are
            // swallowed after the writer is closed and the temporary file removed.
            string fileName2 = fileName + ".tmp";
            BinaryWriter writer = null;

            try
            {
                // delete file if exists
                if (File.Exists(fileName2)) File.Delete(fileName2);

                // write data into a temporary file
                writer = new BinaryWriter(File.Create(fileName2));

                Save(writer);
                writer.Close();
                writer = null;

                // if this worked, rename to fileName
                if (File.Exists(fileName)) File.Delete(fileName);
                File.Move(fileName2, fileName);
            }
            catch (Exception ex)
            {
                if (writer != null)
                {
                    writer.Close();
                }

                if (File.Exists(fileName2)) File.Delete(fileName2);
            }
        }

        /// <summary>
        /// Save to an xml writer.
        /// </summary>
        /// <param name="writer">xml writer object.</param>
        public void Save(XmlWriter writer)
        {
            try
            {
                writer.WriteComment("GenICamera settings used by PelneVex application");
                writer.WriteStartElement(XmlElm_GenICameraSettingsList);

                // These child elements carry the same names, and value types, that CreateFromXml
                // reads back; enums are written as ints.
                Utilities.WriteElement(writer, ElmnFrameRate, FrameRate);
                Utilities.WriteElement(writer, ElmnExternalTrigger, ExternalTrigger);
                Utilities.WriteElement(writer, ElmnEdgeMode, (int)EdgeMode);
                Utilities.WriteElement(writer, ElmnMasterCameraIdx, MasterCameraIdx);
                Utilities.WriteElement(writer, ElmnUseExternTrigger4Live, UseExternTrigger4Live);
                Utilities.WriteElement(writer, ElmnUseBaslerColorConverter, UseBaslerColorConverter);
                Utilities.WriteElement(writer, ElmnRTCompressorType, (int)RTCompressorType);


                for (int i = 0; i < Count; i++)
                {
                    // Each camera writes its own element inside the list element; CreateFromXml
                    // later hands that element to the callback or to CameraSettings.CreateFrom.
                    this[i].Save(writer);
                }

                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Create CameraSettings from Binary file.
        /// The deserialization procedure is designed in a way, we should all very
        /// very upwards compatible.
        /// </summary>
        /// <param name="reader">Reader from which to load the settings.</param>        
        /// <returns>null if the settings cannot be loaded</returns>
        public static CameraSettingsList CreateFrom(BinaryReader reader)
        {
            try
            {
                CameraSettingsList settingsList = new CameraSettingsList();

                settingsList.ReadFrom(reader);

                return settingsList;
            }
            catch (Exception ex)
            {
                // Any failure, including a stream that ends early, discards the partly read list
                // and yields null.
                return null;
            }
        }

        public static CameraSettingsList CreateFrom(string fileName)
        {
            BinaryReader reader = null;

            try
            {
                // A missing file yields null without an exception.
                if (File.Exists(fileName))
                {
                    reader = new BinaryReader(File.OpenRead(fileName));

                    CameraSettingsList settings = CreateFrom(reader);
                    reader.Close();
                    
                    return settings;
                }
            }
            catch (Exception ex)
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Read the complete settings list.
        /// </summary>
        /// <param name="reader">file to read from</param>
        public void ReadFrom(BinaryReader reader)
        {
            try
            {
                // The version is read first and passed to each camera record; the other header
                // fields follow the order in which Save(BinaryWriter) writes them.
                int version = reader.ReadInt32();
                FrameRate = reader.ReadSingle(); 
                ExternalTrigger = reader.ReadBoolean();
                EdgeMode = (TriggerActivations)reader.ReadInt32();
                MasterCameraIdx = reader.ReadInt32();
                UseExternTrigger4Live = reader.ReadBoolean();
                UseBaslerColorConverter = reader.ReadBoolean();
                RTCompressorType = (BayerCompressors)reader.ReadInt32();

                // The count is taken as written. Records that come back null are dropped, so the
                // list may end up shorter than count.
                int count = reader.ReadInt32();

                for (int i = 0; i < count; i++)
                {
                    CameraSettings settings = CameraSettings.CreateFrom(reader, version);

                    if (settings != null)
                    {
                        // Items are appended, so calling this on a list that is not empty keeps
                        // its existing entries.
                        this.Add(settings);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion        

        #endregion
    }
}
