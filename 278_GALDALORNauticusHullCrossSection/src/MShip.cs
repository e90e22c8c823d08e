
/*
 * Declares a pilot object type that adds no members of its own.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class MShip : MPilotObject
    {

    }
}
