/*
 * Groups a variable with two integer range values, P and D, as one unit of work.
 */
using Ralralin.DocClasses.Variable_Classes;

namespace Ralralin.DocClasses.Graph_Classes
{
    public class VarJob
    {
        public CVariable var;
        public int P;
        public int D;

        public VarJob(CVariable var, int p, int d)
        {
            this.var = var;
            this.P = p;
            this.D = d;
        }
    }
}
