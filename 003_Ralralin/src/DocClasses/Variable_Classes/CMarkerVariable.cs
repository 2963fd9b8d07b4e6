/*
 * Defines a variable subtype flagged as a marker with unit "val", plus two value structs that hold
 * variable-generation settings and table-export options. CMarkerVariable defers its persistence to
 * CVariable. Binary reading clears its loaded flag before handing off to the base. XML writing
 * wraps the base output in a CMarkerVariable element, and LoadFromXml walks that element and
 * passes the nested CVariable child back to the base. TableMode is built either from fixed
 * defaults or from the export preferences.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using Ralralin.Utility_classes;

namespace Ralralin.DocClasses.Variable_Classes
{
	public class CMarkerVariable : CVariable
	{
		public const string XmlElem_CMarkerVariable = "CMarkerVariable";

		public CMarkerVariable(CDocument theDoc)
			: base(theDoc)
		{
			this.unit = "val";
		}

		public override void Copy(CVariable aVariable)
		{
			base.Copy(aVariable);
		}

		public override bool IsMarkerVar()
		{
			return true;
		}
	
		public virtual short GetMarkerNumber(string theName)
		{
			// The default returns -1 for any name, so callers get -1 unless a subclass overrides
			// this method.
			return -1;
		}

		//--------------------------------------------------------------------
		//   Lecture depuis un fichier binaire
		//--------------------------------------------------------------------
		public override void GetFrom(CSagaFile stream)
		{
			// The flag is cleared before the base read, so it stays false unless that read sets it
			// again.
			this.loaded = false;

			base.GetFrom(stream);
		}
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		//   Lit les données contenues dans un XmlReader
		//--------------------------------------------------------------------
		public override void LoadFromXml(XmlReader reader)
		{
			// Any exception ends reading silently and leaves the fields already read as they are.
			try
			{
				string s;
				bool b;

				// The wrapper element's name is kept so the loop can stop at its matching end tag;
				// after Read, the reader sits on the first child node.
				s = reader.Name;
				reader.Read();
				// The loop continues until the reader is on an EndElement with the wrapper's name,
				// so a nested end tag with another name does not stop it.
				b = ((reader.NodeType != XmlNodeType.EndElement)
					|| (reader.Name.Equals(s) == false));
				while (b == true)
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name.Equals("CVariable") == true)
						{
							// The base must move the reader past the CVariable element; otherwise
							// this loop sees the same element again.
							base.LoadFromXml(reader);
						}
						else
						{
							XmlUtilities.SkipElement(reader);
						}
					}
					else
					{
						// Text, whitespace and other non-element nodes are stepped over one at a
						// time.
						reader.Read();
					}
					b = ((reader.NodeType != XmlNodeType.EndElement)
						|| (reader.Name.Equals(s) == false));
				}
			}
			catch
			{ }
		}

		//--------------------------------------------------------------------
		//   Ecrit les données dans un XmlWriter
		//--------------------------------------------------------------------
		public override void PutTo(XmlWriter writer)
		{
			// The base output nests inside this element, which is the layout LoadFromXml reads
			// back by looking for a CVariable child.
			writer.WriteStartElement(XmlElem_CMarkerVariable);
			base.PutTo(writer);
			writer.WriteEndElement();
		}
	}

	//----------------------------------------------------------------------------------------
	//   Structures pour récupération des indications pour fixer le mode de génération des variables
	//----------------------------------------------------------------------------------------
	public struct VarGenParam
	{
		public int vva;
		public int degre;
		public int mu;
        public System.Drawing.Color CurveColor;

		public VarGenParam(int aDegre, int aMu, System.Drawing.Color aColor)
		{
			// Constructors without aVva set vva to 0, and those without a color use Black.
			this.vva = 0;
			this.degre = aDegre;
			this.mu = aMu;
			this.CurveColor = aColor;
		}

		public VarGenParam(int aVva, int aDegre, int aMu, System.Drawing.Color aColor)
		{
			this.vva = aVva;
			this.degre = aDegre;
			this.mu = aMu;
			this.CurveColor = aColor;
		}

		public VarGenParam(int aDegre, int aMu)
		{
			this.vva = 0;
			this.degre = aDegre;
			this.mu = aMu;
			this.CurveColor = System.Drawing.Color.Black;
		}

		public VarGenParam(int aVva, int aDegre, int aMu)
		{
			this.vva = aVva;
			this.degre = aDegre;
			this.mu = aMu;
			this.CurveColor = System.Drawing.Color.Black;
		}
	}

	public struct TableMode
	{
		public bool LargeHeader;
		public bool AllDataWanted;
		public bool TimeWanted;
		public bool EmptyString;
		public bool SkipEmptyLines;
		public char DecimalChar;
		public int precision;
		public string ReplacementString;

		public TableMode(bool defaultValue)
		{
			// The argument is never read, so every call gives the same defaults, for example '.'
			// as the decimal character and a precision of 2.
			this.LargeHeader = false;
			this.AllDataWanted = true;
			this.TimeWanted = true;
			this.EmptyString = true;
			this.SkipEmptyLines = true;
			this.DecimalChar = '.';
			this.precision = 2;
			this.ReplacementString = "false";
		}

		public static TableMode GetFromPref()
		{
			TableMode mode;

			// Every field must be assigned before the return, as C# requires for an unassigned
			// struct local.
			mode.LargeHeader = Ralralin.Pref.Preferences.Export.insertHeader;
			mode.AllDataWanted = Ralralin.Pref.Preferences.Export.copyAllValues;
			mode.TimeWanted = Ralralin.Pref.Preferences.Export.insertTimeColumn;
			mode.EmptyString = Ralralin.Pref.Preferences.Export.replaceMissingValues;
			mode.SkipEmptyLines = Ralralin.Pref.Preferences.Export.skipEmptyLines;
            // A comma setting of 0 gives '.', and any other value, such as 1, gives ','.
            mode.DecimalChar = ((Ralralin.Pref.Preferences.Export.comma == 0) ? '.' : ',');
			mode.precision = Ralralin.Pref.Preferences.Export.precision;
			mode.ReplacementString = Ralralin.Pref.Preferences.Export.replacementString;

			return mode;
		}
	}
}
