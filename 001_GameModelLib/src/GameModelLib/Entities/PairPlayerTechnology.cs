/*
 * Links a player name to a technology name as two plain strings. The parameterless constructor
 * starts both as empty strings rather than null, and nothing here checks that either name exists
 * elsewhere.
 */
namespace GameModelLib
{
    public class PairPlayerTechnology
    {
        private string _playerName;
        private string _technologyName;

        public string PlayerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        public string TechnologyName
        {
            get { return _technologyName; }
            set { _technologyName = value; }
        }

        public PairPlayerTechnology()
        {
            _playerName = "";
            _technologyName = "";
        }

        public PairPlayerTechnology(string playerName, string technologyName)
        {
            _playerName = playerName;
            _technologyName = technologyName;
        }
    }
}
