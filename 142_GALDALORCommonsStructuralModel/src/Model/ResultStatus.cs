namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum ResultStatus
    {
        /// <summary>
        /// Undefined is the default, distinct from Completed.
        /// </summary>
        Undefined,
        Completed,
        Error,
        TopologyCorruptedError,
        // names the cross-section plugin (269) uses
        Created,
    }
}
