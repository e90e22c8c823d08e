using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// The kinds of definition a point on a curve can have; each has its view model.
    /// </summary>
    public enum PointDefinitionType
    {
        CoordinatePointDefinition,
        CurveAxisPointDefinition,
        CurvePlanePointDefinition,
        CurvePointDefinition,
        CurvePointIndexPointDefinition,
        PointReferencePointDefinition,
        TwoCurvesPointDefinition
    }

    /// <summary>
    /// The dialog state of one kind of point definition: its condition text, and the definition it makes or is
    /// filled from.
    /// </summary>
    public interface IPointDefinitionViewModel
    {
        string Condition { get; }

        void CopyFrom(IPointDefinitionViewModel rhs);

        PointDefinition CreatePointDefinition();

        void InitializePointDefinition(PointDefinition pointDefinition);
    }
}
