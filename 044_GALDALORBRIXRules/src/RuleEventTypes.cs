namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Enumeration of rule event types
    /// </summary>
    public enum RuleEventTypes
    {
        /// <summary>
        /// Marks a rule creation event.
        /// </summary>
        RuleCreated = 0,
        /// <summary>
        /// Marks a rule deletion event.
        /// </summary>
        RuleDeleted = 1,
        /// <summary>
        /// Marks a rule addition event.
        /// </summary>
        RuleAdded = 2,
        /// <summary>
        /// An event reported without a specific type.
        /// </summary>
        Undefined = 5,
        /// <summary>
        /// Marks a rule modified event.
        /// </summary>
        RuleModified = 3,
        /// <summary>
        /// Rule has a validation error.
        /// </summary>
        RuleValidationError = 4,
    }
}
