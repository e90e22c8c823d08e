using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Model
{
    ///<summary>
    /// Generic list of RUNAVCompartmentData Objects
    ///</summary>
    public class RUNAVCompartmentList : List<RUNAVCompartmentData>
    {
        #region Constructors

				/// <summary>
				/// Holds compartment data under the RUNAV rule set; it adds nothing to List.
				/// </summary>
				public RUNAVCompartmentList()
        {
        }

        #endregion
    }
}
