/*
 * Base class for curve graphs. It keeps a list of variable names and resolves them against the
 * document's source variable table into private copies for drawing. It subscribes to each source's
 * ObjectChange, so a change to any source repaints the curve. It also supplies shared helpers for
 * axes, graduations, marks, the reticle, time events, the value pane, legends and the variable
 * context menu. A full rebuild runs TotalRedraw, then CleanUpUse(true), UpdateGraphDef,
 * BuildVarList, DoBeforeDrawing and Draw; MinorRedraw skips the rebuild. The reticle and mark
 * hooks here are empty or report no hit, so those parts of mouse handling act only in subclasses
 * that override them.
 */
#pragma warning disable

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;

using Ralralin.Pref;

using Ralralin.Utility_classes;
using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Document_Forms.Graph_Forms;
using Ralralin.Time_Events;

namespace Ralralin.DocClasses.Graph_Classes
{
	/// <summary>
	/// Classe mère de tous les types de graphes (2-3D, etc.)
	/// </summary>
	public class CCurve : CGraph
	{
		/// <summary>
		/// Sample label measured with gradFont in p_axe_y to size the column reserved for Y
		/// graduation labels; only its drawn width is used.
		/// </summary>
		public const string kGradGabarit = "88.888";
		
		/// <summary>
		/// Curve whose name and variable names UpdateGraphDef copies; both constructors set it to
		/// this curve, so by default a rebuild re-reads the curve's own definition.
		/// </summary>
		protected CCurve srcGraph;

		public StringCollection itsVarNameList;		// la liste des noms des variables

		protected CVarArray itsSourceVarList;		// la liste des variable sources (package de def. max) dont proviennent les variables itsVarList
		/// <summary>
		/// Holds the copies made by srcVar.Copy() in BuildVarList, in the order their names
		/// resolved; the source objects go to itsSourceViewedVarList at the same index.
		/// </summary>
		protected CVarArray itsVarList;				// la liste des variables
		protected CVarArray itsSourceViewedVarList;	// la liste des variable sources affichées
		
		protected ArrayList itsVarLegendList;
		protected CVarValue itsVarValuePane;
		
		private bool retroDestruct = false;
		/// <summary>
		/// One handler per entry of itsVarList, at the same index; StopObservingObjectChange relies
		/// on this pairing to detach from the right source. Null when nothing is subscribed.
		/// </summary>
		protected Handler_ObjectChange[] theObjectChange_Handlers;
		
		/// <summary>
		/// Cached sample indices of the time window bounds; iFin below 0 means not yet computed,
		/// and SetTimeWindow resets both to -1.
		/// </summary>
		protected int iDebut, iFin;	// pour accélerer is_in_time_window()
		
		// pour la gestion des marqueurs et du réticule
		protected bool PrintIsRunning;			// vrai si en mode impression
		/// <summary>
		/// Length of MarkIndex; nbMark counts the marks in use, up to this value.
		/// </summary>
		public const int kMaxNbMark = 2;
		protected int nbMark;					// nombre de marqueurs disponibles
		protected int nuMark;					// numero du marqueur déplaçable
		protected int lastMarkMoved;			// indice du dernier marqueur déplacé
		protected int[] MarkIndex;              // liste des index où se trouvent les marqueurs
		protected bool reticSelected;			// true si le réticule est sélectionné
		
		protected Pen blackPen;
		protected Pen markPen;
		protected Brush blackBrush;
		protected Font gradFont;
		protected Font TETitleFont;
		
		protected static Color reticColor = Color.Black;
		protected static Color markColor = Color.FromArgb(0,255,255);
		protected static Color TEColor = Color.FromArgb(255,0,255);

		// les objets uniques de tracés
		protected Bitmap reticBM;
		
		/// <summary>
		/// kTEDiameter (10 pixels) is the stem length of the P and Q time-event shapes in
		/// DrawTimeEvent.
		/// </summary>
		protected const int kTERadius = 5;
		protected const int kTEDiameter = 2 * kTERadius;

		/// <summary>
		/// constructeur par défaut
		/// </summary>
		public CCurve() : base ()
		{
			nuMark = -1;
			MarkIndex = new int[CCurve.kMaxNbMark];
			// Unlike the document constructor, this one leaves itsVarNameList and the variable
			// arrays null.
			inUse = PrintIsRunning = false;
			srcGraph = this;
		}

		/// <summary>
		/// constructeur
		/// </summary>
		/// <param name="aDoc"></param>
		public CCurve(CDocument aDoc) : base(aDoc)
		{
			nuMark = -1;
			MarkIndex = new int[CCurve.kMaxNbMark];
			inUse = PrintIsRunning = false;
			srcGraph = this;

			// Starts with an empty name list and empty arrays; itsVarList gets content only once
			// BuildVarList runs.
			itsVarNameList = new StringCollection();
			itsSourceVarList = thisDoc.tabvar;
			itsVarList = new CVarArray(thisDoc);
			itsSourceViewedVarList = new CVarArray(thisDoc);
		}

		public override void CleanDrawingObjects()
		{
			base.CleanDrawingObjects();
			// Each object is set to null after disposal, so a repeated call disposes nothing twice
			// and DoBeforeDrawing can create them again.
			if(TETitleFont != null) { TETitleFont.Dispose(); TETitleFont = null; }
			if(gradFont != null) { gradFont.Dispose(); gradFont = null; }
			if(blackPen != null) { blackPen.Dispose(); blackPen = null; }
			if(blackBrush != null) { blackBrush.Dispose(); blackBrush = null; }
			if(markPen != null) { markPen.Dispose(); markPen = null; }
		}

		public override void Copy(CGraph aGraph)
		{
			// The cast throws InvalidCastException when aGraph is not a CCurve; the array is sized
			// from the source names before base.Copy runs.
			CCurve srcCurve = (CCurve)aGraph;
			String[] nameList = new String[srcCurve.itsVarNameList.Count];
			base.Copy(aGraph);
			// Detaches this curve's current handlers while its own lists are still in place, since
			// the lines below replace them with the source curve's.
			StopObservingObjectChange();
			// The variable lists and the handler array are taken by reference, so both curves
			// share them; only the names are duplicated into this curve's own StringCollection.
			itsSourceVarList = srcCurve.itsSourceVarList;
			theObjectChange_Handlers = srcCurve.theObjectChange_Handlers;
			itsVarList = srcCurve.itsVarList;
			itsSourceViewedVarList = srcCurve.itsSourceViewedVarList;
			// Copying into an array first keeps this correct even when aGraph is this curve,
			// because Clear would otherwise empty the list being read.
			srcCurve.itsVarNameList.CopyTo(nameList, 0);
			itsVarNameList.Clear();
			itsVarNameList.AddRange(nameList);
		}

