namespace GALDALOR.Commons.StructuralModel.Export
{
    /// <summary>
    /// View case type
    /// </summary>
    public enum ViewCaseType
    {
        /// <summary>
        /// None/undefined
        /// </summary>
        None,

        /// <summary>
        /// Categorical (a.k.a. Descrete) (usage on color bars)
        /// </summary>
        Categorical,

        /// <summary>
        /// Continuous (varying/smooth) (usage on color bars)
        /// </summary>
        Continuous
    }
}
