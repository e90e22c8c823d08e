/*
 * Remaps the references of an Rvelnfor result card through a RefTransformations holder and keeps
 * per-slot maxima of its Identificators. IsValid accepts a card only when Ires has an RDRESREF
 * mapping. SetId then rewrites Ires, Irtrans and Irelnf through the RDRESREF, RDTRANS and RDELNFOR
 * tables, and each field stays unchanged when its table has no entry.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRvelnfor : PusherBaseResultValues<Rvelnfor>
    {
        /// <summary>
        /// Running maxima for two identifier slots, starting at zero, so RefNum is expected to be
        /// at most two.
        /// </summary>
        private readonly int[] maxIds = new int[2];

        #region Implementation of PusherBase<Rvelnfor>

        public override int GetId(Rvelnfor card)
        {
            return card.Ires;
        }

        public override bool IsValid(Rvelnfor card, RefTransformations holder)
        {
            return holder.GetTransformedId("RDRESREF", GetId(card)) != null;
        }

        public override void SetId(Rvelnfor card, RefTransformations holder)
        {
            var id = holder.GetTransformedId("RDRESREF", GetId(card));
            if (id != null)
                card.Ires = id.Value;

            id = holder.GetTransformedId("RDTRANS", card.Irtrans);
            if (id != null)
                card.Irtrans = id.Value;

            id = holder.GetTransformedId("RDELNFOR", card.Irelnf);
            if (id != null)
                card.Irelnf = id.Value;

            // Example: Identificators {4, 2} followed by {1, 6} leaves maxIds at {4, 6}.
            for (var i = 0; i < card.RefNum; i++)
            {
                if (card.Identificators[i] > maxIds[i])
                    maxIds[i] = card.Identificators[i];
            }
        }

        #endregion

    }
}
