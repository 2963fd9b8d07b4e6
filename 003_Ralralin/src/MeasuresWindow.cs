/*
 * Shows a document's list of measures in a grid window, keeps the grid in step with that list, and
 * prints the list as a paged table. RegisterDoc or ChangeDoc subscribes OnMeasuresListChange to
 * the list's listChange event, and selected change codes trigger RefreshGrid, which refreshes the
 * currency manager bound to the list on the UI thread. Moving the current cell to another row sets
 * the document form's current time to that measure's Time, and editing the Name column broadcasts
 * a change back through the list. PrintContents keeps printedRowIndex across calls so each page
 * continues where the previous one stopped; DoPreview and DoSendTo reset it first. DoOnClosing
 * unsubscribes from the list and passes null to the owner's SetMeasuresWindow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using OLHYB9L5Yp8bb8e1uqr;

namespace Ralralin.Measure
{
    public class MeasuresWindow : DocDependantTBForm
    {
        /// <summary>
        /// Delegate subscribed to the current document's listChange event; ChangeDoc and
        /// DoOnClosing unsubscribe it.
        /// </summary>
        private listChangeHandler measuresChangeHandler;
        /// <summary>
        /// Cell that was current at the last CurrentCellChanged, compared by row index so that only
        /// a move to another row updates the document time.
        /// </summary>
        private DataGridViewCell lastCurrentCell = null;
        /// <summary>
        /// Sum of column widths plus grid chrome, set by InitializeColumns to size the window and
        /// kept in step by MeasuresGrid_SizeChanged.
        /// </summary>
        private int totalColumnsWidth = 0;
        /// <summary>
        /// Index of the next measure to print; PrintContents advances it page by page and resets it
        /// to 0 after the last page.
        /// </summary>
        private int printedRowIndex = 0;
        /// <summary>
        /// Page count from the most recent PrintContents call, so GetNbPages returns 1 until a page
        /// has been laid out.
        /// </summary>
        private int pageCount = 1;
        /// <summary>
        /// Set while RefreshGrid refreshes the binding, so CurrentCellChanged events raised by the
        /// refresh do not move the document time.
        /// </summary>
        private bool isRefreshing = false;
        private IContainer components;
        private ToolStrip measuresToolStrip;
        private ToolStripButton deleteButton;
        private ToolStripButton clearButton;
        private DataGridView measuresGrid;
        /// <summary>
        /// Members follow the column order built in InitializeColumns, which lets
        /// MeasuresGrid_CellValueChanged cast a column index to this type; the check box column at
        /// index 6 has no member and never equals Name.
        /// </summary>
        public enum MeasureParam { Name, Measure, Unit, Camera, Time, Type }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MeasuresWindow()
        {
            // The Load handler is attached before InitializeComponent runs.
            this.Load += new EventHandler(this.MeasuresWindow_Load);
            this.InitializeComponent();
            this.measuresToolStrip.Renderer = (ToolStripRenderer)new ToolStripProfessionalRenderer((ProfessionalColorTable)new TanColorTable());
            this.measuresToolStrip.Location = new System.Drawing.Point(140, 0);
            // measuresToolStrip is moved out of the content panel where InitializeComponent put it
            // and placed in the top panel at x 140, with toolStrip1 at x 0.
            this.toolStripContainer1.TopToolStripPanel.Controls.Add((Control)this.measuresToolStrip);
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            // These two grid events are wired here rather than in InitializeComponent, which wires
            // SizeChanged and CurrentCellChanged.
            this.measuresGrid.CellValueChanged += new DataGridViewCellEventHandler(this.MeasuresGrid_CellValueChanged);
            this.measuresGrid.DataError += new DataGridViewDataErrorEventHandler(this.MeasuresGrid_DataError);
        }

        /// <summary>
        /// Having a DataError handler attached stops the grid from showing its default error
        /// dialog, so binding and format errors are dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MeasuresGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MeasuresWindow_Load(object sender, EventArgs e)
        {
            // Records the starting cell so the first CurrentCellChanged has something to compare
            // rows against.
            this.lastCurrentCell = this.measuresGrid.CurrentCell;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegisterDoc(CDocument aDoc)
        {
            // The base call runs before thisDoc.itsMeasures is read below.
            base.RegisterDoc(aDoc);
            this.measuresChangeHandler = new listChangeHandler(this.OnMeasuresListChange);
            this.thisDoc.itsMeasures.listChange += this.measuresChangeHandler;
            // InitializeColumns adds columns on every call, so this method is meant to run once
            // per window; ChangeDoc rebinds without rebuilding columns.
            this.InitializeColumns();
            this.lastCurrentCell = this.measuresGrid.CurrentCell;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChangeDoc(CDocument aDoc)
        {
            // thisDoc can be null when no document was registered yet, so only an existing
            // subscription is removed.
            if (this.thisDoc != null)
                this.thisDoc.itsMeasures.listChange -= this.measuresChangeHandler;
            this.thisDoc = aDoc;
            this.measuresChangeHandler = new listChangeHandler(this.OnMeasuresListChange);
            this.thisDoc.itsMeasures.listChange += this.measuresChangeHandler;
            // Rebinding keeps the existing columns because InitializeColumns set
            // AutoGenerateColumns to false, so RegisterDoc must have run before ChangeDoc.
            this.measuresGrid.DataSource = this.thisDoc.itsMeasures;
            this.RefreshGrid();
            this.lastCurrentCell = this.measuresGrid.CurrentCell;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DoOnClosing()
        {
            base.DoOnClosing();
            ICameraMixForm owner;
            // Uses the Owner when it implements ICameraMixForm, otherwise Program.startup;
            // SetMeasuresWindow(null) is called only when one of them is non-null.
            if ((owner = (this.Owner as ICameraMixForm) ?? Program.startup) != null)
            {
                owner.SetMeasuresWindow(null);
            }
            // thisDoc must be non-null here, since the unsubscribe dereferences it.
            this.thisDoc.itsMeasures.listChange -= this.measuresChangeHandler;
        }

        private delegate void RefreshGridDelegate();
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshGrid()
        {
            // Any exception from Invoke or the refresh is caught and discarded.
            try
            {
                // When called from a thread other than the one owning the window handle, Invoke
                // reruns this method synchronously on the UI thread, where the else branch does
                // the work.
                if (this.InvokeRequired)
                {
                    RefreshGridDelegate safeHandler = new RefreshGridDelegate(this.RefreshGrid);
                    this.Invoke(safeHandler);
                }
                else
                {
                    // Refreshing the currency manager for the bound list makes the grid re-read
                    // every row; isRefreshing brackets it for MeasuresGrid_CurrentCellChanged.
                    isRefreshing = true;
                    ((CurrencyManager)this.measuresGrid.BindingContext[this.thisDoc.itsMeasures]).Refresh();
                    isRefreshing = false;
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeColumns()
        {
            // Builds seven columns in MeasureParam order, six text columns and one check box
            // column; widths 130, 60, 40, 40, 70, 60 and 30 add up to 430 pixels.
            DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(25578);
            dataGridViewTextBoxColumn.DataPropertyName = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(25578);
            dataGridViewTextBoxColumn.HeaderText = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35210));
            dataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn.Width = 130;
            this.measuresGrid.Columns.Add(dataGridViewTextBoxColumn);
            dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35236);
            dataGridViewTextBoxColumn.DataPropertyName = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35236);
            dataGridViewTextBoxColumn.HeaderText = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35262));
            dataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Every text column except the first is read-only, so the first column and the check
            // box column are the only editable ones.
            dataGridViewTextBoxColumn.ReadOnly = true;
            dataGridViewTextBoxColumn.Width = 60;
            this.measuresGrid.Columns.Add(dataGridViewTextBoxColumn);
            dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35294);
            dataGridViewTextBoxColumn.DataPropertyName = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35294);
            dataGridViewTextBoxColumn.HeaderText = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35306));
            dataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn.ReadOnly = true;
            dataGridViewTextBoxColumn.Width = 40;
            this.measuresGrid.Columns.Add(dataGridViewTextBoxColumn);
            dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4808);
            dataGridViewTextBoxColumn.DataPropertyName = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(4808);
            dataGridViewTextBoxColumn.HeaderText = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35332));
            dataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn.ReadOnly = true;
            dataGridViewTextBoxColumn.Width = 40;
            dataGridViewTextBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.measuresGrid.Columns.Add(dataGridViewTextBoxColumn);
            dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(25612);
            // This column's Name and DataPropertyName come from different keys, so the column name
            // differs from the bound property.
            dataGridViewTextBoxColumn.DataPropertyName = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(25872);
            dataGridViewTextBoxColumn.HeaderText = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35362));
            dataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn.ReadOnly = true;
            dataGridViewTextBoxColumn.Width = 70;
            dataGridViewTextBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.measuresGrid.Columns.Add(dataGridViewTextBoxColumn);
            dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35388);
            dataGridViewTextBoxColumn.DataPropertyName = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35388);
            dataGridViewTextBoxColumn.HeaderText = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35414));
            dataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn.ReadOnly = true;
            dataGridViewTextBoxColumn.Width = 60;
            dataGridViewTextBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.measuresGrid.Columns.Add(dataGridViewTextBoxColumn);
            DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35440);
            dataGridViewCheckBoxColumn.DataPropertyName = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35476);
            // The check box header text is used as is, while its tooltip goes through
            // Utilities.GetString.
            dataGridViewCheckBoxColumn.HeaderText = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35498);
            dataGridViewCheckBoxColumn.ToolTipText = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35506));
            dataGridViewCheckBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewCheckBoxColumn.Width = 30;
            dataGridViewCheckBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.measuresGrid.Columns.Add(dataGridViewCheckBoxColumn);
            // Turning off AutoGenerateColumns before binding keeps the grid from adding a column
            // for each property of the list items.
            this.measuresGrid.AutoGenerateColumns = false;
            this.measuresGrid.DataSource = this.thisDoc.itsMeasures;
            // Adds to the existing total, which starts at 0; with the 430 pixels of columns, a 17
            // pixel scroll bar if visible, the fixed 4 and 41 pixel row headers, the total would
            // be 492.
            for (int i = 0; i < this.measuresGrid.ColumnCount; i++)
            {
                this.totalColumnsWidth += this.measuresGrid.Columns[i].Width;
            }
            if (Utilities.IsVScrollBarVisible(this.measuresGrid))
            {
                this.totalColumnsWidth += SystemInformation.VerticalScrollBarWidth;
            }
            this.totalColumnsWidth += 4;
            if (this.measuresGrid.RowHeadersVisible)
            {
                this.totalColumnsWidth += this.measuresGrid.RowHeadersWidth;
            }
            Size clientSize = this.ClientSize;
            // Only the width changes; the window keeps its current client height.
            this.ClientSize = new Size(this.totalColumnsWidth, clientSize.Height);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MeasuresGrid_SizeChanged(object sender, EventArgs e)
        {
            // Gives the whole difference between client width and tracked total to the first
            // column, then updates the total; with a client width of 600 and a total of 492,
            // column 0 grows by 108 and the total becomes 600.
            if (!enterDialog)
            {
                int num = this.ClientSize.Width - this.totalColumnsWidth;
                this.measuresGrid.Columns[0].Width += num;
                this.totalColumnsWidth += num;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMeasuresListChange(int change, object item)
        {
            // Only change codes 1, 3, 4, 15 and 16 refresh the grid; every other code, including
            // the 9 sent by MeasuresGrid_CellValueChanged, is ignored.
            switch (change)
            {
                case 1:
                case 3:
                case 4:
                case 15:
                case 16:
                    this.RefreshGrid();
                    return;
                default:
                    return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MeasuresGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            // Skipped while enterDialog is set or a refresh is running, and lastCurrentCell is
            // left unchanged then.
            if (!enterDialog && !isRefreshing)
            {
                // A move within the same row does nothing; a null current cell also does nothing
                // here but is stored, so the next non-null cell counts as a row change.
                if (this.measuresGrid.CurrentCell != null && (this.lastCurrentCell == null || this.lastCurrentCell.RowIndex != this.measuresGrid.CurrentCell.RowIndex))
                {
                    // The row index doubles as the list index because the grid is bound straight
                    // to itsMeasures and every column is NotSortable.
                    this.thisDoc.GetItsDocForm().SetCurrentTime((double)this.thisDoc.itsMeasures[this.measuresGrid.CurrentCell.RowIndex].Time);
                }
                this.lastCurrentCell = this.measuresGrid.CurrentCell;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MeasuresGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The column index is cast to MeasureParam, so this check depends on the Name column
            // staying first.
            MeasuresWindow.MeasureParam measureParam = (MeasuresWindow.MeasureParam)e.ColumnIndex;
            if (measureParam != MeasuresWindow.MeasureParam.Name)
            {
                return;
            }
            // Passes the edited row index with change code 9 to listeners of itsMeasures;
            // OnMeasuresListChange ignores that code, so no refresh follows.
            this.thisDoc.itsMeasures.BroadcastChange(e.RowIndex, 9);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DoPreview()
        {
            // Starts the preview from the first measure even if an earlier print job stopped
            // partway.
            this.printedRowIndex = 0;
            base.DoPreview();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DoSendTo()
        {
            this.printedRowIndex = 0;
            base.DoSendTo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Collects the selected row indices, whose order in SelectedRows is not assumed to be
            // sorted.
            int[] array = new int[this.measuresGrid.SelectedRows.Count];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = this.measuresGrid.SelectedRows[i].Index;
            }
            int num;
            // Removes rows from the highest index to the lowest, so each removal leaves the
            // indices still pending unchanged; each pass finds the largest remaining value and
            // marks it -1. For selected rows {2, 7, 4} the order is 7, 4, 2; with no selection the
            // loop does not run.
            for (int i = num = array.Length - 1; i >= 0; i--)
            {
                int num2 = -1;
                int num3 = 0;
                for (int j = 0; j <= num; j++)
                {
                    if (array[j] > num2)
                    {
                        num2 = array[num3 = j];
                    }
                }
                this.thisDoc.itsMeasures.RemoveAt(num2);
                array[num3] = -1;
            }
            this.RefreshGrid();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearButton_Click(object sender, EventArgs e)
        {
            // No RefreshGrid call follows, so the grid updates only if Purge raises one of the
            // change codes handled by OnMeasuresListChange.
            this.thisDoc.itsMeasures.Purge();
            Utilities.PlaySound(kSound.Clear, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetNbPages()
        {
            return this.pageCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight)
        {
            int nbVideo = this.thisDoc.NbVideo;
            Font font = new Font(ShCkPTLxto2KbuDO31l.MRfwC2f9ni(5698), 12f);
            Graphics graphics = e.Graphics;
            float height = font.GetHeight(graphics);
            float num = height;
            SolidBrush solidBrush = new SolidBrush(Color.Black);
            int num2 = this.thisDoc.itsMeasures.Count;
            // Column boundaries are set in 160ths of the content width; for a width of 800 the
            // unit is 5 and the boundaries fall at 4, 259, 364, 449, 539 and 674.
            float num3 = (float)contentWidth / 160f;
            int num4 = 4;
            // Rows per page are the content height minus the header line and 8 pixels, divided by
            // the line height; for a height of 1000 and lines of 19, (1000 - 19 - 8) / 19 gives
            // 51.
            int num5 = (int)(((float)contentHeight - height - 8f) / num);
            // An empty list still counts as one page; 120 measures at 51 rows per page give 3
            // pages.
            this.pageCount = ((num2 == 0) ? 1 : ((int)Math.Ceiling((double)num2 / (double)num5)));
            // Rows still to print on this page; more pages are requested only when more than a
            // full page remains, so exactly one page's worth ends the job.
            int num6 = this.thisDoc.itsMeasures.Count - this.printedRowIndex;
            if (num6 > num5)
            {
                num6 = num5;
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            int num7 = 4;
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            int num8 = (int)((float)num7 + (float)height);
            Pen pen = new Pen(Color.Gray);
            // The frame spans the header line plus the rows printed on this page.
            int height2 = (int)((float)height + (float)num6 * (float)num);
            graphics.DrawRectangle(pen, num4, num7, contentWidth - num4 * 2, height2);
            // array and array2 are the same instance, holding the left edges of the six printed
            // columns.
            int[] array = new int[6];
            int[] array2 = array;
            array2[0] = num4;
            array2[1] = (int)(51f * num3) + num4;
            array2[2] = (int)(72f * num3) + num4;
            array2[3] = (int)(89f * num3) + num4;
            array2[4] = (int)(107f * num3) + num4;
            array2[5] = (int)(134f * num3) + num4;
            graphics.DrawString(Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35210)), font, solidBrush, (float)array2[0], (float)num7, format);
            graphics.DrawLine(pen, array2[1], num7, array2[1], num7 + height2);
            string @string = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35262));
            // Columns 1 to 4 are centered between their own edge and the next one; columns 0 and 5
            // are drawn left-aligned at their edge, and column 5 has no right edge to center
            // against.
            int num9 = this.GetCenteredX(graphics, @string, font, array, 1);
            graphics.DrawString(@string, font, solidBrush, (float)num9, (float)num7, format);
            graphics.DrawLine(pen, array2[2], num7, array2[2], num7 + height2);
            string string2 = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35306));
            num9 = this.GetCenteredX(graphics, string2, font, array, 2);
            graphics.DrawString(string2, font, solidBrush, (float)num9, (float)num7, format);
            graphics.DrawLine(pen, array2[3], num7, array2[3], num7 + height2);
            string string3 = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35332));
            num9 = this.GetCenteredX(graphics, string3, font, array, 3);
            graphics.DrawString(string3, font, solidBrush, (float)num9, (float)num7, format);
            graphics.DrawLine(pen, array2[4], num7, array2[4], num7 + height2);
            string string4 = Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35362));
            num9 = this.GetCenteredX(graphics, string4, font, array, 4);
            graphics.DrawString(string4, font, solidBrush, (float)num9, (float)num7, format);
            graphics.DrawLine(pen, array2[5], num7, array2[5], num7 + height2);
            graphics.DrawString(Utilities.GetString(CategoryMess.Info, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35414)), font, solidBrush, (float)array2[5], (float)num7, format);
            // The separator under the header and the data rows are drawn only when this page has
            // rows.
            if (num6 > 0)
            {
                num7 = (int)((float)num7 + height);
                graphics.DrawLine(pen, num4, num7, contentWidth - num4, num7);
                int num10 = 0;
                while (num10 < num6)
                {
                    // Rows are read from printedRowIndex onward, continuing from the previous
                    // page.
                    StaticMeasure staticMeasure = this.thisDoc.itsMeasures[this.printedRowIndex + num10];
                    string string5 = staticMeasure.Name;
                    graphics.DrawString(string5, font, solidBrush, (float)array2[0], (float)num7, format);
                    string string6 = staticMeasure.MeasureText;
                    num9 = this.GetCenteredX(graphics, string6, font, array, 1);
                    graphics.DrawString(string6, font, solidBrush, (float)num9, (float)num7, format);
                    string string7 = staticMeasure.Unit;
                    num9 = this.GetCenteredX(graphics, string7, font, array, 2);
                    graphics.DrawString(string7, font, solidBrush, (float)num9, (float)num7, format);
                    string string8 = staticMeasure.Camera.ToString();
                    num9 = this.GetCenteredX(graphics, string8, font, array, 3);
                    graphics.DrawString(string8, font, solidBrush, (float)num9, (float)num7, format);
                    string string9 = staticMeasure.TimeString;
                    num9 = this.GetCenteredX(graphics, string9, font, array, 4);
                    graphics.DrawString(string9, font, solidBrush, (float)num9, (float)num7, format);
                    string string10 = staticMeasure.TypeMeasure;
                    graphics.DrawString(string10, font, solidBrush, (float)array2[5], (float)num7, format);
                    num7 = (int)((float)num7 + num);
                    num10++;
                }
                this.printedRowIndex += num10;
            }
            // After the last page the index goes back to 0 so the next print job starts at the
            // first measure.
            if (!e.HasMorePages)
            {
                this.printedRowIndex = 0;
            }
            solidBrush.Dispose();
            pen.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetCenteredX(Graphics graphics, string text, Font font, int[] columns, int column)
        {
            SizeF sizeF = graphics.MeasureString(text, font);
            // Offsets the text by half the free space in the column; for edges 259 and 364 and a
            // text width of 45, x is 259 + (105 - 45) / 2 = 289, and text wider than the column
            // starts left of its edge.
            return (int)((float)columns[column] + ((float)columns[column + 1] - (float)columns[column] - sizeF.Width) / 2f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tool strip with the delete and clear buttons and the grid inside
        /// toolStripContainer1's content panel, applies layout resources, and wires the click,
        /// SizeChanged and CurrentCellChanged handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new global::Ralralin.ResourcesMgr.FormResources(typeof(MeasuresWindow));
            this.measuresToolStrip = new ToolStrip();
            this.deleteButton = new ToolStripButton();
            this.clearButton = new ToolStripButton();
            this.measuresGrid = new DataGridView();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.measuresToolStrip.SuspendLayout();
            ((ISupportInitialize)this.measuresGrid).BeginInit();
            base.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = true;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.measuresToolStrip);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.measuresGrid);
            this.toolStripContainer1.LeftToolStripPanelVisible = true;
            this.toolStripContainer1.RightToolStripPanelVisible = true;
            this.toolStripContainer1.TopToolStripPanelVisible = true;
            componentResourceManager.ApplyResources(this.measuresToolStrip, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(27176));
            this.measuresToolStrip.ImageScalingSize = new Size(32, 32);
            this.measuresToolStrip.Items.AddRange(new ToolStripItem[]
            {
                this.deleteButton,
                this.clearButton
            });
            this.measuresToolStrip.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(27176);
            this.deleteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.deleteButton.Image = Ralralin.Properties.Resources.Delete;
            componentResourceManager.ApplyResources(this.deleteButton, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(27200));
            this.deleteButton.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(27200);
            this.deleteButton.Click += new EventHandler(this.DeleteButton_Click);
            this.clearButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.clearButton.Image = Ralralin.Properties.Resources.delete_all;
            componentResourceManager.ApplyResources(this.clearButton, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(27240));
            this.clearButton.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(27240);
            this.clearButton.Click += new EventHandler(this.ClearButton_Click);
            this.measuresGrid.BackgroundColor = SystemColors.Control;
            this.measuresGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            componentResourceManager.ApplyResources(this.measuresGrid, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35542));
            this.measuresGrid.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35542);
            this.measuresGrid.SizeChanged += new EventHandler(this.MeasuresGrid_SizeChanged);
            this.measuresGrid.CurrentCellChanged += new EventHandler(this.MeasuresGrid_CurrentCellChanged);
            componentResourceManager.ApplyResources(this, ShCkPTLxto2KbuDO31l.MRfwC2f9ni(1896));
            this.MaximizeBox = false;
            this.Name = ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35570);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.measuresToolStrip.ResumeLayout(false);
            this.measuresToolStrip.PerformLayout();
            ((ISupportInitialize)this.measuresGrid).EndInit();
            base.ResumeLayout(false);
        }
    }
}
