/*
 * Declares the constants, enums, delegates and small structs shared by the document, graph and
 * variable classes: file version numbers, special values, type codes, bit masks and scale
 * settings. These types carry no behaviour, and other code stores and compares their numeric
 * values.
 */
namespace Ralralin.DocClasses
{
	/// <summary>
	/// Versions des fichiers
	/// </summary>
	public struct VersionFile
	{
		/// <summary>
		/// Each file kind has a V constant and a Vm constant, for example VSESSION 14 with
		/// VmSESSION 1. Being const, the values are copied into the assemblies that use them when
		/// those assemblies compile, so a change only reaches them after they are rebuilt.
		/// </summary>
		public const int VSESSION = 14;
		public const int VmSESSION = 1;
		public const int VFILE2D = 8;
		public const int VmFILE2D = 3;
		public const int VFILE3D = 6;
		public const int VmFILE3D = 4;
		public const int VMODEL = 6;
		public const int VmMODEL = 1;
		public const int VSEGMENT = 1;
		public const int VmSEGMENT = 1;
		public const int VGRAPH = 3;
		public const int VmGRAPH = 1;
		public const int VVARIABLE = 7;
		public const int VmVARIABLE = 1;
		public const int VPLAN = 1;
		public const int VmPLAN = 1;
		public const int VANALOG = 7;
		public const int VmANALOG = 2;
		public const int VCONFAD = 3;
		public const int VmCONFAD = 2;
		public const int VFICHE = 1;
		public const int VmFICHE = 1;
		public const int VTIMEEVENTS = 5;
		public const int VmTIMEEVENTS = 1;
		public const int VSUBJECTINFO = 1;
		public const int VmSUBJECTINFO = 1;
		public const int VMarkersDef = 2;
		public const int VmMarkersDef = 1;
		public const int VFOOTSCAN = 1;
		public const int VmFOOTSCAN = 1;
		public const int VMobiEmgBT = 3;
		public const int VmMobiEmgBT = 1;
		public const int VBodyModel = 1;
		public const int VmBodyModel = 1;
		public const int VDynMeasures = 1;
		public const int VmDynMeasures = 1;
	}

	/// <summary>
	/// Valeurs particulières
	/// </summary>
	public struct kValue
	{
		public const float MCOOR = 100000f;
		/// <summary>
		/// Equal to int.MaxValue, the largest value an int can hold.
		/// </summary>
		public const int badRef = 2147483647;
	}
}

namespace Ralralin.DocClasses.Graph_Classes
{
	/// <summary>
	/// Appelé à la fin du dessin
	/// </summary>
	public delegate void EndDrawCallBack();

	/// <summary>
	/// Notification d'un changement de graphe
	/// </summary>
	public delegate void Handler_GraphChange(CGraph graphProvider, int reason, object info);

	/// <summary>
	/// Mode d'affichage des event times dans les graphes
	/// </summary>
	public enum TEsdisplayedMode
	{
		None,
		All,
		ByCategories
	}

	/// <summary>
	/// Raisons de changement d'un graphe
	/// </summary>
	public struct kGraphReasons
	{
		/// <summary>
		/// These are int constants rather than enum members, so they fit the int reason parameter
		/// of Handler_GraphChange without a cast.
		/// </summary>
		public const int defChanged = 0;
		public const int markRemoved = 1;
	}

	/// <summary>
	/// Types de graphes
	/// </summary>
	public struct kGraphType
	{
		/// <summary>
		/// kUndefined 0 is what an int graph type holds until it is set; the other codes run from 1
		/// to 17 without gaps.
		/// </summary>
		public const int kUndefined = 0;
		public const int k1KineXYZ = 1;
		public const int kKinesXYZ = 2;
		public const int kAnimKineXYZ = 3;
		public const int k1Kine2D = 4;
		public const int kKines2D = 5;
		public const int kAnimKine2D = 6;
		public const int k1Kine3D = 7;
		public const int kKines3D = 8;
		public const int kAnimKine3D = 9;
		public const int kMonoVar = 10;
		public const int kMultiVar = 11;
		public const int kVary_Varx = 12;
		public const int kFPForce = 13;
		public const int kFPForcePosition = 14;
		public const int kIdentifier2D = 15;
		public const int k1KineXYZIdent = 16;
		public const int k1Kine3DIdent = 17;
	}
}

namespace Ralralin.DocClasses.Variable_Classes
{
	/// <summary>
	/// Notification d'un changement de variable
	/// </summary>
	public delegate void Handler_ObjectChange(CVariable varProvider, int reason, object info);

