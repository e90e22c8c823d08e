using System.Collections.Generic;

namespace Scripting
{
    /// <summary>
    /// This type was introduced to enable tasks that store lists of doubles as named objects in the execution context
    /// </summary>

    public class ListDouble : List<double>
    {
        /// <summary>
        /// Behaves exactly as List&lt;double&gt;; only the type name differs.
        /// </summary>
        public ListDouble() : base()
        {
        }
    }
}
