/*
 * Result-values pusher for Rdresref cards, keyed by Ires, that renumbers through the "RDRESREF"
 * map. A non-null id array given to the constructor replaces the base numbering: the first id
 * becomes 0 and each pasted card takes the array entry at its own position. With null, the base
 * class behaviour applies.
 */
using GALDALOR.Commons.IO;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRdresref : PusherBaseResultValues<Rdresref>
    {
        private readonly int[] iresIdToBePushed;

        public PusherRdresref(int[] iresIdToBePushed)
        {
            this.iresIdToBePushed = iresIdToBePushed;
        }

        public override bool IsValid(Rdresref card, RefTransformations holder)
        {
            return true;
        }

        public override int GetId(Rdresref card)
        {
            return card.Ires;
        }

        public override void SetId(Rdresref card, RefTransformations holder)
        {
            int? transformedId = holder.GetTransformedId("RDRESREF", card.Ires);
            if (transformedId.HasValue)
            {
                card.Ires = transformedId.Value;
                // Ieres gets the same new value as Ires, so the two fields stay equal after
                // renumbering.
                card.Ieres = transformedId.Value;
            }
                
        }

        protected override int GetFirstId(Rdresref[] cards)
        {
            if (iresIdToBePushed != null)
            {
                return 0;
            }
            return (base.GetFirstId(cards));
        }

        protected override int GetIdToPaste(Rdresref[] cardsToPaste, Rdresref cardToGetId)
        {
            if (iresIdToBePushed != null)
            {
                // The array is read by position in cardsToPaste, so it needs one entry per card to
                // paste, e.g. the third card takes iresIdToBePushed[2].
                int index = System.Array.IndexOf(cardsToPaste, cardToGetId);
                return (iresIdToBePushed[index]);
            }
            return base.GetIdToPaste(cardsToPaste, cardToGetId);
        }
    }
}
