using Ralralin;

namespace Ralralin.DocClasses
{
	/// <summary>
	/// Holds the file and directory names for saving an analysis. Every field stays null until it
	/// is assigned.
	/// </summary>
	public class SessionPaths
	{

		public string comment;			// nom du fichier commentaires 
		public string MovieFile;		// nom du fichier 
		public string PhotoFile;		// nom du fichier videop
		public string InfoFile;			// Only for info: name of the file Videol.dat

		public string marche;
		public string bodyModelFile;
		public string timeEvents;

		public string plan;
		public string variable;
		public string graph;															   
		public string markers;
		public string segment;

		//Directories
		public string conf_anal;

		public string data3d;
		public string list_anal;

		public string DecorFile;

		public string FootscanFile;

		public string  MobiEmgBTFile; //To save angles data in a Sessions Files directory

        
	}       //SessionPaths classe des chemins de sauvegarde d'une analyse sur manip

}
