/*
 * Mutable message holding only a concept, set after construction.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class OpenMessage
    {
        public Concept Concept { get; set; }
    }
}
