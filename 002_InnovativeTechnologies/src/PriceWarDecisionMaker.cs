/*
 * A decision maker that adds only a parameterless constructor to AbstractDecisionMaker.
 */
using GameModelLib;

namespace InnovativeTechnologies
{
    public class PriceWarDecisionMaker: AbstractDecisionMaker
    {
        #region Constructors
        public PriceWarDecisionMaker()
        {
        }
        #endregion //Constructors
    }
}
