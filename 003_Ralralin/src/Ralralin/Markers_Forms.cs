using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;

namespace Ralralin.DocClasses.Markers_Classes
{
	/// <summary>
    /// Paramètres associés à un marqueurs concernant la narration
    /// </summary>
    public enum MarkerParam
    {
        /// <summary>
        /// Setting Unknown to -1 makes Number 0, Name 1, ShortName 2, Visible 3, Color 4, Radius 5
        /// and Interpolable 6. default(MarkerParam) is 0, which is Number, not Unknown, so an
        /// uninitialised parameter does not read as unknown. Inserting a member before Interpolable
        /// shifts every value after it.
        /// </summary>
        Unknown=-1,
        Number,
        Name,
        ShortName,
        Visible,
        Color,
        Radius,
        Interpolable
    }

	/// <summary>
	/// types de mesurages dynamiques
	/// </summary>
	public enum DynMeasureTypes 
	{ 
		///<summary>
		///calcul d'angle suivant 3 points
		///</summary>
		Angle3Pts,
		///<summary>
		///calcul d'angle entre la verticale et la droite définie par deux points
		///</summary>
		AngleVerti,
		///<summary>
		///calcul d'angle entre l'horizontale et la droite définie par deux points
		///</summary>
		AngleHori
	};
}

namespace Ralralin.Document_Forms.Markers
{
	/// <summary>
	/// Spécifie le rôle du bouton de gauche de la souris
	/// </summary>
	public enum LeftButtonUsages
	{
		/// <summary>
		/// Le bouton de gauche ne joue pas le rôle de Marker
		/// </summary>
		ViewControl,

		/// <summary>
		/// Le bouton de gauche renomme les bâtons par click 
		/// </summary>
		StickDesing,

		/// <summary>
		/// le clic gauche permet d'échanger les markers
		/// </summary>
		MarkerExchange,

		/// <summary>
		/// le clic gauche calcul l'angle des trois derniers points cliqués
		/// </summary>
		Angles3Pts,

		/// <summary>
		/// le clic gauche calcul l'angle par rapport à l'horizontale des deux derniers points cliqués
		/// </summary>
		AngleH,

		/// <summary>
		/// le clic gauche calcul l'angle par rapport à l'verticale des deux derniers points cliqués
		/// </summary>
		AngleV
	}



}

namespace Ralralin.Document_Forms.Markers
{

	/// <summary>
	/// interface des classes de trajectoire des markers ou de kinegrammes
	/// </summary>
	public interface ICineContainer
	{
		/// <summary>
		/// Marker pointé par le curseur
		/// </summary>
		/// <param name="cursorPosition">position du curseur</param>
		/// <param name="pickInside">si pickInside est <c>vrai</c> la pointe du curseur peut être dans n'importe quel point du cercle formé pour la marker, autrement il doit graphiquement display-appuyer sur le cercle du marker</param>
		/// <returns>le marker pointé ou null si non trouvé</returns>
		Marker GetPointedMarker(System.Drawing.Point cursorPosition, bool pickInside);

		/// <summary>
		/// Renvoi le marker pointé sur la trajectoire. En mode animation renvoie le marker si le curseur passe sur la couleur de la trajectoire
		/// </summary>
		/// <param name="cursorPosition">position</param>
		/// <returns>le marker pointé ou null si non trouvé</returns>
		Marker GetPointedMarkerTrajectory(System.Drawing.Point cursorPosition);

		/// <summary>
		/// Renomme le marker pointé par le curseur.
		/// </summary>
		/// <param name="markerToRename">marker à renommer</param>
		/// <param name="marker">marker pointé par le curseur</param>
		void SetMarkerNumber(Marker markerToRename, Marker marker);

		/// <summary>
		/// Obtient le batton pointé par le curseur.
		/// </summary>
		/// <param name="cursorPosition">position</param>
		/// <returns>le batton pointé ou null si non trouvé</returns>
		/// <remarks>N'est-ce pas dans BatonTrajrendering</remarks>
		Baton GetPointedBaton(System.Drawing.Point cursorPosition);

