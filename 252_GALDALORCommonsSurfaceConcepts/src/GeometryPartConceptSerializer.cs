/*
 * Loads a GeometryPartConcept category from an XML stream with XmlSerializer; it only reads.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class GeometryPartConceptSerializer : IConceptCategorySerializer
    {
        public IConceptCategory Deserialize(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GeometryPartConcept));
            return (GeometryPartConcept) serializer.Deserialize(stream);
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            // Writing is not supported: every call throws.
            throw new System.NotSupportedException();
        }
    }
}
