/*
 * Typed list of CSR-H loading conditions with no members of its own.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class ListCSRHLoadingCondition : List<CSRHLoadingCondition>
    {
        public ListCSRHLoadingCondition()
        {
        }
    }
}
