// Stand-in for the host's domain layer: only the types and members that the six plug-ins use,
// as plain data.
using System.Collections.Generic;
using Slu.Heureka.DomainLayer.CommonForestModels;

namespace Slu.Heureka.DomainLayer.Forest
{
    /// <summary>
    /// A tree as the plug-ins read it: diameter in cm, height in dm.
    /// </summary>
    public interface ITree
    {
        SpeciesGroupCode SpeciesGroup { get; }
        float Diameter { get; }
        double Height { get; }
        double Bal { get; }
        double AgeTotal { get; }
        double BarkThickness { get; }
    }

    /// <summary>
    /// A tree with its values per period in the arrays, indexed by period.
    /// </summary>
    public class Tree : ITree
    {
        public SpeciesGroupCode SpeciesGroup { get; set; }
        public float Diameter { get; set; }
        public double Height { get; set; }
        public double Bal { get; set; }
        public double AgeTotal { get; set; }
        public double BarkThickness { get; set; }
        public double[] HeightArray { get; set; }
        public float[] DiameterArray { get; set; }
        public double[] BarkThicknessArray { get; set; }
    }

    public class TreeList : List<Tree>
    {
        public StandValues After { get; } = new StandValues();
    }

    public class StandValues
    {
        public double BasalArea { get; set; }
    }

    public class PredictionUnit
    {
        public TreeList Trees { get; } = new TreeList();
        public TreatmentUnit TreatmentUnit { get; } = new TreatmentUnit();
        public SiteData SiteData { get; } = new SiteData();
    }

    public class TreatmentUnit
    {
        public StandObjectData StandObjectData { get; } = new StandObjectData();
    }

    /// <summary>
    /// User-defined stand values; the growth plug-in reads 6 to 9 as site indexes.
    /// </summary>
    public class StandObjectData
    {
        public double? UserDefined6 { get; set; }
        public double? UserDefined7 { get; set; }
        public double? UserDefined8 { get; set; }
        public double? UserDefined9 { get; set; }
    }

    public class SiteData
    {
        public double SiteIndex { get; set; }

        /// <summary>
        /// Years to breast height per species group.
        /// </summary>
        public IDictionary<SpeciesGroupCode, int> AgeToBH { get; } = new Dictionary<SpeciesGroupCode, int>();
    }
}
