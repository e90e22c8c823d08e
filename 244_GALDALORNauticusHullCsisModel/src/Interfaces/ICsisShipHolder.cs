/*
 * Exposes one CsisShip through a read-only property, so holders share a ship without letting
 * callers replace it.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface ICsisShipHolder
    {
        CsisShip Ship { get; }
    }
}
