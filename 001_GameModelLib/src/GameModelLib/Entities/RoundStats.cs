/*
 * Collects all player answers for one round number. Both the constructor and the player-name
 * indexer rebuild each answer through PlayerAnswer's five-argument constructor, which copies the
 * metric list, and then clone the technology. As a result, neither the stored list nor a returned
 * answer shares metrics or technology objects with outside code. The PlayerAnswers setter stores
 * the given list directly.
 */
using System.Collections.Generic;

namespace GameModelLib
{
    /// <summary>
    /// Класс для хранения: метрик (как в телефоне - радиус, частота, LTE), что выбрал данный игрок (числовой вопрос)
    /// </summary>
    public class RoundStats
    {
        private int _roundNumber;

        private List<PlayerAnswer> _lstPlayerAnswers;

        public int RoundNumber
        {
            get { return _roundNumber; }
            set { _roundNumber = value; }
        }

        public List<PlayerAnswer> PlayerAnswers
        {
            get { return _lstPlayerAnswers; }
            set { _lstPlayerAnswers = value; }
        }

        /// <summary>
        /// Returns a copy of the first answer whose name matches and stops there, unlike
        /// PlayerAnswer's metric indexer, which keeps the last match. If no name matches, the
        /// result is an empty PlayerAnswer with no metrics and a null product name rather than
        /// null.
        /// </summary>
        public PlayerAnswer this[string playerName]
        {
            get
            {
                PlayerAnswer _retrievePlayerAnswer = new PlayerAnswer();
                for (int i = 0; i < _lstPlayerAnswers.Count; i++)
                {
                    if (_lstPlayerAnswers[i].PlayerName == playerName)
                    {
                        _retrievePlayerAnswer = new PlayerAnswer(
                            _lstPlayerAnswers[i].PlayerName, // имя игрока
                            _lstPlayerAnswers[i].ProductName,
                            _lstPlayerAnswers[i].Metrics, // метрики - базовые параметры введенные игроком
                            _lstPlayerAnswers[i].Type, // категория выбранного вопроса
                            _lstPlayerAnswers[i].Predicate); // выбранный ответ 
                        // A null technology stays null, since calling Clone on it would throw.
                        _retrievePlayerAnswer.PlayerTechnology = (_lstPlayerAnswers[i].PlayerTechnology != null) ? _lstPlayerAnswers[i].PlayerTechnology.Clone() : null;
                        break;
                    }
                }
                return _retrievePlayerAnswer;
            }
        }

        public RoundStats()
        {
            _roundNumber = 0;
            _lstPlayerAnswers = new List<PlayerAnswer>();
        }

        public RoundStats(int roundNumber, List<PlayerAnswer> lstPlayerAnswers)
        {
            _roundNumber = roundNumber;
            _lstPlayerAnswers = new List<PlayerAnswer>();
            for (int i = 0; i < lstPlayerAnswers.Count; i++)
            {
                _lstPlayerAnswers.Add(new PlayerAnswer(
                    lstPlayerAnswers[i].PlayerName,
                    lstPlayerAnswers[i].ProductName,
                    lstPlayerAnswers[i].Metrics,
                    lstPlayerAnswers[i].Type,
                    lstPlayerAnswers[i].Predicate));
                // The copy just added is the last element, so Count − 1 addresses it.
                _lstPlayerAnswers[_lstPlayerAnswers.Count - 1].PlayerTechnology = (lstPlayerAnswers[i].PlayerTechnology != null) ? lstPlayerAnswers[i].PlayerTechnology.Clone() : null;
            }
        }
    }
}
