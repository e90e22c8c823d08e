namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The exception that is thrown when a requested concept is not part of hierarchy of concepts.
    /// </summary>
    public class ConceptExistsException : ConceptException
    {
        /// <summary>Initializes a new instance of the <see cref="ConceptExistsException"/> class.</summary>
        /// <param name="parent">The parent that holds the concept with the given name that the caller tried to access.</param>
        /// <param name="conceptName">The name of the concept that the caller tried to access.</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public ConceptExistsException(CompositeConcept parent, string conceptName, string message)
            : base(message)
        {
            // Kept so handlers can report which parent and name were involved.
            this.Parent = parent;
            this.ConceptName = conceptName;
        }

        /// <summary>
        /// Gets the concept parent.
        /// </summary>
        public CompositeConcept Parent { get; private set; }

        /// <summary>
        /// Gets the concept name.
        /// </summary>
        public string ConceptName { get; private set; }
    }
}
