/*
 * Declares a general panel intersection: the panel, its 2D points, and whether nodes are used in
 * 2D graphics.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Intersection2D
{
    public interface IGeneralPanelIntersection
    {
        IGeneralPanel GeneralPanel { get; set; }
        List<IPoint2D> Point2Ds { get; set; }

        bool UseNodesIn2DGraphics();
    }
}
