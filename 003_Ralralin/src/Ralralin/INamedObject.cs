using System;

namespace Ralralin
{
	/// <summary>
	/// interface générale pour des objets avec un nom et un message
	/// </summary>
	public interface INamedObject
	{
		/// <summary>
		/// obtien ou mettre à nom du message
		/// </summary>
		String Name { get; set; }

		/// <summary>
		/// temps associé à l'evenement
		/// </summary>
		float Time { get; set; }
	}
}
