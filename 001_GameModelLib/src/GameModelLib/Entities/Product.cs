namespace GameModelLib
{
    /// <summary>
    /// Параметры продукта для разработки
    /// Включает в себя название продукта
    /// а так же время, в которое он доступен
    /// </summary>
    public class Product
    {
        private string _owner;
        private string _name;
        private int _roundNumber;

        /// <summary>
        /// Игрок, владелец продукта
        /// </summary>    
        public string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Название продукта
        /// </summary>    
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Раунд, в котором продукт начинает быть доступным
        /// </summary>
        public int RoundNumber
        {
            get { return _roundNumber; }
            set { _roundNumber = value; }
        }

        public Product()
        {
            _owner = "";
            _name = "";
            _roundNumber = 0;
        }

        /// <summary>
        /// Stores the values as given with no checks; the default constructor gives empty strings
        /// and round 0.
        /// </summary>
        public Product(string owner, string name, int roundNumber)
        {
            _owner = owner;
            _name = name;
            _roundNumber = roundNumber;
        }
    }
}
