using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Model
{
    ///<summary>
    /// Generic list of CSRHCompartmentData Objects
    ///</summary>
    public class CSRHCompartmentList : List<CSRHCompartmentData>
    {
        #region Constructors

 				/// <summary>
 				/// Holds compartment data under the CSRH rule set; it adds nothing to List.
 				/// </summary>
 				public CSRHCompartmentList()
        {
        }

        #endregion
    }
}
