/*
 * Fills in, for each species group already listed in a site's AgeToBH table, the years a tree
 * needs to reach breast height, overwriting any earlier values. AssignYears does the work,
 * choosing a fixed year count per group through a switch.
 */
using Slu.Heureka.DomainLayer.CommonForestModels;
using Slu.Heureka.DomainLayer.Forest;
using Slu.Heureka.DomainLayer.PluginHandling;

namespace AgeToBreasthHeight_CHIN
{
    public class AgeToBreastHeight_CHIN : IAgeToBreastHeight, IPlugin
    {
        private PredictionUnit _pUnit;
        private double _siteIndex;

        public string Name
        {
            get { return "AgeToBreastHeight_CHIN"; }
        }

        public AgeToBreastHeight_CHIN()
        {
        }

        public void SetupForPredictionUnit(PredictionUnit pUnit)
        {
        }

        /// <summary>
        /// Only keys already in AgeToBH get a value and no group is added, so an empty table stays
        /// empty and a missing group gets no value.
        /// </summary>
        public void AssignYears(SiteData siteData)
        {
            foreach (SpeciesGroupCode key in siteData.AgeToBH.Keys)
            {
                switch (key)
                {
                    //Coniferous
                    case SpeciesGroupCode.PINSYL:
                        siteData.AgeToBH[key] = 4;
                        break;
                    case SpeciesGroupCode.PICABI:
                        siteData.AgeToBH[key] = 5;
                        break;
                    case SpeciesGroupCode.LARSPP:
                        siteData.AgeToBH[key] = 3;
                        break;
                    case SpeciesGroupCode.OTHCON:
                        siteData.AgeToBH[key] = 2;
                        break;
                    //Broadleaves
                    case SpeciesGroupCode.FAGSYL:
                    // Beech, other broadleaves and any code not named above all take 5 years, so a
                    // new group falls back to 5 unless it gets its own case.
                    case SpeciesGroupCode.OTHBRD:
                    default:
                        siteData.AgeToBH[key] = 5;
                        break;
                }
            }
        }
    }
}
