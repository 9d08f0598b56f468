// Stand-in for the host's domain layer: only the types and members that the six plug-ins use.
using Slu.Heureka.DomainLayer.Forest;

namespace Slu.Heureka.DomainLayer.CommonForestModels
{
    /// <summary>
    /// The species groups that the plug-ins name, each with a value of its own.
    /// </summary>
    public enum SpeciesGroupCode
    {
        PINSYL,
        PICABI,
        LARSPP,
        OTHCON,
        FAGSYL,
        OTHBRD,
        Oak_All,
        Beech_All,
        Maple_All,
        SpruceEuropean,
        Birch,
        Pine,
        Spruce,
        SpruceSilbSubalp,
        Oak,
        Contorta,
        Other,
        Alder,
        PinusSylvestris,
        BroadLeaved,
        PinusContorta,
        PiceaAbies,
        PinSyl,
        PicAbi,
        FagSyl,
        OtherDecid
    }

    public interface IAgeToBreastHeight
    {
        /// <summary>
        /// Sets the years to breast height of the species groups in siteData.AgeToBH.
        /// </summary>
        void AssignYears(SiteData siteData);
    }

    public interface IBarkThickness
    {
        double GetBarkThickness(ITree t);
    }

    public interface ITreeGrowth
    {
        /// <summary>
        /// Returns the tree's diameter increment over one period.
        /// </summary>
        double GetTreeGrowth(ITree tree);
    }
}
