/*
 * Pairs a selected shaft line item, held as any object, with its ShaftObjectType.
 */
namespace GALDALOR.NMCP.Common.Graphics
{
    public class SelectedObject
    {
        public object Tag { get; set; }

        public ShaftObjectType ObjectType { get; set; }
    }
}
