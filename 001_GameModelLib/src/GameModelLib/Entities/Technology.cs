namespace GameModelLib
{
    public class Technology
    {
        private string _name;
        private double _decreaseCoeff;
        private int _timeStart;
        private double _rdCost;

        /// <summary>
        /// Технология, используемая игроком
        /// </summary>    
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Изменение себестоимости изделия при переходе с одной технологии на другую
        /// При переходе к технологии с высоким DecreaseCoefficient, себестоимость уменьшается 
        /// </summary>
        public double DecreaseCoefficient
        {
            get { return _decreaseCoeff; }
            set { _decreaseCoeff = value; }
        }

        /// <summary>
        /// В группе вопросов даются технологии, которые станут доступны не с самого начала игры
        /// При возникновении технологии в группе вопросов - появляется параметр Когда доступна - т.е. дата в бюджете, где она станет доступна
        /// </summary>
        public int StartTimeMoment
        {
            get { return _timeStart; }
            set { _timeStart = value; }
        }

        /// <summary>
        /// Финансирование процесса разработки технологии
        /// </summary>
        public double RDCost
        {
            get { return _rdCost; }
            set { _rdCost = value; }
        }

        /// <summary>
        /// Copies all four fields; since they are strings and numbers, the copy shares nothing
        /// mutable with this instance.
        /// </summary>
        public Technology Clone()
        {
            Technology _newTech = new Technology();
            _newTech.Name = _name;
            _newTech.DecreaseCoefficient = _decreaseCoeff;
            _newTech.StartTimeMoment = _timeStart;
            _newTech.RDCost = _rdCost;
            return _newTech;
        }

        /// <summary>
        /// Leaves Name null and the numbers at 0, while the other entities here default their names
        /// to empty strings.
        /// </summary>
        public Technology()
        {
        }
    }
}
