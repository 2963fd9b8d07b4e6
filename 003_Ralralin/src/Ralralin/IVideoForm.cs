using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using DraleTix;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Measure;
using Ralralin.Utility_classes;
using Ralralin.Time_Events;
using Ralralin.Pref;


namespace Ralralin
{
	/// <summary>
	/// Interface utilisée par la form untilisé pour les lecteurs vidéos a implémenter par la form dérivée de CViewForm.
	/// Elle centralise les données utilisé par les méthodes de l'interface IVideoPanel
	/// </summary>
	public interface IVideoForm
	{
		/// <summary>
		/// vrai s'il y a une lecture en cours
		/// autrement probablement une acquisition
		/// </summary>
		bool PlayingMode { get; }

		/// <summary>
		/// vrai si en mode lecture
		/// </summary>
		bool Playing { get; }
		/// <summary>
		/// Etat de l'affichage des images
		/// </summary>
		MixingModes MixingMode { get; }
		/// <summary>
		/// Recupration du mode principal courant qui permet le mode standard, multiplication des caméras
		/// </summary>
		uint CurrMainMode { get; }
		/// <summary>
		/// Recuperation ou set de la vidéo en cours de traitement
		/// </summary>
		int CurrPointedStream { get; set;}
		/// <summary>
		/// Recupration du nombre de stream affichée
		/// </summary>
		int CurrNbStream { get; }
		/// <summary>
		/// mode de mesurage actif
		/// </summary>
		StaticMeasure.MeasureModes MeasureMode { get; }

		/// <summary>
		/// <c>Vrai</c> si les measures sont masquées
		/// </summary>
		bool HideMeasures { get; }

		/// <summary>
		/// tableau des measures actifs
		/// </summary>
		CMeasureArray Measures { get; }

		/// <summary>
		/// Obtient le temps courant de la lecture
		/// </summary>
		float CurrentTime { get; }

		/// <summary>
		/// Indique si le son associé aux vidéo est coupé ou pas
		/// </summary>
		bool Mute { get; }

		/// <summary>
		/// retourne l'offset en frame d'une video donnée par rapport au test
		/// </summary>
		float GetVideoOffset(int nuVideo);

		/// <summary>
		/// tableau des rectangles definissant les zônes où sont affichées les videos charegées
		/// </summary>
		NormRect[] StreamRect { get; }

		/// <summary>
		/// appelle getMixingSubMode
		/// </summary>
		void GetMixingSubMode();
		/// <summary>
		/// Document ouvert lors de la création de la form
		/// </summary>
		CDocument Document { get; }
		/// <summary>
		/// Obtient la liste des panels video utilisées
		/// </summary>
		List<IVideoPanel> VideoPanels { get;}
		/// <summary>
		/// Both read and write are exposed, so any holder of the form can replace or clear it.
		/// IVideoPanel declares a property with the same name and type.
		/// </summary>
		ProjectorCalibForm ProjectorCalibrationForm { get; set; }

		/// <summary>
		/// Indique si l'utilisateur est en train de saisir les points pour la calibration des caméras (CTRL_SHIFT_M)
		/// </summary>
		bool EnterCalibPtsMode { get; }

		/// <summary>
		/// Tooltip à afficher sur les videopanels quand on travaille avec des points de calibration
		/// </summary>
		ToolTip ToolTip { get; }

		/// <summary>
		/// Nombre de vidéo utilisé à l'afficheage = panels.Count - si l'affichage par pages imposé
		/// </summary>
		int NbVideo { get; }

		/// <summary>
		/// index du lecteur video où se trouve l'icone, afin de gérer les clips vidéo drag drop, lors de l'export en ts.fi vidéo = miniatures. A gérer ds les open des vidéos et le FormWindowState
		/// </summary>
		int FillingVideoIdx { get; }

		/// <summary>
		/// retourne l'image de la caméra souhaitée
		/// </summary>
		/// <param name="nuVideo">numéro de la caméra souhaitée</param>
		Image GetCurrentImage(int nuVideo);
		/// <summary>
		/// Lancement de la calibration de la vidéo en double-cliquant au sein du video panel
		/// </summary>
		void OnVideoPlayerDoubleClic(int nuVideo);

		/// <summary>
		/// These read-only views expose modifier key state. CtrlShiftKeysDown is a separate member,
		/// not defined here as the other two combined.
		/// </summary>
		bool ShiftKeyDown { get; }
		bool CtrlKeyDown { get; }
		bool CtrlShiftKeysDown { get; }
		/// <summary>
		/// This is the only member here that changes that key state. ICineContainer redeclares it
		/// with new and calls it on the current object.
		/// </summary>
		void CtrlShiftKeysClear();
	}
}
