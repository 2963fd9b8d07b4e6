/*
 * Holds camera identity records, lists of them, and per-camera settings, and saves each in two
 * forms: a binary layout read back by position and an XML element tree read back by element name.
 * CameraInfo writes five identity strings after a format number. CameraInfoList writes a count or
 * a wrapper element around its entries. CameraSettings embeds one CameraInfo ahead of its own
 * fields. The binary readers must consume fields in exactly the order the matching Save wrote
 * them, while the XML readers take children in any order and hand unknown ones to
 * Utilities.SkipElement. Several readers report failure as a null result instead of an exception.
 */
using System ;
using System.IO;
using System.Collections ;
using System.Collections.Generic ;
using System.Xml ;
using System.Drawing ;
using System.Reflection ;
using System.Windows.Forms ;

namespace PelneVex
{
    /// <summary>
    /// Identity of one camera as strings plus an integer id. Only name, model, serial number,
    /// version and vendor name go into either saved form, so friendly name, full name, device class
    /// and id are lost on a save-and-load round trip.
    /// </summary>
    public class CameraInfo
    {
        /// <summary>
        /// Friendly name, full name and id stay at their defaults (null, null, 0) until set through
        /// the properties.
        /// </summary>
        public CameraInfo( string name, string model, string serialNumber, string version, string vendorName, string deviceClass )
        {
            name_ = name ;
            model_ = model ;
            serialNumber_ = serialNumber ;
            version_ = version ;
            vendorName_ = vendorName ;
            deviceClass_ = deviceClass ;
        }

        /// <summary>
        /// Copies every field, including those the Save methods leave out, so a copy made here
        /// keeps friendly name, full name, device class and id.
        /// </summary>
        public CameraInfo( CameraInfo cameraInfo )
        {
            name_ = cameraInfo.name_ ;
            model_ = cameraInfo.model_ ;
            serialNumber_ = cameraInfo.serialNumber_ ;
            version_ = cameraInfo.version_ ;
            friendlyName_ = cameraInfo.friendlyName_ ;
            fullName_ = cameraInfo.fullName_ ;
            vendorName_ = cameraInfo.vendorName_ ;
            deviceClass_ = cameraInfo.deviceClass_ ;
            id_ = cameraInfo.id_ ;
        }

        /// <summary>
        /// Used by the CreateFrom readers, which fill the fields one at a time; any field not found
        /// in the input stays null.
        /// </summary>
        private CameraInfo()
        {
        }

        /// <summary>
        /// Maps the model string to a CameraModels value by exact, case-sensitive comparison.
        /// Several spellings can share one value: "ui124xml-c" and "ui124xse-c" both give
        /// ui124xle_c. Any string not listed gives unknown. A null model makes the first Equals
        /// call throw, since nothing here catches it.
        /// </summary>
        public CameraModels CameraModel
        {
            get
            {
                if         ( model_.Equals("scA640-120gc") )    return CameraModels.scA640_120gc ;
                else if    ( model_.Equals("piA640-210gc") )    return CameraModels.piA640_210gc ;
                else if    ( model_.Equals("acA640-100gc") )    return CameraModels.acA640_100gc ;
                else if    ( model_.Equals("acA645-100gc") )    return CameraModels.acA645_100gc ;
                else if    ( model_.Equals("acA2000-50gc") )    return CameraModels.acA2000_50gc ;
                else if    ( model_.Equals("acA640-120gc") )    return CameraModels.acA640_120gc ;
                else if    ( ( model_.Equals("ui122xle-c")) || ( model_.Equals("ui122xml-c") ) || ( model_.Equals("ui122xse-c") ) )
                    return  CameraModels.ui122xle_c ;
                else if    ( ( model_.Equals("ui124xle-c")) || ( model_.Equals("ui124xml-c") ) || ( model_.Equals("ui124xse-c") ) )
                    return  CameraModels.ui124xle_c ;
                else if    ( model_.Equals("ui336xcp-c") )    return CameraModels.ui336x_c ;
                else if    ( model_.Equals("ui337xcp-c") )    return CameraModels.ui337x_c ;
                else if    ( ( model_.Equals("ui324xle-c") ) || ( model_.Equals("ui324xml-c") ) || ( model_.Equals("ui324xcp-c") ) ) 
                    return CameraModels.ui324x_c ;
                else if    ( ( model_.Equals("ui325xle-c")) || ( model_.Equals("ui325xml-c") ) || ( model_.Equals("ui325xcp-c") ) )
                    return CameraModels.ui325x_c ;
                else if    ( model_.Equals("ui306xcp-c") )    return CameraModels.ui306x_c ;
                else if    ( model_.Equals("ui326xcp-c") )    return CameraModels.ui326x_c ;
                else if    ( model_.Equals("ui314xcp-c") )    return CameraModels.ui314x_c ;
                else if    ( model_.Equals("ui3013xc") )      return CameraModels.ui3013xc ;
                else if    ( model_.Equals("ui1050xs") )      return CameraModels.ui1050xs ;
                else if    ( model_.Equals("ui359xcp-c") )    return CameraModels.ui359x_c ;
                else return CameraModels.unknown ;
            }
        }

