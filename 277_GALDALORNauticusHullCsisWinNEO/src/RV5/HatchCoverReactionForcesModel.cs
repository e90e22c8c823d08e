using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    /// <summary>
    /// The hatch cover reaction forces the presenter lists, creates and deletes.
    /// </summary>
    public abstract class HatchCoverReactionForcesModel
    {
        protected List<IHatchCoverReactionForce> reactions;

        public abstract void CreateNewHatchCoverReaction();

        public abstract void DeleteHatchCoverReaction(IHatchCoverReactionForce reaction);

        public abstract IEnumerable<IHatchCoverReactionForce> GetReactionForces();
    }
}
