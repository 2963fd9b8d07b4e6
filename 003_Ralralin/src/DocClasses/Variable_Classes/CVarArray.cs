/*
 * Holds a document's list of variables and provides name-based lookup, selection, copying,
 * merging, XML load/save and export of their values as a delimited text table. Export runs in a
 * fixed order: WriteTable converts the time range to images, InitAllVar prepares every variable
 * and fixes the image and sample ranges, GetHeader and GetTEsBloc write the leading lines,
 * GetOneLine writes one row per sample, and DisposeTable clears each variable's in-use flag. The
 * range fields and dislayFormat are shared state set during that sequence and read by the header
 * and row builders, so those builders depend on a prior InitAllVar. Several members index element
 * 0 and so expect a non-empty list.
 */
using System;
using System.Collections;
using System.Xml;
namespace Ralralin.DocClasses.Variable_Classes
{
	public class CVarArray : CBindingArrayList
	{
		public const string XmlElem_CVarArray = "VariablesList";

		private CDocument theDocument;

		/// <summary>
		/// Image range of the current export, set by InitAllVar and used in the large header's
		/// image count.
		/// </summary>
		private int firstImage;

		private int lastImage;

		/// <summary>
		/// Sample range the export loop walks, taken in InitAllVar from the variable whose prepvar
		/// returned the largest end sample.
		/// </summary>
		private int firstSample;

		private int lastSample;

		private static TableMode defaultTableMode;

		/// <summary>
		/// Rebuilt by every WriteTable from the table mode's precision and decimal character, and
		/// used by GetOneLine to format times and values.
		/// </summary>
		public global::System.Globalization.NumberFormatInfo dislayFormat;

		/// <summary>
		/// Read once from preferences at construction, so a later preference change does not affect
		/// an existing list.
		/// </summary>
		private string endOfLine;

		public int ExportCount;

		private static string label1Text;

		private static string label2Text;

		private static string label3Text;

		private static string timeEventsLabel;

		private static string timeColumnLabel;

		private static string timeUnitLabel;

		private static string label4Text;