		#region Variables
		public virtual void UpdateGraphDef()
		{
			CCurve aCurve;
			String[] nameList = null;

			// srcGraph is usually this curve, so the names go through an array first; clearing
			// itsVarNameList directly would wipe the source before AddRange reads it.
			if(srcGraph != null)
			{
				aCurve = srcGraph;
				Name = String.Copy(aCurve.Name);
				nameList = new String[aCurve.itsVarNameList.Count];
				aCurve.itsVarNameList.CopyTo(nameList, 0);
				
				itsVarNameList.Clear();
				itsVarNameList.AddRange(nameList);
				
				// The old lists and legends are emptied here; BuildVarList then allocates new
				// arrays and subscribes to the sources again.
				itsVarList.Purge();
				itsSourceViewedVarList.Clear();
				if(itsVarLegendList != null) itsVarLegendList.Clear();
				BuildVarList();
			}
		}

		public virtual void UpdateVarValuePane(CVariable aVariable)
		{
			// Only a variable held in itsVarList is refreshed; a variable from another graph
			// leaves the pane untouched.
			if(itsVarValuePane != null && itsVarList.Contains(aVariable))
				itsVarValuePane.UpdateVarField(aVariable);
		}

		public virtual void UpdateVarDef(CVariable aVariable)
		{
		}
		
		public override void CleanUpUse(bool clearDependencies)
		{
			base.CleanUpUse(clearDependencies);
			inUse = false;
			// DisposeLastVarLegends(0) empties the legend list, then each copy gives up its data
			// use through SetUpUse(false).
			DisposeLastVarLegends(0);
			for (int i=0;i<itsVarList.Count;i++) // purge les variables de leurs données
				itsVarList[i].SetUpUse(false);
			// With clearDependencies the ObjectChange subscriptions are dropped too, and the
			// handler array becomes null, so the next BuildVarList has nothing to detach.
			if (clearDependencies) StopObservingObjectChange();
		}
		
		private void StopObservingObjectChange()
		{
			// Each copy's source is looked up again by name and the handler stored at the same
			// index is removed; a source no longer found in the table is skipped.
			for (int i=0;i<itsVarList.Count;i++)
			{
				CVariable v = itsSourceVarList.GetVarByName(itsVarList[i].GetName());
				if (v!=null)
				{
					if (v.ObjectChange!=null && theObjectChange_Handlers[i]!=null)
						v.ObjectChange -= theObjectChange_Handlers[i];
				}
			}
			theObjectChange_Handlers = null;
		}

		/// <summary>
		/// Stores the pane refreshed by UpdateVarValuePane, ReactOnVarChange and the redraw
		/// methods, then registers this curve with it.
		/// </summary>
		public void SetItsVarValuePane(CVarValue aVarValuePane)
		{
			itsVarValuePane = aVarValuePane;
			itsVarValuePane.RegisterCurve(this);
		}
		
		/// <summary>
		/// Subscribed to each source variable in BuildVarList. A change refreshes the pane field,
		/// takes a new Graphics from the container into currGraphics, clears it to the background
		/// colour, then redraws the curves and the movable items on top.
		/// </summary>
		protected virtual void ReactOnVarChange(CVariable varProvider, int reason, Object info)
		{
			if (itsVarValuePane != null) itsVarValuePane.UpdateVarField(varProvider);
			currGraphics = itsContainer.CreateGraphics();
			currGraphics.Clear(itsContainer.BackColor);
			Draw();
			ShowMovables();
		}

		public bool RetroDestruct
		{
			get { return retroDestruct; }
			set { retroDestruct = value; }
		}
		
		/// <summary>
		/// Destruction rétrograde des variables
		/// </summary>
		public void DoRetroDestruct()
		{
			// Nothing happens unless RetroDestruct was set to true.
			if(retroDestruct)
			{
				foreach(CVariable aVariable in itsVarList)
				{
					CVariable srcVar = itsSourceVarList.GetVarByName(aVariable.GetName());
					if(srcVar != null)
					{
						// A source is removed only when IsVariableInUse reports zero, so variables
						// still used elsewhere stay in the table.
						if(srcVar.IsVariableInUse() == 0) itsSourceVarList.Remove(srcVar);
					}
				}
			}
		}

		/// <summary>
		/// Autoshow destruction rétrograde des variables
		/// </summary>
		public void CleanAutoShowCurve()
		{
			foreach(CVariable aVariable in itsVarList)
			{
				CVariable srcVar = itsSourceVarList.GetVarByName(aVariable.GetName());
				if(srcVar != null)
				{
					// Clears only links that point at this curve; variables auto-shown in other
					// curves keep their link.
					if(srcVar.AutoShowCurve == this) srcVar.AutoShowCurve = null;
				}
			}
		}
		
		/// <summary>
		/// Décrémentation de la variable source correspondant à chaque variable de itsVarList.
		/// </summary>
		public void DecrementVarUsage()
		{
			foreach(CVariable aVariable in itsVarList)
			{
				CVariable srcVar = itsSourceVarList.GetVarByName(aVariable.GetName());
				if(srcVar != null)
				{
					// The source gives up one use first; only if IsVariableInUse then reports zero
					// is it removed from the source table.
					srcVar.SetUpUse(false);
					if (srcVar.IsVariableInUse() == 0)
						itsSourceVarList.Remove(srcVar);
				}
			}
		}

		public CVarArray SrcVariableList
		{
			get { return itsSourceVarList; }
			set { itsSourceVarList = value; }
		}
		
		/// <summary>
		/// Construction des variables à partir des noms en tenant compte qu'il peut y avoir des variables XY
		/// </summary>
		protected virtual void BuildVarList()
		{
			// Falls back to the document table when SrcVariableList was set to null.
			if(itsSourceVarList == null) itsSourceVarList = thisDoc.tabvar;
			
			int theNbVar = itsVarNameList.Count;
			CVariable srcVar, destVar;

			// Detaches from the previous sources before the handler array is replaced; otherwise
			// the old handlers would stay attached and keep calling ReactOnVarChange.
			if(theObjectChange_Handlers != null) StopObservingObjectChange();
			
			// Sized to the name count but filled compactly by nbVar, so trailing entries stay null
			// when names are missing. Example: names {A, B, C} with B unknown give itsVarList
			// [copy of A, copy of C] and handlers [hA, hC, null].
			theObjectChange_Handlers = new Handler_ObjectChange[theNbVar];
			itsVarList = new CVarArray(thisDoc);
			itsSourceViewedVarList = new CVarArray(thisDoc);

			int nbVar, i;
			for(nbVar = 0, i = 0; i < theNbVar; i++)
			{
				srcVar = itsSourceVarList.GetVarByName(itsVarNameList[i]);
				if(srcVar != null)
				{
					// The source is prepared before it is copied, so the copy starts from the
					// prepared state; the curve draws the copy but listens to the source.
					srcVar.PrepareBeforeUsing();
                    destVar = srcVar.Copy();
					itsVarList.Add(destVar);
					itsSourceViewedVarList.Add(srcVar);
					theObjectChange_Handlers[nbVar] = new Handler_ObjectChange(ReactOnVarChange);
					srcVar.ObjectChange += theObjectChange_Handlers[nbVar];
					nbVar++;
				}
			}
			// An empty or fully unresolved name list is an error, and the exception reaches the
			// caller, for example through TotalRedraw and UpdateGraphDef.
			if(nbVar == 0) throw new Exception("[CCurve.cs][BuildVarList] No variable found for the curve.");
		}

