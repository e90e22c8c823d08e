/*
 * Result-definition pusher for Rdtrans cards, keyed by Irtrans: it accepts every card as valid,
 * and SetId renumbers Irtrans through the "RDTRANS" map held in RefTransformations.
 */
using GALDALOR.Commons.IO;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRdtrans : PusherBaseResultDefinition<Rdtrans>
    {
        public override int GetId(Rdtrans card)
        {
            return card.Irtrans;
        }

        public override bool IsValid(Rdtrans card, RefTransformations holder)
        {
            return true;
        }

        public override void SetId(Rdtrans card, RefTransformations holder)
        {
            int? transformedId = holder.GetTransformedId("RDTRANS", card.Irtrans);
            // An unmapped id is left unchanged, e.g. with map {5→12}, Irtrans 5 becomes 12 and
            // Irtrans 6 stays 6.
            if (transformedId.HasValue)
            {
                card.Irtrans = transformedId.Value;
            }
        }
    }
}
