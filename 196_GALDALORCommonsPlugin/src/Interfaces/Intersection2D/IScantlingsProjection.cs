/*
 * Declares a scantlings projection: a value, the 2D projection it belongs to, and a list of object
 * attachments.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Intersection2D
{
    public interface IScantlingsProjection
    {
        double ProjectionValue { get; set; }
        IProjection2D Projection { get; set; }

        System.Collections.Generic.List<object> Attachments { get; set; }
    }
}
