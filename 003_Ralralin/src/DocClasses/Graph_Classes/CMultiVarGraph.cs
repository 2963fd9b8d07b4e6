/*
 * Draws the curves of several variables in one graph, either stacked in equal horizontal bands or
 * overlaid on one shared Y axis (SameYAxis), and can force all of them onto one value range
 * (SameScale). DoBeforeDrawing prepares every variable on its own thread and waits for all of
 * them. Draw then lays out the bands, fixes the scales, draws axes and legends, and hands each
 * curve to a drawing thread counted by pendingDrawings. The first variable in itsVarList is the
 * time reference for the reticle, the two marks and the time events, so pixel x and sample index
 * convert through its Dx, Hx and NuEchIm(Debut). Each movable overlay saves the pixels under it in
 * a bitmap before it draws, and hiding it repaints that bitmap.
 */
namespace Ralralin.DocClasses.Graph_Classes
{
    using Ralralin.DocClasses.Variable_Classes;
    using Ralralin.Document_Forms.Graph_Forms;
    using Ralralin.Time_Events;
    using Ralralin.Utility_classes;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Xml;

    public partial class CMultiVarGraph : CCurve
    {
        /// <summary>
        /// When true, every curve shares curveRects[0] and only the first variable draws axes;
        /// legends then stack line by line in that one rectangle.
        /// </summary>
        public bool SameYAxis;
        /// <summary>
        /// When true, ApplySameScale gives every variable the union of their mini/maxi ranges and
        /// the largest YGraduation.
        /// </summary>
        public bool SameScale;
        /// <summary>
        /// Top and bottom end points of the two mark lines, indexed by mark number 0 or 1, matching
        /// MarkIndex.
        /// </summary>
        private Point[] markTopPoints;
        private Point[] markBottomPoints;
        /// <summary>
        /// One plotting rectangle per variable, filled by ComputeCurveRects; with SameYAxis only
        /// element 0 is set and used.
        /// </summary>
        private Rectangle[] curveRects;
        /// <summary>
        /// Reticle position as a sample index of the first variable, not a pixel or a time.
        /// </summary>
        private int reticIndex;
        /// <summary>
        /// Pixel x where the reticle was last drawn; HideRetic repaints the saved column here, so
        /// it must not change between ShowRetic and HideRetic.
        /// </summary>
        private int reticX;
        private int graphTop;
        private int graphBottom;
        /// <summary>
        /// Height of the time-event title font, set by ShowTimeEvent and reused by HideTimeEvent to
        /// place the saved line bitmap below the title strip.
        /// </summary>
        private int teTitleHeight;
        private int[] markX;
        /// <summary>
        /// teX, teTitleX, teLineBitmaps and teTitleBitmaps are parallel lists with one slot per
        /// entry of thisDoc.itsTimeEventArray, at the same index.
        /// </summary>
        private List<int> teX;
        private List<int> teTitleX;
        /// <summary>
        /// Number of curve-drawing threads still running; set before the threads start and
        /// decremented atomically by EndDrawMore.
        /// </summary>
        private int pendingDrawings;
        /// <summary>
        /// Set to false only while PrintGraph runs, so curves draw synchronously onto the print
        /// Graphics.
        /// </summary>
        private bool useThreadedDrawing;
        /// <summary>
        /// Pixels saved under each mark line before it is drawn, restored by HideMark.
        /// </summary>
        private Bitmap[] markBitmaps;
        private List<Bitmap> teLineBitmaps;
        private List<Bitmap> teTitleBitmaps;
        /// <summary>
        /// Pen in the container's background colour with 5-pixel dashes, drawn over the solid
        /// reticle and mark lines so they appear dashed.
        /// </summary>
        private Pen dashPen;
        /// <summary>
        /// Number of PrepareVar worker threads not yet finished; CALGRA waits for it to reach zero.
        /// </summary>
        private int pendingPreparations;
        public const string XmlElem_CMultiVarGraph = "CMultiVarGraph";
        public const string XmlElem_SameYAxis = "SameYAxis";
        public const string XmlElem_SameScale = "SameScale";
        public const string XmlElem_VariablesList = "VariablesList";
        public const string XmlElem_VariableName = "VariableName";

        /// <summary>
        /// All three constructors set up the same two-element mark arrays, enable threaded drawing
        /// and start with both flags off.
        /// </summary>
        public CMultiVarGraph()
        {
            markTopPoints = new Point[2];
            markBottomPoints = new Point[2];
            markX = new int[2];
            useThreadedDrawing = true;
            markBitmaps = new Bitmap[2];
            itsType = 11;
            SameYAxis = SameScale = false;
        }

        /// <summary>
        /// Gives the graph the name returned by the MRfwC2f9ni lookup; no variables are set yet.
        /// </summary>
        public CMultiVarGraph(CDocument aDoc)
            : base(aDoc)
        {
            markTopPoints = new Point[2];
            markBottomPoints = new Point[2];
            markX = new int[2];
            useThreadedDrawing = true;
            markBitmaps = new Bitmap[2];
            itsType = 11;
            SameYAxis = SameScale = false;
            base.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(53962);
        }

        /// <summary>
        /// Builds the variable name list from aVarList before the name is set; no other variable
        /// data is prepared until DoBeforeDrawing.
        /// </summary>
        public CMultiVarGraph(CDocument aDoc, CVarArray aVarList, string aName)
            : base(aDoc)
        {
            markTopPoints = new Point[2];
            markBottomPoints = new Point[2];
            markX = new int[2];
            useThreadedDrawing = true;
            markBitmaps = new Bitmap[2];
            itsType = 11;
            SameYAxis = SameScale = false;
            BuildVarNameList(aVarList);
            base.Name = aName;
        }

        /// <summary>
        /// Disposes the dash pen and every cached overlay bitmap after the base cleanup. The
        /// time-event lists are emptied, whereas markBitmaps keeps its two slots.
        /// </summary>
        public override void CleanDrawingObjects()
        {
            base.CleanDrawingObjects();
            if (dashPen != null)
            {
                dashPen.Dispose();
                dashPen = null;
            }
            if (teLineBitmaps != null)
            {
                foreach (Bitmap bitmap in teLineBitmaps)
                {
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                    }
                }
                teLineBitmaps.Clear();
            }
            if (teTitleBitmaps != null)
            {
                foreach (Bitmap bitmap in teTitleBitmaps)
                {
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                    }
                }
                teTitleBitmaps.Clear();
            }
            foreach (Bitmap bitmap in this.markBitmaps)
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns a new graph on the same document with all settings copied and inUse cleared, so
        /// the copy counts as not yet drawn.
        /// </summary>
        public override CGraph Copy()
        {
            CMultiVarGraph multiVarGraph;
            if ((multiVarGraph = new CMultiVarGraph(thisDoc)) != null)
            {
                multiVarGraph.Copy(this);
                multiVarGraph.inUse = false;
            }
            return multiVarGraph;
        }

