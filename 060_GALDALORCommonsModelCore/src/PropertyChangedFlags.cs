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
        NoValidation = 1 << 3,

        /// <summary>
        /// The property is saved with the model.
        /// </summary>
        Serializable = 1 << 4,

        /// <summary>
        /// Documents (reports) showing the model are affected.
        /// </summary>
        Docs = 1 << 5,

        /// <summary>
        /// Diagrams (plots) showing the model are affected.
        /// </summary>
        Diagram = 1 << 6,

        /// <summary>
        /// The change reaches the children too.
        /// </summary>
        Recursive = 1 << 7,

        /// <summary>
        /// Views showing the model should refresh.
        /// </summary>
        Refresh = 1 << 8,

        /// <summary>
        /// Information only.
        /// </summary>
        Info = 1 << 9,









        /// <summary>
        ///   The change is not recorded for undo.
        /// </summary>
        NoUndo = 1 << 10,

        /// <summary>
        ///   The change is not written to the script journal.
        /// </summary>
        NonScriptable = 1 << 11
    }
}
