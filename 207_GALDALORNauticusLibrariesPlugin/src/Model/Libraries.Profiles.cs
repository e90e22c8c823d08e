using System.Linq;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.Libraries.Plugin.Model
{
    public partial class Libraries
    {
        /// <summary>
        /// Takes the profile list of the loaded libraries plugin (its profile grid's view model); stays null while the
        /// plugin service holds no libraries plugin.
        /// </summary>
        private void TryToRetrieveProfileData()
        {
            var pluginService = ServiceContainer.Current?.TryResolve<GALDALOR.Commons.Plugin.Interfaces.IPluginService>() as PluginService;
            var plugin = pluginService?.Categories.SelectMany(c => c.ComponentTypes).Select(t => t.Component).OfType<LibrariesPlugin>().FirstOrDefault();
            _profileGridData = plugin?.GetProfileData();
        }
    }
}
