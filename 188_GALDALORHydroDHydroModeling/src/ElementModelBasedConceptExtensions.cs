/*
 * Extension methods that get the length unit, mass unit, model and file path from an element-model
 * concept. When no model is present they fall back to metre, kilogram or null. One interface
 * exposes a nullable ElementModel value, checked with HasValue. The other resolves its model
 * through GetElementModel, whose null result is handled with null-conditional chains.
 */
using System.ComponentModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
	public static class ElementModelBasedConceptExtensions
	{
		public static Length GetLengthUnit(this IElementModelBasedConcept concept)
		{
			// With no element model selected the length unit defaults to metre, the same fallback
			// the combinable overload uses.
			if (!concept.ElementModel.HasValue) return Length.Metre;
			return concept.ElementModel.Value.GetLengthUnit();
		}
		public static Length GetLengthUnit(this ICombinableElementModelBasedConcept concept)
		{
			// GetElementModel may return null; the null-conditional call then produces null and
			// the coalesce turns that into metre.
			IElementModel elementModel = concept.GetElementModel();
			return elementModel?.GetLengthUnit() ?? Length.Metre;
		}

		public static Mass GetMassUnit(this IElementModelBasedConcept concept)
		{
			if (!concept.ElementModel.HasValue) return Mass.Kilogram;
			return concept.ElementModel.Value.GetMassUnit();
		}

		public static GALDALOR.Sesam.Commons.ElementModel.SuperElementModel GetModel(this IElementModelBasedConcept concept)
		{
			if (!concept.ElementModel.HasValue) return null;
			return concept.ElementModel.Value.GetModel();
		}
		public static GALDALOR.Sesam.Commons.ElementModel.SuperElementModel GetModel(this ICombinableElementModelBasedConcept concept)
		{
			IElementModel elementModel = concept.GetElementModel();
			return elementModel?.GetModel();
		}

		public static string GetModelPath(this IElementModelBasedConcept concept)
		{
			if (!concept.ElementModel.HasValue) return null;
			return concept.ElementModel.Value.FileName;
		}
		public static string GetModelPath(this ICombinableElementModelBasedConcept concept)
		{
			IElementModel elementModel = concept.GetElementModel();
			return elementModel?.FileName;
		}

		public static bool HasErrors(this IElementModelConcept concept)
		{
			// The assignment compiles only because IElementModelConcept implements
			// INotifyDataErrorInfo; a null concept reaches here as a null reference and yields
			// false instead of throwing.
			INotifyDataErrorInfo notifyingErrorInfo = concept;
			return notifyingErrorInfo != null && notifyingErrorInfo.HasErrors;
		}
	}
}
