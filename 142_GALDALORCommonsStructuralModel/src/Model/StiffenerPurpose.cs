namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum StiffenerPurpose
    {
        /// <summary>
        /// Stiffener is the default purpose.
        /// </summary>
        Stiffener,
        Floor,
        Bulkhead,
        // names the cross-section plugin (269) uses
        Tie,
    }
}
