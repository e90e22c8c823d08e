using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// A concept that other concepts can refer to by its Id.
	/// </summary>
	public interface IReferencableConcept : IConcept, IReferencable<Guid>
	{
	}
}
