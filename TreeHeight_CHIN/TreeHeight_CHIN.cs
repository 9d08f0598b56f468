/*
 * Predicts tree height from stem diameter and total age using species-specific growth curves, as a
 * TreeHeightBase implementation. The override returns 0 for trees without positive diameter and
 * otherwise delegates to the static CalcHeight, which selects coefficients by species group.
 * Groups without a curve raise an exception.
 */
using System;

using Slu.Heureka.DomainLayer.ProductionModel;
using Slu.Heureka.DomainLayer.Forest;
using Slu.Heureka.DomainLayer.CommonForestModels;


namespace TreeHeight_CHIN
{
    public class TreeHeight_CHIN : TreeHeightBase
    {
        /// <summary>
        /// Uses age as the initial height source and an adjustment factor of 1.
        /// </summary>
        public TreeHeight_CHIN()
            :base(InitialSource.FromAge, 1)
        { }
        public TreeHeight_CHIN(ProductionModelControlTable table)
            : base(table.InitialHeightSource, table.SiteIndexAdjustmentFactor)
        { }
        protected override double calculateTreeHeight(Tree tree)
        {
            // The guard avoids a negative diameter reaching the fractional power in CalcHeight,
            // which would give NaN.
            return tree.Diameter > 0 ? CalcHeight(tree.SpeciesGroup, tree.Diameter, tree.AgeTotal) : 0;
        }

        public static double CalcHeight(SpeciesGroupCode species, double dbh, double age)
        {
            double h = 0;
            switch (species)
            {
                case SpeciesGroupCode.Birch: 
                    // Each curve has the form a*(1-e^(-b*dbh))^c*age^d. For example, a very large
                    // birch diameter pushes the bracket towards 1, so at age 1 the result nears
                    // 9.564, which becomes 95.64 after scaling by ten.
                    h = 9.564 * Math.Pow(1 - Math.Exp(-0.061 * dbh), 0.899) * Math.Pow(age, 0.141);
                    break;
                case SpeciesGroupCode.Alder:
                    h = 9.953 * Math.Pow(1 - Math.Exp(-0.055 * dbh), 0.700) * Math.Pow(age, 0.129);
                    break;
                case SpeciesGroupCode.PinusSylvestris:
                    h = 12.948 * Math.Pow(1 - Math.Exp(-0.049 * dbh), 0.702) * Math.Pow(age, 0.118);
                    break;
                case SpeciesGroupCode.BroadLeaved:
                    h = 11.296 * Math.Pow(1 - Math.Exp(-0.035 * dbh), 0.598) * Math.Pow(age, 0.183);
                    break;
                case SpeciesGroupCode.PinusContorta:
                case SpeciesGroupCode.PiceaAbies:
                // Callers must pass only the four groups above, or the call throws.
                default:
                    throw new Exception(string.Format("Height function not implemented for {0} (Chinese functions)", species));
            }
            return h * 10;
        }

        /// <summary>
        /// Nothing is gathered per unit, because each height depends only on the tree's own data.
        /// </summary>
        protected override void getCommonData(PredictionUnit pUnit)
        { }

        public override string Name
        {
            get { return "TreeHeight_CHIN"; }
        }
    }
}
