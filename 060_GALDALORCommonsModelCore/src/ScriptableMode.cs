namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Defines a mode applied to 
    /// </summary>
    public enum ScriptableMode
    {
        /// <summary>
        /// Chooses between opt-out and opt-in handling.
        /// </summary>
        OptOut,
        OptIn,
        All
    }
}
