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
    }
}
