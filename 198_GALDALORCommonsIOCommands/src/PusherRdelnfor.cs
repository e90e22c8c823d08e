/*
 * Remaps the Relnf of an Rdelnfor card through the RDELNFOR table of a RefTransformations holder.
 * IsValid returns true for every card, so the holder never filters any card out here.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRdelnfor : PusherBaseResultDefinition<Rdelnfor>
    {
        #region Implementation of PusherBase<Rdelnfor>

        public override int GetId(Rdelnfor card)
        {
            return card.Relnf;
        }

        public override bool IsValid(Rdelnfor card, RefTransformations holder)
        {
            return true;
        }

        public override void SetId(Rdelnfor card, RefTransformations holder)
        {
            // With no RDELNFOR mapping for Relnf, the card keeps the value it already had.
            var id = holder.GetTransformedId("RDELNFOR", card.Relnf);
            if (id != null)
                card.Relnf = id.Value;
        }

        #endregion

    }
}
