namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum EnumDistRefDirection
    {
        /// <summary>
        /// Forward is the default direction.
        /// </summary>
        Forward,
        Backward,
        // names the cross-section plugin (269) uses
        NormalToPanel,
        NormalToPanelInvert,
    }
}
