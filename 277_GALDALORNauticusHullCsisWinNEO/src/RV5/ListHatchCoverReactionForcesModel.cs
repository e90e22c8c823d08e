/*
 * Holds hatch cover reaction forces in one list that the setter replaces, the create and delete
 * overrides edit, and the getter returns.
 */
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public class ListHatchCoverReactionForcesModel : HatchCoverReactionForcesModel
    {
        public ListHatchCoverReactionForcesModel()
        {
            this.reactions = new List<IHatchCoverReactionForce>();
        }

        public IEnumerable<IHatchCoverReactionForce> Reactions
        {
            set
            {
                // Each incoming force goes into a new HatchCoverReactionForce; a null value makes
                // Select throw.
                this.reactions = value.Select(force => new HatchCoverReactionForce(force)).Cast<IHatchCoverReactionForce>().ToList();
            }
        }

        public override void CreateNewHatchCoverReaction()
        {
            // New entries start with all six values at zero.
            this.reactions.Add(new HatchCoverReactionForce(0d, 0d, 0d, 0d, 0d, 0d));
        }

        public override void DeleteHatchCoverReaction(IHatchCoverReactionForce reaction)
        {
            // Removes only the first match; an absent reaction changes nothing.
            this.reactions.Remove(reaction);
        }

        public override IEnumerable<IHatchCoverReactionForce> GetReactionForces()
        {
            // Returns the live list, so later edits show through.
            return this.reactions;
        }
    }
}
