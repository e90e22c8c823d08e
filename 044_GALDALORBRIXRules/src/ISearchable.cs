using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Implements basic search-ability for generic types.
    /// </summary>
    /// 
    public interface ISearchable<T>
    {
        /// <summary>
        /// The exhaustiveSearch flag lets implementors decide whether to stop at the first match.
        /// </summary>
        IEnumerable<T> Find(Predicate<T> predicate, bool exhaustiveSearch);
    }
}
