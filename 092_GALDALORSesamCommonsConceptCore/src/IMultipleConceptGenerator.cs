using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Decorator for a concept, which provides support for generating multiple concept instances from a model.
	/// </summary>
	public interface IMultipleConceptGenerator
	{
		/// <summary>
		/// Returns a model, describing how the multiple concepts should be generated.
		/// </summary>
		MultipleConceptGeneratorModel GetMultipleConceptGeneratorModel();
	}
}
