/*
 * Remaps the references of an Rvforces result card and keeps per-slot maxima of its
 * Identificators. IsValid accepts a card only when Ires has an RDRESREF mapping. SetId rewrites
 * Ires, Ispalt and Irforc through the RDRESREF, RDPOINTS and RDFORCES tables, and each field stays
 * unchanged when its table has no entry.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRvforces : PusherBaseResultValues<Rvforces>
    {
        /// <summary>
        /// Running maxima for two identifier slots, starting at zero, so RefNum is expected to be
        /// at most two.
        /// </summary>
        private readonly int[] maxIds = new int[2];

        #region Implementation of PusherBase<Rvforces>

        public override int GetId(Rvforces card)
        {
            return card.Ires;
        }

        public override bool IsValid(Rvforces card, RefTransformations holder)
        {
            return holder.GetTransformedId("RDRESREF", GetId(card)) != null;
        }

        public override void SetId(Rvforces card, RefTransformations holder)
        {
            var id = holder.GetTransformedId("RDRESREF", GetId(card));
            if (id != null)
                card.Ires = id.Value;

            id = holder.GetTransformedId("RDPOINTS", card.Ispalt);
            if (id != null)
                card.Ispalt = id.Value;

            id = holder.GetTransformedId("RDFORCES", card.Irforc);
            if (id != null)
                card.Irforc = id.Value;

            // Example: Identificators {3, 8} followed by {5, 1} leaves maxIds at {5, 8}.
            for(var i = 0; i < card.RefNum; i++)
            {
                if (card.Identificators[i] > maxIds[i])
                    maxIds[i] = card.Identificators[i];
            }
        }

        #endregion

    }
}