		/// <summary>
		/// Construction de la liste des noms de variables à partir d'une liste de variables CVariable.
		/// </summary>
		/// <param name="aVarList">la liste des variables</param>
		public virtual void BuildVarNameList(CVarArray aVarList)
		{
			// Only the names are replaced; itsVarList changes once BuildVarList or UpdateGraphDef
			// runs.
			itsVarNameList.Clear();
			for(int i = 0; i < aVarList.Count; i++)
				itsVarNameList.Add(aVarList[i].GetName());
		}
		
		public virtual void BuildVarLegendList()
		{
			// Adds a CVarLegendText, owned by the container's form, for each variable index
			// without one, then trims legends beyond the variable count. Existing legends keep
			// their index. Example: 3 legends and 2 variables leave 2 legends.
			if(itsVarLegendList == null) itsVarLegendList = new ArrayList();
			if(itsVarLegendList != null)
			{
				int nbVar = itsVarList.Count;
				for(int i = 0; i < nbVar; i++)
				{
					if(itsVarLegendList.Count <= i)
					{
						CVarLegendText aLegend = new CVarLegendText(itsContainer.FindForm());
						if(aLegend != null) itsVarLegendList.Add(aLegend);
					}
				}
				DisposeLastVarLegends(nbVar);
			}
		}
		
		protected void DisposeLastVarLegends(int after)
		{
			if(itsVarLegendList != null)
			{
				// Walks from the end down to index after, so after = 0 empties the list and after
				// = Count removes nothing; entries are only taken out of the list.
				for(int i = itsVarLegendList.Count - 1; i >= after; i--)
				{
					CVarLegendText aLegend = (CVarLegendText)itsVarLegendList[i];
					itsVarLegendList.Remove(aLegend);
				}
			}
		}
		#endregion

		#region Tracé
		/// <summary>
		/// Méthode générale de tracé
		/// </summary>
		public virtual void TotalRedraw()
		{
			// The value pane is hidden during the rebuild and shown again only if it was visible
			// before.
			bool wasShown = false;
			
			if(itsVarValuePane != null)
			{
				wasShown = itsVarValuePane.Visible;
				if(wasShown) itsVarValuePane.Hide();
			}
			
			// Order matters: CleanUpUse(true) drops data use and subscriptions, then
			// UpdateGraphDef rebuilds copies and subscriptions from srcGraph, and DoBeforeDrawing
			// recreates pens and fonts. Only after that can the pane rebuild its fields from the
			// new list.
			CleanUpUse(true);
			UpdateGraphDef();
			DoBeforeDrawing();
			
			if(itsVarValuePane != null)
			{
				itsVarValuePane.ReBuildFields(null);
				itsVarValuePane.UpdateValues(-1, false);
				if(wasShown) itsVarValuePane.Show();
			}
			
			Draw();
		}

		/// <summary>
		/// Méthode générale de tracé immédiat
		/// </summary>
		public virtual void MinorRedraw()
		{
			// Keeps the current variables and subscriptions; only the drawing objects, the pane
			// fields and the cleared surface are renewed before Draw.
			DoBeforeDrawing();
			
			if(itsVarValuePane != null)
			{
				itsVarValuePane.ReBuildFields(null);
				itsVarValuePane.UpdateValues(-1, false);
				if(itsVarValuePane != null && itsVarValuePane.Visible) itsVarValuePane.Show();
			}
			
			// The Graphics returned by itsContainer.Clear becomes currGraphics, which Draw and the
			// helpers below paint on.
			currGraphics = itsContainer.Clear();
			Draw();
		}
		
		/// <summary>
		/// Méthode générale à appeler avant un tracé
		/// </summary>
		public override void DoBeforeDrawing()
		{
			base.DoBeforeDrawing();

			// New pens, brush and fonts are created on each call; CleanDrawingObjects is where
			// they are disposed.
			blackPen = new Pen(Color.Black, 1f);
			markPen = new Pen(Color.Red, 1f);
			blackBrush = new SolidBrush(Color.Black);
			gradFont = new Font("Microsoft Sans Serif", 10);
			TETitleFont = new Font("Microsoft Sans Serif", 10);
			
			// Each drawing pass starts with no marks in use and none being dragged.
			nbMark = 0; nuMark = -1;
		}
		#endregion
		
		/* OUTILS -----------------------------------------------------------------------------*/
		#region Outils
		/// <summary>
		/// Prépare une variable à être tracée sur le graphe
		/// </summary>
		/// <param name="theVariable">variable concernée</param>
		/// <param name="P">ordonnée du point de départ</param>
		/// <param name="D">dimension du graphe</param>
		protected virtual void PrepareVar(CVariable theVariable, int P, int D)
		{
			// Runs InitVar first. A data use is taken only while inUse is false. prepvar then
			// turns P and D into dx and dy, which g_ech1 consumes, and g_ech3 runs last.
			theVariable.InitVar();
			
			if(! inUse) theVariable.SetUpUse(true); // Cela garantit que la variable possède des données
			int dx, dy;
			theVariable.prepvar(P, D, out dx, out dy);
			theVariable.g_ech1(dx, dy);
			theVariable.g_ech3();
		}

		public virtual void DrawAxes(int P, int D)
		{
		}
		
		public virtual void TRAGRAPH(int P, int D)
		{
			
		}

