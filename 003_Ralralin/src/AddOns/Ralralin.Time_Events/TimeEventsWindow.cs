namespace Ralralin.Time_Events
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.Xml;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Drawing.Printing;
  using System.Diagnostics.CodeAnalysis;
  using Microsoft.WindowsAPICodePack.Dialogs;
  using Microsoft.WindowsAPICodePack.Dialogs.Controls;

  using DraleTix;
  using Utilities = Ralralin.Utilities;
  using Ralralin.Pref;

  /// <summary>
  /// Class used to display the time event array contents.
  /// </summary>
  public class TimeEventsWindow : DocDependantTBForm // System.Windows.Forms.Form
  {
    /// <summary>
    /// Delegate prototype for the DisplayAfterRebuild method.
    /// To be able to modify controls from whatever thread (threads that are not the main UI thread
    /// can't modify controls directly), because of the invoke context.
    /// </summary>
    /// <param name="rebuilt">True if the controls must be recreated, False if they must be modified.</param>
    private delegate void DisplayAfterRebuildCallback(bool rebuilt);

    /// <summary>
    /// List change handler.
    /// </summary>
    private listChangeHandler listChange;

    /// <summary>
    /// Current edited cell,
    /// </summary>
    private DataGridViewCell currentEditedCell;

    /// <summary>
    /// True if the view must not change. False by default.
    /// While it is true, a change of the current cell doesn't move the document time.
    /// </summary>
    private bool CurrentCellChanged = false;

    /// <summary>
    /// True to avoid the columns resizing when the data grid view size changes. False by default.
    /// </summary>
    private bool printing = false;

    /// <summary>
    /// Used for printing. Index for the first time event to be printed on the page. It is used
    /// to know what time event index to restart printing with, if they are more pages than originally
    /// counted. This is useful because the computations depends on the number of rows on a page,
    /// and that itself depends on the number of time event images displayed and the size of the paper.
    /// </summary>
    private int currentPrintIndex = 0;

    /// <summary>
    /// Total number of page needed to print every time events contained in the time event array.
    /// </summary>
    private int pageCount = 1;

    /// <summary>
    /// Width of the data grid view.
    /// </summary>
    private int dataGridViewWidth = 0;

    /// <summary>
    /// Type of time events images display (shown in the Tine Events window).
    /// </summary>
    private DisplayTEMode showMode;

    /// <summary>
    /// The row height of the time event images.
    /// </summary>
#if !STD_DOTNET
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
#endif
    private static int rowHeight = 64;

    /// <summary>
    /// List of every category used in all the time events of this document.
    /// </summary>
    private static AutoCompleteStringCollection categories = new AutoCompleteStringCollection();

    /// <summary>
    /// True if the playing in progress, false if not.
    /// </summary>
    private bool playing;

    /// <summary>
    /// True if the playing is paused, false if not.
    /// </summary>
    private bool playingPaused;

    /// <summary>
    /// Contains the way the time events must be played.
    /// </summary>
    private static TimeEventsPlayingOrder playingOrder = TimeEventsPlayingOrder.EachTimeEvents;

    /// <summary>
    /// Contains the category to be played if playing by category is chosen.
    /// </summary>
    private static String categoryToPlay = null;

    /// <summary>
    /// Constructor.
    /// </summary>
    public TimeEventsWindow() :
      base()
    {
      InitializeComponent();

      pageCount = 1;

      // set toolstrip renderers
      contextMenuStripCreate.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());
      toolStripToolsActions.Renderer = new ToolStripProfessionalRenderer(new TanColorTable());

      toolStripCategories.Location = new Point(150 + toolStripToolsActions.Width, 0);
      toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripCategories);
      toolStripCategories.Enabled = false;
      toolStripToolsActions.Location = new Point(140, 0);
      toolStripContainer1.TopToolStripPanel.Controls.Add(toolStripToolsActions);
      toolStrip1.Location = new Point(0, 0);

      this.dataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(DoCellPainting);
      this.dataGridView.CellValueChanged += new DataGridViewCellEventHandler(OnCellValueChanged);
      this.dataGridView.DataError += new DataGridViewDataErrorEventHandler(DoNothingDataError);
      this.dataGridView.CellClick += new DataGridViewCellEventHandler(dataGridView_CellClick);
    }

    /// <summary>
    /// Doing nothing on data error(avoid the system to popup a message box).
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoNothingDataError(Object sender, DataGridViewDataErrorEventArgs e)
    {
    }

    /// <summary>
    /// Called on loading the view.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnWindowLoad(Object sender, System.EventArgs e)
    {
      // save the current cell
      currentEditedCell = dataGridView.CurrentCell;
    }

    /// <summary>
    /// Registers the document after construction. Finishes the initialization of the view.
    /// Fill the category menu, with every categories used in the time event array.
    /// </summary>
    /// <param name="aDoc">The document to register.</param>
    public override void RegisterDoc(CDocument aDoc)
    {
      base.RegisterDoc(aDoc);

      // fill the completion list item with every categories used
      foreach (String categoryValue in aDoc.itsTimeEventArray.Categories)
      {
        if (!categories.Contains(categoryValue))
        {
          categories.Add(categoryValue);
        }
      }

      // add categories in the category menu
      foreach (String category in categories)
      {
        ToolStripMenuItem categoryItem = new ToolStripMenuItem(category);
        categoryItem.Click += new EventHandler(OnCategoryMenuItemClick);
        this.contextMenuStripCreateCategories.Items.Insert(this.ChooseCategoryCreateMenuItem.DropDownItems.Count - 2, categoryItem);
      }

      listChange = new listChangeHandler(OnListChanged);
      thisDoc.itsTimeEventArray.listChange += listChange;

      DisplayParametersAfterRebuild();

      // save the current cell
      currentEditedCell = dataGridView.CurrentCell;
    }

    /// <summary>
    /// Sets the document displayed in this view.
    /// Finishes the initialization of the view like RegisterDoc method.
    /// </summary>
    /// <param name="aDoc">The new document to display.</param>
    public void ChangeDoc(CDocument aDoc)
    {
      if (thisDoc != null && listChange != null)
        thisDoc.itsTimeEventArray.listChange -= listChange;
      thisDoc = aDoc;

      listChange = new listChangeHandler(OnListChanged);
      thisDoc.itsTimeEventArray.listChange += listChange;

      DisplayParametersAfterRebuild();

      // save the current cell
      currentEditedCell = dataGridView.CurrentCell;
    }

    /// <summary>
    /// Called on closing the view.
    /// Unregister the callback if realized.
    /// </summary>
    public override void DoOnClosing()
    {
      base.DoOnClosing();
      ICameraMixForm CameraMixForm = Owner as ICameraMixForm;
      if (CameraMixForm != null)
        CameraMixForm.SetTimeEventsWindow(null);
      thisDoc.itsTimeEventArray.listChange -= listChange;
    }

    /// <summary>
    /// True if the images are shown in the time events.
    /// It is not possible to resize a row automatically to the size of the image,
    /// so we use a fix row height and resize images to this heights.
    /// </summary>
    /// <returns></returns>
    public bool ImagesShowed()
    {
      return showMode != DisplayTEMode.NoImages;
    }

    /// <summary>
    /// Updates the datasource and refresh the data grid view representing it.
    /// </summary>
    /// <param name="rebuilt">True to rebuild every cells.</param>
    private void DisplayAfterRebuild(bool rebuilt)
    {
      try
      {
        if ((InvokeRequired))
        {
          DisplayAfterRebuildCallback d = new DisplayAfterRebuildCallback(DisplayAfterRebuild);
          this.Invoke(d, new Object[] { rebuilt });
        }
        else
        {
          // changing the time is delayed if the current cell doesn't change
          // this avoid the view to move every time we replay the time event recording
          // to find the perfect synchronization beetween images and sound
          if ((rebuilt) && (thisDoc != null) && (thisDoc.itsTimeEventArray != null))
          {
            CurrentCellChanged = true;
            CurrencyManager UIObtCurrencyMgr = (CurrencyManager)dataGridView.BindingContext[thisDoc.itsTimeEventArray];
            UIObtCurrencyMgr.Refresh();
            CurrentCellChanged = false;

            // refresh toolstrip enabling
            EnableToolStrip();
          }
          else
          {
            // just refresh images
            dataGridView.Refresh();
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Displays the parameters contained in the time event array.
    /// </summary>
    private void DisplayParametersAfterRebuild()
    {
      CurrentCellChanged = true;

      // on désactive le dataset. On le rebranche à la fin
      dataGridView.DataSource = null;

      // on retire les colonnes
      dataGridView.Columns.Clear();

      switch (showMode)
      {
        // taille normale
        case DisplayTEMode.BasicImages:
        case DisplayTEMode.NoImages:
          {
            this.CreateBasicGrid();
            break;
          }

        // grande taille
        case DisplayTEMode.LargeImages:
        case DisplayTEMode.ExtraLargeImages:
          {
            this.CreateBigImagesGrid();
            break;
          }
      }

      this.DisplayData();
      CurrentCellChanged = false;
      EnableToolStrip();
    }

    /// <summary>
    /// Displays the data source into de data grid view.
    /// </summary>
    private void DisplayData()
    {
      dataGridView.AutoGenerateColumns = false;
      dataGridView.DataSource = thisDoc.itsTimeEventArray;

      // resize the window
      for (Int32 i = 0; i < dataGridView.ColumnCount; i++)
      {
        dataGridViewWidth += dataGridView.Columns[i].Width;
      }

      // the vertical scrollbar hides the category combo box, so we must know and add the scrollbar width.
      if (Utilities.IsVScrollBarVisible(dataGridView))
        dataGridViewWidth += SystemInformation.VerticalScrollBarWidth;

      dataGridViewWidth += 4; // see DoCellPainting

      if (dataGridView.RowHeadersVisible)
        dataGridViewWidth += dataGridView.RowHeadersWidth;

      Size size = ClientSize;
      ClientSize = new Size(dataGridViewWidth, size.Height);
    }

    #region Basic images display mode

    /// <summary>
    /// Basic images display mode.
    /// </summary>
    private void CreateBasicGrid()
    {
      dataGridViewWidth = 0;

      // TE_NAME
      DataGridViewTextBoxColumn textCol;

      textCol = new DataGridViewTextBoxColumn();
      textCol.Name = "TE_NAME";
      textCol.DataPropertyName = "Name";
      textCol.HeaderText = Utilities.GetString(CategoryMess.Info, "TE_Name");
      textCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      textCol.Width = 130;
      dataGridView.Columns.Add(textCol);

      // TE_TIME
      textCol = new DataGridViewTextBoxColumn();
      textCol.Name = "TE_TIME";
      textCol.DataPropertyName = "TimeString";
      textCol.HeaderText = Utilities.GetString(CategoryMess.Info, "TE_Time");
      textCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      textCol.ReadOnly = true;
      textCol.Width = 80;
      textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      textCol.ToolTipText = Utilities.GetTimeFormatString(TimeEvent.TimeFormat);
      dataGridView.Columns.Add(textCol);

      // TE_TP100
      textCol = new DataGridViewTextBoxColumn();
      textCol.Name = "TE_TP100";
      textCol.CellTemplate.Style.Format = "F1";
      textCol.DataPropertyName = "Tp100";
      textCol.HeaderText = Utilities.GetString(CategoryMess.Info, "TE_TP100");
      textCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      textCol.ReadOnly = true;
      textCol.Width = 40;
      textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGridView.Columns.Add(textCol);

      // TE_TimeFromPreviousTime
      textCol = new DataGridViewTextBoxColumn();
      textCol.Name = "TE_TimeFromPreviousTime";
      textCol.DataPropertyName = "TimeFromPreviousTime";
      textCol.HeaderText = "ΔT-1";
      textCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      textCol.ReadOnly = true;
      textCol.Width = 60;
      textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGridView.Columns.Add(textCol);

      // TE_TimeFromFirstTime
      textCol = new DataGridViewTextBoxColumn();
      textCol.Name = "TE_TimeFromFirstTime";
      textCol.DataPropertyName = "TimeFromFirstTime";
      textCol.HeaderText = "ΔT1";
      textCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      textCol.ReadOnly = true;
      textCol.Width = 60;
      textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGridView.Columns.Add(textCol);

      // DELAY_BEFORE
      textCol = new DataGridViewTextBoxColumn();
      textCol.Name = "DELAY_BEFORE";
      textCol.DataPropertyName = "DelayBefore";
      textCol.HeaderText = "-ms+";
      textCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      textCol.ReadOnly = false;
      textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      textCol.Width = 40;
      textCol.ToolTipText = Utilities.GetString(CategoryMess.Info, "TE_Delay");
      dataGridView.Columns.Add(textCol);

      // DELAY_AFTER
      textCol = new DataGridViewTextBoxColumn();
      textCol.Name = "DELAY_AFTER";
      textCol.DataPropertyName = "DelayAfter";
      textCol.HeaderText = "+ms-";
      textCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      textCol.Width = 40;
      textCol.ToolTipText = Utilities.GetString(CategoryMess.Info, "TE_Delay");
      dataGridView.Columns.Add(textCol);

      // TE_CATEGORY
      textCol = new DataGridViewTextBoxColumn();
      textCol.Name = "TE_CATEGORY";
      textCol.DataPropertyName = "Category";
      textCol.HeaderText = Utilities.GetString(CategoryMess.Info, "TE_Category");
      textCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      textCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      textCol.Width = 60;
      textCol.ReadOnly = true;
      textCol.ToolTipText = Utilities.GetString(CategoryMess.Info, "TE_CategoryTip");
      dataGridView.Columns.Add(textCol);

      // adds columns for each video of the document
      if (showMode == DisplayTEMode.BasicImages)
      {
        CreateVideoColumns(rowHeight);

        dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        dataGridView.RowTemplate.Height = rowHeight;
      }
      else
        dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
    }

    #endregion

    #region Big images display mode

    /// <summary>
    /// Big images display mode.
    /// </summary>
    private void CreateBigImagesGrid()
    {
      Int32 imageHeight;
      if (showMode == DisplayTEMode.LargeImages)
        imageHeight = 128;
      else
        imageHeight = 256;

      dataGridView.Columns.Clear();
      dataGridViewWidth = 0;

      // adds the column of events titles
      DataGridViewTextBoxColumn eventCol = new DataGridViewTextBoxColumn();
      eventCol.Name = "EventsTitles";
      eventCol.DataPropertyName = "Name";
      eventCol.HeaderText = Utilities.GetString(CategoryMess.Info, "TE_Events");
      eventCol.SortMode = DataGridViewColumnSortMode.NotSortable;
      eventCol.ReadOnly = true;
      eventCol.Width = 150;
      dataGridView.Columns.Add(eventCol);

      // adds the columns for each video
      CreateVideoColumns(imageHeight);
      dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
      dataGridView.RowTemplate.Height = imageHeight;
    }

    #endregion

    /// <summary>
    /// The way the cells are painted in big images mode (Draw lines and texts);
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoCellPainting(Object sender, DataGridViewCellPaintingEventArgs e)
    {
      if (showMode == DisplayTEMode.LargeImages || showMode == DisplayTEMode.ExtraLargeImages)
      {
        // paints the events titles on the left
        if (e.ColumnIndex == 0 && e.RowIndex >= 0)
        {
          // draws a box around the cell
          Rectangle rectBox = new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1,
              e.CellBounds.Width - 4, e.CellBounds.Height - 4);

          using (Brush gridBrush = new SolidBrush(dataGridView.GridColor),
            backColorBrush = new SolidBrush(e.CellStyle.BackColor))
          {
            using (Pen gridLinePen = new Pen(gridBrush))
            {
              Graphics g = e.Graphics;

              // paints the background
              g.FillRectangle(backColorBrush, e.CellBounds);

              // Draws the bottom cell border.
              g.DrawLine(gridLinePen, e.CellBounds.Left,
                  e.CellBounds.Bottom - 1, e.CellBounds.Right - 1,
                  e.CellBounds.Bottom - 1);

              // Draws the right cell border.
              g.DrawLine(gridLinePen, e.CellBounds.Right - 1,
              e.CellBounds.Top, e.CellBounds.Right - 1,
              e.CellBounds.Bottom);

              // draws the text
              if (e.Value != null)
              {
                TimeEvent currentTE = thisDoc.itsTimeEventArray[e.RowIndex];

                StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                Int32 nextTextX = e.CellBounds.Left + 2;
                Int32 nextTextY = e.CellBounds.Top + 2;

                Single textHeight = e.CellStyle.Font.GetHeight(g);
                SolidBrush forColorBrush = new SolidBrush(e.CellStyle.ForeColor);

                String text;

                // event name
                text = Utilities.GetString(CategoryMess.Info, "TE_Name") + " : " + currentTE.Name;
                g.DrawString(text, e.CellStyle.Font, forColorBrush, nextTextX, nextTextY, sf);

                nextTextY = (Int32)(nextTextY + textHeight);

                // event time
                text = Utilities.GetString(CategoryMess.Info, "TE_Time") + " : " + currentTE.TimeString;
                g.DrawString(text, e.CellStyle.Font, forColorBrush, nextTextX, nextTextY, sf);

                nextTextY = (Int32)(nextTextY + textHeight);

                // tp100
                text = "TP100 : " + currentTE.Tp100.ToString("F1") + " %";
                g.DrawString(text, e.CellStyle.Font, forColorBrush, nextTextX, nextTextY, sf);

                nextTextY = (Int32)(nextTextY + textHeight);

                // time spent since the previous TE
                text = "ΔT-1 : " + currentTE.TimeFromPreviousTime.ToString() + "ms";
                g.DrawString(text, e.CellStyle.Font, forColorBrush, nextTextX, nextTextY, sf);

                nextTextY = (Int32)(nextTextY + textHeight);

                // time spent since document beginning
                text = "ΔT1 : " + currentTE.TimeFromFirstTime.ToString() + "ms";
                g.DrawString(text, e.CellStyle.Font, forColorBrush, nextTextX, nextTextY, sf);

                nextTextY = (Int32)(nextTextY + textHeight);

                // category
                text = Utilities.GetString(CategoryMess.Info, "TE_Category") + " : " + currentTE.Category;
                g.DrawString(text, e.CellStyle.Font, forColorBrush, nextTextX, nextTextY, sf);
              }
              e.Handled = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds one column for each video contained in the currently displayed document.
    /// </summary>
    /// <param name="row">the max row height where the first line is the header. Used to calculate
    /// the width of each image.</param>
    private void CreateVideoColumns(Int32 row)
    {
      VideoPlayer aVideoPlayer;
      dsRect aRect = new dsRect();

      for (Int32 i = 0; i < thisDoc.NbVideo; i++)
      {
        Int32 width; // the width of the image or video
        Int32 height; // the height of the image or video

        if ((aVideoPlayer = thisDoc.GetItsDocForm().GetVideoPlayer(i)) != null)
        {
          aVideoPlayer.GetVideoSize(aRect);
          width = aRect.right - aRect.left;
          height = aRect.bottom - aRect.top;
        }
        else
        {
          try
          {
            Image anImage = (thisDoc.itsTimeEventArray[0]).GetImage(0);
            width = anImage.Width;
            height = anImage.Height;
          }
          catch
          {
            height = rowHeight;
            width = 80;
          }
        }

        // adds the image column
        DataGridViewImageColumn imgCol = new DataGridViewImageColumn();
        imgCol.DataPropertyName = imgCol.Name = "Image" + (i + 1);
        imgCol.HeaderText = Utilities.GetString(CategoryMess.Info, "SequenceShort") + " " + (i + 1);
        imgCol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
        imgCol.Width = width * row / height;
        imgCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        imgCol.ImageLayout = DataGridViewImageCellLayout.Stretch;
        dataGridView.Columns.Add(imgCol);
      }
    }

    /// <summary>
    /// Called when the data grid view size changes. Calculates the data grid view width remaining size.
    /// Resizes the time event title column.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MainFormSizeChanged(Object sender, EventArgs e)
    {
      // considers cases when we resize manually the data grid view.
      if (!printing && !enterDialog)
      {
        Int32 remainingSpace = this.ClientSize.Width - dataGridViewWidth;
        dataGridView.Columns[0].Width += remainingSpace;
        dataGridViewWidth += remainingSpace;
      }
    }

    /// <summary>
    /// Broadcast changes in the list on every change.
    /// </summary>
    /// <param name="changeCode">The change code.</param>
    /// <param name="structure_Renamed">null or TimeEvent</param>
    private void OnListChanged(Int32 changeCode, System.Object structure_Renamed)
    {
      switch (changeCode)
      {
        case 15:
          {
            printing = false;
            DisplayParametersAfterRebuild();
            DisplayAfterRebuild(true);
            break;
          }

        case 1:
          {
            thisDoc.GetItsDocForm().UpdateTEImages(structure_Renamed as TimeEvent, true);
            DisplayAfterRebuild(true);
            break;
          }

        case 8:
          {
            DisplayAfterRebuild(false);
            break;
          }

        case 3: // ctrl+Z in time event window
          {
            DisplayAfterRebuild(true);
            break;
          }

        case 4:
          {
            printing = false;
            DisplayParametersAfterRebuild();
            DisplayAfterRebuild(true);
            break;
          }

        case 5:
          {
            thisDoc.GetItsDocForm().UpdateTEImages(structure_Renamed as TimeEvent, true);
            DisplayAfterRebuild(false);
            break;
          }

        // displays the data after have finished a time events recording
        case 16:
          {
            DisplayAfterRebuild(true);
            break;
          }
      }
    }

    /// <summary>
    /// Called when the current cell change.
    /// Moves at any document times by clicking on a row of the timetable view.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCurrentCellChanged(Object sender, EventArgs e)
    {
      if (!enterDialog && !CurrentCellChanged)
      {
        if ((dataGridView.CurrentCell != null)
          && (currentEditedCell == null || currentEditedCell.RowIndex != dataGridView.CurrentCell.RowIndex))
          thisDoc.GetItsDocForm().SetCurrentTime(thisDoc.itsTimeEventArray[dataGridView.CurrentCell.RowIndex].Time);

        currentEditedCell = dataGridView.CurrentCell;
      }
    }

    /// <summary>
    /// Called when the preview button have been clicked. Sets the print index back to the beginning,
    /// like every standard documents preview, and prints the document.
    /// </summary>
    protected override void DoPreview()
    {
      currentPrintIndex = 0;
      base.DoPreview();
    }

    /// <summary>
    /// Called when the print button have been clicked. Sets the print index back to the beginning,
    /// like every standard documents preview, and prints the document.
    /// </summary>
    protected override void DoSendTo()
    {
      currentPrintIndex = 0;
      base.DoSendTo();
    }

    /// <summary>
    /// Removes selected time events from the list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoRemoveSelectedTimeEvents(Object sender, EventArgs e)
    {
      Int32[] selectedRowIndices = new Int32[dataGridView.SelectedRows.Count];
      for (Int32 i = 0; i < selectedRowIndices.Length; i++)
        selectedRowIndices[i] = dataGridView.SelectedRows[i].Index;

      // removes the TE from the last to the first
      for (Int32 j = selectedRowIndices.Length - 1; j >= 0; j--)
      {
        Int32 max = -1;
        Int32 indexOfMax = 0;
        for (Int32 k = 0; k < selectedRowIndices.Length; k++)
        {
          if (selectedRowIndices[k] > max)
          {
            max = selectedRowIndices[k];
            indexOfMax = k;
          }
        }

        thisDoc.itsTimeEventArray.RemoveAt(max);

        // removes the last time event found from the list of row to delete.
        selectedRowIndices[indexOfMax] = -1;
      }

      this.DisplayAfterRebuild(true);
    }

    /// <summary>
    /// Purge the list of times events.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoPurgeTimeEvents(Object sender, EventArgs e)
    {
      thisDoc.itsTimeEventArray.Purge();
      Utilities.PlaySound(kSound.Clear, true);
    }

    /// <summary>
    /// Shows or hide images. Chooses the way they are displayed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DisplayModeMenuItemOpening(Object sender, System.ComponentModel.CancelEventArgs e)
    {
      menuItemNoImages.Checked = false;
      menuItemBasic.Checked = false;
      menuItemLarge.Checked = false;
      menuItemExtraLarge.Checked = false;

      DisplayTEMode modeTE = showMode;
      switch (modeTE)
      {
        // no images
        case DisplayTEMode.NoImages:
          {
            menuItemNoImages.Checked = true;
            break;
          }

        // basic mode
        case DisplayTEMode.BasicImages:
          {
            menuItemBasic.Checked = true;
            break;
          }

        // large mode
        case DisplayTEMode.LargeImages:
          {
            menuItemLarge.Checked = true;
            break;
          }

        // extralarge mode
        case DisplayTEMode.ExtraLargeImages:
          {
            menuItemExtraLarge.Checked = true;
            break;
          }
      }

      menuItemReplayAll.Enabled =
        menuItemReplaySelected.Enabled =
        thisDoc != null && !thisDoc.GetItsDocForm().RecordingInProgress;
    }

    /// <summary>
    /// Called when the image display mode is choosed to be nothing.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoMenuItemNoImages(Object sender, EventArgs e)
    {
      ChangeImageDisplayMode(DisplayTEMode.NoImages);
    }

    /// <summary>
    /// Called when the image display mode is choosed to be basic mode.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoMenuItemBasic(Object sender, EventArgs e)
    {
      ChangeImageDisplayMode(DisplayTEMode.BasicImages);
    }

    /// <summary>
    /// Called when the image display mode is choosed to be large mode.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoMenuItemLarge(Object sender, EventArgs e)
    {
      ChangeImageDisplayMode(DisplayTEMode.LargeImages);
    }

    /// <summary>
    /// Called when the image display mode is choosed to be extralarge mode.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoMenuItemExtraLarge(Object sender, EventArgs e)
    {
      ChangeImageDisplayMode(DisplayTEMode.ExtraLargeImages);
    }

    /// <summary>
    /// Change the actual display mode to the given display mode.
    /// </summary>
    /// <param name="mode"></param>
    private void ChangeImageDisplayMode(DisplayTEMode mode)
    {
      showMode = mode;
      printing = false;
      DisplayParametersAfterRebuild();
      DisplayAfterRebuild(true);
    }

    /// <summary>
    /// Called when the export images button is clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoSaveImages(Object sender, EventArgs e)
    {
      using (CommonSaveFileDialog saveFileDialog = new CommonSaveFileDialog())
      {
        // title and filter
        saveFileDialog.Title = Utilities.GetString("TimeEventsSavingDialog");
        saveFileDialog.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("JpegFilterDes"), "*.jpg"));
        saveFileDialog.Filters.Add(new CommonFileDialogFilter(Utilities.GetString("GIFFiles"), "*.gif"));

        // document name
        saveFileDialog.DefaultFileName = thisDoc.Name;
        saveFileDialog.AlwaysAppendDefaultExtension = true;

        // jpeg compression rate
        saveFileDialog.Controls.Add(new CommonFileDialogLabel(Utilities.GetString("ExportImagesJpegQuality")));
        CommonFileDialogTextBox txtRate = new CommonFileDialogTextBox("100");
        saveFileDialog.Controls.Add(txtRate);

        // checks jpeg compression rate
        saveFileDialog.FileOk += new CancelEventHandler(DoCheckTEImagesExportRate);

        // Show
        if (saveFileDialog.ShowDialog(this.Handle) == CommonFileDialogResult.Ok)
        {
          Single compress = Single.Parse(txtRate.Text) / 100;
          thisDoc.itsTimeEventArray.SaveImages(saveFileDialog.FileName, (ExportTEImagesFormat)saveFileDialog.SelectedFileTypeIndex, compress);
        }
      }
    }

    void DoCheckTEImagesExportRate(Object sender, CancelEventArgs e)
    {
      CommonSaveFileDialog saveFileDialog = sender as CommonSaveFileDialog;
      if (saveFileDialog != null)
      {
        CommonFileDialogTextBox txtRate = saveFileDialog.Controls[1] as CommonFileDialogTextBox;
        if (txtRate != null)
        {
          try
          {
            Single tmp;
            if (!Single.TryParse(txtRate.Text, out tmp) || tmp <= 0 || tmp > 100)
              throw (new Exception(Utilities.GetString("ExportImageJpegErrorQuality")));
          }
          catch (Exception exc)
          {
            Utilities.ShowError(exc.Message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            e.Cancel = true;
          }
        }
      }
    }

    /// <summary>
    /// Casted into TEParam
    /// </summary>
    public enum TEParam
    {
      /// <summary>
      /// Name of the time event
      /// </summary>
      Name,

      /// <summary>
      /// Time of the time event
      /// </summary>
      Time,

      /// <summary>
      /// Tp100
      /// </summary>
      Tp100,

      /// <summary>
      /// Time since previous time event
      /// </summary>
      TimeFromPreviousTime,

      /// <summary>
      /// Time since first time event
      /// </summary>
      TimeFromFirstTime,

      /// <summary>
      /// Delay before the event
      /// </summary>
      DelayBefore,

      /// <summary>
      /// Delay after the event
      /// </summary>
      DelayAfter,

      /// <summary>
      /// Category of the event
      /// </summary>
      Category
    };

    /// <summary>
    /// Called when the name of an event is modified.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCellValueChanged(Object sender, DataGridViewCellEventArgs e)
    {
      if ((TEParam)e.ColumnIndex == TEParam.Name)
      {
        thisDoc.itsTimeEventArray.BroadcastChange(e.RowIndex, 9);
      }
    }

    /// <summary>
    /// Called when a cell is clicked. Edits the category of the event when its category cell is clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      if ((TEParam)e.ColumnIndex == TEParam.Category && e.RowIndex >= 0)
      {
        // creates and shows the new form
        TECategoryForm categoryForm = new TECategoryForm(categories);
        categoryForm.Category = thisDoc.itsTimeEventArray[e.RowIndex].Category;
        categoryForm.StartPosition = FormStartPosition.Manual;
        categoryForm.Location = Cursor.Position;

        if (categoryForm.ShowDialog() == DialogResult.OK)
        {
          // updates the category
          String newCategory = categoryForm.Category;
          dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = newCategory;

          // updates the contextmenu and categories list
          if (newCategory != null && !categories.Contains(newCategory))
          {
            categories.Add(newCategory);
            ToolStripMenuItem categoryItem = new ToolStripMenuItem(newCategory);
            categoryItem.Click += new EventHandler(OnCategoryMenuItemClick);
            this.contextMenuStripCreateCategories.Items.Insert(this.ChooseCategoryCreateMenuItem.DropDownItems.Count - 2, categoryItem);
          }
        }

        categoryForm.Dispose();
      }
    }

    /// <summary>
    /// Called when the replay selected TE button is clicked.
    /// Replay selected Time Events. Selecting the Time event's line, and setting the right TimeMix behaviour.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoReplaySelectedTimeEvents(Object sender, EventArgs e)
    {
      if (!CheckPlayingMode())
        return;

      List<Int32> selectedRowIndices = new List<Int32>(dataGridView.SelectedRows.Count);
      for (Int32 k = 0; k < dataGridView.SelectedRows.Count; k++)
        selectedRowIndices.Add(dataGridView.SelectedRows[k].Index);

      // sorting
      selectedRowIndices.Sort();

      for (Int32 k = 0; k < selectedRowIndices.Count; k++)
      {
        TimeEvent te = thisDoc.itsTimeEventArray[selectedRowIndices[k]];

        // la fonction prend en compte le delay de position
        thisDoc.GetItsDocForm().SetCurrentTime(te.Time, Preferences.Play.DelayAfterTimeEventPositionning);
        // met a jour les images des time events
        thisDoc.GetItsDocForm().UpdateTEImages(te, true);

        dataGridView.Refresh();
      }
    }

    /// <summary>
    /// Called when the replay all TE button is clicked.
    /// Replay all Time Events, selecting all lines one by one and setting the right TimeMix behaviour,
    /// until they all have been played.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoReplayAllTimeEvents(Object sender, EventArgs e)
    {
      if (!CheckPlayingMode())
        return;

      for (Int32 tecpt = 0; tecpt < thisDoc.itsTimeEventArray.Count; tecpt++)
      {
        TimeEvent te = thisDoc.itsTimeEventArray[tecpt];

        // la fonction prend en compte le delay de position
        thisDoc.GetItsDocForm().SetCurrentTime(te.Time, Preferences.Play.DelayAfterTimeEventPositionning);
        // met a jour les images des time events
        thisDoc.GetItsDocForm().UpdateTEImages(te, true);

        dataGridView.Refresh();
      }
    }

    /// <summary>
    /// Asks the user to switch to the playing mode if it is not active.
    /// </summary>
    /// <returns>False if the user refused, true otherwise.</returns>
    private bool CheckPlayingMode()
    {
      if (!thisDoc.GetItsDocForm().PlayingMode)
      {
        DialogResult result = Utilities.ShowMessage("TimeEventReplayMessage", "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Stop);
        if (result == DialogResult.No)
          return false;
        thisDoc.GetItsDocForm().SetPlayModeAppearence(true, true);
      }

      return true;
    }

    /// <summary>
    /// Called to print the contents of the TE.
    /// </summary>
    /// <param name="e">data about the page being printed</param>
    /// <param name="contentWidth">page width</param>
    /// <param name="contentHeight">page height</param>
    /// <remarks>contentWidth and contentHeight appears to correspond with the physical size in pixels
    /// (ex:850x1160), not with the screen resolution (ex: 1440x900); So we have directly the number
    /// of pixels to print.</remarks>
    public override void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight)
    {
      switch (showMode)
      {
        case DisplayTEMode.NoImages:
        case DisplayTEMode.BasicImages:
          {
            PrintContents_Std(e, contentWidth, contentHeight);
            break;
          }

        case DisplayTEMode.LargeImages:
        case DisplayTEMode.ExtraLargeImages:
          {
            PrintContents_bigImag(e, contentWidth, contentHeight);
            break;
          }
      }
    }

    /// <summary>
    /// Returns the total number of pages needed to print all the time events of the time event array.
    /// </summary>
    /// <returns>The number of pages.</returns>
    public override int GetNbPages()
    {
      return pageCount;
    }

    /// <summary>
    /// Called to print the contents of the TE in a standard way.
    /// </summary>
    /// <param name="e">data about the page being printed</param>
    /// <param name="contentWidth">page width</param>
    /// <param name="contentHeight">page height</param>
    /// <remarks>contentWidth and contentHeight appears to correspond with the physical size in pixels
    /// (ex:850x1160), not with the screen resolution (ex: 1440x900); So we have directly the number
    /// of pixels to print.</remarks>
    public void PrintContents_Std(PrintPageEventArgs e, int contentWidth, int contentHeight)
    {
      Graphics graph = e.Graphics; // graphics

      Int32[] columnsX; // column's X coordinates
      TimeEvent teToPrint; // actual time event to be printed
      float fontHeight, rowHeight, rowItsSizeOfScreenWidth;
      Int32 rows, eventsCount, printedCount, tableHeight, x, y, ic;
      Int32 xImages = 0, images = this.thisDoc.NbVideo;
      String text;
      Font headerFont = new Font("Arial", 12);

      SolidBrush whiteFont = new SolidBrush(Color.Black);
      StringFormat formatCenter = new StringFormat(StringFormatFlags.NoWrap);
      Pen blackPen = new Pen(Color.Gray);

      columnsX = new Int32[Math.Max(7, 6 + images)];

      graph = e.Graphics;
      rowHeight = fontHeight = headerFont.GetHeight(graph);

      eventsCount = this.thisDoc.itsTimeEventArray.Count;

      // column format
      rowItsSizeOfScreenWidth = contentWidth / 160f;

      // gets the size of an image column if we print the time events with the image.
      if (showMode == DisplayTEMode.BasicImages && images > 0 && eventsCount > 0)
      {
        Image anImage = this.thisDoc.itsTimeEventArray[0].GetImage(0);
        xImages = 100;
        x = xImages * images;
        rowItsSizeOfScreenWidth = (contentWidth - x - 8) / 160f;

        if (anImage != null)
          rowHeight = anImage.Height * xImages / anImage.Width;
      }

      // nb time events that can be printed in a single page
      rows = (Int32)((contentHeight - fontHeight - 8) / rowHeight);

      // number of pages needed to print
      pageCount = eventsCount == 0 ? 1 : (Int32)Math.Ceiling((double)eventsCount / (double)rows);

      // nb time events that will be printed
      if ((printedCount = this.thisDoc.itsTimeEventArray.Count - currentPrintIndex) > rows)
      {
        printedCount = rows;
        e.HasMorePages = true;
      }
      else
        e.HasMorePages = false;

      // initial position
      y = 4;
      tableHeight = (Int32)(fontHeight + printedCount * rowHeight);

      // Draw a white rectangle to contain every contents
      graph.DrawRectangle(blackPen, 4, 4, contentWidth - 8, tableHeight);

      // calculate rows' X - width of the each row depends on the page size
      columnsX[0] = 4;
      columnsX[1] = (Int32)(42 * rowItsSizeOfScreenWidth + 4);
      columnsX[2] = (Int32)(72 * rowItsSizeOfScreenWidth + 4);
      columnsX[3] = (Int32)(92 * rowItsSizeOfScreenWidth + 4);
      columnsX[4] = (Int32)(112 * rowItsSizeOfScreenWidth + 4);
      columnsX[5] = (Int32)(134 * rowItsSizeOfScreenWidth + 4);
      columnsX[6] = (Int32)(160 * rowItsSizeOfScreenWidth + 4);

      // column header bold text
      graph.DrawString(Utilities.GetString(CategoryMess.Info, "TE_Name"), headerFont, whiteFont, columnsX[0], y, formatCenter);
      graph.DrawLine(blackPen, columnsX[1], y, columnsX[1], y + tableHeight); //1st line
      Int32 neededX = CalculateCenteredX(graph, text = Utilities.GetString(CategoryMess.Info, "TE_Time"), headerFont, columnsX, 1);
      graph.DrawString(text, headerFont, whiteFont, neededX, y, formatCenter);
      graph.DrawLine(blackPen, columnsX[2], y, columnsX[2], y + tableHeight); //2nd line
      neededX = CalculateCenteredX(graph, text = "TP100", headerFont, columnsX, 2);
      graph.DrawString(text, headerFont, whiteFont, neededX, y, formatCenter);
      graph.DrawLine(blackPen, columnsX[3], y, columnsX[3], y + tableHeight); //3rd line
      neededX = CalculateCenteredX(graph, text = "ΔT-1", headerFont, columnsX, 3);
      graph.DrawString(text, headerFont, whiteFont, neededX, y, formatCenter);
      graph.DrawLine(blackPen, columnsX[4], y, columnsX[4], y + tableHeight); //4th line
      neededX = CalculateCenteredX(graph, text = "ΔT1", headerFont, columnsX, 4);
      graph.DrawString(text, headerFont, whiteFont, neededX, y, formatCenter);
      graph.DrawLine(blackPen, columnsX[5], y, columnsX[5], y + tableHeight); //5th line
      neededX = CalculateCenteredX(graph, text = Utilities.GetString(CategoryMess.Info, "TE_Category"), headerFont, columnsX, 5);
      graph.DrawString(text, headerFont, whiteFont, neededX, y, formatCenter);

      // column header bold text for images
      if (showMode == DisplayTEMode.BasicImages && images > 0 && eventsCount > 0)
      {
        columnsX[6] = (Int32)(160 * rowItsSizeOfScreenWidth + 4);
        for (ic = 0; ic < images; ic++)
        {
          columnsX[6 + ic] = columnsX[6] + ic * xImages;
          graph.DrawLine(blackPen, columnsX[6 + ic], y, columnsX[6 + ic], y + tableHeight); //image column lines
          text = Utilities.GetString(CategoryMess.Info, "SequenceShort") + " " + (ic + 1).ToString();
          x = columnsX[6 + ic] + (xImages - (Int32)graph.MeasureString(text, headerFont).Width) / 2;
          graph.DrawString(text, headerFont, whiteFont, x, y, formatCenter);
        }
      }

      // print the rows
      if (printedCount > 0)
      {
        y = (Int32)(y + fontHeight);
        graph.DrawLine(blackPen, 4, y, contentWidth - 4, y); // corps

        // print every time event
        for (Int32 i = 0; i < printedCount; i++)
        {
          teToPrint = thisDoc.itsTimeEventArray[currentPrintIndex + i];

          // TE name
          graph.DrawString(teToPrint.Name, headerFont, whiteFont, columnsX[0], y, formatCenter);
          Int32 xText = CalculateCenteredX(graph, text = teToPrint.TimeString, headerFont, columnsX, 1);
          graph.DrawString(text, headerFont, whiteFont, xText, y, formatCenter);
          xText = CalculateCenteredX(graph, text = teToPrint.Tp100.ToString("F1"), headerFont, columnsX, 2);
          graph.DrawString(text, headerFont, whiteFont, xText, y, formatCenter);
          xText = CalculateCenteredX(graph, text = teToPrint.TimeFromPreviousTime.ToString(), headerFont, columnsX, 3);
          graph.DrawString(text, headerFont, whiteFont, xText, y, formatCenter);
          xText = CalculateCenteredX(graph, text = teToPrint.TimeFromFirstTime.ToString(), headerFont, columnsX, 4);
          graph.DrawString(text, headerFont, whiteFont, xText, y, formatCenter);
          xText = CalculateCenteredX(graph, text = teToPrint.Category, headerFont, columnsX, 5);
          graph.DrawString(text, headerFont, whiteFont, xText, y, formatCenter);

          // image TE
          if (showMode == DisplayTEMode.BasicImages && images > 0)
          {
            for (ic = 0; ic < images; ic++)
            {
              Image anImage = teToPrint.GetImage(ic);
              if (anImage != null)
                graph.DrawImage(anImage, columnsX[6 + ic], y, xImages, rowHeight);
            }
          }

          y = (Int32)(y + rowHeight);
        }

        currentPrintIndex = currentPrintIndex + printedCount;
      }

      if (!e.HasMorePages)
        currentPrintIndex = 0;
    }

    /// <summary>
    /// Gets the X point where a string should be put in order to be centered.
    /// </summary>
    /// <param name="aGraph">Graphics to print on</param>
    /// <param name="text">String to print</param>
    /// <param name="aFont">Font to use</param>
    /// <param name="columnsX">Borders of the cells</param>
    /// <param name="i">Index of the cell in columnsX</param>
    /// <returns></returns>
    private Int32 CalculateCenteredX(Graphics aGraph, String text, Font aFont, Int32[] columnsX, Int32 i)
    {
      SizeF stringSize = aGraph.MeasureString(text, aFont);
      return (Int32)(columnsX[i] + ((columnsX[i + 1] - columnsX[i]) - stringSize.Width) / 2f);
    }

    /// <summary>
    /// Called to print the contents of the TE in a bigimag way.
    /// </summary>
    /// <param name="e">data about the page being printed</param>
    /// <param name="contentWidth">page width</param>
    /// <param name="contentHeight">page height</param>
    /// <remarks>contentWidth and contentHeight appears to correspond with the physical size in pixels
    /// (ex:850x1160), not with the screen resolution (ex: 1440x900); So we have directly the number
    /// of pixels to print.</remarks>
    public void PrintContents_bigImag(PrintPageEventArgs e, int contentWidth, int contentHeight)
    {
      Graphics graph = e.Graphics;

      Int32[] columnsX;
      TimeEvent te;
      float fontHeight;
      float rowHeight;
      Int32 rows, eventsCount, printedCount, rec;
      Int32 imageColWidth = 0; // a width
      Int32 imagesWidth = 200;
      Int32 images = thisDoc.NbVideo;
      Int32 imagesCol;
      Font headerFont = new Font("Arial", 12);
      SolidBrush whiteFont = new SolidBrush(Color.Black);
      StringFormat formatCenter = new StringFormat(StringFormatFlags.NoWrap);
      Pen blackPen = new Pen(Color.Gray);

      graph = e.Graphics;
      columnsX = new Int32[1 + images];
      rowHeight = fontHeight = headerFont.GetHeight(graph);
      eventsCount = thisDoc.itsTimeEventArray.Count;

      // gets the size of an image column
      if (images > 0 && eventsCount > 0)
      {
        Image anImage = thisDoc.itsTimeEventArray[0].GetImage(0);
        rowHeight = fontHeight * 5;

        if (showMode == DisplayTEMode.ExtraLargeImages)
          imagesCol = contentWidth - 8 - imagesWidth;
        else
          imagesCol = (2 * (contentWidth - 8 - imagesWidth)) / 3;

        imageColWidth = imagesCol / images;
        imagesWidth = contentWidth - images * imageColWidth - 4;

        if (anImage != null)
          rowHeight = anImage.Height * imageColWidth / anImage.Width;
      }

      // nb time events that can be printed in a single page
      rows = (Int32)((contentHeight - fontHeight - 8) / rowHeight);

      // number of pages needed to print
      pageCount = eventsCount == 0 ? 1 : (Int32)Math.Ceiling((double)eventsCount / (double)rows);

      // calculates the true rows nb that will be printed
      if ((printedCount = thisDoc.itsTimeEventArray.Count - currentPrintIndex) > rows)
      {
        printedCount = rows;
        e.HasMorePages = true;
      }
      else
        e.HasMorePages = false;

      // initial position
      Int32 y = 4;
      Int32 mt = (Int32)(fontHeight + printedCount * rowHeight);

      // Draw a white rectangle to contain every contents
      graph.DrawRectangle(blackPen, 4, 4, contentWidth - 8, mt);

      // column format
      columnsX[0] = 4;
      graph.DrawLine(blackPen, columnsX[0], y, columnsX[0], y + mt);
      graph.DrawString(Utilities.GetString(CategoryMess.Info, "TE_Events"), headerFont, whiteFont, columnsX[0], y, formatCenter);

      // columns titles
      // Affiche le numero de chaque image sequence
      if (images > 0 && eventsCount > 0)
      {
        columnsX[1] = imagesWidth + 4;
        for (Int32 ic = 0; ic < images; ic++)
        {
          columnsX[1 + ic] = columnsX[1] + ic * imageColWidth;
          graph.DrawLine(blackPen, columnsX[1 + ic], y, columnsX[1 + ic], y + mt);
          String text = Utilities.GetString(CategoryMess.Info, "SequenceShort") + " " + (ic + 1).ToString();
          Int32 lx = columnsX[1 + ic] + (imageColWidth - (Int32)graph.MeasureString(text, headerFont).Width) / 2;
          graph.DrawString(text, headerFont, whiteFont, lx, y, formatCenter);
        }
      }

      // print the rows
      if (printedCount > 0)
      {
        y = (Int32)(y + fontHeight);
        graph.DrawLine(blackPen, 4, y, contentWidth - 4, y); // corps

        // print every time event
        for (Int32 i = 0; i < printedCount; i++)
        {
          rec = y; // row beginning Y
          te = thisDoc.itsTimeEventArray[currentPrintIndex + i];

          // text on the left
          String text = Utilities.GetString(CategoryMess.Info, "TE_Name") + " : " + te.Name;
          graph.DrawString(text, headerFont, whiteFont, columnsX[0], rec, formatCenter);
          rec = (Int32)(rec + fontHeight);
          text = Utilities.GetString(CategoryMess.Info, "TE_Time") + " : " + te.TimeString;
          graph.DrawString(text, headerFont, whiteFont, columnsX[0], rec, formatCenter);
          rec = (Int32)(rec + fontHeight);
          text = "TP100 : " + te.Tp100.ToString("F1") + " %";
          graph.DrawString(text, headerFont, whiteFont, columnsX[0], rec, formatCenter);
          rec = (Int32)(rec + fontHeight);
          text = "ΔT-1 : " + te.TimeFromPreviousTime.ToString() + "ms";
          graph.DrawString(text, headerFont, whiteFont, columnsX[0], rec, formatCenter);
          rec = (Int32)(rec + fontHeight);
          text = "ΔT1 : " + te.TimeFromFirstTime.ToString() + "ms";
          graph.DrawString(text, headerFont, whiteFont, columnsX[0], rec, formatCenter);
          rec = (Int32)(rec + fontHeight);
          text = Utilities.GetString(CategoryMess.Info, "TE_Category") + " : " + te.Category;
          graph.DrawString(text, headerFont, whiteFont, columnsX[0], rec, formatCenter);

          // if there are images print them
          if (images > 0)
          {
            for (Int32 ic = 0; ic < images; ic++)
            {
              Image anImage = te.GetImage(ic);
              if (anImage != null)
                graph.DrawImage(anImage, columnsX[1 + ic], y, imageColWidth, rowHeight);
            }
          }

          y = (Int32)(y + rowHeight);
        }

        currentPrintIndex = currentPrintIndex + printedCount;
      }

      if (!e.HasMorePages)
        currentPrintIndex = 0;
    }

    /// <summary>
    /// Disables the playing tools when the time events array is empty.
    /// </summary>
    private void EnableToolStrip()
    {
      if (thisDoc == null || thisDoc.itsTimeEventArray == null || thisDoc.itsTimeEventArray.Count == 0)
      {
        toolStripCategories.Enabled = false;
      }
      else
      {
        toolStripCategories.Enabled = true;
        toolStripPlayAll.Enabled = true;

        if (!playing)
        {
          toolStripPlayAll.Image = global::Ralralin.Time_Events.TSResources.btnReplayAll;
          toolStripPlay.Image = global::Ralralin.Time_Events.TSResources.btnReplay;
        }
        else
        {
          toolStripPlayAll.Image = global::Ralralin.Time_Events.TSResources.btnReplayAll2;
        }

        toolStripPrev.Enabled = toolStripPlay.Enabled =
          toolStripNext.Enabled = playing;
      }
    }

    /// <summary>
    /// Replays every time event with their respective images.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoPlayEveryEvents(Object sender, EventArgs e)
    {
      playing = !playing;
      if (playing)
        DoPlay();
      else
        DoStop();
    }

    /// <summary>
    /// Plays in the main view.
    /// </summary>
    private void DoPlay()
    {
      switch (playingOrder)
      {
        // play every
        case TimeEventsPlayingOrder.EachTimeEvents:
          {
            PlayEveryEvents();
            break;
          }

        // play only the selected ones
        case TimeEventsPlayingOrder.SelectedTimeEvents:
          {
            PlaySelectedEvents();
            break;
          }

        // play only the same category
        case TimeEventsPlayingOrder.SameCategory:
          {
            PlayOnCategory(categoryToPlay);
            break;
          }
      }
    }

    /// <summary>
    /// Plays every time event of the document.
    /// </summary>
    private void PlayEveryEvents()
    {
      List<Int32> listIndexes = new List<Int32>(thisDoc.itsTimeEventArray.Count);
      for (Int32 k = 0; k < listIndexes.Capacity; k++)
        listIndexes.Add(k);

      PlayOnTime(listIndexes);
    }

    /// <summary>
    /// Plays the time events of the selected rows.
    /// </summary>
    private void PlaySelectedEvents()
    {
      List<Int32> listIndexes = new List<Int32>(dataGridView.SelectedRows.Count);
      for (Int32 k = 0; k < listIndexes.Capacity; k++)
        listIndexes.Add(dataGridView.SelectedRows[k].Index);

      listIndexes.Sort();
      PlayOnTime(listIndexes);
    }

    /// <summary>
    /// Plays every TE listed.
    /// </summary>
    /// <param name="listIndexes">The list of indexes of Time Events to play.</param>
    private void PlayOnTime(List<Int32> listIndexes)
    {
      Double[] actualizedTimes_begin;
      Double[] actualizedTimes_end;

      actualizedTimes_begin = new Double[listIndexes.Count];
      actualizedTimes_end = new Double[listIndexes.Count];

      // find the right start and stop playing times
      for (Int32 i = 0; i < listIndexes.Count; i++)
      {
        TimeEvent te = thisDoc.itsTimeEventArray[listIndexes[i]];
        Double TETime = te.Time;

        actualizedTimes_begin[i] = (TETime - te.DelayBefore * 1000) >= 0 ? (TETime - te.DelayBefore * 1000) : 0;

        actualizedTimes_end[i] = TETime + te.DelayAfter * 1000;
        if (actualizedTimes_end[i] >= thisDoc.Duration)
          actualizedTimes_end[i] = thisDoc.Duration - (1000.0 / thisDoc.FrameRate); // ms
      }

      AsyncCallback callback = new AsyncCallback(OnPlayingEventsEnded);
      LicencedCallsWrapper.LCWrapperCalls.BeginPlaySequences(actualizedTimes_begin, actualizedTimes_end, Preferences.TimeEvents.WaitingTime * 1000, callback);
      EnableToolStrip();
    }

    /// <summary>
    /// Plays only TE with the category to play
    /// </summary>
    /// <param name="category"></param>
    private void PlayOnCategory(String category)
    {
      List<Int32> categoryIndexes = new List<Int32>();
      for (Int32 c = 0; c < thisDoc.itsTimeEventArray.Count; c++)
      {
        if (String.Equals(thisDoc.itsTimeEventArray[c].Category, category))
          categoryIndexes.Add(c);
      }

      PlayOnTime(categoryIndexes);
    }

    /// <summary>
    /// Stop Playing.
    /// </summary>
    private void DoStop()
    {
      LicencedCallsWrapper.LCWrapperCalls.EndPlaySequences();
    }

    /// <summary>
    /// Called one all events have been played.
    /// </summary>
    /// <param name="result"></param>
    private void OnPlayingEventsEnded(IAsyncResult result)
    {
      playing = false;
      playingPaused = false;
      EnableToolStrip();
    }

    /// <summary>
    /// Called when the pause button is clicked.
    /// Pauses or resumes the playing.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoPausePlaying(Object sender, EventArgs e)
    {
      playingPaused = LicencedCallsWrapper.LCWrapperCalls.PausePlaySequences();

      if (playingPaused)
        toolStripPlay.Image = global::Ralralin.Time_Events.TSResources.btnReplay2;
      else
        toolStripPlay.Image = global::Ralralin.Time_Events.TSResources.btnReplay;

      toolStripPrev.Enabled =
        toolStripNext.Enabled = !playingPaused;
    }

    /// <summary>
    /// Called when the prev button is clicked.
    /// Shows the prevous image sequence.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoPrevImages(Object sender, EventArgs e)
    {
      LicencedCallsWrapper.LCWrapperCalls.SkipSequence(-1);
    }

    /// <summary>
    /// Called when the next button is clicked.
    /// Show the next image sequence.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoNextImages(Object sender, EventArgs e)
    {
      LicencedCallsWrapper.LCWrapperCalls.SkipSequence(+1);
    }

    /// <summary>
    /// Called when the replay every item of the menu is clicked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoSelectEveryEvents(Object sender, EventArgs e)
    {
      playingOrder = TimeEventsPlayingOrder.EachTimeEvents;
    }

    /// <summary>
    /// Called when the replay selected item of the menu is clicked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoSelectSelectedEvents(Object sender, EventArgs e)
    {
      playingOrder = TimeEventsPlayingOrder.SelectedTimeEvents;
    }

    /// <summary>
    /// Called when a category item is selected
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCategoryMenuItemClick(Object sender, EventArgs e)
    {
      playingOrder = TimeEventsPlayingOrder.SameCategory;
      categoryToPlay = (sender as ToolStripMenuItem).Text;
    }

    /// <summary>
    /// On drop down opening, choose the right radio button to check from the actual playing order.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnChooseOrderDropDownOpening(Object sender, EventArgs e)
    {
      menuItemSelectEveryEvents.Checked =
        menuItemReplaySelectedEvents.Checked = false;

      TimeEventsPlayingOrder order = playingOrder;
      switch (order)
      {
        case TimeEventsPlayingOrder.EachTimeEvents:
          {
            menuItemSelectEveryEvents.Checked = true;
            break;
          }

        case TimeEventsPlayingOrder.SelectedTimeEvents:
          {
            menuItemReplaySelectedEvents.Checked = true;
            break;
          }
      }
    }

    /// <summary>
    /// Called when opening the categories menu.
    /// Checks the category being played.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ContextMenuCategoriesOpening(Object sender, EventArgs e)
    {
      try
      {
        for (Int32 c = 0; c < this.contextMenuStripCreateCategories.Items.Count - 2; c++)
        {
          ToolStripMenuItem categoryItem = (ToolStripMenuItem)this.contextMenuStripCreateCategories.Items[c];
          categoryItem.Checked = playingOrder == TimeEventsPlayingOrder.SameCategory && categoryToPlay != null && categoryItem.Text.Equals(categoryToPlay);
        }

        menuItemRefreshCategories.Enabled = this.ChooseCategoryCreateMenuItem.DropDownItems.Count > 2;
      }
      catch
      { }
    }

    /// <summary>
    /// Called when the refresh categories item is clicked.
    /// Rebuilds the categories menu from the time events of the document.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DoRefreshCategories(Object sender, EventArgs e)
    {
      // remove the previous categories
      while (this.ChooseCategoryCreateMenuItem.DropDownItems.Count - 2 > 0)
      {
        this.ChooseCategoryCreateMenuItem.DropDownItems.RemoveAt(0);
      }

      categories.Clear();

      foreach (TimeEvent timeEvent in thisDoc.itsTimeEventArray)
      {
        String s = timeEvent.Category;
        if (s != null && !categories.Contains(s))
        {
          categories.Add(timeEvent.Category);
          ToolStripMenuItem categoryItem = new ToolStripMenuItem(s);
          categoryItem.Click += new EventHandler(OnCategoryMenuItemClick);
          this.contextMenuStripCreateCategories.Items.Insert(this.ChooseCategoryCreateMenuItem.DropDownItems.Count - 2, categoryItem);
        }
      }
    }

    #region Settings

    /// <summary>
    /// Returns the time event properties category settings name.
    /// </summary>
    public static String XmlSettingsCategoryName
    {
      get { return "TimeEventProperties"; }
    }

    /// <summary>
    /// Loads the application settings for this object from an Xml.
    /// </summary>
    /// <param name="reader">The Xml with a corresponding pointer to the peculiar settings of the object to load.</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", MessageId = "System.Exception", Justification = "What we want to do is load the settings. If the file is not correct, we jump it and don't load it at all, because the current settings file version can not be read. Exception are not display.")]
    public static void LoadSettings(XmlReader reader)
    {
      try
      {
        String elementName = reader.Name;
        reader.Read();

        while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(elementName))
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            if (reader.Name.Equals("TimeEventPlayingOrder"))
            {
              reader.MoveToContent();
              playingOrder = (TimeEventsPlayingOrder)reader.ReadElementContentAsInt();
            }
            else if (reader.Name.Equals("TimeEventListOfCategories"))
            {
              categories.Clear();
              reader.Read();

              while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals("TimeEventListOfCategories"))
              {
                if (reader.NodeType == XmlNodeType.Element)
                {
                  if (reader.Name.Equals("TimeEventCategoryItem"))
                  {
                    reader.MoveToContent();
                    String item = reader.ReadElementContentAsString();
                    categories.Add(item);
                  }
                  else
                    XmlUtilities.SkipElement(reader);
                }
                else
                  reader.Read();
              }
            }
            else if (reader.Name.Equals("TimeEventCategoryToPlay"))
            {
              reader.MoveToContent();
              categoryToPlay = reader.ReadElementContentAsString();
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
      catch
      {
        // stops to read the file and jumps it.
      }
    }

    /// <summary>
    /// Saves the application settings for this object to an XML stream.
    /// </summary>
    /// <param name="writer">The Xml where to save the peculiar settings of the object.</param>
    public static void SaveSettings(XmlWriter writer)
    {
      XmlUtilities.WriteCategorySettingsHeader(writer, XmlSettingsCategoryName);

      XmlUtilities.WriteElement(writer, "TimeEventPlayingOrder", (int)playingOrder);
      if (categories.Count > 0)
      {
        writer.WriteStartElement("TimeEventListOfCategories");
        foreach (String item in categories)
          XmlUtilities.WriteElement(writer, "TimeEventCategoryItem", item);
        writer.WriteEndElement();
      }
      XmlUtilities.WriteElement(writer, "TimeEventCategoryToPlay", categoryToPlay);

      writer.WriteEndElement();
    }

    #endregion Settings

    #region Windows Form Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(TimeEventsWindow));
      this.dataGridView = new System.Windows.Forms.DataGridView();
      this.toolStripToolsActions = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonClearList = new System.Windows.Forms.ToolStripButton();
      this.toolStripDropDownDisplayMode = new System.Windows.Forms.ToolStripDropDownButton();
      this.contextMenuStripCreate = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.menuItemNoImages = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemBasic = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemLarge = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemExtraLarge = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemReplaySelected = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemReplayAll = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripButtonExportTEImages = new System.Windows.Forms.ToolStripButton();
      this.toolStripCategories = new System.Windows.Forms.ToolStrip();
      this.toolStripPrev = new System.Windows.Forms.ToolStripButton();
      this.toolStripPlayAll = new System.Windows.Forms.ToolStripButton();
      this.toolStripPlay = new System.Windows.Forms.ToolStripButton();
      this.toolStripNext = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripChooseOrder = new System.Windows.Forms.ToolStripDropDownButton();
      this.contextMenuStripChooseOrder = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.menuItemSelectEveryEvents = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemReplaySelectedEvents = new System.Windows.Forms.ToolStripMenuItem();
      this.ChooseCategoryCreateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStripCreateCategories = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemRefreshCategories = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
      this.toolStripToolsActions.SuspendLayout();
      this.contextMenuStripCreate.SuspendLayout();
      this.toolStripCategories.SuspendLayout();
      this.contextMenuStripChooseOrder.SuspendLayout();
      this.contextMenuStripCreateCategories.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripContainer1
      // 
      this.toolStripContainer1.BottomToolStripPanelVisible = true;
      // 
      // toolStripContainer1.ContentPanel
      // 
      this.toolStripContainer1.ContentPanel.Controls.Add(this.toolStripCategories);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.toolStripToolsActions);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.dataGridView);
      resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
      this.toolStripContainer1.LeftToolStripPanelVisible = true;
      this.toolStripContainer1.RightToolStripPanelVisible = true;
      resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
      this.toolStripContainer1.TopToolStripPanelVisible = true;
      // 
      // dataGridView
      // 
      this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
      this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      resources.ApplyResources(this.dataGridView, "dataGridView");
      this.dataGridView.Name = "dataGridView";
      this.dataGridView.SizeChanged += new System.EventHandler(this.MainFormSizeChanged);
      this.dataGridView.CurrentCellChanged += new System.EventHandler(this.OnCurrentCellChanged);
      // 
      // toolStripToolsActions
      // 
      resources.ApplyResources(this.toolStripToolsActions, "toolStripToolsActions");
      this.toolStripToolsActions.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStripToolsActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRemove,
            this.toolStripButtonClearList,
            this.toolStripDropDownDisplayMode,
            this.toolStripButtonExportTEImages});
      this.toolStripToolsActions.Name = "toolStripToolsActions";
      // 
      // toolStripButtonRemove
      // 
      this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonRemove.Image = global::Ralralin.Time_Events.TSResources.btnRemove;
      resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
      this.toolStripButtonRemove.Name = "toolStripButtonRemove";
      this.toolStripButtonRemove.Click += new System.EventHandler(this.DoRemoveSelectedTimeEvents);
      // 
      // toolStripButtonClearList
      // 
      this.toolStripButtonClearList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonClearList.Image = global::Ralralin.Time_Events.TSResources.btnClear;
      resources.ApplyResources(this.toolStripButtonClearList, "toolStripButtonClearList");
      this.toolStripButtonClearList.Name = "toolStripButtonClearList";
      this.toolStripButtonClearList.Click += new System.EventHandler(this.DoPurgeTimeEvents);
      // 
      // toolStripDropDownDisplayMode
      // 
      this.toolStripDropDownDisplayMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripDropDownDisplayMode.DropDown = this.contextMenuStripCreate;
      this.toolStripDropDownDisplayMode.Image = global::Ralralin.Time_Events.TSResources.btnDisplayMode;
      resources.ApplyResources(this.toolStripDropDownDisplayMode, "toolStripDropDownDisplayMode");
      this.toolStripDropDownDisplayMode.Name = "toolStripDropDownDisplayMode";
      // 
      // contextMenuStripCreate
      // 
      this.contextMenuStripCreate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemNoImages,
            this.menuItemBasic,
            this.menuItemLarge,
            this.menuItemExtraLarge,
            this.toolStripSeparator1,
            this.menuItemReplaySelected,
            this.menuItemReplayAll});
      this.contextMenuStripCreate.Name = "contextMenuStripCreate";
      this.contextMenuStripCreate.OwnerItem = this.toolStripDropDownDisplayMode;
      this.contextMenuStripCreate.ShowCheckMargin = true;
      this.contextMenuStripCreate.ShowImageMargin = false;
      resources.ApplyResources(this.contextMenuStripCreate, "contextMenuStripCreate");
      this.contextMenuStripCreate.Opening += new System.ComponentModel.CancelEventHandler(this.DisplayModeMenuItemOpening);
      // 
      // menuItemNoImages
      // 
      this.menuItemNoImages.Name = "menuItemNoImages";
      resources.ApplyResources(this.menuItemNoImages, "menuItemNoImages");
      this.menuItemNoImages.Click += new System.EventHandler(this.DoMenuItemNoImages);
      // 
      // menuItemBasic
      // 
      this.menuItemBasic.Name = "menuItemBasic";
      resources.ApplyResources(this.menuItemBasic, "menuItemBasic");
      this.menuItemBasic.Click += new System.EventHandler(this.DoMenuItemBasic);
      // 
      // menuItemLarge
      // 
      this.menuItemLarge.Name = "menuItemLarge";
      resources.ApplyResources(this.menuItemLarge, "menuItemLarge");
      this.menuItemLarge.Click += new System.EventHandler(this.DoMenuItemLarge);
      // 
      // menuItemExtraLarge
      // 
      this.menuItemExtraLarge.Name = "menuItemExtraLarge";
      resources.ApplyResources(this.menuItemExtraLarge, "menuItemExtraLarge");
      this.menuItemExtraLarge.Click += new System.EventHandler(this.DoMenuItemExtraLarge);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // menuItemReplaySelected
      // 
      this.menuItemReplaySelected.Name = "menuItemReplaySelected";
      resources.ApplyResources(this.menuItemReplaySelected, "menuItemReplaySelected");
      this.menuItemReplaySelected.Click += new System.EventHandler(this.DoReplaySelectedTimeEvents);
      // 
      // menuItemReplayAll
      // 
      this.menuItemReplayAll.Name = "menuItemReplayAll";
      resources.ApplyResources(this.menuItemReplayAll, "menuItemReplayAll");
      this.menuItemReplayAll.Click += new System.EventHandler(this.DoReplayAllTimeEvents);
      // 
      // toolStripButtonExportTEImages
      // 
      this.toolStripButtonExportTEImages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonExportTEImages.Image = global::Ralralin.Time_Events.TSResources.btnExportImages;
      resources.ApplyResources(this.toolStripButtonExportTEImages, "toolStripButtonExportTEImages");
      this.toolStripButtonExportTEImages.Name = "toolStripButtonExportTEImages";
      this.toolStripButtonExportTEImages.Click += new System.EventHandler(this.DoSaveImages);
      // 
      // toolStripCategories
      // 
      resources.ApplyResources(this.toolStripCategories, "toolStripCategories");
      this.toolStripCategories.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStripCategories.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripPrev,
            this.toolStripPlayAll,
            this.toolStripPlay,
            this.toolStripNext,
            this.toolStripSeparator2,
            this.toolStripChooseOrder});
      this.toolStripCategories.Name = "toolStripCategories";
      // 
      // toolStripPrev
      // 
      resources.ApplyResources(this.toolStripPrev, "toolStripPrev");
      this.toolStripPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripPrev.Image = global::Ralralin.Time_Events.TSResources.btnPrev;
      this.toolStripPrev.Name = "toolStripPrev";
      this.toolStripPrev.Click += new System.EventHandler(this.DoPrevImages);
      // 
      // toolStripPlayAll
      // 
      resources.ApplyResources(this.toolStripPlayAll, "toolStripPlayAll");
      this.toolStripPlayAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripPlayAll.Image = global::Ralralin.Time_Events.TSResources.btnReplayAll;
      this.toolStripPlayAll.Name = "toolStripPlayAll";
      this.toolStripPlayAll.Click += new System.EventHandler(this.DoPlayEveryEvents);
      // 
      // toolStripPlay
      // 
      resources.ApplyResources(this.toolStripPlay, "toolStripPlay");
      this.toolStripPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripPlay.Image = global::Ralralin.Time_Events.TSResources.btnReplay;
      this.toolStripPlay.Name = "toolStripPlay";
      this.toolStripPlay.Click += new System.EventHandler(this.DoPausePlaying);
      // 
      // toolStripNext
      // 
      resources.ApplyResources(this.toolStripNext, "toolStripNext");
      this.toolStripNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripNext.Image = global::Ralralin.Time_Events.TSResources.btnNext;
      this.toolStripNext.Name = "toolStripNext";
      this.toolStripNext.Click += new System.EventHandler(this.DoNextImages);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolStripChooseOrder
      // 
      this.toolStripChooseOrder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripChooseOrder.DropDown = this.contextMenuStripChooseOrder;
      this.toolStripChooseOrder.Image = global::Ralralin.Time_Events.TSResources.btnPlayingOrder;
      resources.ApplyResources(this.toolStripChooseOrder, "toolStripChooseOrder");
      this.toolStripChooseOrder.Name = "toolStripChooseOrder";
      this.toolStripChooseOrder.DropDownOpening += new System.EventHandler(this.OnChooseOrderDropDownOpening);
      // 
      // contextMenuStripChooseOrder
      // 
      this.contextMenuStripChooseOrder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSelectEveryEvents,
            this.menuItemReplaySelectedEvents,
            this.ChooseCategoryCreateMenuItem});
      this.contextMenuStripChooseOrder.Name = "contextMenuStripChooseOrder";
      resources.ApplyResources(this.contextMenuStripChooseOrder, "contextMenuStripChooseOrder");
      // 
      // menuItemSelectEveryEvents
      // 
      this.menuItemSelectEveryEvents.Name = "menuItemSelectEveryEvents";
      resources.ApplyResources(this.menuItemSelectEveryEvents, "menuItemSelectEveryEvents");
      this.menuItemSelectEveryEvents.Click += new System.EventHandler(this.DoSelectEveryEvents);
      // 
      // menuItemReplaySelectedEvents
      // 
      this.menuItemReplaySelectedEvents.Name = "menuItemReplaySelectedEvents";
      resources.ApplyResources(this.menuItemReplaySelectedEvents, "menuItemReplaySelectedEvents");
      this.menuItemReplaySelectedEvents.Click += new System.EventHandler(this.DoSelectSelectedEvents);
      // 
      // ChooseCategoryCreateMenuItem
      // 
      this.ChooseCategoryCreateMenuItem.DropDown = this.contextMenuStripCreateCategories;
      this.ChooseCategoryCreateMenuItem.Name = "ChooseCategoryCreateMenuItem";
      resources.ApplyResources(this.ChooseCategoryCreateMenuItem, "ChooseCategoryCreateMenuItem");
      this.ChooseCategoryCreateMenuItem.DropDownOpening += new System.EventHandler(this.ContextMenuCategoriesOpening);
      // 
      // contextMenuStripCreateCategories
      // 
      this.contextMenuStripCreateCategories.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator3,
            this.menuItemRefreshCategories});
      this.contextMenuStripCreateCategories.Name = "contextMenuStripCreateCategories";
      resources.ApplyResources(this.contextMenuStripCreateCategories, "contextMenuStripCreateCategories");
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // menuItemRefreshCategories
      // 
      this.menuItemRefreshCategories.Name = "menuItemRefreshCategories";
      resources.ApplyResources(this.menuItemRefreshCategories, "menuItemRefreshCategories");
      this.menuItemRefreshCategories.Click += new System.EventHandler(this.DoRefreshCategories);
      // 
      // TimeEventsWindow
      // 
      resources.ApplyResources(this, "$this");
      this.Name = "TimeEventsWindow";
      this.Load += new System.EventHandler(this.OnWindowLoad);
      this.Controls.SetChildIndex(this.toolStripContainer1, 0);
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.ContentPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
      this.toolStripToolsActions.ResumeLayout(false);
      this.toolStripToolsActions.PerformLayout();
      this.contextMenuStripCreate.ResumeLayout(false);
      this.toolStripCategories.ResumeLayout(false);
      this.toolStripCategories.PerformLayout();
      this.contextMenuStripChooseOrder.ResumeLayout(false);
      this.contextMenuStripCreateCategories.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.DataGridView dataGridView;
    private System.Windows.Forms.ToolStrip toolStripToolsActions;
    private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
    private System.Windows.Forms.ToolStripButton toolStripButtonClearList;
    private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownDisplayMode;
    private System.Windows.Forms.ToolStripButton toolStripButtonExportTEImages;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripCreate;
    private System.Windows.Forms.ToolStripMenuItem menuItemNoImages;
    private System.Windows.Forms.ToolStripMenuItem menuItemBasic;
    private System.Windows.Forms.ToolStripMenuItem menuItemExtraLarge;
    private System.Windows.Forms.ToolStripMenuItem menuItemLarge;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem menuItemReplaySelected;
    private System.Windows.Forms.ToolStripMenuItem menuItemReplayAll;
    private System.Windows.Forms.ToolStrip toolStripCategories;
    private System.Windows.Forms.ToolStripButton toolStripPrev;
    private System.Windows.Forms.ToolStripButton toolStripPlayAll;
    private System.Windows.Forms.ToolStripButton toolStripPlay;
    private System.Windows.Forms.ToolStripButton toolStripNext;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripDropDownButton toolStripChooseOrder;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripCreateCategories;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripChooseOrder;
    private System.Windows.Forms.ToolStripMenuItem menuItemSelectEveryEvents;
    private System.Windows.Forms.ToolStripMenuItem menuItemReplaySelectedEvents;
    private System.Windows.Forms.ToolStripMenuItem ChooseCategoryCreateMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripMenuItem menuItemRefreshCategories;

    #endregion
  }
}