		private static string label5Text;

		
		/// <summary>
		/// The document is kept for the time-event block and is passed to lists created by Copy and
		/// the selection helpers.
		/// </summary>
		public CVarArray(CDocument doc)
		{
			endOfLine = Ralralin.Pref.Preferences.EOL;
			theDocument = doc;
		}

		
		/// <summary>
		/// Hides the base indexer and casts, so an element that is not a CVariable raises an
		/// invalid cast on read.
		/// </summary>
		public new CVariable this[int index]
		{
			get
			{
				return (CVariable)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		
		/// <summary>
		/// Each element is copied through its own Copy, so the new list shares no variable objects
		/// with this one.
		/// </summary>
		public CVarArray Copy()
		{
			CVarArray cVarArray = new CVarArray(theDocument);
			for (int i = 0; i < Count; i++)
			{
				cVarArray.Add(this[i].Copy());
			}
			return cVarArray;
		}

		
		/// <summary>
		/// Appends to this list rather than replacing it; copies that come back null are skipped
		/// and the rest are rebound to theDoc.
		/// </summary>
		public void CopyVariables(CVarArray source, CDocument theDoc)
		{
			int num = source.Count;
			for (int i = 0; i < num; i++)
			{
				CVariable cVariable = source[i].Copy();
				if (cVariable != null)
				{
					cVariable.thisDoc = theDoc;
					Add(cVariable);
				}
			}
		}

		
		/// <summary>
		/// Variables of type 19 are not copied from source but replaced by a copy of the same-named
		/// type-19 variable in theDoc.tabvar, which then takes the source's general
		/// characteristics; if no such variable exists there it is dropped. Other variables are
		/// copied and rebound to theDoc.
		/// </summary>
		private void CopyVariablesFromDocument(CVarArray source, CDocument theDoc)
		{
			int num = source.Count;
			for (int i = 0; i < num; i++)
			{
				CVariable cVariable = source[i];
				if (cVariable.GetVarType() == 19)
				{
					int indexByName = theDoc.tabvar.GetIndexByName(cVariable.GetName());
					if (indexByName >= 0)
					{
						CVariable cVariable2 = theDoc.tabvar.GetCopyByIndex(indexByName);
						CVariable cVariable3 = cVariable2;
						if (cVariable2 != null && cVariable3.GetVarType() == 19)
						{
							cVariable3.SetSameGenCaractAs(cVariable);
							cVariable3.thisDoc = theDoc;
							Add(cVariable3);
						}
					}
				}
				else
				{
					CVariable cVariable4 = cVariable.Copy();
					if (cVariable4 != null)
					{
						cVariable4.thisDoc = theDoc;
						Add(cVariable4);
					}
				}
			}
		}

		
		/// <summary>
		/// Returns null, not an empty array, when the list is empty, so callers such as
		/// GetSelectedVarNames get null when nothing is selected.
		/// </summary>
		public string[] GetVariablesNames()
		{
			int count = Count;
			if (count == 0)
			{
				return null;
			}
			string[] array = new string[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = this[i].GetName();
			}
			return array;
		}

		
		/// <summary>
		/// Removes only the first occurrence and does nothing when the object is absent.
		/// </summary>
		public override void Remove(object obj)
		{
			int num = IndexOf(obj);
			if (num >= 0)
			{
				RemoveAt(num);
			}
		}

		
		/// <summary>
		/// ArrayList.Remove is virtual, so the cast still dispatches to the Remove override above;
		/// entries of aVarList that are not in this list are ignored.
		/// </summary>
		public void RemoveList(CVarArray aVarList)
		{
			int count = aVarList.Count;
			for (int i = 0; i < count; i++)
			{
				((ArrayList)this).Remove(aVarList[i]);
			}
		}

		
		/// <summary>
		/// The result holds the same variable instances, not copies, in list order.
		/// </summary>
		public CVarArray GetSelectedVariables()
		{
			CVarArray cVarArray = new CVarArray(theDocument);
			if (cVarArray != null)
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Selected)
					{
						cVarArray.Add(this[i]);
					}
				}
			}
			return cVarArray;
		}

		
		public void SelectAllVar(bool select)
		{
			for (int num = Count - 1; num >= 0; num--)
			{
				this[num].Selected = select;
			}
		}

		
		/// <summary>
		/// Clears every selection first, so a null array leaves nothing selected; unknown names are
		/// ignored and for duplicated names only the first match is selected.
		/// </summary>
		public void SelectVariables(string[] varNames)
		{
			SelectAllVar(select: false);
			if (varNames == null)
			{
				return;
			}
			string[] array = varNames;
			foreach (string name in array)
			{
				CVariable varByName = GetVarByName(name);
				if (varByName != null)
				{
					varByName.Selected = true;
				}
			}
		}

		
		public string[] GetSelectedVarNames()
		{
			return GetSelectedVariables().GetVariablesNames();
		}

		
		/// <summary>
		/// Result follows the order of varNames and holds the original instances; a name given
		/// twice adds the same variable twice, and a null array throws.
		/// </summary>
		public CVarArray GetVariablesFromNames(string[] varNames)
		{
			CVarArray cVarArray = new CVarArray(theDocument);
			if (cVarArray != null)
			{
				for (int i = 0; i < varNames.Length; i++)
				{
					CVariable varByName = GetVarByName(varNames[i]);
					if (varByName != null)
					{
						cVarArray.Add(varByName);
					}
				}
			}
			return cVarArray;
		}

		
		public void OnNewDataCaptured()
		{
			foreach (object item in this)
			{
				((CVariable)item).OnNewDataCaptured();
			}
		}

		
		/// <summary>
		/// Compares against GetVarType's numeric code, so the caller passes the same code the
		/// variables report.
		/// </summary>
		public int CountVarOfType(int SearchedType)
		{
			int num = 0;
			for (int i = 0; i < Count; i++)
			{
				if (this[i].GetVarType() == SearchedType)
				{
					num++;
				}
			}
			return num;
		}

		
		public int CountAnalogVar()
		{
			int num = 0;
			for (int i = 0; i < Count; i++)
			{
				if (this[i].IsAnalog())
				{
					num++;
				}
			}
			return num;
		}

		
		/// <summary>
		/// Mode 0 counts every marker variable, mode 1 only markers of type 4, mode 3 only markers
		/// of any other type; any other mode counts none.
		/// </summary>
		public int CountMarkerVar(int mode)
		{
			int num = 0;
			for (int i = 0; i < Count; i++)
			{
				CVariable cVariable = this[i];
				if (cVariable.IsMarkerVar())
				{
					if (mode == 0)
					{
						num++;
					}
					else if (cVariable.GetVarType() == 4)
					{
						if (mode == 1)
						{
							num++;
						}
					}
					else if (mode == 3)
					{
						num++;
					}
				}
			}
			return num;
		}

		
		/// <summary>
		/// Linear scan returning the index of the first exact, case-sensitive match or -1; num is
		/// incremented after the match is found, hence num - 1 on success.
		/// </summary>
		public int GetIndexByName(string SearchedName)
		{
			int num = 0;
			bool flag = false;
			while (!flag && num < Count)
			{
				flag = SearchedName.Equals(this[num].GetName());
				num++;
			}
			if (flag)
			{
				return num - 1;
			}
			return -1;
		}

		
		public CVariable GetVarByName(string SearchedName)
		{
			int indexByName = GetIndexByName(SearchedName);
			if (indexByName >= 0)
			{
				return this[indexByName];
			}
			return null;
		}

		
		/// <summary>
		/// Throws for an index outside the list rather than returning null.
		/// </summary>
		public CVariable GetCopyByIndex(int index)
		{
			CVariable cVariable = this[index];
			if (cVariable != null)
			{
				return cVariable.Copy();
			}
			return null;
		}

		
		public CVariable GetCopyByName(string SearchedName)
		{
			CVariable varByName = GetVarByName(SearchedName);
			if (varByName != null)
			{
				return varByName.Copy();
			}
			return null;
		}

		
		public string GetName(int index)
		{
			CVariable cVariable = this[index];
			if (cVariable != null)
			{
				return cVariable.GetName();
			}
			return null;
		}

		
		/// <summary>
		/// Counts existing names that sort at or after the new name and either equal it or start
		/// with it plus the separator string, and appends that count as a suffix. For example, with
		/// "X" and two suffixed "X" names present, num is 3 and the variable becomes "X",
		/// separator, "3".
		/// </summary>
		public void ValidVarName(CVariable theVariable)
		{
			int num = 0;
			string name = theVariable.GetName();
			for (int i = 0; i < Count; i++)
			{
				string name2 = this[i].GetName();
				int num2 = name2.CompareTo(name);
				if (num2 >= 0)
				{
					if (num2 == 0)
					{
						num++;
					}
					else if (name2.StartsWith(name + StringProtection.EncodedStrings.Get(18114)))
					{
						num++;
					}
				}
			}
			if (num > 0)
			{
				theVariable.SetName(name + StringProtection.EncodedStrings.Get(18114) + num);
			}
		}

		
		/// <summary>
		/// Scans from the end of the list. A clashing variable of type 19 is removed and the scan
		/// stops; on a suffixed match the new variable first takes that variable's name. Any
		/// clashes counted before the stop still apply the count suffix to the base name.
		/// </summary>
		public void ValidImportedVarName(CVariable theVariable)
		{
			string name = theVariable.GetName();
			int i = Count - 1;
			int num = 0;
			while (i >= 0)
			{
				CVariable cVariable = this[i];
				string name2 = cVariable.GetName();
				int num2;
				if ((num2 = name2.CompareTo(name)) >= 0)
				{
					if (num2 == 0)
					{
						if (cVariable.GetVarType() == 19)
						{
							((ArrayList)this).Remove(cVariable);
							break;
						}
						num++;
					}
					else if (name2.StartsWith(name + StringProtection.EncodedStrings.Get(18114)))
					{
						if (cVariable.GetVarType() == 19)
						{
							theVariable.SetName(name2);
							((ArrayList)this).Remove(cVariable);
							break;
						}
						num++;
					}
				}
				i--;
			}
			if (num > 0)
			{
				theVariable.SetName(name + StringProtection.EncodedStrings.Get(18114) + num);
			}
		}

		
		/// <summary>
		/// Tries baseName, then baseName with separator and 1, 2, and so on, against list, or this
		/// list when list is null, and returns the first name not found.
		/// </summary>
		private string MakeUniqueName(string baseName, CVarArray list)
		{
			if (list == null)
			{
				list = this;
			}
			string text = baseName;
			int num = 1;
			while (list.GetIndexByName(text) >= 0)
			{
				text = baseName + StringProtection.EncodedStrings.Get(18114) + num.ToString();
				num++;
			}
			return text;
		}

		
		/// <summary>
		/// An existing file is renamed to a backup name before writing and deleted only after the
		/// table is written, so a failed export can restore it.
		/// </summary>
		public void ExportVarValues(string fileName, int from, int to)
		{
			global::System.IO.StreamWriter streamWriter = null;
			string text = null;
			bool flag = false;
			try
			{
				if (global::System.IO.File.Exists(fileName))
				{
					text = fileName + StringProtection.EncodedStrings.Get(3954);
					global::System.IO.File.Move(fileName, text);
					flag = true;
				}
				streamWriter = new global::System.IO.StreamWriter(global::System.IO.File.Create(fileName), Ralralin.Pref.Preferences.Export.textEncoding.Encoding);
				WriteTable(streamWriter, from, to, TableMode.GetFromPref());
				streamWriter.Close();
				if (text != null)
				{
					global::System.IO.File.Delete(text);
				}
				Utilities.ShowMessage(StringProtection.EncodedStrings.Get(51102), StringProtection.EncodedStrings.Get(51130), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Asterisk);
				// Counted only for exports that reach this point without an exception.
				ExportCount++;
			}
			catch
			{
				// Restores the backup only when the rename succeeded: the partial file is deleted
				// and the backup moved back to the original name.
				if (text != null & flag)
				{
					if (streamWriter != null)
					{
						streamWriter.Close();
					}
					if (global::System.IO.File.Exists(fileName))
					{
						global::System.IO.File.Delete(fileName);
					}
					global::System.IO.File.Move(text, fileName);
				}
				else if (streamWriter != null)
				{
					streamWriter.Close();
				}
				Utilities.ShowMessage(StringProtection.EncodedStrings.Get(51102), StringProtection.EncodedStrings.Get(51160), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		
		/// <summary>
		/// Overwrites the file without a backup and without a message; any exception is swallowed
		/// after closing the writer.
		/// </summary>
		public void ExportVarValues2(string fileName, int from, int to)
		{
			global::System.IO.StreamWriter streamWriter = null;
			try
			{
				streamWriter = new global::System.IO.StreamWriter(global::System.IO.File.Create(fileName), Ralralin.Pref.Preferences.Export.textEncoding.Encoding);
				WriteTable(streamWriter, from, to, TableMode.GetFromPref());
				streamWriter.Close();
			}
			catch
			{
				if (streamWriter != null)
				{
					streamWriter.Close();
				}
			}
		}

		
		/// <summary>
		/// from and to are times; ConvTimeToImage truncates them to int and converts through the
		/// first variable's document.
		/// </summary>
		private void WriteTable(global::System.IO.StreamWriter writer, int from, int to, TableMode tableMode)
		{
			int num = ConvTimeToImage(from);
			int toImage = ConvTimeToImage(to);
			InitAllVar(num, toImage);
			dislayFormat = new global::System.Globalization.NumberFormatInfo();
			dislayFormat.NumberDecimalDigits = tableMode.precision;
			dislayFormat.NumberDecimalSeparator = Convert.ToString(tableMode.DecimalChar);
			// A single group size of zero gives no digit grouping in formatted values.
			dislayFormat.NumberGroupSizes = new int[1];
			writer.Write(GetHeader(tableMode));
			if (Ralralin.Pref.Preferences.Export.insertTimeEvents)
			{
				string tEsBloc = GetTEsBloc();
				if (tEsBloc != null)
				{
					writer.Write(tEsBloc);
				}
			}
			// period is the smallest variable period and nbEc that variable's NbEc2Im; GetOneLine
			// uses both to map a sample index to each variable's image index.
			GetSamplingInfo(out var period, out var nbEc);
			int num2 = CountAnalogVar();
			bool thereIsAnalog = num2 != 0;
			for (int i = firstSample; i <= lastSample; i++)
			{
				// Samples whose time, index times period, falls before from are skipped, because
				// prepvar may return a sample range starting earlier.
				if ((double)i * period < (double)from)
				{
					continue;
				}
				string oneLine = GetOneLine(i, thereIsAnalog, nbEc, period, from, tableMode);
				if (oneLine != null)
				{
					writer.Write(oneLine);
				}
			}
			// Clears the in-use flag set in InitAllVar; this is skipped when an earlier step
			// throws.
			DisposeTable();
		}

		
		/// <summary>
		/// Expects at least one variable, since the last column is written after the loop by
		/// indexing this[num]. With LargeHeader, a summary line gives variable, image and sample
		/// counts, for example 3 variables, images 0 to 99 and samples 0 to 399 give 3, 100 and
		/// 400, followed by frequency and unit lines; the name line is always written. When
		/// TimeWanted is set, every line gets a leading time-column cell.
		/// </summary>
		public string GetHeader(TableMode aTableMode)
		{
			string text = "";
			if (aTableMode.LargeHeader)
			{
				text = text + Count + StringProtection.EncodedStrings.Get(51184) + (lastImage - firstImage + 1) + StringProtection.EncodedStrings.Get(51184) + (lastSample - firstSample + 1);
				text = ((!aTableMode.AllDataWanted) ? (text + StringProtection.EncodedStrings.Get(51202)) : (text + StringProtection.EncodedStrings.Get(51190)));
				text += endOfLine;
				if (aTableMode.TimeWanted)
				{
					text += StringProtection.EncodedStrings.Get(51184);
				}
				int num = 0;
				while (num < Count - 1)
				{
					text = text + this[num].GetFrequency() + StringProtection.EncodedStrings.Get(51184);
					num++;
				}
				text = text + this[num].GetFrequency() + endOfLine;
				if (aTableMode.TimeWanted)
				{
					text = text + timeUnitLabel + StringProtection.EncodedStrings.Get(51184);
				}
				num = 0;
				while (num < Count - 1)
				{
					text = text + this[num].GetUnitName() + StringProtection.EncodedStrings.Get(51184);
					num++;
				}
				text = text + this[num].GetUnitName() + endOfLine;
			}
			if (aTableMode.TimeWanted)
			{
				text = text + timeColumnLabel + StringProtection.EncodedStrings.Get(51184);
			}
			int num2 = 0;
			while (num2 < Count - 1)
			{
				text = text + this[num2].GetName() + StringProtection.EncodedStrings.Get(51184);
				num2++;
			}
			return text + this[num2].GetName() + endOfLine;
		}

		
		public string GetTEsBloc()
		{
			if (theDocument == null)
			{
				return null;
			}
			// First line gives the label and the event count, then one line per event holds name,
			// short name and time.
			string text = timeEventsLabel + StringProtection.EncodedStrings.Get(51184) + theDocument.itsTimeEventArray.Count + endOfLine;
			foreach (Ralralin.Time_Events.TimeEvent itsTimeEvent in theDocument.itsTimeEventArray)
			{
				string text2 = itsTimeEvent.Time.ToString(StringProtection.EncodedStrings.Get(4346));
				// A nonzero comma preference turns points into commas; zero turns commas into
				// points.
				text2 = ((Ralralin.Pref.Preferences.Export.comma != 0) ? text2.Replace('.', ',') : text2.Replace(',', '.'));
				text = text + itsTimeEvent.Name + StringProtection.EncodedStrings.Get(51184) + itsTimeEvent.ShortName + StringProtection.EncodedStrings.Get(51184) + text2 + endOfLine;
			}
			return text;
		}

		
		public string GetOneLine(int index, bool ThereIsAnalog, int nbEch, double periode, int from, TableMode aTableMode)
		{
			string text = "";
			if (aTableMode.TimeWanted)
			{
				double num = (double)index * periode;
				if (Ralralin.Pref.Preferences.Export.timeAlwaysStartAt0)
				{
					num -= (double)from;
				}
				// When the period is a whole number the time is written as an integer, for example
				// period 20 at index 3 gives 60; otherwise it uses the decimal format. With
				// timeAlwaysStartAt0, from is subtracted first.
				text = ((!(global::System.Math.IEEERemainder(periode, 1.0) != 0.0)) ? (text + ((int)num).ToString()) : (text + num.ToString(StringProtection.EncodedStrings.Get(35020), dislayFormat)));
				text += StringProtection.EncodedStrings.Get(51184);
			}
			bool flag = true;
			int num2 = 0;
			for (int i = 0; i < Count; i++)
			{
				CVariable cVariable = this[i];
				int num3;
				// Without analog variables every column uses the row index directly. Otherwise
				// indices are rescaled: with nbEch 4, an analog variable whose NbEc2Im is 2 gets
				// image 3 at row 6 (12 divides by 4) but nothing at row 5, and a non-analog
				// variable gets a value only on rows divisible by 4.
				if (!ThereIsAnalog)
				{
					num3 = index;
				}
				else if (cVariable.IsAnalog())
				{
					if (index * cVariable.NbEc2Im() % nbEch == 0)
					{
						num3 = index * cVariable.NbEc2Im() / nbEch;
					}
					else
					{
						num3 = -1;
					}
				}
				else if (index % nbEch == 0)
				{
					num3 = index / nbEch;
				}
				else
				{
					num3 = -1;
				}
				double num4;
				if (num3 < 0)
				{
					// A missing cell marks the row as incomplete; the cell is left empty or given
					// the replacement string.
					num4 = double.NaN;
					flag = false;
				}
				else
				{
					num4 = cVariable.C1_VAL(num3);
					cVariable.M_SOM_D(num3);
				}
				if (!double.IsNaN(num4))
				{
					text += num4.ToString(StringProtection.EncodedStrings.Get(35020), dislayFormat);
					num2++;
				}
				else if (aTableMode.EmptyString)
				{
					text += aTableMode.ReplacementString;
				}
				if (i < Count - 1)
				{
					text += StringProtection.EncodedStrings.Get(51184);
				}
			}
			text += endOfLine;
			// A row is dropped only when it is incomplete, AllDataWanted is off, SkipEmptyLines is
			// on and it holds no value at all.
			if (flag || aTableMode.AllDataWanted || !aTableMode.SkipEmptyLines || num2 != 0)
			{
				return text;
			}
			return null;
		}

		
		/// <summary>
		/// P and D are image indices. The sample range starts as P to D and is replaced by a
		/// variable's H to V whenever its V exceeds the current end, so the widest-ending variable
		/// defines the rows.
		/// </summary>
		public void InitAllVar(int P, int D)
		{
			firstImage = (firstSample = P);
			lastImage = (lastSample = D);
			for (int i = 0; i < Count; i++)
			{
				CVariable cVariable = this[i];
				cVariable.InitVar();
				cVariable.SetUpUse(in_use: true);
				cVariable.prepvar(P, D, out var H, out var V);
				if (V > lastSample)
				{
					firstSample = H;
					lastSample = V;
				}
				cVariable.IN_SOMD(H);
			}
		}

		
		/// <summary>
		/// nbEc first holds the index of the first variable with the smallest period, then that
		/// variable's NbEc2Im. If no period is below 1000000, index 0 is used. An empty list
		/// throws.
		/// </summary>
		private bool GetSamplingInfo(out double period_min, out int nbEc)
		{
			double num;
			int i = (nbEc = 0);
			period_min = 1000000.0;
			bool result = false;
			for (; i < Count; i++)
			{
				CVariable cVariable = this[i];
				if ((num = cVariable.GetPeriod()) < period_min)
				{
					period_min = num;
					nbEc = i;
				}
				if (cVariable.IsAnalog())
				{
					result = true;
				}
			}
			nbEc = this[nbEc].NbEc2Im();
			return result;
		}

		
		/// <summary>
		/// Returns the index of the first variable with the strictly smallest period, or -1 when
		/// the list is empty or every period is at least 1000000.
		/// </summary>
		public int GetMinPeriod(out double minPeriod)
		{
			double num;
			int result = -1;
			minPeriod = 1000000.0;
			for (int i = 0; i < Count; i++)
			{
				if ((num = this[i].GetPeriod()) < minPeriod)
				{
					minPeriod = num;
					result = i;
				}
			}
			return result;
		}

		
		/// <summary>
		/// Returns the index of the first variable with the largest positive period, or -1 when the
		/// list is empty or no period exceeds zero.
		/// </summary>
		public int GetMaxPeriod(out double maxPeriod)
		{
			double num;
			int result = -1;
			maxPeriod = 0.0;
			for (int i = 0; i < Count; i++)
			{
				if ((num = this[i].GetPeriod()) > maxPeriod)
				{
					maxPeriod = num;
					result = i;
				}
			}
			return result;
		}

		
		public void DisposeTable()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].SetUpUse(in_use: false);
			}
		}

		
		/// <summary>
		/// Variables with a matching VarName are merged in place and listChange is raised; others
		/// are added as the same instance, not a copy, so both lists then share it.
		/// </summary>
		public void MergeVariables(CVarArray varList)
		{
			foreach (CVariable var in varList)
			{
				CVariable varByName = GetVarByName(var.VarName);
				if (varByName != null)
				{
					varByName.Merge(var);
					if (listChange != null)
					{
						listChange(ListChangeType.VAR_CHANGE, varByName);
					}
				}
				else
				{
					Add(var);
				}
			}
		}

		
		/// <summary>
		/// Uses the first variable's document rather than theDocument, so the list must not be
		/// empty.
		/// </summary>
		public int ConvTimeToImage(double time)
		{
			return this[0].thisDoc.ConvTimeToImage((int)time);
		}

		
		public int ConvImageToTime(int Im)
		{
			return this[0].thisDoc.ConvImageToTime(Im);
		}

		
		/// <summary>
		/// Reads only the element named like the root SaveXml writes; inside it, three element
		/// names create specific variable kinds and other elements are skipped. Each variable's
		/// LoadFromXml must leave the reader past its element for the inner loop to advance. Errors
		/// are swallowed and variables already added remain.
		/// </summary>
		public void LoadFromXml(string fileName)
		{
			XmlReader xmlReader = null;
			try
			{
				XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
				xmlReaderSettings.IgnoreComments = true;
				xmlReaderSettings.IgnoreWhitespace = true;
				xmlReader = XmlReader.Create(fileName, xmlReaderSettings);
				while (xmlReader.Read())
				{
					if (xmlReader.NodeType != XmlNodeType.Element)
					{
						continue;
					}
					if (xmlReader.Name.Equals(StringProtection.EncodedStrings.Get(51222)))
					{
						xmlReader.Read();
						while (xmlReader.NodeType != XmlNodeType.EndElement || !xmlReader.Name.Equals(StringProtection.EncodedStrings.Get(51222)))
						{
							if (xmlReader.NodeType == XmlNodeType.Element)
							{
								CVariable cVariable = null;
								if (xmlReader.Name.Equals(StringProtection.EncodedStrings.Get(50926)))
								{
									cVariable = new CDynAngle2D3PtsVar(theDocument);
								}
								else if (xmlReader.Name.Equals(StringProtection.EncodedStrings.Get(50982)))
								{
									cVariable = new CDynAngle2DHVar(theDocument);
								}
								else if (xmlReader.Name.Equals(StringProtection.EncodedStrings.Get(51032)))
								{
									cVariable = new CDynAngle2DVVar(theDocument);
								}
								else
								{
									XmlUtilities.SkipElement(xmlReader);
								}
								if (cVariable != null)
								{
									cVariable.LoadFromXml(xmlReader);
									Add(cVariable);
								}
							}
							else
							{
								xmlReader.Read();
							}
						}
					}
					else
					{
						XmlUtilities.SkipElement(xmlReader);
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (xmlReader != null)
				{
					xmlReader.Close();
				}
			}
		}

		
		/// <summary>
		/// Same backup scheme as ExportVarValues. On success the writer and backup references are
		/// cleared so the finally block neither closes twice nor restores; on failure the partial
		/// file is replaced by the backup and the exception propagates.
		/// </summary>
		public void SaveXml(string fileName)
		{
			string text = null;
			XmlWriter xmlWriter = null;
			try
			{
				if (global::System.IO.File.Exists(fileName))
				{
					text = fileName + StringProtection.EncodedStrings.Get(3954);
					global::System.IO.File.Move(fileName, text);
				}
				XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
				xmlWriterSettings.Indent = true;
				xmlWriter = XmlWriter.Create(fileName, xmlWriterSettings);
				xmlWriter.WriteComment(StringProtection.EncodedStrings.Get(51252));
				xmlWriter.WriteStartElement(StringProtection.EncodedStrings.Get(51222));
				foreach (object item in this)
				{
					((CVariable)item).PutTo(xmlWriter);
				}
				xmlWriter.WriteEndElement();
				xmlWriter.Flush();
				xmlWriter.Close();
				xmlWriter = null;
				if (text != null)
				{
					global::System.IO.File.Delete(text);
					text = null;
				}
			}
			finally
			{
				if (xmlWriter != null)
				{
					xmlWriter.Close();
				}
				if (text != null)
				{
					if (global::System.IO.File.Exists(fileName))
					{
						global::System.IO.File.Delete(fileName);
					}
					global::System.IO.File.Move(text, fileName);
				}
			}
		}

		
		/// <summary>
		/// Loads the shared labels once per type; GetHeader and GetTEsBloc read the time-related
		/// ones.
		/// </summary>
		static CVarArray()
		{
			defaultTableMode = new TableMode(true);
			label1Text = StringProtection.EncodedStrings.Get(51390);
			label2Text = StringProtection.EncodedStrings.Get(51412);
			label3Text = StringProtection.EncodedStrings.Get(51438);
			timeEventsLabel = StringProtection.EncodedStrings.Get(51480);
			timeColumnLabel = StringProtection.EncodedStrings.Get(51518);
			timeUnitLabel = StringProtection.EncodedStrings.Get(51530);
			label4Text = StringProtection.EncodedStrings.Get(51542);
			label5Text = StringProtection.EncodedStrings.Get(51570);
		}
	}
}