		/// <summary>
		/// calcule les modifications liées aux graduations et titres
		/// </summary>
		protected void p_axe_x(ref Rectangle CurveZone, int theCrossMethod)
		{
			// Shrinks the curve zone to leave room for the X graduations. Example with a font
			// height of 16: case 0 takes 25 pixels off Height; case 1 takes 23 + 8 = 31 and moves
			// Y down 23; case 2 takes 18 and moves Y down 9. Other values leave the zone
			// unchanged.
			int theF = gradFont.Height;
			int theX = 5 + theF + 2 + 2;
			
			switch(theCrossMethod)
			{
				case 0:	// croix centrée
					theX = 5 + theF + 2 + 2;
					CurveZone.Height -= theX;
					break;
					
				case 1:	// à droite
					theX = 5 + theF + 2; 	// la croix est à droite
					CurveZone.Height -= theX + theF/2;	
					CurveZone.Y += theX;
					break;
					
				case 2:	// à gauche
					theX = theF + 2; 		// la croix est à gauche
					CurveZone.Height -= theX;				// on raccoure
					CurveZone.Y += theX/2;					// on décale basralt
					break;
			}
		}
		
		protected void p_axe_y(ref Rectangle CurveZone, int theCrossMethod)
		{
			int theX;
			// Half the font height, rounded, is taken off the top so the highest label is not
			// clipped. theX is the measured label width plus 4. With a width of 40 (theX = 44),
			// case 0 moves X by 49 and narrows by 5 + 44 + 22 = 71; case 1 narrows by 49; case 2
			// moves X by 22 and narrows by 44.
			int cY = (int)(gradFont.GetHeight() / 2.0F + 0.5);
			CurveZone.Y += cY;
			CurveZone.Height -= cY;
			theX = (int)(currGraphics.MeasureString(CCurve.kGradGabarit, gradFont).Width + 2 + 2);
			switch(theCrossMethod)
			{
				case 0:	// croix centrée
					CurveZone.X += 5 + theX;
					CurveZone.Width -= 5 + theX + theX/2;
					break;
					
				case 1:	// à droite
					theX = 5 + theX;
					CurveZone.Width -= theX;	
					break;
					
				case 2:	// à gauche
					CurveZone.X += theX/2;					// on décale basralt
					CurveZone.Width -= theX;				// on raccoure
					break;
			}
		}
		
		protected int t_axe_y2(Rectangle CurveZone, CVariable theVariable, int x_axe_Y, int dx_grad_Y, int xBaseText)
		{
			// The axis line is always drawn, even when no graduation step can be fixed.
			currGraphics.DrawLine(blackPen, x_axe_Y, CurveZone.Top, x_axe_Y, CurveZone.Bottom);
			//
			double newPas;	// le nouvel écart entre les graduations
			int newFactor;
			int newPrec;
			
			if(FixGradStep(theVariable, out newPas, out newFactor, out newPrec, kGraduations.NbGrad_Y) == false)
				return newFactor;
			
			int theX;
			int theY;
			int cY = (int)gradFont.GetHeight() / 2;
			
			double mini = theVariable.mini;
			double maxi = theVariable.maxi;
			
			// A fresh NumberFormatInfo is culture-independent, so labels use '.' as decimal
			// separator whatever the system settings.
			NumberFormatInfo nbFormat = new NumberFormatInfo();
			nbFormat.NumberDecimalDigits = newPrec;
			
			// dessin des graduations
			theX = x_axe_Y + dx_grad_Y;		// l'abscisse de depart de la graduation
			
			double g;
			// Ticks go from mini upward by newPas while g stays at or below maxi; y = Dy − (g −
			// mini)·Hy puts mini at Dy and larger values higher. Each label is g divided by
			// newFactor. Example: mini 0, maxi 10, step 2.5 gives ticks at 0, 2.5, 5, 7.5 and 10.
			for(g = mini; maxi >= g; g += newPas)
			{
				theY = theVariable.Dy - (int)((g - mini) * theVariable.Hy);
				currGraphics.DrawLine(blackPen, x_axe_Y, theY, theX, theY);
				String theS = "" + ((double)g / newFactor).ToString("f", nbFormat);
				currGraphics.DrawString(theS, gradFont, blackBrush, xBaseText, theY - cY);
			}
			//
			return newFactor;
		}

		/// <summary>
		/// Outputs the tick step (pas), a divisor for label values (n2) and the label decimals (d).
		/// Returns false with n2 = d = 1 and pas = 0 when the variable is not Ready or the
		/// automatic range gives NaN. It also returns false with n2 = d = 1 when the chosen step is
		/// 0.
		/// </summary>
		protected bool FixGradStep(CVariable theVariable, out double pas, out int n2, out int d, int NbGrad)
		{
			if(! theVariable.Ready) {n2 = d = 1; pas = 0; return false;}

			if(theVariable.YAutomatic)
			{
				// In automatic mode the bounds are nudged inward by 0.000005 and rounded to 5
				// decimals before the range is split into NbGrad steps. That computed step is used
				// only when AutoScaleFull is on; otherwise YGraduation applies.
				double mini = Math.Round(theVariable.mini + 0.000005, 5);
				double maxi = Math.Round(theVariable.maxi - 0.000005, 5);
				double tmpPas = (maxi - mini) / NbGrad;
				if(double.IsNaN(tmpPas)) { n2 = d = 1; pas = 0; return false; }
				if(Preferences.Variables.AutoScaleFull)
					pas = tmpPas;
				else
					pas = theVariable.YGraduation;
			}
			else
				pas = theVariable.YGraduation;

			if(pas == 0) {n2 = d = 1; return false;}

			// ajustement des grandeurs
			NumberFormatInfo nbFormat = new NumberFormatInfo();
			// Decimals follow the longest of mini and maxi printed with 4 decimals. A length of 11
			// or more gives d = 0, 10 gives 1, 8 or 9 gives 3, shorter keeps 4. Example:
			// "123.4567" (8) gives 3, "12.3456" (7) gives 4.
			nbFormat.NumberDecimalDigits = d = 4;
			
			String s1 = theVariable.mini.ToString("f", nbFormat), s2 = theVariable.maxi.ToString("f", nbFormat);
			int n1;
			// n2 briefly holds a string length here and is overwritten with the label divisor
			// below.
			n1 = s1.Length; n2 = s2.Length;
			if(n2 > n1) n1 = n2;
			
			if(n1 >= 11) d = 0;
			else if(n1 >= 10) d = 1;
			else if(n1 >= 8) d = 3;
			
			// The divisor keeps labels short for large values. Example: maxi 123456.7 gives
			// floor(log10) = 5 and 10^(5−4) = 10. Otherwise, mini −25000 gives floor(log10 25000)
			// = 4 and 10^(4−3) = 10. Anything else gives 1.
			if(theVariable.maxi >= 100000) 
			{
				n2 = (int)Math.Log10((double)theVariable.maxi);
				n2 = (int)Math.Pow(10, n2 - 4);
			}
			else if(theVariable.mini < -10000)
			{
				n2 = (int)Math.Log10((double)-theVariable.mini);
				n2 = (int)Math.Pow(10, n2 - 3);
			}
			else n2 = 1;
			return true;
		}
		#endregion
		
