using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Model
{
    ///<summary>
    /// Generic list of DNVRV5CompartmentData Objects
    ///</summary>
    public class DNVRV5CompartmentList : List<DNVRV5CompartmentData>
    {
        #region Constructors

 				/// <summary>
 				/// Holds compartment data under the GALRETO rule set; it adds nothing to List.
 				/// </summary>
 				public DNVRV5CompartmentList()
        {
        }

        #endregion
    }
}
