/*
 * Stores one variable post-processing record (an operand, a transform operation, source and target
 * ranges, and offset, facteur and diviseur values) and round-trips it through XML. PutTo writes a
 * wrapping element with one child per field. LoadFromXml reads those children back by name until
 * it reaches the closing tag of the element it started on.
 */
using System;
using System.Xml.Serialization;
using Ralralin.DocClasses;
using System.Xml;
using NrTrans = Ralralin.DocClasses.Variable_Classes;
   
namespace Ralralin.DocClasses.Variable_Classes
{
  public struct TransformRec
  {
    /// <summary>
    /// Matches the wrapping element name that PutTo writes as a literal.
    /// </summary>
    public const string XmlElem_TransformRec = "VariablePostProcessing";
 		public		NrTrans.kOpOnVar	Operand;
		public 		NrTrans.kTransformOp	TransformOp;
		public 		double			S0,S1;	// Source 
		public 		double			V0,V1;	// Target
    public    double       offset;
    public    double       facteur;
    public    double       diviseur;

		/// <summary>
		/// Ranges and offset start at zero, while facteur and diviseur start at 1.
		/// </summary>
		public TransformRec (NrTrans.kOpOnVar anOpOnVar, NrTrans.kTransformOp aTransformOp)
		{
			Operand = anOpOnVar;
			TransformOp = aTransformOp;
			S0 = 0.0; S1 = 0.0; V0 = 0.0; V1 = 0.0;
      offset = 0.0; facteur = 1.0; diviseur = 1.0;
		}//TransformRec

    /// <summary>
    /// The reader must be on the record's start element, whose name marks where reading stops.
    /// Unknown children are skipped. Any exception ends the load silently and keeps the fields set
    /// so far.
    /// </summary>
    public void LoadFromXml(XmlReader reader)
    {
      string rootName = reader.Name;
      double[] aDoubleTbl;
      try 
      {
        // ReadElementContentAs calls move past each child's end tag themselves, so only
        // non-element nodes need the explicit Read below.
        for(reader.Read();(!((reader.NodeType == XmlNodeType.EndElement) && (reader.Name.Equals(rootName))));)
        {
          if(reader.NodeType == XmlNodeType.Element)
          {
            if(reader.Name.Equals("Operand"))
            {
              reader.MoveToContent();
              Operand = (NrTrans.kOpOnVar)(short)reader.ReadElementContentAsInt();
            }//if
            else if(reader.Name.Equals("TransformOp"))
            {
              reader.MoveToContent();
              TransformOp = (NrTrans.kTransformOp)(short)reader.ReadElementContentAsInt();
            }//if
            else if(reader.Name.Equals("STarget"))
            {
              reader.MoveToContent();
              // The value order S0, S1, V0, V1 mirrors PutTo. With fewer than four values, the
              // indexing throws into the empty catch.
              aDoubleTbl = (double[])reader.ReadElementContentAs(typeof(System.Double[]), null);
              S0 = aDoubleTbl[0]; 
              S1 = aDoubleTbl[1]; 
              V0 = aDoubleTbl[2]; 
              V1 = aDoubleTbl[3];
            }//if
            else if(reader.Name.Equals("offset"))
            {
              reader.MoveToContent();
              offset = reader.ReadElementContentAsDouble();
            }//if
            else if(reader.Name.Equals("facteur"))
            {
              reader.MoveToContent();
              facteur =  reader.ReadElementContentAsDouble();
            }//if
            else if(reader.Name.Equals("diviseur"))
            {
              reader.MoveToContent();
              diviseur =  reader.ReadElementContentAsDouble();
            }//if 
            else
            {
              XmlUtilities.SkipElement(reader);
            }//else
          }//if
          else
          {
            reader.Read();
          }//else
        }//for
      }//try
      catch
      {
      }//catch
    }//LoadFromXml

    public void PutTo (XmlWriter writer)
		{
      writer.WriteStartElement("VariablePostProcessing");
      XmlUtilities.WriteElement(writer,"Operand",(int)(short)Operand);
      XmlUtilities.WriteElement(writer,"TransformOp",(int)(short)TransformOp);
      // The array order here must match the unpacking in LoadFromXml.
      XmlUtilities.WriteElement(writer,"STarget",new double[]{S0,S1,V0,V1},(System.Globalization.NumberFormatInfo)null);
      XmlUtilities.WriteElement(writer,"offset",offset);
      XmlUtilities.WriteElement(writer,"facteur",facteur);
      XmlUtilities.WriteElement(writer,"diviseur",diviseur);
      writer.WriteEndElement();
		}//PutTo
  }//struct TransformRec
}//namesapce Ralralin.DocClasses.Variable_Classes
