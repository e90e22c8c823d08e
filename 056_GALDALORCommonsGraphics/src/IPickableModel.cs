using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Pickable model
    /// </summary>
    public interface IPickableModel
    {
        /// <summary>
        /// Pick enumerator
        /// </summary>
        IEnumerable<PickingResult> Pick(PickingOptions options);
    }
}
