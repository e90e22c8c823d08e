namespace GALDALOR.Nauticus.Hull.CsisModel.Constants
{
    /// <summary>Which edit the load-condition editor's (218) multi-edit dialog serves.</summary>
    public enum EditCompartmentLoadPropertiesDlgId
    {
        EditLoadingCondition = 100,
        EditCompartmentLoadOrMultipleLoadingCondition = 101
    }
}
