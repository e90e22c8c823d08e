using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    /// <summary>
    /// The grid of hatch cover reaction forces.
    /// </summary>
    public interface IHatchCoverReactionForcesView
    {
        IEnumerable<IHatchCoverReactionForce> GetSelectedItems();

        void SetDataSource(List<IHatchCoverReactionForce> reactionForces);
    }
}
