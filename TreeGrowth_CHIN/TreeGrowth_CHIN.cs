using System;
using System.Collections.Generic;
using Slu.Heureka.DomainLayer.CommonForestModels;
using Slu.Heureka.DomainLayer.Forest;
using Slu.Heureka.DomainLayer.PluginHandling;
using Slu.Heureka.DomainLayer.ProductionModel;

namespace TreeGrowth_CHIN
{
    public class TreeGrowth_CHIN: ITreeGrowth, IPlugin
    {
        private IDictionary<SpeciesGroupCode, double> _siMap;

        public string Name
        {
            get { return "TreeGrowth_CHIN"; }
        }

        /// <summary>
        /// Must run before GetTreeGrowth for each prediction unit, since it builds the per-species
        /// site index map that GetTreeGrowth reads. A user-defined stand value overrides the site's
        /// own SiteIndex for that species only.
        /// </summary>
        public void SetupForPredictionUnit(PredictionUnit p)
        {
            // get site index from PredictionUnit. Not very elegant, should be from SiteInfo, but this module is not fully integrated with other site-related modules anyway...
            _siMap = new Dictionary<SpeciesGroupCode, double>
            {
                {SpeciesGroupCode.Pine, p.TreatmentUnit.StandObjectData.UserDefined6.GetValueOrDefault(p.SiteData.SiteIndex)},
                {SpeciesGroupCode.Spruce, p.TreatmentUnit.StandObjectData.UserDefined7.GetValueOrDefault(p.SiteData.SiteIndex)},
                {SpeciesGroupCode.Birch, p.TreatmentUnit.StandObjectData.UserDefined8.GetValueOrDefault(p.SiteData.SiteIndex)},
                {SpeciesGroupCode.Oak,p.TreatmentUnit.StandObjectData.UserDefined9.GetValueOrDefault(p.SiteData.SiteIndex) }
            };
        }

        public double GetTreeGrowth(ITree tree)
        {
            // A species outside the map, or a site index of zero or below, is rejected here
            // because ln(SI) would give -infinity or NaN in the growth equations.
            if (!_siMap.ContainsKey(tree.SpeciesGroup) || _siMap[tree.SpeciesGroup] <= 0)
                throw new Exception($"Site index for {tree.SpeciesGroup} is missing.");

            return GetTreeGrowth(tree.SpeciesGroup, tree.Diameter, tree.Bal, _siMap[tree.SpeciesGroup]);
        }

        /// <summary>
        /// Returns G = exp(ln(G)), the diameter increment D_{n+1} - D_n. Diameter must be above
        /// zero: at zero, ln(d) is -infinity and the result is 0, and below zero it is NaN. Higher
        /// BAL always lowers growth because every BAL coefficient is negative.
        /// </summary>
        public static double GetTreeGrowth(SpeciesGroupCode species, float diameter, double bal, double si)
        {
            switch (species)
            {
                // Spruce example: d = 20, BAL = 10, SI = 24 gives ln(G) = -2.412 + 1.555 - 0.704 -
                // 0.065 + 3.792 = 2.165, so G is about 8.7.
                case SpeciesGroupCode.Spruce:
                    {
                        // Equation 2  "Diameter growth spruce (Picea abies), diag 5 "

                        //ln(G) = -2.412+0.519*ln(d)-0.0352*d-0.00653*BAL+1.193*ln(SI)
                        //G = D_{n+1}-D_n
                        //d = D_n
                        return Math.Exp((-2.412) + (0.519 * Math.Log(diameter)) + (-0.0352 * diameter) + (-0.0065 * bal) + (1.193 * Math.Log(si)));
                    }
                case SpeciesGroupCode.Pine:
                    {
                        // Equation 1  "Diameter growth pine (Pinus sylvestris), diag 4"
                        //ln(G) =-2.313+0.459*ln(d)-0.0306*d-0.00679*BAL+1.071*ln(SI)

                        return Math.Exp((-2.313) + (0.459 * Math.Log(diameter)) + (-0.0306 * diameter) + (-0.0068 * bal) + (1.071 * Math.Log(si)));
                    }
                case SpeciesGroupCode.Birch:
                    {
                        // Equation 3  :"Diameter growth birch based on(Betula spp.), diag 6"
                        //ln(G) = -0.937+0.431*ln(d)-0.0292*d-0.0187*BAL+0.439*ln(SI)
                        return Math.Exp((-0.937) + 0.431 * Math.Log(diameter) + (-0.0292 * diameter) + (-0.0187 * bal) + (0.439 * Math.Log(si)));
                    }
                case SpeciesGroupCode.Oak:
                    {
                        // logaritmisk ekvation nedan är korrekt men annars är rekommendationen att använda den kinesiska ekvationen för björk.
                        // ekv 11 annars används ekvation 11:
                        // Equation for diameter growth of Oak
                        // Litt	agd 30%	Q. petraea
                        //ln(G) = -1.8193+0.514*ln(d)-0.0335*d-0.0021*BAL+0.811*ln(SI)
                        return Math.Exp((-1.8193) + 0.5140 * Math.Log(diameter) + (-0.0335 * diameter) + (-0.0021 * bal) + (0.811 * Math.Log(si)));

                    }
                // Contorta and Other have no equation here, so they fail the same way as any
                // unlisted species.
                case SpeciesGroupCode.Contorta:
                case SpeciesGroupCode.Other:
                default:
                    {
                        throw new Exception($"Single tree diameter growth function not implemented for {species} (Chinese functions)");
                    }
            }
        }
    }
}
