using GALDALOR.Sesam.Commons.IO.SifLib.Cards.Loads;

namespace GALDALOR.Commons.IO.Commands
{
    internal partial class PusherNodeWithLoads<T> : PusherBaseResultValues<T> where T : NodeWithLoadCard, new()
    {
        /// <summary>
        /// A card is copied only when its id has an RDRESREF mapping. GetId and SetId come from
        /// another part of this class.
        /// </summary>
        public override bool IsValid(T card, RefTransformations holder)
        {
            return holder.GetTransformedId("RDRESREF", GetId(card)).HasValue;
        }
    }

}
