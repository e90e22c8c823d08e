/*
 * Pairs the int id of one deck block load with a list of int ids; the class only carries data and
 * has no behaviour.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    internal class MultiEditDeckBlockLoadDictionary
    {
        internal int VisibleDeckBlockLoad { get; set; }
        internal List<int> EqualMultiSelectedDeckBlockLoads { get; set; }
    }
}