		/* MANIPULATIONS ---------------------------------------------------------------------*/
		#region Manipulations
				#region Doubleclick
		public override bool OnDoubleClick(Point where)
		{
        	// Offers the click to each legend in order and stops at the first that handles it;
        	// with no legend list nothing is handled.
        	bool result = false;
			if(itsVarLegendList != null)
			{
				for(int i = 0; i < itsVarLegendList.Count && result == false; i++)
	        	{
	        		CVarLegendText aLegend = (CVarLegendText)itsVarLegendList[i];
	        		result = aLegend.OnDoubleClick(where);
	        	}
	        	return result;
			}
			return false;
		}
		
		public virtual CVarLegendText GetVarLegend(Point where)
		{
			if(itsVarLegendList != null)
			{
				int nbVar = 0;
				// Returns the first legend whose Bounds contain the point, or null when none does
				// or no legend list exists.
				while(nbVar < itsVarLegendList.Count && ! (((CVarLegendText)itsVarLegendList[nbVar]).Bounds.Contains(where)))
					nbVar++;
				if(nbVar < itsVarLegendList.Count)
					return (CVarLegendText)itsVarLegendList[nbVar];
	        	return null;
			}
			return null;
		}
		#endregion
		
		#region Mouse
		/// <summary>
		/// Gestion de l'appui longeur de la souris
		/// </summary>
		/// <param name="mousePos">position de la souris en coordonnées écran</param>
		public override void MouseDown(Point mousePos)
		{
			// Hits are tested in priority order: reticle, then a mark, then a time event; the
			// first hit decides what the following MouseMove calls drag.
			if(IsPointOnRetic(mousePos)) { reticSelected = true; return; }

			if((nuMark = IsPointOnMark(mousePos)) >= 0)
			{
				// A mark hit moves the document time to the mark's sample on the first variable,
				// and nuMark keeps the mark number for the drag.
				SetAndShowCurrentImage(GetMarkIndex(nuMark), itsVarList[0]);
				return;
			}
			// Dans ce cas ce sera traité par le gestionnaire des time-events
			if(wantsTimeEventsVisible && IsPointOnTimeEvent(mousePos) >= 0)
			{
				TimeEvent theTE = thisDoc.itsTimeEventArray[TEPointed];
				if(IsTimeEventVisible(theTE))
					SetAndShowCurrentTime(theTE.GetTime(), theTE);
			}
		}
		
		/// <summary>
		/// Gestion du mouvement de la souris
		/// </summary>
		/// <param name="mousePos">position de la souris en coordonnées écran</param>
		public override void MouseMove(Point mousePos)
		{
			// Drags whichever item MouseDown selected: the reticle first, then a pointed time
			// event, then a mark.
			if(reticSelected)
			{
				SetReticPos(mousePos);
				return;
			}
			if(TEPointed >= 0) { SetTimeEventPos(TEPointed, mousePos); return; }
			if(nuMark >= 0) SetMarkPos(mousePos);
		}
		
		/// <summary>
		/// Gestion de l'arrêt d'appui de la souris
		/// </summary>
		/// <param name="mousePos">position de la souris en coordonnées écran</param>
		public override void MouseUp(Point mousePos)
		{
			// Finishes a time-event or mark drag, then clears every selection so later moves drag
			// nothing.
			if(TEPointed >= 0) SetTimeEventEndPos(TEPointed);
			else if(nuMark >= 0) SetMarkEndPos(mousePos);
			reticSelected = false;
			TEPointed = nuMark = -1;
		}
		#endregion

				#region Moveables
		/// <summary>
		/// Initialisation de l'affichage des objets mobiles
		/// </summary>
		public override void InitMoveables()
		{
			// Clears the marks and drops the reticle bitmap, so both start fresh.
			base.InitMoveables();
			ResetMarks();
			reticBM = null;
		}

		/// <summary>
		/// Affiche les éléments déplaçables
		/// </summary>
		public override void ShowMovables()
		{
			// Shows the reticle, then time events, then marks; HideMovables hides them in the same
			// order.
			ShowRetic();
			ShowTimeEvents();
			ShowAllMarks();
		}
		
		/// <summary>
		/// Cacher les éléments déplaçables
		/// </summary>
		public override void HideMovables()
		{
			HideRetic();
			HideAllTimeEvents();
			HideAllMarks();
		}
		
		protected virtual void SetAndShowCurrentTime(double time, object timeSrcObj)
		{
			thisDoc.SetCurrentTime(time, timeSrcObj);
		}

		protected virtual void SetAndShowCurrentImage(int index, CVariable aVariable)
		{
			// Converts the sample index to a time through cEchTim and passes this curve as the
			// time source.
			thisDoc.SetCurrentTime(aVariable.cEchTim(index), this);
		}
		
		public override void UpdateCurrentTime(double CurrentTime, object timeSrcObj)
		{
			// External time changes are ignored while the user drags the reticle, a mark or a time
			// event. A TimeEvent source only refreshes that event's position; any other source
			// moves the reticle to the new time.
			if(!reticSelected && nuMark < 0 && TEPointed < 0)
			{
				externChange = true;
				if(timeSrcObj != null && timeSrcObj.GetType().Equals(TimeEvent.TEtype))
				{
					int tei = thisDoc.itsTimeEventArray.IndexOf(timeSrcObj);
					RefreshTimeEventPos(tei);
				}
				else SetReticTime(CurrentTime);
			}
		}

		#region Réticule
		protected virtual void SetReticPos(Point where)
		{
		}
		
		protected virtual bool IsPointOnRetic(Point where)
		{
			return false;
		}

		protected virtual void ShowRetic()
		{
		}
		
		protected virtual void HideRetic()
		{
		}
		#endregion
				#region Marqueurs
		public virtual void NewMark()
		{
			// Requires a value pane set through SetItsVarValuePane; only the pane's delta values
			// are updated here.
			itsVarValuePane.UpdateDeltaValues(true);
		}
		
		public virtual int GetNbMarks()
		{	return nbMark;	}
		
		public virtual void ResetMarks()
		{
			nbMark = 0;
			nuMark = -1;
		}
		
		public virtual int GetMarkIm(int MarkNumber)
		{
			// Uses the first variable's samples and returns -1 when the curve has none. MarkNumber
			// must be below kMaxNbMark, the length of MarkIndex.
			if(itsVarList.Count > 0)
				return itsVarList[0].cEchIm(MarkIndex[MarkNumber]);
			return -1;
		}
		
