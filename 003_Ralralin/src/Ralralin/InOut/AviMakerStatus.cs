namespace Ralralin.InOut
{
	/// <summary>
	/// Etats de la fabrication des fichiers avi
	/// </summary>
	public enum AviMakerStatus
	{
		/// <summary>
		/// NoError is 0, so an unset status reads as NoError.
		/// </summary>
		NoError,
		Started,
		StartBuildingAvi,
		StartCompressAvi,
		InProgress,
		Ended,
		BuildFailled,
		CompressorNotFound,
		CompressionFailled,
		UnknownError
	}
}
