namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Quantifier - for quantifier sentences
    /// </summary>
    public enum Quantifier
    {
        /// <summary>
        /// Holds when at least one element satisfies the sentence.
        /// </summary>
        Exists, 
        
        /// <summary>
        /// Holds when every element satisfies the sentence.
        /// </summary>
        ForAll
    }
}