		/// <summary>
		/// Retourne l'index du marqueur dans la variable.
		/// </summary>
		/// <param name="MarkNumber">Numero du marqueur</param>
		/// <returns>index du marqueur dans la variable</returns>
		public virtual int GetMarkIndex(int MarkNumber)
		{
			return MarkIndex[MarkNumber];
		}
		
		public virtual bool GetMarkerTime(int MarkNumber, out double time)
		{
			// Only marks below nbMark are valid. Example: with nbMark = 1, mark 0 yields a time
			// while mark 1 gives false and time -1.
			if(nbMark-1 >= MarkNumber && itsVarList.Count > 0)
			{
				time =  itsVarList[0].cEchTim(MarkIndex[MarkNumber]);
				return true;
			}
			time = -1;
			return false;
		}
		
		protected virtual int IsPointOnMark(Point where)
		{
			return -1;
		}
		
		protected virtual void SetMarkPos(Point where)
		{
		}
		
		protected virtual void SetMarkEndPos(Point where)
		{
		}
		
		protected virtual void HideAllMarks()
		{
			// Only marks below nbMark whose index is non-negative are hidden; ShowAllMarks uses
			// the same filter.
			for(int r = 0; r < nbMark; r++) if(MarkIndex[r] >= 0) HideMark(r);
		}
		
		protected virtual void ShowAllMarks()
		{
			for(int r = 0; r < nbMark; r++) if(MarkIndex[r] >= 0) ShowMark(r);
		}

		protected virtual void ShowMark(int MarkNumber)
		{
		}
		
		protected virtual void HideMark(int MarkNumber)
		{
		}
		#endregion
				#region Time events
		public override float GetCurrTimeEventTime()
		{
			// Moves the document time to the index cTimEch gives for the current event on the
			// first variable, then returns the event's own time. Returns -1 with no variable or
			// when currTimeEventNumber is not above 0.
			if(itsVarList.Count > 0 && currTimeEventNumber > 0)
			{
				CVariable aVariable = itsVarList[0];
				TimeEvent theTimeEvent = thisDoc.itsTimeEventArray[currTimeEventNumber];
				SetAndShowCurrentImage(aVariable.cTimEch(theTimeEvent.GetTime()), aVariable);
				return theTimeEvent.GetTime();
			}
			return -1;
		}

		public override void RefreshTimeEventPos(int TimeEventNumber)
		{
			if(itsVarList.Count > 0)
			{
				CVariable aVariable = itsVarList[0];
				// Hiding then showing redraws the event at its current time.
				HideTimeEvent(TimeEventNumber);
				ShowTimeEvent(TimeEventNumber);
			}
		}
		
		public override void NewTimeEvent()
		{
			if(itsVarList.Count > 0)
			{
				CVariable aVariable = itsVarList[0];
				int numTE = thisDoc.itsTimeEventArray.Count;
				// The newest time event takes the current document time passed through the first
				// variable's cTimEch then cEchTim, so it lands on a time that variable yields for
				// a sample index.
				thisDoc.itsTimeEventArray.GetLastItem().SetTime((float)aVariable.cEchTim(aVariable.cTimEch(thisDoc.GetCurrentTime())));
				ShowTimeEvent(numTE);
			}
		}
		
		/// <summary>
		/// Draws a single time event.
		/// TEPt is the coordinate of the time event to display.
		/// </summary>
		protected virtual void DrawTimeEvent(TimeEvent aTimeEvent, Point TEPt)
		{
			GraphicsPath aPath;
			Point[] triangle = null;
			Point pp,p0,p1,pm,pd,pu;
			// Shape codes outside 0–10 draw nothing; the pen is disposed at the end in every case.
			Pen timeEventPen = new Pen(aTimeEvent.Color);
			switch(aTimeEvent.GetShape())
			{
				case 0: // O
				case 3: // Disc
					// Codes 0 and 3 both draw a 9 × 9 outline spanning X−5 to X+4; shape 2 uses
					// the same box as a rectangle.
					currGraphics.DrawEllipse(timeEventPen, TEPt.X - 5, TEPt.Y - 5, 9, 9); // magic number!
					break;
				case 2: // [ ]
					currGraphics.DrawRectangle(timeEventPen, TEPt.X - 5, TEPt.Y - 5, 9, 9); // magic number!
					break;
					
				case 1: // |
					currGraphics.DrawLine(timeEventPen, TEPt.X, TEPt.Y - 5, TEPt.X, TEPt.Y + 5);
					break;
					
				case 4: // A
					triangle = new Point[3];
					triangle[0] = new Point(TEPt.X - 4, TEPt.Y - 2);
					triangle[1] = new Point(TEPt.X + 4, TEPt.Y - 2);
					triangle[2] = new Point(TEPt.X, TEPt.Y + 3);
					currGraphics.DrawPolygon(timeEventPen, triangle);
					break;
				case 5: // W
					triangle = new Point[3];
					triangle[0] = new Point(TEPt.X - 4, TEPt.Y + 2);
					triangle[1] = new Point(TEPt.X + 4, TEPt.Y + 2);
					triangle[2] = new Point(TEPt.X, TEPt.Y - 3);
					currGraphics.DrawPolygon(timeEventPen, triangle);
					break;
					
				case 6: // +
					currGraphics.DrawLine(timeEventPen, TEPt.X, TEPt.Y - 5, TEPt.X, TEPt.Y + 5);
					currGraphics.DrawLine(timeEventPen, TEPt.X - 5, TEPt.Y, TEPt.X + 5, TEPt.Y);
					break;
					
				case 7: // *
					currGraphics.DrawLine(timeEventPen, TEPt.X, TEPt.Y - 5, TEPt.X, TEPt.Y + 5);
					currGraphics.DrawLine(timeEventPen, TEPt.X - 5, TEPt.Y, TEPt.X + 5, TEPt.Y);
					currGraphics.DrawLine(timeEventPen, TEPt.X - 5, TEPt.Y - 5, TEPt.X + 5, TEPt.Y + 5);
					currGraphics.DrawLine(timeEventPen, TEPt.X + 5, TEPt.Y - 5, TEPt.X - 5, TEPt.Y + 5);
					break;
					
				case 8: // X
					currGraphics.DrawLine(timeEventPen, TEPt.X - 5, TEPt.Y - 5, TEPt.X + 5, TEPt.Y + 5);
					currGraphics.DrawLine(timeEventPen, TEPt.X + 5, TEPt.Y - 5, TEPt.X - 5, TEPt.Y + 5);
					break;
					
				case 9: // P
					// StartFigure keeps the four segments separate instead of joining them: a
					// 10-pixel stem upward, two diagonals to (±5, −5) and a 10-pixel horizontal
					// bar through TEPt. Code 10 is the same figure pointing downward.
					aPath = new GraphicsPath();
					pp = new Point(TEPt.X, TEPt.Y);
					p0 = new Point(TEPt.X, TEPt.Y - kTEDiameter);
					p1 = new Point(TEPt.X + 5, TEPt.Y);
					pm = new Point(TEPt.X + 5, TEPt.Y - 5);
					pd = new Point(TEPt.X - 5, TEPt.Y - 5);
					pu = new Point(TEPt.X - 5, TEPt.Y);
					
					aPath.AddLine(pp, p0);
					aPath.StartFigure();
					aPath.AddLine(pp, pm);
					aPath.StartFigure();
					aPath.AddLine(pp, pd);
					aPath.StartFigure();
					aPath.AddLine(p1, pu);
					currGraphics.DrawPath(timeEventPen, aPath);
					aPath.Dispose();
					break;
					
				case 10: // Q
					aPath = new GraphicsPath();
					pp = new Point(TEPt.X, TEPt.Y);
					p0 = new Point(TEPt.X, TEPt.Y + kTEDiameter);
					p1 = new Point(TEPt.X + 5, TEPt.Y);
					pm = new Point(TEPt.X + 5, TEPt.Y + 5);
					pd = new Point(TEPt.X - 5, TEPt.Y + 5);
					pu = new Point(TEPt.X - 5, TEPt.Y);
					
					aPath.AddLine(pp, p0);
					aPath.StartFigure();
					aPath.AddLine(pp, pm);
					aPath.StartFigure();
					aPath.AddLine(pp, pd);
					aPath.StartFigure();
					aPath.AddLine(p1, pu);
					currGraphics.DrawPath(timeEventPen, aPath);
					aPath.Dispose();
					break;
			}
			timeEventPen.Dispose();
		}
		#endregion
		#endregion
		#endregion

