/*
 * Creates a surface object bounded by an owner surface and a list of limits, inside one undo
 * scope. SetSurfaceDefinition attaches an OwnerLimitsSurfaceObjectDefinition and lets each limit
 * add itself under an InitializationScope. When the owner is a Z-axis cylinder and some limit is a
 * surface that is not a piecewise plane, ExtendCylinderOwnerSurface tries to lengthen both ends of
 * the cylinder's base curve by 0.1. It keeps each extension only if the rebuilt surface object
 * still has faces and no edge comes from that end's generated extension curve. Otherwise it
 * restores that end point's original definition and coordinates.
 */
namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Model;
    using GALDALOR.Commons.SurfaceGeometry.Services;
    using System.Collections.Generic;
    using System.Linq;
    using SurfaceGeometryConcepts;

    public static class CreateSurfaceObjectCommand
    {
        public static SurfaceObjectConcept Create(GeometryPartConceptModel part, string name, SurfaceConceptBase owner,
            List<SurfaceObjectLimitData> limits, BoundingBox expectedBoundingBox, bool buildGeometry = true,
            bool allowExtendingCylinders = true, bool checkForCircularReference = true)
        {
            // The script's identifier joins the part's ScriptableName and the new name with an
            // underscore.
            string scriptString = GeometryScriptCommandsBase.GetScriptCommand("CreateSurfaceObject", part.ScriptableName + "_" + name,
                part, name, owner, limits);
            using (GeometryUndoTransactionScope geometryUndoScope = part.BeginGeometryUndoScope(scriptString, "Create surface object"))
            {
                SurfaceObjectConcept objectConcept = part.CreateSurfaceObjectConcept(name);
                SetSurfaceDefinition(objectConcept, owner, limits, expectedBoundingBox, checkForCircularReference);

                if (allowExtendingCylinders)
                {
                    if (owner is CylinderSurfaceConcept cylinder && cylinder.Axis == EnumIntersectPlane.Z &&
                        limits.Count > 0)
                    {
                        // Extension is tried only when at least one limit is a surface, and that
                        // surface is not a piecewise plane.
                        if (limits.Any(l => l.HasSurface(out var surface) && !surface.IsPiecewisePlane()))
                        {
                            ExtendCylinderOwnerSurface(objectConcept, owner);
                        }
                    }
                }

                // With buildGeometry false, OnSurfaceCreated is skipped, but the undo scope is
                // still completed.
                if (buildGeometry)
                {
                    objectConcept.OnSurfaceCreated();
                }

                geometryUndoScope.Complete();
                return objectConcept;
            }
        }

        public static SurfaceObjectConcept Create(GeometryPartConceptModel part, string name, SurfaceConceptBase owner,
            List<SurfaceObjectLimitData> limits, bool checkForCircularReference = true)
        {
            // Uses no expected bounding box and turns on both geometry building and cylinder
            // extension.
            return Create(part, name, owner, limits, null, true, true, checkForCircularReference);
        }

        private static void SetSurfaceDefinition(SurfaceObjectConcept surface, SurfaceConceptBase owner,
            IEnumerable<SurfaceObjectLimitData> limits, BoundingBox expectedBoundingBox,
            bool checkForCircularReference = true)
        {
            var definition = new OwnerLimitsSurfaceObjectDefinition();
            using (new InitializationScope())
            {
                // The bounding box and definition are attached before the owner and limits are
                // set, all inside one initialization scope.
                surface.ExpectedBoundingBox = expectedBoundingBox;
                surface.Definition = definition;
                definition.Owner = owner;
                CreateSurfaceLimits(limits, surface, definition, checkForCircularReference);
            }
        }

        private static void CreateSurfaceLimits(IEnumerable<SurfaceObjectLimitData> limits, SurfaceObjectConcept surfaceObject, OwnerLimitsSurfaceObjectDefinition def, bool checkForCircularReference = true)
        {
            foreach (var limit in limits)
            {
                // Each limit adds its own entry to the definition, passing on the
                // circular-reference flag.
                limit.CreateSurfaceLimit(surfaceObject, def, checkForCircularReference);
            }
        }

        private static void ExtendCylinderOwnerSurface(SurfaceConceptBase surface, SurfaceConceptBase owner)
        {
            var baseCurve = ((CylinderSurfaceConcept)owner).BaseCurveInline;
            // By operator precedence, an X-projected curve needs more than one plane point, while
            // a Y- or Z-projected curve passes on its projection alone.
            if ((baseCurve.CurvePlanePoints.Count > 1 && baseCurve.ProjectionPlane == EnumProjection.X) ||
                baseCurve.ProjectionPlane == EnumProjection.Y || baseCurve.ProjectionPlane == EnumProjection.Z)
            {
                // The base curve is built first so that Curve reflects the current plane points
                // before it is extended.
                baseCurve.BuildGeometry();
                var curve = ((CylinderSurfaceConcept)owner).BaseCurveInline.Curve;
                const double extendLegth = 0.1;
                bool extendStart = false;
                bool extendEnd = false;

                // The first point's definition and coordinates are saved so the start extension
                // can be undone below.
                var firstPoint = baseCurve.CurvePlanePoints[0];
                var firstPointDefinition = firstPoint.Definition;
                var firstPointX = firstPoint.X;
                var firstPointY = firstPoint.Y;
                var firstPointZ = firstPoint.Z;
                

                // If the start is extended, the first point is pinned as a coordinate point at the
                // curve's new first point. Only the two in-plane coordinates are set; for Z
                // projection that is X and Y, and Z is left as it was.
                if (curve.ExtendEndNotCenterLine(extendLegth, true))
                {
                    extendStart = true;
                    firstPoint.Definition = new CoordinatePointDefinition();
                    if (curve.ProjectionPlane == EnumProjection.X)
                    {
                        firstPoint.Y = new LengthParameter(curve.CurvePoints[0].Y);
                        firstPoint.Z = new LengthParameter(curve.CurvePoints[0].Z);
                    }
                    else if (curve.ProjectionPlane == EnumProjection.Y)
                    {
                        firstPoint.X = new LengthParameter(curve.CurvePoints[0].X);
                        firstPoint.Z = new LengthParameter(curve.CurvePoints[0].Z);
                    }
                    else if (curve.ProjectionPlane == EnumProjection.Z)
                    {
                        firstPoint.X = new LengthParameter(curve.CurvePoints[0].X);
                        firstPoint.Y = new LengthParameter(curve.CurvePoints[0].Y);
                    }
                }

                // The same save-and-pin steps run for the end of the curve, using the curve's last
                // point.
                var lastPoint = baseCurve.CurvePlanePoints.Last();
                var lastPointDefinition = lastPoint.Definition;
                var lastPointX = lastPoint.X;
                var lastPointY = lastPoint.Y;
                var lastPointZ = lastPoint.Z;
                if (curve.ExtendEndNotCenterLine(extendLegth, false))
                {
                    extendEnd = true;
                    lastPoint.Definition = new CoordinatePointDefinition();
                    if (curve.ProjectionPlane == EnumProjection.X)
                    {
                        lastPoint.Y = new LengthParameter(curve.CurvePoints.Last().Y);
                        lastPoint.Z = new LengthParameter(curve.CurvePoints.Last().Z);
                    }
                    else if (curve.ProjectionPlane == EnumProjection.Y)
                    {
                        lastPoint.X = new LengthParameter(curve.CurvePoints.Last().X);
                        lastPoint.Z = new LengthParameter(curve.CurvePoints.Last().Z);
                    }
                    else if (curve.ProjectionPlane == EnumProjection.Z)
                    {
                        lastPoint.X = new LengthParameter(curve.CurvePoints.Last().X);
                        lastPoint.Y = new LengthParameter(curve.CurvePoints.Last().Y);
                    }
                }

                // The owner is rebuilt from the moved points, then the surface object is rebuilt
                // against it, so the checks below see the extended geometry.
                owner.BuildGeometry(GeometryAsyncService.Service, null);
                surface.BuildGeometry(GeometryAsyncService.Service, null);

                bool rebuildEdge = false;

                if (extendStart)
                {
                    string extendCurveName = "_genCurve0";
                    // The start extension is rejected if the surface object has no faces, or if
                    // any edge's curve name contains "_genCurve0".
                    if (surface.Surface.Faces.Count <= 0 || surface.Surface.Edges.Any(e => e.Curve.Name.Contains(extendCurveName)))
                    {
                        rebuildEdge = true;
                        firstPoint.Definition = firstPointDefinition;
                        firstPoint.X = firstPointX;
                        firstPoint.Y = firstPointY;
                        firstPoint.Z = firstPointZ;
                    }
                    else
                    {
                        LogService.InfoMessage(Constants.LogServiceModellingCategory, $"The first end of base curve for surface {surface.Name} is extended with 0.1 meter");
                    }
                }
                if (extendEnd)
                {
                    // Check the geometry of surface object to avoid expanded outline for cylinder created
                    string extendCurveName = "_genCurve" + (curve.CurvePoints.Count - 1);
                    if (surface.Surface.Faces.Count <= 0 || surface.Surface.Edges.Any(e => e.Curve.Name.Contains(extendCurveName)))
                    {
                        rebuildEdge = true;
                        lastPoint.Definition = lastPointDefinition;
                        lastPoint.X = lastPointX;
                        lastPoint.Y = lastPointY;
                        lastPoint.Z = lastPointZ;
                    }
                    else
                    {
                        LogService.InfoMessage("Modelling", $"The last end of base curve for surface {surface.Name} is extended with 0.1 meter");
                    }
                }
                // After a restore, only the owner is rebuilt again so it matches the restored
                // points; the surface object is not rebuilt here.
                if (rebuildEdge)
                {
                    owner.BuildGeometry(GeometryAsyncService.Service, null);
                }
            }
        }
    }
}
