/*
 * Implements a single-instance, non-modal dialog that edits a document's marker definitions in a
 * DataGridView bound directly to thisDoc.MarkersDef. ShowMarkersEditor creates the window and
 * calls RegisterDoc, which builds the columns, sizes the form, keeps a copy of the definitions for
 * Cancel and subscribes to the list's change event; ChangeOfDoc later rebinds the same window to
 * another document through RegisterDoc2. Each cell edit runs in two steps: CellValidating copies
 * the row's marker as it was, then CellValueChanged wraps that copy in an undo command, applies it
 * and pushes it onto the document form's undo manager. Static helpers load a marker definition
 * file, and PrintContents prints the table page by page, with pritedLine carrying the position
 * from one page callback to the next.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Utility_classes;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Ralralin.Document_Forms.Markers
{
	public class MarkersEditor : DocDependantTBForm
	{
		// column order of the dataGridView
		private enum colnum
		{
			/// <summary>
			/// These values must follow the order in which adjustColWidths adds the columns,
			/// because colnumToMarkerParm casts the grid's column index straight to this enum.
			/// </summary>
			imarker = 0,
			name = 1,
			shortname = 2,
			visible = 3,
			color = 4,
			radius = 5
		}

		// used to be informed for any change in definition of markers
		// for updating dataGridView content, even outside this editor dialog
		private listChangeHandler listChangeHandler;

		// save the markers before any change occurs
		private CMarkers markersdef;

		// save the markers of the row to be changed
		private Marker markers;

		// has this editor dialog been modified ?
		private bool changed = false;

		/// <summary>
		/// Sum of the column widths plus border, scrollbar and row header, set by adjustColWidths;
		/// OnResize keeps it equal to the client width by moving the difference into the Name
		/// column.
		/// </summary>
		private int formWidth;
		/// <summary>
		/// Index of the first marker not yet printed; PrintContents advances it each page, and
		/// DoPreview, DoSendTo and the last page reset it to 0.
		/// </summary>
		private int pritedLine;
		/// <summary>
		/// Page count reported by GetNbPages; recomputed on every PrintContents call.
		/// </summary>
		private int pages;

		// singleton
		private static MarkersEditor theOneMarkersEditor = null;

		private IContainer components;
		private Button btnCancel;
		private Button btnOk;
		private DataGridView dataGridView;

		/// <summary>
		/// Columns are not created here; they are added when RegisterDoc calls adjustColWidths, so
		/// RegisterDoc must run before the grid can show data.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
public MarkersEditor()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Gives GetNbPages a value before any print pass has computed the real count.
			pages = 1;
			//
			//
			// Add event handlers...
			dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(OnCellValidating);
			// CellValidating fires before CellValueChanged when an edit is committed, so the
			// pre-edit copy is already stored in markers when the undo command is built.
			dataGridView.CellValueChanged += new DataGridViewCellEventHandler(OnCellValueChanged);
			dataGridView.KeyPress += new KeyPressEventHandler(OnKeyPress);
			dataGridView.DoubleClick += new EventHandler(All_Visible);
			// Attaching a DataError handler at all stops the grid from showing its default error
			// dialog; the empty handler silently drops conversion errors.
			dataGridView.DataError += new DataGridViewDataErrorEventHandler(DataGridView_DataError);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			// avoid default keystrokes ^Z, ^Y, ^S,
			// these are processed by doc dependant form
			if (e.KeyChar == (char)26 || e.KeyChar == (char)25 || e.KeyChar == (char)19)
			{
				// Control+Z, Control+Y and Control+S arrive as characters 26, 25 and 19; they go
				// to the form's own OnKeyPress first, and Handled keeps the grid from acting on
				// them as well.
				OnKeyPress(e);
				e.Handled = true;
			}
		}
		/// <summary>
		/// base.RegisterDoc must come first because it sets thisDoc, which adjustColWidths needs as
		/// the data source; the snapshot is taken before any edit can happen.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
public override void RegisterDoc(CDocument aDoc)
		{
			base.RegisterDoc(aDoc);
			adjustColWidths();
			// The copy is what OnCancel restores through Restorefrom.
			markersdef = thisDoc.MarkersDef.Copy();
			listChangeHandler = new Ralralin.listChangeHandler(OnListChanged);
			thisDoc.MarkersDef.listChange += listChangeHandler;
		}//RegisterDoc

		/// <summary>
		/// Switches the open editor to another document without rebuilding the columns; it
		/// unsubscribes from the old list before thisDoc is replaced, or the old document's changes
		/// would keep calling OnListChanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private void RegisterDoc2(CDocument aDoc)
		{
			if (listChangeHandler != null && thisDoc != null)
			{
				thisDoc.MarkersDef.listChange -= listChangeHandler;
			}//if
			base.RegisterDoc(aDoc);
			markersdef = thisDoc.MarkersDef.Copy();
			listChangeHandler = new Ralralin.listChangeHandler(OnListChanged);
			thisDoc.MarkersDef.listChange += listChangeHandler;
			// Clearing DataSource before assigning the new list forces the grid to rebind its
			// rows.
			dataGridView.DataSource = null;
			dataGridView.DataSource = thisDoc.MarkersDef;
			dataGridView.Refresh();
		
		}//RegisterDoc2

		/// <summary>
		/// On the first call it creates, registers and shows the editor; later calls only bring the
		/// existing window forward and ignore doc, since switching documents goes through
		/// ChangeOfDoc.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
public static void ShowMarkersEditor(CDocument doc) {
			if (theOneMarkersEditor == null) {
				theOneMarkersEditor = new MarkersEditor();
				theOneMarkersEditor.RegisterDoc(doc);
				theOneMarkersEditor.Show();
			}
			else {
				theOneMarkersEditor.BringToFront();
			}//else
		}//ShowMarkersEditor
		[MethodImpl(MethodImplOptions.NoInlining)]
public static void ChangeOfDoc(CDocument doc)
		{
			// Does nothing when no editor is open.
			if (theOneMarkersEditor != null)
			{
				theOneMarkersEditor.RegisterDoc2(doc);
			}//if
		}//ChangeOfDoc

		/// <summary>
		/// Adds the six columns in colnum order, binds the grid, then sizes the client area.
		/// Example: 30+150+70+65+50+50 = 415, plus 4 gives 419, plus the scrollbar and row header
		/// widths when present; the height is kept.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private void adjustColWidths()
		{
			//column # and visible
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = "Number";
			column.DataPropertyName = "Number";
			column.HeaderText = Utilities.GetString(CategoryMess.Info, "Header_Number");
			column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			column.SortMode = DataGridViewColumnSortMode.NotSortable;
			column.ReadOnly = true;
			column.Width = 30;
			column.ToolTipText = Utilities.GetString(CategoryMess.Info, "Tooltip_Number");
			dataGridView.Columns.Add(column);

			//column Name
			column = new DataGridViewTextBoxColumn();
			column.Name = "Name";
			column.DataPropertyName = "Name";
			column.HeaderText = Utilities.GetString(CategoryMess.Info, "Header_Name");
			column.SortMode = DataGridViewColumnSortMode.NotSortable;
			column.Width = 150;
			dataGridView.Columns.Add(column);

			//column short name
			column = new DataGridViewTextBoxColumn();
			column.Name = "ShortName";
			column.DataPropertyName = "ShortName";
			column.HeaderText = Utilities.GetString(CategoryMess.Info, "Header_ShortName");
			column.SortMode = DataGridViewColumnSortMode.NotSortable;
			column.Width = 70;
			dataGridView.Columns.Add(column);

			//column Visible
			DataGridViewCheckBoxColumn checkColumn = new DataGridViewCheckBoxColumn();
			checkColumn.Name = "Visible";
			checkColumn.DataPropertyName = "Visible";
			checkColumn.HeaderText = "Vis." + System.Environment.NewLine
				+ Utilities.GetString(CategoryMess.Info, "Header_Visible") + System.Environment.NewLine + "All";
			checkColumn.Width = 65;
			checkColumn.ToolTipText = Utilities.GetString(CategoryMess.Info,"Column_Visible_ToolTip");
			dataGridView.Columns.Add(checkColumn);

			//column color
			ColorColumn colorColumn = new ColorColumn();
			colorColumn.Name = "Color";
			colorColumn.DataPropertyName = "Color";
			colorColumn.HeaderText = Utilities.GetString(CategoryMess.Info, "Header_Color");
			colorColumn.Width = 50;
			colorColumn.ToolTipText = Utilities.GetString(CategoryMess.Info, "Tooltip_Marker_Color");
			dataGridView.Columns.Add(colorColumn);

			//column Radius
			column = new DataGridViewTextBoxColumn();
			column.Name = "Radius";
			column.DataPropertyName = "Radius";
			column.HeaderText = Utilities.GetString(CategoryMess.Info, "Header_Radius");
			column.SortMode = DataGridViewColumnSortMode.NotSortable;
			column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			column.Width = 50;
			column.ToolTipText = Utilities.GetString(CategoryMess.Info, "Column_Radius_ToolTip");
			dataGridView.Columns.Add(column);

			//private binding source must exist
			dataGridView.AutoGenerateColumns = false;
			// AutoGenerateColumns is turned off before binding, so only the six columns above
			// appear.
			dataGridView.DataSource = thisDoc.MarkersDef;

			for (int i = 0; i < dataGridView.ColumnCount; i++)
			{
				formWidth += dataGridView.Columns[i].Width;
			}

			// The scrollbar width is added only when the rows already overflow the grid height.
			if (Utilities.IsVScrollBarVisible(dataGridView))
			{
				formWidth += SystemInformation.VerticalScrollBarWidth;
			}//if

			formWidth += 4;

			if (dataGridView.RowHeadersVisible)
			{
				formWidth += dataGridView.RowHeadersWidth;
			}//if

			Size s = ClientSize;
			ClientSize = new Size(formWidth, s.Height);
		}//adjustColWidths

		[MethodImpl(MethodImplOptions.NoInlining)]
private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			;
		}//DataGridView_DataError

		/// <summary>
		/// Handles the grid's SizeChanged and is skipped while enterDialog is set. Example: client
		/// width 500 and formWidth 419 give dif 81, so the Name column grows by 81 and formWidth
		/// becomes 500; a narrower window gives a negative dif and shrinks the column.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private void OnResize(object sender, EventArgs e)
		{
			if (!enterDialog)
			{
				// enlarge Name col so that the table fits the width of the window
				int dif = ClientSize.Width - formWidth;
				dataGridView.Columns[1].Width += dif;
				formWidth += dif;
			}
		}//OnResize

		[MethodImpl(MethodImplOptions.NoInlining)]
private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Runs on every cell exit, edited or not, so markers always holds the state of the
			// last row left before the next value change.
			markers = thisDoc.MarkersDef[e.RowIndex].Copy();
		}//OnCellValidating

		[MethodImpl(MethodImplOptions.NoInlining)]
private MarkerParam colnumToMarkerParm(int num)
		{
			switch ((colnum)num)
			{
				case colnum.imarker:
					return MarkerParam.Number;
				case colnum.name:
					return MarkerParam.Name;
				case colnum.shortname:
					return MarkerParam.ShortName;
				case colnum.visible:
					return MarkerParam.Visible;
				case colnum.radius:
					return MarkerParam.Radius;
				case colnum.color:
					return MarkerParam.Color;
				default:
					return MarkerParam.Unknown;
			}//switch
		}//colnumToMarkerParm

		[MethodImpl(MethodImplOptions.NoInlining)]
private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// The command is built from the copy taken in OnCellValidating; Do applies it, and the
			// undo manager of the document's form keeps it for undo and redo.
			UndoCmd_MarkerChange com = new UndoCmd_MarkerChange(markers, thisDoc, e.RowIndex, colnumToMarkerParm(e.ColumnIndex));
			com.Do();
			thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(com);
			// Setting this flag is what makes OnCancel restore the snapshot and OnOk call
			// SetEdited.
			changed = true;
			thisDoc.MarkersDef[e.RowIndex].Changed = true; // just to force redrawing of box
			thisDoc.SetChanged(true);
		}//OnCellValueChanged

		// used to change the visibility of all markers
		[MethodImpl(MethodImplOptions.NoInlining)]
private void All_Visible(object sender, EventArgs e)
		{
			// Handles a double-click on the Visible header, whose left edge w is the row header
			// plus the first three column widths. Example: row header 41 and widths 30, 150, 70
			// give w = 291; x from 292 to 302 hides all markers, while any other header x below
			// 356, including the first three columns, shows all of them.
			Point p = dataGridView.PointToClient(Cursor.Position);
			DataGridView.HitTestInfo info = dataGridView.HitTest(p.X, p.Y);
			int w = dataGridView.RowHeadersWidth + dataGridView.Columns[0].Width + dataGridView.Columns[1].Width
				+ dataGridView.Columns[2].Width;

			if (info.Type == DataGridViewHitTestType.ColumnHeader)
			{
				if (p.X < w + dataGridView.Columns[3].Width)
				{
					if (p.X > w && p.X < w + 12) // clicked inside visible checkbox
					{
						thisDoc.MarkersDef.AllVisible = false;
					}
					else
						thisDoc.MarkersDef.AllVisible = true;
				}//if
			}//if
		}//All_Visible

		[MethodImpl(MethodImplOptions.NoInlining)]
private void refreshDataGridView()
		{
			if (dataGridView.IsCurrentCellInEditMode) return; // Mono commits the edit again when the rows are rebound
			((CurrencyManager)dataGridView.BindingContext[thisDoc.MarkersDef]).Refresh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
private void OnListChanged(int actions, object sender)
		{
			if (sender != this)
			{
				if (actions == (int)hctions.insert || actions == (int)hctions.delete || actions == (int)hctions.marker_name_change
					|| actions == (int)hctions.load || actions == (int)hctions.copy)
				{
					refreshDataGridView();
				}
			}//if
		}//OnListChanged

		// lets the user choose a markers definition file and loads it
		[MethodImpl(MethodImplOptions.NoInlining)]
public static Ralralin.DocClasses.Markers_Classes.CMarkers LoadMarkersDef(CDocument thisDoc = null)
		{
			// Any exception, including one from the dialog or the load, returns null, the same as
			// a cancel, so a null result does not tell the two apart.
			try
			{
				CMarkers MarkersDef = null;

				using (CommonOpenFileDialog openDlg = new CommonOpenFileDialog())
				{
					openDlg.Title = Utilities.GetString(CategoryMess.Info, "chooseMarkersFile");

					// configure file open dialog box
					// make initial dir the saga data dir
					string path;
					CDocument _currtDoc;
					// if called by the jig ypu have to pass thisDoc as argument 
					// otherwise it  will became the current document
					if (thisDoc != null)
					{
						_currtDoc = thisDoc;
					}//if
					else
					{
						// Without an argument the program's current document supplies the folder
						// and receives the changed flag.
						_currtDoc = Program.startup.CurrentDocument;
					}
					// Starts in a StandardDefFiles folder next to the document file, falls back to
					// the document's own folder, and leaves InitialDirectory unset when neither
					// exists.
					path = Path.GetDirectoryName(_currtDoc.FileName) + Path.DirectorySeparatorChar + "StandardDefFiles" + @"\";

					if (!Directory.Exists(path))
					{
						// prepare initial dir
						path = Path.GetDirectoryName(_currtDoc.FileName);
						if (Directory.Exists(path))
							openDlg.InitialDirectory = path;
					}
					else
					{
						openDlg.InitialDirectory = path;
					}//else
					openDlg.Multiselect = false;
					openDlg.RestoreDirectory = true;
					// The only file type offered is the extension registered for
					// MarkersDefinitions.
					openDlg.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("SagaDoc"), "*" + Ralralin.Utility_classes.CSagaFile.gExtension[(int)TreeFolderNames.MarkersDefinitions]));

					if (openDlg.ShowDialog() != CommonFileDialogResult.Ok)
					{
						return null;
					}
					else
					{
						MarkersDef = LoadMarkersDef(openDlg.FileName);
						// The document is marked changed as soon as a file is chosen, even when
						// the load below returns null.
						_currtDoc.SetChanged(true);
					}
				}
				return MarkersDef;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Returns a new CMarkers read from the file's binary stream at the file's version, or null
		/// when tvers does not return OK or anything throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
public static Ralralin.DocClasses.Markers_Classes.CMarkers LoadMarkersDef(string markerFileName)
		{

			try
			{
				Ralralin.DocClasses.Markers_Classes.CMarkers Def;

				// open the marker file
				CSagaFile f = new CSagaFile(markerFileName, TreeFolderNames.MarkersDefinitions);
				if (f.tvers(2, 1) == return_val.OK)
				{
					Def = new Ralralin.DocClasses.Markers_Classes.CMarkers();
					Def.GetFrom(f.BinaryReaderStream, f.Version);
					f.Close();
					return Def;

				}//if

				return null;
			}
			catch
			{
				return null;
			}
		}//LoadMarkersDef

		[MethodImpl(MethodImplOptions.NoInlining)]
protected override void DoPreview()
		{
			// Resets the position so a preview always starts from the first marker.
			pritedLine = 0;
			base.DoPreview();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
protected override void DoSendTo()
		{
			// Same reset before sending to a printer.
			pritedLine = 0;
			base.DoSendTo();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
public override int GetNbPages()
		{
			// Returns the count from the latest PrintContents call.
			return pages;
		}

		//input: e=event, contentWidth,contentHeight=width & height of graphics region
		[MethodImpl(MethodImplOptions.NoInlining)]
public override void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight)
		{
			// Prints one page per call: a title row, then up to rowsonpage markers starting at
			// pritedLine, inside a gray frame.
			Font f = new Font("Arial", 12);
			SolidBrush blackBrush = new SolidBrush(Color.Black);
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);

			// some brushes and pens
			Pen grayPen = new Pen(Color.Gray);

			// some measures

			float lineHeight, lineWidth, colwidth;
			lineWidth = lineHeight = f.GetHeight(e.Graphics);
			int max = thisDoc.MarkersDef.Count;

			// space reserved for the titles
			colwidth = contentWidth / 160.0f;
			// Rows fit into the height left after the title line and 8 pixels. Example:
			// contentHeight 1000 and line height 18.4 give 52 rows, so 120 markers take 3 pages.
			int rowsonpage = (int)((contentHeight - lineHeight - 8) / lineWidth);
			pages = max == 0 ? 1 : (int)Math.Ceiling((double)max / rowsonpage);
			int i;
			// max is reused as the number of markers still to print; it is capped at one page, and
			// HasMorePages asks for another call.
			if ((max = thisDoc.MarkersDef.Count - pritedLine) > rowsonpage)
			{
				max = rowsonpage;
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
			int row = 4;

			// draw the frame
			int height = (int)(lineHeight + max * lineWidth);
			e.Graphics.DrawRectangle(grayPen, 4, 4, contentWidth - 8, height);
			// end of drawing frame

			int[] colx = new int[7];
			int x, icol;

			// first the column titles
			icol = 0;
			colx[icol++] = 4;
			colx[icol++] = (int)(15 * colwidth + 4);
			colx[icol++] = (int)(70 * colwidth + 4);
			colx[icol++] = (int)(90 * colwidth + 4);
			colx[icol++] = (int)(115 * colwidth + 4);
			colx[icol++] = (int)(135 * colwidth + 4);
			colx[icol++] = (int)(160 * colwidth);
			//
			icol = 0;
			string res;
			x = centerStr(e.Graphics, res = Utilities.GetString(CategoryMess.Info, "Header_Number"), f, colx, icol++);

			e.Graphics.DrawString(res, f, blackBrush, x, row, format);
			// Each separator runs down the right edge of the column just titled, to the bottom of
			// the frame.
			e.Graphics.DrawLine(grayPen, colx[icol], row, colx[icol], row + height);
			x = centerStr(e.Graphics, res = Utilities.GetString(CategoryMess.Info, "Header_Name"), f, colx, icol++);
			e.Graphics.DrawString(res, f, blackBrush, x, row, format);
			e.Graphics.DrawLine(grayPen, colx[icol], row, colx[icol], row + height);
			x = centerStr(e.Graphics, res = Utilities.GetString(CategoryMess.Info, "Header_ShortName"), f, colx, icol++);
			e.Graphics.DrawString(res, f, blackBrush, x, row, format);
			e.Graphics.DrawLine(grayPen, colx[icol], row, colx[icol], row + height);
			x = centerStr(e.Graphics, res = Utilities.GetString(CategoryMess.Info, "Header_Visible"), f, colx, icol++);
			e.Graphics.DrawString(res, f, blackBrush, x, row, format);
			e.Graphics.DrawLine(grayPen, colx[icol], row, colx[icol], row + height);
			x = centerStr(e.Graphics, res = Utilities.GetString(CategoryMess.Info, "Header_Color"), f, colx, icol++);
			e.Graphics.DrawString(res, f, blackBrush, x, row, format);
			e.Graphics.DrawLine(grayPen, colx[icol], row, colx[icol], row + height);
			x = centerStr(e.Graphics, res = Utilities.GetString(CategoryMess.Info, "Header_Radius"), f, colx, icol++);
			e.Graphics.DrawString(res, f, blackBrush, x, row, format);

			// draw a line below the tiltles

			if (max > 0)
			{
				row += (int)lineHeight;
				SolidBrush brush;
				Pen pen;

				pen = new Pen(Color.DarkGray);
				// The line under the titles is drawn only when the page has rows.
				e.Graphics.DrawLine(grayPen, 4, row, contentWidth - 4, row);
				for (i = 0; i < max; i++)
				{
					icol = 0;
					Marker marker = thisDoc.MarkersDef[pritedLine + i];

					// number
					x = centerStr(e.Graphics, res = marker.Number.ToString(), f, colx, icol++);
					e.Graphics.DrawString(res, f, blackBrush, x, row, format);

					// Name and short name are left-aligned at the column start; the other values
					// are centered.
					e.Graphics.DrawString(marker.Name, f, blackBrush, colx[icol++], row, format);

					e.Graphics.DrawString(marker.ShortName, f, blackBrush, colx[icol++], row, format);

					// Visible
					x = centerStr(e.Graphics, res = marker.Visible.ToString(), f, colx, icol++);
					e.Graphics.DrawString(res, f, blackBrush, x, row, format);

					// color
					brush = new SolidBrush(marker.Color);
					// The color swatch sits 2 pixels inside the cell with a dark gray outline, and
					// the fill is inset 2 more pixels.
					Rectangle rect = new Rectangle(colx[icol] + 2, row + 2, colx[icol + 1] - colx[icol] - 4, (int)(lineHeight - 4));
					e.Graphics.DrawRectangle(pen, rect);
					rect.Inflate(-2, -2);
					e.Graphics.FillRectangle(brush, rect);
					icol++;

					// radius
					x = centerStr(e.Graphics, res = marker.Radius.ToString(), f, colx, icol++);
					e.Graphics.DrawString(res, f, blackBrush, x, row, format);

					row += (int)lineWidth;
				}//for
				// i equals max here, so the next page starts right after the last row printed.
				pritedLine += i;
				pen.Dispose();
			}
			// Resetting after the final page makes the next print start from the top again.
			if (!e.HasMorePages) pritedLine = 0;

			blackBrush.Dispose();
			grayPen.Dispose();
		}//PrintContents

		/// <summary>
		/// Returns the x that centers s between col[i] and col[i+1]. Example: edges 79 and 354 with
		/// a text width of 60 give 79 + (275 - 60) / 2 = 186; text wider than the column starts
		/// left of the column.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private int centerStr(Graphics g, string s, Font f, int[] col, int i)
		{
			SizeF size = g.MeasureString(s, f);
			return ((int)(col[i] + (col[i + 1] - col[i] - size.Width) / 2));
		}//centerStr

		[MethodImpl(MethodImplOptions.NoInlining)]
public override void DoOnClosing()
		{
			base.DoOnClosing();
			// Clearing the singleton lets the next ShowMarkersEditor build a fresh editor.
			theOneMarkersEditor = null;
			thisDoc.MarkersDef.listChange -= listChangeHandler;
		}//DoOnClosing


		/// <summary>
		/// Edits are already in MarkersDef through the undo commands, so OK only flags the list as
		/// edited when something changed, then closes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private void OnOk(Object sender, EventArgs e)
		{
			if (changed)
			{
				thisDoc.MarkersDef.SetEdited(true);
			}
			Close();
		}//OnOk

		[MethodImpl(MethodImplOptions.NoInlining)]
private void OnCancel(object sender, EventArgs e)
		{
			if (changed)
			{
				// Puts back the copy taken when the document was registered, dropping every edit
				// made since then.
				thisDoc.MarkersDef.Restorefrom(markersdef);
			}
			Close();
		}//OnCancel

		[MethodImpl(MethodImplOptions.NoInlining)]
protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}//if

			base.Dispose(disposing);
		}//Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(MarkersEditor));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.AccessibleDescription = null;
			this.toolStripContainer1.AccessibleName = null;
			resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
			this.toolStripContainer1.ContentPanel.AccessibleDescription = null;
			this.toolStripContainer1.ContentPanel.AccessibleName = null;
			resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
			this.toolStripContainer1.ContentPanel.BackgroundImage = null;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.btnCancel);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.btnOk);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.dataGridView);
			this.toolStripContainer1.ContentPanel.Font = null;
			this.toolTip1.SetToolTip(this.toolStripContainer1.ContentPanel, resources.GetString("toolStripContainer1.ContentPanel.ToolTip"));
			this.toolStripContainer1.Font = null;
			this.toolTip1.SetToolTip(this.toolStripContainer1, resources.GetString("toolStripContainer1.ToolTip"));
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// btnOk
			// 
			this.btnOk.AccessibleDescription = null;
			this.btnOk.AccessibleName = null;
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.BackgroundImage = null;
			this.btnOk.Font = null;
			this.btnOk.Name = "btnOk";
			this.toolTip1.SetToolTip(this.btnOk, resources.GetString("btnOk.ToolTip"));
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.OnOk);
			// 
			// dataGridView
			// 
			this.dataGridView.AccessibleDescription = null;
			this.dataGridView.AccessibleName = null;
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dataGridView.BackgroundImage = null;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Font = null;
			this.dataGridView.Name = "dataGridView";
			this.toolTip1.SetToolTip(this.dataGridView, resources.GetString("dataGridView.ToolTip"));
			this.dataGridView.SizeChanged += new System.EventHandler(this.OnResize);
			// 
			// MarkersEditor
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Font = null;
			this.Name = "MarkersEditor";
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}//class MarkersEditor
}//namespace
