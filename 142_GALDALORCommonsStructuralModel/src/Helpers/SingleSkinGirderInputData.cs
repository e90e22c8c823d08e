/*
 * Builds and holds the input for creating a single-skin girder on a panel: the target panel, a
 * name, a set of wizard properties and a definition that places the web. The definition takes one
 * of three forms (coordinate plane, two points or general plane) and drives the trace line, the
 * script command and the coordinate-plane check. The internal constructor is used when an existing
 * girder is copied or translated. It copies the original properties, finds the trace line where
 * the original web meets its connected panel, and orders its end points to match End1 and End2. It
 * then moves that geometry by the copy transformation and picks new end limits, first from the
 * copy mappings and then from surfaces the moved plane crosses, falling back to coordinate limits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers;

public sealed class SingleSkinGirderInputData
{
    public Panel Panel { get; set; }
    public string Name { get; set; }
    private Panel WebPanelToCopyFrom { get; }
    private Panel FlangePanelToCopyFrom { get; }
    /// <summary>
    /// With neither copy panel set, both web and flange are created; once either is set, only the
    /// part whose panel is set is created (only a flange panel means no web).
    /// </summary>
    public bool ShouldCreateWeb => (WebPanelToCopyFrom is null && FlangePanelToCopyFrom is null) || WebPanelToCopyFrom is not null;
    public bool ShouldCreateFlange => (WebPanelToCopyFrom is null && FlangePanelToCopyFrom is null) || FlangePanelToCopyFrom is not null;
    public bool SplitWeb { get; }
    public bool SplitFlange { get; }
    /// <summary>
    /// Defaults to true for the public constructors; the copy constructor replaces it with its
    /// copyScantlings argument.
    /// </summary>
    public bool CreateScantlings { get; set; } = true;
    /// <summary>
    /// Getter-only and pre-filled with default girder properties, so constructors copy values into
    /// this instance with CopyFrom rather than replacing it.
    /// </summary>
    public SingleSkinGirderWizardProperties Properties { get; } = SingleSkinGirderWizardProperties.CreateSingleSkinGirderProperties();
    /// <summary>
    /// Stays null until one of the SetDefinition overloads runs; GetScriptCommand, CreateTraceLine,
    /// IsWebInCoordinatePlane and IsWebOrientationNeeded all dereference it.
    /// </summary>
    public SingleSkinGirderInputData_Definition Definition { get; set; }

    public SingleSkinGirderInputData()
    {
    }

    public SingleSkinGirderInputData(SingleSkinGirderWizardProperties originalProperties)
    {
        Properties.CopyFrom(originalProperties);
    }

    /// <summary>
    /// Copy constructor: the order matters because ShouldFlipPanelSide reads the original
    /// IsInsidePanel and SetDefinition reads the original ends, while the copy panels and split
    /// flags are stored only afterwards.
    /// </summary>
    internal SingleSkinGirderInputData(SingleSkinGirderWizardProperties originalProperties, WebAndFlangeToCopy webAndFlangeToCopy, CopyTranslateGeometryInput copyInput, ICopyMappings copyMap, bool copyScantlings, Panel originalPanel = null)
    {
        Name = originalProperties.Name;
        CreateScantlings = copyScantlings;
        var originalFirstPanel = originalProperties.Panels.FirstOrDefault();

        // The new girder targets the same panel as the original's first connected panel; the
        // translated definition, not the panel, carries the moved position.
        Panel = (Panel)originalFirstPanel;
        Properties.CopyFrom(originalProperties);

        // Inverts IsInsidePanel on the copy when the web's limits show the girder sits on the side
        // opposite to what the original flag says.
        if (ShouldFlipPanelSide(originalProperties, webAndFlangeToCopy.Web))
        {
            Properties.IsInsidePanel = !originalProperties.IsInsidePanel;
        }

        SetDefinition(webAndFlangeToCopy.Web, originalProperties, copyInput, copyMap, originalPanel);

        WebPanelToCopyFrom = webAndFlangeToCopy.CopyWeb ? webAndFlangeToCopy.Web as Panel : null;
        FlangePanelToCopyFrom = webAndFlangeToCopy.CopyFlange ? webAndFlangeToCopy.Flange as Panel : null;
        SplitWeb = webAndFlangeToCopy.IsWebSplit;
        SplitFlange = webAndFlangeToCopy.IsFlangeSplit;

        // Thickness expression and source plate are taken over only when the web panel has exactly
        // one valid plate; with zero or several plates the default thickness from the copied
        // properties is left as is.
        if (WebPanelToCopyFrom is not null && WebPanelToCopyFrom.GetAllValidPlates().Count == 1)
        {
            Plate web = WebPanelToCopyFrom.GetAllValidPlates().First();
            Properties.WebThicknessExpression = web.T.Expression;
            Properties.WebPlateToCopyFrom = web;
        }

        // Same single-plate rule as for the web, applied to the flange panel and the face plate
        // thickness.
        if (FlangePanelToCopyFrom is not null && FlangePanelToCopyFrom.GetAllValidPlates().Count == 1)
        {
            Plate flange = FlangePanelToCopyFrom.GetAllValidPlates().First();
            Properties.FacePlateThicknessExpression = flange.T.Expression;
            Properties.FlangePlateToCopyFrom = flange;
        }
    }

    /// <summary>
    /// Returns true at the first limit of the web that points at a surface of the girder's
    /// connected panel and carries a side restriction contradicting IsInsidePanel: LeftSide while
    /// not inside, or RightSide while inside. A null web, a web that is not a Panel, or null
    /// properties gives false.
    /// </summary>
    private static bool ShouldFlipPanelSide(SingleSkinGirderWizardProperties properties, IPanel web)
    {
        if (web is not Panel originalWeb || properties is null)
        {
            return false;
        }

        // Includes members of combined surfaces, so a limit pointing at one part of a combined
        // surface on the panel still counts.
        HashSet<SurfaceConceptBase> alreadyHaveTheGirder = GetAllSurfacesOnPanel(properties.Panels.FirstOrDefault());

        foreach (SurfaceConceptBase surface in GetAllSurfacesOnPanel(originalWeb))
        {
            if (surface is not SurfaceObjectConcept osoc)
            {
                continue;
            }

            if (osoc.Definition is not OwnerLimitsSurfaceObjectDefinition oDef)
            {
                continue;
            }

            foreach (SurfaceLimitConcept sl in oDef.SurfaceLimits)
            {
                if (!sl.Surface.HasValue)
                {
                    continue;
                }

                if (!alreadyHaveTheGirder.Contains(sl.Surface.Value))
                {
                    continue;
                }

                if (sl.Restriction == GeometryRestrictions.LeftSide && !properties.IsInsidePanel)
                {
                    return true;
                }

                if (sl.Restriction == GeometryRestrictions.RightSide && properties.IsInsidePanel)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Coordinate-plane definition: the web lies in the plane where the given axis equals value,
    /// bounded by the two end limits.
    /// </summary>
    public void SetDefinition(EnumCoordinate coordinate, string value, StiffenerLimitObject end1, StiffenerLimitObject end2)
    {
        Definition = new SingleSkinGirderInputData_CoordinatePlaneDefinition
        {
            Coordinate = coordinate,
            CoordinateValue = new LengthParameter(value),
            End1 = end1,
            End2 = end2
        };
    }

    /// <summary>
    /// Two-points definition with two limits at each end of the girder.
    /// </summary>
    public void SetDefinition(StiffenerLimitObject end11, StiffenerLimitObject end12, StiffenerLimitObject end21, StiffenerLimitObject end22)
    {
        Definition = new SingleSkinGirderInputData_TwoPointsDefinition
        {
            End11 = end11,
            End12 = end12,
            End21 = end21,
            End22 = end22
        };
    }

    /// <summary>
    /// General-plane definition from the plane's first point and its normal; any orientation fix on
    /// the plane has to happen before this call, as it does through AlignPlaneNormalWithPanel.
    /// </summary>
    private void SetDefinition(PlaneObject plane, StiffenerLimitObject end1, StiffenerLimitObject end2)
    {
        Definition = new SingleSkinGirderInputData_GeneralPlaneDefinition
        {
            PlanePointX = new LengthParameter(plane.P1.X),
            PlanePointY = new LengthParameter(plane.P1.Y),
            PlanePointZ = new LengthParameter(plane.P1.Z),
            Normal = plane.GetNormal(),
            End1 = end1,
            End2 = end2
        };
    }

    /// <summary>
    /// Leaves Definition untouched when the original has no connected panel, when the web is not a
    /// Panel, or when the web and panel surfaces give no trace line with two end points.
    /// </summary>
    private void SetDefinition(IPanel originalWebInterface, SingleSkinGirderWizardProperties originalWizardProperties, CopyTranslateGeometryInput copyInput, ICopyMappings copyMap, Panel originalPanel = null)
    {
        Reference<Panel> originalConnectedTo = originalWizardProperties.Panels.FirstOrDefault();
        if (!originalConnectedTo.HasValue)
        {
            return;
        }

        // A caller-supplied originalPanel overrides the connected panel as the source for the
        // trace line and the translated plane.
        originalPanel ??= (Panel)originalConnectedTo;

        if (originalWebInterface is not Panel originalWeb)
        {
            return;
        }

        Curve traceLine = GetTraceLine(originalWeb, originalPanel);
        CurvePoint point1 = traceLine?.CurvePoints.FirstOrDefault();
        CurvePoint point2 = traceLine?.CurvePoints.LastOrDefault();

        if (point1 is null || point2 is null)
        {
            return;
        }

        // Works on copies of the end points so that the direction changes made by SwapPoints and
        // by the end-coordinate override do not alter the trace line's own points.
        point1 = new CurvePoint(point1);
        point2 = new CurvePoint(point2);

        // After this step point1 lies on the End1 side and point2 on the End2 side, which the end
        // matching below relies on.
        if (ShouldSwapTraceLineEndPoints(point1, point2, originalWizardProperties))
        {
            SwapPoints(ref point1, ref point2);
        }

        TransformationInfo transformationInfo = copyInput.CreateTransformationInfo();
        bool noTranslation = IsNoTranslation(transformationInfo);
        // With no translation the new girder overlaps the original, so surfaces on the original
        // panel are excluded from the new ends.
        Panel panelToAvoid = noTranslation ? originalPanel : null;
        EnumCoordinate newEndCoordinate = EnumCoordinate.Undefined;

        // The coordinate-plane form is kept when the original had one and the copy either does not
        // move, moves along the girder's own axis, or moves along the axis that both end limits
        // are set on; any other move falls through to a general plane.
        if (originalWizardProperties.Coordinate != EnumCoordinate.Undefined
            && (noTranslation
                || IsTranslationInGirderCoordinate(originalWizardProperties.Coordinate, transformationInfo)
                || AreTranslationInEnd1AndEnd2Coordinate(originalWizardProperties, transformationInfo, out newEndCoordinate)))
        {
            // Moves the original coordinate expression by the translation along the girder's axis;
            // a move along another axis leaves the plane value where it was.
            string lengthParameterExpression = transformationInfo.TransformLengthParameterExpression(originalWizardProperties.CoordinateValue, originalWizardProperties.Coordinate);
            PlaneObject newIntersectionPlane = GetIntersectionPlaneCopy(originalWizardProperties, copyInput);
            bool copied = TryFindEnd1AndEnd2InSameCopyProcess(originalWizardProperties.End1, originalWizardProperties.End2, copyMap, out StiffenerLimitObject end1, out StiffenerLimitObject end2);
            if (!copied)
            {
                // When both ends are coordinate limits along the translation axis, both trace
                // directions are pointed along that axis so the translated end points and fallback
                // coordinates follow it.
                if (newEndCoordinate != EnumCoordinate.Undefined)
                {
                    Vector3D directionOut = GetVector(newEndCoordinate);
                    point1.DirectionOut = directionOut;
                    point2.DirectionIn = directionOut;
                }

                // Only the translated end points are used here; the plane used for matching ends
                // comes from GetIntersectionPlaneCopy above.
                CopyTranslateHelper.GetTranslatedIntersectionPlane(originalPanel, point1.Point3D, point1.DirectionOut, point2.Point3D, point2.DirectionIn, transformationInfo.TransformationVector, null, out Point3D newPoint1, out Point3D newPoint2, originalWizardProperties.Coordinate, (Panel)originalConnectedTo);
                GeometryPartConceptModel part = originalWizardProperties.GetAncestor<GeometryPartConceptModel>(false);
                HashSet<SurfaceConceptBase> allowedEnds = GetSurfaceLimitsPossibleForEnd1AndEnd2(originalWeb, originalWizardProperties);
                // Axis of the largest component of each end direction, used as a coordinate limit
                // when no surface or original coordinate fits.
                EnumCoordinate fallbackEnd1Coordinate = point1.DirectionOut.GetBiggestComponent();
                EnumCoordinate fallbackEnd2Coordinate = point2.DirectionIn.GetBiggestComponent();
                GetBestEnd1AndEnd2(part, (Panel)originalConnectedTo, panelToAvoid, newIntersectionPlane, newPoint1, newPoint2, originalWizardProperties.End1, originalWizardProperties.End2, allowedEnds, fallbackEnd1Coordinate, fallbackEnd2Coordinate, out end1, out end2);
            }

            SetDefinition(originalWizardProperties.Coordinate, lengthParameterExpression, end1, end2);
        }
        else
        {
            // No coordinate plane fits, so the trace line is moved and the plane through the moved
            // points becomes the new web plane.
            PlaneObject newIntersectionPlane = CopyTranslateHelper.GetTranslatedIntersectionPlane(originalPanel, point1.Point3D, point1.DirectionOut, point2.Point3D, point2.DirectionIn, transformationInfo.TransformationVector, null, out Point3D newPoint1, out Point3D newPoint2, EnumCoordinate.Undefined, (Panel)originalConnectedTo);
            AlignPlaneNormalWithPanel(newIntersectionPlane, originalWeb);
            // Mapped copies are looked for among the chosen side limits, while the nearest-surface
            // search below is still compared against the original End1 and End2.
            GetSideLimits(originalWizardProperties, point1, point2, out ScantlingsObjectEndLimit originalEnd1, out ScantlingsObjectEndLimit originalEnd2);
            bool copied = TryFindEnd1AndEnd2InSameCopyProcess(originalEnd1, originalEnd2, copyMap, out StiffenerLimitObject end1, out StiffenerLimitObject end2);
            if (!copied)
            {
                GeometryPartConceptModel part = originalWizardProperties.GetAncestor<GeometryPartConceptModel>(false);
                HashSet<SurfaceConceptBase> allowedEnds = GetSurfaceLimitsPossibleForEnd1AndEnd2(originalWeb, originalWizardProperties);
                EnumCoordinate fallbackEnd1Coordinate = point1.DirectionOut.GetBiggestComponent();
                EnumCoordinate fallbackEnd2Coordinate = point2.DirectionIn.GetBiggestComponent();
                GetBestEnd1AndEnd2(part, (Panel)originalConnectedTo, panelToAvoid, newIntersectionPlane, newPoint1, newPoint2, originalWizardProperties.End1, originalWizardProperties.End2, allowedEnds, fallbackEnd1Coordinate, fallbackEnd2Coordinate, out end1, out end2);
            }

            SetDefinition(newIntersectionPlane, end1, end2);
        }
    }

    /// <summary>
    /// Treats a translation shorter than the snap tolerance as none; squared lengths are compared
    /// so no square root is needed. A null transformation makes the lifted comparison false, so it
    /// counts as a translation.
    /// </summary>
    private static bool IsNoTranslation(TransformationInfo transInfo)
    {
        double? lengthSquared = transInfo?.TransformationVector.LengthSquared;
        double noTranslationTolerance = Tolerance.SnapSquared;
        return lengthSquared < noTranslationTolerance;
    }

    /// <summary>
    /// Flips the plane so its normal points into the same half-space as the web surface normal. An
    /// angle above 90 means they are opposed; swapping P2 and P3 reverses a three-point plane's
    /// winding and so its normal. Other plane types and a web with no face are left unchanged.
    /// </summary>
    private static void AlignPlaneNormalWithPanel(PlaneObject plane, Panel panel)
    {
        Surface surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault()?.Surface;
        Face surfaceFace = surface?.Faces.FirstOrDefault();

        if (surfaceFace is null || plane is null)
        {
            return;
        }

        Vector3D planeNormal = plane.GetNormal();
        Vector3D surfaceNormal = surfaceFace.GetSurfaceNormal(false);

        if (Vector3D.AngleBetween(planeNormal, surfaceNormal) > 90)
        {
            if (plane.PlaneType == EnumPlaneType.PointNormal)
            {
                plane.Normal = new Vector3DS(-plane.Normal.X, -plane.Normal.Y, -plane.Normal.Z);
            }
            else if (plane.PlaneType == EnumPlaneType.ThreePoint)
            {
                (plane.P2, plane.P3) = (plane.P3, plane.P2);
            }
        }
    }

    /// <summary>
    /// True only when the translation runs along a global axis on which End1 or End1_2 is a
    /// coordinate limit, and the same holds for End2 or End2_2; that axis is returned for
    /// redirecting the trace end directions.
    /// </summary>
    private bool AreTranslationInEnd1AndEnd2Coordinate(SingleSkinGirderWizardProperties originalWizardProperties, TransformationInfo transInfo, out EnumCoordinate limitCoordinateToTranslate)
    {
        limitCoordinateToTranslate = EnumCoordinate.Undefined;
        CopyTranslateHelper.GetDistRef(transInfo.TransformationVector, out EnumDistRef distRef, out _);
        if (IsCoordinate(originalWizardProperties.End1, distRef) || IsCoordinate(originalWizardProperties.End1_2, distRef))
        {
            if (IsCoordinate(originalWizardProperties.End2, distRef) || IsCoordinate(originalWizardProperties.End2_2, distRef))
            {
                limitCoordinateToTranslate = distRef.ToEnumCoordinate();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A coordinate limit gives its own axis; a surface limit counts only when its surface is
    /// planar with a constant coordinate value, such as a frame plane. Anything else yields
    /// Undefined and false.
    /// </summary>
    private static bool TryGetCoordinate(ScantlingsObjectEndLimit endLimit, out EnumCoordinate coordinate)
    {
        if (endLimit is null)
        {
            coordinate = EnumCoordinate.Undefined;
            return false;
        }

        if (endLimit is ScantlingsObjectEndLimit_Coordinate limitCoordinate)
        {
            coordinate = limitCoordinate.Coordinate;
            return true;
        }

        if (endLimit is ScantlingsObjectEndLimit_Surface limitSurface)
        {
            if (limitSurface.Surface.Value.Surface.IsPlane(out PlaneObject plane) && plane.HasConstantCoordinateValue(out EnumIntersectPlane ePl))
            {
                coordinate = ePl.ToEnumCoordinate();
                return true;
            }
        }

        coordinate = EnumCoordinate.Undefined;
        return false;
    }

    private static bool IsCoordinate(ScantlingsObjectEndLimit endLimit, EnumDistRef distRef)
    {
        return TryGetCoordinate(endLimit, out EnumCoordinate coordinate) && distRef.IsGlobalCoordinate(coordinate);
    }

    /// <summary>
    /// Only called with an axis already checked to be defined, so the throw for Undefined is never
    /// reached from SetDefinition.
    /// </summary>
    private static Vector3D GetVector(EnumCoordinate coordinate)
    {
        switch (coordinate)
        {
            case EnumCoordinate.X:
                return Vector3D.UnitX;

            case EnumCoordinate.Y:
                return Vector3D.UnitY;

            case EnumCoordinate.Z:
                return Vector3D.UnitZ;

            default:
                throw new ArgumentOutOfRangeException(nameof(coordinate), coordinate, null);
        }
    }

    /// <summary>
    /// Picks the axis the trace line runs along: X wins whenever the ends differ by more than 0.1
    /// in X, else the larger of the Y and Z spreads. Example: (10,0,0) to (10,3,1) gives Y. With
    /// End1 at y=2 and End2 at y=8, point1 at y=3 and point2 at y=0 are swapped so point1 sits on
    /// the lower, End1 side. Equal limit values swap whenever point2 is higher.
    /// </summary>
    private static bool ShouldSwapTraceLineEndPoints(CurvePoint point1, CurvePoint point2, SingleSkinGirderWizardProperties originalWizardProperties)
    {
        if (originalWizardProperties.End1 is null || originalWizardProperties.End2 is null)
        {
            return false;
        }

        EnumCoordinate coordinate;
        if (Math.Abs(point1.X - point2.X) > 0.1)
        {
            coordinate = EnumCoordinate.X;
        }
        else if (Math.Abs(point1.Y - point2.Y) > Math.Abs(point1.Z - point2.Z))
        {
            coordinate = EnumCoordinate.Y;
        }
        else
        {
            coordinate = EnumCoordinate.Z;
        }

        double limit1Coordinate = GetLimitCoordinate(originalWizardProperties.End1, coordinate);
        double limit2Coordinate = GetLimitCoordinate(originalWizardProperties.End2, coordinate);

        return limit2Coordinate > limit1Coordinate
            ? point1.GetCoordinate(coordinate) > point2.GetCoordinate(coordinate)
            : point2.GetCoordinate(coordinate) > point1.GetCoordinate(coordinate);
    }

    /// <summary>
    /// Besides exchanging the points, reverses the travel direction: the new start takes the
    /// negated incoming direction of the old end as its outgoing one, and the new end the negated
    /// outgoing direction of the old start. The unused direction on each is reset to default.
    /// </summary>
    private static void SwapPoints(ref CurvePoint point1, ref CurvePoint point2)
    {
        var temp = point1;
        point1 = point2;
        point1.DirectionOut = -1 * point1.DirectionIn;
        point1.DirectionIn = default;

        point2 = temp;
        point2.DirectionIn = -1 * point2.DirectionOut;
        point2.DirectionOut = default;
    }

    /// <summary>
    /// Collects the surfaces that bound the original web, leaving out those on the girder's own
    /// connected panels and those belonging to this same girder, so that only the original end
    /// supports remain as preferred ends.
    /// </summary>
    private static HashSet<SurfaceConceptBase> GetSurfaceLimitsPossibleForEnd1AndEnd2(Panel originalWeb, SingleSkinGirderWizardProperties originalWizardProperties)
    {
        var surfaceSymbolsOnOriginalGirder = new HashSet<SurfaceConceptBase>();

        foreach (SurfaceObjectConcept surfaceSymbol in originalWeb.GetSurfaceConceptsOnPanel().OfType<SurfaceObjectConcept>())
        {
            if (surfaceSymbol.Definition is not OwnerLimitsSurfaceObjectDefinition ownerLimitsDefinition)
            {
                continue;
            }

            foreach (SurfaceLimitConcept limit in ownerLimitsDefinition.SurfaceLimits)
            {
                if (!limit.Surface.HasValue)
                {
                    continue;
                }

                if (limit.Surface.Value.GetScantlingsPanelThisOrTarget() is not Panel panel)
                {
                    continue;
                }

                if (originalWizardProperties.Panels.Contains(panel))
                {
                    continue;
                }

                if (limit.Surface.Value.WizardProperties.Value != originalWizardProperties)
                {
                    surfaceSymbolsOnOriginalGirder.Add(limit.Surface.Value);
                }
            }
        }

        return surfaceSymbolsOnOriginalGirder;
    }

    /// <summary>
    /// Only surface limits can be found here, by looking up their copies made in the same copy
    /// operation. Coordinate limits, a null map or an end with no copy give false; a single found
    /// end is discarded later because GetBestEnd1AndEnd2 overwrites both outputs.
    /// </summary>
    private static bool TryFindEnd1AndEnd2InSameCopyProcess(ScantlingsObjectEndLimit originalEnd1, ScantlingsObjectEndLimit originalEnd2, ICopyMappings copyMap, out StiffenerLimitObject end1, out StiffenerLimitObject end2)
    {
        end1 = null;
        end2 = null;

        if (originalEnd1 is ScantlingsObjectEndLimit_Surface surfaceEnd1)
        {
            SurfaceConceptBase copy1 = copyMap?.GetCopy<SurfaceConceptBase>(surfaceEnd1.Surface.Value);

            if (copy1 is not null)
            {
                end1 = new StiffenerLimitObject(copy1);
            }
        }

        if (originalEnd2 is ScantlingsObjectEndLimit_Surface surfaceEnd2)
        {
            SurfaceConceptBase copy2 = copyMap?.GetCopy<SurfaceConceptBase>(surfaceEnd2.Surface.Value);

            if (copy2 is not null)
            {
                end2 = new StiffenerLimitObject(copy2);
            }
        }

        return end1 is not null && end2 is not null;
    }

    /// <summary>
    /// Without the scripting service, surfaces cannot be resolved by name, so both ends are
    /// returned null.
    /// </summary>
    private static void GetBestEnd1AndEnd2(GeometryPartConceptModel part, Panel parentPanel, Panel panelToAvoid, PlaneObject newIntersectionPlane, Point3D newPoint1, Point3D newPoint2, ScantlingsObjectEndLimit originalEnd1, ScantlingsObjectEndLimit originalEnd2, HashSet<SurfaceConceptBase> originalSurfaceLimits, EnumCoordinate fallbackEnd1Coordinate, EnumCoordinate fallbackEnd2Coordinate, out StiffenerLimitObject end1, out StiffenerLimitObject end2)
    {
        end1 = null;
        end2 = null;

        if (ServiceContainer.Current.Resolve<IScriptingService>() == null)
        {
            return;
        }

        HashSet<SurfaceConceptBase> surfacesToAvoid = GetAllSurfacesOnPanel(panelToAvoid);

        // An original end on an avoided surface would tie the copy to the original panel, so it is
        // dropped and no longer preferred.
        if (originalEnd1 != null && originalEnd1.IsSurfaceLimit(out SurfaceConceptBase surface1) && surfacesToAvoid.Contains(surface1))
        {
            originalEnd1 = null;
        }

        if (originalEnd2 != null && originalEnd2.IsSurfaceLimit(out SurfaceConceptBase surface2) && surfacesToAvoid.Contains(surface2))
        {
            originalEnd2 = null;
        }

        List<IntersectionCurve> intersectionCurves = IntersectExistingSurfaces(part, parentPanel, surfacesToAvoid);
        const double maxDistance = double.MaxValue;

        Tuple<double, string> nearestEnd1 = new Tuple<double, string>(maxDistance, null);
        Tuple<double, string> nearestEnd2 = new Tuple<double, string>(maxDistance, null);
        // Every point where a candidate curve crosses the new web plane is assigned to whichever
        // new end point it is closer to, keeping the smallest distance and curve name per end. A
        // point at equal distance from both ends updates neither.
        foreach (IntersectionCurve intersectionCurve in intersectionCurves.Where(i => i.IsValid))
        {
            foreach (Curve curve in intersectionCurve.Curves)
            {
                foreach (CurvePoint intersectionPoint in curve.Intersect(newIntersectionPlane))
                {
                    PointObject point = intersectionPoint;

                    double distance1 = point.DistanceTo(newPoint1);
                    double distance2 = point.DistanceTo(newPoint2);

                    if (distance1 < distance2 && distance1 < nearestEnd1.Item1)
                    {
                        nearestEnd1 = new Tuple<double, string>(distance1, intersectionCurve.GetScriptableName());
                    }

                    if (distance2 < distance1 && distance2 < nearestEnd2.Item1)
                    {
                        nearestEnd2 = new Tuple<double, string>(distance2, intersectionCurve.GetScriptableName());
                    }
                }
            }
        }

        end1 = GetEnd(nearestEnd1, originalEnd1, originalSurfaceLimits, fallbackEnd1Coordinate, newPoint1);
        end2 = GetEnd(nearestEnd2, originalEnd2, originalSurfaceLimits, fallbackEnd2Coordinate, newPoint2);
    }

    /// <summary>
    /// Choice order: within 2 m, first the original surface if it is the nearest one, then a
    /// nearest surface that was an original limit or is combined into one, then any surface within
    /// 0.1 m. Beyond 2 m, an original coordinate limit is kept if the new point is within 2 m of
    /// its value. Otherwise a coordinate limit at the new point is made.
    /// </summary>
    private static StiffenerLimitObject GetEnd(Tuple<double, string> nearestSurface, ScantlingsObjectEndLimit originalEnd, HashSet<SurfaceConceptBase> originalSurfaceLimits, EnumCoordinate fallbackEndCoordinate, Point3D newEndPoint)
    {
        IScriptingService scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();

        const double closeCoordinateToleranceInMeter = 2d;
        const double closeLocationToleranceInMeter = 0.1;

        // Also false when no crossing was found, because the distance then stays at
        // double.MaxValue.
        if (nearestSurface.Item1 < closeCoordinateToleranceInMeter * 1)
        {
            if (originalEnd is not null && originalEnd.IsSurfaceLimit(out SurfaceConceptBase surface) && nearestSurface.Item2 == surface.ScriptableName)
            {
                return new StiffenerLimitObject(surface);
            }

            surface = scriptingService?.GetValue(nearestSurface.Item2) as SurfaceConceptBase;
            if (surface is not null && originalSurfaceLimits.Contains(surface))
            {
                return new StiffenerLimitObject(surface);
            }

            SurfaceConceptBase combinedSurface;
            if (surface is not null && surface.TryGetCombinedSurface(out combinedSurface) && originalSurfaceLimits.Contains(combinedSurface))
            {
                // The part surface is returned, not the combined surface that matched.
                return new StiffenerLimitObject(surface);
            }

            if (nearestSurface.Item1 < closeLocationToleranceInMeter * 1)
            {
                return new StiffenerLimitObject(surface);
            }
        }
        else if (originalEnd is ScantlingsObjectEndLimit_Coordinate originalCoordinate1)
        {
            if (Math.Abs(newEndPoint.GetCoordinate(originalCoordinate1.Coordinate) - new LengthParameter(originalCoordinate1.Expression).ValueInMeter) < closeCoordinateToleranceInMeter * 1)
            {
                return new StiffenerLimitObject(originalCoordinate1.Coordinate, originalCoordinate1.Expression);
            }
        }

        // Formats with up to four decimals in invariant culture, so 12.345678 becomes "12.3457m"
        // and 5 becomes "5m".
        return new StiffenerLimitObject(fallbackEndCoordinate, newEndPoint.GetCoordinate(fallbackEndCoordinate).ToString("0.####", CultureInfo.InvariantCulture) + "m");
    }

    /// <summary>
    /// Builds intersection curves between the connected panel's first surface and each candidate
    /// surface of the part. Combined, owner and reference surfaces, the excluded set and surfaces
    /// already on the panel are skipped. The curves are then computed in parallel, and
    /// GetBestEnd1AndEnd2 uses only those that come out valid.
    /// </summary>
    private static List<IntersectionCurve> IntersectExistingSurfaces(GeometryPartConceptModel part, Panel panel, HashSet<SurfaceConceptBase> surfacesOnGirder)
    {
        var intersectionCurves = new List<IntersectionCurve>();
        SurfaceConceptBase actualSurface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
        if (actualSurface is null)
        {
            return intersectionCurves;
        }

        var alreadyHaveTheGirder = GetAllSurfacesOnPanel(panel);

        foreach (SurfaceConceptBase surface in part.GetDescendantsOfTypeSurface().Where(s => !s.IsCombined()))
        {
            if (surfacesOnGirder.Contains(surface))
            {
                continue;
            }

            if (surface.IsOwner || surface.IsReferenceSurface)
            {
                continue;
            }

            if (alreadyHaveTheGirder.Contains(surface))
            {
                continue;
            }

            if (surface.IsCombined())
            {
                continue;
            }

            var intersectionCurve = new IntersectionCurve(surface.ScriptableName, actualSurface.Surface, surface.Surface);
            intersectionCurves.Add(intersectionCurve);
        }

        Parallel.ForEach(intersectionCurves, new SurfaceGeometryParallelOptions(), (intersectionCurve) => intersectionCurve.SetCurveIfAlreadyDefined(true));

        return intersectionCurves;
    }

    /// <summary>
    /// A null panel yields an empty set, which lets callers pass a missing panel to avoid without
    /// checks.
    /// </summary>
    private static HashSet<SurfaceConceptBase> GetAllSurfacesOnPanel(Panel panel)
    {
        if (panel is null)
        {
            return new HashSet<SurfaceConceptBase>();
        }

        var alreadyHaveTheGirder = new HashSet<SurfaceConceptBase>();

        foreach (SurfaceConceptBase surface in panel.GetSurfaceConceptsOnPanel())
        {
            alreadyHaveTheGirder.Add(surface);

            if (surface.IsCombined(out List<SurfaceConceptBase> combinedList))
            {
                alreadyHaveTheGirder.UnionWith(combinedList);
            }
        }

        return alreadyHaveTheGirder;
    }

    /// <summary>
    /// True only when the translation's reference axis equals the girder's coordinate axis;
    /// Undefined returns false and any value outside the enum throws.
    /// </summary>
    private static bool IsTranslationInGirderCoordinate(EnumCoordinate coordinate, TransformationInfo transInfo)
    {
        CopyTranslateHelper.GetDistRef(transInfo.TransformationVector, out EnumDistRef distRef, out _);

        switch (coordinate)
        {
            case EnumCoordinate.Undefined:
                return false;
            case EnumCoordinate.X:
                return distRef == EnumDistRef.GLOBALX;
            case EnumCoordinate.Y:
                return distRef == EnumDistRef.GLOBALY;
            case EnumCoordinate.Z:
                return distRef == EnumDistRef.GLOBALZ;
            default:
                throw new ArgumentOutOfRangeException(nameof(coordinate), coordinate, null);
        }
    }

    private static bool IsSurfaceLimit(ScantlingsObjectEndLimit limit)
    {
        if (limit is null)
        {
            return false;
        }

        return limit.IsSurfaceLimit(out _);
    }

    /// <summary>
    /// For each end, a surface limit is preferred over the secondary limit. If both are surfaces,
    /// the primary wins; a non-surface primary is used only when the secondary is null. Otherwise a
    /// trim plane is derived from the trace end points. Example: End1 a coordinate and End1_2 a
    /// surface gives End1_2.
    /// </summary>
    private void GetSideLimits(SingleSkinGirderWizardProperties properties, CurvePoint point1, CurvePoint point2, out ScantlingsObjectEndLimit end1, out ScantlingsObjectEndLimit end2)
    {
        if (IsSurfaceLimit(properties.End1) && !IsSurfaceLimit(properties.End1_2))
        {
            end1 = properties.End1;
        }
        else if (!IsSurfaceLimit(properties.End1) && IsSurfaceLimit(properties.End1_2))
        {
            end1 = properties.End1_2;
        }
        else if (IsSurfaceLimit(properties.End1))
        {
            end1 = properties.End1;
        }
        else if (properties.End1 is not null && properties.End1_2 is null)
        {
            end1 = properties.End1;
        }
        else
        {
            CreateScantlingsObjectsIn3DModelHelper.GetTrimPlanesFromPoints(point1.Point3D, point2.Point3D, out StiffenerLimitObject tp1FromPoints, out _);
            end1 = GetScantlingsObjectEndLimit(tp1FromPoints);
        }

        if (IsSurfaceLimit(properties.End2) && !IsSurfaceLimit(properties.End2_2))
        {
            end2 = properties.End2;
        }
        else if (!IsSurfaceLimit(properties.End2) && IsSurfaceLimit(properties.End2_2))
        {
            end2 = properties.End2_2;
        }
        else if (IsSurfaceLimit(properties.End2))
        {
            end2 = properties.End2;
        }
        else if (properties.End2 is not null && properties.End2_2 is null)
        {
            end2 = properties.End2;
        }
        else
        {
            CreateScantlingsObjectsIn3DModelHelper.GetTrimPlanesFromPoints(point1.Point3D, point2.Point3D, out _, out StiffenerLimitObject tp2FromPoints);
            end2 = GetScantlingsObjectEndLimit(tp2FromPoints);
        }
    }

    /// <summary>
    /// Converts a stiffener limit back into an end limit of the matching kind; a null input or a
    /// limit that is neither coordinate nor surface gives null.
    /// </summary>
    private static ScantlingsObjectEndLimit GetScantlingsObjectEndLimit(StiffenerLimitObject limitObj)
    {
        if (limitObj is null)
        {
            return null;
        }

        if (limitObj.IsCoordinateLimit(out EnumCoordinate limitCoordinate, out LengthParameter limitValue))
        {
            return new ScantlingsObjectEndLimit_Coordinate()
            {
                Coordinate = limitCoordinate,
                Expression = limitValue.Expression,
            };
        }

        if (limitObj.IsSurfaceLimit(out SurfaceConceptBase surface))
        {
            return new ScantlingsObjectEndLimit_Surface()
            {
                Surface = surface,
            };
        }

        return null;
    }

    /// <summary>
    /// An axis-aligned plane keeps its axis and only its value is transformed. Any other plane
    /// moves its first point and reuses the original normal unchanged.
    /// </summary>
    private static PlaneObject GetIntersectionPlaneCopy(SingleSkinGirderWizardProperties originalWizardProperties, CopyTranslateGeometryInput copyInput)
    {
        TransformationInfo transformationInfo = copyInput.CreateTransformationInfo();

        PlaneObject originalPlane = GetIntersectionPlane(originalWizardProperties);

        if (originalPlane is null)
        {
            return null;
        }

        if (originalPlane.PlaneType == EnumPlaneType.IntersectAxis)
        {
            double copiedValue = transformationInfo.TransformCoordinate(originalPlane.Value, originalPlane.Axis);
            return new PlaneObject(originalPlane.Axis, copiedValue);
        }

        return new PlaneObject(new PointObject(transformationInfo.TransformPoint(originalPlane.P1.Point3D)), originalPlane.GetNormal());
    }

    /// <summary>
    /// A coordinate-plane girder gives its axis plane; otherwise the plane of the web surface, or
    /// null when that surface is not planar.
    /// </summary>
    private static PlaneObject GetIntersectionPlane(SingleSkinGirderWizardProperties wizardProperties)
    {
        if (wizardProperties is null)
        {
            return null;
        }

        if (wizardProperties.Coordinate != EnumCoordinate.Undefined)
        {
            return new PlaneObject(wizardProperties.Coordinate, wizardProperties.CoordinateValue.ValueInMeter);
        }

        if (!GetWeb(wizardProperties).Surface.IsPlane(out PlaneObject firstWebPlane))
        {
            return null;
        }

        return firstWebPlane;
    }

    /// <summary>
    /// Returns the first surface object that refers to these properties and has a limit on one of
    /// the girder's connected panels, which identifies it as the web.
    /// </summary>
    private static SurfaceConceptBase GetWeb(SingleSkinGirderWizardProperties wizardProperties)
    {
        if (wizardProperties is null)
        {
            return null;
        }

        List<SurfaceObjectConcept> possibleWebs = wizardProperties.GetReferrers().OfType<SurfaceObjectConcept>().ToList();

        foreach (SurfaceObjectConcept possibleWeb in possibleWebs)
        {
            if (possibleWeb.Definition is not OwnerLimitsSurfaceObjectDefinition definition)
            {
                continue;
            }

            if (definition.SurfaceLimits.Any(l => wizardProperties.Panels.Contains(l.Surface.Value?.GetScantlingsPanel())))
            {
                return possibleWeb;
            }
        }

        return null;
    }

    /// <summary>
    /// Intersects the first surface on each panel; several pieces are joined into one curve so its
    /// first and last points are the two trace ends.
    /// </summary>
    private static Curve GetTraceLine(Panel web, Panel connectedTo)
    {
        Surface surface1 = web?.GetSurfaceConceptsOnPanel().FirstOrDefault()?.Surface;
        Surface surface2 = connectedTo?.GetSurfaceConceptsOnPanel().FirstOrDefault()?.Surface;

        if (surface1 is null || surface2 is null)
        {
            return null;
        }

        List<Curve> intersectionCurves = surface1.GetIntersectionCurves(surface2, false);

        return intersectionCurves.Count > 1 ? intersectionCurves.Join() : intersectionCurves.FirstOrDefault();
    }

    /// <summary>
    /// Surface limits use the centre of their bounding box on the axis; coordinate limits use their
    /// value in metres; any other or null limit counts as 0.
    /// </summary>
    private static double GetLimitCoordinate(ScantlingsObjectEndLimit limit, EnumCoordinate coordinate)
    {
        if (limit is ScantlingsObjectEndLimit_Surface surfaceLimit)
        {
            return surfaceLimit.Surface.Value.Surface.BoundingBox.GetCentre().GetCoordinate(coordinate);
        }

        if (limit is ScantlingsObjectEndLimit_Coordinate coordinateLimit)
        {
            return new LengthParameter(coordinateLimit.Expression).ValueInMeter;
        }

        return 0;
    }

    /// <summary>
    /// Produces two script statements: one creating the properties variable, which AddToScript then
    /// fills, and one calling the definition's method with the panel's surface name, the variable,
    /// the quoted name and the definition's arguments. Panel and Definition must both be set before
    /// calling.
    /// </summary>
    public string GetScriptCommand()
    {
        const string variableName = "girderProperties";
        var command = new StringBuilder();
        
        command.Append(variableName + " = CreateSingleSkinGirderProperties();");
        command.AppendLine();
        bool editingGirder = IsWebOrientationNeeded();
        Properties.AddToScript(command, variableName, editingGirder); 
        Definition.AppendScriptMethodName(command);
        command.Append("(");
        command.Append(Panel.GetSurfaceConceptsOnPanel().FirstOrDefault()?.ScriptableName);
        command.Append(", ");
        command.Append(variableName);
        command.Append(", \"" + Name + "\"");
        Definition.AppendDefinitionScript(command);
        command.Append(");");
        command.AppendLine();
        
        return command.ToString();
    }

    public void CreateTraceLine(out Curve traceLineCurve, out PlaneObject intersectionPlane, out StiffenerLimitObject sideLimit1, out StiffenerLimitObject sideLimit2)
    {
        Definition.CreateTraceLine(Panel, Properties.WebOrientation, out traceLineCurve, out intersectionPlane, out sideLimit1, out sideLimit2);
    }

    public bool IsWebInCoordinatePlane(out EnumCoordinate coordinate, out LengthParameter value)
    {
        // The out values come from the definition even when the result is false; true needs the
        // definition to be a coordinate plane and the web orientation to lie in that same plane,
        // e.g. a Y plane with InPlaneY.
        return Definition.IsWebInCoordinatePlane(out coordinate, out value) ? IsWebOrientationMatchingPositionCoordinate(Properties.WebOrientation, coordinate) : false;
    }

    private static bool IsWebOrientationMatchingPositionCoordinate(WebOrientations webOrientation, EnumCoordinate coordinate)
    {
        switch (coordinate)
        {
            case EnumCoordinate.X:
                return webOrientation == WebOrientations.InPlaneX;
            case EnumCoordinate.Y:
                return webOrientation == WebOrientations.InPlaneY;
            case EnumCoordinate.Z:
                return webOrientation == WebOrientations.InPlaneZ;
            default:
                return false;
        }
    }

    public bool IsWebOrientationNeeded()
    {
        return Definition.IsWebOrientationNeeded();
    }
}