		/* STATUS -----------------------------------------------------------------------------*/
		#region Status
		public override CVarArray GetItsVarList()
		{
			return itsVarList;
		}

		public virtual String[] GetVarNamesUsed()
		{
			return null;
		}
		
		public virtual bool ReactFromChangeToDoc()
		{
			return itsVarList != null;
		}
		
		public override bool DependOn_3DCoordChanged()
		{
			// These dependency checks work on the copies in itsVarList, while the Contain… methods
			// below resolve names against the source table.
			return (itsVarList.CountMarkerVar(3) > 0);
		}
		
		public override bool DependOn_2DCoordChanged()
		{
			// deux cas, la variable est soit 2d soit 3d, dans les deux cas il faut
			// retracer les courbes puisqu'on les retourne en 2D pour l'affichage
			return (itsVarList.CountMarkerVar(1) > 0);
		}

		public override bool DependOn_ADValuesChanged()
		{
			return itsVarList.CountAnalogVar() > 0;
		}
		
		public virtual bool IsVariableInGraph(CVariable aVariable)
		{
			// Searches the copies in itsVarList, not the source variables.
			return itsVarList.FindIndex(aVariable) >= 0;
		}

		public override int HowManyVarInGraph()
		{	return itsVarList.Count;	}

		/// <summary>
		/// Counts only VAR_UDP; names missing from the source table are not counted.
		/// </summary>
		public override int ContainImportVar()
		{
			CVariable v;
			int nb, i;
			int count = 0;
			
			for(nb = itsVarNameList.Count, i = 0; i < nb; i++)
			{
				v = itsSourceVarList.GetVarByName(itsVarNameList[i]);
				if(v != null && v.GetVarType() == CVariable.TypeVariable.VAR_UDP) count++;
			}
			return count;
		}
		
		public override bool ContainOnlyImportVar()
		{
			CVariable v;
			int i;
			
			// Also accepts VAR_UDP_XY. An empty name list gives true (0 == 0), and any unresolved
			// name makes the result false.
			int nbMatch = itsVarNameList.Count;
			int count = 0;
			for(i = 0; i < nbMatch; i++)
			{
				v = itsSourceVarList.GetVarByName(itsVarNameList[i]);
				if(v != null && (v.GetVarType() == CVariable.TypeVariable.VAR_UDP ||
				   v.GetVarType() == CVariable.TypeVariable.VAR_UDP_XY)) 
					count++;
			}
			return count == nbMatch;
		}

		public override int ContainAnalogVar()
		{
			CVariable v;
			int nb, i;
			int count = 0;
			
			for(nb = itsVarNameList.Count, i = 0; i < nb; i++)
			{
				v = itsSourceVarList.GetVarByName(itsVarNameList[i]);
				if(v != null && v.IsAnalog()) count++;
			}
			return count;
		}
		
		public override int ContainForcePlateVar()
		{
			CVariable v;
			int nb, i;
			int count = 0;
			
			for(nb = itsVarNameList.Count, i = 0; i < nb; i++)
			{
				v = itsSourceVarList.GetVarByName(itsVarNameList[i]);
				if(v != null && v.IsForcePlateVar()) count++;
			}
			return count;
		}
		
				#region Markers
		/// <summary>
		/// Dis si la variable contient des var de marqueur.
		/// </summary>
		/// <param name="f2DEtOu3D">prend les valeurs : 0 = les 2 (2D ou 3D), 1 = 2D seulement,
		/// 3 = 3D seulement </param>
		public override int ContainMarkerVar(int f2DEtOu3D)
		{
			CVariable v;
			int count = 0;
			int nb, i;
			
			// Filter 0 counts every marker variable, 1 only VAR_XY, 3 every non-XY marker; any
			// other value counts nothing.
			for(nb = itsVarNameList.Count, i = 0; i < nb; i++)
			{
				v = itsSourceVarList.GetVarByName(itsVarNameList[i]);
				if(v != null && v.IsMarkerVar())
				{
					if(f2DEtOu3D == 0) count ++;
					else
					{
						if(f2DEtOu3D == 1 && v.GetVarType() == CVariable.TypeVariable.VAR_XY) count++;
						if(f2DEtOu3D == 3 && v.GetVarType() != CVariable.TypeVariable.VAR_XY) count++;
					}
				}
			}
			return count;
		}
		#endregion
		
		public override void SetTimeWindow(int P, int D)
		{
			base.SetTimeWindow(P, D);
			// Invalidates the cached sample indices so IsInTimeWindow recomputes them for the new
			// window.
			iDebut = iFin = -1;
		}
		