        /// <summary>
        /// Writes the format number as a 4-byte int followed by five length-prefixed strings, the
        /// exact sequence CreateFrom(BinaryReader) reads back. BinaryWriter.Write(string) throws on
        /// null, so all five fields must be set before saving.
        /// </summary>
        public void Save( BinaryWriter writer )
        {
            writer.Write( CameraInfo.Version_ ) ;
            writer.Write( name_ ) ;
            writer.Write( model_ ) ;
            writer.Write( serialNumber_ ) ;
            writer.Write( version_ ) ;
            writer.Write( vendorName_ ) ;
        }

        /// <summary>
        /// Wraps the format number and the same five fields in a GenICameraInfo element.
        /// CreateFrom(XmlReader) matches these child names case-sensitively against the same
        /// constants, so writer and reader must keep using them.
        /// </summary>
        public void Save( System.Xml.XmlWriter writer )
        {
            writer.WriteStartElement( CameraInfo.XmlElm_GenICameraInfo ) ;
            Utilities.WriteElement( writer, CameraInfo.XmlElmn_InfoVersion,   CameraInfo.Version_ ) ;
            Utilities.WriteElement( writer, CameraInfo.XmlElmn_Name,          name_ ) ;
            Utilities.WriteElement( writer, CameraInfo.XmlElmn_Model,         model_ ) ;
            Utilities.WriteElement( writer, CameraInfo.XmlElmn_SerialNumber,  serialNumber_ ) ;
            Utilities.WriteElement( writer, CameraInfo.XmlElmn_Version,       version_ ) ;
            Utilities.WriteElement( writer, CameraInfo.XmlElmn_VendorName,    vendorName_ ) ;
            writer.WriteEndElement() ;
        }

        /// <summary>
        /// Returns null instead of throwing when the stream ends early or holds bad data, so
        /// callers test for null. On failure the stream may already have advanced past part of the
        /// record.
        /// </summary>
        public static CameraInfo CreateFrom( BinaryReader reader )
        {
            try
            {
                // Read the format version number:
                int version = reader.ReadInt32() ;
                // The int read above comes first so that the string reads start where the writer
                // put the first string.
                CameraInfo cameraInfo = new CameraInfo() ;
                // Read the data
                cameraInfo.name_ = reader.ReadString() ;
                cameraInfo.model_ = reader.ReadString() ;
                cameraInfo.serialNumber_ = reader.ReadString() ;
                cameraInfo.version_ = reader.ReadString() ;
                cameraInfo.vendorName_ = reader.ReadString() ;

                return cameraInfo ;
            }
            catch     ( Exception )
            {
                return null ;
            }
        }

        /// <summary>
        /// Expects the reader on the GenICameraInfo start tag. Its name is remembered so the loop
        /// stops at the matching end tag, and the reader is left on that end tag for the caller to
        /// step past. Children may come in any order. Each ReadElementContentAs call moves the
        /// reader past its element, so the loop calls Read itself only for other node types such as
        /// whitespace.
        /// </summary>
        public static CameraInfo CreateFrom( System.Xml.XmlReader reader )
        {
            try
            {
                CameraInfo cameraInfo = new CameraInfo() ;
                string elmName = reader.Name ;
                // Steps off the start tag so the loop begins at the first child.
                reader.Read() ;

                while( true )
                {
                    if      (    ( reader.NodeType == System.Xml.XmlNodeType.EndElement ) &&
                                ( reader.Name.Equals( elmName ) ) )
                        break ;
                    else if    ( reader.NodeType == System.Xml.XmlNodeType.Element )
                    {
                        if         ( reader.Name.Equals( CameraInfo.XmlElmn_InfoVersion ) )
                        {
                            reader.MoveToContent() ;
                            // Read so the reader moves past the element; a value that is not an
                            // integer throws, and the whole call then returns null.
                            int version = reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraInfo.XmlElmn_Name ) )
                        {
                            reader.MoveToContent() ;
                            cameraInfo.name_ = reader.ReadElementContentAsString() ;
                        }
                        else if    ( reader.Name.Equals( CameraInfo.XmlElmn_Model ) )
                        {
                            reader.MoveToContent() ;
                            cameraInfo.model_ = reader.ReadElementContentAsString() ;
                        }
                        else if    ( reader.Name.Equals( CameraInfo.XmlElmn_SerialNumber ) )
                        {
                            reader.MoveToContent() ;
                            cameraInfo.serialNumber_ = reader.ReadElementContentAsString() ;
                        }
                        else if    ( reader.Name.Equals( CameraInfo.XmlElmn_Version ) )
                        {
                            reader.MoveToContent() ;
                            cameraInfo.version_ = reader.ReadElementContentAsString() ;
                        }
                        else if    ( reader.Name.Equals( CameraInfo.XmlElmn_VendorName ) )
                        {
                            reader.MoveToContent() ;
                            cameraInfo.vendorName_ = reader.ReadElementContentAsString() ;
                        }
                        else
                        {
                            // Any other child goes to Utilities.SkipElement, so unknown elements
                            // are not stored.
                            Utilities.SkipElement( reader ) ;
                        }
                    }
                    else
                    {
                        reader.Read() ;
                    }
                }
                // Fields whose elements were absent stay null.
                return cameraInfo ;
            }
            catch     ( Exception )
            {
                return null ;
            }
        }

