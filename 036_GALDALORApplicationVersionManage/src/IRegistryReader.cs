using System.Collections.Generic;
using GALDALOR.ApplicationVersionManager.Core.Entities;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// Interface for reading Registry object.
    /// </summary>
    public interface IRegistryReader
    {
        /// <summary>
        /// Reads and provides a list of Application object from a Data Source.
        /// </summary>
        /// <returns></returns>
        IEnumerable<Application> RetrieveApplications();
    }
}
