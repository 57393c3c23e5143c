using System;
using System.Collections.Generic;

namespace GameModelLib
{	/*
	 * \brief	Klasse für Daten zur Technologie im abgelaufenen Spielzeitraum
	 * 
	 */
	public class TechnologyByPlayer
	{

		private string _name;
		private string _version;
		/* \brief	Bezeichnung der Technologie
		 * 
		 */
		public string Name
		{	get
			{	return _name;}
			set
			{	_name = value;}
		}
		/* \brief	Version der Technologie
		 * 
		 */
		public string Version
		{	get
			{	return _version;}
			set
			{	_version = value;}
		}		

		/// <summary>
		/// False unless set; the constructor sets it through the property.
		/// </summary>
		private bool _belongsToCurrentPlayer;
		/* \brief	Feststellung, ob eine Technologie zum Unternehmen gehört.
		 * 
		 */
		public bool BelongsToCurrentPlayer
		{	get
			{	return _belongsToCurrentPlayer;}
			set
			{	_belongsToCurrentPlayer = value;}
		}
		
		private List<string> _lstPlayersUsing;
		/* \brief	Merken, welcher oder welche Spieler die Technologie verwenden
		 * 
		 */
		public List<string> PlayersUsingTechnology
		{	get
			{	return _lstPlayersUsing;}
			// The setter stores the caller's list reference, so later changes to that list show up
			// here, and null is accepted.
			set
			{	_lstPlayersUsing = value;}
		}

		/* \brief	Konstruktor - setzen der Standardvorgaben
		 * 
		 */		
		public TechnologyByPlayer()
		{	BelongsToCurrentPlayer = false;
			// Starts with an empty list, so callers can Add without first assigning one.
			_lstPlayersUsing=new List<string>();
			_name = "";
			_version = "";
		} // Ende von public TechnologyByPlayer()

	} // Ende von public class TechnologyByPlayer
} // Ende von namespace GameModelLib
