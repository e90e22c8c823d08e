/*
 * Reads a GeneralCrossSectionPart from an XML stream; writing through this serializer throws
 * NotSupportedException.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Model
{
    public class GeneralCrossSectionPartSerializer : IConceptCategorySerializer
    {
        public GeneralCrossSectionPartSerializer()
        {
        }

        public IConceptCategory Deserialize(Stream stream)
        {
            var xserializer = new XmlSerializer(typeof(GeneralCrossSectionPart));
            // The direct cast throws InvalidCastException when the XML root is not this type.
            var part = (GeneralCrossSectionPart)xserializer.Deserialize(stream);
            // The freshly deserialized part becomes the parent model of its own model state.
            part.ModelState.ParentModel = part;
            return part;
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            throw new NotSupportedException();
        }
    }
}
