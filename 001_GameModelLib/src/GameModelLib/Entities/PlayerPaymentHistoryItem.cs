/*
 * Holds one player's name with an array of technology payment history items and copies that array
 * deeply: the two-argument constructor clones every element, and Clone passes its own fields
 * through that constructor. The parameterless constructor starts with an empty array so that Clone
 * can read its Length. Setting TechnologyHistoryItems stores the given array as is, without
 * copying, and a null array or null element set that way makes the next Clone throw.
 */
namespace GameModelLib
{
    /// <summary>
    /// Класс для хранения выбранных технологий игроком (чет типо истории выбранных технологий)
    /// </summary>
    public class PlayerPaymentHistoryItem
    {
        private string _playerName;

        // Обязательные выплаты по выбраным технологиям:
        private TechnologyPaymentHistoryItem[] _techHistoryItems;

        public string PlayerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        /// <summary>
        /// Параметры взятых технологий за последний показанный год
        /// </summary>
        public TechnologyPaymentHistoryItem[] TechnologyHistoryItems
        {
            get { return _techHistoryItems; }
            set { _techHistoryItems = value; }
        }

        public PlayerPaymentHistoryItem()
        {
            _playerName = "";
            _techHistoryItems = new TechnologyPaymentHistoryItem[0];
        }

        public PlayerPaymentHistoryItem(string playerName, TechnologyPaymentHistoryItem[] historyItems)
        {
            _playerName = playerName;
            _techHistoryItems = new TechnologyPaymentHistoryItem[historyItems.Length];
            for (int i = 0; i < historyItems.Length; i++)
            {
                _techHistoryItems[i] = historyItems[i].Clone();
            }
        }

        public PlayerPaymentHistoryItem Clone()
        {
            PlayerPaymentHistoryItem _php = new PlayerPaymentHistoryItem(_playerName, _techHistoryItems);
            return _php;
        }
    }
}
