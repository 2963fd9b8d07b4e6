/*
 * Hosts a graph in a control and records undoable edits to segments and variables, with a text
 * legend for one variable. CGraphContainer is a scrollable control that passes paint, mouse,
 * double-click, key and context-menu events on to its CGraph. It redraws when the graph broadcasts
 * change type 0, and it lends Graphics objects to the graph, handing out the printer surface while
 * PrintGraph runs. Each undo command keeps a before value and an after value; Undo or Redo puts
 * one of them back and then calls Do to refresh. CVarLegendText builds a variable's legend string,
 * draws it at its Bounds and opens the variable editor when a double-click lands inside those
 * bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Ralralin.DocClasses.Graph_Classes;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Utility_classes;

namespace Ralralin.Document_Forms.Markers
{

/// <summary>
/// Records one edit to the segment at an index, keeping a copy of the segment before the edit and a
/// copy after it, plus which parameter changed.
/// </summary>
public class UndoCmd_SegmentChange : UndoCommand
{
	private CDocument document;

	/// <summary>
	/// Supplied by the caller, so it must describe the segment as it was before the edit.
	/// </summary>
	private Baton originalBaton;

	private Baton modifiedBaton;

	private int segmentIndex;

	/// <summary>
	/// Decides how much Do refreshes: number parameters are recomputed, and any parameter not
	/// listed in Do's switch refreshes nothing.
	/// </summary>
	private SticksEditor.StickParam changedParam;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public UndoCmd_SegmentChange(Baton originalBaton, CDocument thisDoc, int modifiedSegmentIndex, SticksEditor.StickParam stickParam)
	{
		this.originalBaton = originalBaton;
		// The after-state is copied from the document at construction, so the command must be
		// built once the edit is already in Segments[modifiedSegmentIndex]; building it earlier
		// would make Redo restore the old values.
		modifiedBaton = thisDoc.Segments[modifiedSegmentIndex].Copy();
		document = thisDoc;
		segmentIndex = modifiedSegmentIndex;
		changedParam = stickParam;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override string GetText()
	{
		return Utilities.GetString(CategoryMess.Info, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(48520)) + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3064) + originalBaton.Name + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3072);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Do()
	{
		Done = true;    // exécutée par son appelant avant AddUndoCommand
		switch (changedParam)
		{
		default:
			return;
		case SticksEditor.StickParam.Number1:
		case SticksEditor.StickParam.Number2:
			// Number1 and Number2 are recomputed from the document's marker definitions before the
			// segment list is told about the change.
			document.Segments[segmentIndex].UpdateNumbersFrom(document.MarkersDef);
			document.Segments.Update(document.Segments[segmentIndex]);
			break;
		case SticksEditor.StickParam.Name:
		case SticksEditor.StickParam.Color:
		case SticksEditor.StickParam.Visible:
			document.Segments.Update(document.Segments[segmentIndex]);
			break;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Undo()
	{
		// Restores the segment from the saved original, then Do refreshes the parts that depend on
		// the changed parameter.
		document.Segments[segmentIndex].Copy(originalBaton);
		Do();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Redo()
	{
		// Puts the copy taken at construction back; it is not altered between calls, so Redo can
		// be repeated.
		document.Segments[segmentIndex].Copy(modifiedBaton);
		Do();
	}
}

}

namespace Ralralin.Document_Forms.Graph_Forms
{

/// <summary>
/// Draws its CGraph and forwards input to it. The graph is given this container through
/// SetContainer and can call back for Graphics objects.
/// </summary>
public class CGraphContainer : ScrollableControl
{
	protected CGraph itsGraph;

	protected Form itsFormContainer;

	private Handler_GraphChange graphChangeHandler;

	private bool boolPrinting;

	private ContextMenuStrip contextMenu;

	private Graphics printerGraphics;

	private Graphics currentGraphics;

	/// <summary>
	/// Serialises GetGraphics/ReleaseGraphics pairs for on-screen drawing; it is not taken while
	/// printing.
	/// </summary>
	private Mutex graphicsMutex;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public CGraphContainer(CGraph aGraph, Form aFormContainer, Rectangle graphArea)
	{
		graphicsMutex = new Mutex();
		Parent = aFormContainer;
		Left = graphArea.Left;
		Top = graphArea.Top;
		Width = graphArea.Width;
		Height = graphArea.Height;
		GraphContainerInit(aGraph, aFormContainer);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public CGraphContainer(CGraph aGraph, Form aFormContainer, int left, int top, int width, int height)
	{
		graphicsMutex = new Mutex();
		Parent = aFormContainer;
		Left = left;
		Top = top;
		Width = width;
		Height = height;
		GraphContainerInit(aGraph, aFormContainer);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public CGraphContainer(CGraph aGraph, Form aFormContainer)
	{
		graphicsMutex = new Mutex();
		GraphContainerInit(aGraph, aFormContainer);
	}

	/// <summary>
	/// The order matters: handlers are attached and the graph is given this container before
	/// DoBeforeDrawing and InitMoveables run. If any step throws, the graph's use is cleaned up and
	/// the change handler is detached.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected void GraphContainerInit(CGraph aGraph, Form aFormContainer)
	{
		itsGraph = aGraph;
		try
		{
			itsFormContainer = aFormContainer;
			BackColor = aFormContainer.BackColor;
			InitContextMenu();
			Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			DoubleClick += new EventHandler(OnContainerDoubleClick);
			graphChangeHandler = OnGraphChange;
			itsGraph.ObjectChange += graphChangeHandler;
			MouseMove += OnContainerMouseMove;
			MouseDown += OnContainerMouseDown;
			MouseUp += OnContainerMouseUp;
			itsGraph.SetContainer(this);
			itsGraph.DoBeforeDrawing();
			itsGraph.InitMoveables();
		}
		catch
		{
			itsGraph.CleanUpUse(updateLinked: true);
			// The handler is set only once the earlier steps have succeeded, so it is detached
			// only when the failure came after that point.
			if (graphChangeHandler != null)
			{
				itsGraph.ObjectChange -= graphChangeHandler;
			}
		}
	}

	/// <summary>
	/// Disposes g and nulls the caller's reference only for screen drawing; while printing, or when
	/// g is the printer surface, the printer owns it and it is left alone.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void DisposeGraphics(ref Graphics g)
	{
		if (!boolPrinting && !g.Equals((object)printerGraphics))
		{
			g.Dispose();
			g = null;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		// Detaching from ObjectChange keeps the graph from calling UpdateGraph on a disposed
		// control.
		itsGraph.CleanUpUse(updateLinked: true);
		itsGraph.ObjectChange -= graphChangeHandler;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void OnPaint(PaintEventArgs e)
	{
		try
		{
			itsGraph.DrawGraph(e.Graphics);
			itsGraph.ShowMovables();
		}
		catch (Exception)
		{
			throw;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void OnSizeChanged(EventArgs e)
	{
		Invalidate();
		base.OnSizeChanged(e);
	}

	/// <summary>
	/// While the flag is set, GetGraphics and GetCurrentGraphics return the printer surface, so the
	/// graph's drawing code writes to the printer instead of the screen.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void PrintGraph(Graphics printer)
	{
		try
		{
			boolPrinting = true;
			printerGraphics = printer;
			itsGraph.PrintGraph(printer);
			itsGraph.ShowMovables();
			boolPrinting = false;
			printerGraphics = null;
		}
		catch (Exception)
		{
			throw;
		}
	}

	/// <summary>
	/// Each call outside printing waits on the mutex and must be matched by ReleaseGraphics, which
	/// releases it and disposes the Graphics. The printing flag must not change between the two
	/// calls, or the pair will not match.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Graphics GetGraphics()
	{
		if (boolPrinting)
		{
			return printerGraphics;
		}
		graphicsMutex.WaitOne();
		currentGraphics = CreateGraphics();
		return currentGraphics;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ReleaseGraphics()
	{
		if (!boolPrinting)
		{
			graphicsMutex.ReleaseMutex();
			currentGraphics.Dispose();
		}
	}

	/// <summary>
	/// Takes no lock; the caller owns the returned screen Graphics and can dispose it through
	/// DisposeGraphics.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Graphics GetCurrentGraphics()
	{
		if (boolPrinting)
		{
			return printerGraphics;
		}
		return CreateGraphics();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void OnDoubleClick(EventArgs e)
	{
		// The graph gets the cursor position in client coordinates; the base handler, and so the
		// DoubleClick event, runs only when the graph reports it did not handle the click.
		if (itsGraph != null && !itsGraph.OnDoubleClick(PointToClient(Cursor.Position)))
		{
			base.OnDoubleClick(e);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnContainerDoubleClick(object sender, EventArgs e)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnContainerMouseDown(object sender, MouseEventArgs e)
	{
		itsGraph.MouseDown(new Point(e.X, e.Y));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnContainerMouseUp(object sender, MouseEventArgs e)
	{
		itsGraph.MouseUp(new Point(e.X, e.Y));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnContainerMouseMove(object sender, MouseEventArgs e)
	{
		// The test is equality, so dragging is forwarded only while the left button alone is held;
		// left plus right together is ignored.
		if (Control.MouseButtons == MouseButtons.Left)
		{
			itsGraph.MouseMove(new Point(e.X, e.Y));
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnGraphChange(CGraph graph, int changeType, object data)
	{
		// Only change type 0 triggers a redraw; every other change type is ignored here.
		if (changeType == 0)
		{
			UpdateGraph();
		}
	}

	/// <summary>
	/// Redraws at once, outside the paint cycle: clear to the background, reset and prepare the
	/// graph, draw, then show the movable items, in the same order OnPaint uses after preparation.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateGraph()
	{
		try
		{
			Graphics graphics = CreateGraphics();
			if (graphics != null)
			{
				graphics.Clear(BackColor);
				itsGraph.CleanUpUse(updateLinked: true);
				itsGraph.DoBeforeDrawing();
				itsGraph.DrawGraph(graphics);
				itsGraph.ShowMovables();
				graphics.Dispose();
			}
		}
		catch (Exception ex)
		{
			throw ex;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Graphics Clear()
	{
		Graphics graphics = CreateGraphics();
		if (graphics != null)
		{
			graphics.Clear(BackColor);
		}
		return graphics;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Rectangle GetScreenBounds()
	{
		// Example: form at (100, 50) and control at (10, 20) give a rectangle starting at (114,
		// 100) with the control's own width and height.
		Point desktopLocation = itsFormContainer.DesktopLocation;
		desktopLocation.Offset(Location.X + 4, Location.Y + 30);
		return new Rectangle(desktopLocation.X, desktopLocation.Y, Width, Height);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void UpdateCurrentTime(double CurrentTime, object timeSrcObj)
	{
		itsGraph.UpdateCurrentTime(CurrentTime, timeSrcObj);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void OnKeyDown(KeyEventArgs e)
	{
		// Keys go to the owning GraphicView first, when the container form is one, and then to the
		// normal handling.
		GraphicView graphicView = itsFormContainer as GraphicView;
		if (graphicView != null)
		{
			graphicView.DoKeyDown(e);
		}
		base.OnKeyDown(e);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void InitContextMenu()
	{
		contextMenu = new ContextMenuStrip();
		contextMenu.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());
		contextMenu.Opening += contextMenu1_Opening;
		ContextMenuStrip = contextMenu;
	}

	/// <summary>
	/// The graph rebuilds the menu each time it opens, for the cursor's client position; with no
	/// graph, Cancel is left as it was.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void contextMenu1_Opening(object sender, CancelEventArgs e)
	{
		if (itsGraph != null)
		{
			itsGraph.BuildContextMenu(contextMenu, PointToClient(Cursor.Position));
			e.Cancel = false;
		}
	}
}

/// <summary>
/// Holds a variable's curve color before and after a change.
/// </summary>
public class UndoCmd_VarColorChange : UndoCommand
{
	private CVariable variable;

	private Color oldColor;

	private Color newColor;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public UndoCmd_VarColorChange(CVariable aVar, Color aColor)
	{
		variable = aVar;
		oldColor = aVar.CurveColor;
		newColor = aColor;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Do()
	{
		Done = true;    // exécutée par son appelant avant AddUndoCommand
		variable.SetColor(newColor);
		variable.Broadcast_ObjectChange(0, null);
		variable.SetChanged(true);
	}

	/// <summary>
	/// Swaps the two colors and reapplies. Example: old Red, new Blue; Do sets Blue; Undo swaps and
	/// sets Red; Redo swaps back and sets Blue. This is only correct when Undo and Redo alternate.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Undo()
	{
		Color color = newColor;
		newColor = oldColor;
		oldColor = color;
		Do();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Redo()
	{
		Undo();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override string GetText()
	{
		return OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(48546) + variable.GetName();
	}
}

/// <summary>
/// Works like the color command, but for curve thickness: Undo swaps the two values and reapplies,
/// and Redo repeats that swap.
/// </summary>
public class UndoCmd_VarThicknessChange : UndoCommand
{
	private CVariable variable;

	private int oldThickness;

	private int newThickness;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public UndoCmd_VarThicknessChange(CVariable aVar, int aThickness)
	{
		variable = aVar;
		oldThickness = aVar.GetCurveThickness();
		newThickness = aThickness;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Do()
	{
		Done = true;    // exécutée par son appelant avant AddUndoCommand
		variable.SetCurveThickness(newThickness);
		variable.Broadcast_ObjectChange(0, null);
		variable.SetChanged(true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Undo()
	{
		int num = newThickness;
		newThickness = oldThickness;
		oldThickness = num;
		Do();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Redo()
	{
		Undo();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override string GetText()
	{
		return OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(48582) + variable.GetName();
	}
}

/// <summary>
/// Holds a variable's legend text, its color brush, font and bounds. The same Bounds is used for
/// drawing and for double-click hit tests.
/// </summary>
public class CVarLegendText
{
	private Form graphForm;

	private CVariable variable;

	private SolidBrush textBrush;

	private Font legendFont;

	private Rectangle bounds;

	private string legend;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public CVarLegendText(Form aGraphForm)
	{
		graphForm = aGraphForm;
	}

	public CVariable Variable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return variable;
		}
	}

	public string Legend
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return legend;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			legend = value;
		}
	}

	public Rectangle Bounds
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return bounds;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			bounds = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetFont(Font gradFont)
	{
		legendFont = gradFont;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetTextColor(Color aColor)
	{
		textBrush = new SolidBrush(aColor);
	}

	/// <summary>
	/// Builds the legend from the name, then n2 after a separator when n2 is not 1, then the unit
	/// name between two fixed strings. Example: n2 = 1 gives name plus unit, while n2 = 3 also
	/// inserts 3. A new brush in the variable's color replaces the old one.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public string SetVariable(CVariable aVariable, int n2)
	{
		variable = aVariable;
		textBrush = new SolidBrush(variable.GetColor());
		legend = variable.GetName();
		if (n2 != 1)
		{
			legend = legend + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(48626) + n2;
		}
		legend = legend + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3064) + variable.GetUnitName() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(3072);
		return legend;
	}

	/// <summary>
	/// Falls back to a black brush when no color was ever set; SetFont must have been called, since
	/// legendFont has no default.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void DrawLegend(Graphics g)
	{
		if (textBrush == null)
		{
			textBrush = new SolidBrush(Color.Black);
		}
		// The text is drawn from the top-left of bounds and is not clipped to it, so the caller
		// must size Bounds to the text for hit tests to match.
		g.DrawString(legend, legendFont, textBrush, (float)bounds.Left, (float)bounds.Top);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool OnDoubleClick(Point where)
	{
		// Returns true once the editor has been opened for the variable, so the caller can stop
		// passing the click on.
		if (bounds.Contains(where))
		{
			CVariable.EditVariable(graphForm, variable, variable.GetVarType(), false);
			return true;
		}
		return false;
	}
}

}
