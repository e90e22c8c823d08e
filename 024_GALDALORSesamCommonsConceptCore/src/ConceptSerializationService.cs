/*
 * Ties the shared serialization service to the Concept type, passing localization and JSON
 * services to its base.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	public class ConceptSerializationService : SerializationService<Concept>
	{
		public ConceptSerializationService(ILocalizationService localizationService, IJsonSerializer jsonSerializer)
			: base(localizationService, jsonSerializer)
		{}
	}
}
