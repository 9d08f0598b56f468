// Stand-in for the host's domain layer: only the types and members that the six plug-ins use.
using System.Collections.Generic;
using Slu.Heureka.DomainLayer.Forest;

namespace Slu.Heureka.DomainLayer.ProductionModel
{
    public enum InitialSource
    {
        FromAge
    }

    public class ProductionModelControlTable
    {
        public InitialSource InitialHeightSource { get; set; }
        public double SiteIndexAdjustmentFactor { get; set; }
    }

    public abstract class TreeHeightBase
    {
        /// <summary>
        /// What the host does with the initial source and the adjustment factor lies outside this
        /// stand-in.
        /// </summary>
        protected TreeHeightBase(InitialSource initialSource, double siteIndexAdjustmentFactor)
        {
        }

        public abstract string Name { get; }

        /// <summary>
        /// Returns one height per tree of the unit, in the order of its trees.
        /// </summary>
        public double[] GetTreeHeights(PredictionUnit pUnit)
        {
            getCommonData(pUnit);
            double[] heights = new double[pUnit.Trees.Count];
            for (int i = 0; i < heights.Length; i++)
            {
                heights[i] = calculateTreeHeight(pUnit.Trees[i]);
            }
            return heights;
        }

        protected abstract double calculateTreeHeight(Tree tree);

        protected abstract void getCommonData(PredictionUnit pUnit);
    }

    public abstract class TreeVolumeBase
    {
        public abstract string Name { get; }

        public abstract void SetupForPredictionUnit(PredictionUnit p);

        public abstract double GetTreeVolume(ITree tree);

        /// <summary>
        /// Returns one volume per tree of the unit from its values for the given period.
        /// </summary>
        public abstract double[] GetVolumeUnderBark(PredictionUnit pUnit, int period);
    }
}

namespace Slu.Heureka.DomainLayer.ProductionModel.Mortality
{
    public abstract class MortalitySingleTreeBase
    {
        public abstract string Name { get; }

        /// <summary>
        /// Returns one death probability per tree, in the order of the list.
        /// </summary>
        public abstract double[] CalculateMortalitySingleTree(PredictionUnit pUnit, IList<ITree> trees);
    }
}
