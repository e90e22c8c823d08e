namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum StiffenerPurpose
    {
        /// <summary>
        /// Stiffener is the default purpose.
        /// </summary>
        Stiffener,
        Floor,
        Bulkhead
    }
}