        /// <summary>
        /// Name, model and serial number must match. Version and vendor name are compared only when
        /// both sides have them, so a null on either side acts as a wildcard. Example: equal name,
        /// model and serial with versions "2" and null compare equal; with "2" and "3" they do not.
        /// A null argument, or a null name, model or serial on this instance, throws inside the try
        /// and gives false. This overloads rather than overrides object.Equals, so default-equality
        /// collections do not use it; FindMatch calls it directly.
        /// </summary>
        public bool Equals( CameraInfo cameraInfo )
        {
            bool            b ;
            try
            {
                b = ( ( name_.Equals(cameraInfo.name_) ) 
                    && ( model_.Equals(cameraInfo.model_) ) 
                    && ( serialNumber_.Equals(cameraInfo.serialNumber_) ) ) ;
                if    ( ( version_ != null ) && ( cameraInfo.version_ != null ) )
                    b = b && ( version_.Equals( cameraInfo.version_ ) ) ;
                if    ( ( vendorName_ != null ) && ( cameraInfo.vendorName_ != null ) )
                    b = b && ( vendorName_.Equals( cameraInfo.vendorName_ ) ) ;
                return b ;
            }
            catch     ( Exception )
            {
                return false ;
            }
        }

        /// <summary>
        /// Compares model, version and vendor name with no null handling. Unlike Equals, a null
        /// argument or a null field on this instance throws NullReferenceException. A null version
        /// or vendor name on the argument side gives false rather than acting as a wildcard.
        /// </summary>
        public bool SameModel( CameraInfo cameraInfo )
        {
            return    ( ( model_.Equals(cameraInfo.model_) ) 
                    && ( version_.Equals(cameraInfo.version_) ) 
                    && ( vendorName_.Equals(cameraInfo.vendorName_) ) ) ;
        }

        public string Name
        {
            set
            {
                name_ = value ;
            }
            get
            {
                return name_ ;
            }
        }

        public string Model
        {
            set
            {
                model_ = value ;
            }
            get
            {
                return model_ ;
            }
        }

        public string SerialNumber
        {
            set
            {
                serialNumber_ = value ;
            }
            get
            {
                return serialNumber_ ;
            }
        }

        public string Version
        {
            set
            {
                version_ = value ;
            }
            get
            {
                return version_ ;
            }
        }

        public string FriendlyName
        {
            set
            {
                friendlyName_ = value ;
            }
            get
            {
                return friendlyName_ ;
            }
        }

        public string FullName
        {
            set
            {
                fullName_ = value ;
            }
            get
            {
                return fullName_ ;
            }
        }

        public string VendorName
        {
            set
            {
                vendorName_ = value ;
            }
            get
            {
                return vendorName_ ;
            }
        }

        public string DeviceClass
        {
            set
            {
                deviceClass_ = value ;
            }
            get
            {
                return deviceClass_ ;
            }
        }

        /// <summary>
        /// Neither Save method writes this, so a record created by CreateFrom has id 0.
        /// </summary>
        public int Id
        {
            get
            {
                return id_ ;
            }
            set
            {
                id_ = value ;
            }
        }

        /// <summary>
        /// Format number written first by both Save methods and consumed by both readers.
        /// </summary>
        private static int Version_ = 1 ;
        private static string XmlElmn_InfoVersion = "InfoVersion" ;
        private static string XmlElmn_Name = "Name" ;
        private static string XmlElmn_Model = "Model" ;
        private static string XmlElmn_SerialNumber = "SerialNumber" ;
        private static string XmlElmn_Version = "Version" ;
        private static string XmlElmn_VendorName = "vendorName" ;

        /// <summary>
        /// Public so the list and settings readers can recognize an embedded record by this element
        /// name.
        /// </summary>
        public static string XmlElm_GenICameraInfo = "GenICameraInfo" ;
        
