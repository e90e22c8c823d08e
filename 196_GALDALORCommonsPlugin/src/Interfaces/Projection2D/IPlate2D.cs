/*
 * Adds a collection of IEpp2D items to the value, label and tooltip contract.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IPlate2D : IViewCaseValue
    {
        /// <summary>
        /// With no setter, callers change the items in place rather than replace the collection.
        /// </summary>
        ICollection<IEpp2D> EppCollection { get; }
    }
}
