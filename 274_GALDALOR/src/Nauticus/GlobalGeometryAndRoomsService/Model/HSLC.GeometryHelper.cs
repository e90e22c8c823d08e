/*
 * Declares an internal class HSLCGeometry whose only member is an empty constructor.
 */
namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Model
{
    internal class HSLCGeometry
    {
        public HSLCGeometry()
        {

        }
    }
}
