using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    /// <summary>
    /// The IHeaderAdmin interface encapsulates the functionality required by a header object.
    /// </summary>
    public interface IHeaderAdmin {
        /// <summary>
        /// Get the list of results header objects.
        /// </summary>
        List<IResultsHeader> Results { get; }
    }
}
