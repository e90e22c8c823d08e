using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore.ConceptModel
{
	/// <summary>
	///     Concept name generator - helper class for making a new concept name.
	///     The result conceptname looks for example like: 'NewName_15'
	/// </summary>
	public class ConceptNameGenerator : IConceptNameGenerator
	{
		/// <summary>
		///     Returns a new conceptname on the form: suggestedName_x, where x is
		///     a number such that: suggestedName_x is not used by any other child of the parent concept.
		/// </summary>
		/// <param name="parent">The concept where the name should be unique</param>
		/// <param name="suggestedName">The suggested name. Used to determine the prefix to use.</param>
		/// <returns>The new (unique) concept name.</returns>
		public string GenerateConceptName(ICompositeConcept parent, string suggestedName)
		{
			// The suggested name is returned unchanged when no sibling uses it; only on a clash is
			// a numbered suffix added after an underscore, so a free "Beam" stays "Beam" while a
			// taken one becomes "Beam_" plus a number.
			return GetChildrenNames(parent).Contains(suggestedName)
				? AutoName.GetNewName(GetChildrenNames(parent), suggestedName + "_")
				: suggestedName;
		}

		/// <summary>
		///     Returns a new conceptname on the form: PrefixName_x, where x is
		///     a number such that: PrefixName_x is not used by any other child of the parent concept.
		/// </summary>
		/// <param name="parent">The concept where the name should be unique.</param>
		/// <param name="childConceptType">The type of concept to be created.</param>
		/// <returns>The new (unique) concept name.</returns>
		public string GenerateConceptName(ICompositeConcept parent, Type childConceptType)
		{
			// The prefix is the short type name without namespace, so every new child of one type
			// shares the same stem.
			var conceptNamePrefix = childConceptType.Name;

			//A model can not have a child with the children with the same name as the model
			if (parent.GetType() == childConceptType) conceptNamePrefix = parent.Name + "_";

			// Unlike the string overload, this always goes through AutoName, even when the bare
			// prefix is not yet used by any sibling.
			return AutoName.GetNewName(GetChildrenNames(parent), conceptNamePrefix);
		}

		private static IList<string> GetChildrenNames(ICompositeConcept parent)
		{
			// Only a CompositeConcept exposes Children here; any other ICompositeConcept is
			// treated as having no children, so no name can clash with it.
			var compositeConcept = parent as CompositeConcept;
			return compositeConcept == null
				? new List<string>()
				: compositeConcept.Children.Select(x => x.Name).ToList();
		}
	}
}
