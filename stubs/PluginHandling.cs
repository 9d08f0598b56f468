// Stand-in for the host's domain layer: only the types and members that the six plug-ins use.
using Slu.Heureka.DomainLayer.Forest;

namespace Slu.Heureka.DomainLayer.PluginHandling
{
    public interface IPlugin
    {
        string Name { get; }

        void SetupForPredictionUnit(PredictionUnit pUnit);
    }
}
