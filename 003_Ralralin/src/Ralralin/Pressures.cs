using System.Runtime.InteropServices;

using Ralralin.DocClasses;
using Ralralin.Document_Forms.Pressures;

namespace Ralralin.Document_Forms.Pressures
{
	/// <summary>
	/// Gestionnaire des évènements de footscanning
	/// </summary>
	public delegate void FootscanHandler(FootscanEventArgs footscanEventArgs);

	/// <summary>
	/// Appelé une fois les pas chargés
	/// </summary>
	public delegate void OnLoaded(int nbstep);

	/// <summary>
	/// Phases de Footscanning
	/// </summary>
	public enum FootscanReasons
	{
		/// <summary>
		/// en cours de chargement
		/// </summary>
		loading,
		/// <summary>
		/// en cours de processing
		/// </summary>
		processing,
		/// <summary>
		/// footscan prêt
		/// </summary>
		ready,
		/// <summary>
		/// nouvelle image du footscanning calculée
		/// </summary>
		newImageCalculated
	};


    // Ordre des steps dans time events
    public enum TimeEventsStepTypes {leftStart, leftEnd, rightStart, rightEnd};



	/// <summary>
	/// une longueur de plaque
	/// </summary>
	public enum PlateLength
	{
		/// <summary>
		/// inconnus doit être teste par programme
		/// </summary>
		unknown,
		/// <summary>
		/// autaral 50cm
		/// </summary>
		halfMeter,
		/// <summary>
		/// auctural 100cm
		/// </summary>
		oneMeter,
		/// <summary>
		/// autaral 200cm
		/// </summary>
		twoMeter
	};

	/// <summary>
	/// sous type de SFooscanning
	/// </summary>
	public enum StepKind
	{
		/// <summary>
		/// Cross de toutes les plaques 
		/// </summary>
		Global,
		/// <summary>
		/// Plaque gauche
		/// </summary>
		Left,
		/// <summary>
		/// Plaque droite
		/// </summary>
		Right
	};

	/// <summary>
	/// Models the type of footscan.
	/// </summary>
	public enum FootscanType
	{
		/// <summary>
		/// The scan corresponds to an RSScan plate.
		/// </summary>
		RSScanPlate
	}

	/// <summary>
	/// Sequential layout keeps fields in the declared order: blue, green, red and alpha at byte
	/// offsets 0 to 3, 4 bytes per pixel. Read as a little-endian 32-bit int, a pixel is
	/// 0xAARRGGBB.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct rgb32Pixel // Equivalent 32 bits color
	{
		public byte blue;
		public byte green;
		public byte red; 
		public byte alpha;
	}
}
