using System.Drawing.Printing;

namespace Ralralin
{
	/// <summary>
	/// Objet dont on peut obtenir des methodes de dessin dans une feuille A4 avec le bon format de résolution
	/// </summary>
	public interface IPrintableContents
	{
		/// <summary>
		/// obtient la largeur en pixel du contenu
		/// </summary>
		/// <returns></returns>
		int GetWidth();
		/// <summary>
		/// obtient la hauteur en pixel du contenu
		/// </summary>
		/// <returns></returns>
		int GetHeight();
		/// <summary>
		/// obtient le nombre de page maximum à dessiner
		/// </summary>
		/// <returns></returns>
		int GetNbPages();

		/// <summary>
		/// lance les méthodes de dessin dans le PrintPageEventArgs
		/// </summary>
		/// <param name="e"><c>PrintPageEventArgs</c>à dessiner</param>
		/// <param name="contentWidth">largeur du contenu à utiliser</param>
		/// <param name="contentHeight">hauteur du contenu à utiliser</param>
		void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight);
	}
}
