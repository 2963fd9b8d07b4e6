/*
 * Defines dynamic angle variables whose value at each image index is an angle measured from named
 * markers in one camera's 2D tracking data: a base class holding the shared settings and three
 * variants (three markers, two markers against the horizontal, two markers against the vertical).
 * Markers are stored and saved by name, and InitVar turns the names into marker numbers through
 * the document's marker definitions. Each variant's InitVar then binds the camera channel's 2D
 * data and builds its own range finder before calling the base InitVar. Calvar can only produce a
 * value after InitVar has built that finder; it asks the finder for the angle at a shifted index
 * and converts it to the selected unit. Settings round-trip through a binary SAGA stream and
 * through nested XML elements, and CreateFrom builds the matching variant from an imported
 * measure.
 */
using System;
using System.Drawing;
using System.Xml;
using Ralralin.Pref;
using Ralralin.MathLib1;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Utility_classes;

/* La variable angle dynamique permet d'avoir l'angle formé par  3 marqueurs.
 * A priori il peut y avoir plusieurs niveaux d'héritages : angle avec 2 marqueurs 
 * et angle avec 3 marqueurs, puis angle complexe dérivé des 2 autres */

namespace Ralralin.DocClasses.Variable_Classes
{
    //===================================
    //    ANGLE POINT POINT POINT
    //===================================
    public class CDynAngleVar : CMarkerVariable
    {
        /// <summary>
        /// A 1-based unit selector. AccordToUnit returns the angle unchanged for 1 and passes it
        /// through VectUtilities.dgtord for 2 and VectUtilities.dgtogd for 3. GetUnitBaseName reads
        /// Unit[angleUnit - 1], so any value outside 1..3 makes that method throw and makes
        /// AccordToUnit return NaN.
        /// </summary>
        protected short angleUnit; // degrés ou gradians
        /// <summary>
        /// Unit symbols indexed by angleUnit - 1: 1 gives "°", 2 gives "r", 3 gives "g".
        /// </summary>
        protected static string[] Unit = {"°","r","g"};

        // the variables are saved as names and will be replaced by the corresponding
        // number (i.e. 4 = 4th element in the list) before calculations are made.
        protected string marker1Name; 
        /// <summary>
        /// Null until a constructor, CreateFrom, GetFrom, LoadFromXml or the property sets it. Copy
        /// passes it to string.Copy, which throws on null.
        /// </summary>
        protected string marker2Name; 
        // they are not be saved
        protected short marker1Num;
        /// <summary>
        /// Filled only by FindMarkersNumbers during InitVar. PutTo and GetFrom never write these
        /// numbers, but Copy carries them over.
        /// </summary>
        protected short marker2Num;

        // the type of camera data image (main or rescue)
        protected int cameraNum;

        /// <summary>
        /// Saved in XML under the element name "angleOffset". The horizontal variant's InitVar
        /// passes true to its range finder when this value is exactly 0, and the vertical variant
        /// does so when it is exactly 90.
        /// </summary>
        protected float startAngle;

        /// <summary>
        /// CamToPanel multiplies camera coordinates by this factor. The default of 1 leaves points
        /// unchanged.
        /// </summary>
        protected float blobsUnmagnifyFactor;

        /// <summary>
        /// Stays null until a subclass's InitVar builds it. gam_ang skips null, and Calvar's catch
        /// turns a null finder into NaN/false.
        /// </summary>
        protected Angle2DRangeFinder angle2DRangeFinder;

        // Constantes for I/O on XML Reader/Writer
        public const string XmlElem_CDynAngleVar = "CDynAngleVar";

        /// <summary>
        /// Every constructor sets the unit to 1 and the factor to 1. This one leaves cameraNum at 0
        /// and the marker names null, and Copy() relies on it to create a blank target before
        /// copying fields into it.
        /// </summary>
        public CDynAngleVar(CDocument theDoc) : base(theDoc)
        {
            angleUnit = 1;
            blobsUnmagnifyFactor = 1f;
            AngleVar = true;
        }

