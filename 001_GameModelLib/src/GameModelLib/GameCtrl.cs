using System;
using System.Resources;

namespace GameModelLib
{	/*
	 * \brief	Klasse für den Zugriff auf die Text-Ressourcen der Bibliothek
	 * 
	 */
	public class GameCtrl
	{	// Ressourcenverwaltung für die Texte aus Properties.Resources
		/// <summary>
		/// The base name must match the embedded resource name in this assembly, or every lookup
		/// fails.
		/// </summary>
		private static ResourceManager _res = new ResourceManager("GameModelLib.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());

		/// <summary>
		/// GetString returns null when the key is absent.
		/// </summary>
		public static string ResString(string resId)
		/* \brief	Liefert einen Text aus den Ressourcen der Bibliothek
		 *
		 * \param		resId Schlüssel des Textes in den Ressourcen
		 * \return		Der angeforderte String
		 */
		{	return _res.GetString(resId);
		}

} // Ende von public class GameCtrl
} // Ende von namespace GameModelLib
