using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Model
{
    ///<summary>
    /// Generic list of HSLCCompartmentData Objects
    ///</summary>
    public class HSLCCompartmentList : List<HSLCCompartmentData>
    {
        #region Constructors

 				/// <summary>
 				/// Holds compartment data under the HSLC rule set; it adds nothing to List.
 				/// </summary>
 				public HSLCCompartmentList()
        {
        }

        #endregion
    }
}
