using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Slu.Heureka.DomainLayer.ProductionModel;
using Slu.Heureka.DomainLayer.Forest;
using Slu.Heureka.DomainLayer.ProductionModel.Mortality;
using Slu.Heureka.DomainLayer.CommonForestModels;


namespace Mortality_CHIN
{
    /// <summary>
    /// Gives each tree a death probability for one growth period from its own diameter, basal area
    /// of larger trees and total age.
    /// </summary>
    public class MortalitySingleTree_CHIN : MortalitySingleTreeBase
    {
        double _basalAreaHa;


        /// <summary>
        /// Calculates the individual mortality estimates of trees for the given prediction unit
        /// 
        /// I.e. Calculate(pu) of Motality
        /// </summary>
        /// <param name="pUnit">The prediction unit in which the trees exists</param>
        /// <param name="trees">The trees</param>
        /// <returns>Mortality estimate per tree.</returns>
        public override double[] CalculateMortalitySingleTree(PredictionUnit pUnit, IList<ITree> trees)
        {
            int nTrees = trees.Count;
            // An empty tree list gives null, not an empty array, so callers must check for null.
            if (nTrees == 0)
                return null;

            _basalAreaHa = pUnit.Trees.After.BasalArea;

            double[] mortalityForestLand = new double[nTrees];
            for (int treeNbr = 0; treeNbr < nTrees; treeNbr++)
            {
                ITree tree = trees[treeNbr];
                // Results line up with the input list by index.
                mortalityForestLand[treeNbr] = getMortality(tree, _basalAreaHa);
            }
            return mortalityForestLand;
        }

        public double getMortality(ITree tree, double basalAreaHa)
        {
            return CalcMortality(tree.SpeciesGroup, tree.Diameter, tree.Bal, tree.AgeTotal);
        }

        /// <summary>
        /// 
        /// From Bjorklund et al. 1999, For and Ecol. & Man
        /// Title: Evaluating a growth and yield simulato using observations from continous plots.
        /// Mortality from 6.2.3.4 
        /// 
        ///  mortality (probability)(pr) species dependent, y found in table 7.
        ///  
        ///  Logit(pr) = y0 + y1*ln(dbh) + y2*dbh + y3*BAL(Ba/ha) + y4*age
        ///  
        ///  Species dependent:
        ///  Table 7.     Spruce   Pine        Birch(*)
        ///   y0          -3.0611  -1.471      0.153
        ///   y1           2.2835   1.955      2.163
        ///   y2          -0.114   -0.139     +0.12
        ///   y3          -0.053   -0.0062    -0.051
        ///   y4          -0.0024  -0.0079    -0.0022
        ///   
        ///   
        /// (*) Birch covers all Broadleaf
        /// (**) To Pr is the probility of death.
        /// </summary>
        /// <param name="species"></param>
        /// <param name="dbh"></param>
        /// <param name="age"></param>
        /// <param name="bal">Basal Area of Larger trees in squared metres per ha.</param>
        public static double CalcMortality(SpeciesGroupCode species, double dbh, double bal, double age)
        {
            // Species groups not matched below keep a probability of zero.
            double prMort = 0.0;

            switch (species)
            {
                case SpeciesGroupCode.Birch:
                    {
                        // Each species uses the same form. 1 - 1/(1+exp(-x)) equals 1/(1+exp(x)),
                        // so the result stays between 0 and 1 and falls as x grows.
                        prMort = 1.0 - 1.0 / (1 + Math.Exp(-(-0.153 + 2.163 * Math.Log(dbh) - 0.12 * dbh - 0.051 * bal - 0.0022 * age)));
                        break;
                    }
                case SpeciesGroupCode.Pine:
                    {
                        // Example for pine with dbh 20, bal 10 and age 50: x = 1.471 + 1.955*ln20
                        // - 2.78 - 0.062 - 0.395, which is about 4.09, giving a probability of
                        // about 0.016.
                        prMort = 1.0 - 1.0 / (1 + Math.Exp(-(1.471 + 1.955 * Math.Log(dbh) - 0.139 * dbh - 0.0062 * bal - 0.0079 * age)));
                        break;
                    }
                case SpeciesGroupCode.Spruce:
                    {
                        // A dbh of zero makes Math.Log return negative infinity, which gives a
                        // probability of 1. A negative dbh gives NaN.
                        prMort = 1.0 - 1.0 / (1 + Math.Exp(-(3.0611 + 2.2835 * Math.Log(dbh) - 0.114 * dbh - 0.053 * bal - 0.0024 * age)));
                        break;
                    }
                case SpeciesGroupCode.SpruceSilbSubalp:
                    {
                        prMort = 1.0 - 1.0 / (1 + Math.Exp(-(-0.357 + 2.292 * Math.Log(dbh) - 0.127 * dbh - 0.0252 * bal - 0.0026 * age)));
                        break;
                    }
                default:
                    {
                        // Zero here means no mortality is applied, not that the value is unknown.
                        prMort = 0.0;
                        break;
                    }
            }

            return prMort;
        }

        public override string Name
        {
            // This name identifies the model and should stay unchanged.
            get { return "Mortality_CHIN"; }
        }
    }
}
