namespace Ralralin
{
	/// <summary>
	/// encapsule un document unique dans une forme
	/// </summary>
	public interface IDocumentForm2
	{
		/// <summary>
		/// Obtient le document contenu dans la form
		/// </summary>
		CDocument Document { get; }
	}
}
