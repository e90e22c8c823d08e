using System.Collections.Generic;

namespace Scripting
{
    /// <summary>
    /// This type was introduced to enable tasks that store lists of ints as named objects in the execution context
    /// </summary>

    public class ListInt : List<int>
    {
        /// <summary>
        /// Behaves exactly as List&lt;int&gt;; only the type name differs.
        /// </summary>
        public ListInt() : base()
        {
        }
    }
}
