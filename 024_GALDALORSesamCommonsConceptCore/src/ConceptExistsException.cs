namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Exception thrown when adding a concept to a workspace object with an existing concept with the same name.
    /// </summary>
    public class ConceptExistsException : ConceptException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConceptExistsException"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="conceptName">The name of the colliding concept.</param>
        /// <param name="message">The message.</param>
        public ConceptExistsException(CompositeConcept parent, string conceptName, string message)
            : base(message)
        {
            // Parent and name are kept so a handler can find the colliding concept without parsing
            // the message.
            Parent = parent;
            ConceptName = conceptName;
        }

        /// <summary>
        /// Gets the parent workspace object of the colliding concept
        /// </summary>
        public CompositeConcept Parent { get; private set; }

        /// <summary>
        /// Gets the name of the colliding concept.
        /// </summary>
        public string ConceptName { get; private set; }
    }
}
