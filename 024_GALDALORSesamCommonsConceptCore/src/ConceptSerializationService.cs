using System.Xml.Serialization;

using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	public class ConceptSerializationService : SerializationService
	{
		public ConceptSerializationService(ILocalizationService localizationService, IJsonSerializer jsonSerializer)
			: base(localizationService, jsonSerializer)
		{}

		protected override XmlSerializer GetXmlSerializer()
		{
			var rootAttribute = new XmlRootAttribute(typeof(Concept).Name);
			// A new serializer is built on every call, so types registered after earlier calls are
			// included as known types.
			this.xmlSerializer = new XmlSerializer(typeof(Concept), new XmlAttributeOverrides(), KnownTypes.ToArray(), rootAttribute, XmlNamespace);
			return this.xmlSerializer;
		}

		private XmlSerializer xmlSerializer;
	}
}
