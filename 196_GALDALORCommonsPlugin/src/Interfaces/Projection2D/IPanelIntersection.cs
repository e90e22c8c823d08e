/*
 * Declares one panel's 2D intersection, joining the geometric surface name with the structural
 * surface names and panel Guid. It carries the panel, surface concept name and structural part,
 * its segments and faces, and settable 2D graphics. It also lists the plates, cut-outs,
 * stiffeners, Trv stiffeners and Epps on the panel.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IPanelIntersection : IGeometryPanelIntersection, IStructuralPanelIntersection
    {
        string Name { get; }
        string SurfaceConceptName { get; set; }
        IStructuralPart StructuralPart { get; set; }
        IPanel Panel { get; }
        IList<ISegment2D> Segments { get; }
        IList<IFace2D> Face2Ds { get; }
        IList<IPlate2DIntersect> Plates { get; }
        IList<ICutOut2DIntersect> CutOuts { get; }
        IList<IStiffener2DIntersect> Stiffeners { get; }
        IList<ITrvStiffener2DIntersect> TrvStiffeners { get; }
        IList<IEpp2D> Epps { get; }

        IModel2D Model2DGrafic { get; set; }
    }
}