		/// <summary>
		/// appelle CtrlShiftKeysClear de l'objet courant 
		/// </summary>
		new void CtrlShiftKeysClear();

		/// <summary>
		/// met à jour le control courant
		/// </summary>
		new void Refresh();

		/// <summary>
		/// lance méthode de renumérotation des bâtons. Cf annotations du contextMenuStrip "Renumerotation " dans claform.cs pour le mode d'emploi détaillé.
		/// </summary>
		void ApplyRenumBefore();

		/// <summary>
		/// lance méthode de renumérotation des bâtons. Cf annotations du contextMenuStrip "Renumerotation " dans claform.cs pour le mode d'emploi détaillé.
		/// </summary>
		void ApplyRenumAll();

		/// <summary>
		/// lance méthode de renumérotation des bâtons. Cf annotations du contextMenuStrip "Renumerotation " dans claform.cs pour le mode d'emploi détaillé.
		/// </summary>
		void ApplyRenumAfter();

		/// <summary>
		/// Obtient une marker en fonction d'index physique
		/// </summary>
		/// <param name="markerNum">index du marker</param>
		/// <param name="location">position obtenue</param>
		/// <param name="timeValue">temps correspondant à la position</param>
		/// <returns>la position pour le curseur</returns>
		bool GetMarkerLocation(int markerNum, ref System.Drawing.Point location, float timeValue);

		/// <summary>
		/// Clear des noms
		/// </summary>
		void ApplyClearNumsBefore();
		/// <summary>
		/// Clear des noms
		/// </summary>
		void ApplyClearNumsAll();
		/// <summary>
		/// Clear des noms
		/// </summary>
		void ApplyClearNumsAfter();

		/// <summary>
		/// Lance renumérotation "de haut à bas"
		/// </summary>
		void NumberTopDown();

		/// <summary>
		/// Lance renumérotation "de bas en haut"
		/// </summary>
		void NumberDownTop();

		/// <summary>
		/// Applique à toutes les images la méthode de tracking appelée tracking naile. "Recopie" de l'image courante
		/// </summary>
		void TrackBefore();
		/// <summary>
		/// Applique à toutes les images la méthode de tracking appelée tracking naile. Voir ProcMark.NormalizeMarkersInUserArray();
		/// </summary>
		void TrackAll();
		/// <summary>
		/// Applique à toutes les images la méthode de tracking appelée tracking naile. "Recopie de l'image courante"
		/// </summary>
		void TrackAfter();

		/// <summary>
		/// Getter/setter pour FullDurationTrajAndKine
		/// </summary>
		bool FullDurationTrajAndKine { get; set; }

		/// <summary>
		/// Getter/setter pour AllKinegramsVisible
		/// </summary>
		bool AllKinegramsVisible { get; set; }

		/// <summary>
		/// Getter/setter pour TrajectoriesVisible
		/// </summary>
		bool TrajectoriesVisible { get; set; }

		/// <summary>
		/// Getter/setter pour AnimatedKinegramVisible
		/// </summary>
		bool AnimatedKinegramVisible { get; set; }

		/// <summary>
		/// Getter/setter pour MarkersAtImVisible
		/// </summary>
		bool MarkersAtImVisible { get; set; }

		/// <summary>
		/// Getter/setter pour KineAtImVisible
		/// </summary>
		bool KineAtImVisible { get; set; }

		/// <summary>
		/// Getter/setter pour DynMeasuresAtImVisible
		/// </summary>
		bool DynMeasuresAtImVisible { get; set; }

		/// <summary>
		/// accès à l'accesseur de record 2D
		/// </summary>
		CData2DAccess Data2DAccess { get; }
		/// <summary>
		/// si true autorise la renumérotation. Avant appel DoRenum() vérifier si la condition est respectée
		/// </summary>
		bool RenumAvailable { get; }

	}
}
