/*
 * Calibrates a video projector by estimating the eleven coefficients of a direct linear transform
 * (DLT) that maps 3D reference points to 2D image points, then uses them to project world points
 * to pixels. One Calibrate overload solves directly from a video panel's image points. The other
 * first needs RefPoints set and batches of targets pushed with PushTargets; it then tries every
 * allowed pairing of targets with reference points and keeps the best one. Each DltEstimation call
 * overwrites the shared L, P and succeeded, so whichever estimation ran last defines the current
 * projection. The coefficients and optical center are saved to and read back from XML.
 * CombinationBuilder supplies the pairings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualBasic;

namespace Ralralin.Document_Forms.ViewForms
{
    /// <summary>
    /// DLT calibration of a video projector
    /// </summary>
    public class VideoDltCalibator : VideoProjector, IVideoProjector
    {
        /// <summary>
        /// Each array pairs acquired point i with reference point comb[i]; PushTargets builds the
        /// arrays and Calibrate() scans them.
        /// </summary>
        private List<int[]> combinations;
        private List<PelneVex.Target> acquiredPoints;
        /// <summary>
        /// Scratch list holding the reference points reordered for the combination under test; it
        /// is reallocated on each Calibrate() call and refilled per combination.
        /// </summary>
        private List<NR4B.PointD> tmpRefPoints;
        private List<NR4B.PointD> refPoints;
        /// <summary>
        /// The L and CC names are older element names that are only read, with the older reader;
        /// the _Type names are both written and read.
        /// </summary>
        private static string XNameL = "LTerms";
        private static string L_Type = "DLT_Terms";
        private static string XNameCC = "OpticalCenter";
        private static string CC_Type = "Optical_Center";

        public static string VP_Type
        {
            get
            {
                return "DLT";
            }
        }

        // L parameter vector
        private NR4B.VectorD L;
        /// <summary>
        /// 3x4 matrix form of L: rows [L0..L3], [L4..L7], [L8 L9 L10 1]. It is rebuilt by every
        /// successful DltEstimation.
        /// </summary>
        public NR4B.MatrixD P;
        // optical center position
        private NR4B.VectorD C1;
        /// <summary>
        /// Distance that Calibrate() compares the optical center's norm against when choosing among
        /// combinations; both constructors default it to 3000.
        /// </summary>
        private double expectedDistToCamera;

        public VideoDltCalibator(int nuVideo)
                    : base(nuVideo)
        {
            combinations = new List<int[]>();
            expectedDistToCamera = 3000;
        }

        public VideoDltCalibator(int nuVideo, string cameraName)
                : base(nuVideo, cameraName)
        {
            combinations = new List<int[]>();
            expectedDistToCamera = 3000;
        }

        public override string TypeString
        {
            get { return VP_Type; }
        }

        /// <summary>
        /// 3d to 2d projection
        /// </summary>
        /// <param name="t3d"></param>
        /// <returns></returns>
        public override Point Project(float[] t3d)
        {
            // The denominator is multiplied by blobsMagnification, so the result is scaled down by
            // it; with magnification 2 the returned point is half the camera-pixel point that
            // ProjectToCam gives.
            double den = (L[8] * t3d[0] + L[9] * t3d[1] + L[10] * t3d[2] + 1) * this.blobsMagnification;
            return new Point((int)((L[0] * t3d[0] + L[1] * t3d[1] + L[2] * t3d[2] + L[3]) / den),
                                (int)((L[4] * t3d[0] + L[5] * t3d[1] + L[6] * t3d[2] + L[7]) / den));
        }

        /// <summary>
        /// 3d to 2d projection
        /// </summary>
        /// <param name="t3d"></param>
        /// <returns></returns>
        public override Point ProjectToCam(float[] t3d)
        {
            double den = (L[8] * t3d[0] + L[9] * t3d[1] + L[10] * t3d[2] + 1);
            return new Point((int)((L[0] * t3d[0] + L[1] * t3d[1] + L[2] * t3d[2] + L[3]) / den),
                                (int)((L[4] * t3d[0] + L[5] * t3d[1] + L[6] * t3d[2] + L[7]) / den));
        }

        /// <summary>
        /// Save calibration elements into an xml node
        /// </summary>
        /// <param name="writer">xml</param>
        protected override void SaveElements(System.Xml.XmlWriter writer)
        {
            // L parameter vector
            XmlUtilities.WriteElement(writer, L_Type, (double[])L, null);
            // optical center
            XmlUtilities.WriteElement(writer, CC_Type, (double[])C1, null);
        }

        /// <summary>
        /// Loads calibration elements into an xml element
        /// </summary>
        /// <param name="reader">xml</param>
        protected override bool LoadElements(XmlReader reader)
        {
            // Accepts both current and older element names; it returns false for any other element
            // and leaves that element unread.
            if (reader.Name.Equals(L_Type))
            {
                reader.MoveToContent();
                L = new NR4B.VectorD(XmlUtilities.ReadElementDoubleTab(reader));
                return true;
            }
            if (reader.Name.Equals(CC_Type))
            {
                reader.MoveToContent();
                C1 = new NR4B.VectorD(XmlUtilities.ReadElementDoubleTab(reader));
                return true;
            }
            if (reader.Name.Equals(XNameL))
            {
                reader.MoveToContent();
                L = new NR4B.VectorD(XmlUtilities.ReadElementDoubleTab_old(reader));
                return true;
            }
            if (reader.Name.Equals(XNameCC))
            {
                reader.MoveToContent();
                C1 = new NR4B.VectorD(XmlUtilities.ReadElementDoubleTab_old(reader));
                return true;
            }
            return false;
        }

        public override double RmsError
        {
            get { return rmsError; }
        }

        public override NR4B.VectorD OpticalCenter
        {
            get { return C1; }
        }

        public int CalibrationPointsCount
        {
            get { return acquiredPoints.Count; }
        }

        public double ExpectedDistToCamera
        {
            get { return expectedDistToCamera; }
            set { expectedDistToCamera = value; }
        }

        /// <summary>
        /// Save acquired calibration points 
        /// </summary>
        public void PushTargets(PelneVex.Target[] targets)
        {
            // refPoints must be set before this is called. A batch that would push the total past
            // the number of reference points is refused whole, and none of its targets is stored.
            if (acquiredPoints == null)
                acquiredPoints = new List<PelneVex.Target>(targets.Length);
            if (acquiredPoints.Count + targets.Length > refPoints.Count)
            {
                Utilities.ShowMessage(null, "Project is blank", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            foreach (PelneVex.Target t in targets)
                acquiredPoints.Add(t);

            // Extends each existing pairing with every ordering of the new batch, offset past the
            // earlier points. Batches of 2 then 2 give [0,1],[1,0] and then
            // [0,1,2,3],[0,1,3,2],[1,0,2,3],[1,0,3,2]. A target can therefore only be matched to
            // reference points of its own batch's block, and the count becomes old count × k!.
            CombinationBuilder cB = new CombinationBuilder(targets.Length);
            if (combinations.Count == 0)
            {
                combinations = cB.Combinations;
                return;
            }
            List<int[]> newCombinations = new List<int[]>();
            // This local length of the earlier pairings hides the field L inside this method.
            int L = combinations[0].Length;
            int[] tmp = new int[acquiredPoints.Count];
            foreach (int[] cc in combinations)
            {
                for (int i = 0; i < cc.Length; i++)
                    tmp[i] = cc[i];
                foreach (int[] dd in cB.Combinations)
                {
                    for (int i = 0; i < dd.Length; i++)
                        tmp[L + i] = dd[i] + L;
                    // tmp is reused for every entry, so each stored pairing has to be its own
                    // copy.
                    newCombinations.Add((int[])tmp.Clone());
                }
            }
            combinations = newCombinations;
        }

        public List<NR4B.PointD> RefPoints
        {
            set { refPoints = value; }
        }

        /// <summary>
        /// 3d to 2d projection
        /// </summary>
        /// <param name="t3d"></param>
        /// <returns></returns>
        public PointF Project(NR4B.PointD t3d)
        {
            double den = L[8] * t3d.X + L[9] * t3d.Y + L[10] * t3d.Z + 1;
            return new PointF((float)((L[0] * t3d.X + L[1] * t3d.Y + L[2] * t3d.Z + L[3]) / den),
                                (float)((L[4] * t3d.X + L[5] * t3d.Y + L[6] * t3d.Z + L[7]) / den));
        }

        public void Calibrate(IVideoPanel videoPanel, List<NR4B.PointD> refPoints, double expectedDistToCamera)
        {
            // With magnification set to 1, Project(float[]) gives unscaled pixels after this
            // calibration.
            blobsMagnification = 1;
            this.expectedDistToCamera = expectedDistToCamera;
            this.acquiredPoints = new List<PelneVex.Target>(videoPanel.CalibImagePoints.Count);
            int nb = 1;
            Size nativeVideoSize = videoPanel.NativeVideoSize;
            // Converts centered image coordinates with y up into pixel coordinates from the
            // top-left corner with y down; for a 640x480 video, (10, 20) becomes (330, 220).
            foreach (NR4B.PointD p in videoPanel.CalibImagePoints)
                acquiredPoints.Add(new PelneVex.Target(
                                    (int)p.X + nativeVideoSize.Width / 2,
                                    nativeVideoSize.Height / 2 - (int)p.Y,
                                    nb++, 0));
            DltEstimation(refPoints, acquiredPoints);
            // rmsError is only updated when the linear solve succeeded; otherwise it keeps its
            // earlier value.
            if (succeeded)
            {
                double rms = ComputeRms(refPoints);
                rmsError = rms;
            }
        }

        /// <summary>
        /// Search in the set of calibration points, the combination 
        /// leading to the best calibration
        /// </summary>
        public void Calibrate()
        {
            // Runs a full DLT estimation for every pairing, so the run time grows with the product
            // of the factorials of the batch sizes.
            int n = combinations.Count;
            tmpRefPoints = new List<NR4B.PointD>(refPoints.Count);
            for (int j = 0; j < refPoints.Count; j++)
                tmpRefPoints.Add(new NR4B.PointD(0, 0, 0));

            // 20 pixels serves both as the acceptance bound and as the starting best error, so the
            // first accepted combination only has to be under 10 or beat double.MaxValue on
            // distance.
            rmsError = 20;
            double dOpticalCenterBest = double.MaxValue;
            int bestCombination = -1;
            NR4B.VectorD bestL = null;
            NR4B.VectorD bestC1 = null;

            for (int i = 0; i < n; i++)
            {
                int[] comb = combinations[i];
                // Acquired point j is paired with reference point comb[j].
                for (int j = 0; j < refPoints.Count; j++)
                    tmpRefPoints[j] = refPoints[comb[j]];
                DltEstimation(tmpRefPoints, acquiredPoints);
                if (succeeded)
                {
                    double rms = ComputeRms(tmpRefPoints);
                    if (rms < 20)
                    {
                        ComputeOpticalCenter();
                        double dOpticalCenter = Math.Abs(C1.Norm() - this.expectedDistToCamera);
                        // A candidate replaces the best one if it halves the best error or lands
                        // nearer the expected distance, not only if it has the lowest error. With
                        // the best at rms 4 and distance 100, rms 1.5 at distance 300 wins, and so
                        // does rms 3 at distance 50.
                        if ((rms < 0.5 * rmsError) || (dOpticalCenter < dOpticalCenterBest))
                        {
                            rmsError = rms;
                            bestCombination = i;
                            dOpticalCenterBest = dOpticalCenter;
                            bestL = L.Copy();
                            bestC1 = C1.Copy();
                        }
                    }
                }
            }
            // If no combination is accepted, rmsError stays 20 and L, P and C1 keep the values of
            // the last estimation tried.
            succeeded = bestCombination >= 0;
            if (succeeded)
            {
                L = bestL;
                C1 = bestC1;
            }
        }

        /// <summary>
        /// DLT parameter estimation
        /// equations 1.25 & 1.26 in bookhttp://dream.inf.ed.ac.uk/courses/IDP/doc/HandbookOfPhotogrammetry.pdf
        /// </summary>
        private void DltEstimation(List<NR4B.PointD> C, List<PelneVex.Target> DD)
        {
            // Each point gives two linear equations from u = (L0X+L1Y+L2Z+L3)/(L8X+L9Y+L10Z+1),
            // with the denominator moved to the left: L0X+L1Y+L2Z+L3−uL8X−uL9Y−uL10Z = u, and the
            // same for v. Fewer than six points give fewer than the eleven equations needed.
            succeeded = false;
            NR4B.MatrixD A = new NR4B.MatrixD(DD.Count * 2, 11);
            NR4B.VectorD B = new NR4B.VectorD(DD.Count * 2);
            for (int i = 0, j = 0; i < DD.Count; i++)
            {
                A[j][0] = C[i].X;
                A[j][1] = C[i].Y;
                A[j][2] = C[i].Z;
                A[j][3] = 1;
                A[j][4] = 0;
                A[j][5] = 0;
                A[j][6] = 0;
                A[j][7] = 0;
                A[j][8] = -DD[i].x * C[i].X;
                A[j][9] = -DD[i].x * C[i].Y;
                A[j][10] = -DD[i].x * C[i].Z;
                B[j++] = DD[i].x;

                A[j][0] = 0;
                A[j][1] = 0;
                A[j][2] = 0;
                A[j][3] = 0;
                A[j][4] = C[i].X;
                A[j][5] = C[i].Y;
                A[j][6] = C[i].Z;
                A[j][7] = 1;
                A[j][8] = -DD[i].y * C[i].X;
                A[j][9] = -DD[i].y * C[i].Y;
                A[j][10] = -DD[i].y * C[i].Z;
                B[j++] = DD[i].y;
            }
            // Least squares through the normal equations (AᵀA)L = AᵀB. L starts as AᵀB, and after
            // Solve the code reads it as the coefficient vector.
            NR4B.MatrixD At = A.ATxA();
            L = A.ATxV(B);
            if (NR4B.LU.Solve(At, L))
            {
                // The projection matrix is only rebuilt when the solve reports success; on failure
                // P keeps its previous value.
                P = new NR4B.MatrixD(3, 4);
                for (int i = 0; i < 2; i++)
                    for (int j = 0; j < 4; j++)
                        P[i][j] = L[i * 4 + j];
                for (int j = 0; j < 3; j++)
                    P[2][j] = L[8 + j];
                P[2][3] = 1;
                succeeded = true;
            }
        }

        /// <summary>
        /// Optical center position in world coords
        /// </summary>
        private void ComputeOpticalCenter()
        {
            // M2,1
            NR4B.MatrixD M21 = P.GetSubMatrix(0, 0, 3, 3);
            // -T2,1
            NR4B.VectorD T21 = P.GetColumn(3);
            T21.Scale(-1);
            // The camera center satisfies P·[C;1] = 0, so M·C = −T. If this solve fails, C1 keeps
            // its previous value.
            if (NR4B.LU.Solve(M21, T21))
                C1 = T21;
        }

        /// <summary>
        /// Compute calibration error (pixel unit)
        /// </summary>
        /// <param name="coordRef"></param>
        /// <returns></returns>
        private double ComputeRms(List<NR4B.PointD> coordRef)
        {
            // Root mean square of the pixel distances between each acquired point and its
            // reference point reprojected by the current L. Errors (3,4) and (0,0) give sqrt(25/2)
            // ≈ 3.54.
            double errSq = 0;
            for (int i = 0; i < acquiredPoints.Count; i++)
            {
                PointF P = Project(coordRef[i]);
                double dx = acquiredPoints[i].x - P.X;
                double dy = acquiredPoints[i].y - P.Y;
                errSq += dx * dx + dy * dy;
            }
            // With no acquired points this divides 0 by 0 and returns NaN.
            errSq /= acquiredPoints.Count;
            return Math.Sqrt(errSq);
        }
    }

    /// <summary>
    /// list of all combinations of indexes of record.
    /// </summary>
    public class CombinationBuilder
    {
        /// <summary>
        /// Despite the name, this holds every ordering (permutation) of 0..count−1, so count!
        /// arrays; for 3 these are 012, 021, 102, 120, 201, 210 in that order.
        /// </summary>
        private List<int[]> combinations;
        private int[] curCombination;
        private bool[] used;
        private int count;

        public CombinationBuilder(int nbv)
        {
            combinations = new List<int[]>();
            count = nbv;
            used = new bool[count];
            for (int i = 0; i < count; i++)
                used[i] = false;
            curCombination = new int[count];
            // The whole list is built eagerly in the constructor.
            Build(0);
        }

        /// <summary>
        /// List of all combination
        /// array of indexes
        /// </summary>
        public List<int[]> Combinations
        {
            get { return combinations; }
        }

        /// <summary>
        /// Joins the indexes with no separator, so the pairing [1,0,2] gives "102".
        /// </summary>
        public string ToString(int nuCombi)
        {
            string chaine = combinations[nuCombi][0].ToString();
            for (int i = 1; i < count; i++)
                chaine += combinations[nuCombi][i].ToString();
            return chaine;
        }

        /// <summary>
        /// Fills position a with each still-unused index in turn and recurses to the next position.
        /// A copy of the array is stored when the last position is filled.
        /// </summary>
        private void Build(int a)
        {
            // GetNextFree moves i forward to the next unused index; when none is left it returns
            // count and the loop ends.
            for (int i = 0; (i < count) && ((i = GetNextFree(i)) < count); i++)
            {
                used[i] = true;
                curCombination[a] = i;
                if (a < (curCombination.Length - 1))
                    Build(a + 1);
                else
                {
                    int[] tmp = new int[count];
                    curCombination.CopyTo(tmp, 0);
                    combinations.Add(tmp);
                }
                // Freeing the index after the recursion returns lets later branches use it at
                // deeper positions.
                used[i] = false;
            }
        }

        private int GetNextFree(int i)
        {
            // Returns the first unused index at or after i, or used.Length when there is none.
            for (; (i < used.Length) && used[i]; i++) ;
            return i;
        }
    }
}
