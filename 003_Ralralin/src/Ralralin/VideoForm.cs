using System.ServiceModel;
using System.Xml.Serialization;
using System.Windows.Forms;

using DraleTix;
using Ralralin.Time_Events;
using Ralralin.DocClasses;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.DocClasses.Graph_Classes;
using Ralralin.InOut;
using Ralralin.Document_Forms;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.Pressures;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Utility_classes;
using Ralralin.Pref;
using Ralralin.Application_Forms;
using Ralralin.Measure;
using Ralralin.DocClasses.Variable_Classes;

namespace Ralralin
{
	/// <summary>
	/// Etat de l'affichage des images
	/// </summary>
	public enum MixingModes
	{
		/// <summary>
		/// None is 0, so a default MixingModes is None.
		/// </summary>
		None,
		Verti1,
		Horiz1,
		Verti2,
		Horiz2,
		PIP,
		Blend,
		zoom
	}

	/// <summary>
	/// Mode d'affichage plein écran des vidéos
	/// </summary>
	public enum VideoScreenMode
	{
		VideoOnly,
		MainWindow,
		AllWindows,
		Export
	}

	/// <summary>
	/// Etapes de l'enregistrement
	/// </summary>
	public enum RecordingStages
	{
		NotStarted,
		Capturing,
		WrintingAvi,
		Completed,
		/// <summary>
		/// Recording is an alias of Capturing (both 1). Numbering then resumes after it, so
		/// RecordingWasMinimumDurationMet is 2, the same value as WrintingAvi. Comparisons and
		/// ToString cannot tell those two apart.
		/// </summary>
		Recording = Capturing,
		RecordingWasMinimumDurationMet
	}

	/// <summary>
	/// Mode de compression des vidéos
	/// </summary>
	public enum CompressMode
	{
		/// <summary>
		/// RealTimeCompression is 0, the default mode.
		/// </summary>
		RealTimeCompression,
		RealTimeStreaming,
		DeferredTimeCompression
	}

	/// <summary>
	/// Format des pixels des caméras GenICam
	/// </summary>
	public enum GenICameraColorMode
	{
		/// <summary>
		/// Values are explicit and have gaps, so they cannot be used as indexes. A new member needs
		/// its own explicit value.
		/// </summary>
		BGRA8Packed = 0,
		BGR8Packed = 1,
		BGR565Packed = 2,
		BGR5Packed = 3,
		Mono8 = 6,
		SensorRaw8 = 11,
		UYVYPacked = 12,
		UYVYMonoPacked = 13,
		UYVYBayerPacked = 14,
		CBYCRYPacked = 23,
		BGRY8Packed = 24,
		BGR10Packed = 25,
		Mono12 = 26,
		SensorRaw12 = 27,
		Mono16 = 28,
		SensorRaw16 = 29,
		BGR12Unpacked = 30,
		BGRA12Unpacked = 31,
		BGR10Unpacked = 35,
		RGBA8Packed = 128,
		RGB8Packed = 129,
		RGBY8Packed = 152,
		RGB10Packed = 153,
		RGB12Unpacked = 158,
		RGBA12Unpacked = 159,
		RGB10Unpacked = 163,
		RGB8Planar = 8193,
		PreferPackedSourceFormat = 16384
	}

	/// <summary>
	/// Méthode appelée à la fin de l'acquisition
	/// </summary>
	/// <param name="durationTicks">durée effective de l'enregistrement</param>
	public delegate void EndAcqCallBack(long durationTicks);

	/// <summary>
	/// Méthode appelée au démarrage de l'acquisition
	/// </summary>
	public delegate void StartAcqCallback(CallBackStatus cbStatus);

	/// <summary>
	/// Notification de progression
	/// </summary>
	public delegate void ProgressChangedDlg(object sender, ProgressChangedEventArg progressChangedEventArgs);

	/// <summary>
	/// Etats de l'animation
	/// </summary>
	public enum AnimationEvents
	{
		/// <summary>
		/// play is 0, so a default AnimationEvents is play.
		/// </summary>
		play,
		pause,
		backward,
		forward,
		reverse
	}

	/// <summary>
	/// Notification d'un changement d'état de l'animation
	/// </summary>
	public delegate void AnimationEventsHandler(object sender, AnimationEvents animationState);

	/// <summary>
	/// Item de menu associé à une caméra
	/// </summary>
	public class CameraNumMenuItem : ToolStripMenuItem
	{
		/// <summary>
		/// numéro de la caméra
		/// </summary>
		public int nuCam;
	}
}
