namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Start aut Stiffener or at node
    /// </summary>
    public enum StartAt
    {
        /// <summary>
        /// NotApplicable comes last, so the default is Stiffener rather than not applicable.
        /// </summary>
        Stiffener,
        Node,
        NotApplicable
    }
}
