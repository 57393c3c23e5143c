using System;
using System.Collections.Generic;

namespace GameModelLib
{	/*
	 * \brief	Eigenschaft der zur Verfügung stehenden Technologie-Produkte
	 * 
	 * 
	 */
	public class Tech
	{
		private string _name;
		/* \brief	Name / Bezeichnung der Technologie, entsprechend der Konfiguration des Rechenzentrums
		 * 
		 */
		public string Name
		{	get
			{	return _name;}
			set
			{	_name = value;}
		}

		private string _version;
		/* \brief	Version der Technologie
		 * 
		 */
		public string Version
		{	get
			{	return _version;}
			set
			{	_version = value;}
		}

		private int _qualityLevel;
		/* \brief	Qualitätsniveau der angebotenen Technologie, entsprechend der Auswahl im Rechenzentrum
		 * 
		 */
		public int QualityLevel
		{	get
			{	return _qualityLevel;}
			set
			{	_qualityLevel = value;}
		}

		private int _costLevel;
		/* \brief	Kostenniveau der angebotenen Technologie, entsprechend der Auswahl im Rechenzentrum
		 * 
		 */
		public int CostLevel
		{	get
			{	return _costLevel;}
			set
			{	_costLevel = value;}
		}

		private int _releaseDate;
		/* \brief	Startdatum der Verwendung für die aktuelle Technologie
		 * 
		 */
		public int ReleaseDate
		{	get
			{	return _releaseDate;}
			set
			{	_releaseDate = value;}
		}

		private double _rdCost;
		/* \brief	Kosten für Entwicklung der aktuellen Technologie
		 * 
		 */
		public double RdCost
		{	get
			{	return _rdCost;}
			set
			{	_rdCost = value;}
		}

		/// <summary>
		/// This is text, not a bool, and starts as "" until set.
		/// </summary>
		private string _isUsedByUs;
		/* \brief	Feststellung, ob das eigene Unternehmen die aktuelle Technologie nutzt
		 * 
		 */
		public string IsUsedByUs
		{	get
			{	return _isUsedByUs;}
			set
			{	_isUsedByUs = value;}
		}

		private List<string> _playersUsing;
		/* \brief	Merken, welcher oder welche Mitbewerber die aktuelle Technologie verwenden
		 * 
		 */
		public List<string> PlayersUsing
		{	get
			{	return _playersUsing;}
			// The setter keeps the caller's list instance. Assigning null makes
			// CompetitorsUsingTechnology throw, because it reads Count.
			set
			{	_playersUsing = value;}
		}

		/* \brief	Ausgabe der Mitbewerber, die die aktuelle Technologie nutzen; getrennt durch Komma
		 * 
		 * Der Ausgabetext wird z.B. für die Bemerkung bei den Technologieangeboten verwendet
		 */
		public string CompetitorsUsingTechnology
		{	get
			{	if (_playersUsing.Count != 0)
				{	string strUsers = _playersUsing[0];
					// Starting at index 1 puts separators only between names. ["A","B","C"] gives
					// "A, B, C", and a single name comes back without a comma.
					for (int i = 1; i < _playersUsing.Count; i++) // Ab dem zweiten Element anhängen
					{	strUsers = strUsers + ", " + _playersUsing[i];
					} // Ende von for (int i=1; i<_playersUsing.Count; i++)
					// An empty list falls through to the else branch and yields "".
					return strUsers;
				} // Ende von if (_playersUsing.Count!=0)
				else return "";
			} // Ende von get
		} // Ende von public string CompetitorsUsingTechnology

		/* \brief	Konstruktor - setzen der Standardvorgaben
		 * 
		 */
		public Tech()
		{	_name = "";
			// The list is created up front so that Add and CompetitorsUsingTechnology work on a
			// new Tech.
			_playersUsing = new List<string>();
			_isUsedByUs = "";
			_qualityLevel = 0;
			_rdCost = 0.0;
			_releaseDate = 0;
			_version = "";
			_costLevel = 0;
		} // Ende von public Tech()

	} // Ende von public class Tech
} // Ende von namespace GameModelLib
