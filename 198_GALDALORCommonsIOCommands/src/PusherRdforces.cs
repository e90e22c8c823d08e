/*
 * Remaps the Irforc of an Rdforces card through the RDFORCES table of a RefTransformations holder.
 * IsValid returns true for every card, so the holder never filters any card out here.
 */
using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results;

namespace GALDALOR.Commons.IO.Commands
{
    class PusherRdforces : PusherBaseResultDefinition<Rdforces>
    {
        #region Overrides of PusherBase<Rdforces>

        public override int GetId(Rdforces card)
        {
            return card.Irforc;
        }

        public override bool IsValid(Rdforces card, RefTransformations holder)
        {
            return true;
        }	

        public override void SetId(Rdforces card, RefTransformations holder)
        {
            // With no RDFORCES mapping for Irforc, the card keeps the value it already had.
            var id = holder.GetTransformedId("RDFORCES", card.Irforc);
            if (id != null)
                card.Irforc = id.Value;
        }

        #endregion
    }
}
