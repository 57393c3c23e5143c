using System;

namespace GameModelLib
{	/*
	 * \brief	Klasse zur Speicherung von historischen Werten der Qualität der zur Verfügung stehenden Technologie
	 * 
	 */
	public class PlayerTechnologyHistory
	{

		private string _playerName;
		/* \brief	Anzeigename des Unternehmens, dessen Technologie bewertet wird
		 * 
		 */
		public string PlayerName
		{	get
			{	return _playerName;}
			// No check here: null or an empty name is stored as given and replaces the empty
			// default.
			set
			{	_playerName = value;}
		}

		private string _technologyName;
		/* \brief	Anzeigename der angebotenen Technologie
		 * 
		 */
		public string TechnologyName
		{	get
			{	return _technologyName;}
			set
			{	_technologyName = value;}
		}

		private string _technologyVersion;
		/* \brief	Anzeigename zur Version der angebotenen Technologie
		 * 
		 */
		public string TechnologyVersion
		{	get
			{	return _technologyVersion;}
			set
			{	_technologyVersion = value;}
		}

		private int _qualityLevel;
		/* \brief	Gemessene / eingestellte Qualität der angebotenen Technologie
		 * 
		 */
		public int QualityLevel
		{	get
			{	return _qualityLevel;}
			set
			{	_qualityLevel=value;}
		}

		/// <summary>
		/// Any int is accepted; 0 is only the constructor default.
		/// </summary>
		private int _round;
		/* \brief	Periode / Runde, in der die angebotene Qualität gültig ist
		 * 
		 */
		public int Round
		{	get
			{	return _round;}
			set
			{	_round=value;}
		}

		/* \brief	Konstruktor - setzen der Standardvorgaben
		 * 
		 */
		public PlayerTechnologyHistory()
		{	_playerName="";
			// Strings start empty rather than null, so callers can concatenate or compare them
			// without a null check.
			_qualityLevel=0;
			_round=0;
			_technologyName = "";
			_technologyVersion = "";
		}
	} // Ende von public class PlayerTechnologyHistory
} // Ende von namespace GameModelLib
