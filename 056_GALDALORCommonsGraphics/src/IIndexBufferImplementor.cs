using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IIndexBufferImplementor : IImplementor
    {
        /// <summary>
        /// Indices
        /// </summary>
        IList<int> Indices { set; }
    }
}
