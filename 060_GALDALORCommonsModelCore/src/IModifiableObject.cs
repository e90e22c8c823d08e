namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    ///   Describes an object that can be toggled as being modified or not. This is applied to serialized variants and value variants.
    /// </summary>
    public interface IModifiableObject
    {
        #region Properties

        /// <summary>
        ///   Gets a value indicating whether this instance is dirty.
        /// </summary>
        bool IsModified { get; set; }
        #endregion Properties
    }
}
