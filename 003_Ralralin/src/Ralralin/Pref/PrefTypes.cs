namespace Ralralin.Application_Forms.Pref
{
	/// <summary>
	/// Contenu du commentaire
	/// </summary>
	public enum CommentMode
	{
		/// <summary>
		/// none is 0, so a default CommentMode is none. The same holds for TestInfoMode.
		/// </summary>
		none,
		nameDate,
		nameDateHour,
		testComment
	}

	/// <summary>
	/// Informations du test affichées
	/// </summary>
	public enum TestInfoMode
	{
		none,
		name,
		nameDate,
		nameDateHour
	}
}

namespace Ralralin.Pref
{
	/// <summary>
	/// Catégories de préférences
	/// </summary>
	public enum PrefCategories : uint
	{
		/// <summary>
		/// Each category is a single bit from 1 to 2048, so categories can be OR-ed together.
		/// CuurentCategory is 0, the empty set and the default value.
		/// </summary>
		CuurentCategory = 0u,
		Generalities = 1u,
		Printing = 2u,
		Capture = 4u,
		Play = 8u,
		TimeEvents = 16u,
		Measures = 32u,
		Pressures = 64u,
		VideoScreen = 128u,
		Kinematics = 256u,
		Graphs = 512u,
		Export = 1024u,
		B3DView = 2048u
	}

	/// <summary>
	/// Rapports de taille
	/// </summary>
	public enum SizeRatios
	{
		r1over1,
		r3over4,
		r1over2,
		r3over8,
		r1over4,
		maximum
	}

	/// <summary>
	/// Unités d'angle
	/// </summary>
	public struct kAngleUnit
	{
		/// <summary>
		/// Units start at 1, so 0 is not a valid unit.
		/// </summary>
		public const short Degre = 1;
		public const short Radian = 2;
		public const short Grade = 3;
	}

	/// <summary>
	/// Axes
	/// </summary>
	public struct kAxis
	{
		public const short X = 0;
		public const short Y = 1;
		public const short Z = 2;
	}

	/// <summary>
	/// Sens de pilotage
	/// </summary>
	public enum kPilotage
	{
		/// <summary>
		/// Backward and Forward are -1 and 1, so the value can serve directly as a step sign.
		/// </summary>
		Backward = -1,
		Forward = 1
	}

	/// <summary>
	/// Vues
	/// </summary>
	public struct kView
	{
		/// <summary>
		/// The three planes are 0 to 2, and the 3D view follows at 3.
		/// </summary>
		public const short kXOY = 0;
		public const short kYOZ = 1;
		public const short kXOZ = 2;
		public const short k3DView = 3;
	}
}
