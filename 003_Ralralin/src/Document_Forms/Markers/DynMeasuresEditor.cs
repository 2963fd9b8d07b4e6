/*
 * A tool window that lists the document's dynamic measures in a grid and keeps that grid in step
 * with the document. The user can edit, delete or clear measures, and Cancel rolls them back to a
 * snapshot taken at registration. Selected rows can be turned into variables, then graphed or
 * exported to CSV over a time range chosen with the from/to controls. Only one editor exists at a
 * time: ShowDynMeasuresEditor creates and registers it, ChangeOfDoc moves it to another document,
 * and DoOnClosing unsubscribes it and clears the static reference. PrintContents carries its
 * position from page to page in curPrintedMeas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Resources;

using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.DocClasses.Variable_Classes;

using Ralralin.Pref;

namespace Ralralin.Document_Forms.Markers
{
	/// <summary>
	/// Edits the document's DynMeasures list in place, so every grid edit reaches the document at
	/// once; Cancel is the only path back to the earlier state.
	/// </summary>
	public class DynMeasuresEditor : DocDependantTBForm
	{
        /// <summary>
        /// Says how each end of the export or graph range is found. GetTimeBoundaries reads
        /// beginning only for the start and end only for the stop. Time takes the numeric box
        /// value, and TE takes the time of the named time event picked in the combo box.
        /// </summary>
        public enum TimeMarks
        {
            beginning = 0,
            Time = 1,
            TE = 2,
            end = 3
        }
        /// <summary>
        /// Set by the radio button handlers and read by GetTimeBoundaries. fromTimeMode keeps its
        /// default, beginning (0). The constructor sets toTimeMode to end, which matches the radio
        /// buttons the designer checks.
        /// </summary>
        protected TimeMarks fromTimeMode;
         protected TimeMarks toTimeMode;
        /// <summary>
        /// Name of the last time event chosen or resolved for each end. RegisterDoc uses it to
        /// reselect that entry.
        /// </summary>
        protected string fromTEName;
        protected string toTEName;
        /// <summary>
        /// Copies of the numeric box values, kept by the ValueChanged handlers. RegisterDoc puts
        /// them back when they are within the document duration.
        /// </summary>
        protected int fromTime;
        protected int toTime;

		/// <summary>
		/// Handler instances are kept in fields so the same instances can be unsubscribed when the
		/// document changes or the window closes.
		/// </summary>
		private listChangeHandler		    docListChangeDlg;
		private listChangeHandler           markerDefListChangeDlg;
		private docChangeDlg			    docChgDlg;
        /// <summary>
        /// Copy of the document's measures taken in RegisterDoc and SetMarkerArrayDocument.
        /// CancelButton_Click restores from it.
        /// </summary>
        private DynMeasures   saveddMs;
        /// <summary>
        /// Copy of the row's measure, taken each time one of its cells is validated.
        /// </summary>
        private DynMeasure changedDm;
        /// <summary>
        /// The single open editor, or null when none is open. It is set in ShowDynMeasuresEditor
        /// and cleared in DoOnClosing.
        /// </summary>
        private static DynMeasuresEditor		dynMeasuresEditor;

		/// <summary>
		/// Set by cell edits, cut and clear. When it is false, Cancel closes without restoring.
		/// </summary>
		private bool changed;
        /// <summary>
        /// Total width the grid needs: column widths, a scrollbar if one shows, a 4-pixel margin
        /// and the row headers. CreateGridStyle sizes the window from it, and the resize handler
        /// gives the difference to the first column.
        /// </summary>
        private int widthSoFar;
        /// <summary>
        /// Index of the next measure to print. It advances page by page and goes back to 0 after
        /// the last page.
        /// </summary>
        private int curPrintedMeas;
        /// <summary>
        /// Page count worked out by the last PrintContents call. It starts at 1 so GetNbPages has a
        /// value before any printing.
        /// </summary>
        private int curNbPages;

		private System.ComponentModel.IContainer components;

		protected System.Windows.Forms.ToolStrip                toolStrip2;
		protected System.Windows.Forms.ToolStripButton          cutToolStripButton;
		protected System.Windows.Forms.ToolStripButton          clearToolStripButton;
		private System.Windows.Forms.Button                     CancelButton;
		private System.Windows.Forms.Button                     OKButton;
        private System.Windows.Forms.DataGridView               DataGridMarkers;
        private System.Windows.Forms.ToolStripSeparator         toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton             fromLatestToolStripButton;
        private System.Windows.Forms.ToolStripButton           fromBeginningToolStripButton;
	  protected System.Windows.Forms.GroupBox                   toGroupBox;
		protected System.Windows.Forms.RadioButton 				toEndRadioButton;
		protected System.Windows.Forms.ComboBox 					toTEComboBox;
		protected System.Windows.Forms.NumericUpDown 			ToNumericUpDown;
		protected System.Windows.Forms.RadioButton 				toTimeRadioButton;
		protected System.Windows.Forms.RadioButton 				toTERadioButton;
	protected System.Windows.Forms.GroupBox 					fromGroupBox;
		protected System.Windows.Forms.RadioButton 				fromBeginningRadioButton;
		protected System.Windows.Forms.ComboBox 					fromTEComboBox;
		protected System.Windows.Forms.NumericUpDown 			FromNumericUpDown;
		protected System.Windows.Forms.RadioButton 				fromTERadioButton;
		protected System.Windows.Forms.RadioButton 				fromTimeRadioButton;
	private System.Windows.Forms.ToolStripButton exportToolStripButton;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DynMeasuresEditor()
		{
            InitializeComponent();
            // One page is reported until PrintContents has measured the real count.
            curNbPages = 1;
            // Matches the designer default where toEndRadioButton is checked. Without this,
            // toTimeMode would stay at beginning (0).
            toTimeMode = TimeMarks.end;
		  // The grid events are wired here because the designer code only hooks SizeChanged on the
		  // grid.
		  this.DataGridMarkers.CellValidating += new DataGridViewCellValidatingEventHandler(DataGridMarkers_CellValidating);
		  this.DataGridMarkers.CellValueChanged += new DataGridViewCellEventHandler(DataGridMarkers_CellValueChanged);
		  this.DataGridMarkers.DoubleClick += new EventHandler(DataGridMarkers_DoubleClick);

            this.toolStrip2.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());

            // Moves toolStrip2 out of the content panel and into the inherited top tool strip
            // panel, 220 pixels to the right of toolStrip1.
            this.toolStrip2.Location = new Point(220, 0);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
            this.toolStrip1.Location = new Point(0, 0);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void RegisterDoc(CDocument aDoc)
		{
			// Everything below reads thisDoc, so the base registration has to come first.
			base.RegisterDoc(aDoc);

          // Builds the columns and binds the grid to thisDoc.DynMeasures, so it needs the document
          // already registered.
          CreateGridStyle();

          // Snapshot taken before any edit, so Cancel can return the list to its state at opening.
          saveddMs = thisDoc.DynMeasures.Copy();

          docListChangeDlg = new listChangeHandler(DocClass_Changed);
          thisDoc.DynMeasures.listChange += docListChangeDlg;

            markerDefListChangeDlg = new listChangeHandler(MarkerDefClass_Changed);
            thisDoc.MarkersDef.listChange += markerDefListChangeDlg;

            // Maximum is set before Value because a NumericUpDown rejects a Value outside its
            // range. For example, with a duration of 5000 and a saved fromTime of 1200 in Time
            // mode, the box shows 1200; otherwise it shows the document's GetDBTime value.
            FromNumericUpDown.Maximum = (int)thisDoc.Duration;
            if (fromTimeMode == TimeMarks.Time && (fromTime >= 0) && (fromTime < thisDoc.Duration))
                FromNumericUpDown.Value = fromTime;
            else
                FromNumericUpDown.Value = (decimal)thisDoc.GetDBTime();

            // The same pattern for the stop box, with the document's GetFNTime value as the
            // fallback.
            ToNumericUpDown.Maximum = (int)thisDoc.Duration;
            if (fromTimeMode == TimeMarks.Time && (toTime >= 0) && (toTime < thisDoc.Duration))
                ToNumericUpDown.Value = toTime;
            else
                ToNumericUpDown.Value = (decimal)thisDoc.GetFNTime();
            

            // Listens for document changes so the grid refreshes when the current time or image
            // moves.
            docChgDlg = new docChangeDlg(thisDoc_docChangeDlg);
            thisDoc.docChangeDlg += docChgDlg;
            // Restores the radio buttons from the saved modes. Setting Checked raises
            // CheckedChanged, which enables or disables the matching numeric box and combo box.
            fromBeginningRadioButton.Checked = fromTimeMode == TimeMarks.beginning;
            fromTimeRadioButton.Checked = fromTimeMode == TimeMarks.Time;
            fromTERadioButton.Checked = fromTimeMode == TimeMarks.TE;
            toEndRadioButton.Checked = toTimeMode == TimeMarks.end;
            toTimeRadioButton.Checked = toTimeMode == TimeMarks.Time;
            toTERadioButton.Checked = toTimeMode == TimeMarks.TE;


            // The combo box lists the time event objects and shows their Name property.
            fromTEComboBox.DataSource = thisDoc.itsTimeEventArray;
            fromTEComboBox.DisplayMember = "Name";
            // Tries to reselect the time event used last time, by its name.
            if (fromTEName != null)
                fromTEComboBox.SelectedItem = fromTEName;

            // The stop combo box is bound to a clone so it gets its own currency manager. With the
            // same list in the same BindingContext, the two combo boxes would share one selection.
            toTEComboBox.DataSource = thisDoc.itsTimeEventArray.Clone();
            toTEComboBox.DisplayMember = "Name";
            if (toTEName != null)
                toTEComboBox.SelectedItem = toTEName;

            // Rebuilds both time event combo boxes whenever the document's time events change.
            thisDoc.itsTimeEventArray.listChange += new listChangeHandler(itsTimeEventArray_listChange);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetMarkerArrayDocument(CDocument a)
		{
            // Detaches every handler from the old document before switching. Removing a newly
            // created delegate works because delegates compare equal by target and method.
            if (thisDoc != null)
            {
                thisDoc.DynMeasures.listChange -= docListChangeDlg;
                thisDoc.MarkersDef.listChange -= markerDefListChangeDlg;
                thisDoc.docChangeDlg -= docChgDlg;
                thisDoc.itsTimeEventArray.listChange -= new listChangeHandler(itsTimeEventArray_listChange);
            }
            base.RegisterDoc(a);

            // Takes a fresh snapshot, so Cancel now restores the new document's measures.
            saveddMs = thisDoc.DynMeasures.Copy();
            docListChangeDlg = new listChangeHandler(DocClass_Changed);
            thisDoc.DynMeasures.listChange += docListChangeDlg;

            markerDefListChangeDlg = new listChangeHandler(MarkerDefClass_Changed);
            thisDoc.MarkersDef.listChange += markerDefListChangeDlg;

			// Reuses the existing docChgDlg instance so DoOnClosing can remove it later.
			thisDoc.docChangeDlg += docChgDlg;
			thisDoc.itsTimeEventArray.listChange += new listChangeHandler(itsTimeEventArray_listChange);

			// Clearing the DataSource first forces the grid to rebind to the new list instead of
			// keeping the old binding.
			DataGridMarkers.DataSource = null;
			DataGridMarkers.DataSource = thisDoc.DynMeasures;
			DataGridMarkers.Refresh();
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DoOnClosing()
		{
			base.DoOnClosing();
			// Clearing the static reference lets the next ShowDynMeasuresEditor call build a new
			// window.
			dynMeasuresEditor = null;
			if (thisDoc != null)
				thisDoc.docChangeDlg -= docChgDlg;

           thisDoc.DynMeasures.listChange -= docListChangeDlg;
            thisDoc.MarkersDef.listChange -= markerDefListChangeDlg;
            thisDoc.itsTimeEventArray.listChange -= new listChangeHandler(itsTimeEventArray_listChange);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OKButton_Click(object sender, EventArgs e)
		{
			// Edits are already applied to the document's list, so OK only closes the window.
			this.Close();
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CancelButton_Click(object sender, EventArgs e)
		{
			// Rolls back to the snapshot only when a cell edit, cut or clear has happened since
			// registration.
			if (changed) 
				{
				thisDoc.DynMeasures.Restorefrom(saveddMs);
				}
			Close();
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateGridStyle()
		{
            // Each column is bound to a DynMeasure property through DataPropertyName. Headers come
            // from localized strings. Sorting is turned off so row indexes match list indexes.
            DataGridViewTextBoxColumn grdName = new DataGridViewTextBoxColumn();
            grdName.Name = "Name";
            grdName.DataPropertyName = "Name";
            grdName.HeaderText = Utilities.GetString(CategoryMess.Info, "Name2");
            grdName.SortMode = DataGridViewColumnSortMode.NotSortable;
            grdName.Width = 200; 
            DataGridMarkers.Columns.Add(grdName);

            DataGridViewTextBoxColumn grdType = new DataGridViewTextBoxColumn();
            grdType.Name = "Type";
            grdType.DataPropertyName = "DynMeasureTypeName";
            grdType.HeaderText = Utilities.GetString(CategoryMess.Info, "Type2");
            // The type is shown but cannot be edited.
            grdType.ReadOnly = true;
            grdType.Width = 80;
            DataGridMarkers.Columns.Add(grdType);

            DataGridViewTextBoxColumn grdCam = new DataGridViewTextBoxColumn();
            grdCam.Name = "Cam";
            grdCam.DataPropertyName = "Camera";
            grdCam.HeaderText = Utilities.GetString(CategoryMess.Info, "Cam2");
            grdCam.Width = 40;
            grdCam.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DataGridMarkers.Columns.Add(grdCam);

            DataGridViewTextBoxColumn grdColor = new DataGridViewTextBoxColumn();
            grdColor.Name = "Measure";
            grdColor.DataPropertyName = "Measure";
            grdColor.HeaderText = Utilities.GetString(CategoryMess.Info, "Meas2");
            grdColor.Width = 60;
            grdColor.DefaultCellStyle.Alignment= DataGridViewContentAlignment.MiddleRight;
            DataGridMarkers.Columns.Add(grdColor);

            DataGridViewCheckBoxColumn grdVisible = new DataGridViewCheckBoxColumn();
            grdVisible.Name = "Visible";
            grdVisible.DataPropertyName = "Visible";
           grdVisible.HeaderText = "\nC" + Utilities.GetString(CategoryMess.Info, "Visible") + "\nA";
            grdVisible.Width = 65;
            grdVisible.DefaultCellStyle.Alignment= DataGridViewContentAlignment.MiddleCenter;
            grdVisible.ToolTipText = Utilities.GetString(CategoryMess.Info, "VisibleMess");
            DataGridMarkers.Columns.Add(grdVisible);

            // Having a DataError handler at all stops DataGridView from showing its default error
            // dialog when a typed cell value cannot be converted.
            DataGridMarkers.DataError += new DataGridViewDataErrorEventHandler(DataGridMarkers_DataError);

            // Turned off before binding so the grid shows only the five columns built above.
            DataGridMarkers.AutoGenerateColumns = false;
			DataGridMarkers.DataSource = thisDoc.DynMeasures;

			// Example: 200+80+40+60+65 = 445. With no vertical scrollbar, the 4-pixel margin and a
			// 41-pixel row header, the client width becomes 490.
			for (int i=0; i<DataGridMarkers.ColumnCount; i++)
				widthSoFar += DataGridMarkers.Columns[i].Width;

			if (Utilities.IsVScrollBarVisible(DataGridMarkers))
				widthSoFar += SystemInformation.VerticalScrollBarWidth;

			widthSoFar += 4;

			if (DataGridMarkers.RowHeadersVisible)
				widthSoFar += DataGridMarkers.RowHeadersWidth;

			this.ClientSize = new Size(widthSoFar, this.ClientSize.Height);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataGridMarkers_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}
        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshMarkerList()
		{
			// To update the list after a change
			if (DataGridMarkers.IsCurrentCellInEditMode) return; // Mono commits the edit again when the rows are rebound
			((CurrencyManager)DataGridMarkers.BindingContext[thisDoc.DynMeasures]).Refresh();
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void tablEvents_Resize(object sender, EventArgs e)
		{
			// Wired to the grid's SizeChanged event. Example: client width 600 and widthSoFar 490
			// give a delta of 110, so column 0 grows from 200 to 310 and widthSoFar becomes 600.
			// Shrinking gives a negative delta.
			if (!enterDialog)
			{
				// We want to resize the passed width so that it takes all the free width.
				int		delta = ClientSize.Width - widthSoFar;

				DataGridMarkers.Columns[0].Width += delta;
				widthSoFar += delta;
			}
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataGridMarkers_DoubleClick(object sender, EventArgs e)
		{
			// Converts the screen cursor position to grid coordinates, because DoubleClick carries
			// no location.
			System.Drawing.Point p = DataGridMarkers.PointToClient(System.Windows.Forms.Cursor.Position);
			DataGridView.HitTestInfo hti = DataGridMarkers.HitTest(p.X, p.Y);

			// x0 is the left edge of the fifth column (Visible): the row header plus the four
			// columns before it. Horizontal scrolling is not taken into account.
			int x0 = DataGridMarkers.RowHeadersWidth + DataGridMarkers.Columns[0].Width
				+ DataGridMarkers.Columns[1].Width + DataGridMarkers.Columns[2].Width
				+ DataGridMarkers.Columns[3].Width;

			// Any column header double-click left of the Visible column's right edge reaches this
			// branch. Only the first 12 pixels of the Visible header hide all measures; anywhere
			// else shows all of them.
			if (hti.Type == DataGridViewHitTestType.ColumnHeader
				&& p.X < x0+ DataGridMarkers.Columns[4].Width) 
			{
				// Header "Visible" double clicked
				if ( (p.X > x0) && (p.X <x0+12)  )
					thisDoc.DynMeasures.AllVisible = false;
				else
					thisDoc.DynMeasures.AllVisible = true;
			}
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataGridMarkers_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The guard skips rows that have no list entry yet, such as the grid's uncommitted new
            // row, whose index equals Count.
            if (e.RowIndex < thisDoc.DynMeasures.Count)
              changedDm = thisDoc.DynMeasures[e.RowIndex].Copy();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataGridMarkers_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
		  // Marks the editor, the row and the document as changed, then broadcasts the changed
		  // measure to the list's other listeners.
		  changed = true;
		  thisDoc.DynMeasures[e.RowIndex].Changed = true;
		  thisDoc.DynMeasures.BroadcastChange(thisDoc.DynMeasures[e.RowIndex], 2);
		  thisDoc.SetChanged(true);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DocClass_Changed(int code, object sender)
		{
            // Ignores notices this form sent itself. The listed codes refresh the grid, and any
            // other code is ignored.
            if (sender == this)
              return;

            switch (code)
            {
                case (int)DynMeasures.Changed.mkAdd:
                case (int)DynMeasures.Changed.mkChange:
                case (int)DynMeasures.Changed.mkEnlarge:
                case (int)DynMeasures.Changed.mkDrag:
                case (int)DynMeasures.Changed.mkCommentInsert:
                case (int)DynMeasures.Changed.mkCommentChange:
                case (int)DynMeasures.Changed.mkPointRedim:
                    RefreshMarkerList();
                    break;
            }
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MarkerDefClass_Changed(int code, object sender)
        {
            // Uses the DynMeasures change codes for the marker definition list. When definitions
            // change, measure names are updated from them before the grid refreshes.
            if (sender == this)
                return;

            switch (code)
            {
                case (int)DynMeasures.Changed.mkAdd:
                case (int)DynMeasures.Changed.mkChange:
                case (int)DynMeasures.Changed.mkEnlarge:
                case (int)DynMeasures.Changed.mkDrag:
                case (int)DynMeasures.Changed.mkCommentInsert:
                case (int)DynMeasures.Changed.mkCommentChange:
                case (int)DynMeasures.Changed.mkPointRedim:
                    thisDoc.DynMeasures.UpdateNamesFrom(thisDoc.MarkersDef);
                    RefreshMarkerList();
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void thisDoc_docChangeDlg(kDocChgReasons	code, object sender)
		{
			// Refreshes only when the current time or current image changes.
			if ((code != kDocChgReasons.NewCurrentTime) && (code != kDocChgReasons.NewCurrentIm)) return;

			RefreshMarkerList();
		}


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void itsTimeEventArray_listChange(int a, object b)
        {
            switch (a)
            {
                case (int)TimeEventArray.TimeEventChanged.addTimeEvent:
                case (int)TimeEventArray.TimeEventChanged.moveTimeEvent:
                    case (int)TimeEventArray.TimeEventChanged.clone:
                case (int)TimeEventArray.TimeEventChanged.removeTimeEvent:
                case (int)TimeEventArray.TimeEventChanged.timeEventChanged:
                    // Setting the DataSource to null and then back to the list makes each combo
                    // box reload its items. The stop combo box gets a new BindingContext so its
                    // selection stays separate from the start combo box, now that both are bound
                    // to the same list.
                    fromTEComboBox.DataSource = null;
                    fromTEComboBox.DataSource = thisDoc.itsTimeEventArray;
                    toTEComboBox.DataSource = null;
                    toTEComboBox.BindingContext = new BindingContext();
                    toTEComboBox.DataSource = thisDoc.itsTimeEventArray;
                    break;
            }           
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowDynMeasuresEditor(CDocument doc)
		{
			// Keeps a single instance. A second call only brings the open window to the front and
			// ignores the document passed in.
			if (dynMeasuresEditor == null)
			{
				dynMeasuresEditor = new DynMeasuresEditor();
				dynMeasuresEditor.RegisterDoc(doc);
				dynMeasuresEditor.Show();
			}
			else
				dynMeasuresEditor.BringToFront();
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ChangeOfDoc(CDocument doc)
		{
			// Does nothing when no editor is open.
			if (dynMeasuresEditor != null)
				dynMeasuresEditor.SetMarkerArrayDocument(doc);
		}

       
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int GetNbPages()
        {
          // Value worked out by the last PrintContents call.
          return curNbPages;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PrintContents(System.Drawing.Printing.PrintPageEventArgs e, int contentWidth, int contentHeight)
        {

            Font myFont = new Font (Utilities.stdFont.FontFamily, 12.0f);
            SolidBrush myBrush = new SolidBrush (Color.Black);
            StringFormat myFormat = new StringFormat(StringFormatFlags.NoWrap);
            Pen      myPen = new Pen(Color.Gray);
            // Column boundaries as fractions of the width, offset by 4. Example: contentWidth 640
            // gives 4, 324, 424, 484, 564 and 644, so the name column takes the first half.
            int[] positions = {   4,      (int)(contentWidth*80/160f+4),
                                    (int)(contentWidth*105/160f+4),
                                    (int)(contentWidth*120/160f+4),
                                    (int)(contentWidth*140/160f+4),
                                    (int)(contentWidth*160/160f+4)};


            string s;
            float fontHeight = myFont.GetHeight(e.Graphics);
            float interLine = fontHeight;
            int nb = thisDoc.DynMeasures.Count;
            // Rows that fit under the header. Example: contentHeight 1000 and fontHeight 18.4 give
            // (1000-18.4-8)/18.4 = 52.9, so 52 rows. With 120 measures, curNbPages = ceil(120/52)
            // = 3, and the pages print 52, 52 and 16 rows.
            int lines = (int)((contentHeight - fontHeight - 8) / interLine);
            curNbPages = nb == 0 ? 1 : (int)Math.Ceiling((double)nb/ (double)lines);

            int itemsToPrint;
            // Takes what remains after the pages already printed, caps it at one page and asks for
            // another page when more remain.
            if ((itemsToPrint = thisDoc.DynMeasures.Count - curPrintedMeas) > lines)
            {
                itemsToPrint = lines;
                e.HasMorePages = true;
            }
            else
                e.HasMorePages = false;

            int pos = 4;
            // The frame's height covers the header line plus one line per row printed on this
            // page.
            int rectSurface = (int)(fontHeight + itemsToPrint * interLine);

            e.Graphics.DrawRectangle(myPen, 4, 4, contentWidth - 8, rectSurface);
            e.Graphics.DrawString(Utilities.GetString(CategoryMess.Info, "Name2"), myFont, myBrush,
                positions[0], pos, myFormat);
            e.Graphics.DrawLine(myPen, positions[1], pos, positions[1], pos + rectSurface);
            s = Utilities.GetString(CategoryMess.Info, "Type2");
            // Centers the header text inside its column, the same way rtxCenterText does for rows.
            int xPos = (int)(positions[1] + (positions[2] - positions[1] - e.Graphics.MeasureString(s, myFont).Width) / 2);
            e.Graphics.DrawString(s, myFont, myBrush, xPos, pos, myFormat);
            e.Graphics.DrawLine(myPen, positions[2], pos, positions[2], pos + rectSurface);
            s = Utilities.GetString(CategoryMess.Info, "Cam2");
             xPos = (int)(positions[2] + (positions[3] - positions[2] - e.Graphics.MeasureString(s, myFont).Width) / 2);
            e.Graphics.DrawString(s, myFont, myBrush, xPos, pos, myFormat);
            e.Graphics.DrawLine(myPen, positions[3], pos, positions[3], pos + rectSurface);
            s = Utilities.GetString(CategoryMess.Info, "Meas2");
            xPos = (int)(positions[3] + (positions[4] - positions[3] - e.Graphics.MeasureString(s, myFont).Width) / 2);
            e.Graphics.DrawString(s, myFont, myBrush, xPos, pos, myFormat);
            e.Graphics.DrawLine(myPen, positions[4], pos, positions[4], pos + rectSurface);
            s = Utilities.GetString(CategoryMess.Info, "Visible");
            xPos = (int)(positions[4] + (positions[5] - positions[4] - e.Graphics.MeasureString(s, myFont).Width) / 2);
            e.Graphics.DrawString(s, myFont, myBrush, xPos, pos, myFormat);

            // Rows are drawn only when some remain. An empty list still prints the framed header.
            if (itemsToPrint > 0)
            {
                pos += (int)(fontHeight);

                Pen linePen = new Pen(Color.DarkGray);
                e.Graphics.DrawLine(myPen, 4, pos, contentWidth - 4, pos);

                int i;
                for (i = 0; i < itemsToPrint; i++)
                {
                    // Reads measures from curPrintedMeas onward, so each page continues where the
                    // previous one stopped.
                    DynMeasure ms = thisDoc.DynMeasures[curPrintedMeas + i];
                    e.Graphics.DrawString(ms.Name, myFont, myBrush,
                        positions[0] , pos, myFormat);

                    xPos = rtxCenterText(e.Graphics, s = ms.DynMeasureTypeName, myFont, positions, 1);
                    e.Graphics.DrawString(s, myFont, myBrush, xPos, pos, myFormat);

                      xPos = rtxCenterText(e.Graphics, s = ms.Camera.ToString(), myFont, positions, 2);
                    e.Graphics.DrawString(s, myFont, myBrush, xPos, pos, myFormat);

                    xPos = rtxCenterText(e.Graphics, s = ms.MeasureText, myFont, positions, 3);
                    e.Graphics.DrawString(s, myFont, myBrush, xPos, pos, myFormat);

                    xPos = rtxCenterText(e.Graphics, s = ms.Visible.ToString(), myFont, positions, 4);
                    e.Graphics.DrawString(s, myFont, myBrush, xPos, pos, myFormat);

                    pos += (int)(interLine);
                }
                curPrintedMeas += i;
                linePen.Dispose();
            }
            // Going back to 0 after the last page makes the next print job start at the first
            // measure.
            if (!e.HasMorePages)
                curPrintedMeas = 0;
            myBrush.Dispose();
            myPen.Dispose();

        }


        /// <summary>
        /// Returns the x position that centers t between positions[y] and positions[y+1]. Example:
        /// 324 and 424 with a 40-pixel-wide text give 324 + (100-40)/2 = 354. Text wider than the
        /// column starts left of the column.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int rtxCenterText(Graphics g, string t, Font f, int[] positions, int y)
        {
            SizeF s =  g.MeasureString(t, f);
            return  (int)(positions[y] + (positions[y + 1] - positions[y] - s.Width) / 2);
        }


        private void cutToolStripButton_Click(object sender, EventArgs e)
        {
            // All indexes are collected before anything is removed, so they still point at the
            // right measures when Remove gets them in a single call.
            int[] selectedIndexes = new int[DataGridMarkers.SelectedRows.Count];
            for (int i = 0; i < selectedIndexes.Length; i++)
            {
                selectedIndexes[i] = DataGridMarkers.SelectedRows[i].Index;
                DynMeasure sms = thisDoc.DynMeasures[selectedIndexes[i]];
                // Removes the variable named after each deleted measure, if the document has one.
                CVariable v = thisDoc.tabvar.GetVarByName(sms.Name);
                if (v != null)
                    thisDoc.tabvar.Remove(v);
            }
            thisDoc.DynMeasures.Remove(thisDoc, selectedIndexes);
            changed = true;
        }

        /// <summary>
        /// Removes the variable of each measure by name, then empties the measure list.
        /// </summary>
        private void clearToolStripButton_Click(object sender, EventArgs e)
        {
            foreach (DynMeasure sms in thisDoc.DynMeasures)
            {
                CVariable v = thisDoc.tabvar.GetVarByName(sms.Name);
                if (v != null)
                    thisDoc.tabvar.Remove(v);
            }
            thisDoc.DynMeasures.RemoveAll(thisDoc);
            changed = true;
        }
        
        /// <summary>
        /// Wired to the button with the variable_add image. It graphs the selected measures.
        /// </summary>
        private void fromBeginningToolStripButton_Click_1(object sender, EventArgs e)
        {
            CreateDynMeasureGraph();
        }

        /// <summary>
        /// Needs at least one variable built from the selection and a valid time range. The range
        /// is turned into images and set as the document's DB and FN images before the view is
        /// shown. The graph is named "Cinematic" plus AnimatedViewCount+1.
        /// </summary>
        private void CreateDynMeasureGraph()
        {
            try
            {
                CVarArray v = ExtractMeasureVarsFromEditor();
                int begin, end;
                if ((v != null) && (v.Count > 0) && GetTimeBoundaries(out begin, out end))
                {
                    DocClasses.Graph_Classes.CMultiVarGraph graph = 
                        new DocClasses.Graph_Classes.CMultiVarGraph(thisDoc, v, "Cinematic" + (thisDoc.AnimatedViewCount+1).ToString());
                    Graph_Forms.GraphicView gv = new Document_Forms.Graph_Forms.GraphicView();
                    gv.RegisterDoc(thisDoc);
                    thisDoc.SetDBImag(thisDoc.ConvTimeToImage(begin));
                    thisDoc.SetFNImag(thisDoc.ConvTimeToImage(end));
                    gv.InitView(graph);
                    gv.Show();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Wired to fromLatestToolStripButton. It opens the preferences form at its Export
        /// category.
        /// </summary>
        private void toolStripSeparator7_Click(object sender, EventArgs e)
        {
            Program.startup.ShowPreferencesForm(PrefCategories.Export);
        }

        /// <summary>
        /// Wired to exportToolStripButton. The file is chosen before the time range is resolved, so
        /// an unknown time event is reported only after the save dialog closes.
        /// </summary>
        private void toolStripSeparator8_Click(object sender, EventArgs e)
        {
            try
            {
                CVarArray v = ExtractMeasureVarsFromEditor();
                if ((v != null) && (v.Count > 0))
                {
                    string fileName = ChooseFilename("csv");
                    if (fileName != null)
                    {
                        int begin, end;
                        if (GetTimeBoundaries(out begin, out end))
                            v.ExportVarValues(fileName, begin, end);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled. Example: with the filter
        /// csv and a document file named run3.vid, the proposed name is run3.csv. A document with
        /// no file name uses its Name.
        /// </summary>
        private string ChooseFilename(string filter)
        {
            string filename = null;
            try
            {
                SaveFileDialog d = new SaveFileDialog();
                d.Filter =
                    "documents (*." + filter + ")|*." + filter;
                d.InitialDirectory = Ralralin.Pref.Preferences.Export.defaultExportFolder;
                string s = thisDoc.FileName;
                if (s != null && s.Length > 0)
                    s = Path.GetFileNameWithoutExtension(s);
                else
                    s = thisDoc.Name;
                s += "." + filter;
                d.FileName = s;
                if (d.ShowDialog() == DialogResult.OK) { filename = d.FileName; }
                d.Dispose();
            }
            catch
            {
            }
            return filename;
        }

        private CVarArray ExtractMeasureVarsFromEditor()
        {
            CVarArray aVarArray = new CVarArray(thisDoc);
            List<int> selectedIndices = new List<int>();
            // Turns selected cells into distinct row indexes, in selection order. A row with
            // several selected cells is counted once.
            for (int i = 0; i < DataGridMarkers.SelectedCells.Count; i++)
            {
                int index = DataGridMarkers.SelectedCells[i].RowIndex;
                if (!selectedIndices.Contains(index))
                    selectedIndices.Add(index);
            }

            for (int i = 0; i < selectedIndices.Count; i++)
            {
                DynMeasure sms = thisDoc.DynMeasures[selectedIndices[i]];
                CVariable vari = null;
                // Angle3Pts takes three marker names, while AngleHori and AngleVerti take two.
                // Other measure types build no variable and are skipped.
                if (sms.DynMeasureType == DynMeasureTypes.Angle3Pts)
                    vari = new CDynAngle2D3PtsVar(thisDoc, sms.NuVideo,
                        sms.MarkerNames[0], sms.MarkerNames[1], sms.MarkerNames[2]);

                else if (sms.DynMeasureType == DynMeasureTypes.AngleHori)
                    vari = new CDynAngle2DHVar(thisDoc, sms.NuVideo, sms.MarkerNames[0], sms.MarkerNames[1]);
                else if (sms.DynMeasureType == DynMeasureTypes.AngleVerti)
                    vari = new CDynAngle2DVVar(thisDoc, sms.NuVideo, sms.MarkerNames[0], sms.MarkerNames[1]);

                if (vari != null)
                {
                    vari.SetName(sms.Name);
                    // A document variable with the same name is reused. Otherwise the new variable
                    // gets its filter, smoothing, color and thickness from the preferences, with
                    // the filter's sample rate set to the document frame rate, and is added to
                    // tabvar.
                    CVariable v = thisDoc.tabvar.GetVarByName(vari.GetName());
                    if (v == null)
                    {
                        Ralralin.MathLib1.FilterSpecs f = Ralralin.Pref.Preferences.Variables.filterSpecs;
                        f.sampleRate = thisDoc.FrameRate;

                        vari.SetFilter(f);
                        vari.SetPolynome(Ralralin.Pref.Preferences.Variables.gSmoothDegrePref,
                                            Ralralin.Pref.Preferences.Variables.gSmoothWidthPref);
                        vari.SetColor(Ralralin.Pref.Preferences.Variables.DefColor);
                        vari.SetCurveThickness(Ralralin.Pref.Preferences.Variables.Thickness);

                        thisDoc.tabvar.Add(vari);
                    }
                    else
                        vari = v;

                    // Each variable, new or reused, is initialised and marked in use before it is
                    // returned.
                    aVarArray.Add(vari);
                    vari.InitVar();
                    vari.SetUpUse(true);
                }
            }
            return aVarArray;
        }


        private bool GetTimeBoundaries(out int begin, out int end)
        {
            // Example: start set to a time event at time 1500 and stop set to end with a duration
            // of 8000 give begin 1500 and end 8000.
            if (fromTimeMode == TimeMarks.beginning)
                begin = 0;
            else if (fromTimeMode == TimeMarks.Time)
                begin = (int)FromNumericUpDown.Value;
            else
            {
                // The time event is looked up by the text the combo box shows. The name found is
                // stored so RegisterDoc can reselect it later.
                Ralralin.Time_Events.TimeEvent te = thisDoc.itsTimeEventArray.FindByName(fromTEComboBox.Text);
                if (te != null)
                {
                    begin = (int)te.Time;
                    fromTEName = te.Name;
                }
                else
                {
                    // An unknown name shows an error, sets the outputs to -1 and returns false, so
                    // callers do nothing.
                    Utilities.ShowMessage(this, null, "ErrReadTECrit", fromTEComboBox.Text,
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                    begin = end = -1;
                    return false;
                }
            }
            if (toTimeMode == TimeMarks.end)
                end = (int)thisDoc.Duration;
            else if (toTimeMode == TimeMarks.Time)
                end = (int)ToNumericUpDown.Value;
            else
            {
                Ralralin.Time_Events.TimeEvent te = thisDoc.itsTimeEventArray.FindByName(toTEComboBox.Text);
                if (te != null)
                {
                    end = (int)te.Time;
                    toTEName = te.Name;
                }
                else
                {
                    Utilities.ShowMessage(this, null, "ErrReadTECrit", toTEComboBox.Text,
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // begin already holds a valid start here, so only end is set to -1.
                    end = -1;
                    return false;
                }
            }
            return true;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void fromBeginningRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (fromBeginningRadioButton.Checked)
            {
                // The fixed start needs neither the numeric box nor the combo box.
                FromNumericUpDown.Enabled = fromTEComboBox.Enabled = false;
                fromTimeMode = TimeMarks.beginning;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void fromTimeRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // The assignment inside the condition enables the box when this button is checked and
            // disables it when it is unchecked. The mode changes only on checking.
            if (FromNumericUpDown.Enabled = fromTimeRadioButton.Checked)
            {
                fromTimeMode = TimeMarks.Time;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FromNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // Keeps fromTime equal to the box value.
            fromTime = (int)FromNumericUpDown.Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void fromTERadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // Same pattern: the combo box is usable only while its radio button is checked.
            if (fromTEComboBox.Enabled = fromTERadioButton.Checked)
            {
                fromTimeMode = TimeMarks.TE;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void fromTEComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the displayed name of the selected start time event.
            fromTEName = fromTEComboBox.Text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void toEndRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (toEndRadioButton.Checked)
            {
                // The fixed stop, the document duration, needs neither input.
                ToNumericUpDown.Enabled = toTEComboBox.Enabled = false;
                toTimeMode = TimeMarks.end;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void toTimeRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // Enables the stop box only while this button is checked.
            if (ToNumericUpDown.Enabled = toTimeRadioButton.Checked)
            {
                toTimeMode = TimeMarks.Time;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ToNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // Keeps toTime equal to the box value.
            toTime = (int)ToNumericUpDown.Value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void toTERadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // Enables the stop combo box only while its radio button is checked.
            if (toTEComboBox.Enabled = toTERadioButton.Checked)
            {
                toTimeMode = TimeMarks.TE;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void toTEComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the displayed name of the selected stop time event.
            toTEName = toTEComboBox.Text;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components first, then lets the base form release its own.
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }


        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Builds the controls and applies localized layout from FormResources. The button handlers
        /// hooked here are: the delspecific image to cut, remove_all to clear, variable_add to the
        /// graph, grah_curves to the Export preferences and Export_Results_ to CSV export. Both
        /// numeric boxes step by 10.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(Ralralin.Document_Forms.Markers.DynMeasuresEditor));
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.cutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.clearToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.fromBeginningToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.fromLatestToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.exportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.DataGridMarkers = new System.Windows.Forms.DataGridView();
            this.toGroupBox = new System.Windows.Forms.GroupBox();
            this.toEndRadioButton = new System.Windows.Forms.RadioButton();
            this.toTEComboBox = new System.Windows.Forms.ComboBox();
            this.ToNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.toTimeRadioButton = new System.Windows.Forms.RadioButton();
            this.toTERadioButton = new System.Windows.Forms.RadioButton();
            this.fromGroupBox = new System.Windows.Forms.GroupBox();
            this.fromBeginningRadioButton = new System.Windows.Forms.RadioButton();
            this.fromTEComboBox = new System.Windows.Forms.ComboBox();
            this.FromNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.fromTERadioButton = new System.Windows.Forms.RadioButton();
            this.fromTimeRadioButton = new System.Windows.Forms.RadioButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridMarkers)).BeginInit();
            this.toGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToNumericUpDown)).BeginInit();
            this.fromGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FromNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.toGroupBox);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.fromGroupBox);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.toolStrip2);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.DataGridMarkers);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.CancelButton);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.OKButton);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            // 
            // toolStrip2
            // 
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripButton,
            this.clearToolStripButton,
            this.toolStripSeparator7,
            this.fromBeginningToolStripButton,
            this.fromLatestToolStripButton,
            this.exportToolStripButton});
            this.toolStrip2.Name = "toolStrip2";
            // 
            // cutToolStripButton
            // 
            this.cutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cutToolStripButton.Image = global::Ralralin.Document_Forms.Markers.Properties.Resources.delspecific;
            resources.ApplyResources(this.cutToolStripButton, "cutToolStripButton");
            this.cutToolStripButton.Name = "cutToolStripButton";
            this.cutToolStripButton.Click += new System.EventHandler(this.cutToolStripButton_Click);
            // 
            // clearToolStripButton
            // 
            this.clearToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearToolStripButton.Image = global::Ralralin.Document_Forms.Markers.Properties.Resources.remove_all;
            resources.ApplyResources(this.clearToolStripButton, "clearToolStripButton");
            this.clearToolStripButton.Name = "clearToolStripButton";
            this.clearToolStripButton.Click += new System.EventHandler(this.clearToolStripButton_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // fromBeginningToolStripButton
            // 
            this.fromBeginningToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fromBeginningToolStripButton.Image = global::Ralralin.Document_Forms.Markers.Properties.Resources.variable_add;
            resources.ApplyResources(this.fromBeginningToolStripButton, "fromBeginningToolStripButton");
            this.fromBeginningToolStripButton.Name = "fromBeginningToolStripButton";
            this.fromBeginningToolStripButton.Click += new System.EventHandler(this.fromBeginningToolStripButton_Click_1);
            // 
            // fromLatestToolStripButton
            // 
            this.fromLatestToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fromLatestToolStripButton.Image = global::Ralralin.Document_Forms.Markers.Properties.Resources.grah_curves;
            resources.ApplyResources(this.fromLatestToolStripButton, "fromLatestToolStripButton");
            this.fromLatestToolStripButton.Name = "fromLatestToolStripButton";
            this.fromLatestToolStripButton.Click += new System.EventHandler(this.toolStripSeparator7_Click);
            // 
            // exportToolStripButton
            // 
            this.exportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportToolStripButton.Image = global::Ralralin.Document_Forms.Markers.Properties.Resources.Export_Results_;
            resources.ApplyResources(this.exportToolStripButton, "exportToolStripButton");
            this.exportToolStripButton.Name = "exportToolStripButton";
            this.exportToolStripButton.Click += new System.EventHandler(this.toolStripSeparator8_Click);
            // 
            // CancelButton
            // 
            resources.ApplyResources(this.CancelButton, "CancelButton");
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // DataGridMarkers
            // 
            resources.ApplyResources(this.DataGridMarkers, "DataGridMarkers");
            this.DataGridMarkers.BackgroundColor = System.Drawing.SystemColors.Control;
            this.DataGridMarkers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridMarkers.Name = "DataGridMarkers";
            this.DataGridMarkers.SizeChanged += new System.EventHandler(this.tablEvents_Resize);
            // 
            // toGroupBox
            // 
            resources.ApplyResources(this.toGroupBox, "toGroupBox");
            this.toGroupBox.Controls.Add(this.toEndRadioButton);
            this.toGroupBox.Controls.Add(this.toTEComboBox);
            this.toGroupBox.Controls.Add(this.ToNumericUpDown);
            this.toGroupBox.Controls.Add(this.toTimeRadioButton);
            this.toGroupBox.Controls.Add(this.toTERadioButton);
            this.toGroupBox.Name = "toGroupBox";
            this.toGroupBox.TabStop = false;
            // 
            // toEndRadioButton
            // 
            resources.ApplyResources(this.toEndRadioButton, "toEndRadioButton");
            this.toEndRadioButton.Checked = true;
            this.toEndRadioButton.Name = "toEndRadioButton";
            this.toEndRadioButton.TabStop = true;
            this.toolTip1.SetToolTip(this.toEndRadioButton, resources.GetString("toEndRadioButton.ToolTip"));
            this.toEndRadioButton.UseVisualStyleBackColor = true;
            this.toEndRadioButton.CheckedChanged += new System.EventHandler(this.toEndRadioButton_CheckedChanged);
            // 
            // toTEComboBox
            // 
            resources.ApplyResources(this.toTEComboBox, "toTEComboBox");
            this.toTEComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toTEComboBox.FormattingEnabled = true;
            this.toTEComboBox.Name = "toTEComboBox";
            this.toolTip1.SetToolTip(this.toTEComboBox, resources.GetString("toTEComboBox.ToolTip"));
            // 
            // ToNumericUpDown
            // 
            resources.ApplyResources(this.ToNumericUpDown, "ToNumericUpDown");
            this.ToNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ToNumericUpDown.Name = "ToNumericUpDown";
            this.toolTip1.SetToolTip(this.ToNumericUpDown, resources.GetString("ToNumericUpDown.ToolTip"));
            // 
            // toTimeRadioButton
            // 
            resources.ApplyResources(this.toTimeRadioButton, "toTimeRadioButton");
            this.toTimeRadioButton.Name = "toTimeRadioButton";
            this.toolTip1.SetToolTip(this.toTimeRadioButton, resources.GetString("toTimeRadioButton.ToolTip"));
            this.toTimeRadioButton.UseVisualStyleBackColor = true;
            this.toTimeRadioButton.CheckedChanged += new System.EventHandler(this.toTimeRadioButton_CheckedChanged);
            // 
            // toTERadioButton
            // 
            resources.ApplyResources(this.toTERadioButton, "toTERadioButton");
            this.toTERadioButton.Name = "toTERadioButton";
            this.toolTip1.SetToolTip(this.toTERadioButton, resources.GetString("toTERadioButton.ToolTip"));
            this.toTERadioButton.UseVisualStyleBackColor = true;
            this.toTERadioButton.CheckedChanged += new System.EventHandler(this.toTERadioButton_CheckedChanged);
            // 
            // fromGroupBox
            // 
            resources.ApplyResources(this.fromGroupBox, "fromGroupBox");
            this.fromGroupBox.Controls.Add(this.fromBeginningRadioButton);
            this.fromGroupBox.Controls.Add(this.fromTEComboBox);
            this.fromGroupBox.Controls.Add(this.FromNumericUpDown);
            this.fromGroupBox.Controls.Add(this.fromTERadioButton);
            this.fromGroupBox.Controls.Add(this.fromTimeRadioButton);
            this.fromGroupBox.Name = "fromGroupBox";
            this.fromGroupBox.TabStop = false;
            // 
            // fromBeginningRadioButton
            // 
            resources.ApplyResources(this.fromBeginningRadioButton, "fromBeginningRadioButton");
            this.fromBeginningRadioButton.Checked = true;
            this.fromBeginningRadioButton.Name = "fromBeginningRadioButton";
            this.fromBeginningRadioButton.TabStop = true;
            this.toolTip1.SetToolTip(this.fromBeginningRadioButton, resources.GetString("fromBeginningRadioButton.ToolTip"));
            this.fromBeginningRadioButton.UseVisualStyleBackColor = true;
            this.fromBeginningRadioButton.CheckedChanged += new System.EventHandler(this.fromBeginningRadioButton_CheckedChanged);
            // 
            // fromTEComboBox
            // 
            this.fromTEComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.fromTEComboBox, "fromTEComboBox");
            this.fromTEComboBox.FormattingEnabled = true;
            this.fromTEComboBox.Name = "fromTEComboBox";
            this.toolTip1.SetToolTip(this.fromTEComboBox, resources.GetString("fromTEComboBox.ToolTip"));
            // 
            // FromNumericUpDown
            // 
            resources.ApplyResources(this.FromNumericUpDown, "FromNumericUpDown");
            this.FromNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.FromNumericUpDown.Name = "FromNumericUpDown";
            this.toolTip1.SetToolTip(this.FromNumericUpDown, resources.GetString("FromNumericUpDown.ToolTip"));
            // 
            // fromTERadioButton
            // 
            resources.ApplyResources(this.fromTERadioButton, "fromTERadioButton");
            this.fromTERadioButton.Name = "fromTERadioButton";
            this.toolTip1.SetToolTip(this.fromTERadioButton, resources.GetString("fromTERadioButton.ToolTip"));
            this.fromTERadioButton.UseVisualStyleBackColor = true;
            this.fromTERadioButton.CheckedChanged += new System.EventHandler(this.fromTERadioButton_CheckedChanged);
            // 
            // fromTimeRadioButton
            // 
            resources.ApplyResources(this.fromTimeRadioButton, "fromTimeRadioButton");
            this.fromTimeRadioButton.Name = "fromTimeRadioButton";
            this.toolTip1.SetToolTip(this.fromTimeRadioButton, resources.GetString("fromTimeRadioButton.ToolTip"));
            this.fromTimeRadioButton.UseVisualStyleBackColor = true;
            this.fromTimeRadioButton.CheckedChanged += new System.EventHandler(this.fromTimeRadioButton_CheckedChanged);
            // 
            // DynMeasuresEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "DynMeasuresEditor";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridMarkers)).EndInit();
            this.toGroupBox.ResumeLayout(false);
            this.toGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToNumericUpDown)).EndInit();
            this.fromGroupBox.ResumeLayout(false);
            this.fromGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FromNumericUpDown)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


    }
}