        public CDynAngleVar(CDocument theDoc, int cameraNum) : base(theDoc)
        {
            angleUnit = 1;
            blobsUnmagnifyFactor = 1f;
            AngleVar = true;
            this.cameraNum = cameraNum;
        }

        public CDynAngleVar(CDocument theDoc, int cameraNum, 
            Marker marker1, Marker marker2 )
            : base(theDoc)
        {
            angleUnit = 1;
            blobsUnmagnifyFactor = 1f;
            AngleVar = true;
            this.cameraNum = cameraNum;
            this.marker1Name = marker1.Name;
            this.marker2Name = marker2.Name;
        }

        public CDynAngleVar(CDocument theDoc, int cameraNum,
            string marker1Name, string marker2Name)
            : base(theDoc)
        {
            angleUnit = 1;
            blobsUnmagnifyFactor = 1f;
            AngleVar = true;
            this.cameraNum = cameraNum;
            this.marker1Name = marker1Name;
            this.marker2Name = marker2Name;
        }

        
        /// <summary>
        /// Creates a dynamic angle variable from a DynMeasure (from a saga 5.0 file)
        /// </summary>
        /// <param name="dynMeasure">The source dyn measure</param>
        /// <param name="doc">The document to attach it to the newly generated variable</param>
        /// <param name="blobsUnmagnifyFactor">A factor to compute back the location
        /// of bodies from video coordinates. Compute from video resolution and image display
        /// resolution. Difference in pixel numbers.</param>
        /// <returns>A dynamic angle variable added to the doc variable list</returns>
        public static CDynAngleVar CreateFrom(DynMeasure dynMeasure, CDocument doc, float blobsUnmagnifyFactor)
        {
            try

            {

                // If the measure type is none of the three handled below, this stays null. The
                // Marker1Name assignment then throws, and the catch returns null. A MarkerNames
                // array with too few entries ends the same way.
                CDynAngleVar newDynAngle=null;

                string[] marker = dynMeasure.MarkerNames;

                if (dynMeasure.DynMeasureType == DynMeasureTypes.Angle3Pts)
                {
                    // Only the three-point variant has a third marker, so the cast is needed. This
                    // branch needs MarkerNames to hold at least three entries.
                    newDynAngle = new CDynAngle2D3PtsVar(doc,dynMeasure.NuVideo);
                    ((CDynAngle2D3PtsVar)newDynAngle).Marker3Name = marker[2];
                }
                else if (dynMeasure.DynMeasureType == DynMeasureTypes.AngleHori)
                {
                    newDynAngle = new CDynAngle2DHVar(doc, dynMeasure.NuVideo);
                }
                else if (dynMeasure.DynMeasureType == DynMeasureTypes.AngleVerti)
                {
                    newDynAngle = new CDynAngle2DVVar(doc, dynMeasure.NuVideo);
                }

                // The imported names become marker1/marker2 in array order. SetAutoName later
                // lists marker2 before marker1.
                newDynAngle.Marker1Name = marker[0];
                newDynAngle.Marker2Name = marker[1];

                newDynAngle.blobsUnmagnifyFactor = blobsUnmagnifyFactor;

                newDynAngle.startAngle = dynMeasure.StartAngle;

                // Must come after the names and camera number are set, because the virtual
                // override builds the name from them. For example, a horizontal measure with
                // markers "A","B" on video 1 is named "Angle_B__A__H__1".
                newDynAngle.SetAutoName();
                newDynAngle.SetColor(Preferences.Variables.DefColor);

                return newDynAngle;
            }

            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a plain CDynAngleVar. The subclasses override this so that a copy keeps its
        /// concrete type. Any failure while copying, such as a null marker name, yields null.
        /// </summary>
        public override CVariable Copy()
        {
            try
            {
                CDynAngleVar newAngle = new CDynAngleVar(thisDoc);
                newAngle.Copy(this);
                return newAngle;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The casts throw InvalidCastException when aVariable is not a CDynAngleVar. string.Copy
        /// throws on a null marker name. The range finder and data access are not copied here, so
        /// the copy needs its own InitVar before Calvar can return values.
        /// </summary>
        public override void Copy(CVariable aVariable)
        {
            base.Copy(aVariable);
            this.angleUnit = ((CDynAngleVar)aVariable).angleUnit;
            this.marker1Name = string.Copy(((CDynAngleVar)aVariable).marker1Name);
            this.marker2Name = string.Copy(((CDynAngleVar)aVariable).marker2Name);
            this.marker1Num = ((CDynAngleVar)aVariable).marker1Num;
            this.marker2Num = ((CDynAngleVar)aVariable).marker2Num;
            this.blobsUnmagnifyFactor = ((CDynAngleVar)aVariable).blobsUnmagnifyFactor;
            this.startAngle = ((CDynAngleVar)aVariable).startAngle;
            this.cameraNum = ((CDynAngleVar)aVariable).cameraNum;
        }

        public short AngleUnit
        {
            get
            {
                return angleUnit;
            }
            set
            {
                angleUnit = value;
            }
        }

        public float StartAngle
        {
            get
            {
                return startAngle;
            }
            set
            {
                startAngle = value;
            }
        }

        public string Marker1Name
        {
            get
            {
                return marker1Name;
            }
            set
            {
                marker1Name = value;
            }
        }

        public string Marker2Name
        {
            get
            {
                return marker2Name;
            }
            set
            {
                marker2Name = value;
            }
        }

        public int CameraNumber
        {
            get
            {
                return cameraNum;
            }
            set
            {
                cameraNum = value;
            }
        }

        public override string GetUnitBaseName()
        {
            // Example: angleUnit 2 reads Unit[1] and returns "r". A value of 0 or 4 throws
            // IndexOutOfRangeException.
            return Unit[angleUnit - 1];
        }

        /// <summary>
        /// Appelée lorsque'on ouvre le document après avoir lu le .grif ou un .txt SAGA
        /// </summary>
        public override void InitVar()
        {
            // Permet d'appeler InitVar bien qu'il y ait déjà eu appel de gam_ang 
            // par le constructeur. 
            if (inUse == 0)
            {
                // Subclass overrides already assign this same access before calling the base. This
                // assignment therefore only changes the binding of a plain CDynAngleVar when inUse
                // is zero.
                itsDataAccess = thisDoc.voies[cameraNum].data2DAccess;
            }
            dirty = true;   // each kind has just built its range finder anew: its range is to be found again
            // Runs last, after the subclass has resolved markers, bound data and built its finder,
            // and after dirty has been set.
            base.InitVar();
            
        }

        //  Trouve les indices napID des marqueurs 1A et 1B à partir des noms.
        protected virtual void FindMarkersNumbers()
        {
            // GetNumberByName's result is cast to short. Subclasses call this before constructing
            // their range finder, because the finder receives these numbers.
            marker1Num = (short)thisDoc.MarkersDef.GetNumberByName(marker1Name);
            marker2Num = (short)thisDoc.MarkersDef.GetNumberByName(marker2Name);
        }

        public override bool Calvar(int index, out double valeur)
        {
            try
            {
                // The caller's index is shifted by the data access's DecallageIm before the
                // lookup. For example, index 10 with DecallageIm 3 asks the finder for sample 13.
                // The unit conversion is applied to whatever value comes back, whether ok is true
                // or false.
                bool ok = angle2DRangeFinder.ComputeAngle(index + ((CData2DAccess)itsDataAccess).DecallageIm,out valeur);
                valeur = AccordToUnit(valeur);
                return ok;
            }

            catch
            {
                // Reached on any exception, for example when no range finder has been built yet or
                // itsDataAccess is not a CData2DAccess.
                valeur = double.NaN;
                return false;
            }

        }

        public override void gam_ang()
        {
            if (angle2DRangeFinder != null)
            {
                // Asks the finder to recompute its angle range. Before InitVar there is no finder,
                // and the call does nothing.
                angle2DRangeFinder.FindAngleRange();
            }
        }

        public override void GetFrom(CSagaFile stream)
        {
            // The field order below must match the stream layout exactly: short unit, int camera,
            // float start angle, float factor, then the two marker names, and only then the base
            // class data. The three-point variant reads its third name before all of these.
            loaded = false;

            angleUnit = stream.ReadShort();
            cameraNum = stream.ReadInt();
            startAngle = stream.ReadFloat();
            blobsUnmagnifyFactor = stream.ReadFloat();
            marker1Name = stream.ReadString();
            marker2Name = stream.ReadString();

            base.GetFrom(stream); // doit être lue après la collection de marqueurs
        }

        public override void LoadFromXml(XmlReader reader)
        {
            try
            {
                // Remembers the opening element's name so the loop runs until the matching end
                // element. Children may appear in any order. Names that are not recognised are
                // skipped through XmlUtilities.SkipElement, and non-element nodes are stepped over
                // with Read. Any exception is swallowed, which leaves the fields read so far in
                // place.
                String sEl = reader.Name; // sauvegarde du nom de balise

                reader.Read();
                while (!(reader.NodeType == XmlNodeType.EndElement) ||
                    !(reader.Name.Equals(sEl)))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("marker1_Name"))
                        {
                            reader.MoveToContent();
                            marker1Name = (String)reader.ReadElementContentAsString();
                        }
                        else if (reader.Name.Equals("marker2_Name"))
                        {
                            reader.MoveToContent();
                            marker2Name = (String)reader.ReadElementContentAsString();
                        }
                        else if (reader.Name.Equals("cameraNum"))
                        {
                            reader.MoveToContent();
                            cameraNum =(int)reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals("angleUnit"))
                        {
                            reader.MoveToContent();
                            // Goes through the property, which simply stores the value. Nothing
                            // checks that it lies in the 1..3 range that AccordToUnit and
                            // GetUnitBaseName expect.
                            AngleUnit = (short)reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals("angleOffset"))
                        {
                            reader.MoveToContent();
                            startAngle = (float)reader.ReadElementContentAsFloat();
                        }
                        else if (reader.Name.Equals("blobsUnmagnifyFactor"))
                        {
                            reader.MoveToContent();
                            blobsUnmagnifyFactor = (float)reader.ReadElementContentAsFloat();
                        }
                        else if (reader.Name.Equals(CMarkerVariable.XmlElem_CMarkerVariable))
                        {
                            // The nested CMarkerVariable element written by base.PutTo is handed
                            // to the base loader, which consumes it.
                            base.LoadFromXml(reader);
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
            catch
            {
            }
        }

        public override void PutTo(XmlWriter writer)
        {
            // Writes the base element nested first and then the own fields, using the same element
            // names that LoadFromXml matches. Marker numbers are not written, because InitVar
            // resolves them again from the names.
            writer.WriteStartElement("CDynAngleVar");

            base.PutTo(writer);

            XmlUtilities.WriteElement(writer, "marker1_Name", marker1Name);
            XmlUtilities.WriteElement(writer, "marker2_Name", marker2Name);
            XmlUtilities.WriteElement(writer, "cameraNum", cameraNum);
            XmlUtilities.WriteElement(writer, "angleUnit", (int)AngleUnit);
            XmlUtilities.WriteElement(writer, "angleOffset", startAngle);
            XmlUtilities.WriteElement(writer, "blobsUnmagnifyFactor", blobsUnmagnifyFactor);

            writer.WriteEndElement();
        }

        protected virtual void SetAutoName()
        {
            // Fallback name, used directly by a plain CDynAngleVar and by the subclasses' catch
            // blocks. Camera 2 gives "YAngle__2".
            Name = "YAngle__"+cameraNum;
        }

        protected Point CamToPanel(Point camPt)
        {
            // Each coordinate is scaled and then truncated toward zero by the int cast. With a
            // factor of 1.5, (3,5) becomes (4,7), since 4.5 truncates to 4 and 7.5 to 7.
            return new Point((int)(blobsUnmagnifyFactor * camPt.X), (int)(blobsUnmagnifyFactor * camPt.Y));
        }

        protected virtual double AccordToUnit(double valeur)
        {
            // Case 1 returns the range finder's value as it is. Cases 2 and 3 convert it, and any
            // other unit yields NaN instead of throwing.
            switch (angleUnit)
            {
                case 1:
                    return valeur;
                case 2:
                    return VectUtilities.dgtord(valeur);
                case 3:
                    return VectUtilities.dgtogd(valeur);
                default:
                    return double.NaN;
            }
        }
    }

    /// <summary>
    /// Adds a third marker. Its name is saved, and its number is resolved like the other two and
    /// passed to an Angle2D3PtsRangeFinder.
    /// </summary>
    public class CDynAngle2D3PtsVar : CDynAngleVar
    {
        protected string marker3Name;

        /// <summary>
        /// Resolved by the FindMarkersNumbers override and copied by Copy, but never saved.
        /// </summary>
        protected short marker3Num;

        public const string XmlElem_CDynAngle2D3PtsVar = "CDynAngle2D3PtsVar";

        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="doc"> fenêtre document Yoda active</param>
        public CDynAngle2D3PtsVar(CDocument doc)
            : base(doc)
        {
            // Every constructor of this class sets the type code csDynanglevar. The base
            // constructor has already set the unit, the factor and the angle flag.
            itsType = csDynanglevar;
        }

        public CDynAngle2D3PtsVar(CDocument theDoc, int cameraNum)
            : base(theDoc, cameraNum)
        {
            itsType = csDynanglevar;
        }

        public CDynAngle2D3PtsVar(CDocument theDoc, int cameraNum,
            Marker marker1, Marker marker2, Marker marker3)
            : base(theDoc, cameraNum, marker1, marker2)
        {
            itsType = csDynanglevar;
            this.marker3Name = marker3.Name;
        }

        public CDynAngle2D3PtsVar( CDocument theDoc, int cameraNum,
            string marker1Name, string marker2Name, string marker3Name)
            : base(theDoc,cameraNum,marker1Name,marker2Name)
        {
            itsType = csDynanglevar;
            this.marker3Name = marker3Name;
        }

        /////////////////////////////////////////
        /// Copy
        public override CVariable Copy()
        {
            try
            {
                // Creates the three-point type so that the override of Copy(CVariable) below also
                // copies marker3.
                CDynAngle2D3PtsVar newAngle = new CDynAngle2D3PtsVar(thisDoc);
                newAngle.Copy(this);
                return newAngle;
            }
            catch
            {
                return null;
            }
        }

        public override void Copy(CVariable aVariable)
        {
            base.Copy(aVariable);
            // Runs after the base copy, so both casts must succeed. A null third name throws in
            // string.Copy, and Copy() then returns null.
            this.marker3Name = string.Copy(((CDynAngle2D3PtsVar)aVariable).marker3Name);
            this.marker3Num = ((CDynAngle2D3PtsVar)aVariable).marker3Num;
        }

        public string Marker3Name
        {
            get
            {
                return marker3Name;
            }
            set
            {
                marker3Name = value;
            }
        }

        protected override void SetAutoName()
        {
            try
            {
                // Concatenation treats null names as empty text. Markers "A","B","C" on camera 0
                // give "Angle_B__A__C__0".
                Name = "Angle_"+marker2Name+"__"+marker1Name+"__"+ marker3Name +"__"+cameraNum;

            }
            catch
            {
                base.SetAutoName();
            }
        }

        /// <summary>
        /// Appelée lorsque'on ouvre le document après avoir lu le .grif ou un .txt SAGA
        /// </summary>
        public override void InitVar()
        {
            // The order matters. The numbers must exist before the finder is built with them, and
            // the finder must exist before base.InitVar marks the variable dirty. A cameraNum
            // outside the voies range throws here, and nothing catches it.
            FindMarkersNumbers();
            itsDataAccess = thisDoc.voies[cameraNum].data2DAccess;
            angle2DRangeFinder = new Angle2D3PtsRangeFinder((CData2DAccess)itsDataAccess, marker1Num, marker2Num, marker3Num);
            base.InitVar();
        }

        //  Trouve les indices napID des marqueurs 1A et 1B à partir des noms.
        protected override void FindMarkersNumbers()
        {
            base.FindMarkersNumbers();
            marker3Num = (short)thisDoc.MarkersDef.GetNumberByName(marker3Name);
        }

        public override void GetFrom(CSagaFile stream)
        {
            // The stream layout for this type is the third marker's name followed by the full base
            // layout.
            marker3Name = stream.ReadString();
            base.GetFrom(stream); // doit être lue après la collection de marqueurs
        }

        public override void LoadFromXml(XmlReader reader)
        {
            try
            {
                String sEl = reader.Name; // sauvegarde du nom de balise

                reader.Read();
                while (!(reader.NodeType == XmlNodeType.EndElement) ||
                    !(reader.Name.Equals(sEl)))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Its own element holds marker3_Name and a nested CDynAngleVar element,
                        // which is delegated to the base loader.
                        if (reader.Name.Equals("marker3_Name"))
                        {
                            reader.MoveToContent();
                            marker3Name = (String)reader.ReadElementContentAsString();
                        }
                        else if (reader.Name.Equals("CDynAngleVar"))
                        {
                            base.LoadFromXml(reader);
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
            catch
            {
            }
        }

        public override void PutTo(XmlWriter writer)
        {
            // Produces the nesting CDynAngle2D3PtsVar > CDynAngleVar > CMarkerVariable, with
            // marker3_Name written after the base block.
            writer.WriteStartElement("CDynAngle2D3PtsVar");

            base.PutTo(writer);

            XmlUtilities.WriteElement(writer, "marker3_Name", marker3Name);

            writer.WriteEndElement();
        }
    } // fin classe CDynAngle

    /*****************************/
    /* Horizontal 2D angle coord */
    /*****************************/
    public class CDynAngle2DHVar : CDynAngleVar
    {

        /// <summary>
        /// The horizontal variant adds no fields, so the base Copy(CVariable), GetFrom and field
        /// set cover it completely.
        /// </summary>
        public const string XmlElem_CDynAngle2DHVar = "CDynAngle2DHVar";

        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="doc"> fenêtre document Yoda active</param>
        public CDynAngle2DHVar(CDocument doc)
            : base(doc)
        {
            itsType = csDynangle2Dhvar;
        }

        public CDynAngle2DHVar(CDocument theDoc, int cameraNum)
            : base(theDoc, cameraNum)
        {
            itsType = csDynangle2Dhvar;
        }

        public CDynAngle2DHVar(CDocument theDoc, int cameraNum, 
            Marker marker1, Marker marker2)
            : base(theDoc,cameraNum,marker1,marker2)
        {
            itsType = csDynangle2Dhvar;
        }

        public CDynAngle2DHVar(CDocument theDoc, int cameraNum,
            string marker1Name, string marker2Name)
            : base(theDoc, cameraNum, marker1Name, marker2Name)
        {
            itsType = csDynangle2Dhvar;
        }

        public override CVariable Copy()
        {
            try
            {
                // Creates the horizontal type. The inherited Copy(CVariable) fills it, because
                // there are no extra fields to copy.
                CDynAngle2DHVar newAngle = new CDynAngle2DHVar(thisDoc);
                newAngle.Copy(this);
                return newAngle;
            }
            catch
            {
                return null;
            }
        }

        protected override void SetAutoName()
        {
            try
            {
                // Markers "A","B" on camera 1 give "Angle_B__A__H__1".
                Name = "Angle_" + marker2Name + "__" + marker1Name + "__H" + "__" + cameraNum;
            }
            catch
            {
                base.SetAutoName();
            }
        }

        /// <summary>
        /// Appelée lorsque'on ouvre le document après avoir lu le .grif ou un .txt SAGA
        /// </summary>
        public override void InitVar()
        {
            FindMarkersNumbers();
            itsDataAccess = thisDoc.voies[cameraNum].data2DAccess;
            // The flag is an exact float comparison: only a start angle of exactly 0 passes true,
            // so 0.0001 passes false.
            angle2DRangeFinder = new Angle2DHRangeFinder((CData2DAccess)itsDataAccess, (int)marker1Num, (int)marker2Num, startAngle == 0f);
            base.InitVar();
        }

        public override void LoadFromXml(XmlReader reader)
        {
            try
            {
                String sEl = reader.Name; // sauvegarde du nom de balise

                reader.Read();
                while (!(reader.NodeType == XmlNodeType.EndElement) ||
                    !(reader.Name.Equals(sEl)))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Only the nested CDynAngleVar element carries data for this type, and
                        // every other child is skipped.
                        if (reader.Name.Equals("CDynAngleVar"))
                        {
                            base.LoadFromXml(reader);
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
            catch
            {
            }
        }

        public override void PutTo(XmlWriter writer)
        {
            // Wraps the base element, so its loader expects exactly one nested CDynAngleVar.
            writer.WriteStartElement("CDynAngle2DHVar");

            base.PutTo(writer);

            writer.WriteEndElement();
        }

    } // fin classe CDynAngle2DH

        /*****************************/
    /* Vertical 2D angle coord */
    /*****************************/
    public class CDynAngle2DVVar : CDynAngleVar
    {

        /// <summary>
        /// The vertical variant mirrors the horizontal one. It differs only in its type code, its
        /// name suffix and the start angle it tests.
        /// </summary>
        public const string XmlElem_CDynAngle2DVVar = "CDynAngle2DVVar";

        /// <summary>
        /// constructeur
        /// </summary>
        /// <param name="doc"> fenêtre document Yoda active</param>
        public CDynAngle2DVVar(CDocument doc)
            : base(doc)
        {
            itsType = csDynangle2Dvvar;
        }

        public CDynAngle2DVVar(CDocument theDoc, int cameraNum)
            : base(theDoc, cameraNum)
        {
            itsType = csDynangle2Dvvar;
        }

        public CDynAngle2DVVar(CDocument theDoc, int cameraNum, 
            Marker marker1, Marker marker2)
            : base(theDoc,cameraNum,marker1,marker2)
        {
            itsType = csDynangle2Dvvar;
        }

        public CDynAngle2DVVar(CDocument theDoc, int cameraNum,
            string marker1Name, string marker2Name)
            : base(theDoc, cameraNum, marker1Name, marker2Name)
        {
            itsType = csDynangle2Dvvar;
        }

        public override CVariable Copy()
        {
            try
            {
                // Creates the vertical type. The inherited Copy(CVariable) fills it, because there
                // are no extra fields to copy.
                CDynAngle2DVVar newAngle = new CDynAngle2DVVar(thisDoc);
                newAngle.Copy(this);
                return newAngle;
            }
            catch
            {
                return null;
            }
        }

        protected override void SetAutoName()
        {
            try
            {
                // Markers "A","B" on camera 3 give "Angle_B__A__V__3".
                Name = "Angle_"+marker2Name +"__"+marker1Name+"__V"+ "__" + cameraNum;
            }
            catch
            {
                base.SetAutoName();
            }
        }

        /// <summary>
        /// Appelée lorsque'on ouvre le document après avoir lu le .grif ou un .txt SAGA
        /// </summary>
        public override void InitVar()
        {
            FindMarkersNumbers();
            itsDataAccess = thisDoc.voies[cameraNum].data2DAccess;
            // The flag is true only when the start angle is exactly 90. A value such as 89.9
            // passes false.
            angle2DRangeFinder = new Angle2DVRangeFinder((CData2DAccess)itsDataAccess, (int)marker1Num, (int)marker2Num, startAngle == 90f);
            base.InitVar();
        }

        public override void LoadFromXml(XmlReader reader)
        {
            try
            {
                String sEl = reader.Name; // sauvegarde du nom de balise

                reader.Read();
                while (!(reader.NodeType == XmlNodeType.EndElement) ||
                    !(reader.Name.Equals(sEl)))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // The same pattern as the horizontal loader: the nested base element is
                        // delegated, and all else is skipped.
                        if (reader.Name.Equals("CDynAngleVar"))
                        {
                            base.LoadFromXml(reader);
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
            catch
            {
            }
        }

        public override void PutTo(XmlWriter writer)
        {
            // Wraps the base element under the vertical type's element name, which
            // CDynAngle2DVVar's own LoadFromXml loop uses as its end marker.
            writer.WriteStartElement("CDynAngle2DVVar");

            base.PutTo(writer);

            writer.WriteEndElement();
        }
    }

}
