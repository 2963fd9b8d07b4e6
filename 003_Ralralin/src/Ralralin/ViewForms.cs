using System.Xml;
using System.Drawing;

using NR4B;
using DraleTix;
using Ralralin.DocClasses;
using Ralralin.Document_Forms;
using Ralralin.Document_Forms.Markers;
using System.Windows.Forms;

namespace Ralralin.Document_Forms.ViewForms
{
	/// <summary>
	/// méthodes de calibration des caméras pour transfromer les coordonnées d'un marker en coordonnées 3d . On ne peut pas  nativement passer des coordonnées 3d d'un point (x y et z) en pixels et vice-versa, ces méthodes le crée une correspondance
	/// </summary>
	public enum ProjectorCalibMethod { DLT, CoplanarPoints }
}

namespace Ralralin.Document_Forms.ViewForms
{
	/// <summary>
	/// INterface à implémenter par les classes projectrices utilisées par les méthodes de calibration
	/// </summary>
	public interface IVideoProjector
	{
		/// <summary>
		/// Get the number of the video associated to the projector.
		/// </summary>
		int NuVideo { get; }
		/// <summary>
		/// Get the name of the video associated to the projector.
		/// </summary>
		string CameraName { get; }
		/// <summary>
		/// projette un point 3D monde réel dans la camera ou il a ete enregistré, retourne l'evital de l'image contenant le marker
		/// </summary>
		/// <param name="t3d">point 3d</param>
		/// <returns>retourne le point 2d</returns>
		Point Project(float[] t3d);
		/// <summary>
		/// Coordonnees 3D projectées: changement de coord passage dans repere "Reel"
		/// </summary>
		/// <param name="t3d"></param>
		/// <returns>Screen coord for missing camera</returns>
		Point ProjectToCam(float[] t3d);
		/// <summary>
		/// Returns a textual description of the projection type.
		/// </summary>
		string TypeString { get; }

		/// <summary>
		/// Returns the amount the pixel coordinates are multiplied by when a blob is captured 
		/// from the camera, based on the projector's calibration. A value of 2 indicates
		/// that pixel coordinates from the blob subsystem are doubled when projected onto
		/// the image. (Generally, reduces the amount of processing the system will do.)
		/// </summary>
		int BlobsMagnification { get; set; }

		/// <summary>
		/// Returns true if calibration succeeded.
		/// </summary>
		bool Succeeded { get; }

		/// <summary>
		/// Returns the optical center of the camera.
		/// </summary>
		VectorD OpticalCenter { get; }

		/// <summary>
		/// This interface exposes the value read-only and fixes no unit for it.
		/// </summary>
		double RmsError { get; }

		/// <summary>
		/// Saves the projector.
		/// </summary>
		void Save(XmlWriter writer);
	}
}
