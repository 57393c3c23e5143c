/*
 * Wraps an array of per-player payment history items and copies it deeply. The array constructor
 * clones each item, and Clone reuses that constructor, so a clone shares no items with its source.
 */
namespace GameModelLib
{
    /// <summary>
    /// Класс для хранения всех выбранных платных технологий (чет типо лога)
    /// </summary>
    public class PlayerPaymentHistory
    {
        private PlayerPaymentHistoryItem[] _paymentHistoryItems;

        /// <summary>
        /// Итемы для хранения платных технологий с лайфцыклом
        /// </summary>
        public PlayerPaymentHistoryItem[] PaymentHistoryItems
        {
            get { return _paymentHistoryItems; }
            set { _paymentHistoryItems = value; }
        }

        public PlayerPaymentHistory()
        {
            // Starts with an empty array rather than null, so that Clone can read its Length.
            _paymentHistoryItems = new PlayerPaymentHistoryItem[0];
        }

        public PlayerPaymentHistory(PlayerPaymentHistoryItem[] paymentHistoryItems)
        {
            _paymentHistoryItems = new PlayerPaymentHistoryItem[paymentHistoryItems.Length];
            for (int i = 0; i < paymentHistoryItems.Length; i++)
            {
                _paymentHistoryItems[i] = paymentHistoryItems[i].Clone();
            }
        }

        public PlayerPaymentHistory Clone()
        {
            PlayerPaymentHistory _ph = new PlayerPaymentHistory(_paymentHistoryItems);
            return _ph;
        }
    }
}
