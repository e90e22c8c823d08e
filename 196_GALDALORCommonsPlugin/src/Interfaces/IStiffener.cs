using System;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// A stiffener of the structural model, as the geometry and plugin parts see it.
    /// </summary>
    public interface IStiffener : IRelationalObject
    {
        /// <summary>
        /// The id its results are stored under.
        /// </summary>
        Guid GetResultId();
    }
}
