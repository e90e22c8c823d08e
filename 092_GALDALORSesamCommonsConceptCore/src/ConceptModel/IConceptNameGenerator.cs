using System;
using System.ComponentModel.Composition;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore.ConceptModel
{
	/// <summary>
	/// Interface definition for the shared concept name generator.
	/// </summary>
	public interface IConceptNameGenerator
	{
		/// <summary>
		/// Generates a concept name based on the provided parent concept and suggestion.
		/// </summary>
		/// <param name="parent">Parent for the child concept.</param>
		/// <param name="suggestedName">Suggested name of the child concept.</param>
		/// <returns>Unique child concept name.</returns>
		string GenerateConceptName( ICompositeConcept parent, string suggestedName );

		/// <summary>
		/// Generates a concept name for the provided parent concept and child concept type.
		/// </summary>
		/// <param name="parent">Parent for the child concept.</param>
		/// <param name="childConceptType">Type of the child concept.</param>
		/// <returns>Unique child concept name.</returns>
		string GenerateConceptName( ICompositeConcept parent, Type childConceptType );
	}
}
