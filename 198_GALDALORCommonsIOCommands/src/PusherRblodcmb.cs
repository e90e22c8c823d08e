/*
 * Remaps the references of an Rblodcmb card through a RefTransformations holder. A card counts as
 * valid only when its Ires has an RDRESREF mapping. SetId then rewrites Ires and runs through the
 * Id array, looking up each entry in the TDLOAD table.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRblodcmb : PusherBaseResultValues<Rblodcmb>
    {
        #region Implementation of PusherBase<Rblodcmb>

        public override int GetId(Rblodcmb card)
        {
            return card.Ires;
        }

        public override bool IsValid(Rblodcmb card, RefTransformations holder)
        {
            return holder.GetTransformedId("RDRESREF", GetId(card)) != null;
        }

        public override void SetId(Rblodcmb card, RefTransformations holder)
        {
            var id = holder.GetTransformedId("RDRESREF", GetId(card));
            if (id != null)
                card.Ires = id.Value;

            // Each entry of Id is looked up on its own; an entry with no TDLOAD mapping keeps its
            // old value, so one array can mix remapped and unchanged ids.
            for (var i = 0; i < card.Id.Length; i++)
            {
                id = holder.GetTransformedId("TDLOAD", card.Id[i]);
                if (id != null)
                    card.Id[i] = id.Value;
            }
        }

        #endregion

    }
}