        private string            name_ ;
        private string            model_ ;
        private string            serialNumber_ ;
        private string            version_ ;
        /// <summary>
        /// Like fullName_, deviceClass_ and id_, this is kept only in memory; neither Save writes
        /// it.
        /// </summary>
        private string            friendlyName_ ;
        private string            fullName_ ;
        private string            vendorName_ ;
        private string            deviceClass_ ;
        private int                id_ ;
    }

    /// <summary>
    /// Treats two records as equal when their names match and ignores every other field. It can be
    /// passed to any API that takes an IEqualityComparer&lt;CameraInfo&gt;.
    /// </summary>
    public class CameraInfoCompByName : IEqualityComparer<CameraInfo>
    {
        public virtual bool Equals( CameraInfo cameraInfo1, CameraInfo cameraInfo2 )
        {
            // Throws if either record is null or the first name is null. Two records with the same
            // name are equal here even when their serial numbers differ.
            return    cameraInfo1.Name.Equals( cameraInfo2.Name ) ;
        }

        public virtual int GetHashCode( CameraInfo cameraInfo )
        {
            // Null names hash to 0, and equal names give equal hashes, which keeps this consistent
            // with Equals.
            return ( cameraInfo.Name == null ) ? 0 : cameraInfo.Name.GetHashCode() ;
        }
    }

    /// <summary>
    /// Names the inherited indexer, Item, as the default member for reflection-based access.
    /// </summary>
    [DefaultMemberAttribute( "Item" )]
    public class CameraInfoList : List<CameraInfo>
    {
        /// <summary>
        /// Returns the first index whose Name equals name exactly, or -1 when name is null or
        /// nothing matches. A null entry, or an entry with a null Name, throws.
        /// </summary>
        public virtual int FindMatch( string name )
        {
            if     ( name == null )
                return -1 ;
            for    ( int i = 0 ; i < this.Count ; i++ )
            {
                if    ( this[i].Name.Equals(name) )
                    return    i ;
            }
            return    -1 ;
        }

        /// <summary>
        /// Uses CameraInfo.Equals. A probe without a version or vendor name therefore matches the
        /// first entry with the same name, model and serial, whatever those two fields hold.
        /// </summary>
        public virtual int FindMatch( CameraInfo cameraInfo )
        {
            if     ( cameraInfo == null )
                return -1 ;
            for    ( int i = 0 ; i < this.Count ; i++ )
            {
                if    ( this[i].Equals(cameraInfo) )
                    return    i ;
            }
            return    -1 ;
        }

        /// <summary>
        /// Matches on the Model string alone, unlike the overload below, which also compares
        /// version and vendor name.
        /// </summary>
        public virtual int FindSameModel( string model )
        {
            if     ( model == null )
                return -1 ;
            for    ( int i = 0 ; i < this.Count ; i++ )
            {
                if    ( this[i].Model.Equals(model) )
                    return    i ;
            }
            return    -1 ;
        }

        /// <summary>
        /// Relies on SameModel, which throws when an entry it reaches has a null model, version or
        /// vendor name.
        /// </summary>
        public virtual int FindSameModel( CameraInfo cameraInfo )
        {
            if     ( cameraInfo == null )
                return -1 ;
            for    ( int i = 0 ; i < this.Count ; i++ )
            {
                if    ( this[i].SameModel(cameraInfo) )
                    return    i ;
            }
            return    -1 ;
        }

        /// <summary>
        /// Swaps the entries FindMatch finds and returns false without changing the list if either
        /// is missing. Example: in [A, B, C], Exchange(C, A) finds i1 = 2 and i2 = 0 and gives [C,
        /// B, A]. If both arguments resolve to the same index, the list stays as it was and the
        /// method still returns true. The stored entries are moved, and these can be different
        /// objects from the arguments when they only compare equal.
        /// </summary>
        public virtual bool Exchange( CameraInfo cameraInfo1, CameraInfo cameraInfo2 )
        {
            int        i1, i2 ;
            i1 = FindMatch( cameraInfo1 ) ;
            i2 = FindMatch( cameraInfo2 ) ;
            if     ( ( i1 >= 0 ) && ( i2 >= 0 ) )
            {
                CameraInfo    m = this[i1] ;
                this[i1] = this[i2] ;
                this[i2] = m ;
                return    true ;
            }
            return    false ;
        }

        /// <summary>
        /// Writes nothing at all for an empty list, not even the GenICameraInfoList wrapper, so a
        /// reader must allow for the element being absent. Write failures are swallowed, and output
        /// stops where the failure occurred.
        /// </summary>
        public void Save( System.Xml.XmlWriter writer )
        {
            try
            {
                if    ( Count == 0 )
                    return ;
                writer.WriteStartElement( XmlElm_GenICameraInfoList ) ;
                for    ( int i = 0 ; i < Count ; i++ )
                    this[i].Save( writer ) ;
                writer.WriteEndElement() ;
            }
            catch     ( System.Exception error )
            {
                // Write Error:
                return ;
            }
        }

        /// <summary>
        /// Writes the entry count as an int, then each entry in order. Unlike the XML form, an
        /// empty list still writes a count of 0, which ReadFrom reads as its first value.
        /// Exceptions are swallowed here as well.
        /// </summary>
        public void Save( System.IO.BinaryWriter writer )
        {
            try
            {
                writer.Write( this.Count ) ;
                for    ( int i = 0 ; i < this.Count ; i++ )
                    this[i].Save( writer ) ;
            }
            catch     ( System.Exception error )
            {
                // Write Error:
                return ;
            }
        }

        /// <summary>
        /// Only a failure to read the count reaches this catch, because ReadFrom drops any entry
        /// that CameraInfo.CreateFrom cannot read. A stream cut off partway through the list
        /// therefore gives a shorter list, not null.
        /// </summary>
        public static CameraInfoList CreateFrom( System.IO.BinaryReader reader )
        {
            try
            {
                CameraInfoList    list = new CameraInfoList() ;
                list.ReadFrom( reader ) ;
                return    list ;
            }
            catch     ( Exception e )
            {
                return    null ;
            }
        }

        /// <summary>
        /// Returns null when the file does not exist or cannot be opened or read. Closing the
        /// BinaryReader also closes the file stream, and this happens on both the success and the
        /// failure path.
        /// </summary>
        public static CameraInfoList CreateFrom( string fileName )
        {
            BinaryReader      reader = null ;
            try
            {
                if    ( System.IO.File.Exists(fileName) )
                {
                    reader = new BinaryReader( System.IO.File.OpenRead(fileName ) ) ;
                    CameraInfoList    list = CreateFrom( reader ) ;
                    reader.Close() ;

                    return    list ;
                }
            }
            catch     ( System.Exception error )
            {
                if    ( reader != null )
                    reader.Close() ;
                return    null ;
            }
            return    null ;
        }

        /// <summary>
        /// Expects the reader on the list's start tag and collects each GenICameraInfo child in
        /// document order. Other children are skipped.
        /// </summary>
        public static CameraInfoList CreateFrom( System.Xml.XmlReader reader )
        {
            try
            {
                CameraInfoList    list = new CameraInfoList() ;
                CameraInfo        cameraInfo = null ;
                string elmName = reader.Name ;
                reader.Read() ;

                while( true )
                {
                    if      (    ( reader.NodeType == System.Xml.XmlNodeType.EndElement ) &&
                                ( reader.Name.Equals( elmName ) ) )
                        break ;
                    else if    ( reader.NodeType == System.Xml.XmlNodeType.Element )
                    {
                        if         ( reader.Name.Equals( CameraInfo.XmlElm_GenICameraInfo ) )
                        {
                            cameraInfo = CameraInfo.CreateFrom( reader ) ;
                            // A child that fails to parse comes back as null, and that null is
                            // added to the list as an entry.
                            list.Add( cameraInfo ) ;
                        }
                        else
                        {
                            Utilities.SkipElement( reader ) ;
                        }
                    }
                    else
                    {
                        // Also steps past the end tag that CameraInfo.CreateFrom leaves the reader
                        // on, because that tag is named GenICameraInfo, not the list's own element
                        // name.
                        reader.Read() ;
                    }
                }
                return    list ;
            }
            catch     ( System.Exception error )
            {
                return    null ;
            }
        }

        /// <summary>
        /// Appends to the current contents rather than replacing them. It reads the count and tries
        /// to read that many records, dropping any that come back null, so Count can grow by less
        /// than the stored count. A negative count reads no records. A failure to read the count is
        /// rethrown.
        /// </summary>
        public void ReadFrom( System.IO.BinaryReader reader )
        {
            try
            {
                int                size = reader.ReadInt32() ;
                for    ( int i = 0 ; i < size ; i++ )
                {
                    CameraInfo    cameraInfo = CameraInfo.CreateFrom( reader ) ;
                    if    ( cameraInfo != null )
                        Add( cameraInfo ) ;
                }
            }
            catch    (    System.Exception    e )
            {
                // Read Error:
                throw e ;
            }
        }

        /// <summary>
        /// Wrapper name written by Save(XmlWriter). CreateFrom(XmlReader) does not check it and
        /// stops at whatever element name the reader started on.
        /// </summary>
        public static string XmlElm_GenICameraInfoList = "GenICameraInfoList" ;
    }

    /// <summary>
    /// Settings for one camera, tied to the CameraInfo they were made for, with public fields
    /// assigned directly. The virtual hooks ReadOtherElement and SaveOtherElements let a derived
    /// class add XML children; the binary layout has no such hook and stays fixed.
    /// </summary>
    public class CameraSettings
    {
        /// <summary>
        /// Creates a plain CameraSettings, not an instance of a derived class, and fills it through
        /// CopyTo, so the copy shares this instance's CameraInfo object.
        /// </summary>
        public virtual CameraSettings Copy()
        {
            CameraSettings    cameraSettings = new CameraSettings() ;
            CopyTo( cameraSettings ) ;
            return    cameraSettings ;
        }

        /// <summary>
        /// AOI is a Rectangle struct and is copied by value, while cameraInfo is a reference and
        /// ends up shared by both objects. Passing false leaves the target's cameraInfo as it was
        /// and copies only the value fields.
        /// </summary>
        public virtual void CopyTo( CameraSettings cameraSettings, bool copyCameraInfo )
        {
            if    ( copyCameraInfo )
                cameraSettings.cameraInfo = cameraInfo ;
            cameraSettings.PixelFormat = PixelFormat ;
            cameraSettings.AOI = AOI ;
            cameraSettings.FrameRate = FrameRate ;
            cameraSettings.Exposure = Exposure ;
            cameraSettings.Width = Width ;
            cameraSettings.Height = Height ;
            cameraSettings.TriggerOutLine = TriggerOutLine ;
            cameraSettings.TriggerOutPolarity = TriggerOutPolarity ;
            cameraSettings.GainAuto = GainAuto ;
            cameraSettings.WhiteBalanceAuto = WhiteBalanceAuto ;
            cameraSettings.TriggerInOn = TriggerInOn ;
            cameraSettings.TriggerOutOn = TriggerOutOn ;
            cameraSettings.UseExternTrigger4Live = UseExternTrigger4Live ;
            cameraSettings.GainAutoMode = GainAutoMode ;
            cameraSettings.SpotMode = SpotMode ;
            cameraSettings.WhiteBalanceMode = WhiteBalanceMode ;
            cameraSettings.TriggerInSource = TriggerInSource ;
            cameraSettings.TriggerInActivation = TriggerInActivation ;
        }

        /// <summary>
        /// Copies the CameraInfo reference as well.
        /// </summary>
        public virtual void CopyTo( CameraSettings cameraSettings )
        {
            CopyTo( cameraSettings, true ) ;
        }

        /// <summary>
        /// Reads a CameraInfo record, then the settings fields in exactly the order
        /// Save(BinaryWriter) writes them. Enums are stored as ints and cast back without range
        /// checks, so an unknown number passes through as an undefined enum value. Returns null if
        /// the CameraInfo cannot be read or any later read fails.
        /// </summary>
        public static CameraSettings CreateFrom( System.IO.BinaryReader reader, int version )
        {
            try
            {
                CameraInfo        cameraInfo = CameraInfo.CreateFrom( reader ) ;
                if    ( cameraInfo != null )
                {
                    CameraSettings    cameraSettings = new CameraSettings() ;
                    cameraSettings.cameraInfo = cameraInfo ;
                    cameraSettings.PixelFormat = (PixelFormatGenICam)reader.ReadInt32() ;
                    cameraSettings.Width = reader.ReadInt32() ;
                    cameraSettings.Height = reader.ReadInt32() ;
                    // AOI is a field, not a property, so its members can be assigned in place.
                    cameraSettings.AOI.X = reader.ReadInt32() ;
                    cameraSettings.AOI.Y = reader.ReadInt32() ;
                    cameraSettings.AOI.Width = reader.ReadInt32() ;
                    cameraSettings.AOI.Height = reader.ReadInt32() ;
                    // Exposure and FrameRate are 4-byte floats, matching the float fields Save
                    // writes.
                    cameraSettings.Exposure = reader.ReadSingle() ;
                    cameraSettings.GainAutoMode = (GainAutoModes)reader.ReadInt32() ;
                    cameraSettings.GainAuto = reader.ReadBoolean() ;
                    cameraSettings.SpotMode = (SpotModes)reader.ReadInt32() ;
                    cameraSettings.WhiteBalanceMode = (WhiteBalanceModes)reader.ReadInt32() ;
                    cameraSettings.WhiteBalanceAuto = reader.ReadBoolean() ;
                    cameraSettings.FrameRate = reader.ReadSingle() ;
                    cameraSettings.TriggerInOn = reader.ReadBoolean() ;
                    cameraSettings.TriggerInSource = (TriggerSources)reader.ReadInt32() ;
                    cameraSettings.TriggerInActivation = (TriggerActivations)reader.ReadInt32() ;
                    cameraSettings.TriggerOutOn = reader.ReadBoolean() ;
                    cameraSettings.TriggerOutLine = reader.ReadInt32() ;
                    cameraSettings.TriggerOutPolarity = reader.ReadInt32() ;
                    cameraSettings.UseExternTrigger4Live = reader.ReadBoolean() ;
                    return    cameraSettings ;
                }
                else
                    return    null ;
            }
            catch     ( Exception e )
            {
                return    null ;
            }
        }

        /// <summary>
        /// Always returns an instance, because ReadFrom swallows its own failures. The result holds
        /// the fields read so far and defaults for the rest: null cameraInfo, zeroes and false.
        /// </summary>
        public static CameraSettings CreateFrom( System.Xml.XmlReader reader )
        {
            CameraSettings        cameraSettings = new CameraSettings() ;
            try
            {
                cameraSettings.ReadFrom( reader ) ;
            }
            catch     ( System.Exception error )
            {
            }
            return    cameraSettings ;
        }

        /// <summary>
        /// Uses the same element loop as CameraInfo.CreateFrom: it expects the reader on the
        /// settings start tag, takes children in any order and stops on the matching end tag. A
        /// field whose element is missing keeps its current value, so calling this on an existing
        /// instance changes only what the XML contains. Errors are swallowed, and fields assigned
        /// before the error keep their new values.
        /// </summary>
        public virtual void ReadFrom( System.Xml.XmlReader reader )
        {
            CameraInfo        cameraInfo = null ;
            try
            {
                string elmName = reader.Name ;
                reader.Read() ;

                while( true )
                {
                    if      (    ( reader.NodeType == System.Xml.XmlNodeType.EndElement ) &&
                                ( reader.Name.Equals( elmName ) ) )
                        break ;
                    else if    ( reader.NodeType == System.Xml.XmlNodeType.Element )
                    {
                        if     ( reader.Name.Equals( CameraSettings.XmlElmn_PixelFormat ) )
                        {
                            reader.MoveToContent() ;
                            PixelFormat = (PixelFormatGenICam)reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_Width ) )
                        {
                            reader.MoveToContent() ;
                            Width = reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_Height ) )
                        {
                            reader.MoveToContent() ;
                            Height = reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_AOI ) )
                        {
                            reader.MoveToContent() ;
                            AOI = Utilities.ReadElementRectangle( reader ) ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_Exposure ) )
                        {
                            reader.MoveToContent() ;
                            Exposure = reader.ReadElementContentAsFloat() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_GainAutoMode ) )
                        {
                            reader.MoveToContent() ;
                            GainAutoMode = (GainAutoModes)reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_GainAuto ) )
                        {
                            reader.MoveToContent() ;
                            GainAuto = reader.ReadElementContentAsBoolean() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_SpotMode ) )
                        {
                            reader.MoveToContent() ;
                            SpotMode = (SpotModes)reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_ColorTemperatureMode ) )
                        {
                            // The white-balance elements are named WhiteBalanceMode and
                            // WhiteBalanceAuto, the strings these constants hold.
                            reader.MoveToContent() ;
                            WhiteBalanceMode = (WhiteBalanceModes)reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_ColorTemperatureAuto ) )
                        {
                            reader.MoveToContent() ;
                            WhiteBalanceAuto = reader.ReadElementContentAsBoolean() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_FrameRate ) )
                        {
                            reader.MoveToContent() ;
                            FrameRate = reader.ReadElementContentAsFloat() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_TriggerOn ) )
                        {
                            reader.MoveToContent() ;
                            TriggerInOn = reader.ReadElementContentAsBoolean() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_TriggerSource ) )
                        {
                            reader.MoveToContent() ;
                            TriggerInSource = (TriggerSources)reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_TriggerActivation ) )
                        {
                            reader.MoveToContent() ;
                            TriggerInActivation = (TriggerActivations)reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraInfo.XmlElm_GenICameraInfo ) )
                        {
                            // The embedded CameraInfo replaces this.cameraInfo only when it
                            // parses; a failed parse keeps the previous one. The reader is left on
                            // the GenICameraInfo end tag, which the final else branch steps past.
                            cameraInfo = CameraInfo.CreateFrom( reader ) ;
                            if    ( cameraInfo != null )
                                this.cameraInfo = cameraInfo ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_TriggerOutOn ) )
                        {
                            reader.MoveToContent() ;
                            TriggerOutOn = reader.ReadElementContentAsBoolean() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_TriggerOutLine ) )
                        {
                            reader.MoveToContent() ;
                            TriggerOutLine = reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_TriggerOutPolarity ) )
                        {
                            reader.MoveToContent() ;
                            TriggerOutPolarity = reader.ReadElementContentAsInt() ;
                        }
                        else if    ( reader.Name.Equals( CameraSettings.XmlElmn_UseExternTrigger4Live ) )
                        {
                            reader.MoveToContent() ;
                            UseExternTrigger4Live = reader.ReadElementContentAsBoolean() ;
                        }
                        else if    ( !ReadOtherElement( reader ) )    // Didn't Find anything...
                        {
                            // Reached only when ReadOtherElement declines the element. A derived
                            // class that claims an element by returning true must also move the
                            // reader past it, or the loop meets the same element again.
                            Utilities.SkipElement( reader ) ;
                        }
                    }
                    else
                    {
                        reader.Read() ;
                    }
                }
            }
            catch     ( System.Exception error )
            {
            }
        }

        /// <summary>
        /// Hook for derived classes: returning true means the element at the reader was consumed.
        /// The base version consumes nothing.
        /// </summary>
        public virtual bool ReadOtherElement( System.Xml.XmlReader reader )
        {
            return false ;
        }

        /// <summary>
        /// Writes the CameraInfo record, then the fields in the order CreateFrom(BinaryReader, int)
        /// reads them. A change here must be mirrored there, or every later field is misread.
        /// cameraInfo must be set, or the first call throws, and failures reach the caller.
        /// </summary>
        public void Save( System.IO.BinaryWriter writer )
        {
            try
            {
                cameraInfo.Save( writer ) ;
                writer.Write( (int) PixelFormat ) ;
                writer.Write( Width ) ;
                writer.Write( Height ) ;
                writer.Write( AOI.X ) ;
                writer.Write( AOI.Y ) ;
                writer.Write( AOI.Width ) ;
                writer.Write( AOI.Height ) ;
                writer.Write( Exposure ) ;
                writer.Write( (int) GainAutoMode ) ;
                writer.Write( GainAuto ) ;
                writer.Write( (int) SpotMode ) ;
                writer.Write( (int) WhiteBalanceMode ) ;
                writer.Write( WhiteBalanceAuto ) ;
                writer.Write( FrameRate ) ;
                writer.Write( TriggerInOn ) ;
                writer.Write( (int) TriggerInSource ) ;
                writer.Write( (int) TriggerInActivation ) ;
                writer.Write( TriggerOutOn ) ;
                writer.Write( TriggerOutLine ) ;
                writer.Write( TriggerOutPolarity ) ;
                writer.Write( UseExternTrigger4Live ) ;
            }
            catch     ( System.Exception error )
            {
                throw error ;
            }
        }

        /// <summary>
        /// Writes a GenICameraSettings element that holds the GenICameraInfo child first, then one
        /// child per field, then whatever SaveOtherElements adds, all before the closing tag. Enum
        /// fields go out as ints, matching the int reads in ReadFrom. cameraInfo must be set, and
        /// failures reach the caller.
        /// </summary>
        public void Save( System.Xml.XmlWriter writer )
        {
            System.Exception        error = null ;
            try
            {
                writer.WriteStartElement( XmlElm_GenICameraSettings ) ;
                cameraInfo.Save( writer ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_PixelFormat, (int)PixelFormat ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_Width, Width ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_Height, Height ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_AOI, AOI ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_Exposure, Exposure ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_GainAutoMode, (int) GainAutoMode ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_GainAuto, GainAuto ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_SpotMode, (int) SpotMode ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_ColorTemperatureMode, (int) WhiteBalanceMode ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_ColorTemperatureAuto, WhiteBalanceAuto ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_FrameRate, FrameRate ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_TriggerOn, TriggerInOn ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_TriggerSource, (int) TriggerInSource ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_TriggerActivation, (int) TriggerInActivation ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_TriggerOutOn, TriggerOutOn ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_TriggerOutLine, TriggerOutLine ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_TriggerOutPolarity, TriggerOutPolarity ) ;
                Utilities.WriteElement( writer, CameraSettings.XmlElmn_UseExternTrigger4Live, UseExternTrigger4Live ) ;
                SaveOtherElements( writer ) ;
                writer.WriteEndElement() ;
            }
            catch     ( System.Exception e )
            {
                error = e ;
                throw error ;
            }
        }

        /// <summary>
        /// Hook for derived classes to write extra children inside the open GenICameraSettings
        /// element, so anything written here must be balanced. ReadFrom passes such elements to
        /// ReadOtherElement and skips them if it returns false.
        /// </summary>
        public virtual void SaveOtherElements( System.Xml.XmlWriter writer )
        {
        }

        /// <summary>
        /// Name of the settings element. ReadFrom does not check it and stops at whatever element
        /// it started on.
        /// </summary>
        public static string XmlElm_GenICameraSettings = "GenICameraSettings" ;

        private static string XmlElmn_PixelFormat = "PixelFormat" ;
        private static string XmlElmn_Width = "Width" ;
        private static string XmlElmn_Height = "Height" ;
        private static string XmlElmn_AOI = "AOI" ;
        private static string XmlElmn_Exposure = "Exposure" ;
        private static string XmlElmn_GainAutoMode = "GainAutoMode" ;
        private static string XmlElmn_GainAuto = "GainAuto" ;
        private static string XmlElmn_SpotMode = "SpotMode" ;
        private static string XmlElmn_ColorTemperatureMode = "WhiteBalanceMode" ;
        private static string XmlElmn_ColorTemperatureAuto = "WhiteBalanceAuto" ;
        private static string XmlElmn_FrameRate = "FrameRate" ;
        private static string XmlElmn_TriggerOn = "TriggerInOn" ;
        private static string XmlElmn_TriggerSource = "TriggerInSource" ;
        private static string XmlElmn_TriggerActivation = "TriggerInActivation" ;
        private static string XmlElmn_TriggerOutOn = "TriggerOutOn" ;
        private static string XmlElmn_TriggerOutLine = "TriggerOutLine" ;
        private static string XmlElmn_TriggerOutPolarity = "TriggerOutPolarity" ;
        private static string XmlElmn_UseExternTrigger4Live = "UseExternTrigger4Live" ;

        /// <summary>
        /// Shared by reference with copies made through Copy or CopyTo. It is null until assigned
        /// or read, and both Save methods need it set.
        /// </summary>
        public CameraInfo                cameraInfo ;
        /// <summary>
        /// A Rectangle struct, so assignments copy it and its members can be set in place.
        /// </summary>
        public Rectangle                AOI ;
        public PixelFormatGenICam        PixelFormat ;
        public float                    FrameRate ;
        public float                    Exposure ;
        public int                        Width ;
        public int                        Height ;
        public int                        TriggerOutLine ;
        public int                        TriggerOutPolarity ;
        public bool                        GainAuto ;
        public bool                        WhiteBalanceAuto ;
        public bool                        TriggerInOn ;
        public bool                        TriggerOutOn ;
        public bool                        UseExternTrigger4Live ;
        public GainAutoModes            GainAutoMode ;
        public SpotModes                SpotMode ;
        public WhiteBalanceModes        WhiteBalanceMode ;
        public TriggerSources            TriggerInSource ;
        public TriggerActivations        TriggerInActivation ;
    }
}
