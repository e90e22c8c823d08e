using GALDALOR.Commons;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.CompAndLoads.PluginModel
{
    /// <summary>
    /// this class provides a facade to all model/plugin features for the CompAndLoads Manager
    /// </summary>
    public class CompAndLoadsModelFacade{}
}