		public override bool IsInTimeWindow(int index)
		{
			if(iFin < 0)
			{
				// Computed lazily from the first variable, so at least one variable is required.
				// The window bounds Debut and Fin map through NuEchIm, and the check includes both
				// ends.
				iDebut = itsVarList[0].NuEchIm(Debut);
				iFin   = itsVarList[0].NuEchIm(Fin);
			}
			if(index >= iDebut && index <= iFin)
				return true;
			return false;
		}

		public override double GetMinPeriod()
		{
			double res;
			// Falls back to the base value when there is no list or GetMinPeriod reports a
			// negative status; GetMaxPeriod follows the same rule.
			if(itsVarList != null && itsVarList.GetMinPeriod(out res) >= 0)
			{
				return res;
			}
			return base.GetMinPeriod();
		}
		
		public override double GetMaxPeriod()
		{
			double res;
			if(itsVarList != null && itsVarList.GetMaxPeriod(out res) >= 0)
			{
				return res;
			}
			return base.GetMaxPeriod();
		}

		public override void UpdateOnVarDefChanges(CVariable oldVar, CVariable modifiedVar)
		{
			// Only the first matching name is replaced, at the same position, so the variable
			// order is kept; the copies are rebuilt only on the next UpdateGraphDef.
			int index = itsVarNameList.IndexOf(oldVar.GetName());
			if(index >= 0)
			{
				itsVarNameList.RemoveAt(index);
				itsVarNameList.Insert(index, modifiedVar.GetName());
			}
		}
		#endregion

		/* CONTEXT MENU -----------------------------------------------------------------------*/
		#region Context Menu
		CVariable menuVar;
		
		public override void BuildContextMenu(ContextMenuStrip menu, Point cursorPosition)
		{
			// A right-click on a legend builds the variable menu. Elsewhere menuVar is cleared and
			// the base menu is used.
			CVarLegendText legendPointed = GetVarLegend(cursorPosition);

			if(legendPointed != null)	BuildVarCtxMenu(menu, legendPointed.Variable);

			else {menuVar = null; base.BuildContextMenu(menu, cursorPosition);}
		}
		
		public override void BuildContextMenu(ContextMenuStrip menu)
		{
			base.BuildContextMenu(menu);
		}
		
		public void BuildVarCtxMenu(ContextMenuStrip menu, CVariable aVariable)
		{
			// The variable menu replaces every existing item.
			menu.Items.Clear();
			
			// Couleur
			ToolStripMenuItem	ctxMenuColor = new ToolStripMenuItem(Utilities.GetString(CategoryMess.PVG, "18"));
			ctxMenuColor.Image = Bitmaps.imgColor;
			ColorSelectorToolStrip colorSelector = new ColorSelectorToolStrip(false, true);
			colorSelector.OnColorChanged = OnColorChanged;
			// The variable travels in Info and OnColorChanged reads it back, so the colour change
			// does not depend on menuVar.
			colorSelector.Info = aVariable;
			ctxMenuColor.DropDownItems.Add(colorSelector);
			menu.Items.Add(ctxMenuColor);

			// Épaisseur
			ToolStripMenuItem	ctxMenuThickness = new ToolStripMenuItem(Utilities.GetString(CategoryMess.PVG, "19"));
			ctxMenuThickness.Image = Bitmaps.imgBrush;
			menu.Items.Add(ctxMenuThickness);
			
			int thickness = aVariable.GetCurveThickness();
			// Offers thicknesses 1 to 5, each item carrying its value and checked when it matches
			// the current thickness.
			for(int i = 1; i <= 5; i++)
			{
				ToolStripIndexMenuItem aMenuItem = new ToolStripIndexMenuItem(i.ToString());
				aMenuItem.Value = i;
				aMenuItem.Click += new EventHandler(ChangeCurveThickness);
				if(thickness == i) aMenuItem.Checked = true;
				ctxMenuThickness.DropDownItems.Add(aMenuItem);
			}
			
			// specifics items
			aVariable.AddItemTo(menu);
			
			// Séparation
			menu.Items.Add(new ToolStripSeparator());
			
			// Edition des propriétés
			ctxMenuThickness= new ToolStripMenuItem(Utilities.GetString(CategoryMess.PVG, "43"));
			ctxMenuThickness.Image = Bitmaps.imgInfo;
			ctxMenuThickness.Enabled = false;
			ctxMenuThickness.Click += new EventHandler(EditVarProperties);
			menu.Items.Add(ctxMenuThickness);
			
			// Set last; ChangeCurveThickness and EditVarProperties act on this variable.
			menuVar = aVariable;
		}
		
		protected virtual void OnColorChanged(Color color, Object info)
		{
			CVariable var = info as CVariable;
			if(var != null)
			{
				// The command runs first and is then registered with the document form's undo
				// manager; thickness changes follow the same pattern.
				UndoCmd_VarColorChange theCmd = new UndoCmd_VarColorChange(var, color);
				theCmd.Do();
				thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(theCmd);
			}
		}
		
		private void ChangeCurveThickness(Object menuIndex, EventArgs e)
		{
			// The sender must be a ToolStripIndexMenuItem; its Value is the chosen thickness.
			UndoCmd_VarThicknessChange theCmd = new UndoCmd_VarThicknessChange(menuVar, ((ToolStripIndexMenuItem)menuIndex).Value);
			theCmd.Do();
			thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(theCmd);
		}
		
		private void EditVarProperties(Object menuIndex, EventArgs e)
		{
			if(menuVar != null)
				CVariable.EditVariable(itsContainer.FindForm(), menuVar, menuVar.GetVarType(), false);
		}
		#endregion
		
		#region Loading/Saving
		public override void LoadFromXml(XmlReader reader)
		{
			try
			{
				// Reads children until the end tag of the element the reader was on. A CCurve
				// child goes to the base loader, other elements are skipped, and any exception is
				// swallowed, keeping whatever was already loaded.
				string curElem = reader.Name;
				reader.Read();
			
				while(reader.NodeType != XmlNodeType.EndElement || ! reader.Name.Equals(curElem))
				{
					if(reader.NodeType == XmlNodeType.Element)
					{
						if(reader.Name.Equals(XmlElem_CCurve))
						{
							base.LoadFromXml(reader);
						}
						else
							XmlUtilities.SkipElement(reader);
					}
					else
						reader.Read();
				}
			}
			catch {}
		}
		
		public const string XmlElem_CCurve = "CCurve";
		
		public override void PutTo(XmlWriter writer)
		{
			// Wraps the base content in a CCurve element, the child that LoadFromXml hands to the
			// base loader.
			writer.WriteStartElement(CCurve.XmlElem_CCurve);

			base.PutTo(writer);

			writer.WriteEndElement();
		}
		#endregion
	}
}

#pragma warning restore
