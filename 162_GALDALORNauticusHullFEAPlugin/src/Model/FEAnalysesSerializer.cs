/*
 * Reads an FEAnalyses category back from XML with XmlSerializer. Writing is not supported and
 * throws; saving is done by FEAnalyses.Save instead.
 */
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    public class FEAnalysesSerializer : IConceptCategorySerializer
    {
        public IConceptCategory Deserialize(Stream stream)
        {
            var xSerializer = new XmlSerializer(typeof(FEAnalyses));
            return xSerializer.Deserialize(stream) as FEAnalyses;
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            throw new System.NotSupportedException();
        }
    }
}
