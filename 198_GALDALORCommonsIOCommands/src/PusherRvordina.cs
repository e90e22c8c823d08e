/*
 * Remaps the Idlsto of an Rvordina card through the RVORDINA table and keeps per-slot maxima of
 * its Identificators. IsValid returns true for every card, and Idlsto stays unchanged when it has
 * no mapping.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRvordina : PusherBaseResultValues<Rvordina>
    {
        /// <summary>
        /// Running maxima for two identifier slots, starting at zero, so RefNum is expected to be
        /// at most two.
        /// </summary>
        private readonly int[] maxIds = new int[2];
        #region Implementation of PusherBase<Rvordina>

        public override int GetId(Rvordina card)
        {
            return card.Idlsto;
        }

        public override bool IsValid(Rvordina card, RefTransformations holder)
        {
            return true;
        }

        public override void SetId(Rvordina card, RefTransformations holder)
        {
            var id = holder.GetTransformedId("RVORDINA", card.Idlsto);
            if (id != null)
                card.Idlsto = id.Value;

            // Example: Identificators {1, 4} followed by {2, 3} leaves maxIds at {2, 4}.
            for (var i = 0; i < card.RefNum; i++)
            {
                if (card.Identificators[i] > maxIds[i])
                    maxIds[i] = card.Identificators[i];
            }
        }

        #endregion

    }
}
