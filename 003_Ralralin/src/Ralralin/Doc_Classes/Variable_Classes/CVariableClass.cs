/*
 * Holds one signal of a document and turns its raw samples into smoothed, differentiated and
 * transformed values for curves and measurements. Raw samples come from the virtual Calvar, or
 * from filteredValues once InitVar has run an FIR or IIR filter or an RMS pass; NewCalvar chooses
 * between the two. IN_SOMD loads a sliding window of samples into circularBuffer, M_SOM_D or
 * M_SOM_D_Left moves it by one sample, and C1_VAL fits a least-squares polynomial over the window,
 * evaluates it or a derivative, then applies the operand, the transform and the affine scaling.
 * The scaling passes and the searches for steps, crossings and peaks all follow that IN_SOMD,
 * C1_VAL, M_SOM_D order. Settings are saved to XML and read back from XML or from a binary CSaga
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using Ralralin.Pref;
using Ralralin.MathLib1;
using Ralralin.DocClasses.Graph_Classes;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NR4B;

namespace Ralralin.DocClasses.Variable_Classes
{
    public partial class CVariable
    {
        /// <summary>
        /// Same text as the element name that PutTo writes and that LoadFromXml is usually
        /// positioned on.
        /// </summary>
        public const string XmlElem_CVariable = "CVariable";
        /// <summary>
        /// Owning document; it supplies the sample period, frame rate and image count that every
        /// index conversion and window bound here depends on, and it receives SetChanged(true).
        /// </summary>
        public CDocument thisDoc;
        /// <summary>
        /// Type code read by the instance GetTypeName: code 19 maps to the last gVarType entry, any
        /// other code to entry itsType − 1.
        /// </summary>
        protected int itsType;
        /// <summary>
        /// Binary format version, set by GetaVariable before GetFrom, which uses it to decide which
        /// optional fields the stream contains.
        /// </summary>
        protected int version;
        /// <summary>
        /// Resource keys passed to Utilities.GetString to obtain a displayable type name; filled
        /// once by the static constructor.
        /// </summary>
        public static string[] gVarType;
        /// <summary>
        /// First editor registered through SetInEdit; kept until the edit count drops back to zero.
        /// </summary>
        private object itsEditor;
        /// <summary>
        /// Variable this one was last filled from by Copy(CVariable).
        /// </summary>
        protected CVariable srcVar;
        /// <summary>
        /// Curve kept for this variable through the AutoShowCurve property; nothing here reads it
        /// otherwise.
        /// </summary>
        private CCurve autoShowCurve;
        /// <summary>
        /// Listeners raised by Broadcast_ObjectChange with this variable, a reason code and extra
        /// information.
        /// </summary>
        public Handler_ObjectChange ObjectChange;

        // generic caracteristics

        protected bool loaded;				// engistered
        /// <summary>
        /// IsAnalog and IsDaqVar both report this flag in the base class.
        /// </summary>
        protected bool AnalogVar;			// Is an analog variable
        protected bool AngleVar;			// Is an angle variable
        /// <summary>
        /// Together with AngleVar, switches both fix_ech overloads to the 15-degree grid instead of
        /// power-of-ten steps.
        /// </summary>
        protected bool dgUnit;				// Angle in degree unit
        /// <summary>
        /// Makes the next C5_VAL reload the whole window with IN_SOMD instead of sliding it; set by
        /// InitVar and cleared by C5_VAL.
        /// </summary>
        protected bool firstComputation;
        protected bool selected;			// to select or not in the file (ExportData)
        /// <summary>
        /// ComputeValue maps -1 to a running integral, 0 to the fitted value and 1 to 3 to
        /// successive derivatives; any other order yields 0. GetUnitName adds matching marks to the
        /// unit.
        /// </summary>
        protected int vva;						// Derivative order
        protected string Name;				// Var Name
        /// <summary>
        /// GetUnitName appends derivative marks to this text; when it is null the unit is shown as
        /// Custom.
        /// </summary>
        protected string unit;				// Var Unit
        /// <summary>
        /// Degree of the fitted polynomial; 0 gives a one-sample window, so values pass through
        /// without smoothing.
        /// </summary>
        protected int degre;					// Min smoothing
        /// <summary>
        /// Requested width; InitVar turns it into an odd window length no smaller than the smallest
        /// odd number at or above degre + 1.
        /// </summary>
        protected int mu;							// Symetric smoothing
        /// <summary>
        /// Number of sample periods since Integrate last took a valid value; 0 means integration
        /// has not started.
        /// </summary>
        protected int dT_count = 0;

        /// <summary>
        /// <para>Type of filter used.</para>
        /// </summary>
        private FilterSpecs filterSpecs;
        /// <summary>
        /// <para>Array of values if a filter has been used.</para>
        /// </summary>
        private float[] filteredValues = null;
        /// <summary>
        /// <para>True if a filter on negative values has been used.</para>
        /// </summary>
        private bool arFiltering = true;
        /// <summary>
        /// <para>True if RMS values must be computed rather than absolute values.</para>
        /// </summary>
        private bool rmsWanted = false;

        /// <summary>
        /// <para>Parameters of the transformation to apply on data - </para>
        /// <para>useful when comparing data having different magnitudes or dimensions</para>
        /// </summary>
        private TransformRec transformRec;

        /// <summary>
        /// In some cases (computation of a step from a moving average for example) all the values of the variable
        /// must be computed at once rathern than computed on the fly while doing separate linear regressions at each
        /// step or at each time interval.
        /// </summary>
        protected bool mustComputeAllPoints;

        #region scale
        /// <summary>
        /// When false, both fix_ech overloads start from YMinimum, YMaximum and YGraduation instead
        /// of computing a scale from the data.
        /// </summary>
        public bool YAutomatic;
        /// <summary>
        /// Kept for the time axis and exchanged through VarTimeScale and the XML and binary
        /// formats.
        /// </summary>
        public bool XAutomatic;
        /// <summary>
        /// Manual Y bounds and step; fix_ech widens the manual bounds by whole YGraduation steps
        /// until the data fit, and the label-fitting fix_ech overwrites YGraduation in automatic
        /// mode.
        /// </summary>
        public double YMinimum = 0.0f, YMaximum = 0.0f, YGraduation = 0.0f;
        public int XGraduation = 0;
        /// <summary>
        /// Axis-crossing settings copied by SetSameScalesAs and carried by VarScale, VarTimeScale
        /// and both file formats.
        /// </summary>
        public short YCrossMethod = 0, XCrossMethod = 0;
        public double XCrossYAt = 0.0f, YCrossXAt = 0.0f;
        /// <summary>
        /// Drawing colour, black by default, saved with the variable.
        /// </summary>
        public Color CurveColor;
        /// <summary>
        /// Line width in the unit the drawing code uses; 1 by default.
        /// </summary>
        protected int CurveThickness;
        #endregion

        /// <summary>
        /// Value dirty had before the last SetChanged call, so ToggleChanged can put it back.
        /// </summary>
        protected bool wasDirty = false;

        // in use caracteristics

        protected CDataAccess itsDataAccess;
        /// <summary>
        /// SetUpUse keeps it at zero or above and calls CleanUp when it reaches zero; InitVar only
        /// rebuilds the window while it is zero or dirty is set.
        /// </summary>
        protected int inUse;								// Use count
        protected int inEdit;								// Edit count
        /// <summary>
        /// Forces InitVar to rebuild even while the variable is in use; InitVar clears it once
        /// rebuilt.
        /// </summary>
        protected bool dirty;								// Has changed
        /// <summary>
        /// Slot s holds the sample whose absolute index leaves remainder s when divided by
        /// nbRegValues, so sliding the window rewrites a single slot; NaN marks a missing sample.
        /// </summary>
        private double[] circularBuffer;			// circular buffer for polynome computation
        /// <summary>
        /// Highest power first: polyCoefs[0] multiplies x raised to degre and polyCoefs[degre] is
        /// the constant term.
        /// </summary>
        private double[] polyCoefs;				// Result of polynomes computation
        /// <summary>
        /// Row i holds i to the powers degre down to 0 for window position i; built once by InitVar
        /// and copied row by row into the fit matrix for each valid sample.
        /// </summary>
        private MatrixD coefMatrix;					// Matrix of coef for polynomes computation

        /// <summary>
        /// Working range: g_ech1 sets it from the data, g_ech3 and fix_ech widen it into a drawable
        /// scale, and SetVariation copies it from another variable.
        /// </summary>
        public double mini = 0.0f;					// min of variable
        public double maxi = 0.0f;					// max of variable

        /// <summary>
        /// Reset by prepvar, InitVar, g_ech1 and, through ResetSums, by IN_SOMD; both INTEGRE and
        /// Integrate add into it.
        /// </summary>
        private double integralSum = 0.0f;			// key frame relative variable for "INTEGRE" function
        private double dblIntegralSum = 0.0f;			// key frame relative variable for the double integral transform
        /// <summary>
        /// Last integrand value minus V0, used as the left side of the next trapezoid.
        /// </summary>
        private double lastIntegralValue = 0.0f;			// last value used by the integral transform
        /// <summary>
        /// Last running integral, used as the left side of the next trapezoid of the double
        /// integral.
        /// </summary>
        private double lastDblIntegralValue = 0.0f;			// last value used by the double integral transform
        /// <summary>
        /// Data range saved by g_ech1 and g_ech3; the label-fitting fix_ech restarts from it so
        /// repeated calls do not compound their widening.
        /// </summary>
        private double scaleMin = 0.0f;			// min scale of variable
        private double scaleMax = 0.0f;			// max scale of variable
        /// <summary>
        /// g_ech1 seeds it with D + 1, outside the scanned range, so it stays out of range when no
        /// valid sample is found.
        /// </summary>
        private int minIndex = 0;						// date (en fait, indice dans le tableau de valeur) d'aappar du min
        /// <summary>
        /// g_ech1 seeds it with P − 1 for the same reason as minIndex.
        /// </summary>
        private int maxIndex = 0;						// date (en fait, indice dans le tableau de valeur) d'aappar du max

        // for aligne images

        /// <summary>
        /// <para>Number of milliseconds by window on x axis.</para>
        /// </summary>
        public double Hx = 0.0f;
        /// <summary>
        /// Vertical scale stored together with Hx, Dx and Dy by set_ech.
        /// </summary>
        public double Hy = 0.0f;
        /// <summary>
        /// Horizontal drawing offset taken from the Point given to set_ech.
        /// </summary>
        public int Dx = 0;
        /// <summary>
        /// Vertical drawing offset taken from the Point given to set_ech.
        /// </summary>
        public int Dy = 0;

        // variables d'user for prepvar (d'user des sommation d'valeurs, ET de savoir si on a prepare d'autres variables)

        private int nbRegValues;			// number of values used in polynome regression
        /// <summary>
        /// Equal to (nbRegValues − 1) / 2, so the window always spans 2·halfWidth + 1 samples.
        /// </summary>
        private int halfWidth;			// number of values before and after current frame
        private int nbCoefs;			// degre of polynome coefficient +1
        /// <summary>
        /// Count of non-NaN slots in circularBuffer, kept current by IN_SOMD, M_SOM_D, M_SOM_D_Left
        /// and C6_VAL; C1_VAL returns NaN when it is below nbCoefs + 1 for a fitted polynomial, or
        /// zero when degre is 0.
        /// </summary>
        private int nbValidValues;			// Number of values used in regression in loaded portion circular buffer
        /// <summary>
        /// -1 before the first C6_VAL sample; afterwards the number of streamed samples minus one,
        /// whose remainder by nbRegValues gives the slot written last.
        /// </summary>
        private int dynamicIndex;		// for dynamic mode
        /// <summary>
        /// <para>True once a first transition has been found while computing a cadence.</para>
        /// </summary>
        private bool transitionFound = false;
        /// <summary>
        /// true if last value was superior to threshold
        /// </summary>
        private bool aboveThreshold = false;	// true if last value was superior to threshold
        /// <summary>
        /// Upward crossings counted by CadenceUp since the last marked transition; reaching V0
        /// marks a new one and restarts the count.
        /// </summary>
        private int transitionCount;
        /// <summary>
        /// Last cadence computed, 1000 divided by the time between the two latest marks; it stays 0
        /// until two marks exist.
        /// </summary>
        private double rate;				// rate
        /// <summary>
        /// Sample index of the latest marked transition, the start of the next cadence interval.
        /// </summary>
        private int lastTransitionIndex;						// last index of transition

        /// <summary>
        /// When set, IN_SOMD and M_SOM_D return at once and C1_VAL reads values straight from this
        /// array.
        /// </summary>
        private double[] dataArray = null; // complete pre-loaded array of values

        #region Variable

        /// <summary>
        /// Fills the table of 24 type-name keys before any instance is created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CVariable()
        {
            gVarType = new string[] {
                "VarType01", "VarType02", "VarType03", "VarType04", "VarType05", "VarType06",
                "VarType07", "VarType08", "VarType09", "VarType10", "VarType11", "VarType12",
                "VarType13", "VarType14", "VarType15", "VarType16", "VarType17", "VarType18",
                "VarType19", "VarType20", "VarType21", "VarType22", "VarType23", "VarType24" };
        }

        /// <summary>
        /// <para>Creates a variable attached to the given document.</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CVariable(CDocument theDoc)
        {
            thisDoc = theDoc;
            loaded = false;
            AnalogVar = AngleVar = dgUnit = false;
            filteredValues = null;
            // Filtering starts with whatever specification GetDefaultFilter returns;
            // FilterActivated and InitVar read its type.
            filterSpecs = CMkFilter.GetDefaultFilter();
            rmsWanted = false;
            // Smoothing degree and width come from the user preferences at creation time.
            degre = Preferences.Variables.gSmoothDegrePref;
            mu = Preferences.Variables.gSmoothWidthPref;
            vva = 0;
            // Identity operand and no transform, so only the offset, facteur and diviseur of this
            // record act on computed values.
            transformRec = new TransformRec(kOpOnVar.Equal, kTransformOp.None);

            YAutomatic = true;
            XAutomatic = true;
            XCrossMethod = YCrossMethod = 0;
            CurveColor = Color.FromKnownColor(KnownColor.Black);
            CurveThickness = 1;
            Name = "Variable";
            inUse = 0;
            inEdit = 0;
            dirty = wasDirty = false;
            // The buffers stay null until InitVar sizes them; C1_VAL and every search need InitVar
            // to have run first.
            circularBuffer = polyCoefs = null;
            mustComputeAllPoints = false;
            // -1 tells C6_VAL that streaming has not started, so its first sample resets the sums.
            dynamicIndex = -1;
        }

        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual CVariable Copy()
        {
            return null;
        }

        /// <summary>
        /// Takes the settings, ranges and window geometry of aVariable, but the use count is reset
        /// to 0 and the smoothing buffers are nulled, so the next InitVar rebuilds them for the
        /// copy. filteredValues receives the same array reference, so both variables read one set
        /// of filtered samples until either replaces it. The edit count and editor are left as they
        /// were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Copy(CVariable aVariable)
        {
            thisDoc = aVariable.thisDoc;
            itsType = aVariable.itsType;
            version = aVariable.version;
            loaded = aVariable.loaded;
            AnalogVar = aVariable.AnalogVar;
            AngleVar = aVariable.AngleVar;
            dgUnit = aVariable.dgUnit;
            firstComputation = aVariable.firstComputation;
            Name = string.Copy(aVariable.Name);
            SetSamePreProcessSpecAs(aVariable);
            filteredValues = aVariable.filteredValues;
            SetSameGenCaractAs(aVariable);
            SetSameScalesAs(aVariable);
            unit = aVariable.unit == null ? null : string.Copy(aVariable.unit);
            dT_count = aVariable.dT_count;
            mustComputeAllPoints = aVariable.mustComputeAllPoints;
            // Starting unused makes InitVar's inUse == 0 test rebuild the copy's window.
            inUse = 0;
            dirty = aVariable.dirty;
            circularBuffer = null;
            polyCoefs = null;
            mini = aVariable.mini;
            maxi = aVariable.maxi;
            // The running integrals restart at zero while the last integrated values are carried
            // over from the source.
            integralSum = 0.0f;
            dblIntegralSum = 0.0f;
            lastIntegralValue = aVariable.lastIntegralValue;
            lastDblIntegralValue = aVariable.lastDblIntegralValue;
            scaleMin = aVariable.scaleMin;
            scaleMax = aVariable.scaleMax;
            minIndex = aVariable.minIndex;
            maxIndex = aVariable.maxIndex;
            Hx = aVariable.Hx;
            Hy = aVariable.Hy;
            Dx = aVariable.Dx;
            Dy = aVariable.Dy;
            nbRegValues = aVariable.nbRegValues;
            halfWidth = aVariable.halfWidth;
            nbCoefs = aVariable.nbCoefs;
            nbValidValues = aVariable.nbValidValues;
            dynamicIndex = aVariable.dynamicIndex;
            selected = aVariable.Selected;

            // Remembers the source so it can be reached after copying.
            srcVar = aVariable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Merge(CVariable aVariable)
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnNewDataCaptured()
        {
        }

        /// <summary>
        /// Copies only user settings (filter, RMS, smoothing, transform, scales and unit) and
        /// leaves data, ranges and working state alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void CopyGeneralParam(CVariable aVariable)
        {
            SetSamePreProcessSpecAs(aVariable);
            SetSameGenCaractAs(aVariable);
            SetSameScalesAs(aVariable);
            unit = aVariable.unit == null ? null : string.Copy(aVariable.unit);
        }

        /// <summary>
        /// The preprocessing settings InitVar consults: filter specification, the backward pass
        /// flag and the RMS request.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSamePreProcessSpecAs(CVariable aVariable)
        {
            filterSpecs = aVariable.filterSpecs;
            arFiltering = aVariable.ARFiltering;
            rmsWanted = aVariable.rmsWanted;
        }

        /// <summary>
        /// The smoothing and transform settings that ComputeValue and InitVar read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSameGenCaractAs(CVariable aVariable)
        {
            vva = aVariable.vva;
            degre = aVariable.degre;
            mu = aVariable.mu;
            transformRec = aVariable.transformRec;
        }

        /// <summary>
        /// Copies both axis settings plus crossing settings, colour and thickness.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSameScalesAs(CVariable aVariable)
        {
            SetSameXScaleAs(aVariable);
            SetSameYScaleAs(aVariable);
            XCrossMethod = aVariable.XCrossMethod;
            XCrossYAt = aVariable.XCrossYAt;
            YCrossMethod = aVariable.YCrossMethod;
            YCrossXAt = aVariable.YCrossXAt;
            CurveColor = aVariable.CurveColor;
            CurveThickness = aVariable.CurveThickness;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSameXScaleAs(CVariable aVariable)
        {
            XAutomatic = aVariable.XAutomatic;
            XGraduation = aVariable.XGraduation;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSameYScaleAs(CVariable aVariable)
        {
            YAutomatic = aVariable.YAutomatic;
            YMinimum = aVariable.YMinimum;
            YMaximum = aVariable.YMaximum;
            YGraduation = aVariable.YGraduation;
        }
        /// <summary>
        /// Listeners are told first, then filteredValues is dropped; until InitVar runs again
        /// NewCalvar falls back to raw Calvar values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Broadcast_ObjectChange(int reason, object info)
        {
            if(ObjectChange!=null)
                ObjectChange(this, reason, info);	// tell other curves using this variable about it

            filteredValues = null;
        }

        /// <summary>
        /// Only true is forwarded to the document, so clearing a variable never clears the
        /// document's flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetChanged(bool hasChanged)
        {
            wasDirty = dirty;
            dirty = hasChanged;
            if (hasChanged)
                thisDoc.SetChanged(hasChanged);
        }
        /// <summary>
        /// Swaps dirty with its previous value: after SetChanged(true) from clean, a toggle gives
        /// dirty false and wasDirty true, and a second toggle gives dirty true again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToggleChanged()
        {
            SetChanged(wasDirty);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetChanged() { return dirty; }
        public string VarName { [MethodImpl(MethodImplOptions.NoInlining)] get { return Name; } [MethodImpl(MethodImplOptions.NoInlining)] set { Name = value; } }
        public string VarType { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetTypeName(); } }
        public string VarUnit { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetUnitName(); } }
        public bool Selected { [MethodImpl(MethodImplOptions.NoInlining)] get { return selected; } [MethodImpl(MethodImplOptions.NoInlining)] set { selected = value; } }
        public bool FilterActivated { [MethodImpl(MethodImplOptions.NoInlining)] get { return (filterSpecs.filterType != MkFilterType.Aucun); } }
        public bool ARFiltering
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return arFiltering;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                arFiltering = value;
            }
        }
        public CCurve AutoShowCurve { [MethodImpl(MethodImplOptions.NoInlining)] get { return autoShowCurve; } [MethodImpl(MethodImplOptions.NoInlining)] set { autoShowCurve = value; } }
        /// <summary>
        /// The base variable always reports itself ready.
        /// </summary>
        public virtual bool Ready { [MethodImpl(MethodImplOptions.NoInlining)] get { return true; } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsMarkerVar() { return false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsAngleVar() { return AngleVar; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsAnalog() { return AnalogVar; }
        /// <summary>
        /// In the base class a variable counts as DAQ exactly when it is analog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsDaqVar() { return AnalogVar; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsRadioVar() { return false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsMicrostrainVar() { return false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsForcePlateVar() { return false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsImportedVar() { return false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsCombinedVar() { return false;}

        #endregion

        #region time variable

        /// <summary>
        /// The document frame rate, truncated to an integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int GetMinFrequencyUsed()
        {
            return (int)thisDoc.FrameRate;
        }

        /// <summary>
        /// Inverts the period of one sample and rounds: a period of 4 gives 1000 / 4 + 0.5 = 250.5,
        /// truncated to 250.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int GetFrequency()
        {
            return (int)(1000.0 / cEchTim(1.0) + 0.5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual double GetPeriod()
        {
            return cEchTim(1.0);
        }

        /// <summary>
        /// <para>Used for variables like accelerations that contain 3 values for each frame - x, y, z.</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int NbEc2Im() { return 1; }
        /// <summary>
        /// <para>Used for variables like accelerations that contain 3 values for each frame - x, y, z.</para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual double dNbEc2Im() { return 1.0; }
        /// <summary>
        /// In the base class image and sample numbers coincide.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int NuEchIm(int Im) { return Im; }
        /// <summary>
        /// Truncates toward zero: a time of 39 with a period of 10 gives sample 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int cTimEch(double temps) { return (int)(temps / thisDoc.GetPeriod()); }
        /// <summary>
        /// Accepts fractional sample positions, which the crossing finders pass when converting
        /// interpolated positions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual double cEchTim(double Ech) { return Ech * thisDoc.GetPeriod(); }
        /// <summary>
        /// With one sample per image this returns the same number; a larger dNbEc2Im divides it
        /// down.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int cEchIm(int Ech) { return (int)(Ech / dNbEc2Im()); }

        #endregion

        #region Properties

        /// <summary>
        /// <para>Returns the name of the Name property.</para>
        /// </summary>
        /// <returns>Returns the name of the Name property.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNameProperty() { return "VarName"; }

        /// <summary>
        /// <para>Returns the variable name.</para>
        /// </summary>
        /// <returns>Variable name.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() { return Name; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string GetName() { return Name; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetName(string aName) { Name = aName; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Color GetColor() { return CurveColor; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetColor(Color aColor) { CurveColor = aColor; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetCurveThickness() { return CurveThickness; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCurveThickness(int thickness)
        {
            CurveThickness = thickness;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDegre() { return degre; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDegre(int aDegre) { degre = aDegre; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetWidth() { return mu; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetWidth(int aWidth) { mu = aWidth; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPolynome(int theDegre, int theMu)
        {
            degre = theDegre;
            mu = theMu;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDerivative() { return vva; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDerivative(int theDerivOrder) { vva = theDerivOrder; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTypeName()
        {
            // itsType is expected between 1 and 24; code 19 maps to the last of the 24 keys and
            // every other code to itsType − 1.
            int i = (this.itsType == 19 ? gVarType.Length - 1 : this.itsType - 1);
            return Utilities.GetString(CategoryMess.Info, gVarType[i]);
        }

        /// <summary>
        /// <para>type of variable</para>
        /// </summary>
        /// <returns>Variable type.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTypeName(int type)
        {
            // Unlike the instance overload, type is a 0-based index; when no localized string is
            // found the raw key is returned.
            string local = Utilities.GetString(CategoryMess.Info, CVariable.gVarType[type]);
            if (local == null)
                return CVariable.gVarType[type];
            else
                return (local);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetVarType() { return itsType; }

        /// <summary>
        /// <para>Return a string representation of the variable unit.</para>
        /// </summary>
        /// <returns>A string representation of the variable unit.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string GetUnitBaseName() { return this.unit; }

        /// <summary>
        /// <para>Return a string representation of the variable unit.</para>
        /// </summary>
        /// <returns>A string representation of the variable unit.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string GetUnitName()
        {
            // Appends one prime per derivative order and _t for the integral: unit mm with vva 2
            // gives mm''. A null base unit gives Custom with no marks.
            string local;
            if ((local = this.GetUnitBaseName()) != null)
            {
                switch (vva)
                {
                    case 1: local += "'"; break;									// s:speed - m:millimeter, degre:angle
                    case 2: local += "''"; break;								// s:acceleration - m:millimeter, degre:angle
                    case 3: local += "'''"; break;								// s:jerk - m:millimeter, degre:angle
                    case -1: local += "_t"; break;								// posture - m:millimeter, degre:angle, s:impulsion
                    default: break;
                }
            }
            else
            {
                local = "Custom";
            }
            return local;
        }
        #endregion

        #region Scale

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetTransformRec(out TransformRec aTransformRec) { aTransformRec = transformRec; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTransformRec(TransformRec aTransformRec) { transformRec = aTransformRec; }
        /// <summary>
        /// VarScale carries the Y-axis settings plus XCrossMethod and XCrossYAt; their time-axis
        /// counterparts travel in VarTimeScale.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetScale(out VarScale aVarScale)
        {
            aVarScale.YAutomatic = YAutomatic;
            aVarScale.YMinimum = YMinimum;
            aVarScale.YMaximum = YMaximum;
            aVarScale.YGraduation = YGraduation;
            aVarScale.XCrossMethod = XCrossMethod;
            aVarScale.XCrossYAt = XCrossYAt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetScale(VarScale aVarScale)
        {
            YAutomatic = aVarScale.YAutomatic;
            YMinimum = aVarScale.YMinimum;
            YMaximum = aVarScale.YMaximum;
            YGraduation = aVarScale.YGraduation;
            XCrossMethod = aVarScale.XCrossMethod;
            XCrossYAt = aVarScale.XCrossYAt;
        }
        /// <summary>
        /// Time-axis settings plus YCrossMethod and YCrossXAt, the counterpart of GetScale.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetTimeScale(out VarTimeScale aVarTimeScale)
        {
            aVarTimeScale.XAutomatic = XAutomatic;
            aVarTimeScale.XGraduation = XGraduation;
            aVarTimeScale.YCrossMethod = YCrossMethod;
            aVarTimeScale.YCrossXAt = YCrossXAt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTimeScale(VarTimeScale aVarTimeScale)
        {
            XAutomatic = aVarTimeScale.XAutomatic;
            XGraduation = aVarTimeScale.XGraduation;
            YCrossMethod = aVarTimeScale.YCrossMethod;
            YCrossXAt = aVarTimeScale.YCrossXAt;
        }
        #endregion

        #region Use
        /// <summary>
        /// Sum of use and edit counts; non-zero means something still holds the variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int IsVariableInUse() { return inUse + inEdit; }
        /// <summary>
        /// A release never takes the count below zero, and only the step down to zero calls
        /// CleanUp, which drops the filtered samples; extra releases are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetUpUse(bool in_use) { if (!in_use) { if (0 < inUse) { inUse--; if (0 == inUse) CleanUp(); } } else inUse++; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void CleanUp() { filteredValues = null; }
        /// <summary>
        /// A non-null editor increments the count, only the first one being kept in itsEditor; null
        /// decrements and, at zero or below, clears the editor and clamps the count at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetInEdit(object editor) { if (editor != null) { if (itsEditor == null) itsEditor = editor; inEdit++; } else { inEdit--; if (inEdit <= 0) { itsEditor = null; inEdit = 0; } } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual object GetItsEditor() { return itsEditor; }

        #endregion

        #region Math

        /// <summary>
        /// First scaling pass over samples P to D inclusive: it resets the integration state so
        /// integral transforms start from zero at P, then walks the window with IN_SOMD, C1_VAL and
        /// M_SOM_D, keeping the extreme non-NaN values and their indices. The result is also stored
        /// in scaleMin and scaleMax for fix_ech.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void g_ech1(int P, int D)		// 1ere passd'user pour scaling
        {
            integralSum = dblIntegralSum = lastIntegralValue = lastDblIntegralValue = 0.0f;
            dT_count = 0;

            minIndex = D + 1;	//la valeur minimale ne sera jaamais >= a D+1
            maxIndex = P - 1;	//la valeur maximale ne sera jaamais <= a D-1

            // Starting from the opposite extremes lets the first valid value set both bounds; if
            // none is valid they stay there and g_ech3 detects it.
            mini = double.MaxValue;
            maxi = double.MinValue;

            IN_SOMD(P);
            for (int i = P; i <= D; ++i)
            {
                double newVal = C1_VAL(i);

                UpdateMinMax(newVal, i);

                // Sliding after each read keeps the window centred on the next index.
                M_SOM_D(i);
            }
            scaleMin = mini;
            scaleMax = maxi;
        }

        /// <summary>
        /// NaN values are skipped; equal values keep the earlier index because both comparisons are
        /// strict.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateMinMax(double value, int currentSample)
        {
            if (!double.IsNaN(value))
            {
                if (value > maxi)
                {
                    maxi = value;
                    maxIndex = currentSample;
                }
                if (value < mini)
                {
                    mini = value;
                    minIndex = currentSample;
                }
            }
        }

        /// <summary>
        /// Turns degenerate ranges into drawable ones: no valid data, or a range of exactly 0 to 0,
        /// becomes 0 to 1, and a flat signal is widened by 1% of its magnitude on each side, so 5
        /// to 5 becomes 4.95 to 5.05. The repaired range is saved and its span returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double g_ech3()		// 3eme passd'user pour scaling
        {
            if (maxi == double.MinValue && mini == double.MaxValue) { maxi = 1.0; mini = 0.0; }
            if (maxi == 0.0 && mini == 0.0)
            { maxi = 1.0; mini = 0.0; }
            else if (maxi == mini)
            {
                // A flat signal at 0 is caught by the previous test, so this widening always
                // changes the range.
                maxi += Math.Abs(maxi * 0.01);
                mini -= Math.Abs(mini * 0.01);
            }

            scaleMin = mini;
            scaleMax = maxi;

            return maxi - mini;
        }

        /// <summary>
        /// Lets a curve share another variable's range; null keeps this variable's range and just
        /// returns its span.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double SetVariation(CVariable aVariable)
        {
            if (aVariable == null) return maxi - mini;
            mini = aVariable.mini;
            maxi = aVariable.maxi;
            return maxi - mini;
        }


        /// <summary>
        /// Turns the data range into a Y scale for curveZone: manual mode extends the user bounds,
        /// degree angles snap to 15 degrees, and otherwise a power-of-ten step is chosen and
        /// enlarged until the graduation labels, one font height each, fit the zone; YGraduation
        /// receives the step in that last case. With AutoScaleFull set for a non-angle variable the
        /// data range is returned as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double fix_ech(Rectangle curveZone, SizeF gradFontSize)
        {
            double epsilon, value;
            int j, nbgrad;

            // Restarting from the saved data range makes the result independent of earlier calls
            // that widened mini and maxi.
            mini = scaleMin;
            maxi = scaleMax;

            // YGraduation must be positive here, since the loops move the user bounds by whole
            // steps until they enclose the data: YMinimum 0, step 10 and mini -23 give 0, -10,
            // -20, then -30.
            if (!YAutomatic)
            {
                value = YMinimum;
                while (value > mini) value -= YGraduation;
                mini = value;
                value = YMaximum;
                while (value < maxi) value += YGraduation;
                maxi = value;
                return maxi - mini;
            }

            // Degree angles use a 15-degree grid starting at -270: mini -37 stops the first loop
            // at -30, so mini becomes -45, and the second loop runs on to 90 for maxi 82. A mini
            // already on the grid still gets one extra step below it.
            if (AngleVar == true && dgUnit == true)	// autoscaling si variable d'angle en degre
            {
                for (value = -270.0; value < mini; value += 15.0) ;
                mini = value - 15.0;
                for (; value < maxi; value += 15.0) ;
                maxi = value;
            }
            else if (!Preferences.Variables.AutoScaleFull)
            {
                nbgrad = kGraduations.NbGrad_Y;

                // A range crossing zero takes its step from the power of ten of its larger side; a
                // one-signed range takes it from the span.
                if (mini < 0.0 && maxi > 0.0)
                {
                    if (Math.Abs(mini) > maxi)
                    {
                        // Example mini -47, maxi 3: the step is 10, the bounds become -50 and 10,
                        // and 6 steps remain; if nbgrad is larger the step shrinks to ceil(4.7)·10
                        // / nbgrad, such as 50 / 8 = 6.25 for nbgrad 8.
                        epsilon = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Abs(mini))));
                        maxi = Math.Ceiling(maxi / epsilon) * epsilon;
                        mini = Math.Floor(mini / epsilon) * epsilon;
                        if ((maxi - mini) / epsilon < nbgrad)
                        {
                            epsilon = Math.Ceiling(Math.Abs(mini) / epsilon) * epsilon / nbgrad;
                        }
                    }
                    else
                    {
                        epsilon = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Abs(maxi))));
                        maxi = Math.Ceiling(maxi / epsilon) * epsilon;
                        mini = Math.Floor(mini / epsilon) * epsilon;
                        if ((maxi - mini) / epsilon < nbgrad)
                        {
                            epsilon = Math.Ceiling(maxi / epsilon) * epsilon / nbgrad;
                        }
                    }
                }
                else
                {
                    // Example 12 to 87: the span 75 gives a step of 10 and bounds 10 to 90, that
                    // is 8 steps.
                    epsilon = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Abs(maxi - mini))));
                    maxi = Math.Ceiling(maxi / epsilon) * epsilon;
                    mini = Math.Floor(mini / epsilon) * epsilon;
                    if ((maxi - mini) / epsilon < nbgrad)
                    {
                        epsilon = Math.Ceiling((maxi - mini) / epsilon) * epsilon / nbgrad;
                    }
                }

                // Labels needed: one per step plus one, each one font height tall; if they reach
                // or exceed the zone height the step has to grow.
                int nbValueOccupy = (int)Math.Ceiling((maxi - mini) / epsilon);
                float heigthGradeTextf = (float)(gradFontSize.Height * 1.0F);
                int heightInPixelOfCurveText = (int)((nbValueOccupy + 1) * heigthGradeTextf);

                if (heightInPixelOfCurveText >= curveZone.Height)
                {
                    // C'est pas passe du premier coup
                    double ecartMin = double.MaxValue;
                    double save_epsilon;
                    int ok;
                    int regul = 0;

                    // Tries multiples of 2 to 9 times the base step. The first pass keeps the
                    // candidate with the most labels that still fits the zone; only if none
                    // qualifies does a second pass keep the candidate with the fewest labels.
                    // Every candidate must keep at least nbgrad labels, need less height than the
                    // base step and not cover more than the best span so far.
                    do
                    {
                        ok = 10;
                        j = 2;

                        double test_ep = epsilon;
                        save_epsilon = epsilon;
                        int nbMesSaved = 0;
                        int ecartSaved = int.MaxValue;

                        do
                        {
                            test_ep += epsilon;
                            // Rounding to 2·|log10 epsilon| decimals removes the drift of repeated
                            // addition: for a step of 0.1 the sum is compared at 2 decimals.
                            test_ep = (double)Math.Round((decimal)test_ep, (int)(2.0 * Math.Abs(Math.Log10(epsilon))));
                            // Number of steps between mini rounded down and maxi rounded up to the
                            // candidate step.
                            nbValueOccupy = (int)Math.Ceiling(((Math.Ceiling(maxi / test_ep) - Math.Floor(mini / test_ep)) * test_ep) / test_ep);
                            double testepsilon = nbValueOccupy * test_ep;
                            int testHeigthInPixelOfCurveText = ((int)((nbValueOccupy + 1) * heigthGradeTextf));

                            if (nbValueOccupy >= nbgrad && testepsilon <= ecartMin && testHeigthInPixelOfCurveText < heightInPixelOfCurveText)
                            {
                                if (regul == 0)
                                {
                                    if (nbValueOccupy > nbMesSaved && testHeigthInPixelOfCurveText < curveZone.Height)
                                    {
                                        ecartMin = testepsilon;
                                        nbMesSaved = nbValueOccupy;
                                        save_epsilon = test_ep;
                                        ok = j;
                                    }
                                }
                                else
                                {
                                    if (nbValueOccupy < ecartSaved)
                                    {
                                        ecartMin = testepsilon;
                                        ecartSaved = nbValueOccupy;
                                        save_epsilon = test_ep;
                                        ok = j;
                                    }
                                }
                            }
                            j++;
                        } while (nbValueOccupy >= nbgrad && j < 10);
                        regul++;
                    } while ((ok == 10) & regul < 2);

                    // Fallback for a zero-crossing range with no candidate: one step equal to the
                    // larger absolute bound, which leaves one graduation on each side of zero.
                    if (ok < 10) epsilon = save_epsilon;
                    else if (maxi * mini < 0.0)
                        epsilon = Math.Abs(maxi) > Math.Abs(mini) ? Math.Abs(maxi) : Math.Abs(mini);

                    // The bounds are rounded again to whichever step was chosen.
                    mini = Math.Floor(mini / epsilon) * epsilon;
                    maxi = Math.Ceiling(maxi / epsilon) * epsilon;
                }
                
                YGraduation = epsilon;
            }

            return maxi - mini;
        }

        /// <summary>
        /// Simpler variant without label fitting: it works on the current mini and maxi instead of
        /// the saved data range and does not change YGraduation. The automatic step is 10 raised to
        /// the truncated log10 of the span, so a span of 0.5 gives -0.3, truncated to 0, a step of
        /// 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double fix_ech()
        {
            double epsilon, value;

            if (!YAutomatic)
            {
                value = YMinimum;
                while (value > mini) value -= YGraduation;
                mini = value;
                value = YMaximum;
                while (value < maxi) value += YGraduation;
                maxi = value;
                return maxi - mini;
            }

            if (AngleVar == true && dgUnit == true)	// autoscaling si variable d'angle en degre
            {
                for (value = -270.0; value < mini; value += 15.0) ;
                mini = value - 15.0;
                for (; value < maxi; value += 15.0) ;
                maxi = value;
            }
            else if (!Preferences.Variables.AutoScaleFull)
            {
                epsilon = (int)Math.Log10(Math.Abs(maxi - mini));
                double epsilon1 = Math.Pow(10.0, epsilon);
                // Lower bound: step down from 0 for a negative mini, or up to the first multiple
                // at or above mini and then back one. With mini 12, maxi 87 and step 10 this gives
                // 20 then 10, and the upper loop continues from 10 to 90.
                if (mini < 0.0)
                {
                    value = 0.0;
                    while (value > mini) value -= epsilon1;
                }
                else
                {
                    value = 0.0;
                    while (value < mini) value += epsilon1;
                    value -= epsilon1;
                }
                mini = value;
                while (value < maxi) value += epsilon1;
                maxi = value;
            }
            return maxi - mini;        
        }
        /// <summary>
        /// Stores the drawing scales and origin used to place this variable on screen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void set_ech(Point theOffset, double ech_X, double ech_Y)
        {
            Hy = ech_Y;
            Hx = ech_X;
            Dx = theOffset.X;
            Dy = theOffset.Y;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void gam_ang() { }

        /// <summary>
        /// Restarts the integration state, then maps the image range P to D to sample indices
        /// through NuEchIm; the base always returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int prepvar(int P, int D, out int PS, out int DS) { integralSum = dblIntegralSum = lastIntegralValue = lastDblIntegralValue = 0.0f; dT_count = 0; return prepva1(P, D, out PS, out DS); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int prepva1(int P, int D, out int PS, out int DS) { PS = NuEchIm(P); DS = NuEchIm(D); return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WantsRms(bool rms)
        {
            rmsWanted = rms;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsRmsWanted() { return rmsWanted; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFilter(FilterSpecs aFilterSpecs) { filterSpecs = aFilterSpecs; }
        /// <summary>
        /// Reports the specification with sampleRate taken from GetRate at the moment of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFilter(out FilterSpecs aFilterSpecs) { aFilterSpecs = filterSpecs; aFilterSpecs.sampleRate = GetRate(); }
        /// <summary>
        /// Fills filteredValues from Calvar so that NewCalvar then reads filtered data. FIR
        /// specifications go through FIRfilter sample by sample, copying raw values near both ends
        /// where the filter lacks order + 1 neighbours. Other specifications build an IIR filter
        /// with CMkFilter, run FilterForward, then run FilterBackward over its output when
        /// ARFiltering is set, the forward-backward scheme that cancels the phase shift of a single
        /// pass. Returns false only when the IIR design fails, leaving filteredValues as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FilterVar()
        {
            int P = NuEchIm(0);
            int D = NuEchIm(thisDoc.GetNbImage()) - 1;

            if (filterSpecs.filterType == MkFilterType.FIR)
            {
                FIRfilter tmpFilter = new FIRfilter(filterSpecs, new FIRfilter.GetSourceDataDlg(this.Calvar));

                filteredValues = new float[D + 1];

                for (int is_t = P; is_t < D; is_t++)
                {
                    // With order 4, samples closer than 5 to either end keep their raw Calvar
                    // value, or NaN when Calvar reports none.
                    if (is_t < filterSpecs.order + 1 || is_t > D - (filterSpecs.order + 1))
                    {
                        double valeur;
                        filteredValues[is_t] = Calvar(is_t, out valeur) ? (float)valeur : float.NaN;
                    }
                    else
                        filteredValues[is_t] = (float)tmpFilter.CalValue(is_t);
                }
                return true;
            }

            CMkFilter cmkFilter = new CMkFilter(filterSpecs);

            // An all-pass IIR design is built with a Q factor of 1.0.
            if ((filterSpecs.filterType == MkFilterType.IIR) && (filterSpecs.passMode == MkFilterMode.AllPass))
                cmkFilter.Q_factor = 1.0;

            if (!cmkFilter.MakeFilter())
                return false;

            // The backward pass runs over the forward result, so it only runs when the forward
            // pass succeeded.
            if (FilterForward(P, D, cmkFilter))
                if (arFiltering)
                    FilterBackward(P, D, cmkFilter);
            return true;
        }
        /// <summary>
        /// Runs the designed recursion, the new output being the sum of x coefficients times past
        /// inputs and y coefficients times past outputs over number previous samples, with inputs
        /// divided by Gain. After each gap it needs number consecutive valid samples to seed the
        /// history; those seeds and every invalid sample become NaN. With two poles, the first two
        /// valid samples after a gap come out NaN and the third is the first filtered value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FilterForward(int P, int D, CMkFilter itsFilter)
        {
            double gain = itsFilter.Gain;
            double[] xCoeffs = itsFilter.X_Coeffs;
            double[] yCoeffs = itsFilter.Y_Coeffs;
            int number = itsFilter.NumberOfPoles;
            double[] xv = new double[number + 1];
            double[] yv = new double[number + 1];
            filteredValues = new float[D + 1];
            if (filteredValues == null)
                return false;
            double value;

            for (int currentSample = P; currentSample <= D; )	// currentSample = current sample
            {
                int nbComputed = 0;		// nbComputed = number of points computed
                do
                {
                    if (Calvar(currentSample, out value))
                    {
                        // Seeds fill both histories with the scaled input, so the recursion starts
                        // as if the output had followed the input.
                        xv[nbComputed] = yv[nbComputed] = value / gain;
                        nbComputed++;
                    }
                    else
                    {
                        // An invalid sample discards the partial seed, because the seed must be
                        // consecutive.
                        nbComputed = 0;
                    }
                    filteredValues[currentSample] = float.NaN;
                    currentSample++;
                } while (nbComputed < number && currentSample <= D);
                // Stops at the first invalid sample without consuming it; the seeding loop then
                // reads it again, marks it NaN and restarts seeding.
                while (currentSample <= D && Calvar(currentSample, out value))
                {
                    xv[number] = value / gain;
                    yv[number] = 0.0;
                    for (int l = 0; l < number; ++l)
                        yv[number] += xCoeffs[l] * xv[l] + yCoeffs[l] * yv[l];
                    yv[number] += xCoeffs[number] * xv[number];
                    filteredValues[currentSample] = (float)yv[number];
                    currentSample++;
                    // Shifts both histories left by one so the last position is free for the next
                    // input.
                    for (int l = 0; l < number; ++l)
                    {
                        xv[l] = xv[l + 1];
                        yv[l] = yv[l + 1];
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Runs the same recursion from D down to P over the forward output, NaN acting as the gap
        /// marker; the forward seed NaNs therefore restart seeding here too, so each valid segment
        /// loses number samples at each end. The result replaces filteredValues.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FilterBackward(int P, int D, CMkFilter itsFilter)
        {
            double gain = itsFilter.Gain;
            double[] xCoeffs = itsFilter.X_Coeffs;
            double[] yCoeffs = itsFilter.Y_Coeffs;
            int number = itsFilter.NumberOfPoles;
            double[] xv = new double[number + 1];
            double[] yv = new double[number + 1];
            // Keeps the forward result as input while a fresh array receives the backward output.
            float[] source = filteredValues;
            filteredValues = new float[D + 1];
            if (filteredValues == null)
                return false;
            double value;

            for (int currentSample = D; currentSample >= P; )	// currentSample = current sample
            {
                int nbComputed = 0;		// nbComputed = number of points computed
                do
                {
                    if (!double.IsNaN(value = source[currentSample]))
                    {
                        xv[nbComputed] = yv[nbComputed] = value / gain;
                        nbComputed++;
                    }
                    else
                    {
                        nbComputed = 0;
                    }
                    filteredValues[currentSample] = float.NaN;
                    currentSample--;
                } while (nbComputed < number && currentSample >= P);
                while (currentSample >= P)
                {
                    if (double.IsNaN(value = source[currentSample]))
                        break;
                    xv[number] = value / gain;
                    yv[number] = 0.0;
                    for (int l = 0; l < number; ++l)
                        yv[number] += xCoeffs[l] * xv[l] + yCoeffs[l] * yv[l];
                    yv[number] += xCoeffs[number] * xv[number];
                    filteredValues[currentSample] = (float)yv[number];
                    currentSample--;
                    for (int l = 0; l < number; ++l)
                    {
                        xv[l] = xv[l + 1];
                        yv[l] = yv[l + 1];
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces each sample with the root mean square of it and its predecessor, the square
        /// root of half the sum of both squares, restarting after every gap where the first valid
        /// sample keeps only its absolute value: 3 then 4 give 3 and the square root of 12.5, about
        /// 3.54. It works in place on filteredValues when a filter has run, otherwise it builds
        /// filteredValues from Calvar, so afterwards NewCalvar reads RMS values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ComputeRmsValues()
        {
            double nextValue, value;
            int D, nbValid;

            int P = NuEchIm(0);
            if (filteredValues != null)
            {
                D = filteredValues.Length;
                do
                {
                    nbValid = 0;
                    do
                    {
                        if (!double.IsNaN(value = filteredValues[P]))
                        {
                            nbValid++;
                            // value and nextValue are the samples read before overwriting, so each
                            // pair combines unmodified inputs.
                            filteredValues[P] = (float)Math.Abs(value);
                        }
                        else
                            nbValid = 0;
                        P++;
                        if (P >= D)
                            break;
                    } while (nbValid < 1);
                    while (P < D)
                    {
                        if (double.IsNaN(nextValue = filteredValues[P]))
                            break;
                        filteredValues[P] = (float)Math.Sqrt((nextValue * nextValue + value * value) / 2.0);
                        P++;
                        value = nextValue;
                    }
                } while (P < D);
            }
            else
            {
                // Without a filter the array is sized to the sample count and Calvar is read
                // directly.
                D = NuEchIm(thisDoc.GetNbImage());
                filteredValues = new float[D];
                if (filteredValues == null)
                    return false;
                do
                {
                    nbValid = 0;
                    do
                    {
                        if (Calvar(P, out value))
                            nbValid++;
                        else
                            nbValid = 0;
                        filteredValues[P] = (float)Math.Abs(value);
                        P++;
                        if (P >= D)
                            break;
                    } while (nbValid < 1);
                    while (P < D && Calvar(P, out nextValue))
                    {
                        filteredValues[P] = (float)Math.Sqrt((nextValue * nextValue + value * value) / 2.0);
                        P++;
                        value = nextValue;
                    }
                } while (P < D);
            }
            return true;
        }

        // Appele CAcalcul
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool NewCalvar(int index, out double valeur)
        {
            // Sample source for the smoothing window: filteredValues when present, NaN there
            // meaning missing, otherwise the virtual Calvar. The index must lie inside
            // filteredValues when that array exists.
            bool retb;
            if (filteredValues != null) {
                valeur = filteredValues[index];
                retb = !double.IsNaN(valeur);
            }
            else
                retb = Calvar(index, out valeur);
            return retb;
        }
        // Que les classes derivees surclassent
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool Calvar(int index, out double valeur)
        {
            // The base has no data: every sample is NaN and reported missing, so C1_VAL yields NaN
            // until an overriding Calvar provides samples.
            valeur = double.NaN;
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void PrepareBeforeUsing()
        {
        }

        // Construit la representation interne
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void InitVar()
        {
            // Rebuilds only when nothing holds the variable or it is dirty, so a window in use is
            // not reset under its user.
            if (inUse == 0 || dirty)	// reconstruit en permanence
            {
                // With degre 0 the window is one sample and the fit is that sample itself.
                if (degre == 0)		// pas de filtre
                {
                    nbRegValues = 1;
                    halfWidth = 0;
                }
                else
                {
                    // Window length: degre + 1 rounded down to even, then made odd; degre 3 with
                    // mu 7 gives 4, then 7 because 7 is above 5, so halfWidth is 3, while degre 3
                    // with mu 3 gives 5 and halfWidth 2.
                    nbRegValues = (degre + 1) / 2 * 2;				// nbRegValues est pair
                    nbRegValues = mu > nbRegValues + 1 ? mu / 2 * 2 + 1 : nbRegValues + 1; // nbRegValues est impair
                    halfWidth = (nbRegValues - 1) / 2;
                }
                nbCoefs = degre + 1;

                // Powers of each window position: for degre 2, row 3 is 9, 3, 1.
                circularBuffer = new double[nbRegValues];
                coefMatrix = new MatrixD(nbRegValues, nbCoefs);
                for (int i = 0; i < nbRegValues; ++i)
                {
                    for (int j = 0; j < nbCoefs; ++j)
                    {
                        int k = 1;
                        for (int l = nbCoefs - j - 1; l >= 1; --l) k *= i;
                        coefMatrix[i][j] = k;
                    }
                    circularBuffer[i] = double.NaN;
                }
                integralSum = dblIntegralSum = lastIntegralValue = lastDblIntegralValue = 0.0f;
                dT_count = 0;
                dirty = false;
                gam_ang();
                // Filtering and then RMS come after the reset: ComputeRmsValues works on the
                // filtered array when FilterVar produced one, and sampleRate is stamped first so
                // the design uses this variable's own rate.
                if (filterSpecs.filterType != MkFilterType.Aucun)
                {
                    filterSpecs.sampleRate = GetRate();
                    FilterVar();
                }
                if (rmsWanted) ComputeRmsValues();

                // The next C5_VAL reloads its window, and streaming through C6_VAL starts over.
                firstComputation = true;
                mustComputeAllPoints = false;
                dynamicIndex = -1;
            }
        }

        /// <summary>
        /// Precomputes every smoothed, transformed sample from 0 to the last one into dataArray;
        /// InitVar must have built the window first. While dataArray is set, IN_SOMD and M_SOM_D do
        /// nothing and C1_VAL reads the array, so a second call copies the old values; clear
        /// DataArray to recompute. Any exception leaves the previous array in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MakeDataArray()
        {
            try
            {
                int L, D;
                L = 0; D = NuEchIm(thisDoc.GetNbImage()) - 1;

                // Index i of the array is sample i because the scan starts at 0.
                double[] data = new double[D - L + 1];
                IN_SOMD(L);
                for (int i = L; i <= D; i++)
                {
                    data[i] = C1_VAL(i);
                    M_SOM_D(i);
                }
                dataArray = data;
            }
            catch { }
        }
        public double[] DataArray { [MethodImpl(MethodImplOptions.NoInlining)] get { return dataArray; } [MethodImpl(MethodImplOptions.NoInlining)] set { dataArray = value; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void InitVarForFB() { InitVar(); }

        /// <summary>
        /// Clears integral state and the valid-sample count; cadence state is cleared separately by
        /// IN_SOMD.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetSums() { integralSum = dblIntegralSum = lastIntegralValue = lastDblIntegralValue = 0.0f; dT_count = 0; nbValidValues = 0; }

        /// <summary>
        /// Loads the 2·halfWidth + 1 samples around P, clamped to the start or end of the data, and
        /// resets integral and cadence state, so every scan has to start here before calling
        /// C1_VAL. With halfWidth 2 and P 10, samples 8 to 12 go to slots 3, 4, 0, 1 and 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void IN_SOMD(int P)	// interne reference (past)
        {
            if (dataArray != null) return;
            ResetSums();
            aboveThreshold = transitionFound = false; transitionCount = 0; rate = 0;
            int D = NuEchIm(thisDoc.GetNbImage());	// D = dernier point
            // Near the start the window is samples 0 to 2·halfWidth; there the slot of sample i is
            // i itself because the window length equals nbRegValues.
            if (P < halfWidth)
            {
                for (int i = 0; i <= 2 * halfWidth; i++)
                    NewCalvar(i, out circularBuffer[i]);
                CountValidValues(0);
            }
            else if (P < D - halfWidth)
            {
                for (int i = 0; i <= 2 * halfWidth; i++)
                    NewCalvar(i + P - halfWidth, out circularBuffer[(P - halfWidth + i) % nbRegValues]);
                CountValidValues(P - halfWidth);
            }
            else
            {
                // Near the end the window is the last nbRegValues samples before D.
                for (int i = 0; i <= 2 * halfWidth; i++)
                    NewCalvar(D - nbRegValues + i, out circularBuffer[(D - nbRegValues + i) % nbRegValues]);
                CountValidValues(D - nbRegValues);
            }
        }

        /// <summary>
        /// Counts NaN-free slots over one full window length starting at absolute index P.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CountValidValues(int P)
        {
            nbValidValues = nbRegValues;
            for (int i = 0; i < nbRegValues; i++)
                if (!IsValidValue(P + i))
                    nbValidValues--;
        }

        /// <summary>
        /// Slides the window one sample right after index has been read: the slot of index −
        /// halfWidth is reused for index + halfWidth + 1, the two indices differing by nbRegValues,
        /// and nbValidValues is adjusted. Near either end the window is not moved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void M_SOM_D(int index)
        {
            if (dataArray != null) return;
            int D = NuEchIm(thisDoc.GetNbImage() - 1);
            if (index >= halfWidth && index < D - halfWidth - 1)
            {
                // Checked before the overwrite, since this is the outgoing sample's slot.
                if (IsValidValue(index - halfWidth))
                    nbValidValues--;
                NewCalvar(index + halfWidth + 1, out circularBuffer[(index - halfWidth) % nbRegValues]);
                if (IsValidValue(index + halfWidth + 1))
                    nbValidValues++;
            }
        }

        /// <summary>
        /// Backward counterpart of M_SOM_D: drops index + halfWidth and loads index − halfWidth − 1
        /// into the same slot, leaving the window where it is near the ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void M_SOM_D_Left(int index)
        {
            if (dataArray != null) return;
            int D = NuEchIm(thisDoc.GetNbImage() - 1);
            if (index > halfWidth && index < D - halfWidth - 1)
            {
                if (IsValidValue(index + halfWidth))
                    nbValidValues--;
                NewCalvar(index - halfWidth - 1, out circularBuffer[(index + halfWidth) % nbRegValues]);
                if (IsValidValue(index - halfWidth - 1))
                    nbValidValues++;
            }
        }

        /// <summary>
        /// Looks up an absolute index in the ring by its remainder modulo the window length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsValidValue(int i) { return !double.IsNaN(circularBuffer[i % nbRegValues]); }

        /// <summary>
        /// Smoothed value at index: taken from dataArray if precomputed; otherwise it needs at
        /// least nbCoefs + 1 valid samples (one when degre is 0), fits the polynomial to them and
        /// evaluates it at the position of index within the window. The window must already be
        /// centred on index by IN_SOMD and the slide calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double C1_VAL(int index)
        {
            int L;

            if (dataArray != null) return dataArray[index];

            if ((nbValidValues < nbCoefs + 1 && degre != 0) || (degre == 0 && nbValidValues == 0)) return double.NaN;
            if ((polyCoefs = (double[])ComputePolynome(index)) == null) return double.NaN; // on calcule a et les b
            // Position within the window: index itself near the start, otherwise the centre; with
            // halfWidth 3, index 1 gives 1 and index 40 gives 3.
            L = index < halfWidth ? index : halfWidth;	// on calcule la valeur du polynome
            return ComputeValue(L);
        }

        /// <summary>
        /// Builds an over-determined system from valid samples only, rows of coefMatrix at their
        /// window position in A and sample values in b, and solves the normal equations of A with
        /// LU; missing samples simply drop out instead of being filled in. Returns null when the
        /// solve fails, which C1_VAL turns into NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private VectorD ComputePolynome(int i)
        {
            int start, end;
            if (i < halfWidth)
            {
                start = 0;
                end = 2 * halfWidth;
            }
            else
            {
                start = i - halfWidth;
                end = i + halfWidth;
            }

            // Sized by nbValidValues, so that count must match the NaN-free slots of the current
            // window.
            VectorD b = new VectorD(nbValidValues);

            MatrixD A = new MatrixD(nbValidValues, nbCoefs);
            double[][] ptr = (double[][])A;

            int j = start;
            int k = 0;
            int l = 0;
            while (j <= end)
            {
                // k counts every window position, including skipped NaN ones, so each valid row
                // keeps its true abscissa.
                int h = j % nbRegValues;
                if (!double.IsNaN(circularBuffer[h]))
                {
                    b[l] = circularBuffer[h];
                    for (int m = 0; m < nbCoefs; ++m)
                        ptr[l][m] = coefMatrix[k][m];
                    l++;
                }
                j++;
                k++;
            }

            MatrixD ATxA = A.ATxA();
            VectorD x = A.ATxV(b);
            // On success the vector handed to LU.Solve is returned as the coefficients.
            if (LU.Solve(ATxA, x))
            {
                return x;
            }
            return null;
        }

        /// <summary>
        /// The order is fixed: polynomial value or derivative chosen by vva, then the operand, then
        /// the transform, which may keep state, then subtracting offset, multiplying by facteur and
        /// dividing by diviseur. Offset 2, facteur 3 and diviseur 6 turn 10 into 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ComputeValue(int i)
        {
            double valeur = 0;
            switch (vva)
            {
                case -1: valeur = INTEGRE(i); break;
                case 0: valeur = VALEUR(i); break;
                case 1: valeur = VITESSE(i); break;
                case 2: valeur = ACCELERE(i); break;
                case 3: valeur = DERIVATE3(i); break;
                default: break;
            }
            valeur = ApplyTransform(ApplyOperand(valeur), i);
            return (valeur - transformRec.offset) * transformRec.facteur / transformRec.diviseur;
        }

        /// <summary>
        /// Integer power by repeated multiplication: IntPower(3, 2) is 9, and a k of 0 or less
        /// gives 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double IntPower(int i, int k) { int j = 1; for (; k > 0; k--) j *= i; return j; }	// calcule puissance entiere p de i sans passer par double
        /// <summary>
        /// Evaluates the fitted value as VALEUR does, then adds it to integralSum, so the result is
        /// a running sum over every call since the last reset; calling it twice for one sample adds
        /// that sample twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double INTEGRE(int index)
        {
            double valeur = 0;
            int degree;
            for (degree = 0; degree < this.degre; degree++)
                valeur += polyCoefs[degree] * IntPower(index, this.degre - degree);
            valeur += polyCoefs[degree];
            integralSum += valeur;
            return integralSum;
        }
        /// <summary>
        /// Highest power first: degre 2, coefficients a, b, c and position 2 give 4a + 2b + c.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double VALEUR(int index)
        {
            double valeur = 0;
            int degree;
            for (degree = 0; degree < this.degre; degree++)
                valeur += polyCoefs[degree] * IntPower(index, this.degre - degree);
            valeur += polyCoefs[degree];
            return valeur;
        }

        // this method can be overridden to provide other sample rates
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual double GetRate() { return thisDoc.FrameRate; }

        /// <summary>
        /// First derivative of the fitted polynomial; positions are one sample apart, so
        /// multiplying by GetRate turns a slope per sample into a slope per unit of time. Degre 2
        /// gives (2a·x + b)·rate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double VITESSE(int index)
        {
            double valeur = 0;
            int degree;
            for (degree = 0; degree < this.degre - 1; degree++)
                valeur += (this.degre - degree) * polyCoefs[degree] * IntPower(index, this.degre - degree - 1);
            valeur += polyCoefs[degree];
            return valeur * GetRate();
        }
        /// <summary>
        /// Second derivative: degre 2 gives 2a times the rate squared, degre 3 gives (6a·x + 2b)
        /// times the rate squared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ACCELERE(int index)
        {
            double valeur = 0;
            int degree;
            for (degree = 0; degree < this.degre - 2; degree++)
                valeur += (this.degre - degree) * (this.degre - degree - 1) * polyCoefs[degree] * IntPower(index, this.degre - degree - 2);
            valeur += 2 * polyCoefs[degree];
            return GetRate() * GetRate() * valeur;
        }
        /// <summary>
        /// Third derivative: degre 3 gives 6a times the rate cubed, degre 4 with coefficients a to
        /// e gives (24a·x + 6b) times the rate cubed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double DERIVATE3(int index)
        {
            double valeur = 0;
            int degree;
            for (degree = 0; degree < this.degre - 3; degree++)
                valeur += (this.degre - degree) * (this.degre - degree - 1) * (this.degre - degree - 2) * polyCoefs[degree] * IntPower(index, this.degre - degree - 3);
            valeur += 6 * polyCoefs[degree];
            return GetRate() * GetRate() * GetRate() * valeur;
        }

        /// <summary>
        /// Logarithms and inverse map exactly 0 to NaN; negative inputs to the square root, the
        /// logarithms and Math.Pow also give NaN from Math. An operand outside the list yields 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ApplyOperand(double valeur)
        {
            double valeur2 = 0;
            switch (transformRec.Operand)
            {
                case kOpOnVar.Equal: valeur2 = valeur; break;
                case kOpOnVar.Neg: valeur2 = -valeur; break;
                case kOpOnVar.Absolute: valeur2 = valeur < 0 ? -valeur : valeur; break;
                case kOpOnVar.Square: valeur2 = valeur * valeur; break;
                case kOpOnVar.Cube: valeur2 = valeur * valeur * valeur; break;
                case kOpOnVar.SquareRoot: valeur2 = Math.Sqrt(valeur); break;
                case kOpOnVar.CubicRoot: valeur2 = Math.Pow(valeur, 1.0 / 3.0); break;
                case kOpOnVar.Sinus: valeur2 = Math.Sin(valeur); break;
                case kOpOnVar.Cosinus: valeur2 = Math.Cos(valeur); break;
                case kOpOnVar.Tangent: valeur2 = Math.Tan(valeur); break;
                case kOpOnVar.ArcSinus: valeur2 = Math.Asin(valeur); break;
                case kOpOnVar.ArcCosinus: valeur2 = Math.Acos(valeur); break;
                case kOpOnVar.ArcTangent: valeur2 = Math.Atan(valeur); break;
                case kOpOnVar.Logarithm: valeur2 = (valeur == 0) ? double.NaN : Math.Log(valeur); break;
                case kOpOnVar.Logarithm10: valeur2 = (valeur == 0) ? double.NaN : Math.Log10(valeur); break;
                case kOpOnVar.Exponential: valeur2 = Math.Exp(valeur); break;
                case kOpOnVar.Inverse: valeur2 = (valeur == 0) ? double.NaN : 1 / valeur; break;
                default: break;
            }
            return valeur2;
        }

        /// <summary>
        /// S0 and S1 are thresholds, V0 and V1 replacement values: Binaire with S0 1, V0 0, V1 5
        /// maps 0.8 to 0 and 1.2 to 5, and Discrete with S0 0.5, V0 2 maps 1.7 to 3 times 2, that
        /// is 6. Integral, double integral and cadence keep state between calls, so samples must
        /// arrive in order after a fresh IN_SOMD or prepvar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ApplyTransform(double valeur, int currentSample)
        {
            switch (transformRec.TransformOp)
            {
                case kTransformOp.ThresoldUp: if (valeur <= transformRec.S0) valeur = transformRec.V0; break;
                case kTransformOp.ThresoldDown: if (valeur >= transformRec.S0) valeur = transformRec.V0; break;
                case kTransformOp.ThresoldUpDown: if (valeur >= transformRec.S0 && valeur <= transformRec.S1) valeur = transformRec.V0; break;
                case kTransformOp.SatureUpDown: if (valeur <= transformRec.S0) valeur = transformRec.V0; else if (valeur >= transformRec.S1) valeur = transformRec.V1; break;
                case kTransformOp.Binaire: if (valeur <= transformRec.S0) valeur = transformRec.V0; else valeur = transformRec.V1; break;
                case kTransformOp.BooleanWind: if (valeur >= transformRec.S0 && valeur <= transformRec.S1) valeur = transformRec.V1; else valeur = transformRec.V0; break;
                case kTransformOp.Discrete: valeur = (int)(valeur / transformRec.S0) * transformRec.V0; break;
                case kTransformOp.Integral: valeur = Integrate(valeur); break;
                case kTransformOp.DblIntegral: valeur = DoubleIntegrate(valeur); break;
                case kTransformOp.CadenceUp: valeur = CadenceUp(valeur, currentSample); break;
                case kTransformOp.CadenceDown: valeur = CadenceDown(valeur, currentSample); break;
                case kTransformOp.None: break;
                default: break;
            }
            return valeur;
        }

        /// <summary>
        /// Trapezoidal integral over time of the value minus V0; any value inside S0 to S1 resets
        /// both integrals, so that band restarts integration. The first valid value outside the
        /// band only becomes the starting point and returns the current sum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double Integrate(double valeur)
        {
            if (!double.IsNaN(valeur))
            {
                if (valeur >= transformRec.S0 && valeur <= transformRec.S1)
                { integralSum = lastIntegralValue = 0.0; dblIntegralSum = lastDblIntegralValue = 0.0; dT_count = 0; }
                else if (dT_count > 0)
                {
                    // Each NaN sample after integration has started adds one to dT_count,
                    // lengthening the step. Example with period 10, V0 0, previous 2, current 4
                    // and dT_count 1: 0.5 · 1 · 10 · 6 = 30 is added.
                    integralSum += 0.5 * dT_count * GetPeriod() * (valeur - transformRec.V0 + lastIntegralValue);
                    lastIntegralValue = valeur - transformRec.V0;
                }
                else
                {
                    lastIntegralValue = valeur - transformRec.V0;
                    dT_count = 1;
                }
            }
            else if (dT_count > 0) dT_count++;
            return integralSum;
        }

        /// <summary>
        /// Integrates the running integral again with a one-period trapezoid: integrals 0 then 30
        /// with period 10 add 0.5 · 10 · 30 = 150.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double DoubleIntegrate(double valeur)
        {
            valeur = Integrate(valeur);
            dblIntegralSum += 0.5 * GetPeriod() * (valeur + lastDblIntegralValue);
            lastDblIntegralValue = valeur;
            return dblIntegralSum;
        }

        /// <summary>
        /// Counts upward crossings of S0; every V0-th crossing is marked, and from the second mark
        /// on the rate becomes 1000 divided by the time between marks. With V0 1, period 10 and
        /// marks at samples 100 and 150, the rate is 1000 / 500 = 2. Since IN_SOMD clears
        /// aboveThreshold, a signal that starts above S0 counts a crossing on its first sample.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CadenceUp(double valeur, int currentSample)
        {
            if (aboveThreshold)
            {
                if (valeur < transformRec.S0) aboveThreshold = false;
            }
            else if (valeur >= transformRec.S0)
            {
                aboveThreshold = true;
                if (++transitionCount >= transformRec.V0)
                {
                    if (transitionFound)
                    {
                        // computes frequency
                        rate = 1000.0 / cEchTim(currentSample - lastTransitionIndex);
                    }
                    else
                        transitionFound = true;
                    lastTransitionIndex = currentSample;
                    transitionCount = 0;
                }
            }
            return rate;
        }
        /// <summary>
        /// Falling counterpart with no crossing count: the first sample at or below S0 becomes the
        /// first mark, and each later return to or below S0 after rising above it updates the rate
        /// from the interval. Here aboveThreshold is true while the signal is at or below S0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CadenceDown(double valeur, int currentSample)
        {
            if (!transitionFound)
            {
                if (valeur <= transformRec.S0)
                {
                    transitionFound = true; lastTransitionIndex = currentSample; aboveThreshold = true;
                }
            }
            else
            {
                if (aboveThreshold) { if (valeur > transformRec.S0) aboveThreshold = false; }
                else if (valeur <= transformRec.S0)
                {
                    aboveThreshold = true;
                    // computes frequency
                    rate = 1000.0 / cEchTim(currentSample - lastTransitionIndex);
                    lastTransitionIndex = currentSample;
                }
            }
            return rate;
        }

        // exterieure reference (futur)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double C4_VAL(int ech, bool modif) { double valeur = C1_VAL(ech); if (modif) M_SOM_D(ech); return valeur; }

        // --C5_VAL would be called by the TRC4Curve - allows re-computations if the variable has been modified by clicking on the filter button in Edit/Variable
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double C5_VAL(double ech, bool computeAllPoints)
        {
            // Sequential access: the first call after InitVar, or any call with computeAllPoints,
            // loads the window at ech; later calls slide from ech − 1, so successive calls must
            // step ech up by one.
            mustComputeAllPoints = computeAllPoints;
            if (computeAllPoints || firstComputation)
            {
                IN_SOMD((int)ech);
                firstComputation = false;
            }
            else
            {
                M_SOM_D(((int)ech) - 1);
            }
            return C1_VAL(((int)ech));
        }

        /// <summary>
        /// Streaming evaluation: appends ech as the newest sample and returns the smoothed value at
        /// the window centre, halfWidth samples behind the newest; returns false when that value is
        /// NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool C6_VAL(out double valeur, int ech)
        {
            C6_VAL(ech);
            valeur = C1_VAL(dynamicIndex - halfWidth);
            return !double.IsNaN(valeur);
        }
        /// <summary>
        /// The first nbRegValues samples fill slots from 0 upward, resetting the sums at the very
        /// first; after that each sample overwrites the oldest slot, whose validity is removed from
        /// the count first, because dynamicIndex − nbRegValues + 1 and dynamicIndex + 1 share that
        /// slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void C6_VAL(int ech)
        {
            long j;
            if (dynamicIndex + 1 < nbRegValues)
            {
                if (dynamicIndex < 0) ResetSums();
                dynamicIndex++; NewCalvar(ech, out circularBuffer[dynamicIndex]);	// NUMEROTATION DES ECHANTILLONS
                if (IsValidValue(dynamicIndex)) nbValidValues++; j = dynamicIndex;
            }
            else
            {
                if (IsValidValue(dynamicIndex - nbRegValues + 1)) nbValidValues--;
                dynamicIndex++; j = dynamicIndex % nbRegValues; NewCalvar(ech, out circularBuffer[j]);		// NUMEROTATION DES ECHANTILLONS
                if (IsValidValue(dynamicIndex)) nbValidValues++;
            }
        }

        /// <summary>
        /// Finds the first run of length consecutive values at or above minimumValue, optionally
        /// requiring each to fall below (decIncAny negative) or rise above (decIncAny positive) the
        /// one before. A run is counted from the sample before its first qualifying one, so it
        /// starts at 2. Returns the start index and sets timeOffFirstValue, or returns -1; a run
        /// still open at endIdx is returned even when shorter than length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FindSuiteOfValuesGreater(int startIdx, int endIdx, int length, double minimumValue,
                                            ref double timeOffFirstValue, int decIncAny = 0)
        {
            int indexSave = -1;
            int nbOfValues = 0;

            double lastValue, value;

            IN_SOMD(startIdx);
            int index = startIdx;
            lastValue = C1_VAL(index);
            M_SOM_D(index);
            for (; index <= endIdx && (nbOfValues < length); index++)
            {
                value = C1_VAL(index);
                if (double.IsNaN(value) == false && value >= minimumValue &&
                    ((decIncAny < 0 && value < lastValue) || (decIncAny > 0 && value > lastValue) || (decIncAny == 0)))
                {
                    if (indexSave < 0)
                    {
                        indexSave = index - 1;
                        nbOfValues = 2;
                    }
                    else
                        nbOfValues++;
                }
                else
                {
                    nbOfValues = 0;
                    indexSave = -1;
                }
                lastValue = value;
                M_SOM_D(index);
            }
            if (indexSave >= 0)
            {
                timeOffFirstValue = cEchTim(indexSave);
            }
            return indexSave;
        }

        /// <summary>
        /// Same search with no trend test, for values at or below maximumValue; the run starts at
        /// its first qualifying sample. With maximumValue 5, length 3 and values 6, 4, 2, 3 from
        /// startIdx 10, it returns 11.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FindSuiteOfValuesLower(int startIdx, int endIdx, int length, double maximumValue, ref double timeOffFirstValue)
        {
            int indexSave = -1;
            int nbOfValues = 0;

            IN_SOMD(startIdx);
            for (int index = startIdx; (index <= endIdx && (nbOfValues < length)); index++)
            {
                double value = C1_VAL(index);
                if (double.IsNaN(value) == false && value <= maximumValue)
                {
                    nbOfValues++;
                    if (indexSave < 0) indexSave = index;
                }
                else
                {
                    nbOfValues = 0;
                    indexSave = -1;
                }
                M_SOM_D(index);
            }
            if (indexSave >= 0)
            {
                timeOffFirstValue = cEchTim(indexSave);
            }

            return indexSave;
        }

        /// <summary>
        /// Scans forward for a plateau: a run of values inside minimumValue to maximumValue at
        /// least minimumStepLength long, where NaN samples inside a run extend it. stdDev is the
        /// population deviation of the absolute values over the run, the square root of the mean of
        /// squares minus the squared mean. A positive return means the step is closed on both sides
        /// or acceptOpenStep is set; a negative one means it touches startIdx or runs past endIdx.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FindStep(int startIdx, int endIdx, double minimumValue, double maximumValue, int minimumStepLength,
                            ref double timeOffFirstValue, out int firstIndex,
                            ref double stdDev, bool acceptOpenStep = false)
        {
            firstIndex = -1;

            double stdDevAbsL = 0.0;
            double stdDevAbsSqL = 0.0;
            int nbIterations = 0;

            IN_SOMD(startIdx);

            int index = startIdx;
            int localStepLength;
            int longestStepLength = 0;

            do
            {
                localStepLength = 0;
                while (index <= endIdx)
                {
                    double value = C1_VAL(index);
                    if (double.IsNaN(value) == false)
                    {
                        if (value >= minimumValue && value <= maximumValue)
                        {
                            double valueAbs = Math.Sqrt(value * value);

                            stdDevAbsL += valueAbs;
                            stdDevAbsSqL += valueAbs * valueAbs;
                            nbIterations++;

                            localStepLength++;
                            if (firstIndex < 0) firstIndex = index;
                        }
                        else
                        {
                            // A long enough step ends the scan before index advances, so index is
                            // left on the first sample after the step.
                            if (localStepLength >= minimumStepLength)
                                break;
                            else
                            {
                                // A shorter run is remembered only by its length and deviation,
                                // then discarded.
                                if (localStepLength > longestStepLength)
                                {
                                    longestStepLength = localStepLength;
                                    stdDev = Math.Sqrt(stdDevAbsSqL / nbIterations - stdDevAbsL * stdDevAbsL / (nbIterations * nbIterations));
                                }
                                firstIndex = -1;
                                localStepLength = 0;

                                stdDevAbsSqL = stdDevAbsL = 0.0;
                                nbIterations = 0;
                            }
                        }
                    }
                    else
                    {
                        if (localStepLength > 0)
                            localStepLength++;
                    }
                    M_SOM_D(index);
                    index++;
                }
            } while (index <= endIdx && localStepLength < minimumStepLength);

            // With band 1 to 2, minimum length 3 and values 0, 1.5, 1.6, 1.4, 3 from index 0, the
            // step starts at 1, the scan stops at 4 and 3 is returned. A run still open at endIdx
            // also lands here, with its own length.
            if (firstIndex >= 0)
            {
                timeOffFirstValue = cEchTim(firstIndex);
                stdDev = Math.Sqrt(stdDevAbsSqL / nbIterations - stdDevAbsL * stdDevAbsL / (nbIterations * nbIterations));

                if (acceptOpenStep || (firstIndex > startIdx && index <= endIdx))
                    return localStepLength;
                else
                    return -localStepLength;
            }

            // No run kept a start: the longest shorter run is reported by length, firstIndex
            // staying -1.
            if (acceptOpenStep || (firstIndex > startIdx && index <= endIdx))
                return longestStepLength;
            else
                return -longestStepLength;
        }

        /// <summary>
        /// Backward version scanning from endIdx down with M_SOM_D_Left; NaN samples break a run
        /// here and are not counted. indexSave is the run's highest index, so its lowest is
        /// indexSave − length + 1. Returns 0 at once when the range is shorter than
        /// minimumStepLength.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FindPreviousStep(int startIdx, int endIdx, double minimumValue, double maximumValue, int minimumStepLength,
                                    ref double timeOffFirstValue, out int firstIndex, bool acceptOpenStep = false)
        {
            int indexSave = -1;
            int saveIndexSave = -1;
            firstIndex = -1;

            if ((endIdx - startIdx) < minimumStepLength) return 0;

            IN_SOMD(endIdx);

            int index = endIdx;
            int localStepLength;
            int longestStepLength = 0;

            do
            {
                localStepLength = 0;
                while (index >= startIdx)
                {
                    double value = C1_VAL(index);
                    if (double.IsNaN(value) == false && (value >= minimumValue) && (value <= maximumValue))
                    {
                        localStepLength++;
                        if (indexSave < 0)
                            indexSave = index;
                    }
                    else
                    {
                        if (localStepLength >= minimumStepLength)
                            break;
                        else
                        {
                            if (localStepLength > longestStepLength)
                            {
                                longestStepLength = localStepLength;
                                saveIndexSave = indexSave;
                            }
                            indexSave = -1;
                            localStepLength = 0;
                        }
                    }
                    M_SOM_D_Left(index);
                    index--;
                }
            } while (index > startIdx && localStepLength < minimumStepLength);
            if (indexSave >= 0)
            {
                firstIndex = indexSave - localStepLength + 1;
                timeOffFirstValue = cEchTim(firstIndex);

                if (acceptOpenStep || (firstIndex > startIdx && index >= startIdx))
                    return localStepLength;
                else
                    return -localStepLength;
            }
            // When no long step is found, firstIndex points at the start of the longest shorter
            // run.
            if (saveIndexSave > 0)
                firstIndex = saveIndexSave - longestStepLength + 1;

            if (acceptOpenStep || (firstIndex > startIdx && index >= startIdx))
                return longestStepLength;
            else
                return -longestStepLength;
        }

        /// <summary>
        /// Repeats FindStep from just past each step found, collecting those at least
        /// minimumStepLength long; with acceptOpenStep, steps returned with a negative length are
        /// added with their length made positive. The loop ends when FindStep reports no start
        /// above index 0 or the next start reaches endIdx.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StepList FindSteps(int startIdx, int endIdx, double minimumValue, double maximumValue, int minimumStepLength,
                                  bool acceptOpenStep = false)
        {
            int firstIndex;	// index of first step
            int start = startIdx, localStepLength;
            double localTimeOffFirstValue, localStdDev = 0.0;
            StepList steps = new StepList();

            do
            {
                localTimeOffFirstValue = 0.0;
                localStepLength = FindStep(start, endIdx, minimumValue, maximumValue, minimumStepLength,
                                            ref localTimeOffFirstValue, out firstIndex, ref localStdDev, acceptOpenStep);
                if (firstIndex > 0)
                {
                    if (localStepLength >= minimumStepLength)
                        steps.Add(new Step(localStepLength, firstIndex, localStdDev));
                    else if (acceptOpenStep && localStepLength < 0)
                        steps.Add(new Step(-localStepLength, firstIndex, localStdDev));
                    // The next search begins after the step, at firstIndex plus the step's
                    // absolute length.
                    start = localStepLength > 0 ? firstIndex + localStepLength : firstIndex - localStepLength;
                }
            } while (start < endIdx && firstIndex > 0);
            return steps;
        }

        /// <summary>
        /// P is inclusive and D exclusive. With no valid sample it returns double.MinValue, leaves
        /// timeOfMax unchanged and sets indexOfMax to -1; ties keep the first index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetMaxValue(int P, int D, ref double timeOfMax, out int indexOfMax)
        {
            indexOfMax = -1;

            IN_SOMD(P);
            double currentValue;
            double max = double.MinValue;
            for (int index = P; index < D; index++)
            {
                currentValue = C1_VAL(index);
                if (double.IsNaN(currentValue) == false && currentValue > max)
                {
                    max = currentValue;
                    indexOfMax = index;
                }
                M_SOM_D(index);
            }
            if (indexOfMax >= 0)
            {
                timeOfMax = cEchTim(indexOfMax);
            }
            return max;
        }

        /// <summary>
        /// Mirror of GetMaxValue: double.MaxValue and index -1 when no sample is valid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetMinValue(int P, int D, ref double timeOfMin, out int indexOfMin)
        {
            indexOfMin = -1;

            IN_SOMD(P);
            double currentValue;
            double min = double.MaxValue;
            for (int index = P; index < D; index++)
            {
                currentValue = C1_VAL(index);
                if (double.IsNaN(currentValue) == false && currentValue < min)
                {
                    min = currentValue;
                    indexOfMin = index;
                }
                M_SOM_D(index);
            }
            if (indexOfMin >= 0)
            {
                timeOfMin = cEchTim(indexOfMin);
            }
            return min;
        }

        /// <summary>
        /// Finds where the signal falls through threshold, endIdx excluded: crossHalfWidth
        /// consecutive valid samples at or above it, then crossHalfWidth below. A sample back at or
        /// above during the second phase abandons that attempt and counts as the first sample
        /// above. NaN samples are skipped without breaking either count. crossHalfWidth must be at
        /// least 1, since twice its value is the ring size and modulus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FindTopDownCrossing(int startIdx, int endIdx, ref double crossIndexInterpol, ref double crossTime,
                                        int crossHalfWidth = 1, double threshold = 0.0)
        {
            double value;
            int startPoints = startIdx;

            int indexBeforeCross = -1;
            int indexFirstCross = -1;
            int goodPointsBeforeCross = 0;
            int goodPointsAfterCross;
            int indexOfTheCross = -1;
            int hw2 = crossHalfWidth * 2;
            // Ring of recent values keyed by index modulo twice crossHalfWidth, from which the two
            // samples bracketing the crossing are read back.
            double[] tmpPointValues = new double[hw2];

            IN_SOMD(startIdx);
            do
            {
                while (goodPointsBeforeCross < crossHalfWidth && startPoints < endIdx)
                {
                    tmpPointValues[startPoints % hw2] = value = C1_VAL(startPoints);
                    M_SOM_D(startPoints);
                    if (double.IsNaN(value) == false)
                    {
                        if (value >= threshold)
                        {
                            goodPointsBeforeCross++;
                            indexBeforeCross = startPoints;
                        }
                        else
                            goodPointsBeforeCross = 0;
                    }
                    startPoints++;
                }
                bool saveCamembert = true;
                goodPointsAfterCross = 0;
                while (goodPointsAfterCross < crossHalfWidth && startPoints < endIdx && saveCamembert == true)
                {
                    tmpPointValues[startPoints % hw2] = value = C1_VAL(startPoints);
                    M_SOM_D(startPoints);
                    if (double.IsNaN(value) == false)
                    {
                        if (value < threshold)
                        {
                            if (goodPointsAfterCross == 0) indexFirstCross = startPoints;
                            goodPointsAfterCross++;
                        }
                        else
                        {
                            if (goodPointsAfterCross > 0)
                            {
                                goodPointsBeforeCross = 1;
                                goodPointsAfterCross = 0;
                                saveCamembert = false;
                            }
                            indexBeforeCross = startPoints;
                        }
                    }
                    startPoints++;
                }
            } while (startPoints < endIdx && (goodPointsBeforeCross < crossHalfWidth || goodPointsAfterCross < crossHalfWidth));
            // Linear interpolation between the last sample above and the first below: values 2 at
            // 10 and -2 at 11 with threshold 0 give slope -4, intercept 42 and position 10.5,
            // which Math.Round sends to the even 10. crossTime ends up holding the time of that
            // rounded index.
            if (goodPointsBeforeCross == crossHalfWidth && goodPointsAfterCross == crossHalfWidth)
            {
                double a_droite = (tmpPointValues[indexFirstCross % hw2] - tmpPointValues[indexBeforeCross % hw2]) /
                                    (indexFirstCross - indexBeforeCross);
                double b_droite = tmpPointValues[indexBeforeCross % hw2] - a_droite * indexBeforeCross;
                crossIndexInterpol = (threshold - b_droite) / a_droite;
                indexOfTheCross = (int)Math.Round(crossIndexInterpol);
                crossTime = cEchTim(crossIndexInterpol);
                crossTime = cEchTim(indexOfTheCross);
            }
            // -1 when no crossing was confirmed before endIdx.
            return indexOfTheCross;
        }

        /// <summary>
        /// Backward search from endIdx: first crossHalfWidth samples below threshold, then
        /// crossHalfWidth at or above before them, giving the latest fall before endIdx. Returns -1
        /// at once when startIdx is below crossHalfWidth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FindPreviousTopDownCrossing(int startIdx, int endIdx, ref double crossIndexInterpol, ref double crossTime,
                                                int crossHalfWidth = 1, double threshold = 0.0)
        {
            if (startIdx < crossHalfWidth)
                return -1;

            double value;
            int endPoints = endIdx;

            int indexBeforeCross = -1;
            int indexFirstCross = -1;
            int goodPointsBeforeCross;
            int goodPointsAfterCross = 0;
            int indexOfTheCross = -1;
            int hw2 = crossHalfWidth * 2;
            double[] tmpPointValues = new double[hw2];

            IN_SOMD(endIdx);
            do
            {
                while (goodPointsAfterCross < crossHalfWidth && endPoints > startIdx)
                {
                    tmpPointValues[endPoints % hw2] = value = C1_VAL(endPoints);
                    M_SOM_D_Left(endPoints);
                    if (double.IsNaN(value) == false)
                    {
                        if (value < threshold)
                        {
                            goodPointsAfterCross++;
                            indexBeforeCross = endPoints;
                        }
                        else
                            goodPointsAfterCross = 0;
                    }
                    endPoints--;
                }
                bool saveCamembert = true;
                goodPointsBeforeCross = 0;
                while (goodPointsBeforeCross < crossHalfWidth && endPoints > startIdx && saveCamembert == true)
                {
                    tmpPointValues[endPoints % hw2] = value = C1_VAL(endPoints);
                    M_SOM_D_Left(endPoints);
                    if (double.IsNaN(value) == false)
                    {
                        if (value >= threshold)
                        {
                            if (goodPointsBeforeCross == 0) indexFirstCross = endPoints;
                            goodPointsBeforeCross++;
                        }
                        else
                        {
                            if (goodPointsBeforeCross > 0)
                            {
                                goodPointsAfterCross = 1;
                                goodPointsBeforeCross = 0;
                                saveCamembert = false;
                            }
                            indexBeforeCross = endPoints;
                        }
                    }
                    endPoints--;
                }
            } while (endPoints > startIdx && (goodPointsBeforeCross < crossHalfWidth || goodPointsAfterCross < crossHalfWidth));

            if (goodPointsBeforeCross == crossHalfWidth && goodPointsAfterCross == crossHalfWidth)
            {
                double a_droite = (tmpPointValues[indexFirstCross % hw2] - tmpPointValues[indexBeforeCross % hw2]) /
                                    (indexFirstCross - indexBeforeCross);
                double b_droite = tmpPointValues[indexBeforeCross % hw2] - a_droite * indexBeforeCross;
                crossIndexInterpol = (threshold - b_droite) / a_droite;
                indexOfTheCross = (int)Math.Round(crossIndexInterpol);
                crossTime = cEchTim(crossIndexInterpol);
                crossTime = cEchTim(indexOfTheCross);
            }
            return indexOfTheCross;
        }

        /// <summary>
        /// Rising counterpart of FindTopDownCrossing: crossHalfWidth samples below threshold, then
        /// crossHalfWidth at or above, interpolated the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FindDownTopCrossing(int startIdx, int endIdx, ref double crossIndexInterpol, ref double crossTime,
                                        int crossHalfWidth = 1, double threshold = 0.0)
        {
            double value;
            int startPoints = startIdx;

            int indexBeforeCross = -1;
            int indexFirstCross = -1;
            int goodPointsBeforeCross = 0;
            int goodPointsAfterCross;
            int indexOfTheCross = -1;
            int hw2 = crossHalfWidth * 2;
            double[] tmpPointValues = new double[hw2];

            IN_SOMD(startIdx);
            do
            {
                while (goodPointsBeforeCross < crossHalfWidth && startPoints < endIdx)
                {
                    tmpPointValues[startPoints % hw2] = value = C1_VAL(startPoints);
                    M_SOM_D(startPoints);
                    if (double.IsNaN(value) == false)
                    {
                        if (value < threshold)
                        {
                            goodPointsBeforeCross++;
                            indexBeforeCross = startPoints;
                        }
                        else
                            goodPointsBeforeCross = 0;
                    }
                    startPoints++;
                }
                bool saveCamembert = true;
                goodPointsAfterCross = 0;
                while (goodPointsAfterCross < crossHalfWidth && startPoints < endIdx && saveCamembert == true)
                {
                    tmpPointValues[startPoints % hw2] = value = C1_VAL(startPoints);
                    M_SOM_D(startPoints);
                    if (double.IsNaN(value) == false)
                    {
                        if (value >= threshold)
                        {
                            if (goodPointsAfterCross == 0) indexFirstCross = startPoints;
                            goodPointsAfterCross++;
                        }
                        else
                        {
                            if (goodPointsAfterCross > 0)
                            {
                                goodPointsBeforeCross = 1;
                                goodPointsAfterCross = 0;
                                saveCamembert = false;
                            }
                            indexBeforeCross = startPoints;
                        }
                    }
                    startPoints++;
                }
            } while (startPoints < endIdx && (goodPointsBeforeCross < crossHalfWidth || goodPointsAfterCross < crossHalfWidth));
            if (goodPointsBeforeCross == crossHalfWidth && goodPointsAfterCross == crossHalfWidth)
            {
                double a_droite = (tmpPointValues[indexFirstCross % hw2] - tmpPointValues[indexBeforeCross % hw2]) /
                                    (indexFirstCross - indexBeforeCross);
                double b_droite = tmpPointValues[indexBeforeCross % hw2] - a_droite * indexBeforeCross;
                crossIndexInterpol = (threshold - b_droite) / a_droite;
                indexOfTheCross = (int)Math.Round(crossIndexInterpol);
                crossTime = cEchTim(crossIndexInterpol);
                crossTime = cEchTim(indexOfTheCross);
            }
            return indexOfTheCross;
        }

        /// <summary>
        /// Backward search for the latest rise: samples at or above threshold are collected first
        /// going down, then the samples below that precede them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FindPreviousDownTopCrossing(int startIdx, int endIdx, ref double crossIndexInterpol, ref double crossTime,
                                                int crossHalfWidth = 1, double threshold = 0.0)
        {
            if (startIdx < crossHalfWidth) return -1;

            double value;
            int endPoints = endIdx;

            int indexBeforeCross = -1;
            int indexFirstCross = -1;
            int goodPointsBeforeCross = 0;
            int goodPointsAfterCross;
            int indexOfTheCross = -1;
            int hw2 = crossHalfWidth * 2;
            double[] tmpPointValues = new double[hw2];

            IN_SOMD(endIdx);
            do
            {
                while (goodPointsBeforeCross < crossHalfWidth && endPoints > startIdx)
                {
                    tmpPointValues[endPoints % hw2] = value = C1_VAL(endPoints);
                    M_SOM_D_Left(endPoints);
                    if (double.IsNaN(value) == false)
                    {
                        if (value >= threshold)
                        {
                            goodPointsBeforeCross++;
                            indexBeforeCross = endPoints;
                        }
                        else
                            goodPointsBeforeCross = 0;
                    }
                    endPoints--;
                }
                bool saveCamembert = true;
                goodPointsAfterCross = 0;
                while (goodPointsAfterCross < crossHalfWidth && endPoints > startIdx && saveCamembert == true)
                {
                    tmpPointValues[endPoints % hw2] = value = C1_VAL(endPoints);
                    M_SOM_D_Left(endPoints);
                    if (double.IsNaN(value) == false)
                    {
                        if (value < threshold)
                        {
                            if (goodPointsAfterCross == 0) indexFirstCross = endPoints;
                            goodPointsAfterCross++;
                        }
                        else
                        {
                            if (goodPointsAfterCross > 0)
                            {
                                goodPointsBeforeCross = 1;
                                goodPointsAfterCross = 0;
                                saveCamembert = false;
                            }
                            indexBeforeCross = endPoints;
                        }
                    }
                    endPoints--;
                }
            } while (endPoints > startIdx && (goodPointsBeforeCross < crossHalfWidth || goodPointsAfterCross < crossHalfWidth));

            if (goodPointsBeforeCross == crossHalfWidth && goodPointsAfterCross == crossHalfWidth)
            {
                double a_droite = (tmpPointValues[indexFirstCross % hw2] - tmpPointValues[indexBeforeCross % hw2]) /
                                    (indexFirstCross - indexBeforeCross);
                double b_droite = tmpPointValues[indexBeforeCross % hw2] - a_droite * indexBeforeCross;
                crossIndexInterpol = (threshold - b_droite) / a_droite;
                indexOfTheCross = (int)Math.Round(crossIndexInterpol);
                crossTime = cEchTim(crossIndexInterpol);
                crossTime = cEchTim(indexOfTheCross);
            }
            return indexOfTheCross;
        }

        /// <summary>
        /// Walks successive centred width-3 peaks from startIdx and keeps the highest, each new
        /// search starting one sample after the last peak. The time of each peak arrives in
        /// thisPeakValue, which is what peakTime receives. Returns double.MinValue with peakIndex
        /// -1 when no peak exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindMaximumPositivePeak(int startIdx, int endIdx, out double peakTime, out int peakIndex, double minPeakValue = double.MinValue)
        {
            double peakValue;
            double maximumPeakValue = double.MinValue;
            peakIndex = -1;
            peakTime = 0.0;

            double thisPeakValue;
            int thisPeakIndex;
            int start = startIdx;
            do
            {
                peakValue = FindNextPositivePeak(start, endIdx, out thisPeakValue, out thisPeakIndex, 3, minPeakValue, true);

                // A peak at index 0 counts as none, which also ends the loop.
                if (thisPeakIndex > 0)
                {
                    if (peakValue > maximumPeakValue)
                    {
                        maximumPeakValue = peakValue;
                        peakIndex = thisPeakIndex;
                        peakTime = thisPeakValue;
                    }
                    start = thisPeakIndex + 1;
                }
            } while (thisPeakIndex > 0);
            return maximumPeakValue;
        }

        /// <summary>
        /// Collects up to nbPeaks local maxima as index and value pairs, restarting each search
        /// peakWidth / 2 samples after the last peak, 1 sample for width 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Tuple<int, double>> CountLHLpeaks(int startIdx, int endIdx, int nbPeaks = int.MaxValue, int peakWidth = 3,
            double minPeakValue = double.MinValue, bool peakAtCenter = false)
        {
            List<Tuple<int, double>> peaks = new List<Tuple<int, double>>();
            double thisPeakValue;
            int thisPeakIndex;
            double peakValue;
            int start = startIdx;

            do
            {
                peakValue = FindNextPositivePeak(start, endIdx, out thisPeakValue, out thisPeakIndex, peakWidth, minPeakValue, peakAtCenter);
                if (thisPeakIndex > 0)
                {
                    peaks.Add(new Tuple<int, double>(thisPeakIndex, peakValue));
                    start = thisPeakIndex + (peakWidth / 2);
                    nbPeaks--;
                }
            } while (thisPeakIndex > 0 && (start < endIdx) && nbPeaks > 0);

            return peaks;
        }

        /// <summary>
        /// Width-3 search that requires the peak near the window centre.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindNextPositivePeak(int startIdx, int endIdx, out double peakTime, out int peakIndex, double minPeakValue = double.MinValue)
        {
            return FindNextPositivePeak(startIdx, endIdx, out peakTime, out peakIndex, 3, minPeakValue, true);
        }

        /// <summary>
        /// Slides a window of peakWidth samples forward, tracking its maximum. A peak is reported
        /// when that maximum is at least minPeakValue, lies after startIdx, is neither the newest
        /// nor the oldest sample, and values rise strictly from the oldest sample to it and fall
        /// strictly from it to the newest. Returns the window maximum, also when no peak was found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindNextPositivePeak(int startIdx, int endIdx, out double peakTime, out int peakIndex, int peakWidth, double minPeakValue = double.MinValue, bool peakAtCenter = false)
        {
            double newValue;
            double givenValue = double.MinValue;
            // Rings keyed by index modulo peakWidth.
            Int32[] indexes = new Int32[peakWidth];
            Double[] values = new double[peakWidth];

            int index = startIdx;
            int initialIndexOfMax = -1;
            peakIndex = -1;
            peakTime = 0;

            IN_SOMD(startIdx);

            int count;
            // Primes the window with peakWidth − 1 samples before peaks can be tested.
            for (count = 0; count < peakWidth - 1; count++)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D(index);
                if (double.IsNaN(newValue) == false)
                {
                    if (newValue > givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMax = index;
                    }
                }
                index++;
            }
            // Samples required after the peak when peakAtCenter is set: 1 for width 3, 2 for width
            // 5.
            int peakIndex_2 = (peakWidth - 1) / 2;

            while (index < endIdx && peakIndex < 0)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D(index);

                // The new sample overwrote the slot of the maximum, so the maximum has left the
                // window and the ring is scanned again.
                if (initialIndexOfMax % peakWidth == index % peakWidth)
                {
                    givenValue = double.MinValue;
                    for (int i = 0; i < peakWidth; i++)
                    {
                        if (double.IsNaN(values[i]) == false)
                        {
                            if (values[i] > givenValue)
                            {
                                givenValue = values[i];
                                initialIndexOfMax = indexes[i];
                            }
                        }
                    }
                }
                else if (double.IsNaN(newValue) == false && newValue > givenValue)
                {
                    givenValue = newValue;
                    initialIndexOfMax = index;
                }

                // A maximum whose slot matches (index + 1) is the oldest sample, which the next
                // step drops, so it cannot be an interior peak.
                if (initialIndexOfMax > 0 && givenValue >= minPeakValue && initialIndexOfMax > startIdx && initialIndexOfMax != index && (initialIndexOfMax % peakWidth != (index + 1) % peakWidth))
                {
                    // Width 3, values 1, 3, 2 at 4, 5, 6 and index 6: the descent loop stops at 5
                    // since 2 is below 3, the ascent loop from 4 also stops at 5 since 1 is below
                    // 3, and 6 − 5 is at least 1, so 5 is the peak. A NaN fails both comparisons
                    // and so blocks a peak.
                    for (count = index; count > initialIndexOfMax && values[count % peakWidth] < values[(count - 1) % peakWidth]; count--) ;
                    if (count == initialIndexOfMax)
                    {
                        for (count = index - peakWidth + 1; count < initialIndexOfMax && values[count % peakWidth] < values[(count + 1) % peakWidth]; count++) ;
                        if (count == initialIndexOfMax)
                        {
                            if (peakAtCenter)
                            {
                                if ((index - initialIndexOfMax) >= peakIndex_2)
                                    peakIndex = initialIndexOfMax;
                            }
                            else
                                peakIndex = initialIndexOfMax;
                        }
                    }
                }
                index++;
            }
            if (peakIndex >= 0)
                peakTime = cEchTim(peakIndex);
            return givenValue;
        }

        /// <summary>
        /// Variant without the rise and fall test. It first skips to the first valid sample at or
        /// above minPeakValue, then counts in sumGood the window samples that are NaN or above
        /// minPeakValue; a peak is reported when that count equals peakWidth and the maximum lies
        /// after startIdx and strictly inside the window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindNextPositivePeak1(int startIdx, int endIdx, out double peakTime, out int peakIndex, int peakWidth, double minPeakValue = double.MinValue)
        {
            double newValue;
            double givenValue = double.MinValue;
            Int32[] indexes = new Int32[peakWidth];
            Double[] values = new double[peakWidth];

            peakIndex = -1;
            int index = startIdx;

            IN_SOMD(startIdx);
            do
            {
                newValue = C1_VAL(index);
                M_SOM_D(index++);

                if (double.IsNaN(newValue) == false && newValue >= minPeakValue) break;
            } while (index < endIdx);

            values[(index - 1) % peakWidth] = givenValue = newValue;
            indexes[(index - 1) % peakWidth] = index - 1;
            int initialIndexOfMax = index - 1;

            int sumGood = 1;

            for (int count = 1; count < peakWidth - 1; count++)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D(index);
                if (double.IsNaN(newValue))
                    sumGood++;
                else if (newValue > minPeakValue)
                {
                    sumGood++;
                    if (newValue > givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMax = index;
                    }
                }
                index++;
            }
            while (index < endIdx && peakIndex < 0)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D(index);

                if (double.IsNaN(newValue))
                    sumGood++;
                else if (newValue > minPeakValue)
                {
                    sumGood++;
                    if (initialIndexOfMax < 0)
                    {
                        for (int i = 0; i < peakWidth; i++)
                        {
                            if (double.IsNaN(values[i]) == false)
                            {
                                if (values[i] > givenValue)
                                {
                                    givenValue = values[i];
                                    initialIndexOfMax = indexes[i];
                                }
                            }
                        }
                    }
                    else if (newValue > givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMax = index;
                    }
                }

                if (sumGood == peakWidth && initialIndexOfMax > startIdx && initialIndexOfMax != index && (initialIndexOfMax % peakWidth != (index + 1) % peakWidth))
                {
                    peakIndex = initialIndexOfMax;
                }

                // When the sample about to leave the window counted, the count drops, and a
                // maximum in the newest or oldest slot is forgotten so the ring is scanned again.
                if (double.IsNaN(values[(index + 1) % peakWidth]) || values[(index + 1) % peakWidth] > minPeakValue)
                {
                    sumGood--;
                    if (initialIndexOfMax >= 0)
                    {
                        if (index % peakWidth == initialIndexOfMax % peakWidth || initialIndexOfMax % peakWidth == (index + 1) % peakWidth)
                        {
                            givenValue = double.MinValue;
                            initialIndexOfMax = -1;
                        }
                    }
                }
                // A count at zero or below clears the tracked maximum.
                if (sumGood <= 0)
                {
                    givenValue = double.MinValue;
                    initialIndexOfMax = -1;
                }
                index++;
            }
            if (peakIndex < 0)
                peakTime = 0.0;
            else
                peakTime = peakTime = cEchTim(peakIndex);
            return givenValue;
        }

        /// <summary>
        /// Backward mirror scanning from endIdx down with M_SOM_D_Left: the rise test runs from the
        /// newest, lowest-index sample up to the maximum and the fall test from the oldest,
        /// highest-index sample down to it. Returns double.MinValue with no peak when the range is
        /// narrower than peakWidth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindPreviousPositivePeak(int startIdx, int endIdx, out double peakTime, out int peakIndex, int peakWidth, double minPeakValue = double.MinValue, bool peakAtCenter = false)
        {
            double newValue;
            double givenValue = double.MinValue;
            Int32[] indexes = new Int32[peakWidth];
            Double[] values = new double[peakWidth];

            int index = endIdx;
            peakIndex = -1;
            peakTime = 0;

            if ((endIdx - startIdx) < peakWidth) return givenValue;

            IN_SOMD(endIdx);
            // Starts one past endIdx, outside the window, until a valid sample replaces it.
            int initialIndexOfMax = index + 1;
            int count;
            for (count = 0; count < peakWidth - 1; count++)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D_Left(index);
                if (double.IsNaN(newValue) == false)
                {
                    if (newValue > givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMax = index;
                    }
                }
                index--;
            }

            int indexOfMax_2 = (peakWidth - 1) / 2;

            while (index > startIdx && peakIndex < 0)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D_Left(index);
                if (initialIndexOfMax % peakWidth == index % peakWidth)
                {
                    givenValue = double.MinValue;
                    for (int i = 0; i < peakWidth; i++)
                    {
                        if (double.IsNaN(values[i]) == false)
                        {
                            if (values[i] > givenValue)
                            {
                                givenValue = values[i];
                                initialIndexOfMax = indexes[i];
                            }
                        }
                    }
                }
                else if (double.IsNaN(newValue) == false && newValue > givenValue)
                {
                    givenValue = newValue;
                    initialIndexOfMax = index;
                }
                if (initialIndexOfMax > 0 && givenValue >= minPeakValue && initialIndexOfMax > startIdx && initialIndexOfMax != index && (initialIndexOfMax % peakWidth != (index - 1) % peakWidth))
                {
                    for (count = index; count < initialIndexOfMax && values[count % peakWidth] < values[(count + 1) % peakWidth]; count++) ;
                    if (count == initialIndexOfMax)
                    {
                        for (count = index + peakWidth - 1; count > initialIndexOfMax && values[count % peakWidth] < values[(count - 1) % peakWidth]; count--) ;
                        if (count == initialIndexOfMax)
                        {
                            if (peakAtCenter)
                            {
                                if ((initialIndexOfMax - index) >= indexOfMax_2)
                                    peakIndex = initialIndexOfMax;
                            }
                            else
                                peakIndex = initialIndexOfMax;
                        }
                    }
                }
                index--;
            }
            if (peakIndex >= 0)
                peakTime = cEchTim(peakIndex);
            return givenValue;
        }

        /// <summary>
        /// Backward mirror of FindNextPositivePeak1; here the peak only has to lie above index 0,
        /// not inside the requested range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindPreviousPositivePeak1(int startIdx, int endIdx, out double peakTime, out int peakIndex, int peakWidth, double minPeakValue = double.MinValue)
        {
            double newValue;
            double givenValue = double.MinValue;
            Int32[] indexes = new Int32[peakWidth];
            Double[] values = new double[peakWidth];

            int index = endIdx;
            peakIndex = -1;
            peakTime = 0;

            if ((endIdx - startIdx) < peakWidth) return givenValue;

            IN_SOMD(endIdx);
            do
            {
                newValue = C1_VAL(index);
                M_SOM_D_Left(index--);

                if (double.IsNaN(newValue) == false && newValue >= minPeakValue) break;
            } while (index > startIdx);

            values[(index + 1) % peakWidth] = givenValue = newValue;
            indexes[(index + 1) % peakWidth] = index + 1;
            int initialIndexOfMax = index + 1;

            int sumGood = 1;

            for (int count = 1; count < peakWidth - 1; count++)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D_Left(index);
                if (double.IsNaN(newValue))
                    sumGood++;
                else if (newValue > minPeakValue)
                {
                    sumGood++;
                    if (newValue > givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMax = index;
                    }
                }
                index--;
            }
            while (index > startIdx && peakIndex < 0)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D_Left(index);

                if (double.IsNaN(newValue))
                    sumGood++;
                else if (newValue > minPeakValue)
                {
                    sumGood++;
                    if (initialIndexOfMax < 0)
                    {
                        for (int i = 0; i < peakWidth; i++)
                        {
                            if (double.IsNaN(values[i]) == false)
                            {
                                if (values[i] > givenValue)
                                {
                                    givenValue = values[i];
                                    initialIndexOfMax = indexes[i];
                                }
                            }
                        }
                    }
                    else if (newValue > givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMax = index;
                    }
                }

                if (sumGood == peakWidth && initialIndexOfMax > 0 && initialIndexOfMax != index && (initialIndexOfMax % peakWidth != (index - 1) % peakWidth))
                {
                    peakIndex = initialIndexOfMax;
                }

                if (double.IsNaN(values[(index - 1) % peakWidth]) || values[(index - 1) % peakWidth] > minPeakValue)
                {
                    sumGood--;
                    if (initialIndexOfMax >= 0)
                    {
                        if (index % peakWidth == initialIndexOfMax % peakWidth || initialIndexOfMax % peakWidth == (index - 1) % peakWidth)
                        {
                            givenValue = double.MinValue;
                            initialIndexOfMax = -1;
                        }
                    }
                }
                if (sumGood <= 0)
                {
                    givenValue = double.MinValue;
                    initialIndexOfMax = -1;
                }
                index--;
            }
            if (peakIndex >= 0)
                peakTime = cEchTim(peakIndex);
            return givenValue;
        }

        /// <summary>
        /// Lowest of successive centred width-3 minima; double.MaxValue with peakIndex -1 when none
        /// exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindMinimumNegativePeak(int startIdx, int endIdx, out double peakTime, out int peakIndex, double maxPeakValue = double.MaxValue)
        {
            double peakValue;
            double minimumPeakValue = double.MaxValue;
            peakIndex = -1;
            peakTime = 0.0;

            double thisPeakValue;
            int thisPeakIndex;
            int start = startIdx;
            do
            {
                peakValue = FindNextNegativePeak(start, endIdx, out thisPeakValue, out thisPeakIndex, 3, maxPeakValue, true);
                if (thisPeakIndex > 0)
                {
                    if (peakValue < minimumPeakValue)
                    {
                        minimumPeakValue = peakValue;
                        peakIndex = thisPeakIndex;
                        peakTime = thisPeakValue;
                    }
                    start = thisPeakIndex + 1;
                }
            } while (thisPeakIndex > 0);
            return minimumPeakValue;
        }

        /// <summary>
        /// Minima counterpart of CountLHLpeaks, with maxPeakValue as the upper bound.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Tuple<int, double>> CountHLHpeaks(int startIdx, int endIdx, int nbPeaks = int.MaxValue, int peakWidth = 3,
            double maxPeakValue = double.MaxValue, bool peakAtCenter = false)
        {
            List<Tuple<int, double>> peaks = new List<Tuple<int, double>>();
            double thisPeakValue = 0;
            int thisPeakIndex;
            double peakValue;
            int start = startIdx;

            do
            {
                peakValue = FindNextNegativePeak(start, endIdx, out thisPeakValue, out thisPeakIndex, peakWidth, maxPeakValue, peakAtCenter);
                if (thisPeakIndex > 0)
                {
                    peaks.Add(new Tuple<int, double>(thisPeakIndex, peakValue));
                    start = thisPeakIndex + (peakWidth / 2);
                    nbPeaks--;
                }
            } while (thisPeakIndex > 0 && (start < endIdx) && nbPeaks > 0);

            return peaks;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindNextNegativePeak(int startIdx, int endIdx, out double peakTime, out int peakIndex, double maxPeakValue = double.MaxValue)
        {
            return FindNextNegativePeak(startIdx, endIdx, out peakTime, out peakIndex, 3, maxPeakValue, true);
        }

        /// <summary>
        /// Mirror of FindNextPositivePeak for minima: the window minimum must be at most
        /// maxPeakValue, with values falling strictly to it from the oldest sample and rising
        /// strictly from it to the newest.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindNextNegativePeak(int startIdx, int endIdx, out double peakTime, out int peakIndex, int peakWidth, double maxPeakValue = double.MaxValue, bool peakAtCenter = false)
        {
            double newValue;
            double givenValue = double.MaxValue;
            Int32[] indexes = new Int32[peakWidth];
            Double[] values = new double[peakWidth];

            peakIndex = -1;
            peakTime = 0.0;
            int index = startIdx;
            int initialIndexOfMin = -1;

            IN_SOMD(startIdx);
            int count;
            for (count = 0; count < peakWidth - 1; count++)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D(index);
                if (double.IsNaN(newValue) == false)
                {
                    if (newValue < givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMin = index;
                    }
                }
                index++;
            }
            int indexOfMax_2 = (peakWidth - 1) / 2;

            while (index < endIdx && peakIndex < 0)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D(index);

                if (initialIndexOfMin % peakWidth == index % peakWidth)
                {
                    givenValue = double.MaxValue;
                    for (int i = 0; i < peakWidth; i++)
                    {
                        if (double.IsNaN(values[i]) == false)
                        {
                            if (values[i] < givenValue)
                            {
                                givenValue = values[i];
                                initialIndexOfMin = indexes[i];
                            }
                        }
                    }
                }
                else if (double.IsNaN(newValue) == false && newValue < givenValue)
                {
                    givenValue = newValue;
                    initialIndexOfMin = index;
                }

                if (initialIndexOfMin > 0 && givenValue <= maxPeakValue && initialIndexOfMin > startIdx && initialIndexOfMin != index && (initialIndexOfMin % peakWidth != (index + 1) % peakWidth))
                {
                    for (count = index; count > initialIndexOfMin && values[count % peakWidth] > values[(count - 1) % peakWidth]; count--) ;
                    if (count == initialIndexOfMin)
                    {
                        for (count = index - peakWidth + 1; count < initialIndexOfMin && values[count % peakWidth] > values[(count + 1) % peakWidth]; count++) ;
                        if (count == initialIndexOfMin)
                        {
                            if (peakAtCenter)
                            {
                                if ((index - initialIndexOfMin) >= indexOfMax_2)
                                    peakIndex = initialIndexOfMin;	// on donno comme ca le centre quasi toujours
                            }
                            else
                                peakIndex = initialIndexOfMin;
                        }
                    }
                }
                index++;
            }
            if (peakIndex >= 0)
                peakTime = cEchTim(peakIndex);
            return givenValue;
        }

        /// <summary>
        /// Mirror of FindNextPositivePeak1 counting samples that are NaN or below maxPeakValue; the
        /// minimum only has to lie above index 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindNextNegativePeak1(int startIdx, int endIdx, out double peakTime, out int peakIndex, int peakWidth, double maxPeakValue = double.MaxValue)
        {
            double newValue;
            double givenValue = double.MaxValue;
            Int32[] indexes = new Int32[peakWidth];
            Double[] values = new double[peakWidth];

            peakIndex = -1;
            peakTime = 0.0;
            int index = startIdx;

            IN_SOMD(startIdx);
            do
            {
                newValue = C1_VAL(index);
                M_SOM_D(index++);
                if (double.IsNaN(newValue) == false && newValue <= maxPeakValue) break;
            } while (index < endIdx);

            values[(index - 1) % peakWidth] = givenValue = newValue;
            indexes[(index - 1) % peakWidth] = index - 1;
            int initialIndexOfMin = index - 1;

            int sumGood = 1;

            for (int count = 1; count < peakWidth - 1; count++)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D(index);
                if (double.IsNaN(newValue))
                    sumGood++;
                else if (newValue < maxPeakValue)
                {
                    sumGood++;
                    if (newValue < givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMin = index;
                    }
                }
                index++;
            }
            while (index < endIdx && peakIndex < 0)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D(index);

                if (double.IsNaN(newValue))
                    sumGood++;
                else if (newValue < maxPeakValue)
                {
                    sumGood++;
                    if (initialIndexOfMin < 0)
                    {
                        for (int i = 0; i < peakWidth; i++)
                        {
                            if (double.IsNaN(values[i]) == false)
                            {
                                if (values[i] < givenValue)
                                {
                                    givenValue = values[i];
                                    initialIndexOfMin = indexes[i];
                                }
                            }
                        }
                    }
                    else if (newValue < givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMin = index;
                    }
                }

                if (sumGood == peakWidth && initialIndexOfMin > 0 && initialIndexOfMin != index && (initialIndexOfMin % peakWidth != (index + 1) % peakWidth))
                {
                    peakIndex = initialIndexOfMin;
                }

                if (double.IsNaN(values[(index + 1) % peakWidth]) || values[(index + 1) % peakWidth] < maxPeakValue)
                {
                    sumGood--;
                    if (initialIndexOfMin >= 0)
                    {
                        if (index % peakWidth == initialIndexOfMin % peakWidth || initialIndexOfMin % peakWidth == (index + 1) % peakWidth)
                        {
                            givenValue = double.MaxValue;
                            initialIndexOfMin = -1;
                        }
                    }
                }
                if (sumGood <= 0)
                {
                    givenValue = double.MaxValue;
                    initialIndexOfMin = -1;
                }
                index++;
            }
            if (peakIndex >= 0)
                peakTime = cEchTim(peakIndex);
            return givenValue;
        }

        /// <summary>
        /// Backward search for minima, the mirror of FindPreviousPositivePeak.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double FindPreviousNegativePeak(int startIdx, int endIdx, out double peakTime, out int peakIndex, int peakWidth, double maxPeakValue = double.MaxValue, bool peakAtCenter = false)
        {
            double newValue;
            double givenValue = double.MaxValue;
            Int32[] indexes = new Int32[peakWidth];
            Double[] values = new double[peakWidth];

            int index = endIdx;
            peakIndex = -1;
            peakTime = 0;

            if ((endIdx - startIdx) < peakWidth) return givenValue;

            IN_SOMD(endIdx);
            int initialIndexOfMin = index + 1;
            int count;
            for (count = 0; count < peakWidth - 1; count++)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D_Left(index);
                if (double.IsNaN(newValue) == false)
                {
                    if (newValue < givenValue)
                    {
                        givenValue = newValue;
                        initialIndexOfMin = index;
                    }
                }
                index--;
            }

            int indexOfMax_2 = (peakWidth - 1) / 2;
            while (index > startIdx && peakIndex < 0)
            {
                values[index % peakWidth] = newValue = C1_VAL(index);
                indexes[index % peakWidth] = index;
                M_SOM_D_Left(index);
                if (initialIndexOfMin % peakWidth == index % peakWidth)
                {
                    givenValue = double.MaxValue;
                    for (int i = 0; i < peakWidth; i++)
                    {
                        if (double.IsNaN(values[i]) == false)
                        {
                            if (values[i] < givenValue)
                            {
                                givenValue = values[i];
                                initialIndexOfMin = indexes[i];
                            }
                        }
                    }
                }
                else if (double.IsNaN(newValue) == false && newValue < givenValue)
                {
                    givenValue = newValue;
                    initialIndexOfMin = index;
                }

                if (initialIndexOfMin > 0 && givenValue <= maxPeakValue && initialIndexOfMin > startIdx && initialIndexOfMin != index && (initialIndexOfMin % peakWidth != (index - 1) % peakWidth))
                {
                    for (count = index; count < initialIndexOfMin && values[count % peakWidth] > values[(count + 1) % peakWidth]; count++) ;
                    if (count == initialIndexOfMin)
                    {
                        for (count = index + peakWidth - 1; count > initialIndexOfMin && values[count % peakWidth] > values[(count - 1) % peakWidth]; count--) ;
                        if (count == initialIndexOfMin)
                        {
                            if (peakAtCenter)
                            {
                                if ((initialIndexOfMin - index) >= indexOfMax_2)
                                    peakIndex = initialIndexOfMin;
                            }
                            else
                                peakIndex = initialIndexOfMin;
                        }
                    }
                }
                index--;
            }
            if (peakIndex >= 0)
                peakTime = cEchTim(peakIndex);
            return givenValue;
        }

        #endregion

        #region Load_Save

        /// <summary>
        /// Reads the children of the element the reader stands on until its matching end tag, so
        /// derived element names work as well. Known names set fields, TransformRec and FilterSpecs
        /// parse themselves, and unknown elements are skipped, so child order does not matter. Any
        /// exception stops reading and keeps what was read so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void LoadFromXml(XmlReader reader)
        {
            try
            {
                string Game = reader.Name;
                // Steps past the start tag; each ReadElementContentAs call then consumes its whole
                // element, so only non-element nodes need an explicit Read.
                reader.Read();

                while (reader.NodeType != XmlNodeType.EndElement || reader.Name.Equals(Game) == false)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("name"))
                        {
                            reader.MoveToContent();
                            Name = reader.ReadElementContentAsString();
                        }
                        else if (reader.Name.Equals("unit"))
                        {
                            reader.MoveToContent();
                            unit = reader.ReadElementContentAsString();
                        }
                        else if (reader.Name.Equals("var_deriv"))
                        {
                            reader.MoveToContent();
                            vva = reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals("smooth_deg"))
                        {
                            reader.MoveToContent();
                            degre = reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals("smooth_mu"))
                        {
                            reader.MoveToContent();
                            mu = reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals("TransformRec"))
                        {
                            transformRec.LoadFromXml(reader);
                        }
                        else if (reader.Name.Equals("auto_y"))
                        {
                            reader.MoveToContent();
                            YAutomatic = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals("min_y"))
                        {
                            reader.MoveToContent();
                            YMinimum = reader.ReadElementContentAsDouble();
                        }
                        else if (reader.Name.Equals("max_y"))
                        {
                            reader.MoveToContent();
                            YMaximum = reader.ReadElementContentAsDouble();
                        }
                        else if (reader.Name.Equals("grd_y"))
                        {
                            reader.MoveToContent();
                            YGraduation = reader.ReadElementContentAsDouble();
                        }
                        else if (reader.Name.Equals("auto_x"))
                        {
                            reader.MoveToContent();
                            XAutomatic = reader.ReadElementContentAsBoolean();
                        }
                        else if (string.Equals(reader.Name, "grd_x"))
                        {
                            reader.MoveToContent();
                            XGraduation = reader.ReadElementContentAsInt();
                        }
                        else if (string.Equals(reader.Name, "cross_meth_y"))
                        {
                            reader.MoveToContent();
                            YCrossMethod = (short)reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals("cross_meth_x"))
                        {
                            reader.MoveToContent();
                            XCrossMethod = (short)reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals("cross_val_x"))
                        {
                            // cross_val_x holds XCrossYAt and cross_val_y holds YCrossXAt, the
                            // same pairing PutTo writes.
                            reader.MoveToContent();
                            XCrossYAt = reader.ReadElementContentAsDouble();
                        }
                        else if (reader.Name.Equals("cross_val_y"))
                        {
                            reader.MoveToContent();
                            YCrossXAt = reader.ReadElementContentAsDouble();
                        }
                        else if (reader.Name.Equals("curve_color"))
                        {
                            reader.MoveToContent();
                            CurveColor = XmlUtilities.ReadElementColor(reader);
                        }
                        else if (reader.Name.Equals("curve_thickness"))
                        {
                            reader.MoveToContent();
                            CurveThickness = reader.ReadElementContentAsInt();
                        }
                        else if (reader.Name.Equals("curve_rms"))
                        {
                            reader.MoveToContent();
                            rmsWanted = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals("curve_negativesign"))
                        {
                            reader.MoveToContent();
                            arFiltering = reader.ReadElementContentAsBoolean();
                        }
                        else if (reader.Name.Equals("FilterSpecs"))
                        {
                            filterSpecs.LoadFrom(reader);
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
            catch { }
        }

        /// <summary>
        /// Writes the element that LoadFromXml reads, with the same child names; ranges, filtered
        /// samples and use counts are not saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void PutTo(XmlWriter writer)
        {
            writer.WriteStartElement("CVariable");
            XmlUtilities.WriteElement(writer, "name", Name);
            XmlUtilities.WriteElement(writer, "unit", unit);			// name is still to be used for variable identification
            XmlUtilities.WriteElement(writer, "var_deriv", vva);
            XmlUtilities.WriteElement(writer, "smooth_deg", degre);
            XmlUtilities.WriteElement(writer, "smooth_mu", mu);
            transformRec.PutTo(writer);
            XmlUtilities.WriteElement(writer, "auto_y", YAutomatic);
            XmlUtilities.WriteElement(writer, "min_y", YMinimum);
            XmlUtilities.WriteElement(writer, "max_y", YMaximum);
            XmlUtilities.WriteElement(writer, "grd_y", YGraduation);
            XmlUtilities.WriteElement(writer, "auto_x", XAutomatic);
            XmlUtilities.WriteElement(writer, "grd_x", XGraduation);
            XmlUtilities.WriteElement(writer, "cross_meth_y", (int)YCrossMethod);
            XmlUtilities.WriteElement(writer, "cross_meth_x", (int)XCrossMethod);
            XmlUtilities.WriteElement(writer, "cross_val_y", YCrossXAt);
            XmlUtilities.WriteElement(writer, "cross_val_x", XCrossYAt);
            XmlUtilities.WriteElement(writer, "curve_color", CurveColor);
            XmlUtilities.WriteElement(writer, "curve_thickness", CurveThickness);
            XmlUtilities.WriteElement(writer, "curve_rms", rmsWanted);
            XmlUtilities.WriteElement(writer, "curve_negativesign", arFiltering);
            filterSpecs.PutTo(writer);
            writer.WriteEndElement();
        }

        // lit une variable d'un fichier CSaga
        // c'est une fonction statique qui attend comme param la map 
        // renvoie la variable si succes
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CVariable GetaVariable(Utility_classes.CSagaFile stream, CDocument theDoc, int version)
        {
            // Type tags 20, 21 and 22 create CDynAngle2D3PtsVar, CDynAngle2DHVar and
            // CDynAngle2DVVar; any other tag, or any exception while reading, yields null. The
            // version is set before GetFrom because GetFrom chooses its optional fields by it.
            CVariable theVariable = null;
            bool good = true;
            try
            {
                int theType = stream.ReadInt();
                switch (theType)
                {
                    case 20: theVariable = new CDynAngle2D3PtsVar(theDoc); break;
                    case 21: theVariable = new CDynAngle2DHVar(theDoc); break;
                    case 22: theVariable = new CDynAngle2DVVar(theDoc); break;
                    default: good = false; break;
                }

                if (good && theVariable != null)
                {
                    theVariable.SetVersion(version);
                    theVariable.GetFrom(stream);
                }
                return theVariable;
            }
            catch
            {
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetVersion(int version) { this.version = version; }

        // recupere des donnees dans une map CSaga
        // valeur de retour toujours ignoree
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void GetFrom(Utility_classes.CSagaFile stream)
        {

            // Fields are read in a fixed binary order, with versions gating the optional ones:
            // version 3 adds the divisor, 4 the curve thickness, 2 the filter and transform block,
            // and 6 the backward-pass flag inside that block.
            vva = stream.ReadInt();
            Name = stream.ReadPString();
            degre = stream.ReadInt();
            mu = stream.ReadInt();
            transformRec.offset = stream.ReadFloat();
            transformRec.facteur = stream.ReadFloat();
            if (version >= 3)	// a cause des erreurs perssistentes d'alignscale pour les variables EMG
                transformRec.diviseur = stream.ReadFloat();
            YAutomatic = stream.ReadBool();
            YMinimum = stream.ReadFloat();
            YMaximum = stream.ReadFloat();
            YGraduation = stream.ReadFloat();
            XAutomatic = stream.ReadBool();
            XGraduation = stream.ReadInt();
            // Read only to keep the stream position; the values are discarded.
            stream.ReadShort();		// Always 4 ticks
            stream.ReadShort();		// Always 0 Y grid
            YCrossMethod = stream.ReadShort();
            XCrossMethod = stream.ReadShort();
            XCrossYAt = stream.ReadFloat();
            YCrossXAt = stream.ReadFloat();
            CurveColor = stream.ReadMacColor();
            if (version >= 4)
                CurveThickness = stream.ReadInt();
            if (version >= 2)
            {
                filterSpecs.filterType = (MkFilterType)stream.ReadShort();
                filterSpecs.passMode = (MkFilterMode)stream.ReadShort();
                filterSpecs.order = stream.ReadInt();
                filterSpecs.sampleRate = stream.ReadDouble();
                filterSpecs.corner1 = stream.ReadDouble();
                filterSpecs.corner2 = stream.ReadDouble();
                filterSpecs.chebrip = stream.ReadDouble();
                if (version >= 6)
                    arFiltering = stream.ReadBool();
                rmsWanted = stream.ReadBool();
                transformRec.Operand = (kOpOnVar)stream.ReadShort();
                transformRec.TransformOp = (kTransformOp)stream.ReadShort();
                transformRec.S0 = stream.ReadDouble();
                transformRec.S1 = stream.ReadDouble();
                transformRec.V0 = stream.ReadDouble();
                transformRec.V1 = stream.ReadDouble();
            }

            // Marks the variable as filled from a stream.
            this.loaded = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EditVariable(Form ownerForm, CVariable theVariable, int varType, bool newVar)
        {

        }
        #endregion

        #region contextMenu

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void AddItemTo(ContextMenuStrip menu) { }

        #endregion

        #region ClassStructures

        /// <summary>
        /// Statistic information about a step.
        /// </summary>
        public struct Step
        {
            /// <summary>
            /// Length in samples and first sample index; FindSteps stores the run's deviation in
            /// Rms.
            /// </summary>
            public int Length;
            public int StartIndex;
            public double Rms;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Step(int length, int startIndex) { Length = length; StartIndex = startIndex; Rms = 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Step(int length, int startIndex, double rms) { Length = length; StartIndex = startIndex; Rms = rms; }
        }
        /// <summary>
        /// Useful to mesure a variable where you must found some steps like jump, gait, etc.
        /// </summary>
        public class StepList : List<Step>
        {
            /// <summary>
            /// An empty list leaves int.MaxValue and int.MinValue.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void GetMiniMaxi(out int minimum, out int maximum)
            {
                minimum = int.MaxValue;
                maximum = int.MinValue;
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Length < minimum)
                    {
                        minimum = this[i].Length;
                    }
                    if (this[i].Length > maximum)
                    {
                        maximum = this[i].Length;
                    }
                }
            }

            /// <summary>
            /// Return the index of the longer step.
            /// </summary>
            public int IndexOfMax
            {
                // First index of the longest step, -1 when the list is empty.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    int maximum = int.MinValue;
                    int index = -1;
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (this[i].Length > maximum)
                        {
                            maximum = this[i].Length;
                            index = i;
                        }
                    }
                    return index;
                }
            }

            /// <summary>
            /// Return the index of the shortest step.
            /// </summary>
            public int IndexOfMin
            {
                // First index of the shortest step, -1 when the list is empty.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    int minimum = int.MaxValue;
                    int index = -1;
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (this[i].Length < minimum)
                        {
                            minimum = this[i].Length;
                            index = i;
                        }
                    }
                    return index;
                }
            }

            /// <summary>
            /// Return the mean and the std deviation informations of this step list.
            /// </summary>
            /// <param name="mean">Mean length of each step.</param>
            /// <param name="stdDeviation">Std deviation length of each step.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void GetMeanAndStdDeviation(out double mean, out double stdDeviation)
            {
                // Population deviation of step lengths, the square root of the mean square minus
                // the squared mean: lengths 2 and 4 give mean 3 and deviation 1. An empty list
                // gives NaN for both, since 0 divided by 0 is NaN for doubles.
                double stdDevL = 0.0;
                double stdDevSqL = 0.0;
                foreach (Step step in this)
                {
                    stdDevL += step.Length;
                    stdDevSqL += step.Length * step.Length;
                }
                mean = stdDevL / this.Count;
                stdDeviation = Math.Sqrt(stdDevSqL / this.Count - mean * mean);
            }
        }
        #endregion
    }
}
