/*
 * Remaps the references of an Rvnodvel result card and keeps per-slot maxima of its
 * Identificators. IsValid accepts a card only when Ires has an RDRESREF mapping. SetId rewrites
 * Ires and Irdva through the RDRESREF and RDNODRES tables, and each field stays unchanged when its
 * table has no entry.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRvnodvel : PusherBaseResultValues<Rvnodvel>
    {
        /// <summary>
        /// Running maxima for two identifier slots, starting at zero, so RefNum is expected to be
        /// at most two.
        /// </summary>
        private readonly int[] maxIds = new int[2];
        #region Implementation of PusherBase<Rvnodvel>

        public override int GetId(Rvnodvel card)
        {
            return card.Ires;
        }

        public override bool IsValid(Rvnodvel card, RefTransformations holder)
        {
            return holder.GetTransformedId("RDRESREF", GetId(card)) != null;
        }

        public override void SetId(Rvnodvel card, RefTransformations holder)
        {
            var id = holder.GetTransformedId("RDRESREF", GetId(card));
            if (id != null)
                card.Ires = id.Value;

            id = holder.GetTransformedId("RDNODRES", card.Irdva);
            if (id != null)
                card.Irdva = id.Value;

            // Example: Identificators {7, 1} followed by {3, 5} leaves maxIds at {7, 5}.
            for (var i = 0; i < card.RefNum; i++)
            {
                if (card.Identificators[i] > maxIds[i])
                    maxIds[i] = card.Identificators[i];
            }
        }

        #endregion

    }
}
