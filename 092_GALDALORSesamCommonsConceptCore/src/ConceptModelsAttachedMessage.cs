namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Published once a concept and its children are attached to the workspace (also when an undo puts them back).
    /// </summary>
    public class ConceptModelsAttachedMessage
    {
        public ConceptModelsAttachedMessage(Concept concept)
        {
            Concept = concept;
        }

        public Concept Concept { get; private set; }
    }
}
