using System.Windows.Forms;

/// <summary>
/// Mode d'affichage des images à l'intérieur d'une colonne
/// </summary>
public enum ImageColumnSizeMode
{
	/// <summary>
	/// les images sont positionnée en bas à gauche de la ligne
	/// </summary>
	Normal,
	/// <summary>
	/// les images sont centrée dans la ligne
	/// </summary>
	CenterImage,
	/// <summary>
	/// les images sont étendue à la dimension de la ligne
	/// </summary>
	StrechImage,
	/// <summary>
	/// les images sont redimensionnées suivant un ratio
	/// </summary>
	Zoom,
}
