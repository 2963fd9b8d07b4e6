using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Document_Forms;
using Ralralin.Document_Forms.Graph_Forms;
using Ralralin.Pref;
using Ralralin.Time_Events;
using Ralralin.Utility_classes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace Ralralin.DocClasses.Graph_Classes
{
    public partial class CGraph
	{
		protected string Name;
		protected short itsType;

		protected CDocument thisDoc;

		protected int version;

		protected Form mainShowingForm;

		public Handler_GraphChange ObjectChange;

		protected listChangeHandler TEDlg;

		// This is true if this graph is showed (if not, TimeEvents shouldn't be displayed).
		protected bool inUse;

		protected bool inEdit;

		// Gesture TimeEvents displayed or not in the graph.
		protected TEsdisplayedMode timeEventsDisplayedMode;

		protected List<TimeEventCategory> selectedTEcategories;

        // the graph view interface
        private Form itsGraphView;
		/// <summary>
		/// itsType indexes this array, so it must be between 0 and 14. Several consecutive indices
		/// share the same name.
		/// </summary>
		public static string[] gGraphType = { "drapeauVierge", "drapeauDessinAnalog", "2DGraph", "2DGraph", "3DGraph", "3DGraph", "3DGraph", "MultiVarGraph", "MultiVarGraph", "MultiVarGraph", "timedEvents", "drawings", "comments", "spirit", "video" };

		public const int kContains_2Dand3D = 0;
		public const int kContains_Only2D = 1;
		public const int kContains_OnlyAD = 2;
		public const int kContains_Only3D = 3;

		protected int Debut;
		protected int Fin;
		protected double tDebut;
		protected double tFin;

        protected int currTimeEventNumber;
        protected int TEPointed;

		protected CGraphContainer itsContainer;
        protected Graphics currGraphics;

        protected bool externChange;

        protected bool dirty;


        protected bool wasDirty;

        /// <summary>
        /// The <c>XmlElem_CGraph</c> is the XML tag used for this <c>class</c> in the preference files.
        /// </summary>
		public const string XmlElem_CGraph = "CGraph";


		/// <summary>
		/// The display mode comes from the preferences at construction. thisDoc is null here, so
		/// SetDocument must be called before any member that uses the document.
		/// </summary>
		public CGraph()
		{
			timeEventsDisplayedMode = Preferences.Variables.TimeEventsDisplayedMode;
			selectedTEcategories = new List<TimeEventCategory>();
			thisDoc = null;
			Init_Graph();
		}

		public CGraph(CDocument aDoc)
		{
			timeEventsDisplayedMode = Preferences.Variables.TimeEventsDisplayedMode;
			selectedTEcategories = new List<TimeEventCategory>();
			thisDoc = aDoc;
			Init_Graph();
		}

		private void Init_Graph()
		{
			Name = "Graph";
			itsType = CGraph.kContains_2Dand3D;
			inUse = false;
            inEdit = false;
			dirty = wasDirty = false;
        }

		public virtual void CleanDrawingObjects()
		{
		}

		public virtual CGraph Copy()
		{
			return null;
		}

		/// <summary>
		/// Only the name, type, document, version and dirty flag are copied. The time window,
		/// categories, container and handlers keep this object's own values. String.Copy gives this
		/// graph its own string instance.
		/// </summary>
		public virtual void Copy(CGraph aGraph)
		{
			Name = string.Copy(aGraph.Name);
			itsType = aGraph.itsType;

			thisDoc = aGraph.thisDoc;

			version = aGraph.version;

			dirty = aGraph.dirty;
		}

		public virtual void CopyOwnMembers(CGraph theGraph)
		{
			Copy(theGraph);
		}

		public void Broadcast_ObjectChange(int reason, object info)
		{
			if (ObjectChange != null)
			{
                // send the signal
				ObjectChange(this, reason, info);
			}
		}

		public CDocument GetDocument()
		{
			return thisDoc;
		}

		public void SetDocument(CDocument aDoc)
		{
			thisDoc = aDoc;
		}

		/// <summary>
		/// The previous flag is saved before overwriting so ToggleChanged can restore it. Only true
		/// is passed on to the document, so clearing the graph never clears the document. thisDoc
		/// must be set whenever hasChanged is true.
		/// </summary>
		public virtual void SetChanged(bool hasChanged)
		{
			wasDirty = dirty;
			dirty = hasChanged;

			if (hasChanged)
			{
				thisDoc.SetChanged(hasChanged);
            }
		}

		/// <summary>
		/// This swaps back to the previous state. For example, dirty=true with wasDirty=false
		/// becomes dirty=false with wasDirty=true, and a second call restores dirty=true.
		/// </summary>
		public void ToggleChanged()
		{
			SetChanged(wasDirty);
		}

		public bool GetChanged()
		{
			return dirty;
		}

		public virtual CVarArray GetItsVarList()
		{
			return null;
		}

		public virtual object GetItsEditor()
		{
			return itsGraphView;
		}

		public void SetMainShowingForm(Form aForm)
		{
			mainShowingForm = aForm;
		}

		public Form GetMainShowingForm()
		{
			return mainShowingForm;
		}

		public virtual void CleanUpUse(bool updateLinked)
		{
			itsGraphView = null;
		}

		public virtual int HowManyVarInGraph()
		{
			return 0;
		}

		public virtual int ContainImportVar()
		{
			return 0;
		}

		public virtual bool ContainOnlyImportVar()
		{
			return false;
		}

		public virtual int ContainAnalogVar()
		{
			return 0;
		}

		public virtual int ContainForcePlateVar()
		{
			return 0;
		}

		public virtual int ContainMarkerVar(int f2DEtOu3D)
		{
			return 0;
		}

		public virtual bool DependOn_3DCoordChanged()
		{
			return false;
		}

		public virtual bool DependOn_2DCoordChanged()
		{
			return false;
		}

		public virtual bool DependOn_ADValuesChanged()
		{
			return false;
		}

		public virtual double GetGraphRate()
		{
			return thisDoc.FrameRate;
		}

		public short GetGraphType()
		{
			return itsType;
		}

		public static string GetNameProperty()
		{
			return "0";
		}
        public string GraphName
		{
			get
			{
				return Name;
			}
		}

		public override string ToString()
		{
			return Name;
		}

        /// <summary>
        /// Returns the name of this <c>CGraph</c>.
        /// </summary>
        /// <returns><c>String</c>The name of this <c>CGraph</c>.</returns>
		public virtual string GetName()
		{
			return Name;
		}

        /// <summary>
        /// Sets the name of this <c>CGraph</c>.
        /// </summary>
        /// <param name="aName">String - The new name of this <c>CGraph</c>.</param>
		public virtual void SetName(string aName)
		{
			Name = String.Copy(aName);
        }

        /// <summary>
        /// Returns the type name of this <c>CGraph</c>.
        /// </summary>
        /// <returns><c>String</c>The type name of this <c>CGraph</c>.</returns>
		public string GetTypeName()
		{
			return gGraphType[itsType];
		}

        /// <summary>
        /// Returns the type name at the index <c>type</c> of this <c>CGraph</c>.
        /// </summary>
        /// <returns><c>String</c>The type name at the index <c>type</c> of this <c>CGraph</c>.</returns>
		public static string GetTypeName(int type)
		{
			return gGraphType[type];
		}

        /// <summary>
        /// Sets the container of this <c>CGraph</c>.
        /// </summary>
        /// <param name="aContainer"><c>Any object other than a Form</c> - The new container of this <c>CGraph</c>.</param>
		public virtual void SetContainer(Control aContainer)
		{
			// Any control other than a CGraphContainer throws InvalidCastException here; null is
			// accepted.
			itsContainer = (CGraphContainer)aContainer;
        }

        /// <summary>
        /// Returns the container of this <c>CGraph</c>.
        /// </summary>
        /// <returns><c>Any object other than a Form</c>The container of this <c>CGraph</c>.</returns>
		public Control GetContainer()
		{
			return itsContainer;
		}

		public virtual void DoBeforeDrawing()
		{
		}

		public virtual void CALGRA(int P, int D)
		{
		}

		/// <summary>
		/// A null Graphics means drawing straight onto the container, so itsContainer must be set.
		/// The smoothing mode is applied on every call because the Graphics object may be new each
		/// time.
		/// </summary>
		public virtual void DrawGraph(Graphics aGraphics)
		{
			if (aGraphics == null)
				currGraphics = itsContainer.CreateGraphics();
			else
				currGraphics = aGraphics;

			currGraphics.SmoothingMode = (Preferences.Variables.AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.None);

			Draw();
        }

		public virtual void PrintGraph(Graphics aGraphics)
		{
			aGraphics.SmoothingMode = (Preferences.Variables.AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.None);
            DrawGraph(aGraphics);
		}

		public virtual void Draw()
		{
		}

		protected virtual void DrawBackground(Rectangle aRect)
		{
		}

        /// <summary>
        /// Updates this <c>CGraph</c> visual cursor (called "ret뀀e") at the corresponding time.
        /// </summary>
        /// <param name="CurrentTime">The new time of this <c>CGraph</c> visual cursor (called "ret뀀e").</param>
        /// <param name="timeSrcObj">The source (object) that called this method.</param>
        public virtual void UpdateCurrentTime(double CurrentTime, object timeSrcObj)
		{
		}

		/// <summary>
		/// Frame indices and their converted times are stored together so that both IsInTimeWindow
		/// overloads test the same window. thisDoc must be set.
		/// </summary>
		public virtual void SetTimeWindow(int P, int D)
		{
			Debut = P;
			tDebut = thisDoc.ConvImageToTime(P);
			Fin = D;
			tFin = thisDoc.ConvImageToTime(D);
		}

		public virtual void GetTimeWindow(out int P, out int D)
		{
			P = Debut;
			D = Fin;
		}

		/// <summary>
		/// Both ends are inclusive. With Debut=10 and Fin=20, indices 10 and 20 are inside. If Fin
		/// is below Debut nothing is inside.
		/// </summary>
		public virtual bool IsInTimeWindow(int index)
		{
			if (index >= Debut && index <= Fin)
			{
				return true;
			}

			return false;
		}

		public virtual double GetMinPeriod()
		{
			return thisDoc.GetPeriod();
		}

		public virtual double GetMaxPeriod()
		{
			return thisDoc.GetPeriod();
		}

		public virtual bool IsInTimeWindow(double time)
		{
			if (time >= tDebut && time <= tFin)
			{
				return true;
			}

			return false;
		}

		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, // handle to destination DC
			int nXDest,      // x-coord of destination upper-left corner
			int nYDest,      // y-coord of destination upper-left corner
			int nWidth,      // width of destination rectangle
			int nHeight,     // height of destination rectangle
			IntPtr hdcSrc,   // handle to source DC
			int nXSrc,       // x-coordinate of source upper-left corner
			int nYSrc,       // y-coordinate of source upper-left corner
			int dwRop        // raster operation code
			);

		[DllImport("User32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("User32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// The screen region is copied only while the container's form is the active form, or when
		/// externChange asks for one capture. Otherwise oldBitmap is returned unchanged, because
		/// CopyFromScreen grabs whatever is visible at those pixels, including other windows. On
		/// success oldBitmap is disposed and the caller must keep the returned bitmap. On any
		/// failure the partly built bitmap is disposed and oldBitmap is returned. x and y are in
		/// container client coordinates.
		/// </summary>
		protected Bitmap GetBitmap(Bitmap oldBitmap, int x, int y, int dx, int dy)
		{
			Bitmap oldBmp = null;
			try
			{
				if (System.Windows.Forms.Form.ActiveForm == itsContainer.FindForm() || externChange)
				{

					oldBmp = new Bitmap(dx, dy);

					Graphics gSrc = Graphics.FromImage(oldBmp);

					gSrc.CopyFromScreen(itsContainer.PointToScreen(new Point(x, y)), Point.Empty, new Size(dx, dy));

					gSrc.Dispose();
					if (oldBitmap != null)
						oldBitmap.Dispose();

					// externChange forces only a single capture and is cleared once a capture
					// succeeds.
					externChange = false;

					return oldBmp;
				}
				else
				{
					return oldBitmap;
				}
			}
			catch
			{
				if (oldBmp != null)
					oldBmp.Dispose();

				return oldBitmap;
			}
		}

		public virtual void FillMovie()
		{}

		/// <summary>
        /// Loads this <c>CGraph</c> values from a <c>XmlReader</c>.
		/// Sparse time events categories list and their selected states (display them or not).
        /// </summary>
        /// <param name="reader">The <c>XmlReader</c> to read from.</param>
		public virtual void LoadFromXml(XmlReader reader)
		{
			// The reader must be on the graph's start element. The loop runs until the end element
			// with that same name. Elements that are read consume their own content, and unknown
			// elements are skipped, so only non-element nodes need an explicit Read. Exceptions
			// are swallowed, so a failed load keeps whatever was read before the failure.
			try
			{
				string name = reader.Name;
				reader.Read();

				var tmpTEcategories = new List<TimeEventCategory>();

				while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(name))
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name.Equals(XmlElem_CGraphName))
						{
							reader.MoveToContent();
							Name = reader.ReadElementContentAsString();
						}
						else if (reader.Name.Equals(XmlElem_TimeEventsDisplayedMode))
						{
							timeEventsDisplayedMode = (TEsdisplayedMode)XmlUtilities.ReadElementEnum(reader, typeof(TEsdisplayedMode), Preferences.Variables.TimeEventsDisplayedMode);
						}
						else if (reader.Name.Equals(XmlTags.XmlTag_TimeEventCategorie))
						{
							string tmpSubName = reader.Name;
							reader.Read();		// Go deeper.

							while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(tmpSubName))
							{
								if (reader.NodeType == XmlNodeType.Element)
								{
									if (reader.Name.Equals(TimeEventCategory.XmlElementName))
									{
										TimeEventCategory tmpAdd = TimeEventCategory.GetFrom(reader);
										if (tmpAdd != null)
											tmpTEcategories.Add(tmpAdd);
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


				// Categories are registered with the document's time event array before they
				// become this graph's list. An empty or absent section leaves the previous list in
				// place.
				if (tmpTEcategories.Count > 0)
				{
					string[] catNames = new string[tmpTEcategories.Count];
					for (int i = 0; i < tmpTEcategories.Count; i++)
						catNames[i] = tmpTEcategories[i].Name;

					thisDoc.itsTimeEventArray.AddCategories(catNames);

					selectedTEcategories = tmpTEcategories;
				}
			}
			catch { }
		}

		/// <summary>
		/// Saves this <c>CGraph</c> to a <c>XmlWriter</c>.
		/// Sparse time events categories list and their selected states (display them or not).
		/// </summary>
		/// <param name="writer">The <c>XmlWriter</c> to write to.</param>
		public virtual void PutTo(XmlWriter writer)
        {
			writer.WriteStartElement(XmlElem_CGraph);

			XmlUtilities.WriteElement(writer, XmlElem_CGraphName, Name);

			XmlUtilities.WriteElement(writer, XmlElem_TimeEventsDisplayedMode, timeEventsDisplayedMode.ToString());

			// The section is written only when there is at least one category, which matches the
			// loader ignoring an empty section.
			if (selectedTEcategories != null && selectedTEcategories.Count > 0)
			{
				writer.WriteStartElement(XmlTags.XmlTag_TimeEventCategorie);

				for (int i = 0; i < selectedTEcategories.Count; i++)
					selectedTEcategories[i].PutTo(writer);

				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Creates the right object and loads this <c>CGraph</c> values from a <c>CSagaFile</c>.
		/// </summary>
		/// <param name="stream">The <c>CSagaFile</c> to read from.</param>
		/// <param name="theDoc">The documment where the file comes from.</param>
		/// <param name="version">The file version.</param>
		/// <returns>A <c>CGraph</c> reprensenting the right extend class read from the <c>CSagaFile</c>.</returns>
		public static CGraph GetaGraph(CSagaFile stream, CDocument theDoc, int version)
		{
			CGraph aGraph = null;
			int type;
			bool done = true;

			try
			{
				// The leading short selects the subclass. Only the multi-variable tag is
				// recognised; any other tag returns null without reading the rest of the record,
				// and any exception also returns null.
				type = stream.ReadShort();
				switch (type)
				{
					case (int)CMultiVarGraph.CMultiVarTypes.kMultiVar:
						aGraph = new CMultiVarGraph(theDoc);
						break;
				}


				if (done && aGraph != null)
				{
					// The version is set before GetFrom so that overrides of GetFrom can branch on
					// the file version.
					aGraph.GetFromVersionFile(version);
					aGraph.GetFrom(stream);
				}

				return aGraph;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
        /// Sets the version of this <c>CGraph</c> by the value to <c>vers</c>.
        /// </summary>
        /// <param name="vers">The new version of this <c>CGraph</c>.</param>
		public void GetFromVersionFile(int vers)
		{
			version = vers;
		}

		/// <summary>
        /// Loads this <c>CGraph</c> values from a <c>CSagaFile</c>.
        /// </summary>
        /// <param name="stream">The <c>CSagaFile</c> to read from.</param>
		public virtual void GetFrom(CSagaFile stream)
		{
			Name = stream.ReadPString();
		}

        /// <summary>
        /// Called whenever a user double click on this <c>CGraph</c>.
        /// </summary>
        /// <param name="where">The coordinates where the user has double clicked on.</param>
        /// <returns><c>true</c> if the work done did changed something that should triggers an image refresh.</returns>
		public virtual bool OnDoubleClick(Point where)
		{
			return false;
        }

        /// <summary>
        /// Creates all the movable object of this <c>CGraph</c>.
        /// </summary>
		public virtual void InitMoveables()
		{}

        /// <summary>
        /// Shows all the movable object of this <c>CGraph</c> that are currently hidden.
        /// </summary>
		public virtual void ShowMovables()
		{}

        /// <summary>
        /// Hides all the movable object of this <c>CGraph</c> that are currently shown.
        /// </summary>
		public virtual void HideMovables()
		{ }

        /// <summary>
        /// Called whenever a user click on this <c>CGraph</c>.
        /// </summary>
        /// <param name="mousePos">The coordinates where the user has clicked on.</param>
		public virtual void MouseDown(Point mousePos)
		{ }

        /// <summary>
        /// Called whenever a user move the mouse pointer inside this <c>CGraph</c>.
        /// </summary>
        /// <param name="mousePos">The new coordinates where the user has moved the mouse pointer to.</param>
		public virtual void MouseMove(Point mousePos)
		{ }

        /// <summary>
        /// Called whenever a user stops to click on this <c>CGraph</c>.
        /// </summary>
        /// <param name="mousePos">The coordinates where the user has stop feeling with the mouse on.</param>
		public virtual void MouseUp(Point mousePos)
		{ }

        /// <summary>
        /// Findings where the coordinate <c>where</c> is relatively to the time window of this <c>CGraph</c>.
        /// </summary>
        /// <param name="where">The coordinates relatively to the time window of this <c>CGraph</c>.</param>
        /// <returns><c>float</c> - the ratio from the begining of this time window if the point is in the time window. Otherwise (-1) if this point is not in the time window.</returns>
		public virtual float IsPtInTimeWindow(Point where)
		{
			return -1;
        }

        /// <summary>
        /// Returns this <c>CGraph</c> visual cursor's position (called "ret뀀e").
        /// </summary>
        /// <returns><c>double</c> The time corresponding to this <c>CGraph</c> visual cursor's position (called "ret뀀e").</returns>
		public virtual double GetReticTime()
		{
			return thisDoc.GetCurrentTime();
		}

        /// <summary>
        /// Sets this <c>CGraph</c> visual cursor (called "ret뀀e") at the time <c>time</c>.
        /// </summary>
        /// <param name="time">The new time of this <c>CGraph</c> visual cursor (called "ret뀀e").</param>
		public virtual void SetReticTime(double time)
		{ }

		public virtual int GetReticIndex()
		{
			return thisDoc.GetCurrentImage();
		}

		public virtual int GetReticIm()
		{
			return thisDoc.GetCurrentImage();
		}

		/// <summary>
        /// Sets this <c>CGraph</c> visual cursor (called "ret뀀e") at the index <c>index</c>.
        /// </summary>
        /// <param name="index">The new index of this <c>CGraph</c> visual cursor (called "ret뀀e").</param>
		public virtual void SetReticIndex(int index)
		{
		}

		/// <summary>
		/// Hide this <c>CGraph</c> visual cursor (called "ret뀀e").
		/// </summary>
		protected virtual void HideRetic()
		{ }

        /// <summary>
        /// Initiate a listener on the <c>TimeEvents</c> events category.
        /// </summary>
		public void PrepareToHandleTE()
		{
			// Each call adds another subscription and TEDlg keeps only the latest delegate, so
			// pair each call with StopHandleTE.
			TEDlg = new listChangeHandler(TEHandler);
            thisDoc.itsTimeEventArray.listChange += TEDlg;
		}

        /// <summary>
        /// Stops the listening of the <c>TimeEvents</c> events.
        /// </summary>
		public void StopHandleTE()
		{
			if (TEDlg != null)
				thisDoc.itsTimeEventArray.listChange -= TEDlg;
		}
		
        /// <summary>
        /// Handles the <c>TimeEvents</c> events.
        /// </summary>
        /// <param name="reason">The type of event.</param>
        /// <param name="obj">Additionnal info about the event.</param>
		protected void TEHandler(int reason, object obj)
		{
			try
			{
				// The index is looked up once before the switch and used by the position and
				// duplicate cases.
				int indexTE = thisDoc.itsTimeEventArray.FindIndex(obj);

				switch (reason)
				{
					case (int)TEsListChanges.kAppend:
						HandleNewTE((TimeEvent)obj);
						break;
					case (int)TEsListChanges.kRemove:
						HandleRemoveTE((TimeEvent)obj);
						break;
					case (int)TEsListChanges.kDeleteAll:
						HandleDeleteAllTE();
						break;
					case (int)TEsListChanges.kSelect:
						// A selection is only acted on when no time event is being pointed at
						// (TEPointed < 0). The selected event is then hidden if this graph's
						// filter does not allow it.
						if (TEPointed < 0)
						{
							int i = thisDoc.itsTimeEventArray.FindIndex(obj);
							if (!IsTimeEventVisible(thisDoc.itsTimeEventArray[i]))
								HideTimeEvent(i);
						}
						break;
					case (int)TEsListChanges.kExchangeTE:
						// obj carries the two exchanged indices in X and Y. If the pointed event
						// is X, TEPointed moves to Y; otherwise it is set to X. For example,
						// pointing at 3 with an exchange of (3, 7) makes TEPointed 7 and hides
						// index 7 before the swap is applied.
						if (TEPointed >= 0)
						{
							if (((Point)obj).X == TEPointed)
								HideTimeEvent(TEPointed = ((Point)obj).Y);
							else
								HideTimeEvent(TEPointed = ((Point)obj).X);
						}
						ExchangeTwoTE((Point)obj);
						break;
					case (int)TEsListChanges.kChangeTEPos:
						RefreshTimeEvent(indexTE);
						break;
					case (int)TEsListChanges.kDuplicate:
						RefreshTimeEvent(indexTE);
						break;
					case (int)TEsListChanges.kRefresh:
						itsContainer.Refresh();
						break;
					case (int)TEsListChanges.kInserted:
					case (int)TEsListChanges.kSwitch:
					case (int)TEsListChanges.kModified:
					default:
						break;
				}
			}
			catch
			{
				throw new Exception("One CGraph crashed when handling a TimeEvents list change.");
			}

		}

		/// <summary>
		/// Method called when an new <c>TimeEvent</c> is created.
		/// </summary>
		/// <param name="aTimeEvent">The new <c>TimeEvent</c>.</param>
		protected virtual void HandleNewTE(TimeEvent aTimeEvent)
		{
			if (IsTimeEventVisible(aTimeEvent))
			{
				// A newly appended event is assumed to be the last entry in the array.
				ShowTimeEvent(thisDoc.itsTimeEventArray.Count - 1);
			}
		}

		/// <summary>
		/// Method called when an <c>TimeEvent</c> is removed from its events.
		/// </summary>
		/// <param name="aTimeEvent">The <c>TimeEvent</c> removed.</param>
		public virtual void HandleRemoveTE(TimeEvent aTimeEvent)
		{
			if (IsTimeEventVisible(aTimeEvent))
			{
				HideTimeEvent(thisDoc.itsTimeEventArray.IndexOf(aTimeEvent));
			}
		}

		/// <summary>
		/// Method called when all <c>TimeEvent</c> are deleted.
		/// </summary>
		protected virtual void HandleDeleteAllTE()
		{
			// Nothing is hidden when this graph was not displaying any time events.
			if (wantsTimeEventsVisible)
				HideAllTimeEvents();
		}

		
		/// <summary>
		/// Does nothing here.
		/// </summary>
		/// <param name="theTwoTE">The indexes of the two exchanged <c>TimeEvent</c>.</param>
		public virtual void ExchangeTwoTE(Point theTwoTE)
		{ }


		// ---------- TimeEvents (Gestures) management in the CGraph

		/// <summary>
		/// Returns whether the <c>CGraph</c> requires that <c>TimeEvants</c> (gestures) must be displayed.
		/// <returns><c>true</c> If the <c>CGraph</c> requires that <c>TimeEvants</c> (gestures) must be displayed.</returns>
		/// </summary>
		public bool wantsTimeEventsVisible
		{
			get
			{
				// Only the list's emptiness is checked here, not the Selected flags, so
				// ByCategories with all flags cleared still counts as wanting time events.
				return timeEventsDisplayedMode == TEsdisplayedMode.All || (timeEventsDisplayedMode == TEsdisplayedMode.ByCategories && selectedTEcategories != null && selectedTEcategories.Count > 0);
			}
		}

		/// <summary>
		/// Returns whether the <c>TimeEvent timeEvent</c> is allowed to be displayed or not according to this <c>CGraph</c>.
		/// </summary>
		/// <param name="timeEvent"><c>TimeEvent</c> - The <c>TimeEvent</c> to be tested.</param>
		/// <returns><c>true</c> If the <c>TimeEvent</c> is allowed to be displayed.</returns>
		protected bool IsTimeEventVisible(TimeEvent timeEvent)
		{
			// None always gives false. In ByCategories mode an event with no category is never
			// visible, and a matching category must also be selected.
			if (timeEventsDisplayedMode == TEsdisplayedMode.All)
				return true;

			if (timeEventsDisplayedMode == TEsdisplayedMode.ByCategories && selectedTEcategories != null)
			{
				for (int i = 0; i < selectedTEcategories.Count; i++)
				{
					if (selectedTEcategories[i].Selected && timeEvent.Category != null && selectedTEcategories[i].Equals(timeEvent.Category))
					{
						return true;
					}
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Gets/Sets the <c>TimeEvents'</c> way to be displayed.
		/// </summary>
		/// <value>A <c>TEsdisplayedMode</c>.</value>
		/// <returns>A <c>TEsdisplayedMode</c> corresponding to the <c>TimeEvents'</c> way (<c>All, ByCategories or None</c>) being displayed.</returns>
		public TEsdisplayedMode TimeEventsDisplayedMode
		{
			// Reading this property also rewrites the stored mode. None, or ByCategories with an
			// empty list, reads back as None. Otherwise, if every category is selected it reads
			// back as All, so ByCategories with all categories ticked becomes All. Otherwise a
			// non-empty list gives ByCategories. For example, mode ByCategories with categories {A
			// selected, B selected} returns All.
			get
			{
				if (timeEventsDisplayedMode == TEsdisplayedMode.None ||
					(timeEventsDisplayedMode == TEsdisplayedMode.ByCategories && selectedTEcategories.Count == 0))
				{
					timeEventsDisplayedMode = TEsdisplayedMode.None;
				}
				else if (TEcategoriesAllSelected)
				{
					timeEventsDisplayedMode = TEsdisplayedMode.All;
				}
				else if (selectedTEcategories != null && selectedTEcategories.Count > 0)
				{
					timeEventsDisplayedMode = TEsdisplayedMode.ByCategories;
				}
				else
				{
					timeEventsDisplayedMode = Preferences.Variables.TimeEventsDisplayedMode;
				}

				return timeEventsDisplayedMode;
			}
			// Assigning the current value does nothing, so no hide or show happens. Otherwise the
			// cursor is hidden before the time events change and set back to the current time
			// afterwards, so it is drawn again over the new display.
			set
			{
				if (timeEventsDisplayedMode == value)
					return;

				HideRetic();

				timeEventsDisplayedMode = value;

				switch (timeEventsDisplayedMode)
				{
					// None clears every category's Selected flag and All sets every flag. The mode
					// and the flags therefore stay consistent when the getter is read later.
					case TEsdisplayedMode.None:
						UnselectAllCategories(false);
						HideAllTimeEvents();
						break;
					case TEsdisplayedMode.All:
						UnselectAllCategories(true);
						ShowAllTimeEvents();
						break;
					case TEsdisplayedMode.ByCategories:
						ShowTimeEventsByCategory(false);
						break;
				}

				SetReticTime(GetReticTime());
			}
		}

		/// <summary>
		/// This is true for a null or empty list as well as when no flag is set, so it can be true
		/// at the same time as TEcategoriesAllSelected.
		/// </summary>
		public bool TEcategoriesNoneSelected
		{
			get
			{
				if (selectedTEcategories != null)
				{
					for (int i = 0; i < selectedTEcategories.Count; i++)
					{
						if (selectedTEcategories[i].Selected)
						{
							return false;
						}
					}
				}

				return true;
			}
		}
		/// <summary>
		/// An empty list counts as all selected, so a graph with no categories and mode All keeps
		/// All in the getter above.
		/// </summary>
		public bool TEcategoriesAllSelected
		{
			get
			{
				if (selectedTEcategories == null)
					return false;

				for (int i = 0; i < selectedTEcategories.Count; i++)
				{
					if (!selectedTEcategories[i].Selected)
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Updates the cache ( <c>selectedTEcategories </c> ) of <c>TimeEventСategory</c> event <c>TimeEvent</c> present in its <c>TimeEvents</c> (gestures).
		/// </summary>
		public void UpdateTEcategories()
		{
			// Categories found in the document are added if missing, and existing entries keep
			// their Selected state. Entries that are no longer in the document are only dropped
			// when the document has no categories at all, which clears the whole list.
			string[] categories = thisDoc.itsTimeEventArray.Categories;

			if (categories.Length == 0)
			{
				selectedTEcategories.Clear();
				return;
			}

			foreach (string catName in categories)
			{
				int i = 0;
				for (; i < selectedTEcategories.Count; i++)
				{
					if (selectedTEcategories[i].Equals(catName))
					{
						break;
					}
				}

				if (i >= selectedTEcategories.Count)
				{
					// A new category starts selected only when the preference mode is All.
					selectedTEcategories.Add(new TimeEventCategory(catName, Preferences.Variables.TimeEventsDisplayedMode == TEsdisplayedMode.All));
				}
			}
		}


		/// <summary>
		/// Every flag is set to a, so passing true selects all categories.
		/// </summary>
		private void UnselectAllCategories(bool a)
		{
			for (int i = 0; i < selectedTEcategories.Count; i++)
			{
				selectedTEcategories[i].Selected = a;
			}
		}
		public List<TimeEventCategory> SelectedTEcategories
		{
			get
			{
				return selectedTEcategories;
			}
		}

		/// <summary>
        /// Does show still selected <c>TimeEvents</c> (gestures).
        /// </summary>
		public virtual void ShowTimeEvents()
		{
			if (timeEventsDisplayedMode == TEsdisplayedMode.All)
			{
				ShowAllTimeEvents();
			}
			else if (timeEventsDisplayedMode == TEsdisplayedMode.ByCategories)
			{
				ShowTimeEventsByCategory(true);
			}
		}

		/// <summary>
		/// Hides all <c>TimeEvents</c> (gestures).
		/// </summary>
		public void HideAllTimeEvents()
		{
			for (int i = 0; i < thisDoc.itsTimeEventArray.Count; i++)
			{
				HideTimeEvent(i);
			}
		}

		private void ShowAllTimeEvents()
		{
			for (int i = 0; i < thisDoc.itsTimeEventArray.Count; i++)
			{
				ShowTimeEvent(i);
			}
		}

		/// <summary>
		/// Shows <c>TimeEvent</c> (gestures) selected by category or hides it depending on <c>onlyShow</c>.
		/// </summary>
		/// <param name="onlyShow"><c>true</c> for only showing <c>TimeEvent</c> categories selected, <c>false</c> for also hiding those not selected.</param>
		public virtual void ShowTimeEventsByCategory(bool onlyShow = false)
		{
			// Time events whose category is null or not in the list are left as they are. With
			// onlyShow true, events of unselected categories are not hidden either. The mode is
			// set directly at the end, bypassing the property setter, so the cursor is not hidden
			// or reset here.
			for (int i = 0; i < thisDoc.itsTimeEventArray.Count; i++)
			{
				for (int j = 0; j < selectedTEcategories.Count; j++)
				{
					if (thisDoc.itsTimeEventArray[i].Category != null && selectedTEcategories[j].Equals(thisDoc.itsTimeEventArray[i].Category))
					{
						if (selectedTEcategories[j].Selected)
							ShowTimeEvent(i);
						else if (!onlyShow)
							HideTimeEvent(i);
						break;
					}
				}
			}

			timeEventsDisplayedMode = TEsdisplayedMode.ByCategories;
		}

		/// <summary>
        /// Dummy method - Hides the <c>TimeEvent</c> number <c>TimeEventNumber</c>.
        /// </summary>
        /// <param name="TimeEventNumber">The <c>TimeEvent</c> to hide.</param>
		public virtual void HideTimeEvent(int TimeEventNumber)
		{
        }

        /// <summary>
        /// Dummy method - Shows the <c>TimeEvent</c> number <c>TimeEventNumber</c>.
        /// </summary>
        /// <param name="TimeEventNumber">The <c>TimeEvent</c> to show.</param>
		public virtual void ShowTimeEvent(int TimeEventNumber)
		{
        }

        /// <summary>
        /// Returns the time of the last selected <c>TimeEvent</c> (gestures).
        /// </summary>
        /// <returns><c>float</c> The time of the last selected <c>TimeEvent</c> (gestures) otherwise (-1).</returns>
		public virtual float GetCurrTimeEventTime()
		{
			if (currTimeEventNumber > 0)
				return thisDoc.itsTimeEventArray[currTimeEventNumber].GetTime();
			else
				return -1;
		}

        /// <summary>
        /// Refreshs the <c>TimeEvent</c> (gestures) number <c>TimeEventNumber</c>.
        /// </summary>
        /// <param name="TimeEventNumber"><c>int</c> The index of <c>TimeEvent</c> (gestures) to refresh.</param>
		public virtual void RefreshTimeEvent(int TimeEventNumber)
		{
			// Hiding then showing redraws the event in place. Events this graph filters out are
			// not touched. The index must be valid in the document's array.
			if (IsTimeEventVisible(thisDoc.itsTimeEventArray[TimeEventNumber]))
			{
				HideTimeEvent(TimeEventNumber);
				ShowTimeEvent(TimeEventNumber);
			}
		}

        /// <summary>
        /// Dummy method - Refreshs the <c>TimeEvent</c> (gestures) number <c>TimeEventNumber</c> by moving it.
        /// </summary>
        /// <param name="TimeEventNumber"><c>int</c> The index of <c>TimeEvent</c> (gestures) to refresh.</param>
		public virtual void RefreshTimeEventPos(int TimeEventNumber)
		{
        }

		/// <summary>
		/// Dummy method - Returns the index of the <c>TimeEvent</c> (gestures) under the point <c>where</c>.
		/// </summary>
		/// <param name="where"><c>Point</c> The coordinates to test.</param>
		/// <returns><c>int</c> Always (-1) here.</returns>
		public virtual int IsPointOnTimeEvent(Point where)
		{
			return -1;
        }

        /// <summary>
        /// Dummy method - Moves the <c>TimeEvent</c> (gestures) to the coordinates <c>where</c>.
        /// </summary>
        /// <param name="TimeEventNumber"><c>int</c> The index of <c>TimeEvent</c> (gestures) to move.</param>
        /// <param name="where"><c>Point</c> The coordinates where to move.</param>
		public virtual void SetTimeEventPos(int TimeEventNumber, Point where)
		{
        }

        /// <summary>
        /// Dummy method - Ends the movebility of <c>TimeEvent</c> (gestures) <c>TimeEventNumber</c>.
        /// </summary>
        /// <param name="TimeEventNumber"><c>int</c> The index of <c>TimeEvent</c> (gestures) to stop moving.</param>
		public virtual void SetTimeEventEndPos(int TimeEventNumber)
		{
        }

        /// <summary>
        /// Dummy method - Inits the creation of a new <c>TimeEvent</c> (gesture) for its container.
        /// </summary>
		public virtual void NewTimeEvent()
		{
        }

		// ---------- Variables management in the CGraph

		/// <summary>
		/// Applies the change of a variable definition to the variables contained in this graph.
		/// </summary>
		/// <param name="oldVar">The variable before the change.</param>
		/// <param name="modifiedVar">The variable after the change.</param>
		public virtual void UpdateOnVarDefChanges(CVariable oldVar, CVariable modifiedVar)
		{ }

		// ---------- Context Menu management for the CGraph

		/// <summary>
		/// Fills the <c>ContextMenu</c> related to the position <c>cursorPosition</c> of the cursor when called by this CGraph.
		/// </summary>
		/// <param name="menu">The <c>ContextMenu</c> to fill.</param>
		/// <param name="cursorPosition">The position of the cursor when the contexMenu will show</param>
		public virtual void BuildContextMenu(ContextMenuStrip menu, Point cursorPosition)
		{
			// Clearing first means each opening starts from an empty menu. The cursor position is
			// not used at this level.
			menu.Items.Clear();
			BuildContextMenu(menu);
		}

		/// <summary>
		/// Fills the <c>ContextMenu</c> when called by this CGraph.
		/// </summary>
		/// <param name="menu">The <c>ContextMenu</c> to fill.</param>
		public virtual void BuildContextMenu(ContextMenuStrip menu)
		{
			menu.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem mMenu = new ToolStripMenuItem(Utilities.GetString(CategoryMess.PVG,"74"));
			mMenu.Image = Properties.Resources.InfoCatImage;
			// The item is added disabled.
			mMenu.Enabled = false;
			mMenu.Click += miGraph_Click;
			menu.Items.Add(mMenu);
		}

		private void miGraph_Click(object sender, EventArgs e)
		{
		}

	}
}
