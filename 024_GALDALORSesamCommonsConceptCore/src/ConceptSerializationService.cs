using System;
using System.Linq;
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
			var knownTypes = KnownTypes.ToArray();
			// A new serializer is built whenever the known types change, so types registered after earlier calls are
			// included as known types.
			if (this.xmlSerializer == null || this.xmlSerializerNamespace != XmlNamespace || !knownTypes.SequenceEqual(this.xmlSerializerKnownTypes))
			{
				var rootAttribute = new XmlRootAttribute(typeof(Concept).Name);
				this.xmlSerializer = new XmlSerializer(typeof(Concept), new XmlAttributeOverrides(), knownTypes, rootAttribute, XmlNamespace);
				this.xmlSerializerKnownTypes = knownTypes;
				this.xmlSerializerNamespace = XmlNamespace;
			}
			return this.xmlSerializer;
		}

		private XmlSerializer xmlSerializer;

		private Type[] xmlSerializerKnownTypes;

		private string xmlSerializerNamespace;
	}
}
