/*
 * Delegate type that extracts an id of type TId from a card of type TCard.
 */
namespace GALDALOR.Sesam.Converters.SNS
{
    public delegate TId GetId<TId, TCard>(TCard card);
}
