namespace GALDALOR.Commons.ModelCore
{
    using System;

    /// <summary>
    ///   Defines a discriminator used on processing the effects of a serializable loadcase property setter.
    /// </summary>
    [Flags]
    public enum PropertyChangedFlags
    {
        /// <summary>
        ///   No effects.
        /// </summary>
        None = 0,

        /// <summary>
        ///   The rendering of the loadcase should be invalidated.
        /// </summary>
        AffectsRender = 1,

        /// <summary>
        ///   The results of the loadcase are considered dirty and should be marked as such.
        /// </summary>
        AffectsResults = 1 << 1,

        /// <summary>
        /// The model's validation shouldn't happen.
        /// </summary>
        NoValidation = 1 << 3
    }
}
