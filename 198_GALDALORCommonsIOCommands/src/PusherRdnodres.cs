/*
 * Result-definition pusher for Rdnodres cards, keyed by Irdva: it accepts every card as valid, and
 * SetId renumbers Irdva through the "RDNODRES" map held in RefTransformations.
 */
using GALDALOR.Commons.IO;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRdnodres : PusherBaseResultDefinition<Rdnodres>
    {
        public override int GetId(Rdnodres card)
        {
            return card.Irdva;
        }

        public override bool IsValid(Rdnodres card, RefTransformations holder)
        {
            return true;
        }

        public override void SetId(Rdnodres card, RefTransformations holder)
        {
            int? transformedId = holder.GetTransformedId("RDNODRES", card.Irdva);
            // Ids with no entry in the map keep their value, e.g. with map {3→8}, Irdva 3 becomes
            // 8 and Irdva 4 stays 4.
            if (transformedId.HasValue)
            {
                card.Irdva = transformedId.Value;
            }
        }
    }
}
