using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using NR4B;
using DraleTix;
using Ralralin.DocClasses;
using Ralralin.Document_Forms;
using Ralralin.Document_Forms.ViewForms;


namespace Ralralin
{
	/// <summary>
	/// controle pour afficher une vidéo ou une playlist de vidéo
	/// </summary>
	public interface IVideoPanel
	{
		/// <summary>
		/// Obtient le tailler d'image à utiliser pour être affichée avec son ratio natif en fonction d'une taille sans contraintes
		/// </summary>
		/// <param name="width">largeur maximale</param>
		/// <param name="height">hauteur maximale</param>
		Size GetSizeWithNativeRatio(int width, int height);
		/// <summary>
		/// Taille de la vidéo courante s'il y a au moins un clip asscocié
		/// </summary>
		Size NativeVideoSize { get; }
		// début des membres également implémentés par les Form. Contrôles devraient aussi les implémenter.
		/// <summary>
		/// taille du control
		/// </summary>
		new Size Size { get; set; }
		/// <summary>
		/// position du control
		/// </summary>
		new Point Location { get; set; }
		/// <summary>
		/// left du rectangle correspondant au control
		/// </summary>
		int Left { get; set; }
		/// <summary>
		/// top du rectangle correspondant au control
		/// </summary>
		int Top { get; set; }

		/// <summary>
		/// right du rectangle correspondant au control
		/// </summary>
		int Right { get; }
		/// <summary>
		/// bottom du rectangle correspondant au control
		/// </summary>
		int Bottom { get; }
		/// <summary>
		/// width du rectangle correspondant au control
		/// </summary>
		int Width { get; set; }
		/// <summary>
		/// height du rectangle correspondant au control
		/// </summary>
		int Height { get; set; }

		/// <summary>
		/// menu affiché lors d'un clic droit sur l'image principale
		/// </summary>
		ContextMenuStrip ContextMenuStrip { get; set; }

		/// <summary>
		/// libere les resources associées à la videopanel
		/// </summary>
		new void Dispose();
		// fin des membres également implémentés par les form.
		/// <summary>
		/// Image courante
		/// </summary>
		Bitmap CurrentImage { get; }

		/// <summary>
		/// Document
		/// </summary>
		CDocument Document { get; }

		/// <summary>
		/// Recupre la form qui contient la videopanel
		/// </summary>
		Form FindForm();

		/// <summary>
		/// Lecteur vidéo
		/// </summary>
		VideoPlayer VideoPlayer { get; }

		/// <summary>
		/// Sert à capturer images
		/// </summary>
		VideoCaptureGraph VideoCaptureGraph { get; set; }

		/// <summary>
		/// Affiche le message d'absence d'image pour la caméra correspondante
		/// </summary>
		void DrawNoImage();

		/// <summary>
		/// Dessine les mesurages mesures
		/// </summary>
		/// <param name="timeValue">temps donné</param>
		void DrawMeasures(float timeValue);

		/// <summary>
		/// met à jour le zoom courant en fonction de la form contenant
		/// </summary>
		void UpdateZoom();

		/// <summary>
		/// acquiert ou retourne la <see cref="ProjectorCalibForm">ProjectorCalibrationForm</see> en cours d'execution (null si elle n'existe pas)
		/// </summary>
		ProjectorCalibForm ProjectorCalibrationForm { get; set; }
		
		/// <summary>
		/// retourne la form cV contenant le videoPanel
		/// </summary>
		IVideoForm VideoForm { get; }

		/// <summary>
		/// Points saisis sur l'image par l'utilisateur pour calibrer la projection 2D/3D
		/// </summary>
		List<PointD> CalibImagePoints { get; }

		/// <summary>
		/// Efface les points saisis sur l'image par l'utilisateur pour calibrer la projection 2D/3D
		/// </summary>
		void ClearCalibImagePoints();
	}
}
