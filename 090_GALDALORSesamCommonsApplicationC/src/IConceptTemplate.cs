namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// A concept stored as a template, to be added again later.
    /// </summary>
    public interface IConceptTemplate
    {
        /// <summary>
        /// Full name of the concept type the template was made from.
        /// </summary>
        string ConceptTypeName { get; }
    }
}
