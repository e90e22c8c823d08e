/*
 * Maps one integer id to another, with each implementation choosing the mapping.
 */
namespace GALDALOR.Sesam.Converters.Common.CardModel;

public interface IIdTransformer
{
    int GetId(int id);
}
