/*
 * Saves the camera mix document, either in place or through a file dialog, and handles page setup,
 * print preview and printing. It also runs the preferences window, form closing, the Edit menu
 * (undo/redo and clipboard) and the Capture menu, which forwards to the toolbar handlers. Printing
 * shares state across calls: printerSettings, pageSettings and printerName persist between jobs.
 * printDocument and printableContents are set by DoPreview or DoPrint and read by
 * PrintDocument_PrintPage while the job runs. The printed page stacks a header of info blocks and
 * an optional photo, a footer comment, and the printable contents in the area left between them.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ralralin.Document_Forms.Markers;

namespace Ralralin
{
    /// <summary>
    /// Description résumée de CameraMixForm.
    /// </summary>
    public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
    {
        #region "XXXFile" annexe Methods
        /// <summary>
        /// Returns true only if the user confirms the dialog and the save runs. It returns false on
        /// cancel, or when CheckAndWaitNewVideo refuses, even after OK was clicked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SaveAsWithDialog()
        {
            // Picks the start folder in order: the linked document's folder, then a non-empty
            // owner document's folder, then the nearest existing ancestor of the current file
            // name.
            if (linkedDocument != null)
            {
                saveFileDialog.InitialDirectory = linkedDocument.GetDirectory();
            }
            else if (ownerDocument != null && !ownerDocument.IsEmpty())
            {
                saveFileDialog.InitialDirectory = ownerDocument.GetDirectory();
            }
            else if (mixDocument.FileName != null)
            {
                // Walks up the path until a folder exists. For C:\a\b\file with b deleted, the
                // first step gives C:\a\b, which is missing, and the next gives C:\a, which
                // exists. Past the root GetDirectoryName returns null, the loop stops, and no
                // start folder is set.
                string lDirName = mixDocument.FileName;
                do
                {
                    lDirName = Path.GetDirectoryName(lDirName);
                } while (lDirName != null && lDirName != string.Empty && !Directory.Exists(lDirName));
                if (lDirName != null && lDirName != string.Empty)
                {
                    saveFileDialog.InitialDirectory = lDirName;
                }
            }

            // Only the bare file name is pre-filled; the folder comes from InitialDirectory chosen
            // above.
            if (mixDocument.FileName != null)
                saveFileDialog.FileName = Path.GetFileName(mixDocument.FileName);
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // This check runs before FileName is changed, so a refusal leaves the document's
                // name and the form untouched.
                if (!mixDocument.CheckAndWaitNewVideo())
                    return false;

                // The new name must be assigned before UpdateDocumentFromForm and SaveFile, so the
                // file is written to the chosen path.
                mixDocument.FileName = saveFileDialog.FileName;
                UpdateDocumentFromForm();
                mixDocument.SaveFile();

                // Mise à jour du Status Bar
                statusStrip.Items[0].Text = mixDocument.FileName;
                // Raises the rename notification, not OnFileSaved, because the path has changed.
                OnFileRenamed(mixDocument.FileName);
                saveButton.Enabled = false;

                Utilities.PlaySound(kSound.Completed2, true);
                return true;
            }

            return false;
        }
        #endregion
        #region "ISaveFormContents" Methods
        /// <summary>
        /// Saves silently to a given path with no dialog, no CheckAndWaitNewVideo step and no
        /// sound. Any exception is caught and reported only as false. The display is refreshed
        /// through UpdateSavedFileDisplay, so this can be called from a non-UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DoSaveAs(string fileName)
        {
            try
            {
                mixDocument.FileName = fileName;
                UpdateDocumentFromForm();
                mixDocument.SaveFile();
                UpdateSavedFileDisplay();
                return true;
            }
            catch { return false; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateSavedFileDisplay()
        {
            // Off the UI thread, the method re-invokes itself synchronously through Invoke. The
            // else branch therefore always runs on the thread that owns the controls.
            if (this.InvokeRequired)
            {
                VoidCallback callback = new VoidCallback(UpdateSavedFileDisplay);
                this.Invoke(callback);
            }
            else
            {
                // Mise à jour du Status Bar
                statusStrip.Items[0].Text = mixDocument.FileName;
                OnFileRenamed(mixDocument.FileName);
                saveButton.Enabled = false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            Save(false);
        }
        /// <summary>
        /// If the current file still exists on disk, the form is saved over it and OnFileSaved is
        /// raised. Otherwise the call falls back to the Save As dialog, unless skipAlerts is true.
        /// For example, a never-saved document (FileName null) with skipAlerts true returns false
        /// and writes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Save(bool skipAlerts)
        {
            // The File.Exists test sends a file deleted since its last save back through the
            // dialog instead of silently recreating it.
            if (mixDocument.FileName != null && File.Exists(mixDocument.FileName))
            {
                UpdateDocumentFromForm();
                mixDocument.SaveFile();
                OnFileSaved(mixDocument.FileName);
                return true;
            }
            else
                return (!skipAlerts) && SaveAsWithDialog();
        }
        #endregion
        #region "IPrintableContents" Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pageSetupMenuItem_Click(object sender, EventArgs e)
        {
            DoPageSetup();
        }
        public PageSettings PageSettings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return pageSettings; }
        }
        /// <summary>
        /// Creates the printer settings on first use. A remembered printerName is applied, and the
        /// default printer is used if that name is no longer valid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogResult DoPageSetup()
        {
            if (printerSettings == null)
            {
                printerSettings = new PrinterSettings();
                if (printerName != null)
                {
                    printerSettings.PrinterName = printerName;
                    if (!printerSettings.IsValid)
                        printerSettings.PrinterName = Utilities.DefaultPrinter();
                }
            }
            if (pageSettings == null)
            {
                // Page settings are derived from the printer settings, so their paper and margins
                // match the selected printer.
                pageSettings = new PageSettings(printerSettings);
            }

            PageSetupDialog lDialog = new PageSetupDialog();
            // The dialog edits clones, so Cancel leaves the stored settings as they were. Only an
            // OK result replaces them.
            lDialog.PrinterSettings = printerSettings.Clone() as PrinterSettings;
            lDialog.PageSettings = pageSettings.Clone() as PageSettings;
            lDialog.EnableMetric = true;

            DialogResult result = lDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                pageSettings = lDialog.PageSettings;
                printerSettings = lDialog.PrinterSettings;

                // Keeps printerName in step with the printer chosen in the dialog, so later print
                // jobs can resolve the same printer.
                printerName = printerSettings.PrinterName;
            }
            lDialog.Dispose();

            return result;
        }
        /// <summary>
        /// Returns the stored object as is, like the PageSettings property. Unlike DoPageSetup, it
        /// does not create settings when none exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PageSettings GetDefaultPageSettings()
        {
            return pageSettings;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void printPreviewMenuItem_Click(object sender, EventArgs e)
        {
            DoPreview(this);
        }
        /// <summary>
        /// Does nothing if the argument is not IPrintableContents. Otherwise the contents go into
        /// the printableContents field, because PrintDocument_PrintPage reads them from there
        /// rather than from the event. A fresh PrintDocument gets the stored settings only where
        /// they exist. After the modal preview closes, the document is disposed and both fields are
        /// cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoPreview(object aPrintableContents)
        {
            printableContents = aPrintableContents as IPrintableContents;
            if (printableContents != null)
            {
                Ralralin.InOut.PrintPreviewForm lForm = new Ralralin.InOut.PrintPreviewForm();
                printDocument = new PrintDocument();
                printDocument.PrintPage += PrintDocument_PrintPage;
                if (printerSettings != null)
                    printDocument.PrinterSettings = printerSettings;
                if (pageSettings != null)
                    printDocument.DefaultPageSettings = pageSettings;
                lForm.printPreviewControl.Document = printDocument;
                // Opens the preview on the first page.
                lForm.printPreviewControl.StartPage = 0;
                lForm.SetContentsToPrint(printableContents);
                lForm.ShowDialog();
                lForm.Dispose();
                printDocument.Dispose();
                printDocument = null;
                printableContents = null;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void printMenuItem_Click(object sender, EventArgs e)
        {
            DoPrint(this);
        }
        /// <summary>
        /// If the argument is not IPrintableContents, the contents already held in
        /// printableContents are used. If neither is available, no dialog appears.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoPrint(object aPrintableContents)
        {
            IPrintableContents lPrintable = aPrintableContents as IPrintableContents;
            if (lPrintable == null)
                lPrintable = printableContents;
            if (lPrintable != null)
            {

                printableContents = lPrintable;
                // A new PrintDocument is built only when an argument was passed. With a null
                // argument, the printDocument already held in the field is handed to the dialog.
                if (aPrintableContents != null)
                {
                    printDocument = new PrintDocument();
                    printDocument.PrintPage += PrintDocument_PrintPage;
                    // Printer choice comes first from the stored printerSettings. Failing that,
                    // printerName is applied to the document's own settings, falling back to the
                    // default printer when that name is invalid.
                    if (printerSettings != null)
                        printDocument.PrinterSettings = printerSettings;
                    else
                        if (printerName != null)
                    {
                        printDocument.PrinterSettings.PrinterName = printerName;
                        if (!printDocument.PrinterSettings.IsValid)
                            printDocument.PrinterSettings.PrinterName = Utilities.DefaultPrinter();
                    }
                    if (pageSettings != null)
                        printDocument.DefaultPageSettings = pageSettings;
                }
                PrintDialog lDialog = new PrintDialog();
                lDialog.Document = printDocument;
                lDialog.UseEXDialog = true;
                if (lDialog.ShowDialog() == DialogResult.OK)
                {
                    printDocument.Print();
                    Utilities.PlaySound(kSound.PrintFinished, true);
                }
                lDialog.Dispose();
                // Only a document created by this call is disposed and cleared. With a null
                // argument, the existing printDocument and printableContents stay in place.
                if (printDocument != null && aPrintableContents != null)
                {
                    printDocument.Dispose();
                    printDocument = null;
                    printableContents = null;
                }
            }
        }
        /// <summary>
        /// Lays out one page inside the margins. ImageAreaHeight grows with the header (info
        /// blocks, photo, border line), and CommentAreaHeight measures the footer. The printable
        /// contents get the band between them. For example, with the photo enabled and a label line
        /// height of 20, the two stacked blocks give 40 + 40 = 80. The photo is then 80×80, and the
        /// header becomes 84, or 86 with a border.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs b)
        {
            // Initialiser les marges de la zone imprimable
            float yPos = b.MarginBounds.Top;
            float leftMargin = b.MarginBounds.Left;
            PointF pt;
            float photoWidth, photoHeight;
            float ImageAreaHeight = 0, CommentAreaHeight = 0;
            Graphics g = b.Graphics;

            if (Ralralin.Pref.Preferences.Printing.printPhoto)
            {
                // first information block
                pt = PrintFirstInfoBlock(g, (int)leftMargin, (int)yPos);
                // In photo mode the blocks are stacked vertically, so the second block starts at
                // the height returned by the first.
                ImageAreaHeight = pt.Y;

                // second information block, under the first one
                pt = PrintSecondInfoBlock(g, (int)leftMargin, (int)(b.MarginBounds.Top + ImageAreaHeight));
                ImageAreaHeight += pt.Y;

                // The photo is a square whose side equals the combined height of both info blocks.
                // It is drawn 2 units inside the top-right corner of the margins.
                photoWidth = photoHeight = ImageAreaHeight;
                g.DrawImage(
                    GetPhoto(),
                    b.MarginBounds.Right - photoWidth - 2,
                    yPos + 2,
                    photoWidth,
                    photoHeight);
                ImageAreaHeight += 4;
                if (Ralralin.Pref.Preferences.Printing.printBorder)
                {
                    g.DrawLine(new Pen(Color.Black), b.MarginBounds.Left, (int)(yPos + ImageAreaHeight), b.MarginBounds.Right, (int)(yPos + ImageAreaHeight));
                    ImageAreaHeight += 2;
                }

            }
            else
            {
                // Without the photo, the second block sits 40 units to the right of the first
                // block's widest line. Only the second block's height is used, since each block
                // returns two label-font line heights.
                if (Ralralin.Pref.Preferences.Printing.printInfo)
                {
                    // first information block on the left side
                    pt = PrintFirstInfoBlock(g, (int)leftMargin, (int)yPos);

                    // second information block on its right
                    pt = PrintSecondInfoBlock(g, (int)(leftMargin + pt.X + 40), (int)yPos);
                    ImageAreaHeight = pt.Y;

                    if (Ralralin.Pref.Preferences.Printing.printBorder)
                    {
                        g.DrawLine(new Pen(Color.Black), b.MarginBounds.Left, (int)(yPos + ImageAreaHeight), b.MarginBounds.Right, (int)(yPos + ImageAreaHeight));
                        ImageAreaHeight += 2;
                    }
                }
            }


            if (Ralralin.Pref.Preferences.Printing.printComment)
            {
                // The comment block is anchored to the bottom margin. Its returned height marks
                // where the divider line goes.
                CommentAreaHeight = PrintCommentBlock(g, b.MarginBounds);
                if (Ralralin.Pref.Preferences.Printing.printBorder)
                {
                    g.DrawLine(new Pen(Color.Black), b.MarginBounds.Left, (int)(b.MarginBounds.Bottom - CommentAreaHeight), b.MarginBounds.Right, (int)(b.MarginBounds.Bottom - CommentAreaHeight));
                    CommentAreaHeight += 2;
                }
            }

            if (Ralralin.Pref.Preferences.Printing.printBorder)
            {
                g.DrawRectangle(new Pen(Color.Black), b.MarginBounds);
            }

            // Dessiner le contenu
            System.Drawing.Drawing2D.GraphicsContainer _graphState = g.BeginContainer();
            // Moves the origin to the top-left of the contents band, just under the header.
            g.TranslateTransform(leftMargin, (int)(yPos + ImageAreaHeight));
            int _contentW = printableContents.GetWidth();
            int _contentH = printableContents.GetHeight();
            // Scaling applies only when the contents report a non-zero size. For example, a margin
            // width of 650 and a content width of 1300 give ratiow 0.5. This form's own GetWidth
            // and GetHeight return 0, so its contents are drawn unscaled and fit themselves to the
            // width and height passed below.
            if (_contentW != 0 && _contentH != 0)
            {
                // Calcul de la taille d'impression en pixel
                float ratiow = (float)b.MarginBounds.Width / _contentW;
                float ratioh = (b.MarginBounds.Height - ImageAreaHeight - CommentAreaHeight) / _contentH;
                g.ScaleTransform(ratiow, ratioh);
            }
            // Always a single page, matching GetNbPages.
            b.HasMorePages = false;
            // The height passed excludes both the header and the footer bands.
            printableContents.PrintContents(b, b.MarginBounds.Width, (int)(b.MarginBounds.Height - ImageAreaHeight - CommentAreaHeight));
            g.EndContainer(_graphState);
        }
        /// <summary>
        /// Draws two lines of label followed by value, starting at (startx, starty). It returns the
        /// block's width in X and two label-font line heights in Y. Each value is placed right
        /// after its label's measured width.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PointF PrintFirstInfoBlock(Graphics g, int startx, int starty)
        {
            string s;
            float currentX, maxwSpecName_Width;
            float lineHeight = printLabelFont.GetHeight(g);

            s = info1NameLabel.Text;
            g.DrawString(s, printLabelFont, printBrush,
                startx, starty);
            currentX = g.MeasureString(s, printLabelFont).Width;

            s = info1NameTextBox.Text;
            g.DrawString(s, printValueFont, printBrush,
                (int)(startx + currentX), starty);
            currentX += g.MeasureString(s, printLabelFont).Width;

            float currentY = lineHeight;
            // Remembers the first line's full width (label plus value) for comparison with the
            // second line.
            maxwSpecName_Width = currentX;

            s = info1DetailLabel.Text;
            g.DrawString(s, printLabelFont, printBrush,
                startx, starty + currentY);
            // On the second line only the label width is kept in currentX. The returned X is
            // therefore the larger of the first line's full width and the second label's width.
            currentX = g.MeasureString(s, printLabelFont).Width;

            s = info1DetailTextBox.Text;
            g.DrawString(s, printValueFont, printBrush,
                (int)(startx + currentX), starty + currentY);

            currentY += lineHeight;
            return new PointF(currentX > maxwSpecName_Width ? currentX : maxwSpecName_Width, currentY);
        }
        /// <summary>
        /// Same two-line layout and return value as PrintFirstInfoBlock, using the info2 controls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PointF PrintSecondInfoBlock(Graphics g, int startx, int starty)
        {
            string s;
            float currentX, maxwSpecName_Width;
            float lineHeight = printLabelFont.GetHeight(g);

            s = info2NameLabel.Text;
            g.DrawString(s, printLabelFont, printBrush,
                startx, starty);
            currentX = g.MeasureString(s, printLabelFont).Width;

            s = info2NameTextBox.Text;
            g.DrawString(s, printValueFont, printBrush,
                (int)(startx + currentX), starty);
            currentX += g.MeasureString(s, printLabelFont).Width;

            float currentY = lineHeight;
            maxwSpecName_Width = currentX;

            s = info2DetailLabel.Text;
            g.DrawString(s, printLabelFont, printBrush,
                startx, starty + currentY);
            currentX = g.MeasureString(s, printLabelFont).Width;

            s = info2DetailTextBox.Text;
            g.DrawString(s, printValueFont, printBrush,
                (int)(startx + currentX), starty + currentY);

            currentY += lineHeight;
            return new PointF(currentX > maxwSpecName_Width ? currentX : maxwSpecName_Width, currentY);
        }
        /// <summary>
        /// Draws from the bottom margin upward: the comment text is bottom-aligned, with its
        /// underlined title just above it. It returns the total height used. For example, text
        /// measured at 57 and a title line height of 19 give 76.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float PrintCommentBlock(Graphics g, Rectangle aRect)
        {
            string s;
            // A 12-point font from the string table; the title font is the same font underlined.
            Font italicFont = new Font(StringTable.Decoder.GetString(5698), 12.0f);
            Font commentTitleFont = new Font(italicFont, FontStyle.Underline);

            float height;
            float lineHeight = commentTitleFont.GetHeight(g);

            s = commentTextBox.Text;
            height = g.MeasureString(s, italicFont).Height;
            g.DrawString(s, italicFont, printBrush,
                aRect.Left, aRect.Bottom - height);

            s = commentLabel.Text;
            g.DrawString(s, commentTitleFont, printBrush,
                aRect.Left, aRect.Bottom - height - lineHeight);

            return lineHeight + height;
        }
        /// <summary>
        /// Reports zero size, which makes PrintDocument_PrintPage skip its scale transform for this
        /// form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetWidth()
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHeight()
        {
            return 0;
        }
        /// <summary>
        /// Prints the current image of every video panel as a grid with one common scale factor.
        /// arrangeInColumns decides how the flat image index maps onto the grid and whether groups
        /// run as columns or as rows. An empty panel list draws nothing. Any exception ends drawing
        /// silently after a Debug.Assert.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight)
        {
            int kcount = videoPanels.Count;
            try
            {
                System.Drawing.Graphics g = e.Graphics;
                // Refreshes the panels' current images before GetCurrentImage reads them, so the
                // print matches the latest frames.
                RefreshCurrentImages();

                if (kcount > 0)
                {
                    System.Drawing.Image[] lImages = new Image[kcount];
                    System.Drawing.Size[] lImageSizes = new Size[kcount];
                    for (int k = 0; k < kcount; k++)
                    {
                        lImages[k] = GetCurrentImage(k);
                        lImageSizes[k] = lImages[k].Size;
                    }
                    int lMaxRowIndex = 0, lMaxColumnIndex = 0, lFirstCellLeft = 0, lFisrtCellTop = 0;
                    int y, z;
                    double lMaxRatio, lMaxRowRatio, lMaxColumnRatio;
                    int lMaxColumnWidth, lMaxRowWidth;
                    // Column mode: image index = y*gridColumnCount + z. Each y group is drawn as
                    // one vertical column from the top, and columns advance left to right.
                    if (arrangeInColumns)
                    {
                        // lMaxRowIndex ends as the largest summed image height of any group. This
                        // is the tallest stack that must fit contentHeight.
                        for (y = 0; y < gridRowCount; y++)
                        {
                            int maxHeight = 0;
                            for (z = 0; z < gridColumnCount && (y * gridColumnCount + z) < kcount; z++)
                                maxHeight += lImageSizes[y * gridColumnCount + z].Height;
                            if (maxHeight > lMaxRowIndex) lMaxRowIndex = maxHeight;
                        }

                        // lMaxColumnIndex ends as the largest summed image width at any position z
                        // across the groups. It is used as the total width to fit in contentWidth.
                        for (z = 0; z < gridColumnCount; z++)
                        {
                            int maxWidth = 0;
                            for (y = 0; y < gridRowCount && (y * gridColumnCount + z) < kcount; y++)
                                maxWidth += lImageSizes[y * gridColumnCount + z].Width;
                            if (maxWidth > lMaxColumnIndex) lMaxColumnIndex = maxWidth;
                        }

                        // The smaller of the two fit ratios wins, so the grid fits both ways. For
                        // example, 600/1280 ≈ 0.47 against 800/960 ≈ 0.83 gives 0.47.
                        lMaxRowRatio = contentWidth / (double)lMaxColumnIndex;
                        lMaxColumnRatio = contentHeight / (double)lMaxRowIndex;
                        lMaxRatio = lMaxColumnRatio < lMaxRowRatio ? lMaxColumnRatio : lMaxRowRatio;

                        for (y = 0; y < gridRowCount; y++)
                        {
                            // The last group may be partial. With 5 images, gridColumnCount 2 and
                            // y = 2, it holds 5 − 4 = 1 image.
                            int currentRow = kcount - gridColumnCount * y >= gridColumnCount ? gridColumnCount : kcount - gridColumnCount * y;
                            lMaxRowIndex = 0;
                            for (z = 0; z < currentRow; z++)
                                lMaxRowIndex += lImageSizes[y * gridColumnCount + z].Height;

                            // Leftover height is split into currentRow + 1 equal gaps: one above
                            // each image and one at the bottom.
                            int vCellSpace = (int)((contentHeight - lMaxRowIndex * lMaxRatio) / (currentRow + 1));
                            int hCellSpace = (int)((contentWidth - lMaxColumnIndex * lMaxRatio) / (gridRowCount + 1));
                            lFirstCellLeft += hCellSpace;
                            // Each column restarts at the top gap, while the left position keeps
                            // accumulating across columns.
                            lFisrtCellTop = vCellSpace;
                            lMaxColumnWidth = 0;
                            for (z = 0; z < gridColumnCount && (y * gridColumnCount + z) < kcount; z++)
                            {
                                int lIndex = y * gridColumnCount + z;
                                int drawingWidth = (int)(lImageSizes[lIndex].Width * lMaxRatio);
                                int drawingHeight = (int)(lImageSizes[lIndex].Height * lMaxRatio);

                                g.DrawImage(lImages[lIndex],
                                    lFirstCellLeft, lFisrtCellTop, drawingWidth, drawingHeight);
                                lFisrtCellTop += drawingHeight + vCellSpace;
                                if (drawingWidth > lMaxColumnWidth) lMaxColumnWidth = drawingWidth;
                            }

                            // The next column starts just right of the widest image drawn in this
                            // one.
                            lFirstCellLeft += lMaxColumnWidth;
                        }
                    }
                    else
                    {
                        // Row mode: image index = z*gridRowCount + y. Each z group is drawn as one
                        // horizontal row from the left, and rows advance downward.
                        for (y = 0; y < gridRowCount; y++)
                        {
                            int maxHeight = 0;
                            for (z = 0; z < gridColumnCount && (z * gridRowCount + y) < kcount; z++)
                                maxHeight += lImageSizes[z * gridRowCount + y].Height;
                            if (maxHeight > lMaxRowIndex) lMaxRowIndex = maxHeight;
                        }

                        for (z = 0; z < gridColumnCount; z++)
                        {
                            int maxWidth = 0;
                            for (y = 0; y < gridRowCount && (z * gridRowCount + y) < kcount; y++)
                                maxWidth += lImageSizes[z * gridRowCount + y].Width;
                            if (maxWidth > lMaxColumnIndex) lMaxColumnIndex = maxWidth;
                        }

                        lMaxRowRatio = contentWidth / (double)lMaxColumnIndex;
                        lMaxColumnRatio = contentHeight / (double)lMaxRowIndex;
                        lMaxRatio = lMaxColumnRatio < lMaxRowRatio ? lMaxColumnRatio : lMaxRowRatio;

                        for (z = 0; z < gridColumnCount; z++)
                        {
                            // The last row may be partial, computed the same way as in column mode
                            // but with gridRowCount as the group size.
                            int currentColumn = kcount - gridRowCount * z >= gridRowCount ? gridRowCount : kcount - gridRowCount * z;
                            lMaxColumnIndex = 0;
                            for (y = 0; y < currentColumn; y++)
                                lMaxColumnIndex += lImageSizes[z * gridRowCount + y].Width;

                            // Leftover width is split into currentColumn + 1 equal gaps around the
                            // images in this row.
                            int hCellSpace = (int)((contentWidth - lMaxColumnIndex * lMaxRatio) / (currentColumn + 1));
                            int vCellSpace = (int)((contentHeight - lMaxRowIndex * lMaxRatio) / (gridColumnCount + 1));
                            lFirstCellLeft = hCellSpace;
                            lFisrtCellTop += vCellSpace;
                            lMaxRowWidth = 0;
                            for (y = 0; y < gridRowCount && (z * gridRowCount + y) < kcount; y++)
                            {
                                int lIndex = z * gridRowCount + y;
                                int drawingWidth = (int)(lImageSizes[lIndex].Width * lMaxRatio);
                                int drawingHeight = (int)(lImageSizes[lIndex].Height * lMaxRatio);

                                g.DrawImage(lImages[lIndex],
                                    lFirstCellLeft, lFisrtCellTop, drawingWidth, drawingHeight);
                                lFirstCellLeft += drawingWidth + hCellSpace;
                                if (drawingHeight > lMaxRowWidth) lMaxRowWidth = drawingHeight;
                            }

                            // The next row starts just below the tallest image in this one.
                            lFisrtCellTop += lMaxRowWidth;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the message only in debug builds. In release the exception is dropped, and
                // the page keeps whatever was already drawn.
                System.Diagnostics.Debug.Assert(false, ex.Message);
                return;
            }
        }
        /// <summary>
        /// Always one page, matching HasMorePages being set to false in PrintDocument_PrintPage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetNbPages()
        {
            return 1;
        }
        #endregion
        #region "IPreferencesForm" Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void preferencesMenuItem_Click(object sender, EventArgs e)
        {
            ShowPreferencesForm(Ralralin.Pref.PrefCategories.CuurentCategory);
        }
        /// <summary>
        /// Keeps a single preferences window. A new one is created and registered with this form
        /// only when none is held; otherwise the open one is brought to the front. The requested
        /// category is selected in either case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPreferencesForm(Ralralin.Pref.PrefCategories prefCategory)
        {
            if (preferencesForm == null)
            {
                preferencesForm = new Ralralin.Pref.PreferencesForm();
                preferencesForm.RegisterAppForm(this);
                preferencesForm.Show();
            }
            else
                preferencesForm.BringToFront();
            preferencesForm.ShowPrefCategory(prefCategory);
        }
        /// <summary>
        /// Passing null clears the reference, so the next ShowPreferencesForm creates a new window.
        /// A form that is not a PreferencesForm also ends up stored as null through the as cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPreferencesForm(Form aForm)
        {
            if (aForm == null)
            { preferencesForm = null; return; }
            preferencesForm = aForm as Ralralin.Pref.PreferencesForm;
        }
        #endregion    
        #region "Private Form Events"
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void closeMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Stops live grabbing in capture mode (when DirectShow is not used for capture) or pauses
        /// playback in playing mode. Only then does it ask CanCloseDocument. If closing is
        /// cancelled, grabbing stays stopped and playback stays paused.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!PlayingMode)
            {
                if (!Ralralin.Pref.Preferences.Capture.DirectShowUsedToCapture)
                    StopLiveGenICamGrabbing();
            }
            else
            {
                if (Playing) PauseVideo();
            }
            e.Cancel = !CanCloseDocument();
            base.OnClosing(e);
        }
        /// <summary>
        /// Refreshes Undo/Redo state each time the Edit menu opens. An item's text is the base
        /// label, plus the action text from undoManager inside separator strings, when that action
        /// is available. The toolbar buttons follow only whether undoManager exists, not whether an
        /// undo or redo is possible.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void editMenu_DropDownOpening(object sender, EventArgs e)
        {
            bool lCanUndo = undoManager != null;
            if (lCanUndo)
            {
                if (undoManager.CanUndo())
                {
                    undoMenuItem.Enabled = true;
                    undoMenuItem.Text = Utilities.GetString(CategoryMess.Error, StringTable.Decoder.GetString(5732)) + StringTable.Decoder.GetString(5744) + undoManager.GetUndoText() + StringTable.Decoder.GetString(5752);
                }
                else
                {
                    undoMenuItem.Enabled = false;
                    undoMenuItem.Text = Utilities.GetString(CategoryMess.Error, StringTable.Decoder.GetString(5732));
                }

                if (undoManager.CanRedo())
                {
                    redoMenuItem.Enabled = true;
                    redoMenuItem.Text = Utilities.GetString(CategoryMess.Error, StringTable.Decoder.GetString(5758)) + StringTable.Decoder.GetString(5744) + undoManager.GetRedoText() + StringTable.Decoder.GetString(5752);
                }
                else
                {
                    redoMenuItem.Enabled = false;
                    redoMenuItem.Text = Utilities.GetString(CategoryMess.Error, StringTable.Decoder.GetString(5758));
                }
            }
            else
            {
                undoMenuItem.Enabled = false;
                redoMenuItem.Enabled = false;
            }
            undoToolStripButton.Enabled = lCanUndo;
            redoToolStripButton.Enabled = lCanUndo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void undoMenuItem_Click(object sender, EventArgs e)
        {
            DoUndo();
        }
        /// <summary>
        /// Calls undoManager directly with no null check; the menu items are disabled when
        /// undoManager is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DoUndo()
        {
            undoManager.Undo();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void redoMenuItem_Click(object sender, EventArgs e)
        {
            DoRedo();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DoRedo()
        {
            undoManager.Redo();
        }
        /// <summary>
        /// Cut acts only on a focused text box; other controls are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cutMenuItem_Click(object sender, EventArgs e)
        {
            Control lCtrl = Utilities.FindFocused(ActiveControl);
            if (lCtrl != null)
            {
                TextBoxBase lCtrl1 = lCtrl as TextBoxBase;
                if (lCtrl1 != null)
                    lCtrl1.Cut();
            }
        }
        /// <summary>
        /// Copy tries, in order: text box, VideoPanel image, then GenICamPanel and PictureBox
        /// images, placing the image on the clipboard.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void copyMenuItem_Click(object sender, EventArgs e)
        {
            Control lCtrl = Utilities.FindFocused(ActiveControl);
            if (lCtrl != null)
            {
                TextBoxBase lCtrl1 = lCtrl as TextBoxBase;
                if (lCtrl1 != null)
                    lCtrl1.Copy();
                else
                {
                    VideoPanel lCtrl2 = lCtrl as VideoPanel;
                    if (lCtrl2 != null)
                        Clipboard.SetImage(lCtrl2.CurrentImage);
                    else
                    {
                        GenICamPanel lCtrl3 = lCtrl as GenICamPanel;
                        if (lCtrl3 != null)
                            Clipboard.SetImage(lCtrl3.CurrentImage);
                        PictureBox lCtrl4 = lCtrl as PictureBox;
                        if (lCtrl4 != null)
                            Clipboard.SetImage(lCtrl4.Image);
                    }
                }
            }
        }
        /// <summary>
        /// Paste fills a focused text box. If a PictureBox has focus, the clipboard image becomes
        /// the photo; Clipboard.GetImage returns null when the clipboard holds no image.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void pasteMenuItem_Click(object sender, EventArgs e)
        {
            Control lCtrl = Utilities.FindFocused(ActiveControl);
            if (lCtrl != null)
            {
                TextBoxBase lCtrl1 = lCtrl as TextBoxBase;
                if (lCtrl1 != null)
                    lCtrl1.Paste();
                else if (lCtrl is PictureBox)
                    SetPhoto(Clipboard.GetImage());
            }
        }
        /// <summary>
        /// Mirrors the toolbar buttons' enabled state into the Capture menu as it opens. Camera
        /// settings are offered only without DirectShow and with the snapshot button shown and
        /// enabled. Device settings require DirectShow, no recording in progress, and at least one
        /// video device.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void captureMenu_DropDownOpening(object sender, EventArgs e)
        {
            startMenuItem.Enabled = startButton.Enabled;
            stopMenuItem.Enabled = stopButton.Enabled;
            snapshotMenuItem.Enabled = snapshotButton.Enabled;
            recordMenuItem.Enabled = recordButton.Enabled;
            cameraSettingsMenuItem.Enabled = !Ralralin.Pref.Preferences.Capture.DirectShowUsedToCapture && snapshotButton.Visible && snapshotButton.Enabled;
            deviceSettingsMenuItem.Enabled = Ralralin.Pref.Preferences.Capture.DirectShowUsedToCapture && !RecordingInProgress && videoDevices != null && videoDevices.Count > 0;
        }
        /// <summary>
        /// Menu items reuse the toolbar click handlers, passing null EventArgs, so those handlers
        /// must not rely on the event argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void startMenuItem_Click(object sender, EventArgs e)
        {
            startButton_Click(this, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void stopMenuItem_Click(object sender, EventArgs e)
        {
            stopButton_Click(this, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void snapshotMenuItem_Click(object sender, EventArgs e)
        {
            TakeSnapshot();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void recordMenuItem_Click(object sender, EventArgs e)
        {
            recordButton_Click(this, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cameraSettingsMenuItem_Click(object sender, EventArgs e)
        {
            cameraSettingsButton_Click(this, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void captureOptionsMenuItem_Click(object sender, EventArgs e)
        {
            ShowCaptOptionsForm();
        }
        /// <summary>
        /// The dialog is modal, so trackingSettingsForm is non-null only while it is open and is
        /// cleared as soon as it closes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void trackingSettingsMenuItem_Click(object sender, EventArgs e)
        {
            if (trackingSettingsForm != null)
                trackingSettingsForm.BringToFront();
            else
            {
                trackingSettingsForm = new RTTracking2DSettings(videoPanels);
                trackingSettingsForm.ShowDialog();
                trackingSettingsForm = null;
            }
        }
        #endregion
    }
}