        /// <summary>
        /// aGraph must be a CMultiVarGraph; any other CGraph makes the cast throw
        /// InvalidCastException after base.Copy has already run.
        /// </summary>
        public override void Copy(CGraph aGraph)
        {
            base.Copy(aGraph);
            SameYAxis = ((CMultiVarGraph)aGraph).SameYAxis;
            SameScale = ((CMultiVarGraph)aGraph).SameScale;
        }

        /// <summary>
        /// Rebuilds the dash pen for the current background, then prepares data: any curve threads
        /// from a previous draw must finish before BuildVarList replaces the variables those
        /// threads read.
        /// </summary>
        public override void DoBeforeDrawing()
        {
            base.DoBeforeDrawing();
            dashPen = new Pen(itsContainer.BackColor, 1.0f);
            dashPen.DashPattern = new float[2]
            {
                5f,
                5f
            };
            try
            {
                if (useThreadedDrawing)
                {
                    WaitEndDrawings();
                }
                // The variable list is rebuilt before the time window is set and before CALGRA
                // prepares each variable over Debut..Fin.
                BuildVarList();
                SetTimeWindow(thisDoc.GetDBImag(), thisDoc.GetFNImag());
                CALGRA(Debut, Fin);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Starts one thread per variable to run PrepareVar over P..D and returns only when
        /// pendingPreparations has counted down to zero. For example, with three variables the
        /// counter starts at 3 and each thread decrements it once. An empty list gives a counter of
        /// 0, so the loop exits after one Sleep(0).
        /// </summary>
        public override void CALGRA(int P, int D)
        {
            // The counter is set before any thread starts, so no worker can decrement it ahead of
            // the wait loop.
            int count = pendingPreparations = itsVarList.Count;
            for (int index = 0; index < count; ++index)
            {
                var job = new VarJob(itsVarList[index], P, D);
                new System.Threading.Thread(PrepareVarJob).Start(job);
            }
            do
            {
                System.Threading.Thread.Sleep(0);
            }
            while (pendingPreparations > 0);
        }

        /// <summary>
        /// Thread entry for CALGRA: varJob must be a VarJob carrying the variable and the P and D
        /// range, and the decrement is atomic because several workers finish concurrently.
        /// </summary>
        public void PrepareVarJob(object varJob)
        {
            VarJob varJob1 = varJob as VarJob;
            PrepareVar(varJob1.var, varJob1.P, varJob1.D);
            System.Threading.Interlocked.Decrement(ref pendingPreparations);
        }

        /// <summary>
        /// Layout has to come before drawing: ComputeCurveRects fills curveRects, which FixScales
        /// and DrawAxes read, and DrawAxes sets each variable's scale (set_ech) before TRAGRAPH
        /// draws the curves with it.
        /// </summary>
        public override void Draw()
        {
            this.BuildVarLegendList();
            this.ComputeCurveRects();
            this.FixScales();
            this.DrawAxes(Debut, Fin);
            this.TRAGRAPH(Debut, Fin);
            // In threaded mode, waiting here means every curve is finished when Draw returns.
            if (this.useThreadedDrawing)
            {
                this.WaitEndDrawings();
            }
        }

        /// <summary>
        /// Printing turns threaded drawing off so TRAGRAPH draws each curve directly onto aGraphics
        /// through the base print path, then restores the previous mode.
        /// </summary>
        public override void PrintGraph(Graphics aGraphics)
        {
            bool previousThreaded = useThreadedDrawing;
            useThreadedDrawing = false;
            base.PrintGraph(aGraphics);
            useThreadedDrawing = previousThreaded;
        }

        /// <summary>
        /// Splits the container into one equal band per variable, unless SameYAxis is set, and lets
        /// p_axe_y and p_axe_x adjust each band for its axis placement. For example, a
        /// 300-pixel-high container with three variables gives bands of 100 pixels, and the second
        /// band starts at Y = 100. At least one variable is required, because the band height
        /// divides by the count.
        /// </summary>
        private void ComputeCurveRects()
        {
            Rectangle rect = new Rectangle(new System.Drawing.Point(0, 0), itsContainer.Size);
            curveRects = new Rectangle[itsVarList.Count];
            int height = rect.Height / itsVarList.Count;
            for (int index = 0; index < itsVarList.Count; ++index)
            {
                var itsVar = itsVarList[index];
                // Rectangle is a value type, so rectRef is a fresh copy of the full container each
                // time and the ref calls below adjust only this copy.
                var rectRef = rect;
                if (!SameYAxis)
                {
                    rectRef.Y = height*index;
                    rectRef.Height = height;
                }
                // With SameYAxis only the first variable gets an adjusted rectangle; the other
                // entries stay empty, and later code reads curveRects[0] for them.
                if (!SameYAxis || index == 0)
                {
                    p_axe_y(ref rectRef, itsVar.YCrossMethod);
                    p_axe_x(ref rectRef, itsVar.XCrossMethod);
                    curveRects[index] = rectRef;
                }
                if (index == 0)
                {
                    graphTop = rectRef.Top;
                }
                // graphTop comes from the first band, and graphBottom ends up as the bottom of the
                // last band processed.
                graphBottom = rectRef.Bottom;
            }
        }

        /// <summary>
        /// Lets every variable compute its own scale against its plotting rectangle, passing the
        /// size of a sample graduation label in gradFont, and then merges the ranges if SameScale
        /// is on.
        /// </summary>
        private void FixScales()
        {
            SizeF sizeF = currGraphics.MeasureString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(25402), this.gradFont);
            for (int index = 0; index < itsVarList.Count; ++index)
            {
                if (!SameYAxis)
                {
                    // With SameYAxis the other entries of curveRects are empty, so every variable
                    // scales against curveRects[0].
                    itsVarList[index].fix_ech(curveRects[index], sizeF);
                }
                else
                {
                    itsVarList[index].fix_ech(curveRects[0], sizeF);
                }
            }
            if (itsVarList.Count <= 0)
            {
                return;
            }
            if (SameScale)
            {
                ApplySameScale();
            }
        }

        /// <summary>
        /// Widens every variable to the common range. For example, A with 0..10 and graduation 2,
        /// and B with -5..4 and graduation 1, both become -5..10 with graduation 2. The first
        /// variable seeds the minimum, maximum and graduation, so at least one variable must exist.
        /// </summary>
        private void ApplySameScale()
        {
            CVariable var = itsVarList[0];
            double mini = var.mini;
            double maxi = var.maxi;
            double yGraduation = var.YGraduation;
            for (int index = 1; index < itsVarList.Count; ++index)
            {
                var = itsVarList[index];
                if (var.mini < mini)
                {
                    mini = var.mini;
                }
                if (var.maxi > maxi)
                {
                    maxi = var.maxi;
                }
                if (var.YGraduation > yGraduation)
                {
                    yGraduation = var.YGraduation;
                }
            }
            for (int index = 0; index < itsVarList.Count; ++index)
            {
                var = itsVarList[index];
                var.mini = mini;
                var.maxi = maxi;
                var.YGraduation = yGraduation;
            }
        }

        /// <summary>
        /// For each variable, sets the pixel scale and draws its axes and legend. num1 is pixels
        /// per unit of the P..D range: a 500-pixel width over P = 100 and D = 600 gives 1. num2 is
        /// the rectangle height divided by the value variation from SetVariation. The origin passed
        /// to set_ech is the rectangle's bottom-left corner. The first variable is read before the
        /// loop, so the list must not be empty, and D must differ from P.
        /// </summary>
        public override void DrawAxes(int P, int D)
        {
            Point upLeft;
            double num1;
            double num2;
            double num3;
            int num4 = 0;
            int count = itsVarList.Count;
            var thevar = itsVarList[0];
            for (int index = 0; index < count; ++index)
            {
                var itsVar = itsVarList[index];
                var rect = SameYAxis ? curveRects[0] : curveRects[index];
                num1 = rect.Width/(double) (D - P);
                num3 = itsVar.SetVariation(null);
                num2 = rect.Height/num3;
                upLeft = new Point(rect.Left, rect.Bottom);
                itsVar.set_ech(upLeft, num1, num2);
                // With a shared Y axis only the first variable draws axes; later variables reuse
                // num4 from it for their legends.
                if (!SameYAxis || index == 0)
                {
                    if (!SameScale || index == 0)
                    {
                        num4 = DrawYAxis(rect, itsVar, P, D);
                    }
                    else
                    {
                        int dY = thevar.Dy;
                        double num5 = thevar.Hy;
                        thevar.Dy = rect.Bottom;
                        thevar.Hy = num2;
                        num4 = DrawYAxis(rect, thevar, P, D);
                        thevar.Dy = dY;
                        thevar.Hy = num5;
                    }
                    this.DrawXAxis(rect, itsVar, P, D);
                }
                int num6;
                if (SameYAxis)
                {
                    num6 = index;
                }
                else
                {
                    num6 = 0;
                }
                DrawVarLegend(num6, rect, itsSourceVarList.GetVarByName(itsVar.GetName()), index, num4, P, D);
            }
            // Marks the graph as drawn; Copy clears this flag on a duplicate.
            inUse = true;
        }

        /// <summary>
        /// Draws the X axis line, its title and time graduations for one rectangle. XCrossMethod
        /// chooses the axis y, and the sign of tickLength sends ticks away from the plot so that
        /// labels fall on the outer side and the title on the inner side.
        /// </summary>
        private void DrawXAxis(Rectangle rect, CVariable variable, int first, int last)
        {
            string text;
            SizeF textSize;
            double crossValue;
            int axisY;
            int tickLength;
            int titleY;
            int labelY;
            int titleX;
            int step;
            int position;
            int fontHeight = (int)gradFont.GetHeight();
            switch (variable.XCrossMethod)
            {
                case 0: // bottom
                    tickLength = 5;
                    axisY = rect.Bottom;
                    titleY = axisY - 2 - fontHeight;
                    labelY = axisY + tickLength + 2;
                    break;
                case 1: // top
                    tickLength = -5;
                    axisY = rect.Top;
                    titleY = axisY + 2;
                    labelY = axisY + tickLength - 2 - fontHeight;
                    break;
                case 2: // xcrossvar
                    // The crossing value is clamped into mini..maxi so the axis never leaves the
                    // plot, then converted to pixels with the same formula ToScreenPoint uses.
                    if (variable.XCrossYAt < variable.mini)
                    {
                        crossValue = variable.mini;
                    }
                    else if (variable.XCrossYAt > variable.maxi)
                    {
                        crossValue = variable.maxi;
                    }
                    else
                    {
                        crossValue = variable.XCrossYAt;
                    }
                    axisY = (int)(variable.Dy - (crossValue - variable.mini)*variable.Hy);
                    // An axis in the upper half takes downward ticks with labels below it;
                    // otherwise it takes upward ticks with labels above.
                    if (axisY < rect.Height/2)
                    {
                        tickLength = 5;
                        labelY = axisY + tickLength + 2;
                        titleY = axisY - 2 - fontHeight;
                    }
                    else
                    {
                        tickLength = -5;
                        labelY = axisY + tickLength - 2 - fontHeight;
                        titleY = axisY + 2;
                    }
                    break;
                default:
                    labelY = 0;
                    titleY = 0;
                    axisY = 0;
                    tickLength = 0;
                    break;
            }
            this.currGraphics.DrawLine(this.blackPen, rect.Left, axisY, rect.Right, axisY);
            text = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(53996);
            int titleWidth = (int)this.currGraphics.MeasureString(text, this.gradFont).Width + 4;
            // The title goes to the right end unless the Y axis is on the right (YCrossMethod 1),
            // in which case it goes to the left end.
            switch (variable.YCrossMethod)
            {
                case 0:
                case 2:
                    titleX = rect.Right - titleWidth;
                    break;
                case 1:
                    titleX = rect.Left + 4;
                    break;
                default:
                    titleX = 0;
                    break;
            }
            this.currGraphics.DrawString(text, this.gradFont, (Brush)this.blackBrush, (float)titleX, (float)titleY);
            // Automatic step: the graduation count is reduced until the range divides into at
            // least 1 image per graduation, then the raw step is rounded up to the next multiple
            // of its power of ten. For example, a range of 1000 with 8 graduations gives a raw
            // step of 125 and a power of 100; the loop stops at step 2, so ticks fall every 200
            // from first. first must be less than last, or the count reaches zero.
            if (variable.XAutomatic)
            {
                int nbGrad = kGraduations.NbGrad_X;
                for (; (last - first)/nbGrad == 0; --nbGrad)
                {
                }
                int rawStep = (last - first)/nbGrad;
                int power = (int)Math.Pow(10.0, (int)Math.Log10(rawStep));
                step = 0;
                // Exits with step equal to rawStep/power + 1, so the step is always strictly
                // larger than rawStep.
                for (; power*step <= rawStep; ++step)
                {
                }
                step *= power;
                position = first;
            }
            else
            {
                // Manual step: XGraduation is converted to images through the image time base, at
                // least 1, and the start is rounded up to a multiple of it. For example, first =
                // 130 and step = 50 start at 150.
                step = Math.Max(1, (int)(variable.XGraduation/thisDoc.GetImageTimeBase()));
                if (first % step != 0)
                {
                    position = (first/step + 1)*step;
                }
                else
                {
                    position = first;
                }
            }
            for (; position < last; position += step)
            {
                // Labels show the position converted to time and truncated to an integer, centred
                // horizontally on the tick.
                int x = (int)((position - first)*variable.Hx + variable.Dx);
                int value = (int)(position*thisDoc.GetImageTimeBase());
                this.currGraphics.DrawLine(this.blackPen, x, axisY, x, axisY + tickLength);
                text = value.ToString();
                textSize = this.currGraphics.MeasureString(text, this.gradFont);
                x -= (int)(textSize.Width/2.0f);
                this.currGraphics.DrawString(text, this.gradFont, this.blackBrush, (float)x, (float)labelY);
            }
        }

        /// <summary>
        /// Picks the Y axis x position and label column from YCrossMethod, then leaves the drawing
        /// to t_axe_y2 and returns its result, which DrawAxes passes on to the legend. Left-side
        /// labels are shifted by the tick length, a 2-pixel gap and the width of a sample label.
        /// </summary>
        private int DrawYAxis(Rectangle rect, CVariable variable, int first, int last)
        {
            double crossTime;
            int axisX;
            int tickLength;
            int labelX;
            switch (variable.YCrossMethod)
            {
                case 0: // left
                    tickLength = -5;
                    axisX = rect.Left;
                    labelX = axisX - 5 - 2 - (int)this.currGraphics.MeasureString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54008), this.gradFont).Width;
                    break;
                case 1: // right
                    tickLength = 5;
                    axisX = rect.Right;
                    labelX = axisX + 5 + 2;
                    break;
                case 2: // ycrossvar
                    // YCrossXAt is a time; dividing by the image time base turns it into the same
                    // units as first and last, and it is clamped into the window before being
                    // converted to a pixel x.
                    crossTime = variable.YCrossXAt/thisDoc.GetImageTimeBase();
                    if (crossTime < first)
                    {
                        crossTime = first;
                    }
                    else if (crossTime > last)
                    {
                        crossTime = last;
                    }
                    axisX = (int)(variable.Dx + (crossTime - first)*variable.Hx);
                    if (axisX < (rect.Right - rect.Left)/2)
                    {
                        tickLength = -5;
                        labelX = axisX - 5 - 2 - (int)this.currGraphics.MeasureString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54008), this.gradFont).Width;
                    }
                    else
                    {
                        tickLength = 5;
                        labelX = axisX + 5 + 2;
                    }
                    break;
                default:
                    labelX = 0;
                    tickLength = 0;
                    axisX = 0;
                    break;
            }
            return this.t_axe_y2(rect, variable, axisX, tickLength, labelX);
        }

        private void DrawVarLegend(int line, Rectangle rect, CVariable variable, int index, int axisInfo, int first, int last)
        {
            if (index >= itsVarLegendList.Count)
            {
                return;
            }
            CVarLegendText varLegend = (CVarLegendText)itsVarLegendList[index];
            // SetVariable both binds the legend to the source variable and returns the text whose
            // width decides the placement.
            string s = varLegend.SetVariable(variable, axisInfo);
            int textWidth = (int)currGraphics.MeasureString(s, gradFont).Width;
            int lineHeight = (int)gradFont.GetHeight();
            int xSide;
            {
                short yCrossMethod = variable.YCrossMethod;
                switch (yCrossMethod)
                {
                    case 0: // left
                        xSide = rect.Left + 4;
                        break;
                    case 1: // right
                        xSide = rect.Right - 4 - textWidth;
                        break;
                    case 2: // ycrossvar
                        {
                            double crossTime = variable.YCrossXAt/thisDoc.GetImageTimeBase();
                            if (crossTime < first)
                            {
                                crossTime = first;
                            }
                            else
                            {
                                if (crossTime > last)
                                {
                                    crossTime = last;
                                }
                            }
                            xSide = (int)(variable.Dx + (crossTime - first)*variable.Hx);
                            // Near the left half the text starts 4 pixels right of the crossing;
                            // otherwise it ends 4 pixels left of it.
                            if (xSide < rect.Width/2)
                            {
                                xSide += 4;
                            }
                            else
                            {
                                xSide -= 4 + textWidth;
                            }
                        }
                        break;
                    default:
                        xSide = 0;
                        break;
                }
                int ySide = rect.Top + line*lineHeight;
                varLegend.SetFont(gradFont);
                varLegend.Bounds = new Rectangle(xSide, ySide, textWidth, lineHeight);
                varLegend.DrawLegend(currGraphics);
            }
        }

        /// <summary>
        /// Draws every curve from the last variable back to the first, so in synchronous mode the
        /// first variable is drawn last and stays on top. In threaded mode each curve gets a named
        /// thread running a CCurveDrawer, with EndDrawMore as its callback, and the finishing order
        /// is not fixed.
        /// </summary>
        public override void TRAGRAPH(int P, int D)
        {
            // The counter is set to the full count before any thread starts, so WaitEndDrawings
            // cannot see zero while drawings are still pending.
            pendingDrawings = itsVarList.Count;
            for (int index = pendingDrawings - 1; index >= 0; --index)
            {
                if (useThreadedDrawing)
                {
                    var itsVar = itsVarList[index];
                    System.Threading.ThreadStart drawCurve = new CCurveDrawer(this, itsVar, P, D, EndDrawMore).DrawCurve;
                    new System.Threading.Thread(drawCurve)
                    {
                        Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54024) + itsVarList.GetName(index)
                    }.Start();
                }
                else
                {
                    DrawOneCurve(itsVarList[index], P, D);
                }
            }
            if (useThreadedDrawing)
            {
                System.Threading.Thread.Sleep(0);
            }
        }

        /// <summary>
        /// Spins, yielding the time slice, until every threaded curve drawing has counted itself
        /// off through EndDrawMore.
        /// </summary>
        public void WaitEndDrawings()
        {
            while (pendingDrawings != 0)
            {
                System.Threading.Thread.Sleep(0);
            }
        }

        /// <summary>
        /// Callback run from drawing threads, so the decrement must be atomic.
        /// </summary>
        public void EndDrawMore()
        {
            System.Threading.Interlocked.Decrement(ref pendingDrawings);
        }

        /// <summary>
        /// Gets the sample range for P..D from prepva1 and divides Hx by NbEc2Im() before drawing,
        /// because DrawCurvePath multiplies sample offsets by Hx.
        /// </summary>
        public void DrawOneCurve(CVariable theVariable, int P, int D)
        {
            int firstSample;
            int lastSample;
            theVariable.prepva1(P, D, out firstSample, out lastSample);
            theVariable.Hx /= theVariable.NbEc2Im();
            DrawCurvePath(theVariable, firstSample, lastSample);
        }

        /// <summary>
        /// Builds one path of connected line segments, starting a new figure after each run of NaN
        /// values so gaps are not bridged. For example, values 1, 2, NaN, NaN, 3, 4 over samples
        /// 0..5 give two figures, 0–1 and 4–5. A single valid sample between NaNs starts a figure
        /// with no segment and shows nothing.
        /// </summary>
        private void DrawCurvePath(CVariable variable, int firstSample, int lastSample)
        {
            GraphicsPath path = new GraphicsPath();
            // IN_SOMD is given the first sample before reading, and M_SOM_D follows every sample
            // read, in order, for every sample the loop visits.
            variable.IN_SOMD(firstSample);
            int sample = firstSample;
            while (true)
            {
                double value = variable.C1_VAL(sample);
                variable.M_SOM_D(sample);
                ++sample;
                // Leading NaNs are consumed one at a time until a valid value or the end of the
                // range.
                if (double.IsNaN(value) && sample <= lastSample)
                {
                    continue;
                }
                // The sample counter was already advanced, so the point for the value just read
                // sits at offset sample - 1 - firstSample.
                Point previous = ToScreenPoint(variable, sample - 1 - firstSample, value);
                path.StartFigure();
                while (!double.IsNaN(value = variable.C1_VAL(sample)) && sample <= lastSample)
                {
                    Point current = ToScreenPoint(variable, sample - firstSample, value);
                    path.AddLine(previous, current);
                    variable.M_SOM_D(sample);
                    ++sample;
                    previous = current;
                }
                if (sample > lastSample)
                {
                    break;
                }
            }
            var pen = new Pen(variable.CurveColor, variable.GetCurveThickness());
            currGraphics.DrawPath(pen, path);
            path.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Maps a sample offset and value to pixels: x grows by Hx per sample from Dx, and y falls
        /// from Dy as the value rises above mini. For example, with Dy = 200, mini = 0 and Hy = 10,
        /// a value of 5 lands at y = 150.
        /// </summary>
        private Point ToScreenPoint(CVariable variable, int offset, double value)
        {
            return new Point((int)(offset*variable.Hx + (double)variable.Dx), (int)(variable.Dy - (value - variable.mini)*variable.Hy));
        }

        /// <summary>
        /// Does nothing without a source graph; otherwise copies the base definition, then the two
        /// flags. srcGraph must be a CMultiVarGraph.
        /// </summary>
        public override void UpdateGraphDef()
        {
            if (srcGraph == null)
            {
                return;
            }
            base.UpdateGraphDef();
            CMultiVarGraph source = (CMultiVarGraph)srcGraph;
            this.SameYAxis = source.SameYAxis;
            this.SameScale = source.SameScale;
        }

        /// <summary>
        /// Applies a change of one source variable to its working copy: the index found in
        /// itsSourceViewedVarList also addresses itsVarList and itsVarNameList, so those lists must
        /// stay in the same order. The copy is prepared over Debut..Fin and rescaled, and with
        /// SameScale the shared range is recomputed, since one variable can widen it.
        /// </summary>
        protected override void ReactOnVarChange(CVariable varProvider, int reason, object info)
        {
            try
            {
                CVariable variable;
                int index = itsSourceViewedVarList.FindIndex(varProvider);
                variable = itsVarList[index];
                itsVarNameList[index] = varProvider.GetName();
                variable.Copy(varProvider);
                PrepareVar(variable, Debut, Fin);
                variable.fix_ech();
                if (SameScale)
                {
                    ApplySameScale();
                }
                base.ReactOnVarChange(variable, reason, info);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a copy of the name list, so callers cannot change the graph's list through it.
        /// </summary>
        public override string[] GetVarNamesUsed()
        {
            string[] names = new string[itsVarNameList.Count];
            itsVarNameList.CopyTo(names, 0);
            return names;
        }

        /// <summary>
        /// Resets the overlays for a fresh draw: mark backing slots are emptied, the reticle
        /// follows the document's current time, the time-event caches are rebuilt and no mark or
        /// time event is selected.
        /// </summary>
        public override void InitMoveables()
        {
            base.InitMoveables();
            for (int index = 0; index < 2; ++index)
            {
                markBitmaps[index] = null;
            }
            if (itsVarList.Count > 0)
            {
                CVariable itsVar = itsVarList[0];
                int firstSample = itsVar.NuEchIm(Debut);
                int lastSample = itsVar.NuEchIm(Fin);
                // A reticle on or outside the window edges moves to the middle, and the document
                // time follows it. For example, samples 100..300 put it at 200.
                if ((reticIndex = itsVar.cTimEch(thisDoc.GetCurrentTime())) <= firstSample || reticIndex >= lastSample)
                {
                    reticIndex = (firstSample + lastSample)/2;
                    thisDoc.SetCurrentTime(GetReticTime(), null);
                }
            }
            InitTimeEventCaches();
            TEPointed = nuMark = -1;
        }

        /// <summary>
        /// Sizes the four time-event caches to the document's current event count, with zero
        /// positions and no saved bitmaps. HandleNewTE, HandleRemoveTE, HandleDeleteAllTE and
        /// ExchangeTwoTE keep them aligned with the array afterwards.
        /// </summary>
        private void InitTimeEventCaches()
        {
            int count = thisDoc.itsTimeEventArray.Count;
            teX = new List<int>(count);
            for (int index = 0; index < count; ++index)
            {
                teX.Add(0);
            }
            teTitleX = new List<int>(count);
            for (int index = 0; index < count; ++index)
            {
                teTitleX.Add(0);
            }
            teLineBitmaps = new List<Bitmap>(count);
            for (int index = 0; index < count; ++index)
            {
                teLineBitmaps.Add(null);
            }
            teTitleBitmaps = new List<Bitmap>(count);
            for (int index = 0; index < count; ++index)
            {
                teTitleBitmaps.Add(null);
            }
        }

        /// <summary>
        /// Returns the time under pixel x, or -1 outside the plotted width; both edges count as
        /// outside. For example, with Dx = 50, Hx = 2 and the window starting at sample 100, x =
        /// 150 gives calX = 100 and sample 150.
        /// </summary>
        public override float IsPtInTimeWindow(Point where)
        {
            CVariable itsVar = itsVarList[0];
            int calX;
            if ((calX = where.X - itsVar.Dx) <= 0 || calX >= (int)((itsVar.NuEchIm(Fin) - itsVar.NuEchIm(Debut))*itsVar.Hx))
            {
                return -1.0f;
            }
            int num2 = (int)(calX/itsVar.Hx + itsVar.NuEchIm(Debut));
            return (float)itsVar.cEchTim(num2);
        }

        /// <summary>
        /// Converts the reticle's sample index to time through the first variable, or returns -1
        /// with no variables.
        /// </summary>
        public override double GetReticTime()
        {
            if (itsVarList.Count > 0)
            {
                return itsVarList[0].cEchTim(reticIndex);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Ignores times outside the window. Hiding first restores the pixels at the old reticX
        /// before ShowRetic saves the column at the new one.
        /// </summary>
        public override void SetReticTime(double time)
        {
            if (itsVarList.Count <= 0 || !IsInTimeWindow(time))
            {
                return;
            }
            CVariable itsVar = itsVarList[0];
            HideRetic();
            reticIndex = itsVar.cTimEch(time);
            ShowRetic();
        }

        public override int GetReticIndex()
        {
            return reticIndex;
        }

        /// <summary>
        /// Converts the reticle sample to an image number through the first variable; without
        /// variables the base class answers.
        /// </summary>
        public override int GetReticIm()
        {
            int calXI;
            if (itsVarList.Count > 0)
            {
                calXI = itsVarList[0].cEchIm(reticIndex);
            }
            else
            {
                calXI = base.GetReticIm();
            }
            return calXI;
        }

        /// <summary>
        /// Moves the reticle to a sample index only when it lies inside the time window.
        /// </summary>
        public override void SetReticIndex(int index)
        {
            if (itsVarList.Count <= 0)
            {
                return;
            }
            CVariable itsVar = itsVarList[0];
            if (IsInTimeWindow(index))
            {
                HideRetic();
                reticIndex = index;
                ShowRetic();
            }
        }

        /// <summary>
        /// Converts the pointer x to a sample with the inverse of the reticle's pixel formula,
        /// moves the reticle there and updates the shown image to match.
        /// </summary>
        protected override void SetReticPos(Point where)
        {
            if (itsVarList.Count <= 0)
            {
                return;
            }
            CVariable itsVar = itsVarList[0];
            int sample = (int)((where.X - itsVar.Dx)/itsVar.Hx + itsVar.NuEchIm(Debut));
            if (!IsInTimeWindow(sample))
            {
                return;
            }
            HideRetic();
            reticIndex = sample;
            ShowRetic();
            SetAndShowCurrentImage(reticIndex, itsVar);
        }

        /// <summary>
        /// A hit counts when the reticle's pixel x is within 2 pixels either side of the pointer,
        /// since the test is strictly between -3 and 3.
        /// </summary>
        protected override bool IsPointOnRetic(Point where)
        {
            if (itsVarList.Count > 0)
            {
                CVariable itsVar = itsVarList[0];
                int num;
                if ((num = (int)(((double)reticIndex - itsVar.NuEchIm(Debut))*itsVar.Hx + itsVar.Dx) - where.X) > -3 && num < 3)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Saves the 1-pixel column under the new position into reticBM, draws a black line, then
        /// overlays the background-coloured dashes. The result is alternating 5-pixel black and
        /// background segments. Drawing errors are ignored.
        /// </summary>
        protected override void ShowRetic()
        {
            try
            {
                if (itsVarList.Count > 0)
                {
                    CVariable itsVar = itsVarList[0];
                    reticX = (int)(((double)reticIndex - itsVar.NuEchIm(Debut))*itsVar.Hx + itsVar.Dx);
                    reticBM = GetBitmap(reticBM, reticX, 0, 1, itsContainer.Height);
                    currGraphics = itsContainer.CreateGraphics();
                    currGraphics.DrawLine(blackPen, reticX, 0, reticX, itsContainer.Height);
                    if (dashPen != null)
                    {
                        currGraphics.DrawLine(dashPen, reticX, 0, reticX, itsContainer.Height);
                    }
                    itsContainer.DisposeGraphics(ref currGraphics);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repaints the saved column at reticX, which therefore still has to hold the position used
        /// by the last ShowRetic.
        /// </summary>
        protected override void HideRetic()
        {
            if (reticBM != null)
            {
                Graphics graphics = itsContainer.CreateGraphics();
                graphics.DrawImageUnscaled(reticBM, reticX, 0, reticBM.Width, reticBM.Height);
                graphics.Dispose();
            }
        }

        /// <summary>
        /// Adds up to two marks around the reticle, each 10% of the window away: the first after
        /// it, clamped to one sample before the end, and the second before it, clamped to one after
        /// the start. For example, with a window of 0..1000 and the reticle at 950, the offset is
        /// 100, so the marks land at 999 and 850.
        /// </summary>
        public override void NewMark()
        {
            if (nbMark < 2 && itsVarList.Count > 0)
            {
                CVariable itsVar = itsVarList[0];
                int markSample;
                int firstSample = itsVar.NuEchIm(Debut);
                int lastSample = itsVar.NuEchIm(Fin);
                int offset = (int)((lastSample - firstSample)*0.1);
                markSample = reticIndex + offset;
                MarkIndex[nbMark] = markSample > lastSample ? lastSample - 1 : markSample;
                ShowMark(nbMark);
                ++nbMark;
                if (nbMark < 2)
                {
                    markSample = reticIndex - offset;
                    MarkIndex[nbMark] = markSample < firstSample ? firstSample + 1 : markSample;
                    ShowMark(nbMark);
                    ++nbMark;
                }
                nuMark = -1;
            }
            // The base NewMark is called even when no mark could be added.
            base.NewMark();
        }

        /// <summary>
        /// Returns 0 or 1 for a mark within 2 pixels of the pointer, testing mark 0 first, or -1.
        /// </summary>
        protected override int IsPointOnMark(Point where)
        {
            int num;
            if (nbMark > 0 && itsVarList.Count > 0)
            {
                CVariable itsVar = itsVarList[0];
                if ((num = (int)(((double)MarkIndex[0] - itsVar.NuEchIm(Debut))*itsVar.Hx + itsVar.Dx) - where.X) > -3 && num < 3)
                {
                    return 0;
                }
                if ((num = (int)(((double)MarkIndex[1] - itsVar.NuEchIm(Debut))*itsVar.Hx + itsVar.Dx) - where.X) > -3 && num < 3)
                {
                    return 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same save-then-draw pattern as the reticle: the column under the mark is kept in
        /// markBitmaps and its x in markX, so HideMark can restore that exact spot later.
        /// </summary>
        protected override void ShowMark(int MarkNumber)
        {
            if (itsVarList.Count <= 0)
            {
                return;
            }
            CVariable itsVar = itsVarList[0];
            int x = (int)(((double)MarkIndex[MarkNumber] - itsVar.NuEchIm(Debut))*itsVar.Hx + itsVar.Dx);
            markTopPoints[MarkNumber] = new Point(x, 0);
            markBottomPoints[MarkNumber] = new Point(x, itsContainer.Height);
            markBitmaps[MarkNumber] = GetBitmap(markBitmaps[MarkNumber], x, 0, 1, itsContainer.Height);
            currGraphics = itsContainer.GetCurrentGraphics();
            currGraphics.DrawLine(markPen, markTopPoints[MarkNumber], markBottomPoints[MarkNumber]);
            if (dashPen != null)
            {
                currGraphics.DrawLine(dashPen, markTopPoints[MarkNumber], markBottomPoints[MarkNumber]);
            }
            itsContainer.DisposeGraphics(ref currGraphics);
            markX[MarkNumber] = x;
        }

        /// <summary>
        /// Only a placed mark (index not negative) with saved pixels is repainted.
        /// </summary>
        protected override void HideMark(int MarkNumber)
        {
            if (MarkIndex[MarkNumber] >= 0 && markBitmaps[MarkNumber] != null)
            {
                var graphics = itsContainer.CreateGraphics();
                graphics.DrawImageUnscaled(markBitmaps[MarkNumber], markX[MarkNumber], 0, markBitmaps[MarkNumber].Width, markBitmaps[MarkNumber].Height);
                graphics.Dispose();
            }
        }

        /// <summary>
        /// Drags the selected mark, nuMark, which must be 0 or 1 here because it indexes the
        /// two-element arrays. Pointer positions outside the window are ignored.
        /// </summary>
        protected override void SetMarkPos(Point where)
        {
            if (itsVarList.Count <= 0)
            {
                return;
            }
            CVariable itsVar = itsVarList[0];
            int sample = (int)((where.X - itsVar.Dx)/itsVar.Hx + itsVar.NuEchIm(Debut));
            if (!IsInTimeWindow(sample))
            {
                return;
            }
            HideMark(nuMark);
            MarkIndex[nuMark] = sample;
            ShowMark(nuMark);
            SetAndShowCurrentImage(sample, itsVar);
        }

        /// <summary>
        /// Ends a mark drag: inside the window the mark stays where it was dropped, and outside it
        /// the mark is removed. When mark 0 goes, mark 1's index, position and backing bitmap move
        /// into slot 0, so a single remaining mark is always mark 0. Either way the selection is
        /// cleared and the shown image returns to the reticle.
        /// </summary>
        protected override void SetMarkEndPos(Point where)
        {
            if (itsVarList.Count <= 0)
            {
                return;
            }
            CVariable itsVar = itsVarList[0];
            int sample = (int)((where.X - itsVar.Dx)/itsVar.Hx + itsVar.NuEchIm(Debut));
            if (IsInTimeWindow(sample))
            {
                HideMark(nuMark);
                MarkIndex[nuMark] = sample;
                ShowMark(nuMark);
            }
            else
            {
                HideMark(nuMark);
                MarkIndex[nuMark] = -1;
                if (nuMark == 0)
                {
                    MarkIndex[0] = MarkIndex[1];
                    markX[0] = markX[1];
                    markTopPoints[0] = markTopPoints[1];
                    markBottomPoints[0] = markBottomPoints[1];
                    markBitmaps[0] = markBitmaps[1];
                }
                --nbMark;
                Broadcast_ObjectChange(1, null);
            }
            lastMarkMoved = nuMark;
            nuMark = -1;
            SetAndShowCurrentImage(reticIndex, itsVar);
        }

        /// <summary>
        /// Returns the index of the first time event whose line lies within 2 pixels of the
        /// pointer, or -1; the loop stops at the first hit.
        /// </summary>
        public override int IsPointOnTimeEvent(Point where)
        {
            TEPointed = -1;
            if (itsVarList.Count > 0)
            {
                CVariable itsVar = itsVarList[0];
                for (int index = 0; index < thisDoc.itsTimeEventArray.Count && TEPointed < 0; ++index)
                {
                    var itsTE = thisDoc.itsTimeEventArray[index];
                    int num;
                    if ((num = (int)((itsVar.cTimEch(itsTE.GetTime()) - itsVar.NuEchIm(Debut))*itsVar.Hx + itsVar.Dx) - where.X) > -3 && num < 3)
                    {
                        TEPointed = index;
                    }
                }
            }
            return TEPointed;
        }

        /// <summary>
        /// Moves a time event to the sample under the pointer, stored as a float time, repainting
        /// it at its old and new places, and makes its time the document's current time. Positions
        /// outside the window are ignored.
        /// </summary>
        public override void SetTimeEventPos(int TimeEventNumber, Point where)
        {
            if (itsVarList.Count <= 0)
            {
                return;
            }
            CVariable itsVar = itsVarList[0];
            int sample = (int)((where.X - itsVar.Dx)/itsVar.Hx + itsVar.NuEchIm(Debut));
            if (!IsInTimeWindow(sample))
            {
                return;
            }
            HideTimeEvent(TimeEventNumber);
            TimeEvent timeEvent = thisDoc.itsTimeEventArray[TimeEventNumber];
            thisDoc.itsTimeEventArray.SetTime(TimeEventNumber, (float)itsVar.cEchTim(sample));
            ShowTimeEvent(TimeEventNumber);
            SetAndShowCurrentTime(timeEvent.GetTime(), timeEvent);
        }

        /// <summary>
        /// Slots for the new event are appended before base.HandleNewTE runs, so its index already
        /// exists in every cache list.
        /// </summary>
        protected override void HandleNewTE(TimeEvent aTimeEvent)
        {
            teLineBitmaps.Add(null);
            teTitleBitmaps.Add(null);
            teX.Add(0);
            teTitleX.Add(0);
            base.HandleNewTE(aTimeEvent);
        }

        /// <summary>
        /// Removes the cache slots at the event's index in the document's time-event array, as
        /// looked up after the base handling.
        /// </summary>
        public override void HandleRemoveTE(TimeEvent aTimeEvent)
        {
            base.HandleRemoveTE(aTimeEvent);
            int num1 = thisDoc.itsTimeEventArray.IndexOf(aTimeEvent);
            teLineBitmaps.RemoveAt(num1);
            teTitleBitmaps.RemoveAt(num1);
            teX.RemoveAt(num1);
            teTitleX.RemoveAt(num1);
        }

        protected override void HandleDeleteAllTE()
        {
            base.HandleDeleteAllTE();
            teLineBitmaps.Clear();
            teTitleBitmaps.Clear();
            teX.Clear();
            teTitleX.Clear();
        }

        /// <summary>
        /// X and Y of the point are the two event indices; all four caches swap those entries. If
        /// either index is out of range, nothing changes.
        /// </summary>
        public override void ExchangeTwoTE(Point theTwoTE)
        {
            if (theTwoTE.X < teLineBitmaps.Count && theTwoTE.Y < teLineBitmaps.Count)
            {
                Bitmap bitmap = teLineBitmaps[theTwoTE.X];
                teLineBitmaps[theTwoTE.X] = teLineBitmaps[theTwoTE.Y];
                teLineBitmaps[theTwoTE.Y] = bitmap;
                bitmap = teTitleBitmaps[theTwoTE.X];
                teTitleBitmaps[theTwoTE.X] = teTitleBitmaps[theTwoTE.Y];
                teTitleBitmaps[theTwoTE.Y] = bitmap;
                int num1 = teX[theTwoTE.X];
                teX[theTwoTE.X] = teX[theTwoTE.Y];
                teX[theTwoTE.Y] = num1;
                int num2 = teTitleX[theTwoTE.X];
                teTitleX[theTwoTE.X] = teTitleX[theTwoTE.Y];
                teTitleX[theTwoTE.Y] = num2;
            }
        }

        /// <summary>
        /// Tells the time-event array that dragging has stopped, then shows the image at the
        /// reticle; the graph must have at least one variable.
        /// </summary>
        public override void SetTimeEventEndPos(int TimeEventNumber)
        {
            thisDoc.itsTimeEventArray.TimeEventStopsChanged(TimeEventNumber);
            SetAndShowCurrentImage(reticIndex, itsVarList[0]);
        }

        /// <summary>
        /// Draws the event's short name centred over its x at the top and its marker below, after
        /// saving the title area and an 11-pixel-wide strip (x-5..x+5) from under the title to the
        /// bottom. Events outside the window are not drawn, but the base method still runs. Errors
        /// are ignored.
        /// </summary>
        public override void ShowTimeEvent(int TimeEventNumber)
        {
            try
            {
                if (itsVarList.Count > 0)
                {
                    CVariable itsVar = itsVarList[0];
                    TimeEvent itsTE = thisDoc.itsTimeEventArray[TimeEventNumber];
                    if (IsInTimeWindow(itsTE.GetTime()))
                    {
                        // externChange is held across the title capture so that its value
                        // afterwards is the same as before the GetBitmap call.
                        bool previousExternChange = externChange;
                        currGraphics = itsContainer.GetCurrentGraphics();
                        teX[TimeEventNumber] = (int)((itsVar.cTimEch(itsTE.GetTime()) - itsVar.NuEchIm(Debut))*itsVar.Hx + itsVar.Dx);
                        teTitleHeight = (int)TETitleFont.GetHeight();
                        int titleWidth = (int)currGraphics.MeasureString(itsTE.GetShortName(), TETitleFont).Width;
                        teTitleX[TimeEventNumber] = teX[TimeEventNumber] - titleWidth/2;
                        teTitleBitmaps[TimeEventNumber] = GetBitmap(teTitleBitmaps[TimeEventNumber], teTitleX[TimeEventNumber], 0, titleWidth, teTitleHeight);
                        externChange = previousExternChange;
                        int height = itsContainer.Height;
                        teLineBitmaps[TimeEventNumber] = GetBitmap(teLineBitmaps[TimeEventNumber], teX[TimeEventNumber] - 5, teTitleHeight, 11, height - teTitleHeight + 1);
                        var brush = new SolidBrush(itsTE.Color);
                        currGraphics.DrawString(itsTE.GetShortName(), TETitleFont, brush, teTitleX[TimeEventNumber], 0.0f);
                        brush.Dispose();
                        DrawTimeEventMarker(itsTE, teX[TimeEventNumber], height);
                        itsContainer.DisposeGraphics(ref currGraphics);
                    }
                }
                base.ShowTimeEvent(TimeEventNumber);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shape 0 draws a vertical line from under the title to the bottom; any other shape draws
        /// the event's symbol on every curve at the event time, skipping variables whose value
        /// there is NaN.
        /// </summary>
        private void DrawTimeEventMarker(TimeEvent timeEvent, int x, int height)
        {
            CVariable itsVar;
            double value;
            if (timeEvent.GetShape() == 0)
            {
                var pen = new Pen(timeEvent.Color);
                currGraphics.DrawLine(pen, x, teTitleHeight, x, height);
                pen.Dispose();
            }
            else
            {
                for (int index = itsVarList.Count - 1; index >= 0; --index)
                {
                    itsVar = itsVarList[index];
                    int sample = itsVar.cTimEch(timeEvent.GetTime());
                    itsVar.IN_SOMD(sample);
                    if (!double.IsNaN(value = itsVar.C1_VAL(sample)))
                    {
                        var point = new System.Drawing.Point(x, (int)(itsVar.Dy - (value - itsVar.mini)*itsVar.Hy));
                        DrawTimeEvent(timeEvent, point);
                    }
                }
            }
        }

        /// <summary>
        /// Repaints the saved title area, then the saved line strip at x-5 under the title; nothing
        /// happens when no title backing was saved.
        /// </summary>
        public override void HideTimeEvent(int TimeEventNumber)
        {
            if (teTitleBitmaps[TimeEventNumber] != null)
            {
                currGraphics = itsContainer.CreateGraphics();
                currGraphics.DrawImageUnscaled(teTitleBitmaps[TimeEventNumber], teTitleX[TimeEventNumber], 0, teTitleBitmaps[TimeEventNumber].Width, teTitleBitmaps[TimeEventNumber].Height);
                if (teLineBitmaps[TimeEventNumber] != null)
                {
                    currGraphics.DrawImageUnscaled(teLineBitmaps[TimeEventNumber], teX[TimeEventNumber] - 5, teTitleHeight, teLineBitmaps[TimeEventNumber].Width, teLineBitmaps[TimeEventNumber].Height);
                }
                itsContainer.DisposeGraphics(ref currGraphics);
            }
        }

        /// <summary>
        /// Reads the child elements of the current element until its end tag, keyed by element
        /// name, so their order does not matter. The base graph's nested element goes to
        /// base.LoadFromXml and unknown elements are skipped. Any error stops loading quietly and
        /// keeps what was read so far.
        /// </summary>
        public override void LoadFromXml(XmlReader reader)
        {
            try
            {
                string elementName = reader.Name;
                reader.Read();
                while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(elementName))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54042)))
                        {
                            reader.MoveToContent();
                            SameYAxis = reader.ReadElementContentAsBoolean();
                        }
                        else
                        {
                            if (reader.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54064)))
                            {
                                reader.MoveToContent();
                                SameScale = reader.ReadElementContentAsBoolean();
                            }
                            else
                            {
                                if (reader.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(51222)))
                                {
                                    this.LoadVariableNames(reader);
                                }
                                else
                                {
                                    if (reader.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(53450)))
                                    {
                                        base.LoadFromXml(reader);
                                    }
                                    else
                                    {
                                        XmlUtilities.SkipElement(reader);
                                    }
                                }
                            }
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
            }
        }

        /// <summary>
        /// Replaces the name list with the text of each matching child element, in document order,
        /// skipping all other elements.
        /// </summary>
        private void LoadVariableNames(XmlReader reader)
        {
            string elementName = reader.Name;
            reader.Read();
            itsVarNameList.Clear();
            while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(elementName))
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54086)))
                    {
                        reader.MoveToContent();
                        string varName = reader.ReadElementContentAsString();
                        itsVarNameList.Add(varName);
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

        /// <summary>
        /// Writes a wrapper element holding the base content, both flags and the list of variable
        /// names, which LoadFromXml reads back.
        /// </summary>
        public override void PutTo(XmlWriter writer)
        {
            writer.WriteStartElement(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54114));
            base.PutTo(writer);
            XmlUtilities.WriteElement(writer, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54042), SameYAxis);
            XmlUtilities.WriteElement(writer, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54064), SameScale);
            writer.WriteStartElement(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(51222));
            foreach (string str in itsVarNameList)
            {
                XmlUtilities.WriteElement(writer, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54086), str);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Binary layout: the two flags, then the base graph, then the names. The read order must
        /// match the stream, and the names are appended to any already in the list.
        /// </summary>
        public override void GetFrom(CSagaFile stream)
        {
            SameYAxis = stream.ReadBool();
            SameScale = stream.ReadBool();
            base.GetFrom(stream);
            string[] varNames = stream.ReadMacStrArray();
            itsVarNameList.AddRange(varNames);
        }

        /// <summary>
        /// Adds two check items, same scale and shared Y axis, ahead of the base menu items, each
        /// ticked when its flag is set.
        /// </summary>
        public override void BuildContextMenu(System.Windows.Forms.ContextMenuStrip menu)
        {
            var menuItem = new System.Windows.Forms.ToolStripMenuItem(Utilities.GetString(CategoryMess.PVG, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54146)));
            menuItem.Click += new EventHandler(OnSameScaleClick);
            if (SameScale)
            {
                menuItem.Checked = true;
            }
            menu.Items.Add(menuItem);
            menuItem = new System.Windows.Forms.ToolStripMenuItem(Utilities.GetString(CategoryMess.PVG, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(54170)));
            menuItem.Click += new EventHandler(OnSameYAxisClick);
            if (SameYAxis)
            {
                menuItem.Checked = true;
            }
            menu.Items.Add(menuItem);
            base.BuildContextMenu(menu);
        }

        /// <summary>
        /// The command is built with the toggled value, run at once, and then registered so the
        /// change can be undone.
        /// </summary>
        private void OnSameScaleClick(object sender, EventArgs e)
        {
            var command = new UndoCmd_SameScale(this, !SameScale);
            command.Do();
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(command);
        }

        /// <summary>
        /// Same pattern for the shared Y axis flag.
        /// </summary>
        private void OnSameYAxisClick(object sender, EventArgs e)
        {
            var command = new UndoCmd_SameYAxis(this, !SameYAxis);
            command.Do();
            thisDoc.GetItsDocForm().UndoMgr.AddUndoCommand(command);
        }
    }
}
