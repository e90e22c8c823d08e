/*
 * Returns every id unchanged as the default IIdTransformer.
 */
namespace GALDALOR.Sesam.Converters.Common.CardModel
{
    public class DefaultIdTransformer : IIdTransformer
    {
        public int GetId(int id)
        {
            return id;
        }
    }
}
