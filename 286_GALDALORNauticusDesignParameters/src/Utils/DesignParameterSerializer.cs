/*
 * Reads and writes the DesignParameters category through PluginModelSerializer. Loading runs with
 * the journal service suspended, and the suspension ends when the using block is disposed. After
 * loading, each group's parent is pointed at the loaded root object.
 */
using System.IO;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Utils;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Utils
{
    public class DesignParameterSerializer : IConceptCategorySerializer
    {
        public IConceptCategory Deserialize(Stream stream)
        {
            using (ServiceContainer.Current.Resolve<IJournalService>().Suspend())
            {
                var pluginModelSerializer = new PluginModelSerializer<Model.DesignParameters>();
                var designParameters = pluginModelSerializer.Deserialize(stream);
                // Set the deserialized root as parent of each deserialized group
                foreach (var group in designParameters.Children)
                {
                    group.SetParent(designParameters);
                }
                return designParameters;
            }
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            // The category is cast with as, so a category of any other type reaches Save as null.
            var pluginModelSerializer = new PluginModelSerializer<Model.DesignParameters>();
            pluginModelSerializer.Save(conceptCategory as Model.DesignParameters, stream);
        }
    }
}
