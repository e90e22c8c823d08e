using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.SuperElementResultApi
{
    /// <summary>
    /// Result data of a superelement result file; the model data adds the top-level node
    /// transformations to it.
    /// </summary>
    public interface IResultDataAdapter
    {
        SortedDictionary<int, Bndof> BNDOF_TOP { get; }

        SortedDictionary<int, Bntrcos> BNTRCOS_TOP { get; }
    }
}
