/*
 * Arranges the video panels of a multi-camera window, sizes the window around them, and opens or
 * imports documents. Preferences.Generalities.PreserveVideoSizeRatio picks between two layouts.
 * One is a grid: VerifyAndAdaptMatrix picks rows and columns, PlaceVideoPanels packs panels at
 * their current sizes and records column or row fractions, and PlaceEvenlyVideoPanels reuses those
 * fractions to fill the panel area. The other is a fixed pattern of up to four panels, moved by
 * ApplyVerticalAlignment or ApplyHorizontalAlignment and grown or shrunk by ResizeHeights or
 * ResizeWidths as the window is resized. ResizeImages drives a full relayout: zoom factor, panel
 * sizes, placement, then window size. The members share lockResize, resizingImage, lastSize,
 * zoomFactor and videosParentWidth/Height, so the order of these calls matters.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DraleTix;

using Ralralin.Pref;

namespace Ralralin
{
    public partial class CameraMixForm : Form, IPrintableContents, IVideoForm, ICameraMixForm
    {
        /// <summary>
        /// Returns true when the form is wider or taller than the screen's working area, and with
        /// adjustSize snaps Bounds to that area. While Bounds changes, lockResize is cleared so
        /// resize handling that checks the flag, such as DoOnResize, is not skipped. The caller's
        /// lock state is then restored.
        /// </summary>
        bool VerifyScreenMaximized(bool adjustSize)
        {
            bool result = lockResize;
            lockResize = false;
            Rectangle area = Screen.GetWorkingArea(this);
            bool fit = Bounds.Width > area.Width || Bounds.Height > area.Height;
            if (adjustSize && fit)
            {
                Bounds = area;
            }
            lockResize = result;
            return fit;
        }

        /// <summary>
        /// Spreads a user resize over the panels. It does nothing while lockResize is set or while
        /// ResizeImages runs (resizingImage). Without ratio preservation, the change since lastSize
        /// is added to the panels. For example, a client area growing from 800x600 to 900x650 gives
        /// dw=100 and dh=50. With ratio preservation, the grid is rebuilt from the current panel
        /// area, so no delta is needed and lastSize is left as is.
        /// </summary>
        void DoOnResize(object sender, EventArgs e)
        {
            if (lockResize)
            {
                return;
            }
            if (!resizingImage)
            {
                SuspendLayout();

                int dw = ClientSize.Width - lastSize.Width;
                int dh = ClientSize.Height - lastSize.Height;
                if (!Preferences.Generalities.PreserveVideoSizeRatio)
                {
                    // With one image the single panel takes the whole delta. With none, nothing
                    // moves, but lastSize is still updated so the next delta starts from here.
                    if (imgCount <= 1)
                    {
                        if (imgCount > 0)
                        {
                            pVideos[0].Width += dw;
                            pVideos[0].Height += dh;
                            DSGraph graph = GetGraph(0);
                            if (graph != null)
                            {
                                graph.FitToContainer(null);
                            }
                        }
                    }
                    else if (verticalAlign)
                    {
                        ResizeHeights(dw, dh);
                    }
                    else
                    {
                        ResizeWidths(dw, dh);
                    }
                    // Updated only in this branch, so the next resize measures its delta from this
                    // size.
                    lastSize = ClientSize;
                }
                else
                {
                    VerifyAndAdaptMatrix();
                    PlaceEvenlyVideoPanels();
                }
                ResumeLayout();
            }
        }

        /// <summary>
        /// Sizes panel i to its video's native size scaled by zoomFactor. Only aspect ratios are
        /// compared, so a panel with the same ratio but a different size is kept unless forceResize
        /// is set. For example, native 640x480 with zoomFactor 1.5 gives 960x720 (ratio 1.333). A
        /// panel at 800x600 has the same ratio, so the difference is 0 and it changes only when
        /// forced.
        /// </summary>
        void SetVideoImageSize(int i, bool forceResize)
        {
            DSGraph graph = GetGraph(i);
            IVideoPanel panel = pVideos[i];
            if (graph != null)
            {
                Size s = graph.GetVideoSize();
                int w = s.Width;
                int h = (int)(s.Height * zoomFactor);
                w = (int)(w * zoomFactor);
                double newRatio = w / (double)h;
                double oldRatio = panel.Width / (double)panel.Height;
                // The relative difference is taken against the larger ratio, so the 0.1% threshold
                // below behaves the same whichever ratio is bigger.
                double diff = newRatio > oldRatio ? (newRatio - oldRatio) / newRatio : (oldRatio - newRatio) / oldRatio;
                if (diff > 0.001 || forceResize)
                {
                    panel.Size = new Size(w, h);
                }
                // In DirectShow zoom mixing the panel redraws its own zoom. Otherwise the graph is
                // fitted to the panel's new size.
                if (directShowUsed && mixingMode == MixingModes.zoom)
                {
                    panel.UpdateZoom();
                }
                else
                {
                    graph.FitToContainer((Control)panel);
                }
            }
        }

        /// <summary>
        /// Gives the scale factor for a size choice. For "maximum" it computes the largest scale at
        /// which the videos' native sizes fit the space left on the working area. Every other
        /// choice reads a fixed factor from the preferences.
        /// </summary>
        float GetOldWindowRatio(SizeRatios sz)
        {
            if (sz == SizeRatios.maximum)
            {
                Rectangle area = Screen.GetWorkingArea(this);
                Size b1 = pvMain.Panel2.ClientSize;
                // Free width is the working area minus the form's non-video chrome (form width
                // minus the video area's client width). Free height also drops the command group
                // box and 6 pixels.
                int max_wsC = area.Width - Size.Width + b1.Width;
                int max_wsA = area.Height - Size.Height + b1.Height;
                max_wsA -= PlayingMode ? captureCommonGBx.Height : wizardCommonGBx.Height;
                max_wsA -= 6;

                int cW = 0;
                int cH = 0;
                // The flag starts at verticalAlign and flips after every panel. Panel 0 adds to
                // both totals, and later panels alternate between width and height. With
                // verticalAlign false: panel 1 adds width, panel 2 height, panel 3 width. Each
                // panel adds 2 pixels of spacing.
                bool ch = verticalAlign;
                for (int i = 0, count = pVideos.Count; i < count; i++)
                {
                    if (PlayingMode || Preferences.Capture.DirectShowUsedToCapture)
                    {
                        DSGraph graph = GetGraph(i);
                        if (graph != null)
                        {
                            Size s = graph.GetVideoSize();
                            if (i == 0 || ch) cW += s.Width + 2;
                            if (i == 0 || !ch) cH += s.Height + 2;
                        }
                    }
                    else
                    {
                        GenICamPanel pgc = pVideos[i] as GenICamPanel;
                        if (pgc != null)
                        {
                            if (i == 0 || ch) cW += pgc.GenICamera.Width + 2;
                            if (i == 0 || !ch) cH += pgc.GenICamera.Height + 2;
                        }
                    }
                    ch = !ch;
                }
                float rW = (float)max_wsC / (float)cW;
                float rH = (float)max_wsA / (float)cH;
                // The smaller ratio makes both dimensions fit. For example, 1200x800 free and two
                // 640x480 videos side by side give cW=1284 and cH=482, so rW=0.934 and rH=1.66,
                // and 0.934 is returned.
                return rW < rH ? rW : rH;
            }
            else
            {
                return Preferences.Generalities.GetSizeFactor(sz);
            }
        }

        /// <summary>
        /// Full relayout after a size choice, in this order: leave the maximized state, compute
        /// zoomFactor, size each panel, place the panels, then fit the form around them.
        /// resizingImage stays true throughout so that DoOnResize does not add deltas to panels
        /// that are being set here.
        /// </summary>
        void ResizeImages(SizeRatios sz)
        {
            if (lockResize)
            {
                return;
            }
            WindowState = FormWindowState.Normal;
            zoomFactor = GetOldWindowRatio(sz);
            resizingImage = true;
            SuspendLayout();
            for (int i = 0, count = pVideos.Count; i < count; i++)
            {
                // DirectShow-backed panels are sized from their graphs. The other panels are
                // GenICam cameras with their own sizing.
                if (PlayingMode || Preferences.Capture.DirectShowUsedToCapture)
                {
                    SetVideoImageSize(i, true);
                }
                else
                {
                    SetGenICamSizePosition(i);
                }
            }
            LayoutDisplay(true);
            FitFormToContents();
            if (sz == SizeRatios.maximum)
            {
                // Ensures that the form will not be cut when maximized.
                Rectangle area = Screen.GetWorkingArea(this);
                Location = new Point(area.Left, area.Top);
            }
            ResumeLayout();
            // Resets the reference size so that the next user resize is measured from the form as
            // laid out here.
            lastSize = ClientSize;
            resizingImage = false;
        }

        /// <summary>
        /// Derives a grid from the square root of the panel count and returns true when rows and
        /// columns are unchanged. Vertical alignment gives the extra cells to rows, horizontal to
        /// columns. For example, 5 panels give sqrt 2.236, so 3 rows by 2 columns (vertical) or 3
        /// columns by 2 rows. 3 panels give 2 and 1, which is short, so 2x2. Zero panels give 0x0.
        /// </summary>
        bool VerifyAndAdaptMatrix()
        {
            int nbCol = nViewCols;
            int nbRow = nViewRows;
            double sqrt = Math.Sqrt(pVideos.Count);
            if (verticalAlign)
            {
                nViewRows = (int)Math.Ceiling(sqrt);
                nViewCols = (int)sqrt;
                if (nViewCols * nViewRows < pVideos.Count)
                {
                    nViewCols = nViewRows;
                }
            }
            else
            {
                nViewCols = (int)Math.Ceiling(sqrt);
                nViewRows = (int)sqrt;
                if (nViewCols * nViewRows < pVideos.Count)
                {
                    nViewRows = nViewCols;
                }
            }

            return nbCol == nViewCols && nbRow == nViewRows;
        }

        /// <summary>
        /// In the 'video output region'.
        /// </summary>
        void PlaceEvenlyVideoPanels()
        {
            if (pVideos.Count == 0) return; // Nothing to do anymore.

            // Reserves the command group box height plus a 6-pixel margin above and below it.
            int isizeCmd = directShowUsed ? captureCommonGBx.Height : wizardCommonGBx.Height;
            isizeCmd += 2 * 6;

            if (verticalAlign)
            {
                Point loc = new Point(2, 2);
                int j = 0;
                int sizeWidthCarry = 0;
                for (int k = 0; k < pVideos.Count; )
                {
                    // Column j's width is its fraction of the area left after the 2-pixel outer
                    // margins and inter-column gaps. For example, width 804 with 2 columns at 0.5
                    // each gives (804-4-2)*0.5 = 399.
                    int sizeWidth = (int)((pvMain.Panel2.Width - 4 - (nViewCols - 1) * 2) * videosWidths[j]);
                    // Panels left to place, capped at the rows per column, so a shorter last
                    // column spreads its panels over the full height.
                    int delta = pVideos.Count - k;
                    if (delta >= nViewRows)
                    {
                        delta = nViewRows;
                    }
                    int sizeHeight = (pvMain.Panel2.Height - 4 - (delta - 1) * 2 - isizeCmd) / delta;
                    for (int i = 0; i < nViewRows && k < pVideos.Count; i++, k++)
                    {
                        IVideoPanel panel = pVideos[k];
                        if (panel != null)
                        {
                            Size newSize = panel.GetSizeWithNativeRatio(sizeWidth, sizeHeight);
                            panel.Size = newSize;
                            // Column index is k / nViewRows and row index is k % nViewRows. The
                            // horizontal offset multiplies the previous column's width by the
                            // column index.
                            panel.Left = loc.X + (sizeWidthCarry + 2) * (k / nViewRows) + (sizeWidth - newSize.Width) / 2;
                            panel.Top = loc.Y + (sizeHeight + 2) * (k % nViewRows) + (sizeHeight - newSize.Height) / 2;
                            DSGraph graph = GetGraph(k);
                            if (graph != null)
                            {
                                graph.FitToContainer(null);
                            }
                        }
                    }
                    sizeWidthCarry = sizeWidth;
                    j++;
                }
            }
            else
            {
                Point loc = new Point(2, 2);
                int j = 0;
                int sizeHeightCarry = 0;
                for (int k = 0; k < pVideos.Count; )
                {
                    // Row j's height is its fraction of the height left after margins, gaps and
                    // the command area.
                    int sizeHeight = (int)((pvMain.Panel2.Height - 4 - (nViewRows - 1) * 2 - isizeCmd) * videosHeights[j]);
                    int delta = pVideos.Count - k;
                    if (delta >= nViewCols)
                    {
                        delta = nViewCols;
                    }
                    // Width is split evenly among the panels in this row. A shorter last row gets
                    // wider cells.
                    int sizeWidth = (pvMain.Panel2.Width - 4 - 2 * 3 - (delta - 1) * 2) / delta;
                    for (int i = 0; i < nViewCols && k < pVideos.Count; i++, k++)
                    {
                        IVideoPanel panel = pVideos[k];
                        if (panel != null)
                        {
                            Size newSize = panel.GetSizeWithNativeRatio(sizeWidth, sizeHeight);
                            panel.Size = newSize;
                            int ir = (k % nViewCols);
                            int jr = k / nViewCols;
                            panel.Left = loc.X + (sizeWidth + 2) * ir + (sizeWidth - newSize.Width) / 2;
                            panel.Top = loc.Y + (sizeHeightCarry + 2) * jr + (sizeHeight - newSize.Height) / 2;
                            DSGraph graph = GetGraph(k);
                            if (graph != null)
                            {
                                graph.FitToContainer(null);
                            }
                        }
                    }
                    sizeHeightCarry = sizeHeight;
                    j++;
                }
            }
            // Note that this step is important for MakeImage.
            videosParentWidth = pvMain.Panel2.Width;
            videosParentHeight = pvMain.Panel2.Height;

            videosParentHeight -= isizeCmd; // Rest 'command' for FitToVideo.
        }

        /// <summary>
        /// Parallel to smallVideos: entry i holds the location and size of smallVideos[i] at the
        /// time of the last snapshot.
        /// </summary>
        readonly System.Collections.Generic.List<Rectangle> smallVideoBounds = new System.Collections.Generic.List<Rectangle>();

        /// <summary>
        /// Snapshots the current panels and their bounds so RestoreOldVideoPanels can put them
        /// back. Null entries are skipped, so the lists can be shorter than pVideos.
        /// </summary>
        void SaveOldVideoPanels()
        {
            smallVideos.Clear();
            smallVideoBounds.Clear();
            foreach (IVideoPanel obj in pVideos)
            {
                IVideoPanel control = obj as IVideoPanel;
                if (control != null)
                {
                    smallVideos.Add(control as IVideoPanel);
                    smallVideoBounds.Add(new Rectangle(control.Location, control.Size));
                }
            }
        }

        /// <summary>
        /// Restores bounds by index only when the panel count matches the snapshot. This assumes
        /// the panels are in the same order as when saved. Otherwise nothing is changed and false
        /// is returned.
        /// </summary>
        bool RestoreOldVideoPanels()
        {
            if (this.pVideos.Count == this.smallVideos.Count)
            {
                for (int i = 0; i < pVideos.Count; i++)
                {
                    pVideos[i].Size = smallVideoBounds[i].Size;
                    pVideos[i].Location = smallVideoBounds[i].Location;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// In the 'video output region'.
        /// </summary>
        void PlaceVideoPanels()
        {
            int lineWidth = 0;
            int lineHeight = 0;
            int marginX = 2;
            int marginY = 2;
            int SpaceX = 2;
            int SpaceY = 2;
            int total = pVideos.Count;
            if (total == 0) return;
            videosParentWidth = this.videosParentHeight = 0;

            try
            {
                if (verticalAlign)
                {
                    //7 Compute the width and height of all image panels.                
                    int subtotalHeight = 0;
                    int maxSubTotalIndex = 0;
                    int maxLastRow = 0;
                    // Vertical layout is column-major: column i holds panels i*nViewRows onward.
                    // This sums each column's panel heights and remembers the tallest column and
                    // how many panels it has.
                    int[] subTotals = new int[nViewCols];
                    for (int i = 0; i < nViewCols; i++)
                    {
                        subTotals[i] = 0;
                        int j = 0;
                        while (j < nViewRows && (i * nViewRows) + j < total)
                        {
                            subTotals[i] += pVideos[(i * nViewRows) + j].Height;
                            j++;
                        }
                        if (subTotals[i] > subtotalHeight)
                        {
                            maxSubTotalIndex = i;
                            subtotalHeight = subTotals[i];
                            maxLastRow = j;
                        }
                    }
                    // Tallest column plus 2-pixel margins at both ends and 2-pixel gaps. For
                    // example, two 300-pixel panels give 600+4+2 = 606.
                    subtotalHeight = subTotals[maxSubTotalIndex] + 4 + (maxLastRow - 1) * 2;

                    //7 Place them with the methodology.
                    for (int j = 0; j < nViewCols; j++)
                    {
                        int end = total - j * nViewRows;
                        if (end >= nViewRows)
                        {
                            end = nViewRows;
                        }
                        for (int i = 0; (i < nViewRows) && ((j * nViewRows) + i < total); i++)
                        {
                            IVideoPanel panel = pVideos[(j * nViewRows) + i];
                            // lineWidth is the widest panel met so far across the columns placed
                            // up to now, and each panel is centered horizontally within it.
                            if (panel != null && panel.Width > lineWidth)
                            {
                                lineWidth = panel.Width;
                            }
                        }
                        if (j == maxSubTotalIndex)
                        {
                            SpaceX = 2;
                            marginY = 2;
                        }
                        else
                        {
                            // Shorter columns spread their slack into equal gaps, used both as the
                            // top margin and as the spacing. For example, one 480-pixel panel
                            // against 606 gives (606-480)/2 = 63, so the panel sits at top 63.
                            marginY = SpaceX = (subtotalHeight - subTotals[j]) / (end + 1);
                        }
                        for (int i = 0; i < nViewRows && (j * nViewRows) + i < total; i++)
                        {
                            IVideoPanel pan = pVideos[(j * nViewRows) + i];
                            if (pan != null)
                            {
                                pan.Left = marginX + ((lineWidth - pan.Width) / 2);
                                pan.Top = marginY;
                                marginY += pan.Height + SpaceX;
                            }
                        }
                        marginX += lineWidth + 2;
                        int n = marginX - 2 + 2;
                        if (n > videosParentWidth)
                        {
                            videosParentWidth = n;
                        }
                        // Holds the right edge of column j, a running total until the loop below
                        // converts it.
                        videosWidths[j] = n;
                        n = marginY - SpaceX + 2;
                        if (n > this.videosParentHeight)
                        {
                            this.videosParentHeight = n;
                        }
                    }
                    // Turns the cumulative right edges into each column's share of the total
                    // width. For example, edges 402 and 804 become 0.5 and 0.5. The last entry is
                    // read before it is overwritten, so every share divides by the full width.
                    int oldCarry = 0;
                    for (int j = 0; j < nViewCols; j++)
                    {
                        int count = (int)videosWidths[j];
                        videosWidths[j] = (videosWidths[j] - oldCarry) / videosWidths[nViewCols - 1];
                        oldCarry = count;
                    }
                }
                else
                {
                    //7 Compute the width and height of all image panels.                
                    int subtotalWidth = 0;
                    int maxSubTotalIndex = 0;
                    int maxLastCol = 0;
                    // Mirror of the vertical case: row-major, with each row's panel widths summed
                    // to find the widest row.
                    int[] subTotals = new int[nViewRows];
                    for (int i = 0; i < nViewRows; i++)
                    {
                        subTotals[i] = 0;
                        int j = 0;
                        while (j < nViewCols && (i * nViewCols) + j < total)
                        {
                            subTotals[i] += pVideos[(i * nViewCols) + j].Width;
                            j++;
                        }
                        if (subTotals[i] > subtotalWidth)
                        {
                            maxSubTotalIndex = i;
                            subtotalWidth = subTotals[i];
                            maxLastCol = j;
                        }
                    }
                    subtotalWidth = subTotals[maxSubTotalIndex] + 2 * 2 + (maxLastCol - 1) * 2;
                    //7 Place them with the methodology.
                    for (int i = 0; i < nViewRows; i++)
                    {
                        int end = total - i * nViewCols;
                        if (end >= nViewCols)
                        {
                            end = nViewCols;
                        }
                        for (int j = 0; j < nViewCols && (i * nViewCols) + j < total; j++)
                        {
                            IVideoPanel panel = pVideos[(i * nViewCols) + j];
                            if (panel != null && panel.Height > lineHeight)
                            {
                                lineHeight = panel.Height;
                            }
                        }
                        if (i == maxSubTotalIndex)
                        {
                            SpaceY = 2;
                            marginX = 2;
                        }
                        else
                        {
                            // Shorter rows spread their slack into equal horizontal gaps, used
                            // both as the left margin and the spacing, which centers the row under
                            // the widest one.
                            marginX = SpaceY = (subtotalWidth - subTotals[i]) / (end + 1);
                        }
                        for (int j = 0; j < nViewCols && ((i * nViewCols) + j < total); j++)
                        {
                            IVideoPanel panel = pVideos[(i * nViewCols) + j];
                            if (panel != null)
                            {
                                panel.Left = marginX;
                                marginX += panel.Width + SpaceY;
                                panel.Top = marginY + ((lineHeight - panel.Height) / 2);
                            }
                        }
                        marginY += lineHeight + 2;
                        int n = marginX - SpaceY + 2;
                        if (n > videosParentWidth)
                        {
                            videosParentWidth = n;
                        }
                        n = marginY - 2 + 2;
                        if (n > this.videosParentHeight)
                        {
                            this.videosParentHeight = n;
                        }
                        // Holds the bottom edge of row i, which the loop below turns into a share
                        // of the total height.
                        videosHeights[i] = n;
                    }
                    int oldCarry2 = 0;
                    for (int i = 0; i < nViewRows; i++)
                    {
                        int count = (int)videosHeights[i];
                        videosHeights[i] = (videosHeights[i] - oldCarry2) / videosHeights[nViewRows - 1];
                        oldCarry2 = count;
                    }
                }
            } catch
            {
            }
        }

        /// <summary>
        /// Just using videosParentWidth and videosParentHeight, it seeks to compute the optimal form size.
        /// </summary>
        Size ComputeFormSize()
        {
            int delta = directShowUsed ? captureCommonGBx.Height : wizardCommonGBx.Height;
            int client_heigth = this.videosParentHeight;
            int client_width = this.videosParentWidth;
            client_heigth += msMain.Height + 6 + ssMain.Height + delta + 6;
            // Take the height of the toolbar.
            client_heigth += utMainWindow.TopToolStripPanel.Height + utMainWindow.BottomToolStripPanel.Height;
            return new Size(client_width + utMainWindow.LeftToolStripPanel.Width + utMainWindow.RightToolStripPanel.Width + 6 + pvMain.Panel1.Width, client_heigth);
        }

        /// <summary>
        /// Resize step for the two-column pattern of ApplyVerticalAlignment (panels 0 and 1 on the
        /// left, 2 and 3 on the right). The delta is halved with integer division and the remainder
        /// goes to the second half, so the totals still add up. For example, AmountW=101 gives 50
        /// to the left column and 51 to the right.
        /// </summary>
        void ResizeHeights(int AmountW, int AmountH)
        {
            int count = pVideos.Count;
            int halfW = AmountW / 2;
            int halfH = AmountH / 2;
            for (int i = count - 1; i >= 0; i--)
            {
                // Move.
                if (i > 0)
                {
                    // Panel 1 sits below panel 0, so it moves down. Panel 2 heads the right
                    // column, so it moves right. Panel 3 does both.
                    if (i == 1)
                    {
                        pVideos[i].Top += halfH;
                    }
                    else if (i == 2)
                    {
                        pVideos[i].Left += halfW;
                    }
                    else
                    {
                        pVideos[i].Left += halfW;
                        pVideos[i].Top += halfH;
                    }
                }
                // Resize width
                if (count <= 2)
                {
                    pVideos[i].Width += AmountW;
                }
                else if (i < 2)
                {
                    pVideos[i].Width += halfW;
                }
                else
                {
                    pVideos[i].Width += AmountW - halfW;
                }
                // Resize height
                if (i == 0 || i == 2)
                {
                    pVideos[i].Height += halfH;
                }
                else
                {
                    pVideos[i].Height += AmountH - halfH;
                }

                DSGraph graph = GetGraph(i);
                if (graph != null)
                {
                    graph.FitToContainer(null);
                }
            }
        }

        /// <summary>
        /// Resize step for the two-row pattern of ApplyHorizontalAlignment (panels 0 and 1 on top,
        /// 2 and 3 below). The halves and remainders are split as in ResizeHeights, with the roles
        /// of width and height swapped.
        /// </summary>
        void ResizeWidths(int AmountW, int AmountH)
        {
            int count = pVideos.Count;
            int halfW = AmountW / 2;
            int halfH = AmountH / 2;
            for (int i = count - 1; i >= 0; i--)
            {
                // Move.
                if (i > 0)
                {
                    // Panel 2 starts the lower row, so it moves down. Panel 1 is right of panel 0,
                    // so it moves right. Panel 3 does both.
                    if (i == 2)
                    {
                        pVideos[i].Top += halfH;
                    }
                    else if (i == 1)
                    {
                        pVideos[i].Left += halfW;
                    }
                    else
                    {
                        pVideos[i].Left += halfW;
                        pVideos[i].Top += halfH;
                    }
                }
                // Resize height.
                if (count <= 2)
                {
                    pVideos[i].Height += AmountH;
                }
                else if (i < 2)
                {
                    pVideos[i].Height += halfH;
                }
                else
                {
                    pVideos[i].Height += AmountH - halfH;
                }
                // Resize width
                if (i == 0 || i == 2)
                {
                    pVideos[i].Width += halfW;
                }
                else
                {
                    pVideos[i].Width += AmountW - halfW;
                }
                DSGraph graph = GetGraph(i);
                if (graph != null)
                {
                    graph.FitToContainer(null);
                }
            }
        }

        /// <summary>
        /// Calls LayoutDisplay without force, so in ratio-preserving mode the panels stay where
        /// they are. Only the fixed pattern is reapplied.
        /// </summary>
        void FitVideoSizes()
        {
            LayoutDisplay(false);
        }

        /// <summary>
        /// In ratio-preserving mode, the grid is rebuilt only when forced. Otherwise the fixed
        /// pattern of up to four panels is applied.
        /// </summary>
        void LayoutDisplay(bool force)
        {
            if (Preferences.Generalities.PreserveVideoSizeRatio)
            {
                if (force)
                {
                    VerifyAndAdaptMatrix();
                    PlaceVideoPanels();
                }
            }
            else
            {
                //7 The whole panels follow the 'scan method'.
                if (verticalAlign)
                {
                    // Vertical align: from left to right.
                    ApplyVerticalAlignment();
                }
                else
                {
                    ApplyHorizontalAlignment();
                }
            }
        }

        /// <summary>
        /// Places up to four panels in two columns from (6,6), with 2-pixel gaps. Panels past index
        /// 3 are not moved.
        /// </summary>
        void ApplyVerticalAlignment()
        {
            IVideoPanel pctLast = null;
            Point loc = new Point(6, 6);
            int w = 0;
            for (int i = 0, c = pVideos.Count; i < c; i++)
            {
                IVideoPanel panel = pVideos[i];
                switch (i)
                {
                    case 0:
                        panel.Left = loc.X;
                        panel.Top = loc.Y;
                        w = panel.Width;
                        break;
                    case 1:
                        panel.Left = pctLast.Left;
                        panel.Top = pctLast.Bottom + 2;
                        if (panel.Width > w)
                        {
                            w = panel.Width;
                        }
                        break;
                    case 2:
                        // The second column starts after the wider of panels 0 and 1.
                        panel.Left = loc.X + w + 2;
                        if (imgCount >= 4)
                        {
                            panel.Top = loc.Y;
                        }
                        else
                        {
                            // With fewer than four images, panel 2 is centered vertically against
                            // the first column. For example, panel 1's bottom at 486 and a
                            // 240-pixel panel give 6 + (486-6-240)/2 = 126.
                            panel.Top = loc.Y + (pctLast.Bottom - loc.Y - panel.Height) / 2;
                        }
                        break;
                    case 3:
                        panel.Left = pctLast.Left;
                        panel.Top = pctLast.Bottom + 2;
                        break;
                }
                pctLast = panel;
            }
        }

        /// <summary>
        /// Places up to four panels in two rows from (6,6), with 2-pixel gaps. Panels past index 3
        /// are not moved.
        /// </summary>
        void ApplyHorizontalAlignment()
        {
            IVideoPanel pctLast = null;
            Point loc = new Point(6, 6);
            int h = 0;
            for (int i = 0, c = pVideos.Count; i < c; i++)
            {
                IVideoPanel panel = pVideos[i];
                switch (i)
                {
                    case 0:
                        panel.Left = loc.X;
                        panel.Top = loc.Y;
                        h = panel.Height;
                        break;
                    case 1:
                        panel.Left = pctLast.Right + 2;
                        panel.Top = pctLast.Top;
                        if (panel.Height > h)
                        {
                            h = panel.Height;
                        }
                        break;
                    case 2:
                        panel.Top = pctLast.Bottom + 2;
                        if (imgCount >= 4)
                        {
                            panel.Left = loc.X;
                        }
                        else
                        {
                            // With fewer than four images, panel 2 is centered horizontally under
                            // the first row, whose right edge is panel 1's.
                            panel.Left = loc.X + (pctLast.Right - loc.X - panel.Width) / 2;
                        }
                        break;
                    case 3:
                        panel.Left = pctLast.Right + 2;
                        panel.Top = pctLast.Top;
                        break;
                }
                pctLast = panel;
            }
        }

        /// <summary>
        /// Sets the client size from the layout just applied: the default size for no panels, the
        /// grid extent in ratio mode, or the fixed pattern's panel edges otherwise. lastSize is
        /// reset so DoOnResize deltas start from here.
        /// </summary>
        void FitFormToContents()
        {
            if (pVideos.Count == 0)
            {
                ClientSize = defaultSize;
            }
            else if (Preferences.Generalities.PreserveVideoSizeRatio)
            {
                ClientSize = ComputeFormSize();
            }
            else
            {
                if (verticalAlign)
                {
                    ClientSize = ComputeVerticalSize();
                }
                else
                {
                    ClientSize = ComputeHorizontalSize();
                }
            }
            lastSize = ClientSize;
        }

        /// <summary>
        /// Height ends at the first column's bottom (panel 1, or panel 0 when it is alone). Width
        /// ends at the last panel's right edge. Needs at least one panel, which FitFormToContents
        /// ensures.
        /// </summary>
        Size ComputeVerticalSize()
        {
            int h;
            int w;
            int count = pVideos.Count;
            if (count > 1)
            {
                h = pVideos[1].Bottom + 6 + ssMain.Height + wizardCommonGBx.Height + 6;
            }
            else
            {
                h = pVideos[0].Bottom + 6 + ssMain.Height + wizardCommonGBx.Height + 6;
            }
            h += utMainWindow.TopToolStripPanel.Height + utMainWindow.BottomToolStripPanel.Height;
            h += msMain.Height;
            w = pVideos[count - 1].Right + 6 + pvMain.Panel1.Width + utMainWindow.LeftToolStripPanel.Width + utMainWindow.RightToolStripPanel.Width;
            return new Size(w, h);
        }

        /// <summary>
        /// Width ends at the first row's right edge (panel 1, or panel 0 when it is alone). Height
        /// ends at the last panel's bottom.
        /// </summary>
        Size ComputeHorizontalSize()
        {
            int w;
            int h;
            int count = pVideos.Count;
            if (count > 1)
            {
                w = pVideos[1].Right + 6 + pvMain.Panel1.Width;
            }
            else
            {
                w = pVideos[0].Right + 6 + pvMain.Panel1.Width;
            }
            w += utMainWindow.LeftToolStripPanel.Width + utMainWindow.RightToolStripPanel.Width;
            h = pVideos[count - 1].Bottom + 6 + ssMain.Height + wizardCommonGBx.Height + 6;
            h += utMainWindow.TopToolStripPanel.Height + utMainWindow.BottomToolStripPanel.Height;
            h += msMain.Height;
            return new Size(w, h);
        }

        /// <summary>
        /// Import is enabled only for a document with videos that was newly recorded or has only
        /// imported videos. Save As is enabled only when that document has changes. Without videos,
        /// both are disabled.
        /// </summary>
        void DoUpdateMenuNC(object sender, EventArgs e)
        {
            if (currentDoc.VideoFilesPresent)
            {
                btnImportMovies.Enabled = currentDoc.NewDocRecorded || currentDoc.VideoImportedOnly;
                if (currentDoc.GetChanged())
                {
                    btnSaveAs.Enabled = true;
                }
                else
                {
                    btnSaveAs.Enabled = false;
                }
            }
            else
            {
                btnImportMovies.Enabled = btnSaveAs.Enabled = false;
            }
        }

        void DoOpenDocument(object sender, EventArgs e)
        {
            OpenDocument();
        }

        /// <summary>
        /// Runs only after the previous document may be closed. The dialog opens in the current
        /// document's folder when it has a file name; otherwise the dialog keeps its own directory.
        /// </summary>
        void OpenDocument()
        {
            if (CanCloseAndSavePreviousDoc())
            {
                if (currentDoc.FileName != null)
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(currentDoc.FileName);
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    DoOpenDocument(openFileDialog.FileName, false);
                }
            }
        }

        /// <summary>
        /// Loads a document, pausing playback meanwhile and resuming it on success. Nothing is
        /// opened while a capture monitor exists. The new document is built separately and replaces
        /// currentDoc only when it loads and holds at least one video, so a failed open keeps the
        /// current one. skipAlerts suppresses the warning boxes. Any exception is reported as a
        /// broken file, and false is returned.
        /// </summary>
        public bool DoOpenDocument(String testFileName, bool skipAlerts)
        {
            try
            {
                bool wasPlaying = Playing;
                if (wasPlaying)
                {
                    PauseVideo();
                }
                if (captMonitor != null) // If another capturing is in process.
                {
                    return false;
                }
                CDocument newdoc = new CDocument();
                if (newdoc.InitDoc(testFileName))
                {
                    if (newdoc.CountVideoFiles() == 0)
                    {
                        if (!skipAlerts)
                        {
                            MessageBox.Show(this, I18n.XPG("Message:NoVideoInThePMIMsg"), Utilities.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        return false;
                    }
                    if (currentDoc != null)
                    {
                        // The old document is disposed before the swap. The new one is then bound
                        // to this form, and the parameter, interception and camera views are
                        // refreshed from it.
                        currentDoc.Dispose();
                    }
                    currentDoc = newdoc;
                    currentDoc.SetDocForm(this);
                    ShowParams();
                    ShowInterceptions();
                    SetChanged(false);
                    ActiveCamerasDisplay();
                    tabsNC.SelectedTab = tabParameters;
                    if (wasPlaying)
                    {
                        PlayVideo();
                    }
                    return true;
                }
            } catch
            {
                if (!skipAlerts)
                {
                    MessageBox.Show(this, I18n.XPG("Message:BrokenPMIMsg"), Utilities.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            return false;
        }

        /// <summary>
        /// Imports movies.
        /// </summary>
        void DoImportMovies(object sender, EventArgs e)
        {
            InOut.ImportMoviesForm imf = new InOut.ImportMoviesForm();
            imf.RegisterDoc(currentDoc);
            if (imf.ShowDialog() == DialogResult.OK && Registering.AboutForm.IsVisible(3) == DialogResult.OK)
            {
                currentDoc.AddImportedMovies(imf.VideoFiles, imf.ReplaceVideo);
                ShowParams();
                ShowInterceptions();
                SetChanged(true);
            }
            imf.Dispose();
        }

        void DoProperties(object sender, EventArgs e)
        {
            PropertiesAPMI();
        }
    }
}
