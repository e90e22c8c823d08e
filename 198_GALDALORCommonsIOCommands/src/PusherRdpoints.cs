/*
 * Remaps the Ispalt and Icoref of an Rdpoints card through the RDPOINTS and RDIELCOR tables.
 * Across all the cards it handles, it also tracks the largest value seen in each slot of
 * Identificators. OnBeforeSave passes that maxIds array to the writer, so the maxima it carries
 * come from the SetId calls made before the writer reads them.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRdpoints : PusherBaseHashDefinition<Rdpoints>
    {
        /// <summary>
        /// Running maximum for each identifier slot, starting at zero. It has two slots, so SetId
        /// expects RefNum to be at most two, and zero or negative identifiers never raise a slot.
        /// </summary>
        private readonly int[] maxIds = new int[2];
        #region Implementation of PusherBase<Rdpoints>

        public override int GetId(Rdpoints card)
        {
            return card.Ispalt;
        }

        public override bool IsValid(Rdpoints card, RefTransformations holder)
        {
            return true;
        }

        #endregion

        #region Overrides of PusherBase<Rdpoints>

        public override void OnBeforeSave(IWriteStream toWriter)
        {
            toWriter.SetTablesForMultireferenceCards<Rdpoints>(maxIds);
        }

        public override void SetId(Rdpoints card, RefTransformations holder)
        {
            var id = holder.GetTransformedId("RDPOINTS", card.Ispalt);
            if (id != null)
                card.Ispalt = id.Value;

            id = holder.GetTransformedId("RDIELCOR", card.Icoref);
            if (id != null)
                card.Icoref = id.Value;

            // Example: after cards with Identificators {5, 9} and then {7, 3}, maxIds holds {7,
            // 9}.
            for (var i = 0; i < card.RefNum; i++)
            {
                if (card.Identificators[i] > maxIds[i])
                    maxIds[i] = card.Identificators[i];
            }
        }

        #endregion

    }
}
