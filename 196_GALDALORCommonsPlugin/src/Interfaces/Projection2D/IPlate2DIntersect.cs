/*
 * Declares a plate's 2D intersect: segments, parent panel, material side, thickness in millimetres
 * and a settable 2D graphic. Alongside these it holds an actual start point, end point and segment
 * list, which CreateActualSegments makes. Continuity at each end is a nullable bool, so it has a
 * third, unset state beside true and false. SetContinuityAtPoint sets continuity by point, and the
 * connected plate at either end is settable.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IPlate2DIntersect
    {
        IModel2D Model2DGrafic { get; set; }
       
        List<ISegment2D> Segments { get; }
        IPanel ParentPanel { get; }
        EnumMaterialSides2D MaterialSide { get; set; }
        
        IPoint2D ActualPointStart { get; set; }
        IPoint2D ActualPointEnd { get; set; }
        List<ISegment2D> ActualSegments { get; }
        void CreateActualSegments();

        bool? IsContinuousAtStart { get; set; }
        bool? IsContinuousAtEnd { get; set; }

        double ThicknessInMM { get; }
        void SetContinuityAtPoint(IPoint2D point, bool continuous);

       IPlate2DIntersect ConnectedPlateAtStart { get; set; }
       IPlate2DIntersect ConnectedPlateAtEnd { get; set; }
    }
}
