namespace GALDALOR.Commons.Plugin.Interfaces
{
    using GALDALOR.Commons.ModelCore;

    /// <summary>
    /// Helpers for calculation parts.
    /// </summary>
    public static class ICrossSectionCalculationPartExtensions
    {
        /// <summary>
        /// Committing current calculation part if any.
        /// </summary>
        /// <param name="part"></param>
        public static void CommitToGlobalModel(this ICrossSectionCalculationPart part)
        {
            // When the parent is not a container, this does nothing.
            var container = part.GetParent() as ICrossSectionCalculationPartContainer;
            container?.CommitCurrentCalculationPart();
        }
    }
    /// <summary>
    /// Holds at most one current calculation part.
    /// </summary>
    public interface ICrossSectionCalculationPartContainer : IRelationalObject
    {
        /// <summary>
        /// This is really here to model part of the old suspend mechanism.
        /// </summary>
        /// <returns></returns>
        ICrossSectionCalculationPart GetCurrentCalculationPart();

        /// <summary>
        /// This will take a copy of the CurrentCalculationPart and compare it to this part (no calculations). 
        /// If this part has been recreated the new part will be set to CurrentCalculationPart.
        /// </summary>
        void CommitCurrentCalculationPart();

        /// <summary>
        /// This will set CurrentCalculationPart = null.
        /// </summary>
        void DeactivateCurrentCalculationPart();
    }
}
