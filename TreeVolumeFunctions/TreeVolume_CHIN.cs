/*
 * Computes a tree's volume as a power function of diameter and height, with coefficients chosen by
 * species group, then multiplies it by 1000. The single-tree path uses the tree's current values
 * and keeps the bark. The per-period path reads each tree's arrays at the given period and
 * subtracts bark thickness first. Both paths divide the stored height by ten before the formula,
 * and no state is kept between calls.
 */
using System;
using Slu.Heureka.DomainLayer;
using CommonForestModels = Slu.Heureka.DomainLayer.CommonForestModels;
using Slu.Heureka.DomainLayer.Forest;
using Slu.Heureka.DomainLayer.ProductionModel;

namespace TreeVolumeFunctions
{
    public class TreeVolume_CHIN : TreeVolumeBase
    {
        public override string Name
        {
            get { return "TreeVolume_CHIN"; }
        }

        /// <summary>
        /// Nothing is prepared here, since both volume methods read every input directly from the
        /// trees.
        /// </summary>
        public override void SetupForPredictionUnit(PredictionUnit p)
        {
            
        }
        public override double GetTreeVolume(ITree tree)
        {
           // The stored height is scaled by 0.1, so 180 enters the formula as 18.
           return CalcTreeVol(tree.SpeciesGroup, tree.Height * 0.1, tree.Diameter, tree.BarkThickness, true);
        }
        public override double[] GetVolumeUnderBark(PredictionUnit pUnit, int period)
        {
            var nTrees = pUnit.Trees.Count;
            var res = new double[nTrees];

            // Each result sits at the same index as its tree in the unit's list, and the period
            // must be a valid index into every tree's arrays.
            for (int i = 0; i < nTrees; i++)
            {
                var tree = pUnit.Trees[i];
                res[i] = CalcTreeVol(tree.SpeciesGroup, tree.HeightArray[period] * 0.1, tree.DiameterArray[period], tree.BarkThicknessArray[period], false);
            }
            return res;
        }

        /// <summary>
        /// Power functions of diameter and height with fixed coefficients per species group; a zero
        /// diameter or height gives zero volume. Without bark, the bark thickness, in the
        /// diameter's unit, comes off the diameter first.
        /// </summary>
        public static double CalcTreeVol(CommonForestModels.SpeciesGroupCode speciesGroup, double height, double diam, double bark, bool withBark)
        {
            double vol_dm3 = 0;
            if (!withBark)
            {
                // For example, a diameter of 30 with a bark thickness of 2 gives 28 under bark.
                diam -= bark;
            }
       
            switch (speciesGroup)
            {
                case CommonForestModels.SpeciesGroupCode.PinSyl:
                    vol_dm3 = 0.0000720519077906086 * Math.Pow(diam, 1.82003300808791) * Math.Pow(height, 0.815550519455292);
                    break;
                case CommonForestModels.SpeciesGroupCode.PicAbi:
                    vol_dm3 = 0.0000919721843806286 * Math.Pow(diam, 1.8639778432092) * Math.Pow(height, 0.831567787764599);
                    break;
                case CommonForestModels.SpeciesGroupCode.FagSyl:
                    vol_dm3 = 0.0000574685516987251 * Math.Pow(diam, 1.9155593073323) * Math.Pow(height, 0.926597201151627);
                    break;
                case CommonForestModels.SpeciesGroupCode.OtherDecid:
                    vol_dm3 = 0.0000711822881554139 * Math.Pow(diam, 1.94148741019254) * Math.Pow(height, 0.814870832054883);
                    break;
                default:
                    // Any species group without its own case throws, so no volume is returned for
                    // it.
                    throw new Exception(string.Format("Volume function not implemented for {0} (Chinese functions)", speciesGroup));
            }
            return (vol_dm3 * 1000);
        }
    }
}