	/// <summary>
	/// Origine des données des variables
	/// </summary>
	public enum VarAre
	{
		/// <summary>
		/// k2Dand3D is 0, so a VarAre field that was never assigned reads as k2Dand3D.
		/// </summary>
		k2Dand3D,
		kOnly2D,
		kOnlyAD,
		kOnly3D
	}

	/// <summary>
	/// Constantes générales des variables
	/// </summary>
	public struct VarGenConst
	{
		public const int nothing = 0;
		/// <summary>
		/// axeX, axeY and axeZ are the powers of two 1, 2 and 4, so they combine with | into a
		/// mask. For example, axeX | axeZ = 5, (mask &amp; axeY) != 0 tests for Y, and nothing (0)
		/// is the empty mask.
		/// </summary>
		public const int axeX = 1;
		public const int axeY = 2;
		public const int axeZ = 4;
		/// <summary>
		/// valeur, vitesse and acceler reuse the values 1, 2 and 4, as do force, moment and cof
		/// below, so a mask value on its own does not show which group it belongs to.
		/// </summary>
		public const int valeur = 1;
		public const int vitesse = 2;
		public const int acceler = 4;
		public const int force = 1;
		public const int moment = 2;
		public const int cof = 4;
		/// <summary>
		/// order_XYZ and order_XvXaX are 0 and 1, which makes them plain alternatives rather than
		/// bits.
		/// </summary>
		public const int order_XYZ = 0;
		public const int order_XvXaX = 1;
	}

	/// <summary>
	/// Echelle verticale d'une variable
	/// </summary>
	public struct VarScale
	{
		public bool YAutomatic;
		public double YMinimum;
		public double YMaximum;
		public double YGraduation;
		public short XCrossMethod;
		public double XCrossYAt;
	}

	/// <summary>
	/// Echelle de temps d'une variable
	/// </summary>
	public struct VarTimeScale
	{
		public bool XAutomatic;
		public int XGraduation;
		public short YCrossMethod;
		public double YCrossXAt;
	}

	/// <summary>
	/// Opérations applicables à une variable
	/// </summary>
	public enum kOpOnVar : short
	{
		/// <summary>
		/// The underlying type is short and the members are numbered 0 to 16 in declaration order,
		/// so inserting or moving a member renumbers every member after it.
		/// </summary>
		Equal,
		Neg,
		Absolute,
		Square,
		Cube,
		SquareRoot,
		CubicRoot,
		Sinus,
		Cosinus,
		Tangent,
		ArcSinus,
		ArcCosinus,
		ArcTangent,
		Logarithm,
		Logarithm10,
		Exponential,
		Inverse
	}

	/// <summary>
	/// Transformations applicables à une variable
	/// </summary>
	public enum kTransformOp : short
	{
		None,
		ThresoldUp,
		ThresoldDown,
		ThresoldUpDown,
		SatureUpDown,
		Binaire,
		BooleanWind,
		Discrete,
		Integral,
		DblIntegral,
		CadenceUp,
		CadenceDown
	}

	/// <summary>
	/// Ordres de dérivation
	/// </summary>
	public struct kVarDerivOrder
	{
		/// <summary>
		/// kSomme is -1, below kValeur 0; the remaining members run up to 3.
		/// </summary>
		public const int kSomme = -1;
		public const int kValeur = 0;
		public const int kVitesse = 1;
		public const int kAccelere = 2;
		public const int kDerive3 = 3;
	}

	/// <summary>
	/// Types de variables
	/// </summary>
	public struct kVarType
	{
		/// <summary>
		/// Codes 1 to 24 are contiguous, but kIMPORTEDVAR2 and kPressureSum jump to 101 and 102, so
		/// a range check such as code &lt;= 24 leaves them out.
		/// </summary>
		public const int kCOOR3D = 1;
		public const int kANG2V = 2;
		public const int kANG1P = 3;
		public const int kCOOR2D = 4;
		public const int kDISTANCE = 5;
		public const int kPOSITION = 6;
		public const int kANALOG = 7;
		public const int kFORCE = 8;
		public const int kMOMENT = 9;
		public const int kAPPLIC = 10;
		public const int kEULER = 11;
		public const int kV_ROT_A = 12;
		public const int kANGP2 = 13;
		public const int kANGAXE = 14;
		public const int kEULERPARAM = 15;
		public const int kEULERSPEED = 16;
		public const int kTWOVARCOMBI = 17;
		public const int kBLUECHANNEL = 18;
		public const int kIMPORTEDVAR = 19;
		public const int kDynAngle2D3Pts = 20;
		public const int kDynAngle2DH = 21;
		public const int kDynAngle2DV = 22;
		public const int kMicrostrainChannel = 23;
		public const int kEventVar = 24;
		public const int kIMPORTEDVAR2 = 101;
		public const int kPressureSum = 102;
	}
}
