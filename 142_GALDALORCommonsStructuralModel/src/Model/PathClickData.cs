/*
 * Defines a stiffener path by a list of clicked 3D points, with a second list for 2D points. The
 * start and end points are the first and last clicks once there are at least two. Trimming at a
 * split is refused, and copying takes only the other path's click points. Validation checks the
 * point count against the parent stiffener's type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel.Model;

public class PathClickData : PathDefinition
{
    public List<Point3D> ClickPoints2D { get; private set; }
    public List<Point3D> ClickPoints { get; private set; }

    /// <summary>
    /// With fewer than two points, StartPoint and EndPoint both return default(Point3D), so a
    /// single click gives no start or end.
    /// </summary>
    [XmlIgnore] public override Point3D StartPoint => ClickPoints == null || ClickPoints.Count < 2 ? default(Point3D) : ClickPoints[0];

    [XmlIgnore] public override Point3D EndPoint => ClickPoints == null || ClickPoints.Count < 2 ? default(Point3D) : ClickPoints[^1];

    public PathClickData()
    {
        // Both constructors call Init, so both lists exist from construction on.
        Init();
    }

    public PathClickData(CompositeConcept parent, string name) : base(parent, name)
    {
        Init();
    }

    private void Init()
    {
        ClickPoints = new List<Point3D>();
        ClickPoints2D = new List<Point3D>();
    }

    /// <summary>
    /// This path is not trimmed at a split; it is left as it is and false is returned.
    /// </summary>
    public override bool TrimStart(ScantlingsSplitAtDefinition splitDefinition, CurvePoint trimPoint = null)
    {
        return false;
    }

    public override bool TrimEnd(ScantlingsSplitAtDefinition splitDefinition, CurvePoint trimPoint = null)
    {
        return false;
    }

    public override void Clear()
    {
        // Only ClickPoints is emptied; ClickPoints2D keeps its entries.
        ClickPoints.Clear();
    }

    public override void SetPath(PathDefinition otherPath, TransformationInfo transformationInfo, ICopyMappings mapping)
    {
        if (otherPath is not PathClickData otherClickData)
            return;

        // The points are taken over as they are. transformationInfo and mapping are not applied,
        // and a path of another kind leaves this one unchanged.
        Clear();
        ClickPoints.AddRange(otherClickData.ClickPoints);
    }

    public override bool Equals(PathDefinition otherPath)
    {
        if (otherPath is not PathClickData scPath)
        {
            return false;
        }

        return CurvePointsEqual(ClickPoints, scPath.ClickPoints);
    }

    internal override bool IsDefinedBy3DPoints(out List<Point3D> points)
    {
        points = ClickPoints;
        // The path counts as 3D-defined only with two or more click points and no 2D points. Three
        // clicks and an empty 2D list give true; a single 2D point gives false. points is set in
        // either case.
        return ClickPoints?.Count > 1 && (ClickPoints2D == null || !(ClickPoints2D.Count > 0));
    }

    internal override bool IsDefinedByGeometryObject(out BoundingBox boundingBox)
    {
        if (IsDefinedBy3DPoints(out var pts))
        {
            boundingBox = new BoundingBox(pts);
            return true;
        }
        boundingBox = null;
        return false;
    }

    internal override ResultItem Validate(Panel panel, out List<Concept> conceptReferencesToAdd)
    {
        // The output list is always returned empty.
        conceptReferencesToAdd = new List<Concept>();
        if (GetParent() is not Stiffener stiffener)
        {
            return new ResultItem {Status= ResultStatus.Error, Message = "Stiffener path not attached to stiffener." };
        }
        switch (stiffener.Type)
        {
            // Longitudinal and undefined stiffeners need one click point, while transverse and
            // vertical ones need at least two.
            case StiffenerType.Longitudinal:
            case StiffenerType.Undefined:
                {
                    if (!ClickPoints.Any())
                        return new ResultItem { Status = ResultStatus.Error, Message = "Collection of click points is empty. Cannot add stiffener." };
                    return new ResultItem { Status = ResultStatus.Completed };
                }
            case StiffenerType.Transverse:
                if (ClickPoints.Count <= 1)
                    return new ResultItem { Status = ResultStatus.Error, Message = "Collection of click points should contain at least 2 points. Cannot add stiffener." };
                return new ResultItem { Status = ResultStatus.Completed };
            case StiffenerType.Vertical:
                if (ClickPoints.Count <= 1)
                    return new ResultItem { Status = ResultStatus.Error, Message = "Collection of click points should contain at least 2 points. Cannot add stiffener." };
                return new ResultItem { Status = ResultStatus.Completed };
            default:
                return new ResultItem { Status = ResultStatus.Error, Message = "Stiffener type not handled." };

        }
    }
}
