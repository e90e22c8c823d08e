using GALDALOR.Nauticus.Hull.CsisModel;
using System.Collections.Generic;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using System.Windows.Forms;


namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// This class is used for holding the information about LoadObjectID for the visible point load and a list of the corresponding point loads in other loading conditions
    /// </summary>
    class MultiEditWheelLoadDictionary
    {
        /// <summary>
        /// LoadObject_Id of the row shown in the grid.
        /// </summary>
        internal int VisibleWheelLoad { get; set; }
        /// <summary>
        /// LoadObject_Ids of the matching wheel loads in the other selected loading conditions.
        /// </summary>
        internal List<int> EqualMultiSelectedWheelLoads { get; set; }
    }
}
