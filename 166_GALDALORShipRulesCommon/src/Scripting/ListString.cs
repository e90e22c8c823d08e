using System.Collections.Generic;

namespace Scripting
{
    /// <summary>
    /// This type was introduced to enable tasks that store lists of strings as named objects in the execution context
    /// </summary>

    public class ListString : List<string>
    {
        /// <summary>
        /// Behaves exactly as List&lt;string&gt;; only the type name differs.
        /// </summary>
        public ListString() : base()
        {
        }
    }
}
