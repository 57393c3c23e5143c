/*
 * A decision maker that adds only a parameterless constructor to AbstractDecisionMaker.
 */
using GameModelLib;

namespace InnovativeTechnologies
{
    public class ManualDecisionMaker: AbstractDecisionMaker
    {
        #region Constructors
        public ManualDecisionMaker()
        {
        }
        #endregion //Constructors
    }
}
