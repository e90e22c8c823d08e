using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines the interface for picking services
    /// </summary>
    public interface IPickingService
    {
        /// <summary>
        /// Enumerator for Picking results
        /// </summary>
        IEnumerable<PickingResult> Pick(PickingOptions options);
    }

    /// <summary>
    /// Defines a picking result type
    /// </summary>
    public enum PickingResultType
    {
        /// <summary>
        /// Kinds of snap point a pick can return, matching the CanPick flags of PickingOptions.
        /// </summary>
        Near,
        EndPoint,
        /// <summary>
        /// Intersection results carry the second object in Object2.
        /// </summary>
        Intersection,
        Perpendicular,
        Tangent
    }
}
