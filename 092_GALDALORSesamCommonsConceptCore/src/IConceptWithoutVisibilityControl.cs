using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A concept whose tree item has no visibility box.
    /// </summary>
    public interface IConceptWithoutVisibilityControl : IConcept
    {
    }
}
