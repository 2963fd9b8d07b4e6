/*
 * Edits a document's segment list, a bindable list of Baton items, in a single-instance tool
 * window whose grid is bound directly to thisDoc.Segments, so every cell edit changes the document
 * at once. Each committed cell edit is wrapped in an UndoCmd_SegmentChange, using a copy of the
 * row taken during validation, and is registered with the document form's undo manager. A copy of
 * the whole list is taken when a document is registered, and Cancel restores it if this window
 * changed anything. The form listens to list-change events from Segments and MarkersDef so that
 * the grid and the marker combo lists stay current, and it detaches those handlers on closing or
 * when switching documents. Static helpers load and save segment definition files through file
 * dialogs, and the print overrides lay the table out over as many pages as needed.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Utility_classes;
using CategoryMess = Ralralin.CategoryMess;

namespace Ralralin.Document_Forms.Markers
{
    public class SticksEditor : DocDependantTBForm
    {
        /// <summary>
        /// Kept in a field so the same delegate instance can be removed from the list's event on a
        /// document switch or on closing.
        /// </summary>
        private listChangeHandler segmentsChangeHandler;

        private listChangeHandler markersChangeHandler;

        /// <summary>
        /// Copy of the segments taken at registration or document switch.
        /// RevertAndCloseButton_Click restores it.
        /// </summary>
        private CSegments originalSegments;

        /// <summary>
        /// Copy of the row being edited, taken in Grid_CellValidating before the new value is
        /// committed. Grid_CellValueChanged uses it as the undo state.
        /// </summary>
        private Baton batonBeforeEdit;

        /// <summary>
        /// Set by grid edits and toolbar actions only. Changes raised by other senders do not set
        /// it.
        /// </summary>
        private bool modified;

        /// <summary>
        /// Sum of column widths plus chrome, computed in InitColumns. Grid_SizeChanged compares the
        /// client width against it.
        /// </summary>
        private int gridTotalWidth;

        /// <summary>
        /// Index of the next segment to print. It carries across PrintContents calls for one job
        /// and resets when the last page is drawn.
        /// </summary>
        private int printedRowCount;

        /// <summary>
        /// Page count from the latest PrintContents layout. It is 1 until a page has been laid out.
        /// </summary>
        private int pageCount;

        /// <summary>
        /// The single open editor, or null when none is open.
        /// </summary>
        private static SticksEditor instance;

        /// <summary>
        /// The one list instance shared by both marker combo columns. Entry 0 is the unnumbered
        /// marker string, followed by each marker definition's name in order.
        /// </summary>
        private List<string> markerNames;

        private IContainer components;

        private DataGridView dataGridView;

        protected ToolStrip toolStrip2;

        protected ToolStripButton cutToolStripButton;

        protected ToolStripButton clearToolStripButton;

        private ToolStripButton addToolStripButton;

        private Button btnApply;

        private Button btnCancel;

        /// <summary>
        /// The grid events attached here are wired separately from the designer's SizeChanged
        /// hookup. toolStrip2 is re-added to the top panel at x=220, beside toolStrip1; because a
        /// WinForms control has one parent, this moves it out of the content panel where
        /// InitializeComponent placed it.
        /// </summary>
        public SticksEditor()
        {
            pageCount = 1;
            markerNames = new List<string>();
            InitializeComponent();
            dataGridView.CellValidating += Grid_CellValidating;
            dataGridView.CellValueChanged += Grid_CellValueChanged;
            dataGridView.KeyPress += Grid_KeyPress;
            dataGridView.DoubleClick += Grid_DoubleClick;
            toolStrip2.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());
            toolStrip2.Location = new Point(220, 0);
            toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip2);
            toolStrip1.Location = new Point(0, 0);
        }

        /// <summary>
        /// The control characters 0x1A, 0x19 and 0x13 (Ctrl+Z, Ctrl+Y, Ctrl+S) go to the form's own
        /// OnKeyPress and are marked handled, so the grid cell does not consume them. All other
        /// keys stay with the grid.
        /// </summary>
        private void Grid_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\u001a' || e.KeyChar == '\u0019' || e.KeyChar == '\u0013')
            {
                OnKeyPress(e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// base.RegisterDoc must run first, because InitColumns and the snapshot both read thisDoc.
        /// </summary>
        public override void RegisterDoc(CDocument aDoc)
        {
            base.RegisterDoc(aDoc);
            InitColumns();
            originalSegments = thisDoc.Segments.Copy();
            segmentsChangeHandler = Segments_ListChange;
            thisDoc.Segments.listChange += segmentsChangeHandler;
            markersChangeHandler = MarkersDef_ListChange;
            thisDoc.MarkersDef.listChange += markersChangeHandler;
        }

        /// <summary>
        /// Handlers are detached from the old document before base.RegisterDoc replaces thisDoc. In
        /// the reverse order, the -= calls would target the new document and the old one would keep
        /// calling this form. Columns already exist, so only the data source is rebound; setting it
        /// to null first forces the grid to rebuild its rows.
        /// </summary>
        private void SwitchDocument(CDocument doc)
        {
            thisDoc.Segments.listChange -= segmentsChangeHandler;
            thisDoc.MarkersDef.listChange -= markersChangeHandler;
            base.RegisterDoc(doc);
            originalSegments = thisDoc.Segments.Copy();
            segmentsChangeHandler = Segments_ListChange;
            thisDoc.Segments.listChange += segmentsChangeHandler;
            markersChangeHandler = MarkersDef_ListChange;
            thisDoc.MarkersDef.listChange += markersChangeHandler;
            dataGridView.DataSource = null;
            dataGridView.DataSource = thisDoc.Segments;
            dataGridView.Refresh();
        }

        /// <summary>
        /// Only one editor exists at a time. When one is already open it is brought to the front,
        /// and the doc argument is ignored.
        /// </summary>
        public static void ShowSticksEditor(CDocument doc)
        {
            if (instance == null)
            {
                instance = new SticksEditor();
                instance.RegisterDoc(doc);
                instance.Show();
            }
            else
            {
                instance.BringToFront();
            }
        }

        /// <summary>
        /// Does nothing when no editor is open.
        /// </summary>
        public static void ChangeOfDoc(CDocument doc)
        {
            if (instance != null)
            {
                instance.SwitchDocument(doc);
            }
        }

        /// <summary>
        /// With three marker definitions, the list becomes [NotNumberedMarkerString, name0, name1,
        /// name2].
        /// </summary>
        private void UpdateMarkerNames()
        {
            markerNames.Clear();
            markerNames.Add(Baton.NotNumberedMarkerString);
            for (int i = 1; i <= thisDoc.MarkersDef.Count; i++)
            {
                markerNames.Add(thisDoc.MarkersDef[i - 1].Name);
            }
            // The list instance is the same object, so each combo's DataSource is reset to null
            // and back to make it re-read the items. During InitColumns only the Name column
            // exists at this point, so this branch is skipped and the combo columns take
            // markerNames when they are created.
            if (dataGridView.ColumnCount >= 2)
            {
                ((DataGridViewComboBoxColumn)dataGridView.Columns[1]).DataSource = null;
                ((DataGridViewComboBoxColumn)dataGridView.Columns[1]).DataSource = markerNames;
                ((DataGridViewComboBoxColumn)dataGridView.Columns[2]).DataSource = null;
                ((DataGridViewComboBoxColumn)dataGridView.Columns[2]).DataSource = markerNames;
            }
        }

        /// <summary>
        /// The column order here must match StickParam, because Grid_CellValueChanged casts the
        /// column index to it. AutoGenerateColumns is switched off before binding so that only
        /// these five columns appear.
        /// </summary>
        private void InitColumns()
        {
            DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn
            {
                Name = "Name",
                DataPropertyName = "Name",
                HeaderText = Utilities.GetString(CategoryMess.Info, "Tab2-label1"),
                SortMode = DataGridViewColumnSortMode.NotSortable,
                Width = 100
            };
            dataGridView.Columns.Add(dataGridViewTextBoxColumn);
            UpdateMarkerNames();
            DataGridViewComboBoxColumn dataGridViewComboBoxColumn = new DataGridViewComboBoxColumn
            {
                Name = "Marker1",
                DataPropertyName = "Marker1",
                HeaderText = Utilities.GetString(CategoryMess.Info, "Tab2-label3"),
                DefaultCellStyle = (new DataGridViewCellStyle
                {
                    Alignment = DataGridViewContentAlignment.MiddleCenter
                }),
                SortMode = DataGridViewColumnSortMode.NotSortable,
                DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
                DataSource = markerNames,
                Width = 70,
                ToolTipText = Utilities.GetString(CategoryMess.Info, "Tab2-tooltip1")
            };
            dataGridView.Columns.Add(dataGridViewComboBoxColumn);
            dataGridViewComboBoxColumn = new DataGridViewComboBoxColumn
            {
                Name = "Marker2",
                DataPropertyName = "Marker2",
                HeaderText = Utilities.GetString(CategoryMess.Info, "Tab2-label4"),
                DefaultCellStyle = (new DataGridViewCellStyle
                {
                    Alignment = DataGridViewContentAlignment.MiddleCenter
                }),
                SortMode = DataGridViewColumnSortMode.NotSortable,
                DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
                DataSource = markerNames,
                Width = 70,
                ToolTipText = Utilities.GetString(CategoryMess.Info, "Tab2-tooltip2")
            };
            dataGridView.Columns.Add(dataGridViewComboBoxColumn);
            DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn
            {
                Name = "Visible",
                DataPropertyName = "Visible",
                HeaderText = Utilities.GetString(CategoryMess.Info, "Tab2-col3-header"),
                Width = 65,
                ToolTipText = Utilities.GetString(CategoryMess.Info, "Tab2-tooltip3")
            };
            dataGridView.Columns.Add(dataGridViewCheckBoxColumn);
            ColorColumn colorColumn = new ColorColumn
            {
                Name = "Color",
                DataPropertyName = "Color",
                HeaderText = Utilities.GetString(CategoryMess.Info, "Tab2-label5"),
                Width = 50,
                ToolTipText = Utilities.GetString(CategoryMess.Info, "Tab2-tooltip4")
            };
            dataGridView.Columns.Add(colorColumn);
            // With a DataError handler attached, the grid does not show its default error dialog
            // for bad cell values.
            dataGridView.DataError += Grid_DataError;
            dataGridView.AutoGenerateColumns = false;
            dataGridView.DataSource = thisDoc.Segments;
            // Sets the window width to fit the grid. The columns give 100+70+70+65+50 = 355, plus
            // 4, plus the scroll bar and row header widths when they are visible.
            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                gridTotalWidth += dataGridView.Columns[i].Width;
            }
            if (Utilities.IsVScrollBarVisible(dataGridView))
            {
                gridTotalWidth += SystemInformation.VerticalScrollBarWidth;
            }
            gridTotalWidth += 4;
            if (dataGridView.RowHeadersVisible)
            {
                gridTotalWidth += dataGridView.RowHeadersWidth;
            }
            Size clientSize = ClientSize;
            ClientSize = new Size(gridTotalWidth, clientSize.Height);
        }

        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Any width gained or lost goes to the Name column. For example, if gridTotalWidth is 400
        /// and the client width grows to 500, Name widens by 100 and gridTotalWidth becomes 500. No
        /// adjustment is made while the inherited enterDialog flag is set.
        /// </summary>
        private void Grid_SizeChanged(object sender, EventArgs e)
        {
            if (!enterDialog)
            {
                int delta = ClientSize.Width - gridTotalWidth;
                dataGridView.Columns[0].Width += delta;
                gridTotalWidth += delta;
            }
        }

        private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Skips any row index outside the list, such as the grid's new-row line.
            if (e.RowIndex < thisDoc.Segments.Count)
            {
                batonBeforeEdit = thisDoc.Segments[e.RowIndex].Copy();
            }
        }

        /// <summary>
        /// The command is applied, then recorded, so undo can return the row to batonBeforeEdit.
        /// Casting ColumnIndex to StickParam maps columns 0–4 to Name, Number1, Number2, Visible
        /// and Color.
        /// </summary>
        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            UndoCmd_SegmentChange undoCmd = new UndoCmd_SegmentChange(batonBeforeEdit, thisDoc, e.RowIndex, (StickParam)e.ColumnIndex);
            undoCmd.Do();
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(undoCmd);
            modified = true;
            thisDoc.Segments[e.RowIndex].Changed = true;
            thisDoc.SetChanged(true);
        }

        /// <summary>
        /// Works from raw pixel positions and assumes no horizontal scroll. For example, with a 40
        /// px row header, visibleColumnLeft = 40+100+70+70 = 280 and the Visible column ends at
        /// 345. A header double-click at X 281–291 hides every segment. Any other header
        /// double-click left of 345 shows them all.
        /// </summary>
        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            Point p = dataGridView.PointToClient(Cursor.Position);
            DataGridView.HitTestInfo hitTestInfo = dataGridView.HitTest(p.X, p.Y);
            int visibleColumnLeft = dataGridView.RowHeadersWidth + dataGridView.Columns[0].Width + dataGridView.Columns[1].Width + dataGridView.Columns[2].Width;
            if (hitTestInfo.Type == DataGridViewHitTestType.ColumnHeader && p.X < visibleColumnLeft + dataGridView.Columns[3].Width)
            {
                if (p.X > visibleColumnLeft && p.X < visibleColumnLeft + 12)
                {
                    thisDoc.Segments.AllVisible = false;
                    return;
                }
                thisDoc.Segments.AllVisible = true;
            }
        }

        private void RefreshBinding()
        {
            if (dataGridView.IsCurrentCellInEditMode) return; // Mono commits the edit again when the rows are rebound
            ((CurrencyManager)dataGridView.BindingContext[thisDoc.Segments]).Refresh();
        }

        /// <summary>
        /// Changes raised with this form as sender are skipped. The listed codes rebind the grid,
        /// codes 17 and 18 are explicitly ignored, and any other code is ignored as well.
        /// </summary>
        private void Segments_ListChange(int change, object sender)
        {
            if (sender == this)
            {
                return;
            }
            switch (change)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 15:
                case 16:
                case 19:
                    RefreshBinding();
                    break;
                case 17:
                case 18:
                    break;
            }
        }

        /// <summary>
        /// For the listed codes, segment marker names are refreshed from the definitions first,
        /// then the combo lists, then the rows. This order lets the rebound rows find their values
        /// in the new combo lists.
        /// </summary>
        private void MarkersDef_ListChange(int change, object sender)
        {
            if (sender == this)
            {
                return;
            }
            switch (change)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 15:
                case 16:
                case 19:
                    thisDoc.Segments.UpdateNamesFrom(thisDoc.MarkersDef);
                    UpdateMarkerNames();
                    RefreshBinding();
                    break;
                case 17:
                case 18:
                    break;
            }
        }

        /// <summary>
        /// Uses the given document, or the current one when the argument is null. It returns true
        /// only when the user confirms and LfM_segmt succeeds, and only then is the document marked
        /// changed. Any exception, including one from the dialog or the loader, ends in false.
        /// </summary>
        public static bool LoadSegmentsDef(CDocument thisDoc = null)
        {
            try
            {
                using (var commonOpenFileDialog = new CommonOpenFileDialog())
                {
                    commonOpenFileDialog.Title = Utilities.GetString(CategoryMess.Info, "Segments-open-msg");
                    CDocument cDocument = thisDoc ?? Program.startup.CurrentDocument;
                    string directoryName = Path.GetDirectoryName(cDocument.FileName);
                    // The start folder is the RemoteDef subfolder next to the document file if it
                    // exists, otherwise the document's own folder if that exists, otherwise the
                    // dialog's default.
                    string text = directoryName + Path.DirectorySeparatorChar + "RemoteDef";
                    if (!Directory.Exists(text))
                    {
                        text = Path.GetDirectoryName(cDocument.FileName);
                        if (Directory.Exists(text))
                        {
                            commonOpenFileDialog.InitialDirectory = text;
                        }
                    }
                    else
                    {
                        commonOpenFileDialog.InitialDirectory = text;
                    }
                    commonOpenFileDialog.Multiselect = false;
                    commonOpenFileDialog.RestoreDirectory = true;
                    commonOpenFileDialog.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("Digi-filter"), "txt"));
                    if (commonOpenFileDialog.ShowDialog() == CommonFileDialogResult.Ok && cDocument.LfM_segmt(commonOpenFileDialog.FileName))
                    {
                        cDocument.SetChanged(true);
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Uses the same start-folder rule as LoadSegmentsDef. The default file name is the
        /// document's Name, and the extension comes from the only filter and is always appended.
        /// The dialog is owned by the main window's handle. Exceptions are swallowed and nothing is
        /// returned.
        /// </summary>
        public static void SaveSegmentsDef(CDocument thisDoc = null)
        {
            try
            {
                using (var commonSaveFileDialog = new CommonSaveFileDialog())
                {
                    commonSaveFileDialog.Title = Utilities.GetString("Segments-save-msg");
                    CDocument activeDoc = thisDoc ?? Program.startup.CurrentDocument;
                    string directoryName = Path.GetDirectoryName(activeDoc.FileName);
                    string text = directoryName + Path.DirectorySeparatorChar + "RemoteDef";
                    if (!Directory.Exists(text))
                    {
                        text = Path.GetDirectoryName(activeDoc.FileName);
                        if (Directory.Exists(text))
                        {
                            commonSaveFileDialog.InitialDirectory = text;
                        }
                    }
                    else
                    {
                        commonSaveFileDialog.InitialDirectory = text;
                    }
                    commonSaveFileDialog.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("Digi-filter"), "txt"));
                    commonSaveFileDialog.DefaultExtension = commonSaveFileDialog.Filters[0].Extensions[0];
                    commonSaveFileDialog.AlwaysAppendDefaultExtension = true;
                    commonSaveFileDialog.DefaultFileName = activeDoc.Name;
                    commonSaveFileDialog.OverwritePrompt = true;
                    if (commonSaveFileDialog.ShowDialog(Program.startup.Handle) == CommonFileDialogResult.Ok)
                    {
                        string fileName = commonSaveFileDialog.FileName;
                        // fileName is passed by ref, so the save routine can change it. A false
                        // result shows a generic error message.
                        if (!activeDoc.SfM_s_segmt(ref fileName))
                            Utilities.ShowMessage(null, "unknownError", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Restarting at row 0 keeps a job from resuming where an earlier, unfinished job stopped.
        /// </summary>
        protected override void DoPreview()
        {
            printedRowCount = 0;
            base.DoPreview();
        }

        protected override void DoSendTo()
        {
            printedRowCount = 0;
            base.DoSendTo();
        }

        /// <summary>
        /// pageCount is only recomputed inside PrintContents, so before the first page it holds 1
        /// or the value from the last layout.
        /// </summary>
        public override int GetNbPages()
        {
            return pageCount;
        }

        /// <summary>
        /// Draws one page per call. For example, with a content height of 1000 and a line height of
        /// 18.4, rowsPerPage = (int)((1000-18.4-8)/18.4) = 52. With 120 segments, pageCount is
        /// ceil(120/52) = 3, the pages show 52, 52 and 16 rows, and the counter resets on the last
        /// page. An empty list prints only the header, as one page.
        /// </summary>
        public override void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight)
        {
            Font font = new Font("Arial", 12f);
            SolidBrush stringBrush = new SolidBrush(Color.Black);
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            Pen pen = new Pen(Color.Gray);
            Graphics graphics = e.Graphics;
            float headerHeight = font.GetHeight(graphics);
            float lineHeight = headerHeight;
            int count = thisDoc.Segments.Count;
            // Columns are laid out on a 160-unit grid scaled to the page width and offset by 4 px.
            // For a width of 640 the scale is 4, giving columnX = 4, 196, 380, 524, 524, 584, 644,
            // 644, 640. Pairs of equal entries make zero-width slots, so the headers use slots 0,
            // 1, 2, 4 and 5.
            float scale = contentWidth / 160f;
            int rowsPerPage = (int)((contentHeight - headerHeight - 8f) / lineHeight);
            pageCount = ((count != 0) ? ((int)Math.Ceiling((double)count / (double)rowsPerPage)) : 1);
            int rowsOnPage = thisDoc.Segments.Count - printedRowCount;
            if (rowsOnPage > rowsPerPage)
            {
                rowsOnPage = rowsPerPage;
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            int y = 4;
            // The frame is as tall as the header plus the rows actually drawn on this page.
            int height = (int)(headerHeight + (float)((float)rowsOnPage * lineHeight));
            graphics.DrawRectangle(pen, 4, 4, contentWidth - 8, height);
            int[] columnX = new int[9];
            columnX[0] = 4;
            columnX[1] = (int)(48f * scale + 4f);
            columnX[2] = (int)(94f * scale + 4f);
            columnX[3] = (int)(130f * scale + 4f);
            columnX[4] = (int)(130f * scale + 4f);
            columnX[5] = (int)(145f * scale + 4f);
            columnX[6] = (int)(160f * scale + 4f);
            columnX[7] = (int)(160f * scale + 4f);
            columnX[8] = (int)(160f * scale);
            string text;
            int x = CenteredX(graphics, text = Utilities.GetString(CategoryMess.Info, "Tab2-label1"), font, columnX, 0);
            graphics.DrawString(text, font, stringBrush, x, y, format);
            graphics.DrawLine(pen, columnX[1], y, columnX[1], y + height);
            x = CenteredX(graphics, text = Utilities.GetString(CategoryMess.Info, "Tab2-label3"), font, columnX, 1);
            graphics.DrawString(text, font, stringBrush, x, y, format);
            graphics.DrawLine(pen, columnX[2], y, columnX[2], y + height);
            x = CenteredX(graphics, text = Utilities.GetString(CategoryMess.Info, "Tab2-label4"), font, columnX, 2);
            graphics.DrawString(text, font, stringBrush, x, y, format);
            graphics.DrawLine(pen, columnX[4], y, columnX[4], y + height);
            x = CenteredX(graphics, text = Utilities.GetString(CategoryMess.Info, "Tab2-col3-header"), font, columnX, 4);
            graphics.DrawString(text, font, stringBrush, x, y, format);
            graphics.DrawLine(pen, columnX[5], y, columnX[5], y + height);
            x = CenteredX(graphics, text = "Color", font, columnX, 5);
            graphics.DrawString(text, font, stringBrush, x, y, format);
            if (rowsOnPage > 0)
            {
                y = (int)(y + headerHeight);
                Pen swatchPen = new Pen(Color.DarkGray);
                graphics.DrawLine(pen, 4, y, contentWidth - 4, y);
                int row = 0;
                while (row < rowsOnPage)
                {
                    Baton baton = thisDoc.Segments[printedRowCount + row];
                    graphics.DrawString(baton.Name, font, stringBrush, columnX[0], y, format);
                    graphics.DrawString(baton.Marker1, font, stringBrush, columnX[1], y, format);
                    graphics.DrawString(baton.Marker2, font, stringBrush, columnX[2], y, format);
                    x = CenteredX(graphics, text = baton.Visible.ToString(), font, columnX, 4);
                    graphics.DrawString(text, font, stringBrush, x, y, format);
                    SolidBrush brush = new SolidBrush(baton.Color);
                    // The swatch box spans the Color slot minus 12 px, 48 px at a scale of 4. It
                    // is shrunk by 2 px on each side before filling, so the gray outline stays
                    // visible.
                    Rectangle rect = new Rectangle(columnX[5] + 2, y + 2, columnX[6] - columnX[5] - 12, (int)(headerHeight - 4f));
                    graphics.DrawRectangle(swatchPen, rect);
                    rect.Inflate(-2, -2);
                    graphics.FillRectangle(brush, rect);
                    y = (int)((float)y + lineHeight);
                    row++;
                }
                printedRowCount += row;
                swatchPen.Dispose();
            }
            if (!e.HasMorePages)
            {
                printedRowCount = 0;
            }
            stringBrush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Centres the text between columnX[column] and columnX[column+1]. For example, a slot from
        /// 196 to 380 with 60 px of text gives 196 + (184-60)/2 = 258. Text wider than the slot
        /// gets an x left of the slot start.
        /// </summary>
        private int CenteredX(Graphics graphics, string text, Font font, int[] columnX, int column)
        {
            SizeF sizeF = graphics.MeasureString(text, font);
            return (int)((float)columnX[column] + ((float)(columnX[column + 1] - columnX[column]) - sizeF.Width) / 2f);
        }

        /// <summary>
        /// Passes the selected row indices in the grid's selection order, without sorting, together
        /// with the document.
        /// </summary>
        private void CutButton_Click(object sender, EventArgs e)
        {
            int[] array = new int[dataGridView.SelectedRows.Count];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = dataGridView.SelectedRows[i].Index;
            }
            thisDoc.Segments.Remove(thisDoc, array);
            modified = true;
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            thisDoc.Segments.RemoveAll(thisDoc);
            modified = true;
        }

        /// <summary>
        /// The new Baton comes from the list's own factory and is appended at the end.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            Baton newBaton = thisDoc.Segments.GetNewBaton(thisDoc, true);
            thisDoc.Segments.Add(newBaton);
            modified = true;
        }

        /// <summary>
        /// Clearing the singleton lets the next ShowSticksEditor create a new window. Detaching the
        /// handlers stops the document from calling into a closed form.
        /// </summary>
        public override void DoOnClosing()
        {
            base.DoOnClosing();
            instance = null;
            thisDoc.Segments.listChange -= segmentsChangeHandler;
            thisDoc.MarkersDef.listChange -= markersChangeHandler;
        }

        /// <summary>
        /// Wired to btnApply. Edits are already live in the document, so closing keeps them.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Wired to btnCancel. When this window changed nothing, the restore is skipped, leaving
        /// changes from other senders in place.
        /// </summary>
        private void RevertAndCloseButton_Click(object sender, EventArgs e)
        {
            if (modified)
            {
                thisDoc.Segments.Restorefrom(originalSegments);
            }
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the form's localized resources and wires the designer-level events: SizeChanged
        /// for the grid, the close and revert handlers for the two buttons, and the cut, clear and
        /// add handlers for the toolbar items.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new global::Ralralin.ResourcesMgr.FormResources(typeof(SticksEditor));
            dataGridView = new DataGridView();
            btnApply = new Button();
            btnCancel = new Button();
            toolStrip2 = new ToolStrip();
            cutToolStripButton = new ToolStripButton();
            clearToolStripButton = new ToolStripButton();
            addToolStripButton = new ToolStripButton();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            ((ISupportInitialize)dataGridView).BeginInit();
            toolStrip2.SuspendLayout();
            SuspendLayout();
            toolStripContainer1.AccessibleDescription = null;
            toolStripContainer1.AccessibleName = null;
            componentResourceManager.ApplyResources(toolStripContainer1, "toolStripContainer1");
            toolStripContainer1.ContentPanel.AccessibleDescription = null;
            toolStripContainer1.ContentPanel.AccessibleName = null;
            componentResourceManager.ApplyResources(toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            toolStripContainer1.ContentPanel.BackgroundImage = null;
            toolStripContainer1.ContentPanel.Controls.Add(toolStrip2);
            toolStripContainer1.ContentPanel.Controls.Add(btnApply);
            toolStripContainer1.ContentPanel.Controls.Add(dataGridView);
            toolStripContainer1.ContentPanel.Controls.Add(btnCancel);
            toolStripContainer1.ContentPanel.Font = null;
            toolTip1.SetToolTip(toolStripContainer1.ContentPanel, componentResourceManager.GetString("toolStripContainer1.ContentPanel.ToolTip"));
            toolStripContainer1.Font = null;
            toolTip1.SetToolTip(toolStripContainer1, componentResourceManager.GetString("toolStripContainer1.ToolTip"));
            dataGridView.AccessibleDescription = null;
            dataGridView.AccessibleName = null;
            componentResourceManager.ApplyResources(dataGridView, "GePxdalMTD");
            dataGridView.BackgroundColor = SystemColors.Control;
            dataGridView.BackgroundImage = null;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Font = null;
            dataGridView.Name = "GePxdalMTD";
            toolTip1.SetToolTip(dataGridView, componentResourceManager.GetString("GePxdalMTD.ToolTip"));
            dataGridView.SizeChanged += Grid_SizeChanged;
            btnApply.AccessibleDescription = null;
            btnApply.AccessibleName = null;
            componentResourceManager.ApplyResources(btnApply, "btnApply");
            btnApply.BackgroundImage = null;
            btnApply.Font = null;
            btnApply.Name = "btnApply";
            toolTip1.SetToolTip(btnApply, componentResourceManager.GetString("btnApply.ToolTip"));
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += CloseButton_Click;
            btnCancel.AccessibleDescription = null;
            btnCancel.AccessibleName = null;
            componentResourceManager.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackgroundImage = null;
            btnCancel.Font = null;
            btnCancel.Name = "btnCancel";
            toolTip1.SetToolTip(btnCancel, componentResourceManager.GetString("btnCancel.ToolTip"));
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += RevertAndCloseButton_Click;
            toolStrip2.AccessibleDescription = null;
            toolStrip2.AccessibleName = null;
            componentResourceManager.ApplyResources(toolStrip2, "toolStrip2");
            toolStrip2.BackgroundImage = null;
            toolStrip2.Font = null;
            toolStrip2.ImageScalingSize = new Size(32, 32);
            toolStrip2.Items.AddRange(new ToolStripItem[3] { cutToolStripButton, clearToolStripButton, addToolStripButton });
            toolStrip2.Name = "toolStrip2";
            toolTip1.SetToolTip(toolStrip2, componentResourceManager.GetString("toolStrip2.ToolTip"));
            cutToolStripButton.AccessibleDescription = null;
            cutToolStripButton.AccessibleName = null;
            componentResourceManager.ApplyResources(cutToolStripButton, "cutToolStripButton");
            cutToolStripButton.BackgroundImage = null;
            cutToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            cutToolStripButton.Image = Resources.delete;
            cutToolStripButton.Name = "cutToolStripButton";
            cutToolStripButton.Click += CutButton_Click;
            clearToolStripButton.AccessibleDescription = null;
            clearToolStripButton.AccessibleName = null;
            componentResourceManager.ApplyResources(clearToolStripButton, "clearToolStripButton");
            clearToolStripButton.BackgroundImage = null;
            clearToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            clearToolStripButton.Image = Resources.delete_all;
            clearToolStripButton.Name = "clearToolStripButton";
            clearToolStripButton.Click += ClearButton_Click;
            addToolStripButton.AccessibleDescription = null;
            addToolStripButton.AccessibleName = null;
            componentResourceManager.ApplyResources(addToolStripButton, "addToolStripButton");
            addToolStripButton.BackgroundImage = null;
            addToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            addToolStripButton.Image = Resources.lightning;
            addToolStripButton.Name = "addToolStripButton";
            addToolStripButton.Click += AddButton_Click;
            AccessibleDescription = null;
            AccessibleName = null;
            componentResourceManager.ApplyResources(this, "$this");
            BackgroundImage = null;
            Font = null;
            Name = "SticksEditor";
            toolTip1.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.ContentPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            ((ISupportInitialize)dataGridView).EndInit();
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Values 0–4 line up with the grid columns Name, Marker1, Marker2, Visible and Color.
        /// Reordering either the columns or these members breaks undo for cell edits.
        /// </summary>
        public enum StickParam
        {
            Name,
            Number1,
            Number2,
            Visible,
            Color
        }
    }
}
