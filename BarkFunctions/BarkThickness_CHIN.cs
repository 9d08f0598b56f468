using BarkFunctions;
using Slu.Heureka.DomainLayer.CommonForestModels;
using Slu.Heureka.DomainLayer.Forest;
using Slu.Heureka.DomainLayer.PluginHandling;
using Slu.Heureka.DomainLayer.ProductionModel;

namespace BarkFunctions
{
    /// <summary>
    /// Calculates the bark thickness.
    /// </summary>
    public class BarkThickness_CHIN : IBarkThickness, IPlugin
    {

        #region Methods
        public BarkThickness_CHIN()
        { }
        #endregion Methods

        #region IPlugin interface members
        public string Name
        {
            get { return "BarkThickness_CHIN"; }
        }

        /// <summary>
		/// Sets up this instance for a prediction unit.
		/// </summary>
		/// <param name="p">Prediction unit</param>
		public void SetupForPredictionUnit(PredictionUnit p)
        {
            //There is no setup needed for this procedure.   
        }
        #endregion IPlugin interface members


        #region IBarkThickness interface members

        /// <summary>
        /// Calculates the bark thickness.
        /// </summary>
        /// <param name="t">The tree.</param>
        /// <returns>Bark thickness.</returns>
        public double GetBarkThickness(ITree t)
        {

            double res = 0;
            double diameter = t.Diameter;
            // Height is scaled by 0.1 but used only for the sign test below, so the factor changes
            // no result; a zero or negative height returns 0 whatever the species.
            double height = t.Height * 0.1;


            if (height <= 0)
            {return 0;} else
            {

                // Bark thickness is linear in diameter with one factor per group, in the
                // diameter's unit. Example: an oak of diameter 300 gives 0.0628 * 300 = 18.84.
                switch (t.SpeciesGroup) //Main species
                {
                    case SpeciesGroupCode.Oak_All:
                        res = 0.0628 * diameter; 
                        break;
                    case SpeciesGroupCode.Beech_All:
                        res = 0.0819 * diameter; 
                        break;
                    case SpeciesGroupCode.Maple_All:
                        res = 0.1253 * diameter; 
                        break;
                    case SpeciesGroupCode.SpruceEuropean://Norway Spruce
                        res = 0.1187 * diameter; 
                        break;

                    // Any group outside these four gets zero bark thickness, not an error.
                    default: //Default to zero
                        res = 0.0;
                        break;
                }



                return res;
            }
        }

        #endregion IBarkThickness interface members

    }
}
