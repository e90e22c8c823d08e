namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// The trailing comma is harmless; the default is OneGroup.
    /// </summary>
    public enum StiffenerGroupingOptions
    {
        OneGroup,
        OneGroupPerStiffener,
        GroupByDependency,
        // names the cross-section plugin (269) uses
        DontGroup,
    }
}
