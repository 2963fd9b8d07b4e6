namespace Ralralin.Time_Events
{
	/// <summary>
	/// Formats d'export des images des event times
	/// </summary>
	public enum ExportTEImagesFormat
	{
		/// <summary>
		/// Formats start at 1, so 0 is not a format.
		/// </summary>
		Jpeg = 1,
		AnimatedGif = 2
	}

	/// <summary>
	/// Formats des fichiers d'event times
	/// </summary>
	public enum TE_Formats
	{
		/// <summary>
		/// PKMAS is 0, so a default TE_Formats is PKMAS.
		/// </summary>
		PKMAS,
		Simple
	}
}
