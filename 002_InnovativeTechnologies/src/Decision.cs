namespace InnovativeTechnologies
{
    /// <summary>
    /// Класс Decision не содержит важных оперативных данных. Его необходимость 
    /// вызвана задачей формировать таблицу итогов текущего раунда. Обращение к 
    /// объектам на форме для решения такой задачи - некорректно. 
    /// </summary>
    public class Decision
    {
        #region Свойства

        public string DecisionMakingUserName { get; set; }

        public double Price { get; set; }
        public double Order { get; set; }

        /// <summary>
        /// The percent and the value are stored separately, and this class never keeps them
        /// consistent with each other.
        /// </summary>
        public double MarketingInvestmentPercent { get; set; }
        public double MarketingInvestmentValue { get; set; }

        public string TechnologyName { get; set; }

        /// <summary>
        /// No length is enforced on this or the next two arrays.
        /// </summary>
        public double[] RDPaymentNatural { get; set; }

        public double[] PercentPaymentNatural { get; set; }

        public double[] MonthPaymentNatural { get; set; }

        #endregion


        #region Конструкторы

        /// <summary>
        /// Nothing is set here, so both strings and all three arrays stay null and every number
        /// stays 0 until the caller assigns them.
        /// </summary>
        public Decision()
        {

        }

        #endregion
    }
}
