/*
 * Draws one variable's curve as a polyline on a graph container's surface. DrawCurve has the
 * variable turn the stored range into the drawn range and rescale its horizontal step, then walks
 * the samples into a GraphicsPath and fires the optional callback. NaN samples split the line into
 * separate figures.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ralralin.DocClasses.Variable_Classes;
using Ralralin.Document_Forms.Graph_Forms;


namespace Ralralin.DocClasses.Graph_Classes
{
    public class CCurveDrawer
    {
        CMultiVarGraph multiVarGraph;
        CVariable theVariable;
        /// <summary>
        /// first and last are the requested range passed to prepva1; P and D receive the range it
        /// returns.
        /// </summary>
        int first, last;
        int P = 0, D = 0;
        EndDrawCallBack endCallBack = null;

        public CCurveDrawer(CMultiVarGraph aGraph, CVariable aVariable, int aP, int aD, EndDrawCallBack anEndCallBack)
        {
            multiVarGraph = aGraph;
            theVariable = aVariable;
            first = aP;
            last = aD;
            endCallBack = anEndCallBack;
        }

        public void DrawCurve()
        {
            theVariable.prepva1(first, last, out P, out D);
            // Hx is divided in place on the variable, so each call of DrawCurve shrinks it again.
            theVariable.Hx = theVariable.Hx/ theVariable.dNbEc2Im();

            drawCurve(P, D);

            // The callback runs even when drawCurve returned early or swallowed an error.
            if (endCallBack != null)
                endCallBack();
        }

        /// <summary>
        /// cette fonction a pour but d'aller plus vite. 
        /// Interdiction d'un appel compute
        /// </summary>
        void drawCurve(int a, int b)
        {
            CGraphContainer cGraph = multiVarGraph.GetContainer() as CGraphContainer;

            // Without a CGraphContainer there is no surface, so nothing is built or drawn.
            if (cGraph == null)
            { 
                return;
            }      
            GraphicsPath path = new GraphicsPath();


            theVariable.IN_SOMD(a);
            double x;

            double Hx = theVariable.Hx;
            double Dx = theVariable.Dx;

            double Hy = theVariable.Hy;
            double Dy =  theVariable.Dy;

            double mini = theVariable.mini;

            // X positions are offsets from this start: with Hx 2 and Dx 10, index last_a+3 maps to
            // pixel 16.
            int last_a = a;

            Pen pen = null;
            Graphics g = null;
            try
            {
                // Each pass skips a run of NaN samples, then links valid samples into one figure
                // until a NaN or b is passed.
                do
                {
                    // pour trouver le 1er a valide .. (non NaN)
                    do
                    {
                        x = theVariable.C1_VAL(a);
                        theVariable.M_SOM_D(a);
                        a++;
                    }
                    while (double.IsNaN(x) && (a <= b));

                    Point P1;
                    // Y is flipped: with Dy 100, mini 0 and Hy 5, value 4 maps to 80, so larger
                    // values sit higher.
                    P1 = new Point((int)(((a - 1) - last_a) * Hx + Dx), (int)(Dy - ((x - mini) * Hy)));
                    path.StartFigure();
                    // C1_VAL is read before the range test, and M_SOM_D is called for every index
                    // consumed.
                    while (!double.IsNaN(x = theVariable.C1_VAL(a)) && (a <= b))
                    {
                        Point P2 = new Point((int)((a - last_a) * Hx + Dx), (int)(Dy - ((x - mini) * Hy)));
                        path.AddLine(P1, P2);

                        theVariable.M_SOM_D(a);
                        a++;
                        P1 = P2;
                    }

                    if (a > b) break;
                } while (true);

                // The surface is fetched only after the whole path is built, and released only if
                // obtained.
                g = cGraph.GetGraphics();

                g.SmoothingMode = (Pref.Preferences.Variables.AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.HighSpeed);
                pen = new Pen(theVariable.CurveColor, (float)theVariable.GetCurveThickness());
                g.DrawPath(pen, path);
                path.Dispose();
                path = null;
                pen.Dispose();
                pen = null;
            }
            catch
            {
                // Errors are swallowed here; only the path and pen are disposed.
                if (path != null)
                    path.Dispose();
                if (pen != null)
                    pen.Dispose();
            }
            if (g != null)
            {
                cGraph.ReleaseGraphics();
            }
        }

        /// <summary>
        /// Same mapping as drawCurve, but j is an absolute column, not an offset.
        /// </summary>
        Point Precal_drawCurveSimple(int j, double a)
        {
            return new Point((int)(j * theVariable.Hx + theVariable.Dx), (int)(theVariable.Dy - ((a - theVariable.mini) * theVariable.Hy)));
        }
    }
}
